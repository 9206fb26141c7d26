/*
 * Part of the project view model that handles area settings, image-set assignment, drawing-tool
 * selection and label selection for the image list. The ROI/CROP command copies the selected
 * image's area onto every image and sorts each image by the nullable result of FixArea. It asks
 * for confirmation through alert views and DialogHelper. It then either writes ROI values in
 * place, or crops image data on a background task while sending model updates back through the WPF
 * dispatcher. The image-set command moves the current selection into Train, Test or Validation,
 * guarded by the IsAddedTrain and IsAddedTest flags, and then recounts data, class and tag totals
 * through _dataService. _userLabelDataGrid is captured by the Loaded command and read by the
 * SelectionChanged command, which forwards the chosen labels to Drawing.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using OpenCvSharp;
using CyteVel.Dialogs;
using CyteVel.Dialogs.ViewModels;
using CyteVel.Dialogs.ViewModels.Image;
using CyteVel.DrawingTool;
using CyteVel.ViewModels.Base;
using CyteVel.Views.PopupWindows.ViewModels;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using static PelvoNia.DrawingService.Shape.DrawData;
using PelvoNia.ImageService;
using PelvoNia.ProjectService;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MahApps.Metro.Controls.Dialogs;
using OxyPlot;
using CyteVel.Views.PopupWindows.Views;
using ProcessType = DalmeDor.ProcessType;
using sDataGrid = System.Windows.Controls.DataGrid;
using sDataPoint = OxyPlot.DataPoint;
using sOrientation = System.Windows.Controls.Orientation;


namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {

        #region Commands

        /// <summary>
        /// 이미지 ROI, Crop 영역 설정 
        /// </summary>
        private async void OnAreaApplyAllCommand(string mode)
        {
            // Returns silently when there is no mode or no selected image. Mode must be exactly
            // "ROI" or "CROP"; any other non-empty value passes the checks below and then does
            // nothing.
            if (string.IsNullOrEmpty(mode) || SelectedImage == null) return;
            // A true result from TaskManagerException stops the command before any area is read.
            if (TaskManagerException())
                return;
            
            /* 영역값 주어지지 않았을때 리턴 */
            if (_areaXbox != null && string.IsNullOrEmpty(_areaXbox.Text))
            {
                 // Each of the four area text boxes is checked only if it has been captured, and
                 // an empty one aborts with the same warning before any image is touched.
                 // KeyInitialize comes before every DialogHelper call in this file.
                 KeyInitialize();
                 DialogHelper.Instance.ShowWarning(2237);
                return;
            }

            if (_areaYbox != null && string.IsNullOrEmpty(_areaYbox.Text))
            {
                 KeyInitialize();
                 DialogHelper.Instance.ShowWarning(2237);
                return;
            }

            if (_areaWbox != null && string.IsNullOrEmpty(_areaWbox.Text))
            {
                 KeyInitialize();
                 DialogHelper.Instance.ShowWarning(2237);
                return;
            }

            if (_areaHbox != null && string.IsNullOrEmpty(_areaHbox.Text))
            {
                 KeyInitialize();
                 DialogHelper.Instance.ShowWarning(2237);
                return;
            }

            /* ROI 로직 */
            if (mode.Equals("ROI"))
            {
                // CheckAreaMinCondition with true tests SelectedImage's ROI. From here on, every
                // exit from the ROI branch ends with Drawing.ApplyArea(SelectedImage).
                if (!CheckAreaMinCondition(SelectedImage, true))
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }

                List<ImageModel> invalidList = new List<ImageModel>();
                List<ImageModel> notActiveList = new List<ImageModel>();
                foreach (var model in ImageList)
                {
                    // Dry run: each model briefly gets a copy of SelectedImage's ROI so FixArea
                    // can judge it, and the original ROI object is put back afterwards; if the
                    // model had no ROI, the trial copy stays. A null result marks the image
                    // invalid, false marks it not active, and true means the area fits.
                    var originalRoi  = model.ROI;
                    model.ROI = new AreaModel(SelectedImage.ROI.PosX, SelectedImage.ROI.PosY, SelectedImage.ROI.Width, SelectedImage.ROI.Height);
                    var areaOk       =  FixArea(model, true);
                    if (!areaOk.HasValue) invalidList.Add(model);
                    if (areaOk == false) notActiveList.Add(model);
                    model.ROI = originalRoi ?? model.ROI;
                }

                /* 리스트 모두 잘못된 이미지들인 경우 */
                if (invalidList.Count + notActiveList.Count == ImageList.Count)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }
                
                if (invalidList.Count == ImageList.Count)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }

                if (notActiveList.Count == ImageList.Count)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }
                
                // When some images are invalid but others accept the area, a modal RoiAlertView
                // owned by the main window lists the invalid ones, and the user may cancel there.
                if (invalidList.Count > 0)
                {
                    var view = new RoiAlertView();
                    view.Owner = Application.Current.MainWindow;
                    var viewModel = new RoiAlertViewModel();
                    view.DataContext = viewModel;
                    // Removing the handler before adding it keeps RequestClose wired to Close
                    // exactly once.
                    viewModel.RequestClose -= view.Close;
                    viewModel.RequestClose += view.Close;
                    viewModel.InvalidList  = new ObservableCollection<ImageModel>(invalidList);
                    view.ShowDialog();
                    if (!viewModel.DialogResult)
                    {
                        Drawing.ApplyArea(SelectedImage);
                        return;
                    }
                }
                

                KeyInitialize();
                // Final OK/Cancel confirmation; only after it are the models changed for real.
                if (DialogHelper.Instance.ShowOkCancelDialog(2035) == false)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }

                var tempErrorList = new List<ImageModel>();
                foreach (var model in ImageList)
                {
                    // Here the existing ROI object is overwritten in place rather than replaced,
                    // and FixArea is run again on the new values.
                    model.ROI.PosX     = SelectedImage.ROI.PosX;
                    model.ROI.PosY     = SelectedImage.ROI.PosY;
                    model.ROI.Width    = SelectedImage.ROI.Width;
                    model.ROI.Height   = SelectedImage.ROI.Height;

                    var areaOk = FixArea(model, true);

                    if (areaOk == true)
                    {
                        // Accepted area: mark it as set and mirror the values into a Rect stored
                        // in Data.
                        model.ROI.AlreadySet = true;
                        model.ROI.Data       = new System.Windows.Rect(model.ROI.PosX, model.ROI.PosY, model.ROI.Width, model.ROI.Height);
                    }
                    else
                    {
                        // Rejected area (false or null): fall back to the whole image, so a
                        // 1920x1080 image gets ROI 0,0,1920,1080 with AlreadySet false.
                        model.ROI.PosX        = 0;
                        model.ROI.PosY        = 0;
                        model.ROI.Width       = model.ImageWidth;
                        model.ROI.Height      = model.ImageHeight;
                        model.ROI.AlreadySet  = false;
                    }

                    var isValid = false;
                    // Size rule shared with the crop path: width and height must reach the project
                    // minimums and the pixel count must not exceed MaxPixelCount. The product is
                    // formed in long so large sizes cannot overflow int; for example, 4000x3000
                    // gives 12,000,000, which is valid when MaxPixelCount is at least that and the
                    // minimums are at most 4000 and 3000.
                    if (((uint) model.ROI.Width >= (uint) _projectInfo.MinWidth) &&
                        ((uint) model.ROI.Height >= (uint) _projectInfo.MinHeight) &&
                        ((ulong)((long)model.ROI.Width * model.ROI.Height) <= (ulong)_projectInfo.MaxPixelCount))
                    {
                        isValid = true;
                    }
                    
                    // The result is copied to every file of the image.
                    for (var idx = 0; idx < model.ImageFiles.Count; idx++)
                    {
                        model.ImageFiles[idx].IsValid = isValid;
                    }
                }

                Drawing.ApplyArea(SelectedImage);
                return;
            }
            /* Crop 로직 */
            else if (mode.Equals("CROP"))
            {
                // The crop path mirrors the ROI path, checking SelectedImage's CROP with
                // CheckAreaMinCondition(..., false).
                if (!CheckAreaMinCondition(SelectedImage, false))
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }


                List<ImageModel> invalidList = new List<ImageModel>();
                List<ImageModel> notActiveList = new List<ImageModel>();
                foreach (var model in ImageList)
                {
                    // Each model's CROP is replaced by a copy of the selected crop area and judged
                    // by FixArea. Unlike the ROI dry run, the trial area stays on the model
                    // afterwards.
                    model.CROP = new AreaModel(SelectedImage.CROP.PosX, SelectedImage.CROP.PosY, SelectedImage.CROP.Width,
                        SelectedImage.CROP.Height);
                    var areaOk = FixArea(model, false);
                    if (!areaOk.HasValue) invalidList.Add(model);
                    if (areaOk == false) notActiveList.Add(model);
                }

                // Same all-rejected test as the ROI path: nothing proceeds unless at least one
                // image returned true.
                if (invalidList.Count == ImageList.Count)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }
                else if (invalidList.Count + notActiveList.Count == ImageList.Count)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }
                else if (notActiveList.Count == ImageList.Count)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }

                // Invalid images are listed in CropAlertView, and declining there stops the crop.
                if (invalidList.Count > 0)
                {
                    var view = new CropAlertView();
                    view.Owner = Application.Current.MainWindow;
                    var viewModel = new CropAlertViewModel();
                    view.DataContext = viewModel;
                    viewModel.RequestClose -= view.Close;
                    viewModel.RequestClose += view.Close;
                    viewModel.InvalidList = new ObservableCollection<ImageModel>(invalidList);
                    view.ShowDialog();
                    if (!viewModel.DialogResult)
                    {
                        Drawing.ApplyArea(SelectedImage);
                        return;
                    }
                }

                KeyInitialize();
                // Two confirmations in a row must both be accepted before any image data is
                // cropped.
                if (DialogHelper.Instance.ShowAgainCROPOkCancelDialog(507) == false)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }

                KeyInitialize();
                if (DialogHelper.Instance.ShowOkCancelDialog(607) == false)
                {
                    Drawing.ApplyArea(SelectedImage);
                    return;
                }

                // Progress setup: cancel is hidden for the run, the process view is shown with the
                // total image count, and the drawn area is removed while images change.
                RunStatus.CancelVisible = false;
                ShowProcess(ProcessType.CROP_RUN);
                RunStatus.TotalCount = ImageList.Count;
                RunStatus.CopiedCount = 0;
                Drawing.RemoveArea();

                await Task.Run(() =>
                {
                    // The requested area is read once before the loop so each model gets the same
                    // values. The loop replaces CROP objects, and that would include
                    // SelectedImage's when it is one of ImageList's entries.
                    var x      = SelectedImage.CROP.PosX;
                    var y      = SelectedImage.CROP.PosY;
                    var w      = SelectedImage.CROP.Width;
                    var h      = SelectedImage.CROP.Height;
                    var cnt    = 0;
                    
                    foreach (var model in ImageList)
                    {
                        model.CROP = new AreaModel(x, y, w, h);
                        var areaOk =   FixArea(model, false);

                        // Only images whose area FixArea accepts are cropped; the others keep
                        // their files' IsValid flags unchanged.
                        if (areaOk != true) continue;
                        
                        // CropImageData runs on the worker thread. The model changes that follow
                        // go to the UI thread through Dispatcher.Invoke, which waits for them, so
                        // the validity check below sees the updated CROP.
                        if (_imageService.CropImageData(model, ProjectInfo, _projectMananger))
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {                        
                                // The log line is written before ImageWidth and ImageHeight are
                                // overwritten so it records both sizes, e.g. "Crop W : 1920 H :
                                // 1080 to W : 800 H : 600".
                                model.SystemLog +=  $"Crop W : {model.ImageWidth} H : {model.ImageHeight} to W : {model.CROP.Width} H : {model.CROP.Height}\r\n";
                                model.ImageWidth = model.CROP.Width;
                                model.ImageHeight = model.CROP.Height;

                                // After the crop the stored image is the cropped region, so ROI
                                // and CROP both become the full new image at origin 0,0.
                                model.ROI = new AreaModel(0, 0, model.CROP.Width, model.CROP.Height);
                                model.CROP = new AreaModel(0, 0, model.CROP.Width, model.CROP.Height);

                                // Labels, detection results, masks and Ocl data are cleared, and
                                // the training and test flags are reset, because they refer to the
                                // image before cropping.
                                model.UserLabels.Clear();
                                model.DetectedLabels?.Clear();
                                model.DetectedClass = null;
                            
                                model.Masks?.Clear();
                                model.TotalProbability?.Clear();
                            
                                model.OclContours?.Clear();
                                model.OclFiltering = null;
                                model.OclGuides?.Clear();

                                model.IsResized = false;
                                model.IsCropped = true;
                                model.IsTrained = false;
                                model.IsTested = false;
                            
                                // Fresh empty Ocl containers replace the cleared ones so later
                                // code finds non-null objects.
                                model.OclFiltering = new OclFilterModel();
                                model.OclMapDatas = new List<sDataPoint>();
                                model.OclGuides = new ObservableCollection<LabelModel>();
                                model.OclContours = new ObservableCollection<LabelModel>();
                            
                                // cnt is changed only on the UI thread inside Invoke, and it
                                // counts successful crops only.
                                RunStatus.CopiedCount = ++cnt;
                            }));
                        };
                        // Same size rule as the ROI path, applied to the crop size. If
                        // CropImageData returned false, the check uses the requested CROP still on
                        // the model.
                        var isValid = false;
                        if (((uint)model.CROP.Width >=  (uint)_projectInfo.MinWidth) &&
                            ((uint)model.CROP.Height >= (uint) _projectInfo.MinHeight) &&
                            ((ulong)((long)model.CROP.Width * model.CROP.Height) <= (ulong)_projectInfo.MaxPixelCount))
                        {
                            isValid = true;
                        }
                    
                        for (var idx = 0; idx < model.ImageFiles.Count; idx++)
                        {
                            model.ImageFiles[idx].IsValid = isValid;
                        }
                    
                    }
                });
                // After the task, invalid flags are recomputed over the whole list against
                // MaxPixelCount. Then the area is reapplied, the process dialog is hidden and
                // cancel is shown again.
                _imageService.UpdateInvalidImages(ImageList, ProjectInfo.MaxPixelCount);
                Drawing.ApplyArea(SelectedImage);
                IsDialogVisible = false;
                RunStatus.CancelVisible = true;
            }

        }

 

        /// <summary>
        /// 사용자 라벨 리스트 DataGrid의 SelectionChanged 이벤트와 연결되는 Command.<br/>
        /// ObservableCollection(ImageModel)에 있는 UserLabels의 요소가 사용자에 의해 클릭되었을 때 발생한다.<br/>
        /// </summary>
        private void OnUserLabelSelectionChangedCommand()
        {
            // Nothing happens unless the current image has at least one label.
            if (!Drawing.IsExistedCurrentLabel()) return;  // 현재 작언중인 이미지에 라벨이 하나라도 있는지 체크 

            // SelectedItems is copied into a typed list, and the foreach cast expects every
            // selected row to be a LabelModel. This needs _userLabelDataGrid to have been captured
            // by OnUserLabelDataGridLoadedCommand.
            var selectedList = _userLabelDataGrid.SelectedItems;
            var labels = new List<LabelModel>();
            foreach (LabelModel selectedItem in selectedList)
            {
                labels.Add(selectedItem);
            }

            // Only a non-empty selection is forwarded, with true as the second argument.
            if (labels.Count != 0)
            {
                Drawing.SelectLabels(labels, true);
            }
        }

        /// <summary>
        /// 사용자 라벨 리스트 DataGrid가 화면에 띄어졌을때 발생.<br/>
        /// 화면에 출력되는 DataGrid 개체를 얻어옴(UserLabelDataGrid, ROIDataGrid)
        /// </summary>
        /// <param name="datagrid">화면에 출력된 대한 DataGrid 개체</param>
        private void OnUserLabelDataGridLoadedCommand (object datagrid)
        {
            // Guards against a null argument or one whose ToString is empty.
            if (datagrid == null || string.IsNullOrEmpty(datagrid.ToString())) return;  // 로드된 개체가 없거나, 정보가 없다면 리턴

            // Only the first captured grid is kept, and later Loaded events are ignored. If the
            // argument is not a DataGrid, the as cast stores null, so a later load can still set
            // it.
            if (_userLabelDataGrid != null) return;      // 이미 DataGrid에 대해서 저장이 되어있다면 리태

            _userLabelDataGrid = datagrid as sDataGrid;

        }

        /// <summary>
        /// 그리기 도구에 대해서 선택했을때 OnClick 이벤트
        /// </summary>
        /// <param name="drawTool">드로잉 액션에 필요한 항목</param>
        public void OnSelectToolCommand(string drawTool)
        {
            // Tool names map to a Drawing action and draw mode; an unknown name matches no case
            // and changes nothing.
            if (string.IsNullOrEmpty(drawTool) || Drawing == null) return;

            switch (drawTool)
            {
                case "Arrow" :
                    // Arrow also calls DrawInit after switching to selection.
                    Drawing.SetAction(ActionType.Select);
                    Drawing.DrawInit();
                    break;

                case "Hand"  :
                    Drawing.SetAction(ActionType.Panning);
                    break;

                case "Watch" :
                    Drawing.SetAction(ActionType.LookResult);
                    break;

                case "Line" :
                    Drawing.SetAction(ActionType.Draw);
                    Drawing.SetDrawType(DrawMode.Line);
                    break;
                    
                case "Polyline" :
                    Drawing.SetAction(ActionType.Draw);
                    Drawing.SetDrawType(DrawMode.PolyLine);
                    break;

                case "Rectangle" :
                    Drawing.SetAction(ActionType.Draw);
                    Drawing.SetDrawType(DrawMode.Rectangle);
                    break;

                case "Ellipse" :
                    Drawing.SetAction(ActionType.Draw);
                    Drawing.SetDrawType(DrawMode.Ellipse);
                    break;

                case "Polygon" :
                    Drawing.SetAction(ActionType.Draw);
                    Drawing.SetDrawType(DrawMode.Polygon);
                    break;

                case "MagicWand" :
                    Drawing.SetAction(ActionType.Draw);
                    Drawing.SetDrawType(DrawMode.Magic);
                    break;

                // Init calls DrawInit without changing the current action or draw mode.
                case "Init" :
                    Drawing.DrawInit();
                    break;
            }
        }


        /// <summary>
        /// Image Set Change 버튼에 대한 Command
        /// </summary>
        /// <param name="order">인자 : Train, Test, Validation</param>
        public void OnImageSetChangeCommand(string order)
        {
            // For one-class learning the class list must hold exactly two entries, since images
            // sent to Train or Validation receive ClassList[0].
            var isOneClass = ProjectInfo.ProjectType == ProjectType.OneClassLearning;
            if (isOneClass)
            {
                if (ClassInfo == null || ClassInfo.ClassList == null || ClassInfo.ClassList.Count != 2)
                {
                    Logger.Error("OnImageSetChangeCommand OneClassLearning 클래스 정보가 없습니다.");
                    return;
                }
            }

            // targetSet stays null for any order other than the three names; then no image
            // changes, but the counts below are still refreshed. Validation is refused under the
            // same IsAddedTrain flag as Train, matching how ImagesTaskManagerException groups
            // them.
            ImageSet? targetSet = null;
            switch (order)
            {
                case "Train":
                    if (IsAddedTrain)
                    {
                        KeyInitialize();
                        DialogHelper.Instance.ShowWarning(2039);
                        return;
                    }
                    targetSet = ImageSet.Train;
                    break;

                case "Test":
                    if (IsAddedTest)
                    {
                        KeyInitialize();
                        DialogHelper.Instance.ShowWarning(2039);
                        return;
                    }
                    targetSet = ImageSet.Test;
                    break;

                case "Validation":
                    if (IsAddedTrain)
                    {
                        KeyInitialize();
                        DialogHelper.Instance.ShowWarning(2039);
                        return;
                    }
                    targetSet = ImageSet.Validation;
                    break;
            }

            if (targetSet.HasValue)
            {
                var set = targetSet.Value;
                // In one-class projects, images sent to any set other than Test also get the first
                // class.
                var assignClass = isOneClass && set != ImageSet.Test;

                // Target images, in order of precedence: the multi-selection in _beforeSelected
                // when the all flag is off, the _allSelected list when it is on, otherwise the
                // single SelectedImage. Each branch first refuses if any target image already sits
                // in a set locked by its flag.
                if (!_isAllFlag && _beforeSelected.Count > 0)
                {
                    if (_imageDataGrid == null)
                    {
                        Logger.Error("OnImageSetChangeCommand 파라미터가 null 혹은 이미지 데이터 그리드에 유용한 정보가 없습니다.");
                        return;
                    }

                    if (ImagesTaskManagerException(_beforeSelected)) return;

                    foreach (var x in _beforeSelected)
                    {
                        x.Set = set;
                        if (assignClass) x.SelectedClass = ClassInfo.ClassList[0];
                    }
                }
                else if (_isAllFlag && _allSelected.Count > 0)
                {
                    if (ImagesTaskManagerException(_allSelected)) return;

                    _allSelected.ForEach(element =>
                    {
                        element.Set = set;
                        if (assignClass) element.SelectedClass = ClassInfo.ClassList[0];
                    });
                }
                else if (SelectedImage != null)
                {
                    if (SelectedImageTaskManagerException()) return;

                    SelectedImage.Set = set;
                    if (assignClass) SelectedImage.SelectedClass = ClassInfo.ClassList[0];
                }
            }

            // Counts are refreshed from ImageList after any change. An exception from the data
            // service is logged and not rethrown.
            try
            { 
                _dataService.UpdateDataInfo(DataInfo, ImageList);
                _dataService.UpdateClassCount(ImageList, ClassInfo);
                _dataService.UpdateTagCount(ImageList, TagInfo);
            }
            catch (Exception e)
            {
                Logger.Error("OnImageSetChangeCommand DataService로 데이터 처리하는 로직에서 Error __ " + e.Message);
            }
        
       }


        private bool ImagesTaskManagerException(List<ImageModel> list)
        {
            // Returns true after a warning when any image in the list is in Test while IsAddedTest
            // is set, or in Train or Validation while IsAddedTrain is set. An empty list yields
            // false.
            if (IsAddedTest && list.Any(element => element.Set == ImageSet.Test))
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2264);
                return true;
            }
            else if (IsAddedTrain && list.Any(element => element.Set == ImageSet.Train || element.Set == ImageSet.Validation))
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2264);
                return true;
            }

            return false;
        }

        private bool SelectedImageTaskManagerException()
        {
            // Single-image version of the same rule with its own warning id; SelectedImage must be
            // non-null, which the caller checks.
            if (IsAddedTest && SelectedImage.Set == ImageSet.Test)
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2263);
                return true;
            }
            else if (IsAddedTrain && (SelectedImage.Set == ImageSet.Train || SelectedImage.Set == ImageSet.Validation))
            {
                KeyInitialize();
                DialogHelper.Instance.ShowWarning(2263);
                return true;
            }

            return false;
        }

        #endregion

        #region Public Method

        public void UpdateDataInfo()
        {
            /*  UpdateDataInfo Method는
             *  Image File 개수에 대한 갱신을 진행,
             *  Image Set 개수에 대한 갱신을 진행
             */
            if (_dataService != null && DataInfo != null && ImageList != null)
            {
                // Recounts from ImageList only when the service, DataInfo and ImageList all exist.
                _dataService.UpdateDataInfo(DataInfo, ImageList);

            }

            // With no image selected, the Selected count is reset to 0.
            if (SelectedImage == null)
            {
                DataInfo.Selected = 0;
            }
        }

        #endregion

    }
}
