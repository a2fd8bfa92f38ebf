/*
 * Parses a packet received from a board and stores what it carries on that board's
 * OnlineDriveInfo. Byte 3 holds the function code and the payload starts at byte 4. Each
 * field-reading case first checks that the packet is long enough, and otherwise leaves the record
 * unchanged. Handshake, serial number, board IP and server IP replies fill Ver, Model, DatE, SN,
 * CardIP and ServerIP, most with a status message. Code 0x11 goes to IAP_RecProcess, which tracks
 * the upgrade state and its Progress text.
 */
using DuiHelpers;
using Obvalio.Core.DataModel;
using System;

namespace Obvalio.Core.Protocol
{
    public class PublicCommandRec
    {
        public static bool PublicCommandProcess(OnlineDriveInfo onlineDriveInfo, byte[] commandPack)
        {
            // Stays false for packets under four bytes, unknown codes, 0x20, and any case whose
            // packet is too short for its fields.
            bool IsFormat=false;
            if (commandPack == null || commandPack.Length < 4)
                return IsFormat;
            byte funType = commandPack[3];
            int hIndex = 4;
            switch (funType)
            {
                case 0x00://握手报文回复
                    if (commandPack == null || commandPack.Length < hIndex + 12)
                        break;
                    // Ver and Model are four payload bytes each, read as characters.
                    onlineDriveInfo.Ver = string.Format("{0}{1}{2}{3}", Convert.ToChar(commandPack[hIndex + 0]), Convert.ToChar(commandPack[hIndex + 1]), Convert.ToChar(commandPack[hIndex + 2]), Convert.ToChar(commandPack[hIndex + 3]));
                    onlineDriveInfo.Model = string.Format("{0}{1}{2}{3}", Convert.ToChar(commandPack[hIndex + 4]), Convert.ToChar(commandPack[hIndex + 5]), Convert.ToChar(commandPack[hIndex + 6]), Convert.ToChar(commandPack[hIndex + 7]));
                    // DatE joins four bytes as decimal numbers with the first two run together:
                    // bytes 1, 2, 3, 4 give "12-3-4".
                    onlineDriveInfo.DatE = string.Format("{0}{1}-{2}-{3}", commandPack[hIndex + 8], commandPack[hIndex + 9], commandPack[hIndex + 10], commandPack[hIndex + 11]);
                    onlineDriveInfo.IsHandShake = true;
                    DuiHelperMessage.DisplayMessage("收到设备信息:版本:" + onlineDriveInfo.Ver + ",型号:" + onlineDriveInfo.Model + ",日期:" + onlineDriveInfo.DatE);
                    IsFormat = true;
                    break;
                // 0x01 and 0x09 share one parse, with four payload bytes as characters forming SN;
                // no message is shown for them.
                case 0x01://握手主动上传序列号
                case 0x09://读SN 回复 09 +4字节SN
                    if (commandPack == null || commandPack.Length < hIndex + 4)
                        break;
                    onlineDriveInfo.SN = string.Format("{0}{1}{2}{3}", Convert.ToChar(commandPack[hIndex + 0]), Convert.ToChar(commandPack[hIndex + 1]), Convert.ToChar(commandPack[hIndex + 2]), Convert.ToChar(commandPack[hIndex + 3]));
                    IsFormat = true;
                    break;
                case 0x03:
                    if (commandPack == null || commandPack.Length < hIndex + 6)
                        break;
                    // Four address bytes in dotted decimal, then the port from two big-endian
                    // bytes: 0x46, 0x52 give 70 * 256 + 82 = 18002.
                    onlineDriveInfo.CardIP = string.Format("{0}.{1}.{2}.{3}:{4}", commandPack[hIndex], commandPack[hIndex + 1], commandPack[hIndex + 2], commandPack[hIndex + 3], commandPack[hIndex + 4] * 256 + commandPack[hIndex + 5]);
                    DuiHelperMessage.DisplayMessage("收到板卡IP:" + onlineDriveInfo.CardIP);
                    IsFormat = true;
                    break;
                case 0x05:
                    if (commandPack == null || commandPack.Length < hIndex + 6)
                        break;
                    onlineDriveInfo.ServerIP = string.Format("{0}.{1}.{2}.{3}:{4}", commandPack[hIndex], commandPack[hIndex + 1], commandPack[hIndex + 2], commandPack[hIndex + 3], commandPack[hIndex + 4] * 256 + commandPack[hIndex + 5]);
                    DuiHelperMessage.DisplayMessage("收到服务器IP:" + onlineDriveInfo.ServerIP);
                    IsFormat = true;
                    break;
                // Write replies carry the same six-byte layout as the read replies and overwrite
                // the same fields.
                case 0x04:
                    if (commandPack == null || commandPack.Length < hIndex + 6)
                        break;
                    onlineDriveInfo.CardIP = string.Format("{0}.{1}.{2}.{3}:{4}", commandPack[hIndex], commandPack[hIndex + 1], commandPack[hIndex + 2], commandPack[hIndex + 3], commandPack[hIndex + 4] * 256 + commandPack[hIndex + 5]);
                    DuiHelperMessage.DisplayMessage("收到写板卡IP:" + onlineDriveInfo.CardIP);
                    IsFormat = true;
                    break;
                case 0x06:
                    if (commandPack == null || commandPack.Length < hIndex + 6)
                        break;
                    onlineDriveInfo.ServerIP = string.Format("{0}.{1}.{2}.{3}:{4}", commandPack[hIndex], commandPack[hIndex + 1], commandPack[hIndex + 2], commandPack[hIndex + 3], commandPack[hIndex + 4] * 256 + commandPack[hIndex + 5]);
                    DuiHelperMessage.DisplayMessage("收到写服务器IP:" + onlineDriveInfo.ServerIP);
                    IsFormat = true;
                    break;
                case 0x02://发送写SN 回复 OK
                    if (commandPack == null || commandPack.Length < hIndex + 4)
                        break;
                    onlineDriveInfo.SN = string.Format("{0}{1}{2}{3}", Convert.ToChar(commandPack[hIndex + 0]), Convert.ToChar(commandPack[hIndex + 1]), Convert.ToChar(commandPack[hIndex + 2]), Convert.ToChar(commandPack[hIndex + 3]));
                    DuiHelperMessage.DisplayMessage("收到写SN回复:" + onlineDriveInfo.SN);
                    IsFormat = true;
                    break;
                // Recognised but ignored, so the result stays false.
                case 0x20:
                    break;
                case 0x11://在线升级
                    // Returns true whatever IAP_RecProcess finds, even for a four-byte packet too
                    // short to carry a status.
                    IAP_RecProcess(onlineDriveInfo, commandPack);
                    IsFormat = true;
                    break;
                default:
                    break;
            }
            return IsFormat;
        }

