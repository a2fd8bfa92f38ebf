/*
 * Holds application-wide settings as one shared instance with built-in defaults: an endpoint set
 * per device group, serial port and baud rate, logging and feature switches, and numeric limits.
 * Each property carries a UIHelp attribute giving a Langs group, a Langs item and a CtrlType.
 * Other code reads the values through Default, as CommandExecute.Send does with IsShowSendLog, and
 * Save hands persistence to Service.SettingConfig.
 */
using System;
using DuiHelpers;
using Obvalio.Core.Base;
using Obvalio.Core.DataModel;

namespace Obvalio.Core
{
    public class SystemSetting
    {
        /// <summary>
        /// Backing field for Default; null until Default is first read.
        /// </summary>
        private static SystemSetting systemSetting;
        public static SystemSetting Default
        {
            get
            {
                // The first read of Default creates the instance with the defaults below. Every
                // later read returns that same object, so a change made through it is seen by all
                // readers.
                if (systemSetting == null)
                {
                    systemSetting = new SystemSetting();
                }
                return systemSetting;
            }
        }
        /// <summary>
        /// save
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Returns false without saving when Service.SettingConfig is null; otherwise it
            // returns whatever SaveIniFile reports.
            if (Service.SettingConfig != null)
                return Service.SettingConfig.SaveIniFile();
            else
                return false;
        }
        /// <summary>
        /// Plain text that defaults to N3608, one of the group names used in the attributes further
        /// down.
        /// </summary>
        [UIHelp(Langs.SystemSetting,Langs.Modules,CtrlType.Textbox)]
        public string Modules { get; set; } = "N3608";

        /// <summary>
        /// Edited through a combo box and defaults to Applang.CN.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.Language, CtrlType.ComboBox)]
        public Applang Language { get; set; } = Applang.CN;

        /// <summary>
        /// The operation and receive log switches default to off, like the send switch below.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.IsShowOperLog, CtrlType.CheckBox)]
        public bool IsShowOperLog { get; set; } = false;

        [UIHelp(Langs.SystemSetting, Langs.IsShowRecLog, CtrlType.CheckBox)]
        public bool IsShowRecLog { get; set; } = false;


        /// <summary>
        /// CommandExecute.Send reads this on every transmission; when true, each packet's hex dump
        /// also goes to DuiHelperLog. CommandExecute's own IsShowSendLog field has no effect on
        /// that.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.IsShowSendLog, CtrlType.CheckBox)]
        public bool IsShowSendLog { get; set; } = false;

        [UIHelp(Langs.SystemSetting, Langs.IsUpdata, CtrlType.CheckBox)]
        public bool IsUpdata { get; set; } = false;


        [UIHelp(Langs.SystemSetting, Langs.IsUploadData, CtrlType.CheckBox)]
        public bool IsUploadData { get; set; } = false;

        [UIHelp(Langs.SystemSetting, Langs.IsNeedLogin, CtrlType.CheckBox)]
        public bool IsNeedLogin { get; set; } = false;
        /// <summary>
        /// SampleFlowMultiple is an int that defaults to 10, and SampleFlowCorrect is a float that
        /// defaults to 1.0.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.SampleFlowMultiple, CtrlType.Num)]
        public int SampleFlowMultiple { get; set; } = 10;
        [UIHelp(Langs.SystemSetting, Langs.SampleFlowCorrect, CtrlType.Num)]
        public float SampleFlowCorrect { get; set; } = 1.0f;

        /// <summary>
        /// Both interaction switches default to off.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.EnableN3608Interaction, CtrlType.CheckBox)]
        public bool EnableN3608Interaction { get; set; } = false;
        [UIHelp(Langs.SystemSetting, Langs.EnableN2207Interaction, CtrlType.CheckBox)]
        public bool EnableN2207Interaction { get; set; } = false;
        /// <summary>
        /// The serial device of ShineBus: the port Device.CreateInstance opens (COM3,
        /// /dev/ttyUSB0 or the link of a pty) and its baud rate; by default SerialPort's own port
        /// and CommonHelper.BoudRate's rate.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.SerialPort, CtrlType.Textbox)]
        public string SerialPort { get; set; } = "COM1";
        /// <summary>
        /// Paired with SerialPort above and defaults to 9600.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.BoudRate, CtrlType.Textbox)]
        public int BoudRate { get; set; } = 9600;

