// Stand-in for OxyPlot.Wpf: its XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]
