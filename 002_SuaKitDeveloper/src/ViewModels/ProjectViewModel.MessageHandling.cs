/*
 * Handles ProjectMessage orders for ProjectViewModel by switching on msg.Order. Editing orders
 * change the selected project's view model: drawing flags, class changes, copying masks across
 * images, and dialogs. Other orders create, load, save or restore projects. The run orders
 * AddWaitList, Processing, DeleteWaitList and Done add or remove RunMessageModel entries in
 * RunStatus, marked Wait or Processing. Each of those four orders then recomputes
 * IsAddedTaskManager, IsAddedTrain and IsAddedTest for every open project, mirrored on its
 * Drawing, and IsExistedRunProject, matching entries by ProjectTitle against
 * ProjectInfo.ProjectName. Loading and saving run on awaited thread-pool tasks, and dialogs raised
 * from those tasks go through the dispatcher.
 */
using GalaSoft.MvvmLight.Messaging;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using CyteVel.Views.PopupWindows.ViewModels;
using CyteVel.Views.PopupWindows.Views;
using DalmeDor.Message;
using DalmeDor.Model.Core;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.DrawingService.Shape;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Ink;


namespace CyteVel.ViewModels
{

    public partial class ProjectViewModel : BaseViewModel
    {
        /// <summary>
        /// Each case reads its payload from Content, Info, Flag or ClassIndex and casts Content to
        /// the type it expects: a Guid string, a DrawData.Type, a StrokeCollection, a path or a
        /// RunMessageModel. A sender must therefore put the matching type there. The method is
        /// async void, so the sender cannot await it. When it runs on the UI thread, later messages
        /// can be handled while an earlier case is paused at an await.
        /// </summary>
        private async void OnGetMessage(ProjectMessage msg)
        {
        	// A null message is logged and dropped before any state is read.
        	if (msg == null) {
        		Logger.Debug("msg is null.");
        		return;
        	}
        
        	// selectedView is the view model of the selected project tab; most editing cases below
        	// read it.
        	ProjectUnitViewModel selectedView = null;
        	
        	// With no selected project, the method continues with selectedView null only while the
        	// home screen is visible; with the home screen hidden, the message is dropped here.
        	// New, Open, Tutorial and Session do not read selectedView.
        	if (SelectedProject != null) {
        		selectedView = SelectedProject.ViewModel;
        	}
        	else if (!HomeVisible && SelectedProject == null) {
        		Logger.Debug("SelectedProject is null.");
        		return;
        	}
        
        	switch (msg.Order) {
        		case Order.RefreshProject: {
        			// Content holds the project key as a Guid string; Guid.Parse throws
        			// FormatException on any other text.
        			Guid projectKey = Guid.Parse(msg.Content.ToString());
        			// The key must belong to a project already in ProjectList, because the result
        			// is used without a null check.
        			ProjectContentModel oldProject = ProjectList.FirstOrDefault(element => element.ProjectInfo.PrimaryKey == projectKey);
        			// Info must hold a ProjectInfoModel, which replaces the stored info object as
        			// a whole.
        			oldProject.ProjectInfo = (ProjectInfoModel)msg.Info;
        			// The title is rebuilt from the new info. Example: if ToMode() gives "M",
        			// ToType() gives "T" and the name is "P", the title becomes "(M x T) P".
        			oldProject.ProjectInfo.ProjectTitle = $"({oldProject.ProjectInfo.InputType.ToMode()} x {oldProject.ProjectInfo.ProjectType.ToType()}) {oldProject.ProjectInfo.ProjectName}";
        		}
        		break;
        
        		case Order.ShowMultiView: {
        			// msg.Flag toggles group view only for multi-input projects; for single-input
        			// projects the message changes nothing.
        			if (selectedView.ProjectInfo.InputType == ImageInputType.Multi) {
        				selectedView.IsShowGroup = msg.Flag;
        			}
        		}
        		break;
        
        		case Order.SaveFromTaskManager: {
        			// Content is the path of the project to save; null or empty content ends the
        			// case without writing any log line.
        			if (msg.Content == null) return;
        			string savePath = msg.Content.ToString();
        
        			if (string.IsNullOrEmpty(savePath)) {
        				return;
        			}
        
        			Logger.Info("Save Start from TaskManager");
        			// Projects are matched by ordinal string equality on ProjectPath, so a path
        			// that differs only in letter case or a trailing separator matches nothing. In
        			// that case only the start and end log lines are written.
        			if (ProjectList.Any(element => element.ViewModel.ProjectInfo.ProjectPath == savePath)) {
        				var targetProject = ProjectList.FirstOrDefault(element => element.ViewModel.ProjectInfo.ProjectPath == savePath);
        
        				if (targetProject == null) {
        					Logger.Error($"ProjectPath is null : {savePath}");
        					return;
        				}
        				// Image synchronization, the save and model synchronization each run on a
        				// thread-pool task. Each task is awaited before the next one starts, so
        				// the three steps never overlap and always run in this order.
        				await Task.Run(() => {
        					ImageFileSynchronize(targetProject.ViewModel.ProjectInfo, true);
        				});
        
        				await Task.Run(() => {
        					targetProject.ViewModel.Save(null, null, null);
        				});
        
        				await Task.Run(() => {
        					// Model synchronization receives the project's _modelIDList as it
        					// stands after the save has finished.
        					ModelFileSynchronize(targetProject.ViewModel.ProjectInfo, targetProject.ViewModel._modelIDList);
        				});
        			}
        			// This end line is also logged when no open project matched the path.
        			Logger.Info("Save End from TaskManager");
        		}
        		break;
        
        		case Order.StrokeMoveStart: {
        			// StrokeMoveStart sets the drawing's move flag and StrokeMoveEnd clears it;
        			// nothing else in this handler touches the flag, so the two messages are
        			// expected in pairs.
        			selectedView.Drawing.SetMoveFlag(true);
        		}
        		break;
        
        		case Order.StrokeMoveEnd: {
        			selectedView.Drawing.SetMoveFlag(false);
        		}
        		break;
        
        		case Order.DrawStart: {
        			// Content is unboxed to DrawData.Type, so it must hold exactly that enum. A
        			// boxed integer or another enum throws InvalidCastException.
        			DrawData.Type drawMode = (DrawData.Type)msg.Content;
        			// Starting a label or a mask turns on the matching visibility flag and redraws
        			// from DataVisible; any other draw type changes nothing.
        			if (drawMode == DrawData.Type.Label) {
        				selectedView.DataVisible.IsContainLabel = true;
        				selectedView.Drawing.DrawFromVisible(selectedView.DataVisible);
        			}
        			else if (drawMode == DrawData.Type.Mask) {
        				selectedView.DataVisible.IsContainMask = true;
        				selectedView.Drawing.DrawFromVisible(selectedView.DataVisible);
        			}
        		}
        		break;
        
        		case Order.SetGPU: {
        			// Only conditions whose TargetGPU sits at SelectedGpuIndex in AvailableGPUList
        			// are used. IndexOf gives -1 for a GPU missing from the list, and such a
        			// condition never matches a valid selection.
        			GpuConditions.ForEach(element => {
        				if (AvailableGPUList.IndexOf(element.TargetGPU) == selectedView.SelectedGpuIndex) {
        					// Each matching condition appends its MaxPixelCount to _capaInfoList,
        					// and the list is not cleared in this case. Example: with three
        					// conditions for the selected GPU and capacity indexes 0, 1 and 2,
        					// three entries are appended; with ModelCapaIndex 2, the third
        					// condition's count becomes the project's MaxPixelCount.
        					selectedView._capaInfoList.Add(element.MaxPixelCount);
        					if (selectedView.ModelCapaIndex == element.ModelCapaIndex) {
        						selectedView.ProjectInfo.MaxPixelCount = (double)element.MaxPixelCount;
        					}
        				}
        			});
        		}
        		break;
        
        		case Order.ChangeClassStroke: {
        			// Content holds the strokes whose class is changing, and msg.ClassIndex is the
        			// position of the new class in ClassInfo.ClassList, so it must be a valid
        			// index there.
        			StrokeCollection classStrokes = msg.Content as StrokeCollection;
        			// A class change is refused with warning 2039 on a test image while
        			// IsAddedTest is set, and on a train or validation image while IsAddedTrain is
        			// set. The run bookkeeping further down raises and clears these flags.
        			if (selectedView.IsAddedTest && selectedView.SelectedImage.Set == ImageSet.Test) {
        				DialogHelper.Instance.ShowWarning(2039);
        				return;
        			}
        
        			if (selectedView.IsAddedTrain && (selectedView.SelectedImage.Set == ImageSet.Train || selectedView.SelectedImage.Set == ImageSet.Validation)) {
        				DialogHelper.Instance.ShowWarning(2039);
        				return;
        			}
        
        			switch (selectedView.ProjectInfo.ProjectType) {
        				case ProjectType.Detection: {
        					// Detection projects ignore the strokes and give every user label of
        					// the selected image the new class.
        					foreach (LabelModel useLabel in selectedView.SelectedImage.UserLabels) {
        						useLabel.Class = selectedView.ClassInfo.ClassList[msg.ClassIndex];
        					}
        
        					//mask의 경우 임시로 class 적용을 막음
        					if (selectedView.ProjectInfo.InputType == ImageInputType.Single) {
        						// Single-input images also store the new class as SelectedClass;
        						// multi-input images keep their previous SelectedClass.
        						selectedView.SelectedImage.SelectedClass = selectedView.ClassInfo.ClassList[msg.ClassIndex];
        					}
        				}
        				break;
        
        				default: {
        					// For other project types, only strokes whose DrawData is a label are
        					// changed, each found among UserLabels by PrimaryKey; mask strokes
        					// keep their class.
        					foreach (var stroke in classStrokes) {
        						DrawData userLabel = stroke as DrawData;
        
        						if (userLabel._dataType == DrawData.Type.Label) {
        							var model = selectedView.SelectedImage.UserLabels.FirstOrDefault(element => element.PrimaryKey == userLabel.PrimaryKey);
        							// A stroke without a matching user label logs and ends the
        							// method. Labels changed before it keep the new class, but the
        							// redraw and UpdateClassInfo below do not run.
        							if (model == null) {
        								Logger.Error($"PrimaryKey is null : {userLabel.PrimaryKey}");
        								return;
        							}
        							model.Class = selectedView.ClassInfo.ClassList[msg.ClassIndex];
        						}
        					}
        				}
        				break;
        			}
        
        			// DrawInit is called before DrawFromVisible here and in the mask cases below;
        			// UpdateClassInfo runs last, after the labels already carry their new classes.
        			selectedView.Drawing.DrawInit();
        			selectedView.Drawing.DrawFromVisible(selectedView.DataVisible);
        			selectedView.UpdateClassInfo();
        		}
        		break;
        
        		case Order.ApplyCancel: {
        			// Content holds the strokes whose apply-to-all is being withdrawn. This undoes
        			// ApplyAllMask, which copied masks to the other images under the same
        			// PrimaryKey.
        			StrokeCollection cancelStrokes = msg.Content as StrokeCollection;
        
        			// When TaskManagerException returns true, nothing is changed or redrawn.
        			if (selectedView.TaskManagerException()) {
        				return;
        			}
        
        			// Each image in ImageList is handled once. The selected image keeps its masks
        			// and only loses the IsAllApplied mark. Every other image loses its copy,
        			// which is found by PrimaryKey.
        			foreach (ImageModel image in selectedView.ImageList) {
        				if (image == selectedView.SelectedImage) {
        					foreach (var changedData in cancelStrokes) {
        						DrawData target = changedData as DrawData;
        						var temp = selectedView.SelectedImage.Masks.FirstOrDefault(item => item.PrimaryKey == target.PrimaryKey);
        						// A stroke with no mask on the selected image ends the method
        						// without a redraw; images earlier in ImageList have already been
        						// changed by then.
        						if (temp == null) {
        							Logger.Error($"PrimaryKey is null : {target.PrimaryKey}");
        							return;
        						}
        						temp.IsAllApplied = false;
        					}
        				}
        				else {
        					foreach (var stroke in cancelStrokes) {
        						DrawData data = stroke as DrawData;
        
        						// The test reads the stroke's own DrawData flag, not the selected
        						// image's LabelModel. Clearing that model's flag in the other
        						// branch therefore does not stop copies from being removed on
        						// images that come later.
        						if (data.IsAllApplied && data._dataType == DrawData.Type.Mask) {
        							var removedTarget = image.Masks.FirstOrDefault(element => element.PrimaryKey == data.PrimaryKey);
        							// If another image lacks the copy, the method logs and
        							// returns; images already processed stay changed, and the
        							// redraw is skipped.
        							if (removedTarget == null) {
        								Logger.Error($"PrimaryKey is null : {data.PrimaryKey}");
        								return;
        							}
        							image.Masks.Remove(removedTarget);
        						}
        					}
        				}
        			}
        
        			selectedView.Drawing.DrawInit();
        			selectedView.Drawing.DrawFromVisible(selectedView.DataVisible);
        		}
        		break;
        
        		case Order.ApplyAllMask: {
        			// Content holds the selected image's strokes. Masks not yet applied everywhere
        			// are marked as applied on the selected image and copied to every other image
        			// in ImageList.
        			StrokeCollection masks = msg.Content as StrokeCollection;
        			List<LabelModel> maskList = new List<LabelModel>();
        
        			// Without a selected image or its mask list there is nothing to copy from, so
        			// the case ends before the TaskManagerException check.
        			if (selectedView.SelectedImage == null || selectedView.SelectedImage.Masks == null) return;
        
        			if (selectedView.TaskManagerException()) {
        				return;
        			}
        
        			foreach (var stroke in masks) {
        				DrawData drawData = stroke as DrawData;
        
        				// Strokes already marked IsAllApplied and strokes that are not masks are
        				// skipped.
        				if (!drawData.IsAllApplied) {
        					if (drawData._dataType == DrawData.Type.Mask) {
        						var data = selectedView.SelectedImage.Masks.FirstOrDefault(element => element.PrimaryKey == drawData.PrimaryKey);
        						// A stroke with no mask on the selected image ends the method.
        						// Masks marked before it stay marked, but nothing has been copied
        						// yet.
        						if (data == null) {
        							Logger.Error($"PrimaryKey is null : {drawData.PrimaryKey}");
        							return;
        						}
        						// Both the selected image's mask and the copy built below carry
        						// IsAllApplied true.
        						data.IsAllApplied = true;
        
        						//saveImage: all applied된 데이터 개별로 저장
        						if (data != null) {
        							// The copy keeps the original PrimaryKey, which is how
        							// ApplyCancel later finds and removes it on the other images.
        							maskList.Add(new LabelModel() {
        								Class = data.Class,
        								IsAllApplied = true,
        								MaxIOU = data.MaxIOU,
        								MaxScore = data.MaxScore,
        								Num = data.Num,
        								Position = data.Position,
        								PrimaryKey = data.PrimaryKey,
        								Shape = data.Shape,
        								Size = data.Size
        							});
        						}
        					}
        				}
        			}
        
        			// Every other image receives the same LabelModel instances, not separate
        			// copies, so changing a property of one copy shows in all of them. Example:
        			// two new masks and five images add two entries to each of the four other
        			// images, eight additions in all, followed by one redraw.
        			if (maskList.Count > 0) {
        				foreach (var image in selectedView.ImageList) {
        					// The selected image is skipped because it already holds the masks.
        					if (image == selectedView.SelectedImage) continue;
        					maskList.ForEach(item => {
        						image.Masks.Add(item);
        					});
        				}
        				// The redraw runs only when at least one mask was copied.
        				selectedView.Drawing.DrawInit();
        				selectedView.Drawing.DrawFromVisible(selectedView.DataVisible);
        			}
        		}
        		break;
        
        		case Order.UndoRedo: {
        			// UndoRedo and UnCheckAllLabel forward directly to the selected view without a
        			// payload.
        			selectedView.SetUndoRedo();
        		}
        		break;
        
        		case Order.UnCheckAllLabel: {
        			selectedView.UnselectAllLabels();
        		}
        		break;
        
        		case Order.CopyStrokes: {
        			// With the as cast, strokes is null whenever Content is not a
        			// StrokeCollection, and that null is passed on to SaveCopyStrokes.
        			StrokeCollection strokes = msg.Content as StrokeCollection;
        			selectedView.SaveCopyStrokes(strokes);
        		}
        		break;
        
        		case Order.New: {
        			// The recent-project list on the home screen is refreshed after the new
        			// project has been created.
        			CreateProjectData();
        			Home.SetRecentProjectList();
        		}
        		break;
        
        		case Order.Open:
        		case Order.Tutorial: {
        			// The project at the path in Content loads on a thread-pool task, and a null
        			// Content passes null. The value returned by LoadProjectData is not used.
        			await Task.Run(() => {
        				return LoadProjectData(msg.Content?.ToString());
        			});
        
        			Home.SetRecentProjectList();
        			// ProjectProcess is cleared only after the load has finished, the recent list
        			// has been refreshed and a further 1.5 seconds have passed.
        			await Task.Delay(1500);
        			ProjectProcess = false;
        		}
        		break;
        
        		case Order.Session: {
        			// A stored session is offered only when Home.Session exists and no project is
        			// open; otherwise warning 823 is shown.
        			if (Home.Session != null && ProjectList != null && ProjectList.Count == 0) {
        				// The session dialog is modal and owned by the main window; ShowDialog
        				// holds this case until the dialog closes.
        				SessionOpenView sessionView = new SessionOpenView();
        				sessionView.Owner = Application.Current.MainWindow;
        				SessionOpenViewModel sessionViewModel = new SessionOpenViewModel(Home.Session);
        				// Removing the handler before adding it leaves exactly one Close
        				// subscription on RequestClose.
        				sessionViewModel.RequestClose -= sessionView.Close;
        				sessionViewModel.RequestClose += sessionView.Close;
        				sessionView.DataContext = sessionViewModel;
        				sessionView.ShowDialog();
        
        				// If the dialog ends with DialogResult false, nothing is loaded and the
        				// stored session is kept.
        				if (!sessionViewModel.DialogResult) {
        					return;
        				}
        				// Session projects load one after another on a single thread-pool task, in
        				// Home.Session order.
        				await Task.Run(() => {
        					Home.Session.ForEach(project => {
        						// Each path is ProjectPath, then ProjectName, then
        						// ProjectName.sua, joined with backslashes. Example: ProjectPath
        						// D:\P and name A give D:\P\A\A.sua.
        						string path = project.ProjectPath + "\\" + project.ProjectName + "\\" + project.ProjectName + ".sua";
        						FileInfo info = new FileInfo(path);
        						if (info.Exists) {
        							// Only files that exist are loaded.
        							LoadProjectData(path);
        						}
        						else {
        							// A missing file gets one warning through the dispatcher,
        							// because this code runs on a thread-pool thread; the loop
        							// then goes on with the next project.
        							Application.Current.Dispatcher.Invoke(() => {
        								DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String2053"), path));
        							});
        						}
        					});
        				});
        
        				Home.SetRecentProjectList();
        				// 프로젝트 다시 불러온후 세션을 초기화한다.
        				try {
        					// The stored session is cleared only after the reload. A failure to
        					// clear it is logged and does not stop the case.
        					PelvoNia.DataBase.HistoryService.Instance.ClearSession();
        				}
        				catch (Exception _ex) {
        					Logger.Error("Failed to clear session: message=" + _ex.Message);
        				}
        				await Task.Delay(1500);
        				// ProjectProcess is cleared 1.5 seconds after the reload, as in Open.
        				ProjectProcess = false;
        				// The first project in ProjectList becomes the selected tab; if nothing
        				// loaded, the selection is left unchanged.
        				if (ProjectList.Count > 0) {
        					SelectedProject = ProjectList[0];
        				}
        			}
        			else {
        				DialogHelper.Instance.ShowWarning(823, null);
        				return;
        			}
        		}
        		break;
        
        		case Order.CopyCheck: {
        			// CopyCheck, CopyCancel and Display need a selected project and return when
        			// selectedView is null.
        			if (selectedView == null) {
        				return;
        			}
        			selectedView.CheckCopy();
        		}
        		break;
        
        		case Order.CopyCancel: {
        			if (selectedView == null) {
        				return;
        			}
        			selectedView.CancelCopy();
        		}
        		break;
        
        		case Order.Display: {
        			if (selectedView == null) return;
        			// Display also needs a non-null Content, because ToString is called on it; the
        			// text is stored as the display mode unchecked.
        			string display = msg.Content.ToString();
        			selectedView.SelectedDisplayMode = display;
        		}
        		break;
        
        		case Order.MultiLoad: {
        			if (selectedView == null) {
        				return;
        			}
        
        			// When Flag is true, the chosen images are loaded; when it is false, the multi
        			// images are cleared and the dialog is hidden.
        			if (msg.Flag) {
        				selectedView.SetImageDatas();
        			}
        			else {
        				selectedView.ClearMultiImages();
        				selectedView.HideDialog();
        			}
        			// Both paths then hide the multi-load and comparison dialogs on
        			// SelectedProject.ViewModel, the same object as selectedView.
        			SelectedProject.ViewModel.DialogVisible.IsMultiLoadVisible = false;
        			SelectedProject.ViewModel.DialogVisible.IsComparisonLoadVisible = false;
        		}
        		break;
        
        		case Order.ImageRelatedCancel: //멀티 이미지 로드 다이얼로그 취소 클릭
        		{
        			if (selectedView == null) return;
        			// Cancelling the multi-image dialog only hides it; loaded data is left alone.
        			selectedView.HideDialog();
        		}
        		break;
        
        		case Order.AutoSet: {
        			if (selectedView == null) return;
        			// AutoSet runs only when Flag is true, but the dialog is hidden either way.
        			if (msg.Flag) {
        				selectedView.RunAutoSet();
        			}
        			selectedView.HideDialog();
        		}
        		break;
        
        		case Order.CancelActivator: {
        			if (selectedView == null) return;
        			selectedView.HideDialog();
        		}
        		break;
        
        		case Order.PreActivatorCompulsion: {
        			if (selectedView == null) return;
        			// Both activator compulsion orders redraw from DataVisible before hiding the
        			// dialog, while ParamsCompulsion only hides it.
        			selectedView.Drawing.DrawFromVisible(selectedView.DataVisible);
        			selectedView.HideDialog();
        		}
        		break;
        
        		case Order.ActivatorCompulsion: {
        			if (selectedView == null) return;
        			selectedView.Drawing.DrawFromVisible(selectedView.DataVisible);
        			selectedView.HideDialog();
        		}
        		break;
        
        		case Order.ParamsCompulsion: {
        			if (selectedView == null) return;
        			selectedView.HideDialog();
        		}
        		break;
        
        		case Order.WorkSpaceCompulsion: {
        			if (selectedView == null) return;
        			selectedView.HideDialog();
        			// The dialog is hidden first, and the alert is raised only when Flag is true.
        			if (!msg.Flag) return;
        			// The alert text depends on the size of RunStatus: more than one entry selects
        			// String2235, otherwise String2236 is used.
        			if (RunStatus.Count > 1) {
        				AlertMessage = LocalizationLib.GetLocalizaionString("String2235");
        			}
        			else {
        				AlertMessage = LocalizationLib.GetLocalizaionString("String2236");
        			}
        			// Setting IsShowAlert to false and then to true through the dispatcher makes
        			// the value change even when it was already true.
        			IsShowAlert = false;
        			Application.Current.Dispatcher.Invoke(() => IsShowAlert = true);
        		}
        		break;
        
        		case Order.OpenFromTaskManager: {
        			// Uses the same load sequence as Open, for projects opened from the task
        			// manager.
        			await Task.Run(() => {
        				return LoadProjectData(msg.Content?.ToString());
        			});
        
        			Home.SetRecentProjectList();
        			await Task.Delay(1500);
        			ProjectProcess = false;
        		}
        		break;
        
        		case Order.AddWaitList: //콘솔로부터 모드 시작
        		{
        			// Content must be a RunMessageModel of exactly that type, because the GetType
        			// equality rejects subclasses. Content must also be non-null, since GetType is
        			// called on it.
        			if (msg != null && msg.Content.GetType() == typeof(RunMessageModel)) {
        				var target = (RunMessageModel)msg.Content;
        				// The sender's object itself is marked Wait and stored in RunStatus.
        				target.RunMode = RunType.Wait;
        				RunStatus.Add(target);
        
        				// Every open project is recomputed from RunStatus, matched by ProjectTitle
        				// against ProjectName. Projects with no entry get all six task flags
        				// cleared. Projects with entries only have flags raised, so flags set
        				// earlier stay set.
        				foreach (ProjectContentModel project in ProjectList) {
        					if (RunStatus.Any(element => element.ProjectTitle == project.ViewModel.ProjectInfo.ProjectName)) {
        						project.ViewModel.IsAddedTaskManager = true;
        						project.ViewModel.Drawing.IsAddedTaskManager = true;
        
        						// A project with entries that owns a model with the new run's
        						// ModelKey has that model's controls disabled until DeleteWaitList
        						// or Done enables them again.
        						if (!string.IsNullOrEmpty(target.ModelKey)) {
        							if (project.ViewModel.ModelList.Any(item => item.Guid == target.ModelKey)) {
        								var runModel = project.ViewModel.ModelList.FirstOrDefault(run => run.Guid == target.ModelKey);
        								if (runModel == null) {
        									Logger.Error($"Guid is null : {target.ModelKey}");
        									return;
        								}
        								runModel.IsEnableControl = false;
        							}
        						}
        
        						// Train and TrainAndEval_Train raise IsAddedTrain for TrainVal,
        						// IsAddedTest for Test and both flags for All. Eval and
        						// TrainAndEval_Eval raise IsAddedTrain for TrainVal and both flags
        						// for All or Test. LabelNoise raises IsAddedTrain for any data
        						// set, and Unknown raises nothing. Each flag is set on the view
        						// model and on its Drawing.
        						var runList = RunStatus.Where(run => run.ProjectTitle == project.ViewModel.ProjectInfo.ProjectName);
        						foreach (var run in runList) {
        							switch (run.Mode) {
        								case ModeType.Train: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true; //test image draw를 막음, draw는 업데이트.
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        								}
        								break;
        
        								case ModeType.TrainAndEval_Train: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true; //test image draw를 막음, draw는 업데이트.
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        								}
        								break;
        
        								case ModeType.LabelNoise: {
        									// LabelNoise ignores DataSet and always raises the
        									// train flag on the view model and on its Drawing.
        									project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화                                       
        									project.ViewModel.Drawing.IsAddedTrain = true;
        								}
        								break;
        
        								case ModeType.Eval: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화      
        										// For Eval on Test data the train flag is raised
        										// too, unlike Train on Test data.
        										project.ViewModel.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        								}
        								break;
        
        								case ModeType.TrainAndEval_Eval: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        								}
        								break;
        
        								case ModeType.Unknown: break;
        
        								default: break;
        							}
        						}
        					}
        					else {
        						// A project with no entries left in RunStatus has every task flag
        						// cleared, on both the view model and its Drawing.
        						project.ViewModel.IsAddedTaskManager = false;
        						project.ViewModel.IsAddedTest = false;
        						project.ViewModel.IsAddedTrain = false;
        						project.ViewModel.Drawing.IsAddedTaskManager = false;
        						project.ViewModel.Drawing.IsAddedTrain = false;
        						project.ViewModel.Drawing.IsAddedTest = false;
        					}
        				}
        
