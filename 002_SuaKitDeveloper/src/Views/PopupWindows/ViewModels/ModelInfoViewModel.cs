/*
 * Backs a popup that lists a project's trained models and lets the user pick up to two of them for
 * side-by-side review, with a loss graph, training parameters and a confusion matrix per pick. The
 * constructor reads the project type into four flags, builds the services and lists, wires the
 * commands and registers for ModelAlertMessage. Incoming messages and imports fill
 * ProjectModelList, which feeds the model grid. Rows picked in that grid move into ShowModelList.
 * The view must fire ModelDataGridLoadedCommand before the add and remove commands run, because
 * they read the grid's live selection. OnClosing unregisters the messenger, and the view can be
 * closed through RequestClose.
 */
namespace CyteVel.Views.PopupWindows.ViewModels
{
    #region Using

    using Dialogs;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using TalmeVo.Localization;
    using Microsoft.Win32;
    using OxyPlot;
    using DalmeDor.Platform.Error;
    using DalmeDor.Platform.FileSystem;
    using TalmeVo;
    using CyteVel.ViewModels.Base;
    using CyteVel.Views.PopupWindows.Views;
    using DalmeDor;
    using DalmeDor.Message;
    using DalmeDor.Model.ProjectData;
    using DalmeDor.Model.Train;
    using DalmeDor.Utility;
    using PelvoNia.ProjectService;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CoreService;

    #endregion

    /// <summary>
    /// View model for the model-info popup. Its state is the full model list, the list picked for
    /// comparison, project-type flags and the two DataGrid references handed over by the view.
    /// </summary>
    public class ModelInfoViewModel : BaseViewModel
    {
        #region Field

        /// <summary>
        /// Models picked for comparison, each wrapped with its built loss graph.
        /// OnAddModelInfoCommand keeps this at two entries or fewer.
        /// </summary>
        private ObservableCollection<ModelInfoModel> _showModelList;

        /// <summary>
        /// Every model shown in the model grid. It grows through OnGetMessage and imports and
        /// shrinks through deletes.
        /// </summary>
        private ObservableCollection<TrainDataModel> _projectModelList;

        private TrainDataModel _selectedModel;

        private bool _isOpenConfusionMatrix = false;

        /// <summary>
        /// The four type flags are set together in the constructor. For any ProjectType other than
        /// the four handled there, all of them stay false and no training-parameter column is made
        /// visible.
        /// </summary>
        private bool _isOneClass;

        private bool _isClassification = false;

        private bool _isDetection;

        private bool _isSegmentation;

        /// <summary>
        /// Set true by OnClosing so the caller can tell the popup was closed through its closing
        /// command.
        /// </summary>
        private bool _dialogResult;

        /// <summary>
        /// Models whose Guid appears here are skipped when a ModelAlertMessage arrives. InitData
        /// starts it empty.
        /// </summary>
        public List<TrainDataModel> _backupList;

        #endregion

        #region Attribute

        public ObservableCollection<ModelInfoModel> ShowModelList
        {
            get => _showModelList;
            set
            {
                _showModelList = value;
                RaisePropertyChanged("ShowModelList");
            }
        }

        public ObservableCollection<TrainDataModel> ProjectModelList
        {
            get => _projectModelList;
            set
            {
                _projectModelList = value;
                RaisePropertyChanged("ProjectModelList");
            }
        }

        public TrainDataModel SelectedModel
        {
            get => _selectedModel;
            set
            {
                _selectedModel = value;
                RaisePropertyChanged("SelectedModel");
            }
        }

        public bool IsOpenConfusionMatrix
        {
            get => _isOpenConfusionMatrix;
            set
            {
                _isOpenConfusionMatrix = value;
                RaisePropertyChanged("IsOpenConfusionMatrix");
            }
        }

        public bool IsOneClass
        {
            get => _isOneClass;
            set
            {
                _isOneClass = value;
                RaisePropertyChanged("IsOneClass");
            }
        }

        public bool IsClassification
        {
            get => _isClassification;
            set
            {
                _isClassification = value;
                RaisePropertyChanged("IsClassification");
            }
        }

        public bool IsDetection
        {
            get => _isDetection;
            set
            {
                _isDetection = value;
                RaisePropertyChanged("IsDetection");
            }
        }

