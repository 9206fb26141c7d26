/*
 * Implements IDataService for classification projects. It clears per-image labels, masks, sets and
 * pixel labels, and builds localized context and "more" menus. It tallies per-set and per-class
 * image counts and remaps image class references after the class list is edited. It also checks
 * image size and channels, computes resize percentages against project pixel limits, and shows or
 * hides DataGrid columns. ProjectInfo must be assigned before GetMenu or SetMoreItems, which read
 * its project and input type.
 */
using TalmeVo.Localization;
using DalmeDor.Model.ProjectData;
using PelvoNia.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PelvoNia.ProjectService.Classification
{
    /// <summary>
    /// Apart from ProjectInfo, which the two menu builders read, the shown methods keep no state
    /// and work only on the arguments they receive.
    /// </summary>
    public class ClassificationService : IDataService
    {
        public ProjectInfoModel ProjectInfo { get; set; }

        public string CurrentCulture { get; set; }
        public ClassificationService()
        {

        }
        

        /// <summary>
        /// A null SelectedClass makes the image count as unlabeled in UpdateDataInfo and skipped by
        /// UpdateClassCount and UpdataClassInfo.
        /// </summary>
        public void ClearLabel(List<ImageModel> images)
        {
            images.ForEach(element => element.SelectedClass = null);
        }

        public void ClearMask(List<ImageModel> images)
        {
            //Poly 데이터 초기화
            images.ForEach(element => element.Masks.Clear());
        }

        public void ClearPixelWiseLabel(List<ImageModel> images)
        {
            images.ForEach(element => element.UserLabels.Clear());
        }

        /// <summary>
        /// ImageSet.None matches no case in the count methods, so cleared images drop out of the
        /// Train, Validation and Test totals.
        /// </summary>
        public void ClearSet(List<ImageModel> images)
        {
            images.ForEach(element => element.Set = ImageSet.None);
        }

        /// <summary>
        /// Returns a new list on each call, in display order, with every entry enabled and titled
        /// from localized string keys; the pixel-wise label entry appears only for single-input
        /// classification projects.
        /// </summary>
        public List<ContextMenuModel> GetMenu()
        {
            List<ContextMenuModel> menus = new List<ContextMenuModel>();
            menus.Add(new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2219"), IsEnabled = true, Order = MenuOrder.DeleteImage });
            menus.Add(new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2220"), IsEnabled = true, Order = MenuOrder.ExportImage });
            menus.Add(new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2221"), IsEnabled = true, Order = MenuOrder.ClearSet });
            menus.Add(new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2222"), IsEnabled = true, Order = MenuOrder.ClearMask });
            menus.Add(new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2223"), IsEnabled = true, Order = MenuOrder.ClearLabel });
            if (ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single)
            {
                menus.Add(new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2224"), IsEnabled = true, Order = MenuOrder.ClearPixelWiseLabel });
            }
            menus.Add(new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2251"), IsEnabled = true, Order = MenuOrder.ClearTag });

            return menus;
        }

        /// <summary>
        /// Returns without change if either argument is null. An empty list zeroes every counter
        /// including Selected; otherwise Selected is left as it was and the other totals are
        /// recounted.
        /// </summary>
        public void UpdateDataInfo(DataInfoModel model, List<ImageModel> imageDatas)
        {
            if(model == null || imageDatas == null)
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

            model.Total = imageDatas.Count;
            // Each set total counts images whose Set matches. For example, 10 images with 6 Train,
            // 2 Validation, 1 Test and 1 None give Total 10 and set totals 6, 2 and 1; the None
            // image adds to Total only.
            model.Train = (from item in imageDatas
                           where item.Set == ImageSet.Train
                           select item.Set into o
                           select o).Count();
            model.Validation = (from item in imageDatas
                                where item.Set == ImageSet.Validation
                                select item.Set into o
                                select o).Count();
            model.Test = (from item in imageDatas
                          where item.Set == ImageSet.Test
                          select item.Set into o
                          select o).Count();
            // An image counts as labeled only when it has a SelectedClass whose Name is not the
            // empty string.
            model.Labeled = (from item in imageDatas
                             where item.SelectedClass != null && item.SelectedClass.Name != string.Empty
                             select item.SelectedClass into o
                             select o).Count();
        }


        /// <summary>
        /// Creates the collection if it is null, then appends two default classes numbered 1 and 2
        /// with half opacity and fresh Guid keys. Existing entries are not cleared, so a second
        /// call adds another pair.
        /// </summary>
        public void ClassInit(ClassInfoModel classInfo)
        {
            if(classInfo.ClassList == null) { classInfo.ClassList = new ObservableCollection<ClassModel>(); }
            classInfo.ClassList.Add(new ClassModel() { Name = "Class1", Num = 1, Color = "#80FD6A02", Opacity = 0.5, PrimaryKey = Guid.NewGuid() });
            classInfo.ClassList.Add(new ClassModel() { Name = "Class2", Num = 2, Color = "#80FF69B4", Opacity = 0.5, PrimaryKey = Guid.NewGuid() });
        }
        /// <summary>
        /// Rebinds each image's SelectedClass to the edited class objects and recounts per-set
        /// totals. before is the class list prior to the edit and changed holds the edited objects.
        /// after lists the keys after the edit, read by position against before. Counters on
        /// info.ClassList are zeroed first, and images whose class key is not in before keep their
        /// reference and are not counted.
        /// </summary>
        public void UpdataClassInfo(ObservableCollection<ClassModel> before, ObservableCollection<ClassModel> changed, List<Guid> after, List<ImageModel> images, ClassInfoModel info)
        {
            foreach (ClassModel model in info.ClassList)
            {
                model.TrainImageCount = 0;
                model.TestImageCount = 0;
                model.ValidationImageCount = 0;
            }
            foreach (ImageModel model in images)
            {
                if (model.SelectedClass != null)
                {
                    if (!before.Any((ClassModel element) => element.PrimaryKey == model.SelectedClass.PrimaryKey))
                    {
                        continue;
                    }
                    // A key missing from after is matched by position when before and after have
                    // the same length. For example, with before [A, B] and after [A, C], an image
                    // labeled B sits at index 1, so it takes the changed entry keyed C.
                    if (!after.Any((Guid element) => element == model.SelectedClass.PrimaryKey))
                    {
                        if (after.Count == before.Count)
                        {
                            int index = before.IndexOf(before.First((ClassModel element) => element.PrimaryKey == model.SelectedClass.PrimaryKey));
                            Guid key = after[index];
                            // changed must contain the key taken from after, since First throws
                            // InvalidOperationException when nothing matches.
                            ClassModel changedClassModel = changed.First((ClassModel element) => element.PrimaryKey == key);

                            model.SelectedClass = changedClassModel;
                            switch (model.Set)
                            {
                                case ImageSet.Train:
                                    changedClassModel.TrainImageCount++;
                                    break;
                                case ImageSet.Validation:
                                    changedClassModel.ValidationImageCount++;
                                    break;
                                case ImageSet.Test:
                                    changedClassModel.TestImageCount++;
                                    break;
                            }
                            continue;
                        }
                        // When the lengths differ, positions cannot be paired, so the image loses
                        // its label.
                        model.SelectedClass = null;
                        continue;
                    }
                    // The key is still present, so the image takes the changed object with the
                    // same key and is counted under its set; Set None adds nothing.
                    ClassModel model2 = changed.First((ClassModel element) => element.PrimaryKey == model.SelectedClass.PrimaryKey);
                    model.SelectedClass = model2;
                    switch (model.Set)
                    {
                        case ImageSet.Train:
                            model2.TrainImageCount++;
                            break;
                        case ImageSet.Validation:
                            model2.ValidationImageCount++;
                            break;
                        case ImageSet.Test:
                            model2.TestImageCount++;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Recounts Train, Validation and Test images per class from scratch. Images with no class,
        /// a class key not in the list, or Set None are not counted; for example, three Train and
        /// one Test image of one class give it 3 and 1.
        /// </summary>
        public void UpdateClassCount(List<ImageModel> images , ClassInfoModel info)
        {
            foreach (ClassModel model in info.ClassList)
            {
                model.TrainImageCount = 0;
                model.TestImageCount = 0;
                model.ValidationImageCount = 0;
            }
            foreach (ImageModel model in images)
            {
                if (model.SelectedClass != null)
                {
                    if (info.ClassList.Any((ClassModel element) => element.PrimaryKey == model.SelectedClass.PrimaryKey))
                    {
                        // Matching is by PrimaryKey, not by reference, so an image holding another
                        // instance with the same key still counts toward this list entry.
                        ClassModel model2 = info.ClassList.First((ClassModel element) => element.PrimaryKey == model.SelectedClass.PrimaryKey);
                        switch (model.Set)
                        {
                            case ImageSet.Train:
                                model2.TrainImageCount++;
                                break;
                            case ImageSet.Validation:
                                model2.ValidationImageCount++;
                                break;
                            case ImageSet.Test:
                                model2.TestImageCount++;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads width, height and channel count, then releases and disposes the Mat, so the caller
        /// must not use image afterwards. For example, a 100x100 three-channel image with minimums
        /// of 32 and maxPixelCount 20000 passes, since 10000 is not above 20000.
        /// </summary>
        public bool ImageSizeCheck(OpenCvSharp.Mat image, int minWidth, int minHeight, int maxWidth, int maxHeight, double maxPixelCount) //크기와 채널 수 확인
        {
            int width = image.Width;
            int height = image.Height;
            int channelSize = image.Channels();
            image.Release();
            image.Dispose();
            if (width < minWidth || height < minHeight)
            {
                return false;
            }
            if (width * height > maxPixelCount)
            {
                return false;
            }
            // One-, three- and four-channel images pass; any other count, such as 2, is rejected.
            switch (channelSize)
            {
                case 1:
                    break;
                case 3:
                case 4:
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new list of more-menu items in display order. LabelingByFileName is added only
        /// for single-input classification projects, so ProjectInfo must be set first.
        /// </summary>
        public List<MoreMenuItemModel> SetMoreItems()
        {
            List<MoreMenuItemModel> moreMenu = new List<MoreMenuItemModel>();
            moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2205"), Menu = MoreMenuType.EditColumn });
            moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2206"), Menu = MoreMenuType.AutoSet });
            moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2207"), Menu = MoreMenuType.SetByFileName });
            moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2208"), Menu = MoreMenuType.ImportMask });
            moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2209"), Menu = MoreMenuType.ImportLabel });
            if (ProjectInfo.ProjectType == ProjectType.Classification && ProjectInfo.InputType == ImageInputType.Single)
            {
                moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2210"), Menu = MoreMenuType.LabelingByFileName });
            }
            moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2211"), Menu = MoreMenuType.ExportAll });
            moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2212"), Menu = MoreMenuType.ExportCsv });
            moreMenu.Add(new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String434"), Menu = MoreMenuType.ChangeProject });
            return moreMenu;
        }

        #region Resize
        /// <summary>
        /// Returns the largest scale in percent allowed by info.MaxPixelCount; an unmatched mode
        /// returns 0. Width and Height both reduce to 100 * sqrt(MaxPixelCount / (width * height)),
        /// the scale at which the resized area equals MaxPixelCount. With 1,000,000 and a 2000x1000
        /// image, ratio 2 gives sqrt(500000) * 2 / 2000 ≈ 0.707, about 70.7. Equal uses
        /// sqrt(MaxPixelCount) / width, so 1000 / 2000 gives 50.
        /// </summary>
        public double GetResizeRatioMaxScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight)
        {
            double result = 0;
            switch (mode)
            {
                case ResizeRatioTarget.Equal:
                    result = Math.Sqrt(info.MaxPixelCount) / imageWidth;
                    result *= 100;
                    break;
                case ResizeRatioTarget.Width:
                    double ratio = (double)imageWidth / (double)imageHeight;
                    result = Math.Sqrt(info.MaxPixelCount / ratio) * ratio / imageWidth;
                    result *= 100;
                    break;
                case ResizeRatioTarget.Height:
                    double inverseRatio = (double)imageHeight / (double)imageWidth;
                    result = Math.Sqrt(info.MaxPixelCount / inverseRatio) * inverseRatio / imageHeight;
                    result *= 100;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns the smallest scale in percent from the project minimums; an unmatched mode
        /// returns 0. In Equal mode, MinHeight 32 and width 640 give 32 / 640 * 100 = 5. Width mode
        /// divides MinWidth by the image height.
        /// </summary>
        public double GetResizeRatioMinScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight)
        {
            double result = 0;
            switch (mode)
            {
                case ResizeRatioTarget.Equal:
                    result = (double)info.MinHeight / imageWidth;
                    result *= 100;
                    break;
                case ResizeRatioTarget.Width:
                    result = (double)info.MinWidth / imageHeight;
                    result *= 100;
                    break;
                case ResizeRatioTarget.Height:
                    result = (double)info.MinHeight / imageWidth;
                    result *= 100;
                    break;
            }
            return result;
        }
        #endregion

        #region ImageListContorls

        /// <summary>
        /// Always returns indexes 0 to 5 and 8 to 12 as the enabled column set. Visibility changes
        /// only when both a grid and info are given; with info null the loop runs but sets nothing.
        /// </summary>
        public int[] InitColumns(DataGrid dataGrid = null, ProjectInfoModel info = null)
        {
            int[] enableColumns = { 0, 1, 2, 3, 4, 5, 8, 9, 10, 11, 12 };
            if (dataGrid != null)
            {
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    if (info != null)
                    {
                        // For inputs other than Single, columns 8 and 9 are hidden although they
                        // are in the enabled set, and continue skips the general rule for them.
                        if (info.InputType != ImageInputType.Single)
                        {
                            if (i == 8 || i == 9)
                            {
                                dataGrid.Columns[i].Visibility = Visibility.Hidden;
                                continue;
                            }
                        }
                        // Columns outside the set, such as 6, 7 and any past 12, are hidden.
                        if (enableColumns.Contains(i))
                        {
                            dataGrid.Columns[i].Visibility = Visibility.Visible;
                        }
                        else
                        {
                            dataGrid.Columns[i].Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
            return enableColumns;
        }

        /// <summary>
        /// With flag true, results are copied only when the evaluation's ImageKey equals the
        /// image's UniqueKey. A mismatch leaves the image unchanged, and a null argument only
        /// writes a console message. With flag false, the test results are cleared, which needs a
        /// non-null selectedImage.
        /// </summary>
        public void SetEvaluateData(ImageModel selectedImage, EvaluateDataModel evaluateData, bool flag)
        {
            if (flag)
            {
                if (selectedImage != null&&evaluateData!=null)
                {
                    if (evaluateData.ImageKey == selectedImage.UniqueKey)
                    {
                        selectedImage.DetectedClass = evaluateData.PredictedClass;
                        selectedImage.VisualDebug = evaluateData.VisualDebugData;
                        // MaxScore and MaxUncertainty are narrowed to float for the image fields.
                        selectedImage.Probability = (float)evaluateData.MaxScore;
                        selectedImage.TotalProbability = evaluateData.ProbMap;
                        selectedImage.IsTested = true;
                        selectedImage.Uncertainty = (float)evaluateData.MaxUncertainty;
                    }
                }
                else
                {
                    Console.WriteLine("DataService __ ClassificationService Error __ ");
                }
            }
            else
            {
                // VisualDebug is not reset here, so debug data from the last evaluation stays on
                // the image.
                selectedImage.DetectedClass = null;
                selectedImage.Probability = 0;
                selectedImage.TotalProbability = null;
                selectedImage.IsTested = false;
                selectedImage.Uncertainty = 0;
            }
        }
        /// <summary>
        /// With flag false, columns 0 to 4 and 8 to 11 show; flag true drops 8 and 9, leaving 0 to
        /// 4, 10 and 11. Every other column is hidden, and with no grid only the array is returned.
        /// </summary>
        public int[] InitResizeColumns(DataGrid dataGrid = null, bool flag = false)
        {
            int[] enableColumns = null;
            if (!flag)
            {
                enableColumns = new int[] { 0, 1, 2, 3, 4, 8, 9, 10, 11 };
            }
            else
            {
                enableColumns = new int[] { 0, 1, 2, 3, 4, 10, 11 };
            }
            if (dataGrid != null)
            {
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    if (enableColumns.Contains(i))
                    {
                        dataGrid.Columns[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        dataGrid.Columns[i].Visibility = Visibility.Hidden;
                    }                    
                }
            }
            return enableColumns;
        }

        #endregion
    }
}
