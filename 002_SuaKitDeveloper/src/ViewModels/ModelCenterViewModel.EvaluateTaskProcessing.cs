/*
 * Builds one-class segmentation training data from a project's images, and follows an evaluation
 * job in the background until it ends. _CreateTrainDataForOneClassSegmentation picks the images of
 * one set and adds each one's region of interest (or the whole image) and its masks to a
 * training-data object; only single-image input yields data. _EvaluateTaskProcessing polls the
 * job's state and message queue and reads each JSON message by its EVALUATING_STAT field. It keeps
 * progress counters, and on completion it builds a confusion matrix for the project type.
 * Afterwards it sets the task's final state and moves the task (and, for train-then-evaluate, its
 * linked task) from the processing list to the done list. Task-item fields shown in the UI are
 * written on the WPF dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using TalmeVo.Localization;
using TalmeVo;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Utility;


namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Returns null when the project's input type resolves to NON or to integer 0, and in that
        /// case fills both out messages from localized strings. It also returns null for COMPARISON
        /// and MULTIMG input but leaves the messages empty, so a caller cannot tell these cases
        /// apart by message alone. On success both out strings stay empty.
        /// </summary>
        private OneClassSegmentationTrainData _CreateTrainDataForOneClassSegmentation(ProjectUnitViewModel Prj, ImageSet SetType,
            out string                                                                                        ShowErrorMessage,
            out string                                                                                        ErrorMessage)
        {
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;

            OneClassSegmentationTrainData Result = null;
            TalmeVo.Rect ROIarea = null;
                

            // The project input type is mapped to the core InputDataType. Its integer value is
            // checked as well, so an input that maps to 0 is rejected just like NON.
            var otype = EnumHelper.GetCoreTypeFromImageInputType(Prj.ProjectInfo.InputType);
            var type = Convert.ToInt32(otype);
            if (otype.Equals(InputDataType.NON) || type.Equals(0))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String20");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String21");
                Console.WriteLine(string.Format(_FORMAT_MESSAGE_CONSOLE, nameof(_CreateTrainDataForOneClassSegmentation), ErrorMessage));
                return null;
            }
                
            // The result is created with the input type before the switch, so the SINGLE branch
            // can push entries into it. If the requested set holds no images, the caller gets an
            // empty object rather than null.
            Result = new OneClassSegmentationTrainData(otype);

            switch (otype)
            {
                case InputDataType.SINGLE:
                    // Only images whose Set equals SetType are used, so calling this once with
                    // ImageSet.Train and once with ImageSet.Validation gives two separate data
                    // objects.
                    var filteredSet = Prj.ImageList.Where(img => img.Set.Equals(SetType));
                    foreach (var item in filteredSet)
                    {
                        // A stored ROI that has been set is copied as is. Otherwise the whole
                        // image is used: a 640x480 image without an ROI gives x=0, y=0, width=640,
                        // height=480. All values are cast to ulong.
                        if (item.ROI != null && item.ROI.AlreadySet)
                        {
                            ROIarea = new TalmeVo.Rect(){x = (ulong)item.ROI.Data.X,
                                            y = (ulong)item.ROI.Data.Y,
                                            width = (ulong)item.ROI.Data.Width,
                                            height = (ulong)item.ROI.Data.Height};
                        }
                        else
                        {
                            ROIarea = new TalmeVo.Rect(){x = 0,
                                y = 0,
                                width = (ulong)item.ImageWidth,
                                height = (ulong)item.ImageHeight};
                        }
                        
                        // Each image's masks are turned into one JSON string. The entry is keyed
                        // by the first image file's path only, so any further files of the image
                        // are not passed.
                        string jsonStringFromMasking = GetJsonStringFromMasking(item.Masks);
                        Result.PushSingleDataInfoWithJson(item.ImageFiles[0].FilePath, jsonStringFromMasking, ROIarea);
                        // The Rect is disposed right after its push and the reference is cleared,
                        // so a new Rect is built for every image.
                        ROIarea.Dispose();
                        ROIarea = null;
                    }
                    break;

                // Comparison and multi-image input produce no data here; null is returned while
                // both messages are still empty.
                case InputDataType.COMPARISON:
                    return null;

                case InputDataType.MULTIMG:
                    return null;

                // NON was already rejected by the early check, so this branch only throws if that
                // check is removed or changed.
                case InputDataType.NON:
                    Console.WriteLine("error! This part should not be reached.");
                    throw new Exception("error! This part should not be reached.");
            }

            return Result;
        }

        /// <summary>
        /// All of the work runs inside Task.Run, so the call returns at once. The polling loop, the
        /// final state handling and the list moves all happen on a thread-pool thread.
        /// </summary>
        private void _EvaluateTaskProcessing(TaskItemEvalModel TaskItem, Task JobTask)
        {
            JobTask = Task.Run(() =>
            {
                try
                {
                    if (1 == 1)
                    {
                        // The start message holds the process type, project name and job ID, and
                        // goes both to the log and to the console.
                        var debugMessage = $"{TaskItem.Header.ProcessType} Processing Start! Project Name = '{TaskItem.Header.ProjectName}', JobID = '{TaskItem.CurrentJob.GetJobID()}'";
                        Logger.Info(GetConsoleOrLogFormatMessage(nameof(_EvaluateTaskProcessing), debugMessage));
                        Console.WriteLine(GetConsoleOrLogFormatMessage(nameof(_EvaluateTaskProcessing), debugMessage));
                    }

                    var projectName = TaskItem.Header.ProjectName;
                    // Up to 10 status values that cannot be parsed are tolerated before a stop is
                    // requested. Progress starts at 0 of 100, so the UI shows 0% until the first
                    // RUN message arrives.
                    var maxErrorCount = 10;
                    var errorCount = 0;
                    var currentProgress = 0L;
                    var maxProgress = 100L;
                    var jsonResult = string.Empty;

                    
                    // The first train model only receives the visual-debugger flag after COMPLETE.
                    // An empty TrainModels list throws here; the generic catch below logs that and
                    // returns without moving the task.
                    TrainDataModel modelInfo = TaskItem.TrainModels[0];

                    var job = TaskItem.CurrentJob;
                    var jobId = TaskItem.CurrentJob.GetJobID();
                    // StartTime is set before the loop because the remaining-time estimate divides
                    // the time elapsed since this moment.
                    TaskItem.Header.State = TaskProcessStates.Running;
                    TaskItem.Header.StartTime = DateTime.Now;
                    
                    Console.WriteLine("Eval Loop 시작전");



                    // The loop ends only on ABORTED, or on an empty message once the job is
                    // COMPLETED or STOPPED. Messages still queued after completion are therefore
                    // read before the loop exits.
                    while (true)
                    {
                        var jobState = job.GetJobState();
                        if (jobState == JobState.ABORTED)
                        {
                            break;
                        }

                        var message = JobManager.GetJobMessage((int)jobId);
                        if (message.isEmpty() && (jobState == JobState.COMPLETED || jobState == JobState.STOPPED))
                        {
                            break;
                        }

                        // While the job is still running and no message is waiting, the loop goes
                        // straight back to poll the state again.
                        if (message.isEmpty())
                        {
                            continue;
                        }
                        
                        var result = message.GetData();
                        // Non-empty data is parsed with JObject.Parse. Text that is not valid JSON
                        // throws and leaves through the outer catch, so the post-loop state
                        // handling is skipped.
                        if (string.IsNullOrEmpty(result).Equals(false))
                        {
                            Console.WriteLine($"Evaluate json data is '{result}'");
                            
                            var jsonObj = JObject.Parse(result);
                            var strStatus = jsonObj.Value<string>("EVALUATING_STAT");
                            Console.WriteLine(jsonObj);
                            
                            // A status that is not an EvaluateStateTypes name counts as an error.
                            // Errors 1 to 9 are only logged. From the 10th on, every further bad
                            // status sends another StopRequest and logs its result, and the loop
                            // keeps polling until the job state lets it exit.
                            if (Enum.TryParse<EvaluateStateTypes>(strStatus, out var statusType).Equals(false))
                            {
                                ++errorCount;
                                Logger.Error($"Error count '{errorCount}' of '{maxErrorCount}' is evaluate json data parsing! Message to '{strStatus}'", null);
                                
                                if (errorCount < maxErrorCount)
                                {
                                    continue;
                                }

                                var abortStatus = JobManager.StopRequest((int)jobId);
                                if (abortStatus.Equals(Status.SUCCESS))
                                {
                                    Logger.Error($"Max error count('{maxErrorCount}') has been exceeded and the '{projectName}' job(ID = '{jobId}') aborted success!", null);
                                }
                                else
                                {
                                    Logger.Error($"Max error count('{maxErrorCount}') has been exceeded and the '{projectName}' job(ID = '{jobId}') aborted '{abortStatus}'!", null);
                                }

                                continue;
                            }
                            
                            switch (statusType)
                            {
                                case EvaluateStateTypes.COMPLETE:
                                {
                                    try
                                    {
                                        // Each project type has its own confusion-matrix routine.
                                        // A project type not listed here gets no matrix, but still
                                        // reaches the progress reset below.
                                        switch (TaskItem.Header.ProjectType)
                                        {
                                            case ProjectType.Segmentation:
                                            {
                                                _SegmentationConfusionMatrix(TaskItem, job);
                                            }
                                                break;

                                            case ProjectType.Classification:
                                            {
                                                _ClassficationConfusionMatrix(TaskItem, job);
                                            }
                                                break;

                                            case ProjectType.Detection:
                                            {
                                                _DetectionConfusionMatrix(TaskItem, job);
                                            }
                                                break;

                                            case ProjectType.OneClassLearning:
                                            {
                                                _OneClasslearningConfusionMatrix(TaskItem, job);
                                                
                                                // For a train-then-evaluate task, the project is
                                                // found by its primary key. That primary key is the
                                                // only link between the task header and a
                                                // ProjectUnitViewModel.
                                                if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                                                {
                                                    ProjectUnitViewModel _currentPrj = ProjectUnits.FirstOrDefault(item => ((item.ProjectInfo != null)
                                                                                                                            && (item.ProjectInfo.PrimaryKey.Equals(TaskItem.Header.ProjectKey))));
                                                    Application.Current.Dispatcher.Invoke(() =>
                                                    {
                                                        // This runs only when the progress counters are
                                                        // already equal, for example after a RUN message
                                                        // reported 50 of 50. With the starting values 0 and
                                                        // 100 it takes the else branch instead, because the
                                                        // reset to 100/100 comes after this block.
                                                        if (_currentPrj != null && maxProgress == currentProgress)
                                                        {
                                                            List<string> saveModelList = new List<string>();
                                                            // The same lock object guards the save task below,
                                                            // so adding models and saving the project do not
                                                            // overlap. A model already in the list is not added
                                                            // twice, but its creation date is still collected.
                                                            lock (_IsModelSavingSyncObj)
                                                            {
                                                                foreach (TrainDataModel model in TaskItem.TrainModels)
                                                                {
                                                                    if (!_currentPrj.ModelList.Contains(model)) _currentPrj.ModelList.Add(model); // ProcessTrainTaskItem added it when the training ended
                                                                    saveModelList.Add(model.CreationDate);
                                                                }    
                                                            }
                                                            
                                                            
                                                            // Every test image is marked as tested. Every train
                                                            // and validation image gets one "Model_<creation
                                                            // date>" line per collected model, so two models add
                                                            // two lines to each image's SystemLog.
                                                            foreach (ImageModel image in _currentPrj.ImageList.Where(img => img.Set.Equals(ImageSet.Test)))
                                                            {
                                                                image.IsTested = true;
                                                            }
                                                            
                                                            foreach (ImageModel image in _currentPrj.ImageList.Where(img => img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation)))
                                                            {
                                                                foreach (string saveModelListitem in saveModelList)
                                                                {
                                                                    image.SystemLog += ("Model_" + saveModelListitem + "\r\n");
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            Console.WriteLine("프로젝트 없음1");
                                                        }
                                                    });
                                                    // The save runs on its own task after the dispatcher
                                                    // call has returned. It takes the same lock, so it
                                                    // waits if the model list is still being changed.
                                                    Task.Run(() =>
                                                    {
                                                        lock (_IsModelSavingSyncObj)
                                                        {
                                                            _currentPrj.Save();
                                                        }
                                                    });
                                                }
                                            }
                                                break;
                                        }

                                        // After COMPLETE, progress is forced to 100 of 100, so the
                                        // update below shows 100% and a remaining time of zero. An
                                        // exception from a matrix routine is only printed, and the
                                        // loop goes on polling.
                                        maxProgress = 100;
                                        currentProgress = 100;
                                        modelInfo.IsVisualDebugger = TaskItem.IsVisualDebugger;
                                    }
                                    catch (Exception exception)
                                    {
                                        Console.WriteLine(exception.ToString());
                                    }
                                }
                                break;

                                // completedNum and totalNum arrive as strings. A value that does
                                // not parse keeps the previous counter, and the completed count is
                                // capped at the total: completedNum 120 with totalNum 100 gives
                                // 100 of 100.
                                case EvaluateStateTypes.RUN:
                                {
                                    Console.WriteLine(jsonObj.ToString());
                                    var strCurrentProgress = jsonObj.Value<string>("completedNum");
                                    var strMaxProgress = jsonObj.Value<string>("totalNum");
                                    
                                    if (long.TryParse(strMaxProgress, out var llMaxProgress))
                                    {
                                        maxProgress = llMaxProgress;
                                    }

                                    if (long.TryParse(strCurrentProgress, out var llCurrentProgress))
                                    {
                                        currentProgress = maxProgress < llCurrentProgress ? maxProgress : llCurrentProgress;
                                    }
                                }
                                break;

                                // An ERROR message does not end the loop; only the job state does
                                // that. ERROR_MSG replaces the task's error message unless it is
                                // an empty string.
                                case EvaluateStateTypes.ERROR:
                                {
                                    Logger.Info("EVALUATE MESSAGE: ERROR");
                                    Console.WriteLine("EVALUATE MESSAGE: ERROR");

                                    var strMessage = jsonObj.Value<string>("ERROR_MSG");
                                    if (strMessage != "")
                                    {
                                        TaskItem.ErrorMessage = strMessage;
                                    }

                                    var strError_type = jsonObj.Value<string>("ERROR_TYPE");
                                    // The localized warning dialog appears only when both the type
                                    // is GPU_FAIL and the message is exactly "GPU fatal error". It
                                    // is shown through the dispatcher because this code runs off
                                    // the UI thread.
                                    if (strError_type == "GPU_FAIL" && strMessage == "GPU fatal error")
                                    {
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String812"));
                                        });
                                    }
                                    
                                    Logger.Error(GetConsoleOrLogFormatMessage("Evaluate ERROR", (strMessage ?? string.Empty)), null);
                                    Console.WriteLine(GetConsoleOrLogFormatMessage("Evaluate ERROR", (strMessage ?? string.Empty)));
                                }
                                break;

                                // Any other recognized state skips the progress update and polls
                                // again.
                                default:
                                continue;
                            }
                            
                            // The percentage is 100 when the counters are equal, and truncated
                            // otherwise: 37 of 150 gives 24.67, shown as 24. The remaining time is
                            // the elapsed time times (100/percent), minus the elapsed time. For
                            // example, 60 s at 25% gives 240 s in total and "00, 00:03:00"
                            // remaining. At 0.1% or less it shows zero.
                            if (currentProgress <= maxProgress)
                            {
                                if (Application.Current.Dispatcher.CheckAccess())
                                {
                                    TaskItem.Header.ProcessMaxValue = (int)maxProgress;
                                    TaskItem.Header.ProcessValue = (int)currentProgress;
                                    TaskItem.Header.ProcessPercent = currentProgress.Equals(maxProgress) ? 100 : (int)(currentProgress / (double)maxProgress * 100);

                                    double percent = currentProgress / (double)maxProgress * 100;
                                    if (percent > 0.1)
                                    {
                                        TimeSpan time = DateTime.Now.Subtract(TaskItem.Header.StartTime.Value);
                                        TaskItem.Header.RemainTime = TimeSpan.FromMilliseconds((int)(time.TotalMilliseconds*(100/percent))-time.TotalMilliseconds).ToString(@"dd\,\ hh\:mm\:ss");
                                    }
                                    else
                                    {
                                        TaskItem.Header.RemainTime = TimeSpan.Zero.ToString(@"dd\,\ hh\:mm\:ss");
                                    }
                                }
                                else
                                {
                                    // This is the same update as the branch above, marshalled to
                                    // the UI thread with Invoke. Both copies must be kept in step
                                    // when either one changes.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        TaskItem.Header.ProcessMaxValue = (int)maxProgress;
                                        TaskItem.Header.ProcessValue = (int)currentProgress;
                                        TaskItem.Header.ProcessPercent = currentProgress.Equals(maxProgress) ? 100 : (int)(currentProgress / (double)maxProgress * 100);

                                        double percent = currentProgress / (double)maxProgress * 100;
                                        if (percent > 0.1)
                                        {
                                            TimeSpan time = DateTime.Now.Subtract(TaskItem.Header.StartTime.Value);
                                            TaskItem.Header.RemainTime = TimeSpan.FromMilliseconds((int)(time.TotalMilliseconds*(100/percent))-time.TotalMilliseconds).ToString(@"dd\,\ hh\:mm\:ss");
                                        }
                                        else
                                        {
                                            TaskItem.Header.RemainTime = TimeSpan.Zero.ToString(@"dd\,\ hh\:mm\:ss");
                                        }
                                    });
                                }
                            }
                        }
                    }

                    // CompleteTime is stamped before the final state is read, on every path out of
                    // the loop.
                    if (TaskItem != null && TaskItem.Header != null)
                    {
                        TaskItem.Header.CompleteTime = DateTime.Now;
                    }
                    
                    // The job state is read again because the loop exit alone does not tell
                    // aborted, completed and stopped apart. For an aborted job, its abort message
                    // (if it has data) becomes the task's error text. The exact text "GPU fatal
                    // error" also shows the GPU warning dialog.
                    var finalState = job.GetJobState();
                    if (finalState == JobState.ABORTED)
                    {
                        var message = job.GetAbortMessage();
                        if (message.isEmpty().Equals(false))
                        {
                            var abortionMessage = job.GetAbortMessage();
                            var msg = abortionMessage.GetData();
                            if (msg != null)
                            {
                                TaskItem.ErrorMessage = msg;
                                Logger.Error(GetConsoleOrLogFormatMessage("EvaluateTaskProcessing", msg), null);
                                if (msg == "GPU fatal error")
                                {
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String812"));
                                    });
                                }
                            }
                            else
                            {
                                TaskItem.ErrorMessage = "Evaluate aborted!";
                                Logger.Error(GetConsoleOrLogFormatMessage("EvaluateTaskProcessing", "Evaluate aborted!"), null);
                            }
                        }
                        else
                        {
                            TaskItem.ErrorMessage = "Evaluate aborted!";
                            Logger.Error(GetConsoleOrLogFormatMessage("EvaluateTaskProcessing", "Evaluate aborted!"), null);
                        }

                        // An abort message that carries an empty string would leave no error text,
                        // so a generic one is put in its place.
                        if (TaskItem.ErrorMessage == "")
                        {
                            TaskItem.ErrorMessage = "Unknown error!";
                        }

                        TaskItem.Header.State = TaskProcessStates.Fail;

                        // For train-then-evaluate, the linked task is found by
                        // ConnectedAfterEvalTaskItemID. It is moved from the processing list to
                        // the done list together with this task.
                        if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                        {
                            BaseTaskItemModel _AfterTrainingTaskItem = ProcessingTaskList.FirstOrDefault(t => t.TaskItemID == TaskItem.Header.ConnectedAfterEvalTaskItemID);
                            UpdateProcessingTaskList(_AfterTrainingTaskItem, CollectionItemActions.Remove);
                            UpdateDoneTaskList(_AfterTrainingTaskItem, CollectionItemActions.Add);
                            
                            UpdateProcessingTaskList(TaskItem, CollectionItemActions.Remove);
                            UpdateDoneTaskList(TaskItem, CollectionItemActions.Add);
                        }
                        else
                        {
                            UpdateProcessingTaskList(TaskItem, CollectionItemActions.Remove);
                            UpdateDoneTaskList(TaskItem, CollectionItemActions.Add, false);
                        }
                    }
                    else if (finalState == JobState.COMPLETED || !IsTaskStarting)
                    {
                        // This branch runs when the job completed, or when IsTaskStarting is
                        // false. A one-class task that did not complete is marked Fail only for
                        // train-then-evaluate; in any other process type it keeps its Running
                        // state while it is moved to the done list.
                        if (TaskItem.Header.ProjectType != ProjectType.OneClassLearning || finalState == JobState.COMPLETED)
                        {
                            TaskItem.Header.State = TaskProcessStates.Done;
                        }
                        else if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                        {
                            TaskItem.Header.State = TaskProcessStates.Fail;
                            TaskItem.ErrorMessage = "termination during evaluation task.";
                        }

                        // Unlike the abort branch, the linked task is moved here only if it is
                        // found in the processing list.
                        if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                        {
                            BaseTaskItemModel _AfterTrainingTaskItem = ProcessingTaskList.FirstOrDefault(t => t.TaskItemID == TaskItem.Header.ConnectedAfterEvalTaskItemID);
                            if (_AfterTrainingTaskItem != null)
                            {
                                UpdateProcessingTaskList(_AfterTrainingTaskItem, CollectionItemActions.Remove);
                                UpdateDoneTaskList(_AfterTrainingTaskItem, CollectionItemActions.Add);
                            }
                            
                            UpdateProcessingTaskList(TaskItem, CollectionItemActions.Remove);
                            UpdateDoneTaskList(TaskItem, CollectionItemActions.Add);
                        }
                        else
                        {
                            UpdateProcessingTaskList(TaskItem, CollectionItemActions.Remove);
                            UpdateDoneTaskList(TaskItem, CollectionItemActions.Add, false);
                        }
                    }

                    // The thread waits 300 ms before handling STOPPED. A stopped job is marked
                    // Done, not Fail, and is moved to the done list like a completed one.
                    Task.Delay(300).Wait();
                    if (finalState == JobState.STOPPED)
                    {
                        TaskItem.Header.State = TaskProcessStates.Done;
                        
                        if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                        {
                            BaseTaskItemModel _AfterTrainingTaskItem = ProcessingTaskList.FirstOrDefault(t => t.TaskItemID == TaskItem.Header.ConnectedAfterEvalTaskItemID);
                            if (_AfterTrainingTaskItem != null)
                            {
                                UpdateProcessingTaskList(_AfterTrainingTaskItem, CollectionItemActions.Remove);
                                UpdateDoneTaskList(_AfterTrainingTaskItem, CollectionItemActions.Add);
                            }
                            
                            UpdateProcessingTaskList(TaskItem, CollectionItemActions.Remove);
                            UpdateDoneTaskList(TaskItem, CollectionItemActions.Add);
                        }
                        else
                        {
                            UpdateProcessingTaskList(TaskItem, CollectionItemActions.Remove);
                            UpdateDoneTaskList(TaskItem, CollectionItemActions.Add, false);
                        }
                    }

                    // The job is disposed and cleared only on the normal path. An exception caught
                    // below returns before reaching these lines.
                    TaskItem.CurrentJob?.Dispose();
                    TaskItem.CurrentJob = null;
                }
                catch (System.Runtime.CompilerServices.RuntimeWrappedException exception)
                {
                    // Exceptions are printed to the console and end the task. The finally block
                    // still runs.
                    Console.WriteLine(exception.ToString());
                    return;
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.ToString());
                    return;
                }
                finally
                {
                    // The waiting and processing counts are refreshed, and the WaitingTaskList
                    // change is raised, whether the loop ended normally or threw.
                    UpdateWaitingTaskListCount(_WaitingTaskList);
                    UpdateProcessingTaskListCount(_ProcessingTaskList);
                    RaisePropertyChanged(nameof(WaitingTaskList));
                }
            });
        }
    }
}
