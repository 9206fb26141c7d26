using System.Windows;
using System.Windows.Controls;

using OpenCvSharp;

namespace CyteVel.Views
{
    /// <summary>
    /// ResizeView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ResizeView : UserControl
    {
        /// <summary>
        /// Construction only loads the XAML; no handlers here.
        /// </summary>
        public ResizeView()
        {
            InitializeComponent();
        }
    }
}
