/*
 * Writes values to a Modbus RTU device over the serial port held in RS232CPort: 64-bit coil words,
 * and holding registers filled from 16-, 32- and 64-bit integer and floating-point values, one at
 * a time or as arrays. Every overload follows the same path: check the port is open, check the
 * address range, turn the values into bytes with Converter.CConverter.ToBytes using a byte-layout
 * setting stored on the instance, frame them with PackSingleWriteCmd or PackMultiWriteCmd, then
 * exchange them with the device through WriteAndReadBytes. A reply counts as success only if it is
 * at least two bytes long, passes CheckCRCOfReceivedData and repeats the first two bytes of the
 * request. Any other well-formed reply goes to AnalysisErrorCode. Exceptions raised inside each
 * method's try block, including its own argument errors, are logged through Enqueue and returned
 * as false.
 */
using System;
using System.IO.Ports;

namespace ModbusComm
{
    /// <summary>
    /// rtu格式Modbus,校验码CRC(16位)
    /// </summary>
    public sealed partial class CModbusRTU : Converter.Modbus.IModbusComm
    {
        /// <summary>
        /// Write n coil words
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteCoilWord(Byte DeviceAddress, UInt16 BeginAddress, Int64[] SetValue)
        {
            // Each array element is one 64-bit word of coils, so the request covers
            // SetValue.Length × 64 consecutive coils starting at BeginAddress. Returns true only
            // when the device's reply repeats the first two request bytes, which in an RTU frame
            // are the slave address and the function code. Every other path, including the
            // exceptions thrown below, ends in false.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                // The range check counts coils. Three values starting at 1000 reach 1000 + 3 × 64
                // = 1192, which passes. One value starting at 65500 reaches 65564 and throws. The
                // sum is computed as an int, so it does not wrap at the 16-bit limit before the
                // comparison.
                if ((BeginAddress + SetValue.Length * 8 * 8) > UInt16.MaxValue)
                {
                    // This exception does not reach the caller. The catch at the end of the method
                    // logs its message and stack trace and returns false.
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteCoilBytesFormat);
                // ToBytes lays out the 64-bit values according to WriteCoilBytesFormat, so the
                // order in which the device receives the coil bits depends on that instance
                // setting. The quantity argument is a coil count (64 per element), not a byte or
                // register count.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMulti8Coils, BeginAddress, SetValue.Length * 8 * 8, Bytes);
                // A null frame from the packer ends the call with false and writes nothing to the
                // log.
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // WriteAndReadBytes receives the finished frame and the device address and
                // performs the serial exchange. The checks below treat a null or one-byte result
                // as a failed exchange, and that case is not logged.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // A CRC mismatch is logged only when bSaveReceivedStringToLog is set.
                    // Otherwise the caller sees a bare false and cannot tell it apart from a
                    // missing reply.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // A corrupted reply is rejected before its address and function bytes are
                    // examined, so AnalysisErrorCode never sees bytes that failed the CRC.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Reached when bytes 0 and 1 of the reply equal those of the request, which
                    // the method takes as the device's acknowledgement of the write.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Reached when the address or function byte differs. For example, a Modbus
                    // exception reply sets the high bit of the function code. AnalysisErrorCode
                    // has already interpreted the reply, but the method still reports only false.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // Unlike the CRC message, this entry is written whatever bSaveReceivedStringToLog
                // says. It covers the argument exceptions above and any failure raised by ToBytes,
                // the packer or the serial exchange.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write single coil word
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteCoilWord(Byte DeviceAddress, UInt16 BeginAddress, UInt64 SetValue)
        {
            // Single-word form: one UInt64 becomes 64 consecutive coils at BeginAddress. A value
            // type cannot be null, so only the port and the address range are checked before
            // packing.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if ((BeginAddress + 64) > UInt16.MaxValue)
                {
                    // The highest start accepted is 65471, because 65471 + 64 = 65535 is not
                    // greater than UInt16.MaxValue. A start of 65472 gives 65536 and lands here,
                    // and the catch turns it into false.
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteCoilBytesFormat);
                // The coil quantity is fixed at 64 because exactly one word is sent.
                // WriteCoilBytesFormat again decides how that word's bytes are ordered in Bytes.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMulti8Coils, BeginAddress, 64, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The same exchange as in the array overloads. A timeout or partial reply only
                // shows up through the length test that follows.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // The log entry for a bad CRC depends on this flag, while the catch below
                    // always logs.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // A matching address byte and function byte is the only success condition. The
                    // rest of the reply is not compared with the data that was sent.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // An exception or mismatched reply ends here after AnalysisErrorCode has run.
                    // The return value does not carry the error code.
                    return false;
                }
            }
            catch (Exception err)
            {
                // Argument and runtime failures share this path, so the log entry is the only
                // place where the two can be told apart.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n coil words
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteCoilWord(Byte DeviceAddress, UInt16 BeginAddress, UInt64[] SetValue)
        {
            // Unsigned counterpart of the Int64[] overload. Each element still maps to 64 coils,
            // and the same null, empty and range checks apply before ToBytes reads the values.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                // At BeginAddress 0, 1023 values give 1023 × 64 = 65472 and pass, while 1024
                // values give 65536 and throw. A null or empty array has already been rejected on
                // the line above.
                if ((BeginAddress + SetValue.Length * 8 * 8) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteCoilBytesFormat);
                // Ten values produce a quantity of 640 coils, and Bytes is expected to hold their
                // packed bits in the order chosen by WriteCoilBytesFormat.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMulti8Coils, BeginAddress, SetValue.Length * 8 * 8, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The packed frame is handed over unchanged, and nothing is retried if the
                // exchange fails.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    if (this.bSaveReceivedStringToLog)
                    {
                        // The only record of a CRC failure, written only when logging of received
                        // data is enabled.
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    // Returning here keeps the address and function comparison below from running
                    // on data that failed the CRC.
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Both compared bytes come from the request frame built above, so this test
                    // depends on PackMultiWriteCmd placing the address and function code first.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // A mismatched reply ends here. Callers that need the reason must look at
                    // whatever AnalysisErrorCode records.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // The exception's message and stack trace go to the same queue as the CRC message,
                // joined by two spaces.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Write single keep register
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, Int16 SetValue)
        {
            // Writes one 16-bit holding register through the single-write request built by
            // PackSingleWriteCmd, so no quantity is passed. The reply is checked exactly as in the
            // multi-register forms.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // The 16 added here is the value's width in bits. A start of 65519 passes (65519 +
                // 16 = 65535), and 65520 throws.
                if ((BeginAddress + 16) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // Bytes comes from ToBytes using WriteKeepRegisterBytesFormat. Every register
                // overload in this file reads that setting, so changing it changes the byte order
                // of all register writes.
                Byte[] PackBytes = this.PackSingleWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteKeepRegister, BeginAddress, Bytes);
                // A null frame from PackSingleWriteCmd returns false quietly, just as a null frame
                // does in the multi-write overloads.
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The reply is read in the same call that sends the request, so the method blocks
                // until WriteAndReadBytes returns.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // CRC problems are reported to the log only when this flag is set.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    // The local request and reply arrays are dropped before this early false. The
                    // caller never receives either array.
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // An acknowledged single write: the device repeated the address and function
                    // bytes.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Reached for an exception reply or a reply from a different address.
                    // AnalysisErrorCode interprets it, and the method still returns false.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // Converts any exception from the steps above into a log entry and a false result.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n keep registers
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, Int16[] SetValue)
        {
            // Multi-register form for 16-bit signed values. One register is used per element, so
            // the quantity sent is SetValue.Length.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // The width is checked in bits, 2 bytes × 8 per element. Ten values starting at
                // 200 reach 200 + 160 = 360 and pass, even though the register quantity sent below
                // is just 10.
                if ((BeginAddress + SetValue.Length * 2 * 8) > UInt16.MaxValue)
                {
                    // Like the empty-array error above, this is caught at the end of the method
                    // and logged.
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // Modbus expects the data of a multi-register write to carry two bytes per
                // register, which Bytes from ToBytes supplies for each Int16.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, SetValue.Length, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The same request and response exchange as the single-register write. Only the
                // function code and quantity in the frame differ.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // A CRC failure on a multi-register reply is handled exactly like one on a
                    // single write.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // A matching address and function code is taken as confirmation for all
                    // SetValue.Length registers at once.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // The device rejected the request or the reply did not match it. None of the
                    // registers is reported as written.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // An empty array, an out-of-range address and an I/O failure all end up here as
                // logged text.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        

        
        /// <summary>
        /// Write single keep register
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, UInt16 SetValue)
        {
            // Unsigned counterpart of the Int16 single write. It uses the same PackSingleWriteCmd
            // path and the same 16-bit width in the range check.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // A start of 65519 is the last one accepted: 65519 + 16 equals UInt16.MaxValue
                // exactly.
                if ((BeginAddress + 16) > UInt16.MaxValue) 
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // The unsigned value goes through ToBytes with the shared register byte format, so
                // 0xFFFF and −1 as Int16 would be sent as the same two bytes if ToBytes keeps the
                // bit pattern.
                Byte[] PackBytes = this.PackSingleWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteKeepRegister, BeginAddress, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // Here, too, the exchange happens inside the try, so a serial exception becomes a
                // logged false.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // The flag check keeps CRC errors out of the log unless received data is being
                    // logged.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }
                    
                    //释放命令包
                    PackBytes = null;
                    // Early exit on a bad CRC, before any use of the reply's contents.
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Success needs only the echoed address and function bytes. The echoed
                    // register value is not compared.
                    return true;
                }
                else 
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // The error reply has been passed to AnalysisErrorCode, and the caller gets
                    // false.
                    ReadBytes = null;
                    return false; 
                }
            }
            catch (Exception err)
            {
                // Logged with its stack trace, whatever the flag above says.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n keep registers
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, UInt16[] SetValue)
        {
            // Unsigned array form with one register per element. The quantity is SetValue.Length,
            // and the range check uses 16 bits per element.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // Four values starting at 65000 reach 65000 + 64 = 65064 and pass. Starting at
                // 65500 they reach 65564 and throw.
                if ((BeginAddress + SetValue.Length * 2 * 8) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // The quantity is the register count, so four UInt16 values give quantity 4 and
                // eight data bytes.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, SetValue.Length, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The frame built above is sent as is, and the response is validated below.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // CRC failures are logged only under this flag.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    // A failed CRC ends the call before the reply is parsed.
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // The device acknowledged the block write for every register in the array.
                    return true;
                }
                else 
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Mismatched reply: it is handed to AnalysisErrorCode and reported as false.
                    ReadBytes = null;
                    return false; 
                }
            }
            catch (Exception err)
            {
                // Any exception from validation, conversion, packing or the exchange becomes a log
                // entry.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }


        

        /// <summary>
        /// Write single keep register(32 bit int)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, Int32 SetValue)
        {
            // A 32-bit value spans two consecutive 16-bit registers, so even a single value uses
            // the multi-register request with quantity 2 rather than PackSingleWriteCmd.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // The width is 32 bits. A start of 65503 passes (65503 + 32 = 65535), and 65504
                // throws.
                if ((BeginAddress + 32) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // The order of the two register halves in Bytes is set by ToBytes from
                // WriteKeepRegisterBytesFormat. The quantity 2 only counts registers.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, 2, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // Sends the two-register frame and collects the device's answer.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // A CRC mismatch is logged only when this flag is set.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // A bad CRC gives false without calling AnalysisErrorCode.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Both registers are treated as written once the address and function bytes
                    // match.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Error reply: it has been analysed, and false is returned.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // Logs the failure with its stack trace and reports false.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n keep registers(32 bit int)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, Int32[] SetValue)
        {
            // Writes each Int32 into two registers. The array occupies 2 × SetValue.Length
            // consecutive registers from BeginAddress.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }
                
                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // The width is checked in bits, 4 bytes × 8 per element. Three values starting at
                // 100 give 100 + 96 = 196, while the register quantity passed below is 3 × 2 = 6.
                if ((BeginAddress + SetValue.Length * 4 * 8) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // The quantity is doubled because every Int32 fills two 16-bit registers, so three
                // values send six registers and twelve data bytes.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, SetValue.Length*2, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // One exchange carries the whole array. There is no splitting into smaller
                // requests.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // The CRC message is written only when this flag is enabled.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    // A corrupted reply is rejected before the comparison of its first two bytes.
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Success covers every register of the array at once.
                    return true;
                }
                else 
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // A rejected or mismatched reply has been analysed, and the write is reported
                    // as failed.
                    ReadBytes = null;
                    return false; 
                }
            }
            catch (Exception err)
            {
                // Exceptions from any step are logged here and turned into false.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        

        /// <summary>
        /// Write single keep register(32 bit uint)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, UInt32 SetValue)
        {
            // Unsigned 32-bit single write: two registers with quantity 2, the same as the Int32
            // form.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // The same 32-bit width rule: a start of 65503 is the highest that passes.
                if ((BeginAddress + 32) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // Two registers are sent. Which half comes first is decided by ToBytes through
                // WriteKeepRegisterBytesFormat.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, 2, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // Performs the request and reply on the serial line.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // CRC errors reach the log only with this flag set.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // False for a reply that failed its CRC.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // The address and function bytes matched, so the write counts as acknowledged.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Mismatched reply: it has been passed to AnalysisErrorCode, and the result is
                    // false.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // The catch logs and returns false for any exception in the steps above.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n keep registers(32 bit uint)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, UInt32[] SetValue)
        {
            // Unsigned 32-bit array form: two registers per element and 32 bits per element in the
            // range check.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // Five values starting at 1000 reach 1000 + 5 × 32 = 1160 and pass. The quantity
                // below becomes 10 registers.
                if ((BeginAddress + SetValue.Length * 4 * 8) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // SetValue.Length × 2 registers, matching the two-register width of each UInt32.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, SetValue.Length * 2, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The whole array goes out in one frame.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // Logging of the CRC error depends on this flag.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    // A bad CRC returns false before the reply is analysed.
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // A matching echo acknowledges all registers in the request.
                    return true;
                }
                else 
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // An exception or foreign reply ends as false after analysis.
                    ReadBytes = null;
                    return false; 
                }
            }
            catch (Exception err)
            {
                // The failure is recorded with its stack trace.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }
        
        
        
        /// <summary>
        /// Write single keep register(32 bit float)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, float SetValue)
        {
            // Writes one float into two registers using the multi-register request with quantity
            // 2, the same layout as a 32-bit integer.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // The float is 32 bits wide here too, so starts above 65503 are rejected.
                if ((BeginAddress + 32) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // ToBytes turns the float into the four data bytes, with their order set by
                // WriteKeepRegisterBytesFormat, and the packer frames them as two registers.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, 2, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // Exchanges the frame with the device.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // The CRC error is logged only when this flag is set.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // False after a CRC mismatch, with no error analysis.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Accepted once the reply's address and function bytes match.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Error reply analysed, false returned.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // The exception is logged and turned into false.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n keep registers(32 bit float)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, float[] SetValue)
        {
            // Array of floats, each filling two registers. The register count is twice the array
            // length.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // Two floats starting at 500 reach 500 + 64 = 564. The register quantity below is
                // 4.
                if ((BeginAddress + SetValue.Length * 4 * 8) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // Doubling the length gives the register count, for example 4 registers and 8 data
                // bytes for two floats.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, SetValue.Length * 2, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // Sends all floats in one request.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // CRC logging depends on this flag.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    // Returns false on a CRC mismatch before parsing.
                    ReadBytes = null;
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Every float in the array is considered written.
                    return true;
                }
                else 
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // A mismatched reply yields false after AnalysisErrorCode.
                    ReadBytes = null;
                    return false; 
                }
            }
            catch (Exception err)
            {
                // Any exception becomes a logged false.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }


        
        /// <summary>
        /// Write single keep register(64 bit double)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, double SetValue)
        {
            // A double is 64 bits, so it occupies four consecutive registers written with quantity
            // 4.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // The width is 64 bits. A start of 65471 passes (65471 + 64 = 65535), and 65472
                // throws.
                if ((BeginAddress + 64) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // Four registers carry the eight bytes from ToBytes, in the order given by
                // WriteKeepRegisterBytesFormat.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, 4, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The four-register frame is sent, and the reply is awaited.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // The CRC error is logged only when this flag is set.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // False for a reply with a bad CRC.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // All four registers of the double count as written.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Error reply analysed, false returned.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // The exception text and stack trace are logged.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n keep registers(64 bit double)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, double[] SetValue)
        {
            // Array of doubles at four registers each. The frame carries SetValue.Length × 4
            // registers.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // Sixty-four bits per element: two values starting at 0 reach 128. The quantity
                // sent below is 2 × 4 = 8 registers.
                if ((BeginAddress + SetValue.Length * 8 * 8) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // The register quantity is four times the array length, because each double fills
                // four 16-bit registers.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, SetValue.Length * 4, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The whole array goes in one exchange.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // CRC logging is conditional on this flag.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // A bad CRC gives false before the reply is analysed.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Acknowledged for every register covered by the array.
                    return true;
                }
                else 
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // A mismatched reply ends in false.
                    ReadBytes = null;
                    return false; 
                }
            }
            catch (Exception err)
            {
                // Logs any exception and reports false.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Write single keep register(64 bit int)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, Int64 SetValue)
        {
            // Signed 64-bit single write: four registers with quantity 4, using the same framing
            // as the double overload.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // The highest start that passes is 65471 (65471 + 64 = 65535).
                if ((BeginAddress + 64) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // Eight bytes from ToBytes fill the four registers, ordered by
                // WriteKeepRegisterBytesFormat.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, 4, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // Sends the frame and reads the reply.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // The CRC mismatch is logged only under this flag.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // False on a CRC failure.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // The address and function bytes matched, so the write is acknowledged.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Error reply analysed, result false.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // The exception is logged and false is returned.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n keep registers(64 bit int)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, Int64[] SetValue)
        {
            // Array of Int64 values, each filling four registers.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // Three values starting at 10 reach 10 + 3 × 64 = 202. The quantity sent below is
                // 12 registers.
                if ((BeginAddress + SetValue.Length * 8 * 8) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // SetValue.Length × 4 registers, for example 12 registers and 24 data bytes for
                // three values.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, SetValue.Length * 4, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // One exchange carries every element.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // CRC errors are logged only with the flag set.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // A bad CRC gives false before any parsing.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Every register of the block counts as written.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // A rejected reply ends in false.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // Any exception is logged with its stack trace.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }



        /// <summary>
        /// Write single keep register(64 bit uint)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, UInt64 SetValue)
        {
            // Unsigned 64-bit single write: four registers with quantity 4, the same as the Int64
            // form.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // A 64-bit width: a start of 65472 or above throws.
                if ((BeginAddress + 64) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // ToBytes produces eight bytes in the register byte order, and the packer frames
                // them as four registers.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, 4, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // Performs the serial request and reply.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // The CRC message depends on this flag.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // A reply with a bad CRC returns false.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // Acknowledged when the address and function bytes match.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // Error reply analysed, false returned.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // The exception is logged and false returned.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write n keep registers(64 bit uint)
        /// </summary>
        /// <param name="DeviceAddress">设备地址(2位数字,范围0~255)</param>
        /// <param name="BeginAddress">起始字地址</param>
        /// <param name="SetValue">要写入的值列表</param>
        /// <returns>成功返回 true；失败返回 false。</returns>
        public bool WriteKeepRegister(Byte DeviceAddress, UInt16 BeginAddress, UInt64[] SetValue)
        {
            // Unsigned 64-bit array form: four registers per element, with the same checks as the
            // Int64[] overload.
            try
            {
                //检查串口是否打开
                if (this.RS232CPort == null || !this.RS232CPort.IsOpen) { return false; }

                //参数检查
                if (SetValue == null || SetValue.Length < 1) { throw new Exception("设置值数组不能为空"); }
                if (BeginAddress < 0 || BeginAddress > 65535) { throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)"); }
                // One thousand values starting at 0 reach 64000 and pass. 1024 values reach 65536
                // and throw.
                if ((BeginAddress + SetValue.Length * 8 * 8) > UInt16.MaxValue)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }

                //命令组包
                Byte[] Bytes = Converter.CConverter.ToBytes(SetValue, this.WriteKeepRegisterBytesFormat);
                // The quantity is four registers per UInt64, so 1000 values would request 4000
                // registers in one frame.
                Byte[] PackBytes = this.PackMultiWriteCmd(DeviceAddress, Converter.Modbus.ModbusFuncCode.WriteMultiKeepRegister, BeginAddress, SetValue.Length * 4, Bytes);
                if (PackBytes == null) { return false; }

                //向设备写命令并返回字节
                Byte[] ReadBytes = null;
                // The whole array is exchanged in a single call.
                ReadBytes = this.WriteAndReadBytes(PackBytes, DeviceAddress);

                //结果
                if (ReadBytes == null || ReadBytes.Length < 2) { return false; }

                //CRC校验
                if (!CheckCRCOfReceivedData(ReadBytes))
                {
                    // CRC logging depends on this flag.
                    if (this.bSaveReceivedStringToLog)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }

                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // False on a CRC mismatch before analysis.
                    return false;
                }

                //分析命令
                if (ReadBytes[0] == PackBytes[0] && ReadBytes[1] == PackBytes[1])
                {
                    //释放命令包
                    PackBytes = null;
                    ReadBytes = null;
                    // All registers covered by the array count as written.
                    return true;
                }
                else
                {
                    //分析错误码
                    this.AnalysisErrorCode(ReadBytes);

                    //释放命令包
                    PackBytes = null;
                    // A mismatched or exception reply ends in false.
                    ReadBytes = null;
                    return false;
                }
            }
            catch (Exception err)
            {
                // Logs the exception and returns false, which ends the last of the write
                // overloads.
                this.Enqueue(err.Message + "  " + err.StackTrace);
                return false;
            }
        }

    }
}
