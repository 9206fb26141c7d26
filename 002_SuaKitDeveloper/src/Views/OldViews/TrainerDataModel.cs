/*
 * Groups the inputs for one training run, such as data counts, image and class lists, the
 * TrainModel record, target GPU, save and base model paths, and network settings. It has no logic
 * of its own.
 */
using System.Collections.Generic;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.OldData.TrainModels;

namespace CyteVel.Views.OldViews
{
    public class TrainerDataModel
    {
        public TalmeVo.InputDataType InputDataType { get; set; }
        public int ImageCount { get; set; }
        public int ClassCount { get; set; }
        public int UnLabeledRatio { get; set; }

        public TrainModel TrainInfo { get; set; }
        public List<ImageModel> ImageList { get; set; }
        public List<ClassModel> ClassList { get; set; }

        public ModelType ModelType { get; set; }
        public ulong GpuId { get; set; }
        public string ModelSavePath { get; set; }
        public string BaseModelPath { get; set; }
        public NetworkDataModel NetWorkData { get; set; }
    }
}
