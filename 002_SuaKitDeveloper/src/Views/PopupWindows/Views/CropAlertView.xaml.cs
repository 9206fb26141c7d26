using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// CropAlertView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CropAlertView : MetroWindow
    {
        /// <summary>
        /// InitializeComponent loads the XAML; named elements stay null until it runs.
        /// </summary>
        public CropAlertView()
        {
            InitializeComponent();
        }
    }
}
