/*
 * Window code-behind that loads the XAML and passes the data grid's mouse-wheel events to a scroll
 * helper, with the grid as sender.
 */
using MahApps.Metro.Controls;
using System.Windows.Controls;
using System.Windows.Input;
using DalmeDor.Utility;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    public partial class FeatureVisualizerTrainWizardView : MetroWindow
    {
        public FeatureVisualizerTrainWizardView()
        {
            InitializeComponent();
        }

        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewerHelper.RaiseScrollEvent(sender as DataGrid, e);
        }
    }
}
