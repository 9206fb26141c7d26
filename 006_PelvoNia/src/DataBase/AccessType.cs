namespace PelvoNia.DataBase
{
    /// <summary>
    /// DB 업데이트 포맷 타입
    /// </summary>
    public enum AccessType
    {
        /// <summary>
        /// Members have no explicit values, so they number from 0 in declaration order; inserting a
        /// member shifts later values.
        /// </summary>
        Version,
        Project
    }
}
