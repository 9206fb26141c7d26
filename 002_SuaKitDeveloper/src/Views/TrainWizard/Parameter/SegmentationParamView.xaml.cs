/*
 * Hosts a XAML parameter user control and exposes ParentDataContext, a bindable dependency
 * property of type object. The class itself never reads the value, so it takes effect only through
 * bindings.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using CyteVel.ViewModels.TrainWizard;

namespace CyteVel.Views.TrainWizard.Parameter
{
    /// <summary>
    /// SegmentationParamView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SegmentationParamView : UserControl
    {
        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        /// <summary>
        /// The property has no registered metadata, so its default value is null and setting it
        /// triggers no callback.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(SegmentationParamView));

        public SegmentationParamView()
        {
            InitializeComponent();
        }
    }
}
