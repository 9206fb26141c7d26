/*
 * View model for a popup where the user enters an image width and height, picks 1 or 3 channels
 * and then chooses an image count. Every width, height or channel change goes through
 * calcMaxImgCnt. It asks ClassificationTrainer for the largest count those settings allow, caps it
 * at 12 and rebuilds ImageCountList from 2 up to that cap. Each handler then checks the size
 * limits: each side at least 96 and an area of at most 262144. When a check fails it empties the
 * list, clears IsPossibleValue and shows a localized error. Ok and Cancel set DialogResult and
 * raise RequestClose for the view.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace CyteVel.Views.PopupWindows.ViewModels
{
    public class MultiImageCountViewModel : BaseViewModel
    {
        #region Fileds
        private string _title;

        private int _maxWidth;
        private int _maxHeight;

        private ObservableCollection<int> _imageCountList;
        private int _selectedImageCnt;
        private string _maxImageCountMessage;

        private bool _ch1Checked;
        private bool _ch3Checked;


        private bool _dialogResult;
        /// <summary>
        /// Starts true and is set back to true on each successfully parsed width or height, before
        /// the size checks can clear it again.
        /// </summary>
        private bool _isPossibleValue = true;

        /// <summary>
        /// Holds the user's SelectedImageCount as it was just before calcMaxImgCnt reset it to 2,
        /// so OnOk can hand that choice back.
        /// </summary>
        private int _passImageCnt = 0;
        /// <summary>
        /// Largest allowed image count from the last calcMaxImgCnt call, never above 12.
        /// </summary>
        private int _maxImageCnt = 0;
        #endregion

        /// <summary>
        /// Channel count passed to GetMaxImageCount; it keeps its previous value (initially 0) when
        /// neither channel box is checked.
        /// </summary>
        public int ch = 0;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }
        
        public int MaxWidth
        {
            get
            {
                return _maxWidth;
            }

            set
            {
                _maxWidth = value;

                RaisePropertyChanged("MaxWidth");
            }
        }

        public int MaxHeight
        {
            get
            {
                return _maxHeight;
            }
            set
            {
                _maxHeight = value;

                RaisePropertyChanged("MaxHeight");
            }
        }

        public ObservableCollection<int> ImageCountList
        {
            get
            {
                return _imageCountList;
            }
            set
            {
                _imageCountList = value;
                
                RaisePropertyChanged("ImageCountList");
            }
        }

        public int SelectedImageCount
        {
            get
            {
                return _selectedImageCnt;
            }
            set
            {
                _selectedImageCnt = value;

                RaisePropertyChanged("SelectedImageCount");
            }
        }

        public string MaxImageCountMessage
        {
            get
            {
                return _maxImageCountMessage;
            }
            set
            {
                _maxImageCountMessage = value;

                RaisePropertyChanged("MaxImageCountMessage");
            }
        }

        public bool Ch1Checked
        {
            get
            {
                return _ch1Checked;
            }
            set
            {
                _ch1Checked = value;

                RaisePropertyChanged("Ch1Checked");
            }
        }

        public bool Ch3Checked
        {
            get
            {
                return _ch3Checked;
            }
            set
            {
                _ch3Checked = value;

                RaisePropertyChanged("Ch3Checked");
            }
        }
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;

                RaisePropertyChanged("DialogResult");
            }
        }

        public bool IsPossibleValue
        {
            get
            {
                return _isPossibleValue;
            }

            set
            {
                _isPossibleValue = value;

                RaisePropertyChanged("IsPossibleValue");
            }
        }

        //Commands
        public ICommand ChannelCheckedCommand { get; set; }
        public ICommand OkCommand { get; set; } // 확인
        public ICommand CancelCommand { get; set; }  // 취소
        public ICommand InputWidthChangedCommand { get; set; }
        public ICommand InputHeightChangedCommand { get; set; }


        public MultiImageCountViewModel()
        {
            InitData();
            InitCommand();           
        }

        private void InitData()
        {
            ImageCountList = new ObservableCollection<int>();

            // Fills 2 through 11, but calcMaxImgCnt below rebuilds the list from the computed
            // maximum right away.
            for (int i = 2; i < 12; i++)
            {
                ImageCountList.Add(i);
            }

            MaxWidth = 512;
            MaxHeight = 512;
            // Three channels is the default, so the first calculation uses ch = 3 at 512 x 512.
            Ch3Checked = true;

            Title = "Multi X Classification";

            calcMaxImgCnt();
        }
        

        private void InitCommand()
        {
            ChannelCheckedCommand = new RelayCommand(OnChCheckCommand);
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            InputWidthChangedCommand = new RelayCommand<string>(OnInputWidthChangedCommand);
            InputHeightChangedCommand = new RelayCommand<string>(OnInputHeightChangedCommand);
        }

        private void OnInputHeightChangedCommand(string inputHeight)
        {
            // An empty box leaves MaxHeight unchanged, and so does unparsable text because
            // TryParse fails.
            if (string.IsNullOrEmpty(inputHeight))
                return;

            int temp = 0;

            if (int.TryParse(inputHeight, out temp))
            {
                IsPossibleValue = true;

                MaxHeight = temp;

                calcMaxImgCnt();

                // These checks run after calcMaxImgCnt so their error message replaces the "max
                // count" message it just wrote. For example, 600 x 500 gives 300000, which exceeds
                // 262144 and empties the list.
                if (MaxHeight < 96 || MaxWidth < 96)
                {
                    ImageCountList.Clear();

                    IsPossibleValue = false;

                    MaxImageCountMessage = LocalizationLib.GetLocalizaionString("String2096");
                }
                else if (MaxHeight * MaxWidth > 262144)
                {
                    ImageCountList.Clear();

                    IsPossibleValue = false;

                    MaxImageCountMessage = LocalizationLib.GetLocalizaionString("String363");
                }                    
            }
        }

        private void OnInputWidthChangedCommand(string inputWidth)
        {
            if (string.IsNullOrEmpty(inputWidth))
                return;

            int temp = 0;

            if (int.TryParse(inputWidth, out temp))
            {
                IsPossibleValue = true;

                MaxWidth = temp;

                calcMaxImgCnt();

                // Same limits as the height handler; 512 x 512 equals 262144 exactly and is still
                // accepted because the test is strictly greater.
                if (MaxHeight < 96 || MaxWidth < 96)
                {
                    ImageCountList.Clear();

                    IsPossibleValue = false;

                    MaxImageCountMessage = LocalizationLib.GetLocalizaionString("String2096");
                }
                else if (MaxHeight * MaxWidth > 262144)
                {
                    ImageCountList.Clear();

                    IsPossibleValue = false;

                    MaxImageCountMessage = LocalizationLib.GetLocalizaionString("String363");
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
            // Recalculating here saves the user's current selection into _passImageCnt and resets
            // SelectedImageCount to 2.
            calcMaxImgCnt();

            if (MaxHeight < 96 || MaxWidth < 96)
            {
                // This warning id is passed as a number, while the matching inline message uses a
                // localization key.
                DialogHelper.Instance.ShowWarning(361);
            }
            else if (MaxHeight * MaxWidth > 262144)
            {//512 * 512 = 262144
                DialogHelper.Instance.ShowWarning(363);
            }
            else
            {
                if (SelectedImageCount > _maxImageCnt)
                    return;

                // Puts back the selection saved by calcMaxImgCnt. For example, if the user picked
                // 5, it was reset to 2 above and becomes 5 again, so the caller reads 5 after the
                // dialog closes.
                SelectedImageCount = _passImageCnt;
                DialogResult = true;
                Close();
            }
        }

        private void OnChCheckCommand()
        {
            // Called when a channel box changes, so the maximum reflects the new channel count
            // before the size limits are rechecked.
            calcMaxImgCnt();

            if (MaxHeight < 96 || MaxWidth < 96)
            {
                ImageCountList.Clear();

                IsPossibleValue = false;

                MaxImageCountMessage = LocalizationLib.GetLocalizaionString("String2096");
            }
            else if(MaxHeight * MaxWidth > 262144)
            {
                ImageCountList.Clear();

                IsPossibleValue = false;

                MaxImageCountMessage = LocalizationLib.GetLocalizaionString("String363");
            }
        }

        private void calcMaxImgCnt()
        {
            // Channel 1 takes priority if both flags are true.
            if (Ch1Checked)
            {
                ch = 1;
            }
            else if (Ch3Checked)
            {
                ch = 3;
            }

            // The trainer's result is cast to int and capped at 12. For example, a result of 20
            // gives 12, so the list ends at 12.
            _maxImageCnt = Math.Min(12, (int)TalmeVo.ClassificationTrainer.GetMaxImageCount(MaxHeight, MaxWidth, ch));

            MaxImageCountMessage = string.Format(LocalizationLib.GetLocalizaionString("String2098"), _maxImageCnt);

            // Clearing the list can make a bound selector push its own value into
            // SelectedImageCount, which is why the selection is saved only after this step.
            ImageCountList.Clear();

            _passImageCnt = SelectedImageCount;

            // Resets to the smallest count, which is always the first entry whenever the list is
            // not empty.
            SelectedImageCount = 2;

            // Inclusive of the maximum; if the maximum is below 2 the list stays empty.
            for (int i = 2; i <= _maxImageCnt; i++)
            {
                ImageCountList.Add(i);
            }
        }

        //Event Handlers
        public Action RequestClose;

        public virtual void Close()
        {
            // Does nothing unless the view has attached a handler to RequestClose.
            RequestClose?.Invoke();
        }
    }
}
