/*
 * Shape description with a class number and UUID string, a color, a shape name and a stroke
 * thickness. Points has no default and stays null until set.
 */
using System.Windows;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    public class ShapeModel : IShape
    {
        public string ClassUUID { get; set; }
        public string Color { get; set; }
        public string Shape { get; set; }
        public int Class { get; set; }
        public double StrokeThickness { get; set; }
        public Point[] Points { get; set; }

        public ShapeModel()
        {
        }
    }
}
