/*
 * Coordinates the application's main window. It owns the project and model-center view models,
 * creates the resize, visual labeler and feature visualizer view models when their views are
 * entered, and sets ViewType to choose which one is shown. Keyboard and mouse-wheel input arrives
 * as commands that carry WPF event args. It is routed by current view and exact modifier set to
 * the selected project's view model or to the resize view model, after guards on text-box focus,
 * the home screen and active drawing. View and language changes arrive as ViewChangeMessage on the
 * default messenger; CheckViewChangeMessage finishes each view's setup before it assigns ViewType.
 * Closing takes two passes: OnClosing cancels the first close, saves or synchronizes the projects
 * asynchronously, then sets _isClosingConfirmed and closes again so the second pass goes through.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using TalmeVo.Localization;
using DalmeDor.Message;
using DalmeDor.Model.Core;
using DalmeDor.Model.OldData;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using DalmeDor.Utility;
using PelvoNia.DataBase;
using PelvoNia.ImageService;
using CyteVel.CoreService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using TalmeVo;
using System.Collections.ObjectModel;
using System.Globalization;
using CyteVel.Dialogs;
using CyteVel.ViewModels;
using CyteVel.ViewModels.Base;
using CyteVel.Views.OldViews;
using CyteVel.Views.OldViews.FeatureVisualizer;
using CyteVel.Views.OldViews.VisualLabeler;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Task = System.Threading.Tasks.Task;

namespace CyteVel
{
    /// <summary>
    /// Holds one ProjectViewModel and one ModelCenterViewModel, both created in InitData. Project
    /// is re-created only when it is found null while loading a file, and ModelCenter only when it
    /// is null on entering the model center. Resize, VisualLabeler and FeatureVisualizer are built
    /// when their view is entered and set back to null when it is left. So code that reads those
    /// three outside their own view has to allow for null.
    /// </summary>
    public class MainWindowViewModel : BaseViewModel
    {
        #region >> ================================= Properity =================================   

        /// <summary>
        /// True while a long save, close or high-resolution resize step runs. Every flow that sets
        /// it true sets it back to false on its normal path. The save-and-close flow also clears it
        /// in its catch block before it reports the error.
        /// </summary>
        private bool _projectProcess = false;

        public bool ProjectProcess
        {
            get
            {
                return _projectProcess;
            }

            set
            {
                _projectProcess = value;
                // Raises the change by its literal name, unlike the other properties, which use
                // the expression form. Renaming this property means editing the string as well, or
                // bindings stop updating.
                RaisePropertyChanged("ProjectProcess");
            }
        }

        /// <summary>
        /// Status text shown next to ProjectProcess. The save loops rewrite it once per project
        /// with that project's name, so the user can see which project is being processed.
        /// </summary>
        private string _processMessage;

        public string ProcessMessage
        {
            get
            {
                return _processMessage;
            }

            set
            {
                _processMessage = value;
                RaisePropertyChanged("ProcessMessage");
            }
        }

        /// <summary>
        /// CheckViewChangeMessage also reads and writes SelectedProject through this field
        /// directly. That path does not go through the Project setter, so it raises no Project
        /// change notification. The setter runs only when the whole ProjectViewModel is replaced.
        /// </summary>
        private ProjectViewModel _projectViewModel;

        public ProjectViewModel Project
        {
            get { return _projectViewModel; }
            set
            {
                _projectViewModel = value;
                RaisePropertyChanged(() => Project);
            }
        }

        private ResizeViewModel _resizeViewModel;

        public ResizeViewModel Resize
        {
            get { return _resizeViewModel; }
            set
            {
                _resizeViewModel = value;
                RaisePropertyChanged(() => Resize);
            }
        }

        /// <summary>
        /// Kept across view switches. The ModelCenter case of CheckViewChangeMessage reuses it and
        /// only replaces its ProjectUnits. ChangeLanguage dereferences it without a null check at
        /// its end, so it must stay non-null after InitData.
        /// </summary>
        private ModelCenterViewModel _modelCenter;

        public ModelCenterViewModel ModelCenter
        {
            get { return _modelCenter; }
            set
            {
                _modelCenter = value;
                RaisePropertyChanged(() => ModelCenter);
            }
        }

        /// <summary>
        /// Starts at Project, so shortcuts and the mouse wheel work before any view message
        /// arrives. It is assigned only at the end of CheckViewChangeMessage, after that view's
        /// setup has succeeded.
        /// </summary>
        private ViewMode _viewType = ViewMode.Project;

        public ViewMode ViewType
        {
            get { return _viewType; }
            set
            {
                _viewType = value;
                RaisePropertyChanged(() => ViewType);
            }
        }

        /// <summary>
        /// Non-null only from the VisualLabeler view change until the labeler's Closed handler
        /// runs. That handler sets it to null before it sends the message that returns to the
        /// project view.
        /// </summary>
        private VisualLabelerViewModel _visualLabeler;

        public VisualLabelerViewModel VisualLabeler
        {
            get { return _visualLabeler; }
            set
            {
                _visualLabeler = value;
                RaisePropertyChanged(() => VisualLabeler);
            }
        }

        /// <summary>
        /// Non-null only from the FeatureVisualizer view change until its Closed handler runs. The
        /// handler writes the train models and class choices back to the project, then sets this to
        /// null.
        /// </summary>
        private FeatureVisualizerViewModel _featureVisualizer;

        public FeatureVisualizerViewModel FeatureVisualizer
        {
            get { return _featureVisualizer; }
            set
            {
                _featureVisualizer = value;
                RaisePropertyChanged(() => FeatureVisualizer);
            }
        }


        #endregion

        #region >> ================================= 테스트 ================================= 

        public bool IsJobManagerProcessing { get; set; }

        #endregion

        #region >> ================================= ICommand =================================

        /// <summary>
        /// Bound in InitCommand to OnClosing. The parameter is cast to CancelEventArgs there, so
        /// the view has to pass the Closing event args as the command parameter.
        /// </summary>
        public ICommand ClosingCommand { get; set; }

        /// <summary>
        /// Runs OnLoadedView once the view is loaded. That is where a project path given on the
        /// command line is opened and the recent session list is shown.
        /// </summary>
        public ICommand LoadedViewCommand { get; set; }

        /* KeyDown 명령어 초기화. 교수님 제안 단축키 기능들 */
        public ICommand ShortCutKeyDownCommand { get; set; }

        /* KeyUp 명령어 초기화 */
        public ICommand ShortCutKeyUpCommand { get; set; }

        /// <summary>
        /// A new RelayCommand is built on every read of this property, unlike the commands that
        /// InitCommand creates once. Each instance forwards the wheel args to OnPreviewMouseWheel.
        /// </summary>
        public ICommand MouseWheelCommand
        {
            get
            {
                return new RelayCommand<MouseWheelEventArgs>(OnPreviewMouseWheel);
            }
        }

        /* 단축키 - Debug Map */
        public ICommand RunDebugMapCommand { get; set; }

        /* 단축키 - Clear Label */
        public ICommand ClearLabelCommand { get; set; }

        /* 단축키 - Go Feature Visualizer */
        public ICommand GoFeatureVisualizerCommand { get; set; }

        /* 단축키 - Auto Set */
        public ICommand RunAutoSetCommand { get; set; }

        /* 단축키 - Visual Labeler */
        public ICommand GoVisualLabelerCommand { get; set; }

        /* 단축키 - ClassEdit*/
        public ICommand ClassEditCommand { get; set; }

        /* 단축키 - Model Info */
        public ICommand OpenModelInfoCommand { get; set; }

        /* 단축키 - Report */
        public ICommand GoReportCommand { get; set; }

        /* 단축키 - LabelNoise */
        public ICommand GoLabelNoiseCommand { get; set; }

        //#########################################################################################################

        private void OnPreviewMouseWheel(MouseWheelEventArgs obj)
        {
            // Unlike the key shortcuts, the wheel acts only while a drawing is in progress on the
            // selected project. Outside the project view, with no selected project view model, or
            // when no drawing is active, it returns without touching the event.
            if (ViewType != ViewMode.Project)
            {
                return;
            }
            if (Project == null || Project.SelectedProject == null || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (!Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            Logger.Info("MainWindowViewModel OnPreviewMouseWheel Command Called");

            ProjectUnitViewModel model = Project.SelectedProject.ViewModel;

            // A positive Delta (wheel turned away from the user) passes true to
            // ControlMagicRangeThreshold and a negative Delta passes false. A zero Delta matches
            // neither branch, so the range is left unchanged.
            if (obj.Delta > 0)
            {
                model.ControlMagicRangeThreshold(true);
            }
            if (obj.Delta < 0)
            {
                model.ControlMagicRangeThreshold(false);
            }
        }

        /* 단축키 - SaveAll */
        public ICommand SaveAllCommand { get; set; }

        #endregion

        #region >> ================================= View Component =================================

        /// <summary>
        /// Set only at the end of a confirmed close. The Close call that follows raises Closing
        /// again, and OnClosing then returns at its first line without cancelling, so the window
        /// closes.
        /// </summary>
        private bool _isClosingConfirmed = false;         // 닫기 확인 플래그

        #endregion


        #region ICommand Command - Initialize

        private void OnSaveAllCommand()
        {
            // Uses the Save All menu item's enabled state as the gate, so the shortcut does
            // nothing whenever that menu item would be disabled. SaveAll itself does no such
            // check, and a MenuMessage reaches it directly.
            if (Project == null || Project.MenuControl.IsEnabledSaveAllMenu == false)
            {
                return;
            }

            SaveAll();
        }

        /* 단축키 기능 - Label Noise Command*/
        private void OnGoLabelNoiseCommand()
        {
            // The common guard for the parameterless shortcut handlers below: project view only,
            // with a selected project that has a view model. Each failing condition returns
            // without logging.
            if (ViewType != ViewMode.Project
                || Project == null
                || Project.SelectedProject == null
                || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            // Ignored while the drawing surface reports an active drawing. This check comes before
            // the project-type test, so a blocked shortcut is never logged.
            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            // Label noise detection is offered only for classification projects with single-image
            // input. Any other type or input combination returns silently.
            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.Classification ||
                Project.SelectedProject.ViewModel.ProjectInfo.InputType != ImageInputType.Single)
            {
                return;
            }

            Logger.Info("[ ShortCut ] MainWindowViewModel OnGoLabelNoiseCommand Called");

            Project.SelectedProject.ViewModel.OnGoLabelNoiseDetectionCommand();
        }

        /* 단축키 기능 - Report Command*/
        private void OnGoReportCommand()
        {
            // Unlike class edit, auto set or clear label, the report shortcut skips the
            // TaskManagerException check, so it stays available whenever the common guard and the
            // drawing check pass.
            if (ViewType != ViewMode.Project 
                || Project == null 
                || Project.SelectedProject == null 
                || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            Logger.Info("[ ShortCut ] MainWindowViewModel OnGoReportCommand Called");

            // Dispatches through ProjectViewModel.OnMenuCommand with the string key "GoReport".
            // This is the same entry point that the Ctrl shortcuts use for "New", "Save", "Open"
            // and "SaveAs", so the key has to match what OnMenuCommand recognises.
            Project.OnMenuCommand("GoReport");
           
        }

        /* 단축키 기능 - Model Info Command*/
        private void OnOpenModelInfoCommand()
        {
            if (ViewType != ViewMode.Project
                || Project == null
                || Project.SelectedProject == null
                || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            Logger.Info("[ ShortCut ] MainWindowViewModel OnOpenModelInfoCommand Called");

            // Opens the model info window of the selected project. No project-type or task-manager
            // check is made here.
            Project.SelectedProject.ViewModel.OnOpenModelInfo();
        }

        /* 단축키 기능 - Class Edit Command*/
        private void OnClassEditCommand()
        {
            if (ViewType != ViewMode.Project
                || Project == null
                || Project.SelectedProject == null
                || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            // task manager 가 널이 아니며 trainJob_first_run이 실행되며 Iterate 이거나 (아직 결과가 생성되지 않았음. train 상태임.) 
            // mode가 정제모드일 경우.
            if (Project.SelectedProject.ViewModel.TaskManagerException())
            {
                return;
            }

            Logger.Info("[ ShortCut ] MainWindowViewModel OnClassEditCommand Called");

            // Opens the class edit window only after the TaskManagerException check above has
            // returned false.
            Project.SelectedProject.ViewModel.OnOpenClassEditWindowCommand();
        }

        /* 단축키 기능 - Visual Labeler Command*/
        private void OnGoVisualLabelerCommand()
        {
            if (ViewType != ViewMode.Project
                || Project == null
                || Project.SelectedProject == null
                || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            // The TaskManagerException check also blocks auto set, clear label, Ctrl+V, Ctrl+C,
            // Ctrl+R, Ctrl+W and Ctrl+Shift+S. A true result makes each of these shortcuts return
            // silently without setting Handled.
            if (Project.SelectedProject.ViewModel.TaskManagerException())
            {
                return;
            }

            // 프로젝트 타입이 세그멘테이션 이고 이미지인풋인지 인풋 타입이다.
            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.Segmentation 
                ||
                Project.SelectedProject.ViewModel.ProjectInfo.InputType != ImageInputType.Single)
            {
                return;
            }

            Logger.Info("[ ShortCut ] MainWindowViewModel OnGoVisualLabelerCommand Called");

                // Hands over to the selected project's command. When this class receives a
                // ViewChangeMessage with the VisualLabeler index, CheckViewChangeMessage builds
                // the labeler view model and checks image size, class count and running tasks.
                Project.SelectedProject.ViewModel.OnGoVisualLabelerCommand();
        }

        /* 단축키 기능 - Auto Set Command*/
        private void OnRunAutoSetCommand()
        {
            if (ViewType != ViewMode.Project
                || Project == null
                || Project.SelectedProject == null
                || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.TaskManagerException())
            {
                return;
            }

            // One-class learning projects are excluded from auto set. Every other project type
            // passes on to ShortCutRunAutoset.
            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                return;
            }

            Logger.Info("[ ShortCut ] MainWindowViewModel OnRunAutoSetCommand Called");

            Project.SelectedProject.ViewModel.ShortCutRunAutoset();
        }


        /* 단축키 기능 - Go Feature Visualizer Command*/
        private void OnGoFvCommand()
        {
            if (ViewType != ViewMode.Project
                || Project == null
                || Project.SelectedProject == null
                || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            // 프로젝트 타입이 분류 이고 이미지인풋인지 인풋 타입이다.
            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.Classification 
                ||
                Project.SelectedProject.ViewModel.ProjectInfo.InputType != ImageInputType.Single)
            {
                return;
            }

            Logger.Info("[ ShortCut ] MainWindowViewModel OnGoFvCommand Called");

            // Same project-type test as label noise: classification with single-image input. No
            // task-manager check is made before the visualizer is opened.
            Project.SelectedProject.ViewModel.OnGoFeatureVisualizerCommand();
        }

        /* 단축키 기능 - Clear Lable Command  */
        private void OnClearLabelCommand()
        {
            if (ViewType != ViewMode.Project
                || Project == null
                || Project.SelectedProject == null
                || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.TaskManagerException())
            {
                return;
            }

            Logger.Info("[ ShortCut ] MainWindowViewModel OnClearLabelCommand Called");

            // Clears labels of the selected project through its own shortcut handler. Which images
            // are affected is decided inside ShortCutClearLabel.
            Project.SelectedProject.ViewModel.ShortCutClearLabel();
        }

        /* 단축키 기능 - Label Debug Map Command */
        private void OnRunDebugCommand()
        {
            // Uses split guards instead of one combined condition, with the same effect: project
            // view, a selected project with a view model, and no active drawing.
            if (ViewType != ViewMode.Project)
            {
                return;
            }

            if (Project == null || Project.SelectedProject == null || Project.SelectedProject.ViewModel == null)
            {
                return;
            }

            if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
            {
                return;
            }

            // Only classification projects react. For other project types the shortcut returns
            // after the guards, with nothing toggled and nothing logged.
            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType == ProjectType.Classification)
            {
                Logger.Info("[ ShortCut ] MainWindowViewModel OnRunDebugCommand Called");

                // visual debug 가시성을 토글해줌.
                Project.SelectedProject.ViewModel.DataVisible.IsContainVisualDebug = !Project.SelectedProject.ViewModel.DataVisible.IsContainVisualDebug;

                // The flag is flipped before the map refresh, so OnShowMapCommand sees the new
                // value. Pressing the shortcut twice returns the debug map to its first state.
                Project.SelectedProject.ViewModel.OnShowMapCommand("Debug");
            }
        }

        #endregion

        #region >> initialize

        public MainWindowViewModel()
        {
            // Order matters here: InitData creates Project and ModelCenter, and ChangeLanguage
            // below writes into both. Commands and messenger handlers are registered before the
            // first language change runs.
            InitData();

            InitCommand();

            InitMessenger();

            // Set initial language.
            string language = CyteVel.Properties.Settings.Default.Locale;
            // Applies the stored locale at startup. ChangeLanguage also writes the locale back to
            // settings and saves them, so a locale name that GetCultureInfo rejects throws here,
            // inside the constructor.
            ChangeLanguage(language);
        }

        /* 데이터 초기화. */
        private void InitData()
        {
            // Project is created first because ModelCenter and the later steps of the constructor
            // assume it exists.
            Project = new ProjectViewModel();

            ModelCenter = new ModelCenterViewModel();

            // Any exception from the extra-facilities init or the GPU query is only logged, so
            // construction goes on. In that case ListGPUFreeMemory keeps whatever value it had.
            try
            {
                // Runs before the GPU query inside the same try block. If it throws,
                // GetGPUFreeMemory is never called.
                UnitFunction.TalmeVo_ExtraFacilitiesInit();

                // All GPU's Free Memory
                ModelCenter.ListGPUFreeMemory = GetGPUFreeMemory();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
            }
        }

        /* 커맨드 초기화 */
        private void InitCommand()
        {
            // The load, closing, key and wheel commands take the raw event args, so the view must
            // pass them as command parameters. The shortcut commands are parameterless
            // RelayCommands that read state from the selected project.
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            ClosingCommand = new RelayCommand<object>(OnClosing);
            ShortCutKeyDownCommand = new RelayCommand<KeyEventArgs>(OnShortCutKeyDownCommand);
            ShortCutKeyUpCommand = new RelayCommand<KeyEventArgs>(OnShortCutKeyUpCommand);
            RunDebugMapCommand = new RelayCommand(OnRunDebugCommand);
            ClearLabelCommand = new RelayCommand(OnClearLabelCommand);
            GoFeatureVisualizerCommand = new RelayCommand(OnGoFvCommand);
            RunAutoSetCommand = new RelayCommand(OnRunAutoSetCommand);
            GoVisualLabelerCommand = new RelayCommand(OnGoVisualLabelerCommand);
            ClassEditCommand = new RelayCommand(OnClassEditCommand);
            OpenModelInfoCommand = new RelayCommand(OnOpenModelInfoCommand);
            GoReportCommand = new RelayCommand(OnGoReportCommand);
            GoLabelNoiseCommand = new RelayCommand(OnGoLabelNoiseCommand);
            SaveAllCommand = new RelayCommand(OnSaveAllCommand);
        }

        /* 메신저 등록 */
        private void InitMessenger()
        {
            // Both registrations use this instance as recipient. They are removed only by
            // Unregister at the end of a confirmed close, so the handlers stay live for the whole
            // lifetime of the window.
            Messenger.Default.Register<ViewChangeMessage>(this, OnGetMessage);
            Messenger.Default.Register<MenuMessage>(this, OnMenuMessage);
        }

        /// <summary>
        /// Removes both message registrations. It is called after the project's own registrations
        /// have been removed, just before the final Close.
        /// </summary>
        private void Unregister()
        {
            // messenger unregister
            Messenger.Default.Unregister<ViewChangeMessage>(this);
            Messenger.Default.Unregister<MenuMessage>(this);
        }


        #endregion

        #region <- Init KeyDown/KeyUp Command & Method ->

        private void OnShortCutKeyUpCommand(KeyEventArgs key)
        {
            // Only modifier releases are handled. Any other key-up falls through the switch with
            // no effect, and Handled is left untouched.
            switch (key.Key)
            {
                /* Shift Handling **********************************
				 *  
				 ***************************************************/
                case Key.LeftShift:
                // Releasing either Shift key clears the shift flags and the square constraint on
                // every open project, not only the selected one, and clears Resize's shift flag.
                // No project then keeps a pressed-Shift state after a switch of project or view.
                case Key.RightShift:

                    if (Project != null && Project.ProjectList != null)
                    {
                        foreach (var project in Project.ProjectList)
                        {
                            if (project != null)
                            {
                                // Resets both shift flags. The Shift branch of the key-down
                                // handler sets _isDownShiftKey, and nothing else in this class
                                // sets the context flag.
                                project.ViewModel._isDownShiftKey = false;
                                project.ViewModel._isContextShiftKeyDown = false;

                                if (project.ViewModel.Drawing != null)
                                {
                                    project.ViewModel.Drawing.SetSquare(false);
                                }
                            }
                        }
                    }

                    if (Resize != null)
                    {
                        Resize._isDownShiftKey = false;
                    }

                    break;

                /* Control Handling **********************************
				 *  
				 ***************************************************/
                case Key.LeftCtrl:
                // Releasing either Ctrl key clears the ctrl flags on every project and on Resize.
                // Key-down sets these flags only for LeftCtrl, in the Ctrl branch and in the
                // resize view.
                case Key.RightCtrl:

                    if (Project != null && Project.ProjectList != null)
                    {
                        foreach (var project in Project.ProjectList)
                        {
                            if (project != null)
                            {
                                project.ViewModel._isDownCtrlKey = false;

                                if (project.ViewModel.Drawing != null)
                                {
                                    project.ViewModel.Drawing._isLeftCtrlAdded = false;
                                }
                            }
                        }
                    }

                    if (Resize != null)
                    {
                        Resize._isDownCtrlKey = false;
                    }

                    break;
            }
        }

        private void OnShortCutKeyDownCommand(KeyEventArgs key)
        {
            // Logs the modifier set from the static Keyboard state, which is also what picks the
            // branch below. The event args do not decide the modifier branch.
            Logger.Info("[ ShortCut ] Modifier is " + Keyboard.Modifiers + " and Key is " + key.Key);

            // 아무것도 없으면 return
            if (key == null)
            {
                return;
            }

            // a. 프로젝트 뷰일 때 단축키
            if (ViewType == ViewMode.Project)
            {
                // In the project view a key is processed only with a selected project that has a
                // view model and no open dialog. The exact modifier set then picks one branch.
                if (Project == null || Project.SelectedProject == null)
                {
                    return;
                }

                if (Project.SelectedProject.ViewModel == null)
                {
                    return;
                }

                // 만약 해당 타이밍에 다이얼로그가 열려있다면 return 한다.
                if (Project.SelectedProject.ViewModel.IsDialogVisible)
                {
                    return;
                }

                // Exact match: this branch runs only when no modifier is held. Ctrl alone, Shift
                // alone and Alt alone each have their own branch. A mixed set that includes Ctrl
                // or Shift reaches the masked branch further down.
                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    #region ----- 모디파이어 키 입력이 없을 때, 팔레트를 선택하는 숫자를 체크한다. -----

                    // F1-F10 클래스 단축키의 경우...
                    if (key.Key == Key.F1 || key.Key == Key.F2 || key.Key == Key.F3 || key.Key == Key.F4 || key.Key == Key.F5
                                              || key.Key == Key.F6 || key.Key == Key.F7 || key.Key == Key.F8 || key.Key == Key.F9
                                              || key.Key == Key.System && key.SystemKey == Key.F10 || key.Key == Key.F11 || key.Key == Key.F12)
                    {
                        // 프로젝트가 없거나 VM이 Null인 경우 return
                        if (Project == null || Project.SelectedProject == null || Project.SelectedProject.ViewModel == null)
                        {
                            return;
                        }

                        // 홈이 visible일 때에도 return
                        if (Project.HomeVisible)
                        {
                            return;
                        }

                        // WPF reports F10 as Key.System with SystemKey F10, which is why the
                        // condition above tests it in that form. The key is marked handled before
                        // the class is set.
                        key.Handled = true;

                        // Maps F1..F12 to 0..11 by subtracting the Key values, which are
                        // consecutive, so F3 gives 2. For F10, key.Key is Key.System and the
                        // difference is not a class index, so the SystemKey check below replaces
                        // it with 9.
                        int index = (int)key.Key - (int)Key.F1;   

                        if(key.SystemKey == Key.F10)
                        {
                            index = 9;
                        }

                        // F11 and F12 pass 10 and 11, so any limit on the index is up to
                        // ShortCutSetClass. The single-key switch below still runs for the same
                        // key.
                        Project.SelectedProject.ViewModel.ShortCutSetClass(index);
                    }
                    #endregion ------------------------

                    // Most cases below share one guard: no focused text box, home screen hidden,
                    // and no active drawing. A failing guard returns with Handled still false, so
                    // the key reaches its normal target, for example a letter typed into a text
                    // box.
                    switch (key.Key)
                    {
                        /* T. Train으로 이동하는 단축키 */
                        case Key.T:
                            if (Project.HomeVisible || Project.SelectedProject.ViewModel.Drawing.OnDrawing() ||
                                Project.SelectedProject.ViewModel.IsFocusTextBox)
                            {
                                return;
                            }

                            key.Handled = true;

                            // Switches the image list to the Train set by its string name. V and E
                            // below do the same with "Validation" and "Test".
                            Project.SelectedProject.ViewModel.OnImageSetChangeCommand("Train");

                            break;

                        /* V. Validation으로 이동하는 단축키 */
                        case Key.V:
                            if (Project.HomeVisible || 
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing() ||
                                Project.SelectedProject.ViewModel.IsFocusTextBox)
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.OnImageSetChangeCommand("Validation");

                            break;

                        /* E. Test로 이동하는 단축키 */
                        case Key.E:
                            if (Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing() ||
                                Project.SelectedProject.ViewModel.IsFocusTextBox)
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.OnImageSetChangeCommand("Test");

                            break;

                        /* ESC. ROI나 단축키 등 사이드바를 닫는 처리 */
                        case Key.Escape:
                            // With the home screen up or no drawing active, Escape closes the ROI,
                            // Crop, Label and Mask panels and returns to the arrow tool in select
                            // mode, leaving the key unhandled. Only during a drawing does it reset
                            // the tool with "Init" and mark the key handled.
                            if (Project.HomeVisible ||
                                !Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowROI = false;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowCrop = false;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel = false;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask = false;
                                Project.SelectedProject.ViewModel.OnSelectToolCommand("Arrow");
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsSelectMode = true;
                            }
                            else
                            {
                                if (Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                                {
                                    key.Handled = true;

                                    Project.SelectedProject.ViewModel.OnSelectToolCommand("Init");
                                }
                            }

                            break;

                        // Only the main-keyboard plus and minus keys are caught here. Numeric
                        // keypad keys have different Key values and fall to the default case.
                        case Key.OemPlus:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            // Zooms the canvas one step through the drawing surface; minus below
                            // does the reverse.
                            Project.SelectedProject.ViewModel.Drawing.OnZoomScalePlusCommand();

                            break;

                        case Key.OemMinus:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.OnZoomScaleMinusCommand();

                            break;

                        // 9 sets the Fit display. SelectedDisplayMode is given the same string
                        // afterwards so the display-mode selector matches what SetDisplay applied.
                        case Key.D9:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.SetDisplay("Fit");

                            //DisplayMode 스트링 값 일치 시키기
                            Project.SelectedProject.ViewModel.SelectedDisplayMode = "Fit";



                            break;

                        // 0 sets the "Origin" display with no modifier. Ctrl+0 in the next branch
                        // passes "Original (1:1)", so the two keys use different mode strings.
                        case Key.D0:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.SetDisplay("Origin");

                            //DisplayMode 스트링 값 일치 시키기
                            Project.SelectedProject.ViewModel.SelectedDisplayMode = "Origin";

                            break;

                        // 1 to 3 toggle overlay layers. For project types other than one-class
                        // learning they flip mask, label and result, and the view is redrawn with
                        // OnShowDataCommand. For one-class learning they flip contours, guides and
                        // score map, redrawn with "Detect", "Guide" or "Map".
                        case Key.D1:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            // The project type is tested after the common guard. Both branches
                            // mark the key handled, so 1 is consumed for every project type once
                            // the guard passes.
                            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                            {
                                key.Handled = true;

                                // 가시성 변경
                                Project.SelectedProject.ViewModel.DataVisible.IsContainMask = !Project.SelectedProject.ViewModel.DataVisible.IsContainMask;

                                Project.SelectedProject.ViewModel.OnShowDataCommand();
                            }
                            else
                            {
                                key.Handled = true;

                                Project.SelectedProject.ViewModel.DataVisible.IsContainContours = !Project.SelectedProject.ViewModel.DataVisible.IsContainContours;

                                Project.SelectedProject.ViewModel.OnShowOCLDataCommand("Detect");
                            }

                            break;

                        case Key.D2:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                            {
                                key.Handled = true;

                                // 가시성 변경
                                Project.SelectedProject.ViewModel.DataVisible.IsContainLabel = !Project.SelectedProject.ViewModel.DataVisible.IsContainLabel;

                                Project.SelectedProject.ViewModel.OnShowDataCommand();
                            }
                            else
                            {
                                key.Handled = true;

                                Project.SelectedProject.ViewModel.DataVisible.IsContainGuides = !Project.SelectedProject.ViewModel.DataVisible.IsContainGuides;

                                Project.SelectedProject.ViewModel.OnShowOCLDataCommand("Guide");
                            }

                            break;
                        case Key.D3:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                            {
                                key.Handled = true;

                                Project.SelectedProject.ViewModel.DataVisible.IsContainResult = !Project.SelectedProject.ViewModel.DataVisible.IsContainResult;

                                Project.SelectedProject.ViewModel.OnShowDataCommand();
                            }
                            else
                            {
                                key.Handled = true;

                                Project.SelectedProject.ViewModel.DataVisible.IsContainScoreMap = !Project.SelectedProject.ViewModel.DataVisible.IsContainScoreMap;

                                Project.SelectedProject.ViewModel.OnShowOCLDataCommand("Map");
                            }

                            break;
                        // 4 and 5 toggle the probability and uncertainty maps only for project
                        // types other than classification and one-class learning. Classification
                        // returns before the guard, and one-class learning skips the block, so in
                        // both the key stays unhandled.
                        case Key.D4:

                            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                            {
                                if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType ==
                                    ProjectType.Classification)
                                {
                                    return;
                                }
                                if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                    Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                                {
                                    return;
                                }

                                key.Handled = true;

                                Project.SelectedProject.ViewModel.DataVisible.IsContainProbMap = !Project.SelectedProject.ViewModel.DataVisible.IsContainProbMap;

                                Project.SelectedProject.ViewModel.OnShowMapCommand("Prob");
                            }

                            break;

                        case Key.D5:

                            if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                            {
                                if (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType ==
                                    ProjectType.Classification)
                                {
                                    return;
                                }
                                if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                    Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                                {
                                    return;
                                }

                                key.Handled = true;

                                Project.SelectedProject.ViewModel.DataVisible.IsContainUnMap =
                                    !Project.SelectedProject.ViewModel.DataVisible.IsContainUnMap;

                                Project.SelectedProject.ViewModel.OnShowMapCommand("Uncer");
                            }

                            break;

                        // Space shows or hides layers as a group. If any tested layer is on, the
                        // layers it sets are turned off; only when all are off are they turned on.
                        // Example, segmentation: label on, the rest off, so mask, result and label
                        // all end up off.
                        case Key.Space:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            switch (Project.SelectedProject.ViewModel.ProjectInfo.ProjectType)
                            {
                                // The probability and uncertainty maps count toward the any-on
                                // test but are not set here. While either of them is on, Space
                                // only switches mask, result and label off.
                                case ProjectType.Segmentation:

                                    if (Project.SelectedProject.ViewModel.DataVisible.IsContainLabel ||
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainMask ||
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainResult ||
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainProbMap ||
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainUnMap)
                                    {
                                        // 보이기
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainMask = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainResult = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainLabel = false;
                                    }
                                    else
                                    {
                                        // 숨기기
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainMask = true;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainResult = true;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainLabel = true;
                                    }

                                    Project.SelectedProject.ViewModel.OnShowDataCommand();
                                    break;

                                // Detection uses exactly the same tests and assignments as
                                // segmentation, then redraws with OnShowDataCommand.
                                case ProjectType.Detection:

                                    if (Project.SelectedProject.ViewModel.DataVisible.IsContainLabel ||
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainMask ||
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainResult ||
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainProbMap ||
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainUnMap)
                                    {
                                        // 보이기
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainMask = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainResult = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainLabel = false;
                                    }
                                    else
                                    {
                                        // 숨기기
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainMask = true;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainResult = true;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainLabel = true;
                                    }

                                    Project.SelectedProject.ViewModel.OnShowDataCommand();
                                    break;

                                // For classification the off branch also clears the probability,
                                // uncertainty and visual debug layers. The on branch turns mask,
                                // label and visual debug back on but leaves result and the two
                                // maps off.
                                case ProjectType.Classification:

                                    if (Project.SelectedProject.ViewModel.DataVisible.IsContainLabel
                                        || Project.SelectedProject.ViewModel.DataVisible.IsContainMask
                                        || Project.SelectedProject.ViewModel.DataVisible.IsContainResult
                                        || Project.SelectedProject.ViewModel.DataVisible.IsContainProbMap
                                        || Project.SelectedProject.ViewModel.DataVisible.IsContainUnMap)
                                    {
                                        // 보이기
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainMask = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainResult = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainLabel = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainProbMap = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainUnMap = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainVisualDebug = false;
                                    }
                                    else
                                    {
                                        // 숨기기
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainMask = true;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainLabel = true;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainVisualDebug = true;
                                    }

                                    Project.SelectedProject.ViewModel.OnShowDataCommand();
                                    break;

                                // One-class learning uses its own three layers, contours, guides
                                // and score map, and redraws through ShowOCLData instead of
                                // OnShowOCLDataCommand.
                                case ProjectType.OneClassLearning:
                                    // 보이기
                                    if (Project.SelectedProject.ViewModel.DataVisible.IsContainContours
                                        || Project.SelectedProject.ViewModel.DataVisible.IsContainGuides
                                        || Project.SelectedProject.ViewModel.DataVisible.IsContainScoreMap)
                                    {
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainContours = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainGuides = false;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainScoreMap = false;
                                    }
                                    else
                                    {
                                        // 숨기기
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainContours = true;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainGuides = true;
                                        Project.SelectedProject.ViewModel.DataVisible.IsContainScoreMap = true;
                                    }

                                    Project.SelectedProject.ViewModel.ShowOCLData();

                                    break;
                            }


                            // Handled is set after the type switch, so Space is consumed for any
                            // project type once the guard passes, including a type with no case
                            // above.
                            key.Handled = true;
                            break;
                        
                        // A and H pick the select and pan tools and set their mode flags directly
                        // after choosing the tool.
                        case Key.A:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.OnSelectToolCommand("Arrow");
                            Project.SelectedProject.ViewModel.SelectToolInfo.IsSelectMode = true;
                            break;

                        case Key.H:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.OnSelectToolCommand("Hand");
                            Project.SelectedProject.ViewModel.SelectToolInfo.IsPanningMode = true;
                            break;

                        // L, F, R, C, P and M pick the drawing tools. They need the common guard
                        // plus an open Mask or Label panel: with both panels closed the key
                        // returns unhandled. Each then sets its tool's checked flag after choosing
                        // the tool.
                        case Key.L:
                            if (!(Project.SelectedProject.ViewModel.IsFocusTextBox == false &&
                                  Project.HomeVisible == false &&
                                  Project.SelectedProject.ViewModel.Drawing.OnDrawing() == false) ||
                                (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask &&
                                 !Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel))
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.OnSelectToolCommand("Line");
                            Project.SelectedProject.ViewModel.SelectToolInfo.LineIsChecked = true;
                            break;

                        case Key.F:

                            if (!(Project.SelectedProject.ViewModel.IsFocusTextBox == false &&
                                  Project.HomeVisible == false &&
                                  Project.SelectedProject.ViewModel.Drawing.OnDrawing() == false) ||
                                (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask &&
                                 !Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel))
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.OnSelectToolCommand("Polyline");
                            Project.SelectedProject.ViewModel.SelectToolInfo.PolyLineIsChecked = true;
                            break;

                        case Key.R:

                            if (!(Project.SelectedProject.ViewModel.IsFocusTextBox == false &&
                                  Project.HomeVisible == false &&
                                  Project.SelectedProject.ViewModel.Drawing.OnDrawing() == false) ||
                                (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask &&
                                 !Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel))
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.OnSelectToolCommand("Rectangle");
                            Project.SelectedProject.ViewModel.SelectToolInfo.RectIsChecked = true;
                            break;

                        case Key.C:

                            if (!(Project.SelectedProject.ViewModel.IsFocusTextBox == false &&
                                  Project.HomeVisible == false &&
                                  Project.SelectedProject.ViewModel.Drawing.OnDrawing() == false) ||
                                (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask &&
                                 !Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel))
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.OnSelectToolCommand("Ellipse");
                            Project.SelectedProject.ViewModel.SelectToolInfo.EllipseIsChecked = true;
                            break;

                        case Key.P:

                            if (!(Project.SelectedProject.ViewModel.IsFocusTextBox == false &&
                                  Project.HomeVisible == false &&
                                  Project.SelectedProject.ViewModel.Drawing.OnDrawing() == false) ||
                                (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask &&
                                 !Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel))
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.OnSelectToolCommand("Polygon");
                            Project.SelectedProject.ViewModel.SelectToolInfo.PolygonIsChecked = true;
                            break;

                        case Key.M:

                            if (!(Project.SelectedProject.ViewModel.IsFocusTextBox == false &&
                                  Project.HomeVisible == false &&
                                  Project.SelectedProject.ViewModel.Drawing.OnDrawing() == false) ||
                                (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask &&
                                 !Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel))
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.OnSelectToolCommand("MagicWand");
                            Project.SelectedProject.ViewModel.SelectToolInfo.MagicIsChecked = true;
                            break;

                        // Delete with no modifier goes to ShortCutEvent. Shift+Delete in the next
                        // branch calls ShortCutClearSet instead.
                        case Key.Delete:

                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.ShortCutEvent();
                            break;

                        // W and S invert the drawing test: they need an active drawing with the
                        // magic wand checked. They raise (true) or lower (false) the wand's color
                        // threshold, while the mouse wheel adjusts its range.
                        case Key.W:

                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                !Project.SelectedProject.ViewModel.SelectToolInfo.MagicIsChecked ||
                                !Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.ControlMagicColorThreshold(true);

                            break;

                        case Key.S:

                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                !Project.SelectedProject.ViewModel.SelectToolInfo.MagicIsChecked ||
                                !Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.ControlMagicColorThreshold(false);

                            break;

                        // With strokes selected, the arrows nudge them by one unit: (-1,0) left,
                        // (1,0) right, (0,-1) up, (0,1) down. Without a selection, Left and Right
                        // step the image group, and only in multi-input projects.
                        case Key.Left:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.Drawing.IsSelectedStrokesExisted())
                            {
                                key.Handled = true;

                                Project.SelectedProject.ViewModel.Drawing.KeyInputStrokeMove(-1, 0);

                            }
                            else
                            {
                                // In a single-input project with no stroke selection, Left and
                                // Right do nothing and stay unhandled.
                                if (Project.SelectedProject.ViewModel.ProjectInfo.InputType ==
                                    ImageInputType.Multi)
                                {
                                    key.Handled = true;

                                    Project.SelectedProject.ViewModel.Drawing.OnGroupIndexForwardCommand();
                                }
                            }

                            break;

                        case Key.Right:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.Drawing.IsSelectedStrokesExisted())
                            {
                                key.Handled = true;

                                Project.SelectedProject.ViewModel.Drawing.KeyInputStrokeMove(1, 0);

                            }
                            else
                            {
                                if (Project.SelectedProject.ViewModel.ProjectInfo.InputType ==
                                    ImageInputType.Multi)
                                {
                                    key.Handled = true;

                                    Project.SelectedProject.ViewModel.Drawing.OnGroupIndexBackCommand();
                                }
                            }

                            break;
                        case Key.Up:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.Drawing.IsSelectedStrokesExisted())
                            {
                                key.Handled = true;

                                Project.SelectedProject.ViewModel.Drawing.KeyInputStrokeMove(0, -1);

                            }
                            else
                            {
                                // Up and Down without a stroke selection move the list selection
                                // but leave Handled false, so the event continues to the focused
                                // control as well.
                                Project.SelectedProject.ViewModel.SelectPreviousItem();
                            }

                            break;
                        case Key.Down:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.Drawing.IsSelectedStrokesExisted())
                            {
                                key.Handled = true;

                                Project.SelectedProject.ViewModel.Drawing.KeyInputStrokeMove(0, 1);

                            }
                            else
                            {
                                //Selected다음 item 선택
                                Project.SelectedProject.ViewModel.SelectNextItem();
                            }

                            break;
                        // Keys without a case are left unhandled. The F1..F12 keys reach this
                        // default too after the class shortcut has run.
                        default:
                            key.Handled = false;
                            break;
                    }
                }
                // b. Control 입력
                else if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    #region ----- 컨트롤 키 입력이 있을 때, 팔레트를 선택하는 숫자를 체크한다. -----

                    // F1-F10 클래스 단축키의 경우...
                    if (key.Key == Key.F1 || key.Key == Key.F2 || key.Key == Key.F3 || key.Key == Key.F4 || key.Key == Key.F5
                                              || key.Key == Key.F6 || key.Key == Key.F7 || key.Key == Key.F8 || key.Key == Key.F9
                                              || key.Key == Key.System && key.SystemKey == Key.F10 || key.Key == Key.F11 || key.Key == Key.F12)
                    {
                        // 프로젝트가 없거나 VM이 Null인 경우 return
                        if (Project == null || Project.SelectedProject == null || Project.SelectedProject.ViewModel == null)
                        {
                            return;
                        }

                        // 홈이 visible일 때에도 return
                        if (Project.HomeVisible)
                        {
                            return;
                        }

                        // Ctrl+F1..F12 use the same zero-based index as the unmodified keys, with
                        // F10 forced to 9, but call ShortCutSetTag instead of ShortCutSetClass.
                        // Handled is not set in this block.
                        int index = (int)key.Key - (int)Key.F1;

                        if (key.SystemKey == Key.F10)
                        {
                            index = 9;
                        }

                        Project.SelectedProject.ViewModel.ShortCutSetTag(index);
                    }
                    #endregion ------------------------

                    switch (key.Key)
                    {
                        /* Control ... ***************************************
						 * C, D, F
						 ***************************************************/
                        case Key.LeftCtrl:
                            // Only LeftCtrl is caught here. RightCtrl pressed alone does not set
                            // these flags, while releasing either Ctrl key clears them.
                            Project.SelectedProject.ViewModel.Drawing._isLeftCtrlAdded = true;

                            Project.SelectedProject.ViewModel._isDownCtrlKey = true;
                            key.Handled = false; // False일 경우에만 WRP에서 ctrl+z, redo가 됨..
                            break;

                        // Ctrl+V pastes strokes and Ctrl+C copies them through the drawing
                        // surface. Both need no focused text box, no home screen, no active
                        // drawing and a false TaskManagerException.
                        case Key.V:
                            // Segmentation Project에서 Copy & Paste Function 구현
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing()
                                || Project.SelectedProject.ViewModel.IsFocusTextBox)
                            {
                                return;
                            }

							if (Project.SelectedProject.ViewModel.TaskManagerException())
							{
								return;
							}

							key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.PasteStrokes();

                            break;

                        case Key.C:
                            // Segmentation Project에서 Copy & Paste Function 구현
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing()
                                || Project.SelectedProject.ViewModel.IsFocusTextBox)
                            {
                                return;
                            }

							if (Project.SelectedProject.ViewModel.TaskManagerException())
							{
								return;
							}

							key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.CopyStrokes();

                            break;

                        // Ctrl+6 to Ctrl+0 choose the display modes "Fill", "ROI", "Custom", "Fit"
                        // and "Original (1:1)", and copy the same string into SelectedDisplayMode.
                        // These guards do not test text-box focus.
                        case Key.D6:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.SetDisplay("Fill");

                            //DisplayMode 스트링 값 일치 시키기
                            Project.SelectedProject.ViewModel.SelectedDisplayMode = "Fill";

                            break;
                        case Key.D7:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.SetDisplay("ROI");

                            //DisplayMode 스트링 값 일치 시키기
                            Project.SelectedProject.ViewModel.SelectedDisplayMode = "ROI";

                            break;
                        case Key.D8:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.SetDisplay("Custom");

                            //DisplayMode 스트링 값 일치 시키기
                            Project.SelectedProject.ViewModel.SelectedDisplayMode = "Custom";

                            break;
                        case Key.D9:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.SetDisplay("Fit");

                            //DisplayMode 스트링 값 일치 시키기
                            Project.SelectedProject.ViewModel.SelectedDisplayMode = "Fit";

                            break;
                        case Key.D0:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;

                            Project.SelectedProject.ViewModel.Drawing.SetDisplay("Original (1:1)");

                            //DisplayMode 스트링 값 일치 시키기
                            Project.SelectedProject.ViewModel.SelectedDisplayMode = "Original (1:1)";

                            break;

                        // Ctrl+Right steps the image filter All to Train to Test. Ctrl+Left below
                        // steps back Test to Train to All. At either end no branch matches and the
                        // key stays unhandled. Example: Train checked, Ctrl+Right checks Test and
                        // applies "Test".
                        case Key.Right:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible || Project.SelectedProject.ViewModel.Drawing.OnDrawing()
                                || Project.SelectedProject.ViewModel.IsFocusTextBox)
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.FilterCheck.IsAllChecked == true)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.FilterCheck.IsTrainChecked = true;
                                Project.SelectedProject.ViewModel.OnSetFilterCommand("Train");
                            }
                            else if (Project.SelectedProject.ViewModel.FilterCheck.IsTrainChecked == true)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.FilterCheck.IsTestChecked = true;
                                Project.SelectedProject.ViewModel.OnSetFilterCommand("Test");
                            }



                            break;

                        case Key.Left:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible || Project.SelectedProject.ViewModel.Drawing.OnDrawing()
                                || Project.SelectedProject.ViewModel.IsFocusTextBox)
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.FilterCheck.IsTestChecked == true)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.FilterCheck.IsTrainChecked = true;
                                Project.SelectedProject.ViewModel.OnSetFilterCommand("Train");
                            }
                            else if (Project.SelectedProject.ViewModel.FilterCheck.IsTrainChecked == true)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.FilterCheck.IsAllChecked = true;
                                Project.SelectedProject.ViewModel.OnSetFilterCommand("All");
                            }

                            break;

                        // Ctrl+Tab on the home screen opens the first project when any exist.
                        // Otherwise it moves to the next project and wraps around.
                        case Key.Tab:
                            if (Project.HomeVisible)
                            {
                                if (Project != null && Project.ProjectList != null && Project.ProjectList.Count > 0)
                                {
                                    key.Handled = true;
                                    Project.SelectedProject = Project.ProjectList[0];
                                    Project.OnProjectSelectionChangedCommand();
                                }
                            }
                            else
                            {
                                if (Project.SelectedProject == null 
                                    || Project.SelectedProject.ViewModel == null || 
                                    Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                                {
                                    return;
                                }

                                key.Handled = true;

                                int currentIndex = Project.ProjectList.IndexOf(Project.SelectedProject);
                                // Wrap-around: with 3 projects and index 2, 2+1 >= 3 sets
                                // currentIndex to -1, so project 0 is chosen. If the selected
                                // project is not in the list, IndexOf gives -1 and project 0 is
                                // chosen as well.
                                if (currentIndex + 1 >= Project.ProjectList.Count) currentIndex = -1;
                                ProjectContentModel changeproject = Project.ProjectList[currentIndex + 1];
                                Project.SelectedProject = changeproject;
                                Project.OnProjectSelectionChangedCommand();
                            }

                            break;

                        case Key.N:

                            if (Project != null && Project.ProjectList != null)
                            {
                                if (Project.SelectedProject != null && Project.SelectedProject.ViewModel != null &&
                                    Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                                {
                                    return;
                                }
                                // A new project is allowed only while fewer than five projects are
                                // open. The same limit of five applies to command-line and
                                // external loading. At the limit a warning is shown and the key
                                // stays unhandled.
                                if (Project.ProjectList.Count < 5)
                                {
                                    key.Handled = true;
                                    Project.OnMenuCommand("New");
                                }
                                else
                                {
                                    DialogHelper.Instance.ShowWarning(548);
                                }
                            }
                            break;

                        case Key.S:
                            if (Project.SelectedProject == null || Project.SelectedProject.ViewModel == null ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.OnMenuCommand("Save");
                            break;

                        // Ctrl+O works without a selected project, for example from the home
                        // screen. Only an active drawing blocks it.
                        case Key.O:
                            if (Project == null)
                            {
                                return;
                            }
                            if (Project.SelectedProject != null && Project.SelectedProject.ViewModel != null &&
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.OnMenuCommand("Open");
                            break;

                        case Key.Z:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            // Undo runs only when UndoEnabled is true. Otherwise the key stays
                            // unhandled. Redo below follows the same rule with RedoEnabled.
                            if (Project.SelectedProject.ViewModel.UndoEnabled)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.OnUndo();
                            }
                            break;

                        case Key.Y:
                            if (Project.SelectedProject == null || Project.SelectedProject.ViewModel == null || 
                                Project.HomeVisible || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (Project.SelectedProject.ViewModel.RedoEnabled)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.OnRedo();
                            }

                            break;

                        // Segmentation Project에서 Pen Thickness Function 구현
                        case Key.Oem6: // ']'
                            if (ViewType != ViewMode.Project || Project == null 
                                || Project.SelectedProject == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel == null 
                                || Project.SelectedProject.ViewModel.SelectToolInfo == null
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            // Ctrl+] grows the pen by one and Ctrl+[ shrinks it. The mask pen is
                            // used when the Mask panel is open, otherwise the label pen when the
                            // Label panel is open. A step past 1 or 100 is refused, e.g. mask at
                            // 100 with ] returns unhandled.
                            if (Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask)
                            {
                                if(Project.SelectedProject.ViewModel.MaskPenThickness == 100)
                                {
                                    // 백그라운드라인 선택 시, 펜 두께 100 제한
                                    return;
                                }

                                key.Handled = true;
                                Project.SelectedProject.ViewModel.MaskPenThickness += 1;
                                Project.SelectedProject.ViewModel.OnPenThicknessChangedCommand("Mask");
                            }
                            else if (Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel)
                            {
                                if (Project.SelectedProject.ViewModel.LabelPenThickness == 100)
                                {
                                    // 경계선 선택 시, 펜 두께 100 제한
                                    return;
                                }

                                key.Handled = true;
                                Project.SelectedProject.ViewModel.LabelPenThickness += 1;
                                Project.SelectedProject.ViewModel.OnPenThicknessChangedCommand("Label");
                            }
                            break;

                        // Segmentation Project에서 Pen Thickness Function 구현
                        case Key.Oem4: // '['
                            if (ViewType != ViewMode.Project || Project == null
                                || Project.SelectedProject == null
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing()
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel == null
                                || Project.SelectedProject.ViewModel.SelectToolInfo == null)
                            {
                                return;
                            }

                            // Shrinking uses the same panel priority as growing: Mask is tested
                            // first, so with both panels open only the mask pen changes.
                            if (Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask)
                            {
                                if (Project.SelectedProject.ViewModel.MaskPenThickness == 1)
                                {
                                    // 백그라운드라인 선택 시, 펜 두께 1 제한
                                    return;
                                }

                                key.Handled = true;
                                Project.SelectedProject.ViewModel.MaskPenThickness -= 1;
                                Project.SelectedProject.ViewModel.OnPenThicknessChangedCommand("Mask");
                            }
                            else if (Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel)
                            {
                                if (Project.SelectedProject.ViewModel.LabelPenThickness == 1)
                                {
                                    // 경계선 선택 시, 펜 두께 1 제한
                                    return;
                                }

                                key.Handled = true;
                                Project.SelectedProject.ViewModel.LabelPenThickness -= 1;
                                Project.SelectedProject.ViewModel.OnPenThicknessChangedCommand("Label");
                            }
                            break;

                        case Key.A:
                            if (ViewType != ViewMode.Project ||
                                Project == null ||
                                Project.SelectedProject == null ||
                                Project.SelectedProject.ViewModel == null ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing() ||
                                Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.IsFocusTextBox)
                            {
                                return;
                            }

                            // Ctrl+A selects everything in whichever load dialog is visible,
                            // testing comparison load before multi-load. With neither visible it
                            // selects all items through OnSelectAllCommand.
                            if (Project.SelectedProject.ViewModel.DialogVisible.IsComparisonLoadVisible)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.ComparisonLoad.SelectAll();
                            }
                            else if (Project.SelectedProject.ViewModel.DialogVisible.IsMultiLoadVisible)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.MultiLoad.SelectAll();
                            }
                            else
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.OnSelectAllCommand();
                            }

                            break;

                        // Ctrl+R refreshes the image filter. Like paste and copy it is blocked
                        // while TaskManagerException returns true.
                        case Key.R:
                            if (Project.SelectedProject == null || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

							if (Project.SelectedProject.ViewModel.TaskManagerException())
							{
								return;
							}

							key.Handled = true;
                            Project.SelectedProject.ViewModel.OnRefreshFilter();
                            break;

                        case Key.W:
                            // Ctrl + W로 프로젝트 닫기
                            if (Project.SelectedProject == null || Project.SelectedProject.ViewModel == null ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing() || Project.HomeVisible)
                            {
                                return;
                            }

							if (Project.SelectedProject.ViewModel.TaskManagerException())
							{
								return;
							}

							key.Handled = true;
                            // Closes the selected project through
                            // ProjectViewModel.ShortCutCloseProject. This runs only after the
                            // home-screen, drawing and task-manager checks have passed.
                            Project.ShortCutCloseProject();

                            break;
                        default:
                            key.Handled = false;
                            break;
                    }
                }
                // c. Shift 입력
                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // The Shift branch checks the project and view model once up front. Its I, M,
                    // L, C, R and Delete cases do not test HomeVisible; its Up and Down cases do.
                    if (Project == null || Project.SelectedProject == null || Project.SelectedProject.ViewModel == null)
                    {
                        return;
                    }

                    switch (key.Key)
                    {
                        // Shift+I, M, L and C toggle the ROI, Mask, Label and Crop panels. Opening
                        // sets the flag and calls OnDrawingMenuCommand with the panel name.
                        // Closing clears the flag and calls OnUnCheckedCommand.
                        case Key.I:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowROI)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowROI = true;
                                Project.SelectedProject.ViewModel.OnDrawingMenuCommand("ROI");
                            }
                            else if (Project.SelectedProject.ViewModel.SelectToolInfo.IsShowROI)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowROI = false;
                                Project.SelectedProject.ViewModel.OnUnCheckedCommand();
                            }
                            break;

                        case Key.M:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask = true;
                                Project.SelectedProject.ViewModel.OnDrawingMenuCommand("Mask");
                            }
                            else if (Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowMask = false;
                                Project.SelectedProject.ViewModel.OnUnCheckedCommand();
                            }
                            break;

                        case Key.L:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel = true;
                                Project.SelectedProject.ViewModel.OnDrawingMenuCommand("Label");
                            }
                            else if (Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowLabel = false;
                                Project.SelectedProject.ViewModel.OnUnCheckedCommand();
                            }
                            break;

                        case Key.C:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            if (!Project.SelectedProject.ViewModel.SelectToolInfo.IsShowCrop)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowCrop = true;
                                Project.SelectedProject.ViewModel.OnDrawingMenuCommand("Crop");
                            }
                            else if (Project.SelectedProject.ViewModel.SelectToolInfo.IsShowCrop)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.SelectToolInfo.IsShowCrop = false;
                                Project.SelectedProject.ViewModel.OnUnCheckedCommand();
                            }
                            break;

                        case Key.R:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;
                            // Shift+R opens the resize view through the selected project. The view
                            // switch itself is handled later by the Resize case of
                            // CheckViewChangeMessage.
                            Project.SelectedProject.ViewModel.OnGoResizeCommand();
                            break;

                        case Key.Delete:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;
                            // Shift+Delete clears the image set through ShortCutClearSet, a
                            // different action from plain Delete.
                            Project.SelectedProject.ViewModel.ShortCutClearSet();
                            break;

                        case Key.Up:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            // Shift+Up and Shift+Down extend the list selection in place of moving
                            // it, and they do test HomeVisible.
                            key.Handled = true;
                            Project.SelectedProject.ViewModel.SelectManyPreviousItem();
                            break;

                        case Key.Down:
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            key.Handled = true;
                            Project.SelectedProject.ViewModel.SelectManyNextItem();
                            break;

                        // Any other key with Shift held, including Shift itself, marks shift as
                        // down. With a rectangle or ellipse tool checked it also turns on the
                        // square constraint; the key-up handler undoes both. Handled is set first,
                        // so the key is consumed even with no shape tool checked.
                        default:
                            key.Handled = true;
                            Project.SelectedProject.ViewModel._isDownShiftKey = true;

                            // In a text box, on the home screen or while drawing, the key is
                            // released again unless _isEnterImageDataGrid is set and no text box
                            // has focus. The shift flag set above stays set either way.
                            if (Project.SelectedProject.ViewModel.IsFocusTextBox || Project.HomeVisible ||
                                Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                key.Handled = false;

                                if (Project.SelectedProject.ViewModel._isEnterImageDataGrid &&
                                    !Project.SelectedProject.ViewModel.IsFocusTextBox)
                                {
                                    key.Handled = true;
                                }

                                return;
                            }

                            if (Project.SelectedProject.ViewModel.SelectToolInfo.RectIsChecked ||
                                Project.SelectedProject.ViewModel.SelectToolInfo.EllipseIsChecked)
                            {
                                key.Handled = true;
                                Project.SelectedProject.ViewModel.Drawing.SetSquare(true);
                            }
                            break;
                    }
                }
                // d. Alt 입력
                else if (Keyboard.Modifiers == ModifierKeys.Alt)
                {
                    // Alt shortcuts are left to the window, so menu access keys keep working.
                    key.Handled = false;
                }
                // b->2. Shift all of Control
                else if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                {
                    // Reached for modifier sets that include Ctrl or Shift but are not exactly one
                    // of them, such as Ctrl+Shift or Ctrl+Alt. S maps to "SaveAs" and Z to redo.
                    // Other keys leave Handled unchanged.
                    switch (key.Key)
                    {
                        case Key.S:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

							if (Project.SelectedProject.ViewModel.TaskManagerException())
							{
								return;
							}

							key.Handled = true;
                            Project.OnMenuCommand("SaveAs");
                            break;
                        
                        case Key.Z:
                            if (Project.SelectedProject == null 
                                || Project.SelectedProject.ViewModel == null 
                                || Project.HomeVisible
                                || Project.SelectedProject.ViewModel.Drawing.OnDrawing())
                            {
                                return;
                            }

                            // command+shift+z = redo
							if (Project.SelectedProject.ViewModel.RedoEnabled)
							{
								key.Handled = true;
								Project.SelectedProject.ViewModel.OnRedo();
							}

							break;
                    }
                }
                // 이 외, 받지 않는 모든 키 입력
                else
                {
                    // Catches what is left, such as the Windows key alone or with Alt.
                    key.Handled = false;
                }
            }

            //// Resize 화면의 경과 단축키
            else if (ViewType == ViewMode.Resize)
            {
                // Resize-view shortcuts need a ResizeViewModel with at least one image. An empty
                // list ignores every key, including modifier presses.
                if (Resize == null || Resize.ImageData == null)
                {
                    return;
                }
                if (Resize.ImageData.Count == 0)
                {
                    return;
                }

                // Shift+Up and Shift+Down extend the selection and return at once. Any other Shift
                // combination falls through to the plain switch below, so Shift+1, for example,
                // acts like 1.
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    switch (key.Key)
                    {
                        case Key.Up:
                            if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                            {
                                return;
                            }
                            key.Handled = true;
                            Resize._isDownShiftKey = true;

                            Resize.SelectManyPreviousItem();
                            return;
                        case Key.Down:
                            if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                            {
                                return;
                            }
                            key.Handled = true;
                            Resize._isDownShiftKey = true;
                            Resize.SelectManyNextItem();
                            return;
                    }

                }
                switch (key.Key)
                {
                    // [ shows the resized preview and ] the original, by setting the two exclusive
                    // flags before OnViewTypeChangeCommand redraws.
                    case Key.Oem4:
                        if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                        {
                            return;
                        }
                        key.Handled = true;
                        Resize.IsShowResized = true;
                        Resize.IsShowOriginal = false;
                        Resize.OnViewTypeChangeCommand();
                        break;
                    case Key.Oem6:
                        if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                        {
                            return;
                        }
                        key.Handled = true;
                        Resize.IsShowResized = false;
                        Resize.IsShowOriginal = true;
                        Resize.OnViewTypeChangeCommand();
                        break;
                    // 1 toggles the label overlay of the resize preview, and OnShowLabelCommand
                    // redraws it.
                    case Key.D1:
                        if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                        {
                            return;
                        }
                        key.Handled = true;
                        Resize.IsContainLabel = !Resize.IsContainLabel;
                        Resize.OnShowLabelCommand();
                        break;
                    // 9 fits the preview and 0 shows it at one-to-one scale. Both need a selected
                    // image and no focused text box.
                    case Key.D9:
                        if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                        {
                            return;
                        }
                        key.Handled = true;
                        Resize.OnSizeFitCommand();
                        break;
                    case Key.D0:
                        if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                        {
                            return;
                        }
                        key.Handled = true;
                        Resize.OnSizeOneByCommand();
                        break;
                    // Without text-box focus, + changes the resize scale through
                    // OnScalePlusCommand. With a text box focused it zooms the preview, provided
                    // an image is selected. Handled is set in both cases, so the key is consumed
                    // even while a text box has focus. Minus works the same way.
                    case Key.OemPlus:
                        if (Resize.IsFocusTextBox == false)
                        {
                            Resize.OnScalePlusCommand();
                        }
                        else
                        {
                            if (Resize.SelectedImage == null)
                            {
                                return;
                            }

                            Resize.OnZoomScalePlusCommand();
                        }

                        key.Handled = true;

                        break;
                    case Key.OemMinus:
                        if (Resize.IsFocusTextBox == false)
                        {
                            Resize.OnScaleMinusCommand();
                        }
                        else
                        {
                            if (Resize.SelectedImage == null)
                            {
                                return;
                            }

                            Resize.OnZoomScaleMinusCommand();
                        }

                        key.Handled = true;

                        break;
                    // Delete does not remove images in the resize view. It only shows the
                    // localized warning and consumes the key.
                    case Key.Delete:
                        if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                        {
                            return;
                        }

                        // Localization: String793
                        DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String793")));
                        key.Handled = true;
                        break;

                    // Left Shift and left Ctrl set the resize view's modifier flags without
                    // marking the key handled. The key-up handler clears them for either side.
                    case Key.LeftShift:
                        Resize._isDownShiftKey = true;
                        break;

                    case Key.LeftCtrl:
                        Resize._isDownCtrlKey = true;
                        break;
                    // Up and Down move the single selection, unlike their Shift forms above, which
                    // extend it.
                    case Key.Up:
                        if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                        {
                            return;
                        }
                        key.Handled = true;
                        Resize.SelectPreviousItem();
                        break;
                    case Key.Down:
                        if (Resize.IsFocusTextBox || Resize.SelectedImage == null)
                        {
                            return;
                        }
                        key.Handled = true;
                        Resize.SelectNextItem();
                        break;
                    default:
                        key.Handled = false;
                        break;
                }
            }
            else
            {
                // Other views, such as model center, labeler or visualizer, leave every key
                // unhandled here.
                key.Handled = false;
            }
        }

        #endregion <- init KeyDown/KeyUp command & method ->


        #region >> =================================  View Changing Method =================================

        /// <summary>
        /// 종료 확인 다이얼로그 출력 처리
        /// </summary>
        /// <param name="param"></param>
        private async void OnClosing(object param)
        {
			// Runs from the window's Closing event. When the user picks a dialog choice, the first
			// close is cancelled so the async work can run. The final Close at the end re-enters
			// this method and returns here because the flag is then set.
			if (_isClosingConfirmed)	return;	// 닫기가 이미 확인된 경우 바로 종료

			// With no open projects the method returns without cancelling, so the window closes
			// without a prompt.
			if (Project.ProjectList == null || Project.ProjectList.Count <= 0) return;	// 프로젝트가 비어있는 경우에는 해당없음

			// The dialog result selects the flow. result is reassigned to 2 when saving fails,
			// which skips the final close step below.
			int result = DialogHelper.Instance.ShowClosingDialog();
            switch (result)
            {
                // Cancel is set before the first await. The Closing event reads it only up to the
                // point where this async void method first yields.
                case 0:	// Save All & Close
                    (param as CancelEventArgs).Cancel = true;
                    ProjectProcess = true;
                    ProcessMessage = "Saving all projects...";
                    try
                    {
						// Awaiting returns control to the dispatcher, so the progress state set
						// just above can be shown before the save loop starts.
						await Task.Delay(1500);

						foreach (var project in Project.ProjectList)
                        {
							// A missing LongProjectPath is only logged. The save for that project
							// is still attempted.
							if(project.ProjectInfo.LongProjectPath != null)
                            {
								Logger.Info("Saving project: path=" + project.ProjectInfo.LongProjectPath.FullPath);
                            }
							else
                            {
								Logger.Error("Saving project: path= __ LongProjectPath is null");
                            }

							// The flags on the project view model are reset around its save:
							// _successFlag before, _processRunStop after the pause at the end of
							// each pass.
							var tempSave = project.ViewModel;
							tempSave._successFlag = false;

							// After an await, this method continues on the UI thread, so Invoke
							// runs the update right away, before the project's save starts.
							Application.Current.Dispatcher.Invoke(() =>
							{
								ProcessMessage = "Saving " + tempSave.ProjectInfo.ProjectName + "...";
							});

							// Each project goes through three background steps in a fixed order,
							// each awaited before the next: image sync with true, Save, then model
							// sync with the project's model ID list.
							await Task.Run(() =>
							{
								Project.ImageFileSynchronize(tempSave.ProjectInfo, true);
							});

							await Task.Run(() =>
							{
								tempSave.Save(null, null, null);
							});


							await Task.Run(() =>
							{
								Project.ModelFileSynchronize(tempSave.ProjectInfo, tempSave._modelIDList);
							});

							await Task.Delay(1000);
							tempSave._processRunStop = false;
						}

						await Task.Delay(1500);
                    }
                    catch (Exception ex)
                    {
                        // A failure at any project stops the loop, hides the progress state, shows
                        // the message and sets result to 2. The window stays open, and projects
                        // after the failing one are left unsaved.
                        Logger.Error("MainWindowViewModel Error Closing Save Record", ex);
                        ProjectProcess = false;
                        DialogHelper.Instance.ShowOkDialog(ex.Message);
                        result = 2;
                    }
                    
                    
                    break;

                // The restore choice never calls Save. Each project runs image sync with false,
                // then model sync, in one background task. Errors are only logged and the close
                // still goes ahead.
                case 1:	// Restore & Close
                    (param as CancelEventArgs).Cancel = true;
                    ProjectProcess = true;
                    try
                    {
                        foreach (var project in Project.ProjectList)
                        {
							var tempSave = project.ViewModel;
							tempSave._successFlag = false;

							Application.Current.Dispatcher.Invoke(() =>
							{
								ProcessMessage = tempSave.ProjectInfo.ProjectName + " Synchronize....";
							});

                            await Task.Run(() =>
                            {
                                Project.ImageFileSynchronize(tempSave.ProjectInfo, false);

                                Project.ModelFileSynchronize(tempSave.ProjectInfo, tempSave._modelIDList);
                            });

							await Task.Delay(1000);
							tempSave._processRunStop = false;
						}
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("MainWindowViewModel Error Closing", ex);
                    }
                    break;

                // Cancel keeps the window open. result stays 2, so nothing below runs.
                case 2:	// Cancel - do nothing
                    (param as CancelEventArgs).Cancel = true;
                    break;
            }

            // 닫기창이 종료된 후 Closing 시작
            if (result == 0 || result == 1)
            {
                // Sessions are recorded only after a successful save-all, with every open project
                // in list order. A failure is logged and does not stop the close.
                if (result == 0)
                {
                    ProcessMessage = "Recording sessions....";

                    try
                    {
                        // 프로젝트 DB 기록 초기화 (파일 1개까지의 정보 유지)
                        HistoryService.Instance.ClearSession();

                        List<ProjectInfoModel> currentWorkList = new List<ProjectInfoModel>();
                        foreach (var project in Project.ProjectList)
                        {
                            currentWorkList.Add(project.ProjectInfo);
                        }

                        // MakeSession receives the ProjectInfo of each open project, after
                        // ClearSession has cleared the previous records.
                        HistoryService.Instance.MakeSession(currentWorkList);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Failed to clear session data: message=" + ex.Message);
                    }

                    await Task.Delay(500);
                }

				// 정상적인 닫기를 마무리. 더 이상의 처리가 없으므로...
                ProjectProcess = false;
                _isClosingConfirmed = true;

				// Removes the project's messenger registrations and then this instance's, before
				// the final Close raises Closing again.
				if (Project != null)
				{
					Project.AllMessengerUnregister();
				}
				Unregister();

				// Raises Closing again. _isClosingConfirmed is now true, so OnClosing returns at
				// once and the window closes.
				Application.Current.MainWindow.Close();
            }
        }

		/// <summary>
		/// Uses the same per-project order as the save-and-close flow: image sync, Save, model
		/// sync. Projects already registered with the task manager are skipped. Errors are only
		/// logged, and ProjectProcess is cleared at the end whether or not a step failed.
		/// </summary>
		public async void SaveAll()
		{
            ProjectProcess = true;
            ProcessMessage = "All Project Saving ... ";
			
			try
			{
                await Task.Delay(1500);

                foreach (var project in Project.ProjectList)
				{
                    var projectVM = project.ViewModel;

                    // 태스크 매니저에 등록된 경우
                    if(projectVM.IsAddedTaskManager)
                    {
                        // A project registered with the task manager is not synchronized or saved,
                        // and its name never appears in the progress message.
                        continue;
                    }

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProcessMessage = projectVM.ProjectInfo.ProjectName + " Saving....";
                    });

                    // Each step runs on a pool thread and is awaited, so at most one project is
                    // being written at a time within a single call.
                    await Task.Run(() =>
                    {
                        Project.ImageFileSynchronize(projectVM.ProjectInfo, true);
                    });

                    await Task.Run(() =>
                    {
                        projectVM.Save(null, null, null);
                    });

                    await Task.Run(() =>
                    {
                        Project.ModelFileSynchronize(projectVM.ProjectInfo, projectVM._modelIDList);
                    });

                    await Task.Delay(1000);
                }

				await Task.Delay(1500);
			}
			catch (Exception ex)
			{
				Logger.Error("MainWindowViewModel Error Closing Save Record", ex);
			}

            // The closing pause keeps the progress state up briefly after the last project before
            // ProjectProcess is cleared.
            await Task.Delay(500);



            ProjectProcess = false;
		}


        /// <summary>
        /// Load View
        /// </summary>
        /// <param name="e"></param>
        private async void OnLoadedView(RoutedEventArgs e)
        {
            // Index 0 of GetCommandLineArgs is the executable path, so args[1] is the first real
            // argument. It is treated as a project file path, and later arguments are ignored.
            string[] args = Environment.GetCommandLineArgs();

            if (args.Length > 1)
            {
                string filePath = args[1];

                if (Project == null)
                {
                    Project = new ProjectViewModel();
                }


                // The same limit of five open projects as Ctrl+N. At five a warning is shown and
                // the file is not loaded.
                if (Project.ProjectList.Count < 5)
                {
                    try
                    {
                        // LoadProjectData runs on a pool thread and its return value is discarded.
                        // Any exception is logged, and the project's ProjectProcess is cleared
                        // after the load either way.
                        await Task.Run(() =>
                        {
							return Project.LoadProjectData(filePath);
                        });
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("MainWindowViewModel OnLoadedView Error __ ", ex);
                    }
                    Project.ProjectProcess = false;

                    Project.Home.SetRecentProjectList();
                }
                else
                {
                    // Localization: String2025
                    DialogHelper.Instance.ShowWarning(2025);
                }
            }

            //최근 작업 세션 표출
            if (Project != null && Project.Home != null)
            {
                // The recent session list is shown whether or not a file was passed on the command
                // line.
                Project.Home.SetSession();
            }
        }

        /// <summary>
        /// Message로 전한 View Change
        /// </summary>
        /// <param name="viewMsg"></param>
        private void OnGetMessage(ViewChangeMessage viewMsg)
        {

            // A null message is ignored. For a non-null message the Order picks the handler, and
            // any Order without a case is dropped.
            if (viewMsg == null)
            {

                return;
            }

            switch (viewMsg.Order)
            {
                case MsgType.View:
                    Logger.Info("MainWindowViewModel GetMessage Change View");
                    CheckViewChangeMessage(viewMsg);
                    break;

                // Change Language
                case MsgType.Language:
                    Logger.Info("MainWindowViewModel GetMessage Change Language");
                    ChangeLanguage(viewMsg.Language);
                    break;

                // Load from external message
                case MsgType.Load:
                    Logger.Info("MainWindowViewModel GetMessage LoadProject");
                    LoadProjectByExternal(viewMsg.Message);
                    break;
            }
        }

        private void OnMenuMessage(MenuMessage menu)
        {
            // Only MenuType.SaveAll is acted on. It calls SaveAll directly, without the
            // menu-enabled check that the Save All shortcut makes.
            switch (menu.MenuType)
            {
                // SaveAll Shortcut
                case MenuType.SaveAll:
                    SaveAll();
                    break;
            }
        }

        /// <summary>
        /// Message로 파일 로딩 처리
        /// </summary>
        /// <param name="message"></param>
        private async void LoadProjectByExternal(string message)
        {
            // Same loading steps as the command-line path in OnLoadedView, with the file path
            // taken from the message text, the five-project limit, and the session list refreshed
            // afterwards.
            string filePath = message;

            if (Project == null)
            {
                Project = new ProjectViewModel();
            }


            // The load runs on a pool thread and its result is discarded. The recent-project list
            // is refreshed once the load is done.
            if (Project.ProjectList.Count < 5)
            {
                await Task.Run(() =>
                {
					return Project.LoadProjectData(filePath);

				});
				Project.ProjectProcess = false;

                Project.Home.SetRecentProjectList();
            }
            else
            {
                DialogHelper.Instance.ShowWarning(2025);
            }

            //최근 작업 세션 표출
            if (Project != null && Project.Home != null)
            {
                Project.Home.SetSession();
            }
        }


        /// <summary>
        /// Language Change <br />
        /// 언어 변경 처리 <br />
        /// Locale: "ko-KR" or "en-US"
        /// </summary>
        /// <param name="language"></param>
        private void ChangeLanguage(string language)
        {
            // GetCultureInfo throws for an unknown name, so a locale name it rejects stops this
            // method before anything is changed.
            var culture = CultureInfo.GetCultureInfo(language);
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            // Sets the culture for the current thread and the process default for threads that
            // have not set their own, so later background work formats with the same culture.
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;

            // Persists the choice, so the constructor applies it at the next start.
            CyteVel.Properties.Settings.Default.Locale = language;
            CyteVel.Properties.Settings.Default.Save();

            Project.CurrentCulture = language;
            Project.Home.CurrentCulture = language;

            // Pushes the culture to each project's view model and to each of its sub-view-models
            // that exist. Null ones are skipped and pick up the culture only when they are created
            // elsewhere.
            if (Project.ProjectList.Count > 0)
            {
                foreach (var project in Project.ProjectList)
                {
                    project.ViewModel.CurrentCulture = language;
                    project.ViewModel.BaseLineToolTipChange();
                    if (project.ViewModel.Drawing != null)
                        project.ViewModel.Drawing.CurrentCulture = language;
                    if (project.ViewModel.RunStatus != null)
                        project.ViewModel.RunStatus.CurrentCulture = language;
                    if (project.ViewModel.MultiLoad != null)
                        project.ViewModel.MultiLoad.CurrentCulture = language;
                    if (project.ViewModel.ComparisonLoad != null)
                        project.ViewModel.ComparisonLoad.CurrentCulture = language;
                    if (project.ViewModel.ImageExport != null)
                        project.ViewModel.ImageExport.CurrentCulture = language;
                    if (project.ViewModel.ImportData != null)
                        project.ViewModel.ImportData.CurrentCulture = language;
                    if (project.ViewModel.ImageSetByFileName != null)
                        project.ViewModel.ImageSetByFileName.CurrentCulture = language;
                    if (project.ViewModel.ImageAutoSet != null)
                        project.ViewModel.ImageAutoSet.CurrentCulture = language;
                    if (project.ViewModel.LabelingByFileName != null)
                        project.ViewModel.LabelingByFileName.CurrentCulture = language;
                    if(project.ViewModel.LabelNoise !=null)
                        project.ViewModel.LabelNoise.CurrentCulture = language;

                    // ModelCenter and its augmentation and evaluate-filter view models are updated
                    // inside this loop, once per project. With no open projects only ModelCenter
                    // itself gets the culture, at the end of the method.
                    if (ModelCenter != null)
                    {
                        ModelCenter.CurrentCulture = language;
                        if (ModelCenter.TrainAugmentation != null)
                            ModelCenter.TrainAugmentation.CurrentCulture = language;
                        if (ModelCenter.EvaluateFilterView != null &&
                            ModelCenter.EvaluateFilterView.DataContext != null)
                        {
                            // The view's DataContext is cast with as, so a DataContext of any
                            // other type is left alone.
                            var evaluateFilterViewModel =
                                ModelCenter.EvaluateFilterView.DataContext as
                                    CyteVel.ViewModels.TestWizard.EvaluateFilterViewModel;
                            if (evaluateFilterViewModel != null)
                                evaluateFilterViewModel.CurrentCulture = language;
                        }
                    }

                    // Menus are rebuilt after the culture has been set on the project and its
                    // parts, so their texts use the new language.
                    project.ViewModel.UpdateMoreMenu();
                    project.ViewModel.UpdateContextMenu();
                }
            }

            if (Resize != null)
                Resize.CurrentCulture = language;
            // Set without a null check, so ModelCenter must exist here. InitData creates it before
            // the constructor calls this method.
            ModelCenter.CurrentCulture = language;
            if (VisualLabeler != null)
                VisualLabeler.CurrentCulture = language;
            if (FeatureVisualizer != null)
                FeatureVisualizer.CurrentCulture = language;
        }



        #endregion


        #region >> ================================= 뷰 변화에 따른 메서드 =================================

        /// <summary>
        /// 메서드 하나하나 처리한 다음에 View 전환시킴.
        /// </summary>
        /// <param name="viewMsg"></param>
        private async void CheckViewChangeMessage(ViewChangeMessage viewMsg)
        {
            // Index is compared with ViewMode values cast to int. ViewType is assigned only if the
            // switch completes, so an early return from a failed check or a cancelled dialog keeps
            // the current view.
            var viewNum = viewMsg.Index;
            switch (viewNum)
            {
                case (int)ViewMode.Project:

                    // Cleanup depends on the view being left. Leaving Resize writes images back to
                    // the project; leaving ModelCenter refreshes menus and adorners. Other source
                    // views need no cleanup.
                    switch (ViewType)
                    {
                        case ViewMode.Resize:	// Resize -> Project 전환 과정

                            #region Stop

                            // "Apply" takes the resized AfterImages. "NoResize" and any other
                            // message take ImageData without its high-resolution entries. Only the
                            // first two copy MaxPixelCount and ModelCapaIndex back, and only
                            // "Apply" also closes the tool panels.
                            if (viewMsg.Message == "Apply")     //resize가 적용될 때 이며 Resize가 적용되었을 때 보여지는 View
                            {
                                ProjectUnitViewModel selectedViewModel = Project.SelectedProject.ViewModel;

                                // 만약 해당 unitViewModel과 resizeViewModel의 primarykey가 동일하면 selectedViewModel을 수정 하지 않는다.
                                if (selectedViewModel.ProjectInfo.PrimaryKey != Resize.ProjectInfo.PrimaryKey)
                                {
                                    // 만약 그렇지 않다면 ProjectList에서 resizeViewModel의 Key에 맞는 unitViewModel을 찾은 후 selectedViewModel에 적용한다.
                                    selectedViewModel = Project.ProjectList.FirstOrDefault(element => element.ProjectInfo.PrimaryKey == Resize.ProjectInfo.PrimaryKey).ViewModel;
                                }

                                // The selection is cleared before the list is replaced, so no item
                                // from the old list stays selected.
                                selectedViewModel.SelectedImage = null;

                                // ToList creates a new list, so clearing AfterImages right after
                                // does not empty the project's list. The ImageModel objects
                                // themselves are the ones held by the resize view.
                                selectedViewModel.ImageList = Resize.AfterImages.ToList();

                                selectedViewModel.CurrentImages.Source = selectedViewModel.ImageList;
                                Resize.AfterImages?.Clear();
                                Resize.ImageData?.Clear();
                                Resize.ResizeViewImage = null;
                                Resize.OriginalViewImage = null;
                                Resize.ViewMarks?.Clear();

                                // Carries the pixel limit set in the resize view back into
                                // ProjectInfo, where the validity pass below reads it.
                                selectedViewModel.ProjectInfo.MaxPixelCount = Resize.MaxPixelCount;

                                //light 모델의 최대 크기 변수
                                selectedViewModel.ModelCapaIndex = Resize.ModelCapaIndex;


                                // Closes the four tool panels and clears the canvas and its
                                // groups, so nothing drawn on the old images stays visible.
                                selectedViewModel.SelectToolInfo.IsShowROI = false;
                                selectedViewModel.SelectToolInfo.IsShowCrop = false;
                                selectedViewModel.SelectToolInfo.IsShowLabel = false;
                                selectedViewModel.SelectToolInfo.IsShowMask = false;
                                selectedViewModel.Drawing.ImageClear();
                                selectedViewModel.Drawing.CurrentGroups?.Clear();

                                //Percent -> Pixel 로 변화된 데이터 표출을 위함
                                selectedViewModel.UpdateDataInfo();
                            }
                            else if (viewMsg.Message == "NoResize")   //resize가 종료될 때 Resize 적용이 안됐을 때 보여지는 View
                            {
                                // Looks up the project by primary key in the same way as the Apply
                                // branch, because the project that was resized may no longer be
                                // the selected one.
                                ProjectUnitViewModel selectedViewModel = Project.SelectedProject.ViewModel;

                                // 만약 해당 unitViewModel과 resizeViewModel의 primarykey가 동일하면 selectedViewModel을 수정 하지 않는다.
                                if (selectedViewModel.ProjectInfo.PrimaryKey != Resize.ProjectInfo.PrimaryKey)
                                {
                                    // 만약 그렇지 않다면 ProjectList에서 resizeViewModel의 Key에 맞는 unitViewModel을 찾은 후 selectedViewModel에 적용한다.
                                    selectedViewModel = Project.ProjectList.FirstOrDefault(element => element.ProjectInfo.PrimaryKey == Resize.ProjectInfo.PrimaryKey).ViewModel;
                                }

                                selectedViewModel.SelectedImage = null;
                                // Images flagged IsHighResolution are dropped, so only the rest
                                // return to the project.
                                selectedViewModel.ImageList = Resize.ImageData.Where(img => !img.IsHighResolution).ToList();
                                selectedViewModel.CurrentImages.Source = selectedViewModel.ImageList;
                                Resize.AfterImages?.Clear();
                                Resize.ImageData?.Clear();
                                Resize.ResizeViewImage = null;
                                Resize.OriginalViewImage = null;
                                Resize.ViewMarks?.Clear();

                                selectedViewModel.Drawing.ImageClear();
                                selectedViewModel.ProjectInfo.MaxPixelCount = Resize.MaxPixelCount;

                                //light 모델의 최대 크기 변수
                                selectedViewModel.ModelCapaIndex = Resize.ModelCapaIndex;

                                selectedViewModel.Drawing.CurrentGroups?.Clear();

                                //Percent -> Pixel 로 변화된 데이터 표출을 위함
                                selectedViewModel.UpdateDataInfo();
                            }
                            else
                            {
                                // Any other message restores the images like "NoResize" but does
                                // not copy MaxPixelCount or ModelCapaIndex back.
                                ProjectUnitViewModel selectedViewModel = Project.SelectedProject.ViewModel;

                                // 만약 해당 unitViewModel과 resizeViewModel의 primarykey가 동일하면 selectedViewModel을 수정 하지 않는다.
                                if (selectedViewModel.ProjectInfo.PrimaryKey != Resize.ProjectInfo.PrimaryKey)
                                {
                                    // 만약 그렇지 않다면 ProjectList에서 resizeViewModel의 Key에 맞는 unitViewModel을 찾은 후 selectedViewModel에 적용한다.
                                    selectedViewModel = Project.ProjectList.FirstOrDefault(element => element.ProjectInfo.PrimaryKey == Resize.ProjectInfo.PrimaryKey).ViewModel;
                                }

                                selectedViewModel.SelectedImage = null;
                                selectedViewModel.ImageList = Resize.ImageData.Where(img => !img.IsHighResolution).ToList();
                                selectedViewModel.CurrentImages.Source = selectedViewModel.ImageList;
                                Resize.AfterImages?.Clear();
                                Resize.ImageData?.Clear();
                                Resize.ResizeViewImage = null;
                                Resize.OriginalViewImage = null;
                                Resize.ViewMarks?.Clear();

                                selectedViewModel.Drawing.ImageClear();

                                selectedViewModel.Drawing.CurrentGroups?.Clear();

                                //Percent -> Pixel 로 변화된 데이터 표출을 위함
                                selectedViewModel.UpdateDataInfo();
                            }

                            // 리사이징 이미지 중 원본 이미지보다 큰 사이즈가 있으면 안되게 하기 위한 처리
							int singleSegmentationMaxPixels = 100000000;		
							// Validity is recomputed for each image of the project edited in the
							// resize view, found by primary key, and written to each of its tile
							// files.
							ProjectUnitViewModel selectedUnit = Project.ProjectList.FirstOrDefault(element => element.ProjectInfo.PrimaryKey == Resize.ProjectInfo.PrimaryKey).ViewModel;
							ProjectType projectType = selectedUnit.ProjectInfo.ProjectType;
							// The class count feeds the segmentation pixel limit below.
							int classCount = selectedUnit.ClassInfo.ClassList.Count;

							foreach (var model in selectedUnit.ImageList)
                            {
                                // Checks use the first region that passes, in the order Crop, ROI,
                                // whole image. Each test needs width and height at least MinWidth
                                // and MinHeight and an area of at most MaxPixelCount. A set crop
                                // that fails falls through to the ROI test. Example: MinWidth 32,
                                // MinHeight 32, MaxPixelCount 1,000,000, crop 800x1000 gives
                                // 800,000, so the image is valid.
                                bool isValid = false;

                                // ----- Pixel로만 Count ----- [ start]
                                // crop이 되어있고 업로드 조건을 모두 만족
								if (model.CROP.AlreadySet &&
								    model.CROP.Width >= selectedUnit.ProjectInfo.MinWidth &&
								    model.CROP.Height >= selectedUnit.ProjectInfo.MinHeight &&
								    model.CROP.Width*
								    model.CROP.Height <= selectedUnit.ProjectInfo.MaxPixelCount)
								{
                                    isValid = true;
								}
                                // Crop 안 되어있음, ROI 되어있고 업로드 조건 모두 만족
								else if (model.ROI.AlreadySet &&
								         model.ROI.Width >= selectedUnit.ProjectInfo.MinWidth &&
								         model.ROI.Height >= selectedUnit.ProjectInfo.MinHeight &&
								         model.ROI.Width*
								         model.ROI.Height <= selectedUnit.ProjectInfo.MaxPixelCount)
								{
                                    isValid = true;
								}
                                // 아무것도 안되어있고 image size가 백업조건 만족.
								else if (model.ImageWidth >= selectedUnit.ProjectInfo.MinWidth &&
								         model.ImageHeight >= selectedUnit.ProjectInfo.MinHeight &&
								         model.ImageWidth*model.ImageHeight <=
								         selectedUnit.ProjectInfo.MaxPixelCount)
								{
									// Applies to the whole-image case only: a segmentation project
									// with more than one class rejects images of 100,000,000
									// pixels or more. Example: 12000x9000 is 108,000,000, so the
									// image is invalid even when it is within MaxPixelCount.
									if (projectType == ProjectType.Segmentation && classCount > 1 &&  !(model.ImageWidth * 
										model.ImageHeight < singleSegmentationMaxPixels))
									{
										isValid = false;
									}
									else
									{
										isValid = true;
									}
                                }

                                // ----- Pixel로만 Count ----- [ ends ]
                                
                                /* Tile 파일도 유효성 확인 */
                                for (int i = 0; i < model.ImageFiles.Count; i++)
                                {
                                    // Every tile file of the image gets the same flag, so an image
                                    // stays consistent across its files.
                                    model.ImageFiles[i].IsValid = isValid;
                                }

                            }
                            
                            // Resize is cleared and dropped, so the next entry to the resize view
                            // builds a new ResizeViewModel.
                            Resize.Clear();

                            Resize = null;
                            #endregion

                            break;
                        // Leaving the model center refreshes the project menus and removes
                        // adorners from the selected project's canvas.
                        case ViewMode.ModelCenter:
                            Project.MenuCheck();

                            if(Project.SelectedProject != null && Project.SelectedProject.ViewModel != null)
                            {
                                Project.SelectedProject.ViewModel.Drawing.AdornerClear();
                            }
                            break;
                    }

                    // A view change into Project can carry a project key. Guid.Empty means none. A
                    // known key selects that project and runs the selection-changed handler; an
                    // unknown key is only logged.
                    if (viewMsg.ProjectPrimaryKey != Guid.Empty)
                    {
                        ProjectContentModel targetProject = _projectViewModel.ProjectList.FirstOrDefault(p =>
                            p != null && p.ProjectInfo != null &&
                            p.ProjectInfo.PrimaryKey.Equals(viewMsg.ProjectPrimaryKey));
                        if (targetProject != null)
                        {
                            _projectViewModel.SelectedProject = targetProject;

                            _projectViewModel.OnProjectSelectionChangedCommand();
                        }
                        else
                        {
                            Logger.Error("Could not find the target project: ProjectPrimaryKey=" + viewMsg.ProjectPrimaryKey);
                        }
                    }
                    break;

                case (int)ViewMode.Resize:

                    Logger.Info("Creating a new resize view...");

                    // 초기 뷰 생성 처리
                    if (Resize == null)
                    {
                        // Created only when missing. Leaving the resize view sets Resize back to
                        // null, so a new view model is usually built here.
                        Resize = new ResizeViewModel();
                        Resize.CurrentCulture = Project.CurrentCulture;
                    }

                    //기록 된 것을 저장하지 못 하도록 파라미터전달 전 데이터 정리
                    Resize.ImageData?.Clear();
                    Resize.Clear();
                    Resize.ResizeViewImage = null;
                    Resize.ViewImage = null;
                    Resize.AfterImages?.Clear();

                    // The selected project is the source, and its primary key lets the return path
                    // find the project again even if the selection changes in between.
                    ProjectUnitViewModel tempViewModel = Project.SelectedProject.ViewModel;

                    #region 이미지 깊은 복사
                    // Each project image goes through CopyImageData twice, so ImageData and
                    // AfterImages each hold their own result, not the project's objects. The
                    // project's list is touched again only on return to the project view.
                    ImageService service = new ImageService();

                    foreach (var model in tempViewModel.ImageList)
                    {
                        //리사이징에 사용할 작업 이미지
                        Resize.ImageData.Add(service.CopyImageData(model));
                        Resize.AfterImages.Add(service.CopyImageData(model));
                    }

                    #endregion

                    // ProjectInfo is shared, not copied. The return path compares its PrimaryKey
                    // to find the project.
                    Resize.ProjectInfo = tempViewModel.ProjectInfo;

                    //light 모델의 최대 크기 변수
                    Resize.ModelCapaIndex = tempViewModel.ModelCapaIndex;

                    // HighResolution Process
                    if (viewMsg.Param != null)
                    {
                        // Param is used only when it is a sequence of ImageModel. Any other Param
                        // type is ignored and the view opens without high-resolution processing.
                        var highResolutionImages = viewMsg.Param as IEnumerable<ImageModel>;

                        if (highResolutionImages != null)
                        {
                            // Hides the project's dialog and run status and shows the progress
                            // state before the long step starts on a pool thread.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                Project.SelectedProject.ViewModel.IsDialogVisible = false;
                                Project.SelectedProject.ViewModel.RunStatus.Hide();
                                ProcessMessage = "Processing...";
                                ProjectProcess = true;
                            });

                            await Task.Run(() =>
                            {
                                Logger.Info("Processing resizing high-res image list...");

                                Resize.SetHighResolutionImages(highResolutionImages);

                                Logger.Info("Processing resizing high-res image list...Done.");
                            });

                            // The progress state is cleared after the high-resolution step
                            // finishes, on the UI thread, where the await continues.
                            ProcessMessage = "";
                            ProjectProcess = false;
                        }

                    }

                    Logger.Info("Initializing resize view...");

                    // InitService runs last, after images, ProjectInfo and any high-resolution
                    // data are in place.
                    Resize.InitService(tempViewModel._projectMananger, Project.AvailableGPUList, Project.GpuConditions);

                    break;

                case (int)ViewMode.VisualLabeler:

                    // Four checks in order: a task starting in ModelCenter, an empty image list,
                    // no classes, then any image over 512*512 = 262,144 pixels. A failed check
                    // shows a warning and returns without switching the view. Example: 600x500 is
                    // 300,000 pixels, so the image is rejected.
                    var unitViewModel = Project.SelectedProject.ViewModel;

                    if (ModelCenter.GetIsTaskStarting())
                    {
                        DialogHelper.Instance.ShowWarning(757);
                        return;
                    }

                    List<ImageModel> imageList = unitViewModel.ImageList;

                    if (imageList.Count() == 0)
                    {
                        DialogHelper.Instance.ShowWarning(335);
                        return;
                    }

                    if (unitViewModel.ClassInfo.ClassList.Count == 0)
                    {
                        DialogHelper.Instance.ShowWarning(336);
                        return;
                    }

                    bool inValidMaxSize = imageList.Any(i => (i.ImageWidth * i.ImageHeight) > 512 * 512);

                    if (inValidMaxSize)
                    {
                        DialogHelper.Instance.ShowWarning(337);
                        return;
                    }

                    // The user must confirm. A false result returns and the project view stays.
                    var result = DialogHelper.Instance.ShowOkCancelDialog(338);
                    if (result == false)
                        return;

                    // A new labeler is built on each entry, and the culture and data are set
                    // before the Closed handler is attached.
                    VisualLabeler = new VisualLabelerViewModel();
                    VisualLabeler.CurrentCulture = Project.CurrentCulture;

                    VisualLabeler.InitService(unitViewModel.ProjectInfo);
                    VisualLabeler.SetImageList(unitViewModel.ImageList);
                    VisualLabeler.InitClassList(unitViewModel.ClassInfo);

                    // The labeler's train models are kept on the project view model, so they
                    // survive between sessions of the labeler.
                    List<TrainModel> vlModelList = unitViewModel.VisualLabelerTrainList;

                    /* VisualLabeler 모델 리스트(VisualLabeler 데이터는 UnitViewModel에 저장)를 가져와 VisualLabeler 뷰 모델에 적용 */
                    VisualLabeler.SetVisualLabelerTrainModels(vlModelList);

                    // On close, the train models are written back and the project's image list is
                    // rebuilt from the labeler's list. Only images found by file name are kept, in
                    // the labeler's order, so images removed in the labeler leave the project.
                    VisualLabeler.Closed += (sender, args) =>
                    {
                        var dialogResult = VisualLabeler.DialogResult;
                        unitViewModel.VisualLabelerTrainList =
                        VisualLabeler.TrainModelList.ToList();

                        // BinarySearch gives a usable index only if ImageFileNameComparer orders
                        // items the same way as this sort on ImageFiles[0].FileName.
                        var origianlImageList = unitViewModel.ImageList.OrderBy(img => img.ImageFiles[0].FileName).ToList();
                        var visualLabelerImageList = VisualLabeler.ImageList;

                        // Temp Image List
                        List<ImageModel> tempList = new List<ImageModel>();

                        // VisualLabeler -> Origianl: images removed there leave the project too
                        foreach (var visualLabelerImage in visualLabelerImageList)
                        {
                            // A negative result means no match, so that labeler image is not
                            // added. Example: the labeler keeps 3 of 5 images, so the project list
                            // ends with 3.
                            var ret = origianlImageList.BinarySearch(visualLabelerImage,
                                new ImageFileNameComparer());

                            if (ret >= 0)
                                tempList.Add(origianlImageList[ret]);
                        }

                        // The view source and data info are refreshed after the list is replaced,
                        // so counts shown in the project match the new list.
                        unitViewModel.ImageList = tempList;
                        unitViewModel.CurrentImages.Source = unitViewModel.ImageList;
                        unitViewModel.UpdateDataInfo();

                        // Both dialog results drop the labeler and send a Project view message, so
                        // the return always goes through CheckViewChangeMessage.
                        if (dialogResult == false)
                        {
                            VisualLabeler = null;

                            // 구조 상 되돌아갈 방법이 이거밖에 없는 거 같음...
                            Messenger.Default.Send<ViewChangeMessage>(new ViewChangeMessage()
                            {
                                Order = MsgType.View,
                                Index = (int)ViewMode.Project
                            });

                            return;
                        }

                        VisualLabeler = null;
                        Messenger.Default.Send<ViewChangeMessage>(new ViewChangeMessage()
                        {
                            Order = MsgType.View,
                            Index = (int)ViewMode.Project
                        });
                    };

                    break;

                case (int)ViewMode.FeatureVisualizer:

                    // Makes the same empty-image and no-class checks as the labeler. There is no
                    // task check, no size limit and no confirmation dialog.
                    unitViewModel = Project.SelectedProject.ViewModel;

                    if (unitViewModel.ImageList.Count() == 0)
                    {
                        DialogHelper.Instance.ShowWarning(335);
                        return;
                    }

                    if (unitViewModel.ClassInfo.ClassList.Count == 0)
                    {
                        DialogHelper.Instance.ShowWarning(336);
                        return;
                    }

                    // A new visualizer is built on each entry, and its culture, service, images
                    // and classes are set before the models are handed over.
                    FeatureVisualizer = new CyteVel.Views.OldViews.FeatureVisualizer.FeatureVisualizerViewModel();
                    FeatureVisualizer.CurrentCulture = Project.CurrentCulture;

                    FeatureVisualizer.InitService(unitViewModel.ProjectInfo);
                    FeatureVisualizer.SetImageList(unitViewModel.ImageList);
                    FeatureVisualizer.InitClassList(unitViewModel.ClassInfo);

                    var originalTrainModelList = unitViewModel.ModelList;
                    var fvTrainModelList = unitViewModel.FeatureVisualizerTrainList;

                    // originalTrainModelList에 Iterator 모델을 만들 때 들어와서 NPE 에러를 발생시킴 -> if로 막아줌
                    if (originalTrainModelList == null) {
                        originalTrainModelList = new ObservableCollection<TrainDataModel>();
                    }
                    
                    // Each TrainDataModel is converted field by field into a TrainModel for the
                    // visualizer.
                    IList<TrainModel> oldModels = new List<TrainModel>();

                    foreach (var item in originalTrainModelList)
                    {
                        // Capacity and epoch count come from the training parameter read as
                        // ClassficationParamModel.
                        var param = item.TrainParameter as ClassficationParamModel;
                        var oldModel = new TrainModel(unitViewModel.ProjectInfo.ProjectType);

                        oldModel.Num = item.Num;
                        oldModel.ModelName = item.ModelName;
                        oldModel.CreationDate = item.CreationDate;
                        oldModel.TrainCount = item.TrainCount;
                        oldModel.TestCount = item.TestCount;
                        oldModel.TrainTimeString = item.TrainTimeString;
                        // A null TrainTime becomes a zero TimeSpan.
                        oldModel.TrainTime = item.TrainTime ?? new TimeSpan();
                        oldModel.BestLoss = item.BestLoss;
                        oldModel.BestEpoch = item.BestEpoch;
                        oldModel.TrainParameter.SelectedNetworkCapacityIndex = (int)param.ModelCapacity;
                        oldModel.TrainParameter.Epoch = param.Epochs.Value;

                        var evals = new List<EvalResultModel>();

                        // Only four fields of each evaluation result are carried over:
                        // uncertainty, predicted class, score and image key.
                        foreach (var newEval in item.EvaluateData)
                        {
                            var oldEval = new EvalResultModel();

                            oldEval.MaxUncertainty = newEval.MaxUncertainty;
                            oldEval.PredictedClass = newEval.PredictedClass;
                            oldEval.MaxScore = newEval.MaxScore;
                            oldEval.ImageKey = newEval.ImageKey;

                            evals.Add(oldEval);
                        }

                        oldModel.EvalResults = new ObservableCollection<EvalResultModel>(evals);

                        oldModels.Add(oldModel);
                    }

                    // Passes both the converted project models and the visualizer's own saved
                    // models.
                    FeatureVisualizer.SetFeatureVisualizerTrainModels(oldModels, fvTrainModelList);

                    // On close, the visualizer writes its models back and rebuilds the project's
                    // image list the same way the labeler does.
                    FeatureVisualizer.Closed += (sender, args) =>
                    {
                        // Unregisters MessengerManager first, before any project data is updated.
                        MessengerManager.Instance.Unregister();
                        var dialogResult = FeatureVisualizer.DialogResult;
                        unitViewModel.FeatureVisualizerTrainList =
                            FeatureVisualizer.TsneTrainModelList.ToList();

                        // Uses the same sort-then-BinarySearch lookup as the labeler, so the same
                        // ordering rule for ImageFileNameComparer applies.
                        var origianlImageList = unitViewModel.ImageList.OrderBy(img => img.ImageFiles[0].FileName).ToList();
                        var tsneImageList = FeatureVisualizer.ImageList;
                        List<ImageModel> tempList = new List<ImageModel>();

                        // Tsne -> Origianl Delegate
                        foreach (var tsneImage in tsneImageList)
                        {
                            var ret = origianlImageList.BinarySearch(tsneImage,
                                new ImageFileNameComparer());

                            if (ret < 0)
                                continue;

                            var origianl = origianlImageList[ret];
                            // Unlike the labeler, each matched image takes its SelectedClass from
                            // the visualizer, so class changes made there stay on the project
                            // image.
                            origianl.SelectedClass = tsneImage.SelectedClass;
                            tempList.Add(origianl);
                        }

                        // images removed in the Feature Visualizer leave the project too
                        unitViewModel.ImageList = tempList;
                        // Refreshes the view source and data info after the list is replaced, as
                        // the labeler does.
                        unitViewModel.CurrentImages.Source = unitViewModel.ImageList;
                        unitViewModel.UpdateDataInfo();

                        if (dialogResult == false)
                        {
                            FeatureVisualizer = null;
                            Messenger.Default.Send<ViewChangeMessage>(new ViewChangeMessage()
                            {
                                Order = MsgType.View,
                                Index = (int)ViewMode.Project
                            });
                            return;
                        }

                        FeatureVisualizer = null;
                        Messenger.Default.Send<ViewChangeMessage>(new ViewChangeMessage()
                        {
                            Order = MsgType.View,
                            Index = (int)ViewMode.Project
                        });
                    };
                    break;

                case (int)ViewMode.ModelCenter:

                    // With no open projects the view is not switched. Setting viewMsg to null only
                    // clears the local parameter.
                    if (Project == null || Project.ProjectList == null || Project.ProjectList.Count.Equals(0))
                    {
                        viewMsg = null;
                        return; //예외처리
                    }

                    // Reuses the existing ModelCenter, so state kept there survives repeated
                    // entries.
                    ModelCenter = ModelCenter ?? new ModelCenterViewModel();

                    List<ProjectUnitViewModel> _projectList = new List<ProjectUnitViewModel>();

                    foreach (var _prj in Project.ProjectList)
                    {
                        if (_prj != null && _prj.ViewModel != null && _prj.ViewModel != null)
                        {
                            // Each project gets the MaxPixelCount of every GPU condition whose
                            // target GPU sits at that project's selected GPU index in
                            // AvailableGPUList. Example: list [g0, g1] with SelectedGpuIndex 1
                            // keeps only the conditions for g1.
                            _prj.ViewModel._capaInfoList = Project.GpuConditions.Where(g => Project.AvailableGPUList.IndexOf(g.TargetGPU) == _prj.ViewModel.SelectedGpuIndex).Select(g => g.MaxPixelCount).ToList(); // each project's GPU capacities, as Order.SetGPU fills them for the selected project
                            _prj.ViewModel.SetCapaList();
                            _projectList.Add(_prj.ViewModel);
                        }
                    }

                    // If no project has a view model, the switch is abandoned as well.
                    if (_projectList.Count.Equals(0))
                    {
                        viewMsg = null;
                        return; //예외처리
                    }

                    // ProjectUnits is rebuilt on each entry from the current projects, in list
                    // order.
                    ModelCenter.ProjectUnits = new ObservableCollection<ProjectUnitViewModel>(_projectList);

                    // Passes the selected project's list index and the message text, so the model
                    // center opens on that project.
                    ModelCenter.SetSelectedProject(Project.ProjectList.IndexOf(Project.SelectedProject), viewMsg.Message);

                    break;

            }
            // Reached only when the case ran without returning. This makes the view switch take
            // effect.
            ViewType = (ViewMode)viewNum;
            viewMsg = null;
        }

        #endregion

        #region Common Method

        /// <summary>
        /// SDK Get GPU Free Memory.
        /// According to the GPU type, the HAL function is changed and executed automatically.
        /// GPU를 타입에 따라, HAL 함수가 자동으로 바뀌어, 실행된다.
        /// </summary>
        /// <returns></returns>
        private List<UInt64> GetGPUFreeMemory()
        {
            // Queries the GPUs from GpuService in their listed order. A status other than SUCCESS
            // shows a dialog and returns the sizes gathered so far, so the list can be shorter
            // than the number of GPUs. Example: three GPUs with the second failing gives one
            // entry.
            Logger.Info("GetGPUFreeMemory");

            // One variable receives the size for every GPU by ref; the value is copied into the
            // list after each successful query.
            UInt64 freeSize = 0;
            List<UInt64> listFreeSize = new List<UInt64>();

            // Each GPU is described to the unit function by its DeviceId with the GPU device kind.
            List<GpuDeviceModel> gpuList = GpuService.Instance.GetGpuList();

            foreach (GpuDeviceModel gpu in gpuList)
            {
                DeviceDescriptor deviceDescriptor = new DeviceDescriptor(gpu.DeviceId, DeviceKind.DeviceKind_GPU);

                UnitFunction.GetGpuFreeMemorySize(deviceDescriptor, ref freeSize);

                Status ret = UnitFunction.GetGpuFreeMemorySize(deviceDescriptor, ref freeSize);

                // The status text is shown in a dialog, and no further GPUs are queried.
                if (ret != Status.SUCCESS)
                {
                    DialogHelper.Instance.ShowOkDialog(ret.ToString());
                    return listFreeSize;
                }

                // The list index follows the order returned by GetGpuList, so entry i belongs to
                // the i-th listed GPU.
                listFreeSize.Add(freeSize);
            }

            return listFreeSize;
        }

        #endregion
    }
}
