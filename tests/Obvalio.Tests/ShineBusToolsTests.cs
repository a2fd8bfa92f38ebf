/*
 * Drives the program's system-menu tools through their own controls against the device process on
 * the serial line, and checks what reaches the device or the disk. One ProgramLine fixture is
 * shared by every test here: the started main form, a ShineBusLine and a temporary folder. The
 * update page is moved out of its tab into a window of the test thread and moved back afterwards.
 * The modal tools are reached through InDialog, which works the dialog from a timer while it
 * shows. File dialogs are answered through ComponentTests.AnswerDialogs, and waits pump window
 * messages until the shown text changes.
 */
extern alias obvalio;

using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ShineBus.Frm;
using ShineBus.Model;
using ShineBus.UI;
using Xunit;
using FrmMain = obvalio::Obvalio.FrmMain;

namespace Obvalio.Tests
{
    /// <summary>
    /// The program, started as Program.Start starts it, its serial Device on the line to the
    /// device stand-in, which keeps the last file uploaded at the line's device end + ".upload".
    /// </summary>
    public sealed class ProgramLine : IDisposable
    {
        /// <summary>
        /// ProgramTests.Started.Value is one started program, so all tests here act on the same
        /// FrmMain and the same tabs.
        /// </summary>
        public readonly FrmMain Main = ProgramTests.Started.Value;
        /// <summary>
        /// Field initializers run in order, so the program is started before the line is made; the
        /// line's snapshot of the Device's port then sees the program's port, and its Dispose puts
        /// that port back.
        /// </summary>
        public readonly ShineBusLine Line = new ShineBusLine();
        /// <summary>
        /// A fresh GUID folder per fixture holds the files the tests browse for; Dispose deletes it
        /// with everything in it.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "obvalio-tools-" + Guid.NewGuid().ToString("N"));

        public ProgramLine()
        {
            Directory.CreateDirectory(Dir);
        }

        /// <summary>
        /// The device process writes each uploaded file next to its end of the line, so the tests
        /// compare bytes with this file.
        /// </summary>
        public string Received => Line.DevicePort + ".upload";

        /// <summary>
        /// Items are matched by exact Text, so a caller must pass the text in the program's current
        /// language; First throws when nothing matches.
        /// </summary>
        public ToolStripItem Menu(string text) =>
            ((ToolStripMenuItem)Main.MainMenuStrip.Items["MainMenu_Menu"]).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text);

