using System;
using System.IO;

namespace DalmeDor.Platform
{
	/// <summary>
	/// Checks for the parts of Windows the program needs.
	/// </summary>
	public static class Dependency
	{
		/// <summary>
		/// Whether Windows' media playback (Media Foundation, missing from N editions without the Media Feature Pack) is installed.
		/// </summary>
		public static bool IsMediaPlaybackInstalled() {
			// Only checks that the file exists in the system directory; it is not loaded.
			return File.Exists(Path.Combine(Environment.SystemDirectory, "mfplat.dll"));
		}
	}
}
