/*
 * Polls up to three PM modules and their BM units through a Downloader, and shows the decoded
 * register values in one panel per PM. The Read button, timer1 ticks and page changes inside a
 * panel all call SendAllData. SendAllData opens the serial port and queues a background round of
 * register reads, and each round first waits on the manual event, so Stop holds it back. Array
 * replies come back through a Downloader event and are accepted only while PubBDC.KeyUI equals
 * thisKeyName. They are matched to PubBDC.DicBMlst or DicPMlst entries by an "address_code" key,
 * decoded by the ReadType helpers at the end of the class, and written into labels on the UI
 * thread. The PM checkboxes keep the static DicCheck, which decides which blocks are read and
 * which UC_BDCPara panels are shown; they also reset PubBDC.PMcountdic, whose BM counts set
 * BMCount and so the size of the BM reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Button = System.Windows.Forms.Button;
using Panel = System.Windows.Forms.Panel;
using Timer = System.Windows.Forms.Timer;
using ShineBus.Common.AllEvent;
using ShineBus.ConvertHelper;
using DuiHelpers;
using Obvalio.Core;

namespace ShineBus.UI
{
    public partial class UC_BDCInfo : UserControl
    {
        /// <summary>
        /// Maps PM index 1 to 3 to whether its checkbox is checked. SwitchPM_Click fills it,
        /// SendAllData reads one register block per key, and isReadBMCountSuccess and the column
        /// layout look it up. Because it is static, every instance of this control shares it, and
        /// entries made by an earlier instance stay in it.
        /// </summary>
        private static Dictionary<int, bool> DicCheck = new Dictionary<int, bool>()
        {

        };
        /// <summary>
        /// Top strip created in UC_BDCInfo_Load and filled by CreateToolStrip with the PM
        /// checkboxes, the Read button, the interval label and the interval text box.
        /// </summary>
        private Panel plTop;
        private Label lb_Read;
        /// <summary>
        /// Read/Stop toggle. Its Text is the polling state that ReadBtn_Click tests, and SetStop
        /// sets it back to "Read".
        /// </summary>
        private Button BtnRead;
        /// <summary>
        /// Holds the polling interval in milliseconds; Tb_TextChanged copies each valid entry into
        /// timer1.Interval.
        /// </summary>
        private TextBox tbInterval;
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Mdownloader"></param>
        public UC_BDCInfo(Device Mdownloader)
        {
            // Creates only pl_BDCinfo and timer1; the strip, the table and the PM panels are built
            // later, when the Load event runs.
            InitializeComponent();
            this.Load += UC_BDCInfo_Load;
            // The Downloader wraps the device passed in, and ShinebusDevice keeps the same device
            // for its serial port helper and its address string.
            downloader = new Downloader(Mdownloader);
            ShinebusDevice = Mdownloader;
            // Single-value replies feed the BM counts in SingleData_OnResive, and register-array
            // replies are decoded through ResolveParaData.
            downloader.OnReseiveModel += SingleData_OnResive;
            downloader.OnReceivedLst += ResolveParaData;
        }
        #endregion
        /// <summary>
        /// 属性 BDC当前正在使用的设备
        /// </summary>
        public string CurrentDevice { get => currentDevice; set => currentDevice = value; }
        /// <summary>
        /// Number of checked PMs, recounted in SwitchPM_Click to choose panel and table widths and
        /// the value given to SetWindowSize.
        /// </summary>
        private int CheckedPMCount;
        private string currentDevice;
        /// <summary>
        /// Optional callback that receives 1, 2 or 3, the number of checked PMs, after a checkbox
        /// change. It may be null, since it is called with ?.Invoke.
        /// </summary>
        public Action<int> SetWindowSize;
        #region 载入
        /// <summary>
        /// 载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UC_BDCInfo_Load(object sender, EventArgs e)
        {
            // plTop is created here rather than in the constructor, so that CreateToolStrip,
            // called at the end of this method, can fill it.
            plTop = new Panel();
            plTop.Height = 80;
            plTop.Dock = System.Windows.Forms.DockStyle.Top;
            // tablePanel holds the PM panels side by side in one row; it is placed at y=30 inside
            // the scrolling panel.
            pl_BDCinfo.Controls.Add(tablePanel);
            tablePanel.Location = new Point(0, 30);
            // AutoScroll is switched off while the scroll bars are adjusted and switched on again
            // afterwards, so the panel still scrolls the oversized 950x2100 table.
            pl_BDCinfo.HorizontalScroll.Maximum = 0;
            pl_BDCinfo.AutoScroll = false;
            pl_BDCinfo.VerticalScroll.Visible = false;
            pl_BDCinfo.AutoScroll = true;
            // This fixed 2 px column does not last: SwitchPM_Click clears ColumnStyles, and that
            // happens as soon as CreateToolStrip checks PM1.
            tablePanel.ColumnStyles.Add(fixRowstyle);
            tablePanel.Size = new Size(950, 2100);
            // Cleared first so that panels from an earlier load do not remain. The loop below then
            // refills keys "1" to "3", and its ContainsKey test cannot find a duplicate.
            PubBDC.dicBdc.Clear();

            // Builds one UC_BDCPara per PM. They are kept in PubBDC.dicBdc under keys "1" to "3",
            // and only SwitchPM_Click places them into tablePanel.
            for (int i = 1; i <= 3; i++)
            {
                UC_BDCPara bDCPara = new UC_BDCPara(i)
                {
                    Dock = System.Windows.Forms.DockStyle.Fill,
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                };
                bDCPara.Name = string.Format("PM{0}", i);
                // A page change inside any PM panel asks for an immediate read round through
                // ComboboxSend.
                bDCPara.OnChangePageBM += ComboboxSend;
                if (!PubBDC.dicBdc.ContainsKey(i.ToString()))
                {
                    PubBDC.dicBdc.Add(i.ToString(), bDCPara);
                }

            }
            // Must run after dicBdc is filled: checking PM1 there raises SwitchPM_Click, which
            // looks up dicBdc["1"] and places it in the table.
            CreateToolStrip();
        }
        private void CreateToolStrip()
        {
            // These strings become the checkbox tags, which SwitchPM_Click converts to the integer
            // keys of DicCheck.
            List<string> checkBigSafeStrList = new List<string>()
            {
                "1",
                "2",
                "3",
            };
            plTop.Dock = System.Windows.Forms.DockStyle.Top;
            // The first checkbox sits at x=220 and each one steps 100 px, giving 220, 320 and 420.
            int iCbleft = 220;
            foreach (var item in checkBigSafeStrList)
            {
                CheckBox cbAll = new CheckBox() { Name = "Cb_" + item, Tag = item, Width = 56, Height = 30, Text = "PM" + item, Checked = false };
                if (item == "SafetyRegulationPara") cbAll.Checked = true;
                cbAll.Location = new Point(iCbleft, 5);
                cbAll.Width = 100;
                // The handler is attached before PM1 is checked below, so that check runs
                // SwitchPM_Click and PM1 is active and shown from the start. PM2 and PM3 stay
                // unchecked and raise no event here.
                cbAll.CheckedChanged += SwitchPM_Click;
                if(cbAll.Text == "PM1")
                {
                    cbAll.Checked = true;
                }
                plTop.Controls.Add(cbAll);
                iCbleft += 100;
            }
            // Starts as "Read"; ReadBtn_Click switches the text to "Stop" while polling runs and
            // back again when it stops.
            BtnRead = new Button()
            {
                Name = "TSB_Read",
                Width = 60,
                Height = 25,
                FlatStyle = System.Windows.Forms.FlatStyle.Flat,
                Text = "Read",
                BackColor = Color.FromArgb(20, 136, 255),
                ForeColor = Color.White
            };
            lb_Read = new Label()
            {
                Name = "lb_Read",
                Width = 160
            };
            BtnRead.FlatAppearance.BorderSize = 0;
            BtnRead.Click += ReadBtn_Click;
            plTop.Controls.Add(BtnRead);
            plTop.Controls.Add(lb_Read);
            plTop.Name = "pl_top";
            tbInterval = new TextBox();
            tbInterval.TextChanged += Tb_TextChanged;
            tbInterval.Width = 60;
            tbInterval.Height = 25;
            plTop.Controls.Add(tbInterval);
            // The label states the lower bound that Tb_TextChanged enforces on the interval.
            lb_Read.Text = "设置读取间隔>=1000(ms):";
            // Fixed x positions place the button, the label and the text box to the right of the
            // last checkbox.
            BtnRead.Location = new Point(525, 5);
            lb_Read.Location = new Point(600, 10);
            tbInterval.Location = new Point(760, 5);
            // plTop is added to the scrolling panel after tablePanel was added in Load.
            pl_BDCinfo.Controls.Add(plTop);
        }
        #endregion
        /// <summary>
        /// 全局标识
        /// </summary>
        private string KeyName = "UC_BDCInfo";
        /// <summary>
        /// 当前界面名称
        /// </summary>
        public string thisKeyName
        {
            // ResolveParaData drops every array reply while PubBDC.KeyUI differs from this value,
            // so only the control whose key matches decodes the data.
            get
            {
                return KeyName;
            }
            set
            {
                KeyName = value;
            }
        }
        /// <summary>
        /// 参数显示面板
        /// </summary>
        private TableLayoutPanel tablePanel = new TableLayoutPanel() { Padding = new Padding(5, 5, 15, 10) };

        ColumnStyle fixRowstyle = new ColumnStyle(SizeType.Absolute, 2f);
        /// <summary>
        /// 下载器
        /// </summary>
        private Downloader downloader = null;
        /// <summary>
        /// 设备模型
        /// </summary>
        private Device ShinebusDevice = null;
        /// <summary>
        /// 变量 停止读取PM模块
        /// </summary>
        private bool stopReadPM = false;
        /// <summary>
        /// 变量 停止读取BM模块
        /// </summary>
        private bool stopReadBM = false;
        /// <summary>
        /// Counts SendAllData calls from 0 to 4. The call that finds 4 resets it to 0 and clears
        /// stopReadPM, so the holding-register read comes back on every fifth call.
        /// </summary>
        private int countReadHoldRegister = 0;
        /// <summary>
        /// 变量 异步Token
        /// </summary>
        private System.Threading.CancellationTokenSource cancellationTokenSource = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// 变量 阻塞基元信号
        /// </summary>
        private System.Threading.ManualResetEvent manual = new System.Threading.ManualResetEvent(true);

        /// <summary>
        /// 设置是否停止读取的线程参数
        /// </summary>
        /// <param name="stopflag">标志</param>
        public void SetStop(bool stopflag)
        {
            // Only false has an effect, and it performs the same stop as the Stop branch of
            // ReadBtn_Click; true leaves everything unchanged.
            if (stopflag == false)
            {
                this.BtnRead.Text = "Read";
                // Resetting the event blocks read tasks that have not passed their WaitOne yet,
                // and it makes ComboboxSend return without sending.
                manual.Reset();
                this.timer1.Stop();
                // The port is closed only when it reports a connection; the next SendAllData opens
                // it again.
                if (ShinebusDevice.serialPortHelper.IsConnected)
                {
                    ////关闭串口
                    ShinebusDevice.serialPortHelper.closeSerial();
                }

            }
        }
        /// <summary>
        /// 收完数据触发解析函数
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        /// <param name="arg3"></param>
        /// <param name="arg4"></param>
        /// <param name="sRecvCode"></param>
        private void ResolveParaData(List<int> arg1, short arg2, string arg3, bool arg4,string sRecvCode)
        {
            try
            {
                // Replies are shared between controls that use the same Downloader events, so the
                // key test keeps other screens from decoding them here.
                if (PubBDC.KeyUI != thisKeyName ) return;
                // An empty list is logged and dropped before any parsing task is started.
                if (arg1.Count == 0)
                {
                    DuiHelperLog.WriteLog("没有解析数据");
                    return;
                }
                // Hands the values to ResolveReceiveArrayData, which returns once its background
                // task is queued, so parse errors surface only in the log.
                ResolveReceiveArrayData(arg1, arg2, arg3,sRecvCode);
            }
            catch (Exception ex)
            {

                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Total number of BMs, the sum of all values in PubBDC.PMcountdic. SenderBM sends one pair
        /// of block reads for each group of six BMs, and the value is recomputed whenever a count
        /// reply arrives.
        /// </summary>
        int BMCount = 0;
        private void SingleData_OnResive(object sender, SendEventArgs e)
        {
            try
            {
                // Finds the keys that contain the sender's name followed by "_04". For example, a
                // Name of "4041" matches the key "4041_04".
                List<string> listbm = PubBDC.DicPMlst.Keys.ToList().FindAll((string o) => o.Contains(e.Sender.Name.ToString().Trim() + "_04"));

                if (listbm.Count > 0)
                {
                    for (int i = 0; i < listbm.Count; i++)
                    {
                        string key = listbm[i];
                        if (PubBDC.DicPMlst.ContainsKey(key))
                        {
                            // Only the entry named BMMultiCount carries a BM count; other matching
                            // entries are ignored here.
                            if (PubBDC.DicPMlst[key].Item1.PraName == "BMMultiCount")
                            {
                                BDC PmModelcs = PubBDC.DicPMlst[key.ToString().Trim()].Item1;
                                VM_PMModelcs PMModel = PubBDC.DicPMlst[key.ToString().Trim()].Item2;
                                string data = e.Sender.Content;
                                string str = e.Sender.Content;
                                if (data != "")
                                {
                                    // The count is stored only if PMcountdic already holds this
                                    // address, which SwitchPM_Click arranges for checked PMs.
                                    // Convert.ToInt32 throws on a non-numeric Name, and the catch
                                    // logs it.
                                    if (PubBDC.PMcountdic.ContainsKey(Convert.ToInt32(e.Sender.Name)))
                                    {
                                        if (PubBDC.PMcountdic.ContainsKey(Convert.ToInt32(e.Sender.Name)))
                                        {
                                            PubBDC.PMcountdic[Convert.ToInt32(e.Sender.Name)] = str;
                                            BMCount = 0;
                                            if (PubBDC.PMcountdic.Count > 0)
                                            {
                                                foreach (KeyValuePair<int, string> kv in PubBDC.PMcountdic)//遍历字典，返回结果键值对KeyValuePair<int, string>赋给kv，当字典遍历结束时结束循环
                                                {
                                                    // Every stored count is parsed and added up, so
                                                    // {4041:"2", 4149:"3"} gives BMCount 5. A
                                                    // non-numeric value throws part-way and leaves
                                                    // BMCount holding only the values added before it.
                                                    BMCount += int.Parse(kv.Value);
                                                }
                                            }
                                            // Tells PubBDC how many BMs this PM address reports,
                                            // then clears readOnlyOne so that later rounds skip
                                            // the count reads.
                                            PubBDC.OnCeateBM(e.Sender.Name, int.Parse(str));
                                            readOnlyOne = false;
                                        }
                                    }
                                }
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
        private void SenderBM(string addr)
        {
            try
            {
                // Converting through int normalises the address, so "01" becomes "1". A
                // non-numeric address throws into the catch, and then nothing is sent.
                addr = int.Parse(addr).ToString();
                for (int i = 0; i < BMCount; i++)
                {
                    // Only every sixth index sends, giving one pair of reads per group of six BMs.
                    // BMCount 8 sends at i=0 (5400 and 5080) and at i=6 (5520 and 5200); BMCount 0
                    // sends nothing.
                    int yu = i % 6;
                    if (yu == 0)
                    {
                        // Each group has a stride of 120 registers: holding registers start at
                        // 5400 and input registers at 5080, with 125 registers per request.
                        downloader.ReadArrayRegisterData(3, addr, (short)(5400 + i / 6 * 120), "BM", 125);
                        downloader.ReadArrayRegisterData(4, addr, (short)(5080 + i / 6 * 120), "BM", 125);
                    }
                }

            }
            catch (Exception ex)
            {
                
                DuiHelperLog.WriteErrorLog(ex);
            }

        }
        /// <summary>
        /// While true, the next SendAllData round reads the BM count registers first. Checkbox
        /// changes set it, and so does isReadBMCountSuccess while a count is still "0"; storing a
        /// count reply clears it.
        /// </summary>
        private bool readOnlyOne = false;
        /// <summary>
        /// Sets readOnlyOne when PM Num has an entry in DicCheck and its count at dicNum is still
        /// "0". It tests only that the key exists, not the checked value, and it never clears the
        /// flag.
        /// </summary>
        void isReadBMCountSuccess(int Num,int dicNum)
        {
            if (DicCheck.ContainsKey(Num) && PubBDC.PMcountdic.ContainsKey(dicNum))
            {
                if (PubBDC.PMcountdic[dicNum] == "0") readOnlyOne = true;
            }
        }
        /// <summary>
        /// 发送所有
        /// </summary>
        private void SendAllData(string addr)
        {
            try
            { 
                /* 1= Analog input reading
                 * 2 = Digital input reading
                 * 3 = Holding register reading
                 * 4 = Input register reading
                 * 5 = On/Off force
                 * 6 = Write to holding register
                 * 15 = Multiple on/off force
                 * 16 = Write to multiple holding register
                 */
                if (countReadHoldRegister == 4)
                {
                    // Reached on every fifth call: calls one to four raise the counter to 4, and
                    // the fifth call resets it and re-enables the holding-register read.
                    stopReadPM = false;
                    stopReadBM = false;
                    countReadHoldRegister = 0;
                }
                else
                    countReadHoldRegister++;
                // The port is opened on the calling thread before the task is queued.
                if (!ShinebusDevice.serialPortHelper.IsConnected)
                {
                    ShinebusDevice.serialPortHelper.openSerial();
                }
                addr = addr.ToString();
                // The round runs on a thread-pool task, so the waits and sleeps below do not block
                // the UI. Each call queues a new task, and nothing here waits for earlier ones to
                // finish.
                var t = Task.Factory.StartNew(() =>
                {
                    // The task first waits on manual, so a round queued after Stop stays blocked
                    // until Read sets the event again.
                    var start = DateTime.Now;
                    //遇到阻塞开始就暂停
                    manual.WaitOne();
                    try
                    {
                        // One slot per PM index from 1 to 3, filled in the loop below with that
                        // PM's block addresses.
                        short[] reg = new short[3];
                        short[] reg1 = new short[3];
                        // Each count address is 4008 + 108 * (PM - 1) + 33, giving 4041, 4149 and
                        // 4257; these are the same keys that SwitchPM_Click puts into PMcountdic.
                        isReadBMCountSuccess(1, 4041);
                        isReadBMCountSuccess(2, 4149);
                        isReadBMCountSuccess(3, 4257);
                        if(readOnlyOne)
                        {
                            // Address 4041 is read whenever readOnlyOne is set, whatever PM1's
                            // state. The 2 s pause separates it from the PM2 and PM3 count reads,
                            // which go out only for checked PMs.
                            downloader.ReadArrayRegisterData(4, addr, 4041, "PM", 125);
                            System.Threading.Thread.Sleep(2000);
                            if (DicCheck.ContainsKey(2))
                            {
                                if (DicCheck[2])
                                {
                                    downloader.ReadArrayRegisterData(4, addr, 4149, "PM", 125);
                                }
                            }
                            if (DicCheck.ContainsKey(3))
                            {
                                if (DicCheck[3])
                                {
                                    downloader.ReadArrayRegisterData(4, addr, 4257, "PM", 125);
                                }
                            }
                        }    
                        // Runs for every key in DicCheck, checked or not. PM 1, 2 and 3 give
                        // holding blocks at 5000, 5040 and 5080, and input blocks at 4008, 4116
                        // and 4224.
                        foreach (var kv in DicCheck)
                        {
                            short add1 = (short)(5000 + 40 * (kv.Key - 1));
                            short add2 = (short)(4008 + 108 * (kv.Key - 1));
                            reg[kv.Key - 1] = add1;
                            reg1[kv.Key - 1] = add2;
                            // Only the first PM reached after a reset gets the holding read,
                            // because the flag is set straight after it. The fifth-call reset or a
                            // checkbox change clears the flag again.
                            if (!stopReadPM)
                            {
                                downloader.ReadArrayRegisterData(3, addr, reg[kv.Key - 1], "PM",125);
                                stopReadPM = true;
                            }
                            // Input block 3125 is requested once for each key, so a single round
                            // can read it up to three times.
                            downloader.ReadArrayRegisterData(4, addr, 3125, "PM", 125);
                            downloader.ReadArrayRegisterData(4, addr, reg1[kv.Key - 1], "PM", 125);

                        }
                        // The BM reads follow the PM reads and use BMCount as last computed from a
                        // count reply.
                        SenderBM(ShinebusDevice.Add);
                        
                    }
                    catch (Exception ex)
                    {
                        DuiHelperLog.WriteErrorLog(ex);
                    }
                    // A short pause ends each round before the task completes.
                    System.Threading.Thread.Sleep(100);
                }, cancellationTokenSource.Token);
                
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }

        }
        /// <summary>
        /// 解析数据需异步
        /// </summary>
        /// <param name="redata">收到的参数数组</param>
        /// <param name="firstadd">开始地址</param>
        /// <param name="str">串口收到的数据字符串</param>
        /// <param name="sRecvCode"></param>
        /// <returns>操作是否成功</returns>
        private bool ResolveReceiveArrayData(List<int> redata, short firstadd, string str,string sRecvCode)
        {
            try
            {
                // Returns true as soon as the task is queued. The true or false produced inside
                // the task is never seen by the caller.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (str != "")
                        {
                            if (redata.Count > 0)
                            {
                                #region PM局域变量
                                List<string> PMlist;
                                #endregion
                                #region BM局域变量
                                List<string> BMlist;
                                #endregion
                                // i is the offset from firstadd, so redata[i] holds the value of
                                // register firstadd + i.
                                for (int i = 0; i < redata.Count; i++)
                                {
                                    //有多个4041、4149、4257地址，这里需要处理一下
                                    if (firstadd == 4041 || firstadd == 4149 || firstadd == 4257)
                                    {
                                        // A reply that starts at a BM count address is treated as
                                        // a count, and only redata[0] is used. The return below
                                        // ends processing of the whole reply once the count is
                                        // stored. Without a "_04" key or a PMcountdic entry,
                                        // decoding continues as normal.
                                        short add = firstadd;
                                        string sendername = string.Format("{0}", add) + "_04";
                                        List<string> listbm = PubBDC.DicPMlst.Keys.ToList().FindAll((string o) => o.Contains(sendername));
                                        if (listbm.Count > 0)
                                        {
                                            var data = redata[0];
                                            string str2 = data.ToString();
                                            if (str2 != "")
                                            {
                                                if (PubBDC.PMcountdic.ContainsKey(add))
                                                {
                                                    if (PubBDC.PMcountdic.ContainsKey(add))
                                                    {
                                                        PubBDC.PMcountdic[add] = str2;
                                                        BMCount = 0;
                                                        if (PubBDC.PMcountdic.Count > 0)
                                                        {
                                                            foreach (KeyValuePair<int, string> kv in PubBDC.PMcountdic)//遍历字典，返回结果键值对KeyValuePair<int, string>赋给kv，当字典遍历结束时结束循环
                                                            {
                                                                BMCount += int.Parse(kv.Value);
                                                            }
                                                        }
                                                        // Same count handling as SingleData_OnResive, here
                                                        // for counts that arrive inside an array reply.
                                                        PubBDC.OnCeateBM(add.ToString(), int.Parse(str2));
                                                        readOnlyOne = false;
                                                        return true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #region BM
                                    // Keys have the form "address_code": part 0 must equal
                                    // firstadd + i and part 1 must equal the reply code. For
                                    // example, firstadd 4008, i 2 and code "04" match "4010_04".
                                    // Keys of five characters or fewer are skipped.
                                    BMlist = PubBDC.DicBMlst.Keys.ToList().FindAll((string o) => o.Length > 5 && o.Split('_')[0].ToString() == (i + firstadd).ToString().Trim() && o.Split('_')[1].ToString() == (sRecvCode??""));
                                    PMlist = PubBDC.DicPMlst.Keys.ToList().FindAll((string o) => o.Length > 5 && o.Split('_')[0].ToString() == (i + firstadd).ToString().Trim() && o.Split('_')[1].ToString() == (sRecvCode ?? ""));

                                    #endregion
                                    // BM entries take precedence: the PM entries for the same
                                    // address are decoded only when no BM entry matches.
                                    if (BMlist.Count > 0 && BMlist != null)
                                    {
                                        try
                                        {
                                            for (int j = 0; j < BMlist.Count; j++)
                                            {
                                                Tuple<BDC, VM_BMModel2, UC_BMPara> dt = PubBDC.DicBMlst[BMlist[j]];
                                                VM_BMModel2 BMModel = dt.Item2;
                                                BDC bDCModelBM = dt.Item1;
                                                UC_BMPara UC = dt.Item3;
                                                string content = "";
                                                // Type must name a ReadType member. Otherwise the
                                                // entry is skipped and its label keeps its old text.
                                                if (Enum.TryParse(bDCModelBM.Type, out ReadType mode))
                                                {
                                                    switch (mode)
                                                    {
                                                        case ReadType.gethigh10low22:
                                                            // Uses the next register as the low word, so an
                                                            // entry on the last register of a reply throws, and
                                                            // the catch ends the parse.
                                                            content = read32((int)bDCModelBM.Ratio, (ushort)redata[i], (ushort)redata[i + 1]);
                                                            break;
                                                        case ReadType.readResolveBite:
                                                            content = readResolveBite((int)bDCModelBM.Ratio, redata[i]);
                                                            break;
                                                        case ReadType.getHigh:
                                                            content = readHigh8((int)bDCModelBM.Ratio, redata[i]);
                                                            break;
                                                        case ReadType.getLow:
                                                            content = ReadLow8(bDCModelBM.Ratio, redata[i]);
                                                            break;
                                                        case ReadType.readResolveA02:
                                                            content = readResolveA02(bDCModelBM.Ratio, redata[i]);
                                                            // For 工作模式 the decoded numbers 0 to 6 become state
                                                            // names, and other integers stay as digits. A
                                                            // fractional result from the Ratio makes int.Parse
                                                            // throw into the catch.
                                                            if (bDCModelBM.Name == "工作模式")
                                                            {
                                                                int dt1 = int.Parse(content);
                                                                switch (dt1)
                                                                {
                                                                    case 0: content = "初始化"; break;
                                                                    case 1: content = "待机"; break;
                                                                    case 2: content = "充电"; break;
                                                                    case 3: content = "放电"; break;
                                                                    case 4: content = "关机"; break;
                                                                    case 5: content = "故障"; break;
                                                                    case 6: content = "升级"; break;
                                                                }
                                                            }
                                                            break;
                                                        case ReadType.readResolveA:
                                                            // The address part of StartAddress decides whether
                                                            // readResolveA treats the value as signed.
                                                            content = readResolveA(Convert.ToInt16(bDCModelBM.StartAddress.Split('_')[0]), bDCModelBM.Ratio, redata[i]);
                                                            break;
                                                        case ReadType.getHigh4:
                                                            // Count is used here as the byte index into the
                                                            // register's bytes, not as a length.
                                                            int high = gethigh4(redata[i], bDCModelBM.Count);
                                                            content = high.ToString();
                                                            break;
                                                        case ReadType.getLow5:
                                                            content = getLow5(redata[i], bDCModelBM.Count).ToString();
                                                            break;
                                                        case ReadType.getLow4:
                                                            int low = getLow4(redata[i], bDCModelBM.Count);
                                                            content = low.ToString();
                                                            break;
                                                        case ReadType.readResolve1000:
                                                            content = readResolve1000(Convert.ToInt16(bDCModelBM.StartAddress), redata[i]);
                                                            break;
                                                        case ReadType.readElectricalEnergy:
                                                            content = readElectricalEnergy(bDCModelBM.Ratio, redata[i]);
                                                            break;
                                                        case ReadType.readStr:
                                                            // Copies Count registers starting at the current
                                                            // one; a field that runs past the end of redata
                                                            // throws.
                                                            int[] data = new int[bDCModelBM.Count];
                                                            int dt_int = i;
                                                            for (int g = 0; g < bDCModelBM.Count; g++)
                                                            {
                                                                data[g] = redata[dt_int];
                                                                dt_int++;
                                                            }
                                                            content = readStr(data, bDCModelBM.Count);
                                                            break;
                                                    }
                                                    // The unit is appended after two spaces, and the
                                                    // caption becomes the trimmed Name followed by a
                                                    // colon.
                                                    string add = "";
                                                    if (bDCModelBM.Unit != null)
                                                    {
                                                        content = content + "  " + bDCModelBM.Unit;
                                                    }
                                                    add += bDCModelBM.Name.Trim() + ":";
                                                    // Decoding runs off the UI thread, so the labels are
                                                    // set through BeginInvoke. When the control has no
                                                    // window handle, the update is dropped.
                                                    if (IsHandleCreated)
                                                    {
                                                        BeginInvoke(new Action(() =>
                                                        {
                                                            EnumControls(UC, bDCModelBM.PraName, content, add);
                                                        }));
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A BM decoding error returns false and abandons the
                                            // rest of this reply, while the PM branch logs the
                                            // error and goes on with the next register.
                                            DuiHelperLog.WriteErrorLog(ex);
                                            return false;
                                        }
                                    }
                                    else if (PMlist.Count > 0 && PMlist != null)
                                    {
                                        try
                                        {
                                            for (int j = 0; j < PMlist.Count; j++)
                                            {
                                                // The PM branch decodes the same ReadType cases as
                                                // the BM branch, plus read16HL and some
                                                // address-specific mappings.
                                                Tuple<BDC, VM_PMModelcs, UC_PMPara> dt = PubBDC.DicPMlst[PMlist[j]];
                                                VM_PMModelcs PMModel = dt.Item2;
                                                BDC bDCPM = dt.Item1;
                                                UC_PMPara UCPM = dt.Item3;
                                                string content = "";
                                                if (Enum.TryParse(bDCPM.Type, out ReadType mode))
                                                {
                                                    switch (mode)
                                                    {
                                                        case ReadType.gethigh10low22:
                                                            content = read32((int)bDCPM.Ratio, (ushort)redata[i], (ushort)redata[i + 1]);
                                                            break;
                                                        case ReadType.readResolveBite:
                                                            content = readResolveBite((int)bDCPM.Ratio, redata[i]);
                                                            break;
                                                        case ReadType.getHigh:
                                                            content = readHigh8((int)bDCPM.Ratio, redata[i]);
                                                            // At 4009, 4117 and 4225, the second register of
                                                            // each PM input block, a high byte of 1 becomes 充电
                                                            // and 2 becomes 放电; other values stay numeric.
                                                            if (i + firstadd == 4009 || i + firstadd == 4117 || i + firstadd == 4225)
                                                            {
                                                                int dt1 = int.Parse(content);
                                                                switch (dt1)
                                                                {
                                                                    case 1: content = "充电"; break;
                                                                    case 2: content = "放电"; break;
                                                                    default: break;
                                                                }
                                                            }
                                                            break;
                                                        case ReadType.getLow:
                                                            content = ReadLow8(bDCPM.Ratio, redata[i]);
                                                            // At the same three addresses, the low byte values 0
                                                            // to 3 become state names, and other values stay as
                                                            // digits.
                                                            if (i + firstadd == 4009 || i + firstadd == 4117 || i + firstadd == 4225)
                                                            {
                                                                int dt1 = int.Parse(content);
                                                                switch (dt1)
                                                                {
                                                                    case 0: content = "待机"; break;
                                                                    case 1: content = "正常运行"; break;
                                                                    case 2: content = "故障"; break;
                                                                    case 3: content = "升级"; break;
                                                                }
                                                            }
                                                            break;
                                                        case ReadType.readResolveA02:
                                                            content = readResolveA02(bDCPM.Ratio, redata[i]);
                                                            // For Bus2电压 the raw value is read as unsigned
                                                            // 16-bit, so -1 in redata becomes 65535 before it is
                                                            // divided by Ratio.
                                                            if (bDCPM.Name == "Bus2电压")
                                                            {
                                                                content = ((ushort)redata[i] / bDCPM.Ratio).ToString();
                                                            }
                                                            break;
                                                        case ReadType.readResolveA:
                                                            content = readResolveA(Convert.ToInt16(bDCPM.StartAddress.Split('_')[0]), bDCPM.Ratio, redata[i]);
                                                            break;
                                                        case ReadType.getHigh4:
                                                            int high = gethigh4(redata[i], bDCPM.Count);
                                                            content = high.ToString();
                                                            break;
                                                        case ReadType.getLow5:
                                                            content = getLow5(redata[i], bDCPM.Count).ToString();
                                                            break;
                                                        case ReadType.getLow4:
                                                            int low = getLow4(redata[i], bDCPM.Count);
                                                            content = low.ToString();
                                                            break;
                                                        case ReadType.readResolve1000:
                                                            content = readResolve1000(Convert.ToInt16(bDCPM.StartAddress), redata[i]);
                                                            break;
                                                        case ReadType.readElectricalEnergy:
                                                            content = readElectricalEnergy(bDCPM.Ratio, redata[i]);
                                                            break;
                                                        case ReadType.readStr:
                                                            int[] data = new int[bDCPM.Count];
                                                            int dt_int = i;
                                                            for (int g = 0; g < bDCPM.Count; g++)
                                                            {
                                                                data[g] = redata[dt_int];
                                                                dt_int++;
                                                            }
                                                            content = readStr(data, bDCPM.Count);
                                                            break;
                                                        case ReadType.read16HL:
                                                            int[] data12 = new int[bDCPM.Count];
                                                            int dt_int12 = i;
                                                            for (int g = 0; g < bDCPM.Count; g++)
                                                            {
                                                                data12[g] = redata[dt_int12];
                                                                dt_int12++;
                                                            }
                                                            content = read16HL(data12, bDCPM.Count);
                                                            string[] str12 = content.Split('-');
                                                            // 5023, 5063 and 5103 lie 23 registers into each PM
                                                            // holding block. Each byte gets the prefix letter at
                                                            // the same position and is padded to two digits, so
                                                            // registers 0x1703 and 0x0A0C give "S23B03D10T12".
                                                            // The prefix has eight characters, so this path
                                                            // handles at most four registers.
                                                            if (i + firstadd == 5023 || i + firstadd == 5063 || i + firstadd == 5103)
                                                            {
                                                                string prefix = "SBDTPUM ", result = "";
                                                                for (int g = 0; g < str12.Length; ++g)
                                                                {
                                                                    string st = str12[g];
                                                                    if (int.Parse(st.ToString()) < 10)
                                                                    {
                                                                        result += $"{prefix[g]}0{st}";
                                                                    }
                                                                    else
                                                                    {
                                                                        result += $"{prefix[g]}{st}";
                                                                    }
                                                                }
                                                                content = result;
                                                            }

                                                            break;
                                                    }
                                                    string add = "";
                                                    if (bDCPM.Unit != null) 
                                                    {
                                                        content = content + "  " + bDCPM.Unit;
                                                    }
                                                    add += bDCPM.Name + ":";
                                                    if (IsHandleCreated)
                                                    {
                                                        BeginInvoke(new Action(() =>
                                                        {
                                                            EnumControls(UCPM, bDCPM.PraName, content, add);
                                                        }));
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
                        // Reached after every offset has been visited, or at once when str or
                        // redata is empty.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        DuiHelperLog.WriteErrorLog(ex);
                        return false;
                    }

                });
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// 控件Normal展示解析的值
        /// </summary>
        /// <param name="container">Control</param>
        /// <param name="ctrlName">控件名</param>
        /// <param name="content">解析的数据</param>
        /// <param name="add">内容前添加</param>
        private void EnumControls(Control container, string ctrlName, string content, string add)
        {
            // Walks the whole control tree below container, depth first. A label named
            // tlab_LLCElectric is always set to "A", whichever value is being shown.
            foreach (Control c in container.Controls)
            {

                if (c is Label)
                {
                    Label lab = c as Label;
                    if((lab.Name == "tlab_LLCElectric"))
                    {
                        lab.Text = "A";
                    }
                    else
                    {
                        // The value goes to the "tlab_" label and the caption to the "lab_" label
                        // of the same parameter name.
                        if ((lab).Name == "tlab_" + ctrlName)
                        {
                            (lab).Text = content;
                        }
                        if ((lab).Name == "lab_" + ctrlName)
                        {
                            (lab).Text = add;
                        }
                    }

                }
                if (container.Controls.Count > 0)
                {
                    // Recurses into every child, because container has at least one control
                    // whenever this loop body runs.
                    EnumControls(c, ctrlName, content, add);
                }
            }
        }
        #region 路由函数
        /// <summary>
        /// 更新BM通信，异步函数
        /// </summary>
        private void ComboboxSend()
        {
            // The timer is stopped while a round is queued, so a tick cannot add a second round,
            // and then it is restarted. While reading is stopped (the event reset) nothing is sent.
            if (!manual.WaitOne(0)) return;
            // Stopping and restarting the timer also makes the next automatic round come a full
            // Interval after this one.
            this.timer1.Stop();
            SendAllData(ShinebusDevice.Add);
            this.timer1.Start();
        }
        /// <summary>
        /// Checkbox点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwitchPM_Click(object sender, EventArgs e)
        {
            CheckBox btn = sender as CheckBox;
            if (btn != null)
            {
                // Any checkbox change re-enables the holding-register read and forces the BM
                // counts to be read again in the next round.
                stopReadPM = false;
                stopReadBM = false;
                readOnlyOne = true;
                var idx = Convert.ToInt32(btn.Tag);
                // A box seen for the first time is added when checked, and later changes overwrite
                // its value, so an unchecked PM stays in DicCheck with false.
                if (DicCheck.ContainsKey(idx) == false && btn.Checked == true)
                {
                    DicCheck.Add(idx, btn.Checked);
                }
                else
                    DicCheck[idx] = btn.Checked;
                if(DicCheck.Count > 0)
                {
                    // PMcountdic is rebuilt with every count set to "0". 4041 is always present,
                    // while 4149 for PM2 and 4257 for PM3 appear only while checked; PM1 and PM3
                    // checked gives {4041, 4257}.
                    PubBDC.PMcountdic.Clear();
                    PubBDC.PMcountdic.Add(4041, "0");
                    foreach (var kv in DicCheck)
                    {
                        if(kv.Value)
                        {
                            if (kv.Key != 1)
                            {
                                short add2 = (short)(4008 + 108 * (kv.Key - 1));
                                int addBMcount = add2 + 33;
                                PubBDC.PMcountdic.Add(addBMcount, "0");
                            }
                        }
                    }
                }
            }
            // The table is rebuilt from scratch: each checked PM gets one 100 % column, in
            // DicCheck order, holding its panel from dicBdc.
            tablePanel.Controls.Clear();
            tablePanel.ColumnStyles.Clear();
            int iTableColumn = 0;
            foreach (var idx in DicCheck.Keys)
            {
                // CheckedPMCount is the same on every pass. One PM gives panel width 530 and table
                // width 950; two give 530 and 1800; three give 660 and 1800. With none checked,
                // the table stays empty and SetWindowSize is not called.
                CheckedPMCount = 0;
                foreach (var val in DicCheck.Values)
                {
                    if(val == true)
                    {
                        CheckedPMCount++;
                    }
                }
                if (DicCheck[idx])
                {
                    tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                    tablePanel.Controls.Add(PubBDC.dicBdc[idx.ToString()], iTableColumn, 0);
                    PubBDC.dicBdc[idx.ToString()].Dock = System.Windows.Forms.DockStyle.Fill;
                    PubBDC.dicBdc[idx.ToString()].BDCParaGroupName = string.Format("PM{0}", idx);
                    if (CheckedPMCount== 1)
                    {
                        PubBDC.dicBdc[idx.ToString()].ChangeTablePanelSize(530);
                        tablePanel.Size = new Size(950, 2100);
                        SetWindowSize?.Invoke(1);
                    }
                    else if (CheckedPMCount == 2)
                    {
                        PubBDC.dicBdc[idx.ToString()].ChangeTablePanelSize(530);
                        tablePanel.Size = new Size(1800, 2100);
                        SetWindowSize?.Invoke(2);
                    }
                    else if(CheckedPMCount == 3)
                    {
                        PubBDC.dicBdc[idx.ToString()].ChangeTablePanelSize(660);
                        tablePanel.Size = new Size(1800, 2100);
                        SetWindowSize?.Invoke(3);
                    }
                    iTableColumn++;
                }
            }
        }
        /// <summary>
        /// 读取按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReadBtn_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // "Stop" on the button means polling is running, so this click stops it.
            if (btn.Text == "Stop")
            {
                btn.Text = "Read";
                // Resetting the event holds back queued rounds, and stopping the timer ends the
                // automatic ones.
                manual.Reset();
                this.timer1.Stop();
                if (ShinebusDevice.serialPortHelper.IsConnected)
                {
                    ////关闭串口
                    ShinebusDevice.serialPortHelper.closeSerial();
                }
            }
            else
            {
                // Starting: the event is set so that waiting and new tasks can proceed, one round
                // is sent at once, and the timer repeats it every Interval ms.
                btn.Text = "Stop";
                manual.Set();
                SendAllData(ShinebusDevice.Add);
                this.timer1.Start();
                if (ShinebusDevice.serialPortHelper.IsConnected == false)
                {
                    ////关闭串口
                    ShinebusDevice.serialPortHelper.closeSerial();
                }
                
            }
        }
        /// <summary>
        /// 计时器到时间连接设备开始读取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartAutoSendDataTimer(object sender, System.EventArgs e)
        {
            // Each tick queues one more round; the interval is 8000 ms until the text box changes
            // it.
            this.SendAllData(ShinebusDevice.Add);
        }

        public void changeTableSize(FormWindowState formWindowState)
        {

        }

        private void Tb_TextChanged(object sender, EventArgs e)
        {
            // Empty or non-numeric text leaves Interval unchanged. Values below 1000, including 0
            // and negatives, become 1000: "500" gives 1000 and "2500" gives 2500. Typing "2500"
            // key by key sets 1000 three times before 2500.
            if(!string.IsNullOrEmpty(this.tbInterval.Text))
            {
                int interval;
                if(int.TryParse(this.tbInterval.Text,out interval))
                {
                    if(interval < 1000)
                    {
                        interval = 1000;
                    }
                    timer1.Interval = interval;
                }

            }
        }
        #endregion


        #region 基本解析函数

        /// <summary>
        /// 按系数解析转成字符串
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string readResolveA02(double ratio, int data)
        {
            // Divides the raw value by the ratio, so 2305 with ratio 10 gives "230.5". With ratio
            // 0 the division yields infinity, so the raw value replaces it.
            string value = (Convert.ToDouble(data) / ratio).ToString();
            if (ratio == 0) value = Convert.ToDouble(data).ToString();
            return value;
        }
        /// <summary>
        /// 解析1位小数转成字符串
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string readResolveA(short addr, double ratio, int data)
        {
            // Only for address 123, values above 32768 are taken as negative 16-bit numbers, so
            // 65000 becomes -536; 32768 itself stays positive.
            if (data > 32768 && addr == 123)
            {
                data -= 65536;
            }
            string value = (Convert.ToDouble(data) / ratio).ToString();
            int index = value.IndexOf(".");
            if (index < 0)
            {
                index = value.Length;
            }
            // Counts the digits after the point: "333.3333" has index 3 and length 8, giving 4
            // places; without a point the count is -1.
            int decimalPlace = (value.Length - index) - 1;
            // More than two places are cut to one, so 1000 with ratio 3 gives "333.3". A ratio of
            // 0.05 keeps the full text.
            if (decimalPlace > 2 && ratio.ToString() != "0.05")
            {
                value = (Convert.ToDouble(data) / ratio).ToString("#0.0");
            }
            // Ratios 20 and 50 multiply instead of dividing and override the result above, so 7
            // with ratio 20 gives "140".
            if(ratio == 20 || ratio==50)
            {
                value = (Convert.ToDouble(data) * ratio).ToString("#0");
            }
            return value;
        }
        /// <summary>
        /// 能量解析
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string readElectricalEnergy(double ratio, int data)
        {
            // Divides by the ratio and then scales by 2^16, so 3 with ratio 10 gives 19660.8.
            string value = (Convert.ToDouble(data) / ratio * Math.Pow(2, 16)).ToString();
            return value;
        }
        /// <summary>
        /// 读取字符串函数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private string readStr(int[] data, int count)
        {
            // Builds a text from Count registers, two characters per register, taken from the
            // bytes that HelperConvert.ToBytes returns.
            string value = "";
            for (int i = 0; i < count; i++)
            {
                byte[] datatype = HelperConvert.ToBytes(data[i]);
                string o = "";
                for (int j = 0; j < 2; j++)
                {
                    if (j == 0)
                    {
                        // Byte 0's character is held back so that byte 1's character is written
                        // first; NUL characters are dropped from both.
                        o += HelperConvert.Chr(Convert.ToInt32(datatype[j])).Replace("\0", "");
                    }
                    else
                    {
                        value += HelperConvert.Chr(Convert.ToInt32(datatype[j])).Replace("\0", "") + o;
                    }
                }

            }
            return value;
        }
        /// <summary>
        /// 解析16字节模块数据，高低位再回转的数据类型，目前用于解析条形码和序列号
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private string read16HL(int[] data, int count)
        {
            // Gives each register's high byte and then its low byte as decimal numbers joined by
            // '-'.
            string value = "";
            for (int i = 0; i < count; i++)
            {
                value += readHigh8(1, data[i]) + "-";
                // 0x1703 gives "23-3", and Count 2 gives four numbers; the trailing '-' is trimmed
                // after the loop.
                value += ReadLow8(1, data[i]) + "-";
            }
            value = value.TrimEnd('-');
            return value;
        }
        /// <summary>
        /// 数值-10000
        /// </summary>
        /// <param name="iAddr"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string readResolve1000(short iAddr, int data)
        {
            string value = "";
            // Address 5 is read as an offset-10000 fraction, so 12500 gives 0.25 and 10000 gives
            // 0. Other addresses return the raw value.
            if (iAddr == 5)
            {
                value = ((Convert.ToDouble(data) - 10000) / 10000).ToString();
            }
            else
            {
                value = Convert.ToDouble(data).ToString();
            }
            return value;
        }
        /// <summary>
        /// 读取int类型的第高4位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int gethigh4(int data, int num)
        {
            byte[] by_Data = HelperConvert.ToBytes(data);
            // Takes bits 4 to 7 of byte num, so a byte of 0xA5 gives 10; a num beyond the returned
            // bytes throws.
            int val = (by_Data[num] & 0xF0) >> 4;
            return val;
        }

        /// <summary>
        /// 读取int类型的低5位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string getLow5(int data, int num)
        {
            byte[] by_Data = HelperConvert.ToBytes(data);
            // Keeps the low five bits of byte num, so 0xA5 gives 5 and 0x3F gives 31.
            int val = by_Data[num] & 0x1F;
            string value = val.ToString();
            return value.Replace("\0", "");
        }
        /// <summary>
        /// 读取int类型的低4位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int getLow4(int data, int num)
        {
            byte[] by_Data = HelperConvert.ToBytes(data);
            // Keeps the low four bits of byte num, so 0xA5 gives 5.
            int val = by_Data[num] & 0x0F;
            return val;
        }
        /// <summary>
        /// 低字节
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string ReadLow8(double ratio, int data)
        {
            // On a little-endian machine s[0] is the least significant byte, so 0x1703 gives 3
            // before the ratio is applied.
            byte[] s = BitConverter.GetBytes(data);

            int data1 = Convert.ToInt32(s[0]) & 0xffff;

            string result = (Convert.ToDouble(data1) / ratio).ToString();
            return result;
        }
        /// <summary>
        /// 解析unsign long int
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public string read32(double ratio, ushort data, ushort data2)
        {
            // The first word is the high word: 1 and 2 give 65538, and ratio 100 gives "655.38".
            // With ratio 0 the raw sum is returned. A high word of 0x8000 or more takes the
            // product past the int range.
            int dt = data * 256 * 256 + data2;
            string value = (Convert.ToDouble(dt) / ratio).ToString();
            if (ratio == 0) value = Convert.ToDouble(dt).ToString();
            return value;
        }
        /// <summary>
        /// 高字节
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string readHigh8(double ratio, int data)
        {
            byte[] s = BitConverter.GetBytes(data);

            // On a little-endian machine s[1] holds bits 8 to 15, so 0x1703 gives 23 before the
            // ratio is applied.
            int data1 = Convert.ToInt32(s[1]);

            string result = (Convert.ToDouble(data1) / ratio).ToString();
            return result;
        }
        /// <summary>
        /// 读取位数据
        /// </summary>
        /// <param name="iBit"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string readResolveBite(int iBit, int data)
        {
            // The shift binds tighter than &, so this yields bit iBit: 0b1010 gives 1 for bit 1
            // and 0 for bit 2. Callers pass the entry's Ratio as the bit index.
            int value = ((data >> iBit & 0x01));
            string valueString = value.ToString();
            return valueString;
        }

        #endregion
    }
}