        public void Dispose()
        {
            // Closes the port and ends the device and cable processes before the folder goes.
            Line.Dispose();
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// The serial device's tools as the program's system menu opens them, against the stand-in.
    /// </summary>
    public class ShineBusToolsTests : IClassFixture<ProgramLine>
    {
        readonly ProgramLine program;

        public ShineBusToolsTests(ProgramLine program)
        {
            this.program = program;
        }

        /// <summary>
        /// The update page the menu opens, shown in a window of this thread (the program's window is
        /// never shown in the tests) and put back in its tab afterwards; the key it answers under is
        /// the shown tab's.
        /// </summary>
        sealed class UpdatePage : IDisposable
        {
            /// <summary>
            /// The tab the view came from, kept so Dispose can give the view back to it.
            /// </summary>
            readonly TabPage page;
            readonly Form window = new Form { Width = 900, Height = 700 };
            public readonly UC_UpdateProcess View;

            public UpdatePage(ProgramLine program)
            {
                // Clicking the update item sets CommonHelper.KeyUI; the assertion pins the key the
                // view will answer under before it is taken.
                program.Menu(Obvalio.Core.PubLangSer.Lang(Obvalio.Core.Langs.U更新)).PerformClick();
                Assert.Equal("UC_RecordFIle", CommonHelper.KeyUI);
                // With the type's full name as key and title, OnShowMenu hands back the tab that
                // holds the view.
                page = (TabPage)program.Main.OnShowMenu(typeof(UC_UpdateProcess).FullName, typeof(UC_UpdateProcess).FullName, false);
                View = (UC_UpdateProcess)page.Controls[0];
                // A control has one parent, so adding the view to the window takes it out of the
                // tab.
                window.Controls.Add(View);
                window.Show();
            }

            /// <summary>
            /// Once the writes its steps still have queued are sent (a value goes 2 s after its flag,
            /// a baud reset 1.5 s after its step) and nothing more for 5 s, as when another tab is
            /// shown: the page handles no more replies.
            /// </summary>
            public void Dispose()
            {
                // New frames show up as a change in this box's text.
                RichTextBox frames = Find<RichTextBox>(View, "rtbRunByte");
                string seen = frames.Text;
                // quiet restarts on each change and all caps the wait at 60 s: a flag write and
                // its value 2 s later restart it twice, so the loop ends 5 s after the value.
                var quiet = System.Diagnostics.Stopwatch.StartNew();
                var all = System.Diagnostics.Stopwatch.StartNew();
                while (quiet.ElapsedMilliseconds < 5000 && all.ElapsedMilliseconds < 60000)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                    if (frames.Text != seen)
                    {
                        seen = frames.Text;
                        quiet.Restart();
                    }
                }
                // With both keys emptied no view's key matches the shown one, which is what stops
                // this view taking replies.
                PubBDC.KeyUI = CommonHelper.KeyUI = "";
                // The view goes back to its tab before the window is disposed; disposing a form
                // disposes its child controls, and the view would go with it.
                page.Controls.Add(View);
                window.Dispose();
                // Its handle, made on this thread, goes too: shown again in its tab (another test
                // may select it), the page would wait for this thread to show a reply.
                typeof(Control).GetMethod("DestroyHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(View, null);
            }
        }

        /// <summary>
        /// Searches all descendants by Name; [0] throws if none is found, and the cast throws on a
        /// control of another type.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

        /// <summary>
        /// Browses for the file (the dialog answered) and waits for the baud rate that browsing
        /// resets; returns the step log.
        /// </summary>
        static RichTextBox Browse(UC_UpdateProcess view, string file)
        {
            // richTextBuffer is the step log, the box the waits below read.
            RichTextBox steps = Find<RichTextBox>(view, "richTextBuffer");
            // The open-file dialog the browse button shows is answered with file; the answer lasts
            // only until the click returns.
            using (ComponentTests.AnswerDialogs(file))
                Find<Button>(view, "buttonBrowse").PerformClick();
            Assert.Equal(file, Find<TextBox>(view, "textBoxFilePath").Text);
            // Browsing starts a baud reset; waiting for its success keeps Update from starting on
            // a line that is still switching.
            ShineBusLine.WaitFor(() => steps.Text.Contains("重置波特率成功!"));
            return steps;
        }

        /// <summary>
        /// Browses for the file, then Update, and waits for the end the step log shows.
        /// </summary>
        static void Update(UC_UpdateProcess view, string file, string end)
        {
            RichTextBox steps = Browse(view, file);
            Find<Button>(view, "buttonUpdate").PerformClick();
            // The whole update gets up to 60 s: each step's frames are sent and answered before
            // the next step.
            ShineBusLine.WaitFor(() => steps.Text.Contains(end), 60000);
            ShineBusLine.WaitFor(() => steps.Text.Contains("重置波特率成功!"), 10000);
        }

        static byte[] FileOf(int length)
        {
            // Each byte is i × 7 + 3 cut to a byte: 3, 10, 17 … 255 at i = 36, then 6 at i = 37.
            // FileOf(200) is therefore the first 200 bytes of FileOf(201).
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 + 3)).ToArray();
        }

        [Fact]
        public void UpdateSendsTheFileStepByStepAndTheDeviceReceivesIt()
        {
            string file = Path.Combine(program.Dir, "firmware.bin");
            byte[] content = FileOf(300);
            File.WriteAllBytes(file, content);
            using (var page = new UpdatePage(program))
            {
                UC_UpdateProcess view = page.View;
                Update(view, file, "MCU烧录成功!");
                // The device's copy must match byte for byte, so a frame lost, cut or sent twice
                // fails here.
                Assert.Equal(content, File.ReadAllBytes(program.Received));

                string steps = Find<RichTextBox>(view, "richTextBuffer").Text;
                // Three progress frames, because 300 bytes at up to 128 per frame are 128 + 128 +
                // 44.
                string[] order = { "步骤1.设置波特率进行中", "当前程序波特率为38400", "步骤2.等待系统就绪进行中", "步骤3.发送文件长度进行中",
                    "步骤4.发送文件CRC校验进行中", "重发CRC校验成功!", "步骤5.擦除外部Flash进行中", "进度: 3/3  100%", "步骤7.发送结束命令进行中",
                    "发送结束命令已成功!", "进度为100%", "MCU烧录成功!", "步骤10.重置波特率进行中", "重置波特率成功!" };
                int[] at = order.Select(text => steps.IndexOf(text)).ToArray();
                // Each text must be found and their positions must rise in the order listed; steps
                // is the message shown on failure.
                Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), steps);

