/*
 * Reads Modbus RTU input data over the serial port RS232CPort and decodes it into typed values
 * through CConverter. The ReadInputWord overloads request input bits with
 * ModbusFuncCode.ReadInputIO: 32 bits for each 4-byte value and 64 for each 8-byte value, decoded
 * with ReadInputIOBytesFormat. The ReadInputRegister overloads request 16-bit registers with
 * ModbusFuncCode.ReadInputRegister and decode with ReadInputRegisterBytesFormat. Every overload
 * runs the same steps: port check, address-range check, PackReadCmd, WriteAndReadBytes, CRC check,
 * header echo check, then decoding from byte 3 or a call to AnalysisErrorCode. Failures show only
 * as a false return, and the ref output is assigned only on success.
 */
using Converter;
using Converter.Modbus;
using System;
using System.IO.Ports;

namespace ModbusComm
{
    public sealed partial class CModbusRTU : IModbusComm
    {
        /// <summary>
        /// Reads ReadDataLength signed 32-bit values from consecutive input bits of the device at
        /// DeviceAddress. Each value uses 32 bits, which is 4 data bytes, so ReadDataLength 3
        /// requests 96 bits and decodes 12 bytes. Value is assigned only when a CRC-valid reply
        /// echoes the request's address and function code. On every other path it keeps what the
        /// caller passed in.
        /// </summary>
        public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref int[] Value)
        {
            // Every exception raised inside, including the range exceptions thrown just below,
            // lands in the catch at the end. It is logged there and turned into a false return, so
            // the caller gets false rather than an exception.
            try
            {
                // A missing or closed port returns false at once without queuing any log message.
                // By the return value alone, this looks the same as a missing or too-short reply.
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // The end check counts in bits, four bytes times eight per value, and is evaluated
                // in int, so it cannot wrap before the comparison. For example, BeginAddress 65000
                // with ReadDataLength 20 gives 65000 + 640 = 65640, and the method throws. Passing
                // this check means the bit count fits in 16 bits, so the (ushort) cast in the next
                // call loses nothing.
                if ((BeginAddress + (ReadDataLength * 4 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // The request asks for ReadDataLength * 32 input bits. The RTU reply packs eight
                // bits per byte, so its data part should be ReadDataLength * 4 bytes long, which
                // is the length decoded below.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputIO, BeginAddress, (ushort)(ReadDataLength * 4 * 8));
                byte[] bReceivedBytes = null;

                // WriteAndReadBytes performs the serial exchange for this frame. A null result,
                // meaning no reply was returned, is handled by the next check.
                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                // Fewer than two bytes cannot hold the address and function code compared below.
                // This guard keeps the [0] and [1] indexing from running on a null or one-byte
                // reply, and this path returns false without logging.
                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                // The CRC is verified before any header or payload byte is trusted. On a mismatch
                // the method returns false and writes a log line only when
                // bSaveReceivedStringToLog is set.
                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                // A normal reply repeats the request's first two bytes, the slave address and the
                // function code. A Modbus exception reply returns the function code with its high
                // bit set, and a reply from another slave differs in byte 0. Both cases skip
                // decoding and go to AnalysisErrorCode.
                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // In an RTU reply the data starts at index 3, after the address, function code
                    // and byte-count bytes. ReadDataLength * 4 bytes are taken from there and
                    // decoded as Int32 values in the layout given by ReadInputIOBytesFormat.
                    Value = CConverter.ToInt32Array(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 4), 3), ReadInputIOBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                // Reached only for a CRC-valid reply whose header does not match the request.
                // AnalysisErrorCode interprets it, and the method still reports false.
                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                // Unlike the CRC message, this log line is queued whether or not
                // bSaveReceivedStringToLog is set. It carries both the message and the stack
                // trace.
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads one unsigned 32-bit value from 32 consecutive input bits starting at BeginAddress.
        /// The bit count is fixed at 32, so the reply's data part is 4 bytes.
        /// </summary>
        public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ref uint Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // The fixed 32-bit span makes 65503 the highest start that passes: 65503 + 32 =
                // 65535. A start of 65504 gives 65536 and throws.
                if ((BeginAddress + 32) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // The literal 32 here is the same bit span that was range-checked above. It is a
                // count of input bits, not of registers.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputIO, BeginAddress, 32);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                // A matching address and function code mean a normal reply. Anything else,
                // including an exception reply with the function code's high bit set, falls
                // through to AnalysisErrorCode.
                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // Four data bytes from index 3 are combined into one UInt32 using
                    // ReadInputIOBytesFormat.
                    Value = CConverter.ToUInt32(CConverter.CopyBytes(bReceivedBytes, 4, 3), ReadInputIOBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                // The caller's Value is left untouched on this path.
                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Same exchange as the int[] ReadInputWord overload; only the final decoding differs,
        /// producing unsigned values. For example, ReadDataLength 2 requests 64 bits and decodes 8
        /// data bytes into two UInt32 values.
        /// </summary>
        public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref uint[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // Evaluated in int. From address 0, ReadDataLength 2047 gives 65504 and passes,
                // while 2048 gives 65536 and throws, so at most 2047 values fit in one call from
                // the start of the address space.
                if ((BeginAddress + (ReadDataLength * 4 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // The bit count ReadDataLength * 32 was bounded by the check above, so casting it
                // to ushort keeps its value.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputIO, BeginAddress, (ushort)(ReadDataLength * 4 * 8));
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 4 bytes starting after the three header bytes are decoded
                    // as UInt32 values.
                    Value = CConverter.ToUInt32Array(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 4), 3), ReadInputIOBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads one signed 64-bit value from 64 consecutive input bits, which arrive as 8 data
        /// bytes.
        /// </summary>
        public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ref long Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // 32 * 2 is the 64-bit span of a single value. The highest start that passes is
                // 65471, since 65471 + 64 = 65535.
                if ((BeginAddress + 32 * 2) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // The count 64 matches the span checked above and asks for eight bytes' worth of
                // input bits.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputIO, BeginAddress, 64);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // Eight data bytes starting at index 3 are decoded into one Int64 with
                    // ReadInputIOBytesFormat.
                    Value = CConverter.ToInt64(CConverter.CopyBytes(bReceivedBytes, 8, 3), ReadInputIOBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads ReadDataLength signed 64-bit values, each taking 64 input bits and 8 data bytes.
        /// For example, ReadDataLength 3 requests 192 bits and decodes 24 bytes.
        /// </summary>
        public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref long[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // Each value spans 8 * 8 = 64 bits. From address 0, 1023 values give 65472 and
                // pass, while 1024 give 65536 and throw.
                if ((BeginAddress + (ReadDataLength * 8 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // Because the check above bounds ReadDataLength * 64 to at most 65535 minus the
                // start, the ushort cast keeps the bit count.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputIO, BeginAddress, (ushort)(ReadDataLength * 8 * 8));
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 8 bytes after the three header bytes are decoded as an
                    // Int64 array.
                    Value = CConverter.ToInt64Array(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 8), 3), ReadInputIOBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Unsigned twin of the single-long overload: 64 input bits are read and the 8 data bytes
        /// are decoded as one UInt64.
        /// </summary>
        public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ref ulong Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // The 64-bit span limits the start to 65471 or lower.
                if ((BeginAddress + 32 * 2) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputIO, BeginAddress, 64);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // Decoding uses the same ReadInputIOBytesFormat layout as the signed 64-bit
                    // read, so the two differ only in how the top bit is interpreted.
                    Value = CConverter.ToUInt64(CConverter.CopyBytes(bReceivedBytes, 8, 3), ReadInputIOBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads ReadDataLength unsigned 64-bit values; apart from the decoding call, it matches
        /// the long[] overload step for step. ReadDataLength 2 requests 128 bits and decodes 16
        /// bytes.
        /// </summary>
        public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref ulong[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // 64 bits per value, computed in int before comparison, so a large ReadDataLength
                // produces a thrown range error rather than a wrapped count.
                if ((BeginAddress + (ReadDataLength * 8 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputIO, BeginAddress, (ushort)(ReadDataLength * 8 * 8));
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 8 bytes from index 3 are decoded with ToUInt64Array.
                    Value = CConverter.ToUInt64Array(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 8), 3), ReadInputIOBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads one signed 16-bit value from a single input register, using the register-read
        /// function. From here on the request count is in 16-bit registers rather than bits.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ref short Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // The end check adds 16, one register's width in bits, while the request below
                // asks for exactly 1 register. As a result, any start above 65519 throws: 65519 +
                // 16 = 65535 passes.
                if ((BeginAddress + 16) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // A count of 1 register makes the reply's data part 2 bytes.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, 1);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // Two data bytes from index 3 are decoded into a short with
                    // ReadInputRegisterBytesFormat, not the bit-read format.
                    Value = CConverter.ToInt16(CConverter.CopyBytes(bReceivedBytes, 2, 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads ReadDataLength consecutive input registers as signed 16-bit values. For example,
        /// ReadDataLength 10 adds 160 in the range check, requests 10 registers and decodes 20
        /// bytes.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref short[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // The check counts 2 bytes * 8 = 16 bits per value. From address 0, ReadDataLength
                // 4095 gives 65520 and passes, while 4096 throws.
                if ((BeginAddress + (ReadDataLength * 2 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // ReadDataLength is already a ushort register count, so it is passed without a
                // cast.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, ReadDataLength);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 2 data bytes, one per register byte, are decoded into an
                    // Int16 array.
                    Value = CConverter.ToInt16Array(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 2), 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads one input register as an unsigned 16-bit value. Apart from the decoding, it
        /// follows the same path as the single-short overload.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ref ushort Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // Same 16-bit span as the short read, so the start must be 65519 or lower.
                if ((BeginAddress + 16) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, 1);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // The same two bytes a short read would get are decoded as a UInt16.
                    Value = CConverter.ToUInt16(CConverter.CopyBytes(bReceivedBytes, 2, 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads ReadDataLength registers as unsigned 16-bit values, one register per element.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref ushort[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // 16 bits per register; this is the same limit as the short[] overload.
                if ((BeginAddress + (ReadDataLength * 2 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, ReadDataLength);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 2 bytes after the header are decoded as a UInt16 array.
                    Value = CConverter.ToUInt16Array(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 2), 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads one signed 32-bit value spread over two consecutive input registers.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ref int Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // The span is 32 bits, two registers of 16, so a start of 65503 is the highest
                // that passes.
                if ((BeginAddress + 32) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // Requests 2 registers, which the reply returns as 4 data bytes.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, 2);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // The 4 bytes from index 3 are joined into an Int32. The order in which the
                    // two registers are combined is set by ReadInputRegisterBytesFormat.
                    Value = CConverter.ToInt32(CConverter.CopyBytes(bReceivedBytes, 4, 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads ReadDataLength signed 32-bit values, two registers each. For example,
        /// ReadDataLength 5 adds 160 in the check, requests 10 registers, copies 20 bytes and
        /// decodes 5 values.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref int[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // The check counts 32 bits per value. Passing it means ReadDataLength is at most
                // 2047, so the doubled register count below stays within 4094.
                if ((BeginAddress + (ReadDataLength * 4 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // The register count is twice the value count, so each value takes two registers.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, (ushort)(ReadDataLength * 2));
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 4 bytes are decoded as an Int32 array with the register
                    // byte format.
                    Value = CConverter.ToInt32Array(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 4), 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads one unsigned 32-bit value from two input registers and decodes the 4 data bytes as
        /// a UInt32.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ref uint Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // A two-register span is 32 bits, which limits the start to 65503.
                if ((BeginAddress + 32) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, 2);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // Uses the same register byte format as the signed 32-bit read, so the same
                    // pair of registers yields the same bit pattern, read as unsigned.
                    Value = CConverter.ToUInt32(CConverter.CopyBytes(bReceivedBytes, 4, 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads ReadDataLength unsigned 32-bit values, two registers each. ReadDataLength 3
        /// requests 6 registers and decodes 12 bytes.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref uint[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // 32 bits per value; from address 0, at most 2047 values pass.
                if ((BeginAddress + (ReadDataLength * 4 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // Value count times two gives the register count; the check above ensures that the
                // cast to ushort keeps it.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, (ushort)(ReadDataLength * 2));
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 4 bytes are decoded into a UInt32 array.
                    Value = CConverter.ToUInt32Array(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 4), 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads one 32-bit floating-point value stored in two consecutive input registers.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ref float Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // Two registers span 32 bits, so starts above 65503 throw.
                if ((BeginAddress + 32) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // Requests 2 registers, giving the 4 bytes of the float.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, 2);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ToFloat builds the value from 4 bytes at index 3. The register and byte
                    // order is taken from ReadInputRegisterBytesFormat, so a device that stores
                    // the two words in the other order needs that format changed, not this call.
                    Value = CConverter.ToFloat(CConverter.CopyBytes(bReceivedBytes, 4, 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads ReadDataLength floats, two registers each. For example, ReadDataLength 4 adds 128
        /// in the check, requests 8 registers and decodes 16 bytes.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref float[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // Each float counts as 4 bytes * 8 = 32 bits in the range check.
                if ((BeginAddress + (ReadDataLength * 4 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // The register count is ReadDataLength * 2, and it stays within ushort because of
                // the check above.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, (ushort)(ReadDataLength * 2));
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 4 bytes from index 3 are decoded into a float array.
                    Value = CConverter.ToFloatArray(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 4), 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads one 64-bit floating-point value from four consecutive input registers.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ref double Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // A four-register span is 64 bits, so 65471 is the highest start that passes.
                if ((BeginAddress + 32 * 2) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // Requests 4 registers, which arrive as 8 data bytes.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, 4);
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    Value = CConverter.ToDouble(CConverter.CopyBytes(bReceivedBytes, 8, 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
        /// <summary>
        /// Reads ReadDataLength doubles, four registers each. For example, ReadDataLength 3 adds
        /// 192 in the check, requests 12 registers and decodes 24 bytes.
        /// </summary>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref double[] Value)
        {
            try
            {
                if (this.RS232CPort == null || !RS232CPort.IsOpen)
                    return false;
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                    throw (new Exception("起始地址的值不正确，有效值范围：0~65535(位)"));
                // 4 registers * 2 bytes * 8 bits = 64 bits per value. From address 0, at most 1023
                // values pass.
                if ((BeginAddress + (ReadDataLength * 4 * 2 * 8)) > 0xFFFF)
                    throw (new Exception("读取地址超出范围，正确寻址范围：0~65535(位)"));

                // The register count is four per value; it stays within ushort because the check
                // above allows at most 1023 values.
                byte[] ModbusCmdArray = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, (ushort)(ReadDataLength * 4));
                byte[] bReceivedBytes = null;

                bReceivedBytes = WriteAndReadBytes(ModbusCmdArray, DeviceAddress);

                if (bReceivedBytes == null || bReceivedBytes.Length < 2)
                    return (false);

                if (!CheckCRCOfReceivedData(bReceivedBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (false);
                }

                if ((bReceivedBytes[0] == ModbusCmdArray[0]) && (bReceivedBytes[1] == ModbusCmdArray[1]))
                {
                    // ReadDataLength * 8 bytes after the three header bytes are decoded as a
                    // double array.
                    Value = CConverter.ToDoubleArray(CConverter.CopyBytes(bReceivedBytes, (UInt32)(ReadDataLength * 8), 3), ReadInputRegisterBytesFormat, 0);

                    ModbusCmdArray = null;
                    bReceivedBytes = null;
                    return (true);
                }

                AnalysisErrorCode(bReceivedBytes);

                ModbusCmdArray = null;
                bReceivedBytes = null;
                return (false);
            }
            catch (Exception Ex)
            {
                // As in every overload, any failure thrown inside the try, from the range checks
                // or the conversions, ends here as a logged false.
                Enqueue(Ex.Message + "  " + Ex.StackTrace);
                if (this.ShowMessageDialog)
                {
                }

                return (false);
            }
        }
    }
}
