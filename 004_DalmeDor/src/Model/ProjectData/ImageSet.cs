namespace DalmeDor.Model.ProjectData
{
    /// <summary>
    /// 이미지가 속한 Set (none, train, validation, test)
    /// </summary>
    public enum ImageSet
    {
        /// <summary>
        /// None is 0, so images default to belonging to no set.
        /// </summary>
        None, Train, Validation, Test
    }
}
