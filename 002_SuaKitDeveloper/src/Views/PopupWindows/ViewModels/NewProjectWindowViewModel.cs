/*
 * Backs the new-project dialog. It keeps the project being defined in a ProjectInfoModel and the
 * selection flags in a NewProjectVisibleModel, and it exposes the bindable title, description and
 * visibility properties that the view shows. The constructor seeds a Classification/Single
 * default, makes sure the default projects folder exists, and then wires the commands. Choosing a
 * project type or input type goes through VisibleManager, and the result adjusts ProjectData and
 * which input options are shown. Create validates the name and target folder, stamps creation
 * data, fills in per-input-type image counts (possibly through a nested modal dialog), sets
 * DialogResult to true and raises RequestClose; Cancel raises RequestClose with DialogResult
 * false.
 */
using System;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;
using PelvoNia.VisibleService;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using CyteVel.Views.PopupWindows.Views;
using System.Collections.Generic;
using DalmeDor.Platform.FileSystem;
using CyteVel.Dialogs;
using DalmeDor.Platform.Error;
using System.Reflection;
using DalmeDor.Utility;
using TalmeVo.Localization;
using System.Windows.Controls;

namespace CyteVel.Views.PopupWindows.ViewModels
{
    /// <summary>
    /// Setters call the base class's RaisePropertyChanged with no equality check, so assigning an
    /// unchanged value still notifies the view.
    /// </summary>
    public class NewProjectWindowViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Holds the selection flags for project type and input type that VisibleManager reads and
        /// updates; the Detection and OneClassLearning branches also reset its image flags
        /// directly.
        /// </summary>
        private NewProjectVisibleModel _selectProject;        
        private ProjectInfoModel _projectData;
        private string _memo;
        private string _projectTitle = string.Empty;
        private string _projectDescription;
        private string _inputTitle;
        /// <summary>
        /// Stays false unless the create path reaches its success step, so whoever shows the window
        /// can read it after RequestClose fires.
        /// </summary>
        private bool _dialogResult;
        private bool _multiImageInfoVisible = false;        

        /// <summary>
        /// Filled with the choices 2 through 12 in InitData.
        /// </summary>
        private List<int> _imageCountList;
        /// <summary>
        /// Starts at 0 and becomes the first list entry in InitData; the Multi Segmentation create
        /// path treats 0 as no selection and aborts.
        /// </summary>
        private int _selectedImageCount = 0;

        private Visibility _isEnableMulti = Visibility.Visible;
        private Visibility _isEnableComparison = Visibility.Visible;
        #endregion

        /// <summary>
        /// The setter only stores the reference and raises no change notification when the object
        /// is replaced.
        /// </summary>
        public NewProjectVisibleModel SelectProject
        {
            get { return _selectProject; }
            set
            {
                _selectProject = value;                
            }
        }
        
