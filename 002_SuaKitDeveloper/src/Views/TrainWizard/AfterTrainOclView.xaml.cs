/*
 * Loads the control's XAML and adds one bindable ParentDataContext property that can hold any
 * object.
 */
using TalmeVo.Localization;
using System.Windows;

namespace CyteVel.Views.TrainWizard
{
    /// <summary>
    /// AfterTrainOclView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AfterTrainOclView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Registering it as a dependency property lets XAML bindings and styles set it; with no
        /// value set it stays null.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(AfterTrainOclView), new PropertyMetadata(null));

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }
        public AfterTrainOclView()
        {
            InitializeComponent();
        }
    }
}
