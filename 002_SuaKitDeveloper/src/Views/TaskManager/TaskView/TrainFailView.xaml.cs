using System.Windows.Controls;

namespace CyteVel.Views.TaskManager.TaskView
{
    /// <summary>
    /// TrainFailView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TrainFailView : UserControl
    {
        /// <summary>
        /// Builds the view from its XAML; named elements exist only afterward.
        /// </summary>
        public TrainFailView()
        {
            InitializeComponent();
        }
    }
}
