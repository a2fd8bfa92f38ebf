/*
 * Holds the data and display state for one plotted signal series in ScottPlot: a name, an index, a
 * uint ID and a timestamp, two preallocated X/Y sample buffers, optional history lists, Y-axis
 * settings, and references to the SignalPlotXY and Tooltip drawn for it. The IsVis setter passes
 * visibility on to SignalPlot when one is attached. RaisePropertyChanged notifies subscribers, and
 * any exception a handler throws is logged rather than passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ScottPlot;
using ScottPlot.Plottable;

namespace Brilerel.Component.Cls
{
    public class BMbusPlotModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so the null check and the call use the same
        /// subscriber list. Handler exceptions go to the error log under LogType.DeviceConnect.
        /// </summary>
        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                PropertyChangedEventHandler d = this.PropertyChanged;
                if (d != null)
                {
                    d(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception e)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(e, DuiHelpers.LogType.DeviceConnect, 1);
            }
        }

        /// <summary>
        /// This delegate is static, so every instance shares it. Nothing in this class invokes it.
        /// </summary>
        public static Action<bool> OnActionVisiblie;
        private DateTime getDateTime = new DateTime();

        public DateTime GetDateTime
        {
            get => this.getDateTime;
            set { this.getDateTime = value; }
        }
        public string Name { get; set; }
        public int Index { get; set; }
        public uint ID { get; set; }
        /// <summary>
        /// Each instance allocates both arrays at this length when it is constructed: 2,000,000 × 8
        /// bytes, about 16 MB per array and 32 MB per instance.
        /// </summary>
        private const int arraySize = 2000000;
        public double[] ArrayDataX { get; set; } = new double[arraySize];
        public double[] ArrayDataY { get; set; } = new double[arraySize];

        /// <summary>
        /// Both history lists start as null and this class never creates them, so readers must
        /// check for null.
        /// </summary>
        private List<double[]> listHistoryYPoint;

        public List<double[]> ListHistoryYPoints
        {
            get => this.listHistoryYPoint;
            set { this.listHistoryYPoint = value; }
        }

        private List<double[]> listHistoryXPoint;

        public List<double[]> ListHistoryXPoints
        {
            get => this.listHistoryXPoint;
            set { this.listHistoryXPoint = value; }
        }
        public ScottPlot.Renderable.Axis YAxis { get; set; } = null;

        private bool isFixY = true;
        public bool IsFixY
        {
            get => this.isFixY;
            set { this.isFixY = value; }
        }
        public double YMax { get; set; } = 0;
        private bool isVis = true;
        public bool IsVis
        {
            get => this.isVis;
            // Visibility is copied only when this property is set. A SignalPlot assigned
            // afterwards does not pick up the stored value.
            set
            {
                this.isVis = value;
                if (this.SignalPlot != null)
                {
                    this.SignalPlot.IsVisible = value;
                }
            }
        }
        /// <summary>
        /// SignalPlot and Tooltip stay null until a caller assigns them.
        /// </summary>
        public SignalPlotXY SignalPlot { get; set; } = null;
        public Tooltip Tooltip { get; set; } = null;
        public bool CheckAssistantLine { get; set; }
    }
}
