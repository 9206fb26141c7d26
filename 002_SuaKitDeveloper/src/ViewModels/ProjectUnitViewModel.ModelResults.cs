/*
 * Handles the results side of the project view model. It rebuilds one-class confusion matrices
 * from the image list and derives contours, guide lines and an OK/NG verdict for one image from
 * its probability map. It also totals correct and incorrect counts, redraws probability or
 * uncertainty graphs, and deletes or imports model files. SetOclDataFromSelectedImage writes each
 * image's DetectedClass, and SetOCLConfusionMatrix reads that value when tallying.
 * SetOCLConfusionMatrix ends by picking the matrix the result view shows and calling
 * UpdateResultCount, so the totals always follow the displayed matrix. Import checks and copies
 * the file on a worker task and sends list and dialog changes back through the dispatcher.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OpenCvSharp;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using TalmeVo.Localization;
using TalmeVo;
using CyteVel.CoreService;
using CyteVel.Dialogs;
using CyteVel.Dialogs.ViewModels.Image;
using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Message;
using PelvoNia.ProjectService;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Recounts both matrices from the image list on every call rather than updating them
        /// incrementally. Class Num is 1-based and becomes a 0-based row or column, so Num 1 maps
        /// to index 0. Rows and columns 0 and 1 are the two classes, and column 2 collects labelled
        /// images that have no usable prediction.
        /// </summary>
        private void SetOCLConfusionMatrix()
        {
            // Nothing is recounted while the model's IsEvaluated is null or false or the image
            // list is empty, so the previously computed matrices stay in place.
            if (SelectedModel == null || !SelectedModel.IsEvaluated.HasValue || !SelectedModel.IsEvaluated.Value || ImageList == null || ImageList.Count == 0)
                return;

            // The test matrix is zeroed only when the evaluation data holds at least one Test
            // entry; otherwise the tallies below add to whatever the matrix already contains.
            if (SelectedModel.EvaluateData.Any(element => element.EvaluatedSet == ImageSet.Test))
            {
                SelectedModel.ConfusionMatrixTest.ActualClassTotalCount = 0;
                SelectedModel.ConfusionMatrixTest.PredictedClassTotalCount = 0;
                SelectedModel.ConfusionMatrixTest.PrecisionRecalls[0].ActualClassCount = 0;
                SelectedModel.ConfusionMatrixTest.PrecisionRecalls[1].ActualClassCount = 0;
                // Row is the labelled (actual) class; columns 0 and 1 are the detected class and
                // column 2 is the "no prediction" bucket filled below.
                SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues[0][0] = 0;
                SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues[0][1] = 0;
                SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues[0][2] = 0;
                SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues[1][0] = 0;
                SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues[1][1] = 0;
                SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues[1][2] = 0;
                SelectedModel.ConfusionMatrixTest.PrecisionRecalls[0].ClassifiedAndLabeledCount = 0;
                SelectedModel.ConfusionMatrixTest.PrecisionRecalls[0].PredictedClassCount = 0;
                SelectedModel.ConfusionMatrixTest.PrecisionRecalls[0].CorrectClassCount = 0;
                SelectedModel.ConfusionMatrixTest.PrecisionRecalls[1].ClassifiedAndLabeledCount = 0;
                SelectedModel.ConfusionMatrixTest.PrecisionRecalls[1].PredictedClassCount = 0;
                SelectedModel.ConfusionMatrixTest.PrecisionRecalls[1].CorrectClassCount = 0;
            }
            
            // The shared train-and-validation matrix is reset only when a Train entry exists;
            // evaluation data with only Validation entries does not trigger this reset.
            if (SelectedModel.EvaluateData.Any(element => element.EvaluatedSet == ImageSet.Train))
            {
                SelectedModel.ConfusionMatrixTrainValid.ActualClassTotalCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.PredictedClassTotalCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[0].ActualClassCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[1].ActualClassCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.ConfusionMatrixValues[0][0] = 0;
                SelectedModel.ConfusionMatrixTrainValid.ConfusionMatrixValues[0][1] = 0;
                SelectedModel.ConfusionMatrixTrainValid.ConfusionMatrixValues[0][2] = 0;
                SelectedModel.ConfusionMatrixTrainValid.ConfusionMatrixValues[1][0] = 0;
                SelectedModel.ConfusionMatrixTrainValid.ConfusionMatrixValues[1][1] = 0;
                SelectedModel.ConfusionMatrixTrainValid.ConfusionMatrixValues[1][2] = 0;
                SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[0].ClassifiedAndLabeledCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[0].PredictedClassCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[0].CorrectClassCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[1].ClassifiedAndLabeledCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[1].PredictedClassCount = 0;
                SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[1].CorrectClassCount = 0;
            }

            foreach (var image in ImageList)
            {
                // Images that are untested or lack a label or a detection take this branch.
                // Unlabelled images are skipped entirely. Labelled ones still count toward totals,
                // land in column 2 of their label's row, and add to their own class's
                // PredictedClassCount, but never to CorrectClassCount.
                if (!image.IsTested || image.SelectedClass == null || image.DetectedClass == null)
                {
                    if (image.SelectedClass != null)
                    {
                        // Example: SelectedClass.Num 2 gives index 1, so
                        // ConfusionMatrixValues[1][2] and PrecisionRecalls[1] counters are
                        // incremented.
                        var index = image.SelectedClass.Num - 1;
                        if (image.Set == ImageSet.Test)
                        {
                            SelectedModel.ConfusionMatrixTest.ActualClassTotalCount += 1;
                            SelectedModel.ConfusionMatrixTest.PredictedClassTotalCount += 1;
                            SelectedModel.ConfusionMatrixTest.PrecisionRecalls[index].ActualClassCount += 1;
                            SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues[index][2] += 1;
                            SelectedModel.ConfusionMatrixTest.PrecisionRecalls[index].ClassifiedAndLabeledCount += 1;
                            SelectedModel.ConfusionMatrixTest.PrecisionRecalls[index].PredictedClassCount += 1;
                        }
                        else if (image.Set == ImageSet.Train || image.Set == ImageSet.Validation)
                        {
                            SelectedModel.ConfusionMatrixTrainValid.ActualClassTotalCount += 1;
                            SelectedModel.ConfusionMatrixTrainValid.PredictedClassTotalCount += 1;
                            SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[index].ActualClassCount += 1;
                            SelectedModel.ConfusionMatrixTrainValid.ConfusionMatrixValues[index][2] += 1;
                            SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[index].ClassifiedAndLabeledCount += 1;
                            SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[index].PredictedClassCount += 1;
                        }
                    }
                    continue;
                }

                // Example: label Num 1 and detection Num 2 give indices 0 and 1. That adds 1 to
                // Values[0][1], to PrecisionRecalls[0].ActualClassCount and
                // ClassifiedAndLabeledCount, and to PrecisionRecalls[1].PredictedClassCount.
                // CorrectClassCount is not incremented.
                var splitSelectedClass = image.SelectedClass.Num - 1;
                var detectedActualClass = image.DetectedClass.Num - 1;

                // Writes one console trace line for each image that has both a label and a
                // detection.
                Console.WriteLine($"SetOCLConfusionMatrix SelectedClass {splitSelectedClass} DetectedClass {detectedActualClass} Num {image.Num}");

                // Test images feed the test matrix and Train and Validation images share the other
                // matrix; an image whose set is none of these is not counted anywhere.
                if (image.Set == ImageSet.Test)
                {
                    SelectedModel.ConfusionMatrixTest.ActualClassTotalCount += 1;
                    SelectedModel.ConfusionMatrixTest.PredictedClassTotalCount += 1;

                    // Actual-side counters are indexed by the label and the predicted-side counter
                    // by the detection; CorrectClassCount grows only on the diagonal.
                    SelectedModel.ConfusionMatrixTest.PrecisionRecalls[splitSelectedClass].ActualClassCount += 1;
                    SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues[splitSelectedClass][detectedActualClass] += 1;
                    SelectedModel.ConfusionMatrixTest.PrecisionRecalls[splitSelectedClass].ClassifiedAndLabeledCount += 1;
                    SelectedModel.ConfusionMatrixTest.PrecisionRecalls[detectedActualClass].PredictedClassCount += 1;

                    if (splitSelectedClass == detectedActualClass)
                    {
                        SelectedModel.ConfusionMatrixTest.PrecisionRecalls[splitSelectedClass].CorrectClassCount += 1;
                    }
                }
                else if (image.Set == ImageSet.Train || image.Set == ImageSet.Validation)
                {
                    SelectedModel.ConfusionMatrixTrainValid.ActualClassTotalCount += 1;
                    SelectedModel.ConfusionMatrixTrainValid.PredictedClassTotalCount += 1;

                    SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[splitSelectedClass].ActualClassCount += 1;
                    SelectedModel.ConfusionMatrixTrainValid.ConfusionMatrixValues[splitSelectedClass][detectedActualClass] += 1;
                    SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[splitSelectedClass].ClassifiedAndLabeledCount += 1;
                    SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[detectedActualClass].PredictedClassCount += 1;

                    if (splitSelectedClass == detectedActualClass)
                    {
                        SelectedModel.ConfusionMatrixTrainValid.PrecisionRecalls[splitSelectedClass].CorrectClassCount += 1;
                    }
                }
            }

            // Once all tallies are in, each matrix builds its classification view against the
            // current class list.
            if (SelectedModel.ConfusionMatrixTest != null)
            {
                SelectedModel.ConfusionMatrixTest.MakeConfusionMatrixOfClassification(ClassInfo.ClassList);
            }

            if (SelectedModel.ConfusionMatrixTrainValid != null)
            {
                SelectedModel.ConfusionMatrixTrainValid.MakeConfusionMatrixOfClassification(ClassInfo.ClassList);
            }

            // Compares against the literal target strings "Test" and "Train & Validation"; any
            // other value leaves ResultInfo.ConfusionMatrix as it was before UpdateResultCount
            // reads it.
            if(ResultInfo.SelectedTargetType == "Test")
            {
                ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTest;
            }
            else if (ResultInfo.SelectedTargetType == "Train & Validation")
            {
                ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTrainValid;
            }

            UpdateResultCount();
        }

        /// <summary>
        /// Loads the image's probability map as floats and passes it to GetContourWithGuideLines
        /// with the image's threshold and blob-size filter. The three returned message strings
        /// become contours and two guide sets. The image is classified as NG (ClassList[1]) when
        /// any contour survives, otherwise OK (ClassList[0]). Requires an evaluated model and
        /// probability map data.
        /// </summary>
        private void SetOclDataFromSelectedImage(ImageModel selectedImage)
        {
            if (selectedImage == null || SelectedModel == null || selectedImage.ProbMapData == null || !SelectedModel.IsEvaluated.HasValue || !SelectedModel.IsEvaluated.Value)
                return;

            // The contour and guide collections are created and cleared on the UI thread. Clearing
            // comes first, so a failed load or native call leaves the image showing no contours or
            // guides.
            App.Current.Dispatcher.Invoke(() =>
            {
                if (selectedImage.OclContours == null)
                {
                    selectedImage.OclContours = new ObservableCollection<LabelModel>();
                }

                if (selectedImage.OclGuides == null)
                {
                    selectedImage.OclGuides = new ObservableCollection<LabelModel>();
                }

                selectedImage.OclContours.Clear();
                selectedImage.OclGuides.Clear();
            });

            // Both native buffers hold Width*Height floats. maskDatas is only handed to the native
            // call as a working or output buffer.
            FloatArray mapDatas = new FloatArray((UInt64)(selectedImage.ProbMapData.Width * selectedImage.ProbMapData.Height));
            FloatArray maskDatas = new FloatArray((UInt64)(selectedImage.ProbMapData.Width * selectedImage.ProbMapData.Height));
            TalmeVo.Message contourMessage = new TalmeVo.Message();
            TalmeVo.Message firstMessage = new TalmeVo.Message();
            TalmeVo.Message secondMessage = new TalmeVo.Message();

            try
            {
                // Reads the map file with ImreadModes.Unchanged so its stored values are kept.
                // Total*Channels values are then copied one by one into the native buffer.
                Mat mat = new Mat(selectedImage.ProbMapData.MapPath, ImreadModes.Unchanged);
                float[] arr = new float[mat.Total() * mat.Channels()];
                mat.GetArray(out arr);

                for (ulong i = 0; i < (ulong)arr.Length; ++i)
                {
                    mapDatas.SetAt(i, arr[i]);
                }

                mat.Release();
                mat.Dispose();
            }
            catch(Exception ex)
            {
                // A read or conversion failure is logged and the method returns before any contour
                // computation, so DetectedClass and MaxScore keep their previous values.
                Logger.Error("SetOclDataFromSelectedImage mat convert Error __ Message is " + ex.Message);
                return;
            }

            // The blob filter carries the minimum width and height from the image's own filter
            // settings.
            TalmeVo.Size filteringCond = new TalmeVo.Size();
            filteringCond.width = (ulong)selectedImage.OclFiltering.MinWidth;
            filteringCond.height = (ulong)selectedImage.OclFiltering.MinHeight;

            // Condition 0 selects "greater" (true) and 1 selects "less" (false); any other value
            // keeps the default of true.
            bool inequalitySign = true;

            // greater
            if (selectedImage.OclFiltering.Condition == 0)
            {
                inequalitySign = true;
            }
            //less
            if (selectedImage.OclFiltering.Condition == 1)
            {
                inequalitySign = false;
            }

            // If the returned status is anything other than SUCCESS, the block below is skipped,
            // so the image keeps its cleared collections and its old DetectedClass, threshold,
            // filter and MaxScore.
            TalmeVo.Status status = UnitFunction.GetContourWithGuideLines(mapDatas, selectedImage.ProbMapData.Width, selectedImage.ProbMapData.Height,
                (float)selectedImage.OclThreshold, filteringCond, inequalitySign, maskDatas, contourMessage, firstMessage, secondMessage);

            if (status == TalmeVo.Status.SUCCESS)
            {
                string contourData = contourMessage.GetData();
                string firstData = firstMessage.GetData();
                string secondData = secondMessage.GetData();

                List<LabelModel> contours = null;
                // Parallel.Invoke with a single delegate runs the three parsers one after another
                // and blocks until they finish, so contours is set before it is checked below.
                Parallel.Invoke(
                () => {
                    contours = SetContour(contourData);

                    SetFirstGuide(firstData, selectedImage);
                    SetSecondGuide(secondData, selectedImage);
                });

                // A null contour result is treated as "no defect": any existing contours are
                // cleared and the image is set to OK.
                if (contours != null)
                {
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        // The collection is replaced with a new instance, and DetectedClass
                        // follows whether any contour passed the filter, with index 1 meaning NG
                        // and index 0 meaning OK.
                        selectedImage.OclContours = new ObservableCollection<LabelModel>(contours);

                        if (selectedImage.OclContours.Count > 0)
                            selectedImage.DetectedClass = ClassInfo.ClassList[1]; // NG
                        else
                            selectedImage.DetectedClass = ClassInfo.ClassList[0]; // OK
                    });
                }
                else
                {
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        if (selectedImage.OclContours != null)
                        {
                            if (selectedImage.OclContours.Count > 0)
                            {
                                selectedImage.OclContours.Clear();
                            }
                        }

                        selectedImage.DetectedClass = ClassInfo.ClassList[0]; // OK
                    });
                }

                App.Current.Dispatcher.Invoke(() =>
                {
                    // After the computation, the image's threshold and filter are overwritten with
                    // the view model's current DefectScoreThreshold and OCL size settings,
                    // replacing the values that were just used.
                    selectedImage.OclThreshold = DefectScoreThreshold;
                    selectedImage.OclFiltering = new OclFilterModel()
                    {
                        MinWidth = OCLMinWidth,
                        Condition = BlobSizeCondition,
                        MinHeight = OCLMinHeight
                    };

                    if (selectedImage.OclContours.Count > 0)
                    {
                        selectedImage.MaxScore = selectedImage.OclContours.Max(element => element.MaxScore);
                    }
                    else
                    {
                        // With no contours, MaxScore comes from the evaluation entry whose
                        // ImageKey matches the image's UniqueKey; First throws if no entry
                        // matches.
                        selectedImage.MaxScore = SelectedModel.EvaluateData.First(element => element.ImageKey == selectedImage.UniqueKey).MaxScore;
                    }
                });
            }

            // Releases the native buffers whether or not the native call succeeded.
            mapDatas.Dispose();
            maskDatas.Dispose();
        }

        /// <summary>
        /// Sums every cell of the displayed matrix: diagonal cells count as correct and all others
        /// as incorrect, including column 2. Example: [[5,1,2],[0,3,1]] gives Total 12, Correct 8
        /// and Incorrect 4.
        /// </summary>
        private void UpdateResultCount()
        {
            if (ResultInfo == null || ResultInfo.ConfusionMatrix == null || ResultInfo.ConfusionMatrix.ConfusionMatrixValues == null)
                return;

            int sum = 0, correct = 0, incorrect = 0;

            for (int i = 0; i < ResultInfo.ConfusionMatrix.ConfusionMatrixValues.Count; ++i)
            {
                for (int j = 0; j < ResultInfo.ConfusionMatrix.ConfusionMatrixValues[i].Count; ++j)
                {
                    sum += (int)ResultInfo.ConfusionMatrix.ConfusionMatrixValues[i][j];

                    if (i == j)
                    {
                        correct += (int)ResultInfo.ConfusionMatrix.ConfusionMatrixValues[i][j];
                    }
                    else
                    {
                        incorrect += (int)ResultInfo.ConfusionMatrix.ConfusionMatrixValues[i][j];
                    }
                }
            }

            ResultInfo.Total = sum;
            ResultInfo.Correct = correct;
            ResultInfo.Incorrect = incorrect;

            // Accuracy is set only for one-class projects and only when Total and Correct are both
            // non-zero; otherwise it keeps its previous value. Example: 8 correct of 12 gives
            // about 66.67.
            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                if (ResultInfo.Total != 0 && ResultInfo.Correct != 0)
                {
                    ResultInfo.Accuracy = ((double)ResultInfo.Correct / (double)ResultInfo.Total) * 100.0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the result graph for the selected model and class. The target type "Test"
        /// selects Test images and any other value selects Train plus Validation. Each call starts
        /// from a freshly initialised graph of the chosen type. A missing model, result info or
        /// class clears both graphs instead.
        /// </summary>
        private void UpdateGraph(TrainDataModel selectedModel)
        {
            if (selectedModel == null || ResultInfo == null || ResultInfo.SelectedClass == null)
            {
                if (ResultInfo.Graph != null)
                {
                    _graphService.Clear(ResultInfo.Graph);
                    ResultInfo.Graph.InvalidatePlot(true);
                }

                if (ThresholdGraph != null)
                {
                    _graphService.Clear(ThresholdGraph);
                    ThresholdGraph.InvalidatePlot(true);
                }

                return;
            }

            // When the graph type is neither Probability nor Uncertainty, no new graph is made and
            // only the existing one is invalidated at the end.
            if (ResultInfo.SelectedGraphType == ResultGraphType.Probability)
            {
                ResultInfo.Graph = _graphService.InitProbabilityGraph();

                if (ResultInfo.SelectedTargetType == "Test")
                {
                    var images = ImageList.Where(img => img.Set == ImageSet.Test);

                    // Where never returns null, so the real test is emptiness; an empty set clears
                    // the new graph and stops before any data is applied.
                    if (images == null || images.Count() == 0)
                    {
                        if (ResultInfo.Graph != null)
                        {
                            _graphService.Clear(ResultInfo.Graph);
                            ResultInfo.Graph.InvalidatePlot(true);
                            return;
                        }
                    }

                    // The probability graph receives both the selected class and its position in
                    // ClassList.
                    _graphService.ApplyProbGraph(ResultInfo.Graph, ProjectInfo, ResultInfo.SelectedClass, ClassInfo.ClassList.IndexOf(ResultInfo.SelectedClass), images, selectedModel);
                }
                else
                {
                    var images = ImageList.Where(img => img.Set == ImageSet.Train || img.Set == ImageSet.Validation);

                    if (images == null || images.Count() == 0)
                    {
                        if (ResultInfo.Graph != null)
                        {
                            _graphService.Clear(ResultInfo.Graph);
                            ResultInfo.Graph.InvalidatePlot(true);
                            return;
                        }
                    }

                    _graphService.ApplyProbGraph(ResultInfo.Graph, ProjectInfo, ResultInfo.SelectedClass, ClassInfo.ClassList.IndexOf(ResultInfo.SelectedClass), images, selectedModel);
                }
            }
            else if (ResultInfo.SelectedGraphType == ResultGraphType.Uncertainty)
            {
                ResultInfo.Graph = _graphService.InitUncertaintyGraph();

                if (ResultInfo.SelectedTargetType == "Test")
                {
                    var images = ImageList.Where(img => img.Set == ImageSet.Test);

                    if (images == null || images.Count() == 0)
                    {
                        if (ResultInfo.Graph != null)
                        {
                            _graphService.Clear(ResultInfo.Graph);
                            ResultInfo.Graph.InvalidatePlot(true);
                            return;
                        }
                    }

                    // The uncertainty graph takes the images before the class and receives no
                    // class index.
                    _graphService.ApplyUncerGraph(ResultInfo.Graph, ProjectInfo, images, ResultInfo.SelectedClass, selectedModel);
                }
                else
                {
                    var images = ImageList.Where(img => img.Set == ImageSet.Train || img.Set == ImageSet.Validation);

                    if (images == null || images.Count() == 0)
                    {
                        if (ResultInfo.Graph != null)
                        {
                            _graphService.Clear(ResultInfo.Graph);
                            ResultInfo.Graph.InvalidatePlot(true);
                            return;
                        }
                    }

                    _graphService.ApplyUncerGraph(ResultInfo.Graph, ProjectInfo, images, ResultInfo.SelectedClass, selectedModel);
                }
            }

            // Forces the plot to refresh its data and redraw after the series were applied.
            ResultInfo.Graph.InvalidatePlot(true);
        }

        /// <summary>
        /// Overview metric - Delete a model
        /// </summary>
        public void OnDeleteModel()
        {
            // Deletion is abandoned when TaskManagerException reports true.
            if (TaskManagerException())
                return;

            if (ModelList == null || SelectedModel == null || ModelList.Count <= 0)
                return;

            KeyInitialize();
            // Only an explicit true from the OK/Cancel dialog removes the model; cancelling or
            // closing leaves the list untouched.
            var result = DialogHelper.Instance.ShowOkCancelDialog(2177, null);
            if (result == true)
            {
                ModelList.Remove(SelectedModel);
                // Renumbering follows the removal so model numbers stay continuous from 1.
                ResortModels();
            }
        }

        /// <summary>
        /// Numbers models 1..n in list order and records each model name with its Guid in
        /// _modelIDList. Names already present are skipped, so existing entries are never updated
        /// or removed here.
        /// </summary>
        public void ResortModels()
        {
            if (ModelList == null || ModelList.Count <= 0)
                return;

            int index = 1;
            foreach (var model in ModelList)
            {
                model.Num = index++;

                if (!_modelIDList.Keys.Contains(model.ModelName))
                {
                    _modelIDList.Add(model.ModelName, model.Guid);
                }
            }
        }

        /// <summary>
        /// Import a model
        /// </summary>
        private async void OnImportModel()
        {
            // Exceptions from the awaited worker task surface in the catch below and are shown as
            // a warning; the finally hides the progress dialog on every exit, including the early
            // returns.
            try
            {
                var dlg = new OpenFileDialog();

                dlg.DefaultExt = ".net";
                dlg.Multiselect = false;
                // Only a single .net model file can be picked.
                dlg.Filter = "Model File(.net)|*.net";
                var result = dlg.ShowDialog();

                if (result == false)
                {
                    return;
                }

                ShowProcess(ProcessType.CHECK_FILE);
                RunStatus.TotalCount = 1;

                var sourcePath = dlg.FileName;
                // The destination is the Model folder under ProjectPath\ProjectName, keeping the
                // source file name, e.g. <ProjectPath>\<ProjectName>\Model\m.net.
                var modelSaveFolderPath = ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model";
                var destPath = System.IO.Path.Combine(modelSaveFolderPath, System.IO.Path.GetFileName(sourcePath));

                Logger.Info($"Import model: {sourcePath}");

                // Picking a file that already sits at its own destination is refused with a
                // warning; the comparison ignores case.
                if (string.Equals(sourcePath, destPath, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Info($"Self project model: {sourcePath}");
                    KeyInitialize();
                    string content = string.Format(LocalizationLib.GetLocalizaionString("String505"));
                    DialogHelper.Instance.ShowWarning(-1, content);
                    return;
                }

                // destExisted is kept for later: it decides whether an old list entry is replaced
                // and whether the destination file is deleted when the import fails.
                bool destExisted = System.IO.File.Exists(destPath);
                if (destExisted)
                {
                    Logger.Info($"Exist model: {destPath}");
                    KeyInitialize();
                    string content = string.Format(LocalizationLib.GetLocalizaionString("String419"));
                    var removeable = DialogHelper.Instance.ShowOkCancelDialog(content);

                    if (removeable == false)
                    {
                        return;
                    }
                }

                // Validation and copying run off the UI thread; every list or dialog change inside
                // goes through Dispatcher.Invoke.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // One-class projects are checked against a class count of 1, regardless of how
                    // many entries ClassList holds.
                    int classNum = ProjectInfo.ProjectType == ProjectType.OneClassLearning ? 1 : ClassInfo.ClassList.Count;

                    // The file must be accepted for the project type, per-group image counts and
                    // class count; otherwise a warning is shown and nothing is copied or added.
                    var status = UnitFunction.isImportableModel(_modelService.GetProjectType(ProjectInfo.ProjectType), ProjectInfo.ImageCountByGroup, classNum, sourcePath);
                    if (status != Status.SUCCESS)
                    {
                        Logger.Info($"Model import error: {status}");
                        string content = LocalizationLib.GetLocalizaionString("String464");
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            KeyInitialize();
                            DialogHelper.Instance.ShowWarning(-1, content);
                        });
                    }
                    else
                    {
                        if (!System.IO.Directory.Exists(modelSaveFolderPath))
                        {
                            System.IO.Directory.CreateDirectory(modelSaveFolderPath);
                        }

                        // ImportModel receives a snapshot list of the classes taken at this moment
                        // and returns null on failure.
                        var savedModel = _modelService.ImportModel(ClassInfo.ClassList.ToList(), sourcePath, destPath);
                        if (savedModel == null)
                        {
                            try
                            {
                                // After a failed import, the destination file is deleted only if
                                // it did not exist before; a pre-existing file is left in place.
                                if (!destExisted)
                                {
                                    System.IO.File.Delete(destPath);
                                }
                            }
                            catch(Exception ex)
                            {
                                Logger.Error(ex.Message);
                            }

                            string msg = LocalizationLib.GetLocalizaionString("String464");
                            Logger.Info($"ImportResult fail: {msg}");
                            App.Current.Dispatcher.Invoke(() =>
                            {
                                KeyInitialize();
                                DialogHelper.Instance.ShowWarning(-1, msg);
                            });
                        }
                        else
                            App.Current.Dispatcher.Invoke(() =>
                            {
                                if (destExisted)
                                {
                                    // When overwriting, the entry with the same file name is
                                    // removed and later entries are renumbered to close the gap.
                                    // Example: with three models and #2 replaced, the remaining
                                    // two become 1 and 2 and the import becomes 3. If no name
                                    // matches, removedIndex stays 0 and the whole list is
                                    // renumbered.
                                    int removedIndex = 0;
                                    for (int i = 0; i < ModelList.Count; ++i)
                                    {
                                        if (ModelList[i].ModelName == System.IO.Path.GetFileName(destPath))
                                        {
                                            ModelList.RemoveAt(i);
                                            removedIndex = i;
                                            break;
                                        }
                                    }

                                    for (int i = removedIndex; i < ModelList.Count; ++i)
                                    {
                                        ModelList[i].Num = i + 1;
                                    }
                                }

                                savedModel.Num = ModelList.Count + 1;
                                // A null IsEvaluated marks the import as unevaluated, so the OCL
                                // result methods above return early for it.
                                savedModel.IsEvaluated = null;
                                ModelList.Add(savedModel);

                                Logger.Info($"Import success: {savedModel.ModelName}");

                                // Setting CopiedCount equal to TotalCount (1) marks the progress
                                // as complete before the success message.
                                RunStatus.CopiedCount = RunStatus.TotalCount;
                                KeyInitialize();
                                DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String417"));
                            });
                    }
                });
            }
            catch (Exception ex)
            {
                // The raw exception message is both logged and shown to the user.
                Logger.Error(ex.Message);
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(-1, ex.Message);
            }
            finally
            {
                HideDialog();
            }
        }
    }
}
