/*
 * Runs the desktop program inside the test process and checks it end to end. One main window and
 * its registered services, started once by Started, are shared by every test. A Module on loopback
 * sends its frames to the N3608 communication, and the tests check the handshake, a bad frame,
 * each public command's round trip, frame analysis, the IOC registrations, the settings file and
 * the menu wiring. Started must be forced before any service is read, since N3608 and most tests
 * use what Program.Start registers. Process-wide state outlives each test, so tests put back what
 * they change (event handlers, files, paths, the slave address) in finally blocks.
 */
extern alias obvalio;

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DuiHelpers;
using ModuleDevice;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.Core.Interface;
using Obvalio.Core.Protocol;
using Obvalio.SQLite;
using ShineBus.Frm;
using ShineBus.Model;
using ShineBus.UI;
using Xunit;
using Program = obvalio::Obvalio.Program;
using FrmMain = obvalio::Obvalio.FrmMain;
using Communication = obvalio::Obvalio.Service.Communication;
using CommunicationDialogue = obvalio::Obvalio.Service.CommunicationDialogue;
using SafetyParaIniConfig = obvalio::Obvalio.Service.SafetyParaIniConfig;
using OnlineDriveInfoList = obvalio::Obvalio.Services.OnlineDriveInfoList;

namespace Obvalio.Tests
{
    /// <summary>
    /// The services as Program.Start joins them, with its main window (never shown, so
    /// OnUpdateUI runs on the caller's thread) and the module stand-in on 127.0.0.1.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Lazy runs the start once per process however many tests touch it. Its default mode also
        /// makes concurrent first callers wait, and caches a failed start for every later caller.
        /// NLog.db is deleted first so the log rows read later come only from this run. The wait
        /// for IsListened keeps tests from sending before the listener is up.
        /// </summary>
        internal static readonly Lazy<FrmMain> Started = new Lazy<FrmMain>(() =>
        {
            File.Delete(Path.Combine(Service.ProgramDir, "Data", "NLog.db"));
            FrmMain main = Program.Start();
            ProtocolTests.WaitFor(() => Service.GetCommunication(ModulesType.N3608).IsListened);
            return main;
        });

        /// <summary>
        /// Reading Started.Value forces the start before the lookup, so a test that reaches this
        /// property first still gets a listening communication.
        /// </summary>
        static ICommunication N3608
        {
            get
            {
                Assert.NotNull(Started.Value);
                return Service.GetCommunication(ModulesType.N3608);
            }
        }

        /// <summary>
        /// The module is aimed at the program's own listening endpoint, and its log output is
        /// discarded. The method returns only once the program has recorded it as the online N3608
        /// device. Callers dispose it with using.
        /// </summary>
        internal static Module StartModule()
        {
            var module = new Module(new IPEndPoint(IPAddress.Loopback, N3608.LocalPort), 0) { Log = TextWriter.Null };
            module.Start();
            // Both Key and SN must match, so an entry left by an earlier module with another IP or
            // SN does not end the wait. The ?. covers a null value stored under the key.
            ProtocolTests.WaitFor(() => Service.DicOnlineDriveInfo.TryGetValue(ModulesType.N3608, out var device)
                && device?.Key == module.CardIP.ToString() && device.SN == module.SN);
            return module;
        }

