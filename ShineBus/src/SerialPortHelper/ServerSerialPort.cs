/*
 * Wraps a SerialPort with three background threads and three synchronized queues. Incoming bytes
 * go from the DataReceived handler into a byte cache; a cache thread cuts them into chunks by size
 * or by a quiet gap, and a parse thread hands each chunk to the bound handler. Queued outgoing
 * frames are sent one at a time, each resent until a reply or five resends. A reply is detected
 * through strTemp, which the receive handler fills and WaitRec monitor threads poll. openSerial
 * needs a bound handler and starts fresh threads; all loops stop once the port closes.
 */
using DuiHelpers;
using Obvalio.Component.Cls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace ShineBus.SerialPortHelper
{
    /// <summary>  
    /// 串口通信类,提供了创建串口实例、加载数据、解析数据、发送数据等方法  
    /// </summary>  
    public class ServerSerialPort
    {
        #region 自定义字段

        /// <summary>  
        /// 串口  
        /// </summary>  
        private String port;

        /// <summary>  
        /// 超时处理回调  
        /// </summary>  
        public Action<string> TimeOutAction;

        /// <summary>
        /// How long (ms) the reply monitor waits for any reply to a frame; it looks every 300 ms.
        /// </summary>
        public int waiteTimeout = 3000;

        /// <summary>
        /// Each frame as it is written to the port.
        /// </summary>
        public Action<byte[]> OnShowSendByte;

        /// <summary>  
        /// 超时发送时间间隔ms
        /// </summary>  
        public const int SERIAL_RECEIVED_TIME_INTERVAL = 20;

        /// <summary>  
        /// 数据可缓存的最大长度,超过该长度  
        /// 触发串口缓存解析线程  
        /// </summary>  
        public const int SERIAL_RECEIVED_LENGTH_MAX = 128;

        /// <summary>  
        /// 串口数据发送线程时间间隔  
        /// </summary>  
        public const int SERIAL_WRITE_TIME_INTERVAL = 100;

        /// <summary>  
        /// 串口缓存解析线程  
        /// </summary>  
        private Thread threadSerialCacheReceived;

        /// <summary>  
        /// 串口数据解析线程  
        /// </summary>  
        private Thread threadSerialDataReceived;

        /// <summary>  
        /// 串口数据发送线程  
        /// </summary>  
        private Thread threadSerialDataWrite;

        //串口数据缓存队列  
        /// <summary>  
        /// 串口数据缓存队列  
        /// </summary>  
        private Queue queueSerialCacheReceived;

        /// <summary>  
        /// 串口数据解析队列  
        /// </summary>  
        private Queue queueSerialDataReceived;

        /// <summary>  
        /// 串口数据发送队列  
        /// </summary>  
        private Queue queueSerialDataWrite;

        /// <summary>  
        /// 串口对象  
        /// </summary>  
        private SerialPort serialPort;

        /// <summary>  
        /// 波特率  
        /// </summary>  
        private int boudRate = 115200;
        /// <summary>  
        /// 数据位  
        /// </summary>  
        private int dataBit = 8;
        /// <summary>  
        /// 停止位  
        /// </summary>  
        private StopBits stopBit = StopBits.One;
        /// <summary>  
        /// 数据读取超时时间  
        /// </summary>  
        private int readTimeout = 0;

        /// <summary>
        /// 是否连接上
        /// </summary>
        private bool bIsConnected = false;
        /// <summary>  
        /// 波特率  
        /// </summary>  
        public int BoudRate
        {
            get
            {
                return boudRate;
            }
            // Only the stored field changes here; an already configured port keeps its old rate
            // until ConfigSerialPort applies the new value.
            set
            {
                boudRate = value;
            }
        }
        /// <summary>  
        /// 数据位  
        /// </summary>  
        public int DataBit
        {
            get
            {
                return dataBit;
            }
            set
            {
                dataBit = value;
            }
        }
        /// <summary>  
        /// 停止位  
        /// </summary>  
        public StopBits StopBit
        {
            get
            {
                return stopBit;
            }
            set
            {
                stopBit = value;
            }
        }

        /// <summary>  
        /// 串口  
        /// </summary>  
        public String Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }
        #endregion

        #region [串口读写参数定义]
        /// <summary>
        /// Guards the building of a SendModel when a frame is dequeued; only the write thread takes
        /// this lock.
        /// </summary>
        private readonly object lockSender = new object();
        /// <summary>
        /// The reply signal shared by three threads. The receive handler appends the hex of each
        /// read, and the write thread clears it before every write. WaitRec treats any non-empty
        /// value as a reply, so any bytes arriving after a write count, whatever they contain.
        /// </summary>
        private string strTemp = "";
        // 当前发送对象
        private SendModel CurrentsendModel = new SendModel();
        /// <summary>
        /// 是否保存接收数据到Log文件
        /// </summary>
        public bool bSaveReceivedStringToLog = true;
        /// <summary>
        /// 是否保存发送数据到Log文件
        /// </summary>
        public bool bSaveSendStringToLog = true;
        /// <summary>
        /// 错误信息队列
        /// </summary>
        private Queue<string> qErrorMsg = new Queue<string>();
        /// <summary>
        /// 是否显示弹框
        /// </summary>
        public bool ShowMessageDialog = false;

        /// <summary>
        /// 发送状态
        /// </summary>
        public enum SenderState
        {
            未发送 = 0,  //状态，0.未发送,1.已发送,2.已成功,3.已超时,4.发送失败
            已发送 = 1,
            已成功 = 2,
            已超时 = 3,
            发送失败 = 4
        }

        /// <summary>
        /// Only the write thread creates these. State is then changed both by the write thread and
        /// by WaitRec monitor threads.
        /// </summary>
        public class SendModel
        {
            public byte[] DateBtye { get; set; }
            public SenderState State = SenderState.未发送; //状态，0.未发送,1.已发送,2.已成功,3.已超时,4.发送失败  
        }

        public delegate void DelegateSerialPortDataReceivedProcessEvent(object sender, byte[] arrDataReceived);

        /// <summary>
        /// 错误类型
        /// </summary>
        public enum enumSerialError
        {
            LinkError = 0,
            WriteError,
            ReceivedError
        }

        public delegate void DelegateSerialPortErrorEvent(object sender, enumSerialError enumError, string strError);
        public event DelegateSerialPortDataReceivedProcessEvent EventSerialPortDataReceivedProcess;
        /// <summary>
        /// 处理数据的方法，此为对外接口
        /// </summary>
        /// <param name="e"></param>
        public void BindSerialPortDataReceivedProcessEvent(DelegateSerialPortDataReceivedProcessEvent e)
        {
            // Plain assignment, so binding a new handler replaces any earlier one instead of
            // adding to it.
            this.EventSerialPortDataReceivedProcess = e;
        }
        public event DelegateSerialPortErrorEvent EventSerialPortError;
        /// <summary>
        /// 串口错误,对外接口
        /// </summary>
        /// <param name="e"></param>
        public void BindSerialPortErrorEvent(DelegateSerialPortErrorEvent e)
        {
            // Also an assignment: only the most recently bound error handler is kept.
            this.EventSerialPortError = e;
        }

        /// <summary>
        /// SerialReceviedTimeInterval is both the quiet gap that ends a received chunk and the idle
        /// sleep of the parse thread.
        /// </summary>
        public int SerialReceviedTimeInterval { get => _serialReceviedTimeInterval; set => _serialReceviedTimeInterval = value; }
        public int SerialReceviedLengthMax { get => _serialReceviedLengthMax; set => _serialReceviedLengthMax = value; }
        public int SerialWriteTimeInterval { get => _serialWriteTimeInterval; set => _serialWriteTimeInterval = value; }
        public string SerialMark { get => _serialMark; set => _serialMark = value; }

        private int _serialReceviedTimeInterval = SERIAL_RECEIVED_TIME_INTERVAL; //串口接收超时时长
        private int _serialReceviedLengthMax = SERIAL_RECEIVED_LENGTH_MAX; //串口接收数据最大数量
        private int _serialWriteTimeInterval = SERIAL_WRITE_TIME_INTERVAL; //串口发送超时时长
        private string _serialMark = ""; //设备标识
        public DateTime DateTime1 = DateTime.Now;

        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnected { get => bIsConnected; set => bIsConnected = value; }
        /// <summary>  
        /// 校验方式  
        /// </summary>  
        public Parity Parity { get => serialPort.Parity; set => serialPort.Parity = value; }
        /// <summary>  
        /// 停止位  
        /// </summary>  
        public StopBits StopBits { get => serialPort.StopBits; set => serialPort.StopBits = value; }

        /// <summary>  
        /// 数据写入超时时间  
        /// </summary>  
        public int WriteTimeout { get => serialPort.WriteTimeout; set => serialPort.WriteTimeout = value; }

        /// <summary>  
        /// 串口开关,供主程序获取串口状态  
        /// </summary>  
        public bool IsOpened
        {
            get
            {
                // A port that was never created counts as closed instead of throwing.
                if (serialPort == null)
                {
                    return false;
                }
                else
                {
                    return serialPort.IsOpen;
                }
            }
        }
        #endregion

        //串口初始化  
        /// <summary>  
        ///  构造函数串口初始化  
        /// </summary>  
        /// <param name="port">串口号,如"COM1"</param>  
        /// <param name="boudRate">波特率</param>  
        /// <param name="dataBit">数据位</param>  
        /// <param name="stopBit">停止位</param> 
        public ServerSerialPort(string port, int boudRate, int dataBit, StopBits stopBit)
        {
            // The arguments are kept, so InitSerialPort configures the port with them (closed).
            this.port = port;
            this.boudRate = boudRate;
            this.dataBit = dataBit;
            this.stopBit = stopBit;
            // The queues are created before the port and its receive handler. The threads built
            // here are not started; openSerial builds and starts new ones.
            InitQueue();
            InitSerialPort();
            InitThread();
        }
        /// <summary>  
        /// 串口初始化  
        /// </summary>  
        private void InitSerialPort()
        {
            serialPort = new SerialPort();
            serialPort.Parity = Parity.None;    //无校验
            // With a 300 ms write timeout, a write that cannot finish in time throws, and the
            // write thread then gives up on that frame.
            serialPort.ReadTimeout = 300;
            serialPort.WriteTimeout = 300;
            //添加事件注册  
            serialPort.DataReceived += new SerialDataReceivedEventHandler(SerialDataReceivedEventFunction);
            // DTR and RTS are asserted while the port is open.
            serialPort.DtrEnable = true;
            serialPort.RtsEnable = true;
            // Without a port name, the SerialPort keeps its defaults until ConfigSerialPort is
            // called.
            if (port != null)
            {
                ConfigSerialPort(port, boudRate, dataBit, stopBit, Parity.None);
                serialPort.Close();
            }
        }

        #region 线程与队列
        /// <summary>  
        /// 柱塞线程初始化  
        /// </summary>  
        private void InitThread()
        {
            threadSerialCacheReceived = new Thread(new ThreadStart(ThreadSerialCacheReceivedFunction));
            // Background threads do not keep the process alive on exit.
            threadSerialCacheReceived.IsBackground = true;

            threadSerialDataReceived = new Thread(new ThreadStart(ThreadSerialDataReceivedFunction));
            threadSerialDataReceived.IsBackground = true;

            threadSerialDataWrite = new Thread(new ThreadStart(ThreadSerialDataWriteFunction));
            threadSerialDataWrite.IsBackground = true;
        }
        /// <summary>  
        /// 队列初始化  
        /// </summary>  
        private void InitQueue()
        {
            // Queue.Synchronized makes single calls thread-safe. Sequences such as Count followed
            // by Dequeue still lock SyncRoot.
            queueSerialCacheReceived = Queue.Synchronized(new Queue());
            queueSerialDataReceived = Queue.Synchronized(new Queue());
            queueSerialDataWrite = Queue.Synchronized(new Queue());
        }
        /// <summary>  
        /// 接收数据触发函数,将接收到的数据加入缓存队列  
        /// </summary>  
        private void SerialDataReceivedEventFunction(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                string MsgStr = "";
                // Reads only what is buffered at this moment. Only the first n bytes are queued,
                // while the hex added to strTemp is built from the whole buffer.
                int num = serialPort.BytesToRead;
                byte[] readBuffer = new byte[num];
                int n = serialPort.Read(readBuffer, 0, readBuffer.Length);

                TimeSpan timeSpan = Convert.ToDateTime(DateTime.Now) - Convert.ToDateTime(this.DateTime1);

                lock (queueSerialCacheReceived.SyncRoot)
                {
                    if (n > 0)
                    {
                        for (var i = 0; i < n; i++)
                        {
                            queueSerialCacheReceived.Enqueue(readBuffer[i]);
                        }
                        // Appending makes strTemp non-empty, which is what WaitRec takes as a
                        // reply to the current frame.
                        MsgStr = SerialData.ToHexString(readBuffer);

                        this.strTemp += MsgStr;

                    }
                }

            }
            catch (Exception ex)
            {
                // A time-out, or a port closed while data arrives, is reported as a receive error.
                EventSerialPortError?.Invoke(this, enumSerialError.ReceivedError, ex.Message);
            }
        }


        /// <summary>  
        /// 开启队列数据线程函数  
        /// </summary>  
        private void OpenThread()
        {
            // A Thread object cannot be started twice, so new threads are built for each open; the
            // old ones ended when the port closed.
            InitThread();
            threadSerialCacheReceived.Start();
            threadSerialDataReceived.Start();
            threadSerialDataWrite.Start();
        }
        /// <summary>  
        /// 队列数据解析线程函数  
        /// </summary>  
        private void ThreadSerialCacheReceivedFunction()
        {
            try
            {
                List<Byte> arrData = new List<byte>();
                while (serialPort.IsOpen)
                {
                    // Mono on Linux never raises DataReceived: what has arrived is read here, by
                    // the same handler, once a pass.
                    if (Environment.OSVersion.Platform == PlatformID.Unix && serialPort.BytesToRead > 0)
                        SerialDataReceivedEventFunction(serialPort, null);
                    if (queueSerialCacheReceived != null && queueSerialDataReceived != null)
                    {
                        // Count is read once per pass, so bytes arriving during the drain wait for
                        // the next pass.
                        int length = queueSerialCacheReceived.Count;
                        if (length > 0)
                        {
                            for (int i = 0; i < length; i++)
                            {
                                arrData.Add((Byte)queueSerialCacheReceived.Dequeue());
                                // Example: 200 bytes arriving in one burst give a 128-byte chunk
                                // on this pass. The next pass finds the cache empty and flushes
                                // the remaining 72 bytes as a second chunk.
                                if (arrData.Count >= this.SerialReceviedLengthMax)
                                {
                                    lock (queueSerialCacheReceived.SyncRoot)
                                    {

                                        queueSerialDataReceived.Enqueue(arrData.ToArray());
                                    }
                                    arrData.Clear();
                                }
                            }
                        }
                        else
                        {
                            // An empty pass means no byte came for about
                            // SerialReceviedTimeInterval ms (20 by default), and that gap ends the
                            // current chunk.
                            if (arrData.Count > 0)
                            {

                                lock (queueSerialCacheReceived.SyncRoot)
                                {
                                    queueSerialDataReceived.Enqueue(arrData.ToArray());
                                }

                                arrData.Clear();
                            }

                        }
                        Thread.Sleep(this.SerialReceviedTimeInterval);
                    }
                }

                // Bytes still cached after the port closes are dropped.
                queueSerialCacheReceived.Clear();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }

        }
        /// <summary>  
        /// 队列数据解析线程函数  
        /// </summary>  
        private void ThreadSerialDataReceivedFunction()
        {
            try
            {
                while (serialPort.IsOpen)
                {
                    lock (queueSerialDataReceived.SyncRoot)
                    {
                        // The handler runs while the data queue lock is held. continue skips the
                        // sleep, so queued chunks are delivered back to back.
                        if (queueSerialDataReceived.Count > 0)
                        {
                            Byte[] arrData = (Byte[])queueSerialDataReceived.Dequeue();
                            // There is no null check here; openSerial refuses to open while no
                            // handler is bound.
                            this.EventSerialPortDataReceivedProcess(this, arrData); //调用数据处理事件  
                            continue;
                        }
                    }

                    //没有数据则柱塞线程的执行  
                    Thread.Sleep(SerialReceviedTimeInterval);
                }

                lock (queueSerialDataReceived.SyncRoot)
                {
                    queueSerialDataReceived.Clear();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>  
        /// 数据发生线程函数  
        /// </summary>  
        private void ThreadSerialDataWriteFunction()
        {
            try
            {
                while (serialPort.IsOpen)
                {
                    // This lock is held for the whole send-and-retry cycle of a frame. Write
                    // callers therefore block until the current frame succeeds, times out or
                    // fails.
                    lock (queueSerialDataWrite.SyncRoot)
                    {
                        SendModel tmpModel = null;
                        if (queueSerialDataWrite.Count > 0)
                        {
                            //消息发送队列
                            lock (lockSender)
                            {
                                tmpModel = new SendModel
                                {
                                    State = SenderState.未发送,
                                    DateBtye = (byte[])queueSerialDataWrite.Dequeue()
                                };
                            }
                        }

                        if (tmpModel != null)
                        {
                            // Shared with the WaitRec threads, which set its State to 已成功 when a
                            // reply shows up.
                            CurrentsendModel = tmpModel;  //赦询队列的帧
                            // m counts the resends of this frame.
                            int m = 1;  //1秒的循环,发送5次
                            while (true)
                            {
                                // Only the first pass of a frame finds 未发送. Later passes find 已发送
                                // unless a WaitRec thread has changed the state meanwhile.
                                if (CurrentsendModel.State == SenderState.未发送)
                                {
                                    try
                                    {
                                        byte[] byteData = CurrentsendModel.DateBtye;
                                        strTemp = "";
                                        // Marked sent before the reply monitor starts, so that a
                                        // reply it sees at once is not overwritten.
                                        CurrentsendModel.State = SenderState.已发送;
                                        serialPort.Write(byteData, 0, byteData.Length);
                                        OnShowSendByte?.Invoke(byteData);
                                        // The WaitRec object is built with 1 and waiteTimeout/300. The monitor
                                        // thread below polls strTemp about every 300 ms and marks
                                        // CurrentsendModel as 已成功 when bytes arrive.
                                        WaitRec rec = new WaitRec(SerialData.ToHexString(byteData),1,waiteTimeout / 300);  //设定1000毫秒为发送点名时长
                                        ParameterizedThreadStart pts = new ParameterizedThreadStart(WaitRec);
                                        Thread t = new Thread(pts);
                                        t.IsBackground = true;
                                        t.Start(rec);
                                        // The log entry is built on a task only when the hook is
                                        // set. byteData[1] is passed as the message, but AddData
                                        // replaces it for non-null data.
                                        if (HelpAction.OnAfterAddData != null)
                                        {
                                            System.Threading.Tasks.Task.Factory.StartNew(() =>
                                            {
                                                AddData("S", byteData, 0, byteData[1].ToString());
                                            });
                                        }

                                    }
                                    catch (Exception exs)
                                    {
                                        this.EventSerialPortError?.Invoke(this, enumSerialError.WriteError, exs.Message);
                                        // A write failure gives this frame up; the sender goes on
                                        // with the frames still queued while the port is open.
                                        break;
                                    }
                                    Thread.Sleep(500);  //发送完睡眠500毫秒，接收到数据以后CurrentsendModel.State有变化。始终没有变化，则循环。
                                }
                                else
                                {
                                    // Checked after each 500 ms sleep, so a reply seen by a
                                    // monitor is noticed on the next pass.
                                    if (CurrentsendModel.State == ServerSerialPort.SenderState.已成功)
                                    {
                                        //发送成功后退出
                                        break;
                                    }
                                    else if (CurrentsendModel.State == ServerSerialPort.SenderState.已超时)
                                    {
                                        //超时后退出
                                        this.EventSerialPortError?.Invoke(this, enumSerialError.ReceivedError, "OverTime 5s !");
                                        break;
                                    }
                                    else
                                    {
                                        // Resend path: the state stays 已发送, strTemp is cleared
                                        // again and a new monitor is started. Earlier monitors may
                                        // still be running, and any of them can mark success.
                                        byte[] byteData = CurrentsendModel.DateBtye;
                                        strTemp = "";
                                        serialPort.Write(byteData, 0, byteData.Length);
                                        OnShowSendByte?.Invoke(byteData);
                                        WaitRec rec = new WaitRec(SerialData.ToHexString(byteData),1,waiteTimeout / 300);  //设定1000毫秒为发送点名时长
                                        ParameterizedThreadStart pts = new ParameterizedThreadStart(WaitRec);
                                        Thread t = new Thread(pts);
                                        t.IsBackground = true;
                                        t.Start(rec);
                                        if (HelpAction.OnAfterAddData != null)
                                        {
                                            System.Threading.Tasks.Task.Factory.StartNew(() =>
                                            {
                                                AddData("S", byteData, 0, byteData[1].ToString());
                                            });
                                        }
                                    }
                                    // Reached only after a resend. Trace: m runs 1 to 5, and after
                                    // the fifth resend ++m is 6. So a frame is written at most six
                                    // times over about three seconds of 500 ms sleeps before 已超时
                                    // is set.
                                    this.EventSerialPortError?.Invoke(this, enumSerialError.ReceivedError, "Resend[" + m.ToString() + "]Times");

                                    Thread.Sleep(500);
                                    if ((++m) > 5)  //有重发次数的改变可以修改这个
                                    {
                                        this.EventSerialPortError?.Invoke(this, enumSerialError.ReceivedError, "[Overtime]");
                                        CurrentsendModel.State = SenderState.已超时;
                                        break;
                                    }
                                }
                                
                            }
                        }
                        else
                        {
                            // Combined with SerialWriteTimeInterval below, an idle write thread
                            // checks the queue about every 600 ms by default.
                            Thread.Sleep(500);
                        }

                        
                    }
                    Thread.Sleep(SerialWriteTimeInterval);
                }

                // Frames still queued when the port closes are discarded.
                lock (queueSerialDataWrite.SyncRoot)
                {
                    queueSerialDataWrite.Clear();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion

        #region [数据添加到文件]
        /// <summary>
        /// Builds a six-string tuple for the HelpAction.OnAfterAddData hook: a constant label, the
        /// type, the command byte in hex, a timestamp, the full frame in hex, and a message.
        /// </summary>
        private void AddData(string type,byte[] data ,int length,string msg)
        {
            try
            {
                string strType = type;
                string strSAddr = "";
                string sDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
                string strMsg = msg;
                string sData = "";
                Tuple<string, string, string, string, string, string> tpl;
                if (data != null)
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        sData += data[i].ToString("X2");
                    }
                    // data[1] is read as the command byte, and bytes up to index 5 are read below.
                    // A shorter frame throws into the catch, so no entry reaches the hook.
                    string sCommand = data[1].ToString("X2");
                    strSAddr = sCommand;
                    if (sCommand == "86" || sCommand == "83" || sCommand == "84") //错误命令
                    {
                        strMsg = sCommand + "发送失败";
                    }
                    else
                    {
                        if (type == "R")
                        {
                            if (sCommand == "06")//所有读取
                            {
                                // The address and value are big-endian pairs. Example: bytes 01 06
                                // 00 0A 01 F4 give command "06", address 10 and value 500.
                                int addr = data[2] * 256 + data[3];
                                int num = data[4] * 256 + data[5];
                                strMsg = string.Format("{0}:已接收-Addr:{1}-数值:{2} ", sCommand, addr, num);
                            }
                            else
                            {
                                strMsg = sCommand + "已接收";
                            }
                        }
                        else
                        {
                            int addr = data[2] * 256 + data[3];
                            int num = data[4] * 256 + data[5];
                            // The value is labelled "Length" for every command except 06 and 10.
                            string szSetTypeName = "Length";
                            if (sCommand == "06" || sCommand == "10")
                            {
                                szSetTypeName = "设置值";
                            }
                            strMsg = string.Format("{0}:已发送-Addr:{1}-{2}:{3} ", sCommand, addr, szSetTypeName, num);
                        }
                    }
                    
                }
                else
                {
                    // With null data, msg fills both the hex column and the message column, and
                    // the command column stays empty.
                    sData = msg;
                }

                tpl = new Tuple<string, string, string, string, string, string>(
                    "ModuleTypeName",
                    strType,
                    strSAddr,
                    sDateTime,
                    sData,
                    strMsg);
                HelpAction.OnAfterAddData?.Invoke(tpl);
                
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion



        #region [拆包组包] 
        /// <summary>  
        /// 计算十六进制字符串各字节之和(模256),返回十六进制字符串  
        /// </summary>  
        /// <param name="Str_Source">十六进制字符串</param>  
        /// <returns></returns>  
        public string FunctionGetSum(string Str_Source)
        {
            string text = string.Empty;
            int num = 0;
            // Expects an even number of hex digits. Example: "0A0B" sums to 21 and returns "15";
            // "FF01" gives 256 mod 256 = 0 and returns "0". The result is lowercase and not
            // padded.
            for (int i = 0; i < Str_Source.Length; i += 2)
            {
                num += Convert.ToInt32(Str_Source.Substring(i, 2), 16);
            }
            num %= 256;
            text = Convert.ToString(num, 16);
            return text;
        }
        public bool FunctionGetCmdCorrect(string Str_Source)
        {
            bool flag = false;
            Str_Source = Str_Source.Replace(" ", "");
            if (Str_Source != "")
            {
                // Checks three things: the frame ends in 0x16, the byte before that is a checksum,
                // and that checksum equals the sum mod 256 of the bytes after the first six.
                // Example: "AAAAAAAAAAAA" + "0102" + "03" + "16" is accepted. PadLeft and ToUpper
                // let a computed "3" match "03".
                if (Str_Source.Substring(Str_Source.Length - 2, 2) == "16")
                {
                    if (Str_Source.Length % 2 == 0)
                    {
                        string Str_Source2 = Str_Source.Substring(12, Str_Source.Length - 12 - 4);
                        if (FunctionGetSum(Str_Source2).PadLeft(2, '0').ToUpper() == Str_Source.Substring(Str_Source.Length - 4, 2).ToUpper())
                        {
                            flag = true;
                        }
                    }
                }
            }
            return flag;
        }
        #endregion

        /// <summary>
        /// 等待接收数据,收到数据则置为已成功,否则触发超时错误
        /// </summary>
        /// <param name="obj"></param>
        public void WaitRec(object obj)
        {
            WaitRec wait_Rec = (WaitRec)obj;
            bool isOK = false;
            int outTime = 0;
            // Example: with second 1 and time_To_Timeout 10, this makes ten 300 ms waits, about 3
            // s. strTemp is checked before and after each sleep.
            for (int j = 0; j < wait_Rec.time_To_Timeout / wait_Rec.second; j++)
            {
                if (this.strTemp != "")
                {
                    isOK = true;
                    this.CurrentsendModel.State = ServerSerialPort.SenderState.已成功;
                    break;
                }
                for (int i = 0; i < wait_Rec.second; i++)
                {
                    Thread.Sleep(300);
                    outTime = outTime + 1;
                    if (this.strTemp != "")
                    {
                        isOK = true;
                        this.CurrentsendModel.State = ServerSerialPort.SenderState.已成功;
                        break;
                    }
                }
            }

            if (!isOK)
            {
                // The reported time is time_To_Timeout times 300, so 10 gives "OverTime 3000ms !".
                // The state is not changed here; the write thread decides about resending.
                this.EventSerialPortError?.Invoke(this, enumSerialError.ReceivedError, "OverTime " + (wait_Rec.time_To_Timeout * 300) + "ms !");
            }
        }


        /// <summary>
        /// 打开连接端口
        /// </summary>
        /// <returns></returns>
        public bool openSerial()
        {
            if (this.serialPort != null)
            {
                // If DetectCom.IsCom rejects the port name, nothing is opened and false is
                // returned.
                if (!DetectCom.IsCom(this.serialPort.PortName))
                {
                    this.IsConnected = false;
                    return this.IsConnected;
                }
                // A handler is required because the parse thread calls it without a null check.
                if (this.EventSerialPortDataReceivedProcess == null)
                {
                    this.IsConnected = false;
                    return this.IsConnected;
                }
                // Closes any port that is already open before reopening, and lets the old threads
                // end (they loop while the port is open) unless it is one of them that reopens.
                this.CloseCom();
                foreach (Thread thread in new[] { threadSerialCacheReceived, threadSerialDataReceived, threadSerialDataWrite })
                    if (thread != null && thread.IsAlive && thread != Thread.CurrentThread) thread.Join(3000);
                try
                {
                    this.serialPort.Open();
                    // Threads start only after Open, since each of their loops exits at once while
                    // IsOpen is false.
                    OpenThread();
                    this.IsConnected = true;
                }
                catch (Exception ex)
                {
                    this.IsConnected = false;
                    DuiHelperLog.WriteErrorLog(ex);
                }
            }
            else
            {
                this.IsConnected = false;
            }
            return this.IsConnected;
        }

        /// <summary>
        /// 关闭连接端口
        /// </summary>
        /// <returns></returns>
        public bool closeSerial()
        {
            if (this.serialPort != null)
            {
                // If the port exists but is already closed, IsConnected keeps its current value
                // and that value is returned.
                if (this.serialPort.IsOpen)
                {
                    this.serialPort.Close();
                    this.IsConnected = false;
                }
            }
            else
            {
                this.IsConnected = false;
            }
            return this.IsConnected;
        }

        public void CloseCom()
        {
            String strResult = "";
            try
            {
                if (serialPort == null)
                {
                    this.IsConnected = false;
                    return;
                }
                else
                {
                    // Unlike closeSerial, closes without checking IsOpen and clears IsConnected
                    // unless Close throws.
                    serialPort.Close();
                    this.IsConnected = false;
                    strResult = "null";
                }
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        public void ConfigSerialPort(string port, int boudRate, int dataBit, StopBits stopBit, System.IO.Ports.Parity parity)
        {
            if (this.serialPort == null)
            {
                this.serialPort = new SerialPort();
            }

            this.port = port;
            this.boudRate = boudRate;
            this.dataBit = dataBit;
            this.stopBit = stopBit;
            // Parity goes through the property, which writes serialPort.Parity and reads it back
            // below. The port was created above if needed, so this cannot hit null.
            this.Parity = parity;
            // SerialPort throws when PortName is set on an open port, so call this only while the
            // port is closed.
            this.serialPort.PortName = this.port;
            this.serialPort.BaudRate = this.boudRate;
            this.serialPort.DataBits = this.dataBit;
            this.serialPort.StopBits = this.stopBit;
            this.serialPort.Parity = this.Parity;
        }

        public struct ConfigComType
        {
            public string PortName;
            public int BaudRate;
            public int DataBits;
            public StopBits StopBits;
            public Parity Parity;
        }

        #region [SerialPortHelper]

        /// <summary>
        /// 数据加入发送队列
        /// </summary>
        /// <param name="arrData"></param>
        public void Write(byte[] arrData)
        {
            try
            {
                // Empty arrays are dropped silently. A null array throws here, and the exception
                // is caught and logged.
                if (arrData.Length == 0)
                {
                    return;
                }
                else
                {
                    if (serialPort == null)
                    {
                        this.EventSerialPortError?.Invoke(this, ServerSerialPort.enumSerialError.LinkError, "SerialPort Is Not Open!");

                        return;
                    }

                    // Frames are accepted only while the port is open. On a closed port a
                    // LinkError is raised and the frame is not kept.
                    if (serialPort.IsOpen == true)
                    {
                        lock (queueSerialDataWrite.SyncRoot)
                        {
                            // The clone copies the bytes, so later changes to the caller's buffer
                            // do not alter the queued frame.
                            queueSerialDataWrite.Enqueue(arrData.Clone());  //数据入队
                        }
                    }
                    else
                    {
                        this.EventSerialPortError?.Invoke(this, ServerSerialPort.enumSerialError.LinkError, "SerialPort Is Not Open!");
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        public void Write(string strData)
        {
            if (strData.Length <= 0)
                return;

            // The string is converted by SerialData.ToByteArray, while WriteHexString uses
            // ToHexByteArray.
            this.Write(SerialData.ToByteArray(strData));
        }

        public void WriteByte(byte[] arrData)
        {
            this.Write(arrData);
        }
        public void WriteChar(char[] arrData)
        {
            // The resulting bytes depend on Encoding.Default of the running platform.
            this.Write(Encoding.Default.GetBytes(arrData));
        }
        public void WriteString(string strData)
        {
            this.Write(strData);
        }
        public void WriteHexString(string hexData)
        {
            if (hexData.Length <= 0)
                return;

            // An empty string is ignored; anything else is converted and queued through
            // Write(byte[]).
            this.Write(SerialData.ToHexByteArray(hexData));
        }
        #endregion
    }
}
