/*
 * Holds dry-contact settings as string properties that views bind through DataModel, with a UIHelp
 * attribute attaching a label and other metadata to each. Default lazily creates one shared
 * instance on first read. DataModel falls back to that instance whenever no model of this type has
 * been assigned, so readers of either never get null.
 */
using DuiHelpers.MVVM;
using ShineBus.WinHelper;
using Obvalio.Core.DataModel;

namespace ShineBus.Model
{
    public class DryContactFunction : ViewModelBase
    {
        /// <summary>
        /// 干接点属性集合
        /// </summary>
        private static DryContactFunction dryContactFunction;
        /// <summary>
        /// Reading creates the shared instance when none exists; assigning null through the setter
        /// makes the next read create a fresh one.
        /// </summary>
        public static DryContactFunction Default
        {
            get
            {
                if (dryContactFunction == null) { 
                    dryContactFunction= new DryContactFunction(); 
                }
                return dryContactFunction;
            }
            set
            {
                dryContactFunction= value;
            }
        }
        public DryContactFunction _DataModel=null;
        public override object DataModel
        {
            get
            {
                // The getter returns _DataModel, or Default while nothing has been assigned.
                return _DataModel ?? Default;
            }

            // A null value is swapped for Default, and because the store uses an as-cast, a value
            // of another type stores null, after which the getter again yields Default.
            set
            {
                if (value ==null)
                {
                    value = Default;
                }
                Set(ref _DataModel , value as DryContactFunction);
                // Besides whatever Set raises, only bDryFuncEnable gets an explicit change
                // notification here.
                RaisePropertyChanged(nameof(bDryFuncEnable));
            }
        }
        [UIHelp("bDryFuncEnable", "干接点功能使能 ", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 3016, 1, 1.0, "", "0")]
        public string bDryFuncEnable { get; set; } = "0";


        [UIHelp("bDryCtrlMode", "干接点启动方式 ", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 662, 1, 1.0, "", "0")]
        public string bDryCtrlMode { get; set; } = "0";

        [UIHelp("uwDryTurnOnPower", "启动功率(%)", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 3017, 1, 10.0, "0~1000", "")]
        public string uwDryTurnOnPower { get; set; } = "0";


        [UIHelp("uwDryStartDelayTime", "启动延时时间", 1000, 0, 0, "Min", CtrlType.Dry1Tag1Data, 664, 1, 1.0, "0~99", "1")]
        public string uwDryStartDelayTime { get; set; } = "1";

        [UIHelp("uwDryRunMinTime", "最小运行时间", 1000, 0, 0, "Min", CtrlType.Dry1Tag1Data, 665, 1, 1.0, "3~500", "3")]
        public string uwDryRunMinTime { get; set; } = "3";


        [UIHelp("uwDryTurnOffPower", "退出功率 (%)", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 3019, 1, 10.0, "0~1000", "")]
        public string uwDryTurnOffPower { get; set; } = "0";

        [UIHelp("DryStartTime\u00A01", "时间点1 ", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 667, 1, 1.0, "tag1", "0:00")]
        public string DryStartTime1 { get; set; } = "0:00";
        [UIHelp("DryStopTime\u00A01", "退出时间点1 ", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 668, 1, 1.0, "tag1", "0:00")]
        public string DryStopTime1 { get; set; }= "0:00";

        [UIHelp("DryStartTime\u00A02", "时间点2 ", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 669, 1, 1.0, "tag2", "0:00")]
        public string DryStartTime2 { get; set; } = "0:00";
        [UIHelp("DryStopTime\u00A02", "退出时间点2 ", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 670, 1, 1.0, "tag2", "0:00")]
        public string DryStopTime2 { get; set; } = "0:00";

        [UIHelp("DryStartTime\u00A03", "时间点3 ", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 671, 1, 1.0, "tag3", "0:00")]
        public string DryStartTime3 { get; set; } = "0:00";
        [UIHelp("DryStopTime\u00A03", "退出时间点3 ", 1000, 0, 0, null, CtrlType.Dry1Tag1Data, 672, 1, 1.0, "tag3", "0:00")]
        public string DryStopTime3 { get; set; } = "0:00";

    }
}
