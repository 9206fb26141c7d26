using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using DalmeDor.Model.Core;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DalmeDor.Model.Train
{
    /// <summary>
    /// Model to manage the paramters of detection training settings.
    /// </summary>
    public class DetectionParamModel : BaseTrainParamModel
    {
        /// <summary>
        /// The type of model.
        /// </summary>
        private DetectionModelTypes _ModelType;
        /// <summary>
        /// These setters raise PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public DetectionModelTypes ModelType
        {
            get => _ModelType;
            set { _ModelType = value; RaisePropertyChanged("ModelType"); }
        }

        /// <summary>
        /// The number of training epoch.
        /// </summary>
        private int? _Epochs = 100;
        public int? Epochs
        {
            get => _Epochs;
            set { _Epochs = value; RaisePropertyChanged("Epochs"); }
        }

        /// <summary>
        /// A boolean value to check if the Validation Set Ratio can be changed by user.
        /// </summary>
        private bool _IsEnableValidSetRatio = true;
        [JsonIgnore]
        public bool IsEnableValidSetRatio
        {
            get => _IsEnableValidSetRatio;
            set { _IsEnableValidSetRatio = value; RaisePropertyChanged("IsEnableValidSetRatio"); }
        }

        /// <summary>
        /// A boolean value to check if the Model(Epoch) Selection Percent can be changed by user.
        /// </summary>
        private bool _IsEnableModelSelection = true;
        [JsonIgnore]
        public bool IsEnableModelSelection
        {
            get => _IsEnableModelSelection;
            set { _IsEnableModelSelection = value; RaisePropertyChanged("IsEnableModelSelection"); }
        }


        /// <summary>
        /// A integer number to indicate the maximum Validation Set Ratio to be chosen.
        /// </summary>
        private int _MaxValidSetRatio = 100;
        [JsonIgnore]
        public int MaxValidSetRatio
        {
            get => _MaxValidSetRatio;
            set { _MaxValidSetRatio = value; RaisePropertyChanged("MaxValidSetRatio"); }
        }

        /// <summary>
        /// Validation Set Ratio ---> Validation Set number / Total number
        /// </summary>
        private int? _ValidSetRatio = 20;
        /// <summary>
        /// Percent of train plus validation images held for validation, 0 to 100;
        /// SetValidationRatio overwrites it.
        /// </summary>
        public int? ValidSetRatio
        {
            get => _ValidSetRatio;
            set { _ValidSetRatio = value; RaisePropertyChanged("ValidSetRatio"); }
        }

        /// <summary>
        /// The epoch higher than this setting is reserved. ex. the default value = 1 means the top 99% epoch will be selected as final model
        /// </summary>
        private int? _ModelSelection = 1;
        public int? ModelSelection
        {
            get => _ModelSelection;
            set { _ModelSelection = value; RaisePropertyChanged("ModelSelection"); }
        }

        /// <summary>
        /// The minimum epochs to achieve before early stopping is allowed.
        /// Note: The range of the value allowed = 0.0 ~ 100.0
        /// </summary>
        private double? _MinEpochs = 0;
        public double? MinEpochs
        {
            get => _MinEpochs;
            set { _MinEpochs = value; RaisePropertyChanged("MinEpochs"); }
        }

        /// <summary>
        /// The patience factor for early stopping. Higher for more endurance before early stopping.
        /// Note: The range of the value allowed = 0 ~ 100
        /// </summary>
        private long? _Patience = 0;
        public long? Patience
        {
            get => _Patience;
            set { _Patience = value; RaisePropertyChanged("Patience"); }
        }

        #region Advanced Settings -------------------------------------------------
        /// <summary>
        /// The capacity of the finalized model is to be training.  By default is set to "Normal".
        /// </summary>
        [JsonIgnore]
        private ObservableCollection<ModelCapacityTypes> _ModelCapacities = new ObservableCollection<ModelCapacityTypes>() { ModelCapacityTypes.Small, ModelCapacityTypes.Normal, ModelCapacityTypes.Large, ModelCapacityTypes.Extra_Large };
        [JsonIgnore]
        public ObservableCollection<ModelCapacityTypes> ModelCapacities => _ModelCapacities;

        private ModelCapacityTypes _ModelCapacity = ModelCapacityTypes.Normal;
        /// <summary>
        /// Written as the member name, so renaming a ModelCapacityTypes member breaks saved
        /// settings while reordering does not.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ModelCapacityTypes ModelCapacity
        {
            get => _ModelCapacity;
            set
            {
                _ModelCapacity = value;
                RaisePropertyChanged("ModelCapacity");
            }
        }

        private bool _IsEnableAnchorButton = true;
        public bool IsEnableAnchorButton
        {
            get => _IsEnableAnchorButton;
            set
            {
                _IsEnableAnchorButton = value;
                RaisePropertyChanged("IsEnableAnchorButton");
            }
        }

        /// <summary>
        /// A string array to show the configuration of Anchor boxes(widtth, height).
        /// </summary>
        private ObservableCollection<AnchorBoxSizeModel> _Anchors = new ObservableCollection<AnchorBoxSizeModel>() { };
        public ObservableCollection<AnchorBoxSizeModel> Anchors
        {
            get => _Anchors;
            set { _Anchors = value; RaisePropertyChanged("Anchors"); }
        }
        #endregion
        #region methodss
        public DetectionParamModel()
        {
        }
        /// <summary>
        /// Recomputes the validation controls from the current split. A null list restores the
        /// defaults and locks the control. With no validation images the user may pick up to 50,
        /// default 20. Otherwise the ratio is fixed from the existing split and locked. Null
        /// entries and images in other sets are not counted.
        /// </summary>
        public void SetValidationRatio(List<ImageModel> ImageList)
        {
            if (ImageList == null)
            {
                this.MaxValidSetRatio = 100;
                this.ValidSetRatio = 20;
                this.IsEnableValidSetRatio = false;
                return;
            }
            var TotalImages = ImageList.Count;
            var nTrain = ImageList.Count(img => img != null && img.Set == ImageSet.Train);
            var nVal = ImageList.Count(img => img != null && img.Set == ImageSet.Validation);

            if (nVal <= 0)  // Empty Validation Set
            {
                this.IsEnableValidSetRatio = true;
                this.MaxValidSetRatio = 50;

                this.ValidSetRatio = 20;
            }
            else
            {
                this.IsEnableValidSetRatio = false;
                this.MaxValidSetRatio = 100;
                // Example: 1 validation and 2 train images give 33.33, rounded to 33.3, then cast
                // to 33. The cast truncates, so 19.96 rounds to 20.0 and becomes 20, while 19.94
                // becomes 19.
                this.ValidSetRatio = (int)System.Math.Round(nVal / ((double)nVal + nTrain) * 100, 1);
            }
        }
        /// <summary>
        /// Overrride Clone method to pass by value. For deep copy only.
        /// * ATTENTION -> MemberwiseClone is a shadow copy. It also copies all pointers. --> fatal error.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // MemberwiseClone copies references, so the collections below are rebuilt; otherwise
            // the clone and the original would share and edit the same lists.
            var clonedOne = base.MemberwiseClone() as DetectionParamModel; // clonedOne is a shadow copy of [this].

            // Copy the non primitive things of this.
            clonedOne._ModelCapacities = new ObservableCollection<ModelCapacityTypes> { ModelCapacityTypes.Small, ModelCapacityTypes.Normal, ModelCapacityTypes.Large, ModelCapacityTypes.Extra_Large };
            clonedOne.ModelCapacity = this.ModelCapacity;

            clonedOne.Anchors = new ObservableCollection<AnchorBoxSizeModel>();
            foreach (var item in this.Anchors)
            {
                // A new AnchorBoxSizeModel per entry, so editing the clone's anchors leaves the
                // original's untouched.
                clonedOne.Anchors.Add(new AnchorBoxSizeModel(item.Width, item.Height));
            }

            return clonedOne;
        }
        
        #endregion
    }
}
