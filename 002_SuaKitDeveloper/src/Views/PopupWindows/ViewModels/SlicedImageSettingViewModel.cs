/*
 * Backs a popup where the user sets a crop width and height in pixels for a list of images and
 * previews the result. On load and on each image selection, the selected image's first file is
 * shown in a zoom box. A red crop box of the entered size is centred on each detected label, and
 * the labels' shapes are drawn over it. Crop text is checked per field through IDataErrorInfo and
 * again on OK, where the crop must also fit inside every image. Closing sets DialogResult and then
 * raises RequestClose.
 */
using AdvancedZoomBoxControl;
using GalaSoft.MvvmLight.Command;
using CyteVel.Dialogs;
using CyteVel.Dialogs.Views;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IShape = AdvancedZoomBoxControl.IShape;

namespace CyteVel.Views.PopupWindows.ViewModels
{
    public class SlicedImageSettingViewModel : BaseViewModel, IDataErrorInfo
    {
        #region Constructor
        public SlicedImageSettingViewModel() { }

        /// <summary>
        /// The parameterless constructor leaves every command null and the max size at 0×0. This
        /// one wires the commands and stores the initial crop size as text. maxCropSize is the
        /// inclusive upper bound used by both validation paths.
        /// </summary>
        public SlicedImageSettingViewModel(int width, int height, IList<ImageModel> imageList, Size maxCropSize)
        {
            // init relay commands
            LoadedViewCommand = new RelayCommand<RoutedEventArgs>(OnLoadedView);
            CancelCommand = new RelayCommand<RoutedEventArgs>(OnCancel);
            OkCommand = new RelayCommand<object>(OnOk);
            ImageSelectionChangedCommand = new RelayCommand<object>(OnImageSelectionChanged);
            ScaleValueChangedCommand = new RelayCommand<RoutedEventArgs>(OnScaleChanged);
            CropWidthKeyPressCommand = new RelayCommand<RoutedEventArgs>(OnCropWidthKeyPress);
            CropHeightKeyPressCommand = new RelayCommand<RoutedEventArgs>(OnCropHeightKeyPress);
            CropWidthLostFocusCommand = new RelayCommand<RoutedEventArgs>(OnCropWidthLostFocus);
            CropHeightLostFocusCommand = new RelayCommand<RoutedEventArgs>(OnCropHeighthLostFocus);

            // init properties
            CropWidth = Convert.ToString(width);
            CropHeight = Convert.ToString(height);
            ImageList = imageList;
            _maxCropSize = maxCropSize;

            // init ImageListSource
            ImageListSource = new CollectionViewSource();
            // Wraps the same ImageList collection rather than a copy.
            ImageListSource.Source = ImageList;

        }
        #endregion

        #region events
        /// <summary>
        /// Raised by Close. With no subscriber, OK and Cancel only set DialogResult.
        /// </summary>
        public event Action RequestClose;
        #endregion

        #region Relay Commands
        public RelayCommand<RoutedEventArgs> LoadedViewCommand { get; private set; }
        public RelayCommand<object> OkCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> CancelCommand { get; private set; }
        public RelayCommand<object> ImageSelectionChangedCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> ScaleValueChangedCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> CropWidthKeyPressCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> CropHeightKeyPressCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> CropWidthLostFocusCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> CropHeightLostFocusCommand { get; private set; }
        #endregion

        #region Properties
        public IEnumerable<ImageModel> ImageList { get; set; }

        private CollectionViewSource _imageListSource;
        public CollectionViewSource ImageListSource
        {
            get { return _imageListSource; }
            set
            {
                _imageListSource = value;
                RaisePropertyChanged("ImageListSource");
            }
        }

