/*
 * Main-window view model that holds up to five open project tabs and runs the menu commands that
 * create, open, save, copy and close projects. At construction it reads the GPU list from
 * GpuService. For each GPU it asks UnitFunction for the largest classification network that fits
 * in free memory at every capacity type, collecting the results in GpuConditions. It then
 * registers for ProjectMessage and MenuMessage on the MVVM Light default messenger.
 * LoadProjectData moves itself onto the UI dispatcher, picks or checks a project file, opens it on
 * a worker thread, and adds it to ProjectList unless a tab with the same path and name exists. It
 * then offers image and model synchronization. Long work sets ProjectProcess and ProcessMessage
 * and runs under Task.Run, and MenuControl's enable flags are recomputed from the selected
 * project.
 */
#region Using Directives

using Dragablz;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.WindowsAPICodePack.Dialogs;
using TalmeVo;
using CyteVel.CoreService;
using CyteVel.ViewModels.Base;
using CyteVel.Dialogs;
using CyteVel.ViewModels;
using CyteVel.Views.PopupWindows.ViewModels;
using CyteVel.Views.PopupWindows.Views;
using DalmeDor.Message;
using DalmeDor.Model.Core;
using DalmeDor.Model.Enable;
using DalmeDor.Model.History;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.Error;
using DalmeDor.Utility;
using GpuDeviceModel = DalmeDor.Model.OldData.TrainModels.GpuDeviceModel;
using PelvoNia.Interfaces;
using PelvoNia.ProjectService;
using PelvoNia.ProjectService.Classification;
using PelvoNia.ProjectService.Detection;
using PelvoNia.ProjectService.OneClassLearning;
using PelvoNia.ProjectService.Segmentation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

#endregion Using Directives


namespace CyteVel.ViewModels
{
	public partial class ProjectViewModel : BaseViewModel
	{
		#region Fields

