/*
 * Wraps a PMModelcs so that a view can bind to and display its values. Nearly every string
 * property reads a field of the wrapped model and writes it back through the base class's Set, so
 * the model stays the single store of those values. Each property carries a UIHelp attribute whose
 * first argument names the group it belongs to, and several properties share each group. The model
 * comes from the constructor or from a later DataModel assignment, which swaps in a new model and
 * tells bound views to re-read everything. PMModel2 is the exception: it keeps its value in the
 * view-model itself.
 */
using DuiHelpers.MVVM;
using ShineBus.UI;
using ShineBus.WinHelper;
using Obvalio.Core.DataModel;
using System;

namespace ShineBus.Model
{
    public class VM_PMModelcs:ViewModelBase
    {
        /// <summary>
        /// Static, so one delegate is shared by every instance. Assigning it with = replaces any
        /// handler attached before.
        /// </summary>
        public static Action<string,string,string> stateChange;
        #region 数据模型       

        /// <summary>
        /// Typed as object to match the base class. The setter casts to PMModelcs, so assigning any
        /// other type throws InvalidCastException, while null is turned into a fresh empty
        /// PMModelcs.
        /// </summary>
        public override object DataModel
        {
            get { return _DataModel; }
            set
            {
                if (value == null)
                    value = new PMModelcs();
                this.Set<PMModelcs>(ref _DataModel, (PMModelcs)value);

                // An empty property name notifies bound views that every property may have
                // changed, so all displayed values are re-read from the new model.
                this.RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Public and read by every property getter, so code that replaces this field directly
        /// skips the change notification the DataModel setter raises.
        /// </summary>
        public PMModelcs _DataModel = null;
        #endregion 数据模型

    
        /// <summary>
        /// Backing store for PMModel2 only. It lives in the view-model, so the wrapped model never
        /// sees it and swapping DataModel leaves it unchanged.
        /// </summary>
        string qV_En = "";
        #region PM页面
                /// <summary>
        /// 默认构造
        /// </summary>
        public VM_PMModelcs()
        {
            _DataModel = new PMModelcs();
        }
        /// <summary>
        /// The argument is stored as is, without the null replacement the DataModel setter does. A
        /// null here makes every getter below throw NullReferenceException.
        /// </summary>
        public VM_PMModelcs(PMModelcs n3608model)
        {
            _DataModel = n3608model;
        }

        /// <summary>
        /// PM系统信息
        /// </summary>

        [UIHelp("PM系统信息", " DSP软件代号", 1000, 0, 0)]
        public string Version
        {
            // The getter reads straight from the wrapped model, so after DataModel is swapped it
            // returns the new model's value.
            get { return _DataModel.Version; }
            set
            {
                // _DataModel.Version is passed by ref, which the language allows only for a field
                // or variable, so these members of PMModelcs must be fields. The same pattern
                // repeats in every property below.
                this.Set<string>(ref _DataModel.Version, value);

            }
        }

        [UIHelp("PM系统信息", " DSP版本号", 1000, 0, 0)]
        public string DSPVersion
        {
            get { return _DataModel.DSPVersion; }
            set
            {
                this.Set<string>(ref _DataModel.DSPVersion, value);

            }
        }

        [UIHelp("PM系统信息", " 序列号", 1000, 0, 0)]
        public string Sequence
        {
            get { return _DataModel.Sequence; }
            set
            {
                this.Set<string>(ref _DataModel.Sequence, value);

            }
        }

        [UIHelp("PM系统信息", " Model号", 1000, 0, 0)]
        public string Model
        {
            get { return _DataModel.Model; }
            set
            {
                this.Set<string>(ref _DataModel.Model, value);

            }
        }

        [UIHelp("PM系统信息", " 监控软件代号", 1000, 0, 0)]
        public string MNum
        {
            get { return _DataModel.MNum; }
            set
            {
                this.Set<string>(ref _DataModel.MNum, value);

            }
        }

        [UIHelp("PM系统信息", " 监控软件版本", 1000, 0, 0)]
        public string MVersion
        {
            get { return _DataModel.MVersion; }
            set
            {
                this.Set<string>(ref _DataModel.MVersion, value);

            }
        }

        [UIHelp("PM系统信息", " Bus1给定", 1000, 0, 0)]
        public string Bus1
        {
            get { return _DataModel.Bus1; }
            set
            {
                this.Set<string>(ref _DataModel.Bus1, value);

            }
        }

        [UIHelp("PM内部信息", " 电池并联数", 1000, 0, 0)]
        public string BMMultiCount
        {
            get { return _DataModel.BMMultiCount; }
            set
            {
                this.Set<string>(ref _DataModel.BMMultiCount, value);

            }
        }

        /// <summary>
        /// Uses the UIHelp form that takes a CtrlType.ComboBox instead of the numeric arguments the
        /// other properties use.
        /// </summary>
        [UIHelp("PM系统信息", "BM选择", CtrlType.ComboBox)]
        public string PMModel2
        {
            // The setter only assigns qV_En and raises no PropertyChanged, so a bound view will
            // not see changes made from code.
            get { return qV_En; }
            set
            {
                qV_En = value;
            }
        }

        /// <summary>
        /// PM状态信息
        /// </summary>
        [UIHelp("PM状态信息", " 状态机", 1000, 0, 0)]
        public string Status
        {
            // The first property of the "PM状态信息" group. The properties from here to WarnChild
            // share that first UIHelp argument.
            get { return _DataModel.Status; }
            set
            {
                this.Set<string>(ref _DataModel.Status, value);

            }
        }

        [UIHelp("PM状态信息", " 工作模式", 1000, 0, 0)]
        public string Mode
        {
            get { return _DataModel.Mode; }
            set
            {
                this.Set<string>(ref _DataModel.Mode, value);

            }
        }

        [UIHelp("PM状态信息", " 充电功率", 1000, 0, 0)]
        public string InChargeP
        {
            get { return _DataModel.InChargeP; }
            set
            {
                this.Set<string>(ref _DataModel.InChargeP, value);

            }
        }

        [UIHelp("PM状态信息", " 放电功率", 1000, 0, 0)]
        public string LetChargPe
        {
            get { return _DataModel.LetChargPe; }
            set
            {
                this.Set<string>(ref _DataModel.LetChargPe, value);

            }
        }

        [UIHelp("PM状态信息", " 当天充电量", 1000, 0, 0)]
        public string TodayIncharge
        {
            get { return _DataModel.TodayIncharge; }
            set
            {
                this.Set<string>(ref _DataModel.TodayIncharge, value);

            }
        }

        [UIHelp("PM状态信息", " 当天放电量", 1000, 0, 0)]
        public string TodayLcharge
        {
            get { return _DataModel.TodayLcharge; }
            set
            {
                this.Set<string>(ref _DataModel.TodayLcharge, value);

            }
        }

        [UIHelp("PM状态信息", " 总充电量", 1000, 0, 0)]
        public string TotalIncharge
        {
            get { return _DataModel.TotalIncharge; }
            set
            {
                this.Set<string>(ref _DataModel.TotalIncharge, value);

            }
        }

        [UIHelp("PM状态信息", " 总放电量", 1000, 0, 0)]
        public string TotalLcharge
        {
            get { return _DataModel.TotalLcharge; }
            set
            {
                this.Set<string>(ref _DataModel.TotalLcharge, value);

            }
        }

        /// <summary>
        /// The main and child codes are separate strings. Each one is set on its own, so the two
        /// can briefly disagree while a model is being updated.
        /// </summary>
        [UIHelp("PM状态信息", " 故障码主码", 1000, 0, 0)]
        public string ErrorMain
        {
            get { return _DataModel.ErrorMain; }
            set
            {
                this.Set<string>(ref _DataModel.ErrorMain, value);

            }
        }

        [UIHelp("PM状态信息", " 故障子码", 1000, 0, 0)]
        public string ErrorChild
        {
            get { return _DataModel.ErrorChild; }
            set
            {
                this.Set<string>(ref _DataModel.ErrorChild, value);

            }
        }

        [UIHelp("PM状态信息", " 告警码主码", 1000, 0, 0)]
        public string WarnMain
        {
            get { return _DataModel.WarnMain; }
            set
            {
                this.Set<string>(ref _DataModel.WarnMain, value);

            }
        }

        [UIHelp("PM状态信息", " 告警子码", 1000, 0, 0)]
        public string WarnChild
        {
            get { return _DataModel.WarnChild; }
            set
            {
                this.Set<string>(ref _DataModel.WarnChild, value);

            }
        }

        /// <summary>
        /// PM内部信息
        /// </summary>
        [UIHelp("PM内部信息", " 正Bus电压", 1000, 0, 0)]
        public string PositiveBus
        {
            // Starts the "PM内部信息" group, which runs to the end of the class. Like the rest, it
            // only passes values through and converts nothing.
            get { return _DataModel.PositiveBus; }
            set
            {
                this.Set<string>(ref _DataModel.PositiveBus, value);

            }
        }

        [UIHelp("PM内部信息", " 负Bus电压", 1000, 0, 0)]
        public string NegativeBus
        {
            get { return _DataModel.NegativeBus; }
            set
            {
                this.Set<string>(ref _DataModel.NegativeBus, value);

            }
        }

        [UIHelp("PM内部信息", " 上电感电流", 1000, 0, 0)]
        public string UpElectric
        {
            get { return _DataModel.UpElectric; }
            set
            {
                this.Set<string>(ref _DataModel.UpElectric, value);

            }
        }

        [UIHelp("PM内部信息", " 下电感电流", 1000, 0, 0)]
        public string DownElectric
        {
            get { return _DataModel.DownElectric; }
            set
            {
                this.Set<string>(ref _DataModel.DownElectric, value);

            }
        }

        [UIHelp("PM内部信息", " 平衡电感电流", 1000, 0, 0)]
        public string BalanceElectric
        {
            get { return _DataModel.BalanceElectric; }
            set
            {
                this.Set<string>(ref _DataModel.BalanceElectric, value);

            }
        }

        [UIHelp("PM内部信息", " Bus2电压", 1000, 0, 0)]
        public string Bus2voltage
        {
            get { return _DataModel.Bus2voltage; }
            set
            {
                this.Set<string>(ref _DataModel.Bus2voltage, value);

            }
        }

        [UIHelp("PM内部信息", " NTC温度", 1000, 0, 0)]
        public string NTCTemp
        {
            get { return _DataModel.NTCTemp; }
            set
            {
                this.Set<string>(ref _DataModel.NTCTemp, value);

            }
        }

        [UIHelp("PM内部信息", " BCU告警1", 1000, 0, 0)]
        public string BCUWarn1
        {
            get { return _DataModel.BCUWarn1; }
            set
            {
                this.Set<string>(ref _DataModel.BCUWarn1, value);

            }
        }

        [UIHelp("PM内部信息", " BCU告警2", 1000, 0, 0)]
        public string BCUWarn2
        {
            get { return _DataModel.BCUWarn2; }
            set
            {
                this.Set<string>(ref _DataModel.BCUWarn2, value);

            }
        }

        [UIHelp("PM内部信息", " BCU告警3", 1000, 0, 0)]
        public string BCUWarn3
        {
            get { return _DataModel.BCUWarn3; }
            set
            {
                this.Set<string>(ref _DataModel.BCUWarn3, value);

            }
        }

        [UIHelp("PM内部信息", " BCU故障1", 1000, 0, 0)]
        public string BCUError1
        {
            get { return _DataModel.BCUError1; }
            set
            {
                this.Set<string>(ref _DataModel.BCUError1, value);

            }
        }

        [UIHelp("PM内部信息", " BCU故障2", 1000, 0, 0)]
        public string BCUError2
        {
            get { return _DataModel.BCUError2; }
            set
            {
                this.Set<string>(ref _DataModel.BCUError2, value);

            }
        }

        [UIHelp("PM内部信息", " CV电压", 1000, 0, 0)]
        public string CVVoltage
        {
            get { return _DataModel.CVVoltage; }
            set
            {
                this.Set<string>(ref _DataModel.CVVoltage, value);

            }
        }

        [UIHelp("PM内部信息", " LLC电流", 1000, 0, 0)]
        public string LLCElectric
        {
            get { return _DataModel.LLCElectric; }
            set
            {
                this.Set<string>(ref _DataModel.LLCElectric, value);

            }
        }

        [UIHelp("PM内部信息", " BUS1电压", 1000, 0, 0)]
        public string BUS1Voltage
        {
            get { return _DataModel.BUS1Voltage; }
            set
            {
                this.Set<string>(ref _DataModel.BUS1Voltage, value);

            }
        }

        /// <summary>
        /// The getter returns whatever text the model holds, so any formatting of the SOC value
        /// happens where the model is filled.
        /// </summary>
        [UIHelp("PM内部信息", " SOC", 1000, 0, 0)]
        public string ShowSOC
        {
            get { return _DataModel.ShowSOC; }
            set
            {
                this.Set<string>(ref _DataModel.ShowSOC, value);

            }
        }

        /// <summary>
        /// The property is named BUS1Protect, but its UIHelp label is "BCU保护1". The label is what
        /// the attribute supplies, while bindings use the property name.
        /// </summary>
        [UIHelp("PM内部信息", " BCU保护1", 1000, 0, 0)]
        public string BUS1Protect
        {
            get { return _DataModel.BUS1Protect; }
            set
            {
                this.Set<string>(ref _DataModel.BUS1Protect, value);

            }
        }

        [UIHelp("PM内部信息", " BCU保护2", 1000, 0, 0)]
        public string BUS2Protect
        {
            get { return _DataModel.BUS2Protect; }
            set
            {
                this.Set<string>(ref _DataModel.BUS2Protect, value);

            }
        }

        /// <summary>
        /// The last of the three protect properties. Each maps one to one onto a model field of the
        /// same name.
        /// </summary>
        [UIHelp("PM内部信息", " BCU保护3", 1000, 0, 0)]
        public string BUS3Protect
        {
            get { return _DataModel.BUS3Protect; }
            set
            {
                this.Set<string>(ref _DataModel.BUS3Protect, value);

            }
        }
        #endregion PM页面
    }
}
