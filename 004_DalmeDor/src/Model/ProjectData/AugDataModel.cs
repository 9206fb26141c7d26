/*
 * Holds the on/off switches and level ranges for the image augmentation options, raising change
 * notifications on every set. Each single-option setter also raises UseAll, so a "select all"
 * control re-reads the combined getter, and the UseAll setter writes every option at once. Init
 * restores the flags and level values to the same defaults the field initializers give.
 * GetUseAugmentationDescriptions turns the enabled options into an ordered list of description
 * entries for display. Clone makes a copy through a JSON round trip that leaves out UseAll.
 */
using System;
using System.Collections.Generic;

namespace DalmeDor.Model.ProjectData
{
    using GalaSoft.MvvmLight;
    using Newtonsoft.Json;
    using DalmeDor.Model.Train;
    using DalmeDor.Utility;
    using System.Collections.ObjectModel;

    public class AugDataModel : ObservableObject, ICloneable
    {
        /// <summary>
        /// When this is false, GetUseAugmentationDescriptions returns null rather than an empty
        /// collection.
        /// </summary>
        private bool _IsEnableAugmentation      = true;
        /// <summary>
        /// This field is only one input to the UseAll getter, which ANDs it with the thirteen
        /// option flags. It is private and never serialized, so a deserialized or cloned object
        /// starts with it false.
        /// </summary>
        private bool _UseAll                    = false;

        private bool _HorizontalFlip            = true;
        private bool _VerticalFlip              = true;
        private bool _Rotation90                = true;
        private bool _Contrast                  = false;
        /// <summary>
        /// The Range min and max are the values reported as details in the description list. The
        /// Limit values and LevelValue are not read anywhere in this class. Init writes these same
        /// numbers back into the existing instance.
        /// </summary>
        private AugmentationLevelModel _ContrastLevel = new AugmentationLevelModel()
        {
            Title = "CONTRAST",
            LimitMinValue = 0.0f,
            LimitMaxValue = 2.0f,
            RangeMinValue = 0.0f,
            RangeMaxValue = 1.0f,
            LevelValue = 0.5,
            Frequency = 0.1
        };

        private bool _Brightness                = false;
        /// <summary>
        /// Brightness is the only level on a signed scale: limits of -255 to 255, a range of -100
        /// to 100, a level of 50 and a frequency of 1.
        /// </summary>
        private AugmentationLevelModel _BrightnessLevel = new AugmentationLevelModel()
        {
            Title = "BRIGHTNESS",
            LimitMinValue = -255.0f,
            LimitMaxValue = 255.0f,
            RangeMinValue = -100.0f,
            RangeMaxValue = 100.0f,
            LevelValue = 50.0,
            Frequency = 1
        };


        private bool _ZoomIn                    = false;

        private bool _Sharpen                   = false;
        private AugmentationLevelModel _SharpenLevel = new AugmentationLevelModel()
        {
            Title = "SHARPEN",
            LimitMinValue = 0.0f,
            LimitMaxValue = 2.0f,
            RangeMinValue = 0.0f,
            RangeMaxValue = 1.0f,
            LevelValue = 0.5,
            Frequency = 0.1
        };

        private bool _Blur                      = false;
        private AugmentationLevelModel _BlurLevel = new AugmentationLevelModel()
        {
            Title = "BLUR",
            LimitMinValue = 0.0f,
            LimitMaxValue = 2.0f,
            RangeMinValue = 0.0f,
            RangeMaxValue = 1.0f,
            LevelValue = 0.5,
            Frequency = 0.1
        };

        private bool _ColorWise                 = false;
        private bool _Gradation                 = false;
        private bool _Distortion                = false;

        private bool _Rotation                  = false;

        private bool _Noise                     = false;
        /// <summary>
        /// Noise is the only level here that also sets NoiseIntensity, and Init resets it to 0.1
        /// together with the other values.
        /// </summary>
        private AugmentationLevelModel _NoiseLevel = new AugmentationLevelModel()
        {
            Title = "NOISE",
            LimitMinValue = 0.01d,
            LimitMaxValue = 1.0f,
            RangeMinValue = 0.9d,
            RangeMaxValue = 1.1d,
            NoiseIntensity = 0.1,
            LevelValue = 0.9,
            Frequency = 0.01
        };

