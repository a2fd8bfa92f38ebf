// Stand-in for the plottables of ScottPlot 4 (ScottPlot.Plottable; not served for .NET Framework):
// the ones 004's UC_ScottPlot adds, each drawing itself with System.Drawing on its plot's axes.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ScottPlot.Plottable
{
    public interface IPlottable
    {
        bool IsVisible { get; set; }
        int XAxisIndex { get; set; }
        int YAxisIndex { get; set; }
        /// <summary>
        /// ScottPlot 4's IPlottable renders from PlotDimensions onto a Bitmap, not onto a Graphics,
        /// the Plot and a data rectangle as here. It also has legend, axis-limit and validation
        /// members, and this stub has none of them.
        /// </summary>
        void Render(Graphics g, Plot plot, RectangleF area);
    }

    public abstract class PlottableBase : IPlottable
    {
        public bool IsVisible { get; set; } = true;
        public int XAxisIndex { get; set; }
        public int YAxisIndex { get; set; }
        public abstract void Render(Graphics g, Plot plot, RectangleF area);

        internal static DashStyle Dash(LineStyle style) => style == LineStyle.Dash ? DashStyle.Dash : style == LineStyle.Dot ? DashStyle.Dot : DashStyle.Solid;
    }

    /// <summary>
    /// A line through Xs[i] + OffsetX, Ys[i] for i up to MaxRenderIndex.
    /// </summary>
    public class SignalPlotXY : PlottableBase
    {
        private readonly double[] xs, ys;

        public SignalPlotXY() : this(new double[0], new double[0]) { }

        public SignalPlotXY(double[] xs, double[] ys)
        {
            this.xs = xs;
            this.ys = ys;
            MaxRenderIndex = xs.Length - 1;
        }

        public double OffsetX { get; set; }
        public int MaxRenderIndex { get; set; }
        public Color Color { get; set; } = Color.Blue;

        internal int Count => Math.Max(Math.Min(MaxRenderIndex + 1, Math.Min(xs.Length, ys.Length)), 0);
        internal double X(int i) => xs[i] + OffsetX;
        internal double Y(int i) => ys[i];

        public override void Render(Graphics g, Plot plot, RectangleF area)
        {
            int n = Count;
            if (n == 0) return;
            PointF[] pts = new PointF[n];
            for (int i = 0; i < n; i++)
                pts[i] = plot.ToPixel(X(i), Y(i), XAxisIndex, YAxisIndex, area);
            using (Pen pen = new Pen(Color, 1.5f))
            {
                if (n > 1) g.DrawLines(pen, pts);
                else g.DrawEllipse(pen, pts[0].X - 2, pts[0].Y - 2, 4, 4);
            }
        }
    }

    public abstract class AxisLine : PlottableBase
    {
        public double Position { get; set; }
        public Color Color { get; set; } = Color.Black;
        public float LineWidth { get; set; } = 1;
        public LineStyle LineStyle { get; set; } = LineStyle.Solid;
        public bool DragEnabled { get; set; }
        public bool PositionLabel { get; set; }
        public bool PositionLabelOppositeAxis { get; set; }
        public Func<double, string> PositionFormatter { get; set; } = v => v.ToString("F2");

        protected void Draw(Graphics g, PointF a, PointF b, PointF label)
        {
            using (Pen pen = new Pen(Color, LineWidth) { DashStyle = Dash(LineStyle) })
                g.DrawLine(pen, a, b);
            if (PositionLabel)
                using (Brush brush = new SolidBrush(Color))
                    g.DrawString(PositionFormatter(Position), SystemFonts.DefaultFont, brush, label);
        }
    }

    public class VLine : AxisLine
    {
        public double X { get => Position; set => Position = value; }
        public DateTime DateTime => DateTime.FromOADate(Math.Max(Math.Min(X, 2958465), -657434));

        public override void Render(Graphics g, Plot plot, RectangleF area)
        {
            float x = plot.ToPixel(X, 0, XAxisIndex, YAxisIndex, area).X;
            Draw(g, new PointF(x, area.Top), new PointF(x, area.Bottom), new PointF(x + 2, PositionLabelOppositeAxis ? area.Top : area.Bottom - 16));
        }
    }

    public class HLine : AxisLine
    {
        public double Y { get => Position; set => Position = value; }

        public override void Render(Graphics g, Plot plot, RectangleF area)
        {
            float y = plot.ToPixel(0, Y, XAxisIndex, YAxisIndex, area).Y;
            Draw(g, new PointF(area.Left, y), new PointF(area.Right, y), new PointF(PositionLabelOppositeAxis ? area.Right - 60 : area.Left + 2, y - 16));
        }
    }

    /// <summary>
    /// A vertical and a horizontal line through X, Y.
    /// </summary>
    public class Crosshair : PlottableBase
    {
        public VLine VerticalLine { get; } = new VLine { LineStyle = LineStyle.Dash, PositionLabel = true };
        public HLine HorizontalLine { get; } = new HLine { LineStyle = LineStyle.Dash, PositionLabel = true };
        public double X { get => VerticalLine.X; set => VerticalLine.X = value; }
        public double Y { get => HorizontalLine.Y; set => HorizontalLine.Y = value; }

        public override void Render(Graphics g, Plot plot, RectangleF area)
        {
            VerticalLine.XAxisIndex = HorizontalLine.XAxisIndex = XAxisIndex;
            VerticalLine.YAxisIndex = HorizontalLine.YAxisIndex = YAxisIndex;
            VerticalLine.Render(g, plot, area);
            HorizontalLine.Render(g, plot, area);
        }
    }

    /// <summary>
    /// A label in a box pointing at X, Y.
    /// </summary>
    public class Tooltip : PlottableBase
    {
        public string Label { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        internal RectangleF Bounds;

        public override void Render(Graphics g, Plot plot, RectangleF area)
        {
            PointF p = plot.ToPixel(X, Y, XAxisIndex, YAxisIndex, area);
            SizeF size = g.MeasureString(Label ?? "", SystemFonts.DefaultFont);
            Bounds = new RectangleF(p.X + 10, p.Y - size.Height - 10, size.Width + 6, size.Height + 4);
            g.FillRectangle(Brushes.LightYellow, Bounds);
            g.DrawRectangle(Pens.Gray, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
            g.DrawLine(Pens.Gray, p, new PointF(Bounds.Left, Bounds.Bottom));
            g.DrawString(Label ?? "", SystemFonts.DefaultFont, Brushes.Black, Bounds.X + 3, Bounds.Y + 2);
        }
    }
}
