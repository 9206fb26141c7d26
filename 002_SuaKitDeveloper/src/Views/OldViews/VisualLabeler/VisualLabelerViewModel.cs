/*
 * Drives a labeling screen that works on copies of a project's images: the user assigns a class to
 * each image, trains classification models, and inspects predicted labels and heatmaps from a
 * chosen model. A caller first runs the constructor, then InitService, InitClassList, SetImageList
 * and SetVisualLabelerTrainModels to hand in project data. The two data grids register themselves
 * through their Loaded commands, and later handlers read their selections. Imports from dialogs or
 * drag-and-drop go through CheckImageFiles, ImageCopyUnitFunction and GetData on background tasks,
 * and every visible change is marshalled back through the application dispatcher. Choosing a model
 * builds a VisualLabelerTrainerWrapper evaluator; selecting an image then evaluates it, and
 * EvaluateCompleted pushes the results into the drawing view model. Apply runs a test dialog,
 * copies each copy's detected labels onto the matching original image, and raises Closed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Contexts;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Microsoft.WindowsAPICodePack.Taskbar;
using OxyPlot;
using CyteVel.Dialogs;
using CyteVel.Dialogs.ViewModels.Image;
using CyteVel.DrawingTool;
using CyteVel.ViewModels.Base;
using CyteVel.Views.OldViews.Evaluators;
using CyteVel.Views.OldViews.Trainers;
using TalmeVo.Localization;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;
using DalmeDor.Utility;
using PelvoNia.ImageService;
using PelvoNia.ProjectService;
using PelvoNia.ProjectService.Classification;
using PelvoNia.VisibleService;
using OpenCvSharp;
using TalmeVo;
using TalmeVo;
using FilterOperatorTypes = DalmeDor.Model.ProjectData.FilterOperatorTypes;

namespace CyteVel.Views.OldViews.VisualLabeler
{
    /// <summary>
    /// Keeps two image lists. ImageList holds the working copies shown through CurrentImages.
    /// _originalImageList holds the caller's images, which only OnApply writes to. Commands are
    /// created in the constructor; handlers that touch _imageDataGrid expect
    /// ImageDataGridLoadedCommand to have run first.
    /// </summary>
    public class VisualLabelerViewModel : BaseViewModel
    {
        #region Interface

        /// <summary>
        /// Raised only by OnClosed. DialogResult is set just before it: true after a completed
        /// Apply, false when leaving through GoProjectCommand.
        /// </summary>
        public event EventHandler Closed;
        public bool? DialogResult { get; set; }

        #endregion Interface

        /// <summary>
        /// Display mode names in index order. The number passed to DisplayModeChangedCommand picks
        /// one of these, and Initialize selects the first entry, "Fit", at start.
        /// </summary>
        public static readonly string[] _displays = {"Fit", "Fill", "Origin", "Custom"};

        private ImageProcessViewModel _runStatus;
        private ProjectInfoModel _projectInfo;
        private DataInfoModel _dataInfo;
        private ObservableCollection<SearchFilterModel> _searchFilterCollection;
        private List<ImageModel> _imageList;
        private ImageModel _selectedImage;
        private CollectionViewSource _currentImage;
        private DialogVisibleModel _dialogVisible;
        private VisualLabelerDrawingViewModel _drawing;
        private ObservableCollection<string> _displayModes;
        private string _selectedDisplayMode;
        private DrawingMenuVisibleModel _selectToolInfo;
        private ClassInfoModel _classInfo;
        private DataVisibleModel _dataVisible;
        private CollectionViewSource _filterClassListSource;
        private ObservableCollection<ContextMenuModel> _imageDataGridMenu;
        private CollectionViewSource _predictedLabelListSource;
        private LabelModel _selectedLabel;

        #region Commands

        public ICommand ViewLoadingCommand { get; set; }
        public ICommand GoProjectCommand { get; set; }
        public ICommand PreviewKeyDownCommand { get; set; }

        public ICommand AddImageCommand { get; set; }
        public ICommand AddImageFromFolderCommand { get; set; }

        public ICommand DisplayModeChangedCommand { get; set; }
        public ICommand ImageSelectChangedCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        public ICommand ImageContextMenuCommand { get; set; }
        public ICommand UserLabelDataGridLoadedCommand { get; set; }

        public ICommand UserLabelSelectionChangedCommand { get; set; }
        public ICommand ClassSelectionChangedCommand { get; set; }

        public RelayCommand<object> PredictedLabelSelectionChangedCommand { get; private set; }
        public RelayCommand<object> ShowAllPredictedLabelCommand { get; private set; }

        public ICommand ChangedSearchTypeCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand AddSearchItemCommand { get; set; }

        public ICommand RemoveSearchItemCommand { get; set; }

        public ICommand FilterRefreshCommand { get; set; }
        public ICommand SetFilterCommand { get; set; }

        public ICommand DropImageCommand { get; set; }
        public ICommand RemoveImageCommand { get; set; }
        public ICommand ImageDataGridLoadedCommand { get; set; }

        public RelayCommand StartTrainCommand { get; private set; }
        public RelayCommand ApplyCommand { get; private set; }
        public RelayCommand<object> OpenModelInfoCommand { get; private set; }
        public RelayCommand<object> DeleteModelInfoCommand { get; private set; }
        public RelayCommand<object> ModelSelectionChangedCommand { get; private set; }
        public RelayCommand<object> MinScoreValueChangedCommand { get; private set; }
        public RelayCommand<KeyEventArgs> MinScorePreviewKeyDownCommand { get; private set; }

        public ICommand SelectToolCommand { get; set; }
        public ICommand ContextMenuPreviewCommand { get; set; }

        #endregion Commands

        #region Properties

        public ImageProcessViewModel RunStatus
        {
            get => _runStatus;
            set
            {
                _runStatus = value;
                RaisePropertyChanged("RunStatus");
            }
        }

        public ProjectInfoModel ProjectInfo
        {
            get => _projectInfo;
            set
            {
                _projectInfo = value;
                RaisePropertyChanged("ProjectInfo");
            }
        }

        public DataInfoModel DataInfo
        {
            get => _dataInfo;
            set
            {
                _dataInfo = value;
                RaisePropertyChanged("DataInfo");
            }
        }

        public ObservableCollection<SearchFilterModel> SearchFilterCollection
        {
            get => _searchFilterCollection;
            set
            {
                _searchFilterCollection = value;
                RaisePropertyChanged("SearchFilterCollection");
            }
        }

        /// <summary>
        /// The setter raises no change notification. Views follow list replacements through
        /// CurrentImages.Source, which Initialize, SetImageList and GetData each reassign whenever
        /// they replace ImageList.
        /// </summary>
        public List<ImageModel> ImageList
        {
            get => _imageList;
            set => _imageList = value;
        }

        public ImageModel SelectedImage
        {
            get => _selectedImage;
            set
            {
                _selectedImage = value;
                RaisePropertyChanged("SelectedImage");
            }
        }

        public CollectionViewSource CurrentImages
        {
            get => _currentImage;
            set
            {
                _currentImage = value;
                RaisePropertyChanged("CurrentImages");
            }
        }

        public DialogVisibleModel DialogVisible
        {
            get => _dialogVisible;
            set
            {
                _dialogVisible = value;
                RaisePropertyChanged("DialogVisible");
            }
        }

        private bool _isDialogVisible = false;
        public bool IsDialogVisible { 
            get => _isDialogVisible;
            set { _isDialogVisible = value; RaisePropertyChanged("IsDialogVisible"); } 
        }

        public VisualLabelerDrawingViewModel Drawing
        {
            get => _drawing;
            set
            {
                _drawing = value;
                RaisePropertyChanged("Drawing");
            }
        }

        public ObservableCollection<string> DisplayModes
        {
            get => _displayModes;
            set
            {
                _displayModes = value;
                RaisePropertyChanged("DisplayModes");
            }
        }

        public string SelectedDisplayMode
        {
            get => _selectedDisplayMode;
            set
            {
                _selectedDisplayMode = value;
                RaisePropertyChanged("SelectedDisplayMode");
            }
        }

        public DrawingMenuVisibleModel SelectToolInfo
        {
            get => _selectToolInfo;
            set
            {
                _selectToolInfo = value;
                RaisePropertyChanged("SelectToolInfo");
            }
        }

        public ClassInfoModel ClassInfo
        {
            get => _classInfo;
            set
            {
                _classInfo = value;
                RaisePropertyChanged("ClassInfo");
            }
        }

        public DataVisibleModel DataVisible
        {
            get => _dataVisible;
            set
            {
                _dataVisible = value;
                RaisePropertyChanged("DataVisible");
            }
        }

        public CollectionViewSource FilterClassListSource
        {
            get => _filterClassListSource;
            set
            {
                _filterClassListSource = value;
                RaisePropertyChanged("FilterClassListSource");
            }
        }

        public ObservableCollection<ContextMenuModel> ImageDataGridMenu
        {
            get => _imageDataGridMenu;
            set
            {
                _imageDataGridMenu = value;
                RaisePropertyChanged("ImageDataGridMenu");
            }
        }

        private bool _dataGridContextVisible = false;
        public bool DataGridContextVisible
        {
            get => _dataGridContextVisible;
            set
            {
                _dataGridContextVisible = value;
                RaisePropertyChanged("DataGridContextVisible");
            }
        }

        /// <summary>
        /// Set from the Loaded event's original source in OnLoadedView.
        /// </summary>
        public FrameworkElement View { get; set; }
        private TrainService TrainService { get; set; }
        /// <summary>
        /// Checked by GetData while copying files. When true, copying breaks off, the batch is
        /// discarded and the flag is reset to false.
        /// </summary>
        private bool _processRunStop = false;
        /// <summary>
        /// Progress text that ShowProcess displays at the start of every import path.
        /// </summary>
        private readonly string CHECK_FILE_MESSAGE = "Check Files....";
        /// <summary>
        /// Captured once by OnImageDataGridLoadedCommand. Its SelectedItems drive class assignment,
        /// removal, clear-label, select-all and the Selected count shown in DrawingImage.
        /// </summary>
        private DataGrid _imageDataGrid;
        private DataGrid _userLabelDataGrid;
        private DataService _dataService;
        private ImageService _imageService;
        private ProjectManager _projectMananger;

        /// <summary>
        /// Built in SetImageList from the working copies and handed to the evaluator in
        /// CreateEvalutorAsync.
        /// </summary>
        private NetworkDataModel _networkData;

        public CollectionViewSource PredictedLabelListSource
        {
            get => _predictedLabelListSource;
            set
            {
                _predictedLabelListSource = value;
                RaisePropertyChanged("PredictedLabelListSource");
            }
        }

        public LabelModel SelectedLabel
        {
            get => _selectedLabel;
            set
            {
                _selectedLabel = value;
                this.RaisePropertyChanged("SelectedLabel");
            }
        }

        #endregion

        /// <summary>
        /// Evaluator for SelectedModel. It is null when no model is loaded or creation failed,
        /// which makes image selection fall back to plain drawing. It is disposed before training,
        /// on model delete or reselection, in Apply, and on close.
        /// </summary>
        private VisualLabelerTrainerWrapper _visualLabeler = null;
        /// <summary>
        /// The list passed to SetImageList, kept as given. OnApply matches the working copies to
        /// these images by first file name and writes the detected labels into their UserLabels.
        /// </summary>
        private IList<ImageModel> _originalImageList = null;

        /// <summary>
        /// Order matters: Initialize runs first, and the two assignments after it replace objects
        /// it created. InitService must run after construction so the image service and the filter
        /// hook attach to these final instances.
        /// </summary>
        public VisualLabelerViewModel()
        {
            GoProjectCommand = new RelayCommand(OnGoProjectCommand);
            AddImageCommand = new RelayCommand(OnAddImageCommand);
            AddImageFromFolderCommand = new RelayCommand(OnAddImageFromFolderCommand);

            DropImageCommand = new RelayCommand<object>(OnDropImageCommand);
            RemoveImageCommand = new RelayCommand(OnRemoveImageCommand);

            ImageDataGridLoadedCommand = new RelayCommand<object>(OnImageDataGridLoadedCommand);

            ImageSelectChangedCommand = new RelayCommand(OnImageSelectChangedCommand);
            DisplayModeChangedCommand = new RelayCommand<object>(OnDisplayModeChangedCommand);
            UserLabelDataGridLoadedCommand = new RelayCommand<object>(OnUserLabelDataGridLoadedCommand);
            ClassSelectionChangedCommand = new RelayCommand<object>(OnClassSelectionChangedCommand);
            UserLabelSelectionChangedCommand = new RelayCommand(OnUserLabelSelectionChangedCommand);
            StartTrainCommand = new RelayCommand(OnStartTrain);
            ViewLoadingCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            ApplyCommand = new RelayCommand(OnApply);
            SelectToolCommand = new RelayCommand<string>(OnSelectToolCommand);
            OpenModelInfoCommand = new RelayCommand<object>(OnOpenModelInfo);
            DeleteModelInfoCommand = new RelayCommand<object>(OnDeleteModelInfo);
            ModelSelectionChangedCommand = new RelayCommand<object>(OnModelSelectionChanged);
            SelectAllCommand = new RelayCommand(OnSelectAllCommand);
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown);
            FilterRefreshCommand = new RelayCommand(OnFilterRefreshCommand);
            PredictedLabelSelectionChangedCommand = new RelayCommand<object>(OnPredictedLabelSelectionChanged);
            MinScoreValueChangedCommand = new RelayCommand<object>(OnMinScoreValueChanged);
            MinScorePreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnMinScorePreviewKeyDown);
            ContextMenuPreviewCommand = new RelayCommand<RoutedEventArgs>(OnContextMenuPreviewCommand);
            ImageContextMenuCommand = new RelayCommand<object>(OnImageContextMenuCommand);
            Initialize();
            InitFilterCommand();
            // Replaces the instance that Initialize bound to ImageList, so Source stays unset
            // until SetImageList or GetData assigns it.
            CurrentImages = new CollectionViewSource();
            // Replaces Initialize's single-row list. InitService later hands this instance to the
            // image service, so search rows added or removed afterwards are the ones filtering
            // reads.
            SearchFilterCollection = new ObservableCollection<SearchFilterModel>(new List<SearchFilterModel>
            {
                new SearchFilterModel(SearchFilterTypes.FILE_NAME, "", FilterOperatorTypes.AND)
            });
        }

        /// <summary>
        /// Creates empty state so every binding has a non-null target before project data arrives.
        /// </summary>
        private void Initialize()
        {
            ImageList = new List<ImageModel>();
            CurrentImages = new CollectionViewSource();
            CurrentImages.Source = ImageList;

            DataInfo = new DataInfoModel();

            SearchFilterCollection = new ObservableCollection<SearchFilterModel>(new List<SearchFilterModel>
            {
                new SearchFilterModel(SearchFilterTypes.FILE_NAME, "", FilterOperatorTypes.AND)
            });

            Drawing = new VisualLabelerDrawingViewModel();

            SelectToolInfo = new DrawingMenuVisibleModel();

            RunStatus = new ImageProcessViewModel();
            DialogVisible = new DialogVisibleModel();

            DisplayModes = new ObservableCollection<string>();
            foreach (string displayMode in _displays)
            {
                DisplayModes.Add(displayMode);
            }
            // The first display mode ("Fit") is the starting selection.
            SelectedDisplayMode = DisplayModes[0];
            ClassInfo = new ClassInfoModel();

            DataVisible = new DataVisibleModel();

            // Starts empty. OnStartTrain passes the same collection to both the train wizard and
            // the train window.
            TrainReserveList = new ObservableCollection<TrainReserveModel>();
        }

        /// <summary>
        /// Needs a populated ProjectInfo. Call it before SetImageList, any import, any class change
        /// or any filter command, because all of those use _dataService or _imageService, which are
        /// created only here.
        /// </summary>
        public void InitService(ProjectInfoModel projectInfo)
        {
            ProjectInfo = projectInfo;
            _projectMananger = new ProjectManager();

            _dataService = new DataService(new ClassificationService(), ProjectInfo);

            _imageService = new ImageService();
            _imageService.Info = ProjectInfo;
            _imageService.DataService = _dataService;
            // The image service receives the same CurrentImages and SearchFilterCollection
            // instances, so RefreshSearchFilter and OnFiltering act on exactly what this view
            // model shows.
            _imageService.ImageListSource = CurrentImages;
            _imageService.SearchFilterCollection = SearchFilterCollection;
            _imageService.ViewType = ViewType.VL;

            // Every refresh of the image view now goes through CurrentImages_Filter, which defers
            // to the image service.
            CurrentImages.Filter += CurrentImages_Filter;

            // Tool-menu visibility for this project is written into SelectToolInfo.
            VisibleManager.Instance.SetVisible(projectInfo, SelectToolInfo);

            // The image grid's context menu has a single entry. OnImageContextMenuCommand
            // dispatches on its Order, not its Title.
            ImageDataGridMenu = new ObservableCollection<ContextMenuModel>
            {
                new ContextMenuModel
                {
                    Title = "Clear Label",
                    IsEnabled = false,
                    Order = MenuOrder.ClearLabel
                }
            };

            // ClassInit runs only when the class list is empty. A list already filled by
            // InitClassList, which always holds at least the unlabeled class, is kept as it is.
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
            
            // Recomputes the summary counts for the current list and view.
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
        }

        /// <summary>
        /// ClassInfo is replaced rather than edited, and its list is built by CopyClassList, so the
        /// caller's list object is not reused. FilterClassListSource then exposes the copied list,
        /// including the appended unlabeled class.
        /// </summary>
        public void InitClassList(ClassInfoModel classInfo)
        {
            ClassInfo = new ClassInfoModel();
            ClassInfo.ClassList = CopyClassList(classInfo.ClassList);

            FilterClassListSource = new CollectionViewSource();
            FilterClassListSource.Source = ClassInfo.ClassList;
        }

        /// <summary>
        /// Requires InitService first, because _dataService is used here. Each image is cloned and
        /// its UserLabels and SelectedClass are cleared, so every working copy starts unclassified.
        /// OnApply later refuses to run until the user assigns a class to each one.
        /// </summary>
        public void SetImageList(IList<ImageModel> imageList)
        {
            List<ImageModel> temp = CopyImageList(imageList);
            ImageList = new List<ImageModel>(temp);

            foreach (var image in ImageList)
            {
                image.UserLabels = new ObservableCollection<LabelModel>();
                image.SelectedClass = null;

            }
            // Summary counts are refreshed once before Source is switched to the new list and once
            // again after it.
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);

            CurrentImages.Source = ImageList;
            
            // Network data is derived from the cleared working copies, not from the caller's
            // images.
            _networkData = NetworkDataModel.GetNetworkDataModel(ImageList, ProjectInfo);


            // The uncloned input list is kept for the write-back in OnApply.
            _originalImageList = imageList;

            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
        }

        /// <summary>
        /// A null list is treated as empty. ModelListSource wraps TrainModelList, the same
        /// collection the train window receives and whose last entry OnStartTrain selects
        /// afterwards.
        /// </summary>
        public void SetVisualLabelerTrainModels(IList<TrainModel> models)
        {
            if (models == null)
            {
                models = new List<TrainModel>();
            }

            TrainModelList = new ObservableCollection<TrainModel>(models);

            ModelListSource = new CollectionViewSource();
            ModelListSource.Source = TrainModelList;
        }


        /// <summary>
        /// Captures the view element that raised Loaded.
        /// </summary>
        private void OnLoadedView(RoutedEventArgs e)
        {
            View = e.OriginalSource as FrameworkElement;
        }

        /// <summary>
        /// Closes with DialogResult false and writes nothing back to the original images.
        /// </summary>
        private void OnGoProjectCommand()
        {
            OnClosed(this, false, null);
        }

        #region DisplayCommand

        /// <summary>
        /// The parameter's text is parsed as an index into DisplayModes. For example, "2" selects
        /// "Origin". Non-numeric and negative values are ignored.
        /// </summary>
        private void OnDisplayModeChangedCommand(object displayModeItem)
        {
            int resultIdx;
            if (!int.TryParse(displayModeItem.ToString(), out resultIdx))
            {
                return;
            }

            if (resultIdx < 0)
            {
                return;
            }

            Logger.Info("Display Mode Change to " + DisplayModes[resultIdx]);
            Drawing.SetDisplay(DisplayModes[resultIdx]);
        }

        #endregion

        /// <summary>
        /// "Arrow" switches the drawing to selection and "Hand" to panning. Empty names, any other
        /// name, or a missing Drawing do nothing.
        /// </summary>
        private void OnSelectToolCommand(string drawTool)
        {
            if (string.IsNullOrEmpty(drawTool) || Drawing == null)
            {
                
            }
            else
            {
                switch (drawTool)
                {
                    case "Arrow":
                        Drawing.SetAction(ActionType.Select);
                        break;
                    case "Hand":
                        Drawing.SetAction(ActionType.Panning);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs in order: validation, discarding the current evaluator and its predictions, a GPU
        /// check, the train wizard, then the modal train window. IsVisualLabeling is reset to false
        /// on every exit path.
        /// </summary>
        private void OnStartTrain()
        {
            bool valid = false;

            valid = ValidateClassificationForTraining();

            if (!valid)
            {
                IsVisualLabeling = false;
                return;
            }

            // Predictions from the previous evaluator no longer apply. The model selection, the
            // image selection, the predicted-label list and every image's DetectedLabels are
            // cleared before training starts.
            if (_visualLabeler != null)
            {
                _visualLabeler.Dispose();
                _visualLabeler = null;

                SelectedModel = null;
                SelectedImage = null;
                PredictedLabelListSource.Source = new ObservableCollection<LabelModel>();

                foreach (ImageModel image in ImageList)
                {
                    image.DetectedLabels = new ObservableCollection<LabelModel>();
                }
            }

            // Training needs at least one GPU. With an empty list the user gets an alert and no
            // window opens.
            List<GpuDeviceModel> gpuList = DalmeDor.Model.OldData.TrainModels.GPUHelper.GetGpuList();
            if (gpuList.Count <= 0)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String332"));
                IsVisualLabeling = false;
                return;
            }

            TrainWizardWindow wizardWindow = new TrainWizardWindow();

            // The final true argument is passed both here and to the train window below.
            TrainWizardWindowViewModel wizardViewModel = new TrainWizardWindowViewModel(ProjectInfo, TrainReserveList, ImageList, ClassInfo.ClassList, true);
            wizardWindow.DataContext = wizardViewModel;
            wizardWindow.Owner = Application.Current.MainWindow;
            bool? wizardResult = wizardWindow.ShowDialog();
            

            // Only an explicit false from the wizard stops here. A true or null result goes on to
            // the train window.
            if (wizardResult == false)
            {
                IsVisualLabeling = false;
                return;
            }

            TrainWindow trainWindow = new TrainWindow();
            TrainWindowViewModel viewModel = new TrainWindowViewModel(ProjectInfo, TrainReserveList, ImageList, TrainModelList, null, true);
            trainWindow.DataContext = viewModel;
            trainWindow.Owner = Application.Current.MainWindow;

            // IsEnabledVisualLabeling is false only while the modal train window is open.
            IsEnabledVisualLabeling = false;

            bool? result = trainWindow.ShowDialog();

            IsEnabledVisualLabeling = true;
            IsVisualLabeling = false;
            

            // Clears any evaluator that exists after training, so predictions come only from a
            // model selected afterwards.
            if (_visualLabeler != null)
            {
                _visualLabeler.Dispose();
                _visualLabeler = null;
            }


            // The last entry in TrainModelList is selected after training. Nothing is selected
            // when the list is empty.
            TrainModel model = TrainModelList.LastOrDefault();
            if (model != null)
            {
                SelectedModel = model;
            }
        }

        /// <summary>
        /// Checks, in order: at least one model exists, a model is selected, and there is at least
        /// one image with a class assigned. An empty image list returns without any alert. It then
        /// pushes the min scores, runs the test window, writes the results back and closes with
        /// true.
        /// </summary>
        private void OnApply()
        {
            if (TrainModelList.Count == 0)
            {
                // modell이 ㅇ벗다
                OldDialogHelper.Alert(347);
                return;
            }

            if (SelectedModel == null)
            {
                // modell이 ㅇ벗다
                OldDialogHelper.Alert(315);
                return;
            }

            if (ImageList.Count == 0)
            {
                return;
            }

            // A single image without a class blocks Apply.
            bool isMiss = ImageList.Any(img => img.SelectedClass == null);

            if (isMiss)
            {
                OldDialogHelper.Alert(356);
                return;
            }

            if (_visualLabeler != null)
            {
                _visualLabeler.Dispose();
            }

            // For each class of the selected model, a min score set on this screen (matched by
            // PrimaryKey) replaces the model's own value. The result is also copied into
            // TestParameterOfTest at the same index, so that list needs an entry for every class
            // position.
            SelectedModel.ClassList.ForEachWithIndex((int idx, ClassModel classItem) =>
            {
                ClassModel findedClass = ClassInfo.ClassList.FirstOrDefault(c => c.PrimaryKey.Equals(classItem.PrimaryKey));
                if (findedClass != null) classItem.MinScore = findedClass.MinScore;
                TestParameterModel testModel = SelectedModel.TestParameterOfTest[idx];
                testModel.MinScore = classItem.MinScore;
            });

            TestWindow window = new TestWindow();


            // The GPU id comes from the model's training parameters.
            VisualLabelerTestWindowViewModel viewModel = new VisualLabelerTestWindowViewModel(ProjectInfo, ImageList,
                ClassInfo.ClassList, SelectedModel.TrainParameter.SelectedGpuDevice.DeviceId, SelectedModel);


            window.DataContext = viewModel;
            window.Owner = Application.Current.MainWindow;

            bool? result = window.ShowDialog();
            // Only an explicit false from the test window returns without writing anything back.
            if (result == false)
            {
                return;
            }

            // Copies are matched to originals by first file name, and copies without a match are
            // skipped. Each matched original's UserLabels becomes the copy's DetectedLabels
            // collection itself, not a duplicate of it.
            foreach (var item in ImageList)
            {
                ImageModel temp = _originalImageList.FirstOrDefault(i => i.ImageFiles[0].FileName.Equals(item.ImageFiles[0].FileName));
                if (temp == null) continue;
                temp.UserLabels = item.DetectedLabels;
            }

            // DialogResult true tells the caller that labels were written back.
            OnClosed(this, true, null);
        }

        /// <summary>
        /// Enforces three rules. Every image has a class with a non-empty name; there are at least
        /// two distinct classes; each class has at least four images. For example, class A with
        /// five images and class B with three fails on B.
        /// </summary>
        private bool ValidateClassificationForTraining()
        {
            // 이미지가 있는 클래스만
            List<ClassModel> classes = new List<ClassModel>();
            foreach (ImageModel image in ImageList)
            {
                if (image.SelectedClass == null || string.IsNullOrEmpty(image.SelectedClass.Name))
                {
                    OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String219"));
                    return false;
                }

                // Contains compares ClassModel objects, so classes are collected as instances.
                // CheckMinClassCount, by contrast, counts by Name.
                if (!classes.Contains(image.SelectedClass))
                {
                    classes.Add(image.SelectedClass);
                }
            }

            if (classes.Count < 2)
            {
                // 클래스 최소 2개 레이블링
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String220"));
                return false;
            }

            // Per-class counting runs on the simplified images from SimpleImageService rather than
            // on ImageList directly.
            IList<SimpleImageModel> images = SimpleImageService.GetSimpleTypeImages(ImageList);

            bool isNoLabledImage = true;
            bool isNoMatchedClassCourunt = true;
            // Minimum number of images each class must have.
            int minClassCount = 4;

            // 레이블 최소치 게산
            isNoMatchedClassCourunt = CheckMinClassCount(classes, images.ToList(), minClassCount);
            if (!isNoLabledImage || !isNoMatchedClassCourunt)
            {
                OldDialogHelper.Alert(2249);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects the class name of every image that has one, then returns false at the first
        /// class whose name occurs fewer than min times. With min 4 and names A,A,A,A,B,B,B, A
        /// passes with four and B fails with three. Images without a class are ignored.
        /// </summary>
        private bool CheckMinClassCount(IList<ClassModel> classes, IList<SimpleImageModel> images, int min)
        {
            // 클래스 별 이미지 개수 계산
            List<string> imgs = images.Where(img => img.SelectedClass != null).Select(img => img.SelectedClass.Name).ToList();
            bool result = true;
            foreach (var classItem in classes)
            {
                if (imgs.Count(c => c.Equals(classItem.Name)) < min)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
        private TrainModel _selectedModel;
        /// <summary>
        /// Raises PropertyChanged only. Evaluator setup runs when ModelSelectionChangedCommand
        /// fires, not in this setter.
        /// </summary>
        public TrainModel SelectedModel {
            get => _selectedModel;
            set
            {
                _selectedModel = value;
                this.RaisePropertyChanged("SelectedModel");
            }
        }
        private bool _isEnabledVisualLabeling = true;
        /// <summary>
        /// Turned off by OnStartTrain for the duration of the modal training window.
        /// </summary>
        public bool IsEnabledVisualLabeling
        {
            get => _isEnabledVisualLabeling;
            set
            {
                _isEnabledVisualLabeling = value;
                this.RaisePropertyChanged("IsEnabledVisualLabeling");
            }
        }

        private bool _isVisualLabeling = false;
        /// <summary>
        /// OnStartTrain sets this back to false on each of its exit paths.
        /// </summary>
        public bool IsVisualLabeling
        {
            get => _isVisualLabeling;
            set
            {
                _isVisualLabeling = value;
                this.RaisePropertyChanged("IsVisualLabeling");
            }
        }

        private ObservableCollection<TrainModel> _trainModelList;
        /// <summary>
        /// Renumbered by OnDeleteModelInfo after a removal. Its last item is treated as the newest
        /// model after training.
        /// </summary>
        public ObservableCollection<TrainModel> TrainModelList
        {
            get => _trainModelList;
            set
            {
                _trainModelList = value;
                this.RaisePropertyChanged("TrainModelList");
            }
        }

        private CollectionViewSource _modelListSource;
        public CollectionViewSource ModelListSource
        {
            get => _modelListSource;
            set
            {
                _modelListSource = value;
                this.RaisePropertyChanged("ModelListSource");
            }
        }

        public ObservableCollection<TrainReserveModel> TrainReserveList { get; set; }

        /// <summary>
        /// Opens a modeless info window with the whole model list and the current selection. Does
        /// nothing when the list is empty.
        /// </summary>
        private void OnOpenModelInfo(object param)
        {
            if (TrainModelList.Count == 0) return;

            ModelInfoWindow dialog = new ModelInfoWindow();
            dialog.DataContext = new ModelInfoWindowViewModel(ProjectInfo, TrainModelList, SelectedModel);
            dialog.Owner = Application.Current.MainWindow;

            dialog.Show();
        }

        /// <summary>
        /// Asks for confirmation, and only an explicit false cancels. Remaining models are
        /// renumbered from 1, so deleting the second of three leaves Num 1 and 2. The model
        /// selection, image selection, predicted list and evaluator are then cleared.
        /// </summary>
        private void OnDeleteModelInfo(object param)
        {
            if (SelectedModel == null) return;
            TrainModel target = SelectedModel;

            string title = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String242");
            string content = target.ModelName + "\n" + TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String243");
            string texFirst = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String244");
            string textSecond = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String245");

            bool? result = OldDialogHelper.ShowDialog(title, content, texFirst, textSecond);
            if (result == false)
            {
                return;
            }

            TrainModelList.Remove(target);

            foreach (TrainModel model in TrainModelList)
            {
                model.Num = TrainModelList.IndexOf(model) + 1;
            }

            SelectedModel = null;

            SelectedImage = null;
            UpdateUserLabelList();

            if (_visualLabeler != null)
            {
                _visualLabeler.Dispose();
                _visualLabeler = null;
            }
        }

        /// <summary>
        /// Resets every image's test state so that Evaluate cannot reuse a result cached for
        /// another model. It refreshes the filter, builds a new evaluator behind a spinner, and
        /// redraws. With no images it stops before building.
        /// </summary>
        private async void OnModelSelectionChanged(object param)
        {
            if (SelectedModel == null) return;

            if (_visualLabeler != null)
            {
                _visualLabeler.Dispose();
                _visualLabeler = null;
            }

            SelectedImage = null;

            UpdateUserLabelList();

            foreach (ImageModel image in ImageList)
            {
                image.IsTested = false;
                image.DetectedLabels = new ObservableCollection<LabelModel>();
                image.MaxScore = 0;
                image.VisualHeatmapPaths = new List<string>();
            }
            OnRefreshFilter();

            if (ImageList.Count == 0) return;

            await Spinner.ShowAsync("");
            // Invoke returns the Task from CreateEvalutorAsync, and that Task is awaited. The
            // expensive construction inside it runs in Task.Run.
            await Application.Current.Dispatcher.Invoke(CreateEvalutorAsync);
            await Spinner.HideAsync();

            DrawingImage();
        }

        /// <summary>
        /// Waits 300 ms, then calls Evaluate on the UI thread with forceUpdate set. This skips the
        /// cached-result shortcut, so the selected image is evaluated again.
        /// </summary>
        private async void OnMinScoreValueChanged(object param)
        {
            await Task.Delay(300);
            await Application.Current.Dispatcher.InvokeAsync(() => Evaluate(true));
        }

        /// <summary>
        /// Acts only on Enter, and marks the key handled even when the value is rejected. The text
        /// is parsed with the current culture. Values from 0 to 1 inclusive go to the ClassModel
        /// bound to the TextBox; for example, "0.75" sets 0.75 and "1.2" is ignored.
        /// </summary>
        private void OnMinScorePreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;

            e.Handled = true;

            TextBox textBox = e.OriginalSource as TextBox;
            string text = textBox.Text;
            double value = 0;
            bool result = double.TryParse(text, out value);
            if (!result)
            {
                // 숫자인지 체크
            }
            else
            {
                if (value < 0 || value > 1)
                {
                    // 0 - 1 사이인지 체크
                    return;
                }

                ClassModel classItem = textBox.DataContext as ClassModel;
                classItem.MinScore = value;
            }
        }


        

        /// <summary>
        /// Does nothing without a model, an image, a class, a labeled (non-unlabeled) class, and a
        /// live evaluator. Unless forced, it reuses an earlier result when the image is tested and
        /// its stored MinScore equals the class's current MinScore. Otherwise it asks the evaluator
        /// for the single image, and results arrive in _visualLabeler_EvaluateCompleted.
        /// </summary>
        private void Evaluate(bool forceUpdate = false)
        {
            if (SelectedModel == null || SelectedImage == null || SelectedImage.SelectedClass == null || SelectedImage.SelectedClass.ClassType == ClassType.Unlabeled || _visualLabeler == null)
            {
                return;
            }

            if (!forceUpdate && SelectedImage.IsTested && SelectedImage.MinScore == SelectedImage.SelectedClass.MinScore)
            {
                UpdateSelectImage();
            }
            else _visualLabeler.Evaluate(SelectedImage, 1);
        }
        /// <summary>
        /// A new CollectionViewSource is created each time so the setter raises PropertyChanged.
        /// With no image selected the list shows nothing.
        /// </summary>
        private void UpdateUserLabelList()
        {
            if (SelectedImage == null)
            {
                PredictedLabelListSource = new CollectionViewSource();
            }
            else
            {
                PredictedLabelListSource = new CollectionViewSource();
                PredictedLabelListSource.Source = SelectedImage.DetectedLabels;
            }
        }

        /// <summary>
        /// Builds the evaluator for SelectedModel. The preparation and construction run on a worker
        /// thread through Task.Run.
        /// </summary>
        private async Task CreateEvalutorAsync()
        {
            if (SelectedModel == null)
            {
                return;
            }

            await Task.Run(() =>
            {
                // ToList takes snapshots, so the worker thread works on fixed lists even if the
                // bound lists change later.
                List<ImageModel> imageList = ImageList.ToList();
                List<ClassModel> classList = ClassInfo.ClassList.ToList();
                // Falls back to GPU id 0 when the model has no recorded device.
                ulong gpuId = SelectedModel.TrainParameter.SelectedGpuDevice != null ? SelectedModel.TrainParameter.SelectedGpuDevice.DeviceId : 0;

                // Both paths are built under ProjectPath\ProjectName\Model, and the base model
                // sits in a subfolder named after the model. For model M1 this gives ...\Model\M1.
                TrainerDataModel dataForEval = new TrainerDataModel
                {

                    InputDataType = InputDataType.SINGLE,
                    ImageCount = 1,
                    TrainInfo = SelectedModel,
                    ImageList = imageList,
                    ClassList = classList,
                    ClassCount = classList.Count,
                    GpuId = gpuId,
                    ModelSavePath = ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model",
                    BaseModelPath = ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model" + "\\" + SelectedModel.ModelName,
    
                    NetWorkData = _networkData
                                 
                    
                };


                // Detaches the completion handler before disposing an older evaluator, so that
                // evaluator no longer calls back into this view model.
                if (_visualLabeler != null)
                {
                    _visualLabeler.EvaluateCompleted-= _visualLabeler_EvaluateCompleted;
                    _visualLabeler.Dispose();
                }

                _visualLabeler = new VisualLabelerTrainerWrapper(dataForEval, CurrentCulture);

                // When creation fails, _visualLabeler stays null. Evaluate then returns
                // immediately and image selection falls back to plain drawing.
                if (!_visualLabeler.IsCreated)
                {
                    Console.Write("트레이너 객체 생성 실패");
                    _visualLabeler = null;
                }
                else _visualLabeler.EvaluateCompleted += _visualLabeler_EvaluateCompleted;
            });
        }

        /// <summary>
        /// Looks up the result for the currently selected image by its first file name in
        /// SelectedModel.EvalResultsOfTest, and does nothing when there is no match. The stored
        /// MinScore is the value Evaluate later compares against the class score. The heatmap is
        /// switched on before redrawing.
        /// </summary>
        private void _visualLabeler_EvaluateCompleted(object sender, EventArgs e)
        {
            if (SelectedImage == null || SelectedModel.EvalResultsOfTest == null) return;
            EvalResultModel result =
                SelectedModel.EvalResultsOfTest.FirstOrDefault(
                    i => i.imageName.Equals(SelectedImage.ImageFiles[0].FileName));
            if (result == null) return;
            SelectedImage.IsTested = true;
            SelectedImage.MaxScore = result.MaxScore;
            SelectedImage.MinScore = result.MinScore;
            SelectedImage.DetectedLabels = result.PredictedLabelList;
            SelectedImage.VisualHeatmapPaths = result.HeatmapPaths;
            Drawing.HeatmapOnOff = true;
            UpdateSelectImage();
        }

        /// <summary>
        /// Requires a selected image. It rebinds the predicted-label list, refreshes summary counts
        /// and redraws.
        /// </summary>
        private void UpdateSelectImage()
        {
            PredictedLabelListSource = new CollectionViewSource();
            PredictedLabelListSource.Source = SelectedImage.DetectedLabels;
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            DrawingImage();
        }

        /// <summary>
        /// Clones each class and resets MinScore to 0.5 and all image counts to 0. It then appends
        /// a white "unlabeled" class numbered one past the rest, so three classes give the
        /// unlabeled class Num 4.
        /// </summary>
        private ObservableCollection<ClassModel> CopyClassList(IList<ClassModel> list)
        {
            List<ClassModel> classList = new List<ClassModel>();
            foreach (ClassModel classModel in list)
            {
                ClassModel copiedClassModel = CloneService.CloneClass(classModel);
                copiedClassModel.MinScore = 0.5;
                copiedClassModel.TrainImageCount = 0;
                copiedClassModel.ValidationImageCount = 0;
                copiedClassModel.TestImageCount = 0;
                classList.Add(copiedClassModel);
            }

            classList.Add(new ClassModel
            {
                Num = classList.Count + 1,
                PrimaryKey = Guid.NewGuid(),
                Name = "unlabeled",
                ClassType = ClassType.Unlabeled,
                Color = "#FFFFFF"
            });

            return new ObservableCollection<ClassModel>(classList);
        }


        /// <summary>
        /// The parameter must be a ClassModel. It is assigned to every selected row of the image
        /// grid, so the grid must already be captured. The class is then handed to Drawing for
        /// labeling, stored as ClassInfo.SelectedClass, and per-class counts are refreshed.
        /// </summary>
        private void OnClassSelectionChangedCommand(object param)
        {
            if (param == null)
            {
                return;
            }

            ClassModel selectedClass = param as ClassModel;

            Console.WriteLine("Name is " + selectedClass.Name + ". Color is " + selectedClass.Color);

            if (_imageDataGrid.SelectedItems.Count > 0)
            {
                foreach (ImageModel item in _imageDataGrid.SelectedItems)
                {
                    item.SelectedClass = selectedClass;
                }
            }

            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            Drawing.SetClass(selectedClass, ProjectInfo, ClassInfo.ClassList);

            ClassInfo.SelectedClass = selectedClass;

            _dataService.UpdateClassCount(ImageList, ClassInfo);
        }

        /// <summary>
        /// Used by the F-key shortcuts. It ignores its parameter and applies the class already
        /// stored in ClassInfo.SelectedClass to the selected rows. Unlike the command version, it
        /// does not pass the class to Drawing.
        /// </summary>
        private void OnClassSelectionChanged(object param)
        {
            ClassModel selectedClassModel = ClassInfo.SelectedClass;
            if (_imageDataGrid.SelectedItems.Count > 0)
            {
                foreach (ImageModel item in _imageDataGrid.SelectedItems)
                {
                    item.SelectedClass = selectedClassModel;
                }
            }

            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);

            ClassInfo.SelectedClass = selectedClassModel;

            _dataService.UpdateClassCount(ImageList, ClassInfo);
        }

        /// <summary>
        /// Label 리스트 활성화 준
        /// </summary>
        /// <param name="datagrid"></param>
        private void OnUserLabelDataGridLoadedCommand(object datagrid)
        {
            // Only the first non-null grid is kept. Later Loaded events are ignored, so that grid
            // stays in use for the screen's lifetime.
            if (datagrid == null ||
                string.IsNullOrEmpty(datagrid.ToString()) ||
                _userLabelDataGrid != null)
            {
                return;
            }

            _userLabelDataGrid = datagrid as DataGrid;
        }

        /// <summary>
        /// Runs only when the drawing has a current label. The grid selection is copied into a
        /// typed list, and an empty selection changes nothing.
        /// </summary>
        private void OnUserLabelSelectionChangedCommand()
        {
            if (!Drawing.IsExistedCurrentLabel())
            {
                return;
            }

            System.Collections.IList selectedItems = _userLabelDataGrid.SelectedItems;
            List<LabelModel> selectedList = new List<LabelModel>();

            foreach (LabelModel item in selectedItems)
            {
                selectedList.Add(item);
            }

            if (selectedList.Count == 0)
            {
                return;
            }

            Drawing.SelectLabels(selectedList);
        }

        /// <summary>
        /// Follows the same steps as the user-label handler, reading the selection of the grid
        /// stored in _userLabelDataGrid. The parameter is not used.
        /// </summary>
        private void OnPredictedLabelSelectionChanged(object param)
        {
            if (!Drawing.IsExistedCurrentLabel())
            {
                return;
            }

            System.Collections.IList selectedItems = _userLabelDataGrid.SelectedItems;
            List<LabelModel> selectedList = new List<LabelModel>();

            foreach (LabelModel item in selectedItems)
            {
                selectedList.Add(item);
            }

            if (selectedList.Count == 0)
            {
                return;
            }

            Drawing.SelectLabels(selectedList);
        }
        
        /// <summary>
        /// Marking the event handled keeps the menu from opening when the image grid is missing or
        /// has no selected rows.
        /// </summary>
        private void OnContextMenuPreviewCommand(RoutedEventArgs e)
        {
            if (_imageDataGrid == null || _imageDataGrid.SelectedItems.Count <= 0)
            {
                e.Handled = true;
            }
            else
            {
                DataGridContextVisible = true;
                e.Handled = false;
            }
        }

        /// <summary>
        /// Only the ClearLabel order performs an action. Summary and per-class counts are refreshed
        /// after any order.
        /// </summary>
        private void OnImageContextMenuCommand(object menu)
        {
            if (menu == null || string.IsNullOrEmpty(menu.ToString()))
            {
                return;
            }

            ContextMenuModel contextMenu = (ContextMenuModel)menu;
            List<ImageModel> selectedItems = _imageDataGrid.SelectedItems.Cast<ImageModel>().ToList();
            switch (contextMenu.Order)
            {
                case MenuOrder.ClearLabel:
                    _dataService.ClearLabel(selectedItems);
                    break;
            }

            selectedItems.Clear();
            selectedItems = null;

            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            _dataService.UpdateClassCount(ImageList, ClassInfo);
        }

        /// <summary>
        /// Does nothing when there are no images, no view, or the filter hides every image.
        /// </summary>
        private void OnSelectAllCommand()
        {
            if (ImageList == null || ImageList.Count == 0 || CurrentImages == null || CurrentImages.View.IsEmpty)
            {
                return;
            }

            if (_imageDataGrid != null)
            {
                _imageDataGrid.SelectAll();
            }
        }

        #region Image_Methods

        /// <summary>
        /// Each item comes from CloneService.CloneImage, in the same order as the input.
        /// </summary>
        private List<ImageModel> CopyImageList(IList<ImageModel> imageList)
        {
            List<ImageModel> tempList = new List<ImageModel>();
            foreach (ImageModel imageModel in imageList)
            {
                ImageModel copiedImageModel = CloneService.CloneImage(imageModel);
                tempList.Add(copiedImageModel);
            }
            return tempList;
        }

        /// <summary>
        /// Asks for confirmation with the number of selected rows. On confirmation, each removed
        /// image's file paths are recorded through WriteTempFile with a "del" prefix. Renumbering
        /// and the summary refresh run whether or not the user confirmed.
        /// </summary>
        private void OnRemoveImageCommand()
        {
            if (_imageDataGrid == null || _imageDataGrid.SelectedItems.Count == 0)
            {
                return;
            }

            List<ImageModel> forDeleteItems = _imageDataGrid.SelectedItems.Cast<ImageModel>().ToList();

            bool? result = DialogHelper.Instance.ShowOkCancelDialog(DialogNum.DeleteImage, forDeleteItems.Count.ToString());
            if (result == true)
            {
                forDeleteItems.ForEach(element =>
                {
                    ImageList.Remove(element);

                    foreach (ImagePathModel unit in element.ImageFiles)
                    {
                        _projectMananger.WriteTempFile(ProjectInfo, "del" + unit.FilePath);
                    }
                });
            }

            UpdateImageListNum();
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
        }

        /// <summary>
        /// Shows progress, then hands the chosen files to ImageCopyUnitFunction on a task. A
        /// cancelled or empty pick shows nothing.
        /// </summary>
        private async void OnAddImageCommand()
        {
            List<string> files = DialogHelper.Instance.LoadImageFiles();

            if (files != null && files.Count > 0)
            {
                ShowProcess(CHECK_FILE_MESSAGE);
                await Task.Factory.StartNew(() => ImageCopyUnitFunction(files));
            }
        }

        /// <summary>
        /// Same import path as OnAddImageCommand, using files gathered from chosen folders.
        /// </summary>
        private async void OnAddImageFromFolderCommand()
        {
            List<string> files = DialogHelper.Instance.LoadImageFilesFromFolders();
            if (files != null && files.Count > 0)
            {
                ShowProcess(CHECK_FILE_MESSAGE);
                await Task.Factory.StartNew(() => ImageCopyUnitFunction(files));
            }
        }

        /// <summary>
        /// Keeps the first grid passed in; later Loaded events are ignored.
        /// </summary>
        private void OnImageDataGridLoadedCommand(object imageDataGrid)
        {
            if (imageDataGrid == null ||
                _imageDataGrid != null)
            {
                return;
            }

            _imageDataGrid = imageDataGrid as DataGrid;
        }

        /// <summary>
        /// Progress is shown before the dropped data is checked. DropImage hides it again on early
        /// exits.
        /// </summary>
        private void OnDropImageCommand(object obj)
        {
            ShowProcess(CHECK_FILE_MESSAGE);
            DropImage(obj as DragEventArgs);
        }

        /// <summary>
        /// Switches the dialog area to the run view and shows the progress message. HideProcess
        /// reverses these steps.
        /// </summary>
        private void ShowProcess(string message)
        {
            VisibleManager.Instance.SetDialog(DialogVisible, Dialog.Run);
            RunStatus.ProcessMessage = message;
            RunStatus.Show();
            IsDialogVisible = true;
        }

        private void HideProcess()
        {
            RunStatus.Hide();
            DialogVisible.IsProcessVisible = false;
            IsDialogVisible = false;
        }

        /// <summary>
        /// Modifies the passed list in place. Folders are moved to a separate list and their
        /// contained files are appended later. Entries with unsupported extensions are dropped. It
        /// returns null, after a warning, when attributes cannot be read or when two files share a
        /// name.
        /// </summary>
        private List<string> CheckImageFiles(List<string> files)
        {
            List<string> folderList = new List<string>();
            bool isException = false;
            // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
            for (int idx = files.Count - 1; 0 <= idx; idx--)
            {
                string file = files[idx];
                try
                {
                    bool isFolder = File.GetAttributes(file).HasFlag(FileAttributes.Directory);
                    if (isFolder)
                    {
                        files.RemoveAt(idx);
                        folderList.Add(file);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("DropImage Exception Folder Check __ Message is " + e.Message, e);
                    isException = true;
                    break;
                }
            }

            // One unreadable entry rejects the whole batch. The warning and the progress reset run
            // on the UI thread because this method runs on a worker.
            if (isException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DialogHelper.Instance.ShowWarning(525);

                    RunStatus.Hide();
                    DialogVisible.IsProcessVisible = false;
                    IsDialogVisible = false;
                });
                return null;
            }

            // Invalid files are removed by value, and their count seeds invalidCount for the
            // folder scan below.
            List<string> invalidItems = _imageService.CheckExtensionsAll(files);
            int invalidCount = invalidItems.Count;

            invalidItems.ForEach(element =>
            {
                files.Remove(files.FirstOrDefault(item => item == element));
            });

            // Folder 내부에 파일 경로 불러오기
            foreach (var folder in folderList)
            {
                _imageService.GetAllFilesFromSubFolder(folder, files, ref invalidCount);
            }

            // Compares names without folders, so a\x.png and b\x.png count as duplicates and the
            // whole import is rejected.
            if (files.Count() != files.DistinctBy(f => Path.GetFileName(f)).Count())
            {
                Application.Current.Dispatcher.Invoke(() =>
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
        /// Ignores drops that carry no file list. Paths are sorted alphabetically before the
        /// import, and a failure reading the drop data hides the progress and stops.
        /// </summary>
        private async void DropImage(DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                HideProcess();
                return;
            }

            List<string> files = null;
            try
            {
                files = new List<string>(((string[])e.Data.GetData(DataFormats.FileDrop)).OrderBy(file => file));
            }
            catch (Exception ex)
            {
                Logger.Error("DropImage Exception File Check __ Message is " + ex.Message, null);
                HideProcess();
                return;
            }

            await Task.Factory.StartNew(() => ImageCopyUnitFunction(files));
        }

        /// <summary>
        /// All filtering of CurrentImages is delegated to the image service.
        /// </summary>
        private void CurrentImages_Filter(object sender, FilterEventArgs e)
        {
            _imageService.OnFiltering(sender, e);
        }

        /// <summary>
        /// Draws the image without evaluating when there is no evaluator, when the image has no
        /// class, or when its class is the unlabeled one; in these cases old predictions are
        /// cleared. With an evaluator and no selection, only SelectedLabel is cleared. Otherwise
        /// Evaluate runs and may reuse a cached result.
        /// </summary>
        private void OnImageSelectChangedCommand()
        {
            bool drawOnly;
            if (_visualLabeler != null && (SelectedImage == null || SelectedImage.SelectedClass != null))
            {
                drawOnly = SelectedImage != null && SelectedImage.SelectedClass != null && SelectedImage.SelectedClass.ClassType == ClassType.Unlabeled;
            }
            else
            {
                drawOnly = true;
            }

            if (drawOnly)
            {
                if (SelectedImage != null)
                {
                    SelectedImage.DetectedLabels = new ObservableCollection<LabelModel>();
                    UpdateUserLabelList();
                }
                DrawingImage();
            }
            else if (SelectedImage == null)
            {
                SelectedLabel = null;
            }
            else
            {
                Evaluate(false);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It validates the paths, sets the progress total, groups the
        /// paths into image sets according to the project's input type, warns about rejected files,
        /// then continues in GetData.
        /// </summary>
        private async void ImageCopyUnitFunction(List<string> files)
        {
            files = CheckImageFiles(files);

            if (files == null)
            {
                return;
            }

            // 진행률을 알기위한 그룹화 진행 겸 파일 처리 검사
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Integer division by the group size: ten files with three images per group give a
                // total of 3.
                RunStatus.TotalCount = files.Count / ProjectInfo.ImageCountByGroup;
            });

            List<List<ImagePathModel>> tempResult = new List<List<ImagePathModel>>();
            int invalidCount = 0;

            // Single-input projects make one group per path. Only the multi-image path reports
            // files it could not group, through invalidCount.
            if (ProjectInfo.InputType == ImageInputType.Single)
            {
                List<ImagePathModel> modelList = _imageService.GetPathModelsFromString(files, 0);
                tempResult = _imageService.GetSingleImagePathData(modelList);
            }
            else
            {
                tempResult = _imageService.MultiImageCheckAndReturn(files, ProjectInfo.ImageCountByGroup, out invalidCount);
            }

            if (invalidCount > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DialogHelper.Instance.ShowWarning(312, files.Count.ToString(), invalidCount.ToString());
                });
            }

            await Task.Factory.StartNew(() => GetData(tempResult));
        }

        /// <summary>
        /// Copies grouped files into the project's Image folder and turns the groups into new
        /// ImageModels. Groups whose names clash with existing images are either overwritten in
        /// place or dropped, depending on the user's answer. Every UI-bound change goes through the
        /// dispatcher, and any exception hides the progress.
        /// </summary>
        private async void GetData(List<List<ImagePathModel>> imageList)
        {
            try
            {
            string newPath = ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\" + "Image";

            // Empty entries are only counted and logged here. Groups with a missing first entry
            // are skipped later when models are built.
            int nullCnt = 0;
            foreach (List<ImagePathModel> data in imageList)
            {
                foreach (ImagePathModel model in data)
                {
                    if (model == null)
                    {
                        nullCnt++;
                    }
                }
            }

            Console.WriteLine(string.Format("Null Data Count is {0}", nullCnt));

            List<ImageModel> currentData = new List<ImageModel>();
            if (ImageList != null && ImageList.Count > 0)
            {
                currentData = ImageList.ToList();
                // Names are compared without extension, so cell.png in the import matches an
                // existing cell.bmp.
                if (currentData.Any(data => data.ImageFiles.Any(element => imageList.Any(item => item.Any(unit => Path.GetFileNameWithoutExtension(unit.FileName) == Path.GetFileNameWithoutExtension(element.FileName))))))
                {
                    // Dialog 시작 부
                    bool? result = null;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        result = DialogHelper.Instance.ShowOkCancelDialog(DialogNum.ExistCheckOverWrite);
                    });

                    // Overwrite branch: each clashing group replaces the files and metadata of the
                    // first existing image it matches.
                    if (result == true)
                    {
                        RunStatus.ProcessMessage = "Data Overwriting....";
                        foreach (List<ImagePathModel> model in imageList)
                        {
                            if (currentData.Any(element => element.ImageFiles.Any(item => model.Any(temp => Path.GetFileNameWithoutExtension(temp.FileName) == Path.GetFileNameWithoutExtension(item.FileName))))
                            )
                            {
                                ImageModel tempData =
                                    currentData.First(
                                        element => element.ImageFiles.Any(item => model.Any(temp => Path.GetFileNameWithoutExtension(temp.FileName) == Path.GetFileNameWithoutExtension(item.FileName)))
                                        );

                                // Only the group's first file is read, and it supplies channel,
                                // bit depth and size for the updated image.
                                Mat mat = OpenCVHelper.ImReadW(model[0].OriginPath, ImreadModes.Unchanged);

                                // File 덮어쓰기 작업 ===> 같은 이름의 파일은 덮어씀
                                for (int i = 0; i < model.Count; i++)
                                {
                                    // Unlike the normal copy below, this copy overwrites a
                                    // destination file that already exists.
                                    string filePath = newPath + "\\" + Path.GetFileName(model[i].OriginPath);
                                    FileInfo info = new FileInfo(filePath);
                                    File.Copy(model[i].OriginPath, filePath, true);

                                    model[i].FilePath = filePath;
                                }

                                // 이미지 기본 설정
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // The existing image keeps its place in the list and its Num,
                                    // but loses its class, labels, memo and its tested and trained
                                    // flags.
                                    tempData.ImageFiles = new ObservableCollection<ImagePathModel>(model);
                                    tempData.IsTested = false;
                                    tempData.IsTrained = false;

                                    tempData.ImageMemo = "";

                                    tempData.SelectedClass = null;
                                    tempData.DetectedClass = null;
                                    tempData.UserLabels?.Clear();
                                    tempData.DetectedLabels?.Clear();

                                    tempData.ImageChannel = _imageService.GetCh(mat);
                                    tempData.ImageBit = _imageService.GetBit(mat);
                                    tempData.ImageWidth = mat?.Width ?? 0;
                                    tempData.ImageHeight = mat?.Height ?? 0;

                                    tempData.ROI = new AreaModel(0, 0, mat?.Width ?? 0, mat?.Height ?? 0);
                                    tempData.CROP = new AreaModel(0, 0, mat?.Width ?? 0, mat?.Height ?? 0);

                                    // FirstName comes from the group member with OrderInGroup 0.
                                    tempData.FirstName = Path.GetFileName(model.FirstOrDefault(item => item.OrderInGroup == 0).FileName);
                                });
                                mat?.Dispose();
                            }
                        }

                        // Overwritten groups are removed from the import so they are not added a
                        // second time as new images.
                        List<List<ImagePathModel>> removedDatas = new List<List<ImagePathModel>>();
                        foreach (List<ImagePathModel> unit in imageList)
                        {
                            if (currentData.Any(element => element.ImageFiles.Any(item => unit.Any(temp => Path.GetFileNameWithoutExtension(temp.FileName) == Path.GetFileNameWithoutExtension(item.FileName)))))
                            {
                                removedDatas.Add(unit);
                            }
                        }

                        removedDatas.ForEach(element => imageList.Remove(element));
                        removedDatas.Clear();
                        removedDatas = null;
                    }
                    else if (result == false)
                    {
                        // Cancel branch: the existing images stay unchanged and every clashing
                        // incoming group is dropped.
                        RunStatus.ProcessMessage = "Data Cleansing....";
                        // Dialog 취소 부
                        List<List<ImagePathModel>> removedDatas = new List<List<ImagePathModel>>();
                        foreach (List<ImagePathModel> model in imageList)
                        {
                            if (currentData.Any(
                                element =>
                                    element.ImageFiles.Any(
                                        item =>
                                            model.Any(
                                                temp =>
                                                    Path.GetFileNameWithoutExtension(temp.FileName) ==
                                                    Path.GetFileNameWithoutExtension(item.FileName)))))
                            {
                                removedDatas.Add(model);
                            }
                        }

                        removedDatas.ForEach(element => imageList.Remove(element));
                        removedDatas.Clear();
                        removedDatas = null;
                    }
                }
            }

            // Limits the parallel copy to four groups at a time.
            ParallelOptions options = new ParallelOptions
            {
                MaxDegreeOfParallelism = 4
            };

            Application.Current.Dispatcher.Invoke(() =>
            {
                RunStatus.ProcessMessage = "Copy Image Files....";
            });

            // More than 200 groups are copied in parallel; for example, 201 groups go parallel and
            // 200 are copied one after another. Both paths bump CopiedCount once per group.
            if (imageList.Count > 200)
            {
                await Task.Factory.StartNew(
                    () =>
                    {
                        Parallel.ForEach(imageList, options, (data, state) =>
                        {
                            {
                                try
                                {
                                    // Break tells Parallel.ForEach not to start groups that come
                                    // after this one.
                                    if (_processRunStop)
                                    {
                                        state.Break();
                                    }
                                    for (int i = 0; i <= data.Count - 1; i++)
                                    {
                                        string filePath = newPath + "\\" + Path.GetFileName(data[i].OriginPath);
                                        FileInfo info = new FileInfo(filePath);
                                        // Destination files that already exist are kept rather
                                        // than replaced, and FilePath points to the destination
                                        // either way.
                                        if (!info.Exists)
                                        {
                                            File.Copy(data[i].OriginPath, filePath);
                                        }
                                        data[i].FilePath = filePath;
                                    }

                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        RunStatus.CopiedCount++;
                                    });
                                }
                                catch (OperationCanceledException e)
                                {
                                    Console.WriteLine(e.Message);
                                }
                            }
                        });
                    });
            }
            else
            {
                await Task.Factory.StartNew(
                    () =>
                    {
                        foreach (List<ImagePathModel> data in imageList)
                        {
                            for (int i = 0; i <= data.Count - 1; i++)
                            {
                                string filePath = newPath + "\\" + Path.GetFileName(data[i].OriginPath);
                                FileInfo info = new FileInfo(filePath);
                                if (!info.Exists)
                                {
                                    File.Copy(data[i].OriginPath, filePath);

                                }
                                data[i].FilePath = filePath;
                            }

                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                RunStatus.CopiedCount++;
                            });
                        }
                    });
                }


            // A stopped copy hides progress, resets the counter and the flag, and adds no images.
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

            Application.Current.Dispatcher.Invoke(() =>
            {
                RunStatus.ProcessMessage = "Data Writing....";
                RunStatus.CopiedCount = 0;
                RunStatus.TotalCount = imageList.Count;
            });

            int cnt = 0;
            List<ImageModel> updatedList = new List<ImageModel>();
            Console.WriteLine(string.Format("총 데이터 개수 : {0}", imageList.Count));
            // Numbering continues from the current count, so ten existing images give the new ones
            // Num 11, 12 and so on.
            int num = ImageList.Count;
            imageList.ForEach(element =>
            {
                // A group is turned into an image only when its first entry exists and has a
                // copied FilePath. Other groups are counted as lost.
                if (element != null && element[0] != null && !string.IsNullOrEmpty(element[0].FilePath))
                {
                    using (Mat mat = OpenCVHelper.ImReadW(element[0].FilePath, ImreadModes.Unchanged))
                    {
                        // Each new image starts with empty masks and labels, and with ROI and CROP
                        // covering the whole image.
                        updatedList.Add(new ImageModel
                        {
                            Num = ++num,

                            ImageWidth = mat?.Width ?? 0,
                            ImageHeight = mat?.Height ?? 0,

                            ROI = new AreaModel(0, 0, mat?.Width ?? 0, mat?.Height ?? 0),
                            CROP = new AreaModel(0, 0, mat?.Width ?? 0, mat?.Height ?? 0),

                            ImageChannel = _imageService.GetCh(mat),
                            ImageBit = _imageService.GetBit(mat),

                            Masks = new ObservableCollection<LabelModel>(),
                            UserLabels = new ObservableCollection<LabelModel>(),
                            DetectedLabels = new ObservableCollection<LabelModel>(),

                            ImageFiles = new ObservableCollection<ImagePathModel>(element),
                            FirstName = Path.GetFileName(element.FirstOrDefault(item => item.OrderInGroup == 0).FileName)
                        });

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            RunStatus.CopiedCount++;
                        });
                    }
                }
                else
                {
                    Console.WriteLine(string.Format("손실된 데이터 개수 : {0}", ++cnt));
                }
            });

            // Logs the count difference when some groups produced no image.
            if (imageList.Count != updatedList.Count)
            {
                Console.WriteLine(string.Format("데이터 손실 {0}", (updatedList.Count - imageList.Count)));
            }

            // Existing images, including any overwritten in place, come first and new images
            // follow. If ImageList was empty, currentData started empty.
            currentData.AddRange(updatedList);

            // The list swap and the rebinding of Source happen on the UI thread because the view
            // observes them.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ImageList = new List<ImageModel>(currentData);
                CurrentImages.Source = ImageList;

                RunStatus.Hide();
                IsDialogVisible = false;

                _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
            });
            }
            catch (Exception ex)
            {
                // Any failure in the import is logged, and the progress display is reset on the UI
                // thread.
                Logger.Error("GetData Exception __ Message is " + ex.Message, ex);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RunStatus.CopiedCount = 0;
                    HideProcess();
                });
            }
        }

        /// <summary>
        /// Renumbers images from 1 in list order, so removals leave no gaps.
        /// </summary>
        private void UpdateImageListNum()
        {
            int num = 1;
            foreach (ImageModel image in ImageList)
            {
                image.Num = num++;
            }
        }

        /// <summary>
        /// Hands the selected image and classes to the drawing, updates the selected-row count, and
        /// shows the heatmap. It reads _imageDataGrid, so the grid must have loaded first.
        /// </summary>
        private void DrawingImage()
        {
            Drawing.SetImage(SelectedImage, ProjectInfo, ClassInfo.ClassList);
            DataInfo.Selected = _imageDataGrid.SelectedItems.Count;
            Drawing.ShowHeatMap();
        }

        #endregion Image_Methods
        #region CustomFilter

        /// <summary>
        /// Wires the search-row commands.
        /// </summary>
        private void InitFilterCommand()
        {
            ChangedSearchTypeCommand = new RelayCommand<object>(OnChangeSearchTypeCommand);
            SearchCommand = new RelayCommand<object>(OnSearchCommand);
            AddSearchItemCommand = new RelayCommand<object>(OnAddSearchItemCommand);
            RemoveSearchItemCommand = new RelayCommand<object>(OnRemoveSearchItemCommand);
        }

        /// <summary>
        /// At most six search rows can exist; further adds are ignored.
        /// </summary>
        private void OnAddSearchItemCommand(object param)
        {
            if (SearchFilterCollection.Count < 6)
            {
                SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.FILE_NAME, string.Empty, FilterOperatorTypes.AND));
            }
        }

        /// <summary>
        /// At least one search row always remains: removing the last row adds a fresh file-name
        /// row, and the filter is refreshed after every removal.
        /// </summary>
        private void OnRemoveSearchItemCommand(object param)
        {
            SearchFilterModel data = (param as SearchFilterModel);

            SearchFilterCollection.Remove(data);

            if (SearchFilterCollection.Count <= 0)
            {
                SearchFilterCollection.Add(new SearchFilterModel(SearchFilterTypes.FILE_NAME, string.Empty, FilterOperatorTypes.AND));
            }

            OnRefreshFilter();
        }

        /// <summary>
        /// A non-null parameter must be a bool, and only true refreshes the filter.
        /// </summary>
        private void OnSearchCommand(object param)
        {
            bool isSubmit = false;

            if (param != null)
            {
                isSubmit = (bool)param;
            }

            if (isSubmit == false)
            {
                return;
            }
            OnRefreshFilter();
        }

        /// <summary>
        /// Refreshes the filter through the image service, then recomputes the summary counts.
        /// </summary>
        private void OnRefreshFilter()
        {
            _imageService.RefreshSearchFilter();
            _dataService.UpdateDataInfo(DataInfo, ImageList, CurrentImages);
        }

        /// <summary>
        /// For the listed filter types, the search text stays enabled. Focus is cleared on every
        /// row and given to this row after 100 ms. Any other type clears and disables the text. The
        /// filter is refreshed in both cases.
        /// </summary>
        private void OnChangeSearchTypeCommand(object param)
        {
            SearchFilterModel selectedFilter = param as SearchFilterModel;

            if (selectedFilter.FilterType != SearchFilterTypes.FILE_NAME &&
                selectedFilter.FilterType != SearchFilterTypes.TESTED &&
                selectedFilter.FilterType != SearchFilterTypes.TRAINED &&
                selectedFilter.FilterType != SearchFilterTypes.LABELED_NUM &&
                selectedFilter.FilterType != SearchFilterTypes.IMAGE_WIDTH &&
                selectedFilter.FilterType != SearchFilterTypes.IMAGE_HEIGHT &&
                selectedFilter.FilterType != SearchFilterTypes.LABELED_CLASS &&
                selectedFilter.FilterType != SearchFilterTypes.DETECTED_CLASS)
            {
                selectedFilter.SearchText = string.Empty;
                selectedFilter.IsEnabledSearchText = false;
            }
            else
            {
                selectedFilter.IsEnabledSearchText = true;

                foreach (SearchFilterModel search in SearchFilterCollection)
                {
                    search.IsFocused = false;
                }

                Task.Delay(100).ContinueWith(task => selectedFilter.IsFocused = true);
            }

            OnRefreshFilter();
        }

        /// <summary>
        /// Unlike OnRefreshFilter, this also refreshes the view itself.
        /// </summary>
        private void OnFilterRefreshCommand()
        {
            if (CurrentImages == null)
            {
                return;
            }

            OnRefreshFilter();
            CurrentImages.View.Refresh();
        }

        #endregion

        #region ICommandExtends 
        /// <summary>
        /// Acts only when Closed has a subscriber. It records the dialog result, disposes the
        /// evaluator, clears the model selection and raises Closed.
        /// </summary>
        public void OnClosed(object sender, bool? dialogResult, EventArgs e)
        {
            if (Closed != null)
            {
                DialogResult = dialogResult;

                if (_visualLabeler != null)
                {
                    _visualLabeler.Dispose();
                    _visualLabeler = null;
                }

                SelectedModel = null;
                Closed(sender, e);
            }
        }

        /// <summary>
        /// F1 to F10 select classes 1 to 10 in ClassList order and apply the chosen class to the
        /// selected rows.
        /// </summary>
        public void OnPreviewKeyDown(KeyEventArgs e)
        {
            if(e.Key == Key.F1 || e.Key == Key.F2 || e.Key == Key.F3 ||
                e.Key == Key.F4 || e.Key == Key.F5 || e.Key == Key.F6 ||
                e.Key == Key.F7 || e.Key == Key.F8 || e.Key == Key.F9 ||
                e.Key == Key.System && e.SystemKey == Key.F10)
            {
                // F1 to F9 have consecutive Key values, so F3 gives index 2, the third class.
                int num = (int)e.Key - (int)Key.F1;

                // F10 arrives as Key.System with SystemKey F10, so its index is set to 9
                // separately.
                if (e.SystemKey == Key.F10)
                {
                    num = (int)Key.F10 - (int)Key.F1;
                }

                // Keys past the end of the list are ignored. With three classes, F4 (index 3) does
                // nothing.
                if (ClassInfo.ClassList.Count - 1 < num)
                    return;

                ClassInfo.SelectedClass = ClassInfo.ClassList[num];

                // Class Active

                OnClassSelectionChanged(null);
            }
        }
        #endregion
    }
}
