using GalaSoft.MvvmLight;
using OxyPlot;
using DalmeDor.Model.Evaluate;
using System.Collections.ObjectModel;

namespace DalmeDor.Model.ProjectData
{
    public class ResultPanelInfoModel : ObservableObject
    {
        private ConfusionMatrixModel _confusionMatrix;
        public ConfusionMatrixModel ConfusionMatrix
        {
            get { return _confusionMatrix; }
            set { _confusionMatrix = value; RaisePropertyChanged(nameof(ConfusionMatrix)); }
        }

        private PlotModel _graph;
        /// <summary> OxyPlot을 사용해서 그림. (역=Probability, Detection=...)  </summary>
        public PlotModel Graph
        {
            get { return _graph; }
            set { _graph = value; RaisePropertyChanged(nameof(Graph)); }
        }

        private int _total;
        /// <summary> 결과 종합 - 전체 </summary>
        public int Total
        {
            get { return _total; }
            set { _total = value; RaisePropertyChanged(nameof(Total)); }
        }

        private double _accuracy;
        /// <summary> 결과 종합 - 정확도 </summary>
        public double Accuracy
        {
            get { return _accuracy; }
            set { _accuracy = value; RaisePropertyChanged(nameof(Accuracy)); }
        }

        private int _correct;
        /// <summary> 결과 종합 - 정확한 수치 </summary>
        public int Correct
        {
            get { return _correct; }
            set { _correct = value; RaisePropertyChanged(nameof(Correct)); }
        }

        private int _inCorrect;
        /// <summary> 결과 종합 - 틀린 수치 </summary>
        public int Incorrect
        {
            get { return _inCorrect; }
            set { _inCorrect = value; RaisePropertyChanged(nameof(Incorrect)); }
        }

        private ObservableCollection<ResultTagInfoModel> _tagInfo;
        /// <summary> 상세보기 목록 (태그, 개수) </summary>
        public ObservableCollection<ResultTagInfoModel> TagInfo
        {
            get { return _tagInfo; }
            set { _tagInfo = value; RaisePropertyChanged(nameof(TagInfo)); }
        }

        private ClassModel _selectedClass;
        /// <summary> class명을 전체적으로 표현하기 위해, RightPanel로 이동함. (역, Detection) </summary>
        public ClassModel SelectedClass
        {
            get { return _selectedClass; }
            set { _selectedClass = value; RaisePropertyChanged(nameof(SelectedClass)); }         // UI 상에서 사용하지 않고, 다른 ViewModel에서 바인딩해서 사용
        }

        private ObservableCollection<string> _targetTypes;
        /// <summary> UI상 ComboBoxList (Train&Validation, Test) </summary>
        public ObservableCollection<string> TargetTypes
        {
            get { return _targetTypes; }
            set { _targetTypes = value; RaisePropertyChanged(nameof(TargetTypes)); }
        }

        /// <summary>
        /// Must match an entry in TargetTypes exactly ("Test") for the combo box to show it as
        /// selected.
        /// </summary>
        private string _selectedTargetType = "Test";
        /// <summary> UI상 선택된 평가 결과 (Train&Validation, Test) </summary>
        public string SelectedTargetType
        {
            get { return _selectedTargetType; }
            set { _selectedTargetType = value; RaisePropertyChanged(nameof(SelectedTargetType)); }
        }

        /// <summary>
        /// Defaults to IMAGE, so BOX must be chosen explicitly.
        /// </summary>
        private ConfusionMatrixType _selectedMatrixType = ConfusionMatrixType.IMAGE;
        /// <summary> ConfusionMatrix 출력 형태 (IMAGE or BOX, BOX는 Detection에 해당됨) </summary>
        public ConfusionMatrixType SelectedMatrixType
        {
            get { return _selectedMatrixType; }
            set { _selectedMatrixType = value; RaisePropertyChanged(nameof(SelectedMatrixType)); }
        }

        /// <summary>
        /// Defaults to the Probability graph.
        /// </summary>
        private ResultGraphType _selectedGraphType = ResultGraphType.Probability;
        /// <summary> 분류 모델에서만 사용함. Probability Label or Histogram </summary>
        public ResultGraphType SelectedGraphType
        {
            get { return _selectedGraphType; }
            set { _selectedGraphType = value; RaisePropertyChanged(nameof(SelectedGraphType)); }
        }

        /// <summary>
        /// Defaults to false, so the general information view is shown first.
        /// </summary>
        private bool _showConfusionMatrix;
        /// <summary> Tag별 추가 분석 화면, True: Confusion Matrix 출력, False: 일반 정보 출력 </summary>
        public bool ShowConfusionMatrix
        {
            get { return _showConfusionMatrix; }
            set { _showConfusionMatrix = value; RaisePropertyChanged(nameof(ShowConfusionMatrix)); }
        }


        public ResultPanelInfoModel()
        {
            // ConfusionMatrix and TagInfo are never null after construction. Graph stays null
            // until it is assigned.
            ConfusionMatrix = new ConfusionMatrixModel();
            TagInfo = new ObservableCollection<ResultTagInfoModel>();

            // The order of these entries is the order shown in the combo box. The strings must
            // stay in step with SelectedTargetType values.
            TargetTypes = new ObservableCollection<string>();
            TargetTypes.Add("Train & Validation");
            TargetTypes.Add("Test");
        }
    }
}
