/*
 * Uploads concentration readings to a TCP server as framed ASCII packets and tracks the server's
 * replies through the numeric state field. MakeSendDataPack turns an HJ212Param into a key=value
 * body, and GetCompleteSendByte wraps that body in header, length, CRC and trailer bytes. SendData
 * runs a background loop that moves through Connect (state 1), send (2), Receive (3) and Analysis
 * with CNDelegte (4 to 6). CNDelegte can answer some command codes with an ExeRtn packet on the
 * same socket. Progress and log rows reach the UI through OnAfterSendData and the static
 * OnAfterAddData, both raised via application.OnUpdateUI. The state, the socket, the parse fields
 * and the byte buffers are instance fields shared by all these steps, so one instance can carry
 * only one exchange at a time.
 */
using DuiHelpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obvalio.Core.Interface;
using System.IO;
namespace Obvalio.Component.UploadData
{
    /// <summary>
    /// The state field drives every loop: 0 not connected, 1 connected, 2 packet sent, 3 reply
    /// received or one failed receive, 4 reply carried a CN field, 5 ExeRtn answer sent back, 6
    /// server's ExeRtn received; any value of 3 or more ends the current exchange.
    /// </summary>
    public class TCPClient
    {
        #region -- 公共属性、变量 --

        #region -- 事件 --
        /// <summary>
        /// Receives the current upData after UpdateState has written its Remark and SendTime.
        /// </summary>
        public Action<UpLoadData> OnAfterSendData;
        /// <summary>
        /// Static, so every instance raises the same handler; the tuple holds a fixed module label,
        /// "S" or "R", an empty ip, the time text, the data text and a status text.
        /// </summary>
        public static Action<Tuple<string, string, string, string, string, string>> OnAfterAddData;
        /// <summary>
        /// Raised only by the batch SendData, once, with true when the loop ends or is cancelled
        /// and false when an exception escaped.
        /// </summary>
        public Action<bool> GetFinishFlag;
        /// <summary>
        /// Polled before each batch item; returning true stops the batch before that item is
        /// connected or sent.
        /// </summary>
        public Func<bool> FunInterrupt;
        /// <summary>
        /// Gets the text after "CN=" for each CN token in a reply, before CNDelegte reacts to it.
        /// </summary>
        public Action<string> action_RecCN;
        /// <summary>
        /// Gets the whole decoded reply text whenever a reply contains an ExeRtn token.
        /// </summary>
        public Action<string> action_RecExeRtn;
        #endregion
        //设备状态 
        public int state = 0;
        //tcp连接
        public Socket tcpClient = null;
        //是否接收成功标志
        private bool receiveSucess = false;
        /// <summary>
        /// Passed into Analysis by Receive; its sendModleEnum becomes SendSucess when an ExeRtn
        /// token arrives.
        /// </summary>
        public SendByteModle CurrentSendByteModle = new SendByteModle();
        //接收上传数据
        public RecN7000UPloadData recN7000UPloadData = new RecN7000UPloadData();
        /// <summary>
        /// 数据上报使用
        /// 上传数据参数
        /// </summary>
        public HJ212Param SendParamenters = new HJ212Param();
        /// <summary>
        /// Read by UnitChange and by ID case 3 of MakeSendDataPack; no other layout uses it.
        /// </summary>
        public string DisplayUnit { get; set; } = "ppb";
        /// <summary>
        /// Resolved once when the object is created; if it is null, AddData and UpdateState do
        /// nothing.
        /// </summary>
        private IApplication application = IOC.Default.GetInstance<IApplication>();
        #endregion
        #region -- 私有属性、变量 --

