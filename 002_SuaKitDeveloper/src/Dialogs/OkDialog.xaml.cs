/*
 * Modal confirmation window whose only button marks the dialog accepted and closes it.
 */
using System.Windows;

namespace CyteVel.Dialogs
{
    /// <summary>
    /// OkDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OkDialog : MahApps.Metro.Controls.MetroWindow
    {
        public OkDialog()
        {
            InitializeComponent();
        }

        private void BtOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting true makes ShowDialog return true to the caller.
            DialogResult = true;
            Close();
        }
    }
}
