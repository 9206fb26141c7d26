/*
 * Training parameters for one segmentation setup, exposed as bindable properties that each raise
 * PropertyChanged when set. Choosing PatchSizeIndex writes the matching label into PatchSize, and
 * GetPatchSize turns the index into a pixel edge. SetValidationRatio derives the validation
 * percentage and whether it is editable from how the images are split, and
 * SetTrainingWithAllPatchSizeAndCapacity toggles the enable flags. The option lists and the
 * validation UI limits are JsonIgnore, so only the chosen values and the remaining flags are
 * saved; Clone gives the copy its own option lists.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using DalmeDor.Model.Core;
using DalmeDor.Model.ProjectData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalmeDor.Model.Train
{
    public class SegmentationOclParamModel : BaseTrainParamModel
    {
        private bool _IsEnablePatchSize = true;
        public bool IsEnablePatchSize
        {
            get { return _IsEnablePatchSize; }
            set
            {
                _IsEnablePatchSize = value;
                RaisePropertyChanged("IsEnablePatchSize");
            }
        }

        /// <summary>
        /// Starts empty even though PatchSizeIndex starts at 1; it is filled only when the
        /// PatchSizeIndex setter runs or when it is set directly.
        /// </summary>
        private string _PatchSize = string.Empty;
        public string PatchSize
        {
            get { return _PatchSize; }
            set { Set(ref _PatchSize, value); }
        }

        /// <summary>
        /// Display labels whose order matches the index cases in GetPatchSize.
        /// </summary>
        private List<string> _PatchSizeList = new List<string>() { "32x32", "64x64", "96x96", "128x128" };
        [JsonIgnore]
        public List<string> PatchSizeList
        {
            get { return _PatchSizeList; }
            set
            {
                _PatchSizeList = value;
                RaisePropertyChanged("PatchSizeList");
            }
        }

        /// <summary>
        /// The value must be a valid index into PatchSizeList, or the list indexer throws after the
        /// index has been stored and announced. Example: 2 sets PatchSize to "96x96".
        /// </summary>
        private int _PatchSizeIndex = 1;
        public int PatchSizeIndex
        {
            get { return _PatchSizeIndex; }
            set
            {
                _PatchSizeIndex = value;
                RaisePropertyChanged("PatchSizeIndex");
                PatchSize = PatchSizeList[value];
            }
        }

        private int? _Stride = 50;
        public int? Stride
        {
            get { return _Stride; }
            set
            {
                _Stride = value;
                RaisePropertyChanged("Stride");
            }
        }


        private bool _IsEnableEpochs = true;
        public bool IsEnableEpochs
        {
            get { return _IsEnableEpochs; }
            set
            {
                _IsEnableEpochs = value;
                RaisePropertyChanged("IsEnableEpochs");
            }
        }

        private int? _Epochs = 100;
        public int? Epochs
        {
            get { return _Epochs; }
            set
            {
                _Epochs = value;
                RaisePropertyChanged("Epochs");
            }
        }

        private bool _IsEnableValidSetRatio = true;
        [JsonIgnore]
        public bool IsEnableValidSetRatio
        {
            get { return _IsEnableValidSetRatio; }
            set
            {
                _IsEnableValidSetRatio = value;
                RaisePropertyChanged("IsEnableValidSetRatio");
            }
        }

        private bool _IsEnableModelSelection = true;
        [JsonIgnore]
        public bool IsEnableModelSelection
        {
            get { return _IsEnableModelSelection; }
            set
            {
                _IsEnableModelSelection = value;
                RaisePropertyChanged("IsEnableModelSelection");
            }
        }

        private int _MaxValidSetRatio = 100;
        [JsonIgnore]
        public int MaxValidSetRatio
        {
            get { return _MaxValidSetRatio; }
            set
            {
                _MaxValidSetRatio = value;
                RaisePropertyChanged("MaxValidSetRatio");
            }
        }

        private int? _ValidSetRatio = 20;
        public int? ValidSetRatio
        {
            get { return _ValidSetRatio; }
            set
            {
                _ValidSetRatio = value;
                RaisePropertyChanged("ValidSetRatio");
            }
        }

        private int? _ModelSelection = 1;
        public int? ModelSelection
        {
            get { return _ModelSelection; }
            set
            {
                _ModelSelection = value;
                RaisePropertyChanged("ModelSelection");
            }
        }

        private double? _MinEpochs = 0;
        public double? MinEpochs
        {
            get { return _MinEpochs; }
            set
            {
                _MinEpochs = value;
                RaisePropertyChanged("MinEpochs");
            }
        }

        private long? _Patience = 0;
        public long? Patience
        {
            get { return _Patience; }
            set
            {
                _Patience = value;
                RaisePropertyChanged("Patience");
            }
        }

        private bool _IsEnableModelCapacity = true;
        public bool IsEnableModelCapacity
        {
            get { return _IsEnableModelCapacity; }
            set
            {
                _IsEnableModelCapacity = value;
                RaisePropertyChanged("IsEnableModelCapacity");
            }
        }

        /// <summary>
        /// Options offered for capacity; a fresh instance lists three of them, without Extra_Large.
        /// </summary>
        private ObservableCollection<ModelCapacityTypes> _ModelCapacities = new ObservableCollection<ModelCapacityTypes> {
            ModelCapacityTypes.Small,
            ModelCapacityTypes.Normal,
            ModelCapacityTypes.Large
        };
        [JsonIgnore]
        public ObservableCollection<ModelCapacityTypes> ModelCapacities
        {
            get { return _ModelCapacities; }
        }

        private ModelCapacityTypes _ModelCapacity = ModelCapacityTypes.Normal;
        /// <summary>
        /// Saved as the enum name rather than its number, through StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ModelCapacityTypes ModelCapacity
        {
            get { return _ModelCapacity; }
            set
            {
                _ModelCapacity = value;
                RaisePropertyChanged("ModelCapacity");
            }
        }

        public SegmentationOclParamModel()
        {
        }

        /// <summary>
        /// A null list sets the ratio to 20 with limit 100 and turns editing off. If any image is
        /// already in the Validation set, editing is turned off and the ratio follows the existing
        /// split: 2 validation and 8 train give 2/10*100 = 20, while 1 and 2 give 33.33, which is
        /// rounded to 33.3 and cast to 33. With no validation images, editing is on, capped at 50
        /// and reset to 20. Null entries and images in other sets are not counted.
        /// </summary>
        public void SetValidationRatio(List<ImageModel> ImageList)
        {
            if (ImageList == null)
            {
                MaxValidSetRatio = 100;
                ValidSetRatio = 20;
                IsEnableValidSetRatio = false;
                return;
            }
            int allCount = ImageList.Count;
            int trainCnt = ImageList.Count(img => img != null && img.Set == ImageSet.Train);
            int valCnt = ImageList.Count(img => img != null && img.Set == ImageSet.Validation);
            if (valCnt > 0)
            {
                IsEnableValidSetRatio = false;
                MaxValidSetRatio = 100;
                ValidSetRatio = (int)Math.Round(((double)valCnt / ((double)trainCnt + (double)valCnt)) * 100.0, 1);
            }
            else
            {
                IsEnableValidSetRatio = true;
                MaxValidSetRatio = 50;
                ValidSetRatio = 20;
            }
        }

        /// <summary>
        /// Patch size and capacity follow the argument, but the epochs flag is cleared in both
        /// cases.
        /// </summary>
        public void SetTrainingWithAllPatchSizeAndCapacity(bool IsEnable)
        {
            IsEnablePatchSize = IsEnable;
            IsEnableEpochs = false;
            IsEnableModelCapacity = IsEnable;
        }

        /// <summary>
        /// Maps the index to a square edge in pixels: 0 to 32, 1 to 64, 2 to 96 and 3 to 128. Any
        /// other index gives 64, the same as the default index 1.
        /// </summary>
        public int GetPatchSize()
        {
            switch (PatchSizeIndex)
            {
                case 0:
                    return 32;
                case 1:
                    return 64;
                case 2:
                    return 96;
                case 3:
                    return 128;
            }
            return 64;
        }

        /// <summary>
        /// MemberwiseClone copies every field, so reference fields would otherwise be shared. The
        /// capacity collection and the patch-size list are rebuilt so that edits to the clone's
        /// options leave the original's untouched. The clone's capacity collection holds four
        /// entries including Extra_Large. Reassigning ModelCapacity raises its change notification
        /// on the clone.
        /// </summary>
        public override object Clone()
        {
            var clonedModel = this.MemberwiseClone() as SegmentationOclParamModel;
            clonedModel._ModelCapacities = new ObservableCollection<ModelCapacityTypes> {
            ModelCapacityTypes.Small,
            ModelCapacityTypes.Normal,
            ModelCapacityTypes.Large,
            ModelCapacityTypes.Extra_Large
            };
            clonedModel.ModelCapacity = ModelCapacity;
            clonedModel.PatchSizeList = new List<string>();
            foreach (var item in PatchSizeList)
            {
                clonedModel.PatchSizeList.Add(item);
            }
            return clonedModel;
        }
    }
}
