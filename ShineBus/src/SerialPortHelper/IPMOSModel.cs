using ShineBus.ConvertHelper;
using System;
using System.Collections.Generic;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// Holds one decoded waveform read: the chip, waveform index, sampled channel IDs, points and
    /// sample rate.
    /// </summary>
    public class IPMOSReceivedModel
    {
        /// <summary>
        /// 芯片ID
        /// </summary>
        public int ChipID { get; set; }
        /// <summary>
        /// 波形序号
        /// </summary>
        public int WaveIndex { get; set; }

        /// <summary>
        /// 波形ID,比特位，reg5采样通道
        /// </summary>
        public List<int> LstWaveID { get; set; }
        /// <summary>
        /// 波形数值集合
        /// </summary>
        public List<IPMOSChannelDataModel> LstData { get; set; }

        /// <summary>
        /// 采样率
        /// </summary>
        public int SampleRate { get; set; }

    }
    /// <summary>
    /// One sample point of one channel.
    /// </summary>
    public class IPMOSChannelDataModel
    {
        /// <summary>
        /// 点
        /// </summary>
        public double DataValue { get; set; }
    }
    /// <summary>
    /// One row joining the same sample index across up to four channels, for display or export.
    /// </summary>
    public class IPMOSChannelDataLListModel
    {
        /// <summary>
        /// 索引
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 点
        /// </summary>
        public double Channel1Data { get; set; }
        /// <summary>
        /// 点
        /// </summary>
        public double Channel2Data { get; set; }
        /// <summary>
        /// 点
        /// </summary>
        public double Channel3Data { get; set; }
        /// <summary>
        /// 点
        /// </summary>
        public double Channel4Data { get; set; }
    }
}
