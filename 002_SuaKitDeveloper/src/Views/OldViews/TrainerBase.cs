/*
 * An abstract base for trainers that keeps the training parameters and turns JSON status messages
 * from the training API or server into TrainEventArgs. It forwards them to TrainMessagePushing
 * subscribers. Derived classes supply starting, stopping and the destroyed check, and can call
 * ProcessMessage for each raw message they receive. The remaining helpers convert application
 * models into the training library's types: a GPU descriptor looked up by id, an augmentation
 * config, mask shapes as JSON, and a map from class key to zero-based class index built from
 * Parameter.ImageList.
 */
using Newtonsoft.Json.Linq;
using TalmeVo;
using CyteVel.Views.OldViews;
using DalmeDor;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyteVel.Views.OldViews
{
    public abstract class TrainerBase : ITrainer
    {
        protected object StopLock = new object();

        public TrainerDataModel Parameter { get; set; }

        public event EventHandler TrainMessagePushing;

        public bool IsStopped { get; set; } = false;

        public bool IsCreated { get; set; } = false;

        public abstract void StartTrain();

        public abstract void StopTrain();

        public abstract bool IsDestroyed();

        #region ctor

        public TrainerBase(TrainerDataModel trainerData, string currentCulture)
        {
            Parameter = trainerData;
            // Only the UI culture of the constructing thread changes, so localized strings fetched
            // on that thread follow currentCulture. Other threads and CurrentCulture, which number
            // parsing uses, are untouched. An unknown culture name throws
            // CultureNotFoundException.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(currentCulture);
        }
        #endregion ctor

        #region public function
        /// <summary>
        /// Does nothing when no handler is attached. ProcessMessage calls it with itself as sender
        /// and a TrainEventArgs.
        /// </summary>
        public void OnTrainMessagePushing(object sender, EventArgs e)
        {
            if (TrainMessagePushing != null)
                TrainMessagePushing(sender, e);
        }

        /// <summary>
        /// Process train message from train api or server
        /// </summary>
        /// <param name="trainApiMsg">
        /// Original string data from train api or server. (json format)
        /// </param>
        /// <returns></returns>
        public bool ProcessMessage(string trainApiMsg)
        {

            // Returns true only after handlers have run. Empty input, invalid JSON, a missing
            // required integer field, or an exception thrown by any handler all end in a logged
            // false.
            try
            {
                if (string.IsNullOrEmpty(trainApiMsg))
                {
                    return false;
                }
                JObject jobject = JObject.Parse(trainApiMsg);
                // A missing key yields null, which the TryParse below then rejects.
                var strType = jobject.Value<string>("TRAINNING_STAT");

                TrainStateType stateType = TrainStateType.START;
                // On failure, TryParse sets stateType to the enum's zero value, and after logging,
                // the message is still dispatched with that state. A numeric string such as "5"
                // parses as the member with that underlying value.
                if (!Enum.TryParse(strType, out stateType))
                {
                    Logger.Error("Enum.TryParse<TrainStateType> Error, Original Message: " + trainApiMsg, null);
                }

                // The args carry the raw text and the state, and the cases below add the fields
                // each state defines.
                TrainEventArgs args = new TrainEventArgs(trainApiMsg, stateType);

                switch (stateType)
                {
                    case TrainStateType.START:
                        {
                            Logger.Info("TRAIN MESSAGE: START");
                            break;
                        }
                    // The image-load states and END add no fields, but they still reach handlers
                    // at the end.
                    case TrainStateType.TRAIN_IMAGELOAD:
                        {

                            break;
                        }
                    case TrainStateType.VALIDATION_IMAGELOAD:
                        {
                            break;
                        }
                    case TrainStateType.RUN_TSNE:
                        {
                            // iteration and totalIteration are required, because long.Parse throws
                            // on a missing or non-numeric value and the outer catch turns that
                            // into false. tsneInfoType may be null.
                            args.TsneInfoType = jobject.Value<string>("tsneInfoType");
                            var iteration = jobject.Value<string>("iteration");
                            args.Iteration = long.Parse(iteration);
                            var totalIteration = jobject.Value<string>("totalIteration");
                            args.TotalIteration = long.Parse(totalIteration);
                            break;
                        }
                    case TrainStateType.RUN:
                        {
                            // Has the same required fields as RUN_TSNE, without tsneInfoType.
                            var iteration = jobject.Value<string>("iteration");
                            args.Iteration = long.Parse(iteration);
                            var totalIteration = jobject.Value<string>("totalIteration");
                            args.TotalIteration = long.Parse(totalIteration);

                            break;
                        }
                    case TrainStateType.CHECKPOINT:
                        {
                            // minTrainIter and currentIter are required integers. The loss, epoch
                            // and decay fields below are optional, because a failed TryParse just
                            // leaves that property of args unset.
                            var minTrainIter = jobject.Value<string>("minTrainIter");
                            args.MinTrainIteration = long.Parse(minTrainIter);
                            var currentIter = jobject.Value<string>("currentIter");
                            args.CurrentIteration = long.Parse(currentIter);

                            var minValiLoss = jobject.Value<string>("minValiLoss");
                            double dblLoss = 0.0;
                            bool bSccess = double.TryParse(minValiLoss, out dblLoss);
                            if (bSccess)
                                args.MinValiLoss = dblLoss;
                            var currentValiLoss = jobject.Value<string>("currentValiLoss");
                            dblLoss = 0.0;
                            bSccess = double.TryParse(currentValiLoss, out dblLoss);
                            if (bSccess)
                                args.CurrentValiLoss = dblLoss;


                            var epochCount = jobject.Value<string>("currentEpoch");
                            double epoch = 0.0;
                            bSccess = double.TryParse(epochCount, out epoch);
                            if (bSccess)
                                args.CurrentEpoch = epoch;

                            var minEpoch = jobject.Value<string>("minEpoch");
                            double mEpoch = 0.0;
                            bSccess = double.TryParse(minEpoch, out mEpoch);
                            if (bSccess)
                                args.MinEpoch = mEpoch;

                            var isLrDecayString = jobject.Value<string>("isLearningRateDecay");
                            bool isLrDecay = false;
                            // bool.TryParse accepts only "true" or "false" in any letter case, so
                            // "1" or "0" leaves IsLrDecay unset.
                            bSccess = bool.TryParse(isLrDecayString, out isLrDecay);
                            if (bSccess)
                                args.IsLrDecay = isLrDecay;
                            break;
                        }
                    case TrainStateType.MODELSAVE:
                        {
                            /*
                            {
                                "TRAINNING_STAT":"MODELSAVE",
                                    "iteration":"3005",
                                    "minEpoch":"2.5670",
                                    "validationloss":"0.3123123",
                                    "modelPath":"ModelXXX.dat",
                                    "modelSavedTime" : "2018-06-06 13:01:33",
                                    "trainElapsedTime" : "0:22:33.1123"
                            }
                            */
                            Logger.Info("TRAIN MESSAGE: MODELSAVE");

                            // Field names differ from CHECKPOINT: "iteration" fills
                            // MinTrainIteration and "validationloss" fills MinValiLoss. iteration
                            // is required, and the saved and elapsed times are kept as raw
                            // strings.
                            args.ModelPath = jobject.Value<string>("modelPath");

                            var minIteration = jobject.Value<string>("iteration");
                            args.MinTrainIteration = long.Parse(minIteration);

                            var epoch = jobject.Value<string>("minEpoch");
                            double mEpoch = 0.0;
                            bool bSccess = double.TryParse(epoch, out mEpoch);
                            if (bSccess)
                                args.MinEpoch = mEpoch;


                            var valLoss = jobject.Value<string>("validationloss");
                            double dblLoss = 0.0;
                            bSccess = double.TryParse(valLoss, out dblLoss);
                            if (bSccess)
                                args.MinValiLoss = dblLoss;


                            var savedTime = jobject.Value<string>("modelSavedTime");
                            args.ModelSavedTime = savedTime;

                            var elapsedTime = jobject.Value<string>("trainElapsedTime");
                            args.TrainElapsedTime = elapsedTime;
                            break;
                        }
                    case TrainStateType.END:
                        {
                            Logger.Info("TRAIN MESSAGE: END");

                            break;
                        }
                    case TrainStateType.ERROR:
                        {
                            Logger.Info("TRAIN MESSAGE: ERROR");
                            // ERROR_MSG may be null. ERROR_TYPE is optional: an empty or
                            // unparsable value leaves ErrorType as the args already had it, and
                            // the inner catch keeps a failure here from dropping the whole
                            // message.
                            args.ErrorMsg = jobject.Value<string>("ERROR_MSG");
                            try
                            {
                                var strErrType = jobject.Value<string>("ERROR_TYPE");
                                if (!string.IsNullOrEmpty(strErrType))
                                {
                                    ErrorType errType = ErrorType.NONE;
                                    bool bSccess = Enum.TryParse(strErrType, out errType);
                                    if (bSccess)
                                        args.ErrorType = errType;
                                }

                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex.Message, null);
                            }
                            break;
                        }
                    case TrainStateType.INFO:
                        {
                            // INFO_MSG may be null if the key is absent.
                            args.InfoMsg = jobject.Value<string>("INFO_MSG");
                            break;
                        }

                }

                // Handlers run synchronously on the calling thread before true is returned.
                OnTrainMessagePushing(this, args);

                return true;
            }
            catch (Newtonsoft.Json.JsonException jsonEx)
            {
                Logger.Info("JSON Parse Error: " + jsonEx.Message);
                return false;
            }
            catch (Exception ex)
            {
                Logger.Info(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Queries the available GPU devices on every call and returns the first whose device id
        /// equals gpuId. It returns null when nothing matches or no GPU is reported.
        /// </summary>
        public DeviceDescriptor GetAvailAbleGPU(ulong gpuId)
        {
            var descArray = new DeviceDescriptorArray();
            DeviceDescriptor.GetAvailableGPUDevices(descArray);


            DeviceDescriptor rsltDesc = null;
            for (ulong i = 0; i < descArray.GetLength(); i++)
            {
                var currDesc = descArray.GetValue(i);
                if (gpuId == currDesc.GetDeviceId())
                {
                    rsltDesc = currDesc;
                    break;
                }
            }
            return rsltDesc;
        }

        public AugmentationConfig MigrateAugmentation(AugmentationModel aug)
        {
            // The arguments are positional, and many are bools or range bounds, so their order
            // must match the AugmentationConfig constructor exactly. The brightness bounds are
            // cast to int, dropping any fraction (12.9 becomes 12), while every other value passes
            // through unchanged.
            var newAug = new AugmentationConfig(aug.LRflip, aug.UDflip, aug.Rot90, aug.Contrast, aug.Brightness
                , aug.ZoomIn, aug.Sharpen, aug.Blur, aug.Colorwise, aug.Gradation, aug.Distortion, aug.Rotation,
                aug.Noise, (int)aug.BrightnessAugLevel.CurrentMinValue, (int)aug.BrightnessAugLevel.CurrentMaxValue,
                aug.SharpenAugLevel.CurrentMinValue, aug.SharpenAugLevel.CurrentMaxValue, aug.BlurAugLevel.CurrentMinValue,
                aug.BlurAugLevel.CurrentMaxValue, aug.ContrastAugLevel.CurrentMinValue, aug.ContrastAugLevel.CurrentMaxValue,
                aug.NoiseAugLevel.NoiseIntensity, aug.Occlusion);

            return newAug;
        }

        public string GetJsonStringFromMasking(IList<LabelModel> maskList)
        {
            
            // Null labels are skipped, but a label whose Shape is null throws. Points is assigned
            // by reference, not cloned, and an empty list serializes to "[]".
            IEnumerable<ShapeModel> query = maskList
                .Where(s => s != null)
                .Select(s => new ShapeModel
                {
                    Shape = s.Shape.Shape,
                    StrokeThickness = s.Shape.StrokeThickness,
                    Points = s.Shape.Points
                });

            ShapeModel[] shapes = query.ToArray();
            return Newtonsoft.Json.JsonConvert.SerializeObject(shapes);
        }

        /// <summary>
        /// Maps each labelled class's PrimaryKey, as a string, to Num - 1, scanning user labels
        /// across Parameter.ImageList, and the first label seen for a key fixes its entry. For
        /// example, labels of classes with Num 1 and 3 give {key1: 0, key3: 2}. Callers must handle
        /// a null result.
        /// </summary>
        public Dictionary<string, int> GetLabelClass()
        {
            Dictionary<string, int> labelClasses = new Dictionary<string, int>();

            var tempNum = 0;
            foreach (ImageModel imgItem in Parameter.ImageList)
            {
                foreach (var item in imgItem.UserLabels)
                {
                    if (!labelClasses.ContainsKey(item.Class.PrimaryKey.ToString())) labelClasses.Add(item.Class.PrimaryKey.ToString(), item.Class.Num - 1);
                    // Tracks the largest Num seen, which decides below whether any usable class
                    // exists.
                    if (item.Class.Num >= tempNum)
                    {
                        tempNum = item.Class.Num;
                    }
                }
            }

            var tempClass = tempNum;

            // tempNum starts at 0, so an empty ImageList, images with no user labels, or labels
            // whose Num values are all 0 or less return null after logging.
            if (tempClass <= 0)
            {
                Logger.Error("TrainProgress Error: class Count is 0", null);
                return null;
            }

            return labelClasses;
        }
        #endregion public function
    }
}
