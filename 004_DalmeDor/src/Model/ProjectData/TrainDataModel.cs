using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.Train;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using System.Windows.Media;
using static OxyPlot.Axes.CategoryAxis;
using DalmeDor.Model.Core;

namespace DalmeDor.Model.ProjectData
{
    /// <summary>
    /// One trained model's record, persisted with Newtonsoft.Json. Members marked JsonIgnore are
    /// runtime or UI state and return to their initial values after loading or Clone.
    /// </summary>
    public class TrainDataModel : ObservableObject, ICloneable
    {
        /// <summary>
        /// Used by the deserializer; field initializers supply the defaults for any key missing
        /// from the JSON.
        /// </summary>
        public TrainDataModel() { }
        public TrainDataModel(ProjectType PrjType, ImageInputType InputType)
        {
            this.PrjType = PrjType;
            this.InputType = InputType;
        }

        /// <summary>
        /// The setter raises no change notification, so bindings only see a new value when they
        /// re-read it.
        /// </summary>
        private bool _isEnableControl = true;
        [JsonIgnore]
        public bool IsEnableControl
        {
            get { return _isEnableControl; }
            set { _isEnableControl = value; }
        }


        private OclFilterModel _oclFilter;
        /// <summary>
        /// Unlike the Set-based properties below, this setter raises PropertyChanged even when the
        /// value is unchanged.
        /// </summary>
        public OclFilterModel OclFilter
        {
            get { return _oclFilter; }
            set { _oclFilter = value; RaisePropertyChanged(nameof(OclFilter)); }
        }

        private bool _isApplied;
        public bool IsApplied
        {
            get { return _isApplied; }
            set { _isApplied = value; RaisePropertyChanged(nameof(IsApplied)); }
        }

        private double _ocl_threshold;
        public double OCL_Threshold
        {
            get { return _ocl_threshold; }
            set { _ocl_threshold = value; RaisePropertyChanged(nameof(OCL_Threshold)); }
        }


        private string _Guid = string.Empty;   // 고유번호, ImageModel에서 사용
        public string Guid
        {
            get { return _Guid; }
            set { Set(ref _Guid, value); }
        }

        /// <summary>
        /// Serialized as an integer, so the member order of ProjectType matters for saved files.
        /// </summary>
        private ProjectType _PrjType = ProjectType.Classification;
        public ProjectType PrjType
        {
            get { return _PrjType; }
            set { Set(ref _PrjType, value); }
        }

        private ImageInputType _InputType;
        /// <summary> Color, RGB, Gray, SWIR 등 (데이터 입력 형태) </summary>
        public ImageInputType InputType
        {
            get { return _InputType; }
            set { Set(ref _InputType, value); }
        }


        /// <summary>
        /// -1 means no position has been assigned yet.
        /// </summary>
        private int _Num = -1;  // 자신의 위치 (Index)
        public int Num
        {
            get { return _Num; }
            set { Set(ref _Num, value); }
        }

        private string _ProjectName = string.Empty;  // ProjectName + ModelName으로 표시됨          
        public string ProjectName
        {
            get { return _ProjectName; }
            set { Set(ref _ProjectName, value); }
        }

        private string _ModelName = string.Empty;
        public string ModelName
        {
            get { return _ModelName; }
            set { Set(ref _ModelName, value); }
        }
                
        private ModelCapacityTypes _Capacity = ModelCapacityTypes.Large;    // (Small, Medium, Large, X-Large)   
        public ModelCapacityTypes Capacity
        {
            get { return _Capacity; }
            set { Set(ref _Capacity, value); }
        }

        private double _BestLoss;
        public double BestLoss
        {
            get { return _BestLoss; }
            set { Set(ref _BestLoss, value); }
        }

        private double _BestEpoch;
        public double BestEpoch
        {
            get { return _BestEpoch; }
            set { Set(ref _BestEpoch, value); }
        }


        private string _CreationDate = string.Empty;
        public string CreationDate
        {
            get { return _CreationDate; }
            set { Set(ref _CreationDate, value); }
        }

        private int _TrainCount;
        /// <summary> 학습하는데 사용된 이미지(Train) </summary>
        public int TrainCount
        {
            get { return _TrainCount; }
            set { Set(ref _TrainCount, value); }
        }

        private int _TestCount;
        /// <summary> 평가하는데 사용된 이미지(Test)  </summary>
        public int TestCount
        {
            get { return _TestCount; }
            set { Set(ref _TestCount, value); }
        }

