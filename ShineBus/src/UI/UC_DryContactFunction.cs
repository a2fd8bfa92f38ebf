/*
 * Builds a settings panel for dry-contact parameters and moves their values between the device
 * registers and the shared DryContactFunction.Default model. Load builds a grid from the
 * UIHelpAttribute metadata on DryContactFunction's properties, binds each input control to the
 * model, and fills dicParaAdd, which maps register addresses to property names. "一键读取" issues two
 * block reads, and OnResolveParaData decodes the reply words back into the model. "一键设置" writes
 * each non-time property one register at a time on a worker task, and each time button packs a
 * start/stop pair into one two-word write. The reply callbacks act only while CommonHelper.KeyUI
 * equals thisKeyName.
 */
using DuiHelpers;
using Obvalio.Component;
using Obvalio.Component.Cls;
using Obvalio.Core;
using UIHelpAttribute = ShineBus.WinHelper.UIHelpAttribute;
using Obvalio.Core.DataModel;
using ShineBus.Common;
using ShineBus.Common.AllEvent;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using System.Windows.Forms;
using static ShineBus.SerialPortHelper.Downloader;

namespace ShineBus.UI
{
    public class UC_DryContactFunction : UserControl
    {
        /// <summary>
        /// Built from the Device in the constructor; it issues the register reads and writes and
        /// raises the reply events subscribed in Load.
        /// </summary>
        private Downloader downloader = null;  /*数据通讯逻辑*/
        public Device ShinebusDevice = null;
        /// <summary>
        /// Created in Load, before any handler that writes to it is attached, so it is non-null
        /// whenever a click or reply touches it.
        /// </summary>
        Label labelReadAResult = null;
        public ContentAlignment contentAlignment = ContentAlignment.TopRight;

        /// <summary>
        /// Compared with CommonHelper.KeyUI in both reply handlers, so replies are handled only
        /// when this key is the active one.
        /// </summary>
        string KeyName = "UC_DryContactFunction";
        /*当前面板的类名*/
        public string thisKeyName
        {
            get
            {
                return KeyName;
            }
            set
            {
                KeyName = value;
            }
        }

        private IContainer components = null;


        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public UC_DryContactFunction(Device Mdownloader)
        {
            InitializeComponent();
            // The Downloader and ShinebusDevice wrap the same Device, so error events come from
            // the device and reply events come from the downloader.
            downloader = new Downloader(Mdownloader);
            ShinebusDevice = Mdownloader;
            // All controls and event subscriptions are created in Load, not here, so they exist
            // only once the control has been loaded.
            this.Load += UC_DryContactFunction_Load;
        }

        /// <summary>
        /// Register address (UIHelpAttribute.StartAdd) to property name, filled in Load and read by
        /// both reply handlers to find which property a register feeds.
        /// </summary>
        Dictionary<int, string> dicParaAdd = new Dictionary<int, string>();


        #endregion



        #region 读取之后UI显示
        private void UC_DryContactFunction_Load(object sender, EventArgs e)
        {
            try
            {
                //加载Combox数据
                ControlCmdData.LoadSetting();

                downloader.OnReceivedLst += OnResolveParaData;  /*数组回调*/
                ShinebusDevice.OnReceivedError += OnReceivedError;
                downloader.OnReseiveModel += OnResolveSingleData;/*单个内存回复*/

                // Six columns: an absolute 100-pixel column 0 and five 20% columns; each row holds
                // two parameters, as label and input in columns 1–2 and 3–4.
                var Tlp_mainDryContactFunction = new TableLayoutPanel();
                Tlp_mainDryContactFunction.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
                Tlp_mainDryContactFunction.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
                Tlp_mainDryContactFunction.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
                Tlp_mainDryContactFunction.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
                Tlp_mainDryContactFunction.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
                Tlp_mainDryContactFunction.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));

                Button btn_Read = new Button { Anchor = AnchorStyles.Left, Name = "btn_Read_All", Text = "一键读取" };
                Button btn_Set = new Button { Anchor = AnchorStyles.Top | AnchorStyles.Left, Name = "btn_Set", Text = "一键设置" };

