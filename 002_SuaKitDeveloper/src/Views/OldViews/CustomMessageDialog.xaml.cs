/*
 * Modal message window whose text and button captions are set through properties that write
 * straight to the named controls. OK closes it with a true result, the extra button closes it
 * without setting a result, and an empty extra caption hides that button.
 */
using System.Windows;

namespace CyteVel.Views.OldViews
{
    /// <summary>
    /// The old message box of OldDialogHelper: a title, a text and OK / extra / Cancel buttons. OK gives true, Cancel false.
    /// </summary>
    public partial class CustomMessageDialog : Window
    {
        public CustomMessageDialog()
        {
            InitializeComponent();
        }

        public string CustomTitle { get => Title; set => Title = value; }

        public string ContentString { get => tbContent.Text; set => tbContent.Text = value; }

        public string OkString { get => btOk.Content as string; set => btOk.Content = value; }

        public string CancelString { get => btCancel.Content as string; set => btCancel.Content = value; }

        public string ExtraString
        {
            get => btExtra.Content as string;
            set
            {
                btExtra.Content = value;
                // An empty or null caption collapses the extra button, so a two-button dialog
                // needs no other setting.
                btExtra.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>Puts OK after Cancel.</summary>
        public bool IsIndexSwitchOkCanel
        {
            get => spButtons.Children.IndexOf(btOk) > spButtons.Children.IndexOf(btCancel);
            set
            {
                spButtons.Children.Remove(btOk);
                // OK is removed first, so Count is the number of remaining buttons. True appends
                // OK last, after every other button and not only after Cancel; false puts it
                // first.
                spButtons.Children.Insert(value ? spButtons.Children.Count : 0, btOk);
            }
        }

        private void OnOk(object sender, RoutedEventArgs e) => DialogResult = true;

        private void OnExtra(object sender, RoutedEventArgs e) => Close();
    }
}
