/*
 * Decodes a received board packet into its OnlineDriveInfo as
 * PublicCommandRec.PublicCommandProcess does, but returns no result. Byte 3 is the function code,
 * the payload starts at byte 4, and a packet under four bytes is dropped. Two cases differ from
 * that method: 0x01 shows a message with the serial number, and 0x09 has no case, so a read-SN
 * reply is ignored here. Upgrade packets (0x11) go to an IAP_RecProcess with the same logic as the
 * one in PublicCommandRec.
 */
using DuiHelpers;
using Obvalio.Core.DataModel;
using System;

namespace Obvalio.Core.Protocol
{
    public class RecCommandProcess
    {
        /// <summary>
        /// 直接处理收到的板卡上传数据  存储 SN IP 等信息 
        /// </summary>
        /// <param name="onlineDriveInfo">在线设备信息</param>
        /// <param name="commandPack">传入的命令报文</param>
        public static void ComDateProcess(OnlineDriveInfo onlineDriveInfo, byte[] commandPack)
        {
            if (commandPack == null || commandPack.Length < 4)
                return;
            byte funType = commandPack[3];
            int hIndex = 4;
            switch (funType)
            {
                // Needs 12 payload bytes: four characters of Ver, four of Model, four numbers for
                // DatE (bytes 9, 8, 7, 6 give "98-7-6"). A shorter packet leaves every field
                // unchanged, IsHandShake included.
                case 0x00:
                    //握手 0x08 读取设备信息时;0x0d 手动握手
                    if (commandPack == null || commandPack.Length < hIndex + 12)
                        break;
                    onlineDriveInfo.Ver = string.Format("{0}{1}{2}{3}", Convert.ToChar(commandPack[hIndex + 0]), Convert.ToChar(commandPack[hIndex + 1]), Convert.ToChar(commandPack[hIndex + 2]), Convert.ToChar(commandPack[hIndex + 3]));
                    onlineDriveInfo.Model = string.Format("{0}{1}{2}{3}", Convert.ToChar(commandPack[hIndex + 4]), Convert.ToChar(commandPack[hIndex + 5]), Convert.ToChar(commandPack[hIndex + 6]), Convert.ToChar(commandPack[hIndex + 7]));
                    onlineDriveInfo.DatE = string.Format("{0}{1}-{2}-{3}", commandPack[hIndex + 8], commandPack[hIndex + 9], commandPack[hIndex + 10], commandPack[hIndex + 11]);
                    onlineDriveInfo.IsHandShake = true;
                    DuiHelperMessage.DisplayMessage("收到设备信息:版本:" + onlineDriveInfo.Ver + ",型号:" + onlineDriveInfo.Model + ",日期:" + onlineDriveInfo.DatE);
                    break;
                // Four payload bytes become SN as characters, so the packet needs at least eight
                // bytes.
                case 0x01://上行握手
                    if (commandPack == null || commandPack.Length < hIndex + 4)
                        break;
                    onlineDriveInfo.SN = string.Format("{0}{1}{2}{3}", Convert.ToChar(commandPack[hIndex + 0]), Convert.ToChar(commandPack[hIndex + 1]), Convert.ToChar(commandPack[hIndex + 2]), Convert.ToChar(commandPack[hIndex + 3]));
                    DuiHelperMessage.DisplayMessage("收到握手(上行),附带序列号:" + onlineDriveInfo.SN);
                    break;
                case 0x03://读板卡IP
                    if (commandPack == null || commandPack.Length < hIndex + 6)
                        break;
                    // Four address bytes in dotted decimal, then the port from two big-endian
                    // bytes: 0x1F, 0x90 give 31 * 256 + 144 = 8080.
                    onlineDriveInfo.CardIP = string.Format("{0}.{1}.{2}.{3}:{4}", commandPack[hIndex], commandPack[hIndex + 1], commandPack[hIndex + 2], commandPack[hIndex + 3], commandPack[hIndex + 4] * 256 + commandPack[hIndex + 5]);
                    DuiHelperMessage.DisplayMessage("收到板卡IP:" + onlineDriveInfo.CardIP);
                    break;
                case 0x05://读服务器IP
                    if (commandPack == null || commandPack.Length < hIndex + 6)
                        break;
                    onlineDriveInfo.ServerIP = string.Format("{0}.{1}.{2}.{3}:{4}", commandPack[hIndex], commandPack[hIndex + 1], commandPack[hIndex + 2], commandPack[hIndex + 3], commandPack[hIndex + 4] * 256 + commandPack[hIndex + 5]);
                    DuiHelperMessage.DisplayMessage("收到服务器IP:" + onlineDriveInfo.ServerIP);
                    break;
                // Reply to a board-IP write; same layout as 0x03 and overwrites CardIP.
                case 0x04:
                    if (commandPack == null || commandPack.Length < hIndex + 6)
                        break;
                    onlineDriveInfo.CardIP = string.Format("{0}.{1}.{2}.{3}:{4}", commandPack[hIndex], commandPack[hIndex + 1], commandPack[hIndex + 2], commandPack[hIndex + 3], commandPack[hIndex + 4] * 256 + commandPack[hIndex + 5]);
                    DuiHelperMessage.DisplayMessage("收到写板卡IP:" + onlineDriveInfo.CardIP);
                    break;
                // Same layout as 0x05 and overwrites ServerIP.
                case 0x06://写服务器IP回复
                    if (commandPack == null || commandPack.Length < hIndex + 6)
                        break;
                    onlineDriveInfo.ServerIP = string.Format("{0}.{1}.{2}.{3}:{4}", commandPack[hIndex], commandPack[hIndex + 1], commandPack[hIndex + 2], commandPack[hIndex + 3], commandPack[hIndex + 4] * 256 + commandPack[hIndex + 5]);
                    DuiHelperMessage.DisplayMessage("收到写服务器IP:" + onlineDriveInfo.ServerIP);
                    break;
                // Echo of the written SN, which replaces SN as in 0x01.
                case 0x02://发送写SN 回复 OK
                    if (commandPack == null || commandPack.Length < hIndex + 4)
                        break;
                    onlineDriveInfo.SN = string.Format("{0}{1}{2}{3}", Convert.ToChar(commandPack[hIndex + 0]), Convert.ToChar(commandPack[hIndex + 1]), Convert.ToChar(commandPack[hIndex + 2]), Convert.ToChar(commandPack[hIndex + 3]));
                    DuiHelperMessage.DisplayMessage("收到写SN回复:" + onlineDriveInfo.SN);
                    break;
                // Recognised but takes no action.
                case 0x20:
                    break;
                case 0x11://在线升级
                    IAP_RecProcess(onlineDriveInfo, commandPack);
                    break;
                // Any other code, 0x09 included, is ignored.
                default:
                    break;
            }
        }

