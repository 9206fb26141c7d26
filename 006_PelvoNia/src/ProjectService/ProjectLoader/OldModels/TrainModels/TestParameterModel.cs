/*
 * Test filter settings for one class, with a class type, name and color, a weight of 100, zero
 * size, score and uncertainty thresholds, and an AND operator by default.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class TestParameterModel : ITestParameter
    {
        public int Num { get; set; } = 0;
        public ClassType ClassType { get; set; } = ClassType.Normal;
        public string ClassName { get; set; }
        public string Color { get; set; }
        public int Weight { get; set; } = 100;
        public int MinWidth { get; set; } = 0;
        public int MinHeight { get; set; } = 0;
        public FilterOperatorTypes OperatorType { get; set; } = FilterOperatorTypes.AND;
        public double MinScore { get; set; } = 0.0;
        public double Uncertainty { get; set; } = 0.0;
    }
}
