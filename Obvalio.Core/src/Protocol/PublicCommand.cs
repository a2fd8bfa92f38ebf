/*
 * Sends commands for one instrument type, chosen at construction, and builds the UDP frames they
 * travel in. Each Send helper packs a function code and any arguments into a byte array and passes
 * it to SendCommand. SendCommand finds the module's online endpoint in Service.DicOnlineDriveInfo
 * and queues the bytes through the module's CommandExecute, reached via CommandExt. CommandExt is
 * fetched lazily from Service.GetCommunication and gets this object as its PublicCmd. The static
 * UdpSendFormant wraps a CommandInfo's CommandData into a frame, adds a running counter to command
 * frames and runs the CRC helper over the result.
 */
using DuiHelpers;
using Obvalio.Core.DataModel;
using System;
using System.Net;

namespace Obvalio.Core.Protocol
{
    public class PublicCommand
    {
        /// <summary>
        /// Cached after the first successful lookup; stays null while no communication object
        /// exists for the module.
        /// </summary>
        private CommandExecute commandExecute = null;
        //构造函数 传入一个 仪器类型
        public PublicCommand(ModulesType moduleType)
        {
            ModuleType = moduleType;
        }

        ///仪器类型
        public ModulesType ModuleType { get; private set; }
        /// <summary>
        /// 返回一个命令辅助类对象
        /// </summary>
        public CommandExecute CommandExt
        {
            get
            {
                // Retried on each access until Service.GetCommunication returns an object; until
                // then the send methods return null.
                if (commandExecute == null)
                {
                    if (Service.GetCommunication(ModuleType) != null)
                    {
                        commandExecute = Service.GetCommunication(ModuleType).CommandExt;
                        commandExecute.PublicCmd = this;
                    }
                }
                return commandExecute;
            }
        }
        /// <summary>
        /// 设置发送回复指令命令的间隔时间
        /// </summary>
        /// <param name="interval">发送间隔时间</param>
        public void ChangeInterval(int interval)
        {
            // CommandExt is dereferenced directly, so this needs a communication object to exist
            // for ModuleType.
            CommandExt.Interval = interval;
        }

        /// <summary>
        /// 给在线的网关 发送一条命令消息
        /// </summary>
        /// <param name="comdata">命令字节</param>
        /// <param name="IsAnswer">是否 回复指令</param>
        /// <param name="sendOneTime">是否只发送一次</param>
        public CommandInfo SendCommand(byte[] comdata, bool IsAnswer = false, bool sendOneTime = false)
        {
            // Returns null without sending when the module has no online entry; an entry that is
            // null passes a null endpoint on.
            if (Service.DicOnlineDriveInfo.ContainsKey(this.ModuleType))
                return this.SendCommand(Service.DicOnlineDriveInfo[this.ModuleType]?.iPEndPoint, comdata, IsAnswer, sendOneTime);
            return null;
        }
        /// <summary>
        /// 给在线的网关 发送一条命令消息
        /// </summary>
        /// <param name="comdata">命令字节</param>
        /// <param name="IsAnswer">是否 回复指令</param>
        /// <param name="sendOneTime">是否只发送一次</param>
        public  CommandInfo SendCommand(IPEndPoint iPEndPoint, byte[] comdata, bool IsAnswer = false, bool sendOneTime = false)
        {
            // Null when CommandExt is unavailable; otherwise whatever AddSendCommand returns for
            // this module, endpoint and flags.
            CommandInfo commandInfo = CommandExt?.AddSendCommand(this.ModuleType, iPEndPoint, comdata, IsAnswer, sendOneTime);
            return commandInfo;
        }

        /// <summary>
        /// Instrument number written at byte 1 of every frame UdpSendFormant builds; static, so all
        /// modules share it.
        /// </summary>
        public static byte MachineCode = 0x01;
        /// <summary>
        /// 命令帧格式化
        ///  0x55 仪器编号  帧长度  命令+结果+数据 帧记数 crc校验码 0xff 0xff 0xAA
        /// </summary>
        /// <param name="commandInfo">传入命令Info</param>
        /// <param name="SendCount">该板卡 发送命令的编号</param>
        /// <returns></returns>
        public static CommandInfo UdpSendFormant(CommandInfo commandInfo, ref UInt16 SendCount)
        {
            // An empty CommandData yields no frame: SendData is left as it was, no CRC is applied
            // and SendCount is not advanced.
            int dataLen = commandInfo.CommandData.Length;
            if (dataLen > 0)
            {
                // Reply frame, dataLen + 6 bytes: 0x55 (85), MachineCode, a length byte equal to
                // dataLen, the data, then 0xFF 0xFF 0xAA; it carries no counter.
                if (commandInfo.IsAnswer)
                {
                    byte[] buff = new byte[dataLen + 6];
                    buff[0] = 85;
                    buff[1] = MachineCode;
                    // The cast keeps only the low byte, so the length field covers payloads up to
                    // 255 bytes.
                    buff[2] = (byte)dataLen;
                    for (int i = 0; i < dataLen; i++)
                    {
                        buff[i + 3] = commandInfo.CommandData[i];
                    }
                    buff[dataLen + 3] = 0xff;
                    buff[dataLen + 4] = 0xff;
                    buff[dataLen + 5] = 0xAA;
                    commandInfo.SendData = buff;
                    commandInfo.IsAnswer = true;
                }
                else
                {
                    // Command frame, dataLen + 9 bytes. After the header comes a length of dataLen
                    // + 3 (data plus three counter bytes), then the data, the SendCount high and
                    // low bytes, the low byte of commandInfo.sendcount, and 0xFF 0xFF 0xAA. For
                    // example, data {0x08} with SendCount 300 gives 55 01 04 08 01 2C, the
                    // sendcount byte, FF FF AA: ten bytes.
                    byte[] buff = new byte[dataLen + 9];
                    buff[0] = 85;
                    buff[1] = MachineCode;
                    buff[2] = (byte)(dataLen + 3);
                    for (int i = 0; i < dataLen; i++)
                    {
                        buff[i + 3] = commandInfo.CommandData[i];
                    }
                    buff[dataLen + 3] = (byte)(SendCount / 256);
                    buff[dataLen + 4] = (byte)(SendCount % 256);
                    buff[dataLen + 5] = (byte)commandInfo.sendcount;
                    buff[dataLen + 6] = 0xff;
                    buff[dataLen + 7] = 0xff;
                    buff[dataLen + 8] = 0xAA;
                    commandInfo.SendData = buff;
                    commandInfo.IsAnswer = false;
                    // Only command frames advance the counter; it is passed by ref so the caller's
                    // variable moves, e.g. from 300 to 301.
                    SendCount++;
                }
                // Called once the frame is complete, so the helper sees every byte placed above.
                HelperCRC.UpdateCRC16(commandInfo.SendData, true);
            }
            return commandInfo;
        }
        #region 发送的指令枚举
        //01--当使用自动IP模式时，命令将发送到下列地址的 18002端口
        //192.168.0.250 192.168.1.250 192.168.2.250 192.168.3.250
        //192.168.4.250 192.168.5.250 192.168.6.250 192.168.7.250
        //注意：第一、第二是通用地址和广播地址；第三、第四和第五是备选静态地址；第六、第七和第八适用于直连电脑的情形。

