using System.Windows.Media;

namespace DalmeDor.Utility
{
    public static class ColorUtil
    {
        /// <summary>
        /// Color from a hex string such as "#FFFF0000" or "#FF0000".
        /// </summary>
        public static Color GetColorFromHexa(string hexa)
        {
            // Named colors such as "Red" also work; unknown text makes the converter throw.
            return (Color)ColorConverter.ConvertFromString(hexa);
        }
    }
}
