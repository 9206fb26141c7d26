/*
 * Bindable evaluation filter settings: the evaluation set, the filter mode, a window-size choice,
 * per-class filters, a minimum size and a threshold. Clone makes an independent copy by writing
 * the object to JSON with Json.NET and reading it back. Whatever is serialized is copied, and
 * whatever is ignored comes back at its default.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalmeDor.Model.Evaluate
{
    public class EvaluateFilterModel : ObservableObject, ICloneable
    {
        #region Members
        private EvaluateSetTypes _EvaluateSet;
        private EvaluateFilterModes _FilterMode;

        /// <summary>
        /// The window-size choices: two entries, "16x16" and "32x32".
        /// </summary>
        private List<string> _WindowSizeList = new List<string>(new string[] { "16x16", "32x32" });
        /// <summary>
        /// Index 1 selects "32x32" by default. The setter does not check that the index is within
        /// the list.
        /// </summary>
        private int _WindowSizeIndex = 1;
        private ObservableCollection<EvaluateClassFilterModel> _ClassFilters = new ObservableCollection<EvaluateClassFilterModel>();
        private int _MinWidth;
        private int _MinHeight;
        /// <summary>
        /// Defaults to 0.01.
        /// </summary>
        private double _Threshold = 0.01;
        #endregion

        #region Constructors
        public EvaluateFilterModel()
        {

        }
        #endregion

        #region Properties
        public EvaluateSetTypes EvaluateSet { get => _EvaluateSet; set { _EvaluateSet = value; RaisePropertyChanged(nameof(EvaluateSet)); } }
        public EvaluateFilterModes FilterMode { get => _FilterMode; set { _FilterMode = value; RaisePropertyChanged(nameof(FilterMode)); } }

        /// <summary>
        /// Left out of JSON, so a clone gets the list from the field initializer and not the
        /// source's list. WindowSizeIndex is still copied.
        /// </summary>
        [JsonIgnore]
        public List<string> WindowSizeList { get => _WindowSizeList; set { _WindowSizeList = value; RaisePropertyChanged(nameof(WindowSizeList)); } }
        public int WindowSizeIndex { get => _WindowSizeIndex; set { _WindowSizeIndex = value; RaisePropertyChanged(nameof(WindowSizeIndex)); } }
        /// <summary>
        /// Serialized with its items, so a clone holds new filter objects and not shared
        /// references.
        /// </summary>
        public ObservableCollection<EvaluateClassFilterModel> ClassFilters { get => _ClassFilters; set { _ClassFilters = value; RaisePropertyChanged(nameof(ClassFilters)); } }
        public int MinWidth { get => _MinWidth; set { _MinWidth = value; RaisePropertyChanged(nameof(MinWidth)); } }
        public int MinHeight { get => _MinHeight; set { _MinHeight = value; RaisePropertyChanged(nameof(MinHeight)); } }
        public double Threshold { get => _Threshold; set { _Threshold = value; RaisePropertyChanged(nameof(Threshold)); } }
        #endregion

        #region Methods
        public object Clone()
        {
            try
            {
                // Builds the copy by serializing and deserializing, so the result shares no
                // mutable objects with the source.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<EvaluateFilterModel>(Newtonsoft.Json.JsonConvert.SerializeObject(this));
            }
            catch (Exception)
            {
                // Any failure returns null instead of throwing, so callers must check the result.
                return null;
            }
        }
        #endregion
    }
}
