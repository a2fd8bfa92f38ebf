using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// Whether a port name names a serial port of this machine, before ServerSerialPort opens it.
    /// </summary>
    public static class DetectCom
    {
        /// <summary>
        /// True for a port the system lists, a Windows COMn name, or a device path that exists
        /// (/dev/ttyS0, /dev/ttyUSB0, a pty or a link to one).
        /// </summary>
        public static bool IsCom(string portName)
        {
            if (string.IsNullOrEmpty(portName)) return false;
            if (SerialPort.GetPortNames().Contains(portName)) return true;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return Regex.IsMatch(portName, @"^COM\d+$", RegexOptions.IgnoreCase);
            return File.Exists(portName);
        }
    }
}