                labelReadAResult = new Label { Text = "", Name = "lb_readResult", Anchor = AnchorStyles.Left };
                btn_Read.Click += Button_Click;
                btn_Set.Click += Button_Click;

                Tlp_mainDryContactFunction.Controls.Add(btn_Read, 0, 0);

                // Only properties carrying UIHelpAttribute get controls, placed in the order
                // GetProperties returns them.
                var Para1s = typeof(DryContactFunction).GetProperties();
                var count = 0;
                var row = -1;

                Array.ForEach(Para1s, p =>
                {
                    var attr = p.GetCustomAttribute<UIHelpAttribute>();
                    var Current_Column_Count = 0;
                    if (attr != null)
                    {
                        string title = attr.lang;
                        // StartAdd values must be unique: Dictionary.Add throws on a repeat, and
                        // the catch at the end of Load then leaves the rest of the grid unbuilt.
                        dicParaAdd.Add(attr.StartAdd, p.Name);

                        // Even counts open a new 50% row and use columns 1–2; odd counts share
                        // that row and use columns 3–4. For example, counts 2 and 3 both land on
                        // row 1.
                        if (count % 2 == 0)
                        {
                            row++;
                            var columnHeader = new RowStyle(SizeType.Percent, 50);
                            Tlp_mainDryContactFunction.RowStyles.Add(columnHeader);
                            Current_Column_Count = 1;

                        }
                        else
                        {
                            Current_Column_Count = 3;
                            if (attr.RUTInfo != null)
                            {
                                // A RUTInfo holding "tag" marks a time pair. Its button carries
                                // "RUTInfo_StartAdd" in Tag for Button_Click to split, and its
                                // caption drops the first three characters, so "tag1" shows
                                // "Time1设置".
                                if (!string.IsNullOrEmpty(attr.RUTInfo) && attr.RUTInfo.Contains("tag"))
                                {
                                    Button btnSetTime = new Button
                                    {
                                        Tag = $"{attr.RUTInfo}_{attr.StartAdd}",
                                        Anchor = AnchorStyles.Top | AnchorStyles.Left,
                                        Name = "btn_" + attr.group,
                                        Text = $"Time{attr.RUTInfo.Remove(0, 3)}设置"
                                    };
                                    btnSetTime.Click += Button_Click;
                                    Tlp_mainDryContactFunction.Controls.Add(btnSetTime, 4, row);
                                }
                            }

                        }

                        var lb = new Label { Name = "lb_" + attr.group, Dock = DockStyle.Fill };
                        // For a time entry in the right half, no label is added; its TextBox takes
                        // column 3 and the Time button holds column 4.
                        if (attr.RUTInfo.Contains("tag") && Current_Column_Count == 3)
                        {

                        }
                        else
                            Tlp_mainDryContactFunction.Controls.Add(lb, Current_Column_Count, row);

                        if (attr.Unit != null)
                        {
                            lb.Text = title + $"({attr.Unit})";
                        }
                        else lb.Text = title;

                        // Only the first two attributed properties get a ComboBox; its
                        // SelectedIndex is bound to the property, so the property holds the list
                        // position, not the Index value.
                        if (count == 1 || count == 0)
                        {
                            var cmd = new ComboBox { Name = "Cbb_" + attr.group, Anchor = AnchorStyles.Top | AnchorStyles.Left };
                            cmd.DisplayMember = "Content";
                            cmd.ValueMember = "Index";
                            var dataSourceItem = ControlCmdData.GetDataSourceItem(attr.lang.Trim());
                            // With no item list for this title, the ComboBox is left empty but
                            // still bound.
                            if (dataSourceItem != null)
                                cmd.DataSource = dataSourceItem;
                            cmd.DataBindings.Add("SelectedIndex", DryContactFunction.Default, p.Name, true, DataSourceUpdateMode.OnPropertyChanged);
                            Tlp_mainDryContactFunction.Controls.Add(cmd, Current_Column_Count + 1, row);
                        }
                        else
                        {
                            var tbInput = new TextBox { Name = "txt_" + attr.group, Anchor = AnchorStyles.Top | AnchorStyles.Left, Text = attr.TitleRemark };
                            // OnPropertyChanged pushes each keystroke into
                            // DryContactFunction.Default, which "一键设置" and the Time buttons later
                            // read.
                            tbInput.DataBindings.Add("Text", DryContactFunction.Default, p.Name, true, DataSourceUpdateMode.OnPropertyChanged);

                            //"干接点1开始时间"和“干接点1结束时间” ，只要有冒号，只写一个单元格
                            if (attr.RUTInfo.Contains("tag") && Current_Column_Count == 3)
                            {
                                Tlp_mainDryContactFunction.Controls.Add(tbInput, Current_Column_Count, row);
                            }
                            else
                                 Tlp_mainDryContactFunction.Controls.Add(tbInput, Current_Column_Count + 1, row);
                        }

                        count++;
                    }
                });

