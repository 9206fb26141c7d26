/*
 * Holds the training parameters for this classification variant and exposes them for data binding
 * and JSON. Each setter stores its value and raises a change notification. The two enable flags,
 * MaxValidSetRatio and the capacity list are marked JsonIgnore and stay out of the JSON, and
 * ModelCapacity is written as its enum name. SetValidationRatio derives the validation-ratio
 * controls from an image list, and Clone returns a copy that owns its own capacity list.
 */
namespace DalmeDor.Model.Train
{
    using DalmeDor.Model.Core;
    using DalmeDor.Model.ProjectData;
    using Newtonsoft.Json;
    using GalaSoft.MvvmLight;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class ClassficationICParamModel : BaseTrainParamModel
    {
        /// <summary>
        /// Defaults are 100 epochs, a 20 percent validation ratio with a cap of 100, model
        /// selection 1, and zero for MinEpochs and Patience. The nullable types also allow null.
        /// </summary>
        private int? _Epochs = 100;
        private bool _IsEnableValidSetRatio = true;
        private bool _IsEnableModelSelection = true;
        private int _MaxValidSetRatio = 100;
        private int? _ValidSetRatio = 20;
        private int? _ModelSelection = 1;
        private double? _MinEpochs = 0;
        private long? _Patience = 0;
        /// <summary>
        /// The four capacities offered as choices. Nothing here checks that ModelCapacity is one of
        /// them.
        /// </summary>
        private ObservableCollection<ModelCapacityTypes> _ModelCapacities = new ObservableCollection<ModelCapacityTypes>() { ModelCapacityTypes.Small, ModelCapacityTypes.Normal, ModelCapacityTypes.Large, ModelCapacityTypes.Extra_Large };
        private ModelCapacityTypes _ModelCapacity = ModelCapacityTypes.Normal;

        /// <summary>
        /// Epochs (default = 100)
        /// </summary>
        public int? Epochs
        {
            get
            {
                return _Epochs;
            }

            set
            {
                _Epochs = value;
                RaisePropertyChanged("Epochs");
            }
        }

        /// <summary>
        /// True, if MaxValidSetRatio is enable
        /// </summary>
        [JsonIgnore]
        public bool IsEnableValidSetRatio
        {
            get
            {
                return _IsEnableValidSetRatio;
            }

            set
            {
                _IsEnableValidSetRatio = value;
                RaisePropertyChanged("IsEnableValidSetRatio");
            }
        }

        /// <summary>
        /// True, if Model Selection is enable
        /// </summary>
        [JsonIgnore]
        public bool IsEnableModelSelection
        {
            get
            {
                return _IsEnableModelSelection;
            }

            set
            {
                _IsEnableModelSelection = value;
                RaisePropertyChanged("IsEnableModelSelection");
            }
        }

        [JsonIgnore]
        public int MaxValidSetRatio
        {
            get
            {
                return _MaxValidSetRatio;
            }

            set
            {
                _MaxValidSetRatio = value;
                RaisePropertyChanged("MaxValidSetRatio");
            }
        }

        public int? ValidSetRatio
        {
            get
            {
                return _ValidSetRatio;
            }

            set
            {
                _ValidSetRatio = value;
                RaisePropertyChanged("ValidSetRatio");
            }
        }

        public int? ModelSelection
        {
            get
            {
                return _ModelSelection;
            }

            set
            {
                _ModelSelection = value;
                RaisePropertyChanged("ModelSelection");
            }
        }

        public double? MinEpochs
        {
            get
            {
                return _MinEpochs;
            }

            set
            {
                _MinEpochs = value;
                RaisePropertyChanged("MinEpochs");
            }
        }

        public long? Patience
        {
            get
            {
                return _Patience;
            }

            set
            {
                _Patience = value;
                RaisePropertyChanged("Patience");
            }
        }

        /// <summary>
        /// ModelCapacityTypes
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<ModelCapacityTypes> ModelCapacities
        {
            get { return _ModelCapacities; }
        }

        /// <summary>
        /// Model Capacity
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ModelCapacityTypes ModelCapacity
        {
            get
            {
                return _ModelCapacity;
            }

            set
            {
                _ModelCapacity = value;
                RaisePropertyChanged("ModelCapacity");
            }
        }

        public ClassficationICParamModel()
        {
            
        }

        /// <summary>
        /// Sets the ratio, its cap and whether the user may edit it, based on how the images are
        /// already split between the Train and Validation sets.
        /// </summary>
        public void SetValidationRatio(List<ImageModel> ImageList)
        {
            // A null list gives a ratio of 20 with a cap of 100 and a locked control.
            if (ImageList == null)
            {
                MaxValidSetRatio = 100;
                ValidSetRatio = 20;
                IsEnableValidSetRatio = false;
                return;
            }

            // Null entries and images in any set other than Train or Validation are left out of
            // both counts.
            int imgtrain = ImageList.Count(img => img != null && img.Set == ImageSet.Train);
            int imgvalidation = ImageList.Count(img => img != null && img.Set == ImageSet.Validation);

            // With no validation images yet, the user may choose a ratio, capped at 50 and
            // starting at 20.
            if (imgvalidation <= 0) //no validation is exist
            {
                IsEnableValidSetRatio = true;
                MaxValidSetRatio = 50;
                ValidSetRatio = 20;
            }
            else
            {
                // Validation images already exist, so the ratio is fixed to their current share
                // and the control is locked.
                IsEnableValidSetRatio = false;
                MaxValidSetRatio = 100;

                // imgvalidation is at least 1 here, so the divisor is never zero. For example, 1
                // validation and 2 training images give 33.33, which rounds to 33.3 and casts to
                // 33. A split of 2 and 1 gives 66.67, then 66.7, then 66, so the int cast drops
                // the one decimal.
                double existratio = (double)imgvalidation / (imgvalidation + imgtrain) * 100.0;
                ValidSetRatio = (int)Math.Round(existratio, 1);
                return;
            }
        }

        public override object Clone()
        {
            // MemberwiseClone copies every field, including the reference to the capacity list.
            // Without the next line, both objects would share one collection.
            ClassficationICParamModel retPamam = this.MemberwiseClone() as ClassficationICParamModel;

            retPamam._ModelCapacities = new ObservableCollection<ModelCapacityTypes>() { ModelCapacityTypes.Small, ModelCapacityTypes.Normal, ModelCapacityTypes.Large, ModelCapacityTypes.Extra_Large };
            // Reassigns the copied value through the setter, which raises a change notification on
            // the new object.
            retPamam.ModelCapacity = this.ModelCapacity;

            return retPamam;
        }

    }
}
