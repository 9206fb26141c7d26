/*
 * Handles the threshold panel of the project view: command wiring, the defect-score threshold, the
 * minimum blob width and height, and the size condition, plus syncing the user-mask grid with the
 * drawing surface. The threshold, width, height and size-condition handlers share resetCount and
 * _isImageSelectFlag, which decide whether text input is parsed or ignored. Each handler then
 * copies DefectScoreThreshold, OCLMinWidth, OCLMinHeight and BlobSizeCondition into the tested
 * SelectedImage and calls SetOclDataFromSelectedImage. It then refreshes the display and calls
 * CheckAlertApply, which compares every image against the current settings to set IsAlertApply.
 * Zoom, axis-move and score-mode commands redraw ThresholdGraph through _graphService.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Newtonsoft.Json;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using TalmeVoDialog = CyteVel.Dialogs.DialogHelper;
using MessageBox = System.Windows.MessageBox;
using CyteVel.Dialogs;
using CyteVel.Properties;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using Cursors = System.Windows.Input.Cursors;
using TalmeVo.Localization;
using PelvoNia;
using PelvoNia.ProjectService;
using AxisPosition = OxyPlot.Axes.AxisPosition;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using Matrix = System.Windows.Media.Matrix;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using System.Linq.Expressions;
using OxyPlot.Series;
using TreeViewItem = System.Windows.Controls.TreeViewItem;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Creates every command property once, each wrapping its handler in a RelayCommand.
        /// Generic commands pass their binding parameter through: a string key, event args, or the
        /// control itself. No can-execute predicate is supplied, so each command always reports it
        /// can run and the handlers must guard themselves.
        /// </summary>
        private void InitCommand()
        {
            this.ImageDataGridLeftClickCommand = new RelayCommand(new Action(this.OnImageDataGridMouseLeftClick));
            this.ViewLoadedCommand = new RelayCommand<RoutedEventArgs>(new Action<RoutedEventArgs>(this.OnLoadedCommand));
            this.ImageSelectChangedCommand = new RelayCommand(new Action(this.OnImageSelectChangedCommand));
            this.ImageDataGridLoadedCommand = new RelayCommand(new Action(this.OnImageDataGridLoadedCommand));
            this.UserLabelDataGridLoadedCommand = new RelayCommand<object>(new Action<object>(this.OnUserLabelDataGridLoadedCommand));
            this.DetectLabelDataGridLoadedCommand = new RelayCommand<object>(new Action<object>(this.OnDetectLabelDataGridLoadedCommand));
            this.AddImageCommand = new RelayCommand(new Action(this.OnAddImageCommand));
            this.AddImageFromFolderCommand = new RelayCommand(new Action(this.OnAddImageFromFolderCommand));
            this.MenuCheckCommand = new RelayCommand<string>(new Action<string>(this.OnDrawingMenuCommand));
            this.GoResizeCommand = new RelayCommand(new Action(this.OnGoResizeCommand));
            this.GoVisualLabelerCommand = new RelayCommand(new Action(this.OnGoVisualLabelerCommand));
            this.GoFeatureVisualizerCommand = new RelayCommand(new Action(this.OnGoFeatureVisualizerCommand));
            this.GoLabelNoiseDetectionCommand = new RelayCommand(new Action(this.OnGoLabelNoiseDetectionCommand));
            this.AreaChangeXCommand = new RelayCommand<string>(new Action<string>(this.OnAreaChangeXCommand));
            this.AreaChangeYCommand = new RelayCommand<string>(new Action<string>(this.OnAreaChangeYCommand));
            this.AreaChangeWCommand = new RelayCommand<string>(new Action<string>(this.OnAreaChangeWCommand));
            this.AreaChangeHCommand = new RelayCommand<string>(new Action<string>(this.OnAreaChangeHCommand));
            this.ValidateNumericInputCommand = new RelayCommand<System.Windows.Input.TextCompositionEventArgs>(new Action<System.Windows.Input.TextCompositionEventArgs>(this.OnValidateNumericInputCommand));
            this.AreaFocusCommand = new RelayCommand(new Action(this.OnAreaFocusCommand));
            this.AreaLostFocusCommand = new RelayCommand(new Action(this.OnAreaLostFocusCommand));
            this.GoModelCenterCommand = new RelayCommand<string>(new Action<string>(this.OnGoModelCenterCommand));
            this.ShowImageMemoCommand = new RelayCommand<object>(new Action<object>(this.OnShowImageMemoCommand));
            this.DropImageCommand = new RelayCommand<object>(new Action<object>(this.OnDropImageCommand));
            this.MemoShowCommand = new RelayCommand<string>(new Action<string>(this.OnMemoShowCommand));
            this.SetColumnCommand = new RelayCommand(new Action(this.OnSetColumnCommand));
            this.DisplayModeChangedCommand = new RelayCommand<object>(new Action<object>(this.OnDisplayModeChangedCommand));
            this.UnCheckCommand = new RelayCommand(new Action(this.OnUnCheckedCommand));
            this.ContextMenuPreviewCommand = new RelayCommand<RoutedEventArgs>(new Action<RoutedEventArgs>(this.OnContextMenuPreviewCommand));
            this.ImageContextMenuCommand = new RelayCommand<object>(new Action<object>(this.OnImageContextMenuCommand));
            this.OpenClassEditWindowCommand = new RelayCommand(new Action(this.OnOpenClassEditWindowCommand));
            this.ClassSelectionChangedCommand = new RelayCommand<object>(new Action<object>(this.OnClassSelectionChangedCommand));
            this.ImageSetChangeCommand = new RelayCommand<string>(new Action<string>(this.OnImageSetChangeCommand));
            this.SelectToolCommand = new RelayCommand<string>(new Action<string>(this.OnSelectToolCommand));
            this.UserLabelSelectionChangedCommand = new RelayCommand(new Action(this.OnUserLabelSelectionChangedCommand));
            this.DetectLabelSelectionChangedCommand = new RelayCommand(new Action(this.OnDetectLabelSelectionChangedCommand));
            this.SelectAllUserLabelCommand = new RelayCommand(new Action(this.OnSelectAllUserLabelCommand));
            this.SelectAllUserMaskCommand = new RelayCommand(new Action(this.OnSelectAllUserMaskCommand));
            this.RemoveUserLabelCommand = new RelayCommand<string>(new Action<string>(this.OnRemoveUserLabelCommand));
            this.AreaApplySelectedCommand = new RelayCommand<string>(new Action<string>(this.OnAreaApplySelectedCommand));
            this.AreaApplyAllCommand = new RelayCommand<string>(new Action<string>(this.OnAreaApplyAllCommand));
            this.AreaCancelCommand = new RelayCommand<string>(new Action<string>(this.OnAreaCancelCommand));
            this.UsingPixelWiseCommand = new RelayCommand(new Action(this.OnUsingPixelWiseCommand));
            this.RemoveImageCommand = new RelayCommand(new Action(this.OnRemoveImageCommand));
            this.FilterRefreshCommand = new RelayCommand(new Action(this.OnFilterRefreshCommand));
            this.ShowDataCommand = new RelayCommand(new Action(this.OnShowDataCommand));
            this.ShowMapCommand = new RelayCommand<string>(new Action<string>(this.OnShowMapCommand));
            this.SetFilterCommand = new RelayCommand<string>(new Action<string>(this.OnSetFilterCommand));
            this.TagLoadedCommand = new RelayCommand<object>(new Action<object>(this.OnTagLoadedCommand));
            this.TagFocusCommand = new RelayCommand<object>(new Action<object>(this.OnTagFocusCommand));
            this.TagLostFocusCommand = new RelayCommand(new Action(this.OnTagLostFocusCommand));
            this.TagChangeCommand = new RelayCommand<string>(new Action<string>(this.OnTagChangeCommand));
            this.CreateTagCommand = new RelayCommand(new Action(this.OnCreateTagCommand));
            this.RemoveTagCommand = new RelayCommand(new Action(this.OnRemoveTagCommand));
            this.TagSelectionChangedCommand = new RelayCommand<object>(new Action<object>(this.OnTagSelectionChangedCommand));
            this.MoreMenuCommand = new RelayCommand<MoreMenuType>(new Action<MoreMenuType>(this.OnMoreMenuCommand));
            this.PenThicknessChangedCommand = new RelayCommand<string>(new Action<string>(this.OnPenThicknessChangedCommand));
            this.ColorRangeChangedCommand = new RelayCommand(new Action(this.OnColorRangeChangedCommand));
            this.SelectAllCommand = new RelayCommand(new Action(this.OnSelectAllCommand));
            this.ExportConfusionMatrixToExcelCommand = new RelayCommand(new Action(this.OnExportConfusionMatrixToExcel));
            this.MatrixSelectedCellsChangedCommand = new RelayCommand<object>(new Action<object>(this.OnMatrixSelectedCellsChanged));
            this.ConfusionMatrixDataGridLoadedCommand = new RelayCommand<object>(new Action<object>(this.OnConfusionMatrixDataGridLoadedCommand));
            this.ChangedMatrixTypeCommand = new RelayCommand<object>(new Action<object>(this.OnChangedMatrixTypeCommand));
            this.ResultTargetTypeChangedCommand = new RelayCommand<string>(new Action<string>(this.OnResultTargetTypeChangedCommand));
            this.ChangedGraphTypeCommand = new RelayCommand(new Action(this.OnChangedGraphTypeCommand));
            this.ChangedGraphDataTypeCommand = new RelayCommand<object>(new Action<object>(this.OnChangedGraphDataTypeCommand));
            this.ThresholdShowCommand = new RelayCommand<string>(new Action<string>(this.OnShowThresholdCommand));
            this.SetColorMapCommand = new RelayCommand(new Action(this.OnSetColorMapCommand));
            this.ShowOCLDataCommand = new RelayCommand<string>(new Action<string>(this.OnShowOCLDataCommand));
            this.ThresholdApplyCommand = new RelayCommand(new Action(this.OnThresholdApplyCommand));
            this.DefectScoreModeChangedCommand = new RelayCommand(new Action(this.OnDefectScoreModeChangedCommand));
            this.OCLDefectScoreThresholdChangedCommand = new RelayCommand<string>(new Action<string>(this.OnOCLDefectScoreThresholdChangedCommand));
            this.OCLMinWChangedCommand = new RelayCommand<string>(new Action<string>(this.OnOCLMinWChangedCommand));
            this.OCLMinHChangedCommand = new RelayCommand<string>(new Action<string>(this.OnOCLMinHChangedCommand));
            this.SizeConditionChangedCommand = new RelayCommand(new Action(this.OnSizeConditionChangedCommand));
            this.ZoomGraphCommand = new RelayCommand<string>(new Action<string>(this.OnZoomGraphCommand));
            this.MoveAxisCommand = new RelayCommand<string>(new Action<string>(this.OnMoveAxisCommand));
            this.ThresholdResetCommand = new RelayCommand(new Action(this.OnThresholdResetCommand));
            this.OpenModelInfoCommand = new RelayCommand(new Action(this.OnOpenModelInfo));
            this.ImportModelCommand = new RelayCommand(new Action(this.OnImportModel));
            this.DeleteModelInfoCommand = new RelayCommand(new Action(this.OnDeleteModel));
            this.ModelSelectionChangedCommand = new RelayCommand(new Action(this.OnModelSelectionChangedCommand));
            this.ShowModelMemoCommand = new RelayCommand<object>(new Action<object>(this.OnShowModelMemoCommand));
            this.UndoCommand = new RelayCommand(new Action(this.OnUndo));
            this.RedoCommand = new RelayCommand(new Action(this.OnRedo));
            this.TextBoxFocusCommand = new RelayCommand(new Action(this.OnTextBoxFocus));
            this.TextBoxLostFocusCommand = new RelayCommand(new Action(this.OnTextBoxLostFocus));
            this.UserMaskDataGridLoadedCommand = new RelayCommand<object>(new Action<object>(this.OnUserMaskDataGridLoadedCommand));
            this.UserMaskSelectionChangedCommand = new RelayCommand(new Action(this.OnUserMaskSelectionChangedCommand));
        }

        /// <summary>
        /// Leaves the user-mask grid fully selected. If every row is already selected, the grid is
        /// cleared first and then refilled, so it passes through an empty selection before all rows
        /// are selected again. An empty or uncaptured grid is left alone.
        /// </summary>
        private void OnSelectAllUserMaskCommand()
        {
            if (_userMaskDataGrid != null && _userMaskDataGrid.Items != null && _userMaskDataGrid.Items.Count > 0)
            {
                if (_userMaskDataGrid.SelectedItems.Count == _userMaskDataGrid.Items.Count)
                {
                    _userMaskDataGrid.UnselectAll();
                }

                _userMaskDataGrid.SelectAll();
            }
        }

        /// <summary>
        /// Pushes the grid's selected rows to the drawing surface as the selected masks. It does
        /// nothing when the drawing has no current mask.
        /// </summary>
        private void OnUserMaskSelectionChangedCommand()
        {
            if (!Drawing.IsExistedCurrentMask())
            {
                return;
            }

            // Relies on _userMaskDataGrid having been captured earlier by
            // OnUserMaskDataGridLoadedCommand.
            var selectedItems = _userMaskDataGrid.SelectedItems;
            var labels = new List<LabelModel>();

            // The foreach casts each selected row to LabelModel, so a row of any other type throws
            // InvalidCastException here.
            foreach (LabelModel item in selectedItems)
            {
                labels.Add(item);
            }

            // An empty selection is not forwarded, so clearing the grid leaves the drawing's
            // current mask selection as it was.
            if (labels.Count != 0)
            {
                Drawing.SelectMasks(labels);
            }
        }

        /// <summary>
        /// Captures the user-mask DataGrid passed as the command parameter, for use by the
        /// selection handlers above.
        /// </summary>
        private void OnUserMaskDataGridLoadedCommand(object datagrid)
        {
            // Ignores null parameters and those whose ToString is empty, and keeps the first grid
            // captured; later load events do not replace it. A parameter that is not a DataGrid
            // leaves the field null, so a later load can still set it.
            if ((!(datagrid != null && !string.IsNullOrEmpty(datagrid.ToString()))) || _userMaskDataGrid != null)
            {
                return;
            }

            _userMaskDataGrid = datagrid as DataGrid;
        }

        /// <summary>
        /// Restores the threshold to ScoreMax, clears the width, height and size-condition filters,
        /// redraws the graph, and re-applies these values to the selected image when it has been
        /// tested.
        /// </summary>
        private void OnThresholdResetCommand()
        {
            // The threshold, width and height handlers compare resetCount with a post-decrement,
            // so 3 makes the next three handler calls see 3, 2 and 1 and skip parsing. The fourth
            // call sees 0 and parses again. This keeps text echoed back by these resets from being
            // re-parsed.
            resetCount = 3;
            DefectScoreThreshold = ScoreMax;
            // The width and height handlers return at once while this flag is set, so any calls
            // triggered by these assignments neither parse nor apply values, nor consume
            // resetCount.
            _isImageSelectFlag = true;
            OCLMinHeight = OCLMinWidth = 0;
            BlobSizeCondition = 0;
            _isImageSelectFlag = false;

            // The graph line is updated before the image is recomputed, so the plot shows the
            // reset threshold even when no tested image is selected.
            SetGraphThreshold();
            ThresholdGraph.InvalidatePlot(true);

            if (SelectedImage != null && SelectedImage.IsTested)
            {
                SelectedImage.OclThreshold = DefectScoreThreshold;
                // Of these handlers, only the reset creates a missing OclFiltering. The other
                // handlers write into it without that check.
                if (SelectedImage.OclFiltering == null)
                {
                    SelectedImage.OclFiltering = new OclFilterModel();
                }

                SelectedImage.OclFiltering.MinWidth = OCLMinWidth;
                SelectedImage.OclFiltering.MinHeight = OCLMinHeight;
                SelectedImage.OclFiltering.Condition = BlobSizeCondition;
                SetOclDataFromSelectedImage(SelectedImage);
                Drawing.DrawFromVisible_OCL(DataVisible);
            }

            // Runs even when no tested image is selected, because the reset threshold can differ
            // from what other images hold.
            CheckAlertApply();
        }

        /// <summary>
        /// Sets IsAlertApply, the flag that shows the current settings are not yet applied. It is
        /// only ever true for an evaluated model.
        /// </summary>
        private void CheckAlertApply()
        {
            if ((this.SelectedModel != null) && (this.SelectedModel.IsEvaluated == true))
            {
                // Every image counts here, tested or not. For example, with a threshold of 0.5 and
                // images at 0.5, 0.5 and 0.4, this is true.
                var existsThreshold = this.ImageList.Any(element => element.OclThreshold != DefectScoreThreshold);
                // The first image's filter is the baseline. Tested images whose width, height or
                // condition differ from it mark the filters as modified.
                var firstFilter = this.ImageList.FirstOrDefault()?.OclFiltering;
                var existsModifiedFilter = firstFilter != null && this.ImageList.Any(
                    element => element.IsTested && (element.OclFiltering.MinWidth != firstFilter.MinWidth
                                                || element.OclFiltering.MinHeight != firstFilter.MinHeight
                                                || element.OclFiltering.Condition != firstFilter.Condition));
                // An unapplied model always raises the alert, whatever these two comparisons give.
                IsAlertApply = existsThreshold | existsModifiedFilter;
                if (this.SelectedModel != null)
                {
                    if (!this.SelectedModel.IsApplied)
                    {
                        IsAlertApply = true;
                    }
                }
            }
            else
            {
                IsAlertApply = false;
            }
        }

        /// <summary>
        /// Shifts the graph's visible range left or right through _graphService, respecting the
        /// zoom state.
        /// </summary>
        private void OnMoveAxisCommand(string direction)
        {
            if (string.IsNullOrEmpty(direction))
            {
                return;
            }

            // Only "Left" and "Right" move the axis. Any other non-empty value skips the move but
            // still reaches the redraw below.
            switch (direction)
            {
                case "Left":
                    _graphService.MoveLeft(ThresholdGraph, IsZoomMode);
                    break;
                case "Right":
                    _graphService.MoveRight(ThresholdGraph, IsZoomMode);
                    break;
            }

            ThresholdGraph.InvalidatePlot(true);
        }

        /// <summary>
        /// Switches the threshold graph between a zoomed view and the full view. A repeat "Plus"
        /// while zoomed, or "Minus" while not zoomed, returns without change.
        /// </summary>
        private void OnZoomGraphCommand(string zoomType)
        {
            if (string.IsNullOrEmpty(zoomType))
            {
                return;
            }

            switch (zoomType)
            {
                case "Plus":
                    if (IsZoomMode)
                    {
                        return;
                    }

                    IsZoomMode = true;
                    // Zooming in passes the score statistics in min, avg, max order together with
                    // the current threshold.
                    _graphService.ZoomOclGraph(ThresholdGraph, ScoreMin, ScoreAvg, ScoreMax, (float)DefectScoreThreshold, true);
                    break;
                case "Minus":
                    if (!IsZoomMode)
                    {
                        return;
                    }

                    IsZoomMode = false;
                    // Zooming out passes a fixed span with min 0, avg 0 and max 1. This matches
                    // the 0 to 1 range that the threshold handler clamps input to.
                    _graphService.ZoomOclGraph(ThresholdGraph, 0, 0, 1, (float)DefectScoreThreshold, false);
                    break;
            }
        }

        /// <summary>
        /// Clears the tracked Ctrl and Shift state. Each warning path calls it just before the
        /// dialog, so key flags recorded before the warning do not carry over past it.
        /// </summary>
        private void KeyInitialize()
        {
            this._isDownCtrlKey = false;
            this._isDownShiftKey = false;
            this._isContextShiftKeyDown = false;
        }

        /// <summary>
        /// Applies a changed size condition using the current width and height to the selected
        /// tested image.
        /// </summary>
        private void OnSizeConditionChangedCommand()
        {
            if (SelectedImage != null)
            {
                Console.WriteLine($"BlobSizeCondition is {BlobSizeCondition}");

                // Round-trips the current width and height through text parsing and writes the
                // parsed integers back.
                if (int.TryParse(OCLMinWidth.ToString(), out var minW) && int.TryParse(OCLMinHeight.ToString(), out var minH))
                {
                    OCLMinWidth = minW;
                    OCLMinHeight = minH;
                }
                else
                {
                    // On a parse failure the warning is shown but the method does not return, so
                    // the apply step below still runs.
                    KeyInitialize();
                    TalmeVoDialog.Instance.ShowWarning(2028);
                }
            }

            // The apply sequence is the same in all four filter handlers: copy all four settings
            // into the image, recompute its OCL data, refresh the view, then re-check the alert.
            if (SelectedImage != null && SelectedImage.IsTested)
            {
                SelectedImage.OclThreshold = DefectScoreThreshold;
                SelectedImage.OclFiltering.MinWidth = OCLMinWidth;
                SelectedImage.OclFiltering.MinHeight = OCLMinHeight;
                SelectedImage.OclFiltering.Condition = BlobSizeCondition;
                SetOclDataFromSelectedImage(SelectedImage);

                ShowOCLData();
                CheckAlertApply();
            }
        }

        /// <summary>
        /// Handles edited minimum-height text. Input is parsed only once resetCount has run out.
        /// Otherwise the current OCLMinHeight is kept, but it is still applied to the image.
        /// </summary>
        private void OnOCLMinHChangedCommand(string minHeight)
        {
            // Set by the reset while it assigns filter values. In that case nothing is parsed,
            // applied or counted.
            if (this._isImageSelectFlag)
            {
                return;
            }

            {
                // Post-decrement: a stored 1 skips this call and leaves 0, so the next call
                // parses.
                if (resetCount-- <= 0)
                {
                    if (int.TryParse(minHeight, out var minH))
                    {
                        OCLMinHeight = minH;
                    }
                    else
                    {
                        KeyInitialize();
                        TalmeVoDialog.Instance.ShowWarning(2028);
                        return;
                    }
                }
            }

            // Reached both after a successful parse and when parsing was skipped. Invalid text
            // returns earlier, so nothing is applied.
            if (SelectedImage != null && SelectedImage.IsTested)
            {
                SelectedImage.OclThreshold = DefectScoreThreshold;
                SelectedImage.OclFiltering.MinWidth = OCLMinWidth;
                SelectedImage.OclFiltering.MinHeight = OCLMinHeight;
                SelectedImage.OclFiltering.Condition = BlobSizeCondition;
                SetOclDataFromSelectedImage(SelectedImage);
                ShowOCLData();
                CheckAlertApply();
            }
        }

        /// <summary>
        /// Handles edited threshold text. It clamps and truncates the value, updates the graph data
        /// and the selected image, then repositions the threshold annotations.
        /// </summary>
        private void OnOCLDefectScoreThresholdChangedCommand(string defectScoreThreshold)
        {
            if (string.IsNullOrEmpty(defectScoreThreshold))
            {
                return;
            }

            // Returns while _plotMouseFlag is set. Text changes arriving in that state do not
            // re-parse the value or rebuild the annotations.
            if (_plotMouseFlag)
            {
                return;
            }

            {
                // While resetCount is still positive, parsing is skipped but the annotation update
                // below still runs with the current DefectScoreThreshold.
                if (resetCount-- <= 0)
                {
                    if (double.TryParse(defectScoreThreshold, out var threshVal))
                    {
                        // Clamps to the 0 to 1 range. For example, "1.5" becomes 1 and "-0.2"
                        // becomes 0.
                        if (threshVal < 0)
                        {
                            threshVal = 0;
                        }

                        if (threshVal > 1)
                        {
                            threshVal = 1;
                        }

                        // Truncates toward zero to three decimals rather than rounding. For
                        // example, 0.98765 becomes 987.65, then 987, then 0.987, and 0.9999
                        // becomes 0.999.
                        threshVal = Math.Truncate(threshVal * 1000) / 1000;
                        DefectScoreThreshold = threshVal;

                        // This call takes the statistics in min, max, avg order, unlike
                        // ZoomOclGraph.
                        _graphService.InsertDataToThresholdGraph(ScoreMin, ScoreMax, ScoreAvg, ThresholdGraph, (float)DefectScoreThreshold);

                        if (SelectedImage != null && SelectedImage.IsTested)
                        {
                            SelectedImage.OclThreshold = DefectScoreThreshold;
                            SelectedImage.OclFiltering.MinWidth = OCLMinWidth;
                            SelectedImage.OclFiltering.MinHeight = OCLMinHeight;
                            SelectedImage.OclFiltering.Condition = BlobSizeCondition;
                            SetOclDataFromSelectedImage(SelectedImage);
                            ShowOCLData();
                            CheckAlertApply();
                        }
                    }
                    else
                    {
                        // Unparsable text shows a warning and returns before the annotations are
                        // touched, so the graph keeps the previous threshold.
                        KeyInitialize();
                        TalmeVoDialog.Instance.ShowWarning(794);
                        return;
                    }
                }
            }

            // The annotations are only rebuilt when the graph has at least two axes and one
            // annotation.
            if (ThresholdGraph.Axes != null && ThresholdGraph.Axes.Count >= 2 && ThresholdGraph.Annotations != null &&
                ThresholdGraph.Annotations.Count > 0)
            {
                // The first annotation is taken to be the main threshold line and is moved to the
                // new threshold.
                var line = ThresholdGraph.Annotations[0] as LineAnnotation;
                line.StrokeThickness = 1;
                line.X = DefectScoreThreshold;

                if (ThresholdGraph.Annotations != null)
                {
                    // Marker lines are identified by colour: yellow lines sit at 90% of the
                    // threshold, and dark-orange lines (next loop) at 95%. For example, a
                    // threshold of 0.8 puts yellow at 0.72 and orange at 0.76.
                    foreach (var item in ThresholdGraph.Annotations)
                    {
                        var lineAnnotation = item as LineAnnotation;
                        if (lineAnnotation == null)
                        {
                            continue;
                        }

                        var isSwitch = lineAnnotation.Color == OxyColors.Yellow;
                        if (isSwitch)
                        {
                            lineAnnotation.X = line.X * 0.9;
                        }
                    }

                    foreach (var item in ThresholdGraph.Annotations)
                    {
                        var lineAnnotation = item as LineAnnotation;
                        if (lineAnnotation == null)
                        {
                            continue;
                        }

                        var isSwitch = lineAnnotation.Color == OxyColors.DarkOrange;
                        if (isSwitch)
                        {
                            lineAnnotation.X = line.X * 0.95;
                        }
                    }
                }

                // Removes the previous "Threshold" label so it can be recreated at the new
                // position. The loop stops after the first match, so at most one label is removed
                // per call.
                for (var _i = 0; _i < ThresholdGraph.Annotations.Count; ++_i)
                {
                    var _t = ThresholdGraph.Annotations[_i] as CustomTextAnnotation;
                    if (_t == null)
                    {
                        continue;
                    }

                    if (_t.Tag == null)
                    {
                        continue;
                    }

                    if (_t.Tag == "Threshold")
                    {
                        ThresholdGraph.Annotations.RemoveAt(_i);
                        break;
                    }
                }

                // The label's Rate, Min and Max come from the first axis's current range. For
                // example, an axis from 0 to 1 gives a Rate of 1. Together with ZoomMode, these
                // let the label follow the zoom state.
                var axis = ThresholdGraph.Axes[0] as LinearAxis;
                Color color = (System.Windows.Media.Color)(ColorConverter.ConvertFromString("#2b87e0"));
                // The label is placed at the threshold's x value, with y fixed at 5. The
                // "Threshold" tag is what the removal loop above looks for on the next call.
                var txt = new CustomTextAnnotation()
                {
                    Text = "Threshold",
                    TextPosition = new DataPoint(DefectScoreThreshold, 5),
                    StrokeThickness = 0,
                    Background = OxyColor.FromArgb(color.A, color.R, color.G, color.B),
                    TextColor = OxyColors.White,
                    Tag = "Threshold",
                    Rate = axis.Maximum - axis.Minimum,
                    ZoomMode = IsZoomMode,
                    Min = axis.Minimum,
                    Max = axis.Maximum
                };

                // The new label is added last, after the previous one was removed, so only one
                // tagged label exists after each run.
                ThresholdGraph.Annotations.Add(txt);
                ThresholdGraph.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Handles edited minimum-width text. It follows the same rules as the height handler: the
        /// flag returns early, resetCount skips parsing, invalid text warns and returns, and
        /// otherwise the value is applied.
        /// </summary>
        private void OnOCLMinWChangedCommand(string minWidth)
        {
            if (this._isImageSelectFlag)
            {
                return;
            }

            {
                // Post-decrement, as in the height handler. Width and height edits draw down the
                // same counter.
                if (resetCount-- <= 0)
                {
                    if (int.TryParse(minWidth, out var minW))
                    {
                        OCLMinWidth = minW;
                    }
                    else
                    {
                        KeyInitialize();
                        TalmeVoDialog.Instance.ShowWarning(2028);
                        return;
                    }
                }
            }

            // The height is taken from OCLMinHeight as it stands, so both dimensions are stored
            // together.
            if (SelectedImage != null && SelectedImage.IsTested)
            {
                SelectedImage.OclThreshold = DefectScoreThreshold;
                SelectedImage.OclFiltering.MinWidth = OCLMinWidth;
                SelectedImage.OclFiltering.MinHeight = OCLMinHeight;
                SelectedImage.OclFiltering.Condition = BlobSizeCondition;
                SetOclDataFromSelectedImage(SelectedImage);
                ShowOCLData();
                CheckAlertApply();
            }
        }

        /// <summary>
        /// Redraws the score graph for either the selected image or all images of the selected
        /// model, depending on DefectScoreMode. Nothing happens while the model grid is disabled.
        /// </summary>
        private void OnDefectScoreModeChangedCommand()
        {
            if (!IsModelGridEnabled)
            {
                return;
            }

            switch (DefectScoreMode)
            {
                // Mode 0 draws the selected image's OCL map data. With no image selected it
                // returns before the redraw.
                case 0:
                    if (SelectedImage == null)
                    {
                        return;
                    }
                    _graphService.DrawOclByCurrentImage(ThresholdGraph, SelectedImage.OclMapDatas);
                    break;
                // Mode 1 draws from SelectedModel. Any other mode value draws nothing but still
                // invalidates the plot.
                case 1:
                    _graphService.DrawOclByAllImages(ThresholdGraph, SelectedModel);
                    break;
            }

            ThresholdGraph.InvalidatePlot(true);
        }
    }
}
