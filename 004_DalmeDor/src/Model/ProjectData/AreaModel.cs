/*
 * Keeps a rectangular area both as four integer properties and as a WPF Rect. Every property
 * setter raises a change notification so that bound views update.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace DalmeDor.Model.ProjectData
{
    public class AreaModel : ObservableObject
    {
        private bool _alreadySet;
        public bool AlreadySet
        {
            get => _alreadySet;
            set
            {
                _alreadySet = value;
                RaisePropertyChanged("AlreadySet");
            }
        }

        private int _posX;
        public int PosX
        {
            get => _posX;
            set
            {
                _posX = value;
                RaisePropertyChanged("PosX");
            }
        }

        private int _posY;
        public int PosY
        {
            get => _posY;
            set
            {
                _posY = value;
                RaisePropertyChanged("PosY");
            }
        }

        private int _width;
        public int Width
        {
            get => _width;
            set
            {
                _width = value;
                RaisePropertyChanged("Width");
            }
        }

        private int _height;
        public int Height
        {
            get => _height;
            set
            {
                _height = value;
                RaisePropertyChanged("Height");
            }
        }


        private Rect _data;
        public Rect Data
        {
            get => _data;
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }



        /// <summary>
        /// The parameterless constructor leaves every coordinate at zero, AlreadySet false and Data
        /// as an all-zero Rect.
        /// </summary>
        public AreaModel() { }
        public AreaModel(int x, int y, int w, int h)
        {
            PosX = x;
            PosY = y;
            Width = w;
            Height = h;

            // Data is built once from the constructor arguments. Later changes to PosX, PosY,
            // Width or Height do not update it, and setting Data does not update them. A WPF Rect
            // throws ArgumentException for a negative width or height, so w and h must be zero or
            // more here.
            Data = new Rect(x, y, w, h);

        }


    }
}
