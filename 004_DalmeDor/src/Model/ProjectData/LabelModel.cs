/*
 * Represents one label on an image: a key, number, class, shape, size, position, and scores such
 * as max score, IOU and uncertainty. Most setters raise a change notice on every assignment, but
 * PrimaryKey, Shape and IsAllApplied do not. Clone copies the label through JSON.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace DalmeDor.Model.ProjectData
{
    public class LabelModel : ObservableObject, ICloneable
    {
        private Guid _primaryKey;
        private int _num;
        private ClassModel _class;
        private ShapeModel _shape;
        /// <summary>
        /// Size and Point are the WPF types from System.Windows, so their values are doubles.
        /// </summary>
        private Size _size;
        private Point _position;
        private double _maxScore;
        private double _iou;
        private double _maxIOU;
        private bool _isAllApplied;
        private double _MaxUncertainty;

        public Guid PrimaryKey
        {
            get { return _primaryKey; }
            set
            {
                _primaryKey = value;
            }
        }
        public int Num
        {
            get { return _num; }
            set
            {
                _num = value;
                RaisePropertyChanged("Num");
            }
        }
        public ClassModel Class
        {
            get { return _class; }
            set
            {
                _class = value;
                RaisePropertyChanged("Class");
            }
        }
        /// <summary>
        /// Replacing the shape raises no notice, so a view showing the shape must be refreshed some
        /// other way.
        /// </summary>
        public ShapeModel Shape
        {
            get { return _shape; }
            set
            {
                _shape = value;
            }
        }
        public Size Size
        {
            get { return _size; }
            set
            {
                _size = value;
                RaisePropertyChanged("Size");
            }
        }
        public Point Position
        {
            get { return _position; }
            set
            {
                _position = value;
                RaisePropertyChanged("Position");
            }
        }
        public double MaxScore
        {
            get { return _maxScore; }
            set
            {
                _maxScore = value;
                RaisePropertyChanged("MaxScore");
            }
        }
        public double IOU
        {
            get { return _iou; }
            set
            {
                _iou = value;
                RaisePropertyChanged("IOU");
            }
        }
        public double MaxIOU
        {
            get { return _maxIOU; }
            set
            {
                _maxIOU = value;
                RaisePropertyChanged("MaxIOU");
            }
        }
        public double MaxUncertainty
        {
            get { return _MaxUncertainty; }
            set
            {
                _MaxUncertainty = value;
                RaisePropertyChanged("MaxUncertainty");
            }
        }

        public bool IsAllApplied { get { return _isAllApplied; } set { _isAllApplied = value; } }

        /// <summary>
        /// Each new label gets a fresh Guid as its key.
        /// </summary>
        public LabelModel() { PrimaryKey = Guid.NewGuid(); }

        /// <summary>
        /// Serializes the label to JSON and reads it back. The deserializer runs the constructor,
        /// which makes a new key, and then sets PrimaryKey from the JSON, so the copy keeps the
        /// source's key. Class and shape are rebuilt as new objects, as far as they serialize. Any
        /// exception is swallowed and null is returned, so callers must check before use.
        /// </summary>
        public object Clone()
        {
            try
            {
                return JsonConvert.DeserializeObject<LabelModel>(JsonConvert.SerializeObject(this));
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
