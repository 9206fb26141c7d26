/*
 * Manages a project's folder tree on disk. It creates the project root with a fixed set of
 * subfolders, a JSON .sua descriptor and a memo file. It reads the descriptor back and rewrites it
 * when the folder has been moved or renamed, and it loads the Data folder's JSON files into a
 * ProjectData bundle. Save, Copy and SaveAs all write through CommonSave; Copy and SaveAs first
 * build a fresh descriptor, create and fill the target tree, rebase image and map paths, and prune
 * unreferenced image files. Most failures come back as ErrorBox values or dialog codes, but a few
 * readers catch exceptions and return null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using TalmeVo.Localization;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using DalmeDor.Platform.Error;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;
using PelvoNia.ProjectService.ProjectLoader;
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ImageModel = DalmeDor.Model.ProjectData.ImageModel;
using TrainModel = DalmeDor.Model.OldData.TrainModels.TrainModel;

namespace PelvoNia.ProjectService
{
    /// <summary>
    /// Holds no project state of its own beyond the subfolder list. Every method receives the
    /// model, lists and paths it works on as arguments, so one instance can serve any number of
    /// projects.
    /// </summary>
    public class ProjectManager
    {
        /// <summary>
        /// Subfolder names created under every new project root and under migration targets. SaveAs
        /// also copies each one from the source project, so adding a name here changes creation,
        /// migration and SaveAs together.
        /// </summary>
        private List<string> _paths;

        public ProjectManager()
        {
            // Image and Data are the folders the rest of this class relies on. LoadProjectImages
            // fails with dialog code 2051 when Image is missing, and CommonSave writes every data
            // file into Data.
            _paths = new List<string>() { "Model", "Image", "Temp", "Train", "Test", "Data" };
        }

        public bool IsEnabledSave { get; set; }

        /// <summary>
        /// Result bundle of LoadProjectData, with one property per kind of Data-folder file. Each
        /// property except BaseTrainParamModel starts as an empty instance, so a file that is
        /// absent leaves a usable default rather than null. Error and ErrorDialogCode report
        /// failure in place of an exception.
        /// </summary>
        public class ProjectData
        {
            public List<ImageModel> ImageModels { get; set; } = new List<ImageModel>();

            public ClassInfoModel ClassModel { get; set; } = new ClassInfoModel();

            public ObservableCollection<TrainDataModel> TrainModelList { get; set; } = new ObservableCollection<TrainDataModel>();

            /// <summary>
            /// LoadProjectData never fills this list; LoadOtherTrainModelList returns a list of the
            /// same shape separately.
            /// </summary>
            public IList<string> OtherTrainModelList { get; set; } = new List<string>();

            public List<TrainModel> VisualLabelerData { get; set; } = new List<TrainModel>();

            public List<TrainModel> FeatureVisualizerData { get; set; } = new List<TrainModel>();

            public AugDataModel AugDataModel { get; set; } = new AugDataModel();

            /// <summary>
            /// Stays null unless a paramSettingInfo file exists and LoadProjectParamSettingData
            /// recognises the project and input type pair.
            /// </summary>
            public BaseTrainParamModel BaseTrainParamModel { get; set; }

            public TagInfoModel TagInfoModel { get; set; } = new TagInfoModel();

            public bool Error { get; set; }

            public int ErrorDialogCode { get; set; }

            /// <summary>
            /// Internal, so code outside this assembly gets instances only from LoadProjectData or
            /// CreateFailureData.
            /// </summary>
            internal ProjectData()
            {
            }

            /// <summary>
            /// Builds a brand-new bundle with Error set and the given code, so any data a partial
            /// load had gathered is dropped. Its collections are the empty defaults.
            /// </summary>
            internal static ProjectData CreateFailureData(int errorDialogCode)
            {
                ProjectData projectData = new ProjectData();
                projectData.Error = true;
                projectData.ErrorDialogCode = errorDialogCode;

                return projectData;
            }
        }

        //프로젝트 폴더를 생성
        private ErrorBox CreateProjectDirectory(ProjectInfoModel model)
        {
            // The root comes from model.LongProjectPath, so callers must set it first. ProjectName
            // is used only to name the descriptor file.
            LongPathUri projectRootDirectory = new LongPathUri(model.LongProjectPath.FullDirectory, LongPathUri.Type.Directory);
            Logger.Debug("Checking project directory: path=" + projectRootDirectory.FullDirectory);
            // An existing folder is refused with dialog code 241 instead of being merged into, so
            // creating a project can never overwrite another project's files.
            if(projectRootDirectory.Exists() == true)
            {
                Logger.Error("The Project directory already exists, abort: path=" + projectRootDirectory.FullDirectory);
                return ErrorBox.Create(ErrorBox.Result.ERROR, 241);
            }
            // Creates the root and any missing parents before the subfolders. A failure here is
            // returned unchanged.
            ErrorBox errorBox = projectRootDirectory.CreateDirectoryRecursively();
            if(errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to create project directory, abort: path=" + projectRootDirectory.FullDirectory);
                return errorBox;
            }

            // Each name is applied with SetRelativeDirectory on the same LongPathUri. The loop
            // stops at the first subfolder that cannot be created and leaves the earlier ones in
            // place.
            foreach (string path in _paths)
            {
                projectRootDirectory.SetRelativeDirectory(path);
                errorBox = projectRootDirectory.CreateDirectoryRecursively();
                if(errorBox.Error != ErrorBox.Result.OK)
                {
                    Logger.Error("Failed to create project directory, abort: path=" + projectRootDirectory.FullDirectory);
                    return errorBox;
                }
            }

            // The descriptor is the whole ProjectInfoModel serialised with default Newtonsoft
            // settings, and LoadProjectInfo reads it back later. A write failure is passed to the
            // callback, which replaces errorBox; otherwise errorBox keeps the OK result from the
            // last directory creation.
            LongPathUri.WriteUTF8TextFile(projectRootDirectory.BaseDirectory + "\\" + model.ProjectName + ".sua", FileMode.Create, file =>
            {
                new JsonSerializer().Serialize(file, model);
            }, _errorBox => errorBox = _errorBox);

            // The memo text is written raw here, while CommonSave later writes the same file as a
            // JSON-encoded string. The file can therefore hold either form depending on which path
            // wrote it last.
            LongPathUri.WriteUTF8TextFile(model.LongProjectPath.FullDirectory + "\\Project_Memo.txt", FileMode.Create, file =>
              {
                  file.Write(model.ProjectMemo);
              }, _errorBox => errorBox = _errorBox);

            // Returns whatever errorBox holds after both writes: a callback-reported error, or the
            // OK result left by directory creation.
            return errorBox;
        }

        //프로젝트 폴더를 초기화
        public ErrorBox Init(ProjectInfoModel model)
        {
            // Thin logging wrapper. The ErrorBox from CreateProjectDirectory is returned as is,
            // whether it reports success or failure.
            Logger.Info("Initializing Project directory...");
            ErrorBox result = CreateProjectDirectory(model);
            if (result.Error != ErrorBox.Result.OK)
            {
                Logger.Warn("Initializing Project directory was not successful");
            }
            else
            {
                Logger.Info("Initializing Project directory was successful");
            }
            return result;
        }

        //프로젝트 정보 로드
        public Tuple<ProjectInfoModel, int> LoadProjectInfo(LongPathUri longPathUri)
        {
            // On success it returns the parsed model with code 0. On any failure Item1 is null and
            // Item2 is a dialog code: 2100 for a wrong extension, or the code of the failing
            // ErrorBox for path, read or rewrite errors.
            Logger.Debug("Loading project info from path=" + longPathUri.FullPath);
            // sua 파일인지 검사
            if (longPathUri.Extension != ".sua")
            {
                Logger.Error("Invalid project extension found: extension="+ longPathUri.Extension);
                return new Tuple<ProjectInfoModel, int>(null, 2100);
            }

            // 최대 길이 검사
            ErrorBox errorBox = longPathUri.ValidatePath();
            // The path rule is checked before any read, so an over-long path fails with
            // ValidatePath's own dialog code.
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Could not load project due to the path rule: path=" + longPathUri.FullPath);
                return new Tuple<ProjectInfoModel, int>(null, errorBox.DialogCode);
            }

            // This default instance is replaced inside the read callback. If the read reports an
            // error, the check below returns before the default is used.
            ProjectInfoModel result = new ProjectInfoModel();

            // 데이터 로드 시도
            longPathUri.ReadTextFile(file =>
            {
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    // The cast requires the file's top-level JSON value to be an object; an array
                    // or a scalar throws InvalidCastException inside the callback.
                    JObject jObject = (JObject)JToken.ReadFrom(reader);
                    result = jObject.ToObject<ProjectInfoModel>();
                }
            }, _erroBox => errorBox = _erroBox);
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to parse JSON data while loading project: path=" + longPathUri.FullPath);
                return new Tuple<ProjectInfoModel, int>(null, errorBox.DialogCode);
            }

            // The real name is taken from the folder that contains the .sua file, not from the
            // file's own name or from the stored ProjectName. For example, a descriptor inside a
            // folder named Renamed yields Renamed even if its JSON says Old.
            string realProjectName = Path.GetFileName(longPathUri.BaseDirectory);
            // Rebuilds the URI as parent folder, then the real name, then realName.sua. The path
            // now names the descriptor this program expects, Renamed\Renamed.sua, even when the
            // file that was opened was Old.sua.
            longPathUri.ExcludeLastDirectory();
            longPathUri.SetRelativeDirectory(realProjectName);
            longPathUri.SetFileName(realProjectName + ".sua");

            string savedProjectName = result.ProjectName;
            // Builds the location the descriptor claims for itself in the same shape, from its
            // stored ProjectPath and ProjectName, so the two paths can be compared directly.
            LongPathUri savedLongPathUri = new LongPathUri(result.ProjectPath, LongPathUri.Type.Directory);
            savedLongPathUri.SetRelativeDirectory(savedProjectName);
            savedLongPathUri.SetFileName(savedProjectName + ".sua");

            // Both the name and the directory must match. Moving the project to another parent
            // folder, or renaming only its folder, each count as a mismatch and trigger the
            // rewrite below.
            bool pathIsEqual = savedProjectName == realProjectName && savedLongPathUri.BaseDirectory == longPathUri.BaseDirectory;
            // ProjectName and LongProjectPath always take the real location, whether or not the
            // file is rewritten; ProjectPath keeps the value read from the file.
            result.ProjectName = realProjectName;
            result.LongProjectPath = longPathUri;

            // Sua 파일 경로와 저장된 경로가 다를 경우, Sua 파일을 신규경로에 저장
            if (!pathIsEqual)
            {
                Logger.Info("Saved project path is not equal with the real path, Starting migration: savedPath=" + savedLongPathUri.FullPath+", realPath=" + longPathUri.FullPath);

                // The corrected descriptor is written to the normalised realName\realName.sua path
                // with FileMode.Create, which overwrites any file already there.
                LongPathUri.WriteUTF8TextFile(longPathUri.FullPath, FileMode.Create, writer =>
                {
                    new JsonSerializer().Serialize(writer, result);

                    // This names the old descriptor left behind when only the folder was renamed,
                    // for example Renamed\Old.sua. It is deleted only after the new JSON has been
                    // serialised, and only when the two names differ, so a move that keeps the
                    // name never deletes the file just written.
                    string obsoleteProjectFile = Path.Combine(longPathUri.FullDirectory, savedProjectName + ".sua");
                    if (realProjectName != savedProjectName && File.Exists(obsoleteProjectFile))
                    {
                        Logger.Info("Removing obsolated project file: path=" + obsoleteProjectFile);
                        File.Delete(obsoleteProjectFile);
                    }

                }, _errorBox => errorBox = _errorBox);
            }
            // errorBox now holds either the OK result carried over from ValidatePath and the read,
            // or an error from the rewrite. A failed rewrite fails the whole load even though the
            // model was parsed successfully.
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Error were detected while creating a new JSON file: path=" + longPathUri.FullPath);
                return new Tuple<ProjectInfoModel, int>(null, errorBox.DialogCode);
            }

            Logger.Info("Project file has been loaded successfuly: payh=" + longPathUri.FullPath);
            return new Tuple<ProjectInfoModel, int>(result, 0);
        }

        /// <summary>
        /// fullProjectDirectory is the project root. target goes to LoadTrainModelList, which looks
        /// for a Data folder beside it, so it must be a file path directly inside the root, such as
        /// the .sua file. projectType and inputType only choose the parameter model class.
        /// </summary>
        public ProjectData LoadProjectData(string fullProjectDirectory, string target, ProjectType projectType, ImageInputType inputType)
        {
            ProjectData projectData = new ProjectData();

            LongPathUri dataDirectory = new LongPathUri(fullProjectDirectory, LongPathUri.Type.Directory);
            dataDirectory.SetRelativeDirectory("\\Data");
            Logger.Debug("Loading data file: path=" + dataDirectory.FullPath);
            // A missing Data folder fails the load with dialog code 2015 before any file is read.
            if(dataDirectory.Exists() == false)
            {
                Logger.Error("Directory not found: path=" + dataDirectory.FullPath);
                return ProjectData.CreateFailureData(2015);
            }

            ErrorBox errorBox = dataDirectory.ValidatePath();
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                return ProjectData.CreateFailureData(errorBox.DialogCode);
            }

            // ClassInfo : 55bytes
            int expectedModelPathLength = dataDirectory.FullDirectory.Length + 55; // Classinfo
            // 55 is the classInfo allowance from the comment above. A Data path of 204 characters
            // gives 259 and passes; 205 gives 260 and fails with code 2101, the limit the log
            // message calls the maximum path length.
            if (expectedModelPathLength >= 260)
            {
                Logger.Error("Could not load project, exceeded maximum path length: path=" + dataDirectory.FullDirectory + ", expectedModelPathLength=" + expectedModelPathLength);
                return ProjectData.CreateFailureData(2101);
            }

            // Each file in Data is dispatched on its name without extension, compared
            // case-sensitively. Files arrive in whatever order GetFileList yields them, and names
            // that match no branch are ignored. Two files sharing a base name, such as
            // classInfo.dat and classInfo.json, both load, and whichever comes later wins.
            dataDirectory.GetFileList(fullFilePath =>
            {
                string fileName = Path.GetFileNameWithoutExtension(fullFilePath);
                if (fileName == "classInfo")
                {
                    Logger.Info("Loading class data from: path=" + fullFilePath);
                    // This simply assigns the property, so a later file with the same base name
                    // replaces the earlier result.
                    projectData.ClassModel = SimpleJsonConverter<ClassInfoModel>.ObjectFromFile(fullFilePath);
                    Logger.Info("Loading class data...Done.");
                }
                else if (fileName == "tagInfo")
                {
                    Logger.Info("Loading tag data from: path=" + fullFilePath);
                    projectData.TagInfoModel = SimpleJsonConverter<TagInfoModel>.ObjectFromFile(fullFilePath);

                    Logger.Info("Loading tag data...Done.");
                }
                else if (fileName == "vl_trainlist")
                {
                    Logger.Info("Loading vl train data from: path=" + fullFilePath);
                    // The count logged after each of these loads is the size of the list just
                    // read, because the property is replaced, not appended to.
                    projectData.VisualLabelerData = LoadProjectVisualLabelerData(fullFilePath);
                    Logger.Info("Loading vl train data(" + projectData.VisualLabelerData.Count + ")...Done.");
                }
                else if (fileName == "fv_trainlist")
                {
                    Logger.Info("Loading fv train data from: path=" + fullFilePath);
                    projectData.FeatureVisualizerData = LoadProjectFeatureVisualizerData(fullFilePath);
                    Logger.Info("Loading fv train data(" + projectData.FeatureVisualizerData.Count + ")...Done.");
                }
                else if (fileName == "augSettingInfo")
                {
                    Logger.Info("Loading aug settings from: path=" + fullFilePath);
                    projectData.AugDataModel = SimpleJsonConverter<AugDataModel>.ObjectFromFile(fullFilePath);
                    Logger.Info("Loading aug settings...Done.");
                }
                else if (fileName == "paramSettingInfo")
                {
                    Logger.Info("Loading param settings from: path=" + fullFilePath);
                    // The project and input type are needed because the file's JSON does not
                    // record which parameter class it holds. An unsupported combination leaves the
                    // property null.
                    projectData.BaseTrainParamModel = LoadProjectParamSettingData(fullFilePath, projectType, inputType);
                    Logger.Info("Loading param settings...Done.");
                }
                else
                {
                    // Image chunks are named images_N, so the name must split on underscores into
                    // exactly two parts, with images first. images_3 matches; images_3_old gives
                    // three parts and is skipped, and so is a name with no underscore.
                    string[] imageDataInfo = fileName.Split('_');
                    if (imageDataInfo != null && imageDataInfo.Length == 2 && imageDataInfo[0] == "images")
                    {
                        Logger.Info("Loading image data from: path=" + fullFilePath);
                        // Each chunk is loaded on its own and appended. The combined list is
                        // sorted only within each chunk, so the overall order follows the file
                        // enumeration order.
                        Tuple<List<ImageModel>, int> imageDataResult = LoadProjectImages(fullProjectDirectory, fullFilePath);
                        if (imageDataResult.Item1 == null)
                        {
                            projectData.Error = true;
                            projectData.ErrorDialogCode = imageDataResult.Item2;
                            // BREAK stops enumeration at the first chunk that fails. The error
                            // fields set just above are turned into a failure result after the
                            // loop.
                            return LongPathUri.ForEachReturn.BREAK;
                        }
                        projectData.ImageModels.AddRange(imageDataResult.Item1);
                        Logger.Info("Loading image data(" + projectData.ImageModels.Count + ")...Done.");
                    }
                }

                return LongPathUri.ForEachReturn.CONTINUE;
            }, _errorBox =>
            {
                projectData.Error = true;
                projectData.ErrorDialogCode = _errorBox.DialogCode;
            });
            // Any failure discards everything loaded so far and returns a fresh failure bundle
            // that carries only the dialog code.
            if (projectData.Error == true)
            {
                Logger.Error("Failed to load project data: errorCode=" + projectData.ErrorDialogCode);
                return ProjectData.CreateFailureData(projectData.ErrorDialogCode);
            }

            Logger.Info("Loading train model data from: path=" + target);
            // LoadTrainModelList returns null when reading or parsing throws, or when the file
            // holds JSON null. That case is replaced with an empty collection, so a broken model
            // list does not fail the project load.
            projectData.TrainModelList = LoadTrainModelList(target);
            if (projectData.TrainModelList == null)
            {
                projectData.TrainModelList = new ObservableCollection<TrainDataModel>();
            }
            Logger.Info("Loading train model data(" + projectData.TrainModelList.Count + ")...Done.");

            // Entries with no net size string get a single dash, so after loading every entry that
            // reaches this loop has a non-empty value.
            foreach (TrainDataModel trainModel in projectData.TrainModelList)
            {
                if (string.IsNullOrEmpty(trainModel.TrainNetSizeString))
                {
                    trainModel.TrainNetSizeString = "-";
                }
            }

            return projectData;
        }
        
        //학습파일 리스트를 Project로부터 불러오기
        public ObservableCollection<TrainDataModel> LoadTrainModelList(string projectFilePath)
        {
            // Looks in the Data folder for the first file whose name without extension is exactly
            // ModelDataList, compared case-sensitively. If no such file exists it returns an empty
            // collection; if any exception occurs, it is logged and the method returns null.
            try
            {
                // Path.GetDirectoryName takes the folder that holds projectFilePath, so the
                // argument must be a file inside the project root, not the root itself.
                var direcotry = new DirectoryInfo(Path.GetDirectoryName(projectFilePath) + "\\Data");
                var file = direcotry.GetFiles()
                    .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f.FullName), "ModelDataList"));
                
                if (file == null)
                    return new ObservableCollection<TrainDataModel>();
                using (var fs = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
                {
                    using (var sw = new StreamReader(fs))
                    {
                        // Type names stored in the JSON are honoured, so entries can come back as
                        // subclasses of TrainDataModel. ProjectTypeBinder limits which types those
                        // names may resolve to; a disallowed type throws into the catch below, and
                        // the method returns null.
                        var serializer = new JsonSerializer() { TypeNameHandling = TypeNameHandling.Objects, SerializationBinder = new ProjectTypeBinder() };

                        var trainList = serializer.Deserialize(sw, typeof(ObservableCollection<TrainDataModel>)) as ObservableCollection<TrainDataModel>;

                        return trainList;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Collects only ModelName values, those from vl_trainlist.dat first and then from
        /// fv_trainlist.dat. If both files are missing the result is an empty list. Any exception,
        /// including a file that holds JSON null, whose Select then throws, is logged and the
        /// method returns null.
        /// </summary>
        public IList<string> LoadOtherTrainModelList(string projectFilePath)
        {
            Logger.Debug("LoadOtherTrainModelList() called");
            try
            {
                var direcotry = new DirectoryInfo(Path.GetDirectoryName(projectFilePath) + "\\Data");
                // ToLower makes this file-name match case-insensitive, unlike the exact base-name
                // comparison in LoadProjectData.
                var vlTrainListFile = direcotry.GetFiles()
                    .FirstOrDefault(f => f.Name.ToLower().Equals("vl_trainlist.dat"));
                var fvTrainListFile = direcotry.GetFiles()
                    .FirstOrDefault(f => f.Name.ToLower().Equals("fv_trainlist.dat"));

                var modelNamesList = new List<string>();

                if (vlTrainListFile == null && fvTrainListFile == null)
                    return modelNamesList;

                if (vlTrainListFile != null)
                {
                    using (var vlFs = File.OpenText(vlTrainListFile.FullName))
                    {
                        // Same type-name handling and binder as LoadTrainModelList, so a
                        // disallowed type name in the list throws into the catch.
                        var serializer = new JsonSerializer() { TypeNameHandling = TypeNameHandling.Objects, SerializationBinder = new ProjectTypeBinder() };
                        var vlTrainList = serializer.Deserialize(vlFs, typeof(List<TrainModel>)) as List<TrainModel>;
                        // Concat followed by ToList builds a new list each time. Duplicate model
                        // names, within one file or across both files, are kept.
                        modelNamesList = modelNamesList.Concat(vlTrainList.Select(m => m.ModelName)).ToList();
                    }
                }
                

                if (fvTrainListFile != null)
                {
                    using (var fvFs = File.OpenText(fvTrainListFile.FullName))
                    {
                        var serializer = new JsonSerializer() { TypeNameHandling = TypeNameHandling.Objects, SerializationBinder = new ProjectTypeBinder() };
                        var fvTrainList = serializer.Deserialize(fvFs, typeof(List<TrainModel>)) as List<TrainModel>;
                        // The fv names are appended after the vl names, so the order of the result
                        // reflects which file each name came from.
                        modelNamesList = modelNamesList.Concat(fvTrainList.Select(m => m.ModelName)).ToList();
                    }
                }
                

                return modelNamesList;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return null;
            }
        }

        // Sub-functions를 이용하여 데이터 셋 파일을 읽어서 리턴
        private Tuple<List<ImageModel>, int> LoadProjectImages(string fullProjectDirectory, string imageFileFullPath)
        {
            // Loads one images_N chunk and points every image file at this project's Image folder.
            // It also rebases the probability and uncertainty map paths onto this project. It
            // returns the list sorted by Num with code 0, or null with a dialog code.
            LongPathUri imgLongPathUri = new LongPathUri(fullProjectDirectory, LongPathUri.Type.Directory);
            imgLongPathUri.SetRelativeDirectory("\\Image");

            Logger.Debug("Loading image data file: path=" + imgLongPathUri.FullPath);

            // A missing Image folder fails with dialog code 2051 even when the chunk lists no
            // images at all.
            if(imgLongPathUri.Exists() == false)
            {
                Logger.Error("Directory not found: path=" + imgLongPathUri.FullPath);
                return new Tuple<List<ImageModel>, int>(null, 2051);
            }

            // Validating the folder first means an over-long Image path fails before the chunk
            // file is opened.
            ErrorBox errorBox = imgLongPathUri.ValidatePath();
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                return new Tuple<List<ImageModel>, int>(null, errorBox.DialogCode);
            }

            List<ImageModel> imageModelList = new List<ImageModel>();
            // The chunk is plain JSON without type names. A chunk that holds JSON null gives a
            // null list, and AddRange then throws.
            using (var fs = File.OpenText(imageFileFullPath))
            {
                var serializer = new JsonSerializer();
                imageModelList.AddRange((List<ImageModel>)serializer.Deserialize(fs, typeof(List<ImageModel>)));
            }

            // errorBox is shared by every iteration. Once one path fails validation, the check at
            // the top skips all remaining elements.
            imageModelList.ForEach(element =>
            {
                if (errorBox.Error != ErrorBox.Result.OK)
                    return;

                // Each file of an element is re-pointed at FileName inside the Image folder,
                // replacing whatever FilePath was stored, so a copied or moved project still finds
                // its images. At the first path that fails validation the inner loop breaks, and
                // the map rebasing below still runs for that element.
                foreach (var imagePath in element.ImageFiles)
                {
                    // SetFileName reuses the same LongPathUri, so only the file name changes
                    // between iterations before it is validated.
                    imgLongPathUri.SetFileName(imagePath.FileName);
                    errorBox = imgLongPathUri.ValidatePath();
                    if (errorBox.Error != ErrorBox.Result.OK)
                    {
                        Logger.Error("Invalid image path found: path =" + imagePath.FileName);
                        break;
                    }
                    imagePath.FilePath = imgLongPathUri.FullPath;
                }

                //20190809 추가 : ProjectFolder를 복사했을때 Probmap/Uncermap 경로 update
                if (element.ProbMapData != null && element.ProbMapData.MapPath != null && element.ProbMapData.MapPath.Length != 0)
                {
                    // LastIndexOf finds the final Model\ segment, and the prefix before it is
                    // replaced when it differs from the URI's BaseDirectory. For example, with
                    // BaseDirectory C:\New\Proj\, the path C:\Old\Proj\Model\m1\p.png becomes
                    // C:\New\Proj\Model\m1\p.png. An index of 0 or -1 leaves the path untouched.
                    int startIndex = element.ProbMapData.MapPath.LastIndexOf("Model\\");
                    if ((startIndex > 0) && !element.ProbMapData.MapPath.Substring(0, startIndex).Equals(imgLongPathUri.BaseDirectory))
                    {
                        element.ProbMapData.MapPath = imgLongPathUri.BaseDirectory + element.ProbMapData.MapPath.Substring(startIndex);
                    }
                }
                // Same rebasing rule as for the probability map, applied to the uncertainty map
                // path.
                if (element.UncerMapData != null && element.UncerMapData.MapPath != null && element.UncerMapData.MapPath.Length != 0)
                {
                    int startIndex = element.UncerMapData.MapPath.LastIndexOf("Model\\");
                    if ((startIndex > 0) && !element.UncerMapData.MapPath.Substring(0, startIndex).Equals(imgLongPathUri.BaseDirectory))
                    {
                        element.UncerMapData.MapPath = imgLongPathUri.BaseDirectory + element.UncerMapData.MapPath.Substring(startIndex);
                    }
                }
            });

            // A validation failure anywhere returns null and discards the partly updated list.
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                return new Tuple<List<ImageModel>, int>(null, errorBox.DialogCode);
            }
            
            // Sorted by Num within this one chunk only; LoadProjectData appends chunks without
            // sorting them again.
            return new Tuple<List<ImageModel>, int>(imageModelList.OrderBy(unit => unit.Num).ToList(), 0);
        }

        // Sub-functions를 이용하여 학습 리스트 파일을 읽어서 리턴
        List<TrainModel> LoadProjectVisualLabelerData(string vlFileFullPath)
        {
            // Plain deserialisation without type names. A file holding JSON null yields an empty
            // list instead of null. Read and parse exceptions are not caught here and propagate
            // out of LoadProjectData's file callback.
            using (var vlFs = File.OpenText(vlFileFullPath))
            {
                var serializer = new JsonSerializer();
                var vlTrainList = (List<TrainModel>)serializer.Deserialize(vlFs, typeof(List<TrainModel>));
                if (vlTrainList == null)
                {
                    vlTrainList = new List<TrainModel>();
                }
                return vlTrainList;
            }
        }
        List<TrainModel> LoadProjectFeatureVisualizerData(string fvFileFullPath)
        {
            // Same reader as the visual labeler one, used for the fv_trainlist file.
            using (var fvFs = File.OpenText(fvFileFullPath))
            {
                var serializer = new JsonSerializer();
                var fvTrainList = (List<TrainModel>)serializer.Deserialize(fvFs, typeof(List<TrainModel>));
                if (fvTrainList == null)
                {
                    fvTrainList = new List<TrainModel>();
                }
                return fvTrainList;
            }
        }

        /// <summary>
        /// Chooses the concrete parameter class from the input type first and then the project
        /// type. This mirrors the switch CommonSave uses to write paramSettingInfo.dat, so each
        /// combination is read back as the same class it was written as. Combinations not listed
        /// here, such as Comparison with Detection, return null.
        /// </summary>
        private BaseTrainParamModel LoadProjectParamSettingData(string paramSettingFullPath, ProjectType PrjType, ImageInputType InputType)
        {
            if (InputType == ImageInputType.Single)
            {
                if (PrjType == ProjectType.Segmentation)
                {
                    return SimpleJsonConverter<SegmentationParamModel>.ObjectFromFile(paramSettingFullPath);
                }
                else if (PrjType == ProjectType.Classification)
                {
                    return SimpleJsonConverter<ClassficationParamModel>.ObjectFromFile(paramSettingFullPath);
                }
                else if (PrjType == ProjectType.Detection)
                {
                    return SimpleJsonConverter<DetectionParamModel>.ObjectFromFile(paramSettingFullPath);
                }
                else if (PrjType == ProjectType.OneClassLearning)
                {
                    return SimpleJsonConverter<SegmentationOclParamModel>.ObjectFromFile(paramSettingFullPath);
                }
            }
            else if (InputType == ImageInputType.Comparison)
            {
                if (PrjType == ProjectType.Segmentation)
                {
                    return SimpleJsonConverter<SegmentationICParamModel>.ObjectFromFile(paramSettingFullPath);
                }
                else if (PrjType == ProjectType.Classification)
                {
                    return SimpleJsonConverter<ClassficationICParamModel>.ObjectFromFile(paramSettingFullPath);
                }
            }
            else if (InputType == ImageInputType.Multi)
            {
                if (PrjType == ProjectType.Segmentation)
                {
                    return SimpleJsonConverter<SegmentationMultiParamModel>.ObjectFromFile(paramSettingFullPath);
                }
                else if (PrjType == ProjectType.Classification)
                {
                    return SimpleJsonConverter<ClassficationMultiParamModel>.ObjectFromFile(paramSettingFullPath);
                }
            }
            return null;
        }


        /// <summary>
        /// Appends each message as its own line to Temp\temp.txt, creating the folder and the file
        /// when needed. Errors while creating the folder are only logged, but errors while opening
        /// or writing the file propagate to the caller.
        /// </summary>
        public void WriteTempFiles(ProjectInfoModel model, List<string> msgs)
        {
            try
            {
                // The path is built from ProjectPath and ProjectName, not from LongProjectPath, so
                // both must describe the current project root.
                string dirPath = model.ProjectPath + "\\" + model.ProjectName + "\\Temp";
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            var fileInfo = new FileInfo(model.ProjectPath + "\\" + model.ProjectName + "\\Temp\\temp.txt");
            if (!fileInfo.Exists)
            {
                fileInfo.Directory.Create(); // If the directory already exists, this method does nothing.
                // Create returns an open stream; Close releases it immediately so the append below
                // can open the file.
                fileInfo.Create().Close();
            }

            // FileShare.ReadWrite lets other readers and writers keep the file open while these
            // lines are appended. Each message ends with the writer's newline.
            using (var fileStream = new FileStream(fileInfo.FullName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                using (StreamWriter tempFile = new StreamWriter(fileStream))
                {
                    msgs.ForEach(element =>
                    {
                        tempFile.WriteLine(element);
                    });
                }
            }
        }
        /// <summary>
        /// Single-message form of WriteTempFiles. It does not recreate the folder before creating
        /// the file, and it appends through a StreamWriter opened with its default sharing.
        /// </summary>
        public void WriteTempFile(ProjectInfoModel model, string message)
        {
            try
            {
                string dirPath = model.ProjectPath + "\\" + model.ProjectName + "\\Temp";
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            var fileInfo = new FileInfo(model.ProjectPath + "\\" + model.ProjectName + "\\Temp\\temp.txt");
            if (!fileInfo.Exists)
            {
                fileInfo.Create().Close();
            }

            // The true argument opens the file in append mode, so earlier content is kept.
            using (var fileStream = new StreamWriter(fileInfo.FullName, true))
            {
                fileStream.WriteLine(message);
            }
        }

        /// <summary>
        /// model, images, classData is the source.
        /// </summary>
        /// <param name="copyPath"></param>
        /// <param name="newProjectName"></param>
        /// <param name="model"></param>
        /// <param name="images"></param>
        /// <param name="classData"></param>
        /// <param name="tag"></param>
        /// <param name="copyMemo"></param>
        public ErrorBox Copy(string copyPath, string newProjectName, ProjectInfoModel model, List<ImageModel> images, ClassInfoModel classData, TagInfoModel tag, string copyMemo)
        {
            //프로젝트 카운트 +1
            model.CopyCount++;

            // Builds a fresh descriptor instead of cloning the source. The listed settings are
            // copied, and a new GUID key, the creation time, the name and the memo are set; fields
            // not assigned here keep their ProjectInfoModel defaults. The source's CopyCount was
            // already incremented above and stays incremented even if the copy fails.
            ProjectInfoModel copyModel = new ProjectInfoModel();

            copyModel.CreateDate = DateTime.Now;
            copyModel.ImageCountByGroup = model.ImageCountByGroup;
            copyModel.ImageDataGridColumns = model.ImageDataGridColumns;
            copyModel.InputType = model.InputType;
            copyModel.MaxHeight = model.MaxHeight;
            copyModel.MaxPixelCount = model.MaxPixelCount;
            copyModel.MaxWidth = model.MaxWidth;
            copyModel.MinHeight = model.MinHeight;
            copyModel.MinWidth = model.MinWidth;
            copyModel.PrimaryKey = Guid.NewGuid();
            copyModel.ProjectMemo = model.ProjectMemo;
            copyModel.ProjectName = newProjectName;
            // This overrides the memo copied two lines above, so the copy's memo is always
            // copyMemo.
            copyModel.ProjectMemo = copyMemo;

            // A null copyPath becomes an empty string. ProjectPath records the parent folder the
            // caller chose, and LongProjectPath then has the new project name appended.
            LongPathUri targetProjectPath = new LongPathUri(copyPath ?? string.Empty, LongPathUri.Type.Directory);
            copyModel.ProjectPath = targetProjectPath.BaseDirectory;
            copyModel.LongProjectPath = targetProjectPath;
            copyModel.LongProjectPath.SetRelativeDirectory(newProjectName);
            copyModel.ProjectType = model.ProjectType;
            copyModel.Version = model.Version;

            // Compares the source root, built from ProjectPath and ProjectName, with the target's
            // FullDirectory as plain strings and returns dialog code 2100 when they are equal. Any
            // difference in letter case or in trailing separators makes them unequal.
            if (model.ProjectPath + "\\" + model.ProjectName == targetProjectPath.FullDirectory)
            {
                Logger.Warn("The target path is the origin path.");
                return ErrorBox.Create(ErrorBox.Result.ERROR, 2100);
            }

            Logger.Info("Copying project started: path=" + copyModel.LongProjectPath.FullDirectory);
            // Refuses an existing target folder with code 241 and writes an initial descriptor and
            // memo. CommonSave rewrites both at the end of the copy.
            ErrorBox errorBox = CreateProjectDirectory(copyModel);
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to copy project: path=" + copyModel.LongProjectPath.FullDirectory);
                return errorBox;
            }

            // FullDirectory is joined to Image with no separator, so it is expected to end with
            // one already.
            LongPathUri targetImagePath = new LongPathUri(copyModel.LongProjectPath.FullDirectory + "Image", LongPathUri.Type.Directory);

            string originImagePath = model.ProjectPath + "\\" + model.ProjectName + "\\Image";
            string targetImageFullPath = targetImagePath.FullDirectory;

            Logger.Info("Copying project image data: originImagePath=" + originImagePath+", targetImagePath="+targetImageFullPath);

            // The whole source Image tree is copied, including files the new project will not
            // keep; the prune step below removes them.
            errorBox = DirectoryCopy(originImagePath, targetImageFullPath, true, false);
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to copy project: path=" + copyModel.LongProjectPath.FullDirectory);
                return errorBox;
            }

            Logger.Info("Synchronizing image data...");
            //원본 이미지 경로에 맞춰서 세팅
            List<ImageModel> newList = JsonConvert.DeserializeObject<List<ImageModel>>(JsonConvert.SerializeObject(images));
            newList.ForEach(element =>
            {
                foreach (ImagePathModel imagePath in element.ImageFiles)
                {
                    // Image paths become NewRoot + Image\ + FileName. The prune step keeps exactly
                    // the files whose full name equals one of these strings, so both must be
                    // formatted identically, for example C:\Dest\NewProj\Image\a.png.
                    imagePath.FilePath = copyModel.LongProjectPath.FullDirectory + "Image\\" + imagePath.FileName;
                }

                //20190809 추가 : ProjectFolder를 복사했을때 Probmap/Uncermap 경로 update
                if (element.ProbMapData != null && element.ProbMapData.MapPath != null && element.ProbMapData.MapPath.Length != 0)
                {
                    // Unlike LoadProjectImages, any map path with a Model\ segment after index 0
                    // is rebased without comparing the old prefix. For example,
                    // C:\Src\Proj\Model\m1\prob.png becomes NewRoot + Model\m1\prob.png.
                    int startIndex = element.ProbMapData.MapPath.LastIndexOf("Model\\");
                    if (startIndex > 0)
                    {
                        element.ProbMapData.MapPath = copyModel.LongProjectPath.FullDirectory + element.ProbMapData.MapPath.Substring(startIndex);
                    }
                }
                if (element.UncerMapData != null && element.UncerMapData.MapPath != null && element.UncerMapData.MapPath.Length != 0)
                {
                    int startIndex = element.UncerMapData.MapPath.LastIndexOf("Model\\");
                    if (startIndex > 0)
                    {
                        element.UncerMapData.MapPath = copyModel.LongProjectPath.FullDirectory + element.UncerMapData.MapPath.Substring(startIndex);
                    }
                }
            });
        
            // Image 지우기
            var dimage = new DirectoryInfo(targetImageFullPath);
            
            // Deletes, in parallel, every top-level file in the target Image folder whose full
            // name is not one of the list's image paths. Matching is exact string equality, and
            // each file is checked against every image, so the cost grows with files times images.
            Parallel.ForEach(dimage.GetFiles(), file =>
            {
                if (!newList.Any(element => 
                        element.ImageFiles.Any(item => item.FilePath == file.FullName)))
                {
                    file.Delete();
                }
            });
            
            // Temp파일 생성(새로운 폴더이므로 Temp가 없을테니 생성하기위해 만듬)
            try
            {
                // Creating Temp here does nothing when it already exists; a failure is only logged
                // and the copy continues.
                var path = Path.Combine(copyModel.LongProjectPath.FullDirectory, "Temp");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            // Delete all content in Temp
            var info = new FileInfo(copyModel.LongProjectPath.FullDirectory + "Temp\\temp.txt");
            // Removes temp.txt if one is present, so the new project starts with no appended
            // messages.
            if (info.Exists)
            {
                info.Delete();
            }
            
            //저장 : 목표 경로에
            Logger.Info("Synchronizing other data...");
            // Only the descriptor, memo, images, classes and tags are written; the null arguments
            // make CommonSave skip the train lists, augmentation, parameters and model list.
            // CommonSave also stamps the running assembly's version over the copied one. An
            // exception here is turned into dialog code 814.
            try { errorBox = CommonSave(copyModel.LongProjectPath.FullDirectory, copyModel, newList, classData, tag, null, null, null, null, null); }
            catch (Exception ex)
            {
                Logger.Error("ProjectManager Copy CommonSave Exception __ ", ex);
                return ErrorBox.Create(ErrorBox.Result.ERROR, 814);
            }
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to copy project: path=" + copyModel.LongProjectPath.FullDirectory);
                return errorBox;
            }
            
            Logger.Info("Copying project was successful: path=" + copyModel.LongProjectPath.FullDirectory);

            // Returns a new OK result rather than the one from CommonSave.
            return ErrorBox.Create(ErrorBox.Result.OK, 0);
        }

        /// <summary>
        /// Creates savePath\ProjectName with every subfolder, then copies the origin's image and
        /// model folders into Image and Model. It writes no descriptor and no data files.
        /// </summary>
        public ErrorBox Migration(string originPath, string savePath, ProjectInfoModel info, List<ImageModel> images, ClassInfoModel classData, TagInfoModel tag, ObservableCollection<TrainDataModel> modelList
            , List<TrainModel> vlModel = null, List<TrainModel> fvModel = null, AugDataModel augSetting = null, BaseTrainParamModel paramSetting = null)
        {
            // The root is built from savePath and info.ProjectName, not from any path stored in
            // info.
            LongPathUri projectRootDirectory = new LongPathUri(savePath + "\\" + info.ProjectName, LongPathUri.Type.Directory);
            Logger.Info("Starting project migration: path=" + projectRootDirectory.FullDirectory);

            // The path rule is checked before any folder is created, so an over-long target leaves
            // nothing behind.
            ErrorBox errorBox = projectRootDirectory.ValidatePath();
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to migrating project: path=" + projectRootDirectory.FullDirectory);
                return errorBox;
            }

            foreach (string path in _paths)
            {
                // Unlike CreateProjectDirectory, no check is made for an existing root before the
                // subfolders are created.
                LongPathUri longPathUri = new LongPathUri(projectRootDirectory.FullDirectory + path, LongPathUri.Type.Directory);
                errorBox = longPathUri.CreateDirectoryRecursively();
                if (errorBox.Error != ErrorBox.Result.OK)
                {
                    Logger.Error("Failed to create directories for migration: path=" + longPathUri.FullDirectory);
                    return errorBox;
                }
            }

            // The source folder names are lower-case image and model under originPath, and
            // copySubDirs is false for both copies.
            errorBox = DirectoryCopy(originPath + "\\image", projectRootDirectory.FullDirectory + "Image", false);
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to copying image directory: path=" + projectRootDirectory.FullDirectory + "Image");
                return errorBox;
            }

            errorBox = errorBox = DirectoryCopy(originPath + "\\model", projectRootDirectory.FullDirectory + "Model", false, true);
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to create directories for migration: path=" + projectRootDirectory.FullDirectory + "Model");
                return errorBox;
            }
            // Returns the result of the model copy, which is OK when execution reaches this line.
            return errorBox;
        }

        /// <summary>
        /// Works like Copy, but it copies every subfolder in _paths from the source, and CommonSave
        /// also writes the train lists, augmentation, parameter and model-list data passed in.
        /// </summary>
        public ErrorBox SaveAs(string saveAsPath, string newProjectName, string newMemo, ProjectInfoModel projectInfo,
                List<ImageModel> images, ClassInfoModel classData, TagInfoModel tag,
                List<TrainModel> vlTrainList, List<TrainModel> fvTrainList,
                AugDataModel augSetting = null, BaseTrainParamModel paramSetting = null, ObservableCollection<TrainDataModel> ModelList = null)
        {
            // Built the same way as in Copy. newMemo replaces the copied memo, and the source's
            // CopyCount is left unchanged.
            ProjectInfoModel copyModel = new ProjectInfoModel();

            copyModel.CreateDate = DateTime.Now;
            copyModel.ImageCountByGroup = projectInfo.ImageCountByGroup;
            copyModel.ImageDataGridColumns = projectInfo.ImageDataGridColumns;
            copyModel.InputType = projectInfo.InputType;
            copyModel.MaxHeight = projectInfo.MaxHeight;
            copyModel.MaxPixelCount = projectInfo.MaxPixelCount;
            copyModel.MaxWidth = projectInfo.MaxWidth;
            copyModel.MinHeight = projectInfo.MinHeight;
            copyModel.MinWidth = projectInfo.MinWidth;
            copyModel.PrimaryKey = Guid.NewGuid();
            copyModel.ProjectMemo = projectInfo.ProjectMemo;
            copyModel.ProjectName = newProjectName;
            copyModel.ProjectMemo = newMemo;

            LongPathUri targetProjectPath = new LongPathUri(saveAsPath ?? string.Empty, LongPathUri.Type.Directory);
            copyModel.ProjectPath = targetProjectPath.BaseDirectory;
            copyModel.LongProjectPath = targetProjectPath;
            copyModel.LongProjectPath.SetRelativeDirectory(newProjectName);
            copyModel.ProjectType = projectInfo.ProjectType;
            copyModel.Version = projectInfo.Version;
            
            Logger.Info("Saving as a new project: path=" + targetProjectPath.FullDirectory);

            // Checking the validation of full dir path length
            int expectedModelPathLength = targetProjectPath.FullDirectory.Length + 61;
            // 61 is added to the length of the target's FullDirectory. A 200-character directory
            // gives 261 and is refused with code 2100 before anything is created, while 198 gives
            // 259 and passes.
            if (expectedModelPathLength >= 260)
            {
                Logger.Error("Failed to save as a new project, exceeded maximum path length: path=" + targetProjectPath.FullDirectory + ", expectedModelPathLength=" + expectedModelPathLength);
                return ErrorBox.Create(ErrorBox.Result.ERROR, 2100);
            }

            // The same plain-string comparison of source and target as in Copy, returning code
            // 2100 when they are equal.
            if (projectInfo.ProjectPath + "\\" + projectInfo.ProjectName == targetProjectPath.FullDirectory)
            {
                Logger.Warn("The target path is the origin path.");
                return ErrorBox.Create(ErrorBox.Result.ERROR, 2100);
            }

            // Fails with code 241 if the target folder already exists, so SaveAs never writes into
            // an existing project.
            var errorBox = CreateProjectDirectory(copyModel);
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to copy project: path=" + copyModel.LongProjectPath.FullDirectory);
                return errorBox;
            }

            ConcurrentBag<ErrorBox> concurrentErrorBoxes = new ConcurrentBag<ErrorBox>();
            // Copies each subfolder from the source root in parallel, including subfolders.
            // Failures are collected in a ConcurrentBag because the lambdas run on several
            // threads. Data is copied too, so any file CommonSave does not rewrite keeps the
            // source's version.
            Parallel.ForEach(_paths, (element) =>
            {
                string originalPath = projectInfo.ProjectPath + "\\" + projectInfo.ProjectName + "\\" + element;
                string targetPath = targetProjectPath.FullDirectory + "\\" + element;

                ErrorBox _errorBox = DirectoryCopy(originalPath, targetPath, true);
                if(_errorBox.Error != ErrorBox.Result.OK)
                {
                    concurrentErrorBoxes.Add(_errorBox);
                }
            });
            if (concurrentErrorBoxes.Count > 0)
            {
                Logger.Error("Failed to copy project directory: path=" + targetProjectPath.FullDirectory);
                // Bag enumeration order depends on thread timing, so when several copies fail,
                // which error is returned is not fixed.
                return concurrentErrorBoxes.ElementAt(0);
            }

            Logger.Info("Synchronizing image data...");
            //원본 이미지 경로에 맞춰서 세팅
            List<ImageModel> newList = images.ToList();
            newList.ForEach(element =>
            {
                foreach (ImagePathModel imagePath in element.ImageFiles)
                {
                    // Uses the same path format as the prune step below, so every image in the
                    // list keeps its copied file.
                    imagePath.FilePath = copyModel.LongProjectPath.FullDirectory + "Image\\" + imagePath.FileName;
                }

                //20190809 추가 : ProjectFolder를 복사했을때 Probmap/Uncermap 경로 update
                if (element.ProbMapData != null && element.ProbMapData.MapPath != null && element.ProbMapData.MapPath.Length != 0)
                {
                    // Same unconditional Model\ rebasing as in Copy.
                    int startIndex = element.ProbMapData.MapPath.LastIndexOf("Model\\");
                    if (startIndex > 0)
                    {
                        element.ProbMapData.MapPath = copyModel.LongProjectPath.FullDirectory + element.ProbMapData.MapPath.Substring(startIndex);
                    }
                }
                if (element.UncerMapData != null && element.UncerMapData.MapPath != null && element.UncerMapData.MapPath.Length != 0)
                {
                    int startIndex = element.UncerMapData.MapPath.LastIndexOf("Model\\");
                    if (startIndex > 0)
                    {
                        element.UncerMapData.MapPath = copyModel.LongProjectPath.FullDirectory + element.UncerMapData.MapPath.Substring(startIndex);
                    }
                }

            });
            
            // Image 지우기
            var dimage = new DirectoryInfo(new LongPathUri(copyModel.LongProjectPath.FullDirectory + "Image", LongPathUri.Type.Directory).FullDirectory);
            
            // Same pruning as in Copy: only top-level files in Image are checked, and each is kept
            // only if some image path equals its full name exactly.
            Parallel.ForEach(dimage.GetFiles(), file =>
            {
                if (!newList.Any(element =>
                        element.ImageFiles.Any(item => item.FilePath == file.FullName)))
                {
                    file.Delete();
                }
            });

            // Temp Folder Create
            try
            {
                var path = Path.Combine(copyModel.LongProjectPath.FullDirectory, "Temp");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            // Delete all content in Temp
            var info = new FileInfo(copyModel.LongProjectPath.FullDirectory + "Temp\\temp.txt");
            // temp.txt was copied from the source's Temp folder above, so it is deleted to give
            // the new project an empty message log.
            if (info.Exists)
            {
                info.Delete();
            }

            Logger.Info("Synchronizing other data...");
            // Every optional argument is passed through. A null argument makes CommonSave skip
            // that file, so the copy keeps whatever version came from the source Data folder. An
            // exception here becomes dialog code 814.
            try { errorBox = CommonSave(copyModel.LongProjectPath.FullDirectory, copyModel, newList, classData, tag, vlTrainList, fvTrainList, augSetting, paramSetting, ModelList); }
            catch (Exception ex)
            {
                Logger.Error("ProjectManager SaveAs CommonSave Exception __ ", ex);
                return ErrorBox.Create(ErrorBox.Result.ERROR, 814);
            }
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Failed to save as a new project: path=" + copyModel.LongProjectPath.FullDirectory);
                return errorBox;
            }

            Logger.Info("Saving as a new project was successful: path=" + copyModel.LongProjectPath.FullDirectory);
            return ErrorBox.Create(ErrorBox.Result.OK, 0);
        }

        /// <summary>
        /// Writes the project files under projectDirectory in a fixed order: descriptor, memo,
        /// image chunks, classInfo, tagInfo, then the optional vl and fv lists, augmentation,
        /// parameters and model list. It returns at the first failed write, so later files keep
        /// their previous contents. A null optional argument leaves its existing file untouched
        /// rather than deleting it.
        /// </summary>
        private ErrorBox CommonSave(string projectDirectory, ProjectInfoModel model, IList<ImageModel> images, ClassInfoModel classData, TagInfoModel tag
                            , List<TrainModel> vlTrainList, List<TrainModel> fvTrainList,
                            AugDataModel augSetting = null, BaseTrainParamModel paramSetting = null, ObservableCollection<TrainDataModel> TrainModelList = null)
        {
            // Stamps the model with the running assembly's version before it is serialised,
            // replacing whatever version it carried; the caller's model object sees the change.
            model.Version = VersionUtil.GetVersion(System.Reflection.Assembly.GetExecutingAssembly());

            Logger.Info("Saving project: path=" + projectDirectory);

            // Starts as OK. Each write's error callback may replace it, and it is checked after
            // every write.
            ErrorBox errorBox = ErrorBox.Create(ErrorBox.Result.OK, 0);

            // The descriptor is named after model.ProjectName, not after the folder it is written
            // into.
            LongPathUri.WriteUTF8TextFile(projectDirectory + "\\" + model.ProjectName + ".sua", FileMode.Create, writer =>
             {
                 new JsonSerializer().Serialize(writer, model);
             }, _errorBox => errorBox = _errorBox);


            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Error were detected while saving project data file: path=" + projectDirectory + "\\" + model.ProjectName + ".sua");
                return errorBox;
            }

            Logger.Debug("Saving project memo...");

            LongPathUri.WriteUTF8TextFile(projectDirectory + "\\Project_Memo.txt", FileMode.Create, writer =>
            {
                // The memo is written as a JSON string literal, so a line break in it is stored as
                // an escaped \n inside quotes.
                var str = JsonConvert.SerializeObject(model.ProjectMemo);
                writer.Write(str);
            }, _errorBox => errorBox = _errorBox);

            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Error were detected while saving project memo file: path=" + projectDirectory + "\\Project_Memo.txt");
                return errorBox;
            }

            // A null images argument skips image data entirely and leaves existing chunks
            // untouched, while an empty list deletes every chunk file.
            if (images != null)
            {
                Logger.Debug("Saving project image data(" + images.Count + ").");

                if (images.Count > 0)
                {
                    List<ImageModel> tempList = new List<ImageModel>();
                    // Chunks are numbered from 1 in list order, with 1000 images each. For
                    // example, 2500 images give images_1 and images_2 with 1000 each and images_3
                    // with 500.
                    int fileCount = 1;
                    // ToList takes a snapshot of the input, so the chunking works on a fixed
                    // sequence.
                    foreach (ImageModel element in images.ToList())
                    {
                        tempList.Add(element);
                        if (tempList.Count == 1000)
                        {
                            // The post-increment uses the current number for this file and
                            // advances it for the next chunk.
                            string imageFilePath = string.Format("{0}\\Data\\images_{1}.dat", projectDirectory, fileCount++);
                            LongPathUri.WriteUTF8TextFile(imageFilePath, FileMode.Create, writer =>
                            {
                                new JsonSerializer().Serialize(writer, tempList);
                            }, _errorBox => errorBox = _errorBox);
                            if (errorBox.Error != ErrorBox.Result.OK)
                            {
                                Logger.Error("Error were detected while saving project image data file: path=" + imageFilePath);
                                return errorBox;
                            }
                            // Cleared after the write returns, so the next 1000 images start a new
                            // chunk.
                            tempList.Clear();
                        }
                    }
                    // Writes the leftover images when the count is not a multiple of 1000. For
                    // exactly 2000 images this list is empty and no third chunk is written.
                    if (tempList.Count > 0)
                    {
                        string imageFilePath = string.Format("{0}\\Data\\images_{1}.dat", projectDirectory, fileCount++);
                        LongPathUri.WriteUTF8TextFile(imageFilePath, FileMode.Create, writer =>
                        {
                            new JsonSerializer().Serialize(writer, tempList);
                        }, _errorBox => errorBox = _errorBox);
                        if (errorBox.Error != ErrorBox.Result.OK)
                        {
                            Logger.Error("Error were detected while saving project image data file: path=" + imageFilePath);
                            return errorBox;
                        }
                    }
                }
                else
                {
                    //초기화 (images.Count == 0)
                    //이미지 데이터 파일 이름 형식 : images_######.dat
                    var dirInfo = new DirectoryInfo(projectDirectory + "\\Data");

                    // Every Data file whose name contains images_ anywhere is deleted, not only
                    // names that follow the images_N.dat pattern.
                    if (dirInfo.Exists)
                    {
                        foreach (FileInfo fileItem in dirInfo.GetFiles())
                        {
                            if (fileItem.Name.Contains("images_"))
                            {
                                fileItem.Delete();
                            }
                        }
                    }
                }
            }

            //class list data
            Logger.Debug("Saving project class data...");
            // classInfo is written on every save; a null classData produces a file holding the
            // text null.
            LongPathUri.WriteUTF8TextFile(projectDirectory + "\\Data\\classInfo.dat", FileMode.Create, writer =>
            {
                var str = JsonConvert.SerializeObject(classData);
                writer.Write(str);
            }, _errorBox => errorBox = _errorBox);
            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Error were detected while saving project class data file: path=" + projectDirectory + "\\Data\\classInfo.dat");
                return errorBox;
            }
            
            // ImageTag list data
            if (tag != null && tag.TagList != null && tag.TagList.Count >= 0)
            {
                // The tag file is written when both tag and TagList are non-null; otherwise the
                // existing tagInfo file is left as it is.
                Logger.Debug("Saving project tag data...");
                LongPathUri.WriteUTF8TextFile(projectDirectory + "\\Data\\tagInfo.dat", FileMode.Create, writer =>
                {
                    var str = JsonConvert.SerializeObject(tag);
                    writer.Write(str);
                }, _errorBox => errorBox = _errorBox);
                if (errorBox.Error != ErrorBox.Result.OK)
                {
                    Logger.Error("Error were detected while saving project tag data file: path=" + projectDirectory + "\\Data\\tagInfo.dat");
                    return errorBox;
                }
            }
            else
            {
                Logger.Debug("No tag data to save, skipping...");
            }
            
            //visual training list data
            if (vlTrainList != null)
            {
                Logger.Debug("Saving project vl train data...");
                // Serialised without type names, matching the plain readers
                // LoadProjectVisualLabelerData and LoadOtherTrainModelList use.
                LongPathUri.WriteUTF8TextFile(projectDirectory + "\\Data\\vl_trainlist.dat", FileMode.Create, writer =>
                {
                    var str = JsonConvert.SerializeObject(vlTrainList);
                    writer.Write(str);
                }, _errorBox => errorBox = _errorBox);
                if (errorBox.Error != ErrorBox.Result.OK)
                {
                    Logger.Error("Error were detected while saving project train data file: path=" + projectDirectory + "\\Data\\vl_trainlist.dat");
                    return errorBox;
                }
            }
            else
            {
                Logger.Debug("No vl train data to save, skipping...");
            }

            // feature visualiser training list data
            if (fvTrainList != null)
            {
                Logger.Debug("Saving project fv train data...");
                // Same plain JSON format as the vl list, read back by
                // LoadProjectFeatureVisualizerData.
                LongPathUri.WriteUTF8TextFile(projectDirectory + "\\Data\\fv_trainlist.dat", FileMode.Create, writer =>
                {
                    var str = JsonConvert.SerializeObject(fvTrainList);
                    writer.Write(str);
                }, _errorBox => errorBox = _errorBox);
                if (errorBox.Error != ErrorBox.Result.OK)
                {
                    Logger.Error("Error were detected while saving project fv train data file: path=" + projectDirectory + "\\Data\\fv_trainlist.dat");
                    return errorBox;
                }
            }
            else
            {
                Logger.Debug("No fv train data to save, skipping...");
            }

            //Aug setting data
            if (augSetting != null)
            {
                Logger.Debug("Saving project aug setting data...");
                // Read back by LoadProjectData as an AugDataModel object.
                LongPathUri.WriteUTF8TextFile(projectDirectory + "\\Data\\augSettingInfo.dat", FileMode.Create, writer =>
                {
                    var str = JsonConvert.SerializeObject(augSetting);
                    writer.Write(str);
                }, _errorBox => errorBox = _errorBox);
                if (errorBox.Error != ErrorBox.Result.OK)
                {
                    Logger.Error("Error were detected while saving project aug setting data file: path=" + projectDirectory + "\\Data\\augSettingInfo.dat");
                    return errorBox;
                }
            }
            else
            {
                Logger.Debug("No aug setting data to save, skipping...");
            }

            //parameter setting data
            if(paramSetting != null)
            {
                Logger.Debug("Saving project param setting data...");
                LongPathUri.WriteUTF8TextFile(projectDirectory + "\\Data\\paramSettingInfo.dat", FileMode.Create, writer =>
                {
                    var str = string.Empty;
                    // The concrete type is chosen from the model's input and project type. If
                    // paramSetting is not that type, the as cast yields null and the file receives
                    // the text null. Combinations with no matching case write nothing into the
                    // file.
                    switch (model.InputType)
                    {
                        default: break;
                        case ImageInputType.Single:
                            switch (model.ProjectType)
                            {
                                default: break;
                                case ProjectType.Segmentation:
                                    str = JsonConvert.SerializeObject(paramSetting as SegmentationParamModel);
                                    writer.Write(str);
                                    break;
                                case ProjectType.Classification:
                                    str = JsonConvert.SerializeObject(paramSetting as ClassficationParamModel);
                                    writer.Write(str);
                                    break;
                                case ProjectType.Detection:
                                    str = JsonConvert.SerializeObject(paramSetting as DetectionParamModel);
                                    writer.Write(str);
                                    break;
                                case ProjectType.OneClassLearning:
                                    str = JsonConvert.SerializeObject(paramSetting as SegmentationOclParamModel);
                                    writer.Write(str);
                                    break;
                            }
                            break;
                        case ImageInputType.Comparison:
                            switch (model.ProjectType)
                            {
                                case ProjectType.Segmentation:
                                    str = JsonConvert.SerializeObject(paramSetting as SegmentationICParamModel);
                                    writer.Write(str);
                                    break;
                                case ProjectType.Classification:
                                    str = JsonConvert.SerializeObject(paramSetting as ClassficationICParamModel);
                                    writer.Write(str);
                                    break;
                            }
                            break;
                        case ImageInputType.Multi:
                            switch (model.ProjectType)
                            {
                                case ProjectType.Segmentation:
                                    str = JsonConvert.SerializeObject(paramSetting as SegmentationMultiParamModel);
                                    writer.Write(str);
                                    break;
                                case ProjectType.Classification:
                                    str = JsonConvert.SerializeObject(paramSetting as ClassficationMultiParamModel);
                                    writer.Write(str);
                                    break;
                            }
                            break;
                    }
                }, _errorBox => errorBox = _errorBox);
                if (errorBox.Error != ErrorBox.Result.OK)
                {
                    Logger.Error("Error were detected while saving project param setting data file: path=" + projectDirectory + "\\Data\\paramSettingInfo.dat");
                    return errorBox;
                }
            }
            else
            {
                Logger.Debug("No param setting data to save, skipping...");
            }
            

            //train model list
            if (TrainModelList != null)
            {
                Logger.Debug("Saving project train model data...");
                LongPathUri.WriteUTF8TextFile(projectDirectory + "\\Data\\ModelDataList.dat", FileMode.Create, writer =>
                {
                    // Type names are embedded so that LoadTrainModelList, which reads with
                    // TypeNameHandling.Objects and ProjectTypeBinder, can rebuild subclasses of
                    // TrainDataModel.
                    var serializer = new JsonSerializer() { TypeNameHandling = TypeNameHandling.Objects };
                    serializer.Serialize(writer, TrainModelList);
                }, _errorBox => errorBox = _errorBox);
                if (errorBox.Error != ErrorBox.Result.OK)
                {
                    Logger.Error("Error were detected while saving project train model data file: path=" + projectDirectory + "\\Data\\ModelDataList.dat");
                    return errorBox;
                }
            }
            else
            {
                Logger.Debug("No train model data to save, skipping...");
            }

            Logger.Info("Project has been saved successfuly: path=" + projectDirectory);

            // Returns the last ErrorBox, which is OK when every write has succeeded.
            return errorBox;
        }

        //프로젝트 저장
        public ErrorBox Save(ProjectInfoModel model, List<ImageModel> images, ClassInfoModel classData, TagInfoModel tag,
            List<TrainModel> vlTrainList, List<TrainModel> fvTrainList, AugDataModel augSetting = null, BaseTrainParamModel paramSetting = null, ObservableCollection<TrainDataModel> trainModelList = null)
        {
            // Saves to ProjectPath\ProjectName rather than to LongProjectPath. No folders are
            // created here, so the project's Data folder must already exist for the writes inside
            // it.
            string projectPath = model.ProjectPath + "\\" + model.ProjectName;
            return CommonSave(projectPath, model, images, classData, tag, vlTrainList, fvTrainList, augSetting, paramSetting, trainModelList);
        }

        private ErrorBox DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, bool isMigrated = false)
        {
            // Passes the copy straight to LongPathUri.CopyDirectory with the copySubDirs flag; its
            // ErrorBox is returned unchanged.
            return LongPathUri.CopyDirectory(sourceDirName, destDirName, copySubDirs);
        }
        
        public ProjectLoader.OldModels.TrainModels.ProjectDataModel LoadOldProject(string projectFullPath)
        {
            try
            {
                // Splits the full path into folder and file name for SuaKITProjectLoader and
                // returns its result. Any exception is logged and the method returns null.
                string directoryName = Path.GetDirectoryName(projectFullPath);
                string fileName = Path.GetFileName(projectFullPath);
                SuaKITProjectLoader loader = new SuaKITProjectLoader(directoryName, fileName);
                return loader.LoadProject();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Limits which types a JSON type name may resolve to when the train-model readers use
        /// TypeNameHandling.Objects. The base binder resolves the name first, and any type outside
        /// the allowed set throws JsonSerializationException.
        /// </summary>
        private class ProjectTypeBinder : Newtonsoft.Json.Serialization.DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                if (!IsAllowed(type))
                {
                    throw new JsonSerializationException("Type is not allowed: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type. Primitives, enums and a few common value
            /// types are always allowed. Generic types need an allowed definition namespace and
            /// allowed type arguments; otherwise only types in the two project namespace prefixes,
            /// or OxyPlot's DataPoint, pass. For example, List&lt;int[]&gt; passes, while
            /// Dictionary&lt;string, object&gt; fails because object lies in System.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(TimeSpan))
                    return true;
                string ns = type.Namespace ?? string.Empty;
                bool projectType = ns.StartsWith("DalmeDor.") || ns.StartsWith("PelvoNia.");
                // The namespace tested here is that of the generic type itself. Nullable<> lives
                // in System, so it is named explicitly.
                if (type.IsGenericType)
                {
                    bool knownGeneric = ns == "System.Collections.Generic" || ns == "System.Collections.ObjectModel"
                        || type.GetGenericTypeDefinition() == typeof(Nullable<>) || projectType;
                    return knownGeneric && type.GetGenericArguments().All(IsAllowed);
                }
                // A non-generic type outside the cases above passes only through the project
                // namespaces or the one named plotting type.
                return projectType || type == typeof(OxyPlot.DataPoint);
            }
        }

        /// <summary>
        /// Reads a whole file as a single JSON object and converts it to T with default settings. A
        /// null conversion yields a new T, so callers receive an object instead of null. A
        /// non-object top-level value makes the cast throw.
        /// </summary>
        private class SimpleJsonConverter<T>
            where T : class, new()
        {
            public static T ObjectFromFile(string fullPath)
            {
                using (StreamReader file = File.OpenText(fullPath))
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    JObject jObject = (JObject)JToken.ReadFrom(reader);
                    if(jObject == null)
                    {
                        return new T();
                    }
                    T result = jObject.ToObject<T>();
                    if (result == null)
                    {
                        return new T();
                    }
                    return result;
                }
            }
        }
    }
}
