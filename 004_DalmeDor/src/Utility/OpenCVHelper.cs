using System.IO;
using OpenCvSharp;

namespace DalmeDor.Utility
{
    public static class OpenCVHelper
    {
        /// <summary>
        /// Reads an image from a path that may hold non-ASCII characters (imread takes only narrow paths).
        /// </summary>
        public static Mat ImReadW(string path, ImreadModes mode)
        {
            // Decoding from memory keeps the path away from OpenCV; a missing file throws from
            // ReadAllBytes.
            return Cv2.ImDecode(File.ReadAllBytes(path), mode);
        }

        /// <summary>
        /// Draws the outline of a rectangle as a dotted line.
        /// </summary>
        public static void DrawDottedStyleRectange(Mat mat, int x, int y, int width, int height, int b, int g, int r)
        {
            const int dot = 2, gap = 3;
            // Scalar order is blue, green, red, the channel order of OpenCV color images.
            var color = new Scalar(b, g, r);
            // Every 5 pixels a 2-pixel dash, cut off at the far end: width 12 gives dashes 0-2,
            // 5-7 and 10-12.
            for (int i = 0; i <= width; i += dot + gap)
            {
                int end = System.Math.Min(i + dot, width);
                mat.Line(x + i, y, x + end, y, color);
                mat.Line(x + i, y + height, x + end, y + height, color);
            }
            for (int i = 0; i <= height; i += dot + gap)
            {
                int end = System.Math.Min(i + dot, height);
                mat.Line(x, y + i, x, y + end, color);
                mat.Line(x + width, y + i, x + width, y + end, color);
            }
        }
    }
}
