/*
 * Builds the train and validation image-count summary for a trained model shown in the report
 * view. GetTrainSet is the entry point. It locates the model file under the project's Model
 * folder, reads the model's stored info through the TalmeVo library, and turns the per-class count
 * arrays into three rows (Train, Validation, Total) of per-class columns. The project type decides
 * which row builder runs. A model that cannot be read yields null, while errors while building
 * rows are logged and yield an empty list. ProjectInfo and ClassList are set by the constructor
 * and read by the methods below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalmeDor.Model.OldData.Report;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;
using static System.String;
using static TalmeVo.UnitFunction;
using static TalmeVo.Status;

namespace CyteVel.Views.OldViews.Report
{
    public class TrainSetOverview
    {
        public ProjectInfoModel ProjectInfo { get; set; }
        public IList<ClassModel> ClassList { get; set; }

        public TrainSetOverview(ProjectInfoModel projectInfo, IList<ClassModel> classList)
        {
            ProjectInfo = projectInfo;
            ClassList = classList;
        }

        public TrainedInfoModel GetTrainSet(TrainDataModel selectedModel)
        {
            // A null model returns null straight away. Otherwise the result comes from
            // GetTrainedInfo, which can also be null when the model info cannot be read.
            if (selectedModel == null) return null;

            return GetTrainedInfo(selectedModel);
        }

        private TrainedInfoModel GetTrainedInfo(TrainDataModel selectedModel)
        {
            // The model directory is ProjectPath\ProjectName\Model, wrapped in LongPathUri as a
            // directory. SetFileName then adds the model's name as the file.
            var modelInfo = new LongPathUri($@"{ProjectInfo.ProjectPath}\{ProjectInfo.ProjectName}\{"Model"}", LongPathUri.Type.Directory);
            modelInfo.SetFileName(selectedModel.ModelName);
            var info = GetNetModelData(modelInfo.FullPath);
            if (info == null) return null;

            // The library's counts are cast to int. TotalImageCnt is their sum, e.g. 80 train and
            // 20 validation images give 100.
            return new TrainedInfoModel
            {
                ValidationSetCnt = (int)info.numValidationImage,
                TrainSetCnt = (int)info.numTrainImage,
                TotalImageCnt = (int)info.numValidationImage + (int)info.numTrainImage,
                TrainSetList = GetTrainSetList(ClassList, info.trainImgCounts, info.validationImgCounts)
            };
        }

        /// <summary>
        /// Returns the filled TrainedModelInfo only when the library reports SUCCESS. Any other
        /// status, or any exception, returns null, and only the exception case is logged.
        /// </summary>
        private TalmeVo.TrainedModelInfo GetNetModelData(string modelPath)
        {
            try
            {
                var info = new TalmeVo.TrainedModelInfo();
                var status = GetTrainedModelInfo(info, modelPath);
                if (status != SUCCESS)
                    return null;
                return info;
            }
            catch (Exception ex)
            {
                Logger.Error("ImportModel Error __ Message is " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 학습세트 그리드에 뿌려줄 리스트 데이더 만들기 - Train / Validation / Total 리스트 
        /// </summary>
        /// <param name="classList"></param>
        /// <param name="trainImgCounts"></param>
        /// <param name="validationImgCounts"></param>
        private List<TrainedRowModel> GetTrainSetList(IList<ClassModel> classList, TalmeVo.Int64Array trainImgCounts, TalmeVo.Int64Array validationImgCounts)
        {
            // Classification and OneClassLearning use the class-based builder. Every other project
            // type uses the label-based one.
            if (ProjectInfo.ProjectType == ProjectType.Classification ||
                ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                return GetClassBaseTrainSetList(classList, trainImgCounts, validationImgCounts);
            }

            return GetLabeledBaseTrainSetList(classList, trainImgCounts, validationImgCounts);
        }

        /// <summary>
        /// Class Base Train Data (Classification, OneClass 타입의 모델에서 사용)
        /// </summary>
        /// <param name="classList"></param>
        /// <param name="trainImgCounts"></param>
        /// <param name="validationImgCounts"></param>
        /// <returns></returns>
        private List<TrainedRowModel> GetClassBaseTrainSetList(IList<ClassModel> classList, TalmeVo.Int64Array trainImgCounts, TalmeVo.Int64Array validationImgCounts)
        {
            List<TrainedRowModel> trainedRowList = new List<TrainedRowModel>();
            try
            {
                // These are the lengths of the per-class count arrays. Index i in each array is
                // read as the count for the i-th class in classList.
                var trainImgCntLength = (int)trainImgCounts.GetLength();
                var validationImgCntLength = (int)validationImgCounts.GetLength();

                // If either array is empty, no rows are built and an empty list is returned
                // instead of three rows with no columns.
                if (trainImgCntLength == 0 || validationImgCntLength == 0)
                {
                    return trainedRowList;
                }

                TrainedRowModel trainRowModel =
                            new TrainedRowModel(TrainedImageSetType.Train);
                TrainedRowModel validationRowModel =
                    new TrainedRowModel(TrainedImageSetType.Validation);
                TrainedRowModel totalRowModel = new TrainedRowModel(TrainedImageSetType.Total);

                var index = 0;
                foreach (var classData in classList)
                {
                    // The loop stops as soon as either array runs out, so each row has as many
                    // columns as the smallest of the class count and the two array lengths. For
                    // example, 3 classes with a train length of 2 and a validation length of 3
                    // give 2 columns per row.
                    if ((trainImgCntLength - 1) < index)
                    {
                        break;
                    }

                    if ((validationImgCntLength - 1) < index)
                    {
                        break;
                    }

                    var columnName = classData.Name;
                    var trainCnt = (int)trainImgCounts.GetAt((ulong)index);
                    var validationCnt = (int)validationImgCounts.GetAt((ulong)index);

                    trainRowModel.Columns.Add(new TrainedSetColumnModel(columnName, trainCnt));
                    validationRowModel.Columns.Add(new TrainedSetColumnModel(columnName, validationCnt));
                    // Each class's Total column is its train count plus its validation count, e.g.
                    // 12 + 3 = 15.
                    totalRowModel.Columns.Add(new TrainedSetColumnModel(columnName, trainCnt + validationCnt));

                    index++;
                }

                // Rows are added in Train, Validation, Total order, and only after the loop
                // finishes, so an exception inside the loop leaves the returned list empty.
                trainedRowList.Add(trainRowModel);
                trainedRowList.Add(validationRowModel);
                trainedRowList.Add(totalRowModel);
            }
            catch (Exception ex)
            {
                // Only the message is logged. The caller still gets a list and never sees the
                // exception.
                Logger.Error(ex.Message);
            }
            return trainedRowList;
        }

        /// <summary>
        /// Labeled Base Train Data (Segmentation, Detection 타입의 모델에서 사용)
        /// </summary>
        /// <param name="classList"></param>
        /// <param name="trainImgCounts"></param>
        /// <param name="validationImgCounts"></param>
        /// <returns></returns>
        private List<TrainedRowModel> GetLabeledBaseTrainSetList(IList<ClassModel> classList, TalmeVo.Int64Array trainImgCounts, TalmeVo.Int64Array validationImgCounts)
        {
            // Builds the same three rows, with the same bounds checks and column values, as the
            // class-based builder, using the same arrays, for all other project types.
            List<TrainedRowModel> trainedRowList = new List<TrainedRowModel>();
            try
            {
                var trainImgCntLength = (int)trainImgCounts.GetLength();
                var validationImgCntLength = (int)validationImgCounts.GetLength();

                // Either array being empty returns an empty list before any row is created.
                if (trainImgCntLength == 0 || validationImgCntLength == 0)
                {
                    return trainedRowList;
                }

                TrainedRowModel trainRowModel =
                            new TrainedRowModel(TrainedImageSetType.Train);
                TrainedRowModel validationRowModel =
                    new TrainedRowModel(TrainedImageSetType.Validation);
                TrainedRowModel totalRowModel = new TrainedRowModel(TrainedImageSetType.Total);

                var index = 0;
                foreach (var classData in classList)
                {
                    if ((trainImgCntLength - 1) < index)
                    {
                        break;
                    }

                    if ((validationImgCntLength - 1) < index)
                    {
                        break;
                    }


                    var columnName = classData.Name;
                    var trainCnt = (int)trainImgCounts.GetAt((ulong)index);
                    var validationCnt = (int)validationImgCounts.GetAt((ulong)index);

                    trainRowModel.Columns.Add(new TrainedSetColumnModel(columnName, trainCnt));
                    validationRowModel.Columns.Add(new TrainedSetColumnModel(columnName, validationCnt));
                    totalRowModel.Columns.Add(new TrainedSetColumnModel(columnName, trainCnt+ validationCnt));

                    index++;
                }

                trainedRowList.Add(trainRowModel);
                trainedRowList.Add(validationRowModel);
                trainedRowList.Add(totalRowModel);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            return trainedRowList;
        }

        /// <summary>
        /// Builds an OverviewModel from the selected model's TrainReportInfo rather than from the
        /// library's model info. It holds the model type, the comma-joined names of Normal classes,
        /// and a Train, Validation and Total row.
        /// </summary>
        private OverviewModel CreateMockOverview(TrainDataModel selectedModel)
        {
            var projectType = ProjectInfo.ProjectType;
            // Only classes of ClassType Normal are named in the overview and given columns.
            var onlyClassList = ClassList.Where(c => c.ClassType == ClassType.Normal).ToList();

            // OneClassLearning is shown as "One Class Learning". Other project types use the enum
            // name.
            var modelType = projectType==ProjectType.OneClassLearning? "One Class Learning": projectType.ToString();
            // Aggregate without a seed throws InvalidOperationException when there are no Normal
            // classes. With classes A and B, the join string is "A, B".
            OverviewModel overview = new OverviewModel
            {
                ModelType = modelType,
                ClassJoinString = onlyClassList.Select(c => c.Name).Aggregate((cur, next) => cur + @", " + next),
                TrainSetCnt = selectedModel.TrainReportInfo.TrainSetCnt,
                ValidationSetCnt = selectedModel.TrainReportInfo.ValidationSetCnt,
            };

            var classCountRow = new List<DataGridRowModel>();
            // Each row gets a single count for its whole set, not per-class counts, so the class
            // cells show "-".
            var row = CreateOverviewMockRow("Train", projectType, onlyClassList, selectedModel.TrainReportInfo.TrainSetCnt);
            classCountRow.Add(row);

            row = CreateOverviewMockRow("Validation", projectType, onlyClassList, selectedModel.TrainReportInfo.ValidationSetCnt);
            classCountRow.Add(row);

            row = CreateOverviewMockRow("Total", projectType, onlyClassList, selectedModel.TrainReportInfo.TotalImageCnt);
            classCountRow.Add(row);

            overview.ClassCountList = new List<DataGridRowModel>(classCountRow);

            return overview;
        }

        /// <summary>
        /// Builds one grid row. It starts with a column pairing "-" with leftHeaderName, then one
        /// column per Normal class holding "-". For Classification and OneClassLearning it ends
        /// with a "Total" column holding cnt as text. For example, two Normal classes in a
        /// Classification project give four columns.
        /// </summary>
        private DataGridRowModel CreateOverviewMockRow(string leftHeaderName, ProjectType projectType, IList<ClassModel> classList, int cnt)
        {
            List<DataGridColumnModel> columnList = new List<DataGridColumnModel>();
            columnList.Add(new DataGridColumnModel("-", leftHeaderName));

            // Filters for Normal classes again, so a caller passing an unfiltered list still gets
            // the same columns.
            foreach (var classModel in classList.Where(c => c.ClassType == ClassType.Normal))
            {
                columnList.Add(new DataGridColumnModel(classModel.Name, "-"));
            }

            if (projectType == ProjectType.Classification ||
                projectType == ProjectType.OneClassLearning)
            {
                columnList.Add(new DataGridColumnModel("Total", cnt.ToString()));
            }

            DataGridRowModel row = new DataGridRowModel(columnList.ToArray());
            return row;
        }
    }
}
