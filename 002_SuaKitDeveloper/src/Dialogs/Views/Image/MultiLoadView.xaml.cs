/*
 * Code-behind for a user control whose only work is loading its XAML layout through
 * InitializeComponent in its constructor.
 */
using System.Windows.Controls;
using DalmeDor.Model.ProjectData;
using CyteVel.Dialogs.ViewModels.Image;


namespace CyteVel.Dialogs.Views.Image
{
    /// <summary>
    /// MultiLoadView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MultiLoadView : UserControl
    {
        #region Constructor
        public MultiLoadView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
