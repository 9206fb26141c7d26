/*
 * Holds one class's weight entry: a key, a number, a colour string, a name and an integer weight.
 * Only PrimaryKey and Weight raise change notifications. Num, Color and Name store their values
 * silently, so a bound view does not see later changes to them.
 */
namespace DalmeDor.Model.Train
{
    using GalaSoft.MvvmLight;
    using System;

    public class ClassWeightModel : ObservableObject
    {
        /// <summary>
        /// This stays Guid.Empty until a caller assigns a key, because the parameterless
        /// constructor sets nothing.
        /// </summary>
        private Guid _PrimaryKey = Guid.Empty;
        private int _num;
        private string _color;
        private string _name;
        private int _weight;

        public Guid PrimaryKey
        {
            get
            {
                return _PrimaryKey;
            }

            set
            {
                _PrimaryKey = value;
                RaisePropertyChanged("PrimaryKey");
            }
        }

        public int Num
        {
            get
            {
                return _num;
            }

            set
            {
                _num = value;
            }
        }

        public string Color
        {
            get
            {
                return _color;
            }

            set
            {
                _color = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// A plain int with no range check here, so any value, negative included, is stored and
        /// announced.
        /// </summary>
        public int Weight
        {
            get
            {
                return _weight;
            }

            set
            {
                _weight = value;
                RaisePropertyChanged("Weight");
            }
        }

        public ClassWeightModel()
        {
            
        }

    }
}
