// Stand-in for Microsoft.WindowsAPICodePack.Shell/.Taskbar: namespaces the callers import but take nothing from.
namespace Microsoft.WindowsAPICodePack.Shell
{
    internal static class NamespaceHolder
    {
    }
}

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    internal static class NamespaceHolder
    {
    }
}
