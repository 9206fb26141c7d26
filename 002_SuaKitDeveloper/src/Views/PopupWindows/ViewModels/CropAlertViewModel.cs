/*
 * Backs a confirmation popup that shows a bindable list of images and reports whether the user
 * accepted. OK and Cancel set DialogResult and then raise RequestClose, so whoever handles that
 * event can read the answer.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;

namespace CyteVel.Views.PopupWindows.ViewModels
{
    public class CropAlertViewModel : BaseViewModel
    {
        /// <summary>
        /// Public delegate field; Close invokes it only when something has been assigned.
        /// </summary>
        public System.Action RequestClose;

        private bool _isDialogResult;
        private ObservableCollection<ImageModel> _invalidList;

        /// <summary>
        /// Plain flag without change notification; it is true after OK and false after Cancel.
        /// </summary>
        public bool DialogResult
        {
            get => _isDialogResult;
            set => _isDialogResult = value;
        }

        /// <summary>
        /// Starts as an empty collection; the setter raises change notification so a whole
        /// replacement list reaches the view.
        /// </summary>
        public ObservableCollection<ImageModel> InvalidList
        {
            get => _invalidList;
            set
            {
                _invalidList = value;
                RaisePropertyChanged("InvalidList");
            }
        }


        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public CropAlertViewModel()
        {
            InitData();
            InitCommand();
        }

        private void InitData()
        {
            InvalidList = new ObservableCollection<ImageModel>();
        }

        private void InitCommand()
        {
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
        }

        /// <summary>
        /// cancel 버튼에 대한 Command 
        /// </summary>
        private void OnCancel()
        {
            // The result is set before closing so a close handler already sees it.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// OK 버튼에 대한 Command
        /// </summary>
        private void OnOk()
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// window를 닫는다.
        /// </summary>
        public virtual void Close()
        {
            RequestClose?.Invoke();
        }
    }
}
