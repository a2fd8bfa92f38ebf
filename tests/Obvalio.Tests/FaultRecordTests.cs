using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obvalio.Component.UC;
using Obvalio.Core;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using Xunit;

namespace Obvalio.Tests
{
    /// <summary>
    /// A view on its own line (the device stand-in seeded from ShineBus.txt) in a shown window, its
    /// key in PubBDC.KeyUI and CommonHelper.KeyUI as when the program shows its tab. One view a
    /// class: a view's Downloader stays on the Device after its window closes.
    /// </summary>
    public abstract class ShineBusScreen<T> : IDisposable where T : Control
    {
        public readonly ShineBusLine Line = new ShineBusLine();
        readonly Form window = new Form { Width = 1100, Height = 800 };
        public readonly T View;

        protected ShineBusScreen()
        {
            View = (T)Activator.CreateInstance(typeof(T), Line.Device);
            View.Dock = DockStyle.Fill;
            window.Controls.Add(View);
            window.Show();
        }

        public void Show()
        {
            PubBDC.KeyUI = CommonHelper.KeyUI = typeof(T).Name;
            ShineBusLine.WaitQuiet(Line.Device);
        }

        public TControl Find<TControl>(string name) where TControl : Control => (TControl)View.Controls.Find(name, true)[0];

        public Button Button(string text) => Buttons(View).First(b => b.Text == text);

        static System.Collections.Generic.IEnumerable<Button> Buttons(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => c is Button button ? new[] { button } : Buttons(c));

        public void Click(string name) => Find<Button>(name).PerformClick();

        public virtual void Dispose()
        {
            // as when another tab is shown: the view, whose Downloader stays on the Device, handles
            // no more replies (a fault list read once took another test's reply for its count)
            PubBDC.KeyUI = CommonHelper.KeyUI = "";
            window.Dispose();
            Line.Dispose();
        }
    }

    /// <summary>
    /// The view reads Config/DataFaultCode.xlsx under Application.StartupPath, which in the test
    /// host is the folder of its executable, not the program's: the shipped file is put there
    /// while the view lives.
    /// </summary>
    public sealed class FaultRecordScreen : ShineBusScreen<UC_FaultRecord>
    {
        static readonly string Folder = Path.Combine(Application.StartupPath, "Config");
        static readonly string Spreadsheet = Path.Combine(Folder, "DataFaultCode.xlsx");
        static readonly bool PlacedFolder = !Directory.Exists(Folder), Placed = !File.Exists(Spreadsheet);

        // before the view is made and loaded
        static FaultRecordScreen()
        {
            if (Placed)
            {
                Directory.CreateDirectory(Folder);
                File.Copy(SerialLine.Here(Path.Combine("Config", "DataFaultCode.xlsx")), Spreadsheet);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            if (Placed)
                File.Delete(Spreadsheet);
            if (PlacedFolder)
                Directory.Delete(Folder);
        }

        public DataGridView Grid => Find<UC_Page>("uC_Page1").GetDataGridView;

        public string Result => Find<Label>("lb_result").Text;

        public string[] Rows(int column) => Grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();

        /// <summary>
        /// 读取故障列表: the count, then the codes from register 1.
        /// </summary>
        public void ReadList()
        {
            Show();
            Click("btn_RFaultCode");
            ShineBusLine.WaitFor(() => Result == "读取故障列表成功!", 15000);
            Page("|<");
        }

        public void Page(string button) => Button(button).PerformClick();

        /// <summary>
        /// Ticks or clears a row's box as a click on it does.
        /// </summary>
        public void Tick(int row, bool ticked)
        {
            Grid.Rows[row].Cells[2].Value = ticked;
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Grid, new object[] { new DataGridViewCellEventArgs(2, row) });
        }
    }

    /// <summary>
    /// The fault records against the device stand-in: six faults, the record of ShineBus.txt.
    /// </summary>
    public class FaultRecordTests : IClassFixture<FaultRecordScreen>
    {
        readonly FaultRecordScreen screen;

