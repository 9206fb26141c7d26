using System.Collections.Generic;

namespace DalmeDor.Model.ProjectData
{
    /// <summary>
    /// Train후, ConfusionMatrix 
    /// </summary>
    public class TrainedInfoModel
    {
        /// <summary> Train 이미지의 총 개수 </summary>
        public int TrainSetCnt { get; set; }
        /// <summary> Validation 이미지의 총 개수 </summary>
        public int ValidationSetCnt { get; set; }
        /// <summary> Train + Validation 이미지의 총 개수 </summary>
        public int TotalImageCnt { get; set; }

        /// <summary> DimGrid에 쓰기 위한 학습 결과 (Train or Validation, Detail 정보) </summary>
        public List<TrainedRowModel> TrainSetList { get; set; }
    }

    /// <summary>
    /// One grid row for a single image set type.
    /// </summary>
    public class TrainedRowModel
    {
        public TrainedImageSetType SetType { get; set; }
        public List<TrainedSetColumnModel> Columns { get; set; }

        public TrainedRowModel(TrainedImageSetType setType)
        {
            SetType = setType;
            // Columns starts empty and is filled afterwards.
            Columns = new List<TrainedSetColumnModel>();
        }
    }

    /// <summary>
    /// One grid cell pairing a column name with its count.
    /// </summary>
    public class TrainedSetColumnModel
    {
        public string ColumnName { get; set; }
        public int Count { get; set; }

        public TrainedSetColumnModel(string columnName, int count)
        {
            ColumnName = columnName;
            Count = count;
        }
    }
}
