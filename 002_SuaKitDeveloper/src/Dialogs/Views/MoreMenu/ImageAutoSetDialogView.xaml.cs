using System;
using System.Windows;

namespace CyteVel.Dialogs.Views.MoreMenu
{
    /// <summary>
    /// Interaction logic for ImageAutoSetDialogView.xaml
    /// </summary>
    public partial class ImageAutoSetDialogView : System.Windows.Controls.UserControl
    {
        public ImageAutoSetDialogView()
        {
            InitializeComponent();
        }
        private void DataGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            DalmeDor.Utility.ScrollViewerHelper.RaiseScrollEvent(sender as System.Windows.Controls.DataGrid, e);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool newValue = (bool)e.NewValue;
            if (newValue) // Visible
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
                {
                    this.RadioBtn_AssignByClass.Focus();
                }));
            }
        }
    }
}
