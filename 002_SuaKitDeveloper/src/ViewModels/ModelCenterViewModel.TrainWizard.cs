/*
 * Partial view-model logic for a training and evaluation wizard. When a project unit is assigned,
 * it rebuilds the wizard's train and evaluate state: augmentation, parameter view, class weights,
 * after-evaluate options, model lists and preview image. Before jobs are queued, it derives a
 * model type, network size and capacity, either from the wizard's parameter model or from each
 * selected trained model. It then asks TalmeVo.UnitFunction.GetMaxNetworkSize for the largest
 * network that the biggest GPU free memory allows, and compares the two. _WizardInit builds the
 * reset command and the add-to-waiting-list command, which validates, runs that GPU check, queues
 * train or evaluate jobs and then switches the task mode to Processing.
 */
using GalaSoft.MvvmLight.Command;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using CyteVel.ViewModels.TrainWizard;
using CyteVel.ViewModels.TrainWizard.Parameter;
using CyteVel.Views;
using CyteVel.Views.TrainWizard.Parameter;
using DalmeDor;
using DalmeDor.Model.Core;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using DalmeDor.Utility;
using TalmeVo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TalmeVo.Localization;
using System.Runtime.InteropServices;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {
        #region Wizard Common attributes
        /// <summary>
        /// Train Wizard Sellect Page에서 현재 프로젝트 파라미터를 설정하면 TrainWizardProjectUnit가 셋팅됨
        /// </summary>
        public ProjectUnitViewModel TrainWizardProjectUnit
        {
            // The field is stored and the change raised before anything else, so the helpers
            // called below that read TrainWizardProjectUnit already see the new unit. A null unit,
            // or one without ProjectInfo, only clears the field: the wizard UI keeps whatever it
            // last showed.
            set
            {
                _TrainWizardProjectUnit = value;
                RaisePropertyChanged("TrainWizardProjectUnit");

                if (value != null && value.ProjectInfo != null)
                {
                    // The augmentation and parameter views are rebuilt first, so the detection
                    // block further down reads the TrainParameter view that belongs to this unit.
                    ChangeDynamicTrainAugmentation(value);
                    ChangeDynamicTrainParameterUI(value);

                    // Class weights take the unit's culture and are refilled with the unit's own
                    // ClassModel objects. For segmentation projects, a background class is added
                    // at the end.
                    TrainClassWeights.CurrentCulture = value.CurrentCulture;
                    SetClassWeightByReference(value.ProjectInfo.ProjectType, value.ClassInfo.ClassList);

                    // OCL 인경우
                    if (value.ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                    {
                        // One-class learning turns class weighting off and takes the
                        // all-patch-size-and-capacity flag from the unit. Assigning it goes
                        // through the property setter, which pushes the value back to the unit and
                        // to the OCL parameter view model.
                        TrainClassWeights.IsEnabled = false;                        
                        IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = value.IsOneClassLearningTrainingWithAllPatchSizeAndCapacity;
                        // One-class learning always starts with the after-evaluate option turned
                        // on for this unit.
                        value.AfterEvaluateFilter.IsAfterEvaluate = true;
                    }
                    else
                    {
                        TrainClassWeights.IsEnabled = true;
                        // For every other project type, the all-cases flag is forced to false on
                        // both this view model and the unit, so an earlier OCL selection can't
                        // carry over.
                        value.IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = false;
                    }

                    // TrainedList and, further down, EvaluatedList are both set to the unit's
                    // ModelList, so both wizards show the same collection instance.
                    ChangeDynamicTrainAfterEvaluateUI(value.ProjectInfo.ProjectType, value.ProjectInfo.InputType);
                    TrainedList = value.ModelList;

                    #region Parameter Dependency Default Value
                    if (value.ProjectInfo.ProjectType.Equals(ProjectType.Detection))
                    {
                        // Only a detection project whose parameter view is DetectionParamView gets
                        // its anchors reset. If the model has no anchors, two are created,
                        // otherwise the current count is rebuilt from the unit's images, e.g. 0
                        // anchors → 2, 5 anchors → 5.
                        if (TrainParameter is DetectionParamView)
                        {
                            DetectionParamViewModel vm = (DetectionParamViewModel)TrainParameter.DataContext;

                            // Anchor 갯수 가 없으면 기본 값 2개라도 만들어 두기
                            vm.ResetAnchorList(vm.DataModel.Anchors.Count.Equals(0) ? 2 : vm.DataModel.Anchors.Count
                                                    , value.ImageList);
                        }
                    }
                    #endregion

                    // Evaluate 할 case
                    ChangeEvaluateClassList();
                    // The evaluate side is refreshed from the same unit: class and tag lists, the
                    // filter view for this project and input type, then the preview image.
                    ChangeEvaluateTagList();
                    ChangeDynamicEvaluateFilterUI(value.ProjectInfo.ProjectType, value.ProjectInfo.InputType);
                    // The preview is the first file of the first image entry. When there are no
                    // entries, or the first has no files, it is cleared to null.
                    if (value.ImageList.Count > 0 && value.ImageList[0].ImageFiles.Count > 0)
                    {
                        EvaluateTopImage = value.ImageList[0].ImageFiles[0];
                    }
                    else
                    {
                        EvaluateTopImage = null;
                    }
                    EvaluatedList = value.ModelList;
                    
                    // EvaluateSet is announced as changed without its own setter being called, so
                    // bindings re-read it once the evaluate fields above are all set.
                    RaisePropertyChanged("EvaluateSet");
                }
            }
            get
            {
                return _TrainWizardProjectUnit;
            }
        }
        
        /// <summary>
        /// 학습 가능한 GPU들의 free memory list
        /// </summary>
        public List<ulong> ListGPUFreeMemory
        {
            // Set by code outside these members and read only by CheckGPUFreeMemory, which uses
            // the largest value. No change notification is raised.
            set
            {
                _ListGPUFreeMemory = value;
            }
            get
            {
                return _ListGPUFreeMemory;
            }
        }

        /// <summary>
        /// Clears the class-weight list and fills it with the same ClassModel instances held in the
        /// project's class list, not copies, so edits through either list affect the same objects.
        /// </summary>
        private void SetClassWeightByReference(DalmeDor.Model.ProjectData.ProjectType projectType, ObservableCollection<ClassModel> listProjectClass)
        {
            // Reset step
            while (TrainClassWeights.Classes.Any()) TrainClassWeights.Classes.RemoveAt(0);
            // initializing
            for (int i = 0; i < listProjectClass.Count; i++)
            {
                // After the reset, index i never exists yet, so a placeholder is appended and then
                // at once replaced by the project's class at that index.
                if (TrainClassWeights.Classes.ElementAtOrDefault(i) == null) TrainClassWeights.Classes.Add(new ClassModel());
                TrainClassWeights.Classes[i] = listProjectClass[i];
            }

            // as segmentation case, add background element.
            if (listProjectClass.Count != 0 && projectType == ProjectType.Segmentation)
            {
                // The extra Unlabeled class is numbered one past the project's class count and
                // shown in white; e.g. 3 project classes give a fourth entry with Num 4. An empty
                // class list adds nothing.
                TrainClassWeights.Classes.Add(new ClassModel() {
                    Num = listProjectClass.Count+1, PrimaryKey = Guid.NewGuid(),
                    ClassType = ClassType.Unlabeled, Color = Brushes.White.Color.ToString(),
                    Name = ClassType.Unlabeled.ToString()
                });
            }
        }
        #endregion
        #region Train Wizard Attributes & Methods

        /// <summary>
        /// Train Wizard in-Augmentation VM
        /// </summary>
        public AugmentationViewModel TrainAugmentation => _TrainAugmentation;

        /// <summary>
        /// Train Wizard in-Parameter Dynamic UI - View Resource
        /// </summary>
        public FrameworkElement TrainParameter
        {
            // The parameter view is swapped per project type; its DataContext is cast to a
            // concrete parameter view model by the unit setter and by the OCL flag setter.
            get => _TrainParameter;
            set
            {
                _TrainParameter = value;
                RaisePropertyChanged("TrainParameter");
            }
        }

        /// <summary>
        /// Train Wizard in-ClassWeight VM - # of imgs / sum(#of imgs on classes)
        /// </summary>
        public ClassWeightViewModel TrainClassWeights
        {
            get => _TrainClassWeights;
            set
            {
                _TrainClassWeights = value;
                RaisePropertyChanged("TrainClassWeights");
            }
        }

        /// <summary>
        /// OCL에서 현재 선택한 ModelCapacity가 있더라도
        /// 그것과 상관없이 모든 case에 대해서 학습 여부를 체크
        /// </summary>
        public bool IsOneClassLearningTrainingWithAllPatchSizeAndCapacity
        {
            get => _IsOneClassLearningTrainingWithAllPatchSizeAndCapacity;
            // Keeps three places in step: this field, the current project unit, and the DataModel
            // of a SegmentationOclParamViewModel if that is the parameter view's DataContext.
            set
            {
                _IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = value;
                RaisePropertyChanged("IsOneClassLearningTrainingWithAllPatchSizeAndCapacity");

                // The unit can be null while the wizard is still being set up, so the write-back
                // is skipped then.
                if (TrainWizardProjectUnit != null)
                {
                    TrainWizardProjectUnit.IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = value;
                }
                
                // Any other parameter view model, or a view with no DataContext yet, leaves the
                // parameter model untouched.
                FrameworkElement currentJudgeParameterFE = TrainParameter;
                if (currentJudgeParameterFE != null && currentJudgeParameterFE.DataContext != null)
                {
                    if (currentJudgeParameterFE.DataContext is SegmentationOclParamViewModel)
                    {
                        // Any exception from applying the flag to the OCL parameter model is
                        // caught and ignored, so the property change itself always completes.
                        try
                        {
                            ((SegmentationOclParamViewModel)currentJudgeParameterFE.DataContext).DataModel?.SetTrainingWithAllPatchSizeAndCapacity(value);

                        }
                        catch
                        {
                            // OCL에서 자동으로 호출되는 경우가 여러 번 되는데
                            // 그 중 어떤 경우에는 DataSource가 apply가 안되서 null Exception이 날 수 있음
                            // 그래서 강제로 try catch로 처리함
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Train Wizard in-Parameter Dynamic UI - View Resource
        /// </summary>
        public FrameworkElement AfterEvaluateTrain
        {
            get => _AfterEvaluateTrain;
            set
            {
                _AfterEvaluateTrain = value;
                RaisePropertyChanged("AfterEvaluateTrain");
            }
        }

        /// <summary>
        /// 선택된 학습 파라미터의 Train된 모델을 보여주는 리스트
        /// </summary>
        public ObservableCollection<TrainDataModel> TrainedList
        {
            // Bound to the list of trained models for the chosen parameters; the unit setter
            // points it at the unit's ModelList.
            get => _TrainedList;
            set
            {
                _TrainedList = value;
                RaisePropertyChanged("TrainedList");
            }
        }
        #endregion

        /// <summary>
        /// 이미지 원본의 가로 세로 비를 구한다.
        /// </summary>
        /// <param name="ListImage">입력 영상</param>
        /// <param name="imgMaxWidth">입력 영상의 가장 큰 가로 크기</param>
        /// <param name="imgMaxHeight">입력 영상의 가장 큰 세로 크기</param>
        private float GetWidthHeightRatio(List<ImageModel> ListImage, int imgMaxWidth, int imgMaxHeight)
        {
            // Returns 1.0 for a null or empty image list; otherwise the largest width over the
            // largest height, e.g. 1920 and 1080 give about 1.78.
            float ratio = 1.0f;

            if (ListImage == null || ListImage.Count == 0)
                return ratio;

            // The division is done in float, so a zero height gives infinity or NaN instead of
            // throwing.
            ratio = (float)imgMaxWidth / imgMaxHeight;
            return ratio;
        }

        /// <summary>
        /// 패치 사이즈의 가로 세로 곱을 반환한다.
        /// </summary>
        /// <returns>L로 값을 반환한다.</returns>
        private ulong GetPatchMultipleSize()
        {
            // Reads the patch size string for the current input and project type and multiplies
            // its two parts, e.g. "256x128" gives 32768. Any case it doesn't cover, or any text it
            // can't parse, returns 0.
            ulong multiVal = 0;
            string patchSizeString = string.Empty;
            int nPatchWidth = 0;
            int nPatchHeight = 0;

            // Only segmentation (single, comparison, multi) and single-input one-class learning
            // carry a patch size here. The cast assumes the unit's parameter model matches that
            // type, and a mismatch throws InvalidCastException.
            switch (TrainWizardProjectUnit.ProjectInfo.InputType)
            {
                case ImageInputType.Single:
                    switch (TrainWizardProjectUnit.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Segmentation:
                            SegmentationParamModel patchModel = (SegmentationParamModel)TrainWizardProjectUnit.WizardParamDataModel;
                            patchSizeString = patchModel.PatchSize;
                            break;
                        case ProjectType.OneClassLearning:
                            SegmentationOclParamModel oclPatchModel = (SegmentationOclParamModel)TrainWizardProjectUnit.WizardParamDataModel;
                            patchSizeString = oclPatchModel.PatchSize;
                            break;
                    }
                    break;
                case ImageInputType.Comparison:
                    switch (TrainWizardProjectUnit.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Segmentation:
                            SegmentationICParamModel patchICModel = (SegmentationICParamModel)TrainWizardProjectUnit.WizardParamDataModel;
                            patchSizeString = patchICModel.PatchSize;
                            break;
                    }
                    break;
                case ImageInputType.Multi:
                    switch (TrainWizardProjectUnit.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Segmentation:
                            SegmentationMultiParamModel patchMultiModel = (SegmentationMultiParamModel)TrainWizardProjectUnit.WizardParamDataModel;
                            patchSizeString = patchMultiModel.PatchSize;
                            break;
                    }
                    break;
            }

            // criteria
            if (string.IsNullOrEmpty(patchSizeString))
                return multiVal;

            // Only a lowercase "x" separates the parts, so "256X256" stays one part and the method
            // returns 0.
            string[] splitSize = patchSizeString.Split(new string[] { "x" }, StringSplitOptions.RemoveEmptyEntries);
            if (splitSize == null || splitSize.Count() != 2)
                return multiVal;

            // Spaces in a part are not trimmed, so int.TryParse must accept the text as it is.
            // Either part failing returns 0.
            if (!int.TryParse(splitSize[0], out nPatchWidth))
                return multiVal;

            if (!int.TryParse(splitSize[1], out nPatchHeight))
                return multiVal;

            multiVal = (ulong)(nPatchWidth * nPatchHeight);
            return multiVal;
        }
        
        /// <summary>
        /// 이미지 사이즈의 가로 세로 곱을 반환한다.
        /// </summary>
        /// <param name="width">이미지 가로 width값</param>
        /// <param name="height">이미지 세로 height값</param>
        /// <returns>L로 값을 반환한다.</returns>
        private ulong GetImageMultipleSize(int width, int height)
        {
            // Width times height as an unsigned value, e.g. 1024 and 768 give 786432.
            return (ulong)(width * height);
        }

        /// <summary>
        /// 현재 선택된 Train Parameter들 획득
        /// </summary>
        /// <param name="maxImageWidth">최대 이미지 원본 너비</param>
        /// <param name="maxImageHeight">최대 이미지 원본 높이</param>
        /// <param name="modelType">선택된 모델 타입</param>
        /// <param name="networkWidth">네트워크 너비</param>
        /// <param name="networkHeight">네트워크 높이</param>
        /// <param name="modelCapacity">모델 용량</param>
        private void GetSelectedTrainParameters(
            int maxImageWidth, 
            int maxImageHeight,
            out TalmeVo.ModelType modelType, 
            out int networkWidth, 
            out int networkHeight,
            out ModelCapacityTypes modelCapacity)
        {
            // Defaults used when no branch below applies: classification, a 0x0 network and Normal
            // capacity.
            modelType = TalmeVo.ModelType.CLASSIFICATION;
            networkWidth = 0;
            networkHeight = 0;
            modelCapacity = ModelCapacityTypes.Normal;

            // 컨디션 변경시 TrainWizardProjectUnit의 값이 바뀌는데 이거는 동기화가 안되는것 같음
            // 밖에서 미리 빼놓고 가야 함
            BaseTrainParamModel paramModel = TrainWizardProjectUnit.WizardParamDataModel;
            ProjectType projectType = TrainWizardProjectUnit.ProjectInfo.ProjectType;
            ImageInputType inputModelType = TrainWizardProjectUnit.ProjectInfo.InputType;

            // Classification and detection use the largest image size as the network size.
            // One-class learning and segmentation take it from a patch size string.
            if (ProjectType.Classification == projectType)
            {
                modelType = TalmeVo.ModelType.CLASSIFICATION;
                networkWidth = maxImageWidth;
                networkHeight = maxImageHeight;

                // Capacity is read only if the parameter model has the concrete type for this
                // input type. Otherwise the Normal default stays.
                if (inputModelType == ImageInputType.Single)
                {
                    ClassficationParamModel tempModel = paramModel as ClassficationParamModel;
                    if (tempModel != null)
                        modelCapacity = tempModel.ModelCapacity;
                }
                else if (inputModelType == ImageInputType.Comparison)
                {
                    ClassficationICParamModel tempModel = paramModel as ClassficationICParamModel;
                    if (tempModel != null)
                        modelCapacity = tempModel.ModelCapacity;
                }
                else if (inputModelType == ImageInputType.Multi)
                {
                    ClassficationMultiParamModel tempModel = paramModel as ClassficationMultiParamModel;
                    if (tempModel != null)
                        modelCapacity = tempModel.ModelCapacity;
                }
            }
            else if (ProjectType.Detection == projectType)
            {
                // Detection keeps the CLASSIFICATION default model type if its parameter model
                // isn't a DetectionParamModel. The Dolphin type maps to DETECTION_DOLPHIN, and
                // every other value maps to DETECTION_DRAGON.
                networkWidth = maxImageWidth;
                networkHeight = maxImageHeight;

                DetectionParamModel tempModel = paramModel as DetectionParamModel;
                if (tempModel != null)
                {
                    modelType = tempModel.ModelType == DetectionModelTypes.Dolphin ? TalmeVo.ModelType.DETECTION_DOLPHIN : TalmeVo.ModelType.DETECTION_DRAGON;
                    modelCapacity = tempModel.ModelCapacity;
                }
            }
            else if (ProjectType.OneClassLearning == projectType)
            {
                // One-class learning reads the patch size and capacity from the wizard parameters
                // when training. Otherwise it reads them from the selected trained model, and if
                // none is selected the network stays 0x0.
                modelType = TalmeVo.ModelType.ONECLASS_SEGMENTATION;

                SegmentationOclParamModel patchModel = paramModel as SegmentationOclParamModel;
                if (patchModel != null)
                {
                    if (CurrentWizardType == TaskWizardTypes.Train)
                    {
                        this.ParsePatchSize(patchModel.PatchSize, out networkWidth, out networkHeight);
                        modelCapacity = patchModel.ModelCapacity;
                    }
                    else
                    {
                        if (SelectedEvaluated != null)
                        {
                            this.ParsePatchSize(SelectedEvaluated.TrainNetSizeString, out networkWidth, out networkHeight);

                            // The trained model's parameter object is read by reflection, so any
                            // parameter type with a ModelCapacity property works. Without one, the
                            // previous capacity stays.
                            PropertyInfo modelClassInfo = SelectedEvaluated.TrainParameter.GetType().GetProperty("ModelCapacity");
                            if (modelClassInfo != null)
                                modelCapacity = (ModelCapacityTypes)modelClassInfo.GetValue(SelectedEvaluated.TrainParameter);
                        }
                    }
                }
            }
            else if (projectType == ProjectType.Segmentation)
            {
                // Segmentation parameter types share no base member here, so PatchSize, ModelType
                // and ModelCapacity are looked up by name. A missing property leaves the Sensitive
                // type, an empty patch size and the default capacity.
                SegmentationModelTypes segmentationModelType = SegmentationModelTypes.Sensitive;
                string patchSize = "";
                if (CurrentWizardType == TaskWizardTypes.Train)
                {
                    PropertyInfo patchClassInfo = paramModel.GetType().GetProperty("PatchSize");
                    if (patchClassInfo != null)
                        patchSize = patchClassInfo.GetValue(paramModel).ToString();

                    PropertyInfo modelClassInfo = paramModel.GetType().GetProperty("ModelType");
                    if (modelClassInfo != null)
                        segmentationModelType = (SegmentationModelTypes)modelClassInfo.GetValue(paramModel);

                    PropertyInfo modelCapacityClassInfo = paramModel.GetType().GetProperty("ModelCapacity");
                    if (modelCapacityClassInfo != null)
                        modelCapacity = (ModelCapacityTypes)modelCapacityClassInfo.GetValue(paramModel);
                }
                else
                {
                    // Outside the Train wizard, segmentation uses the selected trained model's net
                    // size and parameters, so SelectedEvaluated is expected to be set.
                    patchSize = SelectedEvaluated.TrainNetSizeString;

                    PropertyInfo modelClassInfo = SelectedEvaluated.TrainParameter.GetType().GetProperty("ModelCapacity");
                    if (modelClassInfo != null)
                        modelCapacity = (ModelCapacityTypes)modelClassInfo.GetValue(SelectedEvaluated.TrainParameter);
                }

                // Sensitive maps to SEGMENTATION_SENSITIVE, and every other segmentation model
                // type maps to SEGMENTATION_CONTEXTUAL. The patch size text then becomes the
                // network width and height.
                modelType = segmentationModelType == SegmentationModelTypes.Sensitive ? TalmeVo.ModelType.SEGMENTATION_SENSITIVE : TalmeVo.ModelType.SEGMENTATION_CONTEXTUAL;
                ParsePatchSize(patchSize, out networkWidth, out networkHeight);
            }
        }

        /// <summary>
        /// Same outputs as GetSelectedTrainParameters, but for one trained model. Only one-class
        /// learning and segmentation change the model type and capacity. Every project type takes
        /// its network size from the model's TrainNetSizeString.
        /// </summary>
        private void GetEvaluateModelParameter(TrainDataModel trainDataModel,
            out TalmeVo.ModelType modelType,
            out int networkWidth,
            out int networkHeight,
            out ModelCapacityTypes modelCapacity)
        {
            modelType = TalmeVo.ModelType.CLASSIFICATION;
            networkWidth = 0;
            networkHeight = 0;
            modelCapacity = ModelCapacityTypes.Normal;

            switch(TrainWizardProjectUnit.ProjectInfo.ProjectType)
            {
                case ProjectType.OneClassLearning:
                    modelType = TalmeVo.ModelType.ONECLASS_SEGMENTATION;
                    PropertyInfo capacityModelClassInfo = trainDataModel.TrainParameter.GetType().GetProperty("ModelCapacity");
                    if (capacityModelClassInfo != null)
                        modelCapacity = (ModelCapacityTypes)capacityModelClassInfo.GetValue(trainDataModel.TrainParameter);
                    break;


                // Segmentation reads the type and capacity by reflection, as in the Train path, so
                // a parameter object without these properties keeps Sensitive and Normal.
                case ProjectType.Segmentation:
                    SegmentationModelTypes segmentationModelType = SegmentationModelTypes.Sensitive;

                    PropertyInfo segModelClassInfo = trainDataModel.TrainParameter.GetType().GetProperty("ModelType");
                    if (segModelClassInfo != null)
                        segmentationModelType = (SegmentationModelTypes)segModelClassInfo.GetValue(trainDataModel.TrainParameter);
                    PropertyInfo segCapacityModelClassInfo = trainDataModel.TrainParameter.GetType().GetProperty("ModelCapacity");
                    if (segCapacityModelClassInfo != null)
                        modelCapacity = (ModelCapacityTypes)segCapacityModelClassInfo.GetValue(trainDataModel.TrainParameter);

                    modelType = segmentationModelType == SegmentationModelTypes.Sensitive ? TalmeVo.ModelType.SEGMENTATION_SENSITIVE : TalmeVo.ModelType.SEGMENTATION_CONTEXTUAL;                        
                    break;
            }
            
            ParsePatchSize(trainDataModel.TrainNetSizeString, out networkWidth, out networkHeight);
        }

        /// <summary>
        /// Splits on "x" or "X" and trims spaces, e.g. " 512 x 256" gives 512 and 256 and returns
        /// true. Anything other than exactly two parts, such as "" or "512", gives 0x0 and false.
        /// </summary>
        private bool ParsePatchSize(string patchSizeStr, out int patchWidth, out int patchHeight)
        {
            char[] splitSeparator = new char[] { 'x', 'X' };

            // A null string throws here, and a part that isn't a number makes int.Parse throw
            // below. Only a wrong part count is reported through the return value.
            string[] parseInfo = patchSizeStr.Split(splitSeparator);

            if (2 != parseInfo.Length)
            {
                patchWidth = 0;
                patchHeight = 0;
                return false;
            }
            else
            {
                patchWidth = int.Parse(parseInfo[0].Trim(new char[] { ' ' }));
                patchHeight = int.Parse(parseInfo[1].Trim(new char[] { ' ' }));
                return true;
            }
        }

        /// <summary>
        /// 입력 이미지의 형식에 따른 분류
        /// </summary>
        private TalmeVo.InputDataType GetInputDataType()
        {
            // Maps the project's input type onto the TalmeVo enum. An input type not listed is
            // treated as SINGLE.
            TalmeVo.InputDataType ret;
            switch (TrainWizardProjectUnit.ProjectInfo.InputType)
            {
                case ImageInputType.Single:
                    ret = TalmeVo.InputDataType.SINGLE;
                    break;
                case ImageInputType.Comparison:
                    ret = TalmeVo.InputDataType.COMPARISON;
                    break;
                case ImageInputType.Multi:
                    ret = TalmeVo.InputDataType.MULTIMG;
                    break;
                default:
                    ret = TalmeVo.InputDataType.SINGLE;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Only projects without patches get an aspect ratio from the images; one-class learning
        /// and segmentation always pass 1.0 to the memory query.
        /// </summary>
        private float GetWidthHeightRatio(int imgMaxWidth, int imgMaxHeight)
        {
            float curPatchRatio = 1.0f;

            if (TrainWizardProjectUnit.ProjectInfo.ProjectType != ProjectType.OneClassLearning 
                && TrainWizardProjectUnit.ProjectInfo.ProjectType != ProjectType.Segmentation)
                curPatchRatio = GetWidthHeightRatio(TrainWizardProjectUnit.ImageList, imgMaxWidth, imgMaxHeight);
            return curPatchRatio;
        }

        private bool IsNetworkSizeBiggerThanMax(TaskWizardTypes type, int maxTrainNetworkWidth, int maxTrainNetworkHeight, int networkWidth, int networkHeight)
        {
            // Evaluate doubles the allowed network size before comparing, and every other wizard
            // type uses it as it is. E.g. a 512x512 limit with a 800x600 network: Evaluate allows
            // 1024x1024 so returns false, Train returns true.
            int magnificationFactor = type == TaskWizardTypes.Evaluate ? 2 : 1;     // train, optimize, 1- val, test 2
            int tempMaxTrainNetworkWidth = maxTrainNetworkWidth * magnificationFactor;
            int tempMaxTrainNetworkHeight = maxTrainNetworkHeight * magnificationFactor;

            // Exceeding the limit in either dimension alone is enough to report true.
            return tempMaxTrainNetworkWidth < networkWidth ||
                   tempMaxTrainNetworkHeight < networkHeight;
        }

        /// <summary>
        /// 학습 네트워크는 학습 시작할 때의 GPU 잔여 메모리 / GPU 갯수에 학습 가능한 크기여야 함.
        /// </summary>
        private bool CheckGPUFreeMemory()
        {
            // Returns false when the chosen network is larger than the limit for the biggest GPU
            // free memory, or when there is no memory list or no images. When the TalmeVo query
            // fails, it shows the status and returns the current value, which is still true.
            bool ret = true;
            int networkWidth = 0;
            int networkHeight = 0;
            float curPatchRatio = 1.0f;
            TalmeVo.ModelType modelType = TalmeVo.ModelType.CLASSIFICATION;
            TalmeVo.InputDataType inputDataType = default(TalmeVo.InputDataType);
            ModelCapacityTypes modelCapacity = ModelCapacityTypes.Small;

            TalmeVo.Status retStatus = TalmeVo.Status.SUCCESS;
            long widthWeight = 0;
            long heightWeight = 0;

            if (ListGPUFreeMemory == null || ListGPUFreeMemory.Count == 0 || TrainWizardProjectUnit.ImageList == null || TrainWizardProjectUnit.ImageList.Count == 0)
            {
                ret = false;
                return ret;
            }

            // The largest free memory among the GPUs is the single budget passed to every query.
            ulong GPUFreeMemoryMax = ListGPUFreeMemory.Max(); 
            // Width and height are maximised separately, so they may come from two different
            // images; e.g. 2000x500 and 800x1500 give 2000x1500.
            int imgMaxWidth = TrainWizardProjectUnit.ImageList.Count > 0 ? TrainWizardProjectUnit.ImageList.Max(img => img.ImageWidth) : 0;
            int imgMaxHeight = TrainWizardProjectUnit.ImageList.Count > 0 ? TrainWizardProjectUnit.ImageList.Max(img => img.ImageHeight) : 0;
            Logger.Info(string.Format("The largest width and height of train images are {0} and {1}.", imgMaxWidth, imgMaxHeight));

            inputDataType = GetInputDataType();
            curPatchRatio = GetWidthHeightRatio(imgMaxWidth, imgMaxHeight);
            // Train, and Evaluate for project types other than one-class learning and
            // segmentation, check the wizard's selected parameters once. Every other case checks
            // each selected trained model.
            if ((CurrentWizardType == TaskWizardTypes.Train) ||
                (CurrentWizardType == TaskWizardTypes.Evaluate && TrainWizardProjectUnit.ProjectInfo.ProjectType != ProjectType.OneClassLearning
                && CurrentWizardType == TaskWizardTypes.Evaluate && TrainWizardProjectUnit.ProjectInfo.ProjectType != ProjectType.Segmentation))
            {   
                GetSelectedTrainParameters(imgMaxWidth, imgMaxHeight, out modelType, out networkWidth, out networkHeight, out modelCapacity);
                // The limit depends on the model type, input type, images per group, number of
                // project classes, capacity (as its int value) and aspect ratio. It comes back
                // through widthWeight and heightWeight, which are narrowed to int below.
                retStatus = TalmeVo.UnitFunction.GetMaxNetworkSize(GPUFreeMemoryMax, modelType, inputDataType, TrainWizardProjectUnit.ProjectInfo.ImageCountByGroup,
                    TrainWizardProjectUnit.ClassInfo.ClassList.Count, (int)modelCapacity, curPatchRatio, ref widthWeight, ref heightWeight);
                if (retStatus != TalmeVo.Status.SUCCESS)
                {
                    DialogHelper.Instance.ShowOkDialog(retStatus.ToString());
                    return ret;
                }

                if (IsNetworkSizeBiggerThanMax(CurrentWizardType, (int)widthWeight, (int)heightWeight, networkWidth, networkHeight))
                    ret = false;
            }
            else
            {
                // Each selected trained model is checked in turn, and the first one over the limit
                // ends the loop with false.
                foreach (TrainDataModel listInfo in EvaluatedList.Where(a => a.IsSelected))
                {
                    GetEvaluateModelParameter(listInfo, out modelType, out networkWidth, out networkHeight, out modelCapacity);
                    retStatus = TalmeVo.UnitFunction.GetMaxNetworkSize(GPUFreeMemoryMax, modelType, inputDataType, TrainWizardProjectUnit.ProjectInfo.ImageCountByGroup,
                        TrainWizardProjectUnit.ClassInfo.ClassList.Count, (int)modelCapacity, curPatchRatio, ref widthWeight, ref heightWeight);
                    if (retStatus != TalmeVo.Status.SUCCESS)
                    {
                        DialogHelper.Instance.ShowOkDialog(retStatus.ToString());
                        return ret;
                    }

                    if (IsNetworkSizeBiggerThanMax(CurrentWizardType, (int)widthWeight, (int)heightWeight, networkWidth, networkHeight))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 학습 네트워크는 학습 시작할 때의 GPU 잔여 메모리 / GPU 갯수에 학습 가능한 크기여야 함.
        /// </summary>
        private bool CheckGPUFreeMemoryMsg()
        {
            // Wraps CheckGPUFreeMemory and, on failure, shows warning 2261 for segmentation with
            // single, comparison or multi input, and 2262 for every other case.
            bool ret = true;

            ret = CheckGPUFreeMemory();
            if (ret == false)
            {
                // Segmentation인 경우 일 때는 Performance를 권장하는 Message를 띄우도록 함
                if (this.TrainWizardProjectUnit.ProjectInfo.ProjectType == ProjectType.Segmentation && 
                    (this.TrainWizardProjectUnit.ProjectInfo.InputType == ImageInputType.Comparison ||
                     this.TrainWizardProjectUnit.ProjectInfo.InputType == ImageInputType.Multi ||
                     this.TrainWizardProjectUnit.ProjectInfo.InputType == ImageInputType.Single ))                
                    DialogHelper.Instance.ShowWarning(2261);
                else
                    DialogHelper.Instance.ShowWarning(2262);
            }
            return ret;
        }
        #region Wizard Condition Check
        private void _WizardInit()
        {
            // Resets the Train wizard's augmentation, parameter, class weight, after-training and
            // OCL sections while keeping the model memo. For the Evaluate wizard, the reset covers
            // target, model selection and filter. Other wizard types do nothing.
            _CommandConditionInit = new RelayCommand(() =>
            {
                switch (CurrentWizardType)
                {
                    case TaskWizardTypes.Train:
                        TrainWizardConditionInitialize(InitModelMemo: false, InitAugmentation: true, InitTrainParameter: true, InitClassWeight: true, InitAftertraining: true, InitOCLParameter: true);
                        break;
                    case TaskWizardTypes.Evaluate:
                        EvaluateWizardConditionInitialize(InitEvaluateTarget: true, InitSelectModel: true, InitEvaluateFilter: true);
                        break;
                    default:
                        break;
                }
            });

            _CommandAddToWaitingList = new RelayCommand(() =>
            {
                switch (CurrentWizardType)
                {
                    case TaskWizardTypes.Train:
                        string comment;
                        // Checks run in order, and each failure stops the command: first the
                        // unit's own validation, whose message is shown as a warning, then the GPU
                        // memory check with its own warning.
                        if (!CheckAddTrainWaiting(TrainWizardProjectUnit, out comment))
                        {
                            DialogHelper.Instance.ShowWarning(0,(string)comment);
                            break;
                        }

                        if (!CheckGPUFreeMemoryMsg())
                            break;


                        // The loading text is read from localization key String1001 and shown with
                        // IsLoading while jobs are queued.
                        TaskManagerMessage = string.Format($"{LocalizationLib.GetLocalizaionString($"String{1001}")}");

                        IsLoading = true;


                        // Train jobs are queued on a thread-pool task, so the command returns
                        // before queuing finishes. UI-bound changes inside must go through the
                        // dispatcher.
                        Task.Run(() =>
                        {
                            try
                            {
                                // bTemp holds only the result of the last AddTrainWaiting call and
                                // is not read afterwards.
                                bool bTemp = false;
                                // All Cases Run
                                if (TrainWizardProjectUnit.ProjectInfo.ProjectType == ProjectType.OneClassLearning && IsOneClassLearningTrainingWithAllPatchSizeAndCapacity
                                    && TrainWizardProjectUnit.WizardParamDataModel is SegmentationOclParamModel)
                                {
                                    // The all-cases mode queues one train job per patch size index
                                    // and capacity pair, e.g. 3 patch sizes and 2 capacities give
                                    // 6 calls. The same out comment variable is overwritten each
                                    // time.
                                    SegmentationOclParamModel oclModel = (SegmentationOclParamModel)TrainWizardProjectUnit.WizardParamDataModel;
                                    for (int ii = 0; ii < oclModel.PatchSizeList.Count; ii++)
                                        foreach (ModelCapacityTypes oclIi in oclModel.ModelCapacities)
                                            bTemp = AddTrainWaiting(out comment, true, ii, oclIi);
                                }
                                // Basic Single Case Run
                                else
                                    bTemp = AddTrainWaiting(out comment, false);

                                // Restore Condition & initialization
                                if (TaskProcessMode != TaskProcessModes.Processing)
                                {
                                    // The task runs off the UI thread, so the switch to Processing
                                    // is marshalled onto the dispatcher and waits until it has
                                    // run.
                                    Application.Current.Dispatcher.Invoke(delegate
                                    {
                                        TaskProcessMode = TaskProcessModes.Processing;
                                    });
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception while queuing shows a generic "Error" warning. The
                                // return ends the task, and the finally block below still clears
                                // the loading state.
                                DialogHelper.Instance.ShowWarning(0, "Error");
                                return;
                            }
                            finally
                            {
                                // Always clears the loading flag and text, success or failure,
                                // from the worker thread.
                                IsLoading = false;
                                TaskManagerMessage = string.Empty;
                            }
                        });

                        break;
                    case TaskWizardTypes.Evaluate:
                        string comment2;
                        // Evaluate follows the same order as Train, unit validation then the GPU
                        // check, but queues on the calling thread, so the UI waits until every job
                        // is added.
                        if (!CheckAddEvaluateWaiting(TrainWizardProjectUnit, out comment2))
                        {
                            DialogHelper.Instance.ShowWarning(0, (string)comment2);
                            break;
                        }
                        
                        if (!CheckGPUFreeMemoryMsg())
                            break;

                        TaskManagerMessage = string.Format($"{LocalizationLib.GetLocalizaionString($"String{1001}")}");

                        IsLoading = true;

                        try
                        {
                            // Null entries and unselected models are skipped; the message from
                            // each AddEvaluateWaiting call is discarded.
                            foreach (TrainDataModel listInfo in EvaluatedList.Where(m => m != null && m.IsSelected))
                            {
                                string comment3;
                                AddEvaluateWaiting(listInfo, out comment3);
                            }

                            // Restore Condition & initialization
                            if (TaskProcessMode != TaskProcessModes.Processing)
                            {
                                // Same switch to Processing as for training. On the UI thread,
                                // Invoke runs the delegate at once.
                                Application.Current.Dispatcher.Invoke(delegate
                                {
                                    TaskProcessMode = TaskProcessModes.Processing;
                                });
                            }
                        }
                        catch (Exception)
                        {
                            // The break leaves the switch after the finally block has cleared the
                            // loading state, just as the normal path does.
                            DialogHelper.Instance.ShowWarning(0, "Error");
                           break;
                        }
                        finally
                        {
                            IsLoading = false;
                            TaskManagerMessage = string.Empty;
                        }
                       
                        break;
                    default:
                        break;
                }
            });
        }
        #endregion
    }
}
