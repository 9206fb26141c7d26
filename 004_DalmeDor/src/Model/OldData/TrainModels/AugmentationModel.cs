/*
 * Collects the augmentation switches for training as bindable properties, and each setter raises
 * change notification under the property's name. The flip and Rot90 switches start true, as do the
 * Rot90IsEnabled and OcclusionIsEnabled flags; every other switch starts false. Five switches
 * (brightness, sharpen, blur, contrast, noise) also have an AugmentationLevelModel that holds
 * their numeric range, and the constructor fills each one with starting values. Nothing in this
 * class ties a switch to its level object or to an IsEnabled flag, so turning a switch off leaves
 * its range untouched and readable.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.OldData.TrainModels
{
    public class AugmentationModel : ObservableObject
    {
        /// <summary>
        /// Starts true, like UDflip and Rot90, so a new model has these three switches on before
        /// any user choice.
        /// </summary>
        private bool _LRflip = true;
        public bool LRflip
        {
            get { return _LRflip; }
            set
            {
                _LRflip = value;
                RaisePropertyChanged("LRflip");
            }
        }

        private bool _UDflip = true;
        public bool UDflip
        {
            get { return _UDflip; }
            set
            {
                _UDflip = value;
                RaisePropertyChanged("UDflip");
            }
        }

        private bool _rot90 = true;
        public bool Rot90
        {
            get { return _rot90; }
            set
            {
                _rot90 = value;
                RaisePropertyChanged("Rot90");
            }
        }

        /// <summary>
        /// Kept separate from Rot90. This flag starts true, setting Rot90 does not change it, and
        /// Rot90 never reads it.
        /// </summary>
        private bool _rot90isEnabled = true;
        public bool Rot90IsEnabled
        {
            get { return _rot90isEnabled; }
            set
            {
                _rot90isEnabled = value;
                RaisePropertyChanged("Rot90IsEnabled");
            }
        }

        /// <summary>
        /// Contrast and the other effect switches that follow start false, so only the flips and
        /// Rot90 are on by default.
        /// </summary>
        private bool _contrast;
        public bool Contrast
        {
            get { return _contrast; }
            set
            {
                _contrast = value;
                RaisePropertyChanged("Contrast");
            }
        }

        private bool _brightness;
        public bool Brightness
        {
            get { return _brightness; }
            set
            {
                _brightness = value;
                RaisePropertyChanged("Brightness");

            }
        }

        /// <summary>
        /// Replacing the whole level object raises BrightnessAugLevel. Edits to the object's own
        /// properties notify through that object instead.
        /// </summary>
        private AugmentationLevelModel _brightnessAugLevel;
        public AugmentationLevelModel BrightnessAugLevel
        {
            get
            {
                return _brightnessAugLevel;
            }
            set
            {
                _brightnessAugLevel = value;
                RaisePropertyChanged("BrightnessAugLevel");
            }
        }

        private bool _zoomIn;
        public bool ZoomIn
        {
            get { return _zoomIn; }
            set
            {
                _zoomIn = value;
                RaisePropertyChanged("ZoomIn");
            }
        }

        private bool _sharpen;
        public bool Sharpen
        {
            get { return _sharpen; }
            set
            {
                _sharpen = value;
                RaisePropertyChanged("Sharpen");
            }
        }

        private AugmentationLevelModel _sharpenAugLevel;
        public AugmentationLevelModel SharpenAugLevel
        {
            get
            {
                return _sharpenAugLevel;
            }
            set
            {
                _sharpenAugLevel = value;
                RaisePropertyChanged("SharpenAugLevel");
            }
        }

        private bool _blur;
        public bool Blur
        {
            get { return _blur; }
            set
            {
                _blur = value;
                RaisePropertyChanged("Blur");
            }
        }

        private AugmentationLevelModel _blurAugLevel;
        public AugmentationLevelModel BlurAugLevel
        {
            get
            {
                return _blurAugLevel;
            }
            set
            {
                _blurAugLevel = value;
                RaisePropertyChanged("BlurAugLevel");
            }
        }

        private bool _colorwise;
        public bool Colorwise
        {
            get { return _colorwise; }
            set
            {
                _colorwise = value;
                RaisePropertyChanged("Colorwise");
            }
        }

        private bool _gradation;
        public bool Gradation
        {
            get { return _gradation; }
            set
            {
                _gradation = value;
                RaisePropertyChanged("Gradation");
            }
        }

        private bool _distortion;
        public bool Distortion
        {
            get { return _distortion; }
            set
            {
                _distortion = value;
                RaisePropertyChanged("Distortion");
            }
        }

        private bool _rotation;
        public bool Rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
                RaisePropertyChanged("Rotation");
            }
        }

        /// <summary>
        /// Unlike Rot90IsEnabled and OcclusionIsEnabled, this flag has no initializer and starts
        /// false.
        /// </summary>
        private bool _rotationisEnabled;
        public bool RotationIsEnabled
        {
            get { return _rotationisEnabled; }
            set
            {
                _rotationisEnabled = value;
                RaisePropertyChanged("RotationIsEnabled");
            }
        }

        private bool _noise;
        public bool Noise
        {
            get { return _noise; }
            set
            {
                _noise = value;
                RaisePropertyChanged("Noise");
            }
        }

        private bool _occlusion;
        public bool Occlusion
        {
            get { return _occlusion; }
            set
            {
                _occlusion = value;
                RaisePropertyChanged("Occlusion");
            }
        }

        private bool _occlusionIsEnabled = true;
        public bool OcclusionIsEnabled
        {
            get { return _occlusionIsEnabled; }
            set
            {
                _occlusionIsEnabled = value;
                RaisePropertyChanged("OcclusionIsEnabled");
            }
        }

        private AugmentationLevelModel _contrastAugLevel;
        public AugmentationLevelModel ContrastAugLevel
        {
            get
            {
                return _contrastAugLevel;
            }
            set
            {
                _contrastAugLevel = value;
                RaisePropertyChanged("ContrastAugLevel");
            }
        }
        private AugmentationLevelModel _noiseAugLevel;
        public AugmentationLevelModel NoiseAugLevel
        {
            get
            {
                return _noiseAugLevel;
            }
            set
            {
                _noiseAugLevel = value;
                RaisePropertyChanged("NoiseAugLevel");
            }
        }

        /// <summary>
        /// Builds the five level objects with starting ranges that already pass their own
        /// validation, so a bound view shows no errors at first.
        /// </summary>
        public AugmentationModel()
        {
            // Brightness uses an outer range of -255 to 255 and an inner range of -100 to 100.
            // Unlike the other four, its frequency is 1 rather than a fraction.
            BrightnessAugLevel = new AugmentationLevelModel()
            {
                Title = "Brightness",
                MinValue = -255,
                MaxValue = 255,
                CurrentMinValue = -100,
                CurrentMaxValue = 100,
                LevelValue = 50,
                Frequency = 1
            };
            // Sharpen, blur and contrast use the same numbers: outer range 0 to 2, inner range 0
            // to 1, level 0.5 and frequency 0.1. Only the title differs.
            SharpenAugLevel = new AugmentationLevelModel()
            {
                Title = "Sharpen",
                MinValue = 0,
                MaxValue = 2,
                CurrentMinValue = 0,
                CurrentMaxValue = 1,
                LevelValue = 0.5,
                Frequency = 0.1
            };
            BlurAugLevel = new AugmentationLevelModel()
            {
                Title = "Blur",
                MinValue = 0,
                MaxValue = 2,
                CurrentMinValue = 0,
                CurrentMaxValue = 1,
                LevelValue = 0.5,
                Frequency = 0.1
            };
            ContrastAugLevel = new AugmentationLevelModel()
            {
                Title = "Contrast",
                MinValue = 0,
                MaxValue = 2,
                CurrentMinValue = 0,
                CurrentMaxValue = 1,
                LevelValue = 0.5,
                Frequency = 0.1
            };
            // Noise is the only level given a NoiseIntensity (0.1); the other four keep the
            // default 0. Its inner range of 0.9 to 1 sits at the top of its 0.01 to 1 outer range,
            // so CurrentMaxValue equals MaxValue and any higher value fails ValidateMax.
            NoiseAugLevel = new AugmentationLevelModel()
            {
                Title = "Noise",
                MinValue = 0.01,
                MaxValue = 1,
                CurrentMinValue = 0.9,
                CurrentMaxValue = 1,
                NoiseIntensity = 0.1,
                LevelValue = 0.9,
                Frequency = 0.01
            };
        }
    }
}
