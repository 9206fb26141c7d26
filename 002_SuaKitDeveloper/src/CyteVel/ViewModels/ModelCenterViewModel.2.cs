using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        private void _SetClassficationAllToCopyTrainCondition(ImageInputType SrcInputType, BaseTrainParamModel SrcModel, ProjectType DistPrjType, ImageInputType DistInputType, BaseTrainParamModel DistModel)
        {
            dynamic SrcParamModel = null;

            switch (SrcInputType)
            {
                case ImageInputType.Image:
                    SrcParamModel = (ClassficationParamModel)SrcModel;
                    break;
                case ImageInputType.Video:
                    SrcParamModel = (ClassficationICParamModel)SrcModel;
                    break;
                case ImageInputType.Other:
                    SrcParamModel = (ClassficationMultiParamModel)SrcModel;
                    break;
                default:
                    return;
            }

            dynamic DistParamModel = null;

            switch (DistInputType)
            {
                case ImageInputType.Image:
                    DistParamModel = (ClassficationParamModel)DistModel;
                    DistParamModel.LearningMethod = SrcParamModel.LearningMethod;
                    break;
                case ImageInputType.Video:
                    DistParamModel = (ClassficationICParamModel)DistModel;
                    break;
                case ImageInputType.Other:
                    DistParamModel = (ClassficationMultiParamModel)DistModel;
                    break;
                default:
                    return;
            }


            DistParamModel.Epochs = SrcParamModel.Epochs;
            DistParamModel.MinEpochs = SrcParamModel.MinEpochs;
            DistParamModel.ModelSelection = SrcParamModel.ModelSelection;
            DistParamModel.Patience = SrcParamModel.Patience;

            if (DistParamModel.IsEnableValidSetRatio)
            {
                if (SrcParamModel.IsEnableValidSetRatio)
                {
                    DistParamModel.ValidSetRatio = SrcParamModel.ValidSetRatio;
                }
            }

            if (DistInputType != ImageInputType.Other)
            {
                if (DistInputType == ImageInputType.Image)
                {
                    if (DistParamModel.LearningMethod == LearningMethods.Fast)
                    {
                        DistParamModel.ModelCapacity = SrcParamModel.ModelCapacity;
                    }
                }
                else
                {
                    DistParamModel.ModelCapacity = SrcParamModel.ModelCapacity;
                }
            }
        }
    }

}
