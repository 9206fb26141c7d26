/*
 * Code-behind for the overwrite dialog window; it only loads its markup.
 */
using MahApps.Metro.Controls;

namespace CyteVel.Dialogs.Views.Image
{
    public partial class OverWriteDataView : MetroWindow
    {
        public OverWriteDataView()
        {
            InitializeComponent();
        }
    }
}
