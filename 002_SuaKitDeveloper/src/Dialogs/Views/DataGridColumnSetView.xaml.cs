/*
 * Code-behind for a Metro-styled window; the constructor only loads the XAML layout and no
 * handlers are defined here.
 */
using TalmeVo.Localization;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// DataGridColumnSetView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DataGridColumnSetView : MahApps.Metro.Controls.MetroWindow
    {  

        public DataGridColumnSetView()
        {
            InitializeComponent();
        }
    }
}
