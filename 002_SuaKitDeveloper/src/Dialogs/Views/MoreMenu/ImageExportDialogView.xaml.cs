/*
 * Code-behind for a user control that loads its XAML and, each time the control becomes visible,
 * moves keyboard focus to the browse button. The focus call is queued at ContextIdle priority so
 * it runs after the newly visible layout has settled.
 */
using System;
using System.Windows;

namespace CyteVel.Dialogs.Views.MoreMenu
{
    /// <summary>
    /// Interaction logic for ImageExportDialogView.xaml
    /// </summary>
    public partial class ImageExportDialogView : System.Windows.Controls.UserControl
    {
        public ImageExportDialogView()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool newValue = (bool)e.NewValue;
            if (newValue) // Visible
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
                {
                    this.btnBrowse.Focus();
                }));
            }
        }
    }
}
