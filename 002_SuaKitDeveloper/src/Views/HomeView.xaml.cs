/*
 * Hosts the home screen and, once loaded, runs the HomeViewModel's loaded command.
 */
using GalaSoft.MvvmLight.Messaging;
using TalmeVo.Localization;
using System.Windows.Controls;
using System.Windows;
using DalmeDor.Message;

namespace CyteVel.Views
{
    /// <summary>
    /// Interaction logic for HomeView.xaml
    /// </summary>
    public partial class HomeView : UserControl
    {
        public HomeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When DataContext is not a HomeViewModel, the null check skips the command and nothing
        /// happens.
        /// </summary>
        private void OnHomeViewLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.HomeViewModel)?.HomeViewLoadedCommand.Execute(null);
        }
    }
}