        /// <summary>
        /// Occlusion has two extra gates. IsEnableOcclusion decides whether UseAll may switch
        /// Occlusion on or off. Both IsEnableOcclusion and ShowOcclusion must be true for Occlusion
        /// to be listed, and for its setter to re-raise UseAll.
        /// </summary>
        private bool _Occlusion = false;
        private bool _IsEnableOcclusion = true;
        private bool _ShowOcclusion = true;

        /// <summary>
        /// UseAll is kept out of JSON. Reading it back would run a setter that overwrites every
        /// individual flag with one value.
        /// </summary>
        [JsonIgnore]
        public bool UseAll 
        { 
            get 
            {
                // Occlusion is not part of this AND. Example: on a fresh object or a clone, all
                // thirteen flags can be true while _UseAll is still false, so this returns false
                // until UseAll is assigned true.
                return _UseAll && HorizontalFlip && VerticalFlip && Rotation90 && Contrast && 
                       Brightness && ZoomIn && Sharpen && Blur && 
                       ColorWise && Gradation && Distortion && Rotation && Noise;
            }
            set
            {
                // Each flag assignment below raises UseAll again, so listeners get repeated
                // notifications while this runs. The final explicit raise comes after every flag
                // has its new value.
                _UseAll             = value;
                HorizontalFlip      = value;
                VerticalFlip        = value;
                Rotation90          = value;
                Contrast            = value;
                Brightness          = value;
                ZoomIn              = value;
                Sharpen             = value;
                Blur                = value;
                ColorWise           = value;
                Gradation           = value;
                Distortion          = value;
                Rotation            = value;
                Noise               = value;

                // With IsEnableOcclusion false, Occlusion keeps whatever value it had.
                if (IsEnableOcclusion == true)
                {
                    Occlusion = value;
                }

                RaisePropertyChanged("UseAll");
            }
        }

        public bool IsEnableAugmentation { get => _IsEnableAugmentation; set { _IsEnableAugmentation = value; RaisePropertyChanged("IsEnableAugmentation"); } }

        /// <summary>
        /// Raising UseAll after each option lets a bound select-all control recompute from the
        /// combined getter.
        /// </summary>
        public bool HorizontalFlip          { get => _HorizontalFlip;          set { _HorizontalFlip = value;          RaisePropertyChanged("HorizontalFlip");         RaisePropertyChanged("UseAll"); } }
        public bool VerticalFlip            { get => _VerticalFlip;            set { _VerticalFlip = value;            RaisePropertyChanged("VerticalFlip");           RaisePropertyChanged("UseAll"); } }
        public bool Rotation90              { get => _Rotation90;              set { _Rotation90 = value;              RaisePropertyChanged("Rotation90");             RaisePropertyChanged("UseAll"); } }

        public bool Contrast                { get => _Contrast;                set { _Contrast = value;                RaisePropertyChanged("Contrast");               RaisePropertyChanged("UseAll"); } }
        /// <summary>
        /// Replacing a level object raises only its own name, because levels do not affect UseAll.
        /// </summary>
        public AugmentationLevelModel ContrastLevel { get => _ContrastLevel; set { _ContrastLevel = value; RaisePropertyChanged("ContrastLevel"); } }

        public bool Brightness              { get => _Brightness;              set { _Brightness = value;              RaisePropertyChanged("Brightness");             RaisePropertyChanged("UseAll"); } }
        public AugmentationLevelModel BrightnessLevel { get => _BrightnessLevel; set { _BrightnessLevel = value; RaisePropertyChanged("BrightnessLevel"); } }

        public bool ZoomIn                  { get => _ZoomIn;                  set { _ZoomIn = value;                  RaisePropertyChanged("ZoomIn");                 RaisePropertyChanged("UseAll"); } }

        public bool Sharpen                 { get => _Sharpen;                 set { _Sharpen = value;                 RaisePropertyChanged("Sharpen");                RaisePropertyChanged("UseAll"); } }
        public AugmentationLevelModel SharpenLevel { get => _SharpenLevel; set { _SharpenLevel = value; RaisePropertyChanged("SharpenLevel"); } }

        public bool Blur                    { get => _Blur;                    set { _Blur = value;                    RaisePropertyChanged("Blur");                   RaisePropertyChanged("UseAll"); } }
        public AugmentationLevelModel BlurLevel { get => _BlurLevel; set { _BlurLevel = value; RaisePropertyChanged("BlurLevel"); } }


