using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;

namespace CyteVel.ViewModels
{
    /// <summary>
    /// One open project. Its handlers are the partials of the project area; its state is declared here.
    /// </summary>
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        private ProjectInfoModel _projectInfo;
        public ProjectInfoModel ProjectInfo
        {
            get { return _projectInfo; }
            set
            {
                _projectInfo = value;
                RaisePropertyChanged("ProjectInfo");
            }
        }
    }
}