        public FaultRecordTests(FaultRecordScreen screen)
        {
            this.screen = screen;
        }

        [Fact]
        public void ReadingTheFaultListFillsTheGridWithTheDevicesFaults()
        {
            screen.ReadList();
            Assert.Equal(new[] { "历史故障1", "历史故障2", "历史故障3", "历史故障4" }, screen.Rows(0));
            Assert.Equal(new[] { "101", "205", "318", "402" }, screen.Rows(1));
            Assert.Equal(new[] { "False", "False", "False", "False" }, screen.Rows(2));
        }

        [Fact]
        public void ThePagesHoldFourFaultsAndATickMarksTheFaultItsRowShows()
        {
            screen.ReadList();
            screen.Page(">");
            // the last page holds the rest
            Assert.Equal(new[] { "历史故障5", "历史故障6" }, screen.Rows(0));
            Assert.Equal(new[] { "117", "650" }, screen.Rows(1));
            screen.Tick(0, true);
            screen.Page("<");
            Assert.Equal(new[] { "False", "False", "False", "False" }, screen.Rows(2));
            screen.Page(">");
            Assert.Equal(new[] { "True", "False" }, screen.Rows(2));
        }

        [Fact]
        public void SelectAllTicksEveryFaultAndClearNone()
        {
            screen.ReadList();
            screen.Click("btn_all");
            ShineBusLine.WaitFor(() => screen.Rows(2).All(v => v == "True"));
            screen.Page(">");
            Assert.Equal(new[] { "True", "True" }, screen.Rows(2));
            screen.Click("btn_clear");
            ShineBusLine.WaitFor(() => screen.Rows(2).All(v => v == "False"));
            screen.Page("<");
            Assert.Equal(new[] { "False", "False", "False", "False" }, screen.Rows(2));
        }

        [Fact]
        public void ReadingSelectedFaultsPicksEachInRegister200AndExportsItsDecodedRecords()
        {
            screen.ReadList();
            screen.Tick(1, true);
            screen.Page(">");
            screen.Tick(0, true);
            screen.Click("btn_RSelectCode");
            // each: the number 2 s after the flag, 1 s, eight blocks, 4 s
            ShineBusLine.WaitFor(() => screen.Result == "结果: 读取成功!", 40000);

            var downloader = new Downloader(screen.Line.Device);
            SenderModel reply = null;
            downloader.OnReseiveModel += (s, e) => reply = e.Sender;
            downloader.ReadSingleRegisterData(3, "1", 200, 1, true, ReadType.A);
            Assert.Equal("5", reply?.Content);

            string path = Path.Combine(Path.GetTempPath(), "faults_" + Guid.NewGuid().ToString("N") + ".csv");
            using (ComponentTests.AnswerDialogs(path))
                screen.Click("btn_export");
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Equal("结果 : 导出成功!", screen.Result);
            // the spreadsheet's second-to-last field first and its first last; a line a block,
            // eight a fault
            Assert.Equal("故障日期,故障码,设备编号,电池电压,温度,累计电量,运行时间,序列号,工作模式,运行状态,继电器状态,绝缘检测,防逆流,故障前工作模式,故障前运行状态,温度保护,故障时间", lines[0]);
            Assert.Equal(17, lines.Length);
            // the date's year from 2000, the time, a valid device number, scaled and offset values,
            // a 32-bit value, text, data-source texts, the relay and the flag bits
            Assert.Equal("2025-3-15,101,有效设备编号:0x12,51.2V,25℃,10000kWh,90min,SN20250001,并网,故障,闭合,禁止,允许,并网,正常,允许,8:30:5,", lines[1]);
            Assert.Equal(lines[1], lines[9]);
            // an empty block: device number 0 is invalid, each bit off
            Assert.Equal("2000-0-0,0,无效编号:0x0,0V,0℃,0kWh,0min,,待机,正常,断开,允许,关闭,待机,正常,关闭,0:0:0,", lines[2]);
        }
    }

