/*
 * Builds copies of class and image records by creating new objects and copying their properties
 * one by one. CloneClass copies ten ClassModel properties. CloneImage assigns the image's
 * properties as they are, then rebuilds its file list from new ImagePathModel entries.
 */
using DalmeDor.Model.ProjectData;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class CloneService
    {
        /// <summary>
        /// Any ClassModel property not named here keeps the new object's default. A property added
        /// to ClassModel survives the copy only if it is also added here.
        /// </summary>
        public static ClassModel CloneClass(ClassModel classData)
        {
            return new ClassModel
            {
                Num = classData.Num,
                PrimaryKey = classData.PrimaryKey,
                TrainImageCount = classData.TrainImageCount,
                ValidationImageCount = classData.ValidationImageCount,
                TestImageCount = classData.TestImageCount,
                Name = classData.Name,
                Color = classData.Color,
                ClassType = classData.ClassType,
                MinScore = classData.MinScore,
                Opacity = classData.Opacity,
            };
        }
        public static ImageModel CloneImage(ImageModel imageData)
        {
            // ROI, Masks, CROP, UserLabels, SelectedClass and DetectedClass are assigned directly,
            // so where they are reference types the copy and the source share the same objects.
            var retValue = new ImageModel()
            {
                UniqueKey = imageData.UniqueKey,
                Num = imageData.Num,
                FirstName = imageData.FirstName,
                ImageChannel = imageData.ImageChannel,
                ImageBit = imageData.ImageBit,
                ImageWidth = imageData.ImageWidth,
                ImageHeight = imageData.ImageHeight,
                Set = imageData.Set,
                ROI = imageData.ROI,
                Masks = imageData.Masks,
                CROP = imageData.CROP,
                UserLabels = imageData.UserLabels,
                SelectedClass = imageData.SelectedClass,
                DetectedClass = imageData.DetectedClass
            };
            // Only the file list is rebuilt: each entry becomes a new ImagePathModel with its four
            // fields copied, inside a new ObservableCollection. Adding or removing files on the
            // copy therefore leaves the source's list unchanged. ImageFiles must not be null, or
            // the loop throws.
            var imagePathModelItems = new List<ImagePathModel>();
            foreach (var item in imageData.ImageFiles)
            {
                var clonedItem = new ImagePathModel();
                clonedItem.Num = item.Num;
                clonedItem.FileName = item.FileName;
                clonedItem.FilePath = item.FilePath;
                clonedItem.OriginPath = item.OriginPath;
                imagePathModelItems.Add(clonedItem);
            }
            retValue.ImageFiles = new ObservableCollection<ImagePathModel>(imagePathModelItems);
            return retValue;
        }
    }
}
