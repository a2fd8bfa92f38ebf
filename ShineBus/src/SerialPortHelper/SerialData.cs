using System;
using System.Text;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// The conversions ServerSerialPort writes and logs with: bytes as hex text, text as bytes,
    /// hex text as bytes.
    /// </summary>
    public static class SerialData
    {
        public static string ToHexString(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }

        public static byte[] ToByteArray(string text)
        {
            return Encoding.Default.GetBytes(text);
        }

        public static byte[] ToHexByteArray(string hexText)
        {
            return CRCHelper.strToHexByte(hexText);
        }
    }
}
