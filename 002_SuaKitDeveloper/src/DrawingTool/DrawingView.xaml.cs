using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Zoombox;

namespace CyteVel.DrawingTool
{
	/// <summary>
	/// DrawingView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class DrawingView : UserControl
	{
		public DrawingView()
		{
			InitializeComponent();

		}

		#region ### Event Function ###
		/// <summary>
		/// Zoombox를 보여지는 Width 길이로 보정
		/// </summary>
		private void Zoombox_Loaded(object sender, RoutedEventArgs e)
		{
			// The handler assumes its sender is a Zoombox.
			Zoombox zoombox = sender as Zoombox;
			// Fit first so the content fills the visible width, then hide the viewfinder and block
			// mouse input so that view stays fixed.
			zoombox.FitToBounds();
			//줌박스 확대 화면 숨김
			zoombox.ViewFinder.Visibility = Visibility.Hidden;
			//마우스 드래그 불가
			zoombox.IsHitTestVisible = false;
		}

		/// <summary>
		/// 드로잉 패널 클릭시 포커스 주기
		/// </summary>
		private void WorkZoomBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Clicking the zoom area gives keyboard focus to the drawing panel.
			SingleDrawPanel.Focus();
		}
		#endregion
	}
}
