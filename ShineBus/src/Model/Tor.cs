/*
 * Holds one inverter's settings as string properties on a view model, with a shared instance that
 * is created on first use and exposed through Default. DataModel hands that shared instance out
 * until another Tor is assigned, and each assignment raises one change notice. Most properties
 * carry a UIHelp attribute with a section title, a caption, a control kind and often a unit and
 * numeric arguments. The enable switches turn an incoming "1" or "0" into the name of an Enabled
 * member, so the text read back matches those names rather than the raw flag.
 */
using Obvalio.Core.DataModel;
using DuiHelpers.MVVM;

using Obvalio.Core;

using ShineBus.Frm;
using ShineBus.WinHelper;

using System;
using System.IO.Ports;
using System.Management;


using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;

namespace ShineBus.Model
{
    public class Tor : DuiHelpers.MVVM.ViewModelBase
    {
        /// <summary>
        /// Backing store for Default. It stays null until the first read of Default or an explicit
        /// assignment.
        /// </summary>
        private static Tor tor = null;
        /// <summary>
        /// The getter creates a Tor on first read and then returns the same one each time. The
        /// setter can replace it; assigning null makes the next read build a fresh instance.
        /// </summary>
        public static Tor Default
        {
            get
            {
                if (tor == null)
                {
                    tor = new Tor();
                }
                return tor;
            }
            set
            {
                tor = value;
            }

        }

        /// <summary>
        /// Public field, null until DataModel is assigned. Code that writes it directly skips the
        /// setter below and its notice.
        /// </summary>
        public Tor _DataModel = null;
        /// <summary>
        /// The getter returns _DataModel, or Default while nothing has been assigned.
        /// </summary>
        public override object DataModel
        {
            get
            {
                return _DataModel ?? Default;
            }
            set
            {
                // A null assignment is swapped for the shared Default instance, so this setter
                // never stores null. A non-null value that is not a Tor makes the cast below throw
                // InvalidCastException.
                if (value == null)
                    value = Default;
                // The field is passed by reference to the base class's generic Set helper together
                // with the already-cast value.
                Set<Tor>(ref _DataModel, (Tor)value);

                // A change notice is raised for GridVoltLow1 only, after every assignment. The
                // auto-properties in this class raise no notices of their own, so other bound
                // values are not announced here.
                RaisePropertyChanged("GridVoltLow1");

            }
        }

        /// <summary>
        /// Properties tagged Textbox take user input, while those tagged Label are only shown. All
        /// of them are plain get/set strings with no parsing or range check.
        /// </summary>
        [UIHelp("Inverter", "ProjectName", CtrlType.Textbox)]
        public string Projectname { get; set; } = "Demo";
        [UIHelp("Inverter", "DeviceType", CtrlType.Label)]
        public string DeviceType { get; set; } = " ";
        [UIHelp("Inverter", "SerialNumber", CtrlType.Label)]
        public string SerialNumber { get; set; } = " ";


        [UIHelp("Inverter", "FirmwareVersion", CtrlType.Label)]
        public string FirmwareVersion { get; set; } = " ";
        [UIHelp("Inverter", "Address/Port", CtrlType.Textbox)]
        public string Address { get; set; } = "";
        [UIHelp("Inverter", "SafetySet", CtrlType.Label)]
        public string SaftySet { get; set; } = " ";
        /// <summary>
        /// Rated power passes an integer 1000 where the limits below pass 1000f. Its default "0" is
        /// text, not a number.
        /// </summary>
        [UIHelp("Inverter", "Rated Power", 1000, unit: "W", ctrlType: CtrlType.Label)]
        public string RatedPower { get; set; } = "0";

