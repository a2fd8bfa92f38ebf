/*
 * Drives Modbus traffic for one Device and turns replies into values or register lists. Block
 * reads are queued: ReadArrayRegisterData enqueues a SenderModel, the background SendProcess
 * thread sends them one at a time IntervalTime apart, and ResolveArrayData passes each reply to
 * OnReceivedLst under the tag held in strDic. Single reads and writes are sent at once after
 * storing the request in shared fields, which ResolveSingleData and ResolveSingleSetText use to
 * decode the reply and raise OnReseiveModel, so a second single request before the first reply
 * changes how that reply is decoded. setTime and ReadDataToString poll RecvDataText instead; the
 * nested helpers build RTU frames with a CRC-16.
 */
using DuiHelpers;
using Obvalio.Component;
using ShineBus.Common;
using ShineBus.Common.AllEvent;
using ShineBus.ConvertHelper;
using ShineBus.Model;
using ShineBus.WinHelper;
using SharpMaster.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Obvalio.Core;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// Modbus下载与解析器[数据 & 离散量]
    /// </summary>
    public class Downloader
    {
        /// <summary>
        /// Slave address text of the last single request; SetdataAdd01 writes the changed bit
        /// pattern back to this slave.
        /// </summary>
        internal string Add;
        /// <summary>
        /// Register of the last single request. Replies are reported under it as Name, and
        /// readResolveA, readResolve1000, the TIME branch and ResolveSingleSetText's register-2
        /// check all branch on it.
        /// </summary>
        private short Addr;
        /// <summary>
        /// Divisor for the last single read. For ReadType.DO it holds the bit index instead, since
        /// SetiBit stores iBit here.
        /// </summary>
        private double Ratio;
        /// <summary>
        /// Chooses the decoding branch in ResolveSingleData for the next single reply.
        /// </summary>
        private ReadType ReadResolveType;

        /// <summary>
        /// Function code of the last single request. ResolveSingleData decodes only 0x03, 0x04 and
        /// 0x39 replies and passes 0x06 to ResolveSingleSetText; with any other value the reply is
        /// dropped.
        /// </summary>
        byte FuntionCode = 0x03;
        /// <summary>
        /// Runs SendProcess for the object's whole life; as a background thread it does not keep
        /// the process alive.
        /// </summary>
        private readonly Thread threadSend;
        /// <summary>
        /// Raised once per single read or write result, with the register in Name, a Flag text and
        /// the value in Content.
        /// </summary>
        public event SendEventHandler<SenderModel> OnReseiveModel;
        /// <summary>
        /// Receives each block reply: the register values, the start register, the strDic tag, a
        /// flag that is true for starts 399, 700 and 1000, and the reply code string.
        /// </summary>
        public Action<List<int>, short, string,  bool, string> OnReceivedLst;
        /// <summary>
        /// Receives recordfile results together with senderResetEvent, which this class only passes
        /// on, so any signalling of it is left to the handler.
        /// </summary>
        public Action<byte[], SenderModel, AutoResetEvent> OnReceivedRecfile;
        /// <summary>
        /// Hex text of a block reply with its 6-character header removed, filled by
        /// ReadDataToString and read by getInt16Data and readResolveA32; both block-read methods
        /// clear it first.
        /// </summary>
        string receiveStr = "";
        /// <summary>
        /// Failed block replies since the last good one; ResolveArrayData queues a retry only while
        /// it is 0.
        /// </summary>
        private int count = 0;

        /// <summary>
        /// Request last taken off the queue; ResolveArrayData marks it 已成功 when a block reply
        /// succeeds.
        /// </summary>
        SenderModel currentSender = new SenderModel();
        /// <summary>
        /// Guards senderQueue between the pool tasks that enqueue and the send thread that
        /// dequeues.
        /// </summary>
        readonly object lockSender = new object();
        readonly Queue<SenderModel> senderQueue = new Queue<SenderModel>();
        public readonly Device deviceShinebus = null;
        readonly AutoResetEvent senderResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// 指令发送时间间隔
        /// </summary>
        public int IntervalTime = 500;
        /// <summary>
        /// Tag of the block request last sent; SendProcess sets it just before sending, and it is
        /// passed unchanged to OnReceivedLst and to the retry.
        /// </summary>
        public string strDic = "";
        /// <summary>
        /// Hooks the four device handlers before starting the send thread. Each Downloader adds its
        /// own handlers, so two of them on one device would both decode every reply.
        /// </summary>
        public Downloader(Device myN3000)
        {
            deviceShinebus = myN3000;
            myN3000.OndataResolve += ResolveArrayData;
            myN3000.OnResolveSingle += ResolveSingleData;
            myN3000.OnResolveRecordfile += ResolveeRecordfile;
            myN3000.OnResolveSet10 += ResolveSingleSetText;

            threadSend = new Thread(SendProcess) { IsBackground = true };
            threadSend.Start();
        }

        /// <summary>
        /// Reports a recordfile reply: arg2 picks 已成功 or 发送失败, and the rest of the model (Name from
        /// Addr, the Flag text, empty Content) is the same either way.
        /// </summary>
        private void ResolveeRecordfile(byte[] arg1, bool arg2)
        {
            SenderModel modle = new SenderModel()
            {
                Name = Addr.ToString(),
                Flag = "Set Unsucceed",
                Content = "",
                State = SenderState.已成功
            };
            if (arg2)
            {
                OnReceivedRecfile?.Invoke(arg1, modle, senderResetEvent);
            }
            else
            {
                modle.State = SenderState.发送失败;
                OnReceivedRecfile?.Invoke(arg1, modle, senderResetEvent);
            }
        }
        /// <summary>
        /// 端口模式设置
        /// </summary>
        /// <param name="rcvd"></param>
        /// <param name="SetData"></param>
        /// <param name="iBit"></param>
        private void SetdataAdd01(string rcvd, string SetData, int iBit)
        {
            // Second half of SetiBit's read-modify-write: rcvd is the 0x03 reply for register 1,
            // whose value sits at characters 6 to 9 after the slave, function and byte-count
            // bytes. FuntionCode becomes 0x06 first so the write's echo goes to
            // ResolveSingleSetText. Example: value 0x0005, iBit 1, SetData "1" gives 0x0007, which
            // is written back.
            FuntionCode = 0x06;
            Addr = 0x001;
            ReadResolveType = ReadType.DO;
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            int bitSet;
            // Only a SetData of 1 sets the bit; any other number, such as 0 or 2, clears it, and
            // non-numeric text throws into ResolveSingleData's catch.
            if (Convert.ToInt32(SetData) == 1)
            {
                bitSet = 1;
            }
            else
            {
                bitSet = 0;
            }

            int dataset = setBit(data, iBit, bitSet);
            deviceShinebus.ModbusSend(Add, 0x06, 0x001, (short)dataset);

        }
        /// <summary>
        /// 写单个参数成功后返回刷新数据
        /// </summary>
        /// <param name="arg1"></param>
        private void ResolveSingleSetText(string arg1, bool arg2)
        {
            // A 0x06 echo is hex text of slave, function, register (characters 4 to 7) and value
            // (characters 8 to 11); arg2 false means the write failed.
            if (arg2)
            {
                string str_09 = "";
                // Function code of the reply, compared as two hex characters.
                var spstr = arg1.Substring(2, 2);
                // The register and value are parsed only when both this class's last request and
                // the reply are single writes.
                if (FuntionCode == 0x06 && spstr == "06")
                {
                    int data1 = Convert.ToInt32(arg1.Substring(4, 2), 16);
                    int data2 = Convert.ToInt32(arg1.Substring(6, 2), 16);
                    int data = data1 * 256 + data2;
                    // The flag in register 2 written before another register's value answers for
                    // the flag, not for that register.
                    if (data == 2 && Addr != 2)
                        return;

                    // Registers 1, 4 and 89 are reported under the echoed register with the echoed
                    // value; an echo of register 4 with value 0x0003 gives Name "4" and Content
                    // "3".
                    if ((data == 01 || data == 04 || data == 89) || (data == 04))
                    {
                        str_09 = data.ToString();
                        int dataSet1 = Convert.ToInt32(arg1.Substring(8, 2), 16);
                        int dataSet2 = Convert.ToInt32(arg1.Substring(10, 2), 16);
                        int dataSet = dataSet1 * 256 + dataSet2;

                        SenderModel modle2 = new SenderModel()
                        {
                            Name = str_09,
                            Flag = "Set succeed",
                            Function = 0x06,
                            Content = dataSet.ToString(),
                            State = SenderState.已成功
                        };
                        OnReseiveModel?.Invoke(this, new SendEventArgs(modle2));

                    }
                    else
                    {
                        // Any other register reports the last requested Addr and the SetData text
                        // as requested, not the echoed value.
                        SenderModel modle2 = new SenderModel()
                        {
                            Name = Addr.ToString(),
                            Flag = "Set succeed",
                            Function = 0x06,
                            Content = SetData,
                            State = SenderState.已成功
                        };
                        OnReseiveModel?.Invoke(this, new SendEventArgs(modle2));

                    }
                }
                else
                {
                    // A 10 write (UC_DryContactFunction's time window) answers for the first
                    // register it echoes, not for the last single request's.
                    SenderModel modle = new SenderModel()
                    {
                        Name = spstr == "10" ? Convert.ToInt32(arg1.Substring(4, 4), 16).ToString() : Addr.ToString(),
                        Flag = "Set succeed",
                        Function = Convert.ToByte(spstr, 16),
                        Content = SetData,
                        State = SenderState.已成功
                    };
                    OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
                }

            }
            else
            {
                // A failed write is reported with Flag "Set Unsucceed" and empty Content.
                SenderModel modle = new SenderModel()
                {
                    Name = Addr.ToString(),
                    Flag = "Set Unsucceed",
                    Content = "",
                    State = SenderState.已成功
                };
                OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
            }
        }

        /// <summary>
        /// 读单个寄存器
        /// </summary>
        /// <param name="rcvd"></param>
        private void ResolveSingleData(string rcvd, bool arg2)
        {
            // Decodes the reply to the last single request with the fields that request stored;
            // any parse error goes to the log and no model is raised.
            try
            {

                if (FuntionCode == 0x03 || FuntionCode == 0x04 || FuntionCode == 0x39)
                {
                    if (arg2)
                    {
                        string str_03 = "";
                        switch (ReadResolveType)
                        {
                            case ReadType.DO:
                                // Ratio carries the bit index here, truncated to int.
                                str_03 = readResolveBite((int)Ratio, rcvd);
                                // bread is set only by SetiBit, so this read is the first half of
                                // a bit write and the write-back follows at once, inside this
                                // handler.
                                if (bread)
                                {
                                    SetdataAdd01(rcvd, SetData, (int)Ratio);
                                }
                                break;
                            case ReadType.AO0L:
                                str_03 = readResolveA02L(Ratio, rcvd);
                                break;
                            case ReadType.AO0H:
                                str_03 = readResolveA02H(Ratio, rcvd);
                                break;
                            case ReadType.AO0:
                                str_03 = readResolveA02(Ratio, rcvd);
                                break;
                            // UC_FaultRecord's count: a signed 16-bit value over the ratio, as AO.
                            case ReadType.ReadInt_2:
                            case ReadType.AO:
                                str_03 = readResolveA(Addr, Ratio, rcvd);
                                break;
                            case ReadType.READ1000:
                                str_03 = readResolve1000(Addr, rcvd);
                                break;
                            case ReadType.ELECTRICAL_ENERGY:
                                str_03 = readElectricalEnergy(Ratio, rcvd);
                                break;
                            case ReadType.AO2:
                                str_03 = readResolveA32(Ratio, rcvd);
                                break;
                            case ReadType.READ16:
                                // Only the first hex digit of the data is reported, i.e. the high
                                // four bits of the first data byte.
                                str_03 = readResolveSingle(rcvd, 0);
                                break;
                            case ReadType.TIME:
                                string year, months, daytime, hour, minute, second;
                                Int16 add = Addr;
                                // Only register 45 is decoded, as six registers (year, month, day,
                                // hour, minute, second) of four hex characters each from character
                                // 6; any other register leaves str_03 empty.
                                switch (add)
                                {
                                    case 45:
                                        year = Convert.ToInt32(rcvd.Substring(6, 4), 16).ToString();
                                        // Every part but the year is padded to two digits, so
                                        // 0x0003 becomes "03" while 0x000C stays "12".
                                        months = Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString();
                                        daytime = Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString();
                                        hour = Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString();
                                        minute = Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString();
                                        second = Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString();
                                        str_03 = year + "-" + months + "-" + daytime + " " + hour + ":" + minute + ":" + second;
                                        break;
                                    default: break;
                                }

                                break;

                        }
                        if (Addr.ToString() == "4033")
                        {
                            Debug.WriteLine(56);
                        }


                        // Reported under Addr even when the chosen branch left str_03 empty.
                        SenderModel modle = new SenderModel()
                        {
                            Name = Addr.ToString(),
                            Flag = "Read succeed",
                            Content = str_03,
                            State = SenderState.已成功
                        };
                        OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
                    }
                    else
                    {
                        // arg2 false is reported with Flag "Read Unsucceed" and empty Content.
                        SenderModel modle = new SenderModel()
                        {
                            Name = Addr.ToString(),
                            Flag = "Read Unsucceed",
                            Content = "",
                            State = SenderState.已成功
                        };
                        OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
                    }
                }
                else if (FuntionCode == 0x06)
                {
                    // The echo of a single write can arrive through this handler too and is then
                    // treated as a write result.
                    ResolveSingleSetText(rcvd, arg2);
                }
            }
            catch (Exception err)
            {
                DuiHelperLog.WriteErrorLog(err);
            }
        }
        /// <summary>
        /// 数据封装线程载体
        /// </summary>
        /// <param name="id">从机地址</param>
        /// <param name="function">功能码</param>
        /// <param name="addr">起始地址</param>
        /// <param name="length">对应长度</param>
        /// <param name="dicstr">字典标识</param>
        public void PackDataProvider(string id, byte function, short addr, short length, string dicstr = "")
        {
            // Name carries the dictionary tag and Content the slave address text, which
            // SendProcess reads back when sending; State must be 未发送, the only state SendProcess
            // sends.
            var model = new SenderModel
            {
                Name = dicstr,
                Addr = addr,
                Flag = "",
                Length = length,
                Function = function,
                Content = id,
                State = SenderState.未发送,
            };
            // Only enqueues; the frame goes out when the send thread reaches it.
            Send(model);
        }


        /// <summary>
        /// 解析功能主方法
        /// </summary>
        /// <param name="rcvd">回收的数据</param>
        private void ResolveArrayData(List<int> rcvd, int sAdd, bool arg2, string sRecvCode)
        {
            try
            {
                bool s = false;
                if (arg2)
                {
                    // A good reply resets the count, so the next failure is retried again.
                    count = 0;
                    // Only these three start registers set the flag; every other start reports
                    // false.
                    switch (sAdd)
                    {
                        case 399:
                        case 700:
                        case 1000:
                            s = true;
                            break;
                    }


                    // The tag is strDic as it stands now, i.e. that of the request most recently
                    // sent.
                    OnReceivedLst(rcvd, (short)sAdd, strDic, s, sRecvCode);
                    currentSender.State = SenderState.已成功;
                }
                else
                {
                    // Only the first failure after a good reply is retried: count 0 queues the
                    // retry and becomes 1, a failed retry makes it 2, and no further retry is
                    // queued until a success resets it.
                    if (count < 1)
                    {
                        // The single retry asks the configured slave for 125 registers with function
                        // 0x03, whatever the failed request used, and it keeps the current strDic.
                        ReadArrayRegisterData(0x03, CommonHelper.Address, (short)sAdd, strDic, 125);
                    }
                    count++;
                }
            }
            catch (Exception err)
            {
                DuiHelperLog.WriteErrorLog(err);
            }
        }

        /// <summary>
        /// 发送缓冲区
        /// </summary>
        /// <param name="sender"></param>
        void Send(SenderModel sender)
        {
            // Enqueue runs on pool tasks started by ReadArrayRegisterData, so the lock keeps it
            // from interleaving with the send thread's Dequeue.
            lock (lockSender)
            {
                senderQueue.Enqueue(sender);
            }
        }

        /// <summary>
        /// 发送消息的线程
        /// </summary>
        private void SendProcess()
        {
            // Never returns; the thread ends only with the process.
            while (true)
            {
                try
                {
                    // While the port is closed, queued requests are discarded rather than kept for
                    // later.
                    if (!deviceShinebus.serialPortHelper.IsOpened)
                    {
                        senderQueue.Clear();
                    }
                    SenderModel sender = null;
                    if (senderQueue.Count > 0)
                    {
                        lock (lockSender)
                        {
                            sender = senderQueue.Dequeue();
                        }
                    }
                    // Checked again, so a request taken just as the port closed is dropped unsent.
                    if (sender != null && deviceShinebus.serialPortHelper.IsOpened)
                    {
                        currentSender = sender;
                        // Requests in any state other than 未发送 are taken off the queue but not
                        // sent.
                        if (currentSender.State == SenderState.未发送)
                        {
                            // The block's reply, the next to come, is reported with its own tag.
                            strDic = currentSender.Name;
                            deviceShinebus.ModbusSend(currentSender.Content, currentSender.Function, currentSender.Addr, currentSender.Length);
                            currentSender.State = SenderState.已发送;
                            // The pause is the only pacing between frames (IntervalTime, 500 ms by
                            // default); the next request overwrites strDic, so a block reply that
                            // arrives after it is reported under the later tag.
                            Thread.Sleep(IntervalTime);
                        }
                    }
                    else
                    {
                        // Nothing to send: a short wait rather than a core kept busy.
                        Thread.Sleep(10);
                    }

                }
                catch (Exception err)
                {
                    // The failed request is logged, and the loop goes on with the next one.
                    DuiHelperLog.WriteErrorLog(err);
                }
            }
        }

        /// <summary>
        /// 单个参数读取【03读取】（功能码：0x03）
        /// </summary>
        /// <param name="add">203用户对象</param>
        /// <param name="addr">寄存器地址</param>
        /// <param name="ratio">小数点倍数</param>
        public void ReadSingleRegisterData(byte funtionCode, string add, short addr, double ratio, bool isImmediateDelivery, ReadType readType)
        {
            try
            {
                // Clears bread so this reply is not taken for a bit write's first read.
                bread = false;
                FuntionCode = funtionCode;
                // reSingleOrMore is set true by every single request in this class and false by
                // both block-read methods.
                deviceShinebus.reSingleOrMore = true;
                // With isImmediateDelivery false nothing is sent, and Add, Addr, Ratio and
                // ReadResolveType keep the previous request's values while FuntionCode has already
                // been replaced.
                if (isImmediateDelivery)
                {

                    Add = add;
                    Addr = addr;
                    Ratio = ratio;
                    ReadResolveType = readType;
                    // Register 45 is read as six registers to fit the TIME layout; every other
                    // register as one.
                    if (addr == 45)
                    {
                        deviceShinebus.ModbusSend(add, FuntionCode, addr, 0x06);
                    }
                    else
                        deviceShinebus.ModbusSend(add, FuntionCode, addr, 0x01);
                    // Blocks the caller 2 s, so that caller's next single request does not
                    // overwrite the decoding fields before this reply is handled.
                    Thread.Sleep(2000);
                }

            }
            catch (Exception err)
            {
                DuiHelperLog.WriteErrorLog(err);
            }

        }

        /// <summary>
        /// 单个参数设置【05写入】（功能码：0x06）
        /// </summary>
        /// <param name="add">203用户对象</param>
        /// <param name="addr">寄存器地址</param>
        /// <param name="ratio">小数点倍数</param>
        /// <param name="sSetData">保存参数</param>
        public void SetSingleData(string add, short addr, double ratio, string sSetData, bool isImmediateDelivery, short data, string Remark)
        {
            try
            {
                // SetData and Addr are what ResolveSingleSetText reports for registers other than
                // 1, 4 and 89.
                bread = false;
                FuntionCode = 0x06;
                SetData = sSetData;
                Addr = addr;
                deviceShinebus.reSingleOrMore = true;
                string read1000 = "";
                ReadType readType;
                // A Remark that names no ReadType is written as READ1000 and kept in read1000 for
                // the set1000 check below.
                if (!Enum.TryParse(Remark, out readType))
                {
                    readType = ReadType.READ1000;
                    read1000 = Remark;
                }
                switch (readType)
                {
                    case ReadType.AO0:
                    case ReadType.AO0L:
                    case ReadType.READ1000:
                    // "ReadFoalt", the screens' plain writes, isn't one of Downloader's own kinds:
                    // like any Remark that isn't (READ1000 above), the flag in register 2, then the
                    // value times the ratio.
                    case ReadType.ReadFoalt:
                        Task.Factory.StartNew(() =>
                        {
                            // Register 2 is written first with isImmediateDelivery as 0 or 1.
                            // The 2 s pause lets that write be answered before the value write
                            // is sent.
                            deviceShinebus.ModbusSend(add, 0x06, 0x0002, (short)Convert.ToInt32(isImmediateDelivery));
                            Thread.Sleep(2000);
                            // When this branch runs with ratio 0, Remark "Read16" writes data as
                            // given and a Remark "Read1000_0" that names no ReadType goes through
                            // set1000. Otherwise sSetData times ratio is written, truncated, so
                            // "2.57" at ratio 10 sends 25, and an empty sSetData sends nothing
                            // after the register-2 write.
                            if (ratio == 0 && Remark == "Read16")
                            {
                                deviceShinebus.ModbusSend(add, 0x06, addr, data);
                            }
                            else if (read1000 == "Read1000_0" && ratio == 0)
                            {
                                set1000(add, addr, sSetData, Remark);
                            }
                            else
                            {
                                if (sSetData != "")
                                {
                                    deviceShinebus.ModbusSend(add, 0x06, addr, (short)(Convert.ToDouble(sSetData) * ratio));
                                }
                            }
                        });
                        break;
                    case ReadType.AO:
                            // The scale rules invert readResolveA. Ratio 2000 writes its
                            // reciprocal: 2000 / 50 sends 40. Ratios 20 and 50 multiply, as any
                            // other ratio does, so 5 at ratio 20 sends 100.
                            if (ratio ==2000)
                            {
                            deviceShinebus.ModbusSend(add, 0x06, addr, (short)(ratio / Convert.ToDouble(sSetData)));

                            }
                            else if (ratio == 20 || ratio == 50)
                            {
                            deviceShinebus.ModbusSend(add, 0x06, addr, (short)(Convert.ToDouble(sSetData)*ratio));
                            }
                            else
                            {
                            deviceShinebus.ModbusSend(add, 0x06, addr, (short)(Convert.ToDouble(sSetData) * ratio));

                         }
                        break;
                    case ReadType.ELECTRICAL_ENERGY:
                        // The scaled value's high word goes to 7147, its low word to 7148.
                        setElectricalEnergy(7147, add, sSetData);
                        setElectricalEnergy(7148, add, sSetData);
                        break;
                    // Writes the time registers through setTime's write path.
                    case ReadType.TIME:
                        setTime(add, addr, false, sSetData);
                        break;
                }
            }
            catch (Exception)
            {
                // Parse errors in the direct writes reach the caller; errors inside the started
                // tasks do not pass through this catch.
                throw;
            }
        }

        /// <summary>
        ///  寄存器列表请求
        /// </summary>
        /// <param name="function">功能码</param>
        /// <param name="addr">从机地址</param>
        /// <param name="firstadd">起始寄存器地址</param>
        /// <param name="dicstr">字典标识</param>
        /// <param name="length">寄存器长度</param>
        public void ReadArrayRegisterData(byte function, string addr, short firstadd, string dicstr, short length)
        {
            try
            {
                // Marks the device false in reSingleOrMore and clears receiveStr before queuing.
                deviceShinebus.reSingleOrMore = false;
                receiveStr = "";
                List<int> re = new List<int>();

                // When the port is not connected the request is dropped without any report.
                if (deviceShinebus.serialPortHelper.IsConnected)
                {
                    // Queued from a pool task so the call returns at once; two quick calls may
                    // therefore be queued in either order.
                    Task.Factory.StartNew(() =>
                    {
                        re.Clear();
                        PackDataProvider(addr, function, firstadd, length, dicstr);
                    });
                }
            }
            catch (Exception err)
            {
                DuiHelperLog.WriteErrorLog(err);
            }

        }

        /// <summary>
        /// Reads register i of receiveStr (four hex characters each) as a signed 16-bit value:
        /// "FFFE" gives 65534, then -2. Returns 0 unless receiveStr is longer than 4 * i + 4
        /// characters.
        /// </summary>
        private int getInt16Data(byte i)
        {
            int getValue;
            if (receiveStr.Length > (4 * i + 4))
            {
                var data1 = Convert.ToInt32(receiveStr.Substring(4 * i, 2), 16);
                var data2 = Convert.ToInt32(receiveStr.Substring(4 * i + 2, 2), 16);
                getValue = data1 * 0x100 + data2;
                if (getValue >= 0x8000)
                {
                    getValue -= 0x10000;
                }
            }
            else
            {
                getValue = 0;
            }
            return getValue;
        }
        /// <summary>
        /// 类型转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="byteOrder"></param>
        /// <returns></returns>
        private float ByteArrayToFloat(ushort[] value, int byteOrder)
        {
            // Packs two registers as one IEEE single: order 0 takes value[0] as the high word,
            // order 1 takes value[1]. The bytes are built high first and reversed on little-endian
            // machines for BitConverter, so 0x3F80, 0x0000 with order 0 gives 1.0.
            byte[] buffer = null;
            switch (byteOrder)
            {
                case 0:
                    buffer = new byte[] { (byte)((value[0] >> 8) & 0xff), (byte)(value[0] & 0xff), (byte)((value[1] >> 8) & 0xff), (byte)(value[1] & 0xff) };
                    if (BitConverter.IsLittleEndian) Array.Reverse(buffer);
                    return BitConverter.ToSingle(buffer, 0);
                case 1:
                    buffer = new byte[] { (byte)((value[1] >> 8) & 0xff), (byte)(value[1] & 0xff), (byte)((value[0] >> 8) & 0xff), (byte)(value[0] & 0xff) };
                    if (BitConverter.IsLittleEndian) Array.Reverse(buffer);
                    return BitConverter.ToSingle(buffer, 0);
                default:
                    throw Thrower.Make("Invalid byte order {0}", byteOrder);
            }
        }

        /// <summary>
        /// Writes the value and then a code to register 89, 2 s apart on a pool task. Register 4:
        /// "-3" writes 3, then 5; "3" writes 3, then 4. Any other register: "0.25" writes 10000 +
        /// 2500 = 12500, then 1. The local SetData hides the field of the same name.
        /// </summary>
        private void set1000(string add, short addr, string sSetData, string Remark)
        {
            short iSetData89 = 0;
            short iSetData = 0;
            short SetData = 0;
            Task.Factory.StartNew(() =>
            {
                if (addr == 4)
                {
                    SetData = (short)(Convert.ToDouble(sSetData));
                    iSetData = Math.Abs(SetData);
                }
                else
                {
                    iSetData = (short)(10000 + Convert.ToDouble(sSetData) * 10000);
                }

                deviceShinebus.ModbusSend(add, 0x06, addr, (iSetData));
                Thread.Sleep(2000);
                if (addr == 4)
                {
                    if (Convert.ToDouble(SetData) < 0)
                    {
                        iSetData89 = 5;
                    }
                    else
                        iSetData89 = 4;
                }
                else
                    iSetData89 = 1;

                deviceShinebus.ModbusSend(add, 0x06, 89, (iSetData89));
            });

        }

        /// <summary>
        /// 03读取
        /// </summary>
        public string readResolveA02L(double ratio, string rcvd)
        {
            // Uses only the low byte of the first register: bytes 0x12 0x34 at ratio 1 give "52"
            // (0x34).
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data2;
            string strValue = (Convert.ToDouble(data) / ratio).ToString();
            return strValue;
        }

        /// <summary>
        /// 03读取
        /// </summary>
        public string readResolveA02H(double ratio, string rcvd)
        {
            // Uses only the high byte of the first register: bytes 0x12 0x34 at ratio 1 give "18"
            // (0x12).
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data = data1;
            string strValue = (Convert.ToDouble(data) / ratio).ToString();
            return strValue;
        }
        /// <summary>
        /// 03读取
        /// </summary>
        public string readResolveA02(double ratio, string rcvd)
        {
            // Whole register over ratio: 0x0100 at ratio 10 gives "25.6"; ratio 0 reports the raw
            // value.
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            string strValue = (Convert.ToDouble(data) / ratio).ToString();
            if (ratio == 0)
                strValue = Convert.ToDouble(data).ToString();
            return strValue;
        }

        public string readResolveA32(double ratio, string rcvd)
        {
            int jisuan;
            string strValue;
            // Joins two registers from receiveStr, at characters 6 to 9 and 14 to 17, high word
            // first: 0x0001 and 0x0002 give 65538, which is then divided by ratio, or reported raw
            // when ratio is 0.
            int data11 = Convert.ToInt32(receiveStr.Substring(6, 2), 16);
            int data12 = Convert.ToInt32(receiveStr.Substring(8, 2), 16);
            int data1 = data11 * 256 + data12;
            int data21 = Convert.ToInt32(receiveStr.Substring(14, 2), 16);
            int data22 = Convert.ToInt32(receiveStr.Substring(16, 2), 16);
            int data2 = data21 * 256 + data22;
            jisuan = data1 * 65536 + data2;
            strValue = (Convert.ToDouble(jisuan) / ratio).ToString();
            if (ratio == 0)
            {
                strValue = Convert.ToDouble(jisuan).ToString();
            }
            return strValue;
        }

        public string readResolveA(short addr, double ratio, string rcvd)
        {
            // Reads the first register as signed: 0xFFFF becomes -1 before dividing by ratio.
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            short signedData = (short)(data1 * 256 + data2);
            if (signedData < 0)
            {
                data = signedData;
            }
            if (data > 32768 && addr == 123)
            {
                data = data - 65536;
            }
            string strValue = (Convert.ToDouble(data) / ratio).ToString();
            // The digits after the decimal point decide the format: more than two, unless ratio
            // prints as 0.05, rounds to one place, so 100 over 3 gives "33.3".
            int index = strValue.IndexOf(".");
            if (index < 0)
            {
                index = strValue.Length;
            }
            int strlength = strValue.Length - index - 1;
            if (strlength > 2 && ratio.ToString() != "0.05")
            {
                strValue = (Convert.ToDouble(data) / ratio).ToString("#0.0");
            }
            // Ratios 20 and 50 print whole numbers: 147 / 20 = 7.35 gives "7".
            if (ratio == 20 || ratio == 50)
            {
                strValue = (Convert.ToDouble(data) / ratio).ToString("#0");
            }
            // Ratio 2000 prints the reciprocal 2000 / data, so 40 gives "50", the inverse of
            // SetSingleData's AO write.
            if (ratio == 2000)
            {
                strValue = (ratio / Convert.ToDouble(data)).ToString("#0");

            }
            return strValue;
        }
        /// <summary>
        /// 03读取
        /// </summary>
        public string readResolveSingle(string rcvd, int num)
        {
            // Takes one hex digit at 6 + num; with num 0 that is the high four bits of the first
            // data byte, so "A" gives "10".
            num = num + 6;
            int data1 = Convert.ToInt32(rcvd.Substring(num, 1), 16);
            string strValue = Convert.ToDouble(data1).ToString();
            return strValue;
        }
        /// <summary>
        /// Set by SetiBit so ResolveSingleData follows the read with a write-back;
        /// ReadSingleRegisterData and SetSingleData clear it.
        /// </summary>
        bool bread = false;
        /// <summary>
        /// Value text of the last write; SetdataAdd01 parses it as a bit value and
        /// ResolveSingleSetText reports it.
        /// </summary>
        string SetData = "";
        public void SetiBit(string add, int iBit, bool bRead, string sSetData)
        {
            // Starts a bit write by reading register 1 with 0x03; the stored fields route the
            // reply through ResolveSingleData's DO branch into SetdataAdd01, with iBit held in
            // Ratio.
            deviceShinebus.reSingleOrMore = true;
            bread = true;
            Add = add;
            FuntionCode = 0x03;
            Addr = 0x001;
            Ratio = iBit;
            ReadResolveType = ReadType.DO;
            SetData = sSetData;
            deviceShinebus.ModbusSend(add, 0x03, 0x001, 0x01);
        }
        /// <summary>
        /// 03读取
        /// </summary>
        public string readResolveBite(int iBit, string rcvd)
        {
            // Bit iBit of the first register: 0x0005 gives "1" for bit 2 and "0" for bit 1.
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            int bitValue = (data >> iBit) & 1;
            string strValue = bitValue.ToString();
            return strValue;
        }

        /// <summary>
        /// 03读取
        /// </summary>
        public string readResolve1000(short iAddr, string rcvd)
        {
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            string strValue = "";
            // Register 5 undoes set1000's offset: 12500 gives (12500 - 10000) / 10000 = 0.25.
            // Register 4 is reported raw; any other register returns an empty string.
            if (iAddr == 5)
            {
                strValue = ((Convert.ToDouble(data) - 10000) / 10000).ToString();
            }
            else if (iAddr == 4)
            {
                strValue = Convert.ToDouble(data).ToString();
            }
            return strValue;
        }

        private string NegativeToHexString(long iNumber, int length)
        {
            // For a negative number returns its two's complement as binary digits: the magnitude
            // padded to 16 digits (length 2) or 8, each digit inverted, plus one. -1 with length 1
            // goes "00000001", "11111110", then "11111111". Zero and positive numbers return an
            // empty string.
            string s = string.Empty;
            if (iNumber < 0)
            {

                iNumber = -iNumber;
                char[] iArr;
                string iStr = string.Empty;
                if (length == 2)
                {
                    iArr = Convert.ToString(iNumber, 2).Trim().PadLeft(16, '0').ToArray();
                }
                else
                {
                    iArr = Convert.ToString(iNumber, 2).Trim().PadLeft(8, '0').ToArray();
                }
                foreach (char bit in iArr)
                {
                    if (Convert.ToInt64(bit) == 48)
                    {
                        iStr += "1";
                    }
                    else
                    {
                        iStr += "0";
                    }
                }
                long iBit = Convert.ToInt64(iStr, 2) + 1;
                s = Convert.ToString(iBit, 2).ToUpper();
            }
            return s;
        }
        /// <summary>
        /// 设值
        /// </summary>
        /// <param name="data">原值</param>
        /// <param name="n">'修改点</param>
        /// <param name="dataset">'0/1</param>
        /// <returns></returns>
        public int setBit(int data, int n, int dataset)
        {
            // Splits data into bits 0 to 15, replaces bit n with dataset and rebuilds: 0x0005 with
            // n 1 and dataset 1 gives 7. Bits above 15 are dropped, and an n outside 0 to 15
            // throws.
            int setvalue = 0;
            bool[] b = new bool[16];
            int[] d = new int[16];
            for (int i = 0; i < 16; i++)
            {
                d[i] = (data >> i) & 1;
            }
            d[n] = dataset;
            for (int i = 0; i < 16; i++)
            {
                setvalue += (d[i] << i)&0xffff;
            }
            return setvalue;
        }

        #region ==============三字节===============
        /// <summary>
        /// 03读取 time
        /// </summary>
        public int gethigh4(string rcvd, int num)
        {

            // Upper four bits of byte num of HelperConvert.ToBytes applied to the first register's
            // value.
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            byte[] bDatas = HelperConvert.ToBytes(data);
            int iData = (bDatas[num] & 0xf0) >> 4;
            return iData;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="rcvd"></param>
        /// <returns></returns>
        public string readStr(string rcvd)
        {
            // Turns the two bytes of the first register into two characters through
            // HelperConvert.Chr, high byte first.
            string first = rcvd.Substring(6, 2);
            string second = rcvd.Substring(8, 2);
            string st = (HelperConvert.Chr(Convert.ToInt32(first, 16)) + HelperConvert.Chr(Convert.ToInt32(second, 16)));
            return st;
        }

        /// <summary>
        /// 03读取
        /// </summary>
        public string gethigh5(string rcvd, int num)
        {

            // Masks the upper four bits of byte num and shifts by five, leaving that byte's top
            // three bits, then decodes the bytes of that number with Encoding.Default and strips
            // NUL characters.
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            byte[] bDatas = HelperConvert.ToBytes(data);
            int iData = (bDatas[num] & 0xf0) >> 5;
            string strValue = Encoding.Default.GetString(HelperConvert.ToBytes(iData)).Replace("\0", "");
            return strValue;
        }

        /// <summary>
        /// 03读取
        /// </summary>
        public int getLow4(string rcvd, int num)
        {
            // Lower four bits of byte num of the same byte array gethigh4 uses.
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            byte[] bDatas = HelperConvert.ToBytes(data);
            int iData = bDatas[num] & 0x0f;
            return iData;
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="iAddr"></param>
        /// <param name="add"></param>
        /// <param name="sSetData"></param>
        public void setMinus1000(short iAddr, string add, string sSetData)
        {
            // Writes 10000 minus the value times 10000: "0.25" sends 7500.
            deviceShinebus.ModbusSend(add, 0x06, iAddr, (short)(10000 - Convert.ToDouble(sSetData) * 10000));
        }

        /// <summary>
        /// 电能寄存器输出
        /// </summary>
        /// <param name="iAddr">7147为MSB高字寄存器，7148为LSB低字寄存器</param>
        /// <param name="add"></param>
        /// <param name="sSetData"></param>
        public void setElectricalEnergy(short iAddr, string add, string sSetData)
        {
            // The energy is scaled by 10: 7147 takes the quotient by 65536, the fraction dropped,
            // 7148 the remainder. For example, 131072 sends 20 and 0. Values of about 214 million
            // or more overflow the short.
            double energy = Convert.ToDouble(sSetData) * 10;
            deviceShinebus.ModbusSend(add, 0x06, iAddr, iAddr == 7148 ? (short)(long)(energy % 65536) : (short)(energy / 65536));

        }
        /// <summary>
        /// 电能寄存器解析
        /// </summary>
        /// <param name="ratio">乘数10即/0.1</param>
        public string readElectricalEnergy(double ratio, string rcvd)
        {
            int data1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int data2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int data = data1 * 256 + data2;
            // The single register is taken as the high word of the energy: 20 at ratio 10 gives 20
            // / 10 * 65536 = 131072, matching setElectricalEnergy's example.
            string strValue = (Convert.ToDouble(data) / ratio * 65536).ToString();
            return strValue;
        }
        /// <summary>
        /// 设定值
        /// </summary>
        /// <param name="add"></param>
        /// <param name="sSetData"></param>
        public void setplus1000(short iAddr, string add, string sSetData)
        {
            // Same encoding as set1000 uses for registers other than 4: "0.25" sends 12500,
            // without the register-89 write.
            deviceShinebus.ModbusSend(add, 0x06, iAddr, (short)(10000 + Convert.ToDouble(sSetData) * 10000));
        }

        /// <summary>
        /// modbus03读取，05设置UTINY TIME
        /// </summary>
        /// <param name="add"></param>
        /// <param name="iAddr"></param>
        /// <param name="bRead"></param>
        /// <param name="sSetData"></param>
        public void setTime(string add, short iAddr, bool bRead, string sSetData)
        {
            try
            {
                // With bRead true the method polls: up to five tries, each sending 0x03 for six
                // registers from iAddr, waiting 1 s and reading RecvDataText.
                if (bRead)
                {
                    for (int i = 0; i <= 4; i++)
                    {
                        deviceShinebus.ModbusSend(add, 0x03, iAddr, 0x06);
                        Thread.Sleep(1000);
                        string strValue = deviceShinebus.RecvDataText;
                        // 34 hex characters are 17 bytes: slave, function, byte count, twelve data
                        // bytes and the CRC; a reply of any other length is skipped without a
                        // report.
                        if (strValue != null && (strValue.Length == 34))
                        {
                            string a = strValue.Substring(2, 2);
                            // Function 83, 84 or 86 is a function code with its high bit set, a
                            // Modbus exception reply; it is reported as a failure and the loop
                            // tries again.
                            if (a != "86" && a != "83" && a != "84")
                            {
                                string year = Convert.ToInt32(strValue.Substring(6, 4), 16).ToString();
                                string months = Convert.ToInt32(strValue.Substring(10, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(strValue.Substring(10, 4), 16).ToString() : Convert.ToInt32(strValue.Substring(10, 4), 16).ToString();
                                string daytime = Convert.ToInt32(strValue.Substring(14, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(strValue.Substring(14, 4), 16).ToString() : Convert.ToInt32(strValue.Substring(14, 4), 16).ToString();
                                string hour = Convert.ToInt32(strValue.Substring(18, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(strValue.Substring(18, 4), 16).ToString() : Convert.ToInt32(strValue.Substring(18, 4), 16).ToString();
                                string minute = Convert.ToInt32(strValue.Substring(22, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(strValue.Substring(22, 4), 16).ToString() : Convert.ToInt32(strValue.Substring(22, 4), 16).ToString();
                                string second = Convert.ToInt32(strValue.Substring(26, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(strValue.Substring(26, 4), 16).ToString() : Convert.ToInt32(strValue.Substring(26, 4), 16).ToString();

                                SenderModel modle = new SenderModel()
                                {
                                    Name = iAddr.ToString(),
                                    Flag = "Read succeed",
                                    Content = year + "-" + months + "-" + daytime + " " + hour + ":" + minute + ":" + second,
                                    State = SenderState.已成功
                                };
                                OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
                                break;
                            }
                            else
                            {
                                SenderModel modle = new SenderModel()
                                {
                                    Name = iAddr.ToString(),
                                    Flag = "Read Unsucceed",
                                    Content = "",
                                    State = SenderState.发送失败
                                };
                                OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
                            }


                        }
                        // A failed fifth try raises a final failure as well, so an exception reply
                        // on the last try gives two failure reports.
                        if (i == 4)
                        {
                            SenderModel modle = new SenderModel()
                            {
                                Name = iAddr.ToString(),
                                Flag = "Read Unsucceed",
                                Content = "",
                                State = SenderState.发送失败
                            };
                            OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
                        }
                    }
                }
                else
                {
                    SetData = sSetData;
                    string[] slideTime;
                    // Text containing '-' is split on '-', ' ' and ':'; any other text on '.'.
                    if (sSetData.Contains("-"))
                    {
                        slideTime = sSetData.Trim().Split('-', ' ', ':');
                    }
                    else
                    {
                        slideTime = sSetData.Trim().Split('.');
                    }

                    if (iAddr == 181 || iAddr == 195)
                    {
                        for (int j = 0; j <= 4; j++)
                        {
                            int data1 = Convert.ToInt32(slideTime[0]);
                            int data2 = Convert.ToInt32(slideTime[1]);
                            int data = data1 * 256 + data2;
                            deviceShinebus.ModbusSend(add, 0x06, iAddr, (short)(Convert.ToDouble(data)));
                            // Waits 150 ms before reading the reply text; the second register is
                            // written only when the first reply is not an exception.
                            Thread.Sleep(150);
                            string strValue = deviceShinebus.RecvDataText;
                            if (strValue != null)
                            {
                                string a = strValue.Substring(2, 2);
                                if (a != "86" && a != "83" && a != "84")
                                {
                                    int data11 = Convert.ToInt32(slideTime[2]);
                                    int data22 = Convert.ToInt32(slideTime[3]);
                                    int datas = data11 * 256 + data22;
                                    deviceShinebus.ModbusSend(add, 0x06, (short)(iAddr + 1), (short)(Convert.ToDouble(datas)));
                                    Thread.Sleep(150);
                                    string strValue2 = deviceShinebus.RecvDataText;
                                    if (strValue2 != null)
                                    {
                                        string a2 = strValue2.Substring(2, 2);
                                        if (a2 != "86" && a2 != "83" && a2 != "84")
                                        {
                                            SenderModel modle = new SenderModel()
                                            {
                                                Name = iAddr.ToString(),
                                                Flag = "Set succeed",
                                                Content = sSetData,
                                                State = SenderState.已成功
                                            };
                                            OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
                                            break;
                                        }
                                    }
                                }
                            }
                            // Five tries without two accepted replies end in "Set Unsucceed".
                            if (j == 4)
                            {
                                SenderModel modle = new SenderModel()
                                {
                                    Name = iAddr.ToString(),
                                    Flag = "Set Unsucceed",
                                    Content = "",
                                    State = SenderState.发送失败
                                };
                                OnReseiveModel?.Invoke(this, new SendEventArgs(modle));
                                break;
                            }
                        }
                    }
                    else
                    {
                        SetData = sSetData;
                        short dataArray = 0;
                        List<short> value = new List<short>();
                        byte[] arrayData;
                        for (int i = 0; i < slideTime.Length; i++)
                        {
                            // For register 45 the first part contributes only its characters 2 and
                            // 3, so "1234" gives 34; every other part goes through
                            // TwoHexCharsToByte, is printed as two hex digits, and that text is
                            // read as a decimal number.
                            if (i == 0 && iAddr == 45)
                            {
                                dataArray = (short)Convert.ToInt32(slideTime[i].Substring(2, 2));
                            }
                            else
                                dataArray = (short)Convert.ToInt32(HelperConvert.TwoHexCharsToByte(slideTime[i]).ToString("x2"));
                            value.Add(dataArray);
                        }
                        // All parts go out as one 0x10 frame from iAddr, with add parsed as the
                        // slave number; this path waits for no reply and raises no model.
                        arrayData = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(add), iAddr, value);
                        deviceShinebus.SendDataMethod(arrayData);
                    }
                }
            }
            catch (Exception err)
            {
                DuiHelperLog.WriteErrorLog(err);
            }
        }
        #region ==========接收========
        /// <summary>
        /// modbus03读取寄存器块，返回字节字符串列表
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="firstadd"></param>
        public List<string> ReadDataToString(string addr, short firstadd)
        {
            try
            {
                // Synchronous block read: the listed start registers fetch 45 registers with up to
                // four tries, any other start fetches 120 registers with up to seven, each try
                // waiting 1 s before reading RecvDataText.
                deviceShinebus.reSingleOrMore = false;
                receiveStr = "";
                List<string> rList = new List<string>();

                switch (firstadd)
                {
                    case 45:
                    case 181:
                    case 195:
                    case 310:
                    case 0:
                    case 604:
                    case 360:
                    case 3016:
                    case 541:
                    case 542:
                        for (int i = 0; i < 4; i++)
                        {
                            deviceShinebus.ModbusSend(addr, 0x03, firstadd, 45);
                            Thread.Sleep(1000);
                            string strValue = deviceShinebus.RecvDataText;
                            // 190 hex characters are 95 bytes: 3 header, 90 data, 2 CRC.
                            if (strValue != null && (strValue.Length == 190))
                            {
                                // deviceShinebus.crcHL works over everything before the last four
                                // characters, and its two parts are compared with those
                                // characters, ignoring case.
                                string receviceStr = strValue.Substring(0, 186);
                                byte[] bb = CRCHelper.strToHexByte(receviceStr);
                                string[] crc = deviceShinebus.crcHL(bb);
                                string receCrc = strValue.Substring(186, 4);
                                if (strValue != null && receCrc.Trim().ToUpper() == (crc[0] + crc[1]).Trim().ToUpper())
                                {
                                    string a = strValue.Substring(2, 2);
                                    if (a != "86" && a != "83" && a != "84")
                                    {
                                        // Dropping six characters removes slave, function and byte
                                        // count; receiveStr then holds only the data and CRC.
                                        receiveStr = strValue.Remove(0, 6);
                                        // One entry per data byte, two hex characters each, so 45
                                        // registers give 90 strings.
                                        for (int j = 0; j < (90); j++)
                                        {
                                            Debug.WriteLine(getInt16Data(Byte.Parse(j.ToString())).ToString() + string.Format("_________{0}", (firstadd + j).ToString()));
                                            rList.Add(receiveStr.Substring(j * 2, 2));
                                        }
                                        break;
                                    }

                                }
                            }
                        }
                        break;
                    default:
                        for (int i = 0; i < 7; i++)
                        {
                            deviceShinebus.ModbusSend(addr, 0x03, firstadd, 120);
                            Thread.Sleep(1000);
                            string strValue = deviceShinebus.RecvDataText;
                            // 490 characters are 245 bytes: 3 header, 240 data for 120 registers,
                            // 2 CRC.
                            if (strValue != null && (strValue.Length == 490))
                            {
                                string receviceStr = strValue.Substring(0, 486);
                                byte[] bb = CRCHelper.strToHexByte(receviceStr);
                                string[] crc = deviceShinebus.crcHL(bb);
                                string receCrc = strValue.Substring(486, 4);
                                if (strValue != null && receCrc.Trim().ToUpper() == (crc[0] + crc[1]).Trim().ToUpper())
                                {
                                    string a = strValue.Substring(2, 2);
                                    if (a != "86" && a != "83" && a != "84")
                                    {
                                        receiveStr = strValue.Remove(0, 6);
                                        for (int j = 0; j < (8 + 232); j++)
                                        {
                                            Debug.WriteLine(getInt16Data(Byte.Parse(j.ToString())).ToString() + string.Format("_________{0}", (firstadd + j).ToString()));
                                            rList.Add(receiveStr.Substring(j * 2, 2));
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                }
                // When every try fails the list comes back empty, not as an error.
                return rList;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region 功能代码:字节内流程
        /// <summary>
        /// CheckSum构建器
        /// </summary>
        private class CheckSum
        {
            // 16位CheckSum产生器
            public static byte[] CRC16(byte[] data)
            {
                // Modbus CRC-16: start at 0xFFFF, XOR each byte in, then shift right eight times,
                // XORing 0xA001 whenever the bit shifted out is 1.
                int len = data.Length;
                if (len > 0)
                {
                    ushort crc = 0xFFFF;

                    for (int i = 0; i < len; i++)
                    {
                        crc = (ushort)(crc ^ (data[i]));
                        for (int j = 0; j < 8; j++)
                        {
                            crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                        }
                    }
                    byte hi = (byte)((crc & 0xFF00) >> 8);  //高位置
                    byte lo = (byte)(crc & 0x00FF);         //低位置

                    // On little-endian machines the low byte comes first, the order Modbus RTU
                    // sends the CRC in; empty input returns two zero bytes.
                    return BitConverter.IsLittleEndian ? new byte[] { lo, hi } : new byte[] { hi, lo };
                }
                return new byte[2];
            }

            /// <summary>
            /// Same computation over a byte list, used while a frame is still being built.
            /// </summary>
            public static byte[] CRC16(List<byte> data)
            {
                int len = data.Count;
                if (len > 0)
                {
                    ushort crc = 0xFFFF;

                    for (int i = 0; i < len; i++)
                    {
                        crc = (ushort)(crc ^ (data[i]));
                        for (int j = 0; j < 8; j++)
                        {
                            crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                        }
                    }
                    byte hi = (byte)((crc & 0xFF00) >> 8);  //高位置
                    byte lo = (byte)(crc & 0x00FF);         //低位置

                    return BitConverter.IsLittleEndian ? new byte[] { lo, hi } : new byte[] { hi, lo };
                }
                return new byte[2];
            }
        }

        /// <summary>
        /// 信息产生器
        /// </summary>
        internal class MessageGenerationModule
        {
            /// <summary>
            /// 信息生成模块
            /// </summary>
            /// <param name="slaveStation"></param>
            /// <param name="mode"></param>
            /// <param name="startAdr"></param>
            /// <param name="length"></param>
            /// <returns></returns>
            public static byte[] MessageGeneration(int slaveStation, ReadMode mode, short startAdr, short length)
            {
                // Only forwards to GetReadMessage.
                return GetReadMessage(slaveStation, mode, startAdr, length);
            }


            /// <summary>
            /// 读取信息
            /// </summary>
            /// <param name="slaveStation"></param>
            /// <param name="mode"></param>
            /// <param name="startAdr"></param>
            /// <param name="length"></param>
            /// <returns></returns>
            static byte[] GetReadMessage(int slaveStation, ReadMode mode, short startAdr, short length)
            {
                // Slave, (byte)mode as function, then start and count as big-endian words and the
                // CRC: slave 1, 0x03, start 0, count 10 gives 01 03 00 00 00 0A and two CRC bytes.
                List<byte> messgae = new List<byte>();
                messgae.Add((byte)slaveStation); // 从机号
                messgae.Add((byte)mode); // 读取模式
                // Byte转换
                byte[] temp;
                temp = BitConverter.GetBytes(startAdr); // 起始寄存器地址
                byte[] tempLength;
                tempLength = BitConverter.GetBytes(length); // 读取地址数目
                // GetBytes follows the machine's byte order; reversing on little-endian machines
                // puts the high byte first, as Modbus sends it.
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(temp);
                    Array.Reverse(tempLength);
                }
                messgae.AddRange(temp);
                messgae.AddRange(tempLength);
                messgae.AddRange(CheckSum.CRC16(messgae));

                return messgae.ToArray();
            }

            static byte[] GetSingleBoolWriteMessage(int slaveStation, short startAdr, bool value)
            {
                // Function 0x05 frame: the coil is on when the value word is 0xFF00 and off when
                // it is 0x0000.
                List<byte> messgae = new List<byte>();
                messgae.Add((byte)slaveStation); // 从机号
                messgae.Add(0x05); // 读取模式
                // Byte转换
                byte[] temp = BitConverter.GetBytes(startAdr);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(temp);
                }
                messgae.Add(temp[0]);
                messgae.Add(temp[1]);
                messgae.Add((byte)(value ? 0xFF : 0x00));
                messgae.Add(0x00);
                var arr = messgae.ToArray();
                return arr.Concat(CheckSum.CRC16(messgae)).ToArray();
            }

            public static byte[] GetSingleDataWriteMessage(int slaveStation, short startAdr, short value)
            {
                // Function 0x06 frame: slave, function, register and value, both big-endian, then
                // the CRC; a value of -1 goes out as FF FF.
                byte _SlaveStation = (byte)slaveStation; // 从机号
                byte _Mode = 0x06; // 读取模式
                byte[] _startAdr = BitConverter.GetBytes(startAdr);
                byte[] _value = BitConverter.GetBytes(value);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(_startAdr);
                    Array.Reverse(_value);
                }
                byte[] _temp = new byte[] { _SlaveStation, _Mode };
                _temp = _temp.Concat(_startAdr.Concat(_value)).ToArray();
                return _temp.Concat(CheckSum.CRC16(_temp)).ToArray();
            }

            public static byte[] GetArrayBoolWriteMessage(int slaveStation, short startAdr, IEnumerable<bool> value)
            {
                // Function 0x0F frame: start, coil count, byte count, then eight coils per byte.
                List<byte> messgae = new List<byte>();
                messgae.Add((byte)slaveStation); // 从机号
                messgae.Add(0x0f); // 读取模式
                // Byte转换
                byte[] temp1 = BitConverter.GetBytes(startAdr);
                byte[] temp2 = BitConverter.GetBytes(Convert.ToInt16(value.Count()));
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(temp1);
                    Array.Reverse(temp2);
                }
                messgae.Add(temp1[0]);
                messgae.Add(temp1[1]);
                messgae.Add(temp2[0]);
                messgae.Add(temp2[1]);
                List<byte> contents = new List<byte>();
                for (int i = 0; i < value.Count(); i += 8)
                {
                    List<bool> content = value.Skip(i).Take(8).ToList();
                    // A last group shorter than eight takes the remainder of the count, so 10
                    // values give one full byte and one byte of two coils.
                    if (content.Count != 8)
                    {
                        int tempCount = value.Count() % 8;
                        content = value.Skip(i).Take(tempCount).ToList();
                    }
                    // 转换为Byte数组，高位在前 + 反向；
                    byte data = GetBitArray(content);
                    contents.Add(data);
                }
                byte length = (byte)contents.Count;
                messgae.Add(length);
                messgae.AddRange(contents);
                var arr = messgae.ToArray();
                return arr.Concat(CheckSum.CRC16(messgae)).ToArray();
            }

            public static byte[] GetArrayDataWriteMessage(int slaveStation, short startAdr, IEnumerable<short> value)
            {
                // Function 0x10 frame: start, register count, byte count, then each value
                // big-endian. Slave 1, start 45, values 1 and 2 give 01 10 00 2D 00 02 04 00 01 00
                // 02 and the CRC.
                List<byte> messgae = new List<byte>();
                messgae.Add((byte)slaveStation); // 从机号
                messgae.Add(0x10); // 读取模式
                // Byte转换
                byte[] temp1 = BitConverter.GetBytes(startAdr);
                byte[] temp2 = BitConverter.GetBytes(Convert.ToInt16(value.Count()));
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(temp1);
                    Array.Reverse(temp2);
                }
                messgae.AddRange(temp1);
                messgae.AddRange(temp2);
                List<byte> contents = new List<byte>();
                foreach (var data in value)
                {
                    byte[] temp = BitConverter.GetBytes(data);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(temp);
                    }
                    contents.AddRange(temp);
                }
                // The byte count is twice the value count and must fit in a byte, so more than 127
                // values throws.
                byte length = Convert.ToByte(contents.Count);
                messgae.Add(length);
                messgae.AddRange(contents);
                var arr = messgae.ToArray();
                return arr.Concat(CheckSum.CRC16(messgae)).ToArray();
            }

            static byte GetBitArray(IEnumerable<bool> data)
            {
                data.Reverse();
                // The first bool becomes bit 0, the next bit 1, and so on: true, false, true gives
                // 0x05.
                byte value = 0;
                int temp = 0;
                foreach (bool bit in data)
                {
                    if (bit)
                        value |= (byte)((1 << temp));
                    temp++;
                }
                return value;
            }
        }

        #endregion
    }
}
