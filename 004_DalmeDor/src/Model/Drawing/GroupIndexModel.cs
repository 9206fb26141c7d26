/*
 * Bindable state for stepping through images: an index and a count, a flag for showing grouping,
 * and the current file path and path model, each raising PropertyChanged when set.
 */
using GalaSoft.MvvmLight;
using DalmeDor.Model.ProjectData;

namespace DalmeDor.Model.Drawing
{
    public class GroupIndexModel : ObservableObject
    {
        // Image info
        private int _imageIndex = 1;
        /// <summary>
        /// Index and count both start at 1. The setters check neither range nor null, and they
        /// notify on every assignment, even of an equal value.
        /// </summary>
        private int _imageCount = 1;
        private bool _isShowGroup;
        private string _currentImageFilePath;
        private ImagePathModel _currentPath;
        #region Properties
        public int ImageIndex { get => _imageIndex; set { _imageIndex = value; RaisePropertyChanged(nameof(ImageIndex)); } }
        public int ImageCount { get => _imageCount; set { _imageCount = value; RaisePropertyChanged(nameof(ImageCount)); } }

        public bool IsShowGroup { get => _isShowGroup; set { _isShowGroup = value; RaisePropertyChanged(nameof(IsShowGroup)); } }
        public string CurrentImageFilePath { get => _currentImageFilePath; set { _currentImageFilePath = value; RaisePropertyChanged(nameof(CurrentImageFilePath)); } }
        public ImagePathModel CurrentPath { get => _currentPath; set { _currentPath = value; RaisePropertyChanged(nameof(CurrentPath)); } }
        #endregion
    }
}