        [Fact]
        public void AModulesHandshakeBringsItOnlineAndIntoTheLog()
        {
            // the shipped settings: N3608 on 127.0.0.1:3000
            Assert.Equal("127.0.0.1", N3608.LocalIP);
            Assert.Equal(3000, N3608.LocalPort);
            using (Module module = StartModule())
            {
                OnlineDriveInfo device = Service.DicOnlineDriveInfo[ModulesType.N3608];
                // The dictionary entry and the list's lookup by CardIP must be one object, so both
                // views share a single device record.
                Assert.Same(device, IOC.Default.GetInstance<IOnlineDriveInfoList>().Find(module.CardIP.ToString()));
                Assert.True(device.IsHandShake);
                // Version, model and date are filled from the module's handshake reply.
                Assert.Equal("V1.0 3608 2025-1-1", $"{device.Ver} {device.Model} {device.DatE}");

                // the log writer flushes about every 30 s; the module's upload frames keep it online
                var db = new HelperSQLite();
                // A second connection opens the same file the program's log writer uses.
                db.Connection(Service.ProgramDir + "\\Data\\NLog.db");
                // The log keeps one table per day, named NL plus the date as yyyyMMdd.
                string table = "NL" + DateTime.Now.ToString("yyyyMMdd");
                // Waits for a received ('R') row whose stored frame has command byte 0x00 at index
                // 3, where Roundtrip shows the command sits. The 45000 limit lies above the 30 s
                // flush period.
                ProtocolTests.WaitFor(() => db.ExecuteTable("select Data from " + table + " where DType='R'").Rows
                    .Cast<System.Data.DataRow>().Any(r => ((byte[])r[0])[3] == 0x00), 45000);
                Assert.True(device.IsOnline);
            }
        }

        [Fact]
        public void AFrameWithABadCrcRaisesTheErrorEvent()
        {
            string error = null;
            // Keeps only the message argument, so the assertion below checks the exact text the
            // communication reports.
            Action<ICommunication, IPEndPoint, DateTime, byte[], string> onError = (c, ep, t, data, msg) => error = msg;
            // Subscribed only for this test and removed in finally, so later errors do not write
            // into a finished test's local.
            N3608.OnReciveErrorEvent += onError;
            try
            {
                byte[] frame = { 0x55, 0x01, 0x04, 0x20, 0x00, 0x01, 0x00, 0xFF, 0xFF, 0xAA };
                // The CRC is written first. Flipping one bit of byte 7 afterwards makes the check
                // fail while the head 0x55 and the tail 0xAA stay as they were.
                HelperCRC.UpdateCRC16(frame, true);
                frame[7] ^= 0x01;
                // Port 0 lets the OS choose a free source port, and the client is disposed right
                // after its one datagram.
                using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                    udp.Send(frame, frame.Length, new IPEndPoint(IPAddress.Loopback, N3608.LocalPort));
                ProtocolTests.WaitFor(() => error != null);
                Assert.Equal("校验不通过!", error);
            }
            finally
            {
                N3608.OnReciveErrorEvent -= onError;
            }
        }

        /// <summary>
        /// Sends one command, checks the frame the module got (length, command and data) and
        /// waits for its reply to show on the device.
        /// </summary>
        static void Roundtrip(Module module, Action send, byte[] sent, Func<bool> updated)
        {
            // The count taken before sending makes Received[before] the first frame this command
            // produced, even if more arrive later.
            int before = module.Received.Length;
            send();
            ProtocolTests.WaitFor(() => module.Received.Length > before);
            byte[] frame = module.Received[before];
            // Byte 2 holds the command and data length plus 3: sent { 0x03 } gives 4, and the
            // seven bytes of the IP write give 10. The command and its data start at index 3.
            Assert.Equal(sent.Length + 3, frame[2]);
            Assert.Equal(sent, frame.Skip(3).Take(sent.Length));
            // Passing the frame check proves only that the module got the command; the updated
            // predicate then waits for the program to apply the reply.
            ProtocolTests.WaitFor(updated);
        }

