/*
 * t-SNE point for one image file, at the zero point by default.
 */
using System.Windows;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    public class TsneModel
    {
        public string FileName { get; set; }
        public Point Position { get; set; } = new Point();
    }
}
