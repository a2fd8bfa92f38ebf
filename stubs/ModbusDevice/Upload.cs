// Part of the ModbusDevice stand-in: the frames of ShineBus beside Modbus. A file upload
// (UC_UpdateProcess, function 0x17): [slave][17][command][data][CRC], each answered with nine bytes
// [slave][17][command][0][0][frame index hi][lo][CRC]. The kind of file is the one the program named
// last, register 31 (a program file's type) or register 20001 (a certificate's kind), and numbers
// the commands; the frames are kept by index, and at the end (a program file) or the check (a
// certificate) the file is written to UploadPath and a program file's length and CRC-32 are checked
// into register 31, the progress: 100 done, 101 failed. The IPMOS chip frames (UC_IPMOS): 0x41 reads
// and 0x42 writes holding registers from the address given (one chip, one page), 0x43 samples each
// channel from the input registers at its wave ID on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ModbusDevice
{
    public partial class Slave
    {
        /// <summary>
        /// Where the last file uploaded is kept.
        /// </summary>
        public string UploadPath;

        private enum Step { Handshake, Length, Crc, Erase, Flash, End, Check, Baud }

        // The command of each step, for a program file and for a certificate.
        private static readonly byte[] ProgramCommands = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
        private static readonly byte[] CertificateCommands = { 0x07, 0x01, 0x02, 0x03, 0x04, 0x06, 0x05, 0x08 };

        private bool certificate;
        private int uploadLength;
        private uint uploadCrc;
        private readonly SortedDictionary<int, byte[]> uploadFrames = new SortedDictionary<int, byte[]>();

        private Step StepOf(byte command)
        {
            return (Step)Array.IndexOf(certificate ? CertificateCommands : ProgramCommands, command);
        }

        // Four bytes of data for the length, CRC and baud rate, one for the handshake, a flash frame's
        // [index hi][lo][count] and count bytes, none for the others.
        private int UploadFrameLength(List<byte> buffer)
        {
            switch (StepOf(buffer[2]))
            {
                case Step.Length:
                case Step.Crc:
                case Step.Baud:
                    return 9;
                case Step.Handshake:
                    return 6;
                case Step.Flash:
                    return buffer.Count < 6 ? int.MaxValue : 8 + buffer[5];
                default:
                    return 5;
            }
        }

        private byte[] Upload(byte[] request)
        {
            int index = 0;
            switch (StepOf(request[2]))
            {
                case Step.Length:
                    uploadLength = (int)Long(request, 3);
                    break;
                case Step.Crc:
                    uploadCrc = Long(request, 3);
                    break;
                case Step.Erase:
                    uploadFrames.Clear();
                    break;
                case Step.Flash:
                    index = Word(request, 3);
                    uploadFrames[index] = request.Skip(6).Take(request[5]).ToArray();
                    break;
                case Step.End:
                case Step.Check:
                    byte[] file = uploadFrames.Values.SelectMany(frame => frame).ToArray();
                    File.WriteAllBytes(UploadPath, file);
                    bool whole = file.Length == uploadLength && Crc32(file) == uploadCrc;
                    if (!certificate)
                        table.HoldingRegisters[31] = (ushort)(whole ? 100 : 101);
                    Console.WriteLine("ModbusDevice: received {0} bytes into {1}, {2}", file.Length, UploadPath, whole ? "length and CRC-32 as announced" : "not as announced");
                    break;
                case Step.Handshake:
                case Step.Baud:
                    break;
                default:
                    return Exception(0x17, IllegalFunction);
            }
            return WithCrc(new byte[] { address, 0x17, request[2], 0, 0, (byte)(index >> 8), (byte)index });
        }

        private byte[] Chip(byte[] request)
        {
            byte function = request[1];
            ushort start = Word(request, 2);
            var data = new List<byte>();
            switch (function)
            {
                case 0x41:
                    ushort count = Word(request, 6);
                    if (!Holds(table.HoldingRegisters, start, count))
                        return Exception(function, IllegalDataAddress);
                    data.Add((byte)(count * 2));
                    data.AddRange(Words(table.HoldingRegisters, start, count));
                    break;
                case 0x42:
                    int values = (request.Length - 8) / 2;
                    if (!Holds(table.HoldingRegisters, start, values))
                        return Exception(function, IllegalDataAddress);
                    for (int i = 0; i < values; i++)
                        table.HoldingRegisters[(ushort)(start + i)] = Word(request, 6 + 2 * i);
                    data.AddRange(request.Skip(2).Take(4));
                    break;
                default:
                    // [chip][wave][channel IDs…][rate][points]: each channel's points from its ID on
                    int end = request.Length - 2;
                    ushort points = Word(request, end - 2);
                    ushort[] channels = Enumerable.Range(0, (end - 10) / 2).Select(i => Word(request, 6 + 2 * i)).ToArray();
                    if (!channels.All(id => Holds(table.InputRegisters, id, points)))
                        return Exception(function, IllegalDataAddress);
                    data.AddRange(request.Skip(4).Take(2));
                    data.AddRange(request.Skip(end - 4).Take(4));
                    foreach (ushort id in channels)
                        data.AddRange(Words(table.InputRegisters, id, points));
                    break;
            }
            return WithCrc(new[] { address, function }.Concat(data).ToArray());
        }

        private static IEnumerable<byte> Words(Dictionary<ushort, ushort> area, ushort start, int count)
        {
            return Enumerable.Range(start, count).SelectMany(a => new[] { (byte)(area[(ushort)a] >> 8), (byte)area[(ushort)a] });
        }

        private static uint Long(byte[] frame, int index)
        {
            return (uint)Word(frame, index) << 16 | Word(frame, index + 2);
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
