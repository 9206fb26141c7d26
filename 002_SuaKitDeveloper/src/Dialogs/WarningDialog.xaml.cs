/*
 * Warning window whose OK button only closes it, leaving DialogResult unset, so it informs and
 * returns no choice.
 */
using System.Windows;

namespace CyteVel.Dialogs
{
    /// <summary>
    /// WarningDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WarningDialog : MahApps.Metro.Controls.MetroWindow
    {
        public WarningDialog()
        {
            InitializeComponent();
        }

        private void BtOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
