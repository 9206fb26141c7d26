using System.Collections.Generic;
using System.Windows.Input;
using DalmeDor.Model.ProjectData;

namespace PelvoNia.DrawingService.Shape
{
    /// <summary>
    /// Drawing figures worked out from label data (the labels of a loaded project carry only their shape).
    /// </summary>
    public class DrawingHelper
    {
        private static DrawingHelper _instance;

        public static DrawingHelper Instance => _instance ?? (_instance = new DrawingHelper());

        /// <summary>
        /// Sets each label's Position and Size to the area its shape covers, as drawing it does (DrawData.GetInfo).
        /// </summary>
        public void DetermineUserLabelArea(List<LabelModel> labels)
        {
            foreach (var label in labels)
            {
                // Labels with no shape or no points are skipped and keep their current Position
                // and Size.
                if (label.Shape?.Points == null || label.Shape.Points.Length == 0)
                    continue;

                var points = new StylusPointCollection();
                foreach (var point in label.Shape.Points)
                    points.Add(new StylusPoint(point.X, point.Y));

                // The area is measured as a Line-mode mask at the stroke thickness cast to int
                // (2.9 becomes 2), so it matches how the label is drawn.
                var data = new DrawData(points, DrawData.DrawMode.Line, DrawData.Type.Mask, (int)label.Shape.StrokeThickness)
                {
                    ShapeType = label.Shape.Shape
                };
                var info = data.GetInfo();
                label.Position = info.Position;
                label.Size = info.Size;
            }
        }
    }
}
