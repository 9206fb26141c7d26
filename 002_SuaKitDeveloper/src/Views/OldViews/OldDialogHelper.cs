/*
 * Builds and shows modal CustomMessageDialog message boxes for a WPF app, along with two sequence
 * helpers and a themed MahApps dialog base class. Each OldDialogHelper overload fills in the
 * title, the content and the button captions, falling back to localized strings looked up by key.
 * It collapses the cancel button when no cancel is wanted and sets the owner, usually from
 * Application.Current.MainWindow. CreateDialog overloads return a dialog that has not been shown
 * yet, ShowDialog and Alert overloads show it modally and return its bool? result, and AlertAsync
 * does the same work through the UI dispatcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using TalmeVo.Localization;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;

namespace CyteVel.Views.OldViews
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// A new Random is captured by the key lambda, and OrderBy is deferred, so keys are drawn
        /// only when the result is enumerated; enumerating the same result twice continues the same
        /// generator and gives a different order.
        /// </summary>
        public static IEnumerable<T> Randomize<T>(this IEnumerable<T> source)
        {
            Random rnd = new Random();
            return source.OrderBy<T, int>((item) => rnd.Next());
        }

        /// <summary>
        /// Runs eagerly, passing a zero-based position in enumeration order; for {"a","b"} it calls
        /// action(0,"a") and then action(1,"b").
        /// </summary>
        public static void ForEachWithIndex<T>(this IEnumerable<T> sequence, Action<int, T> action)
        {
            int num = 0;

            foreach (T item in sequence)
            {
                action(num, item);
                ++num;
            }
        }

        /// <summary>
        /// Return IEnumerable empty if is null
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static IEnumerable<T> AsNotNull<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();
    }

    public class OldDialogHelper
    {
        /// <summary>
        /// Puts existCount into the localized template through string.Format and sets OK, extra and
        /// cancel captions; unlike CreateDialog, it collapses no button, so all three stay visible.
        /// </summary>
        public static CustomMessageDialog CreateExistDialog(int existCount, Window owner)
        {
            CustomMessageDialog item = new CustomMessageDialog();
            item.CustomTitle = LocalizationLib.GetLocalizaionString("String163");
            item.ContentString = string.Format(LocalizationLib.GetLocalizaionString("String164"), (object)existCount);
            item.OkString = LocalizationLib.GetLocalizaionString("String165");
            item.ExtraString = LocalizationLib.GetLocalizaionString("String177");
            item.CancelString = LocalizationLib.GetLocalizaionString("String166");
            item.Owner = Window.GetWindow((DependencyObject)owner);
            return item;
        }

        public static CustomMessageDialog CreateDialog(string title, string content, bool showCancel = false)
        {
            // Null captions route to the full overload, which supplies the localized defaults
            // there.
            return CreateDialog(title, content, (string)null, (string)null, Application.Current.MainWindow, showCancel);
        }

        public static CustomMessageDialog CreateDialog(
          string title,
          string content,
          string okString,
          bool showCancel = false)
        {
            return CreateDialog(title, content, okString, (string)null, Application.Current.MainWindow, showCancel);
        }

        public static CustomMessageDialog CreateDialog(
          string title,
          string content,
          string okString,
          string cancelString)
        {
            // Supplying a cancel caption implies the cancel button is wanted, so showCancel is
            // passed as true.
            return CreateDialog(title, content, okString, cancelString, Application.Current.MainWindow, true);
        }

        public static bool? ShowDialog(string title, string content, bool showCancel = false)
        {
            // Shows the dialog modally and returns its result, so the call blocks until the user
            // closes it.
            return CreateDialog(title, content, (string)null, (string)null, Application.Current.MainWindow, showCancel).ShowDialog();
        }

        public static bool? ShowDialog(
          string title,
          string content,
          string okString,
          bool showCancel = false)
        {
            return CreateDialog(title, content, okString, (string)null, Application.Current.MainWindow, showCancel).ShowDialog();
        }

        public static bool? ShowDialog(
          string title,
          string content,
          string okString,
          string cancelString)
        {
            return CreateDialog(title, content, okString, cancelString, Application.Current.MainWindow, true).ShowDialog();
        }

        /// <summary>
        /// A null or empty okString falls back to the "String198" caption. cancelString only
        /// matters when showCancel is true; otherwise btCancel is collapsed and the caption is
        /// ignored. The dialog is returned without being shown.
        /// </summary>
        public static CustomMessageDialog CreateDialog(
          string title,
          string content,
          string okString,
          string cancelString,
          Window owner,
          bool showCancel = false)
        {
            CustomMessageDialog item = new CustomMessageDialog();
            item.CustomTitle = title;
            item.ContentString = content;
            item.OkString = string.IsNullOrEmpty(okString) ? LocalizationLib.GetLocalizaionString("String198") : okString;
            if (showCancel)
                item.CancelString = string.IsNullOrEmpty(cancelString) ? LocalizationLib.GetLocalizaionString("String166") : cancelString;
            else
                item.btCancel.Visibility = Visibility.Collapsed;
            // The owner is resolved with Window.GetWindow, so the dialog is tied to the window
            // that hosts the given object.
            item.Owner = Window.GetWindow((DependencyObject)owner);
            return item;
        }

        public static bool? Alert(string content)
        {
            // An empty title is passed, so only the content text is set.
            return Alert("", content, false);
        }

        public static bool? Alert(int contentStringNum)
        {
            // The resource key is built from the number, so 164 becomes "String164".
            return Alert("", LocalizationLib.GetLocalizaionString(string.Format("String{0}", (object)contentStringNum)), false);
        }

        /// <summary>
        /// Goes through the overload that takes a parent window, so the dialog is owned by
        /// parentWindow rather than the main window.
        /// </summary>
        public static bool? Alert(int contentStringNum, Window parentWindow)
        {
            return Alert("", LocalizationLib.GetLocalizaionString(string.Format("String{0}", (object)contentStringNum)), parentWindow, false);
        }

        /// <summary>
        /// A call with just an int binds to Alert(int) above, because that overload needs no
        /// optional argument filled in; this one is chosen only when showCancel is passed.
        /// </summary>
        public static bool? Alert(int contentStringNum, bool showCancel = false)
        {
            return Alert("", LocalizationLib.GetLocalizaionString(string.Format("String{0}", (object)contentStringNum)), showCancel);
        }

        public static bool? Alert(int titleStringNum, int contentStringNum, bool showCancel = false)
        {
            // Both title and content are looked up by numbered keys, so passing 163 and 164 looks
            // up "String163" and "String164".
            return Alert(LocalizationLib.GetLocalizaionString(string.Format("String{0}", (object)titleStringNum)), LocalizationLib.GetLocalizaionString(string.Format("String{0}", (object)contentStringNum)), showCancel);
        }

        /// <summary>
        /// Repeats the caption defaults of CreateDialog inline, then shows the dialog over the main
        /// window.
        /// </summary>
        public static bool? Alert(string title, string content, bool showCancel = false)
        {
            CustomMessageDialog customMessageDialog = new CustomMessageDialog();
            customMessageDialog.CustomTitle = title;
            customMessageDialog.ContentString = content;
            customMessageDialog.OkString = LocalizationLib.GetLocalizaionString("String198");
            if (showCancel)
                customMessageDialog.CancelString = LocalizationLib.GetLocalizaionString("String166");
            else
                customMessageDialog.btCancel.Visibility = Visibility.Collapsed;
            customMessageDialog.Owner = Window.GetWindow((DependencyObject)Application.Current.MainWindow);
            return customMessageDialog.ShowDialog();
        }

        public static bool? Alert(string title, string content, Window parentWindow, bool showCancel = false)
        {

            CustomMessageDialog customMessageDialog = new CustomMessageDialog();
            customMessageDialog.CustomTitle = title;
            customMessageDialog.ContentString = content;
            customMessageDialog.OkString = LocalizationLib.GetLocalizaionString("String198");
            if (showCancel)
                customMessageDialog.CancelString = LocalizationLib.GetLocalizaionString("String166");
            else
                customMessageDialog.btCancel.Visibility = Visibility.Collapsed;
            // A null parent falls back to the main window, so the dialog still gets an owner.
            if (parentWindow == null)
                parentWindow = Window.GetWindow((DependencyObject)Application.Current.MainWindow);
            customMessageDialog.Owner = parentWindow;
            return customMessageDialog.ShowDialog();
        }

        /// <summary>
        /// Here the cancel button stays visible with the "String166" caption. OkString is used as
        /// given, with no default when it is empty, and SwitchOkCancelIndex is handed to the dialog
        /// unchanged.
        /// </summary>
        public static bool? Alert(
          string title,
          string content,
          string OkString,
          bool SwitchOkCancelIndex)
        {
            CustomMessageDialog customMessageDialog = new CustomMessageDialog();
            customMessageDialog.CustomTitle = title;
            customMessageDialog.ContentString = content;
            customMessageDialog.OkString = OkString;
            customMessageDialog.CancelString = LocalizationLib.GetLocalizaionString("String166");
            customMessageDialog.IsIndexSwitchOkCanel = SwitchOkCancelIndex;
            customMessageDialog.Owner = Window.GetWindow((DependencyObject)Application.Current.MainWindow);
            return customMessageDialog.ShowDialog();
        }

        public static async Task AlertAsync(string content)
        {
            await AlertAsync("", content, false);
        }

        /// <summary>
        /// The whole dialog is built and shown inside Dispatcher.InvokeAsync, so callers on
        /// background threads can use it. The returned task completes after the modal dialog
        /// closes, and the dialog's result is discarded.
        /// </summary>
        public static async Task AlertAsync(string title, string content, bool showCancel = false)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                CustomMessageDialog customMessageDialog = new CustomMessageDialog();
                customMessageDialog.CustomTitle = title;
                customMessageDialog.ContentString = content;
                customMessageDialog.OkString = LocalizationLib.GetLocalizaionString("String198");
                if (showCancel)
                    customMessageDialog.CancelString = LocalizationLib.GetLocalizaionString("String166");
                else
                    customMessageDialog.btCancel.Visibility = Visibility.Collapsed;
                customMessageDialog.Owner = Window.GetWindow((DependencyObject)Application.Current.MainWindow);
                customMessageDialog.ShowDialog();
            });
        }
    }

    public class SuakitCustomDialog : CustomDialog
    {
        /// <summary>
        /// Sets fixed foreground and background brushes parsed from hex color strings.
        /// </summary>
        public SuakitCustomDialog(string title = "")
        {
            SolidColorBrush solidColorBrush1 = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C9C9C9"));
            base.Foreground = (Brush)solidColorBrush1;
            SolidColorBrush solidColorBrush2 = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#3A3A3D"));
            base.Background = (Brush)solidColorBrush2;

            // A null title is unequal to string.Empty, so it is logged too, as the bare prefix.
            if (title != string.Empty)
                DalmeDor.Utility.Logger.Info("SuakitCustomDialog: " + title);
        }
    }
}
