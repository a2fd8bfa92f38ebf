// Stand-in for System.Windows.Forms.DataVisualization.Charting.Chart (MS Chart), the chart control
// of ChromatogramComponent. Mono's own copy throws NotImplementedException; this one draws
// the first chart area with System.Drawing: legends docked on top, grid, axes with tick labels
// (a point's AxisLabel stands for its X value) and titles, line series as polylines, markers and
// point labels. Only the members 001 calls.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control, ISupportInitialize
    {
        private Size layoutSize = Size.Empty;

        public Chart()
        {
            ChartAreas = new ChartNamedElementCollection<ChartArea>(this);
            Series = new ChartNamedElementCollection<Series>(this);
            Legends = new ChartNamedElementCollection<Legend>(this);
            BackColor = Color.White;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; }
        public ChartNamedElementCollection<Series> Series { get; }
        public ChartNamedElementCollection<Legend> Legends { get; }
        public Color BorderlineColor { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void SaveImage(Stream imageStream, ChartImageFormat format)
        {
            using (Bitmap bmp = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    Draw(g, new Rectangle(Point.Empty, bmp.Size));
                // The format argument is ignored and a BMP is always written, unlike MS Chart,
                // which writes the image in the format asked for.
                bmp.Save(imageStream, ImageFormat.Bmp);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        /// <summary>Lays the chart out for its current size when it was not drawn at that size.</summary>
        internal void EnsureLayout()
        {
            if (layoutSize == ClientSize) return;
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
                Arrange(g, ClientRectangle);
        }

        private void Draw(Graphics g, Rectangle bounds)
        {
            using (SolidBrush back = new SolidBrush(BackColor))
                g.FillRectangle(back, bounds);
            DrawLegends(g, bounds, true);
            // Only the first chart area is laid out and drawn; MS Chart draws every area in the
            // collection.
            if (ChartAreas.Count == 0) return;
            ChartArea area = ChartAreas[0];
            Arrange(g, bounds);
            DrawArea(g, area);
            Region clip = g.Clip;
            g.SetClip(area.PlotRect);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (Series s in Series)
                DrawSeries(g, area, s);
            g.SmoothingMode = SmoothingMode.Default;
            g.Clip = clip;
            foreach (Series s in Series)
                DrawLabels(g, area, s);
        }

        /// <summary>Draws (or only measures) the enabled legends docked on top; returns their height.</summary>
        private float DrawLegends(Graphics g, Rectangle bounds, bool draw)
        {
            float y = bounds.Top;
            foreach (Legend legend in Legends)
            {
                if (!legend.Enabled) continue;
                foreach (LegendCellColumn col in legend.CellColumns)
                {
                    string text = col.Text.Replace("\\n", "\n");
                    if (text.Length == 0) continue;
                    Font font = col.Font ?? Font;
                    SizeF size = g.MeasureString(text, font);
                    if (draw)
                    {
                        float x = legend.Alignment == StringAlignment.Near ? bounds.Left : legend.Alignment == StringAlignment.Far ? bounds.Right - size.Width : bounds.Left + (bounds.Width - size.Width) / 2;
                        using (SolidBrush brush = new SolidBrush(col.ForeColor))
                            g.DrawString(text, font, brush, x, y);
                    }
                    y += size.Height;
                }
            }
            return y - bounds.Top;
        }

        /// <summary>Works out the axis ranges and the plot rectangle of the first area.</summary>
        private void Arrange(Graphics g, Rectangle bounds)
        {
            layoutSize = bounds.Size;
            if (ChartAreas.Count == 0) return;
            ChartArea area = ChartAreas[0];
            SetRange(area.AxisX, true);
            SetRange(area.AxisY, false);

            float legendHeight = DrawLegends(g, bounds, false);
            RectangleF r = new RectangleF(bounds.Left, bounds.Top + legendHeight, bounds.Width, bounds.Height - legendHeight);
            ElementPosition pos = area.Position;
            if (!pos.Auto)
            {
                float x = Math.Min(pos.X, 100), y = Math.Min(pos.Y, 100);
                r = new RectangleF(bounds.Left + bounds.Width * x / 100, bounds.Top + bounds.Height * y / 100,
                    bounds.Width * Math.Min(pos.Width, 100 - x) / 100, bounds.Height * Math.Min(pos.Height, 100 - y) / 100);
            }
            float labelWidth = 0;
            foreach (double v in Ticks(area.AxisY))
                labelWidth = Math.Max(labelWidth, g.MeasureString(area.AxisY.FormatValue(v), Font).Width);
            float textHeight = Font.GetHeight(g);
            float left = labelWidth + 6 + (string.IsNullOrEmpty(area.AxisY.Title) ? 0 : TitleFont(area.AxisY).GetHeight(g) + 4);
            float bottom = textHeight + 6 + (string.IsNullOrEmpty(area.AxisX.Title) ? 0 : TitleFont(area.AxisX).GetHeight(g) + 4);
            area.PlotRect = new RectangleF(r.Left + left, r.Top + textHeight / 2 + 4, Math.Max(r.Width - left - 20, 1), Math.Max(r.Height - bottom - textHeight / 2 - 4, 1));
        }

        private Font TitleFont(Axis axis)
        {
            return axis.TitleFont ?? Font;
        }

        private void SetRange(Axis axis, bool isX)
        {
            double min = double.MaxValue, max = double.MinValue;
            // Every series in the chart counts toward the range; in MS Chart an axis is ranged
            // only by the series plotted in its own area.
            foreach (Series s in Series)
                foreach (DataPoint p in s.Points)
                {
                    double v = isX ? p.XValue : p.YValues[0];
                    if (double.IsNaN(v)) continue;
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
            if (min > max) { min = 0; max = 1; }
            if (!double.IsNaN(axis.Minimum)) min = axis.Minimum;
            if (!double.IsNaN(axis.Maximum)) max = axis.Maximum;
            if (max <= min) max = min + 1;
            double interval = axis.Interval;
            if (double.IsNaN(interval) || interval <= 0)
            {
                double raw = (max - min) / 8;
                double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
                double f = raw / mag;
                interval = (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * mag;
                if (double.IsNaN(axis.Minimum)) min = Math.Floor(min / interval) * interval;
                if (double.IsNaN(axis.Maximum)) max = Math.Ceiling(max / interval) * interval;
            }
            axis.ViewMin = min;
            axis.ViewMax = max;
            axis.ViewInterval = interval;
        }

        private static System.Collections.Generic.IEnumerable<double> Ticks(Axis axis)
        {
            int n = (int)Math.Min(Math.Floor((axis.ViewMax - axis.ViewMin) / axis.ViewInterval + 1e-9), 1000);
            for (int i = 0; i <= n; i++)
                yield return axis.ViewMin + i * axis.ViewInterval;
        }

        /// <summary>The AxisLabel of the point at this X; once points carry axis labels, other positions get none.</summary>
        private string XLabel(Axis axis, double value)
        {
            bool labelled = false;
            foreach (Series s in Series)
            {
                int i = (int)Math.Round(value);
                if (i >= 0 && i < s.Points.Count && s.Points[i].XValue == value && !string.IsNullOrEmpty(s.Points[i].AxisLabel))
                    return s.Points[i].AxisLabel;
                labelled |= s.Points.Count > 0 && !string.IsNullOrEmpty(s.Points[0].AxisLabel);
            }
            return labelled ? "" : axis.FormatValue(value);
        }

        private void DrawArea(Graphics g, ChartArea area)
        {
            RectangleF r = area.PlotRect;
            Axis ax = area.AxisX, ay = area.AxisY;
            float textHeight = Font.GetHeight(g);
            using (SolidBrush text = new SolidBrush(ForeColor))
            {
                foreach (double v in Ticks(ax))
                {
                    float x = ax.ValueToPixel(v);
                    DrawGridLine(g, ax.MajorGrid, x, r.Top, x, r.Bottom);
                    g.DrawLine(Pens.Black, x, r.Bottom, x, r.Bottom + 3);
                    string label = XLabel(ax, v);
                    g.DrawString(label, Font, text, x - g.MeasureString(label, Font).Width / 2, r.Bottom + 4);
                }
                foreach (double v in Ticks(ay))
                {
                    float y = ay.ValueToPixel(v);
                    DrawGridLine(g, ay.MajorGrid, r.Left, y, r.Right, y);
                    g.DrawLine(Pens.Black, r.Left - 3, y, r.Left, y);
                    string label = ay.FormatValue(v);
                    g.DrawString(label, Font, text, r.Left - 4 - g.MeasureString(label, Font).Width, y - textHeight / 2);
                }
                g.DrawLine(Pens.Black, r.Left, r.Top, r.Left, r.Bottom);
                g.DrawLine(Pens.Black, r.Left, r.Bottom, r.Right, r.Bottom);
                if (!string.IsNullOrEmpty(ax.Title))
                {
                    Font font = TitleFont(ax);
                    float w = g.MeasureString(ax.Title, font).Width;
                    float x = ax.TitleAlignment == StringAlignment.Near ? r.Left : ax.TitleAlignment == StringAlignment.Far ? r.Right - w : r.Left + (r.Width - w) / 2;
                    g.DrawString(ax.Title, font, text, x, r.Bottom + textHeight + 8);
                }
                if (!string.IsNullOrEmpty(ay.Title))
                {
                    Font font = TitleFont(ay);
                    float w = g.MeasureString(ay.Title, font).Width;
                    float y = ay.TitleAlignment == StringAlignment.Near ? r.Bottom : ay.TitleAlignment == StringAlignment.Far ? r.Top + w : r.Top + (r.Height + w) / 2;
                    GraphicsState state = g.Save();
                    float labelWidth = 0;
                    foreach (double v in Ticks(ay))
                        labelWidth = Math.Max(labelWidth, g.MeasureString(ay.FormatValue(v), Font).Width);
                    g.TranslateTransform(r.Left - labelWidth - 8 - font.GetHeight(g), y);
                    g.RotateTransform(-90);
                    g.DrawString(ay.Title, font, text, 0, 0);
                    g.Restore(state);
                }
            }
        }

        private static void DrawGridLine(Graphics g, Grid grid, float x1, float y1, float x2, float y2)
        {
            if (!grid.Enabled) return;
            using (Pen pen = new Pen(grid.LineColor))
            {
                pen.DashStyle = ToDashStyle(grid.LineDashStyle);
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        private static DashStyle ToDashStyle(ChartDashStyle style)
        {
            return style == ChartDashStyle.Dash ? DashStyle.Dash : style == ChartDashStyle.Dot ? DashStyle.Dot : DashStyle.Solid;
        }

        private static Color SeriesColor(Series s)
        {
            // A series without a color is drawn in SteelBlue; MS Chart gives it the next color of
            // its palette.
            return s.Color.IsEmpty ? Color.SteelBlue : s.Color;
        }

        private void DrawSeries(Graphics g, ChartArea area, Series s)
        {
            Color color = SeriesColor(s);
            if (s.ChartType != SeriesChartType.Point && s.Points.Count > 1)
            {
                PointF[] pts = new PointF[s.Points.Count];
                for (int i = 0; i < pts.Length; i++)
                    pts[i] = new PointF(area.AxisX.ValueToPixel(s.Points[i].XValue), area.AxisY.ValueToPixel(s.Points[i].YValues[0]));
                using (Pen pen = new Pen(color, s.BorderWidth))
                {
                    pen.DashStyle = ToDashStyle(s.BorderDashStyle);
                    g.DrawLines(pen, pts);
                }
            }
            foreach (DataPoint p in s.Points)
            {
                MarkerStyle marker = p.MarkerStyle != MarkerStyle.None ? p.MarkerStyle : s.MarkerStyle;
                if (marker == MarkerStyle.None && s.ChartType == SeriesChartType.Point) marker = MarkerStyle.Circle;
                if (marker == MarkerStyle.None || p.MarkerSize <= 0) continue;
                float x = area.AxisX.ValueToPixel(p.XValue), y = area.AxisY.ValueToPixel(p.YValues[0]), h = p.MarkerSize / 2f;
                Color mc = p.MarkerColor.IsEmpty ? color : p.MarkerColor;
                if (marker == MarkerStyle.Circle)
                {
                    using (SolidBrush brush = new SolidBrush(mc))
                        g.FillEllipse(brush, x - h, y - h, p.MarkerSize, p.MarkerSize);
                }
                else
                {
                    using (Pen pen = new Pen(mc, 2))
                    {
                        g.DrawLine(pen, x - h, y, x + h, y);
                        g.DrawLine(pen, x, y - h, x, y + h);
                    }
                }
            }
        }

        private void DrawLabels(Graphics g, ChartArea area, Series s)
        {
            RectangleF r = area.PlotRect;
            foreach (DataPoint p in s.Points)
            {
                if (string.IsNullOrEmpty(p.Label)) continue;
                float x = area.AxisX.ValueToPixel(p.XValue), y = area.AxisY.ValueToPixel(p.YValues[0]);
                if (!r.Contains(x, y)) continue;
                SizeF size = g.MeasureString(p.Label, Font);
                RectangleF box = new RectangleF(x - size.Width / 2, y - size.Height - p.MarkerSize, size.Width, size.Height);
                if (!p.LabelBackColor.IsEmpty)
                    using (SolidBrush back = new SolidBrush(p.LabelBackColor))
                        g.FillRectangle(back, box);
                using (SolidBrush brush = new SolidBrush(p.LabelForeColor))
                    g.DrawString(p.Label, Font, brush, box.Location);
            }
        }
    }
}
