/*
 * Pairs a display label with a channel wave ID; its plain auto-properties raise no notifications.
 */
using DuiHelpers.MVVM;
using static ShineBus.Model.CommonHelper;

namespace ShineBus.Model
{
    /// <summary>
    /// 用于展示界面点击的波形id
    /// </summary>
    public class WaveID : ViewModelBase
    {
        public string Label { get; set; }
        public string ChannelWaveID { get; set; }
    }
}
