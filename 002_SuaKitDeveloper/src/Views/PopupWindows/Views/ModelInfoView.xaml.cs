using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// ModelInfoView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ModelInfoView : MetroWindow
    {
        public ModelInfoView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// The train parameter of a model as the one row of its parameter DataGrid.
    /// </summary>
    public class ParameterRowConverter : IValueConverter
    {
        /// <summary>
        /// Wraps the object in a one-element array so the DataGrid shows it as one row; null gives
        /// no rows instead of a blank row.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null ? null : new[] { value };

        /// <summary>
        /// One-way only: grid edits are never written back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
