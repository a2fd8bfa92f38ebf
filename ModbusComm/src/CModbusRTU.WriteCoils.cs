/*
 * Implements the Modbus RTU read of holding registers as 64-bit values, plus a set of coil-writing
 * overloads on CModbusRTU, all using the shared serial port RS232CPort. Each method first returns
 * false if that port is missing or closed, then checks the address range. The write methods turn
 * the value into bytes, pack a request frame, and hand it to WriteAndReadBytes, which sends it and
 * returns the reply. The reply must pass CheckCRCOfReceivedData, and its first two bytes must
 * match the request; a mismatch goes to AnalysisErrorCode and gives false. Exceptions, including
 * the validation throws, are caught, queued with their stack trace through Enqueue, and turned
 * into false, so callers only ever see a boolean.
 */
using System;
using Converter.Modbus;
using CConverter = Converter.CConverter;

namespace ModbusComm
{
    public sealed partial class CModbusRTU : IModbusComm
    {
        #region IComm Members

        #region Read data from device

        #region 读取单个Keep Register

        /// <summary>
        /// Read Keep Registers of a device as 64-bit values
        /// </summary>
        /// <param name="DeviceAddress">Address of device to read</param>
        /// <param name="BeginAddress">Begin address of Keep Register to read</param>
        /// <param name="ReadDataLength">The quantity of 64-bit values (4 Keep Registers each) to read, it is a main param</param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public bool ReadKeepRegister(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref ulong[] Value)
        {
            // The whole method runs inside one try, so the range throws and any failure while
            // packing, sending or converting land in the catch at the bottom and come back as
            // false. Value is assigned only on the success path, so on every false return the
            // caller's array is left as it was.
            try
            {
                // A missing or closed port returns false at once and queues no message. Unlike the
                // CRC and exception paths, this failure leaves no trace.
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }

                // The range test counts bits: each requested 64-bit value is 8 bytes of 8 bits.
                // For BeginAddress 100 and ReadDataLength 2 the sum is 100 + 2*8*8 = 228, which
                // passes. For BeginAddress 65500 and ReadDataLength 1 it is 65564, which throws.
                // The arithmetic is done in int, so the sum cannot wrap at 65535.
                if (BeginAddress + ReadDataLength * 8 * 8 > 0xFFFF)
                {
                    throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
                }
                #endregion Check Input END

                //  8(Bytes)x8(Bits)=64(Bits)=4(KeepRegister)
                byte[] SendBuff = PackReadCmd(DeviceAddress, ModbusFuncCode.ReadKeepRegister, BeginAddress, ReadDataLength * 4);

                byte[] ReadDataBytes = null;
                // PackReadCmd was given ReadDataLength * 4 registers, because one 64-bit value
                // spans four 16-bit registers; ReadDataLength 2 therefore asks for 8 registers.
                // WriteAndReadBytes receives that frame together with the device address and
                // returns whatever reply came back.
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);
                // Two bytes are the minimum needed for the address and function-code comparison
                // below. A null or shorter reply returns false without queuing anything.
                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                // The CRC is checked before the header bytes are compared, so a corrupted reply is
                // rejected even if its first two bytes happen to match. The error text is queued
                // only when bSaveReceivedStringToLog is set; otherwise the failure is silent.
                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // 如果返回指令正确
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    //  Byte1(Device ID) +  Byte(Function code) + Byte(Data Length) + nBytes[Data] + Byte2(CRC)
                    Value = CConverter.ToUInt64Array(CConverter.CopyBytes(ReadDataBytes, ReadDataLength * 8u, 3), ReadKeepRegisterBytesFormat);

