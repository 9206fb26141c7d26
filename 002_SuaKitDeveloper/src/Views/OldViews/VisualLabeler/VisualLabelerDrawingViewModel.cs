/*
 * View model behind an image labeling canvas. It holds the strokes drawn over the current image
 * and turns mouse commands into selection, shape drawing and Magic-mode regions through a drawing
 * service, while keeping the Zoombox view and the image-group position in step. WPF elements
 * arrive through the Loaded commands and are cached on first load; most methods use them directly,
 * so the view must be loaded before images are set or strokes are drawn. SetImage binds an image,
 * applies the display mode and redraws the marks for the current menu (ROI, crop, labels, masks or
 * results), and each Draw method first clears ImageMarks and the selection overlay. Mouse input
 * runs the start, drawing and end commands in that order, with _drawActivated carrying whether a
 * shape is in progress between them.
 */
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using CyteVel.DrawingTool;
using CyteVel.DrawingTool.Tool;
using DalmeDor.Message;
using DalmeDor.Model.Drawing;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Visibility;
using DalmeDor.Utility;
using PelvoNia.DrawingService;
using PelvoNia.DrawingService.Shape;
using PelvoNia.VisibleService;
using Xceed.Wpf.Toolkit.Core;
using Xceed.Wpf.Toolkit.Core.Input;
using Xceed.Wpf.Toolkit.Zoombox;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Media.Effects;
using System.IO;
using CyteVel.ViewModels.Base;

namespace CyteVel.Views.OldViews.VisualLabeler
{
    #region Initialize

    /// <summary>
    /// Holds the drawing state for one canvas. _drawMenu picks which kind of data is shown and
    /// edited, _drawAction picks select, draw or panning, and _drawType picks the shape used while
    /// drawing.
    /// </summary>
    public class VisualLabelerDrawingViewModel : BaseViewModel
    {
        #region PROPERTY



        /// <summary>
        /// Strokes bound to the canvas, including labels, masks, ROI or crop areas, selection
        /// ranges, Magic previews and the heatmap overlay. Replacing the whole collection raises a
        /// change notification, so the view rebinds to the new instance.
        /// </summary>
        private StrokeCollection _imageMarks;
        public StrokeCollection ImageMarks
        {
            get { return _imageMarks; }
            set
            {
                _imageMarks = value;
                this.RaisePropertyChanged("ImageMarks");
            }
        }

        /// <summary>
        /// Visibility flags for the view's tools. Init fills them from the project info.
        /// </summary>
        private DrawingViewVisibleModel _viewMode;
        public DrawingViewVisibleModel ViewMode
        {
            get { return _viewMode; }
            set
            {
                _viewMode = value;
                this.RaisePropertyChanged("ViewMode");
            }
        }

        /// <summary>
        /// Tracks the 1-based ImageIndex within the current image group, along with the image count
        /// and the current file path.
        /// </summary>
        private GroupIndexModel _groupSet;
        public GroupIndexModel GroupSet
        {
            get { return _groupSet; }
            set
            {
                _groupSet = value;
                this.RaisePropertyChanged(nameof(GroupSet));
            }
        }

        /// <summary>
        /// Set only when the current image has more than one file, so a single-file image leaves
        /// the previous value in place.
        /// </summary>
        private ObservableCollection<ImagePathModel> _currentGroups;
        public ObservableCollection<ImagePathModel> CurrentGroups
        {
            get { return _currentGroups; }
            set
            {
                _currentGroups = value;
                this.RaisePropertyChanged(nameof(CurrentGroups));
            }
        }

        private ObservableCollection<GroupViewLayoutModel> _groupViewLayoutList;
        public ObservableCollection<GroupViewLayoutModel> GroupViewLayoutList
        {
            get { return _groupViewLayoutList; }
            set
            {
                _groupViewLayoutList = value;
                this.RaisePropertyChanged(nameof(GroupViewLayoutList));
            }
        }

        /// <summary>
        /// Image being labeled. Its ImageFiles, ROI, CROP and label lists feed every draw method,
        /// and the ROI and crop handlers write changes back into it.
        /// </summary>
        private ImageModel _currentImage;
        public ImageModel CurrentImage
        {
            get { return _currentImage; }
            set
            {
                _currentImage = value;
                this.RaisePropertyChanged("CurrentImage");
            }
        }

        private ToolEnableModel _enables;
        public ToolEnableModel Enables
        {
            get { return _enables; }
            set
            {
                _enables = value;
                this.RaisePropertyChanged(nameof(Enables));
            }
        }

        /// <summary>
        /// Class list returned by the drawing service for the current project. SetImage and
        /// SetClass refresh it.
        /// </summary>
        private ObservableCollection<ShowClassModel> _classDatas;
        public ObservableCollection<ShowClassModel> ClassDatas
        {
            get { return _classDatas; }
            set
            {
                _classDatas = value;
                this.RaisePropertyChanged(nameof(ClassDatas));
            }
        }

        #endregion

        #region DELEGATECOMMAND

        public ICommand GroupIndexBackwardCommand { get; set; }

        public ICommand GroupIndexForwardCommand { get; set; }

        public ICommand CanvasLoadedCommand { get; set; }

        public ICommand ZoomBoxLoadedCommand { get; set; }

        public ICommand ContentGridLoadedCommand { get; set; }

        public ICommand PresenterLoadedCommand { get; set; }

        public ICommand GroupViewScrollViewerLoadedCommand { get; set; }

        public ICommand MultiViewUnitCanvasLoadedCommand { get; set; }

        public ICommand DrawCancelCommand { get; set; }

        public ICommand DrawStartCommand { get; set; }

        public ICommand DrawingCommand { get; set; }

        public ICommand DrawEndCommand { get; set; }

        public ICommand DrawActionCommand { get; set; }

        #endregion

        #region MEMBER VARIABLE

