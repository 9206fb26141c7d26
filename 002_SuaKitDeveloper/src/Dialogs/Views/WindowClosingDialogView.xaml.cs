/*
 * Closing-prompt window that reports the choice twice: DialogResult true, false or null, and
 * _result as a ResultForThreebuttonDialog value for save-and-close, skip-and-close or cancel.
 */
using TalmeVo;
using System.Windows;
using CyteVel.Dialogs;

namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// WindowClosingDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WindowClosingDialogView : MahApps.Metro.Controls.MetroWindow
    {
        public WindowClosingDialogView()
        {
            InitializeComponent();
        }

        private void BtSkip_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            _result = (int)ResultForThreebuttonDialog.SkipAndClose;
            Close();
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = null;
            _result = (int)ResultForThreebuttonDialog.Cancel;
            Close();
        }

        private void BtOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            _result = (int)ResultForThreebuttonDialog.SaveAndClose;
            Close();
        }

        /// <summary>
        /// Starts as SaveAndClose, so closing the window without pressing any button leaves this at
        /// the save choice.
        /// </summary>
        public int _result = (int)ResultForThreebuttonDialog.SaveAndClose;
    }
}
