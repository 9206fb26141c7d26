/*
 * Builds and updates OxyPlot charts for model evaluation: probability and uncertainty histograms,
 * a threshold graph with marker annotations, a loss curve and an OCL distribution line. The Init
 * methods create each PlotModel with a fixed order of axes and series. The other methods reach
 * into that layout by index, using Axes[0] as the x axis, Axes[1] as the y axis, and Series[0] and
 * Series[1], so they only work on models built that way. The threshold graph gets its markers from
 * SetThresholdInfoAfterEvaluate and InsertDataToThresholdGraph. MoveLeft, MoveRight and
 * ZoomOclGraph later find those markers by Tag and hand them the new x window, while Clear trims
 * them and empties the series. The class keeps no state, and every call works only on the
 * PlotModel and data passed to it.
 */
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using DalmeDor.Model.ProjectData;
using TalmeVo.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace PelvoNia.ProjectService
{
    /// <summary>
    /// Has no fields, so one instance can be shared by any number of plots.
    /// </summary>
    public class GraphService
    {
        #region Field

        #endregion

        #region Constructor
        public GraphService()
        {

        }

        #endregion

        #region Method

        /// <summary>
        /// Counts evaluation entries whose ImageKey matches the UniqueKey of any image in the given
        /// set. An entry is counted once per occurrence in EvaluateData, and each entry scans the
        /// whole image set. The result is the divisor that turns Detection rank counts into
        /// fractions.
        /// </summary>
        private int GetPairEvalItems(IEnumerable<ImageModel> images, TrainDataModel selectedModel)
        {
            return selectedModel.EvaluateData.Where(img => images.Any(element => element.UniqueKey == img.ImageKey)).Count();
        }

        /// <summary>
        /// Replaces the points of the first series with the model's OCL_AllDistributions and sets
        /// the y axis maximum to their largest Y. Expects Series[0] to be a LineSeries and Axes[1]
        /// a LinearAxis; otherwise it returns without touching the plot. No redraw is requested
        /// here.
        /// </summary>
        public void DrawOclByAllImages(PlotModel plot, TrainDataModel selectedModel)
        {
            var line = plot.Series[0] as LineSeries;

            var axis2 = plot.Axes[1] as LinearAxis;

            if (line == null || axis2 == null)
            {
                return;
            }

            // Points are cleared before the data check, so a null model or an empty distribution
            // leaves an empty line and keeps the y axis maximum from the previous call.
            line.Points.Clear();

            if (line != null)
            {
                if (selectedModel != null && selectedModel.OCL_AllDistributions != null && selectedModel.OCL_AllDistributions.Count > 0)
                {
                    selectedModel.OCL_AllDistributions.ForEach(element =>
                    {
                        line.Points.Add(element);
                    });

                    // Example: Y values 3, 8 and 5 set the top of the y range to 8.
                    var max = selectedModel.OCL_AllDistributions.Max(element => element.Y);
                    axis2.Maximum = max;
                }
            }
        }

        /// <summary>
        /// Pans the x axis window 0.05 to the left while keeping its width, then passes the new
        /// window to the tagged marker annotations and redraws. The shift is skipped when the
        /// minimum would drop below 0, but the annotations are still updated and the plot still
        /// redrawn. Expects Axes[0] to be a LinearAxis.
        /// </summary>
        public void MoveLeft(PlotModel plot, bool flag)
        {
            var axis = plot.Axes[0] as LinearAxis;

            var min = axis.Minimum;

            // Example: a window of 0.30 to 0.70 becomes 0.25 to 0.65. A window starting at 0.03
            // stays where it is, because 0.03 - 0.05 is negative.
            if ((min - 0.05) >= 0)
            {
                axis.Minimum = min - 0.05;
                axis.Maximum = axis.Maximum - 0.05;
            }

            // Despite its name, this is the window width, which the annotations receive as Rate.
            // Both edges move by the same step, so the pan does not change it.
            var middle = axis.Maximum - axis.Minimum;

            // With exactly ten annotations, the score markers tagged B, Avg and Min are looked up
            // as well as the threshold label; with any other count, only the threshold label is
            // updated.
            if (plot.Annotations.Count == 10)
            {
                // Placeholders: if a tagged annotation is not found, the settings below go to
                // these detached objects, which are never added to the plot, so a missing marker
                // needs no null check.
                var threshold = new CustomTextAnnotation();
                var bline = new ScoreAnnotation();
                var minline = new ScoreAnnotation();
                var maxline = new ScoreAnnotation();


                //取得annotationのオブジェクトを取得
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as CustomTextAnnotation;

                    if (tmp != null && tmp.Tag != null && tmp.Tag == "Threshold")
                    {
                        threshold = tmp;
                        break;
                    }
                }

                // This loop does not break, so when several score annotations share a tag, the
                // last one wins. The Avg annotation lands in minline and the Min annotation in
                // maxline, but all four receive identical values, so the pairing does not change
                // the outcome.
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as ScoreAnnotation;

                    if (tmp != null && tmp.Tag != null)
                    {
                        if (tmp.Tag == "B")
                        {
                            bline = tmp;
                        }
                        else if (tmp.Tag == "Avg")
                        {
                            minline = tmp;
                        }
                        else if (tmp.Tag == "Min")
                        {
                            maxline = tmp;
                        }
                    }
                }
                // Each marker receives the same four values: the zoom flag, the window width as
                // Rate, and the current axis Minimum and Maximum.
                threshold.ZoomMode = flag;
                bline.ZoomMode = flag;
                minline.ZoomMode = flag;
                maxline.ZoomMode = flag;

                threshold.Rate = middle;

                bline.Rate = middle;

                minline.Rate = middle;

                maxline.Rate = middle;

                threshold.Min = axis.Minimum;

                bline.Min = axis.Minimum;

                minline.Min = axis.Minimum;

                maxline.Min = axis.Minimum;

                threshold.Max = axis.Maximum;

                bline.Max = axis.Maximum;

                minline.Max = axis.Maximum;

                maxline.Max = axis.Maximum;
            }
            else
            {
                // Only the threshold label is updated here; if no annotation is tagged Threshold,
                // the values go to a detached placeholder.
                var threshold = new CustomTextAnnotation();

                //取得annotationのオブジェクトを取得
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as CustomTextAnnotation;

                    if (tmp != null && tmp.Tag != null && tmp.Tag == "Threshold")
                    {
                        threshold = tmp;
                        break;
                    }
                }

                threshold.ZoomMode = flag;
                threshold.Rate = middle;
                threshold.Min = axis.Minimum;
                threshold.Max = axis.Maximum;
            }

            // Passing true makes OxyPlot refresh its data as well as redraw, so the new axis range
            // and annotation values take effect.
            plot.InvalidatePlot(true);
        }

        /// <summary>
        /// Mirror of MoveLeft: pans the x axis window 0.05 to the right, skipping the shift when
        /// the maximum would pass 1. It then updates the tagged annotations the same way and
        /// redraws.
        /// </summary>
        public void MoveRight(PlotModel plot, bool flag)
        {
            var axis = plot.Axes[0] as LinearAxis;

            var max = axis.Maximum;

            // Example: 0.55 to 0.95 becomes 0.60 to 1.00. A window already ending at 0.98 stays
            // put, since 1.03 exceeds 1.
            if ((max + 0.05) <= 1)
            {
                axis.Maximum = max + 0.05;
                axis.Minimum = axis.Minimum + 0.05;
            }

            // Window width, unchanged by the pan, passed to the annotations as Rate.
            var middle = axis.Maximum - axis.Minimum;

            // Same lookup and update as in MoveLeft: with ten annotations the B, Avg and Min score
            // markers are included, otherwise only the threshold label.
            if (plot.Annotations.Count == 10)
            {
                var threshold = new CustomTextAnnotation();
                var bline = new ScoreAnnotation();
                var minline = new ScoreAnnotation();
                var maxline = new ScoreAnnotation();


                //取得annotationのオブジェクトを取得
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as CustomTextAnnotation;

                    if (tmp != null && tmp.Tag != null && tmp.Tag == "Threshold")
                    {
                        threshold = tmp;
                        break;
                    }
                }

                // The last score annotation carrying each tag wins. All four receive identical
                // values, so storing Avg in minline and Min in maxline does not affect the result.
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as ScoreAnnotation;

                    if (tmp != null && tmp.Tag != null)
                    {
                        if (tmp.Tag == "B")
                        {
                            bline = tmp;
                        }
                        else if (tmp.Tag == "Avg")
                        {
                            minline = tmp;
                        }
                        else if (tmp.Tag == "Min")
                        {
                            maxline = tmp;
                        }
                    }
                }
                threshold.ZoomMode = flag;
                bline.ZoomMode = flag;
                minline.ZoomMode = flag;
                maxline.ZoomMode = flag;

                threshold.Rate = middle;

                bline.Rate = middle;

                minline.Rate = middle;

                maxline.Rate = middle;

                threshold.Min = axis.Minimum;

                bline.Min = axis.Minimum;

                minline.Min = axis.Minimum;

                maxline.Min = axis.Minimum;

                threshold.Max = axis.Maximum;

                bline.Max = axis.Maximum;

                minline.Max = axis.Maximum;

                maxline.Max = axis.Maximum;
            }
            else
            {
                var threshold = new CustomTextAnnotation();

                //取得annotationのオブジェクトを取得
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as CustomTextAnnotation;

                    if (tmp != null && tmp.Tag != null && tmp.Tag == "Threshold")
                    {
                        threshold = tmp;
                        break;
                    }
                }

                threshold.ZoomMode = flag;
                threshold.Rate = middle;
                threshold.Min = axis.Minimum;
                threshold.Max = axis.Maximum;
            }

            plot.InvalidatePlot(true);
        }

        /// <summary>
        /// Sets the x axis to a window that covers the four given scores with 0.1 of margin on each
        /// side, clamped to 0 through 1. It then hands that window to the tagged annotations and
        /// redraws. Expects Axes[0] to be a LinearAxis.
        /// </summary>
        public void ZoomOclGraph(PlotModel plot, float min, float avg, float max, float threshold,  bool flag)
        {
            var axis = plot.Axes[0] as LinearAxis;

            var limitList = new List<float>
            {
                min,
                avg,
                max,
                threshold
            };
            // Example: min 0.2, avg 0.4, max 0.6 and threshold 0.5 give an axis of about 0.1 to
            // 0.7, a width of 0.6. A smallest value of 0.05 clamps the minimum to 0, and a largest
            // value of 0.95 clamps the maximum to 1.
            var posibleMax = limitList.Max();

            var posibleMin = limitList.Min();

            // A smallest value of exactly 0 gives the same minimum as the clamp in the last
            // branch; likewise a largest value of exactly 1 on the upper side.
            if (posibleMin == 0)
            {
                axis.Minimum = posibleMin;
            }
            else if ((posibleMin - 0.1) >= 0)
            {
                axis.Minimum = posibleMin - 0.1;
            }
            else
            {
                axis.Minimum = 0;
            }

            if (posibleMax == 1)
            {
                axis.Maximum = posibleMax;
            }
            else if ((posibleMax + 0.1) <= 1)
            {
                axis.Maximum = posibleMax + 0.1;
            }
            else
            {
                axis.Maximum = 1;
            }

            var middle = axis.Maximum - axis.Minimum;

            // Unlike the pan methods, this looks up the score markers when the plot holds exactly
            // four annotations; with any other count, only the threshold label is updated.
            if (plot.Annotations.Count == 4)
            {
                var thAnnotation = new CustomTextAnnotation();
                var bAnnotation = new ScoreAnnotation();
                var minAnnotation = new ScoreAnnotation();
                var maxAnnotation = new ScoreAnnotation();


                //取得annotationのオブジェクトを取得
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as CustomTextAnnotation;

                    if (tmp != null && tmp.Tag != null && tmp.Tag == "Threshold")
                    {
                        thAnnotation = tmp;
                        break;
                    }
                }

                // The last match per tag wins. Avg goes to minAnnotation and Min to maxAnnotation,
                // and since all four receive identical values, the pairing does not change the
                // outcome.
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as ScoreAnnotation;

                    if (tmp != null && tmp.Tag != null)
                    {
                        if (tmp.Tag == "B")
                        {
                            bAnnotation = tmp;
                        }
                        else if (tmp.Tag == "Avg")
                        {
                            minAnnotation = tmp;
                        }
                        else if (tmp.Tag == "Min")
                        {
                            maxAnnotation = tmp;
                        }
                    }
                }
                thAnnotation.ZoomMode = flag;
                bAnnotation.ZoomMode = flag;
                minAnnotation.ZoomMode = flag;
                maxAnnotation.ZoomMode = flag;

                thAnnotation.Rate = middle;

                bAnnotation.Rate = middle;

                minAnnotation.Rate = middle;

                maxAnnotation.Rate = middle;

                thAnnotation.Min = axis.Minimum;

                bAnnotation.Min = axis.Minimum;

                minAnnotation.Min = axis.Minimum;

                maxAnnotation.Min = axis.Minimum;

                thAnnotation.Max = axis.Maximum;

                bAnnotation.Max = axis.Maximum;

                minAnnotation.Max = axis.Maximum;

                maxAnnotation.Max = axis.Maximum;
            }
            else
            {
                var thAnnotation = new CustomTextAnnotation();

                //取得annotationのオブジェクトを取得
                for (int i = 0; i < plot.Annotations.Count; i++)
                {
                    var tmp = plot.Annotations[i] as CustomTextAnnotation;

                    if (tmp != null && tmp.Tag != null && tmp.Tag == "Threshold")
                    {
                        thAnnotation = tmp;
                        break;
                    }
                }

                thAnnotation.ZoomMode = flag;
                thAnnotation.Rate = middle;
                thAnnotation.Min = axis.Minimum;
                thAnnotation.Max = axis.Maximum;
            }

            plot.InvalidatePlot(true);
        }

        /// <summary>
        /// Replaces the first series with the given points and sets the y axis to run from 0 to the
        /// largest Y. A null plot is left alone. Expects Axes[1] to be a LinearAxis and Series[0] a
        /// LineSeries.
        /// </summary>
        public void DrawOclByCurrentImage(PlotModel plot, List<DataPoint> datas = null)
        {
            if (plot == null)
            {
                return;
            }
            var axis2 = plot.Axes[1] as LinearAxis;

            var line = plot.Series[0] as LineSeries;

            // Cleared before the empty check, so a null or empty list leaves a blank line with the
            // y axis at its previous range.
            line.Points.Clear();

            if (datas == null || datas.Count == 0)
            {
                return;
            }

            if (line != null)
            {
                datas.ForEach(element =>
                {
                    line.Points.Add(element);
                });

            }
            else
            {
                return;
            }

            // Example: points with Y 0, 4 and 9 give a y range of 0 to 9. No redraw is requested
            // here.
            axis2.Maximum = datas.Max(element => element.Y);

            axis2.Minimum = 0;
        }

        /// <summary>
        /// Builds a flat line of 101 points at X = 0.00, 0.01, …, 1.00, each with Y = 0. Rounding
        /// keeps each X at its two-decimal value instead of the raw product i * 0.01.
        /// </summary>
        private List<DataPoint> ClearOclCurrentImage()
        {
            var pts = new List<DataPoint>();
            for (int i = 0; i <= 100; i++)
            {
                double xx = Math.Round((double)i * 0.01, 2);

                pts.Add(new DataPoint(xx, 0));
            }

            return pts;
        }

        /// <summary>
        /// Turns raw scores into a 101-bin histogram: bin i sits at X = i/100 and counts values v
        /// with i/100 &lt;= v &lt; (i+1)/100. Example: 0.257 counts in the bin at 0.25, and 1.0 in
        /// the last bin at 1.00; values below 0, or at or above 1.01, are not counted. Every bin
        /// rescans the whole list.
        /// </summary>
        private List<DataPoint> SetOclCurrentImage(List<float> datas)
        {
            var pts = new List<DataPoint>();

            for (int i = 0; i < 101; i++)
            {
                double x = Math.Round((double)i * 0.01, 2);
                double nx = Math.Round((double)(i + 1) * 0.01, 2);

                int up = datas.Where(p => p >= x && p < nx).Count();
                pts.Add(new DataPoint(x, up));
            }

            return pts;
        }

        /// <summary>
        /// Fills the two series of a probability graph from the selected model's evaluation results
        /// for one class. Detection uses per-bin rank counts divided by the number of evaluated
        /// entries matching the given images. Classification builds histograms of each image's
        /// probability for the class. Points are appended, not replaced, so the series need
        /// emptying, for example with Clear, before another call.
        /// </summary>
        public void ApplyProbGraph(PlotModel plot, ProjectInfoModel info, ClassModel selectedClass, int selectedClassIndex, IEnumerable<ImageModel> images, TrainDataModel selectedModel)
        {
            var positiveList = new List<DataPoint>();

            var negativeList = new List<DataPoint>();

            var positiveData = new List<double>();

            var negativeData = new List<double>();

            // images must not be empty, since First throws on an empty sequence. Only the first
            // image's set is used: Train selects training results, and any other set selects
            // non-training results.
            var imageSet = images.First().Set;

            switch (info.ProjectType)
            {
                case ProjectType.Detection:
                    {
                        var selectedClassRef = selectedModel.RefenceClassList.FirstOrDefault(c => c.PrimaryKey.Equals(selectedClass.PrimaryKey));

                        if (selectedClassRef != null)
                        {
                            // If no evaluated entry matches, evalCount is 0 and the double
                            // divisions below give Infinity, or NaN where the count is also 0.
                            int evalCount = GetPairEvalItems(images, selectedModel);

                            if (selectedClassRef.posRankList != null)
                            {
                                // Bin i is plotted at X = i/100 with its count as a fraction of
                                // evalCount, rounded to two decimals. negRankList is read with the
                                // same index, so it must be at least as long as posRankList.
                                // Example: posRankList[30] = 12 with evalCount 40 gives the point
                                // (0.3, 0.3).
                                for (int i = 0; i < selectedClassRef.posRankList.Count; i++)
                                {
                                    double x = Math.Round((double)i * 0.01, 2);
                                    double positive = Math.Round((double)selectedClassRef.posRankList[i] / evalCount, 2);
                                    double negative = Math.Round((double)selectedClassRef.negRankList[i] / evalCount, 2);

                                    positiveList.Add(new DataPoint(x, positive));
                                    negativeList.Add(new DataPoint(x, negative));
                                }
                            }
                        }

                        break;
                    }
                case ProjectType.Classification:
                    {
                        // Positive samples are images predicted as the selected class; negative
                        // ones are images predicted as any other named class. Both contribute
                        // their probability at selectedClassIndex, rounded to two decimals, and
                        // entries without a probability map or a named prediction are left out.
                        if (imageSet == ImageSet.Train)
                        {
                            //正解のPositive
                            positiveData = selectedModel.EvaluateData.Where(img => img.EvaluatedSet == ImageSet.Train && img.ProbMap != null && img.ProbMap.Count > 0 && img.PredictedClass != null && !string.IsNullOrEmpty(img.PredictedClass.Name) && string.Equals(img.PredictedClass.Name, selectedClass.Name))
                                                                      .Select(img => Math.Round(img.ProbMap[selectedClassIndex], 2)).ToList();

                            //不正解のPositive
                            negativeData = selectedModel.EvaluateData.Where(img => img.EvaluatedSet == ImageSet.Train && img.ProbMap != null && img.ProbMap.Count > 0 && img.PredictedClass != null && !string.IsNullOrEmpty(img.PredictedClass.Name) && !string.Equals(img.PredictedClass.Name, selectedClass.Name))
                                                                      .Select(img => Math.Round(img.ProbMap[selectedClassIndex], 2)).ToList();
                        }
                        else
                        {
                            positiveData = selectedModel.EvaluateData.Where(img => img.EvaluatedSet != ImageSet.Train && img.ProbMap != null && img.ProbMap.Count > 0 && img.PredictedClass != null && !string.IsNullOrEmpty(img.PredictedClass.Name) && string.Equals(img.PredictedClass.Name, selectedClass.Name))
                                                                      .Select(img => Math.Round(img.ProbMap[selectedClassIndex], 2)).ToList();


                            negativeData = selectedModel.EvaluateData.Where(img => img.EvaluatedSet != ImageSet.Train && img.ProbMap != null && img.ProbMap.Count > 0 && img.PredictedClass != null && !string.IsNullOrEmpty(img.PredictedClass.Name) && !string.Equals(img.PredictedClass.Name, selectedClass.Name))
                                                                     .Select(img => Math.Round(img.ProbMap[selectedClassIndex], 2)).ToList();
                        }

                        // Same 101-bin histogram as SetOclCurrentImage, applied to both lists.
                        // Because values were rounded first, 0.256 becomes 0.26 and lands in the
                        // bin at 0.26 rather than 0.25.
                        for (int i = 0; i < 101; i++)
                        {
                            double x = Math.Round((double)i * 0.01, 2);
                            double nx = Math.Round((double)(i + 1) * 0.01, 2);

                            int upPositive = positiveData.Where(p => p >= x && p < nx).Count();
                            int upNegative = negativeData.Where(p => p >= x && p < nx).Count();

                            positiveList.Add(new DataPoint(x, upPositive));
                            negativeList.Add(new DataPoint(x, upNegative));
                        }

                        // The threshold is the MinScore of the reference class with the same
                        // PrimaryKey, or 0 when there is none. A vertical marker is drawn only for
                        // a positive value, with its label shifted 0.08 to the right at height 90.
                        // Nothing is removed first, so each call adds a new annotation.
                        var threshold = selectedModel.RefenceClassList.FirstOrDefault(c => c.PrimaryKey.Equals(selectedClass.PrimaryKey))?.MinScore ?? 0;

                        if (threshold > 0)
                        {
                            var lineAnnotation = new LineAnnotation();

                            lineAnnotation.Color = OxyColors.DarkCyan;
                            lineAnnotation.TextColor = OxyColors.DarkCyan;

                            lineAnnotation.X = threshold;
                            lineAnnotation.Type = LineAnnotationType.Vertical;
                            lineAnnotation.TextOrientation = AnnotationTextOrientation.Horizontal;
                            lineAnnotation.TextPosition = new DataPoint(threshold + 0.08, 90);
                            lineAnnotation.Text = Convert.ToString(threshold);

                            plot.Annotations.Add(lineAnnotation);
                        }

                        break;
                    }
                // Segmentation and any other project type leave both lists empty, so the series
                // get no new points.
                case ProjectType.Segmentation:
                    {
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // The single action runs both AddRange calls in sequence, and Parallel.Invoke returns
            // once it finishes. Positive points go to series 1 and negative points to series 0.
            Parallel.Invoke(() =>
            {
                //正解サンプルでのProbののグラフ用
                AddRange(plot, 1, positiveList);

                //不正解のサンプルでのProbのグラフ用
                AddRange(plot, 0, negativeList);
            });
        }

        /// <summary>
        /// Fills the single series of an uncertainty graph. Detection divides each count in
        /// uncerRankList by the number of matching evaluated entries, as in ApplyProbGraph.
        /// Classification builds a histogram of MaxUncertainty, rounded to two decimals, for images
        /// predicted as the selected class. Points are appended to series 0 without clearing, and
        /// images must not be empty.
        /// </summary>
        public void ApplyUncerGraph(PlotModel plot, ProjectInfoModel info, IEnumerable<ImageModel> images, ClassModel selectedClass, TrainDataModel selectedModel)
        {
            var uncerList = new List<DataPoint>();
            var imageSet = images.First().Set;
            switch (info.ProjectType)
            {
                case ProjectType.Detection:
                    {
                        var selectedClassRef = selectedModel.RefenceClassList.FirstOrDefault(c => c.PrimaryKey.Equals(selectedClass.PrimaryKey));

                        if (selectedClassRef != null)
                        {
                            // With no matching entries, evalCount is 0 and the divisions give
                            // Infinity or NaN.
                            int evalCount = GetPairEvalItems(images, selectedModel);

                            if (selectedClassRef.uncerRankList != null)
                            {
                                for (int i = 0; i < selectedClassRef.uncerRankList.Count; i++)
                                {
                                    double x = Math.Round((double)i * 0.01, 2);
                                    double uncer = Math.Round((double)selectedClassRef.uncerRankList[i] / evalCount, 2);

                                    uncerList.Add(new DataPoint(x, uncer));
                                }
                            }
                        }

                        break;
                    }
                case ProjectType.Classification:
                    {
                        // In this branch imageSet is Train, so the conditional inside the filter
                        // always takes the EvaluatedSet == ImageSet.Train test.
                        if (imageSet == ImageSet.Train)
                        {
                            List<double> uncerData = selectedModel.EvaluateData.Where(img => (imageSet == ImageSet.Train ? img.EvaluatedSet == ImageSet.Train : img.EvaluatedSet != ImageSet.Train) && img.ProbMap != null && img.ProbMap.Count > 0 && img.PredictedClass != null && !string.IsNullOrEmpty(img.PredictedClass.Name) && string.Equals(img.PredictedClass.Name, selectedClass.Name))
                                                                          .Select(img => Math.Round(img.MaxUncertainty, 2)).ToList();

                            // There are 101 bins of width 0.01 from 0.00 to 1.00. An uncertainty
                            // of 0.5 counts in the bin at 0.50, and any value of 1.01 or more is
                            // not counted.
                            for (int i = 0; i < 101; i++)
                            {
                                double x = Math.Round((double)i * 0.01, 2);
                                double nx = Math.Round((double)(i + 1) * 0.01, 2);

                                int upPositive = uncerData.Where(p => p >= x && p < nx).Count();

                                uncerList.Add(new DataPoint(x, upPositive));
                            }
                        }
                        else
                        {
                            List<double> uncerData = selectedModel.EvaluateData.Where(img => imageSet == ImageSet.Train ? img.EvaluatedSet == ImageSet.Train : img.EvaluatedSet != ImageSet.Train && img.ProbMap != null && img.ProbMap.Count > 0 && img.PredictedClass != null && !string.IsNullOrEmpty(img.PredictedClass.Name) && string.Equals(img.PredictedClass.Name, selectedClass.Name))
                                                                          .Select(img => Math.Round(img.MaxUncertainty, 2)).ToList();

                            // Same binning as the training branch, appended to the same list.
                            for (int i = 0; i < 101; i++)
                            {
                                double x = Math.Round((double)i * 0.01, 2);
                                double nx = Math.Round((double)(i + 1) * 0.01, 2);

                                int upPositive = uncerData.Where(p => p >= x && p < nx).Count();
                                uncerList.Add(new DataPoint(x, upPositive));
                            }
                        }


                        break;
                    }
                case ProjectType.Segmentation:
                    {
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            AddRange(plot, 0, uncerList);

        }

        /// <summary>
        /// Creates an empty probability histogram with zoom and pan off on both axes. The x axis
        /// runs from 0 to 1 with Key x, and the count axis has its labels blanked by a formatter
        /// that returns an empty string. Series 0 is drawn in ForestGreen and series 1 in
        /// OrangeRed; ApplyProbGraph writes to them by those indices.
        /// </summary>
        public PlotModel InitProbabilityGraph()
        {
            var plotModel = new PlotModel
            {
                IsLegendVisible = false,
                Legends = { new Legend {
                LegendSymbolLength = 15,
                LegendOrientation = LegendOrientation.Horizontal,
                LegendPlacement = LegendPlacement.Outside,
                LegendPosition = LegendPosition.TopRight,
                LegendBackground = OxyColor.FromAColor(200, OxyColors.White),
                LegendBorder = OxyColors.Black,
                } },

                PlotAreaBorderColor = OxyColors.Gray,
            };

            var xAxis = new LinearAxis()
            {
                Title = "Probability",
                TitleColor = OxyColors.Gray,
                Key = "x",
                Position = AxisPosition.Bottom,
                MinimumPadding = 0.02,
                MaximumPadding = 0.02,
                StartPosition = 0,
                EndPosition = 1,
                Maximum = 1,
                Minimum = 0,
                MajorStep = 0.5,
                MinorStep = 0.1,
                MajorGridlineStyle = LineStyle.Dot,
                MajorGridlineColor = OxyColors.Gray,
                TicklineColor = OxyColors.Gray,
                TextColor = OxyColors.LightGray,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            var yAxis = new LinearAxis()
            {
                Title = "Counts",
                TitleColor = OxyColors.Gray,
                Position = AxisPosition.Left,
                Key = "y",
                MinimumPadding = 0.04,
                MaximumPadding = 0.04,
                LabelFormatter = y => { return ""; },
                MajorGridlineStyle = LineStyle.Dot,
                MajorGridlineColor = OxyColors.Gray,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                TextColor = OxyColors.LightGray,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            // Added in this order, so the x axis is Axes[0] and the y axis Axes[1].
            plotModel.Axes.Add(xAxis);
            plotModel.Axes.Add(yAxis);

            var positiveLine = new LineSeries()
            {
                Color = OxyColors.ForestGreen,
                StrokeThickness = 2
            };

            var negativeLine = new LineSeries()
            {
                Color = OxyColors.OrangeRed,
                StrokeThickness = 2
            };

            plotModel.Series.Add(positiveLine);
            plotModel.Series.Add(negativeLine);

            return plotModel;
        }

        /// <summary>
        /// Same axis layout as the probability graph, titled Uncertainty, with a single OrangeRed
        /// series at index 0 that ApplyUncerGraph fills.
        /// </summary>
        public PlotModel InitUncertaintyGraph()
        {
            var plotModel = new PlotModel
            {
                IsLegendVisible = false,
                Legends = { new Legend {
                LegendSymbolLength = 15,
                LegendOrientation = LegendOrientation.Horizontal,
                LegendPlacement = LegendPlacement.Outside,
                LegendPosition = LegendPosition.TopRight,
                LegendBackground = OxyColor.FromAColor(200, OxyColors.White),
                LegendBorder = OxyColors.Black,
                } },

                PlotAreaBorderColor = OxyColors.Gray,
            };

            var xAxis = new LinearAxis()
            {
                Title = "Uncertainty",
                TitleColor = OxyColors.Gray,
                Key = "x",
                Position = AxisPosition.Bottom,
                MinimumPadding = 0.02,
                MaximumPadding = 0.02,
                StartPosition = 0,
                EndPosition = 1,
                Maximum = 1,
                Minimum = 0,
                MajorStep = 0.5,
                MinorStep = 0.1,
                MajorGridlineStyle = LineStyle.Dot,
                MajorGridlineColor = OxyColors.Gray,
                TicklineColor = OxyColors.Gray,
                TextColor = OxyColors.LightGray,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            var yAxis = new LinearAxis()
            {
                Title = "Counts",
                TitleColor = OxyColors.Gray,
                Position = AxisPosition.Left,
                Key = "y",
                MinimumPadding = 0.04,
                MaximumPadding = 0.04,
                LabelFormatter = y => { return ""; },
                MajorGridlineStyle = LineStyle.Dot,
                MajorGridlineColor = OxyColors.Gray,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                TextColor = OxyColors.LightGray,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            plotModel.Axes.Add(xAxis);
            plotModel.Axes.Add(yAxis);

            var positiveLine = new LineSeries()
            {
                Color = OxyColors.OrangeRed,
                StrokeThickness = 2
            };

            plotModel.Series.Add(positiveLine);

            return plotModel;
        }

        /// <summary>
        /// Reapplies the localized tooltip to every annotation tagged B, both the score label and
        /// the dashed line, then redraws. A null model, or one without annotations, is left alone.
        /// The type checks are exact, so subclasses of ScoreAnnotation or LineAnnotation are
        /// skipped.
        /// </summary>
        public void SetLanguage(PlotModel model)
        {
            if (model == null || model.Annotations == null || model.Annotations.Count == 0)
            {
                return;
            }

            foreach (var annotation in model.Annotations)
            {
                if (annotation.GetType() == typeof(ScoreAnnotation))
                {
                    //最小性能基準
                    var tmp = (ScoreAnnotation)annotation;

                    if (tmp.Tag != null)
                    {
                        if (tmp.Tag == "B")
                        {
                            tmp.ToolTip = LocalizationLib.GetLocalizaionString("String798");
                        }
                    }
                }
                else if (annotation.GetType() == typeof(LineAnnotation))
                {
                    var tmp = (LineAnnotation)annotation;

                    if (tmp.Tag != null)
                    {
                        // Tag is compared through ToString, so any tag whose text is B matches.
                        if (tmp.Tag.ToString() == "B")
                        {
                            tmp.ToolTip = LocalizationLib.GetLocalizaionString("String798");
                        }
                    }
                }

            }
            model.InvalidatePlot(true);

        }

        /// <summary>
        /// Replaces the B marker. It removes up to three dashed line annotations and the first
        /// score annotation tagged B, then adds a new dashed gray line and a B label at max, and
        /// moves the threshold line and label. Annotations 0 and 1 must already exist, such as the
        /// line and label that SetThresholdInfoAfterEvaluate adds in that order, or the index
        /// access throws. No redraw is requested.
        /// </summary>
        public void InsertDataToThresholdGraph(float min, float max, float avg, PlotModel model, float threshold = 0)
        {
            if (model.Annotations != null)
            {
                // Each of these three loops removes at most one dashed LineAnnotation and then
                // stops. Breaking right after RemoveAt avoids skipping the element that shifts
                // into index i, and together the loops clear up to three.
                for (int i = 0; i < model.Annotations.Count; i++)
                {
                    var annotation = model.Annotations[i] as LineAnnotation;

                    if (annotation != null && annotation.LineStyle == LineStyle.Dash)
                    {
                        model.Annotations.RemoveAt(i);
                        break;
                    }
                }

                for (int i = 0; i < model.Annotations.Count; i++)
                {
                    var annotation = model.Annotations[i] as LineAnnotation;

                    if (annotation != null && annotation.LineStyle == LineStyle.Dash)
                    {
                        model.Annotations.RemoveAt(i);
                        break;
                    }
                }

                for (int i = 0; i < model.Annotations.Count; i++)
                {
                    var annotation = model.Annotations[i] as LineAnnotation;

                    if (annotation != null && annotation.LineStyle == LineStyle.Dash)
                    {
                        model.Annotations.RemoveAt(i);
                        break;
                    }
                }

                // Then the first ScoreAnnotation tagged B is removed, so the new pair below does
                // not sit next to an old label.
                for (int i = 0; i < model.Annotations.Count; i++)
                {
                    var annotation = model.Annotations[i] as ScoreAnnotation;

                    if (annotation != null && annotation.Tag != null && annotation.Tag == "B")
                    {
                        model.Annotations.RemoveAt(i);
                        break;
                    }
                }
            }

            var bLine = new LineAnnotation()
            {
                StrokeThickness = 1,
                Color = OxyColors.Gray,
                Type = LineAnnotationType.Vertical,
                X = max,
                LineStyle = LineStyle.Dash,
                Tag = "B",
                ToolTip = LocalizationLib.GetLocalizaionString("String798")
            };

            // Parses a hex color string with WPF's ColorConverter and copies its channels into an
            // OxyColor for the label background.
            var solidbackground = (Color)ColorConverter.ConvertFromString("#555555");

            var bAnnotation = new ScoreAnnotation()
            {
                Text = "B",
                TextPosition = new DataPoint(max, 5),
                StrokeThickness = 1,
                Stroke = OxyColors.Gray,
                Background = OxyColor.FromArgb(solidbackground.A, solidbackground.R, solidbackground.G, solidbackground.B),
                TextColor = OxyColors.White,
                Tag = "B",
                ToolTip = LocalizationLib.GetLocalizaionString("String798")
            };

            // Index 0 is expected to be a LineAnnotation and index 1 a CustomTextAnnotation; the
            // as casts give null otherwise.
            var annotation1 = model.Annotations[0] as LineAnnotation;
            var annotation2 = model.Annotations[1] as CustomTextAnnotation;

            // A threshold of 0 moves the threshold line and label onto max; otherwise they move
            // onto the threshold. Example: max 0.8 with threshold 0 puts them at X 0.8, while
            // threshold 0.6 puts them at 0.6 with B still at 0.8.
            if (threshold == 0 && annotation1 != null)
            {
                annotation1.X = max;
                annotation2.TextPosition = new DataPoint(max, 5);
            }
            else
            {
                if (annotation2 != null)
                {
                    annotation1.X = threshold;
                    annotation2.TextPosition = new DataPoint(threshold, 5);
                }
            }

            // The new B line and label are appended last, after any annotations that survived the
            // removals.
            model.Annotations.Add(bLine);
            model.Annotations.Add(bAnnotation);


        }

        /// <summary>
        /// Adds a solid vertical line at the threshold and a white-text label tagged Threshold at
        /// height 5, both in one color parsed from a hex string. The pan and zoom methods find the
        /// label by that tag. Nothing is removed first, so each call adds another pair, and no
        /// redraw is requested.
        /// </summary>
        public void SetThresholdInfoAfterEvaluate(PlotModel model, double threshold)
        {
            var thBackground = (Color)ColorConverter.ConvertFromString("#2b87e0");

            var thLineAnnotation = new LineAnnotation()
            {
                StrokeThickness = 1,
                Color = OxyColor.FromArgb(thBackground.A, thBackground.R, thBackground.G, thBackground.B),
                Type = LineAnnotationType.Vertical,
                X = threshold,
                LineStyle = LineStyle.Solid,
            };

            var thTextAnnotation = new CustomTextAnnotation()
            {
                Text = "Threshold",
                TextPosition = new DataPoint(threshold, 5),
                StrokeThickness = 0,
                Background = OxyColor.FromArgb(thBackground.A, thBackground.R, thBackground.G, thBackground.B),
                TextColor = OxyColors.White,
                Tag = "Threshold",
            };

            model.Annotations.Add(thLineAnnotation);
            model.Annotations.Add(thTextAnnotation);
        }

        /// <summary>
        /// Creates the threshold graph: the x axis is fixed to 0 through 1 with no gridlines, the y
        /// axis has no limits, and zoom and pan are off on both. It has one red series with an
        /// empty title, and the legend is visible inside the plot.
        /// </summary>
        public PlotModel InitThresholdGraph()
        {
            var plotModel = new PlotModel
            {
                IsLegendVisible = true,
                Legends = { new Legend {
                LegendSymbolLength = 15,
                LegendOrientation = LegendOrientation.Horizontal,
                LegendPlacement = LegendPlacement.Inside,
                LegendPosition = LegendPosition.TopRight,
                LegendBackground = OxyColor.FromAColor(200, OxyColors.White),
                LegendBorder = OxyColors.DarkGray,
                } },

                PlotAreaBorderColor = OxyColors.Gray,
            };

            var xAxis = new LinearAxis()
            {
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                MajorGridlineColor = OxyColors.Gray,
                TicklineColor = OxyColors.Gray,
                TextColor = OxyColors.LightGray,
                IsZoomEnabled = false,
                IsPanEnabled = false,
                Maximum = 1,
                Minimum = 0,
                MajorStep = 0.5,
                MinorStep = 0.1
            };

            var yAxis = new LinearAxis()
            {
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                MajorGridlineColor = OxyColors.Gray,
                TicklineColor = OxyColors.Gray,
                TextColor = OxyColors.LightGray,

                Title = "",
                IsZoomEnabled = false,
                IsPanEnabled = false,
                IsAxisVisible = true,
            };

            plotModel.Axes.Add(xAxis);
            plotModel.Axes.Add(yAxis);
            plotModel.PlotAreaBorderColor = OxyColors.Gray;
            var thLine = new LineSeries()
            {
                Title = "",
                StrokeThickness = 2,
                Color = OxyColors.Red,
            };
            plotModel.Series.Add(thLine);

            return plotModel;
        }

        /// <summary>
        /// Creates the loss curve with an Epochs x axis and an untitled y axis; neither has Minimum
        /// or Maximum set, so both follow the data. A single OrangeRed series is preloaded with the
        /// given points, and a null or empty list gives an empty series that Add can extend.
        /// </summary>
        public PlotModel InitLossGraph(List<DataPoint> datas = null)
        {
            var plotModel = new PlotModel
            {
                IsLegendVisible = false,
                Legends = { new Legend {
                LegendSymbolLength = 15,
                LegendOrientation = LegendOrientation.Horizontal,
                LegendPlacement = LegendPlacement.Outside,
                LegendPosition = LegendPosition.TopRight,
                LegendBackground = OxyColor.FromAColor(200, OxyColors.White),
                LegendBorder = OxyColors.Black,
                } },
                PlotAreaBorderColor = OxyColors.Gray,
            };

            var xAxis = new LinearAxis()
            {
                Title = "Epochs",
                TitleColor = OxyColors.Gray,
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Dot,
                MinorGridlineStyle = LineStyle.Dot,
                MajorGridlineColor = OxyColors.Gray,
                TicklineColor = OxyColors.Gray,
                TextColor = OxyColors.LightGray,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            var yAxis = new LinearAxis()
            {
                MajorGridlineStyle = LineStyle.Dot,
                MinorGridlineStyle = LineStyle.Dot,
                MajorGridlineColor = OxyColors.Gray,
                TicklineColor = OxyColors.Gray,
                TextColor = OxyColors.LightGray,

                Title = "",
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            plotModel.Axes.Add(xAxis);
            plotModel.Axes.Add(yAxis);
            plotModel.PlotAreaBorderColor = OxyColors.Gray;
            var line = new LineSeries()
            {
                Title = "",
                StrokeThickness = 2,
                Color = OxyColors.OrangeRed,
            };

            if (datas != null && datas.Count > 0)
            {
                datas.ForEach(element => line.Points.Add(element));
            }


            plotModel.Series.Add(line);

            return plotModel;
        }

        /// <summary>
        /// Appends points to the series at idx without clearing it. A series that is not a
        /// LineSeries is skipped, while an idx beyond the series count throws.
        /// </summary>
        private void AddRange(PlotModel plot, int idx, List<DataPoint> pts)
        {
            var line = plot.Series[idx] as LineSeries;

            if (line != null)
            {
                pts.ForEach(element => line.Points.Add(element));
            }
        }

        /// <summary>
        /// Appends one WPF Point to series 0 as a DataPoint with the same X and Y. No redraw is
        /// requested, so the caller refreshes the plot when ready.
        /// </summary>
        public void Add(PlotModel model, Point point)
        {
            var line = model.Series[0] as LineSeries;

            if (line != null)
            {
                line.Points.Add(new DataPoint(point.X, point.Y));
            }
        }

        /// <summary>
        /// Empties every line series and, when the plot holds exactly ten annotations, keeps only
        /// the first four. A null model, or one without series, is left alone.
        /// </summary>
        public void Clear(PlotModel model)
        {
            if (model != null && model.Series != null && model.Series.Count > 0)
            {
                if (model.Annotations.Count == 10)
                {
                    // Removing from index 9 down to 4 keeps the remaining indices stable; removing
                    // index 4 first would shift the later annotations down into the slots still to
                    // be removed.
                    model.Annotations.RemoveAt(9);
                    model.Annotations.RemoveAt(8);
                    model.Annotations.RemoveAt(7);
                    model.Annotations.RemoveAt(6);
                    model.Annotations.RemoveAt(5);
                    model.Annotations.RemoveAt(4);
                }

                // Stops at the first series that is not a LineSeries, so any series after it keep
                // their points.
                foreach (var series in model.Series)
                {
                    var tmp = series as LineSeries;

                    if (tmp != null)
                    {
                        tmp.Points.Clear();
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
