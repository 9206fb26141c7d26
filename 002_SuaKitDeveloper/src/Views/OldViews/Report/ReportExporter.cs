/*
 * Builds an HTML evaluation report for a trained model and can also write per-image output folders
 * next to it. Export asks for a target folder and creates a subfolder stamped with the time. On a
 * worker thread it then fills a ReportModel with confusion-matrix tables and, optionally,
 * thumbnails with shape overlays, and renders it through a cshtml template into an HTML file named
 * after the project. Both the report images and the folder export get their image list from
 * GetPairImgItems, which pairs each test-set evaluation with the files of its image. Shapes are
 * drawn with GDI+ for report thumbnails and with OpenCV for exported images, and both paths read
 * class colors from hex strings.
 */
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using OpenCvSharp;
using DalmeDor.Model.OldData.Report;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;

namespace CyteVel.Views.OldViews.Report
{
    /// <summary>
    /// Every property is read while Export runs, including from the worker thread, so all of them
    /// must be set before Export is called.
    /// </summary>
    public class ReportExporter
    {
        /// <summary>
        /// Gives the project name used for the HTML file name. Its project type selects the
        /// matrices, the per-image fields and the drawing styles, and its ImageCountByGroup sets
        /// how many numbered group folders are made.
        /// </summary>
        public ProjectInfoModel ProjectInfo { get; set; }

        /// <summary>
        /// Source of the test confusion matrices and of EvaluateData, the per-image results that
        /// are paired with ImageList.
        /// </summary>
        public TrainDataModel SelectedModel { get; set; }

        /// <summary>
        /// Read only by the classification folder export, which makes one Label folder and one
        /// Detect folder per class name.
        /// </summary>
        public IList<ClassModel> ClassList { get; set; }

        /// <summary>
        /// Images whose files are paired with test results; an image with no test-set result is
        /// skipped everywhere it is used.
        /// </summary>
        public IList<ImageModel> ImageList { get; set; }

        /// <summary>
        /// When true, thumbnails and overlay images are written under ReportImage and listed in the
        /// report.
        /// </summary>
        public bool IsIncludeImage { get; set; }

        /// <summary>
        /// When true, original and annotated copies are also written into folder trees beside the
        /// HTML file.
        /// </summary>
        public bool IsExportImage { get; set; }

        public bool IsClassification { get; set; }

        /// <summary>
        /// Stores the arguments by reference without null checks, so changes made to the lists
        /// before Export runs are seen by it.
        /// </summary>
        public ReportExporter(ProjectInfoModel projectInfo, TrainDataModel selectedModel, IList<ClassModel> classList, IList<ImageModel> imageList, bool isIncludeImage, bool isExportImage, bool isClassification)
        {
            ProjectInfo = projectInfo;
            SelectedModel = selectedModel;
            ClassList = classList;
            ImageList = imageList;
            IsIncludeImage = isIncludeImage;
            IsExportImage = isExportImage;
            IsClassification = isClassification;
        }

        /// <summary>
        /// Returns true only when the HTML file was written. Cancelling the picker, a folder that
        /// already exists or cannot be created, a template failure, or any exception in the worker
        /// gives false. It shows dialogs and sets Mouse.OverrideCursor directly, so it has to start
        /// on the WPF UI thread.
        /// </summary>
        public async Task<bool> Export(OverviewModel overview)
        {
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".html",
                FileName = ProjectInfo.ProjectName,
                Filter = "Html Documents (.html)|*.html"
            };
            // Picker limited to a single file-system folder; cancelling or closing it ends the
            // export with false before anything is created.
            var folderSelectorDialog = new CommonOpenFileDialog();
            folderSelectorDialog.EnsureReadOnly = true;
            folderSelectorDialog.IsFolderPicker = true;
            folderSelectorDialog.AllowNonFileSystemItems = false;
            folderSelectorDialog.Multiselect = false;
            folderSelectorDialog.Title = "Export Report";
            var dialogResult = folderSelectorDialog.ShowDialog();
            if (dialogResult != CommonFileDialogResult.Ok)
            {
                return false;
            }

            var projectName = ProjectInfo.ProjectName;
            var projectType = ProjectInfo.ProjectType;
            // Each export goes into a new subfolder named with the pattern _Report_yyyyMMdd_HHmmss
            // under the chosen folder. The trailing backslash lets later Path.Combine calls append
            // names straight onto it.
            var folderFullPath = $"{folderSelectorDialog.FileName}\\TalmeVo_Report_{DateTime.Now.ToString("yyyyMMdd_HHmmss")}\\";
            // A second export started within the same second gets the same name. That case is
            // refused with an alert, so two reports are never mixed in one folder.
            if (System.IO.Directory.Exists(folderFullPath))
            {
                OldDialogHelper.Alert(390);
                return false;
            }
            // A too-long path gets a user alert, while every other creation failure is only
            // logged. Both return false before the cursor has been changed.
            try
            {
                System.IO.Directory.CreateDirectory(folderFullPath);
            }
            catch (System.IO.PathTooLongException pathEx)
            {
                Logger.Error(pathEx.Message);
                await Application.Current.Dispatcher.InvokeAsync(() => OldDialogHelper.Alert(527));
                return false;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }

            // The wait cursor is set before the worker starts and cleared after it ends. The
            // worker body has its own try/catch, so errors inside it do not skip the reset.
            Mouse.OverrideCursor = Cursors.Wait;

