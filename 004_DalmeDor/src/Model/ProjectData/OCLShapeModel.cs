/*
 * Holds an OCL shape: class number, point array, shape name, stroke thickness, width, height and a
 * float max score. It derives from ObservableObject, yet no setter raises a change notice, so
 * bound views will not see edits.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace DalmeDor.Model.ProjectData
{
    public class OCLShapeModel : ObservableObject
    {
        private int _class;
        public int Class { get { return _class; } set { _class = value; } }
        private Point[] _points;
        public Point[] Points { get { return _points; } set { _points = value; } }
        private string _shape;
        public string Shape { get { return _shape; } set { _shape = value; } }
        private double _strokeThickness;
        public double StrokeThickness { get { return _strokeThickness; } set { _strokeThickness = value; } }
        private int _width;
        public int Width { get { return _width; } set { _width = value; } }
        private int _height;
        public int Height { get { return _height; } set { _height = value; } }
        /// <summary>
        /// MaxScore is a float here, while ShapeModel uses a double.
        /// </summary>
        private float _maxScore;
        public float MaxScore { get { return _maxScore; } set { _maxScore = value; } }
    }
}