        /// <summary>
        /// Output buffer of MakeSendDataPack, cleared and refilled on every call, so two calls must
        /// not overlap.
        /// </summary>
        private List<byte> sendbytes = new List<byte>();
        string SendStr = string.Empty;
        private string[] StrList;//接收命令列表
        public UpLoadData upData = null;
        private List<byte> recList = new List<byte>();//接收数组
        private int ReceiveRollCo = 0;//接收来的滚动计数
        private string Logstr = string.Empty;
        private string ASCIIStr = string.Empty;
        string str = string.Empty;
        /// <summary>
        /// Analysis splits replies on all three characters, so pairs joined by ';', ',' or the
        /// '&amp;&amp;' CP markers become separate tokens.
        /// </summary>
        char[] ch = { ';', ',', '&' };
        /// <summary>
        /// Loop index for Analysis, kept as a field instead of a local, so it is shared across
        /// calls.
        /// </summary>
        int i = 0;
        /// <summary>
        /// 客户端数据日志
        /// </summary>
        /// <param name="data">发送/接收</param>
        /// <param name="length">长度</param>
        /// <param name="msg">备注等</param>
        /// <param name="updat">上传的数据</param>
        void AddData(string type, byte[] data, int length, string msg, UpLoadData updat)
        {
            // The key is the direction tag passed by callers, "S" for sent packets and "R" for
            // received data or errors.
            var key = type;
            var ip = "";
            var dt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string msgstr = msg;
            string[] args = null;
            string ASCIIstr = "";
            // When bytes are given, updat must not be null because its SampleName is read, and msg
            // is replaced by the fixed status text; when data is null only msg is used, which lets
            // Connect pass a null updat.
            if (data != null)
            {
                ASCIIstr = "样品名称:" + updat.SampleName + "_" + System.Text.Encoding.UTF8.GetString(data, 0, length);
                msgstr = "已发送";
            }
            else
            {
                ASCIIstr = msg;
            }
            // The tuple is built inside the delegate, but from locals captured at call time, so
            // later calls cannot change its text.
            application?.OnUpdateUI(new Action(() =>
            {
                var data1 = Tuple.Create("ModuleTypeName", key, ip, dt, ASCIIstr, msgstr);
                OnAfterAddData?.Invoke(data1);
            }));
        }

        /// <summary>
        /// 更新状态,发送界面备注
        /// </summary>
        /// <param name="Remark"></param>
        void UpdateState(string Remark)
        {
            // upData is read when the delegate runs, not when UpdateState is called; after the
            // batch loop has moved on, it may update the newer item.
            application?.OnUpdateUI(new Action(() =>
            {
                upData.Remark = Remark;
                upData.SendTime = DateTime.Now;
                OnAfterSendData?.Invoke(upData);
            }));
        }
        #endregion

