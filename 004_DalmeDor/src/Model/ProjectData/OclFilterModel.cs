/*
 * Holds the OCL filter's minimum width, minimum height and a condition number. Each raises a
 * change notice when set.
 */
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;

namespace DalmeDor.Model.ProjectData
{
    public class OclFilterModel : ObservableObject
    {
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
        private int _condition;
        public int Condition
        {
            get { return _condition; }
            set
            {
                _condition = value;
                RaisePropertyChanged("Condition");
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

        public OclFilterModel() { }

        /// <summary>
        /// MemberwiseClone copies the three int fields, so the copy's values are independent. It
        /// also copies the base class's fields, so handlers attached to the original's
        /// PropertyChanged event stay attached to the copy.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
