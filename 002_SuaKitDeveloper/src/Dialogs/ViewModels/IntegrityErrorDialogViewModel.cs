/*
 * Backs a dialog that lists images and train data entries that failed an integrity check, and lets
 * the user export the image list, clear the failed items, or cancel. The constructor takes the
 * full lists and the failed lists, and binds the failed ones to two collection views. The window
 * is captured from its Loaded event, and both cancel and clear close it through that reference,
 * with DialogResult false or true. Clearing runs on a worker thread, logs the deleted image paths
 * to a project temp file, renumbers the remaining items, and replaces OriginalImages and
 * OriginalModels with filtered lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using TalmeVo.Localization;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using CyteVel.Views.OldViews;
using CyteVel.ViewModels.Base;
using System.Windows;
using Microsoft.Win32;
using Application = System.Windows.Application;
namespace CyteVel.Dialogs.ViewModels
{
    public class IntegrityErrorDialogViewModel : BaseViewModel
    {
        #region Private Fields
        private CollectionViewSource __imageListSource;
        private CollectionViewSource _invalidModelListSource;
        private bool _isEnabledExport;

        private ProjectInfoModel _projectInfo;

        private IList<ImageModel> _invalidImages;
        private IList<TrainDataModel> _invalidModels;

        /// <summary>
        /// Window hosting this view model, set only by OnLoadedView; OnCancel and OnClear
        /// dereference it, so LoadedViewCommand must fire before either runs.
        /// </summary>
        private System.Windows.Window _view = null;
        #endregion


        #region Public Properties
        public GalaSoft.MvvmLight.Command.RelayCommand<System.Windows.RoutedEventArgs> LoadedViewCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }
        public ICommand ClearCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public CollectionViewSource ImageListSource
        {
            get { return __imageListSource; }
            set { __imageListSource = value; RaisePropertyChanged("ImageListSource"); }
        }
        public CollectionViewSource ModelListSource
        {
            get { return _invalidModelListSource; }
            set { _invalidModelListSource = value; RaisePropertyChanged("ModelListSource"); }
        }
        public bool IsEnabledExport
        {
            get { return _isEnabledExport; }
            set { _isEnabledExport = value; RaisePropertyChanged("IsEnabledExport"); }
        }

        /// <summary>
        /// OnClear replaces this list with a filtered copy rather than editing the list that was
        /// passed in.
        /// </summary>
        public IList<ImageModel> OriginalImages { get; set; }
        public IList<TrainDataModel> OriginalModels { get; set; }

        #endregion


        #region Constructor, Destructor
        public IntegrityErrorDialogViewModel(ProjectInfoModel projectInfo, 
                                             IList<ImageModel> originalImages, IList<TrainDataModel> originalModels,
                                             IList<ImageModel> invalidImages, IList<TrainDataModel> invalidModels)
        {
			LoadedViewCommand = new RelayCommand<System.Windows.RoutedEventArgs>(this.OnLoadedView, false);

            ExportCommand = new RelayCommand(this.OnExportImageListToExcel, false);
            ClearCommand = new RelayCommand(OnClear, false);
            CancelCommand = new RelayCommand(OnCancel, false);

            _projectInfo = projectInfo;
            OriginalImages = originalImages;
            OriginalModels = originalModels;
            _invalidImages = invalidImages;
            _invalidModels = invalidModels;

            // Only failed images count here, because the export writes image rows only; failed
            // models on their own leave export disabled.
            IsEnabledExport = _invalidImages.Count > 0 ? true : false;

            ImageListSource = new CollectionViewSource();
            ImageListSource.Source = _invalidImages;
            ModelListSource = new CollectionViewSource();
            ModelListSource.Source = _invalidModels;
        }
        #endregion


        #region Commands
		private void OnLoadedView(System.Windows.RoutedEventArgs e)
		{
			// Stays null if the event's original source is not a Window.
			_view = e.OriginalSource as System.Windows.Window;
		}

        private void OnCancel()
        {
            // The result is compared to true, so a dismissed or cancelled prompt leaves the dialog
            // open.
            var result = DialogHelper.Instance.ShowOkCancelDialog((int)CAPTION_ID.CID_CANCEL);
            if (result == true)
            {
                _view.DialogResult = false;
                _view.Close();
            }
        }

        private async void OnClear()
        {
            await Task.Run(() =>
            {
                var pathList = new List<string>();
                var filteredImages = new List<ImageModel>(OriginalImages);

                // There may be two or more paths for the same image(ex. grayscale image for 16bit image, pair, color image, ...)
                // Writing will be wrong if there are rows with the same name.
                // Let's put it in a List(pathLIst) and delete it.
                foreach (var img in _invalidImages)
                {
                    // Every file path of a failed image is collected, so an image backed by
                    // several files logs each of them.
                    for (int i = img.ImageFiles.Count - 1; i >= 0; i--)
                    {
                        ImagePathModel path = img.ImageFiles[i];
                        pathList.Add(path.FilePath);
                        filteredImages.Remove(img);
                    }
                }
                // false selects the "del" prefix; Distinct drops paths that two failed images
                // share.
                WriteImageTempFiles(false, pathList.Distinct().ToList());

                // Renumbers the remaining images from 1 in list order, e.g. five images with the
                // second removed become 1 to 4. Num is set on the shared model objects, so the
                // caller's original lists see the new numbers too.
                filteredImages.ForEachWithIndex((idx, m) => m.Num = idx + 1);
                OriginalImages = filteredImages;


                var filteredModels = new List<TrainDataModel>(OriginalModels);
                foreach (var model in _invalidModels)
                {
                    filteredModels.Remove(model);
                }
                filteredModels.ForEachWithIndex((idx, m) => m.Num = idx + 1);
                OriginalModels = new List<TrainDataModel>(filteredModels);

                // DialogResult and Close must run on the UI thread, so the close is marshalled
                // back from the worker thread.
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    _view.DialogResult = true;
                    _view.Close();
                });
            });
        }

        private async void OnExportImageListToExcel()
        {
            Logger.Info("Exporting ImageList to excel file...");

            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn(LocalizationLib.GetLocalizaionString("String35")));      // "No"
            dt.Columns.Add(new DataColumn(LocalizationLib.GetLocalizaionString("String36")));      // "Filename"
            dt.Columns.Add(new DataColumn(LocalizationLib.GetLocalizaionString("String287")));     // "Set"

            foreach (var item in _invalidImages)
            {
                DataRow row = dt.NewRow();
                // A Num of zero exports as an empty cell instead of "0".
                row[0] = item.Num == 0 ? "" : Convert.ToString(item.Num);
                row[1] = item.FirstName;
                row[2] = item.Set;

                dt.Rows.Add(row);
            }

            string projectTitle = string.Empty;
            if (_projectInfo.ProjectType == ProjectType.OneClassLearning) // OCLS와 segmentation의 img type이 다르므로, 지금은 직접 지정해서 불러옴
            {
                projectTitle = "OneClassLearningSegmentation";
            }
            else
            {
                // Joins the input-type title and the project type name with no separator.
                projectTitle = string.Format("{0}{1}", _projectInfo.InputType.ToTitle(), _projectInfo.ProjectType);
            }

            string fileName = string.Format("[{0}]_SuaKIT_Data_Integrity_Check_Result_{1}", projectTitle, DateTime.Now.ToString("yyyy.MM.dd"));
            SaveFileDialog ofd = new SaveFileDialog()
            {
                Filter = "CSV|*.csv",
                DefaultExt = "csv",
                FileName = fileName,
                CreatePrompt = false,
                OverwritePrompt = true
            };

            var result = ofd.ShowDialog();

            if (result == false)
            {
                Logger.Info("[UX] User canceled ImageList export dialog.");
                return;
            }

            // If the returned name is still the bare default name, with no folder, the export
            // stops with a warning.
            if (ofd.FileName == fileName)
            {
                Logger.Warn("Failed to save ImageList file: path=" + fileName);
                DialogHelper.Instance.ShowWarning((int)CAPTION_ID.CID_CHECK_EXEL_PATH);
                return;
            }
                        
            // The file is written on a worker thread; after the await, the finish notice is shown
            // back on the thread the command started on.
            Task task = Task.Run(() =>
            {
                ExcelUtil.ExportExcel(ofd.FileName, fileName, dt, 1);
            });

            await task;
            DialogHelper.Instance.ShowWarning((int)CAPTION_ID.CID_FINISH_EXPORT);
        }
        #endregion

        /// <summary>
        /// Appends one line per path to Temp\temp.txt in the project folder: "add" for true or
        /// "del" for false, followed directly by the path with no separator, e.g. "del" and "a.png"
        /// give "dela.png". Any exception while opening or writing is caught and dropped, so the
        /// caller carries on either way.
        /// </summary>
        private void WriteImageTempFiles(bool add_or_del, List<string> pathList)
        {
            try
            {
                // "Temp\\temp.txt" 파일에 프로젝트명, path, add/del 정보 남기기
                using (StreamWriter sw = new StreamWriter(_projectInfo.ProjectPath + "\\" + _projectInfo.ProjectName + "\\Temp\\temp.txt", true))
                {
                    string state = "add";
                    if (!add_or_del) { state = "del"; }
                    foreach (var path in pathList)
                    {
                        sw.WriteLine(state + path);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
