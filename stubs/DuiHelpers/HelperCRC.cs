// Stand-in for the CRC helper of the outside helper library DuiHelpers (not available).
// CRC-16/Modbus (polynomial 0xA001 reflected, start 0xFFFF). The flag picks the byte order:
// false gives the Modbus order (low byte first), true the high byte first.
namespace DuiHelpers
{
    public static class HelperCRC
    {
        public static byte[] GetCRC16(byte[] data, bool highByteFirst)
        {
            return GetCRC16(data, 0, data.Length, highByteFirst);
        }

        public static byte[] GetCRC16(byte[] data, int start, int length, bool highByteFirst)
        {
            ushort crc = 0xFFFF;
            for (int i = start; i < start + length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            byte low = (byte)(crc & 0xFF), high = (byte)(crc >> 8);
            return highByteFirst ? new[] { high, low } : new[] { low, high };
        }

        /// <summary>
        /// Writes the CRC of a frame that ends in two placeholder bytes and one tail byte into the
        /// placeholders; it covers every byte before them.
        /// </summary>
        public static void UpdateCRC16(byte[] frame, bool highByteFirst)
        {
            byte[] crc = GetCRC16(frame, 0, frame.Length - 3, highByteFirst);
            frame[frame.Length - 3] = crc[0];
            frame[frame.Length - 2] = crc[1];
        }
    }
}
