/*
 * Dialog state for assigning one chosen class to every image whose file names contain a typed
 * text, and for undoing that. The caller must supply ImageList through InitImageList, the
 * DataService through Init, and DataInfo, ClassInfo and TagInfo before any command runs, since
 * none are null-checked. The class grid arrives through the Loaded command, and its selected row
 * is the class Apply assigns. Enter only counts matches. Apply records the positions it changed so
 * Revert can restore exactly those from the InitImageList snapshot. Both Apply and Revert then
 * refresh the service's counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using PelvoNia.ProjectService;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    public class LabelingByFileNameDialogViewModel : BaseViewModel
    {
        private ClassInfoModel _classInfo;
        private string _fileName;
        private int _matchImageCount;
        private int _applyTotalCount;
        private int _applyCount;
        private int _applyFailCount;
        private int _revertTotalCount;
        private int _revertCount;
        private int _revertFailCount;

        private System.Windows.Controls.DataGrid _classDataGrid;

        /// <summary>
        /// Class each image had when InitImageList ran, at the same position as in ImageList; Apply
        /// never refreshes it, so Revert always goes back to this snapshot.
        /// </summary>
        private List<ClassModel> _backupClassList;
        /// <summary>
        /// Positions in ImageList changed by Apply since the last Revert, kept free of duplicates
        /// so each image is restored once.
        /// </summary>
        private List<int> _appliedIndexList;
        private DataService _dataService;
        private FeatureVisualizerViewModel _owner;

        public ClassInfoModel ClassInfo
        {
            get { return _classInfo; }
            set
            {
                _classInfo = value;
                RaisePropertyChanged("ClassInfo");
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }

        public int MatchImageCount
        {
            get { return _matchImageCount; }
            set
            {
                _matchImageCount = value;
                RaisePropertyChanged("MatchImageCount");
            }
        }

        public int ApplyTotalCount
        {
            get { return _applyTotalCount; }
            set
            {
                _applyTotalCount = value;
                RaisePropertyChanged("ApplyTotalCount");
            }
        }

        public int ApplyCount
        {
            get { return _applyCount; }
            set
            {
                _applyCount = value;
                RaisePropertyChanged("ApplyCount");
            }
        }

        public int ApplyFailCount
        {
            get { return _applyFailCount; }
            set
            {
                _applyFailCount = value;
                RaisePropertyChanged("ApplyFailCount");
            }
        }

        public int RevertTotalCount
        {
            get { return _revertTotalCount; }
            set
            {
                _revertTotalCount = value;
                RaisePropertyChanged("RevertTotalCount");
            }
        }

        public int RevertCount
        {
            get { return _revertCount; }
            set
            {
                _revertCount = value;
                RaisePropertyChanged("RevertCount");
            }
        }

        public int RevertFailCount
        {
            get { return _revertFailCount; }
            set
            {
                _revertFailCount = value;
                RaisePropertyChanged("RevertFailCount");
            }
        }

        public List<ImageModel> ImageList { get; set; }
        public DataInfoModel DataInfo { get; set; }
        public TagInfoModel TagInfo { get; set; }

        public DataGrid ClassDataGrid
        {
            get { return _classDataGrid; }
            set { _classDataGrid = value; }
        }

        public ICommand ClassDataGridLoadedCommand { get; set; }
        public ICommand EnterKeyCommand { get; set; }
        public ICommand ApplyCommand { get; set; }
        public ICommand ResetCommand { get; set; }
        public ICommand CloseCommand { get; set; }

        public LabelingByFileNameDialogViewModel(FeatureVisualizerViewModel owner)
        {
            _owner = owner;
            InitData();
            InitCommand();
        }

        private void InitData()
        {
            _appliedIndexList = new List<int>();
        }

        /// <summary>
        /// Takes the image list and snapshots each image's SelectedClass reference by position;
        /// calling it again replaces the snapshot but leaves the recorded applied positions as they
        /// are.
        /// </summary>
        public void InitImageList(List<ImageModel> imageList)
        {
            ImageList = imageList;
            _backupClassList = imageList.Select(img => img.SelectedClass).ToList();
        }

        private void InitCommand()
        {
            ClassDataGridLoadedCommand = new RelayCommand<object>(OnClassDataGridLoadedCommand);
            EnterKeyCommand = new RelayCommand(OnEnterKeyCommand);
            ApplyCommand = new RelayCommand(OnApply);
            ResetCommand = new RelayCommand(OnRevert);
            CloseCommand = new RelayCommand(OnClose);
        }

        public void Init(DataService service)
        {
            _dataService = service;
        }

        /// <summary>
        /// Keeps the first grid reported; later calls, null, and anything whose exact runtime type
        /// is not DataGrid (subclasses included) are ignored.
        /// </summary>
        private void OnClassDataGridLoadedCommand(object obj)
        {
            if (_classDataGrid != null || obj == null || obj.GetType() != typeof(DataGrid))
            {
                return;
            }
            _classDataGrid = obj as System.Windows.Controls.DataGrid;
        }

        private void OnClose()
        {
            _owner.IsDialogVisible = false;
        }

        /// <summary>
        /// Restores the snapshot class at every recorded position, so an image hit by two applies
        /// reverts to its class from InitImageList: A changed to B and then to C comes back as A.
        /// </summary>
        private void OnRevert()
        {
            RevertCount = 0;
            for (int i = 0; i < _appliedIndexList.Count; i++)
            {
                var ind = _appliedIndexList[i];
                var imageModel = ImageList[ind];
                imageModel.SelectedClass = _backupClassList[ind];
                RevertCount++;
            }

            // Nothing applied remains after this, so the apply counters are zeroed and the
            // recorded positions cleared.
            RevertTotalCount = RevertCount;
            _appliedIndexList.Clear();
            ApplyCount = 0;
            ApplyTotalCount = 0;
            // Classes changed, so the service recomputes the data, class and tag counts from the
            // updated list.
            _dataService.UpdateDataInfo(DataInfo, ImageList);
            _dataService.UpdateClassCount(ImageList, ClassInfo);
            _dataService.UpdateTagCount(ImageList, TagInfo);
        }

        private void OnApply()
        {
            // Apply needs a class row selected in the captured grid; without one a warning is
            // shown and nothing changes.
            if (_classDataGrid == null || _classDataGrid.SelectedItem == null)
            {
                DialogHelper.Instance.ShowWarning(232);
                return;
            }

            var selectedClass = _classDataGrid.SelectedItem as ClassModel;
            ApplyCount = 0;
            ApplyTotalCount = 0;
            ApplyFailCount = 0;

            // A null name becomes empty, and String.Contains with an empty string is true for any
            // file name, so every image that has at least one file gets the class.
            if (string.IsNullOrEmpty(FileName))
            {
                FileName = "";
            }

            foreach (var imageModel in ImageList)
            {
                var isMatch = false;
                // An image matches when any of its files contains the text, compared
                // case-sensitively by ordinal character values.
                foreach (var imagePathModel in imageModel.ImageFiles)
                {
                    if (imagePathModel.FileName.Contains(FileName))
                    {
                        isMatch = true;
                    }
                }
                if (!isMatch)
                {
                    continue;
                }

                // IndexOf gives the first position whose item equals this model; the Contains
                // check keeps an image applied twice from being recorded twice.
                int imgIndex = ImageList.IndexOf(imageModel);
                if (!_appliedIndexList.Contains(imgIndex))
                    _appliedIndexList.Add(imgIndex);
                imageModel.SelectedClass = selectedClass;
                // Counts every match in this run, including images already recorded by an earlier
                // apply.
                ApplyCount++;
            }

            // Revert counters are cleared so the dialog shows only this apply's result.
            RevertCount = 0;
            RevertFailCount = 0;
            RevertTotalCount = 0;
            ApplyTotalCount = ApplyCount;

            _dataService.UpdateDataInfo(DataInfo, ImageList);
            _dataService.UpdateClassCount(ImageList, ClassInfo);
            _dataService.UpdateTagCount(ImageList, TagInfo);
        }

        /// <summary>
        /// Counts how many images Apply would change with the current text, without changing any; a
        /// null or empty text leaves the count at 0 and skips the search.
        /// </summary>
        private void OnEnterKeyCommand()
        {
            MatchImageCount = 0;
            if (string.IsNullOrEmpty(FileName))
                return;
            foreach (var imageModel in ImageList)
            {
                var isMatch = false;
                foreach (var imagePathModel in imageModel.ImageFiles)
                {
                    if (imagePathModel.FileName.Contains(FileName))
                    {
                        isMatch = true;
                    }
                }
                if (!isMatch)
                {
                    continue;
                }

                MatchImageCount++;
            }
        }
    }
}
