/*
 * Runs Modbus RTU exchanges over a serial port. The Pack helpers build a request frame,
 * WriteAndReadBytes sends it and collects the reply, and UnpackReceivedRTUMsg checks the reply and
 * splits it into a CReadbackData. All calls share the port, an optional SyncLocker, and a text
 * queue that Enqueue fills and GetInfo drains one entry at a time. When bReadSlaveDataOnly is set,
 * the DataReceived handler reads incoming bytes itself and queues each unpacked result in
 * qReceivedDataQueue. Dispose sets bIsDisposing before closing the port, so the handler skips any
 * event raised after that.
 */
using Converter.Modbus;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using ThreadLock;

namespace ModbusComm
{
    /// <summary>
    /// Modbus通讯的RTU(远程终端设备)模式
    /// 依照Modbus_协议_V1_1b3(www.modbus.org)协议编写
    /// </summary>
    public sealed partial class CModbusRTU : IModbusComm
    {
        /// <summary>
        /// Drops both pending input and pending output, so bytes left over from an earlier or
        /// failed exchange are not taken as the reply to the next request; WriteAndReadBytes calls
        /// this right after taking the lock.
        /// </summary>
        private void ClearReceiveBuffer()
        {
            RS232CPort.DiscardInBuffer();
            RS232CPort.DiscardOutBuffer();
        }

