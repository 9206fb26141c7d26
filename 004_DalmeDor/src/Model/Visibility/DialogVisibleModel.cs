/*
 * Holds one bindable flag per dialog or panel, all starting false, so a view can show or hide each
 * one by binding to these properties. Every setter stores the value and then raises
 * PropertyChanged under its own name with no equality check, so assigning the same value still
 * notifies listeners. The flags are independent: no setter changes another flag, so keeping only
 * one dialog open at a time is left to the callers.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.Visibility
{
    public class DialogVisibleModel : ObservableObject
    {
        private bool _isProcessVisible = false;
        private bool _isMultiLoadVisible = false;
        private bool _isComparisonLoadVisible = false;
        private bool _isAutoSetVisible = false;
        private bool _isSetByFileNameVisible = false;
        private bool _isExportImageVisible = false;
        private bool _isImportDataVisible = false;
        private bool _isLabelingByFileName = false;

        private bool _isLabelNoise = false;
        
        /// <summary>
        /// nameof keeps the raised name in step with the property if it is renamed; a mismatched
        /// string would leave bindings showing the old value.
        /// </summary>
        public bool IsProcessVisible
		{
			get => _isProcessVisible;
			set
            {
                _isProcessVisible = value;
                RaisePropertyChanged(nameof(IsProcessVisible));
            }
        }
        
        public bool IsMultiLoadVisible
		{
			get => _isMultiLoadVisible;
			set
            {
                _isMultiLoadVisible = value;
                RaisePropertyChanged(nameof(IsMultiLoadVisible));
            }
        }
        
        public bool IsComparisonLoadVisible
		{
			get => _isComparisonLoadVisible;
			set
            {
                _isComparisonLoadVisible = value;
                RaisePropertyChanged(nameof(IsComparisonLoadVisible));
            }
        }

        public bool IsAutoSetVisible
		{
			get => _isAutoSetVisible;
			set
            {
                _isAutoSetVisible = value;
                RaisePropertyChanged(nameof(IsAutoSetVisible));
            }
        }

        public bool IsSetByFileNameVisible
		{
			get => _isSetByFileNameVisible;
			set
            {
                _isSetByFileNameVisible = value;
                RaisePropertyChanged(nameof(IsSetByFileNameVisible));
            }
        }

        public bool IsExportImageVisible
		{
			get => _isExportImageVisible;
			set
            {
                _isExportImageVisible = value;
                RaisePropertyChanged(nameof(IsExportImageVisible));
            }
        }

        public bool IsImportDataVisible
		{
			get => _isImportDataVisible;
			set
            {
                _isImportDataVisible = value;
                RaisePropertyChanged(nameof(IsImportDataVisible));
            }
        }

        /// <summary>
        /// This flag has no Visible suffix, unlike its neighbours, so bindings must use this exact
        /// name.
        /// </summary>
        public bool IsLabelingByFileName
		{
			get => _isLabelingByFileName;
			set
            {
                _isLabelingByFileName = value;
                RaisePropertyChanged(nameof(IsLabelingByFileName));
            }
        }
        
        public bool IsLabelNoise
		{
			get => _isLabelNoise;
			set
            {
                _isLabelNoise = value;
                RaisePropertyChanged(nameof(IsLabelNoise));
            }
        }
    }
}
