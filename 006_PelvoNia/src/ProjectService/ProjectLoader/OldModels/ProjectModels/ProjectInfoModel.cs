/*
 * Project header data: version, enum-typed project, inspection and input image kinds, and the
 * folder, file name and name of the project.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels
{
    public class ProjectInfoModel : IProjectInfo
    {
        public string Version { get; set; }
        /// <summary>
        /// The attributes ask Newtonsoft.Json to use StringEnumConverter for these enum members.
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public ProjectType ProjectType { get; set; }
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public InspectionType InspectionType { get; set; }
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public InputImageType InputImageType { get; set; }
        public string ProjectFolder { get; set; }
        public string ProjectFileName { get; set; }
        public string ProjectName { get; set; }
        /// <summary>
        /// Set at construction, so a deserialized object whose JSON lacks the field carries the
        /// load time.
        /// </summary>
        public DateTime LatestDate { get; set; } = DateTime.Now;


        public ProjectInfoModel() { }
    }
}
