/*
 * Holds the drawing menu's bindable state: which overlays are shown, which drawing tool is checked
 * and which interaction mode is on. Each setter stores its value and raises PropertyChanged under
 * its own name, with no equality check. No setter touches another flag, so choosing one tool or
 * mode does not clear the others; any exclusivity has to come from callers or the view. A new
 * instance starts in select mode with the label switch visible and every other flag off.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.Visibility
{
    public class DrawingMenuVisibleModel : ObservableObject
    {
        /// <summary>
        /// Overlay toggles for ROI, mask, label and crop; all start off.
        /// </summary>
        private bool _isShowRoi = false;
        private bool _isShowMask = false;
        private bool _isShowLabel = false;
        private bool _isShowCrop = false;
        
        /// <summary>
        /// Visibility of four display switches; only the label switch starts visible.
        /// </summary>
        private bool _showMapVisible = false;
        private bool _showDebugVisible = false;
        private bool _showDetectVisible = false;
        private bool _showLabelVisible = true;
        
        /// <summary>
        /// _isSelectMode starts true, so a fresh menu begins in selection rather than with a
        /// drawing tool.
        /// </summary>
        private bool _isShowPixelWise = false;
        private bool _isDetection = false;
        private bool _isSelectMode = true;
        
        /// <summary>
        /// One checked flag per shape tool; all start unchecked, matching the default select mode.
        /// </summary>
        private bool _lineIsChecked = false;
        private bool _polyLineIsChecked = false;
        private bool _rectIsChecked = false;
        private bool _ellipseIsChecked = false;
        private bool _polyGonIsChecked = false;
        private bool _magicIsChecked = false;
        
        /// <summary>
        /// Panning and result-viewing modes start off and are kept apart from the select flag.
        /// </summary>
        private bool _isPanningMode = false;
        private bool _isViewResultMode = false;
        
        /// <summary>
        /// The property is IsShowROI while its field is _isShowRoi; bindings must use the
        /// property's capitalization.
        /// </summary>
        public bool IsShowROI
		{
			get => _isShowRoi;
			set
            {
                _isShowRoi = value;
                RaisePropertyChanged(nameof(IsShowROI));
            }
        }
        
        public bool IsShowMask
		{
			get => _isShowMask;
			set
            {
                _isShowMask = value;
                RaisePropertyChanged(nameof(IsShowMask));
            }
        }
        
        public bool IsShowLabel
		{
			get => _isShowLabel;
			set
            {
                _isShowLabel = value;
                RaisePropertyChanged(nameof(IsShowLabel));
            }
        }
        
        public bool IsShowCrop
		{
			get => _isShowCrop;
			set
            {
                _isShowCrop = value;
                RaisePropertyChanged(nameof(IsShowCrop));
            }
        }

        public bool ShowMapVisible
		{
			get => _showMapVisible;
			set
			{
				_showMapVisible = value;
                RaisePropertyChanged(nameof(ShowMapVisible));
			}
		}
        
        public bool ShowDebugVisible
		{
			get => _showDebugVisible;
			set
            {
                _showDebugVisible = value;
                RaisePropertyChanged(nameof(ShowDebugVisible));
            }
        }
        
        public bool ShowDetectVisible
		{
			get => _showDetectVisible;
			set
            {
                _showDetectVisible = value;
                RaisePropertyChanged(nameof(ShowDetectVisible));
            }
        }
        
        /// <summary>
        /// Backed by a field that starts true, so this switch is visible before anything is set.
        /// </summary>
        public bool ShowLabelVisible
		{
			get => _showLabelVisible;
			set
            {
                _showLabelVisible = value;
                RaisePropertyChanged(nameof(ShowLabelVisible));
            }
        }
        
        public bool IsShowPixelWise
		{
			get => _isShowPixelWise;
			set
            {
                _isShowPixelWise = value;
                RaisePropertyChanged(nameof(IsShowPixelWise));
            }
        }
        
        public bool IsDetection
		{
			get => _isDetection;
			set
            {
                _isDetection = value;
                RaisePropertyChanged(nameof(IsDetection));
            }
        }

        public bool LineIsChecked
		{
			get => _lineIsChecked;
			set
			{
				_lineIsChecked = value;
                RaisePropertyChanged(nameof(LineIsChecked));
			}
		}

		public bool PolyLineIsChecked
		{
			get => _polyLineIsChecked;
			set
            {
                _polyLineIsChecked = value;
                RaisePropertyChanged(nameof(PolyLineIsChecked));
            }
        }

        public bool RectIsChecked
		{
			get => _rectIsChecked;
			set
            {
                _rectIsChecked = value;
                RaisePropertyChanged(nameof(RectIsChecked));
            }
        }
        
        public bool EllipseIsChecked
		{
			get => _ellipseIsChecked;
			set
            {
              _ellipseIsChecked = value;
              RaisePropertyChanged(nameof(EllipseIsChecked));
            }
        }
        
        /// <summary>
        /// The field is _polyGonIsChecked but the raised name comes from the property, so bindings
        /// use PolygonIsChecked.
        /// </summary>
        public bool PolygonIsChecked
		{
			get => _polyGonIsChecked;
			set
            {
                _polyGonIsChecked = value;
                RaisePropertyChanged(nameof(PolygonIsChecked));
            }
        }

        public bool MagicIsChecked
		{
			get => _magicIsChecked;
			set
			{
				_magicIsChecked = value;
                RaisePropertyChanged(nameof(MagicIsChecked));
			}
		}

        /// <summary>
        /// Setting this true does not clear any tool flag or IsPanningMode, so several can read
        /// true at once unless the caller resets them.
        /// </summary>
        public bool IsSelectMode
		{
			get => _isSelectMode;
			set
            {
                _isSelectMode = value;
                RaisePropertyChanged(nameof(IsSelectMode));
            }
        }
        
        public bool IsPanningMode
		{
			get => _isPanningMode;
			set
			{
				_isPanningMode = value;
                RaisePropertyChanged(nameof(IsPanningMode));
			}
		}

        /// <summary>
        /// Notifies like the rest; nothing here ties it to IsShowPixelWise or IsDetection.
        /// </summary>
        public bool IsViewResultMode
		{
			get => _isViewResultMode;
			set
			{
				_isViewResultMode = value;
                RaisePropertyChanged(nameof(IsViewResultMode));
			}
		}
    }
}
