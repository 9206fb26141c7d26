using System.Windows.Controls;

namespace CyteVel.Views.TaskManager.TaskContents
{
    /// <summary>
    /// ProcessingEvaluateView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProcessingEvaluateView : UserControl
    {
        /// <summary>
        /// Builds the view from its XAML; named elements exist only afterward.
        /// </summary>
        public ProcessingEvaluateView()
        {
            InitializeComponent();
        }
    }
}
