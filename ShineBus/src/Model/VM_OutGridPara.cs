/*
 * Exposes an OutGridPara record to bound views as string properties that read and write its fields
 * directly. Each getter returns the matching field of _DataModel, and each setter passes that
 * field by reference to the inherited Set, so values live only in the wrapped record. Swapping the
 * record through DataModel refreshes every binding at once. Most properties carry UIHelpAttribute
 * metadata placing them in a system, AC or generator group.
 */
using DuiHelpers.MVVM;
using ShineBus.WinHelper;
using Obvalio.Core.DataModel;

namespace ShineBus.Model
{  
    public class VM_OutGridPara : ViewModelBase
    {
        /// <summary>
        /// There is no shared fallback instance here. The getter returns _DataModel as it is, which
        /// is null only if null was passed to the second constructor or written straight into the
        /// field.
        /// </summary>
        public override object DataModel
        {
            get
            {
                return _DataModel;
            }
            // A null value is replaced by a fresh OutGridPara. A value of any other type fails the
            // cast with InvalidCastException before anything is stored.
            set
            {
                if (value == null)
                {
                    value = new OutGridPara();
                }
                Set(ref _DataModel, (OutGridPara)value);
                // An empty property name tells bindings to all properties that the model was swapped.
                RaisePropertyChanged(string.Empty);
            }
        }
        /// <summary>
        /// The properties pass this object's members by ref, so the OutGridPara members used here
        /// must be fields, not properties. While this field is null, reading any forwarding
        /// property throws NullReferenceException.
        /// </summary>
        public OutGridPara _DataModel = null;
        /// <summary>
        /// Starts with an empty OutGridPara so every getter can dereference _DataModel at once.
        /// </summary>
        public VM_OutGridPara()
        {
            _DataModel = new OutGridPara();
        }

        #region Model - UI
        /// <summary>
        /// Stores the given record without the null replacement the DataModel setter applies. Reads
        /// and writes then go to the caller's same object, so property changes show up in that
        /// instance too.
        /// </summary>
        public VM_OutGridPara(OutGridPara n3608model)
        {
            _DataModel = n3608model; 
        }

        /// <summary>
        /// These two forward to the record like the rest, but unlike every property after this
        /// region they carry no UIHelpAttribute.
        /// </summary>
        public string uwFirmwareCode
        { 
            get { return _DataModel.uwFirmwareCode; }
            set { Set(ref _DataModel.uwFirmwareCode, value); }
        }

        public string ubFirmwareVersion
        { 
            get { return _DataModel.ubFirmwareVersion; }
            set { Set(ref _DataModel.ubFirmwareVersion, value); }
        }
        #endregion

        /// <summary>
        /// The property name FirmVersion differs from the wrapped field FirmwareVersion, so
        /// bindings must use FirmVersion.
        /// </summary>
        [UIHelpAttribute("系统信息", "固件版本", 1000, 0, 0, null, CtrlType.Label)]
        public string FirmVersion
        {
            get { return _DataModel.FirmwareVersion; }
            set { Set(ref _DataModel.FirmwareVersion, value); }
        }

        [UIHelpAttribute("系统信息", "数据显示标志", 1000, 0, 0, null, CtrlType.Label)]
        public string bBoxDataUploadFlag
        {
            get { return _DataModel.bBoxDataUploadFlag; }
            set { Set(ref _DataModel.bBoxDataUploadFlag, value); }
        }

        [UIHelpAttribute("系统信息", "序列号", 1000, 0, 0, null, CtrlType.Label)]
        public string uwSerialNum
        {
            get { return _DataModel.uwSerialNum; }
            set { Set(ref _DataModel.uwSerialNum, value); }
        }

        [UIHelpAttribute("系统信息", "连接状态", 1000, 0, 0, null, CtrlType.Label)]
        public string bBoxConnectFlag
        {
            get { return _DataModel.bBoxConnectFlag; }
            set { Set(ref _DataModel.bBoxConnectFlag, value); }
        }

        [UIHelpAttribute("系统信息", "旁路开关状态", 1000, 0, 0, null, CtrlType.Label)]
        public string ubBypassStatus
        {
            get { return _DataModel.ubBypassStatus; }
            set { Set(ref _DataModel.ubBypassStatus, value); }
        }

        [UIHelpAttribute("系统信息", "工作状态", 1000, 0, 0, null, CtrlType.Label)]
        public string ubWorkMode
        {
            get { return _DataModel.ubWorkMode; }
            set { Set(ref _DataModel.ubWorkMode, value); }
        }

