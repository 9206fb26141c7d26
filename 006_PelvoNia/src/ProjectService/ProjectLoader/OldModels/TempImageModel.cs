/*
 * Holds an image's type string and its file path, both set together through the constructor.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels {
    public class TempImageModel {
        public string Type { get; set; }
        public string Path { get; set; }

        public TempImageModel(string type, string path) {
            Type = type;
            Path = path;
        }

    }
}
