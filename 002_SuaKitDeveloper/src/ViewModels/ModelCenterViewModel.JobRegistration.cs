#region Using Directives

// 시스템
using System.Threading.Tasks;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;

// Utility
using OpenCvSharp;
using Newtonsoft.Json;

// WPF
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

// MahApps Metro
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using TalmeVo;

using TalmeVo.Localization;

// MVVM Light
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using CyteVel.Views;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Model.Evaluate;
using System.Windows.Input;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

using CyteVel.ViewModels;
using CyteVel.ViewModels.Base;
using DalmeDor.Utility;

// Services
using PelvoNia;


using CyteVel.Properties;
using System.Collections.Concurrent;
using System.Windows.Threading;

#endregion

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region [+] MyRegion

        /// <summary>대기 리스트에 정해진 작업을 추가하고 작업 상단바를 Start 쪽으로 치환함</summary>
        /// <param name="TargetModel">대상 모델</param>
        /// <param name="FailMessage">메세지 출력</param>
        /// <returns>에러가 나올시 False 정상 실행후 True를 반환</returns>
        public bool AddEvaluateWaiting(TrainDataModel TargetModel, out string FailMessage)
        {
            // FailMessage starts empty, so a successful call hands back an empty string. Each
            // failure path below sets it, logs it as a warning and writes the same text to the
            // console before returning false.
            FailMessage = string.Empty;
            // The header fields below are all copied from ProjectInfo, so a missing project unit
            // or project info stops the method before anything is built.
            if (TrainWizardProjectUnit == null || TrainWizardProjectUnit.ProjectInfo == null)
            {
                FailMessage = "Exception to empty project.";
                Logger.Warn(GetConsoleOrLogFormatMessage("AddEvaluateWaiting", FailMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("AddEvaluateWaiting", FailMessage));
                return false;
            }
            // A null model is rejected here because its name and key are read when the header is
            // filled in.
            if (TargetModel == null)
            {
                FailMessage = "대상 모델이 없습니다.";
                Logger.Warn(GetConsoleOrLogFormatMessage("AddEvaluateWaiting", FailMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("AddEvaluateWaiting", FailMessage));
                return false;
            }

            // The header describes a freshly queued evaluation: state Waiting, progress 0 of a
            // maximum of 100, process type Evaluate and no follow-up processing after the
            // evaluation.
            var TaskModel = new TaskItemHeaderModel();
            EvaluateFilterModel Setting = null;

            TaskModel.ProjectType = TrainWizardProjectUnit.ProjectInfo.ProjectType;
            TaskModel.InputType = TrainWizardProjectUnit.ProjectInfo.InputType;
            TaskModel.State = TaskProcessStates.Waiting;
            TaskModel.ProjectKey = TrainWizardProjectUnit.ProjectInfo.PrimaryKey;
            TaskModel.ProjectName = TrainWizardProjectUnit.ProjectInfo.ProjectName;
            TaskModel.ProjectDirPath = TrainWizardProjectUnit.ProjectInfo.ProjectPath;
            // The model directory is not stored on the model; the project unit resolves it from
            // the model name.
            TaskModel.ModelDirPath = TrainWizardProjectUnit.GetTrainModelFullPath(TargetModel.ModelName);
            TaskModel.EvaluateTargetTrainModelKey = TargetModel?.Guid;
            TaskModel.ImageGroupCount = TrainWizardProjectUnit.ProjectInfo.ImageCountByGroup;
            TaskModel.ProcessMaxValue = 100;
            TaskModel.ProcessValue = 0;
            TaskModel.ProcessType = TaskProcessingTypes.Evaluate;
            TaskModel.CurrentAfterProcessingType = TaskAfterEvaluateProcessingTypes.None;

            // The project's evaluate filter is cloned, and the queued task is given the clone
            // rather than the project's instance. The current EvaluateSet is written into that
            // clone.
            if (TrainWizardProjectUnit.EvaluateFilter != null)
            {
                Setting = TrainWizardProjectUnit.EvaluateFilter.Clone() as EvaluateFilterModel;
                // Clone's result is cast with as, so a clone that is not an EvaluateFilterModel
                // becomes null and the request fails here.
                if (Setting != null)
                {
                    Setting.EvaluateSet = EvaluateSet;
                }
                else
                {
                    FailMessage = "Exception to evaluate filter setting.";
                    Logger.Warn(GetConsoleOrLogFormatMessage("AddEvaluateWaiting - EvaluateFilter", FailMessage));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("AddEvaluateWaiting - EvaluateFilter", FailMessage));
                    return false;
                }
            }
            else
            {
                // A project with no evaluate filter at all also fails, and nothing is added to the
                // queue.
                FailMessage = "Exception to empty augmentation setting.";
                Logger.Warn(GetConsoleOrLogFormatMessage("AddEvaluateWaiting - Augmentation", FailMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("AddEvaluateWaiting - Augmentation", FailMessage));
                return false;
            }

            // TaskEval is declared outside the try so the catch block can still see it.
            TaskItemEvalModel TaskEval = null;
            try
            {
                // The class list is a deferred query. Each class is cloned only when ToList runs
                // during the TaskEval initialiser, which is still inside the try, so an exception
                // from it reaches the catch.
                var FewClassInfo = from c in TrainWizardProjectUnit.ClassInfo.ClassList select c.Clone() as ClassModel;

                // Builds one snapshot per project image: the key, a cloned selected class, cloned
                // labels and masks (null entries stay null), the set, the size, the ROI and the
                // file paths. An unset ROI becomes the whole image; for 640x480 that is (0, 0,
                // 640, 480). A set ROI is truncated to int and keeps its AlreadySet flag.
                // Single-input projects take only the first file path, and other input types take
                // every file path in order.
                var FewImageInfo = (from img in TrainWizardProjectUnit.ImageList
                                    select new TaskItemEvalModel.EvaluateImageInfo()
                                    {
                                        ImageUniqueKey = img.UniqueKey,
                                        SelectedClass = img.SelectedClass?.Clone() as ClassModel,
                                        UserLabels = img.UserLabels.Select(l => l?.Clone() as LabelModel).ToList(),
                                        Masks = img.Masks.Select(m => m?.Clone() as LabelModel).ToList(),
                                        Set = img.Set,
                                        Width = img.ImageWidth,
                                        Height = img.ImageHeight,
                                        ROI = ((Func<AreaModel>)(() => { if (!img.ROI.AlreadySet) return new AreaModel(0, 0, img.ImageWidth, img.ImageHeight); else { AreaModel tmp = new AreaModel((int)img.ROI.Data.X, (int)img.ROI.Data.Y, (int)img.ROI.Data.Width, (int)img.ROI.Data.Height); tmp.AlreadySet = img.ROI.AlreadySet; return tmp; } }))(),
                                        Paths = TrainWizardProjectUnit.ProjectInfo.InputType.Equals(ImageInputType.Single) ? new List<string>() { img.ImageFiles[0].FilePath } : (from g in img.ImageFiles select g.FilePath).ToList()
                                    }).Where(sm =>
                                    {
                                        // Images are kept by EvaluateSet. ALL keeps Train,
                                        // Validation and Test. Train keeps only Train, Test keeps
                                        // only Test, and TrainWithValidation keeps Train and
                                        // Validation. With TrainWithValidation, images in Train,
                                        // Validation and Test leave only the first two.
                                        switch (EvaluateSet)
                                        {
                                            case EvaluateSetTypes.ALL:
                                                if (sm.Set == ImageSet.Train || sm.Set == ImageSet.Validation || sm.Set == ImageSet.Test) return true;
                                                break;
                                            case EvaluateSetTypes.Train: // the set the job and CheckAddEvaluateWaiting take
                                                if (sm.Set == ImageSet.Train) return true;
                                                break;
                                            case EvaluateSetTypes.Test:
                                                if (sm.Set == ImageSet.Test) return true;
                                                break;
                                            case EvaluateSetTypes.TrainWithValidation:
                                                if (sm.Set == ImageSet.Train || sm.Set == ImageSet.Validation) return true;
                                                break;
                                        }
                                        // Any other EvaluateSet value, or any image whose set is
                                        // not matched above, falls through to here and is
                                        // excluded.
                                        return false;
                                    }).ToList();

                // Anomaly Detection, Visage Verification, Semi-Supervised Learning
                bool IsVisualDebugger = false;
                // The visual debugger flag is taken from the model only for single-input
                // classification projects. Every other project type and input type combination
                // leaves it false.
                if ((TrainWizardProjectUnit.ProjectInfo.ProjectType == ProjectType.Classification)
                    && (TrainWizardProjectUnit.ProjectInfo.InputType == ImageInputType.Single))
                {
                    IsVisualDebugger = TargetModel.IsEvaluateVisualDebuggerProcess;
                }

                // The evaluation task holds the header, the cloned classes, the filtered image
                // snapshots and the cloned filter. Its model list holds exactly one entry, the
                // target model reference itself.
                TaskEval = new TaskItemEvalModel()
                {
                    Header = TaskModel,
                    ClassList = FewClassInfo.ToList(),
                    ImageInfoList = FewImageInfo,
                    EvaluateFilterSetting = Setting,
                    IsVisualDebugger = IsVisualDebugger,
                    TrainModels = new List<TrainDataModel>() { TargetModel }
                };
            }
            catch (Exception exc)
            {
                // Any exception while building the snapshots ends the request. ToString keeps the
                // exception type and stack trace in the returned message.
                FailMessage = exc.ToString();
                Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - Train", FailMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - Train", FailMessage));

                // 생성에 실패 하였음. 메모리를 해제 한다.
                TaskEval?.Dispose();
                TaskEval = null;

                return false;
            }

            // The task is queued only after its snapshot was built in full, and the count is
            // refreshed afterwards so the Start button state accounts for the new item.
            UpdateWaitingTaskList(TaskEval, CollectionItemActions.Add, false, false);

            // 목록 개수 업데이트
            UpdateWaitingTaskListCount(WaitingTaskList);
            // 작업 컨트롤을 활성화 상태로 변경
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Invoke runs this on the UI dispatcher and blocks until it finishes. The flag is
                // written only while it is still false, so a true value is never assigned again.
                if (TrainWizardProjectUnit.IsAddedTaskManager.Equals(false))
                {
                    TrainWizardProjectUnit.IsAddedTaskManager = true;
                }
            });

            // True means the evaluation task was queued; it has not been started or registered
            // with the job manager yet.
            return true;
        }
        #endregion

        #region [+] 네이티브 작업

        #region [+] GetAvailableGPU() : 사용 가능한 GPU 목록 얻기

        /// <summary>
        /// 사용 가능한 GPU 목록 얻기
        /// 반환값은 GPU 사용 여부, GPU 장치 ID
        /// ex, left = {false, true, false}, right = {0, 1, 2}
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Tuple<bool, ulong>> GetAvailableGPU()
        {
            // The native descriptor array is created empty and filled by GetFreeDevice. As an
            // iterator, none of this runs until the caller starts enumerating.
            var _arrDevice = new TalmeVo.DeviceDescriptorArray();
            /// - GPU 목록 얻기
            var result = TalmeVo.JobManager.GetFreeDevice(_arrDevice);
            // When the device query fails, the array is disposed and the sequence ends with no
            // items, so the caller sees an empty list rather than an error.
            if (result != TalmeVo.Status.SUCCESS)
            {
                Console.WriteLine(GetConsoleOrLogFormatMessage("GetAvailableGPU", "GPU 목록 얻어오기 실패"));
                if (_arrDevice != null)
                {
                    try { _arrDevice.Dispose(); } catch { }
                }
                yield break;
            }

            // Devices are visited by index from 0 to count minus 1. Each descriptor is disposed
            // right after its kind is checked, and only the index is passed on.
            var _arrCnt = _arrDevice.GetLength();
            if (_arrCnt != 0)
            {
                ulong i = 0;
                for (; i < _arrCnt; i++)
                {
                    var _device = _arrDevice.GetValue(i);
                    if (_device != null)
                    {
                        /// - GPU인 경우 GPU를 선점
                        if (_device.GetDeviceKind() == TalmeVo.DeviceKind.DeviceKind_GPU)
                        {
                            // A GPU yields (true, index), and continue skips the false entry
                            // below, so every index is produced exactly once. Devices CPU, GPU,
                            // GPU give (false,0), (true,1), (true,2).
                            try { _device.Dispose(); } catch { } finally { _device = null; }
                            yield return new Tuple<bool, ulong>(true, i); // true  : 사용중
                            continue;
                        }

                        // Non-GPU devices are released here and then reported as false below.
                        try { _device.Dispose(); } catch { } finally { _device = null; }
                    }

                    // Reached for non-GPU devices and for indices whose descriptor came back null;
                    // both are reported as not usable.
                    yield return new Tuple<bool, ulong>(false, i);  // false : 미사용
                }
            }

            // The array is released here, which is reached once enumeration has moved past the
            // last index.
            if (_arrDevice != null)
            {
                try { _arrDevice.Dispose(); } catch { }
            }
        }

        /// <summary>
        /// Recomputes the waiting count from the given list (null counts as 0) and sets the Start
        /// button marker from it. The count is returned for convenience.
        /// </summary>
        private int UpdateWaitingTaskListCount(IList<BaseTaskItemModel> TaskItm)
        {
            try
            {
                _WaitingTaskListCount = TaskItm != null ? TaskItm.Count : 0;

                // "Start" is shown only when no start is in progress, something is waiting and
                // nothing is processing. For example, 3 waiting and 0 processing shows it, while 3
                // waiting and 1 processing clears it.
                if (!IsTaskStarting && _WaitingTaskListCount > 0 && _ProcessingTaskListCount == 0)
                {
                    StartButtonBackground = "Start";
                }
                else
                {
                    StartButtonBackground = "";
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and not rethrown; the returned value is whatever the count
                // field holds at that moment.
                Logger.Error(GetConsoleOrLogFormatMessage("UpdateWaitingTaskListCount", exc.Message));
            }

            return _WaitingTaskListCount;
        }

        private int UpdateProcessingTaskListCount(IList<BaseTaskItemModel> TaskItm)
        {
            try
            {
                // The processing count is written under CountSync, the same lock object guarding
                // this counter elsewhere in the class.
                lock (CountSync)
                {
                    _ProcessingTaskListCount = TaskItm != null ? TaskItm.Count : 0;
                }
            }
            catch (Exception exc)
            {
                Logger.Error(GetConsoleOrLogFormatMessage("UpdateProcessingTaskListCount", exc.Message));
            }

            return _ProcessingTaskListCount;
        }

        /// <summary>
        /// Receives the outcome of a job manager registration. A registered item starts the work
        /// that matches its process type. An unregistered item is released and moved from the
        /// processing list to the done list.
        /// </summary>
        private void _ProcessingGeneralTaskItem(bool IsRegisteredJob, BaseTaskItemModel WaitingTaskItem, ulong GpuIndex = 0)
        {
            if (IsRegisteredJob)
            {
                // The log line records the native job ID and the GPU index the job was registered
                // with.
                Logger.Info(string.Format("{0}------------------------- Job ID = '{1}', GPU Device Index = '{2}' Registered! -------------------------", Environment.NewLine, WaitingTaskItem.CurrentJob.GetJobID(), GpuIndex));

                Task statusReport = null;

                // The item is cast to the concrete task type for its process type. An as cast
                // gives null when the item is not of that type.
                switch (WaitingTaskItem.Header.ProcessType)
                {
                    case TaskProcessingTypes.Train:
                        var TaskTrain = WaitingTaskItem as TaskItemTrainModel;

                        TrainedInfoModel trainedInfo = null;

                        try
                        {
                            // Trained-info creation failures are logged and swallowed, so training
                            // still starts when the report data cannot be built.
                            trainedInfo = Views.OldViews.Report.ReportOverview.SetTrainedInfo(TaskTrain.Header.ProjectType, TaskTrain.ClassesSetting, TaskTrain.ImageListReference);
                        }
                        catch (Exception exo)
                        {
                            Console.WriteLine(exo.ToString());
                            Logger.Error(exo.ToString());
                        }

                        // TaskItem is assigned before ProcessTrainTaskItem runs. The project unit
                        // passed in is the first one whose PrimaryKey equals the header's
                        // ProjectKey, or null when none matches.
                        TaskItem = TaskTrain;
                        statusReport = ProcessTrainTaskItem(ProjectUnits.FirstOrDefault(p => p.ProjectInfo != null && p.ProjectInfo.PrimaryKey.Equals(TaskTrain.Header.ProjectKey)));
                        break;

                    case TaskProcessingTypes.Evaluate:
                        // Plain evaluation and train-then-evaluate items both go through
                        // _EvaluateTaskProcessing as TaskItemEvalModel.
                        _EvaluateTaskProcessing(WaitingTaskItem as TaskItemEvalModel, statusReport);
	                    break;

                    case TaskProcessingTypes.TrainAndAfterEvaluate:
                        _EvaluateTaskProcessing(WaitingTaskItem as TaskItemEvalModel, statusReport);
                        break;

                    case TaskProcessingTypes.LabelNoiseDetection:
                        var TaskLabelNoise = WaitingTaskItem as TaskItemTrainModel;
                        // Label noise detection runs the training-model item through
                        // ManageModelLearnTaskAsync.
                        statusReport = ManageModelLearnTaskAsync(TaskLabelNoise);
                        break;
                }
            }
            else
            {
                // Unregistered path: the item never reached the job manager, so it is logged,
                // released and closed out.
                Console.WriteLine(string.Format("{0}-------------------------", Environment.NewLine));
                Console.WriteLine(string.Format("Job ID = '{0}', GPU Device Index = '{1}' Unregistered!", WaitingTaskItem.CurrentJob.GetJobID(), GpuIndex));
                Console.WriteLine("-------------------------");

                Logger.Info(string.Format("{0}-------------------------", Environment.NewLine) + 
                    string.Format("Job ID = '{0}', GPU Device Index = '{1}' Unregistered!", WaitingTaskItem.CurrentJob.GetJobID(), GpuIndex) +
                    "-------------------------");

                // 자원 해제
                if (WaitingTaskItem != null && WaitingTaskItem.CurrentJob != null)
                {
                    // The native job is disposed and the reference cleared, so later null checks
                    // on CurrentJob see no job.
                    WaitingTaskItem.CurrentJob.Dispose();
                    WaitingTaskItem.CurrentJob = null;
                }

                // Stopping and Done are kept as they are. Any other state becomes Stopping while a
                // stop-all is in progress, and Fail otherwise. A Running item with _IsAllStop
                // false ends as Fail.
                if (WaitingTaskItem.Header.State != TaskProcessStates.Stopping && WaitingTaskItem.Header.State != TaskProcessStates.Done)
                {
                    WaitingTaskItem.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;

                    // 프로세스 실행중 예기치 않은 상황으로 인해 등록 실패하여 돌아 왔음.
                    if (WaitingTaskItem.Header.State == TaskProcessStates.Fail && WaitingTaskItem.ErrorMessage == "")
                    {
                        // A default message is filled in only when ErrorMessage is exactly the
                        // empty string, so an existing message is kept.
                        WaitingTaskItem.ErrorMessage = "Unknown error!";
                    }
                }

                // 진행 중에서 제거
                UpdateProcessingTaskList(WaitingTaskItem, CollectionItemActions.Remove, true);
                // 완료 목록에 추가
                UpdateDoneTaskList(WaitingTaskItem, CollectionItemActions.Add, true);
            }
        }

        // evaluate
        private void _ProcessingAfterEvalTaskItem(bool IsRegisteredEvalJob, TaskItemTrainModel TaskTrain, TaskItemEvalModel TaskEval)
        {
            // Handles registration of the evaluation job that follows a training task; on success
            // the evaluation starts at once.
            if (IsRegisteredEvalJob)
            {
                Console.WriteLine(string.Format("{0}-------------------------", Environment.NewLine));
                Console.WriteLine(string.Format("Job ID = '{0}' Registered!", TaskEval.CurrentJob.GetJobID()));
                Console.WriteLine("-------------------------");

                Logger.Info(string.Format("{0}-------------------------", Environment.NewLine) +
                    string.Format("Job ID = '{0}' Registered!", TaskEval.CurrentJob.GetJobID()) +
                    "-------------------------");

                Task statusReport = null;

                // The statusReport passed here is the null local declared just above.
                _EvaluateTaskProcessing(TaskEval, statusReport);
            }
            else
            {
                // Unregistered path: the evaluation job could not be registered, so both the
                // training task and its evaluation task are closed out together.
                Console.WriteLine(string.Format("{0}-------------------------", Environment.NewLine));
                Console.WriteLine(string.Format("Job ID = '{0}' Unregistered!", TaskEval.CurrentJob.GetJobID()));
                Console.WriteLine("-------------------------");

                Logger.Info(string.Format("{0}-------------------------", Environment.NewLine) +
                    string.Format("Job ID = '{0}' Unregistered!", TaskEval.CurrentJob.GetJobID()) +
                    "-------------------------");

                // 자원 해제
                if (TaskEval != null && TaskEval.CurrentJob != null)
                {
                    // Only the evaluation job is released here; the training task's job is left as
                    // it is.
                    TaskEval.CurrentJob.Dispose();
                    TaskEval.CurrentJob = null;
                }

                // 트레인 및 평가 중단 상태로 변경
                if (TaskTrain.Header.State != TaskProcessStates.Stopping && TaskTrain.Header.State != TaskProcessStates.Done)
                {
                    // The training task gets the same state rule as a single task: Stopping or
                    // Done stay, and otherwise Stopping during a stop-all, else Fail.
                    TaskTrain.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;

                    // 프로세스 실행중 예기치 않은 상황으로 인해 등록 실패하여 돌아 왔음.
                    if (TaskTrain.Header.State == TaskProcessStates.Fail && TaskTrain.ErrorMessage == "")
                    {
                        TaskTrain.ErrorMessage = "Unknown error!";
                    }
                }

                // The evaluation task follows the same rule independently, so the two can end in
                // different states, for example a Done training with a Fail evaluation.
                if (TaskEval.Header.State != TaskProcessStates.Stopping && TaskEval.Header.State != TaskProcessStates.Done)
                {
                    TaskEval.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;

                    // 프로세스 실행중 예기치 않은 상황으로 인해 등록 실패하여 돌아 왔음.
                    if (TaskEval.Header.State == TaskProcessStates.Fail && TaskEval.ErrorMessage == "")
                    {
                        TaskEval.ErrorMessage = "Unknown error!";
                    }
                }

                // 진행 중에서 제거
                UpdateProcessingTaskList(TaskTrain, CollectionItemActions.Remove, true);
                // 완료 목록에 추가
                UpdateDoneTaskList(TaskTrain, CollectionItemActions.Add, true);

                // 진행 중에서 제거
                UpdateProcessingTaskList(TaskEval, CollectionItemActions.Remove, true);
                // 완료 목록에 추가
                UpdateDoneTaskList(TaskEval, CollectionItemActions.Add, true);
            }
        }

        // train and evaluate
        private void _ProcessingAfterEvalTrainTaskItem(bool IsRegisteredTrainJob, BaseTaskItemModel WaitingTaskItem, TaskItemTrainModel TaskTrain, TaskItemEvalModel TaskEval)
        {
            // Handles registration of the training half of a train-then-evaluate pair; on success
            // the training starts and the evaluation is left to follow.
            if (IsRegisteredTrainJob)
            {
                Console.WriteLine(string.Format("{0}-------------------------", Environment.NewLine));
                Console.WriteLine(string.Format("Job ID = '{0}' Registered!", TaskTrain.CurrentJob.GetJobID()));
                Console.WriteLine("-------------------------");

                Logger.Info(string.Format("{0}-------------------------", Environment.NewLine) +
                    string.Format("Job ID = '{0}' Registered!{1}-------------------------", TaskTrain.CurrentJob.GetJobID(), Environment.NewLine));

                Task statusReport = null;

                TrainedInfoModel trainedInfo = null;

                try
                {
                    // As in the single-train path, a failure to build trained info is logged only,
                    // and training continues.
                    trainedInfo = Views.OldViews.Report.ReportOverview.SetTrainedInfo(TaskTrain.Header.ProjectType, TaskTrain.ClassesSetting, TaskTrain.ImageListReference);
                }
                catch (Exception exo)
                {
                    Console.WriteLine(exo.ToString());
                    Logger.Error(exo.ToString());
                }

                // The paired evaluation is marked Waiting before training begins, so it reads as
                // pending while the training job runs.
                TaskEval.Header.State = TaskProcessStates.Waiting;
                TaskItem = TaskTrain;
                // Training starts on the project unit whose PrimaryKey matches the training
                // header, or on null when no unit matches.
                statusReport = ProcessTrainTaskItem(ProjectUnits.FirstOrDefault(p => p.ProjectInfo != null && p.ProjectInfo.PrimaryKey.Equals(TaskTrain.Header.ProjectKey)));
            }
            else
            {
                Console.WriteLine(string.Format("{0}-------------------------", Environment.NewLine));
                Console.WriteLine(string.Format("Job ID = '{0}' UnRegistered!", TaskTrain.CurrentJob.GetJobID()));
                Console.WriteLine("-------------------------");

                Logger.Info(string.Format("{0}-------------------------", Environment.NewLine) +
                    string.Format("Job ID = '{0}' UnRegistered!{1}-------------------------", TaskTrain.CurrentJob.GetJobID(), Environment.NewLine));

                // 자원 해제
                if (TaskTrain != null && TaskTrain.CurrentJob != null)
                {
                    // Only the training job is released; the evaluation task has no job disposed
                    // here.
                    TaskTrain.CurrentJob.Dispose();
                    TaskTrain.CurrentJob = null;
                }

                // 트레인 및 평가 중단 상태로 변경
                if (TaskTrain.Header.State != TaskProcessStates.Stopping && TaskTrain.Header.State != TaskProcessStates.Done)
                {
                    // Both tasks of the pair are finalised with the same Stopping, Done or Fail
                    // rule, and then each is moved from processing to done.
                    TaskTrain.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;
                    
                    // 프로세스 실행중 예기치 않은 상황으로 인해 등록 실패하여 돌아 왔음.
                    if (TaskTrain.Header.State == TaskProcessStates.Fail && TaskTrain.ErrorMessage == "")
                    {
                        TaskTrain.ErrorMessage = "Unknown error!";
                    }
                }

                // The evaluation task's state is settled separately from the training task's,
                // using the same rule.
                if (TaskEval.Header.State != TaskProcessStates.Stopping && TaskEval.Header.State != TaskProcessStates.Done)
                {
                    TaskEval.Header.State = _IsAllStop ? TaskProcessStates.Stopping : TaskProcessStates.Fail;

                    // 프로세스 실행중 예기치 않은 상황으로 인해 등록 실패하여 돌아 왔음.
                    if (TaskEval.Header.State == TaskProcessStates.Fail && TaskEval.ErrorMessage == "")
                    {
                        TaskEval.ErrorMessage = "Unknown error!";
                    }
                }

                // 진행 중에서 제거
                UpdateProcessingTaskList(TaskTrain, CollectionItemActions.Remove, true);
                // 완료 목록에 추가
                UpdateDoneTaskList(TaskTrain, CollectionItemActions.Add, true);

                // 진행 중에서 제거
                UpdateProcessingTaskList(TaskEval, CollectionItemActions.Remove, true);
                // 완료 목록에 추가
                UpdateDoneTaskList(TaskEval, CollectionItemActions.Add, true);
            }
        }

        #endregion

        #region [+] _GetIsJobManagerTaskRegistered() : Job Manager에 Job 등록 상태 얻어 오기

        /// <summary>
        /// Job Manager에 Job 등록 상태 얻어 오기
        /// </summary>
        /// <param name="TaskItem">Job</param>
        /// <returns></returns>
        private bool _GetIsJobManagerTaskRegistered(BaseTaskItemModel TaskItem)
        {
            // A null item or a missing native job returns false without calling the job manager.
            if (TaskItem == null)
            {
                Console.WriteLine(GetConsoleOrLogFormatMessage("GetIsJobManagerTaskRegistered", "Task item is null reference."));
                return false;
            }
            if (TaskItem.CurrentJob == null)
            {
                Console.WriteLine(GetConsoleOrLogFormatMessage("GetIsJobManagerTaskRegistered", "Current job is null reference."));
                return false;
            }

            var _ReqJob = TaskItem.CurrentJob;
            // Calling this registers the job with the job manager; it is an actual registration
            // attempt, not a read of some stored state. Only a SUCCESS status counts as
            // registered, and the status is written to the console either way.
            var Retr = TalmeVo.JobManager.RegisterJob(_ReqJob);

            Console.WriteLine(GetConsoleOrLogFormatMessage("GetIsJobManagerTaskRegistered", string.Format("RegisterJob state is {0}.", Retr.ToString())));

            return Retr == TalmeVo.Status.SUCCESS;
        }

        #endregion

        #endregion
    }
}
