// Stand-in for the enumerations of System.Windows.Forms.DataVisualization.Charting (MS Chart)
// that ChromatogramComponent uses; only the members it names. Mono's own copy of that
// library throws NotImplementedException, so 001 builds against this assembly (Charting) instead.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line, FastLine, Spline, Point }

    public enum MarkerStyle { None, Circle, Cross }

    public enum ChartDashStyle { Solid, Dash, Dot }

    public enum ChartValueType { Single }

    public enum IntervalAutoMode { VariableCount }

    public enum TickMarkStyle { InsideArea }

    public enum StartFromZero { Yes }

    public enum Docking { Top }

    public enum LegendCellColumnType { Text }

    public enum ChartImageFormat { Bmp }
}
