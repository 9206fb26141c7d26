/*
 * Describes one tutorial entry: a preview image, a project type label, a description and the path
 * of the project it opens. Each setter raises PropertyChanged, so a bound tile refreshes when any
 * of the four values is replaced.
 */
using System.Windows.Media;
using GalaSoft.MvvmLight;

namespace DalmeDor.Model.ProjectData
{
    public class TutorialItemModel : ObservableObject
    {
        private ImageSource _projectImage;
        private string _projectType;
        private string _description;
        private string _projectPath;

        /// <summary>
        /// ProjectImage stores the given ImageSource reference as it is; two items given the same
        /// source share that one object.
        /// </summary>
        public ImageSource ProjectImage
        {
            get
            {
                return this._projectImage;
            }
            set
            {
                this._projectImage = value;
                this.RaisePropertyChanged(nameof(this.ProjectImage));
            }
        }

        public string ProjectType
        {
            get
            {
                return this._projectType;
            }
            set
            {
                this._projectType = value;
                this.RaisePropertyChanged(nameof(this.ProjectType));
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
                this.RaisePropertyChanged(nameof(this.Description));
            }
        }

        public string ProjectPath
        {
            get
            {
                return this._projectPath;
            }
            set
            {
                this._projectPath = value;
                this.RaisePropertyChanged(nameof(this.ProjectPath));
            }
        }
    }
}
