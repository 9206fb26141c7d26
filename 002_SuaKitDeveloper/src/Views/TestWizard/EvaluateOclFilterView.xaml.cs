/*
 * Hosts a XAML user control that adds a single object-typed dependency property,
 * ParentDataContext, to what InitializeComponent builds. The class never reads the property, so it
 * serves only as a binding endpoint.
 */
using MahApps.Metro.Controls;
using DalmeDor.Utility;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TestWizard
{
    /// <summary>
    /// EvaluateOclFilterView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EvaluateOclFilterView : UserControl
    {
        public EvaluateOclFilterView()
        {
            InitializeComponent();
        }

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        /// <summary>
        /// The name string passed to Register must match the CLR property name, or XAML bindings
        /// will not resolve through the wrapper.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(EvaluateOclFilterView));
    }
}