        private TimeSpan? _TrainTime;
        public TimeSpan? TrainTime
        {
            get { return _TrainTime; }
            set { Set(ref _TrainTime, value); }
        }

        private string _TrainTimeString = string.Empty;
        public string TrainTimeString
        {
            get { return _TrainTimeString; }
            set { Set(ref _TrainTimeString, value); }
        }

        private bool _IsSelected;
        [JsonIgnore]
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { Set(ref _IsSelected, value); }
        }

        private bool _IsImported;
        /// <summary> 마이그레이션으로 인하여, 여부 확인  </summary>
        public bool IsImported
        {
            get { return _IsImported; }
            set { Set(ref _IsImported, value); }
        }

        private string _ModelMemo = string.Empty; // ModelData.mat 파일에 해당 phase에서 학습된 data에 대한 설명 (Memo)          
        public string ModelMemo
        {
            get { return _ModelMemo; }
            set { Set(ref _ModelMemo, value); }
        }

        
        /// <summary>
        /// Not persisted, so every loaded or cloned record starts with this set to true.
        /// </summary>
        private bool _IsEvaluateVisualDebuggerProcess = true;
        [JsonIgnore]
        /// <summary> 학습 모델 평가를 한 후, Visual Debugger 프로세스 작동하도록 설정 됨, 학습 모델이 Evaluate 및 VD가 작동함 (True = Evalutate VisualDebugger Auto Process)  </summary>
        public bool IsEvaluateVisualDebuggerProcess    // True = Evaluate VisualDebugger Auto Process
        {
            get { return _IsEvaluateVisualDebuggerProcess; }
            set { Set(ref _IsEvaluateVisualDebuggerProcess, value); }
        }

        private bool _IsVisualDebugger;
        /// <summary> 평가 Confusion Matrix Test의 데이터셋을 사용하여 VisualDebugger를 직접 수행한 것인지 (True = Visual Debugger 데이터 추가 생성 수행 했는지) </summary>
        public bool IsVisualDebugger    // True = 평가 Confusion Matrix Test의 데이터셋을 사용하여 VisualDebugger를 직접 수행한 것
        {
            get { return _IsVisualDebugger; }
            set { Set(ref _IsVisualDebugger, value); }
        }


        private AugDataModel _TrainAugmentation;
        public AugDataModel TrainAugmentation
        {
            get { return _TrainAugmentation; }
            set { Set(ref _TrainAugmentation, value); }
        }

        private BaseTrainParamModel _TrainParameter;
        public BaseTrainParamModel TrainParameter
        {
            get { return _TrainParameter; }
            set { Set(ref _TrainParameter, value); }
        }

        /// <summary>
        /// No initializer, so this is null until assigned, unlike the collections below.
        /// </summary>
        private ObservableCollection<ClassModel> _RefenceClassList;
        /// <summary>
        /// 부모 프로젝트에서 생성된 Class Reference  (Train or 평가의 Reference로 사용됨)
        /// </summary>
        public ObservableCollection<ClassModel> RefenceClassList
        {
            get { return _RefenceClassList; }
            set { Set(ref _RefenceClassList, value); }
        }

        /// <summary>
        /// Starts empty rather than null, so a JSON file without this key still leaves a usable
        /// collection.
        /// </summary>
        private ObservableCollection<double> _LossData = new ObservableCollection<double>();
        public ObservableCollection<double> LossData
        {
            get { return _LossData; }
            set { Set(ref _LossData, value); }
        }

        private ObservableCollection<double> _EpochData = new ObservableCollection<double>();
        public ObservableCollection<double> EpochData
        {
            get { return _EpochData; }
            set { Set(ref _EpochData, value); }
        }

        private ObservableCollection<EvaluateDataModel> _EvaluateData = new ObservableCollection<EvaluateDataModel>();
        public ObservableCollection<EvaluateDataModel> EvaluateData
        {
            get { return _EvaluateData; }
            set { Set(ref _EvaluateData, value); }
        }


        /// <summary>
        /// Not persisted and raises no notification; it is null after load or Clone.
        /// </summary>
        private List<DataPoint> _ocl_AllDistributions;
        [JsonIgnore]
        public List<DataPoint> OCL_AllDistributions
        {
            get { return _ocl_AllDistributions; }
            set { _ocl_AllDistributions = value; }
        }

