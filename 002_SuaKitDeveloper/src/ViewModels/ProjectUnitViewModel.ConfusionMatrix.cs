/*
 * Handles the evaluation-result screen for a project unit, all driven by the selected model and
 * the shared ResultInfo state. The model-info dialog can replace ModelList, and the selection is
 * kept by Guid. Target, graph and matrix-type commands decide which confusion matrix, headers and
 * graphs are shown. The export command writes the current matrix as CSV through a save dialog.
 * Clicking matrix cells turns them into search filters, after which tag counts and the displayed
 * image are rebuilt. The grid-loaded command must run first, because cell handling reads the
 * DataGrid it stores.
 */
namespace CyteVel.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Media;
    using System.Windows.Controls;

    using GalaSoft.MvvmLight.CommandWpf;

    using OxyPlot;

    using DalmeDor;
    using DalmeDor.Extensions;
    using DrawingTool;
    using Dialogs;
    using ViewModels.Base;
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Model.Evaluate;
    using DalmeDor.Platform.Error;
    using DalmeDor.Platform.FileSystem;
    using PelvoNia.ProjectService;
    using DalmeDor.Utility;

    using TalmeVo.Localization;

    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Replaces ModelList with the list returned by the model-info dialog and keeps the current
        /// selection when the same model still exists. An empty or null list only shows warning
        /// 2031, and a null dialog result leaves the list and selection untouched.
        /// </summary>
        public void OnOpenModelInfo()
        {
            if (ModelList == null || ModelList.Count == 0)
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2031);
                return;
            }

            // KeyInitialize is called before every dialog or warning this file opens.
            KeyInitialize();

            List<TrainDataModel> modelData = DialogHelper.Instance.ShowModelInfo(ModelList, ProjectInfo, ClassInfo, IsAddedTaskManager);

            if (modelData == null)
                return;

            Logger.Info("OnOpenModelInfo Called");

            // The selection is matched by Guid rather than by reference, so it survives even if
            // the new list holds other instances. Example: if the selected Guid is A and the new
            // list contains A, that entry becomes SelectedModel; otherwise the selection is
            // cleared.
            if (SelectedModel != null)
            {
                // The clone is taken before ModelList is replaced, so the Guid to look for is
                // still available after the new collection is assigned.
                var tempSeletedData = SelectedModel.Clone() as TrainDataModel;
                if (tempSeletedData != null)
                {
                    ModelList = new ObservableCollection<TrainDataModel>(modelData);

                    if (ModelList != null && ModelList.Count > 0 && ModelList.Any(element => element.Guid == tempSeletedData.Guid))
                    {
                        SelectedModel = ModelList.First(element => element.Guid == tempSeletedData.Guid);
                    }
                    else
                    {
                        SelectedModel = null;
                    }
                }
                else
                {
                    // This is the fallback when Clone does not yield a TrainDataModel: the live
                    // SelectedModel is checked against the new list instead. It is re-tested for
                    // null because it is read after ModelList has been reassigned.
                    ModelList = new ObservableCollection<TrainDataModel>(modelData);

                    if (SelectedModel != null)
                    {
                        if (!ModelList.Any(element => element.Guid == SelectedModel.Guid))
                        {
                            SelectedModel = null;
                        }
                    }
                }
            }
            else
            {
                ModelList = new ObservableCollection<TrainDataModel>(modelData);
            }

            // Every path that replaces ModelList ends here, so the new list is always re-sorted.
            ResortModels();
        }

        /// <summary>
        /// The parameter only acts as a non-null guard and is logged; the graph is always rebuilt
        /// from SelectedModel.
        /// </summary>
        private void OnChangedGraphDataTypeCommand(object param)
        {
            if (param == null)
                return;

            Logger.Info("OnChangedGraphTypeCommand Called"
                + " __ Param is " + param);

            if (SelectedModel != null)
            {
                UpdateGraph(SelectedModel);
            }
        }

        /// <summary>
        /// Reads ResultInfo.SelectedGraphType only for the log line, then redraws the graph for the
        /// selected model.
        /// </summary>
        private void OnChangedGraphTypeCommand()
        {
            Logger.Info("OnChangedGraphDataTypeCommand Called"
                + " __ Parma is " + ResultInfo.SelectedGraphType.ToString());

            if (SelectedModel != null)
            {
                UpdateGraph(SelectedModel);
            }
        }

        /// <summary>
        /// Switches between the train/validation and test confusion matrices of the selected model,
        /// then refreshes accuracy, graphs and either the count summary or the header and value
        /// lists. Only the exact strings "Train &amp; Validation" and "Test" change the matrix. Any
        /// other string keeps the current matrix but still refreshes everything below.
        /// </summary>
        private void OnResultTargetTypeChangedCommand(string target)
        {
            if (string.IsNullOrEmpty(target) || SelectedModel == null)
                return;

            Logger.Info("OnResultTargetTypeChangedCommand Target is " + target);

            switch (target)
            {
                case "Train & Validation":
                    ResultInfo.SelectedTargetType = "Train & Validation";
                    ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTrainValid;
                    break;

                case "Test":
                    ResultInfo.SelectedTargetType = "Test";
                    ResultInfo.ConfusionMatrix = SelectedModel.ConfusionMatrixTest;
                    break;
            }

            // Accuracy is copied from whichever matrix is now current, so it always matches the
            // target shown.
            ResultInfo.Accuracy = ResultInfo.ConfusionMatrix.Accuracy;
            UpdateGraph(SelectedModel);

            // Classification and one-class projects show a result-count summary. All other project
            // types show the matrix grid, whose headers and values are swapped below.
            if(ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                UpdateResultCount();
                if(ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                {
                    // DefectScoreMode 0 plots the OCL map data of the current image, and 1 plots
                    // data for the whole selected model. In mode 0 with no image, the method
                    // returns before the plot is invalidated. Any other mode skips drawing but
                    // still invalidates.
                    switch(DefectScoreMode)
                    {
                        case 0:
                            if (SelectedImage == null)
                                return;

                            _graphService.DrawOclByCurrentImage(ThresholdGraph, SelectedImage.OclMapDatas);
                            break;

                        case 1:
                            _graphService.DrawOclByAllImages(ThresholdGraph, SelectedModel);
                            break;
                    }
                    
                    // InvalidatePlot(true) makes OxyPlot re-read the series data before redrawing,
                    // so the points drawn above become visible.
                    ThresholdGraph.InvalidatePlot(true);
                }
                
            }
            else
            {
                // Mirrors OnChangedMatrixTypeCommand. The new matrix must have its display lists
                // pointed at the image-level or label-level lists, or the grid would keep showing
                // the previous matrix's data.
                switch (ResultInfo.SelectedMatrixType)
                {
                    case ConfusionMatrixType.IMAGE:
                        ResultInfo.ConfusionMatrix.ConfusionMatrixRowHeaders = ResultInfo.ConfusionMatrix.CmImageRowHeaders;
                        ResultInfo.ConfusionMatrix.ConfusionMatrixColumnHeaders = ResultInfo.ConfusionMatrix.CmImageColumnHeaders;
                        ResultInfo.ConfusionMatrix.ConfusionMatrixValues = ResultInfo.ConfusionMatrix.CmImageMatrixValues;
                        break;

                    case ConfusionMatrixType.LABEL:
                        ResultInfo.ConfusionMatrix.ConfusionMatrixRowHeaders = ResultInfo.ConfusionMatrix.CmLabelRowHeaders;
                        ResultInfo.ConfusionMatrix.ConfusionMatrixColumnHeaders = ResultInfo.ConfusionMatrix.CmLabelColumnHeaders;
                        ResultInfo.ConfusionMatrix.ConfusionMatrixValues = ResultInfo.ConfusionMatrix.CmLabelMatrixValues;
                        break;
                }
            }
        }

        /// <summary>
        /// Only non-classification projects use the image/label matrix switch, so classification
        /// projects and a missing matrix are ignored.
        /// </summary>
        private void OnChangedMatrixTypeCommand(object obj)
        {
            if (SelectedModel == null || IsClassification || ResultInfo.ConfusionMatrix == null)
                return;

            Logger.Info("OnChangedMatrixTypeCommand Called");

            // The display properties are pointed at the same List instances held in the Cm*
            // properties; nothing is copied. A type other than IMAGE or LABEL leaves the display
            // unchanged.
            switch (ResultInfo.SelectedMatrixType)
            {
                case ConfusionMatrixType.IMAGE:
                    ResultInfo.ConfusionMatrix.ConfusionMatrixRowHeaders = ResultInfo.ConfusionMatrix.CmImageRowHeaders;
                    ResultInfo.ConfusionMatrix.ConfusionMatrixColumnHeaders = ResultInfo.ConfusionMatrix.CmImageColumnHeaders;
                    ResultInfo.ConfusionMatrix.ConfusionMatrixValues = ResultInfo.ConfusionMatrix.CmImageMatrixValues;
                    break;

                case ConfusionMatrixType.LABEL:
                    ResultInfo.ConfusionMatrix.ConfusionMatrixRowHeaders = ResultInfo.ConfusionMatrix.CmLabelRowHeaders;
                    ResultInfo.ConfusionMatrix.ConfusionMatrixColumnHeaders = ResultInfo.ConfusionMatrix.CmLabelColumnHeaders;
                    ResultInfo.ConfusionMatrix.ConfusionMatrixValues = ResultInfo.ConfusionMatrix.CmLabelMatrixValues;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the CSV text for non-classification projects as two tables separated by a blank
        /// line. The first is the image-level matrix, taken from the Cm* image lists whatever view
        /// is selected. The second is the wide label matrix. If either generator returns null, the
        /// whole export returns null even when the first table was already written.
        /// </summary>
        private StringBuilder ExportConfusionMatrixToCSV()
        {
            var sb = new StringBuilder();

            ConfusionMatrixModel confusionMatrixData = ResultInfo.ConfusionMatrix;

            List<string> columnHeader = confusionMatrixData.CmImageColumnHeaders;
            List<string> rowHeader = confusionMatrixData.CmImageRowHeaders;
            List<List<double>> values = confusionMatrixData.CmImageMatrixValues;
            bool isClassification = IsClassification;

            ConfusionMatrixGenerator generator = new ConfusionMatrixGenerator(columnHeader, rowHeader, values, isClassification);

            DataTable dataTable = generator.GenerateConfusionMatrix();

            if (dataTable == null)
                return null;

            // The header captions are joined with commas and the final comma is removed. Example:
            // captions "X" and "Y" give "X,Y,", which becomes "X,Y". Data rows keep their trailing
            // comma.
            foreach (DataColumn headerColumn in dataTable.Columns)
            {
                sb.Append(headerColumn.Caption + ",");
            }

            sb.Remove(sb.Length - 1, 1);
            sb.AppendLine();

            foreach (DataRow headerRow in dataTable.Rows)
            {
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    sb.Append(headerRow[i] + ",");
                }

                sb.AppendLine();
            }

            // Empty line between the image-level table and the wide label table.
            sb.AppendLine();

            // The second table reuses the same classification flag but takes its headers and
            // values from the wide label lists.
            columnHeader = confusionMatrixData.CmWideLabelColumnHeaders;
            rowHeader = confusionMatrixData.CmWideLabelRowHeaders;
            values = confusionMatrixData.CmWideLabelMatrixValues;

            generator = new ConfusionMatrixGenerator(columnHeader, rowHeader, values, isClassification);

            dataTable = generator.GenerateConfusionMatrix();

            if (dataTable == null)
                return null;

            foreach (DataColumn headerColumn in dataTable.Columns)
            {
                sb.Append(headerColumn.Caption + ",");
            }

            sb.Remove(sb.Length - 1, 1);
            sb.AppendLine();

            foreach (DataRow headerRow in dataTable.Rows)
            {
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    sb.Append(headerRow[i] + ",");
                }

                sb.AppendLine();
            }

            return sb;
        }

        /// <summary>
        /// Builds the CSV text for classification and one-class projects. It writes the matrix as
        /// currently displayed, then a per-class table of counts and ratios read from
        /// PrecisionRecalls. It returns null only when the generator yields no table.
        /// </summary>
        private StringBuilder ExportClassificationConfusionMatrixToCSV()
        {
            ConfusionMatrixModel confusionMatrixData = ResultInfo.ConfusionMatrix;

            List<string> columnHeader = confusionMatrixData.ConfusionMatrixColumnHeaders;
            List<string> rowHeader = confusionMatrixData.ConfusionMatrixRowHeaders;
            List<List<double>> values = confusionMatrixData.ConfusionMatrixValues;
            bool isClassification = IsClassification;

            ConfusionMatrixGenerator generator = new ConfusionMatrixGenerator(columnHeader, rowHeader, values, isClassification);

            DataTable dataTable = generator.GenerateConfusionMatrix();

            if (dataTable == null)
            {
                return null;
            }
            else
            {
                var sb = new StringBuilder();
                foreach (DataColumn headerColumn in dataTable.Columns)
                {
                    sb.Append(headerColumn.Caption + ",");
                }

                sb.Remove(sb.Length - 1, 1);
                sb.AppendLine();

                foreach (DataRow headerRow in dataTable.Rows)
                {
                    for (int i = 0; i < dataTable.Columns.Count; i++)
                    {
                        sb.Append(headerRow[i] + ",");
                    }

                    sb.AppendLine();
                }

                // A blank line separates the matrix from the per-class statistics header, whose
                // nine columns match the nine values written for each class below.
                sb.AppendLine();
                sb.Append("Class,");
                sb.Append("Actual #,");
                sb.Append("Correct,");
                sb.Append("Missed detection,");
                sb.Append("False detection,");
                sb.Append("Precision,");
                sb.Append("Recall,");
                sb.Append("Missed detection ratio,");
                sb.Append("False detection ratio");
                sb.AppendLine();

                foreach (PrecisionRecallModel model in confusionMatrixData.PrecisionRecalls)
                {
                    sb.Append(model.ClassName + ",");
                    sb.Append(model.ActualClassCount + ",");
                    sb.Append(model.CorrectClassCount + ",");
                    sb.Append(model.MissClassCount + ",");
                    sb.Append(model.FalseClassCount + ",");
                    // Ratios are written with two decimals using the current culture's number
                    // format. Example: a Precision of 0.8567 is written as 0.86.
                    sb.Append(string.Format("{0:F2},", model.Precision));
                    sb.Append(string.Format("{0:F2},", model.Recall));
                    sb.Append(string.Format("{0:F2},", model.MissDetectionRatio));
                    sb.Append(string.Format("{0:F2},", model.FalseDetectionRatio));
                    sb.AppendLine();
                }

                return sb;
            }
        }

        /// <summary>
        /// Export flow: check that a model and a visible matrix exist, build the CSV text for the
        /// project type, and ask for a target path. It then writes the file as UTF-8 and reports
        /// success or the write error in a dialog.
        /// </summary>
        private void OnExportConfusionMatrixToExcel()
        {
            if (SelectedModel == null || !ResultInfo.ShowConfusionMatrix)
                return;

            StringBuilder sb = null;

            Logger.Info("Exporting ConfusionMatrix to a excel file...");

            if (ProjectInfo.ProjectType == ProjectType.Classification || ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                sb = ExportClassificationConfusionMatrixToCSV();
            }
            else
            {
                sb = ExportConfusionMatrixToCSV();
            }

            if (sb == null)
            {
                Logger.Info("Nothing to export.");
                return;
            }

            DateTime timeNow = DateTime.Now;

            // The default name combines a fixed prefix, the selected target type, the date as
            // yyyyMMdd and the time as hhmmss. With hh, the hour is on the 12-hour clock, so
            // 14:05:09 becomes 020509.
            string defaultFileName = "SuaKIT_" + ResultInfo.SelectedTargetType + "_ConfusionMatrix_[" + timeNow.ToString("yyyyMMdd") + "]_[" + timeNow.ToString("hhmmss") + "]";

            // OverwritePrompt makes the dialog confirm before an existing file is replaced.
            // CreatePrompt is off, so a new name is accepted without asking.
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog()
            {
                Filter = "CSV|*.csv",
                DefaultExt = "csv",
                FileName = defaultFileName,
                CheckPathExists = true,
                CreatePrompt = false,
                OverwritePrompt = true
            };

            bool? result = dialog.ShowDialog();

            // Only an explicit false counts as cancel; a true or null result continues to the path
            // checks.
            if (result == false)
            {
                Logger.Info("[UX] User canceled ConfusionMatrix export dialog.");
                return;
            }

            string path = dialog.FileName;

            // If the returned name is still exactly the bare default name, with no folder or
            // extension added, it is treated as a failed save and warning 2101 is shown.
            if (path == defaultFileName)
            {
                KeyInitialize();
                Logger.Warn("Failed to save ConfusionMatrix file: path=" + path);
                DialogHelper.Instance.ShowWarning(2101);
                return;
            }

            // The success callback sets an OK box only after the text has been written, and the
            // failure callback stores the box it receives. The check below reads whichever one was
            // assigned.
            ErrorBox errorBox = null;

            Logger.Info("Saving ConfusionMatrix file: path=" + path);

            // FileMode.Create makes a new file or truncates an existing one, so the chosen file
            // ends up holding only this export.
            LongPathUri.WriteUTF8TextFile(path, FileMode.Create, (writer) =>
            {
                writer.Write(sb.ToString());

                errorBox = ErrorBox.Create(ErrorBox.Result.OK, -1);
            },
            (_errorBox) =>
            {
                errorBox = _errorBox;
            });

            if (errorBox.Error != ErrorBox.Result.OK)
            {
                KeyInitialize();
                Logger.Warn("Failed to save ConfusionMatrix file: path=" + path);
                // The message fills a localized template with the localized text whose key is
                // built from the error's DialogCode; for example, DialogCode 5 looks up "String5".
                DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String816"), LocalizationLib.GetLocalizaionString($"String{errorBox.DialogCode}")));
                return;
            }

            KeyInitialize();
            Logger.Info("Saving ConfusionMatrix file was successful: path=" + path);
            DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String402"));
        }

        /// <summary>
        /// Keeps a reference to the matrix DataGrid for later cell-selection handling. The exact
        /// GetType comparison means a subclass of DataGrid is not stored.
        /// </summary>
        private void OnConfusionMatrixDataGridLoadedCommand(object dataGrid)
        {
            if (dataGrid == null || dataGrid.GetType() != typeof(DataGrid))
                return;

            _confusionMatrixDataGrid = dataGrid as DataGrid;
        }

        /// <summary>
        /// Turns the selected matrix cells into search filters and applies them. It then rebuilds
        /// per-tag counts from the filtered images and keeps the drawn image in step with the
        /// filtered view. Nothing happens until the grid has been stored by
        /// OnConfusionMatrixDataGridLoadedCommand.
        /// </summary>
        private void OnMatrixSelectedCellsChanged(object cell)
        {
            if (_confusionMatrixDataGrid == null)
                return;

            // The current cell needs a non-empty string header and a row with at least one item.
            // Each row item is expected to be a DataRowView whose first value is the row label.
            if (_confusionMatrixDataGrid.CurrentCell.Column == null || string.IsNullOrEmpty(_confusionMatrixDataGrid.CurrentCell.Column.Header as string)
                || (_confusionMatrixDataGrid.CurrentCell.Item as DataRowView).Row.ItemArray == null || (_confusionMatrixDataGrid.CurrentCell.Item as DataRowView).Row.ItemArray.Count() <= 0)
                return;

            List<SearchFilterModel> filterResult = new List<SearchFilterModel>();

            // With one cell, the train/test choice is set only through the FilterCheck flags. With
            // several cells, a TRAIN_VAL or TEST filter entry is also added in front of each
            // cell's filters.
            if (_confusionMatrixDataGrid.SelectedCells.Count == 1)
            {
                foreach (DataGridCellInfo cellInfo in _confusionMatrixDataGrid.SelectedCells)
                {
                    // The row label comes from the first column of the row and the column label
                    // from the column header; these are matched against class names or the words
                    // labeled/unlabeled.
                    string selectedMatrixRow = (cellInfo.Item as DataRowView).Row.ItemArray[0] as string;
                    string selectedMatrixColmn = cellInfo.Column.Header as string;

                    // For classification and one-class projects, the row is the labeled class and
                    // the column is the detected class.
                    if (ProjectInfo.ProjectType == ProjectType.Classification
                        || ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                    {
                        filterResult.Add(new SearchFilterModel(SearchFilterTypes.LABELED_CLASS, selectedMatrixRow, FilterOperatorTypes.OR));
                        filterResult.Add(new SearchFilterModel(SearchFilterTypes.DETECTED_CLASS, selectedMatrixColmn, FilterOperatorTypes.OR));
                    }
                    else
                    {
                        // Only the image-level matrix maps cells to filters, and columns whose
                        // header contains "IOU" are skipped. "labeled" and "unlabeled" are
                        // compared case-insensitively. Example: row "Unlabeled" with column
                        // "Labeled" gives NOT_LABELED plus DETECTED. Any other header, or the
                        // label-level matrix, adds nothing.
                        if (ResultInfo.SelectedMatrixType == ConfusionMatrixType.IMAGE && selectedMatrixColmn.IndexOf("IOU") == -1)
                        {
                            if (selectedMatrixRow.ToLower().Equals("labeled"))
                            {
                                filterResult.Add(new SearchFilterModel(SearchFilterTypes.LABELED, "", FilterOperatorTypes.OR));
                            }
                            else if (selectedMatrixRow.ToLower().Equals("unlabeled"))
                            {
                                filterResult.Add(new SearchFilterModel(SearchFilterTypes.NOT_LABELED, "", FilterOperatorTypes.OR));
                            }

                            if (selectedMatrixColmn.ToLower().Equals("labeled"))
                            {
                                filterResult.Add(new SearchFilterModel(SearchFilterTypes.DETECTED, "", FilterOperatorTypes.OR));
                            }
                            else if (selectedMatrixColmn.ToLower().Equals("unlabeled"))
                            {
                                filterResult.Add(new SearchFilterModel(SearchFilterTypes.NOT_DETECTED, "", FilterOperatorTypes.OR));
                            }
                        }
                    }
                }

                // The existing filters are replaced only when at least one filter was produced, so
                // a click that maps to nothing keeps the current filtering.
                if (filterResult.Count > 0)
                {
                    SearchFilterCollection.Clear();
                    filterResult.ForEach(element =>
                    {
                        SearchFilterCollection.Add(element);
                    });

                    FilterCheck.IsAllChecked = false;
                    FilterCheck.IsTrainChecked = false;
                    FilterCheck.IsTestChecked = false;

                    // Any target other than "Train & Validation" checks the test flag, matching
                    // the two values set in OnResultTargetTypeChangedCommand.
                    if (ResultInfo.SelectedTargetType == "Train & Validation")
                    {
                        FilterCheck.IsTrainChecked = true;
                    }
                    else
                    {
                        FilterCheck.IsTestChecked = true;
                    }

                    // Filtering is refreshed only after the filter collection and the check flags
                    // are both set, so the refresh sees the complete new state.
                    OnRefreshFilter();
                }
            }
            else
            {
                foreach (DataGridCellInfo cellInfo in _confusionMatrixDataGrid.SelectedCells)
                {
                    string selectedMatrixRow = (cellInfo.Item as DataRowView).Row.ItemArray[0] as string;
                    string selectedMatrixColmn = cellInfo.Column.Header as string;

                    // The first target entry uses OR and each later one uses AND. Example: two
                    // cells in the Test target give TEST(OR), the first cell's filters, TEST(AND),
                    // then the second cell's filters. In this branch the result is therefore never
                    // empty.
                    if (filterResult.Count == 0)
                    {
                        if (ResultInfo.SelectedTargetType == "Test")
                        {
                            filterResult.Add(new SearchFilterModel(SearchFilterTypes.TEST, "", FilterOperatorTypes.OR));
                        }
                        else
                        {
                            filterResult.Add(new SearchFilterModel(SearchFilterTypes.TRAIN_VAL, "", FilterOperatorTypes.OR));
                        }
                    }
                    else
                    {
                        if (ResultInfo.SelectedTargetType == "Test")
                        {
                            filterResult.Add(new SearchFilterModel(SearchFilterTypes.TEST, "", FilterOperatorTypes.AND));
                        }
                        else
                        {
                            filterResult.Add(new SearchFilterModel(SearchFilterTypes.TRAIN_VAL, "", FilterOperatorTypes.AND));
                        }
                    }

                    if (ProjectInfo.ProjectType == ProjectType.Classification
                        || ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                    {
                        filterResult.Add(new SearchFilterModel(SearchFilterTypes.LABELED_CLASS, selectedMatrixRow, FilterOperatorTypes.OR));
                        filterResult.Add(new SearchFilterModel(SearchFilterTypes.DETECTED_CLASS, selectedMatrixColmn, FilterOperatorTypes.OR));
                    }

                    else
                    {
                        if (ResultInfo.SelectedMatrixType == ConfusionMatrixType.IMAGE && selectedMatrixColmn.IndexOf("IOU") == -1)
                        {
                            if (selectedMatrixRow.ToLower().Equals("labeled"))
                            {
                                filterResult.Add(new SearchFilterModel(SearchFilterTypes.LABELED, "", FilterOperatorTypes.OR));
                            }
                            else if (selectedMatrixRow.ToLower().Equals("unlabeled"))
                            {
                                filterResult.Add(new SearchFilterModel(SearchFilterTypes.NOT_LABELED, "", FilterOperatorTypes.OR));
                            }

                            if (selectedMatrixColmn.ToLower().Equals("labeled"))
                            {
                                filterResult.Add(new SearchFilterModel(SearchFilterTypes.DETECTED, "", FilterOperatorTypes.OR));
                            }
                            else if (selectedMatrixColmn.ToLower().Equals("unlabeled"))
                            {
                                filterResult.Add(new SearchFilterModel(SearchFilterTypes.NOT_DETECTED, "", FilterOperatorTypes.OR));
                            }
                        }
                    }
                }

                if (filterResult.Count > 0)
                {
                    SearchFilterCollection.Clear();
                    filterResult.ForEach(element =>
                    {
                        SearchFilterCollection.Add(element);
                    });

                    FilterCheck.IsAllChecked = false;
                    FilterCheck.IsTrainChecked = false;
                    FilterCheck.IsTestChecked = false;

                    if (ResultInfo.SelectedTargetType == "Train & Validation")
                    {
                        FilterCheck.IsTrainChecked = true;
                    }
                    else
                    {
                        FilterCheck.IsTestChecked = true;
                    }

                    OnRefreshFilter();
                }
            }

            // Tag counts are taken from the view after OnRefreshFilter, so they describe the
            // filtered images only; tags with no matching image are left out.
            if (!CurrentImages.View.IsEmpty)
            {
                List<ImageModel> currentFilterImages = CurrentImages.View.Cast<ImageModel>().ToList();

                if (ResultInfo.TagInfo == null)
                {
                    ResultInfo.TagInfo = new ObservableCollection<ResultTagInfoModel>();
                }

                ResultInfo.TagInfo?.Clear();

                foreach (var tag in TagInfo.TagList)
                {
                    // Images without a tag never match, because the null-conditional name is
                    // compared with a tag name.
                    int count = currentFilterImages.Count(element => element.Tag?.Name == tag.Name);

                    if (count != 0)
                    {
                        ResultInfo.TagInfo.Add(new ResultTagInfoModel() { TagName = tag.Name, TagCount = count });
                    }
                }
            }
            else
            {
                if (ResultInfo.TagInfo != null)
                {
                    ResultInfo.TagInfo?.Clear();
                }
            }

            // If the selected image was filtered out, the first image in the view becomes selected
            // and is redrawn with its class. If the view is empty or nothing was selected, the
            // drawing is cleared instead.
            if (!CurrentImages.View.IsEmpty && SelectedImage != null)
            {
                var list = CurrentImages.View.Cast<ImageModel>().ToList();

                if (!list.Contains(SelectedImage))
                {
                    SelectedImage = list.First();

                    Drawing.SetImage(SelectedImage, ProjectInfo, ClassInfo.ClassList);
                    Drawing.SetClass(SelectedImage.SelectedClass, ProjectInfo, ClassInfo.ClassList);
                }
            }
            else
            {
                Drawing.ImageClear();
                Drawing.SetClass(null, null, null);
            }
        }

        /// <summary>
        /// Opens the color-map dialog with the current brush, threshold, score range and whether
        /// the selected model has been evaluated. That last value is false when no model is
        /// selected or IsEvaluated is null. The returned flag is kept even when the dialog returns
        /// no model.
        /// </summary>
        private void OnSetColorMapCommand()
        {
            bool isSetColorMap = true;
            KeyInitialize();

            ColorMapModel model = DialogHelper.Instance.ShowColorMapDialog(
                ColorMapBrush,
                DefectScoreThreshold,
                _isSetColorMap,
                SelectedModel != null ? SelectedModel.IsEvaluated.HasValue ? SelectedModel.IsEvaluated.Value : false : false,
                ScoreMin,
                ScoreMax,
                out isSetColorMap);

            _isSetColorMap = isSetColorMap;

            // The new brush is applied only when the dialog returns a model. The defect-score map
            // is then redrawn or removed according to DataVisible, and the OCL layers are redrawn
            // from the same visibility settings.
            if (model != null)
            {
                ColorMapBrush = model.Brush;

                if (DataVisible.IsContainScoreMap)
                {
                    SetMap(PelvoNia.DrawingService.Shape.MapType.DefectScore);
                }
                else
                {
                    Drawing.RemoveMap();
                }

                Drawing.DrawFromVisible_OCL(DataVisible);
            }
        }

        /// <summary>
        /// "Show" sets IsOpenThreshold to false and "Hide" sets it to true; any other string leaves
        /// it unchanged.
        /// </summary>
        private void OnShowThresholdCommand(string isVisible)
        {
            if (string.IsNullOrEmpty(isVisible))
                return;

            switch (isVisible)
            {
                case "Show":
                    IsOpenThreshold = false;
                    break;

                case "Hide":
                    IsOpenThreshold = true;
                    break;

                default:
                    break;
            }
        }
    }
}
