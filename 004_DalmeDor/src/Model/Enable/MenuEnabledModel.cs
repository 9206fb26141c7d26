/*
 * Bindable enable flags that decide which menu commands and popups can be used. The three flags
 * for new, open and editing GPUs start as true, and every other flag starts as false. Each setter
 * raises PropertyChanged under the public property's name.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.Enable
{
    public class MenuEnabledModel : ObservableObject
    {
        #region Members
        /// <summary>
        /// New and open are enabled from the start. Save, save-all, save-as, copy, class edit, auto
        /// set, model popup and report stay disabled until code sets them.
        /// </summary>
        private bool _isNewMenu = true;
        private bool _isOpenMenu = true;
        private bool _isSaveMenu;
        private bool _isEnabledSaveAllMenu;
        private bool _isSaveAsMenu;
        private bool _isEnabledCopyMenu;
        private bool _isClassEditPopup;
        private bool _isAutoSet;
        private bool _isModelPopup;
        private bool _isReport;
        private bool _IsEnabledEditGPUs = true;

        #endregion

        #region Properties
        /// <summary>
        /// Public names add an IsEnabled prefix that most backing fields lack. For example,
        /// IsEnabledNewMenu is stored in _isNewMenu, so bindings must use the property names.
        /// </summary>
        public bool IsEnabledNewMenu { get => _isNewMenu; set { _isNewMenu = value; RaisePropertyChanged(nameof(IsEnabledNewMenu)); } }
        public bool IsEnabledOpenMenu { get => _isOpenMenu; set { _isOpenMenu = value; RaisePropertyChanged(nameof(IsEnabledOpenMenu)); } }

        public bool IsEnabledSaveMenu { get => _isSaveMenu; set { _isSaveMenu = value; RaisePropertyChanged(nameof(IsEnabledSaveMenu)); } }
        public bool IsEnabledSaveAllMenu { get => _isEnabledSaveAllMenu; set { _isEnabledSaveAllMenu = value; RaisePropertyChanged(nameof(IsEnabledSaveAllMenu)); } }
        public bool IsEnabledSaveAsMenu { get => _isSaveAsMenu; set { _isSaveAsMenu = value; RaisePropertyChanged(nameof(IsEnabledSaveAsMenu)); } }

        public bool IsEnabledCopyMenu { get => _isEnabledCopyMenu; set { _isEnabledCopyMenu = value; RaisePropertyChanged(nameof(IsEnabledCopyMenu)); } }

        public bool IsEnabledClassEditPopup { get => _isClassEditPopup; set { _isClassEditPopup = value; RaisePropertyChanged(nameof(IsEnabledClassEditPopup)); } }
        public bool IsEnabledAutoSet { get => _isAutoSet; set { _isAutoSet = value; RaisePropertyChanged(nameof(IsEnabledAutoSet)); } }
        public bool IsEnabledModelPopup { get => _isModelPopup; set { _isModelPopup = value; RaisePropertyChanged(nameof(IsEnabledModelPopup)); } }
        public bool IsEnabledReport { get => _isReport; set { _isReport = value; RaisePropertyChanged(nameof(IsEnabledReport)); } }

        /// <summary>
        /// GPU editing starts enabled, like the new and open menus.
        /// </summary>
        public bool IsEnabledEditGPUs { get => _IsEnabledEditGPUs; set { _IsEnabledEditGPUs = value; RaisePropertyChanged(nameof(IsEnabledEditGPUs)); } }
        #endregion
    }
}
