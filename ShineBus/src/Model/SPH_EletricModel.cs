/*
 * Holds energy readouts as string properties that start empty, each tagged with UIHelpAttribute
 * metadata for one group, a caption, a unit of KWh or W, and a Label control. A lazily created
 * static Default instance backs DataModel while nothing is assigned and replaces a null
 * assignment. The fields are plain auto-properties, so updating them raises no notification from
 * this class.
 */
using DuiHelpers.MVVM;
using ShineBus.WinHelper;
using Obvalio.Core.DataModel;

namespace ShineBus.Model
{
    public class SPH_EletricModel : ViewModelBase
    {
        public SPH_EletricModel()
        {
        }
        
        /// <summary>
        /// The first read builds the instance and keeps it in sPH_EletricModel. After null is
        /// assigned, the next read creates a new instance with every field empty.
        /// </summary>
        public static SPH_EletricModel Default
        {
            get
            {
                if (sPH_EletricModel == null)
                {
                    sPH_EletricModel = new SPH_EletricModel();
                }
                return sPH_EletricModel;
            }
            set
            {
                sPH_EletricModel = value;
            }
        }
        public override object DataModel
        {
            get
            {
                // The getter returns _DataModel, or Default while nothing has been assigned.
                return _DataModel ?? Default;
            }
            // A null value becomes Default. Any other value that is not an SPH_EletricModel fails
            // the cast with InvalidCastException before storing. After Set, one notification is
            // raised under the name ParaName1.
            set
            {
                if (value == null)
                {
                    value = Default;
                }
                Set(ref _DataModel, (SPH_EletricModel)value);
                RaisePropertyChanged("ParaName1");
            }
        }
        /// <summary>
        /// Direct writes to this public field bypass the setter's null replacement and
        /// notification.
        /// </summary>
        public SPH_EletricModel _DataModel = null;

        private static SPH_EletricModel sPH_EletricModel;

        /// <summary>
        /// ParaName16 and ParaName17 are declared first and carry 53 and 55. ParaName1 to
        /// ParaName10 follow with values rising by two from 1044 to 1062, and ParaName11 to
        /// ParaName15 rise by two from 1141 to 1149.
        /// </summary>
        [UIHelpAttribute("电量信息", "日发电量", 1000, 0, 0, "KWh", CtrlType.Label, 53, 1, 1)]
        public string ParaName16 { get; set; } = "";

        [UIHelpAttribute("电量信息", "总共发电量", 1000, 0, 0, "KWh", CtrlType.Label, 55, 1, 1)]
        public string ParaName17 { get; set; } = "";

        [UIHelpAttribute("电量信息", "当天到用户的能量", 1000, 0, 0, "KWh", CtrlType.Label,1044,1, 1)]
        public string ParaName1 { get; set; } = "";

        [UIHelpAttribute("电量信息", "到用户的总能量 ", 1000, 0, 0, "KWh", CtrlType.Label, 1046, 1, 1)]
        public string ParaName2 { get; set; } = "";

        [UIHelpAttribute("电量信息", "当天到电网的能量", 1000, 0, 0, "KWh", CtrlType.Label, 1048, 1, 1)]
        public string ParaName3 { get; set; } = "";

        [UIHelpAttribute("电量信息", "到电网的总能量", 1000, 0, 0, "KWh", CtrlType.Label, 1050, 1, 1)]
        public string ParaName4 { get; set; } = "";

        [UIHelpAttribute("电量信息", "当天放电能量", 1000, 0, 0, "KWh", CtrlType.Label, 1052, 1, 1)]
        public string ParaName5 { get; set; } = "";

        [UIHelpAttribute("电量信息", "当天总放电能量", 1000, 0, 0, "KWh", CtrlType.Label, 1054, 1, 1)]
        public string ParaName6 { get; set; } = "";

        [UIHelpAttribute("电量信息", "当天充电能量", 1000, 0, 0, "KWh", CtrlType.Label, 1056, 1, 1)]
        public string ParaName7 { get; set; } = "";

        [UIHelpAttribute("电量信息", "当天总充电能量", 1000, 0, 0, "KWh", CtrlType.Label, 1058, 1, 1)]
        public string ParaName8 { get; set; } = "";

        [UIHelpAttribute("电量信息", "当天本地负载能量", 1000, 0, 0, "KWh", CtrlType.Label, 1060, 1, 1)]
        public string ParaName9 { get; set; } = "";

        [UIHelpAttribute("电量信息", "当天本地负载总能量", 1000, 0, 0, "KWh", CtrlType.Label, 1062, 1, 1)]
        public string ParaName10 { get; set; } = "";

        [UIHelpAttribute("电量信息", "自发自用日发量", 1000, 0, 0, "KWh", CtrlType.Label, 1141, 1, 1)]
        public string ParaName11 { get; set; } = "";

        [UIHelpAttribute("电量信息", "自发自用总发电量", 1000, 0, 0, "KWh", CtrlType.Label, 1143, 1, 1)]
        public string ParaName12 { get; set; } = "";

        /// <summary>
        /// ParaName13 and ParaName14 are the only fields here with the unit W; the rest use KWh.
        /// </summary>
        [UIHelpAttribute("电量信息", "系统发电功率", 1000, 0, 0, "W", CtrlType.Label, 1145, 1, 1)]
        public string ParaName13 { get; set; } = "";

        [UIHelpAttribute("电量信息", "自发自用功率", 1000, 0, 0, "W", CtrlType.Label, 1147, 1, 1)]
        public string ParaName14 { get; set; } = "";

        [UIHelpAttribute("电量信息", "PV日发电量", 1000, 0, 0, "KWh", CtrlType.Label, 1149, 1, 1)]
        public string ParaName15 { get; set; } = "";
    }
}
