/*
 * Lets the user assign every image whose file name contains a search text to the train, validation
 * or test set, and undo those assignments. Init takes a snapshot of each image's current set by
 * position and clears the record of applied positions. OnApply changes the matching images and
 * records their positions, and OnRevert restores the snapshot sets for those positions. After both
 * apply and revert, the DataService recomputes data, class and tag counts from the list.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using PelvoNia.ProjectService;
using DalmeDor.Message;
using System.Linq;
using System.Windows.Controls;
using DalmeDor.Utility;
using System.Windows;
using System;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    /// <summary>
    /// ImageSetByNameDialogViewModel.
    /// </summary>
    public class ImageSetByNameDialogViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// OnApply reads the three set flags in the order IsTrain, IsTest, IsValidation, so the
        /// first true one wins; Init selects Train.
        /// </summary>
        public bool IsTrain
        {
            get => _isTrain;
            set
            {
                _isTrain = value;
                this.RaisePropertyChanged("IsTrain");
            }
        }

        public bool IsValidation
        {
            get => _isValidation;
            set
            {
                _isValidation = value;
                this.RaisePropertyChanged("IsValidation");
            }
        }

        public bool IsTest
        {
            get => _isTest;
            set
            {
                _isTest = value;
                this.RaisePropertyChanged("IsTest");
            }
        }

        /// <summary>
        /// Search text, matched as a case-sensitive substring of each image file name.
        /// </summary>
        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
                this.RaisePropertyChanged();
            }
        }

        public int MatchImageCount
        {
            get => _matchImageCount;
            set
            {
                _matchImageCount = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// ApplyTotalCount equals ApplyCount after an apply, and both go back to zero on revert;
        /// RevertTotalCount equals RevertCount after a revert and goes back to zero on the next
        /// apply.
        /// </summary>
        public int ApplyTotalCount
        {
            get => _applyTotalCount;
            set
            {
                _applyTotalCount = value;
                this.RaisePropertyChanged();
            }
        }

        public int ApplyCount
        {
            get => _applyCount;
            set
            {
                _applyCount = value;
                this.RaisePropertyChanged();
            }
        }

        public int ApplyFailCount
        {
            get => _applyFailCount;
            set
            {
                _applyFailCount = value;
                this.RaisePropertyChanged();
            }
        }

        public int RevertTotalCount
        {
            get => _revertTotalCount;
            set
            {
                _revertTotalCount = value;
                this.RaisePropertyChanged();
            }
        }

        public int RevertCount
        {
            get => _revertCount;
            set
            {
                _revertCount = value;
                this.RaisePropertyChanged();
            }
        }

        public int RevertFailCount
        {
            get => _revertFailCount;
            set
            {
                _revertFailCount = value;
                this.RaisePropertyChanged();
            }
        }

        public List<ImageModel> ImageList { get; set; }

        public DataInfoModel DataInfo { get; set; }

        public TagInfoModel TagInfo { get; set; }

        public ClassInfoModel ClassInfo { get; set; }

        #endregion

        #region Command
        public ICommand EnterKeyCommand { get; set; }

        public ICommand ApplyCommand { get; set; }

        public ICommand RevertCommand { get; set; }
        
        public ICommand CloseCommand { get; set; }
        #endregion

        private bool _isTrain;
        private bool _isValidation;
        private bool _isTest;
        private string _fileName;

        private int _matchImageCount;
        private int _applyTotalCount;
        private int _applyCount;
        private int _applyFailCount;
        private int _revertTotalCount;
        private int _revertCount;
        private int _revertFailCount;

        /// <summary>
        /// Each image's set as captured in Init, indexed by position in ImageList, so the list must
        /// keep the same order until a revert.
        /// </summary>
        private List<ImageSet> _backupSetList;
        /// <summary>
        /// Positions changed by any apply since Init or the last revert; a position is added only
        /// once.
        /// </summary>
        private List<int> _appliedIndexList;
        private DataService _dataService;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ImageSetByNameDialogViewModel()
        {
            InitData();
            InitCommand();
        }

        /// <summary>
        /// Initialize data.
        /// </summary>
        private void InitData()
        {
            this._backupSetList = new List<ImageSet>();
            this._appliedIndexList = new List<int>();
        }
        /// <summary>
        /// Initialize command.
        /// </summary>
        private void InitCommand()
        {
            EnterKeyCommand = new RelayCommand(OnFileNameEnterCommand);

            ApplyCommand = new RelayCommand(OnApply);

            RevertCommand = new RelayCommand(OnRevert);

            CloseCommand = new RelayCommand(OnClose);
        }

        /// <summary>
        /// Must be called after ImageList is assigned and before apply or revert, since it reads
        /// ImageList and stores the service that refreshes the counts.
        /// </summary>
        public void Init(DataService service)
        {
            if (_backupSetList != null && _backupSetList.Count > 0)
            {
                this._backupSetList.Clear();
            }

            // Replaces the snapshot with a fresh one, so a later revert returns images to the sets
            // they had at the most recent Init.
            this._backupSetList = ImageList
                                    .Select(i => i.Set)
                                    .ToList();
            this._appliedIndexList.Clear();
            this._dataService = service;

            IsTrain = true;
            IsValidation = false;
            IsTest = false;
        }

        /// <summary>
        /// Image search command.
        /// </summary>
        private void OnFileNameEnterCommand()
        {
            // Counts images that have at least one file whose name contains FileName; an empty
            // search leaves the count at zero.
            this.MatchImageCount = 0;
            if (string.IsNullOrEmpty(FileName)) return;

            foreach (var image in ImageList)
            {
                bool flag = false;
                foreach (var filePath in image.ImageFiles)
                {
                    if (filePath.FileName.Contains(FileName))
                    {
                        flag = true;
                    }
                }
                if (!flag) continue;

                this.MatchImageCount++;
            }
        }

        private void OnApply()
        {
            // Empty search text does nothing and leaves the previous counters as they were.
            if (string.IsNullOrEmpty(FileName)) return;

            this.ApplyCount = 0;
            this.ApplyTotalCount = 0;
            this.ApplyFailCount = 0;

            foreach (var image in ImageList)
            {
                bool flag = false;
                foreach (var filePath in image.ImageFiles)
                {
                    if (filePath.FileName.Contains(FileName))
                    {
                        flag = true;
                    }
                }
                if (!flag) continue;

                // Positions accumulate across repeated applies, so one revert undoes all of them
                // back to the Init snapshot, not only the last apply.
                int imgIndex = ImageList.IndexOf(image);
                if (!_appliedIndexList.Contains(imgIndex))
                    _appliedIndexList.Add(imgIndex);

                // If no flag is true, the image's set is unchanged, but it is still recorded and
                // counted.
                if (IsTrain) image.Set = ImageSet.Train;
                else if (IsTest) image.Set = ImageSet.Test;
                else if (IsValidation) image.Set = ImageSet.Validation;

                this.ApplyCount ++;
            }

            this.RevertCount = 0;
            this.RevertFailCount = 0;
            this.RevertTotalCount = 0;
            this.ApplyTotalCount = this.ApplyCount;

            // Counts are recomputed after every apply, even when nothing matched.
            _dataService.UpdateDataInfo(this.DataInfo, this.ImageList, null);
            _dataService.UpdateClassCount(this.ImageList, this.ClassInfo);
            _dataService.UpdateTagCount(this.ImageList, this.TagInfo);
        }

        private void OnRevert()
        {
            this.RevertCount = 0;

            // Each recorded position gets its snapshot set back; for example, an image that was
            // Test and was applied to Train twice returns to Test.
            foreach(int index in this._appliedIndexList)
            {
                var targetImage = ImageList[index];
                targetImage.Set = this._backupSetList[index];
                this.RevertCount ++;
            }

            this.RevertTotalCount = this.RevertCount;
            // Clearing the positions means a second revert without a new apply restores nothing
            // and reports zero.
            this._appliedIndexList.Clear();
            this.ApplyCount = 0;
            this.ApplyTotalCount = 0;

            _dataService.UpdateDataInfo(this.DataInfo, this.ImageList, null);
            _dataService.UpdateClassCount(this.ImageList, this.ClassInfo);
            _dataService.UpdateTagCount(this.ImageList, this.TagInfo);
        }
        /// <summary>
        /// Close command execution method.
        /// </summary>
        private void OnClose()
        {
            // Always sends Flag true with ParamsCompulsion, whether or not anything was applied.
            Messenger.Default.Send(new ProjectMessage { Flag = true, Order = Order.ParamsCompulsion });
        }
    }
}
