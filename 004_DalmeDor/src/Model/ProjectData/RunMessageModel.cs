/*
 * Describes a run request: mode, data set, run type, a noise flag and the project and model keys.
 * Only RunMode and ProjectTitle raise PropertyChanged, so the other values are only seen by
 * readers that read them again.
 */
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class RunMessageModel : ObservableObject
    {
        private ModeType _mode;
        private DataSetType _dataSet;
        private RunType _runMode;
        private bool _isNoise;

        private string _projectTitle;
        private System.Guid _projectKey;
        private string _modelKey;

        public ModeType Mode { get => _mode; set => _mode = value; }
        public DataSetType DataSet { get => _dataSet; set => _dataSet = value; }
        public RunType RunMode { get => _runMode; set { _runMode = value; this.RaisePropertyChanged(nameof(this.RunMode)); } }
        public bool IsNoise { get => _isNoise; set => _isNoise = value; }

        public string ProjectTitle { get => _projectTitle; set { _projectTitle = value; this.RaisePropertyChanged(nameof(this.ProjectTitle)); } }
        public System.Guid ProjectKey { get => _projectKey; set => _projectKey = value; }
        public string ModelKey { get => _modelKey; set => _modelKey = value; }
    }
}
