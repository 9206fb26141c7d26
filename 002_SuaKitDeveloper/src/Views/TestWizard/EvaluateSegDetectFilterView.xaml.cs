/*
 * Hosts a XAML user control that builds its tree and exposes ParentDataContext, a bindable
 * object-typed dependency property. The class does nothing with the value itself, so any effect
 * comes from bindings that target or read it.
 */
using MahApps.Metro.Controls;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TestWizard
{
    /// <summary>
    /// EvaluateSegDetectFilterView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EvaluateSegDetectFilterView : UserControl
    {

        public EvaluateSegDetectFilterView()
        {
            InitializeComponent();
        }

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        /// <summary>
        /// WPF bindings call GetValue and SetValue directly and bypass the CLR wrapper above, so
        /// any logic added to that wrapper would be skipped.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(EvaluateSegDetectFilterView));
    }
}
