/*
 * Backs a WPF window for setting up training runs. The form edits one working TrainModel, and each
 * add turns a clone of it, with its own class list, into a row of the TrainReserveModel queue that
 * the caller passed in and reads back. The constructor picks which controls are shown from the
 * project type, the visual labeling flag and the group image count, fills the GPU list and takes
 * the validation ratio from any existing image split. Loading the view captures the window and the
 * queue's data grid, which start, cancel, remove and select all need afterwards. Start checks each
 * queued entry's GPU and closes the window with a true dialog result, while cancel closes it
 * without setting one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.OldData;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using CyteVel.CoreService;
using TalmeVo.Localization;
using Size = OpenCvSharp.Size;

namespace CyteVel.Views.OldViews.Trainers
{
    public class TrainWizardWindowViewModel : BaseViewModel
    {
        #region fields

        #region Commands

        public RelayCommand<CancelEventArgs> ClosingCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> LoadedViewCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> StartTrainCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> CancelCommand { get; private set; }
        public RelayCommand<object> SelectAllAugCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> AddTrainCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> RemoveTrainCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> SelectAllTrainCommand { get; private set; }
        public RelayCommand ChangeSegModelTypeCommand { get; private set; }
        public RelayCommand ChangeLearningTypeCommand { get; private set; }
        public RelayCommand<string> OpenAugLevelWindowCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> GetGPUCommand { get; private set; }


        #endregion

        #region models

        /// <summary>
        /// Working model the form edits. OnAddTrain queues what its Clone returns rather than this
        /// object, so the row is not the form's model itself. The constructor fills its GPU list
        /// and may set its network capacity index, model type, patch size index and validation
        /// ratio.
        /// </summary>
        private TrainModel _selectedTrainInfo;
        public TrainModel SelectedTrainInfo
        {
            get => _selectedTrainInfo;
            set
            {
                _selectedTrainInfo = value;
                RaisePropertyChanged(nameof(SelectedTrainInfo));
            }
        }

        /// <summary>
        /// Holds the very collection the caller passed to the constructor, so rows added or removed
        /// here show up in the caller's list until OnCancel swaps in a new collection.
        /// </summary>
        private ObservableCollection<TrainReserveModel> _trainReserveList;
        public ObservableCollection<TrainReserveModel> TrainReserveList
        {
            get => _trainReserveList;
            set
            {
                _trainReserveList = value;
                RaisePropertyChanged(nameof(TrainReserveList));
            }
        }

        private CollectionViewSource _trainListSource;
        public CollectionViewSource TrainListSource
        {
            get => _trainListSource;
            set
            {
                _trainListSource = value;
                RaisePropertyChanged(nameof(TrainListSource));
            }
        }

        private ObservableCollection<ClassModel> _classList;
        public ObservableCollection<ClassModel> ClassList
        {
            get => _classList;
            set
            {
                _classList = value;
                RaisePropertyChanged(nameof(ClassList));
            }
        }

        private CollectionViewSource _classListSource;
        public CollectionViewSource ClassListSource
        {
            get => _classListSource;
            set
            {
                _classListSource = value;
                RaisePropertyChanged(nameof(ClassListSource));
            }
        }

        private Visibility _patchSizeVisibility = Visibility.Visible;
        public Visibility PatchSizeVisibility
        {
            get => _patchSizeVisibility;
            set
            {
                _patchSizeVisibility = value;
                RaisePropertyChanged(nameof(PatchSizeVisibility));
            }
        }

        private Visibility _strideVisibility = Visibility.Visible;
        public Visibility StrideVisibility
        {
            get => _strideVisibility;
            set
            {
                _strideVisibility = value;
                RaisePropertyChanged(nameof(StrideVisibility));
            }
        }

        private Visibility _classificationParamVisibility = Visibility.Collapsed;
        public Visibility ClassificationParamVisibility
        {
            get => _classificationParamVisibility;
            set
            {
                _classificationParamVisibility = value;
                RaisePropertyChanged(nameof(ClassificationParamVisibility));
            }
        }

        private Visibility _detectionParamVisibility = Visibility.Collapsed;
        public Visibility DectectionParamVisibility
        {
            get => _detectionParamVisibility;
            set
            {
                _detectionParamVisibility = value;
                RaisePropertyChanged(nameof(DectectionParamVisibility));
            }
        }

        /// <summary>
        /// Made visible only for segmentation projects, in the constructor.
        /// </summary>
        private Visibility _segmentationParamVisibility = Visibility.Collapsed;
        public Visibility SegmentationParamVisibility
        {
            get => _segmentationParamVisibility;
            set
            {
                _segmentationParamVisibility = value;
                RaisePropertyChanged(nameof(SegmentationParamVisibility));
            }
        }

        /// <summary>
        /// True only when the image list has no validation images, so the user picks a ratio up to
        /// ValidationRatioMax. Otherwise the constructor sets this false and fills the ratio from
        /// the existing split.
        /// </summary>
        private bool _validationRatioEnabled = true;
        public bool ValidationRatioEnabled
        {
            get => _validationRatioEnabled;
            set
            {
                _validationRatioEnabled = value;
                RaisePropertyChanged(nameof(ValidationRatioEnabled));
            }
        }

        /// <summary>
        /// Upper bound for the validation ratio. It stays 50 when the user picks the ratio and is
        /// raised to 100 when the ratio comes from an existing split, which can pass 50 percent: 3
        /// validation and 1 train image give 75.
        /// </summary>
        private int _validationRatioMax = 50;
        public int ValidationRatioMax
        {
            get => _validationRatioMax;
            set
            {
                _validationRatioMax = value;
                RaisePropertyChanged(nameof(ValidationRatioMax));
            }
        }

        /// <summary>
        /// Set from the constructor's isVisualLabeler argument. When true, model selection, patch
        /// size and stride are hidden and the network capacity index is forced to 0.
        /// </summary>
        private bool _isVisualLabeling = false;

        public bool IsVisualLabeling
        {
            get => _isVisualLabeling;
            set
            {
                _isVisualLabeling = value;
                RaisePropertyChanged(nameof(IsVisualLabeling));
            }
        }

        private Visibility _modelSelectionVisibility = Visibility.Visible;
        public Visibility ModelSelectionVisibility
        {
            get => _modelSelectionVisibility;
            set
            {
                _modelSelectionVisibility = value;
                RaisePropertyChanged(nameof(ModelSelectionVisibility));
            }
        }

        /// <summary>
        /// Small, Large and ExtraLarge start visible and are narrowed only when a group holds more
        /// than one image. Segmentation then hides Small and ExtraLarge, and classification hides
        /// all three.
        /// </summary>
        private Visibility _smallVisibility = Visibility.Visible;
        public Visibility SmallVisibility
        {
            get => _smallVisibility;
            set
            {
                _smallVisibility = value;
                RaisePropertyChanged(nameof(SmallVisibility));
            }
        }

        private Visibility _largeVisibility = Visibility.Visible;
        public Visibility LargeVisibility
        {
            get => _largeVisibility;
            set
            {
                _largeVisibility = value;
                RaisePropertyChanged(nameof(LargeVisibility));
            }
        }

        private Visibility _extraLargeVisibility = Visibility.Visible;
        public Visibility ExtraLargeVisibility
        {
            get => _extraLargeVisibility;
            set
            {
                _extraLargeVisibility = value;
                RaisePropertyChanged(nameof(ExtraLargeVisibility));
            }
        }

        private Visibility _advancedVisibility = Visibility.Visible;
        public Visibility AdvancedVisibility
        {
            get => _advancedVisibility;
            set
            {
                _advancedVisibility = value;
                RaisePropertyChanged(nameof(AdvancedVisibility));
            }
        }

        private Visibility _occlusionVisibility = Visibility.Collapsed;
        public Visibility OcclusionVisibility
        {
            get => _occlusionVisibility;
            set
            {
                _occlusionVisibility = value;
                RaisePropertyChanged(nameof(OcclusionVisibility));
            }
        }

        private CollectionViewSource _modelListSource;
        public CollectionViewSource ModelListSource
        {
            get => _modelListSource;
            set
            {
                _modelListSource = value;
                RaisePropertyChanged(nameof(ModelListSource));
            }
        }

        /// <summary>
        /// Existing model that continuous learning builds on. OnAddTrain refuses to queue a
        /// continuous entry while this is null, and copies its summary fields into the entry.
        /// </summary>
        private TrainModel _selectedContinuousModel;
        public TrainModel SelectedContinuousModel
        {
            get => _selectedContinuousModel;
            set
            {
                _selectedContinuousModel = value;
                RaisePropertyChanged(nameof(SelectedContinuousModel));
            }
        }

        /// <summary>
        /// Segmentation patch size choices, rebuilt from the current ModelType by GetPatchSizeList
        /// in the constructor and whenever the model type changes.
        /// </summary>
        private List<string> _patchSizeList;
        public List<string> PatchSizeList
        {
            get => _patchSizeList;
            set
            {
                _patchSizeList = value;
                RaisePropertyChanged(nameof(PatchSizeList));
            }
        }

        #region service

        /// <summary>
        /// Created in the constructor. OnAddTrain uses it to turn the network capacity into the
        /// title shown in the queue.
        /// </summary>
        public TrainService TrainService { get; set; }

        #endregion

        public bool IsShowSizeCustomizeDialog { get; set; }

        #region parameter

        public float WidthHeightRatio { get; private set; }

        #endregion

        #endregion

        #endregion
        #region View, Datagrid

        public ProjectInfoModel ProjectInfo { get; set; }

        # region Fields for View

        /// <summary>
        /// Queue grid, found by name once the view loads. OnRemoveTrain and OnSelectAllTrain
        /// dereference it, so they throw if called before that.
        /// </summary>
        private DataGrid _trainReserveDataGrid = null;
        /// <summary>
        /// Toggle state for OnSelectAllAug. It follows the last press, not the actual flags, so
        /// after manual edits the next press may set everything even when all flags are already on.
        /// </summary>
        private bool _isCheckedAllAugmentation = false;
        /// <summary>
        /// Images handed to the augmentation level dialog. The constructor also counts their Train
        /// and Validation sets.
        /// </summary>
        private IList<ImageModel> _imageList;

        /// <summary>
        /// Set in OnLoadedView from the event's original source. Start, cancel and the level dialog
        /// owner cast it to MetroWindow.
        /// </summary>
        public FrameworkElement View { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Commands are wired first. Each incoming class then passes through
        /// CloneService.CloneClass, and the results fill a new ClassList rather than the caller's
        /// list.
        /// </summary>
        public TrainWizardWindowViewModel(ProjectInfoModel projectInfo, ObservableCollection<TrainReserveModel> trainReserveList, IList<ImageModel> imageList, IList<ClassModel> classList, bool isVisualLabeler = false)
        {
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            StartTrainCommand = new RelayCommand<RoutedEventArgs>(OnStartTrain);
            CancelCommand = new RelayCommand<RoutedEventArgs>(OnCancel);
            AddTrainCommand = new RelayCommand<RoutedEventArgs>(OnAddTrain);
            RemoveTrainCommand = new RelayCommand<RoutedEventArgs>(OnRemoveTrain);
            SelectAllTrainCommand = new RelayCommand<RoutedEventArgs>(OnSelectAllTrain);
            SelectAllAugCommand = new RelayCommand<object>(OnSelectAllAug);
            ChangeSegModelTypeCommand = new RelayCommand(OnChangeSegModelType);
            OpenAugLevelWindowCommand = new RelayCommand<string>(OnOpenAugLevelWindow);
            GetGPUCommand = new RelayCommand<RoutedEventArgs>(OnGetGPU);
            _imageList = imageList;
            ProjectInfo = projectInfo;

            ClassList = new ObservableCollection<ClassModel>();
            foreach (var classModel in classList)
            {
                var newClassModel = CloneService.CloneClass(classModel);
                ClassList.Add(newClassModel);
            }

            var projectType = ProjectInfo.ProjectType;
            switch (projectType)
            {
                case ProjectType.Classification:
                case ProjectType.Detection:
                // This guarded case is reached only for project types other than Classification
                // and Detection. A visual labeling segmentation project therefore hides patch size
                // and stride and gets no unlabeled class.
                case var _ when isVisualLabeler:
                    PatchSizeVisibility = Visibility.Collapsed;
                    StrideVisibility = Visibility.Collapsed;
                    break;
                default:// Segmentation
                    // The default path appends a white unlabeled class after the real ones: with 3
                    // classes it gets Num 4 and Weight 3. It is then copied into every queued
                    // entry and counted in ClassRatio.
                    ClassList.Add(new ClassModel
                    {
                        Num = ClassList.Count + 1,
                        PrimaryKey = Guid.NewGuid(),
                        Name = "unlabeled",
                        Weight = ClassList.Count,
                        ClassType = ClassType.Unlabeled,
                        Color = "#FFFFFF"
                    });
                    break;
            }




            // Must exist before OnGetGPU and the steps below, which all write into its
            // TrainParameter.
            SelectedTrainInfo = new TrainModel(projectType);

            // There is no earlier snapshot yet, so the change check reports a change. This first
            // call fills the GPU list and selects the first device, or null when none is enabled.
            OnGetGPU(null);

            IsVisualLabeling = isVisualLabeler;
            // Visual labeling pins network capacity to index 0 and hides the model choice, so the
            // user cannot change it.
            if (IsVisualLabeling)
            {
                ModelSelectionVisibility = Visibility.Collapsed;
                SelectedTrainInfo.TrainParameter.SelectedNetworkCapacityIndex = 0;
            }

            // Advanced Settings
            AdvancedVisibility = projectType == ProjectType.Classification ? Visibility.Visible : Visibility.Collapsed;

            // Augmentation Size
            if (ProjectInfo.ImageCountByGroup > 1)
            {
                // Applies only when a group holds more than one image. Project types other than
                // segmentation and classification keep all sizes visible.
                if (projectType == ProjectType.Segmentation)
                {
                    SmallVisibility = Visibility.Collapsed;
                    ExtraLargeVisibility = Visibility.Collapsed;
                }
                if (projectType == ProjectType.Classification)
                {
                    SmallVisibility = Visibility.Collapsed;
                    LargeVisibility = Visibility.Collapsed;
                    ExtraLargeVisibility = Visibility.Collapsed;
                }
            }

            if (projectType == ProjectType.Segmentation)
            {
                // ModelType is set before GetPatchSizeList because the list depends on it.
                // Sensitive yields 128x128 and 256x256.
                SelectedTrainInfo.TrainParameter.ModelType = ModelType.Sensitive;
                SegmentationParamVisibility = Visibility.Visible;
                PatchSizeList = GetPatchSizeList();
                // Patch size must be 128x128 first.
                
                SelectedTrainInfo.TrainParameter.SelectedPatchSizeIndex = 0;
            }



            ClassListSource = new CollectionViewSource();
            ClassListSource.Source = ClassList;

            // Keeps the caller's collection itself, not a copy, so queued rows reach the caller.
            TrainReserveList = trainReserveList;
            TrainListSource = new CollectionViewSource();
            TrainListSource.Source = TrainReserveList;


            ModelListSource = new CollectionViewSource();

            TrainService = new TrainService(ProjectInfo,true);

            var validationImageCount = imageList.Count(img => img.Set == ImageSet.Validation);
            ValidationRatioEnabled = validationImageCount <= 0;
            if (ValidationRatioEnabled == false)
            {
                // Images in sets other than Train and Validation take no part in the ratio.
                var trainCount = imageList.Count(img => img.Set == ImageSet.Train);
                var totalCount = trainCount + validationImageCount;
                // Truncating percentage: 1 validation and 2 train images give 33. totalCount
                // cannot be zero here because at least one validation image exists.
                var validationRatio = (int)((double)validationImageCount / totalCount * 100);

                ValidationRatioMax = 100;
                SelectedTrainInfo.TrainParameter.ValidationRatio = validationRatio;
            }
        }

        /// <summary>
        /// Contextual yields 256x256 and 512x512. Any other model type gives an empty list.
        /// </summary>
        private List<string> GetPatchSizeList()
        {
            var list = new List<string>();
            if(SelectedTrainInfo.TrainParameter.ModelType == ModelType.Sensitive)
            {
                list.Add("128x128");
                list.Add("256x256");
            }
            else if(SelectedTrainInfo.TrainParameter.ModelType == ModelType.Contextual)
            {
                list.Add("256x256");
                list.Add("512x512");
            }
            return list;
        }

        /// <summary>
        /// Snapshots GpuService's enabled devices into new GpuDeviceModel objects, copying id,
        /// type, name, Num and IsSelected. If the device ids match the last snapshot it returns
        /// early, so the user's current device choice survives a refresh. Otherwise it replaces the
        /// list and selects the first device.
        /// </summary>
        private void OnGetGPU(RoutedEventArgs param)
        {
            var gpuDeviceList = new List<GpuDeviceModel>();
            foreach (var gpuDevice in GpuService.Instance.ListEnableGPU)
            {
                gpuDeviceList.Add(new GpuDeviceModel
                {
                    DeviceId = gpuDevice.DeviceId,
                    DeviceType = gpuDevice.DeviceType,
                    DeviceName = gpuDevice.DeviceName,
                    Num = gpuDevice.Num,
                    IsSelected = gpuDevice.IsSelected
                });
            }

            if (CheckChangedGPUList(gpuDeviceList) == false)
            {
                return;
            }

            SelectedTrainInfo.TrainParameter.GpuDeviceList = new ObservableCollection<GpuDeviceModel>(gpuDeviceList);
            var firstGPU = gpuDeviceList.Count > 0 ? gpuDeviceList[0] : null;
            SelectedTrainInfo.TrainParameter.SelectedGpuDevice = firstGPU;

            // Remembered for the next change check.
            _oldGPUList = gpuDeviceList;
        }

        private List<GpuDeviceModel> _oldGPUList = null;
        /// <summary>
        /// Compares only DeviceId at each position. The same devices in a new order count as a
        /// change, while a renamed device with the same id does not.
        /// </summary>
        private bool CheckChangedGPUList(List<GpuDeviceModel> newGPUList)
        {
            if(_oldGPUList == null || _oldGPUList.Count != newGPUList.Count)
            {
                return true;
            }
            else
            {
                bool isChanged = false;
                for(var i=0; i < newGPUList.Count; i++)
                {
                    if(newGPUList[i].DeviceId != _oldGPUList[i].DeviceId)
                    {
                        isChanged = true;
                        break;
                    }
                }
                return isChanged;
            }
        }

        /// <summary>
        /// A model type change returns the patch size to the first entry, because the old index may
        /// point elsewhere in the new list. For example, 256x256 is index 1 for Sensitive but index
        /// 0 for Contextual.
        /// </summary>
        private void OnChangeSegModelType()
        {
            PatchSizeList = GetPatchSizeList();
            SelectedTrainInfo.TrainParameter.SelectedPatchSizeIndex = 0;
        }

        /// <summary>
        /// Must run before start, cancel, remove or select all, which use View or the grid.
        /// </summary>
        private void OnLoadedView(RoutedEventArgs e)
        {
            View = e.OriginalSource as FrameworkElement;
            _trainReserveDataGrid = VisualTreeHelperUtil.FindVisualChildByName<DataGrid>(View, "trainReserveDataGrid");
        }

        private void OnStartTrain(object param)
        {
            if (TrainReserveList.Count == 0)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String447"));
                return;
            }

            // The null check runs first because the next query reads DeviceId from each selected
            // device. On either failure the GPU list is refreshed and the whole queue is cleared,
            // since queued rows hold the old device choice, and the user must add them again.
            var hasNoGpu = TrainReserveList.Any(t => t.TrainInfo.TrainParameter.SelectedGpuDevice == null);
            if (hasNoGpu)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String332"));
                OnGetGPU(null);
                TrainReserveList.Clear();
                return;
            }
            // Each queued entry's device id is checked with GPUHelper.IsAvailableGPU.
            hasNoGpu = TrainReserveList.Any(t => GPUHelper.IsAvailableGPU(t.TrainInfo.TrainParameter.SelectedGpuDevice.DeviceId) == false);
            if (hasNoGpu)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String2043"));
                OnGetGPU(null);
                TrainReserveList.Clear();
                return;
            }

            var window = View as MetroWindow;
            // A true DialogResult lets the caller that opened the window with ShowDialog go on to
            // train. WPF allows setting it only for a window shown that way.
            window.DialogResult = true;
            window.Close();
        }

        private void OnCancel(object param)
        {
            // The property gets a new collection holding the same rows, so TrainReserveList no
            // longer refers to the object passed in. No dialog result is set before closing.
            TrainReserveList = new ObservableCollection<TrainReserveModel>(TrainReserveList);
            (View as MetroWindow).Close();
        }

        /// <summary>
        /// Sets or clears thirteen fixed flags together. Occlusion is switched on only when
        /// OcclusionIsEnabled, but it is always switched off.
        /// </summary>
        private void OnSelectAllAug(object param)
        {
            if (_isCheckedAllAugmentation == false)
            {
                var aug = SelectedTrainInfo.Augmentation;
                {
                    aug.LRflip = true;
                    aug.ZoomIn = true;
                    aug.Distortion = true;
                    aug.UDflip = true;
                    aug.Sharpen = true;
                    aug.Rotation = true;
                    aug.Rot90 = true;
                    aug.Blur = true;
                    aug.Noise = true;
                    aug.Contrast = true;
                    aug.Colorwise = true;
                    aug.Brightness = true;
                    aug.Gradation = true;
                    if (aug.OcclusionIsEnabled)
                    {
                        aug.Occlusion = true;
                    }
                }
                _isCheckedAllAugmentation = true;
            }
            else
            {
                var aug = SelectedTrainInfo.Augmentation;
                {
                    aug.LRflip = false;
                    aug.ZoomIn = false;
                    aug.Distortion = false;
                    aug.UDflip = false;
                    aug.Sharpen = false;
                    aug.Rotation = false;
                    aug.Rot90 = false;
                    aug.Blur = false;
                    aug.Noise = false;
                    aug.Contrast = false;
                    aug.Colorwise = false;
                    aug.Brightness = false;
                    aug.Gradation = false;
                    aug.Occlusion = false;
                }
                _isCheckedAllAugmentation = false;
            }
        }

        /// <summary>
        /// param must name an AugmentationType, or Enum.Parse throws. Only Brightness, Contrast,
        /// Sharpen, Blur and Noise map to a stored level. Any other type edits a fresh default
        /// level, and its result is dropped.
        /// </summary>
        private void OnOpenAugLevelWindow(string param)
        {
            var window = new AugLevelWindow();
            window.Owner = View as MetroWindow;

            AugmentationLevelModel augLevelModel = new AugmentationLevelModel();
            AugmentationType augType = (AugmentationType)Enum.Parse(typeof(AugmentationType), param);
            switch (augType)
            {
                case AugmentationType.Brightness:
                    augLevelModel = SelectedTrainInfo.Augmentation.BrightnessAugLevel;
                    break;
                case AugmentationType.Contrast:
                    augLevelModel = SelectedTrainInfo.Augmentation.ContrastAugLevel;
                    break;
                case AugmentationType.Sharpen:
                    augLevelModel = SelectedTrainInfo.Augmentation.SharpenAugLevel;
                    break;
                case AugmentationType.Blur:
                    augLevelModel = SelectedTrainInfo.Augmentation.BlurAugLevel;
                    break;
                case AugmentationType.Noise:
                    augLevelModel = SelectedTrainInfo.Augmentation.NoiseAugLevel;
                    break;
            }

            // The dialog works on a clone, so a false result leaves the stored level untouched.
            // Any other result, null included, replaces the stored level with the dialog's
            // AugLevel.
            var viewModel = new AugLevelWindowViewModel(augLevelModel.Clone() as AugmentationLevelModel, _imageList);
            window.DataContext = viewModel;

            var dialogResult = window.ShowDialog();
            if (dialogResult == false)
                return;

            switch (augType)
            {
                case AugmentationType.Brightness:
                    SelectedTrainInfo.Augmentation.BrightnessAugLevel = viewModel.AugLevel;
                    break;
                case AugmentationType.Contrast:
                    SelectedTrainInfo.Augmentation.ContrastAugLevel = viewModel.AugLevel;
                    break;
                case AugmentationType.Sharpen:
                    SelectedTrainInfo.Augmentation.SharpenAugLevel = viewModel.AugLevel;
                    break;
                case AugmentationType.Blur:
                    SelectedTrainInfo.Augmentation.BlurAugLevel = viewModel.AugLevel;
                    break;
                case AugmentationType.Noise:
                    SelectedTrainInfo.Augmentation.NoiseAugLevel = viewModel.AugLevel;
                    break;
            }
        }

        private void OnAddTrain(object param)
        {

           
            // A continuous entry needs a base model chosen first.
            if (SelectedTrainInfo.TrainParameter.LearningType == LearningType.Continuous && SelectedContinuousModel == null)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String315"));
                return;
            }

           

            // An empty device list means no GPU can be assigned, so nothing is queued.
            if (SelectedTrainInfo.TrainParameter.GpuDeviceList.Count == 0)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String332"));
                return;
            }

            System.Diagnostics.Debug.WriteLine("OnAddTrain - ready");
            



            System.Diagnostics.Debug.WriteLine("OnAddTrain - clone train model");
            var trainModel = SelectedTrainInfo.Clone();

            System.Diagnostics.Debug.WriteLine("OnAddTrain - add classes to traininfo");
            // The class list is rebuilt from ClassList for each entry, including the segmentation
            // unlabeled class, so every row carries its own list.
            var classes = new ObservableCollection<ClassModel>();
            foreach (var classModel in ClassList)
            {
                classes.Add(CloneService.CloneClass(classModel));
            }

            trainModel.ClassList = classes;

            var networkCapacityTitle = TrainService.GetNetworkTitle(trainModel.TrainParameter.NetworkCapacity);



            // Continuous model info
            System.Diagnostics.Debug.WriteLine("OnAddTrain - copy info of model which be continuous target from classification model");
            // Only summary fields of the chosen base model are copied: creation date, counts,
            // name, best epoch and loss, and train time.
            TrainContinuousModel continuousModel = null;
            if (trainModel.TrainParameter.LearningType == LearningType.Continuous)
            {
                continuousModel = new TrainContinuousModel
                {
                    CreationDate = SelectedContinuousModel.CreationDate,
                    TrainCount = SelectedContinuousModel.TrainCount,
                    TestCount = SelectedContinuousModel.TestCount,
                    ModelName = SelectedContinuousModel.ModelName,
                    BestEpoch = SelectedContinuousModel.BestEpoch,
                    BestLoss = SelectedContinuousModel.BestLoss,
                    TrainTimeString = SelectedContinuousModel.TrainTimeString
                };
            }

            System.Diagnostics.Debug.WriteLine("OnAddTrain - add trainreserve item");
            // Num is the count before adding, so rows number from 1. ClassRatio joins the current
            // class weights with colons: weights 1, 2 and 0 give "1:2:0". Aggregate throws if
            // ClassList is empty.
            TrainReserveList.Add(new TrainReserveModel
            {
                Num = TrainReserveList.Count + 1,
                ModelType = GetModelTypeFormat(trainModel.TrainParameter.ModelType, trainModel.TrainParameter.AnchorList),
                PatchSize = trainModel.TrainParameter.PatchSize,
                Stride = trainModel.TrainParameter.Stride,
                Epoch = trainModel.TrainParameter.Epoch,
                ValidationRatio = trainModel.TrainParameter.ValidationRatio,
                NetworkCapacity = networkCapacityTitle,
                ClassRatio = ClassList.Select(c => c.Weight.ToString()).Aggregate((cur, next) => cur + ":" + next),
                Augmentation = GetAumentationString(trainModel.Augmentation),
                TrainInfo = trainModel,

                LearningType = trainModel.TrainParameter.LearningType,
                ModelSelectionCount = trainModel.TrainParameter.ModelSelectionCount,
                MinEpoch = trainModel.TrainParameter.MinEpoch,
                Patience = trainModel.TrainParameter.Patience,
                TrainContinuous = continuousModel
            });
        }

        /// <summary>
        /// A null anchor list gives an empty string. Otherwise the model type name comes before the
        /// bracketed anchors: Sensitive with anchors 32x32 and 64x48 gives "Sensitive[(32, 32),
        /// (64, 48)]". An empty but non-null list makes Aggregate throw.
        /// </summary>
        private string GetModelTypeFormat(ModelType modelType, IList<SizeModel> anchorList)
        {
            if (anchorList == null)
                return string.Empty;

            return modelType.ToString() + "[" + anchorList.Select(a => GetAnchorFormat(a)).Aggregate((cur, next) => cur + ", " + next) + "]";
        }

        private string GetAnchorFormat(SizeModel size)
        {
            return $"({size.Width}, {size.Height})";
        }

        /// <summary>
        /// Lists the enabled augmentations in a fixed order, separated by commas. Sharpen, Blur and
        /// Brightness show their level instead of a fixed label. With both flips on it gives
        /// "Horizontal Flip, Vertical Flip".
        /// </summary>
        private string GetAumentationString(AugmentationModel aug)
        {
            var augTxtList = new List<string>();

            if (aug.LRflip)
                augTxtList.Add("Horizontal Flip");
            if (aug.ZoomIn)
                augTxtList.Add("Zoom In");
            if (aug.Distortion)
                augTxtList.Add("Distortion");
            if (aug.UDflip)
                augTxtList.Add("Vertical Flip");
            if (aug.Sharpen)
                augTxtList.Add(GetAugmentationFormat(aug.SharpenAugLevel));
            if (aug.Rotation)
                augTxtList.Add("Rotation");
            if (aug.Rot90)
                augTxtList.Add("Rotation 90º");
            if (aug.Blur)
                augTxtList.Add(GetAugmentationFormat(aug.BlurAugLevel));
            if (aug.Noise)
                augTxtList.Add("Noise");
            if (aug.Contrast)
                augTxtList.Add("Contrast");
            if (aug.Colorwise)
                augTxtList.Add("Colorwise");
            if (aug.Brightness)
                augTxtList.Add(GetAugmentationFormat(aug.BrightnessAugLevel));
            if (aug.Gradation)
                augTxtList.Add("Gradation");
            if (aug.Occlusion)
                augTxtList.Add("Occlusion");


            // The guard is needed because Aggregate throws on an empty sequence. With no flags
            // set, the result is an empty string.
            if (augTxtList.Count > 0)
            {
                return augTxtList.Aggregate((cur, next) => cur + ", " + next);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// A level titled T with a current range of 10 to 30 gives "T(10, 30)".
        /// </summary>
        private string GetAugmentationFormat(AugmentationLevelModel level)
        {
            return $"{level.Title}({level.CurrentMinValue}, {level.CurrentMaxValue})";
        }

        private void OnRemoveTrain(object param)
        {


            // Needs the grid found by OnLoadedView.
            var itemList = _trainReserveDataGrid.SelectedItems;
            if (itemList.Count == 0)
                return;

            // Walks the selection from the last index down, so removals that shrink the live
            // SelectedItems list do not shift the indices still to visit.
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                TrainReserveList.Remove(itemList[i] as TrainReserveModel);
            }

            // Renumbers so Num runs 1 to n without gaps: removing row 2 of 3 leaves rows 1 and 2.
            // This keeps OnAddTrain's count plus one from repeating a number.
            for (int i = 0; i < TrainReserveList.Count; i++)
            {
                TrainReserveList[i].Num = i + 1;
            }
        }

        private void OnSelectAllTrain(object param)
        {
            // Selects every row, so a following remove clears the whole queue.
            _trainReserveDataGrid.SelectAll();
        }
    }
}
