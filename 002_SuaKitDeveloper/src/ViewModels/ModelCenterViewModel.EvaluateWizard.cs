/*
 * Sets up the evaluation step of a training wizard and builds one-class segmentation training
 * configurations. ChangeDynamicEvaluateFilterUI chooses a filter mode and a filter view from the
 * image input type and the project type. It then syncs the per-class entries of
 * TrainWizardProjectUnit.EvaluateFilter with the project's class list and installs the view in
 * EvaluateFilterView, with a new EvaluateFilterViewModel as its data context.
 * EvaluateWizardConditionInitialize reaches the filter again only through that view's data
 * context, so its filter reset has an effect only after a filter view has been installed.
 * _CreateTrainConfigForOneClassSegmentation turns a parameter model and an image list into a
 * disposable train config and a network size description, and returns null if any exception is
 * raised.
 */
namespace CyteVel.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    using Microsoft.WindowsAPICodePack.Dialogs;

    using Newtonsoft.Json;

    using OpenCvSharp;

    using TalmeVo;

    using CyteVel.ViewModels.Base;
    using CyteVel.ViewModels.TestWizard;
    using CyteVel.Views.TestWizard;

    using DalmeDor;
    using DalmeDor.Model.Evaluate;
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Model.Train;
    using DalmeDor.Utility;

    public partial class ModelCenterViewModel : BaseViewModel
    {
        /// <summary>
        /// Rebuilds the evaluation filter UI for one pair of input type and project type.
        /// Segmentation and Detection use ClassesMinWH mode with the seg/detect view.
        /// Classification uses Classes mode with the classification view. OneClassLearning under
        /// Single input uses ClassesMinWH mode with its own view. Under Comparison and Multi input,
        /// Detection and OneClassLearning only clear AfterEvaluateTrain. Any input type or project
        /// type with no case here changes nothing.
        /// </summary>
        public void ChangeDynamicEvaluateFilterUI(ProjectType ProjectUnit, ImageInputType Input)
        {
            // Every branch below reads or writes TrainWizardProjectUnit, so the method does
            // nothing until a project unit is loaded.
            if (TrainWizardProjectUnit == null)
                return;

            // Selects by input type first and project type second. The Comparison and Multi blocks
            // are identical to each other, and they differ from Single only for Detection and
            // OneClassLearning.
            switch (Input)
            {
                case ImageInputType.Single:
                {
                    switch (ProjectUnit)
                    {
                        case ProjectType.Segmentation:
                        {
                            // A fresh view model is created on each call, so a view installed
                            // earlier keeps its own, older view model and is simply replaced
                            // below.
                            var AddEvaluateFilterViewModel = new EvaluateFilterViewModel();
                            // A missing filter is created here, and the mode is written in both
                            // branches. Calling the method again with a different project type
                            // therefore switches the mode of an existing filter in place.
                            if (TrainWizardProjectUnit.EvaluateFilter == null)
                            {
                                TrainWizardProjectUnit.EvaluateFilter = new EvaluateFilterModel();
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            else
                            {
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            // Entries are synced only when the class list has at least one class.
                            // With no class info, a null list or an empty list, the else branch
                            // clears every existing class filter. At that point EvaluateFilter is
                            // never null, because it was ensured just above.
                            if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                            {
                                // Merges by PrimaryKey rather than rebuilding the list. For
                                // example, with classes A and B and existing filters B and C, B is
                                // refreshed, A is appended, and C stays because entries are never
                                // removed here.
                                foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                {
                                    // Finds the existing entry for this class. If several entries
                                    // share the key, only the first one is updated.
                                    var filterClass = TrainWizardProjectUnit.EvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                    if (filterClass == null)
                                    {
                                        // A new entry copies the class's number, color and name.
                                        // It turns on the minimum width/height check because this
                                        // case uses ClassesMinWH mode. Its thresholds are left at
                                        // whatever EvaluateClassFilterModel starts with.
                                        TrainWizardProjectUnit.EvaluateFilter.ClassFilters.Add(new EvaluateClassFilterModel()
                                        {
                                            PrimaryKey = _class.PrimaryKey,
                                            Num = _class.Num,
                                            ClassSolidColor = _class.Color,
                                            ClassName = _class.Name,
                                            UseMinWidthAndHeight = true
                                        });
                                    }
                                    else
                                    {
                                        // Refreshes only the identity fields and the min-size
                                        // flag. Thresholds the user already set on this entry,
                                        // such as MinWidth or Probability, are kept across calls.
                                        filterClass.Num = _class.Num;
                                        filterClass.ClassSolidColor = _class.Color;
                                        filterClass.ClassName = _class.Name;
                                        filterClass.UseMinWidthAndHeight = true;
                                    }
                                }
                            }
                            else
                                TrainWizardProjectUnit.EvaluateFilter?.ClassFilters?.Clear();
                            // The view model gets the project unit's filter after the sync, so the
                            // view shows the entries as they were just merged.
                            AddEvaluateFilterViewModel.EvaluateFilter = TrainWizardProjectUnit.EvaluateFilter;
                            // ParentDataContext links the view back to this view model, separately
                            // from its own filter view model. Assigning EvaluateFilterView
                            // replaces whatever filter view was shown before.
                            this.EvaluateFilterView = new EvaluateSegDetectFilterView()
                            {
                                DataContext = AddEvaluateFilterViewModel,
                                ParentDataContext = this
                            };
                        }
                        break;

                        case ProjectType.Classification:
                        {
                            // Classification follows the same sync as Segmentation, but uses
                            // Classes mode and leaves UseMinWidthAndHeight off on every entry.
                            var AddEvaluateFilterViewModel = new EvaluateFilterViewModel();
                            if (TrainWizardProjectUnit.EvaluateFilter == null)
                            {
                                TrainWizardProjectUnit.EvaluateFilter = new EvaluateFilterModel();
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            }
                            else
                            {
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            }
                            if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                            {
                                foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                {
                                    var filterClass = TrainWizardProjectUnit.EvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                    // New classification entries start with the min-size check
                                    // disabled, which matches Classes mode.
                                    if (filterClass == null)
                                    {
                                        TrainWizardProjectUnit.EvaluateFilter.ClassFilters.Add(new EvaluateClassFilterModel()
                                        {
                                            PrimaryKey = _class.PrimaryKey,
                                            Num = _class.Num,
                                            ClassSolidColor = _class.Color,
                                            ClassName = _class.Name,
                                            UseMinWidthAndHeight = false
                                        });
                                    }
                                    else
                                    {
                                        // Existing entries also get UseMinWidthAndHeight set to
                                        // false. A filter that was previously synced for
                                        // Segmentation loses its min-size flag here, while its
                                        // other values are kept.
                                        filterClass.Num = _class.Num;
                                        filterClass.ClassSolidColor = _class.Color;
                                        filterClass.ClassName = _class.Name;
                                        filterClass.UseMinWidthAndHeight = false;
                                    }
                                }
                            }
                            else
                                TrainWizardProjectUnit.EvaluateFilter?.ClassFilters?.Clear();
                            AddEvaluateFilterViewModel.EvaluateFilter = TrainWizardProjectUnit.EvaluateFilter;
                            // Classification shows a different view type than Segmentation and
                            // Detection. The data context and the parent link are set the same
                            // way.
                            this.EvaluateFilterView = new EvaluateClassficationFilterView()
                            {
                                DataContext = AddEvaluateFilterViewModel,
                                ParentDataContext = this
                            };
                        }
                        break;

                        case ProjectType.Detection:
                        {
                            // Detection under Single input is handled exactly like Segmentation:
                            // ClassesMinWH mode, min-size flag on, and the seg/detect view.
                            var AddEvaluateFilterViewModel = new EvaluateFilterViewModel();
                            if (TrainWizardProjectUnit.EvaluateFilter == null)
                            {
                                TrainWizardProjectUnit.EvaluateFilter = new EvaluateFilterModel();
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            else
                            {
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                            {
                                foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                {
                                    var filterClass = TrainWizardProjectUnit.EvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                    if (filterClass == null)
                                    {
                                        TrainWizardProjectUnit.EvaluateFilter.ClassFilters.Add(new EvaluateClassFilterModel()
                                        {
                                            PrimaryKey = _class.PrimaryKey,
                                            Num = _class.Num,
                                            ClassSolidColor = _class.Color,
                                            ClassName = _class.Name,
                                            UseMinWidthAndHeight = true
                                        });
                                    }
                                    else
                                    {
                                        filterClass.Num = _class.Num;
                                        filterClass.ClassSolidColor = _class.Color;
                                        filterClass.ClassName = _class.Name;
                                        filterClass.UseMinWidthAndHeight = true;
                                    }
                                }
                            }
                            else
                                TrainWizardProjectUnit.EvaluateFilter?.ClassFilters?.Clear();
                            AddEvaluateFilterViewModel.EvaluateFilter = TrainWizardProjectUnit.EvaluateFilter;
                            this.EvaluateFilterView = new EvaluateSegDetectFilterView()
                            {
                                DataContext = AddEvaluateFilterViewModel,
                                ParentDataContext = this
                            };
                        }
                        break;

                        case ProjectType.OneClassLearning:
                        {
                            var AddEvaluateFilterViewModel = new EvaluateFilterViewModel();
                            // For OneClassLearning the mode is ClassesMinWH, yet every entry below
                            // gets UseMinWidthAndHeight set to false. Mode and per-entry flag are
                            // therefore independent settings.
                            if (TrainWizardProjectUnit.EvaluateFilter == null)
                            {
                                TrainWizardProjectUnit.EvaluateFilter = new EvaluateFilterModel();
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            else
                            {
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                            {
                                foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                {
                                    var filterClass = TrainWizardProjectUnit.EvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                    if (filterClass == null)
                                    {
                                        // New one-class entries are added without the min-size
                                        // check, unlike Segmentation and Detection under the same
                                        // mode.
                                        TrainWizardProjectUnit.EvaluateFilter.ClassFilters.Add(new EvaluateClassFilterModel()
                                        {
                                            PrimaryKey = _class.PrimaryKey,
                                            Num = _class.Num,
                                            ClassSolidColor = _class.Color,
                                            ClassName = _class.Name,
                                            UseMinWidthAndHeight = false
                                        });
                                    }
                                    else
                                    {
                                        filterClass.Num = _class.Num;
                                        filterClass.ClassSolidColor = _class.Color;
                                        filterClass.ClassName = _class.Name;
                                        filterClass.UseMinWidthAndHeight = false;
                                    }
                                }
                            }
                            else
                                TrainWizardProjectUnit.EvaluateFilter?.ClassFilters?.Clear();
                            AddEvaluateFilterViewModel.EvaluateFilter = TrainWizardProjectUnit.EvaluateFilter;
                            // OneClassLearning under Single input is the only case that installs
                            // the OCL filter view.
                            this.EvaluateFilterView = new EvaluateOclFilterView()
                            {
                                DataContext = AddEvaluateFilterViewModel,
                                ParentDataContext = this
                            };
                        }
                        break;
                    }
                }
                break;

                // Comparison input. Segmentation and Classification repeat the Single-input logic,
                // while Detection and OneClassLearning build no filter at all.
                case ImageInputType.Comparison:
                {
                    switch (ProjectUnit)
                    {
                        case ProjectType.Segmentation:
                        {
                            // Same sync and view as Segmentation under Single input.
                            var AddEvaluateFilterViewModel = new EvaluateFilterViewModel();
                            if (TrainWizardProjectUnit.EvaluateFilter == null)
                            {
                                TrainWizardProjectUnit.EvaluateFilter = new EvaluateFilterModel();
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            else
                            {
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                            {
                                foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                {
                                    var filterClass = TrainWizardProjectUnit.EvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                    if (filterClass == null)
                                    {
                                        TrainWizardProjectUnit.EvaluateFilter.ClassFilters.Add(new EvaluateClassFilterModel()
                                        {
                                            PrimaryKey = _class.PrimaryKey,
                                            Num = _class.Num,
                                            ClassSolidColor = _class.Color,
                                            ClassName = _class.Name,
                                            UseMinWidthAndHeight = true
                                        });
                                    }
                                    else
                                    {
                                        filterClass.Num = _class.Num;
                                        filterClass.ClassSolidColor = _class.Color;
                                        filterClass.ClassName = _class.Name;
                                        filterClass.UseMinWidthAndHeight = true;
                                    }
                                }
                            }
                            else
                                TrainWizardProjectUnit.EvaluateFilter?.ClassFilters?.Clear();
                            AddEvaluateFilterViewModel.EvaluateFilter = TrainWizardProjectUnit.EvaluateFilter;
                            this.EvaluateFilterView = new EvaluateSegDetectFilterView()
                            {
                                DataContext = AddEvaluateFilterViewModel,
                                ParentDataContext = this
                            };
                        }
                        break;

                        case ProjectType.Classification:
                        {
                            // Same sync and view as Classification under Single input.
                            var AddEvaluateFilterViewModel = new EvaluateFilterViewModel();
                            if (TrainWizardProjectUnit.EvaluateFilter == null)
                            {
                                TrainWizardProjectUnit.EvaluateFilter = new EvaluateFilterModel();
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            }
                            else
                            {
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            }
                            if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                            {
                                foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                {
                                    var filterClass = TrainWizardProjectUnit.EvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                    if (filterClass == null)
                                    {
                                        TrainWizardProjectUnit.EvaluateFilter.ClassFilters.Add(new EvaluateClassFilterModel()
                                        {
                                            PrimaryKey = _class.PrimaryKey,
                                            Num = _class.Num,
                                            ClassSolidColor = _class.Color,
                                            ClassName = _class.Name,
                                            UseMinWidthAndHeight = false
                                        });
                                    }
                                    else
                                    {
                                        filterClass.Num = _class.Num;
                                        filterClass.ClassSolidColor = _class.Color;
                                        filterClass.ClassName = _class.Name;
                                        filterClass.UseMinWidthAndHeight = false;
                                    }
                                }
                            }
                            else
                                TrainWizardProjectUnit.EvaluateFilter?.ClassFilters?.Clear();
                            AddEvaluateFilterViewModel.EvaluateFilter = TrainWizardProjectUnit.EvaluateFilter;
                            this.EvaluateFilterView = new EvaluateClassficationFilterView()
                            {
                                DataContext = AddEvaluateFilterViewModel,
                                ParentDataContext = this
                            };
                        }
                        break;

                        case ProjectType.Detection:
                        {
                            // No filter is built for Detection with Comparison input. Only
                            // AfterEvaluateTrain is cleared, and EvaluateFilterView and
                            // EvaluateFilter keep whatever values they had before.
                            this.AfterEvaluateTrain = null;
                        }
                        break;

                        case ProjectType.OneClassLearning:
                        {
                            // Same as Detection here: AfterEvaluateTrain is cleared and the filter
                            // view is left as it was.
                            this.AfterEvaluateTrain = null;
                        }
                        break;
                    }
                }
                break;

                // Multi input repeats the Comparison branch case for case.
                case ImageInputType.Multi:
                {
                    switch (ProjectUnit)
                    {
                        case ProjectType.Segmentation:
                        {
                            // Same sync and view as Segmentation under Single input.
                            var AddEvaluateFilterViewModel = new EvaluateFilterViewModel();
                            if (TrainWizardProjectUnit.EvaluateFilter == null)
                            {
                                TrainWizardProjectUnit.EvaluateFilter = new EvaluateFilterModel();
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            else
                            {
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            }
                            if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                            {
                                foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                {
                                    var filterClass = TrainWizardProjectUnit.EvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                    if (filterClass == null)
                                    {
                                        TrainWizardProjectUnit.EvaluateFilter.ClassFilters.Add(new EvaluateClassFilterModel()
                                        {
                                            PrimaryKey = _class.PrimaryKey,
                                            Num = _class.Num,
                                            ClassSolidColor = _class.Color,
                                            ClassName = _class.Name,
                                            UseMinWidthAndHeight = true
                                        });
                                    }
                                    else
                                    {
                                        filterClass.Num = _class.Num;
                                        filterClass.ClassSolidColor = _class.Color;
                                        filterClass.ClassName = _class.Name;
                                        filterClass.UseMinWidthAndHeight = true;
                                    }
                                }
                            }
                            else
                                TrainWizardProjectUnit.EvaluateFilter?.ClassFilters?.Clear();
                            AddEvaluateFilterViewModel.EvaluateFilter = TrainWizardProjectUnit.EvaluateFilter;
                            this.EvaluateFilterView = new EvaluateSegDetectFilterView()
                            {
                                DataContext = AddEvaluateFilterViewModel,
                                ParentDataContext = this
                            };
                        }
                        break;

                        case ProjectType.Classification:
                        {
                            // Same sync and view as Classification under Single input.
                            var AddEvaluateFilterViewModel = new EvaluateFilterViewModel();
                            if (TrainWizardProjectUnit.EvaluateFilter == null)
                            {
                                TrainWizardProjectUnit.EvaluateFilter = new EvaluateFilterModel();
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            }
                            else
                            {
                                TrainWizardProjectUnit.EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            }
                            if (TrainWizardProjectUnit.ClassInfo != null && TrainWizardProjectUnit.ClassInfo.ClassList != null && TrainWizardProjectUnit.ClassInfo.ClassList.Count > 0)
                            {
                                foreach (var _class in TrainWizardProjectUnit.ClassInfo.ClassList)
                                {
                                    var filterClass = TrainWizardProjectUnit.EvaluateFilter.ClassFilters.FirstOrDefault(c => c.PrimaryKey == _class.PrimaryKey);
                                    if (filterClass == null)
                                    {
                                        TrainWizardProjectUnit.EvaluateFilter.ClassFilters.Add(new EvaluateClassFilterModel()
                                        {
                                            PrimaryKey = _class.PrimaryKey,
                                            Num = _class.Num,
                                            ClassSolidColor = _class.Color,
                                            ClassName = _class.Name,
                                            UseMinWidthAndHeight = false
                                        });
                                    }
                                    else
                                    {
                                        filterClass.Num = _class.Num;
                                        filterClass.ClassSolidColor = _class.Color;
                                        filterClass.ClassName = _class.Name;
                                        filterClass.UseMinWidthAndHeight = false;
                                    }
                                }
                            }
                            else
                                TrainWizardProjectUnit.EvaluateFilter?.ClassFilters?.Clear();
                            AddEvaluateFilterViewModel.EvaluateFilter = TrainWizardProjectUnit.EvaluateFilter;
                            this.EvaluateFilterView = new EvaluateClassficationFilterView()
                            {
                                DataContext = AddEvaluateFilterViewModel,
                                ParentDataContext = this
                            };
                        }
                        break;

                        case ProjectType.Detection:
                        {
                            // As with Comparison input, Detection only clears AfterEvaluateTrain
                            // and leaves the filter state untouched.
                            this.AfterEvaluateTrain = null;
                        }
                        break;

                        case ProjectType.OneClassLearning:
                        {
                            // OneClassLearning with Multi input likewise only clears
                            // AfterEvaluateTrain.
                            this.AfterEvaluateTrain = null;
                        }
                        break;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Puts the evaluate wizard back to its starting choices. Each flag turns on one part
        /// independently, and all three parts run by default: evaluation set, model selection and
        /// filter thresholds. It does not add or remove class filters or change the filter mode.
        /// Those are set by ChangeDynamicEvaluateFilterUI.
        /// </summary>
        public void EvaluateWizardConditionInitialize(bool InitEvaluateTarget = true, bool InitSelectModel = true, bool InitEvaluateFilter = true)
        {
            if (InitEvaluateTarget)
            {
                // The null-conditional chain yields null when the project unit or its info is
                // missing, and null matches no case. EvaluateSet is also left unchanged for any
                // project type not listed.
                switch (TrainWizardProjectUnit?.ProjectInfo?.ProjectType)
                {
                    case ProjectType.Segmentation:
                        // All four listed project types reset to the same Test set.
                        this.EvaluateSet = EvaluateSetTypes.Test;
                        break;

                    case ProjectType.Classification:
                        this.EvaluateSet = EvaluateSetTypes.Test;
                        break;

                    case ProjectType.Detection:
                        this.EvaluateSet = EvaluateSetTypes.Test;
                        break;

                    case ProjectType.OneClassLearning:
                        this.EvaluateSet = EvaluateSetTypes.Test;
                        break;
                }
            }
            // Clears the selection flag on every evaluated model so that no model stays chosen
            // from a previous run.
            if (InitSelectModel)
            {
                // A null list is skipped, and null items inside the list are skipped one by one.
                if (!((this.EvaluatedList == null)))
                {
                    foreach (var _model in this.EvaluatedList)
                    {
                        if (!(((_model == null))))
                        {
                            if (_model.IsSelected)
                            {
                                _model.IsSelected = false;
                            }
                        }
                    }
                }
            }
            // Resets thresholds on the filter currently shown, which is reached through the
            // installed view's data context rather than through TrainWizardProjectUnit.
            if (InitEvaluateFilter)
            {
                if (this.EvaluateFilterView != null)
                {
                    // The data context is cast with as, so it must have been set to an
                    // EvaluateFilterViewModel, as ChangeDynamicEvaluateFilterUI does.
                    var evaluateFilterViewModel = (this.EvaluateFilterView.DataContext as EvaluateFilterViewModel);
                    if (!(((evaluateFilterViewModel.EvaluateFilter == null))))
                    {
                        // Null entries are skipped, and every other entry is reset, whatever its
                        // class.
                        foreach (var _filter in evaluateFilterViewModel.EvaluateFilter.ClassFilters)
                        {
                            if (_filter == null)
                                continue;
                            // The operator is reset to AND only on entries that use the min
                            // width/height check. On other entries the operator keeps its current
                            // value.
                            if (_filter.UseMinWidthAndHeight)
                            {
                                _filter.FilterOperator = EvaluateFilterOperatorTypes.AND;
                            }
                            // Restores the starting values on every entry: minimum height and
                            // width of zero, a probability of zero and an uncertainty of one.
                            _filter.MinHeight = 0;
                            _filter.MinWidth = 0;
                            _filter.Probability = 0;
                            _filter.Uncertainty = 1;
                        }
                    }
                }
            }
        }

        // One Class Segmentation Train Configuration 생성.
        private OneClassSegmentationTrainConfig _CreateTrainConfigForOneClassSegmentation(ProjectInfoModel PrjInfo, List<ImageModel> ImageList, BaseTrainParamModel Parameter, DepthType ImageDepth, out NetworkSizeModes NetSizeMode, out string NetSizeString)
        {
            // TrainConfig starts as null so that both catch blocks can tell whether a config was
            // already built before disposing it.
            OneClassSegmentationTrainConfig TrainConfig = null;
            // The out parameters get neutral values up front, so callers see None and an empty
            // string whenever null is returned.
            NetSizeMode = NetworkSizeModes.None;
            NetSizeString = string.Empty;
            // The local defaults declared below only seed the variables. Every one of them except
            // the channel count and the image type is replaced from the parameter model further
            // down. The channel count comes from the first image, so an empty ImageList throws at
            // that point and ends in the general catch.
            try
            {
                // 학습 모델 선택 : 학습할 모델을 선택.
                int SelectType = 1;
                // 학습 조기 종료 옵션(Patience) : 설정하지 않거나 0으로 설정하면 해당 옵션을 사용하지 않는것으로 간주합니다.
                long Patience = long.MaxValue;
                // 최소 Epoch : 학습 종료 최소 Epoch을 설정합니다.
                float MinEpochs = 0;
                // 검증 셋 비율 : 전체 데이터 셋 중 검증용 데이터의 비율
                int ValidSetRatio = 20;
                // 학습 Epoch : 최대 학습 횟수.
                int MaxEpochs = 100;
                // 모델의 Capacity
                int ModelCapacity = 1;
                // 이미지를 Crop할 때의 Stride
                int Stride = 0;
                // Crop Image 사이즈
                int PatchSize = 64;
                // 이미지 채널 수
                int ImageChennel = ImageList[0].ImageChannel;
                // 이미지 타입 : 현재 OCL은 GrayScale 만 지원합니다.
                InputDataType ImageType = InputDataType.SINGLE;
                // 하나의 이미지에서 클래스 이미지 개수
                int ImageCountByGroup = 1;

                #region Parameter 변수 재정의
                // Parameter must really be a SegmentationOclParamModel. Any other type raises
                // InvalidCastException, which the general catch turns into a null result.
                SegmentationOclParamModel OclParam = (SegmentationOclParamModel)Parameter;
                // The Value reads assume these nullable settings are filled in. A missing one
                // throws and is handled the same way as a failed cast.
                SelectType = OclParam.ModelSelection.Value;
                // A missing Patience or a Patience of zero becomes long.MaxValue, which
                // effectively switches early stopping off. For example, null or 0 gives
                // long.MaxValue, while 15 stays 15.
                Patience = (OclParam.Patience == null || OclParam.Patience.Equals(0L)) ? long.MaxValue : OclParam.Patience.Value;
                // The engine config takes the minimum epoch count as a float, so it is converted
                // here.
                MinEpochs = (float)OclParam.MinEpochs.Value;
                ValidSetRatio = OclParam.ValidSetRatio.Value;
                Stride = OclParam.Stride.Value;
                // The patch size comes from the parameter model's own calculation, not from a
                // stored field. It drives both the config and the size text below.
                PatchSize = OclParam.GetPatchSize();
                MaxEpochs = OclParam.Epochs.Value;
                ModelCapacity = (int)OclParam.ModelCapacity;
                // How many class images each group holds is taken from the project info, not from
                // the training parameters.
                ImageCountByGroup = PrjInfo.ImageCountByGroup;
                #endregion
                // For this project type the network size is described by its patch size. For
                // example, a PatchSize of 64 produces the text 64X64.
                NetSizeMode = NetworkSizeModes.PatchSize;
                NetSizeString = string.Format("{0}X{0}", PatchSize);
                // The constructor arguments are positional and in a fixed order. The validation
                // ratio, epochs, capacity, stride, patch size and channels come first, and the
                // minimum epochs and patience come last. Augmentation uses a default-constructed
                // AugmentationConfig, and the image type is always SINGLE.
                TrainConfig = new OneClassSegmentationTrainConfig(ValidSetRatio,
                                                                 MaxEpochs,
                                                                 ModelCapacity,
                                                                 Stride,
                                                                 PatchSize,
                                                                 ImageChennel,
                                                                 new AugmentationConfig(),
                                                                 ImageType,
                                                                 ImageCountByGroup,
                                                                 ImageDepth,
                                                                 SelectType,
                                                                 MinEpochs,
                                                                 Patience);
            }
            catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
            {
                // A RuntimeWrappedException carries a thrown object that does not derive from
                // Exception, for example one raised by native or mixed-mode code. It is logged and
                // handled exactly like any other exception.
                Logger.Error(GetConsoleOrLogFormatMessage("CreateTrainConfigForOneClassSegmentation", ex.Message));
                // A partly built config is disposed before it is dropped, so its resources are not
                // left behind.
                if (TrainConfig != null)
                {
                    TrainConfig.Dispose();
                    TrainConfig = null;
                }
                // The out values are reset so that a failed call never reports a patch-based size
                // alongside a null config.
                NetSizeMode = NetworkSizeModes.None;
                NetSizeString = string.Empty;

                return null;
            }
            catch (Exception ex)
            {
                // Every other failure is caught here, including a cast error, a missing parameter
                // value or an empty image list. Each is logged under the same tag and ends in a
                // null result.
                Logger.Error(GetConsoleOrLogFormatMessage("CreateTrainConfigForOneClassSegmentation", ex.Message));
                if (TrainConfig != null)
                {
                    TrainConfig.Dispose();
                    TrainConfig = null;
                }
                NetSizeMode = NetworkSizeModes.None;
                NetSizeString = string.Empty;

                return null;
            }
            // On success the caller receives a disposable config together with the size mode and
            // text, and becomes responsible for disposing the config.
            return TrainConfig;
        }

    }
}
