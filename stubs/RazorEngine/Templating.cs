// Stand-in for RazorEngine.Templating: compiles a Razor template with the served Microsoft.AspNet.Razor parser and the
// .NET Framework C# compiler, runs it on a model (reached as dynamic @Model) and returns the text it writes.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Razor;
using System.Web.Razor.Generator;
using Microsoft.CSharp;
using RazorEngine.Configuration;
using RazorEngine.Text;

namespace RazorEngine.Templating
{
    public class LoadedTemplateSource
    {
        public LoadedTemplateSource(string template)
        {
            Template = template;
        }

        public string Template { get; }
    }

    /// <summary>Base class of the compiled templates.</summary>
    public abstract class TemplateBase
    {
        private readonly StringBuilder _output = new StringBuilder();
        internal IEncodedStringFactory Encoder;

        /// <summary>
        /// Model is always dynamic here, while RazorEngine gives a strongly typed template a typed
        /// Model.
        /// </summary>
        public dynamic Model { get; set; }

        internal string Output => _output.ToString();

        public abstract void Execute();

        public void WriteLiteral(string text) => _output.Append(text);

        public void Write(object value) => _output.Append(Encoder.Encode(value));

        /// <summary>Writes an attribute whose value holds code; each value is ((prefix, position), (value, position), isLiteral).</summary>
        public void WriteAttribute(string name, Tuple<string, int> prefix, Tuple<string, int> suffix, params object[] values)
        {
            _output.Append(prefix.Item1);
            foreach (dynamic value in values)
            {
                object item = value.Item2.Item1;
                _output.Append((string)value.Item1.Item1).Append((bool)value.Item3 ? item?.ToString() : Encoder.Encode(item));
            }
            _output.Append(suffix.Item1);
        }
    }

    public class RazorEngineService
    {
        private readonly TemplateServiceConfiguration _config;
        private readonly Dictionary<string, Type> _compiled = new Dictionary<string, Type>();

        private RazorEngineService(TemplateServiceConfiguration config)
        {
            _config = config;
        }

        public static RazorEngineService Create(TemplateServiceConfiguration config) => new RazorEngineService(config);

        /// <summary>
        /// name and modelType are ignored, and compiled types are cached by the template text;
        /// RazorEngine keys its cache by name and model type.
        /// </summary>
        public string RunCompile(LoadedTemplateSource templateSource, string name, Type modelType, object model)
        {
            if (!_compiled.TryGetValue(templateSource.Template, out Type type))
                _compiled[templateSource.Template] = type = Compile(templateSource.Template);
            var template = (TemplateBase)Activator.CreateInstance(type);
            template.Model = model;
            template.Encoder = _config.EncodedStringFactory ?? new HtmlEncodedStringFactory();
            template.Execute();
            return template.Output;
        }

        private Type Compile(string template)
        {
            var host = new RazorEngineHost(new CSharpRazorCodeLanguage())
            {
                DefaultBaseClass = typeof(TemplateBase).FullName,
                DefaultNamespace = "RazorEngine.Compiled",
                DefaultClassName = "Template",
                GeneratedClassContext = new GeneratedClassContext("Execute", "Write", "WriteLiteral"),
            };
            foreach (var ns in new[] { "System", "System.Linq", "System.Collections.Generic" })
                host.NamespaceImports.Add(ns);
            GeneratorResults code = new RazorTemplateEngine(host).GenerateCode(new StringReader(template));
            if (!code.Success)
                throw new InvalidOperationException("Template parse error: " + string.Join("; ", code.ParserErrors.Select(e => e.ToString())));

            // Templates compile in memory, so DisableTempFileLocking has no effect here;
            // RazorEngine writes compiled templates to temporary files.
            var parameters = new CompilerParameters { GenerateInMemory = true, IncludeDebugInformation = _config.Debug };
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Concat(new[] { typeof(Microsoft.CSharp.RuntimeBinder.Binder).Assembly, typeof(Enumerable).Assembly });
            parameters.ReferencedAssemblies.AddRange(assemblies.Where(a => !a.IsDynamic && a.Location != string.Empty)
                .Select(a => a.Location).Distinct(StringComparer.OrdinalIgnoreCase).ToArray());
            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromDom(parameters, code.GeneratedCode);
                if (results.Errors.HasErrors)
                    throw new InvalidOperationException("Template compile error: " + string.Join("; ", results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning)));
                return results.CompiledAssembly.GetType("RazorEngine.Compiled.Template");
            }
        }
    }

    public static class RazorEngineServiceExtensions
    {
        public static string RunCompile(this RazorEngineService service, LoadedTemplateSource templateSource, string name, Type modelType = null, object model = null)
            => service.RunCompile(templateSource, name, modelType, model);
    }
}
