/*
 * Exposes a set of device readings as string properties, each tagged with a UIHelp attribute
 * carrying a group name, a label and numeric metadata. The groups cover the AC side, energy,
 * off-grid, battery and PV readings, and every value starts as "0". Default lazily creates one
 * shared instance and DataModel falls back to it, so bindings always have a model to read.
 * Assigning DataModel replaces the model and notifies every bound property at once rather than one
 * by one.
 */
using DuiHelpers.MVVM;
using ShineBus.WinHelper;
using Obvalio.Core.DataModel;
using System.Runtime.CompilerServices;

namespace ShineBus.Model
{
    /// <summary>
    /// 多机信息
    /// </summary>
    public class MultiMachinePara : ViewModelBase
    {
        /// <summary>
        /// 多机属性集合
        /// </summary>
        private static MultiMachinePara multiMachinePara;
        /// <summary>
        /// Reading creates the shared instance when none exists; the setter can replace it, and
        /// setting null makes the next read build a new one.
        /// </summary>
        public static MultiMachinePara Default
        {
            get
            {
                if (multiMachinePara == null) { 
                    multiMachinePara= new MultiMachinePara();
                }
                return multiMachinePara;
            }
            set
            {
                multiMachinePara = value;
            }
        }

        public MultiMachinePara _DataModel= null;
        /// <summary>
        /// The getter never returns null: with no model assigned, or after a value of another type
        /// was cast away, it yields Default.
        /// </summary>
        public override object DataModel
        {
            get
            {
                // Returns _DataModel, or Default while nothing has been assigned.
                return _DataModel ?? Default;
            }

            set
            {
                if (value ==null)
                {
                    value = Default;
                }
                // The as-cast stores null for a value of any other type, which the getter then
                // turns back into Default.
                Set(ref _DataModel , value as MultiMachinePara);
                // An empty property name tells bindings to all properties that the model was swapped.
                RaisePropertyChanged(string.Empty);
            }
        }
        /// <summary>
        /// Each label ends in an underscore and the same number that is passed as the eighth
        /// attribute argument, such as "_38" with 38, so a label shows which number its entry uses.
        /// </summary>
        [UIHelp("AC侧信息", "三/单相电网电压_38 ", 1000, 0, 0, "KWh", CtrlType.Text, 38, 1, 10.0, null, null)]
        public string MultiPara1 { get; set; } = "0";
        [UIHelp("AC侧信息", "三/单相电网输出电流_39 ", 1000, 0, 0, "KWh", CtrlType.Text, 39, 1, 10.0, null, null)]
        public string MultiPara2 { get; set; } = "0";
        [UIHelp("AC侧信息", "三/单相电网输出功率_40 ", 1000, 0, 0, "KWh", CtrlType.Text, 40, 2, 10.0, null, null)]
        public string MultiPara3 { get; set; } = "0";
        /// <summary>
        /// The two frequency entries, here and in the off-grid group, pass 100.0 where the other
        /// entries pass 10.0.
        /// </summary>
        [UIHelp("AC侧信息", "电网频率_37 ", 1000, 0, 0, "KWh", CtrlType.Text, 37, 1, 100.0, null, null)]
        public string MultiPara4 { get; set; } = "0";
        /// <summary>
        /// Like MultiPara3, the remaining power entries of this group pass 2 after the number,
        /// while voltage and current pass 1.
        /// </summary>
        [UIHelp("AC侧信息", "输出功率_35 ", 1000, 0, 0, "KWh", CtrlType.Text, 35, 2, 10.0, null, null)]
        public string MultiPara5 { get; set; } = "0";
        [UIHelp("AC侧信息", "输出视在功率_230 ", 1000, 0, 0, "KWh", CtrlType.Text, 230, 2, 10.0, null, null)]
        public string MultiPara6 { get; set; } = "0";
        [UIHelp("AC侧信息", "AC侧到电网总功率_1029 ", 1000, 0, 0, "KWh", CtrlType.Text, 1029, 2, 10.0, null, null)]
        public string MultiPara7 { get; set; } = "0";
        /// <summary>
        /// All eighteen energy entries share the same label text and differ only by their trailing
        /// number, running from 53 to 70, and each passes 2 after it.
        /// </summary>
        [UIHelp("电量信息", "日发电量(高位)_53 ", 1000, 0, 0, "KWh", CtrlType.Text, 53, 2, 10.0, null, null)]
        public string MultiPara8 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_54 ", 1000, 0, 0, "KWh", CtrlType.Text, 54, 2, 10.0, null, null)]
        public string MultiPara9 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_55 ", 1000, 0, 0, "KWh", CtrlType.Text, 55, 2, 10.0, null, null)]
        public string MultiPara10 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_56 ", 1000, 0, 0, "KWh", CtrlType.Text, 56, 2, 10.0, null, null)]
        public string MultiPara11 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_57 ", 1000, 0, 0, "KWh", CtrlType.Text, 57, 2, 10.0, null, null)]
        public string MultiPara12 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_58 ", 1000, 0, 0, "KWh", CtrlType.Text, 58, 2, 10.0, null, null)]
        public string MultiPara13 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_59 ", 1000, 0, 0, "KWh", CtrlType.Text, 59, 2, 10.0, null, null)]
        public string MultiPara14 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_60 ", 1000, 0, 0, "KWh", CtrlType.Text, 60, 2, 10.0, null, null)]
        public string MultiPara15 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_61 ", 1000, 0, 0, "KWh", CtrlType.Text, 61, 2, 10.0, null, null)]
        public string MultiPara16 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_62 ", 1000, 0, 0, "KWh", CtrlType.Text, 62, 2, 10.0, null, null)]
        public string MultiPara17 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_63 ", 1000, 0, 0, "KWh", CtrlType.Text, 63, 2, 10.0, null, null)]
        public string MultiPara18 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_64 ", 1000, 0, 0, "KWh", CtrlType.Text, 64, 2, 10.0, null, null)]
        public string MultiPara19 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_65 ", 1000, 0, 0, "KWh", CtrlType.Text, 65, 2, 10.0, null, null)]
        public string MultiPara20 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_66 ", 1000, 0, 0, "KWh", CtrlType.Text, 66, 2, 10.0, null, null)]
        public string MultiPara21 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_67 ", 1000, 0, 0, "KWh", CtrlType.Text, 67, 2, 10.0, null, null)]
        public string MultiPara22 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_68 ", 1000, 0, 0, "KWh", CtrlType.Text, 68, 2, 10.0, null, null)]
        public string MultiPara23 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_69 ", 1000, 0, 0, "KWh", CtrlType.Text, 69, 2, 10.0, null, null)]
        public string MultiPara24 { get; set; } = "0";
        [UIHelp("电量信息", "日发电量(高位)_70 ", 1000, 0, 0, "KWh", CtrlType.Text, 70, 2, 10.0, null, null)]
        public string MultiPara25 { get; set; }= "0";
        /// <summary>
        /// Across the AC, off-grid, battery and PV groups, every voltage and current entry passes 1
        /// after the number and every power entry passes 2.
        /// </summary>
        [UIHelp("离网信息", "上传频率_1067 ", 1000, 0, 0, "KWh", CtrlType.Text, 1067, 2, 100.0, null, null)]
        public string MultiPara26 { get; set; } = "0";
        [UIHelp("离网信息", "上传R相输出电压_1068 ", 1000, 0, 0, "KWh", CtrlType.Text, 1068, 1, 10.0, null, null)]
        public string MultiPara27 { get; set; } = "0";
        [UIHelp("离网信息", "上传R相输出电流_1069 ", 1000, 0, 0, "KWh", CtrlType.Text, 1069, 1, 10.0, null, null)]
        public string MultiPara28 { get; set; } = "0";
        [UIHelp("离网信息", "上传R相输出功率 (H)_1070 ", 1000, 0, 0, "KWh", CtrlType.Text, 1070, 2, 10.0, null, null)]
        public string MultiPara29 { get; set; } = "0";
        [UIHelp("离网信息", "逆变器功率到本地负载总的_1037 ", 1000, 0, 0, "KWh", CtrlType.Text, 1037, 2, 10.0, null, null)]
        public string MultiPara30 { get; set; }= "0";
        /// <summary>
        /// The two battery power entries pass 2, while voltage, charge state and temperature pass
        /// 1.
        /// </summary>
        [UIHelp("电池信息", "放电功率(high)_1009 ", 1000, 0, 0, "KWh", CtrlType.Text, 1009, 2, 10.0, null, null)]
        public string MultiPara31 { get; set; } = "0";
        [UIHelp("电池信息", "充电功率(high)_1011 ", 1000, 0, 0, "KWh", CtrlType.Text, 1011, 2, 10.0, null, null)]
        public string MultiPara32 { get; set; } = "0";
        [UIHelp("电池信息", "电池电压_1013 ", 1000, 0, 0, "KWh", CtrlType.Text, 1013, 1, 10.0, null, null)]
        public string MultiPara33 { get; set; } = "0";
        [UIHelp("电池信息", "充电状态容量_1014 ", 1000, 0, 0, "KWh", CtrlType.Text, 1014, 1, 10.0, null, null)]
        public string MultiPara34 { get; set; } = "0";
        [UIHelp("电池信息", "电池温度_1040 ", 1000, 0, 0, "KWh", CtrlType.Text, 1040, 1, 10.0, null, null)]
        public string MultiPara35 { get; set; } = "0";
        /// <summary>
        /// PV1 and PV2 follow the same voltage, current and power pattern, numbered 3 to 5 and 7 to
        /// 9.
        /// </summary>
        [UIHelp("PV信息", "PV1电压_3 ", 1000, 0, 0, "KWh", CtrlType.Text, 3, 1, 10.0, null, null)]
        public string MultiPara36 { get; set; } = "0";
        [UIHelp("PV信息", "PV1输入电流_4 ", 1000, 0, 0, "KWh", CtrlType.Text, 4, 1, 10.0, null, null)]
        public string MultiPara37 { get; set; } = "0";
        [UIHelp("PV信息", "PV1 输入功率(高位)_5 ", 1000, 0, 0, "KWh", CtrlType.Text, 5, 2, 10.0, null, null)]
        public string MultiPara38 { get; set; } = "0";
        [UIHelp("PV信息", "PV2电压_7 ", 1000, 0, 0, "KWh", CtrlType.Text, 7, 1, 10.0, null, null)]
        public string MultiPara39 { get; set; } = "0";
        [UIHelp("PV信息", "PV2输入电流_8 ", 1000, 0, 0, "KWh", CtrlType.Text, 8, 1, 10.0, null, null)]
        public string MultiPara40 { get; set; }= "0";
        [UIHelp("PV信息", "PV2输入功率(高位)_9 ", 1000, 0, 0, "KWh", CtrlType.Text, 9, 2, 10.0, null, null)]
        public string MultiPara41 { get; set; }= "0";
        /// <summary>
        /// The four PV energy entries reuse 59, 61, 63 and 65, which the energy group above also
        /// gives to MultiPara14, 16, 18 and 20, so two properties are tied to each of those
        /// numbers.
        /// </summary>
        [UIHelp("PV信息", "PV1日能量(高位)_59 ", 1000, 0, 0, "KWh", CtrlType.Text, 59, 2, 10.0, null, null)]
        public string MultiPara42 { get; set; }= "0";
        [UIHelp("PV信息", "PV1总共能量(高位)_61 ", 1000, 0, 0, "KWh", CtrlType.Text, 61, 2, 10.0, null, null)]
        public string MultiPara43 { get; set; }= "0";
        [UIHelp("PV信息", "PV2日能量(高位)_63 ", 1000, 0, 0, "KWh", CtrlType.Text, 63, 2, 10.0, null, null)]
        public string MultiPara44 { get; set; }= "0";
        [UIHelp("PV信息", "PV2总共能量(高位)_65 ", 1000, 0, 0, "KWh", CtrlType.Text, 65, 2, 10.0, null, null)]
        public string MultiPara45 { get; set; }= "0";
    }
}
