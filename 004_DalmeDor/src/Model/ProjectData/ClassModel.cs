/*
 * Describes one label class of a project: identity, display color and opacity, per-set image
 * counts, training weights, evaluation-wizard filter settings and ranking lists. Most setters
 * raise PropertyChanged for binding; PrimaryKey and IsSelected do not, and the rank lists are
 * plain auto-properties. Clone makes the shallow copy that ClassInfoModel uses to hand out
 * detached class lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using TalmeVo.Localization;

namespace DalmeDor.Model.ProjectData
{
    public class ClassModel : ObservableObject, IClass, ICloneable
    {
        public ClassModel()
        {

        }

        private int _num;
        private string _name;
        private string _color;
        private double _opacity;
        private ClassType _classType;
        private bool _isSelected;
        private int _trainImageCount;
        private int _validationImageCount;
        private int _testImageCount;
        private EvaluateFilterOperatorTypes _EvalWizardFilterOperator;
        private double _EvalWizardProbability;
        private bool _UseEvalWizardMinWidthAndHeight;
        private int _EvalWizardMinWidth;
        private int _EvalWizardMinHeight;

        private System.Guid _primaryKey;
        /// <summary>
        /// ClassInfoModel matches on PrimaryKey to write weights back from copies; changing it
        /// raises no notification.
        /// </summary>
        public System.Guid PrimaryKey { get => _primaryKey; set => _primaryKey = value; }
        public int Num { get => _num; set { _num = value; RaisePropertyChanged(nameof(this.Num)); } }
        public string Name { get => _name; set { _name = value; RaisePropertyChanged(nameof(this.Name)); } }
        public string Color
        {
            get => _color;
            set
            {
                // Makes the stored color always start with '#': 'FF0000' is stored as '#FF0000'
                // and '#FF0000' is kept as it is. A null value throws on StartsWith.
                if (!value.StartsWith("#"))
                {
                    value = "#" + value;
                }
                _color = value;
                RaisePropertyChanged(nameof(this.Color));
            }
        }
        public double Opacity { get => _opacity; set { _opacity = value; RaisePropertyChanged(nameof(this.Opacity)); } }
        public ClassType ClassType { get => _classType; set { _classType = value; RaisePropertyChanged(nameof(this.ClassType)); } }       
        /// <summary>
        /// Raises no notification, so a view bound to IsSelected does not see changes made in code.
        /// </summary>
        public bool IsSelected { get => _isSelected; set => _isSelected = value; }
        public int TrainImageCount { get => _trainImageCount; set { _trainImageCount = value; RaisePropertyChanged(nameof(this.TrainImageCount)); } }
        public int ValidationImageCount { get => _validationImageCount; set { _validationImageCount = value; RaisePropertyChanged(nameof(this.ValidationImageCount)); } }
        public int TestImageCount { get => _testImageCount; set { _testImageCount = value; RaisePropertyChanged(nameof(this.TestImageCount)); } }

        private double _minScore;
        public double MinScore { get => _minScore; set { _minScore = value; RaisePropertyChanged(nameof(this.MinScore)); } }
        /// <summary>
        /// Plain lists with no notification; Clone shares them between the original and the copy.
        /// </summary>
        public List<double> posRankList { get; set; }
        public List<double> negRankList { get; set; }
        public List<double> uncerRankList { get; set; }

        /// <summary>
        /// Both weights start at 1; TrainWizardClassWeight is nullable, so null is a valid value
        /// distinct from 1.
        /// </summary>
        private int _weight = 1;
        public int Weight { get => _weight; set { _weight = value; RaisePropertyChanged(nameof(this.Weight)); } }

        private int? _TrainWizardClassWeight = 1;
        public int? TrainWizardClassWeight { get => _TrainWizardClassWeight; set { _TrainWizardClassWeight = value; RaisePropertyChanged(nameof(this.TrainWizardClassWeight)); } }

        /// <summary>
        /// Excluded from JSON and rebuilt on every read; it offers only AND and OR as choices for
        /// EvalWizardFilterOperator.
        /// </summary>
        [JsonIgnore]
        public EvaluateFilterOperatorTypes[] EvalWizardFilterOperators { get => new EvaluateFilterOperatorTypes[] { EvaluateFilterOperatorTypes.AND, EvaluateFilterOperatorTypes.OR }; }
        public EvaluateFilterOperatorTypes EvalWizardFilterOperator { get => _EvalWizardFilterOperator; set { _EvalWizardFilterOperator = value; RaisePropertyChanged(nameof(this.EvalWizardFilterOperator)); } }
        public double EvalWizardProbability { get => _EvalWizardProbability; set { _EvalWizardProbability = value; RaisePropertyChanged(nameof(this.EvalWizardProbability)); } }
        private double _EvalWizardUncertainty = 1;
        public double EvalWizardUncertainty { get => _EvalWizardUncertainty; set { _EvalWizardUncertainty = value; RaisePropertyChanged(nameof(this.EvalWizardUncertainty)); } }
        public bool UseEvalWizardMinWidthAndHeight { get => _UseEvalWizardMinWidthAndHeight; set { _UseEvalWizardMinWidthAndHeight = value; RaisePropertyChanged(nameof(this.UseEvalWizardMinWidthAndHeight)); } }
        public int EvalWizardMinWidth { get => _EvalWizardMinWidth; set { _EvalWizardMinWidth = value; RaisePropertyChanged(nameof(this.EvalWizardMinWidth)); } }
        public int EvalWizardMinHeight { get => _EvalWizardMinHeight; set { _EvalWizardMinHeight = value; RaisePropertyChanged(nameof(this.EvalWizardMinHeight)); } }

        /// <summary>
        /// MemberwiseClone copies every field as it is: value fields are independent afterwards,
        /// while the three rank lists are shared references.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
