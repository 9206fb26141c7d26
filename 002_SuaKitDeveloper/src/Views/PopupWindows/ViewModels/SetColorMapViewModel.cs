/*
 * Edits a horizontal colour map with six gradient stops. A blue band runs from 0 to BlueOffset,
 * then the map passes through a colour given as a hex string at GreenOffset and yellow at
 * YellowOffset, and reaches red at RedOffset, staying red up to 1. The range handlers clamp the
 * blue and red offsets to [0,1] and keep red at least 0.01 above blue. They place green and yellow
 * one third in from each end, and then rebuild the shared stop collection through UpdateGradient.
 * In "zero" mode the blue offset is tied to Threshold rather than user input. OK and Cancel only
 * record DialogResult and raise RequestClose.
 */
using GalaSoft.MvvmLight.CommandWpf;
using MahApps.Metro.Controls;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;

namespace CyteVel.Views.PopupWindows.ViewModels
{
    public class SetColorMapViewModel : BaseViewModel
    {
        #region =================Command=================
        public ICommand RedOffsetChangedCommand { get; set; }

        public ICommand BlueOffsetChangedCommand { get; set; }

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand UpdateUpperCommand { get; set; }

        public ICommand UpdateLowerCommand { get; set; }

        public ICommand ShowOriginCommand { get; set; }

        public ICommand ShowZeroCommand { get; set; }

        public ICommand ValidateFloatInputCommand { get; set; }

        #endregion

        #region =================Field=================

        private LinearGradientBrush _colorMap;
        private bool _dialogResult;
        /// <summary>
        /// Default stop positions; ShowOrigin restores these same four values.
        /// </summary>
        private double _blueOffset = 0.0;
        private double _greenOffset = 0.33;
        private double _yellowOffset = 0.66;
        private double _redOffset = 1.0;

        private int _firstThreshold = 0;
        private int _secondThreshold = 0;

        private double _threshold;
        private bool _isShowOrigin = true;
        private bool _isShowZero = false;
        private bool _isShowThreshold = false;

        private string _maxScoreText;
        private string _minScoreText;

        /// <summary>
        /// Single stop collection owned by ColorMap; UpdateGradient clears and refills it in place.
        /// </summary>
        private GradientStopCollection _gradients;
        private GradientStopCollection _secondGradients;

        #endregion


        #region =================Constructor=================
        /// <summary>
        /// InitData must run first, because it creates ColorMap and _gradients, which every command
        /// handler and UpdateGradient use.
        /// </summary>
        public SetColorMapViewModel()
        {
            InitData();
            InitCommand();
        }

        #endregion

        #region ==========property=====================
        public double BlueOffset
        {
            get { return _blueOffset; }
            set
            {
                _blueOffset = value;
                RaisePropertyChanged("BlueOffset");
            }
        }
        public double GreenOffset
        {
            get { return _greenOffset; }
            set
            {
                _greenOffset = value;
                RaisePropertyChanged("GreenOffset");
            }
        }
        public double YellowOffset
        {
            get { return _yellowOffset; }
            set
            {
                _yellowOffset = value;
                RaisePropertyChanged("YellowOffset");
            }
        }
        public double RedOffset
        {
            get { return _redOffset; }
            set
            {
                _redOffset = value;
                RaisePropertyChanged("RedOffset");
            }
        }

        public int FirstThreshold
        {
            get { return _firstThreshold; }
            set
            {
                _firstThreshold = value;
                RaisePropertyChanged("FirstThreshold");
            }
        }

        public int SecondThreshold
        {
            get { return _secondThreshold; }
            set
            {
                _secondThreshold = value;
                RaisePropertyChanged("SecondThreshold");
            }
        }
        public LinearGradientBrush ColorMap
        {
            get
            {
                return _colorMap;
            }
            set
            {
                _colorMap = value;
                RaisePropertyChanged("ColorMap");
            }
        }

        public bool DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        /// <summary>
        /// Plain field with no change notification, so setting it moves nothing until ShowZero,
        /// UpdateOffset or a zero-mode handler reads it.
        /// </summary>
        public double Threshold
        {
            get { return _threshold; }
            set { _threshold = value; }
        }
        public bool IsShowOrigin
        {
            get { return _isShowOrigin; }
            set
            {
                _isShowOrigin = value;
                RaisePropertyChanged("IsShowOrigin");
            }
        }
        public bool IsShowZero
        {
            get { return _isShowZero; }
            set
            {
                _isShowZero = value;
                RaisePropertyChanged("IsShowZero");
            }
        }

        public bool IsShowThreshold
        {
            get { return _isShowThreshold; }
            set
            {
                _isShowThreshold = value;
                RaisePropertyChanged("IsShowThreshold");
            }
        }

        public string MaxScoreText
        {
            get { return _maxScoreText; }
            set
            {
                _maxScoreText = value;
                RaisePropertyChanged("MaxScoreText");
            }
        }

