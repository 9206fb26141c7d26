/*
 * Describes one image entry of a project: its files, set, tag, user labels, masks, class, size and
 * format, crop and region, memo and log, training state, and the evaluation results attached after
 * testing. Every setter stores the value directly, and most raise a change notice on every
 * assignment. A few list and map properties raise none, so swapping them does not refresh
 * bindings. Properties marked JsonIgnore, such as detected labels, probability, uncertainty,
 * scores and the OCL contours, are skipped by Newtonsoft serialization. They exist only in memory
 * and come back at their defaults after a saved project is read. The constructor gives each new
 * instance its own key and an empty probability list.
 */
using GalaSoft.MvvmLight;
using OxyPlot;
using DalmeDor.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalmeDor.Model.ProjectData
{
    public class ImageModel : ObservableObject
    {
        /// <summary>
        /// A running number kept apart from UniqueKey. Nothing here keeps it unique or in order.
        /// </summary>
        private int _num;
        private Guid _UniqueKey = Guid.Empty;
        /// <summary>
        /// Each entry carries its own Num and OrderInGroup, and the list order itself is not tied
        /// to them here.
        /// </summary>
        private ObservableCollection<ImagePathModel> _imageFiles;
        private string _firstName;
        private ImageSet _set;
        private TagModel _tag;
        private ObservableCollection<LabelModel> _labels;
        private ObservableCollection<LabelModel> _detectedLabels;
        private ObservableCollection<LabelModel> _masks;
        private ObservableCollection<LabelModel> _oclContours;
        private ObservableCollection<LabelModel> _oclGuides;
        private ClassModel _selectedClass;
        private ClassModel _detectedClass;
        private float? _noise;
        private float _prob;
        private float _uncert;
        private int _imageWidth;
        private int _imageHeight;
        private int _imageCh;
        private int _imageBit;
        private AreaModel _roi;
        private AreaModel _crop;
        private string _systemLog;
        /// <summary>
        /// Starts as an empty string, so bindings and writers see text rather than null. The system
        /// log has no such default and starts null.
        /// </summary>
        private string _imageMemo = string.Empty;
        private bool _isTrained;
        private bool _isTested;
        private List<double> _totalProbability;
        private bool _isResized;
        private bool _isCropped;
        private double _maxScore;
        private double _minScore;
        private List<string> _visualHeatmapPaths;
        private int _tempResizeWidth;
        private int _tempResizeHeight;
        private MapModel _visualDebug;
        private MapModel _uncerMapPath;
        private MapModel _probMapPath;
        private bool _isSelected;
        private bool _isInsertedOclData;
        private List<DataPoint> _oclMapDatas;
        private double _oclThreshold;
        private OclFilterModel _oclFiltering;

        public int Num
        {
            get { return _num; }
            set
            {
                _num = value;
                RaisePropertyChanged("Num");
            }
        }
        /// <summary>
        /// Serialized, so when Newtonsoft reads a saved image it first runs the constructor, which
        /// makes a fresh key. This setter then replaces it with the stored key, so the saved
        /// identity survives a reload.
        /// </summary>
        public Guid UniqueKey
        {
            get { return _UniqueKey; }
            set
            {
                _UniqueKey = value;
                RaisePropertyChanged("UniqueKey");
            }
        }
        public ObservableCollection<ImagePathModel> ImageFiles
        {
            get { return _imageFiles; }
            set
            {
                _imageFiles = value;
                RaisePropertyChanged("ImageFiles");
            }
        }
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                RaisePropertyChanged("FirstName");
            }
        }
        public ImageSet Set
        {
            get { return _set; }
            set
            {
                _set = value;
                RaisePropertyChanged("Set");
            }
        }
        public TagModel Tag
        {
            get { return _tag; }
            set
            {
                _tag = value;
                RaisePropertyChanged("Tag");
            }
        }
        /// <summary>
        /// Saved with the image and starts null. Nothing here creates the collection, so code
        /// adding labels must assign one first.
        /// </summary>
        public ObservableCollection<LabelModel> UserLabels
        {
            get { return _labels; }
            set
            {
                _labels = value;
                RaisePropertyChanged("UserLabels");
            }
        }
        /// <summary>
        /// Not saved, unlike UserLabels and Masks. After a reload this collection is null until
        /// results are assigned again.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<LabelModel> DetectedLabels
        {
            get { return _detectedLabels; }
            set
            {
                _detectedLabels = value;
                RaisePropertyChanged("DetectedLabels");
            }
        }
        public ObservableCollection<LabelModel> Masks
        {
            get { return _masks; }
            set
            {
                _masks = value;
                RaisePropertyChanged("Masks");
            }
        }
        [JsonIgnore]
        public ObservableCollection<LabelModel> OclContours
        {
            get { return _oclContours; }
            set
            {
                _oclContours = value;
                RaisePropertyChanged("OclContours");
            }
        }
        [JsonIgnore]
        public ObservableCollection<LabelModel> OclGuides
        {
            get { return _oclGuides; }
            set
            {
                _oclGuides = value;
                RaisePropertyChanged("OclGuides");
            }
        }
        public ClassModel SelectedClass
        {
            get { return _selectedClass; }
            set
            {
                _selectedClass = value;
                RaisePropertyChanged("SelectedClass");
            }
        }
        [JsonIgnore]
        public ClassModel DetectedClass
        {
            get { return _detectedClass; }
            set
            {
                _detectedClass = value;
                RaisePropertyChanged("DetectedClass");
            }
        }
        /// <summary>
        /// Nullable, so a missing value is kept apart from zero, and null stays null through a save
        /// and reload.
        /// </summary>
        public float? Noise
        {
            get { return _noise; }
            set
            {
                _noise = value;
                RaisePropertyChanged("Noise");
            }
        }
        /// <summary>
        /// Kept only in memory, like Uncertainty, MaxScore and MinScore, so all four read zero
        /// after a reload.
        /// </summary>
        [JsonIgnore]
        public float Probability
        {
            get { return _prob; }
            set
            {
                _prob = value;
                RaisePropertyChanged("Probability");
            }
        }
        [JsonIgnore]
        public float Uncertainty
        {
            get { return _uncert; }
            set
            {
                _uncert = value;
                RaisePropertyChanged("Uncertainty");
            }
        }
        public int ImageWidth
        {
            get { return _imageWidth; }
            set
            {
                _imageWidth = value;
                RaisePropertyChanged("ImageWidth");
            }
        }
        public int ImageHeight
        {
            get { return _imageHeight; }
            set
            {
                _imageHeight = value;
                RaisePropertyChanged("ImageHeight");
            }
        }
        public int ImageChannel
        {
            get { return _imageCh; }
            set
            {
                _imageCh = value;
                RaisePropertyChanged("ImageChannel");
            }
        }
        public int ImageBit
        {
            get { return _imageBit; }
            set
            {
                _imageBit = value;
                RaisePropertyChanged("ImageBit");
            }
        }
        /// <summary>
        /// ROI, CROP and IsCropped are all serialized, but this class does not tie IsCropped to
        /// whether CROP is set. Code that crops must update both.
        /// </summary>
        public AreaModel ROI
        {
            get { return _roi; }
            set
            {
                _roi = value;
                RaisePropertyChanged("ROI");
            }
        }
        public AreaModel CROP
        {
            get { return _crop; }
            set
            {
                _crop = value;
                RaisePropertyChanged("CROP");
            }
        }
        public string SystemLog
        {
            get { return _systemLog; }
            set
            {
                _systemLog = value;
                RaisePropertyChanged("SystemLog");
            }
        }
        public string ImageMemo
        {
            get { return _imageMemo; }
            set
            {
                _imageMemo = value;
                RaisePropertyChanged("ImageMemo");
            }
        }
        public bool IsTrained
        {
            get { return _isTrained; }
            set
            {
                _isTrained = value;
                RaisePropertyChanged("IsTrained");
            }
        }
        /// <summary>
        /// Unlike IsTrained, which is saved, this flag is not serialized and reads false after a
        /// project is reopened.
        /// </summary>
        [JsonIgnore]
        public bool IsTested
        {
            get { return _isTested; }
            set
            {
                _isTested = value;
                RaisePropertyChanged("IsTested");
            }
        }
        /// <summary>
        /// Has no change notice and is not saved. The constructor sets an empty list, and because
        /// JSON ignores the property, a reloaded image keeps that empty list rather than null.
        /// </summary>
        [JsonIgnore]
        public List<double> TotalProbability
        {
            get { return _totalProbability; }
            set
            {
                _totalProbability = value;
            }
        }
        public bool IsResized
        {
            get { return _isResized; }
            set
            {
                _isResized = value;
                RaisePropertyChanged("IsResized");
            }
        }
        public bool IsCropped
        {
            get { return _isCropped; }
            set
            {
                _isCropped = value;
                RaisePropertyChanged("IsCropped");
            }
        }
        [JsonIgnore]
        public double MaxScore
        {
            get { return _maxScore; }
            set
            {
                _maxScore = value;
                RaisePropertyChanged("MaxScore");
            }
        }
        [JsonIgnore]
        public double MinScore
        {
            get { return _minScore; }
            set
            {
                _minScore = value;
                RaisePropertyChanged("MinScore");
            }
        }
        /// <summary>
        /// Neither saved nor announced and starts null, so readers must check it before
        /// enumerating.
        /// </summary>
        [JsonIgnore]
        public List<string> VisualHeatmapPaths
        {
            get { return _visualHeatmapPaths; }
            set
            {
                _visualHeatmapPaths = value;
            }
        }
        /// <summary>
        /// These two sizes are kept only in memory and read zero after a reload. Nothing here
        /// relates them to ImageWidth and ImageHeight.
        /// </summary>
        [JsonIgnore]
        public int TempResizeWidth
        {
            get { return _tempResizeWidth; }
            set
            {
                _tempResizeWidth = value;
                RaisePropertyChanged("TempResizeWidth");
            }
        }
        [JsonIgnore]
        public int TempResizeHeight
        {
            get { return _tempResizeHeight; }
            set
            {
                _tempResizeHeight = value;
                RaisePropertyChanged("TempResizeHeight");
            }
        }
        /// <summary>
        /// Auto-property with no change notice and not saved. It reads false on reload, and bound
        /// views will not see changes to it.
        /// </summary>
        [JsonIgnore]
        public bool IsHighResolution { get; set; }
        /// <summary>
        /// The three map properties are saved with the image but raise no change notice, so a view
        /// bound to them refreshes only when something else triggers it.
        /// </summary>
        public MapModel VisualDebug
        {
            get { return _visualDebug; }
            set
            {
                _visualDebug = value;
            }
        }
        public MapModel UncerMapData
        {
            get { return _uncerMapPath; }
            set
            {
                _uncerMapPath = value;
            }
        }
        public MapModel ProbMapData
        {
            get { return _probMapPath; }
            set
            {
                _probMapPath = value;
            }
        }
        [JsonIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// Neither saved nor announced, and reads false after a reload.
        /// </summary>
        [JsonIgnore]
        public bool IsInsertedOclData
        {
            get { return _isInsertedOclData; }
            set
            {
                _isInsertedOclData = value;
            }
        }
        /// <summary>
        /// Neither saved nor announced, and starts null.
        /// </summary>
        [JsonIgnore]
        public List<DataPoint> OclMapDatas
        {
            get { return _oclMapDatas; }
            set
            {
                _oclMapDatas = value;
            }
        }
        /// <summary>
        /// Unlike the OCL map data and contours, the threshold and filter settings are saved with
        /// the image.
        /// </summary>
        public double OclThreshold
        {
            get { return _oclThreshold; }
            set
            {
                _oclThreshold = value;
                RaisePropertyChanged("OclThreshold");
            }
        }
        /// <summary>
        /// Starts null. Nothing here creates a default filter, so readers must check it before use.
        /// </summary>
        public OclFilterModel OclFiltering
        {
            get { return _oclFiltering; }
            set
            {
                _oclFiltering = value;
                RaisePropertyChanged("OclFiltering");
            }
        }

        /// <summary>
        /// Runs for every new image and also when Newtonsoft rebuilds one from JSON. Serialized
        /// properties then overwrite what it set, while JsonIgnore properties keep these values or
        /// their defaults.
        /// </summary>
        public ImageModel()
        {
            UniqueKey = Guid.NewGuid();
            TotalProbability = new List<double>();
        }
    }
}
