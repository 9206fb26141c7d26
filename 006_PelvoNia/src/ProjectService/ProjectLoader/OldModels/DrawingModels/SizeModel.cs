/*
 * Width and height pair, both zero by default. TrainParameterModel keeps a list of these as
 * AnchorList.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    public class SizeModel
    {
        public double Width { get; set; } = 0;
        public double Height { get; set; } = 0;
        public SizeModel() { }
    }
}
