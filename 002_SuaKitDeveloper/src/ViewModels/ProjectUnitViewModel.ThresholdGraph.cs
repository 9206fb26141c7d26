/*
 * Handles two jobs for the project view: dragging the defect score threshold line on the OxyPlot
 * ThresholdGraph, and importing image files dropped onto the view. The mouse handlers form a drag
 * cycle gated by _plotMouseFlag. MouseDown starts it and shows a live "Score" label, MouseMove
 * follows the pointer, and MouseUp commits DefectScoreThreshold to the selected image, the helper
 * lines and the score color map. SetGraphThreshold pushes a threshold set elsewhere back into the
 * graph. Dropped paths flow from DropImage through ImageCopyUnitFunction, which validates them
 * with CheckImageFiles, builds image models and merges them into ImageList on the UI thread, while
 * _successFlag is shared with ImageCopyFunction.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using OpenCvSharp;
using TalmeVo.Localization;
using CyteVel.Dialogs.ViewModels.Image;
using CyteVel.DrawingTool;
using CyteVel.ViewModels.Base;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;
using DalmeDor.Platform.Error;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;
using PelvoNia.DrawingService.Shape;
using PelvoNia.ImageService;
using PelvoNia.ProjectService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing.Imaging;
using CyteVel.Dialogs;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Annotations;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Finishes a drag by committing the line position as the threshold and applying it to the
        /// graph, the selected image and the score color map. It does nothing unless MouseDown set
        /// _plotMouseFlag. The flag is cleared only when the graph has two or more axes and at
        /// least one annotation.
        /// </summary>
        private void ThresholdGraph_MouseUp(object sender, OxyPlot.OxyMouseEventArgs e)
        {
            if (_plotMouseFlag)
            {
                if (ThresholdGraph.Axes != null && ThresholdGraph.Axes.Count >= 2)
                {
                    if (ThresholdGraph.Annotations != null && ThresholdGraph.Annotations.Count > 0)
                    {
                        // Annotation 0 must be the threshold LineAnnotation, because the cast
                        // result is used without a null check.
                        var lineAnnt = ThresholdGraph.Annotations[0] as LineAnnotation;
                        // Cuts the position to three decimals toward zero: 0.91478 becomes 914.78,
                        // then 914, then 0.914.
                        lineAnnt.X = Math.Truncate(lineAnnt.X * 1000) / 1000;
                        lineAnnt.StrokeThickness = 1;

                        this.DefectScoreThreshold = lineAnnt.X;
                        if (ThresholdGraph.Annotations != null)
                        {
                            // Helper lines are found by color, not by position. Each yellow
                            // LineAnnotation moves to 90% of the threshold, so a threshold of 0.5
                            // puts it at 0.45.
                            foreach (Annotation ann in ThresholdGraph.Annotations)
                            {
                                var annn = ann as LineAnnotation;
                                if (annn == null) continue;

                                if (annn.Color == OxyColors.Yellow)
                                {
                                    annn.X = (lineAnnt.X) * 0.9;
                                }

                            }
                            // Each dark orange line moves to 95% of the threshold, so 0.5 gives
                            // 0.475.
                            foreach (Annotation ann in ThresholdGraph.Annotations)
                            {
                                var annn = ann as LineAnnotation;
                                if (annn == null) continue;

                                if (annn.Color == OxyColors.DarkOrange)
                                {
                                    annn.X = (lineAnnt.X) * 0.95;
                                }
                            }
                            //만약 score에 대한 border를 끌었을 때 score표시하는 Annotation 위치 값을 옮긴다.
                            for (int i = 0; i < ThresholdGraph.Annotations.Count; i++)
                            {
                                var txt_annt = ThresholdGraph.Annotations[i] as ScoreAnnotation;
                                if (txt_annt == null) continue;

                                var tag = txt_annt.Tag;
                                if (tag == null)
                                    continue;
                                if (tag == "Score")
                                {
                                    // Breaking right after RemoveAt keeps the loop from reading
                                    // shifted indices, and only the first "Score" label found is
                                    // removed.
                                    ThresholdGraph.Annotations.RemoveAt(i);
                                    break;
                                }
                            }

                            // The "Threshold" label, which MouseDown removes while dragging, is
                            // created again here unless one is already present.
                            var isAdded = false;

                            for (int i = 0; i < ThresholdGraph.Annotations.Count; i++)
                            {
                                var txt_annt = ThresholdGraph.Annotations[i] as CustomTextAnnotation;
                                if (txt_annt == null) continue;

                                var tag = txt_annt.Tag;
                                if (tag == null)
                                    continue;
                                if (tag == "Threshold")
                                {
                                    isAdded = true;
                                    break;
                                }
                            }
                            if (isAdded == false)
                            {
                                // Axis 0 is taken as the x axis. Its range and the current zoom
                                // mode are copied into the label, which sits at the threshold with
                                // y fixed at 5.
                                LinearAxis xAxis = ThresholdGraph.Axes[0] as LinearAxis;
                                var xAxis_color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#2b87e0");

                                var cta_ = new CustomTextAnnotation()
                                {
                                    Text = "Threshold",
                                    TextPosition = new OxyPlot.DataPoint(this.DefectScoreThreshold, 5),
                                    StrokeThickness = 0,
                                    Background = OxyColor.FromArgb(xAxis_color.A, xAxis_color.R, xAxis_color.G, xAxis_color.B),
                                    TextColor = OxyPlot.OxyColors.White,
                                    Tag = "Threshold",
                                    Rate = xAxis.Maximum - xAxis.Minimum,
                                    ZoomMode = IsZoomMode,
                                    Min = xAxis.Minimum,
                                    Max = xAxis.Maximum,
                                };
                                ThresholdGraph.Annotations.Add(cta_);
                            }
                        }

                        if (SelectedImage != null)
                        {
                            int mcw, mch;
                            // Both OCL minimum sizes must parse as integers before OclThreshold is
                            // written and the OCL data and drawing are refreshed. If either fails,
                            // the image keeps its old OCL data and warning 2028 is shown.
                            // CheckAlertApply runs in both cases.
                            if (Int32.TryParse(OCLMinWidth.ToString(), out mcw) && Int32.TryParse(OCLMinHeight.ToString(), out mch))
                            {
                                SelectedImage.OclThreshold = DefectScoreThreshold;
                                SetOclDataFromSelectedImage(SelectedImage);
                                Drawing.DrawFromVisible_OCL(DataVisible);
                            }
                            else
                            {
                                KeyInitialize();
                                DialogHelper.Instance.ShowWarning(2028);
                            }

                            CheckAlertApply();
                        }
                        //Set GraphMap color
                        if (_isSetColorMap == false)
                        {
                            // Rebuilds the gradient only while _isSetColorMap is false. The
                            // threshold is clamped to 0..1 and then to the offset of stop 4, so
                            // ColorMapBrush must hold at least five stops.
                            double thresholdValue = DefectScoreThreshold;
                            double oneValue = ColorMapBrush.GradientStops[4].Offset;

                            if (thresholdValue < 0)
                                thresholdValue = 0;
                            if (thresholdValue > 1)
                                thresholdValue = 1;

                            if (thresholdValue > oneValue)
                                thresholdValue = oneValue;

                            // The span from the threshold to stop 4 is split into thirds. For
                            // example, a threshold of 0.4 with stop 4 at 1.0 gives a range of 0.6,
                            // an interval of 0.2, firstValue 0.6 and secondValue 0.8.
                            double thresholdRange = oneValue - thresholdValue;
                            double dividentInterval = thresholdRange / 3;

                            double firstValue = thresholdValue + dividentInterval;
                            double secondValue = oneValue - dividentInterval;

                            // The new gradient is blue from 0 up to the threshold, then passes
                            // through the color at firstValue and yellow at secondValue to red at
                            // stop 4's offset, and stays red up to 1. When the threshold equals
                            // that offset, the middle stops collapse onto it.
                            var gop = new GradientStopCollection();

                            gop.Add(new GradientStop(System.Windows.Media.Colors.Blue, 0));

                            gop.Add(new GradientStop(System.Windows.Media.Colors.Blue, thresholdValue));
                            gop.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#06FFF9"), firstValue));
                            gop.Add(new GradientStop(System.Windows.Media.Colors.Yellow, secondValue));
                            gop.Add(new GradientStop(System.Windows.Media.Colors.Red, oneValue));

                            gop.Add(new GradientStop(System.Windows.Media.Colors.Red, 1));
                            ColorMapBrush.GradientStops = gop;

                            // The defect score map is redrawn with the new colors only when an
                            // image is selected and the score map is visible; otherwise the drawn
                            // map is removed.
                            if (SelectedImage != null && DataVisible.IsContainScoreMap)
                            {
                                SetMap(MapType.DefectScore);
                            }
                            else
                            {
                                Drawing.RemoveMap();
                            }
                        }

                        ThresholdGraph.InvalidatePlot(true);
                        _plotMouseFlag = false;
                    }
                }
            }
        }

        private void SetGraphThreshold()
        {
            if (ThresholdGraph.Axes != null && ThresholdGraph.Axes.Count >= 2)
            {
                if (ThresholdGraph.Annotations != null && ThresholdGraph.Annotations.Count > 0)
                {
                    var lineAnnt = ThresholdGraph.Annotations[0] as LineAnnotation;
                    lineAnnt.X = DefectScoreThreshold;
                    if (ThresholdGraph.Annotations != null)
                    {
                        var isAdded = false;

                        for (int i = 0; i < ThresholdGraph.Annotations.Count; i++)
                        {
                            var txt_annt = ThresholdGraph.Annotations[i] as CustomTextAnnotation;
                            if (txt_annt == null) continue;

                            var tag = txt_annt.Tag;
                            if (tag == null)
                                continue;
                            // An existing label is updated in place with the current axis range
                            // and zoom mode instead of being replaced.
                            if (tag == "Threshold")
                            {
                                isAdded = true;
                                LinearAxis xAxis = ThresholdGraph.Axes[0] as LinearAxis;

                                txt_annt.TextPosition = new OxyPlot.DataPoint(this.DefectScoreThreshold, 5);
                                txt_annt.Min = xAxis.Minimum;
                                txt_annt.Max = xAxis.Maximum;
                                txt_annt.ZoomMode = IsZoomMode;
                                txt_annt.Rate = xAxis.Maximum - xAxis.Minimum;
                                break;
                            }
                        }
                        // A label is created only when no "Threshold" label exists, for example
                        // after MouseDown removed it.
                        if (isAdded == false)
                        {
                            LinearAxis xAxis = ThresholdGraph.Axes[0] as LinearAxis;
                            var xAxis_color = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#2b87e0");

                            var cta_ = new CustomTextAnnotation()
                            {
                                Text = "Threshold",
                                TextPosition = new OxyPlot.DataPoint(this.DefectScoreThreshold, 5),
                                StrokeThickness = 0,
                                Background = OxyColor.FromArgb(xAxis_color.A, xAxis_color.R, xAxis_color.G, xAxis_color.B),
                                TextColor = OxyPlot.OxyColors.White,
                                Tag = "Threshold",
                                Rate = xAxis.Maximum - xAxis.Minimum,
                                ZoomMode = IsZoomMode,
                                Min = xAxis.Minimum,
                                Max = xAxis.Maximum,
                            };
                            ThresholdGraph.Annotations.Add(cta_);
                        }
                    }

                    if (ThresholdGraph.Annotations != null)
                    {
                        // Same 90% and 95% rule as in MouseUp; lineAnnt.X here equals
                        // DefectScoreThreshold.
                        foreach (Annotation ann in ThresholdGraph.Annotations)
                        {
                            var annn = ann as LineAnnotation;
                            if (annn == null) continue;

                            if (annn.Color == OxyColors.Yellow)
                            {
                                annn.X = (lineAnnt.X) * 0.9;
                            }

                        }
                        foreach (Annotation ann in ThresholdGraph.Annotations)
                        {
                            var annn = ann as LineAnnotation;
                            if (annn == null) continue;

                            if (annn.Color == OxyColors.DarkOrange)
                            {
                                annn.X = (lineAnnt.X) * 0.95;
                            }
                        }
                    }
                    // The plot area width is stored the first time this method finds it nonzero,
                    // and this method does not refresh it afterwards. While it is still 0, the
                    // mouse handlers compute overlay positions from 0.
                    if(_initAreaWidth == 0)
                    {
                        _initAreaWidth = ThresholdGraph.PlotArea.Width;
                    }
                    // The threshold is used as a fraction of that width. A width of 400 and a
                    // threshold of 0.5 give posX 200, ThresholdPosX 202 and ThresholdTextPosX 177.
                    var posX = _initAreaWidth * this.DefectScoreThreshold;

                    //23 = '0.914'데이터의 가로 폭길이
                    ThresholdPosX = posX + 2;
                    ThresholdTextPosX = posX - 23;
                    ThresholdGraph.InvalidatePlot(true);
                }
            }
        }
        private void ThresholdGraph_MouseMove(object sender, OxyPlot.OxyMouseEventArgs e)
        {
            if (_plotMouseFlag)
            {
                if (ThresholdGraph.Axes != null && ThresholdGraph.Axes.Count >= 2)
                {
                    if (ThresholdGraph.Annotations != null && ThresholdGraph.Annotations.Count > 0)
                    {
                        // InverseTransform turns the screen position into data coordinates, with
                        // axis 0 as x and axis 1 as y. Positions outside the x axis range are
                        // ignored, so the line stays at its last in-range position instead of
                        // being clamped.
                        var newPos = Axis.InverseTransform(e.Position, ThresholdGraph.Axes[0], ThresholdGraph.Axes[1]);
                        var xAnnt = ThresholdGraph.Axes[0] as LinearAxis;
                        if (newPos.X < xAnnt.Minimum || newPos.X > xAnnt.Maximum)
                            return;
                        var lineAnnt = ThresholdGraph.Annotations[0] as LineAnnotation;
                        lineAnnt.X = newPos.X;
                        // The overlay positions use the untruncated pointer value, while
                        // DefectScoreThreshold below gets the truncated one.
                        var posX = _initAreaWidth * lineAnnt.X;
                        ThresholdPosX = posX + 2;
                        ThresholdTextPosX = posX - 23;
                        lineAnnt.StrokeThickness = 3;

                        var annt = ThresholdGraph.Annotations[0] as LineAnnotation;
                        annt.StrokeThickness = 1;
                        annt.X = Math.Truncate(annt.X * 1000) / 1000;
                        this.DefectScoreThreshold = annt.X;
                        if (ThresholdGraph.Annotations != null)
                        {
                            for (int i = 0; i < ThresholdGraph.Annotations.Count; i++)
                            {
                                var txt_annt = ThresholdGraph.Annotations[i] as ScoreAnnotation;
                                if (txt_annt == null) continue;

                                var tag = txt_annt.Tag;
                                if (tag == null)
                                    continue;
                                // The old "Score" label is removed before a new one is added,
                                // which keeps a single label per move; the loop stops after the
                                // first match.
                                if (tag == "Score")
                                {
                                    ThresholdGraph.Annotations.RemoveAt(i);
                                    break;
                                }

                            }
                            System.Windows.Media.Color cl = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#2b87e0");

                            // The label text has three fixed decimals, so 0.9 shows as "0.900". It
                            // sits at the line's x with y fixed at 5 and copies the axis range and
                            // zoom mode.
                            var cta = new ScoreAnnotation()
                            {
                                Text = string.Format("{0:0.000}", annt.X),
                                TextPosition = new OxyPlot.DataPoint(annt.X, 5),
                                StrokeThickness = 0,
                                Background = OxyColor.FromArgb(cl.A, cl.R, cl.G, cl.B),
                                TextColor = OxyPlot.OxyColors.White,
                                Tag = "Score",
                                Rate = xAnnt.Maximum - xAnnt.Minimum,
                                ZoomMode = IsZoomMode,
                                Min = xAnnt.Minimum,
                                Max = xAnnt.Maximum,
                            };
                            ThresholdGraph.Annotations.Add(cta);
                        }
                        ThresholdGraph.InvalidatePlot(true);
                    }
                }
            }
        }

        private void ThresholdGraph_MouseDown(object sender, OxyPlot.OxyMouseDownEventArgs e)
        {
            if (_plotMouseFlag == false)
            {
                if (ThresholdGraph.Axes != null && ThresholdGraph.Axes.Count >= 2)
                {
                    if (ThresholdGraph.Annotations != null && ThresholdGraph.Annotations.Count > 0)
                    {
                        var newPos = Axis.InverseTransform(e.Position, ThresholdGraph.Axes[0], ThresholdGraph.Axes[1]);

                        var xAnnt = ThresholdGraph.Axes[0] as LinearAxis;
                        if (newPos.X < xAnnt.Minimum || newPos.X > xAnnt.Maximum)
                            return;
                        var lineAnnt = ThresholdGraph.Annotations[0] as LineAnnotation;
                        lineAnnt.X = newPos.X;
                        var posX = _initAreaWidth * lineAnnt.X;
                        ThresholdPosX = posX + 2;
                        ThresholdTextPosX = posX - 23;
                        lineAnnt.StrokeThickness = 3;

                        _plotMouseFlag = true;
                        var annt = ThresholdGraph.Annotations[0] as LineAnnotation;
                        annt.StrokeThickness = 1;
                        annt.X = Math.Truncate(annt.X * 1000) / 1000;
                        this.DefectScoreThreshold = annt.X;

                        if (ThresholdGraph.Annotations != null)
                        {
                            for (int i = 0; i < ThresholdGraph.Annotations.Count; i++)
                            {
                                var txt_annt = ThresholdGraph.Annotations[i] as ScoreAnnotation;
                                if (txt_annt == null) continue;

                                var tag = txt_annt.Tag;
                                if (tag == null)
                                    continue;
                                if (tag == "Score")
                                {
                                    ThresholdGraph.Annotations.RemoveAt(i);
                                    break;
                                }

                            }
                            System.Windows.Media.Color cl = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#2b87e0");

                            // The text is the truncated value's default ToString, so a click at
                            // 0.9004 shows "0.9".
                            var cta = new ScoreAnnotation()
                            {
                                Text = annt.X.ToString(),
                                TextPosition = new OxyPlot.DataPoint(annt.X, 5),
                                StrokeThickness = 0,
                                Background = OxyColor.FromArgb(cl.A, cl.R, cl.G, cl.B),
                                TextColor = OxyPlot.OxyColors.White,
                                Tag = "Score",
                                Rate = xAnnt.Maximum - xAnnt.Minimum,
                                ZoomMode = IsZoomMode,
                                Min = xAnnt.Minimum,
                                Max = xAnnt.Maximum,
                            };
                            ThresholdGraph.Annotations.Add(cta);

                            // The "Threshold" label is removed so that only the "Score" label
                            // shows during the drag; MouseUp adds it back.
                            for (int i = 0; i < ThresholdGraph.Annotations.Count; i++)
                            {
                                var txt_annt = ThresholdGraph.Annotations[i] as CustomTextAnnotation;
                                if (txt_annt == null) continue;

                                var tag = txt_annt.Tag;
                                if (tag == null)
                                    continue;
                                if (tag == "Threshold")
                                {
                                    ThresholdGraph.Annotations.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                        ThresholdGraph.InvalidatePlot(true);
                    }
                }
            }
        }

        /// <summary>
        /// Expands and validates dropped paths. Folders are taken out of the list, entries with
        /// invalid extensions are dropped, and GetAllFilesFromSubFolder is then called for each
        /// folder with the same list. The list passed in is modified in place and returned. It
        /// returns null after a warning when a path check fails, when the list ends up empty, or
        /// when two entries share a file name.
        /// </summary>
        private List<string> CheckImageFiles(List<string> files)
        {  //폴더 체크 
           //파일 타입 체크 
            Stopwatch s = new Stopwatch();
            s.Start();
            Logger.Info($"Checking images files({files.Count}).");
            var folders = new List<string>();
            // Walking backwards lets RemoveAt(i) drop a folder without shifting entries that are
            // still to be visited.
            for (int i = files.Count - 1; 0 <= i; i--)
            {
                var path = files[i];
                var error = false;
                var errorDialogMessageCode = 0;

                // The callbacks capture i, path and the two locals. error is read right after the
                // call returns, and one failing path aborts the whole check.
                LongPathUri.IsDirectory(path, (isDirectory) =>
                {
                    if (isDirectory)
                    {
                        files.RemoveAt(i);
                        folders.Add(path);
                    }
                }, (errorBox) =>
                {
                    error = true;
                    errorDialogMessageCode = errorBox.DialogCode;
                });

                if (error == true)
                {
                    Logger.Warn(@"Error occurred while checking image, abort: path=" + path);

                    // UI work goes through the dispatcher because this runs on the task started in
                    // DropImage. The warning fills text String817 with the localized text for the
                    // returned dialog code.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        KeyInitialize();
                        DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String817"), LocalizationLib.GetLocalizaionString($"String{errorDialogMessageCode}")));

                        RunStatus.Hide();
                        DialogVisible.IsProcessVisible = false;
                        IsDialogVisible = false;
                    });
                    return null;
                }
            }
            s.Stop();
            Console.WriteLine($"Check File Tack Time is {s.ElapsedMilliseconds}");
            // The folders were already removed, so only the top-level files are extension-checked
            // here. invalidCount starts from their count and is passed by ref into
            // GetAllFilesFromSubFolder.
            var invalidExtensions = _imageService.CheckExtensionsAll(files);
            var invalidCount = invalidExtensions.Count;
            invalidExtensions.ForEach(element =>
            {
                // Each invalid entry removes the first equal path from the list.
                files.Remove(files.FirstOrDefault(item => item == element));
            });
            foreach (var folder in folders)
            {
                _imageService.GetAllFilesFromSubFolder(folder, files, ref invalidCount);
            }
            // Fails on an empty list and on duplicate names across folders. For example,
            // a/img1.png and b/img1.png are two entries with one distinct file name, so 2 != 1 and
            // warning 393 is shown.
            if (files.Any() != true || files.Count() != files.DistinctBy(f => Path.GetFileName(f)).Count())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    KeyInitialize();
                    DialogHelper.Instance.ShowWarning(393);
                    RunStatus.Hide();
                    DialogVisible.IsProcessVisible = false;
                    IsDialogVisible = false;
                    //해당 코드는 이미지 이름이 중복되었다는 확인메시지.
                });
                return null;
            }

            return files;
        }
        #region Drag - Drop Parts

        /// <summary>
        /// Handles a drop. Drops without file data, or whose data cannot be read as a path array,
        /// only hide the progress UI. Otherwise the paths are sorted, _successFlag is raised, and
        /// ImageCopyUnitFunction runs as a task alongside ImageCopyFunction on the thread pool.
        /// Both are awaited, ImageCopyFunction first.
        /// </summary>
        private async void DropImage(DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RunStatus.Hide();
                    DialogVisible.IsProcessVisible = false;
                    IsDialogVisible = false;
                });
                return;
            }
            var files = new List<string>();
            #region 파일 정렬
            try
            {
                // Sorting uses the default string comparison, so "a.png" is processed before
                // "b.png".
                files = new List<string>(((string[])e.Data.GetData(DataFormats.FileDrop)).OrderBy(file => file).ToArray());
            }
            catch (Exception ex)
            {             
                Logger.Error("DropImage Exception File Check __ Message is " + ex.Message);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RunStatus.Hide();
                    DialogVisible.IsProcessVisible = false;
                    IsDialogVisible = false;
                });
                return;
            }

            #endregion

            _successFlag = true;
            // _successFlag is set before the unit task starts and before ImageCopyFunction is
            // queued. It is shared by both, and every exit path of ImageCopyUnitFunction clears
            // it.
            var countTask = new Task(() => ImageCopyUnitFunction(files));
            countTask.Start();
            await Task.Run(() => ImageCopyFunction());
            await countTask;
        }
        /// <summary>
        /// Runs on a background task. It validates the paths, builds image path groups for single
        /// or multi input, loads image data and merges it into ImageList on the UI thread. The null
        /// image list and high-resolution paths also reset _processRunStop.
        /// </summary>
        private void ImageCopyUnitFunction(List<string> files)
        {
            files = CheckImageFiles(files);
            if (files == null)
            {
                _successFlag = false;
                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                RunStatus.CopiedCount = 0;
                // Integer division counts groups, so 10 files with ImageCountByGroup 3 give a
                // total of 3.
                RunStatus.TotalCount = files.Count / ProjectInfo.ImageCountByGroup;
            });

            var imageFilePathListTemp = new List<List<ImagePathModel>>();
            var invalidCount = 0;

            // Single input fails as a whole with warning 2040 when no path models come back. Multi
            // input instead reports through invalidCount how many files were rejected, and that
            // count stays 0 for single input.
            if (ProjectInfo.InputType == ImageInputType.Single)
            {
                var imagePathModels = _imageService.GetPathModelsFromString(files, 0);
                if (imagePathModels == null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        KeyInitialize();
                        DialogHelper.Instance.ShowWarning(2040);
                        _successFlag = false;
                        RunStatus.Hide();
                        IsDialogVisible = false;
                    });
                    return;
                }
                imageFilePathListTemp = _imageService.GetSingleImagePathData(imagePathModels);
            }
            else
            { imageFilePathListTemp = _imageService.MultiImageCheckAndReturn(files, ProjectInfo.ImageCountByGroup, out invalidCount); }
            // Rejected files only trigger warning 312, with the total and rejected counts, and the
            // import continues with what MultiImageCheckAndReturn returned.
            if (invalidCount > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    KeyInitialize();
                    DialogHelper.Instance.ShowWarning(312, files.Count.ToString(), invalidCount.ToString());
                });
            }

            Logger.Info($"[{(ProjectInfo.InputType == ImageInputType.Single ? "Single" : "Multi")}] Getting image data list({imageFilePathListTemp.Count})...");

            var imageList = GetImageDatas(imageFilePathListTemp);
            Logger.Info($"[{(ProjectInfo.InputType == ImageInputType.Single ? "Single" : "Multi")}] Getting image data list({imageFilePathListTemp.Count})...Done.");
            // A null list from GetImageDatas ends the import: the progress UI is reset and marked
            // OK with an empty message.
            if (imageList == null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _successFlag = false;
                    RunStatus.Hide();
                    RunStatus.CopiedCount = 0;
                    IsDialogVisible = false;
                    RunStatus.ProcessMessage = "";
                    RunStatus.SetOK();
                });
                _processRunStop = false;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // High-resolution images are kept out of ImageList. The list is rebuilt as a
                    // new instance from the old entries plus the new ones, then reassigned, and
                    // CurrentImages.Source is set to it.
                    var list = new List<ImageModel>(ImageList);
                    list.AddRange(imageList.Where(img => img.IsHighResolution == false));

                    _successFlag = false;
                    ImageList = new List<ImageModel>(list);
                    CurrentImages.Source = ImageList;

                    var isSegmentation = ProjectInfo.ProjectType == ProjectType.Segmentation;
                    var classCount = ClassInfo.ClassList.Count;
                    // The size check covers every loaded image, including high-resolution ones. It
                    // only warns, but it also marks the files of oversized images invalid.
                    var isExceed = InvalidMaxImageWithClassCount(isSegmentation, classCount, imageList);

                    if (isExceed)
                    {
                        KeyInitialize();
                        DialogHelper.Instance.ShowWarning(2254);
                    }
                });
                #region high resolution Dialog
                // High-resolution images are sent in a ViewChangeMessage with Index 1 for the
                // resize step named in the log. In that case the progress message is not set to
                // Completed.
                if (imageList.Any(img => img.IsHighResolution) == true)
                {
                    Logger.Warn("Found big size image(20K * 20K), Preparing to show resize window...");
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _successFlag = false;
                        RunStatus.Hide();
                        RunStatus.CopiedCount = 0;
                        IsDialogVisible = false;
                        RunStatus.ProcessMessage = "";
                        Messenger.Default.Send(new ViewChangeMessage()
                        {
                            Order = MsgType.View,
                            Index = 1,
                            Param = imageList.Where(img => img.IsHighResolution == true)
                        });
                    });
                    _processRunStop = false;
                }
                #endregion
                else
                {
                    RunStatus.ProcessMessage = "Completed";
                    RunStatus.SetOK();
                }
            }
        }

        /// <summary>
        /// Reports whether a segmentation project with two or more classes received an image of at
        /// least 10000 x 10000 = 100,000,000 pixels, and marks every file of each such image
        /// invalid. For other project types, fewer classes, or when no image reaches the limit, it
        /// returns false without changing anything.
        /// </summary>
        private bool InvalidMaxImageWithClassCount(bool isSegmentation, int classCount, IList<ImageModel> images)
        {
            if (isSegmentation == false)
                return false;
            if (classCount < 2)
                return false;

            var segmentationMaxPixels = 10000 * 10000;
            var containingInvalidImage = images.Any(img => img.ImageWidth * img.ImageHeight >= segmentationMaxPixels);

            if (containingInvalidImage == false)
                return false;

            foreach (var image in images)
            {
                foreach (var path in image.ImageFiles)
                {
                    // The limit is inclusive: 12000 x 9000 = 108,000,000 is marked, while 10000 x
                    // 9999 = 99,990,000 is not.
                    if (image.ImageWidth * image.ImageHeight < segmentationMaxPixels)
                        continue;

                    path.IsValid = false;
                }
            }

            return true;
        }
        #endregion
    }
}