        public string MinScoreText
        {
            get { return _minScoreText; }
            set
            {
                _minScoreText = value;
                RaisePropertyChanged("MinScoreText");
            }
        }
        public event Action RequestClose;

        #endregion

        #region ==============method=============
        private void InitData()
        {
            //colorMap CHI=[0,1] blue,green,yellow,red
            ColorMap = new LinearGradientBrush();
            // Start (0,0) and end (1,0) make the gradient run left to right across the full width.
            ColorMap.StartPoint = new Point(0, 0);
            ColorMap.EndPoint = new Point(1, 0);
            _gradients = new GradientStopCollection();
            // The stop order is fixed: index 1 holds BlueOffset and index 4 holds RedOffset, and
            // UpdateOffset reads those indices back.
            _gradients.Add(new GradientStop(Colors.Blue, 0));
            _gradients.Add(new GradientStop(Colors.Blue, BlueOffset));
            _gradients.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#06FFF9"), GreenOffset));
            _gradients.Add(new GradientStop(Colors.Yellow, YellowOffset));
            _gradients.Add(new GradientStop(Colors.Red, RedOffset));
            _gradients.Add(new GradientStop(Colors.Red, 1));
            _secondGradients = new GradientStopCollection();
            ColorMap.GradientStops = _gradients;
        }

        private void InitCommand()
        {
            RedOffsetChangedCommand = new RelayCommand<RangeParameterChangedEventArgs>(OnRedOffsetChangedCommand);
            BlueOffsetChangedCommand = new RelayCommand<RangeParameterChangedEventArgs>(OnBlueOffsetChangedCommand);
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            UpdateUpperCommand = new RelayCommand<string>(OnUpdateUpper);
            UpdateLowerCommand = new RelayCommand<string>(OnUpdateLower);
            ShowOriginCommand = new RelayCommand(ShowOrigin);
            ShowZeroCommand = new RelayCommand(ShowZero);
            ValidateFloatInputCommand = new RelayCommand<TextCompositionEventArgs>(OnValidateFloatInputCommand);
        }

        /// <summary>
        /// Moves the blue stop to Threshold, clamped to [0,1] and to no more than RedOffset. For
        /// example, Threshold -0.2 gives BlueOffset 0, and Threshold 0.9 with RedOffset 0.8 gives
        /// 0.8.
        /// </summary>
        private void ShowZero()
        {
            BlueOffset = Threshold;
            if (BlueOffset < 0.0)
            {
                BlueOffset = 0.0;
            }
            if (BlueOffset > 1.0)
            {
                BlueOffset = 1.0;
            }
            if (BlueOffset > RedOffset)
            {
                BlueOffset = RedOffset;
            }
            // Splits the blue-to-red span into thirds. With BlueOffset 0.1 and RedOffset 0.7 the
            // third is 0.2, so green sits at 0.3 and yellow at 0.5.
            double temp = RedOffset - BlueOffset;
            double temp1 = temp / 3.0;
            GreenOffset = BlueOffset + temp1;
            YellowOffset = RedOffset - temp1;
            UpdateGradient();
        }

        private void ShowOrigin()
        {
            BlueOffset = 0;
            GreenOffset = 0.33;
            YellowOffset = 0.66;
            RedOffset = 1;
            UpdateGradient();

        }

        /// <summary>
        /// Ignored in zero mode, because there BlueOffset follows Threshold. Empty or unparsable
        /// text leaves the offset unchanged.
        /// </summary>
        private void OnUpdateLower(string obj)
        {
            if (string.IsNullOrEmpty(obj))
            {
                return;
            }
            if (IsShowZero)
            {
                return;
            }
            double lower;
            if (double.TryParse(obj, out lower))
            {
                // Keeps at least 0.01 below red. With RedOffset 0.5, entering 0.6 shows a warning
                // and sets BlueOffset to 0.49.
                if (lower > RedOffset - 0.01)
                {
                    DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String808"));
                    BlueOffset = RedOffset - 0.01;
                }
                else
                {
                    // Only BlueOffset changes here; green, yellow and the stops keep their values
                    // until another path calls UpdateGradient.
                    BlueOffset = lower;
                }
                if (BlueOffset < 0)
                {
                    BlueOffset = 0;
                }
            }
        }

        /// <summary>
        /// Mirror of OnUpdateLower for the red end, except that it also runs in zero mode. A value
        /// closer than 0.01 above blue is raised to BlueOffset + 0.01, and the result is capped at
        /// 1.0.
        /// </summary>
        private void OnUpdateUpper(string obj)
        {
            if (string.IsNullOrEmpty(obj))
            {
                return;
            }
            double upper;
            if (double.TryParse(obj, out upper))
            {
                if (upper < BlueOffset + 0.01)
                {
                    DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String809"));
                    RedOffset = BlueOffset + 0.01;
                }
                else
                {
                    RedOffset = upper;
                }
                if (RedOffset > 1.0)
                {
                    RedOffset = 1.0;
                }
            }

        }

