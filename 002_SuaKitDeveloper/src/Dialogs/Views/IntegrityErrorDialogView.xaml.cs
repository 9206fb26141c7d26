using System.Windows;

namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// IntegrityErrorDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IntegrityErrorDialogView : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Code-behind only loads the XAML and sets no DialogResult.
        /// </summary>
        public IntegrityErrorDialogView()
        {
            InitializeComponent();
        }
    }
}
