/*
 * Network input size as unsigned height, width and channel values, plus a text form of that size.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
    public class NetworkDataModel
    {
        public ulong NetworkH { get; set; }
        public ulong NetworkW { get; set; }
        public ulong NetworkC { get; set; }
        public string TrainNetSizeString { get; set; }
    }
}
