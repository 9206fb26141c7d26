/*
 * Supplies segmentation data-view helpers that act only on the models passed to them. They create
 * a default class, clear labels, masks and sets in bulk, build localized menus, check image size
 * and channels, compute per-class and per-set counts, give resize-ratio bounds, set grid column
 * visibility, and apply or clear evaluation results. No method here reads the ProjectInfo property
 * or keeps other state between calls. Both class-count methods first zero the Train, Test and
 * Validation counts of every class in info.ClassList, then count each image at most once per class
 * according to its Set, so a None image adds nothing.
 */
namespace PelvoNia.ProjectService.Segmentation {
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Utility;
    using OpenCvSharp;
    using TalmeVo.Localization;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Media;
    using PelvoNia.Interfaces;

    public class SegmentationService : IDataService {
        public ProjectInfoModel ProjectInfo { get; set; }
        public SegmentationService() {

        }
        /// <summary>
        /// 이미지 클래스 초기화
        /// </summary>
        /// <param name="classInfo"></param>
        public void ClassInit(ClassInfoModel classInfo) {
            // A null ClassList is replaced with an empty collection before adding. An existing
            // list keeps its classes, so each call appends another Class1 with Num 1 and a new
            // PrimaryKey. The color's 0x80 alpha works out to about 0.5, matching Opacity.
            if (classInfo.ClassList == null) {
                classInfo.ClassList = new ObservableCollection<ClassModel>();
            }
            classInfo.ClassList.Add(new ClassModel() {
                Name = "Class1",
                Num = 1,
                Color = "#80FF0000",
                Opacity = 0.5,
                PrimaryKey = Guid.NewGuid()
            });
        }

        /// <summary>
        /// 선택한 data 의 라벨 초기화
        /// </summary>
        /// <param name="images"></param>
        public void ClearLabel(List<ImageModel> images) {
            // Empties each image's UserLabels in place while the image objects and their other
            // data stay; an image whose UserLabels is null makes this throw.
            images.ForEach(element => {
                element.UserLabels.Clear();
            });
        }
        /// <summary>
        /// 선택한 data 의 마스크 초기화
        /// </summary>
        /// <param name="images"></param>
        public void ClearMask(List<ImageModel> images) {
            images.ForEach(element => {
                // Clears each image's Masks in place, leaving its labels and set as they are.
                element.Masks.Clear();
            });
        }
        /// <summary>
        /// 선택한 data 의 픽셀 라벨 초기화
        /// </summary>
        public void ClearPixelWiseLabel(List<ImageModel> images) {
        }



        /// <summary>
        /// 선택한 data 의 set 초기화
        /// </summary>
        /// <param name="images"></param>
        public void ClearSet(List<ImageModel> images) {
            images.ForEach(element => {
                // None takes the image out of every Train, Validation and Test count computed
                // below, while its labels remain.
                element.Set = ImageSet.None;
            });
        }

        /// <summary>
        /// context menu 리스트 가져오기
        /// </summary>
        /// <returns></returns>
        public List<ContextMenuModel> GetMenu() {
            // Each entry pairs a localized title with a MenuOrder value, and every entry is
            // enabled.
            return new List<ContextMenuModel> {
                new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2219"),IsEnabled= true, Order = MenuOrder.DeleteImage},
                new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2220"),IsEnabled= true, Order = MenuOrder.ExportImage},
                new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2221"),IsEnabled= true, Order = MenuOrder.ClearSet},
                new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2222"),IsEnabled= true, Order = MenuOrder.ClearMask},
                new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2223"),IsEnabled= true, Order = MenuOrder.ClearLabel},
                new ContextMenuModel() { Title = LocalizationLib.GetLocalizaionString("String2251"),IsEnabled= true, Order = MenuOrder.ClearTag},
            };
        }


