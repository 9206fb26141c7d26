/*
 * Prepares and launches a label noise detection job for one project. The constructor counts each
 * class's images, split into train/validation and test, and puts a Total row first. It then
 * applies per-class thresholds of 100 and 200 images to decide which target sets are enabled and
 * whether Normal or Large capacity may be chosen. Checking a target set re-runs that check and
 * switches the displayed count column. Starting checks the main window's model center, GPUs and
 * existing label noise tasks, queues a job, and sends a WorkSpaceCompulsion project message;
 * cancelling sends it with Flag false.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CyteVel.ViewModels;
using CyteVel.ViewModels.Base;
using DalmeDor.Message;
using DalmeDor.Model;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace CyteVel.Dialogs.ViewModels
{
    public class LabelNoiseDialogViewModel : BaseViewModel
    {
        public Guid ProjectKey { get; private set; }

        /// <summary>
        /// This is the minimum number of images every row, Total included, needs in the chosen set
        /// for Normal capacity; Large needs ImageCountPerClass4Large. Both are mutable instance
        /// fields, read each time capacity is computed.
        /// </summary>
        public int ImageCountPerClass4Normal = 100;
        public int ImageCountPerClass4Large = 200;
        /// <summary>
        /// It is static so PreChekcException can use it without an instance. Fewer than 2 classes
        /// makes that method warn and return false.
        /// </summary>
        public static int MinClassCount = 2;


        private bool _isCheckedAll = true;
        public bool IsCheckedAll 
        {
            get => _isCheckedAll;
            set
            {
                // Capacity and displayed counts are refreshed before the field changes, and only
                // when the box becomes checked. Unchecking changes nothing else.
                if (value)
                    UpdateClassCountCapacity(LabelNoiseDetectionModel.TargetSet.All);

                _isCheckedAll = value;
                RaisePropertyChanged(nameof(IsCheckedAll));
            }
        }


        private bool _isCheckedTrainVal = false;
        public bool IsCheckedTrainVal
        {
            get => _isCheckedTrainVal;
            set
            {
                if (value)
                    UpdateClassCountCapacity(LabelNoiseDetectionModel.TargetSet.TrainVal);

                _isCheckedTrainVal = value;
                RaisePropertyChanged(nameof(IsCheckedTrainVal));
            }
        }


        private bool _isCheckedTest = false;
        public bool IsCheckedTest
        {
            get => _isCheckedTest;
            set
            {
                if (value)
                    UpdateClassCountCapacity(LabelNoiseDetectionModel.TargetSet.Test);

                _isCheckedTest = value;
                RaisePropertyChanged(nameof(IsCheckedTest));
            }
        }


        /// <summary>
        /// These are computed once in Init and raise no change notification, so they reflect the
        /// counts at construction only.
        /// </summary>
        public bool IsEnabledTrainVal { get; private set; }
        public bool IsEnabledTest { get; private set; }


        /// <summary>
        /// Each is Visible exactly when the matching set is disabled, so the view can show a
        /// no-data note in its place.
        /// </summary>
        public System.Windows.Visibility VisibilityNoTrainValData { get; private set; }
        public System.Windows.Visibility VisibilityNoTestData { get; private set; }


        private bool _isCheckedNormal = true;
        public bool IsCheckedNormal
        {
            get => _isCheckedNormal;
            set
            {
                _isCheckedNormal = value;

                RaisePropertyChanged(nameof(IsCheckedNormal));
            }
        }


        private bool _isCheckedLarge = false;
        public bool IsCheckedLarge
        {
            get => _isCheckedLarge;
            set
            {
                _isCheckedLarge = value;

                RaisePropertyChanged(nameof(IsCheckedLarge));
            }
        }


        private bool _isEnabledLarge = true;
        public bool IsEnabledLarge
        {
            get => _isEnabledLarge;
            set
            {
                _isEnabledLarge = value;
                RaisePropertyChanged(nameof(IsEnabledLarge));
            }
        }


        /// <summary>
        /// The first element is the Total row, followed by one row per class in ClassList order. It
        /// stays null if Init returns early on missing class info.
        /// </summary>
        private List<ClassCountInfo> _classCountList;


        public string ClassCountString { get; set; }


        /// <summary>
        /// Init sets its Source to _classCountList. Rows then update in place through Count4Display
        /// instead of the source being replaced.
        /// </summary>
        private CollectionViewSource _classCountListSource = new CollectionViewSource();
        public CollectionViewSource ClassCountListSource
        {
            get => _classCountListSource;
            set
            {
                _classCountListSource = value;
                RaisePropertyChanged(nameof(ClassCountListSource));
            }
        }

        
        public ICommand CancelCommand { get; private set; }
        public ICommand StartProcessingCommand { get; private set; }


        /// <summary>
        /// True when the All set reaches at least Normal capacity, meaning every row has at least
        /// 100 train/validation plus test images.
        /// </summary>
        public bool IsThereRunnableTargetSet
        {
            get => LabelNoiseDetectionModel.ModelCapacity.None != GetMaxRunnableCapacityForTargetSet(LabelNoiseDetectionModel.TargetSet.All);
        }


        /// <summary>
        /// The commands are created before Init, so they exist even when Init logs an error and
        /// returns early.
        /// </summary>
        public LabelNoiseDialogViewModel(Guid projectKey, List<ImageModel> imageList, ClassInfoModel classInfo)
        {
            ProjectKey = projectKey;

            CancelCommand = new RelayCommand(OnCancel);
            StartProcessingCommand = new RelayCommand(OnStartProcessing);

            Init(imageList, classInfo);
        }


        private void OnCancel()
        {
            // Sends the same message as a started job, but with Flag false, so the receiver can
            // tell a cancel from a start.
            Messenger.Default.Send(new ProjectMessage() { Flag = false, Order = Order.WorkSpaceCompulsion });
        }


        private void OnStartProcessing()
        {
            // Reaches the main window's view model for the model center and GPU list. A missing
            // view model or model center is logged, and nothing is queued.
            var mainViewModel = System.Windows.Application.Current.MainWindow.DataContext as MainWindowViewModel;
            if (mainViewModel == null)
            {
                Logger.Error("[Label Noise Detection] Main view model is null.");
                return;
            }

            if (mainViewModel.ModelCenter == null)
            {
                Logger.Error("[Label Noise Detection] Model center is null.");
                return;
            }

            var GPUCount = mainViewModel.Project.AvailableGPUList.Count;
            if (0 == GPUCount)
            {
                DialogHelper.Instance.ShowWarning(MessageKeyIgnored.CannotFindCapableGPU);
                return;
            }

            var modelCenter = mainViewModel.ModelCenter;

            // Only one label noise task may be waiting or running at a time. Otherwise a warning
            // is shown and no job is added.
            if (modelCenter.GetIsLabelNoiseTaskProcessingList() == true || modelCenter.GetIsLabelNoiseTaskWaitingList() == true)
            {
                DialogHelper.Instance.ShowWarning(MessageKeyIgnored.ExistLabelNoiseTask);
                return;
            }

            // The priority question is asked only when other tasks are waiting. A dismissed dialog
            // returns null, which counts as no.
            bool isHigherPriority = false;
            if (modelCenter.GetCountTaskWaiting() > 0)
            {
                var result = DialogHelper.Instance.ShowYesNoDialog(MessageKeyIgnored.WhetherTopPriorityLabelNoiseTask);
                isHigherPriority = result ?? false;
            }

            // Options are checked in the order All, TrainVal, Test, so the first checked one wins.
            // If none is checked, the job carries TargetSet.None.
            var targetDataSet = LabelNoiseDetectionModel.TargetSet.None;
            if (IsCheckedAll)
                targetDataSet = LabelNoiseDetectionModel.TargetSet.All;
            else if (IsCheckedTrainVal)
                targetDataSet = LabelNoiseDetectionModel.TargetSet.TrainVal;
            else if (IsCheckedTest)
                targetDataSet = LabelNoiseDetectionModel.TargetSet.Test;

            string dllPath;
            // Normal wins if both capacity boxes are checked. If neither is checked, Capacity is
            // None.
            modelCenter.AddLabelNoiseDetectionJob(new LabelNoiseDetectionModel()
            {
                ProjectKey = ProjectKey,
                TargetDataSet = targetDataSet,
                Capacity = IsCheckedNormal ? LabelNoiseDetectionModel.ModelCapacity.Normal : (IsCheckedLarge ? LabelNoiseDetectionModel.ModelCapacity.Large : LabelNoiseDetectionModel.ModelCapacity.None),
                IsHigherPriority = isHigherPriority
            }, out dllPath);

            Messenger.Default.Send(new ProjectMessage() { Flag = true, Order = Order.WorkSpaceCompulsion });
        }


        /// <summary>
        /// Starts with both capacities allowed and lowers them row by row: a count under 100 rules
        /// out both, and a count under 200 rules out Large. For example, rows with 150 and 250
        /// images give Normal, and any row with 80 gives None.
        /// </summary>
        private LabelNoiseDetectionModel.ModelCapacity GetMaxRunnableCapacityForTargetSet(LabelNoiseDetectionModel.TargetSet targetSet)
        {
            bool isNormalRunnable = true;
            bool isLargeRunnable = true;

            Func<int, bool> UpdateIsRunnable = (count) =>
            {
                bool isFinding = false;

                if (count < ImageCountPerClass4Normal)
                {
                    isNormalRunnable = false;
                    isLargeRunnable = false;
                    isFinding = true;
                }
                else if (count < ImageCountPerClass4Large)
                {
                    isLargeRunnable = false;
                }

                return isFinding;
            };
            // Once a row falls below the Normal threshold both flags are false and no later row
            // can change the result, so the loop stops there.
            foreach (var element in _classCountList)
            {
                if (LabelNoiseDetectionModel.TargetSet.All == targetSet)
                {
                    if (UpdateIsRunnable(element.AllCount))
                    {
                        break;
                    }
                }
                else if (LabelNoiseDetectionModel.TargetSet.TrainVal == targetSet)
                {
                    if (UpdateIsRunnable(element.TrainValCount))
                    {
                        break;
                    }
                }
                else if (LabelNoiseDetectionModel.TargetSet.Test == targetSet)
                {
                    if (UpdateIsRunnable(element.TestCount))
                    {
                        break;
                    }
                }
            }

            // Large is checked first; isLargeRunnable can only stay true while isNormalRunnable is
            // also true.
            if (isLargeRunnable)
                return LabelNoiseDetectionModel.ModelCapacity.Large;
            else if (isNormalRunnable)
                return LabelNoiseDetectionModel.ModelCapacity.Normal;

            return LabelNoiseDetectionModel.ModelCapacity.None;
        }


        private void Init(List<ImageModel> imageList, ClassInfoModel classInfo)
        {
            // Without class info or a class list, the method returns before building
            // _classCountList, leaving the counts and enabled flags unset.
            if (classInfo == null) { Logger.Error("class info is null"); return; }
            if (classInfo.ClassList == null) { Logger.Error("class list is null"); return; }

            _classCountList = new List<ClassCountInfo>();
            // Maps each class PrimaryKey to its row for counting. Dictionary.Add throws if two
            // classes share a key.
            var imageCountPerClass = new Dictionary<Guid, ClassCountInfo>();

            var classCountInfo_Total = new ClassCountInfo("Total");
            _classCountList.Add(classCountInfo_Total);

            foreach (var classModel in classInfo.ClassList)
            {
                var newClass = new ClassCountInfo(classModel.Name);
                _classCountList.Add(newClass);
                imageCountPerClass.Add(classModel.PrimaryKey, newClass);
            }
            // The source is bound before counting; the counts reach the view later through
            // Count4Display.
            ClassCountListSource.Source = _classCountList;

            foreach (var image in imageList)
            {
                // Skips images with no selected class, and images whose class key is not in the
                // class list.
                if (image != null && image.SelectedClass != null && image.SelectedClass.PrimaryKey != null &&
                    imageCountPerClass.TryGetValue(image.SelectedClass.PrimaryKey, out var classCountInfo))
                {
                    // Train and Validation images share one count, and images in any other set are
                    // not counted. The Total row is incremented alongside each class row.
                    if (ImageSet.Train == image.Set || ImageSet.Validation == image.Set)
                    {
                        classCountInfo.TrainValCount++;
                        classCountInfo_Total.TrainValCount++;
                    }
                    else if (ImageSet.Test == image.Set)
                    {
                        classCountInfo.TestCount++;
                        classCountInfo_Total.TestCount++;
                    }
                }
            }

            IsEnabledTrainVal = LabelNoiseDetectionModel.ModelCapacity.None != GetMaxRunnableCapacityForTargetSet(LabelNoiseDetectionModel.TargetSet.TrainVal);
            IsEnabledTest = LabelNoiseDetectionModel.ModelCapacity.None != GetMaxRunnableCapacityForTargetSet(LabelNoiseDetectionModel.TargetSet.Test);

            VisibilityNoTrainValData = IsEnabledTrainVal ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
            VisibilityNoTestData = IsEnabledTest ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;

            // All is the set checked at start, so its capacity and counts are applied at the end
            // of construction.
            UpdateClassCountCapacity(LabelNoiseDetectionModel.TargetSet.All);
        }


        /// <summary>
        /// Warns and returns false when even the All set cannot reach Normal capacity.
        /// </summary>
        public bool PostCheckException()
        {
            if (!IsThereRunnableTargetSet)
            {
                DialogHelper.Instance.ShowWarning(MessageKeyIgnored.CannotRunLabelNoiseDectection);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Needs no instance. Fewer than MinClassCount classes, or any image with an invalid file,
        /// produces a warning and returns false.
        /// </summary>
        public static bool PreChekcException(int classCount, List<ImageModel> imageList)
        {
            if (classCount < MinClassCount)
            {
                DialogHelper.Instance.ShowWarning(MessageKeyIgnored.InsufficientNumberOfClasses);
                return false;
            }

            if (imageList.Any(element => element.ImageFiles.Any(item => !item.IsValid)))
            {
                DialogHelper.Instance.ShowWarning(MessageKeyIgnored.None, TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2011"));
                return false;
            }

            return true;
        }


        private void UpdateClassCountCapacity(LabelNoiseDetectionModel.TargetSet targetSet)
        {
            // None leaves IsEnabledLarge and IsCheckedNormal as they were. Normal disables Large
            // and checks Normal. Large re-enables the Large option.
            var maxRunnableCapacity = GetMaxRunnableCapacityForTargetSet(targetSet);
            switch (maxRunnableCapacity)
            {
                case LabelNoiseDetectionModel.ModelCapacity.Normal:
                    IsEnabledLarge = false;
                    IsCheckedNormal = true;
                    break;
                case LabelNoiseDetectionModel.ModelCapacity.Large:
                    IsEnabledLarge = true;
                    break;
            }

            // Copies the count for the chosen set into Count4Display on every row, Total included.
            if (LabelNoiseDetectionModel.TargetSet.All == targetSet)
            {
                foreach (var classCountInfo in _classCountList)
                {
                    classCountInfo.Count4Display = classCountInfo.AllCount;
                }
            }
            else if (LabelNoiseDetectionModel.TargetSet.TrainVal == targetSet)
            {
                foreach (var classCountInfo in _classCountList)
                {
                    classCountInfo.Count4Display = classCountInfo.TrainValCount;
                }
            }
            else if (LabelNoiseDetectionModel.TargetSet.Test == targetSet)
            {
                foreach (var classCountInfo in _classCountList)
                {
                    classCountInfo.Count4Display = classCountInfo.TestCount;
                }
            }
        }


        /// <summary>
        /// One row of the count table. AllCount is derived as TrainValCount + TestCount, so 60
        /// train/validation and 45 test images show 105. Only Count4Display raises change
        /// notifications.
        /// </summary>
        public class ClassCountInfo : BaseViewModel
        {
            public int TrainValCount { get; set; } = 0;
            public int TestCount { get; set; } = 0;
            public ClassCountInfo(string className) { ClassName = className; }
            public string ClassName { get; set; }
            public int AllCount
            {
                get { return TrainValCount + TestCount; }
            }

            private int _count4Display;
            public int Count4Display
            {
                get => _count4Display;
                set
                {
                    _count4Display = value;
                    RaisePropertyChanged(nameof(Count4Display));
                }
            }
        }
    }
}
