/*
 * View model for a popup that edits one memo string. ModelMemo is bound two-way and raises change
 * notification on each set. The Ok and Cancel commands record the outcome in DialogResult and then
 * call Close. Close only raises RequestClose, so the owning view must subscribe to it to actually
 * close the window and then read DialogResult and ModelMemo.
 */
using CyteVel.ViewModels.Base;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Windows.Input;


namespace CyteVel.Views.PopupWindows.ViewModels
{
    public class ModelMemoViewModel : BaseViewModel
    {
        #region Fields
        private string _modelMemo;
        /// <summary>
        /// Unlike ModelMemo, this raises no change notification, so it is meant to be read after
        /// the dialog closes rather than bound.
        /// </summary>
        private bool _dialogResult;
        #endregion

        public string ModelMemo
        {
            get
            {
                return _modelMemo;
            }
            set
            {
                _modelMemo = value;
                RaisePropertyChanged("ModelMemo");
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
            }
        }

        //Commands
        public ICommand OkCommand { get; set; }   // 확인
        public ICommand CancelCommand { get; set; }  // 취소

        public ModelMemoViewModel()
        {
            InitData();
            InitCommand();
        }

        private void InitData()
        {
        }

        private void InitCommand()
        {
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
        }

        /// <summary>
        /// DialogResult is set before Close so a RequestClose handler already sees the outcome.
        /// </summary>
        private void OnOk()
        {
            DialogResult = true;
            Close();
        }

        private void OnCancel()
        {
            DialogResult = false;
            Close();
        }

        //Event Handlers
        public System.Action RequestClose;

        /// <summary>
        /// Does nothing when no handler is attached to RequestClose.
        /// </summary>
        public virtual void Close()
        {
            RequestClose?.Invoke();
        }
    }
}
