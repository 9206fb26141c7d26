/*
 * Evaluation result for one image, implementing four evaluation interfaces. It has a name and
 * path, score and uncertainty values and their maps, and labeled and predicted classes and label
 * lists.
 */
using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class EvalResultModel : IBaseEvalResult, IClassificationTypeEvalResult, ILabelTypeEvalResult, IVisualLabelerEvalResult
    {
        public string ImageName { get; set; }
        public string ImagePath { get; set; }
        public double MinScore { get; set; }
        public double MaxScore { get; set; }
        public double MaxUncertainty { get; set; }
        /// <summary>
        /// ProbMap, UncertaintyMap and HeatmapPaths have no default and stay null until set.
        /// </summary>
        public List<double> ProbMap { get; set; }
        public List<double> UncertaintyMap { get; set; }
        public ClassBaseModel LabeledClass { get; set; }
        public ClassBaseModel PredictedClass { get; set; }
        /// <summary>
        /// Both label lists start empty.
        /// </summary>
        public List<LabelModel> LabeledList { get; set; } = new List<LabelModel>();
        public List<LabelModel> PredictedLabelList { get; set; } = new List<LabelModel>();
        public List<string> HeatmapPaths { get; set; }
    }
}