        /// <summary>
        /// View elements cached by the Loaded commands. Only the first non-null instance of each is
        /// kept, and later loads are ignored.
        /// </summary>
        private InkCanvas _canvas = null;
        private Zoombox _zoomBox = null;
        private Grid _grid = null;
        private InkPresenter _inkPresenter = null;
        private ScrollViewer _scrollViewer = null;
        /// <summary>
        /// Unit canvases for a multi-file group, collected as each one loads.
        /// </summary>
        private List<InkCanvas> _multiViewCanvas = null;

        /// <summary>
        /// Raised while ChangeAreaData redraws an area from typed values, so the
        /// StylusPointsChanged handlers do not copy the redrawn stroke back into CurrentImage.
        /// </summary>
        private bool _areaChangeFromText = false;

        /// <summary>
        /// Kind of data currently shown and edited. The Draw methods set it, and it decides which
        /// branch the select, draw and area methods take.
        /// </summary>
        private DrawData.Type _drawMenu = DrawData.Type.None;

        /// <summary>
        /// Range and color thresholds passed unchanged to the drawing service's MagicProcess on
        /// every Magic-mode call.
        /// </summary>
        private int _rangeThreshold = 100;
        private int _colorThreshold = 10;

        /// <summary>
        /// Service that builds, selects and stores strokes. It is created in InitData, and Init
        /// creates one only if it is still missing.
        /// </summary>
        private DrawingService _drawingService = null;

        /// <summary>
        /// Adorner layer of the InkPresenter, together with the last ResultAdorner added to it.
        /// AdornerClear removes every adorner on the presenter.
        /// </summary>
        private AdornerLayer _adorner;
        private Adorner _ador;

        /// <summary>
        /// Set only while SetDisplay applies a mode, so the Zoombox view-change handler does not
        /// broadcast a change this class made itself.
        /// </summary>
        private bool _displayFlag = false;

        private bool _heatmapOnOff = false;
        /// <summary>
        /// Whether the heatmap overlay should be shown. ShowHeatMap reads it each time it runs.
        /// </summary>
        public bool HeatmapOnOff
        {
            get { return _heatmapOnOff; }
            set
            {
                _heatmapOnOff = value;
                this.RaisePropertyChanged("HeatmapOnOff");
            }
        }
        public ICommand HeatmapOnOffCommand { get; private set; }

        private ClassModel _selectedClass = null;

        private DrawData.DrawMode _drawType;

        /// <summary>
        /// True while a shape or Magic region is in progress between mouse commands. The Magic mode
        /// toggles it on each click, and the drawing service's DrawEnd and DrawInit return its new
        /// value.
        /// </summary>
        private bool _drawActivated = false;

        private ActionType _drawAction;

        /// <summary>
        /// Last mode passed to SetDisplay. SetImage and ApplyArea reapply it, so the view starts in
        /// "Fit" until another mode is chosen.
        /// </summary>
        private string _displayMode = "Fit";

        #endregion

        #region INIT

        public VisualLabelerDrawingViewModel()
        {
            InitData();
            InitCommand();
        }

        /// <summary>
        /// Creates empty models and collections so bindings and the draw methods never meet null
        /// collections before an image is set.
        /// </summary>
        private void InitData()
        {
            GroupSet = new GroupIndexModel();
            ViewMode = new DrawingViewVisibleModel();
            GroupViewLayoutList = new ObservableCollection<GroupViewLayoutModel>();
            ClassDatas = new ObservableCollection<ShowClassModel>();
            Enables = new ToolEnableModel();
            if(_drawingService == null)
            {
                _drawingService = new DrawingService();
            }
            ImageMarks = new StrokeCollection();
            _multiViewCanvas = new List<InkCanvas>();
            _magicList = new List<DrawData>();
        }

        /// <summary>
        /// Wires every command to its handler. The Loaded commands take the sender element as their
        /// parameter, while the draw commands read the mouse position themselves.
        /// </summary>
        private void InitCommand()
        {
            CanvasLoadedCommand = new RelayCommand<object>(OnCanvasLoadedCommand);
            ZoomBoxLoadedCommand = new RelayCommand<object>(OnZoomBoxLoadedCommand);
            ContentGridLoadedCommand = new RelayCommand<object>(OnGridLoadedCommand);
            PresenterLoadedCommand = new RelayCommand<object>(OnInkPresenterLoadedCommand);
            GroupViewScrollViewerLoadedCommand = new RelayCommand<object>(OnScrollViewerLoadedCommand);
            GroupIndexBackwardCommand = new RelayCommand(OnGroupIndexBackCommand);
            GroupIndexForwardCommand = new RelayCommand(OnGroupIndexForwardCommand);
            MultiViewUnitCanvasLoadedCommand = new RelayCommand<object>(OnMultiViewUnitCanvasLoadedCommand);
            DrawStartCommand = new RelayCommand(OnDrawStartCommand);
            DrawingCommand = new RelayCommand(OnDrawingCommand);
            DrawEndCommand = new RelayCommand(OnDrawEndCommand);
            DrawCancelCommand = new RelayCommand(OnDrawCancelCommand);
            DrawActionCommand = new RelayCommand(OnDrawRestartCommand);
            HeatmapOnOffCommand = new RelayCommand(() => OnHeatmapOnOffCommand());
        }

        /// <summary>
        /// Does nothing until an image is bound, because ShowHeatMap reads CurrentImage without a
        /// null check.
        /// </summary>
        private void OnHeatmapOnOffCommand()
        {
            if (CurrentImage == null) return;
            ShowHeatMap();
        }

