/*
 * Ink stroke that draws a single half-transparent ellipse at its first stylus point instead of a
 * pen path, filled with Color. StartDraw and ChangeColor reassign StylusPoints to themselves so
 * the stroke reports a change and its host redraws it.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    public class TsneShape : Stroke
    {
        /// <summary>
        /// Used as ellipse radii, not diameters, so the default 6 draws a 12 by 12 dot.
        /// </summary>
        private double _width = 6;
        private double _height = 6;

        private string _fileName;
        private Brush _color;
        private bool _start = false;

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public double Width
        {
            get => _width;
            set => _width = value;
        }

        public double Height
        {
            get => _height;
            set => _height = value;
        }

        public Brush Color
        {
            get => _color;
            set => _color = value;
        }

        public bool Start
        {
            get => _start;
            set => _start = value;
        }

        public void StartDraw()
        {
            this.Start = true;
            this.StylusPoints = this.StylusPoints;
        }

        public TsneShape(StylusPointCollection pts) : base(pts)
        {
            this.StylusPoints = pts;
        }

        /// <summary>
        /// Ignores all later stylus points. Color must be set before the first draw.
        /// </summary>
        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            Point center = new Point(StylusPoints[0].X, StylusPoints[0].Y);
            drawingAttributes.Width = this.Width;
            drawingAttributes.Height = this.Height;
            // A frozen brush cannot be changed, so it is replaced with an unfrozen clone before
            // its opacity is set to 0.5; later draws reuse that clone.
            if (Color.IsFrozen)
            {
                Color = Color.Clone();
            }
            Color.Opacity = 0.5;
            drawingContext.DrawEllipse(Color, null, center, Width, Height);
        }

        public void ChangeColor(Brush color)
        {
            this.Color = color;
            this.StylusPoints = this.StylusPoints;
        }
    }
}
