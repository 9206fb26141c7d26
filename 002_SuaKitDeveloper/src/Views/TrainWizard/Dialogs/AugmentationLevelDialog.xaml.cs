/*
 * Previews one image augmentation on sample images so that its level can be tuned before the
 * dialog closes. The window class only loads its XAML, and the view model does the work. When the
 * view loads, the view model records the window, reads the first image into originImage with
 * OpenCV and renders a preview. After that, slider, range, text and selection commands rerun
 * RunImageProcessing, which picks an effect by AugLevel.Title and publishes the result as
 * NowImage. Ok and Cancel close the window stored in View and set its dialog result.
 */
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using DalmeDor.Utility;
using CyteVel.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CyteVel.Views.TrainWizard.Dialogs
{
    /// <summary>
    /// AugmentationLevelDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AugmentationLevelDialog : MetroWindow
    {
        public AugmentationLevelDialog()
        {
            InitializeComponent();
        }
    }

    public class AugmentationLevelDialogViewModel : BaseViewModel
    {
        #region DataField

        private bool _isNotNoise = true;
        private bool _isNoise = false;
        private AugmentationLevelModel _augLevel;
        private FrameworkElement _view;
        private ImagePathModel _selectedImage;
        private BitmapSource _nowImage;
        private CollectionViewSource _imageListSource;
        /// <summary>
        /// Holds the decoded source image that every effect reads from and none modifies. It is
        /// replaced on load and whenever a new image is selected.
        /// </summary>
        private Mat originImage;
        private bool _minError;
        private bool _maxError;
        private System.Windows.Media.Brush _noiseError = Brushes.White;
        private string _noiseValueText;
        /// <summary>
        /// The slider and text box are captured by their loaded commands so that the focus commands
        /// can move focus to them. Both stay null until those loaded events fire.
        /// </summary>
        private Slider slValue;
        private TextBox tbNoiseText;
        /// <summary>
        /// When true, typed text is applied to the model. The focus command sets it and the
        /// lost-focus command clears it, and the slider handler clears it while it writes
        /// NoiseValueText.
        /// </summary>
        private bool isChangedTextFlag = false;

        #endregion



        #region PropertyField

        public RelayCommand<RoutedEventArgs> LoadedViewCommand { get; private set; }
        public RelayCommand<object> OkCommand { get; private set; }

        public RelayCommand<RoutedEventArgs> CancelCommand { get; private set; }

        public RelayCommand<RoutedEventArgs> LowerValueChangedCommand { get; private set; }

        public RelayCommand<RoutedEventArgs> UpperValueChangedCommand { get; private set; }

        public RelayCommand<RoutedEventArgs> ValueChangedCommand { get; private set; }

        public RelayCommand<RoutedEventArgs> NoiseIntensityChangedCommand { get; private set; }

        public RelayCommand<object> ImageSelectionChangedCommand { get; private set; }

        public AugmentationLevelModel AugLevel
        {
            get { return _augLevel; }
            set
            {
                _augLevel = value;
                RaisePropertyChanged("AugLevel");
            }
        }

        public FrameworkElement View
        {
            get { return _view; }
            set
            {
                _view = value;
            }
        }

        public ImagePathModel SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                _selectedImage = value;
                RaisePropertyChanged("SelectedImage");
            }
        }

        public BitmapSource NowImage
        {
            get { return _nowImage; }
            set
            {
                _nowImage = value;
                RaisePropertyChanged("NowImage");
            }
        }

        public IEnumerable<ImagePathModel> ImageList { get; set; }
        public CollectionViewSource ImageListSource
        {
            get { return _imageListSource; }
            set
            {
                _imageListSource = value;
                RaisePropertyChanged("ImageListSource");
            }
        }

        public bool MinError
        {
            get { return _minError; }
            set
            {
                _minError = value;
                RaisePropertyChanged("MinError");
            }
        }

        public bool MaxError
        {
            get { return _maxError; }
            set
            {
                _maxError = value;
                RaisePropertyChanged("MaxError");
            }
        }

        public bool IsNotNoise
        {
            get { return _isNotNoise; }
            set
            {
                _isNotNoise = value;
                RaisePropertyChanged("IsNotNoise");
            }
        }

        public bool IsNoise
        {
            get { return _isNoise; }
            set
            {
                _isNoise = value;
                RaisePropertyChanged("IsNoise");
            }
        }

        public string NoiseValueText
        {
            get { return _noiseValueText; }
            set
            {
                _noiseValueText = value;
                RaisePropertyChanged("NoiseValueText");
            }
        }

        public Brush NoiseError
        {
            get { return _noiseError; }
            set
            {
                _noiseError = value;
                RaisePropertyChanged("NoiseError");
            }
        }

        #endregion

        /// <summary>
        /// Only BLUR, SHARPEN and CONTRAST reset Frequency to 0.01 here, and the match ignores
        /// case. NOISE instead swaps the IsNoise flags and seeds the text box with the current
        /// intensity, while other titles, such as BRIGHTNESS, keep the model as given.
        /// </summary>
        public AugmentationLevelDialogViewModel(AugmentationLevelModel augLevel, IList<ImagePathModel> imageList)
        {
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            CancelCommand = new RelayCommand<RoutedEventArgs>(OnCancel);
            OkCommand = new RelayCommand<object>(OnOk);
            LowerValueChangedCommand = new RelayCommand<RoutedEventArgs>(OnLowerValueChanged);
            UpperValueChangedCommand = new RelayCommand<RoutedEventArgs>(OnUpperValueChanged);
            ValueChangedCommand = new RelayCommand<RoutedEventArgs>(OnValueChanged);
            NoiseIntensityChangedCommand = new RelayCommand<RoutedEventArgs>(OnNoiseIntensityChanged);
            ImageSelectionChangedCommand = new RelayCommand<object>(OnImageSelectionChangedCommand);

            ImageList = imageList;
            // The collection view wraps the same sequence as ImageList rather than a copy of it.
            ImageListSource = new CollectionViewSource();
            ImageListSource.Source = ImageList;

            AugLevel = augLevel;
            switch (AugLevel.Title.ToUpper())
            {
                case "BLUR":
                    AugLevel.Frequency = (double)0.01;
                    break;
                case "SHARPEN":
                    AugLevel.Frequency = (double)0.01;
                    break;
                case "NOISE":
                    IsNotNoise = false;
                    IsNoise = true;
                    NoiseValueText = AugLevel.NoiseIntensity.ToString();
                    break;
                case "CONTRAST":
                    AugLevel.Frequency = (double)0.01;
                    break;
            }
            NoiseTextChangedCommand = new RelayCommand<string>(param => OnNoiseTextChangedCommand(param));
            NoiseText_FocusCommand = new RelayCommand(() => OnNoiseTextFocusCommand());
            NoiseText_LostFocusCommand = new RelayCommand(() => OnNoiseTextLostFocusCommand());
            NoiseTextLoadedCommand = new RelayCommand<object>(param => OnNoiseTextLoadedCommand(param));
            NoiseValueLoadedCommand = new RelayCommand<object>(param => OnNoiseValueLoadedCommand(param));
            NoiseValueFocusCommand = new RelayCommand(() => OnNoiseValueFocusCommand());
            NoiseTextFocusCommand = new RelayCommand(() => OnNoiseTextFocusCommand2());
        

        }

        private void OnNoiseTextFocusCommand2()
        {
            if (tbNoiseText != null)
            {
                tbNoiseText.Focus();
            }
        }

        private void OnNoiseValueFocusCommand()
        {
            if (slValue != null)
            {
                slValue.Focus();
            }
        }

        private void OnNoiseValueLoadedCommand(object param)
        {
            if (param == null || param.GetType() != typeof(Slider)) return;

            slValue = param as Slider;
        }

        private void OnNoiseTextLoadedCommand(object param)
        {
            if (param == null || param.GetType() != typeof(TextBox)) return;

            tbNoiseText = param as TextBox;
        }

        private void OnNoiseTextLostFocusCommand()
        {
            isChangedTextFlag = false;
        }

        private void OnNoiseTextFocusCommand()
        {
            isChangedTextFlag = true;
        }

        /// <summary>
        /// Applies typed text only while the edit flag is set. For example, "0.3" parses and passes
        /// the 0.01–1 check, so it sets NoiseIntensity to 0.3, RangeMinValue to 0.7 and
        /// RangeMaxValue to 1.3, then redraws. "1.5" only turns the error brush red and leaves the
        /// model alone, and text that fails to parse changes nothing, not even the brush.
        /// </summary>
        private void OnNoiseTextChangedCommand(string param)
        {
            if (string.IsNullOrEmpty(param) || !isChangedTextFlag) return;

            double val = 0;
            if (Double.TryParse(param, out val))
            {
                if (val < 0.01 || val > 1)
                {
                    NoiseError = Brushes.Red;
                }
                else
                {
                    NoiseError = Brushes.White;
                    AugLevel.NoiseIntensity = val;
                    AugLevel.NoiseIntensity = Math.Round(AugLevel.NoiseIntensity, 2);
                    AugLevel.RangeMinValue = Math.Round(1 - val, 2);
                    AugLevel.RangeMaxValue = Math.Round(1 + val, 2);
                    RunImageProcessing();
                }
            }
        }

        public System.Windows.Input.ICommand NoiseTextChangedCommand { get; set; }
        public System.Windows.Input.ICommand NoiseText_FocusCommand { get; set; }
        public System.Windows.Input.ICommand NoiseText_LostFocusCommand { get; set; }
        public System.Windows.Input.ICommand NoiseTextLoadedCommand { get; set; }
        public System.Windows.Input.ICommand NoiseValueLoadedCommand { get; set; }
        public System.Windows.Input.ICommand NoiseValueFocusCommand { get; set; }
        public System.Windows.Input.ICommand NoiseTextFocusCommand { get; set; }

        /// <summary>
        /// Handles slider changes by rounding NoiseIntensity to two decimals and mirroring it into
        /// the text box with the edit flag cleared. The range is derived from the value read before
        /// rounding. For example, 0.256 gives NoiseIntensity 0.26, RangeMinValue round(0.744) =
        /// 0.74 and RangeMaxValue round(1.256) = 1.26.
        /// </summary>
        private void OnNoiseIntensityChanged(RoutedEventArgs obj)
        {
            double beforeVal = AugLevel.NoiseIntensity;
            AugLevel.NoiseIntensity = Math.Round(AugLevel.NoiseIntensity, 2);


            isChangedTextFlag = false;
            NoiseValueText = AugLevel.NoiseIntensity.ToString();
            if (AugLevel.NoiseIntensity < 0.01 || AugLevel.NoiseIntensity > 1)
            {
                NoiseError = Brushes.Red;
            }
            else
            {
                NoiseError = Brushes.White;
            }
            // The flag is re-armed unconditionally, so later text changes are parsed even if the
            // text box never received focus.
            isChangedTextFlag = true;

            AugLevel.RangeMinValue = Math.Round(1 - beforeVal, 2);
            AugLevel.RangeMaxValue = Math.Round(1 + beforeVal, 2);

            RunImageProcessing();
        }

        /// <summary>
        /// Only an exact ImagePathModel is accepted, so subclasses and other items are ignored. The
        /// file is decoded unchanged, keeping its depth and channel count, and SelectedImage is not
        /// updated here.
        /// </summary>
        void OnImageSelectionChangedCommand(object obj)
        {
            if (obj == null || string.IsNullOrEmpty(obj.ToString()) || obj.GetType() != typeof(ImagePathModel)) return;

            ImagePathModel filePath = obj as ImagePathModel;
            originImage = OpenCVHelper.ImReadW(filePath.FilePath, ImreadModes.Unchanged);
            RunImageProcessing();
        }
        /// <summary>
        /// Title is matched case-sensitively, so only the exact uppercase names render, and any
        /// other title leaves NowImage as it was. Each call rebuilds the preview from originImage,
        /// so effects never stack.
        /// </summary>
        private void RunImageProcessing()
        {
            if (AugLevel == null) return;

            switch (AugLevel.Title)
            {
                case "BRIGHTNESS":
                    NowImage = BrightnessProcess().ToBitmapSource();
                    break;
                case "SHARPEN":
                    NowImage = SharpenProcess().ToBitmapSource();
                    break;
                case "BLUR":
                    NowImage = BlurProcess().ToBitmapSource();
                    break;
                case "CONTRAST":
                    NowImage = ContrastProcess().ToBitmapSource();
                    break;
                case "NOISE":
                    NowImage = NoiseProecess().ToBitmapSource();
                    break;
            }
        }

        /// <summary>
        /// Builds a 3×3 kernel with -L in every neighbour and 8L+1 in the centre; the weights sum
        /// to 1, so flat areas keep their value while edges are boosted. For example, L = 0.5 gives
        /// eight entries of -0.5 and a centre of 5, and L = 0 gives the identity kernel. A depth of
        /// -1 keeps the source depth.
        /// </summary>
        private Mat SharpenProcess()
        {
            Mat dstMat = new Mat();
            float minus = (float)(-1 * AugLevel.LevelValue);
            Single[] kernel = new Single[] { minus, minus, minus, minus, (float)(AugLevel.LevelValue * 8) + 1, minus, minus, minus, minus };
            Mat kern = Mat.FromPixelData(3, 3, MatType.CV_32FC1, kernel);
            Cv2.Filter2D(originImage, dstMat, -1, kern, null, 0, BorderTypes.Default);
            return dstMat;
        }

        /// <summary>
        /// Multiplies every channel by LevelValue while keeping the same type, saturating at the
        /// type's limits. For example, with an 8-bit image and LevelValue 1.2, 100 becomes 120 and
        /// 230 clips to 255.
        /// </summary>
        private Mat ContrastProcess()
        {
            Mat result = new Mat();
            originImage.ConvertTo(result, originImage.Type(), AugLevel.LevelValue);
            return result;
        }

        /// <summary>
        /// Works on a three-channel copy so that At&lt;Vec3b&gt; matches the pixel layout, which is
        /// why grey and BGRA inputs are converted to BGR first.
        /// </summary>
        private Mat NoiseProecess()
        {
            Mat res = originImage.Clone();
            if (res.Channels() == 1)
                Cv2.CvtColor(originImage, res, ColorConversionCodes.GRAY2BGR);
            else if (res.Channels() == 4)
                Cv2.CvtColor(originImage, res, ColorConversionCodes.BGRA2BGR);

            // Fills a table of 256 multipliers drawn uniformly from [1-N, 1+N); with N = 0.3, each
            // multiplier lies in [0.7, 1.3). The seed comes from a new Guid, so each call produces
            // different noise.
            double[] arr = new double[256];
            Random random = new Random(Guid.NewGuid().GetHashCode());
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = random.NextDouble() * (2 * AugLevel.NoiseIntensity) + (1 - AugLevel.NoiseIntensity);
            }

            for (int i = 0; i < res.Rows; i++)
            {
                for (int j = 0; j < res.Cols; j++)
                {
                    // The upper bound of Next is exclusive, so the index runs from 0 to 254. One
                    // multiplier applies to all three channels, which changes brightness but not
                    // hue. Math.Min clips results at 255 and the byte cast drops the fraction, so
                    // 100 × 1.25 becomes 125 and 250 × 1.2 becomes 255.
                    int randCol = random.Next(0, 255);
                    Vec3b pixel = res.At<Vec3b>(i, j);
                    pixel.Item0 = (byte)Math.Min(255, pixel.Item0 * arr[randCol]);
                    pixel.Item1 = (byte)Math.Min(255, pixel.Item1 * arr[randCol]);
                    pixel.Item2 = (byte)Math.Min(255, pixel.Item2 * arr[randCol]);
                    res.Set(i, j, pixel);
                }
            }
            return res;
        }

        /// <summary>
        /// Adds LevelValue to every channel with a scale of 1, saturating at the type's limits. For
        /// example, a level of 30 turns 100 into 130 in an 8-bit image.
        /// </summary>
        private Mat BrightnessProcess()
        {
            Mat result = new Mat();
            originImage.ConvertTo(result, originImage.Type(), 1, AugLevel.LevelValue);
            return result;
        }

        /// <summary>
        /// A level of 0 returns a plain copy, because GaussianBlur with a sigma of 0 derives sigma
        /// from the 5×5 kernel size and would still blur. Any other level is used as the sigma in
        /// both directions.
        /// </summary>
        private Mat BlurProcess()
        {
            Mat result = new Mat();
            if (AugLevel.LevelValue == 0)
                result = originImage.Clone();
            else
                Cv2.GaussianBlur(originImage, result, new OpenCvSharp.Size(5, 5), AugLevel.LevelValue, AugLevel.LevelValue);
            return result;
        }
        /// <summary>
        /// Must run before any processing command, because it stores the window used by Ok and
        /// Cancel and loads the first image into originImage. ImageList must not be empty:
        /// FirstOrDefault would then return null and reading FilePath would throw.
        /// </summary>
        private void OnLoadedView(RoutedEventArgs e)
        {
            this.View = e.OriginalSource as FrameworkElement;

            // Turns off OpenCV's optimized code paths for the whole process, not only for this
            // dialog.
            OpenCvSharp.Cv2.SetUseOptimized(false);

            SelectedImage = ImageList.FirstOrDefault();
            originImage = OpenCVHelper.ImReadW(SelectedImage.FilePath, ImreadModes.Unchanged);
            RunImageProcessing();


            RaisePropertyChanged("CurrentCulture");
        }

        /// <summary>
        /// The range handlers keep LevelValue inside [RangeMinValue, RangeMaxValue]. For example,
        /// if LevelValue is 0.5 and the minimum is raised to 0.8, LevelValue moves to 0.8.
        /// </summary>
        private void OnLowerValueChanged(RoutedEventArgs e)
        {
            if (AugLevel.RangeMinValue >= AugLevel.LevelValue)
            {
                AugLevel.LevelValue = AugLevel.RangeMinValue;
            }
        }
        private void OnUpperValueChanged(RoutedEventArgs e)
        {
            if (AugLevel.RangeMaxValue <= AugLevel.LevelValue)
                AugLevel.LevelValue = AugLevel.RangeMaxValue;
        }
        private void OnValueChanged(RoutedEventArgs e)
        {
            // Slider events can arrive before the view has loaded, when no image is selected and
            // originImage is still null.
            if (SelectedImage == null) return;

            RunImageProcessing();
        }

        /// <summary>
        /// Re-raises the range notifications on the model, then lets MinError or MaxError block
        /// closing for every title except NOISE, which closes regardless. The cast relies on View
        /// being the window captured on load.
        /// </summary>
        private void OnOk(object param)
        {
            AugLevel.RaisePropertyChanged("RangeMinValue");
            AugLevel.RaisePropertyChanged("RangeMaxValue");
            if (AugLevel.Title != "NOISE")
            {
                if (MinError || MaxError)
                {
                    return;
                }
            }

            MetroWindow window = View as MetroWindow;
            window.DialogResult = true;
            window.Close();
        }
        /// <summary>
        /// Closes with a false result but keeps every change already written into AugLevel, which
        /// is the caller's own object and is edited in place.
        /// </summary>
        private void OnCancel(object param)
        {
            MetroWindow window = View as MetroWindow;
            window.DialogResult = false;
            window.Close();
        }


    }
}
