/*
 * Collects the choices for an export: whether to write the original images, images grouped by
 * label or by detection, label, detection and mask outputs as images or JSON, and sliced images.
 * Every flag starts false. Each setter stores the value and raises a change notice on every
 * assignment, even when the value is unchanged, so bound views always refresh. No flag depends on
 * another here, and combinations are left to whatever reads the model.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class ExportImageModel : ObservableObject
    {
        private bool _isOriginal;
        private bool _isImagesByLabel;
        private bool _isImagesByDetect;
        private bool _isLabel;
        private bool _isDetect;
        private bool _isMask;
        /// <summary>
        /// The three Json flags are independent of their image counterparts, so JSON output for
        /// labels can be requested without the label images.
        /// </summary>
        private bool _isLabelJson;
        private bool _isDetectJson;
        private bool _isMaskJson;
        /// <summary>
        /// Backs IsSlicedImages. The field and property names differ, but the notice uses the
        /// property name, so bindings to IsSlicedImages update.
        /// </summary>
        private bool _isRunSlice;

        public bool IsOriginal
        {
            get { return _isOriginal; }
            set
            {
                _isOriginal = value;
                RaisePropertyChanged("IsOriginal");
            }
        }
        public bool IsImagesByLabel
        {
            get { return _isImagesByLabel; }
            set
            {
                _isImagesByLabel = value;
                RaisePropertyChanged("IsImagesByLabel");
            }
        }
        public bool IsImagesByDetect
        {
            get { return _isImagesByDetect; }
            set
            {
                _isImagesByDetect = value;
                RaisePropertyChanged("IsImagesByDetect");
            }
        }
        public bool IsLabel
        {
            get { return _isLabel; }
            set
            {
                _isLabel = value;
                RaisePropertyChanged("IsLabel");
            }
        }
        public bool IsDetect
        {
            get { return _isDetect; }
            set
            {
                _isDetect = value;
                RaisePropertyChanged("IsDetect");
            }
        }
        public bool IsMask
        {
            get { return _isMask; }
            set
            {
                _isMask = value;
                RaisePropertyChanged("IsMask");
            }
        }
        public bool IsLabelJson
        {
            get { return _isLabelJson; }
            set
            {
                _isLabelJson = value;
                RaisePropertyChanged("IsLabelJson");
            }
        }
        public bool IsDetectJson
        {
            get { return _isDetectJson; }
            set
            {
                _isDetectJson = value;
                RaisePropertyChanged("IsDetectJson");
            }
        }
        public bool IsMaskJson
        {
            get { return _isMaskJson; }
            set
            {
                _isMaskJson = value;
                RaisePropertyChanged("IsMaskJson");
            }
        }
        public bool IsSlicedImages
        {
            get { return _isRunSlice; }
            set
            {
                _isRunSlice = value;
                RaisePropertyChanged("IsSlicedImages");
            }
        }
    }
}
