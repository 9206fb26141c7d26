/*
 * Training-setup data. SizeModel and TrainReserveModel are bindable objects whose setters always
 * raise PropertyChanged. TrainReserveModel gathers the settings of one reserved training run,
 * links its TrainModel and TrainContinuousModel, and exposes the continuous model through a
 * collection view for list controls. NetworkDataModel holds the network input height, width and
 * channels, and GetNetworkDataModel derives them from a set of images. TrainSaveModel is a plain
 * record of a saved model's name, identifier, best epoch and loss, and timing.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using DalmeDor.Model.ProjectData;
using System.Linq;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class SizeModel : ObservableObject
    {
        private double _width;
        private double _height;
        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }
        public double Height
        {
            get => _height;
            set
            {
                _height = value;
                RaisePropertyChanged(nameof(Height));
            }
        }

        /// <summary>
        /// Assigns through the setters, so both properties raise PropertyChanged during
        /// construction.
        /// </summary>
        public SizeModel(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }

    public class NetworkDataModel : ICloneable
    {
        public ulong NetworkH { get; set; }
        public ulong NetworkW { get; set; }
        public ulong NetworkC { get; set; }

        public NetworkDataModel(ulong h, ulong w, ulong c)
        {
            this.NetworkH = h;
            this.NetworkW = w;
            this.NetworkC = c;
        }

        /// <summary>
        /// MemberwiseClone gives a full copy here because all three fields are ulong values.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// Width comes first: NetworkW 640 and NetworkH 480 give "640 X 480".
        /// </summary>
        public string TrainNetSizeString
        {
            get
            {
                return String.Format("{0} X {1}", NetworkW, NetworkH);
            }
        }

        /// <summary>
        /// Takes the input size from the images' ROIs, falling back to full image sizes. First
        /// throws InvalidOperationException on an empty sequence. imageList is enumerated several
        /// times, so it must yield the same items on each pass.
        /// </summary>
        public static NetworkDataModel GetNetworkDataModel(IEnumerable<ImageModel> imageList, ProjectInfoModel projectInfo)
        {
            //input size
            var firstImage = imageList.First();
            var maxWidth = imageList.Max(img => img.ROI.Width);
            var maxHeight = imageList.Max(img => img.ROI.Height);
            // The channel count comes from the first image alone, not from a maximum over the
            // list.
            var maxChannel = firstImage.ImageChannel;

            // A largest ROI width of 0 means no image has a positive ROI width, so the full image
            // widths are used instead. Height is handled the same way but independently, so one
            // side can come from ROIs and the other from image sizes.
            if (maxWidth == 0)
            {
                maxWidth = imageList.Max(img => img.ImageWidth);
            }
            if (maxHeight == 0)
            {
                maxHeight = imageList.Max(img => img.ImageHeight);
            }

            var projectType = projectInfo.ProjectType;
            var toClass = 96;
            // Only classification projects clamp both sides into the range 128 to 1600. For
            // example, a largest width of 2000 becomes 1600, 64 becomes 128, and 500 stays 500.
            // Other project types keep the measured sizes unchanged.
            if (projectType == ProjectType.Classification)
            {
                toClass = 128;
                var max = 1600;
                maxHeight = Math.Min(max, Math.Max(maxHeight, toClass));
                maxWidth = Math.Min(max, Math.Max(maxWidth, toClass));
            }

            // Arguments go in height, width, channel order to match the constructor.
            return new NetworkDataModel((ulong)maxHeight, (ulong)maxWidth, (ulong)maxChannel);
        }

    }

    public class TrainReserveModel : ObservableObject
    {
        private int _num;
        private string _patchSize;
        private int _stride;
        private int _epoch;
        private int _validationRatio;
        private double _minEpoch;
        private string _networkCapacity;
        private string _classRatio;
        private string _augmentation;
        
        private TrainModel _trainInfo;
        private LearningType _learningType;
        private string _modelType;
        /// <summary>
        /// Defaults to 1, while the other numeric settings start at 0 and the strings at null.
        /// </summary>
        private int _modelSelectionCount = 1;
        private int _patience;
        private TrainContinuousModel _trainContinuous;
        private bool _IsReserveCompleted;

        public int Num
        {
            get => _num;
            set
            {
                _num = value;
                RaisePropertyChanged(nameof(Num));
            }
        }
        public string PatchSize
        {
            get => _patchSize;
            set
            {
                _patchSize = value;
                RaisePropertyChanged(nameof(PatchSize));
            }
        }
        public int Stride
        {
            get => _stride;
            set
            {
                _stride = value;
                RaisePropertyChanged(nameof(Stride));
            }
        }
        public int Epoch
        {
            get => _epoch;
            set
            {
                _epoch = value;
                RaisePropertyChanged(nameof(Epoch));
            }
        }
        public int ValidationRatio
        {
            get => _validationRatio;
            set
            {
                _validationRatio = value;
                RaisePropertyChanged(nameof(ValidationRatio));
            }
        }

        public double MinEpoch
        {
            get => _minEpoch;
            set
            {
                _minEpoch = value;
                RaisePropertyChanged(nameof(MinEpoch));
            }
        }
        public string NetworkCapacity
        {
            get => _networkCapacity;
            set
            {
                _networkCapacity = value;
                RaisePropertyChanged(nameof(NetworkCapacity));
            }
        }
        public string ClassRatio
        {
            get => _classRatio;
            set
            {
                _classRatio = value;
                RaisePropertyChanged(nameof(ClassRatio));
            }
        }
        public string Augmentation
        {
            get => _augmentation;
            set
            {
                _augmentation = value;
                RaisePropertyChanged(nameof(Augmentation));
            }
        }

        public TrainModel TrainInfo
        {
            get => _trainInfo;
            set
            {
                _trainInfo = value;
                RaisePropertyChanged(nameof(TrainInfo));
            }
        }
        public LearningType LearningType
        {
            get => _learningType;
            set
            {
                _learningType = value;
                RaisePropertyChanged(nameof(LearningType));
            }
        }
        public string ModelType
        {
            get => _modelType;
            set
            {
                _modelType = value;
                RaisePropertyChanged(nameof(ModelType));
            }
        }
        public int ModelSelectionCount
        {
            get => _modelSelectionCount;
            set
            {
                _modelSelectionCount = value;
                RaisePropertyChanged(nameof(ModelSelectionCount));
            }
        }
        public int Patience
        {
            get => _patience;
            set
            {
                _patience = value;
                RaisePropertyChanged(nameof(Patience));
            }
        }

        public TrainContinuousModel TrainContinuous
        {
            get => _trainContinuous;
            set
            {
                _trainContinuous = value;
                RaisePropertyChanged(nameof(TrainContinuous));
            }
        }
        /// <summary>
        /// Builds a new CollectionViewSource on every read. It wraps TrainContinuous in a one-item
        /// collection, or has no source when TrainContinuous is null. Setting TrainContinuous
        /// raises notification only under that name, so a binding on this property keeps its old
        /// view until the property is read again. JsonIgnore keeps it out of serialized data.
        /// </summary>
        [JsonIgnore]
        public CollectionViewSource ModelListSource
        {
            get
            {
                var data = new CollectionViewSource();
                if (TrainContinuous != null)
                {
                    data.Source = new ObservableCollection<TrainContinuousModel>() { TrainContinuous };
                }
                return data;
            }
        }



        public bool IsReserveCompleted
        {
            get => _IsReserveCompleted;
            set
            {
                _IsReserveCompleted = value;
                RaisePropertyChanged(nameof(IsReserveCompleted));
            }
        }
    }

    /// <summary>
    /// Not bindable. TrainElapsedTime and TrainElapsedTimeSpan are separate properties, and nothing
    /// here keeps them in sync.
    /// </summary>
    public class TrainSaveModel
    {
        public string ModelName { get; set; }
        public string Guid { get; set; }
        public double BestEpoch { get; set; }
        public double BestLoss { get; set; }
        public string ModelSavedTime { get; set; }
        public string TrainElapsedTime { get; set; }
        public TimeSpan TrainElapsedTimeSpan { get; set; }
    }
}
