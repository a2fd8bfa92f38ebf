/*
 * Runs the Modbus RTU master against serial links made of pseudo-terminal pairs. One link goes to
 * a device process that answers as slave 1 from its register file, and one is left silent so a
 * test can answer by hand. SerialLine builds both links, starts the device and opens both masters
 * once per test class. The tests read and write coils, discrete inputs and registers through the
 * master, then check the decoded values, exception replies, timeouts and CRC rejection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Converter;
using ModbusComm;
using Xunit;

namespace Obvalio.Tests
{
    /// <summary>
    /// Two pty pairs (stubs/SerialLink): on one the ModbusDevice stand-in answers from ModbusDevice.txt
    /// as slave 1, on the other the test itself replies.
    /// </summary>
    public sealed class SerialLine : IDisposable
    {
        /// <summary>
        /// The folder name carries the process id, so test runs in separate processes get separate
        /// link files.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "obvalio-tests-" + Process.GetCurrentProcess().Id);
        /// <summary>
        /// Dispose kills all three processes. The cables keep the pseudo-terminal pairs alive.
        /// </summary>
        readonly Process cable, quietCable, device;
        public readonly CModbusRTU Master, QuietMaster;
        /// <summary>
        /// Nothing answers on this end of the second pair. ReplyWithBadCrcIsRejected opens it and
        /// plays the slave itself.
        /// </summary>
        public readonly string QuietDevicePort = Path.Combine(Dir, "quietDevice");

        public SerialLine()
        {
            Directory.CreateDirectory(Dir);
            cable = Cable("master", "device");
            quietCable = Cable("quietMaster", "quietDevice");
            // The device is given its end of the first pair and its register file. Standard output
            // is redirected so the next line can read it.
            device = Start("mono", Here("ModbusDevice.exe") + " " + Path.Combine(Dir, "device") + " " + Here("ModbusDevice.txt"), true);
            // ReadLine blocks until the device prints its first line, so no request goes out
            // before the device is listening.
            Assert.StartsWith("ModbusDevice:", device.StandardOutput.ReadLine());
            Master = new CModbusRTU(Path.Combine(Dir, "master"));
            QuietMaster = new CModbusRTU(Path.Combine(Dir, "quietMaster"));
            Assert.True(Master.Open() && QuietMaster.Open());
        }

        internal static string Here(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        /// <summary>
        /// UseShellExecute must be false for .NET to allow redirecting standard output.
        /// </summary>
        internal static Process Start(string file, string arguments, bool readOutput = false) =>
            Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = readOutput });

        internal static Process Cable(string masterEnd, string deviceEnd)
        {
            var process = Start("sh", Here("pty-pair.sh") + " " + Path.Combine(Dir, masterEnd) + " " + Path.Combine(Dir, deviceEnd));
            // Polls until both link files exist, for at most 100 × 50 ms = 5 s. It then returns
            // even if they never appeared, and Open in the constructor fails instead.
            for (int i = 0; i < 100 && !(File.Exists(Path.Combine(Dir, masterEnd)) && File.Exists(Path.Combine(Dir, deviceEnd))); i++)
                Thread.Sleep(50);
            return process;
        }

        public void Dispose()
        {
            // The masters release their ports before the processes behind the links are killed.
            Master.Dispose();
            QuietMaster.Dispose();
            foreach (var process in new[] { device, cable, quietCable })
            {
                if (!process.HasExited)
                    process.Kill();
            }
            // The recursive delete removes the link files left in the folder.
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// xUnit builds one SerialLine for all tests in this class and runs this constructor again for
    /// each test. So the byte formats are set on the same shared master every time.
    /// </summary>
    public class ModbusCommTests : IClassFixture<SerialLine>
    {
        readonly SerialLine line;
        readonly CModbusRTU master;

        public ModbusCommTests(SerialLine line)
        {
            this.line = line;
            master = line.Master;
            // The device keeps registers high byte first; in Converter's naming that order is DCBA.
            master.ReadInputRegisterBytesFormat = master.ReadKeepRegisterBytesFormat = master.WriteKeepRegisterBytesFormat = BytesFormat.DCBA;
        }

        [Fact]
        public void ReadsCoils()
        {
            bool bit = false;
            bool[] bits = null;
            byte b = 0;
            sbyte sb = 0;
            ushort word = 0;
            int dword = 0;
            // Coil bytes from address 0 are 0x05, 0x0F, 0x80, 0x01. Coil 2 is bit 2 of 0x05, which
            // is set.
            Assert.True(master.ReadCoilBit(1, 2, ref bit));
            Assert.True(bit);
            // The count is in bytes: one byte from coil 8 gives eight bits, least significant
            // first. So 0x0F reads as four trues, then four falses.
            Assert.True(master.ReadCoilBit(1, 8, 1, ref bits));
            Assert.Equal(new[] { true, true, true, true, false, false, false, false }, bits);
            Assert.True(master.ReadCoilByte(1, 0, ref b));
            Assert.Equal(0x05, b);
            Assert.True(master.ReadCoilByte(1, 24, ref sb));
            Assert.Equal(1, sb);
            Assert.True(master.ReadCoilWord(1, 16, ref word));
            Assert.Equal(0x0180, word);
            // Bytes are combined with the lowest address least significant: 05, 0F, 80, 01 become
            // 0x01800F05, which also matches the word 0x0180 read from coil 16.
            Assert.True(master.ReadCoilWord(1, 0, ref dword));
            Assert.Equal(0x01800F05, dword);
        }

        [Fact]
        public void ReadsDiscreteInputs()
        {
            bool bit = false;
            byte[] bytes = null;
            short word = 0;
            uint dword = 0;
            Assert.True(master.ReadInputBit(1, 1, ref bit));
            Assert.True(bit);
            // Inputs from 0 hold the bytes 0x02, 0x01, 0x00, 0x80. Input 1 is bit 1 of 0x02.
            Assert.True(master.ReadInputByte(1, 0, 2, ref bytes));
            Assert.Equal(new byte[] { 0x02, 0x01 }, bytes);
            Assert.True(master.ReadInputWord(1, 16, ref word));
            Assert.Equal(unchecked((short)0x8000), word);
            // The same lowest-first assembly gives 0x80000102. The upper half, read alone as a
            // signed word at 16, is 0x8000.
            Assert.True(master.ReadInputWord(1, 0, ref dword));
            Assert.Equal(0x80000102u, dword);
        }

        [Fact]
        public void ReadsInputRegisters()
        {
            ushort word = 0;
            short[] words = null;
            int dword = 0;
            float real = 0;
            Assert.True(master.ReadInputRegister(1, 0, ref word));
            Assert.Equal(0x1234, word);
            // Register 1 holds 0xFFFE, which reads as -2 when taken as short.
            Assert.True(master.ReadInputRegister(1, 0, 2, ref words));
            Assert.Equal(new short[] { 0x1234, -2 }, words);
            Assert.True(master.ReadInputRegister(1, 2, ref dword));
            Assert.Equal(0x00010002, dword);
            Assert.True(master.ReadInputRegister(1, 4, ref real));
            Assert.Equal(1.5f, real);
        }

        [Fact]
        public void ReadsHoldingRegisters()
        {
            ushort[] words = null;
            double real = 0;
            long wide = 0;
            // With a count, one element is read per register, here registers 10 to 12.
            Assert.True(master.ReadKeepRegister(1, 10, 3, ref words));
            Assert.Equal(new ushort[] { 100, 200, 300 }, words);
            Assert.True(master.ReadKeepRegister(1, 13, ref real));
            Assert.Equal(Math.PI, real);
            // The eight bytes from register 13 read as a double give π, and read as a long give
            // the same IEEE 754 bit pattern.
            Assert.True(master.ReadKeepRegister(1, 13, ref wide));
            Assert.Equal(0x400921FB54442D18L, wide);
        }

        [Fact]
        public void WritesSingleCoilAndRegister()
        {
            bool bit = false;
            short word = 0;
            // Each write is checked by reading it back. The second round writes false, so a stale
            // true from the first round cannot pass.
            Assert.True(master.WriteCoilBit(1, 101, true));
            Assert.True(master.ReadCoilBit(1, 101, ref bit));
            Assert.True(bit);
            Assert.True(master.WriteCoilBit(1, 101, false));
            Assert.True(master.ReadCoilBit(1, 101, ref bit));
            Assert.False(bit);
            Assert.True(master.WriteKeepRegister(1, 0, (short)-1234));
            Assert.True(master.ReadKeepRegister(1, 0, ref word));
            Assert.Equal(-1234, word);
        }

        [Fact]
        public void WritesMultipleCoilsAndRegisters()
        {
            var pattern = new[] { true, false, false, true, true, false, true, false, false, false, false, false, true, true, true, true };
            bool[] bits = null;
            int dword = 0;
            float[] reals = null;
            uint[] dwords = null;
            Assert.True(master.WriteCoilBit(1, 110, pattern));
            // A count of 2 bytes returns the 16 coils written from 110.
            Assert.True(master.ReadCoilBit(1, 110, 2, ref bits));
            Assert.Equal(pattern, bits);
            // Writes 32 coils from 130. They read back through the same byte order as the coil
            // reads above.
            Assert.True(master.WriteCoilWord(1, 130, 0x12345678));
            Assert.True(master.ReadCoilWord(1, 130, ref dword));
            Assert.Equal(0x12345678, dword);
            // Two floats fill registers 2 to 5.
            Assert.True(master.WriteKeepRegister(1, 2, new[] { 1.5f, -2.25f }));
            Assert.True(master.ReadKeepRegister(1, 2, 2, ref reals));
            Assert.Equal(new[] { 1.5f, -2.25f }, reals);
            // The first two registers read as a uint give 0x3FC00000, the IEEE 754
            // single-precision pattern of 1.5.
            Assert.True(master.ReadKeepRegister(1, 2, 1, ref dwords));
            Assert.Equal(new[] { 0x3FC00000u }, dwords);
        }

        [Fact]
        public void ExceptionReplyFailsAndIsLogged()
        {
            // Empties the master's message log, so the Contains checks below see only messages
            // from this test.
            while (master.GetInfo() != "") { }
            ushort word = 7;
            Assert.False(master.ReadKeepRegister(1, 500, ref word));
            // A failed read leaves the ref argument as it was.
            Assert.Equal(7, word);
            // Exception code 02 is Modbus's illegal data address. The logged text names the
            // function code and that exception code.
            Assert.Contains("[03] 返回异常码 [02]", master.GetInfo());
            Assert.False(master.WriteCoilBit(1, 500, true));
            Assert.Contains("[05] 返回异常码 [02]", master.GetInfo());
        }

        [Fact]
        public void NoReplyWithinTheWaitTimeFails()
        {
            while (master.GetInfo() != "") { }
            bool bit = false;
            var watch = Stopwatch.StartNew();
            // The device is slave 1; a request to slave 2 gets no reply.
            Assert.False(master.ReadCoilBit(2, 0, ref bit));
            // The time it took shows the master waited out its reply timeout before failing.
            Assert.InRange(watch.ElapsedMilliseconds, 1000, 3000);
            Assert.Contains("超时未收到从站 [2] 的反馈信息", master.GetInfo());
        }

        [Fact]
        public async Task ReplyWithBadCrcIsRejected()
        {
            // A buffer size of 1 keeps FileStream from holding the reply back in its own buffer.
            using (var device = new FileStream(line.QuietDevicePort, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                short word = 7;
                // The master call blocks until it has a reply or times out, so it runs on a worker
                // task while this thread plays the slave.
                var read = Task.Run(() => line.QuietMaster.ReadKeepRegister(1, 0, ref word));
                // A function 03 RTU request is eight bytes: slave, function, two address bytes,
                // two count bytes and a two-byte CRC.
                var request = Task.Run(() => device.Read(new byte[8], 0, 8));
                // Fails the test if no request arrives within 2 s.
                Assert.Same(request, await Task.WhenAny(request, Task.Delay(2000)));
                // Slave 1, function 03, two data bytes holding 0x1234, and two bytes reserved for
                // the CRC.
                byte[] reply = { 1, 3, 2, 0x12, 0x34, 0, 0 };
                Array.Copy(CModbusRTU.CalcCRC(reply, 5), 0, reply, 5, 2);
                reply[6] ^= 0xFF;
                device.Write(reply, 0, reply.Length);
                device.Flush();
                // The master returns false and leaves word untouched, although the frame was
                // otherwise a valid reply.
                Assert.False(await read);
                Assert.Equal(7, word);
            }
        }
    }
}
