/*
 * Backs a dialog that edits a list of grid columns. Columns starts as an empty collection for
 * callers to fill. The show-check and show-uncheck commands set IsShow on the ColumnEditModel
 * passed as the command parameter. The loaded command keeps the first DataGrid it receives. Ok and
 * Cancel set DialogResult and then raise RequestClose, so whoever subscribes to that action can
 * read the result while closing the view.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.WindowsAPICodePack.Dialogs;
using TalmeVo.Localization;
using CyteVel.ViewModels;
using CyteVel.ViewModels.Base;
using DalmeDor.Message;
using DalmeDor.Model;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;
using System.Collections.ObjectModel;
using Dragablz.Dockablz;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyteVel.Dialogs.ViewModels
{
    public class DataGridColumnSetViewModel : BaseViewModel, IDialog
    {
        public DataGridColumnSetViewModel()
        {
            InitData();
            InitCommand();
        }

        #region * Properties

        private ObservableCollection<ColumnEditModel> _columns;

        public ObservableCollection<ColumnEditModel> Columns
        {
            get { return _columns; }
            set { _columns = value; RaisePropertyChanged("Columns"); }
        }

        /// <summary>
        /// Interface
        /// </summary>
        private bool _dialogResult = false;

        public bool DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        /// <summary>
        /// Ok , cancel commands
        /// </summary>
        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand ColumnDataGridLoadedCommand { get; set; }
        public ICommand ShowCheckCommand { get; set; }
        public ICommand ShowUnCheckCommand { get; set; }


        // Close
        public Action RequestClose;
        private DataGrid _columnGrid;


        #endregion

        #region * Methods

        private void InitData()
        {
            // The collection starts empty. Assigning a new one through the setter raises Columns
            // so the view rebinds to it.
            Columns = new ObservableCollection<ColumnEditModel>();
           
           
        }

        private void InitCommand()
        {
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            ColumnDataGridLoadedCommand = new RelayCommand<object>(OnLoadedDataGridCommand);
            ShowCheckCommand = new RelayCommand<object>(OnShowCheckCommand);
            ShowUnCheckCommand = new RelayCommand<object>(OnShowUnCheckCommand);
        }
        /// <summary>
        /// Ignores a null parameter, or any object whose runtime type is not exactly
        /// ColumnEditModel, so derived types are skipped too. Otherwise it hides the column by
        /// clearing IsShow.
        /// </summary>
        private void OnShowUnCheckCommand(object obj)
        {
            if (obj == null)
                return;
            if (obj.GetType() != typeof(ColumnEditModel))
                return;

            var model = obj as ColumnEditModel;
            model.IsShow = false;
        }

        /// <summary>
        /// Uses the same guards as the uncheck handler, then sets IsShow to true on the passed
        /// column.
        /// </summary>
        private void OnShowCheckCommand(object obj)
        {
            if (obj == null)
                return;
            if (obj.GetType() != typeof(ColumnEditModel))
                return;

            var model = obj as ColumnEditModel;
            model.IsShow = true;
        }

        /// <summary>
        /// Keeps only the first DataGrid it is given and ignores later loads once _columnGrid is
        /// set. A parameter of any other exact type leaves the field unset.
        /// </summary>
        private void OnLoadedDataGridCommand(object datagrid)
        {
            if (_columnGrid != null)
                return;

            if (datagrid.GetType() != typeof(DataGrid))
                return;

            _columnGrid = datagrid as DataGrid;

        }
        private void OnCancel()
        {

            // DialogResult is set before Close so a RequestClose subscriber already sees false.
            DialogResult = false;
            Close();

        }

        private void OnOk()
        {
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// Does nothing when no handler is attached to RequestClose. Derived dialogs may override
        /// it.
        /// </summary>
        public virtual void Close()
        {
            RequestClose?.Invoke();
        }
        #endregion
    }
}
