extern alias obvalio;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using Xunit;
using FrmMain = obvalio::Obvalio.FrmMain;

namespace Obvalio.Tests
{
    /// <summary>
    /// The program's main window, shown, with its serial side joined as Program.Start joins it
    /// (OpenSerialDevice), on the line's Device. The program keeps one BDC page a process, whose
    /// registries are static: they start empty here as at the program's start.
    /// </summary>
    sealed class ProgramWindow : IDisposable
    {
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        static ProgramWindow()
        {
            // Mono's Application.StartupPath is the folder of the process's first argument, here
            // the test host's; the program's (whose Config/ModbusBDCRTUModel.txt the BDC page
            // reads) is copied into the tests' folder.
            mono_runtime_set_main_args(1, new[] { SerialLine.Here("Obvalio.exe") });
        }

        public readonly FrmMain Main = new FrmMain { Width = 1280, Height = 900 };
        readonly List<Control> opened = new List<Control>();

        public ProgramWindow()
        {
            PubBDC.DicPMlst.Clear();
            PubBDC.DicBMlst.Clear();
            PubBDC.OnCeateBM = null;
            ((Dictionary<int, bool>)typeof(UC_BDCInfo).GetField("DicCheck", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            Main.OpenSerialDevice();
            Main.Show();
        }

        /// <summary>
        /// Opens the page of the type from the system menu, loaded in its tab.
        /// </summary>
        public T Open<T>() where T : Control
        {
            var menu = (ToolStripMenuItem)Main.MainMenuStrip.Items["MainMenu_Menu"];
            menu.DropDownItems.Cast<ToolStripItem>().First(i => (string)i.Tag == typeof(T).FullName).PerformClick();
            var view = (T)((TabPage)Main.OnShowMenu(typeof(T).FullName, typeof(T).FullName, false)).Controls[0];
            ShineBusLine.WaitFor(() => view.Controls.Find("TSB_Read", true).Length > 0);
            opened.Add(view);
            return view;
        }

        public static Button ReadButton(Control view) => (Button)view.Controls.Find("TSB_Read", true)[0];

        /// <summary>
        /// Waits (30 s at most) until the page shows the values for the properties of its models
        /// (labels tlab_ + name), then compares.
        /// </summary>
        public static void AssertShown(Control scope, string[] names, params string[] values)
        {
            Func<string[]> shown = () => names.Select(n => scope.Controls.Find("tlab_" + n, true)[0].Text).ToArray();
            var watch = Stopwatch.StartNew();
            while (!shown().SequenceEqual(values) && watch.ElapsedMilliseconds < 30000)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.Equal(values, shown());
        }

        /// <summary>
        /// Stops the pages polling and closes the window.
        /// </summary>
        public void Dispose()
        {
            foreach (Control view in opened.Distinct())
                view.GetType().GetMethod("SetStop").Invoke(view, new object[] { false });
            ShineBusLine.Close(Main, opened.Distinct().Select(v => (Downloader)v.GetType()
                .GetField("downloader", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(v)).ToArray());
        }
    }

    /// <summary>
    /// The BDC (Monitor) and SYN (OffGrid) pages and the unit selection, as the program's window
    /// joins them, against the device stand-in's registers (stubs/ModbusDevice/ShineBus.txt).
    /// </summary>
    public class MonitorPageTests : IClassFixture<ShineBusLine>
    {
        readonly ShineBusLine line;

        public MonitorPageTests(ShineBusLine line)
        {
            this.line = line;
        }

        static Control PM(int n) => PubBDC.dicBdc[n.ToString()];

        static Control BM(int n, int bm) => PM(n).Controls.Find("BM" + bm, true)[0];

        [Fact]
        public void TheBDCPageReadsThePMAndBMInformationUntilStopped()
        {
            using (var window = new ProgramWindow())
            {
                var page = window.Open<UC_BDCInfo>();
                Assert.Equal("UC_BDCInfo", PubBDC.KeyUI);
                Button read = ProgramWindow.ReadButton(page);
                read.PerformClick();
                Assert.Equal("Stop", read.Text);

                // PM1: system information (FC03 from 5000), internal and state information (FC04
                // from 4008; its BM count at 4041), the totals (FC04 from 3125); each by its read type
                ProgramWindow.AssertShown(PM(1), new[] { "Version", "Sequence", "Model", "Bus1", "BMMultiCount", "NegativeBus", "Bus2voltage",
                    "Status", "Mode", "TotalIncharge", "TotalLcharge", "ErrorChild", "WarnChild" },
                    "PM0101  ", "PMA2025001  ", "S01B02D03T04P05U06M07 08  ", "390  V", "8  ", "-379.5  V", "4000  V",
                    "正常运行  ", "放电  ", "6554  kWh", "1234.5  kWh", "3  ", "5  ");
                // the BMs of its first page: system (FC03 from 5400) and internal (FC04 from 5080) information
                ProgramWindow.AssertShown(BM(1, 0), new[] { "BCUSequence" }, "BM20250001  ");
                ProgramWindow.AssertShown(BM(1, 5), new[] { "BMSoftVersion", "BCUSequence", "BDCVolt", "BDCElectric", "BMMode", "TotalInLVoltage",
                    "HighUniteVolt", "BalanceStatus", "ID" },
                    "BM0101  ", "BM20250006  ", "51.7  V", "-10.5  A", "放电  ", "19660.8  Wh", "3.352  V", "1  ", "6  ");

                read.PerformClick();
                Assert.Equal("Read", read.Text);
                Assert.False(line.Device.serialPortHelper.IsConnected);
            }
        }

        [Fact]
        public void TheSYNPageReadsTheSystemACAndGeneratorInformationUntilStopped()
        {
            using (var window = new ProgramWindow())
            {
                var page = window.Open<UC_SYNInfo>();
                Assert.Equal("UC_SYNInfo", CommonHelper.KeyUI);
                Button read = ProgramWindow.ReadButton(page);
                read.PerformClick();
                Assert.Equal("Stop", read.Text);

                // system information (FC03 from 3250, FC04 from 3281) through the bound model: the
                // firmware is code and version, flags and states as their texts
                ProgramWindow.AssertShown(page, new[] { "FirmVersion", "bBoxDataUploadFlag", "bBoxConnectFlag", "ubBypassStatus", "ubFanStatus",
                    "uwSerialNum", "ubWorkMode", "uwWarnCode", "bNtcTemp" },
                    "SYNA013 ", "显示 ", "通讯正常 ", "Off ", "ON ", "SN20250001 ", "发电机 ", "5 ", "41.5 ℃");
                // AC and generator information (FC04 from 3281) in the labels of their tags
                ProgramWindow.AssertShown(page, new[] { "uwGridVolt", "uwGridCurr", "dGridWatt", "uwGridFreq", "uwGenVolt", "DGenWatt", "uwGenFreq" },
                    "230.1 V", "-5.2 A", "1200 W", "50.01 Hz", "231 V", "66000 W", "50 Hz");

                read.PerformClick();
                Assert.Equal("Read", read.Text);
                Assert.False(line.Device.serialPortHelper.IsConnected);
            }
        }

        [Fact]
        public void LeavingAPollingPageStopsIt()
        {
            using (var window = new ProgramWindow())
            {
                var bdc = window.Open<UC_BDCInfo>();
                ProgramWindow.ReadButton(bdc).PerformClick();
                var syn = window.Open<UC_SYNInfo>();
                Assert.Equal("Read", ProgramWindow.ReadButton(bdc).Text);
                Assert.Equal("UC_SYNInfo", PubBDC.KeyUI);
                ProgramWindow.ReadButton(syn).PerformClick();
                ProgramWindow.AssertShown(syn, new[] { "uwGridVolt" }, "230.1 V");

                window.Open<UC_BDCInfo>();
                Assert.Equal("Read", ProgramWindow.ReadButton(syn).Text);
                Assert.False(line.Device.serialPortHelper.IsConnected);
            }
        }

        /// <summary>
        /// A PM's BMs are numbered on from the BMs of the PMs before it: PM2's first BM is the
        /// device's ninth (5400 + 8 * 20, 5080 + 8 * 20) after PM1's eight. PM1's blocks run into
        /// PM2's registers, each shown as read at its own address.
        /// </summary>
        [Fact]
        public void APMsBMsFollowThoseOfThePMsBeforeIt()
        {
            using (var window = new ProgramWindow())
            {
                var page = window.Open<UC_BDCInfo>();
                ProgramWindow.ReadButton(page).PerformClick();
                // PM1's block from 4008 runs to PM2's registers from 4116: what PM2's fault 1 (4127)
                // shows, from either block
                var shown = new List<string>();
                Control fault = PM(2).Controls.Find("tlab_BCUError1", true)[0];
                fault.TextChanged += (s, e) => shown.Add(fault.Text);
                ((CheckBox)page.Controls.Find("Cb_2", true)[0]).Checked = true;
                ProgramWindow.AssertShown(PM(2), new[] { "Sequence", "BMMultiCount", "PositiveBus" }, "PMA2025002  ", "2  ", "381  V");
                ProgramWindow.AssertShown(BM(2, 0), new[] { "BCUSequence", "BDCVolt" }, "BM20250009  ", "52  V");
                ProgramWindow.AssertShown(BM(2, 1), new[] { "BCUSequence" }, "BM20250010  ");
                Assert.NotEmpty(shown);
                Assert.All(shown, text => Assert.Equal("0  ", text));
            }
        }

        /// <summary>
        /// The BM choice of a PM's header shows its BMs six to a page (6, 6, 6, 3), and reads again.
        /// </summary>
        [Fact]
        public void TheBMChoicePagesThroughThePMsBMs()
        {
            using (var window = new ProgramWindow())
            {
                var page = window.Open<UC_BDCInfo>();
                ProgramWindow.ReadButton(page).PerformClick();
                ProgramWindow.AssertShown(BM(1, 0), new[] { "BCUSequence" }, "BM20250001  ");
                var choice = (ComboBox)PM(1).Controls.Find("combo_PMModel2", true)[0];
                var panels = (TableLayoutPanel)PM(1).Controls.Find("tableLayoutPanel1", true)[0];

                choice.SelectedIndex = 1;
                Assert.Equal(new[] { "BM6", "BM7", "BM8", "BM9", "BM10", "BM11" }, panels.Controls.Cast<Control>().Select(c => c.Name));
                ProgramWindow.AssertShown(BM(1, 6), new[] { "BCUSequence" }, "BM20250007  ");
                ProgramWindow.AssertShown(BM(1, 7), new[] { "BCUSequence" }, "BM20250008  ");
                // PM1 has eight BMs: the ninth panel stays empty
                Assert.Equal("", BM(1, 8).Controls.Find("tlab_BCUSequence", true)[0].Text);

                choice.SelectedIndex = 3;
                Assert.Equal(new[] { "BM18", "BM19", "BM20" }, panels.Controls.Cast<Control>().Select(c => c.Name));
            }
        }

        /// <summary>
        /// A BM page chosen while reading is stopped opens no port and sends nothing; Read reads again.
        /// </summary>
        [Fact]
        public void ABMPageChosenWhileStoppedWaitsForRead()
        {
            using (var window = new ProgramWindow())
            {
                var page = window.Open<UC_BDCInfo>();
                Button read = ProgramWindow.ReadButton(page);
                read.PerformClick();
                read.PerformClick();
                ((ComboBox)PM(1).Controls.Find("combo_PMModel2", true)[0]).SelectedIndex = 1;
                Assert.False(line.Device.serialPortHelper.IsConnected);

                read.PerformClick();
                ProgramWindow.AssertShown(BM(1, 6), new[] { "BCUSequence" }, "BM20250007  ");
            }
        }
    }
}
