/*
 * Loads its XAML and carries a bindable ParentDataContext property of type object, null until set.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TrainWizard
{
    /// <summary>
    /// ClassWeightView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ClassWeightView : UserControl
    {
        /// <summary>
        /// The property is registered with this class as owner, so it is separate from the
        /// same-named property on other controls.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(ClassWeightView), new PropertyMetadata(null));

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        public ClassWeightView()
        {
            InitializeComponent();
        }
    }
}
