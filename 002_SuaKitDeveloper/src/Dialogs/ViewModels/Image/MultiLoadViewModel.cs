/*
 * Backs a dialog that loads images into several parallel channel groups and returns them as rows
 * that pair the image at each index across every group. Images arrive by file dialog, folder
 * dialog, drag and drop, or a one-shot multi-select. Each set of paths passes CheckImageFiles, the
 * image service builds path models off the UI thread, and InsertImage merges them into a group.
 * After each change, CheckImages recomputes IsEnabledOk from each group's ImageCount, which
 * UpdateListSource keeps in step with ImageList. SetChannelList must run first, since it creates
 * the groups and supplies the service and group count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

using Microsoft.Win32;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using DalmeDor.Extensions;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.ImageService;

namespace CyteVel.Dialogs.ViewModels.Image
{
    public class MultiLoadViewModel : BaseViewModel
    {
        /// <summary>
        /// Recomputed by CheckImages after every add, remove, drop or one-shot load, and reset to
        /// false by Clear.
        /// </summary>
        private bool _isEnabledOk;
        public bool IsEnabledOk
        {
            get { return this._isEnabledOk; }
            set
            {
                this._isEnabledOk = value;
                RaisePropertyChanged("IsEnabledOk");
            }
        }

        private ObservableCollection<MultiImageUnitModel> _imageGroupList;
        public ObservableCollection<MultiImageUnitModel> ImageGroupList
        {
            get { return this._imageGroupList; }
            set
            {
                this._imageGroupList = value;
                RaisePropertyChanged("ImageGroupList");
            }
        }

        private bool _showErrMsg;
        public bool ShowErrMsg
        {
            get { return _showErrMsg; }
            set
            {
                _showErrMsg = value;
                RaisePropertyChanged("ShowErrMsg");
            }
        }

        /// <summary>
        /// When true, selecting an image in one group selects the image at the same index in every
        /// group that has one. Clear turns it off.
        /// </summary>
        private bool _viewPair;
        public bool ViewPair
        {
            get { return _viewPair; }
            set
            {
                _viewPair = value;
                RaisePropertyChanged("ViewPair");
            }
        }

        private bool _isProcessing;
        public bool IsProcessing
        {
            get { return _isProcessing; }
            set
            {
                _isProcessing = value;
                RaisePropertyChanged("IsProcessing");
            }
        }

        /// <summary>
        /// Taken from the view when it loads, and handed to every AsyncImageLoader that
        /// InitAsyncImageLoader creates.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher;

        public System.Windows.Threading.Dispatcher Dispatcher
        {
            get { return _dispatcher; }
            set { _dispatcher = value; RaisePropertyChanged("Dispatcher"); }
        }


        #region Commands
        public ICommand GotFocusCommand { get; set; }
        public ICommand ViewPairCommand { get; set; }
        public ICommand LoadOneGoCommand { get; set; }

        public ICommand AddImageCommand { get; set; }
        public ICommand AddImageFromFolderCommand { get; set; }

        public ICommand RemoveImageCommand { get; set; }
        public ICommand ChangedSelectImageCommand { get; set; }
        public ICommand DropImageCommand { get; set; }

        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand ItemsControlLoadedCommand { get; set; }

        public RelayCommand<System.Windows.RoutedEventArgs> LoadedViewCommand { get; private set; }
        public RelayCommand<System.Windows.Input.KeyEventArgs> PreviewKeyDownCommand { get; private set; }

        #endregion

        /// <summary>
        /// _channelItemsControl keeps the first ItemsControl reported as loaded and is used to find
        /// each group's DataGrid. _selectedImageDataGrid is the last DataGrid that got focus and is
        /// the target of SelectAll and the Delete key.
        /// </summary>
        private ItemsControl _channelItemsControl = null;
        private DataGrid _selectedImageDataGrid = null;

        public MultiLoadViewModel() 
        {
            InitData();
            InitCommand();
        }

        private void InitData()
        {
            ImageGroupList = new ObservableCollection<MultiImageUnitModel>();
        }

        private void InitCommand()
        {
            ViewPairCommand = new RelayCommand(OnViewPairCommand);
            LoadOneGoCommand = new RelayCommand(OnLoadOneGoCommand);
            AddImageCommand = new RelayCommand<object>(OnAddImageCommand);
            AddImageFromFolderCommand = new RelayCommand<object>(OnAddImageFromFolderCommand);
            RemoveImageCommand = new RelayCommand<object>(OnRemoveImageCommand);
            ChangedSelectImageCommand = new RelayCommand<object>(OnChangedSelectImageCommand);
            DropImageCommand = new RelayCommand<DragEventArgs>(OnDropImageCommand);

            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            ItemsControlLoadedCommand = new RelayCommand<object>(OnItemsControlLoadedCommand);

            GotFocusCommand = new RelayCommand<object>(OnGotFocusCommand);

            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown);
        }

        /// <summary>
        /// Gives every group a new loader bound to the Dispatcher as it is at this moment, so the
        /// view's Dispatcher and the groups from SetChannelList should already exist.
        /// </summary>
        public void InitAsyncImageLoader()
        {
            if (ImageGroupList == null) return;

            foreach (var imageGroup in ImageGroupList)
            {
                imageGroup.AsyncImageLoader = new AsyncImageLoader() { Dispatcher = Dispatcher };
            }

        }

        public void SelectAll()
        {
            if (this._selectedImageDataGrid != null)
            {
                this._selectedImageDataGrid.SelectAll();
            }
        }

        /// <summary>
        /// Only an object whose exact type is DataGrid is recorded. A subclass or null leaves the
        /// previously focused grid in place.
        /// </summary>
        private void OnGotFocusCommand(object datagrid)
        {
            if (datagrid != null && datagrid.GetType() == typeof(DataGrid))
            {
                this._selectedImageDataGrid = datagrid as DataGrid;
            }
        }

        private void OnLoadedView(System.Windows.RoutedEventArgs e)
        {
            Dispatcher = (e.OriginalSource as FrameworkElement).Dispatcher;
        }

        /// <summary>
        /// Group 0's ImageCount is the reference: it must be nonzero, and every group must match
        /// it. For example, counts 3,3,3 pass, while 3,3,2 or 0,0,0 fail. Counts come from
        /// ImageCount rather than ImageList, so they reflect the last UpdateListSource or Clear.
        /// </summary>
        private bool CheckImages()
        {
            int defaultCount = ImageGroupList[0].ImageCount;

            if (defaultCount == 0)
                return false;
            else
            {
                foreach (var channel in ImageGroupList)
                {
                    if (channel.ImageCount == 0 || channel.ImageCount != defaultCount)
                        return false;
                }

                return true;
            }

        }

        /// <summary>
        /// Keeps only the first control reported, so later Loaded events do not replace it.
        /// </summary>
        private void OnItemsControlLoadedCommand(object control)
        {
            if (this._channelItemsControl == null)
            {
                this._channelItemsControl = control as ItemsControl;
            }
        }

        private void OnCancel()
        {
            // Flag false with the MultiLoad order is sent here, and Flag true is sent after a
            // successful OK.
            Messenger.Default.Send<ProjectMessage>(new ProjectMessage() { Flag = false, Order = Order.MultiLoad });
        }

        /// <summary>
        /// ReturnData turns the groups into rows, and the rows are checked on a worker thread while
        /// the main window shows a wait cursor and IsProcessing is true.
        /// </summary>
        private async void OnOk()
        {
            List<List<ImagePathModel>> tempImages = ReturnData();
            if (tempImages == null)
                return;

            // 루프 밖에서 선언하여 캡처 문제 해결
            bool isFindInvalidImg = false;

            // 이미지 유효성 검사를 위한 비동기 작업 시작
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            IsProcessing = true;
            // 이미지 유효성 검사를 백그라운드에서 실행
            await Task.Run(() =>
            {

                // Each row is checked on its own: its first image sets the reference width, height
                // and channel count, and every later image in that row must match all three. For
                // example, a row holding a 512x512 one-channel image and a 512x512 three-channel
                // image stops the scan with the flag set.
                foreach (var tmpImages in tempImages)
                {
                    int defaultWidth = 0, defaultHeight = 0, defaultChannels = 0;

                    foreach (var img in tmpImages)
                    {
                        // 이미지 로드 및 유효성 검사
                        var image = OpenCVHelper.ImReadW(img.OriginPath, OpenCvSharp.ImreadModes.Unchanged);

                        // All three being zero is the sign that this row's reference has not been
                        // taken yet.
                        if (defaultWidth == 0 && defaultHeight == 0 && defaultChannels == 0)
                        {
                            // 첫 번째 이미지에서 기본 값 설정
                            defaultWidth = image.Width;
                            defaultHeight = image.Height;
                            defaultChannels = image.Channels();
                            // Each Mat is released as soon as its size is read, so only one
                            // decoded image is held at a time.
                            image.Dispose();
                        }
                        else
                        {
                            // 이미지 크기 비교
                            int width = image.Width;
                            int height = image.Height;
                            int channels = image.Channels();
                            image.Dispose();

                            if (width != defaultWidth || height != defaultHeight ||
                                channels != defaultChannels)
                            {
                                // 크기가 다르면 경고 발생
                                isFindInvalidImg = true;
                                break;  // 중첩 루프에서 탈출
                            }
                        }
                    }

                    // 외부 루프 탈출
                    if (isFindInvalidImg)
                    {
                        break;
                    }
                }
            });

            // 검사 결과가 있으면 처리
            IsProcessing = false;
            Application.Current.MainWindow.Cursor = Cursors.Arrow;

            // The flag is read only after the await, once the worker has finished writing it.
            if (isFindInvalidImg)
            {
                // A failed check keeps the dialog and its images as they are, and no message is
                // sent.
                DialogHelper.Instance.ShowWarning(2128);
                return;
            }

            // After confirmation, release the image loader's task 
            foreach(var item in ImageGroupList)
            {
                // The ?. calls skip groups whose loader was never created by InitAsyncImageLoader.
                item.AsyncImageLoader?.TryCancelTasks();

                item.AsyncImageLoader?.ClearTasks();

            }

            // 검사가 완료되면 메시지 전송
            Messenger.Default.Send<ProjectMessage>(new ProjectMessage() { Flag = true, Order = Order.MultiLoad });

        }

        /// <summary>
        /// Dropped paths are sorted by path string before filtering. A drop without a file list is
        /// ignored, and a failed read of the list is logged.
        /// </summary>
        private async void OnDropImageCommand(DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) return;

            List<string> files = null;
            try
            {
                files = new List<string>(((string[])e.Data.GetData(DataFormats.FileDrop)).OrderBy(file => file));
            }
            catch (Exception ex)
            {
                Logger.Error("DropImage Exception File Check __ Message is " + ex.Message);
                return;
            }

            // CheckImageFiles expands folders, drops unsupported extensions, and may return null
            // after showing a warning.
            files = CheckImageFiles(files);

            List<ImagePathModel> tempResult = null;
            // tempResult is read only after the await, once the worker has filled it.
            await Task.Run(() => { tempResult = this._imageService.GetPathModelsFromString(files, this._groupCount); });

            try
            {
                // The target group depends on what was hit. A TextBlock or Border in an image row
                // carries an ImagePathModel whose OrderInGroup is the group index, while any other
                // element is expected to carry the MultiImageUnitModel itself. Failures here are
                // logged, not shown.
                if (e.OriginalSource.GetType() == typeof(TextBlock))
                {
                    ImagePathModel channel = (e.OriginalSource as TextBlock).DataContext as ImagePathModel;
                    int groupCh = channel.OrderInGroup;

                    InsertImage(ImageGroupList[groupCh], tempResult, groupCh);
                    IsEnabledOk = CheckImages();
                }
                else if (e.OriginalSource.GetType() == typeof(Border))
                {
                    ImagePathModel channel = (e.OriginalSource as Border).DataContext as ImagePathModel;
                    int groupCh = channel.OrderInGroup;

                    InsertImage(ImageGroupList[groupCh], tempResult, groupCh);
                    IsEnabledOk = CheckImages();
                }
                else
                {
                    MultiImageUnitModel channel = (e.OriginalSource as FrameworkElement).DataContext as MultiImageUnitModel;
                    InsertImage(channel, tempResult, ImageGroupList.IndexOf(channel));
                    IsEnabledOk = CheckImages();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("MultiLoadViewModel drag and drop type error __ message " + ex.Message);
            }


        }

        /// <summary>
        /// With ViewPair on, the index of the selected image in the given group is applied to every
        /// group. A group with fewer items is skipped, so index 4 leaves a 3-image group unchanged.
        /// </summary>
        private void OnChangedSelectImageCommand(object param)
        {
            if (!ViewPair) return;

            MultiImageUnitModel channel = param as MultiImageUnitModel;
            if (channel == null || channel.SelectedImage == null)
                return;

            int num = channel.ImageList.IndexOf(channel.SelectedImage);

            foreach (var imageChannel in ImageGroupList)
            {
                if (imageChannel.ImageList.Count - 1 < num)
                    continue;

                imageChannel.SelectedImage = imageChannel.ImageList[num];

                // Show the selected image

                ContentPresenter content = _channelItemsControl.ItemContainerGenerator.ContainerFromItem(imageChannel) as ContentPresenter;
                DataTemplate template = content.ContentTemplate;
                DataGrid dataGrid = template.FindName("imageDataGrid", content) as DataGrid;

                dataGrid.ScrollIntoView(dataGrid.SelectedItem);
            }
        }

        /// <summary>
        /// Removes every selected row of the given grid from that grid's group. Nothing happens
        /// when the group has no selected image.
        /// </summary>
        private void OnRemoveImageCommand(object param)
        {
            DataGrid datagrid = param as DataGrid;
            if (datagrid == null) return;

            MultiImageUnitModel channel = datagrid.DataContext as MultiImageUnitModel;
            if (channel.SelectedImage == null)
                return;

            ShowErrMsg = false;

            // The selection is copied first, so removing items does not alter the collection being
            // enumerated.
            ImagePathModel[] items = datagrid.SelectedItems.Cast<ImagePathModel>().ToArray();

            foreach (ImagePathModel removingTarget in items)
            {
                channel.ImageList.Remove(removingTarget);
            }

            // ImageList is a plain List, so the view is refreshed by hand and ImageCount is
            // updated before CheckImages reads it.
            UpdateListSource(channel);

            IsEnabledOk = CheckImages();
        }

        /// <summary>
        /// Loads every image found in the folders the user picks into the target group. IsEnabledOk
        /// is recomputed even when nothing was chosen.
        /// </summary>
        private async void OnAddImageFromFolderCommand(object target)
        {
            List<string> files = DialogHelper.Instance.LoadImageFilesFromFolders();
            if (files != null && files.Count > 0)
            {
                files = CheckImageFiles(files);

                List<ImagePathModel> tempResult = null;
                await Task.Run(() => { tempResult = this._imageService.GetPathModelsFromString(files, this._groupCount); });

                MultiImageUnitModel channel = target as MultiImageUnitModel;
                InsertImage(channel, tempResult, ImageGroupList.IndexOf(channel));
            }

            IsEnabledOk = CheckImages();
        }

        /// <summary>
        /// Called when a command is called for the target (untransformed image) 
        /// </summary>
        /// <param name="target"></param>
        private async void OnAddImageCommand(object target)
        {
            // When the action button is pressed, 
            // the file load path is opened 
            List<string> files = DialogHelper.Instance.LoadImageFiles();
            if (files != null && files.Count > 0)
            {
                // Check extensions
                files = CheckImageFiles(files);

                List<ImagePathModel> tempResult = null;
                await Task.Run(() => { tempResult = this._imageService.GetPathModelsFromString(files, this._groupCount); });

                MultiImageUnitModel channel = target as MultiImageUnitModel;

                // IndexOf gives the group's position, which InsertImage stores as OrderInGroup on
                // each new item.
                InsertImage(channel, tempResult, ImageGroupList.IndexOf(channel));
            }

            IsEnabledOk = CheckImages();
        }

        /// <summary>
        /// Empties every group but keeps the groups themselves, so the channel layout from
        /// SetChannelList remains. Counts, selections, ViewPair and IsEnabledOk are reset.
        /// </summary>
        public void Clear()
        {
            foreach (var item in ImageGroupList)
            {
                item.ImageCount = 0;
                item.ImageList.Clear();

                if (item.ImageListSource != null)
                {
                    if (item.ImageListSource.View != null)
                    {
                        item.ImageListSource.View.Refresh();
                    }
                }

                item.SelectedImage = null;
            }

            ViewPair = false;
            IsEnabledOk = false;
        }

        // When you want to import Image files with one push.
        private void OnLoadOneGoCommand()
        {

            try
            {
                // Configure open file dialog box
                OpenFileDialog dialog = new OpenFileDialog();

                dialog.DefaultExt = ".jpg";
                dialog.Multiselect = true;
                dialog.Filter = ImageService.IMAGE_DIALOG_FILTER;

                // Show open file dialog box
                bool? result = dialog.ShowDialog();

                // Process open file dialog box results
                if (result == false) return;

                // Open document
                if (dialog.FileNames.Count() == 0) return;

                List<string> tmp = dialog.FileNames.ToList();
                int countInvalid = 0;

                // The image service sorts the chosen files into one list per group and counts the
                // files it rejects. The warning reports the number chosen and the number rejected.
                List<List<ImagePathModel>> files = _imageService.MultiImageCheckAndReturn(tmp, _groupCount, out countInvalid);

                if (countInvalid > 0)
                {
                    DialogHelper.Instance.ShowWarning(-1, string.Format(
                                                   TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2199"),
                                                   tmp.Count, countInvalid));
                }

                // New paths and every path already loaded are checked together, so a file name
                // repeated across new and existing images makes CheckImageFiles return null and
                // nothing is added.
                List<string> temp = new List<string>();

                files.ForEach(element =>
                {
                    element.ForEach(item =>
                    {
                        temp.Add(item.OriginPath);
                    });
                });

                for (int groupIdx = 0; groupIdx < _groupCount; groupIdx++)
                {
                    for (int imageIdx = 0; imageIdx < ImageGroupList[groupIdx].ImageList.Count; imageIdx++)
                    {
                        temp.Add(ImageGroupList[groupIdx].ImageList[imageIdx].OriginPath);
                    }
                }

                List<string> filterd = CheckImageFiles(temp);

                if (filterd != null)
                {
                    files.ForEach(element =>
                    {
                        element.ForEach(item =>
                        {
                            temp.Add(item.OriginPath);
                            // Each item goes to the group named by its own OrderInGroup, and a
                            // group with no selection gets its first image selected.
                            ImageGroupList[item.OrderInGroup].ImageList.Add(item);

                            if (ImageGroupList[item.OrderInGroup].SelectedImage == null
                                    && ImageGroupList[item.OrderInGroup].ImageList.Count > 0)
                            {
                                ImageGroupList[item.OrderInGroup].SelectedImage = ImageGroupList[item.OrderInGroup].ImageList[0];
                            }
                        });

                    });

                    // Refreshing every group also updates the ImageCount values that CheckImages
                    // reads below.
                    foreach (MultiImageUnitModel channel in ImageGroupList)
                    {
                        UpdateListSource(channel);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is only written to the console, and IsEnabledOk is still recomputed
                // afterwards.
                Console.WriteLine(e.Message);
            }

            IsEnabledOk = CheckImages();
        }

        private void OnViewPairCommand()
        {
            if (!ViewPair) return;

            // Group 0's current selection becomes the selection in every group.
            OnChangedSelectImageCommand(ImageGroupList[0]);
        }

        /// <summary>
        /// Splits the input into directories and files, removes unsupported extensions, adds the
        /// files found under each directory, and rejects the whole set when two paths share a file
        /// name. The input list itself is modified and returned, and null means a warning has
        /// already been shown.
        /// </summary>
        private List<string> CheckImageFiles(List<string> files)
        {
            List<string> dirs = new List<string>();

            bool isValidCheck = false; // is valid check.
            // Walking backwards lets RemoveAt drop directories without shifting indices still to
            // be visited. A path whose attributes cannot be read stops the scan, and the method
            // then returns null after a warning.
            for (int e = files.Count - 1; e >= 0; e--)
            {
                string now = files[e];
                try
                {
                    bool isDir = File.GetAttributes(now).HasFlag(FileAttributes.Directory);
                    if (isDir == true)
                    {
                        files.RemoveAt(e);
                        dirs.Add(now);
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("DropImage Exception Folder Check __ Message is " + ex.Message);
                    isValidCheck = true;
                    break;
                }
            }

            if (isValidCheck)
            {
                DialogHelper.Instance.ShowWarning(-1, TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2164"));
                return null;
            }

            // CheckExtensionsAll returns the paths to exclude, and each one is removed once by
            // value.
            List<string> exceptedFiles = this._imageService.CheckExtensionsAll(files);
            int countExcepted = exceptedFiles.Count;

            exceptedFiles.ForEach(element => 
                { 
                    files.Remove( 
                        files.FirstOrDefault(item => item == element));
                });


            // Files under each directory are appended to the same list after the extension
            // filtering above.
            foreach (string dir in dirs)
            {
                // For Fuction _imageService.GetAllFilesFromSubFolder(...)
                _imageService.GetAllFilesFromSubFolder(dir, files, ref countExcepted);
            }

            // 확장자 검증을 완료한 경로에 대한 파일명 중복 확인
            if (files.Count() != files.DistinctBy(f => Path.GetFileName(f)).Count())
            {
                DialogHelper.Instance.ShowWarning(-1, TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2225"));
                return null;
            }

            return files;
        }

        /// <summary>
        /// Creates the CollectionViewSource on first use and binds it to ImageList once. Later
        /// calls only refresh the view and copy the list's count into ImageCount.
        /// </summary>
        private void UpdateListSource(MultiImageUnitModel channel)
        {
            if (channel.ImageListSource == null)
            {
                channel.ImageListSource = new CollectionViewSource();
            }

            if (channel.ImageListSource.Source == null)
            {
                channel.ImageListSource.Source = channel.ImageList;
            }

            channel.ImageListSource.View.Refresh();
            channel.ImageCount = channel.ImageList == null ? 0 : channel.ImageList.Count;
        }

        /// <summary>
        /// Paths already present in any group are found by the image service. If there are any, the
        /// user may cancel the whole insert; otherwise, new entries sharing a file name with an
        /// existing one are dropped before the rest are added with orderInGroup.
        /// </summary>
        private void InsertImage(MultiImageUnitModel channel, List<ImagePathModel> selectedFiles, int orderInGroup)
        {
            try
            {

                List<string> existFiles = new List<string>();


                foreach (MultiImageUnitModel item in ImageGroupList)
                {
                    foreach (ImagePathModel single in item.ImageList)
                    {
                        existFiles.Add(single.OriginPath);
                    }
                }

                List<string> internalFiles = new List<string>();

                foreach(ImagePathModel path in selectedFiles)
                {
                    internalFiles.Add(path.OriginPath);
                }
                
                List<string> inter = this._imageService.GetExistFiles(existFiles, internalFiles);
                int existingCount = inter.Count;

                if (existingCount > 0)
                {
                    bool? dialogResult = DialogHelper.Instance.ShowOkCancelDialog(DialogNum.ExistCheck, existingCount.ToString());
                    // Only an explicit false cancels, and any other result continues with the
                    // duplicates removed.
                    if (dialogResult == false)
                    {
                        return;
                    }
                }

                foreach (var existItem in inter)
                {
                    // Matching is by file name only, and at most one new entry is dropped per
                    // existing path.
                    ImagePathModel temp = selectedFiles.FirstOrDefault(s => Path.GetFileName(s.OriginPath).Equals(Path.GetFileName(existItem)));
                    if (temp != null)
                    {
                        selectedFiles.Remove(temp);
                    }
                }


                bool isFirst = false;

                if (channel.ImageList.Count == 0)
                {
                    isFirst = true;
                }

                if (selectedFiles.Count > 0)
                {
                    // Files missing on disk are skipped, and Num comes from the position in
                    // selectedFiles. With three files and the second one missing, the added items
                    // get Num 1 and 3.
                    for (int i = 0; i < selectedFiles.Count; i++)
                    {
                        string path = selectedFiles[i].OriginPath;
                        if (!File.Exists(path))
                            continue;

                        ImagePathModel temp = new ImagePathModel()
                        {
                            Num = i + 1,
                            IsValid = selectedFiles[i].IsValid,
                            FileName = Path.GetFileName(path),
                            OriginPath = path,
                            OrderInGroup = orderInGroup
                        };

                        channel.ImageList.Add(temp);
                    }

                    UpdateListSource(channel);
                }

                // The first image is selected only when the group was empty before this insert.
                if (isFirst && channel.ImageList.Count > 0)
                {
                    if (channel.SelectedImage == null)
                    {
                        channel.SelectedImage = channel.ImageList[0];
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception abandons the rest of the insert and is written to the console.
                Console.WriteLine(ex.ToString());

            }


        }

        private void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Key.Delete 를 눌렀을 때 실행
            switch (e.Key)
            {
                // 삭제 키 처리
                // 실행해야 할 내용은 우선, 선택된 이미지 객체들의 SelectedItems 를 가져온다. 이후, 제거 버튼과 같은 동작을 수행
                // 제거 버튼에서는 _selectedImageDataGrid 를 사용하여 SelectedItems 에 접근하므로, 해당 변수는 변경하면 안된다. 파라미터 값으로 전달
                case (Key.Delete):
                    {
                        OnRemoveImageCommand(this._selectedImageDataGrid);
                        // Marking the key as handled stops further processing of it after the
                        // removal.
                        e.Handled = true;
                        break;
                    }
                default: break;
            }
        }

        /// <summary>
        /// Builds one row per index of group 0, each holding the image at that index from every
        /// group in group order. For example, two groups of three images give three rows of two.
        /// Every group needs at least as many images as group 0.
        /// </summary>
        public List<List<ImagePathModel>> ReturnData()
        {
            List<List<ImagePathModel>> result = new List<List<ImagePathModel>>();

            int loopCnt = ImageGroupList[0].ImageList.Count;
            int baseIdx = 0;
            while (result.Count != loopCnt)
            {
                List<ImagePathModel> tmpList = new List<ImagePathModel>();

                foreach (MultiImageUnitModel multiInput in ImageGroupList)
                {
                    tmpList.Add(multiInput.ImageList[baseIdx]);
                }

                result.Add(tmpList);

                baseIdx++;
            }

            return result;
        }
        #region Tasks

        private int _groupCount = 0;
        /// <summary>
        /// Stores the group count and, unless the list already holds that many groups, appends one
        /// group per channel titled 1ch, 2ch and so on, then keeps the service. When the count
        /// already matches, it returns before the service is stored.
        /// </summary>
        public void SetChannelList(int multiGroupCount, ImageService service)
        {
            this._groupCount = multiGroupCount;

            if (this.ImageGroupList.Count == this._groupCount)
            {
                return;
            }


            for (int i = 0; i < this._groupCount; i++)
            {
                this.ImageGroupList.Add(new MultiImageUnitModel()
                {
                    Title = string.Format("{0}ch", i + 1),
                    ImageList = new List<ImagePathModel>()
                });
            }

            this._imageService = service;
        }

        #endregion

        /// <summary>
        /// Set by SetChannelList and used by every load path to build path models and to check
        /// extensions, folders and existing files.
        /// </summary>
        private ImageService _imageService;
    }
}
