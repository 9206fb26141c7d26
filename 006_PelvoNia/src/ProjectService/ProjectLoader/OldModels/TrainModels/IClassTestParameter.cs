namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    /// <summary>
    /// 클래스의 테스트 매개변수에 대한 인터페이스
    /// </summary>
    public interface IClassTestParameter
    {
        /// <summary>
        /// 클래스별 가중치
        /// 평가 결과에 클래스명과 연결된 가중치가 곱해져서 판정되는 매개변수
        /// </summary>
        int Weight { get; set; }

        /// <summary>
        /// 결함 도형 크기의 너비의 최소값
        /// </summary>
        int MinWidth { get; set; }

        /// <summary>
        /// 결함 도형 크기의 높이의 최소값
        /// </summary>
        int MinHeight { get; set; }

        /// <summary>
        /// 최소 결함 점수
        /// 클래스의 불량 점수가 초과하는 기준으로 불량을 검출하는 임계 값
        /// </summary>
        double MinScore { get; set; }

        /// <summary>
        /// 불확실성 임계 값
        /// 모델이 예측한 결과를 검출할 때, 이 값을 초과하면 불량으로 판정하지 않는 검출 임계 값
        /// </summary>
        double Uncertainty { get; set; }
    }
}
