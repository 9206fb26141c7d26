/*
 * Runs a WPF screen that holds a project's images, classes and trained models, and passes t-SNE
 * positions and image selections between the image grid and a map view through the MVVM Light
 * messenger. The constructor builds the commands and default state. InitService then creates the
 * DataService and ImageService that almost every later handler calls, so it must run before
 * SetImageList and before any filter, label or import command. Image imports leave the UI thread
 * through CheckImageFiles, ImageCopyUnitFunction and GetData, which copy files into the project's
 * Image folder and send every UI change back through the dispatcher. The image grid and Zoombox
 * arrive through loaded commands and are kept in fields that the later handlers read.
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
using System.Windows.Ink;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.WindowsAPICodePack.Dialogs;
using TalmeVo.Localization;
using CyteVel;
using CyteVel.ViewModels.Base;
using PelvoNia.ProjectService;
using PelvoNia.ImageService;
using Xceed.Wpf.Toolkit.Zoombox;
using Xceed.Wpf.Toolkit.Core.Input;
using CyteVel.Views.OldViews.Trainers;
using MahApps.Metro.Controls;
using CyteVel.Dialogs;
using CyteVel.Dialogs.ViewModels.Image;
using Xceed.Wpf.Toolkit;
using CyteVel.Dialogs.ViewModels;
using DalmeDor.Utility;
using DalmeDor.Model.Visibility;
using DalmeDor.Model.ProjectData;
using System.Data;
using DalmeDor.Model.OldData.TrainModels;
using System.Windows.Input;
using PelvoNia.VisibleService;
using System.Runtime.CompilerServices;
using TrainService = CyteVel.Views.OldViews.TrainService;
using FilterOperatorTypes = DalmeDor.Model.ProjectData.FilterOperatorTypes;
using DalmeDor.Model.OldData;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    /// <summary>
    /// Most handlers end by calling _dataService.UpdateDataInfo, sometimes with UpdateClassCount,
    /// so the counters in DataInfo and ClassInfo stay in step with ImageList and the filtered
    /// CurrentImages view.
    /// </summary>
    public class FeatureVisualizerViewModel : BaseViewModel
    {
        #region Fields

        private ImageProcessViewModel _runStatus;

        private ProjectInfoModel _projectInfo;
        private DataInfoModel _dataInfo;

        private ObservableCollection<MoreMenuItemModel> _moreItems;

        private ObservableCollection<SearchFilterModel> _searchFilterCollection;
        /// <summary>
        /// ShowProcess and the LabelingByFileName menu set this flag; each import exit path clears
        /// it after hiding RunStatus.
        /// </summary>
        private bool _isDialogVisible = false;

        private List<ImageModel> _imageList;

        private ImageModel _selectedImage;

        private CollectionViewSource _currentImage;

        private DialogVisibleModel _dialogVisible;
        private FeatureVisualizerMapViewModel _drawing;

        /// <summary>
        /// Initialize copies these names into DisplayModes in this order, so the first entry,
        /// "Fit", becomes the default SelectedDisplayMode.
        /// </summary>
        public static readonly string[] _displays = { "Fit", "Fill", "Origin", "Custom", "ROI" };
        private ObservableCollection<string> _displayModes;
        private string _selectedDisplayMode;

        private bool _dataGridContextVisible = false;
        private ObservableCollection<ContextMenuModel> _imageDataGridMenu;

        private DrawingMenuVisibleModel _selectToolInfo;
        private ClassInfoModel _classInfo;

        /// <summary>
        /// A plain public field, so changing it raises no PropertyChanged notification for
        /// bindings.
        /// </summary>
        public bool IsShowAllClass = true;

        private DataVisibleModel _dataVisible;
        private CollectionViewSource _filterClassListSource;
        private CollectionViewSource _classListSource;

        private bool _isEnabledTsne = true;
        private bool _isTrainingTsne = false;

        /// <summary>
        /// SetFeatureVisualizerTrainModels rebuilds the t-SNE model list and its view source;
        /// OnTsneModelSelectionChanged reads TsnePositions from the selected entry.
        /// </summary>
        private TrainModel _selectedTsneModel;
        private ObservableCollection<TrainModel> _tsneTrainModelList;
        private CollectionViewSource _tsneModelListSource;

        private LabelingByFileNameDialogViewModel _labelingByFileName;

        #endregion

        #region ViewProperties

        public ICommand ViewLoadingCommand { get; set; }
        public ICommand GoProjectCommand { get; set; }

        public RelayCommand<object> StartTrainingCommand
        {
            get; private set;
        }

        public RelayCommand<object> ZoomBoxLoadedCommand { get; private set; }

        public RelayCommand StartTrainCommand { get; private set; }
        public RelayCommand<object> OpenTsneModelInfoCommand { get; private set; }
        public RelayCommand<object> DeleteTsneModelInfoCommand { get; private set; }
        public RelayCommand<object> ModelSelectionChangedCommand { get; private set; }
        public RelayCommand<object> TsneModelSelectionChangedCommand { get; private set; }
        public RelayCommand<KeyEventArgs> PreviewKeyDownCommand { get; private set; }
        public RelayCommand<object> ClassSelectionChangedCommand { get; private set; }

        #endregion

        #region Menu Comamnds

        public ICommand AddImageCommand { get; set; }
        public ICommand AddImageFromFolderCommand { get; set; }
        public ICommand ImageSelectChangedCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        public ICommand ContextMenuPreviewCommand { get; set; }

        #endregion

        #region Profiles

        public ImageProcessViewModel RunStatus
        {
            get
            {
                return _runStatus;
            }
            set
            {
                _runStatus = value;
                RaisePropertyChanged("RunStatus");
            }
        }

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

        public DataInfoModel DataInfo
        {
            get
            {
                return _dataInfo;
            }
            set
            {
                _dataInfo = value;
                RaisePropertyChanged("DataInfo");
            }
        }

        public ObservableCollection<MoreMenuItemModel> MoreItems
        {
            get
            {
                return _moreItems;
            }
            set
            {
                _moreItems = value;
                RaisePropertyChanged("MoreItems");
            }
        }

        public ICommand ChangedSearchTypeCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand AddSearchItemCommand { get; set; }
        public ICommand RemoveSearchItemCommand { get; set; }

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

        #endregion

        #region Image List

        /// <summary>
        /// The setter raises no notification, so replacing the list is not seen by bindings on its
        /// own; SetImageList and GetData also assign CurrentImages.Source so the grid follows the
        /// new list.
        /// </summary>
        public List<ImageModel> ImageList
        {
            get
            {
                return _imageList;
            }
            set
            {
                _imageList = value;
            }
        }

        public ImageModel SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                _selectedImage = value;
                RaisePropertyChanged("SelectedImage");
            }
        }

        /// <summary>
        /// The filtered view shown in the image grid; InitService attaches CurrentImages_Filter,
        /// which hands each item to ImageService.OnFiltering.
        /// </summary>
        public CollectionViewSource CurrentImages
        {
            get
            {
                return _currentImage;
            }
            set
            {
                _currentImage = value;
                RaisePropertyChanged("CurrentImages");
            }
        }

        public ICommand FilterRefreshCommand { get; set; }
        public ICommand SetFilterCommand { get; set; }
        public ICommand DropImageCommand { get; set; }
        public ICommand RemoveImageCommand { get; set; }
        public ICommand ImageDataGridLoadedCommand { get; set; }

        #endregion

        #region Status Profiles

        public DialogVisibleModel DialogVisible
        {
            get
            {
                return _dialogVisible;
            }

            set
            {
                _dialogVisible = value;
                RaisePropertyChanged("DialogVisible");
            }

        }
        public bool IsDialogVisible
        {
            get { return _isDialogVisible; }
            set
            {
                _isDialogVisible = value;
                RaisePropertyChanged("IsDialogVisible");
            }
        }

        #endregion

        #region DrawingProperties

        public FeatureVisualizerMapViewModel Drawing
        {
            get { return _drawing; }
            set
            {
                _drawing = value;
                RaisePropertyChanged("Drawing");
            }
        }

        public ObservableCollection<string> DisplayModes
        {
            get
            {
                return _displayModes;
            }
            set
            {
                _displayModes = value;
                RaisePropertyChanged("DisplayModes");
            }
        }

        public string SelectedDisplayMode
        {
            get
            {
                return _selectedDisplayMode;
            }
            set
            {
                _selectedDisplayMode = value;
                RaisePropertyChanged("SelectedDisplayMode");
            }
        }

        public bool DataGridContextVisible
        {
            get { return _dataGridContextVisible; }
            set
            {
                _dataGridContextVisible = value;
                RaisePropertyChanged("DataGridContextVisible");
            }
        }

        public ObservableCollection<ContextMenuModel> ImageDataGridMenu
        {
            get
            {
                return _imageDataGridMenu;
            }

            set
            {
                _imageDataGridMenu = value;
                RaisePropertyChanged("ImageDataGridMenu");
            }
        }

        public DrawingMenuVisibleModel SelectToolInfo
        {
            get { return _selectToolInfo; }
            set
            {
                _selectToolInfo = value;
                RaisePropertyChanged("SelectToolInfo");
            }
        }

        public ICommand SelectToolCommand { get; set; }

        public ICommand MoreMenuCommand { get; set; }
        public ICommand ImageContextMenuCommand { get; set; }

        #endregion

        #region Class Info

        public ClassInfoModel ClassInfo
        {
            get { return _classInfo; }
            set
            {
                _classInfo = value;
                RaisePropertyChanged("ClassInfo");
            }
        }

        #endregion

        #region Data Info

        public DataVisibleModel DataVisible
        {
            get { return _dataVisible; }
            set
            {
                _dataVisible = value;
                RaisePropertyChanged("DataVisible");
            }
        }

        public CollectionViewSource FilterClassListSource
        {
            get { return _filterClassListSource; }
            set
            {
                _filterClassListSource = value;
                RaisePropertyChanged("FilterClassListSource");
            }
        }

        public CollectionViewSource ClassListSource
        {
            get { return _classListSource; }
            set
            {
                _classListSource = value;
                RaisePropertyChanged("ClassListSource");
            }
        }

        #endregion

        #region TSNE Train Properties

        public bool IsEnabledTsne
        {
            get { return _isEnabledTsne; }
            set
            {
                _isEnabledTsne = value;
                RaisePropertyChanged("IsEnabledTsne");
            }
        }

        public bool IsTrainingTsne
        {
            get { return _isTrainingTsne; }
            set
            {
                _isTrainingTsne = value;
                RaisePropertyChanged("IsTrainingTsne");
            }
        }

        public TrainModel SelectedTsneModel
        {
            get { return _selectedTsneModel; }
            set
            {
                _selectedTsneModel = value;
                RaisePropertyChanged("SelectedTsneModel");
            }
        }

        public ObservableCollection<TrainModel> TsneTrainModelList
        {
            get
            {
                return _tsneTrainModelList;
            }
            set
            {
                _tsneTrainModelList = value;
                RaisePropertyChanged("TsneTrainModelList");
            }
        }

        public CollectionViewSource TsneModelListSource
        {
            get { return _tsneModelListSource; }
            set
            {
                _tsneModelListSource = value;
                RaisePropertyChanged("TsneModelListSource");
            }
        }

        public ObservableCollection<TrainReserveModel> TsneTrainReserveList { get; set; }

        #endregion

        #region LabelingByFileName Profiles

        public LabelingByFileNameDialogViewModel LabelingByFileName {
            get { return _labelingByFileName; }
            set
            {
                _labelingByFileName = value;
                RaisePropertyChanged("LabelingByFileName");
            }
        }

        #endregion

        /// <summary>
        /// OnLoadedView sets this from the event's OriginalSource; OnOpenTsneModelInfo uses it as
        /// the owner of the model info window.
        /// </summary>
        public FrameworkElement View { get; set; }

        /// <summary>
        /// Trainer
        /// </summary>
        private TrainService TrainService
        {
            get; set;
        }

        #region Events

        public event EventHandler Closed;
        public bool? DialogResult { get; set; }

        /// <summary>
        /// Runs only when Closed has a subscriber; in that case it stores the result and clears
        /// SelectedModel before raising the event, so a handler sees no selected model.
        /// </summary>
        public void OnClosed(object sender, bool? dialogResult, EventArgs e)
        {
            if (Closed != null)
            {
                DialogResult = dialogResult;
                SelectedModel = null;
                Closed.Invoke(sender, e);
            }
        }
        #endregion

        #region Field
        /// <summary>
        /// OnImageDataGridLoadedCommand sets this once; OnRecievedMessage, DrawingImage and both
        /// class selection handlers read its SelectedItems directly, so the grid must be loaded
        /// before they run.
        /// </summary>
        private DataGrid _imageDataGrid;
        private DataGrid _userLabelDataGrid;

        private DataService _dataService;
        private ImageService _imageService;

        /// <summary>
        /// GetData checks this during the copy phase; when it is true the parallel copy breaks, no
        /// image models are created, and the flag is reset to false.
        /// </summary>
        private bool _processRunStop = false;
        ProjectManager _projectMananger;

        private readonly string CHECK_FILE_MESSAGE = "Check Files....";

        /// <summary>
        /// Built from the cloned ImageList and ProjectInfo each time SetImageList runs.
        /// </summary>
        private NetworkDataModel _networkData;
        /// <summary>
        /// Holds the list passed to SetImageList, while ImageList holds the copies made from it.
        /// </summary>
        private IList<ImageModel> _originalImageList = null;

        public LabelModel SelectedLabel { get { return _selectedLabel; } set { _selectedLabel = value; RaisePropertyChanged("SelectedLabel"); } }
        private LabelModel _selectedLabel;
        private Zoombox _zoombox = null;
        private PelvoNia.DrawingService.DrawingService _drawingService = null;
        #endregion

        /// <summary>
        /// The commands are created before Initialize and InitFilterCommand. The state set up here
        /// is then partly replaced: CurrentImages and SearchFilterCollection are built again after
        /// Initialize has run.
        /// </summary>
        public FeatureVisualizerViewModel()
        {
            GoProjectCommand = new RelayCommand(OnGoProjectCommand);
            AddImageCommand = new RelayCommand(OnAddImageCommand);
            AddImageFromFolderCommand = new RelayCommand(OnAddImageFromFolderCommand);
            DropImageCommand = new RelayCommand<object>(OnDropImageCommand);
            RemoveImageCommand = new RelayCommand(OnRemoveImageCommand);
            ImageDataGridLoadedCommand = new RelayCommand<object>(OnImageDataGridLoadedCommand);
            ImageSelectChangedCommand = new RelayCommand(OnImageSelectChangedCommand);
            StartTrainCommand = new RelayCommand(OnStartTrain);
            ViewLoadingCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            SelectToolCommand = new RelayCommand<string>(OnSelectToolCommand);
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown);
            SelectAllCommand = new RelayCommand(OnSelectAllCommand);

            MoreMenuCommand = new RelayCommand<MoreMenuType>(OnMoreMenuCommand);
            ContextMenuPreviewCommand = new RelayCommand<RoutedEventArgs>(OnContextMenuPreviewCommand);
            ImageContextMenuCommand = new RelayCommand<object>(OnImageContextMenuCommand);
            FilterRefreshCommand = new RelayCommand(OnFilterRefreshCommand);

            ModelSelectionChangedCommand = new RelayCommand<object>(OnModelSelectionChanged);
            OpenTsneModelInfoCommand = new RelayCommand<object>(OnOpenTsneModelInfo);
            DeleteTsneModelInfoCommand = new RelayCommand<object>(OnDeleteTsneModelInfo);
            TsneModelSelectionChangedCommand = new RelayCommand<object>(OnTsneModelSelectionChanged);

            ClassSelectionChangedCommand = new RelayCommand<object>(OnClassSelectionChangedCommand);

            Initialize();
            InitFilterCommand();

            // Replaces the view that Initialize bound to ImageList, so this instance has no Source
            // until SetImageList or GetData assigns one; InitService attaches the filter to this
            // instance.
            CurrentImages = new CollectionViewSource();

            // Seeds the search panel with one empty NONE/AND row; OnAddSearchItemCommand and
            // OnRemoveSearchItemCommand then keep between one and six rows.
            SearchFilterCollection = new ObservableCollection<SearchFilterModel>(new List<SearchFilterModel>()
            {
            new SearchFilterModel(SearchFilterTypes.NONE, "", FilterOperatorTypes.AND)
            });

            // The More menu offers a single entry, which OnMoreMenuCommand handles by opening the
            // labeling-by-filename dialog.
            MoreItems = new ObservableCollection<MoreMenuItemModel>();
            MoreItems.Add(new MoreMenuItemModel()
            {
                Title = "Labeling by filename",
                Menu = MoreMenuType.LabelingByFileName
            });
        }

        /// <summary>
        /// Builds empty default state and registers for messages. It runs from the constructor,
        /// before InitService, so anything here that reads ProjectInfo sees it before InitService
        /// assigns it.
        /// </summary>
        private void Initialize()
        {
            ImageList = new List<ImageModel>();
            CurrentImages = new CollectionViewSource();
            CurrentImages.Source = ImageList;
            DataInfo = new DataInfoModel();

            SearchFilterCollection = new ObservableCollection<SearchFilterModel>(new List<SearchFilterModel>()
            {
            new SearchFilterModel(SearchFilterTypes.NONE, "", FilterOperatorTypes.AND)
            });

            // The map view model gets ProjectInfo as it stands when Initialize runs; from the
            // constructor that is before InitService sets it.
            Drawing = new FeatureVisualizerMapViewModel(ProjectInfo);
            Drawing.CurrentCulture = CurrentCulture;
            SelectToolInfo = new DrawingMenuVisibleModel();
            RunStatus = new ImageProcessViewModel();
            DialogVisible = new DialogVisibleModel();

            DisplayModes = new ObservableCollection<string>();
            foreach (var s in _displays)
            {
                DisplayModes.Add(s);
            }

            // Selects "Fit", the first name in _displays.
            SelectedDisplayMode = DisplayModes[0];

            ClassInfo = new ClassInfoModel();
            DataVisible = new DataVisibleModel();

            TrainReserveList = new ObservableCollection<TrainReserveModel>();

            // Chooses the first class only if the new ClassInfoModel already holds classes;
            // otherwise SelectedClass stays unset until SetFeatureVisualizerTrainModels or a class
            // command sets it.
            if (ClassInfo.ClassList.Count > 0)
            {
                ClassInfo.SelectedClass = ClassInfo.ClassList.First();
            }


            TrainReserveList = new ObservableCollection<TrainReserveModel>();
            TsneTrainReserveList = new ObservableCollection<TrainReserveModel>();

            // Map messages of type TsneMessageModel reach OnRecievedMessage; only MapImageReceived
            // is acted on there.
            Messenger.Default.Register<TsneMessageModel>(this, OnRecievedMessage);

            MessengerManager.Instance.Register(this);

            // Wraps OnZoomBoxLoadedCommand in a lambda so the Zoombox control reaches it when the
            // view loads.
            ZoomBoxLoadedCommand = new RelayCommand<object>(param => OnZoomBoxLoadedCommand(param));
        }

        /// <summary>
        /// Sets up the services for a project. ProjectInfo is assigned first because DataService
        /// and ImageService are created with it. This must run before SetImageList and before any
        /// command that calls _dataService, _imageService or _drawingService.
        /// </summary>
        public void InitService(ProjectInfoModel projectInfo)
        {
            ProjectInfo = projectInfo;

            _projectMananger = new ProjectManager();

            _dataService = new DataService(new PelvoNia.ProjectService.Classification.ClassificationService(), ProjectInfo);
            _imageService = new PelvoNia.ImageService.ImageService();
            _imageService.Info = ProjectInfo;
            _imageService.DataService = _dataService;
            // Gives the ImageService the CurrentImages view and the filter rows; OnRefreshFilter
            // and CurrentImages_Filter later rely on these through RefreshSearchFilter and
            // OnFiltering.
            _imageService.ImageListSource = CurrentImages;
            _imageService.SearchFilterCollection = SearchFilterCollection;

            // SetImageList and GetData change only the Source of this CollectionViewSource and
            // never replace it, so the filter stays attached across reloads.
            CurrentImages.Filter += CurrentImages_Filter;

            // The grid context menu starts with one Clear Label entry, disabled;
            // OnImageContextMenuCommand acts on it through MenuOrder.ClearLabel.
            ImageDataGridMenu = new ObservableCollection<ContextMenuModel>()
            {
            new ContextMenuModel(){Title = "Clear Label", IsEnabled = false, Order = MenuOrder.ClearLabel}
            };

            // Whichever branch runs, ClassInit fills ClassInfo only when its class list is empty,
            // so classes loaded earlier are left as they are.
            if (ClassInfo == null)
            {
                ClassInfo = new ClassInfoModel();
                if (ClassInfo.ClassList.Count == 0)
                {
                    _dataService.ClassInit(ClassInfo);
                }
            }
            else
            {
                if (ClassInfo.ClassList.Count == 0)
                {
                    _dataService.ClassInit(ClassInfo);
                }
            }

            // Updates the counters for the still-empty image list; the DrawingService created next
            // is what DrawingImage and OnRecievedMessage use.
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            _drawingService = new PelvoNia.DrawingService.DrawingService();
        }

        /// <summary>
        /// Replaces ClassInfo with a new model whose list comes from CopyClassList, so its scores
        /// and counts start reset, and points ClassListSource at that list.
        /// </summary>
        public void InitClassList(ClassInfoModel classInfo)
        {
            ClassInfo = new ClassInfoModel();
            ClassInfo.ClassList = CopyClassList(classInfo.ClassList);

            ClassListSource = new CollectionViewSource();
            ClassListSource.Source = ClassInfo.ClassList;
        }

        /// <summary>
        /// Clones the incoming images, rebinds CurrentImages to the clones and builds _networkData
        /// from them. It depends on _dataService, so InitService must run first.
        /// </summary>
        public void SetImageList(IList<ImageModel> imageList)
        {
            var copiedImageList = CopyImageList(imageList);
            ImageList = new List<ImageModel>(copiedImageList);

            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            CurrentImages.Source = ImageList;
            _networkData = NetworkDataModel.GetNetworkDataModel(ImageList, ProjectInfo);

            // Keeps a reference to the caller's list; all edits on this screen go to the clones in
            // ImageList.
            _originalImageList = imageList;
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
        }

        /// <summary>
        /// A null argument becomes an empty list, so both model views always have a Source. Also
        /// selects the first class when there is one and starts a fresh TrainReserveList.
        /// </summary>
        public void SetFeatureVisualizerTrainModels(IList<TrainModel> trainList, IList<TrainModel> fvTrainList)
        {
            if (trainList == null)
                trainList = new List<TrainModel>();

            TrainModelList = new ObservableCollection<TrainModel>(trainList);

            ModelListSource = new CollectionViewSource();
            ModelListSource.Source = TrainModelList;

            if (fvTrainList == null)
                fvTrainList = new List<TrainModel>();

            TsneTrainModelList = new ObservableCollection<TrainModel>(fvTrainList);

            TsneModelListSource = new CollectionViewSource();
            TsneModelListSource.Source = TsneTrainModelList;

            if (ClassInfo.ClassList.Count > 0)
            {
                ClassInfo.SelectedClass = ClassInfo.ClassList.First();
            }


            TrainReserveList = new ObservableCollection<TrainReserveModel>();
        }

        /// <summary>
        /// If OriginalSource is not a FrameworkElement, View becomes null.
        /// </summary>
        private void OnLoadedView(RoutedEventArgs e)
        {
            View = e.OriginalSource as FrameworkElement;
        }

        private ImageModel _receivedFile;
        public ImageModel ReceivedFile
        {
            get
            {
                return _receivedFile;
            }
            set
            {
                _receivedFile = value;
                RaisePropertyChanged("ReceivedFile");
            }
        }

        private StrokeCollection _imageMarks;
        public StrokeCollection ImageMarks
        {
            get { return _imageMarks; }
            set
            {
                _imageMarks = value;
                RaisePropertyChanged("ImageMarks");
            }
        }

        /// <summary>
        /// When the map reports a clicked image, that image becomes SelectedImage and ImageMarks
        /// takes the labels from the DrawingService.
        /// </summary>
        private void OnRecievedMessage(TsneMessageModel msg)
        {
            switch (msg.MessageType)
            {
                case TsneMessageType.MapImageReceived:
                    ReceivedFile = msg.Value as ImageModel;
                    SelectedImage = ReceivedFile;
                    var imageMarks = _drawingService.GetLabels();
                    ImageMarks = imageMarks;
                    // The zoom fit and scroll run only when the grid has a selected row; with no
                    // selection the handler stops after updating the image and marks.
                    if (_imageDataGrid.SelectedItem == null)
                        return;

                    _zoombox.FitToBounds();
                    _imageDataGrid.ScrollIntoView(_imageDataGrid.SelectedItem);
                    break;
            }
        }


        #region View Commands

        /// <summary>
        /// Leaves the screen by raising Closed with a false result.
        /// </summary>
        private void OnGoProjectCommand()
        {
            OnClosed(this, false, null);
        }

        /// <summary>
        /// Hides the Zoombox's view finder and fits the content to the bounds.
        /// </summary>
        private void OnZoomBoxLoadedCommand(object param)
        {
            // Compares the exact runtime type, so a control derived from Zoombox is ignored.
            if (param.GetType() != typeof(Zoombox))
                return;

            _zoombox = param as Zoombox;
            _zoombox.FitToBounds();
            _zoombox.ViewFinder.Visibility = Visibility.Collapsed;

            // Both modifier sets hold only KeyModifier.Blocked, which turns off the Zoombox's own
            // mouse drag and zoom gestures; panning goes through the Drawing tools instead.
            var Modifiers = new KeyModifierCollection();

            Modifiers.Add(KeyModifier.Blocked);
            _zoombox.DragModifiers = Modifiers;
            _zoombox.ZoomModifiers = Modifiers;
        }

        #region Draw Tool

        /// <summary>
        /// Maps the toolbar names to drawing actions: "Arrow" selects and "Hand" pans. Any other
        /// name, an empty name or a missing Drawing model leaves the action unchanged.
        /// </summary>
        private void OnSelectToolCommand(string drawTool)
        {
            if (string.IsNullOrEmpty(drawTool))
                return;

            if (Drawing == null)
                return;

            switch (drawTool)
            {
                case "Arrow":
                    Drawing.SetAction(DrawingTool.ActionType.Select);
                    break;
                case "Hand":
                    Drawing.SetAction(DrawingTool.ActionType.Panning);
                    break;
            }
        }

        #endregion
        #endregion

        #region Train Commnads

        /// <summary>
        /// Starts t-SNE training in two modal steps: a wizard built from the current classification
        /// models, then a TrainWindow that writes into TsneTrainModelList. With an empty
        /// TrainModelList it only shows an alert.
        /// </summary>
        private void OnStartTrain()
        {
            if(TrainModelList.Count == 0 )
            {
                OldDialogHelper.Alert(447);
                return;
            }

            bool checkValid = true;
            if (!checkValid)
            {
                IsTrainingTsne = false;
                return;
            }


            // Stops with a localized alert and clears IsTrainingTsne when GPUHelper reports no
            // GPU.
            var gpuList = GPUHelper.GetGpuList();
            if (gpuList.Count <= 0)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String332"));
                IsTrainingTsne = false;
                return;
            }

            // The wizard receives the shared TrainReserveList, which the TrainWindow created below
            // reads afterwards.
            FeatureVisualizerTrainWizardView wizardView = new FeatureVisualizerTrainWizardView();
            var wizardViewModel = new FeatureVisualizerTrainWizardViewModel(
                ProjectInfo, 
                TrainModelList, 
                SelectedModel, 
                TrainReserveList,
                ImageList,
                ClassInfo.ClassList);

            wizardView.DataContext = wizardViewModel;
            wizardView.Owner = System.Windows.Application.Current.MainWindow;
            bool? dialogResult = wizardView.ShowDialog();

            // Only an explicit false result stops here; a null result from ShowDialog still goes
            // on to the training window.
            if (dialogResult == false)
            {
                IsTrainingTsne = false;
                return;
            }

            // The TrainWindow gets TsneTrainModelList as its output list; its dialog result is
            // stored but not checked.
            var TrainWin = new TrainWindow();
            var TrainWinViewModel = new TrainWindowViewModel(ProjectInfo, TrainReserveList, ImageList, null ,TsneTrainModelList, false, true);
            TrainWin.DataContext = TrainWinViewModel;
            TrainWin.Owner = System.Windows.Application.Current.MainWindow;
            dialogResult = TrainWin.ShowDialog();
        }

        #region Property

        /// <summary>
        /// Besides bindings, this is set to null by OnClosed and passed to the training wizard.
        /// </summary>
        public TrainModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                _selectedModel = value;
                RaisePropertyChanged("SelectedModel");
            }
        }

        public ObservableCollection<TrainModel> TrainModelList
        {
            get
            {
                return _trainModelList;
            }
            set
            {
                _trainModelList = value;
                RaisePropertyChanged("TrainModelList");
            }
        }

        public CollectionViewSource ModelListSource
        {
            get { return _modelListSource; }
            set
            {
                _modelListSource = value;
                RaisePropertyChanged("ModelListSource");
            }
        }

        public ObservableCollection<TrainReserveModel> TrainReserveList { get; set; }

        #endregion

        #region Method Field

        private TrainModel _selectedModel;
        private ObservableCollection<TrainModel> _trainModelList;
        private CollectionViewSource _modelListSource;

        #endregion

        /// <summary>
        /// Applies the chosen model's evaluation to every image, then redraws and refilters. Does
        /// nothing when no model is selected.
        /// </summary>
        private void OnModelSelectionChanged(object param)
        {
            if (SelectedModel == null)
                return;

            ProjectType projectType = ProjectInfo.ProjectType;

            foreach (var img in ImageList)
            {
                var eval = SelectedModel?.EvalResults?.FirstOrDefault(result => result.ImageKey == img.UniqueKey);

                // Every image is cleared first, so images that the chosen model never evaluated
                // show as untested instead of keeping the previous model's results.
                img.DetectedClass = null;
                img.Probability = 0;
                img.TotalProbability = null;
                img.IsTested = false;
                img.Uncertainty = 0;

                if (eval == null)
                    continue;

                // Matching is by ImageKey against UniqueKey. For example, an eval with MaxScore
                // 0.92 sets Probability to 0.92f and marks the image tested.
                img.DetectedClass = eval.PredictedClass;
                img.Probability = (float)eval.MaxScore;
                img.TotalProbability = eval.ProbMap;
                img.Uncertainty = (float)eval.MaxUncertainty;
                img.IsTested = true;
            }

            // DrawingImage re-sends the selected image so the view picks up the new result;
            // OnRefreshFilter re-applies filters that may depend on test results.
            DrawingImage();
            OnRefreshFilter();
        }

        /// <summary>
        /// Links the selected t-SNE model's points to the loaded images and sends the list to the
        /// map. Does nothing when there is no model or it has no positions.
        /// </summary>
        private void OnTsneModelSelectionChanged(object param)
        {
            if (SelectedTsneModel == null || SelectedTsneModel.TsnePositions == null)
                return;

            OnRefreshFilter();

            // Orders the points by file name and builds a matching lower-case name list whose
            // indexes line up with tsneList, so a BinarySearch hit indexes the right point.
            List<TsneModel> tsneList = SelectedTsneModel.TsnePositions.OrderBy(t => t.FileName).ToList();
            List<string> stringList = tsneList.Select(o => o.FileName.ToLower()).ToList();

            foreach (var img in ImageList)
            {
                // Looks up only the first file of each image group; a negative result means the
                // model has no point for that image, and the point keeps no ImageData.
                int index = stringList.BinarySearch(img.ImageFiles[0].FileName.ToLower());
                if (index < 0)
                    continue;

                tsneList[index].ImageData = img;
            }

            // TrainCompleted carries the linked points to the map view, which draws them.
            Messenger.Default.Send(new TsneMessageModel(TsneMessageType.TrainCompleted, tsneList));
        }

        /// <summary>
        /// Opens a modeless info window on the t-SNE models; it does nothing when the list is
        /// empty. The owner is null unless View is a MetroWindow.
        /// </summary>
        private void OnOpenTsneModelInfo(object param)
        {
            if (TsneTrainModelList.Count == 0)
                return;

            ModelInfoWindow modelInfoWindow = new ModelInfoWindow();
            modelInfoWindow.DataContext = new ModelInfoWindowViewModel(ProjectInfo, TsneTrainModelList, SelectedTsneModel);
            modelInfoWindow.Owner = View as MetroWindow;
            modelInfoWindow.Show();
        }
        /// <summary>
        /// Deletes the selected t-SNE model from the list after a localized confirmation.
        /// </summary>
        private void OnDeleteTsneModelInfo(object param)
        {
            if (SelectedTsneModel == null)
                return;

            TrainModel deleteTarget = SelectedTsneModel;

            #region Notice Message

            var title = LocalizationLib.GetLocalizaionString("String242");
            var description = deleteTarget.ModelName + "\n" +
                                    LocalizationLib.GetLocalizaionString("String243");
            var subDescription = LocalizationLib.GetLocalizaionString("String244");
            var detailDescription = LocalizationLib.GetLocalizaionString("String245");

            var isOk = OldDialogHelper.ShowDialog(title, description, subDescription, detailDescription);

            if (isOk == false)
                return;

            #endregion

            // After removal the remaining models are renumbered from 1 in list order; for example,
            // deleting the second of three leaves Num values 1 and 2.
            TsneTrainModelList.Remove(deleteTarget);
            foreach(var model in TsneTrainModelList)
            {
                model.Num = TsneTrainModelList.IndexOf(model) + 1;
            }

            deleteTarget = null;
              SelectedImage = null;
        }

        #endregion

        #region TSNE Command

        /// <summary>
        /// Each class goes through CloneService.CloneClass and then has MinScore set to 0.5 and its
        /// train, validation and test image counts set to 0.
        /// </summary>
        private static ObservableCollection<ClassModel> CopyClassList(IList<ClassModel> list)
        {
            List<ClassModel> tempClassList = new List<ClassModel>();

            foreach (var item in list)
            {
                var copyClass = DalmeDor.Model.OldData.TrainModels.CloneService.CloneClass(item);
                copyClass.MinScore = 0.5;
                copyClass.TrainImageCount = 0;
                copyClass.ValidationImageCount = 0;
                copyClass.TestImageCount = 0;
                tempClassList.Add(copyClass);
            }

            return new ObservableCollection<ClassModel>(tempClassList);
        }
        #endregion

        #region ClassBox Commands
        /// <summary>
        /// Assigns the chosen class to every selected grid row, updates the counters, and sends
        /// "OnSelectionChanged" with the class to other views. A null parameter is ignored.
        /// </summary>
        private void OnClassSelectionChangedCommand(object param)
        {
            if (param == null)
                return;

            var targetClass = param as ClassModel;
            // The parameter is read through an `as` cast, so only a ClassModel makes it past this
            // line.
            Console.WriteLine("Name is " + targetClass.Name + ". Color is " + targetClass.Color);

            if (_imageDataGrid.SelectedItems.Count > 0)
            {
                foreach (ImageModel data in _imageDataGrid.SelectedItems)
                {
                    data.SelectedClass = targetClass;
                }
            }

            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            ClassInfo.SelectedClass = targetClass;
            _dataService.UpdateClassCount(ImageList, ClassInfo);

            // Sent after the counts are updated, so receivers see the new totals.
            Messenger.Default.Send(new ClassMessageModel("OnSelectionChanged", targetClass));

        }

        /// <summary>
        /// Keeps the first non-null grid it receives; later calls are ignored.
        /// </summary>
        private void OnUserLabelDataGridLoadedCommand(object datagrid)
        {
            if (datagrid == null || String.IsNullOrEmpty(datagrid.ToString()))
                return;

            if (_userLabelDataGrid != null) return;

            _userLabelDataGrid = datagrid as DataGrid;
        }

        #endregion

        #region ImageDataGrid Commands
        /// <summary>
        /// Marks the event handled when no rows are selected, which stops the context menu from
        /// opening on an empty selection.
        /// </summary>
        private void OnContextMenuPreviewCommand(RoutedEventArgs e)
        {
            if (_imageDataGrid != null && _imageDataGrid.SelectedItems.Count > 0)
            {
                DataGridContextVisible = true;
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Applies the chosen menu entry to the selected rows. Only MenuOrder.ClearLabel has an
        /// action; the counters are refreshed afterwards in every case.
        /// </summary>
        private void OnImageContextMenuCommand(object menu)
        {
            if (menu == null || String.IsNullOrEmpty(menu.ToString()))
                return;

            var datas = _imageDataGrid.SelectedItems.Cast<ImageModel>().ToList();

            // A direct cast, so the menu parameter must be a ContextMenuModel.
            ContextMenuModel m = (ContextMenuModel)menu;

            switch (m.Order)
            {
                case MenuOrder.ClearLabel:
                    _dataService.ClearLabel(datas);
                    break;
            }

            datas.Clear();
            datas = null;

            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            _dataService.UpdateClassCount(ImageList, ClassInfo);
        }

        /// <summary>
        /// Selects every row in the grid, and only when both the image list and the filtered view
        /// hold items.
        /// </summary>
        private void OnSelectAllCommand()
        {
            if (ImageList == null || ImageList.Count == 0 || CurrentImages == null || CurrentImages.View.IsEmpty)
                return;

            if (_imageDataGrid != null)
            {
                _imageDataGrid.SelectAll();
            }
        }

        #endregion

        #region Copy List

        /// <summary>
        /// Builds a new list holding CloneService.CloneImage of each image, in the same order.
        /// </summary>
        private List<ImageModel> CopyImageList(IList<ImageModel> imageList)
        {
            List<ImageModel> tempImageList = new List<ImageModel>();

            foreach (var img in imageList)
            {
                ImageModel temp = CloneService.CloneImage(img);

                tempImageList.Add(temp);
            }

            return tempImageList;
        }

        #endregion

        #region Add Remove Images

        /// <summary>
        /// Asks for confirmation with the number of selected rows and, if it is accepted, removes
        /// those images from ImageList.
        /// </summary>
        private void OnRemoveImageCommand()
        {
            if (_imageDataGrid == null || _imageDataGrid.SelectedItems.Count == 0)
                return;

            var removeImageList = _imageDataGrid.SelectedItems.Cast<ImageModel>().ToList();
                        
            var dialogResult = DialogHelper.Instance.ShowOkCancelDialog(DialogNum.DeleteImage, removeImageList.Count.ToString());

            if (dialogResult == true)
            {

                removeImageList.ForEach(delegate(ImageModel element) {
                    ImageList.Remove(element);

                    foreach (var item in element.ImageFiles)
                    {
                        // Writes one "del"-prefixed path per image file into the project's temp
                        // file through ProjectManager.
                        _projectMananger.WriteTempFile(ProjectInfo, "del" + item.FilePath);
                    }
                    
                });
            }

            // Renumbering and the counter update run whether or not the dialog was accepted.
            UpdateImageListNum();
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
        }

        /// <summary>
        /// Lets the user pick image files, shows the progress overlay, and passes the paths to
        /// ImageCopyUnitFunction on a background task. An empty or cancelled pick does nothing.
        /// </summary>
        private async void OnAddImageCommand()
        {
            var files = DialogHelper.Instance.LoadImageFiles();
            if (files != null && files.Count > 0)
            {
                ShowProcess(CHECK_FILE_MESSAGE);

                await Task.Factory.StartNew(() =>
                {
                    ImageCopyUnitFunction(files);
                });
            }
        }

        /// <summary>
        /// Same as OnAddImageCommand, with paths gathered from chosen folders.
        /// </summary>
        private async void OnAddImageFromFolderCommand()
        {
            var files = DialogHelper.Instance.LoadImageFilesFromFolders();
            if (files != null && files.Count > 0)
            {
                ShowProcess(CHECK_FILE_MESSAGE);

                await Task.Factory.StartNew(() =>
                {
                    ImageCopyUnitFunction(files);
                });
            }

        }

        /// <summary>
        /// Stores only the first grid it receives; later loads of the same view keep the existing
        /// reference.
        /// </summary>
        private void OnImageDataGridLoadedCommand(object imageDataGrid)
        {
            if (imageDataGrid == null)
                return;

            if(_imageDataGrid != null)
            {
                return;
            }

            _imageDataGrid = imageDataGrid as DataGrid;
        }

        /// <summary>
        /// The progress overlay is shown before the drop data is checked, so every early return in
        /// DropImage has to hide it again.
        /// </summary>
        private void OnDropImageCommand(object obj)
        {
            ShowProcess(CHECK_FILE_MESSAGE);
            DropImage(obj as DragEventArgs);
        }

        /// <summary>
        /// Opens the Run dialog through VisibleManager and shows RunStatus with the given message;
        /// the import path hides it on success, failure or early stop.
        /// </summary>
        private void ShowProcess(string message)
        {
            VisibleManager.Instance.SetDialog(DialogVisible, PelvoNia.VisibleService.Dialog.Run);
            RunStatus.ProcessMessage = message;
            RunStatus.Show();
            IsDialogVisible = true;
        }

        /// <summary>
        /// Runs on a background thread. Splits the paths into folders and files, removes the
        /// entries returned by CheckExtensionsAll, adds files found under the folders, and rejects
        /// a batch whose file names repeat. Returns null after closing the overlay when a check
        /// fails.
        /// </summary>
        private List<string> CheckImageFiles(List<string> files)
        {
            List<string> folders = new List<string>();
            bool hasException = false;

            // Walks backwards so that RemoveAt on the current index never shifts entries still to
            // be visited.
            for (int i = files.Count - 1; i >= 0; i--)
            {
                string file = files[i];

                try
                {
                    bool isDirectory =
                        File.GetAttributes(file).HasFlag(System.IO.FileAttributes.Directory) ? true : false;

                    if (isDirectory)
                    {
                        files.RemoveAt(i);
                        folders.Add(file);
                    }
                }
                catch(Exception e)
                {
                    Logger.Error($"DropImage Exception Folder Check __ Message is {e.Message}");
                    hasException = true;
                    break;
                }
            }

            // A path whose attributes can't be read stops the whole batch; warning 525 is shown
            // and the overlay closed on the UI thread.
            if(hasException == true)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DialogHelper.Instance.ShowWarning(525);
                    RunStatus.Hide();
                    DialogVisible.IsProcessVisible = false;
                    IsDialogVisible = false;
                });

                return null;
            }

            // The count returned by CheckExtensionsAll is passed by ref into each
            // GetAllFilesFromSubFolder call below.
            int distinctFilesAllCountBefore = _imageService.CheckExtensionsAll(files).Count();

            _imageService.CheckExtensionsAll(files).ForEach(delegate (string element) {
                files.Remove(files.FirstOrDefault(item => item == element));
            });

            foreach (var folder in folders)
            {
                _imageService.GetAllFilesFromSubFolder(folder, files, ref distinctFilesAllCountBefore);
            }

            // Compares names without their folders; for example "A\x.png" and "B\x.png" count as
            // one name, so the batch is refused with warning 393.
            bool hasSameFileName = !(files.Count() == files
                    .DistinctBy(f => Path.GetFileName(f))
                    .Count());

            if (hasSameFileName == true)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DialogHelper.Instance.ShowWarning(393);
                    RunStatus.Hide();
                    DialogVisible.IsProcessVisible = false;
                    IsDialogVisible = false;
                });

                return null;
            }

            return files;
        }

        /// <summary>
        /// Reads the dropped paths on the UI thread, sorts them, and sends them to
        /// ImageCopyUnitFunction on a background task; other drop formats and read failures close
        /// the overlay.
        /// </summary>
        private async void DropImage(DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                RunStatus.Hide();
                DialogVisible.IsProcessVisible = false;
                IsDialogVisible = false;
                return;
            }

            List<string> files = null;
            try
            {

                // Paths are sorted before import, so images from one drop are added in path order.
                files = new List<string>(((string[])e.Data.GetData(DataFormats.FileDrop))
                    .OrderBy(file => file));
            }
            catch (Exception ex)
            {
                Logger.Error($"DropImage Exception File Check __ Message is {ex.Message}");
                RunStatus.Hide();
                DialogVisible.IsProcessVisible = false;
                IsDialogVisible = false;
                return;
            }

            await Task.Factory.StartNew(() => {
                ImageCopyUnitFunction(files);
            });
        }

        #endregion

        #region Filter

        /// <summary>
        /// Called for each item whenever CurrentImages is refreshed; ImageService.OnFiltering sets
        /// whether the item is accepted.
        /// </summary>
        private void CurrentImages_Filter(object sender, FilterEventArgs e)
        {
            _imageService.OnFiltering(sender, e);
        }
        #endregion

        #region DrawingImage

        private void OnImageSelectChangedCommand()
        {
            DrawingImage();
        }


        /// <summary>
        /// Validates the paths, groups them into images according to the project input type, and
        /// sends the groups to GetData. It runs off the UI thread, so RunStatus and dialogs go
        /// through the dispatcher.
        /// </summary>
        private async void ImageCopyUnitFunction(List<string> files)
        {
            files = CheckImageFiles(files);
            if (files == null)
                return;

            // The progress total counts image groups; for example 12 files with ImageCountByGroup
            // 3 give 4.
            Application.Current.Dispatcher.Invoke(() => RunStatus.TotalCount = files.Count / ProjectInfo.ImageCountByGroup);

            List<List<ImagePathModel>> tempResult = new List<List<ImagePathModel>>();

            int invalidCount = 0;
            // Single-input projects make one group per file; other projects use
            // MultiImageCheckAndReturn, which also reports how many files could not be grouped.
            if (ProjectInfo.InputType == ImageInputType.Single)
            {
                List<ImagePathModel> imagePaths = _imageService.GetPathModelsFromString(files, 0);
                tempResult = _imageService.GetSingleImagePathData(imagePaths);
            }
            else
            {
                tempResult = _imageService.MultiImageCheckAndReturn(files, ProjectInfo.ImageCountByGroup, out invalidCount);
            }

            // Warning 312 shows the file count and the invalid count, and the import goes on with
            // the valid groups.
            if (invalidCount > 0)
            {
                Application.Current.Dispatcher.Invoke(() => DialogHelper.Instance.ShowWarning(312, files.Count.ToString(), invalidCount.ToString()));
            }

            await Task.Factory.StartNew(() => {
                GetData(tempResult);
            });
        }

        /// <summary>
        /// Copies each image group into ProjectPath\ProjectName\Image, asks how to handle names
        /// that are already loaded, builds ImageModels for the new groups, and swaps the merged
        /// list into ImageList and CurrentImages on the UI thread. Any exception is logged and the
        /// overlay is closed.
        /// </summary>
        private async void GetData(List<List<ImagePathModel>> imageList)
        {
            try
            {
            string newPath = ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Image";

            // Counts null path models only for the console log; the groups are not changed.
            int nullCnt = 0;

            foreach (var data in imageList)
            {
                foreach (var model in data)
                {
                    if (model == null)
                    {
                        nullCnt++;
                    }
                }
            }

            Console.WriteLine(string.Format("Null Data Count is {0}", nullCnt));

            List<ImageModel> currentData = new List<ImageModel>();
            // A group counts as a duplicate when any of its file names, without extension, matches
            // any file of an existing image; for example "a.bmp" matches an existing "a.png".
            if (ImageList != null && ImageList.Count > 0)
            {
                currentData = ImageList.ToList();

                if (currentData.Any(data => data
                .ImageFiles.Any(element => imageList.Any(item => item
                .Any(unit => Path.GetFileNameWithoutExtension(unit.FileName) == Path.GetFileNameWithoutExtension(element.FileName))))))
                {
                    // The OK/Cancel dialog runs on the UI thread, and this background thread waits
                    // for it. A null result skips both branches, so the matching groups are kept
                    // and added as new images.
                    bool? result = null;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        result = DialogHelper.Instance.ShowOkCancelDialog(DialogNum.ExistCheckOverWrite);
                    });

                    // Overwrite: each matching existing image gets the new files copied over its
                    // old ones and has its labels, results and size data reset; those groups are
                    // then removed from imageList so they are not added a second time.
                    if (result == true)
                    {
                        RunStatus.ProcessMessage = "Data Overwriting....";

                        foreach (var model in imageList)
                        {
                            if (currentData.Any(element => element.ImageFiles
                                                        .Any(item => model
                                                        .Any(temp => Path.GetFileNameWithoutExtension(temp.FileName) == Path.GetFileNameWithoutExtension(item.FileName)))))
                            {
                                ImageModel tempData = currentData
                                    .First(element => element.ImageFiles
                                    .Any(item => model
                                    .Any(temp => Path.GetFileNameWithoutExtension(temp.FileName) == Path.GetFileNameWithoutExtension(item.FileName))));

                                // Reads the first file of the group to get channel, bit depth and
                                // size; a null mat gives 0 for width and height.
                                var mat = OpenCVHelper.ImReadW(model[0].OriginPath, OpenCvSharp.ImreadModes.Unchanged);

                                model.ForEach(delegate (ImagePathModel element)
                                {
                                    string newImagePath = newPath + @"\" + System.IO.Path.GetFileName(element.OriginPath);
                                    FileInfo fileInfo = new FileInfo(newImagePath);

                                    // Copies with overwrite enabled, unlike the later copy steps,
                                    // which skip files that already exist.
                                    File.Copy(element.OriginPath, newImagePath, true);

                                    element.FilePath = newImagePath;
                                });

                                // The reset runs on the UI thread because the existing ImageModel
                                // may be bound to the grid. ROI and CROP both cover the whole new
                                // image.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    tempData.ImageFiles = new ObservableCollection<ImagePathModel>(
                                        model);
                                    tempData.IsTested = false;
                                    tempData.IsTrained = false;
                                    tempData.ImageMemo = "";
                                    tempData.SelectedClass = null;
                                    tempData.DetectedClass = null;
                                    tempData.UserLabels?.Clear();
                                    tempData.DetectedLabels?.Clear();

                                    tempData.ImageChannel = _imageService.GetCh(mat);
                                    tempData.ImageBit = _imageService.GetBit(mat);
                                    tempData.ImageWidth = (mat != null) ? mat.Width : 0;
                                    tempData.ImageHeight = (mat != null) ? mat.Height : 0;
                                    tempData.ROI = new AreaModel(0, 0, (mat != null) ? mat.Width : 0, (mat != null) ? mat.Height : 0);
                                    //20.09.29 - Update - CROP도 ROI와 같게 수정
                                    tempData.CROP = new AreaModel(0, 0, (mat != null) ? mat.Width : 0, (mat != null) ? mat.Height : 0); // 20.09.26 - CROP Update - 원본 크기로 초기화
                                    tempData.FirstName = Path.GetFileName(model.FirstOrDefault(item => item.OrderInGroup == 0).FileName);
                                });
                                // The mat is disposed only after the dispatcher call has read its
                                // size.
                                mat?.Dispose();

                            }
                        }

                        List<List<ImagePathModel>> removedDatas = new List<List<ImagePathModel>>();
                        foreach (var unit in imageList)
                        {
                            if (currentData.Any(element => element.ImageFiles
                                                        .Any(item => unit
                                                        .Any(temp => Path.GetFileNameWithoutExtension(temp.FileName) == Path.GetFileNameWithoutExtension(item.FileName)))))
                            {
                                removedDatas.Add(unit);
                            }
                        }

                        removedDatas.ForEach(delegate (List<ImagePathModel> element)
                        {
                            imageList.Remove(element);
                        });

                        removedDatas.Clear();

                        removedDatas = null;

                    }
                    else if (result == false)
                    {
                        // Cancel: groups that match existing images are dropped, and only new ones
                        // are copied and added.
                        RunStatus.ProcessMessage = "Data Cleansing....";

                        List<List<ImagePathModel>> removedDatas = new List<List<ImagePathModel>>();
                        foreach (var model in imageList)
                        {
                            if (currentData.Any(element => element.ImageFiles
                                                        .Any(item => model
                                                        .Any(temp => Path.GetFileNameWithoutExtension(temp.FileName) == Path.GetFileNameWithoutExtension(item.FileName)))))
                            {

                                removedDatas.Add(model);
                            }
                        }

                        removedDatas.ForEach(delegate (List<ImagePathModel> element)
                        {
                            imageList.Remove(element);
                        });

                        removedDatas.Clear();

                        removedDatas = null;
                    }

                }
            }

            // Caps the parallel copy at four concurrent groups.
            ParallelOptions options = new ParallelOptions { MaxDegreeOfParallelism = 4 };

            Application.Current.Dispatcher.Invoke(() => RunStatus.ProcessMessage = "Copy Image Files....");

            // Batches of more than 200 groups are copied in parallel and smaller ones in order;
            // both skip files already in the Image folder and point FilePath at the destination.
            if (imageList.Count > 200)
            {
                await Task.Factory.StartNew(() =>
                {
                System.Threading.Tasks.Parallel.ForEach(imageList, options, (data, state) =>
                  {
                      try
                      {
                          // Break stops new iterations from starting, but this iteration still
                          // copies its files and counts progress.
                          if (_processRunStop)
                          {
                              state.Break();
                          }

                          foreach (var element in data)
                          {
                              string newImagePath = newPath + @"\" + System.IO.Path.GetFileName(element.OriginPath);
                              FileInfo fileInfo = new FileInfo(newImagePath);

                              // An existing destination file is kept and reused, and FilePath is
                              // still set to it.
                              if (!fileInfo.Exists)
                              {
                                  File.Copy(element.OriginPath, newImagePath);
                              }

                              element.FilePath = newImagePath;
                          }

                        // Progressbar 증가
                        Application.Current.Dispatcher.Invoke(() =>
                          { RunStatus.CopiedCount++; });

                      }
                      catch (OperationCanceledException e)
                      {
                          Console.WriteLine(e.Message);
                      }
                  });
                });
            }
            else
            {
                await Task.Factory.StartNew(() =>
                {
                    foreach (var data in imageList)
                    {
                        foreach (var element in data)
                        {
                            string newImagePath = newPath + @"\" + System.IO.Path.GetFileName(element.OriginPath);
                            FileInfo fileInfo = new FileInfo(newImagePath);

                            if (!fileInfo.Exists)
                            {
                                File.Copy(element.OriginPath, newImagePath);
                            }

                            element.FilePath = newImagePath;
                        }

                        // Progressbar 증가
                        Application.Current.Dispatcher.Invoke(() =>
                            { RunStatus.CopiedCount++; });
                    }
                });
            }


            // After a stop request the overlay is closed, the progress reset and the flag cleared,
            // and no ImageModels are created from the copied files.
            if (_processRunStop)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RunStatus.Hide();
                    RunStatus.CopiedCount = 0;
                    IsDialogVisible = false;
                });

                _processRunStop = false;
                return;
            }


            /// DB
            /// ImageModel Creating...

            Application.Current.Dispatcher.Invoke(() =>
            {
                // The progress bar is reused for the model-building phase, now counting groups.
                RunStatus.ProcessMessage = "Data Writing....";
                RunStatus.CopiedCount = 0;
                RunStatus.TotalCount = imageList.Count;
            });

            int cnt = 0;
            var updatedList = new List<ImageModel>();

            Console.WriteLine(string.Format("총 데이터 개수 : {0}", imageList.Count));
            // New images are numbered on from the current count; with 10 loaded images, three new
            // ones get Num 11, 12 and 13.
            var num = ImageList.Count;

            foreach (var element in imageList)
            {
                // A group is skipped and counted as lost when it is null, its first entry is null,
                // or that entry has no copied FilePath.
                if (element != null && element[0] != null && !string.IsNullOrEmpty(element[0].FilePath))
                {
                    var mat = OpenCVHelper.ImReadW(element[0].FilePath, OpenCvSharp.ImreadModes.Unchanged);

                    updatedList.Add(new ImageModel()
                    {
                        Num = ++num,
                        ImageWidth = (mat != null) ? mat.Width : 0,
                        ImageHeight = (mat != null) ? mat.Height : 0,
                        ROI = new AreaModel(0, 0, (mat != null) ? mat.Width : 0, (mat != null) ? mat.Height : 0),
                        CROP = new AreaModel(0, 0, (mat != null) ? mat.Width : 0, (mat != null) ? mat.Height : 0), // 20.09.26 - CROP Update - 원본 크기로 초기화
                        ImageChannel = _imageService.GetCh(mat),
                        ImageBit = _imageService.GetBit(mat),
                        Masks = new ObservableCollection<LabelModel>(),
                        UserLabels = new ObservableCollection<LabelModel>(),
                        DetectedLabels = new ObservableCollection<LabelModel>(),
                        ImageFiles = new ObservableCollection<ImagePathModel>(element),
                        FirstName = Path.GetFileName(element.FirstOrDefault(item => item.OrderInGroup == 0).FileName)
                    });
                    mat?.Dispose();

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        RunStatus.CopiedCount++;
                    });
                }
                else
                {
                    Console.WriteLine("손실된 데이터 개수 : {0}", ++cnt);
                }
            }
            // The count difference is only logged; skipped groups are not retried.
            if (imageList.Count != updatedList.Count)
            {
                Console.WriteLine($"데이터 손실 {updatedList.Count - imageList.Count}");
            }
            // currentData holds the loaded images, including any overwritten in place, and the new
            // models are appended after them.
            currentData.AddRange(updatedList.ToList());

            Application.Current.Dispatcher.Invoke(() =>
            {
                /// Switch Data
                ImageList = new List<ImageModel>(currentData);
                //***** CollectionViewSource 업데이트
                CurrentImages.Source = ImageList;
                // The overlay closes only after ImageList and the view source have been swapped.
                RunStatus.Hide();
                IsDialogVisible = false;

                _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            });
            }
            catch (Exception ex)
            {
                // Closes the overlay and resets progress on failure, so the screen does not stay
                // blocked.
                Logger.Error($"GetData Exception __ Message is {ex.Message}");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RunStatus.CopiedCount = 0;
                    RunStatus.Hide();
                    DialogVisible.IsProcessVisible = false;
                    IsDialogVisible = false;
                });
            }
        }

        /// <summary>
        /// Renumbers the images from 1 in list order, closing the gaps left by removals.
        /// </summary>
        private void UpdateImageListNum()
        {
            int i = 1;
            foreach (var img in ImageList)
            {
                img.Num = i++;
            }
        }

        /// <summary>
        /// Points the DrawingService at SelectedImage, stores how many rows are selected, and sends
        /// "OnImageSelectionChanged" so the drawing view shows the image.
        /// </summary>
        private void DrawingImage()
        {
            _drawingService.CurrentImage = SelectedImage;

            DataInfo.Selected = _imageDataGrid.SelectedItems.Count;

            Messenger.Default.Send(new ImageMessageModel("OnImageSelectionChanged", SelectedImage));
        }
        #endregion

        #region More Command

        /// <summary>
        /// Opens the labeling-by-filename dialog: the dialog view model is created and given this
        /// screen's data, class info, a new tag info and the DataService before the overlay is made
        /// visible.
        /// </summary>
        private void OnMoreMenuCommand(MoreMenuType menu)
        {
            switch (menu)
            {
                case MoreMenuType.LabelingByFileName:
                    LabelingByFileName = new LabelingByFileNameDialogViewModel(this);
                    
                    VisibleManager.Instance.SetDialog(DialogVisible, PelvoNia.VisibleService.Dialog.LabelingByFileName);

                    LabelingByFileName.DataInfo = DataInfo;
                    LabelingByFileName.InitImageList(ImageList);
                    LabelingByFileName.ClassInfo = ClassInfo;
                    LabelingByFileName.TagInfo = new TagInfoModel();
                    LabelingByFileName.Init(_dataService);

                    IsDialogVisible = true;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Filter

        /// <summary>
        /// Called from the constructor, so these commands exist before any binding uses them.
        /// </summary>
        private void InitFilterCommand()
        {
            ChangedSearchTypeCommand = new RelayCommand<object>(OnChangeSearchTypeCommand);
            SearchCommand = new RelayCommand<object>(OnSearchCommand);
            AddSearchItemCommand = new RelayCommand<object>(OnAddSearchItemCommand);
            RemoveSearchItemCommand = new RelayCommand<object>(OnRemoveSearchItemCommand);
        }

        /// <summary>
        /// Adds an empty NONE/AND row, up to six rows; further adds are ignored.
        /// </summary>
        private void OnAddSearchItemCommand(object param)
        {
            if (SearchFilterCollection.Count < 6)
            {
                SearchFilterCollection.Add(new SearchFilterModel(
                    SearchFilterTypes.NONE,
                    string.Empty, FilterOperatorTypes.AND));
            }
        }

        /// <summary>
        /// Always leaves at least one row: removing the last one adds an empty NONE/AND row back,
        /// and the filter is applied again.
        /// </summary>
        private void OnRemoveSearchItemCommand(object param)
        {
            var model = param as SearchFilterModel;

            SearchFilterCollection.Remove(model);

            if (SearchFilterCollection.Count <= 0)
            {
                SearchFilterCollection.Add(new SearchFilterModel(
                    SearchFilterTypes.NONE,
                    string.Empty, FilterOperatorTypes.AND));
            }

            OnRefreshFilter();
        }

        /// <summary>
        /// Refilters only when the parameter is true, which marks a search confirmed with Enter;
        /// null or false does nothing.
        /// </summary>
        private void OnSearchCommand(object param)
        {
            bool OnSearchEnter = false;

            if (param != null)
            {
                OnSearchEnter = (bool)param;
            }

            if (!OnSearchEnter)
                return;

            OnRefreshFilter();
        }

        /// <summary>
        /// Re-runs the search filter in ImageService and then recounts DataInfo, so the counts
        /// follow the filtered view.
        /// </summary>
        private void OnRefreshFilter()
        {
            _imageService.RefreshSearchFilter();
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
        }

        /// <summary>
        /// The NONE, ALL, TESTED and LABELED types take no text, so their box is cleared and
        /// disabled. Any other type enables the box, clears focus on every row, and focuses the
        /// changed row after a 100 ms delay. The filter is applied again in every case.
        /// </summary>
        private void OnChangeSearchTypeCommand(object param)
        {
            var selectedFilter = param as SearchFilterModel;

            if(!(selectedFilter.FilterType != SearchFilterTypes.NONE &&
                selectedFilter.FilterType != SearchFilterTypes.ALL &&
                selectedFilter.FilterType != SearchFilterTypes.TESTED &&
                selectedFilter.FilterType != SearchFilterTypes.LABELED))
            {
                selectedFilter.SearchText = string.Empty;
                selectedFilter.IsEnabledSearchText = false;
            }
            else
            {
                selectedFilter.IsEnabledSearchText = true;
                foreach (var item in SearchFilterCollection)
                    item.IsFocused = false;

                Task.Delay(100).ContinueWith(task => selectedFilter.IsFocused = true);
            }

            OnRefreshFilter();
        }
        #endregion

        #region Class Command

        /// <summary>
        /// Besides re-running the search filter, it refreshes the view so each item passes through
        /// CurrentImages_Filter again.
        /// </summary>
        private void OnFilterRefreshCommand()
        {
            if (CurrentImages == null)
                return;

            OnRefreshFilter();
            CurrentImages.View.Refresh();
        }

        /// <summary>
        /// F1 to F9 pick classes 0 to 8. F10 arrives as Key.System with SystemKey F10 and picks
        /// class 9. For example, F3 gives index 2 and needs at least three classes, or nothing
        /// happens.
        /// </summary>
        public void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((e.Key >= Key.F1 && e.Key <= Key.F9) ||
                (e.Key == Key.System && e.SystemKey == Key.F10))
            {
                int index = e.Key - Key.F1;
                if (e.SystemKey == Key.F10)
                {
                    index = 9;
                }

                if (ClassInfo.ClassList.Count - 1 < index)
                    return;

                ClassInfo.SelectedClass = ClassInfo.ClassList[index];
                OnClassSelectionChanged(null);
            }
        }

        /// <summary>
        /// Applies ClassInfo.SelectedClass, set just before by the key handler, to the selected
        /// grid rows and updates the counters. Unlike OnClassSelectionChangedCommand, it sends no
        /// class message.
        /// </summary>
        private void OnClassSelectionChanged(object param)
        {
            ClassModel targetClass = ClassInfo.SelectedClass;

            if (_imageDataGrid.SelectedItems.Count > 0)
            {
                foreach (ImageModel data in _imageDataGrid.SelectedItems)
                {
                    data.SelectedClass = targetClass;
                }
            }

            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            ClassInfo.SelectedClass = targetClass;
            _dataService.UpdateClassCount(ImageList, ClassInfo);
        }

        #endregion
    }
}
