/*
 * Holds the state of one open project: services, WPF controls, dialog view models and the values
 * the view binds to, exposed through properties. Most reference-typed properties read and write
 * their field inside a lock object of their own, so reads and swaps of those fields from different
 * threads are serialized. The value-typed flags and numbers go unlocked. Setters that notify call
 * RaisePropertyChanged with their own name after leaving the lock. The Is... flags in the middle
 * are computed on each read from ProjectInfo's ProjectType and InputType, so ProjectInfo must be
 * set before anything reads them.
 */
namespace CyteVel.ViewModels
{
    #region 네임 스페이스(Using)

    #region 기본

    using MahApps.Metro.Controls;
    using TalmeVo.Localization;
    using CyteVel.Dialogs.ViewModels;
    using CyteVel.Dialogs.ViewModels.Image;
    using CyteVel.Dialogs.ViewModels.MoreMenu;
    using CyteVel.Dialogs.Views;
    using CyteVel.Dialogs.Views.MoreMenu;
    using CyteVel.DrawingTool;
    using CyteVel.ViewModels;
    using CyteVel.ViewModels.Base;
    using OpenCvSharp;
    using OxyPlot;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;

    #endregion 기본

    using DalmeDor.Model.ProjectData;
    using DalmeDor.Model.Visibility;
    using DalmeDor.Model.OldData.TrainModels;
    using PelvoNia.ProjectService;
    #endregion

    public partial class ProjectUnitViewModel : BaseViewModel
    {

        #region 변수 및 프로퍼티(Property)

        /// <summary>
        /// Being const int, these two values are inlined at each use. The second is 2.56 times the
        /// first, and both stay under int.MaxValue of 2,147,483,647, so either can be compared with
        /// an int without overflow.
        /// </summary>
        public const int HIGH_RESOLUTION_IMAGE_SIZE = 400000000;
        public const int OPEN_CV_SUPPORT_IMAGE_SIZE = 1024000000;

        #region private


        /// <summary>
        /// Backs CapaList, whose accessors lock around every read and write. _capaInfoList below is
        /// a separate public field with no lock, and nothing here keeps the two lists in step.
        /// </summary>
        private List<int> _capaList;
        /// <summary>
        /// Backs RunStatus. ImageCopyFunction reads it on the UI thread through Dispatcher.Invoke
        /// and writes CopiedCount on it every 100 ms while _successFlag holds. If RunStatus is
        /// replaced during a copy, later ticks update the new object.
        /// </summary>
        private ImageProcessViewModel _runStatus;

        private MultiLoadViewModel _multiLoad;

        private ComparisonLoadViewModel _comparisonLoad;

        /// <summary>
        /// Every Is&lt;type&gt; getter and every Is...Visibility getter below dereferences
        /// ProjectInfo, so this field decides what the project-type-dependent parts of the view
        /// show.
        /// </summary>
        private ProjectInfoModel _projectInfo;
        private DataInfoModel _dataInfo;
        private FilterCheckModel _filterCheck;
        /// <summary>
        /// Backs ImageList. Its setter raises no PropertyChanged, unlike most of its neighbours, so
        /// a bound view is not told of a replacement list by that setter.
        /// </summary>
        private List<ImageModel> _imageList;
        private ImageModel _selectedImage;
        /// <summary>
        /// Exposed as CurrentImages, a different name from the field. That name is the one the
        /// setter passes to RaisePropertyChanged.
        /// </summary>
        private CollectionViewSource _currentImage;
        private ObservableCollection<SearchFilterModel> _searchFilterCollection;
        private DrawingViewModel _drawing;

        private DrawingMenuVisibleModel _selectToolInfo;

        private DialogVisibleModel _dialogVisible;
        /// <summary>
        /// The display mode list and the chosen mode are separate fields with separate locks.
        /// Nothing here checks that SelectedDisplayMode is one of the entries in DisplayModes.
        /// </summary>
        private ObservableCollection<string> _displayModes;
        private string _selectedDisplayMode;
        private ObservableCollection<ContextMenuModel> _imageDataGridMenu;
        private ClassInfoModel _classInfo;
        