        public bool ColorWise               { get => _ColorWise;               set { _ColorWise = value;               RaisePropertyChanged("ColorWise");              RaisePropertyChanged("UseAll"); } }
        public bool Gradation               { get => _Gradation;               set { _Gradation = value;               RaisePropertyChanged("Gradation");              RaisePropertyChanged("UseAll"); } }
        public bool Distortion              { get => _Distortion;              set { _Distortion = value;              RaisePropertyChanged("Distortion");             RaisePropertyChanged("UseAll"); } }

        public bool Rotation                { get => _Rotation;                set { _Rotation = value;                RaisePropertyChanged("Rotation");               RaisePropertyChanged("UseAll"); } }

        public bool Noise                   { get => _Noise;                   set { _Noise = value;                   RaisePropertyChanged("Noise");                  RaisePropertyChanged("UseAll"); } }
        public AugmentationLevelModel NoiseLevel { get => _NoiseLevel; set { _NoiseLevel = value; RaisePropertyChanged("NoiseLevel"); } }
  
        /// <summary>
        /// Unlike the other options, Occlusion re-raises UseAll only when both of its gates are
        /// true.
        /// </summary>
        public bool Occlusion { get => _Occlusion; set { _Occlusion = value; RaisePropertyChanged("Occlusion"); if (IsEnableOcclusion == true && ShowOcclusion == true) RaisePropertyChanged("UseAll"); } }
        public bool IsEnableOcclusion { get => _IsEnableOcclusion; set { _IsEnableOcclusion = value; RaisePropertyChanged("IsEnableOcclusion"); } }
        public bool ShowOcclusion { get => _ShowOcclusion; set { _ShowOcclusion = value; RaisePropertyChanged("ShowOcclusion"); } }

        /// <summary>
        /// Setting UseAll false first clears every flag, and also clears Occlusion when
        /// IsEnableOcclusion is true. The lines after it then switch H-flip, V-flip and Rotation90
        /// back on. IsEnableAugmentation, IsEnableOcclusion, ShowOcclusion and the level Titles are
        /// left as they are.
        /// </summary>
        public void Init()
        {
            UseAll              = false;
            HorizontalFlip      = true;
            VerticalFlip        = true;
            Rotation90          = true;
            Contrast            = false;
            Brightness          = false;
            ZoomIn              = false;
            Sharpen             = false;
            Blur                = false;
            ColorWise           = false;
            Gradation           = false;
            Distortion          = false;
            Rotation            = false;
            Noise               = false;
            Occlusion           = false;

            // The existing level instance is kept and its fields are overwritten. A null level is
            // skipped and stays null.
            if (ContrastLevel != null)
            {
                ContrastLevel.LimitMinValue = 0.0f;
                ContrastLevel.LimitMaxValue = 2.0f;
                ContrastLevel.RangeMinValue = 0.0f;
                ContrastLevel.RangeMaxValue = 1.0f;
                ContrastLevel.LevelValue = 0.5;
                ContrastLevel.Frequency = 0.1;
            }

            if (BrightnessLevel != null)
            {
                BrightnessLevel.LimitMinValue = -255.0f;
                BrightnessLevel.LimitMaxValue = 255.0f;
                BrightnessLevel.RangeMinValue = -100;
                BrightnessLevel.RangeMaxValue = 100;
                BrightnessLevel.LevelValue = 50;
                BrightnessLevel.Frequency = 1;
            }

            if (SharpenLevel != null)
            {
                SharpenLevel.LimitMinValue = 0.0f;
                SharpenLevel.LimitMaxValue = 2.0f;
                SharpenLevel.RangeMinValue = 0.0f;
                SharpenLevel.RangeMaxValue = 1.0f;
                SharpenLevel.LevelValue = 0.5;
                SharpenLevel.Frequency = 0.1;
            }

            if (BlurLevel != null)
            {
                BlurLevel.LimitMinValue = 0.0f;
                BlurLevel.LimitMaxValue = 2.0f ;
                BlurLevel.RangeMinValue = 0.0f;
                BlurLevel.RangeMaxValue = 1.0f ;
                BlurLevel.LevelValue = 0.5;
                BlurLevel.Frequency = 0.1;
            }

            if(NoiseLevel != null)
            {
                NoiseLevel.LimitMinValue = 0.01d;
                NoiseLevel.LimitMaxValue = 1.0f;
                NoiseLevel.RangeMinValue = 0.9d;
                NoiseLevel.RangeMaxValue = 1.1d;
                NoiseLevel.NoiseIntensity = 0.1d;
                NoiseLevel.LevelValue = 0.9d;
                NoiseLevel.Frequency = 0.01d;
            }
        }

