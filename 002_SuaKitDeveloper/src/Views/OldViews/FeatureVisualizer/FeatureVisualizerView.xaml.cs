/*
 * Code-behind for a WPF view; the constructor calls InitializeComponent so the elements declared
 * in the matching XAML are created and connected.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    /// <summary>
    /// FeatureVisualizerView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FeatureVisualizerView
    {
        public FeatureVisualizerView()
        {
            InitializeComponent();
        }

        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
    }
}
