using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Obvalio.Core;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using Xunit;

namespace Obvalio.Tests
{
    /// <summary>
    /// A pty pair with the ModbusDevice stand-in answering as slaves 1 and 2 from stubs/ModbusDevice/ShineBus.txt
    /// (the registers of the shipped parameter list), and 007's Device, one a process, on the other
    /// end. If the program made the Device, its port is put back afterwards.
    /// </summary>
    public sealed class ShineBusLine : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "obvalio-shinebus-" + Guid.NewGuid().ToString("N"));
        readonly string programPort = Device.instance?.serialPortHelper.Port;
        readonly Process cable, device;
        public readonly Device Device;
        public string DevicePort => Path.Combine(dir, "device");

        public ShineBusLine()
        {
            Directory.CreateDirectory(dir);
            string port = Path.Combine(dir, "master");
            cable = SerialLine.Cable(port, Path.Combine(dir, "device"));
            device = SerialLine.Start("mono", SerialLine.Here("ModbusDevice.exe") + " " + Path.Combine(dir, "device") + " " + SerialLine.Here("ShineBus.txt") + " 1,2", true);
            Assert.StartsWith("ModbusDevice:", device.StandardOutput.ReadLine());
            Device = Device.CreateInstance(port, 9600, 8, StopBits.One);
            Device.serialPortHelper.ConfigSerialPort(port, 9600, 8, StopBits.One, Parity.None);
            Assert.True(Device.serialPortHelper.openSerial());
        }

        /// <summary>
        /// Runs the window messages of this thread until done: the page posts its updates to them.
        /// </summary>
        internal static void WaitFor(Func<bool> done, int ms = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Waits until nothing has come over the line for 1.5 s. Every view's Downloader on the one
        /// Device goes on sending what it queued after its test; a reply is taken for the request
        /// sent last, so the next view starts on a quiet line.
        /// </summary>
        internal static void WaitQuiet(Device device)
        {
            var quiet = Stopwatch.StartNew();
            Action<byte[]> onBytes = bytes => quiet.Restart();
            device.OnShowReceivedByte += onBytes;
            while (quiet.ElapsedMilliseconds < 1500)
                Thread.Sleep(50);
            device.OnShowReceivedByte -= onBytes;
        }

        /// <summary>
        /// Closes a test's window of views. The program keeps each view for good, a test makes its
        /// own: once the views' downloaders have sent what they hold and a round under way (2 s)
        /// has passed, they leave the Device, or they would go on handling every reply.
        /// </summary>
        internal static void Close(Form window, params Downloader[] downloaders)
        {
            window?.Dispose();
            FieldInfo queue = typeof(Downloader).GetField("senderQueue", BindingFlags.NonPublic | BindingFlags.Instance);
            WaitFor(() => downloaders.All(d => ((Queue<SenderModel>)queue.GetValue(d)).Count == 0));
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 2500)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            foreach (FieldInfo field in typeof(Device).GetFields().Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                var handlers = (Delegate)field.GetValue(Device.instance);
                if (handlers != null)
                    field.SetValue(Device.instance, Delegate.Combine(handlers.GetInvocationList().Where(h => !downloaders.Contains(h.Target)).ToArray()));
            }
        }

        public void Dispose()
        {
            Device.serialPortHelper.CloseCom();
            if (programPort != null)
                Device.serialPortHelper.ConfigSerialPort(programPort, 9600, 8, StopBits.One, Parity.None);
            foreach (var process in new[] { device, cable })
            {
                if (!process.HasExited)
                    process.Kill();
            }
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// The parameter page in a shown window on the line's Device, its key in PubBDC.KeyUI as when the
    /// program shows its tab. The test host's StartupPath is not the program's folder, so the page is
    /// pointed at the Config/ParaLst.xlsx shipped there.
    /// </summary>
    sealed class ParameterPage : IDisposable
    {
        readonly Form window = new Form { Width = 1100, Height = 600 };
        public readonly UC_Para Page;
        public readonly DataGridView Grid;

        public ParameterPage(Device device)
        {
            ShineBusLine.WaitQuiet(device);
            HelperCommon.ls_ParaInfo.Clear();
            PubBDC.KeyUI = "UC_Para";
            Page = new UC_Para(device, window) { Dock = DockStyle.Fill };
            typeof(UC_Para).GetField("allDataPath", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(Page, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "ParaLst.xlsx"));
            window.Controls.Add(Page);
            window.Show();
            Grid = (DataGridView)Page.Controls.Find("dgv_SequenceRunState", true)[0];
            WaitForResult("安规参数 读取成功");
            WaitForValues();
        }

        /// <summary>
        /// The success text comes with the block the page names last, which its tasks may queue
        /// before another: each row's value is waited for.
        /// </summary>
        void WaitForValues() => ShineBusLine.WaitFor(() => Grid.Rows.Cast<DataGridViewRow>().All(r => ((ParaInfo)r.DataBoundItem).Value != ""));

        string Text(string label) => Page.Controls.Find(label, true)[0].Text;

        public void WaitForResult(string text) => ShineBusLine.WaitFor(() => Text("toolStripTextBox").Contains(text));

        public void WaitForCommand(string text) => ShineBusLine.WaitFor(() => Text("toolStripTextBoxCMD").Contains(text));

        public ParaInfo Para(string name) => HelperCommon.ls_ParaInfo.First(p => p.ParaName == name);

        /// <summary>
        /// Reads a group; the value columns open for input half a second after it succeeds.
        /// </summary>
        public void ShowGroup(string group)
        {
            ((RadioButton)Page.Controls.Find("TSB_" + group, true)[0]).PerformClick();
            WaitForResult(group + " 读取成功");
            WaitForValues();
            ShineBusLine.WaitFor(() => !Grid.Columns[3].ReadOnly);
        }

        public void Select(string name, int column)
        {
            Grid.CurrentCell = Grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem == Para(name)).Cells[column];
        }

        public void Menu(string text) => Grid.Parent.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();

        /// <summary>
        /// Reads the selected row back from the device, its shown value cleared first.
        /// </summary>
        public string ReadBack(string name)
        {
            Para(name).Value = "";
            Menu("读取");
            ShineBusLine.WaitFor(() => Para(name).Value != "");
            return Para(name).Value;
        }

        public void Dispose() => ShineBusLine.Close(window, ((UC_SequenceRunState)typeof(UC_Para)
            .GetField("uC_SequenceRunState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Page)).Downloader);
    }

    /// <summary>
    /// The parameter page's jobs against the device stand-in.
    /// </summary>
    public class ParameterPageTests : IClassFixture<ShineBusLine>
    {
        readonly ShineBusLine line;

        public ParameterPageTests(ShineBusLine line)
        {
            this.line = line;
        }

        [Fact]
        public void ThePageReadsEachGroupFromTheDeviceIntoTheGrid()
        {
            // the groups are read from the slave address 系统菜单 → Setting sets, here 2
            string address = CommonHelper.Address, add = line.Device.Add;
            var slaves = new List<byte>();
            Action<byte[]> onSend = frame => { lock (slaves) slaves.Add(frame[0]); };
            line.Device.serialPortHelper.OnShowSendByte += onSend;
            CommonHelper.Address = "02";
            try
            {
                using (var page = new ParameterPage(line.Device))
                {
                    // the safety group, read on load: the state word in binary, its bits, the power
                    // factor's 10000 offset, ratios, a signed register, a low byte
                    string[] names = { "状态字", "使能位0", "使能位1", "功率因数", "过压保护值", "温度补偿", "有功比例", "恢复时间" };
                    Assert.Equal(names, page.Grid.Rows.Cast<DataGridViewRow>().Select(r => ((ParaInfo)r.DataBoundItem).ParaName));
                    Assert.Equal(new[] { "00000101", "1", "0", "0.05", "253", "-1", "52", "60" }, names.Select(n => page.Para(n).Value));

                    page.ShowGroup("其他参数");
                    Assert.Equal("2025-1-2 3:4:5", page.Para("系统时间").Value);
                    Assert.Equal("7", page.Para("备用参数").Value);
                }
            }
            finally
            {
                line.Device.serialPortHelper.OnShowSendByte -= onSend;
                CommonHelper.Address = address;
                line.Device.Add = add;
            }
            lock (slaves)
                Assert.Equal(new byte[] { 2 }, slaves.Distinct());
        }

        [Fact]
        public void TheSearchBoxFiltersTheParametersByName()
        {
            using (var page = new ParameterPage(line.Device))
            {
                var strip = (ToolStrip)page.Page.Controls.Find("toolStrip2", true)[0];
                strip.Items["tstxt_searchContent"].Text = "功率";
                Assert.Equal(new[] { "功率因数", "额定功率", "功率设定", "无功功率" },
                    page.Grid.Rows.Cast<DataGridViewRow>().Select(r => ((ParaInfo)r.DataBoundItem).ParaName));
            }
        }

        [Fact]
        public void EnterInTheInputCellWritesTheValue()
        {
            using (var page = new ParameterPage(line.Device))
            {
                page.ShowGroup("系统参数");
                page.Select("额定功率", 3);
                page.Grid.BeginEdit(true);
                page.Grid.EditingControl.Text = "6.2";
                // the grid turns Enter in an edited cell into the 'r' that writes it
                object[] key = { new Message(), Keys.Return };
                typeof(UC_Para.DataGridViewEx).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page.Grid, key);
                page.WaitForCommand("Set succeed");
                Assert.Equal("6.2", page.ReadBack("额定功率"));
            }
        }

        [Fact]
        public void TheContextMenuWritesTheSelectedRow()
        {
            using (var page = new ParameterPage(line.Device))
            {
                page.ShowGroup("控制参数");
                page.Select("无功功率", 2);
                page.Grid.CurrentRow.Cells[3].Value = "88";
                page.Menu("设置");
                page.WaitForCommand("Set succeed");
                Assert.Equal("88", page.ReadBack("无功功率"));
            }
        }

        [Fact]
        public void ChoosingFromTheDropDownWritesTheChoice()
        {
            using (var page = new ParameterPage(line.Device))
            {
                page.ShowGroup("控制参数");
                Assert.Equal("1", page.Para("波特率").Value);
                page.Select("波特率", 4);
                page.Grid.BeginEdit(true);
                var combo = (ComboBox)page.Grid.EditingControl;
                combo.SelectedIndex = 0;
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
                Assert.Equal("9600", page.Grid.CurrentRow.Cells[4].Value);
                // the flag in register 2 goes first, the item's index 2 s later
                Thread.Sleep(3000);
                Assert.Equal("0", page.ReadBack("波特率"));
            }
        }

        [Fact]
        public void ExportWritesTheGridToCsv()
        {
            string path = Path.Combine(Path.GetTempPath(), "para_" + Guid.NewGuid().ToString("N") + ".csv");
            using (var page = new ParameterPage(line.Device))
            using (ComponentTests.AnswerDialogs(path))
                page.Menu("导出文档");
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Equal("ParaProperty,ParameterName,ActualValue,Register(RTUOriginalValue),Register(ModifiedValue),Read,Remarks,", lines[0]);
            Assert.Equal("电压频率保护参数,过压保护值,253,,,False,UnitAh:V,Ratio:10,TotalRange:,", lines[5]);
            Assert.Equal(9, lines.Count(l => l != ""));
        }
    }

    /// <summary>
    /// The rules the page's reads and writes rest on, through Downloader as the page calls it.
    /// </summary>
    public class DownloaderTests : IClassFixture<ShineBusLine>, IDisposable
    {
        readonly ShineBusLine line;
        readonly Downloader downloader;
        readonly Dictionary<string, SenderModel> replies = new Dictionary<string, SenderModel>();
        short blockAddress;
        List<int> block;

        public DownloaderTests(ShineBusLine line)
        {
            this.line = line;
            ShineBusLine.WaitQuiet(line.Device);
            downloader = new Downloader(line.Device);
            downloader.OnReseiveModel += (s, e) => { lock (replies) replies[e.Sender.Name] = e.Sender; };
            downloader.OnReceivedLst += (values, first, dic, last, code) => { if (first == blockAddress) block = values; };
        }

        // each test's downloader leaves the Device, as a test's views do
        public void Dispose() => ShineBusLine.Close(null, downloader);

        SenderModel Reply(string name)
        {
            lock (replies)
                return replies.TryGetValue(name, out SenderModel reply) ? reply : null;
        }

        void WaitForReply(string name, string flag, int ms = 10000)
        {
            ProtocolTests.WaitFor(() => Reply(name)?.Flag == flag, ms);
        }

        string Read(short address, double ratio, ReadType type)
        {
            // waits 2 s for the reply
            downloader.ReadSingleRegisterData(3, "1", address, ratio, true, type);
            return Reply(address.ToString()).Content;
        }

        List<int> Registers(short first)
        {
            block = null;
            blockAddress = first;
            downloader.ReadArrayRegisterData(3, "1", first, "", 125);
            ProtocolTests.WaitFor(() => block != null);
            return block;
        }

        [Fact]
        public void ASingleReadIsDecodedByItsReadType()
        {
            Assert.Equal("253", Read(120, 10, ReadType.A));
            Assert.Equal("-1", Read(123, 10, ReadType.A));
            Assert.Equal("52", Read(300, 1, ReadType.A02L));
            Assert.Equal("0.05", Read(5, 0, ReadType.Thousand));
            Assert.Equal("1", Read(1, 2, ReadType.Bite));
            Assert.Equal("131072", Read(1044, 10, ReadType.ElectricalEnergy));
        }

        [Fact]
        public void AWriteIsScaledAndSentByItsReadType()
        {
            // A: the value times the ratio
            downloader.SetSingleData("1", 1000, 10, "6.2", false, 0, "A");
            WaitForReply("1000", "Set succeed");
            // A02: first the flag in register 2, 2 s later the value
            downloader.SetSingleData("1", 3021, 1, "15", true, 0, "A02");
            Thread.Sleep(3000);
            Assert.Equal(1, Registers(0)[2]);
            // Read1000_0 at register 4: the size, then its sign in register 89 (5: negative)
            downloader.SetSingleData("1", 4, 0, "-300", false, 0, "Read1000_0");
            WaitForReply("89", "Set succeed", 8000);
            List<int> low = Registers(0);
            Assert.Equal(new[] { 0, 300, 5 }, new[] { low[2], low[4], low[89] });
            Assert.Equal(62, Registers(1000)[0]);
            Assert.Equal(15, Registers(3021)[0]);
            // AO at ratio 20 reads the register over 20, so it writes the value times 20
            lock (replies) replies.Remove("1000");
            downloader.SetSingleData("1", 1000, 20, "5", false, 0, "AO");
            WaitForReply("1000", "Set succeed");
            Assert.Equal(100, Registers(1000)[0]);
            // energy: the value times 10 in two words, the high one in 7147, the low one in 7148
            downloader.SetSingleData("1", 7147, 10, "13108", false, 0, "ELECTRICAL_ENERGY");
            Assert.Equal("2", Read(7147, 1, ReadType.A));
            Assert.Equal("8", Read(7148, 1, ReadType.A));
        }

        [Fact]
        public void ABitWriteChangesOnlyItsBitOfRegister1()
        {
            downloader.SetiBit("1", 3, false, "1");
            WaitForReply("1", "Set succeed");
            Assert.Equal("13", Reply("1").Content);
            downloader.SetiBit("1", 0, false, "0");
            ProtocolTests.WaitFor(() => Reply("1").Content == "12");
            Assert.Equal(12, Registers(0)[1]);
        }

        [Fact]
        public void TheClockIsWrittenInOneBlockWithTheYearsLastTwoDigitsAndReadFromSixRegisters()
        {
            downloader.SetSingleData("1", 45, 0, "2026-06-07 08:09:10", false, 0, "TIME");
            WaitForReply("45", "Set succeed");
            Assert.Equal(new[] { 26, 6, 7, 8, 9, 10 }, Registers(45).Take(6));
            Assert.Equal("26-06-07 08:09:10", Read(45, 0, ReadType.TIME));

            // a one-digit field isn't the two digits each register takes: nothing is written
            lock (replies) replies.Remove("45");
            downloader.SetSingleData("1", 45, 0, "2027-6-07 08:09:10", false, 0, "TIME");
            Thread.Sleep(2000);
            Assert.Null(Reply("45"));
            Assert.Equal(new[] { 26, 6, 7, 8, 9, 10 }, Registers(45).Take(6));

            // registers 181 and 182 take two fields each, and the answer names 181; an earlier
            // refusal doesn't count as the answer to the first of them
            downloader.SetSingleData("1", 2000, 1, "5", false, 0, "A");
            WaitForReply("2000", "Set Unsucceed");
            downloader.SetSingleData("1", 181, 0, "1.2.3.4", false, 0, "TIME");
            Assert.Equal("Set succeed", Reply("181").Flag);
            Assert.Null(Reply("183"));
            Assert.Equal(new[] { 0x0102, 0x0304 }, Registers(181).Take(2));
        }

        [Fact]
        public void AWriteTheDeviceRefusesOrNeverAnswersIsReportedAsFailed()
        {
            // an address the device doesn't hold: its exception reply
            downloader.SetSingleData("1", 2000, 1, "5", false, 0, "A");
            WaitForReply("2000", "Set Unsucceed");

            // a slave that isn't there: after the resends the port reports the time-out
            string error = null;
            Action<string> onError = text => { if (text.Contains("[Overtime]")) error = text; };
            line.Device.OnSerialError += onError;
            try
            {
                downloader.SetSingleData("9", 1000, 1, "5", false, 0, "A");
                ProtocolTests.WaitFor(() => error != null);
            }
            finally
            {
                line.Device.OnSerialError -= onError;
            }
            Assert.Equal("253", Read(120, 10, ReadType.A));
        }

        [Fact]
        public void EachBlockComesWithTheTagItWasAskedFor()
        {
            var tags = new Dictionary<short, string>();
            downloader.OnReceivedLst += (values, first, dic, last, code) => { lock (tags) tags[first] = dic; };
            downloader.ReadArrayRegisterData(3, "1", 0, "BM", 125);
            downloader.ReadArrayRegisterData(3, "1", 1000, "PM", 125);
            ProtocolTests.WaitFor(() => { lock (tags) return tags.Count == 2; });
            Assert.Equal("BM", tags[0]);
            Assert.Equal("PM", tags[1000]);
        }

        [Fact]
        public void ABlockIsReadAfterTheDeviceRefusedTheOneBefore()
        {
            // a block the device doesn't hold: its exception reply comes first
            bool refused = false;
            Action<byte[]> onBytes = bytes => { if (bytes.Length == 5 && bytes[1] == 0x83) refused = true; };
            line.Device.OnShowReceivedByte += onBytes;
            try
            {
                downloader.ReadArrayRegisterData(3, "1", 2000, "", 125);
                ProtocolTests.WaitFor(() => refused);
            }
            finally
            {
                line.Device.OnShowReceivedByte -= onBytes;
            }
            Assert.Equal(125, Registers(0).Count);
        }
    }

    /// <summary>
    /// The port's sender and reply monitor with only the data handler bound, as openSerial allows.
    /// </summary>
    public class ServerSerialPortTests
    {
        [Fact]
        public void AFrameNoSlaveAnswersLeavesTheNextOneSent()
        {
            string dir = Path.Combine(Path.GetTempPath(), "obvalio-port-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string port = Path.Combine(dir, "master");
            Process cable = SerialLine.Cable(port, Path.Combine(dir, "device"));
            Process device = SerialLine.Start("mono", SerialLine.Here("ModbusDevice.exe") + " " + Path.Combine(dir, "device") + " " + SerialLine.Here("ShineBus.txt"), true);
            var serial = new ServerSerialPort(port, 9600, 8, StopBits.One);
            try
            {
                Assert.StartsWith("ModbusDevice:", device.StandardOutput.ReadLine());
                byte[] reply = null;
                serial.BindSerialPortDataReceivedProcessEvent((s, bytes) => reply = bytes);
                Assert.True(serial.openSerial());
                // register 120 of slave 9, which isn't there: resent until it times out
                serial.Write(new byte[] { 0x09, 0x03, 0x00, 0x78, 0x00, 0x01, 0x05, 0x5B });
                Thread.Sleep(5000);
                serial.Write(new byte[] { 0x01, 0x03, 0x00, 0x78, 0x00, 0x01, 0x04, 0x13 });
                ProtocolTests.WaitFor(() => reply != null);
                Assert.Equal(new byte[] { 0x01, 0x03, 0x02, 0x09, 0xE2 }, reply.Take(5));
            }
            finally
            {
                serial.CloseCom();
                device.Kill();
                cable.Kill();
                Directory.Delete(dir, true);
            }
        }
    }
}
