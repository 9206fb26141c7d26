/*
 * Implements IDataService for one-class-learning projects. It supplies localized context and
 * "more" menus, seeds a two-class list, keeps per-class train/validation/test counts and summary
 * totals in step with a caller's list of ImageModel objects, screens image sizes, computes resize
 * scale limits as percentages, sets DataGrid column visibility, and copies or resets evaluation
 * results on an image. Every method changes the models passed to it in place and keeps no state
 * between calls. Class counts are zeroed and rebuilt from the given images on each call, so a
 * partial list yields partial counts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using DalmeDor.Model.ProjectData;
using System.Windows;
using OpenCvSharp;
using TalmeVo.Localization;
using PelvoNia.Interfaces;

namespace PelvoNia.ProjectService.OneClassLearning
{
    public class OneClassLearningService : IDataService
    {
        public ProjectInfoModel ProjectInfo { get; set; }

        public OneClassLearningService()
        {

        }
        
        /// <summary>
        /// Per-class counts on ClassModel are not adjusted here; they change only when
        /// UpdateClassCount or UpdataClassInfo recounts.
        /// </summary>
        public void ClearLabel(List<ImageModel> images)
        {
            images.ForEach(element => { element.SelectedClass = null; });
        }

        public void ClearMask(List<ImageModel> images)
        {
            images.ForEach(element => element.Masks.Clear());
        }

        public void ClearPixelWiseLabel(List<ImageModel> images)
        {
            images.ForEach(element => element.UserLabels.Clear());
        }

        /// <summary>
        /// Clearing the set also clears the label, so an image returned to ImageSet.None no longer
        /// counts as labeled in UpdateDataInfo.
        /// </summary>
        public void ClearSet(List<ImageModel> images)
        {
            images.ForEach(element =>
            {
                element.Set = ImageSet.None;
                element.SelectedClass = null;
            });
        }

        /// <summary>
        /// Builds a new list on each call with every entry enabled; Order tells the caller which
        /// action an entry triggers.
        /// </summary>
        public List<ContextMenuModel> GetMenu()
        {
            return new List<ContextMenuModel>()
                {
                    new ContextMenuModel()
                    {
                        Title = LocalizationLib.GetLocalizaionString("String2219"),
                        IsEnabled = true,
                        Order = MenuOrder.DeleteImage
                    },
                    new ContextMenuModel()
                    {
                        Title = LocalizationLib.GetLocalizaionString("String2220"),
                        IsEnabled = true,
                        Order = MenuOrder.ExportImage
                    },
                    new ContextMenuModel()
                    {
                        Title = LocalizationLib.GetLocalizaionString("String2221"),
                        IsEnabled = true,
                        Order = MenuOrder.ClearSet
                    },
                    new ContextMenuModel()
                    {
                        Title = LocalizationLib.GetLocalizaionString("String2223"),
                        IsEnabled = true,
                        Order = MenuOrder.ClearLabel
                    },
                    new ContextMenuModel()
                    {
                        Title = LocalizationLib.GetLocalizaionString("String2251"),
                        IsEnabled = true,
                        Order = MenuOrder.ClearTag
                    },
            };
        }

        /// <summary>
        /// Null arguments leave the model untouched. An empty list zeroes every field, Selected
        /// included, while the non-empty path below never writes Selected, so it keeps its earlier
        /// value.
        /// </summary>
        public void UpdateDataInfo(DataInfoModel model, List<ImageModel> imageDatas)
        {
            if (model == null || imageDatas == null)
            {
                return;
            }

            if (imageDatas.Count == 0)
            {
                model.Total = 0;
                model.Test = 0;
                model.Selected = 0;
                model.Train = 0;
                model.Validation = 0;
                model.Labeled = 0;
                return;
            }

            // Example: 10 images with 6 Train, 2 Validation, 1 Test and 1 None give Total 10,
            // Train 6, Validation 2, Test 1; the None image counts only toward Total.
            model.Total = imageDatas.Count;
            model.Train = imageDatas.Where(item => item.Set == ImageSet.Train).Select(o => o).Count();
            model.Validation = imageDatas.Where(item => item.Set == ImageSet.Validation).Select(o => o).Count();
            model.Test = imageDatas.Where(item => item.Set == ImageSet.Test).Select(o => o).Count();
            // Labeled needs a class whose Name is not empty, so a class with an empty name counts
            // as unlabeled.
            model.Labeled = imageDatas.Where(item => item.SelectedClass != null && item.SelectedClass.Name != string.Empty).Select(o => o).Count();
        }

        /// <summary>
        /// Appends to any existing entries, so calling this on a populated list adds a second
        /// Normal and Defect. Each class gets a fresh Guid PrimaryKey, which the count methods use
        /// to match images to classes.
        /// </summary>
        public void ClassInit(ClassInfoModel classInfo)
        {
            if (classInfo.ClassList == null)
            {
                classInfo.ClassList = new ObservableCollection<ClassModel>();
            }
            classInfo.ClassList.Add(new ClassModel() { Name = "Normal", Num = 1, Color = "#80FF0000", Opacity = 0.5, PrimaryKey = Guid.NewGuid() });
            classInfo.ClassList.Add(new ClassModel() { Name = "Defect", Num = 2, Color = "#800000FF", Opacity = 0.5, PrimaryKey = Guid.NewGuid() });
        }

        /// <summary>
        /// before is the old class list, after the new class keys in order, and changed the new
        /// ClassModel objects. Counts are zeroed on info.ClassList but incremented on objects taken
        /// from changed, so the totals appear in info only where both collections hold the same
        /// objects.
        /// </summary>
        public void UpdataClassInfo(ObservableCollection<ClassModel> before, ObservableCollection<ClassModel> changed, List<Guid> after, List<ImageModel> images, ClassInfoModel info)
        {
            foreach (var element in info.ClassList)
            {
                element.TrainImageCount = 0;
                element.TestImageCount = 0;
                element.ValidationImageCount = 0;
            }
            foreach (var model in images)
            {
                // Images with no class, or with a class not found in before, are skipped: they
                // keep their SelectedClass and add to no count.
                if (model.SelectedClass != null && before.Any(element => element.PrimaryKey == model.SelectedClass.PrimaryKey))
                {
                    // The image's old key is missing from after, so its class was replaced or
                    // removed.
                    if (!after.Any(element => element == model.SelectedClass.PrimaryKey))
                    {
                        // With equal lengths the class is remapped by position. Example: before
                        // [A, B] and after [A, C]; an image labelled B sits at index 1, so it gets
                        // after[1] = C, looked up in changed. First throws if that key is not in
                        // changed.
                        if (after.Count == before.Count)
                        {
                            var beforeIndex = before.IndexOf(before.First(element => element.PrimaryKey == model.SelectedClass.PrimaryKey));
                            var afterKey = after[beforeIndex];
                            var afterClass = changed.First(element => element.PrimaryKey == afterKey);
                            model.SelectedClass = afterClass;
                            switch (model.Set)
                            {
                                case ImageSet.Train:
                                    afterClass.TrainImageCount++;
                                    break;
                                case ImageSet.Validation:
                                    afterClass.ValidationImageCount++;
                                    break;
                                case ImageSet.Test:
                                    afterClass.TestImageCount++;
                                    break;
                                // Images in ImageSet.None keep their new class but add to no
                                // count.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // When the list grew or shrank there is no positional match, so the
                            // label is dropped.
                            model.SelectedClass = null;
                        }
                    }
                    else
                    {
                        // The key survived: rebind the image to the object in changed with that
                        // key, so it refers to the new instance rather than the old one.
                        var afterClass = changed.First(element => element.PrimaryKey == model.SelectedClass.PrimaryKey);
                        model.SelectedClass = afterClass;
                        switch (model.Set)
                        {
                            case ImageSet.Train:
                                afterClass.TrainImageCount++;
                                break;
                            case ImageSet.Validation:
                                afterClass.ValidationImageCount++;
                                break;
                            case ImageSet.Test:
                                afterClass.TestImageCount++;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Full recount matched by PrimaryKey rather than by reference. Example: images
        /// Normal/Train, Normal/Test and Defect/None leave Normal with Train 1, Test 1 and Defect
        /// with all zeros.
        /// </summary>
        public void UpdateClassCount(List<ImageModel> images, ClassInfoModel info)
        {
            foreach (var element in info.ClassList)
            {
                element.TrainImageCount = 0;
                element.TestImageCount = 0;
                element.ValidationImageCount = 0;
            }
            foreach (var model in images)
            {
                // Images whose class key is no longer in ClassList are ignored here but keep their
                // SelectedClass.
                if (model.SelectedClass != null && info.ClassList.Any(element => element.PrimaryKey == model.SelectedClass.PrimaryKey))
                {
                    var Cinfo = info.ClassList.First(element => element.PrimaryKey == model.SelectedClass.PrimaryKey);
                    var axis = model.Set;
                    switch (axis)
                    {
                        case ImageSet.Train:
                            Cinfo.TrainImageCount++;
                            break;
                        case ImageSet.Validation:
                            Cinfo.ValidationImageCount++;
                            break;
                        case ImageSet.Test:
                            Cinfo.TestImageCount++;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false as soon as one rule fails. Example: 100x50 with maxPixelCount 4000 passes
        /// the minimums but fails the area check, since 5000 &gt; 4000.
        /// </summary>
        public bool ImageSizeCheck(Mat image, int minWidth, int minHeight, int maxWidth, int maxHeight, double maxPixelCount)
        {
            if(image.Width < minWidth || image.Height < minHeight)
            {
                return false;
            }
            if(image.Width * image.Height > maxPixelCount)
            {
                return false;
            }
            // Only 1, 3 or 4 channels pass; any other count, such as 2, rejects the image.
            switch (image.Channels())
            {
                case 1:
                case 3:
                case 4:
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A new list on each call; Menu tells the caller which action the entry stands for.
        /// </summary>
        public List<MoreMenuItemModel> SetMoreItems()
        {
            return new List<MoreMenuItemModel>() {
                 new MoreMenuItemModel()
                 {
                     Title=LocalizationLib.GetLocalizaionString("String2205"),
                     Menu = MoreMenuType.EditColumn,
                 },
                 new MoreMenuItemModel()
                 {
                     Title=LocalizationLib.GetLocalizaionString("String2207"),
                     Menu = MoreMenuType.SetByFileName,
                 },
                 new MoreMenuItemModel()
                 {
                     Title=LocalizationLib.GetLocalizaionString("String2209"),
                     Menu = MoreMenuType.ImportLabel,
                 },
                 new MoreMenuItemModel()
                 {
                     Title=LocalizationLib.GetLocalizaionString("String2211"),
                     Menu = MoreMenuType.ExportAll,
                 },
                 new MoreMenuItemModel()
                 {
                     Title=LocalizationLib.GetLocalizaionString("String2212"),
                     Menu = MoreMenuType.ExportCsv,
                 },
                 new MoreMenuItemModel()
                 {
                     Title=LocalizationLib.GetLocalizaionString("String434"),
                     Menu = MoreMenuType.ChangeProject,
                 },
            };
        }

        /// <summary>
        /// Returns, as a percent of the current size, the scale at which the area reaches
        /// info.MaxPixelCount. An unrecognised mode returns 0.
        /// </summary>
        public double GetResizeRatioMaxScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight)
        {
            var result = 0.0;
            switch(mode)
            {
                case ResizeRatioTarget.Equal:
                    // Example: MaxPixelCount 1,000,000 and width 2000 give sqrt = 1000, then 1000
                    // / 2000 * 100 = 50.
                    result = (Math.Sqrt(info.MaxPixelCount) / imageWidth);
                    result = (double)(result * 100);
                    break;
                case ResizeRatioTarget.Width:
                    var temp = (double)imageWidth / (double)imageHeight;
                    // sqrt(Max / (w/h)) * (w/h) is the width that keeps the aspect ratio at Max
                    // pixels. Example: 2000x1000 with Max 2,000,000 gives temp 2, sqrt(1,000,000)
                    // * 2 = 2000, and 2000 / 2000 * 100 = 100.
                    result = (Math.Sqrt(info.MaxPixelCount / temp) * temp) / imageWidth;
                    result = (result * 100);
                    break;
                case ResizeRatioTarget.Height:
                    var temp2 = (double)imageHeight / (double)imageWidth;
                    // Mirror of the Width case using h/w; the same 2000x1000 image gives temp2
                    // 0.5, sqrt(4,000,000) * 0.5 = 1000, and 1000 / 1000 * 100 = 100, matching the
                    // Width result.
                    result = (Math.Sqrt(info.MaxPixelCount / temp2) * temp2) / imageHeight;
                    result = (result * 100);
                    break;
            }
            return (double)result;
        }

        /// <summary>
        /// Only info.MinHeight is read, divided by the width or the height depending on mode and
        /// returned as a percent. An unrecognised mode returns 0, and a zero dimension makes the
        /// double division give infinity.
        /// </summary>
        public double GetResizeRatioMinScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight)
        {
            var result = 0.0;
            switch (mode)
            {
                case ResizeRatioTarget.Equal:
                    // Example: MinHeight 32 and width 640 give 32 / 640 * 100 = 5.
                    result = (double)info.MinHeight / (double)imageWidth;
                    result = (result * 100);
                    break;
                case ResizeRatioTarget.Width:
                    result = (double)info.MinHeight / (double)imageHeight;
                    result = (result * 100);
                    break;
                case ResizeRatioTarget.Height:
                    result = (double)info.MinHeight / imageWidth;
                    result = (result * 100);
                    break;
            }
            return (double)result;
        }


        /// <summary>
        /// The index list is returned even when no grid is passed, so callers can ask which columns
        /// are visible. Indexes 6 and 8, and any past 12, are collapsed.
        /// </summary>
        public int[] InitColumns(DataGrid dataGrid = null, ProjectInfoModel info = null)
        {
            int[] visibleColumn = new int[] { 0, 1, 2, 3, 4, 5, 7, 9, 10, 11, 12 };
            if (dataGrid != null)
            {
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    if (visibleColumn.Contains(i))
                    {
                        dataGrid.Columns[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        dataGrid.Columns[i].Visibility = Visibility.Collapsed;
                    }
                }
            }

            return visibleColumn;
        }
        public int[] InitResizeColumns(DataGrid dataGrid = null, bool flag = false)
        {
            // A narrower set for the resize view: columns 5 to 9 and any past 11 are collapsed.
            int[] visibleColumn = new int[] { 0, 1, 2, 3, 4, 10, 11 };
            if (dataGrid != null)
            {
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    if (visibleColumn.Contains(i))
                    {
                        dataGrid.Columns[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        dataGrid.Columns[i].Visibility = Visibility.Collapsed;
                    }
                }
            }
            return visibleColumn;
        }

        /// <summary>
        /// flag true copies the evaluation onto the image; flag false resets the image to untested.
        /// </summary>
        public void SetEvaluateData(ImageModel selectedImage, EvaluateDataModel evaluateData, bool flag)
        {
            if (flag == true)
            {
                if (selectedImage != null && evaluateData != null)
                {
                    selectedImage.DetectedClass = evaluateData.PredictedClass;
                    selectedImage.OclMapDatas = evaluateData.OCL_Distributions;
                    selectedImage.ProbMapData = evaluateData.ProbabilityMapData;
                    // The same score is stored twice, once as double in MaxScore and once narrowed
                    // to float in Probability.
                    selectedImage.MaxScore = (double)evaluateData.MaxScore;
                    selectedImage.Probability = (float)evaluateData.MaxScore;
                    selectedImage.IsTested = true;
                }
                else
                {
                    // A missing image or result is only logged; nothing is thrown and the image is
                    // left as it was.
                    Console.WriteLine(@"DataService __ OneClassLearningService Error __ ");

                }
            }
            else
            {
                selectedImage.DetectedClass = null;
                // ProbMapData and OclFiltering get fresh empty objects rather than null, and the
                // Ocl collections are cleared only where they exist.
                selectedImage.ProbMapData = new MapModel();
                selectedImage.MaxScore = (double)0;
                selectedImage.Probability = (float)0;
                selectedImage.IsTested = false;
                selectedImage.OclContours?.Clear();
                selectedImage.OclMapDatas?.Clear();
                selectedImage.OclGuides?.Clear();
                selectedImage.OclFiltering = new OclFilterModel()
                {
                    Condition = 0,
                    MinWidth = 0,
                    MinHeight = 0,
                };
                selectedImage.OclThreshold = 0.0;
            }
        }
    }
}
