namespace ShineBus.WinHelper
{
    /// <summary>
    /// 报文发送状态 of a SenderModel: the same states, with the same values, as
    /// ServerSerialPort.SenderState.
    /// </summary>
    public enum SenderState
    {
        未发送 = 0,
        已发送 = 1,
        已成功 = 2,
        已超时 = 3,
        发送失败 = 4
    }
}
