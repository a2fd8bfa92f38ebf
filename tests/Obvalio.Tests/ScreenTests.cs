/*
 * Drives the main window started by ProgramTests through its menu, tool bar and screen controls,
 * as a user would, and checks the results on grids and in the SQLite data. Open clicks a menu item
 * found by its Tag. Load and Click raise protected handlers through reflection because no window
 * is shown. Dialogs answers modal dialogs from a timer while the code under test waits on them.
 * The log tests share the 120 frames that Logged writes once through the program's Communication,
 * reached through the obvalio alias, and read them back through the log screen's filters and
 * pager. The sequence tests check each grid edit against the rows HelperDAL stores.
 */
extern alias obvalio;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obvalio.Component.Chromatogram;
using Obvalio.Component.Cls;
using Obvalio.Component.UC;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.Core.Protocol;
using Obvalio.SQLite;
using Xunit;
using Communication = obvalio::Obvalio.Service.Communication;

namespace Obvalio.Tests
{
    /// <summary>
    /// 004's screens as the program joins them: opened from its menu and used through their
    /// controls. The window is never shown, so each screen's Load is raised once, and the dialogs
    /// are answered as a user would.
    /// </summary>
    public partial class ScreenTests
    {
        /// <summary>
        /// Views whose Load has already run. Reopening a screen selects its existing tab, so the
        /// same view comes back and must not load twice.
        /// </summary>
        static readonly HashSet<Control> Loaded = new HashSet<Control>();

        /// <summary>
        /// Single fails unless the started window has exactly one TabControl.
        /// </summary>
        static TabControl Tabs => ProgramTests.Started.Value.Controls.OfType<TabControl>().Single();

        /// <summary>
        /// The screens are the drop-down items of MainMenu_Menu; each screen's item carries its
        /// view's full type name as its Tag.
        /// </summary>
        static ToolStripItem[] MenuItems => ProgramTests.Started.Value.Controls.OfType<MenuStrip>().Single()
            .Items.OfType<ToolStripMenuItem>().Single(m => m.Name == "MainMenu_Menu").DropDownItems.Cast<ToolStripItem>().ToArray();

        static T Open<T>() where T : UserControl
        {
            // Clicking selects the screen's tab, and its view is the first control of that tab.
            MenuItems.Single(i => (string)i.Tag == typeof(T).FullName).PerformClick();
            T view = (T)Tabs.SelectedTab.Controls[0];
            Load(view);
            return view;
        }

        /// <summary>
        /// Raises the view's Load once, as its tab's first showing would.
        /// </summary>
        static void Load(UserControl view)
        {
            // Add returns false for a view already loaded; OnLoad is protected, so it is reached
            // by reflection.
            if (Loaded.Add(view))
                typeof(UserControl).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { EventArgs.Empty });
        }

        static T Find<T>(Control view, string name) where T : Control
        {
            // Searches all descendants, and Single requires exactly one control with that name.
            return (T)view.Controls.Find(name, true).Single();
        }

        static void Click(Control control)
        {
            // OnClick is protected; calling it raises the Click handlers without the control
            // needing a window.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// While it lives, each dialog that opens is answered by the next answer (the rest are
        /// cancelled), and the texts of its labels are kept in Seen: the clicks of a user.
        /// </summary>
        sealed class Dialogs : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks from the message loop, which a modal dialog keeps
            /// running, so the answers reach dialogs opened by the code under test.
            /// </summary>
            readonly Timer timer = new Timer { Interval = 100 };
            /// <summary>
            /// Forms already answered, so a dialog that is still closing is not answered twice.
            /// </summary>
            readonly HashSet<Form> answered = new HashSet<Form>();
            public readonly List<string> Seen = new List<string>();

            public Dialogs(params Action<Form>[] answers)
            {
                var queue = new Queue<Action<Form>>(answers);
                timer.Tick += (s, e) =>
                {
                    // Takes the newest modal form not yet answered; when none is open, this tick
                    // does nothing.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !answered.Contains(f));
                    if (dialog == null)
                        return;
                    answered.Add(dialog);
                    // Mono's message box draws its text, held in a field
                    Seen.Add(dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) as string
                        ?? string.Join(" ", dialog.Controls.OfType<Label>().Select(c => c.Text)));
                    (queue.Count > 0 ? queue.Dequeue() : f => f.DialogResult = DialogResult.Cancel)(dialog);
                };
                timer.Start();
            }

            public static readonly Action<Form> Ok = f => f.DialogResult = DialogResult.OK;

