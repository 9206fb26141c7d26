/*
 * A class definition: identity, display and shortcut settings, per-set image counts, and test
 * thresholds.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class ClassBaseModel : IClassBaseModel, IClassTestParameter
    {
        public int Num { get; set; }
        /// <summary>
        /// ImageDataLoader matches image and label class references to ClassList entries by this
        /// value.
        /// </summary>
        public int Idx { get; set; }
        public string UUID { get; set; }
        public ClassType ClassType { get; set; }
        public string ClassName { get; set; }
        public string Color { get; set; }
        public double Opacity { get; set; }
        public int ShortKey { get; set; }
        public int TrainImageCount { get; set; }
        public int ValidationImageCount { get; set; }
        public int TestImageCount { get; set; }
        /// <summary>
        /// Weight starts at 100, and the size, score and uncertainty thresholds start at zero.
        /// </summary>
        public int Weight { get; set; } = 100;
        public int MinWidth { get; set; } = 0;
        public int MinHeight { get; set; } = 0;
        public double MinScore { get; set; } = 0.0;
        public double Uncertainty { get; set; } = 0.0;

        public ClassBaseModel() { }
    }
}
