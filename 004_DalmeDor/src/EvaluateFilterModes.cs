using System;

namespace DalmeDor
{
    public enum EvaluateFilterModes
    {
        None,
        /// <summary>
        /// Obsolete member stays, so the later members keep their ordinal values.
        /// </summary>
        [Obsolete("기획 변경으로 사용하지 않음")]
        MinWH_Threshold,
        //Detection에서 성공한 Blob 중 Class만 쓰는 필터가 추가됨        
        Classes,
        //이 노드로 변경됨
        ClassesMinWH,
        WindowSize
    }
}
