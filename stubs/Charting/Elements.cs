// Stand-in for the elements of System.Windows.Forms.DataVisualization.Charting (MS Chart) that
// ChromatogramComponent uses: named collections, chart areas and axes, series and data
// points, legends. Only the members 001 calls; Chart.cs draws them with System.Drawing.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public abstract class ChartNamedElement
    {
        internal Chart Chart;

        public string Name { get; set; } = "";

        internal void Invalidate()
        {
            if (Chart != null) Chart.Invalidate();
        }
    }

    /// <summary>Chart.ChartAreas, Series and Legends: a list that also finds its items by name.</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        private readonly Chart chart;

        internal ChartNamedElementCollection(Chart chart)
        {
            this.chart = chart;
        }

        public T this[string name]
        {
            get
            {
                T item = FindByName(name);
                if (item == null) throw new ArgumentException("No element named '" + name + "'.");
                return item;
            }
        }

        public T FindByName(string name)
        {
            foreach (T item in this)
                if (item.Name == name) return item;
            return null;
        }

        /// <summary>
        /// Names are not checked on insert, so an element with a name already in the collection is
        /// added beside it; MS Chart throws ArgumentException for a duplicate name.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
            chart.Invalidate();
        }

        protected override void SetItem(int index, T item)
        {
            item.Chart = chart;
            base.SetItem(index, item);
            chart.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            chart.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            chart.Invalidate();
        }
    }

    public class ElementPosition
    {
        public bool Auto { get; set; } = true;
        /// <summary>
        /// In this stub, setting X, Y, Width or Height leaves Auto true. In MS Chart, setting any
        /// of them turns Auto off.
        /// </summary>
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis(this);
            AxisY = new Axis(this);
        }

        public ChartArea(string name) : this()
        {
            Name = name;
        }

        public ElementPosition Position { get; } = new ElementPosition();
        public Axis AxisX { get; }
        public Axis AxisY { get; }
        /// <summary>The rectangle the series were last drawn in (pixels).</summary>
        internal RectangleF PlotRect;
    }

    public class LabelStyle
    {
        public string Format { get; set; } = "";
        public bool IsEndLabelVisible { get; set; } = true;
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
        public Color LineColor { get; set; } = Color.Black;
    }

    public class TickMark
    {
        public TickMarkStyle TickMarkStyle { get; set; }
    }

    public class AxisScaleBreakStyle
    {
        public StartFromZero StartFromZero { get; set; }
    }

    public class Axis
    {
        private readonly ChartArea area;
        private double minimum = double.NaN, maximum = double.NaN, interval = double.NaN;

        internal Axis(ChartArea area)
        {
            this.area = area;
        }

        /// <summary>NaN: taken from the data.</summary>
        public double Minimum { get { return minimum; } set { minimum = value; area.Invalidate(); } }
        /// <summary>NaN: taken from the data.</summary>
        public double Maximum { get { return maximum; } set { maximum = value; area.Invalidate(); } }
        /// <summary>NaN or 0: a round step giving about eight grid lines.</summary>
        public double Interval { get { return interval; } set { interval = value; area.Invalidate(); } }
        /// <summary>
        /// Crossing starts at 0 here; in MS Chart it starts at NaN (automatic). Setting Crossing,
        /// or any plain auto-property of this class, does not call Invalidate, so the chart is not
        /// redrawn. MS Chart redraws after such changes.
        /// </summary>
        public double Crossing { get; set; }
        public string Title { get; set; } = "";
        public Font TitleFont { get; set; }
        public StringAlignment TitleAlignment { get; set; } = StringAlignment.Center;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();
        public TickMark MajorTickMark { get; } = new TickMark();
        public AxisScaleBreakStyle ScaleBreakStyle { get; } = new AxisScaleBreakStyle();
        public IntervalAutoMode IntervalAutoMode { get; set; }

        /// <summary>The range and step used at the last drawing.</summary>
        internal double ViewMin = 0, ViewMax = 1, ViewInterval = 1;

        internal bool IsX
        {
            get { return this == area.AxisX; }
        }

        /// <summary>Axis value under a pixel position of the chart (x for AxisX, y for AxisY).</summary>
        public double PixelPositionToValue(double position)
        {
            if (area.Chart != null) area.Chart.EnsureLayout();
            RectangleF r = area.PlotRect;
            if (IsX)
                return r.Width <= 0 ? ViewMin : ViewMin + (position - r.Left) / r.Width * (ViewMax - ViewMin);
            return r.Height <= 0 ? ViewMin : ViewMax - (position - r.Top) / r.Height * (ViewMax - ViewMin);
        }

        internal float ValueToPixel(double value)
        {
            RectangleF r = area.PlotRect;
            double span = ViewMax - ViewMin;
            if (span == 0) span = 1;
            if (IsX)
                return (float)(r.Left + (value - ViewMin) / span * r.Width);
            return (float)(r.Bottom - (value - ViewMin) / span * r.Height);
        }

        /// <summary>A tick label: "{0.0}" and "0.0" are both number formats.</summary>
        internal string FormatValue(double value)
        {
            string format = LabelStyle.Format.Trim('{', '}');
            if (format.StartsWith("0:")) format = format.Substring(2);
            return value.ToString(format.Length > 0 ? format : "G6", CultureInfo.CurrentCulture);
        }
    }

    public class DataPoint
    {
        public DataPoint()
        {
        }

        /// <summary>yValues: one or more Y values separated by commas.</summary>
        public DataPoint(double xValue, string yValues)
        {
            XValue = xValue;
            string[] parts = yValues.Split(',');
            YValues = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                YValues[i] = double.Parse(parts[i], CultureInfo.CurrentCulture);
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[] { 0 };
        public string Label { get; set; } = "";
        public string AxisLabel { get; set; } = "";
        public Color LabelForeColor { get; set; } = Color.Black;
        public Color LabelBackColor { get; set; } = Color.Empty;
        /// <summary>None: the series' marker.</summary>
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 5;
        /// <summary>Empty: the series' colour.</summary>
        public Color MarkerColor { get; set; } = Color.Empty;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        public int AddXY(object xValue, params object[] yValue)
        {
            DataPoint point = new DataPoint();
            point.XValue = Convert.ToDouble(xValue, CultureInfo.CurrentCulture);
            point.YValues = new double[yValue.Length];
            for (int i = 0; i < yValue.Length; i++)
                point.YValues[i] = Convert.ToDouble(yValue[i], CultureInfo.CurrentCulture);
            Add(point);
            return Count - 1;
        }

        /// <summary>The first point whose X ("X") or first Y ("Y", "Y1") equals the value, or null.</summary>
        public DataPoint FindByValue(double valueToFind, string useValue)
        {
            bool useX = useValue == "X";
            foreach (DataPoint p in this)
                if ((useX ? p.XValue : p.YValues[0]) == valueToFind) return p;
            return null;
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            series.Invalidate();
        }

        protected override void SetItem(int index, DataPoint item)
        {
            base.SetItem(index, item);
            series.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            series.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            series.Invalidate();
        }
    }

    public class Series : ChartNamedElement
    {
        public Series()
        {
            Points = new DataPointCollection(this);
        }

        public Series(string name) : this()
        {
            Name = name;
        }

        /// <summary>
        /// ChartType defaults to Line, the first member of this stub's enum. MS Chart defaults to
        /// Column.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        /// <summary>Empty: steel blue.</summary>
        public Color Color { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;
        public MarkerStyle MarkerStyle { get; set; }
        /// <summary>All series are drawn in the chart's first area.</summary>
        public string ChartArea { get; set; } = "";
        public string Legend { get; set; } = "";
        public ChartValueType YValueType { get; set; }
        public DataPointCollection Points { get; }
    }

    public class LegendCellColumn
    {
        public string Text { get; set; } = "";
        public LegendCellColumnType ColumnType { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
    }

    public class LegendCellColumnCollection : Collection<LegendCellColumn>
    {
    }

    /// <summary>Drawn as the text of its cell columns, docked at the top of the chart.</summary>
    public class Legend : ChartNamedElement
    {
        public Legend()
        {
        }

        public Legend(string name)
        {
            Name = name;
        }

        public bool Enabled { get; set; } = true;
        public string DockedToChartArea { get; set; } = "";
        public bool IsDockedInsideChartArea { get; set; } = true;
        /// <summary>
        /// Docking defaults to Top, the only member of this stub's enum. MS Chart docks a legend on
        /// the right by default.
        /// </summary>
        public Docking Docking { get; set; }
        public StringAlignment Alignment { get; set; }
        public int TextWrapThreshold { get; set; } = 25;
        public LegendCellColumnCollection CellColumns { get; } = new LegendCellColumnCollection();
    }
}
