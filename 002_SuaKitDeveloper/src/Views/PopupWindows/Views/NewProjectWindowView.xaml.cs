using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// NewProjectWindowView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NewProjectWindowView : MetroWindow
    {
        /// <summary>
        /// All layout and named elements come from the XAML via InitializeComponent.
        /// </summary>
        public NewProjectWindowView()
        {
            InitializeComponent();
        }
    }
}
