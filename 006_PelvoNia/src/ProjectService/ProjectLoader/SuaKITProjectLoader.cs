namespace PelvoNia.ProjectService.ProjectLoader {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Media;
    using Newtonsoft.Json;
    using OldProjectFile = ProjectLoader.OldModels.TrainModels;
    using NewProjectFile = DalmeDor.Model.ProjectData;
    using OldProjectModels = ProjectLoader.OldModels.ProjectModels;
    using ProjectLoader.Loader;
    using DalmeDor.Model.ProjectData;

    /// <summary>
    /// Project Loader for SuaKIT
    /// "version": "2.0.0.0",   // over >= 2.0
    /// "version": "1.2.8.3",   // over >= 1.2.8.3
    /// "version": [1,2,8,3],   // under <= 1.2.8
    /// </summary>
    public class SuaKITProjectLoader : IProjectLoader {
        private const int STANDARD_PROJECT_VERSION = 22000;     // 2.2.0.0
        public string ProjectFolder { get; set; }
        public string ProjectFileName { get; set; }
        public string ProjectName { get; set; }
        /// <summary>
        /// Recomputed on every access, so changing ProjectFolder or ProjectFileName after
        /// construction changes the file that is read.
        /// </summary>
        public string ProjectFullPath => Path.Combine(ProjectFolder, ProjectFileName);
        public SuaKITProjectLoader(string projectFolder, string projectFileName) {
            ProjectFolder = projectFolder;
            ProjectFileName = projectFileName;
            // Derived once here and not updated by later changes to ProjectFileName; for example
            // "Demo.prj" gives "Demo".
            ProjectName = Path.GetFileNameWithoutExtension(ProjectFileName);
        }

        /// <summary>
        /// Any exception while opening or scanning the file is printed and an empty string is
        /// returned. ConvertVersionToInt turns that empty string into 0, so an unreadable file
        /// counts as an old version.
        /// </summary>
        public static string GetVersion(string projectFullPath) {
            string version = string.Empty;

            try {
                version = GetVersionFromProjectFile(projectFullPath);
            } catch (Exception e) {
                Console.WriteLine(e.Message);
            }
            return version;
        }


        /// <summary>
        /// Load project file (version: x.y.z.w)
        /// </summary>
        /// <returns>OldProjectFile.ProjectDataModel</returns>
        public OldProjectFile.ProjectDataModel LoadProject() {
            return GetProject();
        }

        public int ConvertVersion(string version) {
            return ConvertVersionToInt(version);
        }
        private static string GetVersionFromProjectFile(string projectFullPath) {
            string _version = "2.0.0.0";
            // FileShare.ReadWrite lets the file be opened even while another handle has it open
            // for reading or writing.
            using (FileStream fs = new FileStream(projectFullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs))
            using (JsonReader reader = new JsonTextReader(sr)) {
                while (reader.Read()) {
                    // The name comparison ignores case, and the reader walks nested objects too,
                    // so the first property called version at any depth wins. ReadAsString then
                    // advances to its value.
                    if (reader.TokenType == JsonToken.PropertyName && reader.Value != null && reader.Value.ToString().ToUpper().Equals("VERSION")) {
                        _version = reader.ReadAsString();
                        break;
                    }
                }
            }
            return _version;
        }

        private OldProjectFile.ProjectDataModel GetProject() {
            // The version comes from a separate pass made before deserialization, so the file is
            // opened twice.
            string version = GetVersion(ProjectFullPath);
            OldProjectFile.ProjectDataModel _projectFile = DeserializeProject();
            if (_projectFile == null) {
                Console.WriteLine("JSON Parse Error");
                return null;
            }

            // ProjectData에서 2목적 Migration
            SetProjectPath(_projectFile);

            // 1. Proejct path setting. Does not exists path.
            // 2. Migration Project version 1 to 2.
            if (CheckOldVersion(version)) {
                OldProjectLoader _loader = new OldProjectLoader(ProjectFullPath);
                OldProjectModels.ProjectInfoModel _projectInfo = _loader.LoadOldProjectInfo();

                if (_projectInfo == null) {
                    Console.WriteLine("Old project error");
                    return null;
                }

                // Only old projects get Version overwritten with the scanned string; newer
                // projects keep the deserialized value, which ModelDataLoader then receives.
                _projectFile.Version = version;
                _projectFile.ProjectType = _projectInfo.ProjectType;
                _projectFile.InspectionType = _projectInfo.InspectionType;
                _projectFile.InputImageType = _projectInfo.InputImageType;
            }

            // ClassModel Opacity Migration
            SetClassOpacity(_projectFile.ClassList);

            // Receives the class list after SetClassOpacity has set each class's Opacity, and the
            // folder set by SetProjectPath.
            ImageDataLoader _imageDataLoader = new ImageDataLoader(_projectFile.ProjectFolder, _projectFile.ClassList, _projectFile.ImageList);
            _imageDataLoader.MigrationImages();

            ModelDataLoader _modelLoader = new ModelDataLoader(_projectFile.Version, _projectFile.ProjectFolder, _projectFile.InspectionType, _projectFile.ProjectType);
            var _train = _modelLoader.GetTrainModelList();
            // A null result keeps the TrainModelList that came from deserialization, and the three
            // migrations below run on whichever list remains.
            if (_train != null) {
                _projectFile.TrainModelList = _train;
            }

            _modelLoader.MigrateConfusionMatrix(_projectFile.TrainModelList);
            _modelLoader.MigrateTrainImagePath(_projectFile.TrainModelList, _projectFile.TrainModelList_VL);
            _modelLoader.MigrateTestParameters(_projectFile.TrainModelList);

            //Group의 경우 ImageGroupCount가 Setting이 되어있지 않음
            //Check되지 않은 값. InputImageType에 맞는 ImageCount를 Setting 필요
            if (_projectFile.InputImageType != OldProjectModels.InputImageType.Multi) {
                // Multi projects keep the deserialized ImageGroupCount. Otherwise One becomes 1,
                // Two becomes 2, and any other type becomes 0 before RestoreGroupImages uses it.
                _projectFile.ImageGroupCount = GetGroupImageCount(_projectFile.InputImageType);
            }
            _imageDataLoader.RestoreGroupImages(_projectFile.ImageGroupCount);

            return _projectFile;
        }
        /// <summary>
        /// Returns null instead of throwing when the file cannot be read or parsed, after printing
        /// the exception message; GetProject reports that as a parse error.
        /// </summary>
        private OldProjectFile.ProjectDataModel DeserializeProject() {
            OldProjectFile.ProjectDataModel _projectFile = null;
            try {
                using (var sr = new StreamReader(ProjectFullPath))
                using (var jsonReader = new JsonTextReader(sr)) {
                    JsonSerializer serializer = new JsonSerializer();
                    _projectFile = serializer.Deserialize<OldProjectFile.ProjectDataModel>(jsonReader);
                }
            } catch (Exception e) {
                Console.WriteLine(e.Message);
            }
            return _projectFile;
        }

        /// <summary>
        /// Must run before the loaders in GetProject, since ImageDataLoader and ModelDataLoader
        /// take ProjectFolder from the project object rather than from this loader.
        /// </summary>
        private void SetProjectPath(OldProjectFile.ProjectDataModel data) {
            data.ProjectFolder = ProjectFolder;
            data.ProjectFileName = ProjectFileName;
            data.ProjectName = ProjectName;
        }

        private bool CheckOldVersion(string version) {
            return ConvertVersionToInt(version) < STANDARD_PROJECT_VERSION;
        }

        private int ConvertVersionToInt(string version) {
            var _version = version.Split('.');
            if (_version.Length < 4) {
                Console.WriteLine("Version format error.");
                return 0;
            }

            var _ver1 = int.Parse(_version[0]);
            var _ver2 = int.Parse(_version[1]);
            var _ver3 = int.Parse(_version[2]);
            var _ver4 = int.Parse(_version[3]);

            return (_ver1 * 10000) + (_ver2 * 1000) + (_ver3 * 100) + (_ver4);
        }

        /// <summary>
        /// Opacity is the color's alpha over 255. For example "#80FF0000" has alpha 128 and gives
        /// about 0.502, while a color written without alpha, such as "#FF0000", gives 1.0. A null
        /// ClassList makes the loop throw.
        /// </summary>
        private void SetClassOpacity(List<OldProjectFile.ClassBaseModel> classList) {
            foreach (var item in classList) {
                item.Opacity = ((Color)ColorConverter.ConvertFromString(item.Color)).A / (double)255;
            }
        }

        private int GetGroupImageCount(OldProjectModels.InputImageType inputImageType) {
            if (inputImageType == OldProjectModels.InputImageType.One) {
                return 1;
            }
            if (inputImageType == OldProjectModels.InputImageType.Two) {
                return 2;
            }
            return 0;
        }
    }
}
