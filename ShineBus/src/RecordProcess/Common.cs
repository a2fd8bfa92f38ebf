using System;
using ShineBus.Model;

namespace ShineBus.RecordProcess
{
    /// <summary>
    /// 报文字典
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// A single static delegate shared by every user of the class; it is null until something
        /// subscribes.
        /// </summary>
        public static Action<SenderModel> OnCMDEvent;
        /// <summary>
        /// 发送命令字结构体
        /// </summary>
        public struct SenderName
        {
            /// <summary>
            /// 读保护状态
            /// </summary>
            public static string A { get => "2"; }
            /// <summary>
            /// 程序文件更新或擦除地址
            /// </summary>
            public static string B { get => "3"; }
            /// <summary>
            /// 波特率
            /// </summary>
            public static string C { get => "4"; }
            /// <summary>
            /// 发送文件长度
            /// </summary>
            public static string D { get => "6"; }
            /// <summary>
            /// 发送CRC校验
            /// </summary>
            public static string E { get => "6"; }
        }

        /// <summary>
        /// 擦除位置
        /// </summary>
        public enum Sendenum
        {
            /// <summary>
            /// 擦除记录程序区
            /// </summary>
            Binparam,
            /// <summary>
            /// 擦除系统程序区
            /// </summary>
            HexParam
        }
        /// <summary>
        /// 文件类型
        /// </summary>
        public enum RecordFileType
        {
            /// <summary>
            /// 记录文件的bin
            /// </summary>
            RecordFile,
            /// <summary>
            /// 记录文件的hex
            /// </summary>
            RecordCertificateFile
        }
        /// <summary>
        /// 记录器升级状态码
        /// </summary>
        public enum RecordFileState
        {
            /// <summary>
            /// 获取版本号和设置波特率
            /// </summary>
            SetBaud,
            /// <summary>
            /// 等待记录器准备完成
            /// </summary>
            WaitSystemPrepare,
            /// <summary>
            /// 发送待升级文件的长度
            /// </summary>
            SendFileLength,
            /// <summary>
            /// 发送待升级文件的数据校验总和
            /// </summary>
            SendFileCRCCheck,
            /// <summary>
            /// 擦除flash
            /// </summary>
            EraserFlash,
            /// <summary>
            /// 更新flash
            /// </summary>
            UPdateFlash,
            /// <summary>
            /// 发送结束命令
            /// </summary>
            SendOver,
            /// <summary>
            /// 查询进度
            /// </summary>
            ProcessSearch,
            /// <summary>
            /// 升级完成等待完成
            /// </summary>
            WaitFini,
            /// <summary>
            /// 设置记录器通讯波特率
            /// </summary>
            ResetBaud
        }
        /// <summary>
        /// 记录器升级状态码
        /// </summary>
        public enum RecordFileProces
        {
            /// <summary>
            /// 等待升级结果中
            /// </summary>
            IsWaiting,
            /// <summary>
            /// 升级完成
            /// </summary>
            IsFinish
        }
        /// <summary>
        /// 报文发送状态
        /// </summary>
        public enum SenderState
        {
            /// <summary>
            /// 报文未发送
            /// </summary>
            未发送,
            /// <summary>
            /// 报文已发送
            /// </summary>
            已发送,
            /// <summary>
            /// 报文成功发送
            /// </summary>
            已成功,
            /// <summary>
            /// 报文发送超时
            /// </summary>
            已超时,
        }
    }
}