        /// <summary>
        /// The model list and the selected model are also locked separately. Replacing ModelList
        /// leaves SelectedModel pointing at whatever it held before.
        /// </summary>
        private ObservableCollection<TrainDataModel> _modelList;
        private TrainDataModel _selectedModel;
        private ResultPanelInfoModel _resultInfo;
        private ObservableCollection<MoreMenuItemModel> _moreItems;

        private DataVisibleModel _dataVisible;
        private TagInfoModel _tagInfo;
        private ImageExportDialogViewModel _imageExport;
        private ImageImportDialogViewModel _importData;
        private ImageSetByNameDialogViewModel _imageSetByFileName;
        private ImageAutoSetDialogViewModel _imageAutoSet;
        private LabelingByFileNameDialogViewModel _labelingByFileName;
        private LabelNoiseDialogViewModel _labelNoise;
        private List<TrainModel> _visualLabelerTrainList;
        private List<TrainModel> _featureVisualizerTrainList;
        /// <summary>
        /// Plain flag behind IsRunTask, read and written without a lock. A bool read or write is
        /// atomic, but no ordering with other threads is enforced.
        /// </summary>
        private bool _isRunTask;
        /// <summary>
        /// The two threshold values are independent doubles. Nothing in their setters enforces that
        /// one stays below the other, or keeps them in any range.
        /// </summary>
        private double _firstThreshold;
        private double _secondThreshold;
        private PlotModel _thresholdGraph;
        private bool _isZoomMode;
        private LinearGradientBrush _colorMapBrush;
        /// <summary>
        /// Screen positions for threshold markers. Each axis is set on its own, so a reader can see
        /// a new X together with an old Y between two assignments.
        /// </summary>
        private double _thresholdPosX;
        private double _thresholdTextPosX;
        /// <summary>
        /// Minimum blob width and height, exposed as OCLMinWidth and OCLMinHeight. Any int is
        /// accepted, including zero and negative values.
        /// </summary>
        private int _oclMinWidth;
        private int _oclMinHeight;
        private int _defectScoreMode;
        private bool _isFocusTextBox;


        /// <summary>
        /// Service objects used by the handlers. _projectMananger is public and unlocked, so any
        /// holder of this view model can replace it.
        /// </summary>
        private DataService _dataService;
        public ProjectManager _projectMananger;
        private PelvoNia.ImageService.ImageService _imageService;
        private GraphService _graphService;
        /// <summary>
        /// WPF controls carry thread affinity, so these grids may only be touched from the
        /// dispatcher thread. The locks that guard the properties do not protect them.
        /// </summary>
        private DataGrid _imageDataGrid;
        private DataGrid _userLabelDataGrid;
        private DataGrid _userMaskDataGrid;
        private DataGrid _userTagDataGrid;
        private DataGrid _confusionMatrixDataGrid;
        private DataGrid _detectLabelDataGrid;
        /// <summary>
        /// Reference to the hosting view, kept as a field and, like the grids, usable only on its
        /// own UI thread.
        /// </summary>
        private UserControl _mainView;
        private TagModel _afterTag;
        /// <summary>
        /// Public and unlocked, unlike CapaList. Code that reads it from a worker thread gets no
        /// guarantee of seeing the latest assignment.
        /// </summary>
        public List<int> _capaInfoList;
        /// <summary>
        /// Four text boxes, one each for the X, Y, W and H of an area. They share the UI-thread
        /// rule of the other held controls.
        /// </summary>
        private TextBox _areaXbox;
        private TextBox _areaYbox;
        private TextBox _areaWbox;
        private TextBox _areaHbox;

        #endregion private

        #region public
        /// <summary>
        /// Value-typed properties like this one skip the lock. Their setters raise PropertyChanged
        /// on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsShowGroup
        {
            get { return _isShowGroup; }
            set { _isShowGroup = value; RaisePropertyChanged("IsShowGroup"); }
        }
        /// <summary>
        /// CapaList notifies nobody when set, so a binding to it does not learn of a new list from
        /// this setter.
        /// </summary>
        public List<int> CapaList
        {
            // The lock only covers fetching the reference. The caller gets the list object itself,
            // so adding to it or enumerating it afterwards runs outside this lock.
            get { lock (_capaListLock) { return _capaList; } }
            set { lock (_capaListLock) { _capaList = value; } }
        }

