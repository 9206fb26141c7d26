using MahApps.Metro.Controls;
using System.Windows.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// RoiAlertView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RoiAlertView : MetroWindow
    {
        /// <summary>
        /// InitializeComponent builds the window from its XAML; named elements exist only
        /// afterward.
        /// </summary>
        public RoiAlertView()
        {
            InitializeComponent();
        }
    }
}
