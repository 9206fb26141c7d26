namespace CyteVel.Dialogs
{
    /// <summary>
    /// Message numbers (String{n}) of the project copy dialog.
    /// </summary>
    public enum EnumDialogList
    {
        TXT_PROJECTFORMLEAK = 2247,
        /// <summary>
        /// The values are explicit message numbers, so reordering the members changes nothing.
        /// </summary>
        TXT_ISEXIST_PROJECTNAME = 30009,
    }
}
