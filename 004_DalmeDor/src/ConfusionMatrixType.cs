namespace DalmeDor
{
    /// <summary>
    /// Defines whether <see cref="ClassificationConfusionChart"/> relates to an Label or Image Level.
    /// </summary>
    public enum ConfusionMatrixType
    {
        /// <summary>
        /// The confusion chart relates to a label level.
        /// </summary>
        LABEL,

        /// <summary>
        /// The confusion chart relates to a image level.
        /// </summary>
        IMAGE,

    }
}
