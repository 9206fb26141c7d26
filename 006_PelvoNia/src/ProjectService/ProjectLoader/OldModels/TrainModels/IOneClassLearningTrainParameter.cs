namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;

    /// <summary>
    /// ONECLASSSEGMENTATION or ONECLASSCLASSIFICATION 모드에서 테스트 매개변수 설정
    /// </summary>
    public interface IOneClassLearningTrainParameter
    {
        /// <summary>
        /// OneClassLearning에서 불량 판단 기준값
        /// </summary>
        double OneClassThreshold
        {
            get;
            set;
        }

        /// <summary>
        /// 검출 결함사이즈 허용 높이
        /// </summary>
        int OneClassMinHeight
        {
            // These minimums are the one-class version of MinHeight and MinWidth in
            // IClassTestParameter.
            get;
            set;
        }

        /// <summary>
        /// 검출 결함사이즈 허용 너비
        /// </summary>
        int OneClassMinWidth
        {
            get;
            set;
        }
    }
}
