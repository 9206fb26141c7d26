/*
 * How a trained model's images were split. It holds a total count plus one row per set type, and
 * each row lists named count columns.
 */
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainModels
{
    public class TrainedInfoModel : ITrainedInfo
    {
        public int TotalImageCnt { get; set; } = 0;
        public List<TrainedRowModel> TrainSetList { get; set; } = new List<TrainedRowModel>();

    }

    /// <summary>
    /// One row per image set, Train by default, with its count columns.
    /// </summary>
    public class TrainedRowModel
    {
        public TrainedImageSetType SetType { get; set; } = TrainedImageSetType.Train;
        public List<TrainedSetColumnModel> Columns { get; set; } = new List<TrainedSetColumnModel>();
    }
    /// <summary>
    /// A named count, with an empty name and zero by default.
    /// </summary>
    public class TrainedSetColumnModel
    {
        public string ColumnName { get; set; } = "";
        public int Count { get; set; } = 0;
    }
}
