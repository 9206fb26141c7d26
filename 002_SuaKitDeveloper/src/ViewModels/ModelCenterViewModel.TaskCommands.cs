/*
 * Provides the task-queue controls of the model-centre view model: deleting waiting tasks,
 * starting the queue, stopping one running job and stopping all jobs. Each command is created on
 * the first read of its property and cached in a backing field. The list, selection and
 * IsTaskStarting setters call RaiseCanExecuteChanged on the commands whose predicates read them,
 * which keeps buttons in step with queue state. IsTaskStarting and _IsAllStop are changed together
 * under TaskStateSyncObj by start and stop-all. The counters _ProcessingTaskListCount,
 * _WaitingTaskListCount and _ProcessingTotalCount drive the start and stop-all predicates and the
 * total shown to the user.
 */
#pragma warning disable CS1998
#pragma warning disable IDE1006
#pragma warning disable CA1416

#region using..

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Dragablz;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using TalmeVo.Localization;
using TalmeVo;
using CyteVel.ViewModels.Base;
using CyteVel.Views;
using DalmeDor;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Utility;

#endregion

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region Commands

        /// <summary>
        ///     대기중 Model삭제
        /// </summary>
        public RelayCommand<object> CommandWaitingDelete
        {
            // Built once and then reused, so every RaiseCanExecuteChanged call made elsewhere
            // reaches the same instance bound in the view.
            get
            {
                if (_CommandWaitingDelete == null)
                {
                    _CommandWaitingDelete = new RelayCommand<object>(
                        param =>
                        {
                            try
                            {
                                // The command parameter is turned into task rows. A null or empty
                                // selection ends the command with no change and no notification.
                                var rows = GetSelectedItems(param);
                                if (rows == null || rows.Count == 0)
                                    return;

                                // With one row selected, SelectedWaitingTask is removed rather
                                // than rows[0], and only if it is still Waiting. Removal goes
                                // through UpdateWaitingTaskList, which also handles the counts on
                                // that path.
                                if (rows.Count == 1)
                                {
                                    var model = SelectedWaitingTask;
                                    if (model?.Header?.State == TaskProcessStates.Waiting)
                                        UpdateWaitingTaskList(model, CollectionItemActions.Remove, false, false);
                                }
                                else
                                {
                                    // With several rows, a row is skipped if it is not Waiting or
                                    // if Remove returns false because it is no longer in the list.
                                    // Only rows actually removed cause DeleteWaitList messages.
                                    foreach (var row in rows)
                                        if (row?.Header?.State == TaskProcessStates.Waiting)
                                            if (_WaitingTaskList.Remove(row))
                                            {
                                                var msg = new RunMessageModel
                                                {
                                                    IsNoise = row.Header.IsLNDForClassfication,
                                                    DataSet = row.GetEvaluateDatasetType(),
                                                    ProjectTitle = row.Header.ProjectName
                                                };
                                                var _msg = new ProjectMessage
                                                {
                                                    Order = Order.DeleteWaitList,
                                                    Content = new RunMessageModel
                                                    {
                                                        IsNoise = row.Header.IsLNDForClassfication,
                                                        DataSet = row.GetEvaluateDatasetType(),
                                                        ProjectTitle = row.Header.ProjectName
                                                    }
                                                };
                                                // The Content built inline above is replaced by msg.
                                                // The Mode values assigned to msg below are
                                                // therefore what the sent message carries.
                                                _msg.Content = msg;

                                                // A TrainAndAfterEvaluate task sends the same
                                                // message object twice, with Mode set from
                                                // GetRunMessageMode(true, true) and then (true,
                                                // false). Any other task sends it once with (false,
                                                // true). A receiver that keeps the object rather
                                                // than reading Mode on delivery sees the last mode.
                                                if (row.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                                                {
                                                    msg.Mode = row.Header.GetRunMessageMode(true, true);
                                                    Messenger.Default.Send(_msg);
                                                    msg.Mode = row.Header.GetRunMessageMode(true, false);
                                                    Messenger.Default.Send(_msg);
                                                }
                                                else
                                                {
                                                    msg.Mode = row.Header.GetRunMessageMode(false, true);
                                                    Messenger.Default.Send(_msg);
                                                }
                                            }

                                    // The bulk path removes from _WaitingTaskList directly, so the
                                    // counts are recomputed here. With 2 processing and 3 left
                                    // waiting, the total is 5, and ProcessingTotalCount is only
                                    // assigned when it differs from that.
                                    UpdateWaitingTaskListCount(_WaitingTaskList);
                                    var total = _ProcessingTaskListCount + _WaitingTaskListCount;
                                    if (_ProcessingTotalCount != total)
                                        ProcessingTotalCount = total;
                                }

                                // Raised on both the single and bulk paths so the waiting list
                                // binding refreshes after removal.
                                RaisePropertyChanged("WaitingTaskList");
                            }
                            catch
                            {
                            }
                        },
                        param => SelectedWaitingTask != null && SelectedWaitingTask.Header != null &&
                                 SelectedWaitingTask.Header.State
                                     .Equals(TaskProcessStates.Waiting)
                    );
                }

                return _CommandWaitingDelete;
            }
        }


        /// <summary>
        ///     대기중 Model 분류 Process Start
        /// </summary>
        public RelayCommand CommandTaskStart
        {
            get
            {
                if (_CommandTaskStart == null)
                {
                    // Enabled only when no start is in progress, the processing list counts 0 and
                    // the waiting list counts at least one. The counts are recomputed from the
                    // lists on every evaluation.
                    _CommandTaskStart = new RelayCommand(
                        () =>
                        {
                            // Guards against a second start while one is already under way. It
                            // only writes to the console and returns.
                            if (IsTaskStarting)
                            {
                                Console.WriteLine("이미 시작중으로 시작 실패");
                                return;
                            }

                            // Clears the flag left by CommandTaskAllStop and marks the start in
                            // one locked step. Because the IsTaskStarting setter runs inside the
                            // lock, its notifications are raised while TaskStateSyncObj is held.
                            lock (TaskStateSyncObj)
                            {
                                _IsAllStop = false;
                                IsTaskStarting = true;
                            }

                            // TaskStart runs after the lock is released.
                            this.TaskStart();
                        },
                        () => IsTaskStarting == false &&
                              UpdateProcessingTaskListCount(ProcessingTaskList) == 0 &&
                              UpdateWaitingTaskListCount(WaitingTaskList) > 0
                    );
                }

                return _CommandTaskStart;
            }
        }


        /// <summary>
        ///     대기중 Model 분류 Process Stop
        /// </summary>
        public RelayCommand<BaseTaskItemModel> CommandTaskStop
        {
            get
            {
                if (_CommandTaskStop == null)
                {
                    // The predicate needs IsTaskStarting, a task with a CurrentJob, a header state
                    // other than Ready, Done or Stopping, and a job that is ACTIVE, PAUSED or
                    // WAITED. The action only sends a stop request when the job is ACTIVE.
                    _CommandTaskStop = new RelayCommand<BaseTaskItemModel>(
                        t =>
                        {
                            // Defaults used if an exception occurs before StopRequest returns. In
                            // that case the error message reports ERR_UNKNOWN.
                            var jobId = -1;
                            var rc = Status.ERR_UNKNOWN;
                            try
                            {
                                if (t.CurrentJob.GetJobState() == JobState.ACTIVE)
                                {
                                    jobId = (int)t.CurrentJob.GetJobID();
                                    if (jobId >= 0)
                                    {
                                        rc = JobManager.StopRequest(jobId);
                                        // Only a SUCCESS result marks the task Stopping. Any other
                                        // status leaves the state unchanged and records nothing.
                                        if (rc == Status.SUCCESS) t.Header.State = TaskProcessStates.Stopping;
                                    }
                                }
                            }
                            catch
                            {
                                // On an exception the task is still marked Stopping, and the last
                                // status code is kept in ErrorMessage.
                                t.Header.State = TaskProcessStates.Stopping;
                                t.ErrorMessage = $"Stop request error code : {rc}";
                                Logger.Error(
                                    GetConsoleOrLogFormatMessage("TaskManager.CommandTaskStop",
                                        "JobManager.StopRequest Error"));
                                Console.WriteLine(GetConsoleOrLogFormatMessage("TaskManager.CommandTaskStop",
                                    "Core-JobManager.StopRequest Error"));
                            }
                            finally
                            {
                                // Re-evaluated in every outcome, so the button disables once the
                                // state reaches Stopping.
                                CommandTaskStop.RaiseCanExecuteChanged();
                            }
                        },
                        t => IsTaskStarting == true && t != null && t.CurrentJob != null &&
                             !t.Header.State.Equals(TaskProcessStates.Ready) &&
                             !t.Header.State.Equals(TaskProcessStates.Done) &&
                             !t.Header.State.Equals(TaskProcessStates.Stopping) &&
                             ((t.CurrentJob?.GetJobState()).Equals(JobState.ACTIVE) ||
                              (t.CurrentJob?.GetJobState()).Equals(JobState.PAUSED) ||
                              (t.CurrentJob?.GetJobState()).Equals(JobState.WAITED))
                    );
                }

                return _CommandTaskStop;
            }
        }


        /// <summary>
        ///     모든 Process Stop
        /// </summary>
        public RelayCommand CommandTaskAllStop
        {
            get
            {
                if (_CommandTaskAllStop == null)
                {
                    // The predicate reduces to IsTaskStarting || _ProcessingTaskListCount > 0 ||
                    // !_IsAllStop. For example, not starting, 0 processing and _IsAllStop true
                    // gives false. It stays enabled until the first stop-all sets the flag.
                    _CommandTaskAllStop = new RelayCommand(
                        () =>
                        {
                            // The flags are set before the request is sent, so they show a stopped
                            // state even when StopAllJobsRequest fails or throws. Setting
                            // IsTaskStarting re-evaluates the start, stop and stop-all commands.
                            lock (TaskStateSyncObj)
                            {
                                _IsAllStop = true;
                                IsTaskStarting = false;
                            }

                            // A non-SUCCESS status is logged with its code. An exception is logged
                            // without one.
                            var rc = Status.ERR_UNKNOWN;
                            try
                            {
                                rc = JobManager.StopAllJobsRequest();
                                if (rc != Status.SUCCESS)
                                {
                                    Logger.Error(
                                        GetConsoleOrLogFormatMessage("TaskManager.CommandTaskAllStop",
                                            $"AllStop Fail Status : {rc}"));
                                    Console.WriteLine(GetConsoleOrLogFormatMessage("TaskManager.CommandTaskAllStop",
                                        $"AllStop Fail Status : {rc}"));
                                }
                            }
                            catch
                            {
                                Logger.Error(GetConsoleOrLogFormatMessage("TaskManager.CommandTaskStop",
                                    "JobManager.StopAllJobsRequest"));
                                Console.WriteLine(GetConsoleOrLogFormatMessage("TaskManager.CommandTaskStop",
                                    "Core-JobManager.StopAllJobsRequest"));
                            }
                        },
                        () => !(IsTaskStarting == false && _ProcessingTaskListCount <= 0) || (_IsAllStop == false)
                    );
                }

                return _CommandTaskAllStop;
            }
        }

        #endregion

        #region Properties

        #region ParamTask

        /// <summary>
        /// The setter raises a change notice on every assignment, including when the value is
        /// unchanged.
        /// </summary>
        public string StartButtonBackground
        {
            get => _StartButtonBackground;
            set
            {
                _StartButtonBackground = value;
                RaisePropertyChanged("StartButtonBackground");
            }
        }

        #endregion ParamTask

        #region ProcessTask

        /// <summary>
        /// Notifies on every assignment. The bulk delete compares before assigning to avoid a
        /// redundant notice.
        /// </summary>
        public int ProcessingTotalCount
        {
            get => _ProcessingTotalCount;

            set
            {
                _ProcessingTotalCount = value;
                RaisePropertyChanged("ProcessingTotalCount");
            }
        }

        /// <summary>
        /// Replacing the collection, not changing its items, re-evaluates the start, stop and
        /// stop-all commands.
        /// </summary>
        public ObservableCollection<BaseTaskItemModel> ProcessingTaskList
        {
            get => _ProcessingTaskList;

            set
            {
                _ProcessingTaskList = value;
                RaisePropertyChanged("ProcessingTaskList");
                CommandTaskStart.RaiseCanExecuteChanged();
                CommandTaskStop.RaiseCanExecuteChanged();
                CommandTaskAllStop.RaiseCanExecuteChanged();
            }
        }

        public BaseTaskItemModel SelectedTask
        {
            get => _SelectedTask;

            // MvvmLight's Set updates the field and raises PropertyChanged only when the new value
            // differs.
            set => Set(ref _SelectedTask, value);
        }

        /// <summary>
        ///     ProcessingModel 선택
        /// </summary>
        public BaseTaskItemModel SelectedProcessingTask
        {
            get => _SelectedProcessingTask;

            // A new processing selection re-evaluates the three task commands so their buttons
            // follow the selected row.
            set
            {
                _SelectedProcessingTask = value;
                RaisePropertyChanged("SelectedProcessingTask");
                CommandTaskStop.RaiseCanExecuteChanged();
                CommandTaskAllStop.RaiseCanExecuteChanged();
                CommandTaskStart.RaiseCanExecuteChanged();
            }
        }

        #endregion ProcessTask

        #region WaitingTask

        public ObservableCollection<BaseTaskItemModel> WaitingTaskList
        {
            get => _WaitingTaskList;

            set
            {
                // Replacing the waiting collection also refreshes CommandWaitingUpAndDown, along
                // with the three task commands.
                _WaitingTaskList = value;
                RaisePropertyChanged("WaitingTaskList");
                CommandWaitingUpAndDown.RaiseCanExecuteChanged();
                CommandTaskStop.RaiseCanExecuteChanged();
                CommandTaskAllStop.RaiseCanExecuteChanged();
                CommandTaskStart.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        ///     대기중인 모델 선택
        /// </summary>
        public BaseTaskItemModel SelectedWaitingTask
        {
            get => _SelectedWaitingTask;

            set
            {
                // The delete predicate reads this selection, so CommandWaitingDelete is refreshed
                // here together with the other commands.
                _SelectedWaitingTask = value;
                RaisePropertyChanged("SelectedWaitingTask");
                CommandWaitingDelete.RaiseCanExecuteChanged();
                CommandWaitingUpAndDown.RaiseCanExecuteChanged();
                CommandTaskStop.RaiseCanExecuteChanged();
                CommandTaskAllStop.RaiseCanExecuteChanged();
                CommandTaskStart.RaiseCanExecuteChanged();

                // SelectedTask mirrors the waiting selection only while the processing list is not
                // focused. Otherwise SelectedTask keeps its current value.
                if (_IsProcessingFocused.Equals(false))
                    SelectedTask = value;
            }
        }

        #endregion WaitingTask

        #endregion Properties


        #region 처리 제어

        #region 시작

        public bool IsTaskStarting
        {
            get => _IsTaskStarting;

            // There is no equality check, so every assignment, including the ones made under the
            // lock in start and stop-all, raises notifications and re-evaluates the start, stop
            // and stop-all commands.
            set
            {
                _IsTaskStarting = value;
                RaisePropertyChanged("IsTaskStarting");
                CommandTaskStart.RaiseCanExecuteChanged();
                CommandTaskStop.RaiseCanExecuteChanged();
                CommandTaskAllStop.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #endregion 처리 제어

        #region Loading

        public bool IsLoading
        {
            get => _IsLoading;

            // The setter raises a change notice on every assignment and touches no command state.
            set
            {
                _IsLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        #endregion
    }
}
