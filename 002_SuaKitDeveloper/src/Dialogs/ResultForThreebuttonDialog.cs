namespace CyteVel.Dialogs
{
    /// <summary>
    /// What ShowClosingDialog returns (MainWindowViewModel.OnClosing: 0 save all and close, 1 restore and close, 2 cancel).
    /// </summary>
    public enum ResultForThreebuttonDialog
    {
        /// <summary>
        /// The members use default values 0, 1 and 2, so reordering them changes the mapping in the
        /// summary.
        /// </summary>
        SaveAndClose,
        SkipAndClose,
        Cancel,
    }
}
