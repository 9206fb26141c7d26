/*
 * Code-behind for a Metro-styled window whose constructor only loads the XAML layout; its value
 * and override regions are empty, so it adds no logic of its own.
 */
using TalmeVo.Localization;
using System.Windows;
using System.Windows.Controls;

namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// ImageMemoDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImageMemoDialogView : MahApps.Metro.Controls.MetroWindow
    {
        #region value

        #endregion
        
        public ImageMemoDialogView()
        {
            InitializeComponent();
        }

        #region override method


        #endregion

     
    }

}
