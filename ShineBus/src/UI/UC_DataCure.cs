/*
 * Draws up to four channels of sampled values as line curves on a ZedGraph pane and lets the user
 * set the X-axis span, the sampling length, through a text box and a track bar. The Load handler
 * builds the pane and binds each curve to one of the public point lists, so InvalidateData,
 * ClearPoints, OnVIsible and the input handlers all depend on graphPane, which is set only there.
 * InvalidateData replaces one channel's points, and OnVIsible moves points between a bound list
 * and a private stash when a channel is hidden or shown. The sampling length is kept in step
 * across the text box, track bar, X-axis maximum, WavePointCount and the "SamplingLength" entry of
 * the "Langs" settings, which OnchangeSamplingLength reads and every valid edit writes back.
 */
using DuiHelpers;
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace ShineBus.UI
{
    public partial class UC_DataCure : UserControl
    {
        /// <summary>
        /// Lists the curves draw from, one per channel. The curves keep the instances present at
        /// load time, so later assigning a new list to one of these properties would not reach the
        /// graph; callers should change the contents instead.
        /// </summary>
        public ZedGraph.PointPairList PubpointPairsChannel1 { get; set; } = new ZedGraph.PointPairList();
        public ZedGraph.PointPairList PubpointPairsChannel2 { get; set; } = new ZedGraph.PointPairList();
        public ZedGraph.PointPairList PubpointPairsChannel3 { get; set; } = new ZedGraph.PointPairList();
        public ZedGraph.PointPairList PubpointPairsChannel4 { get; set; } = new ZedGraph.PointPairList();
        /// <summary>
        /// Private stash lists that hold a channel's points while its curve is hidden, so showing
        /// it again can bring the data back.
        /// </summary>
        private ZedGraph.PointPairList pointPairsChannel1 = new ZedGraph.PointPairList();
        private ZedGraph.PointPairList pointPairsChannel2 = new ZedGraph.PointPairList();
        private ZedGraph.PointPairList pointPairsChannel3 = new ZedGraph.PointPairList();
        private ZedGraph.PointPairList pointPairsChannel4 = new ZedGraph.PointPairList();
        /// <summary>
        /// Stays null until the Load handler runs; every method that sets the axis scale goes
        /// through it.
        /// </summary>
        private ZedGraph.GraphPane graphPane = null;
        /// <summary>
        /// Curve handles created in Load, used by OnVIsible to switch one curve's visibility.
        /// </summary>
        private LineItem Channel1;
        private LineItem Channel2;
        private LineItem Channel3;
        private LineItem Channel4;

        /// <summary>
        /// 全体的显示参数
        /// </summary>
        public string WavePointCount { get; set; } = "10";
        /// <summary>
        /// The data point at position i becomes the point (i, DataValue), so the X axis counts
        /// samples from 0. A title that matches no channel changes no data, but the axis is still
        /// rescaled below. An empty list leaves that channel blank.
        /// </summary>
        public void InvalidateData(System.Collections.Generic.List<ShineBus.SerialPortHelper.IPMOSChannelDataModel> iPMOSChannelDataModels, string title)
        {
            // Clearing before adding makes each call replace the channel's points rather than
            // append to them.
            switch (title)
            {
                case "Channel1":
                    PubpointPairsChannel1.Clear();
                    for (int i = 0; i < iPMOSChannelDataModels.Count; i++)
                    {
                        this.PubpointPairsChannel1.Add(new ZedGraph.PointPair(i, iPMOSChannelDataModels[i].DataValue));
                    }
                    break;
                case "Channel2":
                    PubpointPairsChannel2.Clear();
                    for (int i = 0; i < iPMOSChannelDataModels.Count; i++)
                    {
                        this.PubpointPairsChannel2.Add(new ZedGraph.PointPair(i, iPMOSChannelDataModels[i].DataValue));
                    }
                    break;
                case "Channel3":
                    PubpointPairsChannel3.Clear();
                    for (int i = 0; i < iPMOSChannelDataModels.Count; i++)
                    {
                        this.PubpointPairsChannel3.Add(new ZedGraph.PointPair(i, iPMOSChannelDataModels[i].DataValue));
                    }
                    break;
                case "Channel4":
                    PubpointPairsChannel4.Clear();
                    for (int i = 0; i < iPMOSChannelDataModels.Count; i++)
                    {
                        this.PubpointPairsChannel4.Add(new ZedGraph.PointPair(i, iPMOSChannelDataModels[i].DataValue));
                    }
                    break;
                default:
                    break;
            }
            // Reapplies the sampling length from the text box as the X-axis maximum. For example,
            // text "125" makes the axis run to 125, and any later points beyond that fall outside
            // the view. Non-numeric text skips the rescale and redraw.
            double wavePointCount;
            if (double.TryParse(textBoxMax.Text, out wavePointCount))
            {
                graphPane.XAxis.Scale.Max = wavePointCount ;
                WavePointCount = wavePointCount.ToString();
                // AxisChange recomputes the scales from the new data; Invalidate and Refresh then
                // repaint at once instead of waiting for the next paint cycle.
                this.zedGraph.AxisChange();
                this.zedGraph.Invalidate();
                this.zedGraph.Refresh();
            }
        }
        public UC_DataCure()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// 通道显示隐藏
        /// </summary>
        /// <param name="str"></param>
        /// <param name="visible"></param>
        public void OnVIsible(string str, bool visible)
        {
            // str must be one of the four channel names handled below, since curve and both lists
            // are used without a null check.
            ZedGraph.PointPairList PubpointPairsChannel = null, pointPairsChannel = null;
            ZedGraph.LineItem curve = null;
            switch (str)
            {
                case "Channel1":
                    curve = Channel1;
                    PubpointPairsChannel = PubpointPairsChannel1;
                    pointPairsChannel = pointPairsChannel1;
                    break;
                case "Channel2":
                    curve = Channel2;
                    PubpointPairsChannel = PubpointPairsChannel2;
                    pointPairsChannel = pointPairsChannel2;
                    break;
                case "Channel3":
                    curve = Channel3;
                    PubpointPairsChannel = PubpointPairsChannel3;
                    pointPairsChannel = pointPairsChannel3;
                    break;
                case "Channel4":
                    curve = Channel4;
                    PubpointPairsChannel = PubpointPairsChannel4;
                    pointPairsChannel = pointPairsChannel4;
                    break;
            }
            // Showing restores the stash onto the bound list only if no newer data arrived, then
            // empties the stash.
            if (visible)              
            {   
                if (PubpointPairsChannel.Count == 0)
                    PubpointPairsChannel.Add(pointPairsChannel);
                pointPairsChannel.Clear();
                curve.IsVisible = true;
            }             
            else
            {
                // Hiding moves the bound points into the stash and empties the bound list, so the
                // hidden channel no longer feeds AxisChange. The stash is cleared first so that
                // points from an earlier hide are not kept twice.
                pointPairsChannel.Clear();
                pointPairsChannel.Add(PubpointPairsChannel);
                PubpointPairsChannel.Clear();
                curve.IsVisible = false;
            }            
            // Both branches end with a rescale and repaint, so the axes fit whatever data is still
            // visible.
            this.zedGraph.AxisChange();
            this.zedGraph.Invalidate();
            this.zedGraph.Refresh();
        }

        /// <summary>
        /// 通道是否对比的方法 暂时不用对比
        /// </summary>
        /// <param name="str"></param>
        /// <param name="visible"></param>
        public void OnSigned(string str, bool visible)
        {
        }

        /// <summary>
        /// 清除显示点
        /// </summary>
        public void ClearPoints()
        {
            // Both the stash and the bound lists are emptied, so a hidden channel shown again
            // afterwards has nothing to restore.
            pointPairsChannel1.Clear();
            pointPairsChannel2.Clear();
            pointPairsChannel3.Clear();
            pointPairsChannel4.Clear();

            PubpointPairsChannel1.Clear();
            PubpointPairsChannel2.Clear();
            PubpointPairsChannel3.Clear();
            PubpointPairsChannel4.Clear();

            double wavePointCount;
            if (double.TryParse(textBoxMax.Text, out wavePointCount))
            {
                graphPane.XAxis.Scale.Max = wavePointCount;
                WavePointCount = wavePointCount.ToString();
                this.zedGraph.AxisChange();
                this.zedGraph.Invalidate();
                this.zedGraph.Refresh();

                // ZoomOutAll drops any zoom or pan the user applied, so the cleared graph goes
                // back to the full scale set above.
                zedGraph.ZoomOutAll(zedGraph.GraphPane);
            }
        }

        /// <summary>
        /// 清除点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClean_Click(object sender, EventArgs e)
        {
            ClearPoints();
        }
       
        /// <summary>
        /// Home 按钮隐藏自己
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonHome_Click(object sender, EventArgs e)
        {
            // Hides the whole user control, not only the graph; the button is made invisible in
            // the designer.
            this.Visible = false;
        }  
        
        /// <summary>
        /// 曲线图片保存
        /// </summary>
        /// <param name="path"></param>
        public void SavePic(string path)
        {
            //保存图片
            this.zedGraph.MasterPane.GetImage().Save(path);
        }

        
        /// <summary>
        /// 设置界面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RealTimeCure_Load(object sender, EventArgs e)
        {           
            // Setting Checked in code does not raise Click, so Radio_Click does not run here; both
            // radio buttons are created invisible.
            radioButtonFixed.Checked = true;
            radioButtonAutomatic.Checked = false;

            // Each curve below is bound to the matching public list, so points added to those
            // lists later show up on the next redraw without adding curves again.
            graphPane = zedGraph.GraphPane;

            Channel1 = graphPane.AddCurve("Channel1", PubpointPairsChannel1, Color.Blue, SymbolType.None);
            Channel1.Line.Width = 1.2f;
            Channel1.Line.IsAntiAlias = true;

            Channel2 = graphPane.AddCurve("Channel2", PubpointPairsChannel2, Color.Black, SymbolType.None);
            Channel2.Line.Width = 1.2f;
            Channel2.Line.IsAntiAlias = true;

            Channel3 = graphPane.AddCurve("Channel3", PubpointPairsChannel3, Color.Red, SymbolType.None);
            Channel3.Line.Width = 1.2f;
            Channel3.Line.IsAntiAlias = true;

            Channel4 = graphPane.AddCurve("Channel4", PubpointPairsChannel4, Color.Fuchsia, SymbolType.None);
            Channel4.Line.Width = 1.2f;
            Channel4.Line.IsAntiAlias = true;

            /*
             * 重置
             */
            zedGraph.AxisChange();
            this.zedGraph.Invalidate();
            this.zedGraph.Refresh();

            #region ZedGraphSetting

            /*
             * 设置控件
             */
            graphPane.Title.IsVisible = false;
            //设置标题
            graphPane.Title.Text = "";
            // X轴标题
            graphPane.XAxis.Title.Text = "Sampling Length";
            graphPane.XAxis.Title.FontSpec.Size = 12;
            graphPane.XAxis.Title.FontSpec.IsBold = true;

            //是否显示坐标轴标题
            graphPane.Title.IsVisible = true;
            graphPane.XAxis.Title.IsVisible = true;
            graphPane.YAxis.Title.IsVisible = true;
            //设置标题字样的大小
            graphPane.IsFontsScaled = false;

            //设置X，Y轴字体大小
            graphPane.XAxis.Scale.FontSpec.Size = 12;
            graphPane.XAxis.Scale.FontSpec.IsBold = false;
            graphPane.YAxis.Scale.FontSpec.Size = 12;
            graphPane.YAxis.Scale.FontSpec.IsBold = false;
            graphPane.YAxis.Scale.FontSpec.FontColor = Color.Black;
            graphPane.YAxis.Title.FontSpec.FontColor = Color.Black;
            // 显示网格.
            graphPane.XAxis.MajorGrid.IsVisible = true;
            graphPane.XAxis.MajorTic.IsInside = false;
            graphPane.XAxis.MinorTic.IsInside = false;
            graphPane.XAxis.MajorGrid.IsZeroLine = false;

            graphPane.YAxis.Title.Text = "data";
            graphPane.YAxis.Title.FontSpec.Size = 12;
            graphPane.YAxis.Title.FontSpec.IsBold = true;

            // 设置Y轴显示
            graphPane.YAxis.IsVisible = true;
            graphPane.YAxis.MajorTic.IsOpposite = false;
            graphPane.YAxis.MinorTic.IsOpposite = false;
            graphPane.YAxis.MajorGrid.IsZeroLine = false;
            graphPane.YAxis.Scale.Align = AlignP.Inside;
            graphPane.YAxis.MajorTic.IsInside = false;
            graphPane.YAxis.MinorTic.IsInside = false;
            graphPane.YAxis.Scale.MagAuto = false;
            // Shows Y values with four decimal places. With MagAuto, IsUseTenPower and IsOmitMag
            // set below, labels give the plain value instead of a scaled value with a power-of-ten
            // factor.
            graphPane.YAxis.Scale.Format = "F4";//Y轴数字轴现实精度
            // 背景色可以设置为渐变模式
            graphPane.Chart.Fill = new Fill(Color.White, Color.LightGray, 45.0f);
            // 设置图例
            graphPane.Legend.Border.IsVisible = false;
            graphPane.Legend.FontSpec.Size = 12;
            graphPane.Legend.FontSpec.IsBold = false;
            //设置滚动条
            zedGraph.IsShowHScrollBar = true;
            zedGraph.IsShowVScrollBar = true;
            // Lets the scroll bars cover the full range of the data rather than fixed limits.
            zedGraph.IsAutoScrollRange = true;
            double wavePointCount;
            // The start-up X maximum comes from the text box, whose designer default is "125";
            // WavePointCount is updated only when this parses.
            if (double.TryParse(textBoxMax.Text, out wavePointCount))
            {
                graphPane.XAxis.Scale.Max = wavePointCount;
                WavePointCount = wavePointCount.ToString();
            }
            zedGraph.GraphPane.YAxis.Title.IsOmitMag = false;
            zedGraph.GraphPane.YAxis.Scale.IsUseTenPower = false;
            // RestoreScale resets the pane to its automatic scale before AxisChange recomputes it
            // with the maximum set above.
            zedGraph.RestoreScale(graphPane);
            zedGraph.AxisChange();
            this.zedGraph.Invalidate();
            this.zedGraph.Refresh();
            #endregion
        }

        public void OnchangeSamplingLength()
        {
            // Reads the stored sampling length from the "Langs" settings list; if no entry has
            // that key, the text box keeps its current text.
            ModelSetting _AutoFilter = DuiHelpers.DuiHelperSetting.GetDataType("Langs").Find(mm => mm.Key == "SamplingLength");
            if (null != _AutoFilter)
                textBoxMax.Text = _AutoFilter.Value;
            // Assigning a new Text already raises TextChanged; the explicit call makes sure the
            // clamp, rescale and save also run when the stored value equals the current text or no
            // entry was found.
            textBoxMax_TextChanged(textBoxMax, new EventArgs());
        }
        /// <summary>
        /// 单选按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Radio_Click(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // The button's Tag decides the mode: "Fixed" pins the X maximum to the text box value,
            // "Automatic" lets ZedGraph choose both X bounds. Neither branch calls AxisChange, so
            // the new scale takes effect on the next rescale.
            switch (radioButton.Tag)
            {
                case "Fixed":
                    if (double.TryParse(textBoxMax.Text, out double wavePointCount1))
                    {
                        graphPane.XAxis.Scale.Max = wavePointCount1;
                    }

                    break;
                case "Automatic":
                    graphPane.XAxis.Scale.MaxAuto = true;
                    graphPane.XAxis.Scale.MinAuto = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// trackBar 数值改变时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // Writing the text raises TextChanged, which sets trackBar1.Value back to the same
            // number. ValueChanged does not fire again for an unchanged value, so the two handlers
            // do not loop.
            textBoxMax.Text = trackBar1.Value.ToString();
        }

        /// <summary>
        /// 根据改变数值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxMax_TextChanged(object sender, EventArgs e)
        {
            // Empty text or a lone "-" is allowed while the user is still typing and returns
            // without a message.
            if (textBoxMax.Text == "" || textBoxMax.Text == "-")
                return;
            try
            {
                // Text that is not an integer, or is too large for Int32 such as "99999999999",
                // throws here and the edit is ignored without a message.
                Int32.Parse(textBoxMax.Text);
            }
            catch
            {
                return;
            }
            // Values are clamped to 0 to 1000, the track bar's range. Assigning Text raises
            // TextChanged again, so the handler first runs in full with the clamped value, then
            // this call carries on. For example, typing "1500" turns the text into "1000" and
            // moves the bar to 1000.
            if (Int32.Parse(textBoxMax.Text) > 1000)
            {
                textBoxMax.Text = "1000";
                trackBar1.Value = 1000;
            }
            else if (Int32.Parse(textBoxMax.Text) < 0)
            {
                textBoxMax.Text = "0";
                trackBar1.Value = 0;
            }
            else
            {
                trackBar1.Value = Int32.Parse(textBoxMax.Text);
            }
            double wavePointCount;
            // The clamped value becomes the X-axis maximum and WavePointCount, followed by a
            // redraw.
            if (double.TryParse(textBoxMax.Text, out wavePointCount))
            {
                graphPane.XAxis.Scale.Max = wavePointCount;
                WavePointCount = wavePointCount.ToString();
                this.zedGraph.AxisChange();
                this.zedGraph.Invalidate();
                this.zedGraph.Refresh();
            }
            // A second range check against the track bar's own Minimum and Maximum keeps the text
            // and the bar in step even if the designer range changes.
            bool bl = int.TryParse(textBoxMax.Text, out int aa);
            if (bl)
            {
                if (aa > trackBar1.Maximum)
                {
                    textBoxMax.Text = trackBar1.Maximum.ToString();
                    trackBar1.Value = trackBar1.Maximum;
                }
                else if (aa < trackBar1.Minimum)
                {
                    textBoxMax.Text = trackBar1.Minimum.ToString();
                    trackBar1.Value = trackBar1.Minimum;
                }
                else
                {
                    trackBar1.Value = Int32.Parse(textBoxMax.Text);
                }
                // 保存配置
                ModelSetting modelSetting = DuiHelpers.DuiHelperSetting.GetDataType("Langs").Find(mm => mm.Key == "SamplingLength");
                if (null != modelSetting)
                {
                    modelSetting.Key = "SamplingLength";
                    modelSetting.EN = textBoxMax.Text;
                    modelSetting.CN = textBoxMax.Text;
                    modelSetting.Value = textBoxMax.Text;
                    if (DuiHelperSetting.UpdateDataTypeItem("Langs", modelSetting))
                        DuiHelperSetting.SaveSetting(null);
                }
            }
            else
            {
                MessageBox.Show("请不要输入非数字字符");
            }
        }

        /// <summary>
        /// 详单菜单项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            // Dispatches on the item's Tag: "Clear" empties all channels the same way the Clear
            // button does, and "Undo" removes every zoom and pan step and goes back to the
            // original scale.
            switch (tsmi.Tag)
            {
                case "Clear":
                    ClearPoints();
                    break;
                case "Undo":
                    zedGraph.ZoomOutAll(zedGraph.GraphPane);
                    break;
                default:
                    break;
            }
        }
    }
}
