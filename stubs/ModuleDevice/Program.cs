// Stand-in for an instrument module (stubs/ModuleDevice/Module.cs): it hands shake with the
// program at the address given, keeps itself online, answers the program's commands and prints
// every frame.
// Usage: mono ModuleDevice.exe <program ip:port> [own UDP port on 127.0.0.1, default any free]
using System;
using System.Net;
using System.Threading;

namespace ModuleDevice
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || args[0].Split(':').Length != 2)
            {
                Console.Error.WriteLine("usage: ModuleDevice <program ip:port> [own port]");
                return 2;
            }
            string[] server = args[0].Split(':');
            var module = new Module(new IPEndPoint(IPAddress.Parse(server[0]), int.Parse(server[1])), args.Length > 1 ? int.Parse(args[1]) : 0);
            Console.WriteLine("ModuleDevice: " + module.CardIP + " sending to " + module.Server);
            module.Start();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
