/*
 * Drives an image annotation viewer. It owns ImageMarks, the stroke collection the canvas shows.
 * Mouse start, move and end commands go to a DrawingService, routed by the current action (draw,
 * select, pan, look at result) and the current data menu (label, mask, ROI, crop, result). Edits
 * are written back into the current ImageModel's labels, masks, ROI and crop. View controls reach
 * it through the Loaded commands and are cached once; most methods then assume the zoom box,
 * canvas, grid and ink presenter exist. A selection is shown by putting strokes into the ink
 * presenter and adding an adorner over it, and AdornerClear undoes both. Other parts of the
 * program drive it through its public methods, and it reports display mode and draw state back by
 * sending ProjectMessage through the MVVM Light Messenger.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using DalmeDor.Model.ProjectData;
using GalaSoft.MvvmLight.CommandWpf;
using DalmeDor.Message;
using GalaSoft.MvvmLight.Messaging;
using Xceed.Wpf.Toolkit.Zoombox;
using Xceed.Wpf.Toolkit.Core.Input;
using PelvoNia.DrawingService.Shape;
using CyteVel.ViewModels.Base;
using DalmeDor.Utility;
using DalmeDor.Model.Drawing;
using System.Linq;
using PelvoNia.DrawingService;
using CyteVel.Dialogs;
using CyteVel.DrawingTool.Tool;
using PelvoNia.DrawingService.Helper;
using DalmeDor.Model.Visibility;
using PelvoNia.VisibleService;

using ModelProjectTypeEnum = DalmeDor.Model.ProjectData.ProjectType;
using ExceptionType = DalmeDor.Platform.Error.TalmeVoExceptionType;

namespace CyteVel.DrawingTool
{
    public class DrawingViewModel : BaseViewModel
  {
    #region Private Fields
    /// <summary>
    /// These three flags lock editing per image set. Paste, select-start and draw-start refuse Test
    /// images while IsAddedTest is set, and refuse Train or Validation images while IsAddedTrain is
    /// set; IsAddedTaskManager is checked only by TaskManagerException.
    /// </summary>
    private bool _isAddedTrain = false;
    private bool _isAddedTest = false;
    private bool _isAddedTaskManager = false;
    /// <summary>
    /// Index into GroupViewLayoutList; GroupViewSetting resets it to 0 whenever it builds the list.
    /// </summary>
    private int _groupViewLayoutIndex = 0;
    private bool _isEnableDraw = true;
    private bool _isEnabledPaste = false;
    /// <summary>
    /// Colour and range thresholds handed to the service's MagicProcess on every magic pass;
    /// UpdateMagicDraw replaces them unless it is given -1.
    /// </summary>
    private int _magicColorRange = 10;
    private int _rangeThreshold = 25;

    /// <summary>
    /// State of the result popup opened in LookResult mode; OnReleaseMouse closes it.
    /// </summary>
    private bool _isShowContextMenu = true;
    private LabelModel _selectedResult = null;
    private string _resultTitle = null;
    private bool _isPopupShowResult = false;
    private double _popupPosX = 0;
    private double _popupPosY = 0;

    /// <summary>
    /// The controls below are cached from the Loaded commands; each handler keeps only the first
    /// non-null control, so reloading the view does not replace them.
    /// </summary>
    private InkCanvas _canvas = null;
    private Zoombox _zoomBox = null;
    private Border _viewFinderBorder = null;
    private Grid _grid = null;
    private InkPresenter _inkPresenter = null;
    private ScrollViewer _scrollViewer = null;
    /// <summary>
    /// Canvases of the multi-image view, gathered by OnMultiViewUnitCanvasLoadedCommand.
    /// </summary>
    private List<InkCanvas> _multiViewCanvas = null;
    private ToggleButton _viewFinderToggle = null;

    /// <summary>
    /// Set while ChangeAreaData rewrites ROI or crop values from text input, so the
    /// StylusPointsChanged handlers do not write the redrawn stroke back over the typed value.
    /// </summary>
    private bool _areaChangeFromText = false;
    /// <summary>
    /// Strokes shown on the canvas; DrawFromVisible replaces the whole collection, so code holding
    /// an older reference may be looking at a collection no longer shown.
    /// </summary>
    private StrokeCollection _imageMarks;
    /// <summary>
    /// Kind of data being edited; it picks the selection, draw-end, return-to-origin and area
    /// branches, and CommonInitialize keeps ImageMarks while it is ROI or Crop.
    /// </summary>
    private DrawData.Type _drawMenu = DrawData.Type.None;

    private DrawingViewVisibleModel _viewMode;
    private GroupIndexModel _groupSet;
    private ObservableCollection<ImagePathModel> _currentGroups;
    private ObservableCollection<GroupViewLayoutModel> _groupViewLayoutList;

    private ImageModel _currentImage = null;
    private ToolEnableModel _enables;
    private ObservableCollection<ShowClassModel> _classDatas;
    /// <summary>
    /// Class given to new labels; DrawStart fills it with the first project class when it is null
    /// for classification or detection projects, and SetImage takes it from the image for SMD
    /// projects.
    /// </summary>
    public ClassModel _selectedClass = null;
    private DrawingService _drawingService = null;
    private int _penThickness = 5;
    /// <summary>
    /// Shape mode such as Polygon, Magic, Ellipse or Rectangle, set through SetDrawType.
    /// </summary>
    private DrawData.DrawMode _drawType = DrawData.DrawMode.None;
    private double _zoomScale;
    /// <summary>
    /// While true, _zoomBox_CurrentViewChanged returns at once, so scale changes made by this class
    /// do not re-announce a display mode.
    /// </summary>
    private bool _displayFlag = false;
    /// <summary>
    /// True between the start and the end of a drawing. It blocks the zoom buttons, SetDisplay and
    /// SetAction. In Magic mode each click flips it, so the first click starts a magic pass and the
    /// second commits it.
    /// </summary>
    private bool _drawActivated = false;
    /// <summary>
    /// Last display mode given to SetDisplay; SetImage and the crop branch of ApplyArea apply it
    /// again.
    /// </summary>
    private string _displayMode = "Fit";
    /// <summary>
    /// Adorner layer of the ink presenter and the adorner currently added to it; AdornerClear
    /// removes every adorner on the presenter through this layer.
    /// </summary>
    private AdornerLayer _adorner = null;
    private Adorner _ador = null;
    /// <summary>
    /// Strokes produced by the latest magic pass; UnitMagicProcess removes them from ImageMarks
    /// before each new pass, and OnDrawStartCommand commits them on the second click.
    /// </summary>
    private List<DrawData> _magicList = null;
    /// <summary>
    /// Marker stroke that follows the pointer in Magic mode; its threshold tracks RangeThreshold.
    /// </summary>
    private MagicRect _magicRect = null;
    private ActionType _drawAction = ActionType.None;
    /// <summary>
    /// Project classes; a pasted label is kept only if its class key is in this list, and its index
    /// here becomes the shape's class number.
    /// </summary>
    private ObservableCollection<ClassModel> _projectClassList = null;
    /// <summary>
    /// Visibility model from the last DrawFromVisible call, reused to rebuild the strokes after a
    /// paste.
    /// </summary>
    private DataVisibleModel _dataVisible;

    /// <summary>
    /// Clones made by SaveCopyStrokes; they are moved to the paste point for each paste and reset
    /// afterwards, so one copy can be pasted many times.
    /// </summary>
    private List<DrawData> _copiedList = null;
    /// <summary>
    /// Last pointer position seen by OnDrawingCommand, in canvas pixels rounded to whole numbers;
    /// pastes are placed relative to it.
    /// </summary>
    private Point _pastePoint;
    private bool _canPaste = false;
    /// <summary>
    /// While true, drawing start, move and end and selection start are skipped, so the strokes stay
    /// unchanged while the flag is held.
    /// </summary>
    public bool _isLeftCtrlAdded = false;
    #endregion Private Fields

    #region Public Properties
    /// <summary>
    /// Plain flag with no change notification; only the paste, select and draw checks read it.
    /// </summary>
    public bool IsAddedTrain
    {
      get
      {
        return _isAddedTrain;
      }
      set
      {
        _isAddedTrain = value;
      }
    }
    public bool IsAddedTest
    {
      get
      {
        return _isAddedTest;
      }
      set
      {
        _isAddedTest = value;
      }
    }

    public bool IsAddedTaskManager
    {
      get
      {
        return _isAddedTaskManager;
      }
      set
      {
        _isAddedTaskManager = value;
      }
    }

    public LabelModel SelectedResult
    {
      get { return _selectedResult; }
      set
      {
        _selectedResult = value;
        RaisePropertyChanged("SelectedResult");
      }
    }

    public string ResultTitle
    {
      get { return _resultTitle; }
      set
      {
        _resultTitle = value;
        RaisePropertyChanged("ResultTitle");
      }
    }

    public bool IsPopupShowResult
    {
      get { return _isPopupShowResult; }
      set
      {
        _isPopupShowResult = value;
        RaisePropertyChanged("IsPopupShowResult");
      }
    }

    public double PopupPosX
    {
      get
      {
        return _popupPosX;
      }
      set
      {
        _popupPosX = value;
        RaisePropertyChanged("PopupPosX");
      }
    }

    public double PopupPosY
    {
      get
      {
        return _popupPosY;
      }
      set
      {
        _popupPosY = value;
        RaisePropertyChanged("PopupPosY");
      }
    }

    public StrokeCollection ImageMarks
    {
      get
      {
        return _imageMarks;
      }
      set
      {
        _imageMarks = value;
        RaisePropertyChanged("ImageMarks");
      }
    }

    public DrawingViewVisibleModel ViewMode
    {
      get
      {
        return _viewMode;
      }
      set
      {
        _viewMode = value;
        RaisePropertyChanged("ViewMode");
      }
    }

    public GroupIndexModel GroupSet
    {
      get
      {
        return _groupSet;
      }
      set
      {
        _groupSet = value;
        RaisePropertyChanged("GroupSet");
      }
    }

    public ObservableCollection<ImagePathModel> CurrentGroups
    {
      get
      {
        return _currentGroups;
      }
      set
      {
        _currentGroups = value;
        RaisePropertyChanged("CurrentGroups");
      }
    }

    public ObservableCollection<GroupViewLayoutModel> GroupViewLayoutList
    {
      get
      {
        return _groupViewLayoutList;
      }
      set
      {
        _groupViewLayoutList = value;
        RaisePropertyChanged("GroupViewLayoutList");
      }
    }

    /// <summary>
    /// Selected entry of GroupViewLayoutList.
    /// </summary>
    public int GroupViewLayoutIndex
    {
      get
      {
        return _groupViewLayoutIndex;
      }
      set
      {
        _groupViewLayoutIndex = value;
        RaisePropertyChanged("GroupViewLayoutIndex");
      }
    }

    public ImageModel CurrentImage
    {
      get
      {
        return _currentImage;
      }
      set
      {
        _currentImage = value;
        RaisePropertyChanged("CurrentImage");
      }
    }

    public ToolEnableModel Enables
    {
      get
      {
        return _enables;
      }
      set
      {
        _enables = value;
        RaisePropertyChanged("Enables");
      }
    }

    /// <summary>
    /// Project settings; SetImage assigns it last, and the LookResult and selection code read its
    /// project type.
    /// </summary>
    public ProjectInfoModel ProjectInfo { get; set; }

    public ObservableCollection<ShowClassModel> ClassDatas
    {
      get
      {
        return _classDatas;
      }
      set
      {
        _classDatas = value;
        RaisePropertyChanged("ClassDatas");
      }
    }

    /// <summary>
    /// Bound enable state for drawing; Init sets it to false when a task manager already holds the
    /// project.
    /// </summary>
    public bool IsEnableDraw
    {
      get
      {
        return _isEnableDraw;
      }
      set
      {
        _isEnableDraw = value;
        RaisePropertyChanged("IsEnableDraw");
      }
    }

    public bool IsEnabledPaste
    {
      get
      {
        return _isEnabledPaste;
      }
      set
      {
        _isEnabledPaste = value;
        RaisePropertyChanged("IsEnabledPaste");
      }
    }

    /// <summary>
    /// Thickness handed to the service's DrawStart for each new shape; no change notification is
    /// raised.
    /// </summary>
    public int PenThickness
    {
      get
      {
        return _penThickness;
      }
      set
      {
        _penThickness = value;
      }
    }

    public int MagicColorRange
    {
      get
      {
        return _magicColorRange;
      }
      set
      {
        _magicColorRange = value;
      }
    }

    public int RangeThreshold
    {
      get
      {
        return _rangeThreshold;
      }
      set
      {
        _rangeThreshold = value;
      }
    }

    /// <summary>
    /// Read-only; the service is created in InitData and kept for the life of the view model.
    /// </summary>
    public DrawingService DrawingService
    {
      get
      {
        return _drawingService;
      }
    }

    /// <summary>
    /// Mirrors the zoom box scale. View changes copy the box's scale in here, and
    /// ZoomScaleValueChangedCommand pushes this value back out to the box.
    /// </summary>
    public double ZoomScale
    {
      get
      {
        return _zoomScale;
      }
      set
      {
        _zoomScale = value;
        RaisePropertyChanged("ZoomScale");
      }
    }

    public bool IsShowContextMenu
    {
      get
      {
        return _isShowContextMenu;
      }
      set
      {
        _isShowContextMenu = value;
        RaisePropertyChanged("IsShowContextMenu");
      }
    }
    #endregion Public Properties

    #region Commands
    public ICommand GroupViewChangedCommand { get; set; }
    public ICommand GroupIndexBackwardCommand { get; set; }
    public ICommand GroupIndexForwardCommand { get; set; }
    public ICommand ReturnToOriginCommand { get; set; }
    public RelayCommand<KeyEventArgs> PreviewKeyDownCommand { get; private set; }
    public ICommand ZoomBoxLoadedCommand { get; set; }
    public ICommand CanvasLoadedCommand { get; set; }
    public ICommand ContentGridLoadedCommand { get; set; }
    public ICommand PresenterLoadedCommand { get; set; }
    public ICommand GroupViewScrollViewerLoadedCommand { get; set; }
    public ICommand MultiViewUnitCanvasLoadedCommand { get; set; }

    public ICommand DrawCancelCommand { get; set; }
    public ICommand DrawStartCommand { get; set; }
    public ICommand DrawingCommand { get; set; }
    public ICommand DrawEndCommand { get; set; }
    public ICommand DrawActionCommand { get; set; }
    public ICommand PasteStrokesCommand { get; set; }
    public ICommand ZoomScaleValueChangedCommand { get; set; }
    public ICommand ZoomScaleMinusCommand { get; set; }
    public ICommand ZoomScalePlusCommand { get; set; }
    public ICommand DrawFocusCommand { get; set; }
    #endregion Commands
    /// <summary>
    /// Builds the models and collections before wiring the commands.
    /// </summary>
    public DrawingViewModel()
    {
      InitData();
      InitCommand();
    }

    public ICommand ReleaseMouse { get; set; }

    /// <summary>
    /// View Data 초기화
    /// </summary>
    private void InitData()
    {
      // Every bound model and collection starts as an empty instance, so bindings and the null
      // checks in later methods start from non-null objects.
      GroupSet = new GroupIndexModel();
      ViewMode = new DrawingViewVisibleModel();
      GroupViewLayoutList = new ObservableCollection<GroupViewLayoutModel>();
      ClassDatas = new ObservableCollection<ShowClassModel>();
      Enables = new ToolEnableModel();
      // Init repeats this check, so one service instance is kept per view model.
      if (_drawingService == null)
      {
        _drawingService = new DrawingService();
      }

      ImageMarks = new StrokeCollection();
      _multiViewCanvas = new List<InkCanvas>();
      _magicList = new List<DrawData>();
      _copiedList = new List<DrawData>();
    }

    #region Commands Initializer
    /// <summary>
    /// View에서 사용되는 커맨드 초기화
    /// </summary>
    private void InitCommand()
    {
      ReleaseMouse = new RelayCommand(OnReleaseMouse);
      ZoomBoxLoadedCommand = new RelayCommand<object>(OnZoomBoxLoadedCommand);
      CanvasLoadedCommand = new RelayCommand<object>(OnCanvasLoadedCommand);
      ContentGridLoadedCommand = new RelayCommand<object>(OnGridLoadedCommand);
      PresenterLoadedCommand = new RelayCommand<object>(OnInkPresenterLoadedCommand);
      GroupViewScrollViewerLoadedCommand = new RelayCommand<object>(OnScrollViewerLoadedCommand);
      ReturnToOriginCommand = new RelayCommand(OnReturnToOriginCommand);
      GroupIndexBackwardCommand = new RelayCommand(OnGroupIndexBackCommand);
      GroupIndexForwardCommand = new RelayCommand(OnGroupIndexForwardCommand);
      MultiViewUnitCanvasLoadedCommand = new RelayCommand<object>(OnMultiViewUnitCanvasLoadedCommand);
      DrawStartCommand = new RelayCommand(OnDrawStartCommand);
      DrawingCommand = new RelayCommand(OnDrawingCommand);
      DrawEndCommand = new RelayCommand(OnDrawEndCommand);
      DrawCancelCommand = new RelayCommand(OnDrawCancelCommand);
      // DrawActionCommand runs the restart handler, which resets the current drawing and tells
      // listeners with a DrawInit message.
      DrawActionCommand = new RelayCommand(OnDrawRestartCommand);
      PasteStrokesCommand = new RelayCommand(OnPasteStrokesCommand);

      // Zoom slider changes arrive as RoutedPropertyChangedEventArgs, but the handler reads
      // ZoomScale rather than the event arguments.
      ZoomScaleValueChangedCommand = new RelayCommand<RoutedPropertyChangedEventArgs<double>>(OnZoomScaleChangedCommand);
      ZoomScaleMinusCommand = new RelayCommand(OnZoomScaleMinusCommand);
      ZoomScalePlusCommand = new RelayCommand(OnZoomScalePlusCommand);
      DrawFocusCommand = new RelayCommand(OnDrawFocusCommand);
      GroupViewChangedCommand = new RelayCommand(OnGroupViewChangedCommand);
      PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyDown);
    }
    #endregion Commands Initializer

    /// <summary>
    /// Tells listeners whether the multi-image group view should be shown, using the GroupSet flag.
    /// </summary>
    private void OnGroupViewChangedCommand()
    {
      Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
      {
        Flag = GroupSet.IsShowGroup,
        Order = Order.ShowMultiView
      });
    }
    private void OnReleaseMouse()
    {
      IsPopupShowResult = false;
    }

    /// <summary>
    /// Puts back the cursor for the current action after the canvas gets focus; unlike SetAction it
    /// also covers LookResult, which gets the Help cursor.
    /// </summary>
    private void OnDrawFocusCommand()
    {
      switch (_drawAction)
      {
        case ActionType.Draw:
          _canvas.Cursor = Cursors.Pen;
          break;

        case ActionType.Select:
          _canvas.Cursor = Cursors.Arrow;
          break;

        case ActionType.Panning:
          _canvas.Cursor = Cursors.Hand;
          break;

        case ActionType.LookResult:
          _canvas.Cursor = Cursors.Help;
          break;
      }
    }
    /// <summary>
    /// Moves the selection by keyboard offsets; only a ShapeAdorner, the editable one, is moved, so
    /// a ResultAdorner selection ignores the keys.
    /// </summary>
    public void KeyInputStrokeMove(double x, double y)
    {
      if (_ador != null && _adorner != null)
      {
        if (_ador.GetType() == typeof(ShapeAdorner))
        {
          ShapeAdorner adorner = _ador as ShapeAdorner;
          adorner.KeyInputMove(x, y);
        }
      }
    }

    /// <summary>
    /// 리턴투오리진 커맨드
    /// </summary>
    private void OnReturnToOriginCommand()
    {
      if (CurrentImage == null)
      {
        return;
      }
      // Only the crop and ROI menus have an origin to return to.
      if (_drawMenu != DrawData.Type.Crop && _drawMenu != DrawData.Type.ROI)
      {
        return;
      }
      DrawData origin = null;
      // Keeps the last stroke of the current area kind, so a single area stroke is removed before
      // the full-size one is added.
      foreach (Stroke target in ImageMarks)
      {
        if (target.GetType() == typeof(DrawData))
        {
          DrawData temp = target as DrawData;
          if (temp._dataType == _drawMenu)
          {
            origin = temp;
          }
        }
      }

      if (origin != null)
        ImageMarks.Remove(origin);

      AdornerClear();
      // The area is reset to the whole image, e.g. a 640 by 480 image gives position (0, 0) and
      // size 640 by 480. AlreadySet is cleared and a new stroke is built by the service at the
      // current zoom scale.
      switch (_drawMenu)
      {
        case DrawData.Type.Crop:
          CurrentImage.CROP.PosY = CurrentImage.CROP.PosX = 0;
          CurrentImage.CROP.Width = CurrentImage.ImageWidth;
          CurrentImage.CROP.Height = CurrentImage.ImageHeight;
          CurrentImage.CROP.AlreadySet = false;
          _drawingService.CurrentImage = CurrentImage;
          ImageMarks.Add(_drawingService.GetCrop(_zoomBox.Scale));
          break;

        case DrawData.Type.ROI:
          CurrentImage.ROI.PosY = CurrentImage.ROI.PosX = 0;
          CurrentImage.ROI.Width = CurrentImage.ImageWidth;
          CurrentImage.ROI.Height = CurrentImage.ImageHeight;
          CurrentImage.ROI.AlreadySet = false;
          _drawingService.CurrentImage = CurrentImage;
          ImageMarks.Add(_drawingService.GetROI(_zoomBox.Scale));
          break;
      }
    }

    /// <summary>
    /// 드로잉 데이터를 외부에서 복사하는 함수
    /// </summary>
    public void CopyStrokes()
    {
      if (CurrentImage == null) { return; }
      if (_inkPresenter != null && _inkPresenter.Strokes != null && _inkPresenter.Strokes.Count > 0)
      {
        // Copying happens only if every DrawData in the selection is a Label or a Mask; one ROI,
        // crop or result stroke cancels the whole copy, while strokes of other types do not block
        // it.
        bool flag = true;
        foreach (Stroke value in _inkPresenter.Strokes)
        {
          if (value.GetType() == typeof(DrawData))
          {
            DrawData data = value as DrawData;
            if (data._dataType != DrawData.Type.Label && data._dataType != DrawData.Type.Mask)
            {
              flag = false;
            }
          }
        }
        if (flag)
        {
          SaveCopyStrokes(_inkPresenter.Strokes);
        }
      }
    }

    /// <summary>
    /// 드로잉 데이터를 외부에서 붙여넣는 함수
    /// </summary>
    public void PasteStrokes()
    {
      if (CurrentImage == null) { return; }
      OnPasteStrokesCommand();
    }

    /// <summary>
    /// 확대 버튼 커맨드
    /// </summary>
    public void OnZoomScalePlusCommand()
    {
      if (CurrentImage == null || _drawActivated) { return; }
      // Steps the scale up by 0.1 and tells listeners the display mode is now Custom; nothing
      // happens during a drawing, so the scale stays fixed while a shape is being drawn.
      ZoomScale += 0.1;
      Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
      {
        Order = DalmeDor.Message.Order.Display,
        Content = "Custom"
      });
    }

    /// <summary>
    /// 축소 버튼 커맨드
    /// </summary>
    public void OnZoomScaleMinusCommand()
    {
      if (CurrentImage == null || _drawActivated) { return; }
      // A step that would reach zero or less is refused, e.g. from 0.25 the scale goes to 0.15 and
      // 0.05, and the next press is ignored.
      if (ZoomScale - 0.1 <= 0)
      {
        return;
      }
      ZoomScale -= 0.1;
      Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
      {
        Order = DalmeDor.Message.Order.Display,
        Content = "Custom"
      });
    }

    /// <summary>
    /// Replaces the class list that pasted labels are checked against and that adorners receive.
    /// </summary>
    public void UpdateClassDatas(IList<ClassModel> classes)
    {
      _projectClassList = new ObservableCollection<ClassModel>(classes);
    }

    private void OnZoomScaleChangedCommand(RoutedPropertyChangedEventArgs<double> obj)
    {
      // The flag stops _zoomBox_CurrentViewChanged from announcing a display mode for a scale
      // change made here.
      _displayFlag = true;
      _zoomBox.Scale = ZoomScale;
      _displayFlag = false;
    }

    /// <summary>
    /// 데이터 붙여넣기 커맨드
    /// </summary>
    private void OnPasteStrokesCommand()
    {
      if (_copiedList.Count == 0 || CurrentImage == null)
      {
        return;
      }

      if (CurrentImage != null)
      {
        // Same set lock as drawing: Test images while IsAddedTest, and Train or Validation images
        // while IsAddedTrain, raise a warning and paste nothing.
        if (IsAddedTest && CurrentImage.Set == ImageSet.Test)
        {
          DialogHelper.Instance.ShowWarning((int)ExceptionType.TaskManagerExistedError, null, null, null);
          return;
        }
        if (IsAddedTrain && (CurrentImage.Set == ImageSet.Train || CurrentImage.Set == ImageSet.Validation))
        {
          DialogHelper.Instance.ShowWarning((int)ExceptionType.TaskManagerExistedError, null, null, null);
          return;
        }
      }
      AdornerClear();
      List<DrawData> pasteList = new List<DrawData>();
      List<LabelModel> pasteData = new List<LabelModel>();
      foreach (DrawData data in _copiedList)
      {
        //위치값 갱신 & 포인트 추가
        data.ChangeAndAddPoint(_pastePoint);
        // ChangeAndAddPoint places the copy at the pointer and CreateGUID gives it a new key
        // before cloning, so the clone kept for undo carries the pasted position and a key no
        // other stroke has.
        data.CreateGUID();

        pasteList.Add(data.Clone() as DrawData);
        DrawDataInfo info = data.GetInfo();
        if (data._dataType == DrawData.Type.Label)
        {
          ClassModel labelClass = data.GetClass();
          // A label is added to the image only if its class is still among the project classes; a
          // label of a removed class gets no LabelModel.
          bool checkClass = _projectClassList.Any(c => c.PrimaryKey.Equals(labelClass.PrimaryKey));
          if (checkClass)
          {
            // Num continues the existing numbering, e.g. with 3 user labels the pasted one becomes
            // number 4.
            int addNum = CurrentImage.UserLabels.Count;
            //Data 갱신
            LabelModel addLabel = new LabelModel()
            {
              Num = addNum + 1,
              PrimaryKey = data.PrimaryKey,
              Position = info.Position,
              Class = data.GetClass(),
              Size = new Size(data.CopyWidth, data.CopyHeight),
              Shape = new ShapeModel()
              {
                Class = _projectClassList.IndexOf(data.GetClass()),
                Points = data.GetAllPoints(),
                Shape = data.ShapeType,
                StrokeThickness = data.StrokeThickness
              }
            };

            CurrentImage.UserLabels.Add(addLabel);
            pasteData.Add(addLabel);
          }
        }
        else if (data._dataType == DrawData.Type.Mask)
        {
          // Masks carry no class, so they are added without a class check and their shape has no
          // class index.
          int addNum = CurrentImage.Masks.Count;
          //Data 갱신
          LabelModel addLabel = new LabelModel()
          {
            Num = addNum + 1,
            Position = info.Position,
            PrimaryKey = data.PrimaryKey,
            Size = new Size(data.CopyWidth, data.CopyHeight),
            Shape = new ShapeModel()
            {
              Points = data.GetAllPoints(),
              Shape = data.ShapeType,
              StrokeThickness = data.StrokeThickness
            }
          };
          CurrentImage.Masks.Add(addLabel);
          pasteData.Add(addLabel);
        }
        // Puts the copied stroke back at its copy-time points, so the next paste starts from the
        // same shape.
        data.ResetPointsAfterPaste();
      }

      // Records the clones and their data as one undo step, then rebuilds the shown strokes from
      // the last visibility model so the new items appear.
      _drawingService.UpdateUndo(pasteList, pasteData);
      DrawFromVisible(_dataVisible, false);
    }

    public void SaveCopyStrokes(StrokeCollection target)
    {
      // Each call replaces the previous copy.
      _copiedList.Clear();
      List<Point> firstPoints = new List<Point>();
      foreach (Stroke s in target)
      {
        // Works on clones so later edits to the shown strokes do not change the copy.
        DrawData newStroke = s.Clone() as DrawData;
        switch (newStroke._dataType)
        {
          case DrawData.Type.Mask:
            if (CurrentImage != null)
            {
              // Size is taken from the label or mask with the same primary key, and the paste
              // later uses it for the new data.
              LabelModel currentMask = CurrentImage.Masks.FirstOrDefault(element => element.PrimaryKey == newStroke.PrimaryKey);
              newStroke.CopyWidth = currentMask.Size.Width;
              newStroke.CopyHeight = currentMask.Size.Height;
            }
            break;

          case DrawData.Type.Label:
            if (CurrentImage != null)
            {
              LabelModel currentLabel = CurrentImage.UserLabels.FirstOrDefault(element => element.PrimaryKey == newStroke.PrimaryKey);
              newStroke.CopyWidth = currentLabel.Size.Width;
              newStroke.CopyHeight = currentLabel.Size.Height;
            }
            break;

          default:
            break;
        }
        firstPoints.Add(newStroke.GetFirstPoint());
        _copiedList.Add(newStroke);
      }
      // The anchor is the first point with the smallest Y, e.g. first points (10, 40) and (30, 20)
      // give the anchor (30, 20). Each copy stores its offset from it, so a paste keeps the
      // group's layout around the pointer.
      double distanceY = firstPoints.Min(element => element.Y);
      Point distance = firstPoints.FirstOrDefault(element => element.Y == distanceY);
      if (_copiedList.Count > 0)
      {
        _copiedList.ForEach(stroke => stroke.DistanceInit(distance));
        IsEnabledPaste = true;
      }
    }

    /// <summary>
    /// 드로잉 초기화 커맨드
    /// </summary>
    private void OnDrawRestartCommand()
    {
      // Resets only during the Draw action, and also tells listeners that drawing was reset.
      _canPaste = false;
      if (_drawAction == ActionType.Draw)
      {
        DrawInit();
        Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
        {
          Order = Order.DrawInit,
        });
      }
    }

    /// <summary>
    /// 드로잉 취소 커맨드
    /// </summary>
    private void OnDrawCancelCommand()
    {
      // Like the restart command but sends no message.
      if (_drawAction == ActionType.Draw)
      {
        DrawInit();
      }
    }

    /// <summary>
    /// OCL Data를 선택 하도록 함수
    /// </summary>
    /// <param name="labels"></param>
    public void SelectOclDatas(List<LabelModel> labels)
    {
      if (ImageMarks == null || labels == null || labels.Count == 0)
      {
        return;
      }
      // The service picks the strokes that match the given OCL labels; they are shown with a
      // ResultAdorner through SelectDetects.
      StrokeCollection selectStrokes = _drawingService.SelectOclDatasFromData(labels, ImageMarks);
      if (selectStrokes == null)
      {
        return;
      }
      SelectDetects(selectStrokes);
    }

    public void SelectMasks(List<LabelModel> masks)
    {
      if (ImageMarks == null || masks == null || masks.Count == 0)
      {
        return;
      }
      // Editing is locked for this image when its set belongs to a task already added: Test with
      // IsAddedTest, Train or Validation with IsAddedTrain.
      bool isAddedTaskManager = false;
      if (CurrentImage != null)
      {
        if (CurrentImage.Set == ImageSet.Test && IsAddedTest)
        {
          isAddedTaskManager = true;
        }
        if (CurrentImage.Set == ImageSet.Validation && IsAddedTrain)
        {
          isAddedTaskManager = true;
        }
        if (CurrentImage.Set == ImageSet.Train && IsAddedTrain)
        {
          isAddedTaskManager = true;
        }
      }
      StrokeCollection selectStrokes = _drawingService.SelectMasksFromData(masks, ImageMarks);
      if (selectStrokes == null || selectStrokes.Count == 0)
      {
        return;
      }
      // When locked, SelectStrokes only zooms and adds the adorner; the presenter's current
      // strokes are left as they are.
      SelectStrokes(selectStrokes, isAddedTaskManager);
    }

    /// <summary>
    /// 결함 데이터를 선택 하도록 함수
    /// </summary>
    /// <param name="labels"></param>
    public void SelectLabels(List<LabelModel> labels, bool flag)
    {
      if (ImageMarks == null || labels == null || labels.Count == 0)
      {
        return;
      }
      bool isAddedTaskManager = false;
      if (CurrentImage != null)
      {
        if (CurrentImage.Set == ImageSet.Test && IsAddedTest)
        {
          isAddedTaskManager = true;
        }
        if (CurrentImage.Set == ImageSet.Validation && IsAddedTrain)
        {
          isAddedTaskManager = true;
        }
        if (CurrentImage.Set == ImageSet.Train && IsAddedTrain)
        {
          isAddedTaskManager = true;
        }
      }
      StrokeCollection selectStrokes = _drawingService.SelectLabelsFromData(labels, ImageMarks, flag);
      if (selectStrokes == null || selectStrokes.Count == 0)
      {
        return;
      }
      // A true flag selects user labels for editing with a ShapeAdorner; false shows them with a
      // ResultAdorner.
      if (flag)
      {
        SelectStrokes(selectStrokes, isAddedTaskManager);
      }
      else
      {
        SelectDetects(selectStrokes);
      }
    }

    /// <summary>
    /// 드로잉 종료시 해당 커맨드 실행
    /// </summary>
    private void OnDrawEndCommand()
    {
      // In Select mode the strokes inside the range rectangle are picked by menu kind; Draw mode
      // finishes the shape unless it is a magic drawing, which ends by a click in
      // OnDrawStartCommand.
      switch (_drawAction)
      {
        case ActionType.Select:
          switch (_drawMenu)
          {
            case DrawData.Type.Label:
              StrokeCollection selectSymbol = _drawingService.SelectLabelsInSelectRange(ImageMarks);
              if (selectSymbol == null)
              {
                return;
              }
              SelectStrokes(selectSymbol);
              break;

            case DrawData.Type.Mask:
              StrokeCollection selectMask = _drawingService.SelectMasksInSelectRange(ImageMarks);
              if (selectMask == null)
              {
                return;
              }
              SelectStrokes(selectMask);
              break;

            case DrawData.Type.None:
              StrokeCollection selectAll = _drawingService.SelectDataInSelectRange(ImageMarks);
              if (selectAll == null)
              {
                return;
              }
              SelectStrokes(selectAll);
              break;
          }
          break;

        case ActionType.Draw:
          if (_drawType != DrawData.DrawMode.Magic)
          {
            Point pt = Mouse.GetPosition(_canvas);
            // Adding 0.5 and casting rounds to the nearest whole pixel for positive values, e.g.
            // 12.6 becomes 13 and 12.4 becomes 12; the cast truncates toward zero, so -0.7 becomes
            // 0.
            pt.X = (int)(pt.X + 0.5);
            pt.Y = (int)(pt.Y + 0.5);
            if(!_isLeftCtrlAdded)
              _drawActivated = _drawingService.DrawEnd(_selectedClass, _drawMenu, ImageMarks, true);
            // A polygon stays open after a mouse-up, and the pending edge is moved to the pointer;
            // every other shape ends its drawing here.
            if (_drawActivated && _drawType == DrawData.DrawMode.Polygon)
            {
              _drawingService.Drawing(pt);
            }
            else
            {
              _drawActivated = false;
            }
          }
          break;
      }
    }

    private void OnDrawingCommand()
    {
      Point curPoint = Mouse.GetPosition(_canvas);
      curPoint.X = (int)(curPoint.X + 0.5);
      curPoint.Y = (int)(curPoint.Y + 0.5);

      // Every move records the paste point, so a paste lands where the pointer last moved over the
      // canvas.
      _pastePoint = curPoint;
      _canPaste = true;

      switch (_drawAction)
      {
        case ActionType.Select:
          if (_drawMenu == DrawData.Type.Label || _drawMenu == DrawData.Type.Mask || _drawMenu == DrawData.Type.None)
          {
            _drawingService.DrawingSelectRange(curPoint);
          }
          break;

        case ActionType.Draw:
          // In Magic mode an active pass follows the pointer: the marker moves and the whole magic
          // result is recomputed at the new point.
          if (_drawType == DrawData.DrawMode.Magic)
          {
            if (_drawActivated)
            {
              _magicRect.ChangeCenterPoint(new StylusPoint(curPoint.X, curPoint.Y));
              UnitMagicProcess(curPoint);
            }
          }
          else
          {
            if (_drawActivated && !_isLeftCtrlAdded)
            {
              _drawingService.Drawing(curPoint);
            }
          }
          break;

        default:
          break;
      }
    }

    private void UnitMagicProcess(Point startPoint)
    {
      // Takes the previous pass's strokes off the canvas before the next pass, so only one result
      // is shown.
      if (_magicList != null && _magicList.Count > 0)
      {
        _magicList.ForEach(element => ImageMarks.Remove(element));
        _magicList.Clear();
      }

      // ImageIndex is 1-based, so the file used is ImageFiles[ImageIndex - 1] of the current
      // group, e.g. index 2 reads the second file.
      string srcPath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
      // The service receives _magicList, which this class later removes or commits.
      _drawingService.MagicProcess(_magicList, srcPath, startPoint, RangeThreshold, MagicColorRange, ImageMarks, _drawMenu, _selectedClass);
    }

    /// <summary>
    /// magic 드로잉 범위, 색상범위 수정시 해당 오토 드로잉 갱신 함수
    /// </summary>
    public void UpdateMagicDraw(int rangeThreshold = -1, int colorThreshold = -1)
    {
      // Does nothing outside Magic mode or before the first magic click has created the marker.
      if (_drawType != DrawData.DrawMode.Magic || _magicRect == null)
        return;

      Point curPoint = Mouse.GetPosition(_canvas);
      curPoint.X = (int)(curPoint.X + 0.5);
      curPoint.Y = (int)(curPoint.Y + 0.5);

      // An argument of -1 keeps the current value, so a caller can change one threshold alone.
      if (rangeThreshold != -1)
      {
        RangeThreshold = rangeThreshold;
      }

      if (colorThreshold != -1)
      {
        MagicColorRange = colorThreshold;
      }
      _magicRect.ChangeThreshold(RangeThreshold);

      UnitMagicProcess(curPoint);
    }

    /// <summary>
    /// Shows the task-manager warning and returns true when IsAddedTaskManager is set, so callers
    /// can stop.
    /// </summary>
    public bool TaskManagerException()
    {
      if (IsAddedTaskManager)
      {
        DialogHelper.Instance.ShowWarning((int)ExceptionType.TaskManagerExistedError, null, null, null);
        return true;
      }
      return false;
    }
    /// <summary>
    /// 드로잉 시작시 커맨드 함수
    /// </summary>
    private void OnDrawStartCommand()
    {

      // A click on the visible view finder only clears the selection; any other click hides the
      // view finder first.
      if (_viewFinderToggle != null && _viewFinderToggle.IsChecked == true && _viewFinderBorder != null && _viewFinderBorder.IsMouseOver)
      {
        AdornerClear();
        return;
      }
      if (_viewFinderToggle != null) _viewFinderToggle.IsChecked = false;
      Point startPoint = Mouse.GetPosition(_canvas);
      startPoint.X = (int)(startPoint.X + 0.5);
      startPoint.Y = (int)(startPoint.Y + 0.5);

      switch (_drawAction)
      {
        case ActionType.LookResult:
          // The popup opens only for classification, detection and one-class projects. The title
          // is "Max Defect Score" for one-class and "Prob" for the other two; other project types
          // get the selection but no popup.
          if (ShowResult(startPoint))
          {
            if (ProjectInfo.ProjectType == ModelProjectTypeEnum.Classification || ProjectInfo.ProjectType == ModelProjectTypeEnum.Detection || ProjectInfo.ProjectType == ModelProjectTypeEnum.OneClassLearning)
            {
              if (ProjectInfo.ProjectType == ModelProjectTypeEnum.OneClassLearning)
              {
                ResultTitle = "Max Defect Score";
              }
              else
              {
                ResultTitle = "Prob";
              }
              IsPopupShowResult = true;
            }
          }
          break;
        case ActionType.Select:
          // Label, mask and combined selection are locked on images whose set belongs to an added
          // task.
          if (_drawMenu == DrawData.Type.Mask || _drawMenu == DrawData.Type.Label || _drawMenu == DrawData.Type.None)
          {
            if (CurrentImage != null)
            {
              if (CurrentImage.Set == ImageSet.Test && IsAddedTest)
              {
                return;
              }
              else if (CurrentImage.Set == ImageSet.Train && IsAddedTrain)
              {
                return;
              }
              else if (CurrentImage.Set == ImageSet.Validation && IsAddedTrain)
              {
                return;
              }
            }
          }
          
          if (_isLeftCtrlAdded)
            return;

          // A click that hits no stroke starts a range rectangle instead. If the service's
          // rectangle is already on the canvas it is removed rather than added twice.
          if (!SelectStroke(startPoint, false))
          {
            if (_drawMenu == DrawData.Type.Mask || _drawMenu == DrawData.Type.Label || _drawMenu == DrawData.Type.None)
            {
              SelectRect rect = _drawingService.DrawSelectRange(startPoint);
              if (!ImageMarks.Contains(rect))
              {
                ImageMarks.Add(rect);
              }
              else
              {
                ImageMarks.Remove(rect);
              }
            }
          }
          break;
        case ActionType.Draw:
          // Drawing is locked on images whose set belongs to an added task.
          if (CurrentImage != null)
          {
            if (CurrentImage.Set == ImageSet.Test && IsAddedTest)
            {
              return;
            }
            else if (CurrentImage.Set == ImageSet.Train && IsAddedTrain)
            {
              return;
            }
            else if (CurrentImage.Set == ImageSet.Validation && IsAddedTrain)
            {
              return;
            }
          }
          AdornerClear();
          if (_drawType == DrawData.DrawMode.Magic)
          {
            if (CurrentImage == null)
            {
              DialogHelper.Instance.ShowWarning((int)ExceptionType.UIImageNullError, null, null, null);
              return;
            }
            else if (_selectedClass == null && _drawMenu == DrawData.Type.Label)
            {
              DialogHelper.Instance.ShowWarning((int)ExceptionType.ClassNullError, null, null, null);
              return;
            }
            if (_drawMenu == DrawData.Type.Label)
            {
              if (_selectedClass == null)
              {
                return;
              }
            }
            // First click: a marker is created at the point, a DrawStart message is sent and a
            // magic pass runs. Second click: the marker is removed and each magic stroke is
            // committed through EndMagic.
            if (!_drawActivated)
            {
              StylusPointCollection stylusPoints = new StylusPointCollection();
              StylusPoint stylusPoint = new StylusPoint(startPoint.X, startPoint.Y);
              stylusPoints.Add(stylusPoint);
              _magicRect = new MagicRect(stylusPoints, RangeThreshold);
              if (!ImageMarks.Contains(_magicRect))
              {
                Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
                {
                  Order = Order.DrawStart,
                  Content = _drawMenu
                });
                ImageMarks.Add(_magicRect);
              }

              UnitMagicProcess(startPoint);
            }
            else
            {
              if (ImageMarks.Contains(_magicRect))
              {
                ImageMarks.Remove(_magicRect);
              }

              _magicList.ForEach(element =>
              {
                if (_drawingService.EndMagic(_selectedClass, _drawMenu, element))
                {
                  Console.WriteLine("Magic Data Write Success");
                }
                else
                {
                  Console.WriteLine("Magic Data Write Fail");
                }
              });
              if (_magicList != null && _magicList.Count > 0)
              {
                _magicList.Clear();
              }
            }
            // Flipping the flag at the end makes the next click take the other branch.
            _drawActivated = !_drawActivated;
          }
          else
          {
            // Non-magic shapes start in DrawStart unless the Ctrl flag is held.
            if (!_isLeftCtrlAdded)
              DrawStart(startPoint);
          }
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// 선택 스트로크에 따른 포커싱 좌표 추출
    /// </summary>
    /// <param name="strokes"></param>
    /// <returns></returns>
    private Rect GetFocusRect(StrokeCollection strokes)
    {
      // Builds a viewport-sized rectangle roughly centred on the strokes' bounds. For example,
      // bounds (100, 100, 50, 30) in a 400 by 300 viewport give offsets 175 and 135, and the
      // rectangle (-75, -35, 400, 300).
      Rect rect = strokes.GetBounds();
      double width = _zoomBox.Viewport.Width;
      double height = _zoomBox.Viewport.Height;
      double x = Math.Abs(_zoomBox.Viewport.Width - rect.Width) / 2;
      double y = Math.Abs(_zoomBox.Viewport.Height - rect.Height) / 2;
      return new Rect(rect.X - x, rect.Y - y, width, height);
    }

    /// <summary>
    /// Stroke Select 함수
    /// </summary>
    /// <param name="strokes"></param>
    private void SelectStrokes(StrokeCollection strokes, bool isAddedTaskManager = false)
    {
      // Zooms to the strokes first; only when editing is not locked are the old selection and
      // adorners cleared and the strokes added to the presenter. A ShapeAdorner is always added.
      _zoomBox.ZoomTo(GetFocusRect(strokes));
      if (!isAddedTaskManager)
      {
        AdornerClear();
        _inkPresenter.Strokes.Add(strokes);
      }
      _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
      _ador = new ShapeAdorner(_inkPresenter, _zoomBox.Scale, ProjectInfo, _projectClassList, false);
      _adorner.Add(_ador);
    }

    /// <summary>
    /// Like SelectStrokes but never locked, and it uses a ResultAdorner.
    /// </summary>
    private void SelectDetects(StrokeCollection strokes)
    {
      _zoomBox.ZoomTo(GetFocusRect(strokes));
      AdornerClear();
      _inkPresenter.Strokes.Add(strokes);
      _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
      _ador = new ResultAdorner(_inkPresenter);
      _adorner.Add(_ador);
    }

    /// <summary>
    /// Finds the result under the point and stores its data in SelectedResult, looked up by primary
    /// key in OclContours for one-class projects and in DetectedLabels otherwise; returns false
    /// when no result or no data is there.
    /// </summary>
    private bool ShowResult(Point startPoint)
    {
      if (ProjectInfo.ProjectType == ModelProjectTypeEnum.OneClassLearning)
      {
        OclData detected = _drawingService.GetOclDetect(startPoint, ImageMarks);
        if (detected == null || CurrentImage == null || CurrentImage.OclContours == null || CurrentImage.OclContours.Count == 0)
        {
          return false;
        }
        else
        {
          SelectedResult = CurrentImage.OclContours.First(element => element.PrimaryKey == detected.PrimaryKey);
          return true;
        }
      }
      else
      {
        DrawData detected = _drawingService.GetResult(startPoint, ImageMarks);
        if (detected == null || CurrentImage == null || CurrentImage.DetectedLabels == null || CurrentImage.DetectedLabels.Count == 0)
        {
          return false;
        }
        else
        {
          SelectedResult = CurrentImage.DetectedLabels.First(element => element.PrimaryKey == detected.PrimaryKey);
          return true;
        }
      }
    }


    /// <summary>
    /// 아래 array에 적용할 Stroke Type과 Stroke 타입만 가져옴
    /// </summary>
    /// <param name="startPoint"></param>
    private bool SelectStroke(Point startPoint, bool flag)
    {
      if (ImageMarks == null)
      {
        return false;
      }
      // Any previous selection is cleared even when this click hits nothing.
      AdornerClear();

      switch (_drawMenu)
      {
        case DrawData.Type.Crop:
          DrawData resultCrop = _drawingService.GetCROP(startPoint, ImageMarks);
          if (resultCrop == null)
          {
            return false;
          }
          // Removing the handler before adding it keeps one subscription when the same crop stroke
          // is selected again.
          resultCrop.StylusPointsChanged -= Crop_StylusPointsChanged;
          resultCrop.StylusPointsChanged += Crop_StylusPointsChanged;

          _inkPresenter.Strokes.Clear();
          _inkPresenter.Strokes.Add(resultCrop);
          _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
          // Crop is the one selection created with the last ShapeAdorner argument set to true.
          _ador = new ShapeAdorner(_inkPresenter, _zoomBox.Scale, ProjectInfo, _projectClassList, true);
          _adorner.Add(_ador);
          break;

        case DrawData.Type.Label:
          StrokeCollection symbols = _drawingService.GetDrawDatas(startPoint, ImageMarks, DrawData.Type.Label);
          if (symbols == null)
          {
            return false;
          }
          _inkPresenter.Strokes.Clear();
          _inkPresenter.Strokes.Add(symbols);
          _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
          _ador = new ShapeAdorner(_inkPresenter, _zoomBox.Scale, ProjectInfo, _projectClassList, false);
          _adorner.Add(_ador);
          // The flag asks for a zoom to the hit strokes; OnDrawStartCommand passes false, so
          // clicks do not move the view.
          if (flag)
          {
            _zoomBox.ZoomTo(GetFocusRect(symbols));
          }
          break;

        case DrawData.Type.Mask:
          StrokeCollection masks = _drawingService.GetDrawDatas(startPoint, ImageMarks, DrawData.Type.Mask);
          if (masks == null)
          {
            return false;
          }
          _inkPresenter.Strokes.Clear();
          _inkPresenter.Strokes.Add(masks);
          _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
          _ador = new ShapeAdorner(_inkPresenter, _zoomBox.Scale, ProjectInfo, _projectClassList, false);
          _adorner.Add(_ador);
          if (flag)
          {
            _zoomBox.ZoomTo(GetFocusRect(masks));
          }
          break;

        // The result menu and any menu without a case return true with nothing selected, so
        // OnDrawStartCommand starts no range rectangle there.
        case DrawData.Type.Result:
          break;

        case DrawData.Type.ROI:
          DrawData resultROI = _drawingService.GetROI(startPoint, ImageMarks);
          if (resultROI == null)
          {
            return false;
          }
          resultROI.StylusPointsChanged -= Roi_StylusPointsChanged;
          resultROI.StylusPointsChanged += Roi_StylusPointsChanged;

          _inkPresenter.Strokes.Clear();
          _inkPresenter.Strokes.Add(resultROI);
          _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
          _ador = new ShapeAdorner(_inkPresenter, _zoomBox.Scale, ProjectInfo, _projectClassList, false);
          _adorner.Add(_ador);
          break;

        // With no menu, labels and masks under the point are selected together; false only when
        // neither is found.
        case DrawData.Type.None:
          StrokeCollection symbols1 = _drawingService.GetDrawDatas(startPoint, ImageMarks, DrawData.Type.Label);
          StrokeCollection masks1 = _drawingService.GetDrawDatas(startPoint, ImageMarks, DrawData.Type.Mask);
          StrokeCollection resultStroke = new StrokeCollection();
          if (symbols1 != null)
          {
            resultStroke.Add(symbols1);
          }

          if (masks1 != null)
          {
            resultStroke.Add(masks1);
          }
          if (resultStroke == null || resultStroke.Count == 0)
          {
            return false;
          }

          _inkPresenter.Strokes.Clear();
          _inkPresenter.Strokes.Add(resultStroke);
          _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
          _ador = new ShapeAdorner(_inkPresenter, _zoomBox.Scale, ProjectInfo, _projectClassList, false);
          _adorner.Add(_ador);
          break;

        default:
          break;
      }
      return true;
    }

    /// <summary>
    /// Crop Data 변경시 해당 Sender native 캐스팅 후 수정 Data set 함수
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Crop_StylusPointsChanged(object sender, EventArgs e)
    {
      // Skipped while ChangeAreaData is redrawing the crop from typed values.
      if (_areaChangeFromText || sender.GetType() != typeof(DrawData))
      {
        return;
      }

      DrawData change = sender as DrawData;
      Point[] points = change.GetAllPoints();
      Rect rect = change.GetBounds();

      // Position is taken from the first stroke point, and the size from the stroke bounds
      // truncated and reduced by 2, e.g. a bounds width of 102.7 gives 100.
      int x = (int)Math.Truncate(points[0].X);
      int y = (int)Math.Truncate(points[0].Y);
      // A new AreaModel replaces the crop, while the ROI handler below changes the existing ROI
      // object field by field.
      CurrentImage.CROP = new AreaModel(x, y, (int)Math.Truncate(rect.Width) - 2, (int)Math.Truncate(rect.Height) - 2);
    }

    /// <summary>
    /// ROI Data 변경시 해당 Sender native 캐스팅 후 수정 Data set 함수
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Roi_StylusPointsChanged(object sender, EventArgs e)
    {
      if (_areaChangeFromText)
      {
        return;
      }
      DrawData change = sender as DrawData;
      Point[] points = change.GetAllPoints();
      Rect rect = change.GetBounds();

      int x = (int)Math.Truncate(points[0].X);
      int y = (int)Math.Truncate(points[0].Y);
      CurrentImage.ROI.PosX = x;
      CurrentImage.ROI.PosY = y;
      CurrentImage.ROI.Width = (int)Math.Truncate(rect.Width) - 2;
      CurrentImage.ROI.Height = (int)Math.Truncate(rect.Height) - 2;
    }

    /// <summary>
    /// 영역 수정시 해당 영역을 변경해 주는 함수
    /// </summary>
    /// <param name="input"></param>
    /// <param name="mode"></param>
    /// <param name="type"></param>
    public void ChangeAreaData(int input, AreaInputType mode, DrawData.Type type)
    {
      if (CurrentImage == null) { return; }
      // The flag stays set through RemoveArea and the redraw, and is cleared on each way out, so
      // the stroke events raised meanwhile are ignored.
      _areaChangeFromText = true;
      // Removes the current area stroke and its handler first; the DrawROI or DrawCROP call below
      // then draws the area again from the changed values.
      RemoveArea();

      switch (type)
      {
        case DrawData.Type.ROI:
          if (CurrentImage.ROI == null)
          {
            _areaChangeFromText = false;
            return;
          }

          switch (mode)
          {
            case AreaInputType.X:
              CurrentImage.ROI.PosX = input;
              break;

            case AreaInputType.Y:
              CurrentImage.ROI.PosY = input;
              break;

            case AreaInputType.W:
              CurrentImage.ROI.Width = input;
              break;

            case AreaInputType.H:
              CurrentImage.ROI.Height = input;
              break;
          }

          DrawROI();
          break;

        case DrawData.Type.Crop:
          if (CurrentImage.CROP == null)
          {
            _areaChangeFromText = false;
            return;
          }

          switch (mode)
          {
            case AreaInputType.X:
              CurrentImage.CROP.PosX = input;
              break;

            case AreaInputType.Y:
              CurrentImage.CROP.PosY = input;
              break;

            case AreaInputType.W:
              CurrentImage.CROP.Width = input;
              break;

            case AreaInputType.H:
              CurrentImage.CROP.Height = input;
              break;
          }
          DrawCROP();
          break;

        default:
          break;
      }
      _areaChangeFromText = false;
    }

    /// <summary>
    /// Draw 중인지 확인
    /// </summary>
    public bool CheckDrawing()
    {
      // True only during an ellipse or rectangle drawing; polygon and magic drawings do not count.
      if (_drawActivated && (_drawType == DrawData.DrawMode.Ellipse || _drawType == DrawData.DrawMode.Rectangle))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Draw 시작시 해당 함수 호출
    /// </summary>
    /// <param name="startPoint"></param>
    private void DrawStart(Point startPoint)
    {
      if (ProjectInfo == null || CurrentImage == null)
      {
        DialogHelper.Instance.ShowWarning((int)ExceptionType.UIImageNullError, null, null, null);
        return;
      }
      // A label needs a class. Classification and detection projects fall back to the first
      // project class; other projects get a warning and no drawing.
      if (_selectedClass == null && _drawMenu == DrawData.Type.Label)
      {
        if (ProjectInfo.ProjectType == ModelProjectTypeEnum.Classification || ProjectInfo.ProjectType == ModelProjectTypeEnum.Detection)
        {
          _selectedClass = _projectClassList.FirstOrDefault();
        }
        else
        {
          DialogHelper.Instance.ShowWarning((int)ExceptionType.ClassNullError, null, null, null);
          return;
        }
      }

      // The first click adds the new shape from the service and announces the menu kind. Later
      // clicks, while still active, only matter for polygons, where they close a section and begin
      // the next edge.
      if (!_drawActivated)
      {
        Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
        {
          Order = Order.DrawStart,
          Content = _drawMenu
        });

        if (ProjectInfo.ProjectType == ModelProjectTypeEnum.Detection)
        {
          ImageMarks.Add(_drawingService.DrawStart(startPoint, _drawType, _drawMenu, _selectedClass, PenThickness));
        }
        else
        {
          ImageMarks.Add(_drawingService.DrawStart(startPoint, _drawType, _drawMenu, _selectedClass, PenThickness));
        }
        _drawActivated = true;
      }
      else
      {
        if (_drawType == DrawData.DrawMode.Polygon)
        {
          _drawingService.PolygonSection();
          _drawingService.Drawing(startPoint);
        }
      }
    }

    private void OnMultiViewUnitCanvasLoadedCommand(object canvas)
    {
      // Canvases are collected only for multi-file images. Once the list holds one per file, the
      // next load starts it again, e.g. with 4 files the fifth load leaves a single canvas.
      if (!string.IsNullOrEmpty(canvas.ToString()) && CurrentImage != null && CurrentImage.ImageFiles.Count > 1)
      {
        InkCanvas newCanvas = (InkCanvas)canvas;
        if (_multiViewCanvas.Count == CurrentImage.ImageFiles.Count)
        {
          _multiViewCanvas.Clear();
        }
        _multiViewCanvas.Add(newCanvas);
      }
    }

    /// <summary>
    /// Steps the 1-based image index forward and wraps, e.g. with 3 files index 3 goes to 1, then
    /// updates the shown file path and path model; nothing happens without an image or group set.
    /// </summary>
    public void OnGroupIndexForwardCommand()
    {
      if (CurrentImage == null || GroupSet == null) { }
      else if (GroupSet.ImageIndex == GroupSet.ImageCount)
      {
        GroupSet.ImageIndex = 1;
        GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
        GroupSet.CurrentPath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1];
      }
      else
      {
        GroupSet.ImageIndex++;
        GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
        GroupSet.CurrentPath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1];
      }
    }

    /// <summary>
    /// Steps the 1-based image index back and wraps, e.g. with 3 files index 1 goes to 3.
    /// </summary>
    public void OnGroupIndexBackCommand()
    {
      if (CurrentImage == null || GroupSet == null) { }
      else if (GroupSet.ImageIndex == 1)
      {
        GroupSet.ImageIndex = GroupSet.ImageCount;
        GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
        GroupSet.CurrentPath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1];
      }
      else
      {
        GroupSet.ImageIndex--;
        GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
        GroupSet.CurrentPath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1];
      }
    }

    #region LoadedCommand Functions
    /// <summary>
    /// 멀티 이미지 뷰어 스코롤 뷰어 컨트롤러 로드 시
    /// </summary>
    /// <param name="scrollViewer"></param>
    private void OnScrollViewerLoadedCommand(object scrollViewer)
    {
      if (scrollViewer == null || _scrollViewer != null)
        return;
      Console.WriteLine("DrawingView ScrollViewer Load is Completed");
      _scrollViewer = scrollViewer as ScrollViewer;
    }

    /// <summary>
    /// Ink Presenter 로드 시
    /// </summary>
    /// <param name="inkPresenter"></param>
    private void OnInkPresenterLoadedCommand(object inkPresenter)
    {
      if (inkPresenter == null || _inkPresenter != null)
        return;
      Console.WriteLine("DrawingView InkPresenter Load is Completed");
      _inkPresenter = inkPresenter as InkPresenter;
    }

    /// <summary>
    /// 이미지 뷰어 그리드 로드 시
    /// </summary>
    /// <param name="grid"></param>
    private void OnGridLoadedCommand(object grid)
    {
      if (grid == null || _grid != null)
        return;
      Console.WriteLine("DrawingView Grid Load is Completed");
      _grid = grid as Grid;
    }

    /// <summary>
    /// 이미지 뷰어 캔버스 로드 시
    /// </summary>
    /// <param name="canvas"></param>
    private void OnCanvasLoadedCommand(object canvas)
    {
      if (canvas == null || _canvas != null)
        return;
      Console.WriteLine("DrawingView InkCanvas Load is Completed");
      _canvas = canvas as InkCanvas;
    }

    /// <summary>
    /// 이미지 뷰어 줌박스 로드 시
    /// </summary>
    /// <param name="workZoomBox"></param>
    private void OnZoomBoxLoadedCommand(object workZoomBox)
    {
      if (workZoomBox == null || _zoomBox != null)
        return;
      Console.WriteLine("DrawingView Zoombox Load is Completed");
      _zoomBox = workZoomBox as Zoombox;
      // The view finder border is kept only when it is exactly a Border, and OnDrawStartCommand
      // uses it to tell clicks on the view finder apart.
      if (_zoomBox.ViewFinder.GetType() == typeof(Border))
      {
        _viewFinderBorder = _zoomBox.ViewFinder as Border;
      }
      // The toggle named "ShowViewFinder" is found in the zoom box's visual tree; it stays null if
      // no such child exists, and every use checks for that.
      _viewFinderToggle = VisualTreeHelperUtil.FindVisualChildByName<ToggleButton>(_zoomBox, "ShowViewFinder");
      // Removing the handler before adding it keeps one subscription.
      _zoomBox.CurrentViewChanged -= _zoomBox_CurrentViewChanged;
      _zoomBox.CurrentViewChanged += _zoomBox_CurrentViewChanged;
      // Applies the drag and zoom modifiers for the current action, so panning is off by default.
      ActivatePanning(false);
    }
    #endregion LoadCommand Functions

    #region KeyEvent Functions
    private void OnPreviewKeyDown(KeyEventArgs e)
    {
      Key key = e.Key;
      // Marks Back as handled so the key does nothing further in the view.
      if (key == Key.Back)
      {
        e.Handled = true;
      }
    }

    #endregion KeyEvent Functions
    /// <summary>
    /// Zoombox View Changed List
    /// 모드 : Fit, Fill, 1:1, Custom
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _zoomBox_CurrentViewChanged(object sender, ZoomboxViewChangedEventArgs e)
    {
      Console.WriteLine("Zoombox CurrentView Changed . . . " + e.NewValue.ToString());
      // Views set by this class are not re-announced; only user-driven changes report a mode.
      if (_displayFlag) { return; }
      ZoomboxViewKind Kind = e.NewValue.ViewKind;
      switch (Kind)
      {
        case ZoomboxViewKind.Absolute:
          // An absolute view counts as "Original (1:1)" only at position (0, 0) with scale 1;
          // other absolute views send no message.
          if (e.NewValue.Position.X == 0 && e.NewValue.Position.Y == 0 && e.NewValue.Scale == 1)
          {
            Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
            {
              Order = Order.Display,
              Content = "Original (1:1)"
            });
          }
          break;

        case ZoomboxViewKind.Fit:
          Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
          {
            Order = Order.Display,
            Content = "Fit"
          });
          break;

        case ZoomboxViewKind.Fill:
          Messenger.Default.Send<ProjectMessage>(new ProjectMessage()
          {
            Order = Order.Display,
            Content = "Fill"
          });
          break;
      }
      // Keeps the bound ZoomScale equal to the box after every user view change.
      ZoomScale = _zoomBox.Scale;
    }

    /// <summary>
    /// Adorner Clear 함수
    /// </summary>
    public void AdornerClear()
    {
      if (_inkPresenter == null)
      {
        return;
      }
      // Clears only the presenter's selection copy, not ImageMarks, and then removes every adorner
      // on the presenter.
      _inkPresenter.Strokes.Clear();
      if (_adorner != null)
      {
        Adorner[] remove = _adorner.GetAdorners(_inkPresenter);
        if (remove == null || remove.Length == 0)
        {
          return;
        }
        for (int i = 0; i < remove.Length; i++)
        {
          _adorner.Remove(remove[i]);
        }
      }
    }
    /// <summary>
    /// Clears the selection and every shown stroke, whatever the menu.
    /// </summary>
    public void OclClear()
    {
      AdornerClear();
      if (ImageMarks != null)
      {
        ImageMarks.Clear();
      }
    }

    /// <summary>
    /// drawdata clear 공통 함수
    /// </summary>
    public void CommonInitialize()
    {
      AdornerClear();
      // Area menus keep their strokes, because the ROI and crop code rely on finding the area
      // stroke in ImageMarks.
      if (_drawMenu == DrawData.Type.ROI || _drawMenu == DrawData.Type.Crop)
      {
        return;
      }
      if (ImageMarks != null)
      {
        ImageMarks.Clear();
      }
    }

    /// <summary>
    /// 디스플레이 모드 변경 함수
    /// </summary>
    /// <param name="mode"></param>
    private void SetDisplayMode(string mode)
    {
      if (_zoomBox == null)
      {
        Logger.Error("DrawingViewModel SetDisplayMode Control is null");
        return;
      }
      AdornerClear();

      // Fit and Fill use the zoom box's own methods, "Custom" keeps the current view, and "ROI"
      // zooms to the ROI once it is set or to the whole image otherwise.
      switch (mode)
      {
        case "Fit":
          _zoomBox.FitToBounds();
          break;

        case "Fill":
          _zoomBox.FillToBounds();
          break;

        case "Original (1:1)":
          if (CurrentImage == null)
          {
            return;
          }
          // Layout is refreshed before and after the zoom and after the scale is forced to 1, so
          // each step works on the current sizes.
          LayoutUpdate(_canvas, _grid, _zoomBox);
          _zoomBox.ZoomTo(new Rect(0, 0, CurrentImage.ImageWidth, CurrentImage.ImageHeight));
          LayoutUpdate(_canvas, _grid, _zoomBox);
          _zoomBox.Scale = 1;
          LayoutUpdate(_canvas, _grid, _zoomBox);
          break;

        case "Custom":
          break;

        case "ROI":
          if (CurrentImage == null)
          {
            return;
          }
          if (CurrentImage.ROI != null && CurrentImage.ROI.AlreadySet)
          {
            _zoomBox.ZoomTo(new Rect(CurrentImage.ROI.PosX, CurrentImage.ROI.PosY, CurrentImage.ROI.Width, CurrentImage.ROI.Height));
          }
          else
          {
            _zoomBox.ZoomTo(new Rect(0, 0, CurrentImage.ImageWidth, CurrentImage.ImageHeight));
          }
          break;
      }
    }

    /// <summary>
    /// ROI, CROP 설정시 해당 엘리먼트 적용 함수
    /// </summary>
    /// <param name="model"></param>
    public void ApplyArea(ImageModel model)
    {
      if (ImageMarks == null) { return; }
      switch (_drawMenu)
      {
        // ROI only redraws its stroke. Crop also reloads the image's group files, index paths and
        // display mode, and reads the scale back before drawing the crop.
        case DrawData.Type.ROI:
          AdornerClear();
          CurrentImage = model;
          DrawROI();
          break;

        case DrawData.Type.Crop:
          AdornerClear();
          CurrentImage = model;
          _drawingService.CurrentImage = model;
          if (model.ImageFiles.Count > 1)
          {
            CurrentGroups = CurrentImage.ImageFiles;
          }
          GroupSet.ImageCount = CurrentImage.ImageFiles.Count;
          // Uses the current 1-based ImageIndex unchanged, so it must be within the new image's
          // file count.
          GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
          GroupSet.CurrentPath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1];
          SetDisplayMode(_displayMode);
          LayoutUpdate(_canvas, _grid, _zoomBox);
          ZoomScale = _zoomBox.Scale;
          DrawCROP();
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// ROI, CROP 변경 시 이전 객체값 UnSubscribe 과정
    /// </summary>
    public void RemoveArea()
    {
      AdornerClear();
      // Handlers are detached before the service removes the area stroke, so a removed stroke no
      // longer writes into the image's area.
      switch (_drawMenu)
      {
        case DrawData.Type.ROI:
          DrawData currentROI = _drawingService.GetCurrentROI(ImageMarks);
          if (currentROI != null)
          {
            currentROI.StylusPointsChanged -= Roi_StylusPointsChanged;
          }
          break;

        case DrawData.Type.Crop:
          DrawData currentCROP = _drawingService.GetCurrentCROP(ImageMarks);
          if (currentCROP != null)
          {
            currentCROP.StylusPointsChanged -= Crop_StylusPointsChanged;
          }
          break;
      }
      _drawingService.RemoveROIorCROP(ImageMarks, _drawMenu);
    }

    /// <summary>
    /// 이미지 뷰어의 레이아웃에 대한 정보 갱신
    /// 이미지 뷰어에 대한 감단한 화질 개선
    /// 이미지 뷰어의 파일에 대한 미니 샷 캡처시 캡처 처리에 대한 문제를 개선
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="grid"></param>
    /// <param name="zoomBox"></param>
    private void LayoutUpdate(InkCanvas canvas, Grid grid, Zoombox zoomBox)
    {
      // Forces the canvas and grid to apply their templates and lay out now; the zoom box is laid
      // out only when its template contains the "ShowViewFinderGlyph" grid.
      canvas.OnApplyTemplate();
      canvas.UpdateLayout();
      grid.OnApplyTemplate();
      grid.UpdateLayout();
      if (zoomBox != null)
      {
        if (VisualTreeHelperUtil.FindVisualChildByName<Grid>(zoomBox, "ShowViewFinderGlyph") != null)
        {
          zoomBox.UpdateLayout();
        }
      }
    }

    /// <summary>
    /// 그룹 멀티 이미지 뷰어 레이아웃 형성
    /// </summary>
    /// <param name="imageGropuCount"></param>
    public void GroupViewSetting(int imageGropuCount)
    {
      // Builds the layouts once; a non-empty list is kept as is.
      if (GroupViewLayoutList != null && GroupViewLayoutList.Count == 0)
      {
        int imageCount = imageGropuCount;
        List<int> ColCountList = new List<int>() { 2, 3, 4 };
        // SMD and classification projects with multi-image input and more than two images get one
        // layout for each of 2, 3 and 4 columns. The second argument is the row count rounded up,
        // e.g. 5 images give 3, 2 and 2.
        if ((ProjectInfo.ProjectType == ModelProjectTypeEnum.SMD
          && ProjectInfo.InputType == DalmeDor.Model.ProjectData.ImageInputType.Multi
          && imageGropuCount > 2) || (ProjectInfo.ProjectType == ModelProjectTypeEnum.Classification
          && ProjectInfo.InputType == DalmeDor.Model.ProjectData.ImageInputType.Multi
          && imageGropuCount > 2))
        {
          ColCountList.ForEach(element =>
          {
            GroupViewLayoutList.Add(new GroupViewLayoutModel(element, ((imageCount % element) == 0) ? imageCount / element : (imageCount / element) + 1));
          });
        }
        else
        {
          // Every other case gets two fixed layouts, (1, 2) and (2, 1).
          GroupViewLayoutList.Add(new GroupViewLayoutModel(1, 2));
          GroupViewLayoutList.Add(new GroupViewLayoutModel(2, 1));
        }
        GroupViewLayoutIndex = 0;
      }
    }

    /// <summary>
    /// OCL Data 선택
    /// </summary>
    /// <param name="model"></param>
    public void DrawFromVisible_OCL(DataVisibleModel model)
    {
      if (ImageMarks == null || CurrentImage == null) { return; }

      StrokeCollection remove = new StrokeCollection();
      // Removes OCL strokes and plain DrawData strokes, matched by exact type; other stroke types
      // such as maps stay.
      foreach (Stroke element in ImageMarks)
      {
        if (element.GetType() == typeof(OclData))
        {
          OclData temp = element as OclData;
          remove.Add(temp);
        }
        if (element.GetType() == typeof(DrawData))
        {
          remove.Add(element);
        }
      }

      ImageMarks.Remove(remove);

      // Contours and guides are added back only when the model asks for them and the service
      // returns some.
      if (model.IsContainContours)
      {
        StrokeCollection oclContours = _drawingService.GetOclContours(CurrentImage);
        if (oclContours != null)
        {
          ImageMarks.Add(oclContours);
        }
      }

      if (model.IsContainGuides)
      {
        StrokeCollection oclGuides = _drawingService.GetOclGuides(CurrentImage);
        if (oclGuides != null)
        {
          ImageMarks.Add(oclGuides);
        }
      }
    }

    /// <summary>
    /// 현재 데이터 렌더
    /// </summary>
    /// <param name="model"></param>
    public void DrawFromVisible(DataVisibleModel model, bool flag = false)
    {
      if (ImageMarks == null || CurrentImage == null) { return; }
      // A true flag drops the current menu, so no ROI or crop is drawn again below.
      if (flag)
      {
        _drawMenu = DrawData.Type.None;
      }
      // Replaces the whole collection and so raises ImageMarks change notification; ROI or crop is
      // then drawn on top of the new strokes.
      ImageMarks = _drawingService.GetStrokesFromDataVisible(model);

      if (_drawMenu == DrawData.Type.ROI)
      {
        DrawROI();
      }

      if (_drawMenu == DrawData.Type.Crop)
      {
        DrawCROP();
      }
      _dataVisible = model;
    }

    public void DrawInit()
    {
      if (ImageMarks == null || ImageMarks.Count == 0)
      {
        return;
      }
      AdornerClear();
      // The service resets its drawing state and its return value becomes the new drawing flag.
      _drawActivated = _drawingService.DrawInit(ImageMarks);

      if (_magicList != null && _magicList.Count > 0)
      {
        _magicList.ForEach(element =>
        {
          if (ImageMarks.Contains(element))
          {
            ImageMarks.Remove(element);
          }

        });
      }

      if (_drawType == DrawData.DrawMode.Magic)
      {
        if (_magicRect != null && ImageMarks != null && ImageMarks.Count > 0 && ImageMarks.Contains(_magicRect))
        {
          ImageMarks.Remove(_magicRect);
        }
      }
      // Removes one range rectangle and stops right away; changing the collection and then going
      // on with the same enumeration would throw.
      foreach (Stroke stroke in ImageMarks)
      {
        if (stroke.GetType() == typeof(SelectRect))
        {
          ImageMarks.Remove(stroke);
          break;
        }
      }
    }

    #region Public Functions
    /// <summary>
    /// 디스플레이 reset 함수
    /// </summary>
    /// <param name="mode"></param>
    public void SetDisplay(string mode)
    {
      if (CurrentImage == null || _zoomBox == null || string.IsNullOrEmpty(mode) || _drawActivated)
      {
        return;
      }
      // The flag stops the view-changed handler from re-announcing the mode being set here, and
      // the mode is remembered for later images.
      _displayFlag = true;
      _displayMode = mode;
      SetDisplayMode(mode);
      ZoomScale = _zoomBox.Scale;
      _displayFlag = false;
    }

    /// <summary>
    /// 이미지 뷰어 초기화 함수
    /// </summary>
    /// <param name="info"></param>
    public void Init(ProjectInfoModel info, bool isAddedTaskManager)
    {
      if (info == null) { return; }

      // Drawing is disabled when a task manager already holds the project.
      IsEnableDraw = !isAddedTaskManager;

      Logger.Info("DrawingView Init Method Called.\r\n" +
        string.Format("Creation Date is {0}.\r\n", info.CreateDate) +
        "Project Type is " + info.ProjectType + ".\r\n" +
        "Project Input Type is " + info.InputType + ".\r\n" +
        string.Format("Project Multi Image Group Count is {0}.\r\n", info.ImageCountByGroup) +
        "Project Memo is " + info.ProjectMemo);

      if (_drawingService == null)
      {
        _drawingService = new DrawingService();
      }
      // The service sets itself up for the project and group, and its result decides whether the
      // multi-image tools are visible.
      ViewMode.MultiToolVisible = _drawingService.Init(info, GroupSet);
      VisibleManager.Instance.SetDrawingViewMode(info, ViewMode);
    }

    /// <summary>
    /// 이미지 태스크 선택 해제시 초기화 작업
    /// </summary>
    public void ImageClear()
    {
      // Resets the view for no image: selection, shown strokes, group paths and counts, and the
      // service's image.
      CommonInitialize();
      CurrentImage = null;
      GroupSet.CurrentImageFilePath = null;
      GroupSet.CurrentPath = null;
      _drawingService.CurrentImage = null;
      ClassDatas?.Clear();
      GroupSet.ImageCount = 0;

      ImageMarks.Clear();
    }

    /// <summary>
    /// 이미지 뷰어 set 함수
    /// </summary>
    /// <param name="model"></param>
    /// <param name="info"></param>
    /// <param name="classDatas"></param>
    public void SetImage(ImageModel model, ProjectInfoModel info, ObservableCollection<ClassModel> classDatas)
    {
      // The same image instance is ignored, so reselecting it keeps the current strokes and view.
      if (model == null || CurrentImage != null && model == CurrentImage)
      {
        return;
      }

      // Clears any unfinished drawing before the image changes.
      DrawInit();
      CurrentImage = model;
      _drawingService.CurrentImage = model;

      if (model.ImageFiles.Count > 1)
      {
        CurrentGroups = CurrentImage.ImageFiles;
      }
      GroupSet.ImageCount = CurrentImage.ImageFiles.Count;
      // ImageIndex is used unchanged, so it must be a valid 1-based index into the new image's
      // files.
      GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
      GroupSet.CurrentPath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1];
      SetDisplayMode(_displayMode);
      LayoutUpdate(_canvas, _grid, _zoomBox);

      ClassDatas = _drawingService.InitImage(info, classDatas, false);
      _projectClassList = classDatas;
      Logger.Info("Drawing SetImage Method Called. ImageModel Data is Binding");
      switch (_drawMenu)
      {
        case DrawData.Type.ROI:
          DrawROI();
          break;

        case DrawData.Type.Crop:
          // A crop that was never set starts as the whole image.
          if (CurrentImage.CROP == null)
          {
            CurrentImage.CROP = new AreaModel(0, 0, CurrentImage.ImageWidth, CurrentImage.ImageHeight);
          }
          DrawCROP();
          break;
      }
      ZoomScale = _zoomBox.Scale;

      // SMD projects take the class from the image; detection projects switch the service into
      // detection handling.
      if (info.ProjectType == ModelProjectTypeEnum.SMD)
      {
        _selectedClass = model.SelectedClass;
      }
      else if (info.ProjectType == ModelProjectTypeEnum.Detection)
      {
        _drawingService.IsDetection = true;
      }
      ProjectInfo = info;
    }

    public void GetUndoRedoData(bool flag)
    {
      // A true flag is undo: each stroke of the step is taken off the canvas by primary key, and
      // its label or mask data is removed from the image by key.
      if (flag)
      {
        bool result = false;
        DrawData target = null;
        List<UndoRedoModel> datas = _drawingService.Undo();
        if (datas == null)
        {
          return;
        }
        datas.ForEach(label =>
        {
          foreach (DrawData stroke in ImageMarks)
          {
            if (stroke.PrimaryKey == label.Stroke.PrimaryKey)
            {
              target = stroke;
              result = true;
            }
          }
          if (result)
          {
            if (target != null)
              ImageMarks.Remove(target);
          }
          result = false;
          target = null;

          if (label.Stroke._dataType == DrawData.Type.Label)
          {
            if (CurrentImage != null && CurrentImage.UserLabels != null && CurrentImage.UserLabels.Count > 0)
            {
              if (CurrentImage.UserLabels.Any(element => element.PrimaryKey == label.Data.PrimaryKey))
              {
                LabelModel removeLabel = CurrentImage.UserLabels.First(element => element.PrimaryKey == label.Data.PrimaryKey);
                CurrentImage.UserLabels.Remove(removeLabel);
              }
            }
          }
          else if (label.Stroke._dataType == DrawData.Type.Mask)
          {
            if (CurrentImage != null && CurrentImage.Masks != null && CurrentImage.Masks.Any(element => element.PrimaryKey == label.Data.PrimaryKey))
            {
              LabelModel removeLabel = CurrentImage.Masks.First(element => element.PrimaryKey == label.Data.PrimaryKey);
              CurrentImage.Masks.Remove(removeLabel);
            }
          }
        });
      }
      else
      {
        // Redo adds back a stroke only if no shown stroke has its key, and its data only if the
        // image does not hold that key, so repeated redo adds no duplicates.
        bool result = true;
        List<UndoRedoModel> datas = _drawingService.Redo();
        if (datas == null) return;
        datas.ForEach(label =>
        {
          foreach (DrawData stroke in ImageMarks)
          {
            if (stroke.PrimaryKey == label.Stroke.PrimaryKey)
            {
              result = false;
            }
          }

          if (result)
          {
            ImageMarks.Add(label.Stroke);
          }
          result = true;

          if (label.Stroke._dataType == DrawData.Type.Label)
          {
            if (CurrentImage != null && CurrentImage.UserLabels != null && !CurrentImage.UserLabels.Any(element => element.PrimaryKey == label.Data.PrimaryKey))
            {
              CurrentImage.UserLabels.Add(label.Data);
            }
          }
          else if (label.Stroke._dataType == DrawData.Type.Mask)
          {
            if (CurrentImage != null && CurrentImage.Masks != null && !CurrentImage.Masks.Any(element => element.PrimaryKey == label.Data.PrimaryKey))
            {
              CurrentImage.Masks.Add(label.Data);
            }
          }
        });
      }
    }

    /// <summary>
    /// Mask 삭제
    /// </summary>
    public bool DeleteMasks()
    {
      // StrokeCollection.Remove with a collection throws if any stroke is missing, so the selected
      // strokes must be ones held in ImageMarks.
      if (ImageMarks != null && ImageMarks.Count >= _inkPresenter.Strokes.Count)
      {
        if (_inkPresenter.Strokes.Count > 0)
        {
          // The selection is copied before AdornerClear empties the presenter, so the strokes can
          // still be passed to the service and removed from ImageMarks.
          StrokeCollection selectStrokes = new StrokeCollection();
          foreach (Stroke strokes in _inkPresenter.Strokes)
          {
            selectStrokes.Add(strokes);
          }

          _drawingService.DeleteMaskDatas(selectStrokes);
          AdornerClear();
          ImageMarks.Remove(selectStrokes);
          return true;
        }
        else
        {
          return false;
        }
      }
      return false;
    }

    /// <summary>
    /// label 삭제
    /// </summary>
    public bool DeleteLabels()
    {
      // Same flow as DeleteMasks, with the service removing label data.
      if (ImageMarks != null && ImageMarks.Count >= _inkPresenter.Strokes.Count)
      {
        if (_inkPresenter.Strokes.Count > 0)
        {
          StrokeCollection selectStrokes = new StrokeCollection();
          foreach (Stroke strokes in _inkPresenter.Strokes)
          {
            selectStrokes.Add(strokes);
          }

          _drawingService.DeleteLabelDatas(selectStrokes);
          AdornerClear();
          ImageMarks.Remove(selectStrokes);
          return true;
        }
        else
        {
          return false;
        }
      }
      return false;
    }

    /// <summary>
    /// Same flow for any selected kind; it reports nothing back.
    /// </summary>
    public void ShortCutDeleteStrokes()
    {
      if (ImageMarks != null && ImageMarks.Count >= _inkPresenter.Strokes.Count)
      {
        if (_inkPresenter.Strokes.Count > 0)
        {
          StrokeCollection selectStrokes = new StrokeCollection();
          foreach (Stroke strokes in _inkPresenter.Strokes)
          {
            selectStrokes.Add(strokes);
          }
          _drawingService.DeleteStrokes(selectStrokes);
          AdornerClear();
          ImageMarks.Remove(selectStrokes);
        }
      }
    }

    #region 뷰어 내부 함수

    /// <summary>
    /// True if any shown stroke is exactly a DrawData of mask kind; this and the next two methods
    /// stop at the first match.
    /// </summary>
    public bool IsExistedCurrentMask()
    {
      if (ImageMarks == null || ImageMarks.Count == 0)
      {
        return false;
      }
      bool result = false;
      foreach (Stroke stroke in ImageMarks)
      {
        if (stroke.GetType() == typeof(DrawData))
        {
          DrawData data = stroke as DrawData;
          if (data._dataType == DrawData.Type.Mask)
          {
            result = true;
            break;
          }
        }
      }
      return result;
    }

    public bool IsExistedCurrentLabel()
    {
      if (ImageMarks == null || ImageMarks.Count == 0)
      {
        return false;
      }
      bool result = false;
      foreach (Stroke stroke in ImageMarks)
      {
        if (stroke.GetType() == typeof(DrawData))
        {
          DrawData data = stroke as DrawData;
          if (data._dataType == DrawData.Type.Label)
          {
            result = true;
            break;
          }
        }
      }
      return result;
    }

    public bool IsExistedCurrentResult()
    {
      if (ImageMarks == null || ImageMarks.Count == 0)
      {
        return false;
      }
      bool result = false;
      foreach (Stroke stroke in ImageMarks)
      {
        if (stroke.GetType() == typeof(DrawData))
        {
          DrawData data = stroke as DrawData;
          if (data._dataType == DrawData.Type.Result)
          {
            result = true;
            break;
          }
        }
      }
      return result;
    }
    #endregion 뷰어 내부 함수
    #region 뷰어 외부 함수

    /// <summary>
    /// 선택 Stroke 존재 여부 확인
    /// </summary>
    /// <returns></returns>
    public bool IsSelectedStrokesExisted()
    {
      // Label and mask menus need any selection, area menus exactly one stroke. Other menus need a
      // selection made only of DrawData strokes, none of them results.
      if (_drawMenu == DrawData.Type.Mask || _drawMenu == DrawData.Type.Label)
      {
        if (_inkPresenter != null && _inkPresenter.Strokes.Count > 0)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      else if (_drawMenu == DrawData.Type.ROI || _drawMenu == DrawData.Type.Crop)
      {
        if (_inkPresenter != null && _inkPresenter.Strokes.Count == 1)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      else
      {
        if (_inkPresenter != null && _inkPresenter.Strokes.Count > 0)
        {
          bool result = true;
          foreach (Stroke stroke in _inkPresenter.Strokes)
          {
            if (stroke.GetType() == typeof(DrawData))
            {
              DrawData temp = (DrawData)stroke;
              if (temp._dataType == DrawData.Type.Result)
              {
                result = false;
              }
            }
            else
            {
              result = false;
            }
          }
          return result;
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// 현재 뷰어 드로잉 상태 확인
    /// </summary>
    /// <returns></returns>
    public bool OnDrawing()
    {
      if (_drawActivated)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 뷰어 액션 set 함수
    /// </summary>
    /// <param name="action"></param>
    public void SetAction(ActionType action)
    {
      // Ignored during a drawing, so the action cannot change halfway through a shape.
      if (_drawActivated) { return; }
      _drawAction = action;
      switch (_drawAction)
      {
        case ActionType.Draw:
          _canvas.Cursor = Cursors.Pen;
          break;

        case ActionType.Select:
          _canvas.Cursor = Cursors.Arrow;
          break;

        case ActionType.Panning:
          _canvas.Cursor = Cursors.Hand;
          break;
      }
      // Panning modifiers are reset for the new action first and then enabled only for Panning;
      // LookResult keeps the previous cursor.
      ActivatePanning(false);
      if (action == ActionType.Panning)
      {
        ActivatePanning(true);
      }
    }

    /// <summary>
    /// 뷰어 드로잉 타입 set 함수
    /// </summary>
    /// <param name="action"></param>
    public void SetDrawType(DrawData.DrawMode action)
    {
      _drawType = action;
    }

    /// <summary>
    /// 드로잉 Draw 데이터 제거 함수
    /// </summary>
    public void RemoveMap()
    {
      if (ImageMarks != null && CurrentImage != null)
      {
        MapData temp = null;
        // Keeps the last map stroke found and removes it after the loop.
        foreach (Stroke element in ImageMarks)
        {
          if (element.GetType() == typeof(MapData))
          {
            temp = element as MapData;
          }
        }
        if (temp != null)
        {
          ImageMarks.Remove(temp);
        }
      }
    }

    /// <summary>
    /// 맵 그리기 mode 설정
    /// </summary>
    /// <param name="flag"></param>
    public void SetMoveFlag(bool flag)
    {
      _drawingService.SetMoveFlag(flag);
    }

    /// <summary>
    /// 맵 형성 함수
    /// </summary>
    /// <param name="source"></param>
    /// <param name="mapType"></param>
    public void DrawMap(BitmapSource source, MapType mapType)
    {
      // Any earlier map is replaced; nothing happens without an image or strokes.
      if (ImageMarks != null && CurrentImage != null)
      {
        MapData temp = null;
        foreach (Stroke element in ImageMarks)
        {
          if (element.GetType() == typeof(MapData))
          {
            temp = element as MapData;
          }
        }
        if (temp != null)
        {
          ImageMarks.Remove(temp);
        }

      }
      else
      {
        return;
      }
      // The map spans the ROI's Data rectangle once the ROI is set, otherwise the whole image from
      // (0, 0).
      if (CurrentImage.ROI != null && CurrentImage.ROI.AlreadySet)
      {
        StylusPointCollection collection = new StylusPointCollection();
        collection.Add(new StylusPoint(CurrentImage.ROI.Data.X, CurrentImage.ROI.Data.Y));
        collection.Add(new StylusPoint(CurrentImage.ROI.Data.X + CurrentImage.ROI.Data.Width, CurrentImage.ROI.Data.Y + CurrentImage.ROI.Data.Height));
        MapData mapData = new MapData(collection);
        mapData.GetImageData(source, mapType);
        ImageMarks.Add(mapData);
      }
      else
      {
        Logger.Info("DrawingViewModel DrawMap Called __ CurrentImage.ROI is Null __ ");
        StylusPointCollection collection = new StylusPointCollection();
        collection.Add(new StylusPoint(0, 0));
        collection.Add(new StylusPoint(CurrentImage.ImageWidth, CurrentImage.ImageHeight));
        MapData mapData = new MapData(collection);
        mapData.GetImageData(source, mapType);
        ImageMarks.Add(mapData);
      }
    }

    /// <summary>
    /// 라벨링 데이터 class set 함수
    /// </summary>
    /// <param name="selectedClass"></param>
    /// <param name="info"></param>
    /// <param name="classDatas"></param>
    public void SetClass(ClassModel selectedClass, ProjectInfoModel info, ObservableCollection<ClassModel> classDatas)
    {
      // Any missing argument or no image clears the selected class and the shown class list.
      if (CurrentImage == null || selectedClass == null || info == null || classDatas == null)
      {
        _selectedClass = null;
        ClassDatas?.Clear();
        return;
      }
      ClassDatas = _drawingService.InitImage(info, classDatas, false);
      _projectClassList = classDatas;

      _selectedClass = selectedClass;

      // In SMD projects every user label of the image takes the selected class, but only while
      // some label and some stroke are shown.
      if (info.ProjectType == ModelProjectTypeEnum.SMD)
      {
        if (_selectedClass != null && CurrentImage != null && CurrentImage.UserLabels != null && CurrentImage.UserLabels.Count > 0 && ImageMarks != null && ImageMarks.Count > 0)
        {
          foreach (LabelModel target in CurrentImage.UserLabels)
          {
            target.Class = _selectedClass;
          }
        }
      }
    }

    /// <summary>
    /// ROI Set 함수
    /// </summary>
    public void DrawROI()
    {
      // Setting the menu first makes CommonInitialize keep ImageMarks. Any old ROI stroke is
      // replaced by one built at the current zoom scale, and the crop stroke is removed, so one
      // area kind is shown at a time.
      _drawMenu = DrawData.Type.ROI;
      CommonInitialize();
      if (CurrentImage != null && CurrentImage.ROI != null)
      {
        bool isExisted = false;
        DrawData existedData = null;
        foreach (Stroke stroke in ImageMarks)
        {
          if (stroke.GetType() == typeof(DrawData))
          {
            DrawData data = (DrawData)stroke;
            if (data._dataType == DrawData.Type.ROI)
            {
              existedData = data;
              isExisted = true;
            }
          }
        }
        if (isExisted)
        {
          ImageMarks.Remove(existedData);
          isExisted = false;
        }
        if (!isExisted)
        {
          ImageMarks.Add(_drawingService.GetROI(_zoomBox.Scale));
        }
      }

      Stroke cropAreaStroke = null;
      foreach (Stroke stroke in ImageMarks)
      {
        if (stroke.GetType() == typeof(DrawData))
        {
          DrawData temp = (DrawData)stroke;
          if (temp._dataType == DrawData.Type.Crop)
          {
            cropAreaStroke = stroke;
            break;
          }
        }
      }
      if (cropAreaStroke != null)
      {
        ImageMarks.Remove(cropAreaStroke);
      }
    }

    /// <summary>
    /// Crop Set 함수
    /// </summary>
    public void DrawCROP()
    {
      // Mirror of DrawROI for the crop area; any ROI stroke is removed.
      _drawMenu = DrawData.Type.Crop;
      CommonInitialize();
      if (CurrentImage != null && CurrentImage.CROP != null)
      {
        bool isExisted = false;
        DrawData existedData = null;
        foreach (Stroke stroke in ImageMarks)
        {
          if (stroke.GetType() == typeof(DrawData))
          {
            DrawData data = (DrawData)stroke;
            if (data._dataType == DrawData.Type.Crop)
            {
              existedData = data;
              isExisted = true;
            }
          }
        }
        if (isExisted)
        {
          ImageMarks.Remove(existedData);
          isExisted = false;
        }
        if (!isExisted)
        {
          ImageMarks.Add(_drawingService.GetCrop(_zoomBox.Scale));
        }
      }

      Stroke roiAreaStroke = null;
      foreach (Stroke stroke in ImageMarks)
      {
        if (stroke.GetType() == typeof(DrawData))
        {
          DrawData temp = (DrawData)stroke;
          if (temp._dataType == DrawData.Type.ROI)
          {
            roiAreaStroke = stroke;
            break;
          }
        }
      }
      if (roiAreaStroke != null)
      {
        ImageMarks.Remove(roiAreaStroke);
      }
    }

    /// <summary>
    /// 포커싱 여부 Set 함수
    /// </summary>
    /// <param name="flag"></param>
    public void ActivatePanning(bool flag)
    {
      // True makes plain drags pan and zoom. Otherwise Draw and Select need Ctrl, and every other
      // action blocks them. Zoom-to-selection is blocked in all cases.
      KeyModifierCollection panningModifiers = new KeyModifierCollection();
      KeyModifierCollection selectionModifiers = new KeyModifierCollection();
      if (_zoomBox == null) return;

      if (flag)
      {
        panningModifiers.Add(KeyModifier.None);
        _zoomBox.DragModifiers = panningModifiers;
        _zoomBox.ZoomModifiers = panningModifiers;
        selectionModifiers.Add(KeyModifier.Blocked);
        _zoomBox.ZoomToSelectionModifiers = selectionModifiers;
      }
      else
      {
        if (_drawAction == ActionType.Draw || _drawAction == ActionType.Select)
        {
          panningModifiers.Add(KeyModifier.Ctrl);
          _zoomBox.DragModifiers = panningModifiers;
          _zoomBox.ZoomModifiers = panningModifiers;
          selectionModifiers.Add(KeyModifier.Blocked);
          _zoomBox.ZoomToSelectionModifiers = selectionModifiers;
        }
        else
        {
          panningModifiers.Add(KeyModifier.Blocked);
          _zoomBox.DragModifiers = panningModifiers;
          _zoomBox.ZoomModifiers = panningModifiers;
          selectionModifiers.Add(KeyModifier.Blocked);
          _zoomBox.ZoomToSelectionModifiers = selectionModifiers;
        }
      }
    }

    /// <summary>
    /// 이미지 뷰어에서 가장 기본이 되는 함수
    /// 이미지 뷰어 이미지 데이터의 리렌더 과정을 가지고 있으며
    /// 이미지 뷰어 이미지 뷰어의 상황을 리렌더 마치 히스토리처리를 지원함
    /// </summary>
    public void UpdateImageMarks()
    {
      // Only the label menu is redrawn; other menus leave the strokes as they are.
      switch (_drawMenu)
      {
        case DrawData.Type.Label:
          DrawLabels();
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// label 데이터 clear함수
    /// Label Save or Label Tot로 보기 설정 시 호출함 (하나의 메서드로 봐도 무방하나 그렇게는 안하였음)
    /// </summary>
    public void LabelClear()
    {
      if (ImageMarks == null || ImageMarks.Count == 0)
      {
        return;
      }
      // Collects the label strokes first and removes them after the loop, so the enumeration is
      // not disturbed.
      StrokeCollection remove = new StrokeCollection();
      foreach (Stroke target in ImageMarks)
      {
        if (target.GetType() == typeof(DrawData))
        {
          DrawData type = target as DrawData;
          if (type._dataType == DrawData.Type.Label)
          {
            remove.Add(target);
          }
        }
      }

      if (remove.Count > 0)
      {
        ImageMarks.Remove(remove);
      }
    }

    /// <summary>
    /// mask 데이터 clear함수
    /// Mask Save or Mask Tot로 보기 설정 시 호출함 (하나의 메서드로 봐도 무방하나 그렇게는 안하였음)
    /// </summary>
    public void MaskClear()
    {
      if (ImageMarks == null || ImageMarks.Count == 0)
      {
        return;
      }
      StrokeCollection remove = new StrokeCollection();
      foreach (Stroke target in ImageMarks)
      {
        if (target.GetType() == typeof(DrawData))
        {
          DrawData type = target as DrawData;
          if (type._dataType == DrawData.Type.Mask)
          {
            remove.Add(target);
          }
        }
      }

      // The selection is cleared only when some mask was removed.
      if (remove.Count > 0)
      {
        ImageMarks.Remove(remove);
        AdornerClear();
      }
    }

    /// <summary>
    /// 다중 그리기 데이터 클리어 함수
    /// </summary>
    /// <param name="drawType"></param>
    public void DrawClear(DrawData.Type drawType)
    {
      // Sets the menu before CommonInitialize, so ROI and crop keep their strokes and other kinds
      // clear everything shown.
      _drawMenu = drawType;
      CommonInitialize();
    }

    /// <summary>
    /// 라벨링 데이터 Set
    /// </summary>
    public void DrawLabels()
    {
      // Each Draw method sets its menu, clears the view, and adds the service's strokes only when
      // the image has data of that kind.
      _drawMenu = DrawData.Type.Label;
      CommonInitialize();
      if (CurrentImage != null && CurrentImage.UserLabels != null && CurrentImage.UserLabels.Count > 0)
      {
        ImageMarks.Add(_drawingService.GetLabels());
      }
    }

    /// <summary>
    /// Mask 데이터 Set
    /// </summary>
    public void DrawMasks()
    {
      _drawMenu = DrawData.Type.Mask;
      CommonInitialize();
      if (CurrentImage != null && CurrentImage.Masks != null && CurrentImage.Masks.Count > 0)
      {
        ImageMarks.Add(_drawingService.GetMasks());
      }
    }

    /// <summary>
    /// 결과 데이터 Set
    /// </summary>
    public void DrawResult()
    {
      _drawMenu = DrawData.Type.Result;
      CommonInitialize();
      if (CurrentImage != null && CurrentImage.DetectedLabels != null && CurrentImage.DetectedLabels.Count > 0)
      {
        ImageMarks.Add(_drawingService.GetResults());
      }
    }

    /// <summary>
    /// 스퀘어 선택 시 해당 함수 호출
    /// </summary>
    /// <param name="flag"></param>
    public void SetSquare(bool flag)
    {
      // Square mode reaches the service only while drawing labels or masks with an ellipse or
      // rectangle; other states ignore the call.
      if (_drawAction == ActionType.Draw)
      {
        if (_drawMenu == DrawData.Type.Label || _drawMenu == DrawData.Type.Mask)
        {
          if (_drawType == DrawData.DrawMode.Ellipse || _drawType == DrawData.DrawMode.Rectangle)
          {
            _drawingService.IsSquareMode = flag;
          }
        }
      }
    }
    #endregion 뷰어 외부 함수
    #endregion Public Functions

  }
}
