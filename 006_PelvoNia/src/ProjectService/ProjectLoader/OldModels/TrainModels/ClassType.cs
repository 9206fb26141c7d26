namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    /// <summary>
    /// 클래스 형식
    /// </summary>
    public enum ClassType
    {
        /// <summary>
        /// These have no explicit values, so Normal is 0 and Unlabeled is 1.
        /// </summary>
        Normal,
        Unlabeled
    }
}
