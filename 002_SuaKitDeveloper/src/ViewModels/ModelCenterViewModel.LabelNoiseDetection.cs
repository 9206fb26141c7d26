/*
 * Turns queued work into task items for the model center's task lists. One method splits a
 * combined train-and-evaluate item into a train task and an evaluate task, linked through each
 * other's IDs. The other builds a classification label noise detection job from project settings
 * and an image set and wraps it in a waiting train task item. It then adds that item to the
 * waiting list, refreshes the waiting and processing counts, and starts task processing when the
 * start command allows it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Security.Policy;
using Microsoft.WindowsAPICodePack.Dialogs;
using OxyPlot;
using Newtonsoft.Json;

using TalmeVo;
using DalmeDor;
using CyteVel.ViewModels.Base;
using DalmeDor.Model;
using DalmeDor.Model.Core;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Model.Train;
using PelvoNia;
using TalmeVo.Localization;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region public Inner Functions ================================================================================
        /// <summary>
        /// Copies the shared header fields and settings into a new train task and a new evaluate
        /// task, each with progress reset to 0 of 100 and state Ready. FailMessage is always left
        /// empty and the tuple is always returned. The pair is cross-linked: the train task keeps
        /// the original TaskItemID and points at AfterEvaluateID, and the evaluate task takes
        /// AfterEvaluateID as its own ID and points back at the original TaskItemID.
        /// </summary>
        private Tuple<TaskItemTrainModel, TaskItemEvalModel> GetCreateTaskItemsFromTrainAndAfterEvaluate(TaskItemTrainAndEvaluateModel TaskItem, out string FailMessage)
        {
            FailMessage = string.Empty;
            TaskItemTrainModel TrainTask = new TaskItemTrainModel();
            TrainTask.Header = new TaskItemHeaderModel();
            TrainTask.Header.ProjectType = TaskItem.Header.ProjectType;
            TrainTask.Header.IsLNDForClassfication = TaskItem.Header.IsLNDForClassfication;
            TrainTask.Header.InputType = TaskItem.Header.InputType;
            TrainTask.Header.ProjectKey = TaskItem.Header.ProjectKey;
            TrainTask.Header.ProjectName = TaskItem.Header.ProjectName;
            TrainTask.Header.ProjectDirPath = TaskItem.Header.ProjectDirPath;
            TrainTask.Header.ModelDirPath = TaskItem.Header.ModelDirPath;
            // Both halves carry the same process type, so CurrentAfterProcessingType is what tells
            // the train half from the evaluate half.
            TrainTask.Header.ProcessType = TaskProcessingTypes.TrainAndAfterEvaluate;
            TrainTask.Header.CurrentAfterProcessingType = TaskAfterEvaluateProcessingTypes.Train;
            TrainTask.Header.ConnectedAfterEvalTaskItemID = TaskItem.AfterEvaluateID;
            TrainTask.Header.ImageGroupCount = TaskItem.Header.ImageGroupCount;
            TrainTask.Header.ProcessMaxValue = 100;
            TrainTask.Header.ProcessValue = 0;
            TrainTask.Header.ProcessPercent = 0;
            TrainTask.Header.State = TaskProcessStates.Ready;
            TrainTask.Header.CompleteTime = null;
            TrainTask.Header.TrainNetSizeMode = TaskItem.Header.TrainNetSizeMode;
            TrainTask.Header.TrainNetSizeString = TaskItem.Header.TrainNetSizeString;
            TrainTask.ModelMemo = TaskItem.ModelMemo;
            TrainTask.AugmentationSetting = TaskItem.AugmentationSetting;
            TrainTask.ParameterSetting = TaskItem.ParameterSetting;
            TrainTask.ClassesSetting = TaskItem.ClassesSetting;
            TrainTask.ImageListReference = TaskItem.ImageListReference;
            TrainTask.ImageFirtNames = TaskItem.ImageFirtNames;
            // A single fresh TrainDataModel is built from the project and input type instead of
            // being taken from the combined item.
            TrainTask.TrainModels = new List<TrainDataModel> { new TrainDataModel(TrainTask.Header.ProjectType, TrainTask.Header.InputType) };
            TrainTask.CurrentJob = TaskItem.CurrentJob;
            TrainTask.TaskItemID = TaskItem.TaskItemID;

            TaskItemEvalModel EvalTask = new TaskItemEvalModel();
            EvalTask.Header = new TaskItemHeaderModel();
            EvalTask.Header.ProjectType = TaskItem.Header.ProjectType;
            // The evaluate header does not take the label noise flag or the net size settings that
            // the train header copies.
            EvalTask.Header.InputType = TaskItem.Header.InputType;
            EvalTask.Header.State = TaskProcessStates.Ready;
            EvalTask.Header.ProjectKey = TaskItem.Header.ProjectKey;
            EvalTask.Header.ProjectName = TaskItem.Header.ProjectName;
            EvalTask.Header.ProjectDirPath = TaskItem.Header.ProjectDirPath;
            // The evaluate task gets an empty model directory, while the train task keeps the
            // combined item's ModelDirPath.
            EvalTask.Header.ModelDirPath = string.Empty;
            EvalTask.Header.ProcessType = TaskProcessingTypes.TrainAndAfterEvaluate;
            EvalTask.Header.CurrentAfterProcessingType = TaskAfterEvaluateProcessingTypes.Evaluate;
            EvalTask.Header.ConnectedAfterEvalTaskItemID = TaskItem.TaskItemID;
            EvalTask.Header.ImageGroupCount = TaskItem.Header.ImageGroupCount;
            EvalTask.Header.ProcessMaxValue = 100;
            EvalTask.Header.ProcessValue = 0;
            EvalTask.Header.ProcessPercent = 0;
            EvalTask.Header.CompleteTime = null;
            EvalTask.AfterEvaluateFilterSetting = TaskItem.AfterEvaluateSetting;
            EvalTask.ClassList = TaskItem.EvalClassList;
            EvalTask.ImageInfoList = TaskItem.ImageInfoList;
            EvalTask.TaskItemID = TaskItem.AfterEvaluateID;

            return new Tuple<TaskItemTrainModel, TaskItemEvalModel>(TrainTask, EvalTask);
        }


        #region Label Noise Detection 

        /// <summary>
        /// Returns false without queuing anything when the job gets a negative ID, and FailMessage
        /// stays empty in that case. Otherwise it returns true only when the waiting-list update
        /// reports true.
        /// </summary>
        private bool AddLabelNoiseDetectionWaiting(
           LabelNoiseDetectionModel SettingModel,
           ProjectInfoModel ProjectInfo,
           AugDataModel Augmentation,
           List<ClassModel> ClassList,
           List<ImageModel> SetImageList,
           bool IsPixelWise,
           string ModelSavePath,
           string BaseModelPath,
           out string FailMessage)
        {
            FailMessage = string.Empty;


            int ClassCount = ClassList.Count;
            int Capacity = (int)SettingModel.Capacity;
            // Height and width are maximised separately, so they may come from different images.
            // Max throws on an empty SetImageList.
            int ImageHeight = SetImageList.Max(img => img.ImageHeight);
            int ImageWidth = SetImageList.Max(img => img.ImageWidth);

            // height, width 크기를 4의 배수로 변경
            ImageHeight = (ImageHeight + 3) & ~3;
            // Adding 3 and clearing the two low bits rounds up to a multiple of 4. For example,
            // 513 becomes 516 and 512 stays 512.
            ImageWidth = (ImageWidth + 3) & ~3;

            // The channel count is fixed at 3 for every input type.
            const int ImageChannel = 3;
            // SINGLE stays as the default for any input type not listed in the switch.
            InputDataType InputDataType = InputDataType.SINGLE;
            switch (ProjectInfo.InputType)
            {
                case ImageInputType.Single:
                    InputDataType = InputDataType.SINGLE;
                    break;
                case ImageInputType.Comparison:
                    InputDataType = InputDataType.COMPARISON;
                    break;
                case ImageInputType.Multi:
                    InputDataType = InputDataType.MULTIMG;
                    break;
            }
            int ImagesPerGroup = ProjectInfo.ImageCountByGroup;

            // The capacity enum is cast to int and passed along with the padded image size.
            LabelNoiseDetectorConfig Config = new LabelNoiseDetectorConfig(ClassCount, Capacity, ImageHeight, ImageWidth, ImageChannel, InputDataType, ImagesPerGroup);

            // The training data is built from the images according to the target data set and the
            // pixel-wise flag.
            ClassificationTrainData TrainData = _CreateTrainDataForLND(InputDataType, SetImageList, ClassList, IsPixelWise, SettingModel.TargetDataSet, out string ResImgListXmlPath, out string ImageFirtNames);

            Job Job = Job.Make_ClassificationLabelNoiseDetectionTrainJob(Config, ModelSavePath, BaseModelPath, TrainData);
            // A negative job ID means the job could not be made. Returning here keeps a broken job
            // out of the waiting list.
            if (Job.GetJobID() < 0)
            {
                return false;
            }

            // If TargetDataSet matches none of the three cases, the set type stays None.
            LabelNoisySetTypes LNDSet = LabelNoisySetTypes.None;
            switch (SettingModel.TargetDataSet)
            {
                case LabelNoiseDetectionModel.TargetSet.All:
                    LNDSet = LabelNoisySetTypes.All;
                    break;
                case LabelNoiseDetectionModel.TargetSet.TrainVal:
                    LNDSet = LabelNoisySetTypes.TrainVal;
                    break;
                case LabelNoiseDetectionModel.TargetSet.Test:
                    LNDSet = LabelNoisySetTypes.Test;
                    break;
            }

            TaskItemHeaderModel TaskHeader = new TaskItemHeaderModel();
            // The project type is forced to Classification and the item is flagged as label noise
            // detection, whatever the project's own type.
            TaskHeader.ProjectType = ProjectType.Classification;
            TaskHeader.InputType = ProjectInfo.InputType;
            // The item enters as Waiting, unlike the Ready state used for split train/evaluate
            // pairs.
            TaskHeader.State = TaskProcessStates.Waiting;
            TaskHeader.ProjectKey = ProjectInfo.PrimaryKey;
            TaskHeader.ProjectName = ProjectInfo.ProjectName;
            TaskHeader.ProjectDirPath = ProjectInfo.ProjectPath;
            TaskHeader.ModelDirPath = ModelSavePath;
            TaskHeader.ImageGroupCount = ProjectInfo.ImageCountByGroup;
            TaskHeader.ProcessMaxValue = 100;
            TaskHeader.ProcessValue = 0;
            TaskHeader.ProcessType = TaskProcessingTypes.LabelNoiseDetection;
            TaskHeader.CurrentAfterProcessingType = TaskAfterEvaluateProcessingTypes.None;
            TaskHeader.IsLNDForClassfication = true;

            TaskItemTrainModel ModelTaskItem = new TaskItemTrainModel
            {
                Header = TaskHeader,					//Task 정보 모델 (Task 기본 정보)
                CurrentJob = Job,						//Job 모델
                AugmentationSetting = Augmentation,		//Augmentation 셋팅
                ParameterSetting = new ClassficationParamModel
                {
                    ModelCapacity = SettingModel.Capacity.Equals(LabelNoiseDetectionModel.ModelCapacity.Large) ? ModelCapacityTypes.Large : ModelCapacityTypes.Normal,
					LabelNoisySet = LNDSet
				},
            };

            bool? IsAdd = null;
            // The two calls differ only in the last argument, which carries the priority choice.
            if (SettingModel.IsHigherPriority)
            {
                IsAdd = UpdateWaitingTaskList(ModelTaskItem, CollectionItemActions.Add, false, true);
            }
            else
            {
                IsAdd = UpdateWaitingTaskList(ModelTaskItem, CollectionItemActions.Add, false, false);
            }

            // The counts are recomputed after the list change so they reflect the newly added
            // item.
            int WaitingCount = UpdateWaitingTaskListCount(_WaitingTaskList);
            int ProcessingCount = UpdateProcessingTaskListCount(_ProcessingTaskList);

            // Processing is started whenever the command can execute, even if the add did not
            // succeed.
            if (CommandTaskStart.CanExecute(null))
            {
                CommandTaskStart.Execute(null);
            }
            // A null result from the update counts as failure.
            return IsAdd != null && (bool)IsAdd ? true : false;
        }
        #endregion Label Noise Detection 
        #endregion ====================================================================================================

    }
}
