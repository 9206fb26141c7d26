using DalmeDor.Model.OldData.TrainModels;

namespace DalmeDor.Model.Core
{
    /// <summary>
    /// Largest network size one GPU can take for one model capacity (ProjectViewModel.SetMaxWidthHeight).
    /// </summary>
    public class GpuConditionModel
    {
        /// <summary>
        /// Plain data holder with no change notification, so bindings do not see edits made after
        /// they first read a value.
        /// </summary>
        public GpuDeviceModel TargetGPU { get; set; }
        public int ModelCapaIndex { get; set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
        public int MaxPixelCount { get; set; }
    }
}
