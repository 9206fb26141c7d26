/*
 * Sets visibility and selection flags on UI view models. The choice comes from a dialog kind, a
 * filter name, an input type name, a one-letter project tool code or a project's type. Each method
 * is a switch that writes booleans into the model passed in; the only state kept here is the
 * lazily created singleton. SetDialog resets all of its flags first. The other methods change only
 * the flags named in the matched case, so an unmatched value leaves the model as it was.
 */
using System;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;

namespace PelvoNia.VisibleService
{
    public class VisibleManager
    {
        #region Init

        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static VisibleManager _instance;
        private VisibleManager()
        {

        }

        public static VisibleManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VisibleManager();
                }
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// All nine flags are cleared first, so at most one ends up true. ImportMask and
        /// ImportLabel both show the same import panel. A Dialog value not listed leaves every flag
        /// false.
        /// </summary>
        public void SetDialog(DialogVisibleModel model, Dialog dlg)
        {
            model.IsProcessVisible = false;
            model.IsComparisonLoadVisible = false;
            model.IsMultiLoadVisible = false;
            model.IsExportImageVisible = false;
            model.IsAutoSetVisible = false;
            model.IsSetByFileNameVisible = false;
            model.IsImportDataVisible = false;
            model.IsLabelingByFileName = false;
            model.IsLabelNoise = false;

            switch (dlg)
            {
                case Dialog.Run:
                    model.IsProcessVisible = true;
                    break;
                case Dialog.Comparison:
                    model.IsComparisonLoadVisible = true;
                    break;
                case Dialog.Multi:
                    model.IsMultiLoadVisible = true;
                    break;
                case Dialog.ExportImage:
                    model.IsExportImageVisible = true;
                    break;
                case Dialog.AutoSet:
                    model.IsAutoSetVisible = true;
                    break;
                case Dialog.SetByFileName:
                    model.IsSetByFileNameVisible = true;
                    break;
                case Dialog.ImportMask:
                case Dialog.ImportLabel:
                    model.IsImportDataVisible = true;
                    break;
                case Dialog.LabelingByFileName:
                    model.IsLabelingByFileName = true;
                    break;
                case Dialog.LabelNoise:
                    model.IsLabelNoise = true;
                    break;
            }
        }