        public ImageProcessViewModel RunStatus
        {
            get { lock (_runStatusLock) { return _runStatus; } }
            // The lock is released before RaisePropertyChanged runs. Handlers reacting to the
            // change can therefore read RunStatus again without waiting on this setter.
            set { lock (_runStatusLock) { _runStatus = value; } RaisePropertyChanged("RunStatus"); }
        }

        public MultiLoadViewModel MultiLoad
        {
            get { lock (_multiLoadLock) { return _multiLoad; } }
            set { lock (_multiLoadLock) { _multiLoad = value; } RaisePropertyChanged("MultiLoad"); }
        }

        public ComparisonLoadViewModel ComparisonLoad
        {
            get { lock (_comparisonLoadLock) { return _comparisonLoad; } }
            set { lock (_comparisonLoadLock) { _comparisonLoad = value; } RaisePropertyChanged("ComparisonLoad"); }
        }

        public bool IsOpenProjectMemo
        {
            get { return _isOpenProjectMemo; }
            set { _isOpenProjectMemo = value; RaisePropertyChanged("IsOpenProjectMemo"); }
        }

        /// <summary>
        /// Replacing ProjectInfo raises only "ProjectInfo". Bindings to IsClassification and the
        /// other derived flags get no notification from this setter.
        /// </summary>
        public ProjectInfoModel ProjectInfo
        {
            get { lock (_projectInfoLock) { return _projectInfo; } }
            // The lock orders this write against the getter. The derived flags below read
            // ProjectInfo through that same getter, taking the lock once per read.
            set { lock (_projectInfoLock) { _projectInfo = value; } RaisePropertyChanged("ProjectInfo"); }
        }

        public DataInfoModel DataInfo
        {
            get { lock (_dataInfoLock) { return _dataInfo; } }
            set { lock (_dataInfoLock) { _dataInfo = value; } RaisePropertyChanged("DataInfo"); }
        }

        public FilterCheckModel FilterCheck
        {
            get { lock (_filterCheckLock) { return _filterCheck; } }
            set { lock (_filterCheckLock) { _filterCheck = value; } RaisePropertyChanged("FilterCheck"); }
        }

        /// <summary>
        /// The lock covers only the swap of the reference. Concurrent edits to the
        /// List&lt;ImageModel&gt; itself are not serialized here.
        /// </summary>
        public List<ImageModel> ImageList
        {
            get { lock (_imageListLock) { return _imageList; } }
            set { lock (_imageListLock) { _imageList = value; } }
        }

        public ImageModel SelectedImage
        {
            get { lock (_selectedImageLock) { return _selectedImage; } }
            set { lock (_selectedImageLock) { _selectedImage = value; } RaisePropertyChanged("SelectedImage"); }
        }

        /// <summary>
        /// CurrentImages hands out the CollectionViewSource itself. Filters or sorts applied to its
        /// view change what every binding sees.
        /// </summary>
        public CollectionViewSource CurrentImages
        {
            get { lock (_currentImageLock) { return _currentImage; } }
            set { lock (_currentImageLock) { _currentImage = value; } RaisePropertyChanged("CurrentImages"); }
        }

        public ObservableCollection<SearchFilterModel> SearchFilterCollection
        {
            get { lock (_searchFilterCollectionLock) { return _searchFilterCollection; } }
            set { lock (_searchFilterCollectionLock) { _searchFilterCollection = value; } RaisePropertyChanged("SearchFilterCollection"); }
        }

        public DrawingViewModel Drawing
        {
            get { lock (_drawingLock) { return _drawing; } }
            set { lock (_drawingLock) { _drawing = value; } RaisePropertyChanged("Drawing"); }
        }

        public DrawingMenuVisibleModel SelectToolInfo
        {
            get { lock (_selectToolInfoLock) { return _selectToolInfo; } }
            set { lock (_selectToolInfoLock) { _selectToolInfo = value; } RaisePropertyChanged("SelectToolInfo"); }
        }
        public DialogVisibleModel DialogVisible
        {
            get { lock (_dialogVisibleLock) { return _dialogVisible; } }
            set { lock (_dialogVisibleLock) { _dialogVisible = value; } RaisePropertyChanged("DialogVisible"); }
        }

