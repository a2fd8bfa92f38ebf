// Stand-in for ScottPlot 4's Plot (not served for .NET Framework): the plottables, the axes and
// their limits, and the drawing of all of it with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using ScottPlot.Plottable;
using ScottPlot.Renderable;

namespace ScottPlot
{
    /// <summary>
    /// Imitates ScottPlot's Plot, drawing its plottables and axes directly with System.Drawing;
    /// tick spacing, auto-axis margins, equal scaling and which axes are drawn differ from the
    /// library, as noted below.
    /// </summary>
    public enum LineStyle { None, Solid, Dash, DashDot, DashDotDot, Dot }

    public enum EqualScaleMode { Disabled, PreserveX, PreserveY, PreserveLargest, PreserveSmallest }

    public struct AxisLimits
    {
        public AxisLimits(double xMin, double xMax, double yMin, double yMax)
        {
            XMin = xMin; XMax = xMax; YMin = yMin; YMax = yMax;
        }

        public double XMin { get; }
        public double XMax { get; }
        public double YMin { get; }
        public double YMax { get; }
    }

    /// <summary>
    /// Colours of a figure: its background, the data area's, the grid and the ticks.
    /// </summary>
    public class Style
    {
        public Color FigureBackground, DataBackground, Grid, Tick;

        public static Style[] GetStyles()
        {
            Color[][] sets =
            {
                new[] { Color.White, Color.White, Color.Gainsboro, Color.Black },
                new[] { Color.Black, Color.Black, Color.DimGray, Color.White },
                new[] { Color.FromArgb(31, 31, 50), Color.FromArgb(39, 39, 63), Color.FromArgb(60, 60, 90), Color.LightGray },
                new[] { Color.FromArgb(0, 43, 79), Color.FromArgb(0, 53, 99), Color.FromArgb(20, 80, 130), Color.White },
                new[] { Color.FromArgb(17, 28, 43), Color.FromArgb(24, 38, 58), Color.FromArgb(40, 60, 90), Color.LightGray },
                new[] { Color.FromArgb(80, 20, 30), Color.FromArgb(100, 25, 38), Color.FromArgb(130, 50, 60), Color.White },
                new[] { SystemColors.Control, Color.White, Color.Gainsboro, Color.Black },
                new[] { Color.FromArgb(64, 64, 64), Color.FromArgb(80, 80, 80), Color.Gray, Color.White },
                new[] { Color.Gray, Color.DarkGray, Color.Silver, Color.Black },
                new[] { Color.FromArgb(221, 212, 187), Color.FromArgb(238, 232, 213), Color.FromArgb(200, 190, 160), Color.FromArgb(80, 60, 40) },
                new[] { Color.WhiteSmoke, Color.White, Color.LightGray, Color.DimGray },
                new[] { Color.White, Color.FromArgb(245, 245, 250), Color.FromArgb(225, 225, 235), Color.Black },
                new[] { Color.White, Color.White, Color.FromArgb(230, 230, 230), Color.FromArgb(60, 60, 60) },
            };
            return sets.Select(c => new Style { FigureBackground = c[0], DataBackground = c[1], Grid = c[2], Tick = c[3] }).ToArray();
        }
    }

    /// <summary>
    /// The colours given to new plottables in turn.
    /// </summary>
    public class Palette
    {
        public Color[] Colors = new Color[0];

        public static Palette[] GetPalettes()
        {
            return new[]
            {
                new Palette { Colors = new[] { Color.FromArgb(31, 119, 180), Color.FromArgb(255, 127, 14), Color.FromArgb(44, 160, 44), Color.FromArgb(214, 39, 40), Color.FromArgb(148, 103, 189), Color.FromArgb(140, 86, 75) } },
                new Palette { Colors = new[] { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple } },
            };
        }
    }

    public class Plot
    {
        private readonly List<IPlottable> plottables = new List<IPlottable>();
        private readonly List<Axis> axes = new List<Axis> { new Axis(Edge.Bottom, 0), new Axis(Edge.Top, 1), new Axis(Edge.Left, 0), new Axis(Edge.Right, 1) };
        private Style style = ScottPlot.Style.GetStyles()[0];
        private bool equalScale;

        public Palette Palette { get; set; } = Palette.GetPalettes()[0];
        public Axis XAxis => axes[0];
        public Axis YAxis => axes[2];
        public IReadOnlyList<IPlottable> Plottables => plottables;

        public void Style(Style style) => this.style = style;

        private T Add<T>(T plottable) where T : IPlottable
        {
            plottables.Add(plottable);
            return plottable;
        }

        private Color NextColor() => Palette.Colors.Length == 0 ? Color.Blue : Palette.Colors[plottables.OfType<SignalPlotXY>().Count() % Palette.Colors.Length];

