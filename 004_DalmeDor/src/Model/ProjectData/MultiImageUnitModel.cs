/*
 * Groups several image files under one titled unit, with a count, a selected file, a collection
 * view source for listing and an async loader reference. Every setter raises a change notice.
 */
using GalaSoft.MvvmLight;
using DalmeDor.Extensions;
using System.Collections.Generic;
using System.Windows.Data;

namespace DalmeDor.Model.ProjectData
{
    public class MultiImageUnitModel : ObservableObject
    {
        private string _title;
        /// <summary>
        /// This unit title
        /// </summary>
        public string Title { get { return _title; } set { _title = value; RaisePropertyChanged("Title"); } }

        /// <summary>
        /// Stored apart from ImageList and not updated when the list changes, so the caller must
        /// keep the two in step.
        /// </summary>
        private int _imageCount;
        /// <summary>
        /// Image count
        /// </summary>
        public int ImageCount { get { return _imageCount; } set { _imageCount = value; RaisePropertyChanged("ImageCount"); } }

        private List<ImagePathModel> _imageList;
        /// <summary>
        /// All image path list
        /// </summary>
        public List<ImagePathModel> ImageList { get { return _imageList; } set { _imageList = value; RaisePropertyChanged("ImageList"); } }

        private ImagePathModel _selectedImage;

        public ImagePathModel SelectedImage { get { return _selectedImage; } set { _selectedImage = value; RaisePropertyChanged("SelectedImage"); } }

        /// <summary>
        /// Not linked to ImageList here. Code that sets ImageList must set this view's Source
        /// itself if the view is to show the list.
        /// </summary>
        private CollectionViewSource _imageListSource;

        public CollectionViewSource ImageListSource { get { return _imageListSource; } set { _imageListSource = value; RaisePropertyChanged("ImageListSource"); } }

        private IAsyncImageLoader _asyncImageLoader;

        public IAsyncImageLoader AsyncImageLoader { get { return _asyncImageLoader; } set { _asyncImageLoader = value; RaisePropertyChanged("AsyncImageLoader"); } }
    }
}
