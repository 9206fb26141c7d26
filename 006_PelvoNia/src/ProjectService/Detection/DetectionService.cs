/*
 * Supplies the detection project's data operations. It seeds a default class, clears per-image
 * labels, masks and set assignments, and builds the localized context and "more" menus. It also
 * filters images by size and channel count, and recounts how many Train, Validation and Test
 * images carry each class, remapping label classes after the class list is edited. The remaining
 * methods compute resize-scale bounds, toggle data-grid column visibility and copy evaluation
 * results onto an image. None of the methods read the ProjectInfo property; each works only on the
 * objects passed to it and changes them in place.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using OpenCvSharp;
using TalmeVo.Localization;
using DalmeDor.Model.EnumData;
using DalmeDor.Model.ProjectData;
using PelvoNia.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PelvoNia.ProjectService.Detection
{
    public class DetectionService : IDataService
    {
        public ProjectInfoModel ProjectInfo { get; set; }
        #region Construct
        public DetectionService()
        {
        }

        #endregion


        #region Device init

        /// <summary>
        /// Creates the class list when it is null, so a freshly built ClassInfoModel can be seeded
        /// directly. It then appends one default class with a newly generated key. Nothing checks
        /// for an existing entry, so a second call adds another "Class1" with a different
        /// PrimaryKey.
        /// </summary>
        public void ClassInit(ClassInfoModel classInfo)
        {
            if (classInfo.ClassList == null) classInfo.ClassList = new ObservableCollection<ClassModel>();
            classInfo.ClassList.Add(new ClassModel()
            {
                Name = "Class1",
                Num = 1,
                Color = "#80FF0000",
                Opacity = 0.5,
                PrimaryKey = Guid.NewGuid(),
            });
        }
        #endregion

        #region ClearLabel

        /// <summary>
        /// Empties each image's UserLabels collection in place. Every image must have a non-null
        /// UserLabels, since Clear is called on it directly.
        /// </summary>
        public void ClearLabel(List<ImageModel> images)
        {
            images.ForEach(element =>
            {
                element.UserLabels.Clear();
            });
        }

        /// <summary>
        /// Empties each image's Masks collection in place, with the same non-null requirement as
        /// ClearLabel.
        /// </summary>
        public void ClearMask(List<ImageModel> images)
        {
            images.ForEach(element =>
            {
                element.Masks.Clear();
            });
        }

        #endregion
        public void ClearPixelWiseLabel(List<ImageModel> images)
        {
           
        }

        /// <summary>
        /// Setting ImageSet.None removes the image from the Train, Validation and Test tallies in
        /// UpdateDataInfo and the class-count methods, since those count only the three named sets.
        /// </summary>
        public void ClearSet(List<ImageModel> images)
        {
            images.ForEach(element =>
            {
                element.Set = ImageSet.None;
            });
        }


        #region ContextMenu
        /// <summary>
        /// Builds a new list on each call, so callers can change IsEnabled on the returned items
        /// without affecting later menus. Each entry's Order value identifies the action the caller
        /// runs.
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
                    Order =MenuOrder.ExportImage
                },
                new ContextMenuModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2221"),
                    IsEnabled = true,
                    Order = MenuOrder.ClearSet
                },
                new ContextMenuModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2222"),
                    IsEnabled = true,
                    Order = MenuOrder.ClearMask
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
        #endregion

        #region Size Check
        /// <summary>
        /// Returns false when either side is below its minimum, when the pixel count exceeds
        /// maxPixelCount, or when the channel count is not 1, 3 or 4. For example, 1000x800 gives
        /// 800000 pixels, so with a maxPixelCount of 500000 it returns false even when the minimums
        /// pass.
        /// </summary>
        public bool ImageSizeCheck(Mat image, int minWidth, int minHeight, int maxWidth, int maxHeight, double maxPixelCount)
        {
            if (image.Width < minWidth || image.Height < minHeight)
            {
                return false;
            }
            if (image.Width * image.Height > maxPixelCount)
            {
                return false;
            }

            // Accepts only single-channel, three-channel and four-channel Mats; a two-channel
            // image, or any other count, falls to default and is rejected.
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
        #endregion

        #region More Menu

        /// <summary>
        /// Returns fresh item objects on each call; the Menu value, not the localized title, tells
        /// the caller which action was picked.
        /// </summary>
        public List<MoreMenuItemModel> SetMoreItems()
        {
            return new List<MoreMenuItemModel>()
            {
                new MoreMenuItemModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2205"),
                    Menu = MoreMenuType.EditColumn,
                },
                new MoreMenuItemModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2206"),
                    Menu = MoreMenuType.AutoSet,
                },
                new MoreMenuItemModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2207"),
                    Menu = MoreMenuType.SetByFileName,
                },
                new MoreMenuItemModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2208"),
                    Menu = MoreMenuType.ImportMask
                },
                new MoreMenuItemModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2213"),
                    Menu = MoreMenuType.VisualLabeler
                },
                new MoreMenuItemModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2211"),
                    Menu = MoreMenuType.ExportAll
                },
                new MoreMenuItemModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String2212"),
                    Menu = MoreMenuType.ExportCsv
                },
                new MoreMenuItemModel()
                {
                    Title = LocalizationLib.GetLocalizaionString("String434"),
                    Menu = MoreMenuType.ChangeProject
                }
            };
        }
        #endregion


        /// <summary>
        /// Rebinds every label to the class objects in changed and recounts images per set. A label
        /// keeps its key when that key is still in after. Otherwise it is mapped by position: if
        /// before and after have the same length, the class at the same index in after takes its
        /// place. Example: before [A,B], after [A,C]: a label of B has index 1, so it becomes C.
        /// Counts are zeroed on info.ClassList but incremented on the objects from changed, so they
        /// land on info's classes only when both hold the same instances.
        /// </summary>
        public void UpdataClassInfo(ObservableCollection<ClassModel> before, ObservableCollection<ClassModel> changed, List<Guid> after, List<ImageModel> images, ClassInfoModel info)
        {
            foreach (var item in info.ClassList)
            {
                item.TrainImageCount = 0;
                item.TestImageCount = 0;
                item.ValidationImageCount = 0;
            }
            foreach (var image in images)
            {
                if (image.UserLabels != null && image.UserLabels.Count > 0)
                {
                    // Tracks classes already counted for this image, so an image with three labels
                    // of one class adds 1 to that class, not 3.
                    HashSet<Guid> countedClasses = new HashSet<Guid>();
                    foreach (LabelModel label in image.UserLabels)
                    {
                        if (label.Class != null)
                        {
                            // Labels whose class is not in before are left untouched and add
                            // nothing to any count.
                            if (before.Any(element => element.PrimaryKey == label.Class.PrimaryKey))
                            {
                                if (!after.Any(element => element == label.Class.PrimaryKey))
                                {
                                    // Positional mapping only works when nothing was added or
                                    // removed. When the lengths differ, a removed key has no
                                    // partner, so the label's class is cleared instead.
                                    if (after.Count == before.Count)
                                    {
                                        int index = before.IndexOf(before.First(element => element.PrimaryKey == label.Class.PrimaryKey));
                                        Guid primaryKey = after[index];
                                        // First throws if no class in changed has the mapped key,
                                        // so every key in after must exist in changed.
                                        var value = changed.First(element => element.PrimaryKey == primaryKey);
                                        label.Class = value;
                                        // The if controls only the switch that follows, so the
                                        // counter rises only the first time this class appears on
                                        // the image. Images in ImageSet.None match no case and are
                                        // never counted.
                                        if (countedClasses.Add(value.PrimaryKey))
                                        switch (image.Set)
                                        {
                                            case ImageSet.Train:
                                                value.TrainImageCount += 1;
                                                break;
                                            case ImageSet.Validation:
                                                value.ValidationImageCount += 1;
                                                break;
                                            case ImageSet.Test:
                                                value.TestImageCount += 1;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // With a different number of classes before and after, a
                                        // removed class cannot be paired by index, so the label is
                                        // left with no class and is not counted.
                                        label.Class = null;
                                    }
                                }
                                else
                                {
                                    // The key survived the edit, so the label is pointed at the
                                    // object in changed with that key and picks up its edited
                                    // properties.
                                    var value = changed.First(element => element.PrimaryKey == label.Class.PrimaryKey);
                                    label.Class = value;
                                    if (countedClasses.Add(value.PrimaryKey))
                                    switch (image.Set)
                                    {
                                        case ImageSet.Train:
                                            value.TrainImageCount += 1;
                                            break;
                                        case ImageSet.Validation:
                                            value.ValidationImageCount += 1;
                                            break;
                                        case ImageSet.Test:
                                            value.TestImageCount += 1;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Recounts from the current labels without remapping any class. For each image and each
        /// class, the image adds one to that class's counter for its set if any label refers to the
        /// class. Example: a Train image with two labels of A and one of B adds 1 to A's and 1 to
        /// B's Train count. Unlike UpdataClassInfo, UserLabels is read without a null check, so it
        /// must be non-null on every image.
        /// </summary>
        public void UpdateClassCount(List<ImageModel> images, ClassInfoModel info)
        {
            foreach (var item in info.ClassList)
            {
                item.TrainImageCount = 0;
                item.TestImageCount = 0;
                item.ValidationImageCount = 0;
            }
            foreach (var image in images)
            {
                foreach (var data in info.ClassList)
                {
                    if (image.UserLabels.Any(element => element.Class != null && data.PrimaryKey == element.Class.PrimaryKey))
                    {
                        switch (image.Set)
                        {
                            case ImageSet.Train:
                                data.TrainImageCount += 1;
                                break;
                            case ImageSet.Validation:
                                data.ValidationImageCount += 1;
                                break;
                            case ImageSet.Test:
                                data.TestImageCount += 1;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null arguments leave the model unchanged. An empty list zeroes every counter including
        /// Selected. Otherwise Selected is left as it was. Train plus Validation plus Test can be
        /// less than Total, because images in ImageSet.None fall in none of them. Labeled counts
        /// images with at least one label, whatever their set.
        /// </summary>
        public void UpdateDataInfo(DataInfoModel model, List<ImageModel> imageDatas)
        {
            if (model == null || imageDatas == null) return;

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

            model.Train = imageDatas.Where(item => item.Set == ImageSet.Train).Select(o => o).Count();
            model.Validation = imageDatas.Where(item => item.Set == ImageSet.Validation).Select(o => o).Count();
            model.Test = imageDatas.Where(item => item.Set == ImageSet.Test).Select(o => o).Count();

            model.Labeled = imageDatas.Where(item => item.UserLabels != null && item.UserLabels.Count > 0).Select(o => o).Count();
        }

        /// <summary>
        /// Returns a percentage, or 0 for a mode that is not listed. Equal scales the width to the
        /// square root of MaxPixelCount: with a maximum of 1,000,000 and a width of 2000 it gives
        /// 1000/2000*100 = 50. Width and Height both reduce to sqrt(MaxPixelCount/(w*h))*100, the
        /// scale at which the resized area equals the maximum. Example: 2000x1000 with a maximum of
        /// 1,000,000 gives ratio 2 and a target width of sqrt(500000)*2 ≈ 1414.2. That is 70.71%,
        /// or about 1414x707.
        /// </summary>
        public double GetResizeRatioMaxScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight)
        {
            double scale = 0;

            switch (mode)
            {
                case ResizeRatioTarget.Equal:
                    scale = Math.Sqrt(info.MaxPixelCount) / imageWidth;
                    scale *= 100;
                    break;
                case ResizeRatioTarget.Width:
                    double divideRatio = (double)imageWidth / imageHeight;

                    scale = Math.Sqrt(info.MaxPixelCount / divideRatio) * divideRatio / imageWidth;
                    scale *= 100;
                    break;
                case ResizeRatioTarget.Height:
                    double divideRatio2 = (double)imageHeight / imageWidth;
                    scale = Math.Sqrt(info.MaxPixelCount / divideRatio2) * divideRatio2 / imageHeight;
                    scale *= 100;
                    break;
            }
            return scale;

        }


        /// <summary>
        /// Returns a percentage, or 0 for a mode that is not listed. Equal and Height both divide
        /// MinHeight by the image width, and Width divides MinWidth by the image height. Example:
        /// MinHeight 32 and width 640 give 32/640*100 = 5. The cast to double keeps the division
        /// from truncating to 0.
        /// </summary>
        public double GetResizeRatioMinScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight)
        {
            double scale = 0;
            switch (mode)
            {
                case ResizeRatioTarget.Equal:
                    scale = (double)info.MinHeight / imageWidth; 
                    scale *= 100;
                    break;
                case ResizeRatioTarget.Width:

                    scale = (double)info.MinWidth / imageHeight; 
                    scale *= 100;
                    break;
                case ResizeRatioTarget.Height:
                    scale = (double)info.MinHeight / imageWidth; 
                    scale *= 100;
                    break;
            }
            return scale;
        }

        public int[] InitResizeColumns(DataGrid dataGrid = null, bool flag = false)
        {
            // Entries are ColumnList values cast to int and compared with grid column positions,
            // so the enum's order must match the order of the DataGrid's columns.
            int[] visibles = { (int)ColumnList.FullPath, (int)ColumnList.Width, (int)ColumnList.Height, (int)ColumnList.FileSize, (int)ColumnList.Resize, (int)ColumnList.NewFileSize, (int)ColumnList.IsResized };

            // With no grid, only the index list is returned, so callers can get the resize view's
            // visible columns without a control.
            if (dataGrid != null)
            {
                // Every column is set either way, so a column shown by an earlier call is hidden
                // again if this view does not list it.
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    if (visibles.Contains(i))
                    {
                        dataGrid.Columns[i].Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        dataGrid.Columns[i].Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }


            return visibles;
        }

        /// <summary>
        /// Same index-to-column matching as InitResizeColumns, but this view shows Channel, Label
        /// and ModelName and hides Resize.
        /// </summary>
        public int[] InitColumns(DataGrid dataGrid = null, ProjectInfoModel info = null)
        {
            int[] visibles = { (int)ColumnList.FullPath, (int)ColumnList.Width, (int)ColumnList.Height, (int)ColumnList.FileSize, (int)ColumnList.Channel, (int)ColumnList.Label, (int)ColumnList.NewFileSize, (int)ColumnList.IsResized, (int)ColumnList.ModelName };

            if (dataGrid != null)
            {
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    if (visibles.Contains(i))
                    {
                        dataGrid.Columns[i].Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        dataGrid.Columns[i].Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }


            return visibles;
        }

        /// <summary>
        /// When flag is false, clears the image's detection results and marks it untested.
        /// selectedImage is not null-checked on that path, so it must be non-null there. When flag
        /// is true, copies the predicted labels, probability map and the maximum score and
        /// uncertainty, both narrowed to float, and sets IsTested.
        /// </summary>
        public void SetEvaluateData(ImageModel selectedImage, EvaluateDataModel evaluateData, bool flag)
        {
            if (flag == false)
            {
                selectedImage.DetectedLabels = null;
                selectedImage.Probability = 0;
                selectedImage.TotalProbability = null;
                selectedImage.IsTested = false;
                selectedImage.Uncertainty = 0;
            }
            else
            {
                if (selectedImage != null && evaluateData != null)
                {
                    selectedImage.DetectedLabels = evaluateData.PredictedLabelList;
                    selectedImage.Probability = (float)evaluateData.MaxScore;
                    selectedImage.TotalProbability = evaluateData.ProbMap;
                    selectedImage.IsTested = true;
                    selectedImage.Uncertainty = (float)evaluateData.MaxUncertainty;
                }
                else
                {
                    // A missing image or evaluation result is only written to the console, and the
                    // image keeps its previous values.
                    Console.WriteLine("DataService __ ClassificationService Error __ ");
                }
            }
        }
    }
}
