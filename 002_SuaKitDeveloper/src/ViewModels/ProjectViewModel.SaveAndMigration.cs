/*
 * Runs the project commands for creating, saving, copying and migrating projects, each guarded by
 * the shared ProjectProcess flag and the GPU list. NewProject checks the GPU setup before it opens
 * a new tab. SaveAs copies the project folder on a worker task, runs the database migrator on the
 * copy, then returns to the UI dispatcher to copy view-model state and load the new .sua file.
 * ProjectMigration converts an old project: it migrates the map file, asks for a target, loads the
 * old data, optionally repairs integrity errors, saves, adds the project to ProjectList and
 * records it in HistoryService, clearing ProjectProcess on each exit after it was set.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using OpenCvSharp;
using Newtonsoft.Json;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.WindowsAPICodePack.Dialogs;

using TalmeVo;
using CyteVel.Views;
using CyteVel.Dialogs;
using CyteVel.Dialogs.Views;
using CyteVel.Dialogs.ViewModels;
using CyteVel.ViewModels.Base;
using Logger = DalmeDor.Utility.Logger;
using SuaKitLocalization = TalmeVo.Localization;
using DalmeDor.Platform.Error;
using DalmeDor.Model.Core;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.FileSystem;
using PelvoNia.DataBase;
using SuaKITProjectMigrator = PelvoNia.ProjectService.ProjectLoader;

namespace CyteVel.ViewModels
{
    public partial class ProjectViewModel : BaseViewModel
    {
        #region NewProject

        public void NewProject()
        {
            // ProjectProcess is true while a migration is running, so no new project can be
            // started during one.
            if (ProjectProcess)
                return;

            // When GPU use is enabled, at least one listed GPU must be activated; otherwise
            // warning 548 is shown and nothing opens.
            if (AvailableGPUList.Where(m => m.IsActivation).ToList().Count == 0 &&
                 TechniqueSetting.Instance.UseGPU == true)
            {
                DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode548);
                return;
            }

            if (AvailableGPUList.Count == 0)
            {
                DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode2048);
                ProjectProcess = false;
                return;
            }

            // A first entry whose name contains "Failed to initialize" is treated the same as an
            // empty GPU list.
            if (AvailableGPUList.Count > 0 && AvailableGPUList[0].GPUName.Contains("Failed to initialize"))
            {
                DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode2048);
                ProjectProcess = false;
                return;
            }
            // With GPU use enabled, the first GPU needs a MinimumCapacityGPUList entry whose
            // ModelCapaIndex is 1; otherwise warning 813 stops the command.
            if (TechniqueSetting.Instance.UseGPU == true && ConditionSetting.Instance.MinimumCapacityGPUList.FirstOrDefault(element => element.TargetGPU == AvailableGPUList[0] && element.ModelCapaIndex == 1) == null)
            {
                DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode813);
                return;
            }

            // Sums TotalGpuMemory over every listed GPU, so two GPUs reporting 256 each reach 512
            // and pass, while a single 500 fails.
            if (AvailableGPUList.Sum(m => m.SelectedGPUData.GpuDeviceInfo.TotalGpuMemory) < 512d)
            {
                DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode548);
                return;
            }

            OpenNewTabTrigger();

            if (TechniqueSetting.Instance.UseGPU == true && ConditionSetting.Instance.MinimumCapacityGPUList.FirstOrDefault(element => element.TargetGPU == AvailableGPUList[0] && element.ModelCapaIndex == 1) == null)
            {
                DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode813);
                return;
            }
        }
        #endregion

        #region Open Project


        public void OpenProject()
        {
            var target = DialogHelper.Instance.OpenProject();
        }

        #endregion

        #region Project Save
        public void Save()
        {
            // With no project selected there is nothing to save, and the command does nothing.
            if (SelectedProject == null)
                return;

            var projectViewModel = SelectedProject.ViewModel as ProjectUnitViewModel;
            projectViewModel.Save();
        }

        public void SaveAs()
        {
            if (SelectedProject == null)
                return;

            var tempFirst = (SelectedProject as ProjectContentModel);
            var projectViewModel = SelectedProject.ViewModel as ProjectUnitViewModel;
            // Removes colons from the current time text, then removes every hyphen, including any
            // hyphen inside the project name, so "my-proj" becomes "myproj" followed by the time
            // digits.
            string defaultProjectName = $@"{tempFirst.Name}-{DateTime.Now.ToString().Replace(":", "")}".Replace("-", "");
            string defaultPath = tempFirst.ProjectPath;
            string defaultProjectMemo = tempFirst.Memo;

            tempFirst = null;

            string path = string.Empty;
            string name = string.Empty;
            bool? open = null;
            string memo = string.Empty;

            // A null result and a false result both end the command without any change.
            var result = DialogHelper.Instance.ShowProjectSaveAsDialog(defaultProjectName, defaultPath, out path, out name, out open, out memo);
            if (result != null)
            {
                if (result == true)
                {
                    // Source folder is ProjectPath/Name/, the folder that CopyProject duplicates.
                    string sourcePath = SelectedProject.ProjectPath + @"/" + SelectedProject.Name + @"/";

                    ProjectUnitViewModel tempSaveAs = new ProjectUnitViewModel();
                    // A fresh view model saves the new name, path and memo before the folder copy
                    // starts.
                    tempSaveAs.Save(path, name, memo);

                    // CopyProject runs off the calling thread, and its boolean result decides
                    // whether the continuation migrates the copy; a false result leaves the copied
                    // folder unopened.
                    Task.Factory.StartNew(() => Utility.CopyProject(sourcePath, (path + "\\" + name) + "\\"))
                        .ContinueWith(task =>
                        {
                            if (task.Result)
                            {
                                // The copy's database is at path\name\name.sua; for path "D:\P"
                                // and name "New" this is "D:\P\New\New.sua".
                                ErrorBox errorBox = ProjectDatabaseMigrator.Migration((path + "\\" + name + "\\" + name + ".sua"));
                                // A DialogCode of -1 means the migration succeeded; any other code
                                // shows a warning and stops before the copy is loaded.
                                if (errorBox.DialogCode != -1)
                                {
                                    switch (errorBox.DialogCode)
                                    {
                                        case (int)ErrorDialogCode.DialogCode663:
                                            DialogHelper.Instance.ShowWarning(errorBox.DialogCode);
                                            break;
                                        case (int)ErrorDialogCode.DialogCode2252:
                                            DialogHelper.Instance.ShowWarning(errorBox.DialogCode);
                                            break;
                                        default:
                                            // Other codes fill the String820 template with the
                                            // localized text whose key is "String" plus the code,
                                            // so code 17 looks up "String17".
                                            DialogHelper.Instance.ShowWarning(-1, string.Format(SuaKitLocalization.LocalizationLib.GetLocalizaionString("String820"), SuaKitLocalization.LocalizationLib.GetLocalizaionString($"String{errorBox.DialogCode}")));
                                            break;
                                    }
                                    return;
                                }

                                // Copy and LoadProjectData run through Dispatcher.Invoke because
                                // this continuation runs off the UI thread.
                                Application.Current.Dispatcher.Invoke(() => tempSaveAs.Copy(path, name, memo));
                                Application.Current.Dispatcher.Invoke(() => LoadProjectData(path + "\\" + name + "\\" + name + ".sua"));
                            }
                        });
                }
            }
        }

        #endregion

        #region Project Migrator
        public async void ProjectMigration(object sender)
        {
            string projectDataInfoPath = (string)sender;
            // Cuts the path at the last ordinal "inf" to get the project folder, so "X\Proj\infA"
            // gives "X\Proj\". When "inf" is absent, the whole argument is used.
            int infIndex = projectDataInfoPath.LastIndexOf("inf", StringComparison.Ordinal);
            string projectPath = infIndex < 0 ? projectDataInfoPath : projectDataInfoPath.Substring(0, infIndex);
            var projectUnitViewModel = new ProjectUnitViewModel();

            // Null cancels silently. False also cancels, but first closes the tab through
            // CloseNewTapTrigger.
            bool? flag = DialogHelper.Instance.ShowOkCancelDialog((int)ErrorDialogCode.DialogCode2049);
            if (flag == null)
            {
                return;
            }
            if (!(bool)flag)
            {
                CloseNewTapTrigger();
                
                return;
            }

            // The map-file conversion runs before ProjectProcess is set, so a failure here returns
            // without touching the busy flag.
            ErrorBox errorBox = ProjectDatabaseMigrator.MigrationToMapFile(projectDataInfoPath);
            if (errorBox.DialogCode != -1)
            {
                DialogHelper.Instance.ShowWarning(-1, string.Format(SuaKitLocalization.LocalizationLib.GetLocalizaionString("String820"), SuaKitLocalization.LocalizationLib.GetLocalizaionString($"String{errorBox.DialogCode}")));
                return;
            }

            // From here on, each return path resets ProjectProcess so NewProject is not left
            // blocked.
            ProjectProcess = true;
            // The progress text shows the last backslash-separated segment of the project path.
            ProcessMessage = $"Migration {projectPath.Split(new[] { @"\" }, StringSplitOptions.None).LastOrDefault()}....";

            // OldProjectManager supplies the migrated map path, the project name and the old data
            // that are used below.
            var oldProjectData = new SuaKITProjectMigrator.OldProjectManager(projectDataInfoPath);

            errorBox = ProjectDatabaseMigrator.Migration(oldProjectData.NewMapFilePath);
            if (errorBox.DialogCode != -1)
            {
                DialogHelper.Instance.ShowWarning(-1, string.Format(SuaKitLocalization.LocalizationLib.GetLocalizaionString("String820"), SuaKitLocalization.LocalizationLib.GetLocalizaionString($"String{errorBox.DialogCode}")));
                ProjectProcess = false;
                return;
            }

            // Appending "..\MigrationTemp" to a folder path ending in a backslash names a sibling
            // folder, so "D:\Work\Proj\" resolves to "D:\Work\MigrationTemp".
            DirectoryInfo tempSavePath = new DirectoryInfo(projectPath + $"..{@"\MigrationTemp"}");
            if (!tempSavePath.Exists)
                tempSavePath.Create();
            else
            {
                // An existing temp folder is deleted recursively and recreated, so each migration
                // starts from an empty folder.
                tempSavePath.Delete(true);
                tempSavePath.Create();
            }

            string newPath = string.Empty, newName = string.Empty, newMemo = string.Empty;
            bool? newOpen = null;

            // The dialog offers the temp folder as its default path, and the chosen path, name and
            // memo are returned through the out parameters.
            Nullable<bool> result = DialogHelper.Instance.ShowProjectMigrationDialog(oldProjectData.ProjectName, tempSavePath.FullName, out newPath, out newName, out newOpen, out newMemo);

            if (result == null)
            {
                ProjectProcess = false;
                return;
            }

            var projectData = oldProjectData.LoadProjectData();
            // Fills projectUnitViewModel from the loaded data; both the valid and the
            // integrity-checked branches use this view model.
            projectUnitViewModel.InitProjectMigratorModelList(projectData);

            // IsDataValid is nullable. True takes this branch, false takes the integrity check,
            // and null skips both and goes to the final block.
            if (projectData.IsDataValid == true)
            {
                if (result == true)
                {
                    // The arguments are the temp project folder, the temp .sua file and the final
                    // .sua at newPath\newName\newName.sua.
                    projectUnitViewModel.RePathInfo(tempSavePath.FullName + @"\" + newName, tempSavePath.FullName + @"\" + newName + @"\" + newName + ".sua", newPath + @"\" + newName + @"\" + newName + ".sua");
                    // MigrationSave runs on the thread pool so the UI stays responsive while it
                    // writes.
                    await Task.Run(() => projectUnitViewModel.MigrationSave(newPath, newName, newMemo));
                    projectUnitViewModel.CurrentImages = new System.Windows.Data.CollectionViewSource();
                    projectUnitViewModel.CurrentImages.Source = projectUnitViewModel.ImageList;
                    projectUnitViewModel.InitService(projectUnitViewModel.ProjectInfo, true);
                    // This model is not added to ProjectList. After this branch, control continues
                    // to the final block, which builds the open project from projectData.
                    ProjectContentModel model = new ProjectContentModel();
                    model.ProjectInfo = projectUnitViewModel.ProjectInfo;
                    ProjectUnitView view = new ProjectUnitView();
                    view.DataContext = projectUnitViewModel;
                    model.ViewModel = projectUnitViewModel;
                    model.View = view;
                    projectUnitViewModel.Save();
                    view = null;
                    projectUnitViewModel = null;
                    model = null;
                }
            }
            else
            {
                if (projectData.IsDataValid == false)
                {
                    // The integrity service is resolved by its InstanceName through
                    // ServiceFactory.
                    PelvoNia.ProjectService.IProjectIntegrityService service = PelvoNia.ServiceFactory.GetService<PelvoNia.ProjectService.IProjectIntegrityService>(PelvoNia.ProjectService.IProjectIntegrityService.InstanceName);
                    var invalidResultMig = await service.ProjectInvalidCheckTask(projectData);
                    // If the validation check itself did not complete, warning 2050 is shown and
                    // the migration ends.
                    if (invalidResultMig.IsValidationCheck)
                    {
                        // The repair dialog opens only when invalid models exist; invalid images
                        // alone skip it.
                        if (invalidResultMig.InvalidModels.Count != 0)
                        {
                            IntegrityErrorDialogView dialog = new IntegrityErrorDialogView();
                            dialog.Owner = Application.Current.MainWindow;
                            IntegrityErrorDialogViewModel vm = new IntegrityErrorDialogViewModel(
                                projectUnitViewModel.ProjectInfo,
                                projectUnitViewModel.ImageList,
                                projectUnitViewModel.ModelList,
                                invalidResultMig.InvalidImages,
                                invalidResultMig.InvalidModels);

                            dialog.DataContext = vm;
                            dialog.ShowDialog();
                            // Only an explicit false cancels. Any other result takes the repaired
                            // lists back from the dialog's view model.
                            if (dialog.DialogResult == false)
                            {
                                ProjectProcess = false;
                                return;
                            }
                            else
                            {
                                // Copies the dialog's image and model collections into new
                                // collections, so the view model does not share the dialog's
                                // instances.
                                projectUnitViewModel.ImageList = new List<ImageModel>(vm.OriginalImages);
                                projectUnitViewModel.ModelList = new ObservableCollection<TrainDataModel>(vm.OriginalModels);
                            }
                        }

                        projectUnitViewModel.RePathInfo(tempSavePath.FullName + @"\" + newName, tempSavePath.FullName + @"\" + newName + @"\" + newName + ".sua", newPath + @"\" + newName + @"\" + newName + ".sua");
                        await Task.Run(() => projectUnitViewModel.MigrationSave(newPath, newName, newMemo));

                        projectUnitViewModel.CurrentImages = new System.Windows.Data.CollectionViewSource();
                        projectUnitViewModel.CurrentImages.Source = projectUnitViewModel.ImageList;
                        projectUnitViewModel.InitService(projectUnitViewModel.ProjectInfo, true);
                        ProjectContentModel model = new ProjectContentModel();
                        model.ProjectInfo = projectUnitViewModel.ProjectInfo;
                        ProjectUnitView view = new ProjectUnitView();
                        view.DataContext = projectUnitViewModel;
                        model.ViewModel = projectUnitViewModel;
                        model.View = view;
                        ProjectList.Add(model);
                        // Selecting the last item makes the project that was just added the active
                        // tab.
                        SelectedProject = ProjectList[ProjectList.Count - 1];
                        projectUnitViewModel.Save();
                        try
                        {
                            // Updates the existing history record or inserts a new one; a failure
                            // is only logged, so the migrated project stays open.
                            if (HistoryService.Instance.CheckData(projectUnitViewModel.ProjectInfo))
                            {
                                HistoryService.Instance.UpdateData(projectUnitViewModel.ProjectInfo);
                            }
                            else
                            {
                                HistoryService.Instance.InsertProjectData(projectUnitViewModel.ProjectInfo);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"Failed to update history: message={ex.Message}");
                        }

                        bool isDetectionMig = projectUnitViewModel.ProjectInfo.ProjectType == ProjectType.Detection;
                        int classCountMig = projectUnitViewModel.ClassInfo.ClassList.Count;
                        // InvalidMaxImageWithClassCount combines the project type, the class count
                        // and the images to decide whether warning 2254 is shown.
                        bool isMaxImageDialogOnMig = InvalidMaxImageWithClassCount(isDetectionMig, classCountMig, projectUnitViewModel.ImageList);
                        if (isMaxImageDialogOnMig)
                        {
                            DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode2254);
                        }

                        view = null;
                        projectUnitViewModel = null;
                        model = null;

                        // Returning here keeps the final block from adding a second copy of the
                        // project.
                        ProjectProcess = false;
                        return;
                    }
                    else
                    {
                        DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode2050);
                        ProjectProcess = false;
                        return;
                    }
                }
            }

            // Builds the open project straight from the loaded projectData, without RePathInfo or
            // MigrationSave, and reaches here after a valid-data dialog result or a null
            // IsDataValid.
            ProjectContentModel model2 = new ProjectContentModel();
            ProjectUnitViewModel viewModel = new ProjectUnitViewModel();
            model2.ProjectInfo = projectData.ProjectInfo;
            viewModel.ImageList = new List<ImageModel>(projectData.ImageModels);
            viewModel.ClassInfo = projectData.ClassModel;
            viewModel.TagInfo = projectData.TagInfoModel;
            viewModel.VisualLabelerTrainList = projectData.VisualLabelerData;
            viewModel.FeatureVisualizerTrainList = projectData.FeatureVisualizerData;
            viewModel.WizardAugDataModel = projectData.AugDataModel;
            viewModel.WizardParamDataModel = projectData.BaseTrainParamModel;
            viewModel.CurrentImages.Source = viewModel.ImageList;
            viewModel.ModelList = new ObservableCollection<TrainDataModel>(projectData.TrainModelList);
            viewModel.InitService(model2.ProjectInfo, true);

            model2.ViewModel = viewModel;
            model2.View = new ProjectUnitView { DataContext = viewModel };
            ProjectList.Add(model2);
            SelectedProject = ProjectList[ProjectList.Count - 1];
            // Saving happens after the project is added and selected, matching the order in the
            // integrity branch.
            viewModel.Save();

            try
            {
                if (HistoryService.Instance.CheckData(viewModel.ProjectInfo))
                {
                    HistoryService.Instance.UpdateData(viewModel.ProjectInfo);
                }
                else
                {
                    HistoryService.Instance.InsertProjectData(viewModel.ProjectInfo);
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to update history: message={ex.Message}");
            }

            bool isDetection = model2.ProjectInfo.ProjectType == ProjectType.Detection;
            int classCount = viewModel.ClassInfo.ClassList.Count;
            bool isMaxImageDialogOn = InvalidMaxImageWithClassCount(isDetection, classCount, viewModel.ImageList);
            if (isMaxImageDialogOn)
            {
                DialogHelper.Instance.ShowWarning((int)ErrorDialogCode.DialogCode2254);
            }
            // Clearing the busy flag lets NewProject and the next migration run again.
            ProjectProcess = false;
        }
        #endregion
    }
}
