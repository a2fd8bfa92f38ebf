/*
 * Draws line charts in a WinForms control. LineModel holds each named curve's points, adding only
 * points that lie past its last X. DrawBoard keeps the curves, works out the data range to show,
 * and paints the grid, labels and curves. Methods that change data or size set IsScaleChange and
 * invalidate. The next OnPaint then recomputes MaxValue once from MinMaxValue, all points and
 * UserZoom before mapping points to pixels. Mouse moves map the cursor back into data units with
 * the same range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Obvalio.Component.Cls
{
    /// <summary>
    /// A range of the board in data units.
    /// </summary>
    public class RangeSize
    {
        /// <summary>
        /// Data-unit bounds; as Rescale builds them, YTop is at least YBottom and XRight is greater
        /// than XLeft.
        /// </summary>
        public float XLeft { get; set; }
        public float XRight { get; set; }
        public float YTop { get; set; }
        public float YBottom { get; set; }
    }

    /// <summary>
    /// One curve of a DrawBoard; points are added in increments.
    /// </summary>
    public class LineModel
    {
        public string Name;
        public Color Color;
        public List<PointF> Points = new List<PointF>();
        /// <summary>
        /// Text written after the value in the last-value label.
        /// </summary>
        public string LastValUnit { get; set; }
        /// <summary>
        /// Whether OnPaint writes the curve's latest Y beside its last point.
        /// </summary>
        public bool IsShowLastValLabel { get; set; }

        /// <summary>
        /// Adds the points that lie after the last one held: a point handed on again is not repeated.
        /// </summary>
        public void AddIncrement(List<PointF> points)
        {
            // Where is lazy, so each candidate is compared with the point added just before it.
            // For example, held X up to 5 and incoming 4, 5, 6, 7 adds only 6 and 7. When nothing
            // is held yet, every point is added.
            Points.AddRange(Points.Count == 0 ? points : points.Where(p => p.X > Points[Points.Count - 1].X));
        }

        public void ClearPoints()
        {
            Points.Clear();
        }
    }

    /// <summary>
    /// 画图板: curves on a grid of SegmentsX × SegmentsY with titled axes, inside Margin. The shown
    /// range (MaxValue) starts at MaxValue.XLeft and reaches at least MinMaxValue and every point;
    /// UserZoom shrinks it. CurrentPoint and CurrentValue follow the mouse in data units.
    /// </summary>
    public class DrawBoard : Control
    {
        /// <summary>
        /// Curves in drawing order; each is found by name.
        /// </summary>
        private readonly List<LineModel> lines = new List<LineModel>();

        public DrawBoard()
        {
            // Double buffering and full repaints on resize avoid flicker; the data range does not
            // depend on size, so resizing alone needs no rescale.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public string Title { get; set; }
        public string HTitle { get; set; }
        public string HUnit { get; set; }
        public string VTitle { get; set; }
        public string VUnit { get; set; }
        /// <summary>
        /// Number of grid divisions; a value below one is divided as one, leaving a single line.
        /// </summary>
        public int SegmentsX { get; set; } = 10;
        public int SegmentsY { get; set; } = 10;
        /// <summary>
        /// Recomputed by Rescale: only its XLeft survives from what a caller sets, and the other
        /// three sides are replaced.
        /// </summary>
        public RangeSize MaxValue { get; set; } = new RangeSize { XRight = 1, YTop = 1 };
        /// <summary>
        /// The range always shown: XRight and YTop are raised by points beyond them, and YBottom is
        /// lowered by points below it.
        /// </summary>
        public RangeSize MinMaxValue { get; set; } = new RangeSize { XRight = 1, YTop = 1 };
        /// <summary>
        /// Values above 1 narrow the shown range toward XLeft and YBottom; zero or negative counts
        /// as 1.
        /// </summary>
        public float UserZoom { get; set; } = 1f;
        /// <summary>
        /// Set by data and size changes and cleared by Rescale, so the range is recomputed once per
        /// change.
        /// </summary>
        public bool IsScaleChange { get; set; }
        public PointF CurrentPoint { get; set; }
        public float CurrentValue { get; set; }
        /// <summary>
        /// Hides Control.DefaultFont; every label on the board is drawn with this font.
        /// </summary>
        public new Font DefaultFont { get; set; } = new Font("Arial", 9F);
        public float horizontalBetween { get; set; } = 60F;
        public List<float> Prices { get; set; }
        /// <summary>
        /// Formats for axis values and last-value labels; for example, "f2" shows 3.14159 as 3.14.
        /// </summary>
        public string XValueFormat { get; set; } = "f2";
        public string YValueFormat { get; set; } = "f2";

        /// <summary>
        /// Init, DrawPoints and DrawBoard_Resize only flag a rescale and request a repaint; the
        /// work happens in OnPaint.
        /// </summary>
        public void Init()
        {
            IsScaleChange = true;
            Invalidate();
        }

        /// <summary>
        /// An existing curve is returned by name with its color unchanged; a new one is appended.
        /// </summary>
        public LineModel GetOrCreateLine(string name, Color color)
        {
            LineModel line = lines.Find(l => l.Name == name);
            if (line == null)
                lines.Add(line = new LineModel { Name = name, Color = color });
            return line;
        }

        public void ClearPoints()
        {
            // Curves keep their names and colors, and only their points are removed.
            lines.ForEach(l => l.ClearPoints());
            IsScaleChange = true;
            Invalidate();
        }

        public void DrawPoints()
        {
            IsScaleChange = true;
            Invalidate();
        }

        public void DrawBoard_Resize()
        {
            IsScaleChange = true;
            Invalidate();
        }

        /// <summary>
        /// The shown range: from MaxValue.XLeft, over MinMaxValue and every point, divided by UserZoom.
        /// </summary>
        private void Rescale()
        {
            // With no points at all, every bound comes from MinMaxValue alone.
            List<PointF> all = lines.SelectMany(l => l.Points).ToList();
            float xr = Math.Max(MinMaxValue.XRight, all.Count > 0 ? all.Max(p => p.X) : MinMaxValue.XRight);
            float yt = Math.Max(MinMaxValue.YTop, all.Count > 0 ? all.Max(p => p.Y) : MinMaxValue.YTop);
            float yb = Math.Min(MinMaxValue.YBottom, all.Count > 0 ? all.Min(p => p.Y) : MinMaxValue.YBottom);
            float zoom = UserZoom > 0 ? UserZoom : 1f;
            // XLeft stays as it was, and each span is kept at least 1e-3 so ToPixel never divides
            // by zero. For example, XLeft 0, points up to X 8, MinMaxValue.XRight 10 and zoom 2
            // give XRight 0 + 10/2 = 5.
            MaxValue = new RangeSize
            {
                XLeft = MaxValue.XLeft,
                XRight = MaxValue.XLeft + Math.Max(xr - MaxValue.XLeft, 1e-3f) / zoom,
                YBottom = yb,
                YTop = yb + Math.Max(yt - yb, 1e-3f) / zoom
            };
            // Cleared so later paints reuse MaxValue until the next change.
            IsScaleChange = false;
        }

        /// <summary>
        /// The plot area inside Margin, at least one pixel each way so the mappings never divide by
        /// zero.
        /// </summary>
        private RectangleF Plot => new RectangleF(Margin.Left, Margin.Top, Math.Max(Width - Margin.Horizontal, 1), Math.Max(Height - Margin.Vertical, 1));

        private PointF ToPixel(PointF p)
        {
            RectangleF r = Plot;
            // Linear map from MaxValue onto Plot, with Y flipped because screen Y grows downward.
            // For example, a range of 0..10 on a 200-pixel plot puts X = 5 at Left + 100.
            return new PointF(r.Left + (p.X - MaxValue.XLeft) / (MaxValue.XRight - MaxValue.XLeft) * r.Width,
                r.Bottom - (p.Y - MaxValue.YBottom) / (MaxValue.YTop - MaxValue.YBottom) * r.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Rescale runs before anything below reads MaxValue.
            if (IsScaleChange) Rescale();
            Graphics g = e.Graphics;
            RectangleF r = Plot;
            using (Pen grid = new Pen(Color.Gainsboro))
            {
                // Draws SegmentsX + 1 vertical lines, each labeled with its data value below the
                // plot.
                for (int i = 0; i <= SegmentsX; i++)
                {
                    float x = r.Left + r.Width * i / Math.Max(SegmentsX, 1);
                    g.DrawLine(grid, x, r.Top, x, r.Bottom);
                    float v = MaxValue.XLeft + (MaxValue.XRight - MaxValue.XLeft) * i / Math.Max(SegmentsX, 1);
                    g.DrawString(v.ToString(XValueFormat), DefaultFont, Brushes.Black, x - 12, r.Bottom + 4);
                }
                for (int i = 0; i <= SegmentsY; i++)
                {
                    float y = r.Bottom - r.Height * i / Math.Max(SegmentsY, 1);
                    g.DrawLine(grid, r.Left, y, r.Right, y);
                    float v = MaxValue.YBottom + (MaxValue.YTop - MaxValue.YBottom) * i / Math.Max(SegmentsY, 1);
                    string s = v.ToString(YValueFormat);
                    // Each label is right-aligned against the plot's left edge by measuring its
                    // text.
                    g.DrawString(s, DefaultFont, Brushes.Black, r.Left - g.MeasureString(s, DefaultFont).Width - 4, y - 7);
                }
            }
            g.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width, r.Height);
            g.DrawString($"{HTitle}({HUnit})", DefaultFont, Brushes.Black, r.Left + r.Width / 2 - 20, r.Bottom + 22);
            g.DrawString($"{VTitle}({VUnit})", DefaultFont, Brushes.Black, 4, r.Top + r.Height / 2);
            if (!string.IsNullOrEmpty(Title))
                g.DrawString(Title, DefaultFont, Brushes.Black, r.Left + r.Width / 2 - 20, 2);
            // Curves and their labels are clipped to the plot, so parts outside the range are cut
            // off.
            g.SetClip(r);
            foreach (LineModel line in lines)
            {
                // DrawLines needs at least two points, so a single point draws no line.
                if (line.Points.Count > 1)
                    using (Pen pen = new Pen(line.Color))
                        g.DrawLines(pen, line.Points.Select(ToPixel).ToArray());
                if (line.IsShowLastValLabel && line.Points.Count > 0)
                {
                    PointF last = line.Points[line.Points.Count - 1], px = ToPixel(last);
                    string s = last.Y.ToString(YValueFormat) + " " + line.LastValUnit;
                    // The label sits just right of the last point but is pulled back so it ends
                    // inside the plot's right edge.
                    g.DrawString(s, DefaultFont, Brushes.Black, Math.Min(px.X + 2, r.Right - g.MeasureString(s, DefaultFont).Width), px.Y - 14);
                }
            }
            g.ResetClip();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            RectangleF r = Plot;
            // The inverse of ToPixel, using the range from the last paint; for example, the mouse
            // at the plot's left edge gives X = XLeft.
            CurrentPoint = new PointF(MaxValue.XLeft + (e.X - r.Left) / r.Width * (MaxValue.XRight - MaxValue.XLeft),
                MaxValue.YBottom + (r.Bottom - e.Y) / r.Height * (MaxValue.YTop - MaxValue.YBottom));
            CurrentValue = CurrentPoint.Y;
        }
    }
}
