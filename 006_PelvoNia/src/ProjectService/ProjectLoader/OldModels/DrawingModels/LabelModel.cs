/*
 * One label on an image, with a position and size in WPF units, a class reference and maximum
 * score and uncertainty values. ImageDataLoader replaces LabelClass with the ClassList entry of
 * the same Idx.
 */
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels;
using System;
using System.Windows;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    public class LabelModel : ILabel
    {
        public int Num { get; set; }
        public int Idx { get; set; }
        public Guid PrimaryKey { get; set; }
        public ShapeModel Shape { get; set; }
        public Point Pos { get; set; } = new Point();
        public Size LabelSize { get; set; } = new Size();
        public ClassBaseModel LabelClass { get; set; }
        public double MaxScore { get; set; } = 0.0;
        public double MaxUncertainty { get; set; } = 0.0;

        public LabelModel() { }
    }
}