        /// <summary>
        /// Builds the entries in a fixed order, one per option that is switched on. Options that
        /// have a level carry that level's range as detail values. Example: with Init's defaults
        /// the result holds three entries, H-Flip, V-Flip and Rotation 90º, none of them with
        /// details.
        /// </summary>
        public ObservableCollection<TrainAugDescriptionModel> GetUseAugmentationDescriptions()
        {
            ObservableCollection<TrainAugDescriptionModel> result = new ObservableCollection<TrainAugDescriptionModel>();
            // Callers must tell null (augmentation off) apart from an empty collection
            // (augmentation on but no option selected).
            if (IsEnableAugmentation.Equals(false))
            {
                return null;
            }

            if (HorizontalFlip.Equals(true))        { result.Add(new TrainAugDescriptionModel("H-Flip", false)); }
            if (VerticalFlip.Equals(true))          { result.Add(new TrainAugDescriptionModel("V-Flip", false)); }
            if (Rotation90.Equals(true))            { result.Add(new TrainAugDescriptionModel("Rotation 90º", false)); }

            // Details take RangeMinValue and RangeMaxValue, not LevelValue or the limits;
            // Brightness at defaults gives -100 and 100. A null level object with its flag on
            // throws here.
            if (Contrast.Equals(true))              { result.Add(new TrainAugDescriptionModel("Contrast", true) { DetailMinValue = this.ContrastLevel.RangeMinValue, DetailMaxValue = this.ContrastLevel.RangeMaxValue }); }
            if (Brightness.Equals(true))            { result.Add(new TrainAugDescriptionModel("Brightness", true) { DetailMinValue = this.BrightnessLevel.RangeMinValue, DetailMaxValue = this.BrightnessLevel.RangeMaxValue }); }
            if (ZoomIn.Equals(true))                { result.Add(new TrainAugDescriptionModel("Zoom-In", false)); }
            if (Sharpen.Equals(true))               { result.Add(new TrainAugDescriptionModel("Sharpen", true) { DetailMinValue = this.SharpenLevel.RangeMinValue, DetailMaxValue = this.SharpenLevel.RangeMaxValue }); }
            if (Blur.Equals(true))                  { result.Add(new TrainAugDescriptionModel("Blur", true) { DetailMinValue = this.BlurLevel.RangeMinValue, DetailMaxValue = this.BlurLevel.RangeMaxValue }); }

            if (ColorWise.Equals(true))             { result.Add(new TrainAugDescriptionModel("ColorWise", false)); }
            if (Gradation.Equals(true))             { result.Add(new TrainAugDescriptionModel("Gradation", false)); }
            if (Distortion.Equals(true))            { result.Add(new TrainAugDescriptionModel("Distortion", false)); }

            if (Rotation.Equals(true))              { result.Add(new TrainAugDescriptionModel("Rotation", false)); }
            if (Noise.Equals(true))                 { result.Add(new TrainAugDescriptionModel("Noise", true) { DetailMinValue = this.NoiseLevel.RangeMinValue, DetailMaxValue = this.NoiseLevel.RangeMaxValue }); }

            // Occlusion is listed only when IsEnableOcclusion, ShowOcclusion and Occlusion are all
            // true.
            if(IsEnableOcclusion.Equals(true))
            {
                if (ShowOcclusion.Equals(true))
                {
                    if (Occlusion.Equals(true)) { result.Add(new TrainAugDescriptionModel("Occlusion", false)); }
                }
            }

            // SetFullSettingString runs only after every entry, including its detail values, has
            // been filled in.
            foreach(TrainAugDescriptionModel item in result)
            {
                item.SetFullSettingString();
            }

            return result;

        }

        /// <summary>
        /// Serializes this object and deserializes a new AugDataModel from the text. The new
        /// object's own level instances are filled with the copied values, so the copy shares no
        /// level object with the source. Any exception during either step returns null, so callers
        /// must check the result.
        /// </summary>
        public object Clone()
        {
            try
            {
                var json_serialize_settings = new JsonSerializerSettings();
                // The resolver is given the class name and a list holding "UseAll". With the
                // JsonIgnore on that property, the copy's flags come only from the individual
                // option properties.
                json_serialize_settings.ContractResolver = new DynamicContractResolver("AugDataModel", new List<string>() { "UseAll" });
                var jsonString = JsonConvert.SerializeObject(this, json_serialize_settings);

                // The deserialized object runs its field initializers first, then the JSON values
                // overwrite them. Its UseAll therefore reads false even when every flag is true.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<AugDataModel>(jsonString);
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
