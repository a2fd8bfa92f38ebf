/*
 * A WinForms control that keeps a grid of named hex frames, a toolbar and a coloured, timestamped
 * log. A double-click on a row, or the send button, turns the current row's hex text into bytes
 * and passes them either to the host callback or to the port. Opening the port also starts a
 * timer, and each tick moves any bytes that have arrived into the log. The port and the timer are
 * kept in step: OpenCom starts the timer only after Open succeeds, and CloseCom stops the timer
 * before it closes the port.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace Obvalio.Component.UC
{
    /// <summary>
    /// 调试助手: a list of special frames (a name and the bytes in hex), any of which is sent
    /// with 发送, and a log of what is sent and received. The frames go to OnsendAction when the
    /// host sets it, else out of the control's own serial port (port, baud, 打开/关闭), whose
    /// replies are read every 50 ms; CloseCom closes that port.
    /// </summary>
    public class UC_SpecialCodeManage : UserControl
    {
        /// <summary>
        /// When this is set, frames go here instead of to the port, even while the port is open,
        /// and no check for an open port is made.
        /// </summary>
        public Action<byte[]> OnsendAction { get; set; }

        private readonly SerialPort serialPort = new SerialPort();
        /// <summary>
        /// With only System.Windows.Forms imported this is the WinForms timer, so Tick runs on the
        /// UI thread and ReadPort can write to rtbLog directly.
        /// </summary>
        private readonly Timer timerRead = new Timer { Interval = 50 };
        private readonly ComboBox cbPort = new ComboBox { Width = 140 };
        /// <summary>
        /// The baud box accepts typed text as well as a picked item; OpenCom parses it with
        /// int.Parse, so text that is not a number ends in the open-failure log line.
        /// </summary>
        private readonly ComboBox cbBaud = new ComboBox { Width = 90, Text = "9600" };
        private readonly Button btnOpen = new Button { Text = "打开", Width = 70 };
        private readonly DataGridView dgvCodes = new DataGridView { Dock = DockStyle.Fill, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly RichTextBox rtbLog = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };

        public UC_SpecialCodeManage()
        {
            // Port names are read once, when the control is built; a port added later is not
            // listed, but its name can still be typed.
            cbPort.Items.AddRange(SerialPort.GetPortNames());
            cbBaud.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            btnOpen.Click += (s, e) => { if (serialPort.IsOpen) CloseCom(); else OpenCom(); };
            Button btnSend = new Button { Text = "发送", Width = 70 };
            btnSend.Click += (s, e) => SendCurrent();
            Button btnClear = new Button { Text = "清除", Width = 70 };
            btnClear.Click += (s, e) => rtbLog.Clear();
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            bar.Controls.AddRange(new Control[] { new Label { Text = "串口", AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, cbPort, cbBaud, btnOpen, btnSend, btnClear });
            dgvCodes.Columns.Add("CodeName", "名称");
            dgvCodes.Columns.Add("Code", "报文(hex)");
            dgvCodes.Columns[1].FillWeight = 300;
            dgvCodes.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SendCurrent(); };
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(dgvCodes);
            split.Panel2.Controls.Add(rtbLog);
            Controls.Add(split);
            Controls.Add(bar);
            timerRead.Tick += (s, e) => ReadPort();
        }

        private void OpenCom()
        {
            try
            {
                // The port settings are assigned before Open; if any step throws, the button text
                // and the timer stay in their closed state.
                serialPort.PortName = cbPort.Text;
                serialPort.BaudRate = int.Parse(cbBaud.Text);
                serialPort.Open();
                btnOpen.Text = "关闭";
                timerRead.Start();
            }
            catch (Exception ex)
            {
                Log("打开失败: " + ex.Message, Color.Red);
            }
        }

        public void CloseCom()
        {
            // The timer is stopped first so that no tick reads from a port while it is being
            // closed.
            timerRead.Stop();
            if (serialPort.IsOpen) serialPort.Close();
            btnOpen.Text = "打开";
        }

        private void SendCurrent()
        {
            // Column 1 holds the hex text; with no current row, or an empty cell, nothing is sent.
            object code = dgvCodes.CurrentRow?.Cells[1].Value;
            if (code == null) return;
            try
            {
                // Spaces are removed, then each pair of hex digits becomes one byte: "01 03 0A"
                // becomes "01030A", which gives 0x01, 0x03, 0x0A. An odd last digit is ignored
                // because Length/2 rounds down, and a pair that is not hex throws and is logged as
                // a send failure.
                string hex = code.ToString().Replace(" ", "");
                byte[] frame = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                if (OnsendAction != null)
                    OnsendAction(frame);
                else if (serialPort.IsOpen)
                    serialPort.Write(frame, 0, frame.Length);
                else
                {
                    Log("串口未打开", Color.Red);
                    return;
                }
                Log("发送: " + BitConverter.ToString(frame).Replace("-", " "), Color.Blue);
            }
            catch (Exception ex)
            {
                Log("发送失败: " + ex.Message, Color.Red);
            }
        }

        private void ReadPort()
        {
            try
            {
                // BytesToRead sets the buffer size; Read may return fewer bytes, so the log uses
                // the count that Read returns.
                int count = serialPort.IsOpen ? serialPort.BytesToRead : 0;
                if (count == 0) return;
                byte[] data = new byte[count];
                count = serialPort.Read(data, 0, count);
                Log("接收: " + BitConverter.ToString(data, 0, count).Replace("-", " "), Color.Black);
            }
            catch (Exception ex)
            {
                Log("接收失败: " + ex.Message, Color.Red);
            }
        }

        private void Log(string text, Color color)
        {
            // Moving the selection to the end before setting SelectionColor makes only the newly
            // appended line take that colour.
            rtbLog.SelectionStart = rtbLog.TextLength;
            rtbLog.SelectionColor = color;
            rtbLog.AppendText("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + text + "\n");
            rtbLog.ScrollToCaret();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseCom();
                serialPort.Dispose();
                timerRead.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
