/*
 * Assigns classes and tags to images, runs the image grid's context menu and keyboard shortcuts,
 * opens the class-edit dialog and sets up the services for one project view. Most commands pick
 * their target images the same way: the multi-selection list when the all flag is off, the
 * all-selection list when it is on, otherwise the single SelectedImage. Changes go onto ImageModel
 * objects first, then _dataService recomputes data info and class and tag counts, and Drawing
 * redraws. InitService creates _dataService and the other services; UpdateMoreMenu and
 * UpdateContextMenu return early while _dataService is null. In OneClassLearning projects a class
 * whose Num is 2 is refused for Train and Validation images.
 */
using GalaSoft.MvvmLight.CommandWpf;
using CyteVel.CoreService;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.ImageService;
using PelvoNia.ProjectService;
using PelvoNia.VisibleService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Handles a class picked in the class list (param is the ClassModel). It assigns that
        /// class to the current target images, refreshes data info and the drawing, then records
        /// the class as selected and recounts. OneClassLearning projects take a separate branch
        /// that filters out refused images.
        /// </summary>
        private void OnClassSelectionChangedCommand(object param)
        {
            // A null parameter means nothing was picked, so nothing changes.
            if (param == null)
                return;
            else
            {
                // Every project type except OneClassLearning assigns the class without checking
                // each image's set.
                if (ProjectInfo.ProjectType != ProjectType.OneClassLearning)
                {
                    ClassModel classInfo = (param) as ClassModel;
                    Logger.Info("Name is " + classInfo.Name + ". Color is " + classInfo.Color);
                    // Target priority: the multi-selection list when the all flag is off, the
                    // all-selection list when it is on and not empty, otherwise the single
                    // SelectedImage.
                    if (_beforeSelected.Count > 0 && !_isAllFlag)
                    {
                        // A true result from the task-manager check ends the command before any
                        // image, count or drawing is touched.
                        if (ImagesTaskManagerException(_beforeSelected))
                        {
                            return;
                        }
                        foreach (ImageModel image in _beforeSelected)
                        {
                            image.SelectedClass = classInfo;
                        }
                    }
                    else if (_isAllFlag && _allSelected.Count > 0)
                    {
                        if (ImagesTaskManagerException(_allSelected))
                        {
                            return;
                        }
                        if (_allSelected.Count > 0)
                            _allSelected.ForEach(element =>
                            {
                                element.SelectedClass = classInfo;
                            });
                    }
                    else
                    {
                        if (SelectedImage != null)
                        {
                            if (SelectedImageTaskManagerException())
                            {
                                return;
                            }
                            SelectedImage.SelectedClass = classInfo;
                        }
                    }
                    // Data info is refreshed before Drawing.SetClass so the drawing works from
                    // counts that already include the new assignments.
                    _dataService.UpdateDataInfo(DataInfo, ImageList);
                    Drawing.SetClass(classInfo, ProjectInfo, ClassInfo.ClassList);
                    // For Classification the adorners are cleared and the user-label grid
                    // selection is dropped before redrawing, so no stale label selection stays
                    // highlighted after the class change.
                    if (ProjectInfo.ProjectType == ProjectType.Classification)
                    {
                        Drawing.AdornerClear();
                        if (_userLabelDataGrid.SelectedItems.Count > 0)
                        {
                            _userLabelDataGrid.UnselectAll();
                        }
                        Drawing.DrawFromVisible(DataVisible);
                    }

                    // The picked class becomes the current class only after the images are
                    // updated; UpdateClassCount then recounts per class over the whole ImageList.
                    ClassInfo.SelectedClass = classInfo;
                    _dataService.UpdateClassCount(ImageList, ClassInfo);
                }
                else
                {
                    // OneClassLearning branch: the same three targets, but an image in the Train
                    // or Validation set cannot take a class whose Num is 2.
                    ClassModel classInfo = (param) as ClassModel;
                    Logger.Info("Name is " + classInfo.Name + ". Color is " + classInfo.Color);
                    // Counts the images skipped under that rule, so one warning can be shown after
                    // the loop instead of one per image.
                    int exceptionCount = 0;
                    // Unlike the other branch, when the all flag is set but _allSelected is empty,
                    // no image is changed here; there is no fallback to SelectedImage.
                    if (!_isAllFlag)
                    {
                        if (_beforeSelected.Count > 0)
                        {
                            if (ImagesTaskManagerException(_beforeSelected))
                            {
                                return;
                            }
                            foreach (ImageModel image in _beforeSelected)
                            {
                                // Example: five selected images, two in Train, class Num 2: three
                                // images get the class, exceptionCount ends at 2, and one warning
                                // is shown.
                                if (((image.Set == ImageSet.Train) || (image.Set == ImageSet.Validation)) && classInfo.Num == 2)
                                {
                                    exceptionCount++;
                                    continue;
                                }
                                image.SelectedClass = classInfo;
                            }
                            if (exceptionCount > 0)
                            {
                                // KeyInitialize is called before each warning dialog in this file.
                                KeyInitialize();
                                DialogHelper.Instance.ShowWarning(2038);
                            }
                        }
                        else
                        {
                            if (SelectedImage != null)
                            {
                                if (SelectedImageTaskManagerException())
                                {
                                    return;
                                }
                                // With no selection list, the single image takes any class when
                                // its set is None or Test; for Train or Validation a class with
                                // Num 2 is refused and the warning is shown instead.
                                if (SelectedImage.Set == ImageSet.None)
                                {
                                    SelectedImage.SelectedClass = classInfo;
                                }
                                else if (SelectedImage.Set == ImageSet.Test)
                                {
                                    SelectedImage.SelectedClass = classInfo;
                                }
                                else
                                {
                                    if (!(classInfo.Num == 2))
                                    {
                                        SelectedImage.SelectedClass = classInfo;
                                    }
                                    else
                                    {
                                        KeyInitialize();
                                        DialogHelper.Instance.ShowWarning(2038);
                                    }
                                }
                            }
                        }
                    }
                    else //if selected all
                    {
                        if (_allSelected.Count > 0)
                        {
                            if (ImagesTaskManagerException(_allSelected))
                            {
                                return;
                            }
                            foreach (ImageModel image in _allSelected)
                            {
                                if ((image.Set == ImageSet.Train || image.Set == ImageSet.Validation) && classInfo.Num == 2)
                                {
                                    exceptionCount++;
                                    continue;
                                }
                                image.SelectedClass = classInfo;
                            }
                            if(exceptionCount > 0)
                            {
                                KeyInitialize();
                                DialogHelper.Instance.ShowWarning(2038);
                            }
                        }
                    }
                    // The refresh runs even when some or all images were refused, so counts and
                    // drawing always match what was actually assigned.
                    _dataService.UpdateDataInfo(DataInfo, ImageList);
                    Drawing.SetClass(classInfo, ProjectInfo, ClassInfo.ClassList);
                    if (ProjectInfo.ProjectType == ProjectType.Classification)
                    {
                        Drawing.DrawFromVisible(DataVisible);
                    }
                    ClassInfo.SelectedClass = classInfo;
                    _dataService.UpdateClassCount(ImageList, ClassInfo);
                }


            }
        }

        /// <summary>
        /// Keyboard shortcut that applies the tag at a zero-based index in TagInfo.TagList to the
        /// current target images, then recounts tags. Unlike class assignment, it runs no
        /// task-manager check.
        /// </summary>
        public void ShortCutSetTag(int index)
        {
            // index + 1 <= Count means index < Count: with three tags, index 2 is used and index 3
            // returns. A missing or empty tag list also returns.
            if (!(index >= 0 && TagInfo != null && TagInfo.TagList != null && TagInfo.TagList.Count != 0 && index + 1 <= TagInfo.TagList.Count))
            {
                return;
            }
            TagModel selected = TagInfo.TagList[index];
            if(selected == null)
            {
                return;
            }
            // Any exception while tagging or recounting is logged and swallowed, so a failing
            // shortcut leaves the view running.
            try
            {
                if (!_isAllFlag && _beforeSelected.Count > 0)
                {
                    if (_imageDataGrid != null && _beforeSelected != null && _beforeSelected.Count > 0)
                    {
                        foreach (ImageModel image in _beforeSelected)
                        {
                            // Every image in the list gets the same TagModel instance, not a copy.
                            image.Tag = selected; 
                        }
                    }
                }
                else if (_isAllFlag && _allSelected.Count > 0)
                {
                    if (_allSelected.Count > 0)
                    {
                        foreach (ImageModel image in _allSelected)
                        {
                            image.Tag = selected;
                        }
                    }
                }
                else
                {
                    if (SelectedImage != null)
                    {
                        SelectedImage.Tag = selected;
                    }
                }
                // Tag counts are recomputed over the whole ImageList, not just the changed images.
                _dataService.UpdateTagCount(ImageList, TagInfo);
            }
            catch(Exception e)
            {
                Logger.Error("ShortCutSetTag Error __ " + e.Message);
            }
            
        }

        /// <summary>
        /// Keyboard shortcut form of OnClassSelectionChangedCommand: picks the class by zero-based
        /// index in ClassInfo.ClassList and follows the same targets and OneClassLearning rule. It
        /// does no adorner or grid clearing, and the final refresh runs inside a try block.
        /// </summary>
        public void ShortCutSetClass(int index)
        {
            // Returns when the index is outside the class list (index must be below Count) or when
            // no image data grid is attached.
            if (!(ClassInfo != null && ClassInfo.ClassList != null && ClassInfo.ClassList.Count != 0 && index >= 0 && index + 1 <= ClassInfo.ClassList.Count) || _imageDataGrid == null)
            {
                return;
            }
            ClassModel selected = ClassInfo.ClassList[index];
            // Non-OneClassLearning path: the three target cases are the same as in
            // OnClassSelectionChangedCommand.
            if (ProjectInfo.ProjectType != ProjectType.OneClassLearning)
            {
                if (!_isAllFlag && _beforeSelected.Count > 0)
                {
                    if (ImagesTaskManagerException(_beforeSelected))
                    {
                        return;
                    }
                    foreach (ImageModel image in _beforeSelected)
                    {
                        image.SelectedClass = selected;
                    }
                }
                else if (_isAllFlag && _allSelected.Count > 0)
                {
                    if (ImagesTaskManagerException(_allSelected))
                    {
                        return;
                    }
                    if (_allSelected != null && _allSelected.Count > 0)
                    {
                        foreach (var image in _allSelected)
                        {
                            image.SelectedClass = selected;
                        }
                    }
                }
                else
                {
                    if (SelectedImage != null)
                    {
                        if (SelectedImageTaskManagerException())
                        {
                            return;
                        }
                        SelectedImage.SelectedClass = selected;
                    }
                }
            }
            else
            {
                // OneClassLearning path: skipped Train or Validation images are counted, and one
                // warning follows the loop when any were skipped.
                int exceptionCount = 0;
                if (!_isAllFlag)
                {
                    
                    if (_beforeSelected.Count > 0)
                    {
                        if (ImagesTaskManagerException(_beforeSelected))
                        {
                            return;
                        }
                        foreach (ImageModel image in _beforeSelected)
                        {
                            if (((image.Set == ImageSet.Train) || (image.Set == ImageSet.Validation)) && selected.Num == 2)
                            {
                                exceptionCount++;
                                continue;
                            }
                            image.SelectedClass = selected;
                        }
                        if(exceptionCount > 0)
                        {
                            KeyInitialize();
                            DialogHelper.Instance.ShowWarning(2038);
                        }
                    }
                    else
                    {
                        if (SelectedImage != null)
                        {
                            if (SelectedImageTaskManagerException())
                            {
                                return;
                            }
                            // Single image: a None or Test set accepts any class; Train or
                            // Validation accepts any class except one with Num 2.
                            if (SelectedImage.Set == ImageSet.None)
                            {
                                SelectedImage.SelectedClass = selected;
                            }
                            else if (SelectedImage.Set == ImageSet.Test)
                            {
                                SelectedImage.SelectedClass = selected;
                            }
                            else
                            {
                                if (!(selected.Num == 2))
                                {
                                    SelectedImage.SelectedClass = selected;
                                }
                                else
                                {
                                    KeyInitialize();
                                    DialogHelper.Instance.ShowWarning(2038);
                                }
                            }
                        }
                    }
                }
                else //if selected all
                {
                    if (_allSelected.Count > 0)
                    {
                        if (ImagesTaskManagerException(_allSelected))
                        {
                            return;
                        }
                        foreach (ImageModel image in _allSelected)
                        {
                            if ((image.Set == ImageSet.Train || image.Set == ImageSet.Validation) && selected.Num == 2)
                            {
                                exceptionCount++;
                                continue;
                            }
                            image.SelectedClass = selected;
                        }
                        if(exceptionCount > 0)
                        {
                            KeyInitialize();
                            DialogHelper.Instance.ShowWarning(2038);
                        }
                    }
                }
            }
            // The refresh also runs when nothing was assigned. Errors are logged and not rethrown,
            // so ClassInfo.SelectedClass stays unchanged if an earlier refresh step throws.
            try
            {
                _dataService.UpdateDataInfo(DataInfo, ImageList);
                Drawing.SetClass(selected, ProjectInfo, ClassInfo.ClassList);
                if (ProjectInfo.ProjectType == ProjectType.Classification)
                {
                    Drawing.DrawFromVisible(DataVisible);
                }
                _dataService.UpdateClassCount(ImageList, ClassInfo);
                ClassInfo.SelectedClass = selected;
            }
            catch (Exception e)
            {
                Logger.Error("ShortCutSetClass Error __ " + e.Message);
            }
        }

        /// <summary>
        /// Returns true, after a warning, when IsAddedTaskManager is set; callers treat true as
        /// "abort the command".
        /// </summary>
        public bool TaskManagerException()
        {
            if (IsAddedTaskManager)
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2039);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the class-edit dialog, then applies the returned class list to the project:
        /// re-resolves the selected class, drops labels whose class became null, and redraws.
        /// </summary>
        public void OnOpenClassEditWindowCommand()
        {
            // Class editing is refused with a warning while ModelList has any entry.
            if (ModelList != null && ModelList.Count > 0)
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(228);
            }
            else
            {
                if (TaskManagerException())
                {
                    return;
                }
                KeyInitialize();
                // EditClassList gets the current list and the services, so the dialog can work on
                // the images and drawing directly.
                ObservableCollection<ClassModel> classList =
                    DialogHelper.Instance.EditClassList
                    (ClassInfo.ClassList,
                    ProjectInfo,
                    ImageList,
                    _dataService,
                    Drawing,
                    ClassInfo);

                // Getting the same list instance back is taken as "no change", and the method
                // returns without touching labels or drawing.
                if (classList == ClassInfo.ClassList)
                {
                    Logger.Info("Class Edit Return");
                    return;
                }

                ClassInfo.ClassList = classList;
                // The old selected class is looked up by PrimaryKey in the new list, because the
                // new list may hold different ClassModel instances. If no match is found, the
                // selection is cleared.
                var beforeClass = ClassInfo.SelectedClass;
                if (beforeClass != null && ClassInfo.ClassList.Any(element => element.PrimaryKey == beforeClass.PrimaryKey))
                {
                    ClassInfo.SelectedClass = ClassInfo.ClassList.First(element => element.PrimaryKey == beforeClass.PrimaryKey);
                }
                else
                {
                    ClassInfo.SelectedClass = null;
                }

                foreach (var image in ImageList)
                {
                    // Labels to drop are gathered first and removed after the loop, because
                    // removing from UserLabels while enumerating it with foreach would throw.
                    List<LabelModel> remove = new List<LabelModel>();
                    foreach (var label in image.UserLabels)
                    {
                        if (label.Class == null)
                        {
                            remove.Add(label);
                        }
                    }
                    remove.ForEach(item =>
                    {
                        image.UserLabels.Remove(item);
                    });
                }
                if (ProjectInfo.ProjectType == ProjectType.Classification)
                {
                    // For Classification projects left with fewer than two classes, every file of
                    // each image whose width times height is at least 100,000,000 pixels is marked
                    // valid.
                    if (ClassInfo.ClassList.Count < 2)
                    {
                        int max = 100000000;
                        foreach (var image in ImageList)
                        {
                            foreach (var file in image.ImageFiles)
                            {
                                // Example: a 10000 x 10000 image gives exactly 100,000,000 and
                                // qualifies; 9999 x 10000 does not.
                                if ((image.ImageWidth * image.ImageHeight) >= max)
                                {
                                    file.IsValid = true;
                                }
                            }
                        }
                    }
                }
                // Counts are recomputed before SetClass, then the drawing is reset with DrawInit
                // and redrawn from DataVisible with the new class list.
                _dataService.UpdateClassCount(ImageList, ClassInfo);
                Drawing.SetClass(ClassInfo.SelectedClass, ProjectInfo, ClassInfo.ClassList);
                Drawing.DrawInit();
                Drawing.DrawFromVisible(DataVisible);
            }
        }

        /// <summary>
        /// Runs one image-grid context menu entry (a ContextMenuModel) against the current target
        /// images, then refreshes data info and the class and tag counts.
        /// </summary>
        private void OnImageContextMenuCommand(object menu)
        {
            if (menu == null || string.IsNullOrEmpty(menu.ToString()))
            {
                return;
            }

            // The direct cast throws for any non-null argument that is not a ContextMenuModel.
            var item = (ContextMenuModel)menu;

            // targetItems may end up as the same list object as _beforeSelected or _allSelected,
            // so the services below receive the live selection list.
            List<ImageModel> targetItems = new List<ImageModel>();

            if (!_isAllFlag && _beforeSelected.Count > 0)
            {
                targetItems = _beforeSelected;
            }
            else if (_isAllFlag && _allSelected.Count > 0)
            {
                targetItems = _allSelected;
            }
            else
            {
                if (SelectedImage != null)
                {
                    targetItems.Add(SelectedImage);
                }
            }
            switch (item.Order)
            {
                // ClearTag gives each target a new empty TagModel and runs no task-manager check.
                case MenuOrder.ClearTag:
                    if (targetItems != null && targetItems.Count > 0)
                    {
                        targetItems.ForEach(element => { element.Tag = new TagModel(); });
                    }
                    _dataService.UpdateTagCount(ImageList, TagInfo);
                    break;
                case MenuOrder.ClearLabel:
                    {
                        // One target is checked with the single-image check, any other count
                        // (including zero) with the list check. The same pattern guards every
                        // clearing entry below.
                        if (targetItems.Count == 1)
                        {
                            if (SelectedImageTaskManagerException())
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (ImagesTaskManagerException(targetItems))
                            {
                                return;
                            }
                        }
                        _dataService.ClearLabel(targetItems);
                        // For Classification projects the label overlay is not cleared here; other
                        // types clear it right after the labels are cleared.
                        if (!(ProjectInfo.ProjectType == ProjectType.Classification))
                        {
                            Drawing.LabelClear();
                        }
                    }
                    break;
                case MenuOrder.ClearMask:
                    {
                        if (targetItems.Count == 1)
                        {
                            if (SelectedImageTaskManagerException())
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (ImagesTaskManagerException(targetItems))
                            {
                                return;
                            }
                        }
                        _dataService.ClearMask(targetItems);
                        Drawing.MaskClear();
                    }
                    break;
                case MenuOrder.ClearPixelWiseLabel:
                    {
                        if (targetItems.Count == 1)
                        {
                            if (SelectedImageTaskManagerException())
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (ImagesTaskManagerException(targetItems))
                            {
                                return;
                            }
                        }
                        _dataService.ClearPixelWiseLabel(targetItems);
                        Drawing.LabelClear();
                    }
                    break;
                case MenuOrder.ClearSet:
                    {
                        if (targetItems.Count == 1)
                        {
                            if (SelectedImageTaskManagerException())
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (ImagesTaskManagerException(targetItems))
                            {
                                return;
                            }
                        }
                        _dataService.ClearSet(targetItems);
                    }
                    break;
                case MenuOrder.DeleteImage:
                    {
                        if (targetItems.Count == 1)
                        {
                            if (SelectedImageTaskManagerException())
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (ImagesTaskManagerException(targetItems)) return;
                        }
                        // Delete hands off to OnRemoveImageCommand after the guard; it does not
                        // pass targetItems.
                        OnRemoveImageCommand();
                    }
                    break;
                case MenuOrder.ExportImage:
                    { 
                        // The export dialog view model is created and given the targets only on
                        // first use; later exports reuse it with the targets from that first call.
                        if (ImageExport == null)
                        {
                            ImageExport = new Dialogs.ViewModels.MoreMenu.ImageExportDialogViewModel();
                            ImageExport.InitProjectInfo(ProjectInfo, targetItems, ClassInfo);
                        }
                        VisibleManager.Instance.SetDialog(DialogVisible, PelvoNia.VisibleService.Dialog.ExportImage);
                        IsDialogVisible = true;
                    }
                    break;
            }
            // The refresh after the switch runs for every entry except those that returned early
            // from a task-manager check.
            _dataService.UpdateDataInfo(DataInfo, ImageList);
            _dataService.UpdateClassCount(ImageList, ClassInfo);
            _dataService.UpdateTagCount(ImageList, TagInfo);
        }

        /// <summary>
        /// Shortcut form of the ClearLabel menu entry. It always clears the label overlay, whatever
        /// the project type, then refreshes data info and class counts.
        /// </summary>
        public void ShortCutClearLabel()
        {
            if (_imageDataGrid == null || _dataService == null)
            {
                return;
            }
            List<ImageModel> targetItems = new List<ImageModel>();
            if (!_isAllFlag && _beforeSelected.Count > 0)
            {
                targetItems = _beforeSelected;
            }
            else if (_isAllFlag && _allSelected.Count > 0)
            {
                targetItems = _allSelected;
            }
            else
            {
                if (SelectedImage != null)
                {
                    targetItems.Add(SelectedImage);
                }
            }
            if (targetItems.Count == 1)
            {
                if (SelectedImageTaskManagerException())
                {
                    return;
                }
            }
            else
            {
                if (ImagesTaskManagerException(targetItems))
                {
                    return;
                }
            }
            _dataService.ClearLabel(targetItems);
            Drawing.LabelClear();
            _dataService.UpdateDataInfo(DataInfo, ImageList);
            _dataService.UpdateClassCount(ImageList, ClassInfo);
        }

        /// <summary>
        /// Shortcut form of the ClearSet menu entry.
        /// </summary>
        public void ShortCutClearSet()
        {
            if (_imageDataGrid == null || _dataService == null)
            {
                return;
            }
            List<ImageModel> targetItems = new List<ImageModel>();
            if (!_isAllFlag && _beforeSelected.Count > 0)
            {
                // The selection lists are copied here because targetItems is cleared below;
                // clearing a copy leaves _beforeSelected and _allSelected intact.
                targetItems = new List<ImageModel>(_beforeSelected);
            }
            else if (_isAllFlag && _allSelected.Count > 0)
            {
                targetItems = new List<ImageModel>(_allSelected);
            }
            else
            {
                if (SelectedImage != null)
                {
                    targetItems.Add(SelectedImage);
                }
            }
            if (targetItems.Count == 1)
            {
                if (SelectedImageTaskManagerException())
                {
                    return;
                }
            }
            else
            {
                if (ImagesTaskManagerException(targetItems))
                {
                    return;
                }
            }
            // With no target images at all, ClearSet and the refresh are skipped.
            if (targetItems.Count > 0)
            {
                _dataService.ClearSet(targetItems);
                targetItems.Clear();
                targetItems = null;
                _dataService.UpdateDataInfo(DataInfo, ImageList);
                _dataService.UpdateClassCount(ImageList, ClassInfo);
            }
        }

        /// <summary>
        /// Recomputes per-class counts over ImageList into ClassInfo.
        /// </summary>
        public void UpdateClassInfo()
        {
            _dataService.UpdateClassCount(ImageList, ClassInfo);
        }

        /// <summary>
        /// Binds the search and filter commands to their handlers.
        /// </summary>
        private void InitFilterCommand()
        {
            ChangedSearchTypeCommand = new RelayCommand<object>(OnChangeSearchTypeCommand);
            SearchCommand = new RelayCommand<object>(OnSearchCommand);
            AddSearchItemCommand = new RelayCommand<object>(OnAddSearchItemCommand);
            RemoveSearchItemCommand = new RelayCommand<object>(OnRemoveSearchItemCommand);

        }
        /// <summary>
        /// Sets up the view for a project: creates the data, model, project and image services,
        /// links the image list filter, rebuilds menus, enables features by project type and input
        /// type, and configures the threshold graph for OneClassLearning. loaded tells a freshly
        /// created project apart from one read back with existing class data.
        /// </summary>
        public void InitService(ProjectInfoModel model, bool loaded = false)
        {
            ProjectInfo = model;
            // Comparison and Multi inputs each get their own loading view model; Single input gets
            // neither.
            if (model.InputType == ImageInputType.Comparison)
            {
                ComparisonLoad = new Dialogs.ViewModels.Image.ComparisonLoadViewModel();
            }
            else if (model.InputType == ImageInputType.Multi)
            {
                MultiLoad = new Dialogs.ViewModels.Image.MultiLoadViewModel();
            }

            // The data service is built for the project type first, because the image service,
            // menus and class setup below all use it.
            _dataService = new DataService(InitDataService(ProjectInfo.ProjectType), ProjectInfo);
            _modelService = new ModelService();
            _modelService.ProjectInfo = model;
            _projectMananger = new ProjectManager();
            _imageService = new ImageService();
            _imageService.Info = ProjectInfo;
            _imageService.DataService = _dataService;
            _imageService.ImageListSource = CurrentImages;
            _imageService.SearchFilterCollection = SearchFilterCollection;
            // The image list filter is attached here, so CurrentImages_Filter decides which images
            // are shown.
            CurrentImages.Filter += CurrentImages_Filter;
            VisibleManager.Instance.SetVisible(model, SelectToolInfo);
            ImageDataGridMenu = new ObservableCollection<ContextMenuModel>(_dataService.GetContextMenuDatas());

            // A new project always gets its default classes from ClassInit.
            if (!loaded)
            {
                _dataService.ClassInit(ClassInfo);
            }

            // A loaded project keeps its classes; ClassInit only runs when ClassInfo is missing or
            // its class list is empty. Data info is then rebuilt from the loaded images.
            if (loaded)
            {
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
                _dataService.UpdateDataInfo(DataInfo, ImageList);
            }

            MoreItems = new ObservableCollection<MoreMenuItemModel>(_dataService.SetMoreMenus());
            // The VisualLabeler entry is disabled for every input type except Single. The same
            // rule is applied again in UpdateMoreMenu.
            if (ProjectInfo.InputType != ImageInputType.Single)
            {
                foreach (var data in MoreItems)
                {
                    if (data.Menu == MoreMenuType.VisualLabeler)
                    {
                        data.Enabled = false;
                    }
                }
            }
            IsEnabledLabelNoise =
                ProjectType.Classification == ProjectInfo.ProjectType ? true : false;

            // Classification with one image per group enables the feature visualizer and noise
            // views; with any other group size it is flagged as multi-image instead.
            if (ProjectInfo.ProjectType == ProjectType.Classification)
            {
                if (ProjectInfo.ImageCountByGroup == 1)
                {
                    IsEnabledFeatureVisualizer = true;
                    IsShowFv = true;
                    IsShowNoise = true;
                }
                else if (ProjectInfo.ImageCountByGroup != 1)
                {
                    IsMultiImage = true;
                }
            }
            if (ProjectInfo.ProjectType == ProjectType.Segmentation)
            {
                if (ProjectInfo.ImageCountByGroup == 1)
                {
                    IsEnabledVisualLabeler = true;
                }
            }
            // OneClassLearning starts with a defect score threshold of 0.5, shown on the threshold
            // graph, and turns on score maps.
            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                ThresholdGraph = _graphService.InitThresholdGraph();

                double defaultThreshold = 0.5;
                DefectScoreThreshold = defaultThreshold;
                _graphService.SetThresholdInfoAfterEvaluate(ThresholdGraph, defaultThreshold);

                IsShowThreshold = true;
                DataVisible.IsContainScoreMap = true;
                // Each handler is removed before being added, so calling InitService again does
                // not attach it twice.
                ThresholdGraph.MouseDown -= ThresholdGraph_MouseDown;
                ThresholdGraph.MouseDown += ThresholdGraph_MouseDown;
                ThresholdGraph.MouseMove -= ThresholdGraph_MouseMove;
                ThresholdGraph.MouseMove += ThresholdGraph_MouseMove;
                ThresholdGraph.MouseUp -= ThresholdGraph_MouseUp;
                ThresholdGraph.MouseUp += ThresholdGraph_MouseUp;
                ThresholdGraph.MouseLeave -= ThresholdGraph_MouseLeave;
                ThresholdGraph.MouseLeave += ThresholdGraph_MouseLeave;
                // Color scale brush: blue at 0, the parsed hex color at 0.33, yellow at 0.66 and
                // red at 1.
                ColorMapBrush = new LinearGradientBrush();
                GradientStopCollection myGradientStopCollection = new GradientStopCollection();
                myGradientStopCollection.Add(new GradientStop(Colors.Blue, 0));
                myGradientStopCollection.Add(new GradientStop(Colors.Blue, 0));
                myGradientStopCollection.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#06FFF9"), 0.33));
                myGradientStopCollection.Add(new GradientStop(Colors.Yellow, 0.66));
                myGradientStopCollection.Add(new GradientStop(Colors.Red, 1));
                myGradientStopCollection.Add(new GradientStop(Colors.Red, 1));
                ColorMapBrush.GradientStops = myGradientStopCollection;
                ThresholdGraph.InvalidatePlot(true);
            }

            // Title format: "(" + input mode + " x " + project type + ") " + project name.
            ProjectInfo.ProjectTitle = "(" + ProjectInfo.InputType.ToMode() + 
                " x " + ProjectInfo.ProjectType.ToType() + ") " + ProjectInfo.ProjectName;
            CreateTrainWizardParam(ProjectInfo.ProjectType, ProjectInfo.InputType);

            // Maps model names to their Guid; when two models share a name, only the first Guid is
            // kept.
            foreach (var models in ModelList)
            {
                if (!_modelIDList.ContainsKey(models.ModelName))
                {
                    _modelIDList.Add(models.ModelName, models.Guid);
                }
            }

            // Drawing receives the project and its group size last, after the project title and
            // settings above are final.
            Drawing.ProjectInfo = ProjectInfo;
            Drawing.GroupViewSetting(ProjectInfo.ImageCountByGroup);
            
        }

        /// <summary>
        /// Rebuilds the more-menu items from the data service, with the same VisualLabeler rule as
        /// InitService; does nothing before the data service and project exist.
        /// </summary>
        public void UpdateMoreMenu()
        {
            if (_dataService == null || ProjectInfo == null)
            {
                return;
            }
            MoreItems = new ObservableCollection<MoreMenuItemModel>(_dataService.SetMoreMenus());
            if (ProjectInfo.InputType != ImageInputType.Single)
            {
                foreach (var data in MoreItems)
                {
                    if (data.Menu == MoreMenuType.VisualLabeler)
                    {
                        data.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the image grid context menu from the data service; does nothing before the data
        /// service exists.
        /// </summary>
        public void UpdateContextMenu()
        {
            if(_dataService == null)
            {
                return;
            }
            ImageDataGridMenu = new ObservableCollection<ContextMenuModel>(_dataService.GetContextMenuDatas());
        }

        /// <summary>
        /// Only logs; leaving the graph runs no other action.
        /// </summary>
        private void ThresholdGraph_MouseLeave(object sender, OxyPlot.OxyMouseEventArgs e)
        {
            Logger.Info("ThresholdGraph_MouseLeave Raised");
        }
    }
}
