/*
 * Backs a start screen: it loads recent-project history, sorts it by week and filters it by name,
 * and builds a fixed list of tutorial projects. User actions become ProjectMessage broadcasts on
 * the default Messenger, so whichever subscriber handles them does the actual new, open, tutorial
 * or session work. The constructor creates the commands and the tutorial list. History is read on
 * the first load of the view, or whenever SetRecentProjectList is called, and session data comes
 * only from SetSession. RecentProjectList is shared state: the search command edits visibility
 * flags on the same history entries the view shows.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using TalmeVo.Localization;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using DalmeDor.Message;
using DalmeDor.Model.History;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform;
using DalmeDor.Utility;
using PelvoNia.DataBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace CyteVel.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for IsEnableSession; it can only become true through the setter's
        /// SessionCount check.
        /// </summary>
        private bool _isEnableSession = false;
        private ObservableCollection<HistoryModel> _recentProjectList;
        public ObservableCollection<HistoryModel> RecentProjectList
        {
            get
            {
                return _recentProjectList;
            }
            set
            {
                _recentProjectList = value;
                RaisePropertyChanged(nameof(RecentProjectList));
            }
        }

        /// <summary>
        /// Filled only by SetSession; this class reads it nowhere else, so it is exposed for other
        /// code to consume.
        /// </summary>
        public List<ProjectInfoModel> Session { get; set; }

        private int _sessionCount;
        public int SessionCount
        {
            get
            {
                return _sessionCount;
            }
            set
            {
                _sessionCount = value;
                RaisePropertyChanged(nameof(SessionCount));
            }
        }

        public bool IsEnableSession
        {
            get { return _isEnableSession; }
            set
            {
                // Any request to enable is overridden to false while SessionCount is zero or
                // negative, so SessionCount must be assigned before this property. For example,
                // setting true with SessionCount 0 stores false.
                _isEnableSession = SessionCount > 0 ? value : false;
                RaisePropertyChanged(nameof(IsEnableSession));
            }
        }

        private ObservableCollection<TutorialGroupModel> _tutorialList;
        public ObservableCollection<TutorialGroupModel> TutorialList
        {
            get
            {
                return _tutorialList;
            }
            set
            {
                _tutorialList = value;
                RaisePropertyChanged(nameof(TutorialList));
            }
        }

        /// <summary>
        /// Set once the first load of the view completes, so later Loaded events, such as returning
        /// to this view, do not re-check dependencies or reload history.
        /// </summary>
        private bool _isProgramLaunched = false;

        public ICommand ProjectMessageCommand { get; set; }

        public ICommand OpenTutorialProjectCommand { get; set; }

        public ICommand DeleteRecentProjectCommand { get; set; }

        public ICommand LoadProjectCommand { get; set; }

        public ICommand SearchProjectCommand { get; set; }

        public ICommand HomeViewLoadedCommand { get; set; }

        public HomeViewModel()
        {
            InitCommand();
        }

        private void InitCommand()
        {
            ProjectMessageCommand = new RelayCommand<string>(SendMessageToProjectViewModel);
            OpenTutorialProjectCommand = new RelayCommand<object>(OnOpenTutorialProjectCommand);
            DeleteRecentProjectCommand = new RelayCommand(OnDeleteRecentProjectCommand);
            LoadProjectCommand = new RelayCommand<object>(OnLoadProjectCommand);
            SearchProjectCommand = new RelayCommand<string>(OnSearchCommand);
            HomeViewLoadedCommand = new RelayCommand<string>(OnHomeViewLoaded);
            // The tutorial list is built eagerly here and does not depend on the history service,
            // so it exists before the view loads.
            LoadTutorialProject();
        }

        /// <summary>
        /// Runs only once per program run; later calls return at once because of
        /// _isProgramLaunched.
        /// </summary>
        private void OnHomeViewLoaded(object obj)
        {
            // If home view reloaded, ignore following statement
            if (_isProgramLaunched) { return; }

            // Check if if media package is installed
            if (!Dependency.IsMediaPlaybackInstalled())
            {
                DialogHelper.Instance.ShowWarning(764);
                App.Current.Shutdown();
            }

            // Check and load (or dump) recent project's data
            try
            {
                // The service result replaces the list outright and may be null; only a non-empty
                // result is re-wrapped in week order.
                RecentProjectList = HistoryService.Instance.GetDatas();
                if(RecentProjectList != null && RecentProjectList.Count > 0)
                    RecentProjectList =
                    new ObservableCollection<HistoryModel>(RecentProjectList.OrderBy(recent => recent.Week));
                else
                {
                    Logger.Info("No recent project list to load, skipping...");
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"History data is not compatiable or corrupted. abort: message={ex.Message}");
                DialogHelper.Instance.ShowWarning(821);
                // A history read failure is treated as fatal here, while SetRecentProjectList only
                // logs the same kind of failure.
                App.Current.Shutdown();
            }
            _isProgramLaunched = true;
        }

        /// <summary>
        /// An empty search makes every history entry visible again. Otherwise each entry is shown
        /// only if its ProjectName contains the text, using case-sensitive ordinal matching: "Cam"
        /// matches "Camera01" but not "camera01". Only IsVisible flags change; the collections
        /// themselves are never rebuilt.
        /// </summary>
        private void OnSearchCommand(string search)
        {
            if(string.IsNullOrEmpty(search) || search == "")
            {
                foreach (var recent in RecentProjectList)
                {
                    recent.Histories.ForEach(element => element.IsVisible = true);
                }
                return;
            }

            foreach(var recent in RecentProjectList)
            {
                recent.Histories.ForEach(element =>
                {
                    if (element.ProjectName.Contains(search)) { element.IsVisible = true; }
                    else { element.IsVisible = false; }
                });
            }
        }

        private void OnLoadProjectCommand(object obj)
        {
            // The exact-type comparison rejects subclasses of HistoryUnitModel as well as null and
            // unrelated items.
            if (obj == null || obj.GetType() != typeof(HistoryUnitModel))
            {
                return;
            }

            HistoryUnitModel projectData = obj as HistoryUnitModel;

            // The project file is expected in a folder named after the project, with the same base
            // name: ProjectPath\Name\Name.
            string projectPath =
                Path.Combine(projectData.ProjectPath, projectData.ProjectName, projectData.ProjectName);

            try
            {
                // The length counts the full path including the ".sua" extension. A 146-character
                // base path gives 150 and is accepted; 147 gives 151 and is refused.
                var length = projectPath.Length + ".sua".Length;
                if (length > 150)
                {
                    DialogHelper.Instance.ShowWarning(2047);
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Error($"OnCreateNewProjectCommand Error Message __ {e.Message}");
                DialogHelper.Instance.ShowWarning(2047);
                return;
            }

            var projFileDirInfo = new DirectoryInfo(Path.Combine(projectData.ProjectPath, projectData.ProjectName));
            var projFileInfo = new FileInfo(projectPath + ".sua");
            // Both the project folder and the .sua file must exist; the warning shows the full
            // file path inserted into the localized text.
            if (!projFileDirInfo.Exists || !projFileInfo.Exists)
            {
                DialogHelper.Instance.ShowWarning(-1, string.Format(LocalizationLib.GetLocalizaionString("String2027"), $"{projFileInfo.FullName}"));
                return;
            }

            // Unlike the plain "Open" order, this message carries the resolved file path in
            // Content, so the receiver can open it without prompting.
            var message = new ProjectMessage() { Order = Order.Open, Content = $"{projFileInfo.FullName}" };
            Messenger.Default.Send<ProjectMessage>(message);
        }

        private void OnDeleteRecentProjectCommand()
        {
            // The view is emptied before the stored data is cleared. If clearing fails, only the
            // error is logged: the screen stays empty, but the stored history remains and
            // SetRecentProjectList would read it back.
            RecentProjectList = new ObservableCollection<HistoryModel>();

            try
            {
                HistoryService.Instance.ClearTableData();
            }
            catch(Exception e)
            {
                Logger.Error($"Failed to clear table data, message={e.Message}");
            }
        }

        private void OnOpenTutorialProjectCommand(object projectData)
        {
            // Anything that is not a TutorialItemModel, including null, is ignored without a
            // message.
            TutorialItemModel tutorialInfo = projectData as TutorialItemModel;
            if (tutorialInfo == null)
                return;

            string projectPath = tutorialInfo.ProjectPath;

            // Tutorial files are expected under the user's Documents folder, and their existence
            // is checked only here, when one is opened, not when the list is built.
            if (!File.Exists(projectPath))
            {
                Console.WriteLine("Not found Tutorial Project File");
                DialogHelper.Instance.ShowWarning(394);
                return;
            }

            var message = new ProjectMessage() { Order = Order.Tutorial, Content = projectPath };
            Messenger.Default.Send<ProjectMessage>(message);

        }

        /// <summary>
        /// Maps the command parameter to a message order with case-sensitive matching; unknown or
        /// empty strings send nothing.
        /// </summary>
        private void SendMessageToProjectViewModel(string order)
        {
            // Wrong order
            if (string.IsNullOrEmpty(order))
                return;

            ProjectMessage message = new ProjectMessage();
            switch (order)
            {
                case "New":
                    message.Order = Order.New;
                    Messenger.Default.Send<ProjectMessage>(message);
                    break;
                case "Open":
                    message.Order = Order.Open;
                    // A null Content asks the receiver for a plain open, with no file chosen yet,
                    // in contrast to opening a recent project.
                    message.Content = null;
                    Messenger.Default.Send<ProjectMessage>(message);
                    break;
                case "Session":
                    // The same SessionCount guard as IsEnableSession, so a session message is
                    // never sent when SetSession found no sessions.
                    if (SessionCount <= 0)
                        break;

                    message.Order = Order.Session;
                    Messenger.Default.Send<ProjectMessage>(message);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reloads and week-sorts history like the first view load, but a failure here is only
        /// logged and the previous list stays in place.
        /// </summary>
        public void SetRecentProjectList()
        {
            try
            {
                RecentProjectList = HistoryService.Instance.GetDatas();
                if (RecentProjectList != null && RecentProjectList.Count > 0)
                    RecentProjectList =
                    new ObservableCollection<HistoryModel>(RecentProjectList.OrderBy(recent => recent.Week));
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to read history data: message={e.Message}");
            }
        }

        /// <summary>
        /// The assignment order matters: SessionCount must be set before IsEnableSession, whose
        /// setter checks it. Any exception, including a null result from GetSession, is swallowed,
        /// so Session may be updated while the count and flag keep their previous values.
        /// </summary>
        public void SetSession()
        {
            try
            {
                Session = HistoryService.Instance.GetSession();
                SessionCount = Session.Count;
                IsEnableSession = (SessionCount > 0) ? true : false;
            }
            catch
            {
                // pass error
            }
        }

        private void LoadTutorialProject()
        {
            // The path is resolved when the view model is built, so a change to the Documents
            // location afterwards is not picked up.
            string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            // Four groups hold six tutorial items in all; their order here is the display order.
            var ret = new List<TutorialGroupModel>();

            // Arrange tutorial information
            ret.Add(new TutorialGroupModel
            {
                GroupTitle = "Single",
                Items = new ObservableCollection<TutorialItemModel>
                {
                    new TutorialItemModel
                    {
                        // Image paths are relative, so they resolve against the application's own
                        // resources, not the file system.
                        ProjectImage = LoadImageFromUri(@"/Images/Tutorials/singlex_segmentation.png"),
                        ProjectType = "Segmentation",
                        Description = "Find Defects on Smartphone Film",
                        ProjectPath = Path.Combine(rootPath, "SuaKIT", "Tutorial Projects", "SuaKIT_Tutorial_SinglexSegmentation", "SuaKIT_Tutorial_SinglexSegmentation.sua")
                    },
                    new TutorialItemModel
                    {
                        ProjectImage = LoadImageFromUri(@"/Images/Tutorials/singlex_classification.png"),
                        ProjectType = "Classification",
                        Description = "Classify Chip resistors",
                        ProjectPath = Path.Combine(rootPath, "SuaKIT", "Tutorial Projects", "SuaKIT_Tutorial_SinglexClassification", "SuaKIT_Tutorial_SinglexClassification.sua")
                    },
                    new TutorialItemModel
                    {
                        ProjectImage = LoadImageFromUri(@"/Images/Tutorials/singlex_detection.png"),
                        ProjectType = "Detection",
                        Description = "Find and Count Pills",
                        ProjectPath = Path.Combine(rootPath, "SuaKIT", "Tutorial Projects", "SuaKIT_Tutorial_SinglexDetection", "SuaKIT_Tutorial_SinglexDetection.sua")
                    }
                }
            });

            ret.Add(new TutorialGroupModel
            {
                GroupTitle = "Image Comparison",
                Items = new ObservableCollection<TutorialItemModel>
                {
                    new TutorialItemModel
                    {
                        ProjectImage = LoadImageFromUri(@"/Images/Tutorials/comparisonx_segmentation.png"),
                        ProjectType = "Comparison",
                        Description = "Find Defects on Textile",
                        ProjectPath = Path.Combine(rootPath, "SuaKIT", "Tutorial Projects", "SuaKIT_Tutorial_ComparisonxSegmentation", "SuaKIT_Tutorial_ComparisonxSegmentation.sua")
                    }
                }
            });

            ret.Add(new TutorialGroupModel
            {
                GroupTitle = "Multi",
                Items = new ObservableCollection<TutorialItemModel>
                {
                    new TutorialItemModel
                    {
                        ProjectImage = LoadImageFromUri(@"/Images/Tutorials/multix_classification.png"),
                        ProjectType = "MultiImage",
                        Description = "Find Defects on USB surface",
                        ProjectPath = Path.Combine(rootPath, "SuaKIT", "Tutorial Projects", "SuaKIT_Tutorial_MultixClassification", "SuaKIT_Tutorial_MultixClassification.sua")
                    }
                }
            });

            ret.Add(new TutorialGroupModel
            {
                GroupTitle = "One Class Learning",
                Items = new ObservableCollection<TutorialItemModel>
                {
                    new TutorialItemModel
                    {
                        ProjectImage = LoadImageFromUri(@"/Images/Tutorials/oneclassx_segmentation.png"),
                        ProjectType = "Segmentation",
                        Description = "Find Defects on Smartphone Film",
                        ProjectPath = Path.Combine(rootPath, "SuaKIT", "Tutorial Projects", "SuaKIT_Tutorial_OneClassxSegmentation", "SuaKIT_Tutorial_OneClassxSegmentation.sua")
                    }
                }
            });

            // Wrapping the list in a new collection and assigning it through the property raises
            // the change notification once for the whole list.
            TutorialList = new ObservableCollection<TutorialGroupModel>(ret);
        }

        /// <summary>
        /// Builds an image from a relative or absolute URI. UriSource may only be set between
        /// BeginInit and EndInit, and the image is configured when EndInit runs.
        /// </summary>
        BitmapImage LoadImageFromUri(string uri)
        {
            BitmapImage source = new BitmapImage();
            source.BeginInit();
            source.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            source.EndInit();
            return source;
        }
    }
}
