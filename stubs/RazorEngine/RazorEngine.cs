// Stand-in for RazorEngine: the engine holder, its configuration and the output encoders the report export sets up.
using System.Net;

namespace RazorEngine
{
    public enum Language
    {
        CSharp,
    }

    public static class Engine
    {
        public static Templating.RazorEngineService Razor { get; set; }
    }
}

namespace RazorEngine.Configuration
{
    public class TemplateServiceConfiguration
    {
        public Language Language { get; set; }
        public Text.IEncodedStringFactory EncodedStringFactory { get; set; } = new Text.HtmlEncodedStringFactory();
        public bool Debug { get; set; }
        public bool DisableTempFileLocking { get; set; }
    }
}

namespace RazorEngine.Text
{
    /// <summary>Turns a value written by a template (@value) into output text.</summary>
    public interface IEncodedStringFactory
    {
        string Encode(object value);
    }

    public class RawStringFactory : IEncodedStringFactory
    {
        public string Encode(object value) => value?.ToString();
    }

    public class HtmlEncodedStringFactory : IEncodedStringFactory
    {
        public string Encode(object value) => WebUtility.HtmlEncode(value?.ToString());
    }
}