        [UIHelpAttribute("系统信息", "风扇状态", 1000, 0, 0, null, CtrlType.Label)]
        public string ubFanStatus
        {
            get { return _DataModel.ubFanStatus; }
            set { Set(ref _DataModel.ubFanStatus, value); }
        }

        [UIHelpAttribute("系统信息", "故障码", 1000, 0, 0, null, CtrlType.Label)]
        public string uwErrorCode
        {
            get { return _DataModel.uwErrorCode; }
            set { Set(ref _DataModel.uwErrorCode, value); }
        }

        [UIHelpAttribute("系统信息", "告警码", 1000, 0, 0, null, CtrlType.Label)]
        public string uwWarnCode
        {
            get { return _DataModel.uwWarnCode; }
            set { Set(ref _DataModel.uwWarnCode, value); }
        }

        [UIHelpAttribute("系统信息", "温度", 1000, 0, 0, null, CtrlType.Label)]
        public string bNtcTemp
        {
            get { return _DataModel.bNtcTemp; }
            set { Set(ref _DataModel.bNtcTemp, value); }
        }

        /// <summary>
        /// Tips counts from "1" to "7" in declaration order through the AC group and restarts at
        /// "1" in the generator group. The system group sets no Tips.
        /// </summary>
        [UIHelpAttribute("AC信息", "R相电压", 1000, 0, 0, null, CtrlType.Label, Tips = "1")]
        public string uwGridVolt
        {
            get { return _DataModel.uwGridVolt; }
            set { Set(ref _DataModel.uwGridVolt, value); }
        }

        [UIHelpAttribute("AC信息", "S相电压", 1000, 0, 0, null, CtrlType.Label, Tips = "2")]
        public string uwGridVoltS
        {
            get { return _DataModel.uwGridVoltS; }
            set { Set(ref _DataModel.uwGridVoltS, value); }
        }

        [UIHelpAttribute("AC信息", "T相电压", 1000, 0, 0, null, CtrlType.Label, Tips = "3")]
        public string uwGridVoltT
        {
            get { return _DataModel.uwGridVoltT; }
            set { Set(ref _DataModel.uwGridVoltT, value); }
        }

        [UIHelpAttribute("AC信息", "R相电流", 1000, 0, 0, null, CtrlType.Label, Tips = "4")]
        public string uwGridCurr
        {
            get { return _DataModel.uwGridCurr; }
            set { Set(ref _DataModel.uwGridCurr, value); }
        }

        [UIHelpAttribute("AC信息", "功率", 1000, 0, 0, null, CtrlType.Label, Tips = "5")]
        public string dGridWatt
        {
            get { return _DataModel.dGridWatt; }
            set { Set(ref _DataModel.dGridWatt, value); }
        }

        [UIHelpAttribute("AC信息", "R相频率", 1000, 0, 0, null, CtrlType.Label, Tips = "6")]
        public string uwGridFreq
        {
            get { return _DataModel.uwGridFreq; }
            set { Set(ref _DataModel.uwGridFreq, value); }
        }

        [UIHelpAttribute("AC信息", "S相频率", 1000, 0, 0, null, CtrlType.Label, Tips = "7")]
        public string uwGridFreqS
        {
            get { return _DataModel.uwGridFreqS; }
            set { Set(ref _DataModel.uwGridFreqS, value); }
        }

        [UIHelpAttribute("发电机信息", "电压", 1000, 0, 0, null, CtrlType.Label, Tips = "1")]
        public string uwGenVolt
        {
            get { return _DataModel.uwGenVolt; }
            set { Set(ref _DataModel.uwGenVolt, value); }
        }

        [UIHelpAttribute("发电机信息", "电流", 1000, 0, 0, null, CtrlType.Label, Tips = "2")]
        public string uwGenCurr
        {
            get { return _DataModel.uwGenCurr; }
            set { Set(ref _DataModel.uwGenCurr, value); }
        }

        /// <summary>
        /// DGenWatt shares the caption 功率 with dGridWatt in the AC group, so the two differ only by
        /// group name and Tips.
        /// </summary>
        [UIHelpAttribute("发电机信息", "功率", 1000, 0, 0, null, CtrlType.Label, Tips = "3")]
        public string DGenWatt
        {
            get { return _DataModel.DGenWatt; }
            set { Set(ref _DataModel.DGenWatt, value); }
        }

        [UIHelpAttribute("发电机信息", "频率", 1000, 0, 0, null, CtrlType.Label, Tips = "4")]
        public string uwGenFreq
        {
            get { return _DataModel.uwGenFreq; }
            set { Set(ref _DataModel.uwGenFreq, value); }
        }
    }
}
