namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// ProjectCopyDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProjectCopyDialog : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Code-behind only loads the XAML and sets no DialogResult.
        /// </summary>
        public ProjectCopyDialog()
        {
            InitializeComponent();
        }
    }
}
