/*
 * Loads overlay maps for the selected image and hands them to the drawing layer. It also runs the
 * project view's "more" menu: opening export, import, auto-set and labeling dialogs, exporting the
 * visible grid to CSV, and editing user tags. SetMap reads map files from paths stored on
 * SelectedImage, but only once the selected model's folder exists; the defect-score case colours
 * the probability map through a lookup table built from ColorMapBrush. Several handlers share
 * state. OnSelectAllCommand fills _allSelected and sets _isAllFlag, which
 * OnTagSelectionChangedCommand then uses to pick the images a tag goes to. OnTagFocusCommand
 * stores _afterTag so that OnTagChangeCommand and OnTagLostFocusCommand can rename it. Dialog view
 * models are created on first use, kept in properties, and shown by setting the dialog kind on
 * VisibleManager and then raising IsDialogVisible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using OpenCvSharp;
using OpenCvSharp.Extensions;

using PelvoNia.ProjectService;
using System.Windows;
using CyteVel.ViewModels.Base;
using CyteVel.DrawingTool;
using PelvoNia.VisibleService;
using DalmeDor.Model.Visibility;
using DalmeDor.Model.ProjectData;
using PelvoNia.DrawingService.Shape;
using System.Windows.Media.Imaging;
using CyteVel.Dialogs.ViewModels.MoreMenu;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using CyteVel.Dialogs;
using MahApps.Metro.Controls;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using DalmeDor.Message;
using System.Windows.Media;
using DalmeDor;
using DalmeDor.Model;
using DalmeDor.Utility;
using DalmeDor.Extensions;
using MahApps.Metro;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Newtonsoft.Json;
using DalmeDor.Platform;
using TalmeVo;
using Dragablz.Dockablz;

namespace CyteVel.ViewModels
{
    #region Pop Up Veiwmodel
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Draws the overlay of the given type for SelectedImage through Drawing.DrawMap. It needs
        /// ProjectInfo and SelectedModel, and does nothing unless the folder
        /// &lt;ProjectPath&gt;\&lt;ProjectName&gt;\Model\&lt;model Guid&gt; exists. In the
        /// file-based cases a missing image, map data or path returns quietly, and any exception is
        /// logged with the map type before returning.
        /// </summary>
        private void SetMap(MapType mapType)
        {
            if (ProjectInfo == null || SelectedModel == null)
                return;

            // The path is joined with a literal backslash; for example, ProjectPath "D:\P",
            // ProjectName "A" and Guid "g1" give D:\P\A\Model\g1.
            var modelPath = $"{ProjectInfo.ProjectPath}\\{ProjectInfo.ProjectName}\\Model";
            var modelDetail = System.IO.Path.Combine(modelPath, SelectedModel.Guid);

            var directoryInfo = new DirectoryInfo(modelDetail);
            var mapPath = string.Empty;

            // Only the model folder is checked here; each map file's existence and extension are
            // checked inside its own case.
            if (directoryInfo.Exists)
            {
                DalmeDor.Utility.Logger.Info($"ProjectUnitViewModel SetMap {mapType} Called");

                switch (mapType)
                {
                    #region Uncertainty
                    case MapType.Uncertainty:
                        {
                            try
                            {
                                if (SelectedImage == null || SelectedImage.UncerMapData == null)
                                    return;

                                mapPath = SelectedImage.UncerMapData.MapPath;

                                if (string.IsNullOrEmpty(mapPath))
                                    return;

                                var info = new FileInfo(mapPath);

                                // FileInfo.Extension is compared with ordinal ==, so the match is
                                // case-sensitive and a file ending in ".UMAP" is skipped without
                                // drawing or logging.
                                if (info != null && info.Exists && info.Extension == ".umap")
                                {
                                    // ImreadModes.Unchanged keeps the stored depth and channel
                                    // count, so the bitmap is built from the map exactly as it was
                                    // saved.
                                    var map = OpenCVHelper.ImReadW(info.FullName, ImreadModes.Unchanged);
                                    var source = BitmapSourceConverter.ToBitmapSource(map);
                                    Drawing.DrawMap(source, mapType);
                                }
                            }
                            catch (Exception e)
                            {
                                DalmeDor.Utility.Logger.Error($"ProjectUnitViewModel SetMap __ Error {mapType} __ {e.Message}");
                                return;
                            }
                            break;
                        }
                    #endregion

                    #region Probability
                    case MapType.Probability:
                        {
                            try
                            {
                                if (SelectedImage == null || SelectedImage.ProbMapData == null)
                                    return;

                                mapPath = SelectedImage.ProbMapData.MapPath;

                                if (string.IsNullOrEmpty(mapPath))
                                    return;

                                var info = new FileInfo(mapPath);

                                // Same steps as the uncertainty case, but with the probability map
                                // path and the ".pmap" extension.
                                if (info != null && info.Exists && info.Extension == ".pmap")
                                {
                                    var map = OpenCVHelper.ImReadW(info.FullName, ImreadModes.Unchanged);
                                    var source = BitmapSourceConverter.ToBitmapSource(map);
                                    Drawing.DrawMap(source, mapType);
                                }
                            }
                            catch (Exception e)
                            {
                                DalmeDor.Utility.Logger.Error($"ProjectUnitViewModel SetMap __ Error {mapType} __ {e.Message}");
                                return;
                            }
                            break;
                        }
                    #endregion

                    #region VisualDebug
                    case MapType.VisualDebug:
                        {
                            try
                            {
                                if (SelectedImage == null || SelectedImage.VisualDebug == null)
                                    return;

                                mapPath = SelectedImage.VisualDebug.MapPath;

                                if (string.IsNullOrEmpty(mapPath))
                                    return;

                                var info = new FileInfo(mapPath);

                                // Unlike the two cases above, any existing file is drawn whatever
                                // its extension.
                                if (info != null && info.Exists)
                                {
                                    var map = OpenCVHelper.ImReadW(info.FullName, ImreadModes.Unchanged);
                                    var source = BitmapSourceConverter.ToBitmapSource(map);
                                    Drawing.DrawMap(source, mapType);
                                }
                            }
                            catch (Exception e)
                            {
                                DalmeDor.Utility.Logger.Error($"ProjectUnitViewModel SetMap __ Error {mapType} __ {e.Message}");
                                return;
                            }
                            break;
                        }
                    #endregion

                    #region ColorMap
                    // Builds a 256-entry BGR lookup table from the gradient of ColorMapBrush and
                    // applies it to the min-max normalized probability map; nothing is drawn while
                    // the brush is null.
                    case MapType.DefectScore:
                        {
                            if (ColorMapBrush != null)
                            {
                                var cm = new Mat(256, 1, MatType.CV_8UC3);
                                // The step is 1/256, so the loop samples relative positions 1/256,
                                // 2/256 and so on while they stay below 1.0.
                                var inc = 1.0d / 256;
                                var inc2 = 0;

                                for (var cmi = inc; cmi < 1.0; cmi += inc)
                                {
                                    var color = ColorMapBrush.GradientStops.GetRelativeColor(cmi);
                                    var p = cm.At<Vec3b>(0, inc2++);
                                    // Channels are written in B, G, R order because OpenCV keeps
                                    // CV_8UC3 pixels as BGR.
                                    p.Item0 = color.B;
                                    p.Item1 = color.G;
                                    p.Item2 = color.R;
                                    cm.Set(0, inc2, p);
                                }

                                // Entry 0 is then forced to BGR (255, 0, 0), which is pure blue,
                                // so pixels whose normalized value is 0 always show blue whatever
                                // the gradient holds.
                                var lutCM = cm.At<Vec3b>(0, 0);
                                lutCM.Item0 = 255;
                                lutCM.Item1 = 0;
                                lutCM.Item2 = 0;
                                cm.Set(0, 0, lutCM);

                                // Only tested images that have probability map data get coloured;
                                // in every other case the current overlay is removed instead.
                                if (SelectedImage != null && SelectedImage.ProbMapData != null && SelectedImage.IsTested)
                                {
                                    try
                                    {
                                        // The probability map is read straight from its stored
                                        // path, without the ".pmap" extension check used in the
                                        // Probability case.
                                        Mat OriginImage = new Mat(SelectedImage.ProbMapData.MapPath, ImreadModes.Unchanged);
                                        // MinMax stretches the smallest value to 0 and the largest
                                        // to 255. For example, a map spanning 0.2 to 0.6 sends 0.4
                                        // to 127.5, which the 8-bit conversion rounds to 128.
                                        Cv2.Normalize(OriginImage, OriginImage, 0, 255, NormTypes.MinMax);
                                        OriginImage.ConvertTo(OriginImage, MatType.CV_8UC1);
                                        // Cv2.LUT needs source channels that match the 3-channel
                                        // table, so the grey image is expanded to BGR; each pixel
                                        // is then replaced by the table entry for its grey value,
                                        // and the result is written back into OriginImage.
                                        Mat SrcImage = OriginImage.CvtColor(ColorConversionCodes.GRAY2BGR);
                                        Cv2.LUT(SrcImage, cm, OriginImage);
                                        BitmapSource source = BitmapSourceConverter.ToBitmapSource(OriginImage);
                                        Drawing.DrawMap(source, mapType);
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.Error("SetMap Error Message is " + e.Message);
                                        return;
                                    }
                                }
                                else
                                {
                                    Drawing.RemoveMap();
                                }
                            }
                            else
                            {
                                DalmeDor.Utility.Logger.Error($"ProjectUnitViewModel SetMap Called __ ColorMapBrush is null __");
                            }
                            break;
                        }
                        #endregion
                }
            }
            else
            {
                // The message logs the model folder path that was not found.
                DalmeDor.Utility.Logger.Error($"{modelDetail} 해당 경로에 데이터가 존재하지 않습니다.");
                return;
            }
            
        }
        /// <summary>
        /// Selects every image that currently passes the view's filter, not the whole ImageList. It
        /// records them in _allSelected and sets _isAllFlag so the next tag assignment goes to this
        /// set, then writes the count to DataInfo.Selected. Nothing changes when either list or the
        /// view is empty.
        /// </summary>
        public void OnSelectAllCommand()
        {
            if (ImageList == null || ImageList.Count == 0 || CurrentImages == null || CurrentImages.View.IsEmpty)
            {
                return;
            }
            var cnt = 0;
            // ToList takes a snapshot, so later filter changes do not alter which images
            // _allSelected refers to.
            _allSelected = CurrentImages.View.Cast<ImageModel>().ToList();
            _allSelected.ForEach(element =>
            {
                element.IsSelected = true;
                cnt++;
            });
            _isAllFlag = true;
            DataInfo.Selected = cnt;
        }

        /// <summary>
        /// Moves the magic tool's range threshold by one step. A decrease happens only from 1 or
        /// more, so this path never takes it below 0: 0 with flag false stays 0, and 5 with flag
        /// true becomes 6. The colour argument is passed as -1.
        /// </summary>
        public void ControlMagicRangeThreshold(bool flag)
        {
            int inputValue = Drawing.RangeThreshold;

            if (flag)
            {
                inputValue++;
            }
            else
            {
                if (inputValue >= 1)
                {
                    inputValue--;
                }
            }

            Drawing.UpdateMagicDraw(inputValue, -1);
        }

        /// <summary>
        /// Same one-step change for the colour range, passing -1 as the range argument.
        /// </summary>
        public void ControlMagicColorThreshold(bool flag)
        {
            int inputValue = Drawing.MagicColorRange;

            if (flag)
            {
                inputValue++;
            }
            else
            {
                if (inputValue >= 1)
                {
                    inputValue--;
                }
            }

            Drawing.UpdateMagicDraw(-1, inputValue);
            // The value is read back from Drawing rather than taken from inputValue, so the bound
            // property mirrors whatever Drawing holds after the update.
            MagicColorRange = Drawing.MagicColorRange;


        }

        /// <summary>
        /// Copies the bound colour range into Drawing; this is the reverse of the read-back in
        /// ControlMagicColorThreshold.
        /// </summary>
        void OnColorRangeChangedCommand()
        {
            Drawing.MagicColorRange = MagicColorRange;
        }

        /// <summary>
        /// Applies the stored pen thickness that matches the menu name. Names other than "Mask" and
        /// "Label", as well as a null Drawing, leave the thickness as it was.
        /// </summary>
        public void OnPenThicknessChangedCommand(string menu)
        {
            if (string.IsNullOrEmpty(menu) || Drawing == null)
                return;
            switch (menu)
            {
                case "Mask":
                    Drawing.PenThickness = MaskPenThickness;
                    break;
                case "Label":
                    Drawing.PenThickness = LabelPenThickness;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shortcut path to the auto-set dialog, with the same steps as the AutoSet menu case. It
        /// stops when TaskManagerException returns true or when CheckException rejects the current
        /// images, classes and tags.
        /// </summary>
        public void ShortCutRunAutoset()
        {
            if (TaskManagerException())
            {
                return;
            }

            if (!ImageAutoSetDialogViewModel.CheckException(ImageList, ClassInfo, TagInfo))
            {
                return;
            }

            // The dialog view model is built once from the lists as they are at that moment; later
            // shortcut uses reuse it without passing them again.
            if (ImageAutoSet == null)
            {
                ImageAutoSet = new ImageAutoSetDialogViewModel(ProjectInfo.ProjectType, ImageList, ClassInfo, TagInfo);
            }

            // The dialog kind is set on VisibleManager first, and only then is the dialog host
            // made visible through IsDialogVisible.
            VisibleManager.Instance.SetDialog(DialogVisible, Dialog.AutoSet);

            IsDialogVisible = true;
        }
        /// <summary>
        /// Runs the chosen "more" menu entry. Entries that open data-changing dialogs, and
        /// ChangeProject, first return when TaskManagerException reports true; VisualLabeler and
        /// CopyProject run without that check.
        /// </summary>
        private void OnMoreMenuCommand(MoreMenuType menu)
        {
            switch (menu)
            {
                case MoreMenuType.EditColumn:
                    {
                        Logger.Info($"OnMoreMenuCommand Called __ EditColumn");

                        KeyInitialize();
                        var result = DialogHelper.Instance.ShowColumnEditDialog(ProjectInfo, _imageDataGrid, _dataService);
                        // A null or empty result from the column editor changes nothing, including
                        // the stored column indexes.
                        if (result == null)
                            return;
                        if (result != null && result.Count == 0)
                            return;

                        var tempIndexList = new List<int>();

                        try
                        {
                            // Each entry shows or hides the grid column at its Index, and the
                            // indexes of shown entries are collected in result order.
                            result.ForEach(element =>
                            {
                                if (element.IsShow)
                                {
                                    tempIndexList.Add(element.Index);
                                }

                                _imageDataGrid.Columns[element.Index].Visibility = element.IsShow ? Visibility.Visible : Visibility.Collapsed;
                                // The column at position (number of shown entries − 1) gets star
                                // width to fill the remaining space; for example, with 5 shown
                                // entries, column 4 stretches.
                                _imageDataGrid.Columns[result.Count(r => r.IsShow) - 1].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                            });

                            // The shown indexes are stored only after every column was updated; if
                            // an exception occurs, earlier columns keep their change but the
                            // stored array stays unchanged.
                            ProjectInfo.ImageDataGridColumns = tempIndexList.ToArray();
                        }
                        catch (Exception e)
                        {
                            Logger.Error($"OnMoreMenuCommand Error __ {e.Message}");
                            return;
                        }
                        break;
                    }

                case MoreMenuType.AdvancedSettings:
                    {
                        // Switches the main view by message; the receiver decides what Index 2
                        // means.
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new ViewChangeMessage { Order = MsgType.View, Index = 2 });
                        break;
                    }

                case MoreMenuType.ExportAll:
                    {
                        // Export needs at least one image and at least one class; otherwise
                        // warning 2033 is shown instead.
                        if (ImageList != null && ImageList.Count != 0 && ClassInfo != null && ClassInfo.ClassList != null && ClassInfo.ClassList.Count != 0)
                        {
                            // ImageExport is created and initialized once, with a ToList copy of
                            // ImageList; later openings reuse that copy.
                            if (ImageExport == null)
                            {
                                ImageExport = new ImageExportDialogViewModel();
                                ImageExport.InitProjectInfo(ProjectInfo, ImageList.ToList(), ClassInfo);
                            }

                            Logger.Info($"OnMoreMenuCommand Called __ ExportAll");
                            VisibleManager.Instance.SetDialog(DialogVisible, Dialog.ExportImage);
                            IsDialogVisible = true;
                        }
                        else
                        {
                            KeyInitialize();
                            DialogHelper.Instance.ShowWarning(2033);
                        }
                        break;
                    }
                case MoreMenuType.AutoSet:
                    {
                        if (TaskManagerException())
                        {
                            return;
                        }

                        if (!ImageAutoSetDialogViewModel.CheckException(ImageList, ClassInfo, TagInfo))
                            break;

                        if (ImageAutoSet == null)
                        {
                            ImageAutoSet = new ImageAutoSetDialogViewModel(ProjectInfo.ProjectType, ImageList, ClassInfo, TagInfo);
                        }

                        VisibleManager.Instance.SetDialog(DialogVisible, Dialog.AutoSet);

                        IsDialogVisible = true;
                        break;
                    }
                case MoreMenuType.SetByFileName:
                    {
                        if (TaskManagerException())
                        {
                            return;
                        }

                        // The view model is created once, but the current lists and data service
                        // are assigned and Init is called on every opening.
                        if (ImageSetByFileName == null)
                        {
                            ImageSetByFileName = new ImageSetByNameDialogViewModel();
                        }

                        VisibleManager.Instance.SetDialog(DialogVisible, Dialog.SetByFileName);
                        ImageSetByFileName.ImageList = ImageList;
                        ImageSetByFileName.DataInfo = DataInfo;
                        ImageSetByFileName.ClassInfo = ClassInfo;
                        ImageSetByFileName.TagInfo = TagInfo;
                        ImageSetByFileName.Init(_dataService);
                        IsDialogVisible = true;
                        break;
                    }
                case MoreMenuType.ImportLabel:
                    {
                        if (TaskManagerException())
                        {
                            return;
                        }

                        if (ImportData == null)
                        {
                            ImportData = new ImageImportDialogViewModel();
                        }

                        VisibleManager.Instance.SetDialog(DialogVisible, Dialog.ImportLabel);
                        // Label imports pass whether the project is a Classification project. Mask
                        // imports below always pass false, and both share the same ImportData
                        // instance, which InitData reinitializes each time.
                        ImportData.InitData(ImportType.Label, ProjectInfo.ProjectType == ProjectType.Classification);
                        ImportData.ImageList = ImageList;
                        ImportData.ClassInfo = ClassInfo;
                        IsDialogVisible = true;
                        break;
                    }

                case MoreMenuType.ImportMask:
                    {
                        if (TaskManagerException())
                        {
                            return;
                        }

                        if (ImportData == null)
                        {
                            ImportData = new ImageImportDialogViewModel();
                        }

                        VisibleManager.Instance.SetDialog(DialogVisible, Dialog.ImportMask);
                        ImportData.InitData(ImportType.Mask, false);
                        ImportData.ImageList = ImageList;
                        ImportData.ClassInfo = ClassInfo;
                        IsDialogVisible = true;
                        break;
                    }

                case MoreMenuType.LabelingByFileName:
                    {
                        if (TaskManagerException())
                        {
                            return;
                        }

                        if (LabelingByFileName == null)
                        {
                            LabelingByFileName = new LabelingByFileNameDialogViewModel();
                        }

                        // Same reuse pattern: one instance, refreshed with current data and Init
                        // on every opening.
                        VisibleManager.Instance.SetDialog(DialogVisible, Dialog.LabelingByFileName);
                        LabelingByFileName.DataInfo = DataInfo;
                        LabelingByFileName.ImageList = ImageList;
                        LabelingByFileName.ClassInfo = ClassInfo;
                        LabelingByFileName.TagInfo = TagInfo;
                        LabelingByFileName.Init(_dataService);
                        IsDialogVisible = true;
                        break;
                    }

                case MoreMenuType.ExportCsv:
                    {
                        // ExportCSV is async void, so it returns here at its first incomplete
                        // await. The save-file dialog is therefore shown while the process view is
                        // up, and HideDialog runs before the file write finishes.
                        ShowProcess(ProcessType.EXPORT_CSV);
                        ExportCSV();
                        HideDialog();
                        break;
                    }
                case MoreMenuType.ChangeProject:
                    {
                        // Leaving the project is refused while TaskManagerException reports true;
                        // the MenuMessage receiver does the actual closing.
                        if (TaskManagerException())
                        {
                            return;
                        }

                        // 프로젝트 나가기
                        Messenger.Default.Send(new MenuMessage(MenuType.CloseProject));

                        break;
                    }
                case MoreMenuType.VisualLabeler:
                    OnGoVisualLabelerCommand();
                    break;
                case MoreMenuType.CopyProject:
                    Messenger.Default.Send(new MenuMessage(MenuType.CopyProject));
                    break;
            }
        }
        /// <summary>
        /// Writes dt as CSV text, with every header and cell passed through ExcelUtil.CsvField and
        /// followed by a comma. The header's final comma is removed before the line break. Any
        /// exception is logged at Info level and swallowed, so the caller is not told that the
        /// write failed.
        /// </summary>
        public void ExportExcel(string fileName, string sheetName, DataTable dt, int alternateLineCount = 2)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                foreach (DataColumn column in dt.Columns)
                {
                    sb.Append(ExcelUtil.CsvField(column.ColumnName) + ",");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.AppendLine();

                // Rows
                foreach (DataRow row in dt.Rows)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        sb.Append(ExcelUtil.CsvField(row[j]) + ",");
                    }

                    sb.AppendLine();
                }

                // Encoding.UTF8 writes a byte-order mark, so the file begins with it.
                File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
            }
            catch (Exception e)
            {
                Logger.Info(e.Message);
            }
        }
        /// <summary>
        /// Builds a DataTable from the grid's visible columns and the filtered view, asks for a
        /// save path, then writes the file on a background thread. Each file of an image gets its
        /// own row; for example, an image with 3 files yields 3 rows that differ only in file name.
        /// </summary>
        private async void ExportCSV()
        {
            var view = CurrentImages.View;
            var data = view.Cast<ImageModel>();

            // An empty filtered view shows warning 805 and exports nothing.
            if (data.Count() == 0)
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(805);
                return;
            }

            var dt = new DataTable();

            var indexes = new List<int>();
            // Records the grid position of every visible column, and these positions drive the
            // switch below. A DataTable column is added only when the header is exactly a
            // TextBlock, since GetType() == typeof does not match subclasses.
            foreach (var columns in _imageDataGrid.Columns)
            {
                if (columns.Visibility == Visibility.Visible)
                {
                    var index = _imageDataGrid.Columns.IndexOf(columns);
                    indexes.Add(index);
                    if (columns.Header.GetType() == typeof(TextBlock))
                    {
                        var tb = (TextBlock)columns.Header;
                        dt.Columns.Add(new DataColumn(tb.Text));
                    }
                }
            }

            foreach (var item in data)
            {
                foreach (var path in item.ImageFiles)
                {
                    var row = dt.NewRow();
                    int columnIndex = 0;
                    // Each handled position fills the next DataTable cell in order; for example,
                    // visible positions 1, 4 and 9 fill cells 0, 1 and 2 with file name, selected
                    // class, and max score or noise.
                    indexes.ForEach(element =>
                    {
                        switch (element)
                        {
                            case 0:
                                // A Num of 0 is exported as an empty cell.
                                row[columnIndex++] = item.Num == 0 ? "" : Convert.ToString(item.Num);
                                break;
                            case 1:
                                row[columnIndex++] = path.FileName;
                                break;
                            case 2:
                                row[columnIndex++] = item.Set;
                                break;
                            case 3:
                                row[columnIndex++] = item.Tag?.Name;
                                break;
                            case 4:
                                row[columnIndex++] = item.SelectedClass?.Name;
                                break;
                            case 5:
                                row[columnIndex++] = item.DetectedClass?.Name;
                                break;
                            case 6:
                                row[columnIndex++] = item.UserLabels?.Count;
                                break;
                            case 7:
                                // For OneClassLearning projects, positions 7, 9, 10 and 11 export
                                // one-class values instead of detected labels, noise, probability
                                // and uncertainty.
                                if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                                    row[columnIndex++] = item.OclContours?.Count;
                                else
                                    row[columnIndex++] = item.DetectedLabels?.Count;
                                break;
                            case 8:
                                row[columnIndex++] = item.UserLabels?.Count;
                                break;
                            case 9:
                                if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                                    row[columnIndex++] = item.MaxScore;
                                else
                                    row[columnIndex++] = item.Noise;
                                break;
                            case 10:
                                if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                                    row[columnIndex++] = item.OclThreshold;
                                else
                                    row[columnIndex++] = item.Probability;
                                break;
                            case 11:
                                // Condition 0 gives "W and H" and any other value gives "W or H";
                                // MinWidth 10 and MinHeight 20 with condition 0 give "10 and 20".
                                // A null OclFiltering makes the comparison false and yields " or
                                // ".
                                if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
                                    if (item.OclFiltering?.Condition == 0)
                                        row[columnIndex++] = $"{item.OclFiltering?.MinWidth} and {item.OclFiltering?.MinHeight}";
                                    else
                                        row[columnIndex++] = $"{item.OclFiltering?.MinWidth} or {item.OclFiltering?.MinHeight}";
                                else
                                    row[columnIndex++] = item.Uncertainty;
                                break;
                        }
                    });
                    dt.Rows.Add(row);
                }
            }

            // No rows, for example when every filtered image has no files, ends the export
            // silently.
            if (dt.Rows == null || dt.Rows.Count == 0)
                return;

            string projectTitle = string.Empty;
            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                projectTitle = $"OneClassLearningSegmentation";
            }
            else
            {
                projectTitle = $"{ProjectInfo.InputType.ToTitle()}{ProjectInfo.ProjectType}";
            }

            // The default name is the bracketed project title, the project name, and today's date
            // in yyyy.MM.dd form, joined by underscores.
            var fileName = $"[{projectTitle}]_{ProjectInfo.ProjectName}_{DateTime.Now.ToString("yyyy.MM.dd")}";

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "CSV|*.csv";
            saveFileDialog.DefaultExt = "csv";
            saveFileDialog.FileName = fileName;
            saveFileDialog.CreatePrompt = false;
            saveFileDialog.OverwritePrompt = true;
            // ShowDialog returns bool?, and only an explicit false cancels the export.
            if (saveFileDialog.ShowDialog() == false) return;

            // The write runs on a thread-pool thread, capturing dt and the chosen path, with
            // ProjectInfo.ImageCountByGroup passed as alternateLineCount.
            await Task.Run(() =>
            {
                ExportExcel(saveFileDialog.FileName, ProjectInfo.ProjectName, dt, ProjectInfo.ImageCountByGroup);
            });
        }
        /// <summary>
        /// Assigns the chosen tag in order of precedence: to _beforeSelected when it is non-empty
        /// and select-all is off, else to _allSelected when select-all is on, else to SelectedImage
        /// alone.
        /// </summary>
        private void OnTagSelectionChangedCommand(object tag)
        {
            if (tag == null)
                return;

            var tagInfo = tag as TagModel;

            Logger.Info($"Name is {tagInfo.Name}. Color is {tagInfo.PrimaryKey}");

            if (_beforeSelected.Count > 0 && !_isAllFlag)
            {
                foreach (var element in _beforeSelected)
                {
                    element.Tag = tagInfo;
                }
            }
            else if (_isAllFlag)
            {
                if (_allSelected.Count > 0)
                {
                    _allSelected.ForEach(element =>
                    {
                        element.Tag = tagInfo;
                    });
                }
            }
            else
            {
                if (SelectedImage != null)
                {
                    SelectedImage.Tag = tagInfo;
                }
            }

            // Tag counts are recomputed after every branch, even when no image received the tag.
            _dataService.UpdateTagCount(ImageList, TagInfo);
        }

        /// <summary>
        /// The edited text goes only to _afterTag; it reaches TagList when the text box loses
        /// focus.
        /// </summary>
        private void OnTagChangeCommand(string obj)
        {
            if (obj != null && _afterTag != null)
            {
                _afterTag.Name = obj.ToString();
            }
        }

        /// <summary>
        /// Copies _afterTag's name to every TagList entry with the same PrimaryKey, then clears
        /// IsFocusTextBox.
        /// </summary>
        private void OnTagLostFocusCommand()
        {
            Logger.Info($"Tag LostFocus");
            if (TagInfo.TagList == null || TagInfo.TagList.Count == 0)
                return;

            foreach (var tag in TagInfo.TagList)
            {
                if (tag.PrimaryKey == _afterTag.PrimaryKey)
                {
                    tag.Name = _afterTag.Name;
                }
            }

            IsFocusTextBox = false;
        }

        private void OnTagFocusCommand(object tag)
        {
            Logger.Info($"Tag Focus");
            // The focused tag is remembered for rename; an argument that is not a TagModel leaves
            // _afterTag null.
            _afterTag = tag as TagModel;
            IsFocusTextBox = true;
        }

        /// <summary>
        /// Adds a tag when there are fewer than 200, otherwise shows warning 2034. Num is the tag
        /// grid's row count plus one, and the tag is inserted at index Num − 1: with 3 rows it
        /// becomes "TempTag4" at index 3. It relies on _userTagDataGrid having been stored by
        /// OnTagLoadedCommand.
        /// </summary>
        private void OnCreateTagCommand()
        {
            if (TagInfo != null && TagInfo.TagList != null && TagInfo.TagList.Count < 200)
            {
                var tag = new TagModel();
                tag.Num = _userTagDataGrid.Items.Count + 1;
                tag.Name = "TempTag" + tag.Num;
                tag.PrimaryKey = Guid.NewGuid();
                TagInfo.TagList.Insert(tag.Num - 1, tag);
            }
            else
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2034);
            }
        }

        /// <summary>
        /// Removes the selected tag. Images that carry it by PrimaryKey get a null tag, and the
        /// tags that followed it are renumbered one lower.
        /// </summary>
        private void OnRemoveTagCommand()
        {
            if (TagInfo.SelectedTag == null)
                return;
            // The start index is taken before Remove. For example, removing Num 2 from tags 1 to 4
            // gives startNum 1, and the former 3 and 4, now at indices 1 and 2, become 2 and 3.
            var startNum = TagInfo.SelectedTag.Num - 1;

            foreach (var image in ImageList)
            {
                if (image.Tag != null && image.Tag.PrimaryKey == TagInfo.SelectedTag.PrimaryKey)
                {
                    image.Tag = null;
                }
            }

            TagInfo.TagList.Remove(TagInfo.SelectedTag);

            for (int i = startNum; i < TagInfo.TagList.Count; i++)
            {
                TagInfo.TagList[i].Num--;
            }
        }

        /// <summary>
        /// Keeps the first tag grid passed in; later calls, and calls with null, are ignored.
        /// </summary>
        private void OnTagLoadedCommand(object datagrid)
        {
            if (datagrid == null || _userTagDataGrid != null)
                return;

            _userTagDataGrid = datagrid as DataGrid;
        }
    }
    #endregion
}
