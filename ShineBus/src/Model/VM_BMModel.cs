/*
 * View model over a BMModel. Every public property reads and writes one same-named field of the
 * wrapped model, so the view model holds no data of its own. Setters hand that field by reference
 * to the base Set helper, which writes straight into the model object. The model comes from the
 * constructor or the DataModel setter, and a caller that passes its own BMModel shares that
 * instance with this view model. Each property carries a UIHelp attribute whose first argument is
 * "BM系统信息" for the first five properties and "BM内部信息" for the rest.
 */
using DuiHelpers.MVVM;
using System;
using System.Windows.Forms;

namespace ShineBus.Model
{
    /// <summary>
    /// BM参数ViewModel
    /// </summary>
    public class VM_BMModel : ViewModelBase
    {
       
        /// <summary>
        /// 传递状态
        /// </summary>
        public static Action<string, string,string> stateChange;
       
        /// <summary>
        /// Typed as object to match the base override. Reading it returns the same instance that
        /// the properties below read from.
        /// </summary>
        public override object DataModel
        {
            get
            {
                return _DataModel;
            }
            set
            {
                // Assigning null installs a fresh BMModel, so this path never leaves the
                // properties pointing at null.
                if (value == null)
                    value = new BMModel();
                // The cast throws InvalidCastException for any non-null value that is not a
                // BMModel, before anything is stored.
                Set(ref _DataModel, (BMModel)value);
                // Only BMSoftVersion is named here. The other properties now read from the new
                // model, but this line sends no notification for them.
                RaisePropertyChanged("BMSoftVersion");
            }
        }

