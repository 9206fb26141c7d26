/*
 * Data shapes for report output. OverviewModel and DataGridColumnModel raise PropertyChanged from
 * every setter so that views can bind to them, while ReportModel and ReportImageModel are plain
 * property bags with no notification. DataGridRowModel holds one row as an ordered list of
 * name/value column pairs, and OverviewModel.ClassCountList carries those rows. ReportModel
 * gathers the overview, string matrices, precision/recall entries and per-image records, all held
 * in nested lists.
 */
using GalaSoft.MvvmLight;
using DalmeDor.Model.Evaluate;
using System.Collections.Generic;

namespace DalmeDor.Model.OldData.Report
{
    
    public class OverviewModel : ObservableObject
    {
        private string _modelType;
        private string _classJoinString;
        private int _imageCount;
        private int _trainSetCount;
        private int _validationSetCount;
        private List<DataGridRowModel> _classCountList;

        public string ModelType
        {
            get => _modelType;
            set
            {
                _modelType = value;
                RaisePropertyChanged(nameof(ModelType));
            }
        }

        public string ClassJoinString
        {
            get => _classJoinString;
            set
            {
                _classJoinString = value;
                RaisePropertyChanged(nameof(ClassJoinString));
            }
        }
        public int ImageCount
        {
            get => _imageCount;
            set
            {
                _imageCount = value;
                RaisePropertyChanged(nameof(ImageCount));
            }
        }
        /// <summary>
        /// The bindable name is TrainSetCnt, not the backing field's name, so bindings must use
        /// this spelling.
        /// </summary>
        public int TrainSetCnt
        {
            get => _trainSetCount;
            set
            {
                _trainSetCount = value;
                RaisePropertyChanged(nameof(TrainSetCnt));
            }
        }
        public int ValidationSetCnt
        {
            get => _validationSetCount;
            set
            {
                _validationSetCount = value;
                RaisePropertyChanged(nameof(ValidationSetCnt));
            }
        }
        /// <summary>
        /// Replacing the list raises notification, but adding or removing rows in place does not,
        /// because List raises no collection events.
        /// </summary>
        public List<DataGridRowModel> ClassCountList
        {
            get => _classCountList;
            set
            {
                _classCountList = value;
                RaisePropertyChanged(nameof(ClassCountList));
            }
        }
    }

    public class DataGridRowModel : ObservableObject
    {
        /// <summary>
        /// Columns are kept in argument order. Calling with no arguments gives an empty row, and
        /// passing a null array makes the foreach throw NullReferenceException.
        /// </summary>
        public DataGridRowModel(params DataGridColumnModel[] columns)
        {
            // The columns list is created by its field initializer before this body runs, so Add
            // always has a list to fill.
            foreach(var col in columns)
            {
                Columns.Add(col);
            }
        }

        readonly List<DataGridColumnModel> columns = new List<DataGridColumnModel>();

        /// <summary>
        /// Getter-only, so the list reference never changes. Callers can still add or remove
        /// columns, and doing so raises no change notification.
        /// </summary>
        public List<DataGridColumnModel> Columns => columns;
    }

    public class DataGridColumnModel : ObservableObject
    {
        /// <summary>
        /// Assigns through the property setters, so construction also raises PropertyChanged for
        /// both values, though no handler can be attached yet.
        /// </summary>
        public DataGridColumnModel(string name, string val)
        {
            ColumnName = name;
            ColumnValue = val;
        }

        private string _columnName;
        private string _columnValue;
        public string ColumnName
        {
            get => _columnName;
            set
            {
                _columnName = value;
                RaisePropertyChanged(nameof(ColumnName));
            }
        }
        public string ColumnValue
        {
            get => _columnValue;
            set
            {
                _columnValue = value;
                RaisePropertyChanged(nameof(ColumnValue));
            }
        }
    }

    /// <summary>
    /// Not an ObservableObject, so changing any of these properties after binding does not update
    /// views.
    /// </summary>
    public class ReportModel
    {
        #region 개요

        public string ProjectName { get; set; }
        public string ReportDate { get; set; }
        public string Section1Title { get; set; }
        public string Section2Title { get; set; }
        public string ModelTitle { get; set; }
        public string ProjectType { get; set; }
        
        public bool IsIncludeImage { get; set; }
        /// <summary>
        /// 개요
        /// </summary>
        public OverviewModel OverView { get; set; }

        #endregion

        

        #region 평가 - 요약

        /// <summary>
        /// 매트릭스1
        /// </summary>
        public List<List<string>>ClassMatrix { get; set; }
        /// <summary>
        /// 프리시전 리콜
        /// </summary>
        public List<PrecisionRecallModel> PrecisionRecalls { get; set; }

        /// <summary>
        /// 매트릭스2
        /// </summary>
        public List<List<string>> LabelMatrix { get; set; }

        #endregion

        #region 평가 - 분류결과

        /// <summary>
        /// 이미지 매트릭스
        /// </summary>
        public List<List<string>> ImageMatrix { get; set; }

        /// <summary>
        /// 모든 이미지 정보
        /// </summary>
        public List<List<ReportImageModel>> ImageList { get; set; }
        #endregion

    }

    /// <summary>
    /// Carries one image's entry for the report's image list. The class colors are kept as strings,
    /// and nothing here parses or checks them.
    /// </summary>
    public class ReportImageModel
    {
        public string FileName { get; set; }
        public string OriginalImagePath { get; set; }
        public string LabelImagePath { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public int LabeledCount { get; set; }
        public int DetectedCount { get; set; }
        public string LabeledClassName { get; set; }
        public string LabeledClassColor { get; set; }
        public string DetectedClassName { get; set; }
        public string DetectedClassColor { get; set; }
        public double Probability { get; set; }
        public bool NotFoundImage { get; set; }
    }
}
