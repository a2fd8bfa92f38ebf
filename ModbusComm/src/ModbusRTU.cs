/*
 * Builds RTU request frames by joining byte parts and appending the CRC from CCRC. A read carries
 * the start address and the count. A single write carries the address and the caller's data. A
 * multiple write adds the count and a one-byte byte-count before the data.
 */
using Converter;
using Converter.Modbus;
using System.Linq;

namespace ModbusComm
{
    /// <summary>
    /// 组成完整的RTU命令帧：从站地址、功能码、参数、数据，最后是CRC(低字节在前)。
    /// 起始地址和数量按Modbus协议高字节在前，再按ParaBytesFormat排列(ABCD不变)；
    /// 写入的数据由调用者按各自的BytesFormat排好，这里原样放入。
    /// 任何一段为null(如试用期满后转换返回null)时返回null。
    /// </summary>
    public static class ModbusRTU
    {
        public static byte[] PackReadCmd(byte DeviceAddress, ModbusFuncCode FuncCode, ushort BeginAddress, int ReadDataLength, BytesFormat ParaBytesFormat, BytesFormat WriteCoilBytesFormat)
        {
            // For example, device 1, function 3, address 0x006B and length 3 with ABCD give 01 03
            // 00 6B 00 03, then the two CRC bytes.
            return Frame(new byte[] { DeviceAddress, (byte)FuncCode }, Word(BeginAddress, ParaBytesFormat), Word((ushort)ReadDataLength, ParaBytesFormat));
        }

        public static byte[] PackSingleWriteCmd(byte DeviceAddress, ModbusFuncCode FuncCode, ushort BeginAddress, byte[] Data, BytesFormat ParaBytesFormat, BytesFormat WriteCoilBytesFormat)
        {
            return Frame(new byte[] { DeviceAddress, (byte)FuncCode }, Word(BeginAddress, ParaBytesFormat), Data);
        }

        public static byte[] PackMultiWriteCmd(byte DeviceAddress, ModbusFuncCode FuncCode, ushort BeginAddress, int DataLength, byte[] Data, BytesFormat ParaBytesFormat, BytesFormat WriteCoilBytesFormat)
        {
            // Checked here because Data.Length is read before Frame could see the null.
            if (Data == null)
            {
                return null;
            }
            // The byte count is Data.Length cast to a byte, so this frame holds at most 255 data
            // bytes.
            return Frame(new byte[] { DeviceAddress, (byte)FuncCode }, Word(BeginAddress, ParaBytesFormat), Word((ushort)DataLength, ParaBytesFormat), new byte[] { (byte)Data.Length }, Data);
        }

        private static byte[] Word(ushort Value, BytesFormat Format)
        {
            // Splits the value high byte first before Reorder2BytesData applies the format.
            return CConverter.Reorder2BytesData(new byte[] { (byte)(Value >> 8), (byte)Value }, Format);
        }

        private static byte[] Frame(params byte[][] Parts)
        {
            // A null part makes the whole frame null instead of throwing.
            if (Parts.Contains(null))
            {
                return null;
            }
            byte[] Msg = Parts.SelectMany(Part => Part).ToArray();
            // The CRC covers every byte before it and is appended low byte first.
            return Msg.Concat(CCRC.CalcCRC(Msg, Msg.Length)).ToArray();
        }
    }
}
