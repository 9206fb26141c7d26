using System.Windows;
using System.Windows.Controls;

namespace DalmeDor.Extensions
{
    /// <summary>
    /// A name for a DataGridColumn (a column is no FrameworkElement, so x:Name can't be read back).
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// The default is an empty string, so GetName returns "" and not null for a column whose
        /// Name was never set.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("Name", typeof(string), typeof(DataGridHelper), new PropertyMetadata(string.Empty));

        public static string GetName(DataGridColumn column) => (string)column.GetValue(NameProperty);

        public static void SetName(DataGridColumn column, string value) => column.SetValue(NameProperty, value);
    }
}