    public sealed class DryContactScreen : ShineBusScreen<UC_DryContactFunction>
    {
        public TextBox Text(string property) => Find<TextBox>("txt_" + property);

        public string Result => Find<Label>("lb_readResult").Text;

        /// <summary>
        /// 一键读取: the blocks from 662 and 3016 into DryContactFunction.Default and the form.
        /// </summary>
        public void ReadAll()
        {
            Show();
            Find<Label>("lb_readResult").Text = "";
            Click("btn_Read_All");
            ShineBusLine.WaitFor(() => Result == "一键读取成功");
            // the second block
            ShineBusLine.WaitQuiet(Line.Device);
            Application.DoEvents();
        }

        /// <summary>
        /// Types a window's start and stop, writes them with its button and reads them back.
        /// </summary>
        public string[] WriteWindow(int window, string start, string stop)
        {
            ReadAll();
            TextBox[] times = { Text("DryStartTime\u00A0" + window), Text("DryStopTime\u00A0" + window) };
            times[0].Text = start;
            times[1].Text = stop;
            Button($"Time{window}设置").PerformClick();
            ShineBusLine.WaitFor(() => Result == "设置成功!");
            times[0].Text = times[1].Text = "";
            ReadAll();
            return times.Select(t => t.Text).ToArray();
        }
    }

    /// <summary>
    /// The dry contacts against the device stand-in (ShineBus.txt's registers 662–672 and 3016–3019).
    /// </summary>
    public class DryContactTests : IClassFixture<DryContactScreen>
    {
        readonly DryContactScreen screen;

        public DryContactTests(DryContactScreen screen)
        {
            this.screen = screen;
        }

        [Fact]
        public void ReadAllFillsTheFormFromTheTwoBlocks()
        {
            screen.ReadAll();
            // the combos' index, tenths of a percent, hour and minute bytes
            Assert.Equal(1, screen.Find<ComboBox>("Cbb_bDryFuncEnable").SelectedIndex);
            Assert.Equal("时间启动", screen.Find<ComboBox>("Cbb_bDryCtrlMode").Text);
            Assert.Equal("10.0", screen.Text("uwDryTurnOffPower").Text);
            Assert.Equal("5", screen.Text("uwDryStartDelayTime").Text);
            Assert.Equal(new[] { "08:00", "17:30", "20:00", "22:00" },
                new[] { "DryStartTime\u00A01", "DryStopTime\u00A01", "DryStartTime\u00A03", "DryStopTime\u00A03" }.Select(p => screen.Text(p).Text));
            Assert.Equal("22:00", DryContactFunction.Default.DryStopTime3);
        }

        [Fact]
        public void SetAllWritesEachValueByItsRatio()
        {
            screen.ReadAll();
            screen.Text("uwDryTurnOnPower").Text = "45.5";
            screen.Text("uwDryRunMinTime").Text = "12";
            screen.Click("btn_Set");
            // six writes, each after the flag in register 2
            ShineBusLine.WaitQuiet(screen.Line.Device);
            ShineBusLine.WaitFor(() => screen.Result == "设置成功!");
            screen.Text("uwDryTurnOnPower").Text = "";
            screen.Text("uwDryRunMinTime").Text = "";
            screen.ReadAll();
            Assert.Equal("45.5", screen.Text("uwDryTurnOnPower").Text);
            Assert.Equal("12", screen.Text("uwDryRunMinTime").Text);
            Assert.Equal("10.0", screen.Text("uwDryTurnOffPower").Text);
        }

        [Fact]
        public void ATimeButtonWritesItsWindowInOneFrame()
        {
            // hour and minute bytes; the next read still gets the block from 662
            Assert.Equal(new[] { "06:15", "07:45" }, screen.WriteWindow(2, "06:15", "07:45"));
        }

        [Fact]
        public void AWindowThatIsNoTimeIsWrittenAsMidnight()
        {
            Assert.Equal(new[] { "00:00", "00:00" }, screen.WriteWindow(2, "06:15", "late"));
        }
    }
}