        public bool IsSegmentation
        {
            get => _isSegmentation;
            set
            {
                _isSegmentation = value;
                RaisePropertyChanged("IsSegmentation");
            }
        }

        /// <summary>
        /// Unlike the other properties, the setter raises no PropertyChanged, so bindings do not
        /// see changes to this value.
        /// </summary>
        public bool DialogResult
        {
            get => _dialogResult;
            set
            {
                _dialogResult = value;
            }
        }

        public ProjectInfoModel ProjectInfo { get; set; }

        public ClassInfoModel ClassInfo { get; set; }

        public ICommand ClosingCommand { get; set; }

        public ICommand ConfusionMatrixShowCommand { get; set; }

        public ICommand ParameterShowCommand { get; set; }

        public ICommand GraphShowCommand { get; set; }

        public ICommand ExportModelCommand { get; set; }

        public ICommand TrainParameterDataGridLoadedCommand { get; set; }

        public ICommand ModelSelectionChangedCommand { get; set; }

        public ICommand RemoveModelInfoCommand { get; set; }

        public ICommand ModelDataGridLoadedCommand { get; set; }

        public ICommand ImportModelCommand { get; set; }

        public ICommand DeleteModelInfoCommand { get; set; }

        public ICommand AddModelInfoCommand { get; set; }

        public ICommand ShowModelMemoCommand { get; set; }

        /// <summary>
        /// Raised by Close. Whoever opened the popup subscribes here to close the window.
        /// </summary>
        public event Action RequestClose;


        /// <summary>
        /// While true, TaskManagerException shows a warning and the delete command stops before
        /// changing anything.
        /// </summary>
        public bool IsAddedTaskManager { get; set; }
        #endregion

        #region Private Field

        private ModelService
            _modelService = null;

