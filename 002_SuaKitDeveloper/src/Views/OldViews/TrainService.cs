/*
 * Checks whether a project's classes and images are enough to start training, and supplies small
 * lookups plus two WPF helpers. ValidateTrainData first turns each ImageModel into a
 * SimpleImageModel through SimpleImageService. It then picks one of two validators by project
 * type. The classification validator counts each image's selected class, and the other validator
 * counts classes found in user labels. Every failure shows a localized alert through
 * OldDialogHelper before returning false. _isOneClassLearning is written by ValidateTrainData and
 * read by CheckMinClassCount, so the private checks rely on being reached through
 * ValidateTrainData.
 */
using DalmeDor.Model.ProjectData;
using System;
using System.Collections.Generic;
using System.Linq;
using TalmeVo;
using DalmeDor.Model.OldData.TrainModels;
using PelvoNia.ImageService;
using ModelType = TalmeVo.ModelType;
using TalmeVo.Localization;

namespace CyteVel.Views.OldViews
{
    /// <summary>
    /// One instance serves one project. The visual labeler flag is fixed at construction and sends
    /// validation down the classification path whatever the project type.
    /// </summary>
    public class TrainService
    {
        public ProjectInfoModel ProjectInfo { get; set; }

        private bool _isVisualLabeler = false;
        private bool _isTsne = false;
        /// <summary>
        /// Recomputed on every ValidateTrainData call and read by CheckMinClassCount to decide
        /// which classes must reach the minimum. It stays false until ValidateTrainData has run.
        /// </summary>
        private bool _isOneClassLearning = false;

        public TrainService(ProjectInfoModel projectInfo, bool isVisualLabeler = false, bool isTsne = false)
        {
            ProjectInfo = projectInfo;
            _isVisualLabeler = isVisualLabeler;
            _isTsne = isTsne;

        }

        /// <summary>
        /// Indices 0 to 3 map to fixed titles, and any other value yields "Advanced": 4 and -1 both
        /// give "Advanced".
        /// </summary>
        public static string GetNetworkTitle(int networkCapacityIndex)
        {
            string netTitle = "";
            if (networkCapacityIndex == 0)
            {
                netTitle = "Small";
            }
            else if (networkCapacityIndex == 1)
            {
                netTitle = "Normal";
            }
            else if (networkCapacityIndex == 2)
            {
                netTitle = "Large";
            }
            else if (networkCapacityIndex == 3)
            {
                netTitle = "Extra Large";
            }
            else
            {
                netTitle = "Advanced";
            }


            return netTitle;

        }

        /// <summary>
        /// 프로젝트의 분류(<see cref="ProjectType"/>)에 따른 모델의 종류(<see cref="ModelType"/>) 반환
        /// </summary>
        /// <param name="projectType"></param>
        /// <returns></returns>
        public static ModelType GetModelType(ProjectType projectType)
        {
            // This is the result for every project type not named below, OneClassLearning
            // included.
            var modelType = ModelType.ONECLASS_SEGMENTATION;
            if (projectType == ProjectType.Classification) modelType = ModelType.CLASSIFICATION;
            else if (projectType == ProjectType.Segmentation) modelType = ModelType.SEGMENTATION;
            else if (projectType == ProjectType.Detection) modelType = ModelType.DETECTION;
            return modelType;
        }

