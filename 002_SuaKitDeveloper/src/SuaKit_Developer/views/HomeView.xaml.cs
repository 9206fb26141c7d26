using GalaSoft.MvvmLight.Messaging;
using SuaKitLocalization;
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
    }
}
