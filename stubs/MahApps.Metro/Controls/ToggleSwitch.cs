// Stand-in for MahApps.Metro.Controls.ToggleSwitch: an on/off toggle (IsChecked) shown as a toggle button.
using System.Windows.Controls.Primitives;

namespace MahApps.Metro.Controls
{
    public class ToggleSwitch : ToggleButton
    {
    }
}
