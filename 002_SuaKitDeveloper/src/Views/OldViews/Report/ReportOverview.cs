/*
 * Builds the summary shown in the report window for one trained model. The summary has a model
 * type label, a comma-joined class list, train and validation counts, and a three-row grid of
 * per-class image counts. GetOverview is the entry point. When the model has no stored set report,
 * it asks TrainSetOverview to build one and keeps the result on the model. It then takes the mock
 * path if that report lists no sets, or the real path otherwise. Both paths yield Train,
 * Validation and Total rows. Each row has a label cell, one cell per class, and a Total cell for
 * Classification and One Class Learning projects only. Any exception is logged and becomes a null
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyteVel.Views.OldViews.Report;
using DalmeDor.Model;
using DalmeDor.Model.OldData.Report;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using PelvoNia.ImageService;

namespace CyteVel.Views.OldViews.Report
{
    public class ReportOverview
    {
        public ProjectInfoModel ProjectInfo { get; set; }
        public IList<ImageModel> Images { get; set; }
        public IList<ClassModel> ClassList { get; set; }
        public bool IsClassification { get; set; }
        public TrainSetOverview TrainSetOverview { get; set; }

        public ReportOverview(ProjectInfoModel projectInfo, IList<ImageModel> images, IList<ClassModel> classList, bool isClassification)
        {
            ProjectInfo = projectInfo;
            // Only images in the Train or Validation sets are kept, and this is a new list rather
            // than the caller's.
            Images = images.Where(img => img.Set == ImageSet.Train || img.Set == ImageSet.Validation).ToList();
            ClassList = classList;
            IsClassification = isClassification;
            TrainSetOverview = new TrainSetOverview(projectInfo, classList);
        }

        public OverviewModel GetOverview(TrainDataModel selectedModel)
        {
            try
            {
                // Once a report with a set list has been written back to the model, later calls
                // for the same model reuse it instead of calling TrainSetOverview again.
                if (selectedModel.TrainReportInfo == null || selectedModel.TrainReportInfo.TrainSetList == null)
                {
                    //Create Overview
                    selectedModel.TrainReportInfo = TrainSetOverview.GetTrainSet(selectedModel);
                }
                
                        // An empty set list means there are no per-class counts. The mock grid
                        // then shows dashes in the class cells and puts the report's stored counts
                        // only in the Total column.
                        if (selectedModel.TrainReportInfo.TrainSetList.Count == 0)
                        {
                            return CreateMockOverview(selectedModel);
                        }

                return CreateOverview(selectedModel);
            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the caller receives null.
                Logger.Error(e.Message);
            }
            return null;
        }

        public static TrainedInfoModel SetTrainedInfo(ProjectType prjType, List<ClassModel> classList, List<ImageModel> images)
        {
            return null;
        }

        /// <summary>
        /// Builds the fallback overview from the report's aggregate counts alone. The header fields
        /// are the same as in CreateOverview.
        /// </summary>
        private OverviewModel CreateMockOverview(TrainDataModel selectedModel)
        {
            var projectType = ProjectInfo.ProjectType;
            // Only Normal classes become columns. If there are none, the Aggregate below throws on
            // the empty sequence and GetOverview returns null. Example: classes A and B join to
            // "A, B".
            var classItemList = ClassList.Where(c => c.ClassType == ClassType.Normal).ToList();
            // Example: OneClassLearning shows as "One Class Learning", and any other type shows
            // its enum name unchanged.
            var modelType = projectType == ProjectType.OneClassLearning ? "One Class Learning" : projectType.ToString();
            var overview = new OverviewModel()
            {
                ModelType = modelType,
                ClassJoinString = classItemList.Select(c => c.Name).Aggregate((cur, next) => cur + ", " + next),
                TrainSetCnt = selectedModel.TrainReportInfo.TrainSetCnt,
                ValidationSetCnt = selectedModel.TrainReportInfo.ValidationSetCnt
            };
            var list = new List<DataGridRowModel>();

            var row = CreateOverviewMockRow("Train", projectType, classItemList, selectedModel.TrainReportInfo.TrainSetCnt);
            list.Add(row);
            row = CreateOverviewMockRow("Validation", projectType, classItemList, selectedModel.TrainReportInfo.ValidationSetCnt);
            list.Add(row);
            // The Total row takes TotalImageCnt straight from the report rather than adding the
            // train and validation counts.
            row = CreateOverviewMockRow("Total", projectType, classItemList, selectedModel.TrainReportInfo.TotalImageCnt);
            list.Add(row);
            overview.ClassCountList = new List<DataGridRowModel>(list);
            return overview;
        }

        /// <summary>
        /// The first cell holds the row label under a "-" header, and every class cell shows "-".
        /// The value cnt appears only in the Total cell. For project types other than
        /// Classification or One Class Learning, the row ends after the class cells, so cnt is not
        /// shown at all.
        /// </summary>
        private DataGridRowModel CreateOverviewMockRow(string leftHeaderName, ProjectType projectType, IList<ClassModel> classList, int cnt)
        {
            var columnList = new List<DataGridColumnModel>();
            var column = new DataGridColumnModel("-", leftHeaderName);
            columnList.Add(column);
            foreach (var classItem in classList.Where(c => c.ClassType == ClassType.Normal))
            {
                column = new DataGridColumnModel(classItem.Name, "-");
                columnList.Add(column);
            }

            if (projectType == ProjectType.Classification ||
               projectType == ProjectType.OneClassLearning)
            {
                column = new DataGridColumnModel("Total", cnt.ToString());
                columnList.Add(column);
            }
            var row = new DataGridRowModel(columnList.ToArray());
            return row;
        }

        private OverviewModel CreateOverview(TrainDataModel selectedModel)
        {
            var projectType = ProjectInfo.ProjectType;
            var classItemList = ClassList.Where(c => c.ClassType == ClassType.Normal).ToList();
            var modelType = projectType == ProjectType.OneClassLearning ? "One Class Learning" : projectType.ToString();
            var overview = new OverviewModel()
            {
                ModelType = modelType,
                ClassJoinString = classItemList.Select(c => c.Name).Aggregate((cur, next) => cur + ", " + next),
                TrainSetCnt = selectedModel.TrainReportInfo.TrainSetCnt,
                ValidationSetCnt = selectedModel.TrainReportInfo.ValidationSetCnt
            };
            var list = new List<DataGridRowModel>();

            // Each of Train, Validation and Total must be present in TrainSetList. If one is
            // missing, null reaches CreateOverviewRow, which then throws, and GetOverview returns
            // null.
            var trainRow = selectedModel.TrainReportInfo.TrainSetList.FirstOrDefault(t => t.SetType == TrainedImageSetType.Train);
            var row = CreateOverviewRow("Train", trainRow, projectType, classItemList);
            list.Add(row);

            trainRow = selectedModel.TrainReportInfo.TrainSetList.FirstOrDefault(t => t.SetType == TrainedImageSetType.Validation);
            row = CreateOverviewRow("Validation", trainRow, projectType, classItemList);
            list.Add(row);

            trainRow = selectedModel.TrainReportInfo.TrainSetList.FirstOrDefault(t => t.SetType == TrainedImageSetType.Total);
            row = CreateOverviewRow("Total", trainRow, projectType, classItemList);
            list.Add(row);
            overview.ClassCountList = new List<DataGridRowModel>(list);
            return overview;
        }

        /// <summary>
        /// Cells follow classList order, not the order of trainedRow's columns. This gives every
        /// row the same column sequence, which the view model relies on because it binds grid
        /// columns by position.
        /// </summary>
        private DataGridRowModel CreateOverviewRow(string leftHeaderName, TrainedRowModel trainedRow, ProjectType projectType, IList<ClassModel> classList)
        {
            var total = 0;
            var columnList = new List<DataGridColumnModel>();
            var column = new DataGridColumnModel("-", leftHeaderName);
            columnList.Add(column);
            foreach (var classItem in classList)
            {
                var cnt = 0;
                // Classes are matched to columns by exact, case-sensitive name. A class with no
                // matching column counts as 0, and if a name repeats, only its first column is
                // used.
                var setColumn = trainedRow.Columns.FirstOrDefault(c => c.ColumnName.Equals(classItem.Name));
                if (setColumn != null)
                {
                    cnt = setColumn.Count;
                }
                column = new DataGridColumnModel(classItem.Name, cnt.ToString());
                columnList.Add(column);
                // Example: Train columns A=10 and B=5 give cells "10" and "5" and a Total cell of
                // "15".
                total += cnt;
            }

            // Other project types still add up total but do not show it.
            if (projectType == ProjectType.Classification ||
                projectType == ProjectType.OneClassLearning)
            {
                column = new DataGridColumnModel("Total", total.ToString());
                columnList.Add(column);
            }
            var row = new DataGridRowModel(columnList.ToArray());
            return row;
        }

        private static TrainedRowModel CreateTrainedRow(TrainedImageSetType setType, ProjectType projectType, IList<ClassModel> classList, IEnumerable<ImageModel> imageList)
        {
            var columnList = new List<TrainedSetColumnModel>();
            if (projectType == ProjectType.Classification ||
                projectType == ProjectType.OneClassLearning)
            {
                foreach (var classItem in classList)
                {
                    var cnt = imageList.Count(img => img.SelectedClass != null && img.SelectedClass.Name.Equals(classItem.Name));
                    columnList.Add(new TrainedSetColumnModel(classItem.Name, cnt));
                }


            }
            else
            {
                var colorDic = new Dictionary<ClassModel, int>();
                foreach (var classObj in classList.Where(c => c.ClassType == ClassType.Normal))
                {
                    var pk = classObj.PrimaryKey;
                    if (pk == null)
                    {
                        continue;
                    }
                    colorDic.Add(classObj, 0);
                    foreach (var img in imageList)
                    {
                        var userLabels = img.UserLabels.DistinctBy(u => u.Class.PrimaryKey);
                        foreach (var label in userLabels)
                        {
                            if (label.Class == null) continue;
                            var classPK = label.Class.PrimaryKey;
                            if (classPK == null) continue;
                            if (classPK == classObj.PrimaryKey)
                            {
                                colorDic[classObj] += 1;
                            }
                        }
                    }
                    columnList.Add(new TrainedSetColumnModel(classObj.Name, colorDic[classObj]));
                }
            }

            var row = new TrainedRowModel(setType)
            {
                Columns = columnList
            };
            return row;
        }
    }
}
