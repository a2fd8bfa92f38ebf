using System;
using System.Net;


namespace Obvalio.Service
{
    /// <summary>
    /// Copies of this struct are by value but share the same Data array.
    /// </summary>
    public struct ComStyle
    {
        public IPEndPoint RemoteEP;//IP
        public DateTime RecTime;//接收时间
        public bool Correct;//校验正确
        public bool Continuity;//连续
        public byte Command;//命令
        public bool IsAnswer;//应答
        public byte[] Data;//数据
    }
}
