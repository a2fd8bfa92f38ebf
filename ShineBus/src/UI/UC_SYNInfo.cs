/*
 * Reads a device's register blocks over a serial port on a timer and shows the decoded values in a
 * generated parameter form and in two child panels. On Load it reads the OutgridPara.xlsx sheet,
 * matches rows to the UIHelpAttribute-tagged properties of VM_OutGridPara, and records each
 * matched row in the static DicSYNlst under a key of the form "address_readcode_property_tip". The
 * Read button starts timer1, and each tick queues a background read that waits on a
 * ManualResetEvent. The downloader's OnReceivedLst event hands the registers to OnResolveParaData.
 * ResolveReceiveArrayData then looks up each register's address in DicSYNlst, decodes it according
 * to the row's Type, and writes the text into PMModels and into any label with a matching tag.
 */
using DuiHelpers;
using Obvalio.Component;
using Obvalio.Component.Cls;
using Obvalio.Core;
using UIHelpAttribute = ShineBus.WinHelper.UIHelpAttribute;
using ShineBus.ConvertHelper;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public partial class UC_SYNInfo : UserControl
    {
        /// <summary>
        /// Holds the button made by CreateToolStrip so that SetStop can reset its caption; it stays
        /// null until the Load handler has run.
        /// </summary>
        Button BtnRead = null;
        /// <summary>
        /// View model bound to the generated form; ResolveReceiveArrayData writes decoded strings
        /// into its properties by name through reflection.
        /// </summary>
        VM_OutGridPara PMModels = new VM_OutGridPara();
        /// <summary>
        /// Static, so every instance shares one map from "StartAddress_readcode_PraName_tip" to its
        /// sheet row; the ContainsKey checks on Load keep a repeated load from throwing on
        /// duplicate keys, and the first row stored under a key stays.
        /// </summary>
        public static Dictionary<string, BDC> DicSYNlst = new Dictionary<string, BDC>(); //保存实时解析后的数据
        string KeyName = "UC_SYNInfo";
        /// <summary>
        /// Compared with CommonHelper.KeyUI in OnResolveParaData, so received data is parsed only
        /// while this key is the selected one there.
        /// </summary>
        public string thisKeyName { get { return KeyName; } set { KeyName = value; } }

        /// <summary>
        /// Issues the register reads and raises OnReceivedLst with the results; it is built in the
        /// constructor around the same device object that ShinebusDevice keeps.
        /// </summary>
        SerialPortHelper.Downloader downloader = null;
        public SerialPortHelper.Device ShinebusDevice = null;

        /// <summary>
        /// Starts signalled. The Read button sets it and Stop resets it, and each queued read task
        /// waits on it before it talks to the device, so tasks queued before a stop block instead
        /// of reading.
        /// </summary>
        private ManualResetEvent manual = new ManualResetEvent(true);
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        string currentDevice;
        /// <summary>
        /// Host for the labels of the AC group; EnumControls finds them by Tag for rows whose
        /// Funtion is "AC信息".
        /// </summary>
        uCSYMChild uCSYMChild = new uCSYMChild()
        {
            Dock = DockStyle.Fill,
            Font = new Font("微软雅黑", 9F)
        };
        /// <summary>
        /// Host for the labels of the generator group, filled the same way for rows whose Funtion
        /// is "发电机信息".
        /// </summary>
        uC_SYMChild2 uCSYMChild2 = new uC_SYMChild2()
        {
            Dock = DockStyle.Fill,
            Font = new Font("微软雅黑", 9F)
        };
        public string CurrentDevice { get => currentDevice; set => currentDevice = value; }

        /// <summary>
        /// The form is built by CreatUi before the downloader is created, so nothing in CreatUi can
        /// rely on it. The two subscriptions below are how received data and errors reach this
        /// control.
        /// </summary>
        public UC_SYNInfo(SerialPortHelper.Device Mdownloader)
        {
            InitializeComponent();
            CreatUi();
            downloader = new SerialPortHelper.Downloader(Mdownloader);
            ShinebusDevice = Mdownloader;
            downloader.OnReceivedLst += OnResolveParaData;
            ShinebusDevice.OnReceivedError += OnReceivedError;
            // The toolbar and DicSYNlst are only filled when the control loads, so no key can
            // match incoming data before then.
            Load += UC_SYNInfo_Load;
        }

        /// <summary>
        /// Called from the Load handler. The button sits at (10,5) in the 50-pixel top row, and its
        /// caption also serves as the read/stop state that StartRead_Click checks.
        /// </summary>
        private void CreateToolStrip()
        {
            plTop.Dock = DockStyle.Top;

            Button tsbRead = new Button() { Name = "TSB_Read", Width = 60, Height = 25, FlatStyle = FlatStyle.Flat, Text = "Read", BackColor = Color.FromArgb(20, 136, 255), ForeColor = Color.White };
            tsbRead.Location = new Point(10, 5);
            tsbRead.Click += StartRead_Click;
            plTop.Controls.Add(tsbRead);
            BtnRead = tsbRead;

        }
        /// <summary>
        /// Registered as the ActionGetControls callback of HelperUCBinding. Group boxes named
        /// gpb_AC信息 or gpb_发电机信息 are taken out of their parent, and group boxes not named gpb_发电机信息
        /// get black text. A TableLayoutPanel instead receives a new row that holds the uCSYMChild
        /// and uCSYMChild2 panels inside two new group boxes.
        /// </summary>
        void MoveControlBottom(Control ctrl)
        {
            if (ctrl is GroupBox)
            {
                GroupBox Mctrl = ctrl as GroupBox;
                if (Mctrl.Name == "gpb_AC信息")
                {
                    Mctrl.Parent.Controls.Remove(Mctrl);
                }
                if (Mctrl.Name == "gpb_发电机信息")
                {
                    Mctrl.Parent.Controls.Remove(Mctrl);
                }
                else
                {
                    ctrl.ForeColor = Color.Black;
                }
            }
            if (ctrl is TableLayoutPanel)
            {
                TableLayoutPanel pltCtrl = ctrl as TableLayoutPanel;
                if (pltCtrl != null)
                {
                    // gpb_AC信息
                    GroupBox gpbKZXN = new GroupBox()
                    {
                        Text = "AC信息",
                        Font = new Font("微软雅黑", 9F, FontStyle.Bold),

                        Dock = DockStyle.Fill,
                        BackColor = Color.FromArgb(222, 224, 227)
                    };
                    gpbKZXN.FlatStyle = FlatStyle.Flat;
                    // gpb_发电机信息
                    GroupBox gpbSYNCtrl = new GroupBox()
                    {
                        Text = "发电机信息",
                        Font = new Font("微软雅黑", 9F, FontStyle.Bold),
                        Dock = DockStyle.Fill,
                        BackColor = Color.FromArgb(222, 224, 227),

                    };

                    // The child panels are single instances held in fields; in Windows Forms,
                    // adding a control to a new container removes it from its old one, so a second
                    // TableLayoutPanel passed in here would take them over.
                    gpbKZXN.Controls.Add(this.uCSYMChild);

                    gpbSYNCtrl.Controls.Add(uCSYMChild2);

                    // RowStyles[1] is indexed directly, so the incoming table must already have at
                    // least two row styles; row 1 is fixed at 250 pixels to hold the group boxes
                    // placed in cell (0,1).
                    pltCtrl.RowStyles[1].Height = 250f;
                    // Two equal 50% columns put the AC group on the left and the generator group
                    // on the right.
                    TableLayoutPanel tab = new TableLayoutPanel() { Dock = DockStyle.Fill };
                    tab.ColumnCount = 2;
                    tab.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
                    tab.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
                    tab.Controls.Add(gpbKZXN, 0, 0);
                    tab.Controls.Add(gpbSYNCtrl, 1, 0);
                    pltCtrl.Controls.Add(tab, 0, 1);
                }
            }
        }
        /// <summary>
        /// Builds the parameter form inside pl_PM from PMModels. An exception from the helper is
        /// logged, and the panel may be left partly built instead of the constructor failing.
        /// </summary>
        void CreatUi()
        {
            try
            {
                HelperUCBinding helper = new HelperUCBinding();
                helper.ActionGetControls += MoveControlBottom;
                // Layout sizes handed to the helper: 90 for titles and 220 for inputs, at most
                // three columns, with UIWidth set to 310.
                helper.TitleWidth = 90;
                helper.CtrlWidth = 220;
                helper.CtrlMaxCols = 3;
                helper.UIWidth = 310;
                helper.CreateInputTypeUIBind(pl_PM, false, PMModels);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// The sheet must exist, and its first table must contain rows named 软件版本号 and 软件代号,
        /// because those two lookups below are used without a null check.
        /// </summary>
        private void UC_SYNInfo_Load(object sender, EventArgs e)
        {
            CreateToolStrip();
            string Parapath = Service.ProgramDir + "\\Config\\OutgridPara.xlsx";
            DataTable RtuDataTable = FileExport.ReadFromExcel(Parapath)[0];
            // Each row becomes a BDC carrying name, group (Funtion), start address, type, ratio,
            // unit, register count and target property name.
            List<BDC> lstRTUModel = HelperConvert.DataTableToList<BDC>(RtuDataTable);
            PropertyInfo[] PropertyInfos = typeof(VM_OutGridPara).GetProperties();
            Array.ForEach(PropertyInfos, p =>
            {
                UIHelpAttribute uIHelpAttribute = p.GetCustomAttribute<UIHelpAttribute>();
                if (uIHelpAttribute != null)
                {
                    // A row matches when its trimmed Name equals the attribute Title and its
                    // trimmed Funtion equals the attribute group; if names repeat, the first match
                    // wins.
                    BDC BDCUI = lstRTUModel.Find(o => o.Name.Trim() == uIHelpAttribute.Title.Trim() && o.Funtion.Trim() == uIHelpAttribute.group.Trim());
                    if (BDCUI != null)
                    {
                        // Copies the row's unit, ratio and count onto the attribute; BindingType
                        // keeps the whole row.
                        uIHelpAttribute.Unit = BDCUI.Unit;
                        uIHelpAttribute.Ratio = BDCUI.Ratio;
                        uIHelpAttribute.Unit = BDCUI.Unit;
                        uIHelpAttribute.TypeCount = BDCUI.Count;
                        uIHelpAttribute.BindingType = BDCUI;     //绑定实际的类型
                        // The read code becomes the second key segment and must equal a reply's
                        // sRecvCode for the row to be decoded. Addresses 3250, 3251, 3253 and 3254
                        // use "03", and every other row uses "04".
                        string readTpye = "04";
                        if (BDCUI.StartAddress == "3253" || BDCUI.StartAddress == "3250" || BDCUI.StartAddress == "3251" || BDCUI.StartAddress == "3254")
                            readTpye = "03";

                        // "99999" marks a row with no label to update; ResolveReceiveArrayData
                        // skips EnumControls for that tip.
                        if (string.IsNullOrEmpty(uIHelpAttribute.Tips))
                        {
                            uIHelpAttribute.Tips = "99999";
                        }
                        // Example: a row at address 3260 with PraName P and tip T gives
                        // "3260_04_P_T". The decoder splits on '_' and reads segments 0, 1 and 3,
                        // so an underscore inside PraName would shift which segment is taken as
                        // the tip.
                        string key = BDCUI.StartAddress + "_" + readTpye + "_" + BDCUI.PraName + "_" + uIHelpAttribute.Tips;
                        if (!DicSYNlst.ContainsKey(key)) DicSYNlst.Add(key, BDCUI);
                    }
                }
            });

            // The two version rows are added separately, with read code "03" and tip "99999", so
            // their values update PMModels properties but no child label.
            BDC BDCFirmCode = lstRTUModel.Find(o => o.Name.Trim() == "软件版本号");
            BDC BDCVersion = lstRTUModel.Find(o => o.Name.Trim() == "软件代号");
            string Firmcode = BDCFirmCode.StartAddress + "_03_" + BDCFirmCode.PraName + "_" + "99999";
            if (!DicSYNlst.ContainsKey(Firmcode)) DicSYNlst.Add(Firmcode, BDCFirmCode);
            string version = BDCVersion.StartAddress + "_03_" + BDCVersion.PraName + "_" + "99999";
            if (!DicSYNlst.ContainsKey(version)) DicSYNlst.Add(version, BDCVersion);
        }


        /// <summary>
        /// Scales an unsigned register: 1500 with ratio 10 gives "150", and with ratio 0 the raw
        /// value is returned unchanged.
        /// </summary>
        string readResolveA02(double ratio, int data)
        {
            string str = (Convert.ToDouble(data) / ratio).ToString();
            if (ratio == 0)
                str = Convert.ToDouble(data).ToString();

            return str;
        }
        /// <summary>
        /// Signed scaling for INT16 rows. At address 123 only, values above 32768 are treated as
        /// negative, so 65535 becomes -1. Results with more than two decimals are cut to one unless
        /// the ratio prints as "0.05" (1234 / 3 gives "411.3"). Ratios 20 and 50 multiply instead
        /// of divide, so 12 with ratio 20 gives "240".
        /// </summary>
        string readResolveA(short addr, double ratio, int data)
        {
            if (data > 32768 && addr == 123)
            {
                // 如果数据大于0x8000且是判断电压零点电流零点,则将数据转换为有符号整数
                data -= 65536;
            }
            string str = (Convert.ToDouble(data) / ratio).ToString();

            int point = str.IndexOf(".");       //查找小数点
            if (point < 0)
            {
                point = str.Length;
            }
            int decimalPlaces = str.Length - point - 1;//小数点后长度
            if (decimalPlaces > 2 && ratio.ToString() != "0.05")
            {
                str = (Convert.ToDouble(data) / ratio).ToString("#0.0");
            }
            if (ratio == 20 || ratio == 50) str = (Convert.ToDouble(data) * ratio).ToString("#0");
            return str;
        }
        //电量显示（倍率*65536

        public string readElectricalEnergy(double ratio, int data)
        {
            string str = (Convert.ToDouble(data) / ratio * 65536).ToString();

            return str;

        }

        /// <summary>
        /// Turns count registers into text with two characters each. For every register, the
        /// character from byte 1 of HelperConvert.ToBytes comes before the one from byte 0, and NUL
        /// characters are dropped so that padding disappears.
        /// </summary>
        string readStr(int[] data, int count)
        {
            string str = "";
            for (int i = 0; i < count; i++)
            {
                byte[] arr = HelperConvert.ToBytes(data[i]);
                string Strsplice = "";
                for (int j = 0; j < 2; j++)
                {
                    if (j == 0)
                    {
                        Strsplice += HelperConvert.Chr(Convert.ToInt32(arr[j])).Replace("\0", "");
                    }
                    else
                    {
                        str = str + HelperConvert.Chr(Convert.ToInt32(arr[j])).Replace("\0", "") + Strsplice;
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Lists the high and low byte of each register as decimals joined by '-', so registers
        /// 0x0A05 and 0x0102 give "10-5-1-2".
        /// </summary>
        string read16HL(int[] data, int count)
        {
            string str = "";
            for (int i = 0; i < count; i++)
            {
                str = str + readHigh8(1, data[i]) + "-";
                str = str + ReadLow8(1, data[i]) + "-";
            }
            str = str.TrimEnd(new char[] { '-' });
            return str;
        }

        /// <summary>
        /// Only address 5 is offset, as (data − 10000) / 10000, so 12500 gives "0.25"; other
        /// addresses return the raw number.
        /// </summary>
        string readResolve1000(short iAddr, int data)
        {
            string str = "";
            if (iAddr == 5)
            {
                str = ((Convert.ToDouble(data) - 10000) / 10000).ToString();
            }
            else
            {
                str = Convert.ToDouble(data).ToString();
            }
            return str;
        }

        /// <summary>
        /// num selects a byte from HelperConvert.ToBytes, and its upper nibble is returned, so a
        /// byte 0xA3 gives 10.
        /// </summary>
        public int gethigh4(int data, int num)
        {
            byte[] arr = HelperConvert.ToBytes(data);
            int result = (arr[num] & 0xF0) >> 4;
            return result;
        }

        /// <summary>
        /// Lower five bits of the chosen byte, so 0x3F gives 31.
        /// </summary>
        public string getLow5(int data, int num)
        {
            byte[] arr = HelperConvert.ToBytes(data);
            int resulet = arr[num] & 0x1F;
            string str = resulet.ToString();
            return str.Replace("\0", "");
        }
        /// <summary>
        /// Lower nibble of the chosen byte, so 0xA3 gives 3.
        /// </summary>
        public int getLow4(int data, int num)
        {
            byte[] arr = HelperConvert.ToBytes(data);
            int resulet = arr[num] & 0x0F;
            return resulet;
        }
        /// <summary>
        /// BitConverter.GetBytes is little-endian on common platforms, so bytes[0] is the low byte;
        /// 0x1234 with ratio 1 gives "52".
        /// </summary>
        private string ReadLow8(double ratio, int data)
        {
            var bytes = BitConverter.GetBytes(data);

            //second number is low 8
            int chargingState = Convert.ToInt32(bytes[0]);
            return (Convert.ToDouble(chargingState) / ratio).ToString();
        }

        /// <summary>
        /// On a little-endian platform bytes[1] is the upper byte of a 16-bit value, so 0x1234 with
        /// ratio 1 gives "18".
        /// </summary>
        public string readHigh8(double ratio, int data)
        {
            var bytes = BitConverter.GetBytes(data);
            //first number is hight 8 
            int prestore = Convert.ToInt32(bytes[1]);
            return (Convert.ToDouble(prestore) / ratio).ToString();
        }

        /// <summary>
        /// Joins two registers with the first as the high word: 1 and 2 give 65538, which gives
        /// "6553.8" with ratio 10; ratio 0 returns the unscaled value.
        /// </summary>
        public string read32(double ratio, ushort data, ushort data2)
        {
            int value = data * 256 * 256 + data2;
            string result = (Convert.ToDouble(value) / ratio).ToString();
            if (ratio == 0) result = Convert.ToDouble(value).ToString();
            return result;

        }
        /// <summary>
        /// The row's ratio is reused as the bit index: data 6 gives "1" at bit 1 and "0" at bit 0.
        /// </summary>
        string readResolveBite(int iBit, int data)
        {
            int bitValue = (data >> iBit) & 0x01;
            string resulet = bitValue.ToString();
            return resulet;
        }



        //发送刷新所有数据命令
        void SendAllDataFunction(string addr)
        {
            // Each call queues one background read. The port is opened if needed, then the task
            // blocks on the event until reading is allowed. It requests 125 registers from 3250
            // with function 3 and 125 from 3281 with function 4, then sleeps 100 ms.
            try
            {
                if (!ShinebusDevice.serialPortHelper.IsConnected)
                {
                    ShinebusDevice.serialPortHelper.openSerial();
                }
                // The task is not awaited. The token can keep a task from starting, but it does
                // not interrupt one that is already running.
                var t = Task.Factory.StartNew(() =>
                {
                    // 等待事件被设置为有信号，如果没有信号则阻塞等待
                    manual.WaitOne();
                    try
                    {
                        downloader.ReadArrayRegisterData(3, addr, 3250, "PM",125);

                        downloader.ReadArrayRegisterData(4, addr, 3281, "PM", 125); //发电状态标志读取
                    }
                    catch (Exception ex)
                    {
                        DuiHelperLog.WriteErrorLog(ex);
                    }

                    Thread.Sleep(100);
                }, cancellationTokenSource.Token);
            }
            catch (Exception ex)
            {

                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Decodes a block of registers that starts at address firstadd. An empty str or an empty
        /// list does nothing and still returns true; false comes only from an exception outside the
        /// per-address handler.
        /// </summary>
        bool ResolveReceiveArrayData(List<int> redata, short firstadd, string str, string sRecvCode)
        {
            try
            {
                #region 解析数据
                if (str != "")
                {
                    if (redata.Count > 0)
                    {
                        //解析采集数据与其他暂存数据
                        for (int i = 0; i < redata.Count; i++)
                        {
                            // A key matches when segment 0 equals the register's address (firstadd
                            // + i, so 3250 + 3 gives "3253") and segment 1 equals sRecvCode, with
                            // null counting as empty. Several rows can share one address, such as
                            // separate bit flags of one register.
                            List<string> Reslut = DicSYNlst.Keys.ToList().FindAll(o => o.Length > 5 && o.Split('_')[0].ToString() == ((i + firstadd).ToString().Trim()) && o.Split('_')[1].ToString() == (sRecvCode == null ? "" : sRecvCode));
                            if (Reslut.Count > 0 && Reslut != null)
                            {
                                try
                                {
                                    for (int r = 0; r < Reslut.Count; r++)
                                    {

                                        BDC bDCPM = DicSYNlst[Reslut[r]];
                                        //1_0_guid//地址+规则+属性名

                                        string tip = Reslut[r].Split('_')[3];
                                        string content = "";
                                        // When Type does not name a ReadType member, the row is
                                        // skipped entirely, including the UI update below.
                                        ReadType myType = ReadType.UINT16_To_High;
                                        if (Enum.TryParse(bDCPM.Type, out myType))
                                        {
                                            switch (myType)
                                            {
                                                case ReadType.UINT32_To_High:
                                                    // The next register supplies the low word, so a
                                                    // UINT32 row on the block's last address would read
                                                    // past the list.
                                                    content = read32((int)bDCPM.Ratio, (ushort)redata[i], (ushort)redata[i + 1]);
                                                    break;
                                                case ReadType.UINT16_To_Bite_Index:
                                                    content = readResolveBite((int)bDCPM.Ratio, redata[i]);
                                                    break;
                                                case ReadType.High_UINT8_To_UINT16:
                                                    //高八位
                                                    content = readHigh8((int)bDCPM.Ratio, redata[i]);
                                                    // For 工作模式 the scaled high byte maps 1 and 2 to 充电
                                                    // and 放电; if a ratio leaves a fraction, int.Parse
                                                    // throws into the handler at the end of the address
                                                    // loop, which skips the remaining rows of this
                                                    // address.
                                                    if (bDCPM.Name == "工作模式")
                                                    {
                                                        int Mode_Work = int.Parse(content);
                                                        switch (Mode_Work)
                                                        {
                                                            case 1: content = "充电"; break;
                                                            case 2: content = "放电"; break;
                                                        }
                                                    }
                                                    break;
                                                case ReadType.Low_UINT8_UINT16:
                                                    //低八位
                                                    content = ReadLow8(bDCPM.Ratio, redata[i]);
                                                    // The same mapping for the low byte gives 待机, 正常运行,
                                                    // 故障 or 升级 for codes 0 to 3; any other code keeps
                                                    // the number.
                                                    if (bDCPM.Name == "工作模式")
                                                    {
                                                        int Mode_Work = int.Parse(content);
                                                        switch (Mode_Work)
                                                        {
                                                            case 0: content = "待机"; break;
                                                            case 1: content = "正常运行"; break;
                                                            case 2: content = "故障"; break;
                                                            case 3: content = "升级"; break;
                                                        }
                                                    }
                                                    break;
                                                case ReadType.UINT16:
                                                    //Ascll码/比例
                                                    content = readResolveA02(bDCPM.Ratio, redata[i]);
                                                    // The named rows below turn small status codes into
                                                    // text; a code missing from a table keeps its
                                                    // number.
                                                    if (bDCPM.Name == "旁路开关状态" || bDCPM.Name == "风扇状态")
                                                    {
                                                        int Mode_Work = int.Parse(content);
                                                        switch (Mode_Work)
                                                        {
                                                            case 0: content = "Off"; break;
                                                            case 1: content = "ON"; break;
                                                        }
                                                    }
                                                    if (bDCPM.Name == "连接状态")
                                                    {
                                                        int Mode_Work = int.Parse(content);
                                                        switch (Mode_Work)
                                                        {
                                                            case 0: content = "通讯异常"; break;
                                                            case 1: content = "通讯正常"; break;
                                                        }
                                                    }
                                                    if (bDCPM.Name == "数据显示标志")
                                                    {
                                                        int Mode_Work = int.Parse(content);
                                                        switch (Mode_Work)
                                                        {
                                                            case 0: content = "不显示"; break;
                                                            case 1: content = "显示"; break;
                                                        }
                                                    }
                                                    if (bDCPM.Name == "工作状态")
                                                    {
                                                        int Mode_Work = int.Parse(content);
                                                        switch (Mode_Work)
                                                        {
                                                            case 0: content = "离网"; break;
                                                            case 1: content = "并网"; break;
                                                            case 2: content = "发电机"; break;
                                                            case 3: content = "故障"; break;
                                                            case 4: content = "烧录"; break;
                                                            case 5: content = "旁路"; break;
                                                        }
                                                    }
                                                    // 温度 is recomputed from the register taken as an
                                                    // unsigned 16-bit value, replacing the
                                                    // readResolveA02 result.
                                                    if (bDCPM.Name == "温度")
                                                    {
                                                        int itemp = (ushort)redata[i];
                                                        content = ((Convert.ToDouble(itemp) / bDCPM.Ratio)).ToString();
                                                    }
                                                    // FirmVersion here combines uwFirmwareCode with this
                                                    // value, while the 软件代号 row further down builds it
                                                    // in the opposite order, so whichever row is decoded
                                                    // last decides the text.
                                                    if (bDCPM.PraName == "ubFirmwareVersion") HelperWin.UpdateUI(this, () =>
                                                    {
                                                        PMModels.FirmVersion = PMModels.uwFirmwareCode + content;
                                                    });

                                                    break;
                                                case ReadType.INT16:
                                                    //Ascll码/比例
                                                    content = readResolveA(Convert.ToInt16(bDCPM.StartAddress), bDCPM.Ratio, redata[i]);//有符号数据
                                                    break;
                                                case ReadType.High4_To_UINT16:
                                                    //高四位
                                                    content = gethigh4(redata[i], bDCPM.Count).ToString();//数量为一
                                                    break;
                                                case ReadType.Low5_UINT8:
                                                    //数组5个后5位
                                                    content = getLow5(redata[i], bDCPM.Count).ToString();
                                                    break;
                                                case ReadType.Low4_To_UINT16:
                                                    //后四位
                                                    content = getLow4(redata[i], bDCPM.Count).ToString();
                                                    break;
                                                case ReadType.Divide1000:
                                                    //数据中间处理
                                                    content = readResolve1000(Convert.ToInt16(bDCPM.StartAddress), redata[i]);
                                                    break;
                                                case ReadType.Ele_Fome:
                                                    //电量显示
                                                    content = readElectricalEnergy(bDCPM.Ratio, redata[i]);
                                                    break;
                                                case ReadType.Six_UINT8:
                                                    {

                                                        //连续十位读取处理
                                                        int[] datarecvist = new int[bDCPM.Count];
                                                        // Copies Count registers starting at the matched
                                                        // one, so the row's text spans addresses firstadd +
                                                        // i through firstadd + i + Count − 1.
                                                        int L = i;
                                                        for (int r2 = 0; r2 < bDCPM.Count; r2++)
                                                        {
                                                            datarecvist[r2] = redata[L];
                                                            L++;
                                                        }

                                                        content = readStr(datarecvist, bDCPM.Count);

                                                        if (bDCPM.Name == "软件代号") HelperWin.UpdateUI(this, () =>
                                                         {
                                                             PMModels.FirmVersion = content + PMModels.ubFirmwareVersion;
                                                         });
                                                        break;
                                                    }
                                                case ReadType.UINT16_To_H_L:
                                                    {

                                                        //高八位，低八位各占一个字节
                                                        int[] datarecvist = new int[bDCPM.Count];
                                                        int L = i;
                                                        for (int r2 = 0; r2 < bDCPM.Count; r2++)
                                                        {
                                                            datarecvist[r2] = redata[L];
                                                            L++;
                                                        }
                                                        // The bytes are listed as "H-L-H-L". For Model号,
                                                        // each number gets the letter at the same position
                                                        // in "SBDTPUM " and is padded to two digits, so
                                                        // "10-5" gives "S10B05".
                                                        content = read16HL(datarecvist, bDCPM.Count);
                                                        string[] ListR = content.Split('-');
                                                        if (bDCPM.Name == "Model号")
                                                        {
                                                            string serialNumber = "SBDTPUM ";     //数据起始头
                                                            string Modelsplice = "";
                                                            for (int m = 0; m < ListR.Length; m++)
                                                            {
                                                                string Strr = ListR[m];
                                                                if (int.Parse(Strr.ToString()) < 10)
                                                                {
                                                                    Modelsplice += string.Format("{0}0{1}", serialNumber[m], Strr);
                                                                }
                                                                else
                                                                {
                                                                    Modelsplice += string.Format("{0}{1}", serialNumber[m], Strr);
                                                                }
                                                            }
                                                            content = Modelsplice;
                                                        }
                                                        break;
                                                    }
                                            }


                                            // Updates run only after the window handle exists. The
                                            // block sets the property named PraName to the text
                                            // with its unit appended, then writes the same text
                                            // into the label whose Tag equals the tip in the AC or
                                            // generator panel.
                                            if (this.IsHandleCreated)
                                            {
                                                try
                                                {
                                                    HelperWin.UpdateUI(this, () =>
                                                    {
                                                        // GetProperty returns null when PraName names no
                                                        // VM_OutGridPara property, so SetValue then throws
                                                        // into the catch below and no label is updated.
                                                        PropertyInfo pr_Propert = typeof(VM_OutGridPara).GetProperty(bDCPM.PraName);
                                                        content = content + " " + bDCPM.Unit;
                                                        pr_Propert.SetValue(PMModels, content ?? "");
                                                        if (PMModels != null) HelperWin.UpdateUI(this, o => { PMModels.DataModel = (OutGridPara)o; }, PMModels.DataModel); ;
                                                        // Rows with tip 99999, and rows whose Funtion is
                                                        // neither group, update only the view model.
                                                        if (!string.IsNullOrEmpty(tip) && tip != "99999")
                                                        {    //name_标示  
                                                            if (bDCPM != null)
                                                                if (bDCPM.Funtion == "AC信息")
                                                                {
                                                                    EnumControls(uCSYMChild, tip, content);
                                                                }
                                                                else if (bDCPM.Funtion == "发电机信息")
                                                                {
                                                                    EnumControls(uCSYMChild2, tip, content);
                                                                }
                                                        }
                                                    });
                                                }
                                                catch (Exception ex)
                                                {
                                                    DuiHelperLog.WriteErrorLog(ex);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DuiHelperLog.WriteErrorLog(ex);
                                }
                            }
                        }
                    }
                }
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Walks the control tree depth first and sets the text of every Label whose Tag string
        /// equals Tag; because it recurses into each child, matching labels at any depth are all
        /// updated, not just the first one.
        /// </summary>
        private void EnumControls(Control container, string Tag, string content)
        {
            foreach (Control control in container.Controls)
            {
                if (control is Label)
                {
                    Label lbl = control as Label;
                    if (lbl.Tag != null)
                    {
                        if (Tag.ToString() == lbl.Tag.ToString())
                        {
                            // 检查tag是否与目标值匹配
                            HelperWin.UpdateUI(lbl, () =>
                            {
                                lbl.Text = content;
                            });
                        }
                    }
                }
                // 检查子控件
                if (container.Controls.Count > 0)
                {
                    EnumControls(control, Tag, content);
                }
            }
        }

        /// <summary>
        /// Handler for OnReceivedLst: arg1 holds the register values, arg2 the first address and
        /// arg3 a string that must be non-empty for decoding. The completion message is raised
        /// after each non-empty block, even when no key matched.
        /// </summary>
        private void OnResolveParaData(List<int> arg1, short arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                // While another view key is active, incoming blocks are ignored rather than
                // decoded.
                if (CommonHelper.KeyUI == thisKeyName)
                {
                    if (arg1.Count > 0)
                    {
                        ResolveReceiveArrayData(arg1, arg2, arg3, sRecvCode);
                        HelpAction.OnAfterString?.Invoke(PubLangSer.Lang(Langs.数据读取完成) + "!");
                    }
                    else
                    {

                        DuiHelperLog.WriteLog("没有解析数据");
                    }
                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Only posts the error message; the timer, the event and the port are left as they are.
        /// </summary>
        private void OnReceivedError(string obj)
        {
            HelpAction.OnAfterString?.Invoke(PubLangSer.Lang(Langs.数据读取异常) + "!");
        }

        /// <summary>
        /// A false argument stops reading the same way as the Stop button: the caption goes back to
        /// Read, queued reads are held, the timer stops and the port is closed. A true argument
        /// changes nothing.
        /// </summary>
        public void SetStop(bool stopflag)
        {
            if (!stopflag)
            {
                BtnRead.Text = "Read";
                manual.Reset();
                timer1.Stop();
                if (ShinebusDevice.serialPortHelper.IsConnected)
                {
                    ShinebusDevice.serialPortHelper.closeSerial();
                }
            }
        }
        /// <summary>
        /// The caption records the state, and "Stop" means reading is on. Stopping resets the event
        /// before closing the port, so tasks still queued wait at WaitOne. Starting sets the event,
        /// starts the timer and opens the port if it is closed.
        /// </summary>
        private void StartRead_Click(object sender, EventArgs e)
        {
            Button StartRead = sender as Button;
            if (StartRead.Text == "Stop")
            {
                StartRead.Text = "Read";
                manual.Reset();
                timer1.Stop();
                if (ShinebusDevice.serialPortHelper.IsConnected)
                {
                    ShinebusDevice.serialPortHelper.closeSerial();
                }
            }
            else
            {
                StartRead.Text = "Stop";
                manual.Set();
                timer1.Start();
                if (!ShinebusDevice.serialPortHelper.IsConnected)
                {
                    ShinebusDevice.serialPortHelper.openSerial();
                }
            }

        }

        /// <summary>
        /// Each tick queues one read of both register blocks for the address currently in
        /// CommonHelper.Address, so a change of that address takes effect on the next tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            SendAllDataFunction(CommonHelper.Address);

        }
    }
}
