#pragma warning disable 1998 

namespace CyteVel.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Win32;
    using OpenCvSharp;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using CyteVel.Dialogs;
    using CyteVel.DrawingTool;
    using CyteVel.Properties;
    using CyteVel.ViewModels.Base;
    using DalmeDor;
    using DalmeDor.Message;
    using DalmeDor.Model.ProjectData;
    using PelvoNia.DrawingService.Shape;
    using PelvoNia.VisibleService;

    using LocalizationLib = TalmeVo.Localization.LocalizationLib;

    /// <summary>
    /// The TalmeVo Project ViewModel.
    /// </summary>
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Adds a new item to the search filter.
        /// </summary>
        /// <param name="param">Parameter.</param>
        private void OnAddSearchItemCommand(object param)
        {
            // Drops any cell selection in the confusion matrix grid before the filter set changes;
            // every filter-changing handler here does the same.
            _confusionMatrixDataGrid.UnselectAllCells();

            // Caps the filter rows at six, so a click with six rows present is ignored. The new
            // row's type follows the scope checkboxes (All, Train, Test) and falls back to ALL,
            // with empty text and the AND operator. No refresh runs here, so the blank row only
            // takes effect on the next refresh.
            if (SearchFilterCollection.Count < 6)
            {
                if (FilterCheck.IsAllChecked)
                {
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.ALL, string.Empty, FilterOperatorTypes.AND));
                }
                else if (FilterCheck.IsTrainChecked)
                {
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.TRAIN_VAL, string.Empty, FilterOperatorTypes.AND));
                }
                else if (FilterCheck.IsTestChecked)
                {
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.TEST, string.Empty, FilterOperatorTypes.AND));
                }
                else
                {
                    // No scope box checked is treated the same as All.
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.ALL, string.Empty, FilterOperatorTypes.AND));
                }
            }
        }

        /// <summary>
        /// Removes the item from the search filter
        /// </summary>
        /// <param name="param">Parameter.</param>
        private void OnRemoveSearchItemCommand(object param)
        {
            // The clicked row arrives as the command parameter, and the as-cast gives null for any
            // other type.
            var removeFilter = param as SearchFilterModel;

            SearchFilterCollection.Remove(removeFilter);
            _confusionMatrixDataGrid.UnselectAllCells();

            // Keeps at least one row. If the last row was removed, a default row of the current
            // scope type is put back, so the collection is never empty when the refresh below
            // runs.
            if (SearchFilterCollection.Count <= 0)
            {
                if (FilterCheck.IsAllChecked)
                {
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.ALL, string.Empty, FilterOperatorTypes.AND));
                }
                else if (FilterCheck.IsTrainChecked)
                {
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.TRAIN_VAL, string.Empty, FilterOperatorTypes.AND));
                }
                else if (FilterCheck.IsTestChecked)
                {
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.TEST, string.Empty, FilterOperatorTypes.AND));
                }
                else
                {
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.ALL, string.Empty, FilterOperatorTypes.AND));
                }
            }

            // Re-filters first, so the visibility check below sees the view after the row was
            // removed.
            OnRefreshFilter();

            // Reconciles the selection with the filtered view. If the selected image was filtered
            // out, the first visible image takes its place and is loaded into the canvas with its
            // selected class. If nothing is visible, the canvas and class are cleared.
            if (!CurrentImages.View.IsEmpty)
            {
                var currentDataList = CurrentImages.View.Cast<ImageModel>().ToList();

                if (!currentDataList.Contains(SelectedImage))
                {
                    SelectedImage = currentDataList.First();

                    // SetImage comes before SetClass so the class is applied to the newly loaded
                    // image.
                    Drawing.SetImage(SelectedImage, ProjectInfo, ClassInfo.ClassList);
                    Drawing.SetClass(SelectedImage.SelectedClass, ProjectInfo, ClassInfo.ClassList);
                }
            }
            else
            {
                Drawing.ImageClear();
                Drawing.SetClass(null, null, null);
            }
        }

        /// <summary>
        /// The command to process the Search task.
        /// </summary>
        /// <param name="param">Parameter.</param>
        private void OnSearchCommand(object param)
        {
            // The parameter is the search bar's boxed visibility flag, and null is treated as
            // closed.
            bool isVisible = false;

            if (param != null)
            {
                isVisible = (bool)param;
            }

            // Execute only when opening the search bar.
            if (!isVisible)
            {
                return;
            }

            // Closing the bar returns above without touching filters, so the last filtered view
            // stays in place.
            _confusionMatrixDataGrid.UnselectAllCells();

            // Filters the content through the search filter when the searched text is written to the textbox.
            OnRefreshFilter();

            if (!CurrentImages.View.IsEmpty)
            {
                var currentDataList = CurrentImages.View.Cast<ImageModel>().ToList();

                if (!currentDataList.Contains(SelectedImage))
                {
                    // Same selection repair as in OnRemoveSearchItemCommand: the first visible
                    // image replaces a selection that the filters now hide.
                    SelectedImage = currentDataList.First();

                    Drawing.SetImage(SelectedImage, ProjectInfo, ClassInfo.ClassList);
                    Drawing.SetClass(SelectedImage.SelectedClass, ProjectInfo, ClassInfo.ClassList);
                }
            }
            else
            {
                // With an empty view, both the image and the class on the canvas are cleared.
                Drawing.ImageClear();
                Drawing.SetClass(null, null, null);
            }
        }

        /// <summary>
        /// Sets the information of the filter related to the search and filters the actual data accordingly.
        /// </summary>
        public void OnRefreshFilter()
        {
            // Filtering to make all data selectable.
            if (FilterCheck.IsAllChecked)
            {
                // Appends a temporary row of the current scope type before RefreshSearchFilter, so
                // the row is present while the service re-filters, and afterwards removes the last
                // row unless it is the only one. Example: 2 rows become 3 during the refresh and
                // go back to 2; an empty collection gets 1 row, which is kept.
                SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.ALL, string.Empty, FilterOperatorTypes.AND));
                _imageService.RefreshSearchFilter();

                // I added it just to refresh the data. So, delete the filter.
                if (SearchFilterCollection.Count != 1)
                {
                    SearchFilterCollection.RemoveAt(SearchFilterCollection.Count - 1);
                }
            }
            else if (FilterCheck.IsTrainChecked)
            {
                // Same temporary-row sequence for the Train scope, using the TRAIN_VAL type.
                SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.TRAIN_VAL, string.Empty, FilterOperatorTypes.AND));
                _imageService.RefreshSearchFilter();

                // I added it just to refresh the data. So, delete the filter.
                if (SearchFilterCollection.Count != 1)
                {
                    SearchFilterCollection.RemoveAt(SearchFilterCollection.Count - 1);
                }
            }
            else if (FilterCheck.IsTestChecked)
            {
                // Same sequence for the Test scope. If none of the three scope boxes is checked,
                // no refresh happens at all.
                SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.TEST, string.Empty, FilterOperatorTypes.AND));
                _imageService.RefreshSearchFilter();

                if (SearchFilterCollection.Count != 1)
                {
                    SearchFilterCollection.RemoveAt(SearchFilterCollection.Count - 1);
                }
            }

            // A pending select-all state is cancelled by any refresh: every image in ImageList is
            // unmarked and the flag is lowered.
            if (_isAllFlag)
            {
                foreach (var image in ImageList)
                {
                    image.IsSelected = false;
                }

                _isAllFlag = false;
            }
        }

        /// <summary>
        /// Command to change the filter for each small category in Search.
        /// </summary>
        /// <param name="param">Cliked filter checkbox.</param>
        private void OnChangeSearchTypeCommand(object param)
        {
            // Filter types that take no search text.
            var selectedFilter = param as SearchFilterModel;
            // These types match on an image's state alone, so their rows have the text cleared and
            // the text box disabled. Any other type gets an editable text box.
            if (selectedFilter.FilterType == SearchFilterTypes.ALL
                || selectedFilter.FilterType == SearchFilterTypes.LABELED
                || selectedFilter.FilterType == SearchFilterTypes.NOT_LABELED
                || selectedFilter.FilterType == SearchFilterTypes.TRAINED
                || selectedFilter.FilterType == SearchFilterTypes.NOT_TRAINED
                || selectedFilter.FilterType == SearchFilterTypes.DETECTED
                || selectedFilter.FilterType == SearchFilterTypes.NOT_DETECTED
                || selectedFilter.FilterType == SearchFilterTypes.TESTED
                || selectedFilter.FilterType == SearchFilterTypes.NOT_TESTED
                || selectedFilter.FilterType == SearchFilterTypes.MATCH
                || selectedFilter.FilterType == SearchFilterTypes.MISMATCH
                || selectedFilter.FilterType == SearchFilterTypes.PIXEL_LABELED
                || selectedFilter.FilterType == SearchFilterTypes.PIXEL_NOT_LABELED
                || selectedFilter.FilterType == SearchFilterTypes.TRAIN
                || selectedFilter.FilterType == SearchFilterTypes.VALIDATION
                || selectedFilter.FilterType == SearchFilterTypes.TEST
                || selectedFilter.FilterType == SearchFilterTypes.SET
                || selectedFilter.FilterType == SearchFilterTypes.NONE
                || selectedFilter.FilterType == SearchFilterTypes.NEED_RESIZE
                || selectedFilter.FilterType == SearchFilterTypes.NOT_NEED_RESIZE
                || selectedFilter.FilterType == SearchFilterTypes.NOT_RESIZED
                || selectedFilter.FilterType == SearchFilterTypes.TRAIN_VAL
                || selectedFilter.FilterType == SearchFilterTypes.VALID
                || selectedFilter.FilterType == SearchFilterTypes.INVALID)
            {
                // Clearing the text keeps stale search words from being applied by a type that has
                // no text.
                selectedFilter.SearchText = string.Empty;
                selectedFilter.IsEnabledSearchText = false;
            }
            else
            {
                // Every row's IsFocused is reset so that only the chosen row ends up true. The
                // chosen row is set through a delayed continuation 100 ms later, which the handler
                // does not wait for.
                selectedFilter.IsEnabledSearchText = true;

                foreach (var filter in SearchFilterCollection)
                {
                    filter.IsFocused = false;
                }

                Task.Delay(100).ContinueWith(task => selectedFilter.IsFocused = true);
            }

            // The type change then goes through the same unselect, refresh and selection repair as
            // the other filter handlers.
            _confusionMatrixDataGrid.UnselectAllCells();

            OnRefreshFilter();

            if (!CurrentImages.View.IsEmpty)
            {
                var currentDataList = CurrentImages.View.Cast<ImageModel>().ToList();

                if (!currentDataList.Contains(SelectedImage))
                {
                    // A selection that the new filter type hides is replaced by the first visible
                    // image.
                    SelectedImage = currentDataList.First();

                    Drawing.SetImage(SelectedImage, ProjectInfo, ClassInfo.ClassList);
                    Drawing.SetClass(SelectedImage.SelectedClass, ProjectInfo, ClassInfo.ClassList);
                }
            }
            else
            {
                // No visible images leaves an empty canvas with no class.
                Drawing.ImageClear();
                Drawing.SetClass(null, null, null);
            }
        }

        /// <summary>
        /// Command to show or hide Memo on the project screen.
        /// </summary>
        /// <param name="isVisible">Show/Hide.</param>
        private void OnMemoShowCommand(string isVisible)
        {
            // Null or empty parameters are ignored.
            if (string.IsNullOrEmpty(isVisible))
            {
                return;
            }

            // "Show" toggles the memo panel and "Hide" always closes it. Any other string does
            // nothing.
            switch (isVisible)
            {
                case "Show":
                    IsOpenProjectMemo = !IsOpenProjectMemo;

                    break;

                case "Hide":
                    IsOpenProjectMemo = false;

                    break;
            }
        }

        /// <summary>
        /// Set Column Of Data Grid Command
        /// </summary>
        private void OnSetColumnCommand()
        {
            // KeyInitialize runs before every dialog opened in this file.
            KeyInitialize();

            // A null result leaves the columns as they are. Otherwise each returned element gives
            // a grid column index and whether that column should be shown.
            var result = DialogHelper.Instance.ShowColumnEditDialog(ProjectInfo, _imageDataGrid, _dataService);

            if (result == null)
            {
                return;
            }

            result.ForEach(element =>
            {
                // Hidden columns are Collapsed rather than Hidden, so they give up their layout
                // width.
                _imageDataGrid.Columns[element.Index].Visibility = element.IsShow ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Drops the image.
        /// </summary>
        /// <param name="obj">The object.</param>
        private async void OnDropImageCommand(object obj)
        {
            // Opens the check-file progress dialog from a pool thread. ShowProcess marshals that
            // work onto the UI thread itself.
            await Task.Run(() =>
            {
                RunStatus.CancelVisible = false;

                ShowProcess(ProcessType.CHECK_FILE);
            });

            // DropImage runs off the UI thread so the dialog stays responsive, and it receives the
            // drag arguments through an as-cast.
            await Task.Run(() => DropImage(obj as DragEventArgs));

            // The code after the await resumes on the calling context, so the refresh that shows
            // the dropped images under the current filters runs after the import ends.
            OnRefreshFilter();
        }

        /// <summary>
        /// Shows the process.
        /// </summary>
        /// <param name="mode">The process mode.</param>
        private void ShowProcess(ProcessType mode)
        {
            // Dispatcher.Invoke is synchronous, so a worker-thread caller waits until the dialog
            // state is applied. The defaults reset the counts and show the bar and Cancel button,
            // and each mode then hides what it does not use.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                RunStatus.CancelVisible = true;
                RunStatus.BarVisible = true;

                RunStatus.CopiedCount = 0;
                RunStatus.TotalCount = 0;

                VisibleManager.Instance.SetDialog(DialogVisible, Dialog.Run);

                switch (mode)
                {
                    case ProcessType.CHECK_FILE:
                        // File checking shows only the message, with no bar, Cancel or OK button.
                        RunStatus.ProcessMessage = CHECK_FILE_MESSAGE;

                        RunStatus.BarVisible = false;
                        RunStatus.CancelVisible = false;
                        RunStatus.OkVisible = false;

                        break;

                    case ProcessType.CROP_RUN:
                        // Cropping is the only listed mode that keeps the progress bar, and it
                        // hides just Cancel.
                        RunStatus.ProcessMessage = CROP_RUN_MESSAGE;

                        RunStatus.CancelVisible = false;
                        break;

                    case ProcessType.EXPORT_CSV:
                        // CSV export, model import and one-class model modes hide both the bar and
                        // Cancel.
                        RunStatus.ProcessMessage = EXPORT_CSV_MESSAGE;

                        RunStatus.BarVisible = false;
                        RunStatus.CancelVisible = false;

                        break;

                    case ProcessType.IMPORT_MODEL:
                        RunStatus.ProcessMessage = IMPORT_MODEL_MESSAGE;

                        RunStatus.BarVisible = false;
                        RunStatus.CancelVisible = false;

                        break;

                    case ProcessType.ONE_CLASS_MODEL:
                        RunStatus.ProcessMessage = ONECLASS_MODEL;

                        RunStatus.BarVisible = false;
                        RunStatus.CancelVisible = false;

                        break;
                    case ProcessType.REMOVE_IMAGES:
                        // Image removal hides the bar, Cancel and OK, like file checking.
                        // OkVisible is only ever cleared in this method, so in other modes it
                        // keeps its previous value.
                        RunStatus.ProcessMessage = REMOVE_IMAGE;

                        RunStatus.BarVisible = false;
                        RunStatus.CancelVisible = false;
                        RunStatus.OkVisible = false;

                        break;
                }

                // The dialog is shown only after all of its visibility flags and the message are
                // set. The view-model flags are raised after that.
                RunStatus.Show();

                // Dialog visible flag.
                IsDialogVisible = true;

                // Run Status Flag
                IsRunningStatus = true;
            }));
        }

        /// <summary>
        /// A method that performs a command button click to open the Memo pop-up.
        /// </summary>
        /// <param name="targetImageData">The target image data.</param>
        private void OnShowImageMemoCommand(object targetImageData)
        {
            // The image arrives through an as-cast of the command parameter.
            var targetImage = targetImageData as ImageModel;

            KeyInitialize();

            // A null memo means nothing is written back. Otherwise the dialog's text replaces the
            // image's memo.
            var resultMemo = DialogHelper.Instance.ShowImageMemoDialog(targetImage);

            if (resultMemo != null)
                targetImage.ImageMemo = resultMemo;
        }

        /// <summary>
        /// BlobSize Dropdown List Setting Method
        /// </summary>
        public void SetCapaList()
        {
            // With no images, the method returns before clearing, so CapaList keeps its earlier
            // contents.
            if (ImageList == null || ImageList.Count == 0)
            {
                return;
            }

            CapaList.Clear();

            // Only single-input classification projects get capacity entries; for all other types
            // CapaList stays empty after the clear.
            if (ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single)
            {
                // Takes the largest ROI width and the largest ROI height separately, so their
                // product can exceed every single ROI area. Example: ROIs of 100x50 and 40x200
                // give 100*200 = 20000.
                int imageMaxWidth = ImageList.Max(element => element.ROI.Width);
                int imageMaxHeight = ImageList.Max(element => element.ROI.Height);

                int index = 0;

                // CapaList receives the positions, not the values, of the _capaInfoList entries
                // that are at least that pixel count. Example: [10000, 20000, 40000] against 20000
                // gives [1, 2].
                _capaInfoList.ForEach(item =>
                {
                    if (item >= (imageMaxWidth * imageMaxHeight))
                    {
                        CapaList.Add(index);
                    }

                    index++;
                });
            }
        }

        /// <summary>
        /// The method that executes the button command that moves the tab.
        /// </summary>
        /// <param name="goal">Name of the screen to be moved.</param>
        private void OnGoModelCenterCommand(string goal)
        {
            // A null or empty target tab name does nothing.
            if (string.IsNullOrEmpty(goal))
            {
                return;
            }

            // If any file of any image is invalid, navigation is blocked with a warning and the
            // capacity list is emptied.
            if (ImageList.Any(element => element.ImageFiles.Any(item => !item.IsValid)))
            {
                KeyInitialize();

                DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String2011"));
                CapaList.Clear();

            }
            else
            {
                // Undo and redo are turned off before leaving for the model center.
                UndoEnabled = false;
                RedoEnabled = false;

                // The order matters. The list is emptied, then MVVM Light's Messenger delivers the
                // GPU message synchronously, and SetCapaList then reads the refilled list.
                _capaInfoList.Clear();
                Messenger.Default.Send(new ProjectMessage { Order = Order.SetGPU }); // fills _capaInfoList (max pixels per capacity of the project's GPU)
                SetCapaList();

                // The target name travels in Message along with the model-center tab index.
                Messenger.Default.Send(new ViewChangeMessage()
                {
                    Order = MsgType.View,
                    Index = (int)CyteVel.MainWindow.TabIndex.ModelCenter,
                    Message = goal
                });
            }
        }

        /// <summary>
        /// Change the area X value.
        /// </summary>
        /// <param name="areaType">Input area type.</param>
        private void OnAreaChangeXCommand(string areaType)
        {
            // Runs only while _areaTextInputFlag is set and the text parses as an int. Values
            // above the image width are clamped to it, and smaller or negative values pass
            // unchanged. Example: 800 on a 640-wide image becomes 640.
            var newX = 0;

            if (!string.IsNullOrEmpty(areaType) && _areaTextInputFlag)
            {
                if (int.TryParse(areaType, out newX))
                {
                    if (SelectedImage != null)
                    {
                        if (newX > SelectedImage.ImageWidth)
                        {
                            newX = SelectedImage.ImageWidth;
                        }
                    }

                    // The ROI box takes precedence over the crop box, and if neither tool is shown
                    // the value is dropped.
                    if (SelectToolInfo.IsShowROI)
                    {
                        Drawing.ChangeAreaData(newX, AreaInputType.X, DrawData.Type.ROI);
                    }
                    else if (SelectToolInfo.IsShowCrop)
                    {
                        Drawing.ChangeAreaData(newX, AreaInputType.X, DrawData.Type.Crop);
                    }
                }
            }
        }

        /// <summary>
        /// Change the area Y value.
        /// </summary>
        /// <param name="areaType">Input area type.</param>
        private void OnAreaChangeYCommand(string areaType)
        {
            // Same rules as X, but the clamp uses the image height. Example: 900 on a 480-high
            // image becomes 480.
            var newY = 0;

            if (!string.IsNullOrEmpty(areaType) && _areaTextInputFlag)
            {
                if (int.TryParse(areaType, out newY))
                {
                    if (SelectedImage != null)
                    {
                        if (newY > SelectedImage.ImageHeight)
                        {
                            newY = SelectedImage.ImageHeight;
                        }
                    }

                    if (SelectToolInfo.IsShowROI)
                    {
                        Drawing.ChangeAreaData(newY, AreaInputType.Y, DrawData.Type.ROI);
                    }
                    else if (SelectToolInfo.IsShowCrop)
                    {
                        Drawing.ChangeAreaData(newY, AreaInputType.Y, DrawData.Type.Crop);
                    }
                }
            }
        }

        /// <summary>
        /// Change the area W value.
        /// </summary>
        /// <param name="areaType">Input area type.</param>
        private void OnAreaChangeWCommand(string areaType)
        {
            // The width is clamped against the full image width only, not against the width left
            // after X. Example: X 600 and W 640 on a 640-wide image both pass.
            var newW = 0;

            if (!string.IsNullOrEmpty(areaType) && _areaTextInputFlag)
            {
                if (int.TryParse(areaType, out newW))
                {
                    if (SelectedImage != null)
                    {
                        if (newW > SelectedImage.ImageWidth)
                        {
                            newW = SelectedImage.ImageWidth;
                        }
                    }

                    if (SelectToolInfo.IsShowROI)
                    {
                        Drawing.ChangeAreaData(newW, AreaInputType.W, DrawData.Type.ROI);
                    }
                    else if (SelectToolInfo.IsShowCrop)
                    {
                        Drawing.ChangeAreaData(newW, AreaInputType.W, DrawData.Type.Crop);
                    }
                }
            }
        }

        /// <summary>
        /// Change the area H value.
        /// </summary>
        /// <param name="areaType">Input area type.</param>
        private void OnAreaChangeHCommand(string areaType)
        {
            // Same rules as the other fields, with parsing folded into one condition so that a
            // rejected input reaches the else branch.
            var newH = 0;

            if (!string.IsNullOrEmpty(areaType) && _areaTextInputFlag && int.TryParse(areaType, out newH))
            {
                if (SelectedImage != null)
                {
                    if (newH > SelectedImage.ImageHeight)
                    {
                        newH = SelectedImage.ImageHeight;
                    }
                }

                if (SelectToolInfo.IsShowROI)
                {
                    Drawing.ChangeAreaData(newH, AreaInputType.H, DrawData.Type.ROI);
                    // _areaHavailable is true after a height was applied and false when the input
                    // was empty, disabled or not numeric. If it parsed but neither tool is shown,
                    // the flag is left unchanged.
                    _areaHavailable = true;
                }
                else if (SelectToolInfo.IsShowCrop)
                {
                    Drawing.ChangeAreaData(newH, AreaInputType.H, DrawData.Type.Crop);
                    _areaHavailable = true;
                }
            }
            else
            {
                _areaHavailable = false;
            }
        }

        /// <summary>
        /// A method that allows only numeric values to be entered on the main screen
        /// The remaining text cannot be entered.
        /// </summary>
        /// <param name="e">Event handling parameter for character left key events.</param>
        private void OnValidateNumericInputCommand(TextCompositionEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            bool numericInputCheck;

            int foo;

            // Checks each composed chunk on its own, not the resulting text. "7" passes, while "a"
            // or a lone "-" is marked handled and never reaches the box.
            numericInputCheck = int.TryParse(e.Text, out foo);

            if (!numericInputCheck)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The command to process the change in the Image List selected item's Index.
        /// </summary>
        public async void OnImageSelectChangedCommand()
        {
            // Any selection change ends select-all: every image is unmarked and the flag is
            // lowered.
            if (_isAllFlag)
            {
                foreach (var image in ImageList)
                {
                    image.IsSelected = false;
                }

                _isAllFlag = false;
            }

            // Change all existing Is Selected values to false.
            if (!_isAllFlag && _beforeSelected.Count > 0)
            {
                // Because _isAllFlag was just lowered, this always clears the previous
                // multi-selection marks when any exist, skipping null entries, and then empties
                // the list.
                _beforeSelected.ForEach(element =>
                {
                    if (element != null)
                    {
                        element.IsSelected = false;
                    }
                });

                _beforeSelected.Clear();
            }

            // When you click contextmenu/ctrl key + left mouse click/row right click/contextmenu just select
            if (_beforeSelectedSingle != null)
            {
                // The previously focused image stays marked only if it is still SelectedImage. The
                // clearing above may have unmarked it, so it is marked again here.
                if (_beforeSelectedSingle == SelectedImage)
                {
                    _beforeSelectedSingle.IsSelected = true;
                }
                else
                {
                    _beforeSelectedSingle.IsSelected = false;
                }
            }

            // If you select an image before with the shift key, multiple selections will be possible.
            if (_imageDataGrid.SelectedItems != null && _imageDataGrid.SelectedItems.Count > 1)
            {
                // Only a multi-row grid selection is copied here: each row is marked and recorded.
                // A single row is handled through SelectedImage further down.
                foreach (ImageModel data in _imageDataGrid.SelectedItems)
                {
                    data.IsSelected = true;
                    _beforeSelected.Add(data);
                }
            }

            // Whether it is multi selection or single selection, there are cases where there is no Image (empty Project).
            // Multiple selection > Single selection.
            if (_beforeSelected.Count > 0)
            {
                // A multi-selection count takes priority over the single selection.
                DataInfo.Selected = _beforeSelected.Count;
            }
            else if (_beforeSelectedSingle != null)
            {
                DataInfo.Selected = 1;
            }

            if (_beforeSelectedSingle != null)
            {
                // Re-selecting the same image sets the count to the multi-selection size and
                // returns early, so the canvas is not reloaded.
                if (_beforeSelectedSingle == SelectedImage)
                {
                    DataInfo.Selected = _beforeSelected.Count;
                    return;
                }
            }

            if (SelectedImage != null)
            {
                // The new image is marked and remembered both as the single selection and in
                // _beforeSelected, so the next change can unmark it.
                SelectedImage.IsSelected = true;
            }

            // Update the previously selected item.
            _beforeSelectedSingle = SelectedImage;

            if (SelectedImage != null && !_beforeSelected.Contains(SelectedImage))
            {
                _beforeSelected.Add(SelectedImage);
            }

            // Redraws only when the selected image is present in the filtered view. Otherwise the
            // else branch resets the canvas.
            if (!CurrentImages.View.IsEmpty && SelectedImage != null && CurrentImages.View.Contains(SelectedImage))
            {
                Drawing.SetImage(SelectedImage, ProjectInfo, ClassInfo.ClassList);

                // Undo and redo are turned off whenever another image is loaded.
                UndoEnabled = false;
                RedoEnabled = false;

                if (ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                {
                    // For non-OCL projects the visible data is drawn first with the false flag. A
                    // second draw and one map follow only when no ROI, crop, label or mask tool is
                    // active.
                    Drawing.DrawFromVisible(DataVisible, false);

                    if (!SelectToolInfo.IsShowROI && !SelectToolInfo.IsShowCrop && !SelectToolInfo.IsShowLabel && !SelectToolInfo.IsShowMask)
                    {
                        Drawing.DrawFromVisible(DataVisible);

                        if (DataVisible.IsContainProbMap || DataVisible.IsContainUnMap || DataVisible.IsContainVisualDebug)
                        {
                            if (DataVisible.IsContainProbMap)
                            {
                                // When several maps are available, the priority is probability,
                                // then uncertainty, then visual debug.
                                SetMap(MapType.Probability);
                            }
                            else if (DataVisible.IsContainUnMap)
                            {
                                SetMap(MapType.Uncertainty);
                            }
                            else if (DataVisible.IsContainVisualDebug)
                            {
                                SetMap(MapType.VisualDebug);
                            }
                        }
                    }
                }
                else
                {
                    // Binding only when GridSettingEnabled is true.
                    // Display the Blob count of each Image in the DataGrid and OCL data in the Graph according to the changed Threshold value.
                    if (IsModelGridEnabled)
                    {
                        // Raised for the duration of the OCL update and lowered at the end of the
                        // block.
                        _isImageSelectFlag = true;

                        // Only tested images carry OCL results to filter and draw.
                        if (SelectedImage.IsTested)
                        {
                            // Workaround to fix an issue where OclFiltering does not recognize due to intermittent null value of OclFiltering.
                            if (SelectedImage.OclFiltering == null)
                            {
                                // A null OclFiltering is replaced with a fresh model before its
                                // fields are read.
                                SelectedImage.OclFiltering = new OclFilterModel();
                            }

                            // It is a new minimum, height, margin and score setting for blobs in the newly selected image.
                            int newMinWidth = OCLMinWidth;
                            // The on-screen values win. If any of min width, min height, condition
                            // or threshold differs from the image's stored values, the image takes
                            // the on-screen values and its OCL data is recomputed. Example: screen
                            // min width 10 against stored 5 stores 10 and recomputes.
                            int newMinHeight = OCLMinHeight;
                            int newCondition = BlobSizeCondition;
                            double newThreshold = DefectScoreThreshold;

                            // Compare the values of the two.
                            if (newMinWidth != SelectedImage.OclFiltering.MinWidth || newMinHeight != SelectedImage.OclFiltering.MinHeight || newCondition != SelectedImage.OclFiltering.Condition
                                || newThreshold != SelectedImage.OclThreshold)
                            {
                                // If the score of the set value is stored first, the value of the next image will change if you change the User Score.
                                // Before saving, save the changed result to the value of the set item set in the previous image.
                                SelectedImage.OclThreshold = DefectScoreThreshold;

                                SelectedImage.OclFiltering.MinWidth = OCLMinWidth;
                                SelectedImage.OclFiltering.MinHeight = OCLMinHeight;
                                SelectedImage.OclFiltering.Condition = BlobSizeCondition;

                                // The recomputation runs on a pool thread, and the await resumes
                                // on the calling context before CheckAlertApply runs.
                                await Task.Run(() =>
                                {
                                    SetOclDataFromSelectedImage(SelectedImage);
                                });
                            }

                            CheckAlertApply();
                        }
                        else
                        {
                            // An untested image has its map data cleared and its filter reset to
                            // zero. The zeros are pushed back to the on-screen fields, but
                            // DefectScoreThreshold itself is left unchanged.
                            if (SelectedImage.OclMapDatas != null) SelectedImage.OclMapDatas.Clear();

                            if (SelectedImage.OclFiltering == null)
                            {
                                SelectedImage.OclFiltering = new OclFilterModel();
                            }

                            SelectedImage.OclFiltering.MinWidth = 0;
                            SelectedImage.OclFiltering.MinHeight = 0;
                            SelectedImage.OclFiltering.Condition = 0;

                            OCLMinWidth = SelectedImage.OclFiltering.MinWidth;
                            OCLMinHeight = SelectedImage.OclFiltering.MinHeight;
                            BlobSizeCondition = SelectedImage.OclFiltering.Condition;
                            SelectedImage.OclThreshold = 0;
                        }

                        // At the beginning of the project
                        SetGraphThreshold();

                        // The graph plots the image's own OCL data only in score mode 0.
                        // InvalidatePlot(true) makes OxyPlot reload the series data as well as
                        // redraw.
                        if (SelectedImage != null && DefectScoreMode == 0)
                        {
                            _graphService.DrawOclByCurrentImage(ThresholdGraph, SelectedImage.OclMapDatas);
                        }

                        ThresholdGraph.InvalidatePlot(true);

                        // Without the ROI or crop tool, the OCL results are overlaid on the image.
                        // Otherwise the crop box and then the ROI box are redrawn, and both are
                        // drawn if both are shown.
                        if (!SelectToolInfo.IsShowROI && !SelectToolInfo.IsShowCrop)
                        {
                            // Show Data On Image from DataGrid.
                            ShowOCLData();
                        }
                        else
                        {
                            if (SelectToolInfo.IsShowCrop)
                            {
                                Drawing.DrawCROP();
                            }

                            if (SelectToolInfo.IsShowROI)
                            {
                                Drawing.DrawROI();
                            }
                        }

                        _isImageSelectFlag = false;
                    }
                }

                // In the case of a project that has just been opened, the all flag value has not changed and maintains false, so the filtered data is output.
                if (_isAllFlag && _allSelected.Count > 0)
                {
                    // The displayed count prefers the select-all list, then the multi-selection
                    // list, then 1 for a single image.
                    DataInfo.Selected = _allSelected.Count;
                }
                else if (!_isAllFlag && _beforeSelected.Count > 0)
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
            else
            {
                // Resets the canvas when there is no drawable selection. The current image is
                // cleared in both Drawing and its DrawingService, the class data and
                // feature-visualizer path are cleared, and the group view is turned off when one
                // image or fewer is grouped.
                Drawing.CommonInitialize();

                Drawing.CurrentImage = null;
                Drawing.DrawingService.CurrentImage = null;

                Drawing.ClassDatas?.Clear();

                // Feature Visualizer.
                Drawing.GroupSet.CurrentImageFilePath = null;

                if (Drawing.GroupSet.ImageCount <= 1)
                {
                    Drawing.GroupSet.ImageCount = 0;
                    Drawing.GroupSet.IsShowGroup = false;
                }

                Drawing.ImageMarks.Clear();

                // The count drops to 0 only when nothing is selected. An image that is selected
                // but filtered out keeps the previous count.
                if (SelectedImage == null)
                {
                    DataInfo.Selected = 0;
                }
            }
        }

        /// <summary>
        /// When clicking the Tab button that moves to the Resize screen.
        /// </summary>
        public void OnGoResizeCommand()
        {
            // If TaskManagerException returns true, the method stops before any dialog opens.
            if (TaskManagerException())
            {
                return;
            }

            // With trained models present, the user must confirm. A false or null result from the
            // dialog cancels the move.
            if (ModelList != null && ModelList.Count > 0)
            {
                KeyInitialize();
                var clickResult = DialogHelper.Instance.ShowOkCancelDialog(LocalizationLib.GetLocalizaionString("String2012"));

                if (clickResult != true)
                {
                    return;
                }
            }

            // Moving to Resize requires at least one image; otherwise a warning is shown and the
            // tab stays.
            if (ImageList != null && ImageList.Count > 0)
            {
                Messenger.Default.Send(new ViewChangeMessage()
                {
                    Order = MsgType.View,
                    Index = (int)CyteVel.MainWindow.TabIndex.Resize
                });
            }
            else
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String2013"));
            }
        }

        /// <summary>
        /// When clicking the Tab button that moves to the Visual Labeler screen.
        /// </summary>
        public void OnGoVisualLabelerCommand()
        {
            // Sends only the tab index, with no Message payload, unlike the model-center
            // navigation.
            Messenger.Default.Send(new ViewChangeMessage
            {
                Order = MsgType.View,
                Index = (int)CyteVel.MainWindow.TabIndex.VisualLabeler
            });
        }

        /// <summary>
        /// When clicking the Tab button that moves to the Feature Visualizer screen.
        /// </summary>
        public void OnGoFeatureVisualizerCommand()
        {
            // Same index-only navigation message, here for the Feature Visualizer tab.
            Messenger.Default.Send(new ViewChangeMessage
            {
                Order = MsgType.View,
                Index = (int)CyteVel.MainWindow.TabIndex.FeatureVisualizer
            });
        }
    }
}
#pragma warning restore 1998
