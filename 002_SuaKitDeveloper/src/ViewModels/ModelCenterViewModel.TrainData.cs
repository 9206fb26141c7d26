/*
 * Builds the training-data objects the engine consumes for detection, segmentation, classification
 * and label-noise detection from a project's image list. Each builder maps the project's input
 * type to an InputDataType, refuses NON, creates the matching train-data object, and then walks
 * the selected images. For each image it builds a Rect (the ROI or the full frame), serializes the
 * masks with GetJsonStringFromMasking, encodes the labels and pushes them with the Push method
 * that matches the input type: one path, a pair of paths, or a newline-joined path list. The
 * label-noise builder takes its inputs as arguments and chooses images through
 * GetImageSetFromNoisySetMatch instead of a single ImageSet. On a refused input type a builder
 * returns null and fills two out messages.
 */
namespace CyteVel.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using TalmeVo;
    using TalmeVo.Localization;
using static DalmeDor.Model.LabelNoiseDetectionModel;
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Utility;
    using CyteVel.ViewModels.Base;
    using System.Text;
using InputDataType = TalmeVo.InputDataType;

    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region functions

        /// <summary>
        /// Detection builder for the images in SetType. Labels are passed as a RectArray from
        /// GetRectArray rather than as JSON, and masks and region go in the same way as in the
        /// other builders. Only SINGLE projects produce data here.
        /// </summary>
        private DetectionTrainData _CreateTrainDataForDetection(ProjectUnitViewModel Prj, ImageSet SetType, out string ShowErrorMessage, out string ErrorMessage)
        {
            // Both outs are cleared first, so on every path except the guard below they come back
            // empty and callers can test them after success.
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;
            DetectionTrainData trainData = null;
            TalmeVo.Rect rect = null;
            // The int copy of the mapped type lets the guard also test the raw numeric value.
            var inputType = EnumHelper.GetCoreTypeFromImageInputType(Prj.ProjectInfo.InputType);
            int inputtype = Convert.ToInt32(inputType);
            // The second test rejects any mapped value whose number is 0, whatever its name, in
            // addition to NON itself.
            if (inputType.Equals(InputDataType.NON) || inputtype.Equals(0))
            {
                // Two localized strings are looked up by key. The second one is also written to
                // the console through _FORMAT_MESSAGE_CONSOLE.
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2287");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2288");
                Console.WriteLine(string.Format(_FORMAT_MESSAGE_CONSOLE, "_CreateTrainDataForClassfication", ErrorMessage));
                return null;
            }
            // The object is created with the same inputType that selects the switch case below, so
            // the push method always matches how the data object was set up.
            trainData = new DetectionTrainData(inputType);

            switch (inputType)
            {
                case InputDataType.SINGLE:
                    // Only images whose Set equals SetType are pushed. For example, with SetType
                    // Train, the Validation and Test images are skipped.
                    foreach (var imgFile in Prj.ImageList.Where((img) => img.Set.Equals(SetType)))
                    {
                        // The ROI is used only when it exists and is marked AlreadySet. A ROI
                        // object that was never set falls through to the full frame.
                        if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                        {
                            rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                        }
                        else
                        {
                            // Full-frame region: a 640x480 image gives x=0, y=0, width=640,
                            // height=480.
                            rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                        }
                        var strMask = GetJsonStringFromMasking(imgFile.Masks);
                        var labels = GetRectArray(imgFile.UserLabels, TrainWizardProjectUnit.ClassInfo.ClassList);
                        // Only the first file of the image is sent, since a SINGLE image carries
                        // one path.
                        trainData.PushSingleDataInfoWithJson(imgFile.ImageFiles[0].FilePath, (RectArray)labels, strMask, rect);
                        // The Rect is disposed right after the push and the variable reset, so
                        // each image gets a fresh Rect and none carries over to the next
                        // iteration.
                        rect.Dispose();
                        rect = null;
                    }
                    break;

                case InputDataType.COMPARISON:
                    return null;

                case InputDataType.MULTIMG:
                    return null;

                case InputDataType.NON:
                    Console.WriteLine("error! This part should not be reached.");
                    throw new Exception("error! This part should not be reached.");
                default:
                    break;
            }
            return trainData;
        }

        /// <summary>
        /// Segmentation builder. It handles SINGLE, COMPARISON and MULTIMG. Labels are encoded as
        /// JSON by GetJsonStringFromLabels, using a label class that is worked out once from the
        /// whole filtered list.
        /// </summary>
        private SegmentationTrainData _CreateTrainDataForSegmentation(ProjectUnitViewModel Prj, ImageSet SetType, out string ShowErrorMessage, out string ErrorMessage)
        {
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;
            SegmentationTrainData trainData = null;
            TalmeVo.Rect rect = null;
            var inputType = EnumHelper.GetCoreTypeFromImageInputType(Prj.ProjectInfo.InputType);
            int inputtype = Convert.ToInt32(inputType);
            if (inputType.Equals(InputDataType.NON) || inputtype.Equals(0))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2267");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2288");
                Console.WriteLine(string.Format(_FORMAT_MESSAGE_CONSOLE, "_CreateTrainDataForClassfication", ErrorMessage));
                return null;
            }
            trainData = new SegmentationTrainData(inputType);

            switch (inputType)
            {
                case InputDataType.SINGLE:
                    {
                        // ToList evaluates the filter once, so GetLabelClass and the loop see
                        // exactly the same images.
                        var imageList = Prj.ImageList.Where((img) => img.Set.Equals(SetType)).ToList();
                        // Computed once per image list and shared by every image's label JSON in
                        // the loop below.
                        var labelClass = GetLabelClass(imageList);

                        foreach (var imgFile in imageList)
                        {
                            if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                            {
                                rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                            }
                            else
                            {
                                rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                            }

                            string strMask = GetJsonStringFromMasking(imgFile.Masks);
                            string strLabel = GetJsonStringFromLabels(labelClass, imgFile.UserLabels);
                            // Same order of arguments as the other push calls: path(s), label
                            // JSON, mask JSON, region.
                            trainData.PushSingleDataInfoWithJson(imgFile.ImageFiles[0].FilePath, strLabel, strMask, rect);
                            rect.Dispose();
                            rect = null;
                        }
                    }
                    break;

                case InputDataType.COMPARISON:
                    {
                        var imageList = Prj.ImageList.Where((img) => img.Set.Equals(SetType)).ToList();
                        var labelClass = GetLabelClass(imageList);

                        foreach (var imgFile in imageList)
                        {
                            if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                            {
                                rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                            }
                            else
                            {
                                rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                            }
                            string strMask = GetJsonStringFromMasking(imgFile.Masks);
                            string strLabel = GetJsonStringFromLabels(labelClass, imgFile.UserLabels);
                            // A comparison image sends ImageFiles[0] and ImageFiles[1] as a pair.
                            // Each image therefore needs at least two files, or the index throws.
                            trainData.PushComparisonDataInfoWithJson(imgFile.ImageFiles[0].FilePath, imgFile.ImageFiles[1].FilePath, strLabel, strMask, rect);
                            rect.Dispose();
                            rect = null;
                        }
                    }
                    break;

                case InputDataType.MULTIMG:
                    {
                        var imageList = Prj.ImageList.Where((img) => img.Set.Equals(SetType)).ToList();
                        var labelClass = GetLabelClass(imageList);

                        foreach (var imgFile in imageList)
                        {
                            if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                            {
                                rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                            }
                            else
                            {
                                rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                            }
                            string strMask = GetJsonStringFromMasking(imgFile.Masks);
                            string strLabel = GetJsonStringFromLabels(labelClass, imgFile.UserLabels);
                            // All of the image's paths are joined one per line. For example, a.png
                            // and b.png become "a.png\nb.png\n", and TrimEnd below drops the
                            // trailing newline.
                            StringBuilder strMultiFile = new StringBuilder(string.Empty);
                            foreach (var imgPathModel in imgFile.ImageFiles)
                            {
                                strMultiFile.Append(string.Format("{0}{1}",imgPathModel.FilePath,'\n'));
                            }
                            // The single newline-separated string is the multi-image path
                            // argument.
                            trainData.PushMultiDataInfoWithJson(strMultiFile.ToString().TrimEnd('\n'), strLabel, strMask, rect);
                            rect.Dispose();
                            rect = null;
                        }
                    }
                    break;

                // NON never reaches this case because the guard above returns first. If it did,
                // the method would throw instead of returning null.
                case InputDataType.NON:
                    Console.WriteLine("error! This part should not be reached.");
                    throw new Exception("error! This part should not be reached.");
                // Any other input type pushes nothing and returns the empty data object, not null.
                default:
                    break;
            }
            return trainData;
        }

        /// <summary>
        /// Label-noise-detection builder. Input type, images and classes come in as arguments, and
        /// NoisySet picks which sets are included. Each image gets its class index as the label,
        /// and in SINGLE mode it also gets pixel-wise JSON labels when IsPixelWise is set. The
        /// guard here tests only NON, not the numeric zero value.
        /// </summary>
        private ClassificationTrainData _CreateTrainDataForLND(InputDataType InputType, List<ImageModel> ImageList, List<ClassModel> ClassList, bool IsPixelWise, TargetSet NoisySet, out string ShowErrorMessage, out string ErrorMessage)
        {
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;
            InputDataType inputType = InputType;
            TalmeVo.Rect rect = null;
            ClassificationTrainData trainData = null;

            if (inputType.Equals(InputDataType.NON))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2267");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2288");
                Console.WriteLine(string.Format(_FORMAT_MESSAGE_CONSOLE, "_CreateTrainDataForClassfication", ErrorMessage));
                return null;
            }
            trainData = new ClassificationTrainData(inputType);

            switch (inputType)
            {
                case InputDataType.SINGLE:
                    #region
                    // GetImageSetFromNoisySetMatch decides inclusion. With NoisySet None nothing
                    // matches, so an empty data object is returned rather than null.
                    var imageList = ImageList.Where((img) => 
                    GetImageSetFromNoisySetMatch(NoisySet, img.Set)
                    ).ToList();
                    var labelClass = GetLabelClass(imageList);

                    foreach (var imgFile in imageList)
                    {
                        if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                        {
                            rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                        }
                        else
                        {
                            rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                        }

                        string strMask = GetJsonStringFromMasking(imgFile.Masks);
                        // The label is the position of the image's selected class in ClassList,
                        // matched by PrimaryKey. For example, with classes A, B, C and B selected,
                        // it is 1. If SelectedClass is null or no key matches, FirstOrDefault
                        // yields null and IndexOf returns -1, provided the list holds no null
                        // entries.
                        int intLabel = ClassList.IndexOf(ClassList.FirstOrDefault((cls)=>cls.PrimaryKey.Equals(imgFile.SelectedClass?.PrimaryKey)));
                        // Pixel-wise mode uses the overload that takes both the label JSON and the
                        // class index. Otherwise only the class index is sent.
                        if (IsPixelWise == true)
                        {
                            string strLabel = GetJsonStringFromLabels(labelClass, imgFile.UserLabels);
                            trainData.PushSingleDataInfoWithJson(imgFile.ImageFiles[0].FilePath, strLabel, intLabel, strMask, rect);
                        }
                        else
                        {
                            trainData.PushSingleDataInfoWithJson(imgFile.ImageFiles[0].FilePath, intLabel, strMask, rect);
                        }
                        rect.Dispose();
                        rect = null;
                    }
                    break;
                    #endregion
                case InputDataType.COMPARISON:
                #region
                    // COMPARISON and MULTIMG push only the class index; IsPixelWise is not
                    // consulted for them.
                    foreach (var imgFile in ImageList.Where((img) => GetImageSetFromNoisySetMatch(NoisySet, img.Set)))
                    {
                        if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                        {
                            rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                        }
                        else
                        {
                            rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                        }
                        string strMask = GetJsonStringFromMasking(imgFile.Masks);
                        int intLabel = ClassList.IndexOf(ClassList.FirstOrDefault((cls) => cls.PrimaryKey.Equals(imgFile.SelectedClass?.PrimaryKey)));
                        // The first two files of the image form the comparison pair, as in the
                        // segmentation builder.
                        trainData.PushComparisonDataInfoWithJson(imgFile.ImageFiles[0].FilePath, imgFile.ImageFiles[1].FilePath, intLabel, strMask, rect);
                        rect.Dispose();
                        rect = null;
                    }
                    break;
                #endregion
                case InputDataType.MULTIMG:
                    foreach (var imgFile in ImageList.Where((img) => GetImageSetFromNoisySetMatch(NoisySet, img.Set)))
                    {
                        if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                        {
                            rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                        }
                        else
                        {
                            rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                        }
                        string strMask = GetJsonStringFromMasking(imgFile.Masks);
                        int intLabel = ClassList.IndexOf(ClassList.FirstOrDefault((cls) => cls.PrimaryKey.Equals(imgFile.SelectedClass?.PrimaryKey)));
                        StringBuilder strMultiFile = new StringBuilder(string.Empty);
                        foreach (var imgPathModel in imgFile.ImageFiles)
                        {
                            strMultiFile.Append(string.Format("{0}{1}", imgPathModel.FilePath, '\n'));
                        }
                        // The paths are joined with newlines and the trailing one is trimmed, as
                        // in the segmentation MULTIMG case.
                        trainData.PushMultiDataInfoWithJson(strMultiFile.ToString().TrimEnd('\n'), intLabel, strMask, rect);
                        rect.Dispose();
                        rect = null;
                    }
                    break;

                case InputDataType.NON:
                    Console.WriteLine("error! This part should not be reached.");
                    throw new Exception("error! This part should not be reached.");
                default:
                    break;
            }
            return trainData;
        }

        /// <summary>
        /// Classification builder. It works like the label-noise builder, but it selects images by
        /// SetType, takes classes from Prj.ClassInfo and reads the pixel-wise switch from
        /// Prj.PixelWiseChecked.
        /// </summary>
        private ClassificationTrainData _CreateTrainDataForClassfication(ProjectUnitViewModel Prj, ImageSet SetType, out string ShowErrorMessage, out string ErrorMessage)
        {
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;
            ClassificationTrainData trainData = null;
            TalmeVo.Rect rect = null;
            var inputType = EnumHelper.GetCoreTypeFromImageInputType(Prj.ProjectInfo.InputType);
            int inputtype = Convert.ToInt32(inputType);
            if (inputType.Equals(InputDataType.NON) || inputtype.Equals(0))
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2267");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2288");
                Console.WriteLine(string.Format(_FORMAT_MESSAGE_CONSOLE, "_CreateTrainDataForClassfication", ErrorMessage));
                return null;
            }
            trainData = new ClassificationTrainData(inputType);

            switch (inputType)
            {
                case InputDataType.SINGLE:

                    // Materialized so GetLabelClass and the loop share one list. The label class
                    // is only used when pixel-wise labels are sent.
                    var imageList = Prj.ImageList.Where((img) => img.Set.Equals(SetType)).ToList();
                    var labelClass = GetLabelClass(imageList);

                    foreach (var imgFile in imageList)
                    {
                        if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                        {
                            rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                        }
                        else
                        {
                            rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                        }

                        string strMask = GetJsonStringFromMasking(imgFile.Masks);
                        // Class index lookup by PrimaryKey, giving -1 when there is no selected or
                        // matching class, as in the label-noise builder.
                        int intLabel = Prj.ClassInfo.ClassList.IndexOf(Prj.ClassInfo.ClassList.FirstOrDefault((cls) => cls.PrimaryKey.Equals(imgFile.SelectedClass?.PrimaryKey)));
                        // Only the SINGLE case honours PixelWiseChecked. The COMPARISON and
                        // MULTIMG cases below always send just the class index.
                        if (Prj.PixelWiseChecked == true)
                        {
                            string strLabel = GetJsonStringFromLabels(labelClass, imgFile.UserLabels);
                            trainData.PushSingleDataInfoWithJson(imgFile.ImageFiles[0].FilePath, strLabel, intLabel, strMask, rect);
                        }
                        else
                        {
                            trainData.PushSingleDataInfoWithJson(imgFile.ImageFiles[0].FilePath, intLabel, strMask, rect);
                        }
                        rect.Dispose();
                        rect = null;
                    }
                    break;

                case InputDataType.COMPARISON:
                    foreach (var imgFile in Prj.ImageList.Where((img) => img.Set.Equals(SetType)))
                    {
                        if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                        {
                            rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                        }
                        else
                        {
                            rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                        }
                        string strMask = GetJsonStringFromMasking(imgFile.Masks);
                        int intLabel = Prj.ClassInfo.ClassList.IndexOf(Prj.ClassInfo.ClassList.FirstOrDefault((cls) => cls.PrimaryKey.Equals(imgFile.SelectedClass?.PrimaryKey)));
                        // Needs at least two files per image for the pair.
                        trainData.PushComparisonDataInfoWithJson(imgFile.ImageFiles[0].FilePath, imgFile.ImageFiles[1].FilePath, intLabel, strMask, rect);
                        rect.Dispose();
                        rect = null;
                    }
                    break;

                case InputDataType.MULTIMG:
                    foreach (var imgFile in Prj.ImageList.Where((img) => img.Set.Equals(SetType)))
                    {
                        if (imgFile.ROI != null && imgFile.ROI.AlreadySet)
                        {
                            rect = new Rect() { x = (ulong)imgFile.ROI.Data.X, y = (ulong)imgFile.ROI.Data.Y, width = (ulong)imgFile.ROI.Data.Width, height = (ulong)imgFile.ROI.Data.Height };
                        }
                        else
                        {
                            rect = new Rect() { x = 0, y = 0, width = (ulong)imgFile.ImageWidth, height = (ulong)imgFile.ImageHeight };
                        }
                        string strMask = GetJsonStringFromMasking(imgFile.Masks);
                        int intLabel = Prj.ClassInfo.ClassList.IndexOf(Prj.ClassInfo.ClassList.FirstOrDefault((cls) => cls.PrimaryKey.Equals(imgFile.SelectedClass?.PrimaryKey)));
                        StringBuilder strMultiFile = new StringBuilder(string.Empty);
                        foreach (var imgPathModel in imgFile.ImageFiles)
                        {
                            strMultiFile.Append(string.Format("{0}{1}", imgPathModel.FilePath, '\n'));
                        }
                        // Newline-joined paths with the trailing newline trimmed, sent with the
                        // class index.
                        trainData.PushMultiDataInfoWithJson(strMultiFile.ToString().TrimEnd('\n'), intLabel, strMask, rect);
                        rect.Dispose();
                        rect = null;
                    }
                    break;

                case InputDataType.NON:
                    Console.WriteLine("error! This part should not be reached.");
                    throw new Exception("error! This part should not be reached.");
                default:
                    break;
            }
            return trainData;
        }

        /// <summary>
        /// Tells whether an image in ImgSet belongs to the target set NoisySet. All matches Train,
        /// Validation and Test; TrainVal matches Train and Validation; Test matches Test only; None
        /// matches nothing.
        /// </summary>
        private bool GetImageSetFromNoisySetMatch(TargetSet NoisySet, ImageSet ImgSet)
        {
            switch (NoisySet)
            {
                case TargetSet.None:
                    return false;
                case TargetSet.All:
                    // Only the three named sets count for All. Any other ImageSet value breaks out
                    // and returns false.
                    if (ImgSet == ImageSet.Train || ImgSet == ImageSet.Validation || ImgSet == ImageSet.Test)
                        return true;
                    break;
                case TargetSet.TrainVal:
                    if (ImgSet == ImageSet.Train || ImgSet == ImageSet.Validation)
                        return true;
                    break;
                case TargetSet.Test:
                    if (ImgSet == ImageSet.Test)
                        return true;
                    break;
                // An unlisted NoisySet value also ends in false, so unknown targets include no
                // images.
                default:
                    break;
            }
            return false;
        }

        #endregion functions

        #region Json functions
        /// <summary>
        /// Turns an image's mask labels into a JSON array of ShapeModel objects for the push calls.
        /// Masks must not be null, because Where throws on a null source.
        /// </summary>
        public string GetJsonStringFromMasking(IList<LabelModel> Masks)
        {
            // Null entries are dropped. Each remaining mask becomes a ShapeModel holding only its
            // shape kind, stroke thickness and points, taken from s.Shape.
            var labels = Masks.Where((s) => s != null)?.Select((s) => new ShapeModel() { Shape = s.Shape.Shape, StrokeThickness = s.Shape.StrokeThickness, Points = s.Shape.Points });
            if (labels != null)
                return JsonConvert.SerializeObject(labels.ToArray());
            return string.Empty;
        }

        #endregion

    }
}
