/*
 * Uploads a program file or a certificate to a device over a serial port as a step machine, and
 * logs each step and each raw frame in two text panes. The Update button reopens the port and
 * calls SendProcess, which runs the current recordStep on a worker task and sends one request. The
 * reply arrives in OnSingleData_OnResive, or in OnSerialError on failure; that handler checks it,
 * moves recordStep on (mostly through dicRECStep) and calls SendProcess again. IsStopRead works as
 * a one-shot token between them: the receiver sets it before calling SendProcess, SendProcess
 * clears it, and replies that arrive while it is set are dropped. The manual event gates the
 * worker tasks, and ResetBuad writes the device's baud registers back at the end of a run, on
 * stop, on failure or on request; serial events are acted on only while Model.CommonHelper.KeyUI
 * equals thisKeyName.
 */
using DuiHelpers;
using Obvalio.Component.Cls;
using Obvalio.Core;
using ShineBus.Common;
using AllEvent = ShineBus.Common.AllEvent;
using ShineBus.ConvertHelper;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public partial class UC_UpdateProcess : UserControl
    {
        /// <summary>
        /// Raised by btn_OpenOldVer_Click with true. It is invoked without a null check, so a
        /// handler must be attached before that button can be clicked.
        /// </summary>
        public Action<bool> OnOpenOldVer;

        /// <summary>
        /// The current step of the run. It is read and written from the UI thread, from the tasks
        /// that SendProcess starts and from the serial reply callbacks. The setter only stores the
        /// value into recordFileState and logs anything thrown.
        /// </summary>
        private RecordProcess.Common.RecordFileState recordStep
        {
            get
            {
                return recordFileState;
            }
            set
            {
                try
                {
                    recordFileState = value;
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Sends the register reads and writes for ShinebusDevice. Its OnReseiveModel replies are
        /// routed into OnSingleData_OnResive.
        /// </summary>
        private Downloader downloader = null;
        public Device ShinebusDevice = null;
        /// <summary>
        /// Backing field for recordStep. It starts at SetBaud, the first step a run dispatches.
        /// </summary>
        private RecordProcess.Common.RecordFileState recordFileState = RecordProcess.Common.RecordFileState.SetBaud;
        /// <summary>
        /// Frame builder for the chosen file kind, replaced by initialDiffTypeRec. SendProcess uses
        /// it for the length, CRC, erase, end and check frames, and initialDiffTypeRec uses it to
        /// split the file into FileLength. It stays null until initialDiffTypeRec has run with
        /// false at least once.
        /// </summary>
        private RecordProcess.ClassProviderAbstract Provides = null;
        /// <summary>
        /// Time of the last received frame, and below it the time of the last sent frame.
        /// ShowDataByte uses them for the interval labels and for the send-to-reply time.
        /// </summary>
        private DateTime oldReceivedDateTime = DateTime.Now;
        private DateTime oldSendDateTime = DateTime.Now;
        /// <summary>
        /// Starts signalled. Each SendProcess task waits on it before running its step; the stop
        /// and failure paths Reset it so that queued tasks block, and an Update start Sets it again
        /// right after calling SendProcess.
        /// </summary>
        private ManualResetEvent manual = new ManualResetEvent(true);
        private RecordProcess.ClassSendAbstract classSendAbstract = null;
        /// <summary>
        /// Chosen from Cb_CertificateType in initialDiffTypeRec. It selects the certificate or
        /// program-file branches in SendProcess and in the reply handler.
        /// </summary>
        private RecordProcess.Common.RecordFileType recordFileType = RecordProcess.Common.RecordFileType.RecordFile;
        private RecordProcess.ClassSend classSend = null;
        /// <summary>
        /// Maps each step to the step that follows it in Enum.GetValues order, and maps the last
        /// step to itself. loadEnum fills it; every "advance to the next step" goes through it.
        /// </summary>
        private Dictionary<RecordProcess.Common.RecordFileState, RecordProcess.Common.RecordFileState> dicRECStep = new Dictionary<RecordProcess.Common.RecordFileState, RecordProcess.Common.RecordFileState>();
        /// <summary>
        /// Holds the ready-to-send frames that Provides.UFlash cut from the file, not lengths.
        /// Entry i is the i-th frame sent in the UPdateFlash step.
        /// </summary>
        private List<byte[]> FileLength = new List<byte[]>();
        /// <summary>
        /// Its keys are the frame indexes that SendProcess has already sent in this run. That lets
        /// each index go out from SendProcess only once; initialConfig clears it.
        /// </summary>
        private Dictionary<int, bool> dicSendRecordFileData = new Dictionary<int, bool>();
        /// <summary>
        /// The saved port rate, set by StopRecordFile. Update reopens the port at this rate before
        /// starting. During a restore, register 22 is written as "0" when this is 9600 and as "1"
        /// otherwise. It is zero until StopRecordFile has run.
        /// </summary>
        private int baud = 0;
        /// <summary>
        /// The poll limit compared with countProcessSearch in the register 31 progress check.
        /// initialConfig resets it to 50, and the progress branch raises it by one on each reply
        /// below 100.
        /// </summary>
        private int countProces = 50;
        /// <summary>
        /// Mirrors Cb_CertificateType. When it is set, the browse dialog offers only .pem files.
        /// </summary>
        private bool readFile = false;
        /// <summary>
        /// The 1-based entry chosen in comboBoxDeviceType, so 1 to 3. The certificate flow writes
        /// it to register 20001.
        /// </summary>
        private int selectIndex = 1;
        /// <summary>
        /// When true, the SetBaud step sends nothing. initialConfig clears it before each button
        /// action.
        /// </summary>
        private bool isSetSystemPrepare = false;
        /// <summary>
        /// Compared with Model.CommonHelper.KeyUI by the serial event handlers. Traffic is handled
        /// and logged only while that global key holds this value.
        /// </summary>
        public string thisKeyName = "UC_RecordFIle";
        /// <summary>
        /// Counts the register 31 reads made in the program-file ProcessSearch step of the current
        /// run.
        /// </summary>
        private int countProcessSearch = 0;
        /// <summary>
        /// False means initialDiffTypeRec must rebuild the type, frame builder, resolver and
        /// frames; it sets the flag to true once it has done so. button_Click passes the flag in,
        /// so a stop click with the flag still true skips the reload.
        /// </summary>
        private bool innitialType = false;
        /// <summary>
        /// Index of the next frame to send. Right after a send it already points one past the frame
        /// that went out, which is why the resend paths use FileDataCount - 1.
        /// </summary>
        private int FileDataCount = 0;
        /// <summary>
        /// The path picked in the browse dialog. It is used for the file read, the length, the CRC
        /// and the .bin/.hex choice; the text box is only checked for being non-empty.
        /// </summary>
        private string CertificateFilePath = "";
        /// <summary>
        /// Allows one CRC resend per run, triggered by reply code "03". initialConfig clears it.
        /// </summary>
        private bool IsCRCResendSuccess = false;
        /// <summary>
        /// False from the moment ResetBuad writes register 2 until that write's reply arrives. The
        /// reply then writes register 22 from baud and sets the flag back to true.
        /// </summary>
        private bool isReSetBaud = true;
        /// <summary>
        /// Counts serial-error retries in ProcessSearch. Two retries are allowed; the third error
        /// gives up and starts the restore.
        /// </summary>
        private int NumProcesSearch = 0;
        /// <summary>
        /// Besides the handlers, it is cleared by stop, by errors and by terminal replies, so that
        /// no further step is dispatched after them.
        /// </summary>
        public bool IsStopRead = false;
        /// <summary>
        /// Counts resends of the current frame and is reset when a new frame goes out. Mismatches 1
        /// through 6 each resend the frame; the 7th mismatch ends the run with a restore.
        /// </summary>
        public int IsResendData = 0;
        /// <summary>
        /// Set to true and passed to OnOpenOldVer when the old-version button is clicked.
        /// </summary>
        public bool OpenOldVer = true;

        public UC_UpdateProcess(Device Mdownloader)
        {
            // Wires the device's reply, error and raw-byte events to this control and builds the
            // downloader on the same device. The subscriptions are never removed; each handler
            // filters by thisKeyName instead.
            InitializeComponent();
            ShinebusDevice = Mdownloader;
            downloader = new Downloader(ShinebusDevice);
            classSend = new RecordProcess.ClassSend();
            this.Load += UC_BDCInfo_Load;
            downloader.OnReseiveModel += OnSingleData_OnResive;
            // The upload's answers (0x17) come back through the resolver of the file's kind, as
            // the model named "17" that the steps wait for.
            RecordProcess.Common.OnCMDEvent += model => OnSingleData_OnResive(downloader, new AllEvent.SendEventArgs(model));
            ShinebusDevice.OnReceivedError += OnSerialError;
            // Sets the shared serial helper's reply wait to 2000, in the helper's own units. The
            // setting stays on the device object after this control.
            ShinebusDevice.serialPortHelper.waiteTimeout = 2000;
            ShinebusDevice.serialPortHelper.OnShowSendByte += OnShowByte;
            ShinebusDevice.OnShowReceivedByte += OnShowReByte;
        }

        /// <summary>
        /// Example: for an enum declared A, B, C the table becomes A→B, B→C, C→C. The ContainsKey
        /// check keeps repeated Load events, and members that share a value, from throwing on Add.
        /// </summary>
        private void loadEnum()
        {
            Array values = Enum.GetValues(typeof(RecordProcess.Common.RecordFileState));
            // The name count equals the length of the values array, so the loop covers each entry
            // once.
            int count = Enum.GetNames(typeof(RecordProcess.Common.RecordFileState)).Count();
            for (int i = 0; i < count; i++)
            {
                var step = (RecordProcess.Common.RecordFileState)values.GetValue(i);
                if (dicRECStep.ContainsKey(step)) continue;
                // The last entry maps to itself, so advancing from the final step keeps it in
                // place and never reads past the end of the array.
                if (i == count - 1)
                    dicRECStep.Add(step, step);
                else
                    dicRECStep.Add(step, (RecordProcess.Common.RecordFileState)values.GetValue(i + 1));
            }
        }

        private void translate()
        {
            // Replaces the designer texts with the current language. The Update button's text is
            // later compared with the same Lang(U更新) lookup to tell a start click from a stop
            // click, so both must come from here.
            buttonBrowse.Text = PubLangSer.Lang(Langs.U浏览);
            buttonUpdate.Text = PubLangSer.Lang(Langs.U更新);
            lb_path.Text = PubLangSer.Lang(Langs.U路径);
            lb_RunStep.Text = PubLangSer.Lang(Langs.U运行步骤);
            lb_RunMessage.Text = PubLangSer.Lang(Langs.U运行报文);
            Cb_CertificateType.Text = PubLangSer.Lang(Langs.U证书类型);
            Cb_ResetBaud.Text = PubLangSer.Lang(Langs.U重置波特率);
            btn_OpenOldVer.Text = PubLangSer.Lang(Langs.U开启旧版本);
        }

        private void UC_BDCInfo_Load(object sender, EventArgs e)
        {
            try
            {
                // Drops any dispatch token left armed from before the control was shown.
                IsStopRead = false;
                this.textBoxFilePath.Text = CertificateFilePath;
                string[] filterStrArray = new string[]
                 {
                 "1" + ".Device Key",
                 "2" + ".Root certificate",
                 "3" + ".Device certificate"
                 };
                // Refills the three certificate kinds and selects the first one. That selection
                // fires comboBoxDeviceType_SelectedIndexChanged, which sets selectIndex to 1.
                comboBoxDeviceType.Items.Clear();
                comboBoxDeviceType.Items.AddRange(filterStrArray);
                comboBoxDeviceType.SelectedIndex = 0;
                translate();
                // Builds the step table the handlers advance through. It must exist before the
                // first reply arrives.
                loadEnum();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 初始化设置
        /// </summary>
        private void initialConfig()
        {
            // Resets the per-run counters and flags and clears the step log; browse runs this
            // twice. FileDataCount and the frames are reset separately, in initialDiffTypeRec.
            countProces = 50;
            lbResut.Text = "";
            IsStopRead = false;
            countProcessSearch = 0;
            isSetSystemPrepare = false;
            IsCRCResendSuccess = false;
            richTextBuffer.Clear();
            dicSendRecordFileData.Clear();
        }

        private void SendProcess()
        {
            // Dispatches the current step once. It does nothing unless IsStopRead is set, consumes
            // that token, and then starts a task that waits on manual, opens the port if needed
            // and sends the step's single request. Only the certificate WaitSystemPrepare step and
            // the end of UPdateFlash change recordStep here; every other step is advanced by the
            // reply handler, which then calls back into this method.
            try
            {
                if (IsStopRead)
                {
                    IsStopRead = false;
                    // The task runs off the UI thread, so waiting on manual and writing to the
                    // port do not freeze the form. ShowStatus marshals its text back to the UI
                    // thread.
                    Task.Factory.StartNew(() =>
                    {
                        // Blocks while manual is reset after a stop or a failure. The task then
                        // runs only once the next Update sets the event.
                        manual.WaitOne();
                        try
                        {
                            if (!ShinebusDevice.serialPortHelper.IsConnected) ShinebusDevice.serialPortHelper.openSerial();
                            switch (recordStep)
                            {
                                case RecordProcess.Common.RecordFileState.SetBaud:
                                    ShowStatus("初始化中...");
                                    ShowStatus("步骤1.设置波特率进行中...");
                                    // Writes "1" to register 2. Its "2" reply leads to a register
                                    // 22 write of "1", and that "22" reply switches the port to
                                    // 38400 and moves the step on.
                                    if (!isSetSystemPrepare) downloader.SetSingleData(Model.CommonHelper.Address, 2, 1, "1", isImmediateDelivery: false, 1, "ReadFoalt");
                                    break;
                                case RecordProcess.Common.RecordFileState.WaitSystemPrepare:
                                    ShowStatus("步骤2.等待系统就绪进行中...");
                                    // The certificate flow writes the chosen kind to register
                                    // 20001 and jumps straight to SendFileLength. The "20001"
                                    // reply advances only from SetBaud, so here it just dispatches
                                    // the new step.
                                    if (recordFileType == RecordProcess.Common.RecordFileType.RecordCertificateFile)
                                    {
                                        if (selectIndex != -1)
                                        {
                                            downloader.SetSingleData(Model.CommonHelper.Address, 20001, 1, selectIndex.ToString(), isImmediateDelivery: false, 1, "ReadFoalt");
                                            recordStep = RecordProcess.Common.RecordFileState.SendFileLength;
                                        }
                                    }
                                    else
                                    {
                                        // The program flow writes "1" to register 31 for a .bin
                                        // file and "16" for a .hex file; any other extension sends
                                        // nothing in this step. The "31" reply in this step
                                        // advances by the table.
                                        string fileExt = Path.GetExtension(CertificateFilePath);
                                        if (fileExt == ".bin")
                                        {
                                            downloader.SetSingleData(Model.CommonHelper.Address, 31, 1, "1", isImmediateDelivery: false, 1, "ReadFoalt");
                                        }
                                        else if (fileExt == ".hex")
                                        {
                                            downloader.SetSingleData(Model.CommonHelper.Address, 31, 1, "16", isImmediateDelivery: false, 1, "ReadFoalt");
                                        }
                                    }
                                    break;
                                case RecordProcess.Common.RecordFileState.SendFileLength:
                                    ShowStatus("步骤3.发送文件长度进行中...");
                                    var fileInfos = new FileInfo(CertificateFilePath);
                                    // Example: a 70000-byte file gives "00011170". A file longer
                                    // than int.MaxValue makes Convert.ToInt32 throw; the exception
                                    // is logged below and nothing is sent.
                                    var recordFileDataLength = Convert.ToInt32(fileInfos.Length).ToString("x8");
                                    ShinebusDevice.SendDataMethod(Provides.L(Model.CommonHelper.Address, recordFileDataLength), true);
                                    break;
                                case RecordProcess.Common.RecordFileState.SendFileCRCCheck:
                                    ShowStatus("步骤4.发送文件CRC校验进行中...");
                                    // The CRC text is padded with leading zeros to 8 characters; a
                                    // six-digit result gains two zeros.
                                    string crcCheck = CRC32.GetFileCRC32(CertificateFilePath).PadLeft(8, '0');
                                    ShinebusDevice.SendDataMethod(Provides.CRCCheck(Model.CommonHelper.Address, crcCheck), true);
                                    break;
                                case RecordProcess.Common.RecordFileState.EraserFlash:
                                    ShowStatus("步骤5.擦除外部Flash进行中...");
                                    ShinebusDevice.SendDataMethod(Provides.FEraser(Model.CommonHelper.Address), true);
                                    break;
                                case RecordProcess.Common.RecordFileState.UPdateFlash:
                                    // Sends one frame per dispatch. The reply handler compares the
                                    // frame index echoed back by the device, then calls back here
                                    // for the next frame. An empty frame list sends nothing in
                                    // this step.
                                    if (FileLength.Count > 0)
                                    {
                                        if (FileDataCount < FileLength.Count)
                                        {
                                            // Resends of a frame go out from the reply handler,
                                            // not from here, so this check keeps each index to a
                                            // single send from SendProcess.
                                            if (!dicSendRecordFileData.ContainsKey(FileDataCount))
                                            {
                                                IsResendData = 0;
                                                dicSendRecordFileData.Add(FileDataCount, false);
                                                ShinebusDevice.SendDataMethod(FileLength[FileDataCount], true);
                                                // Progress example: with FileDataCount 9 and 40
                                                // frames this shows " 10/40  25%", since 10/40
                                                // rounds to 0.25. It appears only when the step's
                                                // name is also the name of a Langs member.
                                                if (Enum.TryParse(Enum.GetName(typeof(RecordProcess.Common.RecordFileState), (int)recordStep), out Langs Dstr))
                                                    ShowStatus("   进度:" + string.Format(" {0}/{1}", FileDataCount + 1, FileLength.Count) + string.Format("  {0}%", Math.Round(((FileDataCount + 1) / double.Parse(FileLength.Count.ToString())), 4) * 100));
                                                FileDataCount++;
                                            }
                                        }
                                        else
                                        {
                                            // Once all frames are out, the certificate flow goes
                                            // to ProcessSearch and the program flow takes the next
                                            // step in the table. It then re-arms the token and
                                            // recurses, starting a new task for that step without
                                            // waiting for another reply.
                                            if (!IsStopRead)
                                            {
                                                if (recordFileType == RecordProcess.Common.RecordFileType.RecordCertificateFile)
                                                    recordStep = RecordProcess.Common.RecordFileState.ProcessSearch;
                                                else
                                                    recordStep = dicRECStep[recordStep];
                                                IsStopRead = true;
                                                SendProcess();
                                            }
                                        }
                                    }
                                    break;
                                case RecordProcess.Common.RecordFileState.SendOver:
                                    ShowStatus("步骤7.发送结束命令进行中...");
                                    // Builds the end frame with a null payload.
                                    ShinebusDevice.SendDataMethod(Provides.W(Model.CommonHelper.Address, null), true);
                                    break;
                                case RecordProcess.Common.RecordFileState.ProcessSearch:
                                    // The certificate flow sends a check frame once; its "05"
                                    // answer leads to ResetBaud. The program flow reads register
                                    // 31 with function 3 and counts the poll. The reply handler
                                    // re-dispatches this step after 2 s until progress reaches 100
                                    // or a fault value.
                                    if (recordFileType == RecordProcess.Common.RecordFileType.RecordCertificateFile)
                                    {
                                        ShowStatus("步骤8.检查命令进行中...");
                                        ShinebusDevice.SendDataMethod(Provides.S(Model.CommonHelper.Address), true);
                                    }
                                    else
                                    {
                                        downloader.ReadSingleRegisterData(3, Model.CommonHelper.Address, 31, 1, isImmediateDelivery: true, ReadType.Secrecy);
                                        countProcessSearch += 1;
                                    }
                                    break;
                                case RecordProcess.Common.RecordFileState.WaitFini:
                                    ShowStatus("步骤9.等待结束进行中...");
                                    // Writes "0" to register 2. The "2" reply in this step
                                    // advances by the table.
                                    downloader.SetSingleData(Model.CommonHelper.Address, 2, 1, "0", isImmediateDelivery: false, 1, "ReadFoalt");
                                    break;
                                case RecordProcess.Common.RecordFileState.ResetBaud:
                                    // Disarms the token and starts the baud restore. The run ends
                                    // with the replies that the restore produces.
                                    IsStopRead = false;
                                    ShowStatus("步骤10.重置波特率进行中...");
                                    ResetBuad();
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            DuiHelperLog.WriteErrorLog(ex);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="innitial"></param>
        private void initialDiffTypeRec(bool innitial)
        {
            // With false, rebuilds everything that depends on the certificate checkbox: the file
            // kind, the frame builder, the reply resolver and, when the path box is not empty, the
            // frames read from CertificateFilePath. With true it only stores the flag. Any error
            // is logged and leaves innitialType false, so the next call tries again.
            try
            {
                innitialType = innitial;
                if (!innitial)
                {
                    if (Cb_CertificateType.Checked)
                        recordFileType = RecordProcess.Common.RecordFileType.RecordCertificateFile;
                    else
                        recordFileType = RecordProcess.Common.RecordFileType.RecordFile;

                    classSendAbstract = classSend.GetClassSendAbstract(recordFileType);
                    Provides = classSendAbstract.SendParament(recordFileType);
                    downloader.OnReceivedRecfile = new RecordProcess.ClassResolve().GetClassResolveAbstract(recordFileType).Resolve;
                    ShinebusDevice.reSingleOrMore = true;
                    // Restarts the frame upload at the first frame.
                    FileDataCount = 0;
                    if (textBoxFilePath.Text.Trim() != "")
                    {
                        bool readSuccess = false;
                        // Reads the whole file into one buffer. FileShare.Read lets other readers
                        // open the file at the same time.
                        using (FileStream fs = new FileStream(CertificateFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            long fsLen = fs.Length;
                            byte[] heByte = new byte[fsLen];
                            fs.Read(heByte, 0, heByte.Length);
                            if (heByte != null) readSuccess = true;
                            if (readSuccess)
                            {
                                ShowStatus("初始化成功（读取文件成功）!");
                                // Replaces the frame list with the file's bytes cut into frames
                                // for the current device address.
                                FileLength = Provides.UFlash(Model.CommonHelper.Address, heByte, CertificateFilePath, true);
                            }
                        }
                    }
                    innitialType = true;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Handles a failed read reported by the device. It acts only for this UI, and only when
        /// the step's name is also a Langs member. It shows the text after the first full-width
        /// colon; a message without one throws on the index, the catch logs it, and nothing else
        /// happens. Only messages that contain the character '7' go further.
        /// </summary>
        private void OnSerialError(string obj)
        {
            try
            {
                if (Model.CommonHelper.KeyUI == thisKeyName)
                {
                    if (Enum.TryParse(Enum.GetName(typeof(RecordProcess.Common.RecordFileState), (int)recordStep), out Langs Dstr))
                    {
                        // Disarms the token, so a later reply is handled rather than dropped.
                        IsStopRead = false;
                        HelpAction.OnAfterString?.Invoke(PubLangSer.Lang(Langs.U读取失败) + "!");
                        ShowStatus("重发中..." + obj.Split('：')[1]);
                        if (obj.Contains('7'))
                        {
                            // In ProcessSearch the step is re-dispatched while NumProcesSearch
                            // goes 0→1→2. Any other step, or the third error, reports the step as
                            // failed and starts the restore.
                            if (recordStep == RecordProcess.Common.RecordFileState.ProcessSearch && NumProcesSearch < 2)
                            {
                                NumProcesSearch += 1;
                                IsStopRead = true;
                                SendProcess();
                            }
                            else
                            {
                                NumProcesSearch = 0;
                                ShowStatus(PubLangSer.Lang(Dstr) + "失败!");
                                ResetBuad();
                                // ResetBuad's task sleeps 1.5 s before it writes, so the step is
                                // already ResetBaud when the restore's replies arrive.
                                recordStep = RecordProcess.Common.RecordFileState.ResetBaud;
                                return;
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
        private void OnSingleData_OnResive(object sender, AllEvent.SendEventArgs e)
        {
            // The central reply handler for register replies and upload answers. Replies named
            // "97", "A1" or "a1" only clear IsStopRead. Any other reply is handled by name and
            // step, unless a dispatch is already armed; the handler then arms the token and calls
            // SendProcess. Branches that end in return leave the next step to a later reply.
            try
            {
                if (Model.CommonHelper.KeyUI == thisKeyName)
                {
                    try
                    {
                        string uniqueCode = "";
                        HelpAction.OnAfterString?.Invoke(PubLangSer.Lang(Langs.U读取成功) + "!");
                        if (e.Sender.Name == "97" || e.Sender.Name == "A1" || e.Sender.Name == "a1")
                        {
                            IsStopRead = false;
                            return;
                        }
                        if (IsStopRead) return;
                        switch (e.Sender.Name)
                        {
                            case "22":
                                // The status text reports a value of 1 in register 22 as 38400
                                // baud and 0 as 9600.
                                if (int.TryParse(e.Sender.Content, out int result_3))
                                {
                                    if (result_3 == 1)
                                        ShowStatus($"设置22寄存器({result_3})成功, 当前程序波特率为38400");
                                    else if (result_3 == 0)
                                        ShowStatus($"设置22寄存器({result_3})成功, 当前程序波特率为9600");
                                }
                                // In SetBaud the handler closes the port, reopens the same port at
                                // 38400 8N1, waits 1 s, and moves to WaitSystemPrepare, which is
                                // dispatched at the end. In any other step this reply finishes a
                                // restore; its status text makes ShowStatus reset the Update
                                // button.
                                if (recordStep == RecordProcess.Common.RecordFileState.SetBaud)
                                {
                                    if (ShinebusDevice.serialPortHelper.IsConnected) ShinebusDevice.serialPortHelper.closeSerial();
                                    ShowStatus("关闭串口成功!");
                                    ShinebusDevice.serialPortHelper.ConfigSerialPort(downloader.deviceShinebus.serialPortHelper.Port, 38400, 8, StopBits.One, Parity.None);
                                    ShowStatus(" 当前程序波特率为38400");
                                    ShinebusDevice.serialPortHelper.openSerial();
                                    ShowStatus("打开串口成功!");
                                    Thread.Sleep(1000);
                                    recordStep = RecordProcess.Common.RecordFileState.WaitSystemPrepare;
                                }
                                else
                                {
                                    ShowStatus("重置波特率成功!");
                                    IsStopRead = false;
                                    return;
                                }
                                break;
                            case "31":
                                // Progress trace: 37 sleeps 2 s and polls again; 100 reports
                                // success and goes to ResetBaud; anything above 100, such as 130,
                                // is shown as a fault code and also goes to ResetBaud.
                                if (recordStep == RecordProcess.Common.RecordFileState.ProcessSearch)
                                {
                                    if (int.TryParse(e.Sender.Content, out int result_2))
                                    {
                                        if (result_2 <= 100)
                                        {
                                            if (result_2 == 100)
                                            {
                                                ShowStatus($"进度为{result_2}%");
                                                ShowStatus("MCU烧录成功!");
                                                recordStep = RecordProcess.Common.RecordFileState.ResetBaud;
                                            }
                                            else
                                            {
                                                // countProces starts at 50 and rises by one with
                                                // each reply below 100, while countProcessSearch
                                                // rises by one with each poll that SendProcess
                                                // sends.
                                                if (countProcessSearch <= countProces)
                                                {
                                                    if (countProces >= 50) countProces += 1;
                                                    ShowStatus($"进度查询进行中.....进度为{result_2}%");
                                                    ShowStatus($"进度查询No.{countProcessSearch}次,等待2s中....");
                                                    // Blocks this receive callback for 2 s, which spaces
                                                    // out the progress polls.
                                                    Thread.Sleep(2000);
                                                }
                                                else
                                                    recordStep = RecordProcess.Common.RecordFileState.WaitFini;
                                            }
                                        }
                                        else
                                        {
                                            ShowStatus("失败！故障码：" + result_2.ToString());
                                            recordStep = RecordProcess.Common.RecordFileState.ResetBaud;
                                        }
                                    }
                                }
                                else if (recordStep == RecordProcess.Common.RecordFileState.WaitSystemPrepare)
                                {
                                    ShowStatus("等待系统就绪，发送文件类型(bin/hex)成功!");
                                    recordStep = dicRECStep[recordStep];
                                }
                                break;
                            case "2":
                                if (recordStep == RecordProcess.Common.RecordFileState.WaitFini)
                                {
                                    ShowStatus("等待结束下发成功!");
                                    recordStep = dicRECStep[recordStep];
                                }
                                else
                                {
                                    // Register 2 replied in any step other than WaitFini. During a
                                    // restore, register 22 is written from baud (9600 gives "0",
                                    // any other rate gives "1"); in SetBaud it is written as "1".
                                    // Nothing is dispatched: the register 22 reply continues the
                                    // run.
                                    ShowStatus("发送命令保存指令成功!");
                                    if (!isReSetBaud)
                                    {
                                        if (baud == 9600)
                                            downloader.SetSingleData(Model.CommonHelper.Address, 22, 1, "0", isImmediateDelivery: false, 1, "ReadFoalt");
                                        else
                                            downloader.SetSingleData(Model.CommonHelper.Address, 22, 1, "1", isImmediateDelivery: false, 1, "ReadFoalt");
                                        isReSetBaud = true;
                                    }
                                    else
                                    {
                                        if (recordStep == RecordProcess.Common.RecordFileState.SetBaud)
                                            downloader.SetSingleData(Model.CommonHelper.Address, 22, 1, "1", isImmediateDelivery: false, 1, "ReadFoalt");
                                    }
                                    IsStopRead = false;
                                    return;
                                }
                                break;
                            case "17":
                            case "21":
                            case "97":
                                byte[] bytes = e.Sender.ByteContent;
                                // Upload answers are handled only when they are exactly 9 bytes
                                // long; any other answer skips straight to dispatching the current
                                // step again.
                                if (bytes != null && bytes.Length == 9)
                                {
                                    try
                                    {
                                        // The 9 bytes give 18 hex characters. resultValue is the
                                        // third byte, and byteToInt reads the sixth and seventh
                                        // bytes big-endian; for example 0x01 0x2C gives 300, which
                                        // matches when FileDataCount is 301.
                                        uniqueCode = HelperConvert.BytesToHexStringSplitByChar(bytes, "");
                                        string resultValue = uniqueCode.Substring(4, 2);

                                        if (recordFileType == RecordProcess.Common.RecordFileType.RecordCertificateFile)
                                        {
                                            // For certificates, "05" answers the check frame and
                                            // ends in ResetBaud, and "04" acknowledges a frame by
                                            // its index.
                                            switch (resultValue)
                                            {
                                                case "05":
                                                    ShowStatus("发送检查命令成功!");
                                                    recordStep = RecordProcess.Common.RecordFileState.ResetBaud;
                                                    break;
                                                case "04":
                                                    var byteToInt = Convert.ToInt32(uniqueCode.Substring(10, 2), 16) * 256 + Convert.ToInt32(uniqueCode.Substring(12, 2), 16);
                                                    // FileDataCount has already moved past the sent
                                                    // frame. On a mismatch, FileLength[FileDataCount - 1],
                                                    // the last frame sent, is therefore resent.
                                                    if (FileDataCount != byteToInt + 1)
                                                    {
                                                        IsStopRead = false;
                                                        IsResendData += 1;
                                                        // A mismatch resends the last frame after 200 ms, up
                                                        // to six times. The seventh mismatch goes to
                                                        // ResetBaud, resets manual and starts the restore.
                                                        if (IsResendData < 7)
                                                        {
                                                            ShowStatus("   重发中,进度:" + string.Format(" {0}/{1}", FileDataCount + 1, FileLength.Count) + string.Format("  {0}%", Math.Round(((FileDataCount + 1) / double.Parse(FileLength.Count.ToString())), 4) * 100));
                                                            Thread.Sleep(200);
                                                            ShinebusDevice.SendDataMethod(FileLength[FileDataCount - 1], true);
                                                        }
                                                        else
                                                        {
                                                            recordStep = RecordProcess.Common.RecordFileState.ResetBaud;
                                                            IsStopRead = false;
                                                            // Blocks any SendProcess task still waiting. The
                                                            // restore is unaffected, because ResetBuad does not
                                                            // wait on manual.
                                                            manual.Reset();
                                                            ResetBuad();
                                                            ShowStatus("烧录失败!");
                                                        }
                                                        return;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            uniqueCode = HelperConvert.BytesToHexStringSplitByChar(bytes, "");
                                            switch (resultValue)
                                            {
                                                // For program files, "03" triggers one CRC resend,
                                                // and a second "03" is reported and then advances
                                                // below. "05" acknowledges a frame like the
                                                // certificate "04", but resends without the pause.
                                                // "06" confirms the end command and waits 5 s before
                                                // the next step.
                                                case "03":
                                                    if (!IsCRCResendSuccess)
                                                    {
                                                        ShowStatus("重发CRC校验中......");
                                                        string crcCheck = CRC32.GetFileCRC32(CertificateFilePath).PadLeft(8, '0');
                                                        ShinebusDevice.SendDataMethod(Provides.CRCCheck(Model.CommonHelper.Address, crcCheck), true);
                                                        IsCRCResendSuccess = true;
                                                        return;
                                                    }
                                                    ShowStatus("重发CRC校验成功!");
                                                    break;
                                                case "05":
                                                    var byteToInt = Convert.ToInt32(uniqueCode.Substring(10, 2), 16) * 256 + Convert.ToInt32(uniqueCode.Substring(12, 2), 16);
                                                    if (FileDataCount != byteToInt + 1)
                                                    {
                                                        IsStopRead = false;
                                                        IsResendData += 1;
                                                        if (IsResendData < 7)
                                                        {
                                                            ShowStatus("   重发进度:" + string.Format(" {0}/{1}", FileDataCount + 1, FileLength.Count) + string.Format("  {0}%", Math.Round(((FileDataCount + 1) / double.Parse(FileLength.Count.ToString())), 4) * 100));
                                                            ShinebusDevice.SendDataMethod(FileLength[FileDataCount - 1], true);
                                                        }
                                                        else
                                                        {
                                                            recordStep = RecordProcess.Common.RecordFileState.ResetBaud;
                                                            manual.Reset();
                                                            ResetBuad();
                                                            ShowStatus("烧录失败!");
                                                        }
                                                        return;
                                                    }
                                                    break;
                                                case "06":
                                                    ShowStatus("发送结束命令已成功!");
                                                    ShowStatus("等待5秒中");
                                                    Thread.Sleep(5000);
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        // Unless the step is ProcessSearch, the handler reports
                                        // the step as successful, except during UPdateFlash. It
                                        // then advances by the table, except during UPdateFlash
                                        // and ResetBaud. Frame acknowledgements therefore keep the
                                        // step, and SendProcess sends the next frame.
                                        if (Enum.TryParse(Enum.GetName(typeof(RecordProcess.Common.RecordFileState), (int)recordStep), out Langs textLang))
                                        {
                                            if (e.Sender.Name != "97")
                                            {
                                                if (recordStep != RecordProcess.Common.RecordFileState.ProcessSearch)
                                                {
                                                    if (recordStep != RecordProcess.Common.RecordFileState.UPdateFlash)
                                                        ShowStatus(PubLangSer.Lang(textLang) + "成功!");
                                                    if (recordStep != RecordProcess.Common.RecordFileState.UPdateFlash
                                                        && recordStep != RecordProcess.Common.RecordFileState.ResetBaud
                                                        )
                                                    {
                                                        if (recordFileType == RecordProcess.Common.RecordFileType.RecordCertificateFile && recordStep == RecordProcess.Common.RecordFileState.ProcessSearch)
                                                            recordStep = RecordProcess.Common.RecordFileState.SetBaud;
                                                        else
                                                            recordStep = dicRECStep[recordStep];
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
                                break;
                            case "20001":
                                // Advances only from SetBaud. In the certificate flow the step has
                                // already moved to SendFileLength, so this reply just dispatches
                                // that step.
                                if (recordStep == RecordProcess.Common.RecordFileState.SetBaud)
                                    recordStep = dicRECStep[recordStep];
                                break;
                        }
                        // Arms the token and dispatches whatever step the branches above left in
                        // recordStep.
                        IsStopRead = true;
                        SendProcess();
                    }
                    catch (Exception ex)
                    {
                        DuiHelperLog.WriteErrorLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        private void checkBoxVisibleControl_CheckedChanged_1(object sender, EventArgs e)
        {
            // The Tag set in the designer picks the action: "Message" switches row 3 (the frame
            // log) between 50% and 0 px, and "Speed" shows or hides the speed labels. A sender
            // without a Tag would throw here.
            var checkbox = sender as CheckBox;
            var tag = checkbox.Tag.ToString();
            if (tag == "Message")
            {
                if (((CheckBox)sender).Checked)
                {
                    tableLayoutPanel1.RowStyles[3].SizeType = SizeType.Percent;
                    tableLayoutPanel1.RowStyles[3].Height = 50;
                }
                else
                {
                    tableLayoutPanel1.RowStyles[3].SizeType = SizeType.Absolute;
                    tableLayoutPanel1.RowStyles[3].Height = 0;
                }
            }
            else
            {
                if (tag == "Speed")
                {
                    if (((CheckBox)sender).Checked)
                        panel3.Visible = true;
                    else
                        panel3.Visible = false;
                }
            }

        }

        private void btn_OpenOldVer_Click(object sender, EventArgs e)
        {
            // Notifies the owner with true and then closes the shared port if it is open.
            OpenOldVer = true;
            OnOpenOldVer.Invoke(OpenOldVer);
            if (ShinebusDevice.serialPortHelper.IsConnected) ShinebusDevice.serialPortHelper.closeSerial();
        }

        /// <summary>
        /// 重置波特率
        /// </summary>
        private void ResetBuad()
        {
            // Restores the device's baud setting on a background task. After 1.5 s it clears
            // isReSetBaud, opens the port and writes "1" to register 2; the "2" reply then writes
            // register 22 from baud, and the "22" reply reports that the restore finished.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ShowStatus("重置波特率中...");
                    Thread.Sleep(1500);
                    isReSetBaud = false;
                    if (!ShinebusDevice.serialPortHelper.IsConnected) ShinebusDevice.serialPortHelper.openSerial();
                    downloader.SetSingleData(Model.CommonHelper.Address, 2, 1, "1", isImmediateDelivery: false, 1, "ReadFoalt");
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            });
        }

        private void button_Click(object sender, EventArgs e)
        {
            try
            {
                // Both buttons start from SetBaud with cleared run state, and the branch below may
                // override the step. Afterwards, initialDiffTypeRec reloads the frames when
                // innitialType is false.
                recordStep = RecordProcess.Common.RecordFileState.SetBaud;
                var button = sender as Button;
                initialConfig();
                switch (button.Name)
                {
                    case "buttonBrowse":
                        // Browsing restores the baud setting, parks the step at ResetBaud, clears
                        // the run state again and forces the frames to reload for the new file.
                        ResetBuad();
                        recordStep = RecordProcess.Common.RecordFileState.ResetBaud;
                        initialConfig();
                        innitialType = false;
                        OpenFileDialog dialog = new OpenFileDialog();
                        // Offers .hex, .bin and .mot files, or only .pem files when the
                        // certificate box is checked.
                        dialog.Filter = "hex文件|*.hex|bin文件|*.bin|mot文件|*.mot";
                        dialog.FileName = "hex文件";
                        if (readFile)
                        {
                            dialog.Filter = "pem文件|*.pem";
                            dialog.FileName = "pem文件";
                        }
                        dialog.Title = "选择要发送的文件...";
                        dialog.ShowDialog();
                        // The chosen name is stored both as the upload path and in the text box.
                        CertificateFilePath = dialog.FileName;
                        this.textBoxFilePath.Text = CertificateFilePath;
                        break;
                    case "buttonUpdate":
                        // Only checks that the box is non-empty; the file itself is read from
                        // CertificateFilePath.
                        if (!string.IsNullOrEmpty(this.textBoxFilePath.Text))
                        {
                            ShinebusDevice.serialPortHelper.closeSerial();
                            // The button's text decides the action: the Update text starts a run,
                            // and any other text stops it.
                            if (buttonUpdate.Text == PubLangSer.Lang(Langs.U更新))
                            {
                                ShowStatus("重置波特率中,请稍后...");
                                // Reopens the port at the saved rate (8N1), so the run starts at
                                // the rate stored by StopRecordFile; SetBaud later moves both
                                // sides to 38400.
                                ShinebusDevice.serialPortHelper.ConfigSerialPort(downloader.deviceShinebus.serialPortHelper.Port, baud, 8, StopBits.One, Parity.None);
                                System.Threading.Thread.Sleep(1000);
                                innitialType = false;
                                if (!ShinebusDevice.serialPortHelper.IsConnected)
                                    ShinebusDevice.serialPortHelper.openSerial();

                                if (ShinebusDevice.serialPortHelper.IsConnected)
                                {
                                    // Arms the token, switches the label to the exit text, starts
                                    // the SetBaud task and then releases manual. The frames are
                                    // built after the switch, by initialDiffTypeRec; SetBaud does
                                    // not use them.
                                    IsStopRead = true;
                                    button.Text = PubLangSer.Lang(Langs.U退出);
                                    SendProcess();
                                    manual.Set();
                                }
                                else
                                    ShowStatus("串口打开不成功!");
                            }
                            else
                            {
                                // Stopping parks the step at ResetBaud, disarms the token, blocks
                                // pending tasks, restores the label and starts the baud restore.
                                recordStep = RecordProcess.Common.RecordFileState.ResetBaud;
                                IsStopRead = false;
                                manual.Reset();
                                button.Text = PubLangSer.Lang(Langs.U更新);
                                ResetBuad();
                            }
                        }
                        else
                            ShowStatus("请输入正确路径!", false);
                        break;
                }
                // After a start or a browse, the flag is false, so the file kind and frames are
                // rebuilt here.
                initialDiffTypeRec(innitialType);

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        private void checkBoxResetBaud_CheckedChanged(object sender, EventArgs e)
        {
            // Acts as a one-shot button: it starts the restore and unchecks itself. Unchecking
            // fires this handler again, with Checked false, which does nothing.
            if (Cb_ResetBaud.Checked)
            {
                ResetBuad();
                IsStopRead = false;
                Cb_ResetBaud.Checked = false;
            }
        }

        public static void UpdateUI(Control control, Action action)
        {
            // Runs the action synchronously on the control's UI thread through Invoke, so a
            // worker-thread caller waits until the UI has run it. If the control is null or its
            // handle has not been created, the action is dropped.
            if (control != null && control.IsHandleCreated)
            {
                if (control.InvokeRequired)
                {
                    while (!control.IsHandleCreated)
                    {
                        if (control.Disposing || control.IsDisposed) return;
                    }
                    control.Invoke(action);
                }
                else
                {
                    control.Invoke(action);
                }
            }
        }
        /// <summary>
        /// 展示日志信息
        /// </summary>
        /// <param name="str"></param>
        /// <param name="color"></param>
        private void ShowStatus(string str, bool color = true)
        {
            // Prefixes the text with a millisecond timestamp and appends it to the step log, in
            // red when color is false. Texts for success, restore done or a fault code reset the
            // Update button; success and fault texts are also shown in lbResut.
            UpdateUI(this, () =>
            {
                if (!color)
                    richTextBuffer.AppendTextColorFont("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + str, Color.Red, Font = new Font("微软雅黑", 9f), true);
                else
                    richTextBuffer.AppendTextColorFont("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + str, Color.Black, Font = new Font("微软雅黑", 9f), true);
                if (str.Contains("MCU烧录成功!") || str.Contains("重置波特率成功!") || str.Contains("失败！故障码"))
                {
                    buttonUpdate.Text = PubLangSer.Lang(Langs.U更新);
                    if (str.Contains("MCU烧录成功!") || str.Contains("失败！故障码"))
                        lbResut.Text = str;
                }

                lbResut.ForeColor = Color.Red;
            });
        }
        /// <summary>
        /// 显示字节流信息
        /// </summary>
        /// <param name="strSend"></param>
        /// <param name="str"></param>
        /// <param name="color"></param>
        private void ShowDataByte(string strSend, byte[] str, bool color = true)
        {
            try
            {
                // A label containing "下行" marks an outgoing frame: the handler shows the time
                // since the previous send. Otherwise it shows the time since the previous reply
                // and the gap since the last send, which it appends to the line; a send at .100
                // and a reply at .145 give "[45ms]". Incoming frames are written in blue.
                UpdateUI(this, () =>
                {
                    string ss = HelperConvert.BytesToHexStringSplitByChar(str, " ");
                    TimeSpan ts;
                    DateTime nowTime = DateTime.Now;
                    if (strSend.Contains("下行"))
                    {
                        ts = nowTime - oldSendDateTime;
                        oldSendDateTime = nowTime;
                        lb_SendSpeed.Text = " 发送速度：" + ts.TotalMilliseconds.ToString() + "ms";
                    }
                    else
                    {
                        ts = nowTime - oldReceivedDateTime;
                        oldReceivedDateTime = nowTime;
                        lb_ReceivedSpeed.Text = " 接收速度：" + ts.TotalMilliseconds.ToString() + "ms";
                        var ts1 = oldReceivedDateTime - oldSendDateTime;
                        lb_totalSpeed.Text = "速度：" + ts1.TotalMilliseconds.ToString() + "ms";
                        strSend += string.Format(" [{0}ms]  ", ts1.TotalMilliseconds);
                    }
                    if (!color)
                        rtbRunByte.AppendTextColorFont(strSend + ss, Color.Blue, Font = new Font("微软雅黑", 9f), true);
                    else
                        rtbRunByte.AppendTextColorFont(strSend + ss, Color.Black, Font = new Font("微软雅黑", 9f), true);
                });
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        private void OnShowByte(byte[] obj)
        {
            // Outgoing frames are logged in black, only while this UI is active.
            if (Model.CommonHelper.KeyUI == thisKeyName)
                ShowDataByte($"[{DateTime.Now.ToString("HH:mm:ss:fff")}] 下行报文:", obj);
        }
        private void OnShowReByte(byte[] obj)
        {
            // Incoming frames are logged with the port's current rate in the label, so the switch
            // to 38400 shows in the log.
            if (Model.CommonHelper.KeyUI == thisKeyName)
                ShowDataByte($"[{DateTime.Now.ToString("HH:mm:ss:fff")}] {downloader.deviceShinebus.serialPortHelper.BoudRate}上行报文:", obj, false);
        }
        private void checkBoxCertificateType_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the box for the dialog filter and immediately rebuilds the file kind and
            // frames for the current path.
            readFile = Cb_CertificateType.Checked;
            initialDiffTypeRec(false);
        }

        private void comboBoxDeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the selection as a 1-based number. A cleared selection (-1) keeps the
            // previous value.
            if (comboBoxDeviceType.SelectedIndex != -1)
                selectIndex = comboBoxDeviceType.SelectedIndex + 1;
        }

        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var sele = sender as ToolStripMenuItem;
            // Each menu item is told apart by its designer Name.
            if (sele.Name == "tSMIClear1")
                richTextBuffer.Clear();
            else if (sele.Name == "tSMIClear2")
                rtbRunByte.Clear();
            else if (sele.Name == "tsmiExportStep")
            {
                // The file name uses a 12-hour clock ("hh"), so morning and evening exports at the
                // same clock time share a name.
                string DateTimeNow = DateTime.Now.ToString("yyyy-MM-dd-hhmmss");
                SaveFileDialog fileDialog = new SaveFileDialog()
                {
                    Filter = "文本文件(*.txt)|*.txt", //设置文件类型
                    FileName = "烧录流程_" + DateTimeNow + ".txt", //设置默认文件名
                    FilterIndex = 0, //设置默认格式（可以不设）
                    RestoreDirectory = true, //记忆本次打开的路径
                    CreatePrompt = false,
                    Title = "保存为txt文件"
                };
                // Saves the step log followed by the frame log, only after OK and only when at
                // least one of them has text.
                if (fileDialog.ShowDialog() == DialogResult.OK)
                    if (richTextBuffer.Text.Count() > 0 || rtbRunByte.Text.Count() > 0)
                        if (DuiHelperFile.SaveFile(richTextBuffer.Text + rtbRunByte.Text, fileDialog.FileName))
                            ShowStatus("导出烧录流程成功!");
            }
        }

        public void StopRecordFile()
        {
            // Resets the control from outside. It clears both logs and the path, disarms dispatch,
            // blocks pending tasks and restores the Update label. Unchecking a checked certificate
            // box fires its handler, which rebuilds with the empty path, so no file is read. The
            // current global rate is kept in baud for the next Update and for later restores.
            richTextBuffer.Clear();
            rtbRunByte.Clear();
            IsStopRead = false;
            manual.Reset();
            textBoxFilePath.Text = "";
            Cb_CertificateType.Checked = false;
            buttonUpdate.Text = PubLangSer.Lang(Langs.U更新);
            baud = Model.CommonHelper.BoudRate;
        }

    }
}