            // Written only by the worker, after the file writer has closed. It is read after the
            // await, which guarantees the write is seen.
            bool isSuccess = false;
            // Report building and all image file I/O run on a thread-pool thread. Any alert raised
            // from inside it is posted back through the Dispatcher.
            await Task.Run(() =>
            {
                try
                {
                    var report = new ReportModel();
                    report.ProjectName = ProjectInfo.ProjectName;
                    report.ReportDate = DateTime.Now.ToString("yyyy.MM.dd");
                    report.ProjectType = ProjectInfo.ProjectType.ToString();
                    report.OverView = overview;

                    // Classification reports get one class-level matrix with its average cells
                    // kept, plus the precision/recall list. Every other project type gets a
                    // label-level matrix and an image-level matrix, each with the ratio cells of
                    // its Sum row blanked.
                    if (ProjectInfo.ProjectType == ProjectType.Classification)
                    {
                        report.ClassMatrix = CreateConfusionMatrix(SelectedModel.ConfusionMatrixTest.ConfusionMatrixColumnHeaders,
                            SelectedModel.ConfusionMatrixTest.ConfusionMatrixRowHeaders,
                            SelectedModel.ConfusionMatrixTest.ConfusionMatrixValues);
                        report.PrecisionRecalls = SelectedModel.ConfusionMatrixTest.PrecisionRecalls.ToList();
                    }
                    else
                    {
                        report.LabelMatrix = CreateConfusionMatrix(SelectedModel.ConfusionMatrixTest.CmWideLabelColumnHeaders,
                            SelectedModel.ConfusionMatrixTest.CmWideLabelRowHeaders,
                            SelectedModel.ConfusionMatrixTest.CmWideLabelMatrixValues, false);
                        report.ImageMatrix = CreateConfusionMatrix(SelectedModel.ConfusionMatrixTest.CmImageColumnHeaders,
                            SelectedModel.ConfusionMatrixTest.CmImageRowHeaders,
                            SelectedModel.ConfusionMatrixTest.CmImageMatrixValues, false); ;
                    }

                    // The report's image list and its flag are set only in this branch; otherwise
                    // both keep the ReportModel defaults.
                    if (IsIncludeImage)
                    {
                        report.ImageList = IncludeImage(folderFullPath);
                        report.IsIncludeImage = IsIncludeImage;
                    }

                    // The folder export runs before the HTML is rendered. An exception that
                    // escapes it jumps to the catch below, and no HTML file is written.
                    if (IsExportImage)
                    {
                        ExportImage(folderFullPath);
                    }

                    // The HTML file sits at the root of the new folder, so the relative
                    // ReportImage paths stored by IncludeImage resolve from it.
                    var path = System.IO.Path.Combine(folderFullPath, $"{projectName}.html");
                    
                    // The template is read from the application's base directory. On a false
                    // result, whatever ExportFromTemplate left in output is shown as the alert
                    // text.
                    string templatePath = AppDomain.CurrentDomain.BaseDirectory + "report_template.cshtml";
                    string output = string.Empty;
                    var result = HtmlExportUtil.ExportFromTemplate(out output, templatePath, report);
                    if (!result)
                    {
                        // The alert is posted without waiting. The worker then returns without
                        // setting isSuccess, so Export returns false.
                        Application.Current.Dispatcher.InvokeAsync(() => OldDialogHelper.Alert(output));
                        return;
                    }
                    var content = output;
                    // FileMode.Create truncates any file with the same name, and Encoding.UTF8
                    // makes the writer emit a UTF-8 byte order mark first.
                    using (var fs = new System.IO.FileStream(path, System.IO.FileMode.Create))
                    {
                        using (var wr = new System.IO.StreamWriter(fs, System.Text.Encoding.UTF8))
                        {
                            wr.Write(content);
                        }
                    }
                    isSuccess = true;
                }
                catch (Exception e)
                {
                    // Any exception from building the matrices, exporting images, rendering or
                    // writing ends here. Its message is alerted on the UI thread and logged, and
                    // isSuccess stays false.
                    Application.Current.Dispatcher.InvokeAsync(()=> 
                    {
                        OldDialogHelper.Alert("Report error: " + e.Message);
                    });
                    Logger.Info(e.Message);
                }
                
            });

            Mouse.OverrideCursor = null;

            return isSuccess;
        }

        /// <summary>
        /// Turns header lists and a numeric grid into string rows: the first row is "-" followed by
        /// the column headers, and every later row starts with its row header. Any null input gives
        /// an empty table instead of a partial one. Example: columns [A,B], rows [A,B] and values
        /// [[3,1.2345],[0,4]] give [["-","A","B"],["A","3","1.23"],["B","0","4"]].
        /// </summary>
        private List<List<string>> CreateConfusionMatrix(List<string> columns, List<string> rows, List<List<double>> values, bool isShowAverage = true)
        {
            if(columns == null || rows == null || values == null)
            {
                return new List<List<string>>();
            }

            var list = new List<List<string>>();

            var columnHeader = new List<string>();
            columnHeader.Add("-");
            foreach (var column in columns)
            {
                columnHeader.Add(column);
            }
            list.Add(columnHeader);

            foreach (var item in values)
            {
                // Math.Round to 2 places uses the default to-even midpoint rule, so 0.125 becomes
                // "0.12". Convert.ToString formats with the current culture, so the decimal
                // separator may be a comma.
                var row = item.Select(r => Convert.ToString(Math.Round(r, 2))).ToList();
                // The row header is taken by this row's position in values. List IndexOf compares
                // by reference here, so it finds this same row object, and rows needs at least as
                // many entries as values.
                row.Insert(0, rows[values.IndexOf(item)]);

                // With averages hidden, only a row whose header is exactly "Sum" changes. Its
                // cells under the ratio columns listed below become null, while count columns keep
                // their totals.
                if(!isShowAverage)
                {
                    var firstItem = row.FirstOrDefault();
                    if(!string.IsNullOrEmpty(firstItem) && firstItem.Equals("Sum"))
                    {
                        for (int i = 1; i < row.Count; i++)
                        {
                            // columnHeader[i] lines up with row[i] because both lists start with
                            // an extra first cell. The case labels must match the header text
                            // exactly, including the full-width dot in the IOU label.
                            switch (columnHeader[i])
                            {
                                case "Avg．IOU":
                                case "Precision":
                                case "Recall":
                                case "Missed detection ratio":
                                case "False detection ratio":
                                    row[i] = null;
                                    break;
                            }
                        }
                    }
                }

                list.Add(row);
            }

            return list;
        }

