/*
 * Defines an empty MahApps Metro window and the data that evaluators share. TestDataModel carries
 * everything a test run needs: the trained model info, images, classes, GPU ids and the model
 * path. EvaluatorBase holds that parameter set and gives subclasses helpers for picking a GPU by
 * id, building per-class thresholds from the train info, and turning mask labels into JSON.
 * Setting InputImageType also sets InputDataType, so callers should set InputImageType rather than
 * both. Subclasses override Evaluate and Dispose, and EvaluateCompleted is raised through
 * OnEvaluateCompleted.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TalmeVo.Localization;
using DalmeDor.Model.ProjectData;

namespace CyteVel.Views.OldViews.Evaluators
{
    /// <summary>
    /// TestWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TestWindow : MetroWindow
    {
        public TestWindow()
        {
            InitializeComponent();
        }
    }

    public class TestDataModel
    {
        private InputImageType _inputImageType;

        public TalmeVo.InputDataType InputDataType { get; set; }

        public InputImageType InputImageType
        {
            get => _inputImageType;
            // Maps One to SINGLE, Two to COMPARISON and Multi to MULTIMG. Any other value leaves
            // InputDataType at the enum's default.
            set
            {
                TalmeVo.InputDataType inputDataType = default(TalmeVo.InputDataType);
                switch (value)
                {
                    case InputImageType.One:
                        inputDataType = TalmeVo.InputDataType.SINGLE; break;
                    case InputImageType.Two:
                        inputDataType = TalmeVo.InputDataType.COMPARISON; break;
                    case InputImageType.Multi:
                        inputDataType = TalmeVo.InputDataType.MULTIMG; break;
                }
                // InputDataType is written together with the backing field so the two stay paired.
                // Assigning InputDataType directly afterwards breaks that pairing.
                InputDataType = inputDataType;
                _inputImageType = value;
            }
        }
        public DalmeDor.Model.OldData.TrainModels.TrainModel TrainInfo { get; set; }
        public DalmeDor.Model.OldData.TrainModels.ConfusionMatrixModel ConfusionMatrix { get; set; }
        public List<DalmeDor.Model.ProjectData.ImageModel> ImageList { get; set; }
        public List<DalmeDor.Model.ProjectData.ClassModel> ClassList { get; set; }
        public int ImageGroupCount { get; set; }
        public int ClassCount { get; set; }
        public List<ulong> GpuIds { get; set; }
        public string ModelPath { get; set; }

        public DalmeDor.Model.OldData.TrainModels.NetworkDataModel NetDataModel { get; set; }
    }
    public class TestEventArgs : EventArgs
    {
        public double Percent { get; set; }
        public int EvaluateCount { get; set; }
    }

    public class EvaluatorBase : IEvaluator
    {
        public TestDataModel Parameter { get; set; }

        public List<DalmeDor.Model.ProjectData.ImageModel> ImageResults { get; set; }

        public IList<DalmeDor.Model.OldData.TrainModels.EvalResultModel> EvalResults { get; set; }
        public bool IsCreated { get; set; }
        public bool IsPathToLongExcepted { get; set; } = false;
        /// <summary>
        /// This lock object is public, so code outside this class can lock on the same instance.
        /// </summary>
        public object evaluateLock = new object();

        public EvaluatorBase(TestDataModel testParameter,string currentCulture)
        {
            Parameter = testParameter;
            // Changes the UI culture only for the thread running this constructor, so localized
            // lookups on that thread use currentCulture. GetCultureInfo throws
            // CultureNotFoundException for an unknown culture name.
            Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(currentCulture);
        }

        public virtual void Evaluate(ImageModel image, int count, int evaluatorIndex)
        {
        }

        public event EventHandler EvaluateCompleted;

        public void OnEvaluateCompleted(object sender, EventArgs e)
        {
            // The null check avoids a NullReferenceException when nothing has subscribed. The
            // sender argument is passed on as given, not replaced by this object.
            if (EvaluateCompleted != null) EvaluateCompleted(sender, e);
        }

        /// <summary>
        /// Queries the library for available GPU devices on each call and returns the one whose
        /// device id equals gpuId. Returns null when no device matches.
        /// </summary>
        public TalmeVo.DeviceDescriptor GetAvailAbleGPU(ulong gpuId)
        {
            TalmeVo.DeviceDescriptorArray arrDevice = new TalmeVo.DeviceDescriptorArray(); //디바이스 정보 얻어오기
            TalmeVo.DeviceDescriptor.GetAvailableGPUDevices(arrDevice);

            TalmeVo.DeviceDescriptor selectedGPU = null;

            // The index is ulong to match GetLength and GetValue. The loop stops at the first
            // match, so if two devices reported the same id the earlier one wins.
            for (ulong arrCount = 0; arrCount < arrDevice.GetLength(); arrCount++)
            {
                TalmeVo.DeviceDescriptor device = arrDevice.GetValue(arrCount);
                if (gpuId == device.GetDeviceId()) 
                {
                    selectedGPU = device; 
                    break;
                }
            }
            return selectedGPU;
        }
        /// <summary>
        /// Copies Shape, StrokeThickness and Points from each non-null label's Shape into new
        /// ShapeModel objects, then serializes them as a JSON array. An empty or all-null list
        /// gives "[]".
        /// </summary>
        public string GetJsonStringFromMasking(IList<LabelModel> maskList)
        {
            var shapeList = maskList.Where(s => s != null)
                                    .Select(s => new ShapeModel()
                                    {
                                        Shape = s.Shape.Shape,
                                        StrokeThickness = s.Shape.StrokeThickness,
                                        Points = s.Shape.Points
                                    });
            return Newtonsoft.Json.JsonConvert.SerializeObject(shapeList.ToArray());
        }
        /// <summary>
        /// Returns one float threshold per class of the trained model, in ClassList order, taken
        /// from each class's MinScore. For example, classes with MinScore 0.5 and 0.8 give [0.5f,
        /// 0.8f].
        /// </summary>
        public virtual TalmeVo.FloatArray GetThresHolds()
        {
            var trainInfo = Parameter.TrainInfo; //ThresHood를 미리 가져 옴.

            // The array is sized to the class count so index i lines up with class i. An empty
            // class list gives a zero-length array.
            TalmeVo.FloatArray threshold = new TalmeVo.FloatArray((ulong)trainInfo.ClassList.Count);
            for (int classIndex = 0; classIndex < trainInfo.ClassList.Count; classIndex++)
            {
                threshold.SetAt((ulong)classIndex, (float)trainInfo.ClassList[classIndex].MinScore);
            }
            return threshold;
        }
        public virtual void Dispose()
        {
           
        }
    }
}
