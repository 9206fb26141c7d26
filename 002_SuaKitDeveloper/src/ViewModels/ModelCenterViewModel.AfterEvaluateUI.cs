/*
 * Builds and resets the panel the train wizard shows for evaluation after training.
 * ChangeDynamicTrainAfterEvaluateUI reads TrainWizardProjectUnit and picks a filter mode and a
 * view from the input type and project type. It merges the project's class list into the project
 * unit's AfterEvaluateFilter by PrimaryKey, gives that filter to a new
 * EvaluateAfterTrainViewModel, and stores a new view hosting it in AfterEvaluateTrain.
 * TrainWizardConditionInitialize resets chosen wizard sections one after another. Its
 * after-training step calls Init on the current panel's view model and then calls
 * ChangeDynamicTrainAfterEvaluateUI, which replaces AfterEvaluateTrain.
 */
using MahApps.Metro.Controls.Dialogs;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json;
using CyteVel.ViewModels.Base;
using CyteVel.ViewModels.TrainWizard.Parameter;
using CyteVel.Views;
using CyteVel.Views.TrainWizard;
using CyteVel.Views.TrainWizard.Parameter;
using DalmeDor;
using DalmeDor.Model.Evaluate;
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using DispatcherPriority = System.Windows.Threading.DispatcherPriority;
using DalmeDor.Model.ProjectData;
using CyteVel.ViewModels.TrainWizard;
using OxyPlot;
using OxyPlot.Axes;
using System.Drawing;