        /// <summary>
        /// For each image file that has a test result, writes a thumbnail of the original and a
        /// thumbnail with labeled and predicted shapes drawn on it, and returns one report entry
        /// per file. Each entry sits alone in its own inner list, so the outer list has one element
        /// per matched file. A per-file failure is logged, and the entry is still added with
        /// whatever fields were set before the error.
        /// </summary>
        private List<List<ReportImageModel>> IncludeImage(string outDir)
        {
            string reportImageDir = "ReportImage";
            string reportImageDirFullPath = System.IO.Path.Combine(outDir, reportImageDir);
            if(!System.IO.Directory.Exists(reportImageDirFullPath))
            {
                System.IO.Directory.CreateDirectory(reportImageDirFullPath);
            }

            var projectType = ProjectInfo.ProjectType;
            var reportImageList = new List<List<ReportImageModel>>();
            var groupList = new List<ReportImageModel>();

			// The pack URI loads the pattern image embedded in this assembly. The texture brush
			// built from it tiles that pattern over predicted shapes in DrawShapeByImage and is
			// shared by every image.
			string imgPath = $"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/Images/report_pattern.png";
			StreamResourceInfo img = Application.GetResourceStream(new Uri(imgPath));
			var tileBrush = new TextureBrush(System.Drawing.Image.FromStream(img.Stream, true));

			// Pairs are computed again here, independently of the folder export; only test-set
			// results take part.
			IList<EvaluateMatchedModel> imagePairs = GetPairImgItems(ImageList, SelectedModel.EvaluateData);
            imagePairs.ForEachWithIndex((index, matchedItem) =>
            {
                string fileName = matchedItem.FileName;
                string filePath = matchedItem.FilePath;
                var reportItem = new ReportImageModel();
                reportItem.FileName = fileName;
                try
                {
                    string fileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(fileName);
                    // Output names come from the source name without its extension: part.bmp gives
                    // part_original.png and part_labelPath.png. Two source files with the same
                    // base name therefore write to the same outputs.
                    string originalImgName = $"{fileNameWithoutExt}_original.png";
                    string originalImgDest = System.IO.Path.Combine(reportImageDirFullPath, originalImgName);
                    string labelImgName = $"{fileNameWithoutExt}_labelPath.png";
                    string labelImgDest = System.IO.Path.Combine(reportImageDirFullPath, labelImgName);
                    
                    // The stored paths are relative to the folder holding the HTML file, so the
                    // report refers to ReportImage beside it.
                    reportItem.OriginalImagePath = System.IO.Path.Combine(reportImageDir, originalImgName);
                    reportItem.LabelImagePath = System.IO.Path.Combine(reportImageDir, labelImgName);

                    var evalResult = matchedItem.EvaluateData;
                    // Classification entries carry class names, colors and the top score. Other
                    // project types carry only label and prediction counts, with a null list
                    // counted as 0.
                    if (projectType == ProjectType.Classification)
                    {
                        if(evalResult.LabeledClass != null)
                        {
                            reportItem.LabeledClassName = evalResult.LabeledClass.Name;
                            if(!string.IsNullOrEmpty(evalResult.LabeledClass.Color))
                            {
                                // Only a non-empty color is converted, so a class without a color
                                // leaves the entry's color unset.
                                reportItem.LabeledClassColor = GetHTMLColor(evalResult.LabeledClass.Color);
                            }
                        }
                        if(evalResult.PredictedClass != null)
                        {
                            reportItem.DetectedClassName = evalResult.PredictedClass.Name;
                            if(!string.IsNullOrEmpty(evalResult.PredictedClass.Color))
                            {
                                reportItem.DetectedClassColor = GetHTMLColor(evalResult.PredictedClass.Color);
                            }
                        }
                        reportItem.Probability = evalResult.MaxScore;
                    }
                    else
                    {
                        reportItem.LabeledCount = evalResult.LabeledList == null ? 0 : evalResult.LabeledList.Count; 
                        reportItem.DetectedCount = evalResult.PredictedLabelList == null ? 0 : evalResult.PredictedLabelList.Count; 
                    }

                    // A missing source file sets NotFoundImage instead of throwing, and no image
                    // files are written for it.
                    if (System.IO.File.Exists(filePath))
                    {
                        var image = System.Drawing.Image.FromFile(filePath);

                        float maxWidth = 500;
                        var imageWidth = image.Width;
                        var imageHeight = image.Height;
                        // Width is capped at 500 and height is scaled by the same ratio: 1000x600
                        // gives 500x300, while 300x200 stays 300x200. The float destWidth makes
                        // the division fractional before the int casts truncate it.
                        var destWidth = imageWidth >= maxWidth ? maxWidth : imageWidth;
                        var destHeight = imageHeight / (imageWidth / destWidth);

                        // 원본 이미지
                        try
                        {
                            var thumbImage = image.GetThumbnailImage((int)destWidth, (int)destHeight, null, IntPtr.Zero);
                            thumbImage.Save(originalImgDest);
                            thumbImage.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Logger.Info(ex.Message);
                        }

                        // 라벨 이미지    
                        image.Dispose();
                        // The source image was disposed just before this, which releases the file
                        // lock taken by Image.FromFile so that WriteLabelImageByGraphics can open
                        // the same file again.
                        var labeledShapes = evalResult.LabeledList;
                        var predictedShapes = evalResult.PredictedLabelList;
                        try
                        {
                            // Shapes are drawn at full resolution and only the result is shrunk. A
                            // failure here is logged separately, so the original thumbnail already
                            // saved is kept.
                            var labeledImage = WriteLabelImageByGraphics(filePath, tileBrush, labeledShapes, predictedShapes, (int)imageWidth, (int)imageHeight, ".png");
                            labeledImage.Save(labelImgDest);
                            labeledImage.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Logger.Info(ex.Message);
                        }
                    }
                    else
                    {
                        reportItem.NotFoundImage = true;
                    }
                }
                catch(Exception e)
                {
                    Logger.Info("File Name: " + filePath + ", Error: " + e.Message);
                }
                // A fresh list is started after each add, so every inner list holds exactly one
                // entry.
                groupList.Add(reportItem);
                reportImageList.Add(groupList);
                groupList = new List<ReportImageModel>();
            });
            return reportImageList;
        }

