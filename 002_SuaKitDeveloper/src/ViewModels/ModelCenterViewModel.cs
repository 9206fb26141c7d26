/*
 * Holds the task manager state of the model center screen, which is one part of a partial view
 * model. It tracks the wizard mode and target project, the evaluation lists with their class and
 * tag views, the done-task list, and the waiting and processing task queues with their counters
 * and lock objects. Commands are created on first read or in InitCommand; the main-window switches
 * are MvvmLight messages, not direct view calls. The constructor fills data, then commands, then
 * runs the wizard and processing set-up. AddLabelNoiseDetectionJob checks both queues on the UI
 * thread, validates the project's per-class image counts, and then hands the job to
 * AddLabelNoiseDetectionWaiting.
 */
using CyteVel.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DalmeDor;
using System.Windows.Controls;
using System.Windows.Input;
using DalmeDor.Model;
using CyteVel.Dialogs;
using static DalmeDor.Model.ProjectData.ProjectInfoModel;
using CyteVel.ViewModels.TrainWizard;
using TalmeVo.Localization;
using GalaSoft.MvvmLight.Command;
using DalmeDor.Message;
using CyteVel.Views;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Concurrent;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Utility;
using System.Windows.Media.Animation;
using OpenCvSharp.Flann;
using OpenCvSharp;
using CyteVel.Views.PopupWindows.ViewModels;
using CyteVel.Views.PopupWindows.Views;
using CyteVel.Views.PopupWindows;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Status text for the task manager panel; Set raises the change notification only when the
        /// value actually differs.
        /// </summary>
        private string _TaskManagerMessage = string.Empty;
        public string TaskManagerMessage
        {
            get => _TaskManagerMessage;
            set => Set(ref _TaskManagerMessage, value);
        }

        /// <summary>
        /// Starts in Train mode; SetSelectedProject switches it to Evaluate when it is given the
        /// "TEST" mode.
        /// </summary>
        private TaskWizardTypes _CurrentWizardType = TaskWizardTypes.Train;
        public TaskWizardTypes CurrentWizardType
        {
            get
            {
                return _CurrentWizardType;
            }
            set { Set(ref _CurrentWizardType, value); }
        }

        /// <summary>
        /// 프로젝트 컨텐츠.
        /// </summary>
        private ObservableCollection<ProjectUnitViewModel> _ProjectUnits = new ObservableCollection<ProjectUnitViewModel>();
        /// <summary>
        /// Project units the wizard can target; GoBackToTargetProject and SetSelectedProject both
        /// look projects up in this collection.
        /// </summary>
        public ObservableCollection<ProjectUnitViewModel> ProjectUnits
        {
            get
            {
                return _ProjectUnits;
            }
            set
            {
                Set(ref _ProjectUnits, value);
            }
        }


        #region Model Training 

        #region Common
        /// <summary>
        /// Which task view is active, starting on the processing queue.
        /// </summary>
        private TaskProcessModes _TaskProcessMode = TaskProcessModes.Processing;
        public TaskProcessModes TaskProcessMode
        {
            get => _TaskProcessMode;
            set => Set(ref _TaskProcessMode, value);
        }

        private RelayCommand _CommandDoneDelete = null;
        public RelayCommand CommandDoneDelete
        {
            get
            {
                // Built on first read so that its can-execute delegate is in place before the view
                // binds to it.
                if (_CommandDoneDelete == null)
                {
                    _CommandDoneDelete = new RelayCommand(() =>
                    {
                        // Passes the selected done task with a Remove action to
                        // UpdateDoneTaskList, which does the actual removal.
                        UpdateDoneTaskList(SelectedDoneTask, CollectionItemActions.Remove, true);
                    },
                    () =>
                    {
                        // Enabled only when a done task is selected and that task carries a
                        // Header.
                        return SelectedDoneTask != null && SelectedDoneTask.Header != null;
                    });
                }
                return _CommandDoneDelete;
            }
        }

        private ObservableCollection<BaseTaskItemModel> _DoneTaskList = new ObservableCollection<BaseTaskItemModel>();
        public ObservableCollection<BaseTaskItemModel> DoneTaskList
        {
            get => _DoneTaskList;
            set
            {
                _DoneTaskList = value;
                RaisePropertyChanged(nameof(DoneTaskList));

                // Replacing the whole list makes the start command re-check whether it can run;
                // items added to the existing collection do not trigger this.
                CommandTaskStart.RaiseCanExecuteChanged();
            }
        }

        private BaseTaskItemModel _SelectedDoneTask = null;
        public BaseTaskItemModel SelectedDoneTask
        {
            get => _SelectedDoneTask;
            set
            {
                _SelectedDoneTask = value;
                RaisePropertyChanged(nameof(SelectedDoneTask));
                // Re-checks the delete command on each selection change, so the delete button
                // follows the selection.
                CommandDoneDelete.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Evaluate
        private RelayCommand _CommandEvaluateModelAllSelected = null;
        public RelayCommand CommandEvaluateModelAllSelected
        {
            get
            {
                if (_CommandEvaluateModelAllSelected == null)
                {
                    _CommandEvaluateModelAllSelected = new RelayCommand(() =>
                    {
                        if (EvaluatedList == null || EvaluatedList.Count == 0) return;

                        // Acts as a toggle: if any row is selected, every row is cleared,
                        // otherwise every row is selected. With 3 rows and 1 selected, all 3
                        // become unselected; with none selected, all 3 become selected.
                        bool isSelected = true;
                        if (EvaluatedList.Count(e => e.IsSelected) > 0) isSelected = false;
                        foreach (TrainDataModel item in EvaluatedList) item.IsSelected = isSelected;
                    });
                }

                return _CommandEvaluateModelAllSelected;
            }
        }

        private RelayCommand _CommandVisualDebuggerAllSelected = null;
        public RelayCommand CommandVisualDebuggerAllSelected
        {
            get
            {
                if (_CommandVisualDebuggerAllSelected == null)
                {
                    _CommandVisualDebuggerAllSelected = new RelayCommand(() =>
                    {
                        // Turns the visual debugger step on for every evaluated model; an empty or
                        // null list does nothing.
                        if (EvaluatedList == null || EvaluatedList.Count == 0) return;

                        foreach (TrainDataModel item in EvaluatedList) item.IsEvaluateVisualDebuggerProcess = true;
                    });
                }

                return _CommandVisualDebuggerAllSelected;
            }
        }

        private RelayCommand _CommandVisualDebuggerAllUnSelected = null;
        public RelayCommand CommandVisualDebuggerAllUnSelected
        {
            get
            {
                if (_CommandVisualDebuggerAllUnSelected == null)
                {
                    _CommandVisualDebuggerAllUnSelected = new RelayCommand(() =>
                    {
                        // Mirror of the select-all command: it clears the visual debugger flag on
                        // every evaluated model.
                        if (EvaluatedList == null || EvaluatedList.Count == 0) return;

                        foreach (TrainDataModel item in EvaluatedList) item.IsEvaluateVisualDebuggerProcess = false;
                    });
                }

                return _CommandVisualDebuggerAllUnSelected;
            }
        }

        private RelayCommand<object> _CommandShowModelMemo = null;
        public RelayCommand<object> CommandShowModelMemo
        {
            get
            {
                if (_CommandShowModelMemo == null)
                {
                    _CommandShowModelMemo = new RelayCommand<object>((obj) =>
                    {
                        // The exact-type check rejects null and any subclass of TrainDataModel, so
                        // the dialog opens only for a plain TrainDataModel.
                        if (obj == null || obj.GetType() != typeof(TrainDataModel)) return;
                        TrainDataModel evalModel = obj as TrainDataModel;
                        ModelMemoView view = new ModelMemoView();
                        // Owning the dialog by the main window keeps it centred on and above the
                        // application while ShowDialog blocks.
                        view.Owner = System.Windows.Application.Current.MainWindow;
                        ModelMemoViewModel viewModel = new ModelMemoViewModel();
                        viewModel.CurrentCulture = CurrentCulture;
                        view.DataContext = viewModel;
                        // Removing the handler before adding it keeps exactly one Close
                        // subscription on the request event.
                        viewModel.RequestClose -= view.Close;
                        viewModel.RequestClose += view.Close;
                        if(evalModel.ModelMemo != null)
                        {
                            // The dialog edits a copy of the memo; the model keeps its old text
                            // until the user confirms.
                            viewModel.ModelMemo = string.Copy(evalModel.ModelMemo);
                            Logger.Info("ModelCenterViewModel_EvalWizard CommandShowModelMemo " + evalModel.ModelMemo);
                        }
                        view.ShowDialog();
                        // Writes the edited memo back only when the dialog reports a positive
                        // result; a cancel leaves the model unchanged.
                        if(viewModel.DialogResult)
                        {
                            evalModel.ModelMemo = viewModel.ModelMemo;
                        }
                    });
                }
                return _CommandShowModelMemo;
            }
        }

        /// <summary>
        /// The evaluation data set defaults to the Test images.
        /// </summary>
        private EvaluateSetTypes _EvaluateSet = EvaluateSetTypes.Test;
        public EvaluateSetTypes EvaluateSet
        {
            get => _EvaluateSet;
            set
            {
                _EvaluateSet = value;
                RaisePropertyChanged(nameof(EvaluateSet));
            }
        }

        private FrameworkElement _EvaluateFilterView = null;
        public FrameworkElement EvaluateFilterView
        {
            get => _EvaluateFilterView;
            set
            {
                _EvaluateFilterView = value;
                RaisePropertyChanged(nameof(EvaluateFilterView));
            }
        }

        private ObservableCollection<TrainDataModel> _EvaluatedList = new ObservableCollection<TrainDataModel>();
        public ObservableCollection<TrainDataModel> EvaluatedList
        {
            get => _EvaluatedList;
            set
            {
                _EvaluatedList = value;
                RaisePropertyChanged(nameof(EvaluatedList));
            }
        }

        private TrainDataModel _SelectedEvaluated = null;
        public TrainDataModel SelectedEvaluated
        {
            get => _SelectedEvaluated;
            set
            {
                _SelectedEvaluated = value;
                RaisePropertyChanged(nameof(SelectedEvaluated));
            }
        }

        private ImagePathModel _EvaluateTopImage = null;
        public ImagePathModel EvaluateTopImage
        {
            get => _EvaluateTopImage;
            set
            {
                _EvaluateTopImage = value;
                RaisePropertyChanged(nameof(EvaluateTopImage));
            }
        }

        public string EvaluateClassCount
        {
            // Returned as text for display; a null class list shows "0" rather than throwing.
            get => _EvaluateClassList == null ? 0.ToString() : _EvaluateClassList.Count.ToString();
        }

        private ObservableCollection<ClassModel> _EvaluateClassList = new ObservableCollection<ClassModel>();
        public ObservableCollection<ClassModel> EvaluateClassList
        {
            get => _EvaluateClassList;
            set
            {
                _EvaluateClassList = value;
                RaisePropertyChanged(nameof(EvaluateClassList));
                // The count is raised together with the list because the count is derived from it.
                // Only replacing the collection refreshes the count; adding to it does not.
                RaisePropertyChanged(nameof(EvaluateClassCount));
            }
        }

        public string EvaluateTagCount
        {
            // Same as the class count: "0" when the tag list is null, otherwise the current count
            // as text.
            get => _EvaluateTagList == null ? 0.ToString() : _EvaluateTagList.Count.ToString();
        }

        private ObservableCollection<TagModel> _EvaluateTagList = new ObservableCollection<TagModel>();
        public ObservableCollection<TagModel> EvaluateTagList
        {
            get => _EvaluateTagList;
            set
            {
                _EvaluateTagList = value;
                RaisePropertyChanged(nameof(EvaluateTagList));
                RaisePropertyChanged(nameof(EvaluateTagCount));
            }
        }

        // Target Project Item Selected Change Event
        public void ChangeEvaluateTagList()
        {
            // The null-conditional chain sets the list to null when there is no target project or
            // no tag info, and EvaluateTagCount then shows "0".
            EvaluateTagList = TrainWizardProjectUnit?.TagInfo?.TagList;
        }

        // Target Project Item Selected Change Event
        public void ChangeEvaluateClassList()
        {
            // Points the evaluation class list at the target project's class list; the setter also
            // refreshes EvaluateClassCount.
            EvaluateClassList = TrainWizardProjectUnit.ClassInfo.ClassList;
        }
        #endregion
        #endregion

        #region Processing
        private List<ulong> _ListGPUFreeMemory;
        /// <summary>
        /// Lock object shared by model-saving code, so only one save runs at a time.
        /// </summary>
        private volatile Object _IsModelSavingSyncObj = new object();
        private readonly string _FORMAT_MESSAGE_CONSOLE = "GUI LOG     : Position : {0}, Message : {1}";
        /// <summary>
        /// Queue counters are volatile so that threads outside the UI thread read their latest
        /// values.
        /// </summary>
        private volatile int _WaitingTaskListCount = 0;
        private volatile int _ProcessingTaskListCount = 0;
        private volatile bool _IsReservedProcessingAfterEvaluate = false; // 평가 시작시 true가 되어 평가 후 학습 준비 작업을 시작 함. 평가 중 배경 DataSet 제거 문제 해결용 플래그.
        private volatile object _IsReservedProcessingAfterEvaluateSyncObj = new Object();
        /// <summary>
        /// Counter that goes with the reserve flag above. The lock object declared just before it
        /// guards changes made together with the flag.
        /// </summary>
        private volatile int _IsReservedProcessingAfterEvaluateCount = 0;
        private volatile bool _IsAllStop = true;
        /// <summary>
        /// Each entry pairs two Guids for one reserved evaluation.
        /// </summary>
        private List<Tuple<Guid, Guid>> _ReadyProcessingAfterEvaluateList = new List<Tuple<Guid, Guid>>();// 평가 시작시 Add하여 평가 후 Training Ready 작업 시작 시 Using하여 Remove함.

        /// <summary>
        /// The order matters: data and commands must exist before the wizard and processing set-up,
        /// which may use them.
        /// </summary>
        public ModelCenterViewModel()
        {
            InitData();
            InitCommand();

            _WizardInit();
            _ProcessingInit();
        }

        private void InitData()
        {
            // The class-weight view model takes the current culture at creation so its texts match
            // the active localization.
            TrainClassWeights = new ClassWeightViewModel();
            TrainClassWeights.CurrentCulture = CurrentCulture;
        }

        private void InitCommand()
        {
            // Switches the main window to the Project tab by sending a message through the
            // MvvmLight messenger, with no project key attached.
            GoBackProjectCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() =>
            {
                var ChangeViewMsg = new ViewChangeMessage
                {
                    Order = MsgType.View,
                    Index = (int)CyteVel.MainWindow.TabIndex.Project
                };
                Messenger.Default.Send(ChangeViewMsg);
            });

            GoBackToTargetProject = new GalaSoft.MvvmLight.CommandWpf.RelayCommand<Guid>((id) =>
            {
                // Asks for confirmation with dialog 806; nothing happens unless the user confirms.
                var result = DialogHelper.Instance.ShowOkCancelDialog(806, null);
                if (result == true)
                {
                    // Looks the key up in ProjectUnits and skips entries with no ProjectInfo, so
                    // an incomplete unit cannot throw here.
                    ProjectUnitViewModel projectTem = ProjectUnits.FirstOrDefault(p => p != null && p.ProjectInfo != null && p.ProjectInfo.PrimaryKey.Equals(id));
                    if (projectTem != null)
                    {
                        var ChangeViewMsg = new ViewChangeMessage
                        {
                            Order = MsgType.View,
                            Index = (int)CyteVel.MainWindow.TabIndex.Project,
                            ProjectPrimaryKey = id
                        };
                        // The message carries the project's key so that the Project tab can open
                        // that project.
                        Messenger.Default.Send(ChangeViewMsg);
                    }
                    else
                    {
                        // When the project is no longer listed, a second confirmation (dialog 807)
                        // decides whether to go to the Project tab without a key.
                        result = DialogHelper.Instance.ShowOkCancelDialog(807, null);
                        if (result == true)
                        {
                            var ChangeViewMsg = new ViewChangeMessage
                            {
                                Order = MsgType.View,
                                Index = (int)CyteVel.MainWindow.TabIndex.Project
                            };
                            Messenger.Default.Send(ChangeViewMsg);
                        }
                    }
                }
            });
        }

        public ICommand GoBackProjectCommand { get; set; }

        public GalaSoft.MvvmLight.CommandWpf.RelayCommand<Guid> GoBackToTargetProject { get; set; }

        public void SetSelectedProject(int index, string mode)
        {
            // Rejects indexes past the end of the list. An index of -1 passes this check and is
            // handled below.
            if(ProjectUnits == null || ProjectUnits.Count < index)
            {
                return;
            }

            // A null or empty mode is treated as training.
            if(string.IsNullOrEmpty(mode))
            {
                mode = "TRAIN";
            }

            // The mode is compared case-insensitively: "test" or "Test" picks Evaluate, and any
            // other text picks Train.
            switch(mode.ToUpper())
            {
                case "TEST":
                    CurrentWizardType = TaskWizardTypes.Evaluate;
                    break;
                default:
                    CurrentWizardType = TaskWizardTypes.Train;
                    break;
            }
            // The wizard type has already been set at this point, so with no projects the mode
            // still changes but no target project is chosen.
            if(ProjectUnits.Count == 0) return;
            // An index of -1 means the first project. For example, SetSelectedProject(-1, "test")
            // selects Evaluate and ProjectUnits[0].
            ProjectUnitViewModel projTem = index == -1 ? ProjectUnits[0] : ProjectUnits[index];

            TrainWizardProjectUnit = projTem;
        }

        public bool GetIsTaskStarting()
        {
            // Reads the volatile starting flag, so callers on other threads see its current value.
            return _IsTaskStarting;
        }

        public int GetCountTaskWaiting()
        {
            // Returns the count that UpdateProcessingTaskListCount reports for the waiting queue.
            return UpdateProcessingTaskListCount(_WaitingTaskList);
        }

        /// <summary>
        /// Labeling 보정 하는 Task가 Processing Task 리스트에 있는지 확인하는 함수.
        /// </summary>
        /// <returns></returns>
        public bool? GetIsLabelNoiseTaskProcessingList()
        {
            bool? _isResult = null;
            // The queue is read only on the UI thread. Any other thread re-enters this method
            // through a synchronous Dispatcher.Invoke, and the UI-thread call fills the result.
            if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                var ctemp = ProcessingTaskList;
                try
                {
                    // Returns true when at least one processing task with a Header has the
                    // label-noise process type.
                    _isResult = ctemp.Count(w => w.Header != null && w.Header.ProcessType.Equals(TaskProcessingTypes.LabelNoiseDetection)) > 0;
                }
                catch (Exception e)
                {
                    Logger.Error(string.Format(_FORMAT_MESSAGE_CONSOLE, "GetIsLabelNoiseTaskWaitingList", e.Message));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("GetIsLabelNoiseTaskWaitingList", e.ToString()));
                    // null means the check failed, not that no task was found. Callers treat null
                    // as a reason to refuse a new job.
                    return null;
                }
            }
            else
            {
                App.Current.Dispatcher.Invoke(() =>
                {
                    _isResult = GetIsLabelNoiseTaskProcessingList();
                });
            }
            return _isResult;
        }

        /// <summary>
        /// Labeling 보정 하는 Task가 Waiting Task 리스트에 있는지 확인하는 함수.
        /// </summary>
        /// <returns></returns>
        public bool? GetIsLabelNoiseTaskWaitingList()
        {
            bool? _isResult = null;
            // Same dispatch pattern as the processing check: read on the UI thread, otherwise
            // marshal the call synchronously to it.
            if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                var ctemp = _WaitingTaskList;
                try
                {
                    // Tasks without a Header are skipped and never counted as label-noise jobs.
                    _isResult = ctemp.Count(w => w.Header != null && w.Header.ProcessType.Equals(TaskProcessingTypes.LabelNoiseDetection)) > 0;
                }
                catch(Exception e)
                {
                    Logger.Error(string.Format(_FORMAT_MESSAGE_CONSOLE, "GetIsLabelNoiseTaskWaitingList", e.Message));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("GetIsLabelNoiseTaskWaitingList", e.ToString()));
                    return null;
                }
            }
            else
            {
                App.Current.Dispatcher.Invoke(() =>
                {
                    _isResult = GetIsLabelNoiseTaskWaitingList();
                });
            }
            return _isResult;
        }

        /// <summary>
        /// Label 보정 작업을 추가 하는 함수.
        /// </summary>
        /// <param name="model"> Label 보정 작업 설정 모델. </param>
        /// <param name="FailMessage"> Fail Message - outer (out, nullable) </param>
        /// <returns> 작업 등록 성공 여부. (Success : true, Fail : false) </returns>
        public bool AddLabelNoiseDetectionJob(LabelNoiseDetectionModel model, out string FailMessage)
        {
            // FailMessage starts empty so that a successful call returns an empty message.
            FailMessage = string.Empty;
            // Each call rescans the queue. A failed check (null) and a found job (true) both
            // refuse the new job with message 1020, first for the waiting list and then for the
            // processing list.
            if (!GetIsLabelNoiseTaskWaitingList().HasValue)
            {
                FailMessage = LocalizationLib.GetLocalizaionString($"String{1020}"); // Label Noise Task is already running.;
                return false;
            }
            else if (GetIsLabelNoiseTaskWaitingList().Value) // Waiting 중인 작업이 있는 경우.
            {
                FailMessage = LocalizationLib.GetLocalizaionString($"String{1020}"); // Label Noise Task is already running.;
                return false;
            }
            else if (!GetIsLabelNoiseTaskProcessingList().HasValue)
            {
                FailMessage = LocalizationLib.GetLocalizaionString($"String{1020}"); // Label Noise Task is already running.
                return false;
            }
            else if (GetIsLabelNoiseTaskProcessingList().Value) // Processing 중인 작업이 있는 경우.
            {
                FailMessage = LocalizationLib.GetLocalizaionString($"String{1020}"); // Label Noise Task is already running.
                return false;
            }

            // The project is looked up by the model's ProjectKey in the main window's project
            // list, not in ProjectUnits.
            ProjectContentModel temp = ((System.Windows.Application.Current.MainWindow.DataContext as MainWindowViewModel).Project.ProjectList.FirstOrDefault(p => p.ProjectInfo.PrimaryKey.Equals(model.ProjectKey)));
            if (temp == null)
            {
                FailMessage = LocalizationLib.GetLocalizaionString($"String{1003}");// "No Project information.";
                return false;
            }

            ProjectUnitViewModel targetProjectViewModel = temp.ViewModel;

            // A project without classes cannot be checked per class, so it is refused with message
            // 1007.
            if (targetProjectViewModel.ClassInfo.ClassList.Count == 0)
            {
                FailMessage = LocalizationLib.GetLocalizaionString($"String{1007}"); // No class information exists.
                return false;
            }

            bool checkClass = true;
            List<Guid> _classList = targetProjectViewModel.ClassInfo.ClassList.Select(c => c.PrimaryKey).ToList();

            List<ImageModel> imgList = null;

            switch (model.TargetDataSet)
            {
                case LabelNoiseDetectionModel.TargetSet.All:
                    checkClass = false;
                    // All covers Train, Validation and Test images; TrainVal leaves out Test, and
                    // Test keeps only Test images.
                    imgList = targetProjectViewModel.ImageList.Where(img => img.Set == ImageSet.Validation || img.Set == ImageSet.Train || img.Set == ImageSet.Test).ToList();
                    break;
                case LabelNoiseDetectionModel.TargetSet.TrainVal:
                    imgList = targetProjectViewModel.ImageList.Where(img => img.Set == ImageSet.Train || img.Set == ImageSet.Validation).ToList();
                    break;
                case LabelNoiseDetectionModel.TargetSet.Test:
                    imgList = targetProjectViewModel.ImageList.Where(img => img.Set == ImageSet.Test).ToList();
                    break;
            }

            foreach (Guid _key in _classList)
            {
                // Counts the images whose selected class matches this key. Images without a
                // selected class are never counted.
                int count = imgList.Where(img => img.SelectedClass != null && img.SelectedClass.PrimaryKey.Equals(_key)).Count();
                if (model.Capacity == LabelNoiseDetectionModel.ModelCapacity.Large)
                {
                    // Each class needs 200 images for Large capacity and 100 otherwise. For
                    // example, with Large and classes of 250 and 150 images, the second class
                    // fails and the job is refused with message 1021.
                    checkClass = count >= 200;
                }
                else
                {
                    checkClass = count >= 100;
                }
                if (!checkClass)
                {
                    FailMessage = LocalizationLib.GetLocalizaionString($"String{1021}");// "Since the image per class is too small, Capacity is adjusted to small.";
                    return false;
                }
            }

            // Turns the job's capacity into the training capacity used to pick the base model
            // path.
            TrainModelCapacities _capacityLevel = (model.Capacity == LabelNoiseDetectionModel.ModelCapacity.Large)
                ? TrainModelCapacities.Large
                : TrainModelCapacities.Small;
            // Both queues are checked again just before enqueuing. The job is added only when each
            // check returns a value and that value is false.
            if ((GetIsLabelNoiseTaskWaitingList().HasValue.Equals(true) & GetIsLabelNoiseTaskWaitingList().Equals(false))
                && (GetIsLabelNoiseTaskProcessingList().HasValue.Equals(true) & GetIsLabelNoiseTaskProcessingList().Equals(false)))
            {
                // Passes snapshot lists (ToList) of the classes and images, the augmentation
                // settings, the pixel-wise flag, and the model paths. The base model path is for
                // Segmentation at the chosen capacity. The out value is discarded and the result
                // is whether the job was enqueued.
                return AddLabelNoiseDetectionWaiting(model, targetProjectViewModel.ProjectInfo, targetProjectViewModel.WizardAugDataModel, targetProjectViewModel.ClassInfo.ClassList.ToList(), targetProjectViewModel.ImageList.ToList(), targetProjectViewModel.PixelWiseChecked, targetProjectViewModel.GetTrainModelDirPath(), targetProjectViewModel.GetNewTrainBaseModelPath(ProjectType.Segmentation, _capacityLevel, "weights"), out var _);
            }
            
            // Reached when the recheck finds a running or waiting job, or when a check fails.
            return false;
        }
        #endregion

        #region Waiting / Training / Done 
        /// <summary>
        /// Fields behind the waiting, processing and done views and their commands. They are
        /// exposed through properties defined elsewhere in this class.
        /// </summary>
        private bool _IsProcessingFocused = false;
        private RelayCommand<object> _CommandSelectedTaskFocus = null;
        private RelayCommand<object> _CommandWaitingUpAndDown = null;
        private RelayCommand<object> _CommandWaitingDelete = null;

        private RelayCommand _CommandTaskStart = null;

        private RelayCommand<BaseTaskItemModel> _CommandTaskStop = null;

        private RelayCommand _CommandTaskAllStop = null;

        private string _StartButtonBackground = "";

        /// <summary>
        /// Volatile so that the processing total can be read safely from threads outside the UI
        /// thread.
        /// </summary>
        private volatile int _ProcessingTotalCount = 0;
        private ObservableCollection<BaseTaskItemModel> _ProcessingTaskList = new ObservableCollection<BaseTaskItemModel>();

        /// <summary>
        /// Task Manager UserControl의 Grid에서 공통으로 사용하는 SelectedItem.
        /// 하나만 선택되어야 하므로 Waiting / Processing / Done List의 SelectedItem 변경 시 처리해 주고,
        /// 현재 TaskItem의 Visibility에 따라서 값을 넣어주어야 함.
        /// </summary>
        private BaseTaskItemModel _SelectedTask = null;
        /// <summary>
        /// Selected item of the processing grid, kept apart from the shared _SelectedTask described
        /// above.
        /// </summary>
        private BaseTaskItemModel _SelectedProcessingTask = null;

        /// <summary>
        /// 현재 학습 결과를 처리 중인 Train Task (ProcessTrainTaskItem).
        /// </summary>
        private TaskItemTrainModel TaskItem { get; set; }


        /// <summary>
        /// Queue of tasks waiting to run; GetCountTaskWaiting and GetIsLabelNoiseTaskWaitingList
        /// both read it.
        /// </summary>
        private ObservableCollection<BaseTaskItemModel> _WaitingTaskList = new ObservableCollection<BaseTaskItemModel>();
        private BaseTaskItemModel _SelectedWaitingTask = null;
        #endregion

        #region ParameterTuning
        /// <summary>
        /// Returned by GetIsTaskStarting; volatile so that readers on other threads see its latest
        /// value.
        /// </summary>
        private volatile bool _IsTaskStarting = false;
        private volatile bool _IsLoading = false;

        private RelayCommand<BaseTaskItemModel> _CommandCopyCondition = null;

        /// <summary>
        /// Holds the parameter panels for the training wizard.
        /// </summary>
        private List<FrameworkElement> _InnerTrainParameters = new List<FrameworkElement>();

        private RelayCommand _CommandConditionInit = null;
        private RelayCommand _CommandAddToWaitingList = null;
        #endregion

        #region TrainWizard_150

        // Project Item Selected Change Event
        private ProjectUnitViewModel _TrainWizardProjectUnit = null;

        /// <summary>
        /// Augmentation settings for the training wizard, created with the view model.
        /// </summary>
        private AugmentationViewModel _TrainAugmentation = new AugmentationViewModel();

        private FrameworkElement _TrainParameter = null;

        /// <summary>
        /// 클래스별 가중치 설정.
        /// </summary>
        private ClassWeightViewModel _TrainClassWeights = new ClassWeightViewModel();

        /// <summary>
        /// Advanced 옵션에서 Resize 값, Patch 값 모두 선택해서 모델 학습 시키는 체크 박스 값.
        /// - False면 Patch Size만 선택해서 All Fit Model만 학습시킴.
        /// </summary>
        private bool _IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = false;

        /// <summary>
        /// View element for the training step that follows evaluation.
        /// </summary>
        private FrameworkElement _AfterEvaluateTrain = null;

        /// <summary>
        /// List of trained models; it is null until it is assigned.
        /// </summary>
        private ObservableCollection<TrainDataModel> _TrainedList = null;
        #endregion
    }
}
