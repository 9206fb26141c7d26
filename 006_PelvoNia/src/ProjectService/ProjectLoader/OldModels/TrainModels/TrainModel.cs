/*
 * One trained model and everything kept with it. This covers identity and timing, the loss and
 * epoch history, augmentation and training parameters, and one-class thresholds. It also holds the
 * test parameters and evaluation results for the train and test sets, its own class list,
 * confusion data, t-SNE positions and network size. The confusion fields of ConfusionMatrixModel
 * appear twice: as two nested ConfusionMatrixModel objects and as flat members on the model
 * itself. Collections start empty except TsnePositions, and the reference members without a
 * default start null.
 */
using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters;
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class TrainModel : IBaseTrain, ITrainParameter, IOneClassLearningTrainParameter, IEvaluationResult, ITsneResult
    {
        public int Num { get; set; }
        public string ModelName { get; set; }
        public string Guid { get; set; }
        /// <summary>
        /// Starts at double.MaxValue, above any finite loss, with BestEpoch at zero.
        /// </summary>
        public double BestLoss { get; set; } = double.MaxValue;
        public double BestEpoch { get; set; } = 0;
        public string CreationDate { get; set; }
        public int TrainCount { get; set; } = 0;
        public int TestCount { get; set; } = 0;
        /// <summary>
        /// The time is kept both as a TimeSpan and as a separate string. Nothing here links the
        /// two.
        /// </summary>
        public TimeSpan TrainTime { get; set; }
        public string TrainTimeString { get; set; }
        public bool IsImported { get; set; } = false;
        public bool IsVisualDebugger { get; set; } = false;
        /// <summary>
        /// Loss and Epochs are parallel histories that start empty.
        /// </summary>
        public List<double> Loss { get; set; } = new List<double>();
        public List<double> Epochs { get; set; } = new List<double>();
        public AugmentationModel Augmentation { get; set; }
        public TrainParameterModel TrainParameter { get; set; }
        public TrainedInfoModel TrainedInfo { get; set; }
        /// <summary>
        /// One-class threshold defaults to 0.5, with minimum sizes of zero.
        /// </summary>
        public double OneClassThreshold { get; set; } = 0.5;
        public int OneClassMinHeight { get; set; } = 0;
        public int OneClassMinWidth { get; set; } = 0;
        /// <summary>
        /// Test parameters and evaluation results are kept separately for the train and test runs.
        /// </summary>
        public List<TestParameterModel> TestParameterOfTrain { get; set; } = new List<TestParameterModel>();
        public List<TestParameterModel> TestParameterOfTest { get; set; } = new List<TestParameterModel>();
        public List<EvalResultModel> EvalResultsOfTest { get; set; } = new List<EvalResultModel>();
        public List<EvalResultModel> EvalResultsOfTrain { get; set; } = new List<EvalResultModel>();
        /// <summary>
        /// This class list is held by the model itself and is a separate list from the project's
        /// ClassList.
        /// </summary>
        public List<ClassBaseModel> ClassList { get; set; } = new List<ClassBaseModel>();

        /// <summary>
        /// Null until assigned, unlike the flat confusion lists below, which start empty.
        /// </summary>
        public ConfusionMatrixModel ConfusionMatrixOfTrain { get; set; }
        public ConfusionMatrixModel ConfusionMatrixOfTest { get; set; }

        /// <summary>
        /// No default, so this is null until t-SNE positions are set.
        /// </summary>
        public List<TsneModel> TsnePositions { get; set; }

        /// <summary>
        /// A third evaluation list beside the train and test lists.
        /// </summary>
        public List<EvalResultModel> EvalResults { get; set; } = new List<EvalResultModel>();

        /// <summary>
        /// Flat copies of the ConfusionMatrixModel members, kept directly on the model.
        /// </summary>
        public List<string> ConfusionMatrixRowHeaders { get; set; } = new List<string>();
        public List<string> ConfusionMatrixColumnHeaders { get; set; } = new List<string>();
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
        public List<PrecisionRecall> PrecisionRecalls { get; set; } = new List<PrecisionRecall>();
        public int ActualClassTotalCount { get; set; } = 0;
        public int PredictedClassTotalCount { get; set; } = 0;
        /// <summary>
        /// Explicitly null until network dimensions are set.
        /// </summary>
        public NetworkDataModel TrainNetwork { get; set; } = null;
        /// <summary>
        /// Flag, false by default, marking a model as from the older format.
        /// </summary>
        public bool IsOldModel { get; set; } = false;
    }
}