        private GraphService _graphService = null;
        /// <summary>
        /// Indexes into the training-parameter grid's Columns. Only the list for the current
        /// project type is made visible. Every index must exist in the grid or indexing throws. For
        /// example, the classification list reaches index 10, so that grid needs at least 11
        /// columns.
        /// </summary>
        private int[] _segColumnList = new int[] { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        private int[] _oclColumnList = new int[] { 2, 3, 4, 5, 7, 8, 9 };
        private int[] _detColumnList = new int[] { 0, 1, 4, 5, 6, 7, 8, 9 };
        private int[] _claColumnList = new int[] { 4, 5, 6, 7, 8, 9, 10 };
        /// <summary>
        /// Assigned only when the view fires ModelDataGridLoadedCommand and null until then. Add,
        /// remove and selection handling read SelectedItems from it, and only the delete handler
        /// checks it for null.
        /// </summary>
        private DataGrid _modelDataGrid;
        private DataGrid _trainParameterDataGrid;

        #endregion
        
        #region Constructor
        /// <summary>
        /// The order matters: the flags and ProjectInfo are set before the commands exist, and the
        /// lists are created before the messenger registration, so an incoming message always has a
        /// ProjectModelList to add to.
        /// </summary>
        public ModelInfoViewModel(ProjectInfoModel info, ClassInfoModel classInfo)
        {
            // Exactly one flag ends up true for the four handled types. For example, a Detection
            // project sets only IsDetection, which later selects _detColumnList.
            if (info.ProjectType == ProjectType.Classification)
            {
                IsClassification = true;
                IsDetection = false;
                IsSegmentation = false;
                IsOneClass = false;
            }
            else if (info.ProjectType == ProjectType.Detection)
            {
                IsClassification = false;
                IsDetection = true;
                IsSegmentation = false;
                IsOneClass = false;
            }
            else if(info.ProjectType == ProjectType.Segmentation)
            {
                IsClassification = false;
                IsDetection = false;
                IsSegmentation = true;
                IsOneClass = false;
            }
            else if (info.ProjectType == ProjectType.OneClassLearning)
            {
                IsClassification = false;
                IsDetection = false;
                IsSegmentation = false;
                IsOneClass = true;
            }
            ProjectInfo = info;
            ClassInfo = classInfo;
            _modelService = new ModelService();
            _graphService = new GraphService();
            // ModelService needs the project info for GetProjectType and ImportModel, which the
            // import path calls.
            _modelService.ProjectInfo = info;
            InitData();
            InitCommand();
            InitMessenger();
        }

        /// <summary>
        /// Returns true after showing the warning when IsAddedTaskManager is set. Callers must
        /// return immediately on true.
        /// </summary>
        public bool TaskManagerException()
        {// 작업 관리 중일 경우 팝업(!DialogCode 2039 !Desc '작업 관리에 추가된 상태에서는 수정/삭제 할 수 없습니다.')
            if (IsAddedTaskManager)
            {
                DialogHelper.Instance.ShowWarning((int)DialogCode.String2039);
                return true;
            }
            return false;
        }
        #endregion

        #region Method

        /// <summary>
        /// Creates all three lists as empty, so the handlers never meet a null list after
        /// construction.
        /// </summary>
        private void InitData()
        {
            ProjectModelList = new ObservableCollection<TrainDataModel>();
            _backupList = new List<TrainDataModel>();
            ShowModelList = new ObservableCollection<ModelInfoModel>();
        }

        /// <summary>
        /// Command 초기화
        /// </summary>
        private void InitCommand()
        {
            // Parameterless RelayCommands ignore any command parameter. The RelayCommand<object>
            // ones receive the view's CommandParameter, such as the clicked row or the loaded
            // DataGrid.
            ClosingCommand = new RelayCommand(OnClosing);
            ConfusionMatrixShowCommand = new RelayCommand<object>(OnConfusionMatrixShowCommand);
            ParameterShowCommand = new RelayCommand<object>(OnParameterShowCommand);
            GraphShowCommand = new RelayCommand<object>(OnGraphShowCommand);
            ExportModelCommand = new RelayCommand<object>(OnExportModelCommand);
            TrainParameterDataGridLoadedCommand = new RelayCommand<object>(OnTrainParameterLoadCommand);
            RemoveModelInfoCommand = new RelayCommand<object>(OnRemoveModelInfoCommand);
            ModelDataGridLoadedCommand = new RelayCommand<object>(OnModelDataGridLoadedCommand);
            ImportModelCommand = new RelayCommand(OnImportModelCommand);
            DeleteModelInfoCommand = new RelayCommand(OnDeleteModelInfoCommand);
            AddModelInfoCommand = new RelayCommand(OnAddModelInfoCommand);
            ShowModelMemoCommand = new RelayCommand<object>(OnShowModelMemoCommand);
        }
        /// <summary>
        /// Messsenger 초기화
        /// </summary>
        private void InitMessenger()
        {
            // Stays registered until OnClosing unregisters it. A popup that is closed another way
            // keeps receiving messages.
            Messenger.Default.Register<ModelAlertMessage>(this, OnGetMessage);
        }



        /// <summary>
        /// Returns without change on a null message, a null list or an empty list. Each model is
        /// appended in message order unless its Guid is in _backupList. Entries already present in
        /// ProjectModelList are not checked here.
        /// </summary>
        private void OnGetMessage(ModelAlertMessage data)
        {
            if (data == null || data.NewList == null || data.NewList.Count <= 0)
                return;

            foreach (var model in data.NewList)
            {
                if (!_backupList.Any(element => element.Guid == model.Guid))
                {
                    ProjectModelList.Add(model);
                }
            }
        }



        /// <summary>
        /// 모델을 추가합니다.
        /// 2개까지 추가 가능하며, 하나만 추가되어 있으면 하나만 더 추가 가능합니다.
        /// </summary>
        private void OnAddModelInfoCommand()
        {
            // Needs a current SelectedModel, and stops once two models are already in comparison.
            // The models actually added come from the grid's SelectedItems, not from
            // SelectedModel.
            if (SelectedModel == null
                || ShowModelList.Count >= 2)
                return;

            else
            {
                //ShowModelList에 0개 있을 때 _modelDataGrid에서 선택된 ShowModelList가 3개 이상 선택된 경우
                if (_modelDataGrid.SelectedItems.Count > 2 && ShowModelList.Count == 0)
                {
                    DialogHelper.Instance.ShowWarning((int)DialogCode.String2201);
                    return;
                }
                //ShowModelList에 1개 있을 때 _modelDataGrid에서 선택된 ShowModelList가 2개 이상 선택된 경우
                else if (_modelDataGrid.SelectedItems.Count >= 2 && ShowModelList.Count > 0)
                {
                    DialogHelper.Instance.ShowWarning((int)DialogCode.String2201);
                    return;
                }

                // SelectedItems is enumerated as TrainDataModel, so a grid row of any other type
                // would throw an InvalidCastException here.
                foreach (TrainDataModel item in _modelDataGrid.SelectedItems)
                {
                    // Uses reference equality on the model, so a model already in comparison is
                    // skipped rather than added twice.
                    if (!ShowModelList.Any(element => element.Model == item))
                    {
                        //Loss 그래프
                        List<DataPoint> lossList = new List<DataPoint>();
                        //하이퍼파라미터 세팅 전까지 EpochDate Count와 LossData Count가 불일치 문제
                        if ((item as TrainDataModel).EpochData.Count == (item as TrainDataModel).LossData.Count)
                        {
                            Console.WriteLine("SelectedModel EpochData Count Equal LossData");
                            for (int i = 0; i < (item as TrainDataModel).EpochData.Count; i++)
                            {
                                lossList.Add(new DataPoint((item as TrainDataModel).EpochData[i],
                                                           (item as TrainDataModel).LossData[i]));
                            }
                        }

                        // For segmentation, PatchSize is refreshed from PatchSizeList at
                        // PatchSizeIndex before display. The parameter class is chosen by input
                        // type: Single, Comparison, or any other value as the multi-input class.
                        // An out-of-range PatchSizeIndex throws here.
                        if ((item as TrainDataModel).PrjType == ProjectType.Segmentation)
                        {

                            if ((item as TrainDataModel).InputType == ImageInputType.Single)
                            {
                                var data = (item as TrainDataModel).TrainParameter as SegmentationParamModel;
                                data.PatchSize = data.PatchSizeList[data.PatchSizeIndex];
                            }
                            else if ((item as TrainDataModel).InputType == ImageInputType.Comparison)
                            {
                                var data = (item as TrainDataModel).TrainParameter as SegmentationICParamModel;
                                data.PatchSize = data.PatchSizeList[data.PatchSizeIndex];
                            }
                            else
                            {
                                var data = (item as TrainDataModel).TrainParameter as SegmentationMultiParamModel;
                                data.PatchSize = data.PatchSizeList[data.PatchSizeIndex];
                            }
                        }
                        else if ((item as TrainDataModel).PrjType == ProjectType.Detection)
                        {
                            // The as-cast yields the model's own parameter object, so clearing
                            // Anchors for the Dragon type changes the model itself and not just
                            // what is displayed.
                            var data = (item as TrainDataModel).TrainParameter as DetectionParamModel;
                            if(data.ModelType == DetectionModelTypes.Dragon)
                                data.Anchors.Clear();
                        }

                        //DataGrid에 ModelInfoModel 추가
                        ShowModelList.Add(new ModelInfoModel()
                        {
                            Model = item as TrainDataModel,
                            LossGraph = _graphService.InitLossGraph(lossList)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// 어떤 DataContext를 넘겨도 Closing
        /// </summary>
        private void OnClosing()
        {
            // Unregistering here stops the popup from receiving ModelAlertMessage after it has
            // been closed through this command.
            DialogResult = true;
            Messenger.Default.Unregister<ModelAlertMessage>(this);
        }


        /// <summary>
        /// 모델 DataGrid에서 우클릭->Delete Model
        /// 모델 목록에서 모델을 삭제합니다.
        /// 해당 모델에 대한 Parameter 창과 Graph 창이 열려있다면
        /// 열려있는 창도 모두 닫아준다.
        /// </summary>
        private void OnDeleteModelInfoCommand()
        {
            // Deletion is refused entirely while the popup is flagged as added to the task
            // manager.
            if (TaskManagerException())//작업 관리 상태면 Ex.
                return;

            // Does nothing when the grid is not loaded yet or no row is selected.
            if (_modelDataGrid != null && _modelDataGrid.SelectedItems != null && _modelDataGrid.SelectedItems.Count > 0)
            {
                // Any answer other than true, including a null result, cancels the delete.
                var result = DialogHelper.Instance.ShowOkCancelDialog((int)DialogCode.String2078);
                if (result != true)
                {
                    Logger.Info("OnDeleteModelInfoCommand Cancel");
                    return;
                }
                try
                {
                    // The selection is copied to a List first, so removing rows from the bound
                    // collection does not change the sequence being walked.
                    List<TrainDataModel> list = _modelDataGrid.SelectedItems.Cast<TrainDataModel>().ToList();
                    list.ForEach(element =>
                    {
                        // Matches by Guid, and only the first entry with that Guid is removed.
                        // Only the in-memory lists change here; this method touches no file.
                        if (ProjectModelList.Any(item => item.Guid == element.Guid))
                        {
                            var target = ProjectModelList.First(data => data.Guid == element.Guid);
                            ProjectModelList.Remove(target);

                            //만약 모델 목록에서 삭제하려는 모델이 ShowModelList(ParameterViewer로 보여지던 모델 목록)에 포함된 상태라면 / 시각화 작업 중 인 것이면
                            if (ShowModelList.Any(temp => temp.Model.Guid == element.Guid))
                            {
                                var data = ShowModelList.First(temp => temp.Model.Guid == element.Guid);
                                ShowModelList.Remove(data);
                            }
                        }
                    });
                }
                catch (Exception e)
                {
                    Logger.Error($"OnDeleteModelInfoCommand Error __ {e.Message}");
                }
            }
        }

        /// <summary>
        /// Import flow: pick a .net file, reject the project's own copy, confirm any overwrite,
        /// then check and import on a worker thread. Dialogs and list changes are marshalled back
        /// to the UI dispatcher. Errors thrown anywhere in the flow reach the catch below after the
        /// await.
        /// </summary>
        private async void OnImportModelCommand()
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = ".net";
                dlg.Multiselect = false;
                dlg.Filter = "Model File(.net)|*.net";

                var _dialogResult = dlg.ShowDialog();
                // A null dialog result is not false, so only an explicit cancel returns here.
                if (_dialogResult == false)
                {
                    return;
                }

                string sourcePath = dlg.FileName;
                // The destination keeps the source file name inside ProjectPath\ProjectName\Model.
                // This is the same folder that export copies from.
                string modelSaveFolderPath = ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model";
                string destPath = Path.Combine(modelSaveFolderPath, Path.GetFileName(sourcePath));

                Logger.Info($"Import model: {sourcePath}");

                // Compared case-insensitively, as Windows paths are. Picking a file that is
                // already the project's own model would mean copying it onto itself, so that case
                // is refused.
                if (string.Equals(sourcePath, destPath, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Info($"Self project model: {sourcePath}");
                    string content = string.Format(LocalizationLib.GetLocalizaionString("String505"));
                    DialogHelper.Instance.ShowWarning(-1, content);
                    return;
                }

                // Captured before the import runs. It later decides whether a failed import may
                // delete destPath and whether the old list entry must be replaced.
                bool destExisted = File.Exists(destPath);
                if (destExisted)
                {
                    Logger.Info($"Exist model: {destPath}");
                    string content = string.Format(LocalizationLib.GetLocalizaionString("String419"));
                    var result = DialogHelper.Instance.ShowOkCancelDialog(content);
                    if (result == false)
                    {
                        return;
                    }
                }

                await Task.Factory.StartNew(() =>
                {
                    // The class count passed to the check is 1 for one-class projects, otherwise
                    // the size of ClassList. For example, a detection project with 3 classes
                    // passes 3.
                    int count = ProjectInfo.ProjectType == ProjectType.OneClassLearning ? 1 : ClassInfo.ClassList.Count;
                    TalmeVo.Status isImportable = UnitFunction.isImportableModel(_modelService.GetProjectType(ProjectInfo.ProjectType),
                                                                                ProjectInfo.ImageCountByGroup,
                                                                                count,
                                                                                sourcePath);
                    // Any status other than SUCCESS only warns. Nothing is copied and the list
                    // stays as it was.
                    if (isImportable != TalmeVo.Status.SUCCESS)
                    {
                        Logger.Info(string.Format($"Model import error: {isImportable}"));
                        string content = LocalizationLib.GetLocalizaionString("String464");

                        // The warning is shown through Dispatcher.Invoke because this code runs on
                        // a worker thread and the dialog is UI.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DialogHelper.Instance.ShowWarning(-1, content);
                        });
                    }
                    else
                    {
                        if (!Directory.Exists(modelSaveFolderPath))
                        {
                            Directory.CreateDirectory(modelSaveFolderPath);
                        }

                        // A null return means the import failed.
                        var savedModel = _modelService.ImportModel(ClassInfo.ClassList.ToList(), sourcePath, destPath);

                        if (savedModel == null)
                        {

                            try
                            {
                                // The file at destPath is deleted only if none existed before the
                                // import, so a model file that was already there is never removed
                                // by this cleanup.
                                if (!destExisted)
                                {
                                    File.Delete(destPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex.Message);
                            }

                            var msg = LocalizationLib.GetLocalizaionString("String464");
                            Logger.Info($"ImportResult fail: {msg}");

                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                DialogHelper.Instance.ShowWarning(-1, msg);
                            });
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // On overwrite, the first row whose ModelName equals the file name
                                // is removed and later rows are renumbered. Example: with Nums 1,
                                // 2, 3 and a match at index 1, the old third row becomes Num 2,
                                // and the new model then gets Count + 1 = 3. With no match,
                                // removedIndex stays 0 and the whole list is renumbered from 1.
                                if (destExisted)
                                {
                                    int removedIndex = 0;
                                    for (int i = 0; i < ProjectModelList.Count; i++)
                                    {
                                        if (ProjectModelList[i].ModelName == Path.GetFileName(destPath))
                                        {
                                            ProjectModelList.RemoveAt(i);
                                            removedIndex = i;
                                            break;
                                        }
                                    }

                                    for (int i = removedIndex; i < ProjectModelList.Count; i++)
                                    {
                                        ProjectModelList[i].Num = i + 1;
                                    }
                                }

                                savedModel.Num = ProjectModelList.Count + 1;
                                // Null leaves the evaluation state unset for a freshly imported
                                // model.
                                savedModel.IsEvaluated = null;
                                ProjectModelList.Add(savedModel);
                                Logger.Info($"Import success: {savedModel.ModelName}");
                                DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String417"));
                            });
                        }
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                DialogHelper.Instance.ShowWarning(-1, e.Message);
            }
        }

        /// <summary>
        /// Stores the grid only when the parameter is exactly a DataGrid. A derived grid type would
        /// be ignored.
        /// </summary>
        private void OnModelDataGridLoadedCommand(object dataGrid)
        {
            if (dataGrid == null || dataGrid.GetType() != typeof(DataGrid))
                return;
            _modelDataGrid = dataGrid as DataGrid;
        }

        /// <summary>
        /// dataGrid2 에서의 Remove버튼을 클릭하였을 시 동작하는 이벤트. 만약 DataGrid에 인자가 있다면 그 인자를 제거한다. 
        /// </summary>
        private void OnRemoveModelInfoCommand(object removedTarget)
        {
            // Removes the first comparison entry holding the same model reference. It then clears
            // the grid's selection, so the add command starts from a fresh pick.
            var target = removedTarget as ModelInfoModel;
            if (ShowModelList != null && ShowModelList.Count > 0)
            {
                if (ShowModelList.Any(element => element.Model == target.Model))
                {
                    var data = ShowModelList.First(item => item.Model == target.Model);
                    ShowModelList.Remove(data);
                    _modelDataGrid.UnselectAll();
                }
            }
        }

        /// <summary>
        /// 체크박스 상태만 확인하던 것에서 SelectedItem과 체크박스 상태를 변경했다는 것을 확인하고
        /// MainTitle Model Select 작업 관리자 창에서, Open Parameter View에서 사용하고 있다.
        /// </summary>
        private void OnModelSelectionChangedCommand()
        {
            // Adds every selected model not yet in comparison, building loss points the same way
            // as the add command. Unlike that command, it enforces no count limit and applies no
            // parameter adjustments.
            var collection = _modelDataGrid.SelectedItems.Cast<TrainDataModel>().ToList();
            if (collection != null && collection.Count > 0)
            {
                foreach (var model in collection)
                {
                    if (!ShowModelList.Any(element => element.Model == model))
                    {
                        //Loss 그래프
                        List<DataPoint> lossList = new List<DataPoint>();
                        //하이퍼파라미터 세팅 전까지 EpochDate Count와 LossData Count가 불일치 문제
                        if (model.EpochData.Count == model.LossData.Count)
                        {
                            Console.WriteLine("SelectedModel EpochData Count Equal LossData");
                            for (int i = 0; i < model.EpochData.Count; i++)
                            {
                                lossList.Add(new DataPoint(model.EpochData[i],
                                                           model.LossData[i]));
                            }
                        }

                        //DataGrid에 ModelInfoModel 추가
                        ShowModelList.Add(new ModelInfoModel()
                        {
                            Model = model,
                            LossGraph = _graphService.InitLossGraph(lossList)
                        });
                    }
                }
            }
        }


        /// <summary>
        /// 트레이닝 파라미터 DataGrid에서 프로젝트 타입에 맞는 컬럼만 보이도록 설정합니다.
        /// </summary>
        private void OnTrainParameterLoadCommand(object dataGrid)
        {
            //dataGrid가 null이거나 _parameterDataGrid에 등록하려는 Type이 DataGrid와 다르다면 return.
            if (dataGrid == null || dataGrid.GetType() != typeof(DataGrid))
                return;

            // Every column is collapsed first, so only the current project type's index list ends
            // up visible, whatever the XAML set before.
            _trainParameterDataGrid = dataGrid as DataGrid;
            foreach (var col in _trainParameterDataGrid.Columns)
            {
                col.Visibility = Visibility.Collapsed;
            }

            if (IsClassification)
            {
                foreach (var idx in _claColumnList)
                {
                    _trainParameterDataGrid.Columns[idx].Visibility = Visibility.Visible;
                }
            }
            else if (IsDetection)
            {
                foreach (var idx in _detColumnList)
                {
                    _trainParameterDataGrid.Columns[idx].Visibility = Visibility.Visible;
                }
            }
            else if (IsSegmentation)
            {
                foreach (var idx in _segColumnList)
                {
                    _trainParameterDataGrid.Columns[idx].Visibility = Visibility.Visible;
                }
            }
            else if (IsOneClass)
            {
                foreach (var idx in _oclColumnList)
                {
                    _trainParameterDataGrid.Columns[idx].Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        ///  DataGrid에서 각 행에 있는 Graph 버튼이 눌렸을 때 해당 행의 Graph View를 확인할 수 있게 해주는 = IsOpenGraph
        /// </summary>
        private void OnGraphShowCommand(object model)
        {
            // The parameter is the row's ModelInfoModel itself, matched by reference. Each click
            // flips that row's graph panel between open and closed.
            if (model == null)
                return;

            var temp = ShowModelList.FirstOrDefault(element => element == model);
            if (temp != null)
                temp.IsOpenGraph = !temp.IsOpenGraph;
        }

        /// <summary>
        ///  DataGrid에서 각 행에 있는 Parameter 버튼이 눌렸을 때 해당 행의 Parameter View를 확인할 수 있게 해주는 = IsOpenParameter
        /// </summary>
        private void OnParameterShowCommand(object model)
        {
            // Same toggle pattern as the graph command, applied to the row's parameter panel.
            if (model == null)
                return;

            var temp = ShowModelList.FirstOrDefault(element => element == model);
            if (temp != null)
                temp.IsOpenParameter = !temp.IsOpenParameter;
        }

        private void OnShowModelMemoCommand(object obj)
        {
            // Requires the exact TrainDataModel type, so a subclass instance is ignored.
            if (obj == null || obj.GetType() != typeof(TrainDataModel))
                return;

            TrainDataModel dataModel = obj as TrainDataModel;

            ModelMemoView view = new ModelMemoView();
            view.Owner = Application.Current.MainWindow;
            ModelMemoViewModel viewModel = new ModelMemoViewModel();
            viewModel.CurrentCulture = CurrentCulture;
            view.DataContext = viewModel;
            // Removing the handler before adding it keeps a single Close subscription.
            viewModel.RequestClose -= view.Close;
            viewModel.RequestClose += view.Close;
            if (dataModel.ModelMemo != null)
            {
                // The memo view works on its own copy, so the model keeps its old memo if the
                // dialog is cancelled.
                viewModel.ModelMemo = string.Copy(dataModel.ModelMemo);
                Logger.Info($"ProjectUnitViewModel OnShowModelMemoCommand {dataModel.ModelMemo}");
            }

            // Blocks until the memo window closes. Only an accepted dialog writes the edited memo
            // back to the model.
            view.ShowDialog();

            if (viewModel.DialogResult)
            {
                dataModel.ModelMemo = viewModel.ModelMemo;
            }
        }

        /// <summary>
        /// DataGrid에서 각 행에 있는 Confusion Matrix 버튼이 눌렸을 때 해당 행의 Confusion Matrix를 확인할 수 있게 해주는 = IsOpenConfusionMatrix
        /// </summary>
        private void OnConfusionMatrixShowCommand(object model)
        {
            if (model == null)
                return;

            // Toggles the per-row IsOpenConfusionMatrix on the ModelInfoModel, not this view
            // model's own property of the same name.
            var temp = ShowModelList.FirstOrDefault(element => element == model);
            if (temp != null)
                temp.IsOpenConfusionMatrix = !temp.IsOpenConfusionMatrix;
        }
        /// <summary>
        /// DataGrid에서 각 행에 있는 Export Model 버튼이 눌렸을 때 해당 행의 모델을 Export 시켜준다.
        /// </summary>
        private void OnExportModelCommand(object obj)
        {
            if (obj == null)
            {
                Logger.Warn($"[OnExportModelCommand] Failed to export model, obj is null.");
                return;
            }
            Logger.Info($"[OnExportModelCommand] Starting export model info...");

            // The parameter's ToString value is used as the file name inside the project's Model
            // folder, which is the source of the copy.
            string fileName = obj.ToString();
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                InitialDirectory = ProjectInfo.ProjectPath,
                CheckPathExists = true,
                OverwritePrompt = true,
                Filter = "Model File(.net)|*.net",
                DefaultExt = "net",
                AddExtension = true,
            };
            LongPathUri originUri = new LongPathUri(ProjectInfo.ProjectPath + "\\" + ProjectInfo.ProjectName + "\\Model",
                                                    LongPathUri.Type.Directory);
            originUri.SetFileName(fileName);

            // A null dialog result is not false, so only an explicit cancel returns here.
            if (saveFileDialog.ShowDialog() == false)
            {
                return; // Cancel Clicked
            }
            if (saveFileDialog.FileName == "")
            {
                Logger.Warn($"[OnExportModelCommand] Failed to export model info file: " +
                            $"originPath={originUri.FullPath}");
                DialogHelper.Instance.ShowWarning((int)DialogCode.String2101); //Desc: 올바른 경로가 아닙니다.
                return;
            }
            ErrorBox errorBox = null;
            Logger.Info($"[OnExportModelCommand] Saving model info file: " +
                        $"originPath={originUri.FullPath}, targetPath={saveFileDialog.FileName}");
            // Copies with overwrite enabled, since the save dialog has already asked about
            // overwriting. The success callback and the error callback both set errorBox, which is
            // read right after this call, so the outcome must be reported before CopyTo returns.
            LongPathUri.CopyTo(originUri.FullPath, saveFileDialog.FileName, true,
                               (fullPath) =>
                               {
                                   errorBox = ErrorBox.Create(ErrorBox.Result.OK, 0);
                               },
                               (_errorBox) =>
                               {
                                   errorBox = _errorBox;
                               });

            if (errorBox.Error != ErrorBox.Result.OK)
            {
                Logger.Warn($"Failed to export model info file: originPath={originUri.FullPath}, " +
                            $"targetPath={saveFileDialog.FileName}");
                // The failure text is built by putting the localized string for the ErrorBox's
                // DialogCode into the String816 template.
                DialogHelper.Instance.ShowWarning(-1,
                                                  string.Format(LocalizationLib.GetLocalizaionString("String816"),
                                                            LocalizationLib.GetLocalizaionString($"String{errorBox.DialogCode}")));
            }
            else
            {
                DialogHelper.Instance.ShowWarning((int)DialogCode.String420); //Desc: 모델 내보내기 작업이 완료되었습니다.
            }
        }
        /// <summary>
        /// Virtual, so derived view models can change how the popup is closed.
        /// </summary>
        public virtual void Close()
        {
            RequestClose?.Invoke();
        }
        #endregion
    }
}