        #region -- NOVA国标生成发送数据包 --
        /// <summary>
        /// Framing buffer of GetCompleteSendByte, separate from sendbytes so a framed packet can be
        /// built from a body without clearing it.
        /// </summary>
        private List<byte> sendByte = new List<byte>();
        /// <summary>
        /// NOVA国标生成发送数据包
        /// </summary>
        /// <param name="sendenum">拼接哪个命令</param>
        /// <param name="hj212">拼接数据的各个参数</param>
        /// <returns></returns>
        public byte[] MakeSendDataPack(string sendenum, HJ212Param hj212)
        {
            try
            {
                sendbytes.Clear();
                SendStr = string.Empty;
                // A sendenum other than the two handled cases leaves SendStr empty, so the method
                // returns an empty array.
                switch (sendenum)
                {
                    case "N7000Upload":
                        //拼接"QN;ST;CN;PW;MN;Flag;DataTimee"
                        SendStr = "QN=" + hj212.QN + ";"
                            + "ST=" + hj212.ST + ";"
                            + "CN=" + hj212.CN + ";"
                            + "PW=" + hj212.PW + ";"
                            + "MN=" + hj212.MN + ";"
                            + "Flag=" + hj212.Flag + ";";
                        /// <summary>
                        /// 添加参数
                        /// 前面的QN;ST;CN;PW;MN;Flag;DataTimee每个指令都是相同的
                        /// ***************改参数 HJ212Param hj212*****************
                        /// 1.需要 MN = xxx
                        /// 2.Cp=xxxxx (yyyy)
                        /// 3.c_x_1:N,c_x_2:2
                        /// 4.c_x_1_01:xx_xx,c_x_2_01:xx_xx
                        /// ***************改参数 HJ212Param hj212*****************
                        /// 
                        int switchmodle = hj212.ID;
                        // ID chooses how the CP section is laid out; cases 0 to 3 all need a
                        // non-null ConcDic and a QN long enough for their Remove call.
                        switch (switchmodle)
                        {
                            // Case 0 ends every pair with ';', including the last, so the body
                            // ends ";&&".
                            case 0:
                                // DataTime is QN (yyyyMMddHHmmssfff) without its milliseconds:
                                // 20201103020751554 gives 20201103020751.
                                SendStr += "CP=&&DataTime=" + hj212.QN.Remove(14, 3) + ";";
                                foreach (var v in hj212.ConcDic)
                                {
                                    SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", v.Value) + "," + v.Key + "-Flag=N;";
                                }
                                break;
                            // Case 1 leaves ';' off only the last pair, so with entries a=1.5 and
                            // b=2 the CP text is "a-Rtd=1.50,a-Flag=N;b-Rtd=2.00,b-Flag=N"
                            // followed by "&&".
                            case 1:
                                int i1 = 0;
                                SendStr += "CP=&&DataTime=" + hj212.QN.Remove(14, 3) + ";";
                                foreach (var v in hj212.ConcDic)
                                {
                                    i1++;
                                    if (i1 == hj212.ConcDic.Count)
                                    {
                                        SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", v.Value) + "," + v.Key + "-Flag=N";
                                    }
                                    else
                                    {
                                        SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", v.Value) + "," + v.Key + "-Flag=N;";
                                    }
                                }
                                break;
                            // Same pair layout as case 1; only DataTime differs, because Remove(9,
                            // 7) drops the characters at indexes 9 to 15 of QN, so QN needs at
                            // least 16 characters.
                            case 2:
                                int i = 0;
                                SendStr += "CP=&&DataTime=" + hj212.QN.Remove(9, 7) + ";";
                                foreach (var v in hj212.ConcDic)
                                {
                                    i++;
                                    if (i == hj212.ConcDic.Count)
                                    {
                                        SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", v.Value) + "," + v.Key + "-Flag=N";
                                    }
                                    else
                                    {
                                        SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", v.Value) + "," + v.Key + "-Flag=N;";
                                    }
                                }
                                break;
                            // Case 3 uses the case 1 separator rule and scales each value by
                            // UnitChange for the current DisplayUnit.
                            case 3:
                                int i2 = 0;
                                SendStr += "CP=&&DataTime=" + hj212.QN.Remove(14, 3) + ";";
                                //这里按照国标分钟比对的数据的单位是微克，混标是在其他仪器上配置的单位  传到到我们产品上的单位都是PPB
                                //所以得区分一下这个单位, 在SendData前传进来了单位
                                foreach (var v in hj212.ConcDic)
                                {
                                    i2++;
                                    // With DisplayUnit "μg/m3", UnitChange returns 1, so a value
                                    // of 22.4 becomes 22.4 * 12 / 22.4 = 12 and is written as
                                    // "12.00".
                                    if (DisplayUnit == "μg/m3")
                                    {
                                        //ppb 转ug/m3  *分子量/22.4,苯seica的浓度的分子量是12g/mol,
                                        //计算: ug/m3 =   ppb * 12 //22.4* 0.001(取整) *0.001(因单位要求是10-3,所有从微克转为1031) 
                                        SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", ((double)v.Value * 12.0 / 22.4f) * UnitChange()) + "," + v.Key + "-Flag=N";
                                        if (i2 != hj212.ConcDic.Count)
                                        {
                                            SendStr += ";";
                                        }
                                    }
                                    else
                                    {
                                        if (i2 == hj212.ConcDic.Count)
                                        {
                                            // For "ppm" the factor is 0.001, so 1500 is written as
                                            // "1.50"; for "ppb" or "nmol/mol" the value is written
                                            // unchanged.
                                            SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", (double)v.Value * UnitChange()) + "," + v.Key + "-Flag=N";
                                        }
                                        else
                                        {
                                            SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", (double)v.Value * UnitChange()) + "," + v.Key + "-Flag=N;";
                                        }
                                    }
                                }
                                break;
                            default:
                                foreach (var v in hj212.ConcDic)
                                {
                                    SendStr += v.Key + "-Rtd=" + string.Format("{0:f2}", v.Value) + "," + v.Key + "-Flag=N;";
                                }
                                break;
                        }
                        // Closes the CP section, so the body ends with "&&" in every ID case.
                        SendStr += "&&";
                        break;
                    // The reply body carries no PW, MN or concentration pairs, only the fixed
                    // ExeRtn=1 inside CP.
                    case "N7000UploadExeRtn":
                        /// <summary>
                        /// 添加参数
                        /// 返回数据需要加一下参数
                        /// ***************改参数 HJ212Param hj212*****************
                        /// 1.需要 MN = xxx
                        /// 2.Cp=xxxxx (yyyy)
                        /// ***************改参数 HJ212Param hj212*****************
                        /// 
                        SendStr = "QN=" + hj212.QN + ";"
                            + "ST=" + hj212.ST + ";"
                            + "CN=" + hj212.CN + ";"
                            + "Flag=" + hj212.Flag + ";"
                            + "CP=&&ExeRtn=1&&";
                        break;
                }
                sendbytes.Clear();
                // Encoding.ASCII turns any non-ASCII character in keys or values into '?'.
                sendbytes.AddRange(Encoding.ASCII.GetBytes(SendStr));

            }
            catch (Exception)
            {
                // Errors such as a QN too short for Remove reach the caller unchanged; in
                // CNDelegte they end up in Receive's catch.
                throw;
            }
            return sendbytes.ToArray();
        }
        
