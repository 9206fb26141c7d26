using System.Windows.Controls;

namespace CyteVel.Views.TestWizard
{
    /// <summary>
    /// SelectProjectView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectProjectView : UserControl
    {
        /// <summary>
        /// Builds the view from its XAML; named elements exist only afterward.
        /// </summary>
        public SelectProjectView()
        {
            InitializeComponent();
        }
    }
}
