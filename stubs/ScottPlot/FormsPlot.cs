// Stand-in for ScottPlot 4's FormsPlot control (ScottPlot.WinForms is not served): shows its Plot,
// pans with the left mouse button, zooms with the wheel (each unless that axis is locked), raises
// RightClicked on a right click and LeftClickedPlottable on a click on a tooltip.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ScottPlot.Plottable;

namespace ScottPlot
{
    /// <summary>
    /// Imitates ScottPlot's FormsPlot with fixed mouse behaviour and a Refresh that only queues a
    /// repaint.
    /// </summary>
    public class Configuration
    {
        public bool LockVerticalAxis { get; set; }
        public bool LockHorizontalAxis { get; set; }
    }

    public class FormsPlot : UserControl
    {
        private Point mouse, dragFrom;
        private bool dragging;

        public FormsPlot()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            RightClicked += DefaultRightClickEvent;
        }

        public Plot Plot { get; } = new Plot();
        public Configuration Configuration { get; } = new Configuration();
        public event EventHandler RightClicked;
        public event EventHandler LeftClickedPlottable;

        /// <summary>
        /// The right-click menu the control starts with: fit the axes.
        /// </summary>
        public void DefaultRightClickEvent(object sender, EventArgs e)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // The menu offers only Auto Axis, where ScottPlot's default right-click menu also has
            // items such as saving and copying the image.
            menu.Items.Add("Auto Axis", null, (s, a) => { Plot.AxisAuto(); Refresh(); });
            menu.Show(this, mouse);
        }

        /// <summary>
        /// Both arguments are ignored, and the plot is not drawn until the next paint, unlike
        /// ScottPlot, which renders on Refresh.
        /// </summary>
        public void Refresh(bool lowQuality = false, bool skipIfCurrentlyRendering = false)
        {
            Invalidate();
        }

        public (double x, double y) GetMouseCoordinates(int xAxisIndex = 0, int yAxisIndex = 0)
        {
            return Plot.ToCoordinates(mouse, xAxisIndex, yAxisIndex, Plot.DataArea(ClientRectangle));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Plot.Render(e.Graphics, ClientRectangle);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouse = e.Location;
            if (e.Button == MouseButtons.Left)
            {
                Tooltip hit = Plot.Plottables.OfType<Tooltip>().LastOrDefault(t => t.Bounds.Contains(e.Location));
                if (hit != null)
                    LeftClickedPlottable?.Invoke(hit, EventArgs.Empty);
                else
                {
                    dragging = true;
                    dragFrom = e.Location;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragging = false;
            if (e.Button == MouseButtons.Right)
                RightClicked?.Invoke(this, EventArgs.Empty);
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            mouse = e.Location;
            if (dragging)
            {
                RectangleF area = Plot.DataArea(ClientRectangle);
                Scale((e.X - dragFrom.X) / area.Width, (e.Y - dragFrom.Y) / area.Height, 1);
                dragFrom = e.Location;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            Scale(0, 0, e.Delta > 0 ? 0.85 : 1 / 0.85);
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Moves the unlocked axes by a share of their span (dx right, dy down) and scales them.
        /// </summary>
        private void Scale(double dx, double dy, double factor)
        {
            foreach (var axis in Plot.Axes.Where(a => !a.IsLocked && (a.IsHorizontal ? !Configuration.LockHorizontalAxis : !Configuration.LockVerticalAxis)))
            {
                double span = axis.Max - axis.Min, shift = (axis.IsHorizontal ? -dx : dy) * span;
                double mid = (axis.Min + axis.Max) / 2 + shift;
                axis.Min = mid - span * factor / 2;
                axis.Max = mid + span * factor / 2;
            }
            Plot.Clamp();
            Invalidate();
        }
    }
}
