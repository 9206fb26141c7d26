// Stand-in for Dragablz: its XAML namespace, and Dragablz.Dockablz, which the callers import but take nothing from.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://dragablz.net/winfx/xaml/dragablz", "Dragablz")]

namespace Dragablz.Dockablz
{
    internal static class NamespaceHolder
    {
    }
}
