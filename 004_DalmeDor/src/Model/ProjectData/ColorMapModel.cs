/*
 * Pairs a gradient brush with a map option flag; neither setter raises PropertyChanged, so a bound
 * view sees a change only when it reads the value again.
 */
using GalaSoft.MvvmLight;
using System.Windows;
using System.Windows.Media;

namespace DalmeDor.Model.ProjectData
{
    public class ColorMapModel : ObservableObject
    {
        private LinearGradientBrush _brush;
        private bool _mapOption;
        public LinearGradientBrush Brush { get => _brush; set => _brush = value; }
        public bool MapOption { get => _mapOption; set => _mapOption = value; }
    }
}