        public ProjectInfoModel ProjectData
        {
            get
            {
                return _projectData;
            }
            set
            {                
                _projectData = value;
                RaisePropertyChanged("ProjectData");
            }
        }
        public string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                _memo = value;
                RaisePropertyChanged("Memo");
            }
        }
        public string ProjectTitle
        {
            get
            {
                return _projectTitle;
            }
            set
            {
                _projectTitle = value;
                RaisePropertyChanged("ProjectTitle");
            }
        }
        
        public string ProjectDescription
        {
            get
            {
                return _projectDescription;
            }
            set
            {
                _projectDescription = value;
                RaisePropertyChanged("ProjectDescription");
            }
        }

        public string InputTitle
        {
            get
            {
                return _inputTitle;
            }
            set
            {
                _inputTitle = value;
                RaisePropertyChanged("InputTitle");
            }
        }

        /// <summary>
        /// Plain property with no notification; it is set just before Close in both the create and
        /// cancel paths.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }

        /// <summary>
        /// Becomes true only for the Multi input type combined with Segmentation, through
        /// OnSelectInputTypeCommand or the Segmentation branch of OnSelectProjectTypeCommand.
        /// </summary>
        public bool MultiImageInfoVisible
        {
            get
            {
                return _multiImageInfoVisible;
            }
            set
            {
                _multiImageInfoVisible = value;
                RaisePropertyChanged("MultiImageInfoVisible");
            }
        }

        public List<int> ImageCountList
        {
            get
            {
                return _imageCountList;
            }

            set
            {
                _imageCountList = value;

                RaisePropertyChanged("ImageCountList");
            }
        }

        public int SelectedImageCount
        {
            get { return _selectedImageCount; }
            set
            {
                _selectedImageCount = value;

                RaisePropertyChanged("SelectedImageCount");
            }
        }

        /// <summary>
        /// Set to Hidden for Detection and OneClassLearning and Visible for the other project
        /// types; Hidden keeps the option's layout space while hiding it.
        /// </summary>
        public Visibility IsEnableMulti
        {
            get { return _isEnableMulti; }
            set 
            { 
                _isEnableMulti = value;

                RaisePropertyChanged("IsEnableMulti");
            }
        }
        
        public Visibility IsEnableComparison
        {
            get { return _isEnableComparison; }
            set 
            { 
                _isEnableComparison = value;

                RaisePropertyChanged("IsEnableComparison");
            }
        }
        
        //Commands
        public ICommand SelectProjectCommand { get; set; }
        public ICommand SelectInputTypeCommand { get; set; }
        public ICommand CreateNewProjectCommand { get; set; } //새프로젝트 생성
        public ICommand CancelCommand { get; set; } //Cancel
        public ICommand ProjectLocationCommand { get; set; }
        public ICommand NewProjectLoadedCommand { get; set; }

        //Member variables
        private string _defaultProjectPath = Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\Documents\SuaKIT\Projects");

        //Constructor
        public NewProjectWindowViewModel()
        {
            // InitData runs first so that ProjectData and SelectProject are non-null before any
            // command handler can touch them.
            InitData();
            InitCommand();
        }

        private void InitData()
        {
            // These flags match the ProjectData defaults set below, so the view and the model
            // agree before the user picks anything.
            SelectProject = new NewProjectVisibleModel()
            {
                IsClassification = true,
                IsSingleImage = true
            };

            InputTitle = "Input Type";

            ProjectData = new ProjectInfoModel();
            ProjectData.InputType = ImageInputType.Single;
            ProjectData.ProjectType = ProjectType.Classification;

            ProjectData.LongProjectPath = new LongPathUri(_defaultProjectPath, LongPathUri.Type.Directory);

            // Creates the default base directory at construction time if it is missing; any
            // failure here is not caught in this method.
            if (!ProjectData.LongProjectPath.Exists())
                ProjectData.LongProjectPath.CreateDirectoryRecursively();

            ImageCountList = new List<int>();

            // The bounds give the values 2, 3, …, 12, which is 11 entries, so ImageCountList[0]
            // below is 2.
            for (int i = 2; i < 13; i++)
            {
                ImageCountList.Add(i);
            }

            SelectedImageCount = ImageCountList[0];

            ProjectTitle = LocalizationLib.GetLocalizaionString("String2102");
            ProjectDescription = LocalizationLib.GetLocalizaionString("String557");
            MultiImageInfoVisible = false;
            IsEnableComparison = Visibility.Visible;
            IsEnableMulti = Visibility.Visible;

            DialogResult = false;
        }

        private void InitCommand()
        {
            // The generic RelayCommand passes the view's CommandParameter string through as the
            // order argument.
            SelectProjectCommand = new RelayCommand<string>(OnSelectProjectTypeCommand);
            SelectInputTypeCommand = new RelayCommand<string>(OnSelectInputTypeCommand);
            CancelCommand = new RelayCommand(OnCancelCommand);
            CreateNewProjectCommand = new RelayCommand(OnCreateNewProjectCommand);
            ProjectLocationCommand = new RelayCommand(OnProjectLocationCommand);
            NewProjectLoadedCommand = new RelayCommand(OnLoadedCommand);
        }

        /// <summary>
        /// Re-derives the title and description from whichever project flag is set when the view
        /// loads, checking Classification, Segmentation and Detection in that order and treating
        /// every other case alike.
        /// </summary>
        private void OnLoadedCommand()
        {
            if (SelectProject.IsClassification)
            {
                ProjectTitle = LocalizationLib.GetLocalizaionString("String2102");
                ProjectDescription = LocalizationLib.GetLocalizaionString("String557");
            }
            else if (SelectProject.IsSegmentation)
            {
                ProjectTitle = LocalizationLib.GetLocalizaionString("String2103");
                ProjectDescription = LocalizationLib.GetLocalizaionString("String558");
            }
            else if (SelectProject.IsDetection)
            {
                ProjectTitle = LocalizationLib.GetLocalizaionString("String2104");
                ProjectDescription = LocalizationLib.GetLocalizaionString("String559");
            }
            else
            {
                ProjectTitle = LocalizationLib.GetLocalizaionString("String2105");
                ProjectDescription = LocalizationLib.GetLocalizaionString("String2105");
            }
        }

        /// <summary>
        /// Each check below returns early and leaves the window open; only a pass through all of
        /// them sets DialogResult and closes.
        /// </summary>
        private void OnCreateNewProjectCommand()
        {
            // Validation
            if (ProjectData.ProjectName == null || ProjectData.ProjectName.Trim().Length == 0)
            {
                DialogHelper.Instance.ShowWarning(2247);
                return;
            }

            // Appends the project name under the chosen base directory, so the existence check,
            // validation and log all refer to the final project folder.
            ProjectData.LongProjectPath.SetRelativeDirectory(ProjectData.ProjectName);

            Logger.Info($"Preparing to create a new project: path={ProjectData.LongProjectPath.FullDirectory}");

            // An existing folder with the same name blocks creation rather than reusing it.
            if (ProjectData.LongProjectPath.Exists())
            {
                Logger.Error($"The same project already exists: {ProjectData.LongProjectPath.FullDirectory}");
                DialogHelper.Instance.ShowWarning(390);
                return;                
            }

            ErrorBox validation = ProjectData.LongProjectPath.ValidatePath();

            if (validation.Error != ErrorBox.Result.OK)
            {
                Logger.Error("Validating file path is failed.");
                // Formats a localized template with a second localized string whose key is built
                // from the error's code; for example, DialogCode 12 looks up "String12".
                DialogHelper.Instance.ShowWarning(-1, String.Format(LocalizationLib.GetLocalizaionString("String818"), LocalizationLib.GetLocalizaionString($"String{validation.DialogCode}")));
                return;                
            }
            else
            {
                // If none of the four project-type flags is set, the command returns silently and
                // the dialog stays open.
                if (SelectProject.IsSegmentation || SelectProject.IsClassification || SelectProject.IsDetection || SelectProject.IsOneClassLearning)
                {
                }
                else
                {
                    return;
                }                

                ProjectData.CreateDate = DateTime.Now;
                ProjectData.PrimaryKey = Guid.NewGuid();
                ProjectData.Version = VersionUtil.GetVersion(Assembly.GetExecutingAssembly());

                //멀티 분할 타입
                if (ProjectData.InputType == ImageInputType.Multi && ProjectData.ProjectType == ProjectType.Segmentation)
                {
                    if (SelectedImageCount == 0)
                        return;

                    ProjectData.ImageCountByGroup = SelectedImageCount;
                }
                //멀티 분류 타입
                else if (ProjectData.InputType == ImageInputType.Multi && ProjectData.ProjectType == ProjectType.Classification)
                {
                    // For Multi Classification, a nested modal dialog collects the image count and
                    // size limits instead.
                    MultiImageCountView multiImageCountView = new MultiImageCountView();
                    MultiImageCountViewModel multiImageCountViewModel = new MultiImageCountViewModel();

                    multiImageCountView.DataContext = multiImageCountViewModel;
                    // Removing the handler before adding it ensures that Close is attached exactly
                    // once to this dialog's RequestClose.
                    multiImageCountViewModel.RequestClose -= multiImageCountView.Close;
                    multiImageCountViewModel.RequestClose += multiImageCountView.Close;

                    // ShowDialog blocks until the nested view closes, so the result is read only
                    // after the user finishes.
                    multiImageCountView.ShowDialog();

                    if (multiImageCountViewModel.DialogResult)
                    {
                        ProjectData.ImageCountByGroup = multiImageCountViewModel.SelectedImageCount;
                        // The pixel budget is width times height; for example, 640 × 480 gives
                        // 307200.
                        ProjectData.MaxPixelCount = multiImageCountViewModel.MaxWidth * multiImageCountViewModel.MaxHeight;
                        ProjectData.MaxWidth = multiImageCountViewModel.MaxWidth;
                        ProjectData.MaxHeight = multiImageCountViewModel.MaxHeight;
                        // Copies the nested view model's ch value into ImageCh.
                        ProjectData.ImageCh = multiImageCountViewModel.ch;
                    }
                    else if(multiImageCountViewModel.DialogResult == false)
                    {
                        // Cancelling the nested dialog abandons creation but keeps this window
                        // open for another try.
                        return;
                    }
                }
                //비교 이미지 타입
                else if (ProjectData.InputType == ImageInputType.Comparison)
                {
                    // Comparison input always groups images in pairs.
                    ProjectData.ImageCountByGroup = 2;
                }

                // Any other combination, such as Single input, keeps whatever ImageCountByGroup
                // was already set, for example 1 from the Detection or OneClassLearning branch.
                DialogResult = true;
                Close();
            }            
        }

        private void OnCancelCommand()
        {
            DialogResult = false;
            Close();
        }

        private void OnSelectInputTypeCommand(string order)
        {
            // A null or empty parameter is ignored, and the current input type is kept.
            if (string.IsNullOrEmpty(order))
                return;

            // VisibleManager updates the selection flags and returns a value that is cast to the
            // input-type enum.
            ProjectData.InputType = (ImageInputType)VisibleManager.Instance.SetInputType(SelectProject, order);

            if (ProjectData.InputType == ImageInputType.Multi && SelectProject.IsSegmentation)
            {
                MultiImageInfoVisible = true;
            }
            else
            {
                MultiImageInfoVisible = false;
            }

        }

        /// <summary>
        /// Switches on the type name that VisibleManager returns after updating the flags; a name
        /// that matches no case changes nothing here.
        /// </summary>
        private void OnSelectProjectTypeCommand(string order)
        {
            if (string.IsNullOrEmpty(order))
                return;
            switch (VisibleManager.Instance.SetProjectTools(SelectProject, order))
            {
                case "Classification":
                    ProjectTitle = LocalizationLib.GetLocalizaionString("String2102");
                    ProjectDescription = LocalizationLib.GetLocalizaionString("String557");

                    ProjectData.ProjectType = ProjectType.Classification;

                    MultiImageInfoVisible = false;
                    IsEnableComparison = Visibility.Visible;
                    IsEnableMulti = Visibility.Visible;
                    break;

                case "Segmentation":
                    ProjectTitle = LocalizationLib.GetLocalizaionString("String2103");
                    ProjectDescription = LocalizationLib.GetLocalizaionString("String558");

                    ProjectData.ProjectType = ProjectType.Segmentation;

                    // The multi-image info is only switched on here, when the Multi image flag is
                    // already set.
                    if (SelectProject.IsMultiImage == true)
                        MultiImageInfoVisible = true;

                    IsEnableComparison = Visibility.Visible;
                    IsEnableMulti = Visibility.Visible;
                    break;

                case "Detection":
                    ProjectTitle = LocalizationLib.GetLocalizaionString("String2104");
                    ProjectDescription = LocalizationLib.GetLocalizaionString("String559");

                    ProjectData.ProjectType = ProjectType.Detection;

                    // Detection supports only single images, so the input type is forced to Single
                    // with a group size of 1, any Multi or Comparison choice is reset, and those
                    // options are hidden below.
                    ProjectData.InputType = ImageInputType.Single;
                    ProjectData.ImageCountByGroup = 1;
                    MultiImageInfoVisible = false;

                    if (SelectProject.IsMultiImage == true || SelectProject.IsComparisonImage == true)
                    {
                        SelectProject.IsMultiImage = false;
                        SelectProject.IsComparisonImage = false;
                        SelectProject.IsSingleImage = true;
                    }

                    IsEnableComparison = Visibility.Hidden;
                    IsEnableMulti = Visibility.Hidden;

                    break;

                case "OneClassLearning":
                    ProjectTitle = LocalizationLib.GetLocalizaionString("String2105");
                    ProjectDescription = LocalizationLib.GetLocalizaionString("String2232");

                    ProjectData.ProjectType = ProjectType.OneClassLearning; ;

                    // Same single-image forcing as Detection, with the Multi and Comparison
                    // options hidden.
                    ProjectData.InputType = ImageInputType.Single;
                    ProjectData.ImageCountByGroup = 1;
                    MultiImageInfoVisible = false;

                    if (SelectProject.IsMultiImage == true || SelectProject.IsComparisonImage == true)
                    {
                        SelectProject.IsMultiImage = false;
                        SelectProject.IsComparisonImage = false;
                        SelectProject.IsSingleImage = true;
                    }

                    IsEnableComparison = Visibility.Hidden;
                    IsEnableMulti = Visibility.Hidden;
                    break;

            }
        }

        private void OnProjectLocationCommand()
        {
            // The folder picker opens at the current base directory, and a null or empty return is
            // treated as a cancel.
            var basePath = DialogHelper.Instance.SetProjectLocation(ProjectData.LongProjectPath.BaseDirectory);

            if (String.IsNullOrEmpty(basePath))
            {
                Logger.Info("[UX] User canceled the base project location dialog.");                
            }
            else
            {
                LongPathUri chosenLongPath = new LongPathUri(basePath, LongPathUri.Type.Directory);

                ErrorBox validation = chosenLongPath.ValidatePath();

                if (validation.Error != ErrorBox.Result.OK)
                {
                    // Same localized warning pattern as in create, but with a different template
                    // for the chosen location.
                    DialogHelper.Instance.ShowWarning(-1, String.Format(LocalizationLib.GetLocalizaionString("String819"), LocalizationLib.GetLocalizaionString($"String{validation.DialogCode}")));
                    return;
                }

                Logger.Info($"Setting base project directory: path={chosenLongPath.FullDirectory}");
                // Replaces the whole path object, so create appends the project name to this new
                // base.
                ProjectData.LongProjectPath = chosenLongPath;
            }
        }        

        //Event Handlers
        public event Action RequestClose;      

        /// <summary>
        /// Raises RequestClose for whichever view subscribed; with no subscriber nothing happens,
        /// and DialogResult must already be set by then.
        /// </summary>
        public virtual void Close()
        {
            RequestClose?.Invoke();
        }        
    }
}
