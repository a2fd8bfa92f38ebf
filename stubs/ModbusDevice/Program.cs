// Stand-in for the serial device: a Modbus-RTU slave on the device end of a pty pair
// (stubs/SerialLink/pty-pair.sh). It keeps coils, discrete inputs, input registers and holding
// registers in memory, seeded from a register file, and answers reads 01-04 and 39 (the fault
// registers) and writes 05, 06, 0F, 10 from that table; an address it doesn't hold gets exception
// 02, another function 01.
// ShineBus's file upload (0x17) and IPMOS frames (0x41-0x43) are answered from it too
// (Upload.cs); the last file uploaded is kept at <port>.upload.
// Usage: mono ModbusDevice.exe <device end of the pty pair> <register file> [slave addresses, 1]
// (several, e.g. 1,2, answer each from the one table)
using System;
using System.IO;
using System.Linq;

namespace ModbusDevice
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ModbusDevice <port> <register file> [slave addresses]");
                return 2;
            }
            var slave = new Slave(RegisterTable.Load(args[1]), args.Length > 2 ? args[2].Split(',').Select(byte.Parse).ToArray() : new byte[] { 1 }) { UploadPath = args[0] + ".upload" };
            using (var port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                Console.WriteLine("ModbusDevice: slave " + (args.Length > 2 ? args[2] : "1") + " on " + args[0]);
                slave.Serve(port);
            }
            return 0;
        }
    }
}