        #endregion
        #region -- 通信交互方法 --
        /// <summary>
        /// 连接服务端发送数据
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="sendBytes"></param>
        public void SendData(string ip, int port, UpLoadData updata, byte[] sendBytes)
        {
            // Returns right away; the caller learns about progress only through OnAfterSendData
            // and OnAfterAddData.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Blocks until a connection succeeds, retrying every second, and leaves state
                    // at 1; an unparsable ip throws and ends in the outer catch.
                    Connect(ip, port);
                    upData = updata;
                    while (state >= 0)
                    {
                        if (state == 1)//连接成功
                        {
                            try
                            {
                                // The body is framed again on every attempt, so a resend after a
                                // reconnect uses a fresh copy.
                                var realdata = GetCompleteSendByte(sendBytes);
                                int sendlength = tcpClient.Send(realdata);
                                AddData("S", realdata, realdata.Length, " " + Encoding.ASCII.GetString(realdata, 0, realdata.Length), updata);
                                Console.WriteLine(DateTime.Now.ToString() + " 发送数据中:" + Encoding.ASCII.GetString(realdata, 0, realdata.Length));
                                UpdateState("发送中");
                                // Only a positive byte count moves the state to 2; otherwise state
                                // stays 1 and the next pass sends again.
                                if (sendlength > 0)
                                {
                                    state = 2;
                                }
                            }
                            catch (Exception ex)
                            {
                                UpdateState("发送异常");
                                Console.WriteLine(DateTime.Now.ToString() + " 发送异常:" + ex.Message);
                                DuiHelperLog.WriteLog(" 发送异常:" + ex.Message);
                                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                                // State is reset before Connect; otherwise Connect would skip
                                // reconnecting because state is still 1. Connect leaves it at 1
                                // again, so the packet is resent.
                                state = 0;
                                tcpClient.Close();
                                Connect(ip, port);
                            }
                        }
                        else if (state >= 2)//已发送
                        {
                            // Blocks for up to the 50-second receive timeout, then leaves state at
                            // 3 or more on success, on a closed peer, or on a timeout.
                            Receive(updata);
                        }
                        // One-second pause on every pass, including right after sending, before
                        // the next Receive.
                        Thread.Sleep(1000);
                        // State 6 means the server's ExeRtn was seen; 3, 4 or 5 end the exchange
                        // as plain "发送结束".
                        if (state >= 3)//已接收·
                        {
                            Console.WriteLine(DateTime.Now.ToString() + " 本次发送结束");
                            DuiHelperLog.WriteLog(" 本次发送结束");
                            //这里可能会有延迟
                            if (state == 6)
                                UpdateState("上传成功");
                            else
                                UpdateState("发送结束");

                            // Resetting to 0 makes the next Connect call open a new socket.
                            state = 0;
                            tcpClient.Close();
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            });
        }