        public static void IAP_RecProcess(OnlineDriveInfo onlineDriveInfo,byte[] IAPdata)
        {

            // The status is byte 4, the first payload byte after function code 0x11.
            if (IAPdata == null || IAPdata.Length < 5)
                return;
            byte iapStatus = IAPdata[4];
            switch (iapStatus)
            {
                case 0x00:
                case 0x01:
                    // 0x00 and 0x01 both mean Boot.
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.Boot;
                    break;
                case 0x02:
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.RevStart;
                    break;
                case 0x03://按页的反馈
                    // A page reply shorter than seven bytes leaves the state, but Progress is
                    // still rewritten below with the previous page number.
                    if (IAPdata.Length < 7)
                        break;
                    // Page number is big-endian: 0x01, 0x02 give 258.
                    onlineDriveInfo.RevPageNo = IAPdata[5] * 256 + IAPdata[6];
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.RevPage;
                    break;
                case 0x04:
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.Error;
                    break;
                case 0x05:
                    onlineDriveInfo.iapSendDownState = IAPSatatEnum.Finish;
                    break;
                // An unknown status keeps the previous state, and Progress is then rebuilt from
                // it.
                default:
                    break;
            }
            // Progress is the enum name, with ":" and the page added for page replies, e.g.
            // "RevPage:258"; other statuses give e.g. "Finish".
            if (iapStatus != 0x03)
                onlineDriveInfo.Progress = string.Format("{0}", onlineDriveInfo.iapSendDownState);
            else
                onlineDriveInfo.Progress = string.Format("{0}:{1}", onlineDriveInfo.iapSendDownState, onlineDriveInfo.RevPageNo);
        }
        
    }

}
