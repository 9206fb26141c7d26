/*
 * Holds the data of a training task item: a header with the project's identity, paths, progress,
 * timing and state, plus the augmentation, parameter, class and image settings. Most settable
 * properties go through MvvmLight's Set, which raises PropertyChanged only when the new value
 * differs from the stored one. GetRunMessageMode on the header maps the task's ProcessType to a
 * ModeType. For combined train-then-evaluate tasks it uses either the caller's flags or the
 * current after-processing phase.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using OxyPlot;
using DalmeDor;
using DalmeDor.Message;
using DalmeDor.Model;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Model.Train;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace DalmeDor.Model.Task
{
    public class TaskItemTrainModel : BaseTaskItemModel
    {
        /// <summary>
        /// Every new instance gets a fresh Guid; a caller or deserializer can overwrite it through
        /// the setter.
        /// </summary>
        public override Guid TaskItemID { get; set; } = System.Guid.NewGuid();

        private TaskItemHeaderModel        _Header;
        public override TaskItemHeaderModel Header { get { return _Header; } set { Set(ref _Header, value); } }

        private AugDataModel               _AugmentationSetting;
        /// <summary>
        /// Set compares the stored reference, so assigning a different AugDataModel (such as a
        /// Clone result) notifies. Changing flags inside the current object notifies only through
        /// that object's own events.
        /// </summary>
        public  AugDataModel AugmentationSetting { get { return _AugmentationSetting; } set { Set(ref _AugmentationSetting, value); } }


        private BaseTrainParamModel        _ParameterSetting;
        public BaseTrainParamModel ParameterSetting { get { return _ParameterSetting; } set { Set(ref _ParameterSetting, value); } }

        private List<ClassModel>           _ClassesSetting;
        /// <summary>
        /// These are plain Lists, so adding or removing items raises nothing; only replacing the
        /// whole list notifies.
        /// </summary>
        public  List<ClassModel> ClassesSetting { get { return _ClassesSetting; } set { Set(ref _ClassesSetting, value); } }

        private List<ImageModel>           _ImageListReference;
        public List<ImageModel> ImageListReference { get { return _ImageListReference; } set { Set(ref _ImageListReference, value); } }

        private AfterEvaluateFilterModel   _AfterEvaluateSetting;

        public AfterEvaluateFilterModel AfterEvaluateSetting { get { return _AfterEvaluateSetting; } set { Set(ref _AfterEvaluateSetting, value); } }

        /// <summary>
        /// A plain auto-property that starts as an empty list and has no change notification.
        /// </summary>
        public List<String> ImageFirtNames { get; set; } = new List<string>();
    }

    public class TaskItemHeaderModel : ObservableObject
    {
        /// <summary>
        /// The backing field declared below defaults to Classification.
        /// </summary>
        public ProjectType ProjectType
        {
            get { return _ProjectType; }
            set
            {
                Set(ref _ProjectType, value);
            }
        }

        private bool _IsLNDForClassfication;
        public bool IsLNDForClassfication { get => _IsLNDForClassfication; set => Set(ref _IsLNDForClassfication, value); }

        private ProjectType _ProjectType = ProjectType.Classification;

        private ImageInputType _InputType;
        public ImageInputType InputType { get { return _InputType; } set { Set(ref _InputType, value); } }

        private ObservableCollection<DataPoint> _Datas= new ObservableCollection<DataPoint>();

        public ObservableCollection<DataPoint> Datas { get { return _Datas; } set { Set(ref _Datas, value); } }

        /// <summary>
        /// The builder is public and StatusLogText is read from it on demand. Appending to the
        /// builder raises no PropertyChanged, and if the builder is set to null the text reads
        /// null.
        /// </summary>
        public StringBuilder _StatusLogText = new StringBuilder();

        public string StatusLogText { get { return _StatusLogText?.ToString(); } }

        private Guid _ProjectKey = Guid.Empty;
        public Guid ProjectKey { get { return _ProjectKey; } set { Set(ref _ProjectKey, value); } }

        /// <summary>
        /// Starts as Guid.Empty and, unlike its neighbours, raises no change notification.
        /// </summary>
        public Guid ConnectedAfterEvalTaskItemID { get; set; } = Guid.Empty;

        private string _ProjectName = string.Empty;
        public string ProjectName { get { return _ProjectName; } set { Set(ref _ProjectName, value); } }

        private string _ProjectDirPath = String.Empty;
        public string ProjectDirPath { get { return _ProjectDirPath; } set { Set(ref _ProjectDirPath, value); } }

        private string _ModelDirPath = String.Empty;
        public string ModelDirPath { get { return _ModelDirPath; } set { Set(ref _ModelDirPath, value); } }

        private string _EvaluateTargetTrainModelKey = String.Empty;
        public string EvaluateTargetTrainModelKey { get { return _EvaluateTargetTrainModelKey; } set { Set(ref _EvaluateTargetTrainModelKey, value); } }

        private TaskProcessingTypes     _ProcessType;
        public TaskProcessingTypes      ProcessType             {
            get
            {
                return _ProcessType;
            }
            set
            {
                Set(ref _ProcessType, value);
            }
        }

        private TaskAfterEvaluateProcessingTypes _CurrentAfterProcessingType;
        public TaskAfterEvaluateProcessingTypes CurrentAfterProcessingType 
        {
            get { return _CurrentAfterProcessingType; }
            set { Set(ref _CurrentAfterProcessingType, value); }
        }

        /// <summary>
        /// Starts at 1 rather than 0.
        /// </summary>
        private int _ImageGroupCount = 1;
        public int ImageGroupCount { get { return _ImageGroupCount; } set { Set(ref _ImageGroupCount, value); } }

        private int _ProcessValue                 = 0;
        public  int ProcessValue { get { return _ProcessValue; } set { Set(ref _ProcessValue, value); } }

        /// <summary>
        /// ProcessValue, ProcessMaxValue and ProcessPercent are stored separately; nothing here
        /// derives the percent from value and max.
        /// </summary>
        private int _ProcessMaxValue              = 100;
        public  int ProcessMaxValue { get { return _ProcessMaxValue; } set { Set(ref _ProcessMaxValue, value); } }

        private int _ProcessPercent               = 0;
        public  int ProcessPercent { get { return _ProcessPercent; } set { Set(ref _ProcessPercent, value); } }

        private TaskProcessStates       _State;
        public  TaskProcessStates State { get { return _State; } set { Set(ref _State, value); } }

        /// <summary>
        /// StartTime and CompleteTime stay null until they are assigned.
        /// </summary>
        private DateTime?               _StartTime;        
        public DateTime?                StartTime               { get { return _StartTime; }        set { Set(ref _StartTime, value); } }

        private DateTime?               _CompleteTime;
        public DateTime?                CompleteTime            { get { return _CompleteTime; }     set { Set(ref _CompleteTime, value); } }

        private string _RemainTime = String.Empty;
        public string RemainTime { get { return _RemainTime; } set { Set(ref _RemainTime, value); } }


        private NetworkSizeModes _TrainNetSizeMode;
        public NetworkSizeModes TrainNetSizeMode { get { return _TrainNetSizeMode; } set { Set(ref _TrainNetSizeMode, value); } }

        

        private string _TrainNetSizeString = string.Empty;
        public string TrainNetSizeString { get { return _TrainNetSizeString; } set { Set(ref _TrainNetSizeString, value); } }

        /// <summary>
        /// The second flag matters only when the first is true. Example: for TrainAndAfterEvaluate
        /// with the default arguments, CurrentAfterProcessingType Train gives TrainAndEval_Train
        /// and any other phase gives TrainAndEval_Eval. The method is virtual, so derived headers
        /// may map modes differently.
        /// </summary>
        public virtual ModeType GetRunMessageMode(bool IsTrainAndAfterEvaluateUserMode = false, bool IsTrainAndAfterEvaluateModeToTrain = true)
        {
            switch (this.ProcessType)
            {
                case TaskProcessingTypes.Train:                         return ModeType.Train;
                case TaskProcessingTypes.Evaluate:                      return ModeType.Eval;
                case TaskProcessingTypes.TrainAndAfterEvaluate: 
                    {
                        // In user mode the caller's second flag alone picks the phase, and
                        // CurrentAfterProcessingType is ignored.
                        if (IsTrainAndAfterEvaluateUserMode == true)
                        {
                            if (IsTrainAndAfterEvaluateModeToTrain == true)
                                return ModeType.TrainAndEval_Train;
                            else
                                return ModeType.TrainAndEval_Eval;
                        }
                        else
                        {
                            if (CurrentAfterProcessingType == TaskAfterEvaluateProcessingTypes.Train)
                                return ModeType.TrainAndEval_Train;
                            else
                                return ModeType.TrainAndEval_Eval;
                        }
                    }
                // Any ProcessType not named in the switch falls through to Unknown.
                case TaskProcessingTypes.LabelNoiseDetection:           return ModeType.LabelNoise;
            }

            return ModeType.Unknown;
        }
    }
}
