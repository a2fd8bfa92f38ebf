using Obvalio.Core.DataModel;
using System;
using System.ComponentModel;


namespace Obvalio.Core.DataModel
{
    /// <summary>
    /// 分区图 图例名称图例名称个数设置
    /// </summary>
    public class ComponentName
    {
        /// <summary>
        /// 图例名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 比值列表
        /// </summary>
        public ComponentItem[] Items { get; set; }
        /// <summary>
        /// 设置比值
        /// </summary>
        public string Ratio { get; set; }
        /// <summary>
        /// 总比值
        /// </summary>
        public double RatioTotalVal = 0;
        /// <summary>
        /// Public fields rather than properties, so CreateVM finds RatioTotalVal and RatioVals only
        /// when asked for fields, and skips them when asked for properties.
        /// </summary>
        public double[] RatioVals = null;

    }


    /// <summary>
    /// CAN通信设置
    /// </summary>
    public class CANSetting : BaseEntity
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
    /// <summary>
    /// MFC测试
    /// </summary>
    public class MFCTest : BaseEntity
    {
        /// <summary>
        /// 模块编号
        /// </summary>
        public string Modules { get; set; }
        /// <summary>
        /// CAN ID
        /// </summary>
        public int CANID { get; set; }
        /// <summary>
        /// 分段数
        /// </summary>
        public int SegmentCount { get; set; }
        /// <summary>
        /// 阀段号
        /// </summary>
        public int SegmentNO { get; set; }
        /// <summary>
        /// MFC测试值(满量程8%)
        /// </summary>
        public float TestValue { get; set; }
        /// <summary>
        /// MFC平均值
        /// </summary>
        public float AverageValue { get; set; }
        /// <summary>
        /// MFC实际值(20倍标样覆盖法, 0 -- 满量程)
        /// </summary>
        public float ActualValue { get; set; }
    }



    /// <summary>
    /// MFC CAN ID设置
    /// </summary>
    public class MFCSetting : BaseEntity
    {
        /// <summary>
        /// 模块编号
        /// </summary>
        public string Modules { get; set; }
        /// <summary>
        /// 对应的CAN ID
        /// </summary>
        public int CANID { get; set; }
        /// <summary>
        /// 分段数
        /// </summary>
        public int SegmentCount { get; set; }
        /// <summary>
        /// 阀段号 1--8
        /// </summary>
        public int SegmentNO { get; set; }
        /// <summary>
        /// 每个MFC阀段的最大流量
        /// </summary>
        public float SegmentMAXFlow { get; set; }
        /// <summary>
        /// A系数
        /// </summary>
        public float A { get; set; }
        /// <summary>
        /// B系数
        /// </summary>
        public float B { get; set; }
        /// <summary>
        /// C系数
        /// </summary>
        public float C { get; set; }
    }


    /// <summary>
    /// 公式
    /// </summary>
    public class Formula : BaseEntity
    {
        /// <summary>
        /// Formula text is kept as a plain string; a Coefficient row points back to a formula
        /// through its FormulaID.
        /// </summary>
        public  string Name { get; set; }
        public string Content { get; set; }
    }


    /// <summary>
    /// 公式的系数
    /// </summary>
    public class Coefficient : BaseEntity
    {
        /// <summary>
        /// 关联公式ID
        /// </summary>
        public int FormulaID { get; set; }
        /// <summary>
        /// Seven float coefficients, A to G; each defaults to 0 until set.
        /// </summary>
        public float A { get; set; }
        public float B { get; set; }
        public float C { get; set; }
        public float D { get; set; }
        public float E { get; set; }
        public float F { get; set; }
        public float G { get; set; }
    }

    /// <summary>
    /// 日志记录
    /// </summary>
    public class NLog : BaseEntity
    {
        /// <summary>
        /// 数据类型:Metadata 元数据（变更记录),Log 日志,Events事件
        /// </summary>
        [DefaultValue("日志")]
        public string DType { get; set; }     
        /// <summary>
        /// 日志
        /// </summary>
        public Byte[] Data { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Msg { get; set; }
        /// <summary>
        /// 操作用户
        /// </summary>
        public string User { get; set; }
    }


    /// <summary>
    /// 报表
    /// </summary>
    public class Report : BaseEntity
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int OrderNo { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public Byte[] Data { get; set; }
        /// <summary>
        /// 数据并括参数信息
        /// </summary>
        public string Parameter { get; set; }
        /// <summary>
        /// 分析结果 .烟羽边界值，地面质量浓度分布,距源点下风向最大地面质量浓度(单位km) 烟羽中心线上最大质量浓度(mg/m3) 
        /// </summary>
        public string Results { get; set; }
        /// <summary>
        /// 用户姓名
        /// </summary>
        public string UserName { get; set; }
    }


    /// <summary>
    /// 用户权限表
    /// </summary>
    public class User : BaseEntity
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 用户级别：-1 未登录 1 普通用户可操作 2 项目负责经理可操作 3 监控后台人员可操作 4 管理员可操作
        /// </summary>
        public  int Level { get; set; }
    }
}