                // One extra row holds the read button, the status label and the set button after
                // the parameter rows.
                Tlp_mainDryContactFunction.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
                // Adding btn_Read again sets its cell from (0,0) to column 3 of the extra row;
                // btn_Set is fixed at column 5 of row 2 whatever the row count.
                Tlp_mainDryContactFunction.Controls.Add(btn_Read, 3, Tlp_mainDryContactFunction.RowStyles.Count - 1);
                Tlp_mainDryContactFunction.Controls.Add(btn_Set, 5, 2);
                Tlp_mainDryContactFunction.Controls.Add(labelReadAResult, 4, Tlp_mainDryContactFunction.RowStyles.Count - 1);
                this.Controls.Add(Tlp_mainDryContactFunction);
                Tlp_mainDryContactFunction.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            catch (Exception ex)
            {
            }
        }
        #endregion


        #region 回复
        /// <summary>
        ///  读一个寄存器回复
        /// </summary>
        private void OnResolveSingleData(object sender, SendEventArgs e)
        {
            // Name carries the register address as text; int.Parse throws if it does not hold a
            // number.
            if (CommonHelper.KeyUI == thisKeyName && dicParaAdd.ContainsKey(int.Parse(e.Sender.Name)))
            {
                // This status string is raised for every matching reply before the Flag text is
                // checked.
                HelpAction.OnAfterString?.Invoke(PubLangSer.Lang(Langs.LangSetSucceed) + "!");

                    // BeginInvoke needs a window handle, so a reply that arrives before the handle
                    // exists updates nothing on the label.
                    if (this.IsHandleCreated)
                    {
                        // The reply may arrive off the UI thread; the label is touched only inside
                        // this marshalled delegate.
                        this.BeginInvoke(new Action(() =>
                        {
                            // Function 6 is a single-register write and function 0x10 is a
                            // multi-register write. Both report success or failure through the
                            // Flag text.
                            if (e.Sender.Name == "3019" && e.Sender.Function == 6)
                            {
                                // Flag values other than the two exact strings leave the label
                                // unchanged.
                                if (e.Sender.Flag == "Set succeed")
                                {
                                    labelReadAResult.Text = "设置成功!";
                                }
                                else if (e.Sender.Flag == "Set Unsucceed")
                                    labelReadAResult.Text = "设置失败!";

                            }

                            else if (e.Sender.Function == 0x10)
                            {
                                if (e.Sender.Flag == "Set succeed")
                                {
                                    labelReadAResult.Text = "设置成功!";
                                }
                                else if (e.Sender.Flag == "Set Unsucceed")
                                    labelReadAResult.Text = "设置失败!";
                            }

                        }));
                    }
            }

        }

        /// <summary>
        /// 建立连接失败处理
        /// </summary>
        private void OnReceivedError(string obj)
        {
            // Raised by the device when it fails to connect; it only forwards a localized message
            // and does not touch the label.
            HelpAction.OnAfterString?.Invoke(PubLangSer.Lang(Langs.LangSetLinkErr) + "!");
        }

