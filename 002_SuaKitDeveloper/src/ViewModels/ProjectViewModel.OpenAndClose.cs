/*
 * Manages project tabs in the main window: creating a project through a dialog, opening a saved
 * project from disk, and closing a tab with or without saving. Opening runs Open, then
 * MappingProejctViewModel, then CreateProjectContent on the UI dispatcher, producing a
 * ProjectContentModel that bundles info, view model and view. Closing shows a three-button dialog
 * and then awaits ImageFileSynchronize, optionally Save, and ModelFileSynchronize on background
 * tasks in that order. ProjectProcess and ProcessMessage report progress throughout. A last part
 * restores the enabled GPU selection from user settings.
 */
using Dragablz;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.WindowsAPICodePack.Dialogs;
using OpenCvSharp.Extensions;
using OxyPlot;
using OxyPlot.Series;
using TalmeVo.Localization;
using TalmeVo;
using CyteVel.CoreService;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using CyteVel.Views;
using CyteVel.Views.OldViews.Report;
using CyteVel.Views.PopupWindows.ViewModels;
using DalmeDor.Model.Core;
using DalmeDor.Model.Enable;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.Error;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;
using PelvoNia.DataBase;
using PelvoNia.ProjectService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.ViewModels
{
    public partial class ProjectViewModel : BaseViewModel
    {
        /// <summary>
        /// Builds content for a new project tab from the new-project dialog. It returns null when
        /// the dialog is closed, when it yields no info, or when the tab limit is hit. Adding the
        /// result to ProjectList is left to the caller.
        /// </summary>
        private ProjectContentModel NewProjectUnitFunction()
        {
            // A project can be created only while fewer than 5 tabs are open: with 4 open a fifth
            // is allowed, with 5 the else branch warns. A null ProjectList also falls through to
            // the warning.
            if (ProjectList != null && ProjectList.Count < 5)
            {
                ProjectInfoModel projectInfo;
                bool isClosePopup;
                projectInfo = DialogHelper.Instance.CreateNewProject(out isClosePopup);

                // Both abort paths return before anything is written to history or built.
                if (isClosePopup) return null;
                else if (projectInfo == null) return null;

                // Stamps the new project with the version of the running assembly.
                projectInfo.Version = VersionUtil.GetVersion(Assembly.GetExecutingAssembly());

                ProjectContentModel projectContentModel = new ProjectContentModel();
                ProjectUnitViewModel projectUnitViewModel = new ProjectUnitViewModel();

                projectContentModel.ProjectInfo = projectInfo;

                projectUnitViewModel.ProjectInfo = projectContentModel.ProjectInfo;
                // The new-project path passes false here, while opened projects pass true in
                // CreateProjectContent.
                projectUnitViewModel.InitService(projectContentModel.ProjectInfo, false);

                try
                {
                    // A history failure is only logged, so the project is still created.
                    HistoryService.Instance.InsertProjectData(projectInfo);
                }
                catch (Exception ex)
                {
                    Logger.Error($"Failed to insert project data: message={ex.Message}");
                }

                // The placeholder is always replaced: OneClassLearning projects get
                // OneClassLearningView and every other type gets ProjectUnitView.
                UserControl view = new UserControl();
                
                if (projectContentModel.ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                {
                    view = new OneClassLearningView();
                }
                else
                {
                    view = new ProjectUnitView();
                }

                view.DataContext = projectUnitViewModel;

                projectContentModel.ViewModel = projectUnitViewModel;
                projectContentModel.View = view;

                return projectContentModel;
            }
            //프로젝트가 5개 이상 열리면 Warning.
            else
            {
                // Shows warning code 548 and returns null, so no tab is added.
                DialogHelper.Instance.ShowWarning(548);
                return null;
            }
        }

        /// <summary>
        /// Opens a saved project (the .sua file at path): info and data from ProjectManager, integrity check, history, tab content.
        /// </summary>
        private ErrorBox Open(string path, out ProjectContentModel data)
        {
            // Cleared first so that every error return leaves the out value null; only the success
            // path at the end assigns it.
            data = null;
            // a project without the Data folder is in the old format: LoadProjectViewModel migrates it (and opens the copy)
            if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(path), "Data")))
            {
                // After the hand-off this returns ERROR with code -1 and null data, so the caller
                // gets no content from this path.
                LoadProjectViewModel(path);
                return ErrorBox.Create(ErrorBox.Result.ERROR, -1);
            }

            LongPathUri longPath = new LongPathUri(path, LongPathUri.Type.File);
            // Returns a pair: Item1 is the info, or null on failure, and Item2 is the dialog code
            // that is shown and returned.
            var info = _manager.LoadProjectInfo(longPath);
            if (info.Item1 == null)
            {
                // Dispatcher.Invoke puts the dialog on the UI thread, which lets Open itself run
                // on a worker thread.
                Application.Current.Dispatcher.Invoke(() => DialogHelper.Instance.ShowWarning(info.Item2));
                return ErrorBox.Create(ErrorBox.Result.ERROR, info.Item2);
            }

            // Needs the project type and input type from the loaded info, so the info must be
            // loaded first.
            var projectData = _manager.LoadProjectData(longPath.FullDirectory, path, info.Item1.ProjectType, info.Item1.InputType);
            if (projectData.Error)
            {
                Application.Current.Dispatcher.Invoke(() => DialogHelper.Instance.ShowWarning(projectData.ErrorDialogCode));
                return ErrorBox.Create(ErrorBox.Result.ERROR, projectData.ErrorDialogCode);
            }

            // Checks the loaded images and trained models against the project info.
            var invalid = new ProjectIntegrityService(info.Item1, projectData.ImageModels, projectData.TrainModelList).CheckUp();
            if (!invalid.IsValid)
            {
                // Built on the UI thread, this dialog view model receives the full collections
                // together with the invalid items.
                var check = Application.Current.Dispatcher.Invoke(() => new CyteVel.Dialogs.ViewModels.IntegrityErrorDialogViewModel(info.Item1, projectData.ImageModels, projectData.TrainModelList, invalid.InvalidImages, invalid.InvalidModels));
                // A true result from the dialog abandons the open with ERROR -1. A false result
                // continues with the collections taken back from the dialog view model.
                if (Application.Current.Dispatcher.Invoke(() => DialogHelper.Instance.ShowInvalidProblemDialog(info.Item1.ProjectType, info.Item1.InputType, invalid, check)))
                    return ErrorBox.Create(ErrorBox.Result.ERROR, -1);
                projectData.ImageModels = check.OriginalImages.ToList();
                projectData.TrainModelList = new System.Collections.ObjectModel.ObservableCollection<TrainDataModel>(check.OriginalModels);
            }

            try
            {
                // Upsert: existing history is updated, otherwise it is inserted. A failure is
                // logged and opening still continues.
                if (HistoryService.Instance.CheckData(info.Item1))
                    HistoryService.Instance.UpdateData(info.Item1);
                else
                    HistoryService.Instance.InsertProjectData(info.Item1);
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to update history data: message={ex.Message}");
            }

            // Mapping and view creation both run on the UI thread, because they construct WPF
            // controls and bound collections.
            data = Application.Current.Dispatcher.Invoke(() => CreateProjectContent(MappingProejctViewModel(projectData, info.Item1)));
            return ErrorBox.Create(ErrorBox.Result.OK, -1);
        }

        /// <summary>
        /// Copies loaded data into a fresh view model. The image list and model list are copied
        /// into new collections. Class, tag, labeler, visualizer, augmentation and parameter models
        /// are assigned by reference.
        /// </summary>
        private ProjectUnitViewModel MappingProejctViewModel(ProjectManager.ProjectData projectData, ProjectInfoModel info)
        {
            ProjectUnitViewModel viewModel = new ProjectUnitViewModel();
            viewModel.ProjectInfo = info;
            viewModel.ImageList = new List<ImageModel>(projectData.ImageModels);
            viewModel.ClassInfo = projectData.ClassModel;
            viewModel.TagInfo = projectData.TagInfoModel;
            viewModel.VisualLabelerTrainList = projectData.VisualLabelerData;
            viewModel.FeatureVisualizerTrainList = projectData.FeatureVisualizerData;
            viewModel.WizardAugDataModel = projectData.AugDataModel;
            viewModel.WizardParamDataModel = projectData.BaseTrainParamModel;
            viewModel.ModelList = new System.Collections.ObjectModel.ObservableCollection<TrainDataModel>(projectData.TrainModelList);
            return viewModel;
        }

        /// <summary>
        /// Shared by Open and OpenProject. It points CurrentImages at ImageList, initializes the
        /// service with true, picks the view by project type, and wraps info, view model and view
        /// in one ProjectContentModel.
        /// </summary>
        private ProjectContentModel CreateProjectContent(ProjectUnitViewModel viewModel)
        {
            viewModel.CurrentImages.Source = viewModel.ImageList;
            viewModel.InitService(viewModel.ProjectInfo, true);
            UserControl view;
            if (viewModel.ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                view = new OneClassLearningView();
            else
                view = new ProjectUnitView();
            view.DataContext = viewModel;
            return new ProjectContentModel { ProjectInfo = viewModel.ProjectInfo, ViewModel = viewModel, View = view };
        }

        /// <summary>
        /// Adds a loaded (or migrated) project as a new tab.
        /// </summary>
        private void OpenProject(ProjectUnitViewModel viewModel)
        {
            // Home.IsEnableSession stays false while any tab is open. The close handlers set it
            // back to true only when the last tab goes.
            ProjectContentModel data = CreateProjectContent(viewModel);
            ProjectList.Add(data);
            SelectedProject = data;
            Home.IsEnableSession = false;
            HideProgressAsync();
        }

        private void SaveProject(ProjectUnitViewModel viewModel)
        {
            // Reinitializes the service with true, as opening does, before saving. The progress
            // flag is cleared afterwards.
            viewModel.InitService(viewModel.ProjectInfo, true);
            viewModel.Save();
            HideProgressAsync();
        }

        /// <summary>
        /// Despite the Async suffix, these helpers set bound properties synchronously.
        /// ProjectProcess turns the progress state on or off and ProcessMessage sets its text.
        /// CloseProgressAsync and KillProgress only hide it.
        /// </summary>
        private void ShowProgressAsync(string message)
        {
            ProcessMessage = message;
            ProjectProcess = true;
        }

        private void HideProgressAsync()
        {
            ProjectProcess = false;
        }

        private void CloseProgressAsync()
        {
            HideProgressAsync();
        }

        private void KillProgress()
        {
            HideProgressAsync();
        }

        /// <summary>
        /// Replays the session journal Temp\temp.txt. Each line is a three-letter flag, add or del,
        /// followed directly by a file path. With flag true (save), files journaled as deleted are
        /// removed unless a later add of the same path cancels them. With flag false (discard),
        /// files added in the session are removed unless a del of that path came earlier. The
        /// journal is then deleted and the project's high-resolution directory is handled.
        /// </summary>
        public void ImageFileSynchronize(ProjectInfoModel info, bool flag)
        {
            try
            {
                // A failure to create the Temp folder is logged and the method goes on.
                string tempFolderPath = info.ProjectPath + "\\" + info.ProjectName + "\\Temp";
                if (!Directory.Exists(tempFolderPath))
                {
                    Directory.CreateDirectory(tempFolderPath);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            string tempFilePath = info.ProjectPath + "\\" + info.ProjectName + "\\Temp\\temp.txt";
            FileInfo fi = new FileInfo(tempFilePath);
            List<string> delList = new List<string>();
            List<string> addList = new List<string>();

            if (fi.Exists)
            {
                try
                {
                    // FileShare.ReadWrite lets the journal be read even while another handle has
                    // it open for writing.
                    using (FileStream fs = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {

                            while (!sr.EndOfStream)
                            {
                                var line = sr.ReadLine();
                                if (!string.IsNullOrEmpty(line))
                                {
                                    // Lines shorter than three characters are logged and skipped,
                                    // as are empty lines.
                                    if (line.Count() >= 3)
                                    {
                                        // For example, "delC:\img\a.png" gives the flag "del" and
                                        // the path "C:\img\a.png".
                                        string sFlag = line.Substring(0, 3);
                                        string targetFilePath = line.Substring(3);

                                        if (string.IsNullOrEmpty(targetFilePath))
                                        {
                                            // A line holding only a flag ends the whole method.
                                            // Nothing is deleted, the journal is kept, and the
                                            // high-resolution step is skipped.
                                            return;
                                        }

                                        //자장
                                        if (sFlag == "del" && flag == true)
                                        {
                                            // Save trace: "addX" then "delX" leaves X in delList,
                                            // so X is deleted. "delY" then "addY" removes Y again,
                                            // so Y is kept.
                                            delList.Add(targetFilePath);
                                        }
                                        //add 부분 처리
                                        else if (sFlag == "add" && flag == true)
                                        {
                                            if (delList.Any(element => element == targetFilePath))
                                            {
                                                // Only one occurrence is removed, so a path
                                                // journaled as deleted twice and added once stays in
                                                // delList.
                                                delList.Remove(delList.First(item => item == targetFilePath));
                                            }
                                        }
                                        //삭제
                                        else if (sFlag == "del" && flag == false)
                                        {
                                            delList.Add(targetFilePath);
                                        }
                                        //add 부분 처리
                                        else if (sFlag == "add" && flag == false)
                                        {
                                            // Discard trace: "addX" then "delX" keeps X in
                                            // addList, so X is deleted. "delY" then "addY" drops Y
                                            // at once, so Y survives.
                                            addList.Add(targetFilePath);
                                            if (delList.Any(element => element == targetFilePath))
                                            {
                                                addList.Remove(targetFilePath);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        Logger.Info($"{nameof(ProjectViewModel)} line.Count < 3");
                                    }
                                }
                                else
                                {
                                    Logger.Info($"{nameof(ProjectViewModel)} ClosingTabItemEvent TempFile Empty");
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A read error is logged. Entries collected before it are still processed
                    // below.
                    Logger.Error($"ImageFileSynchronize [using FileStream] Error: {e.Message}");
                }

                // Each deletion has its own try, so one failing file does not stop the rest.
                if (flag == true)
                {
                    //del
                    delList.ForEach(element =>
                    {
                        try
                        {
                            fi = new FileInfo(element);
                            if (fi.Exists)
                            {
                                fi.Delete();
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.Error($"ImageFileSynchronize [delList - File.Delete] Error: {e.Message}");
                        }
                    });
                }
                else
                {
                    //add
                    addList.ForEach(element =>
                    {
                        try
                        {
                            fi = new FileInfo(element);
                            if (fi.Exists)
                            {
                                fi.Delete();
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.Error($"ImageFileSynchronize [addList - File.Delete] Error: {e.Message}");
                        }
                    });
                }

                // Forcing a collection and waiting for finalizers lets finalizable objects release
                // any file handles they still hold before the journal is deleted.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                try
                {
                    File.Delete(tempFilePath);
                }
                catch (Exception e)
                {
                    Logger.Error($"ImageFileSynchronize [File.Delete] Error: {e.Message}");
                }
            }

            // Finds the open tab whose ProjectInfo is this same instance, looked up on the UI
            // thread; the result is null if there is none. This step runs even when no journal
            // exists.
            DeleteHighResolutionDirectory(Application.Current.Dispatcher.Invoke(() => ProjectList?.FirstOrDefault(p => p.ProjectInfo == info)?.ViewModel));
        }

        /// <summary>
        /// Removes model files that the saved .sua no longer lists, along with their label folders.
        /// For example, if the saved list is {a.net} and Model holds a.net, b.net and c.tmp, then
        /// b.net is deleted with its label folder and c.tmp is kept. Nothing happens if either
        /// saved list fails to load.
        /// </summary>
        public void ModelFileSynchronize(ProjectInfoModel info, Dictionary<string, string> ids)
        {
            string projectFilePath = info.ProjectPath + "\\" + info.ProjectName + "\\" + info.ProjectName + ".sua";

            // Reads the lists from the saved file on disk, not from memory. The close handlers
            // therefore call this after Save, so newly saved models are not removed.
            var saveTrainList = _manager.LoadTrainModelList(projectFilePath);
            var saveOtherTrainList = _manager.LoadOtherTrainModelList(projectFilePath);

            if (saveTrainList == null || saveOtherTrainList == null)
            {
                return;
            }

            IEnumerable<string> saveAllTrainList = saveTrainList.Select(m => m.ModelName).Concat(saveOtherTrainList);

            DirectoryInfo dir = new DirectoryInfo(info.ProjectPath + "\\" + info.ProjectName + "\\Model");
            // The Model folder must exist, because GetFiles here is outside any try.
            FileInfo[] modelFiles = dir.GetFiles();

            foreach (FileInfo modelFile in modelFiles)
            {
                if (modelFile.Extension != ".tmp")
                {
                    // Matching is exact and case-sensitive on the file name with its extension.
                    // All returns true only when no saved name matches.
                    if (saveAllTrainList.All(modelName => Path.GetFileName(modelFile.FullName).Equals(modelName) != true))
                    {
                        if (modelFile.Exists)
                        {
                            try
                            {
                                // A failed delete is written to the console. Label folder removal
                                // still proceeds.
                                File.Delete(modelFile.FullName);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.Message);
                            }

                            // ids maps a model file name to the name of its label folder under
                            // Model.
                            if (ids.Keys.Contains(Path.GetFileName(modelFile.FullName)))
                            {
                                DirectoryInfo deleteLabelFolder = new DirectoryInfo(info.ProjectPath + "\\" + info.ProjectName + "\\Model\\" + ids[Path.GetFileName(modelFile.FullName)]);
                                try
                                {
                                    if (deleteLabelFolder.Exists)
                                    {
                                        Directory.Delete(deleteLabelFolder.FullName, true);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e.Message);
                                }
                            }
                            else
                            {
                                // Without a mapping, the label folder is named after the model
                                // file without its extension plus "__LabelData".
                                DirectoryInfo deleteLabelFolder = new DirectoryInfo(info.ProjectPath + "\\" + info.ProjectName + "\\Model\\" + Path.GetFileNameWithoutExtension(modelFile.FullName) + "__LabelData");
                                try
                                {
                                    if (deleteLabelFolder.Exists)
                                    {
                                        Directory.Delete(deleteLabelFolder.FullName, true);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e.Message);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a tab's close button. Result 0 cancels the close and keeps the tab. 1 discards
        /// changes. 2 saves. Any other value skips both syncs but still removes the tab.
        /// </summary>
        private async void ClosingTabItemEvent(ItemActionCallbackArgs<TabablzControl> args)
        {
            // The DataContext of each tab item is its ProjectContentModel.
            ProjectContentModel deletedData = (ProjectContentModel)((FrameworkElement)args.DragablzItem).DataContext;

            int result = DialogHelper.Instance.ShowThreeButtonDialog(string.Format(LocalizationLib.GetLocalizaionString("String2052"), deletedData.ProjectInfo.ProjectName));

            //Cancel
            if (result == 0)
            {
                args.Cancel();
                return;
            }
            //Save NO!
            else if (result == 1)
            {
                deletedData.ViewModel._successFlag = false;

                // Each stage is awaited in turn, so image sync finishes before model sync. Bound
                // properties are changed through the dispatcher because these lambdas run on pool
                // threads.
                await Task.Run(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProjectProcess = true;
                        ProcessMessage = "Image File Synchronize....";
                    });
                    this.ImageFileSynchronize(deletedData.ProjectInfo, false);
                });
                await Task.Run(() =>
                {
                    // Compares against the last saved file, so model files trained since that save
                    // are removed on discard.
                    this.ModelFileSynchronize(deletedData.ProjectInfo, deletedData.ViewModel._modelIDList);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProjectProcess = false;
                    });
                });
                deletedData.ViewModel._processRunStop = false;
            }
            //Save YES!
            else if (result == 2)
            {
                // Captured so the background lambdas keep using this view model.
                ProjectUnitViewModel tempSave = deletedData.ViewModel;

                tempSave._successFlag = false;

                await Task.Run(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProjectProcess = true;
                        ProcessMessage = tempSave.ProjectInfo.ProjectName + " Saving....";
                    });
                    this.ImageFileSynchronize(tempSave.ProjectInfo, true);
                });
                await Task.Run(() =>
                {
                    // Save runs after image sync and before model sync. The model list read back
                    // from the .sua then includes the just-saved models.
                    tempSave.Save(null, null, null);
                });
                await Task.Run(() =>
                {
                    this.ModelFileSynchronize(tempSave.ProjectInfo, tempSave._modelIDList);

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProcessMessage = tempSave.ProjectInfo.ProjectName + " Completed....";
                        ProjectProcess = false;
                    });
                });

                tempSave._processRunStop = false;
            }

            // This runs after the awaits resume on the UI context, so ProjectList is changed on
            // the UI thread. The fields are nulled to drop the tab's references to its view and
            // view model.
            ProjectList.Remove(deletedData);
            deletedData.ProjectInfo = null;
            deletedData.View = null;
            deletedData.ViewModel = null;
            deletedData = null;

            // When the last tab closes, the home screen returns and the Save All menu is disabled.
            if (ProjectList != null && ProjectList.Count == 0)
            {
                Home.IsEnableSession = true;
                HomeVisible = true;

                MenuControl.IsEnabledSaveAllMenu = false;
            }
            else
            {
                Home.IsEnableSession = false;
            }
        }

        /// <summary>
        /// Closes the selected tab through the same dialog, and the sync and save order of
        /// ClosingTabItemEvent. It does not touch _successFlag or _processRunStop.
        /// </summary>
        public async void ShortCutCloseProject()
        {
            if (SelectedProject == null) return;

            ProjectContentModel deletedData = SelectedProject;

            int result = DialogHelper.Instance.ShowThreeButtonDialog(string.Format(LocalizationLib.GetLocalizaionString("String2052"), deletedData.ProjectInfo.ProjectName));

            //Cancel
            if (result == 0)
            {
                // There are no drag arguments here, so cancelling just returns and the tab stays.
                return;
            }
            //Save NO!
            else if (result == 1)
            {
                await Task.Run(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProjectProcess = true;
                        ProcessMessage = "Image File Synchronize....";
                    });
                    this.ImageFileSynchronize(deletedData.ProjectInfo, false);
                });
                await Task.Run(() =>
                {
                    this.ModelFileSynchronize(deletedData.ProjectInfo, deletedData.ViewModel._modelIDList);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProjectProcess = false;
                    });
                });
            }
            //Save YES!
            else if (result == 2)
            {
                ProjectUnitViewModel tempSave = deletedData.ViewModel;

                await Task.Run(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProjectProcess = true;
                        ProcessMessage = tempSave.ProjectInfo.ProjectName + " Saving....";
                    });
                    this.ImageFileSynchronize(tempSave.ProjectInfo, true);
                });
                await Task.Run(() =>
                {
                    tempSave.Save(null, null, null);
                });
                await Task.Run(() =>
                {
                    this.ModelFileSynchronize(tempSave.ProjectInfo, tempSave._modelIDList);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ProcessMessage = tempSave.ProjectInfo.ProjectName + " Completed....";
                        ProjectProcess = false;
                    });
                });
            }

            ProjectList.Remove(deletedData);
            deletedData.ProjectInfo = null;
            deletedData.View = null;
            deletedData.ViewModel = null;
            deletedData = null;

            // Unlike the tab-close handler, this leaves the Save All menu state unchanged when the
            // last tab closes.
            if (ProjectList != null && ProjectList.Count == 0)
            {
                Home.IsEnableSession = true;
                HomeVisible = true;
            }
            else
            {
                Home.IsEnableSession = false;
            }
        }

        /// <summary>
        /// Requires a selected project with at least one model; otherwise it shows warning 347. The
        /// image list is passed as a copy, while the model list is passed as the view model's own
        /// collection.
        /// </summary>
        private void OnReportPopup()
        {
            if (SelectedProject == null) return;

            ProjectUnitViewModel selectedProjectViewModel = SelectedProject.ViewModel;

            if (selectedProjectViewModel.ModelList == null || selectedProjectViewModel.ModelList.Count == 0)
            {
                DialogHelper.Instance.ShowWarning(347);
                return;
            }

            ReportWindow popReportWindow = new ReportWindow();
            popReportWindow.Owner = Application.Current.MainWindow;
            ReportWindowViewModel popViewModel = new ReportWindowViewModel(
                SelectedProject.ProjectInfo,
                selectedProjectViewModel.ClassInfo.ClassList,
                selectedProjectViewModel.ImageList.ToList(), selectedProjectViewModel.ModelList);

            popReportWindow.DataContext = popViewModel;

            // ShowDialog is modal, so this blocks until the report window closes.
            popReportWindow.ShowDialog();
        }

        #region GPUList
        /// <summary>
        /// Restores the enabled GPUs from a setting of device names joined by "@,". For example,
        /// "GPU A@,GPU B@," splits into two names, and the trailing empty entry is dropped.
        /// </summary>
        private void LoadEnableGPUList()
        {
            string enableGPUList = string.Empty;

            enableGPUList = Properties.Settings.Default.EnableGPUList;

            if (string.IsNullOrEmpty(enableGPUList)) return;

            string[] enableGPUStringArr = enableGPUList.Split(new string[] { "@," }, StringSplitOptions.RemoveEmptyEntries);

            if (enableGPUStringArr.Count() == 0) return;

            if (IsEqualBetweenEnableGPUListAndGPUList(enableGPUStringArr))
            {
                // If every GPU is listed, there is nothing to restrict and the method returns.
                // That also skips publishing to GpuService below.
                if (AllGPUList.Count == enableGPUStringArr.Count()) return;

                foreach (var gpu in AllGPUList)
                {
                    // GPUs are enabled by exact display-name match; all others are disabled.
                    if (enableGPUStringArr.Contains(gpu.DisplayDeviceName)) gpu.IsEnabled = true;
                    else gpu.IsEnabled = false;
                }

                SelectGPUsViewModel popUpViewModel = new SelectGPUsViewModel(AllGPUList);

                // Applies the restored selection to the core. The outcome is only logged.
                Status status = popUpViewModel.SetEnableGPUListToCore(enableGPUStringArr);
                if (status == Status.SUCCESS) Logger.Info($"SetEnableGPUListToCore Success : {enableGPUList}");
                else Logger.Error($"SetEnableGPUListToCore Error : {status}");
            }
            else
            {
                // One unknown stored name clears the whole setting and saves it. The IsEnabled
                // flags are left unchanged and are published below.
                Logger.Warn("The EnableGPUList is initialized because the existing GPUDeviceName and the stored GPUDeviceName do not match.");
                Properties.Settings.Default.EnableGPUList = string.Empty;
                Properties.Settings.Default.Save();
            }

            // Publishes the enabled GPUs only when the core reported at least one GPU.
            if (AllGPUList.Count != 0) GpuService.Instance.ListEnableGPU = AllGPUList.Where(a => a.IsEnabled).ToList();
        }

        /// <summary>
        /// Returns false at the first stored name that no GPU has. A stored subset still counts as
        /// equal, and any stored name fails against an empty GPU list.
        /// </summary>
        private bool IsEqualBetweenEnableGPUListAndGPUList(string[] enableGPUList)
        {
            bool isEqual = true;

            foreach (var displayDeviceName in enableGPUList)
            {
                if (!AllGPUList.Any(a => a.DisplayDeviceName.Equals(displayDeviceName)))
                {
                    Logger.Warn("GPU Display Name does not exist in the GPU list received from the core.");
                    isEqual = false;
                    break;
                }
            }
            return isEqual;
        }
        #endregion
    }
}
