/*
 * Loads the training-model records stored as JSON `.dat` files in a project's `data` folder and
 * upgrades their old fields in place. `GetTrainModelList` only reads records when the project
 * version is new enough, and it returns them sorted by `Num`. The public migration methods then
 * mutate those same objects. `MigrateConfusionMatrix` moves the flat confusion-matrix and
 * evaluation fields into the test-side containers, `MigrateTestParameters` fills missing per-class
 * test parameters, and `MigrateTrainImagePath` resolves image paths under `ImageFolder`. Running
 * `MigrateConfusionMatrix` before `MigrateTrainImagePath` lets the path step see the
 * `EvalResultsOfTest` list that it builds from old records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels;
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels;
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters;

namespace PelvoNia.ProjectService.ProjectLoader.Loader
{
    public class ModelDataLoader : IModelDataLoader
    {
        public string Version { get; set; }
        public string ProjectFolder { get; set; }
        public string ImageFolder { get; set; }
        public InspectionType InspectionType { get; set; }
        public ProjectType ProjectType { get; set; }

        /// <summary>
        /// `ImageFolder` is derived once here as `&lt;projectFolder&gt;/image`, so assigning
        /// `ProjectFolder` later does not move `ImageFolder`.
        /// </summary>
        public ModelDataLoader(string version, string projectFolder, InspectionType inspectionType, ProjectType projectType)
        {
            Version = version;
            ProjectFolder = projectFolder;
            ImageFolder = Path.Combine(projectFolder, "image");
            InspectionType = inspectionType;
            ProjectType = projectType;
        }

        /// <summary>
        /// Applies the three per-model upgrades to each record, and a null list is a no-op. The
        /// confusion-matrix and evaluation steps skip records whose test-side data already exists,
        /// so a second call does not overwrite earlier results.
        /// </summary>
        public void MigrateConfusionMatrix(IList<TrainModel> trainModels)
        {
            if (trainModels == null)
            {
                return;
            }

            foreach (var trainModel in trainModels)
            {
                MigrateConfusionMatrix(trainModel);
                MigrateEvaluateResults(trainModel);
                MigrateModelType(trainModel);
            }
        }

        /// <summary>
        /// Returns null when the version is empty, has fewer than four dot-separated parts or is
        /// below the threshold, when there is no `data` folder, or when reading or parsing any file
        /// fails. Parts beyond the fourth are ignored.
        /// </summary>
        public List<TrainModel> GetTrainModelList()
        {
            var version = Version;
            if (string.IsNullOrEmpty(version))
            {
                return null;
            }

            var vars = version.Split('.');
            if (vars.Length < 4)
            {
                return null;
            }

            var v = int.Parse(vars[0]);
            var r = int.Parse(vars[1]);
            var p1 = int.Parse(vars[2]);
            var p2 = int.Parse(vars[3]);

            var versionNum = v * 10000 + r * 1000 + p1 * 100 + p2;
            if (versionNum < 21220)
            {
                return null;
            }

            try
            {
                var dataFolder = Path.Combine(ProjectFolder, "data");
                if (!Directory.Exists(dataFolder))
                {
                    return null;
                }

                var trainList = new List<TrainModel>();
                // Only files directly inside `data` are read, and their order from `GetFiles` is
                // not defined, which is why the result is sorted by `Num` afterwards.
                var datFiles = Directory.GetFiles(dataFolder, "*.dat", SearchOption.TopDirectoryOnly);
                foreach (var datFile in datFiles)
                {
                    using (var stream = new FileStream(datFile, FileMode.Open, FileAccess.Read))
                    using (var reader = new StreamReader(stream))
                    {
                        var data = reader.ReadToEnd();
                        trainList.Add(JsonConvert.DeserializeObject<TrainModel>(data));
                    }
                }

                // `OrderBy` is a stable sort, so records with equal `Num` keep the order their
                // files were listed in.
                return new List<TrainModel>(trainList.OrderBy(t => t.Num));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fills each test-parameter list only when it is null or empty, so lists that already have
        /// entries are kept. The train and test lists come from separate `CreateTestParameter`
        /// calls and share no list or item instances.
        /// </summary>
        public void MigrateTestParameters(IList<TrainModel> trainModels)
        {
            foreach (var trainModel in trainModels)
            {
                if (trainModel.TestParameterOfTrain == null || trainModel.TestParameterOfTrain.Count == 0)
                {
                    trainModel.TestParameterOfTrain = CreateTestParameter(trainModel);
                }

                if (trainModel.TestParameterOfTest == null || trainModel.TestParameterOfTest.Count == 0)
                {
                    trainModel.TestParameterOfTest = CreateTestParameter(trainModel);
                }
            }
        }

        public void MigrateTrainImagePath(IList<TrainModel> trainModels, IList<TrainModel> vl_trainModels)
        {
            MigrateTrainImagePath(trainModels);
            MigrateTrainImagePath(vl_trainModels);
        }

        /// <summary>
        /// A non-null `ConfusionMatrixOfTest` is taken as already migrated. Otherwise both
        /// containers are replaced: the train side stays a fresh empty matrix, and the test side
        /// receives the old top-level header, value and precision/recall fields by reference.
        /// </summary>
        private void MigrateConfusionMatrix(TrainModel trainInfo)
        {
            if (trainInfo.ConfusionMatrixOfTest != null)
            {
                return;
            }

            trainInfo.ConfusionMatrixOfTrain = new ConfusionMatrixModel();
            trainInfo.ConfusionMatrixOfTest = new ConfusionMatrixModel();

            if (trainInfo.ConfusionMatrixRowHeaders != null)
            {
                trainInfo.ConfusionMatrixOfTest.ConfusionMatrixRowHeaders = trainInfo.ConfusionMatrixRowHeaders;
            }

            if (trainInfo.ConfusionMatrixColumnHeaders != null)
            {
                trainInfo.ConfusionMatrixOfTest.ConfusionMatrixColumnHeaders = trainInfo.ConfusionMatrixColumnHeaders;
            }

            if (trainInfo.ConfusionMatrixValues != null)
            {
                trainInfo.ConfusionMatrixOfTest.ConfusionMatrixValues = trainInfo.ConfusionMatrixValues;
            }

            if (trainInfo.CmLabelRowHeaders != null)
            {
                trainInfo.ConfusionMatrixOfTest.CmLabelRowHeaders = trainInfo.CmLabelRowHeaders;
            }

            if (trainInfo.CmLabelColumnHeaders != null)
            {
                trainInfo.ConfusionMatrixOfTest.CmLabelColumnHeaders = trainInfo.CmLabelColumnHeaders;
            }

            if (trainInfo.CmLabelMatrixValues != null)
            {
                trainInfo.ConfusionMatrixOfTest.CmLabelMatrixValues = trainInfo.CmLabelMatrixValues;
            }

            if (trainInfo.CmImageRowHeaders != null)
            {
                trainInfo.ConfusionMatrixOfTest.CmImageRowHeaders = trainInfo.CmImageRowHeaders;
            }

            if (trainInfo.CmImageColumnHeaders != null)
            {
                trainInfo.ConfusionMatrixOfTest.CmImageColumnHeaders = trainInfo.CmImageColumnHeaders;
            }

            if (trainInfo.CmImageMatrixValues != null)
            {
                trainInfo.ConfusionMatrixOfTest.CmImageMatrixValues = trainInfo.CmImageMatrixValues;
            }

            if (trainInfo.PrecisionRecalls != null)
            {
                trainInfo.ConfusionMatrixOfTest.PrecisionRecalls = trainInfo.PrecisionRecalls;
            }

            // The two totals are copied without a null check, unlike the fields above.
            trainInfo.ConfusionMatrixOfTest.ActualClassTotalCount = trainInfo.ActualClassTotalCount;
            trainInfo.ConfusionMatrixOfTest.PredictedClassTotalCount = trainInfo.PredictedClassTotalCount;
        }

        /// <summary>
        /// A non-null `EvalResultsOfTest` marks the record as migrated. Otherwise the train list
        /// becomes empty, and the test list becomes the old `EvalResults` list itself (the same
        /// instance, not a copy) or a new empty list when there were none.
        /// </summary>
        private void MigrateEvaluateResults(TrainModel trainInfo)
        {
            if (trainInfo.EvalResultsOfTest != null)
            {
                return;
            }

            trainInfo.EvalResultsOfTrain = new List<EvalResultModel>();
            if (trainInfo.EvalResults == null)
            {
                trainInfo.EvalResultsOfTest = new List<EvalResultModel>();
                return;
            }

            trainInfo.EvalResultsOfTest = trainInfo.EvalResults;
        }

        /// <summary>
        /// Only records of a Sensitivity inspection that have a `TrainParameter` change. Any model
        /// type other than Sensitive or Contextual becomes Sensitive, so repeating the call changes
        /// nothing further.
        /// </summary>
        private void MigrateModelType(TrainModel trainInfo)
        {
            if (InspectionType != InspectionType.Sensitivity)
            {
                return;
            }

            if (trainInfo.TrainParameter == null)
            {
                return;
            }

            if (trainInfo.TrainParameter.ModelType == ModelType.Sensitive ||
                trainInfo.TrainParameter.ModelType == ModelType.Contextual)
            {
                return;
            }

            trainInfo.TrainParameter.ModelType = ModelType.Sensitive;
        }

        /// <summary>
        /// Builds one test parameter per entry of `ClassList`, in the same order, copying the
        /// class's identity, colour, weight, minimum size, minimum score and uncertainty.
        /// </summary>
        private List<TestParameterModel> CreateTestParameter(TrainModel trainInfo)
        {
            var testParameters = new List<TestParameterModel>();
            foreach (var classInfo in trainInfo.ClassList)
            {
                testParameters.Add(new TestParameterModel
                {
                    Num = classInfo.Num,
                    ClassType = classInfo.ClassType,
                    ClassName = classInfo.ClassName,
                    Color = classInfo.Color,
                    Weight = classInfo.Weight,
                    MinWidth = classInfo.MinWidth,
                    MinHeight = classInfo.MinHeight,
                    MinScore = classInfo.MinScore,
                    Uncertainty = classInfo.Uncertainty,
                });
            }

            return testParameters;
        }

        /// <summary>
        /// Sets `ImagePath` to `ImageFolder` combined with `ImageName` for every evaluation result
        /// in both lists. `IsVisualDebugger` is set true when either list has entries and is never
        /// reset to false here, so an earlier true value survives. A null list of models is a
        /// no-op.
        /// </summary>
        private void MigrateTrainImagePath(IList<TrainModel> trainModels)
        {
            if (trainModels == null)
            {
                return;
            }

            foreach (var trainModel in trainModels)
            {
                if (trainModel.EvalResultsOfTest != null)
                {
                    if (trainModel.EvalResultsOfTest.Count > 0)
                    {
                        trainModel.IsVisualDebugger = true;

                    }
                    foreach (var evalResult in trainModel.EvalResultsOfTest)
                    {
                        evalResult.ImagePath = Path.Combine(ImageFolder, evalResult.ImageName);
                    }
                }

                if (trainModel.EvalResultsOfTrain != null)
                {
                    if (trainModel.EvalResultsOfTrain.Count > 0)
                    {
                        trainModel.IsVisualDebugger = true;

                    }
                    foreach (var evalResult in trainModel.EvalResultsOfTrain)
                    {
                        evalResult.ImagePath = Path.Combine(ImageFolder, evalResult.ImageName);
                    }
                }
            }
        }
    }
}
