/*
 * Keeps the model center's waiting, processing and done task lists and copies a queued task's
 * training settings back into the train wizard. Each Update method runs on the UI dispatcher
 * thread, calling itself there through Invoke when reached from another thread. It changes its
 * list under _SyncObj, raises PropertyChanged and broadcasts a ProjectMessage through the
 * MvvmLight Messenger. Adding to or removing from the waiting or processing list also calls
 * UpdateProjectLocker inside the same lock, which flags or clears the owning project unit. Those
 * two methods also refresh the shared processing-plus-waiting total, and the Update and Swap
 * methods re-query the related commands' CanExecute. GetLabelClass or GetLabelClassEx builds the
 * class-key-to-index map that GetJsonStringFromLabels needs to serialize label shapes.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using TalmeVo;
using CyteVel.ViewModels.Base;
using CyteVel.ViewModels.TrainWizard;
using DalmeDor;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Model.Train;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using MahApps.Metro.Controls.Dialogs;
using DalmeDor.Model.Evaluate;
using static DalmeDor.Model.Task.TaskItemEvalModel;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : Base.BaseViewModel
    {
        #region [2] - Commands

        /* Task Related */

        public RelayCommand<BaseTaskItemModel> CommandCopyCondition
        {
            // The command is created on first access and cached in _CommandCopyCondition, so later
            // reads return the same instance.
            get
            {
                if (_CommandCopyCondition == null)
                {
                    // The parameter is the task whose augmentation, parameter, class weight and
                    // after-evaluate settings are pushed into the wizard's current models.
                    _CommandCopyCondition = new RelayCommand<BaseTaskItemModel>((task) =>
                    {
                        // A null parameter does nothing.
                        if (task == null)
                            return;

                        // Settings are copied only between projects of the same ProjectType. On a
                        // mismatch a warning is logged and the wizard is left untouched.
                        if (task.Header.ProjectType != TrainWizardProjectUnit.ProjectInfo.ProjectType)
                        {
                            Logger.Warn(GetConsoleOrLogFormatMessage(
                                "Copy Train Condition",
                                "Unable to copy train condition because 'ProjectType' is different.")
                            );

                            return;
                        }

                        // The four source references start null and are filled from whichever of
                        // the two supported task types matches.
                        AugDataModel srcAugDataModel = null;
                        BaseTrainParamModel srcParamDataModel = null;
                        List<ClassModel> srcClasses = null;
                        AfterEvaluateFilterModel srcAfterEvaluateFilter = null;

                        /* TrainModel */

                        if (task is TaskItemTrainModel trainTask)
                        {
                            // These are the task's own settings objects, read as the source side
                            // of the Copy helpers called below.
                            srcAugDataModel = trainTask.AugmentationSetting;
                            srcParamDataModel = trainTask.ParameterSetting;
                            srcClasses = trainTask.ClassesSetting;
                            srcAfterEvaluateFilter = trainTask.AfterEvaluateSetting;
                        }

                        // TrainAndEvluateModel
                        else if (task is TaskItemTrainAndEvaluateModel trainAndEvalTask)
                        {
                            srcAugDataModel = trainAndEvalTask.AugmentationSetting;
                            srcParamDataModel = trainAndEvalTask.ParameterSetting;
                            srcClasses = trainAndEvalTask.ClassesSetting;
                            srcAfterEvaluateFilter = trainAndEvalTask.AfterEvaluateSetting;
                        }
                        else
                        {
                            // Any other BaseTaskItemModel subtype leaves the wizard unchanged,
                            // because the method returns before any Copy helper runs.
                            return;
                        }

                        /* ClassificationModel 은 Augmentation 없음 */
                        if (TrainWizardProjectUnit.ProjectInfo.ProjectType != ProjectType.Classification)
                            CopyAugmentation(
                                srcAugDataModel,
                                TrainWizardProjectUnit.WizardAugDataModel
                            );

                        /* Train Parameter */
                        CopyTrainParameter(
                            task.Header.ProjectType, task.Header.InputType,
                            srcAugDataModel, srcParamDataModel,
                            TrainWizardProjectUnit.ProjectInfo.ProjectType, TrainWizardProjectUnit.ProjectInfo.InputType,
                            TrainWizardProjectUnit.WizardAugDataModel, TrainWizardProjectUnit.WizardParamDataModel
                        );

                        /* Class Weight */
                        CopyTrainClassWeight(
                            srcClasses, TrainClassWeights.Classes
                        );

                        /* Auto Evalute */
                        CopyAutoEvaluate(
                            TrainWizardProjectUnit.ProjectInfo.ProjectType,
                            srcAfterEvaluateFilter,
                            TrainWizardProjectUnit.AfterEvaluateFilter
                        );

                    }, false);
                }

                // Returns the cached command, built on the first read.
                return _CommandCopyCondition;
            }
        }

        #endregion

        #region [3] - Methods

        /// <summary>
        /// 레이블 정보를 JSON(문자열) 형태로 변경합니다.
        /// </summary>
        /// <param name="labelClassList">레이블 클래스 별 인덱스(key = 레이블 클래스 키, value = 레이블 클래스 인덱스)</param>
        /// <param name="labelList">레이블(도형) 목록</param>
        /// <returns>레이블 정보를 JSON(문자열) 형태로 반환(ShapeModel[])</returns>
        public string GetJsonStringFromLabels(Dictionary<Guid, int> labelClassList, IList<LabelModel> labelList)
        {
            // Each non-null label becomes a ShapeModel whose Class is the zero-based index looked
            // up by the label class's PrimaryKey. The indexer throws KeyNotFoundException for a
            // key absent from labelClassList, so the map must be built from the same labels, for
            // example by GetLabelClass. A null map throws as well. For example, a label whose
            // class has Num 3 is written with Class 2. The query is lazy and runs only at ToArray
            // below.
            IEnumerable<ShapeModel> Json = labelList
                                            .Where(s => s != null)
                                            .Select(s => new ShapeModel
                                            {
                                                Class = labelClassList[s.Class.PrimaryKey],
                                                Shape = s.Shape.Shape,
                                                StrokeThickness = s.Shape.StrokeThickness,
                                                Points = s.Shape.Points
                                            });

            // ToArray forces the projection and Newtonsoft serializes the result as a JSON array.
            // If no label is non-null, the result is "[]".
            return JsonConvert.SerializeObject(Json.ToArray());
        }

        /// <summary>
        /// 이미지에 지정된 레이블 클래스들에 대한 고유 인덱스(순번)를 가져옵니다.
        /// </summary>
        /// <param name="imgList">레이블 정보를 참조할 이미지 정보</param>
        /// <returns>이미지에 지정된 레이블 클래스들에 대한 고유 인덱스(순번)를 반환합니다(key = 레이블 클래스 키, value = 레이블 클래스 인덱스)</returns>
        public Dictionary<Guid, int> GetLabelClass(IList<ImageModel> imgList)
        {
            // Maps each label class PrimaryKey to Num - 1, the zero-based index that
            // GetJsonStringFromLabels writes into ShapeModel.Class.
            Dictionary<Guid, int> _labelClassList = new Dictionary<Guid, int>();
            // Holds the highest class Num seen. It only decides whether a map or null is returned.
            int classCount = 0;

            // Scans every user label of every image, so any class used at least once in the list
            // gets an entry.
            foreach (ImageModel image in imgList)
            {
                /* Get Label Class Index */
                foreach (LabelModel label in image.UserLabels)
                {
                    // The first label seen for a class fixes its entry. Later labels of the same
                    // class are skipped, so Add never throws on a duplicate key. Two different
                    // keys that share one Num map to the same index.
                    if (_labelClassList.ContainsKey(label.Class.PrimaryKey) == false)
                        _labelClassList.Add(
                            label.Class.PrimaryKey,
                            (label.Class.Num - 1)
                        );

                    // Example: labels with class Nums 1, 3 and 3 give classCount 3 and a map
                    // {key1: 0, key3: 2}. Indices follow Num directly, so gaps are not compacted.
                    if (label.Class.Num >= classCount)
                        classCount = label.Class.Num;
                }
            }

            // Returns null rather than an empty dictionary when there are no labels or no class
            // Num above zero. This covers an empty imgList. Callers must test for null before
            // serializing.
            if (classCount <= 0)
                return null;

            // The map holds one entry per distinct class key found.
            return _labelClassList;
        }

        /// <summary>
        /// 이미지에 지정된 레이블 클래스들에 대한 고유 인덱스(순번)를 가져옵니다.
        /// </summary>
        /// <param name="imgList">레이블 정보를 참조할 이미지 정보</param>
        /// <returns>이미지에 지정된 레이블 클래스들에 대한 고유 인덱스(순번)를 반환합니다(key = 레이블 클래스 키, value = 레이블 클래스 인덱스)</returns>
        public Dictionary<Guid, int> GetLabelClassEx(IList<EvaluateImageInfo> imgList)
        {
            // Same algorithm as GetLabelClass, but over EvaluateImageInfo items. Keep the two in
            // step so train and evaluate labels get the same class indices.
            Dictionary<Guid, int> _labelClassList = new Dictionary<Guid, int>();
            int classCount = 0;

            // Each evaluate image's UserLabels is read the same way as in GetLabelClass.
            foreach (EvaluateImageInfo image in imgList)
            {
                /* Get Label Class Index */
                foreach (LabelModel label in image.UserLabels)
                {
                    // The first occurrence of a key wins, and the index is Num - 1.
                    if (_labelClassList.ContainsKey(label.Class.PrimaryKey) == false)
                        _labelClassList.Add(
                            label.Class.PrimaryKey,
                            (label.Class.Num - 1)
                        );

                    // Example: Nums 2 and 5 give classCount 5 and indices 1 and 4.
                    if (label.Class.Num >= classCount)
                        classCount = label.Class.Num;
                }
            }

            // An empty list, or a list whose labels all have Num of zero or below, returns null.
            if (classCount <= 0)
                return null;

            // Keyed by class PrimaryKey, ready for GetJsonStringFromLabels.
            return _labelClassList;
        }

        /// <summary>
        /// Sets the project unit's IsAddedTaskManager flag to match whether the project still has
        /// queued work. The Update methods call it inside lock(_SyncObj) right after changing a
        /// list, so the counts below already include an added task or exclude a removed one. With
        /// IsLock true, the flag is set when the project has a processing task, or else a waiting
        /// task. With IsLock false, the flag is cleared only when neither list holds a task for the
        /// project. For example, removing one of two waiting tasks of a project leaves the flag
        /// set.
        /// </summary>
        public void UpdateProjectLocker(Guid ProjectKey, bool IsLock)
        {
            // Every exception is swallowed, so a failed lookup leaves the flag unchanged without
            // any log.
            try
            {
                /* Processing Task */
                if (IsLock == true && ProcessingTaskList.Count(p => p != null && p.Header != null && p.Header.ProjectKey == ProjectKey) > 0)
                {
                    // Matches the unit by ProjectInfo.PrimaryKey. When no unit matches, nothing
                    // changes.
                    ProjectUnitViewModel unit = ProjectUnits.FirstOrDefault(p => p != null && p.ProjectInfo != null && p.ProjectInfo.PrimaryKey == ProjectKey);
                    if (unit != null)
                        unit.IsAddedTaskManager = IsLock;
                }

                /* WaitingTask */
                else if (IsLock == true
                    ? WaitingTaskList.Count(p => p != null && p.Header != null && p.Header.ProjectKey == ProjectKey) > 0
                    : ProcessingTaskList.Count(p => p != null && p.Header != null && p.Header.ProjectKey == ProjectKey) == 0
                        && WaitingTaskList.Count(p => p != null && p.Header != null && p.Header.ProjectKey == ProjectKey) == 0)
                {
                    // The condition above parses as IsLock ? (waiting count > 0) : (processing
                    // count == 0 && waiting count == 0), because ?: binds looser than &&. Either
                    // way, the flag is written only when it is consistent with the lists. A lock
                    // call for a project with no task in either list writes nothing.
                    ProjectUnitViewModel unit = ProjectUnits.FirstOrDefault(p => p != null && p.ProjectInfo != null && p.ProjectInfo.PrimaryKey == ProjectKey);
                    if (unit != null)
                        unit.IsAddedTaskManager = IsLock;
                }
            }
            catch { }
        }

        /// <summary>
        /// Update Done Task List
        /// </summary>
        public bool? UpdateDoneTaskList(BaseTaskItemModel TaskItem, CollectionItemActions Action = CollectionItemActions.Add, bool IsRemovedDispose = true)
        {
            // Result meaning: true if the action succeeded, false if it threw, and null if the
            // list is missing or a Remove target was not in the list.
            bool? _isActionSuccess = null;

            // When called off the UI thread, the else branch replays this same call synchronously
            // on the dispatcher. List changes and notifications therefore run only on the UI
            // thread.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // A missing list returns null before any change, message or CanExecute refresh.
                if (DoneTaskList == null)
                {
                    return _isActionSuccess = null;
                }

                switch (Action)
                {
                    case CollectionItemActions.Add:
                        try
                        {
                            lock (_SyncObj)
                            {
                                // CompleteTime is stamped only when not already set, so a task
                                // that already has a completion time keeps it.
                                if (TaskItem != null && TaskItem.Header != null && !TaskItem.Header.CompleteTime.HasValue)
                                {
                                    TaskItem.Header.CompleteTime = DateTime.Now;
                                }

                                // The newest finished task goes to index 0, keeping the done list
                                // in newest-first order. An empty list takes a plain Add.
                                if (DoneTaskList.Count > 0)
                                {
                                    DoneTaskList.Insert(0, TaskItem);
                                }
                                else
                                {
                                    DoneTaskList.Add(TaskItem);
                                }
                            }

                            // Raised after the lock is released, so bound views re-read the list
                            // outside _SyncObj.
                            RaisePropertyChanged(nameof(DoneTaskList));

                            _isActionSuccess = true;
                        }
                        catch (Exception ex)
                        {
                            _isActionSuccess = false;
                            // The log gets only the message, while the console gets the full
                            // exception text.
                            Logger.Error(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateDoneTaskList.Add Action",
                                ex.Message
                            ));
                            Console.WriteLine(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateDoneTaskList.Add Action",
                                ex.ToString()
                            ));
                        }

                        // The Done message is sent only after a successful add of a task that has
                        // a Header.
                        if (_isActionSuccess == true
                            && TaskItem != null
                            && TaskItem.Header != null)
                        {
                            // The mode is computed once and reused below to decide whether
                            // ModelKey is filled.
                            ModeType sendMsgMode = TaskItem.Header.GetRunMessageMode(false, true);

                            // A ModelKey is sent only for the Train and TrainAndEval_Train modes.
                            // For any other mode it is an empty string.
                            Messenger.Default.Send(new ProjectMessage
                            {
                                Order = Order.Done,
                                Content = new RunMessageModel
                                {
                                    IsNoise = TaskItem.Header.IsLNDForClassfication,
                                    DataSet = TaskItem.GetEvaluateDatasetType(),
                                    Mode = sendMsgMode,
                                    ProjectTitle = TaskItem.Header.ProjectName,
                                    ModelKey = (sendMsgMode == ModeType.TrainAndEval_Train || sendMsgMode == ModeType.Train) ? TaskItem.Header.EvaluateTargetTrainModelKey : string.Empty
                                }
                            });
                        }
                        break;

                    // Contains is checked first, so removing a task that is not present yields
                    // null rather than the false that Remove would return.
                    case CollectionItemActions.Remove:
                        try
                        {
                            lock (_SyncObj)
                            {
                                if (DoneTaskList.Contains(TaskItem))
                                {
                                    _isActionSuccess = DoneTaskList.Remove(TaskItem);
                                    RaisePropertyChanged(nameof(DoneTaskList));
                                }
                                else
                                {
                                    _isActionSuccess = null;
                                }

                                // Disposal follows IsRemovedDispose, which defaults to true here,
                                // and runs even when the task was not found in the list.
                                if (IsRemovedDispose == true && TaskItem != null)
                                {
                                    try
                                    {
                                        TaskItem.Dispose();
                                    }
                                    catch
                                    {
                                        // A Dispose failure is swallowed. The assignment clears
                                        // only this method's parameter, not the caller's
                                        // reference.
                                        TaskItem = null;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _isActionSuccess = false;
                            Logger.Error(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateDoneTaskList.Remove Action",
                                ex.Message
                            ));
                            Console.WriteLine(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateDoneTaskList.Remove Action",
                                ex.ToString()
                            ));
                        }
                        break;
                }

                // CommandTaskStart is re-queried after every add or remove on the UI thread,
                // whether it succeeded or failed.
                CommandTaskStart.RaiseCanExecuteChanged();
                return _isActionSuccess;
            }
            else
            {
                // Invoke blocks until the nested call finishes, so the closure's write to
                // _isActionSuccess is in place before it is returned.
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        _isActionSuccess = UpdateDoneTaskList(TaskItem, Action, IsRemovedDispose);
                    }
                );

                return _isActionSuccess;
            }
        }

        /// <summary>
        /// Update Processing Task List
        /// </summary>
        public bool? UpdateProcessingTaskList(BaseTaskItemModel TaskItem, CollectionItemActions Action = CollectionItemActions.Add, bool IsRemovedJobDispose = true)
        {
            // Same result convention as UpdateDoneTaskList: true, false on exception, null when
            // the list is missing or the task is absent.
            bool? _isActionSuccess = null;

            // Runs directly on the dispatcher thread, or re-enters through Invoke below.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // A missing list returns null without updating counts or commands.
                if (ProcessingTaskList == null)
                {
                    return _isActionSuccess = null;
                }

                switch (Action)
                {
                    case CollectionItemActions.Add:
                        try
                        {
                            lock (_SyncObj)
                            {
                                // TaskItem and its Header must be non-null here.
                                // UpdateProjectLocker then finds this task in ProcessingTaskList
                                // and sets the project's IsAddedTaskManager flag.
                                ProcessingTaskList.Add(TaskItem);
                                this.UpdateProjectLocker(TaskItem.Header.ProjectKey, true);
                            }

                            RaisePropertyChanged(nameof(ProcessingTaskList));

                            _isActionSuccess = true;

                            // When the processing view has focus and nothing is selected, the new
                            // task becomes the selection.
                            if (_IsProcessingFocused == true && SelectedProcessingTask == null)
                            {
                                SelectedProcessingTask = TaskItem;
                            }
                        }
                        catch (Exception ex)
                        {
                            _isActionSuccess = false;
                            // PropertyChanged is raised on failure too, so bindings refresh even
                            // if the exception came after the list changed.
                            RaisePropertyChanged(nameof(ProcessingTaskList));
                            Logger.Error(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateProcessingTaskList.Add Action",
                                ex.Message
                                ));
                            Console.WriteLine(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateProcessingTaskList.Add Action",
                                ex.ToString()
                            ));
                        }

                        if (_isActionSuccess == true)
                        {
                            // Unlike the Done message, the Processing message always carries
                            // ProjectKey and EvaluateTargetTrainModelKey.
                            Messenger.Default.Send(new ProjectMessage
                            {
                                Order = Order.Processing,
                                Content = new RunMessageModel
                                {
                                    IsNoise = TaskItem.Header.IsLNDForClassfication,
                                    DataSet = TaskItem.GetEvaluateDatasetType(),
                                    Mode = TaskItem.Header.GetRunMessageMode(false, true),
                                    ProjectTitle = TaskItem.Header.ProjectName,
                                    ProjectKey = TaskItem.Header.ProjectKey,
                                    ModelKey = TaskItem.Header.EvaluateTargetTrainModelKey
                                }
                            });
                        }

                        break;

                    case CollectionItemActions.Remove:
                        try
                        {
                            lock (_SyncObj)
                            {
                                // Contains is tested first so that a missing task gives null, not
                                // false.
                                if (ProcessingTaskList.Contains(TaskItem))
                                {
                                    _isActionSuccess = ProcessingTaskList.Remove(TaskItem);
                                    RaisePropertyChanged(nameof(ProcessingTaskList));
                                    // Called after Remove, so the project flag is cleared only if
                                    // the project has no other processing or waiting task.
                                    this.UpdateProjectLocker(TaskItem.Header.ProjectKey, false);
                                }
                                else
                                {
                                    _isActionSuccess = null;
                                }
                            }

                            /* Remove Job Dispose */
                            if (IsRemovedJobDispose == true && TaskItem != null && TaskItem.CurrentJob != null)
                            {
                                try
                                {
                                    TaskItem.CurrentJob.Dispose();
                                }
                                catch
                                {
                                    // When disposing the job throws, the task's job reference is
                                    // dropped instead.
                                    TaskItem.CurrentJob = null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _isActionSuccess = false;
                            Logger.Error(GetConsoleOrLogFormatMessage(
                                           "TaskManager.UpdateProcessingTaskList.Remove Action",
                                           ex.Message
                                       ));
                            Console.WriteLine(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateProcessingTaskList.Remove Action",
                                ex.ToString()
                            ));
                        }
                        break;
                }

                /* 현재 총 프로젝트 수 갱신 */
                UpdateProcessingTaskListCount(_ProcessingTaskList);

                // The shared total is the processing count plus the waiting count, each kept by
                // its own Count method. For example, 1 processing and 3 waiting give 4. The
                // property is assigned only when the value changes.
                int projectCount = _ProcessingTaskListCount + _WaitingTaskListCount;

                if (_ProcessingTotalCount != projectCount)
                {
                    this.ProcessingTotalCount = projectCount;
                }

                // Start and stop-all availability depend on the processing list, so both commands
                // are re-queried.
                CommandTaskStart.RaiseCanExecuteChanged();
                CommandTaskAllStop.RaiseCanExecuteChanged();

                // Returned on the UI thread. A call from another thread gets this value through
                // the Invoke branch.
                return _isActionSuccess;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        _isActionSuccess = UpdateProcessingTaskList(TaskItem, Action, IsRemovedJobDispose);
                    }
                );

                // Holds the result the nested dispatcher call wrote.
                return _isActionSuccess;
            }
        }

        /// <summary>
        /// Update Wating Task List
        /// </summary>
        public bool? UpdateWaitingTaskList(BaseTaskItemModel TaskItem, CollectionItemActions Action = CollectionItemActions.Add, bool IsRemovedDispose = false, bool IsAddToTop = false)
        {
            // Same result convention as the other Update methods. IsRemovedDispose defaults to
            // false here, unlike the done list.
            bool? _isActionSuccess = null;

            // List changes are kept on the dispatcher thread, as in the other Update methods.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // A missing list returns null with no counts or commands refreshed.
                if (WaitingTaskList == null)
                {
                    return _isActionSuccess = null;
                }

                switch (Action)
                {
                    case CollectionItemActions.Add:
                        try
                        {
                            lock (_SyncObj)
                            {
                                // IsAddToTop inserts the task just before the first entry that is
                                // not LND-for-classification and is in the Waiting state. Leading
                                // entries that fail that test stay ahead of it. Example: [A (LND),
                                // B (Waiting), C] becomes [A, new, B, C]. With no such entry, the
                                // task is appended.
                                if (IsAddToTop == true)
                                {
                                    BaseTaskItemModel trainTaskFirst = WaitingTaskList.FirstOrDefault(
                                            (w) => w != null
                                                && w.Header != null
                                                && w.Header.IsLNDForClassfication == false
                                                && w.Header.State == TaskProcessStates.Waiting
                                        );
                                    // No matching waiting entry exists, so adding to the end
                                    // already places the task ahead of every matching entry.
                                    if (trainTaskFirst == null)
                                    {
                                        WaitingTaskList.Add(TaskItem);
                                    }
                                    else
                                    {
                                        if (WaitingTaskList.Contains(trainTaskFirst) == true)
                                        {
                                            // The index of the first matching entry becomes the
                                            // insert position, which shifts that entry and
                                            // everything after it down by one.
                                            int insertIndex = WaitingTaskList.IndexOf(trainTaskFirst);
                                            try
                                            {
                                                // If the insert throws, the task is appended
                                                // instead, so it is still queued.
                                                WaitingTaskList.Insert(insertIndex, TaskItem);
                                            }
                                            catch
                                            {
                                                WaitingTaskList.Add(TaskItem);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without IsAddToTop, the task joins the end of the queue.
                                    WaitingTaskList.Add(TaskItem);
                                }

                                // Called after the insert, so the locker sees the new waiting task
                                // and sets the project flag.
                                this.UpdateProjectLocker(TaskItem.Header.ProjectKey, true);
                            }

                            // Raised after the lock is released, for views bound to the waiting
                            // list.
                            RaisePropertyChanged(nameof(WaitingTaskList));
                            _isActionSuccess = true;
                        }
                        catch (Exception ex)
                        {
                            // Here both the log and the console receive only the exception
                            // message.
                            _isActionSuccess = false;
                            Logger.Error(GetConsoleOrLogFormatMessage(
                                   "TaskManager.UpdateWaitingTaskList.Add Action",
                                   ex.Message
                               ));
                            Console.WriteLine(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateWaitingTaskList.Add Action",
                                ex.Message
                            ));
                        }

                        // Messages are sent only for a successful add. TaskItem.Header must be
                        // non-null here.
                        if (_isActionSuccess == true)
                        {
                            // A TrainAndAfterEvaluate task sends two AddWaitList messages, one per
                            // stage: mode (true, true) for training and (true, false) for
                            // evaluation. Neither carries a ModelKey.
                            if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                            {
                                // Train ->
                                Messenger.Default.Send(new ProjectMessage
                                {
                                    Order = Order.AddWaitList,
                                    Content = new RunMessageModel
                                    {
                                        IsNoise = TaskItem.Header.IsLNDForClassfication,
                                        DataSet = TaskItem.GetEvaluateDatasetType(),
                                        Mode = TaskItem.Header.GetRunMessageMode(true, true),
                                        ProjectTitle = TaskItem.Header.ProjectName
                                    }
                                });
                                // Evaluate ->
                                Messenger.Default.Send(new ProjectMessage
                                {
                                    Order = Order.AddWaitList,
                                    Content = new RunMessageModel
                                    {
                                        IsNoise = TaskItem.Header.IsLNDForClassfication,
                                        DataSet = TaskItem.GetEvaluateDatasetType(),
                                        Mode = TaskItem.Header.GetRunMessageMode(true, false),
                                        ProjectTitle = TaskItem.Header.ProjectName
                                    }
                                });
                            }
                            else
                            {
                                // Any other process type sends one AddWaitList message, with the
                                // mode from (false, true) and the target model key.
                                ModeType sendMsgMode = TaskItem.Header.GetRunMessageMode(false, true);
                                Messenger.Default.Send(new ProjectMessage
                                {
                                    Order = Order.AddWaitList,
                                    Content = new RunMessageModel
                                    {
                                        IsNoise = TaskItem.Header.IsLNDForClassfication,
                                        DataSet = TaskItem.GetEvaluateDatasetType(),
                                        Mode = sendMsgMode,
                                        ProjectTitle = TaskItem.Header.ProjectName,
                                        ModelKey = TaskItem.Header.EvaluateTargetTrainModelKey
                                    }
                                });
                            }
                        }
                        break;

                    case CollectionItemActions.Remove:
                        try
                        {
                            lock (_SyncObj)
                            {
                                // Contains is tested first so that an absent task returns null.
                                if (WaitingTaskList.Contains(TaskItem))
                                {
                                    _isActionSuccess = WaitingTaskList.Remove(TaskItem);
                                    RaisePropertyChanged(nameof(WaitingTaskList));
                                    // Called after removal, so the flag stays set while another
                                    // task of the project is still waiting or processing.
                                    this.UpdateProjectLocker(TaskItem.Header.ProjectKey, false);
                                }
                                else
                                {
                                    _isActionSuccess = null;
                                }

                                // Disposal follows IsRemovedDispose and runs even if the task was
                                // not in the list.
                                if (IsRemovedDispose == true && TaskItem != null)
                                {
                                    try
                                    {
                                        TaskItem.Dispose();
                                    }
                                    catch
                                    {
                                        // A Dispose failure is swallowed, and only the local
                                        // parameter is cleared.
                                        TaskItem = null;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _isActionSuccess = false;
                            Logger.Error(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateWaitingTaskList.Remove Action",
                                ex.Message
                            ));
                            Console.WriteLine(GetConsoleOrLogFormatMessage(
                                "TaskManager.UpdateWaitingTaskList.Remove Action",
                                ex.Message
                            ));
                        }

                        // The DeleteWaitList messages mirror the AddWaitList ones, including the
                        // pair for TrainAndAfterEvaluate, so each stage announced on add is
                        // withdrawn on remove.
                        if (_isActionSuccess == true)
                        {
                            if (TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                            {
                                // Train ->
                                Messenger.Default.Send(new ProjectMessage
                                {
                                    Order = Order.DeleteWaitList,
                                    Content = new RunMessageModel
                                    {
                                        IsNoise = TaskItem.Header.IsLNDForClassfication,
                                        DataSet = TaskItem.GetEvaluateDatasetType(),
                                        Mode = TaskItem.Header.GetRunMessageMode(true, true),
                                        ProjectTitle = TaskItem.Header.ProjectName
                                    }
                                });
                                // Evaluate ->
                                Messenger.Default.Send(new ProjectMessage
                                {
                                    Order = Order.DeleteWaitList,
                                    Content = new RunMessageModel
                                    {
                                        IsNoise = TaskItem.Header.IsLNDForClassfication,
                                        DataSet = TaskItem.GetEvaluateDatasetType(),
                                        Mode = TaskItem.Header.GetRunMessageMode(true, false),
                                        ProjectTitle = TaskItem.Header.ProjectName
                                    }
                                });
                            }
                            else
                            {
                                // The single-stage delete message carries the same mode and model
                                // key as its add message.
                                Messenger.Default.Send(new ProjectMessage
                                {
                                    Order = Order.DeleteWaitList,
                                    Content = new RunMessageModel
                                    {
                                        IsNoise = TaskItem.Header.IsLNDForClassfication,
                                        DataSet = TaskItem.GetEvaluateDatasetType(),
                                        Mode = TaskItem.Header.GetRunMessageMode(false, true),
                                        ProjectTitle = TaskItem.Header.ProjectName,
                                        ModelKey = TaskItem.Header.EvaluateTargetTrainModelKey
                                    }
                                });
                            }
                        }
                        break;
                }

                // Refreshes the waiting count before the shared total is recomputed below.
                UpdateWaitingTaskListCount(_WaitingTaskList);

                // The total is recomputed with the processing count and assigned only when it
                // differs.
                int projectCount = _ProcessingTaskListCount + _WaitingTaskListCount;

                if (_ProcessingTotalCount != projectCount)
                {
                    this.ProcessingTotalCount = projectCount;
                }

                // Start, delete and up/down availability all depend on the waiting list's
                // contents.
                CommandTaskStart.RaiseCanExecuteChanged();
                CommandWaitingDelete.RaiseCanExecuteChanged();
                CommandWaitingUpAndDown.RaiseCanExecuteChanged();

                return _isActionSuccess;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        _isActionSuccess = UpdateWaitingTaskList(TaskItem, Action, IsRemovedDispose, IsAddToTop);
                    }
                );

                return _isActionSuccess;
            }
        }

        /// <summary>
        /// Swap Wating Task List
        /// </summary>
        public bool? SwapWaitingTaskList(BaseTaskItemModel TaskItem, CollectionItemSwapActions Action)
        {
            // Result: true if the task moved, false if it is already at the edge or the move
            // threw, and null if the list is missing or the task is not in it.
            bool? _isActionSuccess = null;

            // Off the UI thread, the call is re-run synchronously through the dispatcher.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // An absent task returns null before any command refresh.
                if (WaitingTaskList == null || WaitingTaskList.Contains(TaskItem).Equals(false))
                {
                    return _isActionSuccess = null;
                }

                // itemIndex is at least 0 here, because Contains succeeded.
                int itemCount = WaitingTaskList.Count;
                int itemIndex = WaitingTaskList.IndexOf(TaskItem);

                switch (Action)
                {
                    case CollectionItemSwapActions.Up:
                        // Moving up needs a predecessor. Example: index 0 returns false, and index
                        // 2 moves to 1.
                        if (itemIndex > 0 && itemCount > itemIndex)
                        {
                            try
                            {
                                lock (_SyncObj)
                                {
                                    // A Move swaps the task with its neighbour above. No
                                    // PropertyChanged, message or count update follows a swap.
                                    WaitingTaskList.Move(itemIndex, itemIndex - 1);
                                }
                                _isActionSuccess = true;
                            }
                            catch (Exception ex)
                            {
                                // Both logs receive only the exception message.
                                _isActionSuccess = false;
                                Logger.Error(GetConsoleOrLogFormatMessage(
                                    "TaskManager.SwapWaitingTaskList.Up Action",
                                    ex.Message
                                ));
                                Console.WriteLine(GetConsoleOrLogFormatMessage(
                                    "TaskManager.SwapWaitingTaskList.Up Action",
                                    ex.Message
                                ));
                            }
                        }
                        else
                        {
                            _isActionSuccess = false;
                        }
                        break;

                    case CollectionItemSwapActions.Down:
                        // Moving down needs a successor. Example: with 4 items, index 3 gives 4 >
                        // 4, which is false, and index 1 moves to 2.
                        if (itemCount > (itemIndex + 1))
                        {
                            try
                            {
                                lock (_SyncObj)
                                {
                                    // The task trades places with the one below it, under the same
                                    // lock used for adds and removes.
                                    WaitingTaskList.Move(itemIndex, itemIndex + 1);
                                }
                                _isActionSuccess = true;
                            }
                            catch (Exception ex)
                            {
                                _isActionSuccess = false;
                                Logger.Error(GetConsoleOrLogFormatMessage(
                                    "TaskManager.SwapWaitingTaskList.Down Action",
                                    ex.Message
                                ));
                                Console.WriteLine(GetConsoleOrLogFormatMessage(
                                     "TaskManager.SwapWaitingTaskList.Down Action",
                                     ex.Message
                                ));
                            }
                        }
                        else
                        {
                            _isActionSuccess = false;
                        }
                        break;
                }

                // Only the delete and up/down commands are re-queried, since the list's membership
                // did not change.
                CommandWaitingDelete.RaiseCanExecuteChanged();
                CommandWaitingUpAndDown.RaiseCanExecuteChanged();

                return _isActionSuccess;
            }
            else
            {
                // Invoke waits for the nested call, whose result is stored in _isActionSuccess.
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        _isActionSuccess = SwapWaitingTaskList(TaskItem, Action);
                    }
                );

                return _isActionSuccess;
            }
        }

        #endregion
    }
}
