/*
 * Copies classification training settings from one parameter model to another, whatever the image
 * input type of each. The input type picks which concrete model class each side is cast to.
 * Members are then assigned through dynamic variables, so one set of assignments serves every
 * pairing. Which settings are copied also depends on the destination type and its flags.
 */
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
            // Because this is dynamic, member access is bound at runtime against whichever
            // concrete type was cast in.
            dynamic SrcParamModel = null;

            // A cast throws InvalidCastException if the model is not the class matching its input
            // type. Any unlisted input type returns before anything is copied.
            switch (SrcInputType)
            {
                case ImageInputType.Single:
                    SrcParamModel = (ClassficationParamModel)SrcModel;
                    break;
                case ImageInputType.Comparison:
                    SrcParamModel = (ClassficationICParamModel)SrcModel;
                    break;
                case ImageInputType.Multi:
                    SrcParamModel = (ClassficationMultiParamModel)SrcModel;
                    break;
                default:
                    return;
            }

            dynamic DistParamModel = null;

            switch (DistInputType)
            {
                case ImageInputType.Single:
                    DistParamModel = (ClassficationParamModel)DistModel;
                    // Only Single destinations take the learning method, and it is set here before
                    // the capacity check below reads it.
                    DistParamModel.LearningMethod = SrcParamModel.LearningMethod;
                    break;
                case ImageInputType.Comparison:
                    DistParamModel = (ClassficationICParamModel)DistModel;
                    break;
                case ImageInputType.Multi:
                    DistParamModel = (ClassficationMultiParamModel)DistModel;
                    break;
                default:
                    return;
            }


            DistParamModel.Epochs = SrcParamModel.Epochs;
            DistParamModel.MinEpochs = SrcParamModel.MinEpochs;
            DistParamModel.ModelSelection = SrcParamModel.ModelSelection;
            DistParamModel.Patience = SrcParamModel.Patience;

            // The ratio is copied only when both sides enable it; otherwise the destination keeps
            // its own value.
            if (DistParamModel.IsEnableValidSetRatio)
            {
                if (SrcParamModel.IsEnableValidSetRatio)
                {
                    DistParamModel.ValidSetRatio = SrcParamModel.ValidSetRatio;
                }
            }

            // Multi destinations never receive ModelCapacity.
            if (DistInputType != ImageInputType.Multi)
            {
                if (DistInputType == ImageInputType.Single)
                {
                    // This tests the learning method just copied from the source, so a Single
                    // destination gets the capacity only when that method is New.
                    if (DistParamModel.LearningMethod == LearningMethods.New)
                    {
                        DistParamModel.ModelCapacity = SrcParamModel.ModelCapacity;
                    }
                }
                else
                {
                    // Comparison destinations always receive the source capacity.
                    DistParamModel.ModelCapacity = SrcParamModel.ModelCapacity;
                }
            }
        }
    }

}
