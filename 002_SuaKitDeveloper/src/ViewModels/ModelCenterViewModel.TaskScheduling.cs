/*
 * Runs a background scheduler that moves task items from the waiting list into the processing list
 * and finally into the done list, one GPU entry at a time. Each pass of the outer loop walks the
 * tuples from GetAvailableGPU and skips any entry whose first element is false. For the rest, it
 * first serves a queued after-evaluate pair (an evaluate item bound to a finished train item) and
 * otherwise takes the head of the waiting list. Evaluate items get a Job built for their project
 * type, combined train-and-evaluate items are split into a train item and an evaluate item, and
 * other items are passed on as they are. A registered item is watched with
 * _JobTaskActivationWatcher and then handed to a post-processing method; an unregistered item is
 * marked Fail or Stopping and moved to the done list. The loop ends when _IsTaskStarting turns
 * false or both cached counts reach zero, and IsTaskStarting is then cleared on the UI thread
 * under TaskStateSyncObj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using DalmeDor;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Utility;
using System.Windows;
using System.Windows.Documents;
using GalaSoft.MvvmLight.Messaging;
using TalmeVo;
using CyteVel.ViewModels.Base;
using DalmeDor.Message;
using EvaluateSetTypes = DalmeDor.EvaluateSetTypes;
using TaskStatus = System.Threading.Tasks.TaskStatus;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region 추가 처리

        /// <summary>
        /// Returns at once because the whole scheduler runs inside Task.Run; the loop blocks its
        /// pool thread with Task.Delay(...).Wait() calls instead of awaiting, so that thread stays
        /// busy for the whole run.
        /// </summary>
        public void TaskStart()
        {
            Task.Run(() =>
            {
                Console.WriteLine("Processing 시작중...");

                // The while condition reads the cached _WaitingTaskListCount and
                // _ProcessingTaskListCount rather than the lists, so both counts must be refreshed
                // before the first test or the loop could exit at once or run on stale values.
                Console.WriteLine(GetConsoleOrLogFormatMessage("Start Loop", "Waiting Update Count"));
                UpdateWaitingTaskListCount(_WaitingTaskList);
                Console.WriteLine(GetConsoleOrLogFormatMessage("Start Loop", "Processing Update Count"));
                UpdateProcessingTaskListCount(_ProcessingTaskList);

                Console.WriteLine(GetConsoleOrLogFormatMessage("Start Loop", "시작됬다고 Send"));
                // Announces the start to Messenger subscribers with Order.Start and an empty
                // RunMessageModel before any item is dispatched.
                Messenger.Default.Send(new ProjectMessage { Order = Order.Start, Content = new DalmeDor.Model.ProjectData.RunMessageModel() });

                // Clears the after-evaluate reservation counter and flag so a value left over from
                // an earlier run cannot hold the inner wait loop below.
                _IsReservedProcessingAfterEvaluateCount = 0;
                _IsReservedProcessingAfterEvaluate = false;
                Console.WriteLine(GetConsoleOrLogFormatMessage("Start Loop", "Loop 시작"));
                // Only used so that the "Loop 진입" line is printed once per run, on the first pass.
                bool _IsEntered = false;
                // Example: 0 waiting and 1 processing keeps the loop alive so later after-evaluate
                // pairs can still be served; 0 and 0, or _IsTaskStarting set to false, ends it.
                while (_IsTaskStarting && (_WaitingTaskListCount > 0 || _ProcessingTaskListCount > 0))
                {
                    if (!_IsEntered)
                    {
                        _IsEntered = true;
                        Console.WriteLine(GetConsoleOrLogFormatMessage("Start Loop", "Loop 진입"));
                    }

                    // Each tuple's first element gates whether the entry is used, and its second
                    // element is passed on to _ProcessingGeneralTaskItem.
                    var availableGPUs = GetAvailableGPU();
                    foreach (var _gpu in availableGPUs)
                    {
                        // An unusable entry costs a 300 ms pause, and the continue also skips the
                        // 500 ms pause at the end of the loop body.
                        if (_gpu.Item1.Equals(false))
                        {
                            Task.Delay(300).Wait();
                            continue;
                        }

                        // Waits in 300 ms steps while _IsReservedProcessingAfterEvaluate is set;
                        // the wait also ends when _IsTaskStarting turns false, after which the
                        // code below still runs for this entry.
                        while (_IsTaskStarting && _IsReservedProcessingAfterEvaluate)
                        {
                            Task.Delay(300).Wait();
                        }
                        // Queued after-evaluate pairs take priority over the waiting list; in each
                        // pair, Item1 is the evaluate item's TaskItemID and Item2 the train item's
                        // TaskItemID, both looked up in the processing list.
                        if (_ReadyProcessingAfterEvaluateList.Count > 0)
                        {
                            // The pair is removed before any work is done on it, so it is consumed
                            // exactly once whether or not the job later registers.
                            var _evalFirstTasks = _ReadyProcessingAfterEvaluateList[0];
                            _ReadyProcessingAfterEvaluateList.RemoveAt(0);
                            var _matchEvalTaskItem = _ProcessingTaskList.FirstOrDefault(p => p.TaskItemID == _evalFirstTasks.Item1);
                            var _matchTrainTaskItem = _ProcessingTaskList.FirstOrDefault(p => p.TaskItemID == _evalFirstTasks.Item2);
                            // The project unit is matched by comparing ProjectInfo.PrimaryKey with
                            // the evaluate item's Header.ProjectKey, and null units or null
                            // ProjectInfo entries are skipped.
                            var _selectedProjectUnit = ProjectUnits.FirstOrDefault(p =>
                                p != null && p.ProjectInfo != null &&
                                p.ProjectInfo.PrimaryKey == _matchEvalTaskItem.Header.ProjectKey);

                            // EvaluateTaskItem 수정
                            _matchEvalTaskItem.TrainModels = new List<TrainDataModel>() { _matchTrainTaskItem.TrainModels[0] };
                            // Binds the evaluate item to the first trained model of the paired
                            // train item: that model's Guid becomes the target key and its full
                            // path, resolved through the project unit by ModelName, becomes
                            // ModelDirPath.
                            _matchEvalTaskItem.Header.EvaluateTargetTrainModelKey = _matchTrainTaskItem.TrainModels[0]?.Guid;
                            _matchEvalTaskItem.Header.ModelDirPath =
                                _selectedProjectUnit.GetTrainModelFullPath(_matchTrainTaskItem.TrainModels[0].ModelName);

                            bool _IsTaskRegistered = false;
                            // The cast gives a second reference to the same object as
                            // _matchEvalTaskItem, so edits made through _taskItem are also seen by
                            // _ProcessingAfterEvalTaskItem below.
                            var _taskItem = _matchEvalTaskItem as TaskItemEvalModel;

                            Job
                                _job = null;
                            string
                                _errMarkdown,
                                _errMessage = "";

                            // A new EvaluateFilterModel is filled from AfterEvaluateFilterSetting,
                            // with AfterEvaluateSet becoming EvaluateSet, so the job is built with
                            // the after-evaluate filters instead of any earlier evaluate filter.
                            _taskItem.EvaluateFilterSetting = new EvaluateFilterModel();
                            _taskItem.EvaluateFilterSetting.ClassFilters = _taskItem.AfterEvaluateFilterSetting.ClassFilters;
                            _taskItem.EvaluateFilterSetting.EvaluateSet = _taskItem.AfterEvaluateFilterSetting.AfterEvaluateSet;
                            _taskItem.EvaluateFilterSetting.FilterMode = _taskItem.AfterEvaluateFilterSetting.FilterMode;
                            _taskItem.EvaluateFilterSetting.MinHeight = _taskItem.AfterEvaluateFilterSetting.MinHeight;
                            _taskItem.EvaluateFilterSetting.MinWidth = _taskItem.AfterEvaluateFilterSetting.MinWidth;
                            _taskItem.EvaluateFilterSetting.Threshold = _taskItem.AfterEvaluateFilterSetting.Threshold;

                            // Each factory receives the model path resolved through the project
                            // unit; an unknown project type leaves _job null and both messages
                            // empty, which leads to the failure branch unless the registration
                            // check says otherwise.
                            switch (_taskItem.Header.ProjectType)
                            {
                                case ProjectType.Segmentation:
                                    _job = _CreateEvaluateSegmentationJob(_taskItem.Header.InputType, _taskItem.ImageInfoList, _taskItem.EvaluateFilterSetting, _taskItem.Header.ImageGroupCount, _taskItem.ClassList, _matchTrainTaskItem.TrainModels[0], _selectedProjectUnit.GetTrainModelFullPath(_matchTrainTaskItem.TrainModels[0].ModelName), out _errMarkdown, out _errMessage);
                                    break;
                                case ProjectType.Classification:
                                    // Single-input classification forces IsVisualDebugger on
                                    // before the job is built, because the flag is one of the
                                    // factory's arguments.
                                    if (_taskItem.Header.InputType == ImageInputType.Single) { _taskItem.IsVisualDebugger = true; }
                                    _job = _CreateEvaluateClassficationJob(_taskItem.Header.InputType, _taskItem.ImageInfoList, _taskItem.EvaluateFilterSetting, _taskItem.Header.ImageGroupCount, _taskItem.IsVisualDebugger, _matchTrainTaskItem.TrainModels[0], _selectedProjectUnit.GetTrainModelFullPath(_matchTrainTaskItem.TrainModels[0].ModelName), out _errMarkdown, out _errMessage);
                                    break;
                                case ProjectType.Detection:
                                    _job = _CreateEvaluateDetectionJob(_taskItem.Header.InputType, _taskItem.ImageInfoList, _taskItem.EvaluateFilterSetting, _taskItem.Header.ImageGroupCount, _taskItem.ClassList, _matchTrainTaskItem.TrainModels[0], _selectedProjectUnit.GetTrainModelFullPath(_matchTrainTaskItem.TrainModels[0].ModelName), out _errMarkdown, out _errMessage);
                                    break;
                                case ProjectType.OneClassLearning:
                                    _job = _CreateEvaluateOneClassLearningJob(_taskItem.Header.InputType, _taskItem.ImageInfoList, _taskItem.EvaluateFilterSetting, _taskItem.Header.ImageGroupCount, _taskItem.ClassList, _matchTrainTaskItem.TrainModels[0], _selectedProjectUnit.GetTrainModelFullPath(_matchTrainTaskItem.TrainModels[0].ModelName), out _errMarkdown, out _errMessage);
                                    break;
                                default:
                                    _errMarkdown = string.Empty;
                                    _errMessage = string.Empty;
                                    break;
                            }

                            // CurrentJob is stored even when it is null, because
                            // _GetIsJobManagerTaskRegistered receives the task item rather than
                            // the job.
                            _taskItem.CurrentJob = _job;
                            // The creation message is logged whether it holds an error or is
                            // empty.
                            Console.WriteLine(GetConsoleOrLogFormatMessage("Instant Evaluate Processing - Job", _errMessage));

                            //Job Manager 의 Task 여부 확인
                            _IsTaskRegistered = _GetIsJobManagerTaskRegistered(_taskItem);

                            // On success the item becomes Running, and the Stop command's
                            // CanExecute is raised on the UI thread, through Dispatcher.Invoke
                            // when this background thread lacks access and directly otherwise.
                            if (_IsTaskRegistered)
                            {
                                _taskItem.Header.State = TaskProcessStates.Running;
                                if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        this.CommandTaskStop.RaiseCanExecuteChanged();
                                    });
                                }
                                else
                                {
                                    this.CommandTaskStop.RaiseCanExecuteChanged();
                                }

                                //Evaluate 동작 시작
                                _IsTaskRegistered = _JobTaskActivationWatcher(_taskItem, 300);

                                //Processing Task 완료
                                _ProcessingAfterEvalTaskItem(_IsTaskRegistered, _matchTrainTaskItem as TaskItemTrainModel, _matchEvalTaskItem as TaskItemEvalModel);
                            }
                            else
                            {
                                // On failure the item is marked Fail, and the default text "Job
                                // active fail!" is used only when the factory gave no message.
                                _taskItem.Header.State = TaskProcessStates.Fail;
                                if (_errMessage == "")
                                {
                                    _errMessage = "Job active fail!";
                                }
                                _taskItem.ErrorMessage = _errMessage;

                                // For a TrainAndAfterEvaluate item, the item found by
                                // ConnectedAfterEvalTaskItemID is moved from processing to done
                                // together with the evaluate item; any other item moves alone.
                                if (_taskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                                {
                                    var trainTaskItem = _ProcessingTaskList.FirstOrDefault(t => t.TaskItemID == _taskItem.Header.ConnectedAfterEvalTaskItemID);
                                    UpdateProcessingTaskList(trainTaskItem, CollectionItemActions.Remove, true);
                                    UpdateDoneTaskList(trainTaskItem, CollectionItemActions.Add, true);

                                    UpdateProcessingTaskList(_taskItem, CollectionItemActions.Remove, true);
                                    UpdateDoneTaskList(_taskItem, CollectionItemActions.Add, true);
                                }
                                else
                                {
                                    UpdateProcessingTaskList(_taskItem, CollectionItemActions.Remove, true);
                                    UpdateDoneTaskList(_taskItem, CollectionItemActions.Add, true);
                                }

                            }
                        }
                        else
                        {
                            // Reached when no after-evaluate pair is queued, so the head of the
                            // waiting list is tried on this GPU entry.
                            BaseTaskItemModel _taskItem = null;
                            try
                            {
                                // This break leaves only the foreach over GPU entries; the counts
                                // are then refreshed below and the while condition decides whether
                                // to go on.
                                if (_WaitingTaskListCount.Equals(0))
                                {
                                    break;
                                }

                                // Reads through the WaitingTaskList property and not the
                                // _WaitingTaskList field; if indexing throws because the list is
                                // empty despite the cached count, the error is logged and the next
                                // GPU entry is tried without the 500 ms pause.
                                _taskItem = WaitingTaskList[0];
                            }
                            catch (Exception iopExc)
                            {
                                Logger.Error(GetConsoleOrLogFormatMessage("TaskStart", iopExc.Message), null);
                                continue;
                            }

                            //현재 실행할 시점 Task가 waiting 처리 됬는지 확인
                            if (_taskItem != null && _taskItem.Header != null && _taskItem.Header.State.Equals(TaskProcessStates.Waiting))
                            {
                                // Only an item still in Waiting state is dispatched, and it is set
                                // to Running at once; an item in any other state is left in place
                                // and this entry simply falls through to the pause.
                                _taskItem.Header.State = TaskProcessStates.Running;

                                bool _IsTaskRegistered = false;
                                // Three paths follow: plain Evaluate builds its own Job,
                                // TrainAndAfterEvaluate is split into two items, and every other
                                // process type is handed over without building a job here.
                                if (_taskItem.Header.ProcessType == TaskProcessingTypes.Evaluate)
                                {
                                    var _taskItem2 = _taskItem as TaskItemEvalModel;

                                    //Job 생성
                                    Job
                                        _job = null;
                                    string
                                        _errMarkdown,
                                        _errMessage;
                                    // Unlike the after-evaluate path, these factories use the
                                    // item's own EvaluateFilterSetting, TrainModels[0] and
                                    // Header.ModelDirPath, with no project-unit lookup.
                                    switch (_taskItem2.Header.ProjectType)
                                    {
                                        case ProjectType.Segmentation:
                                            _job = _CreateEvaluateSegmentationJob(_taskItem2.Header.InputType, _taskItem2.ImageInfoList, _taskItem2.EvaluateFilterSetting, _taskItem2.Header.ImageGroupCount, _taskItem2.ClassList, _taskItem2.TrainModels[0], _taskItem2.Header.ModelDirPath, out _errMarkdown, out _errMessage);
                                            break;
                                        case ProjectType.Classification:
                                            // When IsLNDForClassfication is set, no job is built,
                                            // _job stays null, and the registration check alone
                                            // decides which branch follows.
                                            if (_taskItem2.Header.IsLNDForClassfication) //ClassificationLND면 평가 처리 X
                                            {
                                                _errMarkdown = string.Empty;
                                                _errMessage = string.Empty;
                                            }
                                            else
                                            {
                                                _job = _CreateEvaluateClassficationJob(_taskItem2.Header.InputType, _taskItem2.ImageInfoList, _taskItem2.EvaluateFilterSetting, _taskItem2.Header.ImageGroupCount, _taskItem2.IsVisualDebugger, _taskItem2.TrainModels[0], _taskItem2.Header.ModelDirPath, out _errMarkdown, out _errMessage);
                                            }
                                            break;
                                        case ProjectType.Detection:
                                            _job = _CreateEvaluateDetectionJob(_taskItem2.Header.InputType, _taskItem2.ImageInfoList, _taskItem2.EvaluateFilterSetting, _taskItem2.Header.ImageGroupCount, _taskItem2.ClassList, _taskItem2.TrainModels[0], _taskItem2.Header.ModelDirPath, out _errMarkdown, out _errMessage);
                                            break;
                                        case ProjectType.OneClassLearning:
                                            _job = _CreateEvaluateOneClassLearningJob(_taskItem2.Header.InputType, _taskItem2.ImageInfoList, _taskItem2.EvaluateFilterSetting, _taskItem2.Header.ImageGroupCount, _taskItem2.ClassList, _taskItem2.TrainModels[0], _taskItem2.Header.ModelDirPath, out _errMarkdown, out _errMessage);
                                            break;
                                        default:
                                            _errMarkdown = string.Empty;
                                            _errMessage = string.Empty;
                                            break;
                                    }

                                    _taskItem2.CurrentJob = _job;
                                    // The job creation message is written both to the console and
                                    // to the warning log.
                                    Console.WriteLine(GetConsoleOrLogFormatMessage("_TrainTaskProcessing - Job", _errMessage));
                                    Logger.Warn(GetConsoleOrLogFormatMessage("_TrainTaskProcessing - Job", _errMessage));

                                    //Job Manager 의 Task 여부 확인
                                    _IsTaskRegistered = _GetIsJobManagerTaskRegistered(_taskItem2);

                                    // On success the item moves from waiting to processing, is
                                    // watched in 300 ms steps, and then goes to
                                    // _ProcessingGeneralTaskItem with the watcher's result and the
                                    // GPU tuple's second element.
                                    if (_IsTaskRegistered)
                                    {
                                        //Job 수행 시작 작업 진행 관련해서 UI 처리
                                        UpdateWaitingTaskList(_taskItem2, CollectionItemActions.Remove, false, false);
                                        UpdateProcessingTaskList(_taskItem2, CollectionItemActions.Add, true);

                                        //Job 용 View Model Completed 작업 관련하여 Wathcer 수행시키는 Helper Thread 시작
                                        _IsTaskRegistered = _JobTaskActivationWatcher(_taskItem2, 300);

                                        //후처리 Task진행
                                        _ProcessingGeneralTaskItem(_IsTaskRegistered, _taskItem2, _gpu.Item2);
                                    }
                                    else
                                    {
                                        // A Stopping state set elsewhere is kept; otherwise the
                                        // item becomes Stopping when _IsAllStop is set and Fail
                                        // when it is not, and it then moves from waiting to done.
                                        if (_taskItem2.Header.State != TaskProcessStates.Stopping)
                                        {
                                            _taskItem2.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;
                                        }
                                        _taskItem2.ErrorMessage = "Job active fail.";

                                        UpdateWaitingTaskList(_taskItem2, CollectionItemActions.Remove, false, false);
                                        UpdateDoneTaskList(_taskItem2, CollectionItemActions.Add, true);
                                    }
                                }   //TrainAndEvaluate와 TrainWithAfterEvalType - EvaluateWithTraining 처리
                                else if (_taskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                                {
                                    // Only the TrainAndInstantEvaluate sub-type is dispatched
                                    // here; any other sub-type leaves the item in the waiting
                                    // list, and the next GPU entry is tried after 300 ms.
                                    if (_taskItem.Header.CurrentAfterProcessingType == TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate)
                                    {
                                        //태스크 아이템 분리하기(Train, Evaluate)
                                        var _taskItem2 = _taskItem as TaskItemTrainAndEvaluateModel;
                                        string _errMessage;
                                        // The split returns a pair: Item1 is the train item that
                                        // is registered and watched, and Item2 is the evaluate
                                        // item that follows it.
                                        var _taskItemDivideResult =
                                            GetCreateTaskItemsFromTrainAndAfterEvaluate(_taskItem2, out _errMessage);

                                        // Both split items become Running before the registration
                                        // check, so the failure branch below sees Running unless
                                        // another part of the program has already set Stopping.
                                        _taskItemDivideResult.Item1.Header.State = TaskProcessStates.Running;
                                        _taskItemDivideResult.Item2.Header.State = TaskProcessStates.Running;

                                        //Job Manager의 Task 여부 확인
                                        _IsTaskRegistered = _GetIsJobManagerTaskRegistered(_taskItemDivideResult.Item1);

                                        if (_IsTaskRegistered)
                                        {
                                            // Marks the train item's current after-processing
                                            // stage as Train, which is the value the next stage of
                                            // post-processing starts from.
                                            _taskItemDivideResult.Item1.Header.CurrentAfterProcessingType = TaskAfterEvaluateProcessingTypes.Train; //후처리 진행 단계 갱신


                                            // The combined item leaves the waiting list, and only
                                            // the two split items enter processing; the combined
                                            // item itself never appears there.
                                            UpdateWaitingTaskList(_taskItem, CollectionItemActions.Remove, false, false);
                                            UpdateProcessingTaskList(_taskItemDivideResult.Item1, CollectionItemActions.Add, true);
                                            UpdateProcessingTaskList(_taskItemDivideResult.Item2, CollectionItemActions.Add, true);

                                            //Job 용 View Model Completed 작업 관련하여 Wathcer 수행시키는 Helper Thread 시작
                                            _IsTaskRegistered = _JobTaskActivationWatcher(_taskItemDivideResult.Item1, 300);

                                            if (_taskItemDivideResult.Item1 != null)
                                            {
                                                // AfterEvaluateSetting is copied from the combined
                                                // item onto the train item after the watcher returns
                                                // and before post-processing receives the combined,
                                                // train and evaluate items.
                                                _taskItemDivideResult.Item1.AfterEvaluateSetting = _taskItem2?.AfterEvaluateSetting;
                                            }

                                            _ProcessingAfterEvalTrainTaskItem(_IsTaskRegistered, _taskItem, _taskItemDivideResult.Item1, _taskItemDivideResult.Item2);
                                        }
                                        else
                                        {
                                            // On failure both split items become Stopping or Fail,
                                            // depending on _IsAllStop, unless they are already
                                            // Stopping; both get the same error text and go to
                                            // done, while the combined item leaves the waiting
                                            // list.
                                            if (_taskItemDivideResult.Item1.Header.State != TaskProcessStates.Stopping && _taskItemDivideResult.Item1.Header.State != TaskProcessStates.Stopping)
                                            {
                                                _taskItemDivideResult.Item1.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;
                                            }
                                            if (_taskItemDivideResult.Item2.Header.State != TaskProcessStates.Stopping)
                                            {
                                                _taskItemDivideResult.Item2.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;
                                            }
                                            _taskItemDivideResult.Item1.Header.CurrentAfterProcessingType = TaskAfterEvaluateProcessingTypes.Train; //후처리 진행 단계 갱신
                                            _taskItemDivideResult.Item1.ErrorMessage = "Job active fail.";
                                            _taskItemDivideResult.Item2.ErrorMessage = "Job active fail.";

                                            UpdateWaitingTaskList(_taskItem, CollectionItemActions.Remove, false, false);
                                            UpdateDoneTaskList(_taskItemDivideResult.Item1, CollectionItemActions.Add, true);
                                            UpdateDoneTaskList(_taskItemDivideResult.Item2, CollectionItemActions.Add, true);
                                        }
                                    }
                                    else
                                    {
                                        Task.Delay(300).Wait();
                                        continue;
                                    }
                                }
                                else
                                {
                                    //Job Manager 의 Task 여부 확인
                                    _IsTaskRegistered = _GetIsJobManagerTaskRegistered(_taskItem);

                                    // Any other process type is checked with the job manager as it
                                    // is, without a job being built in this method.
                                    if (_IsTaskRegistered)
                                    {
                                        //Job Manager로부터 Avaliable 상태 확인(별도 할 필요 없음)

                                        //Job 수행 시작 작업 진행 관련해서 UI 처리
                                        UpdateWaitingTaskList(_taskItem, CollectionItemActions.Remove, false, false);
                                        // Moving the item from waiting to processing before the
                                        // watcher starts means the counts refreshed after this
                                        // pass already include it as processing.
                                        UpdateProcessingTaskList(_taskItem, CollectionItemActions.Add, true);

                                        //Job 용 View Model Completed 작업 관련하여 Wathcer 수행시키는 Helper Thread 시작
                                        _IsTaskRegistered = _JobTaskActivationWatcher(_taskItem, 300);

                                        //후처리 Task진행
                                        _ProcessingGeneralTaskItem(_IsTaskRegistered, _taskItem, _gpu.Item2);
                                    }
                                    else
                                    {
                                        // Uses the same Stopping and Fail rule as the evaluate
                                        // path: Stopping is kept if already set, and otherwise
                                        // _IsAllStop chooses between Stopping and Fail.
                                        if (_taskItem.Header.State != TaskProcessStates.Stopping)
                                        {
                                            _taskItem.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;
                                        }
                                        _taskItem.ErrorMessage = "Job active fail.";

                                        UpdateWaitingTaskList(_taskItem, CollectionItemActions.Remove, false, false);
                                        UpdateDoneTaskList(_taskItem, CollectionItemActions.Add, true);
                                    }
                                }
                            }
                        }
                        // Every GPU entry that reaches the end of the body costs 500 ms; the paths
                        // that use continue skip this pause.
                        Task.Delay(500).Wait();
                    }

                    // Refreshing after a full pass over the GPU entries is what lets the while
                    // condition see items added, dispatched or finished during that pass.
                    UpdateWaitingTaskListCount(_WaitingTaskList);
                    UpdateProcessingTaskListCount(_ProcessingTaskList);

                }

                // The final counts show which condition ended the loop: zero for both means the
                // work ran out, and anything else means _IsTaskStarting was cleared.
                Console.WriteLine(GetConsoleOrLogFormatMessage("Start Loop-_WaitingTaskListCount", _WaitingTaskListCount.ToString()));
                Console.WriteLine(GetConsoleOrLogFormatMessage("Start Loop-_ProcessingTaskListCount", _ProcessingTaskListCount.ToString()));

                Console.WriteLine(GetConsoleOrLogFormatMessage("Start Loop", "Loop 종료"));

                // Dispatcher.Invoke runs synchronously on the UI thread, and the property, not the
                // field, is set to false while TaskStateSyncObj is held, so other code that takes
                // the same lock sees a consistent state.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate
                {
                    lock (TaskStateSyncObj)
                    {
                        IsTaskStarting = false;
                    }
                });
                Logger.Info(GetConsoleOrLogFormatMessage("TaskStart", "Processing Scheduler Stop!"));
            });
        }
        /// <summary>
        /// Position and Message are passed as the first and second format arguments of
        /// _FORMAT_MESSAGE_CONSOLE, and the result feeds both console output and Logger calls.
        /// </summary>
        public string GetConsoleOrLogFormatMessage(string Position, string Message)
        {
            return string.Format(_FORMAT_MESSAGE_CONSOLE, Position, Message);
        }

        #endregion

        private void _ProcessingInit()
        {
        }

    }
}
