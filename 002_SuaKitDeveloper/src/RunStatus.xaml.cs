using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace CyteVel
{
    /// <summary>
    /// 작업 결과(실패 개수 등)를 알리는 팝업. 제목, 내용, 상태 아이콘을 받는다.
    /// </summary>
    public partial class RunStatus : MetroWindow
    {
        public RunStatus(string content, string title, Brush statusIcon)
        {
            InitializeComponent();
            // The main window must already exist; the popup is owned by it.
            Owner = Application.Current.MainWindow;
            Title = title;
            message.Text = content;
            icon.Fill = statusIcon;
        }
    }
}
