/*
 * Code-behind that keeps two radio buttons and the view model's SelectedAssignBy string in step
 * through each button's Tag. It also forwards DataGrid wheel events to a scroll helper and focuses
 * the class radio button whenever the control becomes visible.
 */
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

        private void AssignBy_Checked(object sender, RoutedEventArgs e)
        {
            // Copies the checked button's Tag into the view model; the hard cast assumes this
            // handler is attached only to RadioButtons.
            if (DataContext is CyteVel.Dialogs.ViewModels.MoreMenu.ImageAutoSetDialogViewModel viewModel)
                viewModel.SelectedAssignBy = (string)((System.Windows.Controls.RadioButton)sender).Tag;
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool newValue = (bool)e.NewValue;
            if (newValue) // Visible
            {
                if (DataContext is CyteVel.Dialogs.ViewModels.MoreMenu.ImageAutoSetDialogViewModel viewModel)
                    (viewModel.SelectedAssignBy == (string)RadioBtn_AssignByClass.Tag ? RadioBtn_AssignByClass : RadioBtn_AssignByImageTag).IsChecked = true;

                // Focus is deferred to ContextIdle so it runs after the newly visible control has
                // finished layout.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
                {
                    this.RadioBtn_AssignByClass.Focus();
                }));
            }
        }
    }
}
