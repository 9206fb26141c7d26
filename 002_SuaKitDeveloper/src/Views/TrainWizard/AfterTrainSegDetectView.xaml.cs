/*
 * Code-behind for a user control that only loads its XAML and carries an object-typed
 * ParentDataContext dependency property.
 */
using System.Windows;

namespace CyteVel.Views.TrainWizard
{
    /// <summary>
    /// AfterTrainSegDetectView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AfterTrainSegDetectView : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(AfterTrainSegDetectView), new PropertyMetadata(null));

        public object ParentDataContext
        {
            // Bindings set the value through SetValue directly, not through this wrapper, so logic
            // added here would not run for them.
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }
        public AfterTrainSegDetectView()
        {
            InitializeComponent();
        }
    }
}
