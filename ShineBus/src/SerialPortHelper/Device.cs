using Obvalio.Component.Cls;
using Obvalio.Core;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ShineBus.SerialPortHelper
{
    public class Device
    {

        private Int16 FirstAddr = 0;
         
        /// <summary>
        /// 异步数据数据处理方法
        /// </summary>
        public Action<List<int>, int, bool, string> OndataResolve;

        /// <summary>
        /// 异步数据数据处理方法(单组)
        /// </summary>
        public Action<string, bool> OnResolveSingle;
        public Action<byte[], bool> OnResolveRecordfile;
        public Action<string, bool> OnResolveSet10;
        /// <summary>
        /// 串口操作异常
        /// </summary>
        public Action<string> OnSerialError;
        /// <summary>
        /// 串口收发异常, raised with the same text as OnSerialError for the screens that listen
        /// under this name.
        /// </summary>
        public Action<string> OnReceivedError;
        /// <summary>
        /// Each chunk of bytes received, before it is parsed.
        /// </summary>
        public Action<byte[]> OnShowReceivedByte;

        public string Add { get; set; } = "1";

        ///<summary>
        /// 是否按单组解析方法
        /// </summary>
        public Boolean reSingleOrMore { get; set; } = false;

        /// <summary>
        /// 串口类
        /// </summary>
        public ServerSerialPort serialPortHelper { get; set; }

        /// <summary>
        /// 定义一个静态变量来保存类的唯一实例
        /// </summary>
        public static Device instance { get; set; } = null;

        /// <summary>  
        /// 创建串口 
        /// </summary>
        private static readonly object createLocker = new object();
        public static Device CreateInstance(string port, int boudRate, int dataBit, StopBits stopBit)
        { 
            if (instance == null)
            {
                lock (createLocker)
                {
                    if (instance == null)
                    {
                        instance = new Device(port, boudRate, dataBit, stopBit);                    
                    }
                }

            }
            else
            {
                instance.serialPortHelper.Port = port;
                instance.serialPortHelper.BoudRate = boudRate;
                instance.serialPortHelper.DataBit = dataBit;
                instance.serialPortHelper.StopBit = stopBit;
            }

            return instance;
        }

        /// <summary>
        /// 需要解析的数据
        /// </summary>
        public string RecvDataText { get; set; } = "";
        /// <summary>
        /// 用于数据返回
        /// </summary>
        private StringBuilder RecvDataSb = new StringBuilder();
        /// <summary>
        /// 解析的数据
        /// </summary>
        private string receivedStr = "";
        private Device(string port, Int32 boudRate, Int32 dataBit, StopBits stopBit)
        { 
            serialPortHelper = new ServerSerialPort(port, boudRate, dataBit, stopBit);         
            serialPortHelper.BindSerialPortDataReceivedProcessEvent(SerialPortDataReceivedProcess);
            serialPortHelper.BindSerialPortErrorEvent(SerialPortErrorProcess);
            serialPortHelper.SerialReceviedTimeInterval = 40;
            serialPortHelper.SerialWriteTimeInterval = 1;
            serialPortHelper.SerialReceviedLengthMax = 1024;
        }


        #region 串口收发处理事件
        private void AddData(string type, byte[] data, int length, string msg)
        {
            var triesType = type;
            var triesDevice = "";
            var triesTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
            var triesMsg = msg;
            string[] array = null;
            string x = "";
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    x += data[i].ToString("X2");
                }
                var funType = data[1].ToString("X2");
                triesDevice = funType;
                if (funType != "86" && funType != "83" && funType != "84")
                {
                    if (type == "R")
                    {
                        if (funType == "06")
                        {
                            var addr = data[2] * 256 + data[3];
                            var value = data[4] * 256 + data[5];
                            triesMsg = String.Format("{0}:已接收-Addr:{1}-数值:{2} ",funType,addr,value);
                        } else
                        {
                            triesMsg = funType+"已接收";
                        }
                    }
                    else
                    {
                        var addr = data[2] * 256 + data[3];
                        var value = data[4] * 256 + data[5];
                        var cont = "Length";
                        if (funType == "06" || funType == "10")
                        {
                            cont = "设置值";
                        }
                        triesMsg = String.Format("{0}:已发送-Addr:{1}-{2}:{3} ", funType, addr, cont,value);
                    }

                }
                else
                {
                    triesMsg = funType + "发送失败";
                }
            }
            else
                x = msg;
            Tuple<string, string, string, string, string, string> t1 = new Tuple<string, string, string, string, string, string>(                
                "ModuleTypeName", triesType, triesDevice, triesTime, x, triesMsg);

            HelpAction.OnAfterAddData?.Invoke(t1);
        }
        /// <summary>
        /// R数据结果
        /// </summary>
        /// <param name="data"></param>
        private void AdddataR(byte[] data)
        {
            if (HelpAction.OnAfterAddData != null)
            {
                if (data.Length == 0)
                { 
                } else
                {
                    Task.Factory.StartNew(() => {
                        if (data.Length > 2)
                        {
                            AddData("R", data, 0, data[1].ToString());

                            HelpAction.OnAfterString?.Invoke(PubLangSer.Lang(Langs.接收數據) + "!");
                        }
                    });
                }                
            }
        }
        /// <summary>
        /// 初始化设备收到数据后要做的操作
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="receiveBytes">数据</param>
        private void SerialPortDataReceivedProcess(object sender, byte[] receiveBytes)
        {
            OnShowReceivedByte?.Invoke(receiveBytes);
            var serial = (ServerSerialPort)sender;
            try
            {
                if(reSingleOrMore)
                {
                    /************单组解析********************/
                    StringBuilder sr = new StringBuilder();
                    byte[] revbytes = receiveBytes;
                    RecvDataText = "";
                    for (int j = 0; j < receiveBytes.Length; j++)
                    {
                        sr.Append(receiveBytes[j].ToString("X2") ?? "");   //16进制显示
                    }
                    RecvDataText = sr.ToString();
                    string rcvd = RecvDataText;
                    if (rcvd.Length > 4)
                    { 
                        AdddataR(revbytes);
                        var FuncNumber = rcvd.Substring(2, 2);
                        if (FuncNumber == "06")
                        {
                            string crcTemp1 = rcvd.Substring(0, 12);
                            var crcTemp2 = CRCHelper.strToHexByte(crcTemp1);
                            string[] returnCrc = crcHL(crcTemp2);
                            var crcTemp3 = rcvd.Substring(12, 4);

                            if (rcvd != null && crcTemp3.Trim().ToUpper() == (returnCrc[0] + returnCrc[1]).Trim().ToUpper())
                            {
                                var backFunCode = rcvd.Substring(2, 2);
                                if (backFunCode != "86" && backFunCode != "83" && backFunCode != "84")
                                {
                                    OnResolveSingle(rcvd, true);
                                }
                                else
                                    OnResolveSingle("", false);
                            }
                        } else if (FuncNumber == "10")
                        {
                            OnResolveSet10(rcvd, true);
                        } else if (rcvd !=null && rcvd.Length == (4 + 2 * 3) + 4)  //3位数据+前置+crc
                        {
                            ResolveLength14Download(rcvd);
                        }else if (rcvd != null && rcvd.Length == (4 + 2 * 5) + 4)  //5位数据+前置+crc
                        {
                            ResolveLength18Download(rcvd, revbytes);
                        }
                        else if (rcvd != null && rcvd.Length == (4 + 2 * 13) + 4)  //13位数据+前置+crc
                        {
                            var crcTemp1 = rcvd.Substring(0, 30);
                            var crcTemp2 = CRCHelper.strToHexByte(crcTemp1);
                            string[] returnCrc = crcHL(crcTemp2);
                            var crcTemp3 = rcvd.Substring(30, 4);

                            if (rcvd != null && crcTemp3.Trim().ToUpper() == (returnCrc[0] + returnCrc[1]).Trim().ToUpper())
                            {
                                var backFunCode = rcvd.Substring(2, 2);
                                if (backFunCode != "86" && backFunCode != "83" && backFunCode != "84")
                                {
                                    OnResolveSingle(rcvd, true);
                                }
                                else
                                    OnResolveSingle("", false);
                            }
                        }
                        else  //接收出现数据丢丢弃
                        {
                            OnResolveSingle("", false);
                        }
                    }
                    /************单组解析********************/
                }
                else
                {
                    /************多组解析********************/
                    receivedStr = "";
                    List<int> list = new List<int>();
                    #region 解析数据
                    if (RecvDataSb.Length == 0 && receiveBytes.Length == 5 && (receiveBytes[1] & 0x80) != 0)
                    {
                        AdddataR(receiveBytes);
                        OndataResolve(list, FirstAddr, false, receiveBytes[1].ToString("X2"));
                        return;
                    }
                    for (int i = 0; i < receiveBytes.Length; i++)
                    {
                        RecvDataSb.Append(receiveBytes[i].ToString("X2") ?? "");   //16进制显示

                    }

                    if (!(RecvDataSb.Length < 511))
                    {
                        RecvDataSb.Remove(0, RecvDataSb.Length - 510);
                    }

                    if (RecvDataSb!=null && RecvDataSb.Length == 510)
                    {
                        AdddataR(receiveBytes);
                        string rcvd = RecvDataSb.ToString();
                        string crcTemp1 = rcvd.Substring(0, 506);
                        var crcTemp2 = CRCHelper.strToHexByte(crcTemp1);
                        string[] returnCrc = crcHL(crcTemp2);
                        var crcTemp3 = rcvd.Substring(506, 4);
                        if (RecvDataSb != null && crcTemp3.Trim().ToUpper() == (returnCrc[0] + returnCrc[1]).Trim().ToUpper())
                        {
                            var backFunCode = rcvd.Substring(2, 2);
                            if (backFunCode!="86" && backFunCode != "83" && backFunCode != "84")
                            {
                                receivedStr = rcvd.Remove(0, 6);
                                for (int i = 0; i < 125; i++)
                                {
                                    list.Add(this.getInt16Data(Byte.Parse(i.ToString())));
                                }
                                OndataResolve(list, FirstAddr, true, backFunCode);
                            }
                            else
                                OndataResolve(list, FirstAddr, false, backFunCode);
                        }
                        RecvDataSb.Clear();
                    }
                    #endregion
                    /************多组解析********************/
                }
                
                
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                Console.WriteLine(serial.SerialMark + ":Received Error，" + ex.Message);
            }
        }
        /// <summary>
        /// 串口接口错误处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="enumSerialError"></param>
        /// <param name="strError"></param>
        private void SerialPortErrorProcess(object sender, ServerSerialPort.enumSerialError enumSerialError, string strError)
        {
            var serial = (ServerSerialPort)sender;
            string msg = "";
            switch (enumSerialError)
            {
                case ServerSerialPort.enumSerialError.LinkError:
                    serial.CloseCom();
                    msg = "SerialPort Error：";
                    break;
                case ServerSerialPort.enumSerialError.WriteError:
                    msg = "Send Error：";
                    break;
                case ServerSerialPort.enumSerialError.ReceivedError:
                    msg = "Received Error：";
                    break;
            }

            var t = serial.SerialMark + msg + strError;
            HelpAction.OnAfterString?.Invoke(t);
            OnSerialError?.Invoke(t);
            OnReceivedError?.Invoke(t);
            
#if DEBUG
            Console.WriteLine(serial.SerialMark + ":" + msg + strError);
#endif
        }


        #endregion

        #region Modbus相关指令

        /// <summary>
        /// CRC校验字分析
        /// </summary>
        /// <param name="frameValue"></param>
        /// <returns></returns>
        public string[] crcHL(byte[] frameValue)
        {
            string[] returnCrc = new string[2];
            byte crcHbyte, crcLbyte;
            int crcLength = 1;
            //CRC在前后都使用16位的时候需要更改这里的取值
            CRCHelper.RsCrc(frameValue, (ushort)crcLength, out crcHbyte, out crcLbyte);
            returnCrc[0] = Convert.ToString(crcHbyte, 16).Length == 2 ? Convert.ToString(crcHbyte, 16) : "0" + Convert.ToString(crcHbyte, 16);
            returnCrc[1] = Convert.ToString(crcLbyte, 16).Length == 2 ? Convert.ToString(crcLbyte, 16) : "0" + Convert.ToString(crcLbyte, 16);
            return returnCrc;
        }

        /// <summary>
        /// 16进制格式modbus协议发送
        /// </summary>
        /// <param name="function">功能号</param>
        /// <param name="addr">寄存器起始地址</param>
        /// <param name="length">长度</param>
        /// <returns></returns>
        /// 
        public void ModbusSend(string id, byte function, Int16 addr, Int16 length)
        {
            // 03:下载 从机返回数据
            // 06：下载 从机返回数据
            // 43：上传 需从机返回数据
            // 10：上传 需从机返回数据

            //当功能码为03(读取多个参数)，字节3、5需进行最大组数检验，最大组数包含尾参数，超出会返回错误帧

            // 发送数据帧，第一个字节 01 为设备地址位，第二个字节(Call Function) 为功能码，后6个字节为各段详细的参数解释
            // 第一个字节 :──── 02 ──────── 设备地址
            // 第二个字节 :──── 06 ──────── 功能码 －>写单个数据寄存器
            // 第三五个字节:─── 4300H ──── 代表预写数据寄存器指定寄存器起始地址
            // 第四六个字节:─── 0008H ──── 代表预写数据寄存器长度
            // 第七、八个字节:── F491H ──── CRC校验，低位在先，高位在后。

            try
            {
                byte[] data = new byte[8];

                byte[] tempdata = new byte[6];

                data[0] = (Byte)(Convert.ToInt32(id));
                data[1] = function; 
                data[2] = (Byte)(addr >> 8);
                data[3] = (Byte)(addr & 0xff);

                data[4] = (Byte)(length >> 8);
                data[5] = (Byte)(length & 0xff);

                Array.Copy(data, 0, tempdata, 0, 6);
                string[] crchex = crcHL(tempdata);
                data[6] = (Byte)(Convert.ToInt32(crchex[0], 16));
                data[7] = (Byte)(Convert.ToInt32(crchex[1], 16));

                if (!serialPortHelper.IsConnected) serialPortHelper.openSerial();

                serialPortHelper.Write(data);
                FirstAddr = addr;
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }

        }


        /// <summary>
        /// 通用发送, with the reply parsed as one frame (singleReply, as the update's 0x17 answers
        /// are) or collected as a 125-register block.
        /// </summary>
        public void SendDataMethod(byte[] data, bool singleReply)
        {
            reSingleOrMore = singleReply;
            SendDataMethod(data);
        }

        /// <summary>
        /// 通用发送
        /// </summary>
        /// <param name="data"></param>
        public void SendDataMethod(byte[] data)
        {

            bool isoppent = serialPortHelper.IsConnected;
            if (!isoppent)
            {
                serialPortHelper.openSerial();  //增加多次连接串口
            }

            if (!serialPortHelper.IsConnected) serialPortHelper.openSerial();

            serialPortHelper.Write(data);

            if (HelpAction.OnAfterAddData != null)
            {
                if (data.Length == 0)
                {
                }
                else
                {
                    Task.Factory.StartNew(() => {
                        AddData("S", data, 0, data[1].ToString());
                    });
                }
            }

        }
        #endregion


        #region 需解析数据私有方法
        /// <summary>
        /// 解析单个数据内容
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private Int32 getInt16Data(Byte i)
        {
            int number;
            if (receivedStr.Length > 4 * i + 4)
            {
                int n1 = Convert.ToInt32(receivedStr.Substring(4 * i, 2), 16);
                int n2 = Convert.ToInt32(receivedStr.Substring(4 * i + 2, 2), 16);
                number = n1 * 256 + n2;
                Int16 p = (Int16)(n1 * 256 + n2);
                if (p < 0)
                    number = p;
            }
            else
            {
                number = 0;
            }
            return number;
        }

        private void ResolveLength14Download(string rcvd)
        {
            //"CRC校验"（字符型），2个字节，该校验值是 校验前数据的校验值
            string crcTemp1 = rcvd.Substring(0, 10);
            var crcTemp2 = CRCHelper.strToHexByte(crcTemp1);
            string[] returnCrc = crcHL(crcTemp2);
            var crcTemp3 = rcvd.Substring(10, 4);
            if (rcvd != null && crcTemp3.Trim().ToUpper() == (returnCrc[0] + returnCrc[1]).Trim().ToUpper())
            {
                var backFunCode = rcvd.Substring(2, 2);
                if (backFunCode != "86" && backFunCode != "83" && backFunCode != "84")
                {
                    //有可能会是03,04返回的数据位14位
                    if (backFunCode == "03" || backFunCode == "04" || backFunCode == "39")
                    {
                        OnResolveSingle(rcvd, true);
                    }
                }
                else
                {
                    if (backFunCode == "03")
                    {
                        OnResolveSingle("", false);
                    }
                }
            }
        }
        private void ResolveLength18Download(string rcvd,byte[] bytedata)
        {
            //"CRC校验"（字符型），2个字节，该校验值是 校验前数据的校验值
            string crcTemp1 = rcvd.Substring(0, 14);
            var crcTemp2 = CRCHelper.strToHexByte(crcTemp1);
            string[] returnCrc = crcHL(crcTemp2);
            var crcTemp3 = rcvd.Substring(14, 4);
            if (rcvd != null && crcTemp3.Trim().ToUpper() == (returnCrc[0] + returnCrc[1]).Trim().ToUpper())
            {
                var backFunCode = rcvd.Substring(2, 2);
                if (backFunCode != "86" && backFunCode != "83" && backFunCode != "84")
                {
                    //记录仪文件传输
                    if (backFunCode == "17")
                    { 
                        OnResolveRecordfile?.Invoke( bytedata,true);
                    }
                }
                else
                {
                    OnResolveRecordfile(bytedata, false);
                    if (backFunCode == "17")
                    {
                        OnResolveSingle("", false);
                    }
                }
            }
        }
        #endregion

    }
}