namespace CyteVel.ViewModels
{
    /// <summary>
    /// Model Center 용 ViewModel
    /// </summary>
    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Dispatches first on input type, then on project type, to one of three view kinds or to
        /// no panel. For example, Single with Segmentation sets the filter mode to ClassesMinWH and
        /// yields an AfterTrainSegDetectView, while Comparison with Detection sets
        /// AfterEvaluateTrain to null. An input type or project type outside the listed cases
        /// matches no branch, so AfterEvaluateTrain and the filter keep their previous values.
        /// </summary>
        public void ChangeDynamicTrainAfterEvaluateUI(ProjectType ProjectUnit, ImageInputType Input)
        {
            // With no project unit there is no filter or class list to work from, so the method
            // returns and AfterEvaluateTrain keeps whatever panel it held before.
            if (TrainWizardProjectUnit == null)
                return;

            // Single input gives every listed project type a panel; Comparison and Multi give one
            // only to Segmentation and Classification.
            switch (Input)
            {
                case ImageInputType.Single:
                    {
                        // Under Single input, Segmentation and Detection share both filter mode
                        // and view, Classification uses its own view, and OneClassLearning uses a
                        // window-size filter with its own view.
                        switch (ProjectUnit)
                        {
                            // Segmentation filters by class and by minimum width and height, hence
                            // ClassesMinWH rather than the plain Classes mode used for
                            // Classification.
                            case ProjectType.Segmentation:
                                {
                                    // A new view model is created on every call, so only what
                                    // lives on the project unit's filter carries over from an
                                    // earlier panel.
                                    var evaluateAfterTrainViewModel = new EvaluateAfterTrainViewModel();
                                    // When a filter already exists, only its mode is overwritten,
                                    // so the per-class entries and other settings already on it
                                    // are kept across calls.
                                    if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                                        TrainWizardProjectUnit.AfterEvaluateFilter = new DalmeDor.Model.Evaluate.AfterEvaluateFilterModel() { FilterMode = DalmeDor.EvaluateFilterModes.ClassesMinWH };
                                    else
                                        TrainWizardProjectUnit.AfterEvaluateFilter.FilterMode = DalmeDor.EvaluateFilterModes.ClassesMinWH;

                                    // Each link of the chain is checked because a missing
                                    // ClassInfo, a missing ClassList or an empty list all lead to
                                    // the same outcome: the class filters are cleared below.
                                    if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                                    {
                                        // Merges by PrimaryKey and never removes entries here.
                                        // With class keys {1, 2} and filter keys {2, 3}, entry 2
                                        // is refreshed, entry 1 is appended, and entry 3 stays,
                                        // giving {2, 3, 1}.
                                        foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                        {
                                            // If two filter entries share a key, FirstOrDefault
                                            // returns only the earlier one, so just that one is
                                            // refreshed.
                                            var filterClass = TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                            if (filterClass == null)
                                            {
                                                // A new entry is seeded with the class's key,
                                                // number, colour and name. Every other member of
                                                // EvaluateClassFilterModel starts at its own
                                                // default.
                                                TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Add(new DalmeDor.Model.Evaluate.EvaluateClassFilterModel()
                                                {
                                                    PrimaryKey = _class.PrimaryKey,
                                                    Num = _class.Num,
                                                    ClassSolidColor = _class.Color,
                                                    ClassName = _class.Name
                                                });
                                            }
                                            else
                                            {
                                                // Only the number, colour and name are refreshed
                                                // from the class, so any other setting already on
                                                // the matched entry is left untouched.
                                                filterClass.Num = _class.Num;
                                                filterClass.ClassSolidColor = _class.Color;
                                                filterClass.ClassName = _class.Name;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A project without classes ends with an empty
                                        // class-filter list, whatever entries earlier calls had
                                        // added.
                                        TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Clear();
                                    }

                                    // The view model reads the filter that the project unit holds,
                                    // so its class entries are the ones merged just above.
                                    evaluateAfterTrainViewModel.EvaluateFilter = TrainWizardProjectUnit.AfterEvaluateFilter;
                                    // The outgoing view's DataContext is set to null before it is
                                    // replaced, so its bindings stop reading the earlier view
                                    // model.
                                    if (AfterEvaluateTrain != null)
                                        AfterEvaluateTrain.DataContext = null;
                                    // ParentDataContext gives the new view a path back to this
                                    // ModelCenterViewModel alongside its own DataContext.
                                    AfterEvaluateTrain = new CyteVel.Views.TrainWizard.AfterTrainSegDetectView()
                                    {
                                        DataContext = evaluateAfterTrainViewModel,
                                        ParentDataContext = this
                                    };
                                }
                                break;
                            // Classification sets the mode to Classes, without a size condition,
                            // and is shown in AfterTrainClassficationView. The merge steps are the
                            // same as for Segmentation.
                            case ProjectType.Classification:
                                {
                                    var evaluateAfterTrainViewModel = new EvaluateAfterTrainViewModel();
                                    if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                                        TrainWizardProjectUnit.AfterEvaluateFilter = new DalmeDor.Model.Evaluate.AfterEvaluateFilterModel() { FilterMode = DalmeDor.EvaluateFilterModes.Classes };
                                    else
                                        TrainWizardProjectUnit.AfterEvaluateFilter.FilterMode = DalmeDor.EvaluateFilterModes.Classes;

                                    // Same class merge as in the Segmentation branch: add entries
                                    // for missing keys, refresh matched ones, or clear all when
                                    // the class list is missing or empty.
                                    if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                                    {
                                        foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                        {
                                            var filterClass = TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                            if (filterClass == null)
                                            {
                                                TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Add(new DalmeDor.Model.Evaluate.EvaluateClassFilterModel()
                                                {
                                                    PrimaryKey = _class.PrimaryKey,
                                                    Num = _class.Num,
                                                    ClassSolidColor = _class.Color,
                                                    ClassName = _class.Name
                                                });
                                            }
                                            else
                                            {
                                                filterClass.Num = _class.Num;
                                                filterClass.ClassSolidColor = _class.Color;
                                                filterClass.ClassName = _class.Name;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Clear();
                                    }

                                    evaluateAfterTrainViewModel.EvaluateFilter = TrainWizardProjectUnit.AfterEvaluateFilter;
                                    if (AfterEvaluateTrain != null)
                                        AfterEvaluateTrain.DataContext = null;
                                    // The Classification view is used for Classification under
                                    // every input type that gives it a panel.
                                    AfterEvaluateTrain = new CyteVel.Views.TrainWizard.AfterTrainClassficationView()
                                    {
                                        DataContext = evaluateAfterTrainViewModel,
                                        ParentDataContext = this
                                    };
                                }
                                break;
                            // Under Single input, Detection is handled exactly like Segmentation:
                            // ClassesMinWH mode and the shared AfterTrainSegDetectView.
                            case ProjectType.Detection:
                                {
                                    var evaluateAfterTrainViewModel = new EvaluateAfterTrainViewModel();
                                    if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                                        TrainWizardProjectUnit.AfterEvaluateFilter = new DalmeDor.Model.Evaluate.AfterEvaluateFilterModel() { FilterMode = DalmeDor.EvaluateFilterModes.ClassesMinWH };
                                    else
                                        TrainWizardProjectUnit.AfterEvaluateFilter.FilterMode = DalmeDor.EvaluateFilterModes.ClassesMinWH;

                                    if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                                    {
                                        foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                        {
                                            var filterClass = TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                            if (filterClass == null)
                                            {
                                                TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Add(new DalmeDor.Model.Evaluate.EvaluateClassFilterModel()
                                                {
                                                    PrimaryKey = _class.PrimaryKey,
                                                    Num = _class.Num,
                                                    ClassSolidColor = _class.Color,
                                                    ClassName = _class.Name
                                                });
                                            }
                                            else
                                            {
                                                filterClass.Num = _class.Num;
                                                filterClass.ClassSolidColor = _class.Color;
                                                filterClass.ClassName = _class.Name;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Clear();
                                    }

                                    evaluateAfterTrainViewModel.EvaluateFilter = TrainWizardProjectUnit.AfterEvaluateFilter;
                                    if (AfterEvaluateTrain != null)
                                        AfterEvaluateTrain.DataContext = null;
                                    AfterEvaluateTrain = new CyteVel.Views.TrainWizard.AfterTrainSegDetectView()
                                    {
                                        DataContext = evaluateAfterTrainViewModel,
                                        ParentDataContext = this
                                    };
                                }
                                break;
                            // OneClassLearning sets the filter mode to WindowSize instead of a
                            // class-based mode, but still merges the class list into the class
                            // filters.
                            case ProjectType.OneClassLearning:
                                {
                                    var evaluateAfterTrainViewModel = new EvaluateAfterTrainViewModel();
                                    // AfterEvaluateSet is set to TrainWithValidation only when the
                                    // filter is created here. An existing filter keeps its
                                    // evaluate set and only has its mode changed.
                                    if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                                        TrainWizardProjectUnit.AfterEvaluateFilter = new DalmeDor.Model.Evaluate.AfterEvaluateFilterModel() { FilterMode = DalmeDor.EvaluateFilterModes.WindowSize, AfterEvaluateSet = DalmeDor.EvaluateSetTypes.TrainWithValidation };
                                    else
                                        TrainWizardProjectUnit.AfterEvaluateFilter.FilterMode = DalmeDor.EvaluateFilterModes.WindowSize;

                                    // The class merge still runs for this mode, so the
                                    // class-filter list matches the class list, with stale keys
                                    // kept as in the other branches.
                                    if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                                    {
                                        foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                        {
                                            var filterClass = TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                            if (filterClass == null)
                                            {
                                                TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Add(new DalmeDor.Model.Evaluate.EvaluateClassFilterModel()
                                                {
                                                    PrimaryKey = _class.PrimaryKey,
                                                    Num = _class.Num,
                                                    ClassSolidColor = _class.Color,
                                                    ClassName = _class.Name
                                                });
                                            }
                                            else
                                            {
                                                filterClass.Num = _class.Num;
                                                filterClass.ClassSolidColor = _class.Color;
                                                filterClass.ClassName = _class.Name;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Clear();
                                    }

                                    evaluateAfterTrainViewModel.EvaluateFilter = TrainWizardProjectUnit.AfterEvaluateFilter;
                                    if (AfterEvaluateTrain != null)
                                        AfterEvaluateTrain.DataContext = null;
                                    // OneClassLearning gets its own AfterTrainOclView, and only
                                    // under Single input.
                                    AfterEvaluateTrain = new CyteVel.Views.TrainWizard.AfterTrainOclView()
                                    {
                                        DataContext = evaluateAfterTrainViewModel,
                                        ParentDataContext = this
                                    };
                                }
                                break;
                        }
                    }
                    break;
                // Comparison input supports a panel only for Segmentation and Classification, and
                // their branches match the Single-input ones.
                case ImageInputType.Comparison:
                    {
                        switch (ProjectUnit)
                        {
                            // Same steps as Single-input Segmentation: ClassesMinWH mode, class
                            // merge, and a new AfterTrainSegDetectView.
                            case ProjectType.Segmentation:
                                {
                                    var evaluateAfterTrainViewModel = new EvaluateAfterTrainViewModel();
                                    if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                                        TrainWizardProjectUnit.AfterEvaluateFilter = new DalmeDor.Model.Evaluate.AfterEvaluateFilterModel() { FilterMode = DalmeDor.EvaluateFilterModes.ClassesMinWH };
                                    else
                                        TrainWizardProjectUnit.AfterEvaluateFilter.FilterMode = DalmeDor.EvaluateFilterModes.ClassesMinWH;

                                    if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                                    {
                                        foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                        {
                                            var filterClass = TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                            if (filterClass == null)
                                            {
                                                TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Add(new DalmeDor.Model.Evaluate.EvaluateClassFilterModel()
                                                {
                                                    PrimaryKey = _class.PrimaryKey,
                                                    Num = _class.Num,
                                                    ClassSolidColor = _class.Color,
                                                    ClassName = _class.Name
                                                });
                                            }
                                            else
                                            {
                                                filterClass.Num = _class.Num;
                                                filterClass.ClassSolidColor = _class.Color;
                                                filterClass.ClassName = _class.Name;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Clear();
                                    }

                                    evaluateAfterTrainViewModel.EvaluateFilter = TrainWizardProjectUnit.AfterEvaluateFilter;
                                    if (AfterEvaluateTrain != null)
                                        AfterEvaluateTrain.DataContext = null;
                                    AfterEvaluateTrain = new CyteVel.Views.TrainWizard.AfterTrainSegDetectView()
                                    {
                                        DataContext = evaluateAfterTrainViewModel,
                                        ParentDataContext = this
                                    };
                                }
                                break;
                            // Same steps as Single-input Classification: Classes mode, class
                            // merge, and a new AfterTrainClassficationView.
                            case ProjectType.Classification:
                                {
                                    var evaluateAfterTrainViewModel = new EvaluateAfterTrainViewModel();
                                    if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                                        TrainWizardProjectUnit.AfterEvaluateFilter = new DalmeDor.Model.Evaluate.AfterEvaluateFilterModel() { FilterMode = DalmeDor.EvaluateFilterModes.Classes };
                                    else
                                        TrainWizardProjectUnit.AfterEvaluateFilter.FilterMode = DalmeDor.EvaluateFilterModes.Classes;

                                    if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                                    {
                                        foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                        {
                                            var filterClass = TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                            if (filterClass == null)
                                            {
                                                TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Add(new DalmeDor.Model.Evaluate.EvaluateClassFilterModel()
                                                {
                                                    PrimaryKey = _class.PrimaryKey,
                                                    Num = _class.Num,
                                                    ClassSolidColor = _class.Color,
                                                    ClassName = _class.Name
                                                });
                                            }
                                            else
                                            {
                                                filterClass.Num = _class.Num;
                                                filterClass.ClassSolidColor = _class.Color;
                                                filterClass.ClassName = _class.Name;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Clear();
                                    }

                                    evaluateAfterTrainViewModel.EvaluateFilter = TrainWizardProjectUnit.AfterEvaluateFilter;
                                    if (AfterEvaluateTrain != null)
                                        AfterEvaluateTrain.DataContext = null;
                                    AfterEvaluateTrain = new CyteVel.Views.TrainWizard.AfterTrainClassficationView()
                                    {
                                        DataContext = evaluateAfterTrainViewModel,
                                        ParentDataContext = this
                                    };
                                }
                                break;
                            // No panel is built for Detection here. AfterEvaluateTrain becomes
                            // null without first detaching the old view's DataContext, and the
                            // project unit's filter is not touched.
                            case ProjectType.Detection:
                                AfterEvaluateTrain = null;
                                break;
                            // OneClassLearning likewise gets no panel under Comparison input, and
                            // its WindowSize filter setup is skipped.
                            case ProjectType.OneClassLearning:
                                AfterEvaluateTrain = null;
                                break;
                        }
                    }
                    break;
                // Multi input handles each project type the same way as Comparison input.
                case ImageInputType.Multi:
                    {
                        switch (ProjectUnit)
                        {
                            // Same steps as the Segmentation branches above, producing
                            // AfterTrainSegDetectView.
                            case ProjectType.Segmentation:
                                {
                                    var evaluateAfterTrainViewModel = new EvaluateAfterTrainViewModel();
                                    if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                                        TrainWizardProjectUnit.AfterEvaluateFilter = new DalmeDor.Model.Evaluate.AfterEvaluateFilterModel() { FilterMode = DalmeDor.EvaluateFilterModes.ClassesMinWH };
                                    else
                                        TrainWizardProjectUnit.AfterEvaluateFilter.FilterMode = DalmeDor.EvaluateFilterModes.ClassesMinWH;

                                    if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                                    {
                                        foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                        {
                                            var filterClass = TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                            if (filterClass == null)
                                            {
                                                TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Add(new DalmeDor.Model.Evaluate.EvaluateClassFilterModel()
                                                {
                                                    PrimaryKey = _class.PrimaryKey,
                                                    Num = _class.Num,
                                                    ClassSolidColor = _class.Color,
                                                    ClassName = _class.Name
                                                });
                                            }
                                            else
                                            {
                                                filterClass.Num = _class.Num;
                                                filterClass.ClassSolidColor = _class.Color;
                                                filterClass.ClassName = _class.Name;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Clear();
                                    }

                                    evaluateAfterTrainViewModel.EvaluateFilter = TrainWizardProjectUnit.AfterEvaluateFilter;
                                    if (AfterEvaluateTrain != null)
                                        AfterEvaluateTrain.DataContext = null;
                                    AfterEvaluateTrain = new CyteVel.Views.TrainWizard.AfterTrainSegDetectView()
                                    {
                                        DataContext = evaluateAfterTrainViewModel,
                                        ParentDataContext = this
                                    };
                                }
                                break;
                            // Same steps as the Classification branches above, producing
                            // AfterTrainClassficationView.
                            case ProjectType.Classification:
                                {
                                    var evaluateAfterTrainViewModel = new EvaluateAfterTrainViewModel();
                                    if (TrainWizardProjectUnit.AfterEvaluateFilter == null)
                                        TrainWizardProjectUnit.AfterEvaluateFilter = new DalmeDor.Model.Evaluate.AfterEvaluateFilterModel() { FilterMode = DalmeDor.EvaluateFilterModes.Classes };
                                    else
                                        TrainWizardProjectUnit.AfterEvaluateFilter.FilterMode = DalmeDor.EvaluateFilterModes.Classes;

                                    if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                                    {
                                        foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                        {
                                            var filterClass = TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                            if (filterClass == null)
                                            {
                                                TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Add(new DalmeDor.Model.Evaluate.EvaluateClassFilterModel()
                                                {
                                                    PrimaryKey = _class.PrimaryKey,
                                                    Num = _class.Num,
                                                    ClassSolidColor = _class.Color,
                                                    ClassName = _class.Name
                                                });
                                            }
                                            else
                                            {
                                                filterClass.Num = _class.Num;
                                                filterClass.ClassSolidColor = _class.Color;
                                                filterClass.ClassName = _class.Name;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters.Clear();
                                    }

                                    evaluateAfterTrainViewModel.EvaluateFilter = TrainWizardProjectUnit.AfterEvaluateFilter;
                                    if (AfterEvaluateTrain != null)
                                        AfterEvaluateTrain.DataContext = null;
                                    AfterEvaluateTrain = new CyteVel.Views.TrainWizard.AfterTrainClassficationView()
                                    {
                                        DataContext = evaluateAfterTrainViewModel,
                                        ParentDataContext = this
                                    };
                                }
                                break;
                            // Detection gets no panel under Multi input, so AfterEvaluateTrain is
                            // cleared.
                            case ProjectType.Detection:
                                AfterEvaluateTrain = null;
                                break;
                            case ProjectType.OneClassLearning:
                                AfterEvaluateTrain = null;
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Each flag turns one reset section on or off; the defaults reset every section except the
        /// model memo. The sections run in a fixed order. The after-training step rebuilds
        /// AfterEvaluateTrain, and the last step writes the one-class flag on both this view model
        /// and the project unit.
        /// </summary>
        public void TrainWizardConditionInitialize(bool InitModelMemo = false, bool InitAugmentation = true, bool InitTrainParameter = true, bool InitClassWeight = true, bool InitAftertraining = true, bool InitOCLParameter = true)
        {
            if (InitModelMemo)
            {
            }

            if (InitAugmentation)
            {
                // The null-conditional call skips this reset when no augmentation panel is
                // present.
                TrainAugmentation?.Init();
            }

            if (InitTrainParameter)
            {
                // Runs only when the parameter panel's DataContext implements
                // ITrainWizardParameter; any other DataContext, or none, skips this step.
                if (TrainParameter is FrameworkElement && TrainParameter.DataContext != null && TrainParameter.DataContext is ITrainWizardParameter)
                {
                    // Any exception thrown by Init is caught and ignored, so the sections after
                    // this one still run.
                    try
                    {
                        ((ITrainWizardParameter)TrainParameter.DataContext).Init();
                    }
                    catch
                    {

                    }
                }
            }

            if (InitClassWeight)
            {
                // Skipped when there is no class-weight panel or it has no class collection.
                if (TrainClassWeights != null && TrainClassWeights.Classes != null)
                {
                    foreach (var _class in TrainClassWeights.Classes)
                    {
                        // Every class weight is set back to 1, so weights of 0.5 and 3 both become
                        // 1.
                        _class.TrainWizardClassWeight = 1;
                    }
                }
            }

            if (InitAftertraining)
            {
                // Needs an existing panel whose DataContext is an EvaluateAfterTrainViewModel,
                // plus project info. If AfterEvaluateTrain is null, as after Comparison with
                // Detection, the whole step is skipped and no panel is rebuilt.
                if (AfterEvaluateTrain is FrameworkElement && AfterEvaluateTrain.DataContext != null && AfterEvaluateTrain.DataContext is EvaluateAfterTrainViewModel && TrainWizardProjectUnit != null && TrainWizardProjectUnit.ProjectInfo != null)
                {
                    // Init runs on the current view model first; the rebuild then replaces that
                    // view model with a new one. If Init throws, the rebuild is skipped as well
                    // and the exception is ignored.
                    try
                    {
                        ((EvaluateAfterTrainViewModel)AfterEvaluateTrain.DataContext).Init(TrainWizardProjectUnit);
                        // The rebuild uses the project's own type and input type, so the new panel
                        // and filter mode match the loaded project.
                        ChangeDynamicTrainAfterEvaluateUI(TrainWizardProjectUnit.ProjectInfo.ProjectType, TrainWizardProjectUnit.ProjectInfo.InputType);
                    }
                    catch
                    {

                    }
                }
            }

            if (InitOCLParameter)
            {
                // Only OneClassLearning projects have the all-patch-size-and-capacity flag reset.
                if (TrainWizardProjectUnit != null &&
                    TrainWizardProjectUnit.ProjectInfo != null &&
                    TrainWizardProjectUnit.ProjectInfo.ProjectType.Equals(ProjectType.OneClassLearning))
                {
                    // The chained assignment sets this view model's property to false, then
                    // assigns the same false to the project unit's property, so both end up equal.
                    TrainWizardProjectUnit.IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = false;
                }
            }
        }
    }
}
