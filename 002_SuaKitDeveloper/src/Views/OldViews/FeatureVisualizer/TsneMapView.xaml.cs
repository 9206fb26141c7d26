/*
 * Draws a dashed white rectangle around the strokes of an adorned ink presenter, padded by 5 units
 * on each side. It also holds a stroke collection that raises change notification for binding, and
 * a user control whose layout comes from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;
using GalaSoft.MvvmLight;
using System.Windows.Documents;
using Xceed.Wpf.Toolkit.Zoombox;

namespace CyteVel.Views.OldViews.FeatureVisualizer
{
    public class TsneAdorner : Adorner
    {
        /// <summary>
        /// Computed once in the constructor, so strokes added later do not move the outline.
        /// </summary>
        private Rect strokeBounds = Rect.Empty;
        private Path outLine;

        /// <summary>
        /// Holds only the outline path, which VisualChildrenCount and GetVisualChild expose to WPF.
        /// </summary>
        VisualCollection visualChildren;

        public TsneAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            visualChildren = new VisualCollection(this);

            outLine = new Path();
            outLine.Stroke = Brushes.White;
            outLine.StrokeThickness = 2.0;
            outLine.StrokeDashArray = new DoubleCollection
                        (new double[] { 0.1, 0.1 });
            visualChildren.Add(outLine);

            Rect bounds = this.AdornedStrokes.GetBounds();
            // Example: strokes bounded at (10,20) with size 30x40 give an outline at (5,15) with
            // size 40x50.
            strokeBounds = new Rect(bounds.X - 5, bounds.Y - 5,
                        bounds.Width + 10, bounds.Height + 10);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The geometry is rebuilt from the stored bounds on each arrange pass.
            outLine.Data = new RectangleGeometry(strokeBounds);
            outLine.Arrange(new Rect(finalSize));
            return finalSize;
        }

        StrokeCollection AdornedStrokes
        {
            get { return(this.AdornedElement as InkPresenter).Strokes; }
        }

        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }
    }

    public class TsneMapModel : ObservableObject
    {
        StrokeCollection _datas;
        public StrokeCollection TsneDatas
        {
            get
            {
                return _datas;
            }
            set
            {
                _datas = value;
                // Notification is raised on every set, even when the same collection is assigned
                // again.
                RaisePropertyChanged("TsneDatas");
            }
        }
    }

    /// <summary>
    ///     Document control for displaying FeatureVisualizer Map view
    /// </summary>
    public partial class TsneMapView : UserControl
    {
        /// <summary>
        ///  Control for displaying FeatureVisualizer Map view
        /// </summary>
        public TsneMapView()
        {
            InitializeComponent();
        }
    }
}
