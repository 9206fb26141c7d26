/*
 * Copies training settings from a source training-parameter model onto a destination model, with
 * one routine for detection and one for segmentation. Both routines cast the base models to
 * concrete types and then assign fields one by one. The segmentation routine picks the concrete
 * type from the image input type and binds members at runtime. A validation-set ratio is copied
 * only when both models have it enabled. Two command properties are also exposed.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using TalmeVo;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using DalmeDor.Model.Train;
using System.Windows.Controls;
using System.Dynamic;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using GalaSoft.MvvmLight.Command;
namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region 練習新配置 帶命令的
        /// <summary>
        /// Overwrites the destination's model type, epoch limits, capacity, selection and patience
        /// with the source's values.
        /// </summary>
        void _SetDetectionToCopyTrainCondition(ImageInputType SrcInputType, BaseTrainParamModel SrcModel, ProjectType DistPrjType, ImageInputType DistInputType, BaseTrainParamModel DistModel)
        {
            // Both casts throw InvalidCastException unless both models really are
            // DetectionParamModel.
            var Source = (DetectionParamModel)SrcModel;
            var Dist = (DetectionParamModel)DistModel;

            Dist.ModelType = Source.ModelType;
            Dist.Epochs = Source.Epochs;
            Dist.MinEpochs = Source.MinEpochs;
            Dist.ModelCapacity = Source.ModelCapacity;
            Dist.ModelSelection = Source.ModelSelection;
            Dist.Patience = Source.Patience;

            // When the source has no anchors, the destination's anchors are left as they are.
            if (Source.Anchors != null && Source.Anchors.Count > 0)
            {
                //檢出參數補完
                for (int i = 0; i < Source.Anchors.Count; i++)
                {
                    // Anchors are matched by index. With 3 source anchors and 1 destination
                    // anchor, index 0 is overwritten and two new anchors are added. Destination
                    // anchors past the source count are kept.
                    if (Dist.Anchors.ElementAtOrDefault(i) == null)
                        Dist.Anchors.Add(new AnchorBoxSizeModel(Source.Anchors[i].Width, Source.Anchors[i].Height));
                    else
                    { Dist.Anchors[i].Width = Source.Anchors[i].Width; Dist.Anchors[i].Height = Source.Anchors[i].Height; }
                }
            }
            // The ratio is copied only when both sides have it enabled, so a disabled destination
            // keeps its own value.
            if (Dist.IsEnableValidSetRatio && Source.IsEnableValidSetRatio == true)
                Dist.ValidSetRatio = Source.ValidSetRatio;
        }
        void _SetSegmentationAllToCopyTrainCondition(ImageInputType SrcInputType, BaseTrainParamModel SrcModel, ProjectType DistPrjType, ImageInputType DistInputType, BaseTrainParamModel DistModel)
        {
            // Declared dynamic so the three segmentation model types can be mixed as source and
            // destination, with members bound at runtime.
            dynamic Source = null;
            dynamic Dist = null;
            switch (SrcInputType)
            {
                case ImageInputType.Single:
                    Source = (SegmentationParamModel)SrcModel;
                    break;
                case ImageInputType.Comparison:
                    Source = (SegmentationICParamModel)SrcModel;
                    break;
                case ImageInputType.Multi:
                    Source = (SegmentationMultiParamModel)SrcModel;
                    break;
                // An unrecognised input type on either side returns before anything is copied.
                default: return;
            }
            switch (DistInputType)
            {
                case ImageInputType.Single:
                    Dist = (SegmentationParamModel)DistModel;
                    break;
                case ImageInputType.Comparison:
                    Dist = (SegmentationICParamModel)DistModel;
                    break;
                case ImageInputType.Multi:
                    Dist = (SegmentationMultiParamModel)DistModel;
                    break;
                default: return;
            }

            Dist.Epochs = Source.Epochs;
            Dist.MinEpochs = Source.MinEpochs;
            Dist.ModelSelection = Source.ModelSelection;
            Dist.Stride = Source.Stride;
            Dist.Patience = Source.Patience;
            Dist.ModelCapacity = Source.ModelCapacity;
            Dist.ModelType = Source.ModelType;
            Dist.PatchSizeIndex = Source.PatchSizeIndex;
            if (Dist.IsEnableValidSetRatio && Source.IsEnableValidSetRatio)
                Dist.ValidSetRatio = Source.ValidSetRatio;

        }
        #endregion 練習新配置 帶命令的
        /// <summary>
        /// Each get returns the current value of the backing field.
        /// </summary>
        public RelayCommand CommandConditionInit => _CommandConditionInit;
        public RelayCommand CommandAddToWaitingList => _CommandAddToWaitingList;
    }
}
