/*
 * Receives UDP frames through a UDP_Server, checks them and hands them on, and sends frames
 * through the same server. The PacketReceived handler only stamps and queues each datagram. A
 * background consumer thread drains the queue, checks framing and CRC in RecPack and RecCheck, and
 * for each valid frame logs it, registers the sender as an online device, runs public command
 * handling, raises OnReciveDataEvent and forwards the frame to the transmit sockets. Start
 * launches a supervisor thread that creates or reuses the server and keeps restarting it, and the
 * consumer starts once the socket runs. Both loops run while isStart is set; Stop clears it.
 */
using DuiHelpers;
using DuiHelpers.Extensions;
using DuiHelpers.MVVM;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.Core.Interface;
using Obvalio.Core.Protocol;
using Obvalio.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Obvalio.Service
{
    public class Communication : ICommunication
    {
        /// <summary>
        /// Resolved from the IOC container on the first valid frame; while it is null the
        /// consumer's idle offline scan is skipped.
        /// </summary>
        private IOnlineDriveInfoList onlineDriveInfoList;
        /// <summary>
        /// 服务标识
        /// </summary>
        private string serviceid = "1";

        /// <summary>
        /// 监听类
        /// </summary>
        private UDP_Server _Server = null;
        /// <summary>
        /// CreateCommunication registers its server only under serviceid, so a Send or Stop given
        /// any other serverid finds nothing and does nothing.
        /// </summary>
        private Dictionary<string, UDP_Server> ServerDic = new Dictionary<string, UDP_Server>();
        /// <summary>
        /// Set by Start(ModulesType) and used by the consumer as the key into
        /// Core.Service.DicOnlineDriveInfo, so that map holds one device per module type: the
        /// sender of the latest valid frame.
        /// </summary>
        public ModulesType ModuleType { get; private set; }

        public byte[] FIFOBuff;
        public string LocalIP { get; set; }

        public int LocalPort { get; set; }


        /// <summary>
        /// Set true once the socket reports running and false by Stop; the same value is passed to
        /// OnListened.
        /// </summary>
        public bool IsListened { get; set; }
        /// <summary>
        /// 标记当前是否是在线监控状态
        /// </summary>
        public bool IsOnline { get; set; }

        //自动接收数据中心
        public event Action<ICommunication, IPEndPoint, DateTime, byte[]> OnReciveDataEvent;

        //自动发送数据中心
        public event Action<ICommunication, IPEndPoint, DateTime, byte[], string> OnReciveErrorEvent;
        /// <summary>
        /// Raised on a thread-pool task after each send the server reports.
        /// </summary>
        public event Action<ICommunication, IPEndPoint, DateTime, byte[]> OnSendDataEvent;

        public event Action<Boolean> OnListened;

        public event Action<String> OnListenFailded;

        /// <summary>
        /// Created and initialised by the first private Start; until then AddLogSQL writes nothing.
        /// </summary>
        private Core.Interface.ICommunicationLog communicationLog = null;


        /// <summary>
        /// Handler for UDP_Server.PacketReceived: it only stamps the datagram with its arrival time
        /// and queues it, so the socket callback does not wait on parsing, logging or subscribers;
        /// count is not used and data is queued as received.
        /// </summary>
        private void OnReciveDataFirstProcess(string serverID, IPEndPoint remoteEP, byte[] data, int count)
        {
            try
            {
                //既然是接收数据,那么对方肯定在线
                IsOnline = true;
                ComStyle comStyle = new ComStyle();
                comStyle.RecTime = System.DateTime.Now;
                comStyle.RemoteEP = remoteEP;
                comStyle.Data = data;
                // The ConcurrentQueue lets this callback enqueue while threadRec dequeues, without
                // a lock.
                DataQueue.Enqueue(comStyle);
            }
            catch(Exception ex)
            {
                DuiHelperMessage.DisplayException(ex);
            }
        }

        /// <summary>
        /// Expected scroll code of the next data frame, shared by every Communication instance
        /// through RecCheck under RecScrollCodeLock; 0 means no value is expected yet, so the next
        /// frame's code is adopted.
        /// </summary>
        public static int RecScrollCode = 0;
        public static Queue<byte[]> WaitingData = new Queue<byte[]>();

        ConcurrentQueue<ComStyle> DataQueue = new ConcurrentQueue<ComStyle>();

        /// <summary>
        /// 是否已启动
        /// </summary>
        public bool isStart =false;
        /// <summary>
        /// Consumer loop for DataQueue. It runs until isStart is cleared and is started by
        /// CreateCommunication.
        /// </summary>
        private void OnReciveDataFirstProcess()
        {
            try
            {
                // Ends when Stop clears isStart; a frame already taken is finished first, and
                // frames still queued stay in DataQueue.
                while (isStart)
                {
                    try
                    {
                        if (DataQueue.TryDequeue(out var data))
                        {
                            // RecPack returns true only for data frames that pass framing and CRC.
                            // Answer frames (command 0x0A) are dispatched inside RecPack and
                            // return false, so they skip the logging, registration and forwarding
                            // below. Rejected frames are reported through OnReciveErrorEvent.
                            if (RecPack(data))
                            {
                                // Each step has its own try block, so a failure in logging,
                                // command handling, a subscriber or forwarding does not stop the
                                // later steps or the loop.
                                try
                                {
                                    //添加数据日志
                                    AddLogSQL("R", data.Data);

                                }
                                catch(Exception ex)
                                {
                                    DuiHelperMessage.DisplayException(ex);
                                }
                                try
                                {
                                    string key = data.RemoteEP.ToString();
                                    if (onlineDriveInfoList == null)
                                    {
                                        onlineDriveInfoList = DuiHelpers.IOC.Default.GetService<IOnlineDriveInfoList>();
                                    }
                                    // 增加到上线列表名单中
                                    OnlineDriveInfo onlineDriveInfo = onlineDriveInfoList.AddDrive(data.RemoteEP);
                                    //设备在线
                                    lock (Core.Service.DicOnlineDriveInfo)
                                    {
                                        // Under the lock the entry for this module type is
                                        // overwritten with the latest sender and its LastTime
                                        // refreshed; the idle scan below compares that time with
                                        // the 5 s limit.
                                        if (Core.Service.DicOnlineDriveInfo.ContainsKey(ModuleType))
                                        {
                                            Core.Service.DicOnlineDriveInfo[ModuleType] = onlineDriveInfo;
                                        }
                                        else
                                        {
                                            Core.Service.DicOnlineDriveInfo.Add(ModuleType, onlineDriveInfo);
                                        }

                                        //刷新设备在线时间
                                        onlineDriveInfo.LastTime = System.DateTime.Now;
                                    }

                                    //公共指令数据处理,返回应答命令
                                    try
                                    {
                                        // Shared command handling and any reply for this device
                                        // run before subscribers see the frame.
                                        PublicCommandRec.PublicCommandProcess(onlineDriveInfo, data.Data);

                                    }
                                    catch (Exception ex)
                                    {
                                        DuiHelperMessage.DisplayException(ex);
                                    }

                                    //数据接收中心
                                    try
                                    {
                                        OnReciveDataEvent?.Invoke(this, data.RemoteEP, data.RecTime, data.Data);
                                    }
                                    catch (Exception ex)
                                    {
                                        DuiHelperMessage.DisplayException(ex);
                                    }

                                    //是否对外转发
                                    try
                                    {
                                        // Copies the frame to every socket in dicUdpClient;
                                        // nothing is sent when the dictionary is empty.
                                        TransmitData(data.Data);

                                    }
                                    catch (Exception ex)
                                    {
                                        DuiHelperMessage.DisplayException(ex);

                                    }
                                }
                                catch (Exception ex)
                                {
                                    DuiHelperMessage.DisplayException(ex);
                                }
                            }

                        }
                        else
                        {
                            //可能会调用onlineDriveInfoList为空
                            try
                            {
                                //当队列中没有数据时
                                if (onlineDriveInfoList != null && onlineDriveInfoList.OnlineDevices.Count > 0)
                                {

                                    //有设备在线信息离线事件
                                    foreach (var c in onlineDriveInfoList.OnlineDevices)
                                    {
                                        //5s未上线即判断为离线
                                        if ((System.DateTime.Now - c.LastTime).TotalSeconds > 5)
                                        {
                                            // For example, a device last heard 5.2 s ago is marked
                                            // offline and one heard 4.8 s ago online. The scan
                                            // runs only on passes where the queue is empty, so
                                            // under continuous traffic the flags are not
                                            // refreshed.
                                            c.IsOnline = false;
                                        }
                                        else
                                            c.IsOnline = true;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                 
                            }

                            // Idle wait; a frame queued meanwhile, or a cleared isStart, is
                            // noticed only after it.
                            Thread.Sleep(200);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Waiting 500 ms after an unexpected error keeps a repeating failure from
                        // spinning the loop.
                        Thread.Sleep(500);
                        DuiHelperMessage.DisplayException(ex);
                    }
                }

            }
            catch (Exception ex)
            {
                DuiHelperMessage.DisplayException(ex);
            }
        }



        private void _Server_PacketSend(string serverid, IPEndPoint remoteEP, byte[] data, int count)
        {
            // The time is taken before the task is queued, so the event reports when the send
            // happened rather than when the handler ran.
            DateTime sendTime = System.DateTime.Now;
            if (ServerDic.ContainsKey(serverid))
            {
                UDP_Server _Server = ServerDic[serverid];
                //可用于屏幕显示数据
                if (OnSendDataEvent != null)
                {
                    // Handlers run on a thread-pool task, so they may overlap or run out of order
                    // with other sends; the endpoint passed is the server's Bindings (the
                    // listening endpoint), not remoteEP.
                    Task.Factory.StartNew(() => { OnSendDataEvent(this, _Server.Bindings, sendTime, data); });
                }
            }
        }

        /// <summary>
        /// 此方法往往需要有一个routine循环来不停发送数据
        /// 这个发送可以是设备属性的结构体或者其他地方直接调用的静态方法,确保不会被锁
        /// </summary>
        /// <param name="communication"></param>
        /// <param name="remoteEP"></param>
        /// <param name="data"></param>
        public void Send(ICommunication communication, IPEndPoint remoteEP, byte[] data)
        {
            // The communication argument is ignored; every call goes to the server registered
            // under serviceid.
            this.Send(serviceid, remoteEP, data);
        }

        public void Send(string serverid, IPEndPoint remoteEP, byte[] data)
        {          
            // The send is skipped without error when the server is missing or not running; only
            // frames handed to SendPacket are logged as "S".
            if (ServerDic.ContainsKey(serverid))
            {
                UDP_Server _Server = ServerDic[serverid];
                if (_Server.IsRunning)
                {
                    _Server.SendPacket(remoteEP, data);
                    AddLogSQL("S", data);
                }
            }
        }


        public void Start(ModulesType moduleType)
        {
            // ModuleType is stored even when no endpoint is configured. The listener starts only
            // when LocalIP is set and LocalPort is positive, and IPAddress.Parse throws for text
            // that is not an IP address.
            this.ModuleType = moduleType;

            if (!string.IsNullOrEmpty(LocalIP) && LocalPort > 0)
            {
                IPEndPoint listenpoint = new IPEndPoint(IPAddress.Parse(LocalIP), LocalPort);
                this.Start(serviceid, listenpoint);
            }
        }

        public void Start(ICommunication communication, IPEndPoint listenpoint)
        {
            // The communication argument is ignored.
            this.Start(serviceid, listenpoint);
        }

        /// <summary>
        /// 接收队列线程指针
        /// </summary>
        private Thread threadCommunication = null;
        /// <summary>
        /// Consumer thread that drains DataQueue; CreateCommunication creates it after the socket
        /// starts.
        /// </summary>
        private Thread threadRec = null;
        /// <summary>
        /// Endpoint read by the supervisor loop; each private Start call replaces it.
        /// </summary>
        private IPEndPoint ListenIPEndPoint = null;

        /// <summary>
        /// Supervisor loop: it retries _Server.Start every 10 s until the socket runs, then rechecks
        /// every 10 s. The UDP_Server is created once per serviceid and reused from ServerDic.
        /// </summary>
        private void CreateCommunication()
        {
            while (isStart)
            {
                if (_Server == null)
                {
                    string key = string.Format("{0}:{1}", ListenIPEndPoint.Address.ToString(), ListenIPEndPoint.Port);
                    if (ServerDic.ContainsKey(serviceid))
                    {
                        _Server = ServerDic[serviceid];
                    }
                    else
                    {
                        _Server = new UDP_Server(serviceid);
                        // Both handlers are attached only when the server is created, so reusing
                        // it from ServerDic does not add duplicate subscriptions.
                        _Server.PacketReceived += OnReciveDataFirstProcess;
                        _Server.PacketSend += _Server_PacketSend;
                        // Bindings is set only here, so a reused server keeps the endpoint it was
                        // created with.
                        _Server.Bindings = ListenIPEndPoint;
                        ServerDic.Add(serviceid, _Server);
                    }
                }
                if (!_Server.IsRunning)
                {
                    // If Start leaves the server stopped, OnListened is not raised and the loop
                    // tries again after the 10 s sleep.
                    _Server.Start();
                    if (_Server.IsRunning)
                    {
                        // LocalIP and LocalPort are copied from ListenIPEndPoint only after the
                        // server reports it is running.
                        this.LocalIP = ListenIPEndPoint.Address.ToString();
                        this.LocalPort = ListenIPEndPoint.Port;
                        IsListened = _Server.IsRunning;
                        OnListened?.Invoke(this.IsListened);
                        // A consumer thread is created only when none is running, so there is
                        // still one consumer after the server is started again after a stop.
                        if (threadRec == null || !threadRec.IsAlive)
                        {
                            threadRec = new Thread(OnReciveDataFirstProcess);
                            threadRec.IsBackground = true;
                            threadRec.Start();
                        }
                    }
                }
                {
                    // The sleep runs on every pass, so a stopped socket is restarted within about
                    // 10 s, and the loop ends up to 10 s after Stop clears isStart.
                    Thread.Sleep(10000);
                }
            }
        }

        private void Start(string serverid, IPEndPoint listenpoint)
        {
            // serverid is not used; the supervisor always works with serviceid.
            ListenIPEndPoint = listenpoint;
            // A Thread object cannot be started twice, so a new one is built whenever the previous
            // supervisor has ended.
            if (threadCommunication == null || !threadCommunication.IsAlive)
            {
                threadCommunication = new Thread(CreateCommunication);
                threadCommunication.IsBackground = true;
                threadCommunication.Name = "threadCommunication";

            }

            // isStart makes the supervisor thread start only once while running. Later calls only
            // replace ListenIPEndPoint.
            if (!isStart)
            {
                isStart = true;
                if (!threadCommunication.IsAlive)
                {
                    threadCommunication.Start();
                }
            }
            // The log store at ProgramDir\Data\NLog.db is opened once. Init gets the table named
            // for the day of the first start, while AddLogSQL names the table from the current
            // date on every insert.
            if (communicationLog == null)
            {
                communicationLog = DuiHelpers.IOC.Default.GetInstance<ICommunicationLog>();
                communicationLog.Init(Core.Service.ProgramDir + "\\Data\\NLog.db", "NL" + System.DateTime.Now.ToString("yyyyMMdd"));
            }


            bool success = false;


        }

        /// <summary>
        /// Reads a fixed log text file line by line and writes each recognised record with the time
        /// parsed from the text before the first "Log". A line is used only when the text starting
        /// five characters after that "Log" splits on ':' into exactly two parts: a tag and hex
        /// bytes. Tag "Rec" is stored as "R", "Sent1" and "Sent2" as "S", and other tags are
        /// skipped. A line that fails to parse is dropped by the empty catch, and the loop goes on.
        /// </summary>
        private void ImportLogFile()
        {
            System.Diagnostics.Debug.WriteLine("日志数据处理开始");
            string dbName = @"D:\日志文件\实验室2021-09-03#0.log";

            string[] strs = System.IO.File.ReadAllLines(dbName, Encoding.UTF8);
            foreach (var val in strs)
            {
                try
                {
                    //Mqtt 中发布接收 09:54:24.554 [DEBUG] [MqttCommunication:OnReciveDataEvent]Log:Rec:55 B1 00 80 01 01 00 00 00 00 00 00 00 00 00 00 00 00 00 F9 71 AA 20

                    string DType = "R";
                    //-. DEBUG | WARNING 在 : 字符前超过了限定。
                    int index = val.IndexOf("Log");
                    string ss1 = val.Substring(0, index);
                    string ss2 = val.Substring(index + 5, val.Length - index - 5).Trim();
                    string[] aa = ss2.Split(':');
                    if (aa.Length == 2)
                    {
                        System.DateTime InTime = DuiHelpers.DuiHelperConvert.ConvertToDateTime(ss1);
                        string sTag = aa[0].Trim();
                        string data = aa[1].Trim();
                        if (sTag == "Rec")
                        {
                            DType = "R";
                            byte[] Data = DuiHelpers.DuiHelperConvert.StrToHexByte(data);
                            string Msg = null;
                            // Msg is null, so it is concatenated as an empty string and the stored
                            // Msg is ''. The table comes from the line's own date, and the time
                            // uses the sortable "s" format.
                            string sql = "insert into NL" + InTime.ToString("yyyyMMdd") + " (DType,Data,Msg,User,InTime) values ('" + DType + "',@Data,'" + Msg + "','0','" + InTime.ToString("s") + "') ";
                            communicationLog.AddSQL(sql, "@Data", Data);
                        } else if (sTag == "Sent1" || sTag == "Sent2")
                        {
                            DType = "S";
                            byte[] Data = DuiHelpers.DuiHelperConvert.StrToHexByte(data);
                            string Msg = null;
                            string sql = "insert into NL" + InTime.ToString("yyyyMMdd") + " (DType,Data,Msg,User,InTime) values ('" + DType + "',@Data,'" + Msg + "','0','" + InTime.ToString("s") + "') ";
                            communicationLog.AddSQL(sql, "@Data", Data);
                        }
                    }
                    else
                    {
                        //20200616 161718627 设置串口参数 COM1 9600 T1 8 N 1
                    }
                }
                catch (Exception ex)
                {

                }
            }
            System.Diagnostics.Debug.WriteLine("日志数据处理完成");
        }

        public void AddLogSQL(string DType, byte[] Data, string Msg = null)
        {
            if (communicationLog != null)
            {
                string safeDType = DType?.Replace("'", "''");
                string safeMsg = Msg?.Replace("'", "''");
                // The insert time keeps milliseconds, unlike the "s" format used by ImportLogFile.
                string sql = "insert into NL" + System.DateTime.Now.ToString("yyyyMMdd") + " (DType,Data,Msg,User,InTime) values ('" + safeDType + "',@Data,'" + safeMsg + "','0','" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "') ";

                communicationLog.AddSQL(sql, "@Data", Data);
            }

        }

        public void Stop(ICommunication communication, IPEndPoint listenpoint)
        {
            this.Stop(serviceid, listenpoint);
        }

        /// <summary>
        /// Clearing isStart ends both the supervisor and the consumer loop after their current
        /// sleep. The flag is cleared only when serverid is registered, so an unknown id leaves
        /// everything running; listenpoint is not used.
        /// </summary>
        public void Stop(string serverid, IPEndPoint listenpoint)
        {
            if (ServerDic.ContainsKey(serverid))
            {
                UDP_Server _Server = ServerDic[serverid];

                isStart = false;
                _Server.Stop();
                IsListened = false;
                // OnListened receives the server's state after Stop rather than a fixed false.
                OnListened?.Invoke(_Server.IsRunning);
            }
        }

        #region 转发

        private void Transmit()
        {
            try
            {

            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// 数据转发
        /// </summary>
        /// <param name="data"></param>
        private void TransmitData(byte[] data)
        {
            int iCount = dicUdpClient.Count;
            if (iCount > 0)
            {

                foreach (var k in dicUdpClient)
                {
                    // Each socket sends to its own connected RemoteEndPoint; an exception from one
                    // socket ends the loop and reaches the caller, which catches it.
                    k.Value.SendTo(data, k.Value.RemoteEndPoint);
                }

            }
        }

        /// <summary>
        /// Forwarding sockets keyed by name; TransmitData copies every valid frame to each of them.
        /// </summary>
        private Dictionary<string, System.Net.Sockets.Socket> dicUdpClient = new Dictionary<string, System.Net.Sockets.Socket>();
        /// <summary>
        /// Keeps one forwarding socket connected and writes what the far side sends back to debug
        /// output, decoded with Encoding.Default. When a receive throws, the inner loop ends and
        /// the socket reconnects after a wait. ccount starts at 10 and drops by one per reconnect,
        /// so the first ten waits are 300 s and every later wait is 3,000 s. An exception from
        /// Connect ends the method through the empty catch.
        /// </summary>
        private void CreateTransmit(IPEndPoint ipe, System.Net.Sockets.Socket UdpClient)
        {
            try
            {
                int ccount = 10;
                while (true)
                {
                    UdpClient.Connect(ipe);
                    while (UdpClient.Connected)
                    {
                        try
                        {
                            // Each receive reads up to 2048 bytes into a fresh buffer, and only
                            // length bytes are decoded.
                            byte[] recBytes = new byte[2048];
                            int length = UdpClient.Receive(recBytes);
                            string str = Encoding.Default.GetString(recBytes, 0, length);
                            Debug.WriteLine(string.Format("{0}来自{1}:{2}", DateTime.Now.ToString(), UdpClient.RemoteEndPoint, str));
                        }
                        catch (Exception ee)
                        {
                            break;
                        }
                    }
                    ccount--;
                    if (ccount < 0)
                        Thread.Sleep(3000 * 1000);
                    else
                        Thread.Sleep(300 * 1000);

                }
            }
            catch
            {
            }
        }
        #endregion


        /// <summary>
        /// 定义滚动码用于判断是否包连续
        /// </summary>
        public Core.Protocol.CommandExecute CommandExt { get; set; } = new Core.Protocol.CommandExecute();
        byte[] SendStyle = new byte[] { 0x22, 0x08 };
        bool IsCheckScrollCode = false;
        /// <summary>
        /// Static like RecScrollCode, so instances on different threads take turns updating the
        /// scroll code.
        /// </summary>
        private static object RecScrollCodeLock = new object();

        /// <summary>
        /// 接收处理
        /// </summary>
        /// <param name="comStyle"></param>
        /// <returns></returns>
        public bool RecPack(ComStyle comStyle)
        {
            // Frame layout used here: byte 0 is 0x55, byte 2 is the length L, byte 3 is the
            // command, bytes L+3 and L+4 are the CRC, and byte L+5 is the closing 0xAA, for L+6
            // bytes in all. Data[0] is read before the length test, so the array must not be
            // empty.
            bool success = false;
            if (comStyle.Data[0] == 0x55 && comStyle.Data.Length > 5)
            {
                var packComDataLenth = comStyle.Data[2];
                // The byte cast wraps for L above 250: L = 251 gives packlength 0. For L = 4,
                // packlength is 9, so at least 10 bytes are needed and byte 9 must be 0xAA.
                var packlength = (byte)(packComDataLenth + 5);// 5 为0x55到0xAA的长度
                // Answer frames go to CommandExt and straight to OnReciveDataEvent here, and the
                // method still returns false for them.
                if (comStyle.Data[3] == 0x0A)
                {
                    //应答包由下面的ReceiveAnswer()进行判断并缓存
                    CommandExt.ReceiveAnswer(comStyle.Data);

                    //数据接收中心
                    if (OnReciveDataEvent != null)
                    {
                        OnReciveDataEvent(this, comStyle.RemoteEP, System.DateTime.Now, comStyle.Data);
                    }

                    int sendcheck = comStyle.Data[5] * 256 + comStyle.Data[6];
                    // Bytes 7 and 8 hold a big-endian counter sent back by the device.
                    int recCheck = comStyle.Data[7] * 256 + comStyle.Data[8];

                    // SendCount is reset to recCheck + 1 when it lags behind or runs more than 10
                    // ahead. With recCheck 100, a SendCount of 95 becomes 101, 115 becomes 101,
                    // and 105 is left alone.
                    if (recCheck + 1 > CommandExt.SendCount)
                    {
                        DuiHelpers.DuiHelperMessage.DisplayMessage(string.Format("应答包:备份滚动码:{0},上位机当前滚动码:{1},上位机重置为:{2} ", recCheck, CommandExt.SendCount, recCheck + 1));
                        CommandExt.SendCount = (ushort)(recCheck + 1);
                    }
                    if (recCheck + 10 < CommandExt.SendCount)
                    {
                        CommandExt.SendCount = (ushort)(recCheck + 1);
                        DuiHelpers.DuiHelperMessage.DisplayMessage(string.Format("应答包:备份滚动码:{0},上位机当前滚动码:{1},上位机重置为:{2} ", recCheck, CommandExt.SendCount, recCheck + 1));
                    }
                }
                else if ((comStyle.Data.Length > packlength)) //0x55 xx xx1 xx2 数据 校验 0xAA
                {
                    // Exceptions in this branch are swallowed, leaving the result false.
                    try
                    {
                        // Only a frame whose byte at packlength is 0xAA reaches RecCheck; any
                        // other is reported as incomplete.
                        if (comStyle.Data[packlength] == 0xAA)
                        {
                            // RecCheck repeats the header and trailer test, verifies the CRC, and
                            // fills Correct, Command, Continuity and a trimmed copy of the frame.
                            comStyle = RecCheck(comStyle, comStyle.Data, packComDataLenth);
                            if (comStyle.Correct == false)
                            {
                                if (OnReciveErrorEvent != null)
                                {
                                    OnReciveErrorEvent(this, comStyle.RemoteEP, System.DateTime.Now, comStyle.Data, Error3);//校验不通过!
                                }
                            }

                            success = comStyle.Correct;
                        }
                        else
                        {
                            if (OnReciveErrorEvent != null)
                            {
                                //45 55 0E 25 00 0A 00 27 00 08 00 00 05 70 00 00 00 10 83 60 
                                //, AA 20 45 55 25 22 00 10 00 08 00 00 05 70 00 00 00 80 32 F2 AA 20 45 55
                                OnReciveErrorEvent(this, comStyle.RemoteEP, System.DateTime.Now, comStyle.Data, Error2);//数据包不完整!
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    // Reached when the array is not longer than packlength, which means it is
                    // shorter than the declared frame.
                    if (OnReciveErrorEvent != null)
                    {
                        OnReciveErrorEvent(this, comStyle.RemoteEP, System.DateTime.Now, comStyle.Data, Error1);//长度不符!
                    }
                }


            }
            // A frame that does not start with 0x55, or has 5 bytes or fewer, returns false
            // without any event.
            return success;
        }

        /// <summary>
        /// Same checks as RecPack(ComStyle), on a raw array. comStyle starts as a new ComStyle and
        /// is replaced by the RecCheck result only on the data-frame path; events report remoteEP
        /// as passed in.
        /// </summary>
        public bool RecPack(IPEndPoint remoteEP, byte[] recdata, out ComStyle comStyle)
        {
            bool success = false;
            comStyle = new ComStyle();

            if (recdata[0] == 0x55 && recdata.Length > 5)
            {
                var packComDataLenth = recdata[2];
                var packlength = (byte)(packComDataLenth + 5);// 5 为0x55到0xAA的长度
                if (recdata[3] == 0x0A)
                {
                    //应答包由下面的ReceiveAnswer()进行判断并缓存
                    CommandExt.ReceiveAnswer(recdata);

                    //数据接收中心
                    if (OnReciveDataEvent != null)
                    {
                        OnReciveDataEvent(this, remoteEP, System.DateTime.Now, recdata);
                    }

                    int sendcheck = recdata[5] * 256 + recdata[6];
                    int recCheck = recdata[7] * 256 + recdata[8];

                    if (recCheck + 1 > CommandExt.SendCount)
                    {
                        DuiHelpers.DuiHelperMessage.DisplayMessage(string.Format("应答包:备份滚动码:{0},上位机当前滚动码:{1},上位机重置为:{2} ", recCheck, CommandExt.SendCount, recCheck + 1));
                        CommandExt.SendCount = (ushort)(recCheck + 1);
                    }
                    if (recCheck + 10 < CommandExt.SendCount)
                    {
                        CommandExt.SendCount = (ushort)(recCheck + 1);
                        DuiHelpers.DuiHelperMessage.DisplayMessage(string.Format("应答包:备份滚动码:{0},上位机当前滚动码:{1},上位机重置为:{2} ", recCheck, CommandExt.SendCount, recCheck + 1));
                    }
                }
                else if ((recdata.Length > packlength)) //0x55 xx xx1 xx2 数据 校验 0xAA
                {
                    try
                    {
                        if (recdata[packlength] == 0xAA)
                        {
                            comStyle = RecCheck(comStyle, recdata, packComDataLenth);
                            if (comStyle.Correct == false)
                            {
                                if (OnReciveErrorEvent != null)
                                {
                                    OnReciveErrorEvent(this, remoteEP, System.DateTime.Now, recdata, Error3);//校验不通过!
                                }
                            }

                            success = comStyle.Correct;
                        }
                        else
                        {
                            if (OnReciveErrorEvent != null)
                            {
                                //45 55 0E 25 00 0A 00 27 00 08 00 00 05 70 00 00 00 10 83 60 
                                //, AA 20 45 55 25 22 00 10 00 08 00 00 05 70 00 00 00 80 32 F2 AA 20 45 55
                                OnReciveErrorEvent(this, remoteEP, System.DateTime.Now, recdata, Error2);//数据包不完整!
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    if (OnReciveErrorEvent != null)
                    {
                        OnReciveErrorEvent(this, remoteEP, System.DateTime.Now, recdata, Error1);//长度不符!
                    }
                }


            }
            return success;
        }



        /// <summary>
        /// Reasons passed to OnReciveErrorEvent: shorter than the declared frame, missing 0xAA
        /// trailer, and CRC mismatch.
        /// </summary>
        private const string Error1 = "长度不符!";
        private const string Error2 = "数据包不完整!";
        private const string Error3 = "校验不通过!";

        /// <summary>
        /// 解析版本控制板转发的数据
        /// 可以参考(Core,protocol,CommandExecute.cs)
        /// </summary>
        /// <param name="redata"></param>
        /// <param name="packcomlen"></param>
        /// <returns></returns>
        public static ComStyle RecCheck(ComStyle mycomdata, byte[] redata, byte packcomlen)
        {
            // Static and working only on its arguments and the shared scroll code; it updates and
            // returns mycomdata, with Correct true only when header, trailer and CRC all match.
            if (redata[0] == 0x55)
            {
                if (redata[packcomlen + 5] == 0xAA)
                {
                    // The CRC is computed from the start of the frame up to the checksum and
                    // compared with bytes L+3 and L+4, in that order.
                    byte[] crc16 = DuiHelpers.HelperCRC.GetCRC16(redata, 0, packcomlen + 3, true);
                    if ((crc16[0] == redata[packcomlen + 3]) & (crc16[1] == redata[packcomlen + 4]))
                    {
                        mycomdata.Correct = true;
                        mycomdata.Command = redata[3];
 
                        lock (RecScrollCodeLock)
                        {
                            // The scroll code is read big-endian from the two bytes at offsets L
                            // and L+1, using the frame's own length byte.
                            var recScroll = (UInt16)(redata[redata[2]] * 256 + redata[redata[2] + 1]);
                            if (RecScrollCode == 0)
                            {
                                RecScrollCode = recScroll;
                            }
                            // A match, or an incoming 0 or 0xFFFF, counts as continuous. With
                            // expected 10, an incoming 13 is not continuous and the expected value
                            // becomes 11, so after a gap later frames stay discontinuous until the
                            // codes line up again.
                            if (recScroll == RecScrollCode)
                            {
                                mycomdata.Continuity = true;
                            }
                            else
                            {
                                if (recScroll == 0 || recScroll == 0xFFFF)
                                {
                                    mycomdata.Continuity = true;
                                }
                                else
                                {
                                    if (RecScrollCode == 0) //重置过
                                    {
                                        mycomdata.Continuity = true;
                                    }
                                    else
                                    {
                                        mycomdata.Continuity = false;
                                    }
                                }


                            }
                            // The mask keeps the value in 0..65535: 65535 + 1 becomes 0, which the
                            // next call treats as unset and replaces with the incoming code.
                            RecScrollCode = (RecScrollCode + 1) & 0xFFFF;
                        }

                        // The stored copy is exactly L+6 bytes, so any bytes after the 0xAA in the
                        // datagram are dropped.
                        mycomdata.Data = new byte[packcomlen + 6];//0x55 xx xx1 xx2 数据 校验 0xAA
                        Buffer.BlockCopy(redata, 0, mycomdata.Data, 0, packcomlen + 6);
                        return mycomdata;
                    }
                    else
                    {
                        // A CRC failure is also written to Trace with the whole datagram in hex.
                        Trace.WriteLine("校验错误！");
                        Trace.WriteLine($"{System.BitConverter.ToString(redata)} 总长:{redata.Length - 1} 包长:{redata[2]}");
                    }
                }
            }
            // On any failed check, Command, Continuity and Data keep whatever mycomdata already
            // held.
            mycomdata.Correct = false;
            return mycomdata;
        }
    }
}
