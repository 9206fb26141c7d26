using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// ClassEditView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ClassEditView : MetroWindow
    {
        /// <summary>
        /// Construction only loads the XAML; the one handler below needs a FrameworkElement sender,
        /// or the cast throws.
        /// </summary>
        public ClassEditView()
        {
            InitializeComponent();
        }

        // Only a change the user makes (the binding sets the first value before the class grid is loaded).
        private void OnOpacityChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (((System.Windows.FrameworkElement)sender).IsLoaded)
                (DataContext as CyteVel.Views.PopupWindows.ViewModels.ClassEditWindowViewModel)?.ColorOpacityChangedCommand.Execute(e);
        }
    }
}
