/*
 * Writes strings to the console, and byte arrays as hyphen-separated hex pairs such as "01-A2-FF".
 */
using System;

using Obvalio.Core;

namespace Obvalio.Service
{
    public class SendMessage : IMessage
    {
        public void Send(string message)
        {
            Console.WriteLine(message);
        }

        public void Send(byte[] message)
        {
            Console.WriteLine(BitConverter.ToString(message));
        }
    }
}
