/*
 * Declares an image crop service over an OpenCvSharp Mat, whose result is a CropResultCode:
 * Success or the code of the failed check.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using CyteVel.DrawingTool;
using CyteVel.ViewModels;
using System.Windows;
using Size = System.Windows.Size;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    /// <summary>
    /// Success is listed first, so it is the enum's default value 0.
    /// </summary>
    public enum CropResultCode
    {
        Success,
        OriginPathError,
        OriginSourceError,
        DestPathError,
        TargetSizeError,
        CropSizeError,
        MinSizeError,
        MaxSizeError,
        OpenCVError,
        UnKnownError,
    }
    public interface ICropService
    {
        Mat SourceMat
        {
            get; set;
        }

        CropResultCode Crop(string originFullPath, string destFullPath, IRect target, Size cropSize, Size minSize, Size maxSize, Size slicedMinSize);
        /// <summary>
        /// Takes the same parameters as the other overload, minus the origin path.
        /// </summary>
        CropResultCode Crop(string destFullPath, IRect target, Size cropSize, Size minSize, Size maxSize, Size slicedMinSize);

    }
}
