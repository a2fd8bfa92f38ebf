// Stand-in for the axes of ScottPlot 4 (ScottPlot.Renderable; not served for .NET Framework).
using System;
using System.Drawing;

namespace ScottPlot.Renderable
{
    public enum Edge { Left, Right, Bottom, Top }

    /// <summary>
    /// One axis: its edge, index (0 is the bottom X axis and the first left Y axis), limits,
    /// label and colour. Locked limits are kept by auto-axis and by panning and zooming.
    /// </summary>
    public class Axis
    {
        public Axis() { }

        public Axis(Edge edge, int axisIndex)
        {
            Edge = edge;
            AxisIndex = axisIndex;
        }

        public Edge Edge { get; set; }
        public int AxisIndex { get; set; }
        public double Min { get; set; } = -10;
        public double Max { get; set; } = 10;
        public bool IsDateTime { get; private set; }
        public bool IsLocked { get; private set; }
        public string LabelText { get; private set; }
        public System.Drawing.Color AxisColor { get; private set; } = System.Drawing.Color.Black;
        public float TickRotation { get; private set; }
        public int SizeLimit { get; private set; }
        public bool IsHorizontal => Edge == Edge.Bottom || Edge == Edge.Top;

        public void DateTimeFormat(bool enable) => IsDateTime = enable;
        public void Label(string label) => LabelText = label;
        public void TickLabelStyle(float rotation = 0) => TickRotation = rotation;
        public void SetSizeLimit(int min) => SizeLimit = min;
        public void Color(System.Drawing.Color color) => AxisColor = color;
        public void LockLimits(bool locked = true) => IsLocked = locked;

        /// <summary>
        /// The text of a tick: a date and time for a DateTime axis (values are OLE dates).
        /// </summary>
        internal string TickText(double value)
        {
            if (!IsDateTime) return value.ToString("G5");
            DateTime t = DateTime.FromOADate(Math.Max(Math.Min(value, 2958465), -657434));
            return Max - Min < 2 ? t.ToString("HH:mm:ss") : t.ToString("yyyy-MM-dd");
        }
    }
}
