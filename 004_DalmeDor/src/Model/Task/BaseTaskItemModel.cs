/*
 * Abstract base for task items that tracks trained-model entries and a running job, and releases
 * both on Dispose. Subclasses supply the storage for TaskItemID and Header, and they may replace
 * the evaluation dataset choice. Change notifications come from the MvvmLight ObservableObject
 * base.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using TalmeVo;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DalmeDor.Model.Task
{
    public abstract class BaseTaskItemModel : GalaSoft.MvvmLight.ObservableObject, IDisposable
    {
        public abstract Guid TaskItemID { get; set; }
        public abstract TaskItemHeaderModel Header { get; set; }
        public virtual string ErrorMessage { get; set; }
        public virtual string ModelMemo { get; set; } = string.Empty;
        private List<TrainDataModel> _TrainModels;
        public List<TrainDataModel> TrainModels
        {
            get { return _TrainModels; }
            set { Set(ref _TrainModels, value); }
        }

        [JsonIgnore]
        public Job CurrentJob
        {
            get;set;
        }

        public BaseTaskItemModel()
        {
        }

        /// <summary>
        /// Assigns a fresh random Guid through the abstract setter and returns that same value, so
        /// callers get the new ID without reading it back.
        /// </summary>
        public Guid ChangeTaskItemID()
        {
            return TaskItemID = Guid.NewGuid();
        }

        public virtual DataSetType GetEvaluateDatasetType()
        {
            return DataSetType.TrainVal;
        }

        /// <summary>
        /// Disposes the job before dropping it, then empties and releases the model list. Null
        /// members are skipped, so a second call does nothing.
        /// </summary>
        public virtual void Dispose() {
            if (CurrentJob != null)
            {
                CurrentJob.Dispose();
                CurrentJob = null;
            }
            
            if (TrainModels != null)
            {
                TrainModels.Clear();
                TrainModels = null;
            }
        }
    }
}
