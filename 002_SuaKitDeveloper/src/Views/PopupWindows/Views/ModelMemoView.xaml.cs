using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// ModelMemoView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ModelMemoView : MetroWindow
    {
        /// <summary>
        /// The window is built entirely from its XAML through InitializeComponent.
        /// </summary>
        public ModelMemoView()
        {
            InitializeComponent();
        }
    }
}
