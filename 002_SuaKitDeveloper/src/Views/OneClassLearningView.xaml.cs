/*
 * Code-behind of the one-class learning tab that turns each view event into a command on the
 * ProjectUnitViewModel held in DataContext. It reuses ProjectUnitView.Run, so a missing view model
 * or a command that fails CanExecute is skipped without error. The numeric text boxes (threshold,
 * minimum width and minimum height) first report the lost focus like any other box, then send
 * their text to their own command.
 */
using CyteVel.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views
{
    /// <summary>
    /// One-class learning project tab: images, drawing, models and the defect score threshold graph.
    /// </summary>
    public partial class OneClassLearningView : UserControl
    {
        public OneClassLearningView()
        {
            InitializeComponent();
        }

        private ProjectUnitViewModel ViewModel => DataContext as ProjectUnitViewModel;

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded raised for an element other than this control is ignored, so the view-loaded
            // commands run only for the tab itself.
            if (e.OriginalSource != this) return;
            ProjectUnitView.Run(ViewModel?.ViewLoadedCommand, e);
            ProjectUnitView.Run(ViewModel?.ImageDataGridLoadedCommand);
        }

        private void OnDrop(object sender, DragEventArgs e) => ProjectUnitView.Run(ViewModel?.DropImageCommand, e);
        private void OnDrawingMenuClick(object sender, RoutedEventArgs e) => ProjectUnitView.DrawingMenuClick(ViewModel, sender);
        private void OnImageSelectionChanged(object sender, SelectionChangedEventArgs e) => ProjectUnitView.Run(ViewModel?.ImageSelectChangedCommand);
        private void OnModelSelectionChanged(object sender, SelectionChangedEventArgs e) => ProjectUnitView.Run(ViewModel?.ModelSelectionChangedCommand);
        private void OnTextBoxFocus(object sender, RoutedEventArgs e) => ProjectUnitView.Run(ViewModel?.TextBoxFocusCommand);
        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e) => ProjectUnitView.Run(ViewModel?.TextBoxLostFocusCommand);
        /// <summary>
        /// The text goes over as typed; a sender that is not a TextBox sends null.
        /// </summary>
        private void OnThresholdLostFocus(object sender, RoutedEventArgs e) { OnTextBoxLostFocus(sender, e); ProjectUnitView.Run(ViewModel?.OCLDefectScoreThresholdChangedCommand, (sender as TextBox)?.Text); }
        private void OnOclMinWidthLostFocus(object sender, RoutedEventArgs e) { OnTextBoxLostFocus(sender, e); ProjectUnitView.Run(ViewModel?.OCLMinWChangedCommand, (sender as TextBox)?.Text); }
        private void OnOclMinHeightLostFocus(object sender, RoutedEventArgs e) { OnTextBoxLostFocus(sender, e); ProjectUnitView.Run(ViewModel?.OCLMinHChangedCommand, (sender as TextBox)?.Text); }
        private void OnSizeConditionChanged(object sender, SelectionChangedEventArgs e) => ProjectUnitView.Run(ViewModel?.SizeConditionChangedCommand);

        private void OnDefectScoreModeChanged(object sender, RoutedEventArgs e)
        {
            var vm = ViewModel;
            if (vm == null) return;
            // Tag must hold an integer string, or int.Parse throws: a button tagged "1" sets mode
            // 1. The mode is stored before the command runs, so the command reads the new value.
            vm.DefectScoreMode = int.Parse((string)((FrameworkElement)sender).Tag);
            ProjectUnitView.Run(vm.DefectScoreModeChangedCommand);
        }
    }
}
