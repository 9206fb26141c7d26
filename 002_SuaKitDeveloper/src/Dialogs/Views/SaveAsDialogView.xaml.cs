namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// SaveAsDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SaveAsDialogView : System.Windows.Window
    {
        /// <summary>
        /// Derives from plain Window, unlike the MetroWindow dialogs around it.
        /// </summary>
        public SaveAsDialogView()
        {
            InitializeComponent();
        }
    }
}
