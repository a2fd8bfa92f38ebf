/*
 * A WinForms user control that pages through a per-day SQLite table of communication frames, named
 * NL followed by the date as yyyyMMdd. On first Load it builds the grid columns, opens the
 * database and gives the paging control uc_Page its callbacks for one page, the row count, all
 * rows and a data source refresh. The query button turns the filter controls into a WHERE clause,
 * stores it on uc_Page and reloads from page 1. When the grid formats cells, raw frame bytes
 * become hex text and the command column is decoded with the settings that ControlCmdData loads.
 * The shared date field picks the table for every callback.
 */
using DuiHelpers;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.Core.Interface;
using Obvalio.SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Obvalio.Component.UC
{
    public partial class UC_CommunicationLog : BaseUC, IView
    {
        /// <summary>
        /// Resolved from the IOC container on first Load and used by btn_delete_Click to remove old
        /// log data.
        /// </summary>
        private ICommunicationLog communicationLog = null;
        ICommunicationDialogue comDlg = null;

        /// <summary>
        /// Guards the one-time setup in the Load handler so that columns and callbacks are not
        /// added twice.
        /// </summary>
        bool isinited = false;
        public int ShowRowCount = Decimal.ToInt32(100);

        HelperSQLite helperSQLite = null;
        DataTable DT_Source = null;
        /// <summary>
        /// Suffix of the table name. It starts as today's date and changes only in btn_query_Click
        /// and OnFunGetAllData, so the page and count callbacks read the day chosen by the last of
        /// those calls.
        /// </summary>
        string date = DateTime.Now.ToString("yyyyMMdd");
        private Func<string, int, int, List<object>> _FunGetData;

        private Func<string, int> _FunGetDataRowCount;

        #region 继承接口
        public UC_CommunicationLog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses the full type name as the view identifier.
        /// </summary>
        public string ViewName => GetType().FullName;

        public string ViewTitle { get; set; } = "通讯日志";

        public object ViewContent => this;

        public bool IsUserView => false;

        public void SetUserPower()
        {
            return;
        }

        public void CloseView()
        {
            return;
        }
        #endregion
        public void SetPageBar(bool enable)
        {
            uc_Page.SetPageBar(enable);
        }

        /// <summary>
        /// Runs the one-time setup: it resolves services, adds seven columns (Id, DType, Data, Cmd,
        /// User, InTime, Msg), opens NLog.db and wires the paging callbacks.
        /// </summary>
        private void UC_CommunicationDialogue_Load(object sender, EventArgs e)
        {
            if (!isinited)
            {
                // Unsubscribes the handler so that later Load events skip setup entirely, even
                // before isinited is checked.
                this.Load -= UC_CommunicationDialogue_Load;
                comDlg = IOC.Default.GetInstance<ICommunicationDialogue>();
                communicationLog = IOC.Default.GetInstance<ICommunicationLog>();
                uc_Page.GetDataGridView.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = "ID",
                    DataPropertyName = "Id",
                    Name = "ID",
                    ReadOnly = true
                });
                DataGridViewComboBoxColumn col_type = new DataGridViewComboBoxColumn
                {
                    HeaderText = "类型",
                    DataPropertyName = "DType",
                    Name = "DType",
                    ReadOnly = false,
                };
                col_type.FlatStyle = FlatStyle.Popup;//设置显示样式
                col_type.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                // A null DType cell displays as R.
                col_type.DefaultCellStyle.NullValue = "R";
                HelperWin.BindingSource(col_type, "NLogDType", "CN", "Value");
                uc_Page.GetDataGridView.Columns.Add(col_type);

                DataGridViewTextBoxColumn col_data = new DataGridViewTextBoxColumn
                {
                    HeaderText = "数据",
                    DataPropertyName = "Data",
                    Name = "Data",
                    ReadOnly = true
                };
                // Without this handler the Data column shows raw byte arrays, and the Cmd column
                // stays empty, because Cmd has no bound property.
                uc_Page.GetDataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(dgv_CellFormatting);
                uc_Page.GetDataGridView.Columns.Add(col_data);
                // Cmd has no DataPropertyName; its text is filled in only by dgv_CellFormatting.
                uc_Page.GetDataGridView.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = "命令解析",
                    Name = "Cmd",
                    ReadOnly = false
                });
                DataGridViewTextBoxColumn col_user = new DataGridViewTextBoxColumn
                {
                    HeaderText = "用户",
                    DataPropertyName = "User",
                    Name = "USER",
                    ReadOnly = true,
                    Visible = false
                };
                uc_Page.GetDataGridView.Columns.Add(col_user);
                // Shows InTime down to milliseconds.
                DataGridViewCellStyle datastyle = new DataGridViewCellStyle();
                datastyle.Format = "yyyy-MM-dd HH:mm:ss.fff";
                uc_Page.GetDataGridView.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = "创建时间",
                    DefaultCellStyle = datastyle,
                    DataPropertyName = "InTime",
                    Name = "InTime",
                    ReadOnly = true
                });
                uc_Page.GetDataGridView.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = "备注",
                    DataPropertyName = "Msg",
                    Name = "Msg",
                    ReadOnly = false
                });

                // The connection is opened once. Every query below runs on this helper, so it must
                // exist before uc_Page calls any callback.
                if (helperSQLite == null)
                {
                    helperSQLite = new HelperSQLite();
                    helperSQLite.Connection(Service.ProgramDir + "\\Data\\NLog.db");
                }
                // uc_Page calls these four delegates to fetch a page, count rows, fetch all rows
                // and rebind the grid.
                uc_Page.FunGetTable = OnActonGetTable;
                uc_Page.FunGetDataRowCount = OnFunGetDataRowCount;
                uc_Page.FunGetALLData = OnFunGetAllData;
                uc_Page.Action_DataSourceUpdate = Action_OnDataSourceUpdate;
                // The handler is empty, so DataGridView's default error dialog is suppressed and
                // bad cell values are ignored silently.
                uc_Page.GetDataGridView.DataError += new DataGridViewDataErrorEventHandler(GetDataGridView_DataError);
                // Command definitions must be loaded before analyse runs. analyse reads them
                // through ControlCmdData.
                ControlCmdData.LoadSetting();
                isinited = true;
            }

        }

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="proName">项目类型</param>
        /// <param name="cmdDatas">命令(全部字节)</param>
        /// <returns></returns>
        public string analyse(string proName, byte[] cmdDatas)
        {
            // Builds "Name :value, " pairs for each field of the command. It returns null when the
            // frame is under 4 bytes or the command is not configured, and an empty string when
            // the command has no field list.
            string resultData = "";
            if (cmdDatas.Length < 4) return null;
            // Byte 3 is the command code, and the lookup key joins it to the project name. For
            // project N6500 with byte 3 equal to 0x21, the key is "N6500_33".
            var cmdItem = ControlCmdData.GetDataType($"{ proName}_{cmdDatas[3]}");//获取配置文件里对应的命令
            if (cmdItem == null) return null;
            Dictionary<string, List<DataSourceItem>> Dssource = ControlCmdData.cmdAnalyse.DataSourceDs;
            if (cmdItem != null && cmdItem.CmdLs != null)
            {

                int len = cmdItem.CmdLs.Count;//到了命令解析这里才能判断命令类型对应命令解析数量
                for (int j = 0; j < len; j++)
                {
                    var cmdFormat = cmdItem.CmdLs[j];//解析出对应命令  
                    // Field offsets count from byte 3, so a field with Sequence 2 is read at index
                    // 5.
                    int ct = 3 + cmdFormat.Sequence;//命令位置
                    // Byte fields read 2 bytes, Float fields read 4 and String fields read 1. If a
                    // field would run past the frame end, the loop stops and keeps only the pairs
                    // built so far.
                    int need = cmdFormat.Analysetype == AnalyseType.Byte ? 2 : cmdFormat.Analysetype == AnalyseType.Float ? 4 : 1;
                    if (ct < 0 || ct + need > cmdDatas.Length) break;
                    string ds = cmdFormat.DataSouceName;//枚举值判断
                    List<DataSourceItem> datas = null;
                    string datastr = cmdDatas[ct].ToString();
                    // For String fields, a byte is shown as the text of the matching data source
                    // entry. If the source is "空", missing or has no entry for that byte, the
                    // decimal byte value is shown instead.
                    if (Dssource.ContainsKey(ds) && ds != "空")
                    {
                        datas = Dssource[ds];
                        if (datas.Find(dsitem => dsitem.Index == cmdDatas[ct]) != null)
                        {
                            datastr = datas.Find(dsitem => dsitem.Index == cmdDatas[ct]).Content;
                        }
                    }
                    switch (cmdFormat.Analysetype)
                    {
                        case AnalyseType.String://名称:枚举字典值(判断byte代表的是什么含义)
                            resultData += cmdFormat.Name + " :" + datastr + ", ";
                            break;
                        case AnalyseType.Byte:
                            // The value is big-endian 16-bit, scaled by Multiple. For bytes 0x01
                            // and 0x2C: 1*256+44 = 300, and with Multiple 0.1 the result is 30.
                            resultData += $"{cmdFormat.Name} :{((cmdDatas[ct] * 256 + cmdDatas[ct + 1]) * cmdFormat.Multiple)}, ";
                            break;
                        case AnalyseType.Float:
                            // The 4 bytes at ct are converted by DuiHelperConvert.ByteToFloat with
                            // the field's Translated flag, scaled, and rounded to 4 decimals.
                            resultData += $"{cmdFormat.Name} :{Math.Round(DuiHelperConvert.ByteToFloat(cmdDatas, ct, cmdFormat.Translated) * cmdFormat.Multiple, 4)}, ";
                            break;
                    }
                }
            }
            return resultData;
        }
        private void GetDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Binds the DefaultView of the last fetched page. If the last fetch found no table, the
        /// grid is cleared.
        /// </summary>
        private void Action_OnDataSourceUpdate()
        {
            HelperWin.UpdateUI(this, () =>
            {
                if (DT_Source != null)
                    uc_Page.GetDataGridView.DataSource = DT_Source.DefaultView;
                else
                {
                    this.uc_Page.GetDataGridView.DataSource = null;
                }
            });
        }

        private void dgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // BitConverter.ToString renders the bytes as dash-separated hex, e.g. "AA-01-00-21".
            if (uc_Page.GetDataGridView.Columns[e.ColumnIndex].Name.Equals("Data"))
            {
                if (e.Value != null && e.Value != DBNull.Value)
                    e.Value = BitConverter.ToString((Byte[])e.Value);
            }
            // This handler runs each time a cell is formatted, so changing the project combo
            // changes the decoding on the next repaint. A null result from analyse leaves the cell
            // unchanged.
            if (uc_Page.GetDataGridView.Columns[e.ColumnIndex].Name.Equals("Cmd"))
            {
                // Column 2 of the table is taken as the raw frame, read from the row bound to
                // this grid row.
                var row = (uc_Page.GetDataGridView.Rows[e.RowIndex].DataBoundItem as DataRowView)?.Row.ItemArray[2];
                if (row != null && row != DBNull.Value)
                {
                    byte[] RowData = (byte[])row;
                    string calues = analyse(cbb_projectName.Text.Trim(), RowData);
                    if (calues != null)
                        e.Value = calues;
                }
            }
        }

        #region 轮询获取数据
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Sends a handshake command for the module type held by HelperDAL.
            new Obvalio.Core.Protocol.PublicCommand(Obvalio.Component.Cls.HelperDAL.ModuleType).Send08HandShake();
        }
        #region 分页数据
        /// <summary>
        /// 获取数据库表，返回DataTable
        /// </summary>
        /// <param name="CurrentPageCount"></param>
        /// <param name="offsetcount"></param>
        /// <returns></returns>
        private DataTable OnActonGetTable(string wheresql, int CurrentPageCount, int offsetcount)
        {
            // The page size becomes LIMIT and the offset becomes OFFSET; a page size of 100 with
            // offset 200 yields rows 201 to 300. A missing table shows a message and returns null,
            // and DT_Source then clears the grid.
            DataTable dt = null;
            if (helperSQLite.ExistsTable("NL" + date))
            {
                string sql = string.Format("Select * FROM NL{0} where {1} limit {2} offset {3};", date, wheresql, CurrentPageCount, offsetcount);
                //从数据库获取参数
                dt = helperSQLite.ExecuteTable(sql);
            }
            else
            {
                HelperWin.ShowMessage("数据库无此表");
            }
            DT_Source = dt;
            return dt;
        }
        /// <summary>
        /// 获取数据源行数
        /// </summary>
        /// <returns></returns>
        private int OnFunGetDataRowCount(string wheresql)
        {
            // Counts rows in the same table that the page query reads, with the same filter.
            int totalNum = helperSQLite.GetCount($"NL{date}", wheresql);
            return totalNum;
        }

        private DataTable OnFunGetAllData(string wheresql)
        {
            // Refreshes the date from the picker. Unlike the page query, it does not check that
            // the table exists.
            date = dtp_dateTime.Value.ToString("yyyyMMdd");
            string sql = "Select * from NL" + date + " where " + wheresql;
            DataTable data = helperSQLite.ExecuteTable(sql);
            return data;
        }
        #endregion

        #endregion

        #region 查询打印
        //查询按钮
        private void btn_query_Click(object sender, EventArgs e)
        {
            date = dtp_dateTime.Value.ToString("yyyyMMdd");
            string hour = nud_hour.Text;
            string min = nud_minutes.Text;
            // " 1=1 " lets every filter below append its own "and" clause.
            string wheresql = " 1=1 ";
            if (rab_OnlySend.Checked) //查询含有发送命令数据行
            {
                wheresql += " and DType='S' ";
            }
            if (rab_OnlyRec.Checked) //查询含有接收数据行
            {
                wheresql += " and DType='R' ";
            }
            if (ck_cmd.Checked)
            {
                string str = this.tb_cmd.Text.Trim();
                if (str.Length > 0)
                {
                    //有命令字，按查询命令字
                    string[] cmds = str.Split('-');
                    string param_cmds = null;
                    foreach (var cm in cmds)
                    {
                        param_cmds += cm;
                    }
                    wheresql += string.Format(" and substr(hex(data), 7, {0}) ='{1}' ", cmds.Length * 2, EscapeSql(param_cmds));
                }
            }

            if (cb_mulCmd.Checked)
            {
                string str = this.txt_mulCmd.Text.Trim();
                if (str.Length > 0)
                {
                    //有命令字，按查询命令字
                    string[] cmds = str.Split(',');
                    string param_cmds = "and  (";
                    foreach (var cm in cmds)
                    {
                        string cmd = "substr(hex(data), 7, 2) ='" + EscapeSql(cm) + "' or ";
                        param_cmds += cmd;
                    }
                    param_cmds = param_cmds.Substring(0, param_cmds.Length - 4) + ")";
                    wheresql += param_cmds;
                }
            }
            if (cb_exclude.Checked)
            {
                string str = this.txt_exclude.Text.Trim();
                if (str.Length > 0)
                {
                    //有命令字，按查询命令字
                    string[] cmds = str.Split(',');
                    string param_cmds = null;
                    foreach (var cm in cmds)
                    {
                        param_cmds += cm;
                    }

                    wheresql += string.Format(" and substr(hex(data), 7, {0}) !='{1}' ", cmds.Length * 2, EscapeSql(param_cmds));
                }
            }
            if (ck_remark.Checked)
            {
                // Matches the remark text anywhere inside Msg.
                wheresql += " and Msg like '%" + EscapeSql(tb_remark.Text) + "%' ";
            }

            if (ck_time.Checked)
            {
                // Pads single digits so that datetime() gets HH:mm; hour 9 and minute 5 become
                // "09:05".
                if (int.Parse(nud_hour.Text) < 10)
                {
                    hour = "0" + nud_hour.Text;
                }
                if (int.Parse(nud_minutes.Text) < 10)
                {
                    min = "0" + nud_minutes.Text;
                }

                string datetime = dtp_dateTime.Value.ToString("yyyy-MM-dd") + " " + hour + ":" + min;
                // Keeps rows logged at or after the chosen minute of the picked day.
                wheresql += " and datetime(InTime)>= datetime('" + datetime + "')";
            }

            uc_Page.WhereSQL = wheresql;
            // A new filter always restarts at the first page, then loads it through the callbacks
            // wired at Load.
            uc_Page.PageNo = 1;//重新查询则设为显示首页
            uc_Page.OnGetPageData(uc_Page.WhereSQL); //查询执行
        }

        private static string EscapeSql(string value)
        {
            // Doubles single quotes so that typed text stays inside the SQL string literal: O'K
            // becomes O''K. Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 删除日志
        //删除表
        private void btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletes only while the checkbox is ticked. A non-numeric month count does
                // nothing and shows no message.
                if (this.cb_delete.Checked)
                {
                    this.tb_deletemonth.Enabled = true;
                    this.btn_delete.Enabled = true;
                    if (int.TryParse(this.tb_deletemonth.Text, out int Month))
                    {
                        // Passes the month count to the log service. Its result picks the success
                        // or failure message, and any exception is written to the error log.
                        if (communicationLog.DeleteExpire(Month, true))
                        {
                            HelperWin.ShowMessage(String.Format("已删除{0}个月之前的数据", Month));
                        }
                        else
                        {
                            HelperWin.ShowMessage("删除数据不成功");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// The month box and the delete button are usable only while the delete checkbox is ticked.
        /// </summary>
        private void cb_delete_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cb_delete.Checked)
            {
                this.tb_deletemonth.Enabled = true;
                this.btn_delete.Enabled = true;
            }
            else
            {
                this.tb_deletemonth.Enabled = false;
                this.btn_delete.Enabled = false;
            }
        }

        #endregion
        /// <summary>
        /// Shared by the four filter text boxes and dispatched on their Tag. Any non-blank text
        /// ticks the matching checkbox, and blank or whitespace-only text unticks it.
        /// </summary>
        private void TextChanged(object sender, EventArgs e)
        {
            TextBox text = sender as TextBox;
            string value = text.Text;
            string tag = text.Tag.ToString();

            switch (tag)
            {
                case "Single_cmd":
                    if (value.Trim() != "" && value.Length > 0)
                    {
                        ck_cmd.Checked = true;
                    }
                    else ck_cmd.Checked = false;
                    break;

                case "remark":
                    if (value.Trim() != "" && value.Length > 0)
                    {
                        ck_remark.Checked = true;
                    }
                    else ck_remark.Checked = false;
                    break;
                case "Exclude_Cmd":
                    if (value.Trim() != "" && value.Length > 0)
                    {
                        cb_exclude.Checked = true;
                    }
                    else cb_exclude.Checked = false;
                    break;

                case "Multi_Cmd":
                    if (value.Trim() != "" && value.Length > 0)
                    {
                        cb_mulCmd.Checked = true;
                    }
                    else cb_mulCmd.Checked = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shared by the hour and minute spinners through Tags time1 and time2. A spinner's text is
        /// normally non-blank, so any change ticks the time filter.
        /// </summary>
        private void nud_hour_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            string value = nud.Text;
            string tag = nud.Tag.ToString();

            if (tag == "time1" || tag == "time2")
            {
                if (value.Trim() != "" && value.Length > 0)
                {
                    ck_time.Checked = true;
                }
                else ck_time.Checked = false;
            }
        }

    }
}
