/*
 * Holds the bindable data for one trained model record: training settings, augmentation switches,
 * loss history, per-image evaluation results, confusion matrices and per-class precision and
 * recall. Each setter stores the value and then raises PropertyChanged through the MvvmLight
 * ObservableObject base. It does not compare old and new values, so a repeated assignment still
 * refreshes WPF bindings. Newtonsoft.Json leaves out members marked JsonIgnore when it writes the
 * model. TrainModel's constructors build settings objects and empty result containers, and Clone
 * copies the settings into a fresh instance while leaving the results empty.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using DalmeDor.Model.ProjectData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace DalmeDor.Model.OldData.TrainModels
{
    /// <summary>
    /// One trained model with its settings and results. Both constructors give it a non-null
    /// Augmentation and TrainParameter, empty TestParameterOfTrain and TestParameterOfTest lists,
    /// and empty evaluation containers. ClassList, TsnePositions, Loss, Epochs, TrainNetwork, the
    /// matrix lists and PrecisionRecalls start as null and are filled by callers.
    /// </summary>
    public class TrainModel : ObservableObject
    {
        /// <summary>
        /// Private, so outside code must pass a ProjectType. Clone uses this constructor through
        /// its object initializer and then sets _projectType itself; without that assignment the
        /// field would keep the enum's default value.
        /// </summary>
        private TrainModel()
        {
            Augmentation = new AugmentationModel();
            TrainParameter = new TrainParameterModel();
            TestParameterOfTrain = new List<TestParameterModel>();
            TestParameterOfTest = new List<TestParameterModel>();
            InitializeTestData();
        }

        /// <summary>
        /// Stores the project type first, then builds the same defaults as the private constructor.
        /// InitializeTestData runs last so the result containers exist before the constructed
        /// object is handed back.
        /// </summary>
        public TrainModel(ProjectType projectType)
        {
            this._projectType = projectType;
            Augmentation = new AugmentationModel();
            TrainParameter = new TrainParameterModel();
            TestParameterOfTrain = new List<TestParameterModel>();
            TestParameterOfTest = new List<TestParameterModel>();
            InitializeTestData();
        }

        /// <summary>
        /// UI-only switch. JsonIgnore keeps it out of saved data and Clone does not copy it, so a
        /// deserialized or cloned model starts with it false.
        /// </summary>
        private bool _ShowTrainVisualDebugger = false;
        [JsonIgnore]
        public bool ShowTrainVisualDebugger
        {
            get
            {
                return _ShowTrainVisualDebugger;
            }
            set
            {
                _ShowTrainVisualDebugger = value;
                RaisePropertyChanged("ShowTrainVisualDebugger");
            }
        }

        /// <summary>
        /// Handled like ShowTrainVisualDebugger, for the test side: not serialized, not cloned,
        /// starts false.
        /// </summary>
        private bool _ShowTestVisualDebugger = false;
        [JsonIgnore]
        public bool ShowTestVisualDebugger
        {
            get
            {
                return _ShowTestVisualDebugger;
            }
            set
            {
                _ShowTestVisualDebugger = value;
                RaisePropertyChanged("ShowTestVisualDebugger");
            }
        }

        /// <summary>
        /// A public field rather than a property, so assigning it raises no change notification.
        /// Within this file it is set by the public constructor and by Clone. Because of
        /// JsonIgnore, a model read back from JSON does not get its value from the file.
        /// </summary>
        [JsonIgnore] public ProjectType _projectType;
        /// <summary>
        /// Auto-property with no notification and no initializer. It stays null until assigned, and
        /// Clone checks for null before copying it item by item.
        /// </summary>
        public List<TsneModel> TsnePositions { get; set; }

        /// <summary>
        /// The five OneClass settings default to threshold 0.01, minimum height and width 0, kernel
        /// size 16 and stride 8. Nothing here checks their ranges, and Clone copies all five.
        /// </summary>
        private double _oneClassThreshold = 0.01;
        public double OneClassThreshold
        {
            get
            {
                return _oneClassThreshold;
            }
            set
            {
                _oneClassThreshold = value;
                RaisePropertyChanged("OneClassThreshold");
            }
        }

        private int _oneClassMinHeight = 0;
        public int OneClassMinHeight
        {
            get
            {
                return _oneClassMinHeight;
            }
            set
            {
                _oneClassMinHeight = value;
                RaisePropertyChanged("OneClassMinHeight");
            }
        }

        private int _oneClassMinWidth = 0;
        public int OneClassMinWidth
        {
            get
            {
                return _oneClassMinWidth;
            }
            set
            {
                _oneClassMinWidth = value;
                RaisePropertyChanged("OneClassMinWidth");
            }
        }

        private int _oneClassKernelSize = 16;
        public int OneClassKernelSize
        {
            get
            {
                return _oneClassKernelSize;
            }
            set
            {
                _oneClassKernelSize = value;
                RaisePropertyChanged("OneClassKernelSize");
            }
        }

        private int _oneClassStride = 8;
        public int OneClassStride
        {
            get
            {
                return _oneClassStride;
            }
            set
            {
                _oneClassStride = value;
                RaisePropertyChanged("OneClassStride");
            }
        }

        private int _num;
        public int Num
        {
            get
            {
                return _num;
            }
            set
            {
                _num = value;
                RaisePropertyChanged("Num");
            }
        }

        private string _modelName;
        public string ModelName
        {
            get
            {
                return _modelName;
            }
            set
            {
                _modelName = value;
                RaisePropertyChanged("ModelName");
            }
        }

        /// <summary>
        /// A string, not System.Guid. Clone copies it unchanged, so an original and its clone carry
        /// the same identifier until a caller assigns a new one.
        /// </summary>
        private string _guid;
        public string Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
                RaisePropertyChanged("Guid");
            }
        }

        private double _bestLoss;
        public double BestLoss
        {
            get
            {
                return _bestLoss;
            }
            set
            {
                _bestLoss = value;
                RaisePropertyChanged("BestLoss");
            }
        }

        /// <summary>
        /// Typed double and defaulting to 0; Clone copies it along with BestLoss.
        /// </summary>
        private double _bestEpoch = 0;
        public double BestEpoch
        {
            get
            {
                return _bestEpoch;
            }
            set
            {
                _bestEpoch = value;
                RaisePropertyChanged("BestEpoch");
            }
        }

        /// <summary>
        /// Kept as a plain string; no parsing or format check happens here.
        /// </summary>
        private string _creationDate;
        public string CreationDate
        {
            get
            {
                return _creationDate;
            }
            set
            {
                _creationDate = value;
                RaisePropertyChanged("CreationDate");
            }
        }

        private int _trainCount;
        public int TrainCount
        {
            get
            {
                return _trainCount;
            }
            set
            {
                _trainCount = value;
                RaisePropertyChanged("TrainCount");
            }
        }

        private int _testCount;
        public int TestCount
        {
            get
            {
                return _testCount;
            }
            set
            {
                _testCount = value;
                RaisePropertyChanged("TestCount");
            }
        }

        /// <summary>
        /// TrainTime and TrainTimeString are independent fields. Setting one does not update the
        /// other, and Clone copies both as they are.
        /// </summary>
        private TimeSpan _trainTime;
        public TimeSpan TrainTime
        {
            get
            {
                return _trainTime;
            }
            set
            {
                _trainTime = value;
                RaisePropertyChanged("TrainTime");
            }
        }

        private string _trainTimeString;
        public string TrainTimeString
        {
            get
            {
                return _trainTimeString;
            }
            set
            {
                _trainTimeString = value;
                RaisePropertyChanged("TrainTimeString");
            }
        }

        private string _comment;
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
                RaisePropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Clone does not copy IsSelected, so a clone starts unselected. IsImported, by contrast,
        /// is copied.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private bool _isImported;
        public bool IsImported
        {
            get
            {
                return _isImported;
            }
            set
            {
                _isImported = value;
                RaisePropertyChanged("IsImported");
            }
        }

        /// <summary>
        /// Unlike the two Show...VisualDebugger flags, this one has no JsonIgnore and is copied by
        /// Clone, so it is saved and travels with the model.
        /// </summary>
        private bool _IsVisualDebugger;
        public bool IsVisualDebugger
        {
            get
            {
                return _IsVisualDebugger;
            }
            set
            {
                _IsVisualDebugger = value;
                RaisePropertyChanged("IsVisualDebugger");
            }
        }
        /// <summary>
        /// Both constructors set this, but the setter accepts null. Clone reads Augmentation's
        /// members without a null check, so it throws NullReferenceException if this is null when
        /// Clone runs.
        /// </summary>
        private AugmentationModel _augmentation;
        public AugmentationModel Augmentation
        {
            get
            {
                return _augmentation;
            }
            set
            {
                _augmentation = value;
                RaisePropertyChanged("Augmentation");
            }
        }

        /// <summary>
        /// Same rule as Augmentation: Clone reads TrainParameter's members directly, so it has to
        /// be non-null when Clone runs.
        /// </summary>
        private TrainParameterModel _trainParameter;
        public TrainParameterModel TrainParameter
        {
            get
            {
                return _trainParameter;
            }
            set
            {
                _trainParameter = value;
                RaisePropertyChanged("TrainParameter");
            }
        }

        /// <summary>
        /// Starts as an empty list. Clone copies each entry through TestParameterModel.Clone, so
        /// the clone and the original never share this list. Adding items to a List raises no
        /// notification; only replacing the whole list does.
        /// </summary>
        private List<TestParameterModel> _testParameterOfTrain;
        public List<TestParameterModel> TestParameterOfTrain
        {
            get
            {
                return _testParameterOfTrain;
            }
            set
            {
                _testParameterOfTrain = value;
                RaisePropertyChanged("TestParameterOfTrain");
            }
        }

        /// <summary>
        /// Handled the same way as TestParameterOfTrain, for the test side.
        /// </summary>
        private List<TestParameterModel> _testParameterOfTest;
        public List<TestParameterModel> TestParameterOfTest
        {
            get
            {
                return _testParameterOfTest;
            }
            set
            {
                _testParameterOfTest = value;
                RaisePropertyChanged("TestParameterOfTest");
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged, so existing bindings do not see a replaced
        /// collection. Additions to the ObservableCollection itself still notify through its
        /// CollectionChanged event. Clone copies the values into a new collection, or keeps null as
        /// null.
        /// </summary>
        private ObservableCollection<double> _loss;
        public ObservableCollection<double> Loss
        {
            get
            {
                return _loss;
            }

            set
            {
                _loss = value;
            }
        }

        /// <summary>
        /// Same setter behaviour as Loss. Clone copies it the same way, so Loss and Epochs in a
        /// clone are separate collections from the original's.
        /// </summary>
        private ObservableCollection<double> _epochs;
        public ObservableCollection<double> Epochs
        {
            get
            {
                return _epochs;
            }

            set
            {
                _epochs = value;
            }
        }


        /// <summary>
        /// InitializeTestData replaces this with an empty collection. Clone does not copy its
        /// contents, so a clone's test results are always empty.
        /// </summary>
        private ObservableCollection<EvalResultModel> _evalResultOfTest;
        public ObservableCollection<EvalResultModel> EvalResultsOfTest
        {
            get
            {
                return _evalResultOfTest;
            }
            set
            {
                _evalResultOfTest = value;
                RaisePropertyChanged("EvalResultsOfTest");
            }
        }

        /// <summary>
        /// Same lifecycle as EvalResultsOfTest, for the training set.
        /// </summary>
        private ObservableCollection<EvalResultModel> _evalResultOfTrain;
        public ObservableCollection<EvalResultModel> EvalResultsOfTrain
        {
            get
            {
                return _evalResultOfTrain;
            }
            set
            {
                _evalResultOfTrain = value;
                RaisePropertyChanged("EvalResultsOfTrain");
            }
        }

        /// <summary>
        /// Null until assigned. When it is set, Clone builds a new collection and passes each class
        /// through CloneService.CloneClass.
        /// </summary>
        private ObservableCollection<ClassModel> _classList;
        public ObservableCollection<ClassModel> ClassList
        {
            get
            {
                return _classList;
            }
            set
            {
                _classList = value;
                RaisePropertyChanged("ClassList");
            }
        }

        /// <summary>
        /// InitializeTestData assigns a new ConfusionMatrixModel here and to ConfusionMatrixOfTest.
        /// Clone leaves the clone with those fresh matrices instead of copying the source's.
        /// </summary>
        private ConfusionMatrixModel _confusionMatrixOfTrain;
        public ConfusionMatrixModel ConfusionMatrixOfTrain
        {
            get
            {
                return _confusionMatrixOfTrain;
            }
            set
            {
                _confusionMatrixOfTrain = value;
                RaisePropertyChanged("ConfusionMatrixOfTrain");
            }
        }

        private ConfusionMatrixModel _confusionMatrixOfTest;
        public ConfusionMatrixModel ConfusionMatrixOfTest
        {
            get
            {
                return _confusionMatrixOfTest;
            }
            set
            {
                _confusionMatrixOfTest = value;
                RaisePropertyChanged("ConfusionMatrixOfTest");
            }
        }

        /// <summary>
        /// A third result collection besides the train and test ones. InitializeTestData also
        /// resets it, and Clone does not copy it.
        /// </summary>
        private ObservableCollection<EvalResultModel> _evalResults;
        public ObservableCollection<EvalResultModel> EvalResults
        {
            get
            {
                return _evalResults;
            }
            set
            {
                _evalResults = value;
                RaisePropertyChanged("EvalResults");
            }
        }

        /// <summary>
        /// The matrix data below comes in four groups: ConfusionMatrix, CmLabel, CmWideLabel and
        /// CmImage. Each group has a row-header list, a column-header list and a list of rows of
        /// doubles. All start null, InitializeTestData does not reset them, and Clone does not copy
        /// them. Nothing here checks that the header counts match the matrix size.
        /// </summary>
        private List<string> _confusionMatrixRowHeaders;
        public List<string> ConfusionMatrixRowHeaders
        {
            get
            {
                return _confusionMatrixRowHeaders;
            }
            set
            {
                _confusionMatrixRowHeaders = value;
                RaisePropertyChanged("ConfusionMatrixRowHeaders");
            }
        }
        private List<string> _confusionMatirxColumnHeaders;
        public List<string> ConfusionMatrixColumnHeaders
        {
            get
            {
                return _confusionMatirxColumnHeaders;
            }
            set
            {
                _confusionMatirxColumnHeaders = value;
                RaisePropertyChanged("ConfusionMatrixColumnHeaders");
            }
        }
        private List<List<double>> _confusionMatrixValues;
        public List<List<double>> ConfusionMatrixValues
        {
            get
            {
                return _confusionMatrixValues;
            }
            set
            {
                _confusionMatrixValues = value;
                RaisePropertyChanged("ConfusionMatrixValues");
            }
        }

        private List<string> _cmLabelRowHeaders;
        public List<string> CmLabelRowHeaders
        {
            get
            {
                return _cmLabelRowHeaders;
            }
            set
            {
                _cmLabelRowHeaders = value;
                RaisePropertyChanged("CmLabelRowHeaders");
            }
        }
        private List<string> _cmLabelColumnHeaders;
        public List<string> CmLabelColumnHeaders
        {
            get
            {
                return _cmLabelColumnHeaders;
            }
            set
            {
                _cmLabelColumnHeaders = value;
                RaisePropertyChanged("CmLabelColumnHeaders");
            }
        }
        private List<List<double>> _cmLabelMatrixValues;
        public List<List<double>> CmLabelMatrixValues
        {
            get
            {
                return _cmLabelMatrixValues;
            }
            set
            {
                _cmLabelMatrixValues = value;
                RaisePropertyChanged("CmLabelMatrixValues");
            }
        }

        private List<string> _cmWideLabelRowHeaders;
        public List<string> CmWideLabelRowHeaders
        {
            get
            {
                return _cmWideLabelRowHeaders;
            }
            set
            {
                _cmWideLabelRowHeaders = value;
                RaisePropertyChanged("CmWideLabelRowHeaders");
            }
        }
        private List<string> _cmWideLabelColumnHeaders;
        public List<string> CmWideLabelColumnHeaders
        {
            get
            {
                return _cmWideLabelColumnHeaders;
            }
            set
            {
                _cmWideLabelColumnHeaders = value;
                RaisePropertyChanged("CmWideLabelColumnHeaders");
            }
        }
        private List<List<double>> _cmWideLabelMatrixValues;
        public List<List<double>> CmWideLabelMatrixValues
        {
            get
            {
                return _cmWideLabelMatrixValues;
            }
            set
            {
                _cmWideLabelMatrixValues = value;
                RaisePropertyChanged("CmWideLabelMatrixValues");
            }
        }

        private List<string> _cmImageRowHeaders;
        public List<string> CmImageRowHeaders
        {
            get
            {
                return _cmImageRowHeaders;
            }
            set
            {
                _cmImageRowHeaders = value;
                RaisePropertyChanged("CmImageRowHeaders");
            }
        }
        private List<string> _cmImageColumnHeaders;
        public List<string> CmImageColumnHeaders
        {
            get
            {
                return _cmImageColumnHeaders;
            }
            set
            {
                _cmImageColumnHeaders = value;
                RaisePropertyChanged("CmImageColumnHeaders");
            }
        }
        private List<List<double>> _cmImageMatrixValues;
        public List<List<double>> CmImageMatrixValues
        {
            get
            {
                return _cmImageMatrixValues;
            }
            set
            {
                _cmImageMatrixValues = value;
                RaisePropertyChanged("CmImageMatrixValues");
            }
        }

        /// <summary>
        /// Null until assigned. InitializeTestData does not reset it and Clone does not copy it.
        /// </summary>
        private ObservableCollection<PrecisionRecall> _precisionRecalls;
        public ObservableCollection<PrecisionRecall> PrecisionRecalls
        {
            get
            {
                return _precisionRecalls;
            }
            set
            {
                _precisionRecalls = value;
                RaisePropertyChanged("PrecisionRecalls");
            }
        }

        /// <summary>
        /// ActualClassTotalCount and PredictedClassTotalCount are plain stored totals set by
        /// callers. Nothing here sums them from PrecisionRecalls, and Clone leaves them at 0.
        /// </summary>
        private int _actualClassTotalCount;
        public int ActualClassTotalCount
        {
            get
            {
                return _actualClassTotalCount;
            }
            set
            {
                _actualClassTotalCount = value;
                RaisePropertyChanged("ActualClassTotalCount");
            }
        }

        private int _predictedClassTotalCount;
        public int PredictedClassTotalCount
        {
            get
            {
                return _predictedClassTotalCount;
            }
            set
            {
                _predictedClassTotalCount = value;
                RaisePropertyChanged("PredictedClassTotalCount");
            }
        }

        /// <summary>
        /// Clone never leaves this null. A null source becomes new NetworkDataModel(0, 0, 0);
        /// otherwise the source's Clone result is cast back to NetworkDataModel.
        /// </summary>
        private NetworkDataModel _trainNetwork;
        public NetworkDataModel TrainNetwork
        {
            get
            {
                return _trainNetwork;
            }
            set
            {
                _trainNetwork = value;
                RaisePropertyChanged("TrainNetwork");
            }
        }

        /// <summary>
        /// Not copied by Clone, so a clone reports false whatever the source holds.
        /// </summary>
        private bool _isOldModel;
        public bool IsOldModel
        {
            get
            {
                return _isOldModel;
            }
            set
            {
                _isOldModel = value;
                RaisePropertyChanged("IsOldModel");
            }
        }

        /// <summary>
        /// Replaces the three evaluation collections and both confusion matrices with new empty
        /// instances. Each goes through its setter, so bound views switch to the empty objects.
        /// ClassList, the header and matrix lists, PrecisionRecalls and the totals are left
        /// untouched. Both constructors call it; calling it later discards the results held in
        /// these five properties.
        /// </summary>
        public void InitializeTestData()
        {
            EvalResults = new ObservableCollection<EvalResultModel>();
            EvalResultsOfTrain = new ObservableCollection<EvalResultModel>();
            ConfusionMatrixOfTrain = new ConfusionMatrixModel();
            EvalResultsOfTest = new ObservableCollection<EvalResultModel>();
            ConfusionMatrixOfTest = new ConfusionMatrixModel();
        }

        /// <summary>
        /// Copies the settings and training history into a new TrainModel. Scalars are assigned and
        /// Loss and Epochs get new collections. TrainNetwork, ClassList, the test parameter lists
        /// and TrainContinuous go through their own clone methods, while TrainParameter and
        /// Augmentation are rebuilt field by field. Evaluation results, confusion matrices and
        /// precision data are not carried over.
        /// </summary>
        public TrainModel Clone()
        {
            // The private constructor runs before the initializer, so the clone first gets default
            // settings and empty results, and the initializer then overwrites the settings.
            // Members left out of the inner TrainParameterModel initializer, such as AnchorList
            // and GpuDeviceList, stay null in the clone.
            TrainModel result = new TrainModel
            {
                // Detail Train Info
                Num = Num,
                ModelName = ModelName,
                Guid = Guid,
                BestLoss = BestLoss,
                BestEpoch = BestEpoch,
                CreationDate = CreationDate,
                TrainCount = TrainCount,
                TestCount = TestCount,
                TrainTime = TrainTime,
                TrainTimeString = TrainTimeString,
                TrainNetwork = (TrainNetwork == null) ? new NetworkDataModel(0, 0, 0) : (NetworkDataModel)TrainNetwork.Clone(),
                IsImported = IsImported,
                Comment = Comment,
                Loss = Loss == null ? null : new ObservableCollection<double>(Loss),
                Epochs = Epochs == null ? null : new ObservableCollection<double>(Epochs),
                TrainParameter = new TrainParameterModel
                {
                    SelectedPatchSizeIndex = TrainParameter.SelectedPatchSizeIndex,
                    ValidationRatio = TrainParameter.ValidationRatio,
                    Stride = TrainParameter.Stride,
                    Iteration = TrainParameter.Iteration,
                    Epoch = TrainParameter.Epoch,
                    SelectedNetworkCapacityIndex = TrainParameter.SelectedNetworkCapacityIndex,
                    ModelType = TrainParameter.ModelType,
                    LearningType = TrainParameter.LearningType,
                    ModelSelectionCount = TrainParameter.ModelSelectionCount,
                    Patience = TrainParameter.Patience,
                    MinEpoch = TrainParameter.MinEpoch,
                    Perplexity = TrainParameter.Perplexity,
                    TrainContinuous = (TrainParameter.TrainContinuous == null) ? null : (TrainContinuousModel)TrainParameter.TrainContinuous.Clone()
                },
                Augmentation = new AugmentationModel
                {
                    LRflip = Augmentation.LRflip,
                    UDflip = Augmentation.UDflip,
                    Rot90 = Augmentation.Rot90,
                    Rot90IsEnabled = Augmentation.Rot90IsEnabled,
                    Contrast = Augmentation.Contrast,
                    ContrastAugLevel = Augmentation.ContrastAugLevel,
                    Brightness = Augmentation.Brightness,
                    BrightnessAugLevel = Augmentation.BrightnessAugLevel,
                    ZoomIn = Augmentation.ZoomIn,
                    Sharpen = Augmentation.Sharpen,
                    SharpenAugLevel = Augmentation.SharpenAugLevel,
                    Blur = Augmentation.Blur,
                    BlurAugLevel = Augmentation.BlurAugLevel,
                    Colorwise = Augmentation.Colorwise,
                    Gradation = Augmentation.Gradation,
                    Distortion = Augmentation.Distortion,
                    Rotation = Augmentation.Rotation,
                    RotationIsEnabled = Augmentation.RotationIsEnabled,
                    Noise = Augmentation.Noise,
                    NoiseAugLevel = Augmentation.NoiseAugLevel,
                    Occlusion = Augmentation.Occlusion,
                },
                IsVisualDebugger = IsVisualDebugger,
                OneClassThreshold = OneClassThreshold,
                OneClassMinHeight = OneClassMinHeight,
                OneClassMinWidth = OneClassMinWidth,
                OneClassKernelSize = OneClassKernelSize,
                OneClassStride = OneClassStride,
                _projectType = this._projectType
            };

            // Done after the initializer because the selection may be null. When it is present,
            // the clone gets a new GpuDeviceModel with the same id, name and type; when it is
            // null, the clone's selection stays null.
            if (TrainParameter.SelectedGpuDevice != null)
            {
                result.TrainParameter.SelectedGpuDevice = new GpuDeviceModel
                {
                    DeviceId = TrainParameter.SelectedGpuDevice.DeviceId,
                    DeviceName = TrainParameter.SelectedGpuDevice.DeviceName,
                    DeviceType = TrainParameter.SelectedGpuDevice.DeviceType
                };
            }

            // A null ClassList stays null in the clone, because the private constructor never sets
            // it. An empty ClassList becomes a new empty collection.
            if (ClassList != null)
            {
                ObservableCollection<ClassModel> classList = new ObservableCollection<ClassModel>();
                foreach (ClassModel classItem in ClassList)
                {
                    classList.Add(CloneService.CloneClass(classItem));
                }
                result.ClassList = classList;
            }

            // Each position becomes a new TsneModel whose FileName, Position and ImageData are
            // assigned from the source item rather than cloned.
            if (TsnePositions != null)
            {
                List<TsneModel> tsnePositions = new List<TsneModel>();
                foreach (TsneModel item in TsnePositions)
                {
                    tsnePositions.Add(new TsneModel
                    {
                        FileName = item.FileName,
                        Position = item.Position,
                        ImageData = item.ImageData,
                    });
                }
                result.TsnePositions = tsnePositions;
            }

            // Overwrites the empty list made by the private constructor. If the source list is
            // null, the clone keeps that empty list rather than null.
            if (TestParameterOfTrain != null)
            {
                List<TestParameterModel> testParameterOfTrain = new List<TestParameterModel>();
                foreach (TestParameterModel testParameter in TestParameterOfTrain)
                {
                    testParameterOfTrain.Add((TestParameterModel)testParameter.Clone());
                }
                result.TestParameterOfTrain = testParameterOfTrain;
            }

            // Same as the block above, for the test side: a null source leaves the clone with an
            // empty list.
            if (TestParameterOfTest != null)
            {
                List<TestParameterModel> testParameterOfTest = new List<TestParameterModel>();
                foreach (TestParameterModel testParameter in TestParameterOfTest)
                {
                    testParameterOfTest.Add((TestParameterModel)testParameter.Clone());
                }
                result.TestParameterOfTest = testParameterOfTest;
            }

            return result;
        }
    }

    /// <summary>
    /// Per-class counts and ratios for one class. Nothing in this class computes Recall, Precision
    /// or the detection ratios from the counts. Callers set every field, so the ratios agree with
    /// the counts only if the caller keeps them in step.
    /// </summary>
    public class PrecisionRecall : ObservableObject
    {
        private string _className;
        public string ClassName
        {
            get
            {
                return _className;
            }
            set
            {
                _className = value;
                RaisePropertyChanged("ClassName");
            }
        }

        private int _classifiedAndLabeledCount;
        public int ClassifiedAndLabeledCount
        {
            get
            {
                return _classifiedAndLabeledCount;
            }
            set
            {
                _classifiedAndLabeledCount = value;
                RaisePropertyChanged("ClassifiedAndLabeledCount");
            }
        }

        private int _actualClassCount;
        public int ActualClassCount
        {
            get
            {
                return _actualClassCount;
            }
            set
            {
                _actualClassCount = value;
                RaisePropertyChanged("ActualClassCount");
            }
        }

        private int _predictedClassCount;
        public int PredictedClassCount
        {
            get
            {
                return _predictedClassCount;
            }
            set
            {
                _predictedClassCount = value;
                RaisePropertyChanged("PredictedClassCount");
            }
        }

        private double _recall;
        public double Recall
        {
            get
            {
                return _recall;
            }
            set
            {
                _recall = value;
                RaisePropertyChanged("Recall");
            }
        }

        private double _precision;
        public double Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                _precision = value;
                RaisePropertyChanged("Precision");
            }
        }

        private int _correctClassCount;
        public int CorrectClassCount
        {
            get
            {
                return _correctClassCount;
            }
            set
            {
                _correctClassCount = value;
                RaisePropertyChanged("CorrectClassCount");
            }
        }

        private int _missClassCount;
        public int MissClassCount
        {
            get
            {
                return _missClassCount;
            }
            set
            {
                _missClassCount = value;
                RaisePropertyChanged("MissClassCount");
            }
        }

        private int _falseClassCount;
        public int FalseClassCount
        {
            get
            {
                return _falseClassCount;
            }
            set
            {
                _falseClassCount = value;
                RaisePropertyChanged("FalseClassCount");
            }
        }

        private double _missDetectionRatio;
        public double MissDetectionRatio
        {
            get
            {
                return _missDetectionRatio;
            }
            set
            {
                _missDetectionRatio = value;
                RaisePropertyChanged("MissDetectionRatio");
            }
        }

        private double _falseDetectionRatio;
        public double FalseDetectionRatio
        {
            get
            {
                return _falseDetectionRatio;
            }
            set
            {
                _falseDetectionRatio = value;
                RaisePropertyChanged("FalseDetectionRatio");
            }
        }

        /// <summary>
        /// Leaves ClassName null and every number at 0; the other constructor sets only ClassName.
        /// </summary>
        public PrecisionRecall() { }

        public PrecisionRecall(string className)
        {
            this.ClassName = className;
        }
    }

    /// <summary>
    /// One evaluated image: its key, name, path and size, score range, probability and uncertainty
    /// maps, labeled and predicted classes and label lists, and heatmap paths. Every
    /// reference-typed member starts null.
    /// </summary>
    public class EvalResultModel : ObservableObject
    {
        /// <summary>
        /// System.Guid here, unlike the string Guid on TrainModel. As an auto-property it raises no
        /// change notification.
        /// </summary>
        public Guid ImageKey { get; set; }

        private string _imageName;
        /// <summary>
        /// Lowercase name. The string passed to RaisePropertyChanged matches it exactly, which a
        /// binding needs for the change to reach it, so the name and the string have to be renamed
        /// together.
        /// </summary>
        public string imageName
        {
            get
            {
                return _imageName;
            }
            set
            {
                _imageName = value;
                RaisePropertyChanged("imageName");
            }
        }

        private string _imagePath;
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        private int _imageWidth;
        public int ImageWidth
        {
            get
            {
                return _imageWidth;
            }
            set
            {
                _imageWidth = value;
                RaisePropertyChanged("ImageWidth");
            }
        }

        private int _imageHeight;
        public int ImageHeight
        {
            get
            {
                return _imageHeight;
            }
            set
            {
                _imageHeight = value;
                RaisePropertyChanged("ImageHeight");
            }
        }

        /// <summary>
        /// MinScore and MaxScore are stored as given; nothing here checks that MinScore does not
        /// exceed MaxScore.
        /// </summary>
        private double _minScore;
        public double MinScore
        {
            get
            {
                return _minScore;
            }
            set
            {
                _minScore = value;
                RaisePropertyChanged("MinScore");
            }
        }

        private double _maxScore;
        public double MaxScore
        {
            get
            {
                return _maxScore;
            }
            set
            {
                _maxScore = value;
                RaisePropertyChanged("MaxScore");
            }
        }

        /// <summary>
        /// ProbMap, MaxUncertainty and UncertaintyMap are auto-properties, so assigning them raises
        /// no PropertyChanged. The maps are flat lists of doubles with no width or height of their
        /// own; ImageWidth and ImageHeight are separate properties.
        /// </summary>
        public List<double> ProbMap { get; set; }
        public double MaxUncertainty { get; set; }
        public List<double> UncertaintyMap { get; set; }

        /// <summary>
        /// LabeledClass holds one class and LabeledList holds label objects. Each is set on its
        /// own, and nothing here keeps them in agreement.
        /// </summary>
        private ClassModel _labeledClass;
        public ClassModel LabeledClass
        {
            get
            {
                return _labeledClass;
            }
            set
            {
                _labeledClass = value;
                RaisePropertyChanged("LabeledClass");
            }
        }

        private ObservableCollection<LabelModel> _labeledList;
        public ObservableCollection<LabelModel> LabeledList
        {
            get
            {
                return _labeledList;
            }
            set
            {
                _labeledList = value;
                RaisePropertyChanged("LabeledList");
            }
        }


        /// <summary>
        /// PredictedClass and PredictedLabelList mirror the labeled pair and are likewise
        /// independent of each other.
        /// </summary>
        private ClassModel _predictedClass;
        public ClassModel PredictedClass
        {
            get
            {
                return _predictedClass;
            }
            set
            {
                _predictedClass = value;
                RaisePropertyChanged("PredictedClass");
            }
        }
        
        private ObservableCollection<LabelModel> _predictedLabelList;
        public ObservableCollection<LabelModel> PredictedLabelList
        {
            get
            {
                return _predictedLabelList;
            }
            set
            {
                _predictedLabelList = value;
                RaisePropertyChanged("PredictedLabelList");
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged, so assigning a new list does not refresh bindings.
        /// </summary>
        private List<string> _heatmapPaths;
        public List<string> HeatmapPaths
        {
            get
            {
                return _heatmapPaths;
            }
            set
            {
                _heatmapPaths = value;
            }
        }
    }

    /// <summary>
    /// Training settings. Patch dimensions are derived from ModelType and SelectedPatchSizeIndex on
    /// each read rather than stored. Defaults are validation ratio 20, stride 25, iteration 10000,
    /// epoch 100, perplexity 5, network capacity index 1 and model selection count 1.
    /// </summary>
    public class TrainParameterModel : ObservableObject
    {
        /// <summary>
        /// Maps ModelType and SelectedPatchSizeIndex to a height. For index 0 or 1, Sensitive gives
        /// 128 or 256, Contextual 256 or 512, and any other type 128 or 256. Any other index writes
        /// a console message and returns 128, even for Contextual: Contextual with index 2 yields
        /// 128, not 256.
        /// </summary>
        public int PatchH
        {
            get
            {
                if( this.ModelType == ModelType.Sensitive)
                {
                    if (SelectedPatchSizeIndex == 0)
                    {
                        return 128;
                    }
                    else if (SelectedPatchSizeIndex == 1)
                    {
                        return 256;
                    }
                }
                else if( this.ModelType == ModelType.Contextual)
                {
                    if (SelectedPatchSizeIndex == 0)
                    {
                        return 256;
                    }
                    else if (SelectedPatchSizeIndex == 1)
                    {
                        return 512;
                    }
                }
                else // general or not
                {
                    // Branch for every ModelType other than Sensitive and Contextual; it returns
                    // the same sizes as the Sensitive branch.
                    if (SelectedPatchSizeIndex == 0)
                    {
                        return 128;
                    }
                    else if (SelectedPatchSizeIndex == 1)
                    {
                        return 256;
                    }
                }
                // Reached only when the index is neither 0 nor 1, whatever the model type.
                Console.WriteLine("Unknown Patch Size : default 128x128");
                return 128;
            }
        }

        /// <summary>
        /// Uses the same table as PatchH, so width and height are always equal. A change to one
        /// table has to be made in the other for PatchSize to stay square.
        /// </summary>
        public int PatchW
        {
            get
            {
                if (this.ModelType == ModelType.Sensitive)
                {
                    if (SelectedPatchSizeIndex == 0)
                    {
                        return 128;
                    }
                    else if (SelectedPatchSizeIndex == 1)
                    {
                        return 256;
                    }
                }
                else if (this.ModelType == ModelType.Contextual)
                {
                    if (SelectedPatchSizeIndex == 0)
                    {
                        return 256;
                    }
                    else if (SelectedPatchSizeIndex == 1)
                    {
                        return 512;
                    }
                }
                else // general or not
                {
                    if (SelectedPatchSizeIndex == 0)
                    {
                        return 128;
                    }
                    else if (SelectedPatchSizeIndex == 1)
                    {
                        return 256;
                    }
                }
                Console.WriteLine("Unknown Patch Size : default 128x128");
                return 128;
            }
        }

        /// <summary>
        /// Width first, then height: for ModelType.Contextual with index 1 this gives "512 * 512".
        /// It is built on each read and has no change notification of its own.
        /// </summary>
        public string PatchSize
        {
            get
            {
                return string.Format("{0} * {1}", PatchW, PatchH);
            }
        }

        /// <summary>
        /// Returns the selected index itself, so index 1 means capacity 1; unlike patch size, there
        /// is no lookup table.
        /// </summary>
        public int NetworkCapacity
        {
            get
            {
                return SelectedNetworkCapacityIndex;
            }
        }

        /// <summary>
        /// Not range-checked, so values other than 0 and 1 fall through to the 128 default in
        /// PatchH and PatchW. The setter raises only SelectedPatchSizeIndex, not PatchH, PatchW or
        /// PatchSize.
        /// </summary>
        private int _selectedPatchSizeIndex = 0;
        public int SelectedPatchSizeIndex
        {
            get
            {
                return _selectedPatchSizeIndex;
            }
            set
            {
                _selectedPatchSizeIndex = value;

                RaisePropertyChanged("SelectedPatchSizeIndex");
            }
        }

        /// <summary>
        /// Always returns 3; it is not stored or settable.
        /// </summary>
        public int PatchC
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Defaults to 20. The setter raises any value below 1 to 1, so 0 and -5 both become 1;
        /// there is no upper bound.
        /// </summary>
        private int _validationRatio = 20;
        public int ValidationRatio
        {
            get
            {
                return _validationRatio;
            }
            set
            {
                if (value < 1)
                {
                    _validationRatio = 1;
                }
                else
                {
                    _validationRatio = value;
                }
                RaisePropertyChanged("ValidationRatio");
            }
        }

        /// <summary>
        /// Separate from TrainModel.OneClassStride; this one defaults to 25 and is copied by
        /// TrainModel.Clone.
        /// </summary>
        private int _stride = 25;
        public int Stride
        {
            get
            {
                return _stride;
            }
            set
            {
                _stride = value;
                RaisePropertyChanged("Stride");
            }
        }

        private int _iteration = 10000;
        public int Iteration
        {
            get
            {
                return _iteration;
            }
            set
            {
                _iteration = value;
                RaisePropertyChanged("Iteration");
            }
        }

        /// <summary>
        /// Changing the type changes PatchH, PatchW and PatchSize, but the setter announces only
        /// ModelType.
        /// </summary>
        private ModelType _modelType;
        public ModelType ModelType
        {
            get
            {
                return _modelType;
            }
            set
            {
                _modelType = value;
                RaisePropertyChanged("ModelType");
            }
        }

        /// <summary>
        /// Uses the enum's default value until set; Clone copies it with ModelType.
        /// </summary>
        private LearningType _learningType;
        public LearningType LearningType
        {
            get
            {
                return _learningType;
            }
            set
            {
                _learningType = value;
                RaisePropertyChanged("LearningType");
            }
        }

        private int _epoch = 100;
        public int Epoch
        {
            get
            {
                return _epoch;
            }
            set
            {
                _epoch = value;
                RaisePropertyChanged("Epoch");
            }
        }
        private int _perplexity = 5;
        public int Perplexity
        {
            get
            {
                return _perplexity;
            }
            set
            {
                _perplexity = value;
                RaisePropertyChanged("Perplexity");
            }
        }

        /// <summary>
        /// Defaults to 1; NetworkCapacity returns this value unchanged.
        /// </summary>
        private int _selectedNetworkCapacityIndex = 1;
        public int SelectedNetworkCapacityIndex
        {
            get
            {
                return _selectedNetworkCapacityIndex;
            }
            set
            {
                _selectedNetworkCapacityIndex = value;
                RaisePropertyChanged("SelectedNetworkCapacityIndex");
            }
        }

        /// <summary>
        /// Null until assigned; Clone does not copy it.
        /// </summary>
        private ObservableCollection<SizeModel> _anchorList;
        public ObservableCollection<SizeModel> AnchorList
        {
            get
            {
                return _anchorList;
            }
            set
            {
                _anchorList = value;
                RaisePropertyChanged("AnchorList");
            }
        }

        /// <summary>
        /// The device list to choose from. Clone does not copy it, so a clone has a null list while
        /// still getting a copy of SelectedGpuDevice.
        /// </summary>
        private ObservableCollection<GpuDeviceModel> _gpuDeviceList;
        public ObservableCollection<GpuDeviceModel> GpuDeviceList
        {
            get
            {
                return _gpuDeviceList;
            }
            set
            {
                _gpuDeviceList = value;
                RaisePropertyChanged("GpuDeviceList");
            }
        }

        /// <summary>
        /// Clone copies DeviceId, DeviceName and DeviceType into a new GpuDeviceModel. That copy is
        /// a new object, not one of the items in any GpuDeviceList.
        /// </summary>
        private GpuDeviceModel _selectedGpuDevice;
        public GpuDeviceModel SelectedGpuDevice
        {
            get
            {
                return _selectedGpuDevice;
            }
            set
            {
                _selectedGpuDevice = value;
                RaisePropertyChanged("SelectedGpuDevice");
            }
        }

        /// <summary>
        /// Defaults to 1; Clone copies it along with Patience and MinEpoch.
        /// </summary>
        private int _modelSelectionCount = 1;
        public int ModelSelectionCount
        {
            get
            {
                return _modelSelectionCount;
            }
            set
            {
                _modelSelectionCount = value;
                RaisePropertyChanged("ModelSelectionCount");
            }
        }

        /// <summary>
        /// Patience and MinEpoch both default to 0; MinEpoch is a double.
        /// </summary>
        private int _patience;
        public int Patience
        {
            get
            {
                return _patience;
            }
            set
            {
                _patience = value;
                RaisePropertyChanged("Patience");
            }
        }

        private double _minEpoch;
        public double MinEpoch
        {
            get
            {
                return _minEpoch;
            }
            set
            {
                _minEpoch = value;
                RaisePropertyChanged("MinEpoch");
            }
        }

        /// <summary>
        /// Clone copies it through TrainContinuousModel's own Clone and keeps null as null.
        /// ModelListSource reads it again on each access.
        /// </summary>
        private TrainContinuousModel _trainContinuous;
        public TrainContinuousModel TrainContinuous
        {
            get
            {
                return _trainContinuous;
            }
            set
            {
                _trainContinuous = value;
                RaisePropertyChanged("TrainContinuous");
            }
        }

        /// <summary>
        /// Excluded from JSON. Each read builds a new CollectionViewSource, so two reads return
        /// different objects. Setting TrainContinuous announces only TrainContinuous, not this
        /// property.
        /// </summary>
        [JsonIgnore]
        public CollectionViewSource ModelListSource
        {
            get
            {
                CollectionViewSource modelListSource = new CollectionViewSource();
                // With no TrainContinuous, Source is never assigned, so the returned
                // CollectionViewSource has no items rather than a single null entry.
                if (TrainContinuous != null)
                {
                    modelListSource.Source = new ObservableCollection<TrainContinuousModel>
                        {
                            TrainContinuous
                        };
                }
                return modelListSource;
            }
        }
    }
}
