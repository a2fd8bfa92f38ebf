/*
 * Reads a device's history fault list and shows it as a paged, checkable grid, then reads the
 * detail records of checked faults and exports them to CSV. The list button asks for register 0;
 * Downloader_OnResive takes the count reply, builds one FaultCodeModel per fault and asks for 125
 * registers from address 1, whose reply goes through ResolveParaData into dataResolveInt and fills
 * each fault's Content. The selected-read branch writes a fault number to register 200, rebuilds
 * dicData as eight template copies keyed 1000 to 1875, and requests those eight blocks;
 * dataResolveInt decodes each block into its own copy, and the 1875 block snapshots dicData into
 * ListDic. Export turns every ListDic snapshot into CSV rows. faultCodeModels, dicData and ListDic
 * are written from worker tasks and read on the UI thread.
 */
using DuiHelpers;
using Obvalio.Component.Cls;
using Obvalio.Component.UC;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using ShineBus.Common;
using AllEvent = ShineBus.Common.AllEvent;
using ShineBus.ConvertHelper;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.WinHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public partial class UC_FaultRecord : UserControl
    {
        /// <summary>
        /// Backing field for ResultString; the handlers below write lb_result.Text directly, so
        /// this field only holds values set through the property.
        /// </summary>
        string resultString;
        public string ResultString
        {
            get
            {
                return resultString;
            }
            set
            {
                resultString = value;
                // Touches a control, so the setter must run on the UI thread.
                lb_result.Text = value;
            }
        }


        /// <summary>
        /// One entry per history fault, Address 1..N; filled by the count reply, given Content by
        /// the block at address 1, and read by the pager callbacks, the select buttons and the
        /// cell-click handler.
        /// </summary>
        List<FaultCodeModel> faultCodeModels = new List<FaultCodeModel>();

        /// <summary>
        /// Detail blocks of the fault being read: key is the block's start register (1000, 1125,
        /// ... 1875), value is that block's own copy of the template whose Content fields
        /// dataResolveInt fills.
        /// </summary>
        Dictionary<short, List<DataFaultCode>> dicData = new Dictionary<short, List<DataFaultCode>>();

        /// <summary>
        /// Snapshots of dicData, one per fault read, keyed by a millisecond timestamp; export walks
        /// all of them and clears them on success.
        /// </summary>
        Dictionary<string, Dictionary<short, List<DataFaultCode>>> ListDic = new Dictionary<string, Dictionary<short, List<DataFaultCode>>>();
        /// <summary>
        /// Field template loaded from the Excel file: per row a byte offset (Add), a byte Count or
        /// bit number, a ReadType name, Ratio, Offset, Unit and an optional data-source name.
        /// </summary>
        List<DataFaultCode> lstRTUModel = new List<DataFaultCode>();
        Device ShinebusDevice = null;
      
        /// <summary>
        /// Set by TryParse on the count reply; the worker loop reads this field for its upper
        /// bound.
        /// </summary>
        int countFaultCode = 0;
        /// <summary>
        /// Compared with PubBDC.KeyUI so replies are decoded only while this control is the active
        /// page.
        /// </summary>
        string thisKeyName = "UC_FaultRecord";
        Downloader downloader = null;

        /// <summary>
        /// Wraps the given Device in a new Downloader and subscribes to its list reply, its model
        /// reply and the device's serial errors; the grid itself is built later, in Load.
        /// </summary>
        public UC_FaultRecord(Device ShineBusDownload)
        {
            InitializeComponent();
            this.Load += UC_FaultRecord_Load;
            downloader = new Downloader(ShineBusDownload);
            ShinebusDevice = ShineBusDownload;
            //订阅事件
            downloader.OnReceivedLst += ResolveParaData;
            downloader.OnReseiveModel += Downloader_OnResive;
            ShinebusDevice.OnSerialError += Downloader_OnSerialError;
        }

        private void UC_FaultRecord_Load(object sender, EventArgs e)
        {

            // Runs when the control first loads, so the Excel template and the grid columns exist
            // before any button can start a read.
            InnitialUI();

        }


        #region 方法函数
        /// <summary>
        ///  初始化界面
        /// </summary>
        private void InnitialUI()
        {
            // Path is relative to the executable's folder; the file's rows become lstRTUModel
            // below.
            string path = Application.StartupPath + "/Config/DataFaultCode.xlsx";
            var modelDt = HelperCommon.ReadFromExcel(path);
            var dgvCellStyle = new DataGridViewCellStyle();
            // Converts each Excel row to a DataFaultCode; this list is copied, never changed, when
            // a fault's blocks are set up.
            lstRTUModel = ConvertHelper.HelperConvert.DataTableToList<DataFaultCode>(modelDt);

           
            dgvCellStyle.Format = "f3";
            
            ControlCmdData.LoadSetting();
            dgvCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            uC_Page1.GetDataGridView.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            uC_Page1.FirstChangePageCount(4);
            // The three columns bind by DataPropertyName to the DataTable built from
            // FaultCodeModel; only the third (index 2, Select) is editable, and
            // GetDataGridView_CellClick relies on that index, so the Add order matters.
            uC_Page1.GetDataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "历史故障", DataPropertyName = "FaultCodeName", Name = "FaultCodeName", ReadOnly = true });
            uC_Page1.GetDataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "故障内容", DataPropertyName = "Content", Name = "Content", ReadOnly = true });
            uC_Page1.GetDataGridView.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "勾选栏", DataPropertyName = "Select", Name = "Select" });

            uC_Page1.GetDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // The pager pulls its rows and its total through these two callbacks, both reading
            // faultCodeModels, so calling OnGetPageData after the list changes redraws it.
            uC_Page1.FunGetData += ChangeDgvDataSource_OnActonGetData;
            uC_Page1.FunGetDataRowCount += FunGetDataRowCount;
            uC_Page1.GetDataGridView.CellContentClick += GetDataGridView_CellClick;
            // Commits a check-box change as soon as it is made, so the bound value agrees with the
            // tick without waiting for the cell to lose focus.
            uC_Page1.GetDataGridView.CurrentCellDirtyStateChanged += GetDataGridView_CurrentCellDirtyStateChanged;
            // Keeps selected rows' text in the normal control colour.
            uC_Page1.GetDataGridView.RowTemplate.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;

        }

        /// <summary>
        /// Serial errors may arrive off the UI thread, so the label is set through BeginInvoke; the
        /// handle check avoids BeginInvoke before the control has a window handle, where it would
        /// throw.
        /// </summary>
        private void Downloader_OnSerialError(string obj)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new Action(delegate ()
                {
                    lb_result.Text = "读取错误!";
                }));
            }


        }

        private void Downloader_OnResive(object sender, AllEvent.SendEventArgs e)
        {
            try
            {
                // Name "0" marks the count reply. For a count N it builds faults 1..N and then
                // reads 125 registers from address 1 to get their contents, so counts above 125
                // leave the later faults with no content. As with the blocks, only while this
                // control is the active page: the Device's other Downloaders' replies reach it too.
                if (e.Sender.Name == "0" && PubBDC.KeyUI == thisKeyName)
                {
                    // Reopens the port before the next request if it has closed since the count
                    // was read.
                    if (!ShinebusDevice.serialPortHelper.IsOpened)
                    {
                        ShinebusDevice.serialPortHelper.openSerial();
                    }
                    // A non-numeric reply makes TryParse set countFaultCode to 0, so the zero
                    // check below also skips the read.
                    if (int.TryParse(e.Sender.Content, out countFaultCode))
                    {
                        if (countFaultCode != 0)
                        {
                            // Example: content "3" adds 历史故障1..3 with Address 1, 2, 3, all checked
                            // and with empty Content, then requests the block whose values fill
                            // them.
                            Task.Factory.StartNew(() =>
                            {
                                for (int i = 1; i < countFaultCode + 1; i++)
                                {



                                    FaultCodeModel faultCodeModel = new FaultCodeModel()
                                    {
                                        FaultCodeName = $"历史故障{i}",
                                        Select = true,
                                        Content = "",
                                        Address = (short)i,

                                    };
                                    faultCodeModels.Add(faultCodeModel);
                                }
                                Thread.Sleep(1000);
                                // The reply comes back through ResolveParaData with firstadd 1,
                                // where register index o fills the fault with Address o + 1.
                                downloader.ReadArrayRegisterData(57, ShinebusDevice.Add, 1, "FaultCode", 125);
                                Debug.WriteLine(string.Format("读取{0}", 1));
                            });
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                // Errors are logged and swallowed, since this runs inside the downloader's event.
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.AppLog, 1);
            }

        }

        /// <summary>
        /// arg1 holds the register values, arg2 the start address and arg3 the request tag; an
        /// empty value list is only logged. The bool returned by dataResolveInt is not used here.
        /// </summary>
        private void ResolveParaData(List<int> arg1, short arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                if (arg1.Count > 0)
                {
                    dataResolveInt(arg1, arg2, arg3, sRecvCode);
                }
                else
                {
                    Debug.WriteLine("没有解析数据");
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.AppLog, 1);
            }
        }

        /// <summary>
        /// 读取整数
        /// </summary>
        /// <param name="redata"></param>
        /// <param name="firstadd"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool dataResolveInt(List<int> redata, short firstadd, string str, string sRecvCode)
        {
            try
            {
               
                // Returns true once decoding is queued on a task and false when another page is
                // active; true does not mean decoding succeeded, as the work runs afterwards.
                if (PubBDC.KeyUI == thisKeyName)
                {

                    Task.Factory.StartNew(() =>
                    {

                        try
                        {
                            // An empty tag skips decoding, but the continuation below still runs.
                            if (str != "")
                            {

                                if (redata.Count > 0)
                                {
                                    // Start address 1 is the fault-list block: each register is
                                    // one fault's content.
                                    if (firstadd == 1)
                                    {
                                        for (int o = 0; o < redata.Count; o++)
                                        {
                                            if (faultCodeModels.Count > 0)
                                            {
                                                // Matches by comparing Address and o + 1 as strings,
                                                // which is the same as numeric equality for these
                                                // values.
                                                var model = faultCodeModels.Find(a => a.Address.ToString() == (o + firstadd).ToString().Trim());
                                                if (model != null)
                                                {
                                                    // With ratio 1 the value is only formatted: register
                                                    // 1234 gives Content "1234".
                                                    var resultContent = readResolveA02(1, redata[o]);
                                                    model.Content = resultContent;
                                                    // Faults that got a content are unchecked, so after
                                                    // a list read the user must tick rows before 读取选中故障
                                                    // reads them.
                                                    model.Select = false;

                                                }
                                            }
                                        }
                                        // Grid refresh must run on the UI thread; this task is a
                                        // worker.
                                        this.BeginInvoke(new Action(delegate ()
                                        {
                                            uC_Page1.OnGetPageData("");
                                        }));
                                    
                                        // Leaves the task body, so the detail-block branch is
                                        // skipped; the continuation still sets the result text.
                                        return true;
                                    }
                                    else
                                    {
                                        // Detail blocks are decoded only for start addresses that
                                        // the selected-read loop put into dicData; any other reply
                                        // is ignored.
                                        if (dicData.ContainsKey(firstadd))

                                        {

                                            // Splits each register into two bytes, high byte
                                            // first: on a little-endian host GetBytes puts the low
                                            // byte at index 0, so register 0x1234 adds 0x12 then
                                            // 0x34. Byte offset n therefore lies in register n /
                                            // 2.
                                            List<byte> myintlst = new List<byte>();
                                            for (int i = 0; i < redata.Count; i++)
                                            {
                                                short shvalue = Convert.ToInt16(redata[i]);
                                                byte[] bytvalue = BitConverter.GetBytes(shvalue);
                                                myintlst.Add(bytvalue[1]);
                                                myintlst.Add(bytvalue[0]);

                                            }



                                            for (int j = 0; j < dicData[firstadd].Count; j++)
                                            {
                                                var dataCode = dicData[firstadd][j];
                                                // Decodes only a full block of 125 registers (250
                                                // bytes); a shorter reply leaves every Content of
                                                // this block unchanged.
                                                if (myintlst.Count == 250)
                                                {
                                                    if (dataCode != null)

                                                    {
                                                        string itemContent = "";
                                                        // The template's text is parsed to the enum; a name
                                                        // that is not a ReadType member throws, and the
                                                        // catch below logs it and drops the rest of the
                                                        // block.
                                                        ReadType readtype = (ReadType)Enum.Parse(typeof(ReadType), dataCode.GetReadType);

                                                        switch (readtype)
                                                        {
                                                            // Count > 1 joins Count single bytes, each divided
                                                            // by Ratio. Offset 4 is a date with 2000 added to
                                                            // the first byte and '-' between parts; offset 7 is
                                                            // a time with ':'. Example: offset 4, bytes 24, 5,
                                                            // 17, Ratio 1 gives "2024-5-17".
                                                            case ReadType.ReadNOItem:
                                                                {
                                                                    if (dataCode.Count > 1)
                                                                    {
                                                                        char suffix = ' ';
                                                                        for (short k = 0; k < dataCode.Count; k++)
                                                                        {
                                                                            int val = Convert.ToInt16(myintlst[dataCode.Add + k]);
                                                                            if (dataCode.Add == 4)
                                                                            {
                                                                                if (dataCode.Add + k == 4)
                                                                                {

                                                                                    val += 2000;
                                                                                }
                                                                                suffix = '-';
                                                                            }

                                                                            else if (dataCode.Add == 7)
                                                                            {
                                                                                suffix = ':';
                                                                            }
                                                                            else
                                                                            {
                                                                                suffix = ' ';
                                                                            }

                                                                            itemContent += (Convert.ToDouble(val) / dataCode.Ratio).ToString() + suffix;
                                                                        }
                                                                        // Drops the trailing separator only for the date and
                                                                        // time fields; other multi-byte fields keep a
                                                                        // trailing space.
                                                                        if (dataCode.Add == 4 || dataCode.Add == 7)
                                                                        {
                                                                            itemContent = itemContent.Substring(0, itemContent.Length - 1);
                                                                        }

                                                                    }
                                                                    else
                                                                    {
                                                                        // One byte scaled by Ratio: byte 25 with Ratio 10
                                                                        // gives "2.5".
                                                                        int val = Convert.ToInt16(myintlst[dataCode.Add]);
                                                                        itemContent = (Convert.ToDouble(val) / dataCode.Ratio).ToString();
                                                                    }
                                                                    // Offset 10 replaces the number with a device-number
                                                                    // text in lower-case hex: 0 or 255 give "无效编号:0x0"
                                                                    // or "0xff", any other value such as 12 gives
                                                                    // "有效设备编号:0xc".
                                                                    if (dataCode.Add == 10)
                                                                    {
                                                                        if (Convert.ToInt32(myintlst[dataCode.Add]) == 0 || Convert.ToInt32(myintlst[dataCode.Add]) == 255)
                                                                        {

                                                                            itemContent = "无效编号:0x" + Convert.ToString(Convert.ToInt16(myintlst[dataCode.Add]), 16);

                                                                        }
                                                                        else if (Convert.ToInt16(myintlst[dataCode.Add]) >= 1 || Convert.ToInt16(myintlst[dataCode.Add]) <= 254)
                                                                        {
                                                                            itemContent = "有效设备编号:0x" + Convert.ToString(Convert.ToInt16(myintlst[dataCode.Add]), 16);
                                                                        }


                                                                    }
                                                                    else if (dataCode.Add == 87 || dataCode.Add == 88 || dataCode.Add == 161 || dataCode.Add == 162)
                                                                    {
                                                                        short data = Convert.ToInt16(myintlst[dataCode.Add]);
                                                                        if (dataCode.DataSourceName != null && !string.IsNullOrEmpty(dataCode.DataSourceName))
                                                                        {
                                                                            Dictionary<string, List<DataSourceItem>> dic_ds = ControlCmdData.cmdAnalyse.DataSourceDs;
                                                                            var l_ds = ControlCmdData.GetDataSourceItem(dataCode.DataSourceName);
                                                                            var item = l_ds?.Find(o => (short)o.Index == data);
                                                                            if (item != null)
                                                                            {
                                                                                itemContent = item.Content;
                                                                            }
                                                                        }
                                                                    }
                                                                    break;
                                                                }
                                                            // Both ReadInt_2 and ReadTime go through
                                                            // convertToInt, which reads Count bytes and applies
                                                            // Ratio and Offset.
                                                            case ReadType.ReadInt_2:
                                                                {
                                                                    itemContent = convertToInt(myintlst, dataCode);
                                                                    break;
                                                                }

                                                            case ReadType.ReadBits:
                                                                {
                                                                    // Here Count is the bit number; >> binds tighter
                                                                    // than &, so this is (byte >> Count) & 1. Example:
                                                                    // byte 0x05, Count 2 gives 1.
                                                                    int val = (myintlst[dataCode.Add]) >> dataCode.Count & 1;
                                                                    if (dataCode.Add == 133)
                                                                    {
                                                                        if (val == 1)
                                                                            itemContent = "闭合";
                                                                        else
                                                                            itemContent = "断开";
                                                                    }
                                                                    else
                                                                    {
                                                                        // Bit 0 reads 1 as 禁止, other bits read 1 as 允许;
                                                                        // offset 133 instead reads 闭合 or 断开.
                                                                        if (dataCode.Count == 0)
                                                                        {
                                                                            if (val == 1)
                                                                                itemContent = "禁止";
                                                                            else
                                                                                itemContent = "允许";
                                                                        }
                                                                        else
                                                                        {
                                                                            if (val == 1)
                                                                                itemContent = "允许";
                                                                            else
                                                                                itemContent = "关闭";
                                                                        }
                                                                    }

                                                                    break;
                                                                }

                                                            case ReadType.ReadChar:
                                                                {
                                                                    for (short l = 0; l < dataCode.Count; l++)
                                                                    {




                                                                        int val = Convert.ToInt32(myintlst[dataCode.Add + l]);



                                                                        // Each byte becomes one character and NUL padding is
                                                                        // removed, so a zero-filled tail gives a shorter
                                                                        // string.
                                                                        itemContent += ShineBus.ConvertHelper.HelperConvert.Chr(val).Replace("\0", "");
                                                                    }
                                                                    break;
                                                                }





                                                            case ReadType.ReadTime:
                                                                {
                                                                    itemContent = convertToInt(myintlst, dataCode);
                                                                    break;
                                                                }

                                                        }
                                                        // A null Unit appends nothing; the unit text follows
                                                        // the value directly.
                                                        if (dataCode.Unit != null)
                                                        {
                                                            dicData[firstadd][j].Content = itemContent + dataCode.Unit;
                                                        }
                                                        else
                                                            dicData[firstadd][j].Content = itemContent;
                                                    }

                                                }



                                            }


                                            myintlst.Clear();
                                        }
                                    }
                                }
                            }
                            return true;

                        }
                        catch (Exception ex)
                        {
                            DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.AppLog, 1);

                            return false;
                        }
                    }).ContinueWith((t) =>
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new Action(delegate ()
                            {
                                // 1875 is the last of the eight blocks (1000 + 7 × 125). The new
                                // dictionary copies the key-to-list pairs but shares the lists,
                                // which stay intact because the next selected fault builds new
                                // lists after clearing dicData.
                                if (firstadd == 1875)
                                {
                                    ListDic.Add(DateTime.Now.ToString("yyyyMMddHHmmssfff"), new Dictionary<short, List<DataFaultCode>>(dicData));
                                }
                                if (firstadd == 1)
                                {
                                    // Set whenever the list block's task ends, including after a
                                    // logged error.
                                    lb_result.Text = "读取故障列表成功!";
                                }
                               

                            }));
                        }
                    });


                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e, DuiHelpers.LogType.AppLog, 1);
                return false;
            }

        }
        /// <summary>
        /// Copies Count bytes from offset Add; Count 4 reads an Int32, any other Count an Int16
        /// from the first two bytes. The scaled value is then reduced by Offset unless its text is
        /// "0". Example: Int16 250, Ratio 10, Offset 40 gives "25" then "-15"; a raw 0 stays "0".
        /// Any exception gives "".
        /// </summary>
        private string convertToInt(List<byte> lstShort, DataFaultCode item)
        {
            try
            {
                byte[] ValueBuffer = new byte[item.Count];
                short value = 0;
                int cc = 0;
                for (short i = 0; i < item.Count; i++)
                {
                    ValueBuffer[i] = lstShort[item.Add + i];
                }
                if (item.Count == 4)
                {
                    cc = HelperConvert.ByteToInt32(ValueBuffer, 0, true);
                    var ddd = (Convert.ToDouble(cc) / item.Ratio).ToString();
                    if (item.Offset != 0 && ddd != "0")
                    {
                        ddd = (Convert.ToDouble(ddd) - item.Offset).ToString();
                    }
                    return ddd;
                }
                else
                {
                    value = (short)HelperConvert.ByteToInt16(ValueBuffer, 0, true);
                    var ccc = (Convert.ToDouble(value) / item.Ratio).ToString();
                    if (item.Offset != 0 && ccc != "0")
                    {
                        ccc = (Convert.ToDouble(ccc) - item.Offset).ToString();
                    }
                    return ccc;
                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.AppLog, 1);
                return "";
            }

        }
        /// <summary>
        ///读A02
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string readResolveA02(double ratio, int data)
        {
            // Division comes first; ratio 0 then falls back to the raw value. The one caller
            // passes ratio 1, so register 37 gives "37".
            string result = (Convert.ToDouble(data) / ratio).ToString();
            if (ratio == 0)
                result = Convert.ToDouble(data).ToString();
            return result;
        }



        /// <summary>
        /// 获取总条数
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private int FunGetDataRowCount(string arg)
        {

            // The filter argument is ignored; an empty list gives 0.
            if (faultCodeModels.Count > 0)
            {
                return faultCodeModels.Count;
            }
            else
                return 0;

        }

        /// <summary>
        /// 返回dataTable
        /// </summary>
        /// <param name="wheresql"></param>
        /// <param name="CurrentPageCount"></param>
        /// <param name="offsetcount"></param>
        /// <returns></returns>
        private DataTable ChangeDgvDataSource_OnActonGetData(string wheresql, int CurrentPageCount, int offsetcount)
        {
            List<FaultCodeModel> listFaultCodeModel = new List<FaultCodeModel>();
            DataTable dt = new DataTable();
            // An empty list returns an empty DataTable with no columns.
            if (faultCodeModels.Count > 0)
            {
                // When the page size is at least the list length the whole list is one page.
                // Example: 10 faults, page size 4, offset 8 gives start 8 and Math.Min(4, 2) = 2
                // rows.
                if (CurrentPageCount < faultCodeModels.Count)
                {
                    // Page start = page size × (offsetcount / page size), so offsetcount is
                    // rounded down to a whole page. The last page holds the rest.
                    int start = CurrentPageCount * (offsetcount / CurrentPageCount);
                    listFaultCodeModel = faultCodeModels.GetRange(start, Math.Min(CurrentPageCount, faultCodeModels.Count - start));

                }
                else
                    listFaultCodeModel.AddRange(faultCodeModels);

                dt = HelperConvert.ToDataTable(listFaultCodeModel);
            }

            return dt;
        }


        /// <summary>
        /// Shared by 全选 and 清除, told apart by button Name; the change applies to every fault, not
        /// just the visible page.
        /// </summary>
        private void cb_clear_CheckedChanged(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            switch (btn.Name)
            {
                case "btn_all":
                    foreach (FaultCodeModel item in faultCodeModels)
                    {
                        item.Select = true;
                    }
                    break;
                case "btn_clear":
                    foreach (FaultCodeModel item in faultCodeModels)
                    {
                        item.Select = false;
                    }
                    break;
            }


            // Queued so the grid redraws from faultCodeModels after the click handler returns.
            this.BeginInvoke(new Action(delegate ()
            {
                uC_Page1.OnGetPageData("");
            }));

        }








        #endregion

        private void btn_RFaultCode_Click(object sender, EventArgs e)
        {
            // Handles the list, selected-read and export buttons, chosen by each button's Name.
            Button btn = sender as Button;
            if (btn.Name == "btn_RFaultCode")
            {

                ListDic.Clear();
                lb_result.Text = "";
                Task.Factory.StartNew(() =>
                {
                    
                    // Asks for the fault count from register 0; the reply reaches
                    // Downloader_OnResive, which builds the list and reads the contents.
                    downloader.ReadSingleRegisterData(57, downloader.deviceShinebus.Add, 0, 1, true, ReadType.ReadInt_2);
                });

                // Emptied so the count reply rebuilds the list starting from fault 1.
                faultCodeModels.Clear();
            }
            else if (btn.Name == "btn_RSelectCode")
            {

                lb_result.Text = $"结果 : 读取中...";


                // Without a fault list there is nothing to select, so nothing is sent.
                if (faultCodeModels.Count == 0)
                {
                    lb_result.Text = "结果 : 读取失败!";
                }
                else
                {
                    // readflag becomes true only when no fault was both read and checked, and then
                    // the result reads 读取失败.
                    bool readflag = false;
                    Task.Factory.StartNew(() =>
                    {
                        int selectCount = 0;
                        readflag = false;
                        for (int i = 0; i < faultCodeModels.Count; i++)
                        {

                            // Only faults that got a content in the list read and are checked are
                            // read in detail.
                            if (!string.IsNullOrEmpty(faultCodeModels[i].Content))
                            {
                                if (faultCodeModels[i].Select)
                                {
                                    selectCount++;


                                    // Writes the fault's number into register 200 to pick which
                                    // history record the detail registers show. The waits let the
                                    // device switch records before the eight reads start: the
                                    // number goes 2 s after the flag in register 2, then 1 s.
                                    short aadd = short.Parse("200");
                                    downloader.SetSingleData(downloader.deviceShinebus.Add, aadd, 1, faultCodeModels[i].Address.ToString(), false, 1, "ReadFoalt");
                                    Thread.Sleep(3000);

                                    // Rebuilds the eight block entries from the template for this
                                    // fault, so decoded values never land in the lists of an
                                    // earlier ListDic snapshot.
                                    dicData.Clear();
                                    for (short aa = 0; aa < 8; aa++)
                                    {
                                        // Block start = 1000 + 125 × aa: aa = 3 gives 1375, aa = 7
                                        // gives 1875.
                                        short add = (short)(aa * 125 + short.Parse("1000"));
                                        List<DataFaultCode> lstFaultDataCode = new List<DataFaultCode>();
                                        for (int j = 0; j < lstRTUModel.Count; j++)
                                        {
                                            DataFaultCode item = lstRTUModel[j];
                                            // Each block gets its own copy so one block's Content
                                            // does not overwrite another's.
                                            DataFaultCode dataCode = new DataFaultCode()
                                            {
                                                Add = item.Add,
                                                Content = item.Content,
                                                GetReadType = item.GetReadType,
                                                Ratio = item.Ratio,
                                                Count = item.Count,
                                                DataCodeName = item.DataCodeName,
                                                Offset = item.Offset,
                                                Unit = item.Unit,
                                                DataSourceName = item.DataSourceName,

                                            };
                                            lstFaultDataCode.Add(dataCode);
                                        }
                                        dicData.Add(add, lstFaultDataCode);
                                    }
                                    for (short aa = 0; aa < 8; aa++)
                                    {
                                        short add = (short)(aa * 125 + short.Parse("1000"));

                                        Thread.Sleep(100);
                                        // Each block is 125 registers; its reply is decoded in
                                        // dataResolveInt into dicData[add].
                                        downloader.ReadArrayRegisterData(57, ShinebusDevice.Add, add, "FaultCode", 125);

                                    }
                                    // Leaves time for the eight replies before the next selected
                                    // fault clears dicData; replies that arrive after the clear
                                    // find their key gone and are ignored.
                                    Thread.Sleep(4000);
                                }
                            }

                        }
                        if(selectCount == 0)
                        {
                            HelperWin.ShowMessage("未选中任何项", this);
                            readflag = true;
                        }
                       
                    }).ContinueWith((t) =>
                    {

                        // The continuation runs on a worker, so the label is set on the UI thread.
                        this.BeginInvoke(new Action(delegate ()
                        {
                            if (!readflag)
                            {
                                lb_result.Text = "结果: 读取成功!";
                            }
                            else
                            lb_result.Text = "结果: 读取失败!";
                        }));                       
                    });
                    
                }

            }//导出
            else if (btn.Name == "btn_export")
            {
                // Eight entries exist only after at least one selected read set up its blocks; the
                // rows themselves come from ListDic.
                if (dicData.Count == 8)
                {

                    // Header order: the second-to-last template name, then the rest minus the
                    // first and second-to-last, then the first. Names A, B, C, D, E give
                    // "D,B,C,E,A".
                    string header = "";
                    for (int j = 0; j < lstRTUModel.Count; j++)
                    {
                        if (j == 0 || j == lstRTUModel.Count - 2)
                        {

                            continue;
                        }

                        header += lstRTUModel[j].DataCodeName + ",";
                    }
                    string headname1 = lstRTUModel[0].DataCodeName;
                    string headname2 = lstRTUModel[lstRTUModel.Count - 2].DataCodeName + ",";
                    header = headname2 + header + headname1;

                    List<string> ldataStr = new List<string>();
                    string dataStr = "";

                    // Every snapshot gives eight rows, one per block, in the same column order as
                    // the header.
                    foreach (var item in ListDic.Keys)
                    {
                        foreach (var item2 in ListDic[item].Keys)
                        {
                            dataStr = "";
                            for (int j = 0; j < ListDic[item][item2].Count; j++)
                            {
                                if (j == 0 || j == ListDic[item][item2].Count - 2)
                                {

                                    continue;
                                }

                                dataStr += ListDic[item][item2][j].Content + ",";
                            }
                            string datedesc1 = ListDic[item][item2][0].Content + ",";
                            string datedesc2 = ListDic[item][item2][ListDic[item][item2].Count - 2].Content + ",";
                            dataStr = datedesc2 + dataStr + datedesc1;
                            ldataStr.Add(dataStr);




                        }
                    }
                    // On success the snapshots are cleared, so a second export needs new reads; on
                    // failure they are kept.
                    if (FileExport.ListStrToCSv(ldataStr, header))
                    {
                        lb_result.Text = "结果 : 导出成功!";
                        ListDic.Clear();
                    }
                    else
                    {
                        lb_result.Text = "结果 : 导出失败!";
                    }
                }
                else
                {
                    // No detail blocks have been set up yet.
                    lb_result.Text = "结果: 读取错误!";
                }

            }
            else if (btn.Name == "btn_readAll")
            {
                ListDic.Clear();

                lb_result.Text = "结果 : 读取中...";


                if (faultCodeModels.Count == 0)
                {
                    lb_result.Text = "结果 : 读取失败!";
                }
               
            }

        }



        #region DataGridView相关事件
        /// <summary>
        /// Copies a check-box change into the matching FaultCodeModel, so 全选, 清除 and later page
        /// refreshes see it.
        /// </summary>
        private void GetDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The rows are paged: a row's fault is the Address of the item it shows.
            if (e.RowIndex >= 0 && e.RowIndex != -1 && !uC_Page1.GetDataGridView.Rows[e.RowIndex].IsNewRow)
            {

                if (e.ColumnIndex == 2)//判断是否选中的原因
                {

                    // Commits the edit so the cell's Value below is the new tick.
                    uC_Page1.GetDataGridView.EndEdit();

                    int rowindex = e.RowIndex;
                    var dgvr = uC_Page1.GetDataGridView.Rows[rowindex].Cells[0].OwningRow;
                    // A null value leaves the model unchanged.
                    if (dgvr.Cells[2].Value != null)
                    {
                        if ((bool)uC_Page1.GetDataGridView[e.ColumnIndex, e.RowIndex].Value)
                        {
                            // Reads the row's Address from the bound DataTable row; Address is not
                            // a grid column but is in the table.
                            string name = ((DataRowView)dgvr.DataBoundItem)["Address"].ToString();
                            var model3 = faultCodeModels.Find(o => o.Address == short.Parse(name));
                            if (model3 != null)
                            {
                                model3.Select = true;
                            }
                        }
                        else
                        {
                            string name = ((DataRowView)dgvr.DataBoundItem)["Address"].ToString();
                            var model3 = faultCodeModels.Find(o => o.Address == short.Parse(name));
                            if (model3 != null)
                            {
                                model3.Select = false;
                            }
                        }
                    }

                }
            }
        }
        private void GetDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits as soon as the check box is changed, instead of when the cell loses focus.
            if (uC_Page1.GetDataGridView.IsCurrentCellDirty)
            {
                uC_Page1.GetDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        #endregion
    }
}
