using System;

namespace ChromatogramComponent
{
    #region 峰数据相关
    /// <summary>
    /// 峰点类型（波峰,波底,其他）
    /// </summary>
    internal enum EmPeakPoint
    {
        Normal,
        Top,
        Bottom
    }

    /// <summary>
    /// 峰底类型（左底，右底）
    /// </summary>
    internal enum EmPeakBottom
    {
        Left,
        Right
    }

    #endregion

    /// <summary>
    /// 信息类型
    /// </summary>
    public enum EmMsgType
    {
        Info,
        Warning,
        Err
    }

    /// <summary>
    /// 谱图显示模式
    /// </summary>
    public enum EmShowMode
    {
        /// <summary>
        /// 单图谱，不受采样系统控制
        /// </summary>
        Single,
        /// <summary>
        /// 单图谱，受采样系统控制
        /// </summary>
        SingleTesting,
        /// <summary>
        /// 多图谱
        /// </summary>
        Multi
    }
    /// <summary>
    /// 顶点识别偏移量类型
    /// 固定值；半宽比例值；峰宽比例值
    /// </summary>
    public enum EmTopIdentifyOffsetType
    {
        /// <summary>
        /// Fixed, HalfWidth and PeakWidth match the three kinds the summary lists; PeakBottom is a
        /// fourth kind it does not mention.
        /// </summary>
        Fixed,
        HalfWidth,
        PeakWidth,
        PeakBottom
    }
    /// <summary>
    /// 自我识别偏移量类型
    /// 使用全局设置的；使用CA的固定值；手动固定值
    /// </summary>
    public enum SelfIdentifyOffsetType
    {
        GlobalSet,
        CaFixed,
        ManualFixed
    }

    /// <summary>
    /// 样品类型
    /// </summary>
    public enum EmSampleType
    {
        /// <summary>
        /// 试样
        /// </summary>
        TestSample = 1,
        /// <summary>
        /// 标样
        /// </summary>
        StandardSample = 0,
        /// <summary>
        /// 试样（TestSample的别名，004使用此名称）
        /// </summary>
        Analysis = TestSample,
        /// <summary>
        /// 标样（StandardSample的别名，004使用此名称）
        /// </summary>
        Standard = StandardSample
    }

    /// <summary>
    /// 校正类型
    /// </summary>
    internal enum EmCalibrationType
    {
        /// <summary>
        /// 编辑X值校正
        /// </summary>
        X = 1,
        /// <summary>
        /// 编辑X2值校正
        /// </summary>
        X2 = 2
    }
}
