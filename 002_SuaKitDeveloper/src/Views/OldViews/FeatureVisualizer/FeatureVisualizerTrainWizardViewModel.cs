/*
 * View model for a window that builds a queue of training reservations. The constructor clones the
 * incoming classes, takes a first GPU snapshot, wraps the lists in CollectionViewSources and picks
 * a default model. Each added reservation clones the selected model and stamps it with the current
 * GPU, Epoch and Perplexity, plus its own copy of the class list; removing reservations renumbers
 * the rest. Starting checks that every reservation has a GPU that is still available, then closes
 * the window with DialogResult true. If a check fails it refreshes the GPU list and clears the
 * queue. View and the grid are set only by the Loaded command, so every handler that uses them
 * relies on that command having run first.
 */
using CyteVel.ViewModels.Base;
using GalaSoft.MvvmLight.Command;
using DalmeDor.Model.OldData.TrainModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using DalmeDor.Model.Core;
using CyteVel.CoreService;
using MahApps.Metro.Controls;
using System.ComponentModel;
using GpuDeviceModel = DalmeDor.Model.OldData.TrainModels.GpuDeviceModel;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    /// <summary>
    /// The reservation queue is the caller's own collection, not a copy, so adding, removing and
    /// clearing here change the list the caller passed in.
    /// </summary>
    public class FeatureVisualizerTrainWizardViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound from the XAML; most handlers ignore their event argument.
        /// </summary>
        public RelayCommand<RoutedEventArgs> LoadedViewCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> CancelCommand { get; private set; }
        public RelayCommand<CancelEventArgs> ClosingCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> StartTrainCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> AddTrainCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> RemoveTrainCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> SelectAllTReserveTrainCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> GetGPUCommand { get; private set; }

        /// <summary>
        /// Template model that OnAddTrain clones for each new reservation.
        /// </summary>
        private TrainModel _selectedModel;
        private ObservableCollection<TrainReserveModel> _trainReserveList;
        private CollectionViewSource _trainReserveListSource;
        private CollectionViewSource _modelListSource;
        private TrainModel _selectedContinuousModel;
        private ObservableCollection<ClassModel> _classList;
        private CollectionViewSource _classListSource;
        private ObservableCollection<GpuDeviceModel> _gpuDeviceList;
        private GpuDeviceModel _gpuDevice;
        /// <summary>
        /// Defaults (250 and 5) that are copied into each reservation's TrainParameter when it is
        /// added.
        /// </summary>
        private int _epoch = 250;
        private int _perplexity = 5;
        /// <summary>
        /// GPU snapshot from the last accepted refresh; it stays null until the first OnGetGPU,
        /// which therefore always counts as a change.
        /// </summary>
        private List<GpuDeviceModel> _oldGPUList = null;
        /// <summary>
        /// Found by name in OnLoadedView; OnRemoveTrain and OnSelectAllReserveTrain dereference it
        /// without a null check.
        /// </summary>
        private DataGrid _trainReserveDataGrid = null;
        private IList<ImageModel> _imageList;

        public TrainModel SelectedModel
        {
            get => _selectedModel;
            set
            {
                _selectedModel = value;
                RaisePropertyChanged("SelectedModel");
            }
        }

        public ObservableCollection<TrainReserveModel> TrainReserveList
        {
            get => _trainReserveList;
            set
            {
                _trainReserveList = value;
                RaisePropertyChanged("TrainReserveList");
            }
        }

        public CollectionViewSource TrainReserveListSource
        {
            get => _trainReserveListSource;
            set
            {
                _trainReserveListSource = value;
                RaisePropertyChanged("TrainReserveListSource");
            }
        }

        public CollectionViewSource ModelListSource
        {
            get => _modelListSource;
            set
            {
                _modelListSource = value;
                RaisePropertyChanged("ModelListSource");
            }
        }

        public TrainModel SelectedContinuousModel
        {
            get => _selectedContinuousModel;
            set
            {
                _selectedContinuousModel = value;
                RaisePropertyChanged("SelectedContinuousModel");
            }
        }

        public ObservableCollection<ClassModel> ClassList
        {
            get => _classList;
            set
            {
                _classList = value;
                RaisePropertyChanged("ClassList");
            }
        }

        public CollectionViewSource ClassListSource
        {
            get => _classListSource;
            set
            {
                _classListSource = value;
                RaisePropertyChanged("ClassListSource");
            }
        }

        public ObservableCollection<GpuDeviceModel> GpuDeviceList
        {
            get => _gpuDeviceList;
            set
            {
                _gpuDeviceList = value;
                RaisePropertyChanged("GpuDeviceList");
            }
        }

        public GpuDeviceModel SelectedGpuDevice
        {
            get => _gpuDevice;
            set
            {
                _gpuDevice = value;
                RaisePropertyChanged("SelectedGpuDevice");
            }
        }

        public int Epoch
        {
            get => _epoch;
            set
            {
                _epoch = value;
                RaisePropertyChanged("Epoch");
            }
        }

        public int Perplexity
        {
            get => _perplexity;
            set
            {
                _perplexity = value;
                RaisePropertyChanged("Perplexity");
            }
        }

        public ProjectInfoModel ProjectInfo { get; set; }
        public TrainService TrainService { get; set; }
        /// <summary>
        /// Set from the Loaded event; OnStartTrain and OnCancel cast it to MetroWindow to close the
        /// window.
        /// </summary>
        public FrameworkElement View { get; set; }

        public FeatureVisualizerTrainWizardViewModel(ProjectInfoModel projectInfo, IList<TrainModel> trainModelList,
            TrainModel selectedModel, ObservableCollection<TrainReserveModel> trainReserveList, IList<ImageModel> imageList,
            IList<ClassModel> classList)
        {
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            StartTrainCommand = new RelayCommand<RoutedEventArgs>(OnStartTrain);
            CancelCommand = new RelayCommand<RoutedEventArgs>(OnCancel);
            AddTrainCommand = new RelayCommand<RoutedEventArgs>(OnAddTrain);
            RemoveTrainCommand = new RelayCommand<RoutedEventArgs>(OnRemoveTrain);
            SelectAllTReserveTrainCommand = new RelayCommand<RoutedEventArgs>(OnSelectAllReserveTrain);
            GetGPUCommand = new RelayCommand<RoutedEventArgs>(OnGetGPU);
            
            _imageList = imageList;
            // Each class is cloned, so the caller's ClassModel instances are not the ones this
            // window edits.
            ClassList = new ObservableCollection<ClassModel>();
            foreach (ClassModel c in classList)
            {
                ClassModel cls = CloneService.CloneClass(c);
                ClassList.Add(cls);
            }
            
            // Runs while _oldGPUList is null, so GpuDeviceList and SelectedGpuDevice are always
            // filled here (SelectedGpuDevice stays null if no GPU is enabled).
            OnGetGPU(null);

            ClassListSource = new CollectionViewSource();
            ClassListSource.Source = ClassList;
            
            TrainReserveList = trainReserveList;
            TrainReserveListSource = new CollectionViewSource();
            TrainReserveListSource.Source = TrainReserveList;
            
            ModelListSource = new CollectionViewSource();
            ModelListSource.Source = trainModelList;

            // Falls back to the first model, or to null when trainModelList is empty; OnAddTrain
            // then does nothing.
            SelectedModel = selectedModel == null ? trainModelList.FirstOrDefault() : selectedModel;
            this.ProjectInfo = projectInfo;
            TrainService = new TrainService(projectInfo);
        }

        private void OnLoadedView(RoutedEventArgs e)
        {
            // Expects the Loaded event's original source to be the window itself.
            View = e.OriginalSource as FrameworkElement;
            _trainReserveDataGrid = VisualTreeHelperUtil.FindVisualChildByName<DataGrid>(View, "trainReserveDataGrid");
        }

        /// <summary>
        /// Runs three checks in order: an empty queue, any reservation without a GPU, and any GPU
        /// that is no longer available. The null check must come first because the availability
        /// check reads DeviceId.
        /// </summary>
        private void OnStartTrain(object param)
        {
            if (TrainReserveList.Count == 0)
            {
                OldDialogHelper.Alert(447);
                return;
            }
            

            bool isNullGPU = TrainReserveList.Any(t => t.TrainInfo.TrainParameter.SelectedGpuDevice == null);
            if (isNullGPU)
            {
                OldDialogHelper.Alert(332);
                OnGetGPU(null);
                // After a GPU failure the whole queue, which is the caller's collection, is
                // emptied, so the user has to add reservations again against the refreshed GPU
                // list.
                TrainReserveList.Clear();
                return;
            }

            isNullGPU = TrainReserveList.Any(t => !GPUHelper.IsAvailableGPU(t.TrainInfo.TrainParameter.SelectedGpuDevice.DeviceId));
            if (isNullGPU)
            {
                OldDialogHelper.Alert(2043);
                OnGetGPU(null);
                TrainReserveList.Clear();
                return;
            }

            MetroWindow wd = View as MetroWindow;
            // DialogResult true is how a ShowDialog caller sees that the queue was accepted;
            // Cancel closes without setting it.
            wd.DialogResult = true;
            wd.Close();
        }

        private void OnCancel(object param)
        {
            (View as MetroWindow).Close();
        }

        /// <summary>
        /// The model is cloned, but the selected GpuDeviceModel is assigned as is, so reservations
        /// added between two GPU refreshes share one device instance.
        /// </summary>
        private void OnAddTrain(object param)
        {
            if (SelectedModel == null)
                return;

            TrainModel train = SelectedModel.Clone();
            TrainParameterModel parameter = train.TrainParameter;
            parameter.SelectedGpuDevice = SelectedGpuDevice;
            parameter.Epoch = Epoch;
            parameter.Perplexity = Perplexity;

            ObservableCollection<ClassModel> classList = new ObservableCollection<ClassModel>();
            // Every reservation gets a fresh clone of each class, so reservations share no
            // ClassModel objects with ClassList or with each other.
            foreach (ClassModel c in ClassList)
            {
                classList.Add(CloneService.CloneClass(c));
            }
            train.ClassList = classList;

            // Num continues the sequence; with two reservations queued, the new one gets 3.
            TrainReserveList.Add(new TrainReserveModel()
            {
                Num = TrainReserveList.Count + 1,
                Epoch = train.TrainParameter.Epoch,
                TrainInfo = train,
                TrainContinuous = train.TrainParameter.TrainContinuous
            });
        }

        /// <summary>
        /// Removes every row selected in the grid, then renumbers what is left.
        /// </summary>
        private void OnRemoveTrain(object param)
        {
            var t = _trainReserveDataGrid.SelectedItems;
            if (t.Count == 0)
                return;

            // Removing an item from the bound list also drops it from SelectedItems, so walking
            // from the end keeps the remaining indices valid.
            for (int i = t.Count - 1; i >= 0; i--)
            {
                TrainReserveList.Remove(t[i] as TrainReserveModel);
            }
            
            // Reservations numbered 1, 2, 3 with #2 removed become 1, 2.
            for (int i = 0; i < TrainReserveList.Count; i++)
            {
                TrainReserveList[i].Num = i + 1;
            }
        }

        private void OnSelectAllReserveTrain(object param)
        {
            _trainReserveDataGrid.SelectAll();
        }

        /// <summary>
        /// Copies each enabled device into a new model so that edits here do not reach the shared
        /// service list. The list and selection are replaced only when the device ids changed. For
        /// example, old ids [0,1] and new ids [0,1] keep the current selection, while new ids [1]
        /// rebuild the list and select device 1.
        /// </summary>
        private void OnGetGPU(RoutedEventArgs param)
        {
            List<GpuDeviceModel> gpus = new List<GpuDeviceModel>();
            foreach (GpuDeviceModel device in GpuService.Instance.ListEnableGPU)
            {
                gpus.Add(new GpuDeviceModel() {
                    DeviceId = device.DeviceId,
                    DeviceType = device.DeviceType,
                    DeviceName = device.DeviceName,
                    Num = device.Num,
                    IsSelected = device.IsSelected
                });
            }

            if (!CheckChangedGPUList(gpus))
            {
                return;
            }
            GpuDeviceList = new ObservableCollection<GpuDeviceModel>(gpus);

            // After a change the selection resets to the first device, or to null when none is
            // enabled.
            GpuDeviceModel selectedGPU = gpus.Count > 0 ? gpus[0] : null;
            SelectedGpuDevice = selectedGPU;
            _oldGPUList = gpus;
        }

        /// <summary>
        /// Compares only DeviceId, position by position. A change of name or IsSelected is ignored,
        /// and the same ids in a different order count as a change.
        /// </summary>
        private bool CheckChangedGPUList(List<GpuDeviceModel> newGPUList)
        {
            if (_oldGPUList == null)
            {
                return true;
            }
            
            if (_oldGPUList.Count != newGPUList.Count)
            {
                return true;
            }

            bool isChanged = false;
            for(int i=0; i<newGPUList.Count; i++)
            {
                if (newGPUList[i].DeviceId != _oldGPUList[i].DeviceId)
                {
                    isChanged = true;
                    break;
                }
            }
            return isChanged;
        }
    }
}