        /// <summary>   系统模型实体 </summary>
        public BMModel _DataModel = null;
        /// <summary>   构造函数 </summary>
        public VM_BMModel()
            : base()
        {
            // Starts with an empty model so the getters work before any data is assigned.
            _DataModel = new BMModel();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="n3608model"></param>
        public VM_BMModel(BMModel n3608model)
            : base()
        {
            // Keeps the caller's instance rather than a copy, so writes through this view model
            // also show up in the caller's model. Passing null leaves _DataModel null, and every
            // getter and setter then throws NullReferenceException.
            _DataModel = n3608model;
        }
        /// <summary>   BM软件代号</summary>
        [Obvalio.Core.Base.UIHelp("BM系统信息", " DSP软件代号", 1000, 0, 0)]
        public string BMSoftVersion
        {
            get
            {
                return _DataModel.BMSoftVersion;
            }
            set
            {
                // Passing _DataModel.BMSoftVersion by ref requires it to be a field, not a
                // property. Turning any BMModel member into a property breaks the matching setter
                // here, and the same holds for each property below.
                Set(ref _DataModel.BMSoftVersion, value);
            }
        }

        /// <summary>   BM软件版本</summary>
        [Obvalio.Core.Base.UIHelp("BM系统信息", " DSP版本号", 1000, 0, 0)]
        public string BMVersion
        {
            get
            {
                return _DataModel.BMVersion;
            }
            set
            {
                Set(ref _DataModel.BMVersion, value);
            }
        }

        /// <summary>   BCU软件代号</summary>
        [Obvalio.Core.Base.UIHelp("BM系统信息", " BCU软件代号", 1000, 0, 0)]
        public string BMSequence
        {
            get
            {
                return _DataModel.BMSequence;
            }
            set
            {
                // Named BMSequence, but the attribute text and summary describe the BCU software
                // code, so go by the label when mapping fields.
                Set(ref _DataModel.BMSequence, value);
            }
        }

        /// <summary>   BCU软件版本</summary>
        [Obvalio.Core.Base.UIHelp("BM系统信息", " BCU软件版本", 1000, 0, 0)]
        public string BMSoftSequence
        {
            get
            {
                return _DataModel.BMSoftSequence;
            }
            set
            {
                // Likewise shown as the BCU software version, despite the BM prefix in its name.
                Set(ref _DataModel.BMSoftSequence, value);
            }
        }
        /// <summary>   BCU序列号</summary>
        [Obvalio.Core.Base.UIHelp("BM系统信息", " 序列号", 1000, 0, 0)]
        public string BCUSequence
        {
            get
            {
                return _DataModel.BCUSequence;
            }
            set
            {
                // Last of the five properties grouped under "BM系统信息"; the ones after it use
                // "BM内部信息".
                Set(ref _DataModel.BCUSequence, value);
            }
        }

        /// <summary>   电池电压</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 电池电压", 1000, 0, 0)]
        public string BDCVolt
        {
            get
            {
                return _DataModel.BDCVolt;
            }
            set
            {
                // Values are kept as strings, so any number formatting or units come from whatever
                // code assigns them.
                Set(ref _DataModel.BDCVolt, value);
            }
        }

        /// <summary>   电池电流</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 电池电流", 1000, 0, 0)]
        public string BDCElectric
        {
            get
            {
                return _DataModel.BDCElectric;
            }
            set
            {
                Set(ref _DataModel.BDCElectric, value);
            }
        }

        /// <summary>   BM内部工作模式</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 工作模式", 1000, 0, 0)]
        public string BMMode
        {
            get
            {
                return _DataModel.BMMode;
            }
            set
            {
                Set(ref _DataModel.BMMode, value);
            }
        }

        /// <summary>   显示SOC</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 显示SOC", 1000, 0, 0)]
        public string SOC
        {
            get
            {
                // SOC is a separate field from RealSOC further down, so setting one leaves the
                // other unchanged.
                return _DataModel.SOC;
            }
            set
            {
                Set(ref _DataModel.SOC, value);
            }
        }

        /// <summary>   SOH</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " SOH", 1000, 0, 0)]
        public string SOH
        {
            get
            {
                return _DataModel.SOH;
            }
            set
            {
                Set(ref _DataModel.SOH, value);
            }
        }

        /// <summary>   充放电功率</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 充放电功率", 1000, 0, 0)]
        public string InLPower
        {
            get
            {
                return _DataModel.InLPower;
            }
            set
            {
                Set(ref _DataModel.InLPower, value);
            }
        }


        /// <summary>   累计放电电量</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 累计放电电量", 1000, 0, 0)]
        public string TotalInLVoltage
        {
            // Its summary and label call it cumulative discharge quantity, although the name says
            // voltage.
            get
            {
                return _DataModel.TotalInLVoltage;
            }
            set
            {
                Set(ref _DataModel.TotalInLVoltage, value);
            }
        }

        /// <summary>   电池最高单体电压</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 电池最高单体电压", 1000, 0, 0)]
        public string HighUniteVolt
        {
            get
            {
                return _DataModel.HighUniteVolt;
            }
            set
            {
                Set(ref _DataModel.HighUniteVolt, value);
            }
        }

        /// <summary>   电池最低单体电压</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 电池最低单体电压", 1000, 0, 0)]
        public string LowUniteVolt
        {
            get
            {
                return _DataModel.LowUniteVolt;
            }
            set
            {
                Set(ref _DataModel.LowUniteVolt, value);
            }
        }

        /// <summary>   最大允许放电电流</summary>   
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 最大允许放电电流", 1000, 0, 0)]
        public string HighLChargeElectic
        {
            // The summary and label say maximum allowed discharge current; the charge current is
            // HighInChargeElectic below.
            get
            {
                return _DataModel.HighLChargeElectic;
            }
            set
            {
                Set(ref _DataModel.HighLChargeElectic, value);
            }
        }

        /// <summary>   电池最高温度</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 电池最高温度", 1000, 0, 0)]
        public string Hightemp
        {
            get
            {
                return _DataModel.Hightemp;
            }
            set
            {
                Set(ref _DataModel.Hightemp, value);
            }
        }

        /// <summary>   最大允许充电电流</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 最大允许充电电流", 1000, 0, 0)]
        public string HighInChargeElectic
        {
            get
            {
                return _DataModel.HighInChargeElectic;
            }
            set
            {
                Set(ref _DataModel.HighInChargeElectic, value);
            }
        }

        /// <summary>   故障码</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 故障码", 1000, 0, 0)]
        public string ErrorNum
        {
            get
            {
                return _DataModel.ErrorNum;
            }
            set
            {
                // Stored as the string it is given, and nothing here decodes the fault code.
                Set(ref _DataModel.ErrorNum, value);
            }
        }
        /// <summary>   电池最低温度</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 电池最低温度", 1000, 0, 0)]
        public string LowTemp
        {
            get
            {
                return _DataModel.LowTemp;
            }
            set
            {
                Set(ref _DataModel.LowTemp, value);
            }
        }
        /// <summary>   均衡状态</summary> 
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 均衡状态", 1000, 0, 0)]
        public string BalanceStatus
        {
            get
            {
                return _DataModel.BalanceStatus;
            }
            set
            {
                Set(ref _DataModel.BalanceStatus, value);
            }
        }
        /// <summary>   有效容量</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 电芯有效容量", 1000, 0, 0)]
        public string AvalibleCapacity
        {
            get
            {
                return _DataModel.AvalibleCapacity;
            }
            set
            {
                Set(ref _DataModel.AvalibleCapacity, value);
            }
        }
        /// <summary>   本机ID</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 本机ID", 1000, 0, 0)]
        public string ID
        {
            get
            {
                // Stored as a string; nothing here parses or checks the ID.
                return _DataModel.ID;
            }
            set
            {
                Set(ref _DataModel.ID, value);
            }
        }
        /// <summary>   真实SOC</summary>
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 真实SOC", 1000, 0, 0)]
        public string RealSOC
        {
            get
            {
                return _DataModel.RealSOC;
            }
            set
            {
                Set(ref _DataModel.RealSOC, value);
            }
        }
        /// <summary>   降额模式</summary> 
        [Obvalio.Core.Base.UIHelp("BM内部信息", " 降额模式", 1000, 0, 0)]
        public string DerateMode
        {
            get
            {
                return _DataModel.DerateMode;
            }
            set
            {
                // Last wrapped field. A new BMModel field needs its own property in this same
                // pattern to appear in this view model.
                Set(ref _DataModel.DerateMode, value);
            }
        }

    }
}
