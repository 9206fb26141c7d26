/*
 * Holds the state of the project screen's view model: score statistics, many UI and process flags,
 * wizard and filter models, and public ICommand properties for the view to bind to. The
 * constructor runs five initialisers in a fixed order, the last of which creates the commands for
 * the image list grid. Three of those grid commands cooperate through shared public flags.
 * Pressing LeftShift sets _isContextShiftKeyDown, and while it is set, mouse button presses routed
 * to the context-menu command are marked handled. Releasing LeftShift clears the flag, so later
 * presses pass through again.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dragablz;
using GalaSoft.MvvmLight.CommandWpf;
using OpenCvSharp;
using CyteVel.CoreService;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using Xceed.Wpf.Toolkit;

namespace CyteVel.ViewModels
{
    /// <summary>
    /// 프로젝트 메인프레임화면 ViewModel
    /// </summary>
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Plain field-backed score properties. The setters only assign the field and raise no
        /// change notification, so a bound view does not refresh from these setters alone.
        /// </summary>
        float _scoreMin; public float ScoreMin { get { return _scoreMin; } set { _scoreMin = value; } }
        float _scoreAvg; public float ScoreAvg { get { return _scoreAvg; } set { _scoreAvg = value; } }
        float _scoreMax; public float ScoreMax { get { return _scoreMax; } set { _scoreMax = value; } }

        /// <summary>
        /// Defaults for the panel and dialog visibility flags: group images, memo and dialog start
        /// hidden and the running status starts off.
        /// </summary>
        bool _isShowGroup = false;   // 왼쪽 패널에 보일 이미지 Visivle 여부
        bool _isOpenProjectMemo = false; // 프로젝트 메모 열림 여부
        bool _isDialogVisible = false;   // 다이얼로그 Visible 
        bool _isRunningStatus = false;
        /// <summary>
        /// Commands are public get/set properties so XAML can bind to them. Each stays null until
        /// an initialiser assigns it. The image grid ones are assigned in InitImageDataGridCommand
        /// below.
        /// </summary>
        public ICommand ThresholdShowCommand { get; set; }
        public ICommand SetColorMapCommand { get; set; }
        public ICommand ShowOCLDataCommand { get; set; }
        public ICommand ThresholdApplyCommand { get; set; }
        public ICommand ThresholdResetCommand { get; set; }
        public ICommand DefectScoreModeChangedCommand { get; set; }
        public ICommand OCLDefectScoreThresholdChangedCommand { get; set; }
        public ICommand OCLMinWChangedCommand { get; set; }
        public ICommand OCLMinHChangedCommand { get; set; }
        public ICommand SizeConditionChangedCommand { get; set; }
        public ICommand ZoomGraphCommand { get; set; }
        public ICommand MoveAxisCommand { get; set; }
        public ICommand ImageDataGridLeftClickCommand { get; set; }
        public ICommand ViewLoadedCommand { get; set; }
        public ICommand ImageSelectChangedCommand { get; set; }
        public ICommand ImageDataGridLoadedCommand { get; set; }
        public ICommand UserLabelDataGridLoadedCommand { get; set; }
        public ICommand UserMaskDataGridLoadedCommand { get; set; }
        public ICommand DetectLabelDataGridLoadedCommand { get; set; }
        public ICommand AddImageCommand { get; set; }
        public ICommand AddImageFromFolderCommand { get; set; }
        public ICommand MenuCheckCommand { get; set; }
        public ICommand GoResizeCommand { get; set; }
        public ICommand GoModelCenterCommand { get; set; }
        public ICommand ShowImageMemoCommand { get; set; }
        public ICommand DropImageCommand { get; set; }
        public ICommand RemoveImageCommand { get; set; }
        public ICommand MemoShowCommand { get; set; }
        public ICommand SetColumnCommand { get; set; }
        public ICommand GoVisualLabelerCommand { get; set; }
        public ICommand GoFeatureVisualizerCommand { get; set; }
        public ICommand GoLabelNoiseDetectionCommand { get; set; }
        public ICommand AreaChangeXCommand { get; set; }
        public ICommand AreaChangeYCommand { get; set; }
        public ICommand AreaChangeWCommand { get; set; }
        public ICommand AreaChangeHCommand { get; set; }
        public ICommand ValidateNumericInputCommand { get; set; }
        public ICommand AreaFocusCommand { get; set; }
        public ICommand AreaLostFocusCommand { get; set; }
        public ICommand SelectToolCommand { get; set; }
        public ICommand DisplayModeChangedCommand { get; set; }
        public ICommand UnCheckCommand { get; set; }
        public ICommand ContextMenuPreviewCommand { get; set; }
        public ICommand ImageContextMenuCommand { get; set; }
        public ICommand OpenClassEditWindowCommand { get; set; }
        public ICommand ClassSelectionChangedCommand { get; set; }
        public ICommand ImageSetChangeCommand { get; set; }
        public ICommand UserLabelSelectionChangedCommand { get; set; }
        public ICommand UserMaskSelectionChangedCommand { get; set; }
        public ICommand DetectLabelSelectionChangedCommand { get; set; }
        public ICommand SelectAllUserLabelCommand { get; set; }
        public ICommand SelectAllUserMaskCommand { get; set; }
        public ICommand RemoveUserLabelCommand { get; set; }
        public ICommand UsingPixelWiseCommand { get; set; }
        public ICommand ChangedSearchTypeCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand AddSearchItemCommand { get; set; }
        public ICommand RemoveSearchItemCommand { get; set; }
        public ICommand FilterRefreshCommand { get; set; }
        public ICommand SetFilterCommand { get; set; }
        public ICommand AreaApplySelectedCommand { get; set; }
        public ICommand AreaApplyAllCommand { get; set; }
        public ICommand AreaCancelCommand { get; set; }
        public ICommand ShowDataCommand { get; set; }
        public ICommand ShowMapCommand { get; set; }
        public ICommand CreateTagCommand { get; set; }
        public ICommand RemoveTagCommand { get; set; }
        public ICommand SelectAllTagCommand { get; set; }
        public ICommand TagSelectionChangedCommand { get; set; }
        public ICommand TagLoadedCommand { get; set; }
        public ICommand TagChangeCommand { get; set; }
        public ICommand TagFocusCommand { get; set; }
        public ICommand TagLostFocusCommand { get; set; }
        public ICommand MoreMenuCommand { get; set; }
        public ICommand PenThicknessChangedCommand { get; set; }
        public ICommand ColorRangeChangedCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        public ICommand MatrixSelectedCellsChangedCommand { get; set; }
        public ICommand ConfusionMatrixDataGridLoadedCommand { get; set; }
        public ICommand ChangedMatrixTypeCommand { get; set; }
        public ICommand ResultTargetTypeChangedCommand { get; set; }
        public ICommand ChangedGraphTypeCommand { get; set; }
        public ICommand ChangedGraphDataTypeCommand { get; set; }
        public ICommand ExportConfusionMatrixToExcelCommand { get; set; }
        public ICommand ModelSelectionChangedCommand { get; set; }
        public ICommand OpenModelInfoCommand { get; set; }
        public ICommand ImportModelCommand { get; set; }
        public ICommand DeleteModelInfoCommand { get; set; }
        public ICommand ShowModelMemoCommand { get; set; }

        /// <summary>
        /// Mouse enter and leave commands for the image grid. They use the non-generic
        /// RelayCommand, so their handlers receive no event arguments.
        /// </summary>
        public ICommand ImageDataGridMouseEnterCommand{ get; set; }
        public ICommand ImageDataGridMouseLeaveCommand { get; set; }


        /// <summary>
        /// Selection and key/mouse commands for the image grid. Their typed RelayCommand handlers
        /// expect the view to pass the WPF event args as the command parameter.
        /// </summary>
        public ICommand ManySelectCommand { get; set; }
        public ICommand WhenOpenContextMenuKeyDownCommand { get; set; }
        public ICommand WhenOpenContextMenuKeyUpCommand { get; set; }
        public ICommand WhenOpenContextMenuButtonDownCommand { get; set; }
        public ICommand UndoCommand { get; set; }
        public ICommand RedoCommand { get; set; }
        public ICommand TextBoxFocusCommand { get; set; }
        public ICommand TextBoxLostFocusCommand { get; set; }

        public ICommand AreaXLoadedCommand { get; set; }
        public ICommand AreaYLoadedCommand { get; set; }
        public ICommand AreaWLoadedCommand { get; set; }
        public ICommand AreaHLoadedCommand { get; set; }

        /// <summary>
        /// Initial values for the labeling screen: pen thickness 1, labeling panel shown, result
        /// panel hidden, undo/redo disabled, and the magic colour range at 10.
        /// </summary>
        bool _dataGridContextVisible = false; // 현재 이미지 리스트에 다중선택이 가능하도록 ContecxtMenu나열 여부 확인용
        bool _isMultiImage = false;           // DataGrid에서 다중선택 여부 확인용
        bool _pixelWiseChecked = true;        
        int _modelCapaIndex = 1;
        int _selectedGpuIndex = 0;
        int _maskPenThickness = 1;   // 마스크 박스 영역 펜 굵기
        int _labelPenThickness = 1;  // 라벨링 선 굵기
        bool _labelPanelVisible = true;  // 라벨링 화면 Visible
        bool _resultPanelVisible = false;  // 학습,Detect 결과화면 Visible
        bool _isEnabledLabelNoise = false;           // LabelNoise버튼 활성화 여부
        bool _isAddedTrain = false;        // Train 프로세스 이벤트추가여부
        bool _isAddedTest = false;         // Test 프로세스 이벤트추가여부
        bool _isAddedTaskManager = false;  // TaskManager 프로세스 이벤트추가여부
        int _magicColorRange = 10;
        bool _undoEnabled = false;   // undo 버튼 활성화 여부
        bool _redoEnabled = false;   // redo 버튼 활성화 여부
        bool _isEnabledFeatureVisualizer = false;    // FeatureVisualizer버튼 활성화 여부
        bool _isEnabledVisualLabeler = false;        // VisualLabeler버튼 활성화 여부
        bool _isShowNoise = false;           // LabelNoise 데이터 뷰어위에 그려주는 Visible 여부
        bool _isShowFv = false;              // FeatureVisualizer 데이터 뷰어위에 그려주는 Visible 여부
        bool _isAlertApply = false;
        bool _isModelGridEnabled = true;     // ModelGrid 활성화 여부
        bool _isShowThreshold = false; // 우측 정보 배치 시 Threshold 보여지는 조건
        bool _isOpenThreshold = true;  // 좌측 정보 배치 배치 시 Threshold 보여지는 조건
        /// <summary>
        /// Defect score cutoff, starting at 0.5.
        /// </summary>
        double _defectScoreThreshold = 0.5; //Threshold 설정 시 Defect Score에 따른 임계값 설정
        string _oneClassSettingTitle = "Threshold & Filter Setting"; // Threshold 타이틀
        /// <summary>
        /// Vertical positions of the threshold marker and its number text, both starting at 0.
        /// </summary>
        double _thresholdPosY = 0; // 스코어 틀
        double _thresholdTextPosY = 0; // 숫자 
        int _blobSizeCondition = 0;
        bool _plotMouseFlag = false;
        bool _imageSelectFlag = true;
        bool _isSetColorMap = true;

        ModelService _modelService = null;
        /// <summary>
        /// Public so code outside this class can read and reset it. Per its comment, it guards work
        /// that should run once on entering the project screen.
        /// </summary>
        public bool _processRunStop = false;   // 프로젝트화면 진입 시 한번만 실행하기 위한 변수
        bool _areaTextInputFlag = false;


        int _successCount = 0;

        /// <summary>
        /// Starts true and is public, together with _successCount above.
        /// </summary>
        public bool _successFlag = true;

        /// <summary>
        /// Created empty at construction, so callers can add to it without a null check. It maps a
        /// string key to a string value.
        /// </summary>
        public Dictionary<string,string> _modelIDList = new Dictionary<string,string>();

        
        // LeftShift Key 누르고 && ImageListDataGrid 위에 있는지 여부 확인 변수 
        public bool _isContextShiftKeyDown = false;
        /// <summary>
        /// Cleared by OnWhenOpenContextmenuUpCommand when LeftCtrl is released. Right Ctrl does not
        /// affect it.
        /// </summary>
        public bool _isDownCtrlKey = false;
        public bool _isDownShiftKey = false; // Shift Key 눌린 상태인지 확인하기 위한 변수
        public bool _isEnterImageDataGrid = false; // ImageDataGrid 위에 들어와 있는지 확인하기 위한 변수

        int resetCount = 0;

        bool _isImageSelectFlag = false;

        double _initAreaWidth = 0;
        /// <summary>
        /// Starts true. Per its comment, it tells whether H and Y may move when the area is driven
        /// by X and W.
        /// </summary>
        bool _areaHavailable = true; //Area X,W 기준일 시 H,Y값의 이동여부 확인


        bool _isAllFlag = false; //Area 컨트롤의 모든 값들을 바꿔주기 위한 변수(주로 심도로직에서 쓰임)


        /// <summary>
        /// Both selection lists start empty and are public. Callers can add to them or compare them
        /// without checking for null.
        /// </summary>
        public List<ImageModel> _allSelected = new List<ImageModel>();
        public List<ImageModel> _beforeSelected = new List<ImageModel>();

        /// <summary>
        /// Starts as a new empty ImageModel rather than null.
        /// </summary>
        public ImageModel _beforeSelectedSingle = new ImageModel();

        /// <summary>
        /// Copies of wizard data. The augmentation model starts as an empty instance, while the
        /// parameter model starts null and must be assigned before use.
        /// </summary>
        AugDataModel _WizardAugDataModel = new AugDataModel(); //마법사에서 보유하고 있던 정보중에서 AugmentationData 내용
        BaseTrainParamModel _WizardParamDataModel = null; //마법사에서 보유하고 있던 정보중에서 ParamData 내용

        bool _IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = false; //마법사에서 One-Class 3개 Mode 일때 측정 가능 처리

        /// <summary>
        /// Both evaluation filter models are created at construction, so neither is null at first
        /// access.
        /// </summary>
        AfterEvaluateFilterModel _AfterEvaluateFilter = new AfterEvaluateFilterModel();
        EvaluateFilterModel _EvaluateFilter = new EvaluateFilterModel();


        /// <summary>
        /// Fixed status texts for long operations such as checking files, cropping, model import,
        /// CSV export, model assembly and image removal.
        /// </summary>
        readonly string CHECK_FILE_MESSAGE = "Check Files....";
        readonly string CROP_RUN_MESSAGE = "Crop Images....";
        readonly string IMPORT_MODEL_MESSAGE = "Import Model....";
        readonly string EXPORT_CSV_MESSAGE = "Export Csv....";
        readonly string ONECLASS_MODEL = "Model Data Assemble....";
        readonly string REMOVE_IMAGE = "Remove Images....";


        /// <summary>
        /// 프로젝트 ViewModel 생성자
        /// </summary>
        public ProjectUnitViewModel()
        {
            // Initialisation order: data first, then general commands, filter commands,
            // area-loaded commands and finally the image grid commands.
            InitData();
            InitCommand();        
            InitFilterCommand();
            InitAreaLodedCommand();
            InitImageDataGridCommand();
        }
     

        /// <summary>
        /// ImageDataGrid에 대한 Command초기화
        /// </summary>
        private void InitImageDataGridCommand()
        {          
            // The enter and leave handlers take no parameter, so the view only needs to fire these
            // commands.
            ImageDataGridMouseEnterCommand = new RelayCommand(OnMouseEnterCommand);
            ImageDataGridMouseLeaveCommand = new RelayCommand(OnMouseLeaveCommand);
           
            ManySelectCommand = new RelayCommand<MouseButtonEventArgs>(OnManySelectCommand);
            
            // Key down and key up are bound separately. Key down sets the LeftShift flag and key
            // up clears it, so both bindings are needed for the flag to return to false.
            WhenOpenContextMenuKeyDownCommand = new RelayCommand<KeyEventArgs>(OnWhenOpenContextmenuCommand);
            WhenOpenContextMenuKeyUpCommand = new RelayCommand<KeyEventArgs>(OnWhenOpenContextmenuUpCommand);
            WhenOpenContextMenuButtonDownCommand = new RelayCommand<MouseEventArgs>(OnWhenOpenContextMenuDownCommand);
        }


        /// <summary>
        /// Handles key release on the image grid. Releasing LeftShift clears both shift flags, and
        /// releasing LeftCtrl clears the Ctrl flag. The two checks are independent and e.Handled is
        /// left unchanged, so the key-up event keeps routing. Right Shift and right Ctrl do nothing
        /// here.
        /// </summary>
        private void OnWhenOpenContextmenuUpCommand(KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift)
            {
                _isContextShiftKeyDown = false;

                _isDownShiftKey = false;
            }
            if (e.Key == Key.LeftCtrl)
            {
                _isDownCtrlKey = false;
            }
        }


        /// <summary>
        /// Handles a mouse button press while a context menu may open. Handled is set in both
        /// branches, so the result depends only on _isContextShiftKeyDown. For example, after
        /// LeftShift goes down the flag is true and the press is swallowed. After LeftShift goes up
        /// the flag is false and the press routes on.
        /// </summary>
        private void OnWhenOpenContextMenuDownCommand(MouseEventArgs e)
        {
            if (_isContextShiftKeyDown)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }


        /// <summary>
        /// Handles key press on the image grid. Handled is first reset to false so that non-Shift
        /// keys pass through. For LeftShift, the context flag is set and the key is swallowed. Only
        /// _isContextShiftKeyDown is set here, while _isDownShiftKey is only cleared by the key-up
        /// handler.
        /// </summary>
        private void OnWhenOpenContextmenuCommand(KeyEventArgs e)
        {
            e.Handled = false;
            if (e.Key == Key.LeftShift)
            {
                _isContextShiftKeyDown = true;
                e.Handled = true;
            }
        }

    
    }
}
