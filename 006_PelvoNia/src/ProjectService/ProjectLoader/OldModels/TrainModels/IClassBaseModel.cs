namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;

    /// <summary>
    /// 클래스에 대한 데이터 인터페이스
    /// </summary>
    public interface IClassBaseModel
    {
        /// <summary>
        /// 넘버
        /// 그리드에 표시할 인덱스
        /// </summary>
        int Num { get; set; }

        /// <summary>
        /// 인덱스
        /// IClassificationType,ILabelType에서 사용
        /// </summary>
        int Idx { get; set; }

        /// <summary>
        /// 기억값, 고유키
        /// </summary>
        string UUID { get; set; }

        /// <summary>
        /// 클래스 형식(일반, Unknown)
        /// </summary>
        ClassType ClassType { get; set; }

        /// <summary>
        /// 클래스 명
        /// </summary>
        string ClassName { get; set; }

        /// <summary>
        /// 색상
        /// 결함 도형을 색칠할 때 사용한다.
        /// </summary>
        string Color { get; set; }

        /// <summary>
        /// 투명도
        /// 결함 도형을 색칠할 때 어느 정도로 색을 칠할지 결정합니다.
        /// </summary>
        double Opacity { get; set; }

        /// <summary>
        /// 단축 키
        /// </summary>
        int ShortKey { get; set; }
    }
}