        private void OnCancel()
        {
            DialogResult = false;
            Close();
        }

        private void OnOk()
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// In zero mode a slider change snaps straight back to Threshold and nothing is recomputed.
        /// Otherwise the value is clamped to [0,1] and to at most RedOffset - 0.01, but never below
        /// 0.
        /// </summary>
        private void OnBlueOffsetChangedCommand(RangeParameterChangedEventArgs e)
        {
            if (IsShowZero)
            {
                if (BlueOffset != Threshold)
                    BlueOffset = Threshold;
                return;
            }
            if (BlueOffset < 0.0)
            {
                BlueOffset = 0.0;
            }
            if (BlueOffset > 1.0)
            {
                BlueOffset = 1.0;
            }
            if (BlueOffset > RedOffset - 0.01)
            {
                BlueOffset = RedOffset - 0.01;
                if (BlueOffset < 0.0)
                {
                    BlueOffset = 0.0;
                }
            }
            // The third is taken from the event's NewValue, while green starts from the clamped
            // BlueOffset. With NewValue 0.2, BlueOffset 0.2 and RedOffset 0.8, the third is 0.2,
            // so green is 0.4 and yellow is 0.6.
            double temp = RedOffset - e.NewValue;
            double temp1 = temp / 3.0;
            GreenOffset = BlueOffset + temp1;
            YellowOffset = RedOffset - temp1;
            UpdateGradient();
        }

        /// <summary>
        /// Clamps the red offset to [0,1] and to at least BlueOffset + 0.01, capped at 1. Green and
        /// yellow are then derived from the event's NewValue.
        /// </summary>
        private void OnRedOffsetChangedCommand(RangeParameterChangedEventArgs e)
        {
            if (RedOffset < 0.0)
            {
                RedOffset = 0.0;
            }
            if (RedOffset > 1.0)
            {
                RedOffset = 1.0;
            }
            if (BlueOffset + 0.01 > RedOffset)
            {
                RedOffset = BlueOffset + 0.01;
                if (RedOffset > 1.0)
                {
                    RedOffset = 1.0;
                }
            }
            double temp = e.NewValue - BlueOffset;
            double temp1 = temp / 3.0;
            GreenOffset = BlueOffset + temp1;
            YellowOffset = RedOffset - temp1;
            // Outside origin mode ShowZero runs instead. It re-anchors blue at Threshold and
            // recomputes green and yellow from that before rebuilding.
            if (IsShowOrigin)
                UpdateGradient();
            else
            {
                ShowZero();
            }
        }

        /// <summary>
        /// Reads the blue and red positions back from stops 1 and 4 of the current ColorMap, or
        /// takes blue from Threshold outside origin mode. It then applies the 0.01 gap and the cap
        /// at 1, and rebuilds the gradient.
        /// </summary>
        public void UpdateOffset()
        {
            if (IsShowOrigin)
                BlueOffset = ColorMap.GradientStops[1].Offset;
            else
                BlueOffset = Threshold;

            RedOffset = ColorMap.GradientStops[4].Offset;
            // The gap is applied before the cap, so a BlueOffset of 1.0 leaves RedOffset at 1.0,
            // equal to blue.
            if (BlueOffset + 0.01 > RedOffset)
                RedOffset = BlueOffset + 0.01;
            if (RedOffset > 1.0)
            {
                RedOffset = 1.0;
            }
            double temp = RedOffset - BlueOffset;
            double temp1 = temp / 3.0;
            GreenOffset = BlueOffset + temp1;
            YellowOffset = RedOffset - temp1;
            UpdateGradient();
        }

        private void UpdateGradient()
        {
            // Refills the same collection in the fixed six-stop order, then assigns it back to
            // ColorMap.GradientStops.
            _gradients.Clear();
            _gradients.Add(new GradientStop(Colors.Blue, 0));
            _gradients.Add(new GradientStop(Colors.Blue, BlueOffset));
            _gradients.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#06FFF9"), GreenOffset));
            _gradients.Add(new GradientStop(Colors.Yellow, YellowOffset));
            _gradients.Add(new GradientStop(Colors.Red, RedOffset));
            _gradients.Add(new GradientStop(Colors.Red, 1));
            ColorMap.GradientStops = _gradients;
        }

        private void OnValidateFloatInputCommand(TextCompositionEventArgs e)
        {
            if (null == e)
            {
                return;
            }
            // Any typed character other than a digit or '.' is rejected outright.
            Regex re = new Regex("[^0-9.]+");
            if (re.IsMatch(e.Text))
            {
                e.Handled = true;
                return;
            }
            double v;
            // The typed text is appended to the end of the box's current text, and the keystroke
            // is blocked if the result does not parse. For example, "1." followed by "." gives
            // "1..", so the second dot is rejected.
            e.Handled = !double.TryParse((e.OriginalSource as TextBox).Text + e.Text, out v);
        }

        public virtual void Close()
        {
            RequestClose?.Invoke();
        }

        #endregion
    }
}
