using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// ClassEditView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ClassEditView : MetroWindow
    {
        public ClassEditView()
        {
            InitializeComponent();
        }
    }
}
