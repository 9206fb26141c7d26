/*
 * Holds one project entry for display. ProjectInfo raises a change notification when set, while
 * View and ViewModel are plain properties whose reassignment notifies no binding.
 */
using GalaSoft.MvvmLight;
using CyteVel.ViewModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;

namespace CyteVel
{
    public class ProjectContentModel : ObservableObject
    {
        private ProjectInfoModel _projectInfo;

        public Object View { get; set; }

        public ProjectInfoModel ProjectInfo
        {
            get { return _projectInfo; }
            set
            {
                _projectInfo = value;
                RaisePropertyChanged("ProjectInfo");
            }
        }
        public ProjectUnitViewModel ViewModel { get; set; }
    }
}
