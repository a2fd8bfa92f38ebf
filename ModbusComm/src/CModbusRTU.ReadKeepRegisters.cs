/*
 * Reads Modbus RTU input and holding registers over a serial port and turns the returned register
 * bytes into values. The values can be signed or unsigned integers of 16, 32 or 64 bits, or float
 * and double, either singly or as arrays. Every overload follows the same path: check that the
 * port exists and is open, check the address range, build a request with PackReadCmd, exchange it
 * through WriteAndReadBytes, verify the CRC, compare the reply's first two bytes with the
 * request's, and decode the data with CConverter. Decoding uses the byte-order format held for
 * that register kind. Every failure ends in false rather than an exception, and the ref output is
 * assigned only on success, so callers must test the return value before using it.
 */
using System;
using Converter.Modbus;
using Converter;
using System.IO.Ports;

namespace ModbusComm
{
    /// <summary>
    /// ModbusRTU处理类
    /// </summary>
    public sealed partial class CModbusRTU : IModbusComm
    {
        /// <summary>
        /// 读输入寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ref long Value)
        {
            // Reads one signed 64-bit value spread over four consecutive 16-bit input registers,
            // which together give the eight bytes a long needs. Value is written only after the
            // reply passes every check below, so on any failure it keeps whatever the caller
            // passed in.
            try
            {
                // A missing or closed port ends the call with false before anything is packed or
                // sent. Unlike the later failures, this path writes nothing to the log queue.
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    // This exception does not reach the caller. The catch at the end of this
                    // method queues its message and stack trace and returns false.
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节），寄存器个数4个，就是2个词长单位
                if (BeginAddress + 4 * 2 * 8 > ushort.MaxValue)
                {
                    // The bound adds 4 * 2 * 8 = 64 to the start address, so any BeginAddress
                    // above 65471 makes the sum exceed 65535 and the call stops here before
                    // sending. The sum is computed in int, so it cannot wrap around as a ushort
                    // would. This throw is also caught below and becomes false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, 4);
                byte[] ReceiveBytes = null;

                // The device address is passed along with the packed frame. The result is the
                // reply frame that every check below works on, and a null result is handled just
                // after.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Fewer than two bytes cannot hold the address and function code compared below.
                // Such a reply, like a null one, returns false without any log entry.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // The CRC is checked before the header bytes are trusted, since a frame
                    // damaged on the line could carry a wrong address or function code. The
                    // mismatch is queued only when bSaveReceivedStringToLog is set; the false
                    // return happens either way.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // In a Modbus RTU reply the register data follows the address, function code
                    // and byte count, so it begins at index 3. Here 4 * 2 = 8 bytes are taken from
                    // that point, and ReadInputRegisterBytesFormat decides how ToInt64 orders
                    // them. A complete reply for four registers is 3 + 8 + 2 CRC bytes = 13 bytes.
                    Value = CConverter.ToInt64(CConverter.CopyBytes(ReceiveBytes, 4 * 2, 3), ReadInputRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // Control reaches here when the reply's address or function byte differs from
                    // the request. That happens for a reply from another device, or for a Modbus
                    // exception reply, which sets the high bit of the function code. Value is left
                    // untouched.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every exception raised above lands here, including both range errors and
                // anything thrown while decoding. The message and stack trace are queued through
                // Enqueue whatever bSaveReceivedStringToLog says, and the method reports false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读输入寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref long[] Value)
        {
            // Reads ReadDataLength signed 64-bit values. Each value takes four registers, so
            // ReadDataLength * 4 registers are requested. For example, ReadDataLength = 3 asks for
            // 12 registers, which return 24 data bytes and decode into three longs.
            try
            {
                // The port checks come first, so an unavailable port yields false without touching
                // Value or the log.
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 8 * 8 > ushort.MaxValue)
                {
                    // This bound multiplies by 8 * 8 = 64 per value. With ReadDataLength = 3 it
                    // tests BeginAddress + 192, so any start above 65343 throws here. The throw is
                    // caught at the end of the method and becomes false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, ReadDataLength * 4);
                byte[] ReceiveBytes = null;

                // Same exchange as the single-value overload. The frame is sent and the reply
                // bytes come back for the checks that follow.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // A reply of zero or one byte cannot be compared with the request, so it is
                // rejected before any index is read.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A CRC mismatch ends the call before the header comparison. It is logged only
                    // when bSaveReceivedStringToLog is set.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // The data begins at reply index 3, and ReadDataLength * 8 bytes are copied;
                    // the u suffix makes the count a uint. For example, ReadDataLength = 2 takes
                    // 16 bytes, indices 3 to 18, and ToInt64Array turns them into two values
                    // ordered by ReadInputRegisterBytesFormat.
                    Value = CConverter.ToInt64Array(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 8u, 3), ReadInputRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A reply whose first two bytes do not match the request has been passed to
                    // AnalysisErrorCode. It produces false, and the caller's array is left as it
                    // was.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Range errors and any exception from the exchange or the decoding are queued with
                // their stack trace, and the caller only sees false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读输入寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ref ulong Value)
        {
            // Same sequence as the signed 64-bit input-register read, but the eight data bytes are
            // decoded by ToUInt64 into a ulong. A set top bit therefore gives a large positive
            // number instead of a negative one.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    // Like the other throws in this method, this is caught locally and turns into
                    // a false return after being queued.
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节），寄存器个数4个，就是2个词长单位
                if (BeginAddress + 4 * 2 * 8 > ushort.MaxValue)
                {
                    // With the fixed 64 added, BeginAddress 65471 still passes (65471 + 64 =
                    // 65535), while 65472 throws.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, 4);
                byte[] ReceiveBytes = null;

                // The reply frame returned here is checked for null, length and CRC, in that
                // order, before any byte of it is read.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Two bytes is the minimum for the header comparison below. Anything shorter fails
                // quietly with false.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A corrupted frame is rejected here, so no decoding is attempted on bytes
                    // that failed the CRC.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // Eight bytes starting after the three header bytes are decoded with the
                    // input-register byte format. This format is separate from
                    // ReadKeepRegisterBytesFormat, so the two register kinds can be ordered
                    // differently.
                    Value = CConverter.ToUInt64(CConverter.CopyBytes(ReceiveBytes, 4 * 2, 3), ReadInputRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A mismatched reply has already been handed to AnalysisErrorCode. Value keeps
                    // its incoming content.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions never leave this method. They are queued with their stack trace and
                // reported as false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读输入寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadInputRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref ulong[] Value)
        {
            // Reads ReadDataLength unsigned 64-bit values from input registers, asking for four
            // registers per value. For example, ReadDataLength = 5 requests 20 registers and 40
            // data bytes.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 8 * 8 > ushort.MaxValue)
                {
                    // The check adds ReadDataLength * 64. With ReadDataLength = 5 that is 320, so
                    // any BeginAddress above 65215 throws, and the local catch turns this into
                    // false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadInputRegister, BeginAddress, ReadDataLength * 4);
                byte[] ReceiveBytes = null;

                // The reply returned here must pass the null, length, CRC and header checks below
                // before it is decoded.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // A too-short reply cannot be matched against the request, so the call fails
                // without logging.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // The CRC is verified on the whole reply before its address and function bytes
                    // are compared.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // ReadDataLength * 8 bytes from index 3 are split by ToUInt64Array into
                    // ReadDataLength ulongs. With ReadDataLength = 5, bytes 3 to 42 give five
                    // values.
                    Value = CConverter.ToUInt64Array(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 8u, 3), ReadInputRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // Mismatched address or function byte: AnalysisErrorCode has seen the frame,
                    // and the result is false.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception raised above is queued and swallowed, and the caller receives
                // false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {  
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ref short Value)
        {
            // Reads one 16-bit holding register and decodes its two bytes as a signed short. The
            // byte order comes from ReadKeepRegisterBytesFormat, not the input-register format.
            try
            {
                // Without an existing, open port the method returns false straight away. No
                // request is packed or sent.
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + 1 * 2 * 8 > ushort.MaxValue)
                {
                    // Here the bound adds 1 * 2 * 8 = 16, so BeginAddress values above 65519
                    // throw. The catch below queues the message and returns false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, 1);
                byte[] ReceiveBytes = null;

                // Holding-register reads use the same exchange as the input-register reads; only
                // the function code in the request differs.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Guards the index reads in the header comparison below. A reply shorter than two
                // bytes returns false.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // Frames that fail the CRC are dropped here, before their header or data is
                    // used.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // One register means two data bytes at indices 3 and 4. A full reply is 3 + 2
                    // + 2 CRC bytes = 7 bytes.
                    Value = CConverter.ToInt16(CConverter.CopyBytes(ReceiveBytes, 2, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A reply from a different address, or a Modbus exception reply with the high
                    // function bit set, ends here with false.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the range checks, the exchange or the conversion all end here as
                // a queued message and a false result.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref short[] Value)
        {
            // Requests ReadDataLength holding registers, one per short, so the count given to
            // PackReadCmd is ReadDataLength itself.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 2 * 8 > ushort.MaxValue)
                {
                    // Sixteen is added per value. With ReadDataLength = 10 the test is
                    // BeginAddress + 160 > 65535, so any start above 65375 throws, and the throw
                    // becomes false in the catch below.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, ReadDataLength);
                byte[] ReceiveBytes = null;

                // The frame is exchanged with the device, and the reply is checked below before
                // decoding.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Null and sub-two-byte replies fail here without touching Value.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A CRC mismatch stops the read, and the log entry depends on
                    // bSaveReceivedStringToLog.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // ReadDataLength * 2 bytes from index 3 are decoded into shorts. For example,
                    // ReadDataLength = 10 copies 20 bytes and yields ten values.
                    Value = CConverter.ToInt16Array(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 2u, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A header mismatch has been reported through AnalysisErrorCode, and the array
                    // reference passed in stays unchanged.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // All exceptions are queued with their stack trace and converted to a false
                // return.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ref ushort Value)
        {
            // Same single-register read as the short overload. ToUInt16 gives 0 to 65535, so a set
            // top bit reads as a value of 32768 or more instead of a negative one.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + 1 * 2 * 8 > ushort.MaxValue)
                {
                    // With 16 added, BeginAddress 65519 passes and 65520 throws. The catch below
                    // reports that as false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, 1);
                byte[] ReceiveBytes = null;

                // The reply frame comes back here and goes through the checks below in order:
                // null, length, CRC, header.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Returning before the header comparison keeps index 0 and 1 reads inside the
                // array.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // Only a CRC-valid frame proceeds to decoding.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // Two bytes at index 3 are ordered by ReadKeepRegisterBytesFormat and read as
                    // an unsigned 16-bit value.
                    Value = CConverter.ToUInt16(CConverter.CopyBytes(ReceiveBytes, 2, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // The reply did not echo the request's address and function byte.
                    // AnalysisErrorCode has processed it, and the result is false.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are absorbed here and surfaced only as a queued message plus false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref ushort[] Value)
        {
            // Reads ReadDataLength holding registers as unsigned 16-bit values, one register per
            // element.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 2 * 8 > ushort.MaxValue)
                {
                    // The bound grows by 16 per element. For example, ReadDataLength = 100 adds
                    // 1600, so any BeginAddress above 63935 throws and the method returns false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, ReadDataLength);
                byte[] ReceiveBytes = null;

                // Request and reply use the shared exchange. The reply is validated below before
                // any byte is decoded.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // An empty or one-byte reply fails here quietly.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A CRC failure is logged only when bSaveReceivedStringToLog is set, and it
                    // always yields false.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // ToUInt16Array receives ReadDataLength * 2 bytes starting at index 3. With
                    // ReadDataLength = 100 that is 200 bytes, giving 100 values.
                    Value = CConverter.ToUInt16Array(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 2u, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A mismatched header leaves the output array untouched and returns false.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions end in the log queue and a false result, never in the caller.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                    
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ref int Value)
        {
            // Reads one signed 32-bit value from two consecutive holding registers, four bytes in
            // all, ordered by ReadKeepRegisterBytesFormat.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + 2 * 2 * 8 > ushort.MaxValue)
                {
                    // Two registers add 2 * 2 * 8 = 32 to the bound, so BeginAddress values above
                    // 65503 throw. The local catch turns that into false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, 2);
                byte[] ReceiveBytes = null;

                // The reply returned here is checked for null, length, CRC and header before
                // decoding.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Fewer than two bytes leaves nothing to compare, so the read fails.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A damaged frame is rejected before its data bytes are read.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // Bytes 3 to 6 hold the two registers. A full reply is 3 + 4 + 2 CRC bytes = 9
                    // bytes.
                    Value = CConverter.ToInt32(CConverter.CopyBytes(ReceiveBytes, 4, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A header mismatch, such as an exception reply, returns false after
                    // AnalysisErrorCode.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is queued with its stack trace and becomes false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref int[] Value)
        {
            // Each int spans two registers, so ReadDataLength * 2 registers are requested. For
            // example, ReadDataLength = 5 asks for 10 registers and 20 bytes.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 4 * 8 > ushort.MaxValue)
                {
                    // The bound adds 4 * 8 = 32 per value. With ReadDataLength = 5 that is 160, so
                    // any BeginAddress above 65375 throws, which the catch turns into false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, ReadDataLength * 2);
                byte[] ReceiveBytes = null;

                // Same exchange as every other overload. Its reply feeds the checks below.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // A reply too short to hold address and function code ends the call.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // The CRC is checked first, so the header comparison only ever runs on an
                    // intact frame.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // ReadDataLength * 4 bytes from index 3 become ReadDataLength ints. With
                    // ReadDataLength = 5, bytes 3 to 22 give five values.
                    Value = CConverter.ToInt32Array(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 4u, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A mismatched reply has been passed to AnalysisErrorCode. The caller's array
                    // is not replaced.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are kept inside the method: queued, then reported as false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ref uint Value)
        {
            // Two holding registers decoded by ToUInt32 as an unsigned 32-bit value. The four
            // bytes are ordered by ReadKeepRegisterBytesFormat, exactly as in the signed version.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + 2 * 2 * 8 > ushort.MaxValue)
                {
                    // The fixed 32 added here means BeginAddress 65503 passes and 65504 throws,
                    // and the throw is reported as false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, 2);
                byte[] ReceiveBytes = null;

                // The reply from the device is stored here for the checks below.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // A null or too-short reply yields false with no log entry.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A CRC mismatch yields false, with an optional log line.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // Four bytes from index 3 form the value. A complete reply is 9 bytes long.
                    Value = CConverter.ToUInt32(CConverter.CopyBytes(ReceiveBytes, 4, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A reply whose first two bytes differ from the request is handed to
                    // AnalysisErrorCode and gives false.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are queued and turned into false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref uint[] Value)
        {
            // Requests two registers per uint, so ReadDataLength = 8 reads 16 registers and 32
            // data bytes.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 4 * 8 > ushort.MaxValue)
                {
                    // With ReadDataLength = 8 the check adds 256, so any BeginAddress above 65279
                    // throws and the method returns false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, ReadDataLength * 2);
                byte[] ReceiveBytes = null;

                // The reply frame used by all checks below comes from this exchange.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Too short to compare with the request means failure.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // The frame must pass the CRC before its contents are used.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // ToUInt32Array splits ReadDataLength * 4 bytes into unsigned values. With
                    // ReadDataLength = 8, 32 bytes give eight values.
                    Value = CConverter.ToUInt32Array(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 4u, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A header mismatch returns false and leaves Value as passed in.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every exception above is queued with its stack trace and reported as false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                    
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ref float Value)
        {
            // Reads two holding registers and decodes their four bytes with ToFloat as a 32-bit
            // float. ReadKeepRegisterBytesFormat decides the byte order before decoding.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + 2 * 2 * 8 > ushort.MaxValue)
                {
                    // Adds 32 for the two registers, so BeginAddress values above 65503 throw. The
                    // catch below reports that as false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, 2);
                byte[] ReceiveBytes = null;

                // The reply returned here is validated below before it is decoded as a float.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Without at least two bytes there is no header to compare, so the call fails.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A CRC mismatch rejects the frame, and logging depends on
                    // bSaveReceivedStringToLog.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // Bytes 3 to 6 carry the float. A complete reply is 3 + 4 + 2 = 9 bytes.
                    Value = CConverter.ToFloat(CConverter.CopyBytes(ReceiveBytes, 4, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A mismatched reply yields false after AnalysisErrorCode, and Value keeps its
                    // old content.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are queued and end as false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref float[] Value)
        {
            // Each float uses two registers, so ReadDataLength * 2 registers are requested. For
            // example, ReadDataLength = 6 reads 12 registers and 24 bytes.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 4 * 8 > ushort.MaxValue)
                {
                    // The bound adds 32 per float. With ReadDataLength = 6 that is 192, so any
                    // BeginAddress above 65343 throws and becomes false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, ReadDataLength * 2);
                byte[] ReceiveBytes = null;

                // The reply gathered here is checked for null, length, CRC and header below.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // A reply under two bytes is rejected before any index is read.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // Frames failing the CRC never reach the float conversion.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // ReadDataLength * 4 bytes from index 3 go to ToFloatArray. With
                    // ReadDataLength = 6, bytes 3 to 26 give six floats.
                    Value = CConverter.ToFloatArray(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 4u, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A header mismatch returns false, and the caller's array stays as it was.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are queued and converted into false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ref double Value)
        {
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + 4 * 2 * 8 > ushort.MaxValue)
                {
                    // Adds 4 * 2 * 8 = 64 to the bound, so any BeginAddress above 65471 throws.
                    // The local catch reports that as false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, 4);
                byte[] ReceiveBytes = null;

                // The device's reply is returned here for validation.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Rejects null and sub-two-byte replies before the header comparison.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A CRC failure ends the read before decoding.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // 4 * 2 = 8 bytes from index 3 make up the double. A complete reply is 3 + 8 +
                    // 2 = 13 bytes.
                    Value = CConverter.ToDouble(CConverter.CopyBytes(ReceiveBytes, 4 * 2, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A reply with a different address or function byte gives false after
                    // AnalysisErrorCode.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions become a queued message and a false return.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref double[] Value)
        {
            // Each double spans four registers, so ReadDataLength * 4 registers are requested. For
            // example, ReadDataLength = 4 reads 16 registers and 32 bytes.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 8 * 8 > ushort.MaxValue)
                {
                    // The bound adds 8 * 8 = 64 per double. With ReadDataLength = 4 that is 256,
                    // so any BeginAddress above 65279 throws and becomes false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, ReadDataLength * 4);
                byte[] ReceiveBytes = null;

                // The exchange returns the reply frame that the checks below validate.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // A too-short reply cannot be compared and fails quietly.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // The CRC must match before the header and data are read.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // ReadDataLength * 8 bytes from index 3 become ReadDataLength doubles. With
                    // ReadDataLength = 4, bytes 3 to 34 give four values.
                    Value = CConverter.ToDoubleArray(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 8u, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A header mismatch yields false without replacing the caller's array.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are queued with their stack trace and returned as false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ref long Value)
        {
            // Holding-register counterpart of the first method in this file. Four registers, eight
            // bytes, decoded by ToInt64 with ReadKeepRegisterBytesFormat instead of the
            // input-register format.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + 4 * 2 * 8 > ushort.MaxValue)
                {
                    // Adds 64, so BeginAddress 65471 passes and 65472 throws. The throw turns into
                    // false in the catch below.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, 4);
                byte[] ReceiveBytes = null;

                // The reply is returned here and must pass every check below.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Null or very short replies end the call with false.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A CRC mismatch rejects the reply, with optional logging.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // Eight data bytes from index 3 are decoded as a signed 64-bit value, from a
                    // 13-byte reply.
                    Value = CConverter.ToInt64(CConverter.CopyBytes(ReceiveBytes, 4 * 2, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A mismatched header returns false after AnalysisErrorCode.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is queued and reported as false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="ReadDataLength">读取数据长度</param>
        /// <param name="Value">读取值数组</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref long[] Value)
        {
            // Requests four holding registers per long. For example, ReadDataLength = 2 reads 8
            // registers and 16 bytes.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + ReadDataLength * 8 * 8 > ushort.MaxValue)
                {
                    // Adds 64 per value. With ReadDataLength = 2 that is 128, so any BeginAddress
                    // above 65407 throws, which becomes false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, ReadDataLength * 4);
                byte[] ReceiveBytes = null;

                // The reply frame for the checks below comes from this exchange.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // A reply too short for the header comparison fails here.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // The CRC is checked before the header.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // ReadDataLength * 8 bytes from index 3 are decoded into longs. With
                    // ReadDataLength = 2, bytes 3 to 18 give two values.
                    Value = CConverter.ToInt64Array(CConverter.CopyBytes(ReceiveBytes, ReadDataLength * 8u, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A mismatched reply returns false, and the array passed in remains.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions stay inside the method as a queued message and a false result.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                    
                }
                return false;
            }
        }

        /// <summary>
        /// 读保持寄存器
        /// </summary>
        /// <param name="DeviceAddress">通讯设备地址</param>
        /// <param name="BeginAddress">起始读取地址</param>
        /// <param name="Value">读取的单值</param>
        /// <returns>读取成功返回true，否则返回false</returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ref ulong Value)
        {
            // Reads four holding registers as one unsigned 64-bit value. ToUInt64 applies
            // ReadKeepRegisterBytesFormat to the eight bytes.
            try
            {
                if (RS232CPort == null)
                {
                    return false;
                }
                if (!RS232CPort.IsOpen)
                {
                    return false;
                }
                //起始地址一个寄存器是两个字节
                if (BeginAddress < 0 || BeginAddress > ushort.MaxValue)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                //一个寄存器寻址8位（也就是一个字节）
                if (BeginAddress + 4 * 2 * 8 > ushort.MaxValue)
                {
                    // The fixed 64 means any BeginAddress above 65471 throws, and the catch
                    // reports it as false.
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                //组包
                byte[] SendBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, 4);
                byte[] ReceiveBytes = null;

                // The reply is returned here for the null, length, CRC and header checks.
                ReceiveBytes = WriteAndReadBytes(SendBytes, DeviceAddress);

                //2016-08-18 修复：未返回任何字节，解析的时候会出现 Index was outside the bounds of the array array除零异常 错误
                if (ReceiveBytes == null) { return false; }
                // Fewer than two bytes cannot be matched against the request.
                if (ReceiveBytes.Length < 2) { return false; }

                //首先进行CRC校验
                if (!CheckCRCOfReceivedData(ReceiveBytes))
                {
                    // A frame failing the CRC is discarded with optional logging.
                    if (bSaveReceivedStringToLog) { Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配"); }
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }

                //接收返回确认
                if (ReceiveBytes[0] == SendBytes[0] && ReceiveBytes[1] == SendBytes[1])
                {
                    // Eight bytes at indices 3 to 10 hold the value. The full reply is 13 bytes
                    // including the CRC.
                    Value = CConverter.ToUInt64(CConverter.CopyBytes(ReceiveBytes, 4 * 2, 3), ReadKeepRegisterBytesFormat);
                    SendBytes = null;
                    ReceiveBytes = null;
                    return true;
                }
                else
                {
                    //解析报错
                    AnalysisErrorCode(ReceiveBytes);
                    // A reply that does not echo the request's first two bytes gives false after
                    // AnalysisErrorCode.
                    SendBytes = null;
                    ReceiveBytes = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // As in every overload here, exceptions are queued with their stack trace and the
                // caller sees only false.
                this.Enqueue(ex.Message + "  " + ex.StackTrace);
                if (ShowMessageDialog)
                {
                   
                }
                return false;
            }
        }
    }
}
