/*
 * Wraps a ScottPlot FormsPlot to show channel signals against a date-time X axis. Each channel is
 * a BMbusPlotModel stored in dicTypePlotArray under a file key (every shown caller uses "").
 * AddNewPlot gives each channel a signal plot and, after the first, its own left Y axis, plus a
 * radio button and a check box data-bound to the model's IsFixY and IsVis. Selecting a radio
 * button makes that channel current, which the crosshair, the toolbar read-out and horizontal
 * guide lines then follow. The right-click menu adds tooltips and guide lines or saves every model
 * as compressed JSON, and the open button loads one file back as a new channel.
 */
using DuiHelpers;
using Obvalio.Core;
using Brilerel.Component.Cls;
using ScottPlot;
using ScottPlot.Plottable;
using Renderable = ScottPlot.Renderable;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obvalio.Component.UC
{
    public partial class UC_ScottPlot : UserControl
    {
        public UC_ScottPlot(int paraCount)
        {
            // ParaCount is set before InitializeComponent because innitialUI, called at the end,
            // creates that many channels.
            ParaCount = paraCount;
            InitializeComponent();
            // The crosshair must exist before the MouseLeave handler runs below, since that
            // handler hides it and resets the read-out labels to "--".
            Crosshair = formsPlot1.Plot.AddCrosshair(0, 0);
            // X values are OLE Automation dates, so the crosshair's vertical-line label converts
            // them back to a date with milliseconds.
            Crosshair.VerticalLine.PositionFormatter = (pos) => DateTime.FromOADate(pos).ToString("yyyy-MM-dd HH:mm:ss:fff");
            this.formsPlot1_MouseLeave(null, null);

            formsPlot1.Plot.XAxis.DateTimeFormat(true);
            formsPlot1.Plot.XAxis.DateTimeFormat(true);
            formsPlot1.Plot.XAxis.Label("Date and Time");
            // Swaps the library's built-in right-click menu for CustomRightClickEvent.
            formsPlot1.RightClicked -= formsPlot1.DefaultRightClickEvent;
            formsPlot1.RightClicked += CustomRightClickEvent;

            formsPlot1.Plot.XAxis.TickLabelStyle(rotation: 45);
            formsPlot1.Plot.XAxis.SetSizeLimit(10);
            formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
            // DoubleBuffered is a protected Control property, so it is set through reflection to
            // reduce flicker while the plot redraws.
            formsPlot1.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(formsPlot1, true, null);
            innitialUI();
            // FixedYcheckBox_CheckedChanged ignores every change until this flag is true, so
            // CheckedChanged events raised while the initial channels are built do nothing.
            innitial = true;
        }
        public int ParaCount { get; set; }
        #region  Member
        /// <summary>
        /// Number of the next Y axis to create. A plot keeps index 0 for its primary left axis and
        /// index 1 for its built-in right axis, so added axes start at 2. ClearPlot sets it back to
        /// 2.
        /// </summary>
        private bool isOPen = false;
        public static Action<string, bool> OnchangLocked;
        /// <summary>
        /// Channels grouped by file key. The first model in a group uses the primary Y axis, and
        /// each later one gets its own axis.
        /// </summary>
        public Dictionary<string, List<BMbusPlotModel>> dicTypePlotArray = new Dictionary<string, List<BMbusPlotModel>>();
        private int currentCurssorY = 0;
        /// <summary>
        /// Passed as the X-axis index when mouse coordinates are read. The shown code never assigns
        /// it, so it stays 0.
        /// </summary>
        private int currentCurssorX = 0;
        readonly Crosshair Crosshair;
        /// <summary>
        /// Counts clicks on tooltips. On the second click the clicked tooltip is removed and the
        /// count starts again.
        /// </summary>
        private int Clicks = 0;
        /// <summary>
        /// Set false by AddNewPlot and the stop button, true by the read button. timer1_Tick only
        /// refreshes while it is false.
        /// </summary>
        bool IsReading = true;
        private int YAxisIndex = 2;
        /// <summary>
        /// Channel picked through its radio button. The mouse read-out, the crosshair's Y axis and
        /// horizontal guide lines all use its Y axis.
        /// </summary>
        private BMbusPlotModel CurrentCheckModel = null;
        private bool innitial = false;
        #endregion
        #region method
        void innitialUI()
        {
            // Style and palette are taken by position from the library's built-in lists.
            formsPlot1.Plot.Style(ScottPlot.Style.GetStyles()[12]);
            formsPlot1.Plot.Palette = Palette.GetPalettes()[0];
            for (int i = 0; i < ParaCount; i++)
            {
                // Initial channels have no file data and are named CH1, CH2 and so on. All of them
                // go under the empty file key with ID 0.
                AddNewPlot(null, "", string.Format("CH{0}", i + 1), 0);
            }
        }
        private void formsPlot1_MouseMoved_1(object sender, MouseEventArgs e)
        {
            try
            {
                (double mouseCoordX, double mouseCoordY) = this.formsPlot1.GetMouseCoordinates(currentCurssorX, CurrentCheckModel.YAxis.AxisIndex);
                XPixelLabel.Text = $"{e.X:0.000}";
                YPixelLabel.Text = $"{e.Y:0.000}";
                XCoordinateLabel.Text = Crosshair.VerticalLine.DateTime.ToString("yyyy/MM/dd HH:mm:ss:fff");
                YCoordinateLabel.Text = $"{mouseCoordY:0.00000000}";
                Crosshair.X = mouseCoordX;
                Crosshair.Y = mouseCoordY;
                // A low-quality refresh that skips frames while a render is still running keeps
                // mouse tracking responsive.
                formsPlot1.Refresh(lowQuality: true, skipIfCurrentlyRendering: true);
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
            }
        }
        private void formsPlot1_MouseEnter(object sender, EventArgs e)
        {
            // CurrentCheckModel can be null here because no channel has been selected yet, so it
            // is checked first.
            Crosshair.IsVisible = true;

            if (CurrentCheckModel != null)
                Console.WriteLine(CurrentCheckModel.SignalPlot.OffsetX);
        }
        private void formsPlot1_MouseLeave(object sender, EventArgs e)
        {
            XPixelLabel.Text = "--";
            YPixelLabel.Text = "--";
            XCoordinateLabel.Text = "--";
            YCoordinateLabel.Text = "--";
            Crosshair.IsVisible = false;
            // A full-quality refresh is needed so the crosshair really disappears once the mouse
            // has left.
            formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
        }

        private void CustomRightClickEvent(object sender, EventArgs e)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripMenuItem("AddToopTip", image: null, onClick: AddToopTip));
            // Both guide-line items share one handler. It reads the Tag to choose "v" for vertical
            // or anything else for horizontal.
            menu.Items.Add(new ToolStripMenuItem("AddVerticalLine", image: null, onClick: AddAssistantLine) { Tag = "v" });
            menu.Items.Add(new ToolStripMenuItem("AddHorizontaLine", image: null, onClick: AddAssistantLine) { Tag = "h" });
            menu.Items.Add(new ToolStripMenuItem("Save Plot", image: null, onClick: SavePlot));
            menu.Show(System.Windows.Forms.Cursor.Position);
        }

        private void AddToopTip(object sender, EventArgs e)
        {
            // The tooltip goes at the crosshair position, which is the last mouse point over the
            // plot before the menu opened. Its label shows the time of day and Y with two
            // decimals.
            var tooltip = formsPlot1.Plot.AddTooltip("0", Crosshair.X, Crosshair.Y);
            tooltip.Label = Crosshair.VerticalLine.DateTime.ToString("HH:mm:ss:fff") + "," + Crosshair.Y.ToString("F2");
        }
        private void FormsPlot1_LeftClickedPlottable(object sender, EventArgs e)
        {
            // Only clicks on tooltips count, and other plottables are ignored. The counter is
            // shared by all tooltips, so the two clicks may land on different ones.
            var tooltip = sender as Tooltip;
            if (tooltip != null)
            {
                Clicks++;
                if (Clicks == 2)
                {
                    formsPlot1.Plot.Remove(tooltip);
                    formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
                    Clicks = 0;
                }
            }
        }
        private void AddSine(object sender, EventArgs e)
        {
            isOPen = true;
        }
        private void AddNewPlot(BMbusPlotModel bMbusPlotModel, string Filename, string SgName, uint ID)
        {
            try
            {
                IsReading = false;
                lb_Status.Text = "";
                // When no model is passed, an empty model is created from the signal name and ID
                // with Index 0.
                var plotModel = bMbusPlotModel
                ?? new BMbusPlotModel
                {
                    Name = SgName,
                    Index = 0,
                    ID = ID
                };
                if (!dicTypePlotArray.ContainsKey(Filename))
                    dicTypePlotArray.Add(Filename, new List<BMbusPlotModel>());
                dicTypePlotArray[Filename].Add(plotModel);
                var TimeOffset = TimeSpan.FromSeconds(1);
                // The signal plot holds the model's X and Y arrays directly. MaxRenderIndex limits
                // how many points are drawn.
                plotModel.SignalPlot = formsPlot1.Plot.AddSignalXY(valuesX: plotModel.ArrayDataX, valuesY: plotModel.ArrayDataY);
                // Shifts the signal by one millisecond in OLE date units. 1 s gives 1000 ms, times
                // 0.001 is 1 ms, divided by 86,400,000 ms per day gives about 1.16e-8 days.
                plotModel.SignalPlot.OffsetX = (0.001 * TimeOffset.TotalMilliseconds) / TimeSpan.FromDays(1).TotalMilliseconds;
                // An X value of 0 in the first slot means no time stamp has been set yet. Points
                // up to Index are then drawn and the first X is stamped with the current time.
                if (plotModel.ArrayDataX[0] == 0)
                {
                    plotModel.SignalPlot.MaxRenderIndex = plotModel.Index;
                    plotModel.ArrayDataX[0] = DateTime.Now.ToOADate();
                }
                else
                {
                    // For loaded data the last drawn point is Index - 1, and it never goes below
                    // 0. For example, Index 5 draws through point 4, and Index 0 draws only point
                    // 0.
                    if (plotModel.Index - 1 < 0)
                        plotModel.SignalPlot.MaxRenderIndex = 0;
                    else
                        plotModel.SignalPlot.MaxRenderIndex = plotModel.Index - 1;
                }
                plotModel.SignalPlot.IsVisible = true;
                // A second or later channel in the same file group gets a new left axis labelled
                // with its name. The axis number also picks its colour, so the signal and the axis
                // match.
                if (dicTypePlotArray[Filename].Count > 1)
                {
                    plotModel.YAxis = formsPlot1.Plot.AddAxis(Renderable.Edge.Left, YAxisIndex);
                    plotModel.YAxis.Label(SgName);
                    plotModel.SignalPlot.YAxisIndex = YAxisIndex;
                    Color color = HelperListView.ColorList[YAxisIndex];
                    plotModel.SignalPlot.Color = color;
                    plotModel.YAxis.Color(color);
                    YAxisIndex++;
                }
                else
                {
                    // The first channel of a group takes over the primary axis and colour 0.
                    if (dicTypePlotArray[Filename].Count == 1)
                    {
                        plotModel.SignalPlot.YAxisIndex = 0;
                        plotModel.YAxis = formsPlot1.Plot.YAxis;
                        formsPlot1.Plot.YAxis.Label(SgName);
                        Color color = HelperListView.ColorList[0];
                        plotModel.SignalPlot.Color = color;
                        plotModel.YAxis.Color(color);
                    }
                }
                // The auto-axis handler is called here, before the channel's radio button fixes its
                // Y axis (a fixed axis keeps its limits), so that the new axis gets the same limits
                // as the others when cbAutoAxis is unchecked.
                cbAutoAxis_CheckedChanged(cbAutoAxis, new EventArgs());
                // The radio button and the check box are both named after the signal.
                // FixedYcheckBox_CheckedChanged finds the model through the radio button's data
                // binding, so two signals with the same name stay apart.
                var fixedYcheckBox = new RadioButton
                {
                    Name = SgName,
                    Text = SgName,
                    AutoSize = true,
                    Tag =""

                };
                // The handler is attached before the binding so that binding-driven Checked
                // changes also reach it. Those changes are still ignored until innitial is true.
                fixedYcheckBox.CheckedChanged += FixedYcheckBox_CheckedChanged;
                //dataBinding
                fixedYcheckBox.DataBindings.Add(new Binding(propertyName: "Checked", dataSource: plotModel, dataMember: "IsFixY", formattingEnabled: true, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                flp_fixedY.Controls.Add(fixedYcheckBox);

                var VischeckBox = new CheckBox
                {
                    Name = SgName,
                    Text = SgName,
                    AutoSize = true,
                    Tag = "".ToString()

                };
                // The check box's Checked is bound to the model's IsVis, so toggling it updates
                // the model right away. The handler below only redraws.
                VischeckBox.DataBindings.Add(new Binding(propertyName: "Checked", dataSource: plotModel, dataMember: "IsVis", formattingEnabled: true, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                flp_Vis.Controls.Add(VischeckBox);

                //IsVis
                VischeckBox.CheckedChanged += VisiblecheckBox_CheckedChanged;

                formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
            }
        }

        private void FixedYcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only channels under the empty key can be selected, and only after construction has
            // finished.
            if (innitial && dicTypePlotArray.ContainsKey(""))
            {
                var radioBtn = sender as RadioButton;
                // The model is matched by reference to the binding's data source, not by name,
                // because names can repeat.
                var plotModel = dicTypePlotArray[""].Find(o => ReferenceEquals(o, radioBtn.DataBindings["Checked"].DataSource));
                if (plotModel != null)
                {
                    CurrentCheckModel = plotModel;
                    Crosshair.XAxisIndex = 0;
                    // Moves the crosshair onto the selected channel's Y axis, so the mouse
                    // read-out shows values in that channel's units.
                    Crosshair.YAxisIndex = CurrentCheckModel.YAxis.AxisIndex;

                    for (int i = 0; i < dicTypePlotArray[""].Count; i++)
                    {
                        // Locks or unlocks the selected channel's axis limits to match its IsFixY.
                        plotModel.YAxis.LockLimits(plotModel.IsFixY);

                    }
                }
            }

        }
        private void AddAssistantLine(object sender, EventArgs e)
        {
            var asisstantLine = sender as ToolStripMenuItem;
            if (asisstantLine.Tag != null)
            {
                if (asisstantLine.Tag.ToString() == "v")
                {
                    // The vertical line starts at the crosshair's X on the date-time axis. It is
                    // draggable, and its label shows the date formatted like the crosshair's.
                    var verticalLine = formsPlot1.Plot.AddVerticalLine(x: Crosshair.X, color: null, lineWidth: 1f, lineStyle: LineStyle.Solid);
                    verticalLine.DragEnabled = true;
                    verticalLine.Color = Color.Black;
                    verticalLine.LineStyle = LineStyle.Dash;
                    verticalLine.PositionLabel = true;
                    verticalLine.PositionLabelOppositeAxis = true;
                    verticalLine.PositionFormatter = c => DateTime.FromOADate(c).ToString("yyyy-MM-dd HH:mm:ss:fff");
                    verticalLine.XAxisIndex = 0;
                 
                }
                else
                {
                    // A horizontal line needs a current channel. Without one nothing is added.
                    if (dicTypePlotArray.ContainsKey(""))
                    {
                        var names = dicTypePlotArray[""].Select(m => m.Name);
                        if (names != null && names.ToList().Count > 0 && CurrentCheckModel != null)
                        {
                            int selectIndex = CurrentCheckModel.YAxis.AxisIndex;
                            var horizontallyLine = formsPlot1.Plot.AddHorizontalLine(Crosshair.Y, color: null, lineWidth: 1f, lineStyle: LineStyle.Solid);
                            horizontallyLine.DragEnabled = true;
                            // The line takes the colour and Y axis of the selected channel, so its
                            // position is read in that channel's units.
                            horizontallyLine.Color = HelperListView.ColorList[selectIndex];
                            horizontallyLine.LineStyle = LineStyle.Dash;
                            horizontallyLine.PositionLabel = true;
                            horizontallyLine.PositionLabelOppositeAxis = false;
                            horizontallyLine.YAxisIndex = selectIndex;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// find tag all basicObject and remove
        /// </summary>
        /// <param name="container"></param>
        private void EnumControls(Control container, string tag)
        {
            // This loop walks a copy of the collection and removes controls from the original. It then recurses
            // into every child, looking for check boxes whose Tag equals the given tag.
            foreach (Control ctrl in container.Controls.Cast<Control>().ToList())
            {
                if (ctrl is CheckBox)
                {
                    var c = ctrl as CheckBox;
                    // The check boxes from the designer have no Tag, so with tag "" only the
                    // channel check boxes created in AddNewPlot match.
                    if (c.Name != "cbAutoAxis" && ctrl.Tag != null)
                    {
                        if (ctrl.Tag.ToString() == tag)
                        {
                            container.Controls.Remove(ctrl);
                        }
                    }
                }
                if (container.Controls.Count > 0)
                {
                    EnumControls(ctrl, tag);
                }
            }
        }
        private void VisiblecheckBox_CheckedChanged(object sender, EventArgs e)
        {
            formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
        }
        /// <summary>
        /// Resets the plot to having no channels. Signal plots and added axes are removed, and the
        /// primary axis label and colour are reset.
        /// </summary>
        private void ClearPlot(object sender, EventArgs e)
        {
            try
            {
                YAxisIndex = 2;
                // Only SignalPlotXY plottables are removed. The crosshair, tooltips and guide
                // lines stay.
                formsPlot1.Plot.Clear(typeof(SignalPlotXY));
                if (dicTypePlotArray.ContainsKey(""))
                {
                    EnumControls(this, "");

                    foreach (var item in dicTypePlotArray[""])
                    {
                        // Added axes are removed from the plot. The primary axis, index 0, cannot
                        // be removed, so it is reset instead.
                        if (item.YAxis.AxisIndex != 0)
                        {
                            formsPlot1.Plot.RemoveAxis(item.YAxis);
                        }
                        else
                        {
                            item.YAxis.Label("");
                            item.YAxis.Color(Color.Black);
                            YAxisIndex = 2;
                        }
                    }
                }
                Refresh();
                formsPlot1.Plot.AxisAuto();
                formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
                // The dictionary is cleared last, because the loop above needs each model's YAxis.
                dicTypePlotArray.Clear();
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
            }
        }

        private void ReceivedMessage(object obj)
        {
            try
            {
                if (IsReading == false)
                {
                    // The work runs on a thread-pool task. Exceptions there are logged by the
                    // inner catch, since they would not reach the outer one.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            if (dicTypePlotArray != null)
                            {
                                if (dicTypePlotArray.ContainsKey(""))
                                {
                                    List<BMbusPlotModel> selectChanel = dicTypePlotArray[""].FindAll(o => o.ID == 0);
                                    if (selectChanel != null && selectChanel.Count > 0)
                                    {
                                    }

                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            ex.WriteErrorLog();
                        }
                    });

                }
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
            }
        }
        private void SavePlot(object sender, EventArgs e)
        {

            lb_Status.Text = "保存数据中...";
            SaveHistory();
        }


        /// <summary>
        /// 保存到本地
        /// </summary>
        private void SaveHistory()
        {
            // Saving runs on a background task. The continuation reports success through
            // HelperWin.UpdateUI so the label changes on the UI thread.
            Task.Factory.StartNew<bool>(() =>
            {
                bool state = false;
                string strTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                foreach (var item in dicTypePlotArray)
                {
                    int mark = 0;
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        // mark starts again at 1 for each file key, so names in one group are
                        // numbered 1, 2 and so on.
                        mark++;
                        // Each model is turned into JSON, GZip-compressed and written as
                        // <time>$<key>$<name>_<mark>.txt in the Data folder. For example, CH1
                        // under key "" becomes <time>$$CH1_1.txt. Btn_Open_Click splits on '$'.
                        state = DuiHelperFile.SaveFile(DuiHelperGZip.Compression(DuiHelperJson.ObjectToJson(item.Value[i])),
                            string.Format(@"{0}\Data\{1}${2}${3}_{4}.txt", Service.ProgramDir, DateTime.Now.ToString("yyyyMMddHHmmssfff"), item.Key, item.Value[i].Name, mark));
                    }

                }
                return state;
            }).ContinueWith(t =>
            {
                // If the returned state is false, no message is shown and the status label keeps
                // its "saving" text.
                if (t.Result)
                {
                    HelperWin.UpdateUI(this, () =>
                    {

                        lb_Status.Text = "保存数据成功!";
                    });
                    HelperWin.ShowMessage("保存曲线成功!");
                }
            });

        }

        private void cbAutoAxis_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs only while the box is unchecked. The plot is fitted first, and then every
                // axis up to YAxisIndex has its X max and Y max changed.
                if (!cbAutoAxis.Checked)
                {
                    formsPlot1.Plot.AxisAuto();
                    for (int i = 0; i < YAxisIndex; i++)
                    {
                        if (YAxisIndex == 1)
                        {

                        }
                        else
                        {
                            var limit = formsPlot1.Plot.GetAxisLimits(0, i);
                            // Null minimums leave the lower limits as they are. The Y maximum gets
                            // 1000 of headroom, so an axis fitted to a Y max of 50 ends at 1050.
                            formsPlot1.Plot.SetAxisLimits(null, limit.XMax, null, limit.YMax + 1000, 0, i);
                            formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
                        }
                    }
                }
            }
            catch (Exception ex)
            { ex.WriteErrorLog(); }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (IsReading == false)
            {
                // Redraws only while reading is stopped and channels exist under the empty key.
                if (dicTypePlotArray.ContainsKey("")&& dicTypePlotArray.Count>0)
                    formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
            }

        }

        private void txt_interval_TextChanged(object sender, EventArgs e)
        {
            var textbox = sender as TextBox;
            if (CurrentCheckModel != null)
            {
                // An empty box or a lone minus sign is an unfinished number, so it returns without
                // showing a status message.
                if (textbox.Text == "" || textbox.Text == "-") return;
                try
                {
                    double.Parse(textbox.Text);
                }
                catch
                {
                    lb_Status.Text = "请不要输入非数字字符";
                    return;
                }
                formsPlot1.Plot.SetOuterViewLimits(0, 50, -1, 1, 0, 0);
                var setV = double.TryParse(textbox.Text, out var data);
            }
        }

        private void cbLockVertical_CheckedChanged(object sender, EventArgs e)
        {
            // With this lock set, mouse panning and zooming leave the vertical axis unchanged. The
            // horizontal lock below does the same for the other axis.
            formsPlot1.Configuration.LockVerticalAxis = cbLockVertical.Checked;
        }

        private void cbLockHorizontal_CheckedChanged(object sender, EventArgs e)
        {
            formsPlot1.Configuration.LockHorizontalAxis = cbLockHorizontal.Checked;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Makes both axes use the same units per pixel, keeping the smaller of the two scales.
            formsPlot1.Plot.AxisScaleLock(cbEqualAxes.Checked, ScottPlot.EqualScaleMode.PreserveSmallest);
            formsPlot1.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
        }

        private void Btn_Open_Click(object sender, EventArgs e)
        {
            try
            {
                var btn = (ToolStripButton)sender;
                // The open, read and stop buttons share this handler, and the button's Name
                // decides what happens.
                switch (btn.Name)
                {
                    case "Btn_Open":
                        lb_Status.Text = "打开数据中...";
                        var fileDialog = new OpenFileDialog();
                        fileDialog.InitialDirectory = Service.ProgramDir + "\\Data";
                        fileDialog.Filter = "txt文件|*.txt";
                        fileDialog.FileName = "txt文件";
                        fileDialog.Title = "选择要打开的文件...";
                        if (fileDialog.ShowDialog() == DialogResult.OK)
                        {
                            var regexE = fileDialog.FileName.Split('$');
                            if (!String.IsNullOrEmpty(fileDialog.FileName) && regexE.Length > 0)
                            {
                                this.Cursor = Cursors.WaitCursor;
                                // The file is read, decompressed and deserialized off the UI
                                // thread. The continuation goes back to the UI thread through
                                // HelperWin.UpdateUI before it touches the cursor or the plot.
                                Task.Factory.StartNew(() =>
                                {
                                    var tempBytes = DuiHelperFile.FileToByte(fileDialog.FileName);
                                    var value = DuiHelperGZip.DecompressionToString(tempBytes);
                                    var plotModel = DuiHelperJson.JsonToObject<BMbusPlotModel>(value);
                                    return plotModel;
                                }).ContinueWith(t =>
                                {
                                    HelperWin.UpdateUI(this, () =>
                                    {
                                        this.Cursor = Cursors.Arrow;
                                        if (t.Result != null)
                                        {
                                            HelperWin.ShowMessage("打开文件成功!");
                                            var plotModel = t.Result;
                                            // A loaded model is added as another channel under the
                                            // empty key, keeping its own name and ID.
                                            AddNewPlot(plotModel, "", plotModel.Name,plotModel.ID);                                 
                                        }
                                        else
                                            HelperWin.ShowMessage("当前不存在数据曲线!");
                                    });

                                });
                            }
                            else
                                HelperWin.ShowMessage("当前不存在的数据曲线!");
                        }
                        else
                        {
                            lb_Status.Text = "";
                        }
                        break;
                    case "btn_read":
                        // The read and stop buttons only switch IsReading.
                        IsReading = true;
                        break;
                    case "btn_stop":
                        IsReading = false;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
            }


        }


        #endregion

     
    }
}
