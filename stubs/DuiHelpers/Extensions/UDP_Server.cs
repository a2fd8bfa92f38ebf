// Stand-in for the UDP server of the outside helper library DuiHelpers (not available), in the
// namespace 005's Communication imports for it: a real UDP server on UdpClient. Start binds
// Bindings and receives on a background thread, raising PacketReceived for each datagram;
// SendPacket sends from the bound socket and raises PacketSend. A Start that cannot bind leaves
// IsRunning false (and a log line).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DuiHelpers.Extensions
{
    public delegate void UDPPacketHandler(string serverID, IPEndPoint remoteEP, byte[] data, int count);

    public class UDP_Server
    {
        private readonly string serverID;
        private UdpClient udpClient;

        public UDP_Server(string serverID)
        {
            this.serverID = serverID;
        }

        public event UDPPacketHandler PacketReceived;
        public event UDPPacketHandler PacketSend;

        public IPEndPoint Bindings { get; set; }

        public bool IsRunning { get; private set; }

        public void Start()
        {
            try
            {
                // exclusive, as on Windows: Mono would otherwise let a second server bind the port
                udpClient = new UdpClient(Bindings.AddressFamily) { ExclusiveAddressUse = true };
                udpClient.Client.Bind(Bindings);
                IsRunning = true;
                new Thread(Receive) { IsBackground = true, Name = "UDP_Server " + serverID }.Start(udpClient);
            }
            catch (SocketException ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        public void Stop()
        {
            IsRunning = false;
            udpClient?.Close();
        }

        public void SendPacket(IPEndPoint remoteEP, byte[] data)
        {
            udpClient.Send(data, data.Length, remoteEP);
            PacketSend?.Invoke(serverID, remoteEP, data, data.Length);
        }

        private void Receive(object client)
        {
            UdpClient udp = (UdpClient)client;
            while (IsRunning && udp == udpClient)
            {
                try
                {
                    IPEndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = udp.Receive(ref remoteEP);
                    PacketReceived?.Invoke(serverID, remoteEP, data, data.Length);
                }
                catch (SocketException)
                {
                    // closed by Stop, or an error report for an earlier send: the loop condition decides
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }
    }
}
