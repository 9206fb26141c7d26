/*
 * Holds one anchor box's width and height as observable values. Each setter stores the value and
 * raises a change notification under its own property name. The constructor assigns through those
 * setters, not the fields, so both notifications also run at creation.
 */
namespace DalmeDor.Model.Train
{
    using GalaSoft.MvvmLight;

    public class AnchorBoxSizeModel : ObservableObject
    {
        private double _Width;
        private double _Height;

        public double Width
        {
            get
            {
                return _Width;
            }

            set
            {
                _Width = value;
                RaisePropertyChanged("Width");
            }

        }

        public double Height
        {
            get
            {
                return _Height;
            }

            set
            {
                _Height = value;
                RaisePropertyChanged("Height");
            }

        }

        public AnchorBoxSizeModel(double Width, double Height)
        {
            this.Width = Width;
            this.Height = Height;
        }
    }
}
