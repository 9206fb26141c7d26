/*
 * Opens a SuaKIT project file into the project list, either chosen in a file dialog or given as a
 * path, and converts files saved in an older format into the current data model on the way.
 * LoadProjectViewModel first enforces the open-project cap, validates the path and rejects a file
 * that is already open. It then reads the stored version and branches: too old is refused, a
 * middle range is migrated, and anything newer is loaded directly. Migration rebuilds project
 * info, classes, images, labels and train models from the old ProjectDataModel, hands them to
 * _manager.Migration, checks integrity, then opens or only saves the result. The direct path loads
 * info and data through _manager, repoints evaluation map files under the project folder, runs the
 * same integrity check and opens the mapped view model; every dialog and progress call goes
 * through Application.Current.Dispatcher.
 */
using ModelCapacityTypes = DalmeDor.Model.Core.ModelCapacityTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TalmeVo;
using Path = System.IO.Path;
using DalmeDor.Platform.FileSystem;
using System.Collections.ObjectModel;
using DalmeDor;
using GalaSoft.MvvmLight.Command;
using Microsoft.WindowsAPICodePack.Dialogs;
using CyteVel.Dialogs;
using DalmeDor.Model.ProjectData;
using CyteVel.ViewModels;
using PelvoNia.ProjectService.ProjectLoader;
using PelvoNia.ProjectService;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using CyteVel.ViewModels.Base;
using DalmeDor.Utility;
using System.Windows;
using PelvoNia.ProjectService.ProjectLoader.OldModels;
using DalmeDor.Platform.Error;
using System.Linq;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.Train;
using DalmeDor.Model.Core;
using DalmeDor.Model.ProjectData;
using PelvoNia.DrawingService.Shape;
using OldProjectType = PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels.ProjectType;
using InputImageType = PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels.InputImageType;
using ImageUseType = PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.ImageUseType;

namespace CyteVel.ViewModels
{
    public partial class ProjectViewModel : BaseViewModel
    {

        /// <summary>
        /// Because this is async void, callers cannot await it and an exception thrown inside does
        /// not reach them. The only await is on the integrity dialogs; every other UI call is a
        /// blocking Dispatcher.Invoke. A null projectPath means the user picks the file; any other
        /// value is used as the target unchanged. Each failure branch logs and/or shows a warning
        /// and simply returns, so the method reports nothing back to its caller.
        /// </summary>
        private async void LoadProjectViewModel(string projectPath)
        {
            // target is assigned inside a dispatcher lambda and read right after it.
            // Dispatcher.Invoke runs the delegate synchronously, so the chosen file name is
            // already set when the check below reads it.
            string target = null;
            LongPathUri fileUri;

            // Five is the cap on open projects: once ProjectList holds five entries nothing is
            // loaded and only the warning is shown. The migration branch checks the same cap again
            // right before it would add the converted project.
            if (ProjectList.Count >= 5)
            {
                Logger.Warn("[UX] Exceed the limit of miximum project, abort.");
                Application.Current.Dispatcher.Invoke(() => { DialogHelper.Instance.ShowWarning(548); });
                return;
            }

            //load project from project open dialog, or from project list view (projectPath is given).
            if (projectPath == null)
            {
                Logger.Info("[UX] Loading project file from dialog.");
                // The open-file dialog has to run on the UI thread; Invoke blocks here until the
                // user closes it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    target = DialogHelper.Instance.ShowOpenFile("Select a Sua project", "SuaKIT project (*.sua)|*" + Define.PROJECT_EXTENTION, DialogHelper.Preferences.Project);
                });

                // Null or empty means the dialog was dismissed without a file; this is only
                // logged, and the user sees no extra message.
                if (string.IsNullOrEmpty(target))
                {
                    Logger.Error("[UX] User canceled project dialog, abort.");
                    return;
                }
            }
            else
            {
                Logger.Info($"[UX] Loading project file: path={projectPath}");
                target = projectPath;
            }

