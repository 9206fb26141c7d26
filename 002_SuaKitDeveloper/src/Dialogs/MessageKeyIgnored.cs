namespace CyteVel.Dialogs
{
    /// <summary>
    /// Message numbers (String{n}) of the label noise detection dialog. None shows the given text as it is.
    /// </summary>
    public static class MessageKeyIgnored
    {
        /// <summary>
        /// ComparisonLoadViewModel also passes -1 as a literal, with already formatted text, to
        /// ShowWarning.
        /// </summary>
        public const int None = -1;
        public const int ExistLabelNoiseTask = 1020;
        public const int CannotFindCapableGPU = 2043;
        public const int WhetherTopPriorityLabelNoiseTask = 2401;
        public const int CannotRunLabelNoiseDectection = 2402;
        public const int InsufficientNumberOfClasses = 2403;
    }
}