        /// <summary>
        /// Keeps at most one DebugMap stroke in ImageMarks. Any existing one is removed first, and
        /// a new one is added only when the flag is on and a heatmap path exists for the selected
        /// class.
        /// </summary>
        public void ShowHeatMap()
        {
            if(HeatmapOnOff)
            {
                ImageMarks.Remove(ImageMarks.FirstOrDefault(c => c.GetType() == typeof(DebugMap)));
                // Class numbers are 1-based: for example, SelectedClass.Num 3 reads
                // VisualHeatmapPaths[2], which needs a Count of at least 3.
                if (CurrentImage.VisualHeatmapPaths != null && CurrentImage.VisualHeatmapPaths.Count > 0
                    && CurrentImage.SelectedClass != null
                    && CurrentImage.VisualHeatmapPaths.Count > CurrentImage.SelectedClass.Num-1)
                {
                    string path = CurrentImage.VisualHeatmapPaths[CurrentImage.SelectedClass.Num - 1];

                    // Reads the heatmap file and decodes it with OpenCV, keeping its channel
                    // layout, then converts it to a WPF BitmapSource for the stroke to render.
                    byte[] buffer = File.ReadAllBytes(path);
                    var mat = Mat.FromImageData(buffer, ImreadModes.AnyColor);
                    var image = mat.ToBitmapSource();

                    // Two stylus points, (0,0) and (ImageWidth, ImageHeight), give the DebugMap
                    // stroke bounds that cover the whole image.
                    StylusPointCollection points = new StylusPointCollection();
                    points.Add(new StylusPoint(0, 0));
                    points.Add(new StylusPoint(CurrentImage.ImageWidth, CurrentImage.ImageHeight));
                    var debugMap = new DebugMap(points);
                    debugMap.GetImageData(image);
                    ImageMarks.Add(debugMap);
                }
            }
            else
            {
                ImageMarks.Remove(ImageMarks.FirstOrDefault(c => c.GetType() == typeof(DebugMap)));
            }
        }

        /// <summary>
        /// Both restart and cancel discard the drawing in progress through DrawInit.
        /// </summary>
        private void OnDrawRestartCommand()
        {
            DrawInit();
        }

        private void OnDrawCancelCommand()
        {
            DrawInit();
        }

        /// <summary>
        /// Asks the service for the strokes that match the given labels, then shows them as the
        /// current selection. Null or empty input, or no match, leaves the selection unchanged.
        /// </summary>
        public void SelectLabels(List<LabelModel> labels)
        {
            if (ImageMarks == null || labels == null || labels.Count == 0)
            {
                return;
            }

            var resultStroke = _drawingService.SelectResultsFromData(labels, ImageMarks);
            if(resultStroke == null)
            {
                return;
            }
            SelectStrokes(resultStroke);
        }

