namespace DalmeDor.Model.ProjectData
{
    /// <summary>
    /// Train is 0 and Total 3; this order does not match ImageSet's order.
    /// </summary>
    public enum TrainedImageSetType
    {
        /// <summary>
        /// train set으로 학습
        /// </summary>
        Train,
        /// <summary>
        /// test set으로 학습
        /// </summary>
        Test,
        /// <summary>
        /// test, validation set으로 학습
        /// </summary>
        Validation,
        /// <summary>
        /// test,train, validation set으로 학습
        /// </summary>
        Total
    }
}
