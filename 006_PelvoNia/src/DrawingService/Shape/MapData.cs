/*
 * Stroke that draws an image stretched into the rectangle spanned by its two points, at 30 percent
 * opacity. GetImageData must supply the image first; until then, or with any point count other
 * than two, nothing is drawn.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;


namespace PelvoNia.DrawingService.Shape
{
    public class MapData : Stroke
    {
        private ImageSource _debugData;
        private MapType _mapType; 
        public MapData(StylusPointCollection pts) : base(pts)
        {
            StylusPoints = pts;
        }

        /// <summary>
        /// Stores the image for DrawCore together with its map type.
        /// </summary>
        public void GetImageData(ImageSource data, MapType mapType)
        {
            _debugData = data;
            _mapType = mapType;
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            if (StylusPoints.Count != 2)
            {
                return;
            }

            // 이미지 데이터에 대한 null 체크
            if (_debugData == null)
            {
                return;
            }

            Rect rectangle = new Rect((Point)StylusPoints[0], (Point)StylusPoints[1]);

            // Everything drawn after this push, here the image, is blended at 0.3 opacity.
            drawingContext.PushOpacity(0.3);
            drawingContext.DrawImage(_debugData, rectangle);
        }
    }
}
