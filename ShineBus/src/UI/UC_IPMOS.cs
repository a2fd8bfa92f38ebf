/*
 * Each button reads the numeric fields into an IPMOCMDProvider frame and hands it to Send, which
 * opens a request by clearing the receive buffer and storing the expected function code. Device's
 * receive event then appends bytes to that buffer under the same lock, and OnReceivedBytes cuts
 * out one whole answer by address, function and length and checks its CRC. It then closes the
 * request and passes the frame to Show on the UI thread. Only one request is open at a time: a new
 * Send replaces the previous one, and any later answer to the old one is skipped as not matching.
 */
using DuiHelpers;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ShineBus.UI
{
    /// <summary>
    /// The IPMOS screen of FrmIPMOS: reads a chip's parameter page and shows it five to a row
    /// (IPMOsDataMonitorModel), writes the edited values back (IPMOSDataSettingModel), and reads
    /// the four-channel waveform into UC_DataCure with each channel's max, min and average
    /// (IPMOSAverModel); each channel's box shows or hides its curve, 保存图片 saves the curves as
    /// a picture, and the curve's Sampling Length starts at the saved one. The frames are
    /// IPMOCMDProvider's, sent through Device:
    /// - 0x41 read: answer [id][41][byte count][registers, high byte first][CRC];
    /// - 0x42 write: answer the request's first six bytes [id][42][reg][chip][page][CRC];
    /// - 0x43 waveform: answer [id][43][chip][wave index][sample rate][points][channel 1 points…
    ///   channel 4 points, each a signed 16-bit value high byte first][CRC];
    /// - an exception answer [id][fc|0x80][code][CRC].
    /// The CRC is HelperCRC's (Modbus, low byte first). Answers are taken from the bytes Device
    /// receives (OnShowReceivedByte) while a request is open.
    /// </summary>
    public class UC_IPMOS : UserControl
    {
        /// <summary>
        /// An exception answer carries one of these codes with 0x80 added, so the receive loop
        /// compares function &amp; 0x7F with the open request.
        /// </summary>
        public const byte ReadFunction = 0x41, SetFunction = 0x42, WaveFunction = 0x43;

        /// <summary>
        /// Raised on the UI thread after each answer is shown.
        /// </summary>
        public event Action OnReadDataMessage;

        private readonly Device device;
        /// <summary>
        /// Bytes received since the last Send; the lock on this list also guards pending, because
        /// Send and the receive handler both change them.
        /// </summary>
        private readonly List<byte> received = new List<byte>();
        /// <summary>
        /// The function code of the open request; 0 means none is open, and received bytes are then
        /// thrown away.
        /// </summary>
        private byte pending;
        /// <summary>
        /// Number(max, value) sets the maximum first so the start value is accepted; the length
        /// field starts at 10 registers, at most 125.
        /// </summary>
        private readonly NumericUpDown numChip = Number(255, 0), numPage = Number(255, 0), numAddr = Number(32767, 0), numLength = Number(125, 10);
        private readonly NumericUpDown numWave = Number(255, 0), numRate = Number(32767, 1000), numPoints = Number(8000, 100);
        private readonly ComboBox[] cbChannels = new ComboBox[4];
        private readonly Label lbResult = new Label { AutoSize = true, Margin = new Padding(10, 8, 3, 3) };
        private readonly DataGridView dgvMonitor = Grid(true), dgvSetting = Grid(false), dgvAver = Grid(true);
        private readonly UC_DataCure uC_DataCure = new UC_DataCure { Dock = DockStyle.Fill };

        public UC_IPMOS(Device device)
        {
            this.device = device;
            Font = new Font("微软雅黑", 9F);
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70 };
            AddField(top, "芯片ID", numChip);
            AddField(top, "页", numPage);
            AddField(top, "地址", numAddr);
            AddField(top, "长度", numLength);
            top.Controls.Add(NewButton("读取", (s, e) => Send(ReadFunction, IPMOCMDProvider.ReadParaData(CommonHelper.Address, ReadFunction, (short)numAddr.Value, (byte)numChip.Value, (byte)numPage.Value, (short)numLength.Value))));
            top.Controls.Add(NewButton("设置", (s, e) => Send(SetFunction, IPMOCMDProvider.SetParaData(CommonHelper.Address, SetFunction, (short)numAddr.Value, (byte)numChip.Value, (byte)numPage.Value, SettingValues()))));
            top.Controls.Add(NewButton("保存图片", SavePicture_Click));
            top.SetFlowBreak(top.Controls[top.Controls.Count - 1], true);
            AddField(top, "波形", numWave);
            // The host's wave IDs when it supplies a callback that returns a list, otherwise
            // CommonHelper's dictionary.
            Dictionary<string, string> waveIDs = CommonHelper.OnGetWaveID?.Invoke() ?? CommonHelper.dicWaveID;
            for (int i = 0; i < 4; i++)
            {
                cbChannels[i] = new ComboBox { Width = 90, DisplayMember = nameof(WaveID.Label), ValueMember = nameof(WaveID.ChannelWaveID) };
                // Each combo gets its own list: combos bound to one list share a position in
                // WinForms, and choosing in one would move all four.
                cbChannels[i].DataSource = waveIDs.Select(o => new WaveID { Label = o.Key, ChannelWaveID = o.Value }).ToList();
                // Channel1 to Channel4: the same names ShowWave gives UC_DataCure, so each
                // checkbox hides the curve of its own channel.
                string channel = "Channel" + (i + 1);
                CheckBox visible = new CheckBox { Text = "通道" + (i + 1), Checked = true, AutoSize = true, Margin = new Padding(6, 6, 0, 3) };
                visible.CheckedChanged += (s, e) => uC_DataCure.OnVIsible(channel, visible.Checked);
                top.Controls.Add(visible);
                top.Controls.Add(cbChannels[i]);
            }
            AddField(top, "采样率", numRate);
            AddField(top, "点数", numPoints);
            top.Controls.Add(NewButton("读波形", (s, e) => Send(WaveFunction, IPMOCMDProvider.ReadParaWave(CommonHelper.Address, WaveFunction, (short)numAddr.Value, (byte)numChip.Value, (byte)numWave.Value, cbChannels.Select(ChannelWaveID), (short)numRate.Value, (short)numPoints.Value))));
            top.Controls.Add(lbResult);

            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add("数据监控");
            tabs.TabPages[0].Controls.Add(dgvMonitor);
            tabs.TabPages.Add("参数设置");
            tabs.TabPages[1].Controls.Add(dgvSetting);
            SplitContainer right = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            right.Panel1.Controls.Add(uC_DataCure);
            right.Panel2.Controls.Add(dgvAver);
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(tabs);
            split.Panel2.Controls.Add(right);
            Controls.Add(split);
            Controls.Add(top);
            // Splitter distances are set at Load, when the control has its docked size: two fifths
            // for the tabs, three quarters for the curve.
            Load += (s, e) => { split.SplitterDistance = Width * 2 / 5; right.SplitterDistance = right.Height * 3 / 4; };
            uC_DataCure.Load += (s, e) => uC_DataCure.OnchangeSamplingLength();
            device.OnShowReceivedByte += OnReceivedBytes;
            // Unsubscribing stops Device calling into a disposed control.
            Disposed += (s, e) => device.OnShowReceivedByte -= OnReceivedBytes;
        }

        private void SavePicture_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "图片|*.png", FileName = "IPMOS_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    uC_DataCure.SavePic(dialog.FileName);
            }
        }

        private static NumericUpDown Number(int max, int value)
        {
            return new NumericUpDown { Maximum = max, Value = value, Width = 70 };
        }

        private static DataGridView Grid(bool readOnly)
        {
            return new DataGridView { Dock = DockStyle.Fill, ReadOnly = readOnly, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        }

        private static Button NewButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, Width = 70, Height = 26 };
            button.Click += click;
            return button;
        }

        private static void AddField(FlowLayoutPanel panel, string title, Control control)
        {
            panel.Controls.Add(new Label { Text = title, AutoSize = true, Margin = new Padding(6, 8, 0, 3) });
            panel.Controls.Add(control);
        }

        /// <summary>
        /// The channel's wave ID: the one chosen from the list, or the number typed.
        /// </summary>
        private static short ChannelWaveID(ComboBox combo)
        {
            // A value picked from the list is a string; otherwise the typed text is used, and text
            // that is not a number gives 0.
            string text = combo.SelectedValue as string ?? combo.Text;
            short.TryParse(text, out short id);
            return id;
        }

        /// <summary>
        /// The values of the setting grid in register order, up to the first empty one.
        /// </summary>
        private List<short> SettingValues()
        {
            List<short> values = new List<short>();
            foreach (IPMOSDataSettingModel row in (dgvSetting.DataSource as BindingList<IPMOSDataSettingModel>) ?? new BindingList<IPMOSDataSettingModel>())
                foreach (string value in new[] { row.ValueData, row.ValueData1, row.ValueData2, row.ValueData3, row.ValueData4 })
                {
                    // Stops at the first value that is not a number, so the empty cells of a short
                    // last row end the list: 7 registers read give 7 values, not 10.
                    if (!short.TryParse(value, out short v)) return values;
                    values.Add(v);
                }
            return values;
        }

        private void Send(byte function, byte[] frame)
        {
            // With no frame nothing is sent and any open request stays open.
            if (frame == null) return;
            lock (received)
            {
                // The buffer is cleared as the request opens, so bytes left from an earlier answer
                // are not read as this one's.
                received.Clear();
                pending = function;
            }
            lbResult.Text = "读取中...";
            device.SendDataMethod(frame, true);
        }

        private void OnReceivedBytes(byte[] bytes)
        {
            lock (received)
            {
                // With no request open, the bytes are dropped rather than kept.
                if (pending == 0) return;
                received.AddRange(bytes);
                // Five bytes is the shortest answer (an exception: id, code, error, two CRC
                // bytes).
                while (received.Count >= 5)
                {
                    byte function = received[1];
                    // A byte that is not the device address, or a function that is not the open
                    // one, is dropped, and the scan resyncs one byte later.
                    if (received[0] != Convert.ToByte(CommonHelper.Address) || (function & 0x7F) != pending)
                    {
                        received.RemoveAt(0);
                        continue;
                    }
                    // Whole frame length: 5 for an exception, byte count + 5 for a read (10
                    // registers: 20 + 5 = 25), 8 for a write. A waveform is 8 header bytes + 4
                    // channels × 2 bytes × points + 2 CRC bytes (100 points: 10 + 800 = 810). Its
                    // point count sits in bytes 6 and 7, so until 8 bytes have arrived the length
                    // is int.MaxValue, which makes the loop wait.
                    int length = function > 0x80 ? 5 : function == ReadFunction ? received[2] + 5 : function == SetFunction ? 8 : received.Count < 8 ? int.MaxValue : 10 + 8 * (received[6] << 8 | received[7]);
                    // Incomplete: the bytes stay buffered until the next event brings more.
                    if (received.Count < length) return;
                    byte[] frame = received.GetRange(0, length).ToArray();
                    received.RemoveRange(0, length);
                    // A frame whose CRC does not match is discarded, and the request stays open
                    // while the scan goes on.
                    if (!HelperCRC.GetCRC16(frame, 0, length - 2, false).SequenceEqual(frame.Skip(length - 2)))
                        continue;
                    // Closing the request here makes later bytes be ignored; BeginInvoke moves the
                    // display onto the UI thread with its own copy of the frame.
                    pending = 0;
                    BeginInvoke(new Action(() => Show(frame)));
                    return;
                }
            }
        }

        private void Show(byte[] frame)
        {
            switch (frame[1])
            {
                case ReadFunction:
                    List<short> values = new List<short>();
                    // Registers run from byte 3 to just before the CRC: a 25-byte answer gives
                    // pairs at 3, 5 … 21, ten values.
                    for (int i = 3; i + 1 < frame.Length - 2; i += 2)
                        values.Add((short)(frame[i] << 8 | frame[i + 1]));
                    ShowValues(values);
                    lbResult.Text = "读取成功";
                    break;
                case SetFunction:
                    lbResult.Text = "设置成功";
                    break;
                case WaveFunction:
                    ShowWave(frame);
                    lbResult.Text = "读取成功";
                    break;
                default:
                    // Any other code here is an exception answer, whose byte 2 is the error code.
                    lbResult.Text = "失败！故障码：" + frame[2];
                    break;
            }
            OnReadDataMessage?.Invoke();
        }

        /// <summary>
        /// The registers read, five to a row, named by their address.
        /// </summary>
        private void ShowValues(List<short> values)
        {
            List<IPMOsDataMonitorModel> monitor = new List<IPMOsDataMonitorModel>();
            // Mono makes a grid bound to a List<T> read-only, so the settings are a BindingList.
            BindingList<IPMOSDataSettingModel> setting = new BindingList<IPMOSDataSettingModel>();
            // Rows are named from the start address: address 100 with 7 values gives
            // Reg100–Reg104, then Reg105 and Reg106 with three empty cells.
            int addr = (int)numAddr.Value;
            for (int row = 0; row * 5 < values.Count; row++)
            {
                string[] names = new string[5], texts = new string[5];
                for (int k = 0; k < 5 && row * 5 + k < values.Count; k++)
                {
                    names[k] = "Reg" + (addr + row * 5 + k);
                    texts[k] = values[row * 5 + k].ToString();
                }
                monitor.Add(new IPMOsDataMonitorModel { Index = row + 1, ParaName = names[0], ValueData = texts[0], ParaName1 = names[1], ValueData1 = texts[1], ParaName2 = names[2], ValueData2 = texts[2], ParaName3 = names[3], ValueData3 = texts[3], ParaName4 = names[4], ValueData4 = texts[4] });
                setting.Add(new IPMOSDataSettingModel { Index = row + 1, ParaName = names[0], ValueData = texts[0], ParaName1 = names[1], ValueData1 = texts[1], ParaName2 = names[2], ValueData2 = texts[2], ParaName3 = names[3], ValueData3 = texts[3], ParaName4 = names[4], ValueData4 = texts[4] });
            }
            dgvMonitor.DataSource = monitor;
            dgvSetting.DataSource = setting;
        }

        /// <summary>
        /// The four channels of a waveform answer into the curve and the statistics.
        /// </summary>
        private void ShowWave(byte[] frame)
        {
            // Channel c's sample i is at 8 + (c × points + i) × 2; with 100 points, channel index
            // 2 begins at byte 408.
            int points = frame[6] << 8 | frame[7];
            List<IPMOSAverModel> aver = new List<IPMOSAverModel>();
            for (int channel = 0; channel < 4; channel++)
            {
                List<int> data = new List<int>();
                for (int i = 0; i < points; i++)
                {
                    int at = 8 + (channel * points + i) * 2;
                    // The cast to short makes the value signed: 0xFFFE becomes -2.
                    data.Add((short)(frame[at] << 8 | frame[at + 1]));
                }
                List<IPMOSChannelDataModel> channelData = data.Select(o => new IPMOSChannelDataModel { DataValue = o }).ToList();
                uC_DataCure.InvalidateData(channelData, "Channel" + (channel + 1));
                // DefaultIfEmpty makes a zero-point answer show 0 instead of throwing.
                aver.Add(new IPMOSAverModel { ChannelName = "Channel" + (channel + 1), Max = data.DefaultIfEmpty().Max(), Min = data.DefaultIfEmpty().Min(), Average = data.Count == 0 ? 0 : data.Average(), ListData = data });
            }
            dgvAver.DataSource = aver;
            // The grid makes a column for every public property; the raw sample list is hidden.
            if (dgvAver.Columns.Contains(nameof(IPMOSAverModel.ListData)))
                dgvAver.Columns[nameof(IPMOSAverModel.ListData)].Visible = false;
        }
    }
}
