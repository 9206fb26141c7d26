using MahApps.Metro.Controls;

namespace CyteVel.Views.OldViews.Trainers
{
    /// <summary>
    /// The training progress window of the Visual Labeler and the Feature Visualizer (DataContext: TrainWindowViewModel).
    /// </summary>
    public partial class TrainWindow : MetroWindow
    {
        /// <summary>
        /// This only loads the XAML; all behaviour lives in the view model.
        /// </summary>
        public TrainWindow()
        {
            InitializeComponent();
        }
    }
}
