/*
 * Keeps at most one spinner window open at a time in a static field, so each new Show closes the
 * previous spinner first. The overloads without an owner marshal onto the UI thread and use the
 * main window as owner. Hide and HideAsync close the current spinner and do nothing when none is
 * open.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

namespace CyteVel.Views.OldViews
{
    public static class Spinner
    {
        static SpinnerWindow _window = null;

        /// <summary>
        /// Creates and closes WPF windows directly, so it must run on the UI thread. The other
        /// overloads reach it through the dispatcher.
        /// </summary>
        public static void Show(Window owner, string title = "")
        {
            if (_window != null)
            {
                _window.Close();
                _window = null;
            }

            var progressWindow = new SpinnerWindow();
            progressWindow.SetTitle(title);
            progressWindow.Owner = owner;
            progressWindow.Show();
            _window = progressWindow;
        }

        public static void Show(string title = "")
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Show(Application.Current.MainWindow, title);
            });
        }

        public static void Hide()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_window == null) return;
                _window.Close();
                _window = null;
            });
        }

        public static async Task ShowAsync(string title = "")
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                Show(Application.Current.MainWindow, title);
            });
        }

        public static async Task HideAsync()
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (_window == null) return;
                _window.Close();
                _window = null;
            });
        }
    }
}