                // the frames sent: the length (300 = 0x12C), the CRC-32 the device checked, the erase,
                // three flash frames of up to 128 bytes with their index and count, the end
                string frames = Find<RichTextBox>(view, "rtbRunByte").Text;
                Assert.Contains("下行报文:01 17 02 00 00 01 2C ", frames);
                Assert.Contains("下行报文:01 17 04 ", frames);
                // The third frame: index 2 and 0x2C = 44 bytes, the 300 − 2 × 128 left over.
                Assert.Contains("下行报文:01 17 05 00 02 2C ", frames);
                Assert.Contains("上行报文:", frames);

                // the context menu exports the step log and the frames
                string log = Path.Combine(program.Dir, Guid.NewGuid().ToString("N") + ".txt");
                // The save dialog of the export is answered with log, a new name in the fixture
                // folder.
                using (ComponentTests.AnswerDialogs(log))
                    Find<RichTextBox>(view, "richTextBuffer").ContextMenuStrip.Items["tsmiExportStep"].PerformClick();
                Assert.Contains("MCU烧录成功!", File.ReadAllText(log));
            }
        }

        [Fact]
        public void ACertificateGoesWithItsKindAndIsCheckedInsteadOfPolled()
        {
            string file = Path.Combine(program.Dir, "device.pem");
            byte[] content = FileOf(200);
            File.WriteAllBytes(file, content);
            using (var page = new UpdatePage(program))
            {
                UC_UpdateProcess view = page.View;
                // The box and the device type are set before Update, as the upload reads them.
                Find<CheckBox>(view, "Cb_CertificateType").Checked = true;
                Find<ComboBox>(view, "comboBoxDeviceType").SelectedIndex = 2;
                try
                {
                    // A certificate ends on the check command's success, not on the flash success
                    // the firmware run waits for.
                    Update(view, file, "发送检查命令成功!");
                }
                finally
                {
                    // The view is kept in its tab for later tests, so the box is cleared even when
                    // the update fails.
                    Find<CheckBox>(view, "Cb_CertificateType").Checked = false;
                }
                Assert.Equal(content, File.ReadAllBytes(program.Received));
                // register 20001 (0x4E21) takes the kind 3; a certificate's flash frames are command
                // 04, its check 05
                string frames = Find<RichTextBox>(view, "rtbRunByte").Text;
                Assert.Contains("下行报文:01 06 4E 21 00 03 ", frames);
                // The second frame: index 1 and 0x48 = 72 bytes, the 200 − 128 left over.
                Assert.Contains("下行报文:01 17 04 00 01 48 ", frames);
                Assert.Contains("下行报文:01 17 05 ", frames);
                // No step 9 means the device was not polled after the check.
                Assert.DoesNotContain("步骤9", Find<RichTextBox>(view, "richTextBuffer").Text);
            }
        }

        [Fact]
        public void AFileThatChangesWhileItIsSentEndsInTheDevicesFaultCode()
        {
            string file = Path.Combine(program.Dir, "changed.bin");
            File.WriteAllBytes(file, FileOf(200));
            using (var page = new UpdatePage(program))
            {
                UC_UpdateProcess view = page.View;
                // Browsing first sets the path and resets the baud before the file changes.
                RichTextBox steps = Browse(view, file);
                // the frames are cut when Update is pressed, the length and CRC-32 read at their steps
                Find<Button>(view, "buttonUpdate").PerformClick();
                // The rewrite lands after the frames are cut from 200 bytes but before the later
                // steps read the 201-byte file.
                File.WriteAllBytes(file, FileOf(201));
                ShineBusLine.WaitFor(() => steps.Text.Contains("失败！故障码：101"), 60000);
                // The fault code shows in the result label as well as in the step log.
                Assert.Equal("失败！故障码：101", Find<Label>(view, "lbResut").Text);
                ShineBusLine.WaitFor(() => steps.Text.Contains("重置波特率成功!"));
                // The device still holds exactly the 200 bytes that were cut into frames.
                Assert.Equal(FileOf(200), File.ReadAllBytes(program.Received));
            }
        }

        [Fact]
        public void AFlashFrameTheDeviceAcknowledgesAsAnotherIsResentAndTheUpdateGoesOn()
        {
            string file = Path.Combine(program.Dir, "resent.bin");
            File.WriteAllBytes(file, FileOf(300));
            using (var page = new UpdatePage(program))
            {
                UC_UpdateProcess view = page.View;
                RichTextBox steps = Browse(view, file);
                // as after the first two frames of a run were sent, the answer to the first comes again
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // Private state is set as if a flash run were under way and two frames had gone
                // out.
                typeof(UC_UpdateProcess).GetField("recordFileState", flags).SetValue(view, ShineBus.RecordProcess.Common.RecordFileState.UPdateFlash);
                typeof(UC_UpdateProcess).GetField("FileDataCount", flags).SetValue(view, 2);
                ((System.Threading.ManualResetEvent)typeof(UC_UpdateProcess).GetField("manual", flags).GetValue(view)).Set();
                byte[] ack = { 0x01, 0x17, 0x05, 0x00, 0x00, 0x00, 0x00, 0, 0 };
                // The acknowledgement is raised as the port's reply to command 17 would be: 01 17
                // 05 with index 0.
                ShineBus.RecordProcess.Common.OnCMDEvent(new SenderModel { Name = "17", ByteContent = ack });
                // the second, left unacknowledged, goes again; its answer matches, and the third and the end follow
                ShineBusLine.WaitFor(() => steps.Text.Contains("步骤10.重置波特率进行中"), 30000);
                // The resent frame: index 1 and 0x80 = 128 bytes.
                Assert.Contains("下行报文:01 17 05 00 01 80 ", Find<RichTextBox>(view, "rtbRunByte").Text);
                // Exactly one resend: the matching answer to it lets the run go on without a
                // second.
                Assert.Equal(1, steps.Lines.Count(l => l.Contains("重发进度")));
                Assert.Contains("发送结束命令已成功!", steps.Text);
                Assert.DoesNotContain("烧录失败!", steps.Text);
            }
        }

        /// <summary>
        /// Chooses the menu item whose dialog (shown modal) is used, then closed, while it shows.
        /// </summary>
        void InDialog<T>(string item, Action<T> use) where T : Form
        {
            Exception failure = null;
            // A Windows Forms timer ticks on this thread, which the modal dialog's message loop
            // keeps running while the menu click waits.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only a visible form of type T counts, so a hidden or earlier instance isn't
                // taken for the open dialog.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // The timer stops before use runs, because use pumps messages and another tick
                // would start use again on the same form.
                timer.Stop();
                try
                {
                    use(form);
                }
                catch (Exception ex)
                {
                    // An exception thrown in the tick would surface in the dialog's loop and not
                    // as this test's failure, so it is kept for later.
                    failure = ex;
                }
                if (!form.IsDisposed)
                    form.Close();
            };
            timer.Start();
            try
            {
                // The click returns only once the dialog has closed.
                program.Menu(item).PerformClick();
            }
            finally
            {
                timer.Dispose();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Reads a non-public instance field by name; a wrong name gives null from GetField and the
        /// call throws.
        /// </summary>
        static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Matches the button's shown text, the first one found in depth-first order.
        /// </summary>
        static Button ButtonOf(Control parent, string text) => Descendants(parent).OfType<Button>().First(b => b.Text == text);

        /// <summary>
        /// Depth-first and parent first: each control comes before its own children.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public void TheChipsParametersAreReadAndWrittenFiveToARow()
        {
            InDialog<FrmIPMOS>("IPMOS", form =>
            {
                UC_IPMOS view = form.Controls.OfType<UC_IPMOS>().Single();
                Label result = Field<Label>(view, "lbResult");
                // Seven registers from 120 fill one row of five and a second row of two.
                Field<NumericUpDown>(view, "numAddr").Value = 120;
                Field<NumericUpDown>(view, "numLength").Value = 7;
                ButtonOf(view, "读取").PerformClick();
                ShineBusLine.WaitFor(() => result.Text == "读取成功");
                var rows = (System.Collections.Generic.List<ShineBus.Model.IPMOsDataMonitorModel>)Field<DataGridView>(view, "dgvMonitor").DataSource;
                // Register 120's raw 2530 is the 253 the parameter page shows at ratio 10, and
                // register 123's −10 is its −1; register 123 falls in the first row's fourth pair.
                Assert.Equal(new[] { "Reg120", "2530", "Reg123", "-10" }, new[] { rows[0].ParaName, rows[0].ValueData, rows[0].ParaName3, rows[0].ValueData3 });
                Assert.Equal(2, rows.Count);

                // the values typed into the setting grid go back from the first register on
                DataGridView setting = Field<DataGridView>(view, "dgvSetting");
                ((TabControl)setting.Parent.Parent).SelectedIndex = 1;
                // Row 0's first cell stands for register 120; row 1's second stands for 120 + 5 +
                // 1 = 126.
                foreach (var (row, column, text) in new[] { (0, "ValueData", "2600"), (1, "ValueData1", "77") })
                {
                    setting.CurrentCell = setting.Rows[row].Cells[column];
                    Assert.True(setting.BeginEdit(true));
                    setting.EditingControl.Text = text;
                    setting.EndEdit();
                }
                ButtonOf(view, "设置").PerformClick();
                ShineBusLine.WaitFor(() => result.Text == "设置成功");
                ButtonOf(view, "读取").PerformClick();
                ShineBusLine.WaitFor(() => result.Text == "读取成功");
                rows = (System.Collections.Generic.List<ShineBus.Model.IPMOsDataMonitorModel>)Field<DataGridView>(view, "dgvMonitor").DataSource;
                // Read again, both registers hold what was typed.
                Assert.Equal(new[] { "2600", "77" }, new[] { rows[0].ValueData, rows[1].ValueData1 });
            });
        }

        [Fact]
        public void TheWaveformsFourChannelsDrawAsCurvesThatCanBeHiddenClearedAndSaved()
        {
            string picture = Path.Combine(program.Dir, "curves.png");
            InDialog<FrmIPMOS>("IPMOS", form =>
            {
                UC_IPMOS view = form.Controls.OfType<UC_IPMOS>().Single();
                UC_DataCure curves = Field<UC_DataCure>(view, "uC_DataCure");
                ComboBox[] channels = Field<ComboBox[]>(view, "cbChannels");
                // The four channels take the addresses 0, 100, 200 and 300.
                for (int i = 0; i < 4; i++)
                    channels[i].Text = (i * 100).ToString();
                // Each channel's curve gets one point per sample asked for.
                Field<NumericUpDown>(view, "numPoints").Value = 100;
                ButtonOf(view, "读波形").PerformClick();
                ShineBusLine.WaitFor(() => Field<Label>(view, "lbResult").Text == "读取成功");
                // the device's sine, ramp, square and constant
                Assert.Equal(new[] { 100, 100, 100, 100 }, new[] { curves.PubpointPairsChannel1.Count, curves.PubpointPairsChannel2.Count, curves.PubpointPairsChannel3.Count, curves.PubpointPairsChannel4.Count });
                Assert.Equal(new double[] { 125, -490, 800, 300 }, new[] { curves.PubpointPairsChannel1[1].Y, curves.PubpointPairsChannel2[1].Y, curves.PubpointPairsChannel3[1].Y, curves.PubpointPairsChannel4[1].Y });
                var aver = (System.Collections.Generic.List<ShineBus.Model.IPMOSAverModel>)Field<DataGridView>(view, "dgvAver").DataSource;
                Assert.Equal(new double[] { 998, -998, 490, -500 }, new[] { aver[0].Max, aver[0].Min, aver[1].Max, aver[1].Min });

                // a channel's box hides and shows its curve
                CheckBox second = Descendants(view).OfType<CheckBox>().First(c => c.Text == "通道2");
                second.Checked = false;
                Assert.Empty(curves.PubpointPairsChannel2);
                second.Checked = true;
                Assert.Equal(100, curves.PubpointPairsChannel2.Count);

                // the Sampling Length is the X axis's end, and is kept in the settings
                var graph = Field<ZedGraph.ZedGraphControl>(curves, "zedGraph");
                // Before any change the X axis ends at 125, the default sampling length.
                Assert.Equal(125, graph.GraphPane.XAxis.Scale.Max);
                Field<TextBox>(curves, "textBoxMax").Text = "80";
                Assert.Equal(80, graph.GraphPane.XAxis.Scale.Max);
                // Typing a length stores it under SamplingLength in the Langs settings, as well as
                // on the axis.
                Assert.Equal("80", DuiHelpers.DuiHelperSetting.GetDataType("Langs").Find(m => m.Key == "SamplingLength").Value);
                Field<TextBox>(curves, "textBoxMax").Text = "125";
                // 125 is typed back so the stored setting stays as later tests expect, then
                // Automatic hands the axis end back to the graph.
                Field<RadioButton>(curves, "radioButtonAutomatic").PerformClick();
                Assert.True(graph.GraphPane.XAxis.Scale.MaxAuto);

                using (ComponentTests.AnswerDialogs(picture))
                    ButtonOf(view, "保存图片").PerformClick();
                // The saved picture starts with the first four bytes of the PNG file signature.
                Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(picture).Take(4));

                ButtonOf(curves, "Clear").PerformClick();
                Assert.Empty(curves.PubpointPairsChannel1);
                Assert.Empty(curves.PubpointPairsChannel4);
            });
        }

        [Fact]
        public void TheHistoryRecordsOpenFromAFileAndAreHandedOn()
        {
            string records = Path.Combine(program.Dir, "records.txt");
            // The empty middle line is kept: the text box shows three lines.
            File.WriteAllLines(records, new[] { "2025-01-02 03:04:05,fault 12", "", "2025-01-03 00:00:00,start" });
            bool closed = false;
            InDialog<FrmRunData>("历史设备信息", form =>
            {
                form.FormClosed += (s, e) => closed = true;
                using (ComponentTests.AnswerDialogs(records))
                    ButtonOf(form, "打开").PerformClick();
                Assert.Equal(3, Descendants(form).OfType<TextBox>().Single().Lines.Length);
                ButtonOf(form, "发送").PerformClick();
                Assert.Equal("发送成功", Descendants(form).OfType<Label>().Single().Text);
                ButtonOf(form, "关闭").PerformClick();
            });
            Assert.True(closed);
        }

        [Fact]
        public void TheDebugAssistantSendsTheFrameTypedAndShowsTheReply()
        {
            // the assistant opens the port itself: the program's Device lets go of it first
            var serial = program.Line.Device.serialPortHelper;
            // The Device lets go of the port here and takes it back in finally even when the
            // dialog fails; a failed reopen fails the test.
            serial.CloseCom();
            try
            {
                InDialog<FrmSendSpecialData>("调试助手", form =>
                {
                    ComboBox port = Descendants(form).OfType<ComboBox>().First();
                    port.Text = serial.Port;
                    ButtonOf(form, "打开").PerformClick();
                    Assert.NotNull(ButtonOf(form, "关闭"));
                    DataGridView codes = Descendants(form).OfType<DataGridView>().Single();
                    // the software version, register 42: 101
                    codes.Rows.Add("版本", "01 03 00 2A 00 01 A5 C2");
                    codes.CurrentCell = codes.Rows[0].Cells[1];
                    ButtonOf(form, "发送").PerformClick();
                    RichTextBox log = Descendants(form).OfType<RichTextBox>().Single();
                    // The reply arrives while the dialog is open, so the wait pumps messages until
                    // it is shown.
                    ShineBusLine.WaitFor(() => log.Text.Contains("接收: 01 03 02 00 65 78 6F"));
                    Assert.Contains("发送: 01 03 00 2A 00 01 A5 C2", log.Text);
                });
            }
            finally
            {
                Assert.True(serial.openSerial());
            }
        }

        [Fact]
        public void TheJFlashBatchIsWrittenAndStartedAsFarAsThisSystemAllows()
        {
            string bin = Path.Combine(program.Dir, "app.bin"), project = Path.Combine(program.Dir, "board.jflash"), tool = Path.Combine(program.Dir, "SEGGER");
            File.WriteAllBytes(bin, FileOf(16));
            File.WriteAllText(project, "");
            Directory.CreateDirectory(tool);
            string bat = Path.Combine(Obvalio.Core.Service.ProgramDir, "Config", "Temp.bat");
            // The batch is removed first, so the file read below was written by this run.
            File.Delete(bat);
            InDialog<FrmDebugData>("FrmDebugData", form =>
            {
                UC_ProcessBat view = Descendants(form).OfType<UC_ProcessBat>().Single();
                Find<TextBox>(view, "txt_software").Text = tool;
                using (ComponentTests.AnswerDialogs(bin))
                    Find<Button>(view, "btn_OKRecord").PerformClick();
                using (ComponentTests.AnswerDialogs(project))
                    Find<Button>(view, "button1").PerformClick();
                using (ComponentTests.AnswerDialogs(null))
                    Find<Button>(view, "btn_ok").PerformClick();
                // the batch is started as a document: here, where no program opens a .bat, the
                // start fails (its message box closed) after the status of the batch written
                Assert.Contains(Find<Label>(view, "lb_status").Text, new[] { "创建.bat文件成功!", "操作完成!" });
                // The first line enters the tool folder and the second runs the tool with the
                // project and the image path.
                Assert.Equal(new[] { "cd /d \"" + tool + "\"", "JFlash.exe -openprj\"" + project + "\" -open\"" + bin + "\",0x08000000 -auto -exit " }, File.ReadAllLines(bat).Take(2));
            });
        }

        [Fact]
        public void AChannelShownAgainDrawsTheWaveformReadWhileItWasHidden()
        {
            InDialog<FrmIPMOS>("IPMOS", form =>
            {
                UC_IPMOS view = form.Controls.OfType<UC_IPMOS>().Single();
                UC_DataCure curves = Field<UC_DataCure>(view, "uC_DataCure");
                ComboBox[] channels = Field<ComboBox[]>(view, "cbChannels");
                for (int i = 0; i < 4; i++)
                    channels[i].Text = (i * 100).ToString();
                Field<NumericUpDown>(view, "numPoints").Value = 100;
                ButtonOf(view, "读波形").PerformClick();
                // The first read's 100 points must be drawn before the channel is hidden.
                ShineBusLine.WaitFor(() => curves.PubpointPairsChannel2.Count == 100);
                CheckBox second = Descendants(view).OfType<CheckBox>().First(c => c.Text == "通道2");
                second.Checked = false;
                Field<NumericUpDown>(view, "numPoints").Value = 50;
                ButtonOf(view, "读波形").PerformClick();
                // The second read replaces the hidden channel's points with 50, though nothing
                // shows.
                ShineBusLine.WaitFor(() => curves.PubpointPairsChannel2.Count == 50);
                second.Checked = true;
                // Shown again, the channel draws the 50 read while hidden, not the earlier 100.
                Assert.Equal(50, curves.PubpointPairsChannel2.Count);
            });
        }

        [Fact]
        public void TheJFlashBatchTakesTheImagePathTypedIntoItsBox()
        {
            string bin = Path.Combine(program.Dir, "typed.bin"), project = Path.Combine(program.Dir, "typed.jflash"), tool = Path.Combine(program.Dir, "SEGGER");
            File.WriteAllBytes(bin, FileOf(16));
            File.WriteAllText(project, "");
            Directory.CreateDirectory(tool);
            string bat = Path.Combine(Obvalio.Core.Service.ProgramDir, "Config", "Temp.bat");
            InDialog<FrmDebugData>("FrmDebugData", form =>
            {
                UC_ProcessBat view = Descendants(form).OfType<UC_ProcessBat>().Single();
                Find<TextBox>(view, "txt_software").Text = tool;
                // The path is typed into the box and not browsed for, so only the text box
                // supplies it.
                Find<TextBox>(view, "txt_RecordPath").Text = bin;
                using (ComponentTests.AnswerDialogs(project))
                    Find<Button>(view, "button1").PerformClick();
                using (ComponentTests.AnswerDialogs(null))
                    Find<Button>(view, "btn_ok").PerformClick();
                // Temp.bat isn't deleted first; the typed image name in its second line shows this
                // run wrote it.
                Assert.Equal("JFlash.exe -openprj\"" + project + "\" -open\"" + bin + "\",0x08000000 -auto -exit ", File.ReadAllLines(bat)[1]);
            });
        }
    }
}
