// Stand-in for MahApps.Metro.Controls.Dialogs.CustomDialog: the content control the program's own dialog derives from.
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public class CustomDialog : ContentControl
    {
    }
}
