/*
 * Builds, shows and reads back every modal dialog the application uses: confirmations and
 * warnings, project create/copy/save-as/migration forms, color-map, class, model, column and memo
 * editors, and file or folder pickers. Most methods create a view, make the main window its owner,
 * fill its button and message text from LocalizationLib using "String{n}" keys, call ShowDialog,
 * and then copy the result out. View-model dialogs share one pattern: RequestClose is wired to
 * view.Close before DataContext is set, and the view model's DialogResult decides whether edited
 * data or null is returned. The single instance holds the only shared state: the two "show again"
 * flags and the per-preference last-directory map, all of which last as long as the process.
 * Because every call creates WPF windows and reads Application.Current.MainWindow, callers must be
 * on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;

using CyteVel.DrawingTool;
using CyteVel.Views.PopupWindows.ViewModels;
using CyteVel.Views.PopupWindows.Views;
using CyteVel.Dialogs.Views;
using CyteVel.Dialogs.ViewModels;

using DalmeDor.Model;
using DalmeDor.Model.ProjectData;
using DalmeDor.Platform.Error;
using DalmeDor.Platform.FileSystem;
using DalmeDor.Utility;

using PelvoNia.ProjectService;
using OxyPlot.Wpf;

namespace CyteVel.Dialogs
{
    /// <summary>
    /// Process-wide dialog service reached only through Instance; the private constructor stops
    /// other code from creating a second copy with its own flags and directory memory.
    /// </summary>
    public class DialogHelper
    {
        /// <summary>
        /// Lazily filled by the Instance getter on first access and then reused for every later
        /// call.
        /// </summary>
        private static DialogHelper _instance = null;

        //Cropview 외곽선 체크
        private bool? _isShowAgainROI = false;
        /// <summary>
        /// Once either flag holds true, the matching ShowAgain...OkCancelDialog returns true
        /// without showing anything; false and null both let the dialog appear.
        /// </summary>
        private bool? _isShowAgainCrop = false;

        private DialogHelper()
        {

        }
        /// <summary>
        /// Creates the instance on the first read and returns that same object afterwards, so the
        /// flags and _lastDirectories below are shared by all callers.
        /// </summary>
        public static DialogHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DialogHelper();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Builds a new ProjectInfoModel and assigns twelve properties from origin one by one; any
        /// property not assigned here keeps the value a freshly constructed ProjectInfoModel has,
        /// so the copy does not share the view model's object itself.
        /// </summary>
        private ProjectInfoModel CopyData(ProjectInfoModel origin)
        {
            ProjectInfoModel copy = new ProjectInfoModel();
            copy.CreateDate = origin.CreateDate;
            copy.InputType = origin.InputType;
            copy.PrimaryKey = origin.PrimaryKey;
            copy.ProjectMemo = origin.ProjectMemo;
            copy.ProjectName = origin.ProjectName;
            copy.ProjectPath = origin.ProjectPath;
            copy.ProjectType = origin.ProjectType;
            copy.MaxPixelCount = origin.MaxPixelCount;
            copy.MaxWidth = origin.MaxWidth;
            copy.MaxHeight = origin.MaxHeight;
            copy.ImageCh = origin.ImageCh;
            copy.ImageCountByGroup = origin.ImageCountByGroup;

            return copy;
        }

        /// <summary>
        /// 컬러맵 설정 Dialog 표시. 출력 값은 색 설정, 임계치이다.
        /// </summary>
        /// <param name="brush">기존 설정 컬러맵</param>
        /// <param name="threshold">기존 설정 임계치</param>
        /// <param name="project">Defect Score Map 여부</param>
        /// <returns>색 설정, 임계치</returns>
        public ColorMapModel ShowColorMapDialog(System.Windows.Media.LinearGradientBrush brush, double threshold, bool project, bool isEvaluated, double ScoreMin, double ScoreMax, out bool flag)
        {
            // Shows the color-map editor; the caller gets a ColorMapModel holding the edited brush
            // on confirm or null on cancel, and flag reports the dialog's final IsShowOrigin state
            // in both cases.
            SetColorMapView view = new SetColorMapView();
            view.Owner = Application.Current.MainWindow;
            SetColorMapViewModel viewModel = new SetColorMapViewModel();
            viewModel.IsShowThreshold = isEvaluated;
            viewModel.IsShowOrigin = project;
            viewModel.IsShowZero = !project;
            viewModel.MaxScoreText = "- Defect Score: " + string.Format("{0:0.000}",ScoreMax) + "\r\n * " + TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String797");
            viewModel.MinScoreText = "- Defect Score: " + string.Format("{0:0.000}",ScoreMin) + "\r\n * " + TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String796");
            // Scores are scaled by 400 and rounded half up for non-negative input, e.g. ScoreMin
            // 0.25 gives 100.5 and truncates to 100, ScoreMax 0.7371 gives 295.34 and truncates to
            // 295.
            viewModel.FirstThreshold = (int)(ScoreMin * 400 + 0.5);
            viewModel.SecondThreshold = (int)(ScoreMax * 400 + 0.5);
            viewModel.Threshold = threshold;
             view.DataContext = viewModel;
            
            // Removing before adding leaves exactly one RequestClose handler; on this fresh view
            // model the removal is a no-op.
            viewModel.RequestClose -= view.Close;
            viewModel.RequestClose += view.Close;

            // A WPF brush Clone is a separate modifiable copy, so edits made in the dialog never
            // change the brush the caller passed in, which matters when the caller's brush is
            // frozen or still in use.
            viewModel.ColorMap = brush.Clone();
           
            // Called after ColorMap and the thresholds are assigned, so it runs against the values
            // the dialog will open with.
            viewModel.UpdateOffset();
            view.ShowDialog();

            // The returned model carries only Brush; the threshold fields set above are not copied
            // into it here.
            if (viewModel.DialogResult)
            {
                ColorMapModel model = new ColorMapModel()
                {
                    Brush = viewModel.ColorMap,
                };
                // flag is written in both branches because it is an out parameter; it reflects the
                // checkbox state at close, whether or not the user confirmed.
                if (viewModel.IsShowOrigin)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }

                return model;
            }
            else
            {
                if (viewModel.IsShowOrigin)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return null;
            }

        }


        /// <summary>
        /// Lists the project's trained models for viewing or removal and returns the remaining list
        /// on confirm, or null on cancel.
        /// </summary>
        public List<TrainDataModel> ShowModelInfo(ObservableCollection<TrainDataModel> modelList, ProjectInfoModel info, ClassInfoModel classInfo, bool IsEnableRemove)
        {
            ModelInfoView view = new ModelInfoView();
            view.Owner = Application.Current.MainWindow;
            ModelInfoViewModel viewModel = new ModelInfoViewModel(info, classInfo);
            // IsEnableRemove is passed through as IsAddedTaskManager; the view model decides what
            // that enables.
            viewModel.IsAddedTaskManager = IsEnableRemove;
            viewModel.RequestClose -= view.Close;
            viewModel.RequestClose += view.Close;

            // Items are added one by one into the view model's own collection, so removals in the
            // dialog leave the caller's modelList untouched.
            foreach (var item in modelList)
            {
                viewModel.ProjectModelList.Add(item);
            }

            // ToList makes a separate list holding the same item objects, giving the view model a
            // snapshot of the starting contents.
            viewModel._backupList = modelList.ToList();

            view.DataContext = viewModel;
            view.ShowDialog();

            if (viewModel.DialogResult)
            {
                // A new List of the collection's current items is returned, so the caller owns a
                // list detached from the view model that is being dropped.
                List<TrainDataModel> returnVal = viewModel.ProjectModelList.ToList();
                view = null;
                viewModel = null;

                return returnVal;
            }
            else
            {
                view = null;
                viewModel = null;
                return null;
            }
        }

        /// <summary>
        /// Tag 확인 Dialog 
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="tagList"></param>
        /// <param name="images"></param>
        /// <returns></returns>
        public ObservableCollection<ClassModel> EditClassList(ObservableCollection<ClassModel> origin, ProjectInfoModel info,
                                                                List<ImageModel> images, DataService dataService, DrawingViewModel drawing, ClassInfoModel classInfo)
        {
            // Class-count limit by project type: Classification 200, Detection 2, Segmentation 20;
            // any other ProjectType keeps 0.
            int tagCount = 0;
            switch (info.ProjectType)
            {
                case ProjectType.Classification:
                    tagCount = 200;
                    break;
                case ProjectType.Detection:
                    tagCount = 2;
                    break;
                case ProjectType.Segmentation:
                    tagCount = 20;
                    break;
            }

            ClassEditView view = new ClassEditView();
            ClassEditWindowViewModel viewModel = new ClassEditWindowViewModel(info, images);
            viewModel.MAX_CLASSCOUNT = tagCount;
            // The view model works on its own copy of origin, so a cancelled edit leaves origin as
            // it was and it can be returned unchanged.
            viewModel.CopyData(origin);
            viewModel.RequestClose -= view.Close;
            viewModel.RequestClose += view.Close;

            view.DataContext = viewModel;
            view.Owner = Application.Current.MainWindow;
            view.ShowDialog();

            if (viewModel.DialogResult)
            {
                // The edited classes are copied into a new collection so the returned object is
                // not the view model's list.
                ObservableCollection<ClassModel> tags = new ObservableCollection<ClassModel>(viewModel.ClassList);

                // This is a reference comparison against the collection just built, so the update
                // branch runs whenever the dialog is confirmed.
                if (origin != tags)
                {
                    // Project data is updated first, with the original GUIDs so existing entries
                    // can be matched, and the drawing view model is refreshed only afterwards from
                    // the same new list.
                    dataService.UpdateClassInfo(origin, tags, viewModel.GetOriginGuids(), images, classInfo);
                    drawing.UpdateClassDatas(tags);
                }

                view = null;
                viewModel = null;

                return tags;
            }
            else
            {
                // On cancel the caller gets back the very same origin instance.
                return origin;
            }
        }

        /// <summary>
        /// 처음 시작화면에서 New Project Dialog 표시
        /// </summary>
        /// <returns></returns>
        public ProjectInfoModel CreateNewProject(out bool isCancel)
        {
            // Opens the New Project form; on confirm returns a detached ProjectInfoModel with
            // LongProjectPath filled, on cancel returns null and sets isCancel to true.
            NewProjectWindowViewModel viewModel = new NewProjectWindowViewModel();
            NewProjectWindowView view = new NewProjectWindowView();
            view.Owner = Application.Current.MainWindow;
            viewModel.RequestClose -= view.Close;
            viewModel.RequestClose += view.Close;

            if (viewModel.ProjectData != null)
            {
                // The form always starts with one image per group unless the view model has no
                // ProjectData.
                viewModel.ProjectData.ImageCountByGroup = 1;
            }

            view.DataContext = viewModel;
            view.ShowDialog();

            if (viewModel.DialogResult)
            {
                view = null;
                // The result is copied before the view model is reset so that clearing
                // ProjectTitle cannot affect what is returned.
                ProjectInfoModel temp = CopyData(viewModel.ProjectData);
                viewModel.ProjectTitle = string.Empty;

                // LongProjectPath is built on the copy from ProjectPath as a directory and then
                // given ProjectName as its relative directory; CopyData does not assign it, so it
                // must be set here.
                temp.LongProjectPath = new LongPathUri(temp.ProjectPath, LongPathUri.Type.Directory);
                temp.LongProjectPath.SetRelativeDirectory(temp.ProjectName);

                isCancel = false;

                return temp;
            }
            else
            {
                isCancel = true;
                return null;
            }
        }

        /// <summary>
        /// ROi 영역을 표시할 수 없는 이미지입니다. 또는 ROI 영역을 계속 잘라낼수 있습니다. 라는 문구를 편집하여 표시할 수 있습니다.
        /// </summary>
        /// <param name="stringNum"> 선언된 StringNum 사용 </param>
        /// <returns></returns>
        public bool? ShowAgainROIOkCancelDialog(int stringNum)
        {
            // ROI confirmation with a "don't show again" checkbox; its suppression flag is
            // separate from the crop one below.
            OkCancelDialogView view;

            // Only an exact true suppresses the dialog and returns true as if OK were pressed.
            if (_isShowAgainROI == true)
            {
                return true;
            }
            else
            {
                view = new OkCancelDialogView();

                view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11");
                view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12");
                view.IsShowAgain.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String524");
                // stringNum selects the message resource, e.g. 512 looks up key "String512".
                view.mainText.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNum}");
                view.Owner = Application.Current.MainWindow;

                view.ShowDialog();

                // The checkbox is stored whatever button closed the dialog, so ticking it and
                // pressing Cancel still makes every later call return true.
                _isShowAgainROI = view.IsShowAgain.IsChecked;

                return view.DialogResult;
            }
        }

        /// <summary>
        /// Same flow as ShowAgainROIOkCancelDialog but reads and writes _isShowAgainCrop, so crop
        /// and ROI suppression are remembered independently.
        /// </summary>
        public bool? ShowAgainCROPOkCancelDialog(int stringNum)
        {
            OkCancelDialogView view;

            if (_isShowAgainCrop == true)
            {
                return true;
            }
            else
            {
                view = new OkCancelDialogView();

                view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11");
                view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12");
                view.IsShowAgain.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String524");
                view.mainText.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNum}");
                view.Owner = Application.Current.MainWindow;

                view.ShowDialog();

                // Stored regardless of the button pressed, exactly as in the ROI variant.
                _isShowAgainCrop = view.IsShowAgain.IsChecked;

                return view.DialogResult;
            }
        }

        /// <summary>
        /// 프로그램을 닫을 경우 현재 작업내역을 최종 저장할 것인지 확인할 수 있는 다이얼로그입니다.
        /// </summary>
        /// <returns></returns>
        public int ShowClosingDialog()
        {
            // Three-button close prompt with the "show again" checkbox hidden; the int returned is
            // whatever the view puts in _result for the button pressed.
            WindowClosingDialogView dialog;
            dialog = new WindowClosingDialogView();

            dialog.Owner = Application.Current.MainWindow;
            dialog.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String554");
            dialog.btOk.Visibility = Visibility.Visible;
            dialog.btSkip.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String555");
            dialog.btSkip.Visibility = Visibility.Visible;
            dialog.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String556");
            dialog.btCancel.Visibility = Visibility.Visible;
            dialog.IsShowAgain.Visibility = Visibility.Collapsed;
            // Every button is made visible here because the view may start with some of them
            // hidden.
            dialog.mainText.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2227");
            dialog.Owner = Application.Current.MainWindow;


            dialog.ShowDialog();

            return dialog._result;

        }


        /// <summary>
        /// 확인 및 취소 버튼이 존재
        /// </summary>
        /// <param name="stringNum"></param>
        /// <returns></returns>
        public bool? ShowOkCancelDialog(int stringNum, string msg = null)
        {
            // A negative stringNum with a non-empty msg shows msg as given; any other combination
            // looks up "String{stringNum}", e.g. -1 with msg null looks up key "String-1".
            if (stringNum < 0 && !string.IsNullOrEmpty(msg))
            {
                return ShowOkCancelDialog(msg);
            }

            string str = TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNum}"); ;

            return ShowOkCancelDialog(str);
        }

        /// <summary>
        /// 확인 및 취소 버튼이 존재
        /// </summary>
        /// <param name="stringNum"></param>
        /// <returns></returns>
        public bool? ShowOkCancelDialog(string content)
        {
            // Plain OK/Cancel prompt with the checkbox hidden; returns the window's DialogResult,
            // which is null if it closes without one being set.
            OkCancelDialogView view;
            view = new OkCancelDialogView();

            view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11");
            view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12");
            view.IsShowAgain.Visibility = Visibility.Collapsed;
            view.mainText.Text = content;
            view.Owner = Application.Current.MainWindow;

            view.ShowDialog();

            return view.DialogResult;
        }
        /// <summary>
        /// Save As form built on the copy dialog; the out values are read from the text boxes after
        /// closing even on cancel, so callers must check the returned result before using them.
        /// </summary>
        public bool? ShowProjectSaveAsDialog(ProjectInfoModel info, string defaultPath, out string path, out string name, out string memo)
        {
            ProjectCopyDialogView view;

            view = new ProjectCopyDialogView();
            view.Owner = Application.Current.MainWindow;
            view.CopyTitle.Text = "Save As";
            view.CopyDescription.Visibility = Visibility.Collapsed;
            view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11");
            // IsOpen is checked but collapsed just below, so the user cannot change it and this
            // overload does not report it.
            view.IsOpen.IsChecked = true;
            view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12");
            view.tbProjectTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2122");
            view.tbPathTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String437");
            view.tbProjectName.Text = info.ProjectName;
            view.tbProjectLocation.Text = defaultPath;
            view.IsOpen.Visibility = Visibility.Collapsed;
            view.IsOpen.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2244");
            view.Browse.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2124");
            view.tbMemoTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String565");
            view.tbMemo.Text = info.ProjectMemo;

            view.ShowDialog();
            path = view.tbProjectLocation.Text;
            name = view.tbProjectName.Text;
            memo = view.tbMemo.Text;
            return view.DialogResult;

        }
        /// <summary>
        /// Migration form: the name is prefilled as origin plus "_mig", e.g. "Cells" becomes
        /// "Cells_mig", and the memo starts with whatever text the view has by default.
        /// </summary>
        public bool? ShowProjectMigrationDialog(string origin, string defaultPath, out string path, out string name, out bool? open, out string memo)
        {
            ProjectCopyDialogView view;

            view = new ProjectCopyDialogView();
            view.Owner = Application.Current.MainWindow;
            view.CopyTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2245");
            view.CopyDescription.Visibility = Visibility.Collapsed;
            view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11");
            view.IsOpen.IsChecked = true;
            view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12");
            view.tbProjectTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2122");
            view.tbPathTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String437");
            view.tbProjectName.Text = origin + "_mig";
            view.tbProjectLocation.Text = defaultPath;
            view.IsOpen.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2244");
            view.Browse.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2124");
            view.tbMemoTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String565");
            view.ShowDialog();
            path = view.tbProjectLocation.Text;
            name = view.tbProjectName.Text;
            // open is the checkbox value, which starts checked and can be null if the checkbox
            // allows three states.
            open = view.IsOpen.IsChecked;
            memo = view.tbMemo.Text;
            return view.DialogResult;
        }

        /// <summary>
        /// 프로젝트 복사
        /// </summary>
        /// <param name="origin"> 원본 프로젝트 파일 </param>
        /// <param name="path"> 복사될 파일 경로 </param>
        /// <param name="name"> 복사될 파일 이름 </param>
        /// <returns></returns>
        public bool? ShowProjectCopyDialog(ProjectInfoModel info, out string path, out string name, out bool? open, bool isEnableOpen, out string memo)
        {
            // Copy form: the location starts at the project's own path and the outs are filled
            // whatever button closes the dialog.
            ProjectCopyDialogView view;

            view = new ProjectCopyDialogView();
            view.Owner = Application.Current.MainWindow;

            view.CopyTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2121");
            view.CopyDescription.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2255");
            view.CopyDescription.Visibility = Visibility.Visible;
            view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11");
            view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12");
            view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12");
            view.tbProjectTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2122");
            view.tbPathTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String437");
            // The proposed name uses one more than the stored copy count, e.g. "Cells" with
            // CopyCount 2 gives "Cells_copy3".
            view.tbProjectName.Text = string.Format("{0}_copy{1}", info.ProjectName, info.CopyCount + 1);
            view.tbProjectLocation.Text = info.ProjectPath;
            view.IsOpen.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2123");
            // isEnableOpen only enables or disables the checkbox; its initial checked state is
            // whatever the view defines.
            view.IsOpen.IsEnabled = isEnableOpen;
            view.Browse.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2124");
            view.tbMemoTitle.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String565");
            view.tbMemo.Text = info.ProjectMemo;

            view.ShowDialog();

            path = view.tbProjectLocation.Text;
            name = view.tbProjectName.Text;
            open = view.IsOpen.IsChecked;
            memo = view.tbMemo.Text;

            return view.DialogResult;
        }

        /// <summary>
        /// Save / Don't save / Cancel prompt for a caller-supplied message; the int returned is the
        /// view's Result for the button pressed.
        /// </summary>
        public int ShowThreeButtonDialog(string msg)
        {
            ThreeButtonDialogView view;

            view = new ThreeButtonDialogView();
            view.Owner = Application.Current.MainWindow;

            view.btSave.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String554");
            view.btDontSave.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String555");
            view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12");
            view.mainText.Text = msg;

            view.ShowDialog();

            return view.Result;
        }
        /// <summary>
        /// Preset prompts chosen by mode, each with its own message resource and OK button text;
        /// optional msg1..msg3 fill the message's format placeholders.
        /// </summary>
        public bool? ShowOkCancelDialog(DialogNum mode, string msg1 = null, string msg2 = null, string msg3 = null)
        {
            OkCancelDialogView view;
            view = new OkCancelDialogView();

            // Stays 0 for any mode not handled below, which makes the method return null without
            // showing anything.
            int stringNum = 0;

            switch (mode)
            {
                case DialogNum.DeleteImage:
                    stringNum = 42; //선택된 영상을 삭제하시겠습니까?
                    view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String43"); //삭제
                    break;
                case DialogNum.ExistCheck:
                    stringNum = 164; //메세지 : 입력된 값은 이미 리스트에 있습니다.
                    view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11"); //메세지 : 확인
                    break;
                case DialogNum.ExistCheckOverWrite:
                    stringNum = 241; //메세지 : 경고! 이미 존재합니다. 중복된 클래스를 건너뛰시겠습니까? (건너뛸시 원본 유지됨.)
                    // Only the overwrite case shows a third Skip button, which is why the
                    // three-state result is returned at the end.
                    view.btSkip.Visibility = Visibility.Visible;
                    view.btSkip.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String177"); //건너뛰기
                    view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String165"); //생성 (원본 교체)
                    break;
                default:
                    view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11"); //확인
                    break;
            }

            if (stringNum == 0)
            {
                return null;
            }

            // Format argument count follows which messages are non-null: msg1 alone passes one,
            // msg1 and msg2 pass two, and every other combination, including all null, passes
            // three.
            if (msg1 != null && msg2 == null && msg3 == null)
            {
                view.mainText.Text = string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNum}"), msg1);
            }
            else if (msg1 != null && msg2 != null && msg3 == null)
            {
                view.mainText.Text = string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNum}"), msg1, msg2);
            }
            else
            {
                view.mainText.Text = string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNum}"), msg1, msg2, msg3);
            }

            view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String12"); //메세지 : 취소
            view.Owner = Application.Current.MainWindow;
            view.IsShowAgain.Visibility = Visibility.Collapsed;
            view.ShowDialog();
            // Hides Skip again after the window has closed.
            view.btSkip.Visibility = Visibility.Collapsed;


            // Three-state result rather than DialogResult, so the Skip choice can be told apart
            // from OK and Cancel.
            return view.DialogResultOfThreeState;
        }

        /// <summary>
        /// 예, 아니오를 선택할 수 있는 다이얼로그
        /// </summary>
        /// <param name="messageStringNo"> 전달인자를 1개까지 사용가능</param>
        /// <returns>bool? 반환</returns>
        public bool? ShowYesNoDialog(int messageStringNo, bool isShowCheckBox = true)
        {
            // Yes/No prompt; the message resource is shown as is, without format arguments.
            OkCancelDialogView view = new OkCancelDialogView();
            view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String244"); //Yes
            view.btCancel.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String245");
            view.mainText.Text = (TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{messageStringNo}"));
            // The checkbox can be shown, but its state is not read back here; only DialogResult is
            // returned.
            view.IsShowAgain.Visibility = isShowCheckBox ? Visibility.Visible : Visibility.Collapsed;
            view.Owner = Application.Current.MainWindow;
            view.ShowDialog();

            return view.DialogResult;
        }

        public bool? ShowOkDialog(int msgCode)
        {
            // Looks up "String{msgCode}" and delegates, so both overloads share one display path.
            return ShowOkDialog(TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{msgCode}"));
        }

        public bool? ShowOkDialog(string msg)
        {
            // Single-button notice; the result is the window's DialogResult.
            OkDialog view = new OkDialog();

            view.Content.Text = msg;
            view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11");//확인
            view.Owner = Application.Current.MainWindow;
            view.ShowDialog();

            return view.DialogResult;
        }

        /// <summary>
        /// 경고창 해당 화면에 출력
        /// </summary>
        /// <param name="stringNumber"> 출력할 메세지의 번호 </param>
        /// <param name="msg"> 보낼 메세지1 </param>
        /// <param name="msg"> 보낼 메세지2 </param>
        /// <param name="msg"> 보낼 메세지3 </param>
        public void ShowWarning(int stringNumber, string msg1 = null, string msg2 = null, string msg3 = null)
        {
            // Warning text is chosen by which messages are non-null and, for one message, by the
            // sign of stringNumber.
            WarningDialog view = new WarningDialog();


            // No messages: the resource is shown without formatting, as ShowWarning(395) and
            // ShowWarning(ErrorBox) rely on.
            if (msg1 == null && msg2 == null && msg3 == null)
            {
                view.mainText.Text = TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNumber}");
            }
            else if (msg1 != null && msg2 == null && msg3 == null)
            {
                // A non-positive stringNumber with one message shows that message as is, e.g.
                // ShowWarning("x") becomes ShowWarning(-1, "x") and displays "x".
                if (stringNumber > 0)
                {
                    view.mainText.Text = string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNumber}"), msg1);
                }
                else
                {
                    view.mainText.Text = msg1;
                }

            }
            else if (msg1 != null && msg2 != null && msg3 == null)
            {
                // Two or three messages always go through the resource, so stringNumber must be a
                // valid key here.
                view.mainText.Text = string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNumber}"), msg1, msg2);
            }
            else if (msg1 != null && msg2 != null && msg3 != null)
            {
                view.mainText.Text = string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{stringNumber}"), msg1, msg2, msg3);
            }


            view.btOk.Content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String11"); //확인

            view.Owner = Application.Current.MainWindow;
            // If msg1 is null while msg2 or msg3 is set, no branch above matched and mainText
            // keeps the view's default text.
            view.ShowDialog();

        }

        /// <summary>
        /// 프로젝트 열기 위한 Dialog 표시
        /// </summary>
        /// <returns></returns>
        public string OpenProject()
        {
            // Single-file picker for project files; returns the chosen path, or null on cancel, on
            // a missing file or after an exception.
            CommonOpenFileDialog dialog = null;
            string path = null;
            try
            {
                dialog = new CommonOpenFileDialog();
                dialog.AllowNonFileSystemItems = false;
                dialog.EnsureReadOnly = true;
                dialog.IsFolderPicker = false;
                dialog.Multiselect = false;
                dialog.Filters.Add(new CommonFileDialogFilter("Project(*.sua)", "*.sua"));

                if (dialog.ShowDialog().Equals(CommonFileDialogResult.Ok))
                {

                    // A file that does not exist on disk is rejected with warning 395 and path
                    // stays null.
                    if (File.Exists(dialog.FileName))
                        path = dialog.FileName;
                    else
                    {
                        path = null;
                        ShowWarning(395);
                    }

                }
            }
            catch (Exception e)
            {
                // The exception is only written to the console; path keeps whatever it held when
                // the exception was thrown.
                Console.WriteLine($"Exception : NewProjectWindowViewModel.OnProjectLocationCommand() - {e.Message}");
            }
            finally
            {
                // The dialog wraps native resources, so it is disposed on every path, including
                // when construction or ShowDialog throws.
                if ((dialog == null).Equals(false))
                {
                    dialog.Dispose();
                }
            }

            return path;
        }

        /// <summary>
        /// Multi-file picker: flag true offers PNG images, false offers JSON files.
        /// </summary>
        public List<string> LoadImportFiles(bool flag)
        {
            CommonOpenFileDialog dialog = null;
            // Starts as an empty list, so cancel or an exception returns an empty list rather than
            // null.
            List<string> listPath = new List<string>();
            try
            {
                dialog = new CommonOpenFileDialog();
                dialog.AllowNonFileSystemItems = false;
                dialog.EnsureReadOnly = true;
                dialog.IsFolderPicker = false;
                dialog.Multiselect = true;
                if (flag)
                {
                    dialog.Filters.Add(new CommonFileDialogFilter("Image(*.png)", "*.png"));
                }
                else
                {
                    dialog.Filters.Add(new CommonFileDialogFilter("Json(*.json)", "*.json"));
                }

                if (dialog.ShowDialog().Equals(CommonFileDialogResult.Ok))
                {
                    listPath = dialog.FileNames.ToList();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"Exception : NewProjectWindowViewModel.OnProjectLocationCommand() - {e.Message}");
            }
            finally
            {
                if ((dialog == null).Equals(false))
                {
                    dialog.Dispose();
                }
            }

            return listPath;
        }

        /// <summary>
        /// 이미지 파일 선택하여 해당 경로 반환
        /// </summary>
        /// <returns></returns>
        public List<string> LoadImageFiles()
        {
            // Multi-file image picker; returns null on cancel or if any selected file fails path
            // validation, otherwise all selected paths in dialog order.
            Logger.Info("[UX] Loading images with OpenFileDialog.");
            OpenFileDialog dialog = new OpenFileDialog();

            dialog.DefaultExt = ".jpg";
            dialog.Multiselect = true;
            // The dialog itself does not check existence; each name is checked by
            // LongPathUri.ValidatePath below instead.
            dialog.CheckFileExists = false;
            dialog.CheckPathExists = false;
            dialog.Filter = PelvoNia.ImageService.ImageService.IMAGE_DIALOG_FILTER;

            bool? result = dialog.ShowDialog();

            // Returns null for both an explicit cancel and an empty selection.
            if (result == false || dialog.FileNames.Length == 0)
            {
                Logger.Info("[UX] User canceled image file dialog.");
                return null;
            }

            Logger.Debug("Loading Images(" + dialog.FileNames.Length + ")...");

            List<string> retval = new List<string>(dialog.FileNames.Length);

            foreach (string str in dialog.FileNames)
            {
                LongPathUri file = new LongPathUri(str, LongPathUri.Type.File);
                ErrorBox error = file.ValidatePath();
                // The first invalid file aborts the whole load with null, so callers never get a
                // partial list; the warning goes through ShowWarning(-1, text) and is displayed as
                // composed here.
                if ((error.Error) != ErrorBox.Result.OK)
                {
                    Instance.ShowWarning(-1, string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String817"), TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{error.DialogCode}")));
                    return null;
                }

                retval.Add(str);
            }

            Logger.Debug("Loading Images(" + dialog.FileNames.Length + ")...Done.");
            return retval;
        }

        /// <summary>
        /// 이미지 파일 선택하여 해당 경로 반환
        /// </summary>
        /// <returns></returns>
        public List<string> LoadImageFilesFromFolders()
        {
            // Multi-folder picker with the same rules as LoadImageFiles: null on cancel or on the
            // first folder that fails validation.
            Logger.Info("[UX] Loading images from folders with OpenFileDialog.");

            CommonOpenFileDialog dialog = null;

            dialog = new CommonOpenFileDialog(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2125"));

            dialog.AllowNonFileSystemItems = false;
            dialog.EnsureReadOnly = true;
            dialog.IsFolderPicker = true;
            dialog.Multiselect = true;

            if (!dialog.ShowDialog().Equals(CommonFileDialogResult.Ok) || dialog.FileNames.Count() == 0)
            {
                Logger.Info("[UX] User canceled image folder dialog.");
                // There is no try/finally here, so the dialog is disposed by hand before each
                // return.
                dialog.Dispose();
                return null;
            }


            Logger.Debug("Loading Images from folders(" + dialog.FileNames.Count() + ").");

            List<string> retval = new List<string>(dialog.FileNames.Count());

            foreach (string str in dialog.FileNames)
            {
                LongPathUri dir = new LongPathUri(str, LongPathUri.Type.Directory);
                ErrorBox error = dir.ValidatePath();
                // Each folder is validated as a directory path; one failure discards the whole
                // selection.
                if ((error.Error) != ErrorBox.Result.OK)
                {
                    Instance.ShowWarning(-1, string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String817"), TalmeVo.Localization.LocalizationLib.GetLocalizaionString($"String{error.DialogCode}")));
                    dialog.Dispose();
                    return null;
                }

                retval.Add(str);
            }

            dialog.Dispose();
            return retval;
        }

        /// <summary>
        /// 컬럼 출력 설정하는 UI
        /// </summary>
        /// <param name="dataGrid"></param>
        public List<ColumnEditModel> ShowColumnEditDialog(ProjectInfoModel info, DataGrid datagrid, DataService service)
        {
            // Lets the user choose visible grid columns and returns the edited list, or null on
            // cancel; applying the result to the grid is left to the caller.
            List<ColumnEditModel> columns = new List<ColumnEditModel>();

            // InitColumns(null, null) supplies the indexes of the columns that may be edited; all
            // others are skipped.
            int[] index = service.InitColumns(null, null);

            // These named columns are listed with IsEnabled false; any other name defaults to
            // true.
            Dictionary<string, bool> enables = new Dictionary<string, bool>
            {
                ["Num"] = false,
                ["FirstName"] = false,
                ["Memo"] = false
            };

            foreach (DataGridColumn column in datagrid.Columns)
            {
                int columnIndex = datagrid.Columns.IndexOf(column);

                // Contains is matched against the column's position in datagrid.Columns, so the
                // index list must follow the grid's current order.
                if (index.Contains(columnIndex).Equals(false))
                    continue;

                string name = DalmeDor.Extensions.DataGridHelper.GetName(column);
                // Every editable column must have a TextBlock header, otherwise this cast throws.
                TextBlock header = (TextBlock)column.Header;

                bool isShow = column.Visibility.Equals(Visibility.Visible) ? true : false;

                // For classification with more than one image per group, columns tagged
                // "pixel_wise" or "noise" are left out of the editor.
                if (info.ProjectType == ProjectType.Classification && info.ImageCountByGroup > 1)
                {
                    if (header.Tag != null && (header.Tag.Equals("pixel_wise") || header.Tag.Equals("noise")))
                    {
                        continue;
                    }
                }

                // Index records the column's position so the caller can map each edited entry back
                // to its grid column.
                columns.Add(new ColumnEditModel()
                {
                    Index = datagrid.Columns.IndexOf(column),
                    IsShow = isShow,
                    IsEnabled = enables.ContainsKey(name) ? enables[name] : true,
                    Title = header.Text
                });
            }

            DataGridColumnSetView view = new DataGridColumnSetView();
            view.Owner = Application.Current.MainWindow;
            DataGridColumnSetViewModel viewModel = new DataGridColumnSetViewModel();
            viewModel.Columns = new ObservableCollection<ColumnEditModel>(columns);
            viewModel.RequestClose -= view.Close;
            viewModel.RequestClose += view.Close;
            view.DataContext = viewModel;


            view.ShowDialog();

            if (viewModel.DialogResult)
            {
                List<ColumnEditModel> result = viewModel.Columns.ToList();
                viewModel = null;
                view = null;

                return result;
            }
            else
            {
                viewModel = null;
                view = null;
                return null;
            }
        }

        /// <summary>
        /// 이미지 메모창 편집
        /// </summary>
        /// <param name="data"> 이미지 데이터 정보 </param>
        /// <returns></returns>
        public string ShowImageMemoDialog(ImageModel data)
        {
            // Edits an image's memo; returns the new text on confirm, or null on cancel or when
            // data is null.
            if (data == null)
                return null;

            ImageMemoDialogView view = new ImageMemoDialogView();
            view.Owner = Application.Current.MainWindow;
            ImageMemoDialogViewModel viewModel = new ImageMemoDialogViewModel();

            foreach (ImagePathModel imagePathInfo in data.ImageFiles)
            {
                viewModel.FileNames.Add(imagePathInfo.FileName);
            }
            // A null memo is replaced by "" on the caller's ImageModel itself before the copy
            // below.
            if (data.ImageMemo == null) data.ImageMemo = "";
            // string.Copy gives the view model its own string instance so the memo is not shared
            // with data.
            viewModel.UserMemo = string.Copy(data.ImageMemo);
            viewModel.SystemLog = data.SystemLog;

            viewModel.RequestClose += view.Close;

            view.DataContext = viewModel;

            view.ShowDialog();

            if (viewModel.DialogResult)
            {
                // The handler is removed in both branches, leaving no subscription from the view
                // model to the closed view.
                viewModel.RequestClose -= view.Close;

                string returnVal = string.Copy(viewModel.UserMemo);

                view = null;
                viewModel = null;

                return returnVal;
            }
            else
            {
                viewModel.RequestClose -= view.Close;

                view = null;
                viewModel = null;

                return null;
            }
        }

        /// <summary>
        /// 프로젝트 이동 창에서 path UI 읽어오는 method
        /// </summary>
        /// <param name="defaultPath"> default path </param>
        /// <returns></returns>
        public string SetProjectLocation(string defaultPath = null)
        {
            // Folder picker for a project location; returns the chosen folder, or null on cancel
            // or error.
            CommonOpenFileDialog dialog = null;
            CommonFileDialogResult result = 0;
            string path = null;
            try
            {
                // The using block disposes the dialog when it ends; the finally below can call
                // Dispose again on the same object.
                using (dialog = new CommonOpenFileDialog(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2126")) { AllowNonFileSystemItems = false })
                {
                    dialog.EnsureReadOnly = true;
                    dialog.IsFolderPicker = true;
                    dialog.Multiselect = false;

                    if (defaultPath != null)
                    {
                        dialog.InitialDirectory = defaultPath;
                    }

                    // The active window, if any, becomes the owner so the picker opens above it;
                    // otherwise it opens without an owner.
                    Window window = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);
                    if (window != null)
                        result = dialog.ShowDialog(window);
                    else
                        result = dialog.ShowDialog();


                    if (result.Equals(CommonFileDialogResult.Ok))
                    {
                        path = dialog.FileName;
                        dialog.InitialDirectory = path;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and path keeps whatever value it held when the exception was
                // thrown.
                Logger.Error($"Exception : NewProjectWindowViewModel.OnProjectLocationCommand() __ DialogHelper __ SetProjectLocation() Method - {e.Message}");
            }
            finally
            {
                if ((dialog == null).Equals(false))
                {
                    dialog.Dispose();
                }
            }
            return path;
        }

        /// <summary>
        /// 파일 선택 Dialog 종류 (종류마다 마지막 폴더를 기억)
        /// </summary>
        public enum Preferences
        {
            /// <summary>
            /// Key for the remembered folder in _lastDirectories; each member gets its own
            /// remembered location.
            /// </summary>
            Project
        }

        /// <summary>
        /// Lives on the singleton, so the last folder per preference is remembered for the rest of
        /// the process, not across restarts.
        /// </summary>
        private readonly Dictionary<Preferences, string> _lastDirectories = new Dictionary<Preferences, string>();

        /// <summary>
        /// 파일 하나를 선택하여 경로 반환 (취소 시 null)
        /// </summary>
        public string ShowOpenFile(string title, string filter, Preferences preference)
        {
            // CheckFileExists makes the dialog itself refuse names that do not exist.
            OpenFileDialog dialog = new OpenFileDialog
            {
                Title = title,
                Filter = filter,
                Multiselect = false,
                CheckFileExists = true
            };

            // A preference used for the first time has no entry, so the dialog opens in its
            // default folder.
            if (_lastDirectories.TryGetValue(preference, out string lastDirectory))
                dialog.InitialDirectory = lastDirectory;

            // Both false and null count as cancel; the remembered folder is only updated after a
            // successful pick.
            if (dialog.ShowDialog(Application.Current.MainWindow) != true)
                return null;

            // Stores the folder of the chosen file, e.g. picking "C:\p\a.sua" remembers "C:\p".
            _lastDirectories[preference] = Path.GetDirectoryName(dialog.FileName);
            return dialog.FileName;
        }

        public void ShowWarning(ErrorBox errorBox)
        {
            // Shows the resource for the error's DialogCode with no format arguments.
            ShowWarning(errorBox.DialogCode);
        }

        public void ShowWarning(string message)
        {
            // -1 routes to the branch of ShowWarning that displays message as is.
            ShowWarning(-1, message);
        }

        public bool? ShowProjectSaveAsDialog(string projectName, string defaultPath, out string path, out string name, out bool? open, out string memo)
        {
            // Only the name is set on the temporary model, so the memo box starts from a null
            // ProjectMemo.
            ProjectInfoModel info = new ProjectInfoModel() { ProjectName = projectName };
            bool? result = ShowProjectSaveAsDialog(info, defaultPath, out path, out name, out memo);
            // open is always true in this overload because the inner dialog hides its open
            // checkbox.
            open = true;
            return result;
        }

        /// <summary>
        /// 이전 버전 프로젝트: 마이그레이션 진행 여부 확인
        /// </summary>
        public bool? ShowMigrationProjectDialog(string message)
        {
            // Any extra message is appended after a blank line beneath the resource text.
            string content = TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String2049");
            if (!string.IsNullOrEmpty(message))
                content += "\n\n" + message;

            return ShowOkCancelDialog(content);
        }

        /// <summary>
        /// 마이그레이션된 프로젝트를 저장할 위치, 이름, 메모 입력
        /// </summary>
        public bool? ShowRelocationProjectDialog(string origin, string defaultPath, out string path, out string name, out string memo, out bool? open)
        {
            // Same dialog as ShowProjectMigrationDialog; only the order of the out parameters
            // differs.
            return ShowProjectMigrationDialog(origin, defaultPath, out path, out name, out open, out memo);
        }

        /// <summary>
        /// 없는 이미지/모델 파일 목록 표시. 취소하면 true(프로젝트 열기 중단), 정리하면 false.
        /// </summary>
        public bool ShowInvalidProblemDialog(ProjectType projectType, ImageInputType inputType, InvalidIntegrityModel result, IntegrityErrorDialogViewModel viewModel = null)
        {
            // The model carries only ProjectType and InputType, enough for the default view model;
            // a supplied viewModel takes precedence and this one is then unused.
            ProjectInfoModel info = new ProjectInfoModel() { ProjectType = projectType, InputType = inputType };
            IntegrityErrorDialogView view = new IntegrityErrorDialogView();
            view.Owner = Application.Current.MainWindow;
            view.DataContext = viewModel ?? new IntegrityErrorDialogViewModel(info, new List<ImageModel>(), new List<TrainDataModel>(),
                                                                 result.InvalidImages, result.InvalidModels);

            // ShowDialog returns bool?, so false and null both yield true here.
            return view.ShowDialog() != true;
        }

        /// <summary>
        /// 지난 작업 중 저장되지 않은 이미지 추가/삭제 기록(Temp\temp.txt)이 있으면 동기화 여부 확인
        /// </summary>
        public bool? ShowProjectNeedImageSync(ProjectContentModel data)
        {
            // The record is looked for at ProjectPath\ProjectName\Temp\temp.txt, e.g. "C:\w" and
            // "Cells" give "C:\w\Cells\Temp\temp.txt".
            ProjectInfoModel info = data.ProjectInfo;
            FileInfo temp = new FileInfo(Path.Combine(info.ProjectPath, info.ProjectName, "Temp", "temp.txt"));

            // A missing or zero-length file returns false without showing the prompt.
            if (!temp.Exists || temp.Length == 0)
                return false;

            return ShowYesNoDialog(2406, false);
        }

        /// <summary>
        /// 프로젝트에 없는 모델 파일이 Model 폴더에 남아 있으면 동기화 여부 확인
        /// </summary>
        public bool? ShowProjectNeedModelSync(ProjectContentModel data)
        {
            // Returns false without asking when the Model folder is missing, when no view model is
            // loaded, or when every file is accounted for.
            ProjectInfoModel info = data.ProjectInfo;
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(info.ProjectPath, info.ProjectName, "Model"));

            if (!dir.Exists || data.ViewModel == null)
                return false;

            // Names go into a HashSet for lookups; duplicate model names collapse into one entry.
            var names = new HashSet<string>(data.ViewModel.ModelList.Select(model => model.ModelName));
            // File.Name includes the extension and both comparisons are case-sensitive; e.g.
            // models {"m1"} with files "m1" and "x.tmp" return false, while an extra "m2" file
            // shows the prompt, and an empty folder returns false because All is true for no
            // files.
            if (dir.GetFiles().All(file => file.Extension == ".tmp" || names.Contains(file.Name)))
                return false;

            return ShowYesNoDialog(2407, false);
        }
    }
}
