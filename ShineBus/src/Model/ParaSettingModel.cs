using System;

namespace ShineBus.Model
{
    /// <summary>
    /// 新老参数表转换实体类
    /// </summary>
    public class ParaSettingModel
    {
        /// <summary>
        /// 新参数名称
        /// </summary>
        public string NewParaName { get; set; }
        /// <summary>
        /// 老参数名称
        /// </summary>
        public string OldParaName { get; set; }
        /// <summary>
        /// 起始地址
        /// </summary>
        public string StartAdd { get; set; }
        /// <summary>
        /// 二级目录
        /// </summary>
        public string SecMenu { get; set; }
        /// <summary>
        /// 一级目录
        /// </summary>
        public string FirstMenu { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// 英文
        /// </summary>
        public string En { get; set; }
        /// <summary>
        /// 台湾
        /// </summary>
        public string TW { get; set; }
        /// <summary>
        /// 倍比
        /// </summary>
        public string Ratio { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 取值范围
        /// </summary>
        public string Range { get; set; }
        /// <summary>
        /// 参数生效对象
        /// </summary>
        public string ParaDataSource { get; set; }
        /// <summary>
        /// 地区
        /// </summary>
        public string countryString { get; set; }
        /// <summary>
        /// 选择值1对应设备地区
        /// </summary>
        public string Value_1 { get; set; }
        /// <summary>
        /// 选择值2对应设备地区
        /// </summary>
        public string Value_2 { get; set; }
        /// <summary>
        /// 最大值
        /// </summary>
        public string Max { get; set; }
        /// <summary>
        /// 最小值
        /// </summary>
        public string Min { get; set; }
    }
}
