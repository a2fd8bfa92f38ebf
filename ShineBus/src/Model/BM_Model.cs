/*
 * Holds the view models and plain data classes for a battery-management information page and for
 * editing single parameters. VM_BMModel2 and ParaInfo each wrap one backing object, BMModel and
 * Param2. Each of their properties reads a field of that object and writes it by handing the field
 * by ref to the base class Set, so edits land in the backing object itself and the view model
 * keeps no copy. Assigning DataModel swaps the whole backing object at once. ParaInfo.Input is the
 * only place with input checks, keyed on the Param2 addr text. The remaining classes are property
 * or field bags with no logic.
 */
using DuiHelpers.MVVM;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using ShineBus.WinHelper;
using System;
using System.Collections.Generic;

namespace ShineBus.Model
{
    /// <summary>
    /// Exposes each BMModel value as a string property tagged with UIHelp. The first five
    /// properties use the group BM系统信息 and the rest use BM内部信息. Every accessor goes through
    /// _DataModel, so replacing that object changes what all properties return.
    /// </summary>
    public class VM_BMModel2 : ViewModelBase
    {
        // 清除状态，黑色显示 参数名，值， 提示内容

        public static Action<string, string, string> stateChange;

        /// <summary>
        /// The base class types this as object, so the setter takes anything, but only a BMModel or
        /// null works. Null becomes a fresh BMModel, and any other type makes the cast below throw
        /// InvalidCastException.
        /// </summary>
        public override object DataModel
        {
            get => _DataModel;
            set
            {
                if (value == null)
                {
                    value = new BMModel();
                }
                Set(ref this._DataModel, (BMModel)value);
                // Besides whatever Set raises, an empty property name is announced here so that
                // bindings to all properties are told that the whole model was swapped.
                RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Public, so callers can replace the model directly. That route skips the null
        /// substitution and the change announcements done by the DataModel setter.
        /// </summary>
        public BMModel _DataModel = null;

        /// <summary>
        /// Starts with an empty BMModel so the pass-through getters have an object to read from the
        /// start.
        /// </summary>
        public VM_BMModel2()
        {
            this._DataModel = new BMModel();
        }
        /// <summary>
        /// Keeps the caller's BMModel reference, so edits through this view model show up in the
        /// caller's object. A null argument is stored as is, unlike in the DataModel setter, and
        /// every getter would then throw NullReferenceException.
        /// </summary>
        public VM_BMModel2(BMModel n3608model)
        {
            this._DataModel = n3608model;
        }

        [UIHelp("BM系统信息", " DSP软件代号", 1000)]
        public string BMSoftVersion
        {
            get => this._DataModel.BMSoftVersion;
            // Passing this._DataModel.BMSoftVersion by ref lets Set write straight into the
            // BMModel member. The same pattern repeats for every property in this class.
            set => Set(ref this._DataModel.BMSoftVersion, value);
        }

        [UIHelp("BM系统信息", " DSP版本号", 1000)]
        public string BMVersion
        {
            get => this._DataModel.BMVersion;
            set => Set(ref this._DataModel.BMVersion, value);
        }

        /// <summary>
        /// The label attached here is BCU software code, while BMSoftSequence below carries the BCU
        /// software version label. Go by the labels, not the property names.
        /// </summary>
        [UIHelp("BM系统信息", " BCU软件代号", 1000)]
        public string BMSequence
        {
            get => this._DataModel.BMSequence;
            set => Set(ref this._DataModel.BMSequence, value);
        }

        [UIHelp("BM系统信息", " BCU软件版本", 1000)]
        public string BMSoftSequence
        {
            get => this._DataModel.BMSoftSequence;
            set => Set(ref this._DataModel.BMSoftSequence, value);
        }

        [UIHelp("BM系统信息", " 序列号", 1000)]
        public string BCUSequence
        {
            get => this._DataModel.BCUSequence;
            set => Set(ref this._DataModel.BCUSequence, value);
        }


        /// <summary>
        /// From here on the properties sit under the internal-information group of UIHelp.
        /// </summary>
        [UIHelp("BM内部信息", " 电池电压", 1000)]
        public string BDCVolt
        {
            get => this._DataModel.BDCVolt;
            set => Set(ref this._DataModel.BDCVolt, value);
        }

        [UIHelp("BM内部信息", " 电池电流", 1000)]
        public string BDCElectric
        {
            get => this._DataModel.BDCElectric;
            set => Set(ref this._DataModel.BDCElectric, value);
        }

        [UIHelp("BM内部信息", " 工作模式", 1000)]
        public string BMMode
        {
            get => this._DataModel.BMMode;
            set => Set(ref this._DataModel.BMMode, value);
        }

        [UIHelp("BM内部信息", " 显示SOC", 1000)]
        public string SOC
        {
            get => this._DataModel.SOC;
            set => Set(ref this._DataModel.SOC, value);
        }

        [UIHelp("BM内部信息", " SOH", 1000)]
        public string SOH
        {
            get => this._DataModel.SOH;
            set => Set(ref this._DataModel.SOH, value);
        }

        [UIHelp("BM内部信息", " 充放电功率", 1000)]
        public string InLPower
        {
            get => this._DataModel.InLPower;
            set => Set(ref this._DataModel.InLPower, value);
        }

        /// <summary>
        /// Labelled as cumulative discharge energy. Like every property here it is a string passed
        /// through without conversion, so any unit or scaling is already in the text.
        /// </summary>
        [UIHelp("BM内部信息", " 累计放电电量", 1000)]
        public string TotalInLVoltage
        {
            get => this._DataModel.TotalInLVoltage;
            set => Set(ref this._DataModel.TotalInLVoltage, value);
        }

        [UIHelp("BM内部信息", " 电池最高单体电压", 1000)]
        public string HighUniteVolt
        {
            get => this._DataModel.HighUniteVolt;
            set => Set(ref this._DataModel.HighUniteVolt, value);
        }

        [UIHelp("BM内部信息", " 电池最低单体电压", 1000)]
        public string LowUniteVolt
        {
            get => this._DataModel.LowUniteVolt;
            set => Set(ref this._DataModel.LowUniteVolt, value);
        }

        /// <summary>
        /// Labelled as maximum allowed discharge current. HighInChargeElectic further down carries
        /// the maximum allowed charge current label.
        /// </summary>
        [UIHelp("BM内部信息", " 最大允许放电电流", 1000)]
        public string HighLChargeElectic
        {
            get => this._DataModel.HighLChargeElectic;
            set => Set(ref this._DataModel.HighLChargeElectic, value);
        }

        [UIHelp("BM内部信息", " 电池最高温度", 1000)]
        public string Hightemp
        {
            get => this._DataModel.Hightemp;
            set => Set(ref this._DataModel.Hightemp, value);
        }

        [UIHelp("BM内部信息", " 最大允许充电电流", 1000)]
        public string HighInChargeElectic
        {
            get => this._DataModel.HighInChargeElectic;
            set => Set(ref this._DataModel.HighInChargeElectic, value);
        }

        [UIHelp("BM内部信息", " 故障码", 1000)]
        public string ErrorNum
        {
            get => this._DataModel.ErrorNum;
            set => Set(ref this._DataModel.ErrorNum, value);
        }

        [UIHelp("BM内部信息", " 电池最低温度", 1000)]
        public string LowTemp
        {
            get => this._DataModel.LowTemp;
            set => Set(ref this._DataModel.LowTemp, value);
        }

        [UIHelp("BM内部信息", " 均衡状态", 1000)]
        public string BalanceStatus
        {
            get => this._DataModel.BalanceStatus;
            set => Set(ref this._DataModel.BalanceStatus, value);
        }

        [UIHelp("BM内部信息", " 电芯有效容量", 1000)]
        public string AvalibleCapacity
        {
            get => this._DataModel.AvalibleCapacity;
            set => Set(ref this._DataModel.AvalibleCapacity, value);
        }

        [UIHelp("BM内部信息", " 本机ID", 1000)]
        public string ID
        {
            get => this._DataModel.ID;
            set => Set(ref this._DataModel.ID, value);
        }

        /// <summary>
        /// Stands beside SOC above, which is labelled displayed SOC. The two values are separate
        /// BMModel members and neither is derived from the other here.
        /// </summary>
        [UIHelp("BM内部信息", " 真实SOC", 1000)]
        public string RealSOC
        {
            get => this._DataModel.RealSOC;
            set => Set(ref this._DataModel.RealSOC, value);
        }
    }

    /// <summary>
    /// 数据标签类，用于在关联列表里面做参数的数据标签的中英文对应
    /// </summary>
    public class DataFaultCode
    {
        /// <summary>
        /// Plain auto-properties with no checks or change events. Whatever is assigned is returned
        /// unchanged.
        /// </summary>
        public string DataCodeName { get; set; }

        public int Count { get; set; }

        public short Add { get; set; }

        public string GetReadType { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Ratio and Offset are short, as is Add, so they only hold whole numbers from -32768 to
        /// 32767.
        /// </summary>
        public short Ratio { get; set; }

        public short Offset { get; set; }

        public string Unit { get; set; }

        public string DataSourceName { get; set; }
    }

    /// <summary>
    /// 故障代码类
    /// </summary>
    public class FaultCodeModel
    {
        /// <summary>
        /// FaultCodeModel has no base class and raises no change events. Select is just a stored
        /// flag that callers read and write.
        /// </summary>
        public string FaultCodeName { get; set; }

        public bool Select { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Address is a short, so the largest address it can hold is 32767.
        /// </summary>
        public short Address { get; set; }
    }

    /// <summary>
    /// 用于保存modbusRTU配置参数
    /// </summary>
    public class ModbusRTUModel
    {
        /// <summary>
        /// 起始地址
        /// </summary>
        public string StartAddress { get; set; }

        /// <summary>
        /// 数据标签
        /// </summary>
        public string variableName { get; set; }

        /// <summary>
        /// 功能码
        /// </summary>
        public string Function { get; set; }
        /// <summary>
        /// 读写类型
        /// </summary>
        public string ReadOrWrite { get; set; }

        /// <summary>
        /// 写入数据（Hex)
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 原始数据（Hex)
        /// </summary>
        public string OriginalValue { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }


    /// <summary>
    /// Plain text bag for a parameter's name, address, remark and two menu levels. Addr is a
    /// string, so any numeric parsing is left to its users.
    /// </summary>
    public class ParaAll
    {
        public string Paraname { get; set; }

        public string Addr { get; set; }

        public string Remark { get; set; }

        public string FirstLevelMenu { get; set; }

        public string SecondLevelMenu { get; set; }

    }

    /// <summary>
    /// Backing data for ParaInfo. Its members are public fields, which is what lets ParaInfo pass
    /// them by ref to Set. String fields start as empty strings, so ParaInfo returns "" rather than
    /// null until something is set. ratio starts at 1, dataSources at null and type at
    /// ReadType.HoldReg.
    /// </summary>
    public class Param2
    {
        /// <summary>
        /// 参数名
        /// </summary>
        public string paraName = "";

        /// <summary>
        /// 参数属性名
        /// </summary>
        public string paraPropertyName = "";

        /// <summary>
        /// 该参数的值
        /// </summary>
        public string value = "";

        public bool isRead = false;

        /// <summary>
        /// 比例
        /// </summary>
        public double ratio = 1;

        /// <summary>
        /// 元数据
        /// </summary>
        public List<DataSourceItem> dataSources = null;

        /// <summary>
        /// 备注
        /// </summary>
        public string remark = "";

        /// <summary>
        /// Starts false and is read and written through ParaInfo.IsAutoBegin like the other fields.
        /// </summary>
        public bool IsAutoBegin = false;



        /// <summary>
        /// addr
        /// </summary>
        public string addr = "";
        /// <summary>
        /// cn
        /// </summary>
        public string cn = "";
        /// <summary>
        /// en
        /// </summary>
        public string en = "";
        /// <summary>
        /// TW
        /// </summary>
        public string TW = "";
        /// <summary>
        /// input
        /// </summary>
        public string input = "";
        /// <summary>
        /// readorwrite = "";
        /// </summary>
        public string readorwrite = "";
        /// <summary>
        /// rturatio = "";
        /// </summary>
        public string rturatio = "";

        /// <summary>
        /// rturaemark = "";
        /// </summary>
        public string rturemark = "";

        /// <summary>
        /// rtu = "";
        /// </summary>
        public string rtu = "";

        /// <summary>
        /// unite = "";
        /// </summary>
        public string unite = "";

        /// <summary>
        /// rtuoriginalvalue = "";
        /// </summary>
        public string rtuoriginalvalue = "";

        /// <summary>
        /// rturange = "";
        /// </summary>
        public string rturange = "";

        /// <summary>
        /// 字段类型
        /// </summary>
        public ReadType type = ReadType.HoldReg;
    }
    /// <summary>
    /// Bindable wrapper over one Param2, using the same pass-through pattern as VM_BMModel2: each
    /// property reads a Param2 field and writes it through Set by ref. Only Input adds logic of its
    /// own.
    /// </summary>
    public class ParaInfo : ViewModelBase
    {
        /// <summary>
        /// Public, so it can be replaced without the DataModel setter's null substitution and its
        /// ParaName announcement.
        /// </summary>
        public Param2 _DataModel = null;

        /// <summary>
        /// Starts with a default Param2 so every getter has an object to read.
        /// </summary>
        public ParaInfo()
        {
            this._DataModel = new Param2();
        }
        public override object DataModel
        {
            get { return _DataModel; }
            // A null value becomes a new Param2, and any non-Param2 value makes the cast throw.
            // After the swap only ParaName is announced by name, so other bound properties get
            // only what Set raises for DataModel.
            set
            {
                if (value == null)
                {
                    value = new Param2();
                }
                Set(ref this._DataModel, (Param2)value);
                RaisePropertyChanged("ParaName");
            }
        }

        /// <summary>
        /// 参数名
        /// </summary>
        public string ParaName
        {
            get => this._DataModel.paraName;
            set => Set(ref this._DataModel.paraName, value);
        }

        public string ParaPropertyName
        {
            get => this._DataModel.paraPropertyName;
            set => Set(ref this._DataModel.paraPropertyName, value);
        }


        public bool IsRead
        {
            get => this._DataModel.isRead;
            set => Set(ref this._DataModel.isRead, value);
        }

        /// <summary>
        /// 该参数的值
        /// </summary>
        public string Value
        {
            get => this._DataModel.value;
            set => Set(ref this._DataModel.value, value);
        }

        /// <summary>
        /// 元数据
        /// </summary>
        public List<DataSourceItem> DataSources
        {
            // Returns and stores the list reference itself, not a copy. It can be null, which is
            // the Param2 default.
            get => this._DataModel.dataSources;
            set => Set(ref this._DataModel.dataSources, value);
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get => this._DataModel.remark;
            set => Set(ref this._DataModel.remark, value);
        }

        /// <summary>
        /// 属性 - 比例
        /// </summary>
        public double Ratio
        {
            // A double that starts at 1 in Param2. RTURatio below is a separate string field, and
            // nothing here converts between the two.
            get => this._DataModel.ratio;
            set => Set(ref this._DataModel.ratio, value);
        }



        /// <summary>
        /// addr
        /// </summary>
        public string Addr
        {
            get => this._DataModel.addr;
            set => Set(ref this._DataModel.addr, value);
        }
        /// <summary>
        /// cn
        /// </summary>
        public string CN
        {
            get => this._DataModel.cn;
            set => Set(ref this._DataModel.cn, value);
        }
        /// <summary>
        /// en
        /// </summary>
        public string EN
        {
            get => this._DataModel.en;
            set => Set(ref this._DataModel.en, value);
        }
        /// <summary>
        /// TW
        /// </summary>
        public string TW
        {
            get => this._DataModel.TW;
            set => Set(ref this._DataModel.TW, value);
        }
        /// <summary>
        /// input
        /// </summary>
        public string Input
        {
            get => this._DataModel.input;
            // A null value is ignored outright: the stored input stays as it was and Set is not
            // called.
            set
            {
                if (value != null)
                {
                    //输入全为空白时，置为空字符串
                    if (value.Trim() == "")
                    {
                        value = "";
                    }
                    else
                    {
                        //当为当前参数为IP地址
                        if (this._DataModel.addr == "181" || this._DataModel.addr == "195")
                        {
                            string ipDemo = "127.1.1.1";


                            //进行check数据，当内容不满足IP地址的时候添加提示信息
                            if (!value.Contains("."))
                            {
                                value = "请输出格式如" + ipDemo;
                            }
                        }

                        // For addr "505" only the presence of a hyphen is tested. "ab-c" passes,
                        // while "abc" becomes the prompt text, which itself contains a hyphen.
                        if (this._DataModel.addr == "505")
                        {
                            if (!value.Contains("-"))
                            {
                                value = "请输出25个字符串,并用-连接";
                            }
                        }
                    }
                    // When a prompt was chosen, it is stored into Param2.input in place of what
                    // was typed, so Input then reads back the message. The addr checks are not
                    // exclusive, but only one addr value can match at a time.
                    Set(ref this._DataModel.input, value);
                }
            }
        }

        /// <summary>
        /// 字段类型
        /// </summary>
        public ReadType Type
        {
            // Defaults to ReadType.HoldReg through Param2.
            get => this._DataModel.type;
            set => Set(ref this._DataModel.type, value);
        }

        /// <summary>
        /// RTURatio
        /// </summary>
        public string RTURatio
        {
            // A string kept apart from the double Ratio above; writing one does not change the
            // other.
            get { return _DataModel.rturatio; }
            set => Set(ref this._DataModel.rturatio, value);
        }
        /// <summary>
        /// IsAutoBegin
        /// </summary>
        public bool IsAutoBegin
        {
            get { return _DataModel.IsAutoBegin; }
            set => Set(ref this._DataModel.IsAutoBegin, value);
        }

        /// <summary>
        ///  ReadOrWrite
        /// </summary>
        public string ReadOrWrite
        {
            get { return _DataModel.readorwrite; }
            set => Set(ref this._DataModel.readorwrite, value);
        }

        /// <summary>
        ///  Unite
        /// </summary>
        public string Unite
        {
            get { return _DataModel.unite; }
            set => Set(ref this._DataModel.unite, value);
        }

        /// <summary>
        ///  RTURemark
        /// </summary>
        public string RTURemark
        {
            get { return _DataModel.rturemark; }
            set => Set(ref this._DataModel.rturemark, value);
        }

        /// <summary>
        ///  RTUOriginalValue
        /// </summary>
        public string RTUOriginalValue
        {
            // Holds whatever text callers assign; no conversion or check is applied between this
            // and Input or Value.
            get { return _DataModel.rtuoriginalvalue; }
            set => Set(ref this._DataModel.rtuoriginalvalue, value);
        }

        /// <summary>
        ///  RTUrange
        /// </summary>
        public string RTUrange
        {
            get { return _DataModel.rturange; }
            set => Set(ref this._DataModel.rturange, value);
        }
    }

    /// <summary>
    /// N3605的model
    /// </summary>
    public class PMModelcs
    {
        /// <summary>
        /// 软件版本
        /// </summary>
        public string Version = "";
        /// <summary>
        /// DSP版本号
        /// </summary>
        public string DSPVersion = "";

        /// <summary>
        /// 序列号
        /// </summary>
        public string Sequence = "";

        /// <summary>
        /// 机器型号
        /// </summary>
        public string Model = "";

        /// <summary>
        /// 模块数量
        /// </summary>
        public string MNum = "";

        /// <summary>
        /// 模块版本
        /// </summary>
        public string MVersion = "";


        /// <summary>
        /// 工作状态
        /// </summary>
        public string Status = "";

        /// <summary>
        /// 工作模式
        /// </summary>
        public string Mode = "";

        /// <summary>
        /// 输入功率
        /// </summary>
        public string InChargeP = "";

        /// <summary>
        /// 输出功率
        /// </summary>
        public string LetChargPe = "";

        /// <summary>
        /// 今日充电量
        /// </summary>
        public string TodayIncharge = "";

        /// <summary>
        /// 今日放电量
        /// </summary>
        public string TodayLcharge = "";

        /// <summary>
        /// 累计充电量
        /// </summary>
        public string TotalIncharge = "";

        /// <summary>
        /// 累计放电量
        /// </summary>
        public string TotalLcharge = "";

        /// <summary>
        /// 差分主
        /// </summary>
        public string ErrorMain = "";

        /// <summary>
        /// 差分副
        /// </summary>
        public string ErrorChild = "";

        /// <summary>
        /// 差分主
        /// </summary>
        public string WarnMain = "";

        /// <summary>
        /// 差分副
        /// </summary>
        public string WarnChild = "";


        /// <summary>
        /// 母线1
        /// </summary>
        public string Bus1 = "";

        /// <summary>
        /// 母线2
        /// </summary>
        public string Bus2 = "";

        /// <summary>
        /// 正母线
        /// </summary>
        public string PositiveBus = "";

        /// <summary>
        /// 负母线
        /// </summary>
        public string NegativeBus = "";

        /// <summary>
        /// 向上平衡电流
        /// </summary>
        public string UpElectric = "";

        /// <summary>
        /// 向下平衡电流
        /// </summary>
        public string DownElectric = "";


        /// <summary>
        /// 平衡电流
        /// </summary>
        public string BalanceElectric = "";

        /// <summary>
        /// Bus2电压
        /// </summary>
        public string Bus2voltage = "";

        /// <summary>
        /// NTC温度
        /// </summary>
        public string NTCTemp = "";

        /// <summary>
        /// BCU告警1
        /// </summary>
        public string BCUWarn1 = "";

        /// <summary>
        /// BCU告警2
        /// </summary>
        public string BCUWarn2 = "";

        /// <summary>
        /// BCU告警3
        /// </summary>
        public string BCUWarn3 = "";

        /// <summary>
        /// BCU故障1
        /// </summary>
        public string BCUError1 = "";

        /// <summary>
        /// BCU故障2
        /// </summary>
        public string BCUError2 = "";

        /// <summary>
        /// CV电压
        /// </summary>
        public string CVVoltage = "";

        /// <summary>
        /// LLC电流
        /// </summary>
        public string LLCElectric = "";

        /// <summary>
        /// Bus1电压
        /// </summary>
        public string BUS1Voltage = "";

        /// <summary>
        /// BUS1告警
        /// </summary>
        public string BUS1Protect = "";

        /// <summary>
        /// BUS2告警
        /// </summary>
        public string BUS2Protect = "";

        /// <summary>
        /// BUS3告警
        /// </summary>
        public string BUS3Protect = "";

        /// <summary>
        /// BM并机数
        /// </summary>
        public string BMMultiCount = "";

        /// <summary>
        /// 显示SOC
        /// </summary>
        public string ShowSOC = "";
    }
}