		/// <summary>
		/// Cleared only for the synchronous part of OnAddProjectCommand, then set back to true.
		/// </summary>
		private bool _isOpenAddProject = true;
		public bool IsOpenAddProject
		{
			get { return _isOpenAddProject; }
			set
			{
				_isOpenAddProject = value;
				RaisePropertyChanged(nameof(IsOpenAddProject));
			}
		}
		private const int PROJECT_PATH_LENGTH = 150;
		/// <summary>
		/// Validates each newly created project on a worker thread in CreateProjectData; a nonzero
		/// ErrorBox.Error there removes the new tab again.
		/// </summary>
		private ProjectManager _manager;
		private ObservableCollection<RunMessageModel> _runStatus;
		public ObservableCollection<RunMessageModel> RunStatus
		{
			get
			{
				return _runStatus;
			}

			set
			{
				_runStatus = value;
				RaisePropertyChanged(nameof(RunStatus));
			}
		}
		private bool _isExistedRunProject = false;
		public bool IsExistedRunProject
		{
			get { return _isExistedRunProject; }
			set
			{
				_isExistedRunProject = value;
				RaisePropertyChanged(nameof(IsExistedRunProject));
			}
		}
		private bool _homeVisible = true;
		public bool HomeVisible
		{
			get
			{
				return _homeVisible;
			}

			set
			{
				_homeVisible = value;
				RaisePropertyChanged(nameof(HomeVisible));
			}
		}
		private bool _isShowAlert = false;
		public bool IsShowAlert
		{
			get { return _isShowAlert; }
			set
			{
				_isShowAlert = value;
				RaisePropertyChanged(nameof(IsShowAlert));
			}
		}
		/// <summary>
		/// Set to true together with a ProcessMessage while load, save or copy work runs in the
		/// background. The early returns inside LoadProjectData after a project was chosen leave it
		/// set, and its callers clear it afterwards.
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
				RaisePropertyChanged(nameof(ProjectProcess));
			}
		}
		private string _processMessage = null;

		public string ProcessMessage
		{
			get { return _processMessage; }
			set
			{
				_processMessage = value;
				RaisePropertyChanged(nameof(ProcessMessage));
			}
		}
		private string _aleryMessage = null;

		public string AlertMessage
		{
			get { return _aleryMessage; }
			set
			{
				_aleryMessage = value;
				RaisePropertyChanged(nameof(AlertMessage));
			}
		}
		#endregion Fields
		#region Properties

		private HomeViewModel _home;
		public HomeViewModel Home
		{
			get { return _home; }
			set
			{
				_home = value;
				RaisePropertyChanged(nameof(Home));
			}
		}

		private MenuEnabledModel _menuControl;
		public MenuEnabledModel MenuControl
		{
			get { return _menuControl; }
			set { _menuControl = value; RaisePropertyChanged(nameof(MenuControl)); }
		}

		/// <summary>
		/// Open project tabs, kept to at most five by OnAddProjectCommand, CreateProjectData and
		/// LoadProjectData. The setter raises no PropertyChanged, so bindings only see the
		/// collection's own add and remove events.
		/// </summary>
		private ObservableCollection<ProjectContentModel> _projectList;
		public ObservableCollection<ProjectContentModel> ProjectList
		{
			get { return _projectList; }
			set { _projectList = value; }
		}

		private ProjectContentModel _selectedProject;

		public ProjectContentModel SelectedProject
		{
			get { return _selectedProject; }
			set
			{
				_selectedProject = value;
				RaisePropertyChanged(nameof(SelectedProject));
			}
		}

		/// <summary>
		/// Hands ClosingTabItemEvent to Dragablz as the callback it invokes when a tab item is
		/// being closed.
		/// </summary>
		public ItemActionCallback ClosingTabItemHandler => ClosingTabItemEvent;

		#endregion

		#region Command Properties

		public ICommand MenuCommand { get; set; }
		public ICommand ChangeLangCommand { get; set; }
		public ICommand AddProjectCommand { get; set; }
		public ICommand GoHomeCommand { get; set; }
		public ICommand ProjectSelectionChangedCommand { get; set; }
		public ICommand LoadRecentProjectCommand { get; set; }
		public ICommand GoTaskManagerCommand { get; set; }
		#endregion Command Properties

		#region Constructor
		/// <summary>
		/// Data, including the GPU conditions, is built before commands and messenger handlers
		/// exist, so no message can reach a half-initialized instance.
		/// </summary>
		public ProjectViewModel()
		{
			InitData();
			InitCommand();
			InitMessenger();
		}

		/// <summary>
		/// AvailableGPUList starts as an empty list so it stays usable when GetGPU finds no GPU.
		/// GpuConditions must be created before the ForEach, because SetMaxWidthHeight appends to
		/// it once per GPU and capacity type.
		/// </summary>
		private void InitData()
		{
			ProjectList = new ObservableCollection<ProjectContentModel>();
			MenuControl = new MenuEnabledModel();

			Home = new HomeViewModel();
			_manager = new ProjectManager();
			RunStatus = new ObservableCollection<RunMessageModel>();
			AvailableGPUList = new List<GpuDeviceModel>();
			GetGPU();
			GpuConditions = new List<GpuConditionModel>();
			AvailableGPUList.ForEach(element =>
			{
				SetMaxWidthHeight(element);
			});
			LoadEnableGPUList();
		}

		private void InitCommand()
		{
			MenuCommand = new RelayCommand<string>(OnMenuCommand);
			ChangeLangCommand = new RelayCommand<string>(OnChangeLangCommand);
			AddProjectCommand = new RelayCommand(OnAddProjectCommand);
			GoHomeCommand = new RelayCommand(OnGoHomeCommand);
			ProjectSelectionChangedCommand = new RelayCommand(OnProjectSelectionChangedCommand);
			LoadRecentProjectCommand = new RelayCommand<object>(OnLoadRecentProjectCommand);
			GoTaskManagerCommand = new RelayCommand(OnGoTaskManagerCommand);
		}

		/// <summary>
		/// Adds one GpuConditionModel per capacity type for which UnitFunction can size a network
		/// for this GPU. The inner catch reports a failed query and lets the device be disposed;
		/// the outer catch reports any other failure with a different warning.
		/// </summary>
		private void SetMaxWidthHeight(GpuDeviceModel model)
		{
            try
            {
                var device = new DeviceDescriptor(model.DeviceId, (DeviceKind)model.DeviceType);
                ulong GpuFreeMemorySize = 0;

                try
                {
                    if (UnitFunction.GetGpuFreeMemorySize(device, ref GpuFreeMemorySize).Equals(Status.SUCCESS))
                    {
                        // When free memory exceeds 409,600,000 bytes, that amount is subtracted
                        // before sizing. For example 2,000,000,000 becomes 1,590,400,000; a value
                        // at or below the threshold is used unchanged.
                        if (GpuFreeMemorySize > (ulong)(1024000 * 400))
                        {
                            GpuFreeMemorySize = GpuFreeMemorySize - (ulong)(1024000 * 400);
                        }

                        // Every ModelCapacityTypes value is tried with the same fixed
                        // classification, single-input arguments. Each value adds at most one
                        // entry, and a failed status simply skips it.
                        foreach (ModelCapacityTypes capa in Enum.GetValues(typeof(ModelCapacityTypes)))
                        {
                            long MaxWidth = 0, MaxHeight = 0;
                            if (UnitFunction.GetMaxNetworkSize(GpuFreeMemorySize, ModelType.CLASSIFICATION, InputDataType.SINGLE, 1, 2, (int)capa, 1.0f, ref MaxWidth, ref MaxHeight).Equals(Status.SUCCESS))
                            {
                                // Maximum pixel count is width times height, for example 2048 ×
                                // 1024 = 2,097,152.
                                int pixel = (int)MaxWidth * (int)MaxHeight;

                                GpuConditionModel gpuCondition = new GpuConditionModel();
                                gpuCondition.MaxPixelCount = pixel;
                                gpuCondition.TargetGPU = model;
                                gpuCondition.MaxWidth = (int)MaxWidth;
                                gpuCondition.MaxHeight = (int)MaxHeight;
                                gpuCondition.ModelCapaIndex = (int)capa;

                                GpuConditions.Add(gpuCondition);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());

                    DialogHelper.Instance.ShowWarning(2042);
                }
                // Reached whether or not the inner query threw, because the inner catch swallows
                // the exception.
                device.Dispose();
                device = null;


                // GpuConditions is shared by all GPUs, so this count is cumulative. The warning
                // appears only while no GPU processed so far has produced any entry.
                if (GpuConditions.Count == 0)
                {
                    DialogHelper.Instance.ShowWarning(2043);
                    return;
                }
            }
            catch(Exception ex)
            {
                Logger.Error("ProjectViewModel SetMaxWidthHeight Called__Error__" + ex.Message);
                DialogHelper.Instance.ShowWarning(2044);
            }
        }

		#region GPU

		/// <summary>
		/// Fills AvailableGPUList with GPU-kind devices and AllGPUList with every device, then
		/// publishes AllGPUList as GpuService's enabled list. The enabled list is narrowed later
		/// only by the EditGPUs menu.
		/// </summary>
		private void GetGPU()
		{
			var gpuList = GpuService.Instance.GetGpuList();

			// A null list skips filtering, leaving AvailableGPUList as the empty list InitData
			// assigned.
			if ((gpuList == null).Equals(false))
			{
				try
				{
					// Keeps only entries whose DeviceType is DeviceKind_GPU, and replaces
					// AvailableGPUList only when at least one is found.
					List<GpuDeviceModel> temp = new List<GpuDeviceModel>(gpuList.Where(g => g.DeviceType.Equals(DalmeDor.Model.OldData.TrainModels.DeviceType.DeviceKind_GPU)).ToList());

					if (temp != null && temp.Count > 0)
						AvailableGPUList = temp;
				}

				catch (Exception ex)
				{
					// Returning here skips the assignment of AllGPUList and
					// GpuService.ListEnableGPU below.
					Logger.Error("ProjectUnitViewModel GetGPU Called__Error__" + ex.Message);
					return;
				}
			}
			AllGPUList = GpuService.Instance.GetAllGPUList();
			GpuService.Instance.ListEnableGPU = AllGPUList;
		}

		public List<GpuDeviceModel> AvailableGPUList { get; set; }
		public List<GpuDeviceModel> AllGPUList { get; set; }

		private List<GpuConditionModel> _gpuConditions;
		public List<GpuConditionModel> GpuConditions
		{
			get
			{
				return _gpuConditions;
			}

			set
			{
				_gpuConditions = value;
				RaisePropertyChanged(nameof(GpuConditions));
			}
		}
		#endregion
		#region command methods for Main Menu
		/// <summary>
		/// Sends the view-change message with Index 5 only when at least one project tab is open;
		/// otherwise it shows a warning.
		/// </summary>
		private void OnGoTaskManagerCommand()
		{
			if (ProjectList == null || ProjectList.Count == 0)
			{
				CyteVel.Dialogs.DialogHelper.Instance.ShowWarning(2231);
			}
			else
				Messenger.Default.Send(new ViewChangeMessage() { Order = MsgType.View, Index = 5 });

		}
		/// <summary>
		/// Message Mediator
		/// </summary>
		/// <param name="msg"></param>
		private void OnGetMenuMessage(MenuMessage msg)
		{
			// Only CopyProject and CloseProject are handled. Other menu types, including the
			// SaveAll message this class broadcasts itself, fall through the switch unhandled.
			if (msg == null) { return; }
			switch (msg.MenuType)
			{
				case MenuType.CopyProject:
					OnMenuCommand("Copy");
					break;
				case MenuType.CloseProject:
					ShortCutCloseProject();
					break;
			}
		}

		/// <summary>
		/// Expects a HistoryUnitModel. It requires both the folder ProjectPath\ProjectName and the
		/// file ProjectPath\ProjectName\ProjectName.sua; for example path Root and name Cell must
		/// give Root\Cell\Cell.sua.
		/// </summary>
		private async void OnLoadRecentProjectCommand(object project)
		{
			HistoryUnitModel history = project as HistoryUnitModel;
			string path = history.ProjectPath + "\\" + history.ProjectName;
			DirectoryInfo di = new DirectoryInfo(path);
			FileInfo fi = new FileInfo(history.ProjectPath + "\\" + history.ProjectName + "\\" + history.ProjectName + ".sua");
			if (!di.Exists || !fi.Exists)
			{
				CyteVel.Dialogs.DialogHelper.Instance.ShowWarning(-1, string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2027"), fi.FullName));
				return;
			}
			// Task.Run with a Task-returning lambda unwraps to the inner task, so this await ends
			// only when LoadProjectData, which moves itself back onto the dispatcher, has
			// finished.
			await Task.Run(() =>
			{
				return LoadProjectData(fi.FullName);
			});

			Home.SetRecentProjectList();
			await Task.Delay(1500);//임시
			ProjectProcess = false;
		}
		#endregion command methods for Main Menu
		#region Initialize Methods

		//메시지 타입별 호출
		private void InitMessenger()
		{
			// Both registrations are removed together by AllMessengerUnregister.
			Messenger.Default.Register<ProjectMessage>(this, OnGetMessage);
			Messenger.Default.Register<MenuMessage>(this, OnGetMenuMessage);

		}
		#endregion Initialize Methods

		//메시지 언레지스터
		public void AllMessengerUnregister()
		{
			// Removes both registrations made in InitMessenger so this instance stops receiving
			// project and menu messages.
			Messenger.Default.Unregister<ProjectMessage>(this);
			Messenger.Default.Unregister<MenuMessage>(this);

		}
		#endregion Constructor
		#region Command Methods
		/// <summary>
		/// Recomputes MenuControl flags from the selected tab. Flags not named in a branch keep
		/// their earlier values.
		/// </summary>
		public void OnProjectSelectionChangedCommand()
		{

			// Any selection change hides the home view, including a change to no selection.
			HomeVisible = false;


			// With no selection, project-specific items are disabled, EditGPUs stays enabled, and
			// IsEnabledSaveAllMenu is left as it was.
			if (SelectedProject == null)
			{
				MenuControl.IsEnabledAutoSet = false;
				MenuControl.IsEnabledReport = false;
				MenuControl.IsEnabledModelPopup = false;
				MenuControl.IsEnabledClassEditPopup = false;
				MenuControl.IsEnabledSaveMenu = false;
				MenuControl.IsEnabledSaveAsMenu = false;
				MenuControl.IsEnabledCopyMenu = false;
				MenuControl.IsEnabledEditGPUs = true;
			}
			else
			{
				if (SelectedProject.ViewModel != null)
				{
					MenuControl.IsEnabledModelPopup = true;
					MenuControl.IsEnabledSaveMenu = true;
					MenuControl.IsEnabledSaveAsMenu = true;
					MenuControl.IsEnabledCopyMenu = true;
					MenuControl.IsEnabledEditGPUs = true;
				}

				// A tab whose ViewModel is still null keeps every other flag unchanged.
				if (SelectedProject.ViewModel == null)
				{

					return;
				}

				//Auto Set Label
				if ((SelectedProject.ViewModel.ProjectInfo != null &&
					SelectedProject.ViewModel.ProjectInfo.ProjectType != ProjectType.OneClassLearning))
				{
					// AutoSet is offered for every project type except OneClassLearning, while
					// Report is enabled for all types.
					MenuControl.IsEnabledAutoSet = true;
					MenuControl.IsEnabledReport = true;
				}
				if (SelectedProject.ViewModel.ProjectInfo.ProjectType == ProjectType.OneClassLearning)
				{
					MenuControl.IsEnabledAutoSet = false;
					MenuControl.IsEnabledReport = true;
				}
				// Class editing is enabled only while the project has no models.
				if (SelectedProject.ViewModel.ModelList != null && SelectedProject.ViewModel.ModelList.Count > 0)
				{
					MenuControl.IsEnabledClassEditPopup = false;
				}
				else
				{
					MenuControl.IsEnabledClassEditPopup = true;
				}
				// While the project is added to the task manager, Save, SaveAs and SaveAll are all
				// disabled.
				if (SelectedProject.ViewModel.IsAddedTaskManager)
				{
					MenuControl.IsEnabledSaveAsMenu = false;
					MenuControl.IsEnabledSaveMenu = false;
					MenuControl.IsEnabledSaveAllMenu = false;
				}
				else
				{
					MenuControl.IsEnabledSaveAsMenu = true;
					MenuControl.IsEnabledSaveMenu = true;
					MenuControl.IsEnabledSaveAllMenu = true;
				}
			}
		}
		/// <summary>
		/// Refreshes only the three save flags. With no selected project or view model, every flag
		/// is left untouched.
		/// </summary>
		public void MenuCheck()
		{
			if (SelectedProject == null || SelectedProject.ViewModel == null)
			{
			}
			else if (SelectedProject.ViewModel.IsAddedTaskManager)
			{
				MenuControl.IsEnabledSaveAsMenu = false;
				MenuControl.IsEnabledSaveMenu = false;
				MenuControl.IsEnabledSaveAllMenu = false;
			}
			else
			{
				MenuControl.IsEnabledSaveAsMenu = true;
				MenuControl.IsEnabledSaveMenu = true;
				MenuControl.IsEnabledSaveAllMenu = true;
			}
		}

		/// <summary>
		/// Clearing SelectedProject first means the home view is refreshed with no tab selected.
		/// </summary>
		private void OnGoHomeCommand()
		{
			SelectedProject = null;
			Home.SetRecentProjectList();
			Home.SetSession();
			HomeVisible = true;
		}
		public void OnAddProjectCommand()
		{
			// Five open projects is the limit; the sixth request only shows a warning.
			if (ProjectList.Count >= 5)
			{
				CyteVel.Dialogs.DialogHelper.Instance.ShowWarning(548);
				return;
			}
			// CreateProjectData is async void, so it returns here at its first await.
			// IsOpenAddProject is therefore reset and the recent list refreshed before the
			// manager's Init has finished.
			IsOpenAddProject = false;
			CreateProjectData();
			Home.SetRecentProjectList();
			IsOpenAddProject = true;
		}
		private void OnChangeLangCommand(string language)
		{
			if (string.IsNullOrEmpty(language)) { return; }
			Messenger.Default.Send(new ViewChangeMessage() { Order = MsgType.Language, Language = language });
		}
		/// <summary>
		/// async void handler keyed by the menu name string; an empty or null name does nothing.
		/// </summary>
		public async void OnMenuCommand(string menu)
		{
			if (string.IsNullOrEmpty(menu)) { return; }
			switch (menu)
			{
				case "New":
					// No count check happens here; CreateProjectData itself adds the tab only
					// while fewer than five are open.
					CreateProjectData();
					Home.SetRecentProjectList();
					break;
				case "Open":
					await Task.Run(() =>
					{
						return LoadProjectData();
					});
					Home.SetRecentProjectList();
					ProjectProcess = false;
					break;
				case "Save":

					if (SelectedProject == null || SelectedProject.ViewModel == null)
					{
						Logger.Info("Save Failed. SelectedProject Data is Null");
						return;
					}
					else if (SelectedProject.ViewModel.IsAddedTaskManager)
					{
						// Projects added to the task manager are not saved, and no message is
						// shown.
						return;
					}
					ProjectProcess = true;
					ProcessMessage = SelectedProject.ViewModel.ProjectInfo.ProjectName + " Saving....";


					// Images are synchronized before the save and model files after it, with each
					// step awaited in turn so they never overlap.
					await Task.Run(() =>
					{
						ImageFileSynchronize(SelectedProject.ViewModel.ProjectInfo, true);
					});

					await Task.Run(() =>
					{
						SelectedProject.ViewModel.Save();
					});

					await Task.Run(() =>
					{
						ModelFileSynchronize(SelectedProject.ViewModel.ProjectInfo, SelectedProject.ViewModel._modelIDList);
					});

					ProjectProcess = false;

					break;
				case "SaveAll":
					if (ProjectList == null || ProjectList.Count == 0)
					{
						return;
					}
					// Saving every tab is left to whichever receivers handle MenuType.SaveAll.
					Messenger.Default.Send(new MenuMessage(MenuType.SaveAll));
					break;
				case "SaveAs":
					if (SelectedProject == null || SelectedProject.ViewModel == null)
					{
						Logger.Info("Save Failed. SelectedProject Data is Null");
						return;
					}
					string path, name, memo;
					if (DialogHelper.Instance.ShowProjectSaveAsDialog(SelectedProject.ProjectInfo, "", out path, out name, out memo) == false)
						return;

					if (String.IsNullOrEmpty(path) || String.IsNullOrEmpty(name)) return;
					// Captures the view model so a tab switch during the await cannot redirect the
					// save.
					var tempSaveAs = SelectedProject.ViewModel;
					ProjectProcess = true;
					ProcessMessage = name + " Saving....";
					await Task.Run(() =>
					{
						tempSaveAs.Save(path, name, memo);
					});
					ProjectProcess = false;
					break;
				case "Copy":
					if (SelectedProject == null || SelectedProject.ViewModel == null)
					{
						Logger.Info("Save Failed. SelectedProject Data is Null");
						return;
					}
					string copyPath, copyName, copyMemo;
					bool? open;
					// The boolean argument is true only while fewer than five tabs are open.
					if (DialogHelper.Instance.ShowProjectCopyDialog(SelectedProject.ProjectInfo, out copyPath, out copyName, out open, (ProjectList.Count < 5), out copyMemo) == false)
						return;

					if (String.IsNullOrEmpty(copyPath) || String.IsNullOrEmpty(copyName)) return;
					var tempCopy = SelectedProject.ViewModel;
					ProjectProcess = true;
					ProcessMessage = tempCopy.ProjectInfo.ProjectName + " Copy....";

					await Task.Run(() =>
					{
						tempCopy.Copy(copyPath, copyName, copyMemo);
					});


					// The copy is opened only when the dialog returned true; false or null just
					// ends the copy.
					if (open != null && (bool)open != false)
					{
						ProcessMessage = copyName + " Open....";
						await Task.Run(() =>
						{
							return LoadProjectData(Path.Combine(copyPath, copyName, copyName + ".sua"));
						});
					}
					ProjectProcess = false;
					break;
				case "GoReport":
					OnReportPopup();
					break;
				case "GoVisualLabeler":
					Messenger.Default.Send(new ViewChangeMessage() { Order = MsgType.View, Index = 3 });
					break;
				case "AutoSet":
					if (SelectedProject != null)
					{
						ProjectUnitViewModel temp = SelectedProject.ViewModel;
						if (temp != null)
						{
							temp.MoreMenuCommand.Execute(DalmeDor.Model.ProjectData.MoreMenuType.AutoSet);
						}
					}
					break;
				case "About":
                    string version = VersionUtil.GetVersion(Assembly.GetExecutingAssembly());
                    if (version != null && version.Length > 5)
                    {
                        version = version.Substring(0, 5);
                    }

                    var dialog = new global::CyteVel.View.LicenseWIndow();
                    dialog.CustomTitle = "TalmeVo - v" + version;
                    dialog.ContentString = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String192");
                    dialog.OkString = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String188");
                    dialog.Owner = (System.Windows.Application.Current as System.Windows.Application).MainWindow;
                    dialog.IsCenter = true;
                    dialog.WindowWidth = 400;
                    dialog.WindowHeight = 200;

                    var result = dialog.ShowDialog();
					break;
				case "Exit":
					Application.Current.MainWindow.Close();
					break;
				case "ShowModelInfo":
					if (SelectedProject != null && SelectedProject.ViewModel != null)
					{
						SelectedProject.ViewModel.OnOpenModelInfo();
					}
					break;
				case "EditClass":
					if (SelectedProject != null && SelectedProject.ViewModel != null)
					{
						if (SelectedProject.ViewModel.Drawing.OnDrawing())
						{

							return;
						}
						SelectedProject.ViewModel.OnOpenClassEditWindowCommand();
					}
					break;
				case "EditGPUs":
					var view = new SelectGPUsView();
					var viewModel = new SelectGPUsViewModel(AllGPUList);

					view.Owner = Application.Current.MainWindow;
					view.DataContext = viewModel;

					// Removing before adding guarantees the view's Close is attached exactly once.
					viewModel.RequestClose -= view.Close;
					viewModel.RequestClose += view.Close;

					view.ShowDialog();

					if (viewModel.DialogResult)
					{
						foreach (GpuDeviceModel device in viewModel.GPUList)
						{
							// Dialog entries are matched to AllGPUList by DeviceId; an entry with
							// no match is ignored.
							GpuDeviceModel gpuDevice = AllGPUList.Where(a => a.DeviceId.Equals(device.DeviceId)).FirstOrDefault();

							if (gpuDevice != null)
								gpuDevice.IsEnabled = device.IsEnabled;
						}
					}

					// Recomputed even when the dialog was cancelled, so the enabled list always
					// reflects AllGPUList's current IsEnabled values.
					GpuService.Instance.ListEnableGPU = AllGPUList.Where(a => a.IsEnabled).ToList();

					break;
			}
		}
		#endregion Command Methods
		#region Method
		/// <summary>
		/// Creates a project, adds it as the selected tab, then validates it with the manager on a
		/// worker thread and rolls it back on error.
		/// </summary>
		private async void CreateProjectData()
		{
			ProjectContentModel data = null;

			try
			{
				data = NewProjectUnitFunction();
			}
			catch (Exception ex)
			{
				Logger.Error("An exception occurred while creating a new project: message=" + ex.Message);
				DialogHelper.Instance.ShowWarning(1003);
			}

			// With five tabs already open, the new project is not added, but Init below still runs
			// for it.
			if (ProjectList != null && ProjectList.Count < 5 && data != null)
			{
				ProjectList.Add(data);
				SelectedProject = data;
				Home.IsEnableSession = false;
			}

			if (data != null)
			{
				ErrorBox error = await Task.Run(() =>
				{
					return _manager.Init(data.ProjectInfo);
				});

				if ((int)error.Error != 0)
				{
					// The inner key is built from the error's dialog code, for example DialogCode
					// 12 gives "String12", and is inserted into String818.
					DialogHelper.Instance.ShowWarning(-1, string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String818"),
																		TalmeVo.Localization.LocalizationLib.GetLocalizaionString(string.Format("String{0}", error.DialogCode))));
					ProjectList.Remove(data);
					SelectedProject = ProjectList.FirstOrDefault();

					// When the last tab is gone, the home view and session come back and SaveAll
					// is disabled.
					if (ProjectList.Count == 0)
					{
						Home.IsEnableSession = true;
						HomeVisible = true;
						MenuControl.IsEnabledSaveAllMenu = false;
					}
				}
			}
			await Task.Delay(100);
		}

		//Init DataService
		private IDataService InitDataService(ProjectType type)
		{
			// Types not listed in the switch return null.
			IDataService retVal = null;

			switch (type)
			{
				case ProjectType.Classification:
					retVal = new ClassificationService();
					break;
				case ProjectType.Detection:
					retVal = new DetectionService();
					break;
				case ProjectType.OneClassLearning:
					retVal = new OneClassLearningService();
					break;
				case ProjectType.Segmentation:
					retVal = new SegmentationService();
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Opens a project from projectPath, or from a file dialog when projectPath is null or
		/// empty. After opening, it runs the segmentation size check, removes temp_images for other
		/// types, offers image and model synchronization, and selects the tab.
		/// </summary>
		public async Task LoadProjectData(string projectPath = null)
		{
			// dialogs and the project tabs belong to the UI thread; callers start this from Task.Run
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				// Dispatcher.Invoke returns the Task from the re-entrant call, and awaiting it
				// keeps the caller waiting until the dispatcher-side load completes.
				await Application.Current.Dispatcher.Invoke(() => LoadProjectData(projectPath));
				return;
			}
			ProjectContentModel data = null;
			ErrorBox box;
			string path, name;
			// Takes the text after the first dot of the extension constant, for example ".sua"
			// gives "sua", to build the "*.sua" filter.
			string extension = Define.PROJECT_EXTENTION.Split('.')[1];


			//path, name 이 이미 주어진 경우는 그대로 사용하고, 아닌 경우는 프로젝트 선택 창을 띄워서 사용자가 선택하도록 함.
			if (String.IsNullOrEmpty(projectPath))
			{
				CommonOpenFileDialog fd = new CommonOpenFileDialog();
				if (this.SelectedProject != null)
				{
					fd.InitialDirectory = SelectedProject.ProjectInfo.ProjectPath;
				}
				fd.EnsureFileExists = true;
				fd.Filters.Add(new CommonFileDialogFilter(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String817"), "*." + extension));
				var result = fd.ShowDialog();

				if (result != CommonFileDialogResult.Ok)
				{
					ProjectProcess = false;
					return;
				}

				path = fd.FileName;
				// Both variables hold the same full file path, so the existence check tests a
				// single file.
				name = fd.FileName;

				if ((path == null || new FileInfo(path).Exists == false) &&
					(name == null || new FileInfo(name).Exists == false))
				{
					Logger.Warn("File Not Exist. File Path: " + path + " / " + name);
					DialogHelper.Instance.ShowWarning(1004);
					return;
				}
			}
			else //프로젝트 파일 경로가 넘어온 경우의 처리 (예. 최근 프로젝트 리스트)
			{
				FileInfo fileInfo = new FileInfo(projectPath);
				if (fileInfo.Exists == false)
				{
					DialogHelper.Instance.ShowWarning(-1, string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2027"), projectPath));//해당 프로젝트 데이터가 존재하지 않습니다.\n\n{0}
					return;
				}
				// An explicit path is used as both path and name, as with the dialog result.
				path = name = projectPath;
			}
			ProcessMessage = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String617");
			ProjectProcess = true;

			await Task.Run(() =>
			{
				// Only the file open runs on the worker thread; tab and dialog work below stays on
				// the UI thread.
				box = Open(path, out data);
			});

			// A fresh MenuEnabledModel resets every flag; they are set again by the
			// selection-changed handling.
			MenuControl = new MenuEnabledModel();

			if (data != null)
			{
				ProcessMessage = data.ProjectInfo.ProjectName + " Opening...";
			}
			else return;

			//데이터를 정상적으로 열었으면?
			if (ProjectList.Count(a => a.ProjectInfo.ProjectPath.Equals(data.ProjectInfo.ProjectPath) && a.ProjectInfo.ProjectName.Equals(data.ProjectInfo.ProjectName)) != 0)
			{
				//경로, 파일명이 같은 프로젝트가 존재하는 경우 추가하지 않음.
				Logger.Warn("File With Same Path and Name Exist. File Path: " + path + " / File Name: " + name);
			}
			else
			{
				// A duplicate is not added; the final lookup selects the existing tab with the
				// same name and path instead.
				if (ProjectList != null && ProjectList.Count < 5 && data != null)
				{
					ProjectList.Add(data);
					SelectedProject = data;
					Home.IsEnableSession = false;
				}
				else if (ProjectList.Count >= 5)
				{
					DialogHelper.Instance.ShowWarning(1004);
					ProjectProcess = false;
					return;
				}
			}
			//Image 중에 [해상도 1억 & 클래스 2개 초과] 경우의 검사
			if (data.ProjectInfo.ProjectType == ProjectType.Segmentation)
			{
				// The class count comes from the opened view model's ClassList; oversized images
				// are marked invalid and then synchronized.
				if (InvalidMaxImageWithClassCount((bool)(data?.ProjectInfo?.ProjectType == ProjectType.Segmentation),
					(int)(data?.ViewModel?.ClassInfo?.ClassList?.Count), data?.ViewModel?.ImageList))
				{
					ProcessMessage = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String1800");
					await Task.Run(() =>
					{
						ImageFileSynchronize(data.ProjectInfo, true);
					});
				}
			}

			if ((bool)(data?.ProjectInfo?.ProjectType != ProjectType.Segmentation))
			{
				// Projects of any type other than Segmentation have their temp_images folder
				// deleted.
				DeleteHighResolutionDirectory(data?.ViewModel);
			}

			// Each synchronization runs only when its list is non-empty and the user confirms the
			// prompt.
			if (data.ViewModel.ImageList.Count != 0 && DialogHelper.Instance.ShowProjectNeedImageSync(data) == true)
			{
				ProcessMessage = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String1800");
				await Task.Run(() =>
				{
					ImageFileSynchronize(data.ProjectInfo, true);
				});
			}

			if (data.ViewModel.ModelList.Count != 0 && DialogHelper.Instance.ShowProjectNeedModelSync(data) == true)
			{
				ProcessMessage = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String1801");
				await Task.Run(() =>
				{
					ModelFileSynchronize(data.ProjectInfo, data.ViewModel._modelIDList);
				});
			}

			SelectedProject = ProjectList.FirstOrDefault(a => a.ProjectInfo.ProjectName == data.ProjectInfo.ProjectName && a.ProjectInfo.ProjectPath == data.ProjectInfo.ProjectPath);
		}

		/// <summary>
		/// Returns true only for a segmentation project with at least two classes that has an image
		/// at or above the pixel limit. In that case every file of each such image is marked
		/// invalid.
		/// </summary>
		private bool InvalidMaxImageWithClassCount(bool isSegmentation, int classCount, IList<ImageModel> images)
		{
			if (isSegmentation == false)
			{
				return false;
			}

			if (classCount < 2)
			{
				return false;
			}

			// 100 × 10^6 = 100,000,000 pixels.
			int segmentationMaxPixels = 100 * (int)Math.Pow(10, 6);
			bool isContainInvalid = false;

			// A 10,000 × 10,000 image reaches the limit exactly and counts as oversized; 9,999 ×
			// 10,000 does not.
			isContainInvalid = images.Any(img => img.ImageWidth * img.ImageHeight >= segmentationMaxPixels);
			if (!isContainInvalid)
			{
				return false;
			}

			foreach (ImageModel imgModel in images)
			{
				foreach (ImagePathModel path in imgModel.ImageFiles)
				{
					if (imgModel.ImageWidth * imgModel.ImageHeight < segmentationMaxPixels)
					{
						continue;
					}
					path.IsValid = false;
				}
			}
			return true;
		}

		/// <summary>
		/// Deletes ProjectPath\ProjectName\temp_images recursively if it exists; failures are only
		/// logged.
		/// </summary>
		private void DeleteHighResolutionDirectory(ProjectUnitViewModel unitViewModel)
		{
			try
			{
				string projectPath = unitViewModel?.ProjectInfo?.ProjectPath;
				string projectName = unitViewModel?.ProjectInfo?.ProjectName;

				string highResolutionDirectory = projectPath + @"\" + projectName + @"\temp_images";

				if (Directory.Exists(highResolutionDirectory))
				{
					Directory.Delete(highResolutionDirectory, true);
				}
			}
			catch (Exception ee)
			{
				Logger.Error("DeleteHighResolutionDirectory: " + ee.Message);
			}
		}
		#endregion
	}
}
