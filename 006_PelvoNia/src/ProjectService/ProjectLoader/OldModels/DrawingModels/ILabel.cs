using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels;
using System;
using System.Windows;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels
{
    /// <summary>
    /// 이미지 레이블에 대한 데이터 인터페이스
    /// </summary>
    public interface ILabel
    {
        /// <summary>
        /// 그리드에 표시될 인덱스 넘버
        /// </summary>
        int Num { get; set; }

        /// <summary>
        /// 리스트 근원 상의 인덱스 값
        /// </summary>
        int Idx { get; set; }
        
        /// <summary>
        /// 레이블 고유키 기본 ID
        /// </summary>
        Guid PrimaryKey { get; set; }

        /// <summary>
        /// 레이블 도형
        /// </summary>
        ShapeModel Shape { get; set; }

        /// <summary>
        /// 위치
        /// </summary>
        Point Pos { get; set; }

        /// <summary>
        /// 레이블 크기
        /// </summary>
        Size LabelSize { get; set; }

        /// <summary>
        /// 레이블의 클래스
        /// </summary>
        ClassBaseModel LabelClass { get; set; }


        /// <summary>
        /// 검사 스코어 최대 값
        /// </summary>
        double MaxScore { get; set; }

        /// <summary>
        /// 불확실성 최대 값
        /// </summary>
        double MaxUncertainty { get; set; }
    }
}
