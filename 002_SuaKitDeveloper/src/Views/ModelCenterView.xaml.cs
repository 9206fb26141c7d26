/*
 * Hosts the model center and keeps the wizard panel as wide as its scroll viewer.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views
{
    /// <summary>
    /// Interaction logic for ModelCenterView.xaml
    /// </summary>
    public partial class ModelCenterView : UserControl
    {
        private const ushort TRAIN_WIZARD_MIN_WIDTH = 800;

        public ModelCenterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The panel follows the viewer only above 800. A viewer width of 1200 sets the panel to
        /// 1200, while 700 leaves the panel at its last width, so the viewer can scroll.
        /// </summary>
        private void ModelCenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //Adjust width when resize window
            if (PART_ScrollViewerWizard.ActualWidth > TRAIN_WIZARD_MIN_WIDTH)
            {
                PART_WizardPanel.Width = PART_ScrollViewerWizard.ActualWidth;
            }
        }
    }
}
