/*
 * Defines protocol command codes, each stored in one byte, and the execution states a command can
 * be in.
 */
namespace Obvalio.Core.Protocol
{
    /// <summary>
    /// 命令类型,命令字
    /// </summary>
    public enum ComType : byte
    {
        /// <summary>
        /// 实时工作状态
        /// </summary>
        UpDriveInfo = 0x00,
        NetShake = 0x01,
        WriteSN = 0x02,
        ReadCardIp = 0x03,
        WriteCardIp = 0x04,
        ReadServerIp = 0x05,
        WriteServerIp = 0x06,
        RepLink = 0x07,
        AskNumber = 0x08,
        Response = 0x09,
        Reconnection = 0x0A,
        PCExit = 0x0B,
        ReHand = 0x0C,
        WriteADMIN = 0x0D,
        ReadADMIN = 0x0E,
        IAP_CMD = 0x11,
        /// <summary>
        /// Named codes run 0x00 to 0x0E, then 0x11; PrivateStart is 0x20, and 0x0F, 0x10 and 0x12
        /// to 0x1F have no name here.
        /// </summary>
        PrivateStart = 0x20
    }

    /// <summary>
    /// 协议执行状态
    /// </summary>
    public enum ExecuteState
    {
        /// <summary>
        /// Unsent is 0, so it is the default value of any ExecuteState field.
        /// </summary>
        Unsent,
        Sent,
        Resend,
        Timeout,
        Received,
        IsRunning,
        Finished,
        End
    }
}