        /// <summary>
        /// 多寄存器读数据回调
        /// </summary>
        private void OnResolveParaData(List<int> arg1, short arg2, string arg3, bool arg4, string arg5)
        {
            // The try covers only the work done here; the delegate passed to BeginInvoke runs
            // later on the UI thread, outside it.
            try
            {
                if (CommonHelper.KeyUI == thisKeyName)
                {
                    // An empty reply is only logged, and the label keeps its "一键读取中..." text.
                    if (arg1.Count > 0)
                    {
                        HelpAction.OnAfterString?.Invoke(PubLangSer.Lang(Langs.LangSetSucceed) + "!");
                        this.BeginInvoke(new Action(() =>
                        {
                            labelReadAResult.Text = "一键读取成功";
                            // Each word of the reply is mapped (662 to 672 are eleven). Register
                            // arg2+i is shown only if a model property was registered at that
                            // address.
                            var length = arg1.Count;
                            for (int i = 0; i < length; i++)
                            {
                                /*转换为可显示的内容，按照有符号还是无符号装换，以及Function ，公倍数，格式化，给EncodingModel 赋值*/
                                var item = arg1[i];
                                // Address of word i is arg2 + i. For a reply whose arg2 is 662,
                                // word 3 is looked up at 665; words with no registered property
                                // are skipped.
                                if (dicParaAdd.ContainsKey(i + arg2))
                                {
                                    var tempIndex = i + arg2;
                                    var pi = typeof(DryContactFunction).GetProperty(dicParaAdd[tempIndex]);
                                    var attr = pi.GetCustomAttribute<UIHelpAttribute>();
                                    var output = "";
                                    if (attr != null)
                                    {
                                        if (!string.IsNullOrEmpty(attr.RUTInfo) && attr.RUTInfo.Contains("tag"))
                                        {
                                            // A time word is shown as two zero-padded parts joined
                                            // by a colon, so parts 8 and 30 give "08:30". This is
                                            // the same high-times-256-plus-low packing that
                                            // Button_Click writes.
                                            var high = Convert.ToDouble(CommandHelper.IntToHighBit8(1, item)).ToString("00");
                                            var low = Convert.ToDouble(CommandHelper.IntToLowBit8(1, item)).ToString("00");
                                            output = high + ":" + low;
                                        }
                                        else
                                        {
                                            // Scaled values: word 2305 with Ratio 10 gives
                                            // "230.5". With Ratio 1 the plain quotient is shown,
                                            // so 50 gives "50".
                                            if (attr.Ratio > 1)
                                                output = (Convert.ToDouble(item) / attr.Ratio).ToString("#0.0");
                                            else
                                                output = (Convert.ToDouble(item) / attr.Ratio).ToString();
                                        }
                                    }
                                    // Stores the display string in the model; the properties are
                                    // set with strings here and read back as strings by the set
                                    // paths.
                                    pi.SetValue(DryContactFunction.Default, output ?? "");
                                    if (DryContactFunction.Default != null)
                                    {
                                        // Runs once per mapped word, reassigning the model's
                                        // DataModel so the bound controls refresh.
                                        HelperWin.UpdateUI(this, p =>
                                        {
                                            DryContactFunction.Default.DataModel = (DryContactFunction)p;
                                        }, DryContactFunction.Default);
                                    }

                                }
                            }
                        }));
                    }
                    else
                    {
                        DuiHelperLog.WriteLog("没有解析数据");
                    }
                }
            }
            catch (Exception Ex)
            {
                DuiHelperLog.WriteErrorLog(Ex);
            }
        }
        #endregion


        #region 读写

        private void Button_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // Clearing first means any later text comes from this click or from its reply.
            labelReadAResult.Text = "";

