/*
 * Keeps one project's metadata as an MVVM Light observable object: its identity, title, name and
 * folder, project and input type, memos, image-size limits and a few counters. Most setters raise
 * PropertyChanged so bound views refresh, but CreateDate, PrimaryKey, ImageCountByGroup,
 * ImageDataGridColumns, CopyCount, Version and ImageCh only store the value. JsonIgnore leaves
 * ProjectTitle and LongProjectPath out of Newtonsoft serialization, so ProjectPath is the
 * persisted form of the folder, and setting LongProjectPath is what refreshes it.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Model.Evaluate;
using OxyPlot;

namespace DalmeDor.Model.ProjectData
{
    public class ProjectInfoModel : ObservableObject
    {
        private int _num;
        public int Num
        {
            get { return _num; }
            set { _num = value; RaisePropertyChanged(nameof(Num)); }
        }

        private DateTime _createDate;
        public DateTime CreateDate
        {
            get { return _createDate; }
            // Raises no change notification, so a view bound to CreateDate does not see later
            // assignments.
            set { _createDate = value; }
        }

        private ImageInputType _inputType;
        public ImageInputType InputType
        {
            get { return _inputType; }
            set { _inputType = value; RaisePropertyChanged(nameof(InputType)); }
        }

        private Guid _primaryKey;
        public Guid PrimaryKey
        {
            get { return _primaryKey; }
            set { _primaryKey = value; }
        }

        private string _projectMemo;
        public string ProjectMemo
        {
            get { return _projectMemo; }
            set { _projectMemo = value; RaisePropertyChanged(nameof(ProjectMemo)); }
        }

        private string _modelMemo;
        public string ModelMemo
        {
            get { return _modelMemo; }
            set { _modelMemo = value; RaisePropertyChanged(nameof(ModelMemo)); }
        }

        private string _projectTitle;
        /// <summary> UI상에 표시될 타이틀 </summary>
        [JsonIgnore]
        public string ProjectTitle
        {
            get { return _projectTitle; }
            set { _projectTitle = value; RaisePropertyChanged(nameof(ProjectTitle)); }  // 프로젝트 목록
        }

        private string _projectName;
        /// <summary> 프로젝트 이름 </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; RaisePropertyChanged(nameof(ProjectName)); }
        }

        /// <summary>
        /// Persisted copy of the folder; assigning it directly leaves LongProjectPath untouched,
        /// because the sync only runs from LongProjectPath to this property.
        /// </summary>
        private string _projectPath;
        public string ProjectPath
        {
            get { return _projectPath; }
            set { _projectPath = value; RaisePropertyChanged(nameof(ProjectPath)); }
        }

        private LongPathUri _longProjectPath;
        /// <summary> 프로젝트 폴더 (Project 파일 경로) </summary>
        [JsonIgnore]
        public LongPathUri LongProjectPath
        {
            get { return _longProjectPath; }
            set
            {
                _longProjectPath = value;

                // Reads BaseDirectory from the new value straight away, so the value assigned must
                // be non-null.
                string folderPath = _longProjectPath.BaseDirectory;
                // Drops exactly one trailing backslash: D:\Data\Proj\ becomes D:\Data\Proj, while
                // a path ending in two backslashes keeps one.
                if (folderPath.EndsWith("\\"))
                    folderPath = folderPath.Remove(folderPath.Length - 1);

                // Goes through the ProjectPath setter, which raises that property's notification;
                // no notification is raised for LongProjectPath itself.
                ProjectPath = folderPath;
            }
        }

        /// <summary>
        /// A new instance is Classification until ProjectType is set.
        /// </summary>
        private ProjectType _projectType = ProjectType.Classification;
        public ProjectType ProjectType
        {
            get { return _projectType; }
            set { _projectType = value; RaisePropertyChanged(nameof(ProjectType)); }
        }

        /// <summary>
        /// Starts at 1 and raises no notification when changed.
        /// </summary>
        private int _imageCountByGroup = 1;
        /// <summary> 프로젝트에 설정된 그룹별 이미지 개수 </summary>
        public int ImageCountByGroup
        {
            get { return _imageCountByGroup; }
            set { _imageCountByGroup = value; }
        }

        /// <summary>
        /// Stored as a double, unlike the integer width and height limits that follow.
        /// </summary>
        private double _maxPixelCount;
        public double MaxPixelCount
        {
            get { return _maxPixelCount; }
            set { _maxPixelCount = value; RaisePropertyChanged(nameof(MaxPixelCount)); }    // 히스토그램
        }

        private int _maxWidth;
        public int MaxWidth
        {
            get { return _maxWidth; }
            set { _maxWidth = value; RaisePropertyChanged(nameof(MaxWidth)); }
        }

        private int _maxHeight;
        public int MaxHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; RaisePropertyChanged(nameof(MaxHeight)); }
        }

        private int _minWidth;
        public int MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; RaisePropertyChanged(nameof(MinWidth)); }
        }

        private int _minHeight;
        public int MinHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; RaisePropertyChanged(nameof(MinHeight)); }
        }

        /// <summary>
        /// Null until assigned; the array is held by reference, so changing its elements raises
        /// nothing.
        /// </summary>
        private int[] _imageDataGridColumns;
        public int[] ImageDataGridColumns
        {
            get { return _imageDataGridColumns; }
            set { _imageDataGridColumns = value; }
        }

        private int _copyCount;
        public int CopyCount
        {
            get { return _copyCount; }
            set { _copyCount = value; }
        }
        public string Version { get; set; }     // DB 버젼

        private int _imageCh;
        /// <summary> Image 데이터의 채널 수 </summary>
        public int ImageCh
        {
            get { return _imageCh; }
            set { _imageCh = value; }
        }
    }
}
