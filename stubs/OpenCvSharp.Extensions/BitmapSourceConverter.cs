// Stand-in for OpenCvSharp.Extensions.BitmapSourceConverter: copies pixels between an OpenCvSharp4 Mat and a WPF
// BitmapSource (8-bit gray/BGR/BGRA, 16-bit gray, 32-bit float gray; other bitmap formats are read as BGR).
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OpenCvSharp.Extensions
{
    public static class BitmapSourceConverter
    {
        private static readonly (PixelFormat Format, MatType Type)[] Formats =
        {
            (PixelFormats.Gray8, MatType.CV_8UC1),
            (PixelFormats.Bgr24, MatType.CV_8UC3),
            (PixelFormats.Bgra32, MatType.CV_8UC4),
            (PixelFormats.Gray16, MatType.CV_16UC1),
            (PixelFormats.Gray32Float, MatType.CV_32FC1),
        };

        public static BitmapSource ToBitmapSource(this Mat src)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));
            int i = Array.FindIndex(Formats, f => f.Type == src.Type());
            if (i < 0)
                throw new NotSupportedException("Mat type not supported: " + src.Type());
            using (var copy = src.IsContinuous() ? null : src.Clone())
            {
                var mat = copy ?? src;
                int stride = (int)mat.Step();
                var bitmap = BitmapSource.Create(mat.Cols, mat.Rows, 96, 96, Formats[i].Format, null, mat.Data, stride * mat.Rows, stride);
                bitmap.Freeze();
                return bitmap;
            }
        }

        public static Mat ToMat(this BitmapSource src)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));
            // Bgr32 and Pbgra32 come out three-channel here, unlike OpenCvSharp, which gives them
            // four channels.
            int i = Array.FindIndex(Formats, f => f.Format == src.Format);
            if (i < 0)
            {
                src = new FormatConvertedBitmap(src, PixelFormats.Bgr24, null, 0);
                i = 1;
            }
            var mat = new Mat(src.PixelHeight, src.PixelWidth, Formats[i].Type);
            int stride = (int)mat.Step();
            src.CopyPixels(Int32Rect.Empty, mat.Data, stride * mat.Rows, stride);
            return mat;
        }
    }
}
