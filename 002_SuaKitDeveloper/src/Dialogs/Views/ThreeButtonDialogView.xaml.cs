/*
 * Three-button window that stores the choice as an integer code in Result before closing: 0
 * cancel, 1 don't save, 2 save.
 */
using TalmeVo.Localization;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// ThreeButtonDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ThreeButtonDialogView : MahApps.Metro.Controls.MetroWindow
    {
        public ThreeButtonDialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to 0, so closing the window without pressing a button reads as cancel.
        /// </summary>
        public int Result;

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = 0;
            this.Close();
        }

        private void BtDontSave_Click(object sender, RoutedEventArgs e)
        {
            Result = 1;
            this.Close();
        }

        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            Result = 2;
            this.Close();
        }
    }
}
