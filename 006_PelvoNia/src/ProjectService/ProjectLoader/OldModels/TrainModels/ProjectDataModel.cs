/*
 * Whole project state in one object: header data, image settings, model capacity choice, and the
 * image, class and trained model lists.
 */
using PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class ProjectDataModel : IProjectInfo, IProjectConfig, IProjectData
    {
        /// <summary>
        /// Set at construction, so it holds the load time when the JSON lacks it.
        /// </summary>
        public DateTime LatestDate { get; set; } = System.DateTime.Now;
        public string Version { get; set; }
        [JsonProperty(ItemConverterType = typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ProjectType ProjectType { get; set; } = ProjectType.OneClassification;
        [JsonProperty(ItemConverterType = typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public InspectionType InspectionType { get; set; } = InspectionType.Classification;
        [JsonProperty(ItemConverterType = typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public InputImageType InputImageType { get; set; } = InputImageType.One;
        public string ProjectFolder { get; set; }
        public string ProjectFileName { get; set; }
        public string ProjectName { get; set; }
        /// <summary>
        /// Zero by default. A group count handed to RestoreGroupImages must be at least 1.
        /// </summary>
        public int ImageGroupCount { get; set; } = 0;
        public int ImageMaxWidth { get; set; } = 0;
        public int ImageMaxHeight { get; set; } = 0;
        public int ImageChannel { get; set; } = 3;
        public bool IsModelCapacitySelected { get; set; } = false;
        public ModelCapacityTypes ModelCapacityType { get; set; } = ModelCapacityTypes.Small;
        /// <summary>
        /// ImageList and ClassList hold the same element types that ImageDataLoader restores.
        /// </summary>
        public List<ImageModel> ImageList { get; set; } = new List<ImageModel>();
        public List<ClassBaseModel> ClassList { get; set; } = new List<ClassBaseModel>();
        /// <summary>
        /// Trained models are kept in three separate lists.
        /// </summary>
        public List<TrainModel> TrainModelList { get; set; } = new List<TrainModel>();
        public List<TrainModel> TrainModelList_VL { get; set; } = new List<TrainModel>();
        public List<TrainModel> TrainModelList_TSNE { get; set; } = new List<TrainModel>();
    }
}
