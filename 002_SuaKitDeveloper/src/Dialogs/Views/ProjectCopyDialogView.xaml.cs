/*
 * Dialog that collects a project name and parent folder for a copy and accepts them only when both
 * are filled, the path sizes fit and no folder of that name exists yet. Browse fills the location
 * box from a folder picker; OK runs the checks in order, and at the first failure shows a warning
 * and leaves the dialog open.
 */
using TalmeVo.Localization;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace CyteVel.Dialogs.Views
{
    /// <summary>
    /// ProjectCopyDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProjectCopyDialogView : MahApps.Metro.Controls.MetroWindow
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



        public ProjectCopyDialogView()
        {
            InitializeComponent();
        }



        #region override method

        #endregion

        #region delegate method

        private void BtOk_Click(object sender, RoutedEventArgs e)
        {
            #region 텍스트 입력요청 경고
            //프로젝 명, 폴더 경로가 비었을 경우
            if (string.IsNullOrEmpty(tbProjectName.Text) || string.IsNullOrEmpty(tbProjectLocation.Text))
            {
                DialogHelper.Instance.ShowWarning((int)EnumDialogList.TXT_PROJECTFORMLEAK);
                return;
            }

            //경로 길이가 제한을 초과하는지 검사
            int fullPathLength = Path.Combine(tbProjectLocation.Text, tbProjectName.Text).Length;
            // Name length padded by 20; e.g. location C:\Proj and name Demo give a combined path
            // of 12 characters, 4 + 20 = 24, and a total of 36, which passes.
            int maxPathLength = tbProjectName.Text.Length + 20;

            // Rejects totals above 150, and any name longer than 80 characters, since that pushes
            // the padded value past 100.
            if (fullPathLength + maxPathLength > 150 || maxPathLength > 100)
            {
                // The message receives the total and how far it exceeds 150.
                DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String2099"), fullPathLength + maxPathLength, fullPathLength + maxPathLength - 150));
                return;
            }

            DirectoryInfo dir = new DirectoryInfo(tbProjectLocation.Text + "\\" + tbProjectName.Text);
            //같은 이름의 프로젝트 폴더가 이미 있을 경우
            if (dir.Exists)
            {
                DialogHelper.Instance.ShowWarning((int)EnumDialogList.TXT_ISEXIST_PROJECTNAME);
                return;
            }
            #endregion

            DialogResult = true;
            Close();
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            string folderPath = DialogHelper.Instance.SetProjectLocation(tbProjectLocation.Text);

            // An empty result from the picker leaves the current location unchanged.
            if (!string.IsNullOrEmpty(folderPath))
            {
                tbProjectLocation.Text = folderPath;
            }
        }
    }


}
