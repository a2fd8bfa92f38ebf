// Stand-in for an instrument module, the board that 005's Communication talks to over UDP on
// 127.0.0.1. Its frames are the program's own layout: 55, machine code, length L, command and
// data, its rolling counter (high byte first) and a send count, CRC-16 over the bytes before it
// (HelperCRC, high byte first), AA. It hands shake (00 device info: version, model, date; 01 SN),
// sends an upload frame (20) every second so the program keeps it online, and answers each
// command frame with a good CRC: first an answer frame (0A, the command, its counter echoed),
// then the reply the command asks for: 03/04 its card address, 05/06 the server address, 09/02
// its SN, 08/0D a handshake; 02 and the reset 0C also hand shake again. A written card address is
// only kept and reported; the socket stays where it is. Every frame in and out is printed.
using DuiHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ModuleDevice
{
    public class Module : IDisposable
    {
        private readonly UdpClient udp;
        private readonly List<byte[]> received = new List<byte[]>();
        private readonly object locker = new object();
        private Timer upload;
        private ushort counter;
        private bool disposed;

        public Module(IPEndPoint server, int port)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Server = server;
            CardIP = (IPEndPoint)udp.Client.LocalEndPoint;
            new Thread(Listen) { IsBackground = true, Name = "ModuleDevice" }.Start();
        }

        /// <summary>
        /// Where its frames go: the program.
        /// </summary>
        public IPEndPoint Server { get; private set; }

        public IPEndPoint CardIP { get; private set; }

        public string SN { get; private set; } = "M001";

        public TextWriter Log { get; set; } = Console.Out;

        /// <summary>
        /// The frames received with a good CRC, in order.
        /// </summary>
        public byte[][] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        /// <summary>
        /// A handshake now, then an upload frame every second.
        /// </summary>
        public void Start()
        {
            HandShake();
            upload = new Timer(state => Send(0x20), null, 1000, 1000);
        }

        public void HandShake()
        {
            Send(0x00, Encoding.ASCII.GetBytes("V1.0" + "3608").Concat(new byte[] { 20, 25, 1, 1 }).ToArray());
            Send(0x01, Encoding.ASCII.GetBytes(SN));
        }

        private void Listen()
        {
            while (!disposed)
            {
                try
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] frame = udp.Receive(ref from);
                    Log.WriteLine("module <- " + BitConverter.ToString(frame));
                    if (IsFrame(frame))
                    {
                        lock (received) received.Add(frame);
                        Answer(frame);
                    }
                    else
                    {
                        Log.WriteLine("module: not a frame (length, tail or CRC), no answer");
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private static bool IsFrame(byte[] frame)
        {
            int l = frame.Length > 2 ? frame[2] : -1;
            return frame.Length == l + 6 && frame[0] == 0x55 && frame[l + 5] == 0xAA
                && HelperCRC.GetCRC16(frame, 0, l + 3, true).SequenceEqual(new[] { frame[l + 3], frame[l + 4] });
        }

        private void Answer(byte[] frame)
        {
            int l = frame[2];
            if (l < 4)
            {
                return; // a reply frame of the program's: no counter, nothing to answer
            }
            byte command = frame[3];
            byte[] data = frame.Skip(4).Take(l - 4).ToArray();
            Send(new byte[] { 0x55, 0x01, 0x06, 0x0A, command, frame[l], frame[l + 1], frame[l], frame[l + 1], 0xFF, 0xFF, 0xAA });
            switch (command)
            {
                case 0x02:
                    SN = Encoding.ASCII.GetString(data, 0, 4);
                    Send(0x02, Encoding.ASCII.GetBytes(SN));
                    HandShake();
                    break;
                case 0x03:
                    Send(0x03, Address(CardIP));
                    break;
                case 0x04:
                    CardIP = Address(data);
                    Send(0x04, Address(CardIP));
                    break;
                case 0x05:
                    Send(0x05, Address(Server));
                    break;
                case 0x06:
                    Server = Address(data);
                    Send(0x06, Address(Server));
                    break;
                case 0x08:
                case 0x0D:
                    HandShake();
                    break;
                case 0x09:
                    Send(0x09, Encoding.ASCII.GetBytes(SN));
                    break;
                case 0x0C:
                    lock (locker) counter = 0;
                    HandShake();
                    break;
            }
        }

        private static byte[] Address(IPEndPoint ep)
        {
            return ep.Address.GetAddressBytes().Concat(new[] { (byte)(ep.Port / 256), (byte)(ep.Port % 256) }).ToArray();
        }

        private static IPEndPoint Address(byte[] data)
        {
            return new IPEndPoint(new IPAddress(data.Take(4).ToArray()), data[4] * 256 + data[5]);
        }

        /// <summary>
        /// Sends a frame of its own: the command and data, its counter and a send count of 0.
        /// </summary>
        private void Send(byte command, params byte[] data)
        {
            List<byte> frame = new List<byte> { 0x55, 0x01, (byte)(data.Length + 4), command };
            frame.AddRange(data);
            lock (locker)
            {
                frame.AddRange(new byte[] { (byte)(counter / 256), (byte)(counter % 256), 0x00, 0xFF, 0xFF, 0xAA });
                counter++;
            }
            Send(frame.ToArray());
        }

        private void Send(byte[] frame)
        {
            HelperCRC.UpdateCRC16(frame, true);
            Log.WriteLine("module -> " + BitConverter.ToString(frame));
            try
            {
                udp.Send(frame, frame.Length, Server);
            }
            catch (ObjectDisposedException)
            {
                // disposed while the upload timer fired
            }
        }

        public void Dispose()
        {
            disposed = true;
            upload?.Dispose();
            udp.Close();
        }
    }
}