            // Only the Time buttons carry a Tag, so a Tag means a time-pair write; the read and
            // set buttons are told apart by Name below.
            if (btn.Tag != null && !string.IsNullOrEmpty(btn.Tag.ToString()))/*设置时间操作*/
            {
                var array = btn.Tag.ToString().Split('_');
                string start = "";
                string stop = "";
                short startAdd;
                // The Tag "tag1_3019" splits into ["tag1", "3019"]; array[1] must parse as a short
                // register address or the click does nothing.
                if (array.Length != 0 && !string.IsNullOrEmpty(array[1]) && short.TryParse(array[1], out startAdd))
                {
                    switch (array[0])
                    {
                        // Each tag selects its start/stop pair in the model; an unmatched tag
                        // leaves both strings empty.
                        case "tag1":
                            start = DryContactFunction.Default.DryStartTime1;
                            stop = DryContactFunction.Default.DryStopTime1;
                            break;

                        case "tag2":
                            start = DryContactFunction.Default.DryStartTime2;
                            stop = DryContactFunction.Default.DryStopTime2;
                            break;
                        case "tag3":
                            start = DryContactFunction.Default.DryStartTime3;
                            stop = DryContactFunction.Default.DryStopTime3;
                            break;

                    }
                    var startlit = start.Split(':');
                    var stoplit =  stop.Split(':');
                    short Start1 = 0;
                    short Stop1 = 0;

                    // Each part must parse as a byte (0–255). If any part fails, both words stay 0
                    // and are still written.
                    if (startlit.Length > 1 && stoplit.Length > 1 && byte.TryParse(startlit[0], out byte startHigh) && byte.TryParse(startlit[1], out byte startLow) && byte.TryParse(stoplit[0], out byte stopHigh) && byte.TryParse(stoplit[1], out byte stopLow))
                    {
                         // High part times 256 plus low part: "08:30" becomes 8 * 256 + 30 = 2078.
                         Start1 = (short)(startHigh * 256 + startLow);
                         Stop1 = (short)(stopHigh * 256 + stopLow);
                    }
                    List<short> dal = new List<short>();
                    dal.Add(Start1);
                    dal.Add(Stop1);


                    labelReadAResult.Text = btn.Text + "中...";
                    // The frame starts one register below the tag's StartAdd, so the start and
                    // stop words land at StartAdd-1 and StartAdd. For "tag1_3019" that is 3018 and
                    // 3019.
                    var bytes = Downloader.MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(CommonHelper.Address), (short)(startAdd - 1), dal);
                    downloader.Add = startAdd.ToString();/*需要设置成功与寄存器地址相关*/
                    // Its echo is one frame, not part of a block the next read would collect.
                    ShinebusDevice.SendDataMethod(bytes, true);
                }
            }
            else
            {
                // The tag-less buttons are "btn_Read_All" and "btn_Set"; every other name falls to
                // the set-all path.
                if (btn.Name == "btn_Read_All") /*一键读取*/
                {
                    labelReadAResult.Text = "一键读取中...";

                    // The serial port is opened on demand if it is closed before the reads are
                    // queued.
                    if (!ShinebusDevice.serialPortHelper.IsConnected)
                        ShinebusDevice.serialPortHelper.openSerial();

                    // Two function-3 reads of 125 registers, from 662 and from 3016;
                    // OnResolveParaData maps each returned word by adding its index to arg2.
                    downloader.ReadArrayRegisterData(3, CommonHelper.Address, 662, "", 125);
                    downloader.ReadArrayRegisterData(3, CommonHelper.Address, 3016, "", 125);
                }
                else
                {
                    labelReadAResult.Text = "一键设置中...";

                    if (!ShinebusDevice.serialPortHelper.IsConnected)
                        ShinebusDevice.serialPortHelper.openSerial();

                    var pis = typeof(DryContactFunction).GetProperties();

                    // The writes run on a worker task, so the UI thread stays free; the downloader
                    // is called from that thread.
                    Task.Factory.StartNew(new Action(() =>
                    {
                        Array.ForEach(pis, p =>
                        {
                            var attr = p.GetCustomAttribute<UIHelpAttribute>();
                            // Time properties are skipped here because their Time buttons write
                            // them as start/stop pairs.
                            if (attr != null && !attr.RUTInfo.Contains("tag"))
                            {
                                // ComboBox-bound properties hold a selected index, and that index
                                // is what gets written.
                                var input_value = p.GetValue(DryContactFunction.Default).ToString();
                                if (!string.IsNullOrEmpty(input_value))
                                    downloader.SetSingleData(CommonHelper.Address, (short)attr.StartAdd, attr.Ratio, input_value, true, 0, "ReadFoalt");
                            }
                        });
                    }));
                }

            }
        }
        #endregion


        /// <summary>
        /// Only the components container is disposed here; the controls built in Load are children
        /// of this control and go through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the font and a starting size; the grid added in Load is docked to fill whatever
        /// size the parent gives.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "UC_DryContactFunction";
            this.Size = new System.Drawing.Size(175, 212);
            this.ResumeLayout(false);
        }
    }
}