        private ImageModel _selectedImage;
        public ImageModel SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                _selectedImage = value;
                RaisePropertyChanged("SelectedImage");
            }
        }

        private ImageSource _selectedImageSource;
        public ImageSource SelectedImageSource
        {
            get { return _selectedImageSource; }
            set
            {
                _selectedImageSource = value;
                RaisePropertyChanged("SelectedImageSource");
            }
        }

        /// <summary>
        /// Kept as raw text from the text box, so it may hold non-numeric input. Every reader
        /// parses it again.
        /// </summary>
        private string _cropWidth = string.Empty;
        public string CropWidth
        {
            get { return _cropWidth; }
            set
            {
                _cropWidth = value;
                RaisePropertyChanged("CropWidth");
            }
        }

        private string _cropHeight = string.Empty;
        public string CropHeight
        {
            get { return _cropHeight; }
            set
            {
                _cropHeight = value;
                RaisePropertyChanged("CropHeight");
            }
        }

        /// <summary>
        /// Zoom in percent, where 100 corresponds to ViewPortZoomValue 1.
        /// </summary>
        private double _scaleValue = 100.0;
        public double ScaleValue
        {
            get { return _scaleValue; }
            set
            {
                _scaleValue = value;
                RaisePropertyChanged("ScaleValue");
            }
        }

        /// <summary>
        /// Setting this also sets ScaleValue to value × 100, so a zoom of 2.5 shows as 250 in the
        /// percent field.
        /// </summary>
        private double _viewPortZoomValue = 0;
        public double ViewPortZoomValue
        {
            get { return _viewPortZoomValue; }
            set
            {
                _viewPortZoomValue = value;
                RaisePropertyChanged("ViewPortZoomValue");
                ScaleValue = value * 100;
            }
        }

        /// <summary>
        /// DrawCropRect replaces this with a new collection on each redraw instead of editing the
        /// old one.
        /// </summary>
        private ObservableCollection<RectangleProperty> _cropRectangles;
        public ObservableCollection<RectangleProperty> CropRectangles
        {
            get { return _cropRectangles; }
            set
            {
                _cropRectangles = value;
                RaisePropertyChanged("CropRectangles");
            }
        }

        /// <summary>
        /// DrawDetectedObject resets this and the other typed shape collections to empty for each
        /// image; it fills only DetectedShapes.
        /// </summary>
        private ObservableCollection<RectangleProperty> _detectedRectangles;
        public ObservableCollection<RectangleProperty> DetectedRectangles
        {
            get { return _detectedRectangles; }
            set
            {
                _detectedRectangles = value;
                RaisePropertyChanged("DetectedRectangles");
            }
        }
        
        private ObservableCollection<EllipseProperty> _detectedEllipses;
        public ObservableCollection<EllipseProperty> DetectedEllipses
        {
            get { return _detectedEllipses; }
            set
            {
                _detectedEllipses = value;
                RaisePropertyChanged("DetectedEllipses");
            }
        }
        
        private ObservableCollection<PolygonProperty> _detectedPolygons;
        public ObservableCollection<PolygonProperty> DetectedPolygons
        {
            get { return _detectedPolygons; }
            set
            {
                _detectedPolygons = value;
                RaisePropertyChanged("DetectedPolygons");
            }
        }

        private ObservableCollection<LineProperty> _detectedLines;
        public ObservableCollection<LineProperty> DetectedLines
        {
            get { return _detectedLines; }
            set
            {
                _detectedLines = value;
                RaisePropertyChanged("DetectedLines");
            }
        }

        private ObservableCollection<PolylineProperty> _detectedPolylines;
        public ObservableCollection<PolylineProperty> DetectedPolylines
        {
            get { return _detectedPolylines; }
            set
            {
                _detectedPolylines = value;
                RaisePropertyChanged("DetectedPolylines");
            }
        }

        private ObservableCollection<IShape> _detectedShapes;
        public ObservableCollection<IShape> DetectedShapes
        {
            get { return _detectedShapes; }
            set
            {
                _detectedShapes = value;
                RaisePropertyChanged("DetectedShapes");
            }
        }

        /// <summary>
        /// Plain property with no change notification. It is set before Close, so it can be read
        /// once RequestClose has fired.
        /// </summary>
        private bool _dialogResult;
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
        /// Inclusive upper bound for CropWidth and CropHeight, set only by the full constructor.
        /// </summary>
        private Size _maxCropSize = new Size();
        #endregion

        /// <summary>
        /// Looked up in the visual tree after load so that focus can start in the width box.
        /// </summary>
        TextBox _cropWidthTextBox;

        #region Event handlers
        /// <summary>
        /// Selects the first image and draws it. For an empty list the selection is null and the
        /// three loaders below return early.
        /// </summary>
        private void OnLoadedView(RoutedEventArgs e)
        {
            SelectedImage = ImageList.FirstOrDefault();
            LoadZoomBoxImage();
            DrawCropRect();
            DrawDetectedObject();

            // Queued on the dispatcher so the lookup runs after the current load handling. The
            // width box gets focus with its text selected, so typing replaces the initial width.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                _cropWidthTextBox = VisualTreeHelperUtil.FindVisualChildByName<TextBox>(e.OriginalSource as FrameworkElement, "CropWidthTextBox");
                _cropWidthTextBox.Focus();
                _cropWidthTextBox.SelectAll();
            });
        }

        /// <summary>
        /// Enter redraws the crop boxes with the typed size; other keys and non-key arguments are
        /// ignored. Leaving either box also redraws.
        /// </summary>
        private void OnCropWidthKeyPress(object param)
        {
            var e = param as KeyEventArgs;
            if (e == null) return;

            if (e.Key == Key.Return)
            {
                DrawCropRect();
            }
        }

        private void OnCropHeightKeyPress(object param)
        {
            var e = param as KeyEventArgs;
            if (e == null) return;

            if (e.Key == Key.Return)
            {
                DrawCropRect();
            }
        }

        private void OnCropWidthLostFocus(object param)
        {
            DrawCropRect();
        }

        private void OnCropHeighthLostFocus(object param)
        {
            DrawCropRect();
        }

        /// <summary>
        /// The parameter is not used. The handler relies on SelectedImage already holding the newly
        /// chosen item, and reloads the picture and both overlays for it.
        /// </summary>
        private void OnImageSelectionChanged(object param)
        {
            LoadZoomBoxImage();
            DrawCropRect();
            DrawDetectedObject();
        }

        /// <summary>
        /// Reads only the first file of the selected image. The bytes are read in full and decoded
        /// with OnLoad caching, so decoding finishes inside EndInit and the stream can be disposed
        /// right after. Freeze makes the bitmap immutable and usable from other threads.
        /// </summary>
        private void LoadZoomBoxImage()
        {
            if (SelectedImage == null || string.IsNullOrEmpty(SelectedImage.ImageFiles[0].FilePath))
            {
                return;
            }

            try
            {
                byte[] imgData = File.ReadAllBytes(SelectedImage.ImageFiles[0].FilePath);
                if (imgData == null || imgData.Length == 0)
                {
                    return;
                }

                using (var ms = new System.IO.MemoryStream(imgData))
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    ms.Position = 0;
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = ms;
                    bitmapImage.EndInit();
                    bitmapImage.Freeze();

                    SelectedImageSource = bitmapImage;
                }
            }
            catch (Exception ex)
            {
                // A read or decode failure is only logged, and SelectedImageSource keeps the
                // previous picture.
                Logger.Error(ex.Message, null);
            }
        }

        /// <summary>
        /// On Enter, applies the typed percentage divided by 100: 250 gives zoom 2.5, whose setter
        /// writes 250 back. Any value above 1000 is clamped to 1000 (zoom 10) straight away,
        /// whatever the key or argument.
        /// </summary>
        private void OnScaleChanged(RoutedEventArgs param)
        {
            if (ScaleValue > 1000)
            {
                ScaleValue = 1000;
                ViewPortZoomValue = ScaleValue / 100;
                return;
            }

            var e = param as KeyEventArgs;
            if (e == null) return;

            if (e.Key == Key.Return)
            {
                ViewPortZoomValue = ScaleValue / 100;
            }
        }

        /// <summary>
        /// Clears all shape collections, then turns each detected label into one shape in its class
        /// colour. With no labels, DetectedShapes stays empty. If any label throws, for example one
        /// with no points, the error is logged and DetectedShapes stays empty, because it is only
        /// assigned after the loop.
        /// </summary>
        private void DrawDetectedObject()
        {
            if (SelectedImage == null || string.IsNullOrEmpty(SelectedImage.ImageFiles[0].FilePath))
            {
                return;
            }

            try
            {
                var img = SelectedImage;
                
                DetectedRectangles = new ObservableCollection<RectangleProperty>();
                DetectedPolygons = new ObservableCollection<PolygonProperty>();
                DetectedLines = new ObservableCollection<LineProperty>();
                DetectedPolylines = new ObservableCollection<PolylineProperty>();
                DetectedEllipses = new ObservableCollection<EllipseProperty>();
                DetectedShapes = new ObservableCollection<IShape>();

                var detectedLabels = img.DetectedLabels;

                if (detectedLabels != null && detectedLabels.Count > 0)
                {
                    var shapeList = new List<IShape>();
                    foreach (var label in detectedLabels)
                    {
                        var drawedShape = DrawShape(label.Shape, label.Class.Color);
                        shapeList.Add(drawedShape);
                    }

                    DetectedShapes = new ObservableCollection<IShape>(shapeList);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, null);
            }
        }

        /// <summary>
        /// Maps the case-sensitive Shape string to a zoom box shape, after copying the points into
        /// new Point values. Any other string returns null, which DrawDetectedObject adds to the
        /// list unchanged.
        /// </summary>
        private IShape DrawShape(ShapeModel shape, string color)
        {
            var points = new List<List<Point>>();
            var subPoints = new List<Point>();
            foreach (Point p in shape.Points)
            {
                subPoints.Add(new Point(p.X, p.Y));
            }
            points.Add(subPoints);

            var brush = new SolidColorBrush(ColorUtil.GetColorFromHexa(color));

            IShape result = null;
            switch (shape.Shape)
            {
                // A line runs from the first point to the last; any points in between are dropped.
                case "line":
                    result = new LineShape(ShapeTypes.Line, shape.StrokeThickness, brush, subPoints[0].X, subPoints[0].Y, subPoints[subPoints.Count - 1].X, subPoints[subPoints.Count - 1].Y);
                    break;
                case "polyLine":
                    result = new PolylineShape(ShapeTypes.Polyline, shape.StrokeThickness, brush, subPoints);
                    break;
                // Normalises two opposite corners into a top-left point plus a size. Corners
                // (50,10) and (20,40) give x 20, y 10, w 30, h 30.
                case "rectangle":
                    var p1 = subPoints[0];
                    var p2 = subPoints[subPoints.Count - 1];
                    var x = p1.X < p2.X ? p1.X : p2.X;
                    var y = p1.Y < p2.Y ? p1.Y : p2.Y;
                    var w = Math.Abs(p1.X - p2.X);
                    var h = Math.Abs(p1.Y - p2.Y);

                    result = new RectangleShape(ShapeTypes.Rectangle, shape.StrokeThickness, brush, subPoints, x, y, w, h);
                    break;
                // The first point is the centre and the last is a boundary point, and the offsets
                // between them are passed as the sizes. Centre (100,100) with boundary (130,80)
                // gives 30 and 20.
                case "ellipse":
                    var center = subPoints[0];
                    var boundaryPoint = subPoints[subPoints.Count - 1];
                    var x1 = center.X;
                    var y1 = center.Y;
                    var w1 = Math.Abs(center.X - boundaryPoint.X);
                    var h1 = Math.Abs(center.Y - boundaryPoint.Y);
                    result = new EllipseShape(ShapeTypes.Ellipse, shape.StrokeThickness, brush, x1, y1, w1, h1);
                    break;
                case "polygon":
                    // The same brush is passed in both brush positions.
                    result = new PolygonShape(ShapeTypes.Polygon, shape.StrokeThickness, brush, brush, 0, 0, subPoints);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Centres a crop box of the entered size on each detected label; the box may extend past
        /// the image edge. A label at (10.7, 20.2) sized 31×15 with crop 64×32 has centre (10+15,
        /// 20+7) = (25, 27) and top-left (−7, 11). Coordinates are truncated to whole pixels, and
        /// an odd crop size loses a pixel when halved (65/2 = 32).
        /// </summary>
        private void DrawCropRect()
        {
            var selectedImage = SelectedImage;
            if (selectedImage == null || selectedImage.DetectedLabels == null) return;
            
            try
            {
                var rects = new List<RectangleProperty>();
                foreach (var label in selectedImage.DetectedLabels)
                {
                    var size = label.Size;
                    var point = label.Position;

                    // Crop boxes are always drawn in opaque red.
                    var color = "#FFFF0000";

                    double x = point.X;
                    double y = point.Y;
                    double width = size.Width;
                    double height = size.Height;
                    // int.Parse throws on text that is not a number. The catch logs the error, and
                    // CropRectangles keeps its last value.
                    int cropWidth = int.Parse(CropWidth);
                    int cropHeight = int.Parse(CropHeight);

                    double centerX = (int)x + (int)(width / 2.0);
                    double centerY = (int)y + (int)(height / 2.0);
                    
                    double leftTopPointX = centerX - (cropWidth / 2);
                    double leftTopPointY = centerY - (cropHeight / 2);

                    var cropRectBrush = new SolidColorBrush(ColorUtil.GetColorFromHexa(color));

                    rects.Add(new RectangleProperty(leftTopPointX, leftTopPointY, cropWidth, cropHeight, cropRectBrush, null));
                }

                // The assignment is posted to the UI dispatcher from a pool thread, so
                // CropRectangles changes only after this method has returned.
                Task.Run(() =>
                {
                    Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        CropRectangles = new ObservableCollection<RectangleProperty>(rects);
                    });
                });

            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, null);
            }
        }

        /// <summary>
        /// Stops without a message when the crop text is invalid; the indexer reports the same
        /// checks per field. A crop that fits every image sets DialogResult and closes. Otherwise
        /// the warning shows the smallest width and the smallest height over the list, which can
        /// come from different images: 800×600 and 640×900 give 640×600.
        /// </summary>
        private void OnOk(object param)
        {
            bool valid = ValidateCropSize();
            if (!valid)
            {
                return;
            }

            valid = ValidateImageSize();
            if (!valid)
            {
                var minW = ImageList.Min(img => img.ImageWidth);
                var minH = ImageList.Min(img => img.ImageHeight);

                var warningMsg = string.Format(TalmeVo.Localization.LocalizationLib.GetLocalizaionString("String536"), minW, minH);
                DialogHelper.Instance.ShowWarning(-1, warningMsg, null, null);
            }
            else
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Rejects empty or non-integer text and any value outside 1 to the max crop size
        /// inclusive. With a max of 512, a width of 512 passes and 513 fails.
        /// </summary>
        private bool ValidateCropSize()
        {
            if (string.IsNullOrEmpty(CropWidth) || string.IsNullOrEmpty(CropHeight))
            {
                return false;
            }

            bool result;

            int cw;
            result = int.TryParse(CropWidth, out cw);
            if (!result)
            {
                return false;
            }

            int ch;
            result = int.TryParse(CropHeight, out ch);
            if (!result)
            {
                return false;
            }

            if (cw <= 0) // must be bigger than zero
            {
                return false;
            }

            if (cw > _maxCropSize.Width)
            {
                return false;
            }

            if (ch <= 0) // must be bigger than zero
            {
                return false;
            }

            if (ch > _maxCropSize.Height)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when every image is at least as wide and as tall as the crop. An empty ImageList
        /// passes, so the Min calls in OnOk never run on it.
        /// </summary>
        private bool ValidateImageSize()
        {
            bool valid;

            int cw;
            valid = int.TryParse(CropWidth, out cw);
            if (!valid)
            {
                return false;
            }

            int ch;
            valid = int.TryParse(CropHeight, out ch);
            if (!valid)
            {
                return false;
            }

            return ImageList.All(img => (img.ImageWidth >= cw && img.ImageHeight >= ch));
        }

        /// <summary>
        /// Marks the dialog as cancelled and closes without any validation.
        /// </summary>
        private void OnCancel(object param)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Always empty; only per-property messages are reported.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// For CropWidth or CropHeight, checks in order that the text is a number, is at least 1
        /// and is at most the max size, returning the first failure. Valid values and any other
        /// property name give an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName.Equals("CropWidth"))
                {
                    bool result;

                    int cw;
                    result = int.TryParse(CropWidth, out cw);
                    if (!result)
                    {
                        return "Numeric value error";
                    }

                    if (cw <= 0) // must be bigger than zero
                    {
                        return "Min width value error";
                    }

                    if (cw > _maxCropSize.Width)
                    {
                        return "Max width value error";
                    }
                }

                if (columnName.Equals("CropHeight"))
                {
                    bool result;

                    int ch;
                    result = int.TryParse(CropHeight, out ch);
                    if (!result)
                    {
                        return "Numeric value error";
                    }

                    if (ch <= 0) // must be bigger than zero
                    {
                        return "Min height value error";
                    }

                    if (ch > _maxCropSize.Height)
                    {
                        return "Max height value error";
                    }
                }

                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Copies the event to a local first, so a subscriber leaving between the null check and
        /// the call cannot cause a null reference.
        /// </summary>
        public virtual void Close()
        {
            var handler = this.RequestClose;
            if (handler != null) handler();
        }
    }
}