        [Fact]
        public void EachPublicCommandReachesTheModuleAndItsReplyUpdatesTheDevice()
        {
            using (Module module = StartModule())
            {
                OnlineDriveInfo device = Service.DicOnlineDriveInfo[ModulesType.N3608];
                var command = new PublicCommand(ModulesType.N3608);
                string program = "127.0.0.1:" + N3608.LocalPort;
                // The port is split high byte first: 3000 gives 3000 / 256 = 11 and 3000 % 256 =
                // 184.
                byte[] programPort = { (byte)(N3608.LocalPort / 256), (byte)(N3608.LocalPort % 256) };
                var dialogue = (CommunicationDialogue)IOC.Default.GetInstance<ICommunicationDialogue>();
                // Only commands logged after this count belong to this test.
                int listed = dialogue.lsCommandInfo.Count;

                Roundtrip(module, () => command.Send03ReadCardIP(), new byte[] { 0x03 }, () => device.CardIP == module.CardIP.ToString());
                Roundtrip(module, () => command.Send04WriteCardIP("127.0.0.1", 18002), new byte[] { 0x04, 127, 0, 0, 1, 0x46, 0x52 }, () => device.CardIP == "127.0.0.1:18002");
                Roundtrip(module, command.Send05ReadServerIP, new byte[] { 0x05 }, () => device.ServerIP == program);
                // Clearing the field before a command whose reply sets it again makes the wait
                // prove that a fresh reply arrived. The SN and IsHandShake resets below work the
                // same way.
                device.ServerIP = null;
                Roundtrip(module, () => command.Send06WriteServerIP("127.0.0.1", N3608.LocalPort), new byte[] { 0x06, 127, 0, 0, 1, programPort[0], programPort[1] }, () => device.ServerIP == program);
                device.SN = null;
                Roundtrip(module, command.Send09ReadSN, new byte[] { 0x09 }, () => device.SN == "M001");
                // "AB12" goes out as its ASCII bytes. The wait needs both the program's record and
                // the module's own SN to change.
                Roundtrip(module, () => command.Send02WriteSN("AB12"), new byte[] { 0x02, 0x41, 0x42, 0x31, 0x32 }, () => device.SN == "AB12" && module.SN == "AB12");
                device.IsHandShake = false;
                Roundtrip(module, command.Send08HandShake, new byte[] { 0x08 }, () => device.IsHandShake);
                device.IsHandShake = false;
                Roundtrip(module, () => command.Send0DReHandShake(), new byte[] { 0x0D }, () => device.IsHandShake);
                device.IsHandShake = false;
                Roundtrip(module, command.Send0CReset, new byte[] { 0x0C }, () => device.IsHandShake);

                // the dialogue lists each command with its description; the module's answer frames
                // were matched to all but the write of the SN, which is sent once and not waited for
                CommandInfo[] sent = dialogue.lsCommandInfo.Skip(listed).ToArray();
                // Commands are recorded in send order, one per call, written as two hex digits
                // each.
                Assert.Equal("03 04 05 06 09 02 08 0D 0C", string.Join(" ", sent.Select(c => c.Command.ToString("X2"))));
                // sent[4] is the 0x09 read.
                Assert.Equal("读序列号", sent[4].CommandAnnotation);
                // Holds only when each command except 0x02 is received and 0x02 stays unreceived.
                ProtocolTests.WaitFor(() => sent.All(c => c.IsReceived == (c.Command != 0x02)));
            }
        }

        [Fact]
        public void TheDialogueDecodesAFrameByTheModulesRules()
        {
            Assert.NotNull(Started.Value);
            var dialogue = (CommunicationDialogue)IOC.Default.GetInstance<ICommunicationDialogue>();
            // The shipped path is kept so finally can restore it and reload, leaving later tests
            // on the shipped rules.
            string shipped = ControlCmdData.CmdAnalyseFilePath;
            try
            {
                ControlCmdData.CmdAnalyseFilePath = Path.Combine(Service.ProgramDir, "Data", "CmdAnalyse.dat");
                ControlCmdData.LoadSetting();
                // Command 0x20 with a state byte 0x01, then the pair 0x01 0x2C: 0x012C = 300,
                // times 0.1 gives the 30 below.
                byte[] frame = { 0x55, 0x01, 0x06, 0x20, 0x01, 0x01, 0x2C, 0x00, 0x00, 0x00, 0x00, 0xAA };
                // a state byte through its data source, then a high/low pair times 0.1
                Assert.Equal("State :运行, Temp :30, ", dialogue.analyse("N3608", frame));
                // A four-byte frame with command 0x21 yields an empty string rather than an
                // exception.
                Assert.Equal("", dialogue.analyse("N3608", new byte[] { 0x55, 0x01, 0x04, 0x21 }));
            }
            finally
            {
                ControlCmdData.CmdAnalyseFilePath = shipped;
                ControlCmdData.LoadSetting();
            }
        }