        /// <summary>
        /// Each limit is kept as text and starts at "0". Any numeric meaning is left to whatever
        /// reads the attribute and the string, since nothing here converts it.
        /// </summary>
        [UIHelp("Voltage and Frequency limit", "Undervoltage U<", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string GridVoltLow1 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Overvoltage U>", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string GridVoltHigh1 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Underfrequency f<", 1000f, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string FreqLow1 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Overfrequency f>", 1000f, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string FreqHigh1 { get; set; } = "0";


        [UIHelp("Voltage and Frequency limit", "Overvoltage U>>", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string GridVoltHigh2 { get; set; } = "0";

        [UIHelp("Voltage and Frequency limit", "Underfrequency f<<", 1000f, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string FreqLow2 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Overfrequency f>>", 1000f, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string FreqHigh2 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Undervoltage U<<", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string GridVoltLow2 { get; set; } = "0";

        [UIHelp("Voltage and Frequency limit", "Overvoltgae 10min Avarage", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string wV10MinAvgEE { get; set; } = "0";



        [UIHelp("Voltage and Frequency limit", "Undervoltage Time U<", 1000f, ctrlType: CtrlType.Textbox, unit: "ms")]
        public string OPVLowTimeLimit1 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Overvoltage Time U>", 1000f, ctrlType: CtrlType.Textbox, unit: "ms")]
        public string OPVHighTimeLimit1 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Underfrequency Time f<", 1000f, ctrlType: CtrlType.Textbox, unit: "ms")]
        public string OPFLowTimeLimit1 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Overfrequency Time f>", 1000f, ctrlType: CtrlType.Textbox, unit: "ms")]
        public string OPFHighTimeLimit1 { get; set; } = "0";


        [UIHelp("Voltage and Frequency limit", "Overvoltage Time U>>", 1000f, ctrlType: CtrlType.Textbox, unit: "ms")]
        public string OPVHighTimeLimit2 { get; set; } = "0";

        [UIHelp("Voltage and Frequency limit", "Underfrequency Time f<<", 1000f, ctrlType: CtrlType.Textbox, unit: "ms")]
        public string OPFLowTimeLimit2 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Overfrequency Time f>>", 1000f, ctrlType: CtrlType.Textbox, unit: "ms")]
        public string OPFHighTimeLimit2 { get; set; } = "0";
        [UIHelp("Voltage and Frequency limit", "Undervoltage Time U<<", 1000f, ctrlType: CtrlType.Textbox, unit: "ms")]
        public string OPVLowTimeLimit2 { get; set; } = "0";

        [UIHelp("Voltage and Frequency limit", "Overvoltgae 10min Avg Time", 1000f, ctrlType: CtrlType.Textbox, unit: "s")]
        public string wV10MinAvgEETime { get; set; } = "0";
        [UIHelp("Start up and reconnection limit", "Start time", 1000f, ctrlType: CtrlType.Textbox, unit: "s")]
        public string StartDelayTime { get; set; } = "0";

        [UIHelp("Start up and reconnection limit", "Connect Vac Low", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string GridVoltLowC { get; set; } = "0";
        [UIHelp("Start up and reconnection limit", "Connect Fac Low", 1000f, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string FreqLowC { get; set; } = "0";



        [UIHelp("Start up and reconnection limit", "Restart time", 1000f, ctrlType: CtrlType.Textbox, unit: "s")]
        public string ReStartDelayTime { get; set; } = "0";
        [UIHelp("Start up and reconnection limit", "Restart Loadspeed", 1000f, ctrlType: CtrlType.Textbox, unit: "%Pn/min")]
        public string RSload { get; set; } = "0";



        [UIHelp("Start up and reconnection limit", "Connect Vac High", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string GridVoltHighC { get; set; } = "0";
        [UIHelp("Start up and reconnection limit", "Connect Fac High", 1000f, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string FreqHighC { get; set; } = "0";

        /// <summary>
        /// The initial value is the Enabled member name that Enum.GetName returns for the integer
        /// value of Enabled.Enable, so the switch reads as enabled before any assignment.
        /// </summary>
        private string oexpL_EN = Enum.GetName(typeof(Enabled), (int)Enabled.Enable);


        /// <summary>
        /// The setter first stores the incoming text. "1" is then replaced by the Enable name and
        /// "0" by the Disable name, while any other text, null included, is kept unchanged. For
        /// example, assigning "0" reads back as the Disable name, and assigning "Disable" is stored
        /// as given. This switch has no UIHelp attribute.
        /// </summary>
        public string OexpL_EN { get { return this.oexpL_EN; } set { this.oexpL_EN = value; if (this.oexpL_EN == "1") { this.oexpL_EN = Enum.GetName(typeof(Enabled), (int)Enabled.Enable); } else if (this.oexpL_EN == "0") this.oexpL_EN = Enum.GetName(typeof(Enabled), (int)Enabled.Disable); } }
        /// <summary>
        /// This property and OALrate below carry no UIHelp attribute and keep whatever text is
        /// assigned.
        /// </summary>
        public string OexpLPR { get; set; } = "0";


        public string OALrate { get; set; } = "0";



        private string oFDerat_EN = Enum.GetName(typeof(Enabled), (int)Enabled.Enable);

        /// <summary>
        /// The LFSM-O switch uses the same "1"/"0" mapping to enum names as OexpL_EN and is shown
        /// as a ComboBox.
        /// </summary>
        [UIHelp("LFSM-O", "LFSM-O_En", CtrlType.ComboBox)]
        public string OFDerat_EN { get { return this.oFDerat_EN; } set { this.oFDerat_EN = value; if (this.oFDerat_EN == "1") { this.oFDerat_EN = Enum.GetName(typeof(Enabled), (int)Enabled.Enable); } else if (this.oFDerat_EN == "0") this.oFDerat_EN = Enum.GetName(typeof(Enabled), (int)Enabled.Disable); } }

        [UIHelp("LFSM-O", "Derating Start point(f)", 1000f, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string OFDeratStartPoint { get; set; } = "0";
        [UIHelp("LFSM-O", "Derating Gradient(f)", 1000f, ctrlType: CtrlType.Textbox, unit: "%Pref/Hz")]
        public string FHratePoint { get; set; } = "0";
        [UIHelp("LFSM-O", "Derating Stop Point(f)", 1000f, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string OFDeratEndPoint { get; set; } = "0";



        /// <summary>
        /// This property passes a second numeric argument, 100, after 1000, which the other
        /// frequency points in this section do not.
        /// </summary>
        [UIHelp("LFSM-O", "Derating Recover Point(f)", 1000, 100, ctrlType: CtrlType.Textbox, unit: "Hz")]
        public string OFDeratStopPoint { get; set; } = "0";



        [UIHelp("P(U)", "P(U) Start Point", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string OVDeratStartPoint { get; set; } = "0";



        [UIHelp("P(U)", "P(U) Delay time", 1000f, ctrlType: CtrlType.Textbox, unit: "s")]
        public string ActPDerateDelay { get; set; } = "0";


        [UIHelp("P(U)", "P(U) Stop Point Power Rate", 1000f, ctrlType: CtrlType.Textbox, unit: "%")]
        public string OVEndPowerRate { get; set; } = "0";
        [UIHelp("P(U)", "P(U) Stop Point", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string OVDeratEndPoint { get; set; } = "0";

        private string oVDeratEn = Enum.GetName(typeof(Enabled), (int)Enabled.Enable);

        /// <summary>
        /// The P(U) switch uses the same mapping. Only the exact strings "1" and "0" are
        /// translated, so "01" or " 1" stay unchanged.
        /// </summary>
        [UIHelp("P(U)", "P(U)_En", CtrlType.ComboBox)]
        public string OVDeratEn { get { return this.oVDeratEn; } set { this.oVDeratEn = value; if (this.oVDeratEn == "1") { this.oVDeratEn = Enum.GetName(typeof(Enabled), (int)Enabled.Enable); } else if (this.oVDeratEn == "0") { this.oVDeratEn = Enum.GetName(typeof(Enabled), (int)Enabled.Disable); } } }



        /// <summary>
        /// maxOPP has no attribute and no conversion, only a "0" default.
        /// </summary>
        public string maxOPP { get; set; } = "0";

        private string zeroCurrEn = Enum.GetName(typeof(Enabled), (int)Enabled.Enable);



        /// <summary>
        /// The switch for the fault ride through section is stored in zeroCurrEn and maps "1"/"0"
        /// the same way as the other enable switches.
        /// </summary>
        [UIHelp("Voltage Fault Ride Through", "VFRT_En", CtrlType.ComboBox)]
        public string ZeroCurrEn { get { return this.zeroCurrEn; } set { this.zeroCurrEn = value; if (this.zeroCurrEn == "1") { this.zeroCurrEn = Enum.GetName(typeof(Enabled), (int)Enabled.Enable); } else if (this.zeroCurrEn == "0") { this.zeroCurrEn = Enum.GetName(typeof(Enabled), (int)Enabled.Disable); } } }

        [UIHelp("Voltage Fault Ride Through", "LVRT Start Point 1", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string LowCurrStaticVolt { get; set; } = "0";



        [UIHelp("Voltage Fault Ride Through", "Zero Current Point 1", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string ZeroCurrStaticLowVolt { get; set; } = "0";

        [UIHelp("Voltage Fault Ride Through", "Zero Current Point 2", 1000f, ctrlType: CtrlType.Textbox, unit: "V")]
        public string ZeroCurrStaticHighVolt { get; set; } = "0";



        /// <summary>
        /// Unlike the other enable fields, this one starts from the literal "Enable" rather than
        /// from Enum.GetName.
        /// </summary>
        private string qV_En = "Enable";

        /// <summary>
        /// The Q(U) switch follows the same mapping. Any text other than "1" or "0" is stored as
        /// given, for example "Enable".
        /// </summary>
        [UIHelp("Q(U) Mode (Minimum Power Factor 0.4)", "Q(U)_En", CtrlType.ComboBox)]
        public string QV_En { get { return this.qV_En; } set { this.qV_En = value; if (this.qV_En == "1") { this.qV_En = Enum.GetName(typeof(Enabled), (int)Enabled.Enable); } else if (this.qV_En == "0") { this.qV_En = Enum.GetName(typeof(Enabled), (int)Enabled.Disable); } } }



        /// <summary>
        /// This uses the longer attribute form: 1000f, two 0f arguments, the unit "V", the control
        /// kind, and a trailing text describing the reactive power at this point.
        /// </summary>
        [UIHelp("Q(U) Mode (Minimum Power Factor 0.4)", "Q(U) Point 1", 1000f, 0f, 0f, "V", CtrlType.Textbox, "Reative Power(% of Normal Apparent Power) -0%Pn var ")]
        public string QVL_Low { get; set; } = "0";


        [UIHelp("Q(U) Mode (Minimum Power Factor 0.4)", "Q(U) Point 2", 1000f, 0f, 0f, "V", CtrlType.Textbox, "Reative Power(% of Normal Apparent Power) 0%Pn var ")]
        public string QVL_high { get; set; } = "0";

        [UIHelp("Q(U) Mode (Minimum Power Factor 0.4)", "Q(U) Point 3", 1000f, 0f, 0f, "V", CtrlType.Textbox, "Reative Power(% of Normal Apparent Power) 0%Pn var")]
        public string QVH_Low { get; set; } = "0";


        [UIHelp("Q(U) Mode (Minimum Power Factor 0.4)", "Q(U) Point 4", 1000f, 0f, 0f, "V", CtrlType.Textbox, "Reative Power(% of Normal Apparent Power) +0%Pn var")]
        public string QVH_high { get; set; } = "0";

        /// <summary>
        /// The delay and the Q/Smax share use the short attribute form with named ctrlType and unit
        /// arguments.
        /// </summary>
        [UIHelp("Q(U) Mode (Minimum Power Factor 0.4)", "Q(U) Delay Time", 1000f, ctrlType: CtrlType.Textbox, unit: "s")]
        public string QVRPDelayTime { get; set; } = "0";

        [UIHelp("Q(U) Mode (Minimum Power Factor 0.4)", "Q(U)/Smax", 1000f, ctrlType: CtrlType.Textbox, unit: "%")]
        public string QPercentMax { get; set; } = "0";


        /// <summary>
        /// Public field that backs PowerFactor and starts at "1". It can be written directly
        /// without passing through the property.
        /// </summary>
        public string powerFactor = "1";
        /// <summary>
        /// The hint text in the attribute shows signed values such as -0.8 and +0.8.
        /// </summary>
        [UIHelp("Power Factor", "Power Factor", 1000f, 0f, 0f, null, CtrlType.Textbox, "eg.-0.8 Leading , +0.8 Lagging")]
        public string PowerFactor
        {
            get
            {
                return this.powerFactor;
            }
            // The value is stored exactly as given, with no sign, range or number check. For
            // example, "-0.8" is kept as those four characters.
            set
            {
                this.powerFactor = value;

            }
        }

    }
}
