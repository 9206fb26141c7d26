/*
 * Holds a processing grid and a waiting grid, and the two focus handlers clear each other's
 * selection when a grid gains focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TaskManager
{
    /// <summary>
    /// TaskProcessingView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TaskProcessingView : UserControl
    {
        public TaskProcessingView()
        {
            InitializeComponent();
        }

        private void Dg_Processing_GotFocus(object sender, RoutedEventArgs e)
        {
            // SelectedIndex -1 means no row is selected.
            this.dg_WaitingList.SelectedIndex = -1;
        }

        private void Dg_WaitingList_GotFocus(object sender, RoutedEventArgs e)
        {
            this.dg_Processing.SelectedIndex = -1;
        }
    }
}
