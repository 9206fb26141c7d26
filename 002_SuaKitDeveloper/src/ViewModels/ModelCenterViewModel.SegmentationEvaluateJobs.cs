/*
 * Builds evaluation jobs for two kinds of trained model: a one-class segmentation model and an
 * ordinary segmentation model. Each builder first checks that there are images to evaluate, that
 * the model file exists and that its info can be read from it. It then keeps only the images whose
 * set matches the filter's EvaluateSet. Each kept image goes into an EvalList as a path, a
 * rectangle, a mask JSON string and a label JSON string, and the list is passed with the model
 * paths to a Job factory. Any failure returns null, sets both out messages to the same localized
 * text, and writes to Logger and the console. The segmentation builder also checks the filter's
 * class count against the model and joins multi-image paths with newlines. It passes per-class
 * threshold arrays that carry one extra trailing entry.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using TalmeVo;
using DalmeDor;
using DalmeDor.Model.Evaluate;
using CyteVel.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices;

using DalmeDor.Utility;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.Evaluate;
using static DalmeDor.Model.Task.TaskItemEvalModel;
using OpenCvSharp;
using System.Text;
using OxyPlot;
using OxyPlot.Series;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows.Media;
using DalmeDor.Model.ProjectData;
using System.Windows.Threading;

using TalmeVo.Localization;

namespace CyteVel.ViewModels
{
    /// <summary>
    /// 3. Project Playground About ViewModel Class
    /// </summary>
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region One-Class Learning

        /// <summary>
        /// OneClass Learning Model의 Evaluate Job 생성
        /// </summary>
        /// <param name="InputType"></param>
        /// <param name="EvalImageList"></param>
        /// <param name="EvaluateFilter"></param>
        /// <param name="ImageGroupCount"></param>
        /// <param name="ClassList"></param>
        /// <param name="Model"></param>
        /// <param name="TargetModelPath"></param>
        /// <param name="ShowErrorMessage"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private Job _CreateEvaluateOneClassLearningJob(ImageInputType InputType, List<EvaluateImageInfo> EvalImageList, EvaluateFilterModel EvaluateFilter, int ImageGroupCount, List<ClassModel> ClassList, TrainDataModel Model, string TargetModelPath, out string ShowErrorMessage, out string ErrorMessage)
        {
            // Both out messages start empty, so a successful return leaves them empty; every
            // failure below sets both to the same localized text, and callers must treat a null
            // Job as failure.
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;

            // 평가 데이터가 없다면 Job생성은 하지 않음
            if (EvalImageList == null || EvalImageList.Count.Equals(0))
            {
                // A null list and an empty list are rejected alike, before any native object is
                // created.
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2268");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2268");
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob", ErrorMessage));
                return null;
            }

            // 평가하려는 모델 경로에 모델의 파일이 없다면 Job생성은 하지 않음
            if (string.IsNullOrEmpty(TargetModelPath) || File.Exists(TargetModelPath).Equals(false))
            {
                // An empty path is rejected without touching the file system; otherwise the file
                // must exist at call time.
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2269");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2269");
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob", ErrorMessage));
                return null;
            }

            EvaluateFilterModel targetEvalFilter = null;
            EvalList evalList = null;

            // GetTrainedModelInfo fills the supplied object from the model file; any status other
            // than SUCCESS aborts, because the class count and network size below come from it.
            TrainedModelInfo trainedModelInfo = new TrainedModelInfo();
            Status status = UnitFunction.GetTrainedModelInfo(trainedModelInfo, TargetModelPath);
            if (status.Equals(Status.SUCCESS).Equals(false))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2272");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2272");
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob", ErrorMessage));
                return null;
            }

            // For the one-class model the class count is only logged; unlike the segmentation
            // builder, it is never compared with the filter's class filters.
            UInt64 numberOfClasses = trainedModelInfo.numberOfClasses;
            Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob - TrainedModelInfo - numberOfClasses", numberOfClasses.ToString()));
            Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob - TrainedModelInfo - numberOfClasses", numberOfClasses.ToString()));

            // The Where lambda below reads EvaluateSet through this alias; a null filter throws
            // when the query is first enumerated, which happens outside the per-item try, so the
            // exception reaches the caller.
            targetEvalFilter = EvaluateFilter;

            // Class 리스트가 없다면 Job을 만들지 않음
            // One Class Classification 방식 특징
            if (ClassList == null)
            {
                // Only a null ClassList is rejected; an empty list passes, and its contents are
                // not read anywhere in this method.
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2276");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2276");
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob - Class Count", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob - Class Count", ErrorMessage));
                return null;
            }

            // Classification 방식
            ulong networkWidth = trainedModelInfo.networkWidth;
            int _width = (int)networkWidth;

            ulong networkHeight = trainedModelInfo.networkHeight;
            int _height = (int)networkHeight;

            ulong networkChannel = trainedModelInfo.networkChannel;
            int _channel = (int)networkChannel;

            // A single native rectangle variable is reused; the finally block below disposes it
            // and resets it to null after each image, so at most one is alive at a time.
            TalmeVo.Rect rect = null;

            evalList = new EvalList();
            // ALL keeps Train, Test and Validation images; Train and Test keep only their own set;
            // TrainWithValidation keeps Train and Validation. For example, a Validation image is
            // skipped under Train but kept under TrainWithValidation. An unknown EvaluateSet keeps
            // nothing, and a job is still built from the empty list.
            foreach (EvaluateImageInfo item in EvalImageList.Where(img =>
            {
                switch (targetEvalFilter.EvaluateSet)
                {
                    case EvaluateSetTypes.ALL:
                        if (img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Test) || img.Set.Equals(ImageSet.Validation))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    case EvaluateSetTypes.Train:
                        if (img.Set.Equals(ImageSet.Train))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    case EvaluateSetTypes.Test:
                        if (img.Set.Equals(ImageSet.Test))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case EvaluateSetTypes.TrainWithValidation:
                        if (img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    default:
                        return false;
                }
            }))
            {
                try
                {
                    // The stored ROI is used only when it exists and AlreadySet is true; otherwise
                    // the whole image is used, so a 640x480 image without an ROI gives x=0, y=0,
                    // width=640, height=480.
                    if (item.ROI != null && item.ROI.AlreadySet)
                    {
                        rect = new TalmeVo.Rect
                        {
                            x = (UInt64)item.ROI.PosX,
                            y = (UInt64)item.ROI.PosY,
                            width = (UInt64)item.ROI.Width,
                            height = (UInt64)item.ROI.Height,
                        };
                    }
                    else
                    {
                        rect = new TalmeVo.Rect
                        {
                            x = 0,
                            y = 0,
                            width = (UInt64)item.Width,
                            height = (UInt64)item.Height,
                        };
                    }

                    // This trace and AppendEx both read Paths[0]; an image with no paths throws
                    // here, which the catch below turns into the String2275 failure.
                    Console.WriteLine("\r\n----------------------------------------------------------------------");
                    Console.WriteLine($"ImagePath : {item.Paths[0]},  x = {rect.x}, y = {rect.y}, w = {rect.width}, h = {rect.height},");
                    Console.WriteLine("----------------------------------------------------------------------\r\n");

                    // The ERR_UNKNOWN value is always replaced by the result of AppendEx before it
                    // is tested.
                    Status result = Status.ERR_UNKNOWN;

                    // Masking Information 값 Json String 구하기
                    string jsonMasking = GetJsonStringFromMasking(item.Masks);

                    // User Label 정보값 Json String 구하기
                    Dictionary<Guid, int> nClassLabels = GetLabelClassEx(EvalImageList);
                    // The class-index map is built from the whole evaluation list, not from this
                    // image alone, so each image encodes its labels with the same indices; it is
                    // rebuilt on every iteration.
                    string jsonLabel = GetJsonStringFromLabels(nClassLabels, item.UserLabels);

                    // AppendEx adds one entry for the image. A status other than SUCCESS aborts
                    // the whole job: the library's last error text goes to the log and console,
                    // while the user sees the generic String2275 text.
                    result = evalList.AppendEx(item.Paths[0], rect, jsonMasking, jsonLabel);
                    if (result.Equals(Status.SUCCESS).Equals(false))
                    {
                        string errorMsg = UnitFunction.GetErrorMessage();
                        ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                        ErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                        Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob - EvalList Exception", errorMsg ?? string.Empty));
                        Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob - EvalList Exception", errorMsg ?? string.Empty));
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while building one entry also abandons the whole list. The log
                    // gets only ex.Message, while the console gets the full ex.ToString() with its
                    // stack trace.
                    ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                    ErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                    Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob - EvalList Exception", ex.Message));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateOneClassLearningJob - EvalList Exception", ex.ToString()));
                    return null;
                }
                finally
                {
                    // Finally also runs on the return-null paths above, so the rectangle is
                    // disposed on every way out of an iteration.
                    if (rect != null)
                    {
                        rect.Dispose();
                        rect = null;
                    }
                }
            }

            try
            {
                // WindowSizeIndex 0 gives a 16x16 kernel and any other value gives 32x32; for
                // example, index 1 yields width 32 and height 32.
                TalmeVo.Size kernelSize = new TalmeVo.Size
                {
                    width = (UInt64)(targetEvalFilter.WindowSizeIndex == 0 ? 16 : 32),
                    height = (UInt64)(targetEvalFilter.WindowSizeIndex == 0 ? 16 : 32)
                };

                // The companion model path is the model file's directory joined with Model.Guid; a
                // model at dir/model.file with Guid g gives dir/g.
                string exInterActiveModel = Path.Combine(Path.GetDirectoryName(TargetModelPath), Model.Guid);

                // The finally line is printed whether Make_OneClassSegmentationEvalJob returns or
                // throws; an exception from it is not caught here.
                return Job.Make_OneClassSegmentationEvalJob(evalList, TargetModelPath, exInterActiveModel, kernelSize);
            }
            finally
            {
                Console.WriteLine($"OneClassLeatning Evaluate Job Create End!");
            }
        }

        #endregion

        #region Segmentation 
        /// <summary>
        /// Segmentation Model의 Evaluate Job 생성
        /// </summary>
        /// <param name="InputType"></param>
        /// <param name="EvalImageList"></param>
        /// <param name="EvaluateFilter"></param>
        /// <param name="ImageGroupCount"></param>
        /// <param name="ClassList"></param>
        /// <param name="Model"></param>
        /// <param name="TargetModelPath"></param>
        /// <param name="ShowErrorMessage"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private Job _CreateEvaluateSegmentationJob(ImageInputType InputType, List<EvaluateImageInfo> EvalImageList, EvaluateFilterModel EvaluateFilter, int ImageGroupCount, List<ClassModel> ClassList, TrainDataModel Model, string TargetModelPath, out string ShowErrorMessage, out string ErrorMessage)
        {
            // Before any check, an Unlabeled class with a new key and white color is appended to
            // the caller's ClassList. The caller sees that entry even when this method later
            // returns null, and a repeated call appends another one.
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;

            // Segmentation의 Negative 역할을 하는 임의의 Class 정보 생성
            ClassList.Add(new ClassModel
            {
                ClassType = ClassType.Unlabeled,
                PrimaryKey = Guid.NewGuid(),
                Color = "#FFFFFF"
            });

            // 평가 데이터가 없다면 Job생성은 하지 않음
            if (EvalImageList == null || EvalImageList.Count.Equals(0))
            {
                // Same rejection of a null or empty image list as the one-class builder, with the
                // same String2268 text.
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2268");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2268");
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob", ErrorMessage));
                return null;
            }

            // 평가하려는 모델 경로에 모델의 파일이 없다면 Job생성은 하지 않음
            if (string.IsNullOrEmpty(TargetModelPath) || File.Exists(TargetModelPath).Equals(false))
            {
                // An empty path or a missing model file stops here with String2269.
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2269");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2269");
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob", ErrorMessage));
                return null;
            }

            EvaluateFilterModel targetEvalFilter = null;
            EvalList evalList = null;

            // The model info supplies the class count checked below and the network height and
            // width passed to the job.
            TrainedModelInfo trainedModelInfo = new TrainedModelInfo();
            Status status = UnitFunction.GetTrainedModelInfo(trainedModelInfo, TargetModelPath);
            if (status.Equals(Status.SUCCESS).Equals(false))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2272");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2272");
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob", ErrorMessage));
                return null;
            }

            // The trained class count is the reference for the class-filter check that follows.
            UInt64 numberOfClasses = trainedModelInfo.numberOfClasses;
            Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - TrainedModelInfo - numberOfClasses", numberOfClasses.ToString()));
            Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - TrainedModelInfo - numberOfClasses", numberOfClasses.ToString()));

            // The ?. below catches both a null filter and a null ClassFilters list with the same
            // String2273 message.
            targetEvalFilter = EvaluateFilter;

            // 모델 학습에 사용한 데이터의 클래스 개수와 다르다면 Job을 만들지 않음
            if (targetEvalFilter?.ClassFilters == null)
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2273");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2273");
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - Class Count", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - Class Count", ErrorMessage));
                return null;
            }
            else if (!(targetEvalFilter.ClassFilters.Count == (int)numberOfClasses))
            {
                // The String2274 message is formatted with the model's count first and the
                // filter's count second; a three-class model with two filters reports 3 and 2.
                // Equal counts are required because the threshold arrays are indexed by filter
                // position.
                ShowErrorMessage = string.Format(LocalizationLib.GetLocalizaionString("String2274"), numberOfClasses, targetEvalFilter.ClassFilters.Count);
                ErrorMessage = string.Format(LocalizationLib.GetLocalizaionString("String2274"), numberOfClasses, targetEvalFilter.ClassFilters.Count);
                Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - Class Count", ErrorMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - Class Count", ErrorMessage));
                return null;
            }

            // Segm은 정상
            ulong networkWidth = trainedModelInfo.networkWidth;
            // Height and width are passed to the job later; the channel value is computed but not
            // passed.
            int _width = (int)networkWidth;

            ulong networkHeight = trainedModelInfo.networkHeight;
            int _height = (int)networkHeight;

            ulong networkChannel = trainedModelInfo.networkChannel;
            int _channel = (int)networkChannel;

            // The same single-rectangle reuse and per-iteration disposal as in the one-class
            // builder applies here.
            TalmeVo.Rect rect = null;

            evalList = new EvalList();
            // Same set filter as the one-class builder: ALL means Train, Test and Validation, and
            // an unknown EvaluateSet selects nothing.
            foreach (EvaluateImageInfo item in EvalImageList.Where(img =>
            {
                switch (targetEvalFilter.EvaluateSet)
                {
                    case EvaluateSetTypes.ALL:
                        if (img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Test) || img.Set.Equals(ImageSet.Validation))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    case EvaluateSetTypes.Train:
                        if (img.Set.Equals(ImageSet.Train))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    case EvaluateSetTypes.Test:
                        if (img.Set.Equals(ImageSet.Test))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case EvaluateSetTypes.TrainWithValidation:
                        if (img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    default:
                        return false;
                }
            }))
            {
                try
                {
                    // The ROI rectangle is used only when AlreadySet is true; otherwise the
                    // rectangle covers the full image size from the origin.
                    if (item.ROI != null && item.ROI.AlreadySet)
                    {
                        rect = new TalmeVo.Rect
                        {
                            x = (UInt64)item.ROI.PosX,
                            y = (UInt64)item.ROI.PosY,
                            width = (UInt64)item.ROI.Width,
                            height = (UInt64)item.ROI.Height,
                        };
                    }
                    else
                    {
                        rect = new TalmeVo.Rect
                        {
                            x = 0,
                            y = 0,
                            width = (UInt64)item.Width,
                            height = (UInt64)item.Height,
                        };
                    }

                    Console.WriteLine("\r\n----------------------------------------------------------------------");
                    Console.WriteLine($"ImagePath : {item.Paths[0]},  x = {rect.x}, y = {rect.y}, w = {rect.width}, h = {rect.height},");
                    Console.WriteLine("----------------------------------------------------------------------\r\n");

                    Status result = Status.ERR_UNKNOWN;

                    // Only Single uses Paths[0] alone; Comparison, Multi and any other input type
                    // take the else branch, which puts all of the image's paths into one entry.
                    if (InputType == ImageInputType.Single)
                    {
                        //단일 이미지의 경우!!
                        // Masking Information 값 Json String 구하기
                        string jsonMasking = GetJsonStringFromMasking(item.Masks);

                        // User Label 정보값 Json String 구하기
                        Dictionary<Guid, int> nClassLabels = GetLabelClassEx(EvalImageList);
                        string jsonLabel = GetJsonStringFromLabels(nClassLabels, item.UserLabels);

                        result = evalList.AppendEx(item.Paths[0], rect, jsonMasking, jsonLabel);
                    }
                    else
                    {
                        // Multi-Image의 경우!!
                        // Masking Information 값 Json String 구하기
                        string jsonMasking = GetJsonStringFromMasking(item.Masks);

                        // User Label 정보값 Json String 구하기
                        Dictionary<Guid, int> nClassLabels = GetLabelClassEx(EvalImageList);
                        string jsonLabel = GetJsonStringFromLabels(nClassLabels, item.UserLabels);

                        // The paths are joined in list order with '\n' and the trailing newline is
                        // trimmed, so ["a.png", "b.png"] becomes "a.png\nb.png"; the mask and
                        // label JSON apply to the whole group.
                        StringBuilder builder = new StringBuilder();
                        for (int i = 0; i < item.Paths.Count; i++)
                        {
                            builder.Append(item.Paths[i]);
                            builder.Append('\n');
                        }
                        result = evalList.AppendEx(builder.ToString().TrimEnd('\n'), rect, jsonMasking, jsonLabel);
                    }

                    // A failed append aborts the whole job. The library's error text is logged,
                    // and the user sees the generic String2275 message.
                    if (result.Equals(Status.SUCCESS).Equals(false))
                    {
                        string errorMsg = UnitFunction.GetErrorMessage();
                        ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                        ErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                        Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - EvalList Exception", errorMsg ?? string.Empty));
                        Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - EvalList Exception", errorMsg ?? string.Empty));
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    // An exception for any one image discards the entries already appended and
                    // returns null.
                    ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                    ErrorMessage = LocalizationLib.GetLocalizaionString("String2275");
                    Logger.Warn(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - EvalList Exception", ex.Message));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("_CreateEvaluateSegmentationJob - EvalList Exception", ex.ToString()));
                    return null;
                }
                finally
                {
                    // The rectangle is disposed here on success, on failure and on the early
                    // returns.
                    if (rect != null)
                    {
                        rect.Dispose();
                        rect = null;
                    }
                }
            }

            try
            {
                Console.WriteLine($"Segmentation Evaluate Job Create Start!");

                // Single maps to 1 image and Comparison to 2. Multi uses the caller's
                // ImageGroupCount, so a group of 3 gives imageCount 3 with MULTIMG. Any other type
                // falls back to 1 image with SINGLE.
                ulong imageCount = 1;
                InputDataType inputDataType = InputDataType.SINGLE;
                switch (InputType)
                {
                    case ImageInputType.Single:
                        imageCount = 1;
                        inputDataType = InputDataType.SINGLE;
                        break;

                    case ImageInputType.Comparison:
                        imageCount = 2;
                        inputDataType = InputDataType.COMPARISON;
                        break;

                    case ImageInputType.Multi:
                        imageCount = (ulong)ImageGroupCount;
                        inputDataType = InputDataType.MULTIMG;
                        break;

                    default:
                        inputDataType = InputDataType.SINGLE;
                        imageCount = 1;
                        break;
                }

                // Each array holds one entry per class filter plus one trailing entry. With 3
                // filters they have length 4: indices 0 to 2 come from the filters in order, and
                // index 3 is filled after the loop.
                BoolArray superclassMasks = new BoolArray((UInt64)targetEvalFilter.ClassFilters.Count + 1);
                SizeArray minimumObjectSizes = new SizeArray((UInt64)targetEvalFilter.ClassFilters.Count + 1);
                FloatArray minimumProbabilities = new FloatArray((UInt64)targetEvalFilter.ClassFilters.Count + 1);
                FloatArray maximumUncertainties = new FloatArray((UInt64)targetEvalFilter.ClassFilters.Count + 1);

                // The loop bound GetLength() - 1 equals ClassFilters.Count, so the trailing entry
                // is left for the assignments after the loop.
                for (UInt64 i = 0; i < (UInt64)(superclassMasks.GetLength() - 1); i++)
                {
                    // Each entry's minimum object size takes MinHeight and MinWidth from the
                    // filter at the same index.
                    minimumObjectSizes.SetAt(i, new TalmeVo.Size
                    {
                        height = (UInt64)targetEvalFilter.ClassFilters[(Int32)i].MinHeight.Value,
                        width = (UInt64)targetEvalFilter.ClassFilters[(Int32)i].MinWidth.Value
                    });

                    // The mask array stores each filter's UseMinWidthAndHeight flag, while the
                    // probability floor and uncertainty ceiling are narrowed to Single.
                    superclassMasks.SetAt(i, targetEvalFilter.ClassFilters[(Int32)i].UseMinWidthAndHeight);
                    minimumProbabilities.SetAt(i, (Single)targetEvalFilter.ClassFilters[(Int32)i].Probability.Value);
                    maximumUncertainties.SetAt(i, (Single)targetEvalFilter.ClassFilters[(Int32)i].Uncertainty.Value);
                }

                // The trailing entry filters nothing: its mask is false and its minimum size is
                // 0x0. Its index is written as GetLength() - 1 here and as ClassFilters.Count
                // below, and both equal the filter count.
                superclassMasks.SetAt(superclassMasks.GetLength() - 1, false);
                minimumObjectSizes.SetAt(superclassMasks.GetLength() - 1, new TalmeVo.Size
                {
                    height = 0,
                    width = 0
                });
                // For the trailing entry, a probability floor of 0.0 and an uncertainty ceiling of
                // 1.0 reject no prediction.
                minimumProbabilities.SetAt((UInt64)targetEvalFilter.ClassFilters.Count, 0.0f);
                maximumUncertainties.SetAt((UInt64)targetEvalFilter.ClassFilters.Count, 1.0f);

                // As in the one-class builder, the companion path is the model file's directory
                // joined with Model.Guid.
                string exInterActiveModel = Path.Combine(Path.GetDirectoryName(TargetModelPath), Model.Guid);

                // The network height is passed before the width, followed by the image count, the
                // four threshold arrays in this order, and the input data type.
                return Job.Make_SegmentationEvaluationJob(evalList, TargetModelPath, exInterActiveModel, (ulong)_height, (ulong)_width, imageCount,
                                minimumObjectSizes, superclassMasks, minimumProbabilities, maximumUncertainties, inputDataType);
            }
            finally
            {
                // This end line prints on both return and exception, and nothing here catches an
                // exception from the job factory.
                Console.WriteLine($"Segmentation Evaluate Job Create End!");
            }
        }
        #endregion
    }
}
