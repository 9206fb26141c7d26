/*
 * Describes one search filter condition for binding: its filter type, how it joins other
 * conditions (AND by default), the search text and typed value slots. Each instance gets a
 * sequential ID from a static counter shared by every instance. The observable properties raise
 * PropertyChanged when set.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class SearchFilterModel : ObservableObject
    {
        #region Declaration.
        /// <summary>
        /// Shared by all instances and never reset here, so the first filter gets ID 0 and the next
        /// gets 1; past uint.MaxValue the counter wraps to 0 under the default unchecked context.
        /// </summary>
        private static uint _id;
        public uint ID { get; private set; }

        private SearchFilterTypes _filterType;
        public SearchFilterTypes FilterType
        {
            get => _filterType;
            set
            {
                _filterType = value;
                RaisePropertyChanged(nameof(FilterType));
            }
        }

        private FilterOperatorTypes _operatorType;
        public FilterOperatorTypes OperatorType
        {
            get => _operatorType;
            set
            {
                _operatorType = value;
                RaisePropertyChanged(nameof(OperatorType));
            }
        }

        /// <summary>
        /// Holds FilterType as its integer value; the constructor sets both, but later FilterType
        /// changes do not update this property.
        /// </summary>
        private int _filterTypeIndex;
        public int FilterTypeIndex
        {
            get => _filterTypeIndex;
            set
            {
                _filterTypeIndex = value;
                RaisePropertyChanged(nameof(FilterTypeIndex));
            }
        }

        private string _searchText = string.Empty;
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        /// <summary>
        /// StringValue, NumberValue and DoubleValue are plain auto-properties that raise no
        /// notification, and the constructor leaves them at their defaults.
        /// </summary>
        public string StringValue { get; set; }

        public int NumberValue { get; set; }

        public double DoubleValue { get; set; }
        
        private bool _isEnabledSearchText;

        /// <summary>
        /// FilterTypes에 따라서 SearchText로 검색할것인지 설정.
        /// </summary>
        public bool IsEnabledSearchText
        {
            get => _isEnabledSearchText;
            set
            {
                _isEnabledSearchText = value;
                RaisePropertyChanged(nameof(IsEnabledSearchText));
            }
        }

        private bool _isFocused;
        /// <summary>
        /// 필터 체크박스의 포커스 상태를 외부에서 가져가기 위한 속성 변수.
        /// </summary>
        public bool IsFocused
        {
            get { return _isFocused; }
            set
            {
                _isFocused = value;
                RaisePropertyChanged(nameof(IsFocused));
            }
        }
        #endregion

        public SearchFilterModel(SearchFilterTypes filterType, string searchText, FilterOperatorTypes operatorType = FilterOperatorTypes.AND)
        {
            ID = _id++;

            FilterTypeIndex = (int)filterType;
            FilterType = filterType;
            OperatorType = operatorType;
            SearchText = searchText;
        }
    }

    
}
