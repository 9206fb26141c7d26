/*
 * Holds the settings for post-evaluation filtering as bindable state: an on/off switch, a set
 * type, a filter mode, a window size choice, per-class filters, and minimum defect width and
 * height. Every setter stores the value and raises PropertyChanged for that property, even when
 * the value is unchanged, so bound views refresh on each assignment. Clone makes an independent
 * copy by round-tripping the object through Json.NET, so only serialized properties carry over.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalmeDor.Model.Evaluate
{
    public class AfterEvaluateFilterModel : ObservableObject, ICloneable
    {
        private bool _IsAfterEvaluate;
        /// <summary>
        /// 후처리 사용유무 
        /// </summary>
        public bool IsAfterEvaluate
        {
            get => _IsAfterEvaluate;
            set
            {
                _IsAfterEvaluate = value;
                RaisePropertyChanged(nameof(IsAfterEvaluate));
            }
        }

        private EvaluateSetTypes _AfterEvaluateSet;
        /// <summary>
        /// 평가 제외 세트 타입
        /// </summary>
        public EvaluateSetTypes AfterEvaluateSet
        {
            get => _AfterEvaluateSet;
            set
            {
                _AfterEvaluateSet = value;
                RaisePropertyChanged(nameof(AfterEvaluateSet));
            }
        }

        private EvaluateFilterModes _FilterMode;
        /// <summary>
        /// 필터 모드
        /// </summary>
        public EvaluateFilterModes FilterMode
        {
            get => _FilterMode;
            set
            {
                _FilterMode = value;
                RaisePropertyChanged(nameof(FilterMode));
            }
        }

        /// <summary>
        /// Its property is marked JsonIgnore, so this list is never saved or copied by Clone. A
        /// clone always starts with these two default entries, whatever list the source held.
        /// </summary>
        private List<string> _WindowSizeList = new List<string>()
        {
            "16x16", "32x32"
        };
        [JsonIgnore]
        public List<string> WindowSizeList
        {
            get => _WindowSizeList;
            set
            {
                _WindowSizeList = value;
                RaisePropertyChanged(nameof(WindowSizeList));
            }
        }

        /// <summary>
        /// Defaults to 1 and, unlike WindowSizeList, is serialized. The setter does no range check
        /// against the list's count.
        /// </summary>
        private int _WindowSizeIndex = 1;
        public int WindowSizeIndex
        {
            get => _WindowSizeIndex;
            set
            {
                _WindowSizeIndex = value;
                RaisePropertyChanged(nameof(WindowSizeIndex));
            }
        }


        /// <summary>
        /// A clone gets a fresh collection filled with freshly deserialized items, so editing a
        /// cloned filter leaves the source's filters untouched.
        /// </summary>
        private ObservableCollection<EvaluateClassFilterModel> _ClassFilters = new ObservableCollection<EvaluateClassFilterModel>();
        public ObservableCollection<EvaluateClassFilterModel> ClassFilters
        {
            get => _ClassFilters;
            set
            {
                _ClassFilters = value;
                RaisePropertyChanged(nameof(ClassFilters));
            }
        }

        private int _MinWidth;
        /// <summary>
        /// 결함 최소 사이즈 (width)
        /// </summary>
        public int MinWidth
        {
            get => _MinWidth;
            set
            {
                _MinWidth = value;
                RaisePropertyChanged(nameof(MinWidth));
            }
        }

        private int _MinHeight;
        /// <summary>
        /// 결함 최소 사이즈 (height)
        /// </summary>
        public int MinHeight
        {
            get => _MinHeight;
            set
            {
                _MinHeight = value;
                RaisePropertyChanged(nameof(MinHeight));
            }
        }

        /// <summary>
        /// Still serialized, so it survives saving and Clone. Any other code that uses the property
        /// gets an obsolete-member compiler warning.
        /// </summary>
        private double _Threshold = 0.01;
        [Obsolete("기존 기획엔 있던 속성으로 추후 사용될 수 있으니 남겨둔다.")]
        public double Threshold
        {
            get => _Threshold;
            set
            {
                _Threshold = value;
                RaisePropertyChanged(nameof(Threshold));
            }
        }

        public object Clone()
        {
            try
            {
                var json = JsonConvert.SerializeObject(this);
                return JsonConvert.DeserializeObject<AfterEvaluateFilterModel>(json);
            }
            catch (Exception)
            {
                // Any exception from serializing or deserializing is swallowed, so callers get
                // null instead of a copy and must check for it.
                return null;
            }
        }
    }
}
