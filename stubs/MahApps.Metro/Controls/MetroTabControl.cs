// Stand-in for MahApps.Metro.Controls.MetroTabControl: a plain WPF tab control.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Adds nothing to TabControl, unlike the MahApps control.
    /// </summary>
    public class MetroTabControl : TabControl
    {
    }
}
