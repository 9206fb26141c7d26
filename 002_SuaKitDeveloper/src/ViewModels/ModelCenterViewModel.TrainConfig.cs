/*
 * Builds the training configurations for detection, segmentation and classification from the train
 * wizard's inputs: project info, image list, augmentation settings, parameter model and classes.
 * Each builder follows the same path. It first creates an optional augmentation config, then sets
 * defaults for every training value and fills per-class weights. A switch on the project's input
 * type then casts Parameter to the matching parameter model and overrides the defaults, and
 * finally the config is constructed and given its class names. The out values report the network
 * or patch size for display. Any exception is logged, the config objects created so far are
 * disposed, and null is returned with the out values reset. GetAnchors and GetRectArray turn
 * anchor sizes and rectangle labels into the library's array types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TalmeVo;
using CyteVel.ViewModels.Base;
using DalmeDor;
using DalmeDor.Utility;
using DalmeDor.Model.Core;
using DalmeDor.Model.Train;
using DalmeDor.Model.ProjectData;

namespace CyteVel.ViewModels
{
    public partial class ModelCenterViewModel : BaseViewModel
    {               
        #region Methods

        /// <summary>
        /// Builds a detection config; only Single input is supported, while Comparison and Multi
        /// return null. The Single case reads a DetectionParamModel and computes anchors through
        /// GetAnchors on TrainWizardProjectUnit. It sizes the network to the largest image or set
        /// ROI, rounded up to a multiple of 4. NetSizeMode and NetSizeString report that size.
        /// </summary>
        private DetectionTrainConfig _CreateTrainConfigForDetection(ProjectInfoModel PrjInfo,
                                                                    List<ImageModel>  ImageList,
                                                                    AugDataModel Augmentataion,
                                                                    BaseTrainParamModel Parameter,
                                                                    List<ClassModel> Classes,
                                                                    DepthType ImageDepth,
                                                                    out NetworkSizeModes NetSizeMode,
                                                                    out string NetSizeString)        
        {
            // Both start as null, so the catch block disposes only what was created before the
            // failure.
            AugmentationConfig       augmentConfig = null;
            DetectionTrainConfig     detectionConfig = null;
            // The out values are set first, so every return path, including the early null
            // returns, leaves them as None and empty unless the Single case completes.
            NetSizeMode = NetworkSizeModes.None;
            NetSizeString = string.Empty;
            
            try
            {
                // Augmentation is built only when a model is given and enabled; otherwise null
                // goes to the config constructor. Occlusion is passed only when it is both shown
                // and enabled, and the brightness range is converted to int.
                if (Augmentataion != null &&
                    Augmentataion.IsEnableAugmentation)
                {
                    augmentConfig = new AugmentationConfig(Augmentataion.HorizontalFlip,
                                                           Augmentataion.VerticalFlip,
                                                           Augmentataion.Rotation90,
                                                           Augmentataion.Contrast,
                                                           Augmentataion.Brightness,
                                                           Augmentataion.ZoomIn,
                                                           Augmentataion.Sharpen,
                                                           Augmentataion.Blur,
                                                           Augmentataion.ColorWise,
                                                           Augmentataion.Gradation,
                                                           Augmentataion.Distortion,
                                                           Augmentataion.Rotation,
                                                           Augmentataion.Noise,
                                                           Convert.ToInt32(Augmentataion.BrightnessLevel.RangeMinValue),
                                                           Convert.ToInt32(Augmentataion.BrightnessLevel.RangeMaxValue),
                                                           Augmentataion.SharpenLevel.RangeMinValue,
                                                           Augmentataion.SharpenLevel.RangeMaxValue,
                                                           Augmentataion.BlurLevel.RangeMinValue,
                                                           Augmentataion.BlurLevel.RangeMaxValue,
                                                           Augmentataion.ContrastLevel.RangeMinValue,
                                                           Augmentataion.ContrastLevel.RangeMaxValue,
                                                           Augmentataion.NoiseLevel.NoiseIntensity,
                                                           Augmentataion.ShowOcclusion && Augmentataion.IsEnableOcclusion ? Augmentataion.Occlusion : false);
                }
                
                // Create TrainConfig (기본정보 셋팅)
                int Class_Count = (int)Classes.Count;
                // One weight slot per class, filled in class order below.
                Int32Array           class_weight = new Int32Array((ulong)Class_Count);
                // The channel count comes from the first image. An empty ImageList throws here,
                // and the catch turns that into a null result.
                int input_image_channel = (int)ImageList[0].ImageChannel;
                // The defaults below hold for any value the matching switch case does not set.
                // Patience long.MaxValue is also the value a zero or missing patience maps to.
                int model_selection = (int)1;
                long patience = long.MaxValue;
                float minEpochs = 0;

                int validation_ratio = 20;
                DetectionModelTypes modelType = DetectionModelTypes.Dolphin;

                int Epochs = 100;
                int ModelCapacity = 2;

                // Starts empty and stays empty when GetAnchors returns null.
                FloatArray Anchors = new FloatArray();
                int input_width = 512;
                int input_height = 512;
                InputDataType     inputType = InputDataType.SINGLE;
                int imageCountByGroup = 1;

                for (int i = 0; i < Class_Count; i++)
                {
                    // A class without a wizard weight gets a weight of 1.
                    class_weight.SetAt((ulong)i, Classes[i].TrainWizardClassWeight.GetValueOrDefault(1));                    
                }

                switch (PrjInfo.InputType)
                {
                    case ImageInputType.Single:
                    {
						// Parameter must be a DetectionParamModel; any other type throws
						// InvalidCastException and the method returns null. Below, a patience of 0
						// or a missing patience becomes long.MaxValue. Width and height are
						// separate maxima over all images, each using the ROI size when an ROI is
						// set and the image size otherwise. For example, a 600x400 ROI and a
						// 500x800 image give 600 by 800.
						DetectionParamModel param = (DetectionParamModel)Parameter;
						
						//---------------
						// type
						modelType = param.ModelType;

						//---------------
						// Anchor
						FloatArray tmpFloats = GetAnchors(param.Anchors.ToList(), TrainWizardProjectUnit);
						if (tmpFloats != null)
						{
							// The empty default array is disposed before the computed anchors
							// replace it.
							Anchors.Dispose();
							Anchors = tmpFloats;
						}

						//---------------
						// ModelSelection
						model_selection = (int)param.ModelSelection;

						//---------------
						// Patience
						patience = param.Patience.GetValueOrDefault() == 0 ? long.MaxValue : param.Patience.Value;

						//---------------
						// MinEpochs 
						minEpochs = (float)param.MinEpochs.Value;

						//---------------
						// ValidationRatio
						validation_ratio = (int)param.ValidSetRatio;

						//---------------
						// Epochs
						Epochs = (int)param.Epochs;

						//---------------
						// ModelCapacity
						ModelCapacity = (int)param.ModelCapacity;
						
						//---------------
						// InputWidth
						input_width = (int)ImageList.Max(img => img.ROI != null && img.ROI.AlreadySet ? (int)img.ROI.Data.Width : img.ImageWidth);

						//---------------
						// InputHeight
						input_height = (int)ImageList.Max(img => img.ROI != null && img.ROI.AlreadySet ? (int)img.ROI.Data.Height : img.ImageHeight);

						// Rounds up to the next multiple of 4 by adding 3 and clearing the two low
						// bits: 1021 and 1024 both give 1024, and 1025 gives 1028.
						input_width = (input_width + 3) & ~3;
						input_height = (input_height + 3) & ~3;
						
						//---------------
						// ImageDepth
						// ImageChannel
						// 화질 (Depth) 및 채널은 이전단계에서 지정하고 여기서 다시 변경되지 않는다. (입력이미지가 8bit color 이므로 강제로 바꿔줄수 없음)

						//-------
						// InputDataType
						inputType = InputDataType.SINGLE;

						//--------
						// ImageDataCount
						imageCountByGroup = PrjInfo.ImageCountByGroup;
						
						// Set only once the Single case has completed, e.g. "1024 X 768".
						NetSizeMode = NetworkSizeModes.NetworkSize;
						NetSizeString = string.Format("{0} X {1}", input_width, input_height);
						break;
					}
                    case ImageInputType.Comparison:
                        {
                            // Comparison and Multi input yield no detection config; the out values
                            // stay None and empty.
                            return null;
                        }
                    case ImageInputType.Multi:
                        {
                            return null;
                        }                        
                }

                // Height comes before width in this constructor's arguments. Every model type
                // other than Dolphin maps to DETECTION_DRAGON.
                detectionConfig = new DetectionTrainConfig(Class_Count,                                                                    
                                                           validation_ratio,                                                           
                                                           Epochs,
                                                           ModelCapacity,
                                                           class_weight,                                                           
                                                           input_height,
                                                           input_width,
                                                           input_image_channel,
                                                           Anchors, 
                                                           augmentConfig,  
                                                           inputType,
                                                           imageCountByGroup,
                                                           ImageDepth,
                                                           modelType == DetectionModelTypes.Dolphin ? ModelType.DETECTION_DOLPHIN : ModelType.DETECTION_DRAGON,                                                          
                                                           model_selection);

                // Names are set by index in the same class order as the weights.
                for (int i = 0; i < Class_Count; i++)
                {
                    detectionConfig.SetClassName(i, Classes[i].Name);
                }
            }
            catch (Exception err) when (err is RuntimeWrappedException || err is COMException || err is Exception)
            {
                // All three builders log under the same method tag; the disposals that follow free
                // whichever config objects had been created.
                Logger.Error(GetConsoleOrLogFormatMessage("CreateTrainConfigForClassfication", err.Message));
                if (augmentConfig != null)
                {
                    augmentConfig.Dispose();
                    augmentConfig = null;
                }

                if (detectionConfig != null)
                {
                    detectionConfig.Dispose();
                    detectionConfig = null;
                }

                // Resets the out values, which the Single case may already have set before a
                // failure in the constructor.
                NetSizeMode = NetworkSizeModes.None;
                NetSizeString = string.Empty;

                return null;
            }           

            // On success the config is returned undisposed for the caller to use.
            return detectionConfig;
        }
        
        /// <summary>
        /// Builds a segmentation config for all three input types. Parameter is cast to
        /// SegmentationParamModel, SegmentationICParamModel or SegmentationMultiParamModel, and the
        /// input data type becomes SINGLE, COMPARISON or MULTIMG to match. The last entry of
        /// Classes is treated as the background: it is left out of the class count, the weights and
        /// the names, and its weight is passed on separately. The network size reported is the
        /// square patch.
        /// </summary>
        private SegmentationTrainConfig _CreateTrainConfigForSegmentation(ProjectInfoModel PrjInfo,
                                                                          List<ImageModel> ImageList,
                                                                          AugDataModel Augmentataion,
                                                                          BaseTrainParamModel Parameter,
                                                                          List<ClassModel> Classes,
                                                                          DepthType ImageDepth,
																		  out NetworkSizeModes NetSizeMode,
																		  out string NetSizeString)
        {
            AugmentationConfig      augmentConfig = null;
            SegmentationTrainConfig segmentationConfig = null;
			NetSizeMode = NetworkSizeModes.None;
			NetSizeString = string.Empty;

			try
            {
                if (Augmentataion != null &&
                    Augmentataion.IsEnableAugmentation)
                {
                    augmentConfig = new AugmentationConfig(Augmentataion.HorizontalFlip,
                                                           Augmentataion.VerticalFlip,
                                                           Augmentataion.Rotation90,
                                                           Augmentataion.Contrast,
                                                           Augmentataion.Brightness,
                                                           Augmentataion.ZoomIn,
                                                           Augmentataion.Sharpen,
                                                           Augmentataion.Blur,
                                                           Augmentataion.ColorWise,
                                                           Augmentataion.Gradation,
                                                           Augmentataion.Distortion,
                                                           Augmentataion.Rotation,
                                                           Augmentataion.Noise,
                                                           Convert.ToInt32(Augmentataion.BrightnessLevel.RangeMinValue),
                                                           Convert.ToInt32(Augmentataion.BrightnessLevel.RangeMaxValue),
                                                           Augmentataion.SharpenLevel.RangeMinValue,
                                                           Augmentataion.SharpenLevel.RangeMaxValue,
                                                           Augmentataion.BlurLevel.RangeMinValue,
                                                           Augmentataion.BlurLevel.RangeMaxValue,
                                                           Augmentataion.ContrastLevel.RangeMinValue,
                                                           Augmentataion.ContrastLevel.RangeMaxValue,
                                                           Augmentataion.NoiseLevel.NoiseIntensity,
                                                           Augmentataion.ShowOcclusion && Augmentataion.IsEnableOcclusion ? Augmentataion.Occlusion : false);
                }

                // For example, the classes A, B and Background give a count of 2, weights and
                // names for A and B, and Background's weight as backgroundWeight.
                int Class_Count = (int)Classes.Count - 1;
                Int32Array class_weight = new Int32Array((ulong)(Class_Count));
                int input_image_channel = (int)ImageList[0].ImageChannel;
                int model_selection = (int)1;
                long patience = long.MaxValue;
                float minEpochs = 0;
				
				int validation_ratio = 20;
                // A stride of 0, a patch of 128 and the sensitive model stay in effect if the
                // input type matches no case.
                int backgroundWeight = 0;
                int stride = 0;
                int patchSize = 128;
                int Epochs = 100;
                ModelType modelType = ModelType.SEGMENTATION_SENSITIVE;

                int ModelCapacity = 2;
                InputDataType inputType = InputDataType.SINGLE;
                int imageCountByGroup = 1;

                for (int i = 0; i < Class_Count; i++)
                {
                    class_weight.SetAt((ulong)i, Classes[i].TrainWizardClassWeight.GetValueOrDefault(1));
                }

                switch (PrjInfo.InputType)
                {
                    case ImageInputType.Single:
                    {
						// Single input. Unlike the other two cases, this case reads ValidSetRatio
						// through .Value.
						SegmentationParamModel param = (SegmentationParamModel)Parameter;

						//---------------
						// ModelSelection
						model_selection = (int)param.ModelSelection;

						//---------------
						// Patience
						patience = param.Patience.GetValueOrDefault() == 0 ? long.MaxValue : param.Patience.Value;

						//---------------
						// MinEpochs 
						minEpochs = (float)param.MinEpochs.Value;

						//---------------
						// ValidationRatio
						validation_ratio = param.ValidSetRatio.Value;

						//--------
						// BackgroundWeight
						backgroundWeight = Classes[Classes.Count - 1].TrainWizardClassWeight.GetValueOrDefault(1);

						//--------
						// Stride
						stride = param.Stride.Value;

						//---------------
						// PatchSize
						if (param.ModelType == SegmentationModelTypes.Sensitive)
						{
							// Patch size depends on PatchSizeIndex and the model type. Index 0
							// gives 128 for the sensitive model and 256 for the contextual one;
							// any other index doubles these to 256 or 512.
							modelType = ModelType.SEGMENTATION_SENSITIVE;
							patchSize = param.PatchSizeIndex == 0 ? 128 : 256;
						}
						else
						{
							modelType = ModelType.SEGMENTATION_CONTEXTUAL;
							patchSize = param.PatchSizeIndex == 0 ? 256 : 512;
						}

						//---------------
						// Epochs
						Epochs = (int)param.Epochs;

						//---------------
						// ModelCapacity
						ModelCapacity = (int)param.ModelCapacity;

						//-------
						// InputDataType
						inputType = InputDataType.SINGLE;

						//--------
						// ImageDataCount
						imageCountByGroup = PrjInfo.ImageCountByGroup;
						break;
					}
                    case ImageInputType.Comparison:
                    {
                        // Comparison input uses the same mapping as Single, with the comparison
                        // parameter model and input type COMPARISON.
                        SegmentationICParamModel param = (SegmentationICParamModel)Parameter;

                        //---------------
                        // ModelSelection
                        model_selection = (int)param.ModelSelection;

                        //---------------
                        // Patience
                        patience = param.Patience.GetValueOrDefault() == 0 ? long.MaxValue : param.Patience.Value;
			
                        //---------------
                        // MinEpochs 
                        minEpochs = (float)param.MinEpochs.Value;

                        //---------------
                        // ValidationRatio
                        validation_ratio = (int)param.ValidSetRatio;

                        //--------
                        // BackgroundWeight
                        backgroundWeight = Classes[Classes.Count - 1].TrainWizardClassWeight.GetValueOrDefault(1);

                        //--------
                        // Stride
                        stride = param.Stride.Value;

                        //----
                        // Model
                        if (param.ModelType == SegmentationModelTypes.Sensitive)
                        {
                            modelType = ModelType.SEGMENTATION_SENSITIVE;
                            patchSize = param.PatchSizeIndex == 0 ? 128 : 256;
                        }
                        else
                        {
                            modelType = ModelType.SEGMENTATION_CONTEXTUAL;
                            patchSize = param.PatchSizeIndex == 0 ? 256 : 512;
                        }

						//---------------
						// Epochs
						Epochs = (int)param.Epochs;

						//---------------
						// ModelCapacity
						ModelCapacity = (int)param.ModelCapacity;
                    
                        //--------------
                        // InputDataType
                        inputType = InputDataType.COMPARISON;
                        
						//--------
						// ImageDataCount
						imageCountByGroup = PrjInfo.ImageCountByGroup;
						break;
					}                    
                    case ImageInputType.Multi:
                    {
                        // Multi input repeats the mapping again, with the multi parameter model
                        // and input type MULTIMG.
                        SegmentationMultiParamModel param = (SegmentationMultiParamModel)Parameter;
                        
						//---------------
						// ModelSelection
						model_selection = (int)param.ModelSelection;

						//---------------
						// Patience
						patience = param.Patience.GetValueOrDefault() == 0 ? long.MaxValue : param.Patience.Value;

						//---------------
						// MinEpochs 
						minEpochs = (float)param.MinEpochs.Value;

						//---------------
						// ValidationRatio
						validation_ratio = (int)param.ValidSetRatio;

						//--------
						// BackgroundWeight
						backgroundWeight = Classes[Classes.Count - 1].TrainWizardClassWeight.GetValueOrDefault(1);

						//--------
						// Stride
						stride = param.Stride.Value;

						//----
						// Model
						if (param.ModelType == SegmentationModelTypes.Sensitive)
						{
							modelType = ModelType.SEGMENTATION_SENSITIVE;
							patchSize = param.PatchSizeIndex == 0 ? 128 : 256;
						}
						else
						{
							modelType = ModelType.SEGMENTATION_CONTEXTUAL;
							patchSize = param.PatchSizeIndex == 0 ? 256 : 512;
						}

						//---------------
						// Epochs
						Epochs = (int)param.Epochs;

						//---------------
						// ModelCapacity
						ModelCapacity = (int)param.ModelCapacity;
                        
                        //--------------
                        // InputDataType
                        inputType = InputDataType.MULTIMG;

						//--------
						// ImageDataCount
						imageCountByGroup = PrjInfo.ImageCountByGroup;
						break;
					}                    
                }

				// Set after the switch whichever case ran, e.g. a patch of 256 gives "256 X 256".
				NetSizeMode = NetworkSizeModes.PatchSize;
				NetSizeString = string.Format("{0} X {0}", patchSize);

				// Unlike the detection constructor, this one also takes minEpochs and patience,
				// with the model type last.
				segmentationConfig = new SegmentationTrainConfig(Class_Count,                                                                 
                                                                validation_ratio,
                                                                Epochs,
                                                                ModelCapacity,
                                                                class_weight,
                                                                backgroundWeight,
                                                                stride,
                                                                patchSize,
                                                                input_image_channel,
                                                                augmentConfig, 
                                                                inputType,
                                                                imageCountByGroup,
                                                                ImageDepth,
                                                                model_selection,
																minEpochs,
                                                                patience,                                                                
																modelType);

                // The loop stops before the background class, so it gets no name slot.
                for (int i = 0; i < Class_Count; i++)
                {
                    segmentationConfig.SetClassName(i, Classes[i].Name);
                }
            }
            catch (Exception err) when (err is Exception || err is RuntimeWrappedException || err is COMException)
            {
                Logger.Error(GetConsoleOrLogFormatMessage("CreateTrainConfigForClassfication", err.Message));
                if (augmentConfig != null)
                {
                    augmentConfig.Dispose();
                    augmentConfig = null;
                }

                if (segmentationConfig != null)
                {
                    segmentationConfig.Dispose();
                    segmentationConfig = null;
                }

				// The out values are reset so a failed build reports no size.
				NetSizeMode = NetworkSizeModes.None;
				NetSizeString = string.Empty;
				return null;
            }

            return segmentationConfig;
        }

        /// <summary>
        /// Builds a classification config for all three input types. As in detection, the network
        /// size is the largest image or ROI, rounded up to a multiple of 4. In the Single case with
        /// the Continue learning method, the capacity comes from the base model at
        /// ContinueBaseModelpath instead of the parameters. ModelCapaTypes reports the capacity
        /// chosen in the Single case; the other cases leave it Normal.
        /// </summary>
        private ClassificationTrainConfig _CreateTrainConfigForClassfication(ProjectInfoModel PrjInfo,
                                                                             List<ImageModel> ImageList,
                                                                             AugDataModel Augmentataion,
                                                                             BaseTrainParamModel Parameter,
                                                                             List<ClassModel> Classes,
                                                                             string ContinueBaseModelpath,
                                                                             DepthType ImageDepth,
                                                                             out NetworkSizeModes NetSizeMode,
																			 out string NetSizeString,
                                                                             out ModelCapacityTypes ModelCapaTypes)
        {
            AugmentationConfig          augmentConfig = null;
            ClassificationTrainConfig   classificationConfig = null;
			NetSizeMode = NetworkSizeModes.None;
			NetSizeString = string.Empty;
			// Stays Normal unless the Single case sets it.
			ModelCapaTypes = ModelCapacityTypes.Normal;

			try
            {
                if (Augmentataion != null &&
                    Augmentataion.IsEnableAugmentation)
                {
                    augmentConfig = new AugmentationConfig(Augmentataion.HorizontalFlip,
                                                           Augmentataion.VerticalFlip,
                                                           Augmentataion.Rotation90,
                                                           Augmentataion.Contrast,
                                                           Augmentataion.Brightness,
                                                           Augmentataion.ZoomIn,
                                                           Augmentataion.Sharpen,
                                                           Augmentataion.Blur,
                                                           Augmentataion.ColorWise,
                                                           Augmentataion.Gradation,
                                                           Augmentataion.Distortion,
                                                           Augmentataion.Rotation,
                                                           Augmentataion.Noise,
                                                           Convert.ToInt32(Augmentataion.BrightnessLevel.RangeMinValue),
                                                           Convert.ToInt32(Augmentataion.BrightnessLevel.RangeMaxValue),
                                                           Augmentataion.SharpenLevel.RangeMinValue,
                                                           Augmentataion.SharpenLevel.RangeMaxValue,
                                                           Augmentataion.BlurLevel.RangeMinValue,
                                                           Augmentataion.BlurLevel.RangeMaxValue,
                                                           Augmentataion.ContrastLevel.RangeMinValue,
                                                           Augmentataion.ContrastLevel.RangeMaxValue,
                                                           Augmentataion.NoiseLevel.NoiseIntensity,
                                                           Augmentataion.ShowOcclusion && Augmentataion.IsEnableOcclusion ? Augmentataion.Occlusion : false);
                }
                
                // Create TrainConfig (기본정보 셋팅)
                int Class_Count = (int)Classes.Count;
                Int32Array class_weight = new Int32Array((ulong)Class_Count);
                int input_image_channel = (int)ImageList[0].ImageChannel;
                int model_selection = (int)1;
                long patience = long.MaxValue;
                float minEpochs = 0;

                int validation_ratio = 20;
                int Epochs = 100;
                int ModelCapacity = 2;

                // 512 by 512 is reported if the input type matches no case.
                int input_width = 512;
                int input_height = 512;                
                InputDataType inputType = InputDataType.SINGLE;
                int imageCountByGroup = 1;

                for (int i = 0; i < Class_Count; i++)
                {
                    class_weight.SetAt((ulong)i, Classes[i].TrainWizardClassWeight.GetValueOrDefault(1));                    
                }

                switch (PrjInfo.InputType)
                {
                    case ImageInputType.Single:
                    {
                        // Parameter must be a ClassficationParamModel; another type throws and
                        // null is returned.
                        ClassficationParamModel param = (ClassficationParamModel)Parameter;

						//---------------
						// ModelSelection
						model_selection = (int)param.ModelSelection;

						//---------------
						// Patience
						patience = param.Patience.GetValueOrDefault() == 0 ? long.MaxValue : param.Patience.Value;

						//---------------
						// MinEpochs 
						minEpochs = (float)param.MinEpochs.Value;

						//---------------
						// ValidationRatio
						validation_ratio = (int)param.ValidSetRatio;

						//---------------
						// Epochs
						Epochs = (int)param.Epochs;

						//---------------
						// ModelCapacity
						if (param.LearningMethod == LearningMethods.Continue)
						{							
							// GetTrainedModelInfo fills modelInfo from the base model file. On
							// SUCCESS its capacity is reused, so continued training keeps the base
							// model's capacity; on any other status, Normal is used.
							TrainedModelInfo modelInfo = new TrainedModelInfo();
							if (UnitFunction.GetTrainedModelInfo(modelInfo, ContinueBaseModelpath) == Status.SUCCESS)
							{
								ModelCapacity = (int)modelInfo.modelCapacity;
							}
							else
							{
								ModelCapacity = (int)ModelCapacityTypes.Normal;
							}
						}		
						else
						{
							ModelCapacity = (int)param.ModelCapacity;	
						}

						// Converts the chosen capacity back to the enum for the caller.
						ModelCapaTypes = (ModelCapacityTypes)ModelCapacity;
                        
                        //---------------
                        // InputWidth
                        input_width = (int)ImageList.Max(img => img.ROI != null && img.ROI.AlreadySet ? (int)img.ROI.Data.Width : img.ImageWidth);

						//---------------
						// InputHeight
						input_height = (int)ImageList.Max(img => img.ROI != null && img.ROI.AlreadySet ? (int)img.ROI.Data.Height : img.ImageHeight);

						// Rounds up to a multiple of 4, e.g. 250 by 333 becomes 252 by 336.
						input_width = (input_width + 3) & ~3;
						input_height = (input_height + 3) & ~3;

						//---------------
						// ImageDepth
						// ImageChannel
						// 화질 (Depth) 및 채널은 이전단계에서 지정하고 여기서 다시 변경되지 않는다. (입력이미지가 8bit color 이므로 강제로 바꿔줄수 없음)

						//-------
						// InputDataType
						inputType = InputDataType.SINGLE;

						//--------
						// ImageDataCount
						imageCountByGroup = PrjInfo.ImageCountByGroup;
                        break;
                    }
                    case ImageInputType.Comparison:
                    {
                        // Comparison input always takes the capacity from the parameters, with
                        // input type COMPARISON.
                        ClassficationICParamModel param = (ClassficationICParamModel)Parameter;

						//---------------
						// ModelSelection
						model_selection = (int)param.ModelSelection;

						//---------------
						// Patience
						patience = param.Patience.GetValueOrDefault() == 0 ? long.MaxValue : param.Patience.Value;

						//---------------
						// MinEpochs 
						minEpochs = (float)param.MinEpochs.Value;

						//---------------
						// ValidationRatio
						validation_ratio = (int)param.ValidSetRatio;

						//---------------
						// Epochs
						Epochs = (int)param.Epochs;

						//---------------
						// ModelCapacity
						ModelCapacity = (int)param.ModelCapacity;                                                                        										
							
						//---------------
						// InputWidth
						input_width = (int)ImageList.Max(img => img.ROI != null && img.ROI.AlreadySet ? (int)img.ROI.Data.Width : img.ImageWidth);

						//---------------
						// InputHeight
						input_height = (int)ImageList.Max(img => img.ROI != null && img.ROI.AlreadySet ? (int)img.ROI.Data.Height : img.ImageHeight);

						input_width = (input_width + 3) & ~3;
						input_height = (input_height + 3) & ~3;

						//---------------
						// ImageDepth
						// ImageChannel
						// 화질 (Depth) 및 채널은 이전단계에서 지정하고 여기서 다시 변경되지 않는다. (입력이미지가 8bit color 이므로 강제로 바꿔줄수 없음)

						//-------
						// InputDataType
						inputType = InputDataType.COMPARISON;
                        
						//--------
						// ImageDataCount
						imageCountByGroup = PrjInfo.ImageCountByGroup;
						break;
                    }                    
                    case ImageInputType.Multi:
                    {
                        // Multi input follows the same steps, with input type MULTIMG.
                        ClassficationMultiParamModel param = (ClassficationMultiParamModel)Parameter;

						//---------------
						// ModelSelection
						model_selection = (int)param.ModelSelection;

						//---------------
						// Patience
						patience = param.Patience.GetValueOrDefault() == 0 ? long.MaxValue : param.Patience.Value;

						//---------------
						// MinEpochs 
						minEpochs = (float)param.MinEpochs.Value;

						//---------------
						// ValidationRatio
						validation_ratio = (int)param.ValidSetRatio;

						//---------------
						// Epochs
						Epochs = (int)param.Epochs;

						//---------------
						// ModelCapacity
						ModelCapacity = (int)param.ModelCapacity;
						
						//---------------
						// InputWidth
						input_width = (int)ImageList.Max(img => img.ROI != null && img.ROI.AlreadySet ? (int)img.ROI.Data.Width : img.ImageWidth);

						//---------------
						// InputHeight
						input_height = (int)ImageList.Max(img => img.ROI != null && img.ROI.AlreadySet ? (int)img.ROI.Data.Height : img.ImageHeight);

						input_width = (input_width + 3) & ~3;
						input_height = (input_height + 3) & ~3;

						//---------------
						// ImageDepth
						// ImageChannel
						// 화질 (Depth) 및 채널은 이전단계에서 지정하고 여기서 다시 변경되지 않는다. (입력이미지가 8bit color 이므로 강제로 바꿔줄수 없음)

						//-------
						// InputDataType
						inputType = InputDataType.MULTIMG;

						//--------
						// ImageDataCount
						imageCountByGroup = PrjInfo.ImageCountByGroup;
						break;
                    }                    
                }
				
				// Reported even when no case matched, in which case it reads "512 X 512".
				NetSizeMode = NetworkSizeModes.NetworkSize;
				NetSizeString = string.Format("{0} X {1}", input_width, input_height);

				// Height comes before width, followed by minEpochs and patience as in
				// segmentation.
				classificationConfig = new ClassificationTrainConfig(Class_Count,							
                                                                     validation_ratio,
                                                                     Epochs,
                                                                     ModelCapacity, 
                                                                     class_weight,                                                                     
                                                                     input_height,
                                                                     input_width,
                                                                     input_image_channel,
                                                                     augmentConfig,  
                                                                     inputType,
                                                                     imageCountByGroup,
                                                                     ImageDepth,
                                                                     model_selection,
                                                                     minEpochs,
                                                                     patience);

                for (int i = 0; i < Class_Count; i++)
                {
                    classificationConfig.SetClassName(i, Classes[i].Name);
                }
            }
            catch (Exception err) when (err is RuntimeWrappedException || err is COMException || err is Exception)
            {
                Logger.Error(GetConsoleOrLogFormatMessage("CreateTrainConfigForClassfication", err.Message));
                if (augmentConfig != null)
                {
                    augmentConfig.Dispose();
                    augmentConfig = null;
                }

                if (classificationConfig != null)
                {
                    classificationConfig.Dispose();
                    classificationConfig = null;
                }

                // The out sizes are reset on failure; ModelCapaTypes keeps any value the Single
                // case set.
                NetSizeMode = NetworkSizeModes.None;
                NetSizeString = string.Empty;

                return null;
            }           

            return classificationConfig;
        }

        /// <summary>
        /// Turns anchor sizes given in percent into one float array: the n widths first, then the n
        /// heights, each divided by 100. Returns null when the project unit is null or has no
        /// images, and the detection builder then keeps its empty default.
        /// </summary>
        private FloatArray GetAnchors(List<AnchorBoxSizeModel> anchorList, ProjectUnitViewModel Prj)
        {
            Logger.Info("------------ ANCHOR BOX --------------");
            if (Prj == null || Prj.ImageList == null || Prj.ImageList.Count.Equals(0))
                return null;

            var refImage = Prj.ImageList[0];
            var refImageWidth = refImage.ImageWidth;
            var refImageHeight = refImage.ImageHeight;

            //-------------------------------------------------------------------
            // 생성할 박스의 갯수는 입력 Anchor 갯수의 2배, 2개씩 꿰어서 박스 사이즈를 만들어 낸다.            
            var results = new FloatArray((ulong)(anchorList.Count * 2));
            // totalAnchor is the offset where the heights start in the array.
            var totalAnchor = anchorList.Count();

            //-------------------------------------------------------------------
            // Row 성분은 먼저 넣고, 뒤에 Col 성분을 넣게 된다.
            for (int i = 0; i < anchorList.Count; i++)
            {
                // Width
                var anchorWidth = anchorList[i];
                // For example, anchors of 25x50 and 10x20 give [0.25, 0.10, 0.50, 0.20].
                var aw = (float)(anchorWidth.Width * 0.01);
                var ah = (float)(anchorWidth.Height * 0.01);
                
                results.SetAt((ulong)i, aw);
                results.SetAt((ulong)(i + totalAnchor), ah);

                // Height
                Logger.Info($"Width Idx {i} w: {aw}, Height Idx {i + totalAnchor} h: {ah}");                
            }

            return results;
        }

        /// <summary>
        /// Builds a rect array with one slot per label. Each filled slot holds the label's position
        /// and size and the index of its class in classList.
        /// </summary>
        private RectArray GetRectArray(IList<LabelModel> labelList, IList<ClassModel> classList)
        {
            // Sized to the full label list, so slot i always belongs to label i.
            var results = new RectArray((ulong)(labelList.Count));
            for (int i = 0; i < labelList.Count; i++)
            {
                var label = labelList[i];
                var label_class = classList.FirstOrDefault(c => c.PrimaryKey.Equals(label.Class.PrimaryKey));
                // A label is skipped, leaving its slot unset, when its class is not in classList,
                // when it has no shape, or when its shape is not "rectangle".
                if (label_class == null || label.Shape == null ||
                    !label.Shape.Shape.Equals("rectangle"))
                    continue;

                ulong x = (ulong)label.Position.X;
                ulong y = (ulong)label.Position.Y;
                ulong width = (ulong)label.Size.Width;
                ulong height = (ulong)label.Size.Height;
                // The class index is the position in classList of the class matched by primary
                // key.
                ulong className_idx = (ulong)classList.IndexOf(label_class);

                Rect rect = new Rect(x, y, width, height, className_idx);
                results.SetAt((ulong)i, rect);
            }
            return results;
        }
        #endregion
    }
}
