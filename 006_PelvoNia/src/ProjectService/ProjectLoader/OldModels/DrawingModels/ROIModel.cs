/*
 * A rectangle given as a WPF Size and Position, both zero by default. ImageModel uses it for ROI
 * and CROP.
 */
using System.Windows;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    public class ROIModel : IROIModel
    {
        public Size Size { get; set; } = new Size();
        public Point Position { get; set; } = new Point();

        public ROIModel() { }
    }
}
