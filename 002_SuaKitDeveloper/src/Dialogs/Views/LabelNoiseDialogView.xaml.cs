/*
 * Code-behind for a user control rather than a window, so it has no DialogResult or Close of its
 * own and must sit inside another element; the constructor only loads its XAML.
 */
using TalmeVo.Localization;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// LabelNoiseDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelNoiseDialogView : UserControl
    {
        #region value
        #endregion
        #region property

        #endregion
        #region command

        #endregion


        #region method
        #endregion

        #region event

        #endregion

        public LabelNoiseDialogView()
        {
            InitializeComponent();
        }

        #region override method

        #endregion

        #region delegate method

        #endregion
    }
}