        public Crosshair AddCrosshair(double x, double y) => Add(new Crosshair { X = x, Y = y });
        public Tooltip AddTooltip(string label, double x, double y) => Add(new Tooltip { Label = label, X = x, Y = y });
        public SignalPlotXY AddSignalXY(double[] valuesX, double[] valuesY) => Add(new SignalPlotXY(valuesX, valuesY) { Color = NextColor() });

        public VLine AddVerticalLine(double x, Color? color = null, float lineWidth = 1, LineStyle lineStyle = LineStyle.Solid)
            => Add(new VLine { X = x, Color = color ?? NextColor(), LineWidth = lineWidth, LineStyle = lineStyle });

        public HLine AddHorizontalLine(double y, Color? color = null, float lineWidth = 1, LineStyle lineStyle = LineStyle.Solid)
            => Add(new HLine { Y = y, Color = color ?? NextColor(), LineWidth = lineWidth, LineStyle = lineStyle });

        public Axis AddAxis(Edge edge, int axisIndex)
        {
            Axis axis = new Axis(edge, axisIndex);
            axes.Add(axis);
            return axis;
        }

        public void RemoveAxis(Axis axis) => axes.Remove(axis);
        public void Remove(IPlottable plottable) => plottables.Remove(plottable);
        public void Clear(Type type) => plottables.RemoveAll(p => type.IsInstanceOfType(p));

        internal Axis GetAxis(bool horizontal, int index)
            => axes.FirstOrDefault(a => a.IsHorizontal == horizontal && a.AxisIndex == index) ?? (horizontal ? XAxis : YAxis);

        internal IEnumerable<Axis> Axes => axes;

        public AxisLimits GetAxisLimits(int xAxisIndex = 0, int yAxisIndex = 0)
        {
            Axis x = GetAxis(true, xAxisIndex), y = GetAxis(false, yAxisIndex);
            return new AxisLimits(x.Min, x.Max, y.Min, y.Max);
        }

        public void SetAxisLimits(double? xMin = null, double? xMax = null, double? yMin = null, double? yMax = null, int xAxisIndex = 0, int yAxisIndex = 0)
        {
            Axis x = GetAxis(true, xAxisIndex), y = GetAxis(false, yAxisIndex);
            x.Min = xMin ?? x.Min; x.Max = xMax ?? x.Max;
            y.Min = yMin ?? y.Min; y.Max = yMax ?? y.Max;
        }

        /// <summary>
        /// Limits that panning and zooming keep the view of these axes within.
        /// </summary>
        public void SetOuterViewLimits(double xMin = double.NegativeInfinity, double xMax = double.PositiveInfinity, double yMin = double.NegativeInfinity, double yMax = double.PositiveInfinity, int xAxisIndex = 0, int yAxisIndex = 0)
        {
            outer[(xAxisIndex, yAxisIndex)] = new AxisLimits(xMin, xMax, yMin, yMax);
            Clamp();
        }

        private readonly Dictionary<(int, int), AxisLimits> outer = new Dictionary<(int, int), AxisLimits>();

        internal void Clamp()
        {
            foreach (var o in outer)
            {
                Axis x = GetAxis(true, o.Key.Item1), y = GetAxis(false, o.Key.Item2);
                x.Min = Math.Max(x.Min, o.Value.XMin); x.Max = Math.Min(x.Max, o.Value.XMax);
                y.Min = Math.Max(y.Min, o.Value.YMin); y.Max = Math.Min(y.Max, o.Value.YMax);
            }
        }

        /// <summary>
        /// The scale mode is ignored here. While enabled, Render takes the smaller units-per-pixel
        /// of the X and Y axes and recentres both, rather than keeping the axis the mode names as
        /// ScottPlot does.
        /// </summary>
        public void AxisScaleLock(bool enable, EqualScaleMode scaleMode = EqualScaleMode.PreserveX) => equalScale = enable;

        /// <summary>
        /// Fits each unlocked axis to the visible signals and lines on it, with a 5 % margin.
        /// </summary>
        public void AxisAuto()
        {
            foreach (Axis axis in axes.Where(a => !a.IsLocked))
            {
                List<double> values = new List<double>();
                foreach (IPlottable p in plottables.Where(p => p.IsVisible && (axis.IsHorizontal ? p.XAxisIndex : p.YAxisIndex) == axis.AxisIndex))
                {
                    if (p is SignalPlotXY s)
                        for (int i = 0; i < s.Count; i++)
                            values.Add(axis.IsHorizontal ? s.X(i) : s.Y(i));
                    else if (p is VLine v && axis.IsHorizontal) values.Add(v.X);
                    else if (p is HLine h && !axis.IsHorizontal) values.Add(h.Y);
                }
                if (values.Count == 0) continue;
                // The pad is 5 % of the span on both X and Y, whereas ScottPlot's AxisAuto
                // defaults to a 10 % vertical margin. Values from 0 to 10 give limits of −0.5 to
                // 10.5, and a lone value of 20 gives 19 to 21.
                double min = values.Min(), max = values.Max(), pad = max > min ? (max - min) * 0.05 : Math.Max(Math.Abs(min) * 0.05, 1e-6);
                axis.Min = min - pad;
                axis.Max = max + pad;
            }
            Clamp();
        }

