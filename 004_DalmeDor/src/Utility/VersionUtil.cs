using System.Reflection;

namespace DalmeDor.Utility
{
    public static class VersionUtil
    {
        /// <summary>
        /// Version of the given assembly ("major.minor.build.revision"), written into projects and shown in About.
        /// </summary>
        public static string GetVersion(Assembly assembly)
        {
            return assembly.GetName().Version.ToString();
        }
    }
}