        /// <summary>
        /// Releases SyncLocker whatever bEnableThreadLock says, and returns false instead of
        /// passing on any exception raised by Unlock.
        /// </summary>
        public bool ForceUnlock()
        {
            // 线程安全锁无法完美解决死锁或者线程阻塞等问题，需要进行强制解锁
            try
            {
                SyncLocker.Unlock();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes SyncLocker only when bEnableThreadLock is true; otherwise callers on different
        /// threads reach the port without waiting for each other.
        /// </summary>
        private void Lock()
        {
            if (bEnableThreadLock == true)
            {
                SyncLocker.Lock();
            }
        }

        /// <summary>
        /// Releases the lock when locking is enabled, and also whenever SyncLocker reports it is
        /// held, even with locking disabled.
        /// </summary>
        private void Unlock()
        {
            if (bEnableThreadLock == true || SyncLocker.IsLocked == true)
            {
                SyncLocker.Unlock();
            }
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            // The flag is set first because the receive handler checks it, so no read is attempted
            // while the port is being closed and released.
            this.bIsDisposing = true;
            this.Close();
            if (this.RS232CPort != null)
            {
                this.RS232CPort.Dispose();
                // With the field null, a second Dispose skips this block, while later Open or
                // Close calls fail inside their try and return false.
                this.RS232CPort = null;
            }
        }

        /// <summary>
        /// 打开指定端口
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            try
            {
                // Opening only a closed port lets repeated calls succeed; any exception from
                // SerialPort.Open is turned into false.
                if (this.RS232CPort.IsOpen == false)
                {
                    this.RS232CPort.Open();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 关闭指定端口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            try
            {
                // Closing only an open port lets repeated calls succeed; any exception is turned
                // into false.
                if (this.RS232CPort.IsOpen == true)
                {
                    this.RS232CPort.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 写入数据的实际操作部分
        /// </summary>
        /// <param name="Msg">消息</param>
        /// <returns></returns>
        private bool Enqueue(string Msg)
        {
            try
            {
                // Null or empty text is not queued and reports false.
                if (string.IsNullOrEmpty(Msg))
                {
                    return false;
                }

                if (this.qErrorMsg.Count < int.MaxValue)
                {
                    // Each entry starts with the port name, so a port named COM3 yields "Modbus
                    // RTU(COM3)" followed by the message.
                    this.qErrorMsg.Enqueue("Modbus RTU(" + RS232CPort.PortName + ")" + Msg);
                }
                else
                {
                    // 超出队列长度，清除后再加条信息
                    this.qErrorMsg.Dequeue();
                    this.qErrorMsg.Enqueue("Modbus RTU(" + RS232CPort.PortName + ")" + Msg);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取报警信息
        /// </summary>
        /// <returns></returns>
        public string GetInfo()
        {
            try
            {
                // Messages come out oldest first; an empty queue and a failure both return an
                // empty string.
                if (qErrorMsg.Count > 0)
                {
                    return qErrorMsg.Dequeue();
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 接收到数据事件的具体处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RS232CPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // Acts only in read-only listening mode and not during Dispose; in
                // request/response mode WriteAndReadBytes reads the reply itself, so this handler
                // leaves the bytes alone.
                if (this.bReadSlaveDataOnly == true && this.bIsDisposing == false)
                {
                    // 接收时自动执行CRC检查并剥离CRC码，收到错误时调用AnalysisErrorCode
                    // 然后将回复的数据解包成功能码为0x03，0x04的形式
                    byte[] bReceivedMsg = new byte[RS232CPort.BytesToRead];
                    // Reads exactly the byte count available when the event fired, and that block
                    // becomes one CReadbackData.
                    RS232CPort.Read(bReceivedMsg, 0, bReceivedMsg.Length);
                    qReceivedDataQueue.Enqueue(this.UnpackReceivedRTUMsg(bReceivedMsg));
                }
            }
            catch (Exception ex)
            {
                this.Enqueue("接收数据发生错误：" + ex.Message + "; " + ex.StackTrace);
            }
        }

        private CReadbackData UnpackReceivedRTUMsg(byte[] ReceivedMsg)
        {
            CReadbackData ReadbackData = new CReadbackData();
            // The timestamp is set before the try, so even a failed unpack returns a dated record.
            ReadbackData.ReceivedDateTime = DateTime.Now;

            try
            {
                ReadbackData.ReceivedBytes = ReceivedMsg;
                // 收到的字节转换为16进制字符串
                string sMsg = Converter.CConverter.Bytes1To2HexStr(ReceivedMsg, "");
                ReadbackData.ReceivedString = sMsg;
                if (this.bSaveReceivedStringToLog == true)
                {
                    if (!string.IsNullOrEmpty(sMsg))
                    {
                        this.Enqueue("收到字节转换为16进制 - " + sMsg);
                    }
                }

                // CRC校验
                if (!CheckCRCOfReceivedData(ReceivedMsg))
                {
                    ReadbackData.IsCRCOK = false;
                    if (this.bSaveReceivedStringToLog == true)
                    {
                        this.Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
                    }
                }
                else
                {
                    ReadbackData.IsCRCOK = true;
                }

                // 从站地址
                ReadbackData.SlaveAddress = ReceivedMsg[0];
                // 功能码                
                ReadbackData.FuncCode = ReceivedMsg[1];
                ReadbackData.FuncDescription = CModbusFuncCode.FuncInfo((ModbusFuncCode)ReadbackData.FuncCode);

                // 错误码
                ReadbackData.ErrorCode = ReceivedMsg[2];
                // 错误信息
                ReadbackData.ErrorMsg = this.AnalysisErrorCode(ReceivedMsg);

                // 收到的回复字节总长度
                int iReceivedMsgLength = ReceivedMsg.Length;
                // 数据段的字节数量，收到的回复字节总长度 - 3个地址、功能码字节 - 2个CRC字节
                int iDataBytesLength = iReceivedMsgLength - 3 - 2;
                // For frames of five bytes or fewer, DataBytes keeps whatever value CReadbackData
                // gives it by default.
                if (iDataBytesLength > 0)
                {
                    ReadbackData.DataBytes = new byte[iDataBytesLength];
                    // 复制数组-刨除固定的地址、功能码，2个字符、CRC码两位
                    System.Array.Copy(ReceivedMsg, 3, ReadbackData.DataBytes, 0, iDataBytesLength);
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a frame too short to index, replaces ErrorMsg, and the
                // partly filled record is still returned.
                ReadbackData.ErrorMsg = ex.Message + "; " + ex.StackTrace;
            }

            return ReadbackData;
        }

        /// <summary>
        /// Sends one request frame and waits for the reply while holding the lock. It returns the
        /// bytes read, or null on timeout or any other failure.
        /// </summary>
        private byte[] WriteAndReadBytes(byte[] byResult, byte DeviceAddress)
        {
            byte[] ReceivedMsg = null;
            try
            {
                Lock();
                ClearReceiveBuffer();

                RS232CPort.Write(byResult, 0, byResult.Length);
                // Marks the link as connected as soon as a write succeeds, before any reply
                // arrives.
                bIsConnected = true;
                if (this.bSaveSendStringToLog == true)
                {
                    string sResult = Converter.CConverter.Bytes1To2HexStr(byResult, "");
                    this.Enqueue("发送字节转换为16进制 - " + sResult);
                }


                // 等待下位机回复
                Stopwatch sw = new Stopwatch();
                sw.Restart();
                // Polls every iSleepTime ms until at least two bytes are waiting or
                // iWaitFeedbackTime ms have passed. With 1000 and 10, that is about 100 polls
                // before the timeout exception. After that it reads whatever has arrived by then.
                while (RS232CPort.BytesToRead < 2)
                {
                    if (sw.ElapsedMilliseconds >= this.iWaitFeedbackTime)
                    {
                        // The lock is released once, after the catch below.
                        throw new Exception("超时未收到从站 [" + DeviceAddress.ToString("") + "] 的反馈信息");
                    }

                    Thread.Sleep(this.iSleepTime);
                }


                ReceivedMsg = new byte[RS232CPort.BytesToRead];
                RS232CPort.Read(ReceivedMsg, 0, ReceivedMsg.Length);
                // 收到的字节转换为16进制字符串
                if (this.bSaveReceivedStringToLog == true)
                {
                    string sMsg = Converter.CConverter.Bytes1To2HexStr(ReceivedMsg, "");
                    if (!string.IsNullOrEmpty(sMsg))
                    {
                        this.Enqueue("收到字节转换为16进制 - " + sMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                // After a failure, the connected flag falls back to whether the port is still
                // open.
                bIsConnected = RS232CPort.IsOpen;
                // A message identical to the previous one is not queued again, so a slave that
                // keeps timing out adds one entry rather than one per request.
                if (this.sErrorMsgForReadWrite != ex.Message)
                {
                    this.sErrorMsgForReadWrite = ex.Message;
                    this.Enqueue("通讯时发生错误：" + ex.Message + "  " + ex.StackTrace);
                }
            }
            Unlock();

            return ReceivedMsg;
        }

        /// <summary>
        /// Each Pack helper hands this instance's ParaBytesFormat and WriteCoilBytesFormat to
        /// ModbusRTU, so frames follow the configured byte order.
        /// </summary>
        private byte[] PackReadCmd(byte DeviceAddress, ModbusFuncCode FuncCode, ushort BeginAddress, int ReadDataLength)
        {
            return ModbusRTU.PackReadCmd(DeviceAddress, FuncCode, BeginAddress, ReadDataLength, this.ParaBytesFormat, this.WriteCoilBytesFormat);
        }

        private byte[] PackSingleWriteCmd(byte DeviceAddress, ModbusFuncCode FuncCode, ushort BeginAddress, byte[] Data)
        {
            return ModbusRTU.PackSingleWriteCmd(DeviceAddress, FuncCode, BeginAddress, Data, ParaBytesFormat, WriteCoilBytesFormat);
        }
        private byte[] PackMultiWriteCmd(byte DeviceAddress, ModbusFuncCode FuncCode, ushort BeginAddress, int DataLength, byte[] Data)
        {
            return ModbusRTU.PackMultiWriteCmd(DeviceAddress, FuncCode, BeginAddress, DataLength, Data, ParaBytesFormat, WriteCoilBytesFormat);
        }

        /// <summary>
        /// Returns an empty string when CModbusErrorCode finds no error. Otherwise it both queues
        /// and returns the message, which is how UnpackReceivedRTUMsg fills ErrorMsg and the log
        /// together.
        /// </summary>
        public String AnalysisErrorCode(byte[] MsgWithErrorCode)
        {
            CReadbackData ReadbackData = CModbusErrorCode.AnalysisErrorCode(MsgWithErrorCode, ModbusCommType.RTU);

            if (ReadbackData == null)
            {
                // 没有错误码，发回的数据没问题
                return "";
            }
            else
            {
                this.Enqueue(ReadbackData.ErrorMsg);
                return ReadbackData.ErrorMsg;
            }
        }
        /// <summary>
        /// Passes the count of leading bytes to cover on to CCRC along with the data.
        /// </summary>
        public static byte[] CalcCRC(byte[] BytesData, int SetCalcLengthOfBytes = 0)
        {
            return CCRC.CalcCRC(BytesData, SetCalcLengthOfBytes);
        }      
        public static bool CheckCRCOfReceivedData(byte[] ReceivedRTUFrame)
        {
            int ReceivedRTUFrameBytesLength = ReceivedRTUFrame.Length;
            // Computes the CRC over every byte except the last two, then compares it to those two
            // in the order CalcCRC returns them. For an 8-byte frame, bytes 0 to 5 are covered and
            // checked against bytes 6 and 7.
            byte[] CalcResult = CalcCRC(ReceivedRTUFrame, ReceivedRTUFrameBytesLength - 2);
            if (CalcResult[0] == ReceivedRTUFrame[ReceivedRTUFrameBytesLength - 2]
                && CalcResult[1] == ReceivedRTUFrame[ReceivedRTUFrameBytesLength - 1])
            {
                return true;
            }
            else
            {
                //CRC 码校验错误
                return false;
            }
        }
    }
}
