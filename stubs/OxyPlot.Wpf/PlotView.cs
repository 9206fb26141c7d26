// Stand-in for OxyPlot.Wpf.PlotView: hosts an OxyPlot.Core PlotModel (Model) and draws it with the model's own
// layout and rendering; InvalidatePlot (from the model or the caller) redraws it. No mouse tracking or zooming.
using System;
using System.Windows;
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    public class PlotView : FrameworkElement, IPlotView
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView),
            new FrameworkPropertyMetadata(null, (d, e) => ((PlotView)d).OnModelChanged((PlotModel)e.OldValue, (PlotModel)e.NewValue)));

        private bool _updateData = true;

        public PlotModel Model { get => (PlotModel)GetValue(ModelProperty); set => SetValue(ModelProperty, value); }

        private void OnModelChanged(PlotModel oldModel, PlotModel newModel)
        {
            ((IPlotModel)oldModel)?.AttachPlotView(null);
            ((IPlotModel)newModel)?.AttachPlotView(this);
            InvalidatePlot(true);
        }

        public void InvalidatePlot(bool updateData = true)
        {
            _updateData |= updateData;
            Dispatcher.BeginInvoke(new Action(InvalidateVisual));
        }

        protected override void OnRender(DrawingContext dc)
        {
            var model = Model;
            if (model == null || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            lock (model.SyncRoot)
            {
                ((IPlotModel)model).Update(_updateData);
                _updateData = false;
                dc.DrawRectangle(RenderContext.ToBrush(model.Background) ?? Brushes.Transparent, null, new Rect(RenderSize));
                ((IPlotModel)model).Render(new RenderContext(dc), new OxyRect(0, 0, ActualWidth, ActualHeight));
            }
        }

        PlotModel IPlotView.ActualModel => Model;
        Model IView.ActualModel => Model;
        /// <summary>
        /// There is no controller here, so mouse and keyboard input do nothing; OxyPlot's PlotView
        /// supplies a default PlotController.
        /// </summary>
        IController IView.ActualController => null;
        OxyRect IView.ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);
        /// <summary>
        /// Tracker and zoom-rectangle calls are ignored, unlike OxyPlot's PlotView, which shows
        /// them.
        /// </summary>
        void IPlotView.HideTracker() { }
        void IPlotView.ShowTracker(TrackerHitResult trackerHitResult) { }
        void IPlotView.SetClipboardText(string text) => Clipboard.SetText(text);
        void IView.HideZoomRectangle() { }
        void IView.ShowZoomRectangle(OxyRect rectangle) { }
        void IView.SetCursorType(CursorType cursorType) { }
    }
}
