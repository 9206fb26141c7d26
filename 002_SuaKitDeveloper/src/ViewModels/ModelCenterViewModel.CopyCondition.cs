/*
 * Copies training and evaluation settings from one model configuration onto another, as part of
 * the ModelCenterViewModel partial class. Class weights and per-class evaluation filters are
 * copied only when both sides hold the same number of classes and every source class has a
 * destination entry with the same number and name. Entries are then paired by that number and
 * name, not by position. Training parameters go to a per-type helper chosen by the source project
 * type, while augmentation settings are copied field by field. Some fields are copied only when
 * the destination enables them, and the methods read and write only their arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Leaves the destination unchanged unless the lists match; e.g. source {(1,"A"),(2,"B")}
        /// and destination {(2,"B"),(1,"A")} match, so each destination entry takes the weight of
        /// its pair whatever the order.
        /// </summary>
        private void CopyTrainClassWeight(List<ClassModel> srcListClassModel, ObservableCollection<ClassModel> dstListClassModel)
        {
            var copy_possible = true;
            ClassModel foundClassModel = null;

            // A count mismatch alone rules out copying, so a destination with one extra class
            // keeps all its own weights.
            if (srcListClassModel.Count != dstListClassModel.Count)
                return;

            foreach (var srcClassModel in srcListClassModel)
            {
                // One unmatched source class blocks the whole copy; the loop does not stop early,
                // but the outcome is the same.
                if (!dstListClassModel.Any(x => x.Num.Equals(srcClassModel.Num) && x.Name.Equals(srcClassModel.Name)))
                {
                    copy_possible = false;
                }
            }

            if (!copy_possible)
                return;

            foreach (var dstClassModel in dstListClassModel)
            {
                // If the source holds duplicate number and name pairs, the first one wins; a
                // destination entry with no match keeps its weight.
                foundClassModel = srcListClassModel.Where(x => x.Num.Equals(dstClassModel.Num) && x.Name.Equals(dstClassModel.Name)).FirstOrDefault();
                if (foundClassModel == null)
                    continue;

                dstClassModel.TrainWizardClassWeight = foundClassModel.TrainWizardClassWeight;
            }
        }

        /// <summary>
        /// Copies the auto-evaluation switch and settings, then the per-class filter values under
        /// the same matching rule used for class weights.
        /// </summary>
        private void CopyAutoEvaluate(ProjectType projectType, AfterEvaluateFilterModel srcAEFM, AfterEvaluateFilterModel dstAEFM)
        {
            EvaluateClassFilterModel foundClassFilterModel = null;

            if (dstAEFM == null)
                return;

            // A missing source turns auto evaluation off on the destination rather than keeping
            // its old setting.
            if (srcAEFM == null)
            {
                dstAEFM.IsAfterEvaluate = false;
                return;
            }

            var copy_possible = true;

            // These two settings are copied before the class check, so they carry over even when
            // the class filters below cannot be matched.
            dstAEFM.IsAfterEvaluate = srcAEFM.IsAfterEvaluate;
            dstAEFM.AfterEvaluateSet = srcAEFM.AfterEvaluateSet;

            if (srcAEFM.ClassFilters.Count != dstAEFM.ClassFilters.Count)
                return;

            foreach (var classFilterModel in srcAEFM.ClassFilters)
            {
                if (!dstAEFM.ClassFilters.Any(x => x.Num.Equals(classFilterModel.Num) && x.ClassName.Equals(classFilterModel.ClassName)))
                {
                    copy_possible = false;
                }
            }

            if (!copy_possible)
                return;

            foreach (var dstClassFilterModel in dstAEFM.ClassFilters)
            {
                foundClassFilterModel = srcAEFM.ClassFilters.Where(x => x.Num.Equals(dstClassFilterModel.Num) && x.ClassName.Equals(dstClassFilterModel.ClassName)).FirstOrDefault();
                if (foundClassFilterModel == null)
                    continue;

                // Only these five filter values are taken from the matched source filter; the
                // entry's number and class name stay as they are.
                dstClassFilterModel.MinWidth = foundClassFilterModel.MinWidth;
                dstClassFilterModel.FilterOperator = foundClassFilterModel.FilterOperator;
                dstClassFilterModel.MinHeight = foundClassFilterModel.MinHeight;
                dstClassFilterModel.Probability = foundClassFilterModel.Probability;
                dstClassFilterModel.Uncertainty = foundClassFilterModel.Uncertainty;
            }

            // WindowSizeIndex carries over only for one-class learning, and only when the class
            // filters matched, since the earlier returns skip this step.
            if (projectType == ProjectType.OneClassLearning)
            {
                dstAEFM.WindowSizeIndex = srcAEFM.WindowSizeIndex;
            }
        }

        /// <summary>
        /// Only the source project type picks the helper; the destination type and both input types
        /// are passed through to it. A project type outside these four cases copies nothing.
        /// </summary>
        private void CopyTrainParameter(ProjectType SrcPrjType, ImageInputType SrcInputType, AugDataModel SrcAugModel, BaseTrainParamModel SrcModel, ProjectType DistPrjType, ImageInputType DistInputType, AugDataModel DistAugModel, BaseTrainParamModel DistModel)
        {
            switch (SrcPrjType)
            {
                case ProjectType.Segmentation:
                    _SetSegmentationAllToCopyTrainCondition(SrcInputType, SrcModel, DistPrjType, DistInputType, DistModel);
                    break;
                case ProjectType.Classification:
                    _SetClassficationAllToCopyTrainCondition(SrcInputType, SrcModel, DistPrjType, DistInputType, DistModel);
                    break;
                case ProjectType.Detection:
                    _SetDetectionToCopyTrainCondition(SrcInputType, SrcModel, DistPrjType, DistInputType, DistModel);
                    break;
                case ProjectType.OneClassLearning:
                    _SetOclToCopyTrainCondition(SrcInputType, SrcModel, DistPrjType, DistInputType, DistModel);
                    break;
            }

        }


        /// <summary>
        /// Copies every augmentation switch and level shown here unconditionally, overwriting the
        /// destination's values.
        /// </summary>
        private void CopyAugmentation(AugDataModel SrcAugModel, AugDataModel DistAugModel)
        {
            DistAugModel.Blur = SrcAugModel.Blur;
            DistAugModel.BlurLevel = SrcAugModel.BlurLevel;
            DistAugModel.Brightness = SrcAugModel.Brightness;
            DistAugModel.BrightnessLevel = SrcAugModel.BrightnessLevel;
            DistAugModel.ColorWise = SrcAugModel.ColorWise;
            DistAugModel.Contrast = SrcAugModel.Contrast;
            DistAugModel.ContrastLevel = SrcAugModel.ContrastLevel;
            DistAugModel.Distortion = SrcAugModel.Distortion;
            DistAugModel.Gradation = SrcAugModel.Gradation;
            DistAugModel.HorizontalFlip = SrcAugModel.HorizontalFlip;
            DistAugModel.IsEnableAugmentation = SrcAugModel.IsEnableAugmentation;
            DistAugModel.Noise = SrcAugModel.Noise;
            DistAugModel.NoiseLevel = SrcAugModel.NoiseLevel;
            DistAugModel.Rotation = SrcAugModel.Rotation;
            DistAugModel.Rotation90 = SrcAugModel.Rotation90;
            DistAugModel.Sharpen = SrcAugModel.Sharpen;
            DistAugModel.SharpenLevel = SrcAugModel.SharpenLevel;
            DistAugModel.VerticalFlip = SrcAugModel.VerticalFlip;
            DistAugModel.ZoomIn = SrcAugModel.ZoomIn;
            // Occlusion is the one conditional field: it is copied only when the destination both
            // enables and shows it.
            if (DistAugModel.IsEnableOcclusion && DistAugModel.ShowOcclusion)
                DistAugModel.Occlusion = SrcAugModel.Occlusion;
        }

        private void _SetOclToCopyTrainCondition(ImageInputType SrcInputType, BaseTrainParamModel SrcModel, ProjectType DistPrjType, ImageInputType DistInputType, BaseTrainParamModel DistModel)
        {
            // Both models must be SegmentationOclParamModel instances, otherwise the cast throws
            // InvalidCastException.
            SegmentationOclParamModel srcSegOclPMModel = (SegmentationOclParamModel)SrcModel;
            SegmentationOclParamModel distSegOclPMModel = (SegmentationOclParamModel)DistModel;

            distSegOclPMModel.PatchSizeIndex = srcSegOclPMModel.PatchSizeIndex;
            distSegOclPMModel.Stride = srcSegOclPMModel.Stride;
            distSegOclPMModel.Epochs = srcSegOclPMModel.Epochs;
            distSegOclPMModel.MinEpochs = srcSegOclPMModel.MinEpochs;
            distSegOclPMModel.ModelCapacity = srcSegOclPMModel.ModelCapacity;
            distSegOclPMModel.ModelSelection = srcSegOclPMModel.ModelSelection;
            distSegOclPMModel.Patience = srcSegOclPMModel.Patience;

            // ValidSetRatio is copied only when both sides enable it; otherwise the destination
            // keeps its own ratio.
            if (distSegOclPMModel.IsEnableValidSetRatio && srcSegOclPMModel.IsEnableValidSetRatio)
                distSegOclPMModel.ValidSetRatio = srcSegOclPMModel.ValidSetRatio;

        }

    }
}
