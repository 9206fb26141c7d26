/*
 * User control code-behind that loads its markup and offers ParentDataContext, a dependency
 * property accepting any object with a null default.
 */
using System.Windows;
using System.Windows.Controls;
using CyteVel.ViewModels;
using TalmeVo.Localization;

namespace CyteVel.Views.TrainWizard
{
    /// <summary>
    /// AugmentationView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AugmentationView : UserControl
    {
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(AugmentationView), new PropertyMetadata(null));

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }
        public AugmentationView()
        {
            // InitializeComponent builds the elements declared in the XAML; the control stays
            // empty without this call.
            InitializeComponent();
        }
    }
}
