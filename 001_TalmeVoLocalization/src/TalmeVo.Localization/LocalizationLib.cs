/*
 * Fetches a string by key from the assembly's embedded resources, yielding null if the lookup
 * throws.
 */
using System;
using System.Reflection;
using System.Resources;

namespace TalmeVo.Localization
{
    public class LocalizationLib
    {
        public static string GetLocalizaionString(string key)
        {
            try
            {
                var t = new ResourceManager("TalmeVo.Localization.Resx.Resources", Assembly.GetExecutingAssembly());
                // Resolves against the current UI culture; a key with no entry also yields null.
                return t.GetString(key);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
