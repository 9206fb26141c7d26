/*
 * A user control whose code only adds a bindable ParentDataContext property, so an enclosing view
 * can pass in an outside data context.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Views.TaskManager.SelectedTasks
{
    /// <summary>
    /// SelectedDoneTask.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectedDoneTask : UserControl
    {
        public object ParentDataContext
        {
            get { return (object)GetValue(ParentDataContextProperty); }
            set { SetValue(ParentDataContextProperty, value); }
        }
        /// <summary>
        /// Registered without metadata, so the value starts as null and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty ParentDataContextProperty =
            DependencyProperty.Register("ParentDataContext", typeof(object), typeof(SelectedDoneTask));


        public SelectedDoneTask()
        {
            InitializeComponent();
        }
    }
}
