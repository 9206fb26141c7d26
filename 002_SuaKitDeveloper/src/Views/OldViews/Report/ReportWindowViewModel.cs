/*
 * Drives the report window. The constructor wires up the commands and creates a ReportOverview for
 * the project, but nothing is shown until the view's Loaded command runs. Loading captures the
 * window, finds the DataGrid named overviewDataGrid, publishes the model list and selects its
 * first entry, then builds that model's overview. Grid columns are generated once, from the first
 * overview's first row, and bound by position into each row's Columns array. Export passes the
 * current overview and option flags to ReportExporter and closes the window on success. Escape or
 * Cancel closes it without exporting.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CyteVel.ViewModels.Base;
using DalmeDor.Model;
using DalmeDor.Model.OldData.Report;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;

namespace CyteVel.Views.OldViews.Report
{
    public class ReportWindowViewModel : BaseViewModel
    {
        private bool _isClassification;
        /// <summary>
        /// Include-image and export-image choices that are only read when OnExport creates the
        /// ReportExporter.
        /// </summary>
        private bool _isIncludeImage = false;
        private bool _isExportImage = false;
        private OverviewModel _overview;
        private List<TrainDataModel> _modelList;
        private TrainDataModel _selectedModel;
        private DataGrid _overviewDataGrid = null;
        private ReportOverview _reportOverview = null;

        public RelayCommand<RoutedEventArgs> LoadedViewCommand { get; private set; }
        public RelayCommand<CancelEventArgs> ClosingCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> CancelCommand { get; private set; }
        public RelayCommand ModelSelectionChangedCommand { get; private set; }
        public RelayCommand<Object> ExportCommand { get; private set; }
        public RelayCommand<KeyEventArgs> PreviewKeyDownCommand { get; private set; }

        public bool IsClassification
        {
            get { return _isClassification; }
            set
            {
                _isClassification = value;
                RaisePropertyChanged("IsClassification");
            }
        }

        public OverviewModel Overview
        {
            get { return _overview; }
            set
            {
                _overview = value;
                RaisePropertyChanged("Overview");
            }
        }

        public bool IsIncludeImage
        {
            get { return _isIncludeImage; }
            set
            {
                _isIncludeImage = value;
                RaisePropertyChanged("IsIncludeImage");
            }
        }

        public List<TrainDataModel> ModelList
        {
            get { return _modelList; }
            set
            {
                _modelList = value;
                RaisePropertyChanged("ModelList");
            }
        }

        public TrainDataModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                _selectedModel = value;
                RaisePropertyChanged("SelectedModel");
            }
        }

        public bool IsExportImage
        {
            get { return _isExportImage; }
            set
            {
                _isExportImage = value;
                RaisePropertyChanged("IsExportImage");
            }
        }

        public ProjectInfoModel ProjectInfo { get; set; }
        public IList<ClassModel> ClassList { get; set; }
        public IList<ImageModel> ImageList { get; set; }

        public FrameworkElement View { get; set; }

        public ReportWindowViewModel(
            ProjectInfoModel projectInfo,
            IList<ClassModel> classList,
            IList<ImageModel> imageList,
            IList<TrainDataModel> modelList)
        {
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView, false);
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown, false);
            ModelSelectionChangedCommand = new RelayCommand(OnModelSelectionChanged, false);
            CancelCommand = new RelayCommand<RoutedEventArgs>(OnCancel, false);
            ExportCommand = new RelayCommand<Object>(OnExport, false);

            ProjectInfo = projectInfo;
            // These are the two project types whose overview rows carry a Total column. The same
            // flag is passed on to ReportOverview and to the exporter.
            IsClassification = ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.OneClassLearning;
            ClassList = classList;
            ImageList = imageList;
            _reportOverview = new ReportOverview(ProjectInfo, ImageList, ClassList, IsClassification);
            // A private copy is kept and only published through ModelList once the view has
            // loaded, so the bound selector fills at that point.
            _modelList = new List<TrainDataModel>(modelList);
        }

        private void OnLoadedView(RoutedEventArgs e)
        {
            // View is the element that raised Loaded. OnExport and OnCancel cast it to MetroWindow
            // to close it, so this command has to be raised by the window itself.
            View = e.OriginalSource as FrameworkElement;
            // OnModelSelectionChanged adds columns to this grid, so the lookup has to happen
            // before the first overview is built.
            _overviewDataGrid = VisualTreeHelperUtil.FindVisualChildByName<DataGrid>(View, "overviewDataGrid");
            ModelList = _modelList;
            // With an empty model list, SelectedModel is null and OnModelSelectionChanged returns
            // without building anything.
            SelectedModel = ModelList.FirstOrDefault();
            OnModelSelectionChanged();
        }

        private void OnModelSelectionChanged()
        {
            if (SelectedModel == null)
            {
                return;
            }

            // A null result, already logged inside GetOverview, clears Overview and skips the
            // column setup.
            Overview = _reportOverview.GetOverview(SelectedModel);
            if (Overview == null)
            {
                return;
            }

            // Columns are generated only while the grid is empty, so they follow the first
            // overview built. Later models reuse those columns and have their cells bound by
            // position.
            if (_overviewDataGrid.Columns.Count == 0)
            {
                var columns = Overview.ClassCountList.First().Columns
                    .Select((c, i) => new { Name = c.ColumnName, Index = i }).ToArray();
                // Example: cells "-", A, B and Total give indices 0 to 3. The Total column at
                // index 3 becomes a star column that takes the remaining width, while the others
                // size to their cells with a minimum width of 80.
                var lastIdx = columns.Count() - 1;
                columns.ForEachWithIndex((idx, item) =>
                {
                    // A path such as Columns[2].ColumnValue reads the third cell of whichever
                    // DataGridRowModel the grid row is showing.
                    var binding = new Binding(String.Format("Columns[{0}].ColumnValue", item.Index));
                    _overviewDataGrid.Columns.Add(new DataGridTextColumn
                    {
                        Header = item.Name,
                        Binding = binding,
                        IsReadOnly = true,
                        Width = idx == lastIdx ? new DataGridLength(1, DataGridLengthUnitType.Star) : DataGridLength.SizeToCells,
                        MinWidth = 80
                    });
                });
            }
        }

        /// <summary>
        /// The exporter receives the current SelectedModel and Overview along with both image
        /// flags. On failure the window stays open with no message. On success an alert is shown,
        /// and the window closes once that call returns.
        /// </summary>
        private async void OnExport(Object param)
        {
            var exporter = new ReportExporter(ProjectInfo, SelectedModel, ClassList, ImageList,
                IsIncludeImage, IsExportImage, IsClassification);
            var isSuccess = await exporter.Export(Overview);
            if (!isSuccess)
                return;
            var title = "Export Report";
            var content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String388");
            OldDialogHelper.Alert(title, content, false);
            (View as MahApps.Metro.Controls.MetroWindow).Close();
        }

        /// <summary>
        /// Only Escape is handled. Marking it handled stops the key from reaching other handlers,
        /// and every other key passes through untouched.
        /// </summary>
        private void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    OnCancel(null);
                    e.Handled = true;
                    break;
            }
        }

        private void OnCancel(Object param)
        {
            (View as MahApps.Metro.Controls.MetroWindow).Close();
        }
    }
}
