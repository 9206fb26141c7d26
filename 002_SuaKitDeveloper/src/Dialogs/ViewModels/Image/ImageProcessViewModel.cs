/*
 * Backs a progress dialog for a copy run: bindable flags decide which of OK, Cancel and the
 * progress bar are shown, next to counts, a run flag and a status message, and each setter raises
 * a property-change notice even when the value is unchanged. The OK and Cancel commands broadcast
 * a ProjectMessage through the MvvmLight default Messenger and hide buttons, while other code
 * drives state through SetOK, Cancel, Show, Hide and FlickingCheck.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CyteVel.Dialogs.Views.Image;
using CyteVel.ViewModels.Base;
using DalmeDor.Message;
using System.Windows.Input;

namespace CyteVel.Dialogs.ViewModels.Image
{
    public class ImageProcessViewModel : BaseViewModel
    {
        /// <summary>
        /// The dialog starts with OK hidden and Cancel shown.
        /// </summary>
        private bool _okVisible = false;
        public bool OkVisible
        {
            get { return _okVisible; }
            set
            {
                _okVisible = value;
                RaisePropertyChanged(nameof(OkVisible));
            }
        }

        private bool _cancelVisible = true;
        public bool CancelVisible
        {
            get { return _cancelVisible; }
            set
            {
                _cancelVisible = value;
                RaisePropertyChanged(nameof(CancelVisible));
            }
        }

        private bool _barVisible = true;
        public bool BarVisible
        {
            get { return _barVisible; }
            set
            {
                _barVisible = value;
                RaisePropertyChanged(nameof(BarVisible));
            }
        }

        private int _totalCount = 0;

        public int TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                RaisePropertyChanged(nameof(TotalCount));
            }
        }

        private int _copiedCount = 0;

        public int CopiedCount
        {
            get { return _copiedCount; }
            set
            {
                _copiedCount = value;
                RaisePropertyChanged(nameof(CopiedCount));
            }
        }

        private bool _isRun = false;
        public bool IsRun
        {
            get { return _isRun; }
            set
            {
                _isRun = value;
                RaisePropertyChanged(nameof(IsRun));
            }
        }

        private string _msg = "Ready . . . ";
        public string ProcessMessage
        {
            get { return _msg; }
            set
            {
                _msg = value;
                RaisePropertyChanged(nameof(ProcessMessage));
            }
        }

        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public ImageProcessViewModel()
        {
            InitData();
            InitCommand();
        }

        private void InitData()
        {
        }

        private void InitCommand()
        {
            OkCommand = new RelayCommand(OnOK);
            CancelCommand = new RelayCommand(OnCancel);
        }

        /// <summary>
        /// Sends CopyCheck to every registered ProjectMessage recipient, then hides both buttons so
        /// neither can be pressed again.
        /// </summary>
        private void OnOK()
        {
            Messenger.Default.Send(new ProjectMessage { Order = Order.CopyCheck });
            OkVisible = false;
            CancelVisible = false;
        }

        /// <summary>
        /// Sends CopyCancel but hides only Cancel, leaving OK as it was.
        /// </summary>
        private void OnCancel()
        {
            Messenger.Default.Send(new ProjectMessage { Order = Order.CopyCancel });
            CancelVisible = false;
        }

        /// <summary>
        /// Leaves OK as the only visible button and clears IsRun.
        /// </summary>
        public void SetOK()
        {
            OkVisible = true;
            CancelVisible = false;
            IsRun = false;
        }

        /// <summary>
        /// Hides both buttons without sending any message, unlike OnCancel.
        /// </summary>
        public void Cancel() 
        {
            OkVisible = false;
            CancelVisible = false;
        }

        /// <summary>
        /// 진행 막대는 전체 개수를 알고 진행 중일 때만 표시
        /// </summary>
        public void FlickingCheck()
        {
            // With TotalCount 10 and CopiedCount 4 the bar shows. It hides at CopiedCount 10, and
            // also when TotalCount is 0.
            BarVisible = TotalCount > 0 && CopiedCount < TotalCount;
        }

        /// <summary>
        /// Only sets IsRun. The button and bar flags are untouched.
        /// </summary>
        public void Show()
        {
            IsRun = true;
        }

        public void Hide()
        {
            IsRun = false;
        }
    }
}
