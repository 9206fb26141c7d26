/*
 * Builds a scatter map from one TrainCompleted message and lets the user click on it and highlight
 * points in it. Each point's normalized position is sorted into one of four quadrant stroke
 * collections and turned into a colored TsneShape with its file name. The four collections are
 * published through CanvasStrokes, and the view's InkCanvases and InkPresenters hand themselves
 * back through the Loaded commands. A left click hit-tests the shapes of one quadrant and fills a
 * popup list with the matching images. An image-selection message copies the matching shape into
 * an overlay presenter and adds an adorner there. Most handlers expect TrainCompleted to have
 * filled CanvasStrokes and referenceDatas, and the InkPresenters to have loaded, before they run.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Microsoft.WindowsAPICodePack.Dialogs;
using Dragablz;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.Core.Input;
using Xceed.Wpf.Toolkit.Zoombox;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.PropertyGrid;

using DalmeDor.Model.ProjectData;
using CyteVel.DrawingTool;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.OldData;
using System.Windows.Input.StylusPlugIns;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    /// <summary>
    /// View model behind the map. The side* fields and the ptrs* fields are the shared state
    /// between the build step (OnGetDatas), the click path (Side*_MouseLeftButtonDown to
    /// DrawTsneFunction) and the highlight path (OnApplyDataSet to ShowTsneData).
    /// </summary>
    public class FeatureVisualizerMapViewModel : BaseViewModel
    {
        /*********************************Binding Variables Area********************************************/
        private StrokeCollection _tsneDatas;
        public StrokeCollection TsneDatas { get { return _tsneDatas; } set { _tsneDatas = value; RaisePropertyChanged("TsneDatas"); } }

        private double _canvasWidth;
        public double CanvasWidth { get { return _canvasWidth; } set { _canvasWidth = value; RaisePropertyChanged("CanvasWidth"); } }

        private double _canvasHeight;
        public double CanvasHeight { get { return _canvasHeight; } set { _canvasHeight = value; RaisePropertyChanged("CanvasHeight"); } }

        private ObservableCollection<TsneMapModel> _canvasItems;
        /// <summary>
        /// Holds four maps after training, in the order side2, side1, side3, side4.
        /// OnLoadedCanvasCommand matches canvases by this index order, and ShowTsneData picks a
        /// presenter by it.
        /// </summary>
        public ObservableCollection<TsneMapModel> CanvasStrokes
        {
            get { return _canvasItems; }
            set
            {
                _canvasItems = value;
                RaisePropertyChanged("CanvasStrokes");
            }
        }

        private UIElement _placeTarget;
        /// <summary>
        /// Set to the canvas that was clicked, so the popup is placed against that canvas.
        /// PopupPosX and PopupPosY are in that canvas's coordinates.
        /// </summary>
        public UIElement PlaceTarget { get { return _placeTarget; } set { _placeTarget = value; RaisePropertyChanged("PlaceTarget"); } }

        private bool _isPopupShow = false;
        public bool IsPopupShow { get { return _isPopupShow; } set { _isPopupShow = value; RaisePropertyChanged("IsPopupShow"); } }

        private double _popupPosX;
        /// <summary>
        /// Click position taken from e.GetPosition on the clicked canvas. It is only written when
        /// the click hit at least one shape.
        /// </summary>
        public double PopupPosX { get { return _popupPosX; } set { _popupPosX = value; RaisePropertyChanged("PopupPosX"); } }

        private double _popupPosY;
        public double PopupPosY { get { return _popupPosY; } set { _popupPosY = value; RaisePropertyChanged("PopupPosY"); } }

        private CollectionViewSource _selectedStrokes;
        /// <summary>
        /// Lists the ImageModels under the last click. Its Source is replaced on each hit and its
        /// View is refreshed at once.
        /// </summary>
        public CollectionViewSource SelectedStrokes { get { return _selectedStrokes; } set { _selectedStrokes = value; RaisePropertyChanged("SelectedStrokes"); } }

        private ImageModel _selectedStroke;
        public ImageModel SelectedStroke { get { return _selectedStroke; } set { _selectedStroke = value; RaisePropertyChanged("SelectedStroke"); } }

        private bool _arrow;
        /// <summary>
        /// Gate for click hit-testing. DrawTsneFunction does nothing while this is false. The
        /// constructor turns it on.
        /// </summary>
        public bool ArrowChecked { get { return _arrow; } set { _arrow = value; RaisePropertyChanged("ArrowChecked"); } }

        private bool _hand;
        public bool HandChecked { get { return _hand; } set { _hand = value; RaisePropertyChanged("HandChecked"); } }

        private bool _setLabelColor = true;
        /// <summary>
        /// Read only while building shapes in OnGetDatas: true colors each point by its
        /// SelectedClass, false by its DetectedClass. Later recoloring goes through
        /// OnSetShapeColorCommand instead.
        /// </summary>
        public bool SetLabelColor { get { return _setLabelColor; } set { _setLabelColor = value; RaisePropertyChanged("SetLabelColor"); } }

        private bool _setDetectColor = false;
        public bool SetDetectColor { get { return _setDetectColor; } set { _setDetectColor = value; RaisePropertyChanged("SetDetectColor"); } }

        private bool _isEnabledSelect = false;
        /// <summary>
        /// Turned on once a TrainCompleted message has been handled.
        /// </summary>
        public bool IsEnabledSelect { get { return _isEnabledSelect; } set { _isEnabledSelect = value; RaisePropertyChanged("IsEnabledSelect"); } }

        /**************************************************************************************************/

        /*********************************Binding Commands Area********************************************/
        public ICommand SelectToolCommand { get; private set; }
        public ICommand PanelGridLoadedCommand { get; private set; }
        public ICommand PresenterLoaded { get; private set; }
        public ICommand UnitCanvasLoadedCommand { get; private set; }
        public ICommand ImageSelectionChangedCommand { get; private set; }
        public ICommand ZoomboxLoadedCommand { get; private set; }

        public ICommand ZoomPlusCommand { get; private set; }
        public ICommand ZoomMinusCommand { get; private set; }
        public ICommand ZoomFitCommand { get; private set; }

        public ICommand SetShapeColorCommand { get; private set; }

        /// <summary>
        /// Values match the numbers SetQuadrant returns, so Side1 holds quadrant 1 and so on.
        /// </summary>
        public enum QuardrantNum
        {
            Side1 = 1,
            Side2 = 2,
            Side3 = 3,
            Side4 = 4   
        }
        /**************************************************************************************************/
        Grid panelGrid;
        AdornerLayer adorner;
        Adorner ador;

        /// <summary>
        /// Created once in the constructor and cleared in place by ClearMap, never replaced.
        /// Because the same instances are reused, the reference comparison in OnLoadedCanvasCommand
        /// keeps working after a new training.
        /// </summary>
        StrokeCollection side1Col;
        StrokeCollection side2Col;
        StrokeCollection side3Col;
        StrokeCollection side4Col;

        /// <summary>
        /// Counts InkPresenter loads. It wraps to 0 after the fourth, so a fresh set of four loads
        /// starts again at ptrs1.
        /// </summary>
        private int ptrsCnt = 0;

        /// <summary>
        /// Canvases bound to the four collections. They are captured in OnLoadedCanvasCommand and
        /// used as the coordinate space for clicks.
        /// </summary>
        InkCanvas side1;
        InkCanvas side2;
        InkCanvas side3;
        InkCanvas side4;

        /// <summary>
        /// True after the "Label" coloring and false after "Detect". OnApplyClassSet only recolors
        /// while this is true.
        /// </summary>
        private bool isLabeld = true;

        /// <summary>
        /// Overlay presenters, filled in load order. ShowTsneData treats ptrsN as the presenter for
        /// CanvasStrokes index N-1, so this relies on the presenters loading in item order.
        /// </summary>
        InkPresenter ptrs1;
        InkPresenter ptrs2;
        InkPresenter ptrs3;
        InkPresenter ptrs4;

        /// <summary>
        /// Data from the last TrainCompleted message. Shapes are tied back to it by FileName with
        /// FirstOrDefault, so with duplicate names the first entry wins.
        /// </summary>
        private List<TsneModel> referenceDatas;
        
        /// <summary>
        /// Hit-test margin in canvas units, applied to shape bounds in DrawTsneFunction.
        /// </summary>
        private const int sizeThreshold = 3;
        private ProjectInfoModel _projectInfo = null;

        /// <summary>
        /// The four collections and the CollectionViewSource are created here, and later code only
        /// clears or refills them.
        /// </summary>
        public FeatureVisualizerMapViewModel(ProjectInfoModel projectInfo)
        {
            _projectInfo = projectInfo;
            InitCommand();
            InitMessenger();

            CanvasStrokes = new ObservableCollection<TsneMapModel>();
            side1Col = new StrokeCollection();
            side2Col = new StrokeCollection();
            side3Col = new StrokeCollection();
            side4Col = new StrokeCollection();

            SelectedStrokes = new CollectionViewSource();

            ArrowChecked = true;
        }

        /// <summary>
        /// Calls StartDraw on every shape of every map. This assumes each stroke is a TsneShape, as
        /// OnGetDatas creates them. It returns at once when nothing has been built yet.
        /// </summary>
        private void RunDraw()
        {
            if (CanvasStrokes.Count == 0) return;
            foreach (var map in CanvasStrokes)
            {
                foreach (var target in map.TsneDatas)
                {
                    var temp = target as TsneShape;
                    temp.StartDraw();
                }
            }
        }

        private void InitCommand()
        {
            SelectToolCommand = new RelayCommand<string>((param) => OnSelectToolCommand(param));
            PanelGridLoadedCommand = new RelayCommand<object>((param) => OnPanelGridLoadedCommand(param));
            PresenterLoaded = new RelayCommand<InkPresenter>((param) => OnPresenterLoadedCommand(param));
            UnitCanvasLoadedCommand = new RelayCommand<object>((param) => OnLoadedCanvasCommand(param));
            ImageSelectionChangedCommand = new RelayCommand<object>((param) => OnImageSelectionChangedCommand(param));
            ZoomboxLoadedCommand = new RelayCommand<object>((param) => OnZoomboxLoadedCommand(param));

            ZoomPlusCommand = new RelayCommand(()=> OnZoomPlusCommand());
            ZoomMinusCommand = new RelayCommand(() => OnZoomMinusCommand());
            ZoomFitCommand = new RelayCommand(() => OnZoomFitCommand());

            SetShapeColorCommand = new RelayCommand<string>((param) => OnSetShapeColorCommand(param));
        }

        /// <summary>
        /// Recolors every shape from its reference entry. "Label" uses SelectedClass.Color and
        /// "Detect" uses DetectedClass.Color, and any other string changes nothing. Each shape
        /// needs a linear search of referenceDatas.
        /// </summary>
        private void OnSetShapeColorCommand(string param)
        {
            if (string.IsNullOrEmpty(param)) return;
            // CanvasStrokes is only filled after TrainCompleted has set referenceDatas, so this
            // check also keeps referenceDatas from being read while still null.
            if (CanvasStrokes == null || CanvasStrokes.Count == 0) return;

            switch(param)
            {
                case "Label":
                    foreach (var map in CanvasStrokes)
                    {
                        if (map == null || map.TsneDatas == null) continue;
                        foreach (var psnt in map.TsneDatas)
                        {
                            var shape = psnt as TsneShape;
                            if (shape == null) continue;
                            // Shapes with no reference entry, or whose entry has no ImageData,
                            // keep their current color.
                            var find = referenceDatas.FirstOrDefault(item => item.FileName == shape.FileName);
                            if (find == null || find.ImageData == null) continue;
                            // A missing class, or one with an empty color string, falls back to
                            // #C9C9C9. The color string goes through BrushConverter, so it must be
                            // a form WPF can parse, such as "#RRGGBB" or a named color.
                            var col = (SolidColorBrush)new BrushConverter().ConvertFromString((find.ImageData.SelectedClass == null || string.IsNullOrEmpty(find.ImageData.SelectedClass.Color)) ? "#C9C9C9" : find.ImageData.SelectedClass.Color);
                            shape.ChangeColor(col);
                        }
                    }
                    // Records the mode so that later class-color messages in OnApplyClassSet only
                    // apply while label colors are shown.
                    isLabeld = true;
                    break;
                case "Detect":
                    foreach (var map in CanvasStrokes)
                    {
                        if (map == null || map.TsneDatas == null) continue;
                        foreach (var psnt in map.TsneDatas)
                        {
                            var shape = psnt as TsneShape;
                            if (shape == null) continue;
                            var find = referenceDatas.FirstOrDefault(item => item.FileName == shape.FileName);
                            if (find == null || find.ImageData == null) continue;
                            var col = (SolidColorBrush)new BrushConverter().ConvertFromString((find.ImageData.DetectedClass == null || string.IsNullOrEmpty(find.ImageData.DetectedClass.Color)) ? "#C9C9C9" : find.ImageData.DetectedClass.Color);
                            shape.ChangeColor(col);
                        }
                    }
                    isLabeld = false;
                    break;
            }
        }

        private void OnZoomFitCommand()
        {
            if (tsneMap == null || CanvasStrokes.Count == 0) return;
            tsneMap.FitToBounds();
        }

        /// <summary>
        /// Each call changes the Zoombox scale by a fixed 0.01. For example, from 1.00 two presses
        /// give 1.02. Both zoom steps do nothing before a Zoombox has loaded or while the map is
        /// empty.
        /// </summary>
        private void OnZoomPlusCommand()
        {
            if (tsneMap == null || CanvasStrokes.Count == 0) return;
            tsneMap.Scale += 0.01;
        }

        private void OnZoomMinusCommand()
        {
            if (tsneMap == null || CanvasStrokes.Count == 0) return;
            tsneMap.Scale -= 0.01;
        }

        /// <summary>
        /// The Zoombox around the map, captured when it loads. The zoom commands, ActivatePanning,
        /// OnApplyDataSet and GetFocusRect all act on it.
        /// </summary>
        Zoombox tsneMap;
        /// <summary>
        /// Fits the content, hides the view finder and hooks view changes. The handler is removed
        /// before it is added, so a repeated Loaded event leaves exactly one subscription.
        /// </summary>
        private void OnZoomboxLoadedCommand(object param)
        {
            if (string.IsNullOrEmpty(param.ToString())) return;
            tsneMap = param as Zoombox;
            tsneMap.FitToBounds();
            tsneMap.ViewFinder.Visibility = Visibility.Collapsed;

            tsneMap.CurrentViewChanged -= TsneMap_CurrentViewChanged;
            tsneMap.CurrentViewChanged += TsneMap_CurrentViewChanged;
        }

        /// <summary>
        /// Any pan or zoom closes the popup, because PopupPosX and PopupPosY were taken at the
        /// click in the earlier view.
        /// </summary>
        private void TsneMap_CurrentViewChanged(object sender, ZoomboxViewChangedEventArgs e)
        {
            IsPopupShow = false;
        }

        /// <summary>
        /// Only an exact ImageModel is forwarded, because the type check rejects subclasses. This
        /// instance is also registered for TsneMessageModel, so it receives the message too, and
        /// OnGetDatas ignores it through its default branch.
        /// </summary>
        private void OnImageSelectionChangedCommand(object param)
        {
            if (param == null || param.GetType() != typeof(ImageModel)) return;
            Messenger.Default.Send(new TsneMessageModel(TsneMessageType.MapImageReceived, param));
        }

        /// <summary>
        /// Works out which quadrant a loaded canvas shows by comparing its Strokes reference with
        /// the map collections. Index 1 is side1, 0 is side2, 2 is side3, and anything else is
        /// treated as side4. CanvasStrokes must already hold the trained maps, because indexes 0 to
        /// 2 are read.
        /// </summary>
        private void OnLoadedCanvasCommand(object param)
        {
            if (param == null || param.GetType() != typeof(InkCanvas)) return;
            var temp = param as InkCanvas;
            if(temp.Strokes == CanvasStrokes[1].TsneDatas)
            {
                side1 = temp;
                // Removing the handler before adding it keeps a single subscription when the same
                // canvas raises Loaded more than once.
                side1.MouseLeftButtonDown -= Side1_MouseLeftButtonDown;
                side1.MouseLeftButtonDown += Side1_MouseLeftButtonDown;
                side1.MouseRightButtonDown -= Side_MouseRightButtonDown;
                side1.MouseRightButtonDown += Side_MouseRightButtonDown;
            }
            else if (temp.Strokes == CanvasStrokes[0].TsneDatas)
            {
                side2 = temp;
                side2.MouseLeftButtonDown -= Side2_MouseLeftButtonDown;
                side2.MouseLeftButtonDown += Side2_MouseLeftButtonDown;
                side2.MouseRightButtonDown -= Side_MouseRightButtonDown;
                side2.MouseRightButtonDown += Side_MouseRightButtonDown;
            }
            else if (temp.Strokes == CanvasStrokes[2].TsneDatas)
            {
                side3 = temp;
                side3.MouseLeftButtonDown -= Side3_MouseLeftButtonDown;
                side3.MouseLeftButtonDown += Side3_MouseLeftButtonDown;
                side3.MouseRightButtonDown -= Side_MouseRightButtonDown;
                side3.MouseRightButtonDown += Side_MouseRightButtonDown;
            }
            else
            {
                side4 = temp;
                side4.MouseLeftButtonDown -= Side4_MouseLeftButtonDown;
                side4.MouseLeftButtonDown += Side4_MouseLeftButtonDown;
                side4.MouseRightButtonDown -= Side_MouseRightButtonDown;
                side4.MouseRightButtonDown += Side_MouseRightButtonDown;
            }
        }

        /// <summary>
        /// A right click on any quadrant closes the popup.
        /// </summary>
        private void Side_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsPopupShow = false;
        }

        /// <summary>
        /// Hit-tests the shapes of one quadrant at a click point given in that quadrant's canvas
        /// coordinates. It collects the ImageData of every shape near the point, shows them in the
        /// popup at the click, and hides the popup when nothing was hit.
        /// </summary>
        private void DrawTsneFunction(QuardrantNum num, Point pnt)
        {
            // With ArrowChecked off, clicks neither open nor close the popup.
            if (ArrowChecked == false) return;
            StrokeCollection sc = null;
            switch (num)
            {
                case QuardrantNum.Side1:
                    // The popup is anchored to the clicked canvas, which matches the coordinate
                    // space of the click point.
                    PlaceTarget = side1;
                    sc = side1Col;
                    break;
                case QuardrantNum.Side2:
                    PlaceTarget = side2;
                    sc = side2Col;
                    break;
                case QuardrantNum.Side3:
                    PlaceTarget = side3;
                    sc = side3Col;
                    break;
                case QuardrantNum.Side4:
                    PlaceTarget = side4;
                    sc = side4Col;
                    break;
            }    

            List<ImageModel> list = new List<ImageModel>();
            foreach (var target in sc)
            {
                var temp = target as TsneShape;
                // Each shape's bounds get a 3-unit margin. For example, bounds (100, 50, 4, 4)
                // become (97, 47, 7, 7), covering x from 97 to 104 and y from 47 to 54. The left
                // and top edges move out while the right and bottom edges stay where they were.
                var rect = temp.GetBounds();                 
                rect.X -= sizeThreshold;
                rect.Y -= sizeThreshold;
                rect.Width += sizeThreshold;
                rect.Height += sizeThreshold;
                if (rect.Contains(pnt))
                {
                    Console.WriteLine(temp.FileName);
                    var find = referenceDatas.FirstOrDefault(element => element.FileName == temp.FileName);
                    if (find != null && find.ImageData != null)
                    {
                        // Copies the reference file name onto the ImageModel before it is listed
                        // in the popup.
                        find.ImageData.FirstName = find?.FileName;
                        list.Add(find.ImageData);
                    }
                }
            }

            if (list.Count > 0)
            {
                // Replacing Source and then refreshing the View shows the new list before the
                // popup opens. Overlapping shapes all appear, one entry each.
                SelectedStrokes.Source = list;
                PopupPosX = pnt.X;
                PopupPosY = pnt.Y;
                SelectedStrokes.View.Refresh();
                IsPopupShow = true;
            }
            else
            {
                IsPopupShow = false;
            }
        }

        /// <summary>
        /// Each quadrant's handler converts the click into its own canvas's coordinates before
        /// hit-testing.
        /// </summary>
        private void Side4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pnt = e.GetPosition(side4);
            DrawTsneFunction(QuardrantNum.Side4, pnt);
        }

        private void Side3_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pnt = e.GetPosition(side3);
            DrawTsneFunction(QuardrantNum.Side3, pnt);
        }

        private void Side2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pnt = e.GetPosition(side2);
            DrawTsneFunction(QuardrantNum.Side2, pnt);
        }

        private void Side1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pnt = e.GetPosition(side1);
            DrawTsneFunction(QuardrantNum.Side1, pnt);
        }

        /// <summary>
        /// Assigns presenters in the order they load: the first to ptrs1, the second to ptrs2 and
        /// so on. The fourth wraps the counter back to 0.
        /// </summary>
        private void OnPresenterLoadedCommand(InkPresenter param)
        {
            if (param == null) return;
            switch(ptrsCnt)
            {
                case 0:
                    ptrs1 = param;
                    ptrsCnt++;
                    break;
                case 1:
                    ptrs2 = param;
                    ptrsCnt++;
                    break;
                case 2:
                    ptrs3 = param;
                    ptrsCnt++;
                    break;
                case 3:
                    ptrs4 = param;
                    ptrsCnt = 0;
                    break;
            }
        }

        /// <summary>
        /// With flag true, dragging and wheel zoom work with no modifier key, and zoom-to-selection
        /// needs Ctrl. With flag false, dragging and zooming also need Ctrl. New modifier
        /// collections are built on each call because drag and zoom share one instance. Before the
        /// Zoombox has loaded, the call does nothing.
        /// </summary>
        private void ActivatePanning(bool flag)
        {
            var mod = new KeyModifierCollection();
            var mod2 = new KeyModifierCollection();
            if (tsneMap == null) return;
            if(flag == true)
            {
                mod.Add(KeyModifier.None);
                tsneMap.DragModifiers = mod;
                tsneMap.ZoomModifiers = mod;
                mod2.Add(KeyModifier.Ctrl);
                tsneMap.ZoomToSelectionModifiers = mod2;
            }
            else
            {
                mod.Add(KeyModifier.Ctrl);
                tsneMap.DragModifiers = mod;
                tsneMap.ZoomModifiers = mod;
                mod2.Add(KeyModifier.Ctrl);
                tsneMap.ZoomToSelectionModifiers = mod2;
            }
        }

        /// <summary>
        /// Copies the grid's size once, at load time. Later resizes of the grid do not update
        /// CanvasWidth or CanvasHeight.
        /// </summary>
        private void OnPanelGridLoadedCommand(object param)
        {
            if (param.GetType() != typeof(Grid)) return;
            panelGrid = param as Grid;
            CanvasWidth = panelGrid.ActualWidth;
            CanvasHeight = panelGrid.ActualHeight;
        }

        /// <summary>
        /// "Arrow" turns panning off and "Hand" turns it on. Other strings are ignored.
        /// ArrowChecked is not changed here.
        /// </summary>
        private void OnSelectToolCommand(string param)
        {
            if (string.IsNullOrEmpty(param)) return;
            switch(param)
            {
                case "Arrow":
                    ActivatePanning(false);
                    break;
                case "Hand":
                    ActivatePanning(true);
                    break;
            }
        }

        /// <summary>
        /// Panning is always switched off first, so any action other than Panning leaves Ctrl-only
        /// dragging and zooming.
        /// </summary>
        public void SetAction(ActionType action)
        {
            _drawAction = action;
            // panning 끄기
            ActivatePanning(false);
            if (action == ActionType.Panning)
            {
                // panning 켜기
                ActivatePanning(true);
            }
        }
        private ActionType _drawAction = ActionType.None;


        /// <summary>
        /// TrainCompleted and image-selection data reach this view model only through these
        /// registrations.
        /// </summary>
        private void InitMessenger()
        {
            Messenger.Default.Register<ImageMessageModel>(this, OnApplyDataSet);
            Messenger.Default.Register<ClassMessageModel>(this, OnApplyClassSet);
            Messenger.Default.Register<TsneMessageModel>(this, OnGetDatas);
            MessengerManager.Instance.Register(this);
        }

        /// <summary>
        /// Parses one color string and applies it to every stroke in a presenter. Only the overlay
        /// strokes that ShowTsneData put there are affected. An empty or missing presenter is
        /// skipped.
        /// </summary>
        private void ChangeStrokeColor(InkPresenter ptrs, string color)
        {
            if (ptrs == null || ptrs.Strokes.Count == 0) return;

            foreach (var target in ptrs.Strokes)
            {
                var temp = target as TsneShape;
                var _brush = (Color)ColorConverter.ConvertFromString(color);
                temp.ChangeColor(new SolidColorBrush(_brush));
            }
        }

        /// <summary>
        /// Applies the received class color to every overlay stroke in all four presenters, but
        /// only while label coloring is active. Detect mode ignores class changes.
        /// </summary>
        private void OnApplyClassSet(ClassMessageModel obj)
        {
            if (obj == null) return;
            if (isLabeld == false) return;
            var temp = obj.Value as ClassModel;
            ChangeStrokeColor(ptrs1, temp.Color);
            ChangeStrokeColor(ptrs2, temp.Color);
            ChangeStrokeColor(ptrs3, temp.Color);
            ChangeStrokeColor(ptrs4, temp.Color);
        }

        /// <summary>
        /// Clearing CanvasStrokes removes the four map items. The side collections are emptied
        /// rather than replaced, so they can be added back as the same instances.
        /// </summary>
        private void ClearMap()
        {
            CanvasStrokes.Clear();

            side1Col.Clear();
            side2Col.Clear();
            side3Col.Clear();
            side4Col.Clear();
        }

        /// <summary>
        /// Only TrainCompleted is handled. Any other message type returns before IsEnabledSelect is
        /// touched.
        /// </summary>
        private void OnGetDatas(TsneMessageModel obj)
        {
            if (obj == null) return;
            switch(obj.MessageType)
            {
                case TsneMessageType.TrainCompleted:
                    // Clears first, so shapes from an earlier training never mix with the new
                    // ones.
                    ClearMap();
                    // Value must be a List<TsneModel>. Each element supplies a normalized
                    // Position, a FileName and ImageData.
                    referenceDatas = obj.Value as List<TsneModel>;
                    int exceptionCnt = 0;
                    var exceptList = new List<TsneShape>();
                    // A nudge in normalized units. Points within 0.1 of a quadrant's edge move
                    // 0.02 toward its inside, which is 920 × 0.02 = 18.4 canvas units.
                    double resizeThreshold = 0.02;
                    referenceDatas.ForEach(element =>
                    {
                        // Elements without ImageData get no shape at all.
                        if (element.ImageData != null)
                        {
                            switch (SetQuadrant(element.Position))
                            {
                                case 1:
                                    Point temp = new Point();
                                    temp = element.Position;
                                    // Quadrant 1 covers X from 0.5 to 1 and Y from 0.5 to 1. For
                                    // example, (0.55, 0.95) becomes (0.57, 0.93).
                                    if (element.Position.X >= 0.5 && element.Position.X < 0.6)
                                    {
                                        temp.X += resizeThreshold;
                                    }
                                    else if (element.Position.X <= 1.0 && element.Position.X >= 0.9)
                                    {
                                        temp.X -= resizeThreshold;
                                    }

                                    if (element.Position.Y >= 0.5 && element.Position.Y < 0.6)
                                    {
                                        temp.Y += resizeThreshold;
                                    }
                                    else if (element.Position.Y <= 1.0 && element.Position.Y >= 0.9)
                                    {
                                        temp.Y -= resizeThreshold;
                                    }

                                    StylusPointCollection col = new StylusPointCollection();
                                    // Shifts the quadrant to its origin and flips Y, so larger Y
                                    // is drawn higher. Each quadrant spans 0.5 × 920 = 460 units.
                                    // Continuing the example, (0.57, 0.93) gives the stylus point
                                    // (64.4, 64.4).
                                    col.Add(new StylusPoint(920 * (temp.X - 0.5), 920 * (1 - temp.Y)));
                                    TsneShape shape = new TsneShape(col);
                                    shape.FileName = element.FileName;
                                    // Picks the label or detected class color. A missing class or
                                    // an empty color string falls back to DarkGray.
                                    if (SetLabelColor)
                                    {
                                        if (element.ImageData.SelectedClass != null)
                                        {
                                            if (!string.IsNullOrEmpty(element.ImageData.SelectedClass.Color))
                                            {
                                                shape.Color = (SolidColorBrush)new BrushConverter().ConvertFromString(element.ImageData.SelectedClass.Color);
                                            }
                                            else
                                            {
                                                shape.Color = Brushes.DarkGray;
                                            }
                                        }
                                        else
                                        {
                                            shape.Color = Brushes.DarkGray;
                                        }
                                    }
                                    else
                                    {
                                        if (element.ImageData.DetectedClass != null)
                                        {
                                            if (!string.IsNullOrEmpty(element.ImageData.DetectedClass.Color))
                                            {
                                                
                                                shape.Color = (SolidColorBrush)new BrushConverter().ConvertFromString(element.ImageData.DetectedClass.Color);
                                            }
                                            else
                                            {
                                                shape.Color = Brushes.DarkGray;
                                            }
                                        }
                                        else
                                        {
                                            shape.Color = Brushes.DarkGray;
                                        }
                                    }
                                    side1Col.Add(shape);
                                    break;
                                case 2:
                                    Point temp2 = new Point();
                                    temp2 = element.Position;
                                    // Quadrant 2 covers X below 0.5 and Y of 0.5 or more. A
                                    // negative X is pinned to 0.02. For example, (-0.05, 0.7)
                                    // becomes (0.02, 0.7), then the stylus point (18.4, 276).
                                    if (element.Position.X >= 0.0 && element.Position.X < 0.1)
                                    {
                                        temp2.X += resizeThreshold;
                                    }
                                    else if (element.Position.X <= 0.5 && element.Position.X >= 0.4)
                                    {
                                        temp2.X -= resizeThreshold;
                                    }
                                    else if(element.Position.X < 0.0)
                                    {
                                        temp2.X = resizeThreshold;
                                    }

                                    if (element.Position.Y >= 0.5 && element.Position.Y <= 0.6)
                                    {
                                        temp2.Y += resizeThreshold;
                                    }
                                    else if (element.Position.Y <= 1.0 && element.Position.Y >= 0.9)
                                    {
                                        temp2.Y -= resizeThreshold;
                                    }

                                    StylusPointCollection col2 = new StylusPointCollection();
                                    col2.Add(new StylusPoint(920 * temp2.X, 920 * (1 - temp2.Y)));
                                    TsneShape shape2 = new TsneShape(col2);
                                    shape2.FileName = element.FileName;
                                    if (SetLabelColor)
                                    {
                                        if (element.ImageData.SelectedClass != null)
                                        {
                                            if (!string.IsNullOrEmpty(element.ImageData.SelectedClass.Color))
                                            {
                                                shape2.Color = (SolidColorBrush)new BrushConverter().ConvertFromString(element.ImageData.SelectedClass.Color);
                                            }
                                            else
                                            {
                                                shape2.Color = Brushes.DarkGray;
                                            }
                                        }
                                        else
                                        {
                                            shape2.Color = Brushes.DarkGray;
                                        }
                                    }
                                    else
                                    {
                                        if (element.ImageData.DetectedClass != null)
                                        {
                                            if (!string.IsNullOrEmpty(element.ImageData.DetectedClass.Color))
                                            {

                                                shape2.Color = (SolidColorBrush)new BrushConverter().ConvertFromString(element.ImageData.DetectedClass.Color);
                                            }
                                            else
                                            {
                                                shape2.Color = Brushes.DarkGray;
                                            }
                                        }
                                        else
                                        {
                                            shape2.Color = Brushes.DarkGray;
                                        }
                                    }
                                    side2Col.Add(shape2);
                                    break;
                                // Quadrant 3 covers X and Y both at most 0.5. Negative coordinates
                                // are pinned to 0.02, and the Y mapping 920 × (0.5 − Y) keeps
                                // larger Y higher. For example, (0.2, 0.3) gives (184, 184).
                                case 3:
                                    Point temp3 = new Point();
                                    temp3 = element.Position;
                                    if (element.Position.X >= 0.0 && element.Position.X < 0.1)
                                    {
                                        temp3.X += resizeThreshold;
                                    }
                                    else if (element.Position.X <= 0.5 && element.Position.X > 0.4)
                                    {
                                        temp3.X -= resizeThreshold;
                                    }
                                    else if(element.Position.X < 0.0)
                                    {
                                        temp3.X = resizeThreshold;
                                    }

                                    if (element.Position.Y >= 0.0 && element.Position.Y < 0.1)
                                    {
                                        temp3.Y += resizeThreshold;
                                    }
                                    else if (element.Position.Y <= 0.5 && element.Position.Y > 0.4)
                                    {
                                        temp3.Y -= resizeThreshold;
                                    }
                                    else if(element.Position.Y < 0.0)
                                    {
                                        temp3.Y = resizeThreshold;
                                    }

                                    StylusPointCollection col3 = new StylusPointCollection();
                                    col3.Add(new StylusPoint(920 * temp3.X, 920 * (0.5 - temp3.Y)));
                                    TsneShape shape3 = new TsneShape(col3);
                                    shape3.FileName = element.FileName;
                                    if (SetLabelColor)
                                    {
                                        if (element.ImageData.SelectedClass != null)
                                        {
                                            if (!string.IsNullOrEmpty(element.ImageData.SelectedClass.Color))
                                            {
                                                shape3.Color = (SolidColorBrush)new BrushConverter().ConvertFromString(element.ImageData.SelectedClass.Color);
                                            }
                                            else
                                            {
                                                shape3.Color = Brushes.DarkGray;
                                            }
                                        }
                                        else
                                        {
                                            shape3.Color = Brushes.DarkGray;
                                        }
                                    }
                                    else
                                    {
                                        if (element.ImageData.DetectedClass != null)
                                        {
                                            if (!string.IsNullOrEmpty(element.ImageData.DetectedClass.Color))
                                            {

                                                shape3.Color = (SolidColorBrush)new BrushConverter().ConvertFromString(element.ImageData.DetectedClass.Color);
                                            }
                                            else
                                            {
                                                shape3.Color = Brushes.DarkGray;
                                            }
                                        }
                                        else
                                        {
                                            shape3.Color = Brushes.DarkGray;
                                        }
                                    }
                                    side3Col.Add(shape3);
                                    break;
                                // Quadrant 4 covers X above 0.5 and Y at most 0.5. For example,
                                // (0.75, 0.25) gives 920 × 0.25 on both axes, which is (230, 230).
                                case 4:
                                    Point temp4 = new Point();
                                    temp4 = element.Position;
                                    if (element.Position.X >= 0.5 && element.Position.X < 0.6)
                                    {
                                        temp4.X += resizeThreshold;
                                    }
                                    else if (element.Position.X <= 1.0 && element.Position.X > 0.9)
                                    {
                                        temp4.X -= resizeThreshold;
                                    }

                                    if (element.Position.Y >= 0.0 && element.Position.Y < 0.1)
                                    {
                                        temp4.Y += resizeThreshold;
                                    }
                                    else if (element.Position.Y <= 0.5 && element.Position.Y > 0.4)
                                    {
                                        temp4.Y -= resizeThreshold;
                                    }
                                    else if(element.Position.Y < 0.0)
                                    {
                                        temp4.Y = resizeThreshold;
                                    }

                                    StylusPointCollection col4 = new StylusPointCollection();
                                    col4.Add(new StylusPoint(920 * (temp4.X - 0.5), 920 * (0.5 - temp4.Y)));
                                    TsneShape shape4 = new TsneShape(col4);
                                    shape4.FileName = element.FileName;
                                    if (SetLabelColor)
                                    {
                                        if (element.ImageData.SelectedClass != null)
                                        {
                                            if (!string.IsNullOrEmpty(element.ImageData.SelectedClass.Color))
                                            {
                                                shape4.Color = (SolidColorBrush)new BrushConverter().ConvertFromString(element.ImageData.SelectedClass.Color);
                                            }
                                            else
                                            {
                                                shape4.Color = Brushes.DarkGray;
                                            }
                                        }
                                        else
                                        {
                                            shape4.Color = Brushes.DarkGray;
                                        }
                                    }
                                    else
                                    {
                                        if (element.ImageData.DetectedClass != null)
                                        {
                                            if (!string.IsNullOrEmpty(element.ImageData.DetectedClass.Color))
                                            {

                                                shape4.Color = (SolidColorBrush)new BrushConverter().ConvertFromString(element.ImageData.DetectedClass.Color);
                                            }
                                            else
                                            {
                                                shape4.Color = Brushes.DarkGray;
                                            }
                                        }
                                        else
                                        {
                                            shape4.Color = Brushes.DarkGray;
                                        }
                                    }
                                    side4Col.Add(shape4);
                                    break;
                                // SetQuadrant returns -1 only for a NaN coordinate. Such points
                                // are counted here and get no shape.
                                case -1:
                                    exceptionCnt++;
                                    break;
                            }
                        }
                    });
                    // The order sets the map indexes: 0 is side2, 1 is side1, 2 is side3 and 3 is
                    // side4. OnLoadedCanvasCommand and ShowTsneData depend on this.
                    CanvasStrokes.Add(new TsneMapModel { TsneDatas = side2Col });
                    CanvasStrokes.Add(new TsneMapModel { TsneDatas = side1Col });                    
                    CanvasStrokes.Add(new TsneMapModel { TsneDatas = side3Col });
                    CanvasStrokes.Add(new TsneMapModel { TsneDatas = side4Col });
                    break;
                default:
                    return;
            }
            IsEnabledSelect = true;
        }

        /// <summary>
        /// Sorts a normalized point into a quadrant. Boundary cases: (0.5, 0.5) goes to 3, (0.5,
        /// 0.7) goes to 1 and (0.3, 0.5) goes to 3. Every finite point matches one of the first
        /// four branches.
        /// </summary>
        private int SetQuadrant(Point pnt)
        {
            if(pnt.X <= 0.5 && pnt.Y <= 0.5)
            {
                return 3;
            }
            else if(pnt.X > 0.5 && pnt.Y <= 0.5)
            {
                return 4;
            }
            else if(pnt.X >= 0.5 && pnt.Y > 0.5)
            {
                return 1;
            }
            else if(pnt.X < 0.5 && pnt.Y >= 0.5)
            {
                return 2;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Reacts only to "OnImageSelectionChanged". It fits the map, closes the popup, forwards
        /// the image, and then highlights the shape whose FileName matches the image's first file.
        /// </summary>
        private void OnApplyDataSet(ImageMessageModel obj)
        {
            string name = obj.Name;
            switch (name)
            {
                case "OnImageSelectionChanged":
                    tsneMap?.FitToBounds();
                    IsPopupShow = false;
                    StrokeCollection temp = new StrokeCollection();
                    int num = 0;
                    var img = obj.Value as ImageModel;
                    // Forwarded before the null check, so listeners are told even when the value
                    // is not an ImageModel.
                    Messenger.Default.Send(new TsneMessageModel(TsneMessageType.MapImageReceived, img));
                    if (img == null) return;
                    foreach (TsneMapModel map in CanvasStrokes)
                    {
                        foreach (var psnt in map.TsneDatas)
                        {
                            var shape = psnt as TsneShape;
                            // ImageFiles[0] is read, so the image needs at least one file. The
                            // inner break keeps at most one match per map.
                            if (shape.FileName == img.ImageFiles[0].FileName)
                            {
                                temp.Add(shape);
                                // If more than one map holds a match, temp gets all of them, and
                                // num ends up as the index of the last map with a match.
                                num = CanvasStrokes.IndexOf(map);
                                break;
                            }
                        }
                    }
                    if (temp.Count == 0) return;
                    ShowTsneData(temp, num);
                    break;
            }    
        }

        /// <summary>
        /// Returns the generated container for an item, or null when the ItemsControl has not
        /// generated one for it.
        /// </summary>
        private UIElement GetUIElementFromDataInItemsControl(ItemsControl itemsControl, object itemData)
        {
            UIElement element =
                (UIElement)itemsControl.ItemContainerGenerator.ContainerFromItem(itemData);
            return element;
        }

        /// <summary>
        /// Builds a viewport-sized rectangle placed around the strokes' bounds. For example, with a
        /// 400×300 viewport and bounds at (100, 80) of size 20×10, the offsets are 190 and 145,
        /// giving (−90, −65, 400, 300). That rectangle is centered on the bounds' center, (110,
        /// 85).
        /// </summary>
        private Rect GetFocusRect(StrokeCollection strokes)
        {
            Rect temp = strokes.GetBounds();
            double width = tsneMap.Viewport.Width;
            double height = tsneMap.Viewport.Height;
            double wThreshold = System.Math.Abs(tsneMap.Viewport.Width - temp.Width) / 2;
            double hThreshold = System.Math.Abs(tsneMap.Viewport.Height - temp.Height) / 2;
            Rect store = new Rect(temp.X - wThreshold, temp.Y - hThreshold, width, height);

            return store;
        }

        /// <summary>
        /// Removes every adorner on the four presenters from the layer stored by the last
        /// ShowTsneData. Before the first highlight, that layer is null and nothing happens.
        /// </summary>
        private void ClearPtrs()
        {
            if (adorner != null)
            {
                var get = adorner.GetAdorners(ptrs1);
                if (get != null && get.Length > 0)
                {
                    for (int i = 0; i < get.Length; i++)
                    {
                        adorner.Remove(get[i]);
                    }
                }
            }

            if (adorner != null)
            {
                var get = adorner.GetAdorners(ptrs2);
                if (get != null && get.Length > 0)
                {
                    for (int i = 0; i < get.Length; i++)
                    {
                        adorner.Remove(get[i]);
                    }
                }
            }

            if (adorner != null)
            {
                var get = adorner.GetAdorners(ptrs3);
                if (get != null && get.Length > 0)
                {
                    for (int i = 0; i < get.Length; i++)
                    {
                        adorner.Remove(get[i]);
                    }
                }
            }

            if (adorner != null)
            {
                var get = adorner.GetAdorners(ptrs4);
                if (get != null && get.Length > 0)
                {
                    for (int i = 0; i < get.Length; i++)
                    {
                        adorner.Remove(get[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Empties all four overlays so only one quadrant shows a highlight at a time. All four
        /// presenters must already have loaded.
        /// </summary>
        private void ClearStrokes()
        {
            ptrs1.Strokes.Clear();
            ptrs2.Strokes.Clear();
            ptrs3.Strokes.Clear();
            ptrs4.Strokes.Clear();
        }

        /// <summary>
        /// Shows strokes in the overlay presenter for map index num, replacing any earlier
        /// highlight in every quadrant, and adds a TsneAdorner above that presenter.
        /// </summary>
        private void ShowTsneData(StrokeCollection strokes, int num)
        {
            InkPresenter ptrs = null;
            switch (num)
            {
                case 0:
                    ptrs = this.ptrs1;
                    break;
                case 1:
                    ptrs = this.ptrs2;
                    break;
                case 2:
                    ptrs = this.ptrs3;
                    break;
                case 3:
                    ptrs = this.ptrs4;
                    break;
            }

            // An index outside 0 to 3, or a presenter that has not loaded yet, leaves the current
            // highlight untouched.
            if (ptrs == null) return;

            // Old adorners and strokes are removed before the new ones are added. Otherwise
            // highlights would pile up across quadrants.
            ClearPtrs();
            ClearStrokes();

            foreach (var initer in strokes)
            {
                ptrs.Strokes.Add(initer);
            }

            // The layer is kept in a field so the next ClearPtrs can remove this adorner.
            adorner = AdornerLayer.GetAdornerLayer(ptrs);
            ador = new TsneAdorner(ptrs);
            // Clipping is disabled on both the adorner and the layer, so the adorner's drawing is
            // not cut off at the presenter's edges.
            ador.IsClipEnabled = false;
            ador.ClipToBounds = false;
            adorner.Add(ador);
            adorner.ClipToBounds = false;
        }


    }
}
