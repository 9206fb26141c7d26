namespace CyteVel.Dialogs
{
    /// <summary>
    /// Message numbers (String{n}) of the integrity error dialog.
    /// </summary>
    public enum CAPTION_ID
    {
        /// <summary>
        /// Each value is a message number; 2101 is also DialogCode.String2101.
        /// </summary>
        CID_CHECK_EXEL_PATH = 2101,
        CID_CANCEL = 2404,
        CID_FINISH_EXPORT = 2405,
    }
}