        public static void IAP_RecProcess(OnlineDriveInfo onlineDriveInfo, byte[] IAPdata)
        {

            // Needs a status byte at index 4; shorter packets leave both the state and Progress
            // unchanged.
            if (IAPdata == null || IAPdata.Length < 5)
                return;
            byte iapStatus = IAPdata[4];
            switch (iapStatus)
            {
                case 0x00:
                case 0x01:
                    // 0x00 and 0x01 both map to Boot.
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.Boot;
                    break;
                case 0x02:
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.RevStart;
                    break;
                case 0x03://按页的反馈
                    // Needs page bytes at indexes 5 and 6; without them the state stays and
                    // Progress repeats the old page number.
                    if (IAPdata.Length < 7)
                        break;
                    // Big-endian page: 0x00, 0x10 give 16.
                    onlineDriveInfo.RevPageNo = IAPdata[5] * 256 + IAPdata[6];
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.RevPage;
                    break;
                case 0x04:
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.Error;
                    break;
                case 0x05:
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.Finish;
                    break;
                // Unknown statuses keep the earlier state.
                default:
                    break;
            }
            // Progress shows the state name, with ":" and RevPageNo added for page replies, e.g.
            // "RevPage:16".
            if (iapStatus != 0x03)
                onlineDriveInfo.Progress = string.Format("{0}", onlineDriveInfo.iapSendDownState);
            else
                onlineDriveInfo.Progress = string.Format("{0}:{1}", onlineDriveInfo.iapSendDownState, onlineDriveInfo.RevPageNo);
        }

    }
}