        /// <summary>
        /// For "All", "Train" or "Test", exactly one of the three flags ends up checked. Matching
        /// is case-sensitive, and any other string changes nothing.
        /// </summary>
        public void SetFilter(FilterVisibleModel model, string target)
        {
            switch (target)
            {
                case "All":
                    model.IsAllChecked = true;
                    model.IsTrainChecked = false;
                    model.IsTestChecked = false;
                    break;
                case "Train":
                    model.IsAllChecked = false;
                    model.IsTrainChecked = true;
                    model.IsTestChecked = false;
                    break;
                case "Test":
                    model.IsAllChecked = false;
                    model.IsTrainChecked = false;
                    model.IsTestChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Returns the index of the selected input type: 0 for Single, 1 for Comparison, 2 for
        /// Multi. An unknown string returns 0 and leaves the model unchanged. Comparison and Multi
        /// also clear IsDetection and IsOneClassLearning; Single leaves those two as they were.
        /// </summary>
        public int SetInputType(NewProjectVisibleModel model ,string target)
        {
            int sel = 0;
            switch (target)
            {
                case "Single":
                    model.IsSingleImage = true;
                    model.IsComparisonImage = false;
                    model.IsMultiImage = false;
                    sel = 0;
                    break;
                case "Comparison":
                    model.IsSingleImage = false;
                    model.IsComparisonImage = true;
                    model.IsMultiImage = false;
                    model.IsDetection = false;
                    model.IsOneClassLearning = false;
                    sel = 1;
                    break;
                case "Multi":
                    model.IsSingleImage = false;
                    model.IsComparisonImage = false;
                    model.IsMultiImage = true;
                    model.IsDetection = false;
                    model.IsOneClassLearning = false;
                    sel = 2;
                    break;
            }

            return sel;
        }


        /// <summary>
        /// Maps a one-letter code to a project type name and sets only that type's flag; for
        /// example, "S" gives "Segmentation". Any other string returns null and changes nothing.
        /// </summary>
        public string SetProjectTools(NewProjectVisibleModel model, string target)
        {
            string sel = null;
            switch (target)
            {
                case "C":
                    model.IsClassification = true;
                    model.IsSegmentation = false;
                    model.IsDetection = false;
                    model.IsOneClassLearning = false;
                    sel = "Classification";
                    break;
                case "S":
                    model.IsClassification = false;
                    model.IsSegmentation = true;
                    model.IsDetection = false;
                    model.IsOneClassLearning = false;
                    sel = "Segmentation";
                    break;
                case "D":
                    model.IsClassification = false;
                    model.IsSegmentation = false;
                    model.IsDetection = true;
                    model.IsOneClassLearning = false;
                    sel = "Detection";
                    break;
                case "O":
                    model.IsClassification = false;
                    model.IsSegmentation = false;
                    model.IsDetection = false;
                    model.IsOneClassLearning = true;
                    sel = "OneClassLearning";
                    break;
            }

            return sel;
        }

        /// <summary>
        /// Only Classification shows class info. Other listed types hide it, and an unlisted type
        /// leaves the flag as it was.
        /// </summary>
        public void SetDrawingViewMode(ProjectInfoModel info, DrawingViewVisibleModel model)
        {
            switch (info.ProjectType)
            {
                case ProjectType.Classification:
                    model.IsShowClassInfo = true;
                    break;
                case ProjectType.Segmentation:
                    model.IsShowClassInfo = false;
                    break;
                case ProjectType.Detection:
                    model.IsShowClassInfo = false;
                    break;
                case ProjectType.OneClassLearning:
                    model.IsShowClassInfo = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides the other three tool panels but never sets the target's own flag. For example,
        /// "Mask" clears ROI, Label and Crop and leaves IsShowMask as it was.
        /// </summary>
        public void SetDrawingTools(DrawingMenuVisibleModel model, string target)
        {
            switch (target)
            {
                case "ROI":
                    model.IsShowMask = false;
                    model.IsShowLabel = false;
                    model.IsShowCrop = false;
                    break;
                case "Mask":
                    model.IsShowROI = false;
                    model.IsShowLabel = false;
                    model.IsShowCrop = false;
                    break;
                case "Label":
                    model.IsShowROI = false;
                    model.IsShowMask = false;
                    model.IsShowCrop = false;
                    break;
                case "Crop":
                    model.IsShowROI = false;
                    model.IsShowMask = false;
                    model.IsShowLabel = false;
                    break;
            }
        }

        /// <summary>
        /// Sets all six menu flags for each listed project type. For Classification, the debug
        /// option is shown for Single and Multi input and the label option only for Single, so
        /// Comparison input shows neither. An unlisted type leaves the model untouched.
        /// </summary>
        public void SetVisible(ProjectInfoModel info, DrawingMenuVisibleModel model)
        {
            switch (info.ProjectType)
            {
                case ProjectType.Classification:
                    model.ShowMapVisible = false;
                    model.IsShowPixelWise = true;
                    model.IsDetection = false;
                    model.ShowDebugVisible = info.InputType == ImageInputType.Single || info.InputType == ImageInputType.Multi;
                    model.ShowLabelVisible = info.InputType == ImageInputType.Single;
                    model.ShowDetectVisible = false;
                    break;
                case ProjectType.Segmentation:
                    model.ShowMapVisible = true;
                    model.IsShowPixelWise = false;
                    model.IsDetection = false;
                    model.ShowDebugVisible = false;
                    model.ShowDetectVisible = true;
                    model.ShowLabelVisible = true;
                    break;
                case ProjectType.Detection:
                    model.ShowMapVisible = false;
                    model.IsShowPixelWise = false;
                    model.IsDetection = true;
                    model.ShowDebugVisible = false;
                    model.ShowDetectVisible = true;
                    model.ShowLabelVisible = true;
                    break;
                case ProjectType.OneClassLearning:
                    model.ShowMapVisible = false;
                    model.IsShowPixelWise = false;
                    model.IsDetection = false;
                    model.ShowDebugVisible = false;
                    model.ShowDetectVisible = false;
                    model.ShowLabelVisible = false;
                    break;
            }
        }
    }
}