        /// <summary>
        /// 입력 데이터 타입 설정
        /// </summary>
        /// <param name="inputImageType"></param>
        /// <returns></returns>
        public static InputDataType GetInputDataType(InputImageType inputImageType)
        {
            // An InputImageType outside the three cases keeps SINGLE.
            InputDataType type = InputDataType.SINGLE;
            switch (inputImageType)
            {
                case InputImageType.One:
                    type = InputDataType.SINGLE;
                    break;
                case InputImageType.Two:
                    type = InputDataType.COMPARISON;
                    break;
                case InputImageType.Multi:
                    type = InputDataType.MULTIMG;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Returns true when training may start. Each false from the two validators comes after an
        /// alert, but a project type matching neither branch returns false without one.
        /// </summary>
        public bool ValidateTrainData(IList<ClassModel> classList, IList<ImageModel> imageList)
        {
            // Both validators work on these simplified copies. GetSimpleTypeImages decides which
            // fields each copy carries.
            var images = SimpleImageService.GetSimpleTypeImages(imageList);

            var projectType = ProjectInfo.ProjectType;
            // This must be assigned before the classification branch runs, because
            // CheckMinClassCount reads it to filter the classes.
            _isOneClassLearning = projectType == ProjectType.OneClassLearning;
            // _isVisualLabeler also routes Segmentation and Detection projects here, ahead of the
            // label-based check below.
            if (projectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.OneClassLearning || _isVisualLabeler)
            {
                return ValidateClassificationForTraining(classList, images);
            }
            else if (projectType == ProjectType.Segmentation || projectType == ProjectType.Detection)
            {
                return ValidateNotClassficationForTraining(classList, images);
            }

            return false;
        }

        /// <summary>
        /// 분류-PN에 대한 학습 모델 생성이 적합한지 검증
        /// </summary>
        /// <param name="classList"></param>
        /// <param name="simpleImages"></param>
        /// <returns></returns>
        private bool ValidateClassificationForTraining(IList<ClassModel> classList, IList<SimpleImageModel> simpleImages)
        {
            // Only Train and Validation images must have a user-chosen class. Images in any other
            // set are ignored here and by the counts below.
            if (simpleImages.Where(img => img.Set == ImageSet.Validation || img.Set == ImageSet.Train).Any(g => g.SelectedClass == null))
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String1015"));
                return false;
            }

            var validationMinCount = true;
            var trainMinCount = true;
            // Without validation images, every checked class needs 4 train images. Once any
            // validation image exists, each class needs 2 in validation and only 2 in train. For
            // example, 3 train images of a class and no validation fails (3 < 4), but adding 2
            // validation images of that class passes.
            var minCount = 4;
            var minCountForValidate = 2;

            var valList = simpleImages.Where(img => img.Set == ImageSet.Validation).ToList();
            // An empty validation set skips its check, so validationMinCount stays true.
            if (valList.Count() > 0)
            {
                validationMinCount = CheckMinClassCount(classList, valList, minCountForValidate);
            }

            var trainList = simpleImages.Where(img => img.Set == ImageSet.Train).ToList();
            trainMinCount = CheckMinClassCount(classList, trainList, (valList.Count() == 0 ? minCount : minCountForValidate));

            if (!validationMinCount || !trainMinCount)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String2249"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 최소 count 이상의 이미지를 가진 클래스 존재하는 확인
        /// </summary>
        /// <param name="classes"></param>
        /// <param name="images"></param>
        /// <param name="min"></param>
        /// <returns></returns>
        private bool CheckMinClassCount(IList<ClassModel> classes, IList<SimpleImageModel> images, int min)
        {
            // Counts go by class Name, not by key, so two classes sharing a name pool their
            // images.
            var list = images.Where(img => img.SelectedClass != null).Select(img => img.SelectedClass.Name).ToList();

            var status = true;
            // Projects other than one-class check only Normal classes. One-class projects check
            // every class except one named "defect" in any letter case, whose images need not
            // reach the minimum.
            var filteredClasses = classes.Where(c => (!_isOneClassLearning && c.ClassType == ClassType.Normal)
                                               || (_isOneClassLearning && !c.Name.ToLower().Equals("defect")));
                                         

            foreach (var classItem in filteredClasses)
            {

                // Stops at the first class below min, and an empty filtered set returns true. With
                // min 4 and names [A,A,A,B,B,B,B], A has only 3, so the result is false.
                if (list.Count(c => c.Equals(classItem.Name)) < min)
                {
                    status = false;
                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// 분류 이외 학습 모델 생성의 검증으로 클래스의 존재 + 이상에 대한 수량 증명
        /// </summary>
        /// <param name="classList"></param>
        /// <param name="imageList"></param>
        /// <returns></returns>
        private bool ValidateNotClassficationForTraining(IList<ClassModel> classList, IList<SimpleImageModel> imageList)
        {
            // With no classes, the label count below would loop zero times and pass, so this case
            // is rejected first.
            if (classList.Count == 0)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String220"));
                return false;
            }

            var validationMinCount = true;
            var trainMinCount = true;
            var imageCountResult = true;

            // These are the same thresholds as the classification path, but they are counted from
            // user labels instead of the selected class.
            var minCount = 4;
            var minCountForValidate = 2;

            var valList = imageList.Where(img => img.Set == ImageSet.Validation).ToList();
            if (valList.Count() > 0)
            {
                validationMinCount = CheckMinClassCountFromLabels(classList, valList, minCountForValidate);
            }

            var trainList = imageList.Where(img => img.Set == ImageSet.Train).ToList();
            trainMinCount = CheckMinClassCountFromLabels(classList, trainList, (valList.Count() == 0 ? minCount : minCountForValidate));

            if (!validationMinCount || !trainMinCount)
            {
                OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String2249"));
                return false;
            }

            return imageCountResult;
        }

        private bool CheckMinClassCountFromLabels(IList<ClassModel> classes, IList<SimpleImageModel> images, int min)
        {
            // Images without user labels drop out, and UserLabels must not be null here. Each
            // remaining image keeps one label per distinct Class, so the sum below counts images
            // containing a class rather than labels: five boxes of class A in one image add 1.
            var groupedLabels = images.Where(img => img.UserLabels.Count > 0)
                .Select(img => img.UserLabels.DistinctBy(l => l.Class)).ToList();

            var status = true;
            // Unlike CheckMinClassCount, every class in the list is checked, with no ClassType or
            // one-class filter, and classes are matched by PrimaryKey.
            foreach (var classItem in classes)
            {
                if (groupedLabels.Sum(c => c.Count(c2 => c2.Class.PrimaryKey == classItem.PrimaryKey)) < min)
                {
                    status = false;
                    break;
                }
            }

            return status;
        }
    }

    // 임시로 간단히 ImageModel 구현 - 학습탭에서 임시로 사용
    public class SimpleImageModel : GalaSoft.MvvmLight.ObservableObject
    {
        private int _num;
        private ImageSet _set;

        private System.Collections.ObjectModel.ObservableCollection<LabelModel> _labels;

        private System.Collections.ObjectModel.ObservableCollection<LabelModel> _detectedLabels;

        private System.Collections.ObjectModel.ObservableCollection<LabelModel> _masks;

        private ClassModel _selectedClass;   // 사용자가 지정 했을 경우의 label
        private ClassModel _detectedClass; // 모델이 지정 했을 경우의 label
        private float _prob; // label 의 Probability
        private float _uncert; // label 의 Uncertainty
        private int _imageWidth;
        private int _imageHeight;
        private int _imageCh;
        private int _imageBit;
        private float? _noise = null;
        private AreaModel _roi;

        private bool _isTrained;

        /// <summary>
        /// 테스트 여부
        /// </summary>
        private bool _isTested;



        /// <summary>
        /// 각 클래스별 예측 확율
        /// </summary>
        private List<double> _totalProbability;

        private bool _isResized;
        private bool _isCropped;

        private string _fileName;
        private string _originPath;
        private string _filePath;

        public SimpleImageModel()
        {
            // Starts as an empty list rather than null. GetSimpleTypeImages may replace it with
            // the source image's list.
            TotalProbability = new List<double>();
        }

        public int Num
        {
            get => _num;
            // Most setters here raise PropertyChanged with a literal name, so renaming a property
            // also means changing its string.
            set { _num = value; this.RaisePropertyChanged("Num"); }
        }

        public ImageSet Set
        {
            get => _set;
            set { _set = value; this.RaisePropertyChanged("Set"); }
        }

        /// <summary>
        /// <para>사용자가 박스,폴리곤 등을 이용하여 부여한 라벨</para>
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<LabelModel> UserLabels
        {
            get { return this._labels; }
            set { _labels = value; this.RaisePropertyChanged("UserLabels"); }
        }

        /// <summary>
        /// AI 모델이 인식한 라벨
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<LabelModel> DetectedLabels
        {
            get { return this._detectedLabels; }
            set { _detectedLabels = value; this.RaisePropertyChanged("DetectedLabels"); }
        }

        public System.Collections.ObjectModel.ObservableCollection<LabelModel> Masks
        {
            get { return this._masks; }
            set { _masks = value; this.RaisePropertyChanged("Masks"); }
        }

        /// <summary>
        /// 사용자가 지정한 클래스
        /// </summary>
        public ClassModel SelectedClass
        {
            get { return this._selectedClass; }
            set { _selectedClass = value; this.RaisePropertyChanged("SelectedClass"); }
        }

        /// <summary>
        /// 모델이 인식한 클래스
        /// </summary>
        public ClassModel DetectedClass
        {
            get { return this._detectedClass; }
            set { _detectedClass = value; this.RaisePropertyChanged("DetectedClass"); }
        }

        /// <summary>
        /// 테스트 할 때 가장 낮은 확률
        /// </summary>
        public double MinScore { get; set; }

        public string FileName
        {
            get { return this._fileName; }
            set { _fileName = value; this.RaisePropertyChanged("FileName"); }
        }

        /// <summary>
        /// <para>원본 이미지 폴더 주소</para>
        /// </summary>
        public String OriginPath
        {
            get { return this._originPath; }
            // Unlike FilePath, this setter raises no PropertyChanged.
            set { _originPath = value; } // OriginPath는 원본 Path Read Only 에 가까움.
        }

        /// <summary>
        /// DalmeDor.Global.SubProject.WorkingPath 
        /// </summary>
        public String FilePath
        {
            get { return this._filePath; }
            set { _filePath = value; this.RaisePropertyChanged("FilePath"); }
        }

        public int ImageWidth
        {
            get { return _imageWidth; }
            set { _imageWidth = value; RaisePropertyChanged("ImageWidth"); }

        }

        public int ImageHeight
        {
            get { return _imageHeight; }
            set { _imageHeight = value; RaisePropertyChanged("ImageHeight"); }
        }

        public int ImageChannel
        {
            get { return _imageCh; }
            set { _imageCh = value; RaisePropertyChanged("ImageChannel"); }

        }

        public int ImageBit
        {
            get { return _imageBit; }
            set { _imageBit = value; this.RaisePropertyChanged("ImageBit"); }
        }

        public float? Noise
        {
            get { return _noise; }
            set { _noise = value; this.RaisePropertyChanged("Noise"); }
        }

        public float Probability
        {
            get { return _prob; }
            set { _prob = value; this.RaisePropertyChanged("Probability"); }
        }

        public float Uncertainty
        {
            get { return _uncert; }
            set { _uncert = value; this.RaisePropertyChanged("Uncertainty"); }
        }

        public AreaModel ROI
        {
            get { return _roi; }
            set { _roi = value; RaisePropertyChanged("ROI"); }
        }

        public bool IsTrained
        {
            get { return _isTrained; }
            set { _isTrained = value; this.RaisePropertyChanged("IsTrained"); }
        }

        public bool IsTested
        {
            get { return _isTested; }
            set { _isTested = value; this.RaisePropertyChanged("IsTested"); }
        }

        /// <summary>
        /// The setter swaps the list reference without notification, and additions to the list are
        /// not observable either.
        /// </summary>
        public List<double> TotalProbability { get => _totalProbability; set { _totalProbability = value; } }

        public bool IsResized { get => _isResized; set { _isResized = value; RaisePropertyChanged("IsResized"); } }
        public bool IsCropped { get => _isCropped; set { _isCropped = value; RaisePropertyChanged("IsCropped"); } }
    }

    public class SimpleImageService
    {
        /// <summary>
        /// Returns one entry per ImageModel, in input order, however many files an image has.
        /// </summary>
        public static IList<SimpleImageModel> GetSimpleTypeImages(IList<ImageModel> images)
        {
            IList<SimpleImageModel> simpleList = new List<SimpleImageModel>();
            foreach (var image in images)
            {
                var newSimple = new SimpleImageModel();
                // Every file writes the same fields into one newSimple, so FileName and FilePath
                // end up from the last ImageFiles entry, while the rest come from the image
                // itself. If ImageFiles is empty, nothing is copied and the entry keeps its
                // defaults, such as a null SelectedClass.
                foreach (var imageInfo in image.ImageFiles)
                {
                    newSimple.FileName = imageInfo.FileName;
                    newSimple.FilePath = imageInfo.FilePath;
                    newSimple.DetectedClass = image.DetectedClass;
                    newSimple.DetectedLabels = image.DetectedLabels;
                    newSimple.ImageBit = image.ImageBit;
                    newSimple.ImageChannel = image.ImageChannel;
                    newSimple.ImageHeight = image.ImageHeight;
                    newSimple.ImageWidth = image.ImageWidth;
                    newSimple.IsCropped = image.IsCropped;
                    newSimple.IsResized = image.IsResized;
                    newSimple.IsTested = image.IsTested;
                    newSimple.IsTrained = image.IsTrained;
                    // Collections are assigned by reference, so the entry shares UserLabels,
                    // Masks, DetectedLabels and TotalProbability with the source image.
                    newSimple.Masks = image.Masks;
                    newSimple.MinScore = image.MinScore;
                    newSimple.Noise = image.Noise;
                    newSimple.Num = image.Num;
                    newSimple.ROI = image.ROI;
                    newSimple.Set = image.Set;
                    newSimple.SelectedClass = image.SelectedClass;
                    newSimple.TotalProbability = image.TotalProbability;
                    newSimple.Uncertainty = image.Uncertainty;
                    newSimple.UserLabels = image.UserLabels;
                }
                simpleList.Add(newSimple);
            }
            return simpleList;
        }
    }

    public class SafetyNumericUpDown : MahApps.Metro.Controls.NumericUpDown
    {
        protected override void OnValueChanged(double? oldValue, double? newValue)
        {
            // Rounds to 8 decimal places before the base control sees the value: 0.1 + 0.2 =
            // 0.30000000000000004 arrives as 0.3. Null passes through unchanged, and Math.Round
            // here rounds exact halves to even.
            var newParamValue = newValue.HasValue ? (double?)Math.Round(newValue.GetValueOrDefault(), 8) : null;
            base.OnValueChanged(oldValue, newParamValue);
        }
    }

    public class SystemTypeExtension : System.Windows.Markup.MarkupExtension
    {
        /// <summary>
        /// Each typed setter overwrites this single field, so ProvideValue returns whichever of
        /// Int, Double, Float or Bool was set last, boxed as that CLR type rather than a string. If
        /// none was set, it returns null.
        /// </summary>
        private object parameter;
        public int Int { set { this.parameter = value; } }
        public double Double { set { this.parameter = value; } }
        public float Float { set { this.parameter = value; } }
        public bool Bool { set { this.parameter = value; } }
        public override object ProvideValue(IServiceProvider serviceProvider) => parameter;
    }
}
