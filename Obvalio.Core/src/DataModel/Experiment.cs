using DuiHelpers;
using System;

namespace Obvalio.Core.DataModel
{
    public class UnitType
    {
        /// <summary>
        /// A null unit means no unit should be shown.
        /// </summary>
        public const string None = null;
        public const string Flow = "ml/min";
        public const string Temp = "℃";
        public const string TimeS = "Sec";
        public const string TimeM = "Min";
        public const string Volume = "ml";
        public const string Pressure = "psi";

    }
    public class CheckKeyVal
    {
        public CheckKeyVal() { }
        public CheckKeyVal(bool ischeck,string name,string key,string val)
        {
            IsCheck = ischeck;
            Name = name;
            Key = key;
            Val = val;
        }
        public bool IsCheck { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public string Val { get; set; }
    }
    //实验参数集合类
    public class ExperSet
    {
        /// <summary>
        /// Current experiment context; Clear resets every field to null and the index to 0.
        /// </summary>
        public SequenceList sequenceList = null;
        public SequenceConfigList sequenceConfigList = null;
        public SequenceRunState sequenceRunState = null;

        public ExperRecord experRecord = null;
        public int SelExperRecordIndex = 0;

        public ExperSet() { }
        public void Clear()
        {
            sequenceList = null;
            sequenceConfigList = null;
            sequenceRunState = null;
            experRecord = null;
            SelExperRecordIndex = 0;
        }
    }
    public class CompName
    {
        /// <summary>
        /// 组分显示字段名称
        /// </summary>
        public string FiledName { get; set; }
        /// <summary>
        /// 组分中文名称
        /// </summary>
        public string CompNameCN { get; set; }
        /// <summary>
        /// 组分英文名称
        /// </summary>
        public string CompNameEN { get; set; }
        /// <summary>
        /// 组分浓度
        /// </summary>
        public double Concentration { get; set; }
    }

    /// <summary>
    /// 实验记录类
    /// </summary>
    public class ExperRecord : BaseEntity
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        [SQLHelp(true)]
        public bool IsSel { get; set; }
        /// <summary>
        /// 样品名称
        /// </summary>
        public string SampleName { get; set; }

        /// <summary>
        /// 定量环体积 cm3;
        /// </summary>
        public int SetVolume { get; set; }
        /// <summary>
        /// 实际采样体积
        /// </summary>
        public double ActVolume { get; set; }

        /// <summary>
        /// 分析方法编号
        /// </summary>
        public int AnalysisId { get; set; }

        /// <summary>
        /// 分析方法名称
        /// </summary>
        public string AnalysisName { get; set; }
        /// <summary>
        /// 分析方法描述备注
        /// </summary>
        public string Discrible { get; set; }
        /// <summary>
        /// 状态：待确认0  确认好1
        /// </summary>
        public int State { get; set; }

        /////////////////////////////////
        /// 样品进样方式 1注射0快捷2多次
        public int IsDouble { get; set; }
        /// <summary>
        /// 掉电持续时间 如果非零 表示使用 泄放流程，
        /// </summary>
        public int OnTimeInt { get; set; }
        /// <summary>
        /// 机箱温控关机
        /// </summary>
        public int On30MinInt { get; set; }
        /// <summary>
        /// 内标名称
        /// </summary>
        public string Internal { get; set; }
        /// <summary>
        /// 3608号阀
        /// </summary>
        public int N3608Valve { get; set; }
        /// <summary>
        /// 2207号阀
        /// </summary>
        public int N2207Valve { get; set; }
        /// <summary>
        /// 序列隔振模式：手动5；自动6；网络7
        /// </summary>
        public string SampleMode { get; set; }
        /// <summary>
        /// 样品流量，用于样品流路流量设定，有下限60；
        /// </summary>
        public int SampleFlow { get; set; }

        ///<summary>
        ///流程编号
        ///</summary>
        public string Sequence { get; set; }
        /// <summary>
        /// 流程Config配置组名称
        /// </summary>
        public string ConfigName { get; set; }
        /// <summary>
        /// 流程CongfiList配置组
        /// </summary>
        public string ConfigContent { get; set; }
        //以下为执行参数
        /// <summary>
        /// 0-编号               Int
        /// </summary>
        public int RunStateID { get; set; }
        /// <summary>
        /// 1-序号               1
        /// </summary>
        public int No { get; set; }
        /// <summary>
        /// 主时间               注入时间
        /// </summary>
        public DateTime InjectionTime { get; set; }
        /// <summary>
        /// 21-备注说明
        /// </summary>
        public string Remarks { get; set; }
        /// <summary>
        /// 3-开始时间
        /// </summary>
        public DateTime ST { get; set; }
        /// <summary>
        /// 4-自动进样时间
        /// </summary>
        public DateTime SAT { get; set; }
        /// <summary>
        /// 5-结束时间
        /// </summary>
        public DateTime ET { get; set; }
    }
    /// <summary>
    /// 流程序列
    /// </summary>
    public class SequenceList : BaseEntity
    {
        /// <summary>
        /// 序列名称
        /// </summary>
        public string SequenceName { get; set; }
        /// <summary>
        /// 流程模式
        /// </summary>
        public int SequenceMode { get; set; }
        /// <summary>
        /// 流程配置ID
        /// </summary>
        public int SequenceConfigListID { get; set; }
        /// <summary>
        /// 流程进度
        /// </summary>
        public int Progress { get; set; }
    }
    /// <summary>
    /// Fields are public and underscore-named as they stand; their use is not shown.
    /// </summary>
    public class Param2
    {
        public string _SequnceName = null;
        public int _ValveID = 0;
        public string _PraName = null;
        public string _State = null;
        public string _Id = null;
        public bool _Isshow = false;
    }
    /// <summary>
    /// Many fields repeat those of ExperRecord and SequenceConfigItem; a change to one likely needs
    /// the same change in the others.
    /// </summary>
    public class SequenceRunState : BaseEntity
    {
        /// <summary>
        /// 序列名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 主程序激活流程行次数，进度
        /// </summary>
        public int Counts { get; set; }
        /// <summary>
        /// 序列项目中的id号
        /// </summary>
        public int SequeConfigID { get; set; }
        /// <summary>
        /// 流程序号
        /// </summary>
        public int No { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }
        /// <summary>
        /// 定量环体积 cm3;
        /// </summary>
        public int SetVolume { get; set; }

