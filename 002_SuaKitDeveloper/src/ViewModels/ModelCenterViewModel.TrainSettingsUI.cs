/*
 * Configures the train wizard's augmentation and parameter panels from a project unit's input type
 * (Single, Comparison, Multi) and project type. ChangeDynamicTrainAugmentation binds
 * TrainAugmentation to the wizard unit's AugDataModel, creating it on first use, then sets the
 * augmentation and occlusion flags for the combination. ChangeDynamicTrainParameterUI picks one
 * parameter view per combination, reusing a cached instance from _InnerTrainParameters or creating
 * and caching one. It binds that view to the unit's WizardParamDataModel, cast to the matching
 * model type, and shows it through TrainParameter. Both methods do nothing while
 * TrainWizardProjectUnit is null, so it has to be set before either is called.
 */
using System;
using System.Linq;
using System.Windows;
using Dragablz;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.CommandWpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using OxyPlot;

using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;



using CyteVel.ViewModels.Base;

using CyteVel.Views;
using CyteVel.Views.TrainWizard;
using CyteVel.Views.TrainWizard.Parameter;
using CyteVel.ViewModels.TrainWizard;
using CyteVel.ViewModels.TrainWizard.Parameter;

namespace CyteVel.ViewModels
{
   public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Change the TrainAugmentation UI
        /// </summary>
        public void ChangeDynamicTrainAugmentation(ProjectUnitViewModel ProjectUnit)
        {
            // Without a wizard unit there is nowhere to keep the augmentation model, so the method
            // returns and TrainAugmentation keeps whatever model and flags it already had.
            if (TrainWizardProjectUnit == null) return;
            if (TrainWizardProjectUnit.WizardAugDataModel ==null)
            {
                // The model is created lazily and stored on the wizard unit, so later calls reuse
                // the same instance and keep any flag that a branch below does not overwrite.
                TrainWizardProjectUnit.WizardAugDataModel = new AugDataModel();
            }
            // From here on every flag write goes to the wizard unit's model through
            // TrainAugmentation.DataModel.
            TrainAugmentation.DataModel = TrainWizardProjectUnit.WizardAugDataModel;
            // The branches below set only the flags they mention. Any flag a branch leaves out
            // keeps its earlier value, and an input or project type not listed changes nothing.
            switch (ProjectUnit.ProjectInfo.InputType)
            {
                case ImageInputType.Single:
                    switch (ProjectUnit.ProjectInfo.ProjectType)
                    {
                        // Occlusion is always shown for single-image segmentation, but it is
                        // enabled only when the wizard unit, not the ProjectUnit argument, has
                        // PixelWiseChecked. The Occlusion value itself is left untouched.
                        case ProjectType.Segmentation:
                        {
                            TrainAugmentation.DataModel.IsEnableAugmentation = true;
                            TrainAugmentation.DataModel.ShowOcclusion = true;
                            TrainAugmentation.DataModel.IsEnableOcclusion = TrainWizardProjectUnit.PixelWiseChecked;
                            break;
                        }
                        // For single-image classification, occlusion is enabled and switched on
                        // only when pixel-wise is checked and at least one image has user labels.
                        // In every other case it is shown but disabled and off.
                        case ProjectType.Classification:
                        {
                            TrainAugmentation.DataModel.IsEnableAugmentation = true;

                            // Example: PixelWiseChecked true with three images, none of which has
                            // UserLabels. The count is 0, so the else branch leaves occlusion
                            // shown, disabled and false.
                            if (ProjectUnit.PixelWiseChecked)
                            {
                                // The ?. on UserLabels turns a missing label list into null, and
                                // null > 0 is false, so such images are not counted. A null
                                // ImageList skips the count altogether.
                                if (
                                    ProjectUnit.ImageList != null &&
                                    ProjectUnit.ImageList.Count(img => img.UserLabels?.Count > 0) > 0)
                                {
                                    TrainAugmentation.DataModel.ShowOcclusion = true;
                                    TrainAugmentation.DataModel.IsEnableOcclusion = true;
                                    TrainAugmentation.DataModel.Occlusion = true;
                                }
                                else
                                {
                                    TrainAugmentation.DataModel.ShowOcclusion = true;
                                    TrainAugmentation.DataModel.IsEnableOcclusion = false;
                                    TrainAugmentation.DataModel.Occlusion = false;
                                }
                            }
                            else
                            {
                                // Both outcomes of the non-pixel-wise branch set the same values:
                                // occlusion shown, disabled and off.
                                if (
                                    ProjectUnit.ImageList != null &&
                                    ProjectUnit.ImageList.Count(img => img.UserLabels?.Count > 0) > 0)
                                {
                                    TrainAugmentation.DataModel.ShowOcclusion = true;
                                    TrainAugmentation.DataModel.IsEnableOcclusion = false;
                                    TrainAugmentation.DataModel.Occlusion = false;
                                }
                                else
                                {
                                    TrainAugmentation.DataModel.ShowOcclusion = true;
                                    TrainAugmentation.DataModel.IsEnableOcclusion = false;
                                    TrainAugmentation.DataModel.Occlusion = false;
                                }
                            }

                            break;
                        }
                        // Detection keeps augmentation on but hides and disables occlusion. Its
                        // Occlusion value is not reset here.
                        case ProjectType.Detection:
                        {
                            TrainAugmentation.DataModel.IsEnableAugmentation = true;
                            TrainAugmentation.DataModel.ShowOcclusion = false;
                            TrainAugmentation.DataModel.IsEnableOcclusion = false;
                            break;
                        }
                        // One-class learning switches augmentation off and clears all three
                        // occlusion flags.
                        case ProjectType.OneClassLearning:
                        {
                            TrainAugmentation.DataModel.IsEnableAugmentation = false;

                            TrainAugmentation.DataModel.ShowOcclusion = false;
                            TrainAugmentation.DataModel.IsEnableOcclusion = false;
                            TrainAugmentation.DataModel.Occlusion = false;
                            break;
                        }
                    }

                    break;
                // Comparison input never shows occlusion. Segmentation and classification set
                // identical flags.
                case ImageInputType.Comparison:


                    switch (ProjectUnit.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Segmentation:
                            {
                                TrainAugmentation.DataModel.IsEnableAugmentation = true;
                                TrainAugmentation.DataModel.ShowOcclusion = false;
                                TrainAugmentation.DataModel.IsEnableOcclusion = false;
                                TrainAugmentation.DataModel.Occlusion = false;
                                break;
                            }
                        case ProjectType.Classification:
                            {
                                TrainAugmentation.DataModel.IsEnableAugmentation = true;
                                TrainAugmentation.DataModel.ShowOcclusion = false;
                                TrainAugmentation.DataModel.IsEnableOcclusion = false;
                                TrainAugmentation.DataModel.Occlusion = false;
                                break;
                            }
                        // Detection and one-class learning only turn augmentation off. The
                        // occlusion flags keep the values left by an earlier call on the shared
                        // model.
                        case ProjectType.Detection:
                        case ProjectType.OneClassLearning:
                            TrainAugmentation.DataModel.IsEnableAugmentation = false;
                            break;
                    }

                    break;

                // Multi input sets the same flags as Comparison for each project type.
                case ImageInputType.Multi:


                    switch (ProjectUnit.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Segmentation:
                        {
                            TrainAugmentation.DataModel.IsEnableAugmentation = true;
                            TrainAugmentation.DataModel.ShowOcclusion = false;
                            TrainAugmentation.DataModel.IsEnableOcclusion = false;
                            TrainAugmentation.DataModel.Occlusion = false;
                            break;
                        }
                        case ProjectType.Classification:
                        {
                            TrainAugmentation.DataModel.IsEnableAugmentation = true;
                            TrainAugmentation.DataModel.ShowOcclusion = false;
                            TrainAugmentation.DataModel.IsEnableOcclusion = false;
                            TrainAugmentation.DataModel.Occlusion = false;
                            break;
                        }
                        case ProjectType.Detection:
                        case ProjectType.OneClassLearning:
                            TrainAugmentation.DataModel.IsEnableAugmentation = false;
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Change the TrainParameter UI
        /// </summary>
        public void ChangeDynamicTrainParameterUI(ProjectUnitViewModel ProjectUnit)
        {
            // ProjectUnit itself is not null-checked. Its ProjectInfo is read directly, so a null
            // argument throws.
            if (TrainWizardProjectUnit == null) return;
            switch (ProjectUnit.ProjectInfo.InputType)
            {
                case ImageInputType.Single:
                    switch (ProjectUnit.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Segmentation:
                        {

                            FrameworkElement TrainParamUI = null;

                            // At most one view per view type is kept in _InnerTrainParameters.
                            // Switching back to a combination reuses the earlier view and the view
                            // model behind it instead of building a new one.
                            if (_InnerTrainParameters.Count(t => t is SegmentationParamView) > 0)
                            {
                                TrainParamUI = _InnerTrainParameters.FirstOrDefault(t => t is SegmentationParamView);
                            }
                            else
                            {
                                TrainParamUI = new SegmentationParamView();
                                _InnerTrainParameters.Add(TrainParamUI);
                            }

                            // The direct cast throws InvalidCastException if WizardParamDataModel
                            // is a different model type. If it is null, the cast succeeds and the
                            // next call throws NullReferenceException, so the unit's model must
                            // match its project type.
                            SegmentationParamModel ParamModel =
                                (SegmentationParamModel) ProjectUnit.WizardParamDataModel;
                            // ImageList?.ToList() passes null when the unit has no image list.
                            // Otherwise it passes a new list built from the images.
                            ParamModel.SetValidationRatio(ProjectUnit?.ImageList?.ToList());
                            ((SegmentationParamViewModel) TrainParamUI.DataContext).DataModel = ParamModel;

                            ((SegmentationParamView) TrainParamUI).ParentDataContext = this;
                            // Assigning TrainParameter replaces the panel shown in the wizard with
                            // this view. The same step ends every branch that has a view.
                            TrainParameter = TrainParamUI;
                            break;
                         
                        }


                        // Single-image classification also fills the trained-model list so that
                        // training can continue from an earlier model.
                        case ProjectType.Classification:
                        {


                            FrameworkElement TrainParamUI = null;

                            if (_InnerTrainParameters.Count(t => t is ClassificationParamView) > 0)
                            {
                                TrainParamUI = _InnerTrainParameters.FirstOrDefault(t =>t is ClassificationParamView);
                            }
                            else
                            {
                                TrainParamUI = new ClassificationParamView();
                                _InnerTrainParameters.Add(TrainParamUI);
                            }


                            // This code never sets the DataContext of a ClassificationParamView,
                            // so the cast relies on the view supplying its own view model.
                            var cParamVm = (ClassficationParamViewModel) TrainParamUI.DataContext;

                            // The list is taken from the unit's ModelList. The first entry is
                            // preselected when the list has items, and an empty or null list
                            // leaves the selection as it was.
                            cParamVm.TrainedList = ProjectUnit.ModelList;

                            if (cParamVm.TrainedList != null && cParamVm.TrainedList.Count > 0)
                            {
                                cParamVm.SelectedTrainedModel = cParamVm.TrainedList[0];
                            }

                            var ParamModel =
                                (ClassficationParamModel) ProjectUnit.WizardParamDataModel;

                            ParamModel.SetValidationRatio(ProjectUnit?.ImageList?.ToList());
                            // The continue-model GUID and creation date are copied from the model
                            // currently bound to the view model into the unit's model. This
                            // happens before the swap below, so the values survive the rebinding.
                            ParamModel.ContinueModelGUID = cParamVm.DataModel.ContinueModelGUID;
                            ParamModel.ContinueModelCreationDate = cParamVm.DataModel.ContinueModelCreationDate;
                            // Only after the copy is the unit's model bound. Reversing these steps
                            // would read the continue fields from the unit's own model and drop
                            // the ones the view held.
                            cParamVm.DataModel = ParamModel;

                       

                            ((ClassificationParamView) TrainParamUI).ParentDataContext = this;
                            TrainParameter = TrainParamUI;
                            break;
                        }
                        case ProjectType.Detection:
                        {
                            FrameworkElement TrainParamUI = null;
                            // The cast runs before the cache lookup because a newly created view
                            // needs ParamModel to receive its anchors.
                            DetectionParamModel ParamModel = null;
                            ParamModel=(DetectionParamModel) ProjectUnit.WizardParamDataModel;

                            if (_InnerTrainParameters.Count(t => t is DetectionParamView) > 0)
                            {
                                TrainParamUI = _InnerTrainParameters.FirstOrDefault(t => t is DetectionParamView);
                            }
                            else
                            {
                                // The view model is built with a first argument that evaluates to
                                // 2 in every case, plus the wizard unit's image list (null if
                                // absent). Here the list comes from TrainWizardProjectUnit, not
                                // the ProjectUnit argument.
                                var vm = new DetectionParamViewModel(
                                    TrainWizardProjectUnit.ImageList?.Count >= 2 ? 2 : 2,
                                    TrainWizardProjectUnit.ImageList?.ToList());

                                // Unlike the other branches, the detection view gets its
                                // DataContext set here, so the cast to DetectionParamViewModel
                                // below depends on this assignment or on the cached view.
                                TrainParamUI = new DetectionParamView()
                                {
                                    DataContext = vm
                                };
                                _InnerTrainParameters.Add(TrainParamUI);
                                // The anchors produced by the new view model are copied into the
                                // unit's model only when the view is first created. On reuse,
                                // ParamModel keeps the anchors it already holds.
                                ParamModel.Anchors = vm.DataModel.Anchors;
                            }

                            // The validation ratio is recalculated from the current image list on
                            // every call, whether the view was reused or not.
                            ParamModel.SetValidationRatio(ProjectUnit?.ImageList?.ToList());
                            ((DetectionParamViewModel) TrainParamUI.DataContext).DataModel = ParamModel;

                            ((DetectionParamView) TrainParamUI).ParentDataContext = this;
                            TrainParameter = TrainParamUI;

                            break;
                        }
                        // One-class learning with single input uses the SegmentationOcl view and
                        // model pair, no matter what other settings the unit has.
                        case ProjectType.OneClassLearning:
                        {
                            FrameworkElement TrainParamUI = null;

                            if (_InnerTrainParameters.Count(t => t is SegmentationOclParamView) > 0)
                            {
                                TrainParamUI = _InnerTrainParameters.FirstOrDefault(t => t is SegmentationOclParamView);
                            }
                            else
                            {
                                TrainParamUI = new SegmentationOclParamView();
                                _InnerTrainParameters.Add(TrainParamUI);
                            }
                             // As with the other casts, WizardParamDataModel must already be a
                             // SegmentationOclParamModel, or this line throws.
                             SegmentationOclParamModel ParamModel =
                                (SegmentationOclParamModel) ProjectUnit.WizardParamDataModel;
                            ParamModel.SetValidationRatio(ProjectUnit?.ImageList?.ToList());
                            ((SegmentationOclParamViewModel) TrainParamUI.DataContext).DataModel = ParamModel;
                            ((SegmentationOclParamView) TrainParamUI).ParentDataContext = this;
                            TrainParameter = TrainParamUI;
                            break;
                        }
                    }

                    break;
                // Comparison input uses the IC view variants for segmentation and classification
                // and has no panel for detection or one-class learning.
                case ImageInputType.Comparison:
                    switch (ProjectUnit.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Segmentation:
                        {
                            FrameworkElement TrainParamUI = null;

                            // The IC views are cached separately from the single-input views, so a
                            // project switching input type gets its own view instance.
                            if (_InnerTrainParameters.Count(t => t is SegmentationICParamView) > 0)
                            {
                                TrainParamUI = _InnerTrainParameters.FirstOrDefault(t => t is SegmentationICParamView);
                            }
                            else
                            {
                                TrainParamUI = new SegmentationICParamView();
                                _InnerTrainParameters.Add(TrainParamUI);
                            }
                            SegmentationICParamModel ParamModel =
                                (SegmentationICParamModel) ProjectUnit.WizardParamDataModel;
                            ParamModel.SetValidationRatio(ProjectUnit?.ImageList?.ToList());
                            ((SegmentationICParamViewModel) TrainParamUI.DataContext).DataModel = ParamModel;

                            ((SegmentationICParamView) TrainParamUI).ParentDataContext = this;
                            TrainParameter = TrainParamUI;
                            break;
                        }
                        case ProjectType.Classification:
                        {
                            FrameworkElement TrainParamUI = null;

                            // Each branch follows the same order: look up or create the view, cast
                            // the unit's model, refresh its validation ratio, bind it, set the
                            // parent context, then publish the view.
                            if (_InnerTrainParameters.Count(t =>  t is ClassificationICParamView) > 0)
                            {
                                TrainParamUI = _InnerTrainParameters.FirstOrDefault(t => t is ClassificationICParamView);
                            }
                            else
                            {
                                TrainParamUI = new ClassificationICParamView();
                                _InnerTrainParameters.Add(TrainParamUI);
                            }
                            ClassficationICParamModel ParamModel =
                                (ClassficationICParamModel) ProjectUnit.WizardParamDataModel;
                            ParamModel.SetValidationRatio(ProjectUnit?.ImageList?.ToList());
                            ((ClassficationICParamViewModel) TrainParamUI.DataContext).DataModel = ParamModel;

                            ((ClassificationICParamView) TrainParamUI).ParentDataContext = this;
                            TrainParameter = TrainParamUI;
                            break;
                        }
                        case ProjectType.Detection:
                        {
                            // No parameter panel exists for comparison detection, so
                            // TrainParameter is cleared. Cached views stay in
                            // _InnerTrainParameters for later reuse.
                            TrainParameter = null;
                            break;
                        }
                        case ProjectType.OneClassLearning:
                        {
                            // Comparison one-class learning likewise shows no parameter panel.
                            TrainParameter = null;
                            break;
                        }
                    }

                    break;
                // Multi input mirrors Comparison but uses the Multi view and model types.
                case ImageInputType.Multi:
                    switch (ProjectUnit.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Segmentation:
                        {
                            FrameworkElement TrainParamUI = null;

                            // The cached SegmentationMultiParamView keeps its view model across
                            // calls. Only its DataModel is replaced with the unit's model on each
                            // call.
                            if (_InnerTrainParameters.Count(t => t is SegmentationMultiParamView) > 0)
                            {
                                TrainParamUI = _InnerTrainParameters.FirstOrDefault(t => t is SegmentationMultiParamView);
                            }
                            else
                            {
                                TrainParamUI = new SegmentationMultiParamView();
                                _InnerTrainParameters.Add(TrainParamUI);
                            }
                            
                            SegmentationMultiParamModel ParamModel =
                                (SegmentationMultiParamModel) ProjectUnit.WizardParamDataModel;
                            ParamModel.SetValidationRatio(ProjectUnit?.ImageList?.ToList());
                            ((SegmentationMultiParamViewModel) TrainParamUI.DataContext).DataModel = ParamModel;

                            ((SegmentationMultiParamView) TrainParamUI).ParentDataContext = this;
                            TrainParameter = TrainParamUI;


                            break;

                            

                        }
                        case ProjectType.Classification:
                        {
                            FrameworkElement TrainParamUI = null;

                            // The multi-input classification branch does no trained-model
                            // selection and copies no continue-model fields, unlike the
                            // single-input classification branch.
                            if (_InnerTrainParameters.Count(t => t is ClassificationMultiParamView) > 0)
                            {
                                TrainParamUI = _InnerTrainParameters.FirstOrDefault(t => t is ClassificationMultiParamView);
                            }
                            else
                            {
                                TrainParamUI = new ClassificationMultiParamView();
                                _InnerTrainParameters.Add(TrainParamUI);
                            }

                            ClassficationMultiParamModel ParamModel =
                                (ClassficationMultiParamModel) ProjectUnit.WizardParamDataModel;
                            ParamModel.SetValidationRatio(ProjectUnit?.ImageList?.ToList());
                            ((ClassficationMultiParamViewModel) TrainParamUI.DataContext).DataModel = ParamModel;

                            ((ClassificationMultiParamView) TrainParamUI).ParentDataContext = this;
                            TrainParameter = TrainParamUI;

                            break;

                          

                        }
                        case ProjectType.Detection:
                        {
                         
                            // Multi-input detection has no parameter panel, so TrainParameter is
                            // set to null.
                            TrainParameter = null;
                            break;

                        }
                        case ProjectType.OneClassLearning:
                        {
                            // Multi-input one-class learning clears TrainParameter as well. An
                            // input type not handled above leaves the current panel unchanged.
                            TrainParameter = null;
                            break;
                        }
                    }

                    break;
            }
        }
    }
}
