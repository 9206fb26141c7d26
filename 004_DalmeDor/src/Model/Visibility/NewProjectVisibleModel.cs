/*
 * Holds the new-project form's bindable choices: a task kind (classification, segmentation,
 * detection, one-class learning), an image input mode (single, comparison, multi) and a font size.
 * Every setter stores its value and raises PropertyChanged with no equality check. All choice
 * flags start false and none clears another, so the form opens with nothing selected and picking
 * one option leaves the rest as they were unless the view or caller resets them.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.Visibility
{
    public class NewProjectVisibleModel : ObservableObject
    {
        /// <summary>
        /// Task kinds are separate booleans rather than one enum, so several can be true at once.
        /// </summary>
        private bool _isClassification = false;
        private bool _isSegmentation = false;
        private bool _isDetection = false;
        private bool _isOneClassLearning = false;
        
        private bool _isSingleImage = false;
        private bool _isComparisonImage = false;
        private bool _isMultiImage = false;
        /// <summary>
        /// _fontSize stays zero until assigned, so a view bound to FontSize reads zero before the
        /// first set.
        /// </summary>
        private int _fontSize;

        public bool IsClassification
		{
			get => _isClassification;
			set
            {
                _isClassification = value;
                RaisePropertyChanged(nameof(IsClassification));
            }
        }
        
        public bool IsSegmentation
		{
			get => _isSegmentation;
			set
            {
                _isSegmentation = value;
                RaisePropertyChanged(nameof(IsSegmentation));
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
        
        public bool IsOneClassLearning
		{
			get => _isOneClassLearning;
			set
            {
                _isOneClassLearning = value;
                RaisePropertyChanged(nameof(IsOneClassLearning));
            }
        }
        
        public bool IsSingleImage
		{
			get => _isSingleImage;
			set
            {
                _isSingleImage = value;
                RaisePropertyChanged(nameof(IsSingleImage));
            }
        }
        
        public bool IsComparisonImage
		{
			get => _isComparisonImage;
			set
            {
                _isComparisonImage = value;
                RaisePropertyChanged(nameof(IsComparisonImage));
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

        public int FontSize
		{
			get => _fontSize;
			set
			{
				_fontSize = value;
				RaisePropertyChanged(nameof(FontSize));
			}
		}
    }
}
