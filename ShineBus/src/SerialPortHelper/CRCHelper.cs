using System;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// Hex text to bytes and the Modbus-RTU CRC (CRC-16, polynomial 0xA001, start 0xFFFF) that
    /// Device puts after each request and checks on each reply.
    /// </summary>
    public static class CRCHelper
    {
        /// <summary>
        /// "01 03 0A" or "01030A" to bytes; spaces are skipped.
        /// </summary>
        public static byte[] strToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            byte[] bytes = new byte[hexString.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return bytes;
        }

        /// <summary>
        /// The CRC of the whole frame in the order it goes on the wire: crcH is sent first (the
        /// CRC's low byte), crcL second. Device passes 1 as crcType, the only kind it uses.
        /// </summary>
        public static void RsCrc(byte[] frame, ushort crcType, out byte crcH, out byte crcL)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in frame)
            {
                crc ^= b;
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            crcH = (byte)(crc & 0xFF);
            crcL = (byte)(crc >> 8);
        }
    }
}
