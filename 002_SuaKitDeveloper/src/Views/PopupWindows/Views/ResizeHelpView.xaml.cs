/*
 * Shows a help popup owned by the application's main window. The window becomes its own data
 * context once loaded, and its button closes it.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// ResizeHelpView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ResizeHelpView : MetroWindow
    {
        public string CurrentCulture { get; set; }
        public ResizeHelpView()
        {
            this.Owner = Application.Current.MainWindow;
            this.InitializeComponent();
            this.Loaded += ResizeHelpView_Loaded;
        }

        private void ResizeHelpView_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on Loaded, after the constructor, so bindings in the window can read its
            // own properties such as CurrentCulture.
            this.DataContext = this;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
