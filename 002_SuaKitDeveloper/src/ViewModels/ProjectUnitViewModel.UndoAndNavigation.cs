/*
 * Implements the unit view's OCL threshold apply, label-grid selection and removal, undo/redo of
 * drawing edits, OCL and image-map display switching, arrow-key and Shift-range navigation of the
 * image grid, and the model memo popup. The commands share state held by the partial class:
 * SelectedImage, SelectedModel, ImageList, DataVisible, SelectToolInfo, RunStatus and the DataGrid
 * references captured by Loaded commands. They push visible results through the Drawing service.
 * The grid selection handlers read those captured references, so each grid's Loaded command has to
 * run before its selection commands are used. Undo and redo alternate the UndoEnabled and
 * RedoEnabled flags, and both are renumbering-aware like label removal, which resets both flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using OxyPlot;
using OxyPlot.Annotations;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.Views.PopupWindows.ViewModels;
using CyteVel.Views.PopupWindows.Views;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.DrawingService.Shape;

namespace CyteVel.ViewModels
{
    /// <summary>
    /// Inner ViewModel -> ProjectUnitView DataContext
    /// 
    /// [명명 규칙]
    /// UI Binding Property  : 기능명칭 + Purpose (예: CurrentImages)
    /// UI Action(Command)   : On + UI명칭 + Action (예 : OnSaveButtonClick)
    /// </summary>
    public partial class ProjectUnitViewModel // Basic
    {
        #region OCL
        /// <summary>
        /// OCL Threshold 적용 커맨드
        /// </summary> 
        private async void OnThresholdApplyCommand()
        {
            // 토탈 Best 10 Set Model에서만 적용가능
            if ((SelectedModel == null) || (SelectedModel.IsEvaluated != true))
            {
                //Dialog : 토탈 Best 10 모델을 선택하세요.
                KeyInitialize();
                // Applying is refused when no model is selected or when IsEvaluated is anything
                // other than true, and only a warning dialog is shown.
                DialogHelper.Instance.ShowWarning(2029);
            }
            else
            {
                //Dialog : Threshold Score \"00.000\" 로 \n\n 현업 주행 사진 중 Défect(OCL) 이 아닌 이미지를 모두 ‘양품’ 으로 판단하면서, \n\n 아래의 조건에 해당 하는 Défect(OCL) 이미지만 ‘불량’ 으로 판정하면 총 탐지 정보는 다음과 같아집니다.\n\n - OCL 크기 최소 OCL_w X OCL_h  이상\n\n - Threshold Score 이상\n\n 위 범위에 해당하지 않은 Défect 이미지들도 결과가 업데이트됩니다. 적용하시겠습니까?**
                KeyInitialize();
                // The confirmation text is filled with the threshold rounded to three decimals
                // (0.12345 shows as 0.123) and the OCL minimum width and height; nothing is
                // changed unless the dialog returns true.
                if (DialogHelper.Instance.ShowOkCancelDialog(-1, string.Format(LocalizationLib.GetLocalizaionString("String2030"), Math.Round(DefectScoreThreshold, 3), OCLMinWidth, OCLMinHeight)) == true)
                {
                    // The process display opened here is closed by HideDialog once the awaited
                    // background task has finished.
                    ShowProcess(ProcessType.ONE_CLASS_MODEL);
                    // The per-image work runs on a thread-pool task, so every RunStatus change and
                    // the confusion-matrix rebuild are marshalled to the UI dispatcher because
                    // they feed bound UI.
                    await Task.Run(() =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            RunStatus.ProcessMessage = $"Create Distribution Data....";
                            RunStatus.BarVisible = true;
                            // The total is the number of evaluation entries, but entries without a
                            // matching image in ImageList are skipped without incrementing, so
                            // CopiedCount can end below TotalCount.
                            RunStatus.TotalCount = SelectedModel.EvaluateData.Count;
                            RunStatus.CopiedCount = 0;
                        });

                        // Entries are processed in parallel; each is matched to an image by
                        // comparing its ImageKey with UniqueKey, and with duplicate keys Find
                        // returns the first match.
                        Parallel.ForEach(SelectedModel.EvaluateData, element =>
                        {
                            if (ImageList.Any(item => item.UniqueKey == element.ImageKey))
                            {
                                var data = ImageList.Find(item => item.UniqueKey == element.ImageKey);
                                // The current threshold and blob-size filter are written onto the
                                // image, creating its OclFiltering on first use, before
                                // SetOclDataFromSelectedImage is called with that image.
                                data.OclThreshold = DefectScoreThreshold;
                                if(data.OclFiltering == null)
                                {
                                    data.OclFiltering = new OclFilterModel();
                                }
                                data.OclFiltering.MinWidth = OCLMinWidth;
                                data.OclFiltering.MinHeight = OCLMinHeight;
                                data.OclFiltering.Condition = BlobSizeCondition;
                                SetOclDataFromSelectedImage(data);

                                // The evaluation entry is only updated when the image has a
                                // DetectedClass; the predicted class is cloned, and the contour
                                // and guide lists are copied into new ObservableCollections rather
                                // than shared as collections.
                                if(data.DetectedClass != null)
                                {
                                    element.PredictedClass = data.DetectedClass.Clone() as ClassModel;
                                    element.PredictedLabelList = new ObservableCollection<LabelModel>(data.OclContours);
                                    element.LabeledList = new ObservableCollection<LabelModel>(data.OclGuides);
                                }

                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // Invoke is synchronous, so each worker waits for its
                                    // increment to be applied on the UI thread.
                                    RunStatus.CopiedCount = RunStatus.CopiedCount + 1;
                                });
                            }
                        });
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The confusion matrix is rebuilt once, after every entry has been
                            // handled, and on the UI thread.
                            SetOCLConfusionMatrix();
                        });
                    });
                    HideDialog();

                    if (SelectedModel != null)
                    {
                        // The applied threshold and a separate OclFilterModel holding the same
                        // filter values are recorded on the model itself, apart from the per-image
                        // copies.
                        SelectedModel.IsApplied = true;
                        SelectedModel.OCL_Threshold = DefectScoreThreshold;
                        SelectedModel.OclFilter = new OclFilterModel { Condition = BlobSizeCondition, MinWidth = OCLMinWidth, MinHeight = OCLMinHeight };
                    }

                    // IsAlertApply is the inverse of IsApplied, so after a successful apply it
                    // becomes false.
                    IsAlertApply = !SelectedModel.IsApplied;

                    if (SelectedImage != null)
                    {
                        // Redraws the OCL overlay of the currently shown image so it reflects the
                        // new threshold.
                        Drawing.DrawFromVisible_OCL(DataVisible);
                    }
                }
            }
        }

        /// <summary>
        /// OCL Label DataGrid LOAD
        /// </summary>
        private void OnDetectLabelDataGridLoadedCommand(object dataGrid)
        {
            // A null parameter keeps the previously captured grid; a non-DataGrid parameter is
            // stored as null because of the as cast.
            if (dataGrid == null)
            {
                return;
            }
            _detectLabelDataGrid = dataGrid as DataGrid;
        }

        /// <summary>
        /// DataGrid 선택 시 Detect Label과 연동
        /// </summary>
        private void OnDetectLabelSelectionChangedCommand()
        {
            // One-class projects forward the grid selection to the OCL drawing; other project
            // types need an existing current result first and forward it as label selection.
            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                var selectedItems = _detectLabelDataGrid.SelectedItems;
                var selectedResults = new List<LabelModel>();

                foreach (var item in selectedItems)
                {
                    selectedResults.Add(item as LabelModel);
                }

                // An empty selection sends nothing, so clearing the grid selection leaves the
                // drawing's selection as it was.
                if (selectedResults.Count != 0)
                {
                    Drawing.SelectOclDatas(selectedResults);
                }
            }
            else
            {
                if (Drawing.IsExistedCurrentResult() == false)
                {
                    return;
                }
                var selectedItems = _detectLabelDataGrid.SelectedItems;
                var selectedResults = new List<LabelModel>();

                foreach (var item in selectedItems)
                {
                    selectedResults.Add(item as LabelModel);
                }

                if (selectedResults.Count != 0)
                {
                    Drawing.SelectLabels(selectedResults, false);
                }
            }
        }
        #endregion

        #region About Undo & Redo

        /// <summary>
        /// About Undo & Redo
        /// </summary>
        public void SetUndoRedo()
        {
            // Resets to undo available and redo unavailable.
            UndoEnabled = true;
            RedoEnabled = false;

            if ((ProjectInfo.ProjectType == ProjectType.Classification) || (ProjectInfo.ProjectType == ProjectType.OneClassLearning))
            {
                // Classification and one-class projects keep per-class image counts, so they are
                // recomputed from ImageList after the change.
                _dataService.UpdateClassCount(ImageList, ClassInfo);
            }

        }
        /// <summary>
        /// Redo function
        /// </summary>
        public void OnRedo()
        {
            // No redo is done while the selected image is in a set blocked by
            // ImageActiveException.
            if (ImageActiveException())
            {
                return;
            }

            Drawing.AdornerClear();

            // The argument selects direction: false restores the redo state here, OnUndo passes
            // true.
            Drawing.GetUndoRedoData(false);

            // Redo and undo each flip the pair of flags, so after a redo only undo is offered and
            // after an undo only redo.
            UndoEnabled = true;
            RedoEnabled = false;

            if (SelectedImage != null)
            {
                // Restored labels and masks are renumbered from 1 in collection order, e.g.
                // numbers 1, 3, 4 become 1, 2, 3.
                var index = 1;
                foreach (var item in SelectedImage.UserLabels)
                {
                    item.Num = index++;
                }

                var index2 = 1;
                foreach (var item in SelectedImage.Masks)
                {
                    item.Num = index2++;
                }
            }

            if ((ProjectInfo.ProjectType == ProjectType.Classification) || (ProjectInfo.ProjectType == ProjectType.OneClassLearning))
            {
                _dataService.UpdateClassCount(ImageList, ClassInfo);
            }
        }
        /// <summary>
        /// DataGrid Active Check
        /// </summary>
        /// <returns></returns>
        public bool ImageActiveException()
        {
            // Returns true when the selected image is in Test while IsAddedTest is set, or in
            // Train or Validation while IsAddedTrain is set; with no selected image it returns
            // false. Example: IsAddedTrain true and a Validation image selected gives true,
            // blocking edits.
            if (SelectedImage != null)
            {
                if (IsAddedTest && SelectedImage.Set == ImageSet.Test)
                {

                    return true;
                }

                if (IsAddedTrain && (SelectedImage.Set == ImageSet.Train || SelectedImage.Set == ImageSet.Validation))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Undo Function
        /// </summary>
        public void OnUndo()
        {
            if (ImageActiveException())
            {
                return;
            }

            Drawing.AdornerClear();

            // Passing true restores the undo state; the adorners were cleared first so no
            // selection handles remain on the restored shapes.
            Drawing.GetUndoRedoData(true);

            UndoEnabled = false;
            RedoEnabled = true;

            if (SelectedImage != null)
            {
                var index = 1;
                foreach (var item in SelectedImage.UserLabels)
                {
                    item.Num = index++;
                }

                var index2 = 1;
                foreach (var item in SelectedImage.Masks)
                {
                    item.Num = index2++;
                }
            }

            if ((ProjectInfo.ProjectType == ProjectType.Classification) || (ProjectInfo.ProjectType == ProjectType.OneClassLearning))
            {
                _dataService.UpdateClassCount(ImageList, ClassInfo);
            }
        }

        /// <summary>
        /// User Label 삭제 커맨드
        /// </summary>
        private void OnRemoveUserLabelCommand(string mode)
        {
            // "Label" removes from UserLabels using the label grid's selection, "Mask" from Masks
            // using the mask grid's selection, and any other value does nothing.
            if (string.IsNullOrEmpty(mode))
            {
                return;
            }

            if (ImageActiveException())
            {
                return;
            }

            if (mode == "Label")
            {
                if (_userLabelDataGrid != null && _userLabelDataGrid.SelectedItems != null && _userLabelDataGrid.SelectedItems.Count > 0)
                {
                    if (SelectedImage != null)
                    {
                        // The selection is copied to a list before clearing because SelectedItems
                        // is the grid's live collection and would be empty after Clear.
                        List<LabelModel> removeLabel = _userLabelDataGrid.SelectedItems.Cast<LabelModel>().ToList();
                        _userLabelDataGrid.SelectedItems.Clear();
                        removeLabel.ForEach(element =>
                        {
                            SelectedImage.UserLabels.Remove(element);
                        });

                        // Remaining labels are renumbered from 1, e.g. removing number 2 of 1, 2,
                        // 3 leaves 1, 2.
                        var Index = 1;

                        foreach (var rect in SelectedImage.UserLabels)
                        {
                            rect.Num = Index++;
                        }
                    }

                    // After a removal both undo and redo are disabled; the flags reset and the
                    // redraw happen whenever the grid had a selection, even without a selected
                    // image.
                    UndoEnabled = false;
                    RedoEnabled = false;

                    Drawing.DrawFromVisible(DataVisible, false);
                }
            }
            else if (mode == "Mask")
            {
                if (_userMaskDataGrid != null && _userMaskDataGrid.SelectedItems != null && _userMaskDataGrid.SelectedItems.Count > 0)
                {
                    if (SelectedImage != null)
                    {
                        // Same copy-then-clear order as the label branch, applied to the mask grid
                        // and the image's Masks.
                        List<LabelModel> removeLabel = _userMaskDataGrid.SelectedItems.Cast<LabelModel>().ToList();
                        _userMaskDataGrid.SelectedItems.Clear();
                        removeLabel.ForEach(element =>
                        {
                            SelectedImage.Masks.Remove(element);
                        });

                        var Index = 1;

                        foreach (var rect in SelectedImage.Masks)
                        {
                            rect.Num = Index++;
                        }
                    }

                    UndoEnabled = false;
                    RedoEnabled = false;

                    Drawing.DrawFromVisible(DataVisible, false);
                }
            }
        }

        public void UnselectAllLabels()
        {
        }

        /// <summary>
        /// User Label DataGrid에 있는 모든 Item 선택
        /// </summary>
        private void OnSelectAllUserLabelCommand()
        {
            // Both paths end with SelectAll, so the grid always finishes with every item selected.
            if (_userLabelDataGrid != null && _userLabelDataGrid.Items != null && _userLabelDataGrid.Items.Count > 0)
            {
                if (_userLabelDataGrid.SelectedItems.Count == _userLabelDataGrid.Items.Count)
                {
                    _userLabelDataGrid.UnselectAll();
                }
                _userLabelDataGrid.SelectAll();
            }
        }

        /// <summary>
        /// ComboBox 선택 시 Unit Layout update
        /// </summary>
        public void ShowOCLData()
        {
            // ROI mode takes priority over Crop when both flags are set; either mode clears the
            // OCL drawing and shows only the region.
            if (SelectToolInfo.IsShowROI || SelectToolInfo.IsShowCrop)
            {
                Drawing.OclClear();

                if (SelectToolInfo.IsShowROI)
                {
                    Drawing.DrawROI();
                }
                else if (SelectToolInfo.IsShowCrop)
                {
                    Drawing.DrawCROP();
                }
            }
            else
            {
                Drawing.AdornerClear();

                // Outside ROI and Crop modes the defect-score map is shown or removed according to
                // DataVisible before the OCL overlay is drawn.
                if (DataVisible.IsContainScoreMap)
                {
                    SetMap(MapType.DefectScore);
                }
                else
                {
                    Drawing.RemoveMap();
                }
                Drawing.DrawFromVisible_OCL(DataVisible);


                // At most one yellow and one dark-orange vertical line are removed, and each loop
                // breaks right after removing because changing the collection inside foreach would
                // invalidate the enumerator.
                if (ThresholdGraph.Annotations != null)
                {
                    foreach (Annotation annotation in ThresholdGraph.Annotations)
                    {
                        var lineAnnotation = annotation as LineAnnotation;

                        if (lineAnnotation == null)
                        {
                            continue;
                        }

                        if (lineAnnotation.Color == OxyColors.Yellow)
                        {
                            ThresholdGraph.Annotations.Remove(annotation);
                            break;
                        }
                    }

                    foreach (Annotation annotation in ThresholdGraph.Annotations)
                    {
                        var lineAnnotation = annotation as LineAnnotation;

                        if (lineAnnotation == null)
                        {
                            continue;
                        }

                        if (lineAnnotation.Color == OxyColors.DarkOrange)
                        {
                            ThresholdGraph.Annotations.Remove(annotation);
                            break;
                        }
                    }

                    // Guide lines are re-added only when guides are visible: with
                    // DefectScoreThreshold 0.8 the dark-orange line sits at 0.76 and the yellow
                    // one at 0.72.
                    if (DataVisible.IsContainGuides)
                    {
                        var anno1 = new LineAnnotation()
                        {
                            StrokeThickness = 1,
                            Color = OxyColors.DarkOrange,
                            Type = LineAnnotationType.Vertical,
                            X = (DefectScoreThreshold * 0.95),
                            LineStyle = LineStyle.Solid
                        };

                        var anno2 = new LineAnnotation()
                        {
                            StrokeThickness = 1,
                            Color = OxyColors.Yellow,
                            Type = LineAnnotationType.Vertical,
                            X = (DefectScoreThreshold * 0.90),
                            LineStyle = LineStyle.Solid
                        };

                        ThresholdGraph.Annotations.Add(anno1);
                        ThresholdGraph.Annotations.Add(anno2);
                    }
                    // Redraws the graph with updated data so removed or added lines appear at
                    // once.
                    ThresholdGraph.InvalidatePlot(true);
                }
            }
        }

        /// <summary>
        /// ComboBox 선택 시 Unit Layout update
        /// </summary>
        /// <param name="dataMode">Data Mode</param>
        public void OnShowOCLDataCommand(string dataMode)
        {
            // The mode string is only checked for null or empty; its value does not change what
            // ShowOCLData does.
            if (string.IsNullOrEmpty(dataMode))
            {
                Logger.Error("ProjectUnitViewModel OnShowOCLDataCommand Parameter is null");
                return;
            }

            ShowOCLData();
        }

        /// <summary>
        /// ComboBox 선택 시 Image Map update
        /// </summary>
        /// <param name="map">Map Type</param>
        public void OnShowMapCommand(string map)
        {
            // Nothing happens without a map name, a selected image or tool info, or while the ROI,
            // Crop, Label or Mask display is active.
            if (string.IsNullOrEmpty(map) || SelectedImage == null || SelectToolInfo == null)
            {
                return;
            }

            if (SelectToolInfo.IsShowROI || SelectToolInfo.IsShowCrop || SelectToolInfo.IsShowLabel || SelectToolInfo.IsShowMask)
            {
                return;
            }

            Logger.Info($"ProjectUnitViewModel OnShowMapCommand Called");
            // Uncertainty is the default type and is used when the map name matches no case.
            MapType type = MapType.Uncertainty;

            switch (map)
            {
                // Probability and uncertainty maps are exclusive: turning one on clears the
                // other's flag, while the visual-debug flag is left alone. When the chosen map's
                // flag is off, its map is removed.
                case "Prob":
                    if (DataVisible.IsContainProbMap)
                    {
                        type = MapType.Probability;
                        DataVisible.IsContainUnMap = false;
                    }
                    else
                    {
                        Drawing.RemoveMap();
                    }
                    break;
                case "Uncer":
                    if (DataVisible.IsContainUnMap)
                    {
                        type = MapType.Uncertainty;
                        DataVisible.IsContainProbMap = false;
                    }
                    else
                    {
                        Drawing.RemoveMap();
                    }
                    break;
                case "Debug":
                    if (DataVisible.IsContainVisualDebug)
                    {
                        type = MapType.VisualDebug;
                    }
                    else
                    {
                        Drawing.RemoveMap();
                    }
                    break;
            }

            // A map is drawn whenever any of the three flags is still set, e.g. choosing "Prob"
            // with its flag on clears the uncertainty flag and draws the probability map.
            if ((DataVisible.IsContainProbMap == true || DataVisible.IsContainUnMap == true) || DataVisible.IsContainVisualDebug == true)
            {
                SetMap(type);
            }
        }

        /// <summary>
        /// Shift 여러개 선택 확장
        /// </summary>
        public void SelectManyPreviousItem()
        {
            // Works only while Shift is held; positions come from the grid's current view order,
            // so sorting or filtering changes which neighbour is selected.
            if (_isDownShiftKey == true)
            {
                var dataGrid = _imageDataGrid;

                var list = CurrentImages.View.Cast<ImageModel>().ToList();

                // First Shift+Up from a single selection: the item above is selected and both it
                // and the current image are recorded in _beforeSelected; at index 0 nothing is
                // added and only the count is refreshed.
                if (SelectedImage != null && _beforeSelected.Count == 0)
                {
                    var currentIndex = list.IndexOf(SelectedImage);
                    if (currentIndex == 0)
                    {
                        if (_beforeSelected.Count > 0)
                        {
                            DataInfo.Selected = _beforeSelected.Count;
                        }
                        else
                        {
                            if (SelectedImage != null)
                            {
                                DataInfo.Selected = 1;
                            }
                        }
                        return;
                    }
                    var nextIndex = currentIndex - 1;
                    var nextData = list[nextIndex];
                    nextData.IsSelected = true;
                    _beforeSelected.Add(nextData);
                    dataGrid.ScrollIntoView(nextData);
                    if (_beforeSelected.Contains(SelectedImage) == false)
                    {
                        _beforeSelected.Add(SelectedImage);
                    }
                    Console.WriteLine("!");
                }
                else if (_beforeSelected.Count >= 1)
                {
                    // The range ends are taken from the first and the last entries in
                    // _beforeSelected, and big and small are their larger and smaller list
                    // positions.
                    var currentIndex = list.IndexOf(SelectedImage);
                    var beforeData = _beforeSelected[(_beforeSelected.Count) - 1];
                    var firstData = _beforeSelected[0];

                    var beforeIndex = list.IndexOf(beforeData);
                    var firstIndex = list.IndexOf(firstData);

                    var big = 0;
                    var small = 0;

                    if (beforeIndex > firstIndex)
                    {
                        small = firstIndex;
                        big = beforeIndex;
                    }
                    else if (beforeIndex < firstIndex)
                    {
                        big = firstIndex;
                        small = beforeIndex;
                    }
                    else
                    {
                        big = beforeIndex;
                        small = beforeIndex;
                    }

                    // If the range extends below the current image, Shift+Up shrinks it by
                    // deselecting the bottom item; otherwise it grows upward. Example: image at 5,
                    // two Shift+Down steps select 6 and 7, then Shift+Up deselects 7.
                    if (currentIndex < big)
                    {
                        var data = list[big];
                        data.IsSelected = false;
                        _beforeSelected.Remove(data);
                    }
                    else if (currentIndex > small)
                    {
                        // At the top of the list the range cannot grow, so only the selected count
                        // is refreshed before returning.
                        if (small == 0)
                        {
                            if (_beforeSelected.Count > 0)
                            {
                                DataInfo.Selected = _beforeSelected.Count;
                            }
                            else
                            {
                                if (SelectedImage != null)
                                {
                                    DataInfo.Selected = 1;
                                }
                            }
                            return;
                        }
                        var nextIndex = small - 1;
                        var nextData = list[nextIndex];
                        nextData.IsSelected = true;
                        _beforeSelected.Add(nextData);
                        dataGrid.ScrollIntoView(nextData);
                    }
                    else
                    {
                        if (small == 0)
                        {
                            if (_beforeSelected.Count > 0)
                            {
                                DataInfo.Selected = _beforeSelected.Count;
                            }
                            else
                            {
                                if (SelectedImage != null)
                                {
                                    DataInfo.Selected = 1;
                                }
                            }
                            return;
                        }
                        var nextIndex = small - 1;
                        var nextData = list[nextIndex];
                        nextData.IsSelected = true;
                        _beforeSelected.Add(nextData);
                        dataGrid.ScrollIntoView(nextData);
                    }
                }

                // The shown selection count is the number of tracked items, or 1 when nothing is
                // tracked but an image is selected.
                if (_beforeSelected.Count > 0)
                {
                    DataInfo.Selected = _beforeSelected.Count;
                }
                else
                {
                    if (SelectedImage != null)
                    {
                        DataInfo.Selected = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SelectManyPreviousItem for Shift+Down: the range grows below the last item, or
        /// shrinks from the top when it lies above the current image.
        /// </summary>
        public void SelectManyNextItem()
        {
            if (_isDownShiftKey == true)
            {
                var dataGrid = _imageDataGrid;
                var list = CurrentImages.View.Cast<ImageModel>().ToList();

                if (SelectedImage != null && _beforeSelected.Count == 0)
                {
                    var currentIndex = list.IndexOf(SelectedImage);
                    // The current image being the last in the view means there is no item below,
                    // so only the count is updated.
                    if (currentIndex == list.IndexOf(list.Last()))
                    {
                        if (_beforeSelected.Count > 0)
                        {
                            DataInfo.Selected = _beforeSelected.Count;
                        }
                        else
                        {
                            if (SelectedImage != null)
                            {
                                DataInfo.Selected = 1;
                            }
                        }
                        return;
                    }
                    var nextIndex = currentIndex + 1;
                    var nextData = list[nextIndex];
                    nextData.IsSelected = true;
                    _beforeSelected.Add(nextData);
                    dataGrid.ScrollIntoView(nextData);
                    if (_beforeSelected.Contains(SelectedImage) == false)
                    {
                        _beforeSelected.Add(SelectedImage);
                    }
                }
                else if (_beforeSelected.Count >= 1)
                {
                    var currentIndex = list.IndexOf(SelectedImage);
                    var beforeData = _beforeSelected[(_beforeSelected.Count) - 1];
                    var firstData = _beforeSelected[0];

                    var beforeIndex = list.IndexOf(beforeData);
                    var firstIndex = list.IndexOf(firstData);

                    var big = 0;
                    var small = 0;

                    if (beforeIndex > firstIndex)
                    {
                        small = firstIndex;
                        big = beforeIndex;
                    }
                    else if (beforeIndex < firstIndex)
                    {
                        big = firstIndex;
                        small = beforeIndex;
                    }
                    else
                    {
                        big = beforeIndex;
                        small = beforeIndex;
                    }

                    // A range reaching below the current image grows by one at big + 1, unless big
                    // is already the last index.
                    if (currentIndex < big)
                    {
                        if (big == list.IndexOf(list.Last()))
                        {
                            DataInfo.Selected = _beforeSelected.Count;
                            return;
                        }
                        var nextIndex = big + 1;
                        var nextData = list[nextIndex];
                        nextData.IsSelected = true;
                        _beforeSelected.Add(nextData);
                        dataGrid.ScrollIntoView(nextData);
                    }
                    else if (currentIndex > small)
                    {
                        // A range lying above the current image is shrunk by deselecting its
                        // topmost item.
                        var data = list[small];
                        data.IsSelected = false;
                        _beforeSelected.Remove(data);
                    }
                    else
                    {
                        if (big == list.IndexOf(list.Last()))
                        {
                            if (_beforeSelected.Count > 0)
                            {
                                DataInfo.Selected = _beforeSelected.Count;
                            }
                            else
                            {
                                if (SelectedImage != null)
                                {
                                    DataInfo.Selected = 1;
                                }
                            }
                            return;
                        }
                        var nextIndex = big + 1;
                        var nextData = list[nextIndex];
                        nextData.IsSelected = true;
                        _beforeSelected.Add(nextData);
                        dataGrid.ScrollIntoView(nextData);
                    }
                }

                if (_beforeSelected.Count > 0)
                {
                    DataInfo.Selected = _beforeSelected.Count;
                }
                else
                {
                    if (SelectedImage != null)
                    {
                        DataInfo.Selected = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Arrow navigation is skipped when keyboard focus is on a list or grid element, so that
        /// element's own key handling is not doubled.
        /// </summary>
        public void SelectPreviousItem()
        {
            if (IsKeyboardFocusedAnotherElement())
            {
                return;
            }

            var dataGrid = _imageDataGrid;
            // Index 0 (first row) and -1 (no selection) both stop the move.
            if (dataGrid.SelectedIndex <= 0)
            {
                return;
            }

            dataGrid.SelectedIndex = dataGrid.SelectedIndex - 1;
            dataGrid.ScrollIntoView(dataGrid.SelectedItem);
        }

        public void SelectNextItem()
        {
            if (IsKeyboardFocusedAnotherElement())
            {
                return;
            }

            var dataGrid = _imageDataGrid;
            // Stops with no selection or when the last row is already selected, so the index never
            // passes Items.Count - 1.
            if (dataGrid.SelectedIndex < 0 || dataGrid.SelectedIndex >= dataGrid.Items.Count - 1)
            {
                return;
            }

            dataGrid.SelectedIndex = dataGrid.SelectedIndex + 1;
            dataGrid.ScrollIntoView(dataGrid.SelectedItem);
        }

        private bool IsKeyboardFocusedAnotherElement()
        {
            var element = Keyboard.FocusedElement;
            // Selector derives from ItemsControl, so the ItemsControl test already covers it;
            // ListBoxItem and DataGridCell are content controls and need their own tests.
            return (element is ListBoxItem) || (element is Selector) || (element is ItemsControl) || (element is DataGridCell);
        }

        /// <summary>
        /// Model 설명 Show/Add 팝업창 호출 Event Handler
        /// </summary>
        /// <param name="obj">Train Model Instance</param>
        private void OnShowModelMemoCommand(object obj)
        {
            // GetType is compared exactly, so subclasses of TrainDataModel are rejected as well as
            // null.
            if (obj == null || obj.GetType() != typeof(TrainDataModel))
            {
                return;
            }

            TrainDataModel model = obj as TrainDataModel;
            ModelMemoView modelMemoView = new ModelMemoView();
            modelMemoView.Owner = Application.Current.MainWindow;

            ModelMemoViewModel modelMemoViewModel = new ModelMemoViewModel();
            modelMemoViewModel.CurrentCulture = CurrentCulture;
            modelMemoView.DataContext = modelMemoViewModel;

            // Removing the handler before adding it keeps a single subscription even if this
            // wiring runs twice.
            modelMemoViewModel.RequestClose -= modelMemoView.Close;
            modelMemoViewModel.RequestClose += modelMemoView.Close;


            if(model.ModelMemo != null)
            {
                // The popup edits a copy of the memo; ShowDialog blocks until the window closes,
                // and the model's memo is replaced only when DialogResult is true, so cancelling
                // leaves it untouched.
                modelMemoViewModel.ModelMemo = string.Copy(model.ModelMemo);
                Logger.Info("ProjectUnitViewModel OnShowModelMemoCommand " + model.ModelMemo);
            }

            modelMemoView.ShowDialog();

            if (modelMemoViewModel.DialogResult == true)
            {
                model.ModelMemo = modelMemoViewModel.ModelMemo;
            }
            return;
        }

        private void OnTextBoxLostFocus()
        {
            // IsFocusTextBox records whether a text box has focus; only these two commands set it.
            IsFocusTextBox = false;
        }

        private void OnTextBoxFocus()
        {
            IsFocusTextBox = true;
        }
        #endregion
    }

}
