/*
 * Holds per-class test settings as bindable properties whose setters raise change notification
 * under the property's name. The settings are type, name, color, weight, minimum size, a filter
 * operator, minimum score and uncertainty. Clone builds a new instance by copying each of the ten
 * properties, so edits to the copy do not reach the original.
 */
using GalaSoft.MvvmLight;
using DalmeDor.Model.ProjectData;
using System;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class TestParameterModel : ObservableObject, ICloneable
    {
        private int _num;
        public int Num
        {
            get { return _num; }
            set
            {
                _num = value;
                RaisePropertyChanged("Num");
            }
        }

        private ClassType _classType;
        public ClassType ClassType
        {
            get { return _classType; }
            set
            {
                _classType = value;
                RaisePropertyChanged("ClassType");
            }
        }
        /// <summary>
        /// Name and color start as empty strings rather than null.
        /// </summary>
        private string _className = "";
        public string ClassName
        {
            get { return _className; }
            set
            {
                _className = value;
                RaisePropertyChanged("ClassName");
            }
        }
        private string _color = "";
        public string Color
        {
            get { return _color; }
            set
            {
                _color = value;
                RaisePropertyChanged("Color");
            }
        }

        /// <summary>
        /// Weight and Uncertainty both default to 1, while MinWidth, MinHeight and MinScore default
        /// to 0.
        /// </summary>
        private int _weight = 1;
        public int Weight
        {
            get { return _weight; }
            set
            {
                _weight = value;
                RaisePropertyChanged("Weight");
            }
        }

        private int _minWidth;
        public int MinWidth
        {
            get { return _minWidth; }
            set
            {
                _minWidth = value;
                RaisePropertyChanged("MinWidth");
            }
        }
        private int _minHeight;
        public int MinHeight
        {
            get { return _minHeight; }
            set
            {
                _minHeight = value;
                RaisePropertyChanged("MinHeight");
            }
        }

        private FilterOperatorTypes _operatorType;
        public FilterOperatorTypes OperatorType
        {
            get { return _operatorType; }
            set
            {
                _operatorType = value;
                RaisePropertyChanged("OperatorType");
            }
        }

        private double _minScore;
        public double MinScore
        {
            get { return _minScore; }
            set
            {
                _minScore = value;
                RaisePropertyChanged("MinScore");
            }
        }

        private double _uncertainty = 1;
        public double Uncertainty
        {
            get { return _uncertainty; }
            set
            {
                _uncertainty = value;
                RaisePropertyChanged("Uncertainty");
            }
        }


        /// <summary>
        /// Returns object to satisfy ICloneable, so callers cast the result back to
        /// TestParameterModel. A property added to the class keeps its default in the copy unless
        /// it is also listed here. The initializer goes through each setter, raising one
        /// notification per property on the new instance before anything can subscribe to it.
        /// </summary>
        public object Clone()
        {
            return new TestParameterModel
            {
                Num = this.Num,
                ClassType = this.ClassType,
                ClassName = this.ClassName,
                Color = this.Color,
                Weight = this.Weight,
                MinWidth = this.MinWidth,
                MinHeight = this.MinHeight,
                OperatorType = this.OperatorType,
                MinScore = this.MinScore,
                Uncertainty = this.Uncertainty,
            };
        }
    }
}
