/*
 * Holds the state of an image memo dialog: one file name, a list of file names that starts empty,
 * a user memo and a system log. Ok and Cancel commands set DialogResult and then invoke
 * RequestClose. FileName, FileNames and UserMemo raise change notifications. SystemLog does not,
 * so a bound view only shows the value present when it first reads the property.
 */
using GalaSoft.MvvmLight.CommandWpf;
using CyteVel.ViewModels.Base;
using DalmeDor.Model;
using DalmeDor.Model.ProjectData;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace CyteVel.Dialogs.ViewModels
{
    public class ImageMemoDialogViewModel : BaseViewModel, IDialog
    {
        private string _fileName;
        private ObservableCollection<string> _fileNames;
        private string _userMemo;
        private string _systemLog;

        public string FileName { get => _fileName; set { _fileName = value; RaisePropertyChanged("FileName"); } }

        public ObservableCollection<string> FileNames { get => _fileNames; set { _fileNames = value; RaisePropertyChanged("FileNames"); } }


        public string UserMemo
        {
            get { return _userMemo; }
            set
            {
                _userMemo = value;
                RaisePropertyChanged("UserMemo");
            }
        }

        public string SystemLog { get => _systemLog; set => _systemLog = value; }

        /// <summary>
        /// Ok , cancel commands
        /// </summary>
        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Interface
        /// </summary>
        private bool _dialogResult;

        public bool DialogResult { get => _dialogResult; set => _dialogResult = value; }

        // Close
        public Action RequestClose;

        public ImageMemoDialogViewModel()
        {
            InitData();
            InitCommand();

        }

        private void InitData()
        {
            FileNames = new ObservableCollection<string>();
        }

        private void InitCommand()
        {
            OkCommand = new RelayCommand(OnOkCommand);
            CancelCommand = new RelayCommand(OnCancelCommand);
        }

        /// <summary>
        /// The result is stored before closing so the RequestClose handler can read true.
        /// </summary>
        private void OnOkCommand()
        {

            DialogResult = true;
            Close();
        }

        private void OnCancelCommand()
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Raising RequestClose is the only closing step here. With no subscriber, the
        /// null-conditional operator skips the call.
        /// </summary>
        public virtual void Close()
        {
            RequestClose?.Invoke();
        }

    }
}
