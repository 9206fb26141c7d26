/*
 * Code-behind for the report window that only loads its XAML-defined layout.
 */
using MahApps.Metro.Controls;
using System.Windows.Controls;

namespace CyteVel.Views.OldViews.Report
{
    public partial class ReportWindow : MetroWindow
    {
        public ReportWindow()
        {
            InitializeComponent();
        }
    }
}
