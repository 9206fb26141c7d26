using DalmeDor.Model.ProjectData;
using System.Collections.Generic;

namespace CyteVel.Views.OldViews.Report
{
    /// <summary>
    /// 평가서 생성시 평가서에 총 합계 데이터를 표시하기 위한 Model
    /// </summary>
    public class EvaluateMatchedModel
    {
        /// <summary>
        ///  그룹 인덱스. 멀티이미지시 사용됨
        /// </summary>
        public int GroupIdx { get; set; }

        /// <summary>
        /// 파일 이름
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 파일 경로
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 실제 정답 클래스  
        /// </summary>
        public ClassModel SelectedClass { get; set; }

        /// <summary>
        /// 추론한 결과의 라벨 좌표 리스트
        /// </summary>
        public List<LabelModel> UserLabels { get; set; }

        /// <summary>
        /// 추론 결과 요약
        /// </summary>
        public EvaluateDataModel EvaluateData { get; set; }
    }
}