            //validate path
            fileUri = new LongPathUri(target, LongPathUri.Type.File);
            // Any result other than OK stops the load, and the ErrorBox itself is passed to
            // ShowWarning so the dialog can describe that specific path problem.
            var errorBox = fileUri.ValidatePath();
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error($"Failed to load project due to the path rules: path={fileUri.FullPath}");
                Application.Current.Dispatcher.Invoke(() => { DialogHelper.Instance.ShowWarning(errorBox); });
                return;
            }
            
            //check if same project exists
            foreach (var p in ProjectList)
            {
                // Each open project's file path is rebuilt as
                // ProjectPath\ProjectName\ProjectName.sua and compared with target using ordinary
                // string equality, which is ordinal and case-sensitive. A match shows the
                // already-open warning and returns. Both branches of the Parent test build and
                // compare the same string; they differ only in the log level used.
                var dirInfo = new DirectoryInfo(p.ProjectInfo.ProjectPath);
                if (dirInfo.Parent != null)
                {
                    // Example: ProjectPath "C:\Projects" and ProjectName "Cells" give
                    // "C:\Projects\Cells\Cells.sua", which must equal target character for
                    // character to count as already open.
                    string projectpath = p.ProjectInfo.ProjectPath + "\\" + p.ProjectInfo.ProjectName + "\\" + p.ProjectInfo.ProjectName + ".sua";
                    if (projectpath == target)
                    {
                        Logger.Warn("The target project is already opened: path=" + target);
                        Application.Current.Dispatcher.Invoke(() => { DialogHelper.Instance.ShowWarning(2048); });
                        return;
                    }
                }
                else
                {
                    if (dirInfo.Parent == null)
                    {
                        string projectpath = p.ProjectInfo.ProjectPath + "\\" + p.ProjectInfo.ProjectName + "\\" + p.ProjectInfo.ProjectName + ".sua";
                        if (projectpath == target)
                        {
                            Logger.Error("The target project is already opened: path=" + target);
                            Application.Current.Dispatcher.Invoke(() => { DialogHelper.Instance.ShowWarning(2048); });
                            return;
                        }
                    }
                }
                dirInfo = null;
            }
            //check project version
            var version = SuaKITProjectLoader.GetVersion(target);
            var arr_version = version.Split('.');
            int m_major = Int32.Parse(arr_version[0]);
            int m_minor = Int32.Parse(arr_version[1]);
            int m_patch = Int32.Parse(arr_version[2]);
            int m_build = Int32.Parse(arr_version[3]);
            var m_code = (m_major * 10000) + (m_minor * 1000) + (m_patch * 100) + m_build;

            //더이상 불러올수없는 버전의 프로젝트.
            if(m_code < 21000)
            {
                Application.Current.Dispatcher.Invoke(() => { DialogHelper.Instance.ShowWarning(813); });
                return;
            }

            //불러올수는 있지만, 마이그레이션이 필요한 프로젝트.
            if(m_code >= 21000 && m_code < 23000)
            {
                // Codes 21000 through 22999 take this branch, which always ends in its own return;
                // only codes of 23000 and above reach the direct load further down. flag is bool?,
                // so only an explicit false from the migration dialog stops here; true or null
                // both continue to the conversion.
                bool? flag = false;

                Application.Current.Dispatcher.Invoke(() =>
                {
                    var target_ = new LongPathUri(target, LongPathUri.Type.File);
                    var errorBox_ = target_.ValidatePath();
                    // The dialog is shown the full path of the file about to be converted, with
                    // the path rebuilt from target inside the lambda.
                    flag = DialogHelper.Instance.ShowMigrationProjectDialog(target_.FullPath);
                });

                if(flag == false)
                {
                    return;
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // A progress indicator stays up while the old project is read, because
                    // LoadOldProject runs synchronously on this thread between these two
                    // dispatcher calls.
                    ShowProgressAsync("Converting project...");
                    
                });

                // Everything below is derived from oldProjectData; its ProjectFolder is also the
                // source folder handed to Migration at the end.
                PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.ProjectDataModel oldProjectData = _manager.LoadOldProject(target);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    CloseProgressAsync();
                });

                // The parent of the old project folder is offered as the default save location in
                // the relocation dialog.
                DirectoryInfo tempSavePath = Directory.GetParent(oldProjectData.ProjectFolder);
                string newPath = null, newName = null;
                string newMemo = string.Empty;
                bool? newOpen = null;                
                bool? result = null;

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The relocation dialog returns the user's choices through out parameters that
                    // are assigned inside the lambda and read after Invoke returns. Only a result
                    // of exactly true continues; false or null hide the progress indicator and
                    // stop without further messages.
                    result = DialogHelper.Instance.ShowRelocationProjectDialog(oldProjectData.ProjectName, tempSavePath.ToString(), out newPath, out newName, out newMemo, out newOpen);
                });
                if(result != true)
                {
                    Application.Current.Dispatcher.Invoke(() => { HideProgressAsync(); });
                    return;
                }

                //path 가비었을경우 null
                if(string.IsNullOrEmpty(newPath))
                {
                    // An empty target folder is treated the same as a cancelled dialog.
                    Application.Current.Dispatcher.Invoke(() => { HideProgressAsync(); });
                    return;
                }

                // oDR 지원 안함
                if (oldProjectData.ProjectType == OldProjectType.OneClassClassification)
                {
                    // Old OneClassClassification projects stop here with no message, after the
                    // name and location have already been chosen.
                    Application.Current.Dispatcher.Invoke(() => HideProgressAsync());
                    return;
                }

                
                
                // The migrated project gets a fresh identity: a new GUID, a copy count of zero and
                // the current time as its creation date. ImageCountByGroup carries the old group
                // size, which also drives how the flat old image list is split into groups below.
                var info = new ProjectInfoModel();
                info.CopyCount = 0;
                info.CreateDate = DateTime.Now;
                info.ImageCountByGroup = oldProjectData.ImageGroupCount;
                // Old input types map One to Single, Two to Comparison and Multi to Multi; any
                // other value leaves info.InputType at its default.
                switch (oldProjectData.InputImageType)
                {
                    case InputImageType.One:
                        info.InputType = ImageInputType.Single;
                        break;
                    case InputImageType.Two:
                        info.InputType = ImageInputType.Comparison;
                        break;
                    case InputImageType.Multi:
                        info.InputType = ImageInputType.Multi;
                        break;
                }
                info.PrimaryKey = Guid.NewGuid();
                info.ProjectName = newName;
                info.ProjectPath = newPath;
                info.ProjectMemo = newMemo;

                // Location of the new project file, newPath\newName\newName.sua. The next calls
                // take originName as the last segment of BaseDirectory and set it again as the
                // relative directory, with originName plus ".sua" as the file name.
                var longPath = new LongPathUri(newPath + "\\" + newName + "\\" + newName + ".sua", LongPathUri.Type.File);

                string originName = Path.GetFileName(longPath.BaseDirectory);
                longPath.ExcludeLastDirectory();
                longPath.SetRelativeDirectory(originName);
                longPath.SetFileName(originName + ".sua");
                string newName_ = newName;
                LongPathUri longPath_ = new LongPathUri(newPath, LongPathUri.Type.Directory);
                longPath_.SetRelativeDirectory(newName_);
                longPath_.SetFileName(newName_ + ".sua");
                // Only Result.ERROR aborts here, with warning 30009; any other non-OK result
                // passes, and the path is stored as LongProjectPath.
                var newErrorBox = longPath.ValidatePath();
                if (newErrorBox.Error == ErrorBox.Result.ERROR)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        HideProgressAsync();
                        DialogHelper.Instance.ShowWarning(30009);
                    });
                    return;
                }
                info.LongProjectPath = longPath;

                

                // Image size limits depend on the old type. OneClassification copies the old
                // maximum width, height and channel count, with pixel count as their product, e.g.
                // 1024 × 768 gives 786432. TwoClassification takes its size from the first
                // GpuConditions entry, which must exist, because First throws on an empty
                // sequence. Every other type leaves these fields unset.
                if (oldProjectData.ProjectType == OldProjectType.OneClassification)
                {

                    info.MaxWidth = oldProjectData.ImageMaxWidth;
                    info.MaxHeight = oldProjectData.ImageMaxHeight;
                    info.MaxPixelCount = oldProjectData.ImageMaxWidth * oldProjectData.ImageMaxHeight;
                    info.ImageCh = oldProjectData.ImageChannel;
                }
                else if (oldProjectData.ProjectType == OldProjectType.TwoClassification)
                {
                    info.MaxWidth = GpuConditions.First().MaxWidth;
                    info.MaxHeight = GpuConditions.First().MaxHeight;
                    info.MaxPixelCount = (info.MaxWidth * info.MaxHeight);
                }

                // Classification variants become Classification, segmentation variants become
                // Segmentation, and OneDetection becomes Detection. OneClassSegmentation has no
                // assignment, so ProjectType keeps its default. The type chosen here selects the
                // data service, the SelectedClass copy and the training parameter class further
                // down.
                switch (oldProjectData.ProjectType)
                {
                    case OldProjectType.OneClassification:
                        info.ProjectType = DalmeDor.Model.ProjectData.ProjectType.Classification;
                        break;
                    case OldProjectType.TwoClassification:
                        info.ProjectType = DalmeDor.Model.ProjectData.ProjectType.Classification;
                        break;
                    case OldProjectType.OneClassClassification:
                        info.ProjectType = DalmeDor.Model.ProjectData.ProjectType.OneClassLearning;
                        break;
                    case OldProjectType.OneDetection:
                        info.ProjectType = DalmeDor.Model.ProjectData.ProjectType.Detection;
                        break;
                    case OldProjectType.OneClassSegmentation:
                        break;
                    case OldProjectType.MultiClassification:
                        info.ProjectType = DalmeDor.Model.ProjectData.ProjectType.Classification;
                        break;
                    case OldProjectType.OneSegmentation:
                        info.ProjectType = DalmeDor.Model.ProjectData.ProjectType.Segmentation;
                        break;
                    case OldProjectType.TwoSegmentation:
                        info.ProjectType = DalmeDor.Model.ProjectData.ProjectType.Segmentation;
                        break;
                    case OldProjectType.MultiSegmentation:
                        info.ProjectType = DalmeDor.Model.ProjectData.ProjectType.Segmentation;
                        break;
                }



                var unitVersion = TalmeVo.UnitFunction.TalmeVo_GetVersion();
                info.Version = String.Format(" {0}.{1}.{2}.{3}", unitVersion.majorVersion, unitVersion.minorVersion, unitVersion.patchVersion, unitVersion.buildNumber);

                // The view model is constructed on the UI thread through the value-returning
                // Invoke overload; the rest of its fields are filled in on the current thread.
                ProjectUnitViewModel viewModel = Application.Current.Dispatcher.Invoke(() => new ProjectUnitViewModel());
                viewModel.ProjectInfo = info;

                DeleteHighResolutionDirectory(viewModel);

                // The DataService is set up for this project type and info, and below it is only
                // used to check each image's size.
                var dataService = new DataService(InitDataService(viewModel.ProjectInfo.ProjectType), viewModel.ProjectInfo);

                // New classes keep the old order, get new GUIDs and are numbered 1, 2, 3… by
                // position. User labels and SelectedClass later look up ClassList[Num - 1], which
                // relies on each old Num equalling its 1-based position in the old list.
                viewModel.ClassInfo = new ClassInfoModel();
                viewModel.ClassInfo.ClassList = new ObservableCollection<ClassModel>();
                int numCount = 0;
                foreach (var item in oldProjectData.ClassList)
                {
                    var classModel = new ClassModel();
                    classModel.Color = item.Color;
                    classModel.Name = item.ClassName;
                    classModel.PrimaryKey = Guid.NewGuid();
                    classModel.Opacity = item.Opacity;
                    classModel.Weight = item.Weight;
                    classModel.Num = ++numCount;
                    classModel.TrainImageCount = item.TrainImageCount;
                    classModel.ValidationImageCount = item.ValidationImageCount;
                    classModel.TestImageCount = item.TestImageCount;
                    viewModel.ClassInfo.ClassList.Add(classModel);
                }

                viewModel.ImageList = new List<ImageModel>();
                int imgcount = 1;
                // The old image list is flat, with each group stored as ImageGroupCount
                // consecutive entries. With a group size of 2 and 6 entries, i takes the values 0,
                // 2 and 4 and the groups are (0,1), (2,3) and (4,5). ImageGroupCount must be
                // positive and divide the list length, or i + j runs past the end.
                for (int i = 0; i < oldProjectData.ImageList.Count; i += oldProjectData.ImageGroupCount)
                {
                    var imgData = new ImageModel();
                    // Width, height, channel, depth, use type, ROI, masks, labels and selected
                    // class all come from the group's first entry; the other entries add only file
                    // paths.
                    imgData.ImageWidth = oldProjectData.ImageList[i].ImageWidth;
                    imgData.ImageHeight = oldProjectData.ImageList[i].ImageHeight;
                    imgData.ImageFiles = new ObservableCollection<ImagePathModel>();
                    imgData.ImageChannel = oldProjectData.ImageList[i].ImageChannel;
                    imgData.ImageBit = oldProjectData.ImageList[i].ImageDepth;
                    imgData.UniqueKey = System.Guid.NewGuid();
                    // Images get fresh keys and a 1-based running number across the migrated
                    // project.
                    imgData.Num = imgcount++;
                    for (int j = 0; j < oldProjectData.ImageGroupCount; j++)
                    {
                        var imgPath = new ImagePathModel();
                        imgPath.FileName = oldProjectData.ImageList[i + j].FileName;
                        // FilePath points into the new project's Image folder and uses only the
                        // old file name. OriginPath keeps the old location, and that old location
                        // is what Migration receives along with this list.
                        imgPath.FilePath = newPath + "\\" + newName + "\\Image\\" + oldProjectData.ImageList[i + j].FileName;
                        // Validity is checked against the old file: a file that exists is judged
                        // by ImageSizeCheck, and a file that does not exist is marked invalid
                        // rather than raising an error.
                        if (File.Exists(oldProjectData.ImageList[i + j].FilePath))
                        {
                            imgPath.IsValid = dataService.ImageSizeCheck(oldProjectData.ImageList[i + j].FilePath);
                        }
                        else
                        {
                            imgPath.IsValid = false;
                        }
                        imgPath.OrderInGroup = j;
                        imgPath.OriginPath = oldProjectData.ImageList[i + j].FilePath;
                        imgData.ImageFiles.Add(imgPath);
                    }
                    imgData.ImageBit = oldProjectData.ImageList[i].ImageDepth;
                    // Old use types map one-to-one onto image sets; any other value leaves Set at
                    // its default.
                    switch (oldProjectData.ImageList[i].ImageUseType)
                    {
                        case ImageUseType.Train:
                            imgData.Set = ImageSet.Train;
                            break;
                        case ImageUseType.None:
                            imgData.Set = ImageSet.None;
                            break;
                        case ImageUseType.Test:
                            imgData.Set = ImageSet.Test;
                            break;
                        case ImageUseType.Validation:
                            imgData.Set = ImageSet.Validation;
                            break;
                    }

                    imgData.ROI = new AreaModel();
                    // A stored ROI is truncated to whole pixels and marked AlreadySet. Without
                    // one, the ROI covers the full image from (0,0), e.g. 640 × 480, and
                    // AlreadySet keeps the value a new AreaModel gives it.
                    if (oldProjectData.ImageList[i].ROI != null)
                    {
                        var rect = oldProjectData.ImageList[i].ROI;
                        imgData.ROI = new AreaModel((int)rect.Position.X, (int)rect.Position.Y, (int)rect.Size.Width, (int)rect.Size.Height);
                        imgData.ROI.AlreadySet = true;
                    }
                    else
                    {
                        imgData.ROI.PosX = 0;
                        imgData.ROI.PosY = 0;
                        imgData.ROI.Width = (int)oldProjectData.ImageList[i].ImageWidth;
                        imgData.ROI.Height = (int)oldProjectData.ImageList[i].ImageHeight;
                    }

                    // The crop area always covers the whole image, whatever the ROI is.
                    imgData.CROP = new AreaModel();
                    imgData.CROP.PosX = 0;
                    imgData.CROP.PosY = 0;
                    imgData.CROP.Width = (int)oldProjectData.ImageList[i].ImageWidth;
                    imgData.CROP.Height = (int)oldProjectData.ImageList[i].ImageHeight;

                    imgData.Masks = new ObservableCollection<LabelModel>();
                    // A null or empty mask list leaves Masks as an empty collection. Masks are
                    // numbered 1, 2, 3… within each image and carry no class.
                    if (oldProjectData.ImageList[i].MaskList != null && oldProjectData.ImageList[i].MaskList.Count > 0)
                    {
                        int labelCount = 1;
                        foreach (var mask in oldProjectData.ImageList[i].MaskList)
                        {

                            var labelModel = new LabelModel();
                            labelModel.Num = labelCount++;
                            labelModel.PrimaryKey = Guid.NewGuid();

                            #region 겁나 힘든짓 (point 변환)
                            var collectionPoints = new StylusPointCollection();
                            foreach (var point in mask.Shape.Points)
                            {
                                // Each coordinate is rounded by adding 0.5 and truncating: 12.5
                                // becomes 13 and 12.49 becomes 12. A negative coordinate truncates
                                // toward zero instead, so −0.7 gives −0.2 and then 0.
                                int x = (int)(point.X + 0.5);
                                int y = (int)(point.Y + 0.5);
                                collectionPoints.Add(new StylusPoint(x, y));
                            }
                            #endregion

                            DrawData drawData = null;
                            // The shape name must be exactly one of the five strings below, with
                            // matching case. For any other name drawData stays null and GetInfo
                            // throws a NullReferenceException.
                            switch (mask.Shape.Shape)
                            {
                                case "line":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.Line, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness);
                                    break;
                                case "polyLine":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.PolyLine, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness);
                                    break;
                                case "rectangle":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.Rectangle, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness);
                                    break;
                                case "ellipse":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.Ellipse, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness);
                                    break;
                                case "polygon":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.Polygon, DrawData.Type.Mask, (int)mask.Shape.StrokeThickness);
                                    break;
                            }
                            // Size and Position come from DrawData's own geometry for the rounded
                            // points. The stored Points are those same rounded values converted
                            // back to Point, so the saved outline and its bounds agree.
                            var shapeData = drawData.GetInfo();
                            var points = new List<Point>();
                            foreach (StylusPoint point in collectionPoints)
                            {
                                points.Add(new Point(point.X, point.Y));
                            }

                            labelModel.Size = shapeData.Size;
                            labelModel.Position = shapeData.Position;

                            labelModel.Shape = new ShapeModel();
                            labelModel.Shape.StrokeThickness = mask.Shape.StrokeThickness;
                            labelModel.Shape.Shape = mask.Shape.Shape;
                            labelModel.Shape.Points = points.ToArray();
                            imgData.Masks.Add(labelModel);
                        }
                    };

                    imgData.UserLabels = new ObservableCollection<LabelModel>();
                    if (oldProjectData.ImageList[i].UserLabelList != null && oldProjectData.ImageList[i].UserLabelList.Count > 0)
                    {
                        foreach (var label in oldProjectData.ImageList[i].UserLabelList)
                        {
                            var labelModel = new LabelModel();
                            labelModel.Num = label.Num;
                            // The label keeps its old Num and is bound to the new class at
                            // position LabelClass.Num − 1. A class number outside
                            // 1..ClassList.Count throws here.
                            labelModel.Class = viewModel.ClassInfo.ClassList[label.LabelClass.Num - 1];

                            #region 겁나 힘든짓 (point 변환)
                            var collectionPoints = new StylusPointCollection();
                            foreach (var point in label.Shape.Points)
                            {
                                int x = (int)(point.X + 0.5);
                                int y = (int)(point.Y + 0.5);
                                collectionPoints.Add(new StylusPoint(x, y));
                            }
                            #endregion

                            DrawData drawData = null;
                            switch (label.Shape.Shape)
                            {
                                case "line":
                                    // Label shapes also receive a flag value of false and the
                                    // bound ClassModel, which mask shapes above do not get.
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.Line, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, labelModel.Class);
                                    break;
                                case "polyLine":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.PolyLine, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, labelModel.Class);
                                    break;
                                case "rectangle":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.Rectangle, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, labelModel.Class);
                                    break;
                                case "ellipse":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.Ellipse, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, labelModel.Class);
                                    break;
                                case "polygon":
                                    drawData = new DrawData(collectionPoints, DrawData.DrawMode.Polygon, DrawData.Type.Label, (int)label.Shape.StrokeThickness, false, labelModel.Class);
                                    break;
                            }
                            var shapeData = drawData.GetInfo();

                            var points = new List<Point>();
                            foreach (StylusPoint point in collectionPoints)
                            {
                                points.Add(new Point(point.X, point.Y));
                            }

                            labelModel.Size = shapeData.Size;
                            labelModel.Position = shapeData.Position;
                            labelModel.PrimaryKey = Guid.NewGuid();

                            labelModel.Shape = new ShapeModel();
                            labelModel.Shape.Shape = label.Shape.Shape;
                            labelModel.Shape.StrokeThickness = label.Shape.StrokeThickness;
                            labelModel.Shape.Points = points.ToArray();
                            // ClassPromaryKey ties the stored shape to the new class's GUID, while
                            // Class keeps the old value copied from the file.
                            labelModel.Shape.Class = label.Shape.Class;
                            labelModel.Shape.ClassPromaryKey = labelModel.Class.PrimaryKey;

                            imgData.UserLabels.Add(labelModel);
                        }
                    }


                    // Only Classification and OneClassLearning projects carry an image-level
                    // class.
                    if (info.ProjectType == DalmeDor.Model.ProjectData.ProjectType.Classification || info.ProjectType == DalmeDor.Model.ProjectData.ProjectType.OneClassLearning)
                    {

                        var classIndex = oldProjectData.ImageList[i].SelectedClass;
                        // A missing SelectedClass becomes −1 and is skipped. Otherwise the 1-based
                        // Num picks ClassList[Num − 1], e.g. Num 3 gives ClassList[2], and it is
                        // used only when Num is not larger than the class count.
                        int index = classIndex?.Num ?? -1;
                        if (index > -1 && viewModel.ClassInfo.ClassList.Count > index - 1)
                        {
                            imgData.SelectedClass = viewModel.ClassInfo.ClassList[index - 1];
                        }
                    }
                    viewModel.ImageList.Add(imgData);
                }

                viewModel.ModelList = new ObservableCollection<TrainDataModel>();
                // Each old train model becomes a TrainDataModel that carries the migrated
                // project's type, input type and name.
                foreach (var dataItem in oldProjectData.TrainModelList)
                {
                    var data = new TrainDataModel();
                    data.PrjType = info.ProjectType;
                    data.InputType = info.InputType;
                    // Migrated models start with the after-evaluation filter off, IsImported false
                    // and IsEvaluated null, which is set at the end of the loop.
                    data.AfterAfterEvaluateSetting = new AfterEvaluateFilterModel();
                    data.AfterAfterEvaluateSetting.IsAfterEvaluate = false;

                    data.BestEpoch = dataItem.BestEpoch;
                    data.BestLoss = dataItem.BestLoss;
                    data.CreationDate = dataItem.CreationDate;
                    // Epochs may be absent and then EpochData is left unset. Loss has no such
                    // guard, and the ObservableCollection constructor throws ArgumentNullException
                    // if it is null.
                    if (dataItem.Epochs != null)
                        data.EpochData = new ObservableCollection<double>(dataItem.Epochs);
                    data.Guid = dataItem.Guid;

                    data.IsImported = false;
                    data.LossData = new ObservableCollection<double>(dataItem.Loss);
                    data.ModelName = dataItem.ModelName;
                    data.Num = dataItem.Num;
                    data.ProjectName = info.ProjectName;

                    data.RefenceClassList = new ObservableCollection<ClassModel>();

                    data.TrainCount = dataItem.TrainCount;
                    data.TrainTimeString = dataItem.TrainTimeString;
                    // TrainNetwork may be absent; the size string is then empty rather than null.
                    data.TrainNetSizeString = dataItem.TrainNetwork != null ? dataItem.TrainNetwork.TrainNetSizeString : "";

                    data.TrainAugmentation = new AugDataModel();
                    // The plain on/off flags copy over one-to-one, with LRflip becoming
                    // HorizontalFlip and UDflip becoming VerticalFlip.
                    data.TrainAugmentation.HorizontalFlip = dataItem.Augmentation.LRflip;
                    data.TrainAugmentation.VerticalFlip = dataItem.Augmentation.UDflip;
                    data.TrainAugmentation.Rotation90 = dataItem.Augmentation.Rot90;
                    data.TrainAugmentation.ZoomIn = dataItem.Augmentation.ZoomIn;
                    data.TrainAugmentation.ColorWise = dataItem.Augmentation.Colorwise;
                    data.TrainAugmentation.Gradation = dataItem.Augmentation.Gradation;
                    data.TrainAugmentation.Distortion = dataItem.Augmentation.Distortion;
                    data.TrainAugmentation.Rotation = dataItem.Augmentation.Rotation;
                    data.TrainAugmentation.Occlusion = dataItem.Augmentation.Occlusion;

                    data.TrainAugmentation.Blur = dataItem.Augmentation.Blur;
                    // For the five augmentations that have strength levels, a level object is
                    // created only when the augmentation is enabled. Its values are copied only
                    // when the old file stored a level; otherwise it keeps
                    // AugmentationLevelModel's defaults. The old CurrentMin/CurrentMax become the
                    // range bounds.
                    if (data.TrainAugmentation.Blur)
                    {
                        data.TrainAugmentation.BlurLevel = new AugmentationLevelModel();
                        var blurLevel = dataItem.Augmentation.BlurAugLevel;
                        if (blurLevel != null)
                        {
                            data.TrainAugmentation.BlurLevel.LevelValue = blurLevel.LevelValue;
                            data.TrainAugmentation.BlurLevel.RangeMaxValue = blurLevel.CurrentMaxValue;
                            data.TrainAugmentation.BlurLevel.RangeMinValue = blurLevel.CurrentMinValue;
                        }
                    }

                    data.TrainAugmentation.Sharpen = dataItem.Augmentation.Sharpen;
                    if (data.TrainAugmentation.Sharpen)
                    {
                        data.TrainAugmentation.SharpenLevel = new AugmentationLevelModel();
                        var sharpenLevel = dataItem.Augmentation.SharpenAugLevel;
                        if (sharpenLevel != null)
                        {
                            data.TrainAugmentation.SharpenLevel.LevelValue = sharpenLevel.LevelValue;
                            data.TrainAugmentation.SharpenLevel.RangeMaxValue = sharpenLevel.CurrentMaxValue;
                            data.TrainAugmentation.SharpenLevel.RangeMinValue = sharpenLevel.CurrentMinValue;
                        }
                    }

                    data.TrainAugmentation.Contrast = dataItem.Augmentation.Contrast;
                    if (data.TrainAugmentation.Contrast)
                    {
                        data.TrainAugmentation.ContrastLevel = new AugmentationLevelModel();
                        var contrastLevel = dataItem.Augmentation.ContrastAugLevel;
                        if (contrastLevel != null)
                        {
                            data.TrainAugmentation.ContrastLevel.LevelValue = contrastLevel.LevelValue;
                            data.TrainAugmentation.ContrastLevel.RangeMaxValue = contrastLevel.CurrentMaxValue;
                            data.TrainAugmentation.ContrastLevel.RangeMinValue = contrastLevel.CurrentMinValue;
                        }
                    }

                    data.TrainAugmentation.Brightness = dataItem.Augmentation.Brightness;
                    if (data.TrainAugmentation.Brightness)
                    {
                        data.TrainAugmentation.BrightnessLevel = new AugmentationLevelModel();
                        var brightnessLevel = dataItem.Augmentation.BrightnessAugLevel;
                        if (brightnessLevel != null)
                        {
                            data.TrainAugmentation.BrightnessLevel.LevelValue = brightnessLevel.LevelValue;
                            data.TrainAugmentation.BrightnessLevel.RangeMaxValue = brightnessLevel.CurrentMaxValue;
                            data.TrainAugmentation.BrightnessLevel.RangeMinValue = brightnessLevel.CurrentMinValue;
                        }
                    }

                    data.TrainAugmentation.Noise = dataItem.Augmentation.Noise;
                    if (data.TrainAugmentation.Noise)
                    {
                        data.TrainAugmentation.NoiseLevel = new AugmentationLevelModel();
                        var noiseLevel = dataItem.Augmentation.NoiseAugLevel;
                        if (noiseLevel != null)
                        {
                            // Noise stores its strength as NoiseIntensity rather than LevelValue,
                            // so that field is used here.
                            data.TrainAugmentation.NoiseLevel.LevelValue = noiseLevel.NoiseIntensity;
                            data.TrainAugmentation.NoiseLevel.RangeMaxValue = noiseLevel.CurrentMaxValue;
                            data.TrainAugmentation.NoiseLevel.RangeMinValue = noiseLevel.CurrentMinValue;
                        }
                    }

                    foreach (var classItem in dataItem.ClassList)
                    {
                        ClassModel refClassData = new ClassModel();
                        // The position of classItem in the model's class list, found by IndexOf,
                        // is used for three lists at once: TestParameterOfTest, which must have at
                        // least that many entries, and the project ClassList. Because IndexOf
                        // returns the first match, a repeated entry resolves to the first
                        // occurrence's position.
                        var testParamItem = dataItem.TestParameterOfTest[dataItem.ClassList.IndexOf(classItem)];

                        // ClassType and the filter operator are cast by numeric value, so the old
                        // and new enums must keep matching numbers.
                        refClassData.ClassType = (DalmeDor.Model.ProjectData.ClassType)testParamItem.ClassType;
                        // A reference class is linked to a project class by GUID only when a
                        // project class exists at the same position; otherwise PrimaryKey keeps
                        // whatever a new ClassModel holds.
                        if (viewModel.ClassInfo.ClassList.Count > dataItem.ClassList.IndexOf(classItem))
                        {
                            refClassData.PrimaryKey = viewModel.ClassInfo.ClassList[dataItem.ClassList.IndexOf(classItem)].PrimaryKey;
                        }

                        refClassData.Name = testParamItem.ClassName;
                        refClassData.Color = testParamItem.Color;
                        refClassData.EvalWizardFilterOperator = (DalmeDor.EvaluateFilterOperatorTypes)testParamItem.OperatorType;
                        refClassData.EvalWizardMinHeight = testParamItem.MinHeight;
                        refClassData.EvalWizardMinWidth = testParamItem.MinWidth;
                        // The old MinScore feeds both the evaluation wizard's probability and the
                        // class's MinScore.
                        refClassData.EvalWizardProbability = testParamItem.MinScore;
                        refClassData.EvalWizardUncertainty = testParamItem.Uncertainty;
                        refClassData.MinScore = testParamItem.MinScore;
                        refClassData.Num = testParamItem.Num;
                        refClassData.TrainWizardClassWeight = testParamItem.Weight;
                        data.RefenceClassList.Add(refClassData);
                    }


                    // The test confusion matrix starts empty. The parameter class below is chosen
                    // by project type and, for Classification and Segmentation, by input type; any
                    // combination without a case leaves TrainParameter unset.
                    data.ConfusionMatrixTest = new ConfusionMatrixModel();
                    switch (info.ProjectType)
                    {
                        case DalmeDor.Model.ProjectData.ProjectType.Classification:
                            switch (info.InputType)
                            {
                                case ImageInputType.Single:
                                    DalmeDor.Model.Train.ClassficationParamModel cParamData = new DalmeDor.Model.Train.ClassficationParamModel();
                                    // Network capacity is stored as an index in the old file and
                                    // is cast straight to ModelCapacityTypes, so the two orderings
                                    // must match.
                                    cParamData.ModelCapacity = (ModelCapacityTypes)dataItem.TrainParameter.SelectedNetworkCapacityIndex;
                                    cParamData.Patience = dataItem.TrainParameter.Patience;
                                    cParamData.ValidSetRatio = dataItem.TrainParameter.ValidationRatio;
                                    cParamData.ModelSelection = dataItem.TrainParameter.ModelSelectionCount;
                                    cParamData.MinEpochs = dataItem.TrainParameter.MinEpoch;
                                    cParamData.Epochs = dataItem.TrainParameter.Epoch;
                                    // Of the three classification variants, only the single-input
                                    // one copies the learning method.
                                    cParamData.LearningMethod = (DalmeDor.LearningMethods)dataItem.TrainParameter.LearningType;
                                    data.TrainParameter = cParamData;
                                    break;
                                case ImageInputType.Comparison:
                                    DalmeDor.Model.Train.ClassficationICParamModel cICParamData = new DalmeDor.Model.Train.ClassficationICParamModel();
                                    cICParamData.ModelCapacity = (ModelCapacityTypes)dataItem.TrainParameter.SelectedNetworkCapacityIndex;
                                    cICParamData.Patience = dataItem.TrainParameter.Patience;
                                    cICParamData.ValidSetRatio = dataItem.TrainParameter.ValidationRatio;
                                    cICParamData.ModelSelection = dataItem.TrainParameter.ModelSelectionCount;
                                    cICParamData.MinEpochs = dataItem.TrainParameter.MinEpoch;
                                    cICParamData.Epochs = dataItem.TrainParameter.Epoch;
                                    data.TrainParameter = cICParamData;
                                    break;
                                case ImageInputType.Multi:
                                    ClassficationMultiParamModel cMultiParamData = new ClassficationMultiParamModel();
                                    cMultiParamData.ModelCapacity = (ModelCapacityTypes)dataItem.TrainParameter.SelectedNetworkCapacityIndex;
                                    cMultiParamData.Patience = dataItem.TrainParameter.Patience;
                                    cMultiParamData.ValidSetRatio = dataItem.TrainParameter.ValidationRatio;
                                    cMultiParamData.ModelSelection = dataItem.TrainParameter.ModelSelectionCount;
                                    cMultiParamData.MinEpochs = dataItem.TrainParameter.MinEpoch;
                                    cMultiParamData.Epochs = dataItem.TrainParameter.Epoch;
                                    data.TrainParameter = cMultiParamData;
                                    break;
                            }

                            break;
                        case DalmeDor.Model.ProjectData.ProjectType.Detection:
                            DalmeDor.Model.Train.DetectionParamModel dParamData = new DalmeDor.Model.Train.DetectionParamModel();
                            dParamData.Anchors = new ObservableCollection<AnchorBoxSizeModel>();

                            // Anchor boxes are copied in order as width/height pairs; AnchorList
                            // must be non-null for ForEach.
                            dataItem.TrainParameter.AnchorList.ForEach(
                                item =>
                                {
                                    var anchor = new AnchorBoxSizeModel(item.Width, item.Height);
                                    dParamData.Anchors.Add(anchor);
                                });

                            dParamData.Epochs = dataItem.TrainParameter.Epoch;
                            dParamData.MinEpochs = dataItem.TrainParameter.MinEpoch;
                            dParamData.ModelCapacity = (ModelCapacityTypes)dataItem.TrainParameter.SelectedNetworkCapacityIndex;
                            dParamData.ModelSelection = dataItem.TrainParameter.ModelSelectionCount;
                            dParamData.Patience = dataItem.TrainParameter.Patience;
                            dParamData.ValidSetRatio = dataItem.TrainParameter.ValidationRatio;
                            dParamData.ModelType = (DalmeDor.DetectionModelTypes)dataItem.TrainParameter.ModelType;

                            data.TrainParameter = dParamData;
                            break;
                        case DalmeDor.Model.ProjectData.ProjectType.OneClassLearning:
                            // OneClassLearning models use the segmentation-style OCL parameters,
                            // so patch size index and stride are carried over as well.
                            SegmentationOclParamModel oclParamData = new SegmentationOclParamModel();

                            oclParamData.Epochs = dataItem.TrainParameter.Epoch;
                            oclParamData.MinEpochs = dataItem.TrainParameter.MinEpoch;
                            oclParamData.ModelCapacity = (ModelCapacityTypes)dataItem.TrainParameter.SelectedNetworkCapacityIndex;
                            oclParamData.ModelSelection = dataItem.TrainParameter.ModelSelectionCount;
                            oclParamData.PatchSizeIndex = dataItem.TrainParameter.SelectedPatchSizeIndex;
                            oclParamData.Patience = dataItem.TrainParameter.Patience;
                            oclParamData.Stride = dataItem.TrainParameter.Stride;
                            oclParamData.ValidSetRatio = dataItem.TrainParameter.ValidationRatio;

                            data.TrainParameter = oclParamData;
                            break;
                        case DalmeDor.Model.ProjectData.ProjectType.Segmentation:
                            switch (info.InputType)
                            {
                                case ImageInputType.Single:
                                    SegmentationParamModel paramData = new SegmentationParamModel();
                                    // Only Sensitive and Contextual are mapped; any other old
                                    // model type leaves ModelType at its default.
                                    switch (dataItem.TrainParameter.ModelType)
                                    {
                                        case PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters.ModelType.Sensitive:
                                            paramData.ModelType = SegmentationModelTypes.Sensitive;
                                            break;
                                        case PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters.ModelType.Contextual:
                                            paramData.ModelType = SegmentationModelTypes.Contextual;
                                            break;
                                    }
                                    paramData.PatchSizeIndex = dataItem.TrainParameter.SelectedPatchSizeIndex;
                                    // PatchSize is looked up in the new model's own PatchSizeList
                                    // using the old index, which must therefore be a valid
                                    // position in that list.
                                    paramData.PatchSize = paramData.PatchSizeList[dataItem.TrainParameter.SelectedPatchSizeIndex];
                                    paramData.Patience = dataItem.TrainParameter.Patience;
                                    paramData.Stride = dataItem.TrainParameter.Stride;
                                    paramData.ValidSetRatio = dataItem.TrainParameter.ValidationRatio;
                                    paramData.Epochs = dataItem.TrainParameter.Epoch;
                                    paramData.MinEpochs = dataItem.TrainParameter.MinEpoch;
                                    paramData.ModelCapacity = (ModelCapacityTypes)dataItem.TrainParameter.SelectedNetworkCapacityIndex;
                                    paramData.ModelSelection = dataItem.TrainParameter.ModelSelectionCount;

                                    data.TrainParameter = paramData;
                                    break;
                                case ImageInputType.Comparison:
                                    SegmentationICParamModel icParamData = new SegmentationICParamModel();
                                    switch (dataItem.TrainParameter.ModelType)
                                    {
                                        case PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters.ModelType.Sensitive:
                                            icParamData.ModelType = SegmentationModelTypes.Sensitive;
                                            break;
                                        case PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters.ModelType.Contextual:
                                            icParamData.ModelType = SegmentationModelTypes.Contextual;
                                            break;
                                    }
                                    icParamData.PatchSizeIndex = dataItem.TrainParameter.SelectedPatchSizeIndex;
                                    icParamData.PatchSize = icParamData.PatchSizeList[dataItem.TrainParameter.SelectedPatchSizeIndex];
                                    icParamData.Patience = dataItem.TrainParameter.Patience;
                                    icParamData.Stride = dataItem.TrainParameter.Stride;
                                    icParamData.ValidSetRatio = dataItem.TrainParameter.ValidationRatio;
                                    icParamData.Epochs = dataItem.TrainParameter.Epoch;
                                    icParamData.MinEpochs = dataItem.TrainParameter.MinEpoch;
                                    icParamData.ModelCapacity = (ModelCapacityTypes)dataItem.TrainParameter.SelectedNetworkCapacityIndex;
                                    icParamData.ModelSelection = dataItem.TrainParameter.ModelSelectionCount;
                                    data.TrainParameter = icParamData;
                                    break;
                                case ImageInputType.Multi:
                                    SegmentationMultiParamModel multiParamData = new SegmentationMultiParamModel();
                                    switch (dataItem.TrainParameter.ModelType)
                                    {
                                        case PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters.ModelType.Sensitive:
                                            multiParamData.ModelType = SegmentationModelTypes.Sensitive;
                                            break;
                                        case PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters.ModelType.Contextual:
                                            multiParamData.ModelType = SegmentationModelTypes.Contextual;
                                            break;
                                    }
                                    multiParamData.PatchSizeIndex = dataItem.TrainParameter.SelectedPatchSizeIndex;
                                    multiParamData.PatchSize = multiParamData.PatchSizeList[dataItem.TrainParameter.SelectedPatchSizeIndex];
                                    multiParamData.Patience = dataItem.TrainParameter.Patience;
                                    multiParamData.Stride = dataItem.TrainParameter.Stride;
                                    multiParamData.ValidSetRatio = dataItem.TrainParameter.ValidationRatio;
                                    multiParamData.Epochs = dataItem.TrainParameter.Epoch;
                                    multiParamData.MinEpochs = dataItem.TrainParameter.MinEpoch;
                                    multiParamData.ModelCapacity = (ModelCapacityTypes)dataItem.TrainParameter.SelectedNetworkCapacityIndex;
                                    multiParamData.ModelSelection = dataItem.TrainParameter.ModelSelectionCount;
                                    data.TrainParameter = multiParamData;
                                    break;
                            }

                            break;
                    }
                    data.IsEvaluated = null; viewModel.ModelList.Add(data);
                }

                // Migration gets the old folder as its source and newPath as its target, together
                // with every converted object, an empty TagInfoModel and four null arguments. Any
                // non-OK result hides the progress indicator and stops without a message.
                var migrationResult = _manager.Migration(oldProjectData.ProjectFolder, newPath, info, viewModel.ImageList, viewModel.ClassInfo, new TagInfoModel(), viewModel.ModelList, null, null, null, null);
                if(migrationResult.Error != DalmeDor.Platform.Error.ErrorBox.Result.OK)
                {
                    Application.Current.Dispatcher.Invoke(() => HideProgressAsync());
                    return;
                }
                bool isAbort = false;

                var invalidCheckerMig = new ProjectIntegrityService(viewModel.ProjectInfo, viewModel.ImageList, viewModel.ModelList);
                // The integrity check runs on the converted objects before anything is opened or
                // saved.
                var invalidResultMig = invalidCheckerMig.CheckUp();

                if (!invalidResultMig.IsValid)
                {
                    // InvokeAsync is awaited so the dialog runs on the UI thread. Its boolean is
                    // the abort decision: true ends the method before the project is opened or
                    // saved.
                    isAbort = await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        return DialogHelper.Instance.ShowInvalidProblemDialog(info.ProjectType, info.InputType, invalidResultMig);
                    });
                }

                if (isAbort)
                {
                    return;
                }

                // The cap is checked again here because ProjectList may have changed while the
                // earlier dialogs were open, and this is the point where the project would be
                // added.
                if (newOpen == true && ProjectList.Count >= 5)
                {
                    Application.Current.Dispatcher.Invoke(() => { DialogHelper.Instance.ShowWarning(548); });
                    return;
                }

                if (newOpen == true)
                {
                    // On the UI thread the project is opened first and then saved.
                    Application.Current.Dispatcher.Invoke(() => { OpenProject(viewModel); viewModel.Save(); });
                    try
                    {
                        // The history store gets an update when it already knows this project,
                        // otherwise an insert. Any exception is only logged, because the project
                        // is already open at this point.
                        if (PelvoNia.DataBase.HistoryService.Instance.CheckData(viewModel.ProjectInfo))
                            PelvoNia.DataBase.HistoryService.Instance.UpdateData(viewModel.ProjectInfo);
                        else
                            PelvoNia.DataBase.HistoryService.Instance.InsertProjectData(viewModel.ProjectInfo);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error($"Failed to update history: message={ex.Message}");
                    }
                    return;
                }

                // When the user did not choose to open it, the converted project is only saved and
                // not added to the list.
                Application.Current.Dispatcher.Invoke(() => { SaveProject(viewModel); });

                return;
            }

            LongPathUri longTarget = new LongPathUri(target, LongPathUri.Type.File);
            // For current-format files, LoadProjectInfo returns the project info together with a
            // dialog code; a null info means the load failed and the code names the warning to
            // show.
            var result_ = _manager.LoadProjectInfo(longTarget);
            ProjectInfoModel projectInfo = result_.Item1;

            var errorDialogCode = result_.Item2;

            if (projectInfo == null)
            {
                Application.Current.Dispatcher.Invoke(() => DialogHelper.Instance.ShowWarning(errorDialogCode));

                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                ShowProgressAsync("Loading project...");
            });


            // The data is loaded from the directory that holds the file, using the type and input
            // type from the info just read.
            var projectData = _manager.LoadProjectData(longTarget.FullDirectory, target, projectInfo.ProjectType, projectInfo.InputType);

            if (projectData.Error)
            {
                // On a data error the progress indicator is hidden before the warning with the
                // loader's code appears.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Logger.Error("Project load data error type:" + projectData.ErrorDialogCode);
                    HideProgressAsync();
                    DialogHelper.Instance.ShowWarning(projectData.ErrorDialogCode);
                });

                return;
            }
            Logger.Info("Project data has been loaded successfuly.");
            
            //평가 결과 맵 파일 경로를 현재 프로젝트 위치로 갱신
            foreach (var item in projectData.TrainModelList)
            {
                // Stored evaluation map paths are rewritten under the current project location by
                // keeping only their file name. Example: ProjectPath "C:\Projects", name "Cells",
                // model GUID g and an old path ending in "prob_01.png" give
                // "C:\Projects\Cells\Model\g\prob_01.png". Probability, uncertainty and
                // visual-debug maps are each handled only when present.
                if (item.EvaluateData != null)
                {
                    foreach (var ed in item.EvaluateData)
                    {
                        var guid = item.Guid;
                        if (ed.ProbabilityMapData != null)
                        {
                            ed.ProbabilityMapData.MapPath = projectInfo.ProjectPath + "\\" + projectInfo.ProjectName + "\\Model\\" + guid + "\\" + System.IO.Path.GetFileName(ed.ProbabilityMapData.MapPath);
                        }

                        if (ed.UncertaintyMapData != null)
                        {
                            ed.UncertaintyMapData.MapPath = projectInfo.ProjectPath + "\\" + projectInfo.ProjectName + "\\Model\\" + guid + "\\" + System.IO.Path.GetFileName(ed.UncertaintyMapData.MapPath);
                        }

                        if (ed.VisualDebugData != null)
                        {
                            ed.VisualDebugData.MapPath = projectInfo.ProjectPath + "\\" + projectInfo.ProjectName + "\\Model\\" + guid + "\\" + System.IO.Path.GetFileName(ed.VisualDebugData.MapPath);
                        }
                    }
                }
            }

            Logger.Info("Checking data integrity of this project...");
            bool isAbort1 = false;
            // The same integrity service used after migration checks the loaded info, images and
            // train models.
            var invalidChecker = new ProjectIntegrityService(projectInfo, projectData.ImageModels, projectData.TrainModelList);
            var invalidResult = invalidChecker.CheckUp();

            if (!invalidResult.IsValid)
            {
                Logger.Info("Data integrity check failed.");

                isAbort1 = await Application.Current.Dispatcher.InvokeAsync(() =>
                {                    
                    // Progress is hidden first so the problem dialog is not covered. Every case of
                    // the switch, and the fallback after it, calls the same dialog with the same
                    // arguments, so the answer does not depend on the project type.
                    HideProgressAsync();                    
                    
                    switch(projectInfo.ProjectType.ToString())
                    {
                        case "Classfication":
                            return DialogHelper.Instance.ShowInvalidProblemDialog(projectInfo.ProjectType,projectInfo.InputType,invalidResult);
                        case "Detection":
                            return DialogHelper.Instance.ShowInvalidProblemDialog(projectInfo.ProjectType, projectInfo.InputType, invalidResult);
                        case "Localization":
                            return DialogHelper.Instance.ShowInvalidProblemDialog(projectInfo.ProjectType, projectInfo.InputType, invalidResult);
                        case "Regression":
                            return DialogHelper.Instance.ShowInvalidProblemDialog(projectInfo.ProjectType, projectInfo.InputType, invalidResult);
                        case "Segmentation":
                            return DialogHelper.Instance.ShowInvalidProblemDialog(projectInfo.ProjectType, projectInfo.InputType, invalidResult);

                    }
                    return DialogHelper.Instance.ShowInvalidProblemDialog(projectInfo.ProjectType, projectInfo.InputType, invalidResult);
                });
            }
            else
            {
                Logger.Info("Checking data integrity of this project...Done.");
            }

            // If the user aborts, the progress indicator is already hidden and nothing has been
            // opened.
            if (isAbort1)
            {
                Logger.Info("[UX] User canceled data integrity dialog.");

                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                // The progress indicator is removed before the loaded data is mapped into a view
                // model and opened.
                KillProgress();

                Logger.Info("Loading project from project view model.");
                var viewModel = MappingProejctViewModel(projectData, projectInfo);

                OpenProject(viewModel);
                viewModel.projectDir = longTarget.FullDirectory;
                // ProjectPath is taken from where the file actually is: the directory minus "\"
                // plus the project name. For "C:\Projects\Cells" (17 characters) and the name
                // "Cells", 17 − 5 − 1 = 11 characters remain, giving "C:\Projects". This assumes
                // the folder is named after the project, and it runs after OpenProject.
                viewModel.ProjectInfo.ProjectPath = longTarget.FullDirectory.Substring(0, longTarget.FullDirectory.Length - projectInfo.ProjectName.Length - 1);
                viewModel.ProjectInfo.LongProjectPath = new LongPathUri(longTarget.FullDirectory.Substring(0, longTarget.FullDirectory.Length - projectInfo.ProjectName.Length - 1), LongPathUri.Type.Directory);
                foreach (var item in viewModel.ImageList)
                {
                    // The area of each image's user labels is worked out once the project is open,
                    // one image at a time.
                    DrawingHelper.Instance.DetermineUserLabelArea(item.UserLabels.ToList());
                }
            });
        }
    }
}
