/*
 * Metro-styled confirmation window that records the pressed button both in the standard
 * DialogResult and in a nullable three-state result, where null stands for skip.
 */
namespace CyteVel.Dialogs.Views
{
    using System.Windows;

    /// <summary>
    /// OkCancelDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OkCancelDialogView : MahApps.Metro.Controls.MetroWindow
    {
        public bool? DialogResultOfThreeState { get => _DialogResultOfThreeState; }
        /// <summary>
        /// Starts null, so closing the window from its title bar reads the same as skip.
        /// </summary>
        private bool? _DialogResultOfThreeState = null;

        public OkCancelDialogView()
        {
            InitializeComponent();
            // Hidden by default, so BtSkip_Click only runs once a caller makes the button visible.
            btSkip.Visibility = Visibility.Collapsed;
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            _DialogResultOfThreeState = false;
            Close();
        }

        private void BtOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            _DialogResultOfThreeState = true;
            Close();
        }

        private void BtSkip_Click(object sender, RoutedEventArgs e)
        {
            _DialogResultOfThreeState = null;
            Close();
        }
    }
}
