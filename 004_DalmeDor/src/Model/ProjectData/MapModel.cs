/*
 * Plain holder for a map file path and its pixel size; it is not observable, so nothing is
 * notified when a value changes.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace DalmeDor.Model.ProjectData
{
    public class MapModel
    {
        private string _mapPath;
        private int _width;
        private int _height;
        public string MapPath { get => _mapPath; set => _mapPath = value; }
        public int Width { get => _width; set => _width = value; }
        public int Height { get => _height; set => _height = value; }
    }
}
