/*
 * Code-behind that routes both a mouse pick and a selection change in the project list to the view
 * model's ProjectSelectionChangedCommand through ProjectUnitView.Run.
 */
using CyteVel.ViewModels;
using System.Windows.Controls;

namespace CyteVel.Views
{
    /// <summary>
    /// The project page: the home screen and the open project tabs (DataContext: ProjectViewModel).
    /// </summary>
    public partial class ProjectView : UserControl
    {
        public ProjectView()
        {
            InitializeComponent();
        }

        private void OnProjectPicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Passes null when the DataContext is not a ProjectViewModel.
            ProjectUnitView.Run((DataContext as ProjectViewModel)?.ProjectSelectionChangedCommand);
        }

        private void OnProjectSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so this skips events raised by selectors nested inside the
            // items.
            if (e.OriginalSource == sender)
                ProjectUnitView.Run((DataContext as ProjectViewModel)?.ProjectSelectionChangedCommand);
        }
    }
}
