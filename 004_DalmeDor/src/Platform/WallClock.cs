using System;
using System.Globalization;

namespace DalmeDor.Platform
{
	/// <summary>
	/// Local date and time written in one culture-independent form (history database, sessions).
	/// </summary>
	public static class WallClock
	{
		/// <summary>
		/// The form ToString writes and the text constructor tries first; after a change, text
		/// already stored is read only through the culture fallbacks.
		/// </summary>
		private const string kFormat = "yyyy-MM-dd HH:mm:ss";

		public static Value Now() {
			return new Value(System.DateTime.Now);
		}

		public class Value
		{
			public DateTime DateTime { get; }

			public Value(DateTime dateTime) {
				DateTime = dateTime;
			}

			// Reads the form written by ToString, else a date written in the current or the invariant culture.
			public Value(string text) {
				// Null, or text that neither culture reads, makes the final invariant Parse throw.
				DateTime = System.DateTime.TryParseExact(text, kFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var exact)
					? exact
					: System.DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var local)
						? local
						: System.DateTime.Parse(text, CultureInfo.InvariantCulture);
			}

			public override string ToString() {
				return DateTime.ToString(kFormat, CultureInfo.InvariantCulture);
			}
		}
	}
}