        				// IsExistedRunProject is true when any entry is not Wait. Example: entries
        				// Wait and Processing give true; a single Wait entry or an empty list
        				// gives false.
        				if (RunStatus.Count > 0 && RunStatus.Any(element => element.RunMode != RunType.Wait)) {
        					IsExistedRunProject = true;
        				}
        				else {
        					IsExistedRunProject = false;
        				}
        			}
        		}
        		break;
        
        		case Order.Start:
        			// Start sets the flag without touching RunStatus; the next recompute in
        			// AddWaitList, DeleteWaitList or Done can set it back to false.
        			IsExistedRunProject = true;
        			break;
        
        		case Order.DeleteWaitList: //프로세스 종료
        		{
        			if (msg != null && msg.Content.GetType() == typeof(RunMessageModel)) {
        				var target = (RunMessageModel)msg.Content;
        
        				// The entry removed is the first Wait entry with the same ProjectTitle.
        				// ModelKey and mode are not compared, so with two waiting runs for one
        				// project the earlier one goes.
        				if (RunStatus.Any(element => element.ProjectTitle == target.ProjectTitle &&
        											 element.RunMode == RunType.Wait)) {
        					var waitData = RunStatus.FirstOrDefault(element => element.ProjectTitle == target.ProjectTitle &&
        																	   element.RunMode == RunType.Wait);
        					if (waitData == null) {
        						Logger.Error($"ProjectTitle is null : {target.ProjectTitle}");
        						return;
        					}
        					// If no open project has that name, the entry stays in RunStatus and
        					// the method returns before the recompute.
        					var targetProject = ProjectList.FirstOrDefault(element => element.ProjectInfo.ProjectName == waitData.ProjectTitle);
        					if (targetProject == null) {
        						Logger.Error($"ProjectName is null : {waitData.ProjectTitle}");
        						return;
        					}
        
        					// Runs with an empty ModelKey have no model whose controls need
        					// enabling.
        					if (!string.IsNullOrEmpty(waitData.ModelKey)) {
        						//결과가 저장된 모델이면 해당 모델에 control enable을 전달
        						if (targetProject.ViewModel.ModelList.Any(item => item.Guid == waitData.ModelKey)) {
        							var notRunModel = targetProject.ViewModel.ModelList.FirstOrDefault(tar => tar.Guid == waitData.ModelKey);
        							if (notRunModel == null) {
        								Logger.Error($"Guid is null : {waitData.ModelKey}");
        								return;
        							}
        							notRunModel.IsEnableControl = true;
        						}
        					}
        
        					// Flags are cleared with the same mode and data-set table used to
        					// raise them. This can clear a flag that another entry of the same
        					// project still needs; the recompute below raises it again.
        					switch (waitData.Mode) {
        						case ModeType.Train: {
        							if (waitData.DataSet == DataSetType.All) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTest = false; //test image draw를 막음, draw는 업데이트.
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (waitData.DataSet == DataSetType.TrainVal) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (waitData.DataSet == DataSetType.Test) {
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        						}
        						break;
        
        						case ModeType.TrainAndEval_Train: {
        							if (waitData.DataSet == DataSetType.All) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTest = false; //test image draw를 막음, draw는 업데이트.
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (waitData.DataSet == DataSetType.TrainVal) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (waitData.DataSet == DataSetType.Test) {
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        						}
        						break;
        
        						case ModeType.LabelNoise: {
        							targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        							targetProject.ViewModel.Drawing.IsAddedTrain = false;
        						}
        						break;
        
        						case ModeType.Eval: {
        							if (waitData.DataSet == DataSetType.All) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        							if (waitData.DataSet == DataSetType.TrainVal) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (waitData.DataSet == DataSetType.Test) {
        								targetProject.ViewModel.IsAddedTrain = false;
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        						}
        						break;
        
        						case ModeType.TrainAndEval_Eval: {
        							if (waitData.DataSet == DataSetType.All) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        							if (waitData.DataSet == DataSetType.TrainVal) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (waitData.DataSet == DataSetType.Test) {
        								targetProject.ViewModel.IsAddedTrain = false;
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        						}
        						break;
        
        						case ModeType.Unknown: break;
        
        						default: break;
        					}
        
        					// The entry is removed before the recompute, so it no longer raises
        					// flags.
        					RunStatus.Remove(waitData);
        				}
        
        				// This is the same recompute as in AddWaitList, without disabling model
        				// controls, and it runs even when no Wait entry matched.
        				foreach (ProjectContentModel project in ProjectList) {
        					if (RunStatus.Any(element => element.ProjectTitle == project.ViewModel.ProjectInfo.ProjectName)) {
        						project.ViewModel.IsAddedTaskManager = true;
        						project.ViewModel.Drawing.IsAddedTaskManager = true;
        
        						var runList = RunStatus.Where(run => run.ProjectTitle == project.ViewModel.ProjectInfo.ProjectName);
        						foreach (var run in runList) {
        							switch (run.Mode) {
        								case ModeType.Train: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true; //test image draw를 막음, draw는 업데이트.
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        								}
        								break;
        
        								case ModeType.TrainAndEval_Train: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true; //test image draw를 막음, draw는 업데이트.
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        								}
        								break;
        
        								case ModeType.LabelNoise: {
        									project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        									project.ViewModel.Drawing.IsAddedTrain = true;
        								}
        								break;
        
        								case ModeType.Eval: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화      
        										project.ViewModel.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        								}
        								break;
        
        								case ModeType.TrainAndEval_Eval: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        								}
        								break;
        
        								case ModeType.Unknown: break;
        
        								default: break;
        							}
        						}
        					}
        					else {
        						project.ViewModel.IsAddedTaskManager = false;
        						project.ViewModel.IsAddedTrain = false;
        						project.ViewModel.IsAddedTest = false;
        						project.ViewModel.Drawing.IsAddedTaskManager = false;
        						project.ViewModel.Drawing.IsAddedTest = false;
        						project.ViewModel.Drawing.IsAddedTrain = false;
        					}
        				}
        
        				// IsExistedRunProject is derived the same way as in AddWaitList.
        				if (RunStatus.Count > 0 && RunStatus.Any(element => element.RunMode != RunType.Wait)) {
        					IsExistedRunProject = true;
        				}
        				else {
        					IsExistedRunProject = false;
        				}
        			}
        		}
        		break;
        
        		case Order.Processing: //콘솔 시작
        		{
        			if (msg != null && msg.Content.GetType() == typeof(RunMessageModel)) {
        				var target = (RunMessageModel)msg.Content;
        				// The sender's object is marked Processing and appended.
        				// IsExistedRunProject is set at once, since a non-Wait entry now exists. A
        				// Wait entry for the same run, if any, is not removed here.
        				target.RunMode = RunType.Processing;
        				RunStatus.Add(target);
        				// Writes a trace line to the console output.
        				Console.WriteLine("AddProcessing");
        				IsExistedRunProject = true;
        
        				foreach (ProjectContentModel project in ProjectList) {
        					// This loop matches the project by ProjectKey against PrimaryKey, not
        					// by name.
        					if (target.ProjectKey != project.ProjectInfo.PrimaryKey) continue;
        					ProjectUnitViewModel data = project.ViewModel;
        					// For Train, Eval and TrainAndEval_Eval runs, the model with the run's
        					// ModelKey is marked not evaluated; TrainAndEval_Train and LabelNoise
        					// leave it alone.
        					if (target.Mode == ModeType.Train || target.Mode == ModeType.Eval || target.Mode == ModeType.TrainAndEval_Eval) {
        						//model not evaluate
        						if (data.ModelList.Any(element => element.Guid == target.ModelKey)) {
        							var model = data.ModelList.FirstOrDefault(element => element.Guid == target.ModelKey);
        							if (model == null) {
        								Logger.Error($"Guid is null : {target.ModelKey}");
        								return;
        							}
        							model.IsEvaluated = false;
        						}
        					}
        				}
        				// This is the same recompute as in AddWaitList, including disabling the
        				// run's model controls.
        				foreach (ProjectContentModel project in ProjectList) {
        					if (RunStatus.Any(element => element.ProjectTitle == project.ViewModel.ProjectInfo.ProjectName)) {
        						project.ViewModel.IsAddedTaskManager = true;
        						project.ViewModel.Drawing.IsAddedTaskManager = true;
        
        						if (!string.IsNullOrEmpty(target.ModelKey)) {
        							if (project.ViewModel.ModelList.Any(item => item.Guid == target.ModelKey)) {
        								var runModel = project.ViewModel.ModelList.FirstOrDefault(run => run.Guid == target.ModelKey);
        								if (runModel == null) {
        									Logger.Error($"Guid is null : {target.ModelKey}");
        									return;
        								}
        								runModel.IsEnableControl = false;
        							}
        						}
        
        						var runList = RunStatus.Where(run => run.ProjectTitle == project.ViewModel.ProjectInfo.ProjectName);
        						foreach (var run in runList) {
        							switch (run.Mode) {
        								case ModeType.Train: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true; //test image draw를 막음, draw는 업데이트.
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        								}
        								break;
        
        								case ModeType.TrainAndEval_Train: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true; //test image draw를 막음, draw는 업데이트.
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        								}
        								break;
        
        								case ModeType.LabelNoise: {
        									project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        									project.ViewModel.Drawing.IsAddedTrain = true;
        								}
        								break;
        
        								case ModeType.Eval: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화      
        										project.ViewModel.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        								}
        								break;
        
        								case ModeType.TrainAndEval_Eval: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        								}
        								break;
        
        								case ModeType.Unknown: break;
        
        								default: break;
        							}
        						}
        					}
        					else {
        						project.ViewModel.IsAddedTaskManager = false;
        						project.ViewModel.IsAddedTrain = false;
        						project.ViewModel.IsAddedTest = false;
        						project.ViewModel.Drawing.IsAddedTaskManager = false;
        						project.ViewModel.Drawing.IsAddedTrain = false;
        						project.ViewModel.Drawing.IsAddedTest = false;
        					}
        				}
        
        				// IsRunTask is set on the first open project whose name equals the run's
        				// ProjectTitle.
        				if (ProjectList.Any(element => element.ProjectInfo.ProjectName == target.ProjectTitle)) {
        					var project = ProjectList.FirstOrDefault(element => element.ProjectInfo.ProjectName == target.ProjectTitle);
        					if (project == null) {
        						Logger.Error($"ProjectName is null : {target.ProjectTitle}");
        						return;
        					}
        					project.ViewModel.IsRunTask = true;
        				}
        			}
        		}
        		break;
        
        		case Order.Done: //콘솔에서 완료작업을 제거,완료알림띄우기
        		{
        			if (msg != null && msg.Content.GetType() == typeof(RunMessageModel)) {
        				var target = (RunMessageModel)msg.Content;
        
        				//RunStatus : Run -> Done 
        				if (RunStatus.Any(element => element.ProjectTitle == target.ProjectTitle && element.RunMode == RunType.Processing)) {
        					// Only the first Processing entry with the same title is finished, and
        					// Wait entries are untouched. Without a matching Processing entry,
        					// only the recompute below runs.
        					var doneData = RunStatus.FirstOrDefault(element => element.ProjectTitle == target.ProjectTitle && element.RunMode == RunType.Processing);
        					if (doneData == null) {
        						Logger.Error($"ProjectTitle is null : {target.ProjectTitle}");
        						return;
        					}
        					// IsShowAlert goes to false and then to true, so the value changes
        					// even when it was already true. The alert text is chosen by mode
        					// afterwards, and IsShowAlert is set back to false once the switch
        					// ends.
        					IsShowAlert = false;
        					IsShowAlert = true;
        
        					switch (doneData.Mode) {
        						case ModeType.Train: {
        							// For Train and Eval, when the selected tab's selected model
        							// is the one whose run finished,
        							// OnModelSelectionChangedCommand is invoked again for it.
        							AlertMessage = string.Format(LocalizationLib.GetLocalizaionString("String2054"), doneData.ProjectTitle);
        							if (SelectedProject != null) {
        								ProjectUnitViewModel viewModel = SelectedProject.ViewModel;
        								if (viewModel.SelectedModel != null && viewModel.SelectedModel.Guid == doneData.ModelKey) {
        									viewModel.OnModelSelectionChangedCommand();
        								}
        							}
        						}
        						break;
        
        						case ModeType.TrainAndEval_Train: {
        							// TrainAndEval_Train only sets the alert text.
        							AlertMessage = string.Format(LocalizationLib.GetLocalizaionString("String2055"), doneData.ProjectTitle);
        						}
        						break;
        
        						case ModeType.LabelNoise: {
        							AlertMessage = string.Format(LocalizationLib.GetLocalizaionString("String2056"), doneData.ProjectTitle);
        							if (SelectedProject != null) {
        								// For LabelNoise and TrainAndEval_Eval, a
        								// ModelAlertMessage is broadcast through the default
        								// messenger. Its NewList, built by ToList, is a separate
        								// list holding the same model objects as the selected tab.
        								Messenger.Default.Send(new ModelAlertMessage() {
        									NewList = SelectedProject.ViewModel.ModelList.ToList()
        								});
        							}
        						}
        						break;
        
        						case ModeType.Eval: {
        							AlertMessage = string.Format(LocalizationLib.GetLocalizaionString("String2057"), doneData.ProjectTitle);
        							if (SelectedProject != null) {
        								ProjectUnitViewModel viewModel = SelectedProject.ViewModel;
        								if (viewModel.SelectedModel != null && viewModel.SelectedModel.Guid == doneData.ModelKey) {
        									viewModel.OnModelSelectionChangedCommand();
        								}
        							}
        						}
        						break;
        
        						case ModeType.TrainAndEval_Eval: {
        							AlertMessage = string.Format(LocalizationLib.GetLocalizaionString("String2058"), doneData.ProjectTitle);
        							if (SelectedProject != null) {
        								Messenger.Default.Send(new ModelAlertMessage() {
        									NewList = SelectedProject.ViewModel.ModelList.ToList()
        								});
        							}
        						}
        						break;
        
        						case ModeType.Unknown: break;
        
        						default: break;
        					}
        
        					// The alert flag is cleared before the entry's flags and RunStatus are
        					// updated.
        					IsShowAlert = false;
        
        					// The project is found by the entry's title; if no project is open
        					// under that title, the entry stays in RunStatus and the method
        					// returns before the recompute.
        					var targetProject = ProjectList.FirstOrDefault(element => element.ProjectInfo.ProjectName == doneData.ProjectTitle);
        
        					if (targetProject == null) {
        						Logger.Error($"ProjectName is null : {target.ProjectTitle}");
        						return;
        					}
        
        					//결과가 저장된 모델이면 해당 모델에 control enable을 전달
        					if (!string.IsNullOrEmpty(doneData.ModelKey)) {
        						if (targetProject.ViewModel.ModelList.Any(item => item.Guid == target.ModelKey)) {
        							var runModel = targetProject.ViewModel.ModelList.FirstOrDefault(run => run.Guid == target.ModelKey);
        							if (runModel == null) {
        								Logger.Error($"Guid is null : {target.ModelKey}");
        								return;
        							}
        							// The model's controls are enabled again, which undoes the
        							// disabling done by AddWaitList and Processing.
        							runModel.IsEnableControl = true;
        						}
        					}
        
        					// Flags are cleared with the same table used when they were raised;
        					// the recompute below raises again any flag still needed by another
        					// entry.
        					switch (doneData.Mode) {
        						case ModeType.Train: {
        							if (doneData.DataSet == DataSetType.All) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTest = false; //test image draw를 막음, draw는 업데이트.
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (doneData.DataSet == DataSetType.TrainVal) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (doneData.DataSet == DataSetType.Test) {
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        						}
        						break;
        
        						case ModeType.TrainAndEval_Train: {
        							if (doneData.DataSet == DataSetType.All) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTest = false; //test image draw를 막음, draw는 업데이트.
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (doneData.DataSet == DataSetType.TrainVal) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (doneData.DataSet == DataSetType.Test) {
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        						}
        						break;
        
        						case ModeType.LabelNoise: {
        							targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        							targetProject.ViewModel.Drawing.IsAddedTrain = false;
        						}
        						break;
        
        						case ModeType.Eval: {
        							if (doneData.DataSet == DataSetType.All) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        							if (doneData.DataSet == DataSetType.TrainVal) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (doneData.DataSet == DataSetType.Test) {
        								targetProject.ViewModel.IsAddedTrain = false;
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        						}
        						break;
        
        						case ModeType.TrainAndEval_Eval: {
        							if (doneData.DataSet == DataSetType.All) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        							if (doneData.DataSet == DataSetType.TrainVal) {
        								targetProject.ViewModel.IsAddedTrain = false; //다른 모델 학습 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        							}
        							if (doneData.DataSet == DataSetType.Test) {
        								targetProject.ViewModel.IsAddedTrain = false;
        								targetProject.ViewModel.IsAddedTest = false; //추론기능 비활성화
        								targetProject.ViewModel.Drawing.IsAddedTrain = false;
        								targetProject.ViewModel.Drawing.IsAddedTest = false;
        							}
        						}
        						break;
        
        						case ModeType.Unknown: break;
        
        						default: break;
        					}
        
        					// The entry leaves RunStatus before IsRunTask is cleared and before
        					// the recompute.
        					RunStatus.Remove(doneData);
        
        					if (ProjectList.Any(element => element.ProjectInfo.ProjectName == target.ProjectTitle)) {
        						var project = ProjectList.FirstOrDefault(element => element.ProjectInfo.ProjectName == target.ProjectTitle);
        						if (project == null) {
        							Logger.Error($"ProjectName is null : {target.ProjectTitle}");
        							return;
        						}
        						// IsRunTask is cleared on the first open project whose name equals
        						// the message's ProjectTitle.
        						project.ViewModel.IsRunTask = false;
        					}
        				}
        
        				// This is the same recompute as in DeleteWaitList, plus ResortModels for
        				// each project that still has entries.
        				foreach (ProjectContentModel project in ProjectList) {
        					if (RunStatus.Any(element => element.ProjectTitle == project.ViewModel.ProjectInfo.ProjectName)) {
        						project.ViewModel.IsAddedTaskManager = true;
        						project.ViewModel.Drawing.IsAddedTaskManager = true;
        						project.ViewModel.ResortModels();
        
        						var runList = RunStatus.Where(run => run.ProjectTitle == project.ViewModel.ProjectInfo.ProjectName);
        						foreach (var run in runList) {
        							switch (run.Mode) {
        								case ModeType.Train: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true; //test image draw를 막음, draw는 업데이트.
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        								}
        								break;
        
        								case ModeType.TrainAndEval_Train: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true; //test image draw를 막음, draw는 업데이트.
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        								}
        								break;
        
        								case ModeType.LabelNoise: {
        									project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        									project.ViewModel.Drawing.IsAddedTrain = true;
        								}
        								break;
        
        								case ModeType.Eval: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화      
        										project.ViewModel.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        								}
        								break;
        
        								case ModeType.TrainAndEval_Eval: {
        									if (run.DataSet == DataSetType.All) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.TrainVal) {
        										project.ViewModel.IsAddedTrain = true; //다른 모델 학습 비활성화
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        									if (run.DataSet == DataSetType.Test) {
        										project.ViewModel.IsAddedTest = true; //추론기능 비활성화
        										project.ViewModel.IsAddedTrain = true;
        										project.ViewModel.Drawing.IsAddedTest = true;
        										project.ViewModel.Drawing.IsAddedTrain = true;
        									}
        								}
        								break;
        
        								case ModeType.Unknown: break;
        
        								default: break;
        							}
        						}
        					}
        					else {
        						project.ViewModel.IsAddedTaskManager = false;
        						project.ViewModel.IsAddedTrain = false;
        						project.ViewModel.IsAddedTest = false;
        						project.ViewModel.Drawing.IsAddedTaskManager = false;
        						project.ViewModel.Drawing.IsAddedTrain = false;
        						project.ViewModel.Drawing.IsAddedTest = false;
        					}
        				}
        
        				// With the finished entry removed, IsExistedRunProject becomes false once
        				// only Wait entries, or none, remain.
        				if (RunStatus.Count > 0 && RunStatus.Any(element => element.RunMode != RunType.Wait)) {
        					IsExistedRunProject = true;
        				}
        				else {
        					IsExistedRunProject = false;
        				}
        			}
        		}
        		break;
        
        		// Orders not listed above are ignored.
        		default:
        			break;
        	}
        
        }
    }
}
