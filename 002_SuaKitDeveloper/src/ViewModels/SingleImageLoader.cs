/*
 * Brings one image or image group into a project. Each file either keeps its origin path or is
 * copied into the project's Image folder. The first file is then read with OpenCV to fill a new
 * ImageModel with its size, channel count, bit depth and a ROI and CROP covering the whole image.
 * The outcome is wrapped in a ResultEntry whose code starts as Fail and becomes Ok only once the
 * model is built, so every early return reports Fail with a null value.
 */
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;
using OpenCvSharp;
using PelvoNia.ImageService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace CyteVel.ViewModels
{
    public enum ResultCodes
    {
        Ok,
        Fail
    }

    /// <summary>
    /// As used below, ResultValue stays null whenever ResultCode is Fail.
    /// </summary>
    public class ResultEntry<T>
    {
        public ResultCodes ResultCode { get; set; }
        public T ResultValue { get; set; }
    }

    /// <summary>
    /// Loads one image (or one image group) into the project: copies the files into the project's Image folder and
    /// reads size, channel and bit depth of the first file.
    /// </summary>
    public static class SingleImageLoader
    {
        private static readonly ImageService _imageService = new ImageService();

        /// <summary>
        /// Wraps the single path in a one-element list so that both overloads run the same checks.
        /// </summary>
        public static ResultEntry<ImageModel> ImageDataLoad(string projectDirectory, ImagePathModel path, bool isMultiImage, bool copyToProject)
        {
            return ImageDataLoad(projectDirectory, new List<ImagePathModel> { path }, isMultiImage, copyToProject);
        }

        public static ResultEntry<ImageModel> ImageDataLoad(string projectDirectory, List<ImagePathModel> paths, bool isMultiImage, bool copyToProject)
        {
            var result = new ResultEntry<ImageModel> { ResultCode = ResultCodes.Fail };
            if (paths == null || paths.Count == 0)
                return result;

            bool copyFailed = false;
            foreach (ImagePathModel model in paths)
            {
                if (!copyToProject)
                {
                    model.FilePath = model.OriginPath;
                    continue;
                }
                // Each file lands at projectDirectory\Image\ followed by its own file name, so two
                // sources with the same file name map to the same destination.
                var destination = new LongPathUri(projectDirectory, LongPathUri.Type.Directory);
                destination.SetRelativeDirectory("Image");
                destination.SetFileName(Path.GetFileName(model.OriginPath));
                // FilePath is set only in the success callback. The error callback sets
                // copyFailed, but the loop still tries the remaining files before the method
                // reports Fail.
                LongPathUri.CopyTo(model.OriginPath, destination.FullPath, true,
                    targetPath => { model.FilePath = destination.FullPath; },
                    errorBox => { copyFailed = true; });
            }
            // A copy failure on any file, or a first file with no path, ends with Fail. The empty
            // check also covers a copy whose success callback never ran.
            if (copyFailed || string.IsNullOrEmpty(paths[0].FilePath))
                return result;

            using (Mat mat = OpenCVHelper.ImReadW(paths[0].FilePath, ImreadModes.Unchanged))
            {
                if (mat == null || mat.Empty())
                    return result;

                // Every field comes from the first file alone. IsHighResolution multiplies in long
                // because int would overflow: 50000 x 50000 = 2,500,000,000, which is above
                // int.MaxValue of 2,147,483,647.
                result.ResultValue = new ImageModel
                {
                    UniqueKey = Guid.NewGuid(),
                    ImageWidth = mat.Width,
                    ImageHeight = mat.Height,
                    ImageChannel = _imageService.GetCh(mat),
                    ImageBit = _imageService.GetBit(mat),
                    ROI = new AreaModel(0, 0, mat.Width, mat.Height),
                    CROP = new AreaModel(0, 0, mat.Width, mat.Height),
                    Masks = new ObservableCollection<LabelModel>(),
                    UserLabels = new ObservableCollection<LabelModel>(),
                    DetectedLabels = new ObservableCollection<LabelModel>(),
                    OclContours = new ObservableCollection<LabelModel>(),
                    OclGuides = new ObservableCollection<LabelModel>(),
                    OclFiltering = new OclFilterModel(),
                    ImageFiles = new ObservableCollection<ImagePathModel>(paths),
                    FirstName = paths[0].FileName,
                    IsHighResolution = (long)mat.Width * mat.Height > ProjectUnitViewModel.HIGH_RESOLUTION_IMAGE_SIZE
                };
                result.ResultCode = ResultCodes.Ok;
            }
            return result;
        }
    }
}
