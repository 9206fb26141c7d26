using System.Configuration;

namespace CyteVel.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [DefaultSettingValue("en-US")]
        public string Locale
        {
            get { return (string)this["Locale"]; }
            set { this["Locale"] = value; }
        }

        [UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string EnableGPUList
        {
            get { return (string)this["EnableGPUList"]; }
            set { this["EnableGPUList"] = value; }
        }
    }
}
