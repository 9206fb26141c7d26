/*
 * Wraps a TalmeVo.VisualLabeler trainer for the training workflow: the constructor builds the
 * native trainer on the chosen GPU from a config derived from the project's classes and images.
 * StartTrain pushes the train and validation image lists and then blocks in ProceedTrain, draining
 * trainer messages until training ends, after which the trainer is disposed and Trainer becomes
 * null. Evaluate runs one image through the trainer, writes one colour heatmap file per class,
 * turns contour JSON into labels, and stores the outcome both in TrainInfo.EvalResultsOfTest and
 * in ImageResults before raising EvaluateCompleted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DalmeDor.Model.OldData;
using DalmeDor.Model.OldData.TrainModels;
using CyteVel.Views.OldViews.Evaluators;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using OpenCvSharp.Extensions;

namespace CyteVel.Views.OldViews.VisualLabeler
{
    public class VisualLabelerTrainerWrapper : TrainerBase
    {
        /// <summary>
        /// Null when creation failed or after Dispose; IsDestroyed and the early returns in
        /// StopTrain and Evaluate all test this.
        /// </summary>
        public TalmeVo.VisualLabeler Trainer { get; set; }        
        /// <summary>
        /// Holds at most one result per image file name, because Evaluate removes any earlier entry
        /// with the same name before adding.
        /// </summary>
        public List<ImageModel> ImageResults { get; set; }

        public event EventHandler EvaluateCompleted;

        
        public VisualLabelerTrainerWrapper(TrainerDataModel trainParameter, string currentCulture) : base(trainParameter, currentCulture)
        {
            ImageResults = new List<ImageModel>();
            Trainer = Initialize();
        }

        /// <summary>
        /// Call Trainer constructor
        /// </summary>
        /// <returns>VisualLabeler object</returns>
        public TalmeVo.VisualLabeler Initialize()
        {
            // The GPU is looked up by the device id chosen in the training parameters; a null
            // result means that device cannot be used.
            var gpuDevice = GetAvailAbleGPU(Parameter.TrainInfo.TrainParameter.SelectedGpuDevice.DeviceId);
            if (gpuDevice == null)
            {
                //No Availabe GPU
                Application.Current.Dispatcher.Invoke(() =>
                {
                    OldDialogHelper.Alert(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String332"));

                });

                return null;
            }

            var config = CreateTrainConfig();

            var trainer = new TalmeVo.VisualLabeler(gpuDevice, config, Parameter.ModelSavePath, Parameter.BaseModelPath);

            // Construction does not throw on failure; the native status is checked instead, and
            // the error text is read from the library's last-error function.
            if (trainer.GetStatus() != TalmeVo.Status.SUCCESS)
            {
                Logger.Info("error VisualLabeler.GetStatus() != SUCCESS");
                //Show ERROR message.
                Logger.Info(TalmeVo.UnitFunction.GetErrorMessage());
                return null;
            }
            Logger.Info("Created Trainer object");
            // IsCreated is set only on this success path.
            IsCreated = true;
            return trainer;
        }

        /// <summary>
        /// Start Training
        /// </summary>
        public override void StartTrain()
        {
            //Create train data and validation data
            var trainData = CreateTrainData(ImageSet.Train);
            var validationData = CreateTrainData(ImageSet.Validation);

            // Train data is built from every image outside the Validation set, validation data
            // from the Validation set only.
            var returned = Trainer.StartTrain(trainData, validationData);

            if(returned != TalmeVo.Status.SUCCESS)
            {
                Logger.Info("error StartTrain");
                Logger.Info(TalmeVo.UnitFunction.GetErrorMessage());
                return;
            }

            // Reached only on success; ProceedTrain blocks until training ends, so StartTrain does
            // not return while training runs.
            ProceedTrain();
        }


        /// <summary>
        /// Stop Training
        /// </summary>
        public override void StopTrain()
        {
            if (Trainer == null)
                return;
            var returned = Trainer.StopTrain();
            // IsStopped is set whether or not the native stop reported success.
            IsStopped = true;

            if (returned != TalmeVo.Status.SUCCESS)
            {
                //Show ERROR message.
                Logger.Info("error StopTrain");
                Logger.Info(TalmeVo.UnitFunction.GetErrorMessage());
            }
        }

        public override bool IsDestroyed()
        {
            // True once Dispose has cleared Trainer or when Initialize returned null.
            return (Trainer == null);
        }

        /// <summary>
        /// in the condition of training finished 
        /// </summary>
        /// <param name="image"></param>
        public void Evaluate(ImageModel image, int count)
        {
            // Nothing is evaluated after the trainer has been disposed or if it was never created.
            if (Trainer == null)
                return;

            var trainInfo = Parameter.TrainInfo;
            var basedir = Path.GetDirectoryName(Parameter.BaseModelPath);
            var filename = Path.GetFileNameWithoutExtension(Parameter.BaseModelPath);
            // Heatmaps go to a folder beside the base model named after it, e.g. base model
            // "models/base.net" gives "models/base__LabelData"; the folder is created on first
            // use.
            var labeldir = Path.Combine(basedir, filename + "__LabelData");

            var dir = new System.IO.DirectoryInfo(labeldir);
            if (!dir.Exists)
            {
                dir.Create();
            }

            TalmeVo.ImageData imageData = new TalmeVo.ImageData(image.ImageFiles[0].FilePath);

            Console.WriteLine(string.Format("Real image input's channel is {0}",imageData.GetChannel()));
            // The trainer is fed three-channel input: any image that is not three-channel is
            // reloaded over its full width and height with three channels requested.
            if (imageData.GetChannel() != 3)
            {
                //channel = 1 -> channel = 3
                imageData = new TalmeVo.ImageData(
                    image.ImageFiles[0].FilePath,
                    new TalmeVo.Rect(0, 0, imageData.GetWidth(), imageData.GetHeight()),
                    3);
                Console.WriteLine(string.Format("Converted to {0}",imageData.GetChannel()));
            }

            // One output slot per class; Evaluate fills slot i with the score map for class i,
            // which the heatmap loop reads back by the same index.
            TalmeVo.ImageArray resultImages = new TalmeVo.ImageArray((ulong)Parameter.ClassCount);

            //Evaluation
            Trainer.Evaluate(imageData, resultImages);

            #region Result

            //ImageResult
            EvalResultModel analysisTestResult = new EvalResultModel();
            analysisTestResult.imageName = image.ImageFiles[0].FileName;
            analysisTestResult.ImagePath = image.ImageFiles[0].FilePath;
            analysisTestResult.PredictedLabelList = new ObservableCollection<LabelModel>();
            analysisTestResult.HeatmapPaths = new List<string>();

            ImageModel resultImage = new ImageModel();
            resultImage.DetectedLabels = new ObservableCollection<LabelModel>();
            resultImage.VisualHeatmapPaths = new List<string>();

            var imageFile = new ImagePathModel
            {
                FileName = image.ImageFiles[0].FileName,
                FilePath = image.ImageFiles[0].FilePath
            };

            resultImage.ImageFiles = new ObservableCollection<ImagePathModel> { imageFile };

            //Export Heatmaps
            for (var i = 0; i < Parameter.ClassCount; ++i)
            {
                var heatmapFilename = String.Format("{0}_{1}.heat", image.ImageFiles[0].FileName, i);
                var filePath = Path.Combine(labeldir, heatmapFilename);
                var file = new FileInfo(filePath);
                if (!file.Exists)
                {
                    IntPtr colordata = IntPtr.Zero;
                    try
                    {
                        OpenCvSharp.Cv2.SetUseOptimized(false);

                        var resultData = resultImages.GetAt((ulong)i);
                        // The buffer is step × height bytes, so any row padding in the native
                        // image is copied as well.
                        var bytedata   = new byte[resultData.GetStep() * resultData.GetHeight()];
                        resultData.CopyToBuffer(bytedata, resultData.GetStep() * resultData.GetHeight());

                        // The managed bytes are copied into unmanaged memory so the OpenCV Mat can
                        // be built over a raw pointer; the finally block frees that memory on
                        // success and on failure alike.
                        colordata = Marshal.AllocHGlobal(bytedata.Length);

                        Marshal.Copy(bytedata, 0, colordata, (int)(resultData.GetStep() * resultData.GetHeight()));

                        OpenCvSharp.MatType matType       = OpenCvSharp.MatType.CV_8UC1;
                        // The data is read as a single-channel 8-bit image of the result's height
                        // and width, so each byte is one score value.
                        var                 heatmapRaw    = OpenCvSharp.Mat.FromPixelData((int)resultData.GetHeight(), (int)resultData.GetWidth(), matType, colordata);
                        var                 heatmapResult = new OpenCvSharp.Mat();

                        // The Jet colour map turns the grey scores into a three-channel colour
                        // image for display.
                        OpenCvSharp.Cv2.ApplyColorMap(heatmapRaw, heatmapResult, OpenCvSharp.ColormapTypes.Jet);

                        // 배열형태로 만들기 
                        var colormapData = heatmapResult.ToBytes();

                        using (var heatmapStream = new System.IO.FileStream(filePath, FileMode.Create, FileAccess.Write))
                        {
                            heatmapStream.Write(colormapData, 0, colormapData.Length);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged and the loop goes on with the next class; the path
                        // is still added below even though no file may exist for it.
                        Logger.Error(ex.Message);
                    }
                    finally
                    {
                        if (IntPtr.Zero != colordata)
                        {
                            Marshal.FreeHGlobal(colordata);
                        }
                    }
                }

                analysisTestResult.HeatmapPaths.Add(filePath);
            }

            #region 외곽선 포인트 추출하기
            try
            {
                // SelectedClass.Num is treated as 1-based while the trainer's contour index is
                // 0-based, e.g. Num 2 gives index 1.
                int lbl_idx = image.SelectedClass.Num - 1;
                // The threshold is the MinScore of the class whose Num matches the image's
                // selected class; with no match the lookup throws, and the catch below logs it.
                double minScore = Parameter.ClassList.FirstOrDefault(c => c.Num == image.SelectedClass.Num).MinScore;
                Logger.Info(String.Format("ClassIdx: {0}, ThresHold: {1}", lbl_idx, minScore));

                var contourJson = Trainer.GetContourJson(lbl_idx, minScore).GetData();
                Console.WriteLine(contourJson);

                //Eval 결과 이미지에 적용시키기
                analysisTestResult.MinScore = minScore;

                // Any exception from here to the end of the loop is logged by the catches below,
                // leaving the label lists with whatever was added before it; the evaluation result
                // is still stored afterwards.
                var shapes = JsonConvert.DeserializeObject<List<ShapeModel>>(contourJson);

                int labelCount = 0;
                foreach (var shape in shapes)
                {
                    // shape.Class is used directly as an index into Parameter.ClassList.
                    ClassModel classModel = Parameter.ClassList[shape.Class];

                    // The box starts inverted (min at int.MaxValue, max at 0) so the first point
                    // sets both corners.
                    int x0 = int.MaxValue;
                    int y0 = int.MaxValue;
                    int x1 = 0;
                    int y1 = 0;

                    for (int i = 0; i < shape.Points.Count(); i++)
                    {
                        x0 = Math.Min(x0, (int)shape.Points[i].X);
                        y0 = Math.Min(y0, (int)shape.Points[i].Y);

                        x1 = Math.Max(x1, (int)shape.Points[i].X);
                        y1 = Math.Max(y1, (int)shape.Points[i].Y);
                    }

                    // The max corner becomes width and height, e.g. points (10,20) and (30,5) give
                    // position (10,5) and size 20×15.
                    x1 -= x0;
                    y1 -= y0;

                    Guid ID = Guid.NewGuid();

                    // A new shape is built so the label carries MaxScore rounded to two places,
                    // away from zero on a tie (0.125 becomes 0.13), while the points list stays
                    // the one from the JSON.
                    var shapeModel = new ShapeModel
                    {
                        Shape = shape.Shape,
                        Class = shape.Class,
                        StrokeThickness = shape.StrokeThickness,
                        MaxScore = Math.Round(shape.MaxScore, 2, MidpointRounding.AwayFromZero),
                        Points = shape.Points
                    };

                    var label = new LabelModel
                    {
                        Class = classModel,
                        Num = ++labelCount,
                        PrimaryKey = ID,
                        Position = new System.Windows.Point(x0, y0),
                        MaxScore = Math.Round(shape.MaxScore, 2, MidpointRounding.AwayFromZero),
                        Shape = shapeModel,
                        Size = new System.Windows.Size(x1, y1)
                    };

                    resultImage.DetectedLabels.Add(label);
                    resultImage.MinScore = minScore;

                    analysisTestResult.PredictedLabelList.Add(label);
                }
            }
            catch (JsonException e)
            {
                Logger.Error("JSON Error: " + e.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Normal Error: " + e.Message);
            }
            #endregion

            //기존에 있던 eval 이 있으면 지우기
            var existEval = trainInfo.EvalResultsOfTest.FirstOrDefault(r => r.imageName.Equals(image.ImageFiles[0].FileName));
            if (existEval != null)
            {
                trainInfo.EvalResultsOfTest.Remove(existEval);
            }

            trainInfo.EvalResultsOfTest.Add(analysisTestResult);
            resultImage.IsTested = true;

            var exist = ImageResults.FirstOrDefault(img => img.ImageFiles[0].FileName.Equals(image.ImageFiles[0].FileName));
            if (exist != null)
                ImageResults.Remove(exist);

            ImageResults.Add(resultImage);
            Console.WriteLine(string.Format("resultImage.PredictedLabelList: {0}", resultImage.DetectedLabels.Count));
            // TestCount is overwritten with the caller's count, not incremented here.
            trainInfo.TestCount = count;
            #endregion

            var args = new TestEventArgs();

            // Subscribers get a fresh TestEventArgs with no data; they read the results from
            // ImageResults and TrainInfo.
            OnEvaluateCompleted(this, args);
        }

        public void OnEvaluateCompleted(object sender, EventArgs e)
        {
            // The handler is invoked only when at least one subscriber is attached.
            if (this.EvaluateCompleted != null)
            {
                this.EvaluateCompleted(sender, e);
            }
        }

        #region Private Method.
        
        /// <summary>
        /// Call while train.
        /// </summary>
        private void ProceedTrain()
        {
            // The loop runs while training is in progress or messages are still queued, so
            // messages left after training stops are still processed.
            while (Trainer.isTraining() || (!Trainer.MessageIsEmpty()))
            {
                try
                {
                    var message = Trainer.GetTrainMessage();

                    string data = message.GetData();

                    var returned = ProcessMessage(data);
                    // ProcessMessage returns false to leave the loop early; WaitTrain and Dispose
                    // still run after the break.
                    if (returned == false)
                    {
                        //Call StopTrain() by user.
                        break;
                    }

                }
                catch (Exception e)
                {
                    // An exception while handling one message is logged and the loop continues
                    // with the next.
                    Logger.Error(e.Message);
                }
            }

            // After waiting for the native training to finish, the trainer is disposed, so Trainer
            // is null from then on.
            Trainer.WaitTrain();
            Dispose();
        }

        /// <summary>
        /// Must Call Destroy
        /// </summary>
        public void Dispose()
        {
            // Safe to call more than once: the second call finds Trainer null and does nothing.
            if (Trainer != null)
            {
                Trainer.Dispose();
                Trainer = null;
            }
        }

        /// <summary>
        /// Create and return SuaKIT.ClassificationTrainData
        /// </summary>
        /// <returns></returns>
        public TalmeVo.ClassificationTrainData CreateTrainData(ImageSet type)
        {
            // Returns null when filling the data fails (after alerting the user) or when any
            // exception is thrown.
            try
            {
                var trainData = new TalmeVo.ClassificationTrainData(Parameter.InputDataType);

                var setData = SetTrainImage(trainData, type);
                if (!setData)
                {
                    var msg = "TrainData set error.";
                    Application.Current.Dispatcher.Invoke(() => OldDialogHelper.Alert(msg));
                    Logger.Error(msg);
                    return null;
                }
                
                return trainData;
            }
            catch(Exception e)
            {
                Logger.Error(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Create SuaKIT.ClassificationTrainConfig
        /// </summary>
        /// <returns></returns>
        public TalmeVo.ClassificationTrainConfig CreateTrainConfig()
        {
            //이미지 크기별로 가져오기
            ImageModel sampleImage = Parameter.ImageList[0];
            TrainModel trainInfo = Parameter.TrainInfo;
            List<ClassModel> classList = Parameter.ClassList;

            // An Unlabeled class is dropped only when there are more than two classes and no image
            // has it selected; e.g. classes {A, B, Unlabeled} with no image marked Unlabeled give
            // a two-class config, while {A, Unlabeled} keeps both.
            var unlabeledClass = classList.FirstOrDefault(c => c.ClassType == ClassType.Unlabeled);
            if(unlabeledClass != null && classList.Count > 2)
            {
                var hasUnlabeled = Parameter.ImageList.Any(img => (img.SelectedClass != null) && img.SelectedClass.PrimaryKey.Equals(unlabeledClass.PrimaryKey));
                if (!hasUnlabeled)
                    classList.Remove(unlabeledClass);
            }

            var classCount = classList.Count;
            // An ImageBit of exactly 8 gives 8-bit depth; any other value gives 16-bit.
            var depth = (sampleImage.ImageBit == 8) ? TalmeVo.DepthType._8U : TalmeVo.DepthType._16U;
            var augmentation = MigrateAugmentation(trainInfo.Augmentation);

            TrainParameterModel trainParam = trainInfo.TrainParameter;
            // Weights are set in class-list order, matching the class names set after the config
            // is built.
            TalmeVo.Int32Array weightData = new TalmeVo.Int32Array((ulong)classCount);
            
            for (int i = 0; i < classCount; i++)
            {
                weightData.SetAt((ulong)i, classList[i].Weight);
            }

            int modelSelectionCount = trainParam.ModelSelectionCount;
            // A patience of 0 is mapped to long.MaxValue, so patience never ends training early.
            long patience = (trainParam.Patience == 0) ? long.MaxValue : trainParam.Patience;
            float minEpoch = (float)trainParam.MinEpoch;
            
            // The network size is the largest width and the largest height over all images, taken
            // separately: images of 640×480 and 800×600 give 800×600. The values are also stored
            // back into Parameter.NetWorkData.
            Parameter.NetWorkData.NetworkW = (ulong)Parameter.ImageList.Max(img => img.ImageWidth);
            Parameter.NetWorkData.NetworkH = (ulong)Parameter.ImageList.Max(img => img.ImageHeight);

            var config = new TalmeVo.ClassificationTrainConfig(
                numberOfClasses: classCount,
                validationRatio: trainParam.ValidationRatio,
                epochs: trainParam.Epoch,
                modelCapacity: trainParam.NetworkCapacity,
                dataRatio: weightData,
                networkH: (int)Parameter.NetWorkData.NetworkH,
                networkW: (int)Parameter.NetWorkData.NetworkW,
                networkC: (int)Parameter.NetWorkData.NetworkC,
                augmentationConfig: augmentation,
                inputDataType: Parameter.InputDataType,
                multiImgCount: Parameter.ImageCount,
                imageDepth: depth,
                numModelSelection: modelSelectionCount,
                minimumEpoch: minEpoch,
                patience: patience);            

            // Class i gets the name of classList[i]; it must match the index order used for
            // weights and for the class numbers pushed in SetTrainImage.
            for (int i = 0; i < classCount; i++)
            {
                config.SetClassName(i, classList[i].Name);
            }

            return config;   
        }

        /// <summary>
        /// return result of set TrainImages
        /// </summary>
        /// <param name="trainData"></param>
        /// <param name="type"></param>
        public bool SetTrainImage(TalmeVo.ClassificationTrainData trainData, ImageSet type)
        {
            try
            {
                // For Validation only images whose Set is Validation are taken; for any other
                // type, every image whose Set is not Validation.
                foreach (var item in Parameter.ImageList.Where(img => (type == ImageSet.Validation) ? (img.Set == type) : (img.Set != ImageSet.Validation)))
                {
                    // The region of interest covers the whole image, from (0,0) to its full width
                    // and height.
                    var rect = new TalmeVo.Rect()
                    {
                        x = 0,
                        y = 0,
                        width = (ulong)item.ImageWidth,
                        height = (ulong)item.ImageHeight
                    };

                    string json = GetJsonStringFromMasking(item.Masks);

                    // The class number is the position of the image's selected class in
                    // Parameter.ClassList, or -1 if no entry has that primary key.
                    var label = Parameter.ClassList.IndexOf(Parameter.ClassList.FirstOrDefault(c => c.PrimaryKey.Equals(item.SelectedClass.PrimaryKey)));
                    var size = Parameter.ImageCount;
                    trainData.PushSingleDataInfoWithJson(
                        imgPath: item.ImageFiles[0].FilePath,
                        classNum: label,
                        maskImageJson: json,
                        roi: rect);
                    // Each native rect is disposed as soon as its image has been pushed.
                    rect.Dispose();
                }

                return true;
            }
            catch(Exception e)
            {
                // Any exception stops the loop and yields false, so images pushed before the
                // failure stay in trainData while CreateTrainData reports an error.
                Logger.Error(e.Message);
            }

            return false;
        }
        #endregion
    }
}
