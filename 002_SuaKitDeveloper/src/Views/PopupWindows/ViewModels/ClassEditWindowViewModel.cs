/*
 * Backs a dialog for editing a project's class list: adding, removing, merging, reordering and
 * changing opacity, then checking names and class count before confirming. A caller builds it with
 * project info and images, fills it with copies through CopyData, and after it closes reads
 * DialogResult, ClassList and GetOriginGuids. The DataGrid handed in by the grid-loaded command
 * supplies the selection for reorder, remove, merge and opacity changes, and its rows are counted
 * on OK. After each move, removal or merge, Num is renumbered from 1. _originList tracks which
 * loaded keys survive or are folded into a merged class, and OneClassLearning projects block add,
 * remove, merge and reorder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;

namespace CyteVel.Views.PopupWindows.ViewModels
{
    public class ClassEditWindowViewModel : BaseViewModel
    {
        private ObservableCollection<ClassModel> _classList;
        private ClassModel _selectedClass;
        private bool _dialogResult;
        /// <summary>
        /// Set only by OnClassDataGridLoadedCommand; only the select-all handler checks it for
        /// null, so the grid must have loaded before the other grid-based commands run.
        /// </summary>
        private DataGrid _classDataGrid;
        /// <summary>
        /// OnAddClassCommand refuses to add once the list holds this many items, so while it keeps
        /// its default of zero no class can be added.
        /// </summary>
        public int MAX_CLASSCOUNT;
        /// <summary>
        /// Primary keys of the classes passed to CopyData, in that order; removing a loaded class
        /// deletes its key, and merging overwrites its slot with the merged class's new key.
        /// </summary>
        private List<Guid> _originList;
        private ClassColorSelector _colorSelector;
        /// <summary>
        /// Read only by the Classification pixel-size check in OnAddClassCommand.
        /// </summary>
        private IList<ImageModel> _images;

        public ObservableCollection<ClassModel> ClassList
        {
            get => _classList;
            set
            {
                _classList = value;
                RaisePropertyChanged("ClassList");
            }
        }

        public ClassModel SelectedClass
        {
            get { return _selectedClass; }
            set
            {
                _selectedClass = value;
                RaisePropertyChanged("SelectedClass");
            }
        }

        /// <summary>
        /// Plain flag with no change notification; OK and Cancel set it before raising
        /// RequestClose, so a handler of that event already sees the result.
        /// </summary>
        public bool DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        /// <summary>
        /// Project 정보 입니다. ClassEdit은 ClassInfo를 들고 있지 않습니다.
        /// 바깥에서 ProjectInfo 정보를 주입해주어야 합니다.
        /// </summary>
        public ProjectInfoModel ProjectInfo { get; set; }

        public ICommand ViewLoadedCommand { get; set; }
        public ICommand ClassDataGridLoadedCommand { get; set; }
        public ICommand AddClassCommand { get; set; }
        public ICommand RemoveClassCommand { get; set; }
        public ICommand MergeClassCommand { get; set; }
        public ICommand UpClassCommand { get; set; }
        public ICommand DownClassCommand { get; set; }
        public ICommand SelectAllClassCommand { get; set; }

        public ICommand ColorOpacityChangedCommand
        {
            // A new RelayCommand is built on every read of the property, each wrapping the same
            // handler.
            get => new RelayCommand<RoutedPropertyChangedEventArgs<double>>(OnColorOpacityChanged);
        }

        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public event Action RequestClose;

        /// <summary>
        /// Type이 EtcClassification인 경우 Class Name 수정이 되지 않는다.
        /// </summary>
        public bool IsClassNameReadOnly => ProjectInfo.ProjectType == ProjectType.OneClassLearning;

        /// <summary>
        /// ProjectInfo must be non-null, because InitData reads its ProjectType to build the color
        /// selector.
        /// </summary>
        public ClassEditWindowViewModel(ProjectInfoModel projectInfo, IList<ImageModel> images)
        {
            InitData(projectInfo, images);
            InitCommand();
        }

        private void InitData(ProjectInfoModel projectInfo, IList<ImageModel> images)
        {
            ProjectInfo = projectInfo;
            ClassList = new ObservableCollection<ClassModel>();
            _originList = new List<Guid>();
            _images = images;
            _colorSelector = new ClassColorSelector(ProjectInfo.ProjectType);
        }

        private void InitCommand()
        {
            ViewLoadedCommand = new RelayCommand(OnViewLoaded);
            ClassDataGridLoadedCommand = new RelayCommand<object>(OnClassDataGridLoadedCommand);
            AddClassCommand = new RelayCommand(OnAddClassCommand);
            RemoveClassCommand = new RelayCommand(OnRemoveClassCommand);
            MergeClassCommand = new RelayCommand(OnMergeClassCommand);
            UpClassCommand = new RelayCommand(OnUpClassCommand);
            DownClassCommand = new RelayCommand(OnDownClassCommand);
            SelectAllClassCommand = new RelayCommand(OnSelectAllCommand);

            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
        }

        /// <summary>
        /// Class의 투명도 조절
        /// </summary>
        private void UnitClassOpacityFunction(ClassModel tempClassData, double opacity)
        {
            tempClassData.Opacity = opacity;
            // Color must be text that ColorConverter can parse; only its alpha byte is replaced
            // below.
            System.Windows.Media.Color color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(tempClassData.Color);
            // Opacity 0.5 gives 255 * 0.5 = 127.5, which the byte cast truncates to 127; opacity
            // has to stay within 0 to 1 for the product to fit a byte.
            color.A = (byte)(255 * tempClassData.Opacity);
            tempClassData.Color = color.ToString();
        }

        /// <summary>
        /// Keeps each class's 1-based Num equal to its position after the list changes order or
        /// size.
        /// </summary>
        private void UpdateClassList()
        {
            int num = 0;
            foreach (var item in ClassList)
            {
                item.Num = ++num;
            }
        }

        /// <summary>
        /// Toggles selection: if every row is already selected it clears the selection, otherwise
        /// it selects all rows.
        /// </summary>
        private void OnSelectAllCommand()
        {
            if (_classDataGrid == null)
                return;

            if (_classDataGrid.SelectedItems.Count == ClassList.Count)
                _classDataGrid.UnselectAll();
            else
                _classDataGrid.SelectAll();
        }

        private void OnUpClassCommand()
        {
            var selectedItems = _classDataGrid.SelectedItems;

            if (selectedItems == null || selectedItems.Count == 0)
                return;

            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                return;
            }

            // The selection is copied into IsSelected flags first, so the moves below depend on
            // those flags rather than on the grid's selection.
            var list = new List<ClassModel>();
            foreach (ClassModel item in _classDataGrid.SelectedItems)
                list.Add(item);

            foreach (var item in ClassList)
            {
                if (list.Contains(item))
                    item.IsSelected = true;
                else
                    item.IsSelected = false;
            }

            // 최상단 이전으로 올릴 수 없다.
            if (ClassList.Count > 1 && ClassList[0].IsSelected)
                return;

            // Walking from index 1 upward moves each selected item one slot up, and a run of
            // adjacent selected items moves as a block; [A, B*, C*] becomes [B, A, C] at i=1 and
            // [B, C, A] at i=2. A single selected item in a one-item list passes the guard above,
            // but this loop does not run.
            for (int i = 1; i < ClassList.Count; i++)
            {
                if (ClassList[i].IsSelected)
                    ClassList.Move(i, (i - 1));
            }

            UpdateClassList();
        }

        private void OnDownClassCommand()
        {
            var selectedItems = _classDataGrid.SelectedItems;

            if (selectedItems == null || selectedItems.Count == 0)
                return;

            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                return;
            }

            var list = new List<ClassModel>();
            foreach (ClassModel item in _classDataGrid.SelectedItems)
                list.Add(item);

            foreach (var item in ClassList)
            {
                if (list.Contains(item))
                    item.IsSelected = true;
                else
                    item.IsSelected = false;
            }

            //맨밑 아래로 내릴 수 없다.
            if (ClassList.Count > 1 && ClassList[(ClassList.Count - 1)].IsSelected)
                return;

            // Mirror of moving up: walking down from the second-to-last index keeps adjacent
            // selected items together; [A*, B*, C] becomes [A, C, B] at i=1 and [C, A, B] at i=0.
            for (int i = (ClassList.Count - 2); 0 <= i; i--)
            {
                if (ClassList[i].IsSelected)
                    ClassList.Move(i, (i + 1));
            }

            UpdateClassList();
        }

        /// <summary>
        /// Class 삭제
        /// </summary>
        private void OnRemoveClassCommand()
        {
            var selectedItems = _classDataGrid.SelectedItems;

            if (selectedItems == null || selectedItems.Count == 0)
                return;

            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                return;
            }

            var list = new List<ClassModel>();
            foreach (ClassModel item in selectedItems)
            {
                // A removed class that came from CopyData also loses its key from _originList.
                if (_originList.Count > 0 && _originList.Any(element => element == item.PrimaryKey))
                {
                    var delGuid = _originList.First(element => element == item.PrimaryKey);
                    _originList.Remove(delGuid);
                }

                list.Add(item);
            }

            // Items are collected first and removed after the loop, so the selection being
            // enumerated does not change mid-loop.
            list.ForEach(element => ClassList.Remove(element));
            UpdateClassList();
        }

        /// <summary>
        /// Class 합치기
        /// </summary>
        private void OnMergeClassCommand()
        {
            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                return;
            }

            var selectedItems = _classDataGrid.SelectedItems;
            // At least two selected classes are required, otherwise warning 229 is shown and
            // nothing changes.
            if (!ValidateClassMerge(selectedItems))
                return;

            // One key is shared by the new merged class and by every _originList slot of the
            // merged originals.
            Guid newGuid = Guid.NewGuid();
            var list = new List<ClassModel>();

            foreach (ClassModel item in selectedItems)
            {
                if (_originList.Any(element => element == item.PrimaryKey))
                {
                    var selGuid = _originList.First(element => element == item.PrimaryKey);
                    // Overwriting in place keeps _originList's length and order.
                    _originList[_originList.IndexOf(selGuid)] = newGuid;
                }

                list.Add(item);
            }

            // The merged class takes the index of selectedItems[0]; the removals that follow shift
            // it up by the number of selected items that stood above it.
            var classIndex = ClassList.IndexOf(selectedItems[0] as ClassModel);
            // Color and name use the count before the merged items are removed: with 4 classes the
            // new one gets palette index 4 and the name TempClass5, and 3 classes remain after the
            // merge of two.
            var color = _colorSelector.GetSampleColor(ClassList.Count);
            var name = $"TempClass{ClassList.Count + 1}";

            ClassList.Insert(classIndex, new ClassModel()
            {
                Color = color,
                Name = name,
                Num = classIndex + 1,
                Opacity = 0.5,
                PrimaryKey = newGuid,
            });

            list.ForEach(element => ClassList.Remove(element));
            UpdateClassList();
        }

        #region # Button Command Function

        /// <summary>
        /// 뷰가 로드되면 실행된다.
        /// </summary>
        private void OnViewLoaded()
        {
        }

        /// <summary>
        /// Opacity 값을 슬라이드 바에서 조절할 수 있다.
        /// </summary>
        private void OnColorOpacityChanged(RoutedPropertyChangedEventArgs<double> obj)
        {
            // The event's source must be a Slider whose DataContext is the row's ClassModel.
            var slider = obj.Source as Slider;
            var classModel = slider.DataContext as ClassModel;

            bool isMultiClassSelect = false;
            if (_classDataGrid.SelectedItems.Count > 0)
            {
                foreach (var item in _classDataGrid.SelectedItems)
                {
                    if (classModel == item)
                    {
                        isMultiClassSelect = true;
                        break;
                    }
                }
            }

            // If the slider's row is part of the selection, the new value goes to every selected
            // class; otherwise the selection is cleared and only the slider's class changes.
            if (isMultiClassSelect)
            {
                foreach (var itemModel in _classDataGrid.SelectedItems)
                {
                    var item = itemModel as ClassModel;
                    UnitClassOpacityFunction(item, obj.NewValue);
                }
            }
            else
            {
                _classDataGrid.UnselectAll();
                UnitClassOpacityFunction(classModel, obj.NewValue);
            }
        }

        /// <summary>
        /// cancel 버튼에 대한 Command 
        /// </summary>
        private void OnCancel()
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// OK 버튼에 대한 Command
        /// </summary>
        private void OnOk()
        {
            // Name problems stop OK before the count check, each with its own warning.
            if (!ValidateClassName())
            {
                return;
            }

            // Classification, Segmentation and Detection need at least one class, and every other
            // project type needs two.
            var minClassCount = 0;
            if (ProjectInfo.ProjectType == ProjectType.Classification)
            {
                minClassCount = 1;
            }
            else if (ProjectInfo.ProjectType == ProjectType.Segmentation || ProjectInfo.ProjectType == ProjectType.Detection)
            {
                minClassCount = 1;
            }
            else
            {
                minClassCount = 2;
            }

            // Counts the grid's rows rather than ClassList, and passes the minimum to warning 2218
            // as its argument.
            if (_classDataGrid.Items.Count == 0  || _classDataGrid.Items.Count < minClassCount)
            {
                DialogHelper.Instance.ShowWarning(2218, minClassCount.ToString());
            }
            else
            {
                DialogResult = true;
                Close();
            }
        }

        private void OnClassDataGridLoadedCommand(object obj)
        {
            // ToString is called before the cast, so obj must be non-null; anything that is not a
            // DataGrid leaves the field null through the as cast.
            if (string.IsNullOrEmpty(obj.ToString()))
                return;

            _classDataGrid = obj as DataGrid;
        }

        private void OnAddClassCommand()
        {
            if (ClassList == null || (ClassList != null && ClassList.Count >= MAX_CLASSCOUNT))
                return;

            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                return;
            }

            // In Classification, once any image reaches 100,000,000 pixels (for example 10000 x
            // 10000), a second class is refused with warning 2253, though the first class can
            // still be added.
            if (ProjectInfo.ProjectType == ProjectType.Classification)
            {
                var maxPixel = 100000000;

                if (_images.Any(img => img.ImageWidth * img.ImageHeight >= maxPixel) &&
                    ClassList.Count > 0)
                {
                    DialogHelper.Instance.ShowWarning(2253);
                    return;
                }
            }

            // Index and name use the count before adding: with 2 classes the new one gets palette
            // index 2, the name TempClass3 and Num 3.
            var color = _colorSelector.GetSampleColor(ClassList.Count);
            var name = $"TempClass{ClassList.Count + 1}";

            ClassList.Add(new ClassModel()
            {
                Color = color,
                Name = name,
                Num = ClassList.Count + 1,
                Opacity = 0.5,
                PrimaryKey = Guid.NewGuid(),
            });
        }

        private bool ValidateClassMerge(IList selectedItems)
        {
            if (selectedItems.Count < 2)
            {
                DialogHelper.Instance.ShowWarning(229);
                return false;
            }

            return true;
        }

        private bool ValidateClassName()
        {
            bool isOk = true;
            // Stops at the first problem, so only one warning is shown per OK.
            foreach (var classItem in ClassList)
            {
                if (string.IsNullOrEmpty(classItem.Name))
                {
                    DialogHelper.Instance.ShowWarning(281);
                    isOk = false;
                    break;
                }

                // Names are compared after ToLower, so "Dog" and "dog" both match and warning 282
                // is raised.
                if (ClassList.Where(s => s.Name.ToLower().Equals(classItem.Name.ToLower())).Count() > 1)
                {
                    DialogHelper.Instance.ShowWarning(282);
                    isOk = false;
                    break;
                }
            }

            return isOk;
        }

        #endregion

        /// <summary>
        /// 복사
        /// ClassEdit을 생성하고 기존 정보를 복사해준다.
        /// </summary>
        public void CopyData(ObservableCollection<ClassModel> origin)
        {
            // Null or empty input leaves ClassList and _originList as they were; otherwise items
            // are appended, not replaced.
            if (origin == null || origin.Count == 0)
                return;

            foreach (var item in origin)
            {
                // New ClassModel instances are made, so edits in the dialog do not touch the
                // objects in origin.
                ClassList.Add(new ClassModel()
                {
                    Color = item.Color,
                    Name = item.Name,
                    Num = item.Num,
                    Opacity = item.Opacity,
                    PrimaryKey = item.PrimaryKey,
                });

                // Keys are recorded in origin order, and later removals and merges update this
                // list.
                _originList.Add(item.PrimaryKey);
            }
        }

        /// <summary>
        /// ViewModel에 등록된 Request들을 대포한다.
        /// </summary>
        public virtual void Close()
        {
            // With no subscriber nothing happens, and DialogResult stays as set.
            RequestClose?.Invoke();
        }

        /// <summary>
        /// 수정된 Guid의 변경전 Guid를 가지고 있는 리스트 
        /// </summary>
        public List<Guid> GetOriginGuids()
        {
            // Returns the field itself, so later edits to the list show through to the caller.
            return _originList;
        }

        /// <summary>
        /// Picks default class colors from a fixed palette and adds an alpha prefix chosen by
        /// project type.
        /// </summary>
        private class ClassColorSelector
        {
            /// <summary>
            /// Kept between calls, so a count past the usable range reuses the last index chosen.
            /// </summary>
            private int _colorIndex = 0;
            private ProjectType _projectType = ProjectType.Detection;
            string[] _sampleClassColors = {"7D7D7D", "000000", "E69F00", "56B4E9",
                                           "009E73", "F0E442", "0072B2", "D55E00",
                                           "CC79A7", "FFFFFF", "7D5CCB", "FF246D", "13B5B1", "59493F", "1D2088", "500047",
                                           "D1C0A5", "336633", "7C4500", "52DA3F"};

            public ClassColorSelector(ProjectType projectType)
            {
                _projectType = projectType;
            }

            public string GetSampleColor(int classCount)
            {
                // The count is used as the index only while it is below Length - 1, that is 19 for
                // 20 entries; from 19 upward the stored index is reused, and a fresh selector
                // returns entry 0.
                if (classCount < _sampleClassColors.Length - 1)
                {
                    _colorIndex = classCount;
                }

                // Detection colors get the "#FF" alpha prefix and other types "#80", giving an
                // eight-digit ARGB string.
                var alpha = _projectType == ProjectType.Detection ? "#FF" : "#80";

                return alpha + _sampleClassColors[_colorIndex];
            }

            public string GetSampleColor(IEnumerable<string> classColors)
            {
                string newColor = _sampleClassColors[0];

                foreach (var item in _sampleClassColors)
                {
                    // Each palette entry is skipped when an existing color longer than 8
                    // characters matches it after dropping its first three characters; the last
                    // unused entry wins, and if every entry is used the first one is returned.
                    if (classColors.ToList().Any(c => (c.Length > 8) && item.ToUpper().Equals(c.Substring(3).ToUpper())))
                        continue;

                    newColor = item;
                }

                var alpha = _projectType == ProjectType.Detection ? "#FF" : "#80";
         
                return alpha + newColor;
            }
        }
    }
}