                    SendBuff = null;
                    ReadDataBytes = null;
                    // On this path Value has been rebuilt from ReadDataLength * 8 data bytes
                    // copied from reply offset 3, just past the address, function code and
                    // byte-count bytes. For ReadDataLength 2 that is reply bytes 3 to 18, split
                    // into two ulongs, with ReadKeepRegisterBytesFormat passed to the conversion.
                    return true;
                }
                else
                {
                    // Here the CRC was valid, but the address or function code differs from the
                    // request. A Modbus exception reply carries the function code with its high
                    // bit set, so it lands in this branch, and AnalysisErrorCode receives the
                    // whole reply to interpret it.
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // The message and stack trace are joined with two spaces and queued. This catch
                // also receives the two range exceptions thrown above, so bad arguments are
                // reported here and never reach the caller as exceptions.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }

                // Any exception ends in false, the same value as a closed port or a bad CRC, so
                // the return value alone cannot tell these causes apart.
                return false;
            }
        }

        #endregion  读取单个Keep Register

        #endregion Read data from device

        #region Write data to device

        #region Write Coil

        #region Write 1 bit of DO

        /// <summary>
        /// Write 1 bit of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="IsOn">The value param of bit, turn on true is 0xFF, false is 0x00</param>
        /// <returns></returns>
        public bool WriteCoilBit(byte DeviceAddress, ushort BeginAddress, bool IsOn)
        {
            // Writes one coil with a single-write request. It shares the port check, CRC check,
            // header comparison and catch-all of the other methods in this class.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                if (BeginAddress < 0 || BeginAddress > 0xFFFF)
                {
                    throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
                }
                #endregion  Check Input END

                // Two bytes are needed because a single-coil write carries a 16-bit value rather
                // than one bit.
                byte[] setValue = new byte[2];
                // This follows the Modbus single-coil convention: 0xFF 0x00 switches the coil on
                // and 0x00 0x00 switches it off. IsOn true therefore starts as {0xFF, 0x00} and
                // false as {0x00, 0x00}.
                if (IsOn)
                {
                    setValue[0] = 0xFF;
                    setValue[1] = 0x00;
                }
                else
                {
                    setValue[0] = 0x00;
                    setValue[1] = 0x00;
                }
                //set high and low bytes of value
                setValue = Converter.CConverter.Reorder2BytesData(setValue, WriteCoilBytesFormat);

                // Before this line setValue has been passed through Reorder2BytesData with
                // WriteCoilBytesFormat, so the order in which the two bytes reach the frame
                // depends on that setting, not only on the literal order above. The frame uses the
                // WriteCoil function code and addresses the single coil at BeginAddress.
                byte[] SendBuff = PackSingleWriteCmd(DeviceAddress, ModbusFuncCode.WriteCoil, BeginAddress, setValue);

                // A null frame from the packer counts as failure before anything is sent, so
                // nothing goes out on the port and nothing is queued.
                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                // A false result from this check means only that the reply could not be trusted.
                // It does not show whether the coil actually changed on the device.
                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // Success is judged from the first two reply bytes only, the device address and
                // the function code. The echoed coil address and value are not compared, so any
                // reply that repeats the header is accepted whatever the rest holds.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    // A valid CRC with a different header, for example an exception reply, is
                    // passed to AnalysisErrorCode before the method reports false.
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // The caught exception may come from the packer, the transfer or the converters;
                // all of them produce the same queued text and a false result.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        #endregion Write 1 bit of DO

        #region Write multi bit of DO

        /// <summary>
        /// Write multi bit of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of bit array, turn on true is 0xFF, false is 0x00</param>
        /// <returns></returns>
        public bool WriteCoilBit(byte DeviceAddress, ushort BeginAddress, bool[] SetValue)
        {
            // This overload takes one bool per coil and packs them into bytes for a multi-coil
            // write, so it can set any whole number of bytes' worth of coils in one request.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // A null or empty array throws, and the catch below turns that into a queued
                // message and false.
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // Only whole bytes are accepted: 8, 16 or 24 bools pass, while 10 throws. This
                // keeps the coil count equal to the number of bits packed into setValue, so no
                // partial last byte has to be padded.
                if (SetValue.Length % 8 != 0)
                {
                    throw new Exception("bool[]数组的长度不是8的整数，即不是以整字节的形式，请修改参数数组的长度");
                }
                // The sum is one past the last coil index. BeginAddress 65520 with 16 bools gives
                // 65536 and throws, while 65519 gives 65535 and passes.
                if (BeginAddress + SetValue.Length > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END
                
                // BitArrayToByte packs the bools into SetValue.Length / 8 bytes, so 16 bools
                // become 2 bytes. How bits are placed inside each byte is up to that converter.
                byte[] setValue = Converter.CConverter.BitArrayToByte(SetValue);
                //set high and low bytes of value
                setValue = Converter.CConverter.ReorderBytesData(setValue, WriteCoilBytesFormat, default(Converter.ByteCount));

                // After the reorder with WriteCoilBytesFormat and a default ByteCount, the frame
                // gets the bool count, not the byte count. For 16 bools it declares 16 coils and
                // carries 2 data bytes under the WriteMultiCoil function code.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // For a multi-coil write only the address and function code are compared, not the
                // echoed start address or quantity, so a reply naming another coil range would
                // still be accepted.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    // A mismatched header is handed over for interpretation, and the bools are not
                    // re-sent.
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Because the length checks above throw inside the try, a wrong array length ends
                // up here as a queued message instead of propagating to the caller.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }
        #endregion  Write multi bit of DO

        #region Write 8 bit of DO
        /// <summary>
        /// Write 8bit of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue"></param>
        /// <returns></returns>
        public bool WriteCoilByte(byte DeviceAddress, ushort BeginAddress, byte SetValue)
        {
            // Writes 8 consecutive coils from one byte, with bit values taken straight from
            // SetValue.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // One byte drives exactly 8 coils, the last at BeginAddress + 7. The test
                // therefore throws from BeginAddress 65528 upward, since 65528 + 8 = 65536.
                if (BeginAddress + 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The byte is wrapped in a one-element array and sent without any reordering,
                // because a single byte has no order to change.
                byte[] bytequal = { SetValue };
                // The count is fixed at 8 coils. SetValue 0x05 therefore writes eight coils
                // starting at BeginAddress, two of them on and six off.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 8, bytequal);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // A reply passes if it echoes the address and function code, as in the other write
                // methods.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Queues the failure and, like every other path out of this overload except
                // success, returns false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write 8bit of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue"></param>
        /// <returns></returns>
        public bool WriteCoilByte(byte DeviceAddress, ushort BeginAddress, byte[] SetValue)
        {
            // Sends a run of whole bytes as coils, 8 coils per array element, in one multi-coil
            // request.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // An empty or null array throws; there is no zero-coil write.
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // Each element covers 8 coils. With 3 bytes the range ends at BeginAddress + 24,
                // so BeginAddress 65512 gives 65536 and throws.
                if (BeginAddress + SetValue.Length * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The local starts as a reference to the caller's array, not a copy of it, and is
                // then handed to ReorderBytesData with WriteCoilBytesFormat.
                byte[] setValue = SetValue;
                //set high and low bytes of value
                setValue = Converter.CConverter.ReorderBytesData(setValue, WriteCoilBytesFormat, default(Converter.ByteCount));

                // The coil count is taken from the original array's length, so 3 bytes give 24
                // coils. The reordered data must keep that same length for count and data to
                // agree.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;

                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // The CRC has already passed at this point, so this comparison only separates a
                // normal echo from an error reply.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // The catch covers the empty-array throw above as well as any transfer failure.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write 8bit of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue"></param>
        /// <returns></returns>
        public bool WriteCoilByte(byte DeviceAddress, ushort BeginAddress, sbyte SetValue)
        {
            // Writes 8 coils from a signed byte by reusing its raw bit pattern.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // The range rule is the same as for the byte form: BeginAddress 65527 is the
                // highest start that passes.
                if (BeginAddress + 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The cast keeps the bit pattern. In the default unchecked context -1 becomes
                // 0xFF, turning all eight coils on, and -128 becomes 0x80, setting only bit 7.
                byte[] bytequal = { (byte)SetValue };
                // Like the single-byte form and unlike the array forms, this value skips
                // ReorderBytesData and goes straight into the frame with a fixed count of 8.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 8, bytequal);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;

                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // Only the header bytes decide success here as well.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Errors from the cast path cannot occur in unchecked context, so anything caught
                // here comes from packing or the transfer.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write 8bit of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue"></param>
        /// <returns></returns>
        public bool WriteCoilByte(byte DeviceAddress, ushort BeginAddress, sbyte[] SetValue)
        {
            // Sends an array of signed bytes as coils, 8 coils per element, after copying each
            // element's bits into an unsigned array.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // A null or empty array is rejected before any conversion.
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // Two elements cover 16 coils, so BeginAddress 65520 gives 65536 and throws.
                if (BeginAddress + SetValue.Length * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // A new byte array of the same length is built, so the reorder that follows works
                // on this copy and never receives the caller's sbyte array.
                byte[] bytequal = new byte[SetValue.Length];
                // Each element is cast on its own, keeping its bits: {-1, 1} becomes {0xFF, 0x01}.
                for (int i = 0; i < SetValue.Length; i++)
                {
                    bytequal[i] = (byte)SetValue[i];
                }

                byte[] setValue = bytequal;
                //set high and low bytes of value
                setValue = Converter.CConverter.ReorderBytesData(setValue, WriteCoilBytesFormat, default(Converter.ByteCount));

                // The coil count again comes from the sbyte array length times 8, so two elements
                // give 16 coils and 2 data bytes.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;

                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // A valid reply is recognised by its echoed address and function code alone.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // The outcome is the same as for the other overloads: the message is queued and
                // false is returned.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        #endregion Write 8 bit of DO

        #region Write 2 Bytes(16bit) of DO

        /// <summary>
        /// Write Int16 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Int16</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, Int16 SetValue)
        {
            // Writes a 16-bit signed value as 16 consecutive coils through a multi-coil request.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // An Int16 spans 2 bytes, or 16 coils, so BeginAddress 65520 gives 65536 and
                // throws.
                if (BeginAddress + 2 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // No separate reorder call is made here, because WriteCoilBytesFormat is passed
                // directly to ToBytes, which produces the 2 data bytes.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // The count is fixed at 16 coils, whatever the value.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 2 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;

                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // The header comparison works the same way as in the byte-based overloads.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Conversion errors from ToBytes are caught and queued here too.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write Int16 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Int16 array</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, Int16[] SetValue)
        {
            // Writes several 16-bit signed values back to back as one block of coils.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // A null or empty array throws before conversion.
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // Each element takes 16 coils: 3 values give 48 coils, and BeginAddress 65488 + 48
                // = 65536 throws.
                if (BeginAddress + SetValue.Length * 2 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The frame below declares SetValue.Length * 16 coils, so this conversion has to
                // yield 2 bytes per element for the count and the data to agree.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // For 3 values the request declares 48 coils and should carry 6 data bytes.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length * 2 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // As in the single-value form, a matching address and function code count as
                // success.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Ends the same way as the other array overloads, with a queued message and false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write UInt16 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of UInt16</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, UInt16 SetValue)
        {
            // Writes a 16-bit unsigned value as 16 coils. Overload resolution picks this method
            // for a ushort argument, but an int literal such as 5 selects the Int32 overload
            // instead and writes 32 coils.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // The limit is the same as for Int16: the highest start that passes is 65519.
                if (BeginAddress + 2 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The format goes straight into ToBytes, which turns the ushort into the 2 data
                // bytes.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // The count is fixed at 16 coils, and SendBuff stays null only if the packer
                // rejects the request.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 2 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // The decision is based on the reply header, as before.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception ends in a queued entry and false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write UInt16 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of UInt16 array</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, UInt16[] SetValue)
        {
            // Writes an array of 16-bit unsigned values as one run of coils, 16 per element.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // Empty or null input throws and is reported through the catch.
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // Four values need 64 coils, so BeginAddress 65472 gives 65536 and throws.
                if (BeginAddress + SetValue.Length * 2 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // This conversion must yield 2 bytes per element to match the coil count declared
                // next.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // For 4 values the request declares 64 coils.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length * 2 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // A matching address and function code give true.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Queued and reported as false, like the other paths out of this overload.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        #endregion Write 2 Bytes(16bit) of DO

        #region Write 4 Bytes(32bit) of DO

        /// <summary>
        /// Write Int32 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Int32</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, Int32 SetValue)
        {
            // Writes a 32-bit signed value as 32 consecutive coils; this is also the overload an
            // unsuffixed integer literal resolves to.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // An Int32 spans 4 bytes, or 32 coils, so BeginAddress 65504 gives 65536 and
                // throws.
                if (BeginAddress + 4 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // ToBytes with WriteCoilBytesFormat produces the 4 data bytes in the configured
                // order.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // The count is fixed at 32 coils.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 4 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;

                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // The header comparison decides the result, as in the narrower overloads.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions end in a queued message and false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write Int32 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Int32 array</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, Int32[] SetValue)
        {
            // Writes an array of 32-bit signed values as consecutive coils, 32 per element.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // A null or empty array throws.
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // Two values need 64 coils, so BeginAddress 65472 gives 65536 and throws, while
                // 65471 passes.
                if (BeginAddress + SetValue.Length * 4 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The conversion must give 4 bytes per element to match the declared count of
                // SetValue.Length * 32.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // For 2 values the request declares 64 coils and should carry 8 data bytes.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length * 4 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // A matching header means success.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Reported through Enqueue, with false returned.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write UInt32 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of UInt32</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, UInt32 SetValue)
        {
            // Writes a 32-bit unsigned value as 32 coils and is chosen for uint arguments.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // The range rule is the same as for Int32: 32 coils from BeginAddress.
                if (BeginAddress + 4 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The configured byte order is applied inside ToBytes.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // The count is fixed at 32 coils.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 4 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;

                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // Success is judged the same way as in the other overloads.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are queued and turned into false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write UInt32 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of UInt32 array</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, UInt32[] SetValue)
        {
            // Writes an array of 32-bit unsigned values as consecutive coils, 32 per element.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // Empty or null input throws.
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // Three values need 96 coils, so the highest start that passes is 65535 - 96 =
                // 65439.
                if (BeginAddress + SetValue.Length * 4 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // This conversion must yield 4 bytes per element.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // For 3 values the request declares 96 coils and should carry 12 data bytes.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length * 4 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // A matching address and function code give true.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are queued and turned into false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write Float of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Float</param>
        /// <returns></returns>
        bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, float SetValue)
        {
            // Declared without an access modifier, so this overload is private to CModbusRTU; a
            // float passed from outside the class cannot reach it. It sends the float's bytes as
            // 32 coils.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // A float spans 4 bytes, or 32 coils, so the limit is the same as for Int32.
                if (BeginAddress + 4 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The declared count of 32 coils relies on ToBytes producing 4 bytes for a float,
                // ordered by WriteCoilBytesFormat.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 4 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // The header check is the same as in the public overloads.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are queued and turned into false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write Float of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Float array</param>
        /// <returns></returns>
        bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, float[] SetValue)
        {
            // Also private by default. It sends a float array as coils, 32 per element.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // Two floats need 64 coils, so BeginAddress 65472 throws.
                if (BeginAddress + SetValue.Length * 4 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The conversion has to produce 4 bytes per float so the data matches
                // SetValue.Length * 32 coils.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length * 4 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // Success again means the reply echoed the address and function code.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are queued and turned into false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }
        #endregion Write 4 Bytes(32bit) of DO

        #region Write 8 Bytes(64bit) of DO

        /// <summary>
        /// Write Double of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Double</param>
        /// <returns></returns>
        bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, double SetValue)
        {
            // Private like the float forms. It sends a double's 8 bytes as 64 coils.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // A double spans 8 bytes, or 64 coils, so BeginAddress 65472 gives 65536 and
                // throws, while 65471 passes.
                if (BeginAddress + 8 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The count of 64 below relies on ToBytes producing 8 bytes for a double.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 8 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;

                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // The header comparison decides the result.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are queued and turned into false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write Double of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Double array</param>
        /// <returns></returns>
        bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, double[] SetValue)
        {
            // Private. It sends an array of doubles as coils, 64 per element.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                if (SetValue == null || SetValue.Length < 1)
                {
                    throw new Exception("设置值数组不能为空");
                }
                // From BeginAddress 0, 1024 doubles give 65536 and throw, so at most 1023 fit from
                // address 0, and fewer from any higher start.
                if (BeginAddress + SetValue.Length * 8 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // The conversion must yield 8 bytes per element for the data to match
                // SetValue.Length * 64 coils.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, SetValue.Length * 8 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;
                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // A matching header means success.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are queued and turned into false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Write Int64 of DO of a device
        /// </summary>
        /// <param name="DeviceAddress">Device address</param>
        /// <param name="BeginAddress">Address of DO to set</param>
        /// <param name="SetValue">The value param of Int64</param>
        /// <returns></returns>
        public bool WriteCoilWord(byte DeviceAddress, ushort BeginAddress, Int64 SetValue)
        {
            // Public overload that writes a 64-bit signed value as 64 coils and is chosen for long
            // arguments.
            try
            {
                if (RS232CPort == null || !RS232CPort.IsOpen)
                {
                    return false;
                }

                #region Check Input BEGIN
                // The limit is the same as for double: the highest start that passes is 65471.
                if (BeginAddress + 8 * 8 > 0xFFFF)
                {
                    throw new Exception("起始地址加设置值的长度超出寻址范围，请修改起始地址或参数数组的长度");
                }
                #endregion  Check Input END

                // ToBytes with WriteCoilBytesFormat produces the 8 data bytes.
                byte[] setValue = Converter.CConverter.ToBytes(SetValue, WriteCoilBytesFormat);
                // The count is fixed at 64 coils.
                byte[] SendBuff = PackMultiWriteCmd(DeviceAddress, ModbusFuncCode.WriteMultiCoil, BeginAddress, 8 * 8, setValue);

                if (SendBuff == null)
                {
                    return false;
                }

                byte[] ReadDataBytes = null;

                ReadDataBytes = WriteAndReadBytes(SendBuff, DeviceAddress);

                if (ReadDataBytes == null || ReadDataBytes.Length < 2)
                    return false;

                if (!CheckCRCOfReceivedData(ReadDataBytes))
                {
                    if (bSaveReceivedStringToLog)
                        Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }

                // True only when the reply repeats the request's address and function code.
                if (ReadDataBytes[0] == SendBuff[0] && ReadDataBytes[1] == SendBuff[1])
                {
                    SendBuff = null;
                    ReadDataBytes = null;
                    return true;
                }
                else
                {
                    // An error reply is passed to AnalysisErrorCode, and the method returns false.
                    AnalysisErrorCode(ReadDataBytes);
                    SendBuff = null;
                    ReadDataBytes = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                // The last catch of the file works like the others: message and stack trace are
                // queued, and the caller receives false.
                Enqueue(e.Message + "  " + e.StackTrace);

                if (this.ShowMessageDialog)
                {
                }
                return false;
            }
        }

        #endregion Write 8 Bytes(64bit) of DO

        #endregion Write Coil

        #endregion Write data to device

        #endregion IComm Members
    }
}
