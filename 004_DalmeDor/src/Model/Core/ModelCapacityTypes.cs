namespace DalmeDor.Model.Core
{
    /// <summary>
    /// Related to model capacity
    /// </summary>
    public enum ModelCapacityTypes
    {
        Small,
        Normal,
        Large,
        Extra_Large
    }
}
