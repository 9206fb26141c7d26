/*
 * Responds to a change of the model selected in the model grid by pushing that model's per-image
 * evaluation results onto every image in ImageList, then refreshing the canvas, confusion matrix,
 * result counts and graphs. It takes one of three paths: with no model selected it clears
 * everything; with an evaluated model it loads results and branches by project type
 * (classification, detection or segmentation, one-class learning); with an unevaluated model it
 * resets. IsModelGridEnabled acts as a gate, because the one-class branch turns it off while it
 * awaits graph data, so selection changes in that window return at once. The private helpers parse
 * a JSON object whose "Array" property holds shapes into LabelModel guides and contours for
 * one-class images.
 */
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OxyPlot;
using CyteVel.Dialogs.ViewModels.Image;
using CyteVel.DrawingTool;
using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;
using PelvoNia;
using PelvoNia.ProjectService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using PelvoNia.DrawingService.Shape;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Results are matched to images by ImageKey equal to UniqueKey, and the first match wins,
        /// so later entries in EvaluateData with the same key are ignored.
        /// </summary>
        public async void OnModelSelectionChangedCommand()
        {
            // Returns at once while the grid is disabled, including while the one-class branch
            // below is awaiting its background graph work.
            if (!IsModelGridEnabled) return;

            // With no model selected, every image is detached from results, the selected image is
            // redrawn from scratch, and the graph and counters are cleared.
            if(SelectedModel == null)
            {
                ResultInfo.ConfusionMatrix = null;
                ResultInfo.ShowConfusionMatrix = false;

                foreach(var model in ImageList)
                {
                    // Passing null with false detaches any earlier model's results from the image.
                    _dataService.SetEvaluateData(model, null, false);
                }

                if (SelectedImage != null)
                {
                    // The drawing is re-initialized and the image's selected class reapplied
                    // before redrawing; one-class projects redraw through ShowOCLData instead of
                    // DrawFromVisible.
                    Drawing.CommonInitialize();
                    Drawing.SetClass(SelectedImage.SelectedClass, ProjectInfo, ClassInfo.ClassList);
                    OnUnCheckedCommand();

                    if(ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                    { 
                        Drawing.DrawFromVisible(DataVisible);
                    }
                    else
                    {
                        ShowOCLData();
                    }
                }

                UpdateGraph(null);

                // The counters are zeroed so figures from the previous model are not left on
                // screen.
                ResultInfo.Accuracy = 0;
                ResultInfo.Total = 0;
                ResultInfo.Correct = 0;
                ResultInfo.Incorrect = 0;

                return;
            }

            // IsEvaluated is compared against true because it can also be null; false and null
            // both fall to the reset branch at the end.
            if(SelectedModel.IsEvaluated == true)
            {
                // Segmentation InferenceData Set
                if (ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                { 
                    // InferenceData Set
                    foreach (var model in ImageList)
                    { 
                        // A linear search per image, so the loop costs images times results.
                        var evaluatedData = SelectedModel.EvaluateData.FirstOrDefault(t => t.ImageKey == model.UniqueKey);

                        if(evaluatedData != null)
                        {
                            // The flag is true only when a result exists for this image.
                            _dataService.SetEvaluateData(model, evaluatedData, true);
                        }
                        else
                        {
                            _dataService.SetEvaluateData(model, null, false);
                        }
                    }
                }
                // OCL InferenceData Set
                else
                {
                    // One-class results are written straight onto the image model rather than
                    // through SetEvaluateData.
                    foreach (var model in ImageList)
                    {
                        var evaluatedData = SelectedModel.EvaluateData.FirstOrDefault(t => t.ImageKey == model.UniqueKey);

                        if(evaluatedData != null)
                        {
                            // Applyed OCL_Plugin
                            if(SelectedModel.IsApplied)
                            {
                                // With the plugin applied, the image takes the probability map,
                                // predicted class and the model's threshold, and its contours and
                                // guides are wrapped in new ObservableCollections built from the
                                // result lists.
                                model.ProbMapData = evaluatedData.ProbabilityMapData;
                                model.DetectedClass = evaluatedData.PredictedClass;
                                model.OclContours = new System.Collections.ObjectModel.ObservableCollection<LabelModel>(evaluatedData.PredictedLabelList);
                                model.OclGuides = new System.Collections.ObjectModel.ObservableCollection<LabelModel>(evaluatedData.LabeledList);
                                model.OclThreshold = SelectedModel.OCL_Threshold;

                                // The image receives the result of Clone rather than the model's
                                // filter object; the as-cast yields null if Clone returns another
                                // type.
                                if(SelectedModel.OclFilter != null)
                                    model.OclFiltering = SelectedModel.OclFilter.Clone() as OclFilterModel;
                            }
                            else
                            {
                                // Without the plugin applied, threshold, contours, guides and
                                // filter are reset, and the filter gets zero condition, width and
                                // height.
                                model.ProbMapData = new MapModel();
                                model.DetectedClass = null;
                                model.OclThreshold = 0;
                                model.OclContours?.Clear();
                                model.OclGuides?.Clear();
                                model.OclFiltering = new OclFilterModel() { Condition = 0, MinWidth = 0, MinHeight = 0 };
                            }

                            // Distributions are copied to a new list only when present; otherwise
                            // OclMapDatas keeps whatever the image already held.
                            if(evaluatedData.OCL_Distributions != null)
                            { 
                                model.OclMapDatas = evaluatedData.OCL_Distributions.ToList();
                            }

                            // This assignment runs whether or not the plugin is applied, so it
                            // replaces the map set in either branch above.
                            model.ProbMapData = evaluatedData.ProbabilityMapData;
                            // Both MaxScore and Probability start from the image-level score, cast
                            // to float.
                            model.MaxScore = (float)evaluatedData.MaxScore;
                            model.Probability = (float)evaluatedData.MaxScore;

                            // Writes each image's scores to the console.
                            Console.WriteLine($"Image Num {model.Num} Probability : {model.Probability} & MaxScore : {model.MaxScore}");
                            model.IsTested = true;

                            // The Count check keeps Max from throwing on an empty collection. With
                            // contours present, MaxScore becomes the highest contour score while
                            // Probability keeps the image score; for example an image score of 0.4
                            // with contours at 0.7 and 0.9 leaves MaxScore 0.9 and Probability
                            // 0.4.
                            if (model.OclContours != null && model.OclContours.Count > 0)
                            {
                                //Defect Score
                                var maxPointModel = model.OclContours.Max(x => x.MaxScore);
                                model.MaxScore = maxPointModel;
                            }
                        }
                        else
                        {
                            // An image with no result is fully reset and marked untested.
                            model.DetectedClass = null;
                            model.ProbMapData = null;
                            model.OclContours?.Clear();
                            model.OclGuides?.Clear();
                            model.OclMapDatas?.Clear();
                            model.OclFiltering = new OclFilterModel() { Condition = 0, MinHeight = 0, MinWidth = 0 };
                            model.OclThreshold = 0;
                            model.MaxScore = 0;
                            model.Probability = 0;
                            model.IsTested = false;
                        }
                    }
                }

                // The class is reapplied after the results are loaded onto the images.
                if(SelectedImage != null)
                {
                    Drawing.SetClass(SelectedImage.SelectedClass, ProjectInfo, ClassInfo.ClassList);
                }

                // Classification Graph
                if (ProjectInfo.ProjectType == ProjectType.Classification)
                {
                    // Any target type other than these two strings leaves ConfusionMatrix holding
                    // whatever value it had before.
                    if(ResultInfo.SelectedTargetType == "Test")
                    {
                        ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTest;
                    }
                    else if (ResultInfo.SelectedTargetType == "Train & Validation")
                    {
                        ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTrainValid;
                    }

                    // The graph is updated from the selected model and then the result counts are
                    // refreshed.
                    UpdateGraph(SelectedModel);
                    UpdateResultCount();

                    // Source Images that has no drawing shape (Setting Map)
                    if (!SelectToolInfo.IsShowROI && !SelectToolInfo.IsShowCrop && !SelectToolInfo.IsShowLabel && !SelectToolInfo.IsShowMask)
                    {
                        // The visual debug map is set only when no ROI, crop, label or mask
                        // overlay is shown.
                        if(DataVisible.IsContainVisualDebug)
                        {
                            SetMap(MapType.VisualDebug);
                        }
                    }
                }
                // Detection
                else if (ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                {
                    // This branch covers every project type except classification and one-class
                    // learning.
                    if (ResultInfo.SelectedTargetType == "Test")
                    {
                        ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTest;
                        var cm = ResultInfo.ConfusionMatrix;

                        // Image Level
                        if (ResultInfo.SelectedMatrixType == ConfusionMatrixType.IMAGE)
                        {
                            // Copies the image-level headers and values into the displayed fields
                            // of the same matrix object; the LABEL case does the same with
                            // label-level data, and any other matrix type leaves the displayed
                            // fields unchanged.
                            cm.ConfusionMatrixRowHeaders = cm.CmImageRowHeaders;
                            cm.ConfusionMatrixColumnHeaders = cm.CmImageColumnHeaders;
                            cm.ConfusionMatrixValues = cm.CmImageMatrixValues;
                        }
                        // Pixel Level
                        else if (ResultInfo.SelectedMatrixType == ConfusionMatrixType.LABEL)
                        {
                            cm.ConfusionMatrixRowHeaders = cm.CmLabelRowHeaders;
                            cm.ConfusionMatrixColumnHeaders = cm.CmLabelColumnHeaders;
                            cm.ConfusionMatrixValues = cm.CmLabelMatrixValues;
                        }
                    }
                    else if(ResultInfo.SelectedTargetType == "Train & Validation")
                    {
                        // Same as the test case above, but for the matrix built from training and
                        // validation data.
                        ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTrainValid;
                        var cm = ResultInfo.ConfusionMatrix;

                        // Image Level
                        if (ResultInfo.SelectedMatrixType == ConfusionMatrixType.IMAGE)
                        {
                            cm.ConfusionMatrixRowHeaders = cm.CmImageRowHeaders;
                            cm.ConfusionMatrixColumnHeaders = cm.CmImageColumnHeaders;
                            cm.ConfusionMatrixValues = cm.CmImageMatrixValues;
                        }
                        // Pixel Level
                        else if (ResultInfo.SelectedMatrixType == ConfusionMatrixType.LABEL)
                        {
                            cm.ConfusionMatrixRowHeaders = cm.CmLabelRowHeaders;
                            cm.ConfusionMatrixColumnHeaders = cm.CmLabelColumnHeaders;
                            cm.ConfusionMatrixValues = cm.CmLabelMatrixValues;
                        }
                    }

                    // Result Count
                    UpdateResultCount();

                    // Setting Bitmap View
                    if(SelectedImage != null && SelectedImage.IsTested)
                    {
                        // This flag is set true only when the selected image has been tested and
                        // is never set false here.
                        DataVisible.IsContainResult = true;
                    }

                    // ROI and crop are drawn after DrawFromVisible, and each only when its tool is
                    // shown.
                    Drawing.DrawFromVisible(DataVisible);

                    // Re-Write
                    if (SelectToolInfo.IsShowROI)
                    {
                        Drawing.DrawROI();
                    }

                    if (SelectToolInfo.IsShowCrop)
                    {
                        Drawing.DrawCROP();
                    }

                    // Source Images that has no drawing shape (Setting Map)
                    if (!SelectToolInfo.IsShowROI && !SelectToolInfo.IsShowCrop && !SelectToolInfo.IsShowLabel && !SelectToolInfo.IsShowMask)
                    {
                        // When both maps are present SetMap runs twice, and the uncertainty map is
                        // set last.
                        if (DataVisible.IsContainProbMap)
                        {
                            SetMap(MapType.Probability);
                        }

                        if(DataVisible.IsContainUnMap)
                        {
                            SetMap(MapType.Uncertainty);
                        }
                    }
                }
                // Anomaly
                else if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                {
                    // Disabling the grid makes the gate at the top of the method reject new
                    // selections until both flags are restored at the end of this branch.
                    IsFocusTextBox = true;
                    IsModelGridEnabled = false;

                    if (ResultInfo.SelectedTargetType == "Test")
                    {
                        ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTest;
                    }
                    else if (ResultInfo.SelectedTargetType == "Train & Validation")
                    {
                        ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTrainValid;
                    }

                    // Result Count
                    UpdateResultCount();

                    // The model folder path is built from backslash-separated parts; for example
                    // ProjectPath "C:\P", ProjectName "Proj" and ModelName "M1" give
                    // "C:\P\Proj\Model\M1".
                    var modelPath = ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model\\" + SelectedModel.ModelName;
                    // min and avg keep their zero start values in this method; only max is
                    // written, by the background call below.
                    float min = 0;
                    float max = 0;
                    float avg = 0;

                    // Graph
                    await Task.Run(() =>
                    {
                        // The data is read on a thread-pool thread; graphMin and graphAvg are
                        // locals of the lambda and are not used outside it.
                        float graphMin;
                        float graphAvg;
                        _dataService.GetOclGraphBaseDataFromLine(modelPath, out graphMin, out graphAvg, out max);
                    });

                    // Slider Threshold (INIT)
                    IsAlertApply = !SelectedModel.IsApplied;
                    if (SelectedImage != null)
                    {
                        // Image 선택 후 모델 변경
                        if (SelectedImage.IsTested)
                        {
                            // A tested image takes the current DefectScoreThreshold, and it gets a
                            // filter built from the current blob settings only if it has none; its
                            // data is then loaded and shown.
                            SelectedImage.OclThreshold = DefectScoreThreshold;

                            if(SelectedImage.OclFiltering == null)
                            {
                                SelectedImage.OclFiltering = new OclFilterModel() { Condition = BlobSizeCondition, MinHeight = OCLMinHeight, MinWidth = OCLMinWidth };
                            }

                            SetOclDataFromSelectedImage(SelectedImage);
                            ShowOCLData();
                        }
                    }
                    else
                    {
                        // _isImageSelectFlag is true only while the three properties below are
                        // written and is reset right after.
                        _isImageSelectFlag = true;
                        // Apply적용된 Model의 Size 디폴트 값 설정
                        if (SelectedModel.OclFilter != null && SelectedModel.IsApplied)
                        {
                            // An applied model that has a filter supplies the default size
                            // settings; otherwise they fall back to zero.
                            OCLMinWidth = SelectedModel.OclFilter.MinWidth;
                            OCLMinHeight = SelectedModel.OclFilter.MinHeight;
                            BlobSizeCondition = SelectedModel.OclFilter.Condition;
                        }
                        else
                        {
                            OCLMinWidth = 0;
                            OCLMinHeight = 0;
                            BlobSizeCondition = 0;
                        }
                        _isImageSelectFlag = false;
                    }

                    // Mode 1 draws the graph over all images of the model; mode 0 with a selected
                    // image draws that image's map data; any other case draws with null data.
                    if (DefectScoreMode == 1)
                    {
                        _graphService.DrawOclByAllImages(ThresholdGraph, SelectedModel);
                    }
                    else
                    {
                        if (SelectedImage != null && DefectScoreMode == 0)
                        {
                            _graphService.DrawOclByCurrentImage(ThresholdGraph, SelectedImage.OclMapDatas);
                        }
                        else
                        {
                            _graphService.DrawOclByCurrentImage(ThresholdGraph, null);
                        }
                    }

                    HideDialog();
                    IsZoomMode = false;
                    _graphService.ZoomOclGraph(ThresholdGraph, 0, 0, 0, 1, false);
                    // The threshold marker goes at 0 for an unapplied model and at the model's
                    // OCL_Threshold, cast to float, for an applied one.
                    if (!SelectedModel.IsApplied)
                    {
                        _graphService.InsertDataToThresholdGraph(min, max, avg, ThresholdGraph, 0);
                    }
                    else
                    {
                        _graphService.InsertDataToThresholdGraph(min, max, avg, ThresholdGraph, (float)SelectedModel.OCL_Threshold);
                    }

                    // In OxyPlot, passing true makes the plot update its data as well as redraw.
                    ThresholdGraph.InvalidatePlot(true);

                    // Setting Bitmap View
                    // Source Images that has no drawing shape (Setting Map)
                    if (DataVisible.IsContainScoreMap)
                    {
                        // The defect score map is set only when the visible data contains one.
                        SetMap(MapType.DefectScore);
                    }

                    IsFocusTextBox = false;
                    IsModelGridEnabled = true;
                }

                // Accuracy is copied only when a matrix is set; otherwise ShowConfusionMatrix and
                // Accuracy keep their earlier values.
                if (ResultInfo.ConfusionMatrix != null)
                { 
                    ResultInfo.ShowConfusionMatrix = true;

                    ResultInfo.Accuracy = ResultInfo.ConfusionMatrix.Accuracy;
                }
            }
            // Test 결과가 없는 모델 선택 (초기화)
            else if (SelectedModel.IsEvaluated == false || SelectedModel.IsEvaluated == null)
            { 
                // Results found for the image are still passed, but flagged as not evaluated.
                foreach(var model in ImageList)
                {
                    var evaluatedData = SelectedModel.EvaluateData.FirstOrDefault(t => t.ImageKey == model.UniqueKey);
                    _dataService.SetEvaluateData(model, evaluatedData, false);
                }

                if(SelectedImage != null)
                {
                    // Redraws the selected image as in the no-model path, but always through
                    // DrawFromVisible, even for one-class projects.
                    Drawing.CommonInitialize();
                    Drawing.SetClass(SelectedImage.SelectedClass, ProjectInfo, ClassInfo.ClassList);
                    OnUnCheckedCommand();
                    Drawing.DrawFromVisible(DataVisible);
                }

                if(ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                {
                    // The one-class threshold graph is redrawn with no data, zoom reset and a
                    // marker at zero.
                    _graphService.DrawOclByCurrentImage(ThresholdGraph, null);
                    IsZoomMode = false;
                    _graphService.ZoomOclGraph(ThresholdGraph, 0, 0, 0, 1, false);
                    _graphService.InsertDataToThresholdGraph(0, 0, 0, ThresholdGraph, 0);
                    ThresholdGraph.InvalidatePlot(true);
                }

                // Result display and counters are cleared.
                ResultInfo.ShowConfusionMatrix = false;
                ResultInfo.Accuracy = 0;
                ResultInfo.Total = 0;
                ResultInfo.Correct = 0;
                ResultInfo.Incorrect = 0;

                UpdateGraph(null);
            }
        }

        /// <summary>
        /// For a null or empty string it does nothing. Otherwise every shape becomes a guide whose
        /// shape ID is 1, numbered from 1, and is appended to image.OclGuides. A missing "Array"
        /// key throws KeyNotFoundException, and a non-array value fails the JArray cast.
        /// </summary>
        private void SetSecondGuide(string secondData, ImageModel image)
        {
            if (!string.IsNullOrEmpty(secondData))
            {
                // Json.NET turns a nested array in a Dictionary<string, object> into a JArray,
                // hence the cast; its text is then parsed again into typed shapes.
                var parseArray = (JArray)JsonConvert.DeserializeObject<Dictionary<string, object>>(secondData)["Array"];
                var shapeList = JsonConvert.DeserializeObject<OCLShapeModel[]>(parseArray.ToString());

                // Numbering advances even when image is null and nothing is added.
                int num = 0;
                foreach (var shape in shapeList)
                {
                    // Position is the top-left of the points' bounding box; for example points
                    // (5,9) and (2,12) give (2,9). Min throws if a shape has no points.
                    var guideModel = new LabelModel()
                    {
                        Num = ++num,
                        Shape = new ShapeModel()
                        {
                            ID = 1,
                            Points = shape.Points,
                            Shape = shape.Shape,
                            MaxScore = shape.MaxScore,
                            StrokeThickness = shape.StrokeThickness,
                            Class = shape.Class,
                        },
                        Size = new Size(shape.Width, shape.Height),
                        Position = new Point(shape.Points.Min(element => element.X), shape.Points.Min(element => element.Y))
                    };

                    if(image != null)
                    {
                        image.OclGuides.Add(guideModel);
                    }
                }

            }
        }

        /// <summary>
        /// Same parsing and numbering as SetSecondGuide, but the guide shapes get ID 0.
        /// </summary>
        private void SetFirstGuide(string firstData, ImageModel image)
        {
            if (!string.IsNullOrEmpty(firstData))
            {
                var parseArray = (JArray)JsonConvert.DeserializeObject<Dictionary<string, object>>(firstData)["Array"];
                var shapeList = JsonConvert.DeserializeObject<OCLShapeModel[]>(parseArray.ToString());

                int num = 0;
                foreach (var shape in shapeList)
                {
                    var guideModel = new LabelModel()
                    {
                        Num = ++num,
                        Shape = new ShapeModel()
                        {
                            ID = 0,
                            Points = shape.Points,
                            Shape = shape.Shape,
                            MaxScore = shape.MaxScore,
                            StrokeThickness = shape.StrokeThickness,
                            Class = shape.Class,
                        },
                        Size = new Size(shape.Width, shape.Height),
                        Position = new Point(shape.Points.Min(element => element.X), shape.Points.Min(element => element.Y))
                    };

                    if(image != null)
                    {
                        image.OclGuides.Add(guideModel);
                    }
                }

            }
        }

        /// <summary>
        /// Returns null for a null or empty string, and otherwise a list that is empty when no
        /// shape has Class 0.
        /// </summary>
        private List<LabelModel> SetContour(string contourData)
        {
            if (!string.IsNullOrEmpty(contourData))
            {
                var parseArray = (JArray)JsonConvert.DeserializeObject<Dictionary<string, object>>(contourData)["Array"];
                var shapeList = JsonConvert.DeserializeObject<OCLShapeModel[]>(parseArray.ToString());

                var labelList = new List<LabelModel>();

                int num = 0;
                foreach (var shape in shapeList)
                {
                    // Only shapes with Class 0 are kept, so Num counts kept shapes; for example
                    // classes 0, 1, 0 give Num 1 and 2.
                    if(shape.Class == 0)
                    {
                        // Each label takes ClassList[1], so the class list needs at least two
                        // entries, and each gets a new Guid as PrimaryKey.
                        var labelModel = new LabelModel()
                        {
                            Num = ++num,
                            Class = ClassInfo.ClassList[1],
                            MaxScore = shape.MaxScore,
                            PrimaryKey = Guid.NewGuid(),
                            Shape = new ShapeModel()
                            {
                                Points = shape.Points,
                                Shape = shape.Shape,
                                MaxScore = shape.MaxScore,
                                StrokeThickness = shape.StrokeThickness,
                                Class = shape.Class
                            },
                            Size = new Size(shape.Width, shape.Height),
                            Position = new Point(shape.Points.Min(element => element.X), shape.Points.Min(element => element.Y))
                        };

                        labelList.Add(labelModel);
                    }
                }

                return labelList;
            }

            return null;
        }

        /// <summary>
        /// The null-conditional calls let either collection be null.
        /// </summary>
        public void ClearMultiImages()
        {
            MultiLoad?.Clear();
            ComparisonLoad?.Clear();
        }
    }
}
