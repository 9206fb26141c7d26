/*
 * Crops each target image to its CROP rectangle through ImageService, then resets the image's
 * model to describe only the cropped area. Progress goes to runStatus after each target. Model
 * changes run synchronously on the WPF dispatcher, and the file work stays on the calling thread.
 * The whole image list then goes to UpdateInvalidImages with the project's pixel limit.
 */
using CyteVel.Dialogs.ViewModels.Image;
using DalmeDor.Model.ProjectData;
using PelvoNia.ImageService;
using PelvoNia.ProjectService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace CyteVel.ViewModels
{
    public static class ProjectManagerExtensions
    {
        /// <summary>
        /// Crops the files of each target image to its CROP area (ImageService.CropImageData) and resets what the crop invalidates.
        /// </summary>
        public static void ApplyCrop(this ProjectManager manager, ProjectInfoModel info, List<ImageModel> images, List<ImageModel> targets, ImageProcessViewModel runStatus)
        {
            var imageService = new ImageService();
            int count = 0;
            foreach (ImageModel model in targets)
            {
                AreaModel crop = model.CROP;
                // Example: on a 100 x 80 image, PosX 20 with Width 80 ends at 100 and passes, but
                // Width 81 fails. Because of the &&, CropImageData is never called for a rectangle
                // that fails this test.
                bool inside = crop != null && crop.PosX >= 0 && crop.PosY >= 0 && crop.Width > 0 && crop.Height > 0 &&
                              crop.PosX + crop.Width <= model.ImageWidth && crop.PosY + crop.Height <= model.ImageHeight;

                if (inside && imageService.CropImageData(model, info, manager))
                {
                    // Invoke blocks until the dispatcher has run the update. The lambda reads the
                    // captured crop, which is the rectangle in effect before CROP is replaced
                    // below, so the log line and the new size both come from it.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        model.SystemLog += $"Crop W : {model.ImageWidth} H : {model.ImageHeight} to W : {crop.Width} H : {crop.Height}\r\n";
                        model.ImageWidth = crop.Width;
                        model.ImageHeight = crop.Height;
                        // Labels, masks and results were placed in the old coordinates, so ROI and
                        // CROP restart at the origin and cover the whole cropped image.
                        model.ROI = new AreaModel(0, 0, crop.Width, crop.Height);
                        model.CROP = new AreaModel(0, 0, crop.Width, crop.Height);
                        model.UserLabels?.Clear();
                        model.DetectedLabels?.Clear();
                        model.DetectedClass = null;
                        model.Masks?.Clear();
                        model.TotalProbability?.Clear();
                        model.OclContours = new ObservableCollection<LabelModel>();
                        model.OclGuides = new ObservableCollection<LabelModel>();
                        model.OclFiltering = new OclFilterModel();
                        model.IsResized = false;
                        model.IsCropped = true;
                        model.IsTrained = false;
                        model.IsTested = false;
                    }));
                }
                // Counts every target, whether it was cropped or skipped, so CopiedCount ends
                // equal to targets.Count.
                Application.Current.Dispatcher.Invoke(new Action(() => runStatus.CopiedCount = ++count));
            }
            imageService.UpdateInvalidImages(images, info.MaxPixelCount);
        }
    }
}
