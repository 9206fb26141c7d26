/*
 * One project image and the state kept with it. That state includes its file identity, size and
 * channel data, use type, user and predicted class and labels, masks, and ROI and crop rectangles.
 * ImageDataLoader rebuilds FilePath, replaces class references with shared ClassList instances and
 * fills GroupList after loading.
 */
using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class ImageModel : IClassificationTypeImage, IImageBase, ISegmentationTypeImage, ILabelTypeImage, IDetectionTypeImage, UIImage
    {
        public int Num { get; set; }
        public int Idx { get; set; } = 0;
        public int GroupIdx { get; set; } = 0;
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public ImageUseType ImageUseType { get; set; } = ImageUseType.None;
        public string FileName { get; set; } = "";
        /// <summary>
        /// Overwritten by ImageDataLoader from the project image folder and FileName.
        /// </summary>
        public string FilePath { get; set; } = "";
        public int ImageWidth { get; set; } = 0;
        public int ImageHeight { get; set; } = 0;
        public int ImageChannel { get; set; } = 3;
        public int ImageDepth { get; set; } = 1;
        public bool IsTrained { get; set; } = false;
        /// <summary>
        /// Excluded from both Newtonsoft.Json and data-contract serialization, so it is empty after
        /// loading until RestoreGroupImages fills it.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public List<ImageModel> GroupList { get; set; } = new List<ImageModel>();
        /// <summary>
        /// No default, so this is null for an image with no selected class. RestoreClass leaves
        /// null as is.
        /// </summary>
        public ClassBaseModel SelectedClass { get; set; }
        public ClassBaseModel PredictedClass { get; set; }
        public List<LabelModel> UserLabelList { get; set; } = new List<LabelModel>();
        public List<LabelModel> PredictedLabelList { get; set; } = new List<LabelModel>();
        public List<MaskModel> MaskList { get; set; } = new List<MaskModel>();
        public ROIModel ROI { get; set; }
        public ROIModel CROP { get; set; }

        public bool IsSetROI { get; set; } = false;

        /// <summary>
        /// These result fields are marked JsonIgnore, so Newtonsoft.Json does not write or read
        /// them. They keep their defaults after loading.
        /// </summary>
        [JsonIgnore]
        public double MaxScore { get; set; } = 0;
        [JsonIgnore]
        public List<double> ProbMap { get; set; } = new List<double>();
        [JsonIgnore]
        public double MaxUncertainty { get; set; } = 0;
        [JsonIgnore]
        public List<double> UncertaintyMap { get; set; } = new List<double>();

        public ImageModel() { }
    }
}
