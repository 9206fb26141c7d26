/*
 * Describes a drawn shape for the IShape interface: ID, class number, class key, points, shape
 * name, stroke thickness, color text and score values. All are plain properties without change
 * notices.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Media;

namespace DalmeDor.Model.ProjectData
{
    public class ShapeModel : ObservableObject, IShape
    {
        public int ID { get; set; }
        private int _class;
        /// <summary>
        /// Each new instance gets a fresh Guid here, which a JSON read or a caller overwrites when
        /// a stored key is assigned.
        /// </summary>
        public Guid ClassPromaryKey { get; set; } = Guid.NewGuid();
        public int Class { get { return _class; } set { _class = value; } }
        private Point[] _points;
        public Point[] Points { get { return _points; } set { _points = value; } }
        private string _shape;
        public string Shape { get { return _shape; } set { _shape = value; } }
        private double _strokeThickness;
        public double StrokeThickness { get { return _strokeThickness; } set { _strokeThickness = value; } }
        public string Color { get; set; }
        public double MaxScore { get; set; }
        public double MaxUncertainty { get; set; }
    }
}