        public bool IsDialogVisible //임시 프로퍼티
        {
            get { return _isDialogVisible; }
            set { _isDialogVisible = value; RaisePropertyChanged("IsDialogVisible"); }
        }

        public bool IsRunningStatus
        {
            get { return _isRunningStatus; }
            set { _isRunningStatus = value; RaisePropertyChanged("IsRunningStatus"); }
        }

        //***** 브러시 변경하시는 분은 꼭 브러시 출력 방식 Test 해보시기 바랍니다. *****
        public ObservableCollection<string> DisplayModes
        {
            // Same pattern as the other locked properties. The getter returns the live
            // ObservableCollection, whose change events are raised by whoever edits it.
            get { lock (_displayModesLock) { return _displayModes; } }
            set { lock (_displayModesLock) { _displayModes = value; } RaisePropertyChanged("DisplayModes"); }
        }

        public string SelectedDisplayMode
        {
            get { lock (_selectedDisplayModeLock) { return _selectedDisplayMode; } }
            set { lock (_selectedDisplayModeLock) { _selectedDisplayMode = value; } RaisePropertyChanged("SelectedDisplayMode"); }
        }

        public bool DataGridContextVisible
        {
            get { return _dataGridContextVisible; }
            set { _dataGridContextVisible = value; RaisePropertyChanged("DataGridContextVisible"); }
        }

        public ObservableCollection<ContextMenuModel> ImageDataGridMenu
        {
            get { lock (_imageDataGridMenuLock) { return _imageDataGridMenu; } }
            set { lock (_imageDataGridMenuLock) { _imageDataGridMenu = value; } RaisePropertyChanged("ImageDataGridMenu"); }
        }

        public ClassInfoModel ClassInfo
        {
            get { lock (_classInfoLock) { return _classInfo; } }
            set { lock (_classInfoLock) { _classInfo = value; } RaisePropertyChanged("ClassInfo"); }
        }


        public ObservableCollection<TrainDataModel> ModelList
        {
            get { lock (_modelListLock) { return _modelList; } }
            set { lock (_modelListLock) { _modelList = value; } RaisePropertyChanged("ModelList"); }
        }

        public TrainDataModel SelectedModel
        {
            get { lock (_selectedModelLock) { return _selectedModel; } }
            set { lock (_selectedModelLock) { _selectedModel = value; } RaisePropertyChanged("SelectedModel"); }
        }

        public ResultPanelInfoModel ResultInfo
        {
            get { lock (_resultInfoLock) { return _resultInfo; } }
            set { lock (_resultInfoLock) { _resultInfo = value; } RaisePropertyChanged("ResultInfo"); }
        }