        //02--写SN(仅在PC模式下)
        //03--读板卡IP(PC专用模式下，回复冗余校验00 01即可，自动IP模式，则回复具体IP地址)
        //04--写板卡IP
        //05--读PC(2.0)或传感器(3.0)的服务器IP
        //06--写PC(2.0)或传感器(3.0)的的服务器IP
        //08--握手
        //09--读取序列号
        //0C--复位
        //0D--重新握手

        public void Send08HandShake()
        {
            this.SendCommand(new byte[] { 0x08 }, false, false);
        }

        public CommandInfo Send03ReadCardIP()
        {
            // Returns the CommandInfo from SendCommand; null when the module is offline or has no
            // executor.
            return this.SendCommand(new byte[] { 0x03 }, false, false);
        }

        public void Send05ReadServerIP()
        {
            this.SendCommand(new byte[] { 0x05 }, false, false);
        }
        public void Send0DReHandShake(IPEndPoint iPEndPoint = null)
        {
            // The default endpoint is read with no ContainsKey check, so the module must already
            // be present in DicOnlineDriveInfo.
            if (iPEndPoint == null)
                iPEndPoint = Service.DicOnlineDriveInfo[this.ModuleType]?.iPEndPoint;
            this.SendCommand(iPEndPoint, new byte[] { 0x0D }, false, false);
        }

        /// <summary>
        /// 写板卡服务器IP地址
        /// </summary>
        /// <param name="ip">ip地址192.168.1.1格式</param>
        public void Send04WriteCardIP(string ip, int port)
        {
            // The address needs four dot-separated decimal parts of 0–255, or the indexing or
            // Convert.ToByte throws. The port is sent big-endian, so 18002 becomes 0x46 0x52 (70 *
            // 256 + 82).
            string[] ips = ip.Split('.');
            byte[] bs = new byte[7];
            bs[0] = 0x04;
            bs[1] = Convert.ToByte(ips[0]);
            bs[2] = Convert.ToByte(ips[1]);
            bs[3] = Convert.ToByte(ips[2]);
            bs[4] = Convert.ToByte(ips[3]);
            bs[5] = Convert.ToByte(port / 256);
            bs[6] = Convert.ToByte(port % 256);
            SendCommand(bs, false, false);
        }

        public void Send06WriteServerIP(string ip, int port)
        {
            // Same layout as Send04WriteCardIP, with function code 0x06.
            string[] ips = ip.Split('.');
            byte[] bs = new byte[7];
            bs[0] = 0x06;
            bs[1] = Convert.ToByte(ips[0]);
            bs[2] = Convert.ToByte(ips[1]);
            bs[3] = Convert.ToByte(ips[2]);
            bs[4] = Convert.ToByte(ips[3]);
            bs[5] = Convert.ToByte(port / 256);
            bs[6] = Convert.ToByte(port % 256);
            SendCommand(bs, false, false);
        }
        //09	    读SN	    回复 09 +4字节VSN   无需长度校验码
        // 02 2		4A 2B 2C 2D	02	 4A 2B 2C 2D	SN 1【 4A	2B	2C	2D】
        public void Send09ReadSN()
        {
            SendCommand(new byte[] { 0x09 }, false, false);
        }
        //02  写SN	    OK回复   无需长度校验码 写序列号将会导致握手，所以不建议多次写入
        // 02 3 4A 2B 2C 2D 00 4A 2B 2C 2D SN SN：新 SN 一次只能写一个 SN
        public void Send02WriteSN(string sn)
        {
            // The first four characters of sn are taken as one byte each, and any further
            // characters are ignored. sn needs at least four characters, each with a code below
            // 256, or an exception is thrown.
            byte[] bs = new byte[5];
            bs[0] = 0x02;
            bs[1] = Convert.ToByte(sn[0]);
            bs[2] = Convert.ToByte(sn[1]);
            bs[3] = Convert.ToByte(sn[2]);
            bs[4] = Convert.ToByte(sn[3]);
            // sendOneTime is true here, unlike every other helper.
            this.SendCommand(bs, false, true);
        }
       
        public void Send0CReset()
        {
            SendCommand(new byte[] { 0x0C }, false, false);
        }
        
        #endregion
    }

}
