// Stand-in for Xceed.Wpf.Toolkit.Core.Input.KeyModifier/KeyModifierCollection: the keys a Zoombox gesture needs held.
// A collection matches when it is not empty, holds no Blocked, and each of its entries is satisfied.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit.Core.Input
{
    public enum KeyModifier
    {
        None,
        Blocked,
        Ctrl,
        RightCtrl,
    }

    public class KeyModifierCollection : Collection<KeyModifier>
    {
        internal bool AreActive => Count > 0 && this.All(IsActive);

        private static bool IsActive(KeyModifier modifier)
        {
            switch (modifier)
            {
                case KeyModifier.None: return Keyboard.Modifiers == ModifierKeys.None;
                case KeyModifier.Ctrl: return (Keyboard.Modifiers & ModifierKeys.Control) != 0;
                case KeyModifier.RightCtrl: return Keyboard.IsKeyDown(Key.RightCtrl);
                default: return false;
            }
        }
    }
}
