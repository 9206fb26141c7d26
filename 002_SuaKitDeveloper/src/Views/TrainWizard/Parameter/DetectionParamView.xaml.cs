/*
 * User control code-behind that loads its XAML and exposes ParentDataContext, an object dependency
 * property defaulting to null.
 */
using CyteVel.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TrainWizard.Parameter
{
    /// <summary>
    /// DetectionParamView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DetectionParamView : UserControl
    {
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(DetectionParamView), new PropertyMetadata(null));

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        public DetectionParamView()
        {
            // Creates the elements defined in the XAML; the property is already usable before this
            // runs, because it is registered statically.
            InitializeComponent();
        }
    }
}
