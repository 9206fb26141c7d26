/*
 * Exports a project's images and their annotations into timestamped folder trees under a
 * user-chosen target directory, from a WPF dialog. InitProjectInfo must run before any export: it
 * stores the project, image list and class list, sets the view flags, and records the largest ROI
 * or image size, which later caps the slice size. Each export picks one of three routines by
 * project type. Each routine first lists the directories needed for the ticked options and creates
 * them, then walks the images in parallel on a pool thread. For each image file it copies
 * originals, crops slices, or renders label and mask shapes into PNG masks with OpenCvSharp or
 * into JSON with Json.NET. Failures are collected in a concurrent bag, and one of them is shown as
 * a localized warning.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using TalmeVo.Localization;
using CyteVel.ViewModels.Base;
using CyteVel.Views.PopupWindows.ViewModels;
using CyteVel.Views.PopupWindows.Views;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.Error;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    /// <summary>
    /// View model bound to the export dialog. State set by InitProjectInfo and by the sliced-image
    /// settings window is read later by the export routines, partly on thread-pool threads inside
    /// Parallel.ForEach. So the fields it relies on must be in place before ExportCommand runs.
    /// </summary>
    public class ImageExportDialogViewModel : BaseViewModel
    {
        private ExportImageModel _exportOption;
        /// <summary>
        /// Holds the checkbox flags that choose which outputs are produced. The export routines
        /// read these flags twice: once on the calling thread to decide which folders to create,
        /// and again per image file inside the parallel loop to decide which files to write. The
        /// setter replaces the whole options object and raises one change notification for it.
        /// </summary>
        public ExportImageModel ExportOption
        {
            get => _exportOption;
            set
            {
                _exportOption = value;
                RaisePropertyChanged(nameof(ExportOption));
            }
        }

        /// <summary>
        /// Set only by InitProjectInfo. RunExport and every directory-planning step dereference it,
        /// so it must not be null when the export command fires.
        /// </summary>
        public ProjectInfoModel ProjectInfo { get; set; }
        /// <summary>
        /// Its ClassList supplies the per-class folder names for the image-by-label,
        /// image-by-detect and sliced outputs. These names are used verbatim as directory names.
        /// </summary>
        public ClassInfoModel ClassInfo { get; set; }

        private bool _isClassification;
        /// <summary>
        /// True for Classification and OneClassLearning projects and false for every other project
        /// type, as decided in InitProjectInfo.
        /// </summary>
        public bool IsClassification
        {
            get => _isClassification;
            set
            {
                _isClassification = value;
                RaisePropertyChanged(nameof(IsClassification));
            }
        }

        private bool _isOneClass;
        /// <summary>
        /// Set true only for OneClassLearning and false only for Classification. For other project
        /// types InitProjectInfo leaves it at its previous value.
        /// </summary>
        public bool IsOneClass
        {
            get => _isOneClass;
            set
            {
                _isOneClass = value;
                RaisePropertyChanged(nameof(IsOneClass));
            }
        }

        private bool _isShowPixelWise;
        /// <summary>
        /// Becomes true only when a Classification project has exactly one image per group. Nothing
        /// in this class sets it back to false.
        /// </summary>
        public bool IsShowPixelWise
        {
            get => _isShowPixelWise;
            set
            {
                _isShowPixelWise = value;
                RaisePropertyChanged(nameof(IsShowPixelWise));
            }
        }

        private string _targetPath;
        /// <summary>
        /// Root folder under which every timestamped export tree is built. It starts as a default
        /// folder created in InitData and is replaced by OnBrowse. OnExportCommand refuses to run
        /// when it is null or empty.
        /// </summary>
        public string TargetPath
        {
            get => _targetPath;
            set
            {
                _targetPath = value;
                RaisePropertyChanged(nameof(TargetPath));
            }
        }

        /// <summary>
        /// Each ImageModel is one group of one or more image files plus its labels, masks and class
        /// choices. The export routines process the entries concurrently, and the files inside each
        /// entry in order.
        /// </summary>
        public List<ImageModel> ImageList { get; set; }

        private bool _isRun = false;
        /// <summary>
        /// True from just before the export routine is awaited until just after it completes, so
        /// the view can reflect that an export is running.
        /// </summary>
        public bool IsRun
        {
            get => _isRun;
            set
            {
                _isRun = value;
                RaisePropertyChanged(nameof(IsRun));
            }
        }

        private string _processMsg;
        /// <summary>
        /// Status text shown while exporting; it is set once to a fixed message when an export
        /// starts.
        /// </summary>
        public string ProcessMsg
        {
            get => _processMsg;
            set
            {
                _processMsg = value;
                RaisePropertyChanged(nameof(ProcessMsg));
            }
        }

        private bool _isSliced;
        /// <summary>
        /// True only for Segmentation projects with single-image input. InitProjectInfo recomputes
        /// it on every call.
        /// </summary>
        public bool IsSliced
        {
            get => _isSliced;
            set
            {
                _isSliced = value;
                RaisePropertyChanged(nameof(IsSliced));
            }
        }

        /// <summary>
        /// Bound to the dialog's export button. It runs OnExportCommand, which validates the
        /// options and then awaits RunExport.
        /// </summary>
        public ICommand ExportCommand { get; set; }

        public ICommand CloseCommand { get; set; }

        public ICommand BrowseCommand { get; set; }

        /// <summary>
        /// Fires when the sliced-images checkbox changes. The companion command below opens the
        /// same slice-size window unconditionally.
        /// </summary>
        public ICommand CheckedSlicedImagesCommand { get; set; }
        public ICommand OpenSlicedDetailCommand { get; set; }

        /// <summary>
        /// Folder names for pixelwise label output. They are used when creating the classification
        /// folders and again in HelperGetDstPathAndLabelShapeList, so both places must keep the
        /// same spelling.
        /// </summary>
        private readonly string _pixelwiseLabeled = "Pixelwise_Labeled";
        private readonly string _pixelwiseUnlabeled = "Pixelwise_Unlabeled";
        /// <summary>
        /// Largest ROI (or full image) width and height across ImageList. It is zero until
        /// InitProjectInfo runs. It is handed to the slice settings window and caps the crop size
        /// in the segmentation export, where zero means no cap.
        /// </summary>
        private Size _networkSize = new Size();
        /// <summary>
        /// Requested slice size in pixels, 128×128 until the settings window returns a confirmed
        /// value. The segmentation export clamps it to _networkSize before cropping.
        /// </summary>
        private int _cropWidth = 128;
        private int _cropHeight = 128;

        /// <summary>
        /// Sets the default target folder first, then wires the commands. Project data arrives
        /// later through InitProjectInfo.
        /// </summary>
        public ImageExportDialogViewModel()
        {
            InitData();
            InitCommand();
        }

        /// <summary>
        /// Gives the dialog a usable default destination. The folder is created up front so that
        /// the browse dialog can open in it and an export without browsing has an existing root.
        /// </summary>
        private void InitData()
        {
            ExportOption = new ExportImageModel();
            // Environment.SpecialFolder.Personal resolves to the user's Documents folder; a fixed
            // subfolder name is appended with a literal backslash.
            TargetPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\SuaKIT";
            if (Directory.Exists(TargetPath) == false)
            {
                Directory.CreateDirectory(TargetPath);
            }
        }

        /// <summary>
        /// Each command is a parameterless MVVM Light RelayCommand with no CanExecute predicate, so
        /// the buttons are always enabled and validation happens inside the handlers.
        /// </summary>
        private void InitCommand()
        {
            ExportCommand = new RelayCommand(OnExportCommand);
            CloseCommand = new RelayCommand(OnClose);
            BrowseCommand = new RelayCommand(OnBrowse);
            CheckedSlicedImagesCommand = new RelayCommand(OnCheckedSlicedImagesCommand);
            OpenSlicedDetailCommand = new RelayCommand(OnOpenSlicedDetailCommand);
        }

        private void OnOpenSlicedDetailCommand() => OpenSlicedWindow();

        /// <summary>
        /// Opens the slice settings window only when the sliced option has just been turned on.
        /// Turning it off does nothing, so the last confirmed crop size stays in _cropWidth and
        /// _cropHeight.
        /// </summary>
        private void OnCheckedSlicedImagesCommand()
        {
            if (!ExportOption.IsSlicedImages)
            {
                // do nothing
            }
            else
            {
                OpenSlicedWindow();
            }
        }

        /// <summary>
        /// Shows the slice settings window modally over the main window. It seeds the window with
        /// the current crop size, the image list and the network size. Only a confirmed result
        /// changes the stored crop size.
        /// </summary>
        private void OpenSlicedWindow()
        {
            SlicedImageSettingView window = new SlicedImageSettingView
            {
                Owner = Application.Current.MainWindow
            };
            SlicedImageSettingViewModel viewModel = new SlicedImageSettingViewModel(_cropWidth, _cropHeight, ImageList, this._networkSize);
            // The view model is new, so the removal finds nothing. The pair simply leaves exactly
            // one Close handler attached to RequestClose.
            viewModel.RequestClose -= window.Close;
            viewModel.RequestClose += window.Close;
            window.DataContext = viewModel;
            window.ShowDialog();
            // ShowDialog blocks until the window closes, so DialogResult is final here. int.Parse
            // throws FormatException if either string is not a plain integer; the window's own
            // checks decide what text can come back.
            if (viewModel.DialogResult)
            {
                int width = int.Parse(viewModel.CropWidth);
                int height = int.Parse(viewModel.CropHeight);
                _cropWidth = width;
                _cropHeight = height;
            }
        }

        /// <summary>
        /// Must be called before exporting. info and images must be non-null, and images must be
        /// non-empty, because Enumerable.Max throws InvalidOperationException on an empty sequence.
        /// Besides storing the inputs, it derives the view flags from the project type and input
        /// mode and computes _networkSize.
        /// </summary>
        public void InitProjectInfo(ProjectInfoModel info, List<ImageModel> images, ClassInfoModel classInfo)
        {
            this.ProjectInfo = info;

            // Classification and OneClassLearning both use the classification-style view; only
            // OneClassLearning also raises IsOneClass.
            if (ProjectInfo.ProjectType == ProjectType.Classification)
            {
                IsClassification = true;
                IsOneClass = false;
            }
            else if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                IsClassification = true;
                IsOneClass = true;
            }
            else
            {
                IsClassification = false;
            }

            // The pixelwise options are shown only for Classification with one image per group.
            // This flag is never cleared here, so a second call for another project type keeps it
            // true.
            if (ProjectInfo.ProjectType == ProjectType.Classification
                && ProjectInfo.ImageCountByGroup == 1)
            {
                IsShowPixelWise = true;
            }

            // Slicing is offered only for single-input Segmentation; every other combination
            // clears the flag.
            if (ProjectInfo.ProjectType == ProjectType.Segmentation && ProjectInfo.InputType == ImageInputType.Single)
            {
                IsSliced = true;
            }
            else
            {
                IsSliced = false;
            }

            this.ImageList = images;
            this.ClassInfo = classInfo;
            // The ROI size is used when it is non-zero; otherwise the image size is used. Width
            // and height fall back independently. Example: image A has ROI 0×0 and size 640×480,
            // image B has ROI 300×200. Widths 640 and 300 give 640, heights 480 and 200 give 480,
            // so the size is 640×480.
            this._networkSize = new Size(images.Max(img => img.ROI.Width != 0 ? img.ROI.Width : img.ImageWidth), images.Max(img => img.ROI.Height != 0 ? img.ROI.Height : img.ImageHeight));
        }

        /// <summary>
        /// OnBrowse
        /// </summary>
        private void OnBrowse()
        {
            // Lets the user pick an export root with the Windows API Code Pack folder picker,
            // starting from the current TargetPath. Any exception, including one from the dialog
            // itself, is only logged, and TargetPath keeps its last value.
            try
            {
                using (CommonOpenFileDialog dialog = new CommonOpenFileDialog(LocalizationLib.GetLocalizaionString("String372"))
                {
                    InitialDirectory = TargetPath,
                    EnsureReadOnly = true,
                    IsFolderPicker = true,
                    Multiselect = false,
                    AllowNonFileSystemItems = false
                })
                {
                    // Cancelling or closing the picker leaves TargetPath unchanged.
                    if (dialog.ShowDialog() != CommonFileDialogResult.Ok)
                    {
                        return;
                    }

                    // TargetPath is assigned before the existence check. A missing folder is only
                    // logged and is still accepted as the export root; the recursive directory
                    // creation during export builds it.
                    dialog.InitialDirectory = dialog.FileName;
                    TargetPath = dialog.FileName;

                    try
                    {
                        // DirectoryInfo can throw on malformed paths; the inner catch logs that
                        // case separately, without affecting the chosen TargetPath.
                        DirectoryInfo i = new DirectoryInfo(TargetPath);
                        if (!i.Exists)
                        {
                            Logger.Error("Export Target Folder Path is not existed");
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error($"{e.Message}");
            }
        }

        /// <summary>
        /// OnClose
        /// </summary>
        private void OnClose() => Messenger.Default.Send(new ProjectMessage() { Flag = false, Order = Order.ParamsCompulsion });

        /// <summary>
        /// OnExportCommand
        /// </summary>
        private async void OnExportCommand()
        {
            // Entry point of the export button. It validates that at least one output is ticked
            // and that a destination exists, marks the run as active, awaits the routine for the
            // project type, and then notifies listeners. The notification is sent even when the
            // routine stopped early after showing its own warning, because those routines return
            // normally.
            Logger.Debug("OnExportCommand() called");
            
            // The non-short-circuit | evaluates every flag, but the result equals the || form:
            // true as soon as any single output option is ticked.
            bool optionsSelected =
                  ExportOption.IsDetect
                | ExportOption.IsDetectJson
                | ExportOption.IsImagesByDetect
                | ExportOption.IsImagesByLabel
                | ExportOption.IsLabel
                | ExportOption.IsLabelJson
                | ExportOption.IsMask
                | ExportOption.IsMaskJson
                | ExportOption.IsOriginal
                | ExportOption.IsSlicedImages;

            if (!optionsSelected)
            {
                Logger.Info("[UX] Nothing selected, abort exporting.");
                Application.Current.Dispatcher.Invoke(() => { DialogHelper.Instance.ShowWarning(765); });
                return;
            }

            Logger.Info($"Exporting: path={TargetPath}");
            // Checked after the option test, so an empty selection reports its own warning first
            // even when the path is also empty.
            if (string.IsNullOrEmpty(TargetPath))
            {
                Application.Current.Dispatcher.Invoke(() => { DialogHelper.Instance.ShowWarning(2217); });
                return;
            }

            // IsRun and ProcessMsg are set on the UI thread before awaiting. The continuation
            // after await resumes on the WPF dispatcher context, so resetting IsRun afterwards
            // also runs there.
            IsRun = true;
            ProcessMsg = $"Exporting...";
            await RunExport();
            
            // The same message type and Order that closing the dialog sends, but with Flag true
            // instead of false. It goes out after the export task has finished.
            Messenger.Default.Send(new ProjectMessage() { Flag = true, Order = Order.ParamsCompulsion });
            IsRun = false;
        }

        /// <summary>
        /// Chooses the export routine by project type. Classification and OneClassLearning have
        /// their own routines; any other type, including Segmentation and Detection, goes to the
        /// shared segmentation/detection routine.
        /// </summary>
        public async Task RunExport()
        {
            if (this.ProjectInfo.ProjectType == ProjectType.Classification)
            {
                await RunForClassification();
            }
            else if (this.ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                await RunForOneClassLearning();
            }
            else
            {
                await RunForSegmetationOrDetection();
            }
        }

        /// <summary>
        /// Maps each image set to its destination root. The root is TargetPath, the given prefix
        /// and the timestamp, plus a set folder with a trailing backslash, so callers can append
        /// subfolder names directly. Example: TargetPath "D:\Out", prefix "\Base_", stamp S gives
        /// "D:\Out\Base_S\Train\", and images with no set go to "D:\Out\Base_S\NoSet\".
        /// </summary>
        private Dictionary<ImageSet, string> CreateExportDirectoryList(string baseDirectory, string dateTime)
        {
            return new Dictionary<ImageSet, string>(4) {
                { ImageSet.Train, this.TargetPath + baseDirectory +  dateTime+"\\Train\\" },
                { ImageSet.Validation, this.TargetPath + baseDirectory + dateTime+"\\Validation\\" },
                { ImageSet.Test, this.TargetPath + baseDirectory + dateTime+"\\Test\\" },
                { ImageSet.None, this.TargetPath + baseDirectory +dateTime+ "\\NoSet\\" }
            };
        }

        /// <summary>
        /// Same mapping without the None entry. For outputs built from it, TryGetValue fails for
        /// images whose Set is None, so no files are written for them and no NoSet folder is
        /// created.
        /// </summary>
        private Dictionary<ImageSet, string> CreateExportDirectoryList2(string baseDirectory, string dateTime)
        {
            return new Dictionary<ImageSet, string>(4) {
                { ImageSet.Train, this.TargetPath + baseDirectory +  dateTime+"\\Train\\" },
                { ImageSet.Validation, this.TargetPath + baseDirectory + dateTime+"\\Validation\\" },
                { ImageSet.Test, this.TargetPath + baseDirectory + dateTime+"\\Test\\" }
            };
        }

        /// <summary>
        /// Export for segmentation and detection style projects. It first plans and creates every
        /// needed folder, stopping at the first failure, then writes each image's outputs in
        /// parallel on a background task. Sliced crops use the clamped crop size computed just
        /// before the parallel loop.
        /// </summary>
        private async Task RunForSegmetationOrDetection()
        {
            Logger.Info($"Exporting(Segmetation/Detection) started: path={TargetPath}");

            string labeled = "Labeled";
            string unlabeled = "Unlabeled";
            string masked = "Masked";
            string notmasked = "NotMasked";

            // One timestamp per run, to the second, shared by every folder group of this export.
            // Two exports started within the same second therefore reuse the same folders, and
            // files are overwritten because the copies and writes use overwrite and
            // FileMode.Create.
            string dateTime = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            List<LongPathUri> directoryList = new List<LongPathUri>();
            // All eight roots are computed regardless of the options; only the ticked options
            // below add their subfolders to directoryList, so unticked outputs leave no folders.
            Dictionary<ImageSet, string> originDir = CreateExportDirectoryList("\\SuaKIT_Original_", dateTime);
            Dictionary<ImageSet, string> slicedDir = CreateExportDirectoryList("\\SuaKIT_Sliced_", dateTime);
            Dictionary<ImageSet, string> labelDirs = CreateExportDirectoryList("\\SuaKIT_Label_", dateTime);
            Dictionary<ImageSet, string> labelJsonDirs = CreateExportDirectoryList("\\SuaKIT_Label_JSON_", dateTime);
            Dictionary<ImageSet, string> maskDirs = CreateExportDirectoryList("\\SuaKIT_Mask_", dateTime);
            Dictionary<ImageSet, string> maskJsonDirs = CreateExportDirectoryList("\\SuaKIT_Mask_JSON_", dateTime);
            Dictionary<ImageSet, string> detectDirs = CreateExportDirectoryList2("\\SuaKIT_Detect_", dateTime);
            Dictionary<ImageSet, string> detectJsonDirs = CreateExportDirectoryList2("\\SuaKIT_Detect_JSON_", dateTime);

            // Original copies are split into Labeled and Unlabeled under every set root. Example
            // with ImageCountByGroup 2: each set root gets Labeled\0, Unlabeled\0, Labeled\1 and
            // Unlabeled\1, one numbered subfolder per position in an image group.
            if (ExportOption.IsOriginal)
            {
                // When the count is 1 or less, no numbered level is added. The per-file export
                // helpers make the same choice from the image's own ImageFiles.Count, so the two
                // must agree for the created folders to match the written paths.
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in originDir.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + labeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in originDir.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + labeled, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            // Slices are sorted into one folder per class name under every set root, with no group
            // numbering. CreateDirectoryRecursively is called once for every list entry.
            if (ExportOption.IsSlicedImages)
            {
                foreach (var info in ClassInfo.ClassList)
                {
                    foreach (string dir in slicedDir.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + info.Name, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + info.Name, LongPathUri.Type.Directory));
                    }
                }
            }

            // Mask images are split by whether an image has any masks, into Masked and NotMasked.
            // The layout mirrors the Labeled/Unlabeled branches above.
            if (ExportOption.IsMask == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in maskDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + masked + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + notmasked + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in maskDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + masked, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + notmasked, LongPathUri.Type.Directory));
                    }
                }
            }

            if (ExportOption.IsMaskJson == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in maskJsonDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + masked + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + notmasked + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in maskJsonDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + masked, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + notmasked, LongPathUri.Type.Directory));
                    }
                }
            }

            if (ExportOption.IsLabel == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in labelDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + labeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in labelDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + labeled, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            if (ExportOption.IsLabelJson == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in labelJsonDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + labeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in labelJsonDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + labeled, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            // Detection outputs use the three-set roots, so their folders and files exist only for
            // Train, Validation and Test images.
            if (ExportOption.IsDetect == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in detectDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + labeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in detectDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + labeled, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            if (ExportOption.IsDetectJson == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in detectJsonDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + labeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in detectJsonDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + labeled, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            // Creates every planned folder before any file is written. On the first failure it
            // shows a warning built from the failure's dialog code and returns, so no files are
            // exported. Folders already created in this loop stay on disk.
            foreach (LongPathUri subDirUri in directoryList)
            {
                ErrorBox createDirResult = subDirUri.CreateDirectoryRecursively();

                // ErrorBox.Error is cast to ErrorBox.Result before comparing, and every export
                // step below uses the same OK test.
                if ((ErrorBox.Result)createDirResult.Error != ErrorBox.Result.OK)
                {
                    Logger.Error($"Error occurred while creating directory(Segmetation/Detection).");

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string errMsg = LocalizationLib.GetLocalizaionString(string.Format("String{0}", createDirResult.DialogCode));
                        DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String816"), errMsg));
                    });
                    return;
                }
            }

            // Slices never go below 96×96, passed to the crop service as the minimum size. The
            // maximum is the network size, where zero stands for no limit.
            int minWidth = 96;
            int minHeight = 96;
            int maxWidth = this._networkSize.Width == 0 ? 100000 : (int)this._networkSize.Width;
            int maxHeight = this._networkSize.Height == 0 ? 100000 : (int)this._networkSize.Height;
            // Example: crop 128×128 with network size 100×300 gives a slice size of 100×128. With
            // a network size of 0×0 both limits become 100000, so the slice size is the requested
            // 128×128.
            Size slicedSize = new Size(Math.Min(maxWidth, this._cropWidth), Math.Min(maxHeight, this._cropHeight));
            Size slicedMinSize = new Size(minWidth, minHeight);
            // The crop service exists only when slicing is ticked, and ExportSlicedImages is
            // called only under that same flag, so it never receives null.
            CropService cropService = null;
            if (ExportOption.IsSlicedImages)
            {
                cropService = new CropService();
            }

            // Runs the file writing on a thread-pool task so the UI stays responsive, and awaits
            // its completion. Warnings from inside the task are marshalled back to the UI through
            // Application.Current.Dispatcher.Invoke.
            await Task.Factory.StartNew(() =>
            {
                ConcurrentBag<ErrorBox> boxes = new ConcurrentBag<ErrorBox>();
                try
                {
                    // Images are processed concurrently, and failures go into a ConcurrentBag
                    // because several workers may report at once. A failure in one image does not
                    // stop the other images.
                    Parallel.ForEach(ImageList, (info) =>
                    {
                        string rootDir = "";
                        // Within one image, files are handled in order and every ticked output is
                        // written for each file. The first failing output adds its box and breaks
                        // out of this image's file loop, skipping its remaining outputs and files.
                        foreach (ImagePathModel path in info.ImageFiles)
                        {
                            if (ExportOption.IsOriginal)
                            {
                                ErrorBox result;
                                if (originDir.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportOriginalImage(rootDir, info, path);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            // Runs once per file of the image, but ExportSlicedImages always crops
                            // the image's first file and names slices after it. For the
                            // single-input projects where slicing is offered, that means exactly
                            // one pass.
                            if (ExportOption.IsSlicedImages)
                            {
                                ErrorBox result;
                                if (slicedDir.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportSlicedImages(rootDir, info, slicedSize, slicedMinSize, cropService);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsLabel)
                            {
                                ErrorBox result;
                                if (labelDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelImage(rootDir, info, path, info.UserLabels);
                                    if ((ErrorBox.Result)result.Error!= ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            // Same rendering as the label export, but drawn from the image's
                            // detected labels and written under the detect roots instead of the
                            // user labels.
                            if (ExportOption.IsDetect)
                            {
                                ErrorBox result;
                                if (detectDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelImage(rootDir, info, path, info.DetectedLabels);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsMask == true)
                            {
                                ErrorBox result;
                                if (maskDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportMaskImage(rootDir, info, path);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsLabelJson == true)
                            {
                                ErrorBox result;
                                if (labelJsonDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelJson(rootDir, info, path, info.UserLabels);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsDetectJson == true)
                            {
                                ErrorBox result;
                                if (detectJsonDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelJson(rootDir, info, path, info.DetectedLabels);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsMaskJson == true)
                            {
                                ErrorBox result;
                                if (maskJsonDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportMaskJson(rootDir, info, path);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }
                        }
                    });
                }
                catch (Exception e)
                {
                    // Parallel.ForEach rethrows worker exceptions as an AggregateException, so
                    // only the outer message is logged. The failure is recorded as a generic error
                    // box so it is reported like the other failures.
                    Logger.Error("ImageExportDialogViewModel Export Error(OneClassLearning) Message__" + e.Message);
                    boxes.Add(ErrorBox.Create(ErrorBox.Result.ERROR, 814));
                }

                if (boxes.Count > 0)
                {
                    // ConcurrentBag enumeration order is not defined, so when several images fail,
                    // which box is shown is arbitrary. The others are dropped without being logged
                    // individually.
                    var firstErrorBox = boxes.ElementAt(0);
                    Logger.Error("Error occurred while copying files(OneClassLearning).");

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string errMsg = LocalizationLib.GetLocalizaionString(string.Format("String{0}", firstErrorBox.DialogCode));
                        DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String816"), errMsg));
                    });
                    return;
                }
            });
        }

        /// <summary>
        /// Export for classification projects. Whole images are copied into per-class folders by
        /// user-selected or detected class, and pixelwise labels and masks are rendered per file.
        /// It follows the same plan, create, then parallel-write sequence as the segmentation
        /// routine.
        /// </summary>
        private async Task RunForClassification()
        {
            Logger.Info($"Exporting(Classification) started: path={TargetPath}");

            string unlabeled = "Unlabeled";
            string masked = "Masked";
            string notmasked = "NotMasked";

            string dateTime = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            List<LongPathUri> directoryList = new List<LongPathUri>();
            // All six roots include a NoSet entry, so images without a set are exported too.
            Dictionary<ImageSet, string> labelDirs = CreateExportDirectoryList("\\SuaKIT_Label_", dateTime);
            Dictionary<ImageSet, string> detectDirs = CreateExportDirectoryList("\\SuaKIT_Detect_", dateTime);
            Dictionary<ImageSet, string> pixelDirs = CreateExportDirectoryList("\\SuaKIT_Pixelwise_Label_", dateTime);
            Dictionary<ImageSet, string> pixelJsonDirs = CreateExportDirectoryList("\\SuaKIT_Pixelwise_Label_JSON_", dateTime);
            Dictionary<ImageSet, string> maskDirs = CreateExportDirectoryList("\\SuaKIT_Mask_", dateTime);
            Dictionary<ImageSet, string> maskJsonDirs = CreateExportDirectoryList("\\SuaKIT_Mask_JSON_", dateTime);
            // For the image-by-label copy, every class in ClassList gets a folder under each set
            // root, numbered per group position when groups have more than one image. Unlabeled
            // folders are added for images with no selected class.
            if (ExportOption.IsImagesByLabel)
            {
                // Create directory
                foreach (ClassModel info in ClassInfo.ClassList)
                {
                    if (ProjectInfo.ImageCountByGroup > 1)
                    {
                        for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                        {
                            foreach (string dir in labelDirs.Values)
                            {
                                directoryList.Add(new LongPathUri(dir + info.Name + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            }
                        }
                    }
                    else
                    {
                        foreach (string dir in labelDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + info.Name, LongPathUri.Type.Directory));
                        }
                    }
                }

                // Create [Unlabeled] folders
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in labelDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in labelDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }
            
            if (ExportOption.IsImagesByDetect)
            {
                // Create directory
                foreach (ClassModel info in ClassInfo.ClassList)
                {
                    if (ProjectInfo.ImageCountByGroup > 1)
                    {
                        for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                        {
                            foreach (string dir in detectDirs.Values)
                            {
                                directoryList.Add(new LongPathUri(dir + info.Name + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            }
                        }
                    }
                    else
                    {
                        foreach (string dir in detectDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + info.Name, LongPathUri.Type.Directory));
                        }
                    }
                }

                // Create [Unlabeled] folders
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in detectDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in detectDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            // Pixelwise 폴더 생성
            if (ExportOption.IsLabel == true)
            {
                // Pixelwise label images go into Pixelwise_Labeled or Pixelwise_Unlabeled, which
                // is what HelperGetDstPathAndLabelShapeList produces for single-input
                // classification projects.
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in pixelDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + _pixelwiseLabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + _pixelwiseUnlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in pixelDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + _pixelwiseLabeled, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + _pixelwiseUnlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            if (ExportOption.IsLabelJson == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in pixelJsonDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + _pixelwiseLabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + _pixelwiseUnlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in pixelJsonDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + _pixelwiseLabeled, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + _pixelwiseUnlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            // Mask 폴더 생성
            if (ExportOption.IsMask == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in maskDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + masked + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + notmasked + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in maskDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + masked, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + notmasked, LongPathUri.Type.Directory));
                    }
                }
            }

            // MaskJson 폴더 생성
            if (ExportOption.IsMaskJson == true)
            {
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in maskJsonDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + masked + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            directoryList.Add(new LongPathUri(dir + notmasked + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in maskJsonDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + masked, LongPathUri.Type.Directory));
                        directoryList.Add(new LongPathUri(dir + notmasked, LongPathUri.Type.Directory));
                    }
                }
            }

            #region Create Directory
            // Same all-or-nothing folder creation as in the segmentation routine: the first
            // failure shows one warning and ends the export before any copying.
            foreach (LongPathUri subDirUri in directoryList)
            {
                ErrorBox createDirResult = subDirUri.CreateDirectoryRecursively();
                if ((ErrorBox.Result)createDirResult.Error != ErrorBox.Result.OK)
                {
                    Logger.Error($"Error occurred while creating directory(Classification).");

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string errMsg = LocalizationLib.GetLocalizaionString(string.Format("String{0}", createDirResult.DialogCode));
                        DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String816"), errMsg));
                    });
                    return;
                }
            }
            #endregion

            // Background parallel write, mirroring the segmentation routine: one failing output
            // stops that image's remaining work, and one collected failure is reported at the end.
            await Task.Factory.StartNew(() =>
            {
                ConcurrentBag<ErrorBox> boxes = new ConcurrentBag<ErrorBox>();
                try
                {
                    Parallel.ForEach(ImageList, (info) =>
                    {
                        string rootDir = "";
                        foreach (ImagePathModel path in info.ImageFiles)
                        {
                            // isUserLabel true sorts the copy by the image's selected class; the
                            // detect branch below passes false to sort by the detected class
                            // instead.
                            if (ExportOption.IsImagesByLabel)
                            {
                                ErrorBox result;
                                if (labelDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelImageCls(rootDir, info, path, isUserLabel: true);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsImagesByDetect)
                            {
                                ErrorBox result;
                                if (detectDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelImageCls(rootDir, info, path, isUserLabel: false);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsMask == true)
                            {
                                ErrorBox result;
                                if (maskDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportMaskImageCls(rootDir, info, path);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsMaskJson == true)
                            {
                                ErrorBox result;
                                if (maskJsonDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportMaskJsonCls(rootDir, info, path);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            // Pixelwise labels reuse the segmentation rendering but draw from the
                            // user labels into the pixelwise roots. The helper picks the pixelwise
                            // folder names itself from the project type and input mode.
                            if (ExportOption.IsLabel)
                            {
                                ErrorBox result;
                                if (pixelDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelImage(rootDir, info, path, info.UserLabels);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsLabelJson)
                            {
                                ErrorBox result;
                                if (pixelJsonDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelJson(rootDir, info, path, info.UserLabels);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }
                        }
                    });
                }
                catch (Exception e)
                {
                    Logger.Error("ImageExportDialogViewModel Export Error(Classification) Message__" + e.Message);
                    boxes.Add(ErrorBox.Create(ErrorBox.Result.ERROR, 814));
                }

                if (boxes.Count > 0)
                {
                    var firstErrorBox = boxes.ElementAt(0);
                    Logger.Error("Error occurred while copying files(OneClassLearning).");

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string errMsg = LocalizationLib.GetLocalizaionString(string.Format("String{0}", firstErrorBox.DialogCode));
                        DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String816"), errMsg));
                    });
                    return;
                }
            });
        }

        /// <summary>
        /// Export for one-class learning projects. Only whole-image copies into class folders are
        /// supported, by user-selected class or by detected class, in the same plan, create, then
        /// parallel-copy sequence.
        /// </summary>
        private async Task RunForOneClassLearning()
        {
            Logger.Info($"Exporting(OneClassLearning) started: path={TargetPath}");

            string unlabeled = "Unlabeled";

            string dateTime = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            List<LongPathUri> directoryList = new List<LongPathUri>();
            Dictionary<ImageSet, string> labelDirs = CreateExportDirectoryList("\\SuaKIT_Label_", dateTime);
            Dictionary<ImageSet, string> detectDirs = CreateExportDirectoryList("\\SuaKIT_Detect_", dateTime);
            // The folder layout matches the classification copy: a folder per class plus
            // Unlabeled, each optionally numbered per group position.
            if (ExportOption.IsImagesByLabel)
            {
                // Create directory
                foreach (ClassModel info in ClassInfo.ClassList)
                {
                    if (ProjectInfo.ImageCountByGroup > 1)
                    {
                        for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                        {
                            foreach (string dir in labelDirs.Values)
                            {
                                directoryList.Add(new LongPathUri(dir + info.Name + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            }
                        }
                    }
                    else
                    {
                        foreach (string dir in labelDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + info.Name, LongPathUri.Type.Directory));
                        }
                    }
                }

                // Create [Unlabeled] folders
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in labelDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in labelDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            if (ExportOption != null && ExportOption.IsImagesByDetect)
            {
                // Create directory
                foreach (ClassModel info in ClassInfo.ClassList)
                {
                    if (ProjectInfo.ImageCountByGroup > 1)
                    {
                        for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                        {
                            foreach (string dir in detectDirs.Values)
                            {
                                directoryList.Add(new LongPathUri(dir + info.Name + "\\" + i.ToString(), LongPathUri.Type.Directory));
                            }
                        }
                    }
                    else
                    {
                        foreach (string dir in detectDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + info.Name, LongPathUri.Type.Directory));
                        }
                    }
                }

                // Create [Unlabeled] folders
                if (ProjectInfo.ImageCountByGroup > 1)
                {
                    for (int i = 0; i < ProjectInfo.ImageCountByGroup; i++)
                    {
                        foreach (string dir in detectDirs.Values)
                        {
                            directoryList.Add(new LongPathUri(dir + unlabeled + "\\" + i.ToString(), LongPathUri.Type.Directory));
                        }
                    }
                }
                else
                {
                    foreach (string dir in detectDirs.Values)
                    {
                        directoryList.Add(new LongPathUri(dir + unlabeled, LongPathUri.Type.Directory));
                    }
                }
            }

            #region Create Directory
            // Folder creation stops at the first failure with a warning, before any image is
            // copied.
            foreach (LongPathUri subDirUri in directoryList)
            {
                ErrorBox createDirResult = subDirUri.CreateDirectoryRecursively();
                if ((ErrorBox.Result)createDirResult.Error != ErrorBox.Result.OK)
                {
                    Logger.Error($"Error occurred while creating directory(OneClassLearning).");

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string errMsg = LocalizationLib.GetLocalizaionString(string.Format("String{0}", createDirResult.DialogCode));
                        DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String816"), errMsg));
                    });
                    return;
                }
            }
            #endregion

            // Copies run on a background task with one parallel worker per image. Failures are
            // gathered and one of them is reported after all workers finish.
            await Task.Factory.StartNew(() => 
            {
                ConcurrentBag<ErrorBox> boxes = new ConcurrentBag<ErrorBox>();
                try
                {
                    Parallel.ForEach(ImageList, (info) =>
                    {
                        string rootDir = "";
                        foreach (ImagePathModel path in info.ImageFiles)
                        {
                            // The copy target is chosen per image inside ExportLabelImageCls, so
                            // an image without a usable class name lands in Unlabeled.
                            if (ExportOption.IsImagesByLabel)
                            {
                                ErrorBox result;
                                if (labelDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelImageCls(rootDir, info, path, isUserLabel: true);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }

                            if (ExportOption.IsImagesByDetect)
                            {
                                ErrorBox result;
                                if (detectDirs.TryGetValue(info.Set, out rootDir))
                                {
                                    result = ExportLabelImageCls(rootDir, info, path, isUserLabel: false);
                                    if ((ErrorBox.Result)result.Error != ErrorBox.Result.OK)
                                    {
                                        boxes.Add(result);
                                        break;
                                    }
                                }
                            }
                        }
                    });
                }
                catch (Exception e)
                {
                    Logger.Error("ImageExportDialogViewModel Export Error(OneClassLearning) Message__" + e.Message);
                    boxes.Add(ErrorBox.Create(ErrorBox.Result.ERROR, 814));
                }

                if (boxes.Count > 0)
                {
                    var firstErrorBox = boxes.ElementAt(0);
                    Logger.Error("Error occurred while copying files(OneClassLearning).");

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string errMsg = LocalizationLib.GetLocalizaionString(string.Format("String{0}", firstErrorBox.DialogCode));
                        DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String816"), errMsg));
                    });
                    return;
                }
            });
        }

        /// <summary>
        /// Computes where a label output goes and projects the labels into drawable shapes. The
        /// result is the path check from ValidatePath, and callers write only when it is OK.
        /// dstPath is assigned on every path, and list is never null, so callers can use both even
        /// when validation fails.
        /// </summary>
        private ErrorBox HelperGetDstPathAndLabelShapeList(
            string dir,
            ImageModel info,
            ImagePathModel path,
            int orderInGroup,
            ObservableCollection<LabelModel> labels,
            string extension,
            out string dstPath,
            out IEnumerable<ShapeModel> list)
        {
            // Pixelwise folder names are used only for single-input classification projects. Every
            // other project type or input mode uses plain Labeled and Unlabeled.
            bool isClassification = ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single;
            dstPath = dir + (isClassification ? (this._pixelwiseUnlabeled + "\\") : "Unlabeled" + '\\');
            // An image counts as labeled when the collection has at least one entry, even if all
            // entries are null. Null or empty goes to the Unlabeled folder.
            if (labels != null && labels.Count > 0)
            {
                dstPath = dir + (isClassification ? (this._pixelwiseLabeled + "\\") : "Labeled" + '\\');
            }
            // Example: dir "...\Train\", two labels, file "a.bmp" at index 1 of a two-file group,
            // extension "png", non-classification project. The result is
            // "...\Train\Labeled\1\a_label.png". With a single file it is
            // "...\Train\Labeled\a_label.png".
            if (info.ImageFiles.Count > 1)
            {
                dstPath = dstPath + orderInGroup.ToString() + "\\" + Path.GetFileNameWithoutExtension(path.FileName) + "_label." + extension;
            }
            else
            {
                dstPath = dstPath + Path.GetFileNameWithoutExtension(path.FileName) + "_label." + extension;
            }

            // The query is deferred: it runs when the caller enumerates it, and null entries are
            // skipped. Points are cloned so drawing or serialization works on copies of the
            // label's arrays. Class carries the label class number, which the writers shift down
            // by one.
            if (labels != null)
            {
                list =
                    from s in labels 
                    where s != null
                    select new ShapeModel
                    {
                        Class = s.Class.Num,
                        Shape = s.Shape.Shape,
                        StrokeThickness = s.Shape.StrokeThickness,
                        Points = (Point[])s.Shape.Points.Clone()
                    };
            }
            else
            {
                list = new List<ShapeModel>();
            }
            // Only the destination file path is validated here; the folder itself was created
            // during the planning step.
            LongPathUri imagePathUri = new LongPathUri(dstPath, LongPathUri.Type.File);
            return imagePathUri.ValidatePath();
        }

        /// <summary>
        /// Copies one original file into Labeled or Unlabeled under the set root, depending on
        /// whether the image has any user labels. Files of a multi-image group go into numbered
        /// subfolders named by their index in ImageFiles.
        /// </summary>
        private ErrorBox ExportOriginalImage(string dir, ImageModel info, ImagePathModel path)
        {
            string dstPath = dir + "Unlabeled" + '\\';
            // Labeled/Unlabeled is decided per image, not per file, so every file of a group lands
            // on the same side.
            if (info.UserLabels != null && info.UserLabels.Count > 0)
            {
                dstPath = dir + "Labeled" + '\\';
            }
            if (info.ImageFiles.Count > 1)
            {
                dstPath = dstPath + info.ImageFiles.IndexOf(path).ToString() + "\\" + path.FileName;
            }
            else
            {
                dstPath += path.FileName;
            }

            // The returned box is whatever the success or error callback assigned, so the result
            // depends on CopyTo having invoked one of them before it returns. An existing
            // destination file is overwritten.
            ErrorBox result = null;
            LongPathUri.CopyTo(originPath: path.FilePath, destPath: dstPath, overwrite: true, cb: (fullPath) => 
            {
                result = ErrorBox.Create(ErrorBox.Result.OK, 0); 
            }, onError: (_errorBox) =>
            {
                result = _errorBox; 
            });
            return result;
        }

        /// <summary>
        /// Renders the given labels into a mask PNG at the image's full size. Nothing is written
        /// when the destination fails validation, and that failure is returned.
        /// </summary>
        private ErrorBox ExportLabelImage(string dir, ImageModel info, ImagePathModel path, ObservableCollection<LabelModel> labels)
        {
            ErrorBox result = HelperGetDstPathAndLabelShapeList(dir, info, path, info.ImageFiles.IndexOf(path), labels, "png", out var dstPath, out var shapeList);
            if (result.Error == ErrorBox.Result.OK)
            {
                WriteShapeImage(dstPath, shapeList, info.ImageWidth, info.ImageHeight);
            }

            return result;
        }

        /// <summary>
        /// Crops one file per detected label into a folder named after the label's class, with a
        /// shared running index. It stops and returns an error at the first path or crop failure;
        /// crops written before that stay on disk.
        /// </summary>
        private ErrorBox ExportSlicedImages(string rootDir, ImageModel image, Size slicedSize, Size slicedMinSize, CropService cropService)
        {
            // An image with no detected-label collection produces no slices, and the box returned
            // has Result OK, so the caller carries on.
            if (image.DetectedLabels == null)
            {
                return ErrorBox.Create(ErrorBox.Result.OK, 814);
            }

            // The source must exist and pass path validation before any crop is attempted; a
            // missing source returns an error box straight away.
            LongPathUri imagePathUri = new LongPathUri(image.ImageFiles[0].FilePath, LongPathUri.Type.File);
            bool exists = imagePathUri.Exists();
            if (!exists)
            {
                return ErrorBox.Create(ErrorBox.Result.ERROR, 2100);
            }

            ErrorBox validateImagePathResult = imagePathUri.ValidatePath();
            if (validateImagePathResult.Error != ErrorBox.Result.OK)
            {
                return validateImagePathResult;
            }

            int index = 0;
            // Labels are ordered with the ImageCoordinateOrderBy comparer, so the numbering
            // follows that order. Labels without a class or class name are skipped and consume no
            // number.
            foreach (var label in image.DetectedLabels.OrderBy(lbl => lbl, new ImageCoordinateOrderBy()))
            {
                if (label.Class == null)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(label.Class.Name))
                {
                    continue;
                }

                // Each slice goes in rootDir\<class name>\, the folder created during planning for
                // every class in ClassList.
                LongPathUri slicedPathUri = new LongPathUri(rootDir, LongPathUri.Type.Directory);
                slicedPathUri.SetRelativeDirectory(label.Class.Name);

                // Example: source "part.png", third kept label of class "Scratch". The result is
                // "Scratch\part_03.png". D2 pads to at least two digits, so the hundredth slice
                // becomes "part_100.png".
                slicedPathUri.SetFileName(Path.GetFileNameWithoutExtension(image.ImageFiles[0].FileName) + '_' + String.Format("{0:D2}", ++index) + Path.GetExtension(image.ImageFiles[0].FileName));
                ErrorBox validateResult = slicedPathUri.ValidatePath();
                if (validateResult.Error != ErrorBox.Result.OK)
                {
                    return validateResult;
                }

                // The label's position and size are truncated to integers for the source
                // rectangle. Scale is 1:1, the image size bounds the crop, and slicedSize and
                // slicedMinSize set the target and minimum output size.
                CropResultCode result = cropService.Crop(
                    imagePathUri.FullPath,
                    slicedPathUri.FullPath,
                    new RectBase((int)label.Position.X, (int)label.Position.Y, (int)label.Size.Width, (int)label.Size.Height),
                    slicedSize,
                    new Size(1.0, 1.0),
                    new Size(image.ImageWidth, image.ImageHeight),
                    slicedMinSize);

                // Any crop result other than Success is logged with the source path and ends the
                // export of this image's slices.
                if (result != CropResultCode.Success)
                {
                    Logger.Error($"CropService {image.ImageFiles[0].FilePath} Result: {result}");
                    return ErrorBox.Create(ErrorBox.Result.ERROR, 814);
                }
            }

            return ErrorBox.Create(ErrorBox.Result.OK, 0);
        }

        /// <summary>
        /// Writes the labels as a JSON file next to where the mask PNG would go, using the same
        /// helper. A validation failure is returned without writing anything.
        /// </summary>
        private ErrorBox ExportLabelJson(string dir, ImageModel info, ImagePathModel path, ObservableCollection<LabelModel> labels)
        {
            ErrorBox result = HelperGetDstPathAndLabelShapeList(dir, info, path, info.ImageFiles.IndexOf(path), labels, "json", out var dstPath, out var shapeList);
            if (result.Error != ErrorBox.Result.OK)
            {
                return result;
            }

            // Layout: a fixed "__comment" string, a "Labels" array of objects with Class, Shape,
            // StrokeThickness and Points, and an empty "Masks" array. Mask exports use the reverse
            // layout.
            JObject masterJson = new JObject();
            masterJson.Add("__comment", "2.1.0");

            JArray labelJsonList = new JArray();
            foreach (ShapeModel s in shapeList)
            {
                JObject labelJson = new JObject();
                // The class number is written zero-based, the same shift WriteShapeImage applies
                // to fill values. Class 1 is written as 0.
                labelJson.Add("Class", s.Class - 1);
                labelJson.Add("Shape", s.Shape);
                labelJson.Add("StrokeThickness", s.StrokeThickness);

                JArray pointsJson = new JArray();
                foreach (Point p in s.Points)
                {
                    // Each point becomes one "x,y" string using double.ToString, so a point (12,
                    // 7.5) is written as "12,7.5".
                    pointsJson.Add(p.X.ToString() + ',' + p.Y.ToString());
                }
                labelJson.Add("Points", pointsJson);

                labelJsonList.Add(labelJson);
            }
            masterJson.Add("Labels", labelJsonList);

            var masksJson = new JArray();
            masterJson.Add("Masks", masksJson);

            // FileMode.Create replaces any existing file. The box is overwritten only if the error
            // callback runs, so success returns the OK box from validation.
            LongPathUri.WriteUTF8TextFile(dstPath, FileMode.Create, (file) => { file.Write(masterJson); }, (_errorBox) => { result = _errorBox; });
            return result;
        }

        /// <summary>
        /// Renders every mask shape of the image into a PNG. Since the mask helper gives every
        /// shape class 1, all masked pixels become 0 on the 255 background.
        /// </summary>
        private ErrorBox ExportMaskImage(string dir, ImageModel info, ImagePathModel path)
        {
            ErrorBox result = HelperGetDstPathAndMaskShapeList(dir, info, path, info.ImageFiles.IndexOf(path), "png", out var dstPath, out var shapeList);
            if (result.Error == ErrorBox.Result.OK)
            {
                WriteShapeImage(dstPath, shapeList, info.ImageWidth, info.ImageHeight);
            }

            return result;
        }

        /// <summary>
        /// Mask JSON keeps "Labels" empty and lists each mask shape under "Masks" without a class,
        /// in the same point string format as the label JSON.
        /// </summary>
        private ErrorBox ExportMaskJson(string dir, ImageModel info, ImagePathModel path)
        {
            ErrorBox result = HelperGetDstPathAndMaskShapeList(dir, info, path, info.ImageFiles.IndexOf(path), "json", out var dstPath, out var shapeList);
            if (result.Error != ErrorBox.Result.OK)
            {
                return result;
            }

            var masterJson = new JObject();
            masterJson.Add("__comment", "2.1.0");

            var labelsJson = new JArray();
            masterJson.Add("Labels", labelsJson);

            var masksJson = new JArray();
            // The shape list is the deferred query from the helper, so it is evaluated here and
            // skips null masks.
            foreach (var mask in shapeList)
            {
                var maskJson = new JObject();

                maskJson.Add("Shape", mask.Shape);
                maskJson.Add("StrokeThickness", mask.StrokeThickness);

                var pointsJson = new JArray();
                foreach (Point p in mask.Points)
                {
                    pointsJson.Add(p.X.ToString() + ',' + p.Y.ToString());
                }
                maskJson.Add("Points", pointsJson);

                masksJson.Add(maskJson);
            }
            masterJson.Add("Masks", masksJson);

            LongPathUri.WriteUTF8TextFile(dstPath, FileMode.Create, (file) => { file.Write(masterJson); }, (_errorBox) => { result = _errorBox; });
            return result;
        }

        /// <summary>
        /// Mask counterpart of the label path helper. The folder is Masked when the image has at
        /// least one mask entry, otherwise NotMasked. Files get a "_mask" suffix and a numbered
        /// subfolder for multi-file groups. Example: "b.tif" alone gives "...\Masked\b_mask.png".
        /// </summary>
        private ErrorBox HelperGetDstPathAndMaskShapeList(
            string dir,
            ImageModel info,
            ImagePathModel path,
            int orderInGroup,
            string extension,
            out string dstPath,
            out IEnumerable<ShapeModel> list)
        {
            dstPath = dir + "NotMasked" + '\\';
            if (info.Masks != null && info.Masks.Count > 0)
            {
                dstPath = dir + "Masked" + '\\';
            }
            if (info.ImageFiles.Count > 1)
            {
                dstPath = dstPath + orderInGroup.ToString() + "\\" + Path.GetFileNameWithoutExtension(path.FileName) + "_mask." + extension;
            }
            else
            {
                dstPath = dstPath + Path.GetFileNameWithoutExtension(path.FileName) + "_mask." + extension;
            }

            // Every mask shape gets class 1, so the writers turn it into fill value 0 and class 0
            // has no effect in the mask JSON. A null Masks collection yields an empty list, so the
            // writers still produce a blank image or an empty array.
            list = info.Masks == null ? new List<ShapeModel>() :
                from s in info.Masks
                where s != null
                select new ShapeModel
                {
                    Class = 1,
                    Shape = s.Shape.Shape,
                    StrokeThickness = s.Shape.StrokeThickness,
                    Points = (Point[])s.Shape.Points.Clone()
                };
            
            LongPathUri imagePathUri = new LongPathUri(dstPath, LongPathUri.Type.File);
            return imagePathUri.ValidatePath();
        }

        /// <summary>
        /// Copies one file of an image into a folder named after its selected class (isUserLabel
        /// true) or detected class (false). The fallback is Unlabeled when that class is null or
        /// has an empty name. Example: selected class "OK", file "c.jpg" in a single-file image
        /// gives "...\OK\c.jpg".
        /// </summary>
        private ErrorBox ExportLabelImageCls(string dir, ImageModel info, ImagePathModel path, bool isUserLabel)
        {
            string dstPath = dir + "Unlabeled" + '\\';
            // Only the class matching isUserLabel is consulted; the other one is ignored even when
            // it is set.
            if (isUserLabel)
            {
                if (info.SelectedClass != null &&
                    string.IsNullOrEmpty(info.SelectedClass.Name) == false)
                {
                    dstPath = dir + info.SelectedClass.Name + '\\';
                }
            }
            else
            {
                if (info.DetectedClass != null &&
                    string.IsNullOrEmpty(info.DetectedClass.Name) == false)
                {
                    dstPath = dir + info.DetectedClass.Name + '\\';
                }
            }
            // Multi-file groups use the file's index in ImageFiles as a subfolder, matching the
            // numbered class folders created when ImageCountByGroup is above 1.
            if (info.ImageFiles.Count > 1)
            {
                dstPath = dstPath + info.ImageFiles.IndexOf(path).ToString() + "\\" + path.FileName;
            }
            else
            {
                dstPath += path.FileName;
            }

            // As with the original copy, the result is the box set by the CopyTo callbacks, and
            // existing files are overwritten.
            ErrorBox result = null;
            LongPathUri.CopyTo(originPath: path.FilePath, destPath: dstPath, overwrite: true, cb:(targetPath) =>
            {
                result = ErrorBox.Create(ErrorBox.Result.OK, 0); 
            }, onError: (_errorBox) =>
            {
                result = _errorBox;
            });
            return result;
        }

        /// <summary>
        /// Classification variant of the mask PNG export; only the path helper differs, and the
        /// rendering is the same as in the segmentation variant.
        /// </summary>
        private ErrorBox ExportMaskImageCls(string dir, ImageModel info, ImagePathModel path)
        {
            ErrorBox result = HelperGetDstPathAndMaskShapeListCls(dir, info, path, info.ImageFiles.IndexOf(path), "png", out var dstPath, out var shapeList);
            if (result.Error == ErrorBox.Result.OK)
            {
                WriteShapeImage(dstPath, shapeList, info.ImageWidth, info.ImageHeight);
            }

            return result;
        }

        /// <summary>
        /// Classification variant of the mask JSON export, with the same document layout as
        /// ExportMaskJson.
        /// </summary>
        private ErrorBox ExportMaskJsonCls(string dir, ImageModel info, ImagePathModel path)
        {
            ErrorBox result = HelperGetDstPathAndMaskShapeListCls(dir, info, path, info.ImageFiles.IndexOf(path), "json", out var dstPath, out var shapeList);
            if (result.Error != ErrorBox.Result.OK)
            {
                return result;
            }

            var masterJson = new JObject();
            masterJson.Add("__comment", "2.1.0");

            var labelsJson = new JArray();
            masterJson.Add("Labels", labelsJson);

            var masksJson = new JArray();
            foreach (var mask in shapeList)
            {
                var maskJson = new JObject();

                maskJson.Add("Shape", mask.Shape);
                maskJson.Add("StrokeThickness", mask.StrokeThickness);

                var pointsJson = new JArray();
                foreach (Point p in mask.Points)
                {
                    pointsJson.Add(p.X.ToString() + ',' + p.Y.ToString());
                }
                maskJson.Add("Points", pointsJson);

                masksJson.Add(maskJson);
            }
            masterJson.Add("Masks", masksJson);

            LongPathUri.WriteUTF8TextFile(dstPath, FileMode.Create, (file) => { file.Write(masterJson); }, (_errorBox) => { result = _errorBox; });
            return result;
        }

        /// <summary>
        /// Path and shape helper for classification masks. Its output matches the segmentation mask
        /// helper: Masked or NotMasked under the set root, a "_mask" suffix, and a numbered
        /// subfolder for multi-file groups.
        /// </summary>
        private ErrorBox HelperGetDstPathAndMaskShapeListCls(
            string dir,
            ImageModel info,
            ImagePathModel path,
            int orderInGroup,
            string extension,
            out string dstPath,
            out IEnumerable<ShapeModel> list)
        {
            dstPath = dir + "Unlabeled" + '\\';
            if (info.SelectedClass != null &&
                string.IsNullOrEmpty(info.SelectedClass.Name) == false)
            {
                dstPath = dir + info.SelectedClass.Name + '\\';
            }

            // The final destination is Masked when the image has at least one mask entry and
            // NotMasked otherwise; this assignment sets dstPath in both branches.
            if (info.Masks != null && info.Masks.Count > 0)
            {
                dstPath = dir + "Masked" + '\\';
            }
            else
            {
                dstPath = dir + "NotMasked" + '\\';
            }

            if (info.ImageFiles.Count > 1)
            {
                dstPath = dstPath + orderInGroup.ToString() + "\\" + Path.GetFileNameWithoutExtension(path.FileName) + "_mask." + extension;
            }
            else
            {
                dstPath = dstPath + Path.GetFileNameWithoutExtension(path.FileName) + "_mask." + extension;
            }

            // Same deferred projection as in the segmentation mask helper, with every shape given
            // class 1 and point arrays cloned.
            list = info.Masks == null ? new List<ShapeModel>() :
                from s in info.Masks
                where s != null
                select new ShapeModel
                {
                    Class = 1,
                    Shape = s.Shape.Shape,
                    StrokeThickness = s.Shape.StrokeThickness,
                    Points = (Point[])s.Shape.Points.Clone()
                };

            LongPathUri imagePathUri = new LongPathUri(dstPath, LongPathUri.Type.File);
            return imagePathUri.ValidatePath();
        }

        /// <summary>
        /// Renders shapes onto an 8-bit single-channel canvas of the image's size, initialised to
        /// 255, and saves it to filePath. The format follows the file extension, which the callers
        /// set to png. Shapes are drawn in list order, so later shapes overwrite earlier ones where
        /// they overlap.
        /// </summary>
        private void WriteShapeImage(string filePath, IEnumerable<ShapeModel> shapeList, int imageWidth, int imageHeight)
        {
            // 255 marks background. Class 1 draws 0 and class 3 draws 2, so any value below 255 is
            // a class index.
            Mat canvas = new Mat(new OpenCvSharp.Size(imageWidth, imageHeight), MatType.CV_8UC1, new Scalar(255));

            foreach (ShapeModel s in shapeList)
            {
                // class index is 1-based, fill color should be 0-based
                DrawShape(canvas, s, 0, 0, new Scalar((double)(s.Class - 1)));
            }

            // The written file carries raw class values rather than colours, so it must be saved
            // without lossy compression to keep those values exact.
            canvas.ImWrite(filePath);
        }

        /// <summary>
        /// Draws one shape onto the canvas in the given colour, with its points shifted by the
        /// offsets. Line, rectangle and ellipse read the first and last points, so an empty Points
        /// array makes them throw an ArgumentOutOfRangeException.
        /// </summary>
        public void DrawShape(Mat canvas, ShapeModel shape, double offsetX, double offsetY, Scalar color)
        {
            List<List<OpenCvSharp.Point>> contourList = 
                new List<List<OpenCvSharp.Point>>();

            // Points are converted to OpenCvSharp points after adding the offsets. The list is
            // also wrapped as the single contour used by the polyline and polygon cases.
            var pointList = new List<OpenCvSharp.Point>();
            foreach (var p in shape.Points)
            {
                pointList.Add(new OpenCvSharp.Point(p.X + offsetX, p.Y + offsetY));
            }

            contourList.Add(pointList);

            // Shape names are matched case-sensitively against the strings below, and any other
            // name draws nothing.
            switch (shape.Shape)
            {
                // A line joins the first and last points only; any points in between are ignored.
                // Thickness is truncated to an integer.
                case "line":
                    canvas.Line(
                        pointList[0].X,
                        pointList[0].Y,
                        pointList[pointList.Count - 1].X,
                        pointList[pointList.Count - 1].Y,
                        color,
                        (int)shape.StrokeThickness,
                        OpenCvSharp.LineTypes.Link8);
                    break;
                // An open polyline through all points in order, because isClosed is false, with
                // integer thickness.
                case "polyLine":
                    canvas.Polylines(contourList, false, color, (int)shape.StrokeThickness, OpenCvSharp.LineTypes.Link8);
                    break;
                // Rectangles use the first and last points as opposite corners in either order,
                // normalised to a top-left origin. The +1 makes both corners inclusive.
                case "rectangle":
                    {
                        OpenCvSharp.Point p1 = pointList[0];
                        OpenCvSharp.Point p2 = pointList[pointList.Count - 1];

                        // Normalising with the smaller coordinate lets a rectangle drawn from
                        // bottom-right to top-left give the same box as one drawn the other way.
                        int x = p1.X < p2.X ? p1.X : p2.X;
                        int y = p1.Y < p2.Y ? p1.Y : p2.Y;
                        int w = Math.Abs(p1.X - p2.X) + 1; // w = 21 at (10,10)-(30,10)
                        int h = Math.Abs(p1.Y - p2.Y) + 1; // h = 21 at (10,10)-(10,30)
                        
                        // outline
                        canvas.Rectangle(new OpenCvSharp.Rect(x, y, w, h), color, 1, OpenCvSharp.LineTypes.Link8);
                        
                        // fill
                        canvas.Rectangle(new OpenCvSharp.Rect(x, y, w, h), color, -1, OpenCvSharp.LineTypes.Link8);
                    }
                    break;
                // Ellipses fit the box spanned by the first and last points. RotatedRect takes
                // full width and height, so the axis values are the full differences, not halves.
                // Example: (10,20) and (50,40) give centre (30,30) and size 40×20.
                case "ellipse":
                    {
                        OpenCvSharp.Point p1 = pointList[0];
                        OpenCvSharp.Point p2 = pointList[pointList.Count - 1];
                        // The centre is the midpoint, truncated toward zero, so corners 10 and 15
                        // give 12.
                        int centerX = (int)((p1.X + p2.X) / 2.0);
                        int centerY = (int)((p1.Y + p2.Y) / 2.0);
                        // A zero difference gives a degenerate ellipse in that direction, for
                        // example when both points share an X value.
                        int axisX = Math.Abs(p1.X - p2.X);
                        int axisY = Math.Abs(p1.Y - p2.Y);

                        // outline
                        canvas.Ellipse(new RotatedRect(new Point2f(centerX, centerY), new Size2f(axisX, axisY), 0.0f),
                            color,
                            1,
                            OpenCvSharp.LineTypes.Link8);
                        
                        // fill
                        canvas.Ellipse(new RotatedRect(new Point2f(centerX, centerY), new Size2f(axisX, axisY), 0.0f),
                            color,
                            -1,
                            OpenCvSharp.LineTypes.Link8);
                    }
                    break;
                // Polygons are closed through all points: the outline pass draws the border and
                // FillPoly fills the interior with the same value.
                case "polygon":
                    // outline
                    canvas.DrawContours(contourList, -1, color, 1, OpenCvSharp.LineTypes.Link8);
                    // fill
                    canvas.FillPoly(contourList, color, OpenCvSharp.LineTypes.Link8);
                    break;
                // Unrecognised shape names leave the canvas untouched, so those labels do not
                // appear in the rendered mask.
                default:
                    break;
            }
        }
    }
}