        [Fact]
        public void TheRegisteredServicesAreOneSharedInstanceEach()
        {
            // The main window itself is registered as IApplication.
            Assert.Same(Started.Value, IOC.Default.GetInstance<IApplication>());
            Assert.Same(IOC.Default.GetInstance<IOnlineDriveInfoList>(), IOC.Default.GetInstance<IOnlineDriveInfoList>());
            Assert.IsType<OnlineDriveInfoList>(IOC.Default.GetInstance<IOnlineDriveInfoList>());
            // the one Program started
            Assert.True(((CommunicationDialogue)IOC.Default.GetInstance<ICommunicationDialogue>()).Inited);
            Assert.IsType<SafetyParaIniConfig>(IOC.Default.GetInstance<IIniConfig>());
            Assert.Same(IOC.Default.GetInstance<IIniConfig>(), IOC.Default.GetInstance<IIniConfig>());
            // a parameter file without group headers loads into the default group
            string para = Path.Combine(Path.GetTempPath(), "para_" + Guid.NewGuid().ToString("N") + ".ini");
            // One line with no [group] header; "Visible =True" also has a space before '='.
            File.WriteAllText(para, "ParaName=Volt,Addr=120,Ratio=10,Unit=V,Visible =True");
            IIniConfig ini = IOC.Default.GetInstance<IIniConfig>();
            Assert.True(ini.LoadIniFile(para, false).ISuccess);
            File.Delete(para);
            Assert.Equal("0", ini.IniRead("Volt"));
            // The headerless entry is filed under the "SystemSetting" group, with Addr parsed as
            // 120.
            Assert.Equal(120, ini.dicParalst["SystemSetting"][0].Addr);
            Assert.IsType<Communication>(IOC.Default.GetInstance<ICommunication>());
            Assert.Same(IOC.Default.GetInstance<ICommunication>(), IOC.Default.GetInstance<ICommunication>());
            Assert.IsType<CommunicationLog>(IOC.Default.GetInstance<ICommunicationLog>());
        }

