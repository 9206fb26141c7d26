/*
 * Stores a file name and a WPF Point position per item; ImageData is kept out of JSON
 * serialization.
 */
using Newtonsoft.Json;
using DalmeDor.Model.ProjectData;
using System.Windows;

namespace DalmeDor.Model.OldData
{
    public class TsneModel
    {
        public string FileName { get; set; }

        public Point Position { get; set; }

        [JsonIgnore]
        public ImageModel ImageData { get; set; }
    }
}
