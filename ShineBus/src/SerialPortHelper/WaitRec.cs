/*
 * Bundles a send string with two integer values, all stored as public fields by the constructor
 * and open to change afterwards.
 */
using Obvalio.Core;
using static Obvalio.Core.Service;
using ShineBus.Model;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace ShineBus.SerialPortHelper
{
    public class WaitRec
    {
        public string strSend;
        public int second;
        public int time_To_Timeout;
        public WaitRec(string strSend, int second, int time_To_Timeout)
        {
            this.strSend = strSend;
            this.second = second;
            this.time_To_Timeout = time_To_Timeout;
        }
    }
}
