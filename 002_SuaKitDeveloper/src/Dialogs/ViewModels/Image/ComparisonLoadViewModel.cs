/*
 * Backs a dialog that builds two lists of image files, reference and target, which are paired by
 * position and handed on as two-image groups. Images arrive by file picker, folder picker, drag
 * and drop, or one multi-select pick that is split across both lists; the per-list routes pass
 * paths through CheckImageFiles and then InsertImage before appending. After every change the
 * counts are recomputed, and OK is enabled only when both lists are non-empty and equally long.
 * When one reference faces several targets, the user can have that reference copied to numbered
 * files so the lists match, and Cancel deletes those copies. OK checks on a worker thread that
 * each pair shares width, height and channel count, then cancels both loaders and sends a
 * MultiLoad ProjectMessage. The view's Loaded event must set Dispatcher before SetService runs,
 * since SetService is the only place the loaders receive it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using OpenCvSharp;
using TalmeVo.Localization;
using CyteVel.ViewModels.Base;
using DalmeDor.Extensions;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.ImageService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace CyteVel.Dialogs.ViewModels.Image
{
    public class ComparisonLoadViewModel : BaseViewModel
    {
        /// <summary>
        /// When true, a selection in either grid selects the item at the same index in the other
        /// grid (see OnChangedSelectImageCommand).
        /// </summary>
        private bool _viewPair;
        private bool _showErr;
        private int _refImageCount;
        private int _targetImageCount;
        private bool _isProcessing;
        private ObservableCollection<ImagePathModel> _refImages;
        private ImagePathModel _selectedRefImage;
        private ObservableCollection<ImagePathModel> _targetImages;
        private ImagePathModel _selectedTargetImage;
        /// <summary>
        /// Dispatcher of the view. It reaches the loaders only through SetService; setting it later
        /// does not update existing loaders.
        /// </summary>
        private Dispatcher _dispatcher;
        private IAsyncImageLoader _refAsyncImageLoader;
        private IAsyncImageLoader _targetAsyncImageLoader;
        private ImageService _imageService;
        /// <summary>
        /// Grids captured from their Loaded events. Removal, scrolling and SelectAll all act on
        /// these, so they stay null until the view has loaded them.
        /// </summary>
        private DataGrid _refDataGrid;
        private DataGrid _targetDataGrid;

        /// <summary>
        /// Bound to the OK button. Every add, drop and remove path sets it true only when both
        /// counts are non-zero and equal; OnOK sets it false before validating.
        /// </summary>
        public bool IsEnabledOk
        {
            get { return _isEnableOk; }
            set
            {
                _isEnableOk = value;
                RaisePropertyChanged("IsEnabledOk");
            }
        }

        /// <summary>
        /// Checkbox state for paired viewing. Turning it on aligns the target selection to the
        /// reference selection at once.
        /// </summary>
        public bool ViewPair
        {
            get
            {
                return _viewPair;
            }

            set
            {
                _viewPair = value;
                RaisePropertyChanged("ViewPair");
            }
        }

        public bool ShowErrMsg
        {
            get
            {
                return _showErr;
            }

            set
            {
                _showErr = value;
                RaisePropertyChanged("ShowErrMsg");
            }
        }

        /// <summary>
        /// Mirrors RefImages.Count after each add, drop or remove. The reference-copy step also
        /// increments it directly for every copy it appends, and the OK enable checks compare these
        /// counts, not the collections.
        /// </summary>
        public int RefImageCount
        {
            get
            {
                return _refImageCount;
            }

            set
            {
                _refImageCount = value;
                RaisePropertyChanged("RefImageCount");
            }
        }

        public int TargetImageCount
        {
            get
            {
                return _targetImageCount;
            }

            set
            {
                _targetImageCount = value;
                RaisePropertyChanged("TargetImageCount");
            }
        }

        /// <summary>
        /// True while OnOK is reading image sizes on the worker thread, with the main window
        /// showing the wait cursor.
        /// </summary>
        public bool IsProcessing
        {
            get { return _isProcessing; }
            set { _isProcessing = value; RaisePropertyChanged("IsProcessing"); }
        }

        public ObservableCollection<ImagePathModel> RefImages
        {
            get { return _refImages; }
            set
            {
                _refImages = value;
                RaisePropertyChanged("RefImages");
            }
        }

        public ImagePathModel SelectedRefImage
        {
            get { return _selectedRefImage; }
            set
            {
                _selectedRefImage = value;
                RaisePropertyChanged("SelectedRefImage");
            }
        }

        public ObservableCollection<ImagePathModel> TargetImages
        {
            get { return _targetImages; }
            set
            {
                _targetImages = value;
                RaisePropertyChanged("TargetImages");
            }
        }

        public ImagePathModel SelectedTargetImage
        {
            get { return _selectedTargetImage; }
            set
            {
                _selectedTargetImage = value;
                RaisePropertyChanged("SelectedTargetImage");
            }
        }

        /// <summary>
        /// Set by OnLoadedView from the element that raised Loaded.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return _dispatcher; }
            set
            {
                _dispatcher = value;
                RaisePropertyChanged("Dispatcher");
            }
        }

        /// <summary>
        /// A new loader is created for each list every time SetService runs. OnOK cancels and
        /// clears the tasks of both before reporting success.
        /// </summary>
        public IAsyncImageLoader RefAsyncImageLoader
        {
            get { return _refAsyncImageLoader; }
            set
            {
                _refAsyncImageLoader = value;
                RaisePropertyChanged("RefAsyncImageLoader");
            }
        }

        public IAsyncImageLoader TargetAsyncImageLoader
        {
            get { return _targetAsyncImageLoader; }
            set
            {
                _targetAsyncImageLoader = value;
                RaisePropertyChanged("TargetAsyncImageLoader");
            }
        }

        /// <summary>
        /// Commands are assigned once in InitCommand. The string-typed ones receive "ref" or
        /// "target" from the view to choose which list they act on.
        /// </summary>
        public ICommand CheckedViewPairCommand { get; set; }

        public ICommand LoadOneGoCommand { get; set; }

        public ICommand AddImageCommand { get; set; }

        public ICommand AddImageFromFolderCommand { get; set; }

        public ICommand RemoveImageCommand { get; set; }

        public ICommand DropRefImageCommand { get; set; }

        public ICommand DropTargetImageCommand { get; set; }

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand RefDataGridLoadedCommand { get; set; }

        public ICommand TargetDataGridLoadedCommand { get; set; }

        public ICommand ChangedSelectImageCommand { get; set; }

        public ICommand GotFocusCommand { get; set; }

        /// <summary>
        /// Delete removes the selected rows of the grid that last had focus.
        /// </summary>
        public RelayCommand<KeyEventArgs> PreviewKeyDownCommand { get; private set; }

        public RelayCommand<RoutedEventArgs> LoadedViewCommand { get; private set; }

        /// <summary>
        /// Backing field for IsEnabledOk; starts false, so OK is disabled until both lists are
        /// filled.
        /// </summary>
        private bool _isEnableOk = false;
        /// <summary>
        /// "ref" or "target", whichever grid last reported focus. Null until the first focus event,
        /// and while null the Delete key does nothing.
        /// </summary>
        private string _focusType = null;

        /// <summary>
        /// Grid that SelectAll acts on, following the last "ref" or "target" focus.
        /// </summary>
        private DataGrid _selectedImageDataGrid = null;

        /// <summary>
        /// Paths of the reference copies written by the latest copy step. Each copy step clears it
        /// first, so OnCancel deletes only the copies from that last step.
        /// </summary>
        private List<string> _copyList = new List<string>();

        /// <summary>
        /// Collections are created before the commands so bindings never see null lists.
        /// </summary>
        public ComparisonLoadViewModel()
        {
            InitData();
            InitCommand();
        }

        private void InitData()
        {
            RefImages = new ObservableCollection<ImagePathModel>();
            TargetImages = new ObservableCollection<ImagePathModel>();
        }

        /// <summary>
        /// Prepares the dialog for a new session: Clear empties both lists and resets the state,
        /// the image service used by every add path is stored, and two new loaders are created with
        /// the current Dispatcher.
        /// </summary>
        public void SetService(ImageService service)
        {
            Clear();

            RefImageCount = 0;
            TargetImageCount = 0;

            _imageService = service;
            RefAsyncImageLoader = new AsyncImageLoader();
            TargetAsyncImageLoader = new AsyncImageLoader();
            RefAsyncImageLoader.Dispatcher = Dispatcher;
            TargetAsyncImageLoader.Dispatcher = Dispatcher;
        }

        private void InitCommand()
        {
            CheckedViewPairCommand = new RelayCommand(OnCheckedViewPairCommand);
            // The single-pick command that fills both lists is handled by OnLoadOnGoCommand.
            LoadOneGoCommand = new RelayCommand(OnLoadOnGoCommand);
            AddImageCommand = new RelayCommand<string>(OnAddImageCommand);
            AddImageFromFolderCommand = new RelayCommand<string>(OnAddImageFromFolderCommand);
            RemoveImageCommand = new RelayCommand<string>(OnRemoveImageCommand);
            DropRefImageCommand = new RelayCommand<DragEventArgs>(OnDropRefImageCommand);
            DropTargetImageCommand = new RelayCommand<DragEventArgs>(OnDropTargetImageCommand);
            OkCommand = new RelayCommand(OnOK);
            CancelCommand = new RelayCommand(OnCancel);
            RefDataGridLoadedCommand = new RelayCommand<object>(OnRefDataGridLoadedCommand);
            TargetDataGridLoadedCommand = new RelayCommand<object>(OnTargetDataGridLoadedCommand);
            ChangedSelectImageCommand = new RelayCommand<object>(OnChangedSelectImageCommand);
            GotFocusCommand = new RelayCommand<string>(OnGotFocusCommand);
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown);
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
        }

        /// <summary>
        /// Tracks which grid has focus for SelectAll and the Delete key. A mode other than "ref" or
        /// "target" leaves the selected grid unchanged but is still stored in _focusType.
        /// </summary>
        private void OnGotFocusCommand(string mode)
        {
            if (string.IsNullOrEmpty(mode))
                return;

            if (mode == "ref")
            {
                _selectedImageDataGrid = _refDataGrid;
            }
            else if (mode == "target")
            {
                _selectedImageDataGrid = _targetDataGrid;
            }

            if (mode == _focusType)
                return;
            _focusType = mode;
        }

        /// <summary>
        /// Public entry for select-all. It acts on the last-focused grid and does nothing before
        /// either grid has received focus.
        /// </summary>
        public void SelectAll()
        {
            if (_selectedImageDataGrid != null)
            {
                _selectedImageDataGrid.SelectAll();
            }
        }

        /// <summary>
        /// Takes the dispatcher of the element that raised Loaded. The cast assumes that source is
        /// a FrameworkElement.
        /// </summary>
        private void OnLoadedView(RoutedEventArgs e)
        {
            Dispatcher = (e.OriginalSource as FrameworkElement).Dispatcher;
        }

        /// <summary>
        /// Keeps the two selections aligned by index while ViewPair is on. For example, selecting
        /// the third reference (index 2) selects TargetImages[2] when at least three targets exist;
        /// with only two targets, 2 - 1 &lt; 2, so the method returns and nothing changes. The grid
        /// that raised the change is then scrolled to its own selected row.
        /// </summary>
        private void OnChangedSelectImageCommand(object param)
        {
            if (!ViewPair)
                return;

            string sender = param.ToString();

            int index = -1;
            if (sender.Equals("ref"))
            {
                if (SelectedRefImage == null)
                    return;

                index = RefImages.IndexOf(SelectedRefImage);

                // Returns when the other list is too short to hold a partner at this index.
                if (TargetImages.Count - 1 < index)
                    return;

                SelectedTargetImage = TargetImages[index];
                _refDataGrid.ScrollIntoView(_refDataGrid.SelectedItem);
            }
            else if (sender.Equals("target"))
            {
                if (SelectedTargetImage == null)
                    return;

                index = TargetImages.IndexOf(SelectedTargetImage);

                if (RefImages.Count - 1 < index)
                    return;

                SelectedRefImage = RefImages[index];
                _targetDataGrid.ScrollIntoView(_targetDataGrid.SelectedItem);
            }
        }

        /// <summary>
        /// Stores the target grid passed from the view's Loaded event. A null argument keeps the
        /// previous grid.
        /// </summary>
        private void OnTargetDataGridLoadedCommand(object datagrid)
        {
            if (datagrid == null)
                return;
            else
                _targetDataGrid = datagrid as DataGrid;
        }

        private void OnRefDataGridLoadedCommand(object datagrid)
        {
            if (datagrid == null)
                return;
            else
                _refDataGrid = datagrid as DataGrid;
        }

        /// <summary>
        /// Cancels the dialog. It deletes every reference copy made by the last copy step, then
        /// sends MultiLoad with Flag false.
        /// </summary>
        private void OnCancel()
        {
            IsEnabledOk = false;
            _copyList.ForEach(element =>
            {
                File.Delete(element);
            });

            Messenger.Default.Send<ProjectMessage>(new ProjectMessage() { Flag = false, Order = Order.MultiLoad });
        }

        /// <summary>
        /// Validates the pairs and confirms. The method is async void, so the UI stays responsive
        /// while the files are read; exceptions thrown after the await are not observed by any
        /// caller.
        /// </summary>
        private async void OnOK()
        {
            // Both lists must exist and have the same length, otherwise warning 2127 is shown and
            // nothing else happens.
            if ( (!(RefImages != null && TargetImages != null)) ||
                 (!(RefImages.Count == TargetImages.Count)))
            {
                DialogHelper.Instance.ShowWarning(2127);
                return;
            }

            IsEnabledOk = false;
            // Groups are built before the file checks, so every group holds exactly one reference
            // and one target.
            var tempImages = ReturnData();
            if (tempImages == null)
                return;

            bool isFindInvalidImg = false;

            Application.Current.MainWindow.Cursor = Cursors.Wait;
            IsProcessing = true;

            // Each image is fully decoded with ImreadModes.Unchanged only to read its size and
            // channel count. Every Mat is disposed straight after, so only one image is held at a
            // time.
            await Task.Run(() =>
            {
                foreach (List<ImagePathModel> group in tempImages)
                {
                    // The baseline is reset for every group, so pairs are compared only with their
                    // own partner and never across groups.
                    int width = 0;
                    int height = 0;
                    int channel = 0;

                    foreach (var img in group)
                    {
                        Mat tempMat = OpenCVHelper.ImReadW(img.OriginPath, ImreadModes.Unchanged);

                        // An all-zero triple means no baseline exists yet, so the first image of
                        // the group becomes the baseline. For example, a 640x480 three-channel
                        // reference against a 640x480 one-channel target fails on the channel
                        // count.
                        if (width == 0 && height == 0 && channel == 0)
                        {
                            width = tempMat.Width;
                            height = tempMat.Height;
                            channel = tempMat.Channels();
                            tempMat.Dispose();
                            continue;
                        }

                        var tempWidth = tempMat.Width;
                        var tempHeight = tempMat.Height;
                        var tempChannel = tempMat.Channels();
                        tempMat.Dispose();

                        if (!((tempWidth == width && tempHeight == height) && (channel == tempChannel)))
                        {
                            isFindInvalidImg = true;
                            break;
                        }
                    }

                    // Stops at the first mismatching pair; the remaining groups are not read.
                    if (isFindInvalidImg)
                    {
                        break;
                    }
                }
            });

            // The await resumes on the UI thread, so the cursor and IsProcessing can be reset
            // here.
            IsProcessing = false;
            Application.Current.MainWindow.Cursor = Cursors.Arrow;

            // A mismatch shows warning 2128 and leaves the dialog open. OK remains disabled until
            // the next add, drop or remove recomputes it.
            if (isFindInvalidImg)
            {
                DialogHelper.Instance.ShowWarning(2128);
                return;
            }

            // Pending thumbnail work for both lists is cancelled and cleared before the success
            // message is sent.
            RefAsyncImageLoader?.TryCancelTasks();
            RefAsyncImageLoader?.ClearTasks();
            TargetAsyncImageLoader?.TryCancelTasks();
            TargetAsyncImageLoader?.ClearTasks();

            Messenger.Default.Send<ProjectMessage>(new ProjectMessage() { Flag = true, Order = Order.MultiLoad });
        }

        /// <summary>
        /// Pairs the lists by position: group i holds RefImages[i] followed by TargetImages[i].
        /// Three references and three targets give three groups; empty lists give an empty result.
        /// TargetImages must hold at least as many items as RefImages, which OnOK checks before
        /// calling it.
        /// </summary>
        public List<List<ImagePathModel>> ReturnData()
        {
            var temp = new List<List<ImagePathModel>>();
            var count = RefImages.Count;        

            int index = 0;
            while (true)
            {
                if (temp.Count == count)
                    break;

                List<ImagePathModel> dummy = new List<ImagePathModel>();
                dummy.Add(RefImages[index]);
                dummy.Add(TargetImages[index]);

                temp.Add(dummy);
                index++;
            }

            return temp;
        }

        /// <summary>
        /// Handles files dropped on the target grid. Paths from both lists go into the comparison
        /// set, so a file already listed on either side counts as existing.
        /// </summary>
        private void OnDropTargetImageCommand(DragEventArgs e)
        {
            var originFiles = new List<ImagePathModel>();

            originFiles.AddRange(RefImages.ToList());
            originFiles.AddRange(TargetImages.ToList());

            // Order 1 tags the new items as targets. A null result, from a declined prompt, an
            // empty selection or an error, ends the handler.
            var files = InsertImage(originFiles, GetDrops(e, 1), 1);
            if (files == null)
                return;

            // The first target is auto-selected only when the list was empty before this drop and
            // nothing is selected.
            bool isSelected = false;
            if (TargetImages.Count == 0)
            {
                isSelected = true;
            }
            files.ForEach(element =>
            {
                TargetImages.Add(element);
            });

            if (TargetImages.Count > 0 && isSelected)
            {
                if (SelectedTargetImage == null)
                {
                    SelectedTargetImage = TargetImages[0];
                }
            }

            TargetImageCount = TargetImages.Count;


            // RefImageCount == 1 이고 TargetImageCount > 1 일때 정상으로 만들어줌
            if (RefImageCount == 1 && TargetImageCount > 1)
            {
                // The copy step runs after the count update. Only when exactly one reference faces
                // more targets does it ask, with dialog 399, whether to copy that reference.
                bool? result = DialogHelper.Instance.ShowOkCancelDialog(399);
                if (result == true)
                {
                    _copyList.Clear();
                    var originName = Path.GetFileNameWithoutExtension(RefImages[0].FileName);
                    var firstPath = RefImages[0].OriginPath;
                    var directoryPath = Path.GetDirectoryName(firstPath);

                    // Copies needed to match the counts. For example, 1 reference and 4 targets
                    // give 3 copies, named name_(1).ext, name_(2).ext and name_(3).ext in the
                    // reference's folder.
                    int count = TargetImageCount - RefImageCount;
                    var existCheck = false;
                    int existCount = 0;

                    for (int i = 0; i < count; i++)
                    {
                        var originPath = string.Format("{0}\\{1}_({2}){3}", directoryPath, originName, i + 1, Path.GetExtension(firstPath));

                        // A planned name conflicts when a target already uses that path, or when a
                        // file already there differs byte for byte from the reference. An existing
                        // identical file is not a conflict and is overwritten by the copy.
                        if (TargetImages.Any(element => element.OriginPath == originPath) || (File.Exists(originPath) && !File.ReadAllBytes(originPath).SequenceEqual(File.ReadAllBytes(firstPath))))
                        {
                            existCount++;
                            existCheck = true;
                            continue;
                        }

                        _copyList.Add(originPath);
                    }

                    // Any conflict shows the localized warning with the conflict count and empties
                    // the plan, so either all planned copies are written or none are.
                    if (existCheck)
                    {
                        DialogHelper.Instance.ShowWarning(-1, String.Format(LocalizationLib.GetLocalizaionString("String2259"), existCount));
                        _copyList.Clear();
                    }

                    // Each copy overwrites its target path and is appended to RefImages with Num
                    // taken from the incremented RefImageCount. After three copies the count goes
                    // from 1 to 4 and matches the targets.
                    _copyList.ForEach(element =>
                    {
                        File.Copy(firstPath, element, true);

                        RefImages.Add(new ImagePathModel()
                        {
                            Num = ++RefImageCount,
                            FileName = Path.GetFileName(element),
                            OriginPath = element,
                            OrderInGroup = (int)0
                        });
                    });
                }
            }

            // The enable rule is shared by all entry paths: both counts non-zero and equal.
            if (RefImageCount != 0 && TargetImageCount != 0 && RefImageCount == TargetImageCount)
            {
                IsEnabledOk = true;
            }
            else
            {
                IsEnabledOk = false;
            }
        }

        /// <summary>
        /// Handles files dropped on the reference grid, with order 0 and RefImages as the
        /// destination. Otherwise it follows the same steps as the target drop handler, including
        /// the reference-copy step.
        /// </summary>
        private void OnDropRefImageCommand(DragEventArgs e)
        {
            var originFiles = new List<ImagePathModel>();
            originFiles.AddRange(RefImages.ToList());
            originFiles.AddRange(TargetImages.ToList());

            var files = InsertImage(originFiles, GetDrops(e, 0), 0);

            if (files == null)
                return;

            bool isSelected = false;
            if (RefImages.Count == 0)
            {
                isSelected = true;
            }
            files.ForEach(element =>
            {
                RefImages.Add(element);
            });

            if (RefImages.Count > 0 && isSelected)
            {
                if (SelectedRefImage == null)
                {
                    SelectedRefImage = RefImages[0];
                }
            }

            // The count is updated before the copy check, which depends on the new RefImageCount.
            RefImageCount = RefImages.Count;


            // RefImageCount == 1 이고 TargetImageCount > 1 일때 정상으로 만들어줌
            if (RefImageCount == 1 && TargetImageCount > 1)
            {
                // Same copy plan as in the target drop handler: a single reference is copied under
                // numbered names until the reference count matches the target count.
                bool? result = DialogHelper.Instance.ShowOkCancelDialog(399);
                if (result == true)
                {
                    _copyList.Clear();
                    var originName = Path.GetFileNameWithoutExtension(RefImages[0].FileName);
                    var firstPath = RefImages[0].OriginPath;
                    var directoryPath = Path.GetDirectoryName(firstPath);

                    int count = TargetImageCount - RefImageCount;
                    var existCheck = false;
                    int existCount = 0;

                    for (int i = 0; i < count; i++)
                    {
                        var originPath = string.Format("{0}\\{1}_({2}){3}", directoryPath, originName, i + 1, Path.GetExtension(firstPath));

                        if (TargetImages.Any(element => element.OriginPath == originPath) || (File.Exists(originPath) && !File.ReadAllBytes(originPath).SequenceEqual(File.ReadAllBytes(firstPath))))
                        {
                            existCount++;
                            existCheck = true;
                            continue;
                        }

                        _copyList.Add(originPath);
                    }

                    if (existCheck)
                    {
                        DialogHelper.Instance.ShowWarning(-1, String.Format(LocalizationLib.GetLocalizaionString("String2259"), existCount));
                        _copyList.Clear();
                    }

                    _copyList.ForEach(element =>
                    {
                        File.Copy(firstPath, element, true);

                        RefImages.Add(new ImagePathModel()
                        {
                            Num = ++RefImageCount,
                            FileName = Path.GetFileName(element),
                            OriginPath = element,
                            OrderInGroup = (int)0
                        });
                    });
                }
            }

            if (RefImageCount != 0 && TargetImageCount != 0 && RefImageCount == TargetImageCount)
            {
                IsEnabledOk = true;
            }
            else
            {
                IsEnabledOk = false;
            }
        }

        /// <summary>
        /// Removes the selected rows of the named grid. The selection is copied to a list first,
        /// because removing items from the bound collection changes SelectedItems while it is being
        /// read. Removed items keep no gap in the collection, but the remaining items keep their
        /// Num values.
        /// </summary>
        private void OnRemoveImageCommand(string obj)
        {
            if (string.IsNullOrEmpty(obj))
                return;

            switch (obj)
            {
                case "ref":
                    var removeRefItem = _refDataGrid.SelectedItems.Cast<ImagePathModel>().ToList();
                    removeRefItem.ForEach(element =>
                    {
                        RefImages.Remove(element);                     
                    });

                    RefImageCount = RefImages.Count;
                    break;

                case "target":
                    var remoteTargetItem = _targetDataGrid.SelectedItems.Cast<ImagePathModel>().ToList();
                    remoteTargetItem.ForEach(element =>
                    {
                        TargetImages.Remove(element);
                    });

                    TargetImageCount = TargetImages.Count;
                    break;
            }

            // Unknown modes match no case but still recompute OK here.
            if (RefImageCount != 0 && TargetImageCount != 0 && RefImageCount == TargetImageCount)
            {
                IsEnabledOk = true;
            }
            else
            {
                IsEnabledOk = false;
            }
        }

        /// <summary>
        /// Same flow as OnAddImageCommand, but the user picks folders; CheckImageFiles then gathers
        /// the files under them. A null list from the picker ends the command.
        /// </summary>
        private void OnAddImageFromFolderCommand(string obj)
        {
            var filelist = DialogHelper.Instance.LoadImageFilesFromFolders();
            if (filelist == null)
                return;

            var originFiles = new List<ImagePathModel>();

            originFiles.AddRange(RefImages.ToList());
            originFiles.AddRange(TargetImages.ToList());

            List<ImagePathModel> addfiles;
            switch (obj)
            {
                case "ref":
                    // GetDatas changes filelist in place before building the items.
                    addfiles = InsertImage(originFiles, GetDatas(filelist, 0), 0);
                    if (addfiles == null)
                        return;

                    // Auto-selects the first reference only when the list was empty before this
                    // add.
                    bool isSelected = false;
                    if (RefImages.Count == 0)
                    {
                        isSelected = true;
                    }
                
                    addfiles.ForEach(element =>
                    {
                        RefImages.Add(element);
                    });

                    if (RefImages.Count > 0 && isSelected)
                    {
                        if (SelectedRefImage == null)
                        {
                            SelectedRefImage = RefImages[0];
                        }
                    }

                    RefImageCount = RefImages.Count;
                    break;

                case "target":
                    addfiles = InsertImage(originFiles, GetDatas(filelist, 1), 1);
                    if (addfiles == null)
                        return;

                    bool isSelected2 = false;
                    if (TargetImages.Count == 0)
                    {
                        isSelected2 = true;
                    }
                    addfiles.ForEach(element =>
                    {
                        TargetImages.Add(element);
                    });

                    if (TargetImages.Count > 0 && isSelected2)
                    {
                        if (SelectedTargetImage == null)
                        {
                            SelectedTargetImage = TargetImages[0];
                        }
                    }

                    TargetImageCount = TargetImages.Count;
                    break;
            }


            // RefImageCount == 1 이고 TargetImageCount > 1 일때 정상으로 만들어줌
            if (RefImageCount == 1 && TargetImageCount > 1)
            {
                // Reference-copy step shared with the drop and add handlers. It runs for either
                // list, since adding targets can also create the one-reference case.
                bool? result = DialogHelper.Instance.ShowOkCancelDialog(399);
                if (result == true)
                {
                    _copyList.Clear();
                    var originName = Path.GetFileNameWithoutExtension(RefImages[0].FileName);
                    var firstPath = RefImages[0].OriginPath;
                    var directoryPath = Path.GetDirectoryName(firstPath);

                    int count = TargetImageCount - RefImageCount;
                    var existCheck = false;
                    int existCount = 0;

                    for (int i = 0; i < count; i++)
                    {
                        var originPath = string.Format("{0}\\{1}_({2}){3}", directoryPath, originName, i + 1, Path.GetExtension(firstPath));

                        if (TargetImages.Any(element => element.OriginPath == originPath) || (File.Exists(originPath) && !File.ReadAllBytes(originPath).SequenceEqual(File.ReadAllBytes(firstPath))))
                        {
                            existCount++;
                            existCheck = true;
                            continue;
                        }

                        _copyList.Add(originPath);
                    }

                    if (existCheck)
                    {
                        DialogHelper.Instance.ShowWarning(-1, String.Format(LocalizationLib.GetLocalizaionString("String2259"), existCount));
                        _copyList.Clear();
                    }

                    _copyList.ForEach(element =>
                    {
                        File.Copy(firstPath, element, true);

                        RefImages.Add(new ImagePathModel()
                        {
                            Num = ++RefImageCount,
                            FileName = Path.GetFileName(element),
                            OriginPath = element,
                            OrderInGroup = (int)0
                        });
                    });
                }
            }

            if (RefImageCount != 0 && TargetImageCount != 0 && RefImageCount == TargetImageCount)
            {
                IsEnabledOk = true;
            }
            else
            {
                IsEnabledOk = false;
            }
        }

        /// <summary>
        /// Adds files chosen in a file picker to the list named by obj. The result first goes
        /// through CheckImageFiles and InsertImage, then the one-reference copy step and the OK
        /// rule run.
        /// </summary>
        private void OnAddImageCommand(string obj)
        {
            var filelist = DialogHelper.Instance.LoadImageFiles();
            if (filelist == null)
                return;

            var originFiles = new List<ImagePathModel>();

            originFiles.AddRange(RefImages.ToList());
            originFiles.AddRange(TargetImages.ToList());

            List<ImagePathModel> addfiles;
            switch (obj)
            {
                case "ref":
                    // Order 0 marks the new items as references. A null result means nothing is
                    // added and the copy step is skipped.
                    addfiles = InsertImage(originFiles, GetDatas(filelist, 0), 0);
                    if (addfiles == null)
                        return;

                    bool isSelected = false;
                    if (RefImages.Count == 0)
                    {
                        isSelected = true;
                    }
                    addfiles.ForEach(element =>
                    {
                        RefImages.Add(element);
                    });

                    if (RefImages.Count > 0 && isSelected)
                    {
                        if (SelectedRefImage == null)
                        {
                            SelectedRefImage = RefImages[0];
                        }
                    }

                    RefImageCount = RefImages.Count;
                    break;

                case "target":
                    addfiles = InsertImage(originFiles, GetDatas(filelist, 1), 1);
                    if (addfiles == null)
                        return;

                    bool isSelected2 = false;
                    if (TargetImages.Count == 0)
                    {
                        isSelected2 = true;
                    }
                    addfiles.ForEach(element =>
                    {
                        TargetImages.Add(element);
                    });

                    if (TargetImages.Count > 0 && isSelected2)
                    {
                        if (SelectedTargetImage == null)
                        {
                            SelectedTargetImage = TargetImages[0];
                        }
                    }

                    TargetImageCount = TargetImages.Count;
                    break;
            }


            // RefImageCount == 1 이고 TargetImageCount > 1 일때 정상으로 만들어줌
            if (RefImageCount == 1 && TargetImageCount > 1)
            {
                // Dialog 399 is asked before anything is written. Any answer other than true
                // leaves the lists uneven and OK disabled.
                bool? result = DialogHelper.Instance.ShowOkCancelDialog(399);
                if (result == true)
                {
                    _copyList.Clear();
                    var originName = Path.GetFileNameWithoutExtension(RefImages[0].FileName);
                    var firstPath = RefImages[0].OriginPath;
                    var directoryPath = Path.GetDirectoryName(firstPath);

                    int count = TargetImageCount - RefImageCount;
                    var existCheck = false;
                    int existCount = 0;

                    for (int i = 0; i < count; i++)
                    {
                        var originPath = string.Format("{0}\\{1}_({2}){3}", directoryPath, originName, i + 1, Path.GetExtension(firstPath));

                        if (TargetImages.Any(element => element.OriginPath == originPath) || (File.Exists(originPath) && !File.ReadAllBytes(originPath).SequenceEqual(File.ReadAllBytes(firstPath))))
                        {
                            existCount++;
                            existCheck = true;
                            continue;
                        }

                        _copyList.Add(originPath);
                    }

                    if (existCheck)
                    {
                        DialogHelper.Instance.ShowWarning(-1, String.Format(LocalizationLib.GetLocalizaionString("String2259"), existCount));
                        _copyList.Clear();
                    }

                    _copyList.ForEach(element =>
                    {
                        File.Copy(firstPath, element, true);

                        RefImages.Add(new ImagePathModel()
                        {
                            Num = ++RefImageCount,
                            FileName = Path.GetFileName(element),
                            OriginPath = element,
                            OrderInGroup = (int)0
                        });
                    });
                }
            }

            if (RefImageCount != 0 && TargetImageCount != 0 && RefImageCount == TargetImageCount)
            {
                IsEnabledOk = true;
            }
            else
            {
                IsEnabledOk = false;
            }
        }

        /// <summary>
        /// Loads both lists from one multi-select pick. The image service splits the picked paths
        /// into groups whose items carry OrderInGroup 0 or 1, and each item is routed to RefImages
        /// or TargetImages by that value.
        /// </summary>
        private void OnLoadOnGoCommand()
        {
            try
            {
                OpenFileDialog filePick = new OpenFileDialog();
                filePick.DefaultExt = ".jpg";
                filePick.Multiselect = true;
                filePick.Filter = ImageService.IMAGE_DIALOG_FILTER;

                if (filePick.ShowDialog() == false)
                    return;

                if (filePick.FileNames.Count() == 0)
                    return;

                var tempFiles = filePick.FileNames.ToList();

                var f = 0;
                // The grouping size passed is 2. The out value f is reported in a warning next to
                // the number of picked files whenever it is above zero; the load still continues.
                var files = _imageService.MultiImageCheckAndReturn(tempFiles, 2, out f);

                if (f > 0)
                {
                    DialogHelper.Instance.ShowWarning(-1, String.Format(LocalizationLib.GetLocalizaionString("String2199"), tempFiles.Count, f));
                }

                // New paths and every already listed path are combined so that all of them go
                // through one CheckImageFiles pass.
                var temp = new List<string>();
                files.ForEach(element =>
                {
                    element.ForEach(item =>
                    {
                        temp.Add(item.OriginPath);
                    });
                });

                for (int i = 0; i < RefImages.Count; i++)
                {
                    temp.Add(RefImages[i].OriginPath);
                }

                for (int i = 0; i < TargetImages.Count; i++)
                {
                    temp.Add(TargetImages[i].OriginPath);
                }

                // The checked list only gates the load: null aborts it, and otherwise the grouped
                // items from the service are added unchanged.
                var updateImages = CheckImageFiles(temp);
                if (updateImages == null)
                    return;

                files.ForEach(element =>
                {
                    element.ForEach(item =>
                    {
                        // Items with any OrderInGroup other than 0 or 1 are dropped.
                        if (item.OrderInGroup == (int)0)
                        {
                            RefImages.Add(item);
                        }
                        else if (item.OrderInGroup == (int)1)
                        {
                            TargetImages.Add(item);
                        }
                    });
                });

                RefImageCount = RefImages.Count;
                TargetImageCount = TargetImages.Count;

                if(RefImages.Count > 0 && SelectedRefImage == null)
                {
                    SelectedRefImage = RefImages[0];
                }

                if (TargetImages.Count > 0 && SelectedTargetImage == null)
                {
                    SelectedTargetImage = TargetImages[0];
                }

                if (RefImageCount != 0 && TargetImageCount != 0 && RefImageCount == TargetImageCount)
                {
                    IsEnabledOk = true;
                }
                else
                {
                    IsEnabledOk = false;
                }
            }

            catch (Exception es)
            {
                Console.WriteLine(es.Message);
            }
        }

        /// <summary>
        /// Runs when the pairing checkbox changes. Turning it on makes the target selection follow
        /// the current reference selection at once; turning it off changes nothing.
        /// </summary>
        private void OnCheckedViewPairCommand()
        {
            if (!ViewPair)
                return;

            OnChangedSelectImageCommand("ref");
        }

        /// <summary>
        /// Resets the dialog: empties both lists, turns pairing off, zeroes the counts and disables
        /// OK. Selections, the loaders and _copyList are left as they are.
        /// </summary>
        public void Clear()
        {
            RefImages.Clear();
            TargetImages.Clear();

            ViewPair = false;
            RefImageCount = 0;
            TargetImageCount = 0;
            IsEnabledOk = false;
        }

        //private function check exist items and selected
        private List<ImagePathModel> InsertImage(List<ImagePathModel> origin, List<ImagePathModel> selectedFiles, int orderInGroup)
        {
            // Returns the items to append for one list, or null when the user declines the overlap
            // prompt, nothing is left to add, or an exception occurs.
            try
            {
                var originPathFiles = new List<string>();
                foreach (var file in origin)
                {
                    originPathFiles.Add(file.OriginPath);
                }

                var selectedPathFiles = new List<string>();
                foreach (var file in selectedFiles)
                {
                    selectedPathFiles.Add(file.OriginPath);
                }

                // The image service compares the new paths with the already listed ones; the
                // returned entries are treated as overlaps.
                var existFiles = _imageService.GetExistFiles(originPathFiles, selectedPathFiles);

                var existCount = existFiles.Count;
                if (existCount > 0)
                {
                    // The overlap count is shown in the ExistCheck prompt, and an answer of false
                    // cancels the whole batch.
                    var result = DialogHelper.Instance.ShowOkCancelDialog(DialogNum.ExistCheck, existCount.ToString());
                    if (result == false)
                        return null;
                }

                // Confirming skips the overlaps instead of replacing them. For each overlap, the
                // first selected item with the same file name (ignoring folders) is removed from
                // the selection.
                foreach (var existItem in existFiles)
                {
                    var matchedItem = selectedFiles.FirstOrDefault(s => Path.GetFileName(s.OriginPath).Equals(Path.GetFileName(existItem)));

                    if (matchedItem != null)
                    {
                        selectedFiles.Remove(matchedItem);
                    }
                }

                var temp = new List<ImagePathModel>();
                // An empty selection, for example when every file overlapped, falls through to the
                // null return.
                if (selectedFiles.Count > 0)
                {
                    for (int i = 0; i < selectedFiles.Count; i++)
                    {
                        var fullPath = selectedFiles[i].OriginPath;
                        // Files missing on disk are skipped. Num is i + 1 from the selection
                        // position, so numbering restarts at 1 for each batch and skipped files
                        // leave gaps.
                        if (!File.Exists(fullPath))
                            continue;

                        ImagePathModel item = new ImagePathModel()
                        {
                            Num = i + 1,
                            FileName = Path.GetFileName(fullPath),
                            OriginPath = fullPath,
                            OrderInGroup = orderInGroup
                        };

                        temp.Add(item);
                    }

                    return temp;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Checks and expands a path list in place and returns the same list, or null after a
        /// warning. Folders are moved out and expanded through the image service; entries reported
        /// by CheckExtensionsAll are removed; and any two entries sharing a file name reject the
        /// whole batch.
        /// </summary>
        private List<string> CheckImageFiles(List<string> files)
        {

            var folders = new List<string>();

            var existFolder = false;
            //폴더 체크 및 하위 폴더 파일까지 가져오기 
            for (var i = files.Count - 1; i >= 0; i--)
            {
                var e = files[i];

                try
                {
                    // Reading the attributes fails for a path that cannot be accessed, such as a
                    // missing one. Any such failure stops the walk and the method returns null
                    // after warning String2164.
                    var isFolder = File.GetAttributes(e).HasFlag(FileAttributes.Directory);

                    if (isFolder)
                    {
                        files.RemoveAt(i);
                        folders.Add(e);
                    }
                }
                catch (Exception err)
                {
                    Logger.Error("DropImage Exception Folder Check __ Message is " + err.Message);
                    existFolder = true;
                    break;
                }
            }

            if (existFolder)
            {
                DialogHelper.Instance.ShowWarning((int)DialogCode.String2164);
                return null;
            }
            else
            {
                //여기서 이미지인지 체크 확장자 체크

                //추출된 이미지들 리스트 
                var extractImages = _imageService.CheckExtensionsAll(files);

                var tempExtractTotalImageCount = extractImages.Count;

                //찾아낸 이미지들 리스트에서 삭제
                extractImages.ForEach(element =>
                {
                    // Removes the first exact match for each extracted entry.
                    files.Remove(files.FirstOrDefault(item => item == element));
                });

                //폴더 하위 까지 조회해서 이미지 추출
                foreach (var folder in folders)
                {
                    // The running count is passed by ref so the service can add to it for each
                    // folder, and found files are appended to the same list.
                    _imageService.GetAllFilesFromSubFolder(folder, files, ref tempExtractTotalImageCount);
                }

                // Names are compared without folders: a\x.png and b\x.png give 2 entries but 1
                // distinct name, so warning String2225 is shown and null is returned.
                if (files.Count() != files.DistinctBy(f => Path.GetFileName(f)).Count())
                {
                    DialogHelper.Instance.ShowWarning((int)DialogCode.String2225);
                    return null;
                }
            }

            return files;
        }

        /// <summary>
        /// Turns a drop into items for one list. Drops without file data return null, and the
        /// dropped paths are sorted by full path, so list order, and with it pairing, follows path
        /// order rather than drop order.
        /// </summary>
        private List<ImagePathModel> GetDrops(DragEventArgs e, int order)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return null;

            List<string> files = null;
            try
            {
                // A failure reading the dropped data is logged and treated as no drop.
                files = new List<string>(((string[])e.Data.GetData(DataFormats.FileDrop)).OrderBy(file => file));
            }
            catch (Exception err)
            {
                Logger.Error("DropImage Exception File Check __ Message is " + err.Message);
                return null;
            }

            files = CheckImageFiles(files);

            List<ImagePathModel> returnValue = null;

            returnValue = _imageService.GetPathModelsFromString(files, order);

            return returnValue;
        }

        /// <summary>
        /// Same as GetDrops for paths that come from a picker. The caller's list is changed in
        /// place by CheckImageFiles.
        /// </summary>
        private List<ImagePathModel> GetDatas(List<string> files, int order)
        {
            files = CheckImageFiles(files);

            List<ImagePathModel> returnValue = null;

            returnValue = _imageService.GetPathModelsFromString(files, order);

            return returnValue;
        }

        /// <summary>
        /// Delete removes the selected rows of the last-focused grid and is marked handled so the
        /// key goes no further; other keys pass through untouched.
        /// </summary>
        private void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete:
                    if (_focusType == null)
                        return;

                    OnRemoveImageCommand(_focusType);
                    e.Handled = true;
                    break;
            }
        }
    }
}
