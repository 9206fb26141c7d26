/*
 * Runs the project screen's commands: starting label-noise checks, switching drawing tools, adding
 * images, syncing the image grid, saving or copying the project, and building training-wizard
 * parameters and model paths. OnLoadedCommand finds the view and its image grid, and the grid and
 * IME handlers read those fields afterwards, so they do nothing useful before the view has loaded.
 * Single-image and folder adds copy files on a pool thread while a second task posts the shared
 * _successCount to the status bar until _successFlag turns false. Save and save-as run under the
 * static saveLock. After a successful save-as, the project config is reloaded and a RefreshProject
 * message carries the old key and the new info. CheckCopy and CancelCopy reset and set the shared
 * _processRunStop flag around a copy run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using DalmeDor;
using DalmeDor.Message;
using DalmeDor.Model;
using DalmeDor.Model.Evaluate;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Train;
using DalmeDor.Platform.Error;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;
using PelvoNia;
using PelvoNia.DrawingService.Shape;
using PelvoNia.VisibleService;
using CyteVel.Dialogs;
using CyteVel.Dialogs.ViewModels;
using CyteVel.DrawingTool;
using CyteVel.Properties;
using CyteVel.ViewModels.Base;
using CyteVel.Views;
using OpenCvSharp;

namespace CyteVel.ViewModels
{
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Label Noise 검사 버튼 클릭
        /// </summary>
        public void OnGoLabelNoiseDetectionCommand()
        {
            //예외처리 체크
            if (!LabelNoiseDialogViewModel.PreChekcException(ClassInfo.ClassList.Count, ImageList))
            {
                return;
            }
            
            // The static pre-check runs before the dialog model is built, using only the class
            // count and image list. The instance post-check then decides whether the built dialog
            // is kept; on failure LabelNoise is reset to null, so a failed dialog model stays
            // unbound.
            LabelNoise = new LabelNoiseDialogViewModel(ProjectInfo.PrimaryKey, ImageList, ClassInfo);
            if (LabelNoise.PostCheckException() == false)
            {
                LabelNoise = null;
            }
            else
            {
                // The dialog is set and shown only after both checks pass.
                VisibleManager.Instance.SetDialog(DialogVisible, Dialog.LabelNoise);
                IsDialogVisible = true;
            }
        }


        /// <summary>
        /// Drawing Command
        /// </summary>
        /// <param name="menu"></param>
        public void OnDrawingMenuCommand(string menu)
        {
            // A null or empty menu name returns before the visibility manager is touched, so the
            // tool state is left as it was.
            if (string.IsNullOrEmpty(menu))
                return;
        
            // Tool visibility is updated for every non-empty name, even one matching no case
            // below; the switch then configures drawing for the four known names.
            VisibleManager.Instance.SetDrawingTools(SelectToolInfo, menu);
        
            switch (menu)
            {
                // ROI and Crop follow one pattern. They enter select mode and redraw the base
                // content: the visible data for most project types, OCL data for one-class
                // learning. The region shape is drawn last so it sits on top of the refreshed
                // content.
                case "ROI":
                    SelectToolInfo.IsSelectMode = true;
                    Drawing.SetAction(ActionType.Select);
                    if (ProjectInfo.ProjectType != ProjectType.OneClassLearning) //OCL이 아니라면 이미지를 그린다
                        Drawing.DrawFromVisible(DataVisible);
                    else
                        ShowOCLData();
                    Drawing.DrawROI();
                    break;
                case "Mask":
                    // Mask and Label each set their own pen thickness, switch their layer on in
                    // DataVisible, clear that layer's earlier drawing, then redraw.
                    Drawing.PenThickness = MaskPenThickness;
                    DataVisible.IsContainMask = true;
                    Drawing.DrawClear(DrawData.Type.Mask); //끌 때 그렸던 부분 재거
                    Drawing.DrawFromVisible(DataVisible);
                    break;
                case "Label":
                    Drawing.PenThickness = LabelPenThickness;
                    DataVisible.IsContainLabel = true;
                    Drawing.DrawClear(DrawData.Type.Label);
                    // In classification projects the label layer follows the pixel-wise checkbox,
                    // overriding the true set above. For example, PixelWiseChecked false leaves
                    // IsContainLabel false for the redraw.
                    if (ProjectInfo.ProjectType == ProjectType.Classification)
                        DataVisible.IsContainLabel = PixelWiseChecked;
                    Drawing.DrawFromVisible(DataVisible);
                    break;
                case "Crop":
                    SelectToolInfo.IsSelectMode = true;
                    Drawing.SetAction(ActionType.Select);
                    if (ProjectInfo.ProjectType != ProjectType.OneClassLearning) //OCL이 아니라면 이미지를 그린다
                        Drawing.DrawFromVisible(DataVisible);
                    else
                        ShowOCLData();
                    Drawing.DrawCROP();
                    break;            
            }
        }

        #region Image Add Command
        /// <summary>
        /// DataGrid, ListView, ImageView에서 이미지 + Root Directory의 이미지를 읽어와 추가한다.
        /// </summary>
        private async void OnAddImageCommand()
        {
            // Single input copies the chosen files directly; Comparison and Multi instead open a
            // dialog that does the loading.
            switch (ProjectInfo.InputType)
            {
                #region 각각 InputType에 알맞게 처리 AddCommand
                case ImageInputType.Single:
                    KeyInitialize();
                    List<string> files = DialogHelper.Instance.LoadImageFiles();
                    // A cancelled or empty selection skips the copy, but the filter refresh at the
                    // end still runs.
                    if (files != null && files.Count > 0)
                    {
                        ShowProcess(ProcessType.CHECK_FILE);
                        // The flag must be true before the counter task starts; otherwise its loop
                        // would exit at once and reset the count to 0.
                        _successFlag = true;
                        // The task is created unstarted and started explicitly. Its loop keeps
                        // posting _successCount to RunStatus.CopiedCount at background priority
                        // while the flag is true, so the status bar follows copy progress. Once
                        // the flag is false, the count is reset to 0.
                        Task countTask = new Task(async () =>
                        {
                            while (_successFlag)
                                await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                    new Action(() => { RunStatus.CopiedCount = _successCount; }));
                            _successCount = 0;
                        });
                        countTask.Start();
                        // The copy runs off the UI thread, so the dispatcher stays free to process
                        // the background-priority count updates.
                        await Task.Run(() => ImageCopyUnitFunction(files));
                        await countTask;
                    }

                    break;
                case ImageInputType.Comparison:
                    // An existing comparison loader is cleared before it gets the image service
                    // and is shown, so entries from an earlier load are not carried over.
                    if (ComparisonLoad != null)
                    {
                        ComparisonLoad.Clear();
                    }

                    ComparisonLoad.SetService(_imageService);
                    VisibleManager.Instance.SetDialog(DialogVisible, Dialog.Comparison);
                    IsDialogVisible = true;
                    break;

                case ImageInputType.Multi:
                    if (MultiLoad != null)
                    {
                        MultiLoad.Clear();
                    }

                    // The channel list is set from ProjectInfo.ImageCountByGroup before the async
                    // loader is initialized, and both happen before the dialog is shown.
                    MultiLoad.SetChannelList(ProjectInfo.ImageCountByGroup, _imageService);
                    MultiLoad.InitAsyncImageLoader();
                    VisibleManager.Instance.SetDialog(DialogVisible, Dialog.Multi);
                    IsDialogVisible = true;
                    break;
                #endregion
            }
            // Runs for every input type. For Comparison and Multi it runs right after the dialog
            // opens, not after their loading finishes.
            OnRefreshFilter();
        }

        /// <summary>
        /// Root Folder 경로를 선택후 오는 이미지를 전부 추가한다.
        /// </summary>
        private async void OnAddImageFromFolderCommand()
        {
            // Same counter-plus-copy sequence as the single-input branch, but the files come from
            // a folder selection, and the filter is refreshed only when files were found.
            KeyInitialize();
            List<string> files = DialogHelper.Instance.LoadImageFilesFromFolders();
            if (files != null && files.Count > 0)
            {
                ShowProcess(ProcessType.CHECK_FILE);
                _successFlag = true;
                Task countTask = new Task(async () =>
                {
                    while (_successFlag)
                        await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            new Action(() => { RunStatus.CopiedCount = _successCount; }));
                    _successCount = 0;
                });
                countTask.Start();
                await Task.Run(() => ImageCopyUnitFunction(files));
                await countTask;
                OnRefreshFilter();
            }
        }

        #endregion

        #region ImageDataGrid Command
        /// <summary>
        /// DataGrid Command
        /// </summary>
        private void OnImageDataGridLoadedCommand()
        {
            // _imageDataGrid is assigned in OnLoadedCommand, so this returns without effect until
            // the view has loaded.
            if (_imageDataGrid == null) return;

            if (_dataService != null)
            {
                // Columns are initialized first so that the visibility scan below sees the
                // project's column layout.
                _dataService.InitColumns(_imageDataGrid, ProjectInfo);
                if (ProjectInfo != null)
                {
                    // The indices of visible columns are stored in
                    // ProjectInfo.ImageDataGridColumns. For example, with columns 0 to 4 where 1
                    // and 3 are hidden, the stored array is [0, 2, 4].
                    List<int> checkedColumns = new List<int>();
                    //Visibility가 True인 Column Index값 Config에 입력한다 꼭!
                    foreach (DataGridColumn column in _imageDataGrid.Columns)
                    {
                        if (column.Visibility == Visibility.Visible)
                            checkedColumns.Add(_imageDataGrid.Columns.IndexOf(column));
                    }



                    // An all-hidden grid is only logged; the empty array is still stored.
                    if (checkedColumns.Count == 0)
                    {
                        Logger.Info("DataGrid Columns Error");
                    }
                    ProjectInfo.ImageDataGridColumns = checkedColumns.ToArray();
                }
            }
        }

        /// <summary>
        /// DataGrid Selected Change Ctrl키를 눌렀을 경우 다중 라벨에 대한 여부를 판단한다.
        /// </summary>
        private void OnImageDataGridMouseLeftClick()
        {
            if (!(_imageDataGrid.SelectedItem != null || _imageDataGrid.SelectedItems != null) ||
                _imageDataGrid.SelectedItems.Count.Equals(0)) return;

            // Each selected row that is an ImageModel is flagged as selected; rows of other types
            // are skipped.
            foreach (object item in _imageDataGrid.SelectedItems)
            {
                ImageModel model = item as ImageModel;
                if (model != null)
                {
                    model.IsSelected = true;
                }
            }

            var items = _imageDataGrid.SelectedItems;
            if (items == null) return;
            var selectedImages = _imageDataGrid.ItemsSource;
            var chooseOriginImg = items.Cast<ImageModel>();
            // Except yields every row of ItemsSource that is not in the selection, and those rows
            // have IsSelected cleared, so the model flags match the grid after Ctrl-clicks. For
            // example, with rows A, B and C and only B selected, B becomes true while A and C
            // become false.
            var nullImages = selectedImages.Cast<ImageModel>().Except(chooseOriginImg);

            foreach (ImageModel model in nullImages)
                model.IsSelected=false;
        }

        /// <summary>
        /// Loaded Command
        /// </summary>
        /// <param name="e"></param>
        private void OnLoadedCommand(RoutedEventArgs e)
        {
            Logger.Info("ViewLoadedCommand Called. ProjectUnitViewModel is Loaded");
            // Drawing is initialized with the project and the task-manager flag before the view
            // and grid lookups.
            Drawing.Init(ProjectInfo, IsAddedTaskManager);

            // The view type sought depends on the project type. A one-class-learning view also
            // sets its graph threshold here.
            if (ProjectInfo.ProjectType == ProjectType.OneClassLearning)
            {
                _mainView = e.OriginalSource as OneClassLearningView;
                SetGraphThreshold();
            }

            else
            {
                _mainView = e.OriginalSource as ProjectUnitView;
            }
            // Later grid commands depend on this field, which is found by element name in the
            // loaded view's visual tree.
            _imageDataGrid = VisualTreeHelperUtil.FindVisualChildByName<DataGrid>(_mainView, "projDataGrid");

            //Classification 데이터 + ONE_BY_ONE 경우에만 Auto Classification 가능
            if (ProjectInfo.ProjectType == ProjectType.Classification &&
                ProjectInfo.InputType == ImageInputType.Single)
            {
                Messenger.Default.Send(new ProjectMessage
                {
                    Order = Order.UpdatedActivate,
                });
            }

            // IME is disabled on the listed text boxes by element name. Any name without a
            // matching TextBox in _mainView is skipped, so one list can serve both view types.
            DisabledIMEInput(new string[] { "RX_Text", "RY_Text", "RW_Text", "RH_Text", "CX_Text", "CY_Text", "CW_Text", "CH_Text", "OclMinWidthText", "OclMinHeightText", "InputScaleValueText", "InputResizeWidth", "InputResizeHeight"});
        }

        /// <summary>
        /// 지정한 이름의 TextBox들에서 IME 입력을 막는다.
        /// </summary>
        /// <param name="textBoxElementNames"></param>
        private void DisabledIMEInput(string[] textBoxElementNames)
        {
            // A null array is a no-op.
            if (textBoxElementNames == null)
                return;

            foreach (string elementName in textBoxElementNames)
            {
                TextBox textBox = VisualTreeHelperUtil.FindVisualChildByName<TextBox>(_mainView, elementName);
                if (textBox == null)
                    continue;

                // With the input method off, composition-based text entry cannot be used in these
                // boxes.
                InputMethod.SetIsInputMethodEnabled(textBox, false);
            }
        }


        #endregion
        #region AutoSet Command


        /// <summary>
        /// 전체 설정 (Viewmodel)
        /// </summary>
        public void RunAutoSet()
        {
            // The auto-set runs first; class counts, tag counts and data info are then recomputed
            // from ImageList so that the summaries reflect the changed images.
            ImageAutoSet.RunAutoSet();
            _dataService.UpdateClassCount(ImageList, ClassInfo);
            _dataService.UpdateTagCount(ImageList, TagInfo);
            _dataService.UpdateDataInfo(DataInfo, ImageList);
        }
        #endregion

        #region Project Menu Registration      

        public void Copy(string copyPath, string copyName, string copyMemo)
        {
            // An empty target path returns silently, with no warning.
            if (string.IsNullOrEmpty(copyPath))
                return;

            // A true result from the task-manager check stops the copy before anything is written.
            if (TaskManagerException())
                return;

            // The whole project state goes to the manager. On failure, the warning uses the
            // ErrorBox's own dialog code and is marshalled onto the UI thread with
            // Dispatcher.Invoke, so it can be raised from any calling thread.
            ErrorBox error = _projectMananger.Copy(copyPath, copyName, ProjectInfo, ImageList, ClassInfo, TagInfo, copyMemo);
            if (error.Error != ErrorBox.Result.OK)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    KeyInitialize();
                    DialogHelper.Instance.ShowWarning(error.DialogCode);
                }));
            }
        }
        public void Save(string anotherPath = null, string newName = null, string newMemo = null)
        {
            // saveLock is static, so saves are serialized across every instance of this view
            // model, not only within this one.
            lock (saveLock)
            {
                // Models are renumbered 1..n in list order before being written; for example,
                // three models with Num 4, 7 and 2 are saved as 1, 2 and 3.
                if (ModelList != null && ModelList.Count > 0)
                {
                    int index = 1;
                    foreach (TrainDataModel ele in ModelList)
                    {
                        ele.Num = index++;
                    }
                }
                // A null or empty anotherPath means an in-place save; any other value saves the
                // project as newName under anotherPath.
                if (string.IsNullOrEmpty(anotherPath))
                {
                    //다른 이름으로 저장을 사용하지 않는다면 기존 경로에 있는 프로젝트에서 저장한다.
                    ErrorBox error = _projectMananger.Save(ProjectInfo,ImageList, ClassInfo, TagInfo, VisualLabelerTrainList, FeatureVisualizerTrainList, WizardAugDataModel, WizardParamDataModel, ModelList);
                    if(error.Error != ErrorBox.Result.OK)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            KeyInitialize();
                             // Unlike Copy, this branch shows a fixed dialog code rather than a
                             // code taken from the ErrorBox.
                             DialogHelper.Instance.ShowWarning(815);
                        }));

                        return;
                    }
                }
                else
                {
                    //다른 이름으로 저장을 사용한다면 다른 이름으로 저장
                    ErrorBox error = _projectMananger.SaveAs(anotherPath, newName, newMemo, ProjectInfo, ImageList, ClassInfo, TagInfo, VisualLabelerTrainList, FeatureVisualizerTrainList, WizardAugDataModel, WizardParamDataModel, ModelList);
                    if (error.Error != ErrorBox.Result.OK)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            KeyInitialize();
                            DialogHelper.Instance.ShowWarning(2045);
                        }));
                        return;
                    }

                    // SaveAs에서 바꾼 project Config를 다시 읽어서 ProjectInfo를 대체

                    LongPathUri anotherUri = new LongPathUri(anotherPath + "\\" + newName + "\\" + newName + ".sua", LongPathUri.Type.File);
                    // The reload path is anotherPath\newName\newName.sua; for example, anotherPath
                    // D:\Work and newName X give D:\Work\X\X.sua.
                    Logger.Info("Reloading project: path=" + anotherUri.FullPath);
                    var projectInfoTuple = _projectMananger.LoadProjectInfo(anotherUri);
                    // A nonzero second tuple item is shown as a dialog code. The method then
                    // returns with ProjectInfo unchanged, so the view model keeps the original
                    // project even though the new copy was written.
                    if (projectInfoTuple.Item2 != 0)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            KeyInitialize();
                            DialogHelper.Instance.ShowWarning(projectInfoTuple.Item2);
                        }));
                        return;
                    }
                    Logger.Info("Reconstructing project: path=" + projectInfoTuple.Item1.LongProjectPath.FullPath);

                    // The old primary key is read before ProjectInfo is replaced, so the
                    // RefreshProject message carries both the previous key and the reloaded info.
                    string oldkey = ProjectInfo.PrimaryKey.ToString();
                    ProjectInfo = projectInfoTuple.Item1;
                    Messenger.Default.Send(new ProjectMessage
                    {
                        Order = Order.RefreshProject,
                        Content = oldkey,
                        Info = ProjectInfo
                    });
                }
            }
        }
        #endregion

        #region ShortCut Event

        /// <summary>
        /// 바로가기랑 Drawing DrawClear의 중복을 제거.
        /// </summary>
        public void ShortCutEvent()
        {
            // With no strokes selected, the shortcut removes images instead; selected strokes are
            // deleted only when some exist.
            if (!Drawing.IsSelectedStrokesExisted())
            {
                OnRemoveImageCommand();
            }
            else
            {
                // Stroke deletion is blocked when no image is selected or when the task-manager
                // check on the selected image returns true.
                if (SelectedImage == null)
                    return;

                if (SelectedImage != null)
                {
                    if (SelectedImageTaskManagerException())
                        return;
                }


                Drawing.ShortCutDeleteStrokes();
                // Undo and redo are both switched off after a shortcut stroke deletion.
                UndoEnabled = false;
                RedoEnabled = false;
            }
        }
        #endregion

      

        /// <summary>
        /// These lock objects are static, so any locking on them is shared across all instances of
        /// this view model.
        /// </summary>
        private static readonly object _capaListLock = new object();
        private static readonly object _runStatusLock = new object();
        private static readonly object _multiLoadLock = new object();
        private static readonly object _comparisonLoadLock = new object();
        private static readonly object _projectInfoLock = new object();
        private static readonly object _dataInfoLock = new object();
        private static readonly object _filterCheckLock = new object();
        private static readonly object _imageListLock = new object();
        private static readonly object _selectedImageLock = new object();
        private static readonly object _currentImageLock = new object();
        private static readonly object _searchFilterCollectionLock = new object();
        private static readonly object _drawingLock = new object();
        private static readonly object _selectToolInfoLock = new object();
        private static readonly object _dialogVisibleLock = new object();
        private static readonly object _displayModesLock = new object();
        private static readonly object _selectedDisplayModeLock = new object();
        private static readonly object _imageDataGridMenuLock = new object();
        private static readonly object _classInfoLock = new object();
        private static readonly object _modelListLock = new object();
        private static readonly object _selectedModelLock = new object();
        private static readonly object _resultInfoLock = new object();
        public static readonly string[] _displays = new string[] { "Fit", "Original (1:1)", "Fill", "ROI", "Custom" };
        private static object saveLock = new object();

        /// <summary>
        /// Like the other wizard and filter properties below, the setter raises change notification
        /// every time, even when the same value is assigned.
        /// </summary>
        public DalmeDor.Model.ProjectData.AugDataModel WizardAugDataModel
        {
            get { return _WizardAugDataModel; }
            set
            {
                _WizardAugDataModel = value;
                RaisePropertyChanged("WizardAugDataModel");
            }
        }

        public DalmeDor.Model.Train.BaseTrainParamModel WizardParamDataModel
        {
            get { return _WizardParamDataModel; }        
            set
            {
                _WizardParamDataModel = value;
                RaisePropertyChanged("WizardParamDataModel");
            }
        }

        /// <summary>
        /// One-Class-Learning Training Wizard에서 대기, Complete에서 전체 Patch Size 및 Capacity로 Training 여부에 대한 Flag
        /// </summary>
        public bool IsOneClassLearningTrainingWithAllPatchSizeAndCapacity
        {
            get { return _IsOneClassLearningTrainingWithAllPatchSizeAndCapacity; }
            set
            {
                _IsOneClassLearningTrainingWithAllPatchSizeAndCapacity = value;
                RaisePropertyChanged("IsOneClassLearningTrainingWithAllPatchSizeAndCapacity");
            }
        }

        public DalmeDor.Model.Evaluate.AfterEvaluateFilterModel AfterEvaluateFilter
        {
            get { return _AfterEvaluateFilter; }
            set
            {
                _AfterEvaluateFilter = value;
                RaisePropertyChanged("AfterEvaluateFilter");
            }
        }

        public DalmeDor.Model.Evaluate.EvaluateFilterModel EvaluateFilter
        {
            get { return _EvaluateFilter; }
            set
            {
                _EvaluateFilter = value;
                RaisePropertyChanged("EvaluateFilter");
            }
        }
        /// <summary>
        /// Creation happens only once; an existing WizardParamDataModel is kept whatever the
        /// arguments are. Comparison and Multi inputs get models only for segmentation and
        /// classification, so other pairs such as Comparison with Detection leave the property
        /// null.
        /// </summary>
        public void CreateTrainWizardParam(DalmeDor.Model.ProjectData.ProjectType PrjType, DalmeDor.Model.ProjectData.ImageInputType InputType)
        {
            if (WizardParamDataModel != null)
                return;

            // 생성
            switch (InputType)
            {
                case ImageInputType.Single:
                    switch (PrjType)
                    {
                        case ProjectType.Segmentation:
                            WizardParamDataModel = new SegmentationParamModel();
                            break;
                        case ProjectType.Classification:
                            WizardParamDataModel = new ClassficationParamModel();
                            break;
                        case ProjectType.Detection:
                            WizardParamDataModel = new DetectionParamModel();
                            break;
                        case ProjectType.OneClassLearning:
                            WizardParamDataModel = new SegmentationOclParamModel();
                            break;
                    }
                    break;
                case ImageInputType.Comparison:
                    switch (PrjType)
                    {
                        case ProjectType.Segmentation:
                            WizardParamDataModel = new SegmentationICParamModel();
                            break;
                        case ProjectType.Classification:
                            WizardParamDataModel = new ClassficationICParamModel();
                            break;
                    }
                    break;
                case ImageInputType.Multi:
                    switch (PrjType)
                    {
                        case ProjectType.Segmentation:
                            WizardParamDataModel = new SegmentationMultiParamModel();
                            break;
                        case ProjectType.Classification:
                            WizardParamDataModel = new ClassficationMultiParamModel();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// The capacity picks a subfolder name, which is joined under DefaultBaseModelDirPath
        /// inside the application base directory. For example, Large with a detection project and
        /// the default folder gives &lt;base&gt;\weights\detection_large. A capacity not in the
        /// switch leaves the name empty and yields &lt;base&gt;\weights\.
        /// </summary>
        public string GetNewTrainBaseModelPath(DalmeDor.Model.ProjectData.ProjectType PrjType, DalmeDor.TrainModelCapacities TrainCapacity, string DefaultBaseModelDirPath = "weights")
        {
            string ModelPath = string.Empty;
            switch (TrainCapacity)
            {
                case TrainModelCapacities.Small:
                    ModelPath = $"small";
                    break;
                case TrainModelCapacities.Normal:
                    ModelPath = $"normal";
                    break;
                case TrainModelCapacities.Large:
                    ModelPath = PrjType == ProjectType.Detection ? $"detection_large" : $"large";
                    break;
                case TrainModelCapacities.ExtraLarge:
                    ModelPath = $"extra_large";
                    break;
                case TrainModelCapacities.Advanced:
                    ModelPath = $"advanced";
                    break;
            }

            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $@"{DefaultBaseModelDirPath}\{ModelPath}");
        }

        public string GetContinueTrainBaseModelPath(string SelectedBaseModelName)
        {
            // Joins the chosen model name onto the project's Model directory.
            return (Path.Combine(GetTrainModelDirPath(), SelectedBaseModelName));
        }

        public string GetTrainModelDirPath()
        {
            // The Model directory is ProjectPath\ProjectName\Model, built through LongPathUri.
            LongPathUri modelUri = new LongPathUri(ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model", LongPathUri.Type.Directory);
            return modelUri.FullDirectory;
        }

        public string GetTrainModelFullPath(string ModelName)
        {
            LongPathUri modelUri = new LongPathUri(ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model", LongPathUri.Type.Directory);
            // Same directory as GetTrainModelDirPath, with ModelName set as the file name.
            modelUri.SetFileName(ModelName);
            return modelUri.FullPath;
        }


        //StatusBar Command
        private void ShowGetScoreMessage() { RunStatus.ProcessMessage = "Get Score From Model...."; }
        private void ResetDefectScoreThreshold()
        {
            // _plotMouseFlag is raised only while the threshold is reset. An unapplied model
            // resets the threshold to ScoreMax; an applied model restores its stored
            // OCL_Threshold.
            _plotMouseFlag = true;
            if (!SelectedModel.IsApplied)
            {
                DefectScoreThreshold = ScoreMax;
            }
            else
            {
                DefectScoreThreshold = SelectedModel.OCL_Threshold;
            }
            _plotMouseFlag = false;

        }
        
        private void UpdateOCLConfusionMatrix()
        {
            SetOCLConfusionMatrix();
        }

        public void CheckCopy() //StatusBar Check
        {
            // UI state is reset on the dispatcher: the status bar is hidden, the copy count zeroed
            // and the dialog closed. Data info is then recomputed from ImageList.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                RunStatus.Hide();
                RunStatus.CopiedCount = 0;
                IsDialogVisible = false;
            }));
            _dataService.UpdateDataInfo(DataInfo, ImageList);

            _processRunStop = false; //초기화
        }

        public void CancelCopy()
        {
            // Cancellation is cooperative: this only sets _processRunStop, which CheckCopy clears
            // again for the next run.
            _processRunStop = true; //취소
        }
    }
}
