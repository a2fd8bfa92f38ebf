/*
 * Shows a device's parameters in four groups and reads their values over a serial link. Parameter
 * definitions come from an Excel sheet and the language settings, and are stored in dicPra and
 * dicPraAll, keyed by localized group name. Selecting a group puts that group's ParaInfo entries
 * into the shared HelperCommon.ls_ParaInfo list, which backs the grid of the embedded
 * uC_SequenceRunState, and then requests 125-register blocks from a set of start addresses.
 * Responses arrive through Downloader events and are decoded into those same ParaInfo objects by
 * each entry's ReadType and Ratio. The grid is then refreshed on the UI thread through
 * BeginInvoke. strDicname names the active group and tags every read request, so it must be set
 * before reads are issued.
 */
using DuiHelpers;
using ExpandableGridView;
using Obvalio.Component;
using Obvalio.Component.Cls;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.Properties;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI
{
    /// <summary>
    /// Implements IView so a host can place it in a tab: ViewContent returns the control itself,
    /// and ViewName is the full type name.
    /// </summary>
    public class UC_Para : UserControl, IView
    {
        /// <summary>
        /// Backing field for Result; it holds the last status message even when no window handle
        /// exists to display it.
        /// </summary>
        private string result;
        /// <summary>
        /// Host control supplied by the constructor and passed on to uC_SequenceRunState.Init.
        /// </summary>
        private Control control;
        /// <summary>
        /// Wraps HelperDAL.ls_SequenceConfigLists; it is assigned once in US_ExperSequence_Init.
        /// </summary>
        private BindingList<SequenceConfigList> BindingListSequenceConfigList;
        private SplitContainer spc_Layout;
        private ContextMenuStrip dgv_ExperRecordMenu;
        private ToolStripMenuItem Menu_Clone;
        private ToolStripMenuItem Menu_Refreah;
        private ToolStripMenuItem Menu_Del;
        private ContextMenuStrip Tree_Menu;
        private ToolStripMenuItem Menu_Select;
        private ToolStripMenuItem Menu_UnSelect;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem Menu_DataAnalysis;
        private ImageList imgLs_SequenceList;
        private ToolStripMenuItem Menu_Export;
        private GroupBox gb_ConfigList;
        private ImageList imgLs_SequenceListTree;
        private ToolTip toolTiplist;
        private ToolStripMenuItem Menu_MoreCols;
        private ToolStripMenuItem tSMI_State;
        private ToolStripMenuItem tSMI_ST;
        private ToolStripMenuItem tSMI_ET;
        private TreeGridView treeGridView1;
        private ToolStripMenuItem Tree_Menu_Ref;
        private ToolStrip toolStrip2;
        private UC_SequenceRunState uC_SequenceRunState;
        private ToolStripTextBox tstxt_searchContent;
        private ToolStripButton tsbtn_search;
        private SplitContainer splitContainer1;
        private Panel pl_totalname;
        /// <summary>
        /// Context-menu item tagged "Send"; RightClick routes it to
        /// uC_SequenceRunState.SelectSendData.
        /// </summary>
        private ToolStripMenuItem 发送ToolStripMenuItem;
        /// <summary>
        /// Context-menu item tagged "Set"; RightClick routes it to
        /// uC_SequenceRunState.setSingleData.
        /// </summary>
        private ToolStripMenuItem 设置ToolStripMenuItem;
        /// <summary>
        /// Context-menu item with no Tag, wired to ExportExcelFile instead of RightClick.
        /// </summary>
        private ToolStripMenuItem 导出文档ToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// Label that displays the Result text, such as the reading or success status of the
        /// current group.
        /// </summary>
        private Label toolStripTextBox;
        /// <summary>
        /// Label that displays command results from ShowResultString: red for "Unsucceed", blue
        /// otherwise.
        /// </summary>
        private Label toolStripTextBoxCMD;
        private ToolStripLabel toolStripLabel1;

        /// <summary>
        /// 取得或過濾器显示执行结果厩,并在包含成功的时候开放设置
        /// </summary>
        public string Result
        {
            // Returns the last assigned message without touching the UI.
            get
            {
                return result;
            }
            // Stores the message, then on the UI thread shows it and locks grid columns 3 and 4.
            // If the message reports success, the columns are unlocked about 500 ms later. When no
            // handle exists yet, the value is only stored.
            set
            {
                result = value;
                // BeginInvoke needs a window handle, so before the control is shown the label is
                // not updated.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        toolStripTextBox.Text = result;
                        // Row 0 is only a way to reach the column; setting OwningColumn.ReadOnly
                        // affects every row in that column. The count check avoids indexing into
                        // an empty grid.
                        if (uC_SequenceRunState.dgv_SequenceRunState.Rows.Count > 0)
                        {
                            uC_SequenceRunState.dgv_SequenceRunState.Rows[0].Cells[3].OwningColumn.ReadOnly = true;
                            uC_SequenceRunState.dgv_SequenceRunState.Rows[0].Cells[4].OwningColumn.ReadOnly = true;
                        }
                        // The background task returns true only when the message contains "成功" or
                        // "Success". For example, a "读取错误!" message gives false, and the columns
                        // stay read-only until a later success message arrives.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                if (result.Contains("成功") || result.Contains("Success"))
                                {
                                    // This half-second wait keeps the value columns locked briefly
                                    // after a success message before editing is allowed again.
                                    System.Threading.Thread.Sleep(500);
                                }
                                else
                                    return false;
                                return true;
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }).ContinueWith(t =>
                        {
                            // The continuation runs on a pool thread, so it checks the handle
                            // again before marshalling back to the UI thread.
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    if (t.Result)
                                    {
                                        // Rows may have been cleared while the task waited, so the
                                        // count is checked again before row 0 is used.
                                        if (uC_SequenceRunState.dgv_SequenceRunState.Rows.Count > 0)
                                        {
                                            uC_SequenceRunState.dgv_SequenceRunState.Rows[0].Cells[3].OwningColumn.ReadOnly = false;
                                            uC_SequenceRunState.dgv_SequenceRunState.Rows[0].Cells[4].OwningColumn.ReadOnly = false;
                                        }
                                    }
                                }));
                            }
                        });
                    }));
                }

            }
        }
        
        /// <summary>
        /// Full type name, used by the IView host to identify this view.
        /// </summary>
        public string ViewName { get { return this.GetType().FullName; } }

        /// <summary>
        /// 取得或设置页建视图标题
        /// </summary>
        public string ViewTitle { get; set; } = " " + PubLangSer.Lang(Langs.Para) + " ";

        /// <summary>
        /// 取得要显示在Tab页上的显示内容
        /// </summary>
        public object ViewContent { get { return this; } }
        /// <summary>
        /// 当前视图是否用户视图
        /// </summary>
        public bool IsUserView { get { return false; } }
        /// <summary>
        /// Compared with PubBDC.KeyUI in ResolveParaData: register-block responses are parsed only
        /// while that key equals "UC_Para".
        /// </summary>
        public string thisKeyName = "UC_Para";
        /// <summary>
        /// Part of IView; this view applies no permission changes.
        /// </summary>
        public void SetUserPower()
        {
        }
        /// <summary>
        /// Part of IView; closing needs no extra cleanup here.
        /// </summary>
        public void CloseView()
        {
        }

        /// <summary>
        /// Parameter sheet read by LoadFileData. Columns 0 (name), 1 (address), 2 (sub-menu), 3
        /// (group), 4 (remark) and 7 (unit) are used.
        /// </summary>
        private string allDataPath = Application.StartupPath + "/Config/ParaLst.xlsx";
        private string allDataPath2 = Application.StartupPath + "/Config/ModbusBDCRTUModel.xls";
        /// <summary>
        /// 參數設定顯示的參數组.
        /// key:功能模式
        /// value:参任数集合
        /// </summary>
        private Dictionary<string, List<ParaInfo>> dicPra = new Dictionary<string, List<ParaInfo>>();
        /// <summary>
        /// 參數設定顯示的參數组.
        /// key:功能模式
        /// value:参任数集合
        /// </summary>
        private Dictionary<string, List<ParaAll>> dicPraAll = new Dictionary<string, List<ParaAll>>();
        /// <summary>
        /// Guards US_ExperSequence_Init so event subscriptions are made only once. The Refresh menu
        /// action also requires it.
        /// </summary>
        private bool isInited = false;
        /// <summary>
        /// Localized name of the active group. It is a key into dicPra and dicPraAll and is passed
        /// with every read request, so responses are decoded into that group.
        /// </summary>
        private string strDicname = "";
        /// <summary>
        /// Flat list of every ParaInfo built from a sheet row that matched a language entry, across
        /// all groups. Both search handlers filter this list.
        /// </summary>
        private List<ParaInfo> lstPara = new List<ParaInfo>();

        /// <summary>
        /// Device passed to the constructor and handed to uC_SequenceRunState.Init.
        /// </summary>
        private SerialPortHelper.Device device = null;
        /// <summary>
        ///编辑数据控件的参数类
        /// </summary>
        private ParaInfo ModelSetting = null;

        /// <summary>
        /// 当前选择的树节点
        /// </summary>
        private TreeNode SelTreeNode = null;
        /// <summary>
        /// Node that ChangeTreeNodeImage treats as the running one; when it is set, that method
        /// restyles it.
        /// </summary>
        private TreeNode CurrentExperTreeNode = null;

        /// <summary>
        /// Last task started by StripButton_Click. Dispose releases it only once it has completed.
        /// </summary>
        private System.Threading.Tasks.Task taskLoadata = null;
        /// <summary>
        /// Cleared and refilled with a single entry on each group-button click: the group key and
        /// the button's checked state.
        /// </summary>
        public Dictionary<string, bool> DicCheck = new Dictionary<string, bool>();
        /// <summary>
        /// Group keys. Each one is parsed as a Langs member name for the button text and forms the
        /// button name "TSB_" + key. StripButton_Click later recovers the key from that name.
        /// </summary>
        private string[] lststr = new string[] { "安规参数", "系统参数", "控制参数", "其他参数" };
        /// <summary>
        /// Last combo-box editing control seen in column 4; its SelectionChangeCommitted handler is
        /// re-attached on each edit.
        /// </summary>
        private DataGridViewComboBoxEditingControl dataGridViewComboBox = null;
        private IContainer components = null;

        #region 构造函数
        /// <summary>
        /// Only stores arguments here. The device work waits for Load, when the handle exists and
        /// DesignMode is reliable.
        /// </summary>
        public UC_Para(Device Mydevice, Control control)
        {
            InitializeComponent();

            device = Mydevice;
            this.control = control;
            // Load runs the initialization and UI setup; see UC_ExperSequence_Load.
            Load += UC_ExperSequence_Load;
        }

        private void UC_ExperSequence_Load(object sender, EventArgs e)
        {
            // Unsubscribes first, so initialization runs once even if Load is raised again.
            Load -= UC_ExperSequence_Load;

            // In the designer, no serial or device setup runs; only the texts are translated.
            if (!DesignMode)
            {
                US_ExperSequence_Init(device, control);
                innitialUI();
            }

            // Runs in design mode too, so the menus and labels show localized text either way.
            this.Translate();


        }

        /// <summary>
        /// Replaces the designer's fixed captions with texts from PubLangSer for the current
        /// language.
        /// </summary>
        private void Translate()
        {
            gb_ConfigList.Text = PubLangSer.Lang(Langs.HvExp_ConfigList);
            Tree_Menu_Ref.Text = PubLangSer.Lang(Langs.Refresh);

            Menu_Refreah.Text = PubLangSer.Lang(Langs.Refresh);
            Menu_Select.Text = PubLangSer.Lang(Langs.Experiment);
            Menu_UnSelect.Text = PubLangSer.Lang(Langs.Unselect) + PubLangSer.Lang(Langs.Experiment);

            Menu_Refreah.Text = PubLangSer.Lang(Langs.Refresh);
            Menu_Del.Text = PubLangSer.Lang(Langs.Delete) + PubLangSer.Lang(Langs.hvAutoLines);
            Menu_Clone.Text = PubLangSer.Lang(Langs.Clone);
            Menu_Export.Text = PubLangSer.Lang(Langs.Export);
            Menu_MoreCols.Text = PubLangSer.Lang(Langs.hvSelectRowName);

            tSMI_State.Text = PubLangSer.Lang(Langs.State);
            tSMI_ST.Text = PubLangSer.Lang(Langs.StartTime) + PubLangSer.Lang(Langs.hvShowColumn);
            tSMI_ET.Text = PubLangSer.Lang(Langs.EndTime) + PubLangSer.Lang(Langs.hvShowColumn);
            Menu_DataAnalysis.Text = PubLangSer.Lang(Langs.DataAnalysis) + PubLangSer.Lang(Langs.hvCureve);

            // Overrides the designer's "   Looking:" caption of the search label.
            toolStripLabel1.Text = "   " + PubLangSer.Lang(Langs.ParamName) + ":";


        }

        /// <summary>
        /// Order matters here. The dictionaries are cleared so LoadFileData can Add keys again.
        /// SendSafetyPara indexes dicPra by the safety group name, so it must follow LoadFileData.
        /// The grid edit handlers are attached last.
        /// </summary>
        private void innitialUI()
        {
            uC_SequenceRunState.Ini = false;
            // Dictionary.Add throws on a duplicate key, so both maps are emptied before
            // LoadFileData refills them.
            dicPraAll.Clear();
            dicPra.Clear();

            CreateControls();
            LoadFileData();
            SendSafetyPara();
            // Redraws the grid from HelperCommon.ls_ParaInfo, which SendSafetyPara has just
            // filled.
            uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();
            // CellBeginEdit runs before EditingControlShowing, so ModelSetting is set by the time
            // the combo box is bound.
            uC_SequenceRunState.dgv_SequenceRunState.CellBeginEdit += Dgv_SequenceRunState_CellBeginEdit;
            uC_SequenceRunState.dgv_SequenceRunState.EditingControlShowing += dgvTableFields_EditingControlShowing;
        }

        /// <summary>
        /// Public so a host can initialize early; the isInited flag makes later calls no-ops. It
        /// loads command settings, adds tree images, initializes the child grid control and
        /// subscribes to its result, register-block, single-value and serial-error events.
        /// </summary>
        public void US_ExperSequence_Init(Device Mydevice, Control control)
        {
            if (!isInited)
            {
                this.control = control;

                // Wraps the shared sequence list in a BindingList.
                BindingListSequenceConfigList = new BindingList<SequenceConfigList>(HelperDAL.ls_SequenceConfigLists);

                ControlCmdData.LoadSetting();

                // Appends three ellipse bitmaps, in the order light gray, blue, dark green, after
                // any images loaded from the designer resource stream.
                imgLs_SequenceListTree.Images.Add(HelperWin.GetBitmapEllipse(Color.LightGray));
                imgLs_SequenceListTree.Images.Add(HelperWin.GetBitmapEllipse(Color.FromArgb(20, 136, 255)));
                imgLs_SequenceListTree.Images.Add(HelperWin.GetBitmapEllipse(Color.DarkGreen));



                // The designer leaves Downloader and Devicer null, so the subscriptions below
                // depend on Init having set them first.
                uC_SequenceRunState.Init(Mydevice, control);
                uC_SequenceRunState.OnResultString += this.ShowResultString;

                // Register-block responses go to ResolveParaData, which decodes them into dicPra.
                uC_SequenceRunState.Downloader.OnReceivedLst += ResolveParaData;

                // Single-value read or write results go to OnResolveSingleData.
                uC_SequenceRunState.Downloader.OnReseiveModel += OnResolveSingleData;
                uC_SequenceRunState.Devicer.OnSerialError += Downloader_OnSerialError;

                isInited = true;
            }
        }

       
        /// <summary>
        /// Loads the safety group at startup. It opens the port if needed, sets strDicname, shows a
        /// status line, requests register blocks and appends the safety entries to the grid list.
        /// Values fill in later as responses arrive.
        /// </summary>
        private void SendSafetyPara()
        {
            if (!uC_SequenceRunState.Devicer.serialPortHelper.IsConnected)
            {
                uC_SequenceRunState.Devicer.serialPortHelper.openSerial();
            }

            strDicname = PubLangSer.Lang(Langs.SafetyCircular);
            // Start addresses of the blocks to request; readPara asks for 125 registers from each
            // one.
            List<short> loadPara = new List<short> { 1, 1, 120, 239, 360, 700 };
            // The status depends on whether the open attempt above succeeded. The reads are issued
            // in either case.
            if (!uC_SequenceRunState.Devicer.serialPortHelper.IsConnected)
            {
                Result = "         " + strDicname + " 读取错误!";
            }
            else
                Result = "         " + strDicname + " " + PubLangSer.Lang(Langs.reading) + "...";
            readPara(loadPara);
            // Appends rather than replaces, and requires LoadFileData to have created the safety
            // group key.
            HelperCommon.ls_ParaInfo.AddRange(dicPra[PubLangSer.Lang(Langs.SafetyCircular) ?? ""]);
        }

        #endregion

        #region 界面初始化

        /// <summary>
        /// 读取文件数据
        /// </summary>
        private void LoadFileData()
        {
            // Builds the parameter model row by row. A new group list begins each time column 3
            // changes. Rows with a matching language entry get a filled ParaInfo, which is also
            // added to lstPara.
            DataTable dt = HelperCommon.ReadFromExcel(allDataPath);
            List<ModelSetting> ls_Lang = DuiHelperSetting.GetDataType("Langs");
            // Only language settings whose Key contains "En" are used to match parameter names.
            List<ModelSetting> ls_LangEn = ls_Lang.FindAll(o => o.Key.Contains("En"));
            string str_lastMark = null;
            int m_index = 0;
            List<ParaAll> ls_ParaAlls = new List<ParaAll>();
            List<ParaInfo> ls_Inf = new List<ParaInfo>();

            // Rows of one group must be contiguous. If a group value appeared again after another
            // group, its key would be added a second time and Add would throw.
            for (int iDt = 0; iDt < dt.Rows.Count; iDt++)
            {
                // 一級菜單
                string strFlm = dt.Rows[iDt][3].ToString();

                ParaAll para = new ParaAll();
                ParaInfo temp = new ParaInfo();
                string tempname = dt.Rows[iDt][0].ToString();
                // For a name with dots, only the text between the first and second dot is kept;
                // for example "12.Voltage" becomes "Voltage".
                if (dt.Rows[iDt][0].ToString().Contains('.'))
                {
                    tempname = dt.Rows[iDt][0].ToString().Split('.')[1];
                }
                para.Paraname = tempname;
                para.Addr = dt.Rows[iDt][1].ToString();
                para.FirstLevelMenu = dt.Rows[iDt][3].ToString();
                para.SecondLevelMenu = dt.Rows[iDt][2].ToString();
                // If column 2 names a Langs member, it is replaced by its localized text. "电压无功"
                // also gets a "(QV)" suffix.
                if (Enum.TryParse(para.SecondLevelMenu, out Langs langType))
                {
                    if (para.SecondLevelMenu == "电压无功")
                    {
                        para.SecondLevelMenu = PubLangSer.Lang(langType) + "(QV)";

                    }
                    else
                        para.SecondLevelMenu = PubLangSer.Lang(langType);
                }

                para.Remark = dt.Rows[iDt][4].ToString().Trim();

                // Matches the sheet name against the Chinese text of the language entries,
                // ignoring surrounding spaces.
                ModelSetting lstPara_temp = ls_LangEn.Find(o => o.CN.Trim() == para.Paraname.Trim());

                if (lstPara_temp != null)
                {
                    // Picks the display name for CN, EN or TW. For any other language, ParaName is
                    // left unset.
                    if (PubLangSer.Language == "CN")
                        temp.ParaName = lstPara_temp.CN;
                    else if (PubLangSer.Language == "EN")
                        temp.ParaName = lstPara_temp.EN;
                    else if (PubLangSer.Language == "TW")
                        temp.ParaName = lstPara_temp.Value;

                    temp.ParaPropertyName = para.SecondLevelMenu;

                    temp.IsAutoBegin = false;
                    temp.Remark = lstPara_temp.Marker;
                    // Marker is split on '_': part 0 names the ReadType, part 1 is the ratio and
                    // part 2 is the data-source key. For example, "A02_10_K" gives Type A02, Ratio
                    // 10 and the data sources listed under "K". Markers need at least three parts.
                    string datasource = lstPara_temp.Marker.Split('_')[2];
                    List<DataSourceItem> cmdList = ControlCmdData.GetDataSourceItem(datasource);
                    temp.DataSources = cmdList;
                    temp.Value = "";
                    temp.Addr = para.Addr;
                    temp.CN = lstPara_temp.CN;
                    temp.EN = lstPara_temp.EN;
                    temp.TW = lstPara_temp.Value;
                    // Starts empty; a drop-down selection later stores the chosen item's Index
                    // here.
                    temp.RTUrange = "";
                    temp.Type = (Obvalio.Core.ReadType)Enum.Parse(typeof(ReadType), lstPara_temp.Marker.Split('_')[0]);
                    temp.Ratio = Convert.ToDouble(lstPara_temp.Marker.Split('_')[1]);
                    temp.Unite = dt.Rows[iDt][7].ToString().Trim();
                    // Built once from unit, ratio and range; it is shown as the tooltip of column
                    // 3 in CellBeginEdit.
                    temp.RTURemark = string.Format("{0}:{1},{2}:{3},{4}:{5}", PubLangSer.Lang(Langs.UnitAh), temp.Unite, PubLangSer.Lang(Langs.Ratio), temp.Ratio, PubLangSer.Lang(Langs.TotalRange), temp.RTUrange);
                    lstPara.Add(temp);
                }

                // A change in column 3 starts a new group and registers both lists under the
                // localized group name, parsed as a Langs member.
                if (str_lastMark != strFlm)
                {
                    // The first group reuses the lists created before the loop; later groups get
                    // fresh lists.
                    if (m_index != 0)
                    {
                        ls_ParaAlls = new List<ParaAll>();
                        ls_Inf = new List<ParaInfo>();
                    }
                    str_lastMark = strFlm;
                    dicPraAll.Add(PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), str_lastMark)), ls_ParaAlls);
                    dicPra.Add(PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), str_lastMark)), ls_Inf);
                    m_index++;
                }

                // Every row is added to its group, including rows with no language match, which
                // add a blank ParaInfo.
                ls_Inf.Add(temp);
                ls_ParaAlls.Add(para);
            }
        }

        /// <summary>
        /// 動態創建控件
        /// </summary>
        private void CreateControls()
        {
            // Adds one radio button per group to pl_totalname. With x starting at 20 and stepping
            // by 100, the buttons sit at x = 20, 120, 220 and 320, with y = 5.
            try
            {
                //创建工具条
                ToolStrip toolStrip = new ToolStrip();
                int positionX = 20;
                foreach (var item in lststr)
                {
                    RadioButton tsb = new RadioButton()
                    {
                        Name = "TSB_" + item,
                        Width = 56,
                        Text = PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), item))
                    };
                    // The safety group starts checked, matching the group that SendSafetyPara
                    // loads at startup.
                    if (item == "安规参数")
                    {
                            tsb.Checked = true;
                    }
                    tsb.Location = new Point(positionX, 5);
                    //控制工具条按钮大小
                    tsb.Width = 100;
                    tsb.Click += StripButton_Click;

                    // The panel also holds the two status labels, so StripButton_Click filters its
                    // children by type.
                    pl_totalname.Controls.Add(tsb);
                    //控制工具条按钮间距
                    positionX = positionX + 100;
                }

            }
            catch (Exception e)
            {
                // Errors are logged; buttons after the failing one are not created.
                DuiHelperLog.WriteErrorLog(e);
            }
        }

        /// <summary>
        /// 界面右键事件
        /// </summary>
        private void RightClick(object sender, EventArgs e)
        {

            // Dispatches on the menu item's Tag: "Refresh", "Send" or "Set". Any other Tag does
            // nothing.
            ToolStripMenuItem toolStrip = sender as ToolStripMenuItem;
            switch (toolStrip.Tag as string)
            {
                case "Refresh":
                    // Refresh rebuilds the grid list from the active group's entries without
                    // issuing new reads.
                    if (isInited && strDicname != "")
                    {
                        HelperCommon.ls_ParaInfo.Clear();
                        HelperCommon.ls_ParaInfo.AddRange(dicPra[strDicname ?? ""]);
                        uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();
                    }
                    break;
                case "Send":
                    uC_SequenceRunState.SelectSendData();
                    break;
                case "Set":
                    uC_SequenceRunState.setSingleData();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 显示工具条的结果
        /// </summary>
        /// <param name="obj"></param>
        private void ShowResultString(string obj)
        {
            // Skipped before the handle exists, because BeginInvoke needs one.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new Action(() =>
                {
                    if (obj.Contains("Unsucceed"))
                    {
                        toolStripTextBoxCMD.ForeColor = Color.Red;
                    }
                    else
                        toolStripTextBoxCMD.ForeColor = Color.Blue;
                    toolStripTextBoxCMD.Text = "结果 :  " + obj;
                }));
            }
        }

        /// <summary>
        /// 导出文件
        /// </summary>
        private void ExportExcelFile(object sender, EventArgs e)
        {
            // Export is done entirely by the child grid control.
            uC_SequenceRunState.ExportExecl();
        }

        #endregion

        #region 界面载入修改事件

        /// <summary>
        /// Controls which cells of a row can be edited. Column 3 is the typed value and column 4 is
        /// the drop-down. A row with DataSources can edit only column 4, and a row without them
        /// only column 3. ModelSetting and CurrentRowIndex are also set here for later handlers.
        /// </summary>
        private void Dgv_SequenceRunState_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            //不可编辑的列变色
            DataGridViewRow dr = uC_SequenceRunState.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].OwningRow;
            uC_SequenceRunState.CurrentRowIndex = dr.Index;
            ModelSetting = dr.DataBoundItem as ParaInfo;
            if (e.ColumnIndex == 3)
            {
                uC_SequenceRunState.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ModelSetting.RTURemark;
                // For address "45", an empty value cell is prefilled with the current time as
                // "yyyy-MM-dd HH:mm:ss".
                if (ModelSetting.Addr == "45" && (string)uC_SequenceRunState.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == "")
                {
                    uC_SequenceRunState.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss");
                }
            }
            // Rows without a choice list cannot open the drop-down column.
            if (ModelSetting.DataSources == null && e.ColumnIndex == 4)
            {
                e.Cancel = true;
            }

            if (ModelSetting.DataSources != null && e.ColumnIndex == 3)
            {
                // Rows with a choice list cannot be typed into; the cancelled value cell is
                // greyed.
                e.Cancel = true;
                uC_SequenceRunState.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.FromArgb(190, 190, 190);

            }


            //改变数据类型或编辑器类型
            DataGridView dataGridView = sender as DataGridView;
            // Type-name check for a combo cell; RowIndex -1 would be the header row.
            if (dataGridView.CurrentCell.GetType().Name == "DataGridViewComboBoxCell" && dataGridView.CurrentCell.RowIndex != -1)
            {
                DataGridViewComboBoxCell dataGridViewComboBoxCell = dataGridView.CurrentCell as DataGridViewComboBoxCell;
                // Binds the row's choices, showing Content and storing Index. DisplayStyle Nothing
                // hides the drop-down arrow until editing begins.
                dataGridViewComboBoxCell.DataSource = ModelSetting.DataSources;
                string displayMember = "Content";
                string valueMember = "Index";
                dataGridViewComboBoxCell.FlatStyle = FlatStyle.Flat;
                dataGridViewComboBoxCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                dataGridViewComboBoxCell.DisplayMember = displayMember;
                dataGridViewComboBoxCell.ValueMember = valueMember;
                if (dataGridViewComboBoxCell.DataSource != null)
                {
                    //下拉框引起的编辑后值设定控件不可读写
                    uC_SequenceRunState.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].ReadOnly = true;
                    uC_SequenceRunState.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].Style.BackColor = Color.FromArgb(190, 190, 190);

                }
            }

        }
        #endregion

        #region 界面功能区

        /// <summary>
        ///工具條按鈕 改变焦点效果
        /// </summary>
        private void StripButton_Click(object sender, EventArgs e)
        {
            // Handles a group button. It opens the port if needed, clears both status labels,
            // unchecks the other group buttons, fills the grid with the chosen group and issues
            // that group's register reads.
            if (!uC_SequenceRunState.Devicer.serialPortHelper.IsOpened)
                uC_SequenceRunState.Devicer.serialPortHelper.openSerial();

            toolStripTextBox.Text = "";
            toolStripTextBoxCMD.Text = "";
            RadioButton item = sender as RadioButton;
            if (item != null)
            {
                foreach (var button in pl_totalname.Controls)
                {
                    if (button.GetType() == typeof(RadioButton))
                    {
                        RadioButton item2 = button as RadioButton;
                        //点击当前Button时除当前Button之外其它所有Button样式重置
                        if (item2.Name != item.Name)
                        {
                            item2.Checked = false;
                        }
                    }
                }

                // Recovers the group key from the button name, e.g. "TSB_系统参数" gives "系统参数".
                string str = item.Name.Split('_')[1];
                DicCheck.Clear();
                DicCheck.Add(str, item.Checked);
                List<ModelSetting> ls_Lang = DuiHelperSetting.GetDataType("Langs");
                // Finds the language setting whose Key contains the group key. Its CN text must be
                // a member name of both Langs and ParaType.
                ModelSetting lstLang = ls_Lang.Find(o => o.Key.Contains(str));
                strDicname = PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), lstLang.CN));
                ParaType funcType = (ParaType)Enum.Parse(typeof(ParaType), lstLang.CN);
                if (!uC_SequenceRunState.Devicer.serialPortHelper.IsConnected)
                {
                    Result = "         " + strDicname + " 读取错误!";
                }
                else
                    Result = "         " + strDicname + " " + PubLangSer.Lang(Langs.reading) + "...";
                // Continues only when the localized group name was registered by LoadFileData.
                if (DicCheck.ContainsKey(str) && lstLang != null && dicPraAll.ContainsKey(strDicname))
                {
                    try
                    {
                        uC_SequenceRunState.Ini = false;
                        HelperCommon.ls_ParaInfo.Clear();
                        for (int i = 0; i < dicPra[strDicname ?? ""].Count; i++)
                        {
                            ParaInfo temp = dicPra[strDicname ?? ""][i];
                            // Clears leftover typed input on each entry before the group is shown
                            // again.
                            temp.Input = "";
                        }

                        HelperCommon.ls_ParaInfo.AddRange(dicPra[strDicname ?? ""]);
                        this.uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();
                        uC_SequenceRunState.CurrentRowIndex = 0;
                        if (dicPra.ContainsKey(strDicname ?? ""))
                        {
                            // Each case requests 125 registers from each listed start. The last
                            // block of each group triggers the success status in
                            // OnResolveArraydata: 700 for safety, 1000 for system, 539 for control
                            // and 368 for the other group.
                            switch (funcType)
                            {
                                case ParaType.Para_SafetyCircular:
                                    List<short> loadPara = new List<short> { 1, 120, 239, 360, 700 };
                                    readPara(loadPara);
                                    break;
                                case ParaType.Para_SystemParameters:
                                    List<short> loadPara2 = new List<short> { 42, 533, 1000, 3021 };
                                    readPara(loadPara2);
                                    break;
                                case ParaType.Para_ControlParameters:
                                    List<short> loadPara3 = new List<short> { 0, 232, 305, 539 };
                                    readPara(loadPara3);
                                    break;
                                case ParaType.Para_OtherParameters:
                                    uC_SequenceRunState.Downloader.ReadArrayRegisterData(3, CommonHelper.Address, 45, strDicname, 125);
                                    uC_SequenceRunState.Downloader.ReadArrayRegisterData(3, CommonHelper.Address, 368, strDicname, 125);
                                    break;
                                default:
                                    break;
                            }

                        }

                        // The task body does no work and returns true. Its continuation re-lists
                        // the active group on the UI thread; the tip message shows only for a
                        // false result.
                        taskLoadata = Task.Factory.StartNew(() =>
                        {
                            try
                            {


                                return true;

                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }).ContinueWith(t =>
                        {
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    if (t.Result)
                                    {
                                        HelperCommon.ls_ParaInfo.Clear();
                                        HelperCommon.ls_ParaInfo.AddRange(dicPra[strDicname ?? ""]);
                                        uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();

                                    }
                                    else
                                    {
                                        Result = PubLangSer.Lang(Langs.Replace_MethinTips1);
                                    }
                                }));
                            }
                        });

                    }
                    catch (Exception ex)
                    {
                        // Errors while filling or reading are logged; the labels keep the status
                        // already set.
                        DuiHelperLog.WriteErrorLog(ex);
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// 获取sequence
        /// </summary>
        private void trv_SequenceList_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Marshals to the UI thread; called off-thread before a handle exists, it does nothing.
        /// The previously selected node gets image 1 and the new node image 2. When starting, the
        /// running node gets 3. When not starting, the running node returns to 1.
        /// </summary>
        private void ChangeTreeNodeImage(bool isStartExper, TreeNode node)
        {
            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() => ChangeTreeNodeImage(isStartExper, node)));
                }
            }
            else
            {
                if (node != null)
                {
                    int Index;
                    //都先选中
                    if (SelTreeNode != null)
                    {
                        // Assigning SelectedImageIndex as well keeps the icon unchanged when the
                        // node is highlighted.
                        SelTreeNode.ImageIndex = SelTreeNode.SelectedImageIndex = Index = 1;//原选中节点，还原
                    }
                    SelTreeNode = node;
                    SelTreeNode.ImageIndex = SelTreeNode.SelectedImageIndex = Index = 2;

                    // For example, selecting node B while node A is running and isStartExper is
                    // true gives A image 3 and B image 2.
                    if (isStartExper)
                    {
                        //设置正在实验中的样式
                        if (CurrentExperTreeNode == SelTreeNode)
                        {
                            SelTreeNode.ImageIndex = SelTreeNode.SelectedImageIndex = Index = 3;
                        }
                        else
                        {
                            SelTreeNode.ImageIndex = SelTreeNode.SelectedImageIndex = Index = 2;
                        }
                        if (CurrentExperTreeNode != null)
                        {
                            CurrentExperTreeNode.ImageIndex = CurrentExperTreeNode.SelectedImageIndex = Index = 3;
                        }

                    }
                    else
                    {
                        if (CurrentExperTreeNode != null)
                        {//以前有实验中的节点且是选中的节点，恢复一些样式
                            CurrentExperTreeNode.ImageIndex = CurrentExperTreeNode.SelectedImageIndex = Index = 1;
                            SelTreeNode.ImageIndex = SelTreeNode.SelectedImageIndex = Index = 2;
                        }
                    }
                }
            }
        }

        #region 单元格绑定下拉框

        //下拉框绑定传数据
        private void dgvTableFields_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Reacts only to a combo box in column 4 named "dataSource", outside the header row.
            // It rebinds that cell to the row's choices stored by CellBeginEdit.
            if (e.Control is DataGridViewComboBoxEditingControl)
            {
                if (uC_SequenceRunState.dgv_SequenceRunState.CurrentCell.ColumnIndex == 4
                    && uC_SequenceRunState.dgv_SequenceRunState.CurrentCell.RowIndex != -1
                    && uC_SequenceRunState.dgv_SequenceRunState.CurrentCell.OwningColumn.Name == "dataSource")
                {
                    DataGridViewComboBoxCell dataGridViewSelectCell = uC_SequenceRunState.dgv_SequenceRunState.CurrentCell as DataGridViewComboBoxCell;
                    // Rebinding happens only when CellBeginEdit already gave this cell a data
                    // source.
                    if (dataGridViewSelectCell.DataSource != null)
                    {
                        dataGridViewSelectCell.DataSource = ModelSetting.DataSources;
                        dataGridViewComboBox = e.Control as DataGridViewComboBoxEditingControl;
                        if (dataGridViewComboBox != null)
                        {
                            // The grid reuses its editing control, so the handler is removed
                            // before it is added; repeated edits would otherwise stack
                            // subscriptions.
                            dataGridViewComboBox.SelectionChangeCommitted -= dataGridViewComboBox_SelectionChangeCommitted;
                            dataGridViewComboBox.SelectionChangeCommitted += dataGridViewComboBox_SelectionChangeCommitted;
                        }
                    }
                }
            }
        }

        //options绑定事件
        private void dataGridViewComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Applies a drop-down choice right away. The chosen Content goes into column 4. The
            // matching ls_ParaInfo entry gets the chosen Index in RTUrange and its Input cleared,
            // then setSingleData sends the value.
            try
            {
                ComboBox comboBox = sender as ComboBox;
                // The row comes from the first selected cell, which during editing is the cell
                // being edited.
                DataGridViewCell dgvc = uC_SequenceRunState.dgv_SequenceRunState.SelectedCells[0];
                DataGridViewRow dgvr = dgvc.OwningRow;
                ParaInfo selectParaInfo = dgvr.DataBoundItem as ParaInfo;
                uC_SequenceRunState.dgv_SequenceRunState.CurrentRow.Cells[4].Value = ((DataSourceItem)((ComboBox)sender).SelectedItem).Content;
                // Entries are matched on both address and Chinese name, since several parameters
                // can share one address.
                ParaInfo lstPara = HelperCommon.ls_ParaInfo.Find(o => o.Addr == selectParaInfo.Addr && o.CN == selectParaInfo.CN);
                if (lstPara != null)
                {
                    // For example, choosing an item with Index 2 sets RTUrange to "2" and
                    // RTUOriginalValue to that item's Content.
                    lstPara.RTUrange = ((DataSourceItem)((ComboBox)sender).SelectedItem).Index.ToString();
                    lstPara.Input = "";
                    lstPara.RTUOriginalValue = ((DataSourceItem)((ComboBox)sender).SelectedItem).Content;
                }
                uC_SequenceRunState.setSingleData();
            }
            catch (Exception)
            {

                // Exceptions are rethrown to the caller unchanged.
                throw;
            }

        }
        #endregion

        #region 读取返回数据解析
        /// <summary>
        /// 将modbus返回数据解析到model 实体
        /// </summary>
        /// <param name="redata">所读寄存器地址的参数</param>
        /// <param name="firstadd">起始地址</param>
        /// <param name="str">解析的分组</param>
        private bool OnResolveArraydata(List<int> redata, Int16 firstadd, string str)
        {
            // Word i of the response belongs to address firstadd + i; for example, with firstadd
            // 120, word 3 is address "123". Every entry in the group with that address is decoded
            // by its Type. Returns true when group and data are both non-empty. An unknown group
            // key or a parse error gives false.
            bool b = false;
            try
            {
                if (str != "")
                {
                    if (redata.Count > 0)
                    {
                        for (int i = 0; i < redata.Count; i++)
                        {
                            List<ParaInfo> ls = dicPra[str].FindAll(o => o.Addr.Trim() == (i + firstadd).ToString().Trim());
                            if (ls == null)
                            {
                                ls = null;
                                continue;
                            }

                            for (int j = 0; j < ls.Count; j++)
                            {
                                switch (ls[j].Type)
                                {
                                    case ReadType.Bite:
                                        // For Bite, Ratio is the bit position. With Ratio 3 and
                                        // word 10 (binary 1010), (10 >> 3) & 1 = 1.
                                        ls[j].Value = readResolveBite((int)ls[j].Ratio, redata[i]);
                                        break;
                                    case ReadType.A02L:
                                        ls[j].Value = this.readResolveA02L(ls[j].Ratio, redata[i]);
                                        break;
                                    case ReadType.A02:
                                        ls[j].Value = this.readResolveA02(ls[j].Ratio, redata[i]);
                                        break;
                                    case ReadType.A:
                                        ls[j].Value = this.readResolveA(Convert.ToInt16(ls[j].Addr), ls[j].Ratio, redata[i]);
                                        if (ls[j].Addr == "1")
                                        {
                                            // Address "1" is shown as at least eight binary
                                            // digits, e.g. "5" becomes "00000101". The decoded
                                            // value must be an integer string for Int32.Parse.
                                            ls[j].Value = Convert.ToString(Int32.Parse(ls[j].Value), 2).PadLeft(8, '0');
                                        }
                                        // A ratio of 2000 means the stored value is 2000 divided
                                        // by the word; for example, word 40 gives "50".
                                        if (ls[j].Ratio == 2000)
                                        {
                                            ls[j].Value = Convert.ToString(ls[j].Ratio / redata[i]);
                                        }
                                        break;
                                    case ReadType.Thousand:
                                        ls[j].Value = this.readResolve1000(Convert.ToInt16(ls[j].Addr), redata[i]);
                                        break;
                                    case ReadType.ElectricalEnergy:
                                        ls[j].Value = this.readElectricalEnergy(ls[j].Ratio, redata[i]);
                                        break;
                                    default:
                                        break;
                                }
                                // A freshly read value has no pending original from the drop-down,
                                // so RTUOriginalValue is cleared.
                                ls[j].RTUOriginalValue = "";
                            }
                        }
                        b = true;
                        // These start addresses end a group's read sequence, so reaching one
                        // reports the group as read. The Result setter then unlocks the value
                        // columns.
                        if (firstadd == 700 || firstadd == 1000 || firstadd == 399 || firstadd == 368 || firstadd == 539)
                        {
                            Result = "         " + strDicname + " " + PubLangSer.Lang(Langs.ReadID13Sucess);
                        }
                    }
                }
                return b;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Scales a register by 65536 / ratio; for example, data 2 and ratio 4 give "32768".
        /// </summary>
        public string readElectricalEnergy(double ratio, int data)
        {
            string strsearchBuffer = (Convert.ToDouble(data) / ratio * 65536).ToString();
            return strsearchBuffer;
        }

        /// <summary>
        /// Issues one request of 125 registers per start address, tagged with the current
        /// strDicname. An exception is logged and the remaining addresses are skipped.
        /// </summary>
        private void readPara(List<short> vs4)
        {
            try
            {
                for (int i = 0; i < vs4.Count; i++)
                {
                    if (!uC_SequenceRunState.Downloader.deviceShinebus.serialPortHelper.IsConnected)
                    {
                        uC_SequenceRunState.Downloader.deviceShinebus.serialPortHelper.openSerial();
                    }
                    uC_SequenceRunState.Downloader.ReadArrayRegisterData(3, CommonHelper.Address, vs4[i], strDicname, 125);
                }

            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e);
            }
        }


        #endregion

        #region 查找
        /// <summary>
        /// 点击查询
        /// </summary>
        private void SearchBtnClick(object sender, EventArgs e)
        {
            // Filters lstPara by parameter name or sub-menu name. The lower-cased name is also
            // tested, so "volt" finds "Voltage" but "VOLT" does not. An empty query leaves the
            // grid empty, because the list is cleared first.
            HelperCommon.ls_ParaInfo.Clear();
            string str = tstxt_searchContent.Text.Trim();
            if (!string.IsNullOrEmpty(str))
            {
                List<ParaInfo> searchPro = new List<ParaInfo>();
                foreach (var item in lstPara)
                {
                    if (item.ParaName.IndexOf(str) > -1 || item.ParaPropertyName.IndexOf(str) > -1 || item.ParaName.ToLower().IndexOf(str) > -1)
                    {
                        searchPro.Add(item);
                    }
                }
                HelperCommon.ls_ParaInfo.Clear();
                HelperCommon.ls_ParaInfo.AddRange(searchPro);
                uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();
            }
            uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();
        }

        /// <summary>
        /// 文本框内容改变刷新
        /// </summary>
        private void SearchTextChange(object sender, EventArgs e)
        {
            // Runs on every keystroke, with the same rules as the search button but without the
            // sub-menu match.
            HelperCommon.ls_ParaInfo.Clear();
            string str = tstxt_searchContent.Text.Trim();
            if (!string.IsNullOrEmpty(str))
            {
                List<ParaInfo> searchPro = new List<ParaInfo>();
                foreach (var item in lstPara)
                {
                    if (item.ParaName.IndexOf(str) > -1 || item.ParaName.ToLower().IndexOf(str) > -1)
                    {
                        searchPro.Add(item);
                    }
                }
                HelperCommon.ls_ParaInfo.Clear();
                HelperCommon.ls_ParaInfo.AddRange(searchPro);
                uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();
            }
            uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();
        }
        #endregion

        /// <summary>
        /// 解析串口返回的数据，返回的是整个列表的数据
        /// </summary>
        /// <param name="arg1">返回读取到的数据</param>
        /// <param name="arg2">寄存器首位数</param>
        /// <param name="arg3">读写的参数类型</param>
        /// <param name="arg4">是否已经读寄存器全部数据</param>
        private void ResolveParaData(List<int> arg1, short arg2, string arg3, bool arg4, string code)
        {
            // Handles Downloader.OnReceivedLst. arg3 is the group the request was tagged with.
            // Decoding happens on the calling thread, and the grid is redrawn on the UI thread
            // only when arg4 reports the whole read finished.
            try
            {

                // Only while this view's key is the active UI key; otherwise responses are
                // ignored.
                if (PubBDC.KeyUI == thisKeyName)
                {
                    if (arg1.Count > 0)
                    {//如果返回的长度不为0就开始解析
                        this.OnResolveArraydata(arg1, arg2, arg3);
                        if (arg4)
                        {
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new Action(() =>
                                    {
                                        uC_SequenceRunState.Bl_SequenceRunStates.ResetBindings();
                                    }));
                            }
                        }
                    }
                    else
                    {
                        Debug.WriteLine("没有解析数据");
                    }
                }
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e);
                return;
            }
        }
        //读写事件触发
        private void OnResolveSingleData(object sender, ShineBus.Common.AllEvent.SendEventArgs e)
        {
            // Applies a single-value result to each ls_ParaInfo entry whose address equals
            // e.Sender.Name. A failed flag keeps the old value. A success sets Value, and also
            // Input for entries without a choice list. The flag is then reported and the row at
            // CurrentRowIndex is redrawn.
            try
            {
                List<ParaInfo> ls_ParaInfo = HelperCommon.ls_ParaInfo.FindAll(o => o.Addr == e.Sender.Name);
                for (int iLs_ParaInfo = 0; iLs_ParaInfo < ls_ParaInfo.Count; iLs_ParaInfo++)
                {
                    ParaInfo temp = ls_ParaInfo[iLs_ParaInfo];
                    // Address "1" is skipped, so it keeps the binary form set by the
                    // register-block decode.
                    if (temp == null || e.Sender.Name == "1")
                        continue;

                    if (e.Sender.Flag.Contains("Unsucceed"))
                    {
                        temp.Value = temp.Value;
                    }
                    else
                    {
                        temp.Value = e.Sender.Content;
                        if (temp.DataSources == null)
                        {
                            temp.Input = e.Sender.Content;
                        }
                    }

                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            uC_SequenceRunState.OnResultString(e.Sender.Flag);
                            uC_SequenceRunState.Bl_SequenceRunStates.ResetItem(uC_SequenceRunState.CurrentRowIndex);
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 串口打开失败
        /// </summary>
        private void Downloader_OnSerialError(string obj)
        {
            // A null error message is shown as empty text.
            Result = obj ?? "";
        }
        #region 串口响应数据运算
        /// <summary>
        /// 其他数据区运算
        /// </summary>
        /// <param name="data">寄存器数据</param>
        /// <param name="iRatio">比例</param>
        private string readResolveA02(double ratio, int data)
        {
            // Divides by the ratio, e.g. 235 / 10 = "23.5". A ratio of 0 shows the raw word
            // instead.
            string strsearchBuffer = (Convert.ToDouble(data) / ratio).ToString();
            if (ratio == 0)
                strsearchBuffer = (Convert.ToDouble(data)).ToString();
            return strsearchBuffer;
        }

        /// <summary>
        /// 其他数据区运算
        /// </summary>
        /// <param name="data">寄存器数据</param>
        /// <param name="iRatio">比例</param>
        private string readResolveA(Int16 addr, double ratio, int data)
        {
            // Address 123 is read as signed: words above 32768 have 65536 subtracted, so 65436
            // becomes -100.
            if (data > 32768 && addr == 123)
            {
                data = data - 65536;
            }
            string str = (Convert.ToDouble(data) / ratio).ToString();
            int decimalIndex = str.IndexOf(".");
            if (decimalIndex < 0)
            {
                decimalIndex = str.Length;
            }

            // Counts the digits after the decimal point; with no point the count is -1. More than
            // two digits are rounded to one, e.g. 1/3 gives "0.3", except when the ratio is 0.05.
            int intPosition = str.Length - decimalIndex - 1;
            if (intPosition > 2 && ratio.ToString() != "0.05")
            {
                str = (Convert.ToDouble(data) / ratio).ToString("#0.0");
            }


            // Ratios 20 and 50 multiply instead of divide and replace the earlier result; for
            // example, word 7 with ratio 20 gives "140".
            if (ratio == 20 || ratio == 50)
            {
                str = (Convert.ToDouble(data) * ratio).ToString("#0");
            }
            return str;
        }
        /// <summary>
        /// 千分表运算处理
        /// </summary>
        /// <param name="iAddr">地址</param>
        /// <param name="data">寄存器数据</param>
        private string readResolve1000(Int16 iAddr, int data)
        {
            string str = "";
            // Address 5 is stored with an offset of 10000 and a scale of 10000; for example, 9800
            // gives "-0.02". Other addresses are shown raw.
            if (iAddr == 5)
            {
                str = ((Convert.ToDouble(data) - 10000) / 10000).ToString();
            }
            else
            {
                str = (Convert.ToDouble(data)).ToString();
            }

            return str;
        }
        /// <summary>
        /// 校准参数区运算
        /// </summary>
        /// <param name="data">寄存器数据</param>
        /// <param name="ratio">比例</param>
        private string readResolveA02L(double ratio, int data)
        {
            // Keeps only bytes[0], which is the low byte on little-endian hosts: word 0x1234 with
            // ratio 1 gives 0x34 = "52".
            byte[] bytes = BitConverter.GetBytes(data);
            int sc = Convert.ToInt32(bytes[0]);
            return (Convert.ToDouble(sc) / ratio).ToString();
        }
        /// <summary>
        /// 保护设置区运算
        /// </summary>
        /// <param name="data">寄存器数据</param>
        /// <param name="iBit">第几位</param>
        private string readResolveBite(int iBit, int data)
        {
            // Returns "0" or "1" for the bit at position iBit.
            int temp = (data >> iBit) & 1;
            string str = temp.ToString();
            return str;
        }
        #endregion

        #region 释放控件
        protected override void Dispose(bool disposing)
        {
            // Task.Dispose throws for a task that has not finished, so only a completed
            // taskLoadata is disposed.
            if (disposing && (components != null))
            {
                if (taskLoadata != null)
                {
                    if (taskLoadata.IsCompleted)
                    {
                        taskLoadata.Dispose();
                    }
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 组件设计器生成的代码
        /// <summary>
        /// Builds the layout. The top split holds the group-button panel, with its two status
        /// labels, and the search strip. The bottom split holds uC_SequenceRunState, whose context
        /// menu is Tree_Menu. The menu Tags "Refresh", "Send" and "Set" drive RightClick; the
        /// search box and button feed the two search handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_Para));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.spc_Layout = new System.Windows.Forms.SplitContainer();
            this.Tree_Menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Tree_Menu_Ref = new System.Windows.Forms.ToolStripMenuItem();
            this.发送ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导出文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imgLs_SequenceListTree = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tstxt_searchContent = new System.Windows.Forms.ToolStripTextBox();
            this.tsbtn_search = new System.Windows.Forms.ToolStripButton();
            this.gb_ConfigList = new System.Windows.Forms.GroupBox();
            this.uC_SequenceRunState = new UC_SequenceRunState();
            this.dgv_ExperRecordMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Menu_Refreah = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Select = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_UnSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Del = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Clone = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Export = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_MoreCols = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMI_State = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMI_ST = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMI_ET = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_DataAnalysis = new System.Windows.Forms.ToolStripMenuItem();
            this.imgLs_SequenceList = new System.Windows.Forms.ImageList(this.components);
            this.toolTiplist = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.pl_totalname = new System.Windows.Forms.Panel();
            this.toolStripTextBox = new System.Windows.Forms.Label();
            this.toolStripTextBoxCMD = new System.Windows.Forms.Label();
            this.treeGridView1 = new ExpandableGridView.TreeGridView();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Layout)).BeginInit();
            this.spc_Layout.SuspendLayout();
            this.Tree_Menu.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.gb_ConfigList.SuspendLayout();
            this.dgv_ExperRecordMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.pl_totalname.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Layout
            // 
            this.spc_Layout.BackColor = System.Drawing.Color.Gainsboro;
            this.spc_Layout.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Layout.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.spc_Layout.Location = new System.Drawing.Point(214, 254);
            this.spc_Layout.Name = "spc_Layout";
            this.spc_Layout.Panel1.BackColor = System.Drawing.Color.White;
            this.spc_Layout.Panel1MinSize = 180;
            this.spc_Layout.Panel2.BackColor = System.Drawing.Color.White;
            this.spc_Layout.Size = new System.Drawing.Size(997, 158);
            this.spc_Layout.SplitterDistance = 200;
            this.spc_Layout.SplitterWidth = 2;
            this.spc_Layout.TabIndex = 1;
            // 
            // Tree_Menu
            // 
            this.Tree_Menu.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Tree_Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Tree_Menu_Ref,
            this.发送ToolStripMenuItem,
            this.设置ToolStripMenuItem,
            this.导出文档ToolStripMenuItem});
            this.Tree_Menu.Name = "contextMenuStripTreeView";
            this.Tree_Menu.Size = new System.Drawing.Size(119, 92);
            // 
            // Tree_Menu_Ref
            // 
            this.Tree_Menu_Ref.Name = "Tree_Menu_Ref";
            this.Tree_Menu_Ref.Size = new System.Drawing.Size(118, 22);
            this.Tree_Menu_Ref.Tag = "Refresh";
            this.Tree_Menu_Ref.Text = "刷新";
            this.Tree_Menu_Ref.Click += new System.EventHandler(this.RightClick);
            // 
            // 发送ToolStripMenuItem
            // 
            this.发送ToolStripMenuItem.Name = "发送ToolStripMenuItem";
            this.发送ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.发送ToolStripMenuItem.Tag = "Send";
            this.发送ToolStripMenuItem.Text = "读取";
            this.发送ToolStripMenuItem.Click += new System.EventHandler(this.RightClick);
            // 
            // 设置ToolStripMenuItem
            // 
            this.设置ToolStripMenuItem.Name = "设置ToolStripMenuItem";
            this.设置ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.设置ToolStripMenuItem.Tag = "Set";
            this.设置ToolStripMenuItem.Text = "设置";
            this.设置ToolStripMenuItem.Click += new System.EventHandler(this.RightClick);
            // 
            // 导出文档ToolStripMenuItem
            // 
            this.导出文档ToolStripMenuItem.Name = "导出文档ToolStripMenuItem";
            this.导出文档ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.导出文档ToolStripMenuItem.Text = "导出文档";
            this.导出文档ToolStripMenuItem.Click += new System.EventHandler(this.ExportExcelFile);
            // 
            // imgLs_SequenceListTree
            // 
            this.imgLs_SequenceListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLs_SequenceListTree.ImageStream")));
            this.imgLs_SequenceListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLs_SequenceListTree.Images.SetKeyName(0, "folder_open.png");
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tstxt_searchContent,
            this.tsbtn_search});
            this.toolStrip2.Location = new System.Drawing.Point(0, 30);
            this.toolStrip2.MinimumSize = new System.Drawing.Size(0, 36);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(1024, 36);
            this.toolStrip2.TabIndex = 2;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(71, 33);
            this.toolStripLabel1.Text = "   Looking:";
            // 
            // tstxt_searchContent
            // 
            this.tstxt_searchContent.BackColor = System.Drawing.SystemColors.Control;
            this.tstxt_searchContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tstxt_searchContent.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.tstxt_searchContent.Name = "tstxt_searchContent";
            this.tstxt_searchContent.Size = new System.Drawing.Size(120, 36);
            this.tstxt_searchContent.TextChanged += new System.EventHandler(this.SearchTextChange);
            // 
            // tsbtn_search
            // 
            this.tsbtn_search.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtn_search.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsbtn_search.Image = global::ShineBus.Properties.Resources.智能检测_click;
            this.tsbtn_search.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtn_search.Name = "tsbtn_search";
            this.tsbtn_search.Size = new System.Drawing.Size(23, 33);
            this.tsbtn_search.Text = "查找";
            this.tsbtn_search.ToolTipText = "查找参数";
            this.tsbtn_search.Click += new System.EventHandler(this.SearchBtnClick);
            // 
            // gb_ConfigList
            // 
            this.gb_ConfigList.Controls.Add(this.uC_SequenceRunState);
            this.gb_ConfigList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_ConfigList.Font = new System.Drawing.Font("宋体", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.gb_ConfigList.Location = new System.Drawing.Point(0, 0);
            this.gb_ConfigList.Name = "gb_ConfigList";
            this.gb_ConfigList.Size = new System.Drawing.Size(1024, 435);
            this.gb_ConfigList.TabIndex = 6;
            this.gb_ConfigList.TabStop = false;
            this.gb_ConfigList.Text = "para";
            // 
            // uC_SequenceRunState
            // 
            this.uC_SequenceRunState.Bl_SequenceRunStates = null;
            this.uC_SequenceRunState.ContextMenuStrip = this.Tree_Menu;
            this.uC_SequenceRunState.CurrentRowIndex = 0;
            this.uC_SequenceRunState.Devicer = null;
            this.uC_SequenceRunState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uC_SequenceRunState.Downloader = null;
            this.uC_SequenceRunState.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.uC_SequenceRunState.Ini = false;
            this.uC_SequenceRunState.Location = new System.Drawing.Point(3, 18);
            this.uC_SequenceRunState.Margin = new System.Windows.Forms.Padding(4);
            this.uC_SequenceRunState.Name = "uC_SequenceRunState";
            this.uC_SequenceRunState.Size = new System.Drawing.Size(1018, 414);
            this.uC_SequenceRunState.TabIndex = 0;
            // 
            // dgv_ExperRecordMenu
            // 
            this.dgv_ExperRecordMenu.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dgv_ExperRecordMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Refreah,
            this.Menu_Select,
            this.Menu_UnSelect,
            this.toolStripSeparator1,
            this.Menu_Del,
            this.Menu_Clone,
            this.Menu_Export,
            this.Menu_MoreCols,
            this.Menu_DataAnalysis});
            this.dgv_ExperRecordMenu.Name = "dgv_ExperRecordMenu";
            this.dgv_ExperRecordMenu.Size = new System.Drawing.Size(143, 186);
            // 
            // Menu_Refreah
            // 
            this.Menu_Refreah.Name = "Menu_Refreah";
            this.Menu_Refreah.Size = new System.Drawing.Size(142, 22);
            this.Menu_Refreah.Text = "刷新列表数据";
            // 
            // Menu_Select
            // 
            this.Menu_Select.Name = "Menu_Select";
            this.Menu_Select.Size = new System.Drawing.Size(142, 22);
            this.Menu_Select.Text = "勾选记录";
            // 
            // Menu_UnSelect
            // 
            this.Menu_UnSelect.Name = "Menu_UnSelect";
            this.Menu_UnSelect.Size = new System.Drawing.Size(142, 22);
            this.Menu_UnSelect.Text = "取消勾选";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
            // 
            // Menu_Del
            // 
            this.Menu_Del.Name = "Menu_Del";
            this.Menu_Del.Size = new System.Drawing.Size(142, 22);
            this.Menu_Del.Text = "删除选中记录";
            // 
            // Menu_Clone
            // 
            this.Menu_Clone.Name = "Menu_Clone";
            this.Menu_Clone.Size = new System.Drawing.Size(142, 22);
            this.Menu_Clone.Tag = "Clone";
            this.Menu_Clone.Text = "复制并粘帖";
            // 
            // Menu_Export
            // 
            this.Menu_Export.Name = "Menu_Export";
            this.Menu_Export.Size = new System.Drawing.Size(142, 22);
            this.Menu_Export.Text = "导出";
            // 
            // Menu_MoreCols
            // 
            this.Menu_MoreCols.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMI_State,
            this.tSMI_ST,
            this.tSMI_ET});
            this.Menu_MoreCols.Name = "Menu_MoreCols";
            this.Menu_MoreCols.Size = new System.Drawing.Size(142, 22);
            this.Menu_MoreCols.Text = "选择列...";
            // 
            // tSMI_State
            // 
            this.tSMI_State.Name = "tSMI_State";
            this.tSMI_State.Size = new System.Drawing.Size(118, 22);
            this.tSMI_State.Text = "状态";
            // 
            // tSMI_ST
            // 
            this.tSMI_ST.Name = "tSMI_ST";
            this.tSMI_ST.Size = new System.Drawing.Size(118, 22);
            this.tSMI_ST.Text = "开始时间";
            // 
            // tSMI_ET
            // 
            this.tSMI_ET.Name = "tSMI_ET";
            this.tSMI_ET.Size = new System.Drawing.Size(118, 22);
            this.tSMI_ET.Text = "结束时间";
            // 
            // Menu_DataAnalysis
            // 
            this.Menu_DataAnalysis.Name = "Menu_DataAnalysis";
            this.Menu_DataAnalysis.Size = new System.Drawing.Size(142, 22);
            this.Menu_DataAnalysis.Text = "数据解析";
            // 
            // imgLs_SequenceList
            // 
            this.imgLs_SequenceList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLs_SequenceList.ImageStream")));
            this.imgLs_SequenceList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLs_SequenceList.Images.SetKeyName(0, "开始 .png");
            this.imgLs_SequenceList.Images.SetKeyName(1, "报表.png");
            this.imgLs_SequenceList.Images.SetKeyName(2, "实时积分图.png");
            this.imgLs_SequenceList.Images.SetKeyName(3, "数据处理图.png");
            this.imgLs_SequenceList.Images.SetKeyName(4, "序列.png");
            this.imgLs_SequenceList.Images.SetKeyName(5, "运行图.png");
            this.imgLs_SequenceList.Images.SetKeyName(6, "angle_down.png");
            this.imgLs_SequenceList.Images.SetKeyName(7, "angle_up.png");
            this.imgLs_SequenceList.Images.SetKeyName(8, "download.png");
            this.imgLs_SequenceList.Images.SetKeyName(9, "edit.png");
            this.imgLs_SequenceList.Images.SetKeyName(10, "folder_open.png");
            this.imgLs_SequenceList.Images.SetKeyName(11, "plus_circle.png");
            this.imgLs_SequenceList.Images.SetKeyName(12, "reply.png");
            this.imgLs_SequenceList.Images.SetKeyName(13, "reply_all.png");
            this.imgLs_SequenceList.Images.SetKeyName(14, "save.png");
            this.imgLs_SequenceList.Images.SetKeyName(15, "times_circle.png");
            this.imgLs_SequenceList.Images.SetKeyName(16, "trash_alt.png");
            this.imgLs_SequenceList.Images.SetKeyName(17, "chevron_down.png");
            this.imgLs_SequenceList.Images.SetKeyName(18, "chevron_left.png");
            this.imgLs_SequenceList.Images.SetKeyName(19, "chevron_right.png");
            this.imgLs_SequenceList.Images.SetKeyName(20, "chevron_up.png");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel3);
            this.splitContainer1.Panel2.Controls.Add(this.gb_ConfigList);
            this.splitContainer1.Size = new System.Drawing.Size(1024, 500);
            this.splitContainer1.SplitterDistance = 61;
            this.splitContainer1.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.toolStrip2, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.pl_totalname, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(1024, 61);
            this.tableLayoutPanel3.TabIndex = 3;
            // 
            // pl_totalname
            // 
            this.pl_totalname.Controls.Add(this.toolStripTextBox);
            this.pl_totalname.Controls.Add(this.toolStripTextBoxCMD);
            this.pl_totalname.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_totalname.Location = new System.Drawing.Point(3, 3);
            this.pl_totalname.Name = "pl_totalname";
            this.pl_totalname.Size = new System.Drawing.Size(1018, 24);
            this.pl_totalname.TabIndex = 3;
            // 
            // toolStripTextBox
            // 
            this.toolStripTextBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.toolStripTextBox.AutoSize = true;
            this.toolStripTextBox.Location = new System.Drawing.Point(687, 8);
            this.toolStripTextBox.Name = "toolStripTextBox";
            this.toolStripTextBox.Size = new System.Drawing.Size(0, 12);
            this.toolStripTextBox.TabIndex = 1;
            // 
            // toolStripTextBoxCMD
            // 
            this.toolStripTextBoxCMD.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.toolStripTextBoxCMD.AutoSize = true;
            this.toolStripTextBoxCMD.Location = new System.Drawing.Point(854, 8);
            this.toolStripTextBoxCMD.Name = "toolStripTextBoxCMD";
            this.toolStripTextBoxCMD.Size = new System.Drawing.Size(0, 12);
            this.toolStripTextBoxCMD.TabIndex = 0;
            // 
            // treeGridView1
            // 
            this.treeGridView1.AllowUserToAddRows = false;
            this.treeGridView1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 10F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.treeGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 10F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.treeGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.treeGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeGridView1.ImageList = null;
            this.treeGridView1.Location = new System.Drawing.Point(3, 3);
            this.treeGridView1.Name = "treeGridView1";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 10F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.treeGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.treeGridView1.Size = new System.Drawing.Size(188, 423);
            this.treeGridView1.TabIndex = 1;
            // 
            // UC_Para
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.spc_Layout);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "UC_Para";
            this.Size = new System.Drawing.Size(1024, 500);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Layout)).EndInit();
            this.spc_Layout.ResumeLayout(false);
            this.Tree_Menu.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.gb_ConfigList.ResumeLayout(false);
            this.dgv_ExperRecordMenu.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.pl_totalname.ResumeLayout(false);
            this.pl_totalname.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 重写datagridview，for编辑下拉框右键Ctrl左键事件问题
        /// </summary>
        public class DataGridViewEx : DataGridView
        {
            /// <summary>
            /// While a cell is being edited, Enter is consumed and turned into a KeyPress of 'r'.
            /// Returning true stops the grid's default Enter handling, so the edit is not committed
            /// and the selection does not move down.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (IsCurrentCellInEditMode && keyData == Keys.Return)
                {
                    this.OnKeyPress(new KeyPressEventArgs('r'));
                    return true;
                }
                else
                    return base.ProcessCmdKey(ref msg, keyData);
            }
            /// <summary>
            /// base.OnKeyUp is never called, so KeyUp subscribers of this grid are not notified for
            /// any key. Return is also marked handled.
            /// </summary>
            protected override void OnKeyUp(KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
