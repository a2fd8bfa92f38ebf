/*
 * Computes the checksum bit by bit, without a lookup table.
 */
namespace ModbusComm
{
    /// <summary>
    /// Modbus RTU 的 CRC16 校验码（多项式 0xA001，初值 0xFFFF）
    /// </summary>
    public static class CCRC
    {
        /// <summary>
        /// 计算CRC校验码
        /// </summary>
        /// <param name="BytesData">要计算的字节</param>
        /// <param name="SetCalcLengthOfBytes">参与计算的字节数，从第0个字节起；0表示全部字节</param>
        /// <returns>2个字节：[0]为低字节，[1]为高字节，即RTU帧中的发送次序</returns>
        public static byte[] CalcCRC(byte[] BytesData, int SetCalcLengthOfBytes)
        {
            // A length of zero or less selects the whole array; a length beyond the array throws.
            int Length = SetCalcLengthOfBytes > 0 ? SetCalcLengthOfBytes : BytesData.Length;
            ushort CRC = 0xFFFF;
            for (int i = 0; i < Length; i++)
            {
                CRC ^= BytesData[i];
                for (int Bit = 0; Bit < 8; Bit++)
                {
                    // Shift right; when the bit shifted out was 1, XOR with the reflected
                    // polynomial. This runs eight times per byte.
                    CRC = (CRC & 1) != 0 ? (ushort)((CRC >> 1) ^ 0xA001) : (ushort)(CRC >> 1);
                }
            }
            // For example, a CRC of 0x1234 is returned as {0x34, 0x12}.
            return new byte[] { (byte)CRC, (byte)(CRC >> 8) };
        }
    }
}
