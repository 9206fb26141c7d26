namespace DalmeDor.Model.Core
{
    /// <summary>
    /// One model capacity with the largest image width and height it takes (resize view's capacity list).
    /// </summary>
    public class ModelCapacityModel
    {
        /// <summary>
        /// Read-only after construction. No bounds are checked, so width and height are stored
        /// exactly as passed, zero or negative included.
        /// </summary>
        public ModelCapacityModel(ModelCapacityTypes modelCapacityType, int modelCapacityWidth, int modelCapacityHeight)
        {
            ModelCapacityType = modelCapacityType;
            ModelCapacityWidth = modelCapacityWidth;
            ModelCapacityHeight = modelCapacityHeight;
        }

        public ModelCapacityTypes ModelCapacityType { get; }

        public int ModelCapacityWidth { get; }

        public int ModelCapacityHeight { get; }
    }
}
