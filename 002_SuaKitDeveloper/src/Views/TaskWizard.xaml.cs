using System.Windows.Controls;

namespace CyteVel.Views
{
    /// <summary>
    /// TaskWizard.xaml: the train / evaluate wizard of the Model Center (DataContext = ModelCenterViewModel).
    /// </summary>
    public partial class TaskWizard : UserControl
    {
        /// <summary>
        /// Construction only loads the XAML.
        /// </summary>
        public TaskWizard()
        {
            InitializeComponent();
        }
    }
}