        /// <summary>
        /// 이미지 width, height 비교
        /// </summary>
        /// <param name="image"></param>
        /// <param name="minWidth"></param>
        /// <param name="minHeight"></param>
        /// <param name="maxWidth"></param>
        /// <param name="maxHeight"></param>
        /// <returns></returns>
        public bool ImageSizeCheck(Mat image, int minWidth, int minHeight, int maxWidth, int maxHeight, double maxPixelCount) {
            // Checks run in order: minimum width and height, then total pixel count, then channel
            // count, and the first failure returns false. For example, a 2000 by 1500 image has
            // 3,000,000 pixels and fails when maxPixelCount is 2,000,000, and a 2-channel image
            // fails even when its size fits.
            if (image.Width < minWidth || image.Height < minHeight) {
                return false;
            }

            if ((image.Width * image.Height) > maxPixelCount) {
                return false;
            }

            // One, three and four channels pass; in OpenCV terms these are grayscale, BGR and BGRA
            // images.
            switch (image.Channels()) {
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
        /// more 메뉴 아이템 리스트 가져오기
        /// </summary>
        /// <returns></returns>
        public List<MoreMenuItemModel> SetMoreItems() {
            // Each entry pairs a localized title with the MoreMenuType it stands for.
            return new List<MoreMenuItemModel> {
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2205"), Menu=MoreMenuType.EditColumn},
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2206"), Menu=MoreMenuType.AutoSet},
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2207"), Menu=MoreMenuType.SetByFileName},
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2208"), Menu=MoreMenuType.ImportMask},
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2213"), Menu=MoreMenuType.VisualLabeler},
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2211"), Menu=MoreMenuType.ExportAll},
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2212"), Menu=MoreMenuType.ExportCsv},
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String2214"), Menu=MoreMenuType.CopyProject},
                new MoreMenuItemModel() { Title = LocalizationLib.GetLocalizaionString("String434"), Menu=MoreMenuType.ChangeProject}
            };
        }
        /// <summary>
        /// 이미지 클래스 숫자 업데이트
        /// </summary>
        /// <param name="images"></param>
        /// <param name="info"></param>
        /// 
        public void UpdataClassInfo(ObservableCollection<ClassModel> before, ObservableCollection<ClassModel> changed, List<Guid> after, List<ImageModel> images, ClassInfoModel info) {
            // Rebinds each image's labels from the classes in before to the objects in changed,
            // and recounts images per class. after holds the class keys after the edit. When a
            // label's old key is gone and after has as many keys as before, the key at the same
            // position replaces it: before [A, B] and after [A, C] move a B label to the changed
            // class keyed C. If the counts differ, such a label loses its class. Labels whose
            // class is not in before are neither rebound nor counted.
            foreach (var element in info.ClassList) {
                element.TrainImageCount = 0;
                element.TestImageCount = 0;
                element.ValidationImageCount = 0;
            }

            foreach (var image in images) {
                if (image.UserLabels != null && image.UserLabels.Count > 0) {
                    // A fresh set per image makes an image with several labels of one class add
                    // only one to that class's count.
                    var counted = new HashSet<Guid>();
                    foreach (var label in image.UserLabels) {
                        if (label.Class != null) {
                            if (before.Any(element => element.PrimaryKey == label.Class.PrimaryKey)) {
                                if (!after.Any(element => element == label.Class.PrimaryKey)) {
                                    if (after.Count == before.Count) {
                                        // First throws InvalidOperationException when changed has
                                        // no class carrying the mapped key.
                                        var index = before.IndexOf(before.First(element => element.PrimaryKey == label.Class.PrimaryKey));
                                        var key = after[index];
                                        var map = changed.First(element => element.PrimaryKey == key);
                                        label.Class = map;
                                        // Increments land on the objects from changed, not on the
                                        // info.ClassList entries zeroed above, unless they are the
                                        // same instances.
                                        if (counted.Add(map.PrimaryKey))
                                        switch (image.Set) {
                                            case ImageSet.Train:
                                                map.TrainImageCount++;
                                                break;
                                            case ImageSet.Validation:
                                                map.ValidationImageCount++;
                                                break;
                                            case ImageSet.Test:
                                                map.TestImageCount++;
                                                break;
                                        }
                                    } else {
                                        // With a different number of keys there is no positional
                                        // match, so the label is kept without a class and counts
                                        // nowhere.
                                        label.Class = null;
                                    }
                                } else {
                                    // The key survived the edit, so the label is pointed at the
                                    // instance in changed that carries the same key.
                                    var newclass = changed.First(element => element.PrimaryKey == label.Class.PrimaryKey);
                                    label.Class = newclass;
                                    if (counted.Add(newclass.PrimaryKey))
                                    switch (image.Set) {
                                        case ImageSet.Train:
                                            newclass.TrainImageCount++;
                                            break;
                                        case ImageSet.Validation:
                                            newclass.ValidationImageCount++;
                                            break;
                                        case ImageSet.Test:
                                            newclass.TestImageCount++;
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
        /// 이미지 클래스 숫자 업데이트
        /// </summary>
        /// <param name="images"></param>
        /// <param name="info"></param>
        public void UpdateClassCount(List<ImageModel> images, ClassInfoModel info) {
            // Unlike UpdataClassInfo, this does no remapping and needs every image's UserLabels to
            // be non-null. For each image and class, one matching label is enough: a Validation
            // image with three labels of class A and one of B adds one to the Validation count of
            // A and one to that of B.
            foreach (var element in info.ClassList) {
                element.TrainImageCount = 0;
                element.TestImageCount = 0;
                element.ValidationImageCount = 0;
            }
            foreach (var image in images) {
                foreach (var data in info.ClassList) {
                    if (image.UserLabels.Any(element => element.Class != null && data.PrimaryKey == element.Class.PrimaryKey)) {
                        switch (image.Set) {
                            case ImageSet.Train:
                                data.TrainImageCount++;
                                break;
                            case ImageSet.Validation:
                                data.ValidationImageCount++;
                                break;
                            case ImageSet.Test:
                                data.TestImageCount++;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 이미지 갯수 현황 업데이트
        /// </summary>
        /// <param name="model"></param>
        /// <param name="imageDatas"></param>
        public void UpdateDataInfo(DataInfoModel model, List<ImageModel> imageDatas) {
            // A null model or list returns without changing anything. An empty list zeroes every
            // count, Selected included, while a non-empty list leaves Selected as it was.
            if (model == null || imageDatas == null) {
                return;
            }
            if (imageDatas.Count == 0) {
                model.Total = 0;
                model.Test = 0;
                model.Selected = 0;
                model.Train = 0;
                model.Validation = 0;
                model.Labeled = 0;
                return;
            }
            model.Total = imageDatas.Count;

            // Images whose Set is None count toward Total but toward none of Train, Validation and
            // Test, so those three can sum to less than Total.
            model.Train = (from item in imageDatas
                           where item.Set == ImageSet.Train
                           select item).Select(o => o).Count();

            model.Validation = (from item in imageDatas
                                where item.Set == ImageSet.Validation
                                select item).Select(o => o).Count();

            model.Test = (from item in imageDatas
                          where item.Set == ImageSet.Test
                          select item).Select(o => o).Count();

            // Labeled ignores Set. For example, 10 images with 6 Train, 2 Validation, 2 None and 7
            // labeled give Total 10, Train 6, Validation 2, Test 0, Labeled 7.
            model.Labeled = (from item in imageDatas
                             where item.UserLabels != null && item.UserLabels.Count > 0
                             select item).Select(o => o).Count();
        }


        /// <summary>
        /// resize ratio scale 계산
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="info"></param>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <returns></returns>
        public double GetResizeRatioMaxScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight) {
            // Returns a percentage scale; modes other than the three below give 0.
            double max;
            switch (mode) {
                case ResizeRatioTarget.Equal:
                    // Scales the width to the side of a square with MaxPixelCount pixels. For
                    // example, MaxPixelCount 1,000,000 and width 2000 give 1000 / 2000 * 100 = 50.
                    max = System.Math.Sqrt(info.MaxPixelCount) / imageWidth;
                    max *= 100;
                    break;
                case ResizeRatioTarget.Width:
                    double ratio_width = (double)imageWidth / (double)imageHeight;
                    // Reduces to sqrt(MaxPixelCount / (width * height)) * 100, the uniform scale
                    // at which the area equals MaxPixelCount. For 2000 by 1000 and 500,000: ratio
                    // 2, sqrt(250,000) = 500, times 2 is 1000, over 2000 gives 50, and 1000 by 500
                    // is 500,000 pixels.
                    max = System.Math.Sqrt(info.MaxPixelCount / ratio_width) * ratio_width / imageWidth;
                    max *= 100;
                    break;
                case ResizeRatioTarget.Height:
                    double ratio_height = (double)imageHeight / (double)imageWidth;
                    // Mirrors the Width case with the ratio inverted and reduces to the same
                    // value, so Width and Height give equal results for the same image.
                    max = System.Math.Sqrt(info.MaxPixelCount / ratio_height) * ratio_height / imageHeight;
                    max *= 100;
                    break;
                default:
                    max = 0;
                    break;
            }
            return max;
        }
        /// <summary>
        /// resize ratio scale 계산
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="info"></param>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <returns></returns>
        public double GetResizeRatioMinScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight) {
            // Returns a percentage built from MinHeight alone. MinHeight is cast to double so
            // small ratios are not truncated; for example MinHeight 32 over width 640 gives 5.
            double min;
            switch (mode) {
                case ResizeRatioTarget.Equal:
                    min = (double)info.MinHeight / imageWidth;
                    min *= 100;
                    break;
                case ResizeRatioTarget.Width:
                    // Only this mode divides by the image height; Equal and Height divide by the
                    // width.
                    min = (double)info.MinHeight / imageHeight;
                    min *= 100;
                    break;
                case ResizeRatioTarget.Height:
                    min = (double)info.MinHeight / imageWidth;
                    min *= 100;
                    break;
                default:
                    min = 0;
                    break;
            }
            return min;
        }



        /// <summary>
        /// Evaluate View 초기화
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public int[] InitResizeColumns(DataGrid dataGrid = null, bool flag = false) {
            // Columns at these indices are shown and every other column is collapsed; indices past
            // the grid's column count have no effect. With 8 columns, 0 to 3 and 6 are visible and
            // 4, 5 and 7 collapsed. The array is returned even without a grid, so callers can get
            // the visible set alone.
            var show = new int[] { 0, 1, 2, 3, 6, 10, 11 };

            if (dataGrid != null) {
                for (int i = 0; i < dataGrid.Columns.Count; i++) {
                    if (show.Contains(i)) {
                        dataGrid.Columns[i].Visibility = System.Windows.Visibility.Visible;
                        continue;
                    } else {
                        dataGrid.Columns[i].Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }

            return show;
        }
        /// <summary>
        /// Data View 컬럼 초기화
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public int[] InitColumns(DataGrid dataGrid = null, ProjectInfoModel info = null) {
            // Same scheme as InitResizeColumns, with columns 7 and 12 also shown.
            var show = new int[] { 0, 1, 2, 3, 6, 7, 10, 11, 12 };

            if (dataGrid != null) {
                for (int i = 0; i < dataGrid.Columns.Count; i++) {
                    if (show.Contains(i)) {
                        dataGrid.Columns[i].Visibility = System.Windows.Visibility.Visible;
                        continue;
                    } else {
                        dataGrid.Columns[i].Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }

            return show;
        }

        /// <summary>
        /// Evaluate 데이터 적용 or 초기화
        /// </summary>
        /// <param name="selectedImage"></param>
        /// <param name="evaluateData"></param>
        /// <param name="flag"></param>
        public void SetEvaluateData(ImageModel selectedImage, EvaluateDataModel evaluateData, bool flag) {
            // With flag true, the evaluation results are copied onto the image and it is marked
            // tested. If either argument is null, only a console message is written and the image
            // is left unchanged.
            if (flag) {
                if (selectedImage != null && evaluateData != null) {
                    selectedImage.DetectedLabels = evaluateData.PredictedLabelList;
                    selectedImage.UncerMapData = evaluateData.UncertaintyMapData;
                    selectedImage.ProbMapData = evaluateData.ProbabilityMapData;
                    // MaxScore and MaxUncertainty are narrowed to float for the image's fields.
                    selectedImage.Probability = (float)evaluateData.MaxScore;
                    selectedImage.TotalProbability = evaluateData.ProbMap;
                    selectedImage.IsTested = true;
                    selectedImage.Uncertainty = (float)evaluateData.MaxUncertainty;
                } else {
                    System.Console.WriteLine("DataService __ ClassificationService Error __ ");
                }
            } else {
                // The reset path needs a non-null selectedImage. It clears every field the apply
                // path sets, leaving IsTested false.
                selectedImage.DetectedLabels = null;
                selectedImage.Probability = 0;
                selectedImage.TotalProbability = null;
                selectedImage.UncerMapData = null;
                selectedImage.ProbMapData = null;
                selectedImage.IsTested = false;
                selectedImage.Uncertainty = 0;
            }
        }
    }
}
