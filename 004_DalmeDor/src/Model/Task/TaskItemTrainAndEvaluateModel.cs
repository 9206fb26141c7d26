/*
 * Holds a combined train-then-evaluate task: augmentation, training parameters, and the class and
 * image selections for training, plus the after-evaluate filter and class list used for the
 * evaluation step. Its dataset choice comes from AfterEvaluateSetting alone, whatever the header's
 * process type is. Dispose releases the job and drops every reference this type adds before
 * handing off to the base.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using TalmeVo;
using TalmeVo;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using System;
using System.Collections.Generic;

namespace DalmeDor.Model.Task
{
    public class TaskItemTrainAndEvaluateModel : BaseTaskItemModel
    {
        public override Guid TaskItemID { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Separate from TaskItemID; the two get independent random values when the object is
        /// constructed.
        /// </summary>
        public Guid AfterEvaluateID { get; set; } = Guid.NewGuid();
        public List<string> ImageFirtNames { get; set; } = new List<string>();
        /// <summary>
        /// Uses the evaluation model's nested record type, so both task kinds share one per-image
        /// layout.
        /// </summary>
        public List<TaskItemEvalModel.EvaluateImageInfo> ImageInfoList { get; set; } = new List<TaskItemEvalModel.EvaluateImageInfo>();

        private TaskItemHeaderModel _Header;
        public override TaskItemHeaderModel Header
        {
            get { return _Header; }
            set { Set(ref _Header, value); }
        }

        private AugDataModel _AugmentationSetting;
        public AugDataModel AugmentationSetting
        {
            get { return _AugmentationSetting; }
            set { Set(ref _AugmentationSetting, value); }
        }
        
        private BaseTrainParamModel _ParameterSetting;
        public BaseTrainParamModel ParameterSetting
        {
            get { return _ParameterSetting; }
            set { Set(ref _ParameterSetting, value); }
        }
        
        private List<ClassModel> _ClassesSetting;
        public List<ClassModel> ClassesSetting
        {
            get { return _ClassesSetting; }
            set { Set(ref _ClassesSetting, value); }
        }
        
        /// <summary>
        /// Holds the caller's list reference rather than a copy; Dispose only drops this reference.
        /// </summary>
        private List<ImageModel> _ImageListReference;
        public List<ImageModel> ImageListReference
        {
            get { return _ImageListReference; }
            set { Set(ref _ImageListReference, value); }
        }
        
        private AfterEvaluateFilterModel _AfterEvaluateSetting;
        public AfterEvaluateFilterModel AfterEvaluateSetting
        {
            get { return _AfterEvaluateSetting; }
            set { Set(ref _AfterEvaluateSetting, value); }
        }
        
        private List<ClassModel> _EvalClassList;
        public List<ClassModel> EvalClassList
        {
            get { return _EvalClassList; }
            set { Set(ref _EvalClassList, value); }
        }

        public TaskItemTrainAndEvaluateModel()
        {
        }

        /// <summary>
        /// A null AfterEvaluateSetting or an unlisted set value yields All, and Train and
        /// TrainWithValidation both yield TrainVal. Example: AfterEvaluateSet ALL returns All, and
        /// Test returns Test.
        /// </summary>
        public override DataSetType GetEvaluateDatasetType()
        {
            if (AfterEvaluateSetting != null)
            {
                switch (AfterEvaluateSetting.AfterEvaluateSet)
                {
                    case EvaluateSetTypes.ALL:
                        return DataSetType.All;
                    case EvaluateSetTypes.Test:
                        return DataSetType.Test;
                    case EvaluateSetTypes.TrainWithValidation:
                    case EvaluateSetTypes.Train:
                        return DataSetType.TrainVal;
                }
            }
            return DataSetType.All;
        }

        /// <summary>
        /// Disposes the job first, then nulls each reference. Properties backed by Set raise change
        /// notifications as they are cleared, while ImageFirtNames and ImageInfoList are
        /// auto-properties and raise none. TrainModels is nulled here without being emptied, so by
        /// the time base.Dispose runs, both of its checks find null and it does nothing further;
        /// any other holder of that list keeps its contents.
        /// </summary>
        public override void Dispose()
        {
            if (this.CurrentJob != null)
            {
                this.CurrentJob.Dispose();
                this.CurrentJob = null;
            }
            if (this.TrainModels != null)
            {
                this.TrainModels = null;
            }
            if (this.ImageFirtNames != null)
            {
                this.ImageFirtNames = null;
            }
            if (this.Header != null)
            {
                this.Header = null;
            }
            if (this.AugmentationSetting != null)
            {
                this.AugmentationSetting = null;
            }
            if (this.ParameterSetting != null)
            {
                this.ParameterSetting = null;
            }
            if (this.ClassesSetting != null)
            {
                this.ClassesSetting = null;
            }
            if (this.ImageListReference != null)
            {
                this.ImageListReference = null;
            }
            if (this.AfterEvaluateSetting != null)
            {
                this.AfterEvaluateSetting = null;
            }
            if (this.ImageInfoList != null)
            {
                this.ImageInfoList = null;
            }
            if (this.EvalClassList != null)
            {
                this.EvalClassList = null;
            }
            base.Dispose();
        }
    }
}
