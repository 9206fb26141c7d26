/*
 * Samples a WPF gradient at a relative offset by linear interpolation between the stops around it,
 * using a copy of the stops sorted by offset.
 */
using System.Linq;
using System.Windows.Media;

namespace CyteVel.ViewModels
{
    public static class GradientStopCollectionExtensions
    {
        /// <summary>
        /// Colour of the gradient at offset (0..1), interpolated between the two nearest stops.
        /// </summary>
        public static Color GetRelativeColor(this GradientStopCollection stops, double offset)
        {
            var sorted = stops.OrderBy(stop => stop.Offset).ToList();
            GradientStop before = sorted.LastOrDefault(stop => stop.Offset <= offset) ?? sorted.First();
            GradientStop after = sorted.FirstOrDefault(stop => stop.Offset >= offset) ?? sorted.Last();
            // Reached when both lookups land on the same stop: an exact hit, or an offset before
            // the first stop or after the last one, which then gets that end stop's colour. An
            // empty collection makes First throw.
            if (after.Offset <= before.Offset)
                return before.Color;

            // Example: stops at 0 (R 0) and 1 (R 255) with offset 0.25 give t 0.25 and R 63.75,
            // which the byte cast truncates to 63.
            float t = (float)((offset - before.Offset) / (after.Offset - before.Offset));
            return Color.FromArgb((byte)(before.Color.A + (after.Color.A - before.Color.A) * t),
                                  (byte)(before.Color.R + (after.Color.R - before.Color.R) * t),
                                  (byte)(before.Color.G + (after.Color.G - before.Color.G) * t),
                                  (byte)(before.Color.B + (after.Color.B - before.Color.B) * t));
        }
    }
}
