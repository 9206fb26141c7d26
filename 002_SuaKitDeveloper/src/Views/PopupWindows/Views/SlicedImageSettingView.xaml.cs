/*
 * Shows a popup window with crop width, crop height and scale text boxes. Each text box selects
 * all of its text when it gains focus.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// SlicedImageSettingView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SlicedImageSettingView : MetroWindow
    {
        public SlicedImageSettingView()
        {
            InitializeComponent();
        }

        private void CropWidthTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // SelectAll is queued on the dispatcher rather than called at once, so it runs after
            // the focus event has finished. The two handlers below follow the same pattern.
            Dispatcher.InvokeAsync(() =>
            {
                CropWidthTextBox.SelectAll();
            });
        }

        private void CropHeightTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Dispatcher.InvokeAsync(() =>
            {
                CropHeightTextBox.SelectAll();
            });
        }

        private void ScaleValueTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Dispatcher.InvokeAsync(() =>
            {
                ScaleValueTextBox.SelectAll();
            });
        }
    }
}
