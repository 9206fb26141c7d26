/*
 * Drives one training job, used here for label-noise detection, from start to finish. It polls the
 * job's message queue, parses each JSON status message, and pushes progress and an estimated
 * remaining time into the task header on the UI thread. When the loop ends, an aborted job records
 * its failure reason. A completed job has its per-image noise scores copied onto the project's
 * images. In both the aborted and finished branches the task moves from the processing list to the
 * done list, and in every case the job is disposed and the task list counts are refreshed.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Windows;

using Microsoft.WindowsAPICodePack.Dialogs;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using OpenCvSharp;

using TalmeVo;

using TalmeVo.Localization;

using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using DalmeDor;
using static DalmeDor.Model.LabelNoiseDetectionModel;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Model.Train;
using DalmeDor.Utility;


namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Runs until the job reports ABORTED, or reports STOPPED or COMPLETED with no queued
        /// message left. The final outcome is then settled from the job state read after the loop.
        /// </summary>
        private async Task ManageModelLearnTaskAsync(TaskItemTrainModel TaskItem)
        {
            string log = $"{TaskItem.Header.ProcessType} Processing Start! " + $"Project Name = '{TaskItem.Header.ProjectName}', JobID = '{TaskItem.CurrentJob.GetJobID()}'";
            Logger.Info(string.Format(_FORMAT_MESSAGE_CONSOLE, "_LabelNoiseTaskProcessing", log));
            Console.WriteLine(string.Format(_FORMAT_MESSAGE_CONSOLE, "_LabelNoiseTaskProcessing", log));

            string ProjectName = TaskItem.Header.ProjectName;
            // The error counter is never reset, so failures anywhere in the job count toward the
            // limit. After the tenth failure, and after each further one, a stop request is sent.
            int MaxErrorCount = 10;
            int CurrentErrorCount = 0;

            long _maxProgress = 0;
            // Progress is kept on a fixed 0 to 100 scale, and the checkpoint value is used
            // directly as the current position on it.
            _maxProgress = 100;
            long _currentProgress = 0;
            string LogMessage = String.Empty;
            // Holds the last parsed checkpoint value. It starts at 0, so results are rejected
            // later only if a negative value was parsed.
            long _isLabelNoiseRealProgress = 0;
            Job _currentJob = TaskItem.CurrentJob;
            long jobId = TaskItem.CurrentJob.GetJobID();

            // The remaining-time estimate divides elapsed time from this moment, so it must be set
            // before the first message arrives.
            TaskItem.Header.StartTime = DateTime.Now;

            int modelSaveCount = 0;

            while (true)
            {
                var state = _currentJob.GetJobState();
                // An abort ends the loop at once, even if messages are still queued.
                if (state == JobState.ABORTED)
                {
                    break;
                }

                var m = JobManager.GetJobMessage((int)jobId);
                // A stopped or completed job ends the loop only after its queue is drained, so
                // closing messages such as END are still handled.
                if (m.isEmpty() && (state == JobState.STOPPED || state == JobState.COMPLETED))
                {
                    break;
                }

                // No message yet: the loop polls again immediately, with no wait between attempts.
                if (m.isEmpty())
                {
                    continue;
                }

                var trainData = m.GetData();

                if (String.IsNullOrEmpty(trainData) == false)
                {
                    Console.WriteLine($"Train json data is '{trainData}'");
                    var obj = JObject.Parse(trainData);

                    // The key must match the job's JSON field name exactly, and its text must name
                    // a TrainStateTypes member.
                    string temp = obj.Value<string>("TRAINNING_STAT");

                    TrainStateTypes ResultOfParse;
                    // TryParse is case-sensitive here and fails on null, so a missing field counts
                    // as a parse error.
                    if (Enum.TryParse(temp, out ResultOfParse) == false)
                    {
                        CurrentErrorCount++;
                        Logger.Error($"Error count '{CurrentErrorCount}' of '{MaxErrorCount}' is train json data parsing! Message to '{temp}'");
                        if (CurrentErrorCount < MaxErrorCount)
                        {
                            continue;
                        }

                        // The loop keeps running after the stop request, so it exits only once the
                        // job reports STOPPED or COMPLETED with an empty queue.
                        var retCode = JobManager.StopRequest((int)jobId);
                        if (retCode.Equals(Status.SUCCESS))
                        {
                            Logger.Error($"Max error count('{MaxErrorCount}') has been exceeded and the '{ProjectName}' job(ID = '{jobId}') aborted success!");
                        }
                        else
                        {
                            Logger.Error($"Max error count('{MaxErrorCount}') has been exceeded and the '{ProjectName}' job(ID = '{jobId}') aborted '{retCode}'!");
                        }

                        continue;
                    }

                    switch (ResultOfParse)
                    {
                        case TrainStateTypes.START:
                            LogMessage = $"TRAIN MESSAGE: START";
                            Logger.Info(LogMessage);
                            Console.WriteLine(LogMessage);
                            break;
                        case TrainStateTypes.END:
                            LogMessage = $"TRAIN MESSAGE: END";
                            Logger.Info(LogMessage);
                            Console.WriteLine(LogMessage);
                            // END pins progress at 100 so the bar shows full regardless of the
                            // last checkpoint.
                            _maxProgress = 100;
                            _currentProgress = 100;
                            break;
                        case TrainStateTypes.RUN:
                            Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "RUN"));
                            break;
                        case TrainStateTypes.CHECKPOINT:
                            Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "CHECKPOINT"));
                            string currentEpoch = obj.Value<string>("currentEpoch");
                            Console.WriteLine("프로그래스 : " + currentEpoch);
                            double value;
                            // The epoch text is truncated toward zero when cast. For example,
                            // "42.7" gives progress 42, which is 42 percent on the fixed scale.
                            if (Double.TryParse(currentEpoch, out value))
                            {
                                _currentProgress = (long)value;
                                _isLabelNoiseRealProgress = _currentProgress;
                            }
                            break;
                        case TrainStateTypes.MODELSAVE:
                            Logger.Info($"TRAIN MESSAGE: MODELSAVE Count : {modelSaveCount}");
                            break;
                        case TrainStateTypes.ERROR:
                            Logger.Info("TRAIN MESSAGE: ERROR");
                            Console.WriteLine("TRAIN MESSAGE: ERROR");
                            string errorType = obj.Value<string>("ERROR_TYPE");
                            string errMsg = obj.Value<string>("ERROR_MSG");
                            // An empty ERROR_MSG leaves any earlier message on the task in place.
                            if(errMsg!="")
                            {
                                TaskItem.ErrorMessage = errMsg;
                            }

                            if (errorType == "GPU_FAIL" && errMsg == "GPU fatal error")
                            {
                                // Dispatcher.Invoke is synchronous, so this loop waits until the
                                // warning call returns on the UI thread.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String812"));
                                });
                            }
                            break;
                        case TrainStateTypes.COMPLETED:
                            Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "COMPLETED"));
                            break;
                        case TrainStateTypes.INFO:
                            Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "INFO"));
                            break;
                        case TrainStateTypes.RUN_TSNE:
                            Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "RUN_TSNE"));
                            break;
                        case TrainStateTypes.TRAIN_IMAGELOAD:
                            Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "TRAIN_IMAGELOAD"));
                            break;
                        case TrainStateTypes.VALIDATION_IMAGELOAD:
                            Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "VALIDATION_IMAGELOAD"));
                            break;
                        default:
                            break;
                    }

                    // A value above the maximum skips the header update. A checkpoint of 150, for
                    // instance, is parsed and stored but never shown.
                    if (_currentProgress > _maxProgress)
                    {
                        continue;
                    }

                    // The header update runs directly when already on the UI thread and is
                    // marshalled there otherwise. Both branches compute the same values.
                    if (Application.Current.Dispatcher.CheckAccess())
                    {
                        TaskItem.Header.ProcessMaxValue = (int)_maxProgress;
                        TaskItem.Header.ProcessValue = (int)_currentProgress;
                        // Equal values force exactly 100. Otherwise the ratio is truncated, so 37
                        // of 100 gives 37.
                        TaskItem.Header.ProcessPercent = _currentProgress.Equals(_maxProgress) == true ? 100 : (int)(((double)_currentProgress / (double)_maxProgress) * 100.0);

                        double Percents = (((double)_currentProgress / (double)_maxProgress) * 100.0);
                        // At or below 0.1 percent the remaining time is shown as zero, which also
                        // avoids dividing by a zero percentage.
                        if (Percents > 0.1)
                        {
                            TimeSpan duration = DateTime.Now.Subtract(TaskItem.Header.StartTime.Value);
                            // Remaining time is the projected total minus elapsed time. For
                            // example, 60,000 ms elapsed at 25 percent projects 240,000 ms,
                            // leaving 180,000 ms, shown as "00, 00:03:00".
                            TaskItem.Header.RemainTime = TimeSpan.FromMilliseconds(((int)((duration.TotalMilliseconds) * (100.0 / Percents)) - duration.TotalMilliseconds)).ToString(@"dd\,\ hh\:mm\:ss");
                        }
                        else
                        {
                            TaskItem.Header.RemainTime = new TimeSpan().ToString(@"dd\,\ hh\:mm\:ss");
                        }
                    }
                    else
                    {
                        // This block repeats the header and remaining-time computation above,
                        // marshalled onto the UI thread.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            TaskItem.Header.ProcessMaxValue = (int)_maxProgress;
                            TaskItem.Header.ProcessValue = (int)_currentProgress;
                            TaskItem.Header.ProcessPercent = _currentProgress.Equals(_maxProgress) == true ? 100 : (int)(((double)_currentProgress / (double)_maxProgress) * 100.0);

                            double Percents = (((double)_currentProgress / (double)_maxProgress) * 100.0);
                            if (Percents > 0.1)
                            {
                                TimeSpan duration = DateTime.Now.Subtract(TaskItem.Header.StartTime.Value);
                                TaskItem.Header.RemainTime = TimeSpan.FromMilliseconds(((int)((duration.TotalMilliseconds) * (100.0 / Percents)) - duration.TotalMilliseconds)).ToString(@"dd\,\ hh\:mm\:ss");
                            }
                            else
                            {
                                TaskItem.Header.RemainTime = new TimeSpan().ToString(@"dd\,\ hh\:mm\:ss");
                            }
                        });
                    }
                }
                else
                {
                    Console.WriteLine("Empty2");
                }
            }

            // The completion time is stamped once, after the loop, for every outcome.
            if (TaskItem != null && TaskItem.Header != null)
            {
                TaskItem.Header.CompleteTime = DateTime.Now;
            }

            var jobState = _currentJob.GetJobState();
            // The state is read again after the loop, because the break alone does not tell which
            // terminal state was reached.
            if (jobState == JobState.ABORTED)
            {
                var errMsg = _currentJob.GetAbortMessage();
                if (errMsg.isEmpty() == false)
                {
                    var msg = _currentJob.GetAbortMessage();
                    var errMessage = msg.GetData();
                    // A non-empty abort message whose data is null falls back to a generic abort
                    // text.
                    if (errMessage != null)
                    {
                        TaskItem.ErrorMessage = errMessage;
                        Logger.Error(GetConsoleOrLogFormatMessage("LabelNoiseTaskProcessing", errMessage));
                    }
                    else
                    {
                        TaskItem.ErrorMessage = "LabelNoiseTaskProcessing aborted!";
                        Logger.Error(GetConsoleOrLogFormatMessage("LabelNoiseTaskProcessing", "LabelNoiseTaskProcessing aborted!"));
                    }

                    // The GPU warning is shown only when the abort text matches this string
                    // exactly.
                    if (errMessage == "GPU fatal error")
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String812"));
                        });
                    }
                }
                else
                {
                    TaskItem.ErrorMessage = "LabelNoiseTaskProcessing aborted!";
                    Logger.Error(GetConsoleOrLogFormatMessage("LabelNoiseTaskProcessing", "LabelNoiseTaskProcessing aborted!"));
                }

                // A null ErrorMessage is not equal to "", so it is not replaced here.
                if (TaskItem.ErrorMessage == "")
                {
                    TaskItem.ErrorMessage = "Unknown error!";
                }

                // The failed task is removed from the processing list before it is added to the
                // done list.
                TaskItem.Header.State = TaskProcessStates.Fail;
                UpdateProcessingTaskList(TaskItem, CollectionItemActions.Remove, true);
                UpdateDoneTaskList(TaskItem, CollectionItemActions.Add, false);
            }
            else if(jobState == JobState.COMPLETED || jobState == JobState.STOPPED)
            {
                // Applies the detection scores to the project's images. It runs through the UI
                // dispatcher because it changes image models that the views use. Its boolean
                // result is discarded by the caller.
                Func<bool> funcLabelNoise = () =>
                {
                    TaskItem.Header.ProcessMaxValue = 100;
                    TaskItem.Header.ProcessValue = 100;
                    TaskItem.Header.ProcessPercent = 100;

                    int length;
                    FloatArray floatArray = new FloatArray();
                    // The job fills floatArray with one score per image in the selected set.
                    // Scores are applied only when this call returns SUCCESS.
                    var sts = _currentJob.GetReults().GetClassificationLabelNoiseDetectionResult(floatArray);
                    Console.WriteLine($"Noise result : {sts}");
                    if (sts.Equals(Status.SUCCESS) && _isLabelNoiseRealProgress >= 0)
                    {
                        var currentProject = (System.Windows.Application.Current.MainWindow.DataContext as MainWindowViewModel).Project.ProjectList
                                                                                                            .FirstOrDefault(p => p.ProjectInfo.PrimaryKey.Equals(TaskItem.Header.ProjectKey));
                        // If the project can no longer be found, no scores are applied, yet the
                        // task is still marked Done below.
                        if (currentProject == null)
                        {
                            return true;
                        }

                        // All previous noise values are cleared first, so images outside the
                        // selected set end up with no score.
                        foreach (var img in currentProject.ViewModel.ImageList)
                        {
                            img.Noise = null;
                        }

                        var trainItem = (ClassficationParamModel)TaskItem.ParameterSetting;
                        var _convertedSets = TargetSet.All;
                        // The parameter's set choice is mapped to the matching TargetSet, and any
                        // value not listed keeps the default, All.
                        switch (trainItem.LabelNoisySet)
                        {
                            case LabelNoisySetTypes.All:
                                _convertedSets = TargetSet.All;
                                break;
                            case LabelNoisySetTypes.TrainVal:
                                _convertedSets = TargetSet.TrainVal;
                                break;
                            case LabelNoisySetTypes.Test:
                                _convertedSets = TargetSet.Test;
                                break;
                        }
                        // The filtered list keeps ImageList order, and the i-th score is written
                        // to the i-th image in it. The job's output order must therefore match
                        // this ordering.
                        List<ImageModel> imgs = currentProject.ViewModel.ImageList.Where(img => GetImageSetFromNoisySetMatch(_convertedSets, img.Set)).ToList();

                        length = (int)floatArray.GetLength();
                        for (int i = 0; i < length; ++i)
                        {
                            float convertedValue = (float)(floatArray.GetAt((ulong)i));
                            // A score of 0.37 is stored as 37.
                            imgs[i].Noise = convertedValue * 100.0f; // convert to percent
                        }

                        return true;
                    }

                    return false;
                };

                // Only a COMPLETED job loads scores. A STOPPED job is marked Done with the
                // previous noise values left untouched.
                if (jobState == JobState.COMPLETED)
                {
                    Application.Current.Dispatcher.Invoke(funcLabelNoise);
                }

                // The task is marked Done whether or not the scores were applied.
                TaskItem.Header.State = TaskProcessStates.Done;
                UpdateProcessingTaskList(TaskItem, CollectionItemActions.Remove, true);
                UpdateDoneTaskList(TaskItem, CollectionItemActions.Add, false);
            }

            // The job is released and the reference cleared, so nothing later uses the disposed
            // job.
            TaskItem.CurrentJob?.Dispose();
            TaskItem.CurrentJob = null;

            // The counts are refreshed after the list moves above, so they reflect the task's new
            // place.
            UpdateWaitingTaskListCount(_WaitingTaskList);
            UpdateProcessingTaskListCount(_ProcessingTaskList);

            RaisePropertyChanged(nameof(WaitingTaskList));

            // The short delay leaves time between the end of this task and whatever work the
            // caller starts next.
            await Task.Delay(200);
        }
    }
}