        /// <summary>
        /// Detection and segmentation share the pixel layout with Original, Label and Detect
        /// images. Classification copies files into folders named by class. Any other project type
        /// writes nothing.
        /// </summary>
        private void ExportImage(string outDir)
        {
            switch (ProjectInfo.ProjectType)
            {
                case ProjectType.Detection:
                    ExportPixel(outDir);
                    break;
                case ProjectType.Classification:
                    ExportClassification(outDir);
                    break;
                case ProjectType.Segmentation:
                    ExportPixel(outDir);
                    break;
            }
        }

        /// <summary>
        /// Redraws the file onto a new Bitmap, paints the labeled shapes and then the predicted
        /// shapes over them, and returns a copy at most 500 pixels wide that the caller must
        /// dispose. Because the file is copied first, the source image can be disposed at once.
        /// </summary>
        private System.Drawing.Image WriteLabelImageByGraphics(string filePath, 
            TextureBrush tileBrush,
            IEnumerable<LabelModel> labeledShapes, 
            IEnumerable<LabelModel> predictedShapes, 
            int imageWidth, 
            int imageHeight, 
            string ext = null)
        {
            var image = System.Drawing.Image.FromFile(filePath, true);
            // new Bitmap(width, height) uses 32-bit ARGB, so Graphics.FromImage works on it even
            // when the file used an indexed palette.
            Bitmap bitmap = new Bitmap(image.Width, image.Height);
            Graphics graphicImage = Graphics.FromImage(bitmap);
            graphicImage.DrawImage(image, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
            graphicImage.Dispose();
            image.Dispose();

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                if (labeledShapes != null)
                {
                    foreach (var label in labeledShapes)
                    {
                        DrawShapeByImage(bitmap, g, tileBrush, label);
                    }
                }
                // Predictions are drawn after the labels, so their pattern lies on top where the
                // two overlap.
                if (predictedShapes != null)
                {
                    foreach (var label in predictedShapes)
                    {
                        DrawShapeByImage(bitmap, g, tileBrush, label, true);
                    }
                }
            }

            float maxWidth = 500;
            var destWidth = bitmap.Width >= maxWidth ? maxWidth : bitmap.Width;
            var destHeight = bitmap.Height / (bitmap.Width / destWidth);
            // The using block disposes the full-size bitmap only after GetThumbnailImage has made
            // a separate image, so the returned image stays valid.
            using (bitmap)
            {
                return bitmap.GetThumbnailImage((int)destWidth, (int)destHeight, null, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Draws one shape onto an OpenCV Mat in BGR order. Segmentation uses a thickness of 1, so
        /// rectangles become outlines; other types pass -1, which OpenCV treats as filled.
        /// Predicted lines are skipped, and predicted segmentation rectangles are drawn dotted
        /// through OpenCVHelper.
        /// </summary>
        private void DrawShapeByMat(Mat mat, LabelModel label, bool isPredicted = false)
        {
            var pointList = new List<List<OpenCvSharp.Point>>();
            var points = new List<OpenCvSharp.Point>();
            int colorIdx = 3;
            var strColor = label.Class.Color;
            var shapeModel = label.Shape;
            // A 7-character color is read as #RRGGBB from index 1; any other length is read from
            // index 3, skipping two characters after '#'. Example: "#FF102030" and "#102030" both
            // give r=16, g=32, b=48.
            if(strColor.Length == 7)
            {
                colorIdx = 1;
            }
            var rValue = Convert.ToInt32(strColor.Substring(colorIdx, 2), 16);
            var gValue = Convert.ToInt32(strColor.Substring(colorIdx + 2, 2), 16);
            var bValue = Convert.ToInt32(strColor.Substring(colorIdx + 4, 2), 16);

            foreach (var point in shapeModel.Points)
            {
                points.Add(new OpenCvSharp.Point(point.X, point.Y));
            }
            pointList.Add(points);
            int fill = -1;

            if (ProjectInfo.ProjectType == ProjectType.Segmentation)
            {
                fill = 1;
            }

            // Shape names are matched exactly; a name not listed draws nothing.
            switch (shapeModel.Shape)
            {
                case "line":
                    if (!isPredicted)
                    {
                        // Only the first and last points are used, so any intermediate points of a
                        // line are ignored.
                        mat.Line(points.ElementAt(0).X, points.ElementAt(0).Y, points.ElementAt(points.Count - 1).X, points.ElementAt(points.Count - 1).Y, new Scalar(bValue, gValue, rValue), (int)shapeModel.StrokeThickness);
                    }
                    break;
                case "polyLine":
                    mat.Polylines(pointList, false, new Scalar(bValue, gValue, rValue), (int)shapeModel.StrokeThickness);
                    break;
                case "rectangle":
                    OpenCvSharp.Point start = points.ElementAt(0);
                    OpenCvSharp.Point end = points.ElementAt(points.Count - 1);
                    // Start and end can be any two opposite corners. Taking the smaller
                    // coordinates and the absolute differences gives the same box either way:
                    // (50,40) and (10,20) give x=10, y=20 and a 40x20 box.
                    var rectStartX = start.X < end.X ? start.X : end.X;
                    var rectStartY = start.Y < end.Y ? start.Y : end.Y;
                    var rectWidth = Math.Abs(start.X - end.X);
                    var rectHeight = Math.Abs(start.Y - end.Y);

                    if ((ProjectInfo.ProjectType == ProjectType.Segmentation) && isPredicted)
                    {
                        OpenCVHelper.DrawDottedStyleRectange(mat, rectStartX, rectStartY, rectWidth, rectHeight, bValue, gValue, rValue);
                    }
                    else
                    {
                        mat.Rectangle(new OpenCvSharp.Rect(rectStartX, rectStartY, rectWidth, rectHeight), new Scalar(bValue, gValue, rValue), fill, LineTypes.Link4);
                    }
                    break;
                case "ellipse":
                    OpenCvSharp.Point startPoint = points.ElementAt(0);
                    OpenCvSharp.Point endPoint = points.ElementAt(points.Count - 1);
                    // The center is the midpoint of the two corners using integer division, and
                    // the axes span the whole box. The ellipse is always filled (-1), whatever the
                    // project type.
                    var centerX = (startPoint.X + endPoint.X) / 2;
                    var centerY = (startPoint.Y + endPoint.Y) / 2;
                    var ellipseWidth = Math.Abs(startPoint.X - endPoint.X);
                    var ellipseHeight = Math.Abs(startPoint.Y - endPoint.Y);

                    mat.Ellipse(new RotatedRect(new Point2f(centerX, centerY), new Size2f(ellipseWidth, ellipseHeight), 0), new Scalar(bValue, gValue, rValue), -1);
                    break;
                case "polygon":
                    mat.FillPoly(pointList, new Scalar(bValue, gValue, rValue));
                    break;
            }
        }

        /// <summary>
        /// GDI+ drawing used for report thumbnails. Every shape is first painted in its class color
        /// at alpha 125, and predicted shapes then get the tiled pattern painted over the same
        /// area. Segmentation rectangles are the exception: they get 1-pixel outlines at full
        /// alpha, dashed for predictions.
        /// </summary>
        private void DrawShapeByImage(System.Drawing.Image image, Graphics graphic, TextureBrush tileBrush, LabelModel label, bool isPredicted = false)
        {
            var pointList = new List<System.Drawing.Point>();
            var strColor = label.Class.Color;
            var shapeModel = label.Shape;
            int colorIdx = 3;
            if (strColor.Length == 7)
            {
                colorIdx = 1;
            }
            var rValue = Convert.ToInt32(strColor.Substring(colorIdx, 2), 16);
            var gValue = Convert.ToInt32(strColor.Substring(colorIdx + 2, 2), 16);
            var bValue = Convert.ToInt32(strColor.Substring(colorIdx + 4, 2), 16);

            Graphics g = graphic;
            foreach (var point in shapeModel.Points)
            {
                // The int cast truncates coordinates to whole pixels, so 12.9 becomes 12.
                pointList.Add(new System.Drawing.Point((int)point.X, (int)point.Y));
            }
            var points = pointList.ToArray();

            // opacityLabeled is used only by the segmentation rectangle outlines; every other fill
            // and line uses opacityPredicted.
            var opacityLabeled = 255;
            var opacityPredicted = 125;

            switch (shapeModel.Shape)
            {
                case "line":
                    var firstPoint = pointList.ElementAt(0);
                    var lastPoint = pointList.ElementAt(pointList.Count - 1);
                    var startX = firstPoint.X;
                    var startY = firstPoint.Y;
                    var endX = lastPoint.X;
                    var endY = lastPoint.Y;
                    if (isPredicted)
                    {
                        g.DrawLine(new Pen(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), (int)shapeModel.StrokeThickness), new System.Drawing.Point(startX, startY), new System.Drawing.Point(endX, endY));
                        g.DrawLine(new Pen(tileBrush, (int)shapeModel.StrokeThickness), new System.Drawing.Point(startX, startY), new System.Drawing.Point(endX, endY));
                    }
                    else
                    {
                        g.DrawLine(new Pen(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), (int)shapeModel.StrokeThickness), new System.Drawing.Point(startX, startY), new System.Drawing.Point(endX, endY));
                    }
                    break;
                // polyLine is drawn through DrawPolygon, which closes the path from the last point
                // back to the first.
                case "polyLine":
                    if (isPredicted)
                    {
                        g.DrawPolygon(new Pen(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), (int)shapeModel.StrokeThickness), points);
                        g.DrawPolygon(new Pen(tileBrush, (int)shapeModel.StrokeThickness), points);
                    }
                    else
                    {
                        g.DrawPolygon(new Pen(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), (int)shapeModel.StrokeThickness), points);
                    }
                    break;
                case "rectangle":
                    System.Drawing.Point start = pointList.ElementAt(0);
                    System.Drawing.Point end = pointList.ElementAt(pointList.Count - 1);
                    var rectStartX = start.X < end.X ? start.X : end.X;
                    var rectStartY = start.Y < end.Y ? start.Y : end.Y;
                    var rectWidth = Math.Abs(start.X - end.X);
                    var rectHeight = Math.Abs(start.Y - end.Y);
                    
                    // In segmentation, rectangles are drawn as outlines, leaving the region's
                    // pixels visible. Other project types fill them.
                    if ((ProjectInfo.ProjectType == ProjectType.Segmentation))
                    {
                        if (isPredicted)
                        {
                            g.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(opacityLabeled, rValue, gValue, bValue)), 1) { DashStyle = DashStyle.Dash }, rectStartX, rectStartY, rectWidth, rectHeight);
                        }
                        else
                        {
                            g.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(opacityLabeled, rValue, gValue, bValue)), 1), rectStartX, rectStartY, rectWidth, rectHeight);
                        }
                    }
                    else
                    {
                        if (isPredicted)
                        {
                            g.FillRectangle(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), rectStartX, rectStartY, rectWidth, rectHeight);
                            g.FillRectangle(tileBrush, rectStartX, rectStartY, rectWidth, rectHeight);
                        }
                        else
                        {
                            g.FillRectangle(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), rectStartX, rectStartY, rectWidth, rectHeight);
                        }
                    }
                    break;
                case "ellipse":
                    System.Drawing.Point startPoint = pointList.ElementAt(0);
                    System.Drawing.Point endPoint = pointList.ElementAt(pointList.Count - 1);
                    var ellipseX = Math.Min(startPoint.X, endPoint.X);
                    var ellipseY = Math.Min(startPoint.Y, endPoint.Y);
                    var ellipseWidth = Math.Abs(startPoint.X - endPoint.X);
                    var ellipseHeight = Math.Abs(startPoint.Y - endPoint.Y);

                    if(isPredicted)
                    {
                        g.FillEllipse(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), ellipseX, ellipseY, ellipseWidth, ellipseHeight);
                        g.FillEllipse(tileBrush, ellipseX, ellipseY, ellipseWidth, ellipseHeight);
                    }
                    else
                    {
                        g.FillEllipse(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), ellipseX, ellipseY, ellipseWidth, ellipseHeight);
                    }
                    break;
                case "polygon":
                    if(isPredicted)
                    {
                        g.FillPolygon(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), points);
                        g.FillPolygon(tileBrush, points);
                    }
                    else
                    {
                        g.FillPolygon(new SolidBrush(Color.FromArgb(opacityPredicted, rValue, gValue, bValue)), points);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes three images for each paired file: the original under Original, an OpenCV drawing
        /// of the labeled shapes under Label, and one of the predicted shapes under Detect. Each
        /// tree splits into Labeled or Unlabeled and then into the file's group index. A failed
        /// copy is logged, while drawing errors propagate to Export's catch.
        /// </summary>
        private void ExportPixel(string outDir)
        {
            var evalResults = SelectedModel.EvaluateData;
            // With no evaluation results, not even the folders are created.
            if (evalResults.Count == 0)
                return;

            // ImageCountByGroup sets how many numbered subfolders, from 0 to n-1, are made. Each
            // file goes into the one that matches its GroupIdx from GetPairImgItems.
            int numGroups = ProjectInfo.ImageCountByGroup;

            var originalTestDir = System.IO.Path.Combine(outDir, "Original");
            var labelTestDir = System.IO.Path.Combine(outDir, "Label");
            var detectTestDir = System.IO.Path.Combine(outDir, "Detect");

            const string labeled = "Labeled";
            const string unlabeled = "Unlabeled";

            for (int i = 0; i < numGroups; ++i)
            {
                string strInd = i.ToString();
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(originalTestDir, labeled, strInd));
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(originalTestDir, unlabeled, strInd));
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(labelTestDir, labeled, strInd));
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(labelTestDir, unlabeled, strInd));
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(detectTestDir, labeled, strInd));
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(detectTestDir, unlabeled, strInd));
            }

            try
            {
                IList<EvaluateMatchedModel> imagePairs = GetPairImgItems(ImageList, evalResults);

                imagePairs.ForEachWithIndex((index, matchedItem) =>
                {
                    var fileName = matchedItem.FileName;
                    var filePath = matchedItem.FilePath;
                    var evalResult = matchedItem.EvaluateData;
                    string strGrpIdx = matchedItem.GroupIdx.ToString();
                    // 1. copy original image
                    if (System.IO.File.Exists(filePath))
                    {
                        string dirPath = System.IO.Path.Combine(originalTestDir, unlabeled);
                        // A file counts as Labeled when its image has at least one labeled shape.
                        // The Detect tree uses the same folder names, chosen by whether any shape
                        // was predicted.
                        if (evalResult.LabeledList != null && evalResult.LabeledList.Count > 0)
                        {
                            dirPath = System.IO.Path.Combine(originalTestDir, labeled);
                        }
                        dirPath = System.IO.Path.Combine(dirPath, strGrpIdx);
                        var destPath = System.IO.Path.Combine(dirPath, fileName);

                        try
                        {
                            // overwrite is true, so an existing copy with the same name is
                            // replaced.
                            System.IO.File.Copy(filePath, destPath, true);
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e.Message);
                        }
                    }

                    // 2. image with labeled shape
                    if (System.IO.File.Exists(filePath))
                    {
                        string dirPath = (evalResult.LabeledList != null && evalResult.LabeledList.Count > 0) ?
                            System.IO.Path.Combine(labelTestDir, labeled) : System.IO.Path.Combine(labelTestDir, unlabeled);
                        // Label output is always PNG, named after the base name: a.jpg gives
                        // a_label.png. The copied original keeps its full name.
                        var destPath = System.IO.Path.Combine(dirPath, strGrpIdx, System.IO.Path.GetFileNameWithoutExtension(fileName) + "_label.png");
                        var labeledShapes = evalResult.LabeledList;
                        // WriteLabelImage still writes the plain image when the shape list is
                        // null.
                        WriteLabelImage(filePath, destPath, labeledShapes);
                    }
                    // 3. image with predicted shape
                    if (System.IO.File.Exists(filePath))
                    {
                        string dirPath = (evalResult.PredictedLabelList != null && evalResult.PredictedLabelList.Count > 0) ?
                            System.IO.Path.Combine(detectTestDir, labeled) : System.IO.Path.Combine(detectTestDir, unlabeled);
                        var destPath = System.IO.Path.Combine(dirPath, strGrpIdx, System.IO.Path.GetFileNameWithoutExtension(fileName) + "_detect.png");
                        var predictedShapes = evalResult.PredictedLabelList;
                        WriteLabelImage(filePath, destPath, predictedShapes);
                    }
                });
            }
            finally
            {

            }
        }

        /// <summary>
        /// Copies each paired file into Label/&lt;labeled class&gt;/&lt;group&gt; and, when a
        /// prediction exists, into Detect/&lt;predicted class&gt;/&lt;group&gt;. Files with no
        /// labeled class go to Unlabeled, and predictions with an empty name go to Unknown. An
        /// exception in the pairing loop is logged and stops the remaining copies without failing
        /// Export.
        /// </summary>
        private void ExportClassification(string outDir)
        {
            var evalResults = SelectedModel.EvaluateData;
            if (evalResults.Count == 0)
                return;

            int numGroups = ProjectInfo.ImageCountByGroup;

            var testDir = System.IO.Path.Combine(outDir, "Label");
            var detectDir = System.IO.Path.Combine(outDir, "Detect");

            const string unlabeled = "Unlabeled";
            const string unknown = "Unknown";
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(testDir, unlabeled));
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(detectDir, unknown));

            // Group subfolders are made inside the class loop, so with an empty ClassList only the
            // bare Unlabeled and Unknown folders exist.
            foreach (var aClass in ClassList)
            {
                for (int i = 0; i < numGroups; ++i)
                {
                    string strInd = i.ToString();
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(testDir, aClass.Name, strInd));
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(testDir, unlabeled, strInd));
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(detectDir, aClass.Name, strInd));
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(detectDir, unknown, strInd));
                }
            }

            try
            {
                IList<EvaluateMatchedModel> imagePairs = GetPairImgItems(ImageList, SelectedModel.EvaluateData);

                imagePairs.ForEachWithIndex((index, matchedItem) =>
                {
                    var fileName = matchedItem.FileName;
                    var filePath = matchedItem.FilePath;
                    var evalResult = matchedItem.EvaluateData;
                    string strGrpIdx = matchedItem.GroupIdx.ToString();
                    // 1. copy original image
                    if (System.IO.File.Exists(filePath))
                    {
                        string labeledClassName = unlabeled;
                        if (evalResult.LabeledClass != null && !string.IsNullOrEmpty(evalResult.LabeledClass.Name))
                            labeledClassName = evalResult.LabeledClass.Name;
                        string destPath = System.IO.Path.Combine(testDir, labeledClassName, strGrpIdx, fileName);
                        try
                        {
                            System.IO.File.Copy(filePath, destPath, true);
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e.Message);
                        }

                        // A file with no predicted class gets no Detect copy.
                        if (evalResult.PredictedClass != null)
                        {
                            string predictedClassName = unknown;
                            if (!string.IsNullOrEmpty(evalResult.PredictedClass.Name))
                                predictedClassName = evalResult.PredictedClass.Name;
                            var detectedDestPath = System.IO.Path.Combine(detectDir, predictedClassName, strGrpIdx, fileName);

                            try
                            {
                                System.IO.File.Copy(filePath, detectedDestPath, true);
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e.Message);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Loads the source as 3-channel color, draws the shapes if there are any, and writes the
        /// result. Cv2.ImWrite picks the encoder from the extension of outPath.
        /// </summary>
        private void WriteLabelImage(string srcPath, string outPath, IEnumerable<LabelModel> labelList)
        {
            var labelMat = OpenCVHelper.ImReadW(srcPath, ImreadModes.Color);
            if(labelList != null)
            {
                DrawLabel(labelMat, labelList);
            }
            
            Cv2.ImWrite(outPath, labelMat);
            labelMat.Dispose();
        }

        /// <summary>
        /// Applies the DrawShapeByMat rules to every label in the list, with no special handling of
        /// predictions. Lines and polylines are stroked, ellipses and polygons are always filled,
        /// and rectangles are filled except in segmentation, where they get a 1-pixel outline.
        /// </summary>
        private void DrawLabel(Mat originalMat, IEnumerable<LabelModel> labelList)
        {
            foreach (var label in labelList)
            {
                var shapeModel = label.Shape;
                var strColor = label.Class.Color;
                var pointList = new List<List<OpenCvSharp.Point>>();
                var points = new List<OpenCvSharp.Point>();
                var classIndex = shapeModel.Class - 1;
                int colorIdx = 3;
                if (strColor.Length == 7)
                {
                    colorIdx = 1;
                }
                var rValue = Convert.ToInt32(strColor.Substring(colorIdx, 2), 16);
                var gValue = Convert.ToInt32(strColor.Substring(colorIdx + 2, 2), 16);
                var bValue = Convert.ToInt32(strColor.Substring(colorIdx + 4, 2), 16);

                foreach (var point in shapeModel.Points)
                {
                    points.Add(new OpenCvSharp.Point(point.X, point.Y));
                }
                pointList.Add(points);
                int fill = -1;

                if (ProjectInfo.ProjectType == ProjectType.Segmentation)
                {
                    fill = 1;
                }

                switch (shapeModel.Shape)
                {
                    case "line":
                        originalMat.Line(points.ElementAt(0).X, points.ElementAt(0).Y, points.ElementAt(points.Count - 1).X, points.ElementAt(points.Count - 1).Y, new Scalar(bValue, gValue, rValue), (int)shapeModel.StrokeThickness);
                        break;
                    case "polyLine":
                        originalMat.Polylines(pointList, false, new Scalar(bValue, gValue, rValue), (int)shapeModel.StrokeThickness);
                        break;
                    case "rectangle":
                        OpenCvSharp.Point start = points.ElementAt(0);
                        OpenCvSharp.Point end = points.ElementAt(points.Count - 1);
                        var rectStartX = start.X < end.X ? start.X : end.X;
                        var rectStartY = start.Y < end.Y ? start.Y : end.Y;
                        var rectWidth = Math.Abs(start.X - end.X);
                        var rectHeight = Math.Abs(start.Y - end.Y);

                        originalMat.Rectangle(new OpenCvSharp.Rect(rectStartX, rectStartY, rectWidth, rectHeight), new Scalar(bValue, gValue, rValue), fill);
                        break;
                    case "ellipse":
                        OpenCvSharp.Point startPoint = points.ElementAt(0);
                        OpenCvSharp.Point endPoint = points.ElementAt(points.Count - 1);
                        var centerX = (startPoint.X + endPoint.X) / 2;
                        var centerY = (startPoint.Y + endPoint.Y) / 2;
                        var ellipseWidth = Math.Abs(startPoint.X - endPoint.X);
                        var ellipseHeight = Math.Abs(startPoint.Y - endPoint.Y);
                     
                        originalMat.Ellipse(new RotatedRect(new Point2f(centerX, centerY), new Size2f(ellipseWidth, ellipseHeight), 0), new Scalar(bValue, gValue, rValue), -1);
                        break;
                    case "polygon":
                        originalMat.FillPoly(pointList, new Scalar(bValue, gValue, rValue));
                        break;
                }
            }
        }

        /// <summary>
        /// Turns a stored color into a CSS color. Strings of 9 or more characters become '#' plus
        /// the six characters from index 3, so "#FF102030" becomes "#102030". Shorter strings are
        /// returned unchanged, and null or empty gives an empty string.
        /// </summary>
        private string GetHTMLColor(string color)
        {
            if(string.IsNullOrEmpty(color))
            {
                return "";
            }
            else
            {
                if(color.Length >= 9)
                {
                    return "#" + color.Substring(3, 6);
                }
                else
                {
                    return color;
                }
            }
        }

        /// <summary>
        /// Joins images with their test-set evaluation results by key and expands each matched
        /// image into one entry per image file. Results from other sets are ignored, and images
        /// with no test result produce nothing. Output follows the order of images, then each
        /// image's own file order.
        /// </summary>
        public static IList<EvaluateMatchedModel> GetPairImgItems(
            IEnumerable<ImageModel> images,
            IList<EvaluateDataModel> evalResults)
        {
            var matchedImgResList = new List<EvaluateMatchedModel>();

            // Look up all the test results
            var filteredEvals = evalResults
                .Where(e => e.EvaluatedSet == ImageSet.Test)
                .OrderBy(ev => ev.ImageKey)
                .ToList();

            // Make IDs sorted
            List<string> imageKeys = filteredEvals.Select(ev => ev.ImageKey.ToString()).ToList();

            // If the image is tested, match predictions for each image file.
            foreach (var imgInfo in images)
            {
                // imageKeys is built from the sorted filteredEvals, so index i in it refers to
                // filteredEvals[i], which the lookup below uses. BinarySearch compares the keys as
                // strings with the default comparer and returns a negative number when the key is
                // absent. With duplicate keys it returns one of the matching indexes.
                int searchInd = imageKeys.BinarySearch(imgInfo.UniqueKey.ToString());
                if (searchInd < 0)
                {
                    // the image has no test result
                    continue;
                }

                // Add the matched items to the list of pairs
                var imgFileList = imgInfo.ImageFiles;
                // The Select lambda captures groupIdx and increments it as AddRange enumerates the
                // files, so an image with three files yields GroupIdx 0, 1 and 2. The counter
                // restarts at 0 for each image.
                int groupIdx = 0;
                matchedImgResList.AddRange(imgFileList.Select(imgPath => new EvaluateMatchedModel
                {
                    GroupIdx = groupIdx++,
                    FileName = imgPath.FileName,
                    FilePath = imgPath.FilePath,
                    UserLabels = imgInfo.UserLabels == null ? null : imgInfo.UserLabels.ToList(),
                    SelectedClass = imgInfo.SelectedClass,
                    EvaluateData = filteredEvals[searchInd],
                }));
            }

            return matchedImgResList;
        }
    }
}
