/*
 * Confusion results in four forms: the base matrix and the label, wide-label and image variants.
 * Each form has its own row headers, column headers and nested values.
 */
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class ConfusionMatrixModel
    {
        public List<string> ConfusionMatrixRowHeaders { get; set; } = new List<string>();
        public List<string> ConfusionMatrixColumnHeaders { get; set; } = new List<string>();
        /// <summary>
        /// Each value matrix is a list of lists of doubles. Every list here starts empty rather
        /// than null.
        /// </summary>
        public List<List<double>> ConfusionMatrixValues { get; set; } = new List<List<double>>();
        public List<string> CmLabelRowHeaders { get; set; } = new List<string>();
        public List<string> CmLabelColumnHeaders { get; set; } = new List<string>();
        public List<List<double>> CmLabelMatrixValues { get; set; } = new List<List<double>>();
        public List<string> CmWideLabelRowHeaders { get; set; } = new List<string>();
        public List<string> CmWideLabelColumnHeaders { get; set; } = new List<string>();
        public List<List<double>> CmWideLabelMatrixValues { get; set; } = new List<List<double>>();
        public List<string> CmImageRowHeaders { get; set; } = new List<string>();
        public List<string> CmImageColumnHeaders { get; set; } = new List<string>();
        public List<List<double>> CmImageMatrixValues { get; set; } = new List<List<double>>();
        /// <summary>
        /// Per-class precision and recall entries, stored next to the matrices.
        /// </summary>
        public List<PrecisionRecall> PrecisionRecalls { get; set; } = new List<PrecisionRecall>();
        public int ActualClassTotalCount { get; set; } = 0;
        public int PredictedClassTotalCount { get; set; } = 0;
        /// <summary>
        /// Overall totals and accuracy, zero until filled.
        /// </summary>
        public double Accuracy { get; set; } = 0.0;
    }
}
