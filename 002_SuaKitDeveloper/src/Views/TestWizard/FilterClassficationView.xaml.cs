using System.Windows.Controls;

namespace CyteVel.Views.TestWizard
{
    /// <summary>
    /// FilterClassficationView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FilterClassficationView : UserControl
    {
        /// <summary>
        /// Construction only loads the XAML.
        /// </summary>
        public FilterClassficationView()
        {
            InitializeComponent();
        }
    }
}