        [Fact]
        public void TheSettingsSaveToTheirFileAndTheNextStartReadsThem()
        {
            Assert.NotNull(Started.Value);
            string path = Path.Combine(Service.ProgramDir, "Config", "SystemSetting.ini");
            // The file's text is kept so finally can write it back unchanged.
            string shipped = File.ReadAllText(path);
            try
            {
                SystemSetting.Default.SampleFlowMultiple = 20;
                SystemSetting.Default.IsShowOperLog = true;
                Assert.True(SystemSetting.Default.Save());
                string saved = File.ReadAllText(path);
                Assert.Contains("[SystemSetting]", saved);
                Assert.Contains("SampleFlowMultiple=20", saved);
                // A true bool is saved as 1.
                Assert.Contains("IsShowOperLog=1", saved);
                Assert.Contains("SerialPort=/tmp/ttyObvalio", saved);
                // a hand-written line without "=" is passed over
                File.AppendAllText(path, "note" + Environment.NewLine);

                SystemSetting.Default.SampleFlowMultiple = 10;
                SystemSetting.Default.IsShowOperLog = false;
                // LoadSystemSetting is private and static, so it is called by reflection with the
                // settings file name. Reading back 20 and true after resetting the values in
                // memory proves they came from the file, despite the "note" line.
                typeof(Program).GetMethod("LoadSystemSetting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .Invoke(null, new object[] { Service.SettingConfig.IniFileName });
                Assert.Equal(20, SystemSetting.Default.SampleFlowMultiple);
                Assert.True(SystemSetting.Default.IsShowOperLog);
            }
            finally
            {
                File.WriteAllText(path, shipped);
                // The in-memory values go back to 10 and false, the values the test itself resets
                // to before loading.
                SystemSetting.Default.SampleFlowMultiple = 10;
                SystemSetting.Default.IsShowOperLog = false;
            }
        }
        [Fact]
        public void TheSettingsSerialDeviceGoesToTheParameterPageWhoseTabIsTheKeyItAnswersUnder()
        {
            FrmMain main = Started.Value;
            // the shipped settings: the link the README's pty pair makes, 9600 baud
            Assert.Same(ShineBus.SerialPortHelper.Device.instance, main.SerialDevice);
            Assert.Equal("/tmp/ttyObvalio", SystemSetting.Default.SerialPort);
            Assert.Equal(9600, CommonHelper.BoudRate);

            var menu = (ToolStripMenuItem)main.MainMenuStrip.Items["MainMenu_Menu"];
            // The menu item tagged with UC_Para's full name opens the page. OnShowMenu, called
            // with that same name as key and title, then yields its TabPage, whose first control
            // is the UC_Para.
            menu.DropDownItems.Cast<ToolStripItem>().First(i => (string)i.Tag == typeof(UC_Para).FullName).PerformClick();
            var page = (TabPage)main.OnShowMenu(typeof(UC_Para).FullName, typeof(UC_Para).FullName, false);
            // The private field is read by reflection; the page must hold the very same Device
            // instance.
            Assert.Same(main.SerialDevice, typeof(UC_Para).GetField("device", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page.Controls[0]));
            Assert.Equal("UC_Para", PubBDC.KeyUI);
            Assert.Equal("UC_Para", CommonHelper.KeyUI);

            // the serial configuration: the slave address typed reaches CommonHelper and the Device
            var answer = new Timer { Interval = 200 };
            answer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.OfType<FrmSerialPortConfig>().FirstOrDefault();
                if (dialog != null)
                {
                    dialog.Controls.Find("textBox_Add", true)[0].Text = "2";
                    ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
                }
            };
            answer.Start();
            try
            {
                menu.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == PubLangSer.Lang(Langs.Setting)).PerformClick();
                // The typed "2" is stored in two-digit form, "02".
                Assert.Equal("02", CommonHelper.Address);
                Assert.Equal("02", main.SerialDevice.Add);
            }
            finally
            {
                answer.Dispose();
                // Puts the address back for later tests.
                CommonHelper.Address = "1";
            }
        }

        [Fact]
        public void TheSystemMenuOpensTheFaultRecordsAndDryContactsOnTheSerialDeviceUnderTheirKeys()
        {
            FrmMain main = Started.Value;
            var menu = (ToolStripMenuItem)main.MainMenuStrip.Items["MainMenu_Menu"];
            foreach (Type type in new[] { typeof(UC_FaultRecord), typeof(UC_DryContactFunction) })
            {
                ToolStripItem item = menu.DropDownItems.Cast<ToolStripItem>().First(i => (string)i.Tag == type.FullName);
                item.PerformClick();
                Control view = ((TabPage)main.OnShowMenu(type.FullName, type.FullName, false)).Controls[0];
                // Public and non-public flags are both given so the lookup finds the field
                // whatever its access.
                Assert.Same(main.SerialDevice, type.GetField("ShinebusDevice", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view));
                Assert.Equal(type.Name, PubBDC.KeyUI);
                Assert.Equal(type.Name, CommonHelper.KeyUI);
            }
            // Items 1 and 2 of the menu are these two views, in this order.
            Assert.Equal(new[] { "故障记录", "干接点" }, menu.DropDownItems.Cast<ToolStripItem>().Skip(1).Take(2).Select(i => i.Text));
        }
    }
}
