/*
 * Queues outgoing protocol commands and sends them one at a time from a single background thread,
 * resending each until a matching reply arrives or the retry count runs out. AddSendCommand
 * formats a CommandInfo through PublicCommand.UdpSendFormant, enqueues it under lockobj and wakes
 * the sender. onSendCommand moves commands from the queue into currentCommandInfo, calls Send and
 * steps the command through its ExecuteState values. ReceiveAnswer is called with incoming packets
 * and marks currentCommandInfo received when the command byte and two echoed bytes match, which
 * lets the loop advance. lockobj guards the queue and the current command that both paths share,
 * and a separate dictionary maps module and command byte to annotation text.
 */
using DuiHelpers;
using Obvalio.Core.DataModel;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace Obvalio.Core.Protocol
{
    /// <summary>
    /// 命令执行类
    /// </summary>
    public class CommandExecute
    {
        /// <summary>
        /// 公共命令实体
        /// </summary>
        public PublicCommand PublicCmd = null;

        /// <summary>
        /// 是否在答应模式下
        /// </summary>
        public bool IsAnswerMode { get; set; } = true;
        //发送线程
        private Thread CommandExecuteThread;
        //用于线程等待执行结果
        private object lockobj = new object();
        //当前发送指令实体
        private CommandInfo currentCommandInfo = null;
        //进行发送的时间
        private int sendtime = 0;
        //要发送的列表
        private Queue<CommandInfo> SendCommandList = new Queue<CommandInfo>();
        //发送线程是否在运行
        public bool IsStart = false;
        /// <summary>
        /// 是否显示发送报文
        /// </summary>
        public bool IsShowSendLog = true;
        //间隔
        public int Interval = 500;

        //发送次数
        public ushort SendCount = 0;

        /// <summary>
        /// 添加发送命令委托
        /// </summary>
        public event Action<CommandInfo> OnAddSendCommandEvent;
        /// <summary>
        /// 将命令添加到发送队列
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="iPEndPoint"></param>
        /// <param name="commanddata"></param>
        /// <param name="IsAnswer"></param>
        /// <param name="sendOneTime"></param>
        /// <returns></returns>
        public CommandInfo AddSendCommand(ModulesType moduleType, IPEndPoint iPEndPoint, byte[] commanddata, bool IsAnswer, bool sendOneTime = false)
        {
            // The constructor takes the command byte from commanddata[0]; UdpSendFormant then
            // builds the framed packet with SendCount passed by reference, so it may update this
            // instance's counter, and the CommandInfo it returns is the one queued and handed
            // back.
            CommandInfo commandInfo =new CommandInfo(moduleType, iPEndPoint, commanddata, IsAnswer,sendOneTime);
            //格式化出最终报文
            commandInfo = PublicCommand.UdpSendFormant(commandInfo, ref SendCount);
            // The sender thread dequeues under this same lock, so the queue is only touched while
            // lockobj is held.
            lock (lockobj)
            {
                SendCommandList.Enqueue(commandInfo);
            }
            // Handlers run after the command is queued, so the sender thread may already have
            // picked it up by then.
            OnAddSendCommandEvent?.Invoke(commandInfo);
            //执行发送
            if (!IsStart)
            {
                // IsStart is also the flag the loop checks each pass; setting it true is enough to
                // resume a loop that went idle after draining the queue.
                IsStart = true;
                // The thread is created only once per instance and its loop has no exit, so later
                // calls only switch IsStart back on.
                if (CommandExecuteThread == null)
                {
                    CommandExecuteThread = new Thread(onSendCommand);
                    // As a background thread it does not keep the process alive when the
                    // application shuts down.
                    CommandExecuteThread.IsBackground = true;
                    CommandExecuteThread.Start();
                }
            } 
            // The returned object is the live instance the sender changes, so callers can watch
            // its executeState, sendcount and timestamps move.
            return commandInfo;
        }
        /// <summary>
        /// 命令发送
        /// </summary>
        private void onSendCommand()
        {
            // Each pass does at most one send step for currentCommandInfo: a first send, one
            // resend, or marking a timeout. sendtime stays 0 after the first send and rises after
            // each resend, so resends happen at sendtime 0, 1, 2 and 3, and the pass that sees 4
            // sets Timeout; an unanswered command therefore goes out five times before the next
            // one is taken.
            while (true)
            {
                //暂停发送线程
                if (IsStart)
                {
                    // Takes the next queued command when none is current; with an empty queue
                    // currentCommandInfo stays null and nothing is sent this pass.
                    if (currentCommandInfo == null)
                    {
                        lock (lockobj)
                        {
                            if (SendCommandList.Count > 0)
                            {
                                currentCommandInfo = SendCommandList.Dequeue();
                            }
                            // Reset even when nothing was dequeued, so each new command starts its
                            // retry count at zero.
                            sendtime = 0;
                        }
                    }

                    if (currentCommandInfo != null)
                    {
                        // A command counts as done once IsReceived is set or its state is
                        // Received, End, Finished or Timeout. The next queued command replaces it
                        // here; with an empty queue the current command is cleared and IsStart
                        // drops, so the loop idles until AddSendCommand sets it again.
                        lock (lockobj)
                        {
                            //如果当前要执行的命令已经是接收到了或者是超时了，需要将获取下一条命令。
                            if ((currentCommandInfo.IsReceived == true || currentCommandInfo.executeState == ExecuteState.Received || currentCommandInfo.executeState == ExecuteState.End || currentCommandInfo.executeState == ExecuteState.Finished) || currentCommandInfo.executeState == ExecuteState.Timeout)
                            {
                                if (SendCommandList.Count > 0)
                                {
                                    currentCommandInfo = SendCommandList.Dequeue();
                                }
                                else
                                {
                                    IsStart = false;
                                    currentCommandInfo = null;
                                }
                                sendtime = 0;
                            }
                        }
                        // After going idle the rest of the pass is skipped, because
                        // currentCommandInfo is now null and the branches below dereference it.
                        if (!IsStart)
                        {
                            continue;
                        }
                        BaseResponse response = null;
                        //当发送次数大于设置值时，表示已经超时
                        if (sendtime > 3)
                        {
                            // No packet is sent on this pass; the done check at the top of the
                            // next pass moves on to the next command.
                            SetExecuteState(ExecuteState.Timeout);
                        }
                        //第一次要发送的
                        else if (currentCommandInfo.executeState == ExecuteState.Unsent && sendtime == 0)
                        {
                            // Only a command still Unsent on its first pass gets here; on success
                            // Send itself sets the Sent state.
                            response = Send(currentCommandInfo.ModuleType, currentCommandInfo.iPEndPoint, currentCommandInfo.SendData, currentCommandInfo.IsAnswer);
                            if (!response.ISuccess)
                            {
                                // A failed first send ends the command without retries, and the
                                // next pass treats it as done.
                                SetExecuteState(ExecuteState.End);
                            }
                            else if (currentCommandInfo.SendOneTime)
                            {
                                // Fire-and-forget commands are dropped after one successful send
                                // without waiting for a reply; continue skips the sleeps at the
                                // bottom, so this Sleep keeps the pacing.
                                currentCommandInfo = null;
                                Thread.Sleep(Interval);
                                continue;
                            }
                            // sendcount goes from its initial -1 to 0 to mark the first
                            // transmission; sendtime stays 0, so the first resend also records 0.
                            currentCommandInfo.sendcount = 0;
                        }
                        //其他次发送的。
                        else
                        {
                            //发送命令后，将执行下一次发送
                            if (currentCommandInfo.SendOneTime)
                            {
                                // A SendOneTime command that did not take the first-send branch is
                                // dropped here instead of being resent.
                                currentCommandInfo = null;
                                Thread.Sleep(Interval);
                                continue;
                            }
                            //是否是已经接收到了
                            if (!currentCommandInfo.IsReceived && (currentCommandInfo.executeState == ExecuteState.Sent || currentCommandInfo.executeState == ExecuteState.Resend))
                            {
                                //传输报文中“传输编号”需要加1
                                 currentCommandInfo= PublicCommand.UdpSendFormant(currentCommandInfo, ref SendCount);
                                // UdpSendFormant runs again before each resend, so the SendData
                                // that ReceiveAnswer compares against is always the packet of the
                                // latest transmission.
                                response = Send(currentCommandInfo.ModuleType, currentCommandInfo.iPEndPoint, currentCommandInfo.SendData, currentCommandInfo.IsAnswer);
                                //发送次数
                                currentCommandInfo.sendcount = sendtime;
                                if (response.ISuccess)
                                {
                                    SetExecuteState(ExecuteState.Resend);
                                }
                                else
                                {
                                    SetExecuteState(ExecuteState.End);
                                }
                                // sendtime counts resends only; sendcount above keeps the value
                                // from before this increment.
                                sendtime++;
                            }
                        }
                    }
                }
                // Every pass sleeps Interval, and answer mode adds another Interval while nothing
                // is current or no reply has come, so with the default 500 a waiting command is
                // resent roughly every 1000 ms.
                Thread.Sleep(Interval);

                if (IsAnswerMode && (currentCommandInfo == null || !currentCommandInfo.IsReceived))
                {
                    Thread.Sleep(Interval);
                }
            }
        }
        /// <summary>
        /// 设置执行状态
        /// </summary>
        /// <param name="state"></param>
        private void SetExecuteState(ExecuteState state)
        {
            // Holding lockobj keeps state changes from interleaving with ReceiveAnswer and the
            // queue handling; the lock is re-entrant, so callers already holding it can call this.
            // It acts on whichever command is current and does nothing when none is.
            lock (lockobj)
            {
                if (currentCommandInfo != null)
                    currentCommandInfo.SetExecuteState(state);
            }
        }
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="modulesType">分析仪模块</param>
        /// <param name="comdata">要发送的报文数据</param>
        /// <param name="IsAnswer">该发送命令是否要接口采集器的答复</param>
        /// <returns></returns>
        protected BaseResponse Send(ModulesType modulesType, IPEndPoint iPEndPoint, byte[] comdata, bool IsAnswer = false)
        {
            // Sends through the communication object Service.GetCommunication returns for the
            // module. ISuccess is set true only after that call returns without throwing; any
            // exception becomes the response Message instead of reaching the sender thread.
            BaseResponse response = new BaseResponse();
            try
            {
                // A null endpoint sends nothing and only fills Message.
                if (iPEndPoint != null)
                {
                    // After the device send, the Sent state goes to currentCommandInfo, not to
                    // anything built from these arguments, so Send expects to be called for the
                    // current command.
                    var coms = Service.GetCommunication(modulesType);
                    //向设备发送数据
                     coms.Send(coms, iPEndPoint, comdata);
                    //设置发送状态
                    SetExecuteState(ExecuteState.Sent);
                    System.Diagnostics.Debug.WriteLine(modulesType.ToString() + ",下行 " + BitConverter.ToString(comdata));
                    // File logging follows the global SystemSetting.Default.IsShowSendLog, not
                    // this instance's IsShowSendLog field; the debug output above is written
                    // either way.
                    if (SystemSetting.Default.IsShowSendLog)
                    {
                       
                        DuiHelperLog.WriteLog($"Send:{BitConverter.ToString(comdata)}");
                    }
                    response.ISuccess = true;
                }
                else
                    response.Message = "无设备在线!";
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
            }
            return response;
        }

        /// <summary>
        /// 接收数据，当接收类型为命令应接的命令判断数据，其他情况接收线程自行接收数据
        /// </summary>
        /// <param name="data"></param>
        public void ReceiveAnswer(byte[] data)
        {
            // Only the reply to currentCommandInfo can match; replies for queued or already
            // replaced commands are ignored. A packet matches when it is longer than six bytes,
            // byte 3 is 0x0A, byte 4 equals Command, and bytes 5 and 6 equal the sixth- and
            // fifth-from-last bytes of SendData; for a 20-byte SendData those are indices 14 and
            // 15.
            try
            {
                    //只接收应答数据(接口与接骨都有应答功能) 报文第四位表述是否应答数据：20上行数据；10是答复上行数据20的数据
                    if (data != null && data.Length > 6 && data[3] == 0X0A)
                    {
                        lock (lockobj)
                        {
                            if (currentCommandInfo != null)
                            {
                                if (currentCommandInfo.Command == data[4])
                                {
                                    // A SendData shorter than six bytes gives a negative index,
                                    // and the exception goes to the catch below.
                                    int dataLen = currentCommandInfo.SendData.Length;
                                    if (currentCommandInfo.SendData[dataLen - 6] == data[5] && currentCommandInfo.SendData[dataLen - 5] == data[6])
                                    {
                                        // Either IsReceived or the Received state is enough for
                                        // the send loop to move on at its next done check.
                                        currentCommandInfo.IsReceived = true;
                                        SetExecuteState(ExecuteState.Received);
                                    }
                                    else
                                    {

                                    }
                                }
                            }
                        }
                    }

            }
            catch (Exception ex)
            {
                // Errors are shown through DisplayException and are not thrown back to whoever
                // delivered the packet.
                DuiHelpers.DuiHelperMessage.DisplayException(ex);
            }
        }

        /// <summary>
        /// 返回命令注释&描述
        /// </summary>
        private Dictionary<ModulesType, Dictionary<byte, string>> CommandAnnotationDic = new Dictionary<ModulesType, Dictionary<byte, string>>();
        /// <summary>
        /// 添加注释
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="com"></param>
        /// <returns></returns>
        public void AddCommandAnnotation(ModulesType moduleType, byte com,string trans)
        {
            // Inserts or replaces the text for one command byte and creates the module's inner map
            // on first use.
            if (!CommandAnnotationDic.ContainsKey(moduleType))
            {
                CommandAnnotationDic.Add(moduleType, new Dictionary<byte, string>());
            }
            if(CommandAnnotationDic[moduleType].ContainsKey(com))
            {
                CommandAnnotationDic[moduleType][com] = trans;
            }
            else
            {
                CommandAnnotationDic[moduleType].Add(com, trans);
            }
        }
        /// <summary>
        /// 添加注释
        /// </summary>
        /// <param name="moduleType"></param>
        public void AddCommandAnnotation(ModulesType moduleType)
        {
            // Loads annotations from the setting section named after the enum member plus "Cmd".
            // Each key is parsed as a hex byte, so a key of 1A maps to command 26; keys that are
            // not hex or exceed FF are skipped. Existing entries are overwritten, ModulesType.None
            // is ignored, and any exception is swallowed, keeping whatever was loaded before it.
            try
            {
                if (moduleType != ModulesType.None)
                {
                    string sectionName = Enum.GetName(typeof(ModulesType), moduleType);
                    if (!CommandAnnotationDic.ContainsKey(moduleType))
                    {
                        CommandAnnotationDic.Add(moduleType, new Dictionary<byte, string>());
                    }
                    List<ModelSetting> appInfos = DuiHelperSetting.GetDataType(sectionName + "Cmd");
                    if (appInfos != null)
                    {
                        foreach (var i in appInfos)
                        {
                            byte comandByte;
                            if (Byte.TryParse(i.Key, System.Globalization.NumberStyles.HexNumber, null, out comandByte))
                            {
                                if (CommandAnnotationDic[moduleType].ContainsKey(comandByte))
                                {
                                    CommandAnnotationDic[moduleType][comandByte] = i.Value;
                                }
                                else
                                {
                                    CommandAnnotationDic[moduleType].Add(comandByte, i.Value);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// 获取注释
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="com"></param>
        /// <returns></returns>
        public string GetCommandAnnotation(ModulesType moduleType,byte com)
        {
            // Returns null when either the module or the command byte has no annotation.
            string com_ = null;
            if (CommandAnnotationDic.ContainsKey(moduleType))
                if (CommandAnnotationDic[moduleType].ContainsKey(com))
                    com_ = CommandAnnotationDic[moduleType][com];
            return com_;
        }

    }
    /// <summary>
    /// 命令实体
    /// </summary>
    public class CommandInfo
       : DuiHelpers.MVVM.ViewModelBase
    {

        /// <summary>
        /// Static, so one switch turns property-change notifications on or off for every
        /// CommandInfo; field updates and the state-change callback happen either way.
        /// </summary>
        public static bool IsEnableRaise;

        /// <summary>
        /// A null or empty commandData leaves Command at 0. SendData is not set here and stays null
        /// until assigned, so CommandString returns null until then.
        /// </summary>
        public CommandInfo(ModulesType moduleType, IPEndPoint ipEndPoint,
          byte[] commandData, bool isAnswer, bool sendOneTime = false)
        {
            this.ModuleType = moduleType;
            this.iPEndPoint = ipEndPoint;
            this.CommandData = commandData;
            this.IsAnswer = isAnswer;
            if (commandData != null && commandData.Length != 0)
                this.Command = commandData[0];
            CreateTime = System.DateTime.Now;
            SendOneTime = sendOneTime;
        }
        /// <summary>
        ///  执行命令的发生类型  
        /// </summary>
        public ModulesType ModuleType { get; set; }
        /// <summary>
        /// 执行命令的目标地址
        /// </summary>
        [NonSerialized]
        public System.Net.IPEndPoint iPEndPoint;
        /// <summary>
        /// 是否只执行一次
        /// </summary>
        public bool SendOneTime { get; set; } = false;
        /// <summary>
        /// 命令字
        /// </summary>
        public byte Command { get; set; }
        /// <summary>
        /// 命令注释
        /// </summary>
        public string CommandAnnotation { get; set; }
        /// <summary>
        /// 字符串形态的指令执行状态 
        /// </summary>
        public string StateString { get; set; } = "Unsent";

        [NonSerialized]
        public System.Action<CommandInfo> ActionExecuteStateChange;

        /// <summary>
        /// 是否要应答
        /// </summary>
        private bool isAnswer = false;
        /// <summary>
        /// 是否要应答
        /// </summary>
        public bool IsAnswer {
            get
            {
                return isAnswer;
            }
            set
            {
                isAnswer = value;
                if (IsEnableRaise)
                {
                    RaisePropertyChanged("IsAnswer");
                }
            }
        }
        /// <summary>
        /// 指令
        /// </summary>
        public byte[] CommandData { get; set; }
        private byte[] _SendData;
        /// <summary>
        /// 发送指令(使用命令传输方法转换后的命令)
        /// </summary>
        public byte[] SendData
        {
            get
            {
                return _SendData;
            }
            set
            {
                _SendData = value;
                if (IsEnableRaise)
                {
                    RaisePropertyChanged("SendData");
                }
            }
        }
       /// <summary>
       /// -1 marks a command that was never sent; onSendCommand sets 0 after the first send and the
       /// resend index after that.
       /// </summary>
       private int _sendcount=-1;
        /// <summary>
        /// 发送次数
        /// </summary>
        public int sendcount { get {
                return _sendcount;
            } set
            {
                _sendcount = value;
                if (IsEnableRaise)
                {
                    RaisePropertyChanged("sendcount");
                }
            }
        }
        /// <summary>
        /// 是否接收到回复
        /// </summary>
        public bool IsReceived { get; set; }
        /// <summary>
        /// 创建此命令实体类的时间
        /// </summary>
        public DateTime CreateTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 发送时间
        /// </summary>
        public string SendT { get; set; }
        /// <summary>
        /// 接收到当前命令答应的时间
        /// </summary>
        public string RecT { get; set; }
        /// <summary>
        /// 执行结束时间
        /// </summary>
        public string FinalT { get; set; }
        /// <summary>
        /// 执行超时时间
        /// </summary>
        public string TimeOut { get; set; }
        /// <summary>
        /// 最后执行时间
        /// </summary>
        public DateTime LastTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 执行命令字符串
        /// </summary>
        public string CommandString
        {
            // BitConverter gives hyphen-separated hex pairs, for example bytes 0x01 and 0xAB
            // become "01-AB".
            get
            {
                if (this.SendData == null)
                    return null;
                else
                    return BitConverter.ToString(this.SendData);
            }
        }
        private ExecuteState _executeState;
        /// <summary>
        /// 当前执行状态
        /// </summary>
        public ExecuteState executeState
        {
            get
            {
                return _executeState;
            }
            // Assigning executeState directly skips the timestamps, notifications and callback
            // that SetExecuteState performs.
            set
            {
                _executeState = value;
            }
        }
        /// <summary>
        /// 设置设置执行状态
        /// </summary>
        /// <param name="executeState"></param>
        public void SetExecuteState(ExecuteState executeState)
        {
            // Each state change stamps its time string in MM-dd HH:mm:ss form, for example
            // Received fills RecT. Resend and End stamp nothing, but each transmission passes
            // through Sent inside Send, so SendT tracks the latest transmission.
            _executeState = executeState;

            switch (_executeState)
            {
                case ExecuteState.Sent:
                case ExecuteState.IsRunning:
                    SendT= DateTime.Now.ToString("MM-dd HH:mm:ss");
                    if (IsEnableRaise)
                    {
                        RaisePropertyChanged("SendT");
                    }
                    break;
                case ExecuteState.Received:
                     RecT = DateTime.Now.ToString("MM-dd HH:mm:ss");
                    if (IsEnableRaise)
                    {
                        RaisePropertyChanged("RecT");
                    }
                    break;
                case ExecuteState.Finished:
                    FinalT = DateTime.Now.ToString("MM-dd HH:mm:ss");
                    if (IsEnableRaise)
                    {
                        RaisePropertyChanged("FinalT");
                    }
                    break;
                case ExecuteState.Timeout:
                    TimeOut= DateTime.Now.ToString("MM-dd HH:mm:ss");
                    if (IsEnableRaise)
                    {
                        RaisePropertyChanged("TimeOut");
                    }
                    break;
            }
            // ToString gives the member name, so GetField returns that field's name; for a value
            // with no named member ToString gives a number, GetField finds nothing and StateString
            // becomes null.
            StateString =typeof(ExecuteState).GetField(executeState.ToString())?.Name;
            LastTime = DateTime.Now;
            if (IsEnableRaise)
            {
                RaisePropertyChanged("StateString");
                RaisePropertyChanged("LastTime");
                RaisePropertyChanged("CommandString");
            }
            // The callback runs on whatever thread changed the state, the sender thread or the
            // receive path, and while lockobj is held whenever the change came through
            // CommandExecute.
            if (this.ActionExecuteStateChange != null)
            {
                this.ActionExecuteStateChange(this);
            }
        }

    }
}
