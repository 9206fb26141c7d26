/*
 * Runs a queue of reserved training jobs one at a time for the visual labeler or t-SNE modes,
 * driving a native trainer wrapper and showing its progress in bound properties, a log text box
 * and a loss plot. OnLoadedView finds the named controls and starts the first reservation.
 * StartTraining resets the UI, clones the job's train info, builds a TrainerDataModel, creates the
 * trainer and subscribes to its TrainMessagePushing event. Each message passes through
 * ProcessingTrain, which handles one message at a time under a static semaphore, to
 * ProcessingTrainByState, which dispatches on the message state. On completion the saved models
 * are appended to the result lists and TrainNext advances _currentTrainIndex. UI work is
 * marshalled through the application dispatcher, and stop requests only set IsExit, which the next
 * incoming message turns into a StopTrain call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DalmeDor.Utility;
using System.Threading;
using System.Windows.Threading;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using DalmeDor.Model;
using DalmeDor.Model.OldData;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using OxyPlot.Wpf;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Legends;
using System.Timers;
using System.ComponentModel;
using MahApps.Metro.Controls;
using GalaSoft.MvvmLight.Command;
using TalmeVo;
using TalmeVo.Localization;
using CyteVel.Views.OldViews.VisualLabeler;
using CyteVel.Views.OldViews.FeatureVisualizer;

using CyteVel.ViewModels.Base;

namespace CyteVel.Views.OldViews.Trainers
{
    /// <summary>
    /// Expects its View to be a MetroWindow that contains controls named lbLogs, trainGraph and
    /// trainReserveDataGrid; those lookups happen in OnLoadedView, and everything that draws or
    /// logs depends on them.
    /// </summary>
    public class TrainWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for Num, copied from the running reservation's Num in UpdateTrainReserve.
        /// </summary>
        private int _num;
        private int _total;
        /// <summary>
        /// Integer percent from 0 to 100, truncated from a double in InvokeRun and InvokeRunTsne,
        /// and forced to 100 on save or error.
        /// </summary>
        private int _progressRate;
        private string _trainTime;
        private string _remainTime;
        private TrainReserveModel _selectedTrainReserve;
        private IList<TrainReserveModel> _trainReserveList;
        private CollectionViewSource _trainListSource;
        /// <summary>
        /// Null means no timer is running: set when the timer is created on START and cleared by
        /// DisposeTimer. The remaining-time estimates read its Value.
        /// </summary>
        private DateTime? _startTime;
        /// <summary>
        /// One timer per job. CreateTrainTimer returns early while this is non-null, so
        /// DisposeTimer must null it before the next job's START can create a new one.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// Wall-clock start of the current Training call. InvokeCompleted reads it to compute
        /// TrainTime in the t-SNE and visual labeler modes.
        /// </summary>
        private DateTime _trainStartTime;
        /// <summary>
        /// The images handed to the trainer. InvokeCompleted also counts them and marks each one as
        /// trained.
        /// </summary>
        private List<ImageModel> _trainImageList;
        private List<ImageModel> _testImageList;
        private List<ImageModel> _allImageList;

        /// <summary>
        /// imageList is enumerated several times and must not be empty, because Max and the [0]
        /// index both throw on an empty sequence. tsneTrainModelList must be supplied in t-SNE
        /// mode, since completion adds to it.
        /// </summary>
        public TrainWindowViewModel(ProjectInfoModel projectInfo, IList<TrainReserveModel> trainReserveList, IEnumerable<ImageModel> imageList, IList<TrainModel> trainModelList, IList<TrainModel> tsneTrainModelList = null, bool isVisualLabeler = false, bool isTsne = false)
        {
            // Each command forwards to a private handler below. The window's XAML binds to these
            // properties, so they are created before anything else.
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown);
            StopCommand = new RelayCommand<object>(OnStop);
            StopAllCommand = new RelayCommand<object>(OnAllStop);
            OkCommand = new RelayCommand<object>(OnOk);
            ClosingCommand = new RelayCommand<CancelEventArgs>(OnClosing);
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);

            // The reservation list is kept by reference, not copied, so clearing it in OnOk or
            // EndTraining also empties the caller's list.
            _trainReserveList = trainReserveList;
            TrainModelList = trainModelList;
            _isVisualLabeler = isVisualLabeler;
            _isTsne = isTsne;

            // The visual labeler and t-SNE modes train on every image. Other modes keep only
            // images in the Train or Validation set, so Test images never reach the trainer.
            _trainImageList = (_isVisualLabeler || _isTsne) ? imageList.ToList() : imageList.Where(img => img.Set == ImageSet.Train || img.Set == ImageSet.Validation).ToList();
            _testImageList = imageList.Where(img => img.Set == ImageSet.Test).ToList(); //테스트는 지원하지 않으므로 사용 안됨.
            _allImageList = imageList.ToList();

            ProjectInfo = projectInfo;
            TsneTrainModelList = tsneTrainModelList;

            TrainListSource = new CollectionViewSource();
            TrainListSource.Source = _trainReserveList;
            // Total is fixed at construction; it does not shrink when the list is cleared.
            Total = _trainReserveList.Count();

            // Becomes false only in OnClosing, when a close attempt is turned into a minimize.
            IsActive = true;

            int imgMaxWidth = imageList.Select(i => i.ImageWidth).Max();
            int imgMaxHeight = imageList.Select(i => i.ImageHeight).Max();
            int imgMaxChannel = imageList.ToList()[0].ImageChannel;

            // A single network description is built from all the images and shared by every job in
            // the queue; Training passes it to both the trainer data and the train info.
            _networkData = NetworkDataModel.GetNetworkDataModel(imageList, projectInfo);

            // By De Morgan this reads: (project is Classification or Detection, or visual labeler
            // mode) or t-SNE mode. For example, a Classification project hides the patch size and
            // stride fields. Any other project type outside those two modes keeps them visible.
            if (!(projectInfo.ProjectType != ProjectType.Classification && projectInfo.ProjectType != ProjectType.Detection && !_isVisualLabeler) || _isTsne)
            {
                PatchSizeVisibility = Visibility.Collapsed;
                StrideVisibility = Visibility.Collapsed;
            }

            // In t-SNE mode, perplexity is the only one of these settings that stays visible; the
            // class ratio, augmentation, validation ratio and learning type fields are collapsed.
            if (_isTsne)
            {
                ClassRatioVisibility = Visibility.Collapsed;
                AugmentationVisibility = Visibility.Collapsed;
                ValidationRatioVisibility = Visibility.Collapsed;
                LearningTypeVisibility = Visibility.Collapsed;
                PerplexityVisibility = Visibility.Visible;
            }
        }        

        public RelayCommand<KeyEventArgs> PreviewKeyDownCommand { get; private set; }                       // previewKeydown 이벤트
        public RelayCommand<object> StopAllCommand { get; private set; }               // 전체 중지 이벤트
        public RelayCommand<object> StopCommand { get; private set; }                       // TrainWindow의 중지 커맨드 이벤트
        public RelayCommand<object> OkCommand { get; private set; }                         // TrainWindow의 확인 커맨드 이벤트
        public RelayCommand<CancelEventArgs> ClosingCommand { get; private set; }       // TrainWindow의 Closing 이벤트
        public RelayCommand<RoutedEventArgs> LoadedViewCommand { get; private set; }    // TrainWindow의 Loaded 이벤트

        /// <summary>
        /// 현재 학습중인 인덱스.
        /// </summary>
        public int Num
        {
            get => _num;
            set
            {
                _num = value;
                RaisePropertyChanged(nameof(Num));
            }
        }

        /// <summary>
        /// 총 학습항목 갯수.
        /// </summary>
        public int Total
        {
            get => _total;
            set
            {
                _total = value;
                RaisePropertyChanged(nameof(Total));
            }
        }

        /// <summary>
        /// 학습 진행률.
        /// </summary>
        public int ProgressRate
        {
            get => _progressRate;
            set
            {
                _progressRate = value;
                RaisePropertyChanged(nameof(ProgressRate));
            }
        }

        /// <summary>
        /// Ok(종료버튼) 버튼 활성화여부.
        /// </summary>
        public bool IsEnabledOk
        {
            // Becomes true when the queue runs out, when the reservation list is emptied, or after
            // a non-GPU error. Once it is true, OnStop no longer stops anything.
            get => _isEnabledOk;
            set
            {
                _isEnabledOk = value;
                RaisePropertyChanged(nameof(IsEnabledOk));
            }
        }

        /// <summary>
        /// Exit(전체중지) 버튼 활성화여부.
        /// </summary>
        public bool IsEnabledExit
        {
            // Usually the inverse of IsEnabledOk. OnStop and OnAllStop clear it right away so the
            // stop buttons cannot be pressed twice.
            get => _isEnabledExit;
            set
            {
                _isEnabledExit = value;
                RaisePropertyChanged(nameof(IsEnabledExit));
            }
        }

        /// <summary>
        /// 학습 마침중인가..?
        /// </summary>
        public bool IsCompletingTraining
        {
            // True only while InvokeCompleted's synchronous body runs. OnStop checks it so that a
            // stop request is not raised during completion.
            get => _isCompletingTraining;
            set
            {
                _isCompletingTraining = value;
                RaisePropertyChanged(nameof(IsCompletingTraining));
            }
        }

        /// <summary>
        /// 학습완료된 시간 표시.
        /// </summary>
        public string TrainTime
        {
            get => _trainTime;
            set
            {
                _trainTime = value;
                RaisePropertyChanged(nameof(TrainTime));
            }
        }

        /// <summary>
        /// 학습 남은 시간 표시.
        /// </summary>
        public string RemainTime
        {
            get => _remainTime;
            set
            {
                _remainTime = value;
                RaisePropertyChanged(nameof(RemainTime));
            }
        }
        public TrainReserveModel SelectedTrainReserve
        {
            // UpdateTrainReserve sets this on the dispatcher and then scrolls the grid to its
            // SelectedItem.
            get => _selectedTrainReserve;
            set
            {
                _selectedTrainReserve = value;
                RaisePropertyChanged(nameof(SelectedTrainReserve));
            }
        }
        public CollectionViewSource TrainListSource
        {
            // Its Source is the same list instance as _trainReserveList.
            get => _trainListSource;
            set
            {
                _trainListSource = value;
                RaisePropertyChanged(nameof(TrainListSource));
            }
        }

        public Visibility PatchSizeVisibility
        {
            // The visibility properties below raise change notifications with literal names
            // instead of nameof, so a rename must update both places.
            get => _patchSizeVisibility;
            set
            {
                _patchSizeVisibility = value;
                RaisePropertyChanged("PatchSizeVisibility");
            }
        }
        public Visibility StrideVisibility
        {
            get => _strideVisibility;
            set
            {
                _strideVisibility = value;
                RaisePropertyChanged("StrideVisibility");
            }
        }
        public Visibility ValidationRatioVisibility
        {
            get => _validationRatioVisibility;
            set
            {
                _validationRatioVisibility = value;
                RaisePropertyChanged("ValidationRatioVisibility");
            }
        }
        public Visibility ClassRatioVisibility
        {
            get => _classRatioVisibility;
            set
            {
                _classRatioVisibility = value;
                RaisePropertyChanged("ClassRatioVisibility");
            }
        }
        public Visibility LearningTypeVisibility
        {
            get => _learningTypeVisibility;
            set
            {
                _learningTypeVisibility = value;
                RaisePropertyChanged("LearningTypeVisibility");
            }
        }
        public Visibility AugmentationVisibility
        {
            get => _augmentationVisibility;
            set
            {
                _augmentationVisibility = value;
                RaisePropertyChanged("AugmentationVisibility");
            }
        }
        public Visibility PerplexityVisibility
        {
            get => _perplexityVisibility;
            set
            {
                _perplexityVisibility = value;
                RaisePropertyChanged("PerplexityVisibility");
            }
        }

        /// <summary>
        /// Starting state: Exit is enabled and OK is disabled until the queue finishes or fails.
        /// </summary>
        private bool _isEnabledOk = false;
        private bool _isEnabledExit = true;
        private bool _isCompletingTraining = false;

        private Visibility _patchSizeVisibility = Visibility.Visible;
        private Visibility _strideVisibility = Visibility.Visible;
        private Visibility _validationRatioVisibility = Visibility.Visible;
        private Visibility _classRatioVisibility = Visibility.Visible;
        private Visibility _learningTypeVisibility = Visibility.Visible;
        private Visibility _augmentationVisibility = Visibility.Visible;
        /// <summary>
        /// Perplexity is the only setting hidden by default; the constructor shows it in t-SNE
        /// mode.
        /// </summary>
        private Visibility _perplexityVisibility = Visibility.Collapsed;

        /// <summary>
        /// Set true when a MODELSAVE message is handled and reset to false for each job in
        /// UpdateTrainReserve. InvokeCompleted records results and moves to the next job only when
        /// it is true.
        /// </summary>
        private bool IsCompleted { get; set; } = false;
        /// <summary>
        /// Stop request flag. ProcessingTrain checks it on every incoming message; EndStopping
        /// clears it when a job completes, and InvokeError sets it.
        /// </summary>
        private bool IsExit { get; set; } = false;

        /// <summary>
        /// Rebuilt for each job by InitPlotModel. Series[0] is the loss line that InvokeCheckPoint
        /// appends to.
        /// </summary>
        private PlotModel _plotModel = null;
        /// <summary>
        /// Lets OnClosing allow a real close. It is set by OnOk, and by Training when the trainer
        /// could not be created.
        /// </summary>
        private bool _isOk = false;

        /// <summary>
        /// Static, so all instances share it. Training replaces it with a new one-slot semaphore
        /// for each job, and OnOk disposes it.
        /// </summary>
        private static SemaphoreSlim _semaphoreSlim = null;

        /// <summary>
        /// Index in _trainReserveList of the running job. OnAllStop moves it to the last index so
        /// that the next TrainNext ends the queue.
        /// </summary>
        public int _currentTrainIndex = 0;
        
        public bool IsActive = false;

        public TrainService TrainService { get; set; }
        public IList<TrainModel> TrainModelList { get; set; }   // 학습결과 목록
        public IList<TrainModel> TsneTrainModelList { get; set; }   // tsne 학습결과 목록
        public ProjectInfoModel ProjectInfo { get; set; }       // 프로젝트 정보
        /// <summary>
        /// These three controls are null until OnLoadedView finds them, so plotting, logging and
        /// grid scrolling require the view to be loaded first.
        /// </summary>
        private TextBox _lbLogsTextBox = null;
        private PlotView _trainGraph = null;
        private DataGrid _trainReserveDataGrid = null;

        /// <summary>
        /// Overwritten by every CHECKPOINT message. The t-SNE save and the completion log read the
        /// last values received.
        /// </summary>
        private double _bestEpoch = 0;
        private double _bestloss = 0;

        /// <summary>
        /// Reset for each job in InitTrain. Every handled MODELSAVE appends one entry, and
        /// InvokeCompleted turns each entry into a result row.
        /// </summary>
        private List<TrainSaveModel> _modelSaveList = null;

        private bool _isVisualLabeler = false;
        private bool _isTsne = false;

        private string _locale = string.Empty;

        public FrameworkElement View { get; set; }
        /// <summary>
        /// Resets the UI, prepares the job, waits briefly, then starts the trainer. The completion
        /// path later calls TrainNext, which calls this method again for the next reservation.
        /// </summary>
        private async Task StartTraining(TrainReserveModel trainReserve)
        {
            await UpdateCurrentTrainUI(trainReserve);
            TrainModel trainInfo = await InitTrain(trainReserve);

            // ui 활성화 시간 기다린 후 수행.
            await Task.Delay(800);

            // Training returns once the StartTrain call comes back. Progress after that arrives
            // through TrainMessagePushing events, not through this await.
            await Training(trainReserve, trainInfo);

            // 종료시 화면만 최종정리
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // An index equal to Count, or an emptied list (as after EndTraining), means
                // nothing is left to run, so only OK stays enabled.
                if (_currentTrainIndex == _trainReserveList.Count || _trainReserveList.Count == 0)
                {
                    IsEnabledOk = true;
                    IsEnabledExit = false;
                }
                else
                {
                    IsEnabledExit = true;
                }
                System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow;
            }, DispatcherPriority.Background);
        }


        private async Task TrainNext()
        {
            // The increment comes first; with 3 reservations, finishing index 2 makes it 3, which
            // is at least Count, so the queue ends with OK enabled instead of indexing past the
            // end.
            _currentTrainIndex++;
            if (_currentTrainIndex >= _trainReserveList.Count)
            {
                IsEnabledOk = true;
                IsEnabledExit = false;
                return;
            }
            await StartTraining(_trainReserveList[_currentTrainIndex]);
        }        

        /// <summary>
        /// UI초기화.
        /// </summary>
        /// <returns></returns>
        private async Task UpdateCurrentTrainUI(TrainReserveModel trainReserve)
        {
            // Resets the bound values for a new job. A zero TimeSpan is displayed as "00,
            // 00:00:00" in the dd, hh:mm:ss format.
            Console.WriteLine("UpdateCurrentTrainUI");

            await UpdateTrainReserve(trainReserve);
            await UpdateTrainTimeAsync(new TimeSpan());
            await UpdateRemainTimeAsync(new TimeSpan());
            await UpdateProgressAsync(0);
        }

        /// <summary>
        /// 학습을 시작하기 전 초기화.
        /// </summary>
        /// <returns></returns>
        private async Task<TrainModel> InitTrain(TrainReserveModel trainReserve)
        {
            // Both folders are created under ProjectPath\ProjectName if they are missing; the
            // Model folder is where saved models are moved later.
            var tempFolder = $"{ProjectInfo.ProjectPath}\\{ProjectInfo.ProjectName}\\Temp";
            var modelFolder = $"{ProjectInfo.ProjectPath}\\{ProjectInfo.ProjectName}\\Model";

            if (!Directory.Exists(tempFolder)) Directory.CreateDirectory(tempFolder);
            if (!Directory.Exists(modelFolder)) Directory.CreateDirectory(modelFolder);

            // Runs on the dispatcher because InitPlotModel assigns a new model to the PlotView
            // control.
            await Application.Current.Dispatcher.InvokeAsync(() => { InitPlotModel(); }, DispatcherPriority.Background);

            TrainModel trainInfo = trainReserve.TrainInfo.Clone(); // 이제 clone으로 현재 학습의 info를 얻음. 학습 도중 실행 중인 학습의 property를 실시간으로 변경할 수 있으므로.

            // Per-job state is reset here, so the END/COMPLETED guard fires once per job and
            // results from an earlier job are not added again.
            _modelSaveList = new List<TrainSaveModel>();
            _isEndInvoked = false;
            // The clone gets new collections, so checkpoints append to this job's own loss and
            // epoch history.
            trainInfo.Loss = new ObservableCollection<double>();
            trainInfo.Epochs = new ObservableCollection<double>();

            return trainInfo;
        }

        private async Task<ITrainer> GetTrainer(TrainerDataModel trainerData)
        {
            // Only the visual labeler and t-SNE flags produce a wrapper; if neither is set, null
            // is returned. Construction runs on a thread-pool thread.
            ITrainer trainer = null;

            await Task.Run(() =>
            {
                if (this._isVisualLabeler)
                {
                    trainer = new VisualLabelerTrainerWrapper(trainerData, this._locale);
                }
                else if (this._isTsne)
                {
                    trainer = new TsneTrainerWrapper(trainerData, this._locale);
                }
            });

            return trainer;
        }

        private NetworkDataModel _networkData;

        private string GetModelPath(ProjectType projectType, LearningType learningType, int networkCapacityIndex, string modelDir, TrainContinuousModel trainContinuous)
        {
            // A continuous run resumes from a model already in the project's Model folder. Other
            // runs start from a base weights folder under the application directory.
            if (learningType == LearningType.Continuous)
            {
                return Path.Combine(modelDir, trainContinuous.ModelName);
            }
            else
            {
                string modelPath = "";
                // Capacity picks the folder. For example, index 2 in a Detection project gives
                // BaseDirectory\weights\detection_large. An index outside 0 to 4 leaves the path
                // empty, and Path.Combine then returns BaseDirectory itself.
                switch (networkCapacityIndex)
                {
                    case 0: modelPath = @"weights\small"; break;
                    case 1: modelPath = @"weights\normal"; break;
                    case 2: modelPath = projectType == ProjectType.Detection ? @"weights\detection_large" : @"weights\large"; break;
                    case 3: modelPath = @"weights\extra_large"; break;
                    case 4: modelPath = @"weights\advanced"; break;
                }

                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, modelPath);
            }
        }

        private int GetUnlabeledRatio(List<ClassModel> classList)
        {
            // Only the first Unlabeled class counts; its Weight becomes the ratio, and 0 is used
            // when there is none.
            var unLabeled = classList.FirstOrDefault(c => c.ClassType == ClassType.Unlabeled);
            int unLabeledRatio = 0;
            if (unLabeled != null)
            {
                unLabeledRatio = unLabeled.Weight;
            }

            return unLabeledRatio;
        }

        private bool _isRunningStop = false;
        private bool _isEndInvoked = false;

        /// <summary>
        /// Plot 초기화
        /// </summary>
        private void InitPlotModel()
        {
            // A new model is built for each job, so the previous job's loss curve is discarded.
            // The legend is configured but IsLegendVisible hides it.
            _plotModel = new PlotModel();
            _plotModel.IsLegendVisible = false;
            _plotModel.Legends.Add(new Legend {
            LegendSymbolLength = 15,
            LegendOrientation = LegendOrientation.Horizontal,
            LegendPlacement = LegendPlacement.Outside,
            LegendPosition = LegendPosition.TopRight,
            LegendBackground = OxyColor.FromAColor(200, OxyColors.White),
            LegendBorder = OxyColors.Black });
            _plotModel.PlotAreaBorderColor = OxyColors.Gray;

            var xAxis = new LinearAxis();
            xAxis.Title = "Epochs";
            xAxis.TitleColor = OxyColors.Gray;
            xAxis.Position = AxisPosition.Bottom;
            xAxis.MajorGridlineStyle = LineStyle.Dot;
            xAxis.MinorGridlineStyle = LineStyle.Dot;
            xAxis.MajorGridlineColor = OxyColors.Gray;
            xAxis.TicklineColor = OxyColors.Gray;
            xAxis.TextColor = OxyColors.LightGray;
            // Zoom and pan are turned off on both axes, so the view stays fitted to the data as
            // points are added.
            xAxis.IsZoomEnabled = false;
            xAxis.IsPanEnabled = false;
            _plotModel.Axes.Add(xAxis);

            var yAxis = new LinearAxis();
            yAxis.MajorGridlineStyle = LineStyle.Dot;
            yAxis.MinorGridlineStyle = LineStyle.Dot;
            yAxis.MajorGridlineColor = OxyColors.Gray;
            yAxis.TicklineColor = OxyColors.Gray;
            yAxis.TextColor = OxyColors.LightGray;
            yAxis.Title = "";
            yAxis.IsZoomEnabled = false;
            yAxis.IsPanEnabled = false;
            _plotModel.Axes.Add(yAxis);

            _plotModel.PlotAreaBorderColor = OxyColors.Gray;

            // This is the only series. InvokeCheckPoint casts Series[0] to LineSeries, so adding
            // another series in front of it would break that cast.
            var line = new LineSeries();
            line.Title = "";
            line.StrokeThickness = 2;
            line.Color = OxyColors.OrangeRed;
            _plotModel.Series.Add(line);

            _trainGraph.Model = _plotModel;
        }

        /// <summary>
        /// 비동기 학습.
        /// </summary>
        /// <param name="trainInfo"></param>
        /// <returns></returns>
        private async Task Training(TrainReserveModel trainReserve, TrainModel trainInfo)
        {
            // Recorded before the trainer starts, so the computed TrainTime includes trainer
            // creation time.
            _trainStartTime = DateTime.Now;

            var trainParam = trainInfo.TrainParameter;
            var modelType = trainParam.ModelType;
            var classList = trainInfo.ClassList;
            var imageCount = ProjectInfo.ImageCountByGroup;
            // GPU 0 is used when no device is selected.
            var gpuId = (ulong)(trainParam.SelectedGpuDevice != null ? trainParam.SelectedGpuDevice.DeviceId : 0);
            string modelDir = $@"{ProjectInfo.ProjectPath}\{ProjectInfo.ProjectName}\Model";
            // t-SNE continues from the model named in the train info inside the project's Model
            // folder. The other modes use GetModelPath.
            var baseModelPath = _isTsne ? Path.Combine(modelDir, trainInfo.ModelName) : GetModelPath(ProjectInfo.ProjectType, trainParam.LearningType, trainParam.NetworkCapacity, modelDir, trainReserve.TrainContinuous);

            if (trainParam.LearningType == LearningType.Continuous)
            {
                // The parameters get a clone of the reservation's continuation settings instead of
                // sharing that object.
                trainParam.TrainContinuous = trainReserve.TrainContinuous.Clone();
            }

            var inputDataType = InputDataType.SINGLE;
            int unLabeledRatio = GetUnlabeledRatio(classList.ToList());
            // The visual labeler passes every class. Other modes pass only Normal classes and send
            // the Unlabeled class's weight separately. For example, with classes A and B (both
            // Normal) and Unlabeled with weight 30, ClassCount is 2 and UnLabeledRatio is 30.
            List<ClassModel> normalClassList = _isVisualLabeler ? classList.ToList() : classList.Where(c => c.ClassType == ClassType.Normal).ToList();

            var trainerData = new TrainerDataModel
            {
                InputDataType = inputDataType,
                TrainInfo = trainInfo,
                ImageList = this._trainImageList,
                ImageCount = imageCount,
                ClassList = normalClassList,
                ClassCount = normalClassList.Count,
                UnLabeledRatio = unLabeledRatio,
                ModelType = modelType,
                BaseModelPath = baseModelPath,
                ModelSavePath = modelDir,
                GpuId = gpuId,
                NetWorkData = _networkData
            };

            trainInfo.TrainNetwork = _networkData;

            var trainerWrapper = await GetTrainer(trainerData);

            // Setting _isOk first lets the Close inside EndTraining get past OnClosing instead of
            // being turned into a minimize.
            if (!trainerWrapper.IsCreated)
            {
                trainerWrapper = null;
                this._isOk = true;
                await EndTraining();
                return;
            }

            _bestEpoch = 0;

            // A new one-slot semaphore per job, so message handling for this job starts from a
            // free slot.
            _semaphoreSlim = new SemaphoreSlim(1, 1);

            await Task.Run(async () =>
            {
                try
                {
                    // The handler is attached before StartTrain, so messages raised while
                    // StartTrain runs, including START, are handled.
                    trainerWrapper.TrainMessagePushing += (s, args) => ProcessingTrain(args as TrainEventArgs, trainInfo, trainerWrapper);
                    trainerWrapper.StartTrain();
                }
                catch (Exception ex)
                {
                    // A failure to start is logged and the window is closed through EndTraining,
                    // which also clears the queue.
                    Logger.Info($"trainerWrapper.StartTrain() Error: {ex.Message}");
                    await this.EndTraining();
                }
            });
        }

        /// <summary>
        /// Event handler for every trainer message. It is async void, so nothing awaits it;
        /// exceptions from the state handlers are caught and logged here.
        /// </summary>
        private async void ProcessingTrain(TrainEventArgs trainMsgData, TrainModel trainInfo, ITrainer trainerWrapper)
        {
            // 종료 처리가 요청됨.
            if (IsExit && !trainerWrapper.IsDestroyed())
            {
                // A stop request is applied on the dispatcher thread. While IsExit stays true,
                // each later message calls StopTrain again until the trainer reports that it is
                // destroyed.
                await Application.Current.Dispatcher.InvokeAsync(() => {
                    Logger.Info($"Try stop train.");
                    trainerWrapper.StopTrain();
                });
            }
            // Only one message is processed at a time. A handler that posts Task.Run work returns
            // early, though, so that posted work can still overlap with the next message.
            await _semaphoreSlim.WaitAsync();

            try
            {
                ProcessingTrainByState(trainMsgData, trainInfo, trainerWrapper);
            }
            catch (Exception ex)
            {
                Logger.Error($"{ex.Message}");
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        private void ProcessingTrainByState(TrainEventArgs trainMsgData, TrainModel trainInfo, ITrainer trainerWrapper)
        {
            switch (trainMsgData.Stat)
            {
                case TrainStateType.START: // 훈련 시작
                    // The timer starts on the first START and is reused if it already exists; the
                    // RUN handlers need the _startTime it sets.
                    CreateTrainTimer();
                    // Log lines are prefixed with a local timestamp in yyyy/MM/dd HH:mm:ss form.
                    Task.Run(() => UpdateLog($"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] Start Learning"));
                    break;

                case TrainStateType.INFO: // 훈련 정보 메시지
                    Task.Run(() => UpdateLog($"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] {trainMsgData.InfoMsg}"));
                    break;

                case TrainStateType.RUN: // 훈련 중
                    InvokeRun(trainMsgData, trainerWrapper);
                    break;
                case TrainStateType.RUN_TSNE: // tsne train 중
                    InvokeRunTsne(trainMsgData, trainerWrapper);
                    break;
                case TrainStateType.CHECKPOINT: // 훈련 계산 완료 후 모델 저장 전 정보
                    InvokeCheckPoint(trainMsgData, trainInfo, trainerWrapper);
                    break;

                case TrainStateType.MODELSAVE: // 모델 저장 정보
                    // t-SNE results are read from the trainer as coordinates; other modes receive
                    // a model file path.
                    if (_isTsne)
                    {
                        InvokeTsneModelSave(trainMsgData, trainInfo, trainerWrapper);
                    }
                    else
                    {
                        InvokeModelSave(trainMsgData, trainInfo, trainerWrapper);
                    }
                    break;

                case TrainStateType.END: // 모든 훈련 종료 시
                case TrainStateType.COMPLETED:
                    if (_isEndInvoked) break; // the engine sends END and then COMPLETED: finish once
                    _isEndInvoked = true;
                    InvokeCompleted(trainMsgData, trainInfo, trainerWrapper);
                    break;

                // Errors do not set _isEndInvoked, so a later END or COMPLETED for the same job
                // still runs InvokeCompleted.
                case TrainStateType.ERROR: // 에러 발생
                    InvokeError(trainMsgData, trainInfo, trainerWrapper);
                    break;
            }
        }

        /// <summary>
        /// 예상치 못한 종료 or Exit버튼 클릭 시 훈련 종료 처리.
        /// </summary>
        /// <returns></returns>
        private async Task EndTraining()
        {
            // UI 관련 자원은 Dispatcher로...
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                ((Window)(View as MetroWindow)).Close();
                // The main window gets focus back because the training window is being closed.
                Application.Current.MainWindow.Focus();
                // Clearing the queue makes StartTraining's final check see Count 0, and TrainNext
                // stop at its bounds check.
                _trainReserveList.Clear();
            });
        }

        /// <summary>
        /// tsne 학습 단계별 진행률 표시
        /// </summary>
        /// <param name="trainMsgData"></param>
        /// <param name="trainerWrapper"></param>
        private void InvokeRunTsne(TrainEventArgs trainMsgData, ITrainer trainerWrapper)
        {
            // t-SNE reports stages, mapped onto fixed ranges: data preparation 0 to 10%,
            // initialization 10 to 95%, training 95 to 100%. For example, FVInitialization at
            // iteration 50 of 100 gives 10 + 0.5 × 85 = 52.5, which is shown as 52. An unknown
            // stage uses the plain ratio.
            double percent;

            if (trainMsgData.TsneInfoType == "dataPreparing")
            {
                percent = 0 + ((double)trainMsgData.Iteration / (double)trainMsgData.TotalIteration) * 10;
            }
            else if (trainMsgData.TsneInfoType == "FVInitialization")
            {
                percent = 10 + ((double)trainMsgData.Iteration / (double)trainMsgData.TotalIteration) * 85;
            }
            else if (trainMsgData.TsneInfoType == "doTrain")
            {
                percent = 95 + ((double)trainMsgData.Iteration / (double)trainMsgData.TotalIteration) * 5;
            }
            else
            {
                percent = ((double)trainMsgData.Iteration / (double)trainMsgData.TotalIteration) * 100;
            }

            Task.Run(async () =>
            {
                await Application.Current.Dispatcher.InvokeAsync(() => _plotModel.InvalidatePlot(true), DispatcherPriority.Background);
                await UpdateProgressAsync((int)percent);
                // Requires the timer set up on START; if _startTime is null, .Value throws inside
                // this task.
                var elapsed = DateTime.Now.Subtract(_startTime.Value);

                // The estimate scales elapsed time by 100/percent and subtracts the elapsed part.
                // For example, 60 s at 25% gives 240 s − 60 s = 180 s. Below 0.1% the estimate is
                // skipped and zero is shown, which avoids dividing by a near-zero percent.
                if (percent > 0.1)
                {                    
                    var remaining = TimeSpan.FromMilliseconds(((int)(elapsed.TotalMilliseconds * (100.0 / percent))) - elapsed.TotalMilliseconds);
                    await UpdateRemainTimeAsync(remaining);
                }
                else
                {
                    await UpdateRemainTimeAsync(new TimeSpan());
                }
            });
        }
        private void InvokeRun(TrainEventArgs trainMsgData, ITrainer trainerWrapper)
        {
            // The plain ratio of iterations. For example, 30 of 200 gives 15.0, shown as 15%.
            var percent = ((double)trainMsgData.Iteration / (double)trainMsgData.TotalIteration) * 100;

            Task.Run(async () =>
            {
                await Application.Current.Dispatcher.InvokeAsync(() => _plotModel.InvalidatePlot(true), DispatcherPriority.Background);
                await UpdateProgressAsync((int)percent);
                var elapsed = DateTime.Now.Subtract(_startTime.Value);

                if (percent > 0.1)
                {                    
                    var remaining = TimeSpan.FromMilliseconds(((int)(elapsed.TotalMilliseconds * (100.0 / percent))) - elapsed.TotalMilliseconds);
                    await UpdateRemainTimeAsync(remaining);
                }
                else
                {
                    await UpdateRemainTimeAsync(new TimeSpan());
                }
            });
        }

        private void InvokeCheckPoint(TrainEventArgs trainMsgData, TrainModel trainInfo, ITrainer trainerWrapper)
        {
            Task.Run(async () =>
            {
                // The train info collections and the plot are changed on the dispatcher, because
                // the plot belongs to the PlotView and the collections may be bound to the UI.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    trainInfo.Loss.Add(trainMsgData.CurrentValiLoss);
                    trainInfo.Epochs.Add(trainMsgData.CurrentEpoch);

                    // Plotting uses the epoch rounded to 3 places. A point is added only when it
                    // is beyond the largest x so far, so a repeated epoch is not drawn twice; for
                    // example, 2.0004 is skipped after 2.000. The Loss and Epochs lists above
                    // still receive every checkpoint.
                    var precisionEpoch = Math.Round(trainMsgData.CurrentEpoch, 3, MidpointRounding.AwayFromZero);

                    LineSeries plotLine = (LineSeries)_plotModel.Series[0];
                    var points = plotLine.Points;

                    var maxX = points.Count() > 0 ? points.Max(p => p.X) : 0;
                    if (maxX < precisionEpoch)
                    {
                        points.Add(new DataPoint(precisionEpoch, trainMsgData.CurrentValiLoss));
                        _plotModel.InvalidatePlot(true);
                    }

                }, DispatcherPriority.Background);

                // These are assigned after the dispatcher work has been awaited, outside the
                // semaphore, so a later checkpoint may already have overwritten them.
                _bestEpoch = trainMsgData.MinEpoch;
                _bestloss = trainMsgData.MinValiLoss;

                // Each value is right-aligned in 7 characters with 3 decimals, so 1.5 is written
                // as "  1.500".
                await UpdateLogAsync($"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] " +
                    $"epoch: {trainMsgData.CurrentEpoch,7:F3}, " +
                    $"loss: {trainMsgData.CurrentValiLoss,7:F3}, " +
                    $"best_epoch: {trainMsgData.MinEpoch,7:F3}, " +
                    $"best_loss: {trainMsgData.MinValiLoss,7:F3}");

                if (trainMsgData.IsLrDecay)
                {
                    await UpdateLogAsync($"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] Learning rate decay");
                }
            });
        }

        /// <summary>
        /// Helpers for the t-SNE save path. They let the Task.Run calls there take a method that
        /// returns a Task.
        /// </summary>
        private async Task LogModelSaveErrorAsync()
        {
            await UpdateLogAsync($"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}]Model save error");
        }
        private async Task LogTrainingCompletedAsync()
        {
            await UpdateLogAsync($"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] Completed Training " +
                $" best_loss: {_bestloss:F3}");
        }
        private async Task CompleteProgressAsync()
        {
            await UpdateProgressAsync(100);
        }
        /// <summary>
        /// Marks the job as having produced a model, which InvokeCompleted needs before it records
        /// results and moves on.
        /// </summary>
        private void InvokeModelSave(TrainEventArgs trainMsgData, TrainModel trainInfo, ITrainer trainerWrapper)
        {
            IsCompleted = true;

            var originPath = trainMsgData.ModelPath;
            var fileName = Path.GetFileName(originPath);
            var modelDir = $@"{ProjectInfo.ProjectPath}\{ProjectInfo.ProjectName}\Model";
            var desPath = Path.Combine(modelDir, Path.GetFileName(originPath));
            // The file is moved into the project's Model folder by copying with overwrite and then
            // deleting the source, using an exact string comparison of the two paths.
            if (desPath != originPath)
            {
                File.Copy(originPath, desPath, true);
                File.Delete(originPath);
            }

            //model 정보 업데이트
            trainInfo.ModelName = fileName;
            // Every saved model gets a new Guid; the save list entry copies it so that the result
            // row matches.
            trainInfo.Guid = Guid.NewGuid().ToString();
            trainInfo.BestEpoch = Math.Round(trainMsgData.MinEpoch, 3, MidpointRounding.AwayFromZero);
            trainInfo.BestLoss = trainMsgData.MinValiLoss;

            //saveModel 리스트에 추가
            var model = new TrainSaveModel();
            model.ModelName = fileName;
            model.Guid = trainInfo.Guid;
            model.BestEpoch = trainInfo.BestEpoch;
            model.BestLoss = trainInfo.BestLoss;

            // The standard modes keep the engine's own save time and elapsed time; t-SNE and the
            // visual labeler compute theirs in InvokeCompleted.
            if (!_isTsne && !_isVisualLabeler)
            {
                model.ModelSavedTime = trainMsgData.ModelSavedTime;
                model.TrainElapsedTime = trainMsgData.TrainElapsedTime;

                if (!string.IsNullOrEmpty(trainMsgData.TrainElapsedTime))
                {
                    // Expects "days, hh:mm:ss". For example, "1, 02:03:04" gives a TimeSpan of 1
                    // day, 2 h, 3 min, 4 s. A value that is not numeric makes int.Parse throw;
                    // ProcessingTrain's catch then logs it, and the model is not appended.
                    String[] timeArr = model.TrainElapsedTime.Trim().Split(',');
                    if (timeArr.Length > 1)
                    {
                        String[] hourMinSec = timeArr[1].Split(':');
                        if (hourMinSec.Length > 2)
                        {
                            model.TrainElapsedTimeSpan = new TimeSpan(int.Parse(timeArr[0]), int.Parse(hourMinSec[0]), int.Parse(hourMinSec[1]), int.Parse(hourMinSec[2]));
                        }
                    }
                }
            }

            // The entry is appended only after the file move and the time parsing have succeeded.
            _modelSaveList.Add(model);

            //UI 관련 객체에 최신화
            Task.Run(async () =>
            {
                await UpdateLogAsync($"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] Completed Training " +
                $" best_loss: {trainMsgData.MinValiLoss:F3}");
            });

            Task.Run(async () =>
            {
                await UpdateProgressAsync(100);
                await UpdateLogAsync($"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] End Learning");
            });
        }

        /// <summary>
        /// Reads the embedding from the t-SNE trainer instead of a model file. IsCompleted is set
        /// first, so even if reading fails, InvokeCompleted still advances the queue; with no save
        /// list entry, though, it adds no result row.
        /// </summary>
        private void InvokeTsneModelSave(TrainEventArgs trainMsgData, TrainModel trainInfo, ITrainer trainerWrapper)
        {
            this.IsCompleted = true;

            var floatArray = new FloatArray();
            var result = ((TsneTrainerWrapper)trainerWrapper).Trainer.GetTrainResult(floatArray);

            if (result != TalmeVo.Status.SUCCESS)
            {
                Task.Run(() => LogModelSaveErrorAsync());

                return;
            }

            List<TsneModel> tsneResults = new List<TsneModel>();
            // The array holds interleaved x, y pairs, and only odd positions counting from 1 start
            // a pair. For [x0, y0, x1, y1]: i = 0 maps image 0 to (x0, y0), and i = 2 gives
            // tempIndex 3, mapping image 3/2 = 1 to (a[2], a[3]).
            for (ulong i = 0; i < floatArray.GetLength(); i++)
            {
                int tempIndex = (int)i + 1;

                if (tempIndex % 2 == 1)
                {

                    tsneResults.Add(
                        new TsneModel
                        {
                            FileName = ((TsneTrainerWrapper)trainerWrapper).Parameter.ImageList[tempIndex / 2].ImageFiles[0].FileName,
                            Position = new System.Windows.Point((double)floatArray.GetAt(i), (double)floatArray.GetAt((ulong)tempIndex))
                        });
                }
            }

            trainInfo.TsnePositions = tsneResults;

            //SaveModel 리스트 추가
            TrainSaveModel model = new TrainSaveModel();
            // Unlike the standard save, the existing model name and Guid are kept, and the best
            // values come from the last checkpoint received.
            model.ModelName = trainInfo.ModelName;
            model.Guid = trainInfo.Guid;
            model.BestEpoch = _bestEpoch;
            model.BestLoss = _bestloss;
            _modelSaveList.Add(model);

            //UI 관련 객체에 최신화
            Task.Run(() => LogTrainingCompletedAsync());

            Task.Run(() => CompleteProgressAsync());
        }

        private void InvokeError(TrainEventArgs trainMsgData, TrainModel trainInfo, ITrainer trainerWrapper)
        {
            Logger.Info("InvokeError");

            var errMsg = trainMsgData.ErrorMsg;

            // A GPU failure shows the message and then ends the whole process with exit code 0.
            if (trainMsgData.ErrorType == ErrorType.GPU_FAIL)
            {
                Application.Current.Dispatcher.InvokeAsync(async () =>
                {
                    await OldDialogHelper.AlertAsync(errMsg);
                    Environment.Exit(0);
                });
            }
            else
            {
                // CUDA failure texts are matched without regard to case and replaced by a
                // localized message before logging and display.
                if (errMsg != null && (errMsg.ToLower().IndexOf("cuda failure") > -1 || errMsg.ToLower().IndexOf("cudamemgetinfo") > -1))
                {
                    errMsg = LocalizationLib.GetLocalizaionString("String522");
                }
                Logger.Error(errMsg);

                Task.Run(async () =>
                {
                    // These flags are set off the UI thread here and set again on the dispatcher
                    // below.
                    IsEnabledOk = true;
                    IsEnabledExit = false;

                    // Setting IsExit makes the next trainer message call StopTrain.
                    IsExit = true;

                    // An empty Background-priority call returns only after dispatcher work of
                    // higher priority has run, so earlier UI updates land before the forced 100%.
                    await Application.Current.Dispatcher.InvokeAsync(() => { }, DispatcherPriority.Background);
                    Thread.Sleep(50);

                    //rateProgress 강제로 100%까지 running시키기 위함.
                    await UpdateProgressAsync(100);
                    // The timer is stopped so the elapsed time stops growing; the remaining time
                    // is reset to zero.
                    await DisposeTimer();

                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        IsEnabledOk = true;
                        IsEnabledExit = false;

                        System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow;
                        Spinner.Hide();
                    }, DispatcherPriority.Background);

                    await Application.Current.Dispatcher.InvokeAsync(async () =>
                    {
                        await OldDialogHelper.AlertAsync(errMsg);
                    });
                });
            }
        }

        private void InvokeCompleted(TrainEventArgs trainMsgData, TrainModel trainInfo, ITrainer trainerWrapper)
        {
            // Held true while this method's synchronous part runs, so OnStop refuses to act in
            // that window.
            IsCompletingTraining = true;

            Logger.Info("Model Saved: " + IsCompleted);

            //timer 종료
            EndStopping();

            // The timer is disposed in a separate task, which can overlap with the next job's
            // start that is scheduled below.
            Task.Run(async () =>
            {
                await DisposeTimer();
            });

            if (IsCompleted)
            {
                // Results start with empty confusion matrices and one test parameter row per
                // class, for both train and test.
                trainInfo.ConfusionMatrixOfTrain = new ConfusionMatrixModel();
                trainInfo.ConfusionMatrixOfTest = new ConfusionMatrixModel();
                trainInfo.TestParameterOfTrain = CreateTestParameters(trainInfo);
                trainInfo.TestParameterOfTest = CreateTestParameters(trainInfo);

                if (_isTsne || _isVisualLabeler)
                {
                    DateTime endTime = DateTime.Now;
                    TimeSpan timeDiff = endTime - this._trainStartTime;

                    trainInfo.TrainTime = timeDiff;
                    // Formatted like the on-screen timer. For example, 1 day and 2 hours gives
                    // "01, 02:00:00".
                    trainInfo.TrainTimeString = timeDiff.ToString(@"dd\,\ hh\:mm\:ss");
                    trainInfo.CreationDate = string.Format("{0:MM/dd/yyyy HH:mm}", endTime); // 03/30/2020 12:50
                }

                // TrainCount comes from SimpleImageService's filter applied to the images that
                // were sent to the trainer.
                trainInfo.TrainCount = SimpleImageService.GetSimpleTypeImages(this._trainImageList).Count;

                foreach (ImageModel img in _trainImageList)
                {
                    img.IsTrained = true;
                }

                Task.Run(async () =>
                {
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        // Each saved model becomes its own row, cloned from this job's train info
                        // and given that model's name, Guid and best values.
                        foreach (var saveModel in _modelSaveList)
                        {
                            var model = trainInfo.Clone();
                            // Rows are numbered from 1 in order of addition. For example, a list
                            // that already holds 4 entries gives the new row Num 5.
                            model.Num = _isTsne ? TsneTrainModelList.Count + 1 : TrainModelList.Count + 1;
                            model.ModelName = saveModel.ModelName;
                            model.Guid = saveModel.Guid;
                            model.BestEpoch = saveModel.BestEpoch;
                            model.BestLoss = saveModel.BestLoss;

                            if (_isTsne)
                            {
                                TsneTrainModelList.Add(model);
                            }
                            else
                            {
                                TrainModelList.Add(model);
                            }                        

                            //Set Elapsed Time
                            if (!_isTsne && !_isVisualLabeler)
                            {
                                // The standard modes replace the time fields with the
                                // engine-reported values stored at save time.
                                model.TrainTimeString = saveModel.TrainElapsedTime;
                                model.TrainTime = saveModel.TrainElapsedTimeSpan;
                                model.CreationDate = saveModel.ModelSavedTime;
                            }                       
                        }

                        System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow;
                        Spinner.Hide();
                    });

                    // The next job starts only after the rows have been added on the dispatcher,
                    // so the result lists are up to date before the next reservation runs.
                    await TrainNext();
                });
            }
            else
            {
                // No model was saved, which happens after a stop. The queue stops here without
                // calling TrainNext, leaving only OK enabled.
                Task.Run(async () =>
                {
                    await Application.Current.Dispatcher.InvokeAsync(() => {
                        System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow;
                        Spinner.Hide();
                    });

                    IsEnabledOk = true;
                    IsEnabledExit = false;
                });
            }

            // Cleared as soon as the tasks above are queued, before they finish.
            IsCompletingTraining = false;
        }

        /// <summary>
        /// 로그 표시.
        /// </summary>
        private void UpdateLog(string log)
        {
            // Fire-and-forget version used by the message handlers; the text box is appended to
            // and scrolled on the dispatcher.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                _lbLogsTextBox.AppendText(log + "\n");
                _lbLogsTextBox.ScrollToEnd();
            });
        }

        /// <summary>
        /// Same as UpdateLog, but awaits the dispatcher so the calling sequence can keep its lines
        /// in order.
        /// </summary>
        private async Task UpdateLogAsync(string log)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                _lbLogsTextBox.AppendText(log + "\n");
                _lbLogsTextBox.ScrollToEnd();
            });
        }

        /// <summary>
        /// 학습 진행률 Progress 표시.
        /// </summary>
        /// <param name="rate"></param>
        private async Task UpdateProgressAsync(int rate)
        {
            // Progress is set through the dispatcher, so it can be called from thread-pool tasks.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                ProgressRate = rate;
            });
        }

        /// <summary>
        /// 현재 학습 상태를 UI에표시.
        /// </summary>
        /// <param name="trainReserve"></param>
        private async Task UpdateTrainReserve(TrainReserveModel trainReserve)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                SelectedTrainReserve = trainReserve;
                // Scrolls the grid to SelectedItem right after SelectedTrainReserve changes, so
                // the running job is visible.
                _trainReserveDataGrid.ScrollIntoView(_trainReserveDataGrid.SelectedItem);
                Num = trainReserve.Num;
                // Resetting IsCompleted here means each job must receive its own MODELSAVE before
                // its completion records anything.
                IsCompleted = false;
            });
        }

        /// <summary>
        /// 현재까지 학습 진행 시간 표시. (UI)
        /// </summary>
        /// <param name="timespan"></param>
        /// <returns></returns>
        private async Task UpdateTrainTimeAsync(System.TimeSpan timespan)
        {
            // The dd\, hh\:mm\:ss format shows days, then the time. For example, 90 seconds is
            // shown as "00, 00:01:30".
            await Application.Current.Dispatcher.InvokeAsync(() => TrainTime = timespan.ToString(@"dd\,\ hh\:mm\:ss"));
        }

        /// <summary>
        /// 현재까지 학습 남은 시간 표시. (UI)
        /// </summary>
        /// <param name="timespan"></param>
        /// <returns></returns>
        private async Task UpdateRemainTimeAsync(System.TimeSpan timespan)
        {
            await Application.Current.Dispatcher.InvokeAsync(() => RemainTime = timespan.ToString(@"dd\,\ hh\:mm\:ss"));
        }

        /// <summary>
        /// TrainTime 타이머 생성.
        /// </summary>
        /// <returns></returns>
        private async Task CreateTrainTimerAsync()
        {
            // Awaitable twin of CreateTrainTimer with the same guard; an existing timer is left
            // running.
            if (_timer != null) return;

            await Task.Run(() =>
            {
                _timer = new System.Timers.Timer();
                _timer.Interval = 1000;
                _startTime = DateTime.Now;
                _timer.Elapsed += async (sender, e) =>
                {
                    if (Application.Current.Dispatcher == null) return;
                    if (!_startTime.HasValue) return;
                    await UpdateTrainTimeAsync(DateTime.Now.Subtract(_startTime.Value));
                };
                _timer.Start();
            });
        }

        private void CreateTrainTimer()
        {
            // _timer is assigned inside a thread-pool task, so it becomes non-null slightly after
            // this method returns.
            if (_timer != null) return;

            Task.Run(() =>
            {
                _timer = new System.Timers.Timer();
                _timer.Interval = 1000;
                _startTime = DateTime.Now;
                // Elapsed fires about once per second on a thread-pool thread; the display is
                // updated through the dispatcher.
                _timer.Elapsed += async (sender, e) =>
                {
                    if (Application.Current.Dispatcher == null) return;
                    // Ticks that arrive after DisposeTimer has cleared _startTime return without
                    // doing anything.
                    if (!_startTime.HasValue) return;
                    await UpdateTrainTimeAsync(DateTime.Now.Subtract(_startTime.Value));
                };
                _timer.Start();
            });
        }
        private async Task DisposeTimer()
        {
            await Task.Run(async () =>
            {
                if (_timer != null)
                {
                    // The timer is stopped, disposed and nulled so the next START can create a new
                    // one. TrainTime keeps its last value; only the remaining time is reset to
                    // zero.
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
                }
                if (_startTime.HasValue)
                {
                    _startTime = null;
                }

                await UpdateRemainTimeAsync(new TimeSpan());
            });
        }

        /// <summary>
        /// 클래스 테스트 갯수 최신화 정보를 생성.
        /// </summary>
        /// <param name="trainInfo"></param>
        /// <returns></returns>
        private List<TestParameterModel> CreateTestParameters(TrainModel trainInfo)
        {
            // Builds one row for every class in ClassList, Unlabeled included, copying number,
            // type, name, color and weight.
            List<TestParameterModel> list = new List<TestParameterModel>();
            foreach (var c in trainInfo.ClassList)
            {
                list.Add(new TestParameterModel
                {
                    Num = c.Num,
                    ClassType = c.ClassType,
                    ClassName = c.Name,
                    Color = c.Color,
                    Weight = c.Weight
                });
            }
            return list;
        }
        
        /// <summary>
        /// View가 로드된 다음 실행.
        /// </summary>
        /// <param name="e"></param>
        private async void OnLoadedView(RoutedEventArgs e)
        {
            // Named controls are found by walking the visual tree, so they must exist when Loaded
            // fires.
            View = (e.OriginalSource as FrameworkElement);
            _lbLogsTextBox = VisualTreeHelperUtil.FindVisualChildByName<TextBox>(View, "lbLogs");
            _trainGraph = VisualTreeHelperUtil.FindVisualChildByName<PlotView>(View, "trainGraph");
            _trainReserveDataGrid = VisualTreeHelperUtil.FindVisualChildByName<DataGrid>(View, "trainReserveDataGrid");
            var window = View as MetroWindow;
            window.ShowMinButton = true;
            // The close button is hidden and the minimize button shown, so the window is normally
            // dismissed through OK.
            window.ShowCloseButton = false;            

            Logger.Info("START TRAIN");
            // First throws if the reservation list is empty, so at least one reservation is
            // required.
            await StartTraining(_trainReserveList.First());
        }

        /// <summary>
        /// TrainWindow의 Stop 커맨드 이벤트 처리.
        /// </summary>
        /// <param name="param"></param>
        private async void OnStop(object param)
        {
            Logger.Info("On Stop!");
            string title = LocalizationLib.GetLocalizaionString("String98");
            string content = LocalizationLib.GetLocalizaionString("String99");
            var result = OldDialogHelper.ShowDialog(title, content, true);

            Application.Current.MainWindow.Focus();

            // Acts only when the user confirmed, completion is not running, and OK is not yet
            // enabled. The actual stop happens at the next trainer message. If the engine still
            // saved a model, InvokeCompleted moves on to the next reservation; otherwise the queue
            // ends.
            if (result == true && IsCompletingTraining == false && !IsEnabledOk)
            {
                await DisposeTimer();
                IsEnabledExit = false;
                this.TryStopping();
            }
        }

        private void OnAllStop(object param)
        {
            string title = LocalizationLib.GetLocalizaionString("String98");
            string content = LocalizationLib.GetLocalizaionString("String99");
            var result = OldDialogHelper.ShowDialog(title, content, true);

            Application.Current.MainWindow.Focus();

            // Unlike OnStop, this does not check IsCompletingTraining or IsEnabledOk.
            if (result == false)
            {
                return;
            }
            else
            {
                IsEnabledExit = false;
                this.TryStopping();
                // Moving to the last index makes TrainNext's increment reach Count. For example,
                // with 5 jobs the index becomes 4, TrainNext raises it to 5, and OK is enabled.
                _currentTrainIndex = _trainReserveList.Count - 1;
            }
        }

        private void TryStopping()
        {
            // Only sets the flag and shows a busy state; the spinner is hidden by EndStopping,
            // InvokeError or InvokeCompleted.
            IsExit = true;
            Spinner.Show(Application.Current.MainWindow, LocalizationLib.GetLocalizaionString("String452"));
            System.Windows.Application.Current.MainWindow.Cursor = Cursors.Wait;
        }

        private void EndStopping()
        {
            // Clears the stop request and restores the cursor and spinner through the dispatcher.
            IsExit = false;
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow;
                Spinner.Hide();
            });
            return;
        }

        /// <summary>
        /// TrainWindow의 Ok 커맨드 이벤트 처리.
        /// </summary>
        /// <param name="param"></param>
        private void OnOk(object param)
        {
            // Must be set before Close so that OnClosing lets the window close instead of
            // minimizing it.
            _isOk = true;
            ((Window)(View as MetroWindow)).Close();
            Application.Current.MainWindow.Focus();
            _trainReserveList.Clear();

            try
            {
                // The semaphore is static, so disposing it affects every instance that shares it.
                if (_semaphoreSlim != null)
                {
                    _semaphoreSlim.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"{ex.Message}");
            }
        }

        /// <summary>
        /// TrainWindow의 Closing 커맨드 이벤트 처리.
        /// </summary>
        /// <param name="param"></param>
        private void OnClosing(object param)
        {
            // Any close not started by OK, such as Alt+F4, is cancelled and the window is
            // minimized, so training keeps running.
            if (_isOk)
            {
                return;
            }

            (param as CancelEventArgs).Cancel = true;
            ((Window)(View as MetroWindow)).WindowState = WindowState.Minimized;
            IsActive = false;
        }

        /// <summary>
        /// Receives key events from the window but does nothing with them.
        /// </summary>
        private void OnPreviewKeyDown(KeyEventArgs e)
        {
        }
    }
}
