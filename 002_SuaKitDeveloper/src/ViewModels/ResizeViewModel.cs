/*
 * Lets the user choose a new size for project images, preview it and write resized files.
 * ImageData is shown through the filtered CurrentDatas view; selecting an image loads its bitmap
 * and label strokes into a Zoombox and proposes a size within the min sizes and the MaxPixelCount,
 * MaxWidth and MaxHeight of the selected model capacity. Resize commands change only in-memory
 * data, mainly the AfterImages copies, while OnApplyCommand writes files and sends a view change
 * message. ProjectInfo must be set before SetHighResolutionImages and InitService;
 * InitSelectedImage picks the first image once every control and size limit is set.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using TalmeVo;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using CyteVel.Views.PopupWindows.Views;
using DalmeDor.Message;
using DalmeDor.Model.Core;
using DeviceType = DalmeDor.Model.OldData.TrainModels.DeviceType;
using GpuDeviceModel = DalmeDor.Model.OldData.TrainModels.GpuDeviceModel;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.ProjectService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit.Zoombox;
using Point = System.Windows.Point;

namespace CyteVel.ViewModels
{

    public class ResizeViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled by SetHighResolutionImages with the images whose files were pointed at the temp
        /// folder. InitService appends them to ImageData, adds a CopyImageData copy of each to
        /// AfterImages, and then sets this back to null so a second InitService call does not add
        /// them again.
        /// </summary>
        public IList<ImageModel> HightResolutionImages { get; set; }
        /// <summary>
        /// Every FilePath of the high-resolution images as it was before SetHighResolutionImages
        /// rewrote it to the temp copy. ClearHighResolutionImages deletes each of these files that
        /// still exists, so the list has to be captured before the paths change.
        /// </summary>
        public IList<string> _highResolutionOriginalPathList { get; set; }

        #region Information Properties
        /// <summary>
        /// Folder name under ProjectPath/ProjectName that holds the reduced copies of
        /// high-resolution images. SetHighResolutionImages deletes and recreates it, and
        /// ClearHighResolutionImages deletes it when the screen is left by cancel or by apply
        /// without resizing.
        /// </summary>
        private const string TEMP_IMAGES_PATH = "temp_images";

        /// <summary>
        /// Counters shown with the grid. UpdateDataInfo fills it in InitService, and the selection
        /// handlers write Selected, using 1 for a single chosen image and the list count when
        /// several are chosen.
        /// </summary>
        private DataInfoModel _dataInfo;
        public DataInfoModel DataInfo
        {
            get { return _dataInfo; }
            set
            {
                _dataInfo = value;
                RaisePropertyChanged("DataInfo");
            }
        }

        /// <summary>
        /// The images in their current state, used as CurrentDatas.Source for the grid. Resize
        /// commands record TempResizeWidth, TempResizeHeight, IsResized and file validity here,
        /// while the width and height that change are those of the matching AfterImages entry;
        /// entries of the two lists are matched by the FilePath of their first file.
        /// </summary>
        private List<ImageModel> _imageData;
        public List<ImageModel> ImageData
        {
            get
            {
                return _imageData;
            }
            set
            {
                _imageData = value;
            }
        }

        /// <summary>
        /// Working copies that carry the pending size and the rescaled label and mask points.
        /// OnRestoreCommand copies the original size and labels back into them, OnApplyCommand
        /// replaces the whole list with the rebuilt images sorted by Num, and OnGoProjectCommand
        /// empties it.
        /// </summary>
        private List<ImageModel> _afterImages;
        public List<ImageModel> AfterImages
        {
            get
            {
                return _afterImages;
            }
            set
            {
                _afterImages = value;
            }
        }

        /// <summary>
        /// Anchor of the selection, with a public setter. The plain-click branch of
        /// OnManySelectCommand and InitSelectedImage set it, apply and cancel clear it,
        /// OnImageSelectChangedCommand reads it to load the preview, and shift-range selection
        /// counts from its index.
        /// </summary>
        private ImageModel _selectedImage;
        public ImageModel SelectedImage
        {
            get
            {
                return _selectedImage;
            }
            set
            {
                _selectedImage = value;
                RaisePropertyChanged("SelectedImage");
            }
        }

        /// <summary>
        /// Wraps ImageData for the grid. InitService hooks its Filter event to CurrentImages_Filter
        /// and hands it to the image service, whose RefreshSearchFilter re-applies
        /// SearchFilterCollection to it.
        /// </summary>
        private CollectionViewSource _currentDatas;
        public CollectionViewSource CurrentDatas
        {
            get
            {
                return _currentDatas;
            }
            set
            {
                _currentDatas = value;
                RaisePropertyChanged("CurrentDatas");
            }
        }

        private ProjectInfoModel _projectInfo;
        public ProjectInfoModel ProjectInfo
        {
            get
            {
                return _projectInfo;
            }
            set
            {
                _projectInfo = value;
                RaisePropertyChanged("ProjectInfo");
            }
        }

        /// <summary>
        /// Search rows edited in the view. The same instance is given to the image service in
        /// InitService, so adding or removing rows here changes what the next refresh filters on;
        /// it starts with one ALL row.
        /// </summary>
        private ObservableCollection<SearchFilterModel> _searchFilterCollection;
        public ObservableCollection<SearchFilterModel> SearchFilterCollection
        {
            get
            {
                return _searchFilterCollection;
            }
            set
            {
                _searchFilterCollection = value;
                RaisePropertyChanged("SearchFilterCollection");
            }
        }

        /// <summary>
        /// Text of the progress overlay; ShowRunDialog and HideRunDialog set it together with IsRun
        /// and IsProcessRun.
        /// </summary>
        private string _runMessage;
        public string RunMessage
        {
            get { return _runMessage; }
            set
            {
                _runMessage = value;
                RaisePropertyChanged("RunMessage");
            }
        }

        private bool _isRun;
        /// <summary>
        /// True while a long step runs; OnGoProjectCommand refuses to leave the screen while it is
        /// set.
        /// </summary>
        public bool IsRun
        {
            get { return _isRun; }
            set
            {
                _isRun = value;
                RaisePropertyChanged("IsRun");
            }
        }

        private bool _isProcessRun;
        public bool IsProcessRun
        {
            get { return _isProcessRun; }
            set
            {
                _isProcessRun = value;
                RaisePropertyChanged("IsProcessRun");
            }
        }

        /// <summary>
        /// Starts true. Showing the original sets it back to true, and showing the resized preview
        /// copies SelectedImage.IsResized into it.
        /// </summary>
        private bool _isResized = true;
        public bool IsResized
        {
            get { return _isResized; }
            set
            {
                _isResized = value;
                RaisePropertyChanged("IsResized");
            }
        }

        /// <summary>
        /// SetResizeStatus sets this and IsUsingRatio to true, and InitRatio sets both to false
        /// when the images do not share one width-to-height ratio or the list is empty.
        /// OnRestoreCommand uses the pair to pick the sizes it passes to UpdateInvalidImages.
        /// </summary>
        private bool _isEnableRatio;
        public bool IsEnableRatio
        {
            get
            {
                return _isEnableRatio;
            }
            set
            {
                _isEnableRatio = value;
                RaisePropertyChanged("IsEnableRatio");
            }
        }

        private bool _isUsingRatio;
        /// <summary>
        /// When true, the width and height handlers derive the other side from _imageRatio and the
        /// scale slider writes ResizeWidth and ResizeHeight; when false, width and height are
        /// edited independently.
        /// </summary>
        public bool IsUsingRatio
        {
            get
            {
                return _isUsingRatio;
            }
            set
            {
                _isUsingRatio = value;
                RaisePropertyChanged("IsUsingRatio");
            }
        }

        /// <summary>
        /// Upper bound for width times height. SetResizeStatus copies it from ProjectInfo, and
        /// choosing a model capacity replaces it with that capacity's width times height, so a 1414
        /// x 707 capacity gives 999698.
        /// </summary>
        public double MaxPixelCount = 0;

        private float ModelCapacityRatio { get; set; } = 1;
        /// <summary>
        /// Height divided by width, taken from the largest width and the largest height of the
        /// images, which may belong to different images; 1 when ratio mode is off. The width
        /// handler multiplies by it and the height handler divides: at 0.5, typing width 300 yields
        /// height (int)(300 * 0.5 + 0.5) = 150, and typing height 150 yields width 300.
        /// </summary>
        private float _imageRatio = 1;

        /// <summary>
        /// True while a size text box has focus. The width and height text handlers act only while
        /// it is set, and in ratio mode the scale slider handler leaves the sizes alone while it is
        /// set, so the two inputs do not overwrite each other.
        /// </summary>
        private bool _inputSize = false;

        /// <summary>
        /// Lowest allowed scale in percent for the selected image, supplied by UpdateResizeRatio;
        /// typed and stepped scale values are clamped to MinScale..MaxScale.
        /// </summary>
        private double _minScale;
        public double MinScale
        {
            get { return _minScale; }
            set
            {
                _minScale = value;
                RaisePropertyChanged("MinScale");
            }
        }

        private double _maxScale;
        public double MaxScale
        {
            get { return _maxScale; }
            set
            {
                _maxScale = value;
                RaisePropertyChanged("MaxScale");
            }
        }

        private double _scaleValue;
        /// <summary>
        /// Target size as a percentage of the original, so 100 keeps the size. The width and height
        /// handlers recompute it from an entered size, and the scale handlers turn it back into
        /// ResizeWidth and ResizeHeight.
        /// </summary>
        public double ScaleValue
        {
            get { return _scaleValue; }
            set
            {
                _scaleValue = value;
                RaisePropertyChanged("ScaleValue");
            }
        }

        private double _zoomScaleValue;
        /// <summary>
        /// Mirror of the Zoombox scale: the zoom handlers push it into the Zoombox, and the
        /// Zoombox's CurrentViewChanged event writes the actual scale back.
        /// </summary>
        public double ZoomScaleValue
        {
            get { return _zoomScaleValue; }
            set
            {
                _zoomScaleValue = value;
                RaisePropertyChanged("ZoomScaleValue");
            }
        }

        private bool _isEnableLabelMask = false;
        /// <summary>
        /// True when the selected image has at least one user label or mask, counted at the end of
        /// OnImageSelectChangedCommand.
        /// </summary>
        public bool IsEnableLabelMask
        {
            get { return _isEnableLabelMask; }
            set
            {
                _isEnableLabelMask = value;
                RaisePropertyChanged("IsEnableLabelMask");
            }
        }

        /// <summary>
        /// These flags are computed from ProjectInfo on every read, so they follow the project type
        /// and input type rather than stored state.
        /// </summary>
        public bool IsLabelVisibility => ProjectInfo.ProjectType == ProjectType.OneClassLearning || ProjectInfo.ProjectType == ProjectType.Classification;
        public bool IsPixelLabeledVisibility => ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single;
        public bool IsPixelNotLabeledVisibility => ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single;
        public bool IsLabeledNumVisibility => ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection;
        public bool IsNoiseHigherVisibility => ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single;
        public bool IsNoiseLowerVisibility => ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single;



        private int _originWidth;
        /// <summary>
        /// Size of the selected original, copied from the ImageModel rather than from the bitmap;
        /// set to 0 when the bitmap fails to load, which makes the scale handlers skip their size
        /// calculation.
        /// </summary>
        public int OriginWidth
        {
            get { return _originWidth; }
            set
            {
                _originWidth = value;
                RaisePropertyChanged("OriginWidth");
            }
        }

        private int _originHeight;
        public int OriginHeight
        {
            get { return _originHeight; }
            set
            {
                _originHeight = value;
                RaisePropertyChanged("OriginHeight");
            }
        }

        private BitmapSource _originalViewImage;
        /// <summary>
        /// Bitmap of the selected image's first file, loaded by SetBackground; UpdateResizeImage
        /// resamples it to build the resized preview.
        /// </summary>
        public BitmapSource OriginalViewImage
        {
            get
            {
                return _originalViewImage;
            }
            set
            {
                _originalViewImage = value;
            }
        }

        private StrokeCollection _originalMarks;
        /// <summary>
        /// Strokes of the original image, filled from the draw service with masks first and labels
        /// second.
        /// </summary>
        public StrokeCollection OriginalMarks
        {
            get
            {
                return _originalMarks;
            }
            set
            {
                _originalMarks = value;
                RaisePropertyChanged("OriginalMarks");
            }
        }

        private int _resizeWidth;
        public int ResizeWidth
        {
            get { return _resizeWidth; }
            set
            {
                _resizeWidth = value;
                RaisePropertyChanged("ResizeWidth");
            }
        }

        private int _resizeHeight;
        public int ResizeHeight
        {
            get { return _resizeHeight; }
            set
            {
                _resizeHeight = value;
                RaisePropertyChanged("ResizeHeight");
            }
        }

        /// <summary>
        /// Size of the last preview UpdateResizeImage produced. Both resize modes apply these
        /// values, not ResizeWidth and ResizeHeight, to every image they touch.
        /// </summary>
        private int _afterWidth;
        public int AfterWidth
        {
            get { return _afterWidth; }
            set
            {
                _afterWidth = value;
                RaisePropertyChanged("AfterWidth");
            }
        }

        private int _afterHeight;
        public int AfterHeight
        {
            get { return _afterHeight; }
            set
            {
                _afterHeight = value;
                RaisePropertyChanged("AfterHeight");
            }
        }

        private BitmapSource _resizeViewImage;
        public BitmapSource ResizeViewImage
        {
            get
            {
                return _resizeViewImage;
            }
            set
            {
                _resizeViewImage = value;
            }
        }

        private StrokeCollection _resizeMarks;
        /// <summary>
        /// Strokes of the AfterImages copy of the selected image, refreshed after each resize and
        /// on each selection.
        /// </summary>
        public StrokeCollection ResizeMarks
        {
            get
            {
                return _resizeMarks;
            }
            set
            {
                _resizeMarks = value;
                RaisePropertyChanged("ResizeMarks");
            }
        }

        private int _viewWidth;
        /// <summary>
        /// Size given to the canvas; it follows OriginWidth and OriginHeight when the original is
        /// shown and AfterWidth and AfterHeight when the resized preview is shown.
        /// </summary>
        public int ViewWidth
        {
            get { return _viewWidth; }
            set
            {
                _viewWidth = value;
                RaisePropertyChanged("ViewWidth");
            }
        }

        private int _viewHeight;
        public int ViewHeight
        {
            get { return _viewHeight; }
            set
            {
                _viewHeight = value;
                RaisePropertyChanged("ViewHeight");
            }
        }

        private StrokeCollection _viewMarks;
        /// <summary>
        /// Strokes drawn over the view. They are cleared and refilled from OriginalMarks or
        /// ResizeMarks, and only when IsContainLabel is true.
        /// </summary>
        public StrokeCollection ViewMarks
        {
            get
            {
                return _viewMarks;
            }
            set
            {
                _viewMarks = value;
                RaisePropertyChanged("ViewMarks");
            }
        }

        private BitmapSource _viewImage;
        public BitmapSource ViewImage
        {
            get { return _viewImage; }
            set
            {
                _viewImage = value;
                RaisePropertyChanged("ViewImage");
            }
        }

        private bool _isShowResized = false;
        /// <summary>
        /// Paired with IsShowOriginal. The view switches test IsShowOriginal first, so the resized
        /// preview appears only when IsShowOriginal is false and this is true.
        /// </summary>
        public bool IsShowResized
        {
            get
            {
                return _isShowResized;
            }
            set
            {
                _isShowResized = value;
                RaisePropertyChanged("IsShowResized");
            }
        }

        private bool _isShowOriginal = true;
        public bool IsShowOriginal
        {
            get
            {
                return _isShowOriginal;
            }
            set
            {
                _isShowOriginal = value;
                RaisePropertyChanged("IsShowOriginal");
            }
        }

        private bool _isEnableResized = true;
        /// <summary>
        /// Set to false in OnImageSelectChangedCommand when the selected bitmap has zero size, and
        /// back to true when it loads.
        /// </summary>
        public bool IsEnableResized
        {
            get
            {
                return _isEnableResized;
            }
            set
            {
                _isEnableResized = value;
                RaisePropertyChanged("IsEnableResized");
            }
        }

        private string _sizeBorderColor = "#000000";
        /// <summary>
        /// Border color of the size inputs: "#000000" when the size passes the checks and "#FF0000"
        /// when it does not. OnImageSelectChangedCommand derives ScaleValue from the size only
        /// while it holds "#000000".
        /// </summary>
        public string SizeBorderColor
        {
            get { return _sizeBorderColor; }
            set
            {
                _sizeBorderColor = value;
                RaisePropertyChanged("SizeBorderColor");
            }
        }

        private bool _isContainLabel = false;
        /// <summary>
        /// True for segmentation, detection and single-input classification projects, set in
        /// InitService; when false, ViewMarks stays empty.
        /// </summary>
        public bool IsContainLabel
        {
            get { return _isContainLabel; }
            set
            {
                _isContainLabel = value;
                RaisePropertyChanged("IsContainLabel");
            }
        }

        private List<GpuDeviceModel> _gpuItems;
        /// <summary>
        /// Devices of GPU kind, rebuilt by SetGPUs. SelectedGpu is the entry at SelectedGpuIndex
        /// and decides which GPU conditions become model capacity entries.
        /// </summary>
        public List<GpuDeviceModel> GpuItems
        {
            get { return _gpuItems; }
            set
            {
                _gpuItems = value;
                RaisePropertyChanged("GpuItems");
            }
        }

        private GpuDeviceModel _selectedGpu;
        public GpuDeviceModel SelectedGpu
        {
            get { return _selectedGpu; }
            set
            {
                _selectedGpu = value;
                RaisePropertyChanged("SelectedGpu");
            }
        }

        private ObservableCollection<ModelCapacityModel> _modelCapacityItems;
        /// <summary>
        /// One entry per GPU condition of the selected GPU, built in SetResizeStatus for
        /// single-input classification projects. SelectedModelCapacity sets MaxPixelCount, MaxWidth
        /// and MaxHeight through OnModelCapaSelectChangedCommand.
        /// </summary>
        public ObservableCollection<ModelCapacityModel> ModelCapacityItems
        {
            get { return _modelCapacityItems; }
            set
            {
                _modelCapacityItems = value;
                RaisePropertyChanged("ModelCapacityItems");
            }
        }

        private ModelCapacityModel _selectedModelCapacity;
        public ModelCapacityModel SelectedModelCapacity
        {
            get { return _selectedModelCapacity; }
            set
            {
                _selectedModelCapacity = value;
                RaisePropertyChanged("SelectedModelCapacity");
            }
        }

        private int _classCount = 10;
        /// <summary>
        /// Starts at 10; OnClassCountChangedCommand only checks that it is positive before
        /// re-applying the capacity limits.
        /// </summary>
        public int ClassCount
        {
            get { return _classCount; }
            set
            {
                _classCount = value;
                RaisePropertyChanged("ClassCount");
            }
        }

        private int _modelCapaIndex = 0;
        /// <summary>
        /// Index of the last chosen capacity, kept so SetResizeStatus can re-select the same
        /// position after rebuilding ModelCapacityItems.
        /// </summary>
        public int ModelCapaIndex
        {
            get { return _modelCapaIndex; }
            set
            {
                _modelCapaIndex = value;
            }
        }

        private int _selectedGpuIndex = 0;
        /// <summary>
        /// Index SetGPUs uses to choose SelectedGpu from the rebuilt GpuItems list.
        /// </summary>
        public int SelectedGpuIndex
        {
            get { return _selectedGpuIndex; }
            set
            {
                _selectedGpuIndex = value;
            }
        }

        private int _maxWidth = 0;
        /// <summary>
        /// Largest allowed width. For projects other than single-input classification InitService
        /// sets it and MaxHeight to the square root of MaxPixelCount; otherwise both follow the
        /// selected capacity. InitSelectedImage waits until it is non-zero.
        /// </summary>
        public int MaxWidth
        {
            get { return _maxWidth; }
            set
            {
                _maxWidth = value;
                RaisePropertyChanged("MaxWidth");
            }
        }

        private int _maxHeight = 0;
        public int MaxHeight
        {
            get { return _maxHeight; }
            set
            {
                _maxHeight = value;
                RaisePropertyChanged("MaxHeight");
            }
        }

        private int _minWidth = 0;
        /// <summary>
        /// Smallest allowed width, copied from ProjectInfo.MinWidth in InitService;
        /// InitSelectedImage waits until it and the other limits are non-zero.
        /// </summary>
        public int MinWidth
        {
            get { return _minWidth; }
            set
            {
                _minWidth = value;
                RaisePropertyChanged("MinWidth");
            }
        }

        private int _minHeight = 0;
        public int MinHeight
        {
            get { return _minHeight; }
            set
            {
                _minHeight = value;
                RaisePropertyChanged("MinHeight");
            }
        }

        private bool _isFocusTextBox = false;
        public bool IsFocusTextBox
        {
            get { return _isFocusTextBox; }
            set
            {
                _isFocusTextBox = value;
            }
        }

        private int _processCount = 0;
        /// <summary>
        /// Progress counters for the overlay: resize and apply set TotalCount first and raise
        /// ProcessCount on the UI thread as each image finishes.
        /// </summary>
        public int ProcessCount
        {
            get { return _processCount; }
            set
            {
                _processCount = value;
                RaisePropertyChanged("ProcessCount");
            }
        }

        private int _totalCount = 0;
        public int TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }

        private bool _okVisible = false;
        public bool OkVisible
        {
            get { return _okVisible; }
            set
            {
                _okVisible = value;
                RaisePropertyChanged("OkVisible");
            }
        }
        private bool _resizeChangedSyncFlag = false;
        /// <summary>
        /// Set by a width or height handler in ratio mode just before it writes both ResizeWidth
        /// and ResizeHeight. When writing the other side makes its text box raise the other
        /// handler, that handler finds the flag set, clears it and returns instead of recalculating
        /// from an already rounded value.
        /// </summary>
        private bool ResizeChangedSyncFlag
        {
            get { return _resizeChangedSyncFlag; }
            set
            {
                _resizeChangedSyncFlag = value;
                RaisePropertyChanged("ResizeChangedSyncFlag");
            }
        }
        #endregion

        #region Command Properties
        /// <summary>
        /// Command properties are bound from the view; the constructor creates them through
        /// InitCommand, its Init*Command helpers and InitImageDataGridCommand.
        /// </summary>
        public ICommand ViewLoadingCommand { get; set; }

        public ICommand GoProjectCommand { get; set; }

        public ICommand ApplyCommand { get; set; }
        public ICommand ModelCapaSelectChangedCommand { get; set; }

        /// <summary>
        /// Zoom commands change ZoomScaleValue, which OnZoomScaleChangedCommand applies to the
        /// Zoombox.
        /// </summary>
        public ICommand ZoomScaleValueChangedCommand { get; set; }
        public ICommand ZoomScaleMinusCommand { get; set; }
        public ICommand ZoomScalePlusCommand { get; set; }

        public ICommand ClassCountChangedCommand { get; set; }

        public ICommand ShowImageMemoCommand { get; set; }
        #endregion

        #region Ratio, Scale Control
        public ICommand ScaleValueTextChangedCommand { get; set; }
        public ICommand ScaleValueChangedCommand { get; set; }
        public ICommand ScaleDragCommand { get; set; }
        public ICommand ScaleMinusCommand { get; set; }
        public ICommand ScalePlusCommand { get; set; }
        #endregion

        #region Control
        /// <summary>
        /// Loaded commands hand their control to the view model; each stores only the first control
        /// it receives and then tries InitSelectedImage.
        /// </summary>
        public ICommand ImageDataGridLoadedCommand { get; set; }
        public ICommand ImageSelectChangedCommand { get; set; }

        public ICommand ZoomBoxLoadedCommand { get; set; }
        public ICommand ContentGridLoadedCommand { get; set; }
        public ICommand CanvasLoadedCommand { get; set; }
        public ICommand ZoomBoxMouseEnterCommand { get; set; }
        public ICommand ZoomBoxMouseLeaveCommand { get; set; }

        public ICommand ResizeCommand { get; set; }
        public ICommand RestoreCommand { get; set; }
        #endregion

        #region Filter
        /// <summary>
        /// Filter commands edit SearchFilterCollection and then refresh the grid view through the
        /// image service.
        /// </summary>
        public ICommand ChangedSearchTypeCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand AddSearchItemCommand { get; set; }
        public ICommand RemoveSearchItemCommand { get; set; }
        public ICommand FilterRefreshCommand { get; set; }
        #endregion

        public ICommand SetFilterCommand { get; set; }

        public ICommand SizeInputFocusCommand { get; set; }
        public ICommand SizeInputLostFocusCommand { get; set; }
        public ICommand ResizeWidthChangedCommand { get; set; }
        public ICommand ResizeHeightChangedCommand { get; set; }

        public ICommand ViewTypeChangeCommand { get; set; }

        public ICommand SizeOneByOneCommand { get; set; }
        public ICommand SizeFitToContentCommand { get; set; }

        public ICommand ShowLabelCommand { get; set; }

        #region Help
        public ICommand ShowHelpCommand { get; set; }
        #endregion

        #region Resize Ratio Apply
        public ICommand OnFixedRatioCommand { get; set; }
        public ICommand OffFixedRatioCommand { get; set; }
        #endregion

        public ICommand TextBoxFocusCommand { get; set; }
        public ICommand TextBoxLostFocusCommand { get; set; }

        public ICommand OkCommand { get; set; }
        public ICommand ImageDataGridMouseEnterCommand { get; set; }
        public ICommand ImageDataGridMouseLeaveCommand { get; set; }

        public ICommand ManySelectCommand { get; set; }

        public ICommand ValidateNumericInputCommand { get; set; }

        #region ViewModel Data Properties
        /// <summary>
        /// Project-type specific service built by InitDataService; it supplies the grid columns and
        /// the per-image scale range. It, _imageService and _drawService exist only after
        /// InitService, so commands using them must not run earlier.
        /// </summary>
        private DataService _dataService;
        private PelvoNia.ImageService.ImageService _imageService;
        /// <summary>
        /// Turns the masks and labels of its CurrentImage into strokes; CurrentImage is switched
        /// between the selected image and its AfterImages copy before each GetMasks and GetLabels
        /// call.
        /// </summary>
        private PelvoNia.DrawingService.DrawingService _drawService;

        /// <summary>
        /// IsInitSelectedImage becomes true once InitSelectedImage has chosen the first image.
        /// IsUserInput becomes true at the first size change after that, and from then on selection
        /// changes keep the entered size instead of proposing one; OnModelCapaSelectChangedCommand
        /// resets it.
        /// </summary>
        private bool IsInitSelectedImage = false;
        private bool IsUserInput = false;
        #endregion

        /// <summary>
        /// Set while selection code runs, so the scale and size handlers raised by the bound
        /// properties it writes return without recalculating.
        /// </summary>
        private bool OnImageSelectionFlag = false;

        #region Resize Get Ratio Properties
        /// <summary>
        /// Width and height of the selected capacity; their product becomes MaxPixelCount.
        /// </summary>
        private double _maxImageWidth = 0;
        private double _maxImageHeight = 0;

        /// <summary>
        /// Controls handed over by the Loaded commands. Several methods call into _resizeZoombox
        /// and _imageDataGrid directly, so they expect the view to have loaded first.
        /// </summary>
        private DataGrid _imageDataGrid = null;
        private Zoombox _resizeZoombox = null;
        private Grid _resizeGrid = null;
        private InkCanvas _resizeCanvas = null;

        /// <summary>
        /// Project manager from InitService; OnApplyCommand passes it the list of added and
        /// replaced files.
        /// </summary>
        private PelvoNia.ProjectService.ProjectManager _manager = null;
        #endregion

        /// <summary>
        /// True only during InitService, so OnClassCountChangedCommand ignores changes raised while
        /// the screen is being set up.
        /// </summary>
        private bool _init = false;
        /// <summary>
        /// Modifier state read by OnManySelectCommand and the SelectMany methods; nothing in this
        /// class sets these public fields.
        /// </summary>
        public bool _isDownShiftKey = false;
        public bool _isDownCtrlKey = false;
        /// <summary>
        /// True while the pointer is over the image grid, driven by the grid's mouse enter and
        /// leave commands; row clicks are handled only while it is set.
        /// </summary>
        private bool _isEnterImageDataGrid = false;

        /// <summary>
        /// Images in the current multi-selection, in the order they were added, each with
        /// IsSelected true. The shift-arrow methods read the first and last entries as the two ends
        /// of the range; single resize and restore act on every entry.
        /// </summary>
        private List<ImageModel> _selectedImages = new List<ImageModel>();
        /// <summary>
        /// True while apply or cancel clears the selection, so the width and height handlers ignore
        /// text changes raised by that clearing.
        /// </summary>
        private bool _checkProcessingFlag = false;

        /// <summary>
        /// The previously selected single image, so its IsSelected can be cleared when another
        /// image is chosen. It starts as an empty ImageModel that matches no grid row.
        /// </summary>
        private ImageModel _beforeSelectedSingle = new ImageModel();
        /// <summary>
        /// Creates the collections and an empty ProjectInfo first, then the commands; no service
        /// exists until InitService runs.
        /// </summary>
        public ResizeViewModel()
        {
            InitData();
            InitCommand();
            InitImageDataGridCommand();
        }

        /// <summary>
        /// Commands for the image grid's mouse enter, mouse leave and button events.
        /// </summary>
        private void InitImageDataGridCommand()
        {
            ImageDataGridMouseEnterCommand = new RelayCommand(OnMouseEnterCommand);
            ImageDataGridMouseLeaveCommand = new RelayCommand(OnMouseLeaveCommand);

            ManySelectCommand = new RelayCommand<MouseButtonEventArgs>(OnManySelectCommand);
        }

        /// <summary>
        /// Extends or shrinks a shift-selection by one row upward. With no range yet, it adds the
        /// row above SelectedImage and then SelectedImage itself. With a range, Small and Large are
        /// the indexes of the first and last entries added; if the anchor lies above Large the
        /// range shrinks by unselecting Large, otherwise the row above Small is added. Example:
        /// anchor 5, first press gives [4, 5]; the second press sees Small 4 and Large 5, the
        /// anchor is not above Large, so row 3 is added.
        /// </summary>
        public void SelectManyPreviousItem()
        {
            if (_isDownShiftKey)
            {
                DataGrid targetGrid = this._imageDataGrid;

                var convertedList = CurrentDatas.View.Cast<ImageModel>().ToList();

                if (SelectedImage != null && _selectedImages.Count == 0)
                {
                    var selectedIndex = convertedList.IndexOf(SelectedImage);
                    // At the top row there is nothing to add, so only the selected count is
                    // refreshed.
                    if (selectedIndex == 0)
                    {
                        if (_selectedImages.Count > 0)
                        {
                            DataInfo.Selected = _selectedImages.Count;
                        }
                        else if (SelectedImage != null)
                        {
                            DataInfo.Selected = 1;
                        }
                        return;
                    }
                    var newIndex = selectedIndex - 1;
                    var newItem = convertedList[newIndex];
                    newItem.IsSelected = true;

                    _selectedImages.Add(newItem);
                    targetGrid.ScrollIntoView(newItem);

                    // The anchor joins the list after its neighbour, so the first entry is the
                    // neighbour and the last is the anchor.
                    if (!_selectedImages.Contains(SelectedImage))
                    {
                        _selectedImages.Add(SelectedImage);
                    }

                    Console.WriteLine("!");
                }
                else
                {
                    // No range and no anchor to extend from.
                    if (_selectedImages.Count < 1)
                        return;

                    var currentItem = convertedList.IndexOf(SelectedImage);

                    var lastSelectionItem = _selectedImages[_selectedImages.Count - 1];
                    var firstSelectionItem = _selectedImages[0];

                    var lastSelection = convertedList.IndexOf(lastSelectionItem);
                    var firstSelection = convertedList.IndexOf(firstSelectionItem);

                    var Large = 0;
                    var Small = 0;

                    #region Base
                    // Order the two end indexes; equal indexes mean a one-entry range.
                    if (lastSelection > firstSelection)
                    {
                        Small = firstSelection;
                        Large = lastSelection;
                    }
                    else
                    {
                        /// 짜진 조건문이지만 혹시나 나오는 결과를 대비해서 설정해 놓은 것.
                        if (lastSelection < firstSelection)
                        {
                            Large = firstSelection;
                            Small = lastSelection;
                        }
                        else
                        {
                            Large = lastSelection;
                            Small = lastSelection;
                        }
                    }
                    #endregion

                    // The range reaches below the anchor, so moving up removes its lower end.
                    if (currentItem < Large)
                    {
                        var removeImage = convertedList[Large];

                        removeImage.IsSelected = false;
                        _selectedImages.Remove(removeImage);
                    }
                    else
                    {
                        // The range is at or above the anchor: add the row above Small unless
                        // Small is already the top row.
                        if (currentItem > Small)
                        {
                            if (Small == 0)
                            {
                                if (_selectedImages.Count > 0)
                                {
                                    DataInfo.Selected = _selectedImages.Count;
                                }
                                else if (SelectedImage != null)
                                {
                                    DataInfo.Selected = 1;
                                }

                                return;
                            }

                            var newIndex = Small - 1;

                            var newImageData = convertedList[newIndex];
                            newImageData.IsSelected = true;

                            _selectedImages.Add(newImageData);

                            targetGrid.ScrollIntoView(newImageData);
                        }
                        else
                        {
                            if (Small == 0)
                            {
                                if (_selectedImages.Count > 0)
                                {
                                    DataInfo.Selected = _selectedImages.Count;
                                }
                                else if (SelectedImage != null)
                                {
                                    DataInfo.Selected = 1;
                                }

                                return;
                            }

                            var newIndex = Small - 1;

                            var newImageData = convertedList[newIndex];
                            newImageData.IsSelected = true;

                            _selectedImages.Add(newImageData);

                            targetGrid.ScrollIntoView(newImageData);

                        }
                    }
                }

                // Reflect the new range size in DataInfo.
                if (_selectedImages.Count > 0)
                {
                    DataInfo.Selected = _selectedImages.Count;
                }
                else if (SelectedImage != null)
                {
                    DataInfo.Selected = 1;
                }
            }
        }

        /// <summary>
        /// Mirror of SelectManyPreviousItem for one row downward. With no range it adds the row
        /// below SelectedImage and then the anchor. With a range, an anchor above Large extends it
        /// by Large + 1 when that row exists, an anchor below Small shrinks it by unselecting
        /// Small, and an anchor at or above Small adds Large + 1 unless Large is the last row.
        /// Example: Shift+Up from anchor 5 gives [4, 5]; Shift+Down then sees Small 4 above the
        /// anchor and unselects row 4.
        /// </summary>
        public void SelectManyNextItem()
        {
            if (_isDownShiftKey)
            {
                DataGrid targetGrid = this._imageDataGrid;

                var convertedList = CurrentDatas.View.Cast<ImageModel>().ToList();

                if (SelectedImage != null && _selectedImages.Count == 0)
                {
                    var selectedIndex = convertedList.IndexOf(SelectedImage);

                    // Anchor on the last row: nothing to add.
                    if (selectedIndex == convertedList.IndexOf(convertedList.Last()))
                    {
                        if (_selectedImages.Count > 0)
                        {
                            DataInfo.Selected = _selectedImages.Count;
                        }
                        else if (SelectedImage != null)
                        {
                            DataInfo.Selected = 1;
                        }

                        return;
                    }
                    var newIndex = selectedIndex + 1;
                    var newItem = convertedList[newIndex];
                    newItem.IsSelected = true;

                    _selectedImages.Add(newItem);
                    targetGrid.ScrollIntoView(newItem);

                    if (!_selectedImages.Contains(SelectedImage))
                    {
                        _selectedImages.Add(SelectedImage);
                    }
                }
                else
                {
                    if (_selectedImages.Count < 1)
                        return;

                    var currentItem = convertedList.IndexOf(SelectedImage);

                    var lastSelectionItem = _selectedImages[_selectedImages.Count - 1];
                    var firstSelectionItem = _selectedImages[0];

                    var lastSelection = convertedList.IndexOf(lastSelectionItem);
                    var firstSelection = convertedList.IndexOf(firstSelectionItem);

                    var Large = 0;
                    var Small = 0;

                    #region Base
                    if (lastSelection > firstSelection)
                    {
                        Small = firstSelection;
                        Large = lastSelection;
                    }
                    else
                    {
                        /// 짜진 조건문이지만 혹시나 나오는 결과를 대비해서 설정해 놓은 것.
                        if (lastSelection < firstSelection)
                        {
                            Small = lastSelection;
                            Large = firstSelection;
                        }
                        else
                        {
                            Large = lastSelection;
                            Small = lastSelection;
                        }
                    }
                    #endregion

                    // The range reaches below the anchor: grow it at the bottom if a row remains.
                    if (currentItem < Large)
                    {
                        var newIndex = Large + 1;

                        if (newIndex < convertedList.Count)
                        {
                            var newImageData = convertedList[newIndex];
                            newImageData.IsSelected = true;

                            _selectedImages.Add(newImageData);

                            targetGrid.ScrollIntoView(newImageData);
                        }
                    }
                    else
                    {
                        // The range reaches above the anchor: moving down drops its top end.
                        if (currentItem > Small)
                        {
                            var removeImage = convertedList[Small];
                            removeImage.IsSelected = false;
                            _selectedImages.Remove(removeImage);
                        }
                        else
                        {
                            if (Large == convertedList.IndexOf(convertedList.Last()))
                            {
                                if (_selectedImages.Count > 0)
                                {
                                    DataInfo.Selected = _selectedImages.Count;
                                }
                                else if (SelectedImage != null)
                                {
                                    DataInfo.Selected = 1;
                                }
                                return;
                            }

                            var newIndex = Large + 1;

                            var newImageData = convertedList[newIndex];
                            newImageData.IsSelected = true;

                            _selectedImages.Add(newImageData);

                            targetGrid.ScrollIntoView(newImageData);
                        }
                    }
                }

                if (_selectedImages.Count > 0)
                {
                    DataInfo.Selected = _selectedImages.Count;
                }
                else if (SelectedImage != null)
                {
                    DataInfo.Selected = 1;
                }
            }
        }

        /// <summary>
        /// Handles a mouse button on the image grid. With Shift it marks every row from
        /// SelectedImage's index (0 when none) to the clicked row, inclusive; with Ctrl it toggles
        /// the clicked row; without either it makes the clicked row SelectedImage. Shift and Ctrl
        /// set e.Handled so the DataGrid does not change its own selection. A click can land on a
        /// Border or TextBlock of an image row or on a TextBlock of a file row. Example: anchor at
        /// index 2, shift-click on index 5 selects rows 2 to 5 and DataInfo.Selected becomes 4.
        /// </summary>
        private void OnManySelectCommand(MouseButtonEventArgs e)
        {
            if (_isDownShiftKey)
            {
                e.Handled = true;

                if (_isEnterImageDataGrid)
                {
                    var convertedList = CurrentDatas.View.Cast<ImageModel>().ToList();

                    // Types are compared exactly, so only a Border itself, not a subclass, counts
                    // as a row click.
                    if (e.OriginalSource.GetType() == typeof(Border))
                    {
                        var target = (Border)e.OriginalSource;

                        // Borders that do not belong to an image row are ignored.
                        if (target.DataContext.GetType() != typeof(ImageModel))
                            return;

                        // Guards the scale and size handlers while IsSelected and the ratio state
                        // change.
                        OnImageSelectionFlag = true;

                        var targetImageData = (ImageModel)target.DataContext;

                        // Without an anchor the range starts at the first row.
                        var selectedIndex = SelectedImage == null ? 0 : convertedList.IndexOf(SelectedImage);
                        var targetIndex = convertedList.IndexOf(targetImageData);

                        // The old range is unselected before the new one is built, so ranges do
                        // not accumulate.
                        if (_selectedImages.Count > 0)
                        {
                            _selectedImages.ForEach(element => element.IsSelected = false);
                            _selectedImages.Clear();
                        }

                        // The previous single selection keeps its mark only if it is still the
                        // anchor.
                        if (_beforeSelectedSingle != null)
                        {
                            if (_beforeSelectedSingle == SelectedImage)
                            {
                                _beforeSelectedSingle.IsSelected = true;
                            }
                            else
                            {
                                _beforeSelectedSingle.IsSelected = false;
                            }
                        }

                        // Walk from the lower index to the higher one so both click directions
                        // give the same range.
                        if (selectedIndex <= targetIndex)
                        {
                            for (int i = selectedIndex; i <= targetIndex; i++)
                            {
                                convertedList[i].IsSelected = true;
                                _selectedImages.Add(convertedList[i]);
                            }
                        }
                        else
                        {
                            for (int i = targetIndex; i <= selectedIndex; i++)
                            {
                                convertedList[i].IsSelected = true;
                                _selectedImages.Add(convertedList[i]);
                            }
                        }

                        // Counted before the anchor is appended; the range already includes the
                        // anchor's index.
                        DataInfo.Selected = _selectedImages.Count;

                        if (SelectedImage != null)
                        {
                            if (!_selectedImages.Contains(SelectedImage))
                            {
                                _selectedImages.Add(SelectedImage);
                            }
                        }

                        // Checks whether the selected images share one aspect ratio; InitRatio can
                        // switch ratio mode off but never on. The TextBlock branches below do not
                        // call it.
                        InitRatio(_selectedImages);

                        OnImageSelectionFlag = false;
                    }

                    // Text cells: the DataContext is either the image row or one of its file
                    // entries.
                    if (e.OriginalSource.GetType() == typeof(TextBlock))
                    {
                        var target = (TextBlock)e.OriginalSource;

                        if (target.DataContext.GetType() == typeof(ImageModel))
                        {
                            var targetImageData = (ImageModel)target.DataContext;

                            var selectedIndex = SelectedImage == null ? 0 : convertedList.IndexOf(SelectedImage);
                            var targetIndex = convertedList.IndexOf(targetImageData);

                            if (_selectedImages.Count > 0)
                            {
                                _selectedImages.ForEach(element => element.IsSelected = false);
                                _selectedImages.Clear();
                            }

                            if (_beforeSelectedSingle != null)
                            {
                                if (_beforeSelectedSingle == SelectedImage)
                                {
                                    _beforeSelectedSingle.IsSelected = true;
                                }
                                else
                                {
                                    _beforeSelectedSingle.IsSelected = false;
                                }
                            }

                            if (selectedIndex <= targetIndex)
                            {
                                for (int i = selectedIndex; i <= targetIndex; i++)
                                {
                                    convertedList[i].IsSelected = true;
                                    _selectedImages.Add(convertedList[i]);
                                }
                            }
                            else
                            {
                                for (int i = targetIndex; i <= selectedIndex; i++)
                                {
                                    convertedList[i].IsSelected = true;
                                    _selectedImages.Add(convertedList[i]);
                                }
                            }

                            DataInfo.Selected = _selectedImages.Count;
                        }
                        else if (target.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            var lastSelection = (ImagePathModel)target.DataContext;
                            var selectedIndex = SelectedImage == null ? 0 : convertedList.IndexOf(SelectedImage);
                            // A file entry is mapped to the image whose ImageFiles contains that
                            // same object; First throws when no image contains it.
                            var targetImageData = convertedList.First(element => element.ImageFiles.Any(item => item == lastSelection));
                            var targetIndex = convertedList.IndexOf(targetImageData);

                            if (_selectedImages.Count > 0)
                            {
                                _selectedImages.ForEach(element => element.IsSelected = false);
                                _selectedImages.Clear();
                            }

                            if (_beforeSelectedSingle != null)
                            {
                                if (_beforeSelectedSingle == SelectedImage)
                                {
                                    _beforeSelectedSingle.IsSelected = true;
                                }
                                else
                                {
                                    _beforeSelectedSingle.IsSelected = false;
                                }
                            }

                            if (selectedIndex <= targetIndex)
                            {

                                for (int i = selectedIndex; i <= targetIndex; i++)
                                {
                                    convertedList[i].IsSelected = true;
                                    _selectedImages.Add(convertedList[i]);
                                }
                            }
                            else
                            {
                                for (int i = targetIndex; i <= selectedIndex; i++)
                                {
                                    convertedList[i].IsSelected = true;
                                    _selectedImages.Add(convertedList[i]);
                                }
                            }

                            DataInfo.Selected = _selectedImages.Count;
                        }
                    }
                }
            }
            else if (_isDownCtrlKey)
            {
                // Ctrl-click toggles one row without clearing the others.
                e.Handled = true;

                var convertedList = CurrentDatas.View.Cast<ImageModel>().ToList();

                if (_isEnterImageDataGrid)
                {


                    if (e.OriginalSource.GetType() == typeof(Border))
                    {
                        var target = (Border)e.OriginalSource;

                        if (target.DataContext.GetType() != typeof(ImageModel))
                            return;

                        OnImageSelectionFlag = true;

                        var targetImageData = (ImageModel)target.DataContext;

                        // Flip the clicked row, then bring _selectedImages in line with its new
                        // state; the anchor is added first so it stays part of the selection.
                        targetImageData.IsSelected = !targetImageData.IsSelected;

                        if (SelectedImage != null)
                        {
                            if (!_selectedImages.Contains(SelectedImage))
                            {
                                _selectedImages.Add(SelectedImage);
                            }
                        }

                        if (targetImageData.IsSelected)
                        {
                            if (!_selectedImages.Contains(targetImageData))
                            {
                                _selectedImages.Add(targetImageData);
                            }
                        }
                        else
                        {
                            if (_selectedImages.Contains(targetImageData))
                            {
                                _selectedImages.Remove(targetImageData);
                            }
                        }

                        DataInfo.Selected = _selectedImages.Count;

                        InitRatio(_selectedImages);

                        OnImageSelectionFlag = false;
                    }
                    else if (e.OriginalSource.GetType() == typeof(TextBlock))
                    {
                        var target = (TextBlock)e.OriginalSource;

                        if (target.DataContext.GetType() == typeof(ImageModel))
                        {
                            var targetImageData = (ImageModel)target.DataContext;

                            targetImageData.IsSelected = !targetImageData.IsSelected;

                            if (SelectedImage != null)
                            {
                                if (!_selectedImages.Contains(SelectedImage))
                                {
                                    _selectedImages.Add(SelectedImage);
                                }
                            }

                            if (targetImageData.IsSelected)
                            {
                                if (!_selectedImages.Contains(targetImageData))
                                {
                                    _selectedImages.Add(targetImageData);
                                }
                            }
                            else
                            {
                                if (_selectedImages.Contains(targetImageData))
                                {

                                    _selectedImages.Remove(targetImageData);
                                }
                            }

                            DataInfo.Selected = _selectedImages.Count;
                        }
                        else if (target.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            // The file row is mapped to its owning image before toggling.
                            var lastPath = (ImagePathModel)target.DataContext;

                            var targetImageData = convertedList.First(element => element.ImageFiles.Any(item => item == lastPath));

                            targetImageData.IsSelected = !targetImageData.IsSelected;

                            if (SelectedImage != null)
                            {
                                if (!_selectedImages.Contains(SelectedImage))
                                {
                                    _selectedImages.Add(SelectedImage);
                                }
                            }

                            if (targetImageData.IsSelected)
                            {
                                if (!_selectedImages.Contains(targetImageData))
                                {
                                    _selectedImages.Add(targetImageData);
                                }
                            }
                            else
                            {
                                if (_selectedImages.Contains(targetImageData))
                                {
                                    _selectedImages.Remove(targetImageData);
                                }
                            }

                            DataInfo.Selected = _selectedImages.Count;
                        }
                    }
                }
            }
            else
            {
                // Plain click: select one row through SelectedImage.
                if (_isEnterImageDataGrid)
                {
                    var convertedList = CurrentDatas.View.Cast<ImageModel>().ToList();

                    if (e.OriginalSource.GetType() == typeof(Border))
                    {
                        OnImageSelectionFlag = true;

                        var target = (Border)e.OriginalSource;
                        if (target.DataContext.GetType() == typeof(ImageModel))
                        {

                            var targetImageData = (ImageModel)target.DataContext;
                            var selectedIndex = convertedList.IndexOf(targetImageData);

                            // Passing through null makes a click on the already selected row still
                            // produce a SelectedImage change.
                            SelectedImage = null;
                            SelectedImage = convertedList[selectedIndex];
                        }

                        OnImageSelectionFlag = false;
                    }
                    if (e.OriginalSource.GetType() == typeof(TextBlock))
                    {
                        var target = (TextBlock)e.OriginalSource;
                        if (target.DataContext.GetType() == typeof(ImageModel))
                        {
                            var targetImageData = (ImageModel)target.DataContext;
                            var selectedIndex = convertedList.IndexOf(targetImageData);

                            SelectedImage = null;
                            SelectedImage = convertedList[selectedIndex];
                        }
                        else if (target.DataContext.GetType() == typeof(ImagePathModel))
                        {
                            var lastPath = (ImagePathModel)target.DataContext;
                            var targetImageData = convertedList.First(element => element.ImageFiles.Any(item => item == lastPath));

                            var selectedIndex = convertedList.IndexOf(targetImageData);

                            SelectedImage = null;
                            SelectedImage = convertedList[selectedIndex];
                        }
                    }
                }

                // Leave the event unhandled so the DataGrid also processes the click.
                e.Handled = false;
            }

        }

        private void OnMouseLeaveCommand()
        {
            _isEnterImageDataGrid = false;
        }

        private void OnMouseEnterCommand()
        {
            _isEnterImageDataGrid = true;
        }

        #region Initialize
        /// <summary>
        /// Creates empty lists and stroke collections so bindings and handlers have objects before
        /// InitService fills them; the filter list starts with one ALL row.
        /// </summary>
        private void InitData()
        {
            CurrentDatas = new CollectionViewSource();

            DataInfo = new DataInfoModel();
            SearchFilterCollection = new ObservableCollection<SearchFilterModel>(
                new List<SearchFilterModel>()
                {
                    new SearchFilterModel(SearchFilterTypes.ALL,"",FilterOperatorTypes.AND),
                });

            GpuItems = new List<GpuDeviceModel>();
            ImageData = new List<ImageModel>();
            AfterImages = new List<ImageModel>();

            ProjectInfo = new ProjectInfoModel();
            OriginalMarks = new StrokeCollection();
            ResizeMarks = new StrokeCollection();
            ViewMarks = new StrokeCollection();
            ModelCapacityItems = new ObservableCollection<ModelCapacityModel>();
        }

        /// <summary>
        /// Binds each command to its handler; the grouped Init*Command helpers create the remaining
        /// ones.
        /// </summary>
        private void InitCommand()
        {
            ViewLoadingCommand = new RelayCommand(OnViewLoadCommand);

            GoProjectCommand = new RelayCommand(OnGoProjectCommand);
            ApplyCommand = new RelayCommand(OnApplyCommand);
            SetFilterCommand = new RelayCommand<string>(OnSetFilterCommand);
            ModelCapaSelectChangedCommand = new RelayCommand(OnModelCapaSelectChangedCommand);

            ImageDataGridLoadedCommand = new RelayCommand<object>(OnImageDataGridLoadedCommand);
            ImageSelectChangedCommand = new RelayCommand(OnImageSelectChangedCommand);

            InitFilterCommand();
            InitControlCommand();
            InitRatioCommand();
            InitZoomCommand();
            InitSizeInputCommand();

            ZoomBoxMouseEnterCommand = new RelayCommand(OnZoomBoxMouseEnterCommand);
            ZoomBoxMouseLeaveCommand = new RelayCommand(OnZoomBoxMouseLeaveCommand);
            ResizeCommand = new RelayCommand<string>(OnResizeCommand);
            RestoreCommand = new RelayCommand(OnRestoreCommand);

            ClassCountChangedCommand = new RelayCommand(OnClassCountChangedCommand);
            ViewTypeChangeCommand = new RelayCommand(OnViewTypeChangeCommand);

            SizeOneByOneCommand = new RelayCommand(OnSizeOneByCommand);
            SizeFitToContentCommand = new RelayCommand(OnSizeFitCommand);

            ShowLabelCommand = new RelayCommand(OnShowLabelCommand);

            ShowHelpCommand = new RelayCommand(OnShowHelpCommand);
            TextBoxFocusCommand = new RelayCommand(OnTextBoxFocus);
            TextBoxLostFocusCommand = new RelayCommand(OnTextBoxLostFocus);

            OkCommand = new RelayCommand(OnOk);

            OnFixedRatioCommand = new RelayCommand(OnOnFixedRatioCommand);
            OffFixedRatioCommand = new RelayCommand(OnOffFixedRatioCommand);

            ShowImageMemoCommand = new RelayCommand<object>(OnShowImageMemoCommand);

            ValidateNumericInputCommand = new RelayCommand<System.Windows.Input.TextCompositionEventArgs>(OnValidateNumericInputCommand);
        }
        
        /// <summary>
        /// Cancels text input that does not parse as an Int32: "7" passes, while "-", "+", "." and
        /// letters fail TryParse and are rejected.
        /// </summary>
        private void OnValidateNumericInputCommand(TextCompositionEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            bool valid = Int32.TryParse(e.Text, out var dumy);
            if (!valid)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Turning the fixed ratio on recomputes both sides from ScaleValue and the original size,
        /// truncating instead of rounding: at 50 percent a 1920 x 1081 image becomes 960 x 540.
        /// </summary>
        private void OnOnFixedRatioCommand()
        {
            var calSize = (double)((double)ScaleValue / 100);
            int width = (int)(OriginWidth * calSize);
            int height = (int)(OriginHeight * calSize);

            ResizeWidth = width;
            ResizeHeight = height;

            CheckResizeStatus();
        }

        /// <summary>
        /// Turning it off keeps the current sizes and only re-checks them.
        /// </summary>
        private void OnOffFixedRatioCommand()
        {
            CheckResizeStatus();
        }

        /// <summary>
        /// Closes the overlay and sends a ViewChangeMessage with Message "Apply" through the
        /// default MvvmLight messenger.
        /// </summary>
        private void OnOk()
        {
            HideRunDialog();
            Messenger.Default.Send(new ViewChangeMessage
            {
                Order = MsgType.View,
                Index = 0,
                Message = "Apply"
            });
        }

        private void OnTextBoxLostFocus()
        {
            IsFocusTextBox = false;
        }

        private void OnTextBoxFocus()
        {
            IsFocusTextBox = true;
        }

        /// <summary>
        /// Opens the help window modally in the current culture.
        /// </summary>
        private void OnShowHelpCommand()
        {
            ResizeHelpView resizeHelpView = new ResizeHelpView();
            resizeHelpView.CurrentCulture = CurrentCulture;
            resizeHelpView.ShowDialog();
        }

        /// <summary>
        /// Prepares images too large to preview directly. It recreates the temp folder, stores
        /// every original file path, and for each file saves a copy whose width is capped at 20000
        /// with the height scaled by the same factor: 30000 x 15000 becomes 20000 x 10000, while
        /// narrower images are saved at their own size. Each file that saves points at its copy and
        /// has IsValid cleared. ProjectInfo's path and name must be set first, and InitService
        /// takes up the result.
        /// </summary>
        public void SetHighResolutionImages(IEnumerable<ImageModel> highImages)
        {
            string projectPath = ProjectInfo.ProjectPath;
            string projectName = ProjectInfo.ProjectName;

            string tempDataPath = Path.Combine(projectPath, projectName, TEMP_IMAGES_PATH);

            // Leftover copies are removed before new ones are written; if the folder cannot be
            // reset the method stops before touching any image and HightResolutionImages stays as
            // it was.
            try
            {
                if (Directory.Exists(tempDataPath))
                {
                    Directory.Delete(tempDataPath, true);
                }
                Directory.CreateDirectory(tempDataPath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return;
            }

            // Collected before the loop, because the loop replaces FilePath with the temp copy.
            _highResolutionOriginalPathList = new List<string>(highImages.SelectMany(img => img.ImageFiles).Select(f => f.FilePath));

            foreach (var item in highImages)
            {
                foreach (var itemPath in item.ImageFiles)
                {
                    string originalFilePath = itemPath.FilePath;
                    string origianlFileName = itemPath.FileName;

                    const int MAX_IMAGE_WIDTH = 20000;

                    var originWidth = item.ImageWidth;
                    var originHeight = item.ImageHeight;

                    double resizeWidth = originWidth >= MAX_IMAGE_WIDTH ? MAX_IMAGE_WIDTH : originWidth;
                    // Height keeps the aspect ratio: originHeight divided by the width reduction
                    // factor, so 15000 / (30000 / 20000) = 10000.
                    double resizeHeight = originHeight / (originWidth / resizeWidth);

                    ImageData originData = new ImageData();
                    ImageData resizeData = new ImageData();

                    try
                    {
                        originData = new ImageData(originalFilePath);

                        var result = UnitFunction.ResizeImage(originData, resizeData, (ulong)resizeWidth, (ulong)resizeHeight);


                        // A copy is accepted only when the resized data reports exactly the
                        // requested size, compared after truncating the doubles to ulong.
                        if (result == Status.SUCCESS && resizeData.GetWidth() == (ulong)resizeWidth && resizeData.GetHeight() == (ulong)resizeHeight)
                        {
                            string resizeFilePath = Path.Combine(tempDataPath, origianlFileName);
                            if (resizeData.Save(resizeFilePath))
                            {
                                // TempResizeWidth and TempResizeHeight keep the original size, not
                                // the capped one, so later validity checks in
                                // OnModelCapaSelectChangedCommand see the real dimensions.
                                item.TempResizeWidth = originWidth;
                                item.TempResizeHeight = originHeight;

                                itemPath.FilePath = resizeFilePath;
                                itemPath.IsValid = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Info(ex.Message);
                    }
                    finally
                    {
                        // Both ImageData objects start as empty instances, so they can be disposed
                        // even when loading failed.
                        originData.Dispose();
                        resizeData.Dispose();
                    }
                }

            }

            // A new list is made from the sequence; the ImageModel objects in it are the same ones
            // that were changed above.
            HightResolutionImages = new List<ImageModel>(highImages);
        }
        #endregion

        #region ViewChanged
        /// <summary>
        /// Re-fills ViewMarks after the label toggle: the strokes of the current view are added
        /// when IsContainLabel is true, otherwise the view is left without strokes. When neither
        /// view flag is set nothing changes.
        /// </summary>
        public void OnShowLabelCommand()
        {
            if (ViewMarks == null)
                return;

            if (IsShowOriginal)
            {

                if (IsContainLabel)
                {
                    ViewMarks.Clear();
                    ViewMarks.Add(OriginalMarks);
                }
                else
                {
                    ViewMarks.Clear();
                }
            }
            else
            {
                if (IsShowResized)
                {
                    if (IsContainLabel)
                    {
                        ViewMarks.Clear();
                        ViewMarks.Add(ResizeMarks);

                    }
                    else
                        ViewMarks.Clear();
                }
            }
        }

        /// <summary>
        /// Fits the image to the Zoombox and records the resulting scale. Layout is forced around
        /// each fit so that the Scale read at the end belongs to the fitted view.
        /// </summary>
        public void OnSizeFitCommand()
        {
            if (_resizeZoombox == null)
                return;
            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            _resizeZoombox.FitToBounds();
            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            _resizeZoombox.FitToBounds();
            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            ZoomScaleValue = _resizeZoombox.Scale;
        }

        /// <summary>
        /// Returns the Zoombox to its home view and reads back the scale. Unlike the fit command it
        /// does not check for a loaded Zoombox.
        /// </summary>
        public void OnSizeOneByCommand()
        {
            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            _resizeZoombox.GoHome();
            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            ZoomScaleValue = _resizeZoombox.Scale;
        }

        /// <summary>
        /// Switches the view between the original and the resized preview after the view type
        /// changes, dropping any bitmap of zero size together with its dimensions first.
        /// </summary>
        public void OnViewTypeChangeCommand()
        {
            if (SelectedImage == null || _resizeZoombox == null)
                return;

            _resizeZoombox.FitToBounds();

            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            ViewMarks.Clear();

            if (OriginalViewImage != null)
            {
                // A zero-size bitmap is treated as absent, with its dimensions reset.
                if (OriginalViewImage.Width == 0 || OriginalViewImage.Height == 0)
                {
                    OriginalViewImage = null;
                    OriginWidth = 0;
                    OriginHeight = 0;
                }
            }

            if (ResizeViewImage != null)
            {
                if (ResizeViewImage.Width == 0 || ResizeViewImage.Height == 0)
                {
                    ResizeViewImage = null;
                    ResizeWidth = 0;
                    ResizeHeight = 0;
                }
            }


            // The original wins when both view flags are set.
            if (IsShowOriginal)
            {
                ViewImage = OriginalViewImage;
                ViewWidth = OriginWidth;
                ViewHeight = OriginHeight;
                if (IsContainLabel)
                {
                    ViewMarks.Add(OriginalMarks);
                }
                IsResized = true;
            }
            else
            {
                if (IsShowResized)
                {
                    ViewImage = ResizeViewImage;
                    ViewWidth = AfterWidth;
                    ViewHeight = AfterHeight;
                    if (IsContainLabel)
                        ViewMarks.Add(ResizeMarks);
                    IsResized = SelectedImage.IsResized;
                }
            }

            // Fit twice around a layout pass, then mirror the scale.
            _resizeZoombox.FitToBounds();
            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            _resizeZoombox.FitToBounds();
            ZoomScaleValue = _resizeZoombox.Scale;
        }

        /// <summary>
        /// Undoes pending resizes for _selectedImages plus SelectedImage: each goes back to its own
        /// width and height with IsResized false, and its AfterImages copy gets the original size
        /// and the original's label and mask lists back. Validity is then recomputed on a worker
        /// thread and the view is refreshed. It needs a selected image with both bitmaps present.
        /// </summary>
        private async void OnRestoreCommand()
        {
            if (SelectedImage == null || OriginalViewImage == null || ResizeViewImage == null)
                return;

            ShowRunDialog("Restore....");

            // The preview bitmap is dropped, so a resized view refreshed below has no image.
            ResizeViewImage = null;

            if (SelectedImage != null)
            {
                if (!_selectedImages.Contains(SelectedImage))
                {
                    _selectedImages.Add(SelectedImage);
                }
            }

            _selectedImages.ForEach(element =>
            {
                element.IsResized = false;
                element.TempResizeWidth = element.ImageWidth;
                element.TempResizeHeight = element.ImageHeight;

                // Copies are matched by the FilePath of the first file.
                if (AfterImages.Any(item => item.ImageFiles[0].FilePath == element.ImageFiles[0].FilePath))
                {
                    var afterData = AfterImages.First(image => image.ImageFiles[0].FilePath == element.ImageFiles[0].FilePath);
                    afterData.ImageWidth = element.ImageWidth;
                    afterData.ImageHeight = element.ImageHeight;

                    afterData.TempResizeWidth = element.ImageWidth;
                    afterData.TempResizeHeight = element.ImageHeight;

                    afterData.UserLabels = element.UserLabels;
                    afterData.Masks = element.Masks;
                    afterData.IsResized = false;
                }
            });

            AfterWidth = SelectedImage.ImageWidth;
            AfterHeight = SelectedImage.ImageHeight;

            // UpdateInvalidImages gets width and height 0 when ratio mode is on or possible, and
            // AfterWidth and AfterHeight only when both ratio flags are false.
            await Task.Run(() =>
            {
                if (IsUsingRatio)
                {
                    _imageService.UpdateInvalidImages(ImageData, _selectedImages, MaxPixelCount, 0, 0, ProjectInfo.MinWidth, ProjectInfo.MinHeight);
                }
                else if (!IsUsingRatio && !IsEnableRatio)
                {
                    _imageService.UpdateInvalidImages(ImageData, _selectedImages, MaxPixelCount, AfterWidth, AfterHeight, ProjectInfo.MinWidth, ProjectInfo.MinHeight);
                }
                else if (!IsUsingRatio && IsEnableRatio)
                {
                    _imageService.UpdateInvalidImages(ImageData, _selectedImages, MaxPixelCount, 0, 0, ProjectInfo.MinWidth, ProjectInfo.MinHeight);
                }
            });

            ViewMarks.Clear();
            if (IsShowOriginal)
            {
                ViewImage = OriginalViewImage;
                ViewWidth = OriginWidth;
                ViewHeight = OriginHeight;
                if (IsContainLabel)
                {
                    ViewMarks.Add(OriginalMarks);
                }
                IsResized = true;
            }
            else
            {
                if (IsShowResized)
                {
                    ViewImage = ResizeViewImage;
                    ViewWidth = AfterWidth;
                    ViewHeight = AfterHeight;
                    if (IsContainLabel)
                        ViewMarks.Add(ResizeMarks);
                    IsResized = SelectedImage.IsResized;
                }
            }
            // The original becomes the active view after the refresh above has run.
            IsShowOriginal = true;
            HideRunDialog();
        }
        #endregion 

        #region Control

        private void InitControlCommand()
        {
            ZoomBoxLoadedCommand = new RelayCommand<object>(OnResizeZoomBoxLoadedCommand);
            ContentGridLoadedCommand = new RelayCommand<object>(OnResizeContentGridLoadedCommand);
            CanvasLoadedCommand = new RelayCommand<object>(OnResizeCanvasLoadedCommand);
        }

        /// <summary>
        /// Scale commands: the text, slider and step handlers all end by changing ScaleValue.
        /// </summary>
        private void InitRatioCommand()
        {
            ScaleValueTextChangedCommand = new RelayCommand<string>(OnScaleValueTextChangedCommand);
            ScaleValueChangedCommand = new RelayCommand<RoutedPropertyChangedEventArgs<double>>(OnRatioScaleChangedCommand);
            ScaleMinusCommand = new RelayCommand(OnScaleMinusCommand);
            ScalePlusCommand = new RelayCommand(OnScalePlusCommand);
        }

        private void InitZoomCommand()
        {
            ZoomScaleValueChangedCommand = new RelayCommand<RoutedPropertyChangedEventArgs<double>>(OnZoomScaleChangedCommand);
            ZoomScaleMinusCommand = new RelayCommand(OnZoomScaleMinusCommand);
            ZoomScalePlusCommand = new RelayCommand(OnZoomScalePlusCommand);
        }

        private void InitFilterCommand()
        {
            ChangedSearchTypeCommand = new RelayCommand<object>(OnChangeSearchTypeCommand);
            SearchCommand = new RelayCommand<object>(OnSearchCommand);
            AddSearchItemCommand = new RelayCommand<object>(OnAddSearchItemCommand);
            RemoveSearchItemCommand = new RelayCommand<object>(OnRemoveSearchItemCommand);
        }

        /// <summary>
        /// Focus commands set _inputSize, which gates the width and height text handlers below.
        /// </summary>
        private void InitSizeInputCommand()
        {
            SizeInputFocusCommand = new RelayCommand(OnSizeInputFocusCommand);
            SizeInputLostFocusCommand = new RelayCommand(OnSizeInputLostFocusCommand);

            ResizeWidthChangedCommand = new RelayCommand<string>(OnResizeWidthChangedCommand);
            ResizeHeightChangedCommand = new RelayCommand<string>(OnResizeHeightChangedCommand);
        }

        #endregion

        #region PropertyChanged
        /// <summary>
        /// Marks the size inputs valid only when both sides are non-zero, at least the project
        /// minimum, and their product fits MaxPixelCount; the product is taken in ulong so large
        /// inputs cannot overflow int. With MaxPixelCount 4000000, 2000 x 2000 passes and 2001 x
        /// 2000 fails.
        /// </summary>
        private void CheckResizeStatus()
        {
            if (ResizeHeight != 0 && ResizeWidth != 0 && ResizeWidth >= ProjectInfo.MinWidth && ResizeHeight >= ProjectInfo.MinHeight && (ulong)ResizeWidth * (ulong)ResizeHeight <= MaxPixelCount)
            {
                SizeBorderColor = "#000000";
            }
            else
            {
                SizeBorderColor = "#FF0000";
            }
        }

        /// <summary>
        /// Handles typed scale text. Out-of-range numbers are replaced by the nearest bound, so 350
        /// with MaxScale 200 becomes 200; empty or non-numeric text only sets the error color and
        /// leaves ScaleValue as it was. Ignored while a selection is being applied.
        /// </summary>
        private void OnScaleValueTextChangedCommand(string obj)
        {
            if (OnImageSelectionFlag)
                return;

            if (string.IsNullOrEmpty(obj))
            {
                SizeBorderColor = "#FF0000";
                return;
            }
            if (double.TryParse(obj, out var temp))
            {
                if (MaxScale < temp)
                {
                    ScaleValue = MaxScale;
                    return;
                }
                if (MinScale > temp)
                {
                    ScaleValue = MinScale;
                    return;
                }
                ScaleValue = temp;
            }
            else
            {
                SizeBorderColor = "#FF0000";
            }
        }

        /// <summary>
        /// Handles typed height. In ratio mode the width becomes height / _imageRatio rounded, so
        /// ratio 0.5 and height 300 give width 600, and a valid pair sets ScaleValue from the
        /// height, 300 of an original 1200 giving 25. Without ratio only the height changes and the
        /// current width is kept. Text that is not a number sets the height to 0 and the error
        /// color. Both paths run only while a size box has focus.
        /// </summary>
        private void OnResizeHeightChangedCommand(string input)
        {
            if (_checkProcessingFlag)
                return;

            if (IsUsingRatio && _inputSize)
            {
                #region 사용자 입력 버그 처리.
                if (ResizeChangedSyncFlag)
                {
                    this.ResizeChangedSyncFlag = false; // Flag 첫번째 event를 피하고 두번째 event만 다루자.
                    return;
                }
                // Values written by selection code are not treated as user input.
                if (OnImageSelectionFlag)
                    return;

                if (int.TryParse(input, out var result))
                {
                    if (result != 0)
                    {
                        this.ResizeChangedSyncFlag = true;
                        ResizeHeight = result;
                        // Adding 0.5 before the int cast rounds a positive result to the nearest
                        // whole pixel.
                        ResizeWidth = (int)(result / (double)_imageRatio + 0.5);

                        var val = ResizeWidth * ResizeHeight;

                        if (val >= 0 && ResizeHeight != 0 && ResizeWidth != 0 && ResizeWidth >= ProjectInfo.MinWidth && ResizeHeight >= ProjectInfo.MinHeight && val <= MaxPixelCount)
                        {
                            SizeBorderColor = "#000000";

                            if (OriginHeight != 0)
                            {
                                ScaleValue = (double)((double)ResizeHeight / (double)OriginHeight) * 100;
                            }
                        }
                        else
                        {
                            SizeBorderColor = "#FF0000";
                        }

                        // The first size change after the initial selection marks the size as
                        // user-entered, so later selections keep it.
                        if (IsInitSelectedImage && !IsUserInput)
                        {
                            IsUserInput = true;
                        }
                    }
                    else
                    {
                        // A typed 0 sets the height to 0 and the error color without touching the
                        // width.
                        this.ResizeChangedSyncFlag = true;
                        ResizeHeight = 0;
                        SizeBorderColor = "#FF0000";
                    }
                }
                else
                {
                    this.ResizeChangedSyncFlag = true;
                    ResizeHeight = 0;
                    SizeBorderColor = "#FF0000";
                }
            }
            else
            {
                if (!IsUsingRatio && _inputSize)
                {
                    if (int.TryParse(input, out var result))
                    {
                        ResizeHeight = result;

                        var val = (double)((double)ResizeWidth * (double)ResizeHeight);

                        if (val >= 0 && val <= MaxPixelCount && ResizeWidth >= ProjectInfo.MinWidth && ResizeHeight >= ProjectInfo.MinHeight)
                        {
                            SizeBorderColor = "#000000";
                        }
                        else
                        {
                            SizeBorderColor = "#FF0000";
                        }
                        if (IsInitSelectedImage && !IsUserInput)
                        {
                            IsUserInput = true;
                        }
                    }
                    else
                    {
                        // This path also sets ResizeChangedSyncFlag, so the next ratio-mode size
                        // event after it is skipped.
                        this.ResizeChangedSyncFlag = true;
                        ResizeHeight = 0;
                        SizeBorderColor = "#FF0000";
                    }
                }
            }
            #endregion

            Console.WriteLine($"Resize Info [ Width : {ResizeWidth} / Height : {ResizeHeight} ]");
        }

        /// <summary>
        /// Handles typed width, the mirror of OnResizeHeightChangedCommand: in ratio mode the
        /// height becomes width * _imageRatio rounded, so width 300 at ratio 0.5 gives 150, and a
        /// valid pair sets ScaleValue from the width, 300 of 1200 giving 25. Without ratio only the
        /// width changes.
        /// </summary>
        private void OnResizeWidthChangedCommand(string input)
        {
            if (_checkProcessingFlag)
                return;

            if (IsUsingRatio && _inputSize)
            {
                #region 사용자 입력 버그 처리.
                if (ResizeChangedSyncFlag)
                {
                    this.ResizeChangedSyncFlag = false; // Flag 첫번째 event를 피하고 두번째 event만 다루자.
                    return;
                }
                if (OnImageSelectionFlag)
                    return;

                if (int.TryParse(input, out var result))
                {
                    if (result != 0)
                    {
                        this.ResizeChangedSyncFlag = true;
                        ResizeWidth = result;
                        // Multiplying by the height-to-width ratio gives the matching height; +
                        // 0.5 rounds it.
                        ResizeHeight = (int)(result * (double)_imageRatio + 0.5);

                        var val = ResizeWidth * ResizeHeight;

                        if (val >= 0 && ResizeWidth != 0 && ResizeHeight != 0 && ResizeWidth >= ProjectInfo.MinWidth && ResizeHeight >= ProjectInfo.MinHeight && val <= MaxPixelCount)
                        {
                            SizeBorderColor = "#000000";

                            if (OriginWidth != 0)
                            {
                                ScaleValue = (double)((double)ResizeWidth / (double)OriginWidth) * 100;

                            }
                        }
                        else
                        {
                            SizeBorderColor = "#FF0000";
                        }

                        if (IsInitSelectedImage && !IsUserInput)
                        {
                            IsUserInput = true;
                        }
                    }
                    else
                    {
                        this.ResizeChangedSyncFlag = true;
                        ResizeWidth = 0;
                        SizeBorderColor = "#FF0000";
                    }
                }
                else
                {
                    this.ResizeChangedSyncFlag = true;
                    ResizeWidth = 0;
                    SizeBorderColor = "#FF0000";
                }
            }
            else
            {
                if (!IsUsingRatio && _inputSize)
                {
                    if (int.TryParse(input, out var result))
                    {
                        ResizeWidth = result;

                        var val = (double)((double)ResizeWidth * (double)ResizeHeight);

                        if (val >= 0 && val <= MaxPixelCount && ResizeWidth >= ProjectInfo.MinWidth && ResizeHeight >= ProjectInfo.MinHeight)
                        {
                            SizeBorderColor = "#000000";
                        }
                        else
                        {
                            SizeBorderColor = "#FF0000";
                        }
                        if (IsInitSelectedImage && !IsUserInput)
                        {
                            IsUserInput = true;
                        }
                    }
                    else
                    {
                        // As in the height handler, invalid text here also sets
                        // ResizeChangedSyncFlag.
                        this.ResizeChangedSyncFlag = true;
                        ResizeWidth = 0;
                        SizeBorderColor = "#FF0000";
                    }
                }
            }
            #endregion

            Console.WriteLine($"Resize Info [ Width : {ResizeWidth} / Height : {ResizeHeight} ]");
        }

        /// <summary>
        /// Losing focus hands size control back to the scale slider in ratio mode.
        /// </summary>
        private void OnSizeInputLostFocusCommand()
        {
            _inputSize = false;
            IsFocusTextBox = false;
        }

        private void OnSizeInputFocusCommand()
        {
            _inputSize = true;
            IsFocusTextBox = true;
        }

        /// <summary>
        /// Sets ratio mode, MaxPixelCount and, for single-input classification, the capacity list
        /// for the selected GPU. Both ratio flags are turned on, then InitRatio turns them off
        /// unless the list is non-empty and all images share one aspect ratio. With ratio, a
        /// condition's MaxPixelCount gives maxWidth = (int)sqrt(MaxPixelCount / ratio) and
        /// maxHeight = (int)(maxWidth * ratio): 1000000 at ratio 0.5 gives 1414 x 707. Without
        /// ratio the condition's own MaxWidth and MaxHeight are used.
        /// </summary>
        private void SetResizeStatus(List<ImageModel> images, List<GpuDeviceModel> gpus, List<GpuConditionModel> gpuCons)
        {
            IsEnableRatio = true;
            IsUsingRatio = true;
            InitRatio(images);

            MaxPixelCount = ProjectInfo.MaxPixelCount;

            if (images != null && images.Count > 0 && ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single)
            {
                ModelCapacityItems.Clear();
                if (IsEnableRatio)
                {
                    // Width and height maxima are taken separately, so they may come from
                    // different images.
                    var width = images.Max(element => element.ImageWidth);
                    var height = images.Max(element => element.ImageHeight);

                    _imageRatio = (float)(height / (float)width);

                    // The list was cleared above, so this index comes from ModelCapaIndex.
                    int tempIndex = ModelCapaIndex;
                    if (SelectedModelCapacity != null && ModelCapacityItems != null && ModelCapacityItems.Count > 0)
                    {
                        tempIndex = ModelCapacityItems.IndexOf(SelectedModelCapacity);
                    }

                    // SetGPUs must leave SelectedGpu set, since the conditions are filtered by its
                    // DeviceId.
                    SetGPUs(gpus);

                    gpuCons.ForEach(element =>
                    {
                        if (element.TargetGPU.DeviceId == SelectedGpu.DeviceId)
                        {
                            int maxWidth = (int)Math.Sqrt((int)(element.MaxPixelCount / (float)_imageRatio));
                            int maxHeight = (int)(maxWidth * (float)_imageRatio);
                            ModelCapacityItems.Add(new ModelCapacityModel((ModelCapacityTypes)element.ModelCapaIndex, maxWidth, maxHeight));
                        }
                    });

                    // The saved capacity is re-selected only when the list has more than three
                    // entries.
                    if (ModelCapacityItems != null && ModelCapacityItems.Count > 3)
                    {
                        SelectedModelCapacity = ModelCapacityItems[tempIndex];
                    }
                }
                else
                {
                    _imageRatio = 1;

                    int tempIndex = ModelCapaIndex;
                    if (SelectedModelCapacity != null && ModelCapacityItems != null && ModelCapacityItems.Count > 0)
                    {
                        tempIndex = ModelCapacityItems.IndexOf(SelectedModelCapacity);
                    }

                    SetGPUs(gpus);

                    gpuCons.ForEach(element =>
                    {
                        if (element.TargetGPU.DeviceId == SelectedGpu.DeviceId)
                        {
                            ModelCapacityItems.Add(new ModelCapacityModel((ModelCapacityTypes)element.ModelCapaIndex, element.MaxWidth, element.MaxHeight));
                        }
                    });

                    if (ModelCapacityItems != null && ModelCapacityItems.Count > 3)
                    {
                        SelectedModelCapacity = ModelCapacityItems[tempIndex];
                    }
                }
            }
            else
            {
                // Other project types get no capacity list; only _imageRatio is set.
                ModelCapacityItems.Clear();
                if (IsEnableRatio)
                {
                    var width = images.Max(element => element.ImageWidth);
                    var height = images.Max(element => element.ImageHeight);

                    _imageRatio = (float)(height / (float)width);
                }
                else
                {
                    _imageRatio = 1;
                }
            }
        }

        #endregion

        #region Init Service
        /// <summary>
        /// Connects the screen to a project. It builds the services for the project type, appends
        /// any high-resolution images with their AfterImages copies, hooks the grid filter, fills
        /// DataInfo, sets ratio and capacity state, sets the size limits and whether labels are
        /// drawn, applies the selected capacity and finally marks every image as not resized.
        /// ProjectInfo must already hold the project, and SetHighResolutionImages, if used, must
        /// run before this.
        /// </summary>
        public void InitService(
            PelvoNia.ProjectService.ProjectManager manager,
            List<GpuDeviceModel> gpus, List<GpuConditionModel> gpuCons)
        {
            if (ProjectInfo == null)
                return;

            _manager = manager;

            // Keeps OnClassCountChangedCommand from reacting to changes raised during setup.
            _init = true;
            ///서비스들 초기화
            _dataService = new DataService(InitDataService(ProjectInfo.ProjectType), ProjectInfo);
            _imageService = new PelvoNia.ImageService.ImageService();

            if(this.HightResolutionImages != null)
            {
                // High-resolution images join the grid list, and each gets its own working copy in
                // AfterImages.
                ImageData.AddRange(HightResolutionImages);
                foreach (var item in HightResolutionImages)
                {
                    AfterImages.Add(_imageService.CopyImageData(item));
                }
                CurrentDatas.Source = ImageData;
                // Cleared so a later call does not add the same images again.
                HightResolutionImages = null;
            }

            _drawService = new PelvoNia.DrawingService.DrawingService();
            _drawService.IsDetection = ProjectInfo.ProjectType == ProjectType.Detection;

            //데이터 서비스의 속성을 조정
            _imageService.Info = ProjectInfo;
            _imageService.DataService = _dataService;
            //ImageService에서 필터링 기능을 위한 속성
            _imageService.ImageListSource = CurrentDatas;
            _imageService.SearchFilterCollection = SearchFilterCollection;

            
            // Unsubscribing first keeps repeated calls from attaching the handler twice.
            CurrentDatas.Filter -= CurrentImages_Filter;
            CurrentDatas.Filter += CurrentImages_Filter;

            ///ImageService를 이용해 데이터 정보 갱신
            _imageService.DataService.UpdateDataInfo(DataInfo, ImageData);

            // Needs the filled ImageData, since the ratio and capacity limits come from its image
            // sizes.
            SetResizeStatus(ImageData, gpus, gpuCons);

            Logger.Info($"ResizeViewModel Info__IsEnableRatio = {IsEnableRatio}___IsUsingRatio = {IsUsingRatio}___ImageRatio = {_imageRatio}");
            if (ProjectInfo.ProjectType != ProjectType.Classification || ProjectInfo.InputType != ImageInputType.Single)
            {
                // Square limits from the pixel budget: 4194304 pixels give 2048 x 2048.
                MaxWidth = (int)Math.Sqrt(ProjectInfo.MaxPixelCount);
                MaxHeight = (int)Math.Sqrt(ProjectInfo.MaxPixelCount);
            }
            MinWidth = ProjectInfo.MinWidth;
            MinHeight = ProjectInfo.MinHeight;

            SizeBorderColor = "#000000";
            _init = false;

            IsContainLabel = false;
            if (ProjectInfo.ProjectType == ProjectType.Segmentation)
            {
                IsContainLabel = true;
            }
            else if (ProjectInfo.ProjectType == ProjectType.Detection)
            {
                IsContainLabel = true;
            }
            else if (ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single)
            {
                IsContainLabel = true;
            }

            // Applies the selected capacity, if one exists, to MaxPixelCount and the limits and
            // revalidates the images; with no capacity selected it does nothing.
            OnModelCapaSelectChangedCommand();

            // Every image starts out as not resized.
            for (int i = 0; i < ImageData.Count; i++)
            {
                ImageData[i].IsResized = false;
            }         
        }

        /// <summary>
        /// Shows the progress overlay; IsRun also blocks leaving through OnGoProjectCommand.
        /// </summary>
        private void ShowRunDialog(string runMsg)
        {
            IsRun = true;
            IsProcessRun = true;
            RunMessage = runMsg;
        }

        private void HideRunDialog()
        {
            IsRun = false;
            IsProcessRun = false;
            RunMessage = "";
        }
        #endregion

        #region Init DataService
        /// <summary>
        /// Chooses the data service by project type; any other type leaves it null.
        /// </summary>
        private PelvoNia.Interfaces.IDataService InitDataService(ProjectType type)
        {
            PelvoNia.Interfaces.IDataService dataService = null;

            switch (type)
            {
                case ProjectType.Classification:
                    dataService = new PelvoNia.ProjectService.Classification.ClassificationService();
                    break;
                case ProjectType.Detection:
                    dataService = new PelvoNia.ProjectService.Detection.DetectionService();
                    break;
                case ProjectType.OneClassLearning:
                    dataService = new PelvoNia.ProjectService.OneClassLearning.OneClassLearningService();
                    break;
                case ProjectType.Segmentation:
                    dataService = new PelvoNia.ProjectService.Segmentation.SegmentationService();
                    break;
            }

            return dataService;
        }
        #endregion

        #region Apply Filter

        /// <summary>
        /// Filtering of each item is delegated to the image service.
        /// </summary>
        private void CurrentImages_Filter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            _imageService.OnFiltering(sender, e);
        }

        /// <summary>
        /// Applies one preset filter ("Invalid", "NotResized" or "All") to the grid and then
        /// empties the search rows again, so the preset is not left in the editable list. Any other
        /// text runs the refresh with no rows.
        /// </summary>
        private void OnSetFilterCommand(string obj)
        {
            if (string.IsNullOrEmpty(obj))
                return;

            SearchFilterCollection.Clear();
            switch (obj)
            {
                case "Invalid":
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.INVALID, "", FilterOperatorTypes.AND));
                    break;
                case "NotResized":
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.NOT_RESIZED, "", FilterOperatorTypes.AND));
                    break;
                case "All":
                    SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.ALL, "", FilterOperatorTypes.AND));
                    break;
            }
            OnRefreshFilter();
            SearchFilterCollection.Clear();
        }
        #endregion

        #region Image Control 

        /// <summary>
        /// Builds ResizeViewImage by resampling the original with cubic interpolation and records
        /// the size in AfterWidth and AfterHeight. Originals with a Width or Height of 20000 or
        /// more are read from the file of the same name in the project's Image folder instead of
        /// converting the shown bitmap. If loading or resampling fails the old preview and sizes
        /// stay; an empty source makes the preview null and the sizes 0. With no original bitmap
        /// only the sizes are recorded.
        /// </summary>
        private void UpdateResizeImage(int imageWidth, int imageHeight)
        {
            if (OriginalViewImage != null)
            {
                Mat origin = null;
                try
                {
                    bool resizing = OriginalViewImage.Width >= 20000 || OriginalViewImage.Height >= 20000;
                    if (resizing)
                    {
                        string originPath = ((BitmapImage)OriginalViewImage)?.UriSource?.OriginalString;
                        // The path is built from ProjectPath, ProjectName and the bitmap's file
                        // name; a missing file throws FileNotFoundException, which the outer catch
                        // logs.
                        string finalPath = ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Image\\" + Path.GetFileName(originPath);
                        if (!File.Exists(finalPath))
                        {
                            throw new FileNotFoundException();
                        }
                        origin = new Mat(finalPath, ImreadModes.Color);
                    }
                    else
                    {
                        origin = BitmapSourceConverter.ToMat((BitmapSource)OriginalViewImage);
                    }

                    // An empty source Mat clears the preview and its size.
                    if (origin.Cols != 0 && origin.Rows != 0)
                    {
                        Mat resize = new Mat();
                        try
                        {
                            Cv2.Resize(origin, resize, new OpenCvSharp.Size(imageWidth, imageHeight), 0, 0, InterpolationFlags.Cubic);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("ResizeViewModel UpdateResizeImage Function Calles Error__" + ex.Message + "__");
                        }
                        // A failed resize leaves an empty Mat, so the previous preview and sizes
                        // stay in place.
                        if (resize.Cols != 0 && resize.Rows != 0)
                        {
                            ResizeViewImage = resize.ToBitmapSource();
                            AfterWidth = imageWidth;
                            AfterHeight = imageHeight;
                        }
                        else
                        {
                            Logger.Error("ResizeViewImage is null");
                        }
                        resize.Dispose();
                    }
                    else
                    {
                        ResizeViewImage = null;
                        imageWidth = 0;
                        imageHeight = 0;

                        AfterWidth = 0;
                        AfterHeight = 0;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Info("BitmapSourceConverter.ToMat error");
                    Logger.Info(ex.Message);
                }
                finally
                {
                    origin?.Dispose();
                }
            }
            else
            {
                AfterWidth = imageWidth;
                AfterHeight = imageHeight;
            }
        }

        /// <summary>
        /// Loads a bitmap from a path. OnLoad reads the whole file during EndInit so the file is
        /// not kept open, and IgnoreImageCache forces a fresh decode even if the same URI was
        /// loaded before, so rewritten files show their new content. Errors are logged and the
        /// BitmapImage is returned anyway; callers check Width and Height for zero.
        /// </summary>
        private BitmapImage SetBackground(string path)
        {
            BitmapImage ResultBitmap = new BitmapImage();
            try
            {
                ResultBitmap.BeginInit();
                ResultBitmap.CacheOption = BitmapCacheOption.OnLoad;
                ResultBitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                ResultBitmap.UriSource = new Uri(path);
                ResultBitmap.EndInit();
            }
            catch (Exception ex)
            {
                Logger.Info("SetBackground error: " + path);
                Logger.Info(ex.Message);
            }

            return ResultBitmap;
        }

        /// <summary>
        /// Sets the Zoombox so drag and zoom need no modifier key and zoom-to-selection is blocked.
        /// A null Zoombox is left alone.
        /// </summary>
        private void ZoomboxKeyModifierDisable(Zoombox zoomBox)
        {
            Xceed.Wpf.Toolkit.Core.Input.KeyModifierCollection zoomModifier = new Xceed.Wpf.Toolkit.Core.Input.KeyModifierCollection();
            Xceed.Wpf.Toolkit.Core.Input.KeyModifierCollection zoomToSelectionModifier = new Xceed.Wpf.Toolkit.Core.Input.KeyModifierCollection();
            if (zoomBox == null)
                return;

            zoomModifier.Add(Xceed.Wpf.Toolkit.Core.Input.KeyModifier.None);
            zoomBox.DragModifiers = zoomModifier;
            zoomBox.ZoomModifiers = zoomModifier;

            zoomToSelectionModifier.Add(Xceed.Wpf.Toolkit.Core.Input.KeyModifier.Blocked);
            zoomBox.ZoomToSelectionModifiers = zoomToSelectionModifier;
        }

        #endregion

        #region Component Control
        /// <summary>
        /// Turns ratio mode off when the list is empty or any image's width-to-height ratio, as a
        /// float, differs from the first one's; it never turns ratio mode on. 1920 x 1080 and 1280
        /// x 720 give the same float and keep ratio mode, while 1000 x 500 and 1001 x 500 do not.
        /// The flags are set through the dispatcher, so this can be called from any thread.
        /// </summary>
        private void InitRatio(List<ImageModel> images)
        {
            if (images == null || images.Count == 0)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    IsEnableRatio = false;
                    IsUsingRatio = false;
                });
                return;
            }

            float currentRatio = 0;
            foreach (var item in images)
            {
                if (currentRatio == 0)
                {
                    float ratio = (float)(item.ImageWidth / (float)item.ImageHeight);

                    currentRatio = ratio;

                }
                else
                {
                    float ratio = (float)(item.ImageWidth / (float)item.ImageHeight);

                    if (ratio != currentRatio)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            IsEnableRatio = false;
                            IsUsingRatio = false;
                        });
                        return;
                    }
                }
            }
        }
        #endregion

        #region Commands

        private void OnRefreshFilter()
        {
            _imageService.RefreshSearchFilter();
        }

        /// <summary>
        /// Rebuilds GpuItems with the GPU devices only and selects the one at SelectedGpuIndex, all
        /// through the dispatcher. It returns early when ProjectInfo is null or the project is
        /// neither classification nor single-input.
        /// </summary>
        public void SetGPUs(List<GpuDeviceModel> deviceModels)
        {
            if (ProjectInfo == null || (ProjectInfo.ProjectType != ProjectType.Classification && ProjectInfo.InputType != ImageInputType.Single))
                return;

            if (GpuItems != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    GpuItems.Clear();
                    GpuItems = null;
                });
            }

            if (deviceModels != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    GpuItems = new List<GpuDeviceModel>(deviceModels.Where(g => g.DeviceType.Equals(DeviceType.DeviceKind_GPU)).ToList());
                });

                if (GpuItems != null && GpuItems.Count > 0)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        SelectedGpu = GpuItems[SelectedGpuIndex];
                    });
                }
            }
        }

        /// <summary>
        /// Forces a template and layout pass on the canvas and grid immediately instead of waiting
        /// for the dispatcher, so sizes are current before the Zoombox fits. The Zoombox is updated
        /// only once a Grid named ShowViewFinderGlyph exists inside it.
        /// </summary>
        private void LayoutUpdate(InkCanvas canvas, Grid grid, Zoombox zoomBox)
        {
            if (canvas != null)
            {
                canvas.OnApplyTemplate();
                canvas.UpdateLayout();
            }
            if (grid != null)
            {
                grid.OnApplyTemplate();
                grid.UpdateLayout();
            }
            if (zoomBox != null)
            {
                if (zoomBox.FindVisualChildByName<Grid>("ShowViewFinderGlyph") != null)
                {
                    zoomBox.UpdateLayout();
                }
            }
        }

        #region resize file
        /// <summary>
        /// Gives a resized file a name that counts resizes. "photo.png" becomes
        /// "Resized(1)_photo.png"; for "Resized(2)_photo.png" the first segment "Resized(2)" yields
        /// "2" from index 8 up to its last character, giving "Resized(3)_photo.png". A name that
        /// starts with Resized but has no number there, such as "Resized_x.png", gets the prefix
        /// added: "Resized(1)_Resized_x.png".
        /// </summary>
        private string CheckForResizeFileNameReturnNewName(string originFileName)
        {
            if (originFileName.StartsWith("Resized"))
            {
                string[] splitedOriginName = originFileName.Split('_');
                int resizedCnt = 0;
                string cntTemp = splitedOriginName[0].Length > 9 ? splitedOriginName[0].Substring(8, splitedOriginName[0].Length - 9) : string.Empty;
                if (int.TryParse(cntTemp, out resizedCnt))
                {
                    resizedCnt++;
                    string branch = string.Empty;
                    branch += $"Resized({resizedCnt})_";
                    string originTemp = originFileName.Substring(splitedOriginName[0].Length + 1);
                    branch += originTemp;
                    return branch;
                }
                else
                {
                    return "Resized(1)_" + originFileName;
                }
            }
            else
            {
                return "Resized(1)_" + originFileName;
            }
        }


        #endregion

        /// <summary>
        /// Re-applies the chosen capacity after a class count change: MaxPixelCount becomes
        /// capacity width times height and validity is recomputed between ImageData and
        /// AfterImages. It is skipped during InitService, for a count below 1, and when there are
        /// three or fewer capacity entries.
        /// </summary>
        private void OnClassCountChangedCommand()
        {
            if (_init)
                return;

            if (ClassCount <= 0)
                return;

            ShowRunDialog("Checking . . .");
            if (SelectedModelCapacity != null && ModelCapacityItems != null && ModelCapacityItems.Count > 3)
            {
                int temp = ModelCapacityItems.IndexOf(SelectedModelCapacity);
                SelectedModelCapacity = ModelCapacityItems[temp];

                double selectedCapaWidth = SelectedModelCapacity.ModelCapacityWidth;
                double selectedCapaHeight = SelectedModelCapacity.ModelCapacityHeight;

                Logger.Info($"Selected Model Capacity Limit Width and Height is W : {selectedCapaWidth} // H : {selectedCapaHeight}");

                _maxImageWidth = selectedCapaWidth;
                _maxImageHeight = selectedCapaHeight;

                // The product is cast to int, so 1414 x 707 gives 999698.
                MaxPixelCount = (int)(_maxImageWidth * _maxImageHeight);
                _imageService.UpdateInvalidImages(ImageData, AfterImages, MaxPixelCount, 0, 0, ProjectInfo.MinWidth, ProjectInfo.MinHeight);
            }
            HideRunDialog();
        }

        /// <summary>
        /// Scales every label and mask point of target by the ratio of new to old size, rounding
        /// each coordinate with + 0.5 before the int cast. Halving 1000 x 1000 maps (301, 99) to
        /// (151, 50). The old size comes from the arguments, so callers pass target's size before
        /// overwriting it.
        /// </summary>
        private void ResizeStrokes(int resultWidth, int resultHeight, int originWidth, int originHeight, ImageModel target)
        {
            var HorizontalRatio = (double)resultWidth / (double)originWidth;
            var VeticalRatio = (double)resultHeight / (double)originHeight;

            if (target.UserLabels != null && target.UserLabels.Count > 0)
            {
                foreach (var label in target.UserLabels)
                {
                    List<Point> points = new List<Point>();
                    foreach (var item in label.Shape.Points)
                    {
                        var convertedPoint = new Point(
                            (int)(item.X * HorizontalRatio + 0.5),
                            (int)(item.Y * VeticalRatio + 0.5)
                        );

                        points.Add(convertedPoint);
                    }
                    label.Shape.Points = points.ToArray();
                }
            }

            if (target.Masks != null && target.Masks.Count > 0)
            {
                foreach (var mask in target.Masks)
                {
                    List<Point> points = new List<Point>();
                    foreach (var item in mask.Shape.Points)
                    {
                        var convertedPoint = new Point(
                            (int)(item.X * HorizontalRatio + 0.5),
                            (int)(item.Y * VeticalRatio + 0.5)
                        );

                        points.Add(convertedPoint);
                    }

                    mask.Shape.Points = points.ToArray();
                }
            }
        }

        /// <summary>
        /// Applies ResizeWidth x ResizeHeight in memory. It first refuses sizes below the project
        /// minimum or above MaxPixelCount. "Single" acts on _selectedImages plus SelectedImage,
        /// "All" on every AfterImages entry. Both make the preview with UpdateResizeImage first,
        /// and every image then takes AfterWidth and AfterHeight, the size of that preview. Each
        /// image gets a validity flag, scaled label points, the new size and IsResized, and the
        /// resized view is shown at the end.
        /// </summary>
        private async void OnResizeCommand(string mode)
        {
            if (string.IsNullOrEmpty(mode))
                return;

            if (ResizeWidth < ProjectInfo.MinWidth || ResizeHeight < ProjectInfo.MinHeight)
            {
                DialogHelper.Instance.ShowWarning(2014);
                return;
            }

            if (ResizeWidth * ResizeHeight > MaxPixelCount)
            {
                DialogHelper.Instance.ShowWarning(2015);
                return;
            }


            // From here each early return hides the overlay again.
            ShowRunDialog("Data Writing....");

            switch (mode)
            {
                case "Single":
                    {
                        if (SelectedImage == null || _selectedImages == null)
                        {
                            DialogHelper.Instance.ShowWarning(2016);    // 단일 이미지를 선택하세요.
                            HideRunDialog();
                            return;
                        }

                        if (!_selectedImages.Contains(SelectedImage))
                        {
                            _selectedImages.Add(SelectedImage);
                        }

                        // images is the same list object as _selectedImages.
                        List<ImageModel> images = _selectedImages;
                        TotalCount = images.Count;
                        ProcessCount = 0;
                        if (TotalCount == 0 || OriginalViewImage == null)
                        {
                            DialogHelper.Instance.ShowWarning(225); // 이미지 원본이 없습니다.
                            HideRunDialog();
                            return;
                        }

                        // When any file of these images has IsValid true the user must confirm;
                        // cancelling stops without changes.
                        if (images.Any(element => element.ImageFiles.Any(item => item.IsValid == true)))
                        {
                            var dialogResult = DialogHelper.Instance.ShowOkCancelDialog(2017);    // 이 이미지의 유효하지 않은 이미지 파일을 포함하고 있습니다.
                            if (dialogResult == false)
                            {
                                HideRunDialog();
                                return;
                            }
                        }

                        if (ResizeWidth != 0 && ResizeHeight != 0)
                        {
                            UpdateResizeImage(ResizeWidth, ResizeHeight);

                            int cnt = 0;
                            // The loop runs in sequence on a worker thread; only the counter
                            // update goes through the dispatcher.
                            await Task.Run(() =>
                            {
                                images.ForEach(element =>
                                {
                                    bool status = false;

                                    // Valid when the preview area fits MaxWidth x MaxHeight and
                                    // both sides reach the minimums; compared as ulong so large
                                    // sizes do not overflow.
                                    if ((ulong)AfterWidth * (ulong)AfterHeight <= (ulong)MaxWidth * (ulong)MaxHeight && AfterWidth >= MinWidth && AfterHeight >= MinHeight)
                                    {
                                        status = true;
                                    }

                                    foreach (var file in element.ImageFiles)
                                    {
                                        file.IsValid = status;
                                    }

                                    if (AfterImages.Any(item => item.ImageFiles[0].FilePath == element.ImageFiles[0].FilePath))
                                    {

                                        var target = AfterImages.First(temp => temp.ImageFiles[0].FilePath == element.ImageFiles[0].FilePath);

                                        // Points are scaled before the copy's size is overwritten,
                                        // because the old size is the scaling base.
                                        ResizeStrokes(AfterWidth, AfterHeight, target.ImageWidth, target.ImageHeight, target);

                                        target.ImageWidth = AfterWidth;
                                        target.ImageHeight = AfterHeight;

                                        target.TempResizeWidth = AfterWidth;
                                        target.TempResizeHeight = AfterHeight;

                                        target.IsResized = true;

                                        foreach (var temp in target.ImageFiles)
                                        {
                                            temp.IsValid = element.ImageFiles[0].IsValid;
                                        }

                                    }

                                    // The grid entry only records the pending size and flag; its
                                    // own ImageWidth and ImageHeight stay unchanged.
                                    element.TempResizeWidth = AfterWidth;
                                    element.TempResizeHeight = AfterHeight;
                                    element.IsResized = true;

                                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        int temp = cnt + 1;
                                        cnt = temp;
                                        ProcessCount = temp;
                                    });

                                });
                            });

                            // Refresh the resized strokes from the selected image's copy so the
                            // preview shows the moved labels.
                            if (SelectedImage != null)
                            {
                                if (AfterImages.Any(element => element.ImageFiles[0].FilePath == SelectedImage.ImageFiles[0].FilePath))
                                {
                                    var target = AfterImages.First(item => item.ImageFiles[0].FilePath == SelectedImage.ImageFiles[0].FilePath);
                                    target.ImageWidth = AfterWidth;
                                    target.ImageHeight = AfterHeight;

                                    _drawService.CurrentImage = target;
                                    ResizeMarks.Clear();
                                    ResizeMarks.Add(_drawService.GetMasks());
                                    ResizeMarks.Add(_drawService.GetLabels());
                                }
                            }
                        }
                        else
                        {
                            // A zero side shows a localized warning with the entered size, without
                            // resizing.
                            DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String2019"), ResizeWidth, ResizeHeight));
                        }
                    }
                    break;
                case "All":
                    {
                        if (ImageData.Any(element => element.ImageFiles.Any(item => item.IsValid == true)))
                        {
                            var dialogResult = DialogHelper.Instance.ShowOkCancelDialog(2017);    // 이 이미지의 유효하지 않은 이미지 파일을 포함하고 있습니다.
                            if (dialogResult == false)
                            {
                                HideRunDialog();
                                return;
                            }
                        }

                        if (ResizeWidth != 0 && ResizeHeight != 0)
                        {
                            // Progress counts every AfterImages entry, since All mode touches all
                            // of them.
                            TotalCount = AfterImages.Count;
                            ProcessCount = 0;

                            UpdateResizeImage(ResizeWidth, ResizeHeight);

                            int cnt = 0;
                            object locked = new object();
                            await Task.Run(() =>
                            {
                                // Entries are processed in parallel, so their order of completion
                                // varies.
                                Parallel.ForEach(AfterImages, element =>
                                {
                                    bool status = false;

                                    if ((ulong)AfterWidth * (ulong)AfterHeight <= (ulong)MaxWidth * (ulong)MaxHeight && AfterWidth >= MinWidth && AfterHeight >= MinHeight)
                                    {
                                        status = true;
                                    }

                                    foreach (var file in element.ImageFiles)
                                    {
                                        file.IsValid = status;
                                    }

                                    if (ImageData.Any(item => item.ImageFiles[0].FilePath == element.ImageFiles[0].FilePath))
                                    {
                                        var target = ImageData.First(temp => temp.ImageFiles[0].FilePath == element.ImageFiles[0].FilePath);

                                        target.TempResizeWidth = AfterWidth;
                                        target.TempResizeHeight = AfterHeight;
                                        target.IsResized = true;

                                        foreach (var temp in target.ImageFiles)
                                        {
                                            temp.IsValid = element.ImageFiles[0].IsValid;
                                        }
                                    }

                                    // Points are scaled while element still holds its old size.
                                    ResizeStrokes(AfterWidth, AfterHeight, element.ImageWidth, element.ImageHeight, element);

                                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        // Dispatcher.Invoke runs these increments on the UI thread
                                        // one at a time; the lock wraps them as well.
                                        lock (locked)
                                        {

                                            int temp = cnt + 1;
                                            cnt = temp;
                                            ProcessCount = temp;
                                        }
                                    });

                                    element.ImageWidth = AfterWidth;
                                    element.ImageHeight = AfterHeight;

                                    element.TempResizeWidth = AfterWidth;
                                    element.TempResizeHeight = AfterHeight;
                                    element.IsResized = true;

                                });
                            });


                            ///SelectedImage는 이미 리사이즈 과정을 거쳐서 캔버스에 렌더링 여부를 확인하기 때문에 따로 변경해줄 필요는 없음.
                            if (SelectedImage != null)
                            {
                                if (AfterImages.Any(element => element.ImageFiles[0].FilePath == SelectedImage.ImageFiles[0].FilePath))
                                {
                                    var target = AfterImages.First(item => item.ImageFiles[0].FilePath == SelectedImage.ImageFiles[0].FilePath);
                                    _drawService.CurrentImage = target;
                                    ResizeMarks.Clear();
                                    ResizeMarks.Add(_drawService.GetMasks());
                                    ResizeMarks.Add(_drawService.GetLabels());
                                }
                            }
                        }
                        else
                        {
                            DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String2019"), ResizeWidth, ResizeHeight));
                        }
                    }
                    break;
            }

            // After either mode the resized preview becomes the active view; a missing or
            // zero-size preview clears the view instead.
            IsShowResized = true;
            IsShowOriginal = false;
            ViewMarks.Clear();
            if (ResizeViewImage != null)
            {
                if (ResizeViewImage.Height != 0 && ResizeViewImage.Width != 0)
                {
                    ViewImage = ResizeViewImage;
                    ViewWidth = AfterWidth;
                    ViewHeight = AfterHeight;

                    if (IsContainLabel)
                    {
                        ViewMarks.Add(ResizeMarks);
                    }

                    if (SelectedImage != null)
                    {
                        IsResized = SelectedImage.IsResized;
                    }
                    else
                    {
                        IsResized = true;
                    }
                }
                else
                {
                    ResizeViewImage = null;
                    ViewImage = null;
                    ViewWidth = 0;
                    ViewHeight = 0;
                }
            }
            else
            {
                ViewImage = null;
                ViewWidth = 0;
                ViewHeight = 0;
            }
            // Requires a loaded Zoombox.
            _resizeZoombox.FitToBounds();
            ZoomScaleValue = _resizeZoombox.Scale;
            HideRunDialog();
        }

        /// <summary>
        /// Raises the scale by one percentage point unless it is already at MaxScale, moving
        /// keyboard focus to the image grid first.
        /// </summary>
        public void OnScalePlusCommand()
        {
            Console.WriteLine($"OnScalePlusCommand Called {ScaleValue}");

            if (ScaleValue >= MaxScale)
                return;

            if (_imageDataGrid != null)
            {
                _imageDataGrid.Focus();
            }

            ScaleValue++;
        }

        /// <summary>
        /// Lowers the scale by one percentage point unless it is already at MinScale, moving
        /// keyboard focus to the image grid first.
        /// </summary>
        public void OnScaleMinusCommand()
        {
            Console.WriteLine($"OnScaleMinusCommand Called {ScaleValue}");
            if (ScaleValue <= MinScale)
                return;


            if (_imageDataGrid != null)
            {
                _imageDataGrid.Focus();
            }

            ScaleValue--;
        }

        /// <summary>
        /// Clamps ScaleValue into MinScale..MaxScale and, in ratio mode when no size box has focus,
        /// turns it into sizes: each side is the original times scale / 100 rounded, then clamped
        /// on its own to MinWidth..MaxWidth or MinHeight..MaxHeight. 1920 x 1080 at 50 gives 960 x
        /// 540; at 150 with MaxWidth 2048 and a larger MaxHeight, width 2880 becomes 2048 while
        /// height stays 1620. Skipped while a selection is applied or the original size is unknown.
        /// </summary>
        private void OnRatioScaleChangedCommand(RoutedPropertyChangedEventArgs<double> obj)
        {
            if (ScaleValue > MaxScale)
            {
                ScaleValue = MaxScale;
            }
            else if (ScaleValue < MinScale)
            {
                ScaleValue = MinScale;
            }

            if (IsUsingRatio && !_inputSize)
            {
                if (OnImageSelectionFlag)
                    return;
                Console.WriteLine($"RatioScaleChangedCommand Called Current Ratio Scale Value is {ScaleValue} // Event Variable is {obj.NewValue}");
                if (OriginWidth == 0 || OriginHeight == 0)
                    return;

                if (ScaleValue != 0)
                {
                    var scale = (double)((double)ScaleValue / 100);
                    int width = (int)(OriginWidth * scale + 0.5);
                    int height = (int)(OriginHeight * scale + 0.5);

                    if (width > MaxWidth)
                        width = MaxWidth;

                    if (width < MinWidth)
                        width = MinWidth;

                    if (height > MaxHeight)
                        height = MaxHeight;

                    if (height < MinHeight)
                        height = MinHeight;

                    ResizeWidth = width;
                    ResizeHeight = height;

                    if (IsInitSelectedImage && !IsUserInput)
                    {
                        IsUserInput = true;
                    }
                }
            }


            // Reached whenever the ratio branch did not return early.
            CheckResizeStatus();
        }

        /// <summary>
        /// Zoom steps are 0.1 of scale.
        /// </summary>
        public void OnZoomScalePlusCommand()
        {
            Console.WriteLine($"OnZoomScalePlusCommand Called {ZoomScaleValue}");
            ZoomScaleValue += 0.1;
        }

        public void OnZoomScaleMinusCommand()
        {
            Console.WriteLine($"OnZoomScaleMinusCommand Called {ZoomScaleValue}");
            // The minus step stops at 0.1.
            ZoomScaleValue -= 0.1;

            if (ZoomScaleValue < 0.1)
            {
                ZoomScaleValue = 0.1;
            }
        }

        /// <summary>
        /// Applies the slider value to the Zoombox; requires it to be loaded.
        /// </summary>
        private void OnZoomScaleChangedCommand(RoutedPropertyChangedEventArgs<double> obj)
        {
            Console.WriteLine($"OnZoomScaleChangedCommand Called Current Value is {ZoomScaleValue} // Event Variable is {obj.NewValue}");
            _resizeZoombox.Scale = ZoomScaleValue;
        }

        /// <summary>
        /// Resets sizes, previews and capacity state; selection, image lists and services stay as
        /// they are.
        /// </summary>
        public void Clear()
        {
            _init = false;
            ResizeWidth = 0;
            ResizeHeight = 0;
            OriginWidth = 0;
            OriginHeight = 0;
            ScaleValue = 0;

            OriginalViewImage = null;
            ResizeViewImage = null;
            AfterWidth = 0;
            AfterHeight = 0;
            ModelCapacityItems.Clear();
            SelectedModelCapacity = null;
        }

        /// <summary>
        /// Checks if Keyboard focus is currently in Image ListBox or some neutral control
        /// </summary>
        /// <returns>
        /// false - if focus is set to some specific control.
        /// True - if focus is neutral
        /// </returns>
        private bool IsKeyboardFocusedAnotherElement()
        {
            // Returns true for list-like focus targets and false otherwise, including when nothing
            // has focus.
            IInputElement currentFocussedElement = Keyboard.FocusedElement;

            if (currentFocussedElement is ListBoxItem || currentFocussedElement is Selector || currentFocussedElement is ItemsControl
                    || currentFocussedElement is DataGridCell)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the grid selection up one row and scrolls it into view; nothing happens on the
        /// first row. Needs the grid to be loaded.
        /// </summary>
        public void SelectPreviousItem()
        {
            DataGrid targetGrid = this._imageDataGrid;

            if (targetGrid.SelectedIndex > 0)
            {
                targetGrid.SelectedIndex = targetGrid.SelectedIndex - 1;

                targetGrid.ScrollIntoView(targetGrid.SelectedItem);


            }
        }

        /// <summary>
        /// Moves the grid selection down one row; nothing happens on the last row or when nothing
        /// is selected.
        /// </summary>
        public void SelectNextItem()
        {
            DataGrid targetGrid = this._imageDataGrid;

            if (targetGrid.SelectedIndex >= 0 && targetGrid.SelectedIndex < (targetGrid.Items.Count - 1))
            {
                targetGrid.SelectedIndex = targetGrid.SelectedIndex + 1;

                targetGrid.ScrollIntoView(targetGrid.SelectedItem);
            }
        }

        /// <summary>
        /// Loads everything for a newly selected image. It resets the multi-selection to
        /// SelectedImage plus any extra grid selection, asks the data service for the image's scale
        /// range, proposes a size unless the user already entered one, loads the bitmap and strokes
        /// for the original and any AfterImages copy, chooses the original or resized view, counts
        /// labels and fits the Zoombox. OnImageSelectionFlag is held for the whole run so the
        /// handlers raised by these assignments do nothing.
        /// </summary>
        private void OnImageSelectChangedCommand()
        {
            if (SelectedImage == null || SelectedImage.ImageFiles == null || SelectedImage.ImageFiles.Count == 0)
                return;

            OnImageSelectionFlag = true;

            if (_selectedImages.Count > 0)
            {
                _selectedImages.ForEach(element => element.IsSelected = false);
                _selectedImages.Clear();
            }

            if (_beforeSelectedSingle != null)
            {
                if (_beforeSelectedSingle == SelectedImage)
                {
                    _beforeSelectedSingle.IsSelected = true;
                }
                else
                {
                    _beforeSelectedSingle.IsSelected = false;
                }
            }

            if (SelectedImage != null)
            {
                SelectedImage.IsSelected = true;
            }

            // With a multi-row grid selection every selected row joins _selectedImages.
            if (_imageDataGrid.SelectedItems != null && _imageDataGrid.SelectedItems.Count > 1)
            {
                foreach (var item in _imageDataGrid.SelectedItems)
                {
                    var temp = (ImageModel)item;
                    temp.IsSelected = true;
                    _selectedImages.Add(temp);
                }
            }

            if (_selectedImages.Count > 0)
            {
                DataInfo.Selected = _selectedImages.Count;
            }
            else if (_beforeSelectedSingle != null)
            {
                DataInfo.Selected = 1;
            }
            _beforeSelectedSingle = SelectedImage;
            string path = SelectedImage.ImageFiles[0].FilePath;

            double minScale = 0;
            double maxScale = 0;
            // MinScale and MaxScale come back as percentages for this image's size and the
            // project.
            _dataService.UpdateResizeRatio(ProjectInfo, SelectedImage.ImageWidth, SelectedImage.ImageHeight, out minScale, out maxScale);

            MinScale = minScale;
            MaxScale = maxScale;

            Console.WriteLine("Image Selection Changed Command Called");
            // Proposed size: images within MaxPixelCount keep their size unless a side is below
            // the minimum, in which case both sides are scaled by MinScale; larger images are
            // scaled by MaxScale. If MaxScale were 50, a 4096 x 4096 image over a 4194304 budget
            // would get 2048 x 2048.
            if (IsUserInput == false)
            {
                if (((ulong)SelectedImage.ImageWidth * (ulong)SelectedImage.ImageHeight) <= MaxPixelCount)
                {
                    if (SelectedImage.ImageWidth < MinWidth || SelectedImage.ImageHeight < MinHeight)
                    {
                        ResizeWidth = (int)(SelectedImage.ImageWidth * (MinScale / 100) + 0.5);
                        ResizeHeight = (int)(SelectedImage.ImageHeight * (MinScale / 100) + 0.5);
                    }
                    else
                    {
                        ResizeWidth = SelectedImage.ImageWidth;
                        ResizeHeight = SelectedImage.ImageHeight;
                    }
                }
                else
                {
                    ResizeWidth = (int)(SelectedImage.ImageWidth * (MaxScale / 100) + 0.5);
                    ResizeHeight = (int)(SelectedImage.ImageHeight * (MaxScale / 100) + 0.5);
                }
            }

            // The scale follows the size only while the border holds the valid color.
            if (SizeBorderColor == "#000000")
                ScaleValue = (double)ResizeWidth / (double)SelectedImage.ImageWidth * 100;

            OriginalViewImage = SetBackground(path);

            // A zero-size bitmap means the file did not load: the view, strokes and resized option
            // are cleared.
            if (OriginalViewImage.Width == 0 || OriginalViewImage.Height == 0)
            {
                OriginalViewImage = null;
                OriginWidth = 0;
                OriginHeight = 0;
                ViewImage = null;
                ViewWidth = 0;
                ViewHeight = 0;
                _drawService.CurrentImage = null;
                ViewMarks.Clear();
                OriginalMarks.Clear();
                ResizeMarks.Clear();
                IsShowResized = false;
                IsShowOriginal = true;

                IsEnableResized = false;
            }
            else
            {
                IsEnableResized = true;
                OriginWidth = SelectedImage.ImageWidth;
                OriginHeight = SelectedImage.ImageHeight;
                _drawService.CurrentImage = SelectedImage;
                OriginalMarks.Clear();
                OriginalMarks.Add(_drawService.GetMasks());
                OriginalMarks.Add(_drawService.GetLabels());


                // When the image has a pending copy, the preview is built at the copy's size and
                // ResizeMarks from its strokes; _drawService is left pointing at the copy.
                if (AfterImages.Any(element => element.ImageFiles[0].FilePath == path))
                {
                    var item = AfterImages.First(element => element.ImageFiles[0].FilePath == path);
                    if (item != null)
                    {
                        UpdateResizeImage(item.ImageWidth, item.ImageHeight);
                        _drawService.CurrentImage = item;
                        ResizeMarks.Clear();
                        ResizeMarks.Add(_drawService.GetMasks());
                        ResizeMarks.Add(_drawService.GetLabels());
                    }
                }

                ViewMarks.Clear();
                // A resized image requests the resized view, but IsShowOriginal is not cleared
                // here, and the test below checks it first.
                if (SelectedImage.IsResized)
                {
                    IsShowResized = true;
                }
                else
                {
                    IsShowOriginal = true;
                }

                if (IsShowOriginal)
                {

                    if (OriginalViewImage.Width != 0 && OriginalViewImage.Height != 0)
                    {
                        ViewImage = OriginalViewImage;
                        ViewWidth = OriginWidth;
                        ViewHeight = OriginHeight;

                        if (IsContainLabel)
                        {
                            if (ViewMarks.Count == 0)
                            {
                                ViewMarks.Add(OriginalMarks);
                            }
                        }

                        IsResized = true;

                    }
                    else
                    {
                        OriginalViewImage = null;
                        ViewImage = null;
                        ViewWidth = 0;
                        ViewHeight = 0;
                    }
                }
                else
                {
                    if (IsShowResized)
                    {
                        // The resized view is used only when a non-empty preview exists; otherwise
                        // the view is cleared.
                        if (ResizeViewImage != null)
                        {
                            if (ResizeViewImage.Width != 0 && ResizeViewImage.Height != 0)
                            {
                                ViewImage = ResizeViewImage;
                                ViewWidth = AfterWidth;
                                ViewHeight = AfterHeight;

                                if (IsContainLabel)
                                {
                                    if (ViewMarks.Count == 0)
                                    {
                                        ViewMarks.Add(ResizeMarks);
                                    }
                                }

                                IsResized = SelectedImage.IsResized;

                            }
                            else
                            {
                                ResizeViewImage = null;
                                ViewImage = null;
                                ViewWidth = 0;
                                ViewHeight = 0;
                            }
                        }
                        else
                        {
                            ResizeViewImage = null;
                            ViewImage = null;
                            ViewWidth = 0;
                            ViewHeight = 0;
                        }
                    }
                }
            }

            // Overwrites the count set above with the grid's own selection count.
            DataInfo.Selected = _imageDataGrid.SelectedItems.Count;

            int cnt = 0;
            if (SelectedImage.UserLabels != null)
            {
                cnt += SelectedImage.UserLabels.Count;
            }

            if (SelectedImage.Masks != null)
            {
                cnt += SelectedImage.Masks.Count;
            }
            // Label and mask counts decide IsEnableLabelMask.
            IsEnableLabelMask = cnt > 0;

            // Requires a loaded Zoombox.
            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            _resizeZoombox.FitToBounds();
            LayoutUpdate(_resizeCanvas, _resizeGrid, _resizeZoombox);
            ZoomScaleValue = _resizeZoombox.Scale;

            // The guard is released only after all bound values are written.
            CheckResizeStatus();
            OnImageSelectionFlag = false;
        }

        /// <summary>
        /// Takes the first DataGrid it is given; the data service adds resize columns, with
        /// isResizeCol true for comparison and multi-input classification projects. Columns are set
        /// up only when InitService has already created the data service.
        /// </summary>
        private void OnImageDataGridLoadedCommand(object obj)
        {
            if (obj == null || obj.GetType() != typeof(DataGrid) || _imageDataGrid != null)
                return;

            _imageDataGrid = obj as DataGrid;
            if (_dataService != null && _imageDataGrid != null)
            {
                bool isResizeCol = false;

                if (ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Comparison)
                {
                    isResizeCol = true;
                }
                else if (ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Multi)
                {
                    isResizeCol = true;
                }

                _dataService.InitResizeColumns(_imageDataGrid, isResizeCol);
            }

            InitSelectedImage();
        }

        private void OnZoomBoxMouseLeaveCommand()
        {
            Mouse.SetCursor(Cursors.Arrow);
        }

        private void OnZoomBoxMouseEnterCommand()
        {
            Mouse.SetCursor(System.Windows.Input.Cursors.Hand);
        }

        /// <summary>
        /// Each Loaded handler stores its control once and calls InitSelectedImage, because the
        /// controls can load in any order and the first image is selected only when all are
        /// present.
        /// </summary>
        private void OnResizeCanvasLoadedCommand(object obj)
        {
            if (obj == null || obj.GetType() != typeof(InkCanvas) || _resizeCanvas != null)
                return;

            _resizeCanvas = obj as InkCanvas;

            InitSelectedImage();
        }

        private void OnResizeContentGridLoadedCommand(object obj)
        {
            if (obj == null || obj.GetType() != typeof(Grid) || _resizeGrid != null)
                return;

            _resizeGrid = obj as Grid;

            InitSelectedImage();

        }

        /// <summary>
        /// Configures key modifiers and subscribes to view changes; removing the handler first
        /// avoids a duplicate subscription.
        /// </summary>
        private void OnResizeZoomBoxLoadedCommand(object obj)
        {
            if (obj == null || obj.GetType() != typeof(Zoombox) || _resizeZoombox != null)
                return;

            _resizeZoombox = obj as Zoombox;
            ZoomboxKeyModifierDisable(_resizeZoombox);


            _resizeZoombox.CurrentViewChanged -= _resizeZoombox_CurrentViewChanged;
            _resizeZoombox.CurrentViewChanged += _resizeZoombox_CurrentViewChanged;

            InitSelectedImage();
        }

        private void _resizeZoombox_CurrentViewChanged(object sender, ZoomboxViewChangedEventArgs e)
        {
            Console.WriteLine("CurrentViewChanged__Scale__Changed");
            // Keeps the slider in step with zooming done directly in the Zoombox.
            ZoomScaleValue = _resizeZoombox.Scale;
        }

        /// <summary>
        /// At most six search rows.
        /// </summary>
        private void OnAddSearchItemCommand(object param)
        {
            if (SearchFilterCollection.Count < 6)
            {
                SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.ALL, string.Empty, FilterOperatorTypes.AND));
            }
        }

        /// <summary>
        /// Keeps at least one ALL row, then refreshes.
        /// </summary>
        private void OnRemoveSearchItemCommand(object param)
        {
            SearchFilterModel fliterModel = param as SearchFilterModel;
            SearchFilterCollection.Remove(fliterModel);
            if (SearchFilterCollection.Count <= 0)
            {
                SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.ALL, string.Empty, FilterOperatorTypes.AND));
            }
            OnRefreshFilter();
        }

        /// <summary>
        /// Runs only when param is the boolean true; param must be null or a bool, since any other
        /// value fails the cast. After refreshing, previews are cleared when SelectedImage is not
        /// in the view's source collection or the view is empty, and in the first case the grid
        /// selection is removed.
        /// </summary>
        private void OnSearchCommand(object param)
        {
            bool enterCheck = false;
            if (param != null)
            {
                enterCheck = (bool)param;
            }

            if (!enterCheck)
                return;

            OnRefreshFilter();
            if (!CurrentDatas.View.IsEmpty)
            {
                var temp = CurrentDatas.View.SourceCollection.Cast<ImageModel>();

                if (!temp.Contains(SelectedImage))
                {
                    OriginalViewImage = null;
                    ResizeViewImage = null;
                    _imageDataGrid.UnselectAll();
                }
            }
            else
            {
                OriginalViewImage = null;
                ResizeViewImage = null;
            }
        }

        /// <summary>
        /// For ALL or INVALID filters the search text is cleared and disabled. For any other type
        /// the text box is enabled and, after 100 ms, focused; the other rows lose focus first so
        /// only one holds it. The grid is refreshed either way.
        /// </summary>
        private void OnChangeSearchTypeCommand(object param)
        {
            var selectedFilter = param as SearchFilterModel;

            if (!(selectedFilter.FilterType != SearchFilterTypes.ALL) ||
                selectedFilter.FilterType == SearchFilterTypes.INVALID
                )
            {
                selectedFilter.SearchText = string.Empty;
                selectedFilter.IsEnabledSearchText = false;
            }
            else
            {
                selectedFilter.IsEnabledSearchText = true;

                foreach (SearchFilterModel filter in SearchFilterCollection)
                {
                    filter.IsFocused = false;
                }

                Task.Delay(100).ContinueWith(task => selectedFilter.IsFocused = true);
            }

            OnRefreshFilter();
        }

        /// <summary>
        /// Applies the chosen capacity: MaxPixelCount and ProjectInfo.MaxPixelCount become its
        /// width times height, the index is remembered, each image's files are marked valid when
        /// its pending size fits that area and the minimums, MaxWidth and MaxHeight follow the
        /// capacity, and the selected image is reloaded with a freshly proposed size because
        /// IsUserInput is reset. With a 1414 x 707 capacity, a pending 1000 x 500 image (500000
        /// pixels) fits the 999698 budget.
        /// </summary>
        private void OnModelCapaSelectChangedCommand()
        {
            if (SelectedModelCapacity == null)
                return;

            double selectedCapaWidth = SelectedModelCapacity.ModelCapacityWidth;
            double selectedCapaHeight = SelectedModelCapacity.ModelCapacityHeight;

            Logger.Info($"Selected Model Capacity Limit Width and Height is W : {selectedCapaWidth} // H : {selectedCapaHeight}");

            _maxImageWidth = selectedCapaWidth;
            _maxImageHeight = selectedCapaHeight;

            MaxPixelCount = (int)(_maxImageWidth * _maxImageHeight);
            ProjectInfo.MaxPixelCount = MaxPixelCount;

            ModelCapaIndex = ModelCapacityItems.IndexOf(SelectedModelCapacity);

            ImageData.ForEach(element =>
            {
                bool status = false;

                if ((ulong)element.TempResizeWidth * (ulong)element.TempResizeHeight <= (ulong)selectedCapaWidth * (ulong)selectedCapaHeight && element.TempResizeWidth >= MinWidth && element.TempResizeHeight >= MinHeight)
                {
                    status = true;
                }

                foreach (var file in element.ImageFiles)
                {
                    file.IsValid = status;
                }
            });

            MaxWidth = (int)SelectedModelCapacity.ModelCapacityWidth;
            MaxHeight = (int)SelectedModelCapacity.ModelCapacityHeight;

            IsUserInput = false;
            OnImageSelectChangedCommand();
        }

        /// <summary>
        /// Binds the grid to ImageData when the view loads and tries the initial selection.
        /// </summary>
        private void OnViewLoadCommand()
        {
            if (ImageData != null)
            {
                CurrentDatas.Source = ImageData;
            }

            InitSelectedImage();
        }

        /// <summary>
        /// Selects ImageData[0] once, after the grid, canvas, content grid and Zoombox have loaded
        /// and all four size limits are non-zero. ImageData must then hold at least one image.
        /// </summary>
        private void InitSelectedImage()
        {
            if (!IsInitSelectedImage)
            {
                if (
                    _imageDataGrid != null &&
                    _imageDataGrid.SelectedItems != null &&
                    _resizeCanvas != null &&
                    _resizeGrid != null &&
                    _resizeZoombox != null &&
                    MaxWidth != 0 &&
                    MaxHeight != 0 &&
                    MinWidth != 0 &&
                    MinHeight != 0)
                {
                    SelectedImage = ImageData[0];
                    SelectedImage.IsSelected = true;
                    IsInitSelectedImage = true;
                }
            }
        }

        /// <summary>
        /// Commits the pending sizes. With nothing resized, the user may confirm leaving without
        /// changes: selection is cleared, temp and high-resolution files are removed and "NoResize"
        /// is sent. Otherwise validity is recomputed for every AfterImages entry, and on a worker
        /// thread each copy's files are resized, saved under a new "Resized(n)_" name next to the
        /// source and rebuilt through ResizeImageData. The file changes go to the project manager,
        /// the rebuilt list is sorted by Num, and a summary dialog can lead to OnOk.
        /// </summary>
        private async void OnApplyCommand()
        {
            if (!ImageData.Any(element => element.IsResized == true))
            {
                // Blocks the size handlers while the selection is torn down.
                _checkProcessingFlag = true;

                var result = DialogHelper.Instance.ShowOkCancelDialog(2020);
                if (result == true)
                {
                    _selectedImages.ForEach(element => element.IsSelected = false);
                    _selectedImages.Clear();

                    if (_beforeSelectedSingle != null)
                    {
                        _beforeSelectedSingle.IsSelected = false;
                    }

                    if (SelectedImage != null)
                    {
                        SelectedImage.IsSelected = false;
                    }

                    SelectedImage = null;

                    ClearHighResolutionImages();
                    Messenger.Default.Send(new ViewChangeMessage
                    {
                        Order = MsgType.View,
                        Index = 0,
                        Message = "NoResize"
                    });
                }

                _checkProcessingFlag = false;
            }
            else
            {
                _checkProcessingFlag = true;

                _selectedImages.ForEach(element => element.IsSelected = false);
                _selectedImages.Clear();

                if (_beforeSelectedSingle != null)
                {
                    _beforeSelectedSingle.IsSelected = false;
                }

                if (SelectedImage != null)
                {
                    SelectedImage.IsSelected = false;
                }

                SelectedImage = null;

                OkVisible = false;
                ProcessCount = 0;
                TotalCount = 0;

                // Runs before the worker starts, so TotalCount, the number of copies whose size
                // differs from the original, is known when the overlay opens.
                for (int i = 0; i < AfterImages.Count; i++)
                {
                    var element = AfterImages[i];
                    bool status = false;

                    if ((ulong)element.ImageWidth * (ulong)element.ImageHeight <= (ulong)MaxWidth * (ulong)MaxHeight && element.ImageWidth >= MinWidth && element.ImageHeight >= MinHeight)
                    {
                        status = true;
                    }

                    foreach (var file in element.ImageFiles)
                    {
                        file.IsValid = status;
                    }

                    if (ImageData.Any(item => item.ImageFiles[0].FilePath == element.ImageFiles[0].FilePath))
                    {
                        var originData = ImageData.First(temp => temp.ImageFiles[0].FilePath == element.ImageFiles[0].FilePath);

                        if (originData.ImageWidth != element.ImageWidth || originData.ImageHeight != element.ImageHeight)
                            TotalCount++;
                    }
                }

                ShowRunDialog("Resize Apply . . .");

                var tempImages = new List<ImageModel>();
                var locked = new object();
                await Task.Run(() =>
                {
                    // File change records filled from several threads, so every Add happens under
                    // the lock because List<T> is not thread-safe.
                    var temps = new List<string>();

                    Parallel.ForEach(AfterImages, afterImg =>
                    {
                        if (ImageData.Any(item => item.ImageFiles[0].FilePath == afterImg.ImageFiles[0].FilePath))
                        {
                            var originData = ImageData.First(temp => temp.ImageFiles[0].FilePath == afterImg.ImageFiles[0].FilePath);

                            /// 이미지 리사이즈 이력에 추가. ( 시스템에서 추가함 )
                            afterImg.SystemLog += $"Resize W : {originData.ImageWidth} H : {originData.ImageHeight} to W : {afterImg.ImageWidth} H : {afterImg.ImageHeight}\r\n";

                            afterImg.ImageMemo = originData.ImageMemo;

                            foreach (var itemPath in afterImg.ImageFiles)
                            {
                                ImageData sourceData = new ImageData();
                                ImageData resizeData = new ImageData();

                                try
                                {
                                    // High-resolution images are read from the file of the same
                                    // name in the project's Image folder; others from their own
                                    // FilePath.
                                    string originalFile = afterImg.IsHighResolution ?
                                        $"{ProjectInfo.ProjectPath}\\{ProjectInfo.ProjectName}\\Image\\{Path.GetFileName(itemPath.FileName)}" : itemPath.FilePath;

                                    sourceData = new ImageData(originalFile);

                                    // Files already at the target size are skipped; continue still
                                    // runs the finally block, so both ImageData objects are
                                    // disposed.
                                    if (sourceData.GetWidth() == (ulong)afterImg.ImageWidth && sourceData.GetHeight() == (ulong)afterImg.ImageHeight)
                                        continue;

                                    var result = UnitFunction.ResizeImage(sourceData, resizeData, (ulong)afterImg.ImageWidth, (ulong)afterImg.ImageHeight);

                                    if (result == Status.SUCCESS && resizeData.GetWidth() == (ulong)afterImg.ImageWidth && resizeData.GetHeight() == (ulong)afterImg.ImageHeight)
                                    {
                                        string newFileName = CheckForResizeFileNameReturnNewName(itemPath.FileName);

                                        // The new file goes into the same folder as the source.
                                        string resizeFile = Path.Combine(Path.GetDirectoryName(originalFile), newFileName);

                                        if (resizeData.Save(resizeFile))
                                        {
                                            lock (locked)
                                            {
                                                // Replaced sources are recorded with a "del" prefix
                                                // except for high-resolution images, and each new
                                                // file gets an "add" entry; entries follow
                                                // completion order.
                                                if (afterImg.IsHighResolution == false)
                                                {
                                                    temps.Add("del" + originalFile);
                                                }
                                            }

                                            // FileName and FilePath change only after a successful
                                            // save, so a failed file keeps its old entry.
                                            itemPath.FileName = newFileName;
                                            itemPath.FilePath = resizeFile;

                                            lock (locked)
                                            {
                                                temps.Add("add" + itemPath.FilePath);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.Info(ex.Message);
                                }
                                finally
                                {
                                    sourceData.Dispose();
                                    resizeData.Dispose();
                                }
                            }

                            lock (locked)
                            {
                                // ResizeImageData builds the image model that replaces the copy;
                                // results are collected in completion order and sorted afterward.
                                tempImages.Add(_imageService.ResizeImageData(afterImg.ImageFiles.ToList(), afterImg.ImageWidth, afterImg.ImageHeight, afterImg.ImageChannel, afterImg.ImageBit, afterImg, originData));
                            }

                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                lock (locked)
                                {
                                    ProcessCount++;
                                }
                            });
                        }
                    });

                    // Passed once after all images finish, still on the worker thread.
                    _manager.WriteTempFiles(ProjectInfo, temps);
                });

                // Sorting by Num restores a stable order, since parallel completion order varies.
                var tempResult = tempImages.OrderBy(element => element.Num).ToList();
                AfterImages = new List<ImageModel>(tempResult);

                ProjectInfo.MaxPixelCount = MaxPixelCount;

                HideRunDialog();

                // The summary shows how many images changed out of the total.
                string msg = string.Format(LocalizationLib.GetLocalizaionString("String2233"), TotalCount, ImageData.Count);

                var applyResult = DialogHelper.Instance.ShowOkDialog(msg);

                if (applyResult == true)
                {
                    OnOk();
                }

                _checkProcessingFlag = false;
            }
        }

        /// <summary>
        /// Leaves without applying, unless a task is running. Selection is cleared, each image's
        /// files are marked valid when its own size fits MaxWidth x MaxHeight and the minimums,
        /// temp and high-resolution files are deleted, pending copies are dropped and "Cancel" is
        /// sent.
        /// </summary>
        private void OnGoProjectCommand()
        {
            if (IsRun)
            {
                DialogHelper.Instance.ShowWarning(2021);
            }
            else
            {
                _checkProcessingFlag = true;

                _selectedImages.ForEach(element => element.IsSelected = false);
                _selectedImages.Clear();

                if (_beforeSelectedSingle != null)
                {
                    _beforeSelectedSingle.IsSelected = false;
                }

                if (SelectedImage != null)
                {
                    SelectedImage.IsSelected = false;
                }

                SelectedImage = null;

                ImageData.ForEach(element =>
                {
                    bool status = false;

                    if ((ulong)element.ImageWidth * (ulong)element.ImageHeight <= (ulong)MaxWidth * (ulong)MaxHeight && element.ImageWidth >= MinWidth && element.ImageHeight >= MinHeight)
                    {
                        status = true;
                    }

                    foreach (var file in element.ImageFiles)
                    {
                        file.IsValid = status;
                    }
                });

                ClearHighResolutionImages();
                AfterImages.Clear();


                Messenger.Default.Send(new ViewChangeMessage
                {
                    Order = MsgType.View,
                    Index = 0,
                    Message = "Cancel"
                });
                _checkProcessingFlag = false;
            }
        }

        /// <summary>
        /// Deletes the temp folder and then every file in _highResolutionOriginalPathList that
        /// exists. The two steps have separate try blocks, so a folder error does not stop the file
        /// deletions, while an error on one file stops the remaining ones.
        /// </summary>
        private void ClearHighResolutionImages()
        {
            try
            {
                string projectPath = ProjectInfo.ProjectPath;
                string projectName = ProjectInfo.ProjectName;

                string tempDataPath = Path.Combine(projectPath, projectName, TEMP_IMAGES_PATH);

                if (Directory.Exists(tempDataPath))
                {
                    Directory.Delete(tempDataPath, true);
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            if (_highResolutionOriginalPathList != null)
            {
                try
                {
                    foreach (var item in _highResolutionOriginalPathList)
                    {
                        if (File.Exists(item))
                        {
                            System.IO.File.Delete(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the memo editor for the clicked image and stores the result; a null or empty
        /// result leaves the memo unchanged, so a memo cannot be cleared this way.
        /// </summary>
        private void OnShowImageMemoCommand(object targetImageData)
        {
            ImageModel imgData = targetImageData as ImageModel;

            string newMemoContent = DialogHelper.Instance.ShowImageMemoDialog(imgData);
            if ((newMemoContent == null) || string.IsNullOrEmpty(newMemoContent))
                return;

            imgData.ImageMemo = newMemoContent;
        }
        #endregion
    }
}
