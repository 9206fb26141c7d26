namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
	/// <summary>
	/// 테스트 파라미터 관련 인터페이스
	/// </summary>
	public interface ITestParameter
    {
        /// <summary>
        /// Num has no description, unlike the other members. Every member has a setter, and nothing
        /// in this interface requires Num, Weight, MinWidth, MinHeight or MinScore to be
        /// non-negative, so implementers and callers must do any range checks themselves.
        /// </summary>
        int Num { get; set; }
        /// <summary>
        /// 클래스의 종류(예: 사각형, 다각형, 키포인트 등)
        /// </summary>
        ClassType ClassType { get; set; }
        /// <summary>
        /// 그레이딩 기준이 되는 클래스 이름
        /// </summary>
        string ClassName { get; set; }
        /// <summary>
        /// 해당 클래스의 주석 시각화시 사용되는 색상 HEX 코드값
        /// </summary>
        string Color { get; set; }
        /// <summary>
        /// 기준 클래스의 중요도(가중치를 같이 계산할 것인지에 대한 여부 판단, 실생활에 적용시, 중요한 클래스들을 선별할 때 해당 값을 사용)
        /// </summary>
        int Weight { get; set; }
        /// <summary>
        /// 해당 클래스가 GT가 되기위해 갖추어야하는 최소 가로 크기
        /// </summary>
        int MinWidth { get; set; }
        /// <summary>
        /// 해당 클래스가 GT가 되기위해 갖추어야하는 최소 세로 크기
        /// </summary>
        int MinHeight { get; set; }
        /// <summary>
        /// 기준 클래스 외 다른 클래스와 연산에 사용되는 연산자 종류
        /// </summary>
        FilterOperatorTypes OperatorType { get; set; }
        /// <summary>
        /// GT가 되기위해 갖추어야할 최소한의 정답 점수
        /// </summary>
        double MinScore { get; set; }
        /// <summary>
        /// Threshold + 해당 값을 합친 만큼의 정답 점수가 나올 경우 무시한다.
        /// </summary>
        double Uncertainty { get; set; }
    }
}
