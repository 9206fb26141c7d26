/*
 * Turns a bound task state or task model, plus a string ConverterParameter, into display values
 * for a WPF binding: visibilities, text, numbers, booleans and class-filter collections. Convert
 * uppercases and trims the parameter and uses its first underscore-separated token to pick one of
 * four nested handlers, held as fields and created once per converter instance. Each handler gets
 * the full normalized key and switches on it, returning null for unknown keys or unsuitable input;
 * Convert maps that null to DependencyProperty.UnsetValue. The train handler dispatches further by
 * project type and by the runtime type of the parameter model, to per-model tables that pair each
 * value key with a matching _VISIBLE key. The handlers keep no state between calls, so calls may
 * come in any order.
 */
namespace CyteVel.Converter
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Data;

    using Newtonsoft.Json.Linq;

    using TalmeVo;

    using DalmeDor;
    using DalmeDor.Model.Evaluate;
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Model.Task;
    using DalmeDor.Model.Train;

    /// <summary>
    /// The task selected to dynamic value converter.
    /// </summary>
    public class TaskSelectedToDynamicValueConverter : IValueConverter
    {
        /// <summary>
        /// The _ inner dynamic progress.
        /// </summary>
        private readonly TaskSelectedDynamicProgress _InnerDynamicProgress = new TaskSelectedDynamicProgress();

        /// <summary>
        /// The _ inner dynamic evaluate.
        /// </summary>
        private readonly TaskSelectedDynamicEvaluate _InnerDynamicEvaluate = new TaskSelectedDynamicEvaluate();

        /// <summary>
        /// The _ inner dynamic train.
        /// </summary>
        private readonly TaskSelectedDynamicTrain _InnerDynamicTrain = new TaskSelectedDynamicTrain();

        /// <summary>
        /// The _ inner dynamic instant evaluate.
        /// </summary>
        private readonly TaskSelectedDynamicInstantEvaluate _InnerDynamicInstantEvaluate = new TaskSelectedDynamicInstantEvaluate();

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The convert back result
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way. A binding that pushes a value back to its source, such as
            // a TwoWay binding, ends up here and gets NotSupportedException, so every binding that
            // uses this converter must stay source-to-target.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The convert.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The convert result
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Dispatches on the parameter prefix and returns the chosen handler's result. A
            // missing parameter or a null source value yields UnsetValue, which WPF treats as "no
            // value", so the binding falls back to its FallbackValue or the property default. A
            // boxed zero or an enum value is not null and goes through.
            if (parameter == null || value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // Normalizing makes the key case-insensitive and ignores surrounding spaces: "
            // progress_percent" becomes "PROGRESS_PERCENT". Every case label in this converter and
            // its nested handlers is uppercase and compared against this normalized string, so any
            // new key must also be written in uppercase.
            string inParameter = parameter.ToString().ToUpper().Trim();
            string refParameter = string.Empty;
            try
            {
                // The first token selects the handler. "AFTEREVAL_WINDOW_SIZE" gives "AFTEREVAL",
                // and "PROGRESS_PERCENT" gives "PROGRESS". A key with no underscore, such as
                // "STATUS", comes back whole, which is how the bare STATUS key is matched.
                refParameter = inParameter.Split('_')[0];
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }

            // The prefix is compared whole, so "AFTEREVAL" and "EVAL" go to different handlers
            // even though one contains the other. The handlers receive inParameter rather than
            // refParameter, because their own switches need the full key.
            switch (refParameter)
            {
                case "PROGRESS":
                    // The progress handler takes the raw value, not a task model, because its keys
                    // bind to a TaskProcessStates or an int. Its null for unknown keys becomes
                    // UnsetValue here.
                    return this._InnerDynamicProgress.GetDynamicValue(value, inParameter) ?? DependencyProperty.UnsetValue;

                case "STATUS":
                    // For STATUS, the source value must be a boxed TaskProcessStates. Any other
                    // type makes this unboxing cast throw InvalidCastException, which is not
                    // caught here.
                    var tmpRefStates = (TaskProcessStates)value;
                    // Ready and Waiting hide the element, and every other state shows it. So for
                    // STATUS a task that has not yet started is collapsed.
                    if (tmpRefStates == TaskProcessStates.Ready || tmpRefStates == TaskProcessStates.Waiting)
                    {
                        return System.Windows.Visibility.Collapsed;
                    }

                    return System.Windows.Visibility.Visible;

                case "EVAL":
                    // The EVAL, TRAIN and AFTEREVAL handlers need a task model. The `as` cast
                    // turns any other source type into null, which the handler's guard returns as
                    // null, and that ends up as UnsetValue.
                    return this._InnerDynamicEvaluate.GetDynamicValue(value as BaseTaskItemModel, inParameter) ?? DependencyProperty.UnsetValue;

                case "TRAIN":
                    return this._InnerDynamicTrain.GetDynamicValue(value as BaseTaskItemModel, inParameter) ?? DependencyProperty.UnsetValue;

                case "AFTEREVAL":
                    // AFTEREVAL keys describe the after-training evaluation. They are read from
                    // the same task model as EVAL and TRAIN, but through their own handler.
                    return this._InnerDynamicInstantEvaluate.GetDynamicValue(value as BaseTaskItemModel, inParameter) ?? DependencyProperty.UnsetValue;

                default:
                    // An unrecognized prefix, including the empty first token of a parameter that
                    // starts with an underscore, yields UnsetValue.
                    return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// The task selected dynamic progress.
        /// </summary>
        public class TaskSelectedDynamicProgress
        {
            /// <summary>
            /// The get dynamic value.
            /// </summary>
            /// <param name="CurrentValue">
            ///     The current value.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get dynamic value result.
            /// </returns>
            public object GetDynamicValue(object CurrentValue, string ValueName)
            {
                // Handles keys that bind directly to a task's state or progress number rather than
                // to a task model. Each key casts CurrentValue to the type it expects, so a
                // binding must pair each key with the matching source: a TaskProcessStates for the
                // _VISIBLE and STATE keys, and an int for PROGRESS_PERCENT. A mismatched source
                // throws when it is cast.
                if (CurrentValue == null || ValueName == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    // The percentage is shown only while the task is Running or Stopping. Every
                    // other state collapses it.
                    case "PROGRESS_PERCENT_VISIBLE":
                        var tmpRefState = (TaskProcessStates)CurrentValue;
                        if (tmpRefState == TaskProcessStates.Running || tmpRefState == TaskProcessStates.Stopping)
                        {
                            return System.Windows.Visibility.Visible;
                        }

                        return System.Windows.Visibility.Collapsed;

                    case "PROGRESS_PERCENT":
                        // The value is unboxed as int. A boxed long, double or TaskProcessStates
                        // would throw here, so the bound source property must be an int.
                        return (int)CurrentValue;

                    case "PROGRESS_STATE_VISIBLE":
                        // This is the mirror image of PROGRESS_PERCENT_VISIBLE. For any one state,
                        // exactly one of the percent element and the state element is visible:
                        // Running or Stopping shows the percent, and anything else shows the state
                        // text.
                        var tmpRefState1 = (TaskProcessStates)CurrentValue;
                        if (tmpRefState1 == TaskProcessStates.Running || tmpRefState1 == TaskProcessStates.Stopping)
                        {
                            return System.Windows.Visibility.Collapsed;
                        }

                        return System.Windows.Visibility.Visible;

                    case "PROGRESS_STATE":
                        // The state is shown by its enum member name, so renaming a
                        // TaskProcessStates member changes the displayed text.
                        return ((TaskProcessStates)CurrentValue).ToString();
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The task selected dynamic evaluate.
        /// </summary>
        public class TaskSelectedDynamicEvaluate
        {
            /// <summary>
            /// The get dynamic value.
            /// </summary>
            /// <param name="CurrentTask">
            ///     The current task.
            /// </param>
            /// <param name="ValueName">
            ///     The value name.
            /// </param>
            /// <returns>
            /// The get dynamic value result.
            /// </returns>
            public object GetDynamicValue(BaseTaskItemModel CurrentTask, string ValueName)
            {
                // Answers evaluation-settings keys for the selected task. The guard requires a
                // task with a Header, because the window-size branches read ProjectType and
                // ProcessType from it. Unknown keys and unsuitable task types give null.
                if (CurrentTask == null || CurrentTask.Header == null || ValueName == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    // Each of the three TARGET_CHECK keys compares the task's evaluate dataset
                    // type against a single DataSetType value. For a given task, therefore, at
                    // most one of the three returns true, which suits a group of mutually
                    // exclusive check or radio controls.
                    case "EVAL_TARGET_CHECK_ALL":
                        if (CurrentTask.GetEvaluateDatasetType() == DataSetType.All)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    case "EVAL_TARGET_CHECK_TRAINVAL":
                        if (CurrentTask.GetEvaluateDatasetType() == DataSetType.TrainVal)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    case "EVAL_TARGET_CHECK_TEST":
                        if (CurrentTask.GetEvaluateDatasetType() == DataSetType.Test)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    case "EVAL_CLASS_FILTER_SRC":
                        // Only TaskItemEvalModel carries evaluate filter settings. Any other task
                        // model type returns null for this key.
                        var tmpRefTask = CurrentTask as TaskItemEvalModel;
                        if (tmpRefTask != null)
                        {
                            // For a TrainAndAfterEvaluate task the filters come from
                            // AfterEvaluateFilterSetting. For other process types they come from
                            // EvaluateFilterSetting. A null setting on either path gives null
                            // rather than throwing.
                            if (tmpRefTask.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
                            {
                                var tmpRefAfter = tmpRefTask.AfterEvaluateFilterSetting;
                                return tmpRefAfter != null ? tmpRefAfter.ClassFilters : null;
                            }

                            return tmpRefTask.EvaluateFilterSetting?.ClassFilters;
                        }

                        return null;

                    case "EVAL_WINDOW_SIZE":
                        // The window size is defined only for Detection projects on a
                        // TaskItemEvalModel. The two checks below take it from the plain evaluate
                        // settings or from the after-evaluate settings, depending on the process
                        // type.
                        var tmpRefTask1 = CurrentTask as TaskItemEvalModel;
                        if (tmpRefTask1 != null)
                        {
                            // This path covers a stand-alone Evaluate run. Because it requires
                            // ProcessType Evaluate and the next path requires
                            // TrainAndAfterEvaluate, at most one of the two can apply to a task.
                            if (tmpRefTask1.Header.ProjectType.Equals(ProjectType.Detection) &&
                                tmpRefTask1.Header.ProcessType.Equals(TaskProcessingTypes.Evaluate))
                            {
                                if (tmpRefTask1.EvaluateFilterSetting != null)
                                {
                                    if (tmpRefTask1.EvaluateFilterSetting.WindowSizeIndex >= 0)
                                    {
                                        // The index is checked only for being non-negative. An
                                        // index past the end, or a null WindowSizeList, throws
                                        // inside the try and is swallowed. For example, with three
                                        // sizes, index 1 returns the second size, while index 5
                                        // falls through to the later checks and finally to null.
                                        try
                                        {
                                            return tmpRefTask1.EvaluateFilterSetting.WindowSizeList[tmpRefTask1
                                                .EvaluateFilterSetting.WindowSizeIndex];
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }

                            // The after-evaluate path also requires CurrentAfterProcessingType to
                            // be Evaluate. The same lower-bound check and swallowed exception
                            // apply as in the stand-alone path.
                            if (tmpRefTask1.Header.ProjectType.Equals(ProjectType.Detection) &&
                                tmpRefTask1.Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate) &&
                                tmpRefTask1.Header.CurrentAfterProcessingType
                                    .Equals(TaskAfterEvaluateProcessingTypes.Evaluate))
                            {
                                if (tmpRefTask1.AfterEvaluateFilterSetting != null)
                                {
                                    if (tmpRefTask1.AfterEvaluateFilterSetting.WindowSizeIndex >= 0)
                                    {
                                        try
                                        {
                                            return tmpRefTask1.AfterEvaluateFilterSetting.WindowSizeList[tmpRefTask1
                                                .AfterEvaluateFilterSetting.WindowSizeIndex];
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }

                        // This is reached when the task is not a TaskItemEvalModel, no path
                        // matched, or the lookup threw.
                        return null;

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The task selected dynamic train.
        /// </summary>
        public class TaskSelectedDynamicTrain
        {
            /// <summary>
            /// The get dynamic value.
            /// </summary>
            /// <param name="CurrentTask">
            /// The current task.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get dynamic value result.
            /// </returns>
            public object GetDynamicValue(BaseTaskItemModel CurrentTask, string ValueName)
            {
                // Answers training-settings keys for train tasks. The Header guard protects the
                // ProjectType and ProcessType reads that follow. Almost every TRAIN_INFO key is
                // forwarded with its name unchanged to GetTrainParameterValue, which picks the
                // per-model table.
                if (CurrentTask == null || CurrentTask.Header == null || ValueName == null)
                {
                    return null;
                }

                // `.Equals(false)` negates each type test. A task that is neither a
                // TaskItemTrainModel nor a TaskItemTrainAndEvaluateModel, such as an
                // evaluation-only task, returns null for every TRAIN key, which Convert turns into
                // UnsetValue.
                if ((CurrentTask is TaskItemTrainModel).Equals(false)
                    && (CurrentTask is TaskItemTrainAndEvaluateModel).Equals(false))
                {
                    return null;
                }

                // The TRAIN_INFO keys come in pairs: a value key and a _VISIBLE key. Both halves
                // of a pair are forwarded, so one per-model table decides both what is shown and
                // whether it is shown. A new TRAIN_INFO key must be added here as well as to every
                // per-model table, or it falls to the default null.
                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_PATCH_SIZE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_STRIDE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_EPOCHS":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_SETRATIO":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_NSELECTION":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_MINEPOCHS":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_PATIENCE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_CAPA":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_NOISYSET":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_METHOD":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_ANCHORS":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return this.GetTrainParameterValue(CurrentTask, ValueName);
                    case "TRAIN_CLASS_WEIGHT":
                        // Class weights are offered for every project type except
                        // OneClassLearning, and only when the process type is Train or
                        // TrainAndAfterEvaluate. Otherwise the result is null.
                        if (CurrentTask.Header.ProjectType != ProjectType.OneClassLearning
                            && (CurrentTask.Header.ProcessType == TaskProcessingTypes.Train
                                || CurrentTask.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate))
                        {
                            // Both train task types expose ClassesSetting, but it is not read
                            // through the base type, so each type is tested and cast separately.
                            if (CurrentTask is TaskItemTrainModel)
                            {
                                return ((TaskItemTrainModel)CurrentTask).ClassesSetting;
                            }

                            if (CurrentTask is TaskItemTrainAndEvaluateModel)
                            {
                                return ((TaskItemTrainAndEvaluateModel)CurrentTask).ClassesSetting;
                            }
                        }

                        return null;
                    case "TRAIN_CLASS_WEIGHT_VISIBLE":
                        // The visibility uses exactly the same condition as TRAIN_CLASS_WEIGHT, so
                        // the element is shown precisely when a ClassesSetting was returned for
                        // it.
                        if (CurrentTask.Header.ProjectType != ProjectType.OneClassLearning
                            && (CurrentTask.Header.ProcessType == TaskProcessingTypes.Train
                                || CurrentTask.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate))
                        {
                            return Visibility.Visible;
                        }

                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// The get train parameter value.
            /// </summary>
            /// <param name="CurrentTask">
            /// The current task.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get train parameter value result.
            /// </returns>
            private object GetTrainParameterValue(BaseTaskItemModel CurrentTask, string ValueName)
            {
                // Picks the parameter model from whichever train task type was passed, then
                // switches on the project type. Within a project type, the runtime type of the
                // parameter model decides which per-model table answers. If the project type and
                // the model type do not agree, for example a Detection project whose parameters
                // are not a DetectionParamModel, the result is null.
                BaseTrainParamModel tmpRefParam = null;
                if (CurrentTask is TaskItemTrainModel)
                {
                    tmpRefParam = ((TaskItemTrainModel)CurrentTask).ParameterSetting;
                }
                else if (CurrentTask is TaskItemTrainAndEvaluateModel)
                {
                    tmpRefParam = ((TaskItemTrainAndEvaluateModel)CurrentTask).ParameterSetting;
                }
                else
                {
                    return null;
                }

                    // The project type comes from the header and the model type comes from
                    // ParameterSetting. Both must match one of the pairs below; any other
                    // ProjectType value takes the default branch and returns null.
                    switch (CurrentTask.Header.ProjectType)
                    {
                        case ProjectType.Segmentation:
                            // The type tests run in order and the first match returns, so a
                            // parameter model that passes an earlier test never reaches a later
                            // one. Reordering these blocks can change which table answers.
                            if (tmpRefParam is SegmentationParamModel)
                            {
                                SegmentationParamModel tmpRefParamSeg = tmpRefParam as SegmentationParamModel;
                                if (tmpRefParamSeg == null)
                                {
                                    return null;
                                }
                                return this.GetTrainParemeterSegmentationValue(tmpRefParamSeg, ValueName);
                            }

                            if (tmpRefParam is SegmentationICParamModel)
                            {
                                SegmentationICParamModel tmpRefParamIcSeg = tmpRefParam as SegmentationICParamModel;
                                if (tmpRefParamIcSeg == null)
                                {
                                    return null;
                                }
                                return this.GetTrainParemeterIcSegmentationValue(tmpRefParamIcSeg, ValueName);
                            }

                            if (tmpRefParam is SegmentationMultiParamModel)
                            {
                                SegmentationMultiParamModel tmpRefParamMuliSeg = tmpRefParam as SegmentationMultiParamModel;
                                if (tmpRefParamMuliSeg == null)
                                {
                                    return null;
                                }
                                return this.GetTrainParemeterMultiSegmentationValue(tmpRefParamMuliSeg, ValueName);
                            }

                            return null;
                        case ProjectType.Classification:
                            if (tmpRefParam is ClassficationParamModel)
                            {
                                ClassficationParamModel tmpRefParamClass = tmpRefParam as ClassficationParamModel;
                                if (tmpRefParamClass == null)
                                {
                                    return null;
                                }

                                // A classification model running LabelNoiseDetection uses its own
                                // table, which shows only capacity and the noisy set. The same
                                // ClassficationParamModel under any other process type uses the
                                // normal classification table.
                                if (CurrentTask.Header.ProcessType == TaskProcessingTypes.LabelNoiseDetection)
                                {
                                    return this.GetTrainParemeterLndClassficationValue(tmpRefParamClass, ValueName);
                                }

                                return this.GetTrainParemeterClassficationValue(tmpRefParamClass, ValueName);
                            }

                            if (tmpRefParam is ClassficationICParamModel)
                            {
                                ClassficationICParamModel tmpRefParamIcclass = tmpRefParam as ClassficationICParamModel;
                                if (tmpRefParamIcclass == null)
                                {
                                    return null;
                                }

                                return this.GetTrainParemeterIcClassficationValue(tmpRefParamIcclass, ValueName);
                            }

                            if (tmpRefParam is ClassficationMultiParamModel)
                            {
                                ClassficationMultiParamModel tmpRefParamMultiClass =
                                    tmpRefParam as ClassficationMultiParamModel;
                                if (tmpRefParamMultiClass == null)
                                {
                                    return null;
                                }
                                return this.GetTrainParemeterMultiClassficationValue(tmpRefParamMultiClass, ValueName);
                            }

                            return null;
                        // Detection has a single parameter model type. Anything else under a
                        // Detection project returns null.
                        case ProjectType.Detection:
                            if (tmpRefParam is DetectionParamModel)
                            {
                                DetectionParamModel tmpRefParamDetect = tmpRefParam as DetectionParamModel;
                                if (tmpRefParamDetect == null)
                                {
                                    return null;
                                }
                                return this.GetTrainParemeterDetectionValue(tmpRefParamDetect, ValueName);
                            }

                            return null;
                        // One-class learning is answered only for SegmentationOclParamModel, and
                        // its table is reached only from this case.
                        case ProjectType.OneClassLearning:
                            if (tmpRefParam is SegmentationOclParamModel)
                            {
                                SegmentationOclParamModel tmpRefParamOne = tmpRefParam as SegmentationOclParamModel;
                                if (tmpRefParamOne == null)
                                {
                                    return null;
                                }
                                return this.GetTrainParemeterOneClassLearningValue(tmpRefParamOne, ValueName);

                            }

                            return null;
                        default:
                            return null;
                    }
            }

            /// <summary>
            /// The get train paremeter LND classfication value.
            /// </summary>
            /// <param name="Param">
            /// The param.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get train paremeter lnd classfication value result.
            /// </returns>
            private object GetTrainParemeterLndClassficationValue(
                ClassficationParamModel Param,
                string ValueName)
            {
                // The label-noise-detection table shows only model capacity and the label noisy
                // set. Every other value key returns null, and its _VISIBLE partner returns
                // Collapsed, so hidden rows also carry no value.
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return null;
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_PATCH_SIZE":
                        return null;
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_STRIDE":
                        return null;
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_EPOCHS":
                        return null;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_SETRATIO":
                        return null;
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_NSELECTION":
                        return null;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_MINEPOCHS":
                        return null;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_PATIENCE":
                        return null;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_CAPA":
                        // Capacity is returned as its string form, so for an enum this is the
                        // member name.
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        // LabelNoisySet is returned as text, unlike the numeric keys in the other
                        // tables, which return the raw value.
                        return Param.LabelNoisySet.ToString();
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_METHOD":
                        return null;
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_ANCHORS":
                        return null;
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// The get train paremeter classfication value.
            /// </summary>
            /// <param name="Param">
            /// The param.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get train paremeter classfication value result.
            /// </returns>
            private object GetTrainParemeterClassficationValue(
                ClassficationParamModel Param,
                string ValueName)
            {
                // The plain classification table shows epochs, the validation set ratio, model
                // selection, min epochs, patience, capacity and the learning method. Model type,
                // patch size, stride, the noisy set and anchors are null and collapsed.
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return null;
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_PATCH_SIZE":
                        return null;
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_STRIDE":
                        return null;
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_EPOCHS":
                        return Param.Epochs;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_SETRATIO":
                        // When the ratio is editable it is shown as a plain number. Otherwise it
                        // gets a "(Fixed)" suffix; for example, a ValidSetRatio of 0.2 with
                        // IsEnableValidSetRatio false gives "0.2(Fixed)". The same rule is
                        // repeated in every table that shows the ratio.
                        return Param.IsEnableValidSetRatio ? Param.ValidSetRatio.ToString() : string.Format(
                                   "{0}(Fixed)",
                                   Param.ValidSetRatio);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NSELECTION":
                        return Param.ModelSelection;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_MINEPOCHS":
                        return Param.MinEpochs;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATIENCE":
                        return Param.Patience;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_CAPA":
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        return null;
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_METHOD":
                        // A continued training shows the method together with the creation date of
                        // the model it continues from, formatted as "{method} ({date})". Every
                        // method other than Continue is shown as the name of LearningMethods.New.
                        if (Param.LearningMethod.Equals(LearningMethods.Continue))
                        {
                            return string.Format(
                                "{0} ({1})",
                                LearningMethods.Continue.ToString(),
                                Param.ContinueModelCreationDate);
                        }

                        return LearningMethods.New.ToString();
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_ANCHORS":
                        return null;
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// The get train paremeter ic classfication value.
            /// </summary>
            /// <param name="Param">
            /// The param.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get train paremeter ic classfication value result.
            /// </returns>
            private object GetTrainParemeterIcClassficationValue(
                ClassficationICParamModel Param,
                string ValueName)
            {
                // The IC classification table matches plain classification except that the
                // learning method is hidden: TRAIN_INFO_METHOD gives null and its visibility gives
                // Collapsed.
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return null;
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_PATCH_SIZE":
                        return null;
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_STRIDE":
                        return null;
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_EPOCHS":
                        return Param.Epochs;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_SETRATIO":
                        return Param.IsEnableValidSetRatio ? Param.ValidSetRatio.ToString() : string.Format(
                                   "{0}(Fixed)",
                                   Param.ValidSetRatio);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NSELECTION":
                        return Param.ModelSelection;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_MINEPOCHS":
                        return Param.MinEpochs;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATIENCE":
                        return Param.Patience;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_CAPA":
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        return null;
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_METHOD":
                        return null;
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_ANCHORS":
                        return null;
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Multi classification shows the same fields as IC classification: epochs, set ratio,
            /// model selection, min epochs, patience and capacity. Everything else is null and
            /// collapsed.
            /// </summary>
            private object GetTrainParemeterMultiClassficationValue(
                ClassficationMultiParamModel Param,
                string ValueName)
            {
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return null;
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_PATCH_SIZE":
                        return null;
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_STRIDE":
                        return null;
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_EPOCHS":
                        return Param.Epochs;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_SETRATIO":
                        return Param.IsEnableValidSetRatio ? Param.ValidSetRatio.ToString() : string.Format(
                                   "{0}(Fixed)",
                                   Param.ValidSetRatio);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NSELECTION":
                        return Param.ModelSelection;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_MINEPOCHS":
                        return Param.MinEpochs;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATIENCE":
                        return Param.Patience;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_CAPA":
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        return null;
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_METHOD":
                        return null;
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_ANCHORS":
                        return null;
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// The get train paremeter segmentation value.
            /// </summary>
            /// <param name="Param">
            /// The param.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get train paremeter segmentation value result.
            /// </returns>
            private object GetTrainParemeterSegmentationValue(
                SegmentationParamModel Param,
                string ValueName)
            {
                // Segmentation adds the model type, patch size and stride to the common training
                // fields. The noisy set, learning method and anchors stay hidden.
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return Param.ModelType.ToString();
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATCH_SIZE":
                        // The patch size is looked up by index only after this bounds check. For
                        // example, with three sizes, index 2 passes because 3 < 3 is false and
                        // returns the third entry, while index 3 fails because 3 < 4 is true, and
                        // index -1 fails the last test. A null or empty list also returns null.
                        if (Param.PatchSizeList == null || Param.PatchSizeList.Count.Equals(0)
                            || Param.PatchSizeList.Count < Param.PatchSizeIndex + 1 || Param.PatchSizeIndex < 0)
                        {
                            return null;
                        }

                        return Param.PatchSizeList[Param.PatchSizeIndex];
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_STRIDE":
                        // Stride is shown as a percentage; for example, a Stride of 50 gives
                        // "50%".
                        return string.Format("{0}%", Param.Stride);
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_EPOCHS":
                        return Param.Epochs;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_SETRATIO":
                        return Param.IsEnableValidSetRatio ? Param.ValidSetRatio.ToString() : string.Format(
                                   "{0}(Fixed)",
                                   Param.ValidSetRatio);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NSELECTION":
                        return Param.ModelSelection;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_MINEPOCHS":
                        return Param.MinEpochs;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATIENCE":
                        return Param.Patience;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_CAPA":
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        return null;
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_METHOD":
                        return null;
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_ANCHORS":
                        return null;
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// The get train paremeter Ic segmentation value.
            /// </summary>
            /// <param name="Param">
            /// The param.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get train paremeter Ic segmentation value result.
            /// </returns>
            private object GetTrainParemeterIcSegmentationValue(
                SegmentationICParamModel Param,
                string ValueName)
            {
                // The IC segmentation table has the same field set and patch-size bounds rule as
                // plain segmentation, read from the IC parameter model.
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return Param.ModelType.ToString();
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATCH_SIZE":
                        if (Param.PatchSizeList == null || Param.PatchSizeList.Count.Equals(0)
                            || Param.PatchSizeList.Count < Param.PatchSizeIndex + 1 || Param.PatchSizeIndex < 0)
                        {
                            return null;
                        }

                        return Param.PatchSizeList[Param.PatchSizeIndex];
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_STRIDE":
                        return string.Format("{0}%", Param.Stride);
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_EPOCHS":
                        return Param.Epochs;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_SETRATIO":
                        return Param.IsEnableValidSetRatio ? Param.ValidSetRatio.ToString() : string.Format(
                                   "{0}(Fixed)",
                                   Param.ValidSetRatio);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NSELECTION":
                        return Param.ModelSelection;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_MINEPOCHS":
                        return Param.MinEpochs;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATIENCE":
                        return Param.Patience;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_CAPA":
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        return null;
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_METHOD":
                        return null;
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_ANCHORS":
                        return null;
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Multi segmentation also shows model type, patch size and stride. Its patch size uses
            /// the same bounds rule as the other segmentation tables.
            /// </summary>
            private object GetTrainParemeterMultiSegmentationValue(
                SegmentationMultiParamModel Param,
                string ValueName)
            {
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return Param.ModelType.ToString();
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATCH_SIZE":
                        if (Param.PatchSizeList == null || Param.PatchSizeList.Count.Equals(0)
                                                        || Param.PatchSizeList.Count
                                                            < Param.PatchSizeIndex + 1 || Param.PatchSizeIndex < 0)
                        {
                            return null;
                        }

                        return Param.PatchSizeList[Param.PatchSizeIndex];
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_STRIDE":
                        return string.Format("{0}%", Param.Stride);
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_EPOCHS":
                        return Param.Epochs;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_SETRATIO":
                        return Param.IsEnableValidSetRatio ? Param.ValidSetRatio.ToString() : string.Format(
                                   "{0}(Fixed)",
                                   Param.ValidSetRatio);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NSELECTION":
                        return Param.ModelSelection;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_MINEPOCHS":
                        return Param.MinEpochs;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATIENCE":
                        return Param.Patience;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_CAPA":
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        return null;
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_METHOD":
                        return null;
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_ANCHORS":
                        return null;
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// The get train paremeter detection value.
            /// </summary>
            /// <param name="Param">
            /// The param.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get train paremeter detection value result.
            /// </returns>
            private object GetTrainParemeterDetectionValue(
                DetectionParamModel Param,
                string ValueName)
            {
                // Detection shows the model type and anchors on top of the common training fields.
                // Patch size, stride, the noisy set and the learning method are null and
                // collapsed.
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        return Param.ModelType.ToString();
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATCH_SIZE":
                        return null;
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_STRIDE":
                        return null;
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_EPOCHS":
                        return Param.Epochs;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_SETRATIO":
                        return Param.IsEnableValidSetRatio ? Param.ValidSetRatio.ToString() : string.Format(
                                   "{0}(Fixed)",
                                   Param.ValidSetRatio);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NSELECTION":
                        return Param.ModelSelection;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_MINEPOCHS":
                        return Param.MinEpochs;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATIENCE":
                        return Param.Patience;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_CAPA":
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        return null;
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_METHOD":
                        return null;
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_ANCHORS":
                        // With no anchors the result is an empty string rather than null, so the
                        // anchor element shows blank text instead of falling back to its
                        // FallbackValue.
                        if (Param.Anchors == null || Param.Anchors.Count.Equals(0))
                        {
                            return string.Empty;
                        }

                        StringBuilder anchors = new StringBuilder();
                        // The anchor text is built only for the Dolphin model type. For any other
                        // detection model type the builder stays empty and an empty string is
                        // returned, while TRAIN_INFO_ANCHORS_VISIBLE still reports Visible.
                        if (Param.ModelType == DetectionModelTypes.Dolphin)
                        {
                            for (int i = 0; i < Param.Anchors.Count; i++)
                            {
                                // The first anchor has no leading line break and every later
                                // anchor starts with one, so the text has no blank first line. For
                                // example, anchors of 10×20 and 30×40 give "W : 10, H : 20" and
                                // then "W : 30, H : 40" on the next line.
                                if (i.Equals(0))
                                {
                                    anchors.Append(string.Format(
                                        "W : {0}, H : {1}",
                                        Param.Anchors[i].Width,
                                        Param.Anchors[i].Height));
                                }
                                else
                                {
                                    anchors.Append(string.Format(
                                        "{2}W : {0}, H : {1}",
                                        Param.Anchors[i].Width,
                                        Param.Anchors[i].Height,
                                        Environment.NewLine));
                                }
                            }
                        }

                        return anchors.ToString();
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        // Anchors are always marked visible for detection, whatever the model type
                        // or anchor count.
                        return Visibility.Visible;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// The get train paremeter one class learning value.
            /// </summary>
            /// <param name="Param">
            /// The param.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get train paremeter one class learning value result.
            /// </returns>
            private object GetTrainParemeterOneClassLearningValue(
                SegmentationOclParamModel Param,
                string ValueName)
            {
                // The one-class learning table hides the model type but shows patch size, with the
                // same bounds rule as segmentation, and stride. The noisy set, learning method and
                // anchors are hidden.
                if (Param == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    case "TRAIN_INFO_MODEL_TYPE":
                        // Unlike the segmentation tables, this one returns no model type even
                        // though a patch size and stride are shown.
                        return null;
                    case "TRAIN_INFO_MODEL_TYPE_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_PATCH_SIZE":
                        if (Param.PatchSizeList == null || Param.PatchSizeList.Count.Equals(0)
                            || Param.PatchSizeList.Count < Param.PatchSizeIndex + 1 || Param.PatchSizeIndex < 0)
                        {
                            return null;
                        }

                        return Param.PatchSizeList[Param.PatchSizeIndex];
                    case "TRAIN_INFO_PATCH_SIZE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_STRIDE":
                        return string.Format("{0}%", Param.Stride);
                    case "TRAIN_INFO_STRIDE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_EPOCHS":
                        return Param.Epochs;
                    case "TRAIN_INFO_EPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_SETRATIO":
                        return Param.IsEnableValidSetRatio ? Param.ValidSetRatio.ToString() : string.Format(
                                   "{0}(Fixed)",
                                   Param.ValidSetRatio);
                    case "TRAIN_INFO_SETRATIO_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NSELECTION":
                        return Param.ModelSelection;
                    case "TRAIN_INFO_NSELECTION_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_MINEPOCHS":
                        return Param.MinEpochs;
                    case "TRAIN_INFO_MINEPOCHS_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_PATIENCE":
                        return Param.Patience;
                    case "TRAIN_INFO_PATIENCE_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_CAPA":
                        return Param.ModelCapacity.ToString();
                    case "TRAIN_INFO_CAPA_VISIBLE":
                        return Visibility.Visible;
                    case "TRAIN_INFO_NOISYSET":
                        return null;
                    case "TRAIN_INFO_NOISYSET_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_METHOD":
                        return null;
                    case "TRAIN_INFO_METHOD_VISIBLE":
                        return Visibility.Collapsed;
                    case "TRAIN_INFO_ANCHORS":
                        return null;
                    case "TRAIN_INFO_ANCHORS_VISIBLE":
                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The task selected dynamic instant evaluate.
        /// </summary>
        public class TaskSelectedDynamicInstantEvaluate
        {
            /// <summary>
            /// The get dynamic value.
            /// </summary>
            /// <param name="CurrentTask">
            /// The current task.
            /// </param>
            /// <param name="ValueName">
            /// The value name.
            /// </param>
            /// <returns>
            /// The get dynamic value result.
            /// </returns>
            public object GetDynamicValue(BaseTaskItemModel CurrentTask, string ValueName)
            {
                // Answers keys about the evaluation that runs after training. Visibility is
                // decided from the header's ProcessType, ProjectType and
                // CurrentAfterProcessingType, while values may also need a specific task model
                // type. Unknown keys give null.
                if (CurrentTask == null || CurrentTask.Header == null || ValueName == null)
                {
                    return null;
                }

                switch (ValueName)
                {
                    // The after-evaluation flag is derived only from the process type. The text is
                    // "ON" for TrainAndAfterEvaluate and "OFF" for every other type, and the row
                    // is always visible.
                    case "AFTEREVAL_USE":
                        if (CurrentTask.Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate))
                        {
                            return "ON";
                        }
                        
                        return "OFF";
                    case "AFTEREVAL_USE_VISIBLE":
                        return Visibility.Visible;
                    case "AFTEREVAL_TARGET_SET":
                        // The target set is described only when the after-processing type is
                        // TrainAndInstantEvaluate within a TrainAndAfterEvaluate run. Otherwise
                        // the result is null, which matches the Collapsed result of the _VISIBLE
                        // key for the same condition.
                        if (CurrentTask.Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate)
                            && CurrentTask.Header.CurrentAfterProcessingType
                                .Equals(TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate))
                        {
                            DataSetType tmpRefType = CurrentTask.GetEvaluateDatasetType();
                            switch (tmpRefType)
                            {
                                case DataSetType.TrainVal:
                                    // TrainVal gets a custom label, and every other DataSetType is
                                    // shown by its member name; for example, Test is shown as
                                    // "Test".
                                    return "Train & Val.";
                                default:
                                    return tmpRefType.ToString();
                            }
                        }

                        return null;
                    case "AFTEREVAL_TARGET_SET_VISIBLE":
                        if (CurrentTask.Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate)
                            && CurrentTask.Header.CurrentAfterProcessingType
                                .Equals(TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate))
                        {
                            return Visibility.Visible;
                        }

                        return Visibility.Collapsed;
                    case "AFTEREVAL_WINDOW_SIZE":
                        // The window size applies only to OneClassLearning projects in a
                        // TrainAndAfterEvaluate run with instant evaluation. The same three
                        // conditions drive AFTEREVAL_WINDOW_SIZE_VISIBLE.
                        if (CurrentTask.Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate)
                            && CurrentTask.Header.ProjectType.Equals(ProjectType.OneClassLearning)
                            && CurrentTask.Header.CurrentAfterProcessingType
                                .Equals(TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate))
                        {
                            if (CurrentTask is TaskItemTrainAndEvaluateModel)
                            {
                                TaskItemTrainAndEvaluateModel tmpRefTask =
                                    (TaskItemTrainAndEvaluateModel)CurrentTask;
                                // The null-conditional read gives a nullable int. When
                                // AfterEvaluateSetting is null the comparison is false and the
                                // branch is skipped. Otherwise the index must fall between zero
                                // and the list length minus one; for example, with two sizes,
                                // index 1 is returned and index 2 is not.
                                if (tmpRefTask.AfterEvaluateSetting?.WindowSizeIndex >= 0
                                    && tmpRefTask.AfterEvaluateSetting.WindowSizeIndex < tmpRefTask.AfterEvaluateSetting.WindowSizeList.Count())
                                {
                                    return tmpRefTask
                                        .AfterEvaluateSetting.WindowSizeList[tmpRefTask
                                            .AfterEvaluateSetting.WindowSizeIndex];
                                }
                            }
                            else if (CurrentTask is TaskItemEvalModel)
                            {
                                TaskItemEvalModel tmpRefTask1 = (TaskItemEvalModel)CurrentTask;
                                // For an evaluation task the size comes from
                                // AfterEvaluateFilterSetting. A null setting makes the nullable
                                // comparison false, so the code falls through to null.
                                if (tmpRefTask1.AfterEvaluateFilterSetting?.WindowSizeIndex >= 0)
                                {
                                    return tmpRefTask1
                                        .AfterEvaluateFilterSetting.WindowSizeList[tmpRefTask1
                                            .AfterEvaluateFilterSetting.WindowSizeIndex];
                                }
                            }
                        }

                        return null;
                    case "AFTEREVAL_WINDOW_SIZE_VISIBLE":
                        if (CurrentTask.Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate)
                            && CurrentTask.Header.ProjectType.Equals(ProjectType.OneClassLearning)
                            && CurrentTask.Header.CurrentAfterProcessingType
                                .Equals(TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate))
                        {
                            return Visibility.Visible;
                        }

                        return Visibility.Collapsed;
                    case "AFTEREVAL_CLASS_FILTER":
                        // Class filters are returned only for a TaskItemTrainAndEvaluateModel
                        // whose process type is TrainAndAfterEvaluate. A null AfterEvaluateSetting
                        // gives null through the null-conditional access.
                        var tmpRefTask2 = CurrentTask as TaskItemTrainAndEvaluateModel;
                        if (tmpRefTask2 != null)
                        {
                            if (tmpRefTask2.Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate))
                            {
                                return tmpRefTask2.AfterEvaluateSetting?.ClassFilters;
                            }
                        }

                        return null;
                    case "AFTEREVAL_CLASS_FILTER_VISIBLE":
                            // The filter row is shown for TrainAndAfterEvaluate runs with instant
                            // evaluation on any project type except OneClassLearning. This
                            // condition is separate from the one that decides whether
                            // AFTEREVAL_CLASS_FILTER returns filters.
                            if(CurrentTask.Header.ProcessType.Equals(TaskProcessingTypes.TrainAndAfterEvaluate)
                            && CurrentTask.Header.ProjectType.Equals(ProjectType.OneClassLearning).Equals(false)
                            && CurrentTask.Header.CurrentAfterProcessingType
                                .Equals(TaskAfterEvaluateProcessingTypes.TrainAndInstantEvaluate))
                        {
                            return Visibility.Visible;
                        }


                        return Visibility.Collapsed;
                    default:
                        return null;
                }
            }
        }
    }
}
