using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    /// <summary>
    /// 평가 결과
    /// </summary>
    public interface IEvaluationResult
    {
        /// <summary>
        /// 이미지 테스트 결과
        /// </summary>
        List<EvalResultModel> EvalResultsOfTest
        {
            // Test results and train results are kept in separate lists of the same
            // EvalResultModel type.
            get;
            set;
        }

        /// <summary>
        /// 이미지 학습 결과
        /// </summary>
        List<EvalResultModel> EvalResultsOfTrain
        {
            get;
            set;
        }

        /// <summary>
        /// 클래스 리스트
        /// </summary>
        List<ClassBaseModel> ClassList
        {
            get;
            set;
        }

        /// <summary>
        /// 학습용 평가 매트릭스 분류 모델시에만 
        /// </summary>
        ConfusionMatrixModel ConfusionMatrixOfTrain
        {
            // The train and test confusion matrices are set only for the classification modes.
            get;
            set;
        }

        /// <summary>
        /// 테스트용 평가 매트릭스 분류 모델시에만 
        /// </summary>
        ConfusionMatrixModel ConfusionMatrixOfTest
        {
            get;
            set;
        }

    }
}
