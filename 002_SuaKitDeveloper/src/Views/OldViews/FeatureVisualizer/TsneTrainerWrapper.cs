/*
 * Wraps a native feature-visualizer trainer behind TrainerBase. The constructor builds that
 * trainer from a config derived from Parameter and a checked GPU, leaving Trainer null if either
 * step fails. StartTrain builds the train data, starts the trainer and then drains its messages on
 * the calling thread until training ends and the queue is empty, after which Trainer is waited on,
 * destroyed and set to null. StopTrain shares StopLock with that teardown so it never reaches a
 * destroyed trainer, and its IsStopped flag makes the drain loop drop running and checkpoint
 * messages.
 */
using System;
using System.Windows;
using Newtonsoft.Json.Linq;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.ViewModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    public class TsneTrainerWrapper : TrainerBase
    {
        public TalmeVo.FeatureVisualizer Trainer { get; set; }

        public TsneTrainerWrapper(TrainerDataModel trainParameter, string currentCulture)
            : base(trainParameter, currentCulture)
        {
            Trainer = GetTrainer();
        }

        /// <summary>
        /// Returns null, after an alert marshalled to the UI thread, when no GPU is available for
        /// the selected device or the native status is not SUCCESS; IsCreated is set only on
        /// success.
        /// </summary>
        public TalmeVo.FeatureVisualizer GetTrainer()
        {
            var cfg = GetTrainConfig();
            var availAbleGpu = GetAvailAbleGPU(Parameter.TrainInfo.TrainParameter.SelectedGpuDevice.DeviceId);
            if (availAbleGpu == null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    OldDialogHelper.Alert(LocalizationLib.GetLocalizaionString("String332"));
                });
                return null;
            }

            TalmeVo.FeatureVisualizer trainer = new TalmeVo.FeatureVisualizer(availAbleGpu, cfg, Parameter.BaseModelPath, Parameter.ModelSavePath);

            if (trainer.GetStatus() != TalmeVo.Status.SUCCESS)
            {
                string errmsg = TalmeVo.UnitFunction.GetErrorMessage();
                Logger.Error("Error ClassificationTrainer.GetStatus() != SUCCESS");
                Logger.Error(errmsg);

                Application.Current.Dispatcher.Invoke(() => OldDialogHelper.Alert(errmsg));
                return null;
            }

            Logger.Info("Created Trainer object");
            IsCreated = true;
            return trainer;
        }

        /// <summary>
        /// A null train data throws; a failed start is only logged and returns without draining, so
        /// Trainer is then neither destroyed nor nulled and IsDestroyed stays false.
        /// </summary>
        public override void StartTrain()
        {
            IsStopped = false;
            var trainData = GetTrainData();
            if (trainData == null)
            {
                var errmsg = "ClassificationTrainData is null";
                Logger.Info(errmsg);
                throw new Exception(errmsg);
            }

            var startStatus = Trainer.StartTrain(trainData);
            if (startStatus != TalmeVo.Status.SUCCESS)
            {
                Logger.Error("error StartTrain");
                Logger.Error(TalmeVo.UnitFunction.GetErrorMessage());
            }
            else
                DoWork();
        }

        public override void StopTrain()
        {
            var status = TalmeVo.Status.SUCCESS;
            // Checks and stops under the same lock DoWork holds while destroying, so a stop racing
            // the end of training returns early instead of using a destroyed trainer.
            lock (StopLock)
            {
                if (Trainer == null)
                    return;
                status = Trainer.StopTrain();
                IsStopped = true;
            }
            if (status != TalmeVo.Status.SUCCESS)
            {
                Logger.Info("error StopTrain");
                Logger.Info(TalmeVo.UnitFunction.GetErrorMessage());
            }
        }

        public override bool IsDestroyed()
        {
            return Trainer == null;
        }

        private void DoWork()
        {
            // Keeps looping while messages remain even after training ends, so the last status
            // messages are still processed.
            while (Trainer.isTraining() || !Trainer.MessageIsEmpty())
            {
                try
                {
                    TalmeVo.Message message = Trainer.GetTrainMessage();
                    string strMsg = message.GetData();
                    // After a stop, messages whose TRAINNING_STAT parses to RUN or CHECKPOINT are
                    // dropped unlogged; other or unparsable states still reach ProcessMessage.
                    if (IsStopped)
                    {
                        var jCheck = JObject.Parse(strMsg);
                        var checkState = jCheck.Value<string>("TRAINNING_STAT");
                        TrainStateType trainstate = TrainStateType.START;
                        if (Enum.TryParse(checkState, out trainstate) && (trainstate == TrainStateType.RUN || trainstate == TrainStateType.CHECKPOINT))
                        {
                            continue;
                        }
                    }

                    Logger.Info("originalMsg: " + strMsg);
                    // ProcessMessage returning false ends the loop early, before the queue is
                    // empty.
                    var isContinue = ProcessMessage(strMsg);
                    if (!isContinue)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // A bad message, such as JSON that fails to parse, is logged and the loop
                    // moves on to the next.
                    Logger.Error(ex.Message);
                }
            }

            // Waits for the native training to finish before destroying it under StopLock.
            Trainer.WaitTrain();
            lock (StopLock)
            {
                Trainer.Destroy();
                Trainer = null;
            }
        }

        public TalmeVo.ClassificationTrainData GetTrainData()
        {
            try
            {
                // Returns null when filling images fails, after alerting the user on the UI
                // thread, or when an exception is thrown and logged.
                var trainData = new TalmeVo.ClassificationTrainData(Parameter.InputDataType);
                var isComplete = SetTrainImage(trainData);

                if (!isComplete)
                {
                    string msg = "TrainData set error.";
                    Application.Current.Dispatcher.Invoke(() => OldDialogHelper.Alert(msg));
                    Logger.Error(msg);
                    return null;
                }

                return trainData;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            return null;
        }

        public TalmeVo.FeatureVisualizerConfig GetTrainConfig()
        {
            // Bit depth is taken from the first image only: 8 gives _8U and any other value _16U;
            // an empty ImageList throws here.
            var firstImageInfo = Parameter.ImageList[0];
            var trainInfo = Parameter.TrainInfo;
            var imageCount = Parameter.ImageCount;
            var bitType = firstImageInfo.ImageBit == 8 ? TalmeVo.DepthType._8U : TalmeVo.DepthType._16U;
            var trainParameters = trainInfo.TrainParameter;

            var config = new TalmeVo.FeatureVisualizerConfig(
                Parameter.NetWorkData.NetworkH, Parameter.NetWorkData.NetworkW, Parameter.NetWorkData.NetworkC,
                (ulong)imageCount, bitType, (ulong)trainParameters.Epoch,
                (float)trainParameters.Perplexity
                );
            
            return config;
        }

        public bool SetTrainImage(TalmeVo.ClassificationTrainData trainData)
        {
            try
            {
                var imageCount = Parameter.ImageCount;
                var index = 0;
                foreach (var imageModel in Parameter.ImageList)
                {
                    // The index is 1-based and only every ImageCount-th image is pushed: with
                    // ImageCount 3 and 7 images, images 3 and 6 are sent. An ImageCount of 0
                    // throws DivideByZeroException, caught below as failure.
                    if (++index % imageCount != 0)
                        continue;
                    var rect = new TalmeVo.Rect
                    {
                        x = (ulong)imageModel.ROI.PosX,
                        y = (ulong)imageModel.ROI.PosY,
                        width = (ulong)imageModel.ROI.Width,
                        height = (ulong)imageModel.ROI.Height
                    };

                    var jsonStr = GetJsonStringFromMasking(imageModel.Masks);

                    // Each pushed entry uses only the first file's path, the fixed value -1, the
                    // masks as JSON, and the ROI rectangle.
                    trainData.PushSingleDataInfoWithJson(
                        imageModel.ImageFiles[0].FilePath,
                        -1,
                        jsonStr,
                        rect);

                    // The native rectangle is released right after the push that used it.
                    rect.Dispose();
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return false;
            }
        }
    }
}
