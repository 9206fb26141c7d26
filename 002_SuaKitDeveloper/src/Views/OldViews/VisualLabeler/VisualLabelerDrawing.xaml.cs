/*
 * Code-behind for a user control that only loads its XAML; when its zoombox loads, the content is
 * fitted to the visible area, the view finder is hidden and hit testing is turned off, so the
 * drawing is shown at a fixed zoom.
 */
using System.Windows;
using System.Windows.Controls;

using DalmeDor.Model.ProjectData;
using System.Windows.Controls.Primitives;
using DalmeDor.Model.OldData.TrainModels;
using Xceed.Wpf.Toolkit.Zoombox;
using DalmeDor.Utility;

namespace CyteVel.Views.OldViews.VisualLabeler
{
    /// <summary>
    /// VisualLabelerDrawing.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class VisualLabelerDrawing : UserControl
    {
        public VisualLabelerDrawing()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Canvas 조절 event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Zoombox_Loaded(object sender, RoutedEventArgs e)
        {
            Zoombox zoombox = sender as Zoombox;
            zoombox.FitToBounds();
            zoombox.ViewFinder.Visibility = Visibility.Collapsed;
            // With hit testing off, mouse input no longer reaches the zoombox, so the user cannot
            // pan or zoom away from the fitted view.
            zoombox.IsHitTestVisible = false;
        }
    }
}
