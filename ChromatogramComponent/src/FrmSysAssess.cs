/*
 * A system-assessment dialog that polls the parent chromatogram control's current sample every 400
 * ms. While a test runs, it judges baseline stability from the newest stretch of signal data. Once
 * the test is over, it lists per-peak column-efficiency figures. The load handler copies
 * thresholds and formula choices from GlobalParam into the controls and then starts the timer. The
 * refresh button validates those inputs, writes them back and saves them, then refills the grid
 * and resets the stability readout. The fields sample and sampleTestOver remember what the last
 * tick saw, so the grid is cleared or refilled only when the sample instance or its finished state
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ChromatogramComponent
{
    public class FrmSysAssess : Form
    {
        #region 变量

        /// <summary>
        /// Owns timer1, so disposing it in Dispose also releases the timer.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Translates the form's captions and every message and status string shown below, looked
        /// up by the Chinese source text.
        /// </summary>
        private UILanguage language = new UILanguage("FrmSysAssess");

        /// <summary>
        /// 当前样品对象
        /// </summary>
        private Sample sample = null;

        /// <summary>
        /// 样品测试是否已经完成
        /// </summary>
        private Boolean sampleTestOver = false;

        #endregion

        #region 控件

        private GroupBox gbBaselineStable;
        private Label lblCurrentBlStatus;
        private TextBox txtCurrentBlDrift;
        private Label lblCurrentBlDrift;
        private Label lblCurrentBlNoise;
        private TextBox txtCurrentBlNoise;
        private Label lblBaselineTime;
        private TextBox txtBaselineDrift;
        private TextBox txtBaselineTime;
        private Label lblBaselineDrift;
        private Label lblBaselineNoise;
        private TextBox txtBaselineNoise;
        private Label label24;
        private Button btnSaveParam;
        private GroupBox gbTunnelEffc;
        private DataGridView dgvPeakList;
        private Timer timer1;
        private Button btnExit;
        private RadioButton rbPlateNumF1;
        private RadioButton rbPlateNumF2;
        private GroupBox gbPlateNum;
        private GroupBox gbSeparatingRate;
        private RadioButton rbResolutionF2;
        private RadioButton rbResolutionF1;
        private Label lblFormulaMemo;
        private DataGridViewTextBoxColumn PeakName;
        private DataGridViewTextBoxColumn PeakID;
        private DataGridViewTextBoxColumn PeakTopTime;
        private DataGridViewTextBoxColumn PeakHalfWidth;
        private DataGridViewTextBoxColumn PeakWidth;
        private DataGridViewTextBoxColumn PeakHeight;
        private DataGridViewTextBoxColumn PlateNum;
        private DataGridViewTextBoxColumn Resolution;
        private DataGridViewTextBoxColumn TailingFactor;
        private DataGridViewTextBoxColumn Asymmetry;

        #endregion

        #region Dispose方法

        /// <summary>
        /// Releases the component container, and with it the timer, only when called with disposing
        /// true, then lets the base form clean up.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 窗体设计器生成的代码

        /// <summary>
        /// The text box defaults set here (100, 6000, 30) are shown only until Load overwrites them
        /// from GlobalParam; timer1 is created disabled and started in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderCellStyle = new DataGridViewCellStyle();
            this.gbBaselineStable = new GroupBox();
            this.lblCurrentBlStatus = new Label();
            this.txtCurrentBlDrift = new TextBox();
            this.lblCurrentBlDrift = new Label();
            this.lblCurrentBlNoise = new Label();
            this.txtCurrentBlNoise = new TextBox();
            this.lblBaselineTime = new Label();
            this.txtBaselineDrift = new TextBox();
            this.txtBaselineTime = new TextBox();
            this.lblBaselineDrift = new Label();
            this.lblBaselineNoise = new Label();
            this.txtBaselineNoise = new TextBox();
            this.label24 = new Label();
            this.btnSaveParam = new Button();
            this.gbTunnelEffc = new GroupBox();
            this.lblFormulaMemo = new Label();
            this.gbSeparatingRate = new GroupBox();
            this.rbResolutionF2 = new RadioButton();
            this.rbResolutionF1 = new RadioButton();
            this.gbPlateNum = new GroupBox();
            this.rbPlateNumF2 = new RadioButton();
            this.rbPlateNumF1 = new RadioButton();
            this.dgvPeakList = new DataGridView();
            this.PeakName = new DataGridViewTextBoxColumn();
            this.PeakID = new DataGridViewTextBoxColumn();
            this.PeakTopTime = new DataGridViewTextBoxColumn();
            this.PeakHalfWidth = new DataGridViewTextBoxColumn();
            this.PeakWidth = new DataGridViewTextBoxColumn();
            this.PeakHeight = new DataGridViewTextBoxColumn();
            this.PlateNum = new DataGridViewTextBoxColumn();
            this.Resolution = new DataGridViewTextBoxColumn();
            this.TailingFactor = new DataGridViewTextBoxColumn();
            this.Asymmetry = new DataGridViewTextBoxColumn();
            this.timer1 = new Timer(this.components);
            this.btnExit = new Button();
            this.gbBaselineStable.SuspendLayout();
            this.gbTunnelEffc.SuspendLayout();
            this.gbSeparatingRate.SuspendLayout();
            this.gbPlateNum.SuspendLayout();
            ((ISupportInitialize)(this.dgvPeakList)).BeginInit();
            this.SuspendLayout();
            // 
            // gbBaselineStable
            // 
            this.gbBaselineStable.Controls.Add(this.lblCurrentBlStatus);
            this.gbBaselineStable.Controls.Add(this.txtCurrentBlDrift);
            this.gbBaselineStable.Controls.Add(this.lblCurrentBlDrift);
            this.gbBaselineStable.Controls.Add(this.lblCurrentBlNoise);
            this.gbBaselineStable.Controls.Add(this.txtCurrentBlNoise);
            this.gbBaselineStable.Controls.Add(this.lblBaselineTime);
            this.gbBaselineStable.Controls.Add(this.txtBaselineDrift);
            this.gbBaselineStable.Controls.Add(this.txtBaselineTime);
            this.gbBaselineStable.Controls.Add(this.lblBaselineDrift);
            this.gbBaselineStable.Controls.Add(this.lblBaselineNoise);
            this.gbBaselineStable.Controls.Add(this.txtBaselineNoise);
            this.gbBaselineStable.Controls.Add(this.label24);
            this.gbBaselineStable.Location = new Point(12, 12);
            this.gbBaselineStable.Name = "gbBaselineStable";
            this.gbBaselineStable.Size = new Size(747, 100);
            this.gbBaselineStable.TabIndex = 37;
            this.gbBaselineStable.TabStop = false;
            this.gbBaselineStable.Text = "基线稳定性判断";
            // 
            // lblCurrentBlStatus
            // 
            this.lblCurrentBlStatus.Location = new Point(460, 63);
            this.lblCurrentBlStatus.Name = "lblCurrentBlStatus";
            this.lblCurrentBlStatus.Size = new Size(281, 21);
            this.lblCurrentBlStatus.TabIndex = 41;
            this.lblCurrentBlStatus.Text = "基线稳定性检测中";
            this.lblCurrentBlStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtCurrentBlDrift
            // 
            this.txtCurrentBlDrift.Location = new Point(387, 62);
            this.txtCurrentBlDrift.Name = "txtCurrentBlDrift";
            this.txtCurrentBlDrift.ReadOnly = true;
            this.txtCurrentBlDrift.Size = new Size(65, 21);
            this.txtCurrentBlDrift.TabIndex = 39;
            // 
            // lblCurrentBlDrift
            // 
            this.lblCurrentBlDrift.Location = new Point(234, 61);
            this.lblCurrentBlDrift.Name = "lblCurrentBlDrift";
            this.lblCurrentBlDrift.Size = new Size(147, 21);
            this.lblCurrentBlDrift.TabIndex = 38;
            this.lblCurrentBlDrift.Text = "当前漂移值";
            this.lblCurrentBlDrift.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCurrentBlNoise
            // 
            this.lblCurrentBlNoise.Location = new Point(13, 62);
            this.lblCurrentBlNoise.Name = "lblCurrentBlNoise";
            this.lblCurrentBlNoise.Size = new Size(142, 21);
            this.lblCurrentBlNoise.TabIndex = 35;
            this.lblCurrentBlNoise.Text = "当前噪声值";
            this.lblCurrentBlNoise.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCurrentBlNoise
            // 
            this.txtCurrentBlNoise.Location = new Point(161, 63);
            this.txtCurrentBlNoise.Name = "txtCurrentBlNoise";
            this.txtCurrentBlNoise.ReadOnly = true;
            this.txtCurrentBlNoise.Size = new Size(65, 21);
            this.txtCurrentBlNoise.TabIndex = 36;
            // 
            // lblBaselineTime
            // 
            this.lblBaselineTime.Location = new Point(458, 25);
            this.lblBaselineTime.Name = "lblBaselineTime";
            this.lblBaselineTime.Size = new Size(153, 21);
            this.lblBaselineTime.TabIndex = 0;
            this.lblBaselineTime.Text = "判断时间长度";
            this.lblBaselineTime.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtBaselineDrift
            // 
            this.txtBaselineDrift.Location = new Point(387, 25);
            this.txtBaselineDrift.Name = "txtBaselineDrift";
            this.txtBaselineDrift.Size = new Size(65, 21);
            this.txtBaselineDrift.TabIndex = 32;
            this.txtBaselineDrift.Text = "6000";
            // 
            // txtBaselineTime
            // 
            this.txtBaselineTime.Location = new Point(619, 26);
            this.txtBaselineTime.Name = "txtBaselineTime";
            this.txtBaselineTime.Size = new Size(65, 21);
            this.txtBaselineTime.TabIndex = 3;
            this.txtBaselineTime.Text = "30";
            // 
            // lblBaselineDrift
            // 
            this.lblBaselineDrift.Location = new Point(232, 24);
            this.lblBaselineDrift.Name = "lblBaselineDrift";
            this.lblBaselineDrift.Size = new Size(149, 21);
            this.lblBaselineDrift.TabIndex = 31;
            this.lblBaselineDrift.Text = "基线漂移阀值";
            this.lblBaselineDrift.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblBaselineNoise
            // 
            this.lblBaselineNoise.Location = new Point(13, 25);
            this.lblBaselineNoise.Name = "lblBaselineNoise";
            this.lblBaselineNoise.Size = new Size(142, 21);
            this.lblBaselineNoise.TabIndex = 4;
            this.lblBaselineNoise.Text = "基线噪声阀值";
            this.lblBaselineNoise.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtBaselineNoise
            // 
            this.txtBaselineNoise.Location = new Point(161, 25);
            this.txtBaselineNoise.Name = "txtBaselineNoise";
            this.txtBaselineNoise.Size = new Size(65, 21);
            this.txtBaselineNoise.TabIndex = 5;
            this.txtBaselineNoise.Text = "100";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new Point(692, 29);
            this.label24.Name = "label24";
            this.label24.Size = new Size(23, 12);
            this.label24.TabIndex = 29;
            this.label24.Text = "min";
            // 
            // btnSaveParam
            // 
            this.btnSaveParam.Location = new Point(777, 41);
            this.btnSaveParam.Name = "btnSaveParam";
            this.btnSaveParam.Size = new Size(87, 40);
            this.btnSaveParam.TabIndex = 38;
            this.btnSaveParam.Text = "刷  新";
            this.btnSaveParam.UseVisualStyleBackColor = true;
            this.btnSaveParam.Click += new EventHandler(this.btnSaveParam_Click);
            // 
            // gbTunnelEffc
            // 
            this.gbTunnelEffc.Controls.Add(this.lblFormulaMemo);
            this.gbTunnelEffc.Controls.Add(this.gbSeparatingRate);
            this.gbTunnelEffc.Controls.Add(this.gbPlateNum);
            this.gbTunnelEffc.Controls.Add(this.dgvPeakList);
            this.gbTunnelEffc.Location = new Point(12, 124);
            this.gbTunnelEffc.Name = "gbTunnelEffc";
            this.gbTunnelEffc.Size = new Size(964, 332);
            this.gbTunnelEffc.TabIndex = 41;
            this.gbTunnelEffc.TabStop = false;
            this.gbTunnelEffc.Text = "柱效指标";
            // 
            // lblFormulaMemo
            // 
            this.lblFormulaMemo.AutoSize = true;
            this.lblFormulaMemo.Location = new Point(27, 104);
            this.lblFormulaMemo.Name = "lblFormulaMemo";
            this.lblFormulaMemo.Size = new Size(227, 12);
            this.lblFormulaMemo.TabIndex = 43;
            this.lblFormulaMemo.Text = "（Tr：保留时间，W：峰宽，Wh：半峰宽）";
            // 
            // gbSeparatingRate
            // 
            this.gbSeparatingRate.Controls.Add(this.rbResolutionF2);
            this.gbSeparatingRate.Controls.Add(this.rbResolutionF1);
            this.gbSeparatingRate.Location = new Point(302, 30);
            this.gbSeparatingRate.Name = "gbSeparatingRate";
            this.gbSeparatingRate.Size = new Size(397, 65);
            this.gbSeparatingRate.TabIndex = 40;
            this.gbSeparatingRate.TabStop = false;
            this.gbSeparatingRate.Text = "分离度公式";
            // 
            // rbResolutionF2
            // 
            this.rbResolutionF2.AutoSize = true;
            this.rbResolutionF2.Location = new Point(226, 28);
            this.rbResolutionF2.Name = "rbResolutionF2";
            this.rbResolutionF2.Size = new Size(155, 16);
            this.rbResolutionF2.TabIndex = 38;
            this.rbResolutionF2.TabStop = true;
            this.rbResolutionF2.Text = "2(Tr1 - Tr2)/(W1 + W2)";
            this.rbResolutionF2.UseVisualStyleBackColor = true;
            // 
            // rbResolutionF1
            // 
            this.rbResolutionF1.AutoSize = true;
            this.rbResolutionF1.Location = new Point(19, 28);
            this.rbResolutionF1.Name = "rbResolutionF1";
            this.rbResolutionF1.Size = new Size(185, 16);
            this.rbResolutionF1.TabIndex = 37;
            this.rbResolutionF1.TabStop = true;
            this.rbResolutionF1.Text = "1.18(Tr1 - Tr2)/(Wh1 + Wh2)";
            this.rbResolutionF1.UseVisualStyleBackColor = true;
            // 
            // gbPlateNum
            // 
            this.gbPlateNum.Controls.Add(this.rbPlateNumF2);
            this.gbPlateNum.Controls.Add(this.rbPlateNumF1);
            this.gbPlateNum.Location = new Point(13, 30);
            this.gbPlateNum.Name = "gbPlateNum";
            this.gbPlateNum.Size = new Size(262, 65);
            this.gbPlateNum.TabIndex = 39;
            this.gbPlateNum.TabStop = false;
            this.gbPlateNum.Text = "理论塔板数公式";
            // 
            // rbPlateNumF2
            // 
            this.rbPlateNumF2.AutoSize = true;
            this.rbPlateNumF2.Location = new Point(150, 28);
            this.rbPlateNumF2.Name = "rbPlateNumF2";
            this.rbPlateNumF2.Size = new Size(89, 16);
            this.rbPlateNumF2.TabIndex = 38;
            this.rbPlateNumF2.TabStop = true;
            this.rbPlateNumF2.Text = "16(Tr / W)²";
            this.rbPlateNumF2.UseVisualStyleBackColor = true;
            // 
            // rbPlateNumF1
            // 
            this.rbPlateNumF1.AutoSize = true;
            this.rbPlateNumF1.Location = new Point(19, 28);
            this.rbPlateNumF1.Name = "rbPlateNumF1";
            this.rbPlateNumF1.Size = new Size(107, 16);
            this.rbPlateNumF1.TabIndex = 37;
            this.rbPlateNumF1.TabStop = true;
            this.rbPlateNumF1.Text = "5.54(Tr / Wh)²";
            this.rbPlateNumF1.UseVisualStyleBackColor = true;
            // 
            // dgvPeakList
            // 
            this.dgvPeakList.AllowUserToAddRows = false;
            this.dgvPeakList.AllowUserToDeleteRows = false;
            this.dgvPeakList.AllowUserToResizeRows = false;
            this.dgvPeakList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvPeakList.BackgroundColor = Color.White;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(134)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvPeakList.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dgvPeakList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPeakList.Columns.AddRange(new DataGridViewColumn[] {
            this.PeakName,
            this.PeakID,
            this.PeakTopTime,
            this.PeakHalfWidth,
            this.PeakWidth,
            this.PeakHeight,
            this.PlateNum,
            this.Resolution,
            this.TailingFactor,
            this.Asymmetry});
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(134)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvPeakList.DefaultCellStyle = defaultCellStyle;
            this.dgvPeakList.Location = new Point(13, 133);
            this.dgvPeakList.Margin = new Padding(2);
            this.dgvPeakList.Name = "dgvPeakList";
            rowHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = SystemColors.Control;
            rowHeaderCellStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(134)));
            rowHeaderCellStyle.ForeColor = SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvPeakList.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.dgvPeakList.RowHeadersVisible = false;
            this.dgvPeakList.RowTemplate.Height = 27;
            this.dgvPeakList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvPeakList.Size = new Size(938, 185);
            this.dgvPeakList.TabIndex = 19;
            // 
            // PeakName
            // 
            this.PeakName.Frozen = true;
            this.PeakName.HeaderText = "峰名";
            this.PeakName.Name = "PeakName";
            this.PeakName.ReadOnly = true;
            this.PeakName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.PeakName.Width = 110;
            // 
            // PeakID
            // 
            this.PeakID.HeaderText = "PeakID";
            this.PeakID.Name = "PeakID";
            this.PeakID.ReadOnly = true;
            this.PeakID.Visible = false;
            // 
            // PeakTopTime
            // 
            this.PeakTopTime.HeaderText = "保留时间(min)";
            this.PeakTopTime.Name = "PeakTopTime";
            this.PeakTopTime.ReadOnly = true;
            this.PeakTopTime.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.PeakTopTime.Width = 120;
            // 
            // PeakHalfWidth
            // 
            this.PeakHalfWidth.HeaderText = "半峰宽(s)";
            this.PeakHalfWidth.Name = "PeakHalfWidth";
            this.PeakHalfWidth.ReadOnly = true;
            this.PeakHalfWidth.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.PeakHalfWidth.Width = 95;
            // 
            // PeakWidth
            // 
            this.PeakWidth.HeaderText = "峰宽(s)";
            this.PeakWidth.Name = "PeakWidth";
            this.PeakWidth.ReadOnly = true;
            this.PeakWidth.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.PeakWidth.Width = 95;
            // 
            // PeakHeight
            // 
            this.PeakHeight.HeaderText = "峰高";
            this.PeakHeight.Name = "PeakHeight";
            this.PeakHeight.ReadOnly = true;
            this.PeakHeight.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.PeakHeight.Width = 95;
            // 
            // PlateNum
            // 
            this.PlateNum.HeaderText = "理论塔板数";
            this.PlateNum.Name = "PlateNum";
            this.PlateNum.ReadOnly = true;
            this.PlateNum.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.PlateNum.Width = 120;
            // 
            // Resolution
            // 
            this.Resolution.HeaderText = "分离度";
            this.Resolution.Name = "Resolution";
            this.Resolution.ReadOnly = true;
            this.Resolution.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // TailingFactor
            // 
            this.TailingFactor.HeaderText = "拖尾因子";
            this.TailingFactor.Name = "TailingFactor";
            this.TailingFactor.ReadOnly = true;
            this.TailingFactor.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Asymmetry
            // 
            this.Asymmetry.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Asymmetry.HeaderText = "不对称度";
            this.Asymmetry.Name = "Asymmetry";
            this.Asymmetry.ReadOnly = true;
            this.Asymmetry.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // timer1
            // 
            this.timer1.Interval = 400;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // btnExit
            // 
            this.btnExit.Location = new Point(883, 40);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(87, 40);
            this.btnExit.TabIndex = 42;
            this.btnExit.Text = "退  出";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // 
            // FrmSysAssess
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new Size(988, 468);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.gbTunnelEffc);
            this.Controls.Add(this.btnSaveParam);
            this.Controls.Add(this.gbBaselineStable);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSysAssess";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "系统评价";
            this.Load += new EventHandler(this.FrmSysAssess_Load);
            this.gbBaselineStable.ResumeLayout(false);
            this.gbBaselineStable.PerformLayout();
            this.gbTunnelEffc.ResumeLayout(false);
            this.gbTunnelEffc.PerformLayout();
            this.gbSeparatingRate.ResumeLayout(false);
            this.gbSeparatingRate.PerformLayout();
            this.gbPlateNum.ResumeLayout(false);
            this.gbPlateNum.PerformLayout();
            ((ISupportInitialize)(this.dgvPeakList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region 窗口初始化事件

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmSysAssess_Load(object sender, EventArgs e)
        {
            //基线稳定性判断参数
            txtBaselineTime.Text = GlobalParam.BaselineJudgeTime.ToString();
            // Clears the readouts and shows the waiting status until the first judgement is made.
            txtBaselineNoise.Text = GlobalParam.BaselineNoise.ToString();
            txtBaselineDrift.Text = GlobalParam.BaselineDrift.ToString();
            InitDeviceBaselineLayout();
            //柱效指标界面
            rbPlateNumF1.Checked = GlobalParam.PlateNumFormula == 0;
            // Each button is checked only for formula index 0 or 1; any other stored value leaves
            // both unchecked, and a later save then stores 1 because F1 is not checked.
            rbPlateNumF2.Checked = GlobalParam.PlateNumFormula == 1;
            rbResolutionF1.Checked = GlobalParam.ResolutionFormula == 0;
            rbResolutionF2.Checked = GlobalParam.ResolutionFormula == 1;
            // Started last so the first tick sees controls already filled from GlobalParam.
            timer1.Enabled = true;
        }

        #endregion

        #region 系统参数设置(基线稳定性、柱效指标)

        /// <summary>
        /// 保存基线稳定性判断参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveParam_Click(object sender, EventArgs e)
        {
            Decimal baseTime = 0;
            Decimal noise = 0;
            Decimal drift = 0;
            // Parsing short-circuits on the first bad field; on any failure a message is shown and
            // no GlobalParam value changes.
            if (!Decimal.TryParse(txtBaselineTime.Text, out baseTime) || !Decimal.TryParse(txtBaselineNoise.Text, out noise) || !Decimal.TryParse(txtBaselineDrift.Text, out drift))
            {
                PopUpMsg(language.GetString("基线稳定性参数输入不正确"));
                return;
            }
            // Negative entries are stored as their magnitude, e.g. -30 becomes 30.
            GlobalParam.BaselineJudgeTime = Math.Abs(baseTime);
            GlobalParam.BaselineNoise = Math.Abs(noise);
            GlobalParam.BaselineDrift = Math.Abs(drift);

            // Index 0 only when F1 is checked; every other state stores 1.
            GlobalParam.PlateNumFormula = rbPlateNumF1.Checked ? 0 : 1;

            GlobalParam.ResolutionFormula = rbResolutionF1.Checked ? 0 : 1;

            // A non-empty return is shown as the message and stops here; the in-memory values set
            // above stay changed, but the grid and readout are not refreshed.
            String tmpFile = GlobalParam.SaveGlobalParamFile();
            if (!String.IsNullOrEmpty(tmpFile))
            {
                PopUpMsg(tmpFile);
                return;
            }
            // Rebuilds the rows, calling UpdateOtherProperties on each peak; does nothing unless
            // the current sample is finished.
            SetPeakDataGrid();
            //重新开始检测
            InitDeviceBaselineLayout();
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 弹出消息对话框
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="msgType"></param>
        private void PopUpMsg(String msg, EmMsgType msgType = EmMsgType.Err)
        {            
            // Shows msg in a plain message box.
            MessageBox.Show(msg);
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region 系统评价实时显示

        /// <summary>
        /// 系统评价显示定时检测
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            //获取当前样品
            Sample currSample = parentCtrl.CurrentSample;
            // With no current sample, each tick resets the title, empties the grid and restores
            // the waiting status.
            if (currSample != null)
            {
                // A different sample instance is adopted and its finished flag captured: a running
                // sample gets an empty grid, a finished one a filled grid.
                if (sample == null || (!Object.ReferenceEquals(currSample, sample)))
                {
                    sample = currSample;
                    sampleTestOver = sample.TestOver;
                    if (!sampleTestOver)
                        this.dgvPeakList.Rows.Clear();
                    else
                        SetPeakDataGrid();//填充色谱峰信息
                }
                else
                {
                    // Same instance whose finished flag has flipped since the last tick, so the
                    // grid is cleared or filled again.
                    if (sampleTestOver != currSample.TestOver)//样品状态发生变化，开始测试或测试结束
                    {
                        sample = currSample;
                        sampleTestOver = sample.TestOver;
                        if (!sampleTestOver)
                            this.dgvPeakList.Rows.Clear();
                        else
                            SetPeakDataGrid();//填充色谱峰信息
                    }
                }
                // The title shows the sample Id only when SampleIdVisible is set; otherwise the
                // title is left as it was.
                if (sample.SampleIdVisible)
                {
                    this.Text = language.GetString("系统评价") + "【" + language.GetString("样品") + "：" + sample.Id + "】";
                }
                // Runs on every tick, but returns at once for a finished sample.
                CalcBaselineStable();
            }
            else
            {
                this.Text = language.GetString("系统评价");
                this.dgvPeakList.Rows.Clear();
                InitDeviceBaselineLayout();
            }
        }

        /// <summary>
        /// 计算基线稳定性
        /// </summary>
        private void CalcBaselineStable()
        {
            // Stability is judged only while the sample is still being tested.
            if (sample == null || sample.TestOver)
            {
                return;
            }
            // The newest time point; the *60 and 0.5 below treat time values as minutes and
            // compare spans in seconds.
            Single lastT = sample.CData.TimeData[sample.CData.TimeData.Count - 1];
            // More than the judge time of data is needed, e.g. a judge time of 30 with data
            // spanning exactly 0 to 30 returns without a result.
            if (lastT - sample.CData.TimeData[0] <= (Single)GlobalParam.BaselineJudgeTime)//噪声计算时间不足
            {
                return;
            }

            //计算基线噪声值
            List<BaselineData> bl = new List<BaselineData>();
            // Signal values are scaled by 1000 before any statistic, so thresholds apply to the
            // scaled values.
            Decimal min = Decimal.MaxValue, max = Decimal.MinValue, sum = 0;
            Int32 s = 0, k = sample.CData.TimeData.Count - 1;
            Int32 count = k;
            // Walks backward from the newest point while it is still within the judge time of
            // lastT.
            while (k >= 0 && lastT - sample.CData.TimeData[k] <= (Single)GlobalParam.BaselineJudgeTime)
            {
                Decimal d = sample.CData.SignalData[k] * 1000;
                if (d < min) min = d;
                if (d > max) max = d;
                sum += d;
                s++;
                // A chunk closes on the first point more than 0.5 s before its start point. With
                // points 0.1 s apart, the chunk closes at 0.6 s and holds 7 points. The closing
                // point becomes the next chunk's start. Points left in an unclosed chunk when the
                // loop ends are not added.
                if (((sample.CData.TimeData[count] - sample.CData.TimeData[k]) * 60) > 0.5f)
                {
                    bl.Add(new BaselineData(min, max, sum / s));
                    min = Decimal.MaxValue;
                    max = Decimal.MinValue;
                    sum = 0;
                    s = 0;
                    count = k;
                }
                k--;
            }
            //将相邻的0.5秒联合
            List<BaselineData> conbl = new List<BaselineData>();
            // Each neighbouring pair of chunks forms one overlapping window, so N chunks give N-1
            // windows and fewer than 2 give none.
            for (k = 0; k < bl.Count - 1; k++)
            {
                // A merged window takes the lower min, the higher max and the mean of the two
                // chunk averages.
                conbl.Add(new BaselineData(bl[k].Min < bl[k + 1].Min ? bl[k].Min : bl[k + 1].Min, bl[k].Max > bl[k + 1].Max ? bl[k].Max : bl[k + 1].Max, (bl[k].Avg + bl[k + 1].Avg) / 2));
            }
            // Noise is the largest max-minus-min spread over all merged windows. If no merged
            // window exists no judgement is made.
            Decimal baselineNoise = Decimal.MinValue;//判断时间内噪声值
            Decimal avgMin = Decimal.MaxValue, avgMax = Decimal.MinValue;//0.5秒内的平均值
            conbl.ForEach(it =>
            {
                if (baselineNoise < it.Max - it.Min) baselineNoise = it.Max - it.Min;
                if (it.Avg < avgMin) avgMin = it.Avg;
                if (it.Avg > avgMax) avgMax = it.Avg;
            });
            // Drift is the spread of the merged window averages, e.g. averages 10.2, 10.8 and 11.5
            // give a drift of 1.3. With no merged windows the last shown values stay.
            if (conbl.Count == 0)
            {
                return;
            }
            Decimal baselineDrift = avgMax - avgMin;//判断时间内漂移值
            // Both readouts are shown with one decimal place.
            txtCurrentBlNoise.Text = baselineNoise.ToString("0.0");
            txtCurrentBlDrift.Text = baselineDrift.ToString("0.0");

            // Stable only when both values are within their thresholds; a value equal to its
            // threshold passes.
            if (baselineNoise <= GlobalParam.BaselineNoise && baselineDrift <= GlobalParam.BaselineDrift)
            {
                lblCurrentBlStatus.Text = language.GetString("设备基线稳定");
            }
            else
            {
                lblCurrentBlStatus.Text = language.GetString("设备基线未稳定");
            }
        }

        /// <summary>
        /// 初始化设备基线稳定性界面
        /// </summary>
        private void InitDeviceBaselineLayout()
        {
            // Empties both current-value boxes so stale readings are not shown after a reset or a
            // parameter change.
            txtCurrentBlNoise.Text = "";
            txtCurrentBlDrift.Text = "";
            lblCurrentBlStatus.Text = language.GetString("基线稳定性待检测");
        }

        /// <summary>
        /// 设置结果表格
        /// </summary>
        private void SetPeakDataGrid()
        {
            // Peak figures are listed only for a finished sample.
            if (sample == null || !(sample.TestOver))
            {
                return;
            }
            this.dgvPeakList.Rows.Clear();
            // Rows are added in PeakList order after the clear above, so row index i is the row
            // just added for peak i.
            if (sample.CData.PeakList.Count > 0)
            {
                for (Int32 i = 0; i < sample.CData.PeakList.Count; i++)
                {
                    Peak cp = sample.CData.PeakList[i];
                    //重算属性
                    cp.UpdateOtherProperties();

                    DataGridViewRow row;
                    this.dgvPeakList.Rows.Add();
                    row = this.dgvPeakList.Rows[i];
                    // PeakID sits in a hidden column; only the other cells are visible.
                    row.Cells["PeakID"].Value = cp.ID;
                    row.Cells["PeakName"].Value = cp.Name;
                    row.Cells["PeakTopTime"].Value = cp.TopTimeStr;
                    // All numeric figures are shown with three decimal places.
                    row.Cells["PeakHalfWidth"].Value = cp.HalfWidth.ToString("0.000");
                    row.Cells["PeakWidth"].Value = cp.Width.ToString("0.000");
                    row.Cells["PeakHeight"].Value = cp.Height.ToString("0.000");
                    row.Cells["PlateNum"].Value = cp.PlateNum.ToString("0.000");
                    row.Cells["Resolution"].Value = cp.Resolution.ToString("0.000");
                    row.Cells["TailingFactor"].Value = cp.TailingFactor.ToString("0.000");
                    row.Cells["Asymmetry"].Value = cp.Asymmetry.ToString("0.000");
                }
            }
        }

        /// <summary>
        /// Holds the min, max and average, in the ×1000 signal units, of one 0.5 s chunk or of a
        /// merged pair of chunks; it has no setters after construction.
        /// </summary>
        private class BaselineData
        {
            internal Decimal Min
            {
                get { return min; }
            }

            internal Decimal Max
            {
                get { return max; }
            }

            internal Decimal Avg
            {
                get { return avg; }
            }

            private Decimal min = 0, max = 0, avg = 0;

            internal BaselineData(Decimal min, Decimal max, Decimal avg)
            {
                this.min = min;
                this.max = max;
                this.avg = avg;
            }
        }

        #endregion

        #region 关联父控件

        /// <summary>
        /// 父控件的引用
        /// </summary>
        private UCChromatogram parentCtrl = null;
        /// <summary>
        /// Controls are built before the language helper translates them and the grid headers; the
        /// stored parent control is the source of the sample that timer1_Tick reads on each tick.
        /// </summary>
        internal FrmSysAssess(UCChromatogram ucChromatogram)
        {
            InitializeComponent();
            language.SetFormUILanguage(this,dgvPeakList);
            this.parentCtrl = ucChromatogram;
        }

        #endregion
    }
}
