/*
 * Plain data for the project history list. HistoryModel groups HistoryUnitModel entries under a
 * week number, and each entry records a project's type, input type, name, path and dates, with the
 * dates stored as strings.
 */
using GalaSoft.MvvmLight;
using DalmeDor.Model.ProjectData;
using System.Collections.Generic;

namespace DalmeDor.Model.History
{

    public class HistoryModel : ObservableObject
    {
        public int Week { get; set; }
        public List<HistoryUnitModel> Histories { get; set; } = new List<HistoryUnitModel>();
    }

    public class HistoryUnitModel : ObservableObject
    {

        public ProjectType ProjectType { get; set; }
        public ImageInputType InputType { get; set; }
        public string ProjectName { get; set; }
        public string ProjectPath { get; set; }
        public string CreationDate { get; set; }
        public string LoadedDate { get; set; }

        /// <summary>
        /// Only visibility raises change notification, and it starts as true.
        /// </summary>
        private bool _isVisible = true;
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }
    }



    
}
