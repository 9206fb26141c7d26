/*
 * Draws a text label inside a filled box just below the bottom edge of an OxyPlot plot area.
 * Render works out screen pixels itself instead of going through the axes. In normal mode
 * TextPosition.X is a fraction of the plot width. In zoom mode X is a data value shifted by Min
 * and divided by Rate, and labels with X outside Min..Max are not drawn. TextPosition.Y is a pixel
 * offset added to PlotArea.Bottom.
 */
using OxyPlot;
using OxyPlot.Annotations;

namespace PelvoNia.ProjectService
{
    public class CustomTextAnnotation : TextAnnotation
    {
        public CustomTextAnnotation()
        {
        }

        public string Text { get; set; }
        public DataPoint TextPosition { get; set; }

        public bool ZoomMode { get; set; }
        public double Rate { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }

        public string Tag { get; set; }

        public override void Render(IRenderContext rc)
        {
            // The base annotation is rendered first, so anything it draws sits beneath the box and
            // text drawn here.
            base.Render(rc);

            double plotAreaWidth = PlotModel.PlotArea.Width;
            if (ZoomMode)
            {
                if (TextPosition.X < Min)
                {
                    return;
                }

                if (TextPosition.X > Max)
                {
                    return;
                }
                // zoom in
                double zoom = (TextPosition.X - Min) / Rate;
                // Worked example: Min 100, Rate 50 and X 125 give zoom 0.5; on a 400-pixel-wide
                // area starting at Left 20, horizonValue is 20 + 200 - 30 = 190.
                double horizonValue = PlotModel.PlotArea.Left + plotAreaWidth * zoom - 30;
                double verticalValue = PlotModel.PlotArea.Bottom + TextPosition.Y;

                // The box has a fixed size of 55x15 pixels, drawn 6 pixels right and 1 pixel down
                // from the computed point, so long text can overflow it.
                rc.DrawRectangle(new OxyRect(new ScreenPoint(horizonValue + 6, verticalValue + 1), new OxySize(55, 15)),
                    this.Background, this.Stroke, this.StrokeThickness, this.EdgeRenderingMode);

                rc.DrawText(new ScreenPoint(horizonValue + 6, verticalValue), this.Text, this.TextColor, this.Font, this.FontSize, this.FontWeight);
            }
            else
            {
                // Here X is already a fraction of the width: 0.25 on a 400-pixel area starting at
                // Left 20 gives 20 + 100 - 25 = 95.
                double horizonValue = PlotModel.PlotArea.Left + plotAreaWidth * TextPosition.X - 25;
                double verticalValue = PlotModel.PlotArea.Bottom + TextPosition.Y;

                rc.DrawRectangle(new OxyRect(new ScreenPoint(horizonValue - 2, verticalValue + 1), new OxySize(55, 15)),
                    this.Background, this.Stroke, this.StrokeThickness, this.EdgeRenderingMode);

                rc.DrawText(new ScreenPoint(horizonValue, verticalValue), this.Text, this.TextColor, this.Font, this.FontSize, this.FontWeight);
            }
        }
    }
}
