/*
 * One drawn mask. Its ink strokes are kept in a WPF StrokeCollection that starts empty, with a
 * line weight, a position and size that start at zero, and an optional ShapeModel.
 */
using System;
using System.Windows;
using System.Windows.Ink;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    public class MaskModel : IShapeData
    {
        public int Num { get; set; }
        public Guid PrimaryKey { get; set; }
        public ShapeType ToolType { get; set; }
        public StrokeCollection PointList { get; set; } = new StrokeCollection();
        public double LineWeight { get; set; }
        public Point Position { get; set; } = new Point();
        public Size Size { get; set; } = new Size();
        public ShapeModel Shape { get; set; }
        public bool IsAllApplied { get; set; }

        public MaskModel() { }
    }
}
