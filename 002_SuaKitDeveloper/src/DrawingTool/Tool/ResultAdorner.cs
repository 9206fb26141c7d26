using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;

namespace CyteVel.DrawingTool.Tool
{
    /// <summary>
    /// Marks each stroke put into the presenter (a looked-at selection, e.g. detected results) with a dashed frame.
    /// </summary>
    public class ResultAdorner : Adorner
    {
        private readonly InkPresenter _presenter;

        public ResultAdorner(InkPresenter presenter) : base(presenter)
        {
            _presenter = presenter;
            // Takes no mouse input, so clicks and drags go to whatever lies beneath the frames.
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var pen = new Pen(Brushes.Yellow, 1) { DashStyle = DashStyles.Dash };
            foreach (Stroke stroke in _presenter.Strokes)
            {
                // The frame is each stroke's own bounds. Grouped strokes get no shared frame.
                drawingContext.DrawRectangle(null, pen, stroke.GetBounds());
            }
        }
    }
}
