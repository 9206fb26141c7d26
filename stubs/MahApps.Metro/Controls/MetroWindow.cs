// Stand-in for MahApps.Metro.Controls.MetroWindow: a plain WPF window whose title-bar minimize and close buttons
// can be shown/hidden or enabled/disabled (ShowMinButton, ShowCloseButton) through the native style and system menu.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Unlike MahApps, which draws its own title bar, this stub keeps the native window frame, and
    /// ShowCloseButton only greys the system menu's Close item instead of hiding a button.
    /// </summary>
    public class MetroWindow : Window
    {
        private const int GWL_STYLE = -16, WS_MINIMIZEBOX = 0x20000, SC_CLOSE = 0xF060, MF_GRAYED = 0x1;
        private bool? _showMinButton, _showCloseButton;

        [DllImport("user32.dll")] private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")] private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll")] private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll")] private static extern bool EnableMenuItem(IntPtr hMenu, int uIDEnableItem, int uEnable);

        public bool ShowMinButton
        {
            get => _showMinButton ?? true;
            set { _showMinButton = value; ApplyButtons(); }
        }

        public bool ShowCloseButton
        {
            get => _showCloseButton ?? true;
            set { _showCloseButton = value; ApplyButtons(); }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            ApplyButtons();
        }

        private void ApplyButtons()
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            if (hwnd == IntPtr.Zero)
                return;
            int style = GetWindowLong(hwnd, GWL_STYLE);
            if (_showMinButton.HasValue)
                SetWindowLong(hwnd, GWL_STYLE, _showMinButton.Value ? style | WS_MINIMIZEBOX : style & ~WS_MINIMIZEBOX);
            if (_showCloseButton.HasValue)
                EnableMenuItem(GetSystemMenu(hwnd, false), SC_CLOSE, _showCloseButton.Value ? 0 : MF_GRAYED);
        }
    }
}
