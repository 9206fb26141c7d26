namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 학습에 관련된 데이터의 인터페이스
    /// </summary>
    public interface IBaseTrain
    {
        /// <summary>
        /// 학습 넘버
        /// </summary>
        int Num { get; set; }

        /// <summary>
        /// 모델 명
        /// </summary>
        string ModelName { get; set; }

        /// <summary>
        /// 고유 식별 값
        /// </summary>
        string Guid { get; set; }

        /// <summary>
        /// 학습 최저 손실율
        /// </summary>
        double BestLoss { get; set; }

        /// <summary>
        /// 최고 에포크(가장 좋은 성능을 보여준 에포크 수)
        /// </summary>
        double BestEpoch { get; set; }

        /// <summary>
        /// 생성일
        /// </summary>
        string CreationDate { get; set; }

        /// <summary>
        /// 학습할 이미지의 수
        /// </summary>
        int TrainCount { get; set; }

        /// <summary>
        /// 테스트할 이미지의 수
        /// </summary>
        int TestCount { get; set; }

        /// <summary>
        /// 학습에 소요된 시간
        /// </summary>
        System.TimeSpan TrainTime { get; set; }

        /// <summary>
        /// 학습에 소요된 시간(표시용)
        /// </summary>
        string TrainTimeString { get; set; }

        /// <summary>
        /// 모델을 불러왔는지 여부
        /// </summary>
        bool IsImported { get; set; }

        /// <summary>
        /// 시각화 학습 여부
        /// </summary>
        bool IsVisualDebugger { get; set; }

        /// <summary>
        /// 학습의 손실율에 대한 수치 변화 데이터
        /// </summary>
        List<double> Loss { get; set; }

        /// <summary>
        /// 학습의 에포크의 변화를 담는 데이터
        /// </summary>
        List<double> Epochs { get; set; }
    }
}