        /// <summary>
        /// sendBytes is read by index in step with updata, so both lists must be the same length
        /// and in the same order.
        /// </summary>
        public void SendData(string ip, int port, List<UpLoadData> updata, List<byte[]> sendBytes)
        {
            bool finish = false;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    int i = 0;
                    foreach (var item in updata)
                    {
                        // A null or false result from FunInterrupt lets the batch go on.
                        var cancelInfo = this.FunInterrupt?.Invoke();
                        if (cancelInfo == true)
                        {
                            return true;
                        }
                        // After a finished item, state is 0, so each item gets a new socket; a
                        // null item still connects, and because state stays 1 the next item reuses
                        // that socket.
                        Connect(ip, port);
                        if (item != null)
                        {
                            upData = item;
                            while (state >= 0)
                            {
                                if (state == 1)//连接成功
                                {
                                    try
                                    {
                                        var realdata = GetCompleteSendByte(sendBytes[i]);
                                        int sendlength = tcpClient.Send(realdata);
                                        AddData("S", realdata, realdata.Length, " " + Encoding.ASCII.GetString(realdata, 0, realdata.Length), item);
                                        System.Diagnostics.Debug.WriteLine(i);
                                        Console.WriteLine(DateTime.Now.ToString() + " 发送数据中:" + Encoding.ASCII.GetString(realdata, 0, realdata.Length));
                                        UpdateState("发送中");
                                        if (sendlength > 0)
                                        {
                                            state = 2;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        UpdateState("发送异常");
                                        Console.WriteLine(DateTime.Now.ToString() + " 发送异常:" + ex.Message);
                                        DuiHelperLog.WriteLog(" 发送异常:" + ex.Message);
                                        DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                                        state = 0;
                                        tcpClient.Close();
                                        Connect(ip, port);
                                    }
                                }
                                else if (state >= 2)//已发送
                                {
                                    Receive(item);
                                }
                                Thread.Sleep(1000);
                                if (state >= 3)//已接收·
                                {
                                    Console.WriteLine(DateTime.Now.ToString() + " 本次发送结束");
                                    DuiHelperLog.WriteLog(" 本次发送结束");
                                    //这里可能会有延迟
                                    if (state == 6)
                                        UpdateState("上传成功");
                                    else
                                        UpdateState("发送结束");

                                    // There is no return here. After state drops to 0 the break
                                    // ends the while loop, which moves on to the next item.
                                    state = 0;
                                    tcpClient.Close();
                                    break;
                                }
                            }
                        }
                        // Advanced even for null items, so sendBytes[i] stays aligned with the
                        // current item.
                        i++;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                    return false;
                }
            }).ContinueWith(t =>
            {
                // t.Result is false only when the try block caught an exception; cancellation and
                // normal completion both give true.
                finish = t.Result;
                GetFinishFlag.Invoke(finish);
            });
        }
        /// <summary>
        /// 接收数据线程
        /// </summary>
        /// <param name="updata"></param>
        public void Receive(UpLoadData updata)
        {
            // Nothing happens when the socket is missing or not connected; in that case state is
            // left as it was.
            if (tcpClient != null && tcpClient.Connected)
            {
                try
                {
                    // A single Receive call into a 4096-byte buffer; a reply that arrives in
                    // several segments is analysed only as its first part.
                    byte[] recBytes = new byte[4096];
                    // A receive with no data within 50000 ms throws, so the catch below counts it
                    // as a failed attempt.
                    tcpClient.ReceiveTimeout = 50000;
                    int ReceiveByteNumber = tcpClient.Receive(recBytes);
                    if (ReceiveByteNumber > 0)
                    {
                        receiveSucess = true;
                        byte[] receivedata = new byte[ReceiveByteNumber];
                        Array.Copy(recBytes, receivedata, ReceiveByteNumber);
                        // Set before Analysis, so a reply without CN or ExeRtn still ends the
                        // exchange on the next check.
                        state = 3;
                        Analysis(receivedata, CurrentSendByteModle, updata);
                    }
                    else
                    {
                        // Zero bytes means the peer closed the connection; from state 2 this gives
                        // 3, which ends the exchange.
                        state += 1;
                    }
                }
                catch (Exception)
                {
                    // This catch also receives exceptions thrown from Analysis or CNDelegte, such
                    // as a failed ExeRtn send, and reports them as a timeout; state rises by one
                    // from whatever value Analysis had reached.
                    state += 1;
                    UpdateState("超时未收到回复");
                    AddData("R", null, 0, "样品名称:" + updata.SampleName + "超时未收到回复", updata);
                    Console.WriteLine(string.Format("{0}超时未收到回复:{1}", DateTime.Now.ToString(), state));
                    DuiHelperLog.WriteLog("超时未收到回复");
                }
            }
        }

