using TalmeVo.Localization;
using TalmeVo;
using CyteVel.ViewModels.Base;
using CyteVel.ViewModels.TrainWizard;
using DalmeDor.Utility;
using System;
using System.Linq;
using DalmeDor;
using DalmeDor.Model.Train;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Core;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region Public
        #region UI
        public ClassWeightViewModel TrainClassWeights { get; set; } = null;
        #endregion
        #endregion

        #region Private Method
        private Job _CreateTrainJob(ProjectUnitViewModel Prj, out string ShowErrorMessage, out string ErrorMessage, out NetworkSizeModes NetSizeMode, out string NetSizeString, out ModelCapacityTypes ModelCapaTypes)
        {
            ShowErrorMessage = string.Empty;
            ErrorMessage = string.Empty;
            NetSizeMode = NetworkSizeModes.Medium;
            NetSizeString = string.Empty;
            ModelCapaTypes = ModelCapacityTypes.Large;

            if (Prj == null || Prj.ProjectInfo == null)
            {
                ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2277");
                ErrorMessage = LocalizationLib.GetLocalizaionString("String2278");
                return null;
            }

            var DepthType = Prj.ImageList[0].ImageBit == 8 ? global::TalmeVo.DepthType.DEPTH8 : global::TalmeVo.DepthType.DEPTH16;
            var InputType = global::TalmeVo.InputDataType.GRAYS;
            switch (Prj.ProjectInfo.InputType)
            {
                case ImageInputType.Gray:
                    InputType = global::TalmeVo.InputDataType.GRAYS;
                    break;
                case ImageInputType.IrBg3Ch:
                    InputType = global::TalmeVo.InputDataType.BGR;
                    break;
                case ImageInputType.MultiImages3Ch:
                    InputType = global::TalmeVo.InputDataType.MULTI3CH;
                    break;
            }

            switch (Prj.ProjectInfo.ProjectType)
            {
                case ProjectType.SemanticSegmentation:
                    {
                        #region 최종 학습에 필요한 Config 파일 생성
                        var TrainConfig = _CreateTrainConfigForSegmentation(Prj.ProjectInfo, Prj.ImageList.ToList(), Prj.WizardAugDataModel, Prj.WizardParamDataModel, TrainClassWeights.Classes.ToList(), DepthType, out NetSizeMode, out NetSizeString);
                        if (TrainConfig == null)
                        {
                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            return null;
                        }
                        #endregion

                        #region 최종 학습에 필요한 Train Data 준비
                        SegmentationTrainData TrainData = null;
                        SegmentationTrainData ValidationData = null;
                        try
                        {
                            TrainData = _CreateTrainDataForSegmentation(Prj, ImageSet.TRAIN, out string MaskType, out string MaskPixVal);
                            ValidationData = _CreateTrainDataForSegmentation(Prj, ImageSet.VALIDATION, out MaskType, out MaskPixVal);
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-SegmentationCore", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2280");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2280");

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Segmentation", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2281");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2282");

                            return null;
                        }

                        #endregion

                        #region 최종 학습에 필요한 파라메터들 준비
                        var ModelCapacityType = TrainModelCapacities.LARGE;
                        var TrainModelDir = Prj.GetTrainModelDirPath();
                        var BaseMoelPath = string.Empty;
                        switch (Prj.ProjectInfo.InputType)
                        {
                            case ImageInputType.IrBg3Ch:
                                var _paramModel_IC = (SegmentationICParamModel)Prj.WizardParamDataModel;
                                ModelCapacityType = _paramModel_IC.ModelCapacity;
                                break;
                            case ImageInputType.MultiImages3Ch:
                                var _paramModel_MI = (SegmentationMultiParamModel)Prj.WizardParamDataModel;
                                ModelCapacityType = _paramModel_MI.ModelCapacity;
                                break;
                            default:
                                var _paramModel = (SegmentationParamModel)Prj.WizardParamDataModel;
                                ModelCapacityType = _paramModel.ModelCapacity;
                                break;
                        }
                        BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.SemanticSegmentation, ModelCapacityType, @"weights");
                        #endregion

                        #region Job 만들기
                        Job NewJob = null;
                        try
                        {

                            NewJob = Job.Make_SegmentationTrainJob
                            (
                                TrainConfig,
                                TrainModelDir,
                                BaseMoelPath,
                                TrainData,
                                ValidationData,
                                InputType
                            );
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Segmentation-MakeJobCore", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Segmentation-MakeJob", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }

                        return NewJob;
                        #endregion
                    }
                case ProjectType.ImageClassification:
                    {
                        var BaseModelPath = "";
                        if (InputType == global::TalmeVo.InputDataType.GRAYS)
                        {
                            var _cpm = (ClassficationParamModel)Prj.WizardParamDataModel;
                            if (Prj.ProjectInfo.InputType.Equals(ImageInputType.Gray) && _cpm.LearningMethod.Equals(LearningMethods.Transfer_Learning))
                            {
                                var mm = Prj.ModelList.FirstOrDefault(m => m.Guid == _cpm.ContinueModelGUID);
                                if (mm != null)
                                {
                                    BaseModelPath = Prj.GetContinueTrainBaseModelPath(mm.ModelName);
                                }
                            }
                        }

                        #region 최종 학습에 필요한 Config 파일 생성
                        var TrainConfig = _CreateTrainConfigForClassfication(Prj.ProjectInfo, Prj.ImageList.ToList(), Prj.WizardAugDataModel, Prj.WizardParamDataModel, Prj.ClassInfo.ClassList.ToList(), BaseModelPath, DepthType, out NetSizeMode, out NetSizeString, out ModelCapaTypes);
                        if (TrainConfig == null)
                        {
                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            return null;
                        }
                        #endregion

                        #region 최종 학습에 필요한 Train Data 준비
                        ClassificationTrainData TrainData = null;
                        ClassificationTrainData ValidationData = null;
                        try
                        {
                            TrainData = _CreateTrainDataForClassfication(Prj, ImageSet.TRAIN, out string LabelLo, out string LabelHi);
                            ValidationData = _CreateTrainDataForClassfication(Prj, ImageSet.VALIDATION, out LabelLo, out LabelHi);
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-ClassificationCore", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2280");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2280");

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Classification", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2281");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2281");

                            return null;
                        }

                        #endregion

                        #region 최종 학습에 필요한 파라메터들 준비
                        var ModelCapacityType = TrainModelCapacities.LARGE;
                        var TrainModelDir = Prj.GetTrainModelDirPath();
                        var BaseMoelPath = string.Empty;

                        if (Prj.ProjectInfo.InputType.Equals(ImageInputType.Gray))
                        {
                            var _classficationParamModel = (ClassficationParamModel)Prj.WizardParamDataModel;
                            ModelCapacityType = _classficationParamModel.ModelCapacity;

                            if (_classficationParamModel.LearningMethod.Equals(LearningMethods.Train_Learning))
                            {
                                BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.ImageClassification, ModelCapacityType, @"weights");
                            }
                            else
                            {
                                var TargetModel = Prj.ModelList.FirstOrDefault(m => m.Guid == _classficationParamModel.ContinueModelGUID);
                                if (TargetModel == null)
                                {
                                    ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2283");
                                    ErrorMessage = LocalizationLib.GetLocalizaionString("String2284");
                                    return null;
                                }

                                BaseMoelPath = Prj.GetContinueTrainBaseModelPath(TargetModel.ModelName);
                            }
                        }
                        else
                        {
                            BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.ImageClassification, ModelCapacityType, @"weights");
                        }
                        #endregion

                        #region Job 만들기
                        Job NewJob = null;
                        try
                        {

                            NewJob = Job.Make_ClassificationTrainJob
                            (
                                TrainConfig,
                                TrainModelDir,
                                BaseMoelPath,
                                TrainData,
                                ValidationData,
                                InputType
                            );
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Classification-MakeJobCore", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Classification-MakeJob", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }

                        return NewJob;
                        #endregion
                    }
                case ProjectType.ObjectDetection:
                    {
                        #region 최종 학습에 필요한 Config 파일 생성
                        var TrainConfig = _CreateTrainConfigForDetection(Prj.ProjectInfo, Prj.ImageList.ToList(), Prj.WizardAugDataModel, Prj.WizardParamDataModel, Prj.ClassInfo.ClassList.ToList(), DepthType, out NetSizeMode, out NetSizeString);
                        if (TrainConfig == null)
                        {
                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2284");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2284");
                            return null;
                        }
                        #endregion

                        #region 최종 학습에 필요한 Train Data 준비
                        DetectionTrainData TrainData = null;
                        DetectionTrainData ValidationData = null;
                        try
                        {
                            TrainData = _CreateTrainDataForDetection(Prj, ImageSet.TRAIN, out string MaskType, out string MaskPixVal);
                            ValidationData = _CreateTrainDataForDetection(Prj, ImageSet.VALIDATION, out MaskType, out MaskPixVal);
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-DetectionCore", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2280");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2280");

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Detection", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2281");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2281");

                            return null;
                        }

                        #endregion

                        #region 최종 학습에 필요한 파라메터들 준비
                        var ModelCapacityType = TrainModelCapacities.LARGE;
                        var TrainModelDir = Prj.GetTrainModelDirPath();
                        var BaseMoelPath = string.Empty;

                        var _paramModel = (DetectionParamModel)Prj.WizardParamDataModel;
                        ModelCapacityType = _paramModel.ModelCapacity;

                        BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.ObjectDetection, ModelCapacityType, @"weights");
                        #endregion

                        #region Job 만들기
                        Job NewJob = null;
                        try
                        {
                            NewJob = Job.Make_DetectionTrainJob
                            (
                                TrainConfig,
                                TrainModelDir,
                                BaseMoelPath,
                                TrainData,
                                ValidationData,
                                InputType
                            );
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Detection-MakeJobCore", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-Detection-MakeJob", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }

                        return NewJob;
                        #endregion
                    }


                case ProjectType.OneClassSegmentation:
                    {
                        #region 최종 학습에 필요한 Config 파일 생성
                        var TrainConfig = _CreateTrainConfigForOneClassSegmentation(Prj.ProjectInfo, Prj.ImageList.ToList(), Prj.WizardParamDataModel, DepthType, out NetSizeMode, out NetSizeString);
                        if (TrainConfig == null)
                        {
                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2279");
                            return null;
                        }
                        #endregion

                        #region 최종 학습에 필요한 Train Data 준비
                        OneClassSegmentationTrainData TrainData = null;
                        OneClassSegmentationTrainData ValidationData = null;
                        try
                        {
                            TrainData = _CreateTrainDataForOneClassSegmentation(Prj, ImageSet.TRAIN, out string MaskType, out string MaskPixVal);
                            ValidationData = _CreateTrainDataForOneClassSegmentation(Prj, ImageSet.VALIDATION, out MaskType, out MaskPixVal);
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-OneClassSegmentationCore", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2285");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2285");

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-OneClassSegmentation", ex.Message));

                            if (TrainData != null)
                            {
                                TrainData.Destroy();
                                TrainData.Dispose();
                                TrainData = null;
                            }
                            if (ValidationData != null)
                            {
                                ValidationData.Destroy();
                                ValidationData.Dispose();
                                ValidationData = null;
                            }

                            ShowErrorMessage = LocalizationLib.GetLocalizaionString("String2286");
                            ErrorMessage = LocalizationLib.GetLocalizaionString("String2286");

                            return null;
                        }

                        #endregion

                        #region 최종 학습에 필요한 파라메터들 준비
                        var ModelCapacityType = TrainModelCapacities.SMALL;
                        var TrainModelDir = Prj.GetTrainModelDirPath();
                        var BaseMoelPath = string.Empty;

                        var _paramModel = (SegmentationOclParamModel)Prj.WizardParamDataModel;
                        ModelCapacityType = _paramModel.ModelCapacity;

                        BaseMoelPath = Prj.GetNewTrainBaseModelPath(ProjectType.OneClassSegmentation, ModelCapacityType, @"weights");
                        #endregion

                        #region Job 만들기
                        Job NewJob = null;
                        try
                        {
                            NewJob = Job.Make_OneClassSegmentationTrainJob
                            (
                                TrainConfig,
                                TrainModelDir,
                                TrainData,
                                ValidationData
                            );
                        }
                        catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-OneClassSegmentation-MakeJobCore", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(GetConsoleOrLogFormatMessage(@"CreateTrainJob-OneClassSegmentation-MakeJob", ex.Message));

                            if (NewJob != null)
                            {
                                NewJob.Dispose();
                                NewJob = null;
                            }

                            return null;
                        }

                        return NewJob;
                        #endregion
                    }
            }

            return null;
        }
        #endregion

    }
}
