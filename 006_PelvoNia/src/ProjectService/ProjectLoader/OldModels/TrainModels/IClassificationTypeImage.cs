namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    /// <summary>
    /// This is the image model for the classification modes. It adds the user's class and the
    /// predicted class to IImageBase.
    /// </summary>
    public interface IClassificationTypeImage:IImageBase
    {
        /// <summary>
        /// 사용자가 선택한 클래스
        /// </summary>
        ClassBaseModel SelectedClass
        {
            get;
            set;
        }

        /// <summary>
        /// AI가 예측한 결과 클래스 (just prob 보이기, 사용자 재선택 가능)
        /// </summary>
        ClassBaseModel PredictedClass
        {
            get;
            set;
        }
    }
}