        /// <summary>
        /// 连接
        /// </summary>
        /// <returns></returns>
        public int Connect(string ip, int port)
        {
            // When state is already 1 or higher, no socket is created and the current state is
            // returned unchanged.
            if (state < 1)
            {
                tcpClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPAddress hostIP = IPAddress.Parse(ip);
                IPEndPoint hostIPEndPoint = new IPEndPoint(hostIP, port);
                EndPoint hostEndPoint = hostIPEndPoint;
                Console.WriteLine(string.Format("{0}开始连接:{1}", DateTime.Now.ToString(), hostIPEndPoint));
                DuiHelperLog.WriteLog(string.Format("开始连接:{0}", hostIPEndPoint));
                // Retries without limit, once per second, until Connect succeeds; exceptions from
                // Socket.Connect are swallowed so the loop can continue.
                while (!tcpClient.Connected)
                {
                    try
                    {
                        //连接获取tcpClient
                        tcpClient.Connect(hostEndPoint);
                    }
                    catch (Exception)
                    {
                    }

                    if (!tcpClient.Connected)
                    {
                        AddData("R", null, 0, string.Format("连接:{0}失败,请检查网络是否正常", hostIPEndPoint), null);
                        Console.WriteLine(string.Format("{0}连接:{1}失败,请检查网络是否正常", DateTime.Now.ToString(), hostIPEndPoint));
                        DuiHelperLog.WriteLog(string.Format("连接:{0}失败,请检查网络是否正常", hostIPEndPoint));
                        state = 0;
                        Thread.Sleep(1000);
                    }
                }
                Console.WriteLine(DateTime.Now.ToString() + "连接成功");
                DuiHelperLog.WriteLog("连接成功");
                state = 1;
            }
            return state;
        }
        /// <summary>
        /// 解析接收到的数据
        /// </summary>
        /// <param name="ReceiveByte"></param>
        /// <param name="sendByte">发送的消息体</param>
        public void Analysis(byte[] ReceiveByte, SendByteModle sendByte, UpLoadData updata)
        {
            // The reply is decoded as ASCII and split into tokens; each token is tested against
            // every key below in order, so the last match decides the state.
            ASCIIStr = Encoding.ASCII.GetString(ReceiveByte);
            StrList = ASCIIStr.Split(ch);
            //解析QN=QN=20130724092130000;ST=91;CN=1062;PW=123456;MN=0000000931154816;Flag=3;CP=&&&&
            //去掉 &&&&QN根据&分割----QN=20130724092130000**ST=91**CN=1062**PW=123456**MN=0000000931154816**Flag=3**CP=**&&
            //***把每个根据=分割 取得前面和后面作为字典的key和value---Key 0 QN;Value 20130724092130000
            //去掉&&&&变成QN=20130724092130000;ST=91;CN=1062;PW=123456;MN=0000000931154816;Flag=3;CP=
            //如第一个进去 0 --- QN 1 -----  20130724092130000
            for (i = 0; i < StrList.Length; i++)
            {
                str = StrList[i];
                // Example: tokens "CN=9014" then "ExeRtn=1" set state 4, then CNDelegte sends an
                // answer and sets 5, then the ExeRtn token sets 6.
                if (str.Contains("CN="))
                {
                    state = 4;
                    // Takes everything after the first "CN=", so the token "CN=9100" yields
                    // "9100".
                    recN7000UPloadData.CN = str.Substring(str.IndexOf("CN=") + "CN=".Length);
                    action_RecCN?.Invoke(recN7000UPloadData.CN);
                    CNDelegte(recN7000UPloadData.CN, updata);
                }
                if (str.Contains("QN="))
                {
                    recN7000UPloadData.QN = str.Substring(str.IndexOf("QN=") + "QN=".Length);
                }
                if (str.Contains("ST="))
                {
                    recN7000UPloadData.ST = str.Substring(str.IndexOf("ST=") + "ST=".Length);
                }
                if (str.Contains("PW="))
                {
                    recN7000UPloadData.PW = str.Substring(str.IndexOf("PW=") + "PW=".Length);
                }
                if (str.Contains("Flag="))
                {
                    recN7000UPloadData.Flag = str.Substring(str.IndexOf("Flag=") + "Flag=".Length);
                }

                // An ExeRtn token marks the upload as complete; state 6 makes the send loop report
                // "上传成功".
                if (str.Contains("ExeRtn="))
                {
                    //先接收9100;9100站询,返回数据后再返回对应的数据包,最后再接收一个9014或9200或9300,返回9014的数据包
                    sendByte.sendModleEnum = SendModleEnum.SendSucess;
                    action_RecExeRtn?.Invoke(ASCIIStr);
                    AddData("R", ReceiveByte, ReceiveByte.Length, "", updata);
                    Console.WriteLine(DateTime.Now.ToString() + "接收返回数据" + ASCIIStr);
                    DuiHelperLog.WriteLog("接收返回数据" + ASCIIStr);
                    Console.WriteLine(DateTime.Now.ToString() + "上传数据包完成.");
                    DuiHelperLog.WriteLog(" 上传数据包完成");
                    state = 6;
                }
            }
        }
        /// <summary>
        /// 返回不同类型换算的比率 
        /// </summary>
        /// <returns></returns>
        public double UnitChange()
        {
            // A DisplayUnit not listed below keeps the factor 1.
            double UChange = 1;
            switch (DisplayUnit)
            {
                case "ppb":
                    UChange = 1;
                    break;
                case "ppm":
                    // 0.001f is a float, so the double it becomes is slightly above 0.001; the
                    // difference does not show at two decimals.
                    UChange = 0.001f;
                    break;
                case "μg/m3":
                    UChange = 1;
                    break;
                case "μmol/mol":
                    // μmol/mol is ppm, so this uses the same factor as the ppm case.
                    UChange = 0.001f;
                    break;
                case "nmol/mol":
                    UChange = 1;
                    break;
            }
            return UChange;
        }
        /// <summary>
        /// Answers a received CN containing 9100 or 9014 by sending the ExeRtn packet built from
        /// SendParamenters on the open socket; a string containing both codes gets two answers.
        /// </summary>
        private void CNDelegte(string str, UpLoadData updata)
        {
            Console.WriteLine("CNDelegte:" + str);
            DuiHelperLog.WriteLog("CNDelegte:" + str);
            if (str.Contains("9100"))
            {
                // Only the 9100 case overwrites the parsed Flag, with "4".
                recN7000UPloadData.Flag = "4";
                byte[] sendByte = MakeSendDataPack("N7000UploadExeRtn", SendParamenters);
                byte[] realdata = GetCompleteSendByte(sendByte);
                int sendlength = tcpClient.Send(realdata);
                AddData("S", realdata, realdata.Length, "发送ExeRtn中", updata);
                UpdateState("发送ExeRtn中");
                Console.WriteLine(DateTime.Now.ToString() + " 发送ExeRtn中:" + Encoding.ASCII.GetString(realdata, 0, realdata.Length));
                DuiHelperLog.WriteLog(" 发送ExeRtn中:" + Encoding.ASCII.GetString(realdata, 0, realdata.Length));
                // State moves to 5 only if bytes were sent; otherwise Analysis has left it at 4.
                if (sendlength > 0)
                {
                    state = 5;
                }
                UpdateState("已发送");
                AddData("S", realdata, realdata.Length, "已发送", updata);
                Console.WriteLine(string.Format("{0} 已发送:{1}", DateTime.Now.ToString(), sendlength));
                DuiHelperLog.WriteLog(string.Format(" 已发送:{0}", sendlength));
            }
            // Same ExeRtn packet and state change as the 9100 case, without touching the parsed
            // Flag.
            if (str.Contains("9014"))
            {
                byte[] sendByte9014 = MakeSendDataPack("N7000UploadExeRtn", SendParamenters);
                byte[] realdata9014 = GetCompleteSendByte(sendByte9014);
                int sendlength9014 = tcpClient.Send(realdata9014);
                AddData("S", realdata9014, realdata9014.Length, "发送ExeRtn中", updata);
                UpdateState("发送ExeRtn中");
                Console.WriteLine(DateTime.Now.ToString() + " 发送ExeRtn中:" + Encoding.ASCII.GetString(realdata9014, 0, realdata9014.Length));
                DuiHelperLog.WriteLog(" 发送ExeRtn中:" + Encoding.ASCII.GetString(realdata9014, 0, realdata9014.Length));
                if (sendlength9014 > 0)
                {
                    state = 5;
                }
                UpdateState("已发送");
                AddData("S", realdata9014, realdata9014.Length, "已发送", updata);
                Console.WriteLine(string.Format("{0} 已发送:{1}", DateTime.Now.ToString(), sendlength9014));
                DuiHelperLog.WriteLog(string.Format(" 已发送:{0}", sendlength9014));
            }
        }

