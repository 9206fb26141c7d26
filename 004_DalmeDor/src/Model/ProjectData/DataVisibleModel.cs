/*
 * Holds the on/off flags that say which layers of an image are shown. Mask, label and result start
 * on; probability, uncertainty, visual debug, score map, contours and guides start off.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class DataVisibleModel : ObservableObject
    {
        private bool _isContainMask = true;
        /// <summary>
        /// These setters pass the property name as a string literal rather than nameof, so renaming
        /// a property here also means editing its string, or bindings stop updating.
        /// </summary>
        public bool IsContainMask { get => _isContainMask; set { _isContainMask = value; RaisePropertyChanged("IsContainMask"); } }

        private bool _isContainLabel = true;
        public bool IsContainLabel { get => _isContainLabel; set { _isContainLabel = value; RaisePropertyChanged("IsContainLabel"); } }

        private bool _isContainResult = true;
        public bool IsContainResult { get => _isContainResult; set { _isContainResult = value; RaisePropertyChanged("IsContainResult"); } }

        private bool _isContainProbMap;
        public bool IsContainProbMap { get => _isContainProbMap; set { _isContainProbMap = value; RaisePropertyChanged("IsContainProbMap"); } }

        private bool _isContainUnMap;
        public bool IsContainUnMap { get => _isContainUnMap; set { _isContainUnMap = value; RaisePropertyChanged("IsContainUnMap"); } }

        private bool _isContainVisualDebug;
        public bool IsContainVisualDebug { get => _isContainVisualDebug; set { _isContainVisualDebug = value; RaisePropertyChanged("IsContainVisualDebug"); } }

        private bool _isContainScoreMap;
        public bool IsContainScoreMap { get => _isContainScoreMap; set { _isContainScoreMap = value; RaisePropertyChanged("IsContainScoreMap"); } }

        private bool _isContainContours;
        public bool IsContainContours { get => _isContainContours; set { _isContainContours = value; RaisePropertyChanged("IsContainContours"); } }

        private bool _isContainGuides;
        public bool IsContainGuides { get => _isContainGuides; set { _isContainGuides = value; RaisePropertyChanged("IsContainGuides"); } }
    }
}
