/*
 * Restores images from an older project format so they point at this project's files and share
 * class objects with the project's class list. MigrationImages walks Images once. For each image
 * it rebuilds FilePath under the image folder and swaps the class references on the image and on
 * its labels for the ClassList entry with the same Idx. RestoreGroupImages splits Images into
 * consecutive blocks and gives each image its block as GroupList. SyncTempImages works on its own:
 * it deletes the files a temp list marks as added, then deletes the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelvoNia.ProjectService.ProjectLoader.OldModels;
using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels;

namespace PelvoNia.ProjectService.ProjectLoader.Loader
{
    public class ImageDataLoader : IImageDataLoader
    {
        public string ParentImageFolder { get; set; }
        public string TempImagePath { get; set; }

        public IList<ClassBaseModel> ClassList { get; set; }
        public IList<ImageModel> Images { get; set; }

        /// <summary>
        /// The lists are kept by reference, so every restore step changes the caller's objects in
        /// place.
        /// </summary>
        public ImageDataLoader(string projectFolder, IList<ClassBaseModel> classList, IList<ImageModel> images)
        {
            ParentImageFolder = Path.Combine(projectFolder, "image");
            TempImagePath = Path.Combine(projectFolder, "temp_imagelist.txt");
            ClassList = classList;
            Images = images;
        }
        public void MigrationImages()
        {
            foreach (var item in Images)
            {
                MigrationImagePath(item);
                RestoreClass(item);
                RestoreUserLabel(item);
                RestorePredictedLabel(item);
            }
        }

        public void RestoreGroupImages(int groupCount)
        {
            int i = 0;
            foreach (var image in Images)
            {
                // Offset of image i inside its block, which starts at i - mod. Example with
                // groupCount 3 and 7 images: i = 4 gives mod 1 and block 3..5, and i = 6 gives mod
                // 0 and a block of image 6 alone, because the count check stops at the end.
                // groupCount must be at least 1, since with 0 the second image makes i % 0 throw
                // DivideByZeroException.
                int mod = (i == 0) ? 0 : (i % groupCount);

                List<ImageModel> groups = new List<ImageModel>();
                for (int j = 0; j < groupCount && i - mod + j < Images.Count; j++)
                {
                    groups.Add(Images[i - mod + j]);
                }
                // Each image gets its own list, and that list includes the image itself.
                image.GroupList = new List<ImageModel>(groups);
                i++;
            }
        }

        public void SyncTempImages()
        {
            string tempPath = TempImagePath;
            try
            {
                if (!File.Exists(tempPath))
                    return;
                List<TempImageModel> allLines = new List<TempImageModel>();

                using (StreamReader file = File.OpenText(tempPath))
                {
                    while (!file.EndOfStream)
                    {
                        string fileText = file.ReadLine();
                        // Each line is a three-character type followed directly by the path. A
                        // shorter line throws here, the catch prints the message, and the temp
                        // list stays on disk.
                        string type = fileText.Substring(0, 3);
                        string path = fileText.Substring(3);
                        allLines.Add(new TempImageModel(type, path));
                    }
                }

                // Duplicates are dropped before the type filter, so only the first line seen for a
                // path decides whether that path is deleted.
                allLines = allLines.DistinctBy(l => l.Path).Where(l => l.Type.Equals("add")).ToList();

                // Parallel delete temp image only that type is add.
                Parallel.For(0, allLines.Count, (i) =>
                {
                    string path = allLines[i].Path;
                    if (File.Exists(path))
                        File.Delete(path);
                });

                // Reached only if reading and all deletions succeeded. Any exception, including an
                // AggregateException from Parallel.For, skips this and keeps the list.
                File.Delete(tempPath);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }


        private void MigrationImagePath(ImageModel item)
        {
            // Any stored path is replaced, and only FileName carries over.
            item.FilePath = Path.Combine(ParentImageFolder, item.FileName);
        }

        private void RestoreClass(ImageModel item)
        {
            if (item.SelectedClass is null)
                return;
            // Matching is by Idx alone. With no match the deserialized class object is left in
            // place.
            var selectedClass = ClassList.FirstOrDefault((c) => c.Idx == item.SelectedClass.Idx);
            if (selectedClass is null)
                return;
            item.SelectedClass = selectedClass;
        }

        private void RestoreUserLabel(ImageModel item)
        {
            foreach (var labelData in item.UserLabelList)
            {
                RestoreLabelClass(labelData);
            }
        }

        private void RestorePredictedLabel(ImageModel item)
        {
            foreach (var labelData in item.PredictedLabelList)
            {
                RestoreLabelClass(labelData);
            }
        }

        private void RestoreLabelClass(OldModels.DrawingModels.LabelModel labelData)
        {
            if (labelData.LabelClass is null)
                return;
            var labelClass = ClassList.FirstOrDefault((c) => labelData.LabelClass != null && c.Idx == labelData.LabelClass.Idx);
            if (labelClass is null)
                return;
            labelData.LabelClass = labelClass;
        }
    }

    public static class LinqExtention
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                // HashSet.Add returns false for a key already seen, so the first element per key
                // is yielded, lazily and in source order.
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }
    }
}
