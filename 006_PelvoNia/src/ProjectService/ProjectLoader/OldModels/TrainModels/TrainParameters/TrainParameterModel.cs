/*
 * Training settings shared by several parameter interfaces. They cover the model and learning
 * type, patch and capacity indexes, validation ratio, stride, iteration and epoch counts, t-SNE
 * perplexity, detection anchors, and early stopping values.
 */
using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
    public class TrainParameterModel : ITrainBaseParameter, IClassTestParameter, ISegmentationParameter, IDetectionParameter, IFeatureVisualizerParameter
    {
        public ModelType ModelType { get; set; } = ModelType.Dolphin;
        public LearningType LearningType { get; set; } = LearningType.Beginning;
        public int SelectedPatchSizeIndex { get; set; } = 0;
        public int ValidationRatio { get; set; } = 0;
        public int Stride { get; set; } = 1;
        public int Iteration { get; set; } = 0;
        public int Epoch { get; set; } = 0;
        /// <summary>
        /// Perplexity defaults to 5 and the capacity index to 3.
        /// </summary>
        public int Perplexity { get; set; } = 5;
        public int SelectedNetworkCapacityIndex { get; set; } = 3;
        /// <summary>
        /// Detection anchor sizes, empty by default.
        /// </summary>
        public List<SizeModel> AnchorList { get; set; } = new List<SizeModel>();
        public int ModelSelectionCount { get; set; } = 0;
        /// <summary>
        /// Patience defaults to 20, with a minimum epoch of zero.
        /// </summary>
        public int Patience { get; set; } = 20;
        public double MinEpoch { get; set; } = 0;
        /// <summary>
        /// Null unless the run continues an earlier one.
        /// </summary>
        public TrainContinuousModel TrainContinuous { get; set; }
    }
}
