/*
 * A model-selection step whose code shows col_Debugger only while a text block is visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TestWizard
{
    /// <summary>
    /// SelectModelView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectModelView : UserControl
    {
        public SelectModelView()
        {
            InitializeComponent();
        }

        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue holds the new IsVisible value; Collapsed, unlike Hidden, also gives up
            // layout space.
            if ((bool)e.NewValue)
                col_Debugger.Visibility = Visibility.Visible;
            else
                col_Debugger.Visibility = Visibility.Collapsed;
        }
    }
}