        /////////////////////////////////
        /// 样品流量，用于样品流路流量设定，有下限60；
        public int SampleFlow { get; set; }
        /// <summary>
        /// 样品进样方式 1注射0快捷2多次
        /// </summary>
        public int IsDouble { get; set; }
        /// <summary>
        /// 掉电持续时间 如果非零 表示使用 泄放流程，
        /// </summary>
        public int OnTimeInt { get; set; }
        /// <summary>
        /// 机箱温控关机
        /// </summary>
        public int On30MinInt { get; set; }
        /// <summary>
        /// 内标名称
        /// </summary>
        public string Internal { get; set; }
        /// <summary>
        /// 3608号阀
        /// </summary>
        public int N3608Valve { get; set; }
        /// <summary>
        /// 2207号阀
        /// </summary>
        public int N2207Valve { get; set; }
        /// <summary>
        /// 序列隔振模式：手动5；自动6；网络7
        /// </summary>
        public string SampleMode { get; set; }
        /// <summary>
        /// 流程Config配置组名称
        /// </summary>
        public string ConfigName { get; set; }
        /// <summary>
        /// 序列SequenceList配置组
        /// </summary>
        public int SequenceID { get; set; }
        /// <summary>
        /// 流程SequenceConfigList配置组
        /// </summary>
        public int ConfigListID { get; set; }
        /// <summary>
        /// 分析进样的总次数 忽略备注行
        /// </summary>
        public int AnalysisCount { get; set; }
        /// <summary>
        /// 备注性样品
        /// </summary>
        public int SampleCount { get; set; }
    }
    /// <summary>
    /// //AutoPath01自动流路序列参数流程执行参配置组
    /// </summary>
    public class SequenceConfigList : BaseEntity
    {
        /// <summary>
        /// 序列名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 执行方式
        /// </summary>
        public int RunMode { get; set; }
    }
    /// <summary>
    /// 自动分析序列执行行
    /// </summary>
    public class SequenceConfigItem : BaseEntity
    {
        /// <summary>
        /// 序列名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 主程序激活流程行次数，进度
        /// </summary>
        public int Counts { get; set; }
        /// <summary>
        /// 序列项目中的id号
        /// </summary>
        public int SequeConfigID { get; set; }
        /// <summary>
        /// 流程序号
        /// </summary>
        public int No { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }
        /// <summary>
        /// 定量环体积 cm3;
        /// </summary>
        public int SetVolume { get; set; }

        /////////////////////////////////
        /// 样品流量，用于样品流路流量设定，有下限60；
        public int SampleFlow { get; set; }
        /// <summary>
        /// 样品进样方式 1注射0快捷2多次
        /// </summary>
        public int IsDouble { get; set; }
        /// <summary>
        /// 掉电持续时间 如果非零 表示使用 泄放流程，
        /// </summary>
        public int OnTimeInt { get; set; }
        /// <summary>
        /// 机箱温控关机
        /// </summary>
        public int On30MinInt { get; set; }
        /// <summary>
        /// 内标名称
        /// </summary>
        public string Internal { get; set; }
        /// <summary>
        /// 3608号阀
        /// </summary>
        public int N3608Valve { get; set; }
        /// <summary>
        /// 2207号阀
        /// </summary>
        public int N2207Valve { get; set; }
        /// <summary>
        /// 序列隔振模式：手动5；自动6；网络7
        /// </summary>
        public string SampleMode { get; set; }
        /// <summary>
        /// 流程Config配置组名称
        /// </summary>
        public string ConfigName { get; set; }
    }
    /// <summary>
    /// 历史数据类
    /// </summary>
    public class HistoryData : BaseEntity
    {
        /// <summary>
        /// 是否展示
        /// </summary>
        public bool IsShow { get; set; }
        /// <summary>
        /// Not marked with SQLHelp, unlike ExperRecord.IsSel.
        /// </summary>
        public string SampleName { get; set; }
        /// <summary>
        /// 浓度
        /// </summary>
        public double TVOC { get; set; }
        /// <summary>
        /// 样品进样时间
        /// </summary>
        public DateTime InjectionTime { get; set; }
    }
    /// <summary>
    /// 命令行交互 记录
    /// </summary>
    public class CommandNLog : BaseEntity
    {
        /// <summary>
        /// Marks the direction of the logged exchange.
        /// </summary>
        public bool IsUp { get; set; }
        public string IPaddress { get; set; }
        public string Data { get; set; }
        public string Msg { get; set; }
    }
}
