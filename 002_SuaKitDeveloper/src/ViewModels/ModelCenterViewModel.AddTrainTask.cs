/*
 * Builds a queued training task from the project held by the train wizard and adds it to the
 * waiting task list. AddTrainWaiting checks the wizard's project and takes its augmentation,
 * training parameters and classes through Clone. It then creates a CLI job through _CreateTrainJob
 * and wraps everything in either a plain train task item or a train-and-evaluate task item that
 * carries a filtered list of evaluation images. Each check or creation failure sets FailMessage,
 * logs a warning and returns false before anything is queued. After queuing, the waiting count is
 * refreshed and the wizard project is flagged on the UI thread as added to the task manager.
 */
#region Using Directives

using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Model.Core;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Evaluate = DalmeDor.Model.Evaluate;
using Model = DalmeDor.Model;
using Train = DalmeDor.Model.Train;

#endregion

namespace CyteVel.ViewModels
{
    // 모델 센터 뷰 모델
    public partial class ModelCenterViewModel : BaseViewModel
    {
        // 학습 대기 목록에 넣기
        public bool AddTrainWaiting(out string FailMessage, bool IsOneClassLearningAllPatchCapaManual = false, int OneClassLearningPatchSizeIndexManual = 0
                                    , ModelCapacityTypes OneClassLearningModelCapacityManual = ModelCapacityTypes.Normal)
        {
            // FailMessage stays empty on the success path, and each early return below sets it
            // first, so callers can show it whenever the result is false.
            FailMessage = string.Empty;
            bool IsSuccess = false;


            // Everything below reads ProjectInfo, so a missing unit or a missing info stops here
            // before any task object is made.
            if (TrainWizardProjectUnit == null || TrainWizardProjectUnit.ProjectInfo == null)
            {
                FailMessage = "Exception to empty project.";
                Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting", FailMessage));
                return false;
            }


            // The header is filled from ProjectInfo step by step below and is attached to
            // whichever task item is finally built.
            TaskItemHeaderModel taskHeader = new TaskItemHeaderModel();

            AugDataModel NewAugData = null;
            Train.BaseTrainParamModel NewTrainParamData = null;

            // ToList makes a new list holding the same image references, so later adds or removals
            // on the wizard's ImageList do not change the list handed to the task.
            List<ImageModel> RefImgList = TrainWizardProjectUnit.ImageList.ToList();
            List<ClassModel> NewClassList = null;

            Evaluate.AfterEvaluateFilterModel CtrlImageFilter = null;
            BaseTaskItemModel TaskJob = null;


            taskHeader.ProjectType = TrainWizardProjectUnit.ProjectInfo.ProjectType;
            taskHeader.InputType = TrainWizardProjectUnit.ProjectInfo.InputType;

            taskHeader.State = TaskProcessStates.Waiting;
            taskHeader.ProjectKey = TrainWizardProjectUnit.ProjectInfo.PrimaryKey;
            taskHeader.ProjectName = TrainWizardProjectUnit.ProjectInfo.ProjectName;
            taskHeader.ProjectDirPath = TrainWizardProjectUnit.ProjectInfo.ProjectPath;
            taskHeader.ModelDirPath = TrainWizardProjectUnit.GetTrainModelDirPath();

            taskHeader.ImageGroupCount = TrainWizardProjectUnit.ProjectInfo.ImageCountByGroup;     // 각 분류 그룹의 이미지 개수

            // Progress starts at 0 on a scale whose maximum is 100.
            taskHeader.ProcessMaxValue = 100;
            taskHeader.ProcessValue = 0;

            System.Console.WriteLine("-----------------------------------------------------");
            System.Console.WriteLine($"Project Group Count : {taskHeader.ImageGroupCount}");
            System.Console.WriteLine("-----------------------------------------------------");



            // 학습과 동적 평가 쌍인지 여부
            if (TrainWizardProjectUnit.AfterEvaluateFilter?.IsAfterEvaluate.Equals(true) ?? false)
            {
                taskHeader.ProcessType = TaskProcessingTypes.TrainAndAfterEvaluate;       // 학습 & 학습 후 평가

                // Inside this branch IsAfterEvaluate is already true, so the conditional yields
                // TrainAndInstantEvaluate.
                taskHeader.CurrentAfterProcessingType = (TrainWizardProjectUnit.AfterEvaluateFilter.IsAfterEvaluate) ? TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate : TaskAfterEvaluateProcessingTypes.None;
            }
            else
            {
                taskHeader.ProcessType = TaskProcessingTypes.Train;
            }



            #region Clone Train Data : Augmentation & Param


            // The pattern match fails on null or on an object of another type, and both abort with
            // the empty-setting message. A Clone that returns null aborts with a different
            // message.
            if (TrainWizardProjectUnit.WizardAugDataModel is AugDataModel myAugData)
            {
                object cloneSetting = myAugData.Clone();
                if (cloneSetting != null)
                {
                    // The task item is given the object returned by Clone rather than the wizard's
                    // own setting.
                    NewAugData = cloneSetting as AugDataModel;
                }
                else
                {
                    FailMessage = "Exception to augmentation setting.";
                    Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - Augmentation", FailMessage));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - Augmentation", FailMessage));
                    return false;
                }
            }
            else
            {
                FailMessage = "Exception to empty augmentation setting.";
                Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - Augmentation", FailMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - Augmentation", FailMessage));
                return false;
            }

            if (TrainWizardProjectUnit.WizardParamDataModel is Train.BaseTrainParamModel myParamData)
            {
                object cloneSetting = myParamData.Clone();
                if (cloneSetting != null)
                {
                    NewTrainParamData = cloneSetting as Train.BaseTrainParamModel;

                    // 단일 이상 1회에 한해 수동입력임으로 
                    if (NewTrainParamData is Train.SegmentationOclParamModel && IsOneClassLearningAllPatchCapaManual)
                    {
                        Train.SegmentationOclParamModel segOcl = (Train.SegmentationOclParamModel)NewTrainParamData;

                        segOcl.PatchSizeIndex = OneClassLearningPatchSizeIndexManual;
                        segOcl.ModelCapacity = OneClassLearningModelCapacityManual;
                    }
                }
                else
                {
                    FailMessage = "Exception to parameter setting.";
                    Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - Parameter", FailMessage));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - Parameter", FailMessage));
                    return false;
                }
            }
            else
            {
                FailMessage = "Exception to empty parameter setting.";
                Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - Parameter", FailMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - Parameter", FailMessage));
                return false;
            }
            #endregion



            #region Clone Class Data - only train

            // Class data is accepted only when the list exists, has at least one entry and
            // contains no null entry. An empty list, or a list with a single null entry, fails
            // with the class-info message.
            if (TrainWizardProjectUnit.ClassInfo != null
                && TrainWizardProjectUnit.ClassInfo.ClassList != null
                && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0
                && TrainWizardProjectUnit.ClassInfo.ClassList.Count(c => c == null).Equals(0))
            {
                NewClassList = new List<ClassModel>();
                // The new list is filled from TrainClassWeights.Classes, and not from the
                // ClassInfo.ClassList checked above. Each entry is cloned and cast to ClassModel.
                foreach (var OriginClass in TrainClassWeights.Classes)
                {
                    NewClassList.Add(OriginClass.Clone() as ClassModel);
                }

            }
            else
            {
                FailMessage = "Error class info.";
                Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - Class List", FailMessage));
                Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - Class List", FailMessage));
                return false;
            }
            #endregion




            #region Create Task Item

            TaskJob = null;

            // 일반 학습 유형 태스크
            if (taskHeader.ProcessType.Equals(TaskProcessingTypes.Train))
            {
                // The job is declared outside the try so that the catch can dispose a job created
                // before the failure.
                TalmeVo.Job CoreCLIJob = null;

                try
                {
                    // These out values are filled by _CreateTrainJob and then copied into the
                    // header and, for single-input classification, into the parameters.
                    NetworkSizeModes tNeworkSizeMode;
                    string tNetworkSizeString;
                    ModelCapacityTypes TrainModelCapacity;

                    // Create Local CLI Job
                    CoreCLIJob = _CreateTrainJob(TrainWizardProjectUnit, out string s_OutDir, out string s_OutDirFull,out tNeworkSizeMode
                                                ,out tNetworkSizeString,out TrainModelCapacity, NewTrainParamData);

                    // A null job means _CreateTrainJob built nothing. Nothing has been queued yet,
                    // so returning false is enough.
                    if (CoreCLIJob == null)
                    {
                        FailMessage = "Create train error.";
                        Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting-Train", FailMessage));
                        return false;
                    }

                    taskHeader.TrainNetSizeMode = tNeworkSizeMode;
                    taskHeader.TrainNetSizeString = tNetworkSizeString;

                    // Only for single-input classification is the capacity returned by
                    // _CreateTrainJob written into the cloned parameters. _CreateTrainJob has
                    // already received NewTrainParamData before this write.
                    if(taskHeader.InputType == Model.ProjectData.ImageInputType.Single && taskHeader.ProjectType == Model.ProjectData.ProjectType.Classification)
                    {
                        Train.ClassficationParamModel classParam = NewTrainParamData as Train.ClassficationParamModel;
                        classParam.ModelCapacity = TrainModelCapacity;
                    }


                    // The item bundles the header, the cloned settings, the image snapshot, each
                    // image's FirstName, and one TrainDataModel for the project's type and input
                    // type. It holds the created job as CurrentJob.
                    TaskItemTrainModel TaskItem = new TaskItemTrainModel()
                    {
                        // 학습 전용 항목 정의
                        Header = taskHeader,
                        AugmentationSetting = NewAugData,
                        ParameterSetting = NewTrainParamData,
                        ClassesSetting = NewClassList,

                        ImageListReference = RefImgList,
                        ImageFirtNames = TrainWizardProjectUnit.ImageList.Select(img => img.FirstName).ToList(),

                        ModelMemo = TrainWizardProjectUnit.ProjectInfo.ModelMemo,
                        TrainModels = new List<TrainDataModel> { 
                            new TrainDataModel(TrainWizardProjectUnit.ProjectInfo.ProjectType, TrainWizardProjectUnit.ProjectInfo.InputType) },

                        CurrentJob = CoreCLIJob,
                    };

                    TaskJob = TaskItem;
                }
                catch (Exception ex)
                {
                    // FailMessage gets the full exception text, including the stack trace, not
                    // just the message.
                    FailMessage = ex.ToString();
                    Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting-Train", FailMessage));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting-Train", FailMessage));

                    // The catch disposes whatever was created before the exception. TaskJob is
                    // assigned only as the last step of the try, so the job created earlier is the
                    // object most likely to need this.
                    if (TaskJob != null)
                    {
                        TaskJob.Dispose();
                        TaskJob = null;
                    }
                    if (CoreCLIJob != null)
                    {
                        CoreCLIJob.Dispose();
                        CoreCLIJob = null;
                    }
                    return false;
                }
                
            }
            else                                                                                // Train And AfterEvaluate
            {
                // A null filter aborts here, and so does a null clone below, both before any
                // evaluation image list or job is made.
                if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                {
                    FailMessage = "Exception to afterEvaluateFilter setting.";
                    Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - Instant Evaluate", FailMessage));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - Instant Evaluate", FailMessage));
                    return false;
                }

                object cloneAfterEvalSetting = TrainWizardProjectUnit.AfterEvaluateFilter.Clone();
                if (cloneAfterEvalSetting != null)
                {
                    CtrlImageFilter = cloneAfterEvalSetting as Evaluate.AfterEvaluateFilterModel;
                }
                else
                {
                    FailMessage = "Exception to afterEvaluateFilter setting.";
                    Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - Instant Evaluate", FailMessage));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - Instant Evaluate", FailMessage));
                    return false;
                }
               

                TalmeVo.Job Train_AddEvalJob = null;
                try
                {
                    // Select is lazy, so the class clones are made only when ToList runs in the
                    // task initializer below, and they reflect ClassList at that moment. Null
                    // entries were already excluded by the class check.
                    IEnumerable<ClassModel> evalClsList = TrainWizardProjectUnit.ClassInfo.ClassList.Select(c => c.Clone() as ClassModel);

                    // Each project image becomes an evaluation entry with its class, labels and
                    // masks cloned. The ROI uses the image's set ROI truncated to int, or else the
                    // whole image, so a 640 by 480 image with no ROI gets (0, 0, 640, 480). A
                    // single-input project keeps only the first file path, while other input types
                    // keep every path. The Where filter then keeps the images that match the
                    // filter's AfterEvaluateSet.
                    List<TaskItemEvalModel.EvaluateImageInfo> evalImageInfoList = TrainWizardProjectUnit.ImageList.Select(img => new TaskItemEvalModel.EvaluateImageInfo
                    {
                        ImageUniqueKey = img.UniqueKey,
                        SelectedClass = img.SelectedClass?.Clone() as ClassModel,
                        UserLabels = img.UserLabels.Select(l => l?.Clone() as LabelModel).ToList(),
                        Masks = img.Masks.Select(m => m?.Clone() as LabelModel).ToList(),

                        Set = img.Set,
                        Width = img.ImageWidth,
                        Height = img.ImageHeight,
                        ROI = (img.ROI is AreaModel && img.ROI.AlreadySet.Equals(true)) ?
                                            new AreaModel((int)img.ROI.Data.X, (int)img.ROI.Data.Y, (int)img.ROI.Data.Width, (int)img.ROI.Data.Height)
                                            { AlreadySet = img.ROI.AlreadySet }
                                            : new AreaModel(0, 0, img.ImageWidth, img.ImageHeight),
                        Paths = TrainWizardProjectUnit.ProjectInfo.InputType.Equals(ImageInputType.Single) ? new List<string>() { img.ImageFiles[0].FilePath } :
                        img.ImageFiles.Select(g => g.FilePath).ToList()
                    })
                    .Where(sm => {
                        // Each case returns true for the sets it accepts and otherwise breaks out
                        // to return false. ALL accepts Train, Validation and Test, so an image in
                        // any other set is dropped under every option. An AfterEvaluateSet value
                        // with no case drops every image.
                        switch (TrainWizardProjectUnit.AfterEvaluateFilter.AfterEvaluateSet)
                        {
                            case EvaluateSetTypes.ALL:
                                {
                                    if (sm.Set == ImageSet.Train || sm.Set == ImageSet.Validation || sm.Set == ImageSet.Test) return true;
                                    else break;
                                }
                            case EvaluateSetTypes.Train:
                                {
                                    if (sm.Set == ImageSet.Train) return true;
                                    else break;
                                }
                            case EvaluateSetTypes.Test: // the sets the evaluation job takes (_CreateEvaluate*Job), so that its results index these images
                                {
                                    if (sm.Set == ImageSet.Test)
                                    {
                                        return true;
                                    }
                                    else break;
                                }
                            // TrainWithValidation accepts training and validation images but not
                            // test images.
                            case EvaluateSetTypes.TrainWithValidation:
                                {
                                    if (sm.Set == ImageSet.Train || sm.Set == ImageSet.Validation) return true;
                                    else break;
                                }
                        }

                        return false;
                    }).ToList();

                    // Create Local CLI Job
                    Train_AddEvalJob = _CreateTrainJob(TrainWizardProjectUnit, out string s_OutDir_addEval, out string s_OutDirFull_addEval,out NetworkSizeModes tNeworkSizeMode, out string tNetworkSizeString, out ModelCapacityTypes TrainModelCapacity, NewTrainParamData);
                    // As in the plain train branch, a null job aborts before anything is queued.
                    if (Train_AddEvalJob == null)
                    {
                        FailMessage = "Create train and Instant evaluate error.";
                        Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting-TrainAndAfterEvaluate", FailMessage));
                        return false;
                    }


                    // Instant Evaluate 학습 모드에서 Classification Single Image일 경우에만 ModelCapacityType을 직접 선정할 수 있기 때문이다.
                    if (taskHeader.InputType == Model.ProjectData.ImageInputType.Single && taskHeader.ProjectType == Model.ProjectData.ProjectType.Classification)
                    {
                        Train.ClassficationParamModel classParam = NewTrainParamData as Train.ClassficationParamModel;
                        classParam.ModelCapacity = TrainModelCapacity;
                    }

                    taskHeader.TrainNetSizeMode = tNeworkSizeMode;
                    taskHeader.TrainNetSizeString = tNetworkSizeString;

                    // Besides the train fields, this item carries the evaluation classes, the
                    // filtered image list, a fresh Guid for this evaluation and the cloned filter.
                    TaskItemTrainAndEvaluateModel TaskItem = new TaskItemTrainAndEvaluateModel()
                    {
                        // 학습 전용 항목 정의
                        Header = taskHeader,
                        AugmentationSetting = NewAugData,
                        ParameterSetting = NewTrainParamData,
                        ClassesSetting = NewClassList,
                        EvalClassList = evalClsList == null ? null : evalClsList.ToList(),

                        ImageListReference = RefImgList,
                        ImageFirtNames = TrainWizardProjectUnit.ImageList.Select(img => img.FirstName).ToList(),
                        ImageInfoList = evalImageInfoList,                                                              // 평가 이미지(image::eval)
                        AfterEvaluateID = Guid.NewGuid(),
                        AfterEvaluateSetting = CtrlImageFilter,

                        ModelMemo = TrainWizardProjectUnit.ProjectInfo.ModelMemo,
                        TrainModels = new List<TrainDataModel> {
                            new TrainDataModel(TrainWizardProjectUnit.ProjectInfo.ProjectType, TrainWizardProjectUnit.ProjectInfo.InputType) },

                        CurrentJob = Train_AddEvalJob,
                    };

                    TaskJob = TaskItem;
                }
                catch (Exception ex)
                {
                    // The cleanup matches the plain branch: the job made by _CreateTrainJob is
                    // disposed if building the item failed after the job was created.
                    FailMessage = ex.ToString();
                    Logger.Warn(GetConsoleOrLogFormatMessage("AddTrainWaiting - TrainAndAfterEvaluate", FailMessage));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("AddTrainWaiting - TrainAndAfterEvaluate", FailMessage));

                    if (TaskJob != null)
                    {
                        TaskJob.Dispose();
                        TaskJob = null;
                    }
                    if (Train_AddEvalJob != null)
                    {
                        Train_AddEvalJob.Dispose();
                        Train_AddEvalJob = null;
                    }
                    return false;
                }
               
            }


            #endregion


            // Reaching this point means one of the two branches built TaskJob. It is added to the
            // waiting list, and the count is then refreshed from WaitingTaskList.
            UpdateWaitingTaskList(TaskJob, CollectionItemActions.Add, false, false);
            UpdateWaitingTaskListCount(this.WaitingTaskList);


            // Check Load Project UI
            Application.Current.Dispatcher.Invoke((Action)(() => {
                // 학습 모니터링 & 모델 불러오기에 프로젝트 항목을 추가했는지 검사
                if (TrainWizardProjectUnit.IsAddedTaskManager.Equals(false))
                {
                    // Dispatcher.Invoke runs this on the UI thread and waits for it, so the flag
                    // is set before the method returns true. This code only ever sets the flag to
                    // true.
                    TrainWizardProjectUnit.IsAddedTaskManager = true;
                }
            }));


            IsSuccess = true;


            return IsSuccess;
        }
    }
}
