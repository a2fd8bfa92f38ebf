/*
 * Dialog that lists every element of CalibrationMngr.CalElementDic and sets, per element, how its
 * retention-time window is chosen: the global setting, a fixed ± value, or a custom range. Load
 * fills the mode column's lookup table and adds one row per element. CellValueChanged unlocks only
 * the numeric cells the row's mode uses and turns typed numbers into non-negative values with two
 * decimals. The combo-box handlers write a new mode into its cell as soon as it is picked. Closing
 * the form or clearing all copies the values back into the elements and saves them through
 * ToolUtility.SaveFormulaFile.
 */
using static ChromatogramComponent.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ChromatogramComponent
{
    public class FrmRecogniseSetting : Form
    {
        private Panel panel1;
        private Panel panel2;
        private DataGridView dgvCalibrationSet;
        private Button btnClearAll;
        /// <summary>
        /// The columns are added in this order, and the value-change handler addresses them by
        /// index: 1 is the mode, 2 the fixed value, and 3 and 4 the two custom range values.
        /// </summary>
        private DataGridViewTextBoxColumn ElementName;
        private DataGridViewComboBoxColumn IdentifyOffsetType;
        private DataGridViewTextBoxColumn FixedNum;
        private DataGridViewTextBoxColumn ManualNum1;
        private DataGridViewTextBoxColumn ManualNum2;

        private IContainer components = null;
        /// <summary>
        /// Texts are looked up under keys prefixed with "FrmRecogniseSetting_", falling back to the
        /// key itself when no such setting exists.
        /// </summary>
        private UILanguage language = new UILanguage("FrmRecogniseSetting");

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.dgvCalibrationSet = new DataGridView();
            this.panel2 = new Panel();
            this.btnClearAll = new Button();
            this.ElementName = new DataGridViewTextBoxColumn();
            this.IdentifyOffsetType = new DataGridViewComboBoxColumn();
            this.FixedNum = new DataGridViewTextBoxColumn();
            this.ManualNum1 = new DataGridViewTextBoxColumn();
            this.ManualNum2 = new DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.dgvCalibrationSet).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgvCalibrationSet);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(681, 465);
            this.panel1.TabIndex = 40;
            // 
            // dgvCalibrationSet
            // 
            this.dgvCalibrationSet.AllowUserToAddRows = false;
            this.dgvCalibrationSet.AllowUserToDeleteRows = false;
            this.dgvCalibrationSet.AllowUserToResizeColumns = false;
            this.dgvCalibrationSet.AllowUserToResizeRows = false;
            this.dgvCalibrationSet.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvCalibrationSet.BackgroundColor = SystemColors.Control;
            this.dgvCalibrationSet.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCalibrationSet.Columns.AddRange(new DataGridViewColumn[] {
                this.ElementName,
                this.IdentifyOffsetType,
                this.FixedNum,
                this.ManualNum1,
                this.ManualNum2});
            this.dgvCalibrationSet.Dock = DockStyle.Fill;
            this.dgvCalibrationSet.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgvCalibrationSet.Location = new Point(0, 0);
            this.dgvCalibrationSet.Margin = new Padding(2);
            this.dgvCalibrationSet.Name = "dgvCalibrationSet";
            this.dgvCalibrationSet.RowHeadersVisible = false;
            this.dgvCalibrationSet.RowTemplate.DefaultCellStyle.ForeColor = Color.Empty;
            this.dgvCalibrationSet.RowTemplate.Height = 27;
            this.dgvCalibrationSet.Size = new Size(681, 465);
            this.dgvCalibrationSet.TabIndex = 0;
            this.dgvCalibrationSet.CellValueChanged += new DataGridViewCellEventHandler(this.dgvCalibrationSet_CellValueChanged);
            this.dgvCalibrationSet.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgvCalibrationSet_EditingControlShowing);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnClearAll);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 465);
            this.panel2.Margin = new Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(681, 65);
            this.panel2.TabIndex = 41;
            // 
            // btnClearAll
            // 
            this.btnClearAll.Location = new Point(573, 14);
            this.btnClearAll.Margin = new Padding(2);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new Size(87, 40);
            this.btnClearAll.TabIndex = 40;
            this.btnClearAll.Text = "全部清除";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new EventHandler(this.btnClearAll_Click);
            // 
            // ElementName
            // 
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            this.ElementName.DefaultCellStyle = dataGridViewCellStyle1;
            this.ElementName.HeaderText = "组分名称";
            this.ElementName.Name = "ElementName";
            this.ElementName.ReadOnly = true;
            this.ElementName.Width = 160;
            // 
            // IdentifyOffsetType
            // 
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            this.IdentifyOffsetType.DefaultCellStyle = dataGridViewCellStyle2;
            this.IdentifyOffsetType.FlatStyle = FlatStyle.Flat;
            this.IdentifyOffsetType.HeaderText = "保留时间设置";
            this.IdentifyOffsetType.Name = "IdentifyOffsetType";
            this.IdentifyOffsetType.Resizable = DataGridViewTriState.True;
            this.IdentifyOffsetType.SortMode = DataGridViewColumnSortMode.Automatic;
            this.IdentifyOffsetType.Width = 140;
            // 
            // FixedNum
            // 
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            this.FixedNum.DefaultCellStyle = dataGridViewCellStyle3;
            this.FixedNum.HeaderText = "±固定值(s)";
            this.FixedNum.Name = "FixedNum";
            this.FixedNum.Width = 120;
            // 
            // ManualNum1
            // 
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            this.ManualNum1.DefaultCellStyle = dataGridViewCellStyle4;
            this.ManualNum1.HeaderText = "自定义值1(min)";
            this.ManualNum1.Name = "ManualNum1";
            this.ManualNum1.Width = 120;
            // 
            // ManualNum2
            // 
            this.ManualNum2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ManualNum2.DataPropertyName = "ManualNum2";
            dataGridViewCellStyle5.BackColor = SystemColors.Control;
            this.ManualNum2.DefaultCellStyle = dataGridViewCellStyle5;
            this.ManualNum2.HeaderText = "自定义值2(min)";
            this.ManualNum2.Name = "ManualNum2";
            // 
            // FrmRecogniseSetting
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(681, 530);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRecogniseSetting";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "组分保留时间识别区间设置";
            this.FormClosing += new FormClosingEventHandler(this.FrmRecogniseSetting_FormClosing);
            this.Load += new EventHandler(this.FrmRecogniseSetting_Load);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)this.dgvCalibrationSet).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal FrmRecogniseSetting()
        {
            InitializeComponent();
            // Made here: Mono makes it on its first read, by the type column's editing control,
            // and the grid's rebinding then ends that edit.
            this.BindingContext = new BindingContext();
            // This must run after InitializeComponent, because it finds controls and grid columns
            // by the names given there.
            this.language.SetFormUILanguage(this, this.dgvCalibrationSet);
        }

        private void FrmRecogniseSetting_Load(object sender, EventArgs e)
        {
            this.InitalDgvInfo();
        }

        #region 载入和保存
        /// <summary>
        /// 初始化信息
        /// </summary>
        private void InitalDgvInfo()
        {
            // Lookup table for the mode combo column: the integer is stored in the cell, and the
            // text is shown. Load converts the element's mode to this integer, and closing casts
            // it back.
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn() { ColumnName = "ValueInfo", DataType = typeof(int) });
            table.Columns.Add(new DataColumn() { ColumnName = "DisInfo", DataType = typeof(string) });

            DataRow dr = table.NewRow();
            dr["ValueInfo"] = 0;
            dr["DisInfo"] = this.language.GetString("采用全局参数");
            table.Rows.Add(dr);

            dr = table.NewRow();
            dr["ValueInfo"] = 1;
            dr["DisInfo"] = this.language.GetString("加减固定值");
            table.Rows.Add(dr);

            dr = table.NewRow();
            dr["ValueInfo"] = 2;
            dr["DisInfo"] = this.language.GetString("自定义范围值");
            table.Rows.Add(dr);

            // The value and display members are set before DataSource, so that binding uses the
            // right columns.
            this.IdentifyOffsetType.ValueMember = "ValueInfo";
            this.IdentifyOffsetType.DisplayMember = "DisInfo";
            this.IdentifyOffsetType.DataPropertyName = "ValueInfo";
            this.IdentifyOffsetType.DataSource = table;

            // Clearing first keeps a repeated load from adding each element twice.
            this.dgvCalibrationSet.Rows.Clear();
            CalibrationMngr.CalElementDic.Values.ToList().ForEach(ce =>
            {
                int index = this.dgvCalibrationSet.Rows.Add();
                DataGridViewRow dgvr = this.dgvCalibrationSet.Rows[index];
                dgvr.Cells["ElementName"].Value = ce.ElementName;
                // Setting a cell raises CellValueChanged, so the mode set here locks or unlocks
                // this row's numeric cells before their values are filled in.
                dgvr.Cells["IdentifyOffsetType"].Value = Convert.ToInt32(ce.CaEmTopIdentifyOffsetType);
                dgvr.Cells["FixedNum"].Value = ce.CaFixedNum;
                dgvr.Cells["ManualNum1"].Value = ce.ManualFixed1;
                dgvr.Cells["ManualNum2"].Value =ce.ManualFixed2;
            });
        }

        #endregion

        #region 全部清除按钮事件
        /// <summary>
        /// 全部清除按钮事件
        /// </summary>
        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // Only a Yes answer clears anything; the cleared values are saved at once instead of
            // waiting for the form to close.
            if (MessageBox.Show(this.language.GetString("确认全部清除列表内容"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                CalibrationMngr.CalElementDic.Values.ToList().ForEach(ce =>
                {
                    ce.CaEmTopIdentifyOffsetType = SelfIdentifyOffsetType.GlobalSet;
                    ce.CaFixedNum =   0;
                    ce.ManualFixed1 = 0;
                    ce.ManualFixed2 = 0;
                });
                // Writing 0 into the mode cell raises CellValueChanged for each row, which greys
                // out and locks all three numeric cells.
                for (int i = 0; i <this.dgvCalibrationSet.Rows.Count; i++)
                {
                    this.dgvCalibrationSet.Rows[i].Cells["IdentifyOffsetType"].Value =0;
                    this.dgvCalibrationSet.Rows[i].Cells["FixedNum"].Value =0;
                    this.dgvCalibrationSet.Rows[i].Cells["ManualNum1"].Value =0;
                    this.dgvCalibrationSet.Rows[i].Cells["ManualNum2"].Value =0;

                }
                ToolUtility.SaveFormulaFile(true, "");
            }
        }
        #endregion

        #region 单元格的值发生改变
        /// <summary>
        /// 单元格的值发生改变
        /// </summary>
        private void dgvCalibrationSet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            //1.保留时间设置内容选择变化
            #region 1.保留时间设置内容选择变化
            if (e.ColumnIndex == 1 && e.RowIndex >= 0)
            {
                // The cell holds the combo's integer value, so value 1 gives "1" (fixed ±, only
                // column 2 editable) and 2 gives "2" (custom range, columns 3 and 4 editable).
                string value = this.dgvCalibrationSet.Rows[e.RowIndex].Cells[1].Value.ToString();
                if (value == "1")
                {
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[2].Style.BackColor = Color.White;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[3].Style.BackColor = SystemColors.Control;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[4].Style.BackColor = SystemColors.Control;

                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[2].ReadOnly = false;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[3].ReadOnly = true;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[4].ReadOnly = true;
                }
                else if (value == "2")
                {
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[2].Style.BackColor = SystemColors.Control;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[3].Style.BackColor = Color.White;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[4].Style.BackColor = Color.White;

                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[2].ReadOnly = true;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[3].ReadOnly = false;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[4].ReadOnly = false;
                }
                else//采用全局参数
                {
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[2].Style.BackColor = SystemColors.Control;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[3].Style.BackColor = SystemColors.Control;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[4].Style.BackColor = SystemColors.Control;

                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[2].ReadOnly = true;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[3].ReadOnly = true;
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[4].ReadOnly = true;
                }
            }
            #endregion

            //2.输入值如果是非数值则重置为0（绝对值精确到2为小数）
            #region 2.输入值如果是非数值则重置为0（绝对值精确到2为小数）
            if (e.ColumnIndex >= 2 && e.RowIndex >= 0)
            {
                // The columns handled here are 2 to 4, the numeric ones; the mode column is not
                // included.
                decimal d = new decimal();
                // An empty cell or text such as "abc" becomes 0; that assignment raises this
                // handler again, which then parses "0".
                if (this.dgvCalibrationSet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null || !decimal.TryParse(this.dgvCalibrationSet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out d))
                {
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                }
                // Set only when it changes: Mono raises CellValueChanged on every set, and this
                // handler would then call itself without end (.NET raises it on a change only).
                else if (!Math.Abs(decimal.Round(d, 2)).Equals(this.dgvCalibrationSet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                {
                    this.dgvCalibrationSet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = Math.Abs(decimal.Round(d, 2));
                }
            }
            #endregion
        }

        #endregion

        #region  组分表单关闭事件
        /// <summary>
        /// 组分表单关闭事件
        /// </summary>
        private void FrmRecogniseSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Values are saved only when the check passes; otherwise the close is cancelled and
            // the dialog stays open.
            if (CheckDataAvalible())
            {
                ToolUtility.SaveFormulaFile(true, "");
            }
            else
            {
                e.Cancel = true;
            }
        }

        #region 数据合法性验证
        /// <summary>
        /// 数据合法性验证
        /// </summary>
        private bool CheckDataAvalible()
        {
            ///结束当前单元格的输入
            this.dgvCalibrationSet.EndEdit();
            // Each element is matched to its grid row by ElementName, and the inner loop stops at
            // the first row with that name.
            CalibrationMngr.CalElementDic.Values.ToList().ForEach(ce =>
            {
                for (int i = 0; i < this.dgvCalibrationSet.Rows.Count; i++)
                {
                    DataGridViewRow dgvr = this.dgvCalibrationSet.Rows[i];
                    if (dgvr.Cells["ElementName"].Value.ToString().Equals(ce.ElementName))
                    {
                        // The mode cell holds 0, 1 or 2 from the lookup table, and it is cast
                        // straight to SelfIdentifyOffsetType.
                        int type = int.Parse(dgvr.Cells["IdentifyOffsetType"].Value.ToString());
                        ce.CaEmTopIdentifyOffsetType = (SelfIdentifyOffsetType)type;
                        // Values that the chosen mode does not use are stored as 0, whatever the
                        // cell shows.
                        ce.CaFixedNum = type == 1 ? float.Parse(dgvr.Cells["FixedNum"].Value.ToString()) : 0;
                        ce.ManualFixed1= type == 2 ? float.Parse(dgvr.Cells["ManualNum1"].Value.ToString()) : 0;
                        ce.ManualFixed2= type == 2 ? float.Parse(dgvr.Cells["ManualNum2"].Value.ToString()) : 0;
                       break;
                    }
                }
            });
            // The method reaches this line after copying every row and has no path that returns
            // false.
            return true;
        }
        #endregion
        #endregion

        #region 单元格绑定事件
        /// <summary>
        /// 单元格绑定事件
        /// </summary>
        private void dgvCalibrationSet_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editing control is shown each time a cell enters edit mode, so these handlers
            // are added on every combo edit.
            if (this.dgvCalibrationSet.CurrentCell != null)
            {
                //寻找类型为DataGridViewComboBoxEditingControl的编辑控件
                if (e.Control.GetType() == typeof(DataGridViewComboBoxEditingControl))
                {
                    (e.Control as ComboBox).SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
                    (e.Control as ComboBox).Leave += new EventHandler(ComboBox_Leave);
                }
            }
        }

        /// <summary>
        /// Removes both handlers when the combo loses focus, so the editing control does not
        /// collect another pair on each later edit.
        /// </summary>
        private void ComboBox_Leave(object sender, EventArgs e)
        {
            (sender as ComboBox).SelectedIndexChanged -= new EventHandler(ComboBox_SelectedIndexChanged);
            (sender as ComboBox).Leave -= new EventHandler(ComboBox_Leave);
        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.dgvCalibrationSet.CurrentCell != null)
            {
                // Writing the selected value now raises CellValueChanged, so the row's cells are
                // locked or unlocked while the list is still open.
                this.dgvCalibrationSet.CurrentCell.Value = (sender as ComboBox).SelectedValue;
                // Mono parses the shown text as the value and can't end this edit: it is dropped,
                // the value just set stays.
                this.dgvCalibrationSet.CancelEdit();
            }
        }
        #endregion
    }
}
