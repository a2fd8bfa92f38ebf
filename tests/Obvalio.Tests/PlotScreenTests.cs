/*
 * Drives the plot screen inside a shown form, on history files written in the same GZip JSON form
 * that its Save Plot writes. OpenHistory clicks the Open button with the dialogs answered, then
 * takes the newest channel under the "" key. Further steps raise mouse events through reflection
 * or call the screen's handlers by name, and check the axes, crosshair, tooltip and lines, locks
 * and visibility. SavePlotWritesEachChannelAndTheFileOpensAgain saves every channel and reopens
 * one file, comparing the round trip.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brilerel.Component.Cls;
using DuiHelpers;
using Obvalio.Component.UC;
using Obvalio.Core;
using ScottPlot;
using ScottPlot.Plottable;
using Xunit;

namespace Obvalio.Tests
{
    /// <summary>
    /// 004's UC_ScottPlot as the program joins it (no live channels: nothing feeds them), on
    /// history files as its Save Plot writes them.
    /// </summary>
    public partial class ScreenTests
    {
        /// <summary>
        /// Canvas gives the screen's ScottPlot control, on which mouse events are raised and limits
        /// read.
        /// </summary>
        static FormsPlot Canvas(UC_ScottPlot view) => Find<FormsPlot>(view, "formsPlot1");

        /// <summary>
        /// The plot screen in a shown window, as in the program (Mono binds the channels' boxes to
        /// them only there), put back in its tab afterwards.
        /// </summary>
        sealed class PlotWindow : IDisposable
        {
            readonly Form window = new Form { Width = 1100, Height = 700 };
            readonly Control tab;
            /// <summary>
            /// Field initializers run before the constructor body, so View is already open in its
            /// tab when the constructor records its Parent.
            /// </summary>
            public readonly UC_ScottPlot View = Open<UC_ScottPlot>();

            public PlotWindow()
            {
                // The tab must be captured before the next line: adding View to the form moves it
                // out of the tab.
                tab = View.Parent;
                window.Controls.Add(View);
                window.Show();
            }

            public void Dispose()
            {
                // Returning View to the tab also removes it from the form, so disposing the form
                // leaves the screen alive for later tests.
                tab.Controls.Add(View);
                window.Dispose();
            }
        }

        static void Raise(Control control, string method, EventArgs e)
        {
            // Calls the protected On… method directly, so the control's handlers run as they would
            // for real mouse input.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// A history file as Save Plot writes it, in the program's Data folder: GZip of the JSON of
        /// a channel of 600 values a second apart, from an hour ago.
        /// </summary>
        static string HistoryFile(string name, Func<int, double> value)
        {
            // Six hundred points. MaxRenderIndex and the checks in the tests count on this.
            var channel = new BMbusPlotModel { Name = name, Index = 600, ArrayDataX = new double[600], ArrayDataY = new double[600] };
            for (int i = 0; i < 600; i++)
            {
                // X values are OLE Automation dates one second apart from an hour ago, so the 600
                // points span ten minutes.
                channel.ArrayDataX[i] = DateTime.Now.AddHours(-1).AddSeconds(i).ToOADate();
                channel.ArrayDataY[i] = value(i);
            }
            // The fixed prefix lets SavePlotWritesEachChannelAndTheFileOpensAgain tell these files
            // apart from the ones Save Plot writes.
            string path = Service.ProgramDir + "/Data/20250101000000000$$" + name + "_1.txt";
            Assert.True(DuiHelperFile.SaveFile(DuiHelperGZip.Compression(DuiHelperJson.ObjectToJson(channel)), path));
            return path;
        }

        /// <summary>
        /// Opens the file by 打开历史数据, as a user picks it, and gives its channel.
        /// </summary>
        static BMbusPlotModel OpenHistory(UC_ScottPlot view, string path)
        {
            // added last: the channel's check box
            Control.ControlCollection boxes = Find<FlowLayoutPanel>(view, "flp_Vis").Controls;
            // The wait ends when the new channel's check box is added after this count.
            int before = boxes.Count;
            // Dialogs answers the dialogs the open raises, with the path and then OK, and records
            // their texts in Seen.
            using (var dialogs = new Dialogs(Dialogs.File(path), Dialogs.Ok))
            {
                Find<ToolStrip>(view, "toolStrip1").Items["Btn_Open"].PerformClick();
                ShineBusLine.WaitFor(() => boxes.Count > before);
                Assert.Equal("打开文件成功!", dialogs.Seen.Last());
            }
            // The opened channel is appended to the list under the "" key.
            return view.dicTypePlotArray[""].Last();
        }

        /// <summary>
        /// Takes the prefix plus the last six digits of the current ticks, for example "Temp" +
        /// 123456 gives "Temp123456". Repeated runs then don't reopen an earlier file's channel
        /// name.
        /// </summary>
        static string Unique(string prefix) => prefix + DateTime.Now.Ticks % 1000000;

        [Fact]
        public void AHistoryFileOpensAsAChannelOnItsOwnAxis()
        {
            using (var window = new PlotWindow())
            {
                UC_ScottPlot view = window.View;
                BMbusPlotModel channel = OpenHistory(view, HistoryFile(Unique("Temp"), i => 3000 + 800 * Math.Sin(i / 100.0)));
                // The index is 599 because the last of 600 points is index 599.
                Assert.Equal(599, channel.SignalPlot.MaxRenderIndex);
                // The 5.99 is 599 / 100 from the value function.
                Assert.Equal(channel.ArrayDataY[599], 3000 + 800 * Math.Sin(5.99));
                // its axis shows its values: fitted before its radio button fixed it
                AxisLimits limits = Canvas(view).Plot.GetAxisLimits(0, channel.YAxis.AxisIndex);
                // From i = 0 to 599 the sine reaches both its peak near i = 157, at 3800, and its
                // trough near i = 471, at 2200. The fitted axis therefore ends at or beyond both.
                Assert.InRange(limits.YMin, 2000, 2200);
                Assert.True(limits.YMax > 3800);
                Assert.Equal(channel.Name, channel.YAxis.LabelText);
                Assert.Single(Find<FlowLayoutPanel>(view, "flp_fixedY").Controls.OfType<RadioButton>(), r => r.Name == channel.Name);
                Assert.Single(Find<FlowLayoutPanel>(view, "flp_Vis").Controls.OfType<CheckBox>(), c => c.Name == channel.Name && c.Checked);
            }
        }

        [Fact]
        public void TheCrosshairFollowsTheChosenChannelAndMarksTooltipsAndLines()
        {
            using (var window = new PlotWindow())
            {
                UC_ScottPlot view = window.View;
                BMbusPlotModel channel = OpenHistory(view, HistoryFile(Unique("Flow"), i => 50 + i % 10));
                RadioButton radio = Find<FlowLayoutPanel>(view, "flp_fixedY").Controls.OfType<RadioButton>().Single(r => r.Name == channel.Name);
                // Setting Checked to true when it is already true raises no event. Clearing it
                // first makes the screen's handler run.
                radio.Checked = false;
                radio.Checked = true;
                FormsPlot canvas = Canvas(view);
                Raise(canvas, "OnMouseEnter", EventArgs.Empty);
                // The move at (200, 150) is what places the crosshair. The next line then reads
                // the same point on the channel's Y axis.
                Raise(canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 200, 150, 0));
                var crosshair = (Crosshair)Field(view, "Crosshair");
                (double x, double y) = canvas.GetMouseCoordinates(0, channel.YAxis.AxisIndex);
                Assert.True(crosshair.IsVisible);
                Assert.Equal((x, y), (crosshair.X, crosshair.Y));
                Assert.Equal(channel.YAxis.AxisIndex, crosshair.YAxisIndex);
                // The Y label shows the crosshair's value to eight decimal places.
                Assert.Equal($"{y:0.00000000}", Find<ToolStrip>(view, "toolStrip1").Items["YCoordinateLabel"].Text);

                // the right-click menu's items
                Call(view, "AddToopTip", null, EventArgs.Empty);
                // The menu item's Tag picks the line: "v" gives a draggable vertical line and "h"
                // gives a horizontal line on the channel's axis.
                Call(view, "AddAssistantLine", new ToolStripMenuItem { Tag = "v" }, EventArgs.Empty);
                Call(view, "AddAssistantLine", new ToolStripMenuItem { Tag = "h" }, EventArgs.Empty);
                Tooltip tooltip = canvas.Plot.Plottables.OfType<Tooltip>().Last();
                Assert.Equal((x, y), (tooltip.X, tooltip.Y));
                // The tooltip label is the time of x to the millisecond, a comma, and y to two
                // decimals.
                Assert.Equal(DateTime.FromOADate(x).ToString("HH:mm:ss:fff") + "," + y.ToString("F2"), tooltip.Label);
                VLine vertical = canvas.Plot.Plottables.OfType<VLine>().Last();
                Assert.Equal(x, vertical.X);
                Assert.True(vertical.DragEnabled);
                HLine horizontal = canvas.Plot.Plottables.OfType<HLine>().Last();
                Assert.Equal(y, horizontal.Y);
                Assert.Equal(channel.YAxis.AxisIndex, horizontal.YAxisIndex);
                Assert.Equal(channel.SignalPlot.Color, horizontal.Color);

                Raise(canvas, "OnMouseLeave", EventArgs.Empty);
                Assert.False(crosshair.IsVisible);
            }
        }

        [Fact]
        public void AxisLocksHoldTheirAxesAndAHiddenChannelIsNotDrawn()
        {
            using (var window = new PlotWindow())
            {
                UC_ScottPlot view = window.View;
                BMbusPlotModel channel = OpenHistory(view, HistoryFile(Unique("Press"), i => i));
                FormsPlot canvas = Canvas(view);
                // Drags the mouse 60 px right and 40 px down with the left button held, then
                // returns how far the X axis minimum moved.
                double Drag()
                {
                    double before = canvas.Plot.GetAxisLimits().XMin;
                    Raise(canvas, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 300, 200, 0));
                    Raise(canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 360, 240, 0));
                    Raise(canvas, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 360, 240, 0));
                    return canvas.Plot.GetAxisLimits().XMin - before;
                }
                Find<CheckBox>(view, "cbLockHorizontal").Checked = true;
                Assert.True(canvas.Configuration.LockHorizontalAxis);
                // With the horizontal axis locked, the drag does not move X at all.
                Assert.Equal(0, Drag());
                Find<CheckBox>(view, "cbLockHorizontal").Checked = false;
                Find<CheckBox>(view, "cbLockVertical").Checked = true;
                Assert.True(canvas.Configuration.LockVerticalAxis);
                // With only Y locked, dragging right pans the view so that XMin falls.
                Assert.True(Drag() < 0);
                Find<CheckBox>(view, "cbLockVertical").Checked = false;

                CheckBox visible = Find<FlowLayoutPanel>(view, "flp_Vis").Controls.OfType<CheckBox>().Single(c => c.Name == channel.Name);
                Assert.True(visible.Checked);
                // Clearing the box hides the channel's signal plot as well as the model's flag.
                visible.Checked = false;
                Assert.False(channel.IsVis);
                Assert.False(channel.SignalPlot.IsVisible);
            }
        }

        [Fact]
        public void SavePlotWritesEachChannelAndTheFileOpensAgain()
        {
            using (var window = new PlotWindow())
            {
                UC_ScottPlot view = window.View;
                BMbusPlotModel channel = OpenHistory(view, HistoryFile(Unique("Level"), i => 10 - i * 0.01));
                // Taken a second early, so the write-time filter below keeps the saved files even
                // where file times round down.
                DateTime start = DateTime.Now.AddSeconds(-1);
                // the files it writes: named by the time, the key ("") and the channel
                using (var dialogs = new Dialogs(Dialogs.Ok))
                {
                    Call(view, "SavePlot", null, EventArgs.Empty);
                    ShineBusLine.WaitFor(() => dialogs.Seen.Contains("保存曲线成功!"));
                }
                // Keeps the files written since start and drops HistoryFile's own files by their
                // fixed prefix.
                string[] saved = Directory.GetFiles(Service.ProgramDir + "/Data", "*$$*.txt")
                    .Where(f => File.GetLastWriteTime(f) >= start && !Path.GetFileName(f).StartsWith("20250101")).ToArray();
                // A name such as "<time>$$Level123_1.txt" splits on '$' into time, "" and
                // "Level123_1.txt". Splitting that on '_' leaves "Level123", which must match a
                // channel name.
                Assert.Equal(view.dicTypePlotArray[""].Select(c => c.Name).OrderBy(n => n), saved.Select(f => Path.GetFileName(f).Split('$')[2].Split('_')[0]).OrderBy(n => n));

                // Reopening the file saved for this channel must give back the same name and
                // points, with 599 as the last index drawn.
                BMbusPlotModel reopened = OpenHistory(view, saved.Single(f => f.Contains("$$" + channel.Name + "_")));
                Assert.Equal(channel.Name, reopened.Name);
                Assert.Equal(channel.ArrayDataX, reopened.ArrayDataX);
                Assert.Equal(channel.ArrayDataY, reopened.ArrayDataY);
                Assert.Equal(599, reopened.SignalPlot.MaxRenderIndex);
            }
        }
    }
}
