/*
 * Code-behind of the project tab that forwards every view event to a command on the
 * ProjectUnitViewModel found in DataContext. The parameter is mostly the control, its Tag, its
 * text or the selected item. Run is the single gate for this and is shared with
 * OneClassLearningView, as is DrawingMenuClick. The confusion matrix grid reaches the view model
 * on each DataContext change and again on the grid's Loaded. ConfusionMatrixTableConverter turns
 * the bound ConfusionMatrixModel into a table view for that grid.
 */
using CyteVel.ViewModels;
using DalmeDor.Model.Evaluate;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace CyteVel.Views
{
    /// <summary>
    /// One project tab (classification, segmentation, detection). Forwards the view events to the ProjectUnitViewModel commands.
    /// </summary>
    public partial class ProjectUnitView : UserControl
    {
        public ProjectUnitView()
        {
            InitializeComponent();
            // The search-type ComboBoxes raise SelectionChanged before the grids' Loaded: hand the confusion matrix grid over with the DataContext.
            DataContextChanged += (s, e) => Run(ViewModel?.ConfusionMatrixDataGridLoadedCommand, ConfusionMatrixGrid);
        }

        /// <summary>
        /// Null while DataContext is unset or of another type; each handler then passes a null
        /// command to Run, which does nothing.
        /// </summary>
        private ProjectUnitViewModel ViewModel => DataContext as ProjectUnitViewModel;

        /// <summary>
        /// Executes only when a command exists and CanExecute accepts the same parameter, so
        /// handlers can call it during loading without null checks.
        /// </summary>
        internal static void Run(ICommand command, object parameter = null)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // Only the Loaded raised for this control itself triggers the commands; the
            // view-loaded command gets the event args, the image-grid command gets no parameter.
            if (e.OriginalSource != this) return;
            Run(ViewModel?.ViewLoadedCommand, e);
            Run(ViewModel?.ImageDataGridLoadedCommand);
        }

        private void OnDrop(object sender, DragEventArgs e) => Run(ViewModel?.DropImageCommand, e);
        private void OnImageSelectionChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.ImageSelectChangedCommand);
        private void OnImageDataGridLeftClick(object sender, MouseButtonEventArgs e) => Run(ViewModel?.ImageDataGridLeftClickCommand);
        /// <summary>
        /// Passes the sender's DataContext, not its selected value.
        /// </summary>
        private void OnSearchTypeChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.ChangedSearchTypeCommand, (sender as FrameworkElement)?.DataContext);
        private void OnPenThicknessChanged(object sender, RoutedPropertyChangedEventArgs<double> e) => Run(ViewModel?.PenThicknessChangedCommand, (sender as FrameworkElement)?.Tag);
        /// <summary>
        /// A checked toggle runs MenuCheckCommand and an unchecked one runs UnCheckCommand, both
        /// with the button's Tag; a sender that is not a ToggleButton counts as unchecked.
        /// </summary>
        internal static void DrawingMenuClick(ProjectUnitViewModel vm, object sender) => Run((sender as ToggleButton)?.IsChecked == true ? vm?.MenuCheckCommand : vm?.UnCheckCommand, (sender as FrameworkElement)?.Tag);
        private void OnDrawingMenuClick(object sender, RoutedEventArgs e) => DrawingMenuClick(ViewModel, sender);
        private void OnColorRangeChanged(object sender, RoutedPropertyChangedEventArgs<double> e) => Run(ViewModel?.ColorRangeChangedCommand);
        /// <summary>
        /// The index is sent as a string: the third entry gives "2", and no selection gives "-1".
        /// </summary>
        private void OnDisplayModeChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.DisplayModeChangedCommand, (sender as ComboBox)?.SelectedIndex.ToString());
        private void OnAreaBoxLoaded(object sender, RoutedEventArgs e)
        {
            var vm = ViewModel;
            // The Tag X, Y, W or H picks which area command receives the box; any other Tag is
            // ignored.
            switch ((sender as FrameworkElement)?.Tag as string)
            {
                case "X": Run(vm?.AreaXLoadedCommand, sender); break;
                case "Y": Run(vm?.AreaYLoadedCommand, sender); break;
                case "W": Run(vm?.AreaWLoadedCommand, sender); break;
                case "H": Run(vm?.AreaHLoadedCommand, sender); break;
            }
        }
        private void OnAreaTextChanged(object sender, TextChangedEventArgs e)
        {
            var box = sender as TextBox;
            var vm = ViewModel;
            switch (box?.Tag as string)
            {
                // box is non-null here, since a null box would have left the Tag null and matched
                // no case.
                case "X": Run(vm?.AreaChangeXCommand, box.Text); break;
                case "Y": Run(vm?.AreaChangeYCommand, box.Text); break;
                case "W": Run(vm?.AreaChangeWCommand, box.Text); break;
                case "H": Run(vm?.AreaChangeHCommand, box.Text); break;
            }
        }
        private void OnTextBoxFocus(object sender, RoutedEventArgs e) => Run(ViewModel?.TextBoxFocusCommand);
        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e) => Run(ViewModel?.TextBoxLostFocusCommand);
        private void OnAreaFocus(object sender, RoutedEventArgs e) => Run(ViewModel?.AreaFocusCommand);
        private void OnAreaLostFocus(object sender, RoutedEventArgs e) => Run(ViewModel?.AreaLostFocusCommand);
        /// <summary>
        /// The view model gets the raw event args, so it can set Handled to reject a character.
        /// </summary>
        private void OnAreaPreviewTextInput(object sender, TextCompositionEventArgs e) => Run(ViewModel?.ValidateNumericInputCommand, e);
        // Every click assigns the class, also a click on the class already selected (to the next image).
        private void OnClassClicked(object sender, MouseButtonEventArgs e) => Run(ViewModel?.ClassSelectionChangedCommand, (ItemsControl.ContainerFromElement((ListBox)sender, e.OriginalSource as DependencyObject) as ListBoxItem)?.DataContext);
        /// <summary>
        /// Loaded handlers pass the grid itself as parameter, here and for the user label, user
        /// mask, detect label and confusion matrix grids.
        /// </summary>
        private void OnTagGridLoaded(object sender, RoutedEventArgs e) => Run(ViewModel?.TagLoadedCommand, sender);
        /// <summary>
        /// Sends the selected row item, which is null when the selection is cleared.
        /// </summary>
        private void OnTagSelectionChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.TagSelectionChangedCommand, (sender as DataGrid)?.SelectedItem);
        /// <summary>
        /// Sends the item of the row about to be edited.
        /// </summary>
        private void OnTagBeginningEdit(object sender, DataGridBeginningEditEventArgs e) => Run(ViewModel?.TagFocusCommand, e.Row.Item);
        private void OnTagCellEditEnding(object sender, DataGridCellEditEndingEventArgs e) => Run(ViewModel?.TagLostFocusCommand);
        private void OnUserLabelGridLoaded(object sender, RoutedEventArgs e) => Run(ViewModel?.UserLabelDataGridLoadedCommand, sender);
        private void OnUserLabelSelectionChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.UserLabelSelectionChangedCommand);
        private void OnUserMaskGridLoaded(object sender, RoutedEventArgs e) => Run(ViewModel?.UserMaskDataGridLoadedCommand, sender);
        private void OnUserMaskSelectionChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.UserMaskSelectionChangedCommand);
        private void OnDetectLabelGridLoaded(object sender, RoutedEventArgs e) => Run(ViewModel?.DetectLabelDataGridLoadedCommand, sender);
        private void OnDetectLabelSelectionChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.DetectLabelSelectionChangedCommand);
        private void OnModelSelectionChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.ModelSelectionChangedCommand);
        /// <summary>
        /// Only a string selection reaches the command; other item types arrive as null.
        /// </summary>
        private void OnResultTargetChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.ResultTargetTypeChangedCommand, (sender as ComboBox)?.SelectedItem as string);
        private void OnConfusionMatrixGridLoaded(object sender, RoutedEventArgs e) => Run(ViewModel?.ConfusionMatrixDataGridLoadedCommand, sender);
        private void OnMatrixSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e) => Run(ViewModel?.MatrixSelectedCellsChangedCommand, e);
        private void OnMatrixTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            // The view model changes the values first; refreshing afterwards makes the converter
            // rebuild the table from them.
            Run(ViewModel?.ChangedMatrixTypeCommand);
            ConfusionMatrixGrid.GetBindingExpression(ItemsControl.ItemsSourceProperty)?.UpdateTarget(); // same matrix object, new values
        }
        private void OnGraphDataChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.ChangedGraphDataTypeCommand, (sender as ComboBox)?.SelectedItem);
        private void OnGraphTypeChanged(object sender, SelectionChangedEventArgs e) => Run(ViewModel?.ChangedGraphTypeCommand);
    }

    /// <summary>
    /// Confusion matrix shown as a table: first column the actual class, one column per predicted class.
    /// </summary>
    public class ConfusionMatrixTableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything but a ConfusionMatrixModel, including null, gives no table, which leaves
            // the grid empty.
            var matrix = value as ConfusionMatrixModel;
            if (matrix == null)
                return null;
            // Column headers, row headers and values go to the generator together. The table's
            // DefaultView is what the DataGrid binds to, and a null table also yields null.
            return new ConfusionMatrixGenerator(matrix.ConfusionMatrixColumnHeaders, matrix.ConfusionMatrixRowHeaders, matrix.ConfusionMatrixValues, true)
                .GenerateConfusionMatrix()?.DefaultView;
        }

        /// <summary>
        /// Binding.DoNothing leaves the source untouched, so edits in the grid never flow back into
        /// the matrix.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
