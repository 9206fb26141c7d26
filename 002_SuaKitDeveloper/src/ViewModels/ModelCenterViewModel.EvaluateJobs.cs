/*
 * Builds native evaluation jobs for a trained model from a list of evaluation images and a
 * per-class filter, and waits on a job until it leaves its startup states. The classification and
 * detection builders follow the same path. They check that there are images and that the model
 * file is on disk, read the model's class count and network size, and require one class filter per
 * class. They then append each image of the chosen set, with its region, to an EvalList and hand
 * that list and the per-class thresholds to a Job factory. Any failure fills both out messages,
 * logs a warning and returns null; the label-noise builder performs only the first two checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TalmeVo;
using TalmeVo.Localization;
using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using static DalmeDor.Model.Task.TaskItemEvalModel;
using DalmeDor.Utility;
using Task = System.Threading.Tasks.Task;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Polls the job every LoopDelayMilliseconds, blocking the calling thread. It returns true
        /// once the job is ACTIVE or COMPLETED and false once it is ABORTED or STOPPED. Any other
        /// state keeps the loop going, with no timeout.
        /// </summary>
        private bool _JobTaskActivationWatcher(BaseTaskItemModel TaskItem, int LoopDelayMilliseconds = 300)
        {
            // The job reference is captured once, so later changes to TaskItem.CurrentJob do not
            // affect this loop.
            Job processJob = TaskItem.CurrentJob;

            while (true)
            {
                // GetJobState is called separately for each test, so the state can move between
                // tests within one pass. A state not matched in this pass is caught at the first
                // check after the next delay.
                if (processJob.GetJobState() == JobState.COMPLETED)
                    break;
                if (processJob.GetJobState() == JobState.ABORTED || processJob.GetJobState() == JobState.STOPPED)
                    return false;
                if (processJob.GetJobState() == JobState.ACTIVE)
                    return true;

                // Waiting on Task.Delay blocks synchronously, so a change of state is noticed at
                // most about one delay late.
                Task.Delay(LoopDelayMilliseconds).Wait();
            }

            // Reached only through the break on COMPLETED.
            return true;
        }

        /// <summary>
        /// Checks that there are images to evaluate and that the model file exists, and reports a
        /// localized message through both out strings when either check fails. Every path returns
        /// null; when both checks pass the out strings stay empty.
        /// </summary>
        private Job _CreateEvaluateLabelNoiseDetection(ImageInputType InputType,
            List<EvaluateImageInfo> EvalImageList,
            EvaluateFilterModel EvaluateFilter,
            int ImageGroupCount,
            TrainDataModel Model,
            string TargetModelPath,
            out string ShowErrorMessage,
            out string ErrorMessage)
        {
            // Out parameters must be assigned on every path; empty strings mean that no check
            // failed.
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;

            if (EvalImageList == null || EvalImageList.Count.Equals(0))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2268");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2268");

                Logger.Warn(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateLabelNoiseDetection), ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateLabelNoiseDetection), ErrorMessage));

                return null;
            }

            // An empty path and a path to a missing file share one message.
            if (string.IsNullOrEmpty(TargetModelPath) || File.Exists(TargetModelPath).Equals(false))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2269");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2269");

                Logger.Warn(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateLabelNoiseDetection), ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateLabelNoiseDetection), ErrorMessage));
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns a classification evaluation job, or null with a localized reason in both out
        /// strings. IsVD is passed through to the job factory unchanged, and ImageGroupCount
        /// matters only for Multi input.
        /// </summary>
        private Job _CreateEvaluateClassficationJob(ImageInputType InputType,
                                                    List<EvaluateImageInfo> EvalImageList,
                                                    EvaluateFilterModel EvaluateFilter,
                                                    int ImageGroupCount,
                                                    Boolean IsVD,
                                                    TrainDataModel Model,
                                                    string TargetModelPath,
                                                    out string ShowErrorMessage,
                                                    out string ErrorMessage)
        {
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;

            // At least one image is required here; the set filter further below may still drop
            // them all, and that case is not checked again.
            if (EvalImageList == null || EvalImageList.Count.Equals(0))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2270");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2270");

                Logger.Warn(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateClassficationJob), ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateClassficationJob), ErrorMessage));
                return null;
            }

            if (string.IsNullOrEmpty(TargetModelPath) || File.Exists(TargetModelPath).Equals(false))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2271");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2271");

                Logger.Warn(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateClassficationJob), ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateClassficationJob), ErrorMessage));

                return null;
            }

            EvaluateFilterModel _evalFilter = null;
            EvalList evalList = null;
            var trainedModelInfo = new TrainedModelInfo();
            // Fills trainedModelInfo with the class count and network size read from the model
            // file; any status other than SUCCESS ends the build here.
            var status = UnitFunction.GetTrainedModelInfo(trainedModelInfo, TargetModelPath);

            if (status.Equals(Status.SUCCESS).Equals(false))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2272");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2272");

                Logger.Warn(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateClassficationJob), ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateClassficationJob), ErrorMessage));

                return null;
            }


            // This class count drives the filter-length check and the length of both threshold
            // arrays below.
            ulong numberOfClasses = trainedModelInfo.numberOfClasses;
            Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - {nameof(TrainedModelInfo)} - {nameof(numberOfClasses)}", numberOfClasses.ToString()));
            Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - {nameof(TrainedModelInfo)} - {nameof(numberOfClasses)}", numberOfClasses.ToString()));

            _evalFilter = EvaluateFilter;


            // A null filter and a filter without class entries both end here, before any per-class
            // value is read.
            if (_evalFilter?.ClassFilters == null)
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2273");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2273");



                Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - Class Count", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - Class Count", ErrorMessage));
                return null;
            }

            // One filter entry per model class is required, because entries are matched to classes
            // by index. For example, a model with 3 classes and a filter of 2 entries gives a
            // message formatted with 3 and 2.
            if (_evalFilter.ClassFilters.Count != (int)numberOfClasses)
            {
                ShowErrorMessage = string.Format(LocalizationLib.GetLocalizaionString("String2274"), numberOfClasses, _evalFilter.ClassFilters.Count);
                ErrorMessage = string.Format(LocalizationLib.GetLocalizaionString("String2274"), numberOfClasses, _evalFilter.ClassFilters.Count);

                Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - Class Count", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - Class Count", ErrorMessage));
                return null;
            }


            // The threshold arrays are indexed by class number, so ClassFilters[i] supplies the
            // probability and uncertainty for class i.
            FloatArray _probabilityFloatArray = new FloatArray(numberOfClasses);
            FloatArray _unCertaintyFloatArray = new FloatArray(numberOfClasses);

            for (ulong i = 0; i < numberOfClasses; i++)
            {
                _probabilityFloatArray.SetAt(i, (float)_evalFilter.ClassFilters[(int)i].Probability.Value);
                _unCertaintyFloatArray.SetAt(i, (float)_evalFilter.ClassFilters[(int)i].Uncertainty.Value);
            }



            var _isVD = IsVD;

            int networkWidth = (int)trainedModelInfo.networkWidth;
            int networkHeight = (int)trainedModelInfo.networkHeight;
            int networkChannel = (int)trainedModelInfo.networkChannel;

            // rect holds the region of the image being appended and is released in the finally
            // block of each pass.
            Rect rect = null;

            evalList = new EvalList();

            // The Where filter is lazy, so EvaluateSet is read for each image as the loop runs.
            // ALL takes Train, Test and Validation images, and TrainWithValidation takes Train and
            // Validation. Any other EvaluateSet value takes no image, leaving the EvalList empty
            // while the job is still built.
            foreach (EvaluateImageInfo evalImage in EvalImageList.Where(
                img =>
                {
                    switch (_evalFilter.EvaluateSet)
                    {
                        case EvaluateSetTypes.ALL:
                            return img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Test) || img.Set.Equals(ImageSet.Validation) ? true : false;
                        case EvaluateSetTypes.Train:
                            return img.Set.Equals(ImageSet.Train) ? true : false;
                        case EvaluateSetTypes.Test:
                            return img.Set.Equals(ImageSet.Test) ? true : false;
                        case EvaluateSetTypes.TrainWithValidation:
                            return img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation) ? true : false;
                        default:
                            return false;
                    }
                }))
            {

                try
                {
                    // A set ROI limits evaluation to that region. Otherwise the whole image is
                    // used, from 0,0 at its full width and height. The ROI values are cast to
                    // ulong.
                    if (evalImage.ROI != null && evalImage.ROI.AlreadySet)
                    {
                        rect = new Rect
                        {
                            x = (ulong)evalImage.ROI.PosX,
                            y = (ulong)evalImage.ROI.PosY,
                            width = (ulong)evalImage.ROI.Width,
                            height = (ulong)evalImage.ROI.Height
                        };

                    }
                    else
                    {
                        rect = new Rect
                        {
                            x = 0,
                            y = 0,
                            width = (ulong)evalImage.Width,
                            height = (ulong)evalImage.Height
                        };
                    }

                    Console.WriteLine("\r\n----------------------------------------------------------------------");
                    Console.WriteLine($"ImagePath : {evalImage.Paths[0]},  x = {rect.x}, y = {rect.y}, w = {rect.width}, h = {rect.height},");
                    Console.WriteLine("----------------------------------------------------------------------\r\n");

                    // Both branches below assign appendStatus before it is tested.
                    Status appendStatus = (Status)0xFFFF;

                    // Single input sends the first path together with the image's masks as JSON;
                    // other input types send no mask.
                    if (InputType == ImageInputType.Single)
                    {
                        string maskJson = GetJsonStringFromMasking(evalImage.Masks);
                        appendStatus = evalList.Append(evalImage.Paths[0], rect, maskJson);
                    }
                    else
                    {
                        // Paths of an image group are joined with newlines in stored order, and
                        // the trailing newline is trimmed. So a.png and b.png become a.png, a
                        // newline, then b.png.
                        StringBuilder sb = new StringBuilder();

                        for (int i = 0; i < evalImage.Paths.Count; i++)
                        {
                            sb.Append(evalImage.Paths[i]);
                            sb.Append('\n');
                        }

                        appendStatus = evalList.Append(sb.ToString().TrimEnd(new char[] { '\n' }), rect);
                    }


                    // One failed append aborts the whole build. The native error text goes to the
                    // log, while the user sees the generic localized message.
                    if (appendStatus.Equals(Status.SUCCESS).Equals(false))
                    {
                        string exMessage = UnitFunction.GetErrorMessage();

                        ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                        ErrorMessage = LocalizationLib.GetLocalizaionString("String2275");

                        Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - EvalList Exception", exMessage ?? string.Empty));
                        Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - EvalList Exception", exMessage ?? string.Empty));

                        return null;
                    }
                }
                catch (Exception ex)
                {
                    // An exception while building the region or appending ends the build with the
                    // same message as a failed append. The log keeps ex.Message, while the console
                    // gets the full exception text.
                    ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                    ErrorMessage = LocalizationLib.GetLocalizaionString("String2275");

                    Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - EvalList Exception", ex.Message));
                    Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateClassficationJob - EvalList Exception", ex.ToString()));
                    return null;
                }
                finally
                {
                    // This runs on success, failure and return alike, so each pass releases its
                    // Rect. Resetting it to null keeps a later pass or exit from disposing it
                    // twice.
                    if (rect != null)
                    {
                        rect.Dispose();
                        rect = null;
                    }
                }
            }

            try
            {
                Console.WriteLine("Classfication Evaluate Job Create Start!");
                // Comparison input always uses groups of 2, and Multi uses the caller's
                // ImageGroupCount. Single or any other value uses 1.
                ulong imgGroupCount = 1;
                InputDataType inputType = default(InputDataType);
                switch (InputType)
                {
                    case ImageInputType.Comparison:
                        imgGroupCount = 2;
                        inputType = InputDataType.COMPARISON;
                        break;
                    case ImageInputType.Multi:
                        imgGroupCount = (ulong)ImageGroupCount;
                        inputType = InputDataType.MULTIMG;
                        break;
                    default:
                        inputType = InputDataType.SINGLE;
                        imgGroupCount = 1;
                        break;
                }

                // The evaluation name is the model file's folder joined with the model's Guid. For
                // example, a model at C:\models\net.bin with Guid abc gives C:\models\abc.
                var evaluationName = Path.Combine(Path.GetDirectoryName(TargetModelPath), Model.Guid);
                Console.WriteLine($"Eval VD사용 여부 : {_isVD}");


                // Height comes before width in the factory's argument order.
                return Job.Make_ClassificationEvaluationJob(evalList,
                                        TargetModelPath,
                                        evaluationName, 
                                        (ulong)networkHeight,
                                        (ulong)networkWidth,
                                        _isVD,
                                        imgGroupCount,
                                        _probabilityFloatArray,
                                        _unCertaintyFloatArray,
                                        inputType);
            }
            finally
            {
                // Printed both when the factory returns and when it throws.
                Console.WriteLine("Classfication Evaluate Job Create End!");

            }
        }

        /// <summary>
        /// Returns a detection evaluation job, or null with a localized reason in both out strings,
        /// after the same checks and image selection as the classification builder. ClassList is
        /// used only for Single input, to build each image's user rectangles.
        /// </summary>
        private Job _CreateEvaluateDetectionJob(ImageInputType InputType,
                                                List<EvaluateImageInfo> EvalImageList,
                                                EvaluateFilterModel EvaluateFilter,
                                                int ImageGroupCount,
                                                List<ClassModel> ClassList,
                                                TrainDataModel Model,
                                                string TargetModelPath,
                                                out string ShowErrorMessage,
                                                out string ErrorMessage)
        {
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;

            if (EvalImageList == null || EvalImageList.Count.Equals(0))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2268");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2268");

                Logger.Warn(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateDetectionJob), ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateDetectionJob), ErrorMessage));
                return null;
            }

            if (string.IsNullOrEmpty(TargetModelPath) || File.Exists(TargetModelPath).Equals(false))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2269");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2269");

                Logger.Warn(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateDetectionJob), ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateDetectionJob), ErrorMessage));

                return null;
            }

            EvaluateFilterModel _evalFilter = null;
            EvalList evalList = null;
            var trainedModelInfo = new TrainedModelInfo();
            // Same model read as for classification; a failure here stops the build before any
            // filter is inspected.
            var status = UnitFunction.GetTrainedModelInfo(trainedModelInfo, TargetModelPath);

            if (status.Equals(Status.SUCCESS).Equals(false))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2272");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2272");

                Logger.Warn(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateDetectionJob), ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_CreateEvaluateDetectionJob), ErrorMessage));
                return null;
            }


            ulong numberOfClasses = trainedModelInfo.numberOfClasses;
            Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - {nameof(TrainedModelInfo)} - {nameof(numberOfClasses)}", numberOfClasses.ToString()));
            Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - {nameof(TrainedModelInfo)} - {nameof(numberOfClasses)}", numberOfClasses.ToString()));

            _evalFilter = EvaluateFilter;


            // A null filter or missing class entries end the build before any per-class value is
            // read.
            if (_evalFilter?.ClassFilters == null)
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2273");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2273");
                Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - Class Count", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - Class Count", ErrorMessage));
                return null;
            }

            // The same one-entry-per-class rule applies. It also fixes the length of every
            // per-class array built before the job is made.
            if (_evalFilter.ClassFilters.Count != (int)numberOfClasses)
            {
                ShowErrorMessage = string.Format(LocalizationLib.GetLocalizaionString("String2274"), numberOfClasses, _evalFilter.ClassFilters.Count);
                ErrorMessage = string.Format(LocalizationLib.GetLocalizaionString("String2274"), numberOfClasses, _evalFilter.ClassFilters.Count);

                Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - Class Count", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - Class Count", ErrorMessage));
                return null;
            }

            int networkWidth = (int)trainedModelInfo.networkWidth;
            int networkHeight = (int)trainedModelInfo.networkHeight;
            int networkChannel = (int)trainedModelInfo.networkChannel;

            Rect rect = null;

            evalList = new EvalList();

            // Same set selection as the classification builder, so an unknown EvaluateSet value
            // selects no image.
            foreach (EvaluateImageInfo evalImage in EvalImageList.Where(
                img =>
                {
                    switch (_evalFilter.EvaluateSet)
                    {
                        case EvaluateSetTypes.ALL:
                            return img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Test) || img.Set.Equals(ImageSet.Validation) ? true : false;
                        case EvaluateSetTypes.Train:
                            return img.Set.Equals(ImageSet.Train) ? true : false;
                        case EvaluateSetTypes.Test:
                            return img.Set.Equals(ImageSet.Test) ? true : false;
                        case EvaluateSetTypes.TrainWithValidation:
                            return img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation) ? true : false;
                        default:
                            return false;
                    }
                }))
            {
                try
                {
                    // A set ROI gives the evaluated region; otherwise the full image from 0,0 is
                    // used.
                    if (evalImage.ROI != null && evalImage.ROI.AlreadySet)
                    {
                        rect = new Rect
                        {
                            x = (ulong)evalImage.ROI.PosX,
                            y = (ulong)evalImage.ROI.PosY,
                            width = (ulong)evalImage.ROI.Width,
                            height = (ulong)evalImage.ROI.Height
                        };

                    }
                    else
                    {
                        rect = new Rect
                        {
                            x = 0,
                            y = 0,
                            width = (ulong)evalImage.Width,
                            height = (ulong)evalImage.Height
                        };
                    }



                    Console.WriteLine("\r\n----------------------------------------------------------------------");
                    Console.WriteLine($"ImagePath : {evalImage.Paths[0]},  x = {rect.x}, y = {rect.y}, w = {rect.width}, h = {rect.height},");
                    Console.WriteLine("----------------------------------------------------------------------\r\n");
                    var appendStatus = (Status)0xFFFF;


                    if (InputType == ImageInputType.Single)
                    {
                        // The user rectangles for this image are built from its data and
                        // ClassList. They are appended together with the first path and the mask
                        // JSON.
                        DetRectArrayOfArray userRectArray = GetUserRect(evalImage, ClassList);

                        var userRectArrayLength = userRectArray.GetLength();
                        var userRectArrayFirstValue = userRectArray.GetLength(0);


                        string maskJson = GetJsonStringFromMasking(evalImage.Masks);

                        appendStatus = evalList._AppendForDet(evalImage.Paths[0], rect, maskJson, userRectArray);

                        Console.WriteLine("파일이름" + evalImage.Paths[0]);
                    }
                    else
                    {
                        // Grouped input joins its paths by newline as in classification, and sends
                        // neither masks nor user rectangles.
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < evalImage.Paths.Count; i++)
                        {
                            sb.Append(evalImage.Paths[i]);
                            sb.Append('\n');
                        }

                        appendStatus = evalList._AppendForDet(sb.ToString().TrimEnd(new char[] { '\n' }), rect);
                    }


                    // A failed append ends the build; the native error text is logged and the
                    // generic localized message is returned.
                    if (appendStatus.Equals(Status.SUCCESS).Equals(false))
                    {
                        string exMessage = UnitFunction.GetErrorMessage();

                        ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                        ErrorMessage = LocalizationLib.GetLocalizaionString("String2275");

                        Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - EvalList Exception", exMessage ?? string.Empty));
                        Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - EvalList Exception", exMessage ?? string.Empty));

                        return null;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during region building or appending ends the build with the
                    // same message as a failed append.
                    ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                    ErrorMessage = LocalizationLib.GetLocalizaionString("String2275");

                    Logger.Warn(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - EvalList Exception", ex.Message));
                    Console.WriteLine(GetConsoleOrLogFormatMessage($"_CreateEvaluateDetectionJob - EvalList Exception", ex.ToString()));
                    return null;
                }
                finally
                {
                    // Each pass releases its own Rect, and resetting it to null keeps it from
                    // being disposed twice.
                    if (rect != null)
                    {
                        rect.Dispose();
                        rect = null;
                    }
                }
            }

            try
            {
                Console.WriteLine("Detection Evaluate Job Create Start!");
                ulong imgGroupCount = 1;
                InputDataType inputType = default(InputDataType);
                // Same mapping as for classification: 2 for Comparison, ImageGroupCount for Multi,
                // and 1 otherwise.
                switch (InputType)
                {
                    case ImageInputType.Comparison:
                        imgGroupCount = 2;
                        inputType = InputDataType.COMPARISON;
                        break;
                    case ImageInputType.Multi:
                        imgGroupCount = (ulong)ImageGroupCount;
                        inputType = InputDataType.MULTIMG;
                        break;
                    default:
                        inputType = InputDataType.SINGLE;
                        imgGroupCount = 1;
                        break;
                }

                // All four arrays have one slot per class filter, which the earlier check made
                // equal to the model's class count; for example, 3 classes give 3 slots in each.
                BoolArray minWidthHeightEnableArray = new BoolArray((ulong)_evalFilter.ClassFilters.Count);
                SizeArray minWidthHeightArray = new SizeArray((ulong)_evalFilter.ClassFilters.Count);
                FloatArray probabilityArray = new FloatArray((ulong)_evalFilter.ClassFilters.Count);
                FloatArray unCertaintyArray = new FloatArray((ulong)_evalFilter.ClassFilters.Count);

                for (ulong i = 0; i < minWidthHeightEnableArray.GetLength(); i++)
                {
                    // For class i, the minimum size, its enable flag and the probability and
                    // uncertainty thresholds all come from ClassFilters[i]. MinHeight and MinWidth
                    // are cast to ulong.
                    minWidthHeightArray.SetAt(i, new Size
                    {
                        height = (ulong)_evalFilter.ClassFilters[(int)i].MinHeight.Value,
                        width = (ulong)_evalFilter.ClassFilters[(int)i].MinWidth.Value
                    });

                    minWidthHeightEnableArray.SetAt(i, _evalFilter.ClassFilters[(int)i].UseMinWidthAndHeight);
                    probabilityArray.SetAt(i, (float)_evalFilter.ClassFilters[(int)i].Probability.Value);
                    unCertaintyArray.SetAt(i, (float)_evalFilter.ClassFilters[(int)i].Uncertainty.Value);
                }

                // Unlike the classification factory, this one takes no evaluation name and no VD
                // flag. Height again precedes width.
                return Job.Make_DetectionEvaluationJob(evalList, TargetModelPath, (ulong)networkHeight, (ulong)networkWidth, imgGroupCount, minWidthHeightArray, minWidthHeightEnableArray, probabilityArray, unCertaintyArray);
            }
            finally
            {
                // Printed both when the factory returns and when it throws.
                Console.WriteLine("Detection Evaluate Job Create End!");

            }
        }
    }
}
