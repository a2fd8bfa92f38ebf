using System.Linq.Expressions;
using System.Net.Sockets;


namespace Obvalio.Core
{
    /// <summary>
    /// 程序应用版本标识
    /// </summary>
    public enum AppVer
    {
        /// <summary>
        /// The numeric values are explicit, so stored or compared values keep their meaning if the
        /// members are reordered.
        /// </summary>
        Low = 0,
        High = 1
    }
    /// <summary>
    /// 用于是否判断使能
    /// </summary>
    public enum Enabled
    {
        Disable = 0,
        Enable = 1,
    }
    /// <summary>
    /// 多语言支持定义
    /// </summary> 
    public enum Applang
    {
        EN = 0,
        CN = 1,
        TW = 2
    }

    /// <summary>
    /// IAP升级动作状态
    /// </summary>
    public enum IAPSatatEnum : byte
    {
        Free = 0,
        Start = 1,  //启动升级
        Boot = 2,   //应用程序OTA运行
        RevStart = 3,
        RevPage = 4,
        Finish = 5, //完成
        Error = 6,//失败
        Wait = 7,
        End = 8
    }
}
