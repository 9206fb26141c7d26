// Stand-in for Xceed.Wpf.Toolkit: its XAML namespace, and the namespaces the callers import but take nothing from.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Zoombox")]

namespace Xceed.Wpf.Toolkit.Core.Converters
{
    internal static class NamespaceHolder
    {
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    internal static class NamespaceHolder
    {
    }
}
