/*
 * Checks the device protocol layer without a network. RecordingCommunication is registered in
 * Service.DicCommunication, so CommandExecute's sends land in a list, and the tests compare those
 * bytes, counters and command states with expected values. PublicCommand frames board commands and
 * raises OnAddSendCommandEvent for each one. PublicCommandRec decodes replies into an
 * OnlineDriveInfo. CommandExecute resends an unanswered command until it times out, matches
 * answers by command and counter, and sends queued commands one after another. Frames reach the
 * recorder asynchronously, so results are awaited with WaitFor's polling.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.Core.Protocol;
using Xunit;

namespace Obvalio.Tests
{
    /// <summary>
    /// A module's communication as CommandExecute reaches it through Service.GetCommunication:
    /// it keeps what is sent instead of putting it on the network.
    /// </summary>
    class RecordingCommunication : ICommunication
    {
        /// <summary>
        /// Holds the frames in the order Send received them; Count and the indexer read it under
        /// the same lock.
        /// </summary>
        public readonly List<byte[]> Sent = new List<byte[]>();
        public RecordingCommunication(ModulesType moduleType) { ModuleType = moduleType; }
        public CommandExecute CommandExt { get; set; } = new CommandExecute();
        public ModulesType ModuleType { get; }
        public string LocalIP { get; set; }
        public int LocalPort { get; set; }
        public bool IsListened { get; set; }
        public bool IsOnline { get; set; }
        /// <summary>
        /// These events accept handlers and discard them, so nothing subscribed here is ever
        /// raised.
        /// </summary>
        public event Action<bool> OnListened { add { } remove { } }
        public event Action<string> OnListenFailded { add { } remove { } }
        public event Action<ICommunication, IPEndPoint, DateTime, byte[]> OnReciveDataEvent { add { } remove { } }
        public event Action<ICommunication, IPEndPoint, DateTime, byte[], string> OnReciveErrorEvent { add { } remove { } }
        public event Action<ICommunication, IPEndPoint, DateTime, byte[]> OnSendDataEvent { add { } remove { } }
        public void Start(ICommunication communication, IPEndPoint listenpoint) { }
        public void Start(ModulesType moduleType) { }
        public void Stop(ICommunication communication, IPEndPoint listenpoint) { }
        /// <summary>
        /// Locked because the tests read Sent while CommandExecute may still be sending; remoteEP
        /// is ignored and only the bytes are kept.
        /// </summary>
        public void Send(ICommunication communication, IPEndPoint remoteEP, byte[] data) { lock (Sent) Sent.Add(data); }
        public int Count { get { lock (Sent) return Sent.Count; } }
        public byte[] this[int i] { get { lock (Sent) return Sent[i]; } }
    }

    public class ProtocolTests
    {
        static readonly IPEndPoint Board = new IPEndPoint(IPAddress.Loopback, 5000);

        /// <summary>
        /// Puts a fresh recorder in place of any earlier one for the module, so each test starts
        /// with its own CommandExecute and counter. Interval sets how soon resends come: 20 gives
        /// quick resends, and 60000 gives none within a test.
        /// </summary>
        static RecordingCommunication StartModule(ModulesType module, int interval)
        {
            var comm = new RecordingCommunication(module);
            comm.CommandExt.Interval = interval;
            // The dictionary is shared with the code that looks modules up, so it is written under
            // its lock.
            lock (Service.DicCommunication) Service.DicCommunication[module] = comm;
            return comm;
        }

        /// <summary>
        /// Polls every 5 ms until done holds or ms milliseconds pass, then asserts once more, so a
        /// timeout fails the test instead of returning quietly.
        /// </summary>
        internal static void WaitFor(Func<bool> done, int ms = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < ms)
                Thread.Sleep(5);
            Assert.True(done());
        }

        [Fact]
        public void PublicCommandFramesEachBoardCommand()
        {
            var comm = StartModule(ModulesType.N6300, 60000);
            // PublicCommand sends to the board found here for N6300, and Send03ReadCardIP returns
            // this entry.
            Service.DicOnlineDriveInfo[ModulesType.N6300] = new OnlineDriveInfo { Key = Board.ToString(), iPEndPoint = Board };
            var frames = new List<string>();
            // The event fires once per framed command, so frames lists them in call order.
            comm.CommandExt.OnAddSendCommandEvent += c => frames.Add(BitConverter.ToString(c.SendData));
            var cmd = new PublicCommand(ModulesType.N6300);

            cmd.Send08HandShake();
            Assert.Equal(Board, cmd.Send03ReadCardIP().iPEndPoint);
            cmd.Send05ReadServerIP();
            cmd.Send0DReHandShake();
            cmd.Send04WriteCardIP("127.0.0.1", 18002);
            cmd.Send06WriteServerIP("127.0.0.1", 3000);
            cmd.Send09ReadSN();
            cmd.Send02WriteSN("AB12");
            cmd.Send0CReset();
            // Passing true frames a reply; as the last expected frame shows, its length is 01.
            cmd.SendCommand(new byte[] { 0x08 }, true);

            // head 55, machine code, length, command and data, counter (high byte first), send
            // count (-1 before the first send), CRC-16 (high byte first), tail AA
            Assert.Equal(new[]
            {
                "55-01-04-08-00-00-FF-34-AC-AA",
                "55-01-04-03-00-01-FF-80-AF-AA",
                "55-01-04-05-00-02-FF-F8-AF-AA",
                "55-01-04-0D-00-03-FF-08-AC-AA",
                "55-01-0A-04-7F-00-00-01-46-52-00-04-FF-64-AC-AA",
                "55-01-0A-06-7F-00-00-01-0B-B8-00-05-FF-28-14-AA",
                "55-01-04-09-00-06-FF-68-AE-AA",
                "55-01-08-02-41-42-31-32-00-07-FF-DF-CE-AA",
                "55-01-04-0C-00-08-FF-C4-AA-AA",
                // a reply frame carries no counter and leaves it unchanged
                "55-01-01-08-7E-40-AA",
            }, frames);
            // Nine counted sends; the reply frame leaves SendCount as it was.
            Assert.Equal(9, comm.CommandExt.SendCount);
            // Frames reach the recorder asynchronously; its first frame is the handshake exactly
            // as it was framed.
            WaitFor(() => comm.Count > 0);
            Assert.Equal("55-01-04-08-00-00-FF-34-AC-AA", BitConverter.ToString(comm[0]));
            // No online board is registered in this test for N6500, so the read returns null.
            Assert.Null(new PublicCommand(ModulesType.N6500).Send03ReadCardIP());
        }

        [Fact]
        public void PublicCommandRecFillsTheDeviceFromEachReply()
        {
            var device = new OnlineDriveInfo();
            // Wraps a payload into a reply frame. The length is the payload plus one for the
            // command byte, and two zero bytes sit where the CRC would be; PublicCommandProcess
            // accepts them here.
            Func<byte, byte[], bool> reply = (fun, data) =>
                PublicCommandRec.PublicCommandProcess(device, new byte[] { 0x55, 0x01, (byte)(data.Length + 1), fun }.Concat(data).Concat(new byte[] { 0, 0, 0xAA }).ToArray());

            // Twelve bytes: four for the version, four for the model, then 20 and 24 joined as the
            // year, month 1 and day 5, giving "2024-1-5".
            Assert.True(reply(0x00, new byte[] { (byte)'V', (byte)'1', (byte)'.', (byte)'2', (byte)'N', (byte)'3', (byte)'6', (byte)'8', 20, 24, 1, 5 }));
            Assert.Equal("V1.2", device.Ver);
            Assert.Equal("N368", device.Model);
            Assert.Equal("2024-1-5", device.DatE);
            Assert.True(device.IsHandShake);
            Assert.True(reply(0x01, new byte[] { 0x41, 0x42, 0x43, 0x44 }));
            Assert.Equal("ABCD", device.SN);
            Assert.True(reply(0x02, new byte[] { 0x31, 0x32, 0x33, 0x34 }));
            Assert.Equal("1234", device.SN);
            Assert.True(reply(0x03, new byte[] { 127, 0, 0, 1, 0x46, 0x52 }));
            Assert.Equal("127.0.0.1:18002", device.CardIP);
            Assert.True(reply(0x04, new byte[] { 127, 0, 0, 2, 0x46, 0x52 }));
            Assert.Equal("127.0.0.2:18002", device.CardIP);
            Assert.True(reply(0x05, new byte[] { 127, 0, 0, 1, 0x0B, 0xB8 }));
            Assert.Equal("127.0.0.1:3000", device.ServerIP);
            Assert.True(reply(0x06, new byte[] { 127, 0, 0, 3, 0x0B, 0xB8 }));
            Assert.Equal("127.0.0.3:3000", device.ServerIP);

            // firmware upgrade: status byte, then the page number high byte first
            Assert.True(reply(0x11, new byte[] { 0x02 }));
            Assert.Equal(IAPSatatEnum.RevStart, device.iapSendDownState);
            Assert.True(reply(0x11, new byte[] { 0x03, 0x00, 0x0A }));
            // 0x00 0x0A, read high byte first, is page 10.
            Assert.Equal("RevPage:10", device.Progress);
            Assert.True(reply(0x11, new byte[] { 0x05 }));
            Assert.Equal("Finish", device.Progress);

            // short payloads and other commands leave the device as it was
            Assert.False(reply(0x03, new byte[] { 10, 0 }));
            Assert.Equal("127.0.0.2:18002", device.CardIP);
            Assert.False(reply(0x20, new byte[] { 1, 2, 3 }));
            // A two-byte frame has no length and no command.
            Assert.False(PublicCommandRec.PublicCommandProcess(device, new byte[] { 0x55, 0x01 }));
        }

        [Fact]
        public void CommandExecuteResendsUntilTimeout()
        {
            // A 20 ms interval lets the resends run out well within WaitFor's 10 s.
            var comm = StartModule(ModulesType.N2208, 20);
            CommandInfo info = comm.CommandExt.AddSendCommand(ModulesType.N2208, Board, new byte[] { 0x09 }, false);

            WaitFor(() => info.executeState == ExecuteState.Timeout);
            // the first send and four resends, each resend with the next counter
            Assert.Equal(5, comm.Count);
            // Every frame differs because the counter changes with each resend.
            Assert.Equal(5, comm.Sent.Select(f => BitConverter.ToString(f)).Distinct().Count());
            // Bytes 4 and 5 hold the counter, high byte first; the fifth frame carries 0x0004.
            Assert.Equal(new byte[] { 0x00, 0x04 }, comm[4].Skip(4).Take(2));
            Assert.False(info.IsReceived);
            Assert.NotNull(info.TimeOut);
        }

        [Fact]
        public void CommandExecuteMatchesAnswersAndWorksThroughTheQueue()
        {
            // A 300 ms interval leaves time to answer before a resend.
            var comm = StartModule(ModulesType.N2207, 300);
            CommandInfo first = comm.CommandExt.AddSendCommand(ModulesType.N2207, Board, new byte[] { 0x03 }, false);
            CommandInfo second = comm.CommandExt.AddSendCommand(ModulesType.N2207, Board, new byte[] { 0x05 }, false);
            // Builds an answer with function 0x0A that carries the given command and the sent
            // frame's counter. For a ten-byte frame, Length - 6 and Length - 5 are bytes 4 and 5.
            Func<byte[], byte, byte[]> answer = (frame, command) =>
                new byte[] { 0x55, 0x01, 0x06, 0x0A, command, frame[frame.Length - 6], frame[frame.Length - 5], 0x00, 0x00, 0, 0, 0xAA };

            // The second command stays queued until the first is answered.
            WaitFor(() => first.executeState == ExecuteState.Sent);
            // an answer to another command, or to another counter, does not match
            comm.CommandExt.ReceiveAnswer(answer(comm[0], 0x05));
            var stale = (byte[])comm[0].Clone();
            // Flipping the counter's low byte gives a counter the first command was not sent with.
            stale[5] ^= 0xFF;
            comm.CommandExt.ReceiveAnswer(answer(stale, 0x03));
            Assert.False(first.IsReceived);
            comm.CommandExt.ReceiveAnswer(answer(comm[0], 0x03));
            Assert.True(first.IsReceived);
            Assert.Equal(ExecuteState.Received, first.executeState);

            // the queued command goes next
            WaitFor(() => comm.Count == 2);
            Assert.Equal(0x05, comm[1][3]);
            comm.CommandExt.ReceiveAnswer(answer(comm[1], 0x05));
            Assert.Equal(ExecuteState.Received, second.executeState);
            // An unanswered command would have been resent at 300 ms intervals during this second;
            // the count staying at two shows none was.
            Thread.Sleep(1000);
            Assert.Equal(2, comm.Count);
        }
    }
}
