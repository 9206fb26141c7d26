/*
 * Code-behind that, whenever the control becomes visible, focuses the file name text box and hands
 * its class DataGrid to the current view model. Two view model types are handled: the unqualified
 * LabelingByFileNameDialogViewModel gets the grid through a property, while the MoreMenu one
 * receives it through ClassDataGridLoadedCommand. A null or other DataContext gets no grid.
 */
using System;
using CyteVel.Views.OldViews.FeatureVisualizer;
using System.Windows;

namespace CyteVel.Dialogs.Views.MoreMenu
{
    /// <summary>
    /// LabelingByNameDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelingByNameDialogView : System.Windows.Controls.UserControl
    {
        #region Constructor
        public LabelingByNameDialogView()
        {
            InitializeComponent();
        }
        #endregion

        #region Control Event Handling
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool newValue = (bool)e.NewValue;
            if (newValue) // Visible
            {
                // Deferred to ContextIdle so focus lands after the newly visible layout is ready.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
                {
                    this.fileNameText.Focus();
                }));

                // Set DataGrid Control to FileLabeling view Model
                if (this.DataContext != null)
                {
                    // The unqualified type is tested first, and the grid is handed over again on
                    // every show, not just the first.
                    if (this.DataContext is LabelingByFileNameDialogViewModel)
                    {
                        var dataContext = this.DataContext as LabelingByFileNameDialogViewModel;
                        dataContext.ClassDataGrid = this.classDataGrid;
                    }
                    else if (this.DataContext is CyteVel.Dialogs.ViewModels.MoreMenu.LabelingByFileNameDialogViewModel moreMenuContext)
                    {
                        // Execute is called directly, without checking CanExecute first.
                        moreMenuContext.ClassDataGridLoadedCommand.Execute(this.classDataGrid);
                    }
                }
            }
        }
        #endregion
    }
}
