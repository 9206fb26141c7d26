/*
 * Backs a dialog that lists project sessions for the user to open, and records whether the user
 * confirmed or cancelled. The constructor wraps the given list in an observable collection and
 * gives each item a one-based Num in list order. Both commands set DialogResult before raising
 * RequestClose, so a listener reading DialogResult when the event fires sees the final answer.
 */
using DalmeDor.Model.ProjectData;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CyteVel.ViewModels.Base;

namespace CyteVel.Views.PopupWindows.ViewModels
{
    public class SessionOpenViewModel : BaseViewModel
    {

        #region =================Command=================
        public ICommand OkCommand
        {
            get;
            set;
        }
        public ICommand CancelCommand
        {
            get;
            set;
        }

        private ObservableCollection<ProjectInfoModel> _sessionInfo;
        private bool _dialogResult;

        #endregion


        #region =================Constructor=================
        public SessionOpenViewModel(List<ProjectInfoModel> session)
        {
            // The new collection holds the same ProjectInfoModel instances as the passed list, so
            // the numbering below also changes the caller's objects.
            SessionInfo = new ObservableCollection<ProjectInfoModel>(session);
            int num = 1;
            // Numbering follows list order, starting at 1; for three sessions the items get Num 1,
            // 2 and 3.
            foreach (var sessionItem in SessionInfo)
            {
                sessionItem.Num = num++;
            }
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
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

        #endregion

        #region =====================Action=========================

        /// <summary>
        /// Raised by Close; nothing closes unless a listener is subscribed.
        /// </summary>
        public event Action RequestClose;

        #endregion

        #region ====================Property==========================
        public ObservableCollection<ProjectInfoModel> SessionInfo
        {
            get
            {
                return _sessionInfo;
            }
            set
            {
                _sessionInfo = value;
                RaisePropertyChanged("SessionInfo");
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

        #endregion

        #region ========================Method============================
        public virtual void Close()
        {
            RequestClose?.Invoke();
        }
        #endregion
    }
}
