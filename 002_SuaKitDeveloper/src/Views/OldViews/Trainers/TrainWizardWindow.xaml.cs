/*
 * Code-behind for a MetroWindow that builds its layout from XAML and handles two preview
 * mouse-wheel events, leaving one unchanged and swallowing the other.
 */
using MahApps.Metro.Controls;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyteVel.Views.OldViews.Trainers
{
    /// <summary>
    /// Interaction logic for TrainWizardWindow.xaml
    /// </summary>
    public partial class TrainWizardWindow : MetroWindow
    {
        public TrainWizardWindow()
        {
            InitializeComponent();
        }

        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        private void CbNetworkCapaticy_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the tunnelling event handled stops ordinary MouseWheel handlers along the
            // route from running, so the wheel input is swallowed here.
            e.Handled=true;
        }
    }
}
