/*
 * Holds an evaluation task: the classes and per-image records to evaluate, plus two filter
 * settings that decide which dataset split is scored. GetEvaluateDatasetType reads
 * Header.ProcessType to choose which filter applies, then maps that filter's set choice to a
 * DataSetType. Header and filter changes raise property notifications, while the two lists are
 * plain auto-properties that start empty.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using TalmeVo;
using TalmeVo;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using System;
using System.Collections.Generic;

namespace DalmeDor.Model.Task
{
    public class TaskItemEvalModel : BaseTaskItemModel
    {
        /// <summary>
        /// Each new instance starts with its own random ID, which ChangeTaskItemID or the setter
        /// can replace.
        /// </summary>
        public override Guid TaskItemID { get; set; } = Guid.NewGuid();
        public List<ClassModel> ClassList { get; set; } = new List<ClassModel>();
        public List<EvaluateImageInfo> ImageInfoList { get; set; } = new List<EvaluateImageInfo>();

        private bool _IsVisualDebugger = false;
        public bool IsVisualDebugger
        {
            get { return _IsVisualDebugger; }
            set { Set(ref _IsVisualDebugger, value); }
        }

        private TaskItemHeaderModel _Header;
        public override TaskItemHeaderModel Header
        {
            get { return _Header; }
            set { Set(ref _Header, value); }
        }
       
        private EvaluateFilterModel _EvaluateFilterSetting;
        public EvaluateFilterModel EvaluateFilterSetting
        {
            get { return _EvaluateFilterSetting; }
            set { Set(ref _EvaluateFilterSetting, value); }
        }

        private AfterEvaluateFilterModel _AfterEvaluateFilterSetting;
        public AfterEvaluateFilterModel AfterEvaluateFilterSetting
        {
            get { return _AfterEvaluateFilterSetting; }
            set { Set(ref _AfterEvaluateFilterSetting, value); }
        }

        public TaskItemEvalModel()
        {
        }

        /// <summary>
        /// The result is All when there is no header, when the chosen filter is null, or when the
        /// set value is outside the four listed cases; the base default is TrainVal instead. Train
        /// and TrainWithValidation both map to TrainVal. Example: ProcessType TrainAndAfterEvaluate
        /// with AfterEvaluateSet Test gives Test, and EvaluateFilterSetting is not read at all.
        /// </summary>
        public override DataSetType GetEvaluateDatasetType()
        {
            if (Header != null)
            {
                // Only the TrainAndAfterEvaluate process type uses the after-evaluate filter;
                // every other type falls through to EvaluateFilterSetting.
                if (Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate))
                {
                    if (AfterEvaluateFilterSetting != null)
                    {
                        switch (AfterEvaluateFilterSetting.AfterEvaluateSet)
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
                }
                else
                {
                    if (EvaluateFilterSetting != null)
                    {
                        switch (EvaluateFilterSetting.EvaluateSet)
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
                }
            }
            return DataSetType.All;
        }

        /// <summary>
        /// Per-image evaluation record, also reused by TaskItemTrainAndEvaluateModel. It holds the
        /// user's labels beside the detected ones, the masks, the image's set, its size, its ROI
        /// and its file paths. The three label lists start empty, while Paths starts null.
        /// </summary>
        public class EvaluateImageInfo
        {
            public Guid ImageUniqueKey { get; set; }
            public ClassModel SelectedClass { get; set; }
            public System.Collections.Generic.List<LabelModel> UserLabels { get; set; } = new System.Collections.Generic.List<LabelModel>();
            public System.Collections.Generic.List<LabelModel> DetectedLabels { get; set; } = new System.Collections.Generic.List<LabelModel>();
            public System.Collections.Generic.List<LabelModel> Masks { get; set; } = new System.Collections.Generic.List<LabelModel>();
            public ImageSet Set { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
            public System.Collections.Generic.List<string> Paths { get; set; }
            public AreaModel ROI { get; set; }
        }
    }
}
