/*
 * Appends timestamped, level-tagged lines to one file under the user's Documents folder and
 * creates the folder on each write. A single lock serializes writers within the process. I/O and
 * access errors are swallowed, so logging never throws for them.
 */
using System;
using System.IO;

namespace DalmeDor.Utility
{
    /// <summary>
    /// Program log: one line per call, appended to Documents\SuaKIT\GUI_Log\suakit.log.
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object();

        public static string LogPath { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SuaKIT", "GUI_Log", "suakit.log");

        public static void Debug(string message) => Write("DEBUG", message);

        public static void Info(string message) => Write("INFO", message);

        public static void Warn(string message) => Write("WARN", message);

        /// <summary>
        /// The exception's ToString, including its stack trace, goes on the lines after the
        /// message.
        /// </summary>
        public static void Error(string message, Exception ex = null) =>
            Write("ERROR", ex == null ? message : message + Environment.NewLine + ex);

        private static void Write(string level, string message)
        {
            // The line holds the timestamp to milliseconds, then the level in brackets, then the
            // message.
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}";
            lock (_lock)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
                    File.AppendAllText(LogPath, line);
                }
                catch (IOException)
                {
                    // the log must never stop the program
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