            public static readonly Action<Form> Yes = f => f.DialogResult = DialogResult.Yes;

            /// <summary>
            /// Mono's file dialog: the path typed as the file name, then its Save or Open button.
            /// </summary>
            public static Action<Form> File(string path)
            {
                return f => ComponentTests.TypePath(f, path).PerformClick();
            }

            public static Action<Form> Type(string text)
            {
                // Requires exactly one TextBox on the dialog.
                return f => { f.Controls.OfType<TextBox>().Single().Text = text; f.DialogResult = DialogResult.OK; };
            }

            public void Dispose()
            {
                // Stops answering; any answers not yet used are dropped.
                timer.Dispose();
            }
        }

        [Fact]
        public void EachScreensMenuItemAndToolButtonOpenOneTab()
        {
            // Screens reachable both from the menu and from a tool bar button, matched by equal
            // Tag.
            ToolStripItem[] withButtons = MenuItems.Where(i => i.Tag != null && HelperMainUI.Single.mainToolsBar.Items.Cast<ToolStripItem>().Any(b => Equals(b.Tag, i.Tag))).ToArray();
            Assert.Equal(new[] { typeof(UC_CommunicationLog), typeof(UC_SequenceConfig), typeof(UC_Integral), typeof(UC_ComponentTree), typeof(UC_ScottPlot) }.Select(t => t.FullName), withButtons.Select(i => (string)i.Tag));
            Assert.Equal(new[] { "CommunicationDialogue", "SequenceManage", "RealTimeIntegral", "Chromatogram", "HistoryData" }, withButtons.Select(i => i.Text));
            var titles = new List<string>();
            foreach (ToolStripItem item in withButtons)
            {
                item.PerformClick();
                TabPage page = Tabs.SelectedTab;
                Assert.Equal(item.Tag, page.Controls[0].GetType().FullName);
                titles.Add(page.Text);
                // Selects another tab, so the button's click has to bring the page back.
                Tabs.SelectedIndex = Tabs.SelectedIndex == 0 ? 1 : 0;
                HelperMainUI.Single.mainToolsBar.Items.Cast<ToolStripItem>().Single(b => b.Tag == item.Tag).PerformClick();
                // The button reselects the same page instead of opening a second one.
                Assert.Same(page, Tabs.SelectedTab);
            }
            Assert.Equal(new[] { "通讯日志", "SequenceManage", " C2201_3FID ", "Chromatogram", "HistoryData" }, titles);
            // Each title is on one page only, so no screen was opened twice.
            Assert.Equal(titles.Count, Tabs.TabPages.Cast<TabPage>().Count(p => titles.Contains(p.Text)));
        }

        /// <summary>
        /// Each day's log is a table named NL followed by the date as yyyyMMdd.
        /// </summary>
        static string Today => "NL" + DateTime.Now.ToString("yyyyMMdd");

        static HelperSQLite Log()
        {
            var db = new HelperSQLite();
            // Opens a new connection to the program's log database on each call.
            db.Connection(Service.ProgramDir + "\\Data\\NLog.db");
            return db;
        }

        /// <summary>
        /// The rows a click on Query shows; a message it raises is closed and kept in told.
        /// </summary>
        static DataView Query(UC_CommunicationLog view, List<string> told = null)
        {
            // Any message that Query raises is closed with OK.
            using (var dialogs = new Dialogs(Dialogs.Ok))
            {
                Click(Find<Button>(view, "btn_query"));
                if (told == null)
                    Assert.Empty(dialogs.Seen);
                else
                    told.AddRange(dialogs.Seen);
            }
            // The page control's grid is bound to the rows of the current page.
            return (DataView)Find<UC_Page>(view, "uc_Page").GetDataGridView.DataSource;
        }

        [Fact]
        public void TheCommunicationLogShowsTheFramesTheProgramExchangedDecoded()
        {
            var view = Open<UC_CommunicationLog>();
            using (ModuleDevice.Module module = ProgramTests.StartModule())
            {
                // Puts a frame with command 0x03 into the log as sent.
                new PublicCommand(ModulesType.N3608).Send03ReadCardIP();
                // 请求握手 asks the module for its information again
                Service.DicOnlineDriveInfo[ModulesType.N3608].IsHandShake = false;
                Find<ToolStrip>(view, "toolStrip1").Items["toolStripButton1"].PerformClick();
                // Waits until the module has received command 0x08 and the handshake has completed
                // again.
                ProtocolTests.WaitFor(() => module.Received.Any(f => f[3] == 0x08) && Service.DicOnlineDriveInfo[ModulesType.N3608].IsHandShake);
                // written with the next flush, about every 30 s
                ProtocolTests.WaitFor(() => Log().GetCount(Today, "DType='S' and substr(hex(data), 7, 2)='03'") > 0, 45000);
            }
            // Limits the rows to the N3608 project.
            Find<ComboBox>(view, "cbb_projectName").Text = "N3608";
            List<DataRowView> rows = Query(view).Cast<DataRowView>().ToList();
            Assert.Contains(rows, r => (string)r["DType"] == "S" && ((byte[])r["Data"])[3] == 0x03);
            // The handshake reply is a received frame with command 0x00.
            int handshake = rows.FindIndex(r => (string)r["DType"] == "R" && ((byte[])r["Data"])[3] == 0x00);
            DataGridView grid = Find<UC_Page>(view, "uc_Page").GetDataGridView;
            // The grid shows Data as hyphenated hex; its first 56 characters are the first 19
            // bytes.
            Assert.Equal("55-01-10-00-56-31-2E-30-33-36-30-38-14-19-01-01-00-00-00", ((string)grid.Rows[handshake].Cells["Data"].FormattedValue).Substring(0, 56));
            // The Cmd column shows the reply's data fields decoded as name and value pairs.
            Assert.Equal("年(前两位) :20, 年(后两位) :25, 月 :1, 日 :1, 滚动码 :0, ", grid.Rows[handshake].Cells["Cmd"].FormattedValue);
        }

        /// <summary>
        /// 120 frames of commands 70-73, which the module never sends, logged by the program's
        /// Communication (S every third, a remark on every fifth); past 100 rows the log writes at once.
        /// </summary>
        static readonly Lazy<List<(string DType, byte Cmd, string Msg)>> Logged = new Lazy<List<(string, byte, string)>>(() =>
        {
            // Makes the program start before its Communication is used.
            Assert.NotNull(ProgramTests.Started.Value);
            var communication = (Communication)Service.GetCommunication(ModulesType.N3608);
            var frames = new List<(string, byte, string)>();
            for (int i = 0; i < 120; i++)
            {
                // Frame i is sent when i is divisible by 3 and carries command 0x70 + i % 4. It
                // has a remark when i is divisible by 5, remark0 or remark1 by i's parity; for
                // example, i = 5 gives R, 0x71 and remark1.
                frames.Add((i % 3 == 0 ? "S" : "R", (byte)(0x70 + i % 4), i % 5 == 0 ? "remark" + i % 2 : null));
                // Byte 4 holds i, so every frame is distinct and its position can be read back
                // from the grid.
                communication.AddLogSQL(frames[i].Item1, new byte[] { 0x55, 0x01, 0x04, frames[i].Item2, (byte)i, 0x00, 0x00, 0xFF, 0xFF, 0xAA }, frames[i].Item3);
            }
            // Hex character 7 is the high digit of the command byte, so this counts all 120 frames
            // of commands 0x70 to 0x73.
            ProtocolTests.WaitFor(() => Log().GetCount(Today, "substr(hex(data), 7, 1)='7'") == 120);
            return frames;
        });

        static int Count(UC_CommunicationLog view, Action<UC_CommunicationLog> filter, List<string> told = null)
        {
            // Resets every filter to its default first, so each count depends only on filter.
            foreach (string box in new[] { "tb_cmd", "txt_mulCmd", "txt_exclude", "tb_remark" })
                Find<TextBox>(view, box).Text = "";
            Find<RadioButton>(view, "rab_All").Checked = true;
            Find<CheckBox>(view, "ck_time").Checked = false;
            Find<DateTimePicker>(view, "dtp_dateTime").Value = DateTime.Now;
            filter(view);
            // No DataSource counts as zero rows.
            return Query(view, told)?.Count ?? 0;
        }

        [Fact]
        public void EachLogFilterNarrowsTheRowsAndTheyCombine()
        {
            var frames = Logged.Value;
            var view = Open<UC_CommunicationLog>();
            // One page of 500 holds all 120 rows.
            Find<UC_Page>(view, "uc_Page").FirstChangePageCount(500);
            Assert.Equal(120, Count(view, v => Find<TextBox>(v, "txt_mulCmd").Text = "70,71,72,73"));
            // Typing a command list ticks its checkbox.
            Assert.True(Find<CheckBox>(view, "cb_mulCmd").Checked);
            // Sent frames with 0x71 are those with i % 12 == 9: i = 9, 21 and so on up to 117,
            // which is ten frames.
            Assert.Equal(frames.Count(f => f.DType == "S" && f.Cmd == 0x71), Count(view, v =>
            {
                Find<RadioButton>(v, "rab_OnlySend").Checked = true;
                Find<TextBox>(v, "tb_cmd").Text = "71";
            }));
            // the command byte and the byte after it
            Assert.Equal(1, Count(view, v => Find<TextBox>(v, "tb_cmd").Text = "70-04"));
            // 70,72 less the excluded 72 leaves the 30 frames of 0x70.
            Assert.Equal(frames.Count(f => f.Cmd == 0x70), Count(view, v =>
            {
                Find<TextBox>(v, "txt_mulCmd").Text = "70,72";
                Find<TextBox>(v, "txt_exclude").Text = "72";
            }));
            // remark1 goes on the twelve odd multiples of 5. Dropping the sent ones, 15, 45, 75
            // and 105, leaves eight received frames.
            Assert.Equal(frames.Count(f => f.DType == "R" && f.Msg == "remark1"), Count(view, v =>
            {
                Find<RadioButton>(v, "rab_OnlyRec").Checked = true;
                Find<TextBox>(v, "tb_remark").Text = "remark1";
            }));
            // from a start time: the next minute holds none of them yet
            DateTime next = DateTime.Now.AddMinutes(1);
            // When the next minute falls on tomorrow, its hour and minute are 0:00, so every frame
            // of today counts.
            Assert.Equal(next.Date == DateTime.Today ? 0 : 120, Count(view, v =>
            {
                Find<TextBox>(v, "txt_mulCmd").Text = "70,71,72,73";
                Find<NumericUpDown>(v, "nud_hour").Value = next.Hour;
                Find<NumericUpDown>(v, "nud_minutes").Value = next.Minute;
                // Setting the time ticks ck_time.
                Assert.True(Find<CheckBox>(v, "ck_time").Checked);
            }));
            // a day without a log: the user is told, and no rows show
            var told = new List<string>();
            Assert.Equal(0, Count(view, v => Find<DateTimePicker>(v, "dtp_dateTime").Value = DateTime.Now.AddDays(-1), told));
            // Exactly one message is shown.
            Assert.Single(told);
        }

        [Fact]
        public void LogPagesStayWithinTheRowsTheFilterSelects()
        {
            Assert.Equal(120, Logged.Value.Count);
            var view = Open<UC_CommunicationLog>();
            UC_Page page = Find<UC_Page>(view, "uc_Page");
            page.FirstChangePageCount(50);
            // A page size of 50 shows the first 50 of the 120 rows.
            Assert.Equal(50, Count(view, v => Find<TextBox>(v, "txt_mulCmd").Text = "70,71,72,73"));
            Button Pager(string text) => page.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == text);
            byte First() => ((byte[])((DataView)page.GetDataGridView.DataSource)[0]["Data"])[4];
            Click(Pager(">|"));
            // 120 rows make pages of 50, 50 and 20, and the last page begins with frame 100.
            Assert.Equal(3, page.PageNo);
            Assert.Equal(20, ((DataView)page.GetDataGridView.DataSource).Count);
            Assert.Equal(100, First());
            Click(Pager(">"));
            // Next on the last page stays on it.
            Assert.Equal(3, page.PageNo);
            Click(Pager("<"));
            Assert.Equal(50, First());
            Click(Pager("|<"));
            Click(Pager("<"));
            // Previous on the first page stays on it.
            Assert.Equal(1, page.PageNo);
            Assert.Equal(0, First());
            // a filter that selects nothing still has its one, empty, page
            Assert.Equal(0, Count(view, v => Find<TextBox>(v, "tb_cmd").Text = "7F"));
            Click(Pager(">|"));
            // With no rows, the last page is page 1.
            Assert.Equal(1, page.PageNo);
        }

        [Fact]
        public void DeletingLogsOlderThanSomeMonthsDropsTheirDays()
        {
            Assert.NotNull(ProgramTests.Started.Value);
            string old = "NL" + DateTime.Now.AddMonths(-3).ToString("yyyyMMdd");
            // A table for a day three months back stands in for an old log.
            Log().ExecuteNonQuery("CREATE TABLE " + old + " (Id INTEGER)");
            Assert.True(Log().ExistsTable(old));
            var view = Open<UC_CommunicationLog>();
            Find<CheckBox>(view, "cb_delete").Checked = true;
            // Deletes days older than one month.
            Find<TextBox>(view, "tb_deletemonth").Text = "1";
            using (var dialogs = new Dialogs(Dialogs.Ok))
            {
                Click(Find<Button>(view, "btn_delete"));
                // One message, answered with OK.
                Assert.Single(dialogs.Seen);
            }
            // The table is dropped asynchronously, and today's table stays.
            ProtocolTests.WaitFor(() => !Log().ExistsTable(old));
            Assert.True(Log().ExistsTable(Today));
        }

        static List<SequenceConfigItem> Stored(int set)
        {
            // The items of a set, read from the database in their No order.
            return HelperDAL.HelperSQL.GetAll<SequenceConfigItem>($" SequeConfigID={set} order by No ");
        }

        /// <summary>
        /// Adds a set by the tree's menu and selects it, then adds two items by the tool bar.
        /// </summary>
        static SequenceConfigList NewSet(UC_SequenceConfig view, string name)
        {
            TreeView tree = Find<TreeView>(view, "trv_SequenceConifgList");
            // The name dialog gets the name typed and OK.
            using (new Dialogs(Dialogs.Type(name)))
                tree.ContextMenuStrip.Items["Tree_Menu_ADD"].PerformClick();
            // Single requires exactly one set with this name.
            SequenceConfigList set = HelperDAL.GetSequenceConfigList().Single(l => l.Name == name);
            // The new node sits under the root, keyed by its name, with the set's Id as its Tag.
            Assert.Equal(set.Id, tree.Nodes[0].Nodes[name].Tag);
            // as a click on it: Mono raises AfterSelect only once the tree has a window
            tree.SelectedNode = tree.Nodes[0].Nodes[name];
            typeof(TreeView).GetMethod("OnAfterSelect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new TreeViewEventArgs(tree.SelectedNode) });
            ToolStrip tools = Find<ToolStrip>(view, "tols_Tools");
            // Each Add raises a dialog, and both are answered with OK.
            using (new Dialogs(Dialogs.Ok, Dialogs.Ok))
            {
                tools.Items["tolBtn_Add"].PerformClick();
                tools.Items["tolBtn_Add"].PerformClick();
            }
            return set;
        }

        [Fact]
        public void SequenceConfigurationsAreMadeRenamedReorderedClonedAndDeletedOnTheScreen()
        {
            // Waits for the fresh database from SQLiteTests.
            Assert.True(SQLiteTests.FreshBrilerelDb.Value);
            var view = Open<UC_SequenceConfig>();
            // The name is derived from the highest Id plus 2.
            string name = "Set" + (HelperDAL.MaxID<SequenceConfigList>() + 2);
            int set = NewSet(view, name).Id;
            DataGridView grid = Find<DataGridView>(view, "dgv_SequenceConfig");
            ToolStrip tools = Find<ToolStrip>(view, "tols_Tools");
            // the one question asked: whether to delete
            using (var dialogs = new Dialogs(Dialogs.Ok))
            {
                // NewSet's two items are named after the set with 1 and 2 appended.
                Assert.Equal(new[] { name + "1", name + "2" }, Stored(set).Select(i => i.Name));
                Assert.Equal(2, grid.Rows.Count);

                grid.Rows[0].Cells["Name"].Value = "First";
                // A cell edit is saved at once.
                Assert.Equal(new[] { "First", name + "2" }, Stored(set).Select(i => i.Name));

                grid.CurrentCell = grid.Rows[0].Cells["Name"];
                tools.Items["tolBtn_MoveDwon"].PerformClick();
                // Moving down swaps the two rows both in the stored order and in the grid.
                Assert.Equal(new[] { name + "2", "First" }, Stored(set).Select(i => i.Name));
                Assert.Equal("First", grid.Rows[1].Cells["Name"].Value);

                grid.CurrentCell = grid.Rows[1].Cells["Name"];
                grid.Rows[1].Cells["Counts"].Value = 5;
                grid.ContextMenuStrip.Items["Menu_Clone"].PerformClick();
                Assert.Equal(new[] { name + "2", "First", name + "3" }, Stored(set).Select(i => i.Name));
                // The clone goes at the end with the next numbered name and a copy of Counts.
                Assert.Equal(5, Stored(set)[2].Counts);

                grid.ClearSelection();
                grid.Rows[0].Cells["Name"].Selected = true;
                tools.Items["tolBtn_Delete"].PerformClick();
                // Deleting asks first, and the OK answer confirms it.
                Assert.Equal("DelQuery '" + name + "2' ?", dialogs.Seen.Single());
            }
            Assert.Equal(new[] { "First", name + "3" }, Stored(set).Select(i => i.Name));
            Assert.Equal(2, grid.Rows.Count);
        }

        [Fact]
        public void DuplicateAndIllegalNamesAreRefused()
        {
            Assert.True(SQLiteTests.FreshBrilerelDb.Value);
            var view = Open<UC_SequenceConfig>();
            string name = "Twin" + (HelperDAL.MaxID<SequenceConfigList>() + 2);
            int set = NewSet(view, name).Id;
            using (var dialogs = new Dialogs(Dialogs.Type(name), Dialogs.Ok))
            {
                Find<TreeView>(view, "trv_SequenceConifgList").ContextMenuStrip.Items["Tree_Menu_ADD"].PerformClick();
                // The name dialog is answered with the existing name, and the refusal that follows
                // is closed with OK.
                Assert.Equal(new[] { "ConfigName", "RepeatName" }, dialogs.Seen);
            }
            // The duplicate set was not added.
            Assert.Single(HelperDAL.GetSequenceConfigList(), l => l.Name == name);

            DataGridView grid = Find<DataGridView>(view, "dgv_SequenceConfig");
            using (var dialogs = new Dialogs(Dialogs.Ok, Dialogs.Ok))
            {
                // a cell left as it was (Mono reports it too) keeps its own name
                grid.Rows[0].Cells["Name"].Value = name + "1";
                grid.Rows[0].Cells["Name"].Value = "a/b";
                grid.Rows[0].Cells["Name"].Value = name + "2";
                // The illegal name's message lists the forbidden characters; the unchanged cell
                // raises no message.
                Assert.Equal(new[] { "IllegalName " + DuiHelpers.DuiHelperCheck.FileNameSpecial, "RepeatColumnName" }, dialogs.Seen);
            }
            // Both refused names leave the stored items as they were.
            Assert.Equal(new[] { name + "1", name + "2" }, Stored(set).Select(i => i.Name));
        }

        [Fact]
        public void ABatchConcentrationOnASortedGridGoesOnThePeaksOfTheChosenRows()
        {
            NoCalibration();
            UC_ComponentTree tree = Standard(1, "10");
            DataGridView grid = Peaks(tree);
            // heights 6, 9 and 4: the rows become 乙烷, 乙烯, 乙炔
            grid.Sort(grid.Columns["Height"], System.ComponentModel.ListSortDirection.Ascending);
            grid.ClearSelection();
            grid.Rows[0].Cells["Concentration"].Selected = true;
            grid.Rows[1].Cells["Concentration"].Selected = true;
            using (new Dialogs(Dialogs.Type("5")))
                Menu(tree, "批量修改浓度");
            // The value goes to the peaks behind the selected rows, the third and first in
            // PeakList, and not to PeakList positions 0 and 1; the height-9 peak keeps 10.
            Assert.Equal(new[] { 5m, 10m, 5m }, tree.ucChromatogram.CurrentSample.PeakList.Select(p => p.Concentration));
        }

        [Fact]
        public void ATypedIllegalNameIsRefusedAndTheRowKeepsItsName()
        {
            Assert.True(SQLiteTests.FreshBrilerelDb.Value);
            var view = Open<UC_SequenceConfig>();
            string name = "Typed" + (HelperDAL.MaxID<SequenceConfigList>() + 2);
            NewSet(view, name);
            DataGridView grid = Find<DataGridView>(view, "dgv_SequenceConfig");
            using (var dialogs = new Dialogs(Dialogs.Ok))
            {
                grid.CurrentCell = grid.Rows[0].Cells["Name"];
                // Editing through the editing control takes the same path as a value the user
                // types.
                grid.BeginEdit(true);
                grid.EditingControl.Text = "a/b";
                grid.EndEdit();
                // Processes queued messages so the refusal and its dialog happen before the check.
                Application.DoEvents();
                Assert.Equal(new[] { "IllegalName " + DuiHelpers.DuiHelperCheck.FileNameSpecial }, dialogs.Seen);
            }
            Assert.Equal(name + "1", grid.Rows[0].Cells["Name"].Value);
            // The in-memory list keeps the old name as well.
            Assert.Equal(name + "1", HelperDAL.ls_SequenceConfigItems[0].Name);
        }
    }
}
