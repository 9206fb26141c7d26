/*
 * Shows details of trained models in a WPF window: a model list, a loss-per-epoch chart, per-class
 * parameter tables and an export action. The window's code-behind only swallows mouse input, so
 * radio buttons can't be toggled and, for old models, expanders can't be opened. The view model is
 * built from a project, a model list and an optional selection. It creates the OxyPlot chart
 * first, then refills the chart's single line series and the class parameter sources whenever the
 * model selection changes. Closing goes through the View reference captured by the Loaded command,
 * and export copies the model file from the project's Model folder to a path the user picks.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using OxyPlot;
using TalmeVo;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.Properties;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Data;
using OxyPlot.Axes;

namespace CyteVel.Views.OldViews
{
    /// <summary>
    /// Interaction logic for ModelInfoWindow.xaml
    /// </summary>
    public partial class ModelInfoWindow : MahApps.Metro.Controls.MetroWindow
    {
        #region Public Methods
        public ModelInfoWindow()
        {
            InitializeComponent();
        }
        #endregion Public Methods

        #region Top Command

        private void DataGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {

        }

        /// <summary>
        /// Marking the preview event handled stops the click before the radio button receives it,
        /// so the radio buttons in this window only display settings and can't be changed by the
        /// user.
        /// </summary>
        private void radiobutton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            ((Expander)sender).IsExpanded = true;
        }

        /// <summary>
        /// For a model flagged IsOldModel the click is swallowed, so its expander won't open. The
        /// cast assumes DataContext is a ModelInfoWindowViewModel. The null-conditional with ==
        /// true treats a missing selection as not old and lets the click through.
        /// </summary>
        private void Expander_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (((ModelInfoWindowViewModel)this.DataContext).SelectedModel?.IsOldModel == true)
                e.Handled = true;
        }
        #endregion Top Command
    }

    /// <summary>
    /// Backs the model info window. Every property setter stores the value and raises
    /// PropertyChanged with the property's name as a string, so that string must match the property
    /// name exactly for XAML bindings to refresh.
    /// </summary>
    public class ModelInfoWindowViewModel : CyteVel.ViewModels.Base.BaseViewModel
    {

        #region Public Properties
        /// <summary>
        /// All commands are created in the constructor. The private setters keep the view from
        /// replacing them after construction.
        /// </summary>
        public RelayCommand<object> ModelExportCommand { get; private set; }  
        public RelayCommand<System.ComponentModel.CancelEventArgs> ClosingCommand { get; private set; }
        public RelayCommand<object> ModelSelectionChangedCommand { get; private set; }
        public RelayCommand<object> ClassSelectionChangedCommand { get; private set; }
        public RelayCommand<System.Windows.RoutedEventArgs> LoadedViewCommand { get; private set;}
        public RelayCommand<System.Windows.Input.KeyEventArgs> PreviewKeyDownCommand { get; private set;}

        public RelayCommand<System.Windows.RoutedEventArgs> ExpanderPreviewMouseDownCommand { get; private set; }

        
        private int _progressRate;
        public int ProgressRate
        {
            get { return _progressRate; }
            set
            {
                _progressRate = value;
                RaisePropertyChanged("ProgressRate");
            }
        }

        private CollectionViewSource _modelListSource;
        public CollectionViewSource ModelListSource
        {
            get { return _modelListSource; }
            set
            {
                _modelListSource = value;
                RaisePropertyChanged("ModelListSource");
            }
        }

        /// <summary>
        /// The setter only notifies the view. The chart and tables are refreshed by
        /// ModelSelectionChangedCommand, or once by the constructor, not by this setter, so
        /// assigning it from code alone leaves the chart showing the previous model's loss.
        /// </summary>
        private TrainModel _selectedModel;
        public TrainModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                _selectedModel = value;
                RaisePropertyChanged("SelectedModel");
            }
        }

        private ClassModel _selectedClass;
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
        /// Assigned from SelectedModel.ConfusionMatrixOfTest each time OnModelSelectionChanged runs
        /// with a non-null model.
        /// </summary>
        private ConfusionMatrixModel _selectedConfusionMatrix;
        public ConfusionMatrixModel SelectedConfusionMatrix
        {
            get { return _selectedConfusionMatrix; }
            set
            {
                _selectedConfusionMatrix = value;
                RaisePropertyChanged("SelectedConfusionMatrix");
            }
        }

        private List<string> _patchSizeList;
        public List<string> PatchSizeList
        {
            get { return _patchSizeList; }
            set
            {
                _patchSizeList = value;
                RaisePropertyChanged("PatchSizeList");
            }
        }

        public ProjectInfoModel ProjectInfo { get; set; }

        /// <summary>
        /// Holds the chart built by CreateLossGraph. OnModelSelectionChanged casts Series[0] to
        /// LineSeries, so a replacement PlotModel needs a LineSeries at index 0 or selection
        /// handling throws.
        /// </summary>
        private PlotModel _plotModel;
        public PlotModel PlotModel
        {
            get { return _plotModel; }
            set
            {
                _plotModel = value;
                RaisePropertyChanged("PlotModel");
            }
        }

        /// <summary>
        /// The backing fields for the visibility properties are declared under Private Members with
        /// their initial values, and the constructor then overrides several of them through these
        /// setters.
        /// </summary>
        public Visibility PatchSizeVisibility
        {
            get { return _patchSizeVisibility; }
            set
            {
                _patchSizeVisibility = value;
                RaisePropertyChanged("PatchSizeVisibility");
            }
        }
        public Visibility StrideVisibility
        {
            get { return _strideVisibility; }
            set
            {
                _strideVisibility = value;
                RaisePropertyChanged("StrideVisibility");
            }
        }
        public Visibility MinimumEpochsVisibility
        {
            get { return _minimumEpochsVisibility; }
            set
            {
                _minimumEpochsVisibility = value;
                RaisePropertyChanged("MinimumEpochsVisibility");
            }
        }
        public Visibility PatienceVisibility
        {
            get { return _patienceVisibility; }
            set
            {
                _patienceVisibility = value;
                RaisePropertyChanged("PatienceVisibility");
            }
        }
        public Visibility TrainMethodVisibility
        {
            get { return _trainMethodVisibility; }
            set
            {
                _trainMethodVisibility = value;
                RaisePropertyChanged("TrainMethodVisibility");
            }
        }

        public Visibility AnchorBoxVisibility
        {
            get { return _anchorBoxVisibility; }
            set
            {
                _anchorBoxVisibility = value;
                RaisePropertyChanged("AnchorBoxVisibility");
            }
        }
        public Visibility ModelSelectionVisibility
        {
            get { return _modelSelectionVisibility; }
            set
            {
                _modelSelectionVisibility = value;
                RaisePropertyChanged("ModelSelectionVisibility");
            }
        }
        public Visibility SmallVisibility
        {
            get { return _smallVisibility; }
            set
            {
                _smallVisibility = value;
                RaisePropertyChanged("SmallVisibility");
            }
        }
        public Visibility LargeVisibility
        {
            get { return _largeVisibility; }
            set
            {
                _largeVisibility = value;
                RaisePropertyChanged("LargeVisibility");
            }
        }
        public Visibility ExtraLargeVisibility
        {
            get { return _extraLargeVisibility; }
            set
            {
                _extraLargeVisibility = value;
                RaisePropertyChanged("ExtraLargeVisibility");
            }
        }

        public Visibility AdvancedVisibility
        {
            get { return _advancedVisibility; }
            set
            {
                _advancedVisibility = value;
                RaisePropertyChanged("AdvancedVisibility");
            }
        }

        public CollectionViewSource TrainClassParameterSource
        {
            get { return _trainClassParameterSource; }
            set
            {
                _trainClassParameterSource = value;
                RaisePropertyChanged("TrainClassParameterSource");
            }
        }

        public CollectionViewSource TestClassParameterSource
        {
            get { return _testClassParameterSource; }
            set
            {
                _testClassParameterSource = value;
                RaisePropertyChanged("TestClassParameterSource");
            }
        }

        /// <summary>
        /// Set from the Loaded event's OriginalSource. OnOk and OnClosing cast it to MetroWindow,
        /// so they depend on LoadedViewCommand having run first.
        /// </summary>
        public System.Windows.FrameworkElement View { get; set; }

        public Visibility SegmentationParamVisibility
        {
            get { return _segmentationParamVisibility; }
            set
            {
                _segmentationParamVisibility = value;
                RaisePropertyChanged("SegmentationParamVisibility");
            }
        }

        public Visibility MinWidthVisibility
        {
            get { return _minWidthVisibility; }
            set
            {
                _minWidthVisibility = value;
                RaisePropertyChanged("MinWidthVisibility");
            }
        }

        public Visibility MinHeightVisibility
        {
            get { return _minHeightVisibility; }
            set
            {
                _minHeightVisibility = value;
                RaisePropertyChanged("MinHeightVisibility");
            }
        }

        public Visibility OperatorVisibility
        {
            get { return _operatorVisibility; }
            set
            {
                _operatorVisibility = value;
                RaisePropertyChanged("OperatorVisibility");
            }
        }

        public Visibility UncertaintyVisibility
        {
            get { return _uncertaintyVisibility; }
            set
            {
                _uncertaintyVisibility = value;
                RaisePropertyChanged("UncertaintyVisibility");
            }
        }
        public Visibility IOUVisibility
        {
            get { return _iouVisibility; }
            set
            {
                _iouVisibility = value;
                RaisePropertyChanged("IOUVisibility");
            }
        }

        /// <summary>
        /// Starts false and is not changed anywhere in this class.
        /// </summary>
        public bool CanExpand
        {
            get { return _canExpand; }
            set
            {
                _canExpand = value;
                RaisePropertyChanged("CanExpand");
            }
        }

        

        #endregion Public Properties

        #region Private Members
        
        /// <summary>
        /// These are the values before the constructor runs. After construction, MinimumEpochs,
        /// Patience, Small, Large and ExtraLarge stay Visible, and TrainMethod and AnchorBox stay
        /// Collapsed. SegmentationParam is switched to Visible, and all the others are set to
        /// Collapsed by the constructor.
        /// </summary>
        Visibility _patchSizeVisibility = Visibility.Visible;
        Visibility _strideVisibility = Visibility.Visible;
        Visibility _minimumEpochsVisibility = Visibility.Visible;
        Visibility _patienceVisibility = Visibility.Visible;
        Visibility _trainMethodVisibility = Visibility.Collapsed;
        Visibility _anchorBoxVisibility = Visibility.Collapsed;
        Visibility _modelSelectionVisibility = Visibility.Visible;
        Visibility _smallVisibility = Visibility.Visible;
        Visibility _largeVisibility = Visibility.Visible;
        Visibility _extraLargeVisibility = Visibility.Visible;
        Visibility _advancedVisibility = Visibility.Visible;
        Visibility _segmentationParamVisibility = Visibility.Collapsed;
        Visibility _minWidthVisibility = Visibility.Visible;
        Visibility _minHeightVisibility = Visibility.Visible;
        Visibility _operatorVisibility = Visibility.Visible;
        Visibility _uncertaintyVisibility = Visibility.Visible;
        Visibility _iouVisibility = Visibility.Visible;
        bool _canExpand = false;

        CollectionViewSource _trainClassParameterSource;
        CollectionViewSource _testClassParameterSource;

        #endregion Private Members


        #region Constructor
        /// <summary>
        /// The order of steps matters: CreateLossGraph must run before OnModelSelectionChanged,
        /// which clears and refills PlotModel.Series[0]. When selectedModel is null, the first list
        /// entry is selected. On an empty list that gives null, and OnModelSelectionChanged then
        /// only clears the chart and returns.
        /// </summary>
        public ModelInfoWindowViewModel(ProjectInfoModel projectInfo, IList<TrainModel> trainModelList, TrainModel selectedModel)
        {
            LoadedViewCommand = new RelayCommand<System.Windows.RoutedEventArgs>(OnLoadedView);
            ClosingCommand = new RelayCommand<System.ComponentModel.CancelEventArgs>(OnClosing);
            ModelSelectionChangedCommand = new RelayCommand<object>(OnModelSelectionChanged);
            ClassSelectionChangedCommand = new RelayCommand<object>(OnClassSelectionChanged);
            ModelExportCommand = new RelayCommand<object>(OnModelExport);
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown);
            ExpanderPreviewMouseDownCommand = new RelayCommand<RoutedEventArgs>(OnExpanderPreviewMouseDown);

            ProjectInfo = projectInfo;
            // Wraps the caller's model list so the view binds to a collection view over it rather
            // than to the list directly.
            ModelListSource = new CollectionViewSource();
            ModelListSource.Source = trainModelList;

            PatchSizeVisibility = Visibility.Collapsed;
            StrideVisibility = Visibility.Collapsed;
            AdvancedVisibility = Visibility.Collapsed;
            IOUVisibility = Visibility.Collapsed;

            ModelSelectionVisibility = Visibility.Collapsed;
            MinWidthVisibility = Visibility.Collapsed;
            MinHeightVisibility = Visibility.Collapsed;
            OperatorVisibility = Visibility.Collapsed;
            IOUVisibility = Visibility.Collapsed;
            UncertaintyVisibility = Visibility.Collapsed;

            CreateLossGraph();

            // Select current
            SelectedModel = selectedModel == null ? trainModelList.FirstOrDefault() : selectedModel;

            SegmentationParamVisibility = Visibility.Visible;
            OnModelSelectionChanged(null);

        }
        #endregion Constructor

        #region Command
        /// <summary>
        /// Captures the element that raised Loaded. The close handlers later cast it to
        /// MetroWindow.
        /// </summary>
        void OnLoadedView(System.Windows.RoutedEventArgs e)
        {
            View = e.OriginalSource as FrameworkElement;

        }

        /// <summary>
        /// Builds the chart with one bottom x axis keyed "x" for epochs, a y axis at its default
        /// position for the loss value, and a single orange-red line series at index 0. The legend
        /// is configured, but IsLegendVisible is false, so it isn't drawn. Zoom and pan are
        /// disabled on both axes, so the user can't change the ranges with the mouse.
        /// </summary>
        private void CreateLossGraph()
        {
            PlotModel plotModel = new PlotModel()
            {
                IsLegendVisible = false,
                Legends = { new OxyPlot.Legends.Legend {
                LegendSymbolLength = 15,
                LegendOrientation = OxyPlot.Legends.LegendOrientation.Horizontal,
                LegendPlacement = OxyPlot.Legends.LegendPlacement.Outside,
                LegendPosition = OxyPlot.Legends.LegendPosition.TopRight,
                LegendBackground = OxyColor.FromAColor(200, OxyColors.White),
                LegendBorder = OxyColors.Black } },
                PlotAreaBorderColor = OxyColors.Gray,
            };

            // Epochs Axis
            var xaxis = new OxyPlot.Axes.LinearAxis();
            xaxis.Title = "Epochs";
            xaxis.TitleColor = OxyColors.Gray;
            xaxis.Key = "x";
            xaxis.Position = OxyPlot.Axes.AxisPosition.Bottom;
            xaxis.MajorGridlineStyle = LineStyle.Dot;
            xaxis.MinorGridlineStyle = LineStyle.Dot;
            xaxis.MajorGridlineColor = OxyColors.Gray;
            xaxis.TicklineColor = OxyColors.Gray;
            xaxis.TextColor = OxyColors.LightGray;
            xaxis.IsZoomEnabled = false;
            xaxis.IsPanEnabled = false;
            plotModel.Axes.Add(xaxis);


            // Value Axis
            var yaxis = new OxyPlot.Axes.LinearAxis();
            yaxis.MajorGridlineStyle = LineStyle.Dot;
            yaxis.MinorGridlineStyle = LineStyle.Dot;
            yaxis.MajorGridlineColor = OxyColors.Gray;
            yaxis.TicklineColor = OxyColors.Gray;
            yaxis.TextColor = OxyColors.LightGray;
            yaxis.Title = "";
            yaxis.IsZoomEnabled = false;
            yaxis.IsPanEnabled = false;
            plotModel.Axes.Add(yaxis);

            OxyPlot.Series.LineSeries lserie = new OxyPlot.Series.LineSeries();
            lserie.Title = "";
            lserie.StrokeThickness = 2;
            lserie.Color = OxyColors.OrangeRed;
            plotModel.Series.Add(lserie);

            PlotModel = plotModel;

            // The series has no points yet at this point, so AdjustYExtent returns at its Count
            // check without zooming.
            AdjustYExtent(lserie, xaxis, yaxis);
        }

        /// <summary>
        /// Zooms the y axis to the Y range of the points whose X lies inside the x axis's actual
        /// range, padded by the same amount on both sides. The padding equals max minus min, but if
        /// that range is under 150 it becomes a fixed 100. Example: Y from 0.2 to 0.9 gives a range
        /// of 0.7, so the padding is 100 and the axis spans -99.8 to 100.9. Y from 0 to 400 gives a
        /// padding of 400 and a span of -400 to 800.
        /// </summary>
        void AdjustYExtent(OxyPlot.Series.LineSeries lserie, OxyPlot.Axes.LinearAxis xaxis, OxyPlot.Axes.LinearAxis yaxis)
        {
            if (xaxis == null || yaxis == null || lserie.Points.Count() == 0)
            {
                return;
            }

            var istart = xaxis.ActualMinimum;
            var iend = xaxis.ActualMaximum;

            // Points outside the currently visible epoch range are ignored when scaling the y
            // axis.
            var points = lserie.Points.FindAll(p => p.X >= istart && p.X <= iend);

            double max = Double.MinValue;
            double min = Double.MaxValue;
            for (int i = 0; i <= points.Count()-1; i++)
            {
                min = Math.Min(min, points[i].Y);
                max = Math.Max(max, points[i].Y);
            }

            var diff = max - min;
            var fillValue = diff * 1.0f;
            // if graph will have many valid points around same value, give diff minum value
            if (Math.Abs(max - min) < 150)
                fillValue = 100.0f;
            yaxis.Zoom(min - fillValue, max + fillValue);
        }

        /// <summary>
        /// Applies the same rule as the code-behind's Expander_PreviewMouseDown and also shows
        /// alert 535 to the user. A parameter that isn't a MouseButtonEventArgs is ignored.
        /// </summary>
        void OnExpanderPreviewMouseDown(object param)
        {
            var mouseArgs = param as MouseButtonEventArgs;
            if (mouseArgs == null)
                return;

            if (SelectedModel?.IsOldModel == true)
            {
                mouseArgs.Handled = true;
                OldDialogHelper.Alert(535);
                return;
            }
        }

        /// <summary>
        /// The source file is ProjectPath\ProjectName\Model\ plus the file-name part of ModelName.
        /// Path.GetFileName drops any folders, so "runs\m1.net" becomes "m1.net". The target is
        /// whatever path the save dialog returns, restricted by the filter to .net files.
        /// </summary>
        private void OnModelExport(object param)
        {
            var originalModelPath = new LongPathUri(
                ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model",
                LongPathUri.Type.Directory);
            originalModelPath.SetFileName(Path.GetFileName(SelectedModel.ModelName));
            Logger.Info($"Exporting model: path={originalModelPath.FullPath}");

            var sfd = new Microsoft.Win32.SaveFileDialog
            {
                InitialDirectory = ProjectInfo.ProjectPath,
                CheckPathExists = true,
                OverwritePrompt = true,
                Filter = "Model File(.net)|*.net",
                DefaultExt = "net",
                AddExtension = true
            };

            // ShowDialog returns bool?, so only an explicit false counts as a cancel. An empty
            // FileName is rejected with a warning before any copy starts.
            if (sfd.ShowDialog() == false)
            {
                Logger.Info($"[UX] User canceled model export dialog.");
                return;
            }
            else if (string.IsNullOrEmpty(sfd.FileName))
            {
                Logger.Warn($"Failed to save ImageList file: path={originalModelPath.FullPath}");
                DialogHelper.Instance.ShowWarning((int)DialogCode.String2101);
                return;
            }

            // CopyTo reports its outcome through callbacks rather than a return value. The success
            // callback stores an OK ErrorBox. The failure callback stores the ErrorBox it receives
            // and logs its DialogCode. The stored result is read after the call returns.
            DalmeDor.Platform.Error.ErrorBox errorBox = null;
            LongPathUri.CopyTo(
                originalModelPath.FullPath,
                sfd.FileName,
                true,
                (targetPath) =>
                {
                    errorBox = DalmeDor.Platform.Error.ErrorBox.Create(DalmeDor.Platform.Error.ErrorBox.Result.OK,
                        (int)DalmeDor.Platform.Error.ErrorBox.Result.OK);
                },
                (_errorBox) =>
                {
                    errorBox = _errorBox;
                    Logger.Error($"An error occurred while copying file: path={originalModelPath.FullPath}, destPath={sfd.FileName}, code={errorBox.DialogCode}");
                }
                );

            if (errorBox.Error == DalmeDor.Platform.Error.ErrorBox.Result.OK)
            {
                OldDialogHelper.Alert(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String420"));
            }
            else
            {
                // The failure text is built by looking up the localized string whose key is
                // "String" followed by the dialog code, then inserting it into the String816
                // template.
                var code = $"String{errorBox.DialogCode}";
                var message = String.Format(LocalizationLib.GetLocalizaionString("String816"), LocalizationLib.GetLocalizaionString(code));
                DialogHelper.Instance.ShowWarning(message: message);
            }
        }

        /// <summary>
        /// Clears the chart first, so a null selection leaves an empty graph rather than the
        /// previous model's loss. Each loss value becomes one point. Its X is the matching entry of
        /// Epochs when that list exists, otherwise the loss's position in the list.
        /// </summary>
        void OnModelSelectionChanged(object param)
        {
            int count = 0;

            ((OxyPlot.Series.LineSeries)this.PlotModel.Series[0]).Points.Clear();

            if (SelectedModel == null)
                return;

            if (SelectedModel.Loss != null)
            {
                foreach (var loss in SelectedModel.Loss)
                {
                    // count++ runs exactly once in either branch. With Epochs null and Loss [0.9,
                    // 0.6, 0.4], the points are (0, 0.9), (1, 0.6) and (2, 0.4). When Epochs is
                    // present, it needs at least as many entries as Loss, or the indexing throws.
                    double epochs = SelectedModel.Epochs != null ? SelectedModel.Epochs[count++] : count++;

                    ((OxyPlot.Series.LineSeries)this.PlotModel.Series[0]).Points.Add(new DataPoint(epochs, loss));
                }
            }

            // Fresh CollectionViewSource objects are created on each selection, so the bound grids
            // get new sources. TestClassParameterSource is given a Source only when
            // EvalResultsOfTest has entries; otherwise it keeps none.
            TrainClassParameterSource = new CollectionViewSource();
            TestClassParameterSource = new CollectionViewSource();
            SelectedConfusionMatrix = SelectedModel.ConfusionMatrixOfTest;
            TrainClassParameterSource.Source = SelectedModel.TestParameterOfTest;
            if (SelectedModel.EvalResultsOfTest != null && SelectedModel.EvalResultsOfTest.Count > 0)
            {
                TestClassParameterSource.Source = SelectedModel.TestParameterOfTest;
            }
            // Points were changed in place, so InvalidatePlot(true) is needed to make OxyPlot
            // re-read the series data and redraw.
            PlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Redraws the chart only when a class is selected; nothing class-specific is recomputed
        /// here.
        /// </summary>
        void OnClassSelectionChanged(object param)
        {
            if (SelectedClass == null)
                return;

            PlotModel.InvalidatePlot(true);

        }

        /// <summary>
        /// Closes the window held in View, which must already have been captured by OnLoadedView.
        /// </summary>
        void OnOk(object param)
        {
            (this.View as MahApps.Metro.Controls.MetroWindow).Close();
        }

        /// <summary>
        /// Ignores its parameter, which is why OnPreviewKeyDown can pass null.
        /// </summary>
        void OnClosing(object param)
        {
            (this.View as MahApps.Metro.Controls.MetroWindow).Close();
        }
        
        /// <summary>
        /// Escape closes the window, and Handled stops further routing of that key. All other keys
        /// pass through untouched.
        /// </summary>
        void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            var key = e.Key;
            switch (key)
            {
                case System.Windows.Input.Key.Escape:
                    OnClosing(null);
                    e.Handled = true;
                    break;
            }

        }
        #endregion Command
    }
}