        /// <summary>
        /// The three Is&lt;type&gt; flags compare ProjectInfo.ProjectType with one enum value each.
        /// At most one of them is true for a given ProjectInfo.
        /// </summary>
        public bool IsClassification
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification; }
        }

        public bool IsSegmentation
        {
            get { return ProjectInfo.ProjectType == ProjectType.Segmentation; }
        }

        public bool IsOneClassLearning
        {
            get { return ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        public bool IsMultiImage
        {
            get { return _isMultiImage; }
            set { _isMultiImage = value; RaisePropertyChanged("IsMultiImage"); }
        }

        /// <summary>
        /// Label, Detected, Match and Mismatch flags share one rule: true for Classification or
        /// OneClassLearning. For example, Segmentation gives false for all four.
        /// </summary>
        public bool IsLabelVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        public bool IsDetectedVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        public bool IsMatchVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        public bool IsMismatchVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        /// <summary>
        /// Both conditions are required here. A Classification project whose InputType is not
        /// Single returns false, and so does any Single project of another type.
        /// </summary>
        public bool IsPixelLabeledVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single; }
        }

        public bool IsPixelNotLabeledVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single; }
        }

        /// <summary>
        /// The four count-style flags in this group are true only for Segmentation or Detection. A
        /// Classification project gets false, the inverse of the Label group above for those two
        /// types.
        /// </summary>
        public bool IsLabeledNumVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        public bool IsNotDetectedVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        public bool IsLabelDetectedVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        public bool IsDetectedNumVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        /// <summary>
        /// Blob, max score, threshold and blob-size flags are all true only for OneClassLearning,
        /// so they appear and disappear together.
        /// </summary>
        public bool IsBlobNumVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        /// <summary>
        /// Returns exactly what IsNotNeedResizeVisibility returns, so the pair are both true for
        /// Classification and both false otherwise.
        /// </summary>
        public bool IsNeedResizeVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification; }
        }

        public bool IsNotNeedResizeVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification; }
        }

        /// <summary>
        /// The probability and uncertainty flags, and IsTagVisibility, are true for Classification,
        /// Segmentation or Detection. A OneClassLearning project gets false for each.
        /// </summary>
        public bool IsProbabilityHigherVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        public bool IsProbabilityLowerVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        public bool IsUncertaintyHigherVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        public bool IsUncertaintyLowerVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        /// <summary>
        /// Noise flags use the same two-part test as the pixel-label flags: Classification with a
        /// Single input type.
        /// </summary>
        public bool IsNoiseHigherVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single; }
        }
        public bool IsNoiseLowerVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single; }
        }

        public bool IsMaxScoreHigherVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }
        public bool IsMaxScoreLowerVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        public bool IsThresholdHigherVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }
        public bool IsThresholdLowerVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        public bool IsBlobMinWidthVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }
        public bool IsBlobMinHeightVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.OneClassLearning; }
        }

        public bool IsTagVisibility
        {
            get { return ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        /// <summary>
        /// Like the other derived flags, this has no setter and raises nothing. Its value follows
        /// ProjectInfo at the moment of each read.
        /// </summary>
        public bool IsDetection
        {
            get { return ProjectInfo.ProjectType == ProjectType.Detection; }
        }

        /// <summary>
        /// MoreItems and the properties after it use neither a lock nor a lock object. They rely on
        /// being read and written from one thread.
        /// </summary>
        public ObservableCollection<MoreMenuItemModel> MoreItems
        {
            get { return _moreItems; }
            set { _moreItems = value; RaisePropertyChanged("MoreItems"); }
        }

        public bool PixelWiseChecked
        {
            get { return _pixelWiseChecked; }
            set { _pixelWiseChecked = value; RaisePropertyChanged("PixelWiseChecked"); }
        }

        /// <summary>
        /// ModelCapaIndex and SelectedGpuIndex set their fields silently. A bound view does not
        /// learn of a change from these setters.
        /// </summary>
        public int ModelCapaIndex
        {
            get { return _modelCapaIndex; }
            set { _modelCapaIndex = value; }
        }

        public int SelectedGpuIndex
        {
            get { return _selectedGpuIndex; }
            set { _selectedGpuIndex = value; }
        }

        public int MaskPenThickness
        {
            get { return _maskPenThickness; }
            set { _maskPenThickness = value; RaisePropertyChanged("MaskPenThickness"); }
        }

        public int LabelPenThickness
        {
            get { return _labelPenThickness; }
            set { _labelPenThickness = value; RaisePropertyChanged("LabelPenThickness"); }
        }

        public bool LabelPanelVisible
        {
            get { return _labelPanelVisible; }
            set { _labelPanelVisible = value; RaisePropertyChanged("LabelPanelVisible"); }
        }

        public bool ResultPanelVisible
        {
            get { return _resultPanelVisible; }
            set { _resultPanelVisible = value; RaisePropertyChanged("ResultPanelVisible"); }
        }

        public DataVisibleModel DataVisible
        {
            get { return _dataVisible; }
            set { _dataVisible = value; RaisePropertyChanged("DataVisible"); }
        }

        public TagInfoModel TagInfo
        {
            get { return _tagInfo; }
            set { _tagInfo = value; RaisePropertyChanged("TagInfo"); }
        }

        public ImageExportDialogViewModel ImageExport
        {
            get { return _imageExport; }
            set { _imageExport = value; RaisePropertyChanged("ImageExport"); }
        }

        public ImageImportDialogViewModel ImportData
        {
            get { return _importData; }
            set { _importData = value; RaisePropertyChanged("ImportData"); }
        }

        public ImageSetByNameDialogViewModel ImageSetByFileName
        {
            get { return _imageSetByFileName; }
            set { _imageSetByFileName = value; RaisePropertyChanged("ImageSetByFileName"); }
        }

        public ImageAutoSetDialogViewModel ImageAutoSet
        {
            get { return _imageAutoSet; }
            set { _imageAutoSet = value; RaisePropertyChanged("ImageAutoSet"); }
        }

        public LabelingByFileNameDialogViewModel LabelingByFileName
        {
            get { return _labelingByFileName; }
            set { _labelingByFileName = value; RaisePropertyChanged("LabelingByFileName"); }
        }

        public LabelNoiseDialogViewModel LabelNoise
        {
            get { return _labelNoise; }
            set { _labelNoise = value; RaisePropertyChanged("LabelNoise"); }
        }

        public bool IsEnabledLabelNoise
        {
            get { return _isEnabledLabelNoise; }
            set { _isEnabledLabelNoise = value; RaisePropertyChanged("IsEnabledLabelNoise"); }
        }

        public bool IsAddedTrain
        {
            get { return _isAddedTrain; }
            set { _isAddedTrain = value; RaisePropertyChanged("IsAddedTrain"); }
        }

        public bool IsAddedTest
        {
            get { return _isAddedTest; }
            set { _isAddedTest = value; RaisePropertyChanged("IsAddedTest"); }
        }

        public bool IsAddedTaskManager
        {
            get { return _isAddedTaskManager; }
            set { _isAddedTaskManager = value; RaisePropertyChanged("IsAddedTaskManager"); }
        }

        /// <summary>
        /// Accepts any int, with no clamping to a range.
        /// </summary>
        public int MagicColorRange
        {
            get { return _magicColorRange; }
            set { _magicColorRange = value; RaisePropertyChanged("MagicColorRange"); }
        }

        public List<TrainModel> VisualLabelerTrainList
        {
            get { return _visualLabelerTrainList; }
            set { _visualLabelerTrainList = value; RaisePropertyChanged("VisualLabelerTrainList"); }
        }

        public List<TrainModel> FeatureVisualizerTrainList
        {
            get { return _featureVisualizerTrainList; }
            set { _featureVisualizerTrainList = value; RaisePropertyChanged("FeatureVisualizerTrainList"); }
        }

        public bool UndoEnabled
        {
            get { return _undoEnabled; }
            set { _undoEnabled = value; RaisePropertyChanged("UndoEnabled"); }
        }

        public bool RedoEnabled
        {
            get { return _redoEnabled; }
            set { _redoEnabled = value; RaisePropertyChanged("RedoEnabled"); }
        }

        /// <summary>
        /// Exposes _isRunTask. It notifies on every set, so setting true twice raises
        /// PropertyChanged twice.
        /// </summary>
        public bool IsRunTask
        {
            get { return _isRunTask; }
            set { _isRunTask = value; RaisePropertyChanged("IsRunTask"); }
        }

        public bool IsEnabledFeatureVisualizer
        {
            get { return _isEnabledFeatureVisualizer; }
            set { _isEnabledFeatureVisualizer = value; RaisePropertyChanged("IsEnabledFeatureVisualizer"); }
        }

        public bool IsEnabledVisualLabeler
        {
            get { return _isEnabledVisualLabeler; }
            set { _isEnabledVisualLabeler = value; RaisePropertyChanged("IsEnabledVisualLabeler"); }
        }

        public bool IsShowNoise
        {
            get { return _isShowNoise; }
            set { _isShowNoise = value; RaisePropertyChanged("IsShowNoise"); }
        }

        public bool IsShowFv
        {
            get { return _isShowFv; }
            set { _isShowFv = value; RaisePropertyChanged("IsShowFv"); }
        }

        public bool IsAlertApply
        {
            get { return _isAlertApply; }
            set { _isAlertApply = value; RaisePropertyChanged("IsAlertApply"); }
        }

        public bool IsModelGridEnabled
        {
            get { return _isModelGridEnabled; }
            set { _isModelGridEnabled = value; RaisePropertyChanged("IsModelGridEnabled"); }
        }

        public bool IsShowThreshold
        {
            get { return _isShowThreshold; }
            set { _isShowThreshold = value; RaisePropertyChanged("IsShowThreshold"); }
        }

        public bool IsOpenThreshold
        {
            get { return _isOpenThreshold; }
            set { _isOpenThreshold = value; RaisePropertyChanged("IsOpenThreshold"); }
        }

        /// <summary>
        /// DefectScoreThreshold is a double stored as given, with no bounds check in the setter.
        /// </summary>
        public double DefectScoreThreshold
        {
            get { return _defectScoreThreshold; }
            set { _defectScoreThreshold = value; RaisePropertyChanged("DefectScoreThreshold"); }
        }

        /// <summary>
        /// Writes to FirstThreshold and SecondThreshold notify separately. A listener that reads
        /// both can see one updated and the other not yet.
        /// </summary>
        public double FirstThreshold
        {
            get { return _firstThreshold; }
            set { _firstThreshold = value; RaisePropertyChanged("FirstThreshold"); }
        }

        public double SecondThreshold
        {
            get { return _secondThreshold; }
            set { _secondThreshold = value; RaisePropertyChanged("SecondThreshold"); }
        }

        public PlotModel ThresholdGraph
        {
            get { return _thresholdGraph; }
            set { _thresholdGraph = value; RaisePropertyChanged("ThresholdGraph"); }
        }

        public bool IsZoomMode
        {
            get { return _isZoomMode; }
            set { _isZoomMode = value; RaisePropertyChanged("IsZoomMode"); }
        }

        public LinearGradientBrush ColorMapBrush
        {
            get { return _colorMapBrush; }
            set { _colorMapBrush = value; RaisePropertyChanged("ColorMapBrush"); }
        }

        public string OneClassSettingTitle
        {
            get { return _oneClassSettingTitle; }
            set { _oneClassSettingTitle = value; RaisePropertyChanged("OneClassSettingTitle"); }
        }

        /// <summary>
        /// The threshold marker and text coordinates are each raised under their own name, so a
        /// view that binds both axes is updated once per axis.
        /// </summary>
        public double ThresholdPosX
        {
            get { return _thresholdPosX; }
            set { _thresholdPosX = value; RaisePropertyChanged("ThresholdPosX"); }
        }

        public double ThresholdPosY
        {
            get { return _thresholdPosY; }
            set { _thresholdPosY = value; RaisePropertyChanged("ThresholdPosY"); }
        }

        public double ThresholdTextPosX
        {
            get { return _thresholdTextPosX; }
            set { _thresholdTextPosX = value; RaisePropertyChanged("ThresholdTextPosX"); }
        }

        public double ThresholdTextPosY
        {
            get { return _thresholdTextPosY; }
            set { _thresholdTextPosY = value; RaisePropertyChanged("ThresholdTextPosY"); }
        }

        /// <summary>
        /// Notifies under "OCLMinWidth", the exact name a binding must use. Renaming the property
        /// without changing this string would break that binding silently.
        /// </summary>
        public int OCLMinWidth
        {
            get { return _oclMinWidth; }
            set { _oclMinWidth = value; RaisePropertyChanged("OCLMinWidth"); }
        }

        public int OCLMinHeight
        {
            get { return _oclMinHeight; }
            set { _oclMinHeight = value; RaisePropertyChanged("OCLMinHeight"); }
        }

        /// <summary>
        /// BlobSizeCondition and DefectScoreMode are plain ints. Which values are valid is not
        /// checked here.
        /// </summary>
        public int BlobSizeCondition
        {
            get { return _blobSizeCondition; }
            set { _blobSizeCondition = value; RaisePropertyChanged("BlobSizeCondition"); }
        }

        public int DefectScoreMode
        {
            get { return _defectScoreMode; }
            set { _defectScoreMode = value; RaisePropertyChanged("DefectScoreMode"); }
        }

        /// <summary>
        /// Sets its field without notification, so it serves code that reads it directly rather
        /// than a binding.
        /// </summary>
        public bool IsFocusTextBox
        {
            get { return _isFocusTextBox; }
            set { _isFocusTextBox = value; }
        }

        #endregion public

        #endregion 변수 및 프로퍼티(Property)
    }
}
