/*
 * Shows a small window with a progress title. SetTitle stores the title and writes the label
 * synchronously through the application dispatcher, so it can be called from a non-UI thread.
 * DataContext is set to the window itself once it has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace CyteVel.Views.OldViews
{
    /// <summary>
    /// Interaction logic for SpinnerWindow.xaml
    /// </summary>
    public partial class SpinnerWindow : System.Windows.Window
    {
        public string ProgressTitle
        {
            get; set;
        }


        public SpinnerWindow()
        {
            InitializeComponent();

            this.Loaded += SpinnerWindow_Loaded;
        }

        private void SpinnerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;
        }

        /// <summary>
        /// ProgressTitle raises no change notification, so the label is written directly as well.
        /// </summary>
        public void SetTitle(string title)
        {
            ProgressTitle = title;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                titleTextBlock.Content = title;
            }));
        }
    }

}
