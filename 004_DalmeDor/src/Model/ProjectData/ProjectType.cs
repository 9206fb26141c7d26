namespace DalmeDor.Model.ProjectData
{
    /// <summary>
    /// 이미지 labeling type 구분 (segmenation, classfication, detection)
    /// </summary>
    public enum ProjectType
    {
        /// <summary>
        /// TrainDataModel stores this as an integer in JSON, so keep this order; values run 0 to 4.
        /// </summary>
        Segmentation, Classification, Detection, OneClassLearning, SMD
    }
}