        /// <summary>
        /// Ends a mouse gesture. In Select mode, the range drawn since the start command selects
        /// labels, masks or both, depending on the menu. In Draw mode, the shape is handed to the
        /// service, and the end point is added only if the service reports that drawing continues.
        /// </summary>
        private void OnDrawEndCommand()
        {
            StrokeCollection strokes;

            switch (_drawAction)
            {
                case ActionType.Select:
                    switch (_drawMenu)
                    {
                        case DrawData.Type.Label:
                            strokes = _drawingService.SelectLabelsInSelectRange(ImageMarks);
                            if (strokes == null)
                            {
                                return;
                            }
                            SelectStrokes(strokes);
                            break;
                        case DrawData.Type.Mask:
                            strokes = _drawingService.SelectMasksInSelectRange(ImageMarks);
                            if (strokes == null)
                            {
                                return;
                            }
                            SelectStrokes(strokes);
                            break;
                        case DrawData.Type.Result:
                            strokes = _drawingService.SelectDataInSelectRange(ImageMarks);
                            if (strokes == null)
                            {
                                return;
                            }
                            SelectStrokes(strokes);
                            break;
                    }
                    break;
                case ActionType.Draw:
                    // Magic mode ignores mouse-up; its regions are committed on the next
                    // mouse-down in OnDrawStartCommand.
                    if (_drawType != DrawData.DrawMode.Magic)
                    {
                        Point endPoint = Mouse.GetPosition(_canvas);
                        // Rounds to the nearest whole pixel for non-negative coordinates: 12.6
                        // becomes 13.1 and is cut to 13, while 12.4 becomes 12.
                        endPoint.X = (int)(endPoint.X + 0.5);
                        endPoint.Y = (int)(endPoint.Y + 0.5);
                        _drawActivated = _drawingService.DrawEnd(_selectedClass, _drawMenu, ImageMarks);
                        if (_drawActivated)
                        {
                            _drawingService.Drawing(endPoint);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs on each mouse move. It stretches the select range, re-runs the Magic preview at the
        /// cursor, or adds a point to the shape being drawn; nothing happens unless a start command
        /// has activated drawing.
        /// </summary>
        private void OnDrawingCommand()
        {
            Point currentPoint = Mouse.GetPosition(_canvas);
            currentPoint.X = (int)(currentPoint.X + 0.5);
            currentPoint.Y = (int)(currentPoint.Y + 0.5);

            switch (_drawAction)
            {
                case ActionType.Select:
                    if (_drawMenu == DrawData.Type.Label || _drawMenu == DrawData.Type.Mask ||
                        _drawMenu == DrawData.Type.Result)
                    {
                        _drawingService.DrawingSelectRange(currentPoint);
                    }
                    break;
                case ActionType.Draw:
                    if (_drawType == DrawData.DrawMode.Magic)
                    {
                        if (_drawActivated)
                        {
                            UnitMagicProcess(currentPoint);
                        }
                    }
                    else
                    {
                        if (_drawActivated)
                        {
                            _drawingService.Drawing(currentPoint);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Preview strokes produced by the last Magic run. They are kept so the next run, a commit
        /// or DrawInit can find them in ImageMarks.
        /// </summary>
        List<DrawData> _magicList = null;
        /// <summary>
        /// Replaces the previous Magic preview. Old preview strokes are removed from ImageMarks,
        /// then the service fills _magicList with new ones from the current group image file.
        /// GroupSet.ImageIndex is 1-based, so index 1 reads ImageFiles[0].
        /// </summary>
        private void UnitMagicProcess(Point startPoint)
        {
            if(_magicList!= null && _magicList.Count > 0)
            {
                _magicList.ForEach(element => ImageMarks.Remove(element));
                _magicList.Clear();
            }

            string path = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
            _drawingService.MagicProcess(_magicList, path, startPoint, _rangeThreshold, _colorThreshold, ImageMarks, _drawMenu, _selectedClass);
        }

        /// <summary>
        /// Starts a mouse gesture at the rounded cursor position. In Select mode, it first tries a
        /// hit on an existing stroke. In Draw mode, it clears the selection, then either toggles
        /// the Magic region or starts or extends a shape.
        /// </summary>
        private void OnDrawStartCommand()
        {
            Point startPoint = Mouse.GetPosition(_canvas);
            startPoint.X = (int)(startPoint.X + 0.5);
            startPoint.Y = (int)(startPoint.Y + 0.5);

            switch (_drawAction)
            {
                case ActionType.Select:
                    // SelectStroke returns true for the None menu without selecting anything, so
                    // no select range is started there. ROI and crop misses return false, but the
                    // menu check that follows skips them as well.
                    if (!SelectStroke(startPoint))
                    {
                        if (_drawMenu == DrawData.Type.Label || _drawMenu == DrawData.Type.Mask ||
                        _drawMenu == DrawData.Type.Result)
                        {
                            var select = _drawingService.DrawSelectRange(startPoint);
                            // The range stroke from the service is toggled: added when it is not
                            // on the canvas and removed when it is.
                            if (!ImageMarks.Contains(select))
                            {
                                ImageMarks.Add(select);
                            }
                            else
                            {
                                ImageMarks.Remove(select);
                            }
                        }
                    }
                    break;
                case ActionType.Draw:
                    AdornerClear();
                    if (_drawType == DrawData.DrawMode.Magic)
                    {
                        // Label data cannot be created without a class, so a Magic click in the
                        // Label menu with no class selected does nothing and leaves _drawActivated
                        // unchanged.
                        if(_drawMenu == DrawData.Type.Label)
                        {
                            if(_selectedClass == null)
                            {
                                break;
                            }
                        }

                        // The first click starts a preview at the cursor. The second click commits
                        // each preview stroke through EndMagic and empties the list, and the
                        // toggle below alternates between the two.
                        if (!_drawActivated)
                        {
                            UnitMagicProcess(startPoint);
                        }
                        else
                        {
                            _magicList.ForEach(element =>
                            {
                                if (_drawingService.EndMagic(_selectedClass, _drawMenu, (DrawData)element))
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
                        _drawActivated = !_drawActivated;
                    }
                    else
                    {
                        DrawStart(startPoint);
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the given strokes as the selection. It copies them into the InkPresenter and
        /// attaches a fresh ResultAdorner after clearing any previous one.
        /// </summary>
        private void SelectStrokes(StrokeCollection strokes)
        {
            // Adorner Clear
            AdornerClear();

            // Stroke Add
            _inkPresenter.Strokes.Add(strokes);

            // Add Adorner
            _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
            _ador = new ResultAdorner(_inkPresenter);
            _adorner.Add(_ador);
        }

        /// <summary>
        /// Hit-tests existing data at the click point for the current menu and selects what is
        /// found. It returns false when nothing is hit, so the caller can fall back to a select
        /// range. ROI and crop strokes also get their change handlers reattached, and each handler
        /// is removed before it is added so it never runs twice.
        /// </summary>
        private bool SelectStroke(Point startPoint)
        {
            if (ImageMarks == null)
            {
                return false;
            }

            AdornerClear();

            switch (_drawMenu)
            {
                case DrawData.Type.Crop:
                    DrawData crop = _drawingService.GetCROP(startPoint, ImageMarks);
                    if (crop == null)
                    {
                        return false;
                    }
                    crop.StylusPointsChanged -= Crop_StylusPointsChanged;
                    crop.StylusPointsChanged += Crop_StylusPointsChanged;
                    _inkPresenter.Strokes.Clear();
                    _inkPresenter.Strokes.Add(crop);

                    _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
                    _ador = new ResultAdorner(_inkPresenter);
                    _adorner.Add(_ador);
                    break;
                case DrawData.Type.Label:
                    StrokeCollection od = _drawingService.GetDrawDatas(startPoint, ImageMarks, DrawData.Type.Label);
                    if (od == null)
                    {
                        return false;
                    }
                    _inkPresenter.Strokes.Clear();
                    _inkPresenter.Strokes.Add(od);

                    _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
                    _ador = new ResultAdorner(_inkPresenter);
                    _adorner.Add(_ador);
                    break;
                case DrawData.Type.Mask:
                    StrokeCollection seg = _drawingService.GetDrawDatas(startPoint, ImageMarks, DrawData.Type.Mask);
                    if (seg == null)
                    {
                        return false;
                    }
                    _inkPresenter.Strokes.Clear();
                    _inkPresenter.Strokes.Add(seg);

                    _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
                    _ador = new ResultAdorner(_inkPresenter);
                    _adorner.Add(_ador);
                    break;
                case DrawData.Type.None:
                    break;
                case DrawData.Type.ROI:
                    DrawData roi = _drawingService.GetROI(startPoint, ImageMarks);
                    if (roi == null)
                    {
                        return false;
                    }
                    roi.StylusPointsChanged -= Roi_StylusPointsChanged;
                    roi.StylusPointsChanged += Roi_StylusPointsChanged;
                    _inkPresenter.Strokes.Clear();
                    _inkPresenter.Strokes.Add(roi);

                    _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
                    _ador = new ResultAdorner(_inkPresenter);
                    _adorner.Add(_ador);
                    break;
                // The Result menu selects both labels and masks under the point, merged into one
                // collection. It fails only when neither kind is hit.
                case DrawData.Type.Result:
                    StrokeCollection od2 = _drawingService.GetDrawDatas(startPoint, ImageMarks, DrawData.Type.Label);
                    StrokeCollection seg2 = _drawingService.GetDrawDatas(startPoint, ImageMarks, DrawData.Type.Mask);
                    StrokeCollection result = new StrokeCollection();
                    if (od2 != null)
                    {
                        result.Add(od2);
                    }
                    if (seg2 != null)
                    {
                        result.Add(seg2);
                    }
                    if(result == null || result.Count == 0)
                    {
                        return false;
                    }
                    _inkPresenter.Strokes.Clear();
                    _inkPresenter.Strokes.Add(result);
                    _adorner = AdornerLayer.GetAdornerLayer(_inkPresenter);
                    _ador = new ResultAdorner(_inkPresenter);
                    _adorner.Add(_ador);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Writes a moved or resized crop stroke back into CurrentImage.CROP. The position comes
        /// from the first point and the size from the bounds minus 2, so a width of 102.7 becomes
        /// 102 and then 100. Strokes of a type other than DrawData, and changes made from typed
        /// values, are ignored.
        /// </summary>
        private void Crop_StylusPointsChanged(object sender, EventArgs e)
        {
            if (!_areaChangeFromText && sender.GetType() == typeof(DrawData))
            {
                DrawData stroke = sender as DrawData;
                Point[] points = stroke.GetAllPoints();
                Rect rect = stroke.GetBounds();

                int pointX = (int)(Math.Truncate(points[0].X));
                int pointY = (int)(Math.Truncate(points[0].Y));

                CurrentImage.CROP = new AreaModel(pointX, pointY, (int)Math.Truncate(rect.Width) - 2,
                    (int)Math.Truncate(rect.Height) - 2);
            }
        }

        /// <summary>
        /// Same write-back as the crop handler, but it updates the existing ROI model's fields in
        /// place instead of replacing the model.
        /// </summary>
        private void Roi_StylusPointsChanged(object sender, EventArgs e)
        {
            if (!_areaChangeFromText)
            {
                DrawData stroke = sender as DrawData;
                Point[] points = stroke.GetAllPoints();
                Rect rect = stroke.GetBounds();

                int pointX = (int)(Math.Truncate(points[0].X));
                int pointY = (int)(Math.Truncate(points[0].Y));

                CurrentImage.ROI.PosX = pointX;
                CurrentImage.ROI.PosY = pointY;
                CurrentImage.ROI.Width = (int)Math.Truncate(rect.Width) - 2;
                CurrentImage.ROI.Height = (int)Math.Truncate(rect.Height) - 2;
            }
        }

        /// <summary>
        /// Applies one typed coordinate or size to the ROI or crop and redraws it. The old area is
        /// removed first, which also detaches its change handler, and the flag keeps the redraw
        /// from being copied back. Types other than ROI and Crop only clear the area.
        /// </summary>
        public void ChangeAreaData(int input, AreaInputType mode, DrawData.Type type)
        {
            _areaChangeFromText = true;

            RemoveArea();

            switch (type)
            {
                case DrawData.Type.ROI:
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
            }

            _areaChangeFromText = false;
        }

        /// <summary>
        /// Starts a shape, unless the Label menu has no class selected. The first click adds the
        /// service's new stroke to ImageMarks and activates drawing. In PolyLine mode, each later
        /// click closes a section and adds the point as a vertex, while other shapes ignore later
        /// clicks.
        /// </summary>
        private void DrawStart(Point startPoint)
        {
            if (_selectedClass == null && _drawMenu == DrawData.Type.Label)
            {
                return;
            }

            if (!_drawActivated)
            {
                ImageMarks.Add(_drawingService.DrawStart(startPoint, _drawType, _drawMenu, _selectedClass, 1));
                _drawActivated = true;
            }
            else
            {
                if (_drawType == DrawData.DrawMode.PolyLine)
                {
                    _drawingService.PolygonSection();
                    _drawingService.Drawing(startPoint);
                }
            }
        }

        #endregion

        #region COMMAND

        /// <summary>
        /// Collects the unit canvases of a multi-file group as they load. Once the list already
        /// holds as many canvases as there are files, the next load clears it first: with 3 files,
        /// the fourth load leaves a single entry.
        /// </summary>
        private void OnMultiViewUnitCanvasLoadedCommand(object canvas)
        {
            if (string.IsNullOrEmpty(canvas.ToString()) || CurrentImage == null) return;
            if (CurrentImage.ImageFiles.Count <= 1) return;

            InkCanvas unit = (InkCanvas)canvas;

            if (_multiViewCanvas.Count == CurrentImage.ImageFiles.Count)
            {
                _multiViewCanvas.Clear();
            }

            _multiViewCanvas.Add(unit);
        }

        /// <summary>
        /// Steps to the next image in the group and wraps around; with an ImageCount of 4, index 4
        /// moves to 1. The file path is looked up at the 1-based index minus one.
        /// </summary>
        private void OnGroupIndexForwardCommand()
        {
            // index : 1 ~ n
            if (GroupSet.ImageIndex == GroupSet.ImageCount)
            {
                GroupSet.ImageIndex = 1;
                GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
            }
            else
            {
                GroupSet.ImageIndex += 1;
                GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
            }
        }

        /// <summary>
        /// Steps back and wraps from the first image to the last; with an ImageCount of 4, index 1
        /// moves to 4.
        /// </summary>
        private void OnGroupIndexBackCommand()
        {
            // index : 1 ~ n
            if (GroupSet.ImageIndex == 1)
            {
                GroupSet.ImageIndex = GroupSet.ImageCount;
                GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
            }
            else
            {
                GroupSet.ImageIndex -= 1;
                GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;
            }
        }

        /// <summary>
        /// The loaded-element handlers keep the first non-null element they receive. The as cast
        /// leaves the field null if the element is of another type.
        /// </summary>
        private void OnScrollViewerLoadedCommand(object scrollViewer)
        {
            if (scrollViewer == null || _scrollViewer != null)
            {
                return;
            }
            else
            {
                Console.WriteLine("DrawingView ScrollViewer Load is Completed");
                _scrollViewer = scrollViewer as ScrollViewer;
            }
        }

        private void OnInkPresenterLoadedCommand(object inkPresenter)
        {
            if (inkPresenter == null || _inkPresenter != null)
            {
                return;
            }
            else
            {
                Console.WriteLine("DrawingView InkPresenter Load is Completed");
                _inkPresenter = inkPresenter as InkPresenter;
            }
        }

        private void OnGridLoadedCommand(object grid)
        {
            if (grid == null || _grid != null)
            {
                return;
            }
            else
            {
                Console.WriteLine("DrawingView Grid Load is Completed");
                _grid = grid as Grid;
            }
        }

        private void OnCanvasLoadedCommand(object canvas)
        {
            if (canvas == null || _canvas != null)
            {
                return;
            }
            else
            {
                Console.WriteLine("DrawingView InkCanvas Load is Completed");
                _canvas = canvas as InkCanvas;
            }
        }

        /// <summary>
        /// Subscribes to view changes, removing the handler first so a repeat never doubles it, and
        /// sets the drag and zoom modifiers for the current action.
        /// </summary>
        private void OnZoomBoxLoadedCommand(object workZoomBox)
        {
            if (workZoomBox == null || _zoomBox != null)
            {
                return;
            }
            else
            {
                Console.WriteLine("DrawingView Zoombox Load is Completed");
                _zoomBox = workZoomBox as Zoombox;
                _zoomBox.CurrentViewChanged -= _zoomBox_CurrentViewChanged;
                _zoomBox.CurrentViewChanged += _zoomBox_CurrentViewChanged;
                ActivatePanning(false);
            }
        }

        /// <summary>
        /// Tells the rest of the app, through the MvvmLight messenger, when the user switches the
        /// Zoombox to Fit or Fill, or to an absolute view at position (0,0) and scale 1, which is
        /// reported as "Origin". Other absolute views send nothing.
        /// </summary>
        private void _zoomBox_CurrentViewChanged(object sender, ZoomboxViewChangedEventArgs e)
        {
            Console.WriteLine("Zoombox CurrentView Changed . . . " + e.NewValue.ToString());

            if (_displayFlag)
            {
                return;
            }
            else
            {
                switch (e.NewValue.ViewKind)
                {
                    case ZoomboxViewKind.Fit:
                        Messenger.Default.Send(new ProjectMessage() { Order = Order.Display, Content = "Fit" });
                        break;
                    case ZoomboxViewKind.Fill:
                        Messenger.Default.Send(new ProjectMessage() { Order = Order.Display, Content = "Fill" });
                        break;
                    case ZoomboxViewKind.Absolute:
                        if (e.NewValue.Position.X == 0 && e.NewValue.Position.Y == 0 && e.NewValue.Scale == 1)
                        {
                            Messenger.Default.Send(new ProjectMessage() { Order = Order.Display, Content = "Origin" });
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region PUBLIC METHOD

        /// <summary>
        /// Clears the selection copies in the InkPresenter and removes every adorner on it. The
        /// InkPresenter must already be loaded, because its strokes are cleared unconditionally.
        /// </summary>
        private void AdornerClear()
        {
            _inkPresenter.Strokes.Clear();

            if (_adorner != null)
            {
                Adorner[] ador = _adorner.GetAdorners(_inkPresenter);
                if (ador != null && ador.Length != 0)
                {
                    for (int i = 0; i < ador.Length; i++)
                    {
                        _adorner.Remove(ador[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selection and all marks, so a Draw method can rebuild ImageMarks from
        /// scratch. This also drops any heatmap overlay.
        /// </summary>
        private void CommonInitialize()
        {
            AdornerClear();

            if (ImageMarks != null)
            {
                ImageMarks.Clear();
            }
        }

        /// <summary>
        /// Applies a named view mode to the Zoombox. "Origin" and "Original (1:1)" zoom to the
        /// image rectangle and then force scale 1, with a layout pass after each step so the next
        /// one works on updated sizes. "Custom" and unknown names leave the view as it is.
        /// </summary>
        private void SetDisplayMode(string mode)
        {
            switch (mode)
            {
                case "Fit":
                    _zoomBox.FitToBounds();
                    break;
                case "Fill":
                    _zoomBox.FillToBounds();
                    break;
                case "Origin":
                case "Original (1:1)":
                    if (CurrentImage == null)
                    {
                        return;
                    }

                    LayoutUpdate(_canvas, _grid, _zoomBox);
                    _zoomBox.ZoomTo(new Rect(0, 0, CurrentImage.ImageWidth, CurrentImage.ImageHeight));
                    LayoutUpdate(_canvas, _grid, _zoomBox);
                    _zoomBox.Scale = 1;
                    LayoutUpdate(_canvas, _grid, _zoomBox);
                    break;
                case "Custom":
                    break;
            }
        }

        /// <summary>
        /// Rebinds an edited image and redraws its area, but only in the ROI or Crop menu. The Crop
        /// branch also passes the image to the service and refreshes the group data and view mode,
        /// the same way SetImage does.
        /// </summary>
        public void ApplyArea(ImageModel model)
        {
            if (ImageMarks == null)
            {
                return;
            }

            switch (_drawMenu)
            {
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
                    GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;

                    SetDisplayMode(_displayMode);
                    DrawCROP();
                    break;
            }
        }

        /// <summary>
        /// Detaches the current ROI or crop stroke's change handler before the service removes it,
        /// so the removed stroke can no longer write into CurrentImage.
        /// </summary>
        public void RemoveArea()
        {
            AdornerClear();

            switch (_drawMenu)
            {
                case DrawData.Type.ROI:
                    DrawData roi = _drawingService.GetCurrentROI(ImageMarks);
                    if (roi != null)
                    {
                        roi.StylusPointsChanged -= Roi_StylusPointsChanged;
                    }
                    break;
                case DrawData.Type.Crop:
                    DrawData CROP = _drawingService.GetCurrentCROP(ImageMarks);
                    if (CROP != null)
                    {
                        CROP.StylusPointsChanged -= Crop_StylusPointsChanged;
                    }
                    break;
            }

            _drawingService.RemoveROIorCROP(ImageMarks, _drawMenu);
        }

        /// <summary>
        /// Forces the canvas and grid to reapply templates and measure now. The Zoombox is updated
        /// only when a Grid named "ShowViewFinderGlyph" is found among its visual children.
        /// </summary>
        private void LayoutUpdate(InkCanvas canvas, Grid grid, Zoombox zoomBox)
        {
            canvas.OnApplyTemplate();
            canvas.UpdateLayout();
            grid.OnApplyTemplate();
            grid.UpdateLayout();

            if (zoomBox != null && VisualTreeHelperUtil.FindVisualChildByName<Grid>(zoomBox, "ShowViewFinderGlyph") != null)
            {
                zoomBox.UpdateLayout();
            }
        }

        /// <summary>
        /// Switches to the Result menu and replaces ImageMarks with strokes built from the
        /// visibility settings. The property setter notifies the view of the new collection.
        /// </summary>
        public void DrawFromVisible(DataVisibleModel model)
        {
            if (ImageMarks == null || CurrentImage == null)
            {
                return;
            }
            _drawMenu = DrawData.Type.Result;
            ImageMarks = _drawingService.GetStrokesFromDataVisible(model);
        }

        /// <summary>
        /// Discards the shape in progress. The service resets its drawing state and reports whether
        /// drawing remains active, and any Magic preview strokes still on the canvas are removed.
        /// With no marks at all it returns early, leaving _drawActivated untouched.
        /// </summary>
        public void DrawInit()
        {
            if (ImageMarks == null || ImageMarks.Count == 0)
            {
                return;
            }
            AdornerClear();
            _drawActivated = _drawingService.DrawInit(ImageMarks);

            if(_magicList!= null && _magicList.Count > 0)
            {
                _magicList.ForEach(element =>
                {
                    if (ImageMarks.Contains(element))
                    {
                        ImageMarks.Remove(element);
                    }
                });
            }
        }

        /// <summary>
        /// Applies and remembers a display mode. _displayFlag is held around the call, so the
        /// resulting Zoombox view change is not sent back out as a user change.
        /// </summary>
        public void SetDisplay(string mode)
        {
            if (string.IsNullOrEmpty(mode))
            {
                return;
            }

            _displayFlag = true;
            _displayMode = mode;
            SetDisplayMode(mode);
            _displayFlag = false;
        }

        /// <summary>
        /// Prepares the view for a project. It logs the project settings, and the service's Init
        /// decides whether the multi-image tools are shown before the visibility manager applies
        /// the rest of the view mode.
        /// </summary>
        public void Init(ProjectInfoModel info)
        {
            if (info == null)
            {
                return;
            }

            Logger.Info("DrawingView Init Method Called." +
                "\r\n" + string.Format("Creation Date is {0}.", info.CreateDate) +
                "\r\nProject Type is " + info.ProjectType.ToString() + "." +
                "\r\nProject Input Type is " + info.InputType.ToString() + "." +
                "\r\n" + string.Format("Project Multi Image Group Count is {0}.", info.ImageCountByGroup) +
                "\r\nProject Memo is " + info.ProjectMemo);

            if (_drawingService == null)
            {
                _drawingService = new DrawingService();
            }

            ViewMode.MultiToolVisible = _drawingService.Init(info, GroupSet);

            ViewMode.IsShowClassInfo = true;

            VisibleManager.Instance.SetDrawingViewMode(info, ViewMode);
        }

        /// <summary>
        /// Binds a new image. Drawing in progress on the old marks is discarded first, then the
        /// image goes to the service, the group data and view are refreshed, and the marks for the
        /// current menu are redrawn. In the Crop menu, the crop is reset to the whole image. The
        /// Result menu draws nothing here, and the None menu draws detected results.
        /// </summary>
        public void SetImage(ImageModel model, ProjectInfoModel info, ObservableCollection<ClassModel> classDatas)
        {
            if (model == null)
            {
                return;
            }

            DrawInit();

            CurrentImage = model;

            _drawingService.CurrentImage = model;

            if (model.ImageFiles.Count > 1)
            {
                CurrentGroups = CurrentImage.ImageFiles;
            }

            GroupSet.ImageCount = CurrentImage.ImageFiles.Count;
            GroupSet.CurrentImageFilePath = CurrentImage.ImageFiles[GroupSet.ImageIndex - 1].FilePath;

            SetDisplayMode(_displayMode);

            LayoutUpdate(_canvas, _grid, _zoomBox);

            ClassDatas = _drawingService.InitImage(info, classDatas, true);

            Logger.Info("Drawing SetImage Method Called. ImageModel Data is Binding");

            switch (_drawMenu)
            {
                case DrawData.Type.ROI:
                    DrawROI();
                    Console.WriteLine(string.Format("Zoombox Scale is [After] {0}", _zoomBox.Scale));
                    break;
                case DrawData.Type.Crop:
                    CurrentImage.CROP = new AreaModel(0, 0, CurrentImage.ImageWidth, CurrentImage.ImageHeight);
                    DrawCROP();
                    break;
                case DrawData.Type.Label:
                    DrawLabels();
                    break;
                case DrawData.Type.Mask:
                    DrawMasks();
                    break;
                case DrawData.Type.None:
                    DrawResult();
                    break;
            }

            // Runs last because every Draw method clears ImageMarks, which removes any heatmap
            // added earlier.
            ShowHeatMap();
        }

        /// <summary>
        /// Deletes the selected strokes. They are copied out of the InkPresenter first, because
        /// AdornerClear empties it, and the copy is then used to delete the label data and remove
        /// the strokes from ImageMarks.
        /// </summary>
        public void DeleteStrokes()
        {
            if (ImageMarks != null && ImageMarks.Count >= _inkPresenter.Strokes.Count)
            {
                StrokeCollection temp = new StrokeCollection();

                foreach (Stroke element in _inkPresenter.Strokes)
                {
                    temp.Add(element);
                }

                _drawingService.DeleteLabelDatas(temp);

                AdornerClear();

                ImageMarks.Remove(temp);
            }
        }

        /// <summary>
        /// Returns true when any stroke of exactly type DrawData has a _dataType of None.
        /// Subclasses of DrawData are not counted.
        /// </summary>
        public bool IsExistedCurrentLabel()
        {
            if (ImageMarks == null || ImageMarks.Count == 0)
            {
                return false;
            }
            else
            {
                bool ClsExisted = false;
                foreach (Stroke element in ImageMarks)
                {
                    if (element.GetType() == typeof(DrawData))
                    {
                        DrawData stroke = element as DrawData;
                        if (stroke._dataType == DrawData.Type.None)
                        {
                            ClsExisted = true;
                            break;
                        }
                    }
                }
                return ClsExisted;
            }
        }

        /// <summary>
        /// Reports a selection only in the Mask or None menu; in every other menu it returns false
        /// even when strokes are selected.
        /// </summary>
        public bool IsSelectedStrokesExisted()
        {
            if (_drawMenu == DrawData.Type.Mask || _drawMenu == DrawData.Type.None)
            {
                if (_inkPresenter.Strokes.Count > 0)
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
                return false;
            }
        }

        /// <summary>
        /// Sets the modifiers for the new action first; a later call enables keyless dragging and
        /// zooming only when the action is Panning.
        /// </summary>
        public void SetAction(ActionType action)
        {
            _drawAction = action;
            ActivatePanning(false);

            if (action == ActionType.Panning)
            {
                ActivatePanning(true);
            }
        }

        public void SetDrawType(DrawData.DrawMode action)
        {
            _drawType = action;
        }

        /// <summary>
        /// Needs an image, a class, the project info and the class list. If any of them is null,
        /// nothing changes, including the selected class.
        /// </summary>
        public void SetClass(ClassModel selectedClass, ProjectInfoModel info, ObservableCollection<ClassModel> classList)
        {
            if (CurrentImage == null || selectedClass == null || info == null || classList == null)
            {
                return;
            }

            ClassDatas = _drawingService.InitImage(info, classList, true);

            _selectedClass = selectedClass;
        }

        /// <summary>
        /// Redraws the ROI at the current zoom scale. The menu switches to ROI even when there is
        /// no image or ROI, and the Zoombox must be loaded when an ROI exists.
        /// </summary>
        public void DrawROI()
        {
            CommonInitialize();
            if (CurrentImage != null)
            {
                if (CurrentImage.ROI != null)
                {
                    ImageMarks.Add(_drawingService.GetROI(_zoomBox.Scale));
                }
            }
            _drawMenu = DrawData.Type.ROI;
        }

        /// <summary>
        /// Same as DrawROI, but for the crop area.
        /// </summary>
        public void DrawCROP()
        {
            CommonInitialize();
            if (CurrentImage != null)
            {
                if (CurrentImage.CROP != null)
                {
                    ImageMarks.Add(_drawingService.GetCrop(_zoomBox.Scale));
                }
            }
            _drawMenu = DrawData.Type.Crop;
        }

        /// <summary>
        /// Chooses which keys drive Zoombox drag and zoom. Panning uses no modifier, the Draw
        /// action uses RightCtrl so that plain left clicks draw, and other actions use Ctrl.
        /// Zoom-to-selection always uses Ctrl. Nothing is set before the Zoombox loads.
        /// </summary>
        public void ActivatePanning(bool flag)
        {
            KeyModifierCollection coll = new KeyModifierCollection();
            KeyModifierCollection coll2 = new KeyModifierCollection();

            if (_zoomBox == null)
                return;

            if (flag)
            {
                coll.Add(KeyModifier.None);
                _zoomBox.DragModifiers = coll;
                _zoomBox.ZoomModifiers = coll;

                coll2.Add(KeyModifier.Ctrl);
                _zoomBox.ZoomToSelectionModifiers = coll2;
            }
            else
            {
                if (_drawAction == ActionType.Draw)
                {
                    coll.Add(KeyModifier.RightCtrl);
                    _zoomBox.DragModifiers = coll;
                    _zoomBox.ZoomModifiers = coll;

                    coll2.Add(KeyModifier.Ctrl);
                    _zoomBox.ZoomToSelectionModifiers = coll2;
                }
                else
                {
                    coll.Add(KeyModifier.Ctrl);
                    _zoomBox.DragModifiers = coll;
                    _zoomBox.ZoomModifiers = coll;

                    coll2.Add(KeyModifier.Ctrl);
                    _zoomBox.ZoomToSelectionModifiers = coll2;
                }
            }
        }

        /// <summary>
        /// Only the Label menu is rebuilt here; every other menu keeps its current marks.
        /// </summary>
        public void UpdateImageMarks()
        {
            switch (_drawMenu)
            {
                case DrawData.Type.Label:
                    DrawLabels();
                    break;
                case DrawData.Type.Result:
                    break;
            }
        }

        /// <summary>
        /// The label, mask and result draw methods rebuild ImageMarks from the service when the
        /// image has data of that kind. Each then sets the menu, and results map to the None menu.
        /// </summary>
        public void DrawLabels()
        {
            CommonInitialize();
            if (CurrentImage != null && CurrentImage.UserLabels != null && CurrentImage.UserLabels.Count > 0)
            {
                ImageMarks.Add(_drawingService.GetLabels());
            }
            _drawMenu = DrawData.Type.Label;
        }

        public void DrawMasks()
        {
            CommonInitialize();
            if (CurrentImage != null && CurrentImage.Masks != null && CurrentImage.Masks.Count > 0)
            {
                ImageMarks.Add(_drawingService.GetMasks());
            }
            _drawMenu = DrawData.Type.Mask;
        }

        public void DrawResult()
        {
            CommonInitialize();
            if (CurrentImage != null && CurrentImage.DetectedLabels != null && CurrentImage.DetectedLabels.Count > 0)
            {
                ImageMarks.Add(_drawingService.GetResults());
            }
            _drawMenu = DrawData.Type.None;
        }

        /// <summary>
        /// Square mode applies only while drawing a rectangle or ellipse in the Label or Mask menu.
        /// In any other case the call is ignored and the service keeps its previous setting.
        /// </summary>
        public void SetSquare(bool flag)
        {
            if (_drawAction == ActionType.Draw)
            {
                if(_drawMenu == DrawData.Type.Label || _drawMenu == DrawData.Type.Mask)
                {
                    if(_drawType == DrawData.DrawMode.Rectangle || _drawType == DrawData.DrawMode.Ellipse)
                    {
                        _drawingService.IsSquareMode = flag;
                    }
                }
            }
        }

        #endregion
    }

    #endregion
}
