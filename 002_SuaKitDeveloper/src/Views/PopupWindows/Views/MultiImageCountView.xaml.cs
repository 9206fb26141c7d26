/*
 * Shows a popup window that blocks typed input unless it is made only of the digits 0 to 9.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace CyteVel.Views.PopupWindows.Views
{
    /// <summary>
    /// MultiImageCountView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MultiImageCountView : MetroWindow
    {
        public MultiImageCountView()
        {
            InitializeComponent();
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // Any non-digit, as in "4a", marks the input handled, so the text box drops it; "42"
            // passes through.
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
