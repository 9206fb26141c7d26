/*
 * Hosts a XAML user control that builds its tree and adds ParentDataContext, an object-typed
 * dependency property. The class never reads the property, so its value only travels through
 * bindings.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CyteVel.Views.TestWizard
{
    /// <summary>
    /// ProjectInfoView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProjectInfoView : UserControl
    {
        public ProjectInfoView()
        {
            InitializeComponent();
        }
        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        /// <summary>
        /// The property is registered with no metadata, so it starts as null and raises no
        /// property-changed callback.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(ProjectInfoView));
    }
}
