/*
 * Lets the user pick a class row in a grid, type a file-name fragment, and give that class to
 * every image that has a file whose name contains the fragment, with a way to undo those changes.
 * Init must run after ImageList is set: it snapshots each image's class by position, and Reset
 * later restores only the positions that Apply recorded. The grid reference arrives through the
 * loaded command, and Apply depends on it. After Apply or Reset, the data service recounts data,
 * class and tag information. The Enter key only counts matching images and changes nothing.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CyteVel.ViewModels.Base;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using PelvoNia.ProjectService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    /// <summary>
    ///  [MainMenu] More - 파일명기준일괄분류
    /// </summary>
    public class LabelingByFileNameDialogViewModel : BaseViewModel
    {
        #region << Field >>
        private ClassInfoModel _classInfo;
        private string _fileName;
        private int _matchImageCount;
        private int _applyTotalCount;
        private int _applyCount;
        private int _applyFailCount;
        private DataGrid _classDataGrid;
        /// <summary>
        /// Class of each image at the moment Init ran, in ImageList order, so entry i belongs to
        /// ImageList[i].
        /// </summary>
        private List<ClassModel> _backupClassList;
        /// <summary>
        /// ImageList positions that Apply has changed since the last Init or Reset; the Contains
        /// check keeps each position only once.
        /// </summary>
        private List<int> _appliedIndexList;
        private DataService _dataService;
        #endregion

        #region << Property >>
        public ClassInfoModel ClassInfo
        {
            get { return _classInfo; }
            set { _classInfo = value; RaisePropertyChanged(nameof(ClassInfo)); }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; RaisePropertyChanged(nameof(FileName)); }
        }

        public int MatchImageCount
        {
            get { return _matchImageCount; }
            set { _matchImageCount = value; RaisePropertyChanged(nameof(MatchImageCount)); }
        }

        public int ApplyTotalCount
        {
            get { return _applyTotalCount; }
            set { _applyTotalCount = value; RaisePropertyChanged(nameof(ApplyTotalCount)); }
        }

        public int ApplyCount
        {
            get { return _applyCount; }
            set { _applyCount = value; RaisePropertyChanged(nameof(ApplyCount)); }
        }

        public int ApplyFailCount
        {
            get { return _applyFailCount; }
            set { _applyFailCount = value; RaisePropertyChanged(nameof(ApplyFailCount)); }
        }

        public List<ImageModel> ImageList { get; set; }
        public DataInfoModel DataInfo { get; set; }
        public TagInfoModel TagInfo { get; set; }


        #endregion

        #region << Command >>
        public ICommand ClassDataGridLoadedCommand { get; set; }
        public ICommand EnterKeyCommand { get; set; }
        public ICommand ApplyCommand { get; set; }
        public ICommand ResetCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        #endregion

        #region << Constructor >>
        public LabelingByFileNameDialogViewModel()
        {
            InitData();
            InitCommand();
        }

        private void InitData()
        {
            _backupClassList = new List<ClassModel>();
            _appliedIndexList = new List<int>();
        }

        private void InitCommand()
        {
            this.ClassDataGridLoadedCommand = new RelayCommand<object>(OnClassDataGridLoadedCommand);
            this.EnterKeyCommand            = new RelayCommand(OnEnterKeyCommand);
            this.ApplyCommand               = new RelayCommand(OnApply);
            this.ResetCommand               = new RelayCommand(OnReset);
            this.CloseCommand               = new RelayCommand(OnClose);
        }

        /// <summary>
        /// ImageList must be non-null here, or the Select call throws. The snapshot is taken only
        /// here, so Reset returns images to their state at Init, not to their state before the
        /// latest Apply.
        /// </summary>
        public void Init(DataService service)
        {
            _dataService = service;

            // 백업용
            if (_backupClassList != null && _backupClassList.Count > 0)
            {
                _backupClassList.Clear();
            }
            _backupClassList = ImageList.Select(img => img.SelectedClass).ToList();

            // Emptied so that a Reset after a new Init cannot restore images changed in an earlier
            // session.
            if (_appliedIndexList != null && _appliedIndexList.Count > 0)
            {
                _appliedIndexList.Clear();
            }
        }
        #endregion

        #region << Command Method >>
        private void OnClassDataGridLoadedCommand(object obj)
        {
            // Keeps only the first grid it receives; later calls, null and any type other than
            // exactly DataGrid are ignored.
            if( _classDataGrid != null || obj == null || obj.GetType() != typeof(DataGrid)) { }
            else
                _classDataGrid = obj as DataGrid;
        }

        private void OnClose()
        {
            // Closing is only requested by broadcasting this message on the default messenger;
            // nothing here closes the dialog directly.
            Messenger.Default.Send(new ProjectMessage() { Flag = true, Order = Order.ParamsCompulsion });
        }

        private void OnReset()
        {
            // 적용된 이미지를 원상복구한다.
            for (int i = 0; i < _appliedIndexList.Count; i++)
            {
                int index       = _appliedIndexList[i];
                ImageModel img  = ImageList[index];
                // Restores by the same position, which relies on ImageList keeping its order and
                // length since Init.
                img.SelectedClass = _backupClassList[index];
            }
            _appliedIndexList.Clear();

            ApplyCount      = 0;
            ApplyTotalCount = 0;

            // Recounts after the restore so the totals match the reverted classes.
            _dataService.UpdateDataInfo (DataInfo,ImageList);
            _dataService.UpdateClassCount(ImageList, ClassInfo);
            _dataService.UpdateTagCount(ImageList,TagInfo);
        }

        private void OnApply()
        {
            // Each guard shows a warning by numeric id and leaves every image unchanged.
            if (_classDataGrid == null || _classDataGrid.SelectedItem == null)
                DialogHelper.Instance.ShowWarning(232);
            else if (string.IsNullOrEmpty(FileName))
                DialogHelper.Instance.ShowWarning(804);
            else
            {
                ClassModel clsModel = _classDataGrid.SelectedItem as ClassModel;
                ApplyCount          = 0;
                ApplyTotalCount     = 0;
                ApplyFailCount      = 0;

                foreach( ImageModel img in ImageList )
                {
                    bool flag = false;
                    foreach( ImagePathModel path in img.ImageFiles )
                    {
                        // Ordinal, case-sensitive substring test: the fragment "cat" matches
                        // "bobcat_01.png" but not "Cat_01.png". One matching file is enough to
                        // select the image.
                        if (path.FileName.Contains(FileName))
                        {
                            flag = true;
                        }
                    }

                    if ( !flag ){ continue; }

                    // The position found here is the key used to look up the snapshot, so Reset
                    // can find the right saved class.
                    int imgIndex = ImageList.IndexOf(img);
                    if (!_appliedIndexList.Contains(imgIndex))
                        _appliedIndexList.Add(imgIndex);
                    img.SelectedClass = clsModel;
                    // Counts every image matched in this call, including images already changed by
                    // an earlier Apply.
                    ApplyCount++;
                }

                // With no matches, both counts stay 0 and no recount is done.
                if( ApplyCount == 0 )
                    DialogHelper.Instance.ShowWarning(810);
                else
                {
                    ApplyTotalCount = ApplyCount;
                    _dataService.UpdateDataInfo(DataInfo, ImageList);
                    _dataService.UpdateClassCount(ImageList, ClassInfo);
                    _dataService.UpdateTagCount(ImageList, TagInfo);
                }
            }
        }

        private void OnEnterKeyCommand()
        {
            // Reset first, so an empty fragment leaves the count at 0. The matching rule below is
            // the same as in OnApply.
            MatchImageCount = 0;
            if (string.IsNullOrEmpty(FileName)) return;

            foreach (ImageModel img in ImageList)
            {
                bool flag = false;
                foreach (ImagePathModel path in img.ImageFiles)
                {
                    if (path.FileName.Contains(FileName))
                    {
                        flag = true;
                    }
                }

                if (!flag) { continue; }
                MatchImageCount++;
            }
        }
        #endregion
    }
}
