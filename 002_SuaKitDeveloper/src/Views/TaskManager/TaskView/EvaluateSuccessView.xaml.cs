using System.Windows.Controls;

namespace CyteVel.Views.TaskManager.TaskView
{
    /// <summary>
    /// EvaluateSuccessView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EvaluateSuccessView : UserControl
    {
        /// <summary>
        /// Builds the view from its XAML; named elements exist only afterward.
        /// </summary>
        public EvaluateSuccessView()
        {
            InitializeComponent();
        }
    }
}
