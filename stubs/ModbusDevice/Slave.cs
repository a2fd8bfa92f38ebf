// Part of the ModbusDevice stand-in: reads request frames from the port, answers each from the
// register table (Upload.cs: 007's file upload and IPMOS frames) as the slave it names. Frames for
// a slave address not given and frames with a bad CRC get no reply, as on a real line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ModbusDevice
{
    public partial class Slave
    {
        private const byte IllegalFunction = 0x01, IllegalDataAddress = 0x02, IllegalDataValue = 0x03;

        private readonly RegisterTable table;
        private readonly byte[] addresses;
        private byte address;

        public Slave(RegisterTable table, byte[] addresses)
        {
            this.table = table;
            this.addresses = addresses;
        }

        public void Serve(Stream port)
        {
            var received = new List<byte>();
            var chunk = new byte[256];
            int count;
            while ((count = port.Read(chunk, 0, chunk.Length)) > 0)
            {
                received.AddRange(chunk.Take(count));
                int length;
                while ((length = FrameLength(received)) > 0)
                {
                    byte[] frame = received.Take(length).ToArray();
                    received.RemoveRange(0, length);
                    if (!addresses.Contains(frame[0]) || !Crc(frame, length - 2).SequenceEqual(frame.Skip(length - 2)))
                        continue;
                    address = frame[0];
                    byte[] reply = Answer(frame);
                    port.Write(reply, 0, reply.Length);
                    port.Flush();
                }
                if (received.Count > 512)
                    received.Clear();
            }
        }

        // The length of the request at the start of the buffer, or 0 while it is incomplete.
        // Another function code is taken to end at the first place where a CRC fits.
        private int FrameLength(List<byte> buffer)
        {
            if (buffer.Count < 4)
                return 0;
            int length;
            // A real Modbus RTU line marks the end of a frame by a silence of 3.5 characters; this
            // stub works it out from the function code instead, and for 0F and 10 from the byte
            // count at index 6, so 9 + count covers address, function, start, quantity, count and
            // CRC.
            switch (buffer[1])
            {
                case 0x01: case 0x02: case 0x03: case 0x04: case 0x05: case 0x06: case 0x39:
                    length = 8;
                    break;
                case 0x0F: case 0x10:
                    length = buffer.Count < 7 ? int.MaxValue : 9 + buffer[6];
                    break;
                case 0x17:
                    length = UploadFrameLength(buffer);
                    break;
                case 0x41:
                    length = 10;
                    break;
                default:
                    byte[] bytes = buffer.ToArray();
                    length = Enumerable.Range(4, bytes.Length - 3).FirstOrDefault(n => Crc(bytes, n - 2).SequenceEqual(bytes.Skip(n - 2).Take(2)));
                    break;
            }
            return length <= buffer.Count ? length : 0;
        }

        private byte[] Answer(byte[] request)
        {
            byte function = request[1];
            if (function == 0x17)
                return Upload(request);
            if (function >= 0x41 && function <= 0x43)
                return Chip(request);
            ushort start = Word(request, 2), quantity = Word(request, 4);
            var data = new List<byte>();
            switch (function)
            {
                case 0x01:
                case 0x02:
                    var bits = function == 0x01 ? table.Coils : table.Inputs;
                    // The Modbus specification answers a quantity of 0, or one over 2000 bits or
                    // 125 registers, with exception 03; here only the addresses are checked, so a
                    // quantity of 0 passes and gets a reply with byte count 0.
                    if (!Holds(bits, start, quantity))
                        return Exception(function, IllegalDataAddress);
                    data.Add((byte)((quantity + 7) / 8));
                    data.AddRange(new byte[(quantity + 7) / 8]);
                    for (int i = 0; i < quantity; i++)
                        if (bits[(ushort)(start + i)])
                            data[1 + i / 8] |= (byte)(1 << (i % 8));
                    break;
                case 0x03:
                case 0x04:
                case 0x39:
                    var registers = function == 0x03 ? table.HoldingRegisters : function == 0x04 ? table.InputRegisters : table.FaultRegisters;
                    if (!Holds(registers, start, quantity))
                        return Exception(function, IllegalDataAddress);
                    data.Add((byte)(quantity * 2));
                    for (int i = 0; i < quantity; i++)
                        data.AddRange(new[] { (byte)(registers[(ushort)(start + i)] >> 8), (byte)registers[(ushort)(start + i)] });
                    break;
                case 0x05:
                    if (!Holds(table.Coils, start, 1))
                        return Exception(function, IllegalDataAddress);
                    if (quantity != 0xFF00 && quantity != 0x0000)
                        return Exception(function, IllegalDataValue);
                    table.Coils[start] = quantity == 0xFF00;
                    data.AddRange(request.Skip(2).Take(4));
                    break;
                case 0x06:
                    if (!Holds(table.HoldingRegisters, start, 1))
                        return Exception(function, IllegalDataAddress);
                    table.HoldingRegisters[start] = quantity;
                    data.AddRange(request.Skip(2).Take(4));
                    if (start == 31 || start == 20001)
                        certificate = start == 20001;
                    break;
                case 0x0F:
                    if (!Holds(table.Coils, start, quantity))
                        return Exception(function, IllegalDataAddress);
                    if (request[6] != (quantity + 7) / 8)
                        return Exception(function, IllegalDataValue);
                    for (int i = 0; i < quantity; i++)
                        table.Coils[(ushort)(start + i)] = (request[7 + i / 8] & (1 << (i % 8))) != 0;
                    data.AddRange(request.Skip(2).Take(4));
                    break;
                case 0x10:
                    if (!Holds(table.HoldingRegisters, start, quantity))
                        return Exception(function, IllegalDataAddress);
                    if (request[6] != quantity * 2)
                        return Exception(function, IllegalDataValue);
                    for (int i = 0; i < quantity; i++)
                        table.HoldingRegisters[(ushort)(start + i)] = Word(request, 7 + 2 * i);
                    data.AddRange(request.Skip(2).Take(4));
                    break;
                default:
                    return Exception(function, IllegalFunction);
            }
            return WithCrc(new[] { address, function }.Concat(data).ToArray());
        }

        private static bool Holds<T>(Dictionary<ushort, T> area, ushort start, int quantity)
        {
            return Enumerable.Range(start, quantity).All(a => a <= ushort.MaxValue && area.ContainsKey((ushort)a));
        }

        private byte[] Exception(byte function, byte code)
        {
            return WithCrc(new[] { address, (byte)(function | 0x80), code });
        }

        private static ushort Word(byte[] frame, int index)
        {
            return (ushort)(frame[index] << 8 | frame[index + 1]);
        }

        private static byte[] WithCrc(byte[] frame)
        {
            return frame.Concat(Crc(frame, frame.Length)).ToArray();
        }

        // CRC-16/Modbus of the first length bytes, low byte first.
        private static byte[] Crc(byte[] frame, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= frame[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return new[] { (byte)crc, (byte)(crc >> 8) };
        }
    }
}
