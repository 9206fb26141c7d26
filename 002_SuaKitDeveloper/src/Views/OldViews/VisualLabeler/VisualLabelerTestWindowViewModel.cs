/*
 * Runs a selected trained model over a list of images inside a WPF dialog and shows progress, a
 * log line per image, elapsed time and mean time per image. The constructor prepares the model's
 * classes and network data, and testing starts only when the view's Loaded command fires.
 * StartTesting checks the model file, starts a one-second timer, then on a background task creates
 * the wrapper and passes each image in order to Evaluate, which pushes progress and log updates
 * through the dispatcher. When the run ends, results are copied back onto matching ImageList
 * entries by file name. The IsDone and IsExit flags are shared by the loop, Evaluate and the
 * Closing handler, so closing early stops the loop.
 */
using Dragablz;
using Dragablz.Dockablz;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using TalmeVo;
using TalmeVo;
using TalmeVo.Localization;
using CyteVel.Properties;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace CyteVel.Views.OldViews.VisualLabeler
{
    /// <summary>
    /// View and the log TextBox are set only in OnLoadedView, so the view must bind
    /// LoadedViewCommand before any testing or logging can happen.
    /// </summary>
    public class VisualLabelerTestWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// KeyDown 이벤트 처리용 Command
        /// </summary>
        public RelayCommand<KeyEventArgs> PreviewKeyDownCommand { get; private set; }
        
        /// <summary>
        /// Closes without setting DialogResult; OnClosing then decides whether the user must
        /// confirm.
        /// </summary>
        public RelayCommand<object> ExitCommand { get; private set; }

        /// <summary>
        /// Closes with DialogResult true; Return and Space also reach it through OnPreviewKeyDown.
        /// </summary>
        public RelayCommand<object> OkCommand { get; private set; }

        /// <summary>
        /// Takes the window's Closing event args so a close during a running test can be cancelled.
        /// </summary>
        public RelayCommand<CancelEventArgs> ClosingCommand { get; private set; }

        public RelayCommand<RoutedEventArgs> LoadedViewCommand { get; private set; }

        /// <summary>
        /// Percent of images processed, 0 to 100, written on the UI thread by UpdateProgress.
        /// </summary>
        private int _progressRate;

        public int ProgressRate
        {
            get => _progressRate;
            set
            {
                _progressRate = value;
                RaisePropertyChanged("ProgressRate");
            }
        }

        private CollectionViewSource _modelListSource;

        public CollectionViewSource ModelListSource
        {
            get => _modelListSource;
            set
            {
                _modelListSource = value;
                RaisePropertyChanged("ModelListSource");
            }
        }

        /// <summary>
        /// Made visible, and ExitVisibility collapsed, only when the run finishes without a user
        /// exit.
        /// </summary>
        private Visibility _okVisibility = Visibility.Collapsed;

        public Visibility OkVisibility
        {
            get => _okVisibility;
            set
            {
                _okVisibility = value;
                RaisePropertyChanged("OkVisibility");
            }
        }

        private Visibility _exitVisibility = Visibility.Visible;

        public Visibility ExitVisibility
        {
            get => _exitVisibility;
            set
            {
                _exitVisibility = value;
                RaisePropertyChanged("ExitVisibility");
            }
        }

        private Visibility _exitAllVisibility = Visibility.Collapsed;

        public Visibility ExitAllVisibility
        {
            get => _exitAllVisibility;
            set
            {
                _exitAllVisibility = value;
                RaisePropertyChanged("ExitAllVisibility");
            }
        }

        /// <summary>
        /// Elapsed time text, refreshed each second by the timer as days, hours:minutes:seconds.
        /// </summary>
        private string _runningTime;

        public string RunningTime
        {
            get => _runningTime;
            set
            {
                _runningTime = value;
                RaisePropertyChanged("RunningTime");
            }
        }

        /// <summary>
        /// Stays "0ms" until Evaluate reaches the last image or sees IsExit.
        /// </summary>
        private string _meanTime = "0ms";

        /// <summary>
        /// RunningTime의 평균값
        /// </summary>
        public string MeanTime
        {
            get => _meanTime;
            set
            {
                _meanTime = value;
                RaisePropertyChanged("MeanTime");
            }
        }

        /// <summary>
        /// Shown as "[done/total]"; StartTesting sets it to "[0/N]" before the first image.
        /// </summary>
        private string _progressText;

        public string ProgressText
        {
            get => _progressText;
            set
            {
                _progressText = value;
                RaisePropertyChanged("ProgressText");
            }
        }

        private ulong _gpuId = 0;

        /// <summary>
        /// Looked up by the name "lbLogs" in the loaded view; UpdateLog writes to it for every
        /// image.
        /// </summary>
        private TextBox _lbLogsTextBox = null;

        private TrainModel _selectedModel = null;

        /// <summary>
        /// Holds the selected model's own class list after the constructor has copied MinScore
        /// values into it.
        /// </summary>
        private IList<ClassModel> _classList;

        public IList<ImageModel> ImageList { get; set; }

        public ProjectInfoModel ProjectInfo { get; set; }

        public VisualLabelerTestWindowViewModel(ProjectInfoModel projectInfo, IList<ImageModel> imageList, IList<ClassModel> classList,
            ulong gpuId, TrainModel selectedModel)
        {
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown);
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            ExitCommand = new RelayCommand<object>(OnExit);
            OkCommand = new RelayCommand<object>(OnOk);
            ClosingCommand = new RelayCommand<CancelEventArgs>(OnClosing);
            ProjectInfo = projectInfo;

            // imageList must not be empty, because Max and imageList[0] throw on an empty list.
            int maxWidth = imageList.Select(i => i.ImageWidth).Max();
            int maxHeight = imageList.Select(i => i.ImageHeight).Max();
            int channel = imageList[0].ImageChannel;

            _networkData = NetworkDataModel.GetNetworkDataModel(imageList, projectInfo);

            ImageList = imageList;
            _gpuId = gpuId;

            _selectedModel = selectedModel;
            // Model classes are matched to the passed classes by PrimaryKey; a model class with no
            // match keeps its own MinScore.
            foreach (var item in _selectedModel.ClassList)
            {
                var clz = classList.FirstOrDefault(c => c.PrimaryKey.Equals(item.PrimaryKey));
                if (clz != null) item.MinScore = clz.MinScore;
            }
            _classList = _selectedModel.ClassList;

            // The model list offers only the one selected model.
            ModelListSource = new CollectionViewSource
            {
                Source = new List<TrainModel>() { selectedModel },
            };
        }

        /// <summary>
        /// Cast to MetroWindow wherever the dialog is closed.
        /// </summary>
        public FrameworkElement View { get; set; }

        private VisualLabelerTrainerWrapper _evaluatorWrapper = null;

        /// <summary>
        /// 테스트 완료 여부. done일 때 Task 종료됨
        /// </summary>
        private bool IsDone { get; set; }
        /// <summary>
        /// 사용자 강제 종료 여부. true일 때 UI 종료됨
        /// </summary>
        private bool IsExit { get; set; }

        /// <summary>
        /// Makes snapshot lists of images and classes for the wrapper parameter, while the loop
        /// itself indexes ImageList.
        /// </summary>
        private async Task StartTesting()
        {
            List<ImageModel> imageList = ImageList.ToList();
            List<ClassModel> classList = _classList.ToList();
            ProgressText = "[0/" + ImageList.Count().ToString() + "]";

            // The GPU comes from the model's selected device, or 0 when none is selected.
            ulong gpuId = 0;

            IList<ImageModel> imageResults = new List<ImageModel>();
            TrainModel selectedModel = _selectedModel;

            // CreateTestTimer returns at once if a timer already exists.
            await CreateTestTimer();
            selectedModel.ClassList = new ObservableCollection<ClassModel>(classList);
            gpuId = (ulong)(selectedModel.TrainParameter.SelectedGpuDevice != null
                ? selectedModel.TrainParameter.SelectedGpuDevice.DeviceId
                : 0);

            // The model file path is ProjectPath\ProjectName\Model\ModelName; BaseModelPath below
            // is built the same way.
            var baseModelPath = ProjectInfo.ProjectPath + 
                "\\" + ProjectInfo.ProjectName + 
                "\\Model\\" + 
                selectedModel.ModelName;

            try
            {
                // IsDone is set before Close so that OnClosing skips its confirmation prompt and
                // the dialog ends with DialogResult false.
                if (!System.IO.File.Exists(baseModelPath))
                {
                    OldDialogHelper.Alert(347);
                    this.IsDone = true;
                    var win = (MetroWindow)this.View;
                    win.DialogResult = false;
                    win.Close();
                    return;
                }
            }
            catch (Exception e)
            {
                // On an exception the error is logged and the method returns, leaving the dialog
                // open.
                Logger.Error(e.Message, null);
                return;
            }

            // SINGLE input with ImageCount 1 matches the loop, which hands the wrapper one image
            // per Evaluate call.
            var parameter = new TrainerDataModel
            {
                InputDataType = InputDataType.SINGLE,
                ImageCount = 1,
                TrainInfo = selectedModel,
                ImageList = imageList,
                ClassList = classList,
                ClassCount = classList.Count,
                GpuId = gpuId,
                ModelSavePath = "",
                BaseModelPath = ProjectInfo.ProjectPath +
                "\\" + ProjectInfo.ProjectName +
                "\\Model\\" + selectedModel.ModelName,
                NetWorkData = _networkData,
            };

            // Wrapper creation and the image loop run off the UI thread; every UI change inside
            // goes through the dispatcher.
            await Task.Run(async () =>
            {
                _evaluatorWrapper = new VisualLabelerTrainerWrapper(parameter, CurrentCulture);
                // If the wrapper could not be created, an alert is shown and the dialog closes
                // with DialogResult false on the UI thread.
                if (!_evaluatorWrapper.IsCreated)
                {
                    await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        OldDialogHelper.Alert(531);
                        this.IsDone = true;
                        var win = (MetroWindow)this.View;
                        win.DialogResult = false;
                        win.Close();
                    });
                    return;
                }

                Logger.Info("Evaluate Loop Start!");
                DateTime startTime = DateTime.Now;
                // The flags are checked before each image, so a close request takes effect only
                // after the image being evaluated finishes.
                for(int i=0; i < ImageList.Count; i++) 
                {
                    if(IsDone || IsExit)
                    {
                        Logger.Info("Done Evaluate.");
                        await DisposeTimerAsync();
                        break;
                    }
                    await Evaluate(selectedModel, _evaluatorWrapper, ImageList[i],1, ImageList.Count, i, startTime);
                }
                // ImageResults is read after the loop ends, including after an early break.
                imageResults = _evaluatorWrapper.ImageResults;
                _evaluatorWrapper.Dispose();
            });

            // Copying onto ImageList happens on the UI thread because those image models are bound
            // to the view.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if(imageResults != null) 
                {
                    for (int i = 0; i < imageResults.Count; i++)
                    {
                        var original = imageResults[i];
                        // First throws if no image in ImageList has the same first file name.
                        var result = ImageList.First(img => img.ImageFiles[0].FileName.Equals(original.ImageFiles[0].FileName)); // unlabeled images are not evaluated

                        result.IsTested = true;
                        result.DetectedLabels = original.DetectedLabels;
                    }
                }
            });

            // IsDone without IsExit means Evaluate reached the last image; the dialog then closes
            // with DialogResult true at Background priority, and any exception from closing is
            // ignored.
            if (IsDone && !IsExit)
            {
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    OkVisibility = Visibility.Visible;
                    ExitVisibility = Visibility.Collapsed;
                    try
                    {
                        MetroWindow win = (MetroWindow)this.View;
                        win.DialogResult = true;
                        win.Close();
                    }
                    catch (Exception)
                    {
                    }
                }, DispatcherPriority.Background);
            }
            else
            {
                // Marks the run finished so a later Closing does not ask for confirmation.
                IsDone = true;
            }
        }

        /// <summary>
        /// 모델 평가 메소드, 모델 평가가 끝난 후 ui data 갱신
        /// </summary>
        /// <param name="currentModel">모델 평가를 수행할 모델</param>
        /// <param name="evaluatorWrapper">모델 평가를 수행할 evaluator wrapper</param>
        private async Task Evaluate(TrainModel currentModel, VisualLabelerTrainerWrapper evaluatorWrapper, ImageModel imageItem,
            int groupCount, int imageCount, int idx, DateTime now)
        {
            // idx is zero-based; currentImageNum is the one-based count shown to the user.
            int currentImageNum = idx + 1;

            await Task.Run(() =>
            {
                // Images whose selected class is Unlabeled are not passed to the wrapper, but they
                // are still logged and counted in progress.
                if((imageItem.SelectedClass != null) && (imageItem.SelectedClass.ClassType == ClassType.Unlabeled)) return;
                evaluatorWrapper.Evaluate(imageItem, currentImageNum);
            });

            currentModel.TestCount = currentImageNum;
            await UpdateLog(
                String.Format("[{0}] {1} ",
                DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                imageItem.ImageFiles[0].FilePath));

            // StartTesting passes groupCount 1, so the offset is 0: with idx 4 of 10 images,
            // currentImageNum is 5, percent is 5 / 10 * 100 = 50 and the text is "[5/10]".
            double percent = (double)(currentImageNum + (groupCount - 1)) / (double)imageCount * 100.0;
            await UpdateProgress((int)percent);
            await UpdateProgressText(String.Format("[{0}/{1}]",
                currentImageNum + (groupCount - 1), imageCount));

            // With 10 images and groupCount 1, the last image is idx 9 (9 == 9). The mean divides
            // time since the loop start by the total image count, not by the images done, so 2000
            // ms over 10 images gives "200.00ms".
            if (IsExit || idx + (groupCount - 1) == imageCount - 1)
            {
                TimeSpan endTime = DateTime.Now.Subtract(now);
                double avg = endTime.TotalMilliseconds / imageCount;

                await Application.Current.Dispatcher.InvokeAsync(() => MeanTime = String.Format(String.Format("{0:F2}ms", avg)));

                await DisposeTimerAsync();
                IsDone = true;
                if (_evaluatorWrapper != null)
                {
                    _evaluatorWrapper.Dispose();
                }
            }
        }

        /// <summary>
        /// Each Update helper awaits the dispatcher call, so the property is set on the UI thread
        /// before the next image starts.
        /// </summary>
        private async Task UpdateProgress(int rate)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                ProgressRate = rate;
            });
        }

        private async Task UpdateProgressText(string text)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                ProgressText = text;
            });
        }

        /// <summary>
        /// Appends one line and scrolls to the end so the newest entry stays visible.
        /// </summary>
        private async Task UpdateLog(string log)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                _lbLogsTextBox.AppendText(log + Environment.NewLine);
                _lbLogsTextBox.ScrollToEnd();
            });
        }

        /// <summary>
        /// Can run more than once per test, because later calls find _timer null and do nothing.
        /// Clearing _startTime stops an already queued Elapsed callback from updating RunningTime.
        /// </summary>
        private async Task DisposeTimerAsync()
        {
            await Task.Run(() =>
            {
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
                }
                if (_startTime != null)
                {
                    _startTime = null;
                }
            });
        }

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so the handler dispatches to the UI thread. As an
        /// example, 1 day 2 h 3 min 4 s formats as "01, 02:03:04".
        /// </summary>
        private async Task CreateTestTimer()
        {
            if (_timer != null) return;

            await Task.Run(() =>
            {
                _timer = new System.Timers.Timer();
                _timer.Interval = 1000;
                _startTime = DateTime.Now;
                _timer.Elapsed += async (sender, e) =>
                {
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        if (_startTime != null)
                        {
                            RunningTime = DateTime.Now.Subtract(_startTime.Value).ToString(@"dd\,\ hh\:mm\:ss");
                        }
                    });
                };
                _timer.Start();
            });
        }

        /// <summary>
        /// Uses the event's OriginalSource as the window, finds the log box, then starts testing;
        /// as an async void handler it is not awaited by its caller.
        /// </summary>
        private async void OnLoadedView(RoutedEventArgs e)
        {
            this.View = e.OriginalSource as FrameworkElement;
            _lbLogsTextBox = VisualTreeHelperUtil.FindVisualChildByName<TextBox>(View, "lbLogs");
            await StartTesting();
        }

        /// <summary>
        /// While the test is not done, the user is asked to confirm, and a false answer cancels the
        /// close. Otherwise the timer is disposed and both flags are set, so the background loop
        /// stops at its next check.
        /// </summary>
        private async void OnClosing(object param)
        {
            CancelEventArgs cancelArgs = param as CancelEventArgs;
            if (!IsDone)
            {
                string title = LocalizationLib.GetLocalizaionString("String154");
                string content = LocalizationLib.GetLocalizaionString("String155");
                var result = OldDialogHelper.ShowDialog(title, content, true);

                if (result == false)
                {
                    cancelArgs.Cancel = true;
                    return;
                }
            }
            await DisposeTimerAsync();
            IsExit = true;
            IsDone = true;
            // Gives focus back to the main window once this dialog is closing.
            Application.Current.MainWindow.Focus();
        }

        /// <summary>
        /// Closing triggers OnClosing, which asks for confirmation if the test is still running.
        /// </summary>
        private void OnExit(object param)
        {
            ((MetroWindow)this.View).Close();
        }

        private void OnOk(object param)
        {
            MetroWindow win = (MetroWindow)this.View;
            win.DialogResult = true;
            win.Close();
        }

        /// <summary>
        /// Return or Space acts as OK, and Escape acts as Exit.
        /// </summary>
        private void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                case Key.Space:
                    OnOk(null);
                    break;
                case Key.Escape:
                    OnExit(null);
                    break;
            }
        }

        /// <summary>
        /// 모델 테스트 진행률에 따른 테스트 ui view 갱신용 timer object
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// 테스트 진행 시간을 알기 위한 시작 시간
        /// </summary>
        private DateTime? _startTime;

        /// <summary>
        /// Built once in the constructor from the image list and project info, and passed to the
        /// wrapper as NetWorkData.
        /// </summary>
        private NetworkDataModel _networkData;
    }
}
