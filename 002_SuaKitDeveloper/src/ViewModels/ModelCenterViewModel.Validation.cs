/*
 * Decides whether the selected project may be added to the training wait queue, and whether the
 * numeric inputs of the train and evaluate settings hold values. CheckAddTrainWaiting is the entry
 * point. It checks the project, dataset and class list, then single-input classification model
 * capacity, then calls CheckTrainNumericUpDownValidation, then the after-evaluate image count, the
 * per-type train/validation split minimums and finally the detection anchors. Every check reads
 * shared state of the partial class (TrainParameter and its DataContext, TrainClassWeights,
 * TrainWizardProjectUnit, EvaluateFilterView) instead of taking it as arguments. Each method
 * returns false at the first failure and usually leaves a localized text in FailMessage for the
 * caller to show.
 */
namespace CyteVel.ViewModels
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Reflection;

    using Microsoft.Win32;
    using Microsoft.WindowsAPICodePack.Dialogs;

    using TalmeVo.Localization;
    using CyteVel.Dialogs;
    using CyteVel.ViewModels.Base;
    using CyteVel.ViewModels.TrainWizard;
    using CyteVel.ViewModels.TrainWizard.Parameter;
    using CyteVel.ViewModels.TestWizard;

    using DalmeDor;
    using DalmeDor.Model.Core;

    using CyteVel.Views.TrainWizard.Parameter;

    using DalmeDor.Model.Evaluate;
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Utility;


    using ViewModels.Base;

    using System.Windows.Controls.Primitives;
    
    /// <summary>
    /// ModelCenter.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ModelCenterViewModel : BaseViewModel
    {

        /// <summary>
        /// Train Setting 항목에 Numeric Updon 컨트롤에 대한 Validataion Check
        /// </summary>
        /// <param name="Prj"></param>
        /// <param name="FailMessage"></param>
        /// <returns></returns>
        private bool CheckTrainNumericUpDownValidation(
            ProjectUnitViewModel Prj,
            out string FailMessage)
        {
            // The result stays true unless a check below returns early or throws.
            bool Passed = true;

            // Stays empty when a view or view-model cast does not match and the method returns
            // false; only the EmptyException path fills in a message.
            FailMessage = string.Empty;

            // A missing value is signalled by throwing an Exception whose message is
            // "EmptyException", and the catch below turns that into the localized text. Any other
            // exception raised in this block also ends in false, but with FailMessage still empty.
            try
            {
                // Every non-null class entry must carry a TrainWizardClassWeight; null entries in
                // Classes are skipped rather than rejected.
                foreach (var _class in TrainClassWeights.Classes)
                {
                    if (_class != null && _class.TrainWizardClassWeight == null)
                    {
                        throw new Exception("EmptyException");
                    }
                }


                // The after-evaluate class filters are only inspected when the list exists, so a
                // null list passes. If any of the four fields of any filter is null, the whole
                // check fails.
                if (TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters != null)
                {
                    foreach (var classfilter in TrainWizardProjectUnit.AfterEvaluateFilter.ClassFilters)
                    {
                        if((classfilter.MinWidth == null) || classfilter.MinHeight == null ||
                           classfilter.Probability == null || classfilter.Uncertainty == null)
                        {
                            throw new Exception("EmptyException");
                        }
                    }

                }

                // Which parameter view to inspect depends on the project type and, for
                // classification and segmentation, on single or multi input. TrainParameter must
                // hold the matching view type; otherwise the cast gives null and the method
                // returns false with no message.
                if (Prj.ProjectInfo.ProjectType == ProjectType.Classification)
                {
                    if (Prj.ProjectInfo.InputType == ImageInputType.Single)
                    {
                        var param = TrainParameter as Views.TrainWizard.Parameter.ClassificationParamView;
                        if (param == null) return false;
                        // The DataModel fields are compared to null, so a null value is what marks
                        // a missing entry in these checks.
                        var _vm = param.DataContext as ClassficationParamViewModel;

                        if (_vm == null) return false;

                        // Classification checks only Epochs, ModelSelection, MinEpochs and
                        // Patience.
                        if (_vm.DataModel.Epochs == null ||
                            _vm.DataModel.ModelSelection == null ||
                            _vm.DataModel.MinEpochs == null ||
                            _vm.DataModel.Patience == null)
                        {
                            throw new Exception("EmptyException");
                        }
                    }
                    else if (Prj.ProjectInfo.InputType == ImageInputType.Multi)
                    {
                        // Same four fields as the single-input case, read from the multi-input
                        // view model.
                        var param = TrainParameter as Views.TrainWizard.Parameter.ClassificationMultiParamView;
                        if (param == null) return false;
                        var _vm = param.DataContext as ClassficationMultiParamViewModel;

                        if (_vm == null) return false;

                        if (_vm.DataModel.Epochs == null ||
                            _vm.DataModel.ModelSelection == null ||
                            _vm.DataModel.MinEpochs == null ||
                            _vm.DataModel.Patience == null)
                        {
                            throw new Exception("EmptyException");
                        }
                    }
                }
                else if (Prj.ProjectInfo.ProjectType == ProjectType.Segmentation)
                {
                    if (Prj.ProjectInfo.InputType == ImageInputType.Single)
                    {
                        var param = TrainParameter as Views.TrainWizard.Parameter.SegmentationParamView; ;
                        if (param == null) return false;
                        var _vm = param.DataContext as SegmentationParamViewModel;
                        if (_vm == null) return false;

                        // Segmentation requires Stride and ValidSetRatio in addition to the four
                        // fields shared with classification.
                        if (_vm.DataModel.Epochs == null ||
                            _vm.DataModel.ModelSelection == null ||
                            _vm.DataModel.MinEpochs == null ||
                            _vm.DataModel.Patience == null ||
                            _vm.DataModel.Stride == null ||
                            _vm.DataModel.ValidSetRatio == null)
                        {
                            throw new Exception("EmptyException");
                        }
                    }
                    else if (Prj.ProjectInfo.InputType == ImageInputType.Multi)
                    {
                        var param = TrainParameter as Views.TrainWizard.Parameter.SegmentationMultiParamView;
                        if (param == null) return false;
                        var _vm = param.DataContext as SegmentationMultiParamViewModel;
                        if (_vm == null) return false;

                        if (_vm.DataModel.Epochs == null ||
                            _vm.DataModel.ModelSelection == null ||
                            _vm.DataModel.MinEpochs == null ||
                            _vm.DataModel.Patience == null ||
                            _vm.DataModel.Stride == null ||
                            _vm.DataModel.ValidSetRatio == null)
                        {
                            throw new Exception("EmptyException");
                        }
                    }
                }
                else if (Prj.ProjectInfo.ProjectType == ProjectType.Detection)
                {
                    // Detection has no single/multi split here, and it checks ValidSetRatio but
                    // not Stride.
                    var param = TrainParameter as Views.TrainWizard.Parameter.DetectionParamView; ;
                    if (param == null) return false;
                    var _vm = param.DataContext as DetectionParamViewModel;
                    if (_vm == null) return false;

                    if (_vm.DataModel.Epochs == null ||
                        _vm.DataModel.ModelSelection == null ||
                        _vm.DataModel.MinEpochs == null ||
                        _vm.DataModel.Patience == null ||
                        _vm.DataModel.ValidSetRatio == null)
                    {
                        throw new Exception("EmptyException");
                    }
                }
                else if (Prj.ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                {
                    // One-class learning is read from the segmentation OCL parameter view and
                    // checks the same six fields as segmentation.
                    var param = TrainParameter as SegmentationOclParamView; ;
                    if (param == null) return false;
                    var _vm = param.DataContext as SegmentationOclParamViewModel;
                    if (_vm == null) return false;

                    if (_vm.DataModel.Epochs == null ||
                        _vm.DataModel.ModelSelection == null ||
                        _vm.DataModel.MinEpochs == null ||
                        _vm.DataModel.Patience == null ||
                        _vm.DataModel.Stride == null ||
                        _vm.DataModel.ValidSetRatio == null)
                    {
                        throw new Exception("EmptyException");
                    }
                }

            }
            catch (Exception e)
            {
                // Only the marker exception maps to the localized message; any other exception
                // falls through to return false with FailMessage left empty.
                if (e.Message == "EmptyException")
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{2239}"));
                }

                return false;
            }

            // Project types outside the four branches above also reach this line and pass, because
            // no parameter view is inspected for them.
            return Passed;
        }

        // EvaluateFilter
        // check available for NumaricUpDncontrole Valide
        /// <summary>
        /// Evaluate Setting 항목에 Numeric Updon 컨트롤에 대한 Validataion Check
        /// </summary>
        /// <param name="Prj"></param>
        /// <param name="FailMessage"></param>
        /// <returns></returns>
        private bool CheckEvalNumericUpDownValidation(
            ProjectUnitViewModel Prj,
            out string FailMessage)
        {
            // The filters come from EvaluateFilterView's DataContext. If that is not an
            // EvaluateFilterViewModel, the method returns false with an empty FailMessage.
            FailMessage = string.Empty;

            var view_model = EvaluateFilterView.DataContext as EvaluateFilterViewModel;

            if (view_model == null) return false;

            // The first filter with any null field stops the loop with the localized message; an
            // empty filter list returns true.
            foreach (var classfilter in view_model.EvaluateFilter.ClassFilters)
            {
                if (classfilter.MinWidth == null ||
                    classfilter.MinHeight == null ||
                    classfilter.Probability == null ||
                    classfilter.Uncertainty == null)
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{2239}"));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 작업 대기열에 추가 할 수 있는지를 반환한다.
        /// </summary>
        /// <param name="Prj"> 프로젝트 정보 </param>
        /// <param name="FailMessage"> 
        /// 작업 대기열에 추가 할 수 없는 경우 Fail Message 를 생성한다. 
        /// </param>
        /// <returns></returns>
        private bool CheckAddTrainWaiting(
            ProjectUnitViewModel Prj,
            out string FailMessage)
        {
            // Checks run in a fixed order and the first failure returns, so FailMessage reflects
            // the earliest problem found.
            FailMessage = string.Empty;

            // These null checks, together with the ImageList and ClassInfo checks below, guard the
            // later steps. Those steps read Prj.ProjectInfo, Prj.ImageList and
            // Prj.ClassInfo.ClassList without checking them again.
            if (Prj == null || Prj.ProjectInfo == null)
            {
                FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1003}"));
                return false;
            }

            // Dataset이 있는지...
            if (Prj.ImageList == null || Prj.ImageList.Count.Equals(0))
            {
                FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1004}"));
                return false;
            }

            // Dataset이 있는지...
            if (Prj.ClassInfo == null || Prj.ClassInfo.ClassList == null || Prj.ClassInfo.ClassList.Count.Equals(0))
            {
                FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1007}"));
                return false;
            }

            // Only single-input classification has its model capacity checked; multi-input
            // classification and the other project types go straight on to the numeric check.
            if (Prj.ProjectInfo.ProjectType == ProjectType.Classification &&
                Prj.ProjectInfo.InputType == ImageInputType.Single)
            {
                var param = TrainParameter as Views.TrainWizard.Parameter.ClassificationParamView;
                if (param == null)
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1008}"));
                    return false;
                }
                // convert to view model... for intract
                var _vm = param.DataContext as ClassficationParamViewModel;
                if (_vm == null)
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1008}"));
                    return false;
                }

                // Large is the fallback when continuing from a base model whose stored parameters
                // are null or lack a ModelCapacity property.
                ModelCapacityTypes Capacity = ModelCapacityTypes.Large;

                // A new model uses the capacity chosen in the view. Continued training requires
                // ContinueModelGUID to name a model in Prj.ModelList, and that model's own
                // capacity is used instead.
                if (_vm.DataModel.LearningMethod == LearningMethods.New)
                    Capacity = _vm.DataModel.ModelCapacity;
                else if (!string.IsNullOrEmpty(_vm.DataModel.ContinueModelGUID) && Prj.ModelList != null &&
                         Prj.ModelList.Count(m => m.Guid == _vm.DataModel.ContinueModelGUID) > 0)
                {
                    // base model
                    TrainDataModel baseModel = Prj.ModelList.Where(a => a.Guid.Equals(_vm.DataModel.ContinueModelGUID)).FirstOrDefault();

                    // The stored TrainParameter has no fixed type here, so ModelCapacity is looked
                    // up by name through reflection. When the property is not found, Capacity
                    // stays Large.
                    if (baseModel != null && baseModel.TrainParameter != null)
                    {
                        // capcity...
                        PropertyInfo paramCapa = baseModel.TrainParameter.GetType().GetProperty("ModelCapacity");
                        if (paramCapa != null)
                            Capacity = (ModelCapacityTypes)paramCapa.GetValue(baseModel.TrainParameter);
                    }
                }
                else
                {
                    // Reached when the learning method is not New and the GUID is empty, ModelList
                    // is null, or no model in the list has that GUID.
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1006}"));
                    return false;
                }

                // CapaList holds the allowed capacities as ints, and a null list skips this check.
                // For example, if CapaList is {0, 1} and Capacity casts to 2, the number of
                // allowed capacities is logged and written to the console, and the check fails.
                if (Prj.CapaList != null && !Prj.CapaList.Contains((int)Capacity))
                {
                    // The log and console line give only how many capacities are allowed, not
                    // which ones.
                    Logger.Info(GetConsoleOrLogFormatMessage("CheckAddTrainWaiting", string.Format("가능한 Capacity : {0}", Prj.CapaList.Count())));
                    Console.WriteLine(GetConsoleOrLogFormatMessage("CheckAddTrainWaiting", string.Format("가능한 Capacity : {0}", Prj.CapaList.Count())));

                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1009}"));
                    return false;
                }
            }

            /// Numeric Check
            if (!CheckTrainNumericUpDownValidation(Prj, out FailMessage))
                return false;

            // Test Check
            // 테스트 데이터셋 확인 
            if (TrainWizardProjectUnit.AfterEvaluateFilter != null && TrainWizardProjectUnit.AfterEvaluateFilter.IsAfterEvaluate)
            {
                // When evaluation after training is enabled, the chosen evaluate set must contain
                // at least one non-null image. ALL counts Train, Validation and Test images, and
                // TrainWithValidation counts Train and Validation. A set type not listed in the
                // switch leaves img_cnt at 0 and fails.
                int img_cnt = 0;
                switch (TrainWizardProjectUnit.AfterEvaluateFilter.AfterEvaluateSet)
                {
                    case EvaluateSetTypes.ALL: img_cnt = Prj.ImageList.Count(img => img != null && (img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation) || img.Set.Equals(ImageSet.Test))); break;
                    case EvaluateSetTypes.Train: img_cnt = Prj.ImageList.Count(img => img != null && img.Set.Equals(ImageSet.Train)); break;
                    case EvaluateSetTypes.Test: img_cnt = Prj.ImageList.Count(img => img != null && img.Set.Equals(ImageSet.Test)); break;
                    case EvaluateSetTypes.TrainWithValidation: img_cnt = Prj.ImageList.Count(img => img != null && (img.Set.Equals(ImageSet.Train) || img.Set.Equals(ImageSet.Validation))); break;
                }

                if (img_cnt <= 0)
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1010}"));
                    return false;
                }
            }

            // Dataset Split
            /// Train / Valid 
            ///     : 요구 사항을 반드시 만족 시켜야 함
            ///        : Classification 
            ///            : 1st) Total >= 4 | Train >= 2 | Valid >= 2
            ///        : Segmentation
            ///            : 1st) Total >= 4 | Train >= 2 | Valid >= 2
            ///        : Detection  
            ///            : 1st) Total >= 4 | Train >= 2 | Valid >= 2 
            ///        : Classification Multi Label
            ///            : 1st) Total >= 4 | Train >= 2 | Valid >= 2 | ALL LABEL > 0 
            ///        : Segmentation Multi Label
            ///            : 1st) Total >= 4 | Train >= 2 | Valid >= 2 | ALL LABEL > 0             
            ///        : Segmentation Object Class Label
            ///            : 1st) Total >= 4 | Train >= 2 | Valid >= 2 | ALL Image Has Label > 0             
            int Total = 0;
            // Minimums used by the split rule below. TargetTotal is the least image count when no
            // validation images exist. TargetTrain and TargetValid are the least counts when both
            // sets are used. TargetClasses is the least number of classes in the project.
            int TargetTotal = 0;
            int TargetTrain = 0;
            int TargetValid = 0;
            int TargetClasses = 0;

            // 작업 종류에 따라서...
            switch (Prj.ProjectInfo.ProjectType)
            {
                case ProjectType.Segmentation:
                    TargetTotal = 4;
                    TargetTrain = 2;
                    TargetValid = 2;
                    TargetClasses = 1;
                    break;
                // Classification needs two classes, so a single-class classification project is
                // refused before any image counting.
                case ProjectType.Classification:
                    TargetTotal = 4;
                    TargetTrain = 2;
                    TargetValid = 2;
                    TargetClasses = 2;
                    break;
                case ProjectType.Detection:
                    TargetTotal = 4;
                    TargetTrain = 2;
                    TargetValid = 2;
                    TargetClasses = 1;
                    break;
                case ProjectType.OneClassLearning:
                    TargetTotal = 4;
                    TargetTrain = 2;
                    TargetValid = 2;
                    TargetClasses = 1;
                    break;
                // Any project type other than these four is rejected at this point.
                default:
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1011}"));
                    return false;
            }

            // Total is reused here as the class count, not as an image count.
            Total = Prj.ClassInfo.ClassList.Count;

            if (Total < TargetClasses)
            {
                // The localized template is passed through string.Format a second time, so a {0}
                // in it receives TargetClasses, for example 2 for classification.
                FailMessage = string.Format(string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1012}")), TargetClasses);
                return false;
            }

            // Classification and one-class learning count images by their SelectedClass;
            // segmentation and detection count images by their user labels.
            if (Prj.ProjectInfo.ProjectType == ProjectType.Classification ||
                Prj.ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                int vld_Train = 0, vld_Valid = 0;

                foreach (var _class in Prj.ClassInfo.ClassList)
                {
                    // A null entry in the class list fails the check outright.
                    if (_class == null)
                    {
                        FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1013}"));
                        return false;
                    }

                    // TrainCnt and ValidCnt count the images assigned to this class. addCnt and
                    // allCnt count Train and Validation images with no class selected at all, so
                    // their values are the same for every class.
                    int TrainCnt = 0, ValidCnt = 0;
                    int addCnt = 0, allCnt = 0;

                    // Train
                    if (Prj.ProjectInfo.ProjectType == ProjectType.Classification)
                    {
                        if (_class != null)
                        {

                            // 정상 이미지수...
                            TrainCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Train
                                        && img.SelectedClass != null && img.SelectedClass.PrimaryKey == _class.PrimaryKey);
                            ValidCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Validation
                                        && img.SelectedClass != null && img.SelectedClass.PrimaryKey == _class.PrimaryKey);

                            // 선택하지 않은 이미지 수...
                            addCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Train
                                        && img.SelectedClass == null);
                            allCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Validation
                                        && img.SelectedClass == null);
                        }
                    }
                    else
                    {
                        // For one-class learning only the first class in the list is counted, and
                        // every other class is skipped by continue.
                        if (_class != null && Prj.ClassInfo.ClassList.IndexOf(_class) == 0)
                        {
                            // 정상 이미지수...
                            TrainCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Train
                                        && img.SelectedClass != null && img.SelectedClass.PrimaryKey == _class.PrimaryKey);
                            ValidCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Validation
                                        && img.SelectedClass != null && img.SelectedClass.PrimaryKey == _class.PrimaryKey);

                            // 선택하지 않은 이미지 수...
                            addCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Train
                                        && img.SelectedClass == null);
                            allCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Validation
                                        && img.SelectedClass == null);
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // 정상 이미지에 대한 규칙
                    if ((addCnt > 0) || (allCnt > 0))
                    {
                        // 항상 모든 이미지에 대한 포ージ는 반드시 수행 해야 한다.
                        FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1015}"));
                        // Any unselected image in Train or Validation ends the check here. Because
                        // these counts do not depend on the class, this happens on the first class
                        // that is counted.
                        return false;
                    }

                    // With the 4/2/2 targets, a class passes with 4 or more Train images and no
                    // Validation images, or with at least 2 of each. For example, Train 3 and
                    // Valid 0 fails, Train 4 and Valid 0 passes, Train 5 and Valid 1 fails here,
                    // and Train 1 and Valid 3 fails on the next rule.
                    if (ValidCnt == 1)
                    {
                        // Exactly one validation image is reported with TargetValid in the
                        // message; every other shortfall is reported with TargetTotal.
                        FailMessage = string.Format(string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1014}")), TargetValid);
                        return false;
                    }
                    else if (!((ValidCnt == 0 && TrainCnt >= TargetTotal) || (TrainCnt >= TargetTrain && ValidCnt >= TargetValid)))
                    {
                        FailMessage = string.Format(string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1014}")), TargetTotal);
                        return false;
                    }

                    // 값을 서로 전달
                    vld_Train += TrainCnt;
                    vld_Valid += ValidCnt;
                }
            }
            else
            {
                // Segmentation and detection count labeled images instead of selected classes. The
                // counts below do not filter by class, so every class in the list is held to the
                // same numbers.
                int vld_Train = 0, vld_Valid = 0;

                foreach (var _class in Prj.ClassInfo.ClassList)
                {
                    if (_class == null)
                    {
                        FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1013}"));
                        return false;
                    }

                    int TrainCnt = 0, ValidCnt = 0;
                    int addCnt = 0, allCnt = 0;

                    // Train
                    if (_class != null)
                    {
                        if (Prj.ProjectInfo.ProjectType == ProjectType.Detection)
                        {

                            // Detection demands that every Train and Validation image has at least
                            // one user label; an image with a null or empty UserLabels list fails
                            // the check.
                            addCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Train
                                        && (img.UserLabels == null || img.UserLabels.Count.Equals(0)));
                            allCnt = Prj.ImageList.
                                        Count(img =>
                                        img != null && img.Set == ImageSet.Validation
                                        && (img.UserLabels == null || img.UserLabels.Count.Equals(0)));

                            if ((addCnt > 0) || (allCnt > 0))
                            {
                                // 항상 모든 이미지에 대한 포ージ는 반드시 수행 해야 한다.
                                FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1015}"));
                                return false;
                            }
                        }

                        // 정상 이미지수...
                        TrainCnt = Prj.ImageList.
                                    Count(img =>
                                    img != null && img.Set == ImageSet.Train
                                    && img.UserLabels != null && img.UserLabels.Count > 0);

                        // Only images with at least one user label count toward the minimums. For
                        // segmentation, unlabeled images are not rejected; they simply do not
                        // count.
                        ValidCnt = Prj.ImageList.
                                    Count(img =>
                                    img != null && img.Set == ImageSet.Validation
                                    && img.UserLabels != null && img.UserLabels.Count > 0);
                    }
                    // Same split rule as in the class-based loop. For example, 3 labeled Train
                    // images with 0 Validation fail, while 2 and 2 pass.
                    if (ValidCnt == 1)
                    {
                        FailMessage = string.Format(string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1014}")), TargetValid);
                        return false;
                    }
                    else if (!((ValidCnt == 0 && TrainCnt >= TargetTotal) || (TrainCnt >= TargetTrain && ValidCnt >= TargetValid)))
                    {
                        FailMessage = string.Format(string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1014}")), TargetTotal);
                        return false;
                    }

                    // 값을 서로 전달
                    vld_Train += TrainCnt;
                    vld_Valid += ValidCnt;
                }
            }

            // Detection에서 Anchor Setting 값이 유효한 지를 반드시 판단 해야 함
            if (Prj.ProjectInfo.ProjectType == ProjectType.Detection)
            {
                // The detection view must be the current TrainParameter; a mismatch fails with the
                // same message used for a missing parameter view in the capacity check.
                var param = TrainParameter as Views.TrainWizard.Parameter.DetectionParamView; ;
                if (param == null)
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1008}"));
                    return false;
                }
                var _vm = param.DataContext as DetectionParamViewModel;
                if (_vm == null)
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1008}"));
                    return false;
                }

                // Only the Dolphin model type needs anchors: the list must exist and hold 1 to 5
                // entries, so 0 or 6 anchors fail. Other detection model types skip both anchor
                // checks.
                if (_vm.DataModel.ModelType == DetectionModelTypes.Dolphin && _vm.DataModel.Anchors == null)
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1017}"));
                    return false;
                }

                // The null case has already returned above, so Count is only read on a non-null
                // list here.
                if (_vm.DataModel.ModelType == DetectionModelTypes.Dolphin && (_vm.DataModel.Anchors.Count < 1 || _vm.DataModel.Anchors.Count > 5))
                {
                    FailMessage = string.Format("{0}", LocalizationLib.GetLocalizaionString($"String{1017}"));
                    return false;
                }
            }

            // Reaching here means every applicable check passed, and FailMessage is the empty
            // string left by the numeric check.
            return true;
        }

    }
}
