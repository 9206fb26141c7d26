/*
 * Wraps an injected IDataService for project data work, and most calls pass straight through to
 * it. The constructor gives the service the same ProjectInfoModel held here, then fills in size
 * limits by project type; ImageSizeCheck later reads those limits from that model. Clear
 * operations check the image list before delegating. Tag counting and the choice of resize-ratio
 * target are computed in this class. One-class graph bounds are read as named float properties
 * from a model file.
 */
using OpenCvSharp;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.Interfaces;
using DalmeDor.Platform.FileSystem;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace PelvoNia.ProjectService
{
    public class DataService
    {
        /// <summary>
        /// Project settings shared with _service; InitMinAndMax overwrites their minimum sizes and
        /// pixel limit.
        /// </summary>
        private ProjectInfoModel _projectInfo;
        private IDataService _service;



        #region Init

        /// <summary>
        /// The order matters: the service receives the model before InitMinAndMax writes MinWidth,
        /// MinHeight and MaxPixelCount into that same model passed in.
        /// </summary>
        public DataService(IDataService service, ProjectInfoModel model)
        {
            _service = service;
            _projectInfo = model;
            _service.ProjectInfo = model;
            InitMinAndMax();
        }

        #endregion

        public List<ContextMenuModel> GetContextMenuDatas() {
            return _service.GetMenu();
        }

        public void ExportImage()
        {
            
        }

        #region Clear

        /// <summary>
        /// Returns false for a null list or a list holding any null element; an empty list passes.
        /// </summary>
        private bool CheckImageList(List<ImageModel> images)
        {
            if (images == null || images.Any(element => element == null))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A list that fails CheckImageList is ignored without any error, and the service is not
        /// called; the three Clear methods below follow the same rule.
        /// </summary>
        public void ClearSet(List<ImageModel> images)
        {
            if (!CheckImageList(images))
            {
                return;
            }

            _service.ClearSet(images);
        }

        public void ClearMask(List<ImageModel> images)
        {
            if (!CheckImageList(images))
            {
                return;
            }

            _service.ClearMask(images);
        }

        public void ClearLabel(List<ImageModel> images)
        {
            if (!CheckImageList(images))
            {
                return;
            }

            _service.ClearLabel(images);
        }

        public void ClearPixelWiseLabel(List<ImageModel> images)
        {
            if (!CheckImageList(images))
            {
                return;
            }

            _service.ClearPixelWiseLabel(images);
        }
        #endregion



        /// <summary>
        /// After the service updates model from datas, Views is overwritten with the number of
        /// items the view enumerates. This only happens when a source with a view is passed;
        /// otherwise the count the service set is kept.
        /// </summary>
        public void UpdateDataInfo(DataInfoModel model, List<ImageModel> datas, CollectionViewSource imagesSource = null)
        {
            _service.UpdateDataInfo(model, datas);
            if (imagesSource != null && imagesSource.View != null)
            {
                // Cast throws if the view holds any item that is not an ImageModel.
                model.Views = imagesSource.View.Cast<ImageModel>().Count();
            }

        }

        public void ClassInit(ClassInfoModel classInfo)
        {
            _service.ClassInit(classInfo);
        }

        public void UpdateClassInfo(ObservableCollection<ClassModel> before,ObservableCollection<ClassModel> changed, List<Guid> after, List<ImageModel> images, ClassInfoModel info)
        {
            // Forwards to the service's UpdataClassInfo, passing along the class lists from before
            // and after the change and the affected images.
            _service.UpdataClassInfo(before, changed, after, images, info);
        }

        public void UpdateClassCount(List<ImageModel> images, DalmeDor.Model.ProjectData.ClassInfoModel info)
        {
            _service.UpdateClassCount(images, info);
        }

        #region Size

        /// <summary>
        /// Loads the file with ImreadModes.Unchanged so that channel count and bit depth are kept
        /// as stored. The size limits come from _projectInfo, where InitMinAndMax set the minimums
        /// and pixel count.
        /// </summary>
        public bool ImageSizeCheck(string path)
        {
            Mat im = OpenCVHelper.ImReadW(path, ImreadModes.Unchanged);
            int bit = GetBit(im);

            bool check = _service.ImageSizeCheck(im, _projectInfo.MinWidth, _projectInfo.MinHeight, _projectInfo.MaxWidth, _projectInfo.MaxHeight, _projectInfo.MaxPixelCount);
            // The native image is released and disposed once the check result is held, before
            // returning.
            im.Release();
            im.Dispose();
            return check;
        }

        #endregion

        #region Set Min,Max

        /// <summary>
        /// Sets limits on the shared model by project type. Classification gets 96x96 minimums and
        /// sets MaxPixelCount only for Comparison input, so Single and Multi keep whatever
        /// MaxPixelCount the model already had. Segmentation and OneClassLearning get 128x128 and
        /// 400000000 pixels; Detection gets 96x96 and 262144. Any other type leaves the model
        /// untouched.
        /// </summary>
        private void InitMinAndMax()
        {
            switch (_projectInfo.ProjectType)
            {
                case ProjectType.Classification:
                    _projectInfo.MinWidth = 96;
                    _projectInfo.MinHeight = 96;
                    switch (_projectInfo.InputType)
                    {
                        case ImageInputType.Single:
                            break;
                        case ImageInputType.Multi:
                            break;
                        case ImageInputType.Comparison:
                            _projectInfo.MaxPixelCount = 262144;
                            break;
                    }
                    break;
                case ProjectType.Segmentation:
                    _projectInfo.MinWidth = 128;
                    _projectInfo.MinHeight = 128;
                    _projectInfo.MaxPixelCount = 400000000;
                    break;
                case ProjectType.Detection:
                    _projectInfo.MinWidth = 96;
                    _projectInfo.MinHeight = 96;
                    _projectInfo.MaxPixelCount = 262144;
                    break;
                case ProjectType.OneClassLearning:
                    _projectInfo.MinWidth = 128;
                    _projectInfo.MinHeight = 128;
                    _projectInfo.MaxPixelCount = 400000000;
                    break;
            }
        }

        /// <summary>
        /// Gives the per-channel bit depth for unsigned 8- or 16-bit images with 1 to 4 channels.
        /// For example, CV_16UC3 returns 16. It returns 0 for a null image and for any other type,
        /// such as signed or floating-point mats.
        /// </summary>
        private int GetBit(Mat image)
        {
            if (image == null)
            {
                return 0;
            }
            MatType bits = image.Type();
            if (bits == MatType.CV_8UC1)
            {
                return 8;
            }
            if (bits == MatType.CV_8UC2)
            {
                return 8;
            }
            if (bits == MatType.CV_8UC3)
            {
                return 8;
            }
            if (bits == MatType.CV_8UC4)
            {
                return 8;
            }
            if (bits == MatType.CV_16UC1)
            {
                return 16;
            }
            if (bits == MatType.CV_16UC2)
            {
                return 16;
            }
            if (bits == MatType.CV_16UC3)
            {
                return 16;
            }
            if (bits == MatType.CV_16UC4)
            {
                return 16;
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// First resets the train, validation and test counts of every tag, so each call gives
        /// fresh totals. It then counts each image under the tag whose PrimaryKey equals the image
        /// tag's key. Images with no tag or an unknown key are skipped. If keys repeat, First picks
        /// the earliest matching tag.
        /// </summary>
        public void UpdateTagCount(List<ImageModel> images, TagInfoModel model)
        {
            foreach (TagModel tag in model.TagList)
            {
                tag.TrainCount = 0;
                tag.ValidationCount = 0;
                tag.TestCount = 0;
            }
            foreach (ImageModel image in images)
            {
                if (!(image.Tag == null || !model.TagList.Any(element => element.PrimaryKey == image.Tag.PrimaryKey)))
                {
                    TagModel tag_ = model.TagList.First(item => item.PrimaryKey == image.Tag.PrimaryKey);
                    // Train and Validation increment and continue to the next image. Test breaks
                    // out of the switch to reach the TestCount increment below it. Any other set
                    // value is skipped.
                    switch (image.Set)
                    {
                        case ImageSet.Train:
                            tag_.TrainCount++;
                            continue;
                        case ImageSet.Validation:
                            tag_.ValidationCount++;
                            continue;
                        case ImageSet.Test:
                            break;
                        default:
                            continue;
                    }
                    tag_.TestCount++;
                }
            }
        }

        /// <summary>
        /// Picks the target by orientation: 640x480 gives Width, 480x640 gives Height, and a square
        /// image keeps the initial Equal. The service then works out both scale bounds for that
        /// target.
        /// </summary>
        public void UpdateResizeRatio(ProjectInfoModel info, int imageWidth, int imageHeight, out double minScale, out double maxScale)
        {
            ResizeRatioTarget target = ResizeRatioTarget.Equal;
            if (imageWidth == imageHeight)
            {
                target = ResizeRatioTarget.Equal;
            }
            else if (imageWidth > imageHeight)
            {
                target = ResizeRatioTarget.Width;
            }
            else if (imageWidth < imageHeight)
            {
                target = ResizeRatioTarget.Height;
            }

            minScale = _service.GetResizeRatioMinScale(target, info, imageWidth, imageHeight);
            maxScale = _service.GetResizeRatioMaxScale(target, info, imageWidth, imageHeight);
        }

        public List<MoreMenuItemModel> SetMoreMenus()
        {
            return _service.SetMoreItems();
        }

        public int[] InitResizeColumns(DataGrid dataGrid = null, bool flag = false)
        {
            return _service.InitResizeColumns(dataGrid, flag);
        }

        public int[] InitColumns(DataGrid dataGrid = null, DalmeDor.Model.ProjectData.ProjectInfoModel info = null)
        {
            return _service.InitColumns(dataGrid, info);
        }

        public void SetEvaluateData(DalmeDor.Model.ProjectData.ImageModel selectedImage, DalmeDor.Model.ProjectData.EvaluateDataModel evaluatedData, bool flag)
        {
            _service.SetEvaluateData(selectedImage, evaluatedData, flag);
        }

        /// <summary>
        /// Score distribution bounds of a one-class model (ScoreMin/ScoreAvg/ScoreMax, written into the model file after training).
        /// </summary>
        public void GetOclGraphBaseDataFromLine(string modelPath, out float min, out float avg, out float max)
        {
            // Out parameters must be assigned before they can be passed by ref, so all three start
            // at 0. Each is then read by its property name from the model file at modelPath.
            min = 0; avg = 0; max = 0;
            TalmeVo.UnitFunction.GetCustomPropertyFromModelFile_float(modelPath, "ScoreMin", ref min);
            TalmeVo.UnitFunction.GetCustomPropertyFromModelFile_float(modelPath, "ScoreAvg", ref avg);
            TalmeVo.UnitFunction.GetCustomPropertyFromModelFile_float(modelPath, "ScoreMax", ref max);
        }
    }
}
