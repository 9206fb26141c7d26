/*
 * Crops an image around a target rectangle, writes the slice to a file and reports each outcome as
 * a CropResultCode. The path overload reads its own image and disposes it afterwards. The other
 * overload crops SourceMat, which the caller sets and owns. Both wrap the shared private Crop and
 * turn any exception, file writing included, into OpenCVError.
 */
using System;
using System.IO;
using OpenCvSharp;
using DalmeDor.Utility;
using Size = System.Windows.Size;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    /// <summary>
    /// Cuts a slice of cropSize (at least the target's own size) centred on the target rectangle and writes it to a file.
    /// </summary>
    public class CropService : ICropService
    {
        public Mat SourceMat { get; set; }

        public CropResultCode Crop(string originFullPath, string destFullPath, IRect target, Size cropSize, Size minSize, Size maxSize, Size slicedMinSize)
        {
            if (string.IsNullOrEmpty(originFullPath) || !File.Exists(originFullPath))
                return CropResultCode.OriginPathError;

            try
            {
                using (Mat source = OpenCVHelper.ImReadW(originFullPath, ImreadModes.Unchanged))
                {
                    return Crop(source, destFullPath, target, cropSize, minSize, maxSize, slicedMinSize);
                }
            }
            catch (Exception)
            {
                return CropResultCode.OpenCVError;
            }
        }

        public CropResultCode Crop(string destFullPath, IRect target, Size cropSize, Size minSize, Size maxSize, Size slicedMinSize)
        {
            try
            {
                return Crop(SourceMat, destFullPath, target, cropSize, minSize, maxSize, slicedMinSize);
            }
            catch (Exception)
            {
                return CropResultCode.OpenCVError;
            }
        }

        private CropResultCode Crop(Mat source, string destFullPath, IRect target, Size cropSize, Size minSize, Size maxSize, Size slicedMinSize)
        {
            // The checks run in this order and the first failure is returned. The crop size is
            // checked against slicedMinSize, while minSize and maxSize bound the target.
            if (source == null || source.Empty())
                return CropResultCode.OriginSourceError;
            if (string.IsNullOrEmpty(destFullPath))
                return CropResultCode.DestPathError;
            if (target == null || target.Width <= 0 || target.Height <= 0)
                return CropResultCode.TargetSizeError;
            if (cropSize.Width < slicedMinSize.Width || cropSize.Height < slicedMinSize.Height)
                return CropResultCode.CropSizeError;
            if (target.Width < minSize.Width || target.Height < minSize.Height)
                return CropResultCode.MinSizeError;
            if (target.Width > maxSize.Width || target.Height > maxSize.Height)
                return CropResultCode.MaxSizeError;

            // The slice is at least the size of the target and at most the size of the image, e.g.
            // a crop width of 200 on a 150-pixel-wide image gives 150.
            int width = Math.Min(Math.Max((int)cropSize.Width, target.Width), source.Width);
            int height = Math.Min(Math.Max((int)cropSize.Height, target.Height), source.Height);
            // Centres the slice on the target and clamps it into the image. On a 1000-pixel-wide
            // image, a target at PosX 950 with Width 20 and a slice width of 200 gives 960 - 100 =
            // 860, which is clamped to 800.
            int x = Math.Max(0, Math.Min(target.PosX + target.Width / 2 - width / 2, source.Width - width));
            int y = Math.Max(0, Math.Min(target.PosY + target.Height / 2 - height / 2, source.Height - height));

            using (Mat slice = new Mat(source, new Rect(x, y, width, height)))
            {
                // The extension of the destination path picks the encoding format.
                Cv2.ImEncode(Path.GetExtension(destFullPath), slice, out byte[] buffer);
                File.WriteAllBytes(destFullPath, buffer);
            }

            return CropResultCode.Success;
        }
    }
}
