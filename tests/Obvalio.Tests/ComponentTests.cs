/*
 * Drives the component helpers the way the screens do: grid export through real save and open
 * dialogs, component-name files and peak splitting, integration point buffering, UI binding from
 * attributes, HJ212 uploads over loopback TCP, the Modbus frame monitor, and sequence tables in
 * SQLite. xUnit builds a new ComponentTests for each test, so each test gets its own temp folder,
 * removed again in Dispose. Modal dialogs are answered by a WinForms timer that AnswerDialogs
 * starts and the caller's using block stops. Shared static state, such as HelperComponent.Single
 * and HelpAction.OnAfterAddData, is put back by the tests that change it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ChromatogramComponent;
using DuiHelpers;
using NPOI.XSSF.UserModel;
using Obvalio.Component;
using Obvalio.Component.Chromatogram;
using Obvalio.Component.Cls;
using Obvalio.Component.Controls;
using Obvalio.Component.UploadData;
using Obvalio.Core;
using Obvalio.Core.Base;
using Obvalio.Core.DataModel;
using Xunit;

namespace Obvalio.Tests
{
    /// <summary>
    /// Three properties in two UIHelp groups: Ip and Saved under SystemSetting, Count under
    /// History; the binding test expects one group box per group and reads these defaults back from
    /// the built controls.
    /// </summary>
    class BindModel
    {
        [UIHelp(Langs.SystemSetting, Langs.IP, CtrlType.Txt)]
        public string Ip { get; set; } = "127.0.0.1";
        [UIHelp(Langs.SystemSetting, Langs.Save, CtrlType.ChkBox)]
        public bool Saved { get; set; } = true;
        [UIHelp(Langs.History, Langs.No, CtrlType.TxtV)]
        public int Count { get; set; } = 7;
    }

    /// <summary>
    /// 004's helpers and jobs, as the screens call them.
    /// </summary>
    public class ComponentTests : IDisposable
    {
        /// <summary>
        /// A random folder name per instance keeps one test's exported files from meeting
        /// another's.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "comp_" + Guid.NewGuid().ToString("N"));

        public ComponentTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Recursive, so any exported files still inside are removed with the folder.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// While the returned timer runs, a save or open dialog that opens is given the path and saved
        /// or opened, and a message box is closed: the clicks of a user.
        /// </summary>
        internal static System.Windows.Forms.Timer AnswerDialogs(string path)
        {
            // Ticks run on the UI thread through its message loop, which a modal dialog or message
            // box keeps pumping while the code under test waits in it.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
                // a message box first: a click queued now would run in its loop and open another
                Form box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    box.Close();
                    return;
                }
                foreach (Form form in forms.Where(f => f.GetType().Name == "DialogForm"))
                {
                    // clicked from the dialog's loop, not in this tick, which a message box
                    // the click opens would hold: the next tick closes it and clicks again
                    Button button = TypePath(form, path);
                    form.BeginInvoke((Action)button.PerformClick);
                }
            };
            timer.Start();
            // The caller disposes the timer at the end of its using block, which stops it from
            // answering later dialogs.
            return timer;
        }

        /// <summary>
        /// Mono's file dialog: the path typed as the file name; returns its Save or Open button.
        /// Mono opens the dialog in the last folder used, which a test may have deleted, and
        /// refuses to save or open from there: the dialog goes to Personal (the home folder) first.
        /// </summary>
        internal static Button TypePath(Form dialog, string path)
        {
            Control personal = ShineBusToolsTests.Descendants(dialog).First(c => c.Text == "Personal");
            // OnClick is protected on Control, so it is reached by reflection to raise the click
            // the Personal entry would get from the mouse.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(personal, new object[] { EventArgs.Empty });
            Label label = dialog.Controls.OfType<Label>().First(l => l.Text == "File name:");
            // Only controls of exactly the ComboBox type count, and of those the one whose top is
            // nearest the label's top is taken as the name box; with the label at 300, a box at
            // 298 wins over one at 330.
            dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = path;
            return dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open");
        }

        static DataGridView Grid()
        {
            // Adding rows is switched off so the grid holds just the two data rows, without the
            // blank new row an editable grid shows last.
            var dgv = new DataGridView { AllowUserToAddRows = false };
            dgv.Columns.Add("Name", "Name");
            dgv.Columns.Add("Conc", "Conc");
            dgv.Rows.Add("CO", "1.5");
            dgv.Rows.Add("NO", "20");
            new Form().Controls.Add(dgv);
            return dgv;
        }

        [Fact]
        public void CsvExportOfAGridIsReadBackByReadCsv()
        {
            string path = Path.Combine(dir, "grid.csv");
            DataGridView dgv = Grid();
            // The export asks for its path in a save dialog, which the timer fills with path; the
            // test expects 1 back from the CSV export.
            using (AnswerDialogs(path))
                Assert.Equal(1, FileExport.DataGridViewToCSV_Int(dgv, FileExport.DgvToString(dgv)));

            DataTable table = FileExport.ReadCSV(path, true);
            // The column names come back as the header text with the column index appended: Name
            // at 0 becomes Name0, Conc at 1 becomes Conc1.
            Assert.Equal(new[] { "Name0", "Conc1" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "CO", "1.5" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "NO", "20" }, table.Rows[1].ItemArray);
            Assert.Equal(2, table.Rows.Count);
        }

        [Fact]
        public void ExcelExportOfAGridOpensInNpoiAndIsReadBackByReadFromExcel()
        {
            string path = Path.Combine(dir, "grid.xlsx");
            // The Excel export gets its path through the same dialog answering.
            using (AnswerDialogs(path))
                FileExport.ExportExcels(Grid(), "data");

            using (var fs = File.OpenRead(path))
            {
                // NPOI reads the file apart from the export's own reader: row 0 holds the headers,
                // so row 2 is the second data row, and the first column must have a width above
                // zero.
                var sheet = new XSSFWorkbook(fs).GetSheetAt(0);
                Assert.Equal("Conc", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("NO", sheet.GetRow(2).GetCell(0).StringCellValue);
                Assert.True(sheet.GetColumnWidth(0) > 0);
            }
            // Element 0 is the first sheet; its first row becomes the column names and the data
            // rows come back as strings.
            DataTable table = FileExport.ReadFromExcel(path)[0];
            Assert.Equal(new[] { "Name", "Conc" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "CO", "1.5" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "NO", "20" }, table.Rows[1].ItemArray);

            // sheets are asked for by number, the first being 1
            XSSFWorkbook book;
            using (var fs = File.OpenRead(path))
                book = new XSSFWorkbook(fs);
            // A second sheet with one cell is added and written back over the file, so sheet
            // number 2 below is this sheet, its only cell becoming the column name.
            book.CreateSheet("more").CreateRow(0).CreateCell(0).SetCellValue("Gas");
            using (var fs = File.Create(path))
                book.Write(fs);
            Assert.Equal("Gas", FileExport.ReadFromExcel(path, new List<int> { 2 })[0].Columns[0].ColumnName);
        }

        [Fact]
        public void HelperComponentReadsItsNameFilesAndSplitsMergedPeaksByRatio()
        {
            // The helper reads its name files from Config under the program folder, so N6500 files
            // are written there before Init.
            string config = Path.Combine(Service.ProgramDir, "Config");
            Directory.CreateDirectory(config);
            File.WriteAllLines(Path.Combine(config, "CompNameN6500.txt"), new[] { "Ethane/乙烷/Ethane", "Propane/丙烷/Propane", "Benzene/苯/Benzene" });
            // Merged names are joined by + with an optional ratio: 1:3 gives parts 1 and 3, which
            // sum to the RatioTotalVal of 4, while Benzene's empty ratio leaves it a single
            // component.
            File.WriteAllLines(Path.Combine(config, "ComponentNamesN6500.txt"), new[] { "乙烷+丙烷/Ethane+Propane/1:3", "苯/Benzene/" });
            HelperComponent.Single.Init(ModulesType.N6500);

            Assert.Equal("Propane", HelperComponent.Single.GetComponentItemByName("丙烷").Field);
            ComponentName merged = HelperComponent.Single.GetComponentNames("乙烷+丙烷");
            Assert.Equal(new[] { "Ethane", "Propane" }, merged.Items.Select(i => i.Field));
            Assert.Equal(4, merged.RatioTotalVal);

            var sample = new Sample("S1", EmSampleType.Analysis);
            sample.PeakList.Add(new Peak("S1", "乙烷+丙烷") { Concentration = 8 });
            sample.PeakList.Add(new Peak("S1", "苯") { Concentration = 1.5m });
            var his = HelperComponent.Single.PeakListToHistoryData(sample);
            // The merged peak's 8 is split by ratio: 8 × 1 / 4 = 2 for ethane and 8 × 3 / 4 = 6
            // for propane.
            Assert.Equal(2, his.Ethane);
            Assert.Equal(6, his.Propane);
            Assert.Equal(1.5, his.Benzene);
            // TVOC sums the split and single values: 2 + 6 + 1.5 = 9.5.
            Assert.Equal(9.5, his.TVOC);
            // the names of the program's module (the first of the shipped settings) again
            HelperComponent.Single.Init(ModulesType.N3608);
        }

        [Fact]
        public void HelperIntegralKeepsFreeAndIntegratingPointsApartAndHandsOnEachPointOnce()
        {
            // Points sit in FreeFIDList while idle and in IntegralList while integrating, and are
            // handed on through GetIncrement; the two actions count the curve resets and the
            // points present when the curve is saved.
            var integral = new HelperIntegral();
            int resets = 0, saves = 0;
            integral.Action_ResetCurve = () => resets++;
            integral.Action_SaveCurve = () => saves += integral.IntegralList.Count;
            // Before StartIntegral these are free points, and both come back as one increment.
            integral.AddIntegral(0f, 1f);
            integral.AddIntegral(0.1f, 2f);
            Assert.Equal(2, integral.GetIncrement().Count);

            // Starting drops the free points, so the integrating curve begins empty.
            integral.StartIntegral("S1");
            Assert.Empty(integral.FreeFIDList);
            integral.AddIntegral(0f, 5f);
            integral.AddIntegral(0.1f, 6f);
            Assert.Equal(new[] { 5f, 6f }, integral.GetIncrement().Select(p => p.Y));
            integral.AddIntegral(0.2f, 7f);
            // each increment starts at the last point handed on, so the curve stays joined
            Assert.Equal(new[] { 6f, 7f }, integral.GetIncrement().Select(p => p.Y));
            // With no new point the increment is just the last point handed on, not an empty list.
            Assert.Equal(new[] { 7f }, integral.GetIncrement().Select(p => p.Y));
            Assert.Equal(3, integral.IntegralList.Count);

            // Stopping saves the curve with its 3 points and leaves the integrating state, so the
            // next point goes to the free list and IntegralList stays at 3.
            integral.StopIntegral();
            Assert.Equal(3, saves);
            Assert.False(integral.IsIntegralState);
            integral.AddIntegral(0.3f, 1f);
            Assert.Equal(3, integral.IntegralList.Count);
            Assert.Single(integral.FreeFIDList);
            // The reset count is pinned only as a lower bound of two.
            Assert.True(resets >= 2);
        }

        [Fact]
        public void HelperUCBindingBuildsOneGroupPerUIHelpGroupWithABoundControlPerProperty()
        {
            var model = new BindModel();
            var panel = new Panel { Size = new System.Drawing.Size(600, 400) };
            var form = new Form();
            form.Controls.Add(panel);
            var binding = new HelperUCBinding { ToolTiplist = new ToolTip() };
            // Controls are built into the panel from the model's UIHelp attributes; the form is
            // closed in finally even when an assertion fails.
            binding.CreateInputTypeUIBind(panel, false, model);
            form.Show();
            try
            {
                // Each group box is named gpb_ plus its group, in the order the groups first
                // appear on the model.
                Assert.Equal(new[] { "gpb_SystemSetting", "gpb_History" }, binding.DicControls.Keys);
                // The first child of the SystemSetting box holds two controls, one for Ip and one
                // for Saved.
                Assert.Equal(2, binding.DicControls["gpb_SystemSetting"].Controls[0].Controls.Count);
                Assert.IsType<TextBox>(binding.GetUICtrls(Langs.SystemSetting, Langs.IP).ctl_Content);
                Assert.Equal("127.0.0.1", binding.GetUICtrls(Langs.SystemSetting, Langs.IP).ctl_Content.Text);
                // ChkBox builds a SwitchLabel whose IsTrue shows Saved's default of true.
                Assert.True(((SwitchLabel)binding.GetUICtrls(Langs.SystemSetting, Langs.Save).ctl_Content).IsTrue);
                // The binding runs both ways: typing 12 into the TxtV box for Count writes 12 back
                // into the model.
                binding.GetUICtrls(Langs.History, Langs.No).ctl_Content.Text = "12";
                Assert.Equal(12, model.Count);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void TCPClientSendsItsHJ212PacketAndTakesExeRtnAsSuccess()
        {
            // Port 0 lets the system pick a free loopback port, which is read back from the
            // endpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var client = new TCPClient();
            // Fixed values make the packet predictable: DataTime is the first 14 digits of QN, and
            // 1.234 and 5 are written with two decimals as 1.23 and 5.00.
            var hj212 = new HJ212Param { QN = "20201103020751554", ST = "22", CN = "2011", PW = "123456", MN = "MN01", Flag = "5", ID = 1, ConcDic = new Dictionary<string, double> { { "a01", 1.234 }, { "a02", 5 } } };
            string reply = null;
            client.action_RecExeRtn = s => reply = s;
            // SendData is called before the platform side accepts; the connection waits in the
            // listener's backlog until AcceptTcpClient takes it.
            client.SendData("127.0.0.1", port, new UpLoadData { SampleName = "S1" }, client.MakeSendDataPack("N7000Upload", hj212));

            using (TcpClient platform = listener.AcceptTcpClient())
            {
                NetworkStream stream = platform.GetStream();
                byte[] buffer = new byte[4096];
                int n = stream.Read(buffer, 0, buffer.Length);
                string data = "QN=20201103020751554;ST=22;CN=2011;PW=123456;MN=MN01;Flag=5;CP=&&DataTime=20201103020751;a01-Rtd=1.23,a01-Flag=N;a02-Rtd=5.00,a02-Flag=N&&";
                // The frame starts with ## and the data length as four digits, so a 140-character
                // data part would give ##0140, followed by the data itself.
                Assert.Equal("##" + data.Length.ToString("0000") + data, Encoding.ASCII.GetString(buffer, 0, 6 + data.Length));
                // The two CRC16 bytes are computed over the data part only, without the ## header
                // and length.
                Assert.Equal(HelperCRC.GetCRC16(Encoding.ASCII.GetBytes(data), true), buffer.Skip(6 + data.Length).Take(2));
                // CR LF ends the frame, and nothing else follows within what the one read
                // returned.
                Assert.Equal(new byte[] { 0x0D, 0x0A }, buffer.Skip(8 + data.Length).Take(n - 8 - data.Length));

                // An answer carrying ExeRtn=1 is what the client records as a successful send.
                byte[] answer = Encoding.ASCII.GetBytes("QN=20201103020751554;ST=91;Flag=4;CP=&&ExeRtn=1&&");
                stream.Write(answer, 0, answer.Length);
                // The reply reaches the callback later, so the test polls for it before closing
                // the connection.
                ProtocolTests.WaitFor(() => reply != null);
            }
            listener.Stop();
            Assert.Contains("ExeRtn=1", reply);
            Assert.Equal(SendModleEnum.SendSucess, client.CurrentSendByteModle.sendModleEnum);
        }

        [Fact]
        public void DataMessageMonitorDecodesEachFunctionCode()
        {
            // Each AddData call is caught through the static hook as a six-part tuple: Item3 is
            // the function code in hex, Item5 the frame as hex or the given text, Item6 the
            // decoded description.
            var entries = new List<Tuple<string, string, string, string, string, string>>();
            HelpAction.OnAfterAddData = entries.Add;
            try
            {
                // A standard 03 reply: byte count 4, then the registers 0x000A and 0x0014, shown
                // as 10 and 20.
                DataMessageMonitor.AddData("R", new byte[] { 0x01, 0x03, 0x04, 0x00, 0x0A, 0x00, 0x14, 0xAB, 0xCD }, 9, "");
                // In the 0A and 0C frames the numbers the assertions expect appear as big-endian
                // pairs: 0x0064 and 0x00C8 are 100 and 200, and 0x03E8 is the sampling rate 1000.
                DataMessageMonitor.AddData("R", new byte[] { 0xAA, 0x0A, 0x00, 0x05, 0x01, 0x02, 0x00, 0x64, 0x00, 0xC8, 0xAB, 0xCD }, 12, "");
                DataMessageMonitor.AddData("R", new byte[] { 0xAA, 0x0C, 0x00, 0x03, 0x01, 0x02, 0x00, 0x01, 0x00, 0x02, 0x00, 0x03, 0x00, 0x04, 0x03, 0xE8, 0x00, 0x0A, 0x00, 0x14, 0xAB, 0xCD }, 22, "");
                // Sent frames are decoded as requests: 03 gives start address 0x0010, which is 16,
                // and count 2; 06 gives address 16 and value 0x012C, which is 300.
                DataMessageMonitor.AddData("S", new byte[] { 0x01, 0x03, 0x00, 0x10, 0x00, 0x02, 0xAB, 0xCD }, 8, "");
                DataMessageMonitor.AddData("S", new byte[] { 0x01, 0x06, 0x00, 0x10, 0x01, 0x2C, 0xAB, 0xCD }, 8, "");
                // For the 0x83 exception reply the passed text takes the place of the hex in
                // Item5.
                DataMessageMonitor.AddData("R", new byte[] { 0x01, 0x83, 0x02, 0xAB, 0xCD }, 5, "exception");
            }
            finally
            {
                // The hook is static, so it is cleared even on failure, keeping later monitor
                // calls out of this list.
                HelpAction.OnAfterAddData = null;
            }

            Assert.Equal(new[] { "03", "0A", "0C", "03", "06", "83" }, entries.Select(e => e.Item3));
            Assert.Equal("03:已接收-数据数量2,数量集合:10,20,", entries[0].Item6);
            Assert.Equal("0A:已接收-Addr:帧字节:5-芯片ID:1-PageID:2&数据数量2,数量集合==>1: 100, 2: 200, ", entries[1].Item6);
            Assert.Equal("0C:已接收-Addr:帧字节:3-芯片ID:1-波形序列号:2-WaveID集合:1_2_3_4-采样率:1000-数据数量2,数量集合:10,20,", entries[2].Item6);
            Assert.Equal("03:已发送-Addr:16-Length:2 ", entries[3].Item6);
            Assert.Equal("06:已发送-Addr:16-设置值:300 ", entries[4].Item6);
            Assert.Equal("exception", entries[5].Item5);
            // For a normal frame Item5 is every byte as two hex digits, the two CRC bytes
            // included.
            Assert.Equal("0103040 00A0014ABCD".Replace(" ", ""), entries[0].Item5);
        }

        [Fact]
        public void HelperDALStoresSequenceConfigurationsAndTheirOrder()
        {
            // The shared test database has to be ready, as the SQLite tests prepare it, before
            // HelperDAL touches it.
            Assert.True(SQLiteTests.FreshBrilerelDb.Value);
            // One past the current maximum id, or 1 when MaxID gives 0 or less, so reruns on the
            // same database do not collide; the id also goes into the name.
            int listId = Math.Max(HelperDAL.MaxID<SequenceConfigList>(), 0) + 1;
            HelperDAL.AddSequenceConfigList(new SequenceConfigList { Id = listId, Name = "Day" + listId, InTime = DateTime.Now });
            Assert.Equal("Day" + listId, HelperDAL.GetSequenceConfigList(listId).Name);
            Assert.Contains(HelperDAL.GetSequenceConfigList(), l => l.Id == listId);

            // Loading this list's items first fills ls_SequenceConfigItems, which the later calls
            // index into.
            HelperDAL.GetSequenceConfigItems(listId);
            Assert.True(HelperDAL.AddSequenceConfig(new SequenceConfigItem { SequeConfigID = listId, Name = "A", Counts = 2 }));
            Assert.True(HelperDAL.AddSequenceConfig(new SequenceConfigItem { SequeConfigID = listId, Name = "B", Counts = 1 }));

            // The first item cannot move up, so that gives false; moving it down swaps A and B.
            Assert.False(HelperDAL.UpSequenceConfig(0));
            Assert.True(HelperDAL.DownSequenceConfig(0));
            Assert.Equal(new[] { "B", "A" }, HelperDAL.GetSequenceConfigItems(listId).Select(i => i.Name));
            // Index 1 is A after the swap; its new name holds a quote and is read back unchanged
            // below.
            HelperDAL.UpdateSequenceConfigItem("Name", "A'1", $"{HelperDAL.ls_SequenceConfigItems[1].Id}");

            List<SequenceRunState> states = HelperDAL.GetOrCreateSequenceConfigRunState(listId);
            Assert.Equal(new[] { "B", "A'1" }, states.Select(s => s.Name));
            // A second call gives the same ids, so existing run states are reused rather than
            // created again.
            Assert.Equal(states.Select(s => s.Id), HelperDAL.GetOrCreateSequenceConfigRunState(listId).Select(s => s.Id));

            // Index 0 is B, so only A'1 is left.
            HelperDAL.DelSequenceConfig(HelperDAL.ls_SequenceConfigItems[0]);
            Assert.Equal(new[] { "A'1" }, HelperDAL.GetSequenceConfigItems(listId).Select(i => i.Name));
        }

        [Fact]
        public void HelperComponentSplitsAMergedEntryWrittenWithoutARatioEqually()
        {
            string config = Path.Combine(Service.ProgramDir, "Config");
            Directory.CreateDirectory(config);
            File.WriteAllLines(Path.Combine(config, "CompNameN6500.txt"), new[] { "Ethylene/乙烯/Ethylene", "Propene/丙烯/Propene" });
            File.WriteAllLines(Path.Combine(config, "ComponentNamesN6500.txt"), new[] { "乙烯+丙烯/Ethylene+Propene/" });
            HelperComponent.Single.Init(ModulesType.N6500);

            var sample = new Sample("S1", EmSampleType.Analysis);
            sample.PeakList.Add(new Peak("S1", "乙烯+丙烯") { Concentration = 3 });
            var his = HelperComponent.Single.PeakListToHistoryData(sample);
            // Without a ratio after the last slash the merged entry is split equally: 3 / 2 = 1.5
            // for each.
            Assert.Equal(1.5, his.Ethylene);
            Assert.Equal(1.5, his.Propene);
            // Restores the N3608 names on the shared singleton, as the ratio test does.
            HelperComponent.Single.Init(ModulesType.N3608);
        }

        [Fact]
        public void TCPClientUploadsEachItemOfAListInTheUnitShownAndThenRaisesItsFinishFlag()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // the readings are in ppb; μmol/mol is ppm
            var client = new TCPClient { DisplayUnit = "μmol/mol" };
            // Nullable so the wait can tell a flag not yet raised from a raised false.
            bool? finished = null;
            client.GetFinishFlag = f => finished = f;
            var packets = new List<byte[]>();
            foreach (double ppb in new[] { 1234.0, 5000.0 })
                packets.Add(client.MakeSendDataPack("N7000Upload", new HJ212Param { QN = "20201103020751554", ST = "22", CN = "2011", PW = "123456", MN = "MN01", Flag = "5", ID = 3, ConcDic = new Dictionary<string, double> { { "a01", ppb } } }));
            // Each item of the list goes over its own connection, so the platform side accepts
            // twice and answers each with ExeRtn=1.
            client.SendData("127.0.0.1", port, new List<UpLoadData> { new UpLoadData { SampleName = "S1" }, new UpLoadData { SampleName = "S2" } }, packets);

            var received = new List<string>();
            for (int k = 0; k < 2; k++)
            {
                var accept = listener.AcceptTcpClientAsync();
                // A ten-second bound makes a missing connection fail the test instead of hanging
                // the run.
                Assert.True(accept.Wait(10000));
                using (TcpClient platform = accept.Result)
                {
                    NetworkStream stream = platform.GetStream();
                    byte[] buffer = new byte[4096];
                    received.Add(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                    byte[] answer = Encoding.ASCII.GetBytes("QN=20201103020751554;ST=91;Flag=4;CP=&&ExeRtn=1&&");
                    stream.Write(answer, 0, answer.Length);
                }
            }
            // The finish flag is raised after the sends, so the test waits for it before checking
            // that it is true.
            ProtocolTests.WaitFor(() => finished != null);
            listener.Stop();
            Assert.True(finished);
            // 1234 ppb is 1.234 μmol/mol, written as 1.23, and 5000 ppb is written as 5.00.
            Assert.Contains("a01-Rtd=1.23,", received[0]);
            Assert.Contains("a01-Rtd=5.00,", received[1]);
        }
    }
}
