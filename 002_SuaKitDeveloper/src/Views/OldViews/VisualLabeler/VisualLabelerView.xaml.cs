/*
 * Code-behind for a WPF user control that builds its visual tree from the XAML markup when it is
 * constructed.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace CyteVel.Views.OldViews.VisualLabeler
{
    /// <summary>
    /// VisualLabelerView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class VisualLabelerView : UserControl
    {
        #region Constructors

        public VisualLabelerView()
        {
            // Loads the compiled XAML and wires its named elements and handlers, so it must run
            // before any of them are used.
            InitializeComponent();
        }

        #endregion Constructors

        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
    }
}
