/*
 * Handles the image-list commands of the project unit view model: clearing type-based search
 * filters and the selection, redrawing overlays for the selected image, deleting images, switching
 * pixel-wise labels, and copying an ROI or crop area from the selected image onto a set of images.
 * Removal and area application pick their targets in a similar way: the _beforeSelected list when
 * _isAllFlag is off, _allSelected when it is on, and otherwise SelectedImage alone. For areas,
 * CheckAreaMinCondition first vets the selected image's own area. FixArea then clamps a copy on
 * each target and classifies it as too small, whole-image or a real sub-area, and RestoreRois puts
 * back earlier ROIs when the user cancels. Long steps, such as very large deletions and cropping,
 * run through Task.Run while a process dialog is shown, and the work ends by refreshing
 * CurrentImages.View and the Drawing overlay.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.WindowsAPICodePack.Dialogs;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.Dialogs.ViewModels.Image;
using CyteVel.DrawingTool;
using CyteVel.ViewModels.Base;
using CyteVel.Views.PopupWindows.ViewModels;
using CyteVel.Views.PopupWindows.Views;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;
using DalmeDor.Utility;
using PelvoNia.DrawingService;
using PelvoNia.DrawingService.Shape;
using PelvoNia.ProjectService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PelvoNia.ImageService;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Load Filter Command -> Before SetFilter
        /// </summary>
        /// <param name="filterItem"></param>
        public void OnSetFilterCommand(string filterItem)
        {
            // filterItem is only tested for emptiness and written to the log; which filters are
            // removed below does not depend on its value.
            if (string.IsNullOrEmpty(filterItem))
                return;

            Logger.Info("ProjectUnitViewModel OnSetFilterCommand Called Param is " + filterItem);

            // The confusion matrix grid field can be null, so it is checked before its cell
            // selection is cleared.
            if (_confusionMatrixDataGrid != null)
            {
                _confusionMatrixDataGrid.UnselectAllCells();
            }

            try
            {
                // Matching entries are collected first and removed afterwards, because removing
                // from SearchFilterCollection inside its own foreach would invalidate the
                // enumerator. Filters of the five types TRAIN, VALIDATION, TEST, SET and NONE are
                // dropped, and any other type stays.
                List<SearchFilterModel> tempDatas = new List<SearchFilterModel>();
                foreach (SearchFilterModel data in SearchFilterCollection)
                {
                    if (data.FilterType == SearchFilterTypes.TRAIN)
                        tempDatas.Add(data);
                    if (data.FilterType == SearchFilterTypes.VALIDATION)
                        tempDatas.Add(data);
                    if (data.FilterType == SearchFilterTypes.TEST)
                        tempDatas.Add(data);
                    if (data.FilterType == SearchFilterTypes.SET)
                        tempDatas.Add(data);
                    if (data.FilterType == SearchFilterTypes.NONE)
                        tempDatas.Add(data);
                }
                tempDatas.ForEach(element => SearchFilterCollection.Remove(element));
                // OnRefreshFilter runs against the reduced collection.
                OnRefreshFilter();
            }
            catch (Exception ex)
            {
                // An exception returns here, so the selection clearing and the DataInfo.Selected
                // reset below are skipped.
                Logger.Error("SetFilterCommand Exception __ Message is " + ex.Message);
                return;
            }

            // If the filtered view still has rows, only the selection marks are cleared. If it is
            // empty, nothing is left to show, so the drawing is emptied instead.
            if (!CurrentImages.View.IsEmpty)
            {
                if (_beforeSelected != null && _beforeSelected.Count > 0)
                {
                    // IsSelected is cleared on each previously selected image across worker
                    // threads, and null entries are skipped.
                    Parallel.ForEach(_beforeSelected, _before =>
                    {
                        if (_before != null)
                            _before.IsSelected = false;
                    });
                }
                _beforeSelected?.Clear();
                if (_allSelected != null && _allSelected.Count > 0)
                {
                    Parallel.ForEach(_allSelected, _all =>
                    {
                        if (_all != null)
                            _all.IsSelected = false;
                    });
                }
                _allSelected?.Clear();

                // The grid's own selection is cleared so that it matches the emptied selection
                // lists.
                _imageDataGrid.SelectedItems?.Clear();
            }
            else
            {
                // Image, class set and groups are all reset on the drawing, because no row remains
                // to display.
                Drawing.ImageClear();
                Drawing.SetClass(null, null, null);
                Drawing.CurrentGroups = null;
            }
            // The selected counter returns to zero in both branches.
            DataInfo.Selected = 0;
        }

        /// <summary>
        /// Load Show Command
        /// </summary>
        public void OnShowDataCommand()
        {
            // Without a selected image there is nothing to redraw.
            if (SelectedImage == null)
                return;

            // Shape Clear
            Drawing.AdornerClear();
            // Data Visible
            Drawing.DrawFromVisible(DataVisible, false);

            // PixelWise Visible
            if (ProjectInfo.ProjectType == ProjectType.Detection)
            {
                // Only one map is set: the probability map takes precedence, and the uncertainty
                // map is used only when no probability map is present.
                if (DataVisible.IsContainProbMap)
                {
                    SetMap(MapType.Probability);
                }
                else if (DataVisible.IsContainUnMap)
                {
                    SetMap(MapType.Uncertainty);
                }
            }

            // Visual Debug Visible
            if (ProjectInfo.ProjectType == ProjectType.Classification)
            {
                if (DataVisible.IsContainVisualDebug)
                {
                    // Visual debug maps apply only to classification projects, just as pixel maps
                    // apply only to detection projects.
                    SetMap(MapType.VisualDebug);
                }
            }
        }

        /// <summary>
        /// Using OnFilterRefresh Command
        /// </summary>
        private void OnFilterRefreshCommand()
        {
            // Filters are reapplied before the view refresh, so the refresh re-evaluates rows
            // against the current filters.
            if (CurrentImages != null)
            {
                OnRefreshFilter();
                CurrentImages.View.Refresh();
            }
        }

        /// <summary>
        /// Using OnRemoveImage Command
        /// </summary>
        private async void OnRemoveImageCommand()
        {
            // Deletion is blocked while a task is running or before the image grid is attached.
            if (_imageDataGrid == null || IsRunTask)
                return;
            List<ImageModel> targetDatas = new List<ImageModel>();
            // Targets are the multi-selection when one is active; otherwise only the selected
            // image is used. The assignment shares the list object rather than copying it.
            if (!_isAllFlag && _beforeSelected.Count > 0)
            {
                targetDatas = _beforeSelected;
            }
            else if (_isAllFlag && _allSelected.Count > 0)
            {
                // This branch is entered only with a non-empty _allSelected, so this inner return
                // is never reached.
                if (_allSelected.Count == 0)
                {
                    return;
                }
                targetDatas = _allSelected;
            }
            else
            {
                // The fallback also covers _isAllFlag being on while _allSelected is empty.
                if (SelectedImage != null)
                    targetDatas.Add(SelectedImage);
            }

            if (targetDatas.Count == 0)
                return;

            if (targetDatas.Count == 1)
            {
                // One target is checked through the selected-image task check, and several targets
                // through the list check; either one cancels the removal when it returns true.
                if (SelectedImageTaskManagerException())
                    return;
            }
            else
            {
                if (ImagesTaskManagerException(targetDatas))
                    return;
            }

            // The process overlay is shown before the confirmation, and HideDialog closes it on
            // both the cancel path and the finish path.
            ShowProcess(ProcessType.REMOVE_IMAGES);

            KeyInitialize();
            // The confirmation text receives the number of images that are about to be deleted.
            var result = DialogHelper.Instance.ShowOkCancelDialog(DialogNum.DeleteImage, targetDatas.Count.ToString());

            if (result == false)
            {
                HideDialog();
                return;
            }
            // Large batches run off the UI thread: 10001 targets take the Task.Run path, while
            // 10000 or fewer are handled synchronously.
            if (targetDatas.Count > 10000)
            {
                await Task.Run(() =>
                {
                    List<string> files = new List<string>();
                    if (targetDatas != null && targetDatas.Count > 0)
                    {
                        targetDatas.ForEach(element =>
                        {
                            var imagefiles = element.ImageFiles.ToList();
                            imagefiles.ForEach(item =>
                            {

                                // Each file of each target image is recorded as "del" followed by
                                // its path, and the whole list is handed to WriteTempFiles in one
                                // call.
                                files.Add("del" + item.FilePath);
                            });
                        }
                        );
                    }
                    _projectMananger.WriteTempFiles(ProjectInfo, files);

                    // Adjust ImageList
                    if (targetDatas.Count == ImageList.Count)
                    {

                        // When every image is being removed, one Clear replaces thousands of
                        // individual Remove calls, each of which would raise a change.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ImageList.Clear();
                        });
                    }
                    else
                    {
                        // Changes to ImageList and the drawing are marshalled with
                        // Dispatcher.Invoke so that they run on the UI thread rather than the
                        // worker thread.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            targetDatas.ForEach(element =>
                            {
                                ImageList.Remove(element);
                            });
                        });
                    }

                    // Re-Numbering
                    if (ImageList != null && ImageList.Count > 0)
                    {
                        // Remaining images are renumbered from 1 so that Num stays contiguous
                        // after the gaps left by removal.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            UpdateImageListNum();
                        });
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Data info is recomputed from the reduced list, and the drawing is
                        // cleared if the selected image is gone.
                        _dataService.UpdateDataInfo(DataInfo, ImageList, null);
                        if (SelectedImage == null)
                        {
                            Drawing.ImageClear();
                            DataInfo.Selected = 0;
                        }
                    });
                });
            }
            else
            {
                // The small-batch path performs the same steps in the same order, directly on the
                // calling thread.
                if (targetDatas != null && targetDatas.Count > 0)
                {
                    List<string> files = new List<string>();
                    targetDatas.ForEach(element =>
                    {
                        var imagefiles = element.ImageFiles.ToList();
                        imagefiles.ForEach(item =>
                        {
                            files.Add("del" + item.FilePath);
                        });
                    }
                    );
                    _projectMananger.WriteTempFiles(ProjectInfo, files);
                }
                targetDatas.ForEach(element =>
                {
                    ImageList.Remove(element);
                });

                UpdateImageListNum();
                _dataService.UpdateDataInfo(DataInfo, ImageList, null);
                if (SelectedImage == null)
                {
                    Drawing.ImageClear();
                    DataInfo.Selected = 0;
                }
            }

            // Because targetDatas may be the same list object as _beforeSelected or _allSelected,
            // this Clear also empties that selection list.
            targetDatas.Clear();
            // Class counts are recomputed from the images that remain, for both paths.
            _dataService.UpdateClassCount(ImageList, ClassInfo);
            DataInfo.Selected = 0;
            CurrentImages.View.Refresh();
            // SelectedImage is set to null only after both paths have finished their null checks
            // on it.
            SelectedImage = null;
            HideDialog();
        }

        /// <summary>
        /// Reset ImageNum For ReNum
        /// </summary>
        private void UpdateImageListNum()
        {
            // Numbers follow list order and skip null entries without using up a number; for
            // example, [a, null, b] gives a.Num = 1 and b.Num = 2.
            int num = 1;
            if (ImageList != null && ImageList.Count > 0)
            {
                foreach (ImageModel data in ImageList)
                {
                    if (data != null)
                    {
                        data.Num = num++;
                    }
                }
            }
        }

        /// <summary>
        /// OnAreaLostFocus Command
        /// </summary>
        private void OnAreaLostFocusCommand()
        {
            // The text-input flag and IsFocusTextBox are always set together, true on focus and
            // false on lost focus.
            _areaTextInputFlag = false;
            IsFocusTextBox = false;
        }

        /// <summary>
        /// OnAreaFocus Command
        /// </summary>
        private void OnAreaFocusCommand()
        {
            _areaTextInputFlag = true;
            IsFocusTextBox = true;

            // Entering an area text box removes the shape adorners, so that typed coordinates are
            // not mixed with an active drag handle.
            Drawing.AdornerClear();
        }

        /// <summary>
        /// OnUsingPixelWise Command
        /// </summary>
        private void OnUsingPixelWiseCommand()
        {
            // Pixel-wise labelling is only toggled for classification projects; for other project
            // types the command does nothing.
            if (ProjectInfo.ProjectType == ProjectType.Classification)
            {
                // Remove Current SelectTool
                OnSelectToolCommand("Arrow");

                // MoreTask… _> Setting Post-Processesing
                foreach (MoreMenuItemModel m in MoreItems)
                {
                    // The Import Mask menu entry is enabled only while pixel-wise mode is checked.
                    if (m.Menu == MoreMenuType.ImportMask)
                    {
                        m.Enabled = PixelWiseChecked;
                    }
                }

                // The column is addressed by position, so this relies on the ninth column of the
                // image grid being the pixel-wise column.
                _imageDataGrid.Columns[8].Visibility = PixelWiseChecked ? Visibility.Visible : Visibility.Collapsed;

                // The label layer is shown only in pixel-wise mode, and the overlay is redrawn
                // with the new visibility.
                DataVisible.IsContainLabel = PixelWiseChecked;
                // Data Visible
                Drawing.DrawFromVisible(DataVisible, false);
            }
        }

        /// <summary>
        /// OnAreaCancel Command
        /// </summary>
        /// <param name="mode"></param>
        private void OnAreaCancelCommand(string mode)
        {
            // An empty mode returns before anything is touched, so no drawn area is removed.
            if (string.IsNullOrEmpty(mode))
                return;

            // The drawn area is removed for every non-empty mode, including ones not listed below.
            Drawing.RemoveArea();
            // Mode strings are matched exactly and are case-sensitive: "ROI", "CROP", "Mask" and
            // "Label" each hide their own panel.
            switch (mode)
            {
                case "ROI":
                    SelectToolInfo.IsShowROI = false;
                    break;
                case "CROP":
                    SelectToolInfo.IsShowCrop = false;
                    break;
                case "Mask":
                    SelectToolInfo.IsShowMask = false;
                    break;
                case "Label":
                    SelectToolInfo.IsShowLabel = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Check Area Min Condition
        /// </summary>
        /// <param name="model"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        private bool CheckAreaMinCondition(ImageModel model , bool flag)
        {
            // flag chooses the area: true checks the ROI, false checks the CROP.
            AreaModel area = new AreaModel();
            if (flag)
            {
                area = model.ROI;
            }
            else
            {
                area = model.CROP;
            }

            // The area must lie fully inside the image. For example, on a 100x100 image, an area
            // at X 90 with width 20 ends at 110 and gets warning 2234.
            if (area.PosX >= 0 &&
                area.PosY >= 0 &&
                area.PosX + area.Width <= model.ImageWidth &&
                area.PosY + area.Height <= model.ImageHeight)
            {
                if (area.PosX < 0)
                {
                    area.Width += area.PosX;
                    area.PosX = 0;
                }
                if (area.PosY < 0)
                {
                    area.Height += area.PosY;
                    area.PosY = 0;
                }
                if (area.PosX + area.Width > model.ImageWidth)
                {
                    area.Width = model.ImageWidth - area.PosX;
                }
                if (area.PosY + area.Height > model.ImageHeight)
                {
                    area.Height = model.ImageHeight - area.PosY;
                }
                // An in-bounds area that is narrower or shorter than the project minimum is
                // rejected; for example, a 30x30 area with a minimum of 32x32 fails.
                if(area.Width < ProjectInfo.MinWidth || area.Height < ProjectInfo.MinHeight)
                {

                    KeyInitialize();
                    // The localized message is formatted with the minimum width and height that
                    // the area failed to meet.
                    DialogHelper.Instance.ShowWarning(-1,
                        string.Format(LocalizationLib.GetLocalizaionString("String2200"),ProjectInfo.MinWidth, ProjectInfo.MinHeight));
                    return false;
                }
                return true;
            }
            else
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2234);
                return false;
            }
        }

        /// <summary>
        /// Clamps the chosen area to the image and classifies it. The result is null when the
        /// clamped area is below the minimum size, and the area is then reset to the whole image.
        /// It is false when the area covers the whole image, and true for a real sub-area.
        /// </summary>
        private bool? FixArea(ImageModel model, bool flag)
        {
            AreaModel area = new AreaModel();
            if (flag)
            {
                area = model.ROI;
            }
            else
            {
                area = model.CROP;
            }

            // A negative origin shrinks the size by the overhang; for example, X -10 with width 30
            // becomes X 0 with width 20.
            if (area.PosX < 0)
            {
                area.Width += area.PosX;
                area.PosX = 0;
            }
            if (area.PosY < 0)
            {
                area.Height += area.PosY;
                area.PosY = 0;
            }
            // The far edges are clamped to the image; for example, on a 200x100 image, X 150 with
            // width 100 becomes width 50.
            if (area.PosX + area.Width > model.ImageWidth)
            {
                area.Width = model.ImageWidth - area.PosX;
            }
            if (area.PosY + area.Height > model.ImageHeight)
            {
                area.Height = model.ImageHeight - area.PosY;
            }
            // If the clamped area is below the minimum, it is reset to the full image before null
            // is returned, so the caller always gets a usable area.
            if (area.Width < ProjectInfo.MinWidth || area.Height < ProjectInfo.MinHeight)
            {
                area.PosX = 0;
                area.PosY = 0;
                area.Width = model.ImageWidth;
                area.Height = model.ImageHeight;
                return null;
            }

            // An area equal to the whole image counts as "not active", and false is returned.
            if (area.PosX == 0 && area.PosY == 0 && area.Width == model.ImageWidth && area.Height == model.ImageHeight)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ROIs are paired with models by index, and only up to the length of the shorter list.
        /// </summary>
        private void RestoreRois(List<ImageModel> models, List<AreaModel> rois)
        {
            for (int i = 0; i < models.Count && i < rois.Count; ++i)
            {
                models[i].ROI = rois[i];
            }
        }

        public void UpdateInvalidImages()
        {
            // Image validity is recomputed against the project's maximum pixel count.
            _imageService.UpdateInvalidImages(ImageList, ProjectInfo.MaxPixelCount);
        }

        /// <summary>
        /// Copies the selected image's ROI or CROP onto the target images after validation and
        /// confirmation. Mode must be exactly "ROI" or "CROP".
        /// </summary>
        private async void OnAreaApplySelectedCommand(string mode)
        {
            if (string.IsNullOrEmpty(mode) || SelectedImage == null)
                return;

            // The command does nothing while a task is running, as reported by
            // TaskManagerException.
            if (TaskManagerException())
            {
                return;
            }

           
            // Each area text box that exists must hold text, or warning 2237 is shown; a box that
            // is null is not checked.
            if (_areaXbox != null && string.IsNullOrEmpty(_areaXbox.Text))
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2237);
                return;
            }
            if (_areaYbox != null && string.IsNullOrEmpty(_areaYbox.Text))
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2237);
                return;
            }
            if (_areaWbox != null && string.IsNullOrEmpty(_areaWbox.Text))
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2237);
                return;
            }
            if (_areaHbox != null && string.IsNullOrEmpty(_areaHbox.Text))
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2237);
                return;
            }

            switch (mode)
            {
                case "ROI":
                    
                    // The selected image's own ROI is validated first; if it fails, the area is
                    // only redrawn.
                    if(CheckAreaMinCondition(SelectedImage, true))
                    {
                        List<ImageModel> tempDatas = null;
                        // Target choice follows the same selection rules as image removal.
                        if (!_isAllFlag && _beforeSelected != null && _beforeSelected.Count > 0)
                        {
                            tempDatas = _beforeSelected;
                        }
                        else if (!_isAllFlag && _beforeSelected.Count == 0 && SelectedImage != null)
                        {
                            // With no multi-selection, only the selected image is updated.
                            tempDatas = new List<ImageModel>();
                            tempDatas.Add(SelectedImage);
                        }
                        else if (_isAllFlag && _allSelected.Count > 0)
                        {
                            tempDatas = _allSelected;
                        }

                        // tempDatas stays null when _isAllFlag is on but _allSelected is empty,
                        // and the command ends.
                        if (tempDatas == null)
                            return;

                        // The current ROI objects are captured so that a cancel can put them back.
                        List<AreaModel> previousRois = tempDatas.Select(m => m.ROI).ToList();
                        List<ImageModel> invalidList = new List<ImageModel>();
                        {
                            List<ImageModel> notActiveList = new List<ImageModel>();
                            foreach (ImageModel model in tempDatas)
                            {
                                // Each model gets a fresh AreaModel rather than a shared one, so
                                // the objects held in previousRois are left unchanged by the
                                // clamping in FixArea.
                                model.ROI = new AreaModel(SelectedImage.ROI.PosX, 
                                    SelectedImage.ROI.PosY, 
                                    SelectedImage.ROI.Width, 
                                    SelectedImage.ROI.Height);

                                // First pass: each target's copy is clamped, and the target is
                                // sorted as invalid (null), whole-image (false) or valid (true).
                                var areaOk = FixArea(model, true);

                                if (areaOk == null)
                                {
                                    invalidList.Add(model);
                                    continue; // Check First Stage

                                }
                                if (areaOk == false)
                                {
                                    notActiveList.Add(model);
                                }
                            }
                            // Nothing is applied when the invalid and whole-image targets add up
                            // to the whole ImageList, or when every target is invalid, or when
                            // every target is whole-image. Each of these cases only redraws.
                            if (invalidList.Count + notActiveList.Count == ImageList.Count)
                            {
                                Drawing.ApplyArea(SelectedImage);
                                return;
                            }
                            if (invalidList.Count == tempDatas.Count)
                            {
                                Drawing.ApplyArea(SelectedImage);
                                return;
                            }
                            if (notActiveList.Count == tempDatas.Count)
                            {
                                Drawing.ApplyArea(SelectedImage);
                                return;
                            }
                        }

                        if (invalidList.Count > 0)
                        {
                            // Targets whose area would fall below the minimum are listed in a
                            // modal alert owned by the main window.
                            var view = new RoiAlertView();
                            view.Owner = Application.Current.MainWindow;
                            var viewModel = new RoiAlertViewModel();
                            view.DataContext = viewModel;
                            // The handler is removed before it is added, so RequestClose closes
                            // the view exactly once.
                            viewModel.RequestClose -= view.Close;
                            viewModel.RequestClose += view.Close;
                            viewModel.InvalidList = new ObservableCollection<ImageModel>(invalidList);
                            view.ShowDialog();

                            // Declining the alert puts back every target's previous ROI.
                            if (!viewModel.DialogResult)
                            {
                                RestoreRois(tempDatas, previousRois);
                                Drawing.ApplyArea(SelectedImage);
                                return;
                            }
                        }

                        KeyInitialize();
                        // After a final confirmation (606), cancelling also restores the earlier
                        // ROIs.
                        var result = DialogHelper.Instance.ShowOkCancelDialog(606, null);
                        if (result == false)
                        {
                            RestoreRois(tempDatas, previousRois);
                            Drawing.ApplyArea(SelectedImage);
                            return;
                        }

                        // Second pass: the selected ROI values are written into each model's ROI
                        // object and clamped again, this time for real.
                        foreach (ImageModel model in tempDatas)
                        {
                            model.ROI.PosX = SelectedImage.ROI.PosX;
                            model.ROI.PosY = SelectedImage.ROI.PosY;
                            model.ROI.Width = SelectedImage.ROI.Width;
                            model.ROI.Height = SelectedImage.ROI.Height;
                            var areaOk = FixArea(model, true);

                            // Only a real sub-area is marked AlreadySet and gets its Data
                            // rectangle.
                            if(areaOk == true)
                            {
                                model.ROI.AlreadySet = true;
                                model.ROI.Data = new Rect(model.ROI.PosX,
                                    model.ROI.PosY,
                                    model.ROI.Width,
                                    model.ROI.Height);
                            }
                            else
                            {
                                // Both the whole-image and the too-small results end up as an
                                // unset full-image ROI.
                                model.ROI.PosX = 0;
                                model.ROI.PosY = 0;
                                model.ROI.Width = model.ImageWidth;
                                model.ROI.Height = model.ImageHeight;
                                model.ROI.AlreadySet = false;
                            }
                            bool _flag = false;
                            // The width is cast to long before multiplying so that large areas do
                            // not overflow int; for example, 50000 x 50000 is 2,500,000,000, which
                            // exceeds int.MaxValue.
                            if (model.ROI.Width >= _projectInfo.MinWidth &&
                                model.ROI.Height >= _projectInfo.MinHeight &&
                                ((long)model.ROI.Width * model.ROI.Height)  <= _projectInfo.MaxPixelCount)
                            {
                                _flag = true;
                            }

                            // The validity result is copied to every file of the image.
                            for (int i = 0; i < model.ImageFiles.Count; ++i)
                            {
                                model.ImageFiles[i].IsValid = _flag;
                            }
                        }

                        // The selected image's area is redrawn once all targets are updated.
                        Drawing.ApplyArea(SelectedImage);
                    }
                    else
                    {
                        Drawing.ApplyArea(SelectedImage);
                    }
                    break;
                case "CROP":
                    // The crop branch mirrors the ROI branch but validates and copies CROP
                    // instead.
                    if (CheckAreaMinCondition(SelectedImage, false))
                    {
                        List<ImageModel> tempDatas = null;
                        if (!_isAllFlag && _beforeSelected != null && _beforeSelected.Count > 0)
                        {
                            tempDatas = _beforeSelected;
                        }
                        else if (!_isAllFlag && _beforeSelected.Count == 0 && SelectedImage != null)
                        {
                            tempDatas = new List<ImageModel>();
                            tempDatas.Add(SelectedImage);
                        }
                        else if (_isAllFlag && _allSelected.Count > 0)
                        {
                            tempDatas = _allSelected;
                        }

                        if (tempDatas == null)
                            return;

                        if (tempDatas.Count == 0)
                        {
                            tempDatas.Add(SelectedImage);
                        }

                        // No earlier CROP values are captured here, so the cancel paths below only
                        // redraw.
                        List<ImageModel> invalidList = new List<ImageModel>();
                        {
                            List<ImageModel> notActiveList = new List<ImageModel>();
                            foreach (ImageModel model in tempDatas)
                            {
                                // Each target receives its own copy of the selected crop, which
                                // FixArea then clamps.
                                model.CROP = new AreaModel(SelectedImage.CROP.PosX,
                                    SelectedImage.CROP.PosY,
                                    SelectedImage.CROP.Width,
                                    SelectedImage.CROP.Height);
                                var areaOk = FixArea(model, false);

                                if (areaOk == null)
                                {
                                    invalidList.Add(model);
                                    continue; // Check First Stage

                                }
                                if (areaOk == false)
                                {
                                    notActiveList.Add(model);
                                }
                            }
                            if (invalidList.Count + notActiveList.Count == ImageList.Count)
                            {
                                Drawing.ApplyArea(SelectedImage);
                                return;
                            }
                            if (invalidList.Count == tempDatas.Count)
                            {
                                Drawing.ApplyArea(SelectedImage);
                                return;
                            }
                            if (notActiveList.Count == tempDatas.Count)
                            {
                                Drawing.ApplyArea(SelectedImage);
                                return;
                            }
                        }

                        if (invalidList.Count > 0)
                        {
                            // Images whose crop would fall below the minimum are listed in a modal
                            // alert before anything is applied.
                            var view = new CropAlertView();
                            view.Owner = Application.Current.MainWindow;
                            var viewModel = new CropAlertViewModel();
                            view.DataContext = viewModel;
                            viewModel.RequestClose -= view.Close;
                            viewModel.RequestClose += view.Close;
                            viewModel.InvalidList = new ObservableCollection<ImageModel>(invalidList);
                            view.ShowDialog();

                            if (!viewModel.DialogResult)
                            {
                                Drawing.ApplyArea(SelectedImage);
                                return;
                            }
                        }

                        KeyInitialize();
                        // Cropping requires two confirmations in order: the crop-specific dialog
                        // (507), then the general one (606).
                        var result = DialogHelper.Instance.ShowAgainCROPOkCancelDialog(507);
                        if (result == false)
                        {
                            Drawing.ApplyArea(SelectedImage);
                            return;
                        }

                        KeyInitialize();
                        var result2 = DialogHelper.Instance.ShowOkCancelDialog(606, null);
                        if (result2 == false)
                        {
                            Drawing.ApplyArea(SelectedImage);
                            return;
                        }
                        // The cancel button is hidden for the crop run, and it is shown again once
                        // the run has finished.
                        RunStatus.CancelVisible = false;
                        ShowProcess(ProcessType.CROP_RUN);
                        // Progress counters are set to the number of targets and zero before
                        // RunStatus is passed to ApplyCrop.
                        RunStatus.TotalCount = tempDatas.Count;
                        RunStatus.CopiedCount = 0;

                        // The drawn area is removed before cropping and redrawn from the selected
                        // image after the run.
                        Drawing.RemoveArea();
                        // Cropping runs on a worker thread and receives the whole ImageList
                        // together with the targets.
                        await Task.Run(() =>
                        {
                            _projectMananger.ApplyCrop(ProjectInfo,
                                                        ImageList,
                                                        tempDatas,
                                                        RunStatus);

                        });
                        Drawing.ApplyArea(SelectedImage);
                        // The process dialog is hidden once the awaited crop completes.
                        IsDialogVisible = false;
                        RunStatus.CancelVisible = true;
                    }
                    else
                    {
                        Drawing.ApplyArea(SelectedImage);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
