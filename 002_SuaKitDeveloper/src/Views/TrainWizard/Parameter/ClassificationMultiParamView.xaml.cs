/*
 * Loads this control's XAML and declares ParentDataContext, an object-typed dependency property
 * that bindings in markup can target.
 */
using CyteVel.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TrainWizard.Parameter
{
    /// <summary>
    /// ClassificationMultiParamView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ClassificationMultiParamView : UserControl
    {
        /// <summary>
        /// PropertyMetadata(null) makes null the default and attaches no change callback, so
        /// setting the value runs no code in this class.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(ClassificationMultiParamView), new PropertyMetadata(null));

        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }

        public ClassificationMultiParamView()
        {
            InitializeComponent();
        }
    }
}
