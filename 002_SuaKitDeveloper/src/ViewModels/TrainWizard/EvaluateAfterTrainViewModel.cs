/*
 * Prepares the filter used to evaluate a model right after training, and reacts when the user
 * checks or unchecks that option. The two commands are built lazily on first access and work on
 * any parameter object through reflection. Checking turns the object's IsEnableModelSelection off
 * and queues a warning plus a reset of ModelSelection to 1 when it is above 1. Unchecking turns
 * IsEnableModelSelection back on. Init resets EvaluateFilter according to the project's input type
 * and project type; EvaluateFilter starts as null and must be assigned first.
 */
using System;
using System.Reflection;
using CyteVel.ViewModels.Base;
using GalaSoft.MvvmLight.Command;
using DalmeDor;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;

namespace CyteVel.ViewModels.TrainWizard
{
    public class EvaluateAfterTrainViewModel : BaseViewModel
    {
        #region Property

        /// <summary>
        /// Created on first read through the ?? assignment and reused afterwards. Exceptions inside
        /// the handler are caught and ignored, so a parameter lacking the expected properties just
        /// leaves the remaining steps undone.
        /// </summary>
        public RelayCommand<object> CommandCheckAfterEvaluate { get { return (_CommandCheckAfterEvaluate) ?? (_CommandCheckAfterEvaluate = new RelayCommand<object>(param => {
            int ModelSelectionValue = 0;
            string strValue = string.Empty;
            if (param == null)
                return;

            try
            {
                // Model selection is disabled before ModelSelection is read. So even when that
                // property is missing or unparsable, the parameter ends up with
                // IsEnableModelSelection set to false.
                SetModelSelection(param, false);

                PropertyInfo oPropInfo = param.GetType().GetProperty("ModelSelection");
                if (oPropInfo == null)
                    return;

                // The value goes through ToString and int.TryParse, so any value that prints as an
                // integer works. For example, 3 gives "3", 3 > 1, and the warning is queued; 1 or
                // 0 is left as it is. A null value throws here and is swallowed by the catch.
                strValue = oPropInfo.GetValue(param).ToString();
                if (!int.TryParse(strValue, out ModelSelectionValue))
                    return;

                if (ModelSelectionValue > 1)
                {
                    // BeginInvoke queues the warning and the reset to 1 on the UI dispatcher. They
                    // run after this handler has returned and outside its try block.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                    {
                        Dialogs.DialogHelper.Instance.ShowWarning(2289);
                        oPropInfo.SetValue(param, 1);
                    }));
                }

            }
            catch (Exception)
            {
            }
        } , false)); } }
        private RelayCommand<object> _CommandCheckAfterEvaluate = null;

        /// <summary>
        /// Lazily created like the check command; it only re-enables model selection on the
        /// parameter.
        /// </summary>
        public RelayCommand<object> CommandUncheckAfterEvaluate { get { return (_CommandUncheckAfterEvaluate) ?? (_CommandUncheckAfterEvaluate = new RelayCommand<object>(param => {
            if (param == null)
                return;

            try
            {
                SetModelSelection(param, true);
            }
            catch (Exception)
            {
            }
        } , false)); } }
        private RelayCommand<object> _CommandUncheckAfterEvaluate = null;

        #endregion Property

        #region Model Filter

        public AfterEvaluateFilterModel EvaluateFilter
        {
            get
            {
                return _EvaluateFilter;
            }
            set
            {
                _EvaluateFilter = value;
                RaisePropertyChanged("EvaluateFilter");
            }
        }
        /// <summary>
        /// There is no default instance, so the owner has to assign a filter before calling Init.
        /// </summary>
        private AfterEvaluateFilterModel _EvaluateFilter = null;

        #endregion Model Filter

        #region Constructor

        public EvaluateAfterTrainViewModel()
        {

        }

        #endregion Constructor

        #region Init

        public void Init(ProjectUnitViewModel Project)
        {
            // Nothing is reset when the filter, the project or its ProjectInfo is missing.
            if (EvaluateFilter == null || Project == null || Project.ProjectInfo == null) return;

            // Single input handles classification, detection, segmentation and one-class learning.
            // Comparison and Multi handle only classification and detection, so any other
            // combination leaves the filter as it was. Every handled case evaluates on
            // TrainWithValidation, sets minimum width and height to 0 and threshold to 0.01, and
            // clears the project's AfterEvaluateFilter.ClassFilters.
            switch(Project.ProjectInfo.InputType)
            {
                case ImageInputType.Single:
                    //Image Model
                    switch(Project.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Classification:
                            //Evaluate Init
                            EvaluateFilter.IsAfterEvaluate = false;

                            EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            EvaluateFilter.AfterEvaluateSet = EvaluateSetTypes.TrainWithValidation;
                            EvaluateFilter.MinWidth = 0;
                            EvaluateFilter.MinHeight = 0;
                            EvaluateFilter.Threshold = 0.01;
                            Project.AfterEvaluateFilter.ClassFilters.Clear();
                            break;

                        case ProjectType.Detection:
                            //Evaluate Init
                            EvaluateFilter.IsAfterEvaluate = false;

                            // Detection filters by class plus minimum width and height, while
                            // classification and segmentation filter by class only.
                            EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            EvaluateFilter.AfterEvaluateSet = EvaluateSetTypes.TrainWithValidation;
                            EvaluateFilter.MinWidth = 0;
                            EvaluateFilter.MinHeight = 0;
                            EvaluateFilter.Threshold = 0.01;
                            Project.AfterEvaluateFilter.ClassFilters.Clear();
                            break;

                        case ProjectType.Segmentation:
                            //Evaluate Init
                            EvaluateFilter.IsAfterEvaluate = false;

                            EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            EvaluateFilter.AfterEvaluateSet = EvaluateSetTypes.TrainWithValidation;
                            EvaluateFilter.MinWidth = 0;
                            EvaluateFilter.MinHeight = 0;
                            EvaluateFilter.Threshold = 0.01;
                            Project.AfterEvaluateFilter.ClassFilters.Clear();
                            break;

                        // One-class learning is the only case that turns after-training evaluation
                        // on by default. It filters by window size, with WindowSizeIndex 1.
                        case ProjectType.OneClassLearning:
                            //Evaluate Init
                            EvaluateFilter.IsAfterEvaluate = true;

                            EvaluateFilter.FilterMode = EvaluateFilterModes.WindowSize;
                            EvaluateFilter.AfterEvaluateSet = EvaluateSetTypes.TrainWithValidation;
                            EvaluateFilter.WindowSizeIndex = 1;

                            EvaluateFilter.MinWidth = 0;
                            EvaluateFilter.MinHeight = 0;
                            EvaluateFilter.Threshold = 0.01;
                            Project.AfterEvaluateFilter.ClassFilters.Clear();
                            break;
                    }
                    break;


                // Comparison and Multi inputs use the same settings as the Single classification
                // and detection cases.
                case ImageInputType.Comparison:
                    //PT + Image Model
                    switch(Project.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Classification:
                            //Evaluate Init
                            EvaluateFilter.IsAfterEvaluate = false;

                            EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            EvaluateFilter.AfterEvaluateSet = EvaluateSetTypes.TrainWithValidation;
                            EvaluateFilter.MinWidth = 0;
                            EvaluateFilter.MinHeight = 0;
                            EvaluateFilter.Threshold = 0.01;
                            Project.AfterEvaluateFilter.ClassFilters.Clear();
                            break;

                        case ProjectType.Detection:
                            //Evaluate Init
                            EvaluateFilter.IsAfterEvaluate = false;

                            EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            EvaluateFilter.AfterEvaluateSet = EvaluateSetTypes.TrainWithValidation;
                            EvaluateFilter.MinWidth = 0;
                            EvaluateFilter.MinHeight = 0;
                            EvaluateFilter.Threshold = 0.01;
                            Project.AfterEvaluateFilter.ClassFilters.Clear();
                            break;

                    }
                    break;

                case ImageInputType.Multi:
                    //PT + WF Model
                    switch (Project.ProjectInfo.ProjectType)
                    {
                        case ProjectType.Classification:
                            //Evaluate Init
                            EvaluateFilter.IsAfterEvaluate = false;

                            EvaluateFilter.FilterMode = EvaluateFilterModes.Classes;
                            EvaluateFilter.AfterEvaluateSet = EvaluateSetTypes.TrainWithValidation;
                            EvaluateFilter.MinWidth = 0;
                            EvaluateFilter.MinHeight = 0;
                            EvaluateFilter.Threshold = 0.01;
                            Project.AfterEvaluateFilter.ClassFilters.Clear();
                            break;

                        case ProjectType.Detection:
                            //Evaluate Init
                            EvaluateFilter.IsAfterEvaluate = false;

                            EvaluateFilter.FilterMode = EvaluateFilterModes.ClassesMinWH;
                            EvaluateFilter.AfterEvaluateSet = EvaluateSetTypes.TrainWithValidation;
                            EvaluateFilter.MinWidth = 0;
                            EvaluateFilter.MinHeight = 0;
                            EvaluateFilter.Threshold = 0.01;
                            Project.AfterEvaluateFilter.ClassFilters.Clear();
                            break;

                    }
                    break;
            }
        }

        #endregion Init

        /// <summary>
        /// Sets a bool property named IsEnableModelSelection on obj by reflection; an object
        /// without that property is left untouched. obj must be non-null, which both commands check
        /// before calling.
        /// </summary>
        public void SetModelSelection(object obj, bool bSet)
        {
            PropertyInfo oPropInfo = obj.GetType().GetProperty("IsEnableModelSelection");

            if (oPropInfo == null)
                return;

            oPropInfo.SetValue(obj, bSet);
        }
    }
}
