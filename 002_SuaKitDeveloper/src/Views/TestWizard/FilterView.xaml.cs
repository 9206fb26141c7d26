using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TestWizard
{
    /// <summary>
    /// FilterView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FilterView : UserControl
    {
        /// <summary>
        /// Construction only loads the XAML.
        /// </summary>
        public FilterView()
        {
            InitializeComponent();
        }
    }
}
