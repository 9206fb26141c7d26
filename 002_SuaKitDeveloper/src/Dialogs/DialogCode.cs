namespace CyteVel.Dialogs
{
    /// <summary>
    /// Message numbers (String{n} of the localization resources) shown by the model info and image load dialogs.
    /// </summary>
    public enum DialogCode
    {
        /// <summary>
        /// Each member's value equals the number in its name, so casting it gives the n of
        /// String{n}.
        /// </summary>
        String420 = 420,
        String2039 = 2039,
        String2078 = 2078,
        String2101 = 2101,
        String2164 = 2164,
        String2201 = 2201,
        String2225 = 2225,
    }
}
