/*
 * Loads the control's XAML and carries one bindable property, ParentDataContext, typed as object
 * and null by default.
 */
using CyteVel.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TrainWizard.Parameter
{
    /// <summary>
    /// SegmentationICParamView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SegmentationICParamView : UserControl
    {
        /// <summary>
        /// Static registration happens once for the type, so every instance shares this identifier
        /// while each instance keeps its own value.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(SegmentationICParamView), new PropertyMetadata(null));

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        public SegmentationICParamView()
        {
            InitializeComponent();
        }
    }
}
