namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    /// <summary>
    /// 필터 연산자 유형
    /// 사용법:
    /// FilterOperatorTypes operatorType = FilterOperatorTypes.AND;
    /// if(operatorType == FilterOperatorTypes.OR){
    /// 
    /// }
    /// </summary>
    public enum FilterOperatorTypes
    {
        /// <summary>
        /// 참 거짓으로 필터링시 모두 참일 경우 반환
        /// </summary>
        AND,

        /// <summary>
        /// 참 거짓으로 필터링시 하나라도 참 일 경우 반환
        /// </summary>
        OR
    }
}
