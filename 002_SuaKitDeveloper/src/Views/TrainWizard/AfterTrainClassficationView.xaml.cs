/*
 * User control code-behind that only loads its XAML and exposes ParentDataContext, a dependency
 * property of type object that markup can bind.
 */
using System.Windows;

namespace CyteVel.Views.TrainWizard
{
    /// <summary>
    /// AfterTrainClassficationView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AfterTrainClassficationView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The default is null, so the property reads null until a binding or setter gives it a
        /// value.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(AfterTrainClassficationView), new PropertyMetadata(null));

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        public AfterTrainClassficationView()
        {
            InitializeComponent();
        }
    }
}
