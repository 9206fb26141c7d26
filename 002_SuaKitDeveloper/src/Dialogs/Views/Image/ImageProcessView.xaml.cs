using System.Windows.Controls;

namespace CyteVel.Dialogs.Views.Image
{
    /// <summary>
    /// ImageProcessView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImageProcessView : UserControl
    {
        #region Constructor
        /// <summary>
        /// Only loads the XAML. This view has no logic of its own.
        /// </summary>
        public ImageProcessView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
