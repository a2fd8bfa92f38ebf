/*
 * Shows a grid of device parameters, each a Model.ParaInfo from the shared
 * HelperCommon.ls_ParaInfo list, and lets the user read or write single values through a serial
 * Downloader. Init must run once before anything else: it builds the columns, binds the grid to a
 * BindingList that wraps the shared list, and creates the Downloader, whose OnReceivedLst
 * responses go to ResolveArrayData. Writes start either from the 'r' key while a cell is being
 * edited or from setSingleData. Both split the row's Remark at '_' into a ReadType and a ratio,
 * then choose between a bit write and a register write. Responses update ParaInfo.Value in the
 * shared list, and a posted ResetBindings repaints the grid. The painting handlers merge equal
 * runs in column 0 and gray out whichever of columns 3 and 4 a row cannot edit.
 */
using DuiHelpers;
using Obvalio.Component.Cls;
using Obvalio.Core;
using ShineBus.Common;
using ShineBus.WinHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public class UC_SequenceRunState : UserControl
    {
        /// <summary>
        /// Row last picked by SelectSendData; it is replaced with the selected row's bound item
        /// before each single read.
        /// </summary>
        private ShineBus.Model.ParaInfo selectParaInfo = new ShineBus.Model.ParaInfo();
        //数据命令类
        private SerialPortHelper.Downloader downloader = null;
        //初始化成功标志
        private bool isInited = false;
        //连接成功标志
        private bool ini = true;
        //设定单个数据
        private string Setdata = "";
        //选择当前的索引
        private int currentRowIndex = 0;
        //用于绑定设备数据
        private BindingList<Model.ParaInfo> bl_SequenceRunStates = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Public so the host can reach the grid. The handlers rely on its column layout: column 0
        /// is merged, column 3 holds a typed value, column 4 holds a value picked from DataSources,
        /// and column 5 is a checkbox.
        /// </summary>
        public UC_Para.DataGridViewEx dgv_SequenceRunState;
        //获取或设置 数据命令类对象
        public SerialPortHelper.Downloader Downloader { get => downloader; set => downloader = value; }
        /// <summary>
        /// Device passed to Init; the Downloader is built on the same device.
        /// </summary>
        private SerialPortHelper.Device devicer;
        /// <summary>
        /// Owner passed to HelperWin.ShowMessage for the validation messages; it is set by Init.
        /// </summary>
        private Control control;
        public SerialPortHelper.Device Devicer { get => devicer; set => devicer = value; }
        //查询初始化是否完成
        public bool Ini { get => ini; set => ini = value; }
        /// <summary>
        /// Exposes the binding list that Init creates; it stays null until then.
        /// </summary>
        public BindingList<Model.ParaInfo> Bl_SequenceRunStates { get => bl_SequenceRunStates; set => bl_SequenceRunStates = value; }
        //获取选择的行索引
        public int CurrentRowIndex { get => currentRowIndex; set => currentRowIndex = value; }

        /// <summary>
        /// Invoked with an empty string at the start of each read and write to clear the host's
        /// result text. It is called directly, so the host must assign it before any of those paths
        /// run.
        /// </summary>
        public Action<string> OnResultString;

        #region 初始化

        public UC_SequenceRunState()
        {
            InitializeComponent();
        }

        private void Init_SequenceRunState_DGV()
        {
            // This guard keeps handlers from being attached twice. Init calls this while isInited
            // is still false, so the body runs only on the first Init.
            if (!isInited)
            {
                // Column positions used elsewhere (0, 3, 4 and 5, and up to 6 in the hover
                // handlers) must match the columns created here.
                Obvalio.Component.Cls.HelperExperSequence.CreateParaCol(this.dgv_SequenceRunState);
                // The column-0 merge returns early until isInited becomes true at the end of Init.
                dgv_SequenceRunState.CellPainting += Dgv_SequenceRunState_CellPainting;
                dgv_SequenceRunState.KeyPress += Dgv_SequenceRunState_KeyPress;
                // While a cell is edited, its editing control receives the keystrokes, so the 'r'
                // shortcut must be hooked there too. Removing the handler before adding it keeps
                // one subscription when the same editing control is shown again.
                dgv_SequenceRunState.EditingControlShowing += (s, ev) =>
                {
                    ev.Control.KeyPress -= Dgv_SequenceRunState_KeyPress;
                    ev.Control.KeyPress += Dgv_SequenceRunState_KeyPress;
                };
                dgv_SequenceRunState.Dock = DockStyle.Fill;
                dgv_SequenceRunState.MultiSelect = false;
                //初始化数据类
                bl_SequenceRunStates = new BindingList<Model.ParaInfo>(HelperCommon.ls_ParaInfo);
                // A BindingList built over an existing IList wraps it rather than copying it. That
                // way ResolveArrayData can change items in HelperCommon.ls_ParaInfo, and a
                // ResetBindings makes the grid show the changes.
                dgv_SequenceRunState.DataSource = bl_SequenceRunStates;

                // Replaces the AllCells mode set in InitializeComponent.
                dgv_SequenceRunState.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                // EditOnEnter puts a cell into edit mode as soon as it is entered. The 'r'
                // shortcut needs this, because it acts only when the current cell IsInEditMode;
                // together with CellEnter it also opens combo lists at once.
                dgv_SequenceRunState.EditMode = DataGridViewEditMode.EditOnEnter;
                dgv_SequenceRunState.CellEnter += new DataGridViewCellEventHandler(this.Dgv_SequenceRunState_CellEnter);
                dgv_SequenceRunState.RowPrePaint += Dgv_SequenceRunState_RowPrePaint;
                dgv_SequenceRunState.CellBeginEdit += Dgv_SequenceRunState_CellBeginEdit;
                // Applied after binding, and it replaces some designer settings, such as the
                // header height mode.
                dataGridVeiw_Style();
                dgv_SequenceRunState.Refresh();
            }
        }

        /// <summary>
        /// 加载初始化数据
        /// </summary>
        /// <param name="Shinebus"></param>
        /// <param name="control"></param>
        public void Init(SerialPortHelper.Device Shinebus, Control control)
        {
            // Second and later calls do nothing, so the device and owner from the first call stay
            // in use.
            if (!isInited)
            {
                // The grid is built before the Downloader exists; the key and write paths check
                // isInited and downloader before they use it.
                this.Init_SequenceRunState_DGV();
                this.control = control;
                this.downloader = new SerialPortHelper.Downloader(Shinebus);
                // Responses that the Downloader raises through OnReceivedLst go to
                // ResolveArrayData, which changes only the shared list and posts the grid refresh
                // to the control's thread.
                downloader.OnReceivedLst += new Action<List<int>, short, string, bool, string>(ResolveArrayData);
                this.devicer = Shinebus;
                // Set last, so the painting and key handlers stay inactive until the grid and the
                // Downloader both exist.
                isInited = true;
            }
        }

        #endregion
        #region 绘制表头样式

        /// <summary>
        /// Header and grid appearance; it is applied once from Init_SequenceRunState_DGV after the
        /// DataSource is set.
        /// </summary>
        private void dataGridVeiw_Style()
        {
            DataGridViewCellStyle rowsDefaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle columnHeadersDefaultCellStyle = new DataGridViewCellStyle();
            //不能用为True,用了就会自动添加行
            this.dgv_SequenceRunState.AllowUserToAddRows = false;
            this.dgv_SequenceRunState.AllowUserToDeleteRows = false;
            this.dgv_SequenceRunState.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

            columnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersDefaultCellStyle.BackColor = Color.FromArgb(211, 223, 240);
            columnHeadersDefaultCellStyle.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            columnHeadersDefaultCellStyle.ForeColor = Color.Navy;
            columnHeadersDefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersDefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            this.dgv_SequenceRunState.ColumnHeadersDefaultCellStyle = columnHeadersDefaultCellStyle;
            this.dgv_SequenceRunState.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // Header visual styles must be off, or the header back and fore colors set above are
            // not used.
            this.dgv_SequenceRunState.EnableHeadersVisualStyles = false;
            //表格分割线颜色
            this.dgv_SequenceRunState.GridColor = Color.FromKnownColor(KnownColor.GradientInactiveCaption);
            this.dgv_SequenceRunState.RowHeadersVisible = false;
            this.dgv_SequenceRunState.RowTemplate.Height = 23;
            // Cell selection with MultiSelect off leaves at most one selected cell, which is what
            // SelectedCells[0] in the read and write paths relies on.
            this.dgv_SequenceRunState.SelectionMode = DataGridViewSelectionMode.CellSelect;
        }

        #endregion //绘制表头样式
        #region dgv行样式

        /// <summary>
        /// Locks whichever value cell a row cannot use before the row is drawn. Rows with
        /// DataSources pick from column 4, so column 3 becomes read-only and gray; other rows type
        /// into column 3, so column 4 is locked instead.
        /// </summary>
        private void Dgv_SequenceRunState_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Skips a row index past the last row.
            if (e.RowIndex > dgv_SequenceRunState.Rows.Count - 1)
            {
                return;
            }
            DataGridViewRow dataGridViewRow = this.dgv_SequenceRunState.Rows[e.RowIndex];
            try
            {
                // The wait cursor covers the row update and is restored in finally, even when the
                // cell access throws.
                this.Cursor = Cursors.WaitCursor;
                // A row not bound to a ParaInfo gives null here; the exception that follows is
                // caught below and shown in a message box.
                Model.ParaInfo paraInfo = dataGridViewRow.DataBoundItem as Model.ParaInfo;
                if (paraInfo.DataSources != null)
                {
                    if (dataGridViewRow.Cells[3] != null)
                    {
                        dataGridViewRow.Cells[3].ReadOnly = true;
                        dataGridViewRow.Cells[3].Style.BackColor = Color.FromArgb(190, 190, 190);
                    }
                }
                else
                {
                    dataGridViewRow.Cells[4].ReadOnly = true;
                    dataGridViewRow.Cells[4].Style.BackColor = Color.FromArgb(190, 190, 190);
                }
            }
            catch (Exception ex)
            {
                // Errors in this handler are shown to the user, whereas the data paths only log
                // them.
                MessageBox.Show(ex.Message);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        #endregion //dgv行样式
        #region //返回数据处理

        /// <summary>
        /// 返回数据,修改数据格式
        /// </summary>
        private void ResolveArrayData(List<int> Lstdata, short FirstAdd, string arg3, bool arg4, string arg5)
        {
            // Any exception, including one from fewer values than the indexing below needs, is
            // logged at debug level, and the refresh is then skipped.
            try
            {
                // A response starting at address 45 supplies six values, joined into one display
                // string: the first three with '-', a space, then the last three with ':'. For 24,
                // 5, 17, 9, 30, 2 the first loop builds "24-5-17-", the trim and space give
                // "24-5-17 ", the second loop gives "24-5-17 9:30:2:", and the last trim gives
                // "24-5-17 9:30:2".
                if (FirstAdd == 45)
                {
                    // Matches on the Addr string, so the row's Addr must be exactly "45"; the
                    // first match receives the text.
                    List<Model.ParaInfo> pr = HelperCommon.ls_ParaInfo.FindAll(o => o.Addr == FirstAdd.ToString());
                    if (pr != null)
                    {
                        pr[0].Value = "";
                        for (int i = 0; i < 3; i++)
                        {
                            pr[0].Value += Lstdata[i].ToString() + "-";
                        }
                        // TrimEnd removes only the trailing separator; the space added afterwards
                        // separates the two groups.
                        pr[0].Value = pr[0].Value.TrimEnd('-') + " ";
                        for (int i = 0; i < 3; i++)
                        {
                            pr[0].Value += Lstdata[i + 3].ToString() + ":";
                        }
                        pr[0].Value = pr[0].Value.TrimEnd(':');
                    }
                }
                // A response starting at 368 puts its first value straight into that parameter's
                // Value. Find returns null when no row has that Addr, and then nothing is changed.
                if (FirstAdd == 368)
                {
                    Model.ParaInfo pr = HelperCommon.ls_ParaInfo.Find(o => o.Addr == "368");
                    if (pr != null)
                    {
                        pr.Value = Lstdata[0].ToString();
                    }
                }
                // BeginInvoke needs a window handle. Before the control is shown, values are still
                // stored in the list, but no repaint is requested.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        // ResetBindings re-reads every item, so one refresh shows every change in
                        // the shared list, not only the two addresses handled above.
                        bl_SequenceRunStates.ResetBindings();
                    }));
                }
            }
            catch (Exception cE)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(cE, LogType.Debug);
            }
        }

        #endregion //返回数据处理
        #region 数据设置项

        /// <summary>
        /// 输入快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dgv_SequenceRunState_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only a lowercase 'r' starts a write; it arrives from the grid or, while a cell is
            // edited, from its editing control.
            if (e.KeyChar == 'r')
            {
                try
                {
                    // Set before anything else, so the letter is never typed into the cell, even
                    // when the write is refused later.
                    e.Handled = true;
                    this.OnResultString("");
                    if (this.isInited)
                    {
                        if (dgv_SequenceRunState.SelectedCells != null && dgv_SequenceRunState.SelectedCells.Count > 0)
                        {

                            string set = "";
                            short RTUrange = 0;
                            // With one selected cell at most, its row is the row being written.
                            DataGridViewRow dataGridViewRow = dgv_SequenceRunState.SelectedCells[0].OwningRow;
                            dataGridViewRow.Cells[0].ReadOnly = true;
                            Model.ParaInfo paraInfo = dataGridViewRow.DataBoundItem as Model.ParaInfo;
                            DataGridViewCell uniValueCell = dgv_SequenceRunState.CurrentCell;
                            // Remark has the form '<ReadType>_<ratio>'. The part before '_' also
                            // serves as the function code sent with a register write.
                            string funcode = paraInfo.Remark.Split('_')[0];
                            // Only an edit in progress counts. The typed text comes from
                            // EditedFormattedValue because it has not yet been committed to the
                            // bound item.
                            if (uniValueCell.IsInEditMode)
                            {
                                if (uniValueCell.EditedFormattedValue != null)
                                {
                                    paraInfo.Input = uniValueCell.EditedFormattedValue.ToString();
                                    currentRowIndex = dataGridViewRow.Index;
                                    if (this.downloader != null)
                                    {
                                        if (paraInfo.Remark != "")
                                        {
                                            // Enum.Parse throws for a prefix that is not a
                                            // ReadType name; the exception is caught and logged,
                                            // and nothing is sent.
                                            ReadType readType = (ReadType)Enum.Parse(typeof(ReadType), paraInfo.Remark.Split('_')[0]);
                                            short address = 0;
                                            // Rows whose Addr is not a number only get a message.
                                            // short.Parse still throws for numbers outside -32768
                                            // to 32767, and that ends in the log.
                                            if (DuiHelperCheck.IsNumber(paraInfo.Addr))
                                            {
                                                address = short.Parse(paraInfo.Addr);
                                                if (paraInfo.DataSources != null)
                                                {
                                                    ///判断选择的值是否为null,不能去掉null行,否则DisplayValue获取不到数据
                                                    if (dataGridViewRow.Cells[4].Value != null)
                                                    {
                                                        //编辑好的值
                                                        set = dataGridViewRow.Cells[4].Value.ToString();
                                                        // For list rows, the chosen value must convert to a
                                                        // 16-bit integer. It is sent both as the value text
                                                        // and as RTUrange, and Input is cleared so the typed
                                                        // column does not keep old text.
                                                        RTUrange = Convert.ToInt16(set);
                                                        paraInfo.Input = "";
                                                    }
                                                    else
                                                    {
                                                        HelperWin.ShowMessage("请选择设置值", this.control);
                                                        return;
                                                    }
                                                }
                                                else
                                                {
                                                    // Read16 rows may arrive here with no input. Then
                                                    // set stays empty, and the register branch below
                                                    // shows its input message instead of sending.
                                                    if (paraInfo.Input == null)
                                                    {
                                                        if (paraInfo.Remark.Split('_')[0] != "Read16")
                                                        {
                                                            HelperWin.ShowMessage("请输入设置值", this.control);
                                                            return;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        set = paraInfo.Input.Trim();
                                                    }
                                                }
                                                object controlVlaue = dataGridViewRow.Cells[4].Value;
                                                //开关量
                                                if (readType == ReadType.ReadBit)
                                                {
                                                    // Bit writes pass the row's Ratio, converted to int,
                                                    // together with the text in set. Setdata keeps the
                                                    // last bit value written.
                                                    downloader.SetiBit(this.downloader.deviceShinebus.Add, Convert.ToInt32(paraInfo.Ratio), false, set);
                                                    this.Setdata = set;
                                                }
                                                else
                                                {
                                                    // Addr 4 and 5 are always sent with the function
                                                    // code "Read1000_0" instead of the Remark prefix.
                                                    if (paraInfo.Addr == "5" || paraInfo.Addr == "4")
                                                        funcode = "Read1000_0";

                                                    // An empty value is never sent. Otherwise
                                                    // SetSingleData receives the device's Add, the
                                                    // register address, the ratio after '_' in Remark,
                                                    // the text, the column 5 checkbox state and
                                                    // RTUrange, which is zero for rows without
                                                    // DataSources. A Remark without '_' throws and is
                                                    // logged.
                                                    if (set != "")
                                                    {
                                                        downloader.SetSingleData(this.downloader.deviceShinebus.Add,
                                                                                address,
                                                                                Convert.ToDouble(paraInfo.Remark.Split('_')[1]),
                                                                                set,
                                                                                (bool)((DataGridViewCheckBoxCell)dataGridViewRow.Cells[5]).EditingCellFormattedValue,
                                                                                RTUrange,
                                                                                funcode);
                                                    }
                                                    else
                                                    {
                                                        HelperWin.ShowMessage("请输入正确的输入值", this.control);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                HelperWin.ShowMessage("还未分配寄存器", this.control);

                                            }
                                        }

                                    }
                                }
                            }
                        }

                    }

                }
                catch (Exception cE)
                {
                    DuiHelpers.DuiHelperLog.WriteErrorLog(cE, LogType.Debug);
                }
            }
        }

        /// <summary>
        /// 弹出下拉框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dgv_SequenceRunState_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Sending F4 to a combo box cell that has just been entered, and is already editing
            // through EditOnEnter, drops its list down, so one click is enough to pick a value.
            DataGridView dgv = sender as DataGridView;
            if (dgv != null)
            {
                if (dgv.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
                {
                    System.Windows.Forms.SendKeys.Send("{F4}");
                }
            }
        }

        /// <summary>
        /// 合并列
        /// </summary>
        private void Dgv_SequenceRunState_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (this.isInited && HelperCommon.ls_ParaInfo.Count > 0)
            {
                // Forcing center alignment on every painted cell means PaintingFont takes its
                // MiddleCenter branch for this column.
                if (!(e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter))
                {
                    e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                //绘制列的单元格
                Brush gridBrush = new SolidBrush(this.dgv_SequenceRunState.GridColor);
                SolidBrush backColorBrush = new SolidBrush(e.CellStyle.BackColor);
                // cellwidth ends as the narrowest column-0 width across the run, and it is used to
                // center the text.
                int cellwidth;
                int count = 0;
                int DownRows = 0;
                int UpRows = 0;
                bool graphicsFlag = true;
                // Header cells (row -1) and all other columns get the default painting, because
                // e.Handled stays false for them.
                if (e.RowIndex != -1 && e.ColumnIndex == 0)
                {
                    cellwidth = e.CellBounds.Width;
                    Pen gridLinePen = new Pen(gridBrush);
                    string curvalue = ((e.Value == null) ? "" : e.Value.ToString().Trim());
                    if (!string.IsNullOrEmpty(curvalue))
                    {
                        // Counts this row and the equal rows below it into UpRows, stopping at the
                        // first different value. Example: column 0 holds A, A, A, B; painting row
                        // 1 gives UpRows 2 (rows 1 and 2).
                        for (int i = e.RowIndex; i < this.dgv_SequenceRunState.Rows.Count; i++)
                        {
                            if (Convert.ToString(this.dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Value).Equals(curvalue))
                            {
                                UpRows++;
                                if (!(e.RowIndex == i))
                                {
                                    cellwidth = (cellwidth < this.dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Size.Width) ? cellwidth : this.dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Size.Width;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                        // Counts this row and the equal rows above it into DownRows; in the same
                        // example rows 1 and 0 give 2.
                        for (int i = e.RowIndex; i >= 0; i--)
                        {
                            if (Convert.ToString(this.dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Value).Equals(curvalue))
                            {
                                DownRows++;
                                if (!(e.RowIndex == i))
                                {
                                    cellwidth = (cellwidth < this.dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Size.Width) ? cellwidth : this.dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Size.Width;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Both loops counted the current row, hence the -1: 2 - 1 + 2 = 3, the run
                        // length. A lone value gives 1 - 1 + 1 = 1 and returns here, which leaves
                        // the cell to default painting.
                        count = UpRows - 1 + DownRows;
                        if (count < 2)//不满足合并行数,不处理
                        {
                            return;
                        }
                    }
                    else
                    {
                        //处理空白和与上一行合并的数据
                        if (e.RowIndex < dgv_SequenceRunState.Rows.Count - 1)
                        {
                            // A blank cell followed by a non-empty one is the last row of its
                            // blank run, so UpRows 1 makes it draw a bottom line. Blank rows
                            // followed by another blank, and a blank last row, draw no bottom line
                            // and so visually join the row below.
                            if (dgv_SequenceRunState.Rows[e.RowIndex + 1].Cells[e.ColumnIndex].Value != null)
                            {
                                if (!string.IsNullOrEmpty(dgv_SequenceRunState.Rows[e.RowIndex + 1].Cells[e.ColumnIndex].Value.ToString()))
                                {
                                    UpRows = 1;
                                }
                            }
                        }
                    }
                    //选中的背景色
                    if (this.dgv_SequenceRunState.Rows[e.RowIndex].Selected)
                    {
                        backColorBrush.Color = e.CellStyle.SelectionBackColor;
                    }
                    //填充绘制表格
                    e.Graphics.FillRectangle(backColorBrush, e.CellBounds);
                    // PaintingFont's UpRows parameter receives DownRows here (the rows at or above
                    // this one), and its DownRows parameter receives UpRows (the rows at or
                    // below).
                    PaintingFont(e, cellwidth, DownRows, UpRows, count);
                    // UpRows 1 means no equal row follows, so only the last row of a run draws the
                    // horizontal line under it.
                    if (UpRows == 1)
                    {
                        e.Graphics.DrawLine(gridLinePen, e.CellBounds.Left, e.CellBounds.Bottom - 1,
                        e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                        count = 0;
                    }
                    // The right edge line is drawn for every row, so merged runs keep their column
                    // border.
                    e.Graphics.DrawLine(gridLinePen, e.CellBounds.Right - 1, e.CellBounds.Top,
                       e.CellBounds.Right - 1, e.CellBounds.Bottom);
                    // Handled stops the grid's own painting from drawing the value and the inner
                    // row lines again.
                    e.Handled = true;
                }
            }
        }


        /// <summary>
        /// 合并行的内容绘制
        /// </summary>
        /// <param name="e"></param>
        /// <param name="cellwidth"></param>
        /// <param name="UpRows"></param>
        /// <param name="DownRows"></param>
        /// <param name="count"></param>
        private void PaintingFont(DataGridViewCellPaintingEventArgs e, int cellwidth, int UpRows, int DownRows, int count)
        {
            string curvalue = "";
            if (e.Value != null)
            {
                curvalue = e.Value.ToString();
                using (SolidBrush cellForeBrush = new SolidBrush(e.CellStyle.ForeColor))
                {
                    // The int cast truncates the measured height and width to whole pixels.
                    float cellstrHeight = (int)e.Graphics.MeasureString(e.Value.ToString(), e.CellStyle.Font).Height;
                    float cellstrWidth = (int)e.Graphics.MeasureString(e.Value.ToString(), e.CellStyle.Font).Width;
                    int cellheight = e.CellBounds.Height;
                    if (e.CellStyle.Alignment == DataGridViewContentAlignment.BottomCenter)
                    {
                        // Bottom-aligned text ends at the run's bottom edge: this row's top plus
                        // DownRows rows, minus the text height.
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                            cellForeBrush, e.CellBounds.X + (cellwidth - cellstrWidth) / 2, e.CellBounds.Y + cellheight * DownRows - cellstrHeight);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.BottomLeft)
                    {
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                            cellForeBrush, e.CellBounds.X, e.CellBounds.Y + cellheight * DownRows - cellstrHeight);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.BottomRight)
                    {
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                            cellForeBrush, e.CellBounds.X + cellwidth - cellstrWidth, e.CellBounds.Y + cellheight * DownRows - cellstrHeight);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter)
                    {
                        // The run's top is Y minus (UpRows - 1) rows, and the text is centered in
                        // count rows. With row height 23, text height 15 and a run of 3, the
                        // middle row (UpRows 2) gets Y - 23 + (69 - 15) / 2 = Y + 4. That is the
                        // same point the first row reaches from its own top, 23 higher, plus 27.
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                            cellForeBrush, e.CellBounds.X + (cellwidth - cellstrWidth) / 2, e.CellBounds.Y - cellheight * (UpRows - 1) + (cellheight * count - cellstrHeight) / 2);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleLeft)
                    {
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                           cellForeBrush, e.CellBounds.X, e.CellBounds.Y - cellheight * (UpRows - 1) + (cellheight * count - cellstrHeight) / 2);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleRight)
                    {
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                            cellForeBrush, e.CellBounds.X + cellwidth - cellstrWidth, e.CellBounds.Y - cellheight * (UpRows - 1) + (cellheight * count - cellstrHeight) / 2);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.TopCenter)
                    {
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                            cellForeBrush, e.CellBounds.X + (cellwidth - cellstrWidth) / 2, e.CellBounds.Y - cellheight * (UpRows - 1));
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.TopLeft)
                    {
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                            cellForeBrush, e.CellBounds.X, e.CellBounds.Y - cellheight * (UpRows - 1));
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.TopRight)
                    {
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                            cellForeBrush, e.CellBounds.X + cellwidth - cellstrWidth, e.CellBounds.Y - cellheight * (UpRows - 1));
                    }
                    else
                    {
                        // Any other alignment falls back to the centered formula.
                        e.Graphics.DrawString(curvalue, e.CellStyle.Font,
                          cellForeBrush, e.CellBounds.X + (cellwidth - cellstrWidth) / 2, e.CellBounds.Y - cellheight * (UpRows - 1) + (cellheight * count - cellstrHeight) / 2);
                    }
                }
            }
        }

        #endregion
        #region 按钮控制

        /// <summary>
        /// 设置选择的参数
        /// </summary>
        public void setSingleData()
        {
            // The write is marshalled to the UI thread, where it reads grid state. currentRowIndex is
            // reset first and then set to the selected row.
            this.Invoke(new Action(() =>
            {
                try
                {
                    this.OnResultString("");
                    this.currentRowIndex = 0;
                    if (this.isInited)
                    {
                        if (dgv_SequenceRunState.SelectedCells != null && dgv_SequenceRunState.SelectedCells.Count > 0)
                        {

                            string set = "";
                            short RTUrange = 0;
                            DataGridViewRow dataGridViewRow = dgv_SequenceRunState.SelectedCells[0].OwningRow;
                            Model.ParaInfo paraInfo = dataGridViewRow.DataBoundItem as Model.ParaInfo;
                            // Remark must hold '<ReadType>_<ratio>'. FunCode[1] is read later for
                            // register writes, and a missing part throws and is logged.
                            string[] FunCode = paraInfo.Remark.Split('_');
                            string funcode = FunCode[0];
                            // Unlike the key path, this takes the committed value of column 3. A
                            // null cell value throws and is logged, and an empty cell leaves Input
                            // unchanged.
                            if (dataGridViewRow.Cells[3].Value.ToString() != "")
                            {
                                paraInfo.Input = dataGridViewRow.Cells[3].Value.ToString();
                            }
                            currentRowIndex = dataGridViewRow.Index;
                            if (this.downloader != null)
                            {
                                if (paraInfo.Remark != "")
                                {
                                    ReadType readType = (ReadType)Enum.Parse(typeof(ReadType), paraInfo.Remark.Split('_')[0]);
                                    short address = 0;
                                    if (DuiHelperCheck.IsNumber(paraInfo.Addr))
                                    {
                                        address = short.Parse(paraInfo.Addr);
                                        // List rows send paraInfo.RTUrange, not the text of column
                                        // 4. If column 4 is empty, set stays empty, and a register
                                        // write is refused below.
                                        if (paraInfo.DataSources != null)
                                        {
                                            if (dataGridViewRow.Cells[4].Value != null)
                                            {
                                                set = paraInfo.RTUrange;
                                                RTUrange = Convert.ToInt16(set);
                                                paraInfo.Input = "";
                                            }
                                        }
                                        else
                                        {
                                            if (paraInfo.Input == null)
                                            {
                                                if (paraInfo.Remark.Split('_')[0] != "Read16")
                                                {
                                                    HelperWin.ShowMessage("请输入设置值", this.control);
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                set = paraInfo.Input.Trim();
                                            }
                                        }
                                        if (readType == ReadType.ReadBit)
                                        {
                                            // Same bit write as the key path, but here the row's
                                            // Value is also set at once to the text sent.
                                            downloader.SetiBit(this.downloader.deviceShinebus.Add, Convert.ToInt32(paraInfo.Ratio), false, set);
                                            this.Setdata = set;
                                            paraInfo.Value = Setdata;
                                        }
                                        else
                                        {
                                            //使能和设置的Function code 都是1000
                                            if (paraInfo.Addr == "5" || paraInfo.Addr == "4")
                                                funcode = "Read1000_0";
                                            double ratio = Convert.ToDouble(FunCode[1]);
                                            // Read through EditingCellFormattedValue, so a
                                            // checkbox toggle not yet committed is still included.
                                            bool bEdit = (bool)((DataGridViewCheckBoxCell)dataGridViewRow.Cells[5]).EditingCellFormattedValue;
                                            //为空的时候不执行
                                            if (set != "")
                                            {
                                                downloader.SetSingleData(this.downloader.deviceShinebus.Add, address, ratio, set, bEdit, RTUrange, funcode);
                                            }
                                            else
                                            {
                                                HelperWin.ShowMessage("请输入正确的值", this.control);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        HelperWin.ShowMessage("还未分配寄存器", this.control);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception cE)
                {
                    DuiHelpers.DuiHelperLog.WriteErrorLog(cE, LogType.Debug);
                }
            }));
        }

        /// <summary>
        /// 导出execl
        /// </summary>
        public void ExportExecl()
        {
            // The grid is first turned into text and then written out by DataGridViewToCSV_Int.
            // Its result picks the message: 0 means failure, 1 means success, and 2 or any other
            // value shows nothing.
            string fileStr = FileExport.DgvToString(dgv_SequenceRunState);
            int result = FileExport.DataGridViewToCSV_Int(dgv_SequenceRunState, fileStr);
            switch (result)
            {
                case 0: Obvalio.Component.HelperWin.ShowMessage("导出失败"); break;
                case 1: Obvalio.Component.HelperWin.ShowMessage("导出成功"); break;
                case 2: break;
            }
        }

        /// <summary>
        /// 读取单个参数
        /// </summary>
        public void SelectSendData()
        {
            // Reads the single selected row; with no selection, only a message is shown.
            if (dgv_SequenceRunState.SelectedCells != null && dgv_SequenceRunState.SelectedCells.Count > 0)
            {
                DataGridViewRow dataGridViewRow = dgv_SequenceRunState.SelectedCells[0].OwningRow;
                // The row is kept in selectParaInfo and currentRowIndex before the read starts.
                this.selectParaInfo = dataGridViewRow.DataBoundItem as Model.ParaInfo;
                currentRowIndex = dataGridViewRow.Index;
                ReadSingleModel(this.selectParaInfo);
            }
            else
            {
                HelperWin.ShowMessage("未选中行", this);
            }
        }

        /// <summary>
        /// 读取单个参数
        /// </summary>
        /// <param name="ParaInfo"></param>
        private void ReadSingleModel(Model.ParaInfo ParaInfo)
        {
            // Rows with an empty Remark are skipped without a message. Otherwise the ReadType
            // prefix of Remark and a numeric Addr select the register; a non-numeric Addr is also
            // skipped without a message, unlike in the write paths.
            if (ParaInfo.Remark != "")
            {

                this.OnResultString("");
                ReadType readType = (ReadType)Enum.Parse(typeof(ReadType), ParaInfo.Remark.Split('_')[0]);
                short address = 0;
                if (DuiHelperCheck.IsNumber(ParaInfo.Addr))
                {
                    address = short.Parse(ParaInfo.Addr);
                    // Uses downloader directly, so this must follow Init. It passes 3 as the first
                    // argument, then the device's Add, the address, the row's Ratio and the
                    // ReadType.
                    this.downloader.ReadSingleRegisterData(3, this.downloader.deviceShinebus.Add, address, ParaInfo.Ratio, true, readType);
                }
            }
        }

        #endregion 按钮控制
        #region 鼠标悬浮效果

        /// <summary>
        /// Hover highlight for columns 1, 2, 5 and 6. Columns 3 and 4 are skipped so the gray that
        /// RowPrePaint gives a locked cell stays visible. A row whose default back color is
        /// LightGreen gets PaleGreen instead of LightBlue.
        /// </summary>
        private void dgv_SequenceRunState_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {

            if (e.RowIndex == -1) return;
            Color onColor = Color.LightBlue;
            Color backColor = dgv_SequenceRunState.Rows[e.RowIndex].DefaultCellStyle.BackColor;
            //选中行状态不一样,需分开管理
            if (backColor == Color.LightGreen) onColor = Color.PaleGreen;
            // The loop reaches column 6, so the grid needs at least seven columns.
            for (int i = 1; i < 7; i++)
            {
                if (i == 3 || i == 4)
                {
                    //跳过使能应用带不处理
                    continue;
                }
                else
                    dgv_SequenceRunState.Rows[e.RowIndex].Cells[i].Style.BackColor = onColor; ;
            }

        }

        /// <summary>
        /// Undoes the hover by setting White, or LightGreen when the row's default back color is
        /// PaleGreen. Either way it overwrites the cells' own Style back color in columns 1, 2, 5
        /// and 6.
        /// </summary>
        private void dgv_SequenceRunState_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;
            Color leaveColor = Color.White;
            Color backColor = dgv_SequenceRunState.Rows[e.RowIndex].DefaultCellStyle.BackColor;
            if (backColor == Color.PaleGreen) leaveColor = Color.LightGreen;
            for (int i = 1; i < 7; i++)
            {
                if (i == 3 || i == 4)
                {
                    continue;
                }
                else
                    dgv_SequenceRunState.Rows[e.RowIndex].Cells[i].Style.BackColor = leaveColor;
            }
        }

        #endregion

        private void Dgv_SequenceRunState_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Records the edited row and selects it, so the write paths that read SelectedCells[0]
            // find this row.
            currentRowIndex = e.RowIndex;
            dgv_SequenceRunState.Rows[currentRowIndex].Selected = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The Downloader is released after the base disposal, and this runs even when
            // disposing is false.
            SharpMaster.Tools.Disposer.Dispose(this.downloader);
        }

        /// <summary>
        /// Designer layout. Several settings here, such as column auto size and header height mode,
        /// are replaced later by Init_SequenceRunState_DGV and dataGridVeiw_Style. The hover
        /// handlers are attached here, so they are active before Init.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingRowsCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            this.dgv_SequenceRunState = new UC_Para.DataGridViewEx();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SequenceRunState)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_SequenceRunState
            // 
            this.dgv_SequenceRunState.AllowUserToAddRows = false;
            this.dgv_SequenceRunState.AllowUserToDeleteRows = false;
            this.dgv_SequenceRunState.AllowUserToOrderColumns = true;
            this.dgv_SequenceRunState.AllowUserToResizeRows = false;
            alternatingRowsCellStyle.BackColor = Color.White;
            alternatingRowsCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgv_SequenceRunState.AlternatingRowsDefaultCellStyle = alternatingRowsCellStyle;
            this.dgv_SequenceRunState.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_SequenceRunState.BackgroundColor = Color.White;
            this.dgv_SequenceRunState.BorderStyle = BorderStyle.None;
            this.dgv_SequenceRunState.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dgv_SequenceRunState.ColumnHeadersHeight = 24;
            this.dgv_SequenceRunState.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 9f);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.GradientActiveCaption;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgv_SequenceRunState.DefaultCellStyle = defaultCellStyle;
            this.dgv_SequenceRunState.Dock = DockStyle.Fill;
            this.dgv_SequenceRunState.Location = new Point(0, 0);
            this.dgv_SequenceRunState.Margin = new Padding(4);
            this.dgv_SequenceRunState.Name = "dgv_SequenceRunState";
            this.dgv_SequenceRunState.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dgv_SequenceRunState.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dgv_SequenceRunState.RowTemplate.Height = 23;
            this.dgv_SequenceRunState.RowTemplate.Resizable = DataGridViewTriState.False;
            this.dgv_SequenceRunState.Size = new Size(631, 228);
            this.dgv_SequenceRunState.TabIndex = 4;
            this.dgv_SequenceRunState.CellMouseLeave += new DataGridViewCellEventHandler(this.dgv_SequenceRunState_CellMouseLeave);
            this.dgv_SequenceRunState.CellMouseMove += new DataGridViewCellMouseEventHandler(this.dgv_SequenceRunState_CellMouseMove);
            // 
            // UC_SequenceRunState
            // 
            this.AutoScaleDimensions = new SizeF(7f, 15f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgv_SequenceRunState);
            this.Font = new Font("Microsoft Sans Serif", 9f);
            this.Margin = new Padding(4);
            this.Name = "UC_SequenceRunState";
            this.Size = new Size(631, 228);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SequenceRunState)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
