/*
 * Handles the mouse clicks that select images in the image data grid, and sets up the state that
 * handling depends on. A left click goes one of three ways. With Shift held, every row between the
 * anchor and the clicked row is selected. With Ctrl held, only the clicked row is toggled. A plain
 * click makes the clicked row the single SelectedImage. All three ways share _beforeSelected,
 * _beforeSelectedSingle and the select-all pair _isAllFlag/_allSelected, and write the resulting
 * count to DataInfo.Selected. Clicks count only while _isEnterImageDataGrid is true, which the
 * mouse enter and leave commands set. InitData must run first, because it creates ImageList,
 * CurrentImages and DataInfo, which the click handler reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Ink;
using GalaSoft.MvvmLight.CommandWpf;
using OpenCvSharp;
using OxyPlot;
using OxyPlot.Series;
using CyteVel.Dialogs.ViewModels.Image;
using CyteVel.DrawingTool;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;
using TalmeVo.Localization;
using PelvoNia.ImageService;
using PelvoNia.ProjectService;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        #region DataGrid Events

        /// <summary>
        /// Using the Control and Shift Key, multiple items can be selected in Data Grid
        /// </summary>
        /// <param name="e"></param>
        private void OnManySelectCommand(MouseButtonEventArgs e)
        {
            // Shift range selection. Either the live Shift key or the context-menu Shift flag
            // selects a contiguous block of rows, from the current SelectedImage (the anchor) to
            // the clicked row.
            if (_isDownShiftKey || _isContextShiftKeyDown)
            {
                // Marking the routed event handled means later WPF handlers that ignore handled
                // events do not also act on this click. The selection is then shown only through
                // the IsSelected flags set below.
                e.Handled = true;
                // Clicks count only while the pointer is over the grid, which OnMouseEnterCommand
                // and OnMouseLeaveCommand track. A Shift-click elsewhere is still marked handled
                // but changes nothing.
                if (_isEnterImageDataGrid)
                {
                    // The click's OriginalSource is the cell's Border or TextBlock, and its
                    // DataContext says which row was hit. It is either an ImageModel row itself or
                    // an ImagePathModel that belongs to one image's ImageFiles.
                    if (e.OriginalSource.GetType() == typeof(Border))
                    {
                        // Indexes are taken from the filtered and sorted view, not from ImageList,
                        // so the range matches the row order the user sees on screen.
                        var imageViewList = CurrentImages.View.Cast<ImageModel>().ToList();
                        var border = (Border) e.OriginalSource;
                        if (border.DataContext.GetType() == typeof(ImageModel))
                        {
                            var lastSelection = (ImageModel) border.DataContext;
                            int start, end;
                            // The anchor is the index of the selected image, or 0 when nothing is
                            // selected, so the range then runs from the top row. For example, with
                            // SelectedImage at row 2 and a click on row 5, rows 2 to 5 are
                            // selected. A click on row 0 selects rows 0 to 2.
                            start = (SelectedImage == null) ? 0 : imageViewList.IndexOf(SelectedImage);
                            end = imageViewList.IndexOf(lastSelection);

                            // The previous Shift or Ctrl selection is cleared first, so a new
                            // Shift-click replaces the old block instead of adding to it.
                            if (_beforeSelected.Count > 0)
                            {
                                _beforeSelected.ForEach(element => { element.IsSelected = false; });
                                _beforeSelected.Clear();
                            }

                            // The last single selection keeps its highlight only if it is still
                            // the anchor (SelectedImage). Otherwise its flag is cleared, so no
                            // stale row stays marked outside the new range.
                            if (_beforeSelectedSingle != null)
                            {
                                if (_beforeSelectedSingle == SelectedImage)
                                    _beforeSelectedSingle.IsSelected = true;
                                else
                                {
                                    _beforeSelectedSingle.IsSelected = false;
                                }
                            }

                            // A select-all in effect is dropped: its rows are unmarked and the
                            // range is forced to begin at row 0. For example, after select-all, a
                            // Shift-click on row 3 leaves rows 0 to 3 selected.
                            if (_isAllFlag && _allSelected.Count > 0)
                            {
                                _isAllFlag = false;
                                _allSelected.ForEach(element => { element.IsSelected = false; });
                                _allSelected.Clear();
                                start = 0;
                            }

                            // The range is inclusive at both ends and is walked from the lower
                            // index up, so clicking above or below the anchor gives the same
                            // block. Each row in it is marked and recorded in _beforeSelected for
                            // the next clear.
                            if (start <= end)
                            {
                                for (var i = start; i <= end; i++)
                                {
                                    imageViewList[i].IsSelected = true;
                                    _beforeSelected.Add(imageViewList[i]);
                                }
                            }
                            else
                            {
                                for (var i = end; i <= start; i++)
                                {
                                    imageViewList[i].IsSelected = true;
                                    _beforeSelected.Add(imageViewList[i]);
                                }
                            }

                            // The counter shows the select-all count while select-all is still
                            // active with items. Every other case shows the size of
                            // _beforeSelected, which here equals the number of rows in the range.
                            if (!_isAllFlag && _allSelected.Count == 0)
                                DataInfo.Selected = _beforeSelected.Count;
                            else if (_isAllFlag && _allSelected.Count > 0)
                                DataInfo.Selected = _allSelected.Count;
                            else
                                DataInfo.Selected = _beforeSelected.Count;
                        } else if (border.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            // A click on a file-path cell selects up to the image that owns that
                            // path, so the range stays in whole image rows.
                            var lastSelection = (ImagePathModel) border.DataContext;
                            int start, end;
                            start = (SelectedImage == null) ? 0 : imageViewList.IndexOf(SelectedImage);

                            // The owning image is the first in ImageList whose ImageFiles contains
                            // this path entry. First throws InvalidOperationException if no image
                            // owns it.
                            var imageInfo = ImageList.First(element => element.ImageFiles.Any(item => item == lastSelection));
                            // The owner's position is then looked up in the view's order, the same
                            // order the anchor index uses.
                            end = imageViewList.IndexOf(imageInfo);

                            // The steps from here are the same as for an ImageModel click: clear
                            // the old block, settle the single selection, drop select-all, mark
                            // the new range, update the count.
                            if (_beforeSelected.Count > 0)
                            {
                                _beforeSelected.ForEach(element => { element.IsSelected = false; });
                                _beforeSelected.Clear();
                            }

                            if (_beforeSelectedSingle != null)
                            {
                                if (_beforeSelectedSingle == SelectedImage)
                                    _beforeSelectedSingle.IsSelected = true;
                                else
                                {
                                    _beforeSelectedSingle.IsSelected = false;
                                }
                            }

                            if (_isAllFlag && _allSelected.Count > 0)
                            {
                                _isAllFlag = false;
                                _allSelected.ForEach(element => { element.IsSelected = false; });
                                _allSelected.Clear();
                                start = 0;
                            }

                            if (start <= end)
                            {
                                for (var i = start; i <= end; i++)
                                {
                                    imageViewList[i].IsSelected = true;
                                    _beforeSelected.Add(imageViewList[i]);
                                }
                            }
                            else
                            {
                                for (var i = end; i <= start; i++)
                                {
                                    imageViewList[i].IsSelected = true;
                                    _beforeSelected.Add(imageViewList[i]);
                                }
                            }

                            if (!_isAllFlag && _allSelected.Count == 0)
                                DataInfo.Selected = _beforeSelected.Count;
                            else if (_isAllFlag && _allSelected.Count > 0)
                                DataInfo.Selected = _allSelected.Count;
                            else
                                DataInfo.Selected = _beforeSelected.Count;
                        }
                    }

                    // A click can land on a TextBlock instead of a Border. This branch repeats the
                    // Border handling for that source. A source is only ever one of the two types,
                    // so only one branch runs per click.
                    if (e.OriginalSource.GetType() == typeof(TextBlock))
                    {
                        // The view order is rebuilt on each click, so filter or sort changes made
                        // since the last click are taken into account.
                        var imageViewList = CurrentImages.View.Cast<ImageModel>().ToList();
                        var text = (TextBlock) e.OriginalSource;
                        if (text.DataContext.GetType() == typeof(ImageModel))
                        {
                            var lastSelection = (ImageModel) text.DataContext;
                            int start, end;
                            start = (SelectedImage == null) ? 0 : imageViewList.IndexOf(SelectedImage);
                            end = imageViewList.IndexOf(lastSelection);

                            if (_beforeSelected.Count > 0)
                            {
                                _beforeSelected.ForEach(element => { element.IsSelected = false; });
                                _beforeSelected.Clear();
                            }

                            if (_beforeSelectedSingle != null)
                            {
                                if (_beforeSelectedSingle == SelectedImage)
                                    _beforeSelectedSingle.IsSelected = true;
                                else
                                {
                                    _beforeSelectedSingle.IsSelected = false;
                                }
                            }

                            if (_isAllFlag && _allSelected.Count > 0)
                            {
                                _isAllFlag = false;
                                _allSelected.ForEach(element => { element.IsSelected = false; });
                                _allSelected.Clear();
                                start = 0;
                            }

                            if (start <= end)
                            {
                                for (var i = start; i <= end; i++)
                                {
                                    imageViewList[i].IsSelected = true;
                                    _beforeSelected.Add(imageViewList[i]);
                                }
                            }
                            else
                            {
                                for (var i = end; i <= start; i++)
                                {
                                    imageViewList[i].IsSelected = true;
                                    _beforeSelected.Add(imageViewList[i]);
                                }
                            }

                            if (!_isAllFlag && _allSelected.Count == 0)
                                DataInfo.Selected = _beforeSelected.Count;
                            else if (_isAllFlag && _allSelected.Count > 0)
                                DataInfo.Selected = _allSelected.Count;
                            else
                                DataInfo.Selected = _beforeSelected.Count;
                        } else if (text.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            // A path TextBlock resolves to its owning image in the same way as a
                            // path Border.
                            var lastSelection = (ImagePathModel) text.DataContext;
                            int start, end;
                            start = (SelectedImage == null) ? 0 : imageViewList.IndexOf(SelectedImage);

                            var imageInfo = ImageList.First(element => element.ImageFiles.Any(item => item == lastSelection));
                            end = imageViewList.IndexOf(imageInfo);

                            if (_beforeSelected.Count > 0)
                            {
                                _beforeSelected.ForEach(element => { element.IsSelected = false; });
                                _beforeSelected.Clear();
                            }

                            if (_beforeSelectedSingle != null)
                            {
                                if (_beforeSelectedSingle == SelectedImage)
                                    _beforeSelectedSingle.IsSelected = true;
                                else
                                {
                                    _beforeSelectedSingle.IsSelected = false;
                                }
                            }

                            if (_isAllFlag && _allSelected.Count > 0)
                            {
                                _isAllFlag = false;
                                _allSelected.ForEach(element => { element.IsSelected = false; });
                                _allSelected.Clear();
                                start = 0;
                            }

                            if (start <= end)
                            {
                                for (var i = start; i <= end; i++)
                                {
                                    imageViewList[i].IsSelected = true;
                                    _beforeSelected.Add(imageViewList[i]);
                                }
                            }
                            else
                            {
                                for (var i = end; i <= start; i++)
                                {
                                    imageViewList[i].IsSelected = true;
                                    _beforeSelected.Add(imageViewList[i]);
                                }
                            }

                            if (!_isAllFlag && _allSelected.Count == 0)
                                DataInfo.Selected = _beforeSelected.Count;
                            else if (_isAllFlag && _allSelected.Count > 0)
                                DataInfo.Selected = _allSelected.Count;
                            else
                                DataInfo.Selected = _beforeSelected.Count;
                        }
                    }
                }
            }
            else if (_isDownCtrlKey)
            {
                // Ctrl toggle selection flips only the clicked row and leaves all other marked
                // rows as they are. The event is marked handled here as well.
                e.Handled = true;
                if (_isEnterImageDataGrid)
                {
                    // In Ctrl mode the view-order list is not needed, because only one row changes
                    // and no range is computed.
                    if (e.OriginalSource.GetType() == typeof(Border))
                    {
                        var border = (Border) e.OriginalSource;
                        if (border.DataContext.GetType() == typeof(ImageModel))
                        {
                            // An active select-all becomes an explicit list in _beforeSelected, so
                            // a toggle can take one row out of it. For example, with 10 rows from
                            // select-all, a Ctrl-click on one of them leaves 9 in _beforeSelected,
                            // and the count shows 9.
                            if (_isAllFlag && _allSelected.Count > 0)
                            {
                                _allSelected.ForEach(element => { _beforeSelected.Add(element); });
                                _allSelected.Clear();
                                _isAllFlag = false;
                            }

                            var info = (ImageModel) border.DataContext;

                            // The flag is flipped first, and the list is then brought into line
                            // with the new state. The Contains checks keep each image in
                            // _beforeSelected at most once and avoid removing an image that is not
                            // there.
                            info.IsSelected = !info.IsSelected;
                            if (info.IsSelected)
                            {
                                if (!_beforeSelected.Contains(info))
                                {
                                    _beforeSelected.Add(info);
                                }
                            }
                            else
                            {
                                if (_beforeSelected.Contains(info))
                                {
                                    _beforeSelected.Remove(info);
                                }
                            }

                            // Select-all was cleared just above, so in this path the count is the
                            // size of _beforeSelected after the toggle.
                            if (!_isAllFlag && _allSelected.Count == 0)
                                DataInfo.Selected = _beforeSelected.Count;
                            else if (_isAllFlag && _allSelected.Count > 0)
                                DataInfo.Selected = _allSelected.Count;
                            else
                                DataInfo.Selected = _beforeSelected.Count;
                        } else if (border.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            // For a path cell, select-all is converted the same way before the
                            // owning image is toggled.
                            if (_isAllFlag && _allSelected.Count > 0)
                            {
                                _allSelected.ForEach(element => { _beforeSelected.Add(element); });
                                _allSelected.Clear();
                                _isAllFlag = false;
                            }

                            var lastPath = (ImagePathModel) border.DataContext;
                            // The path is resolved to the ImageModel that holds it, so toggling a
                            // file toggles its whole image row.
                            var info = ImageList.First(element => element.ImageFiles.Any(item => item == lastPath));

                            info.IsSelected = !info.IsSelected;
                            if (info.IsSelected)
                            {
                                if (!_beforeSelected.Contains(info))
                                {
                                    _beforeSelected.Add(info);
                                }
                            }
                            else
                            {
                                if (_beforeSelected.Contains(info))
                                {
                                    _beforeSelected.Remove(info);
                                }
                            }

                            if (!_isAllFlag && _allSelected.Count == 0)
                                DataInfo.Selected = _beforeSelected.Count;
                            else if (_isAllFlag && _allSelected.Count > 0)
                                DataInfo.Selected = _allSelected.Count;
                            else
                                DataInfo.Selected = _beforeSelected.Count;
                        }
                    }

                    // The TextBlock source is handled the same way as the Border one for Ctrl
                    // toggling.
                    if (e.OriginalSource.GetType() == typeof(TextBlock))
                    {
                        var text = (TextBlock) e.OriginalSource;
                        if (text.DataContext.GetType() == typeof(ImageModel))
                        {
                            if (_isAllFlag && _allSelected.Count > 0)
                            {
                                _allSelected.ForEach(element => { _beforeSelected.Add(element); });
                                _allSelected.Clear();
                                _isAllFlag = false;
                            }

                            var info = (ImageModel) text.DataContext;

                            info.IsSelected = !info.IsSelected;
                            if (info.IsSelected)
                            {
                                if (!_beforeSelected.Contains(info))
                                {
                                    _beforeSelected.Add(info);
                                }
                            }
                            else
                            {
                                if (_beforeSelected.Contains(info))
                                {
                                    _beforeSelected.Remove(info);
                                }
                            }

                            if (!_isAllFlag && _allSelected.Count == 0)
                                DataInfo.Selected = _beforeSelected.Count;
                            else if (_isAllFlag && _allSelected.Count > 0)
                                DataInfo.Selected = _allSelected.Count;
                            else
                                DataInfo.Selected = _beforeSelected.Count;
                        } else if (text.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            if (_isAllFlag && _allSelected.Count > 0)
                            {
                                _allSelected.ForEach(element => { _beforeSelected.Add(element); });
                                _allSelected.Clear();
                                _isAllFlag = false;
                            }

                            var lastPath = (ImagePathModel) text.DataContext;
                            // The owner is looked up by membership in ImageFiles, the same rule
                            // the Shift path uses.
                            var info = ImageList.First(element => element.ImageFiles.Any(item => item == lastPath));

                            info.IsSelected = !info.IsSelected;
                            if (info.IsSelected)
                            {
                                if (!_beforeSelected.Contains(info))
                                {
                                    _beforeSelected.Add(info);
                                }
                            }
                            else
                            {
                                if (_beforeSelected.Contains(info))
                                {
                                    _beforeSelected.Remove(info);
                                }
                            }

                            if (!_isAllFlag && _allSelected.Count == 0)
                                DataInfo.Selected = _beforeSelected.Count;
                            else if (_isAllFlag && _allSelected.Count > 0)
                                DataInfo.Selected = _allSelected.Count;
                            else
                                DataInfo.Selected = _beforeSelected.Count;
                        }
                    }
                }
            }
            else
            {
                // With no modifier key held, a click makes the clicked row the single
                // SelectedImage. The IsSelected flags and the lists used by the Shift and Ctrl
                // paths are not touched here.
                if (_isEnterImageDataGrid)
                {
                    if (e.OriginalSource.GetType() == typeof(Border))
                    {
                        var imageViewList = CurrentImages.View.Cast<ImageModel>().ToList();
                        var border = (Border) e.OriginalSource;
                        if (border.DataContext.GetType() == typeof(ImageModel))
                        {
                            var file = (ImageModel) border.DataContext;
                            // The clicked image is looked up in the current view, and the entry
                            // found at that index is the one assigned.
                            var index = imageViewList.IndexOf(file);
                            // Clearing SelectedImage before the assignment means the value really
                            // changes even when the clicked row is already the selected image.
                            SelectedImage = null;
                            SelectedImage = imageViewList[index];
                        }
                        else if (border.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            var lastPath = (ImagePathModel) border.DataContext;
                            // For a path cell, the image that owns the path becomes the selected
                            // image.
                            var info = ImageList.First(element => element.ImageFiles.Any(item => item == lastPath));
                            var index = imageViewList.IndexOf(info);
                            SelectedImage = null;
                            SelectedImage = imageViewList[index];
                        }
                    }

                    // The same single-selection logic applies when the click lands on a TextBlock.
                    if (e.OriginalSource.GetType() == typeof(TextBlock))
                    {
                        var imageViewList = CurrentImages.View.Cast<ImageModel>().ToList();
                        var text = (TextBlock) e.OriginalSource;
                        if (text.DataContext.GetType() == typeof(ImageModel))
                        {
                            var file = (ImageModel) text.DataContext;
                            var index = imageViewList.IndexOf(file);
                            SelectedImage = null;
                            SelectedImage = imageViewList[index];
                        } else if (text.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            var lastPath = (ImagePathModel) text.DataContext;
                            var info = ImageList.First(element => element.ImageFiles.Any(item => item == lastPath));
                            var index = imageViewList.IndexOf(info);
                            SelectedImage = null;
                            SelectedImage = imageViewList[index];
                        }
                    }
                }

                // Leaving the plain click unhandled lets it keep routing, so the grid can still
                // run its own handling of the click.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Deny multi select if mouse leaves on datagrid row 
        /// </summary>
        private void OnMouseLeaveCommand()
        {
            // Once the pointer leaves the grid, later clicks skip every selection branch above.
            // Only the Handled flag is still set.
            _isEnterImageDataGrid = false;
        }

        /// <summary>
        /// Command to enable multi selection 
        /// </summary>
        private void OnMouseEnterCommand()
        {
            // Entering the grid turns the click handling in OnManySelectCommand back on.
            _isEnterImageDataGrid = true;
        }

        #endregion DataGrid Events

        #region Graph Events

        /// <summary>
        /// Change Tooltip Language 
        /// </summary>
        public void BaseLineToolTipChange()
        {
            // Re-applies the current language to the threshold graph through the graph service
            // created in InitData, so tooltip text follows a language switch.
            _graphService.SetLanguage(ThresholdGraph);
        }

        #endregion Graph Events

        #region Filter Events

        /// <summary>
        /// Each loaded command receives the control that raised it and stores it as a TextBox, for
        /// the X, Y, W and H area filter fields.
        /// </summary>
        private void InitAreaLodedCommand()
        {
            AreaXLoadedCommand = new RelayCommand<object>(OnAreaXLoadedCommand);
            AreaYLoadedCommand = new RelayCommand<object>(OnAreaYLoadedCommand);
            AreaWLoadedCommand = new RelayCommand<object>(OnAreaWLoadedCommand);
            AreaHLoadedCommand = new RelayCommand<object>(OnAreaHLoadedCommand);
        }

        /// <summary>
        /// Command for when the Area H attribute is loaded.
        /// </summary>
        /// <param name="obj"></param>
        private void OnAreaHLoadedCommand(object obj)
        {
            // Only an object whose type is exactly TextBox is accepted. Null, other controls and
            // subclasses of TextBox are ignored, and any reference stored earlier is kept.
            if (obj == null || obj.GetType() != typeof(TextBox))
            {
                return;
            }

            // The height field is stored for later use by other parts of the view model.
            _areaHbox = obj as TextBox;
        }

        /// <summary>
        /// Command for when the Area w attribute is loaded.
        /// </summary>
        /// <param name="obj"></param>
        private void OnAreaWLoadedCommand(object obj)
        {
            if (obj == null || obj.GetType() != typeof(TextBox))
            {
                return;
            }

            // The width field is stored under the same rules as the height field.
            _areaWbox = obj as TextBox;
        }

        /// <summary>
        /// Command for when the Area y attribute is loaded.
        /// </summary>
        /// <param name="obj"></param>
        private void OnAreaYLoadedCommand(object obj)
        {
            if (obj == null || obj.GetType() != typeof(TextBox))
            {
                return;
            }

            // The Y field is stored under the same rules.
            _areaYbox = obj as TextBox;
        }

        /// <summary>
        /// Command for when the Area X attribute is loaded.
        /// </summary>
        /// <param name="obj"></param>
        private void OnAreaXLoadedCommand(object obj)
        {
            if (obj == null || obj.GetType() != typeof(TextBox))
            {
                return;
            }

            // The X field is stored under the same rules.
            _areaXbox = obj as TextBox;
        }

        #endregion Filter Events

        #region Init

        /// <summary>
        /// Creates every collection and model the view model binds to, and must run before any
        /// handler that reads them.
        /// </summary>
        private void InitData()
        {
            ImageList = new List<ImageModel>();
            CurrentImages = new CollectionViewSource();
            // CurrentImages wraps the same ImageList instance, so images later put into ImageList
            // are what the grid's view shows, and what the click handlers index.
            CurrentImages.Source = ImageList;

            DataInfo = new DataInfoModel();

            // The search filters start with a single entry: filter type ALL, empty text and the
            // AND operator.
            SearchFilterCollection = new ObservableCollection<SearchFilterModel>(new List<SearchFilterModel>
            {
                new SearchFilterModel(SearchFilterTypes.ALL, "", FilterOperatorTypes.AND)
            });

            Drawing = new DrawingViewModel();
            SelectToolInfo = new DrawingMenuVisibleModel();
            RunStatus = new ImageProcessViewModel();
            DialogVisible = new DialogVisibleModel();

            DisplayModes = new ObservableCollection<string>();

            // The display mode list is copied from _displays, and its first entry becomes the
            // default. So _displays must hold at least one entry, or indexing DisplayModes[0]
            // throws.
            foreach (var display in _displays)
            {
                DisplayModes.Add(display);
            }

            SelectedDisplayMode = DisplayModes[0];

            ClassInfo = new ClassInfoModel();
            DataVisible = new DataVisibleModel();
            TagInfo = new TagInfoModel();
            // The graph service is created here, and BaseLineToolTipChange relies on it existing.
            _graphService = new GraphService();

            ResultInfo = new ResultPanelInfoModel();
            ModelList = new ObservableCollection<TrainDataModel>();
            FilterCheck = new FilterCheckModel();
            // CapaList and _capaInfoList start empty, as separate list instances.
            CapaList = new List<int>();
            _capaInfoList = new List<int>();
        }

        /// <summary>
        /// Passes the given strokes to the drawing view model. A null collection is ignored and
        /// nothing is passed on.
        /// </summary>
        public void SaveCopyStrokes(StrokeCollection target)
        {
            if (target != null)
            {
                Drawing.SaveCopyStrokes(target);
            }
        }

        #endregion Init

        #region Filter

        /// <summary>
        /// Filter callback for the image view: the image service decides, through the
        /// FilterEventArgs, whether each item is accepted. This view model adds no filtering rules
        /// of its own.
        /// </summary>
        private void CurrentImages_Filter(object sender, FilterEventArgs e)
        {
            _imageService.OnFiltering(sender, e);
        }

        #endregion Filter
    }
}
