/*
 * Holds bindable view-layout flags: single or multi image mode, multi-tool visibility and class
 * info display. Each setter stores the value and always raises PropertyChanged. The two image-mode
 * flags start false and are set independently, so both can be false or both true unless callers
 * keep them apart.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.Visibility
{
	public class DrawingViewVisibleModel : ObservableObject
	{
		private bool _isSingleImage;
		private bool _isMultiImage;
		private bool _multiToolVisible = false;
		private bool _isShowClassInfo = false;

		public bool IsSingleImage
		{
			get => _isSingleImage;
			set
			{
				_isSingleImage = value;
				RaisePropertyChanged(nameof(IsSingleImage));
			}
		}
		
		public bool IsMultiImage
		{
			get => _isMultiImage;
			set
			{
				_isMultiImage = value;
				RaisePropertyChanged(nameof(IsMultiImage));
			}
		}

		public bool MultiToolVisible
		{
			get => _multiToolVisible;
			set
			{
				_multiToolVisible = value;
				RaisePropertyChanged(nameof(MultiToolVisible));
			}
		}
		
		public bool IsShowClassInfo
		{
			get => _isShowClassInfo;
			set
			{
				_isShowClassInfo = value;
				RaisePropertyChanged(nameof(IsShowClassInfo));
			}
		}
	}
}
