/*
 * Lets the user redistribute images among the Train, Validation and Test sets, grouped either by
 * class or by image tag. The constructor counts the given images per class and per tag into two
 * row lists. Each list starts with an "All" row and ends with an unlabeled or untagged row, and
 * each is wrapped in its own InnerViewModel; SelectedAssignBy picks which one is shown. Inside
 * InnerViewModel a before list keeps the original counts, while a cloned after list takes ratio
 * edits, fix toggles and recomputed counts, with row 0 kept as the total of the other rows. OK and
 * Cancel only broadcast a ProjectMessage; images change only when RunAutoSet is called, which
 * shuffles each non-fixed row's images and assigns sets by the after-list counts.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using DalmeDor.Utility;
using CyteVel.ViewModels.Base;
using CyteVel.Dialogs.Views.MoreMenu;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    /// <summary>
    /// Holds two prebuilt InnerViewModel instances and exposes one of them through InnerVM, so
    /// edits made in one grouping survive switching to the other and back.
    /// </summary>
    public class ImageAutoSetDialogViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// These strings are compared with == in SelectedAssignBy, InnerViewModel.AssignBy and
        /// InnerViewModel.RunAutoSet, so any value bound to those properties must match them
        /// exactly.
        /// </summary>
        public static string AssignByClass { get; } = "Class";
        public static string AssignByImageTag { get; } = "Image Tag";
        private List<ImageModel> _imageList = null;
        private ClassInfoModel _classInfo = null;
        private TagInfoModel _tagInfo = null;
        /// <summary>
        /// Replaced in the constructor; RunAutoSet reads it to decide whether the OneClassLearning
        /// relabeling step runs.
        /// </summary>
        private ProjectType _projectType = ProjectType.Classification;
        private InnerViewModel _innerViewModel = null;
        /// <summary>
        /// Only ever set to _byClassInnerVM or _byTagInnerVM by SelectedAssignBy; OK, Reset and
        /// RunAutoSet all act on whichever instance it holds at that moment.
        /// </summary>
        public InnerViewModel InnerVM
        {
            get => _innerViewModel;
            set
            {
                _innerViewModel = value;
                RaisePropertyChanged(nameof(InnerVM));
            }
        }

        private string _selectedAssignBy;
        /// <summary>
        /// An unrecognised value is still stored and announced, but InnerVM keeps its previous
        /// instance and only a warning is logged.
        /// </summary>
        public string SelectedAssignBy
        {
            get => _selectedAssignBy;
            set
            {
                _selectedAssignBy = value;

                if (AssignByClass == _selectedAssignBy)
                {
                    InnerVM = _byClassInnerVM;
                }
                else if (AssignByImageTag == _selectedAssignBy)
                {
                    InnerVM = _byTagInnerVM;
                }
                else
                {
                    Logger.Warn($"AutoSet: Unknown Assign by value ({_selectedAssignBy})");
                }

                RaisePropertyChanged(nameof(SelectedAssignBy));
            }
        }
        /// <summary>
        /// Assigned once in the constructor with no change notification, so the view sees only that
        /// initial value.
        /// </summary>
        public Visibility VisibilityAssignByClass { get; private set; }
        #endregion

        #region Members
        /// <summary>
        /// Both are built by InitInnerViewModels; if SelectedAssignBy were set before that, InnerVM
        /// would receive null.
        /// </summary>
        private InnerViewModel _byClassInnerVM = null;
        private InnerViewModel _byTagInnerVM = null;
        #endregion


        #region Constructors
        public ImageAutoSetDialogViewModel(ProjectType projectType, List<ImageModel> imageList, ClassInfoModel classInfo, TagInfoModel tagInfo)
        {
            _imageList = imageList;
            _classInfo = classInfo;
            _tagInfo = tagInfo;
            _projectType = projectType;

            ResetCommand = new RelayCommand(OnReset);
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);

            // Must run before SelectedAssignBy is assigned below, because that setter copies
            // _byClassInnerVM or _byTagInnerVM into InnerVM.
            InitInnerViewModels();

            // Only Classification projects get the class grouping and start with it; every other
            // project type hides it and starts on image tags.
            if (projectType == ProjectType.Classification)
            {
                VisibilityAssignByClass = Visibility.Visible;
                SelectedAssignBy = AssignByClass;
            }
            else
            {
                VisibilityAssignByClass = Visibility.Collapsed;
                SelectedAssignBy = AssignByImageTag;
            }
        }
        #endregion

        #region ICommand
        public ICommand CancelCommand { get; set; }
        public ICommand OkCommand { get; set; }
        public ICommand ResetCommand { get; set; }

        /// <summary>
        /// 취소 버튼 동작 이벤트.
        /// </summary>
        private void OnCancel()
        {
            // Flag false tells the AutoSet listener to take the cancel path; nothing in this class
            // changes images here.
            Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
            {
                Order = Order.AutoSet,
                Flag = false
            });
        }

        /// <summary>
        /// 확인 버튼 동작 이벤트.
        /// </summary>
        private void OnOk()
        {
            // OK is refused while the editable ratios do not total 100; warning 600 is shown and
            // no message is sent, so the dialog stays open.
            if (!InnerVM.IsNonFixRowSumOfRatio100)
            {
                DialogHelper.Instance.ShowWarning(600);
                return;
            }

            Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
            {
                Order = Order.AutoSet,
                Flag = true
            });
        }

        /// <summary>
        /// 초기화 버튼 동작 이벤트.
        /// </summary>
        private void OnReset()
        {
            // Only the instance currently shown is reset; the other grouping keeps its edits.
            InnerVM.Reset();
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Called with the image list before the dialog is used; it rejects only an empty list,
        /// showing warning 2114 and returning false, and otherwise returns true.
        /// </summary>
        public static bool CheckException(List<ImageModel> imageList, ClassInfoModel classInfo, TagInfoModel tagInfo)
        {
            // Image 0장
            if (imageList.Count == 0)
            {
                DialogHelper.Instance.ShowWarning(2114, "");
                return false;
            }

            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds both row lists from _imageList, _classInfo and _tagInfo. Every row gets its
        /// counts here, before cloning, so the InnerViewModel before lists hold the original
        /// distribution.
        /// </summary>
        private void InitInnerViewModels()
        {
            // A single map holds both class and tag keys; Dictionary.Add throws ArgumentException
            // if any key repeats across the two lists.
            Dictionary<Guid, AutoSetModel> autoSetMap = new Dictionary<Guid, AutoSetModel>();

            var classAutoSetList = new List<AutoSetModel>();
            // Row 0 is the All row (InnerViewModel.IndexForAll); its fix button is hidden because
            // IsBulkChange drives its IsFix flag instead.
            classAutoSetList.Add(new AutoSetModel(true)
            {
                No   = AutoSetModel.No4All,
                Name = AutoSetModel.Name4All,
                VisibilityFixButton = Visibility.Hidden
            });
            for (int i = 0; i < _classInfo.ClassList.Count; ++i)
            {
                var item = _classInfo.ClassList[i];
                var autoset = new AutoSetModel(false)
                {
                    Key  = item.PrimaryKey,
                    No   = (i + 1).ToString(),
                    Name = item.Name
                };
                classAutoSetList.Add(autoset);
                autoSetMap.Add(item.PrimaryKey, autoset);
            }
            // No is the count before adding, so with 3 classes the list holds All plus 3 rows, No
            // becomes "4" and the row lands at index 4. Its Key is left unset, and RunAutoSet
            // finds it as the last row of the list.
            var unlabled = new AutoSetModel(false)
            {
                No   = classAutoSetList.Count.ToString(),
                Name = AutoSetModel.Name4Unlabeled
            };
            classAutoSetList.Add(unlabled);

            var tagAutoSetList = new List<AutoSetModel>();
            tagAutoSetList.Add(new AutoSetModel(true)
            {
                No = AutoSetModel.No4All,
                Name = AutoSetModel.Name4All,
                VisibilityFixButton = Visibility.Hidden
            });
            for (int i = 0; i < _tagInfo.TagList.Count; ++i)
            {
                var item = _tagInfo.TagList[i];
                var autoset = new AutoSetModel(false)
                {
                    Key  = item.PrimaryKey,
                    No   = (i + 1).ToString(),
                    Name = item.Name,
                };
                tagAutoSetList.Add(autoset);
                autoSetMap.Add(item.PrimaryKey, autoset);
            }
            var untagged = new AutoSetModel(false)
            {
                No   = tagAutoSetList.Count.ToString(),
                Name = AutoSetModel.Name4Untagged
            };
            tagAutoSetList.Add(untagged);

            // Increments the counter for the image's current set plus CountTotal; a null row is
            // ignored, and a set outside the four cases raises only CountTotal.
            Action<AutoSetModel, ImageSet> UpdateAutoSetItemCount = (AutoSetModel autoSetItem, ImageSet set) =>
            {
                if (null == autoSetItem)
                    return;

                switch (set)
                {
                    case ImageSet.None:
                        autoSetItem.CountNC++;
                        break;
                    case ImageSet.Train:
                        autoSetItem.CountTrain++;
                        break;
                    case ImageSet.Validation:
                        autoSetItem.CountValidation++;
                        break;
                    case ImageSet.Test:
                        autoSetItem.CountTest++;
                        break;
                }

                autoSetItem.CountTotal++;
            };

            // Each image is counted four times: once in its class row or Unlabeled, once in the
            // class All row, and the same pair again in the tag list. An image whose class or tag
            // key is not in the map is counted as Unlabeled or Untagged.
            foreach (ImageModel image in _imageList)
            {
                AutoSetModel autoSetItem = null;
                if (null != image.SelectedClass && autoSetMap.TryGetValue(image.SelectedClass.PrimaryKey, out autoSetItem))
                    UpdateAutoSetItemCount(autoSetItem, image.Set);
                else
                    UpdateAutoSetItemCount(unlabled, image.Set);
                
                UpdateAutoSetItemCount(classAutoSetList[0], image.Set); // All

                autoSetItem = null;
                if (null != image.Tag && autoSetMap.TryGetValue(image.Tag.PrimaryKey, out autoSetItem))
                    UpdateAutoSetItemCount(autoSetItem, image.Set);
                else
                    UpdateAutoSetItemCount(untagged, image.Set);
                
                UpdateAutoSetItemCount(tagAutoSetList[0], image.Set); // All
            }

            // Derives each row's starting ratios from the counts just gathered, with no set column
            // fixed.
            foreach (AutoSetModel i in classAutoSetList)
                i.UpdateRatio(ImageSet.None);

            foreach (AutoSetModel i in tagAutoSetList)
                i.UpdateRatio(ImageSet.None);

            // Each list becomes the before list of its InnerViewModel, which clones it to make the
            // editable after list.
            _byClassInnerVM = new InnerViewModel(AssignByClass, classAutoSetList);
            _byTagInnerVM   = new InnerViewModel(AssignByImageTag, tagAutoSetList);
        }

        /// <summary>
        /// Writes the current grouping's counts back onto the images' Set values, then, for
        /// OneClassLearning projects, relabels the images by their new set.
        /// </summary>
        public void RunAutoSet()
        {
            InnerVM.RunAutoSet(_imageList);

            // OneClassLearning needs exactly two classes. The set assignment above has already
            // been applied when the class check fails; only the relabeling is skipped, and an
            // error is logged.
            if (_projectType == ProjectType.OneClassLearning)
            {
                if (_classInfo == null || _classInfo.ClassList == null || _classInfo.ClassList.Count != 2)
                {
                    Logger.Error("RunAutoSet OneClassLearning 클래스 정보가 없습니다.");
                    return;
                }
                foreach (var item in _imageList)
                {
                    // Train and Validation images get the first class, Test images the second, and
                    // images left in no set lose their class.
                    if (item.Set == ImageSet.Train || item.Set == ImageSet.Validation)
                    {
                        item.SelectedClass = _classInfo.ClassList[0];
                    }
                    else if (item.Set == ImageSet.Test)
                    {
                        item.SelectedClass = _classInfo.ClassList[1];
                    }
                    else
                    {
                        item.SelectedClass = null;
                    }
                }
            }
        }
        #endregion

        #region InnerViewModel
        /// <summary>
        /// Dialog Box 전용 Sub View Model
        /// </summary>
        public class InnerViewModel : BaseViewModel
        {
            /// <summary>
            /// Index of the All row in both lists; loops over class or tag rows therefore start at
            /// 1.
            /// </summary>
            public const int IndexForAll = 0;
            private const float HundredPercent = 100;
            /// <summary>
            /// Number of assignable sets (Train, Validation, Test); sizes the array in
            /// DistributeCountByRatio.
            /// </summary>
            private const int SetCount = 3;


            private string _assingBy;
            /// <summary>
            /// Set only by the constructor. The setter raises no notification for AssignBy itself;
            /// it only switches which bulk-change label is visible.
            /// </summary>
            public string AssignBy
            {
                get => _assingBy;
                private set
                {
                    _assingBy = value;
                    VisibilityClassBulkChangeLabel = ImageAutoSetDialogViewModel.AssignByClass == _assingBy ? Visibility.Visible : Visibility.Collapsed;
                    VisibilityImageTagBulkChangeLabel = ImageAutoSetDialogViewModel.AssignByImageTag == _assingBy ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            private Visibility _visibilityClassBulkChangeLabel;
            public Visibility VisibilityClassBulkChangeLabel
            {
                get => _visibilityClassBulkChangeLabel;
                set
                {
                    _visibilityClassBulkChangeLabel = value;
                    RaisePropertyChanged("VisibilityClassBulkChangeLabel");
                }
            }

            private Visibility _visibilityImageTagBulkChangeLabel;
            public Visibility VisibilityImageTagBulkChangeLabel
            {
                get => _visibilityImageTagBulkChangeLabel;
                set
                {
                    _visibilityImageTagBulkChangeLabel = value;
                    RaisePropertyChanged("VisibilityImageTagBulkChangeLabel");
                }
            }

            /// <summary>
            /// _beforeSetList is the untouched snapshot used to restore counts on reset or unfix;
            /// _afterSetList is its clone, holding the user's edits, and feeds AfterSetListSource.
            /// </summary>
            private IList<AutoSetModel> _beforeSetList;
            private IList<AutoSetModel> _afterSetList;

            public CollectionViewSource BeforeSetListSource
            {
                get => _beforeSetListSource;
                set
                {
                    _beforeSetListSource = value;
                    RaisePropertyChanged(nameof(BeforeSetListSource));
                }
            }

            public CollectionViewSource AfterSetListSource
            {
                get => _afterSetListSource;
                set
                {
                    _afterSetListSource = value;
                    RaisePropertyChanged(nameof(AfterSetListSource));
                }
            }

            /// <summary>
            /// OnChangeRatio returns early while this is false. BulkChangeRatio, ResetAutoSetList,
            /// UpdateRatio4All and OnClickFixRow clear it around their own ratio and count writes,
            /// so those writes are not treated as user edits.
            /// </summary>
            private bool IsEnabledChangeRatioCommand { get; set; } = true;

            /// <summary>
            /// Returns the first checked fix option in the order Train, Validation, Test, or None
            /// when none is checked.
            /// </summary>
            private ImageSet FixSet
            {
                get
                {
                    ImageSet fixSet = ImageSet.None;
                    if      (IsCheckedFixTrain)      fixSet = ImageSet.Train;
                    else if (IsCheckedFixValidation) fixSet = ImageSet.Validation;
                    else if (IsCheckedFixTest)       fixSet = ImageSet.Test;
                    return fixSet;
                }
            }


            private CollectionViewSource _beforeSetListSource = new CollectionViewSource();
            private CollectionViewSource _afterSetListSource  = new CollectionViewSource();

            /// <summary>
            /// _afterSetList must be assigned before IsBulkChange, because that property reads and
            /// writes _afterSetList[0].
            /// </summary>
            public InnerViewModel(string assignBy, IList<AutoSetModel> beforeSetList)
            {
                AssignBy        = assignBy;
                BeforeSetListSource.Source = _beforeSetList = beforeSetList;
                AfterSetListSource.Source  = _afterSetList  = CloneAutoSetModelList(_beforeSetList);

                ChangeRatioCommand   = new RelayCommand<object>(OnChangeRatio);
                ClickFixRowCommand   = new RelayCommand<object>(OnClickFixRow);

                // Starting in bulk mode marks every class or tag row as fixed and makes only the
                // All row editable.
                IsBulkChange = true;
            }

            private void OnChangeRatio(object param)
            {
                if (false == IsEnabledChangeRatioCommand)
                    return;

                if (IsBulkChange)
                {
                    // 전체 행의 [Train], [Validation], [Test] 비율을 동일하게 변경하고
                    // [All] 행 이외 각 행의 이미지 Set들의 분포를 다시 계산한다
                    BulkChangeRatio();
                }
                else
                {
                    // 한 행의 [Train], [Validation], [Test] 비율을 변경하고
                    // 해당 행 이외 각 행의 이미지 Set들의 분포를 다시 계산한다
                    IndividualChangeRatio(param as AutoSetModel);
                }
            }

            private bool _isCheckedFixOff = true;
            private bool _isCheckedFixTrain = false;
            private bool _isCheckedFixValidation = false;
            private bool _isCheckedFixTest = false;

            /// <summary>
            /// The code treats item.IsFix as already holding the toggled state when this runs, and
            /// updates the row's editability, its brushes and the All row's counts to match.
            /// </summary>
            private void OnClickFixRow(object param)
            {
                AutoSetModel item = param as AutoSetModel;
                if (null == item)
                    return;

                // 고정할 수 있는 행의 갯수가 너무 적음
                if (NumberOfNonFixRows == 0)
                {
                    // Fixing this row would leave no editable row, so the toggle is undone;
                    // warning 755 is shown in class mode and 756 in tag mode.
                    item.IsFix = false;
                    DialogHelper.Instance.ShowWarning(
                        AssignByClass == AssignBy ? 755 : 756);
                    return;
                }
                // A ratio cell stays editable only if neither its row nor its whole set column is
                // fixed.
                item.IsEditableRatioTrain      = !item.IsFix && !IsCheckedFixTrain;
                item.IsEditableRatioValidation = !item.IsFix && !IsCheckedFixValidation;
                item.IsEditableRatioTest       = !item.IsFix && !IsCheckedFixTest;
                item.UpdateFontBrushes(IsBulkChange, FixSet);
                

                int index;
                // No holds the row's list index; if TryParse fails, index is 0.
                int.TryParse(item.No, out index);
                if (index < 0 || _beforeSetList.Count <= index)
                {
                    Logger.Error("[AutoSet] failed to parse row's No=" + item.No);
                    return;
                }
                
                // [All]행의 조작은 [Class]행이나 [Tag]행의 [고정] 버튼을 누른 것과 동일하게 처리
                IsEnabledChangeRatioCommand = false;
                // Fixing zeroes the row's ratios and removes its counts from All; unfixing
                // restores its original counts from the before list and adds them back. Columns
                // fixed for all rows are skipped. For example, with All Train 100 and the row's
                // Train 30, fixing leaves All Train at 70.
                if (item.IsFix)
                {
                    item.UpdateRatioToZero();
                    _afterSetList[0].CountNC    -= item.CountNC;

                    if (IsCheckedFixTrain      == false) _afterSetList[0].CountTrain      -= item.CountTrain;
                    if (IsCheckedFixValidation == false) _afterSetList[0].CountValidation -= item.CountValidation;
                    if (IsCheckedFixTest       == false) _afterSetList[0].CountTest       -= item.CountTest;
                }
                else
                {
                    item.SetCountUpdateRatio(_beforeSetList[index], FixSet);
                    item.UpdateFontBrushes(IsBulkChange, FixSet);

                    _afterSetList[0].CountNC    += item.CountNC;

                    if (IsCheckedFixTrain      == false) _afterSetList[0].CountTrain      += item.CountTrain;
                    if (IsCheckedFixValidation == false) _afterSetList[0].CountValidation += item.CountValidation;
                    if (IsCheckedFixTest       == false) _afterSetList[0].CountTest       += item.CountTest;
                }
                // After the All counts change, its total, ratios and brushes are recomputed so its
                // ratios match the new counts.
                _afterSetList[0].UpdateCountTotal(FixSet);
                _afterSetList[0].UpdateRatio(FixSet);
                _afterSetList[0].UpdateFontBrushes(IsBulkChange, FixSet);
                IsEnabledChangeRatioCommand = true;
            }

            /// <summary>
            /// Turning this on restores every row to the original counts with no column fixed;
            /// turning it off only refreshes brushes.
            /// </summary>
            public bool IsCheckedFixOff
            {
                get => _isCheckedFixOff;
                set
                {
                    _isCheckedFixOff = value;

                    if(_isCheckedFixOff)
                        ResetAutoSetList(ImageSet.None);
                    else
                        UpdateAfterListFontBrush();

                    RaisePropertyChanged(nameof(IsCheckedFixOff));
                }
            }

            /// <summary>
            /// Turning this on restores original counts while holding the Train column, and on
            /// every row, All included, the Train ratio becomes read-only. Turning it off
            /// re-enables the ratio on non-fixed rows.
            /// </summary>
            public bool IsCheckedFixTrain
            {
                get => _isCheckedFixTrain;
                set
                {
                    _isCheckedFixTrain = value;

                    if (_isCheckedFixTrain)
                        ResetAutoSetList(ImageSet.Train);
                    else
                        UpdateAfterListFontBrush();

                    foreach (var item in _afterSetList)
                    {
                        item.IsEditableRatioTrain = !item.IsFix && !_isCheckedFixTrain;
                    }

                    RaisePropertyChanged(nameof(IsCheckedFixTrain));
                }
            }

            public bool IsCheckedFixValidation
            {
                get => _isCheckedFixValidation;
                set
                {
                    _isCheckedFixValidation = value;

                    if (_isCheckedFixValidation)
                        ResetAutoSetList(ImageSet.Validation);
                    else
                        UpdateAfterListFontBrush();

                    foreach (var item in _afterSetList)
                    {
                        item.IsEditableRatioValidation = !item.IsFix && !_isCheckedFixValidation;
                    }
                    RaisePropertyChanged(nameof(IsCheckedFixValidation));
                }
            }

            public bool IsCheckedFixTest
            {
                get => _isCheckedFixTest;
                set
                {
                    _isCheckedFixTest = value;

                    if (_isCheckedFixTest)
                        ResetAutoSetList(ImageSet.Test);
                    else
                        UpdateAfterListFontBrush();

                    foreach (var item in _afterSetList)
                    {
                        item.IsEditableRatioTest = !item.IsFix && !_isCheckedFixTest;
                    }
                    RaisePropertyChanged(nameof(IsCheckedFixTest));
                }
            }

            /// <summary>
            /// Has no field of its own: bulk mode is stored as the All row being not fixed, so the
            /// getter and setter need _afterSetList to exist.
            /// </summary>
            public bool IsBulkChange
            {
                get => !_afterSetList[IndexForAll].IsFix;
                set
                {
                    _afterSetList[IndexForAll].IsFix = !value;
                    if (value)
                    {
                        // 전체변경
                        _afterSetList[IndexForAll].IsEditableRatioTrain = !IsCheckedFixTrain;
                        _afterSetList[IndexForAll].IsEditableRatioValidation = !IsCheckedFixValidation;
                        _afterSetList[IndexForAll].IsEditableRatioTest = !IsCheckedFixTest;

                        // Runs before the row flags below change, and passes true so rows already
                        // fixed still count toward All.
                        UpdateCount4All(true);
                        
                        int numOfSets = _afterSetList.Count;
                        // In bulk mode every class or tag row is locked, and its ratios follow the
                        // All row through BulkChangeRatio.
                        for (int i = 1; i < numOfSets; ++i)
                        {
                            _afterSetList[i].IsFix = true;
                            _afterSetList[i].IsEnabledFixButton = false;
                            _afterSetList[i].IsEditableRatioTrain = false;
                            _afterSetList[i].IsEditableRatioValidation = false;
                            _afterSetList[i].IsEditableRatioTest = false;
                        }
                    }
                    else
                    {
                        // 개별변경
                        _afterSetList[IndexForAll].IsEditableRatioTrain = false;
                        _afterSetList[IndexForAll].IsEditableRatioValidation = false;
                        _afterSetList[IndexForAll].IsEditableRatioTest = false;

                        int numOfSets = _afterSetList.Count;
                        // In individual mode the All row becomes read-only, and each row can be
                        // fixed on its own and edited in every column that is not fixed globally.
                        for (int i = 1; i < numOfSets; ++i)
                        {
                            _afterSetList[i].IsFix = false;
                            _afterSetList[i].IsEnabledFixButton = true;
                            _afterSetList[i].IsEditableRatioTrain = !IsCheckedFixTrain;
                            _afterSetList[i].IsEditableRatioValidation = !IsCheckedFixValidation;
                            _afterSetList[i].IsEditableRatioTest = !IsCheckedFixTest;
                        }
                    }

                    UpdateAfterListFontBrush();
                    RaisePropertyChanged(nameof(IsBulkChange));
                }
            }

            public ICommand ChangeRatioCommand { get; private set; }
            public ICommand ClickFixRowCommand { get; private set; }


            

            /// <summary>
            /// In bulk mode this passes when All has no images or its SumOfRatio is exactly 100. In
            /// individual mode every non-empty, non-fixed row must total 100: rows at 70/20/10
            /// pass, while 70/20/5 fails.
            /// </summary>
            public bool IsNonFixRowSumOfRatio100
            {
                get
                {
                    if (IsBulkChange)
                    {
                        if (_afterSetList[IndexForAll].CountTotal == 0)
                            return true;

                        return 100 == _afterSetList[IndexForAll].SumOfRatio;
                    }
                    else
                    {
                        int numOfSets = _afterSetList.Count;
                        for (int i = 1; i < numOfSets; ++i)
                        {
                            if (_afterSetList[i].CountTotal != 0 &&
                                _afterSetList[i].IsFix       == false &&
                                (100 != (_afterSetList[i].SumOfRatio)))
                                return false;
                        }
                        return true;
                    }
                }
            }

            /// <summary>
            /// Counts the class or tag rows whose IsFix is false, leaving out All; OnClickFixRow
            /// refuses a fix that would bring this to zero.
            /// </summary>
            public int NumberOfNonFixRows
            {
                get
                {
                    int count = 0;
                    var numOfSets = _afterSetList.Count;
                    for (int i = 1; i < numOfSets; ++i)
                        if (_afterSetList[i].IsFix == false) count++;
                    return count;
                }
            }

            #region Method
            
            /// <summary>
            /// Each row is copied through AutoSetModel.Clone, so edits to the after list stay
            /// separate from the before rows.
            /// </summary>
            public IList<AutoSetModel> CloneAutoSetModelList(IList<AutoSetModel> src)
            {
                return src.Select(i => (AutoSetModel)i.Clone()).ToList();
            }

            /// <summary>
            /// Picks the three-way split when no column is fixed, and the two-way split otherwise.
            /// </summary>
            private void DistributeCountByRatio(AutoSetModel autoSet, ImageSet fixSet, out int trainCount, out int valCount, out int testCount)
            {
                if (fixSet == ImageSet.None)
                {
                    DistributeCountByRatio(autoSet, out trainCount, out valCount, out testCount);
                    return;
                }

                DistributeCountByRatioWithFixSet(autoSet, fixSet, out trainCount, out valCount, out testCount);
            }


            /// <summary>
            /// The fixed set keeps its current count and the row's CountTotal is split between the
            /// other two sets. With equal ratios the first gets CountTotal / 2 (integer division)
            /// and the second gets the rest: 11 gives 5 and 6. Otherwise the first gets its share
            /// rounded half up: with Train fixed, a total of 10 and Validation ratio 30, Validation
            /// gets 3 and Test gets 7.
            /// </summary>
            private void DistributeCountByRatioWithFixSet(AutoSetModel autoSet, ImageSet fixSet, out int trainCount, out int valCount, out int testCount)
            {
                testCount = valCount = trainCount = 0;

                // Train Fix
                if (ImageSet.Train == fixSet)
                {
                    trainCount = autoSet.CountTrain;
                    if (autoSet.RatioValidation == autoSet.RatioTest)
                    {
                        valCount = autoSet.CountTotal / 2;
                    }
                    else
                    {
                        float valueToCalculateRatio = autoSet.CountTotal * autoSet.RatioValidation / HundredPercent;
                        valCount = (int)(valueToCalculateRatio + 0.5);
                    }
                    
                    testCount = autoSet.CountTotal - valCount;
                }
                // Validation Fix
                else if (ImageSet.Validation == fixSet)
                {
                    float valueToCalculateRatio = autoSet.CountTotal * autoSet.RatioTrain / HundredPercent;
                    valCount = autoSet.CountValidation;
                    trainCount = autoSet.RatioTrain == autoSet.RatioTest ? autoSet.CountTotal / 2 : (int)(valueToCalculateRatio + 0.5);

                    testCount = autoSet.CountTotal - trainCount;
                }
                // Test Fix 
                else if (ImageSet.Test == fixSet)
                {
                    float valueToCalculateRatio = autoSet.CountTotal * autoSet.RatioTrain / HundredPercent;
                    testCount = autoSet.CountTest;
                    trainCount = autoSet.RatioTrain == autoSet.RatioValidation ? autoSet.CountTotal / 2 : (int)(valueToCalculateRatio + 0.5);

                    valCount = autoSet.CountTotal - trainCount;
                }
            }

            /// <summary>
            /// Splits CountTotal across all three sets by ratio so the rounded counts add up to the
            /// total. Take a total of 7 with ratios 50/30/20. The exact shares 3.5, 2.1 and 1.4
            /// round to 4, 2 and 1, with rounding errors 0.5, 0.1 and 0.4. The set with the largest
            /// error, Train, gets the remainder: 7 - 2 - 1 = 4.
            /// </summary>
            private void DistributeCountByRatio(AutoSetModel autoSet, out int trainCount, out int valCount, out int testCount)
            {
                SetCalculationInfo[] aryImageSetInfo = new SetCalculationInfo[SetCount]
                {
                    new SetCalculationInfo { Set = ImageSet.Train,      VirtualCount = autoSet.RatioTrain      / HundredPercent * autoSet.CountTotal },
                    new SetCalculationInfo { Set = ImageSet.Validation, VirtualCount = autoSet.RatioValidation / HundredPercent * autoSet.CountTotal },
                    new SetCalculationInfo { Set = ImageSet.Test,       VirtualCount = autoSet.RatioTest       / HundredPercent * autoSet.CountTotal },
                };
                
                // OrderBy is lazy, so each ElementAt call sorts again over the current
                // VirtualCount values. The sort is stable, so equal values keep the Train,
                // Validation, Test order.
                var arrangedSetInfoList = aryImageSetInfo.OrderBy(setInfo => setInfo.VirtualCount);

                bool doRearrange = false;

                // With a zero share, the middle set keeps its rounded count and the largest takes
                // the rest: total 10 at 0/25/75 gives 2.5, which rounds to 3, and 10 - 3 = 7.
                if ( (0 == arrangedSetInfoList.ElementAt(0).VirtualCount) &&
                     (0 <  arrangedSetInfoList.ElementAt(1).VirtualCount))
                {
                    arrangedSetInfoList.ElementAt(1).VirtualCount = arrangedSetInfoList.ElementAt(1).Count;
                    arrangedSetInfoList.ElementAt(2).VirtualCount = autoSet.CountTotal - arrangedSetInfoList.ElementAt(1).Count;
                    doRearrange = true;
                }
                else if (arrangedSetInfoList.ElementAt(0).VirtualCount == arrangedSetInfoList.ElementAt(1).VirtualCount)
                {
                    arrangedSetInfoList.ElementAt(2).VirtualCount = 
                        autoSet.CountTotal - arrangedSetInfoList.ElementAt(0).Count - arrangedSetInfoList.ElementAt(1).Count;
                    doRearrange = true;
                }

                if (!doRearrange)
                {
                    // Rows are sorted by rounding error; normally the set with the largest error
                    // absorbs the difference, but when the other two shares are equal the set with
                    // the smallest error absorbs it instead.
                    arrangedSetInfoList = aryImageSetInfo.OrderBy(setInfo => setInfo.CountDiff);
                    if(arrangedSetInfoList.ElementAt(1).VirtualCount == arrangedSetInfoList.ElementAt(2).VirtualCount)
                        arrangedSetInfoList.ElementAt(0).Count = 
                            autoSet.CountTotal - arrangedSetInfoList.ElementAt(1).Count - arrangedSetInfoList.ElementAt(2).Count;
                    else
                        arrangedSetInfoList.ElementAt(2).Count = 
                            autoSet.CountTotal - arrangedSetInfoList.ElementAt(0).Count - arrangedSetInfoList.ElementAt(1).Count;
                }
                // The counts are read back by each item's Set, since the list order no longer
                // matches Train, Validation, Test.
                testCount = valCount = trainCount = 0;
                foreach (var info in arrangedSetInfoList)
                {
                    if (ImageSet.Train == info.Set)
                        trainCount = info.Count;
                    else if (ImageSet.Validation == info.Set)
                        valCount = info.Count;
                    else if (ImageSet.Test == info.Set)
                        testCount = info.Count;
                }
            }

            /// <summary>
            /// When the row's ratios total 100, its counts are redistributed, its unassigned count
            /// is cleared, and All is updated by subtracting the old counts and adding the new
            /// ones. The row's brushes are refreshed either way.
            /// </summary>
            public void IndividualChangeRatio(AutoSetModel autoSet)
            {
                // Ratio 합이 100인 경우에만 배분한다.
                if (autoSet != null && autoSet.IsRatioSumHundred)
                {
                    int trainCount, trainVal, trainTest;
                    DistributeCountByRatio(autoSet, FixSet, out trainCount, out trainVal, out trainTest);
                    _afterSetList[IndexForAll].SubtractCount(autoSet);
                    autoSet.CountNC = 0;
                    autoSet.CountTrain = trainCount;
                    autoSet.CountValidation = trainVal;
                    autoSet.CountTest = trainTest;
                    _afterSetList[IndexForAll].AddCount(autoSet);
                    UpdateRatio4All();
                }

                autoSet.UpdateRatioFontBrushes(FixSet);
            }


            /// <summary>
            /// The All ratios are copied to every row while the guard is off, so those writes are
            /// not taken as individual edits. Counts are redistributed only when the All ratios
            /// total 100.
            /// </summary>
            private void BulkChangeRatio()
            {
                IsEnabledChangeRatioCommand = false;
                int numOfSets = _afterSetList.Count;
                for (int i = 1; i < numOfSets; ++i)
                {
                    _afterSetList[i].RatioTrain      = _afterSetList[IndexForAll].RatioTrain;
                    _afterSetList[i].RatioValidation = _afterSetList[IndexForAll].RatioValidation;
                    _afterSetList[i].RatioTest       = _afterSetList[IndexForAll].RatioTest;
                }
                IsEnabledChangeRatioCommand = true;
                if (_afterSetList[IndexForAll].IsRatioSumHundred)
                {
                    BulkUpdateCountByRatio();
                }

                _afterSetList[IndexForAll].UpdateRatioFontBrushes(FixSet);
            }

            /// <summary>
            /// _afterImageSetList[IndexForAll].RatioX 값이 변경되는 경우에만 호출되어야 한다
            /// </summary>
            private void BulkUpdateCountByRatio()
            {
                // All is rebuilt from scratch as the sum of the recomputed rows, and every row's
                // unassigned count becomes zero.
                _afterSetList[IndexForAll].CountTrain = 0;
                _afterSetList[IndexForAll].CountValidation = 0;
                _afterSetList[IndexForAll].CountTest = 0;
                _afterSetList[IndexForAll].CountNC = 0;
                _afterSetList[IndexForAll].CountTotal = 0;

                // [AutoSetModel] 하나씩 돌면서 [Train], [Validation], [Test]의 [COUNT]를 재설정하도록 한다.
                int numOfSets = _afterSetList.Count;
                for (int i = 1; i < numOfSets; ++i)
                {
                    int trainCount, valCount, testCount;
                    DistributeCountByRatio(_afterSetList[i], FixSet, out trainCount, out valCount, out testCount);
                    _afterSetList[i].CountTrain = trainCount;
                    _afterSetList[i].CountValidation = valCount;
                    _afterSetList[i].CountTest = testCount;
                    _afterSetList[i].CountNC = 0;
                    
                    _afterSetList[IndexForAll].AddCount(_afterSetList[i]);
                }
                
            }

            /// <summary>
            /// Compares only the four per-set counts row by row, including All; totals and ratios
            /// are not compared.
            /// </summary>
            public bool IsEqualBeforeAndAfter()
            {
                for (int i = 0; i < _beforeSetList.Count; i++)
                {
                    if (_beforeSetList[i].CountTrain != _afterSetList[i].CountTrain)
                        return false;

                    if (_beforeSetList[i].CountValidation != _afterSetList[i].CountValidation)
                        return false;

                    if (_beforeSetList[i].CountTest != _afterSetList[i].CountTest)
                        return false;

                    if (_beforeSetList[i].CountNC != _afterSetList[i].CountNC)
                        return false;
                }

                return true;
            }

            /// <summary>
            /// 
            ///     Instance의 값을 초기화 한다.
            /// 
            /// </summary>
            public void Reset()
            {
                // Turning on FixOff restores the counts, the three fix flags are cleared, bulk
                // mode is restored, and the final ResetAutoSetList recomputes the counts under the
                // final mode.
                IsCheckedFixOff = true;
                IsCheckedFixTrain = IsCheckedFixValidation = IsCheckedFixTest = false;
                IsBulkChange = true;
                ResetAutoSetList(ImageSet.None);
            }

            /// <summary>
            /// The All row is copied from the before list first; each class or tag row is then
            /// restored with its ratios, and in individual mode fixed rows have their counts taken
            /// out of All for every column except fixSet. All's total and ratios are recomputed
            /// last.
            /// </summary>
            public void ResetAutoSetList(ImageSet fixSet)
            {
                IsEnabledChangeRatioCommand = false;
                _afterSetList[0].SetCount(_beforeSetList[0], fixSet);
                int numOfSets = _beforeSetList.Count;
                for (int i = 1; i < numOfSets; ++i)
                {
                    _afterSetList[i].SetCountUpdateRatio(_beforeSetList[i], fixSet);

                    if (i > 0 && !IsBulkChange && _afterSetList[i].IsFix)
                    {
                        if (fixSet != ImageSet.Train)
                            _afterSetList[0].CountTrain -= _afterSetList[i].CountTrain;
                        if (fixSet != ImageSet.Validation)
                            _afterSetList[0].CountValidation -= _afterSetList[i].CountValidation;
                        if (fixSet != ImageSet.Test)
                            _afterSetList[0].CountTest -= _afterSetList[i].CountTest;

                    }
                }
                _afterSetList[0].UpdateCountTotal(fixSet);
                _afterSetList[0].UpdateRatio(fixSet);
                IsEnabledChangeRatioCommand = true;
            }

            /// <summary>
            /// 
            ///     RunAutoSet Method는 고정되지 않은 행에 대해 AutoSet을 진행한다.
            ///     각 행의 Train/Validation/Test Count에 해당하는 이미지를 Shuffle 하여 Set을 변경토록 한다. 
            /// 
            /// </summary>
            /// <param name="imageList"> 
            /// 
            ///     ImageBrowser의 Selected된 ImageList가 매개변수로 들어옴.
            ///     이것이 AutoSetItem의 TrainCount, ValidationCount, TestCount 대로 Set을 배분 시키기 위한 토대가 됨
            ///     
            /// </param>
            public void RunAutoSet(List<ImageModel> imageList)
            {
                // 필요 데이터 정의
                Dictionary<Guid, AutoSetModel> autoSetMap = new Dictionary<Guid, AutoSetModel>();
                Dictionary<Guid, List<ImageModel>> sortedImageMap = new Dictionary<Guid, List<ImageModel>>();

                // BulkChange 모드라면 All를 제외한 모든 행의 Fix checkbox를 false로 한다.
                if (IsBulkChange)
                {
                    for (int i = 1; i < _afterSetList.Count; ++i)
                    {
                        _afterSetList[i].IsFix = false;
                    }
                }

                // [All] 행을 제외한 각 행에 대해 Map을 구성
                for (int i = 1; i < _afterSetList.Count; ++i)
                {
                    autoSetMap.Add(_afterSetList[i].Key, _afterSetList[i]);
                    sortedImageMap.Add(_afterSetList[i].Key, new List<ImageModel>());
                }

                // Image 수만큼 돌면서
                foreach (ImageModel image in imageList)
                {
                    AutoSetModel autoSetItem = null;

                    // Class 기준일 경우에는 해당 Image의 SelectedClass 프로퍼티를
                    // Image Tag 기준일 경우에는 해당 Image의 Tag 프로퍼티의
                    // key를 이용해서 자동 set을 할 AutoSetItem을 가짐
                    Guid key;
                    // An image with no class or tag for the current grouping goes to the last row,
                    // which InitInnerViewModels fills with the Unlabeled or Untagged entry.
                    if (AssignByClass == AssignBy && null != image.SelectedClass)
                    {
                        key = image.SelectedClass.PrimaryKey;
                    }
                    else if (AssignByImageTag == AssignBy && null != image.Tag)
                    {
                        key = image.Tag.PrimaryKey;
                    }
                    else
                    {
                        key = _afterSetList.Last().Key;
                    }

                    // autoSet을 매핑시킬 key가 없다면 무시
                    if (autoSetMap.TryGetValue(key, out autoSetItem) == false)
                        continue;

                    // Images in a fixed row, or already in a set whose column is fixed globally,
                    // keep their current set and are not collected for shuffling.
                    if (autoSetItem.IsFix == true ||
                        ((ImageSet.Train      == image.Set) && IsCheckedFixTrain) ||
                        ((ImageSet.Validation == image.Set) && IsCheckedFixValidation) ||
                        ((ImageSet.Test       == image.Set) && IsCheckedFixTest))
                    {
                        /*
                         * 
                         *  image의 key와 동일한 값을 가진 AutoSetItem이 Fix된 상태, 이미 설정된 분류결과를 보존해야 함
                         *          OR
                         *  우측 하단 Ratio의 Train 혹은 Validation 혹은 Test Fix Option이 체크 된 상태라면,
                         *  해당 Img의 SetKind가 상단 박스에서 사용자가 지정한 Set과 겹치는지 확인하여,
                         *  겹친다면 해당 Img에 대해 AutoSet만을 진행하지 않음.
                         *  
                         */
                    }
                    else
                    {
                        // image를 Map에 따라 ImageListItem으로 Mapping시킴
                        // 딕셔너리에서 찾지못했다면 무시
                        List<ImageModel> mappingImageList = null;
                        if (null != autoSetItem &&
                            sortedImageMap.TryGetValue(autoSetItem.Key, out mappingImageList))
                        {
                            mappingImageList.Add(image);
                        }
                    }
                }

                // 각 행의 Count에 해당하는 이미지를 Train/Val/Test의 Set으로 변경

                for (int i = 1; i < _afterSetList.Count; ++i)
                {
                    AutoSetModel autoSet = _afterSetList[i];
                    if (autoSet.IsFix == true)
                        continue;

                    List<ImageModel> imageListByClass;
                    if (sortedImageMap.TryGetValue(autoSet.Key, out imageListByClass))
                    {
                        RunAutoSetIndividualy(autoSet, imageListByClass);
                    }
                }
            }

            /// <summary>
            /// Shuffles the images, then sets the first CountTrain to Train, the next
            /// CountValidation to Validation and the next CountTest to Test. A globally fixed set
            /// counts as 0, because its images were left out. With 10 images and counts 6/2/2,
            /// indices 0-5 become Train, 6-7 Validation and 8-9 Test. Images past the total keep
            /// their set, and counts totaling more than the list make the indexer throw
            /// ArgumentOutOfRangeException.
            /// </summary>
            public void RunAutoSetIndividualy(AutoSetModel autoSet, List<ImageModel> imageList)
            {
                List<ImageModel> shuffledImageList = ShuffleImageList(imageList);

                int start = 0;
                int trainCount = IsCheckedFixTrain ? 0 : autoSet.CountTrain;
                int valiCount = IsCheckedFixValidation ? 0 : autoSet.CountValidation;
                int testCount = IsCheckedFixTest ? 0 : autoSet.CountTest;

                for (int i = start; i < (start + trainCount); ++i)
                    shuffledImageList[i].Set = ImageSet.Train;

                start = trainCount;
                for (int i = start; i < (start + valiCount); ++i)
                    shuffledImageList[i].Set = ImageSet.Validation;

                start = trainCount + valiCount;
                for (int i = start; i < (start + testCount); ++i)
                    shuffledImageList[i].Set = ImageSet.Test;
            }

            /// <summary>
            /// Gives each image a random key from a new Random and sorts by that key; the result is
            /// a new list, and the input list is left in its order.
            /// </summary>
            public List<ImageModel> ShuffleImageList(List<ImageModel> imageList)
            {
                List<ShuffleItem> shuffledList = new List<ShuffleItem>();
                Random rand = new Random();
                foreach (ImageModel image in imageList)
                {
                    shuffledList.Add(new ShuffleItem(rand.Next(), image));
                }
                shuffledList.Sort((ShuffleItem a, ShuffleItem b) => a.RandomNumber - b.RandomNumber);

                List<ImageModel> shufInx = new List<ImageModel>();
                foreach (ShuffleItem shuff in shuffledList)
                    shufInx.Add(shuff.Image);
                return shufInx;
            }

            /// <summary>
            /// 
            ///     _afterSetList의 모든 Item의 Font Brush를 갱신함
            /// 
            /// </summary>
            public void UpdateAfterListFontBrush()
            {
                foreach (var item in _afterSetList)
                {
                    item.UpdateFontBrushes(IsBulkChange, FixSet);
                }
            }

            /// <summary>
            /// Columns fixed for all rows keep their All value; the others and the unassigned count
            /// are summed again from the rows. Fixed rows are included only when ignoreRowFix is
            /// true.
            /// </summary>
            public void UpdateCount4All(bool ignoreRowFix)
            {
                if (IsCheckedFixTrain      == false) _afterSetList[IndexForAll].CountTrain = 0;
                if (IsCheckedFixValidation == false) _afterSetList[IndexForAll].CountValidation = 0;
                if (IsCheckedFixTest       == false) _afterSetList[IndexForAll].CountTest = 0;
                _afterSetList[IndexForAll].CountNC = 0;

                for (int i = 1; i < _afterSetList.Count; ++i)
                {
                    if (ignoreRowFix || !(_afterSetList[i].IsFix))
                    {
                        if (IsCheckedFixTrain      == false) _afterSetList[IndexForAll].CountTrain += _afterSetList[i].CountTrain;
                        if (IsCheckedFixValidation == false) _afterSetList[IndexForAll].CountValidation += _afterSetList[i].CountValidation;
                        if (IsCheckedFixTest       == false) _afterSetList[IndexForAll].CountTest += _afterSetList[i].CountTest;
                        _afterSetList[IndexForAll].CountNC += _afterSetList[i].CountNC;
                    }
                }
                _afterSetList[IndexForAll].UpdateCountTotal(FixSet);
            }

            /// <summary>
            /// 
            ///     [All] 행의 Ratio를 갱신함
            ///     
            /// </summary>
            public void UpdateRatio4All()
            {
                // Recomputes All's ratios from its counts with the guard off, so the new ratio
                // values do not start another redistribution.
                IsEnabledChangeRatioCommand = false;
                _afterSetList[IndexForAll].UpdateRatio(FixSet);
                IsEnabledChangeRatioCommand = true;
            }
            #endregion

            #region SetCalculationInfo Class
            /// <summary>
            /// Holds one set's exact share during DistributeCountByRatio. Setting VirtualCount
            /// derives Count (rounded half up) and CountDiff; for example, 2.1 gives 2 and 0.1.
            /// </summary>
            private class SetCalculationInfo
            {
                private double _virtualCount;

                public ImageSet Set { get; set; }
                public double VirtualCount
                {
                    get => _virtualCount;
                    set
                    {
                        _virtualCount = value;
                        Count = (int)(_virtualCount + 0.5);
                        CountDiff = Math.Abs(_virtualCount - Count);
                    }
                }
                public double CountDiff { get; private set; }
                /// <summary>
                /// Writing Count directly leaves VirtualCount and CountDiff unchanged;
                /// DistributeCountByRatio does this when it sets a remainder.
                /// </summary>
                public int Count { get; set; }
            }
            #endregion

            #region ShuffleItem Class
            /// <summary>
            /// Pairs an image with its random sort key for ShuffleImageList.
            /// </summary>
            private class ShuffleItem
            {
                public ShuffleItem(int randomNumber, ImageModel image)
                {
                    RandomNumber = randomNumber;
                    Image = image;
                }

                public int RandomNumber { get; set; }
                public ImageModel Image { get; set; }
            }
            #endregion
        }
        #endregion
    }
}