        /// <summary>
        /// Each device group (N6500, N6300, N3608, N2208, N2207, NDebug) has a device IP and port
        /// and a local IP and port. All groups share the same default addresses and device port
        /// 5000; the local port is 3000 in every group except N2207, whose local port defaults to
        /// 3010.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.IPAddress, CtrlType.Textbox)]
        public string N6500DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N6500, Langs.IPPort,CtrlType.Textbox)]
        public int N6500DevicePort { get; set; } = 5000;
        [UIHelp(Langs.N6500, Langs.LocalIP, CtrlType.Textbox)]
        public string N6500LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N6500, Langs.LocalPort, CtrlType.Textbox)]
        public int N6500LocalPort { get; set; } = 3000;
        [UIHelp(Langs.N6300, Langs.IPAddress, CtrlType.Textbox)]
        public string N6300DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N6300, Langs.IPPort, CtrlType.Textbox)]
        public int N6300DevicePort { get; set; } = 5000;
        [UIHelp(Langs.N6300, Langs.LocalIP, CtrlType.Textbox)]
        public string N6300LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N6300, Langs.LocalPort, CtrlType.Textbox)]
        public int N6300LocalPort { get; set; } = 3000;


        /// <summary>
        /// Grouped under N6500 in its attribute, like the limits that follow, although these
        /// property names carry no device prefix.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.IgnitionBaseLine, CtrlType.Textbox)]
        public int IgnitionBaseLine { get; set; } = 2;

        /// <summary>
        /// The pressure limits come in Max/Min pairs: air 60/30, H2 60/20 and N2 100/65. In each
        /// default pair the minimum is below the maximum.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.MaxAirPress, CtrlType.Textbox)]
        public int MaxAirPress { get; set; } = 60;
        [UIHelp(Langs.N6500, Langs.MinAirPress, CtrlType.Textbox)]
        public int MinAirPress { get; set; } = 30;

        [UIHelp(Langs.N6500, Langs.MaxH2Press, CtrlType.Textbox)]
        public int MaxH2Press { get; set; } = 60;

        [UIHelp(Langs.N6500, Langs.MinH2Press, CtrlType.Textbox)]
        public int MinH2Press { get; set; } = 20;


        [UIHelp(Langs.N6500, Langs.MaxN2Press, CtrlType.Textbox)]
        public int MaxN2Press { get; set; } = 100;
        [UIHelp(Langs.N6500, Langs.MinN2Press, CtrlType.Textbox)]
        public int MinN2Press { get; set; } = 65;


        /// <summary>
        /// The trap time and the two temperature limits are plain int maxima with no matching
        /// minimum.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.MaxTrapColTime, CtrlType.Textbox)]
        public int MaxTrapColTime { get; set; } = 60;

        [UIHelp(Langs.N6500, Langs.MaxDesorbTemp, CtrlType.Textbox)]
        public int MaxDesorbTemp { get; set; } = 240;
        [UIHelp(Langs.N6500, Langs.MaxDewaterBakeTemp, CtrlType.Textbox)]
        public int MaxDewaterBakeTemp { get; set; } = 240;

        /// <summary>
        /// MaxSampleVolume and MinSampleVolume default to 5000 and 10, and MinSampleFlow defaults
        /// to 5.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.MaxSampleCout, CtrlType.Textbox)]
        public int MaxSampleCout { get; set; } = 100;

        [UIHelp(Langs.N6500, Langs.MaxSampleVolume, CtrlType.Textbox)]
        public int MaxSampleVolume { get; set; } = 5000;

        [UIHelp(Langs.N6500, Langs.MinSampleVolume, CtrlType.Textbox)]
        public int MinSampleVolume { get; set; } = 10;

        [UIHelp(Langs.N6500, Langs.MinSampleFlow, CtrlType.Textbox)]
        public int MinSampleFlow { get; set; } = 5;

        /// <summary>
        /// These four N6500 switches default to off.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.Modle, CtrlType.CheckBox)]
        public bool Modle { get; set; } = false;
        [UIHelp(Langs.N6500, Langs.InternalStandard, CtrlType.CheckBox)]
        public bool InternalStandard { get; set; } = false;
        [UIHelp(Langs.N6500, Langs.ConTxt, CtrlType.CheckBox)]
        public bool ConTxt { get; set; } = false;
        [UIHelp(Langs.N6500, Langs.WriteBoxParamaters, CtrlType.CheckBox)]
        public bool WriteBoxParamaters { get; set; } = false;

        [UIHelp(Langs.N3608, Langs.IPAddress, CtrlType.Textbox)]
        public string N3608DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N3608, Langs.IPPort, CtrlType.Textbox)]
        public int N3608DevicePort { get; set; } = 5000;
        [UIHelp(Langs.N3608, Langs.LocalIP, CtrlType.Textbox)]
        public string N3608LocalIP { get; set; } = "192.168.89.120";

        [UIHelp(Langs.N3608, Langs.LocalPort, CtrlType.Textbox)]
        public int N3608LocalPort { get; set; } = 3000;

        /// <summary>
        /// Enum.GetName returns the member name, so the default is the string "Low" rather than an
        /// AppVer value; a combo box edits it.
        /// </summary>
        [UIHelp(Langs.N3608, Langs.Version, CtrlType.ComboBox)]
        public string Version { get; set; } = Enum.GetName(typeof(AppVer), AppVer.Low);

        [UIHelp(Langs.N2208, Langs.LocalIP, CtrlType.Textbox)]
        public string N2208LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N2208, Langs.LocalPort, CtrlType.Textbox)]
        public int N2208LocalPort { get; set; } = 3000;



        [UIHelp(Langs.N2208, Langs.IPAddress, CtrlType.Textbox)]
        public string N2208DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N2208, Langs.IPPort, CtrlType.Textbox)]
        public int N2208DevicePort { get; set; } = 5000;

        /// <summary>
        /// ATM defaults to 14.696. The flow values beside it are also doubles: MaxFlow and
        /// DefMaxFlow both default to 50 and MidFlow to 30.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.ATM, CtrlType.Num)]
        public double ATM { get; set; } = 14.696;
        [UIHelp(Langs.N2208, Langs.MaxFlow, CtrlType.Num)]
        public double MaxFlow { get; set; } = 50;
        [UIHelp(Langs.N2208, Langs.DefMaxFlow, CtrlType.Num)]
        public double DefMaxFlow { get; set; } = 50;
        [UIHelp(Langs.N2208, Langs.MidFlow, CtrlType.Num)]
        public double MidFlow { get; set; } = 30;
        /// <summary>
        /// DiluentCount defaults to 1 and DiluentPort to a single name, so the default count
        /// matches the number of entries.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.DiluentCount, CtrlType.Num)]
        public int DiluentCount { get; set; } = 1;
        [UIHelp(Langs.N2208, Langs.DiluentPort, CtrlType.Num)]
        public string DiluentPort { get; set; } = "稀释气体";
        /// <summary>
        /// The default text mixes '#' and ',' separators, and this class stores it as one unparsed
        /// string.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.RunSetting, CtrlType.Num)]
        public string RunSetting { get; set; } = "3000,35,7#50,50,6";
        /// <summary>
        /// StandardCount defaults to 6 and StandardPort lists six comma-separated names, which
        /// matches that count.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.StandardCount, CtrlType.Num)]
        public int StandardCount { get; set; } = 6;
        [UIHelp(Langs.N2208, Langs.StandardPort, CtrlType.Num)]
        public string StandardPort { get; set; } = "CH4,O2,标气,标气,标气,标气";
        /// <summary>
        /// The default is three comma-separated numbers kept in one string.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.VCAN, CtrlType.Num)]
        public string VCAN { get; set; } = "2000,3000,6000";
        /// <summary>
        /// Empty by default.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.SpecialPoint, CtrlType.Textbox)]
        public string SpecialPoint { get; set; } = "";

        [UIHelp(Langs.N2207, Langs.LocalIP, CtrlType.Textbox)]
        public string N2207LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N2207, Langs.LocalPort, CtrlType.Textbox)]
        public int N2207LocalPort { get; set; } = 3010;
        [UIHelp(Langs.N2207, Langs.IPAddress, CtrlType.Textbox)]
        public string N2207DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N2207, Langs.IPPort, CtrlType.Textbox)]
        public int N2207DevicePort { get; set; } = 5000;

        [UIHelp(Langs.NDebug, Langs.IPAddress, CtrlType.Textbox)]
        public string NDebugDeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.NDebug, Langs.IPPort, CtrlType.Textbox)]
        public int NDebugDevicePort { get; set; } = 5000;
        [UIHelp(Langs.NDebug, Langs.LocalIP, CtrlType.Textbox)]
        public string NDebugLocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.NDebug, Langs.LocalPort, CtrlType.Textbox)]
        public int NDebugLocalPort { get; set; } = 3000;
    }
}
