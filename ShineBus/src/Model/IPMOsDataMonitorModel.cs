using System;

namespace ShineBus.Model
{
    /// <summary>
    /// One grid row holding up to five name and value pairs, one pair for each column.
    /// </summary>
    public class IPMOsDataMonitorModel
    {
        /// <summary>
        /// 下标
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 第一列参数名
        /// </summary>
        public string ParaName { get; set; }
        /// <summary>
        /// 第一列值
        /// </summary>
        public string ValueData { get; set; }

        /// <summary>
        /// 第2列参数名
        /// </summary>
        public string ParaName1 { get; set; }
        /// <summary>
        /// 第2列值
        /// </summary>
        public string ValueData1 { get; set; }
        /// <summary>
        /// 第3列参数名
        /// </summary>
        public string ParaName2 { get; set; }
        /// <summary>
        /// 第3列值
        /// </summary>
        public string ValueData2 { get; set; }
        /// <summary>
        /// 第4列参数名
        /// </summary>
        public string ParaName3 { get; set; }
        /// <summary>
        /// 第4列值
        /// </summary>
        public string ValueData3 { get; set; }
        /// <summary>
        /// 第5列参数名
        /// </summary>
        public string ParaName4 { get; set; }
        /// <summary>
        /// 第5列值
        /// </summary>
        public string ValueData4 { get; set; }
    }
}