        private EvaluateFilterModel _EvaluateFilterSetting;
        [JsonIgnore]
        public EvaluateFilterModel EvaluateFilterSetting
        {
            get { return _EvaluateFilterSetting; }
            set { Set(ref _EvaluateFilterSetting, value); }
        }

        private AfterEvaluateFilterModel _AfterAfterEvaluateSetting;
        [JsonIgnore]
        public AfterEvaluateFilterModel AfterAfterEvaluateSetting
        {
            get { return _AfterAfterEvaluateSetting; }
            set { Set(ref _AfterAfterEvaluateSetting, value); }
        }


        /// <summary>
        /// Not persisted, so a loaded or cloned record gets a fresh ConfusionMatrixModel from this
        /// initializer, not the evaluated one.
        /// </summary>
        private ConfusionMatrixModel _ConfusionMatrixTrainValid = new ConfusionMatrixModel();
        [JsonIgnore]
        /// <summary> Train & Validate Dataset을 바탕으로 평가한 Confusion Matrix </summary>
        public ConfusionMatrixModel ConfusionMatrixTrainValid
        {
            get { return _ConfusionMatrixTrainValid; }
            set { Set(ref _ConfusionMatrixTrainValid, value); }
        }

        private ConfusionMatrixModel _ConfusionMatrixTest = new ConfusionMatrixModel();
        [JsonIgnore]
        /// <summary> Test Dataset을 바탕으로 평가한 Confusion Matrix </summary>
        public ConfusionMatrixModel ConfusionMatrixTest
        {
            get { return _ConfusionMatrixTest; }
            set { Set(ref _ConfusionMatrixTest, value); }
        }


        /// <summary>
        /// Keep this as bool?: the null state is meaningful and is written to JSON as null.
        /// </summary>
        private bool? _IsEvaluated;   //기평가 여부
        /// <summary> 평가 실행 여부(Null=평가 예약, True=예약 평가 수행 중, False=평가 수행 완료)  </summary>
        public bool? IsEvaluated    // 평가 실행 여부
        {
            get { return _IsEvaluated; }
            set { Set(ref _IsEvaluated, value); }
        }


        private string _TrainErrorMessage = string.Empty;
        /// <summary> Train Parameter Check 시 메시지 </summary>
        public string TrainErrorMessage
        {
            get { return _TrainErrorMessage; }
            set { Set(ref _TrainErrorMessage, value); }
        }

        private ErrorType _IsTrainErrorType;    // Train전 오류 점검
        /// <summary> 학습 체크 시 오류가 발생된 경우 확인 (None = 정상, 학습 가능 여부, Fatal = 학습 설정 오류(학습 불가능), Warning = 학습 가능 / 모델 성능에 관한 오류) </summary>
        public ErrorType IsTrainErrorType
        {
            get { return _IsTrainErrorType; }
            set { Set(ref _IsTrainErrorType, value); }
        }

        private TrainedInfoModel _TrainReportInfo;
        /// <summary> 학습 상세 정보 </summary>
        public TrainedInfoModel TrainReportInfo
        {
            get { return _TrainReportInfo; }
            set { Set(ref _TrainReportInfo, value); }
        }

        private NetworkSizeModes _TrainNetSizeMode;
        /// <summary> Train params _NetSizeMode </summary>
        public NetworkSizeModes TrainNetSizeMode
        {
            get { return _TrainNetSizeMode; }
            set { Set(ref _TrainNetSizeMode, value); }
        }

        private string _TrainNetSizeString = string.Empty;
        /// <summary> Train Width x Height x Size </summary>
        public string TrainNetSizeString
        {
            get { return _TrainNetSizeString; }
            set { Set(ref _TrainNetSizeString, value); }
        }

        /// <summary>
        /// Deep copy through a JSON round trip. TypeNameHandling.Objects writes $type for each
        /// object and reads it back, so subclass instances such as a derived BaseTrainParamModel
        /// keep their runtime type. JsonIgnore members are not copied. Any serialization failure
        /// returns null, so callers must check the result.
        /// </summary>
        public object Clone()
        {
            try
            {
                var settings = new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.Objects
                };
                // Both calls must get the same settings. Without them on the read side, the $type
                // entries would be ignored and members would come back as their declared types.
                return JsonConvert.DeserializeObject<TrainDataModel>(
                    JsonConvert.SerializeObject(this, settings), settings);
            }
            catch (Exception)
            {
                return null;
            }
            
        }
    }
}