        internal RectangleF DataArea(Rectangle bounds)
        {
            int left = 60 * Math.Max(axes.Count(a => a.Edge == Edge.Left), 1);
            int bottom = 40 + Math.Max(XAxis.SizeLimit, 0) + (XAxis.TickRotation != 0 ? 40 : 0);
            return new RectangleF(bounds.Left + left, bounds.Top + 10, Math.Max(bounds.Width - left - 20, 1), Math.Max(bounds.Height - bottom - 10, 1));
        }

        public PointF ToPixel(double x, double y, int xAxisIndex, int yAxisIndex, RectangleF area)
        {
            Axis ax = GetAxis(true, xAxisIndex), ay = GetAxis(false, yAxisIndex);
            return new PointF((float)(area.Left + (x - ax.Min) / (ax.Max - ax.Min) * area.Width),
                (float)(area.Bottom - (y - ay.Min) / (ay.Max - ay.Min) * area.Height));
        }

        public (double x, double y) ToCoordinates(PointF pixel, int xAxisIndex, int yAxisIndex, RectangleF area)
        {
            Axis ax = GetAxis(true, xAxisIndex), ay = GetAxis(false, yAxisIndex);
            return (ax.Min + (pixel.X - area.Left) / area.Width * (ax.Max - ax.Min), ay.Min + (area.Bottom - pixel.Y) / area.Height * (ay.Max - ay.Min));
        }

        public void Render(Graphics g, Rectangle bounds)
        {
            if (equalScale)
            {
                RectangleF a = DataArea(bounds);
                double perPixel = Math.Min((XAxis.Max - XAxis.Min) / a.Width, (YAxis.Max - YAxis.Min) / a.Height);
                double xc = (XAxis.Min + XAxis.Max) / 2, yc = (YAxis.Min + YAxis.Max) / 2;
                XAxis.Min = xc - perPixel * a.Width / 2; XAxis.Max = xc + perPixel * a.Width / 2;
                YAxis.Min = yc - perPixel * a.Height / 2; YAxis.Max = yc + perPixel * a.Height / 2;
            }
            RectangleF area = DataArea(bounds);
            g.Clear(style.FigureBackground);
            using (Brush back = new SolidBrush(style.DataBackground)) g.FillRectangle(back, area);
            using (Pen grid = new Pen(style.Grid))
            using (Brush tick = new SolidBrush(style.Tick))
            {
                Font font = SystemFonts.DefaultFont;
                // Ticks fall at five equal steps of the span, so they land on unrounded values,
                // where ScottPlot chooses rounded tick spacing.
                for (int i = 0; i <= 5; i++)
                {
                    float px = area.Left + area.Width * i / 5;
                    g.DrawLine(grid, px, area.Top, px, area.Bottom);
                    string text = XAxis.TickText(XAxis.Min + (XAxis.Max - XAxis.Min) * i / 5);
                    GraphicsState state = g.Save();
                    g.TranslateTransform(px, area.Bottom + 4);
                    g.RotateTransform(XAxis.TickRotation);
                    g.DrawString(text, font, tick, 0, 0);
                    g.Restore(state);
                }
                g.DrawString(XAxis.LabelText ?? "", font, tick, area.Left + area.Width / 2 - 40, bounds.Bottom - 16);
                int slot = 0;
                // Only left-edge axes get a line, ticks and a label here. Right and top axes,
                // including those added with AddAxis, are not drawn at all, unlike ScottPlot.
                foreach (Axis axis in axes.Where(a => a.Edge == Edge.Left))
                {
                    float x0 = area.Left - 60 * slot++;
                    using (Brush color = new SolidBrush(axis.AxisColor))
                    using (Pen pen = new Pen(axis.AxisColor))
                    {
                        g.DrawLine(pen, x0, area.Top, x0, area.Bottom);
                        for (int i = 0; i <= 5; i++)
                        {
                            float py = area.Bottom - area.Height * i / 5;
                            if (slot == 1) g.DrawLine(grid, area.Left, py, area.Right, py);
                            string text = axis.TickText(axis.Min + (axis.Max - axis.Min) * i / 5);
                            g.DrawString(text, font, color, x0 - g.MeasureString(text, font).Width - 2, py - 6);
                        }
                        if (!string.IsNullOrEmpty(axis.LabelText))
                            g.DrawString(axis.LabelText, font, color, x0 - 58, area.Top - 10);
                    }
                }
            }
            g.DrawRectangle(Pens.Gray, area.X, area.Y, area.Width, area.Height);
            Region clip = g.Clip;
            g.SetClip(area);
            foreach (IPlottable p in plottables.Where(p => p.IsVisible).ToList())
                p.Render(g, this, area);
            g.Clip = clip;
        }
    }
}