        /// <summary>
        /// 拿到完整的数据包
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public byte[] GetCompleteSendByte(byte[] bytes)
        {
            // Frame layout: two 0x23 bytes, a four-digit ASCII length, the body, the CRC bytes of
            // the body, then 0x0d 0x0a; a 12-byte body gives the length text "0012".
            sendByte.Clear();
            sendByte.Add(0x23);//头
            sendByte.Add(0x23);
            //数据段长度
            string len = string.Format("{0:0000}", bytes.Length);
            sendByte.AddRange(Encoding.ASCII.GetBytes(len));
            sendByte.AddRange(bytes);//数据段
            sendByte.AddRange(HelperCRC.GetCRC16(bytes, true));//CRC校验
            sendByte.Add(0x0d);//尾
            sendByte.Add(0x0a);
            return sendByte.ToArray();
        }
        #endregion
    }
    #region 命令
    /// <summary>
    /// 通用 9013-污染物/参数分钟实时数据
    /// </summary>
    public class N7000UploadDataReceiveOrder
    {
        /// <summary>
        /// Key prefixes include the trailing '=', matching the literal keys that Analysis searches
        /// for.
        /// </summary>
        internal const string QN = "QN=";
        internal const string ST = "ST=";
        internal const string CN = "CN=";
        internal const string PW = "PW=";
        internal const string MN = "MN=";
        internal const string Flag = "Flag=";
        //9010 超站对时时间
        internal const string SystemTime = "SystemTime=";
        //9011 3021 超站校时请求应答时间
        internal const string QnRtn = "QnRtn=";//1-表示执行成功
        internal const string ExeRtn = "ExeRtn=";
        //9012 3022 设置公报时间间隔
        internal const string RtdInterval = "RtdInterval=";
        internal const string MinInterval = "MinInterval=";
        //9021 超站巡检信息参数, 9051 3041 复位系统
        internal const string RestartTime = "RestartTime=";
        //9025 超站采样时间6次 ----3535 超站样品时间
        internal const string SampleTime = "SampleTime=";
        //9013-污染物/参数分钟实时数据,采集时间为转换结束时间
        internal const string Rtd = "Rtd=";
        internal const string Min = "Min=";
        internal const string Avg = "Avg=";
        internal const string Max = "Max=";
        internal const string ZsRtd = "ZsRtd=";
        internal const string ZsMin = "ZsMin=";
        internal const string ZsAvg = "ZsAvg=";
        internal const string ZsMax = "ZsMax=";
        internal const string Cou = "Cou=";
        internal const string Polld = "Polld=";
        //9015 分钟数据，按采样开始时间上报分钟值
        internal const string BeginTime = "BeginTime=";//数据起始时间
        internal const string EndTime = "ExeRtn=";
        //9016 按采样开始时间上报小时值/测完开始时间上报小时值
        internal const string DataTime = "DataTime=";
        //9017 工作参数（数据时间供测完开始时间使用）
        internal const string OverTime = "OverTime=";
        //9031 超站密钥修改---3505 工作站修改密码(仪器和采控机)
        internal const string NewPW = "NewPW=";
        internal const string ReCount = "ReCount=";
        internal const string VaseNo = "VaseNo=";//VOC工作站瓶号
        internal const string CstartTime = "CstartTime="; //通用-采样开始，实际进样开始时间
        internal const string Ctime = "Ctime=";//通用采样阶段时，例如3315-采样阶段的7个状态
        internal const string Stime = "Stime=";//通用-测量阶段时，例如3315-采样阶段的7个状态
    }

    #endregion
    #region 发送数据包的model
    /// <summary>
    /// 命令码 CN 的类型
    /// </summary>
    public class SendByteModle
    {
        /// <summary>
        /// Set to SendSucess by Analysis when an ExeRtn token is received.
        /// </summary>
        public SendModleEnum sendModleEnum;
        /// <summary>
        /// 当前服务端 IP地址和端口号
        /// </summary>
        public IPEndPoint HostIPEndPoint;
        /// <summary>
        /// 该发送(自动生成) 滚动码
        /// </summary>
        public int RollingCode;
        /// <summary>
        /// 发送的数据包
        /// </summary>
        public List<byte> sendByte = new List<byte>();
    }
    /// <summary>
    /// 发送数据后接收回来的数据内容
    /// </summary>
    public class RecN7000UPloadData
    {
        /// <summary>
        /// Filled by Analysis from the latest reply; a field whose key did not appear keeps the
        /// value from an earlier reply.
        /// </summary>
        public string QN { get; set; }
        public string ST { get; set; }
        public string CN { get; set; }
        public string PW { get; set; }
        public string MN { get; set; }
        public string Flag { get; set; }
    }
    /// <summary>
    /// 数据上报使用
    /// 上传数据参数
    /// </summary>
    public class HJ212Param
    {
        /// <summary>
        /// Cases 0, 1 and 3 of MakeSendDataPack call Remove(14, 3) on QN, so QN needs at least 17
        /// characters, as in a yyyyMMddHHmmssfff stamp.
        /// </summary>
        public string QN { get; set; }
        public string ST { get; set; }
        public string CN { get; set; }
        public string PW { get; set; }
        public string MN { get; set; }
        public string Flag { get; set; }
        //加载cp
        public Dictionary<string, double> ConcDic { get; set; }
        /// <summary>
        /// Chooses the CP layout in MakeSendDataPack: 0 to 3 are handled separately, and any other
        /// value uses the default layout.
        /// </summary>
        public int ID { get; set; }
    }
    #endregion
    #region 数据结构说明
    /*上行数据结构格式图解
     上行第一行参数为QN;ST;CN;PW;MN;流水号;DataTime;CP=...................&&
                                                                          &&
                                                       
             QN 唯一标识符 20201103020751554
             ST 系统编码 91
             CN 命令码 2011
             PW 访问密钥 123456
             MN 设备唯一标识 1234567890
             Flag 流水号 7
             DataTime 数据时间 20130312111210
             CP //固定这样写
             
             &&---CP的结束
             &&---整个大数据段的结束 
     */
    #endregion
}
