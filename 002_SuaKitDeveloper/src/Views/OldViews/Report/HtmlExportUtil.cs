/*
 * Renders a Razor template file with a data object into an HTML string. On success it returns true
 * with the HTML in output. If reading, compiling or running the template throws, it returns false
 * with the exception message in output.
 */
using System;
using System.IO;
using RazorEngine;
using RazorEngine.Configuration;
using RazorEngine.Templating;
using RazorEngine.Text;

namespace CyteVel.Views.OldViews.Report
{
    public class HtmlExportUtil
    {
        public static bool ExportFromTemplate(out string output, string templateFilePath, object data)
        {
            try
            {
                var config = new TemplateServiceConfiguration();
                // Creates a fresh RazorEngine service on every call and stores it in the static
                // Engine.Razor, replacing any earlier service.
                Engine.Razor = RazorEngineService.Create(config);
                config.DisableTempFileLocking = true;
                config.Language = RazorEngine.Language.CSharp;
                config.EncodedStringFactory = new RawStringFactory();
                config.EncodedStringFactory = new HtmlEncodedStringFactory();

                config.Debug = false;

                // The template text is read from disk on each call and compiled under the cache
                // key "Report" with data as the model.
                var str = RazorEngineServiceExtensions.RunCompile(Engine.Razor, new LoadedTemplateSource(File.ReadAllText(templateFilePath)),
                       "Report", null, data);
                output = str;
                return true;
            }
            catch (Exception ex)
            {
                output = ex.Message;
                return false;
            }
        }
    }
}
