namespace ChromatogramComponent
{
    partial class UCChromatogram
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (overLaySampleList != null)
                    overLaySampleList.ForEach(spl => { spl.EndRead(false); spl.EvtReadDataStart -= new Sample.DgtReadDataStart(currentSample_EvtReadDataStart); spl.EvtReadDataRunning -= new Sample.DgtReadDataRunning(currentSample_EvtReadDataRunning); spl.EvtReadDataEnd -= new Sample.DgtReadDataEnd(currentSample_EvtReadDataEnd); });

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlLayout = new System.Windows.Forms.Panel();
            this.pnlChart = new System.Windows.Forms.Panel();
            this.btnReturnToList = new System.Windows.Forms.Button();
            this.lblSampleId = new System.Windows.Forms.Label();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.pnlControl = new System.Windows.Forms.Panel();
            this.btnTabUpDown = new System.Windows.Forms.Button();
            this.tbcProcess = new System.Windows.Forms.TabControl();
            this.tpGlobalParam = new System.Windows.Forms.TabPage();
            this.btnSysAssess = new System.Windows.Forms.Button();
            this.btnReidentifySample = new System.Windows.Forms.Button();
            this.btnDefCalibration = new System.Windows.Forms.Button();
            this.gbDisplay = new System.Windows.Forms.GroupBox();
            this.ckbPeakVerticalMerge = new System.Windows.Forms.CheckBox();
            this.ckbSignalFromZeroWhenTesting = new System.Windows.Forms.CheckBox();
            this.ckbSignalFromZero = new System.Windows.Forms.CheckBox();
            this.lblGPAxisYUnit = new System.Windows.Forms.Label();
            this.txtGPAxisYUnit = new System.Windows.Forms.TextBox();
            this.lblGpFilterLen = new System.Windows.Forms.Label();
            this.txtGpFilterLen = new System.Windows.Forms.TextBox();
            this.gbPeakRecognise = new System.Windows.Forms.GroupBox();
            this.label26 = new System.Windows.Forms.Label();
            this.lblGPPeakIdentifyWidth = new System.Windows.Forms.Label();
            this.txtGPPeakIdentifyWidth = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.lblGPPeakStartTime = new System.Windows.Forms.Label();
            this.txtGPPeakMinWidth = new System.Windows.Forms.TextBox();
            this.txtGPPeakStartTime = new System.Windows.Forms.TextBox();
            this.lblGPPeakMinWidth = new System.Windows.Forms.Label();
            this.lblGPPeakMinArea = new System.Windows.Forms.Label();
            this.txtGPPeakMinArea = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.gbCompositionRecognise = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rbPeakBottom = new System.Windows.Forms.RadioButton();
            this.rbPeakWidth = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.txtGPFixedValue = new System.Windows.Forms.TextBox();
            this.rbFixed = new System.Windows.Forms.RadioButton();
            this.rbHalfWidth = new System.Windows.Forms.RadioButton();
            this.btnSaveGlobalPrm = new System.Windows.Forms.Button();
            this.tpChromatogram = new System.Windows.Forms.TabPage();
            this.btnExportData = new System.Windows.Forms.Button();
            this.gbManualAxis = new System.Windows.Forms.GroupBox();
            this.btnRefreshAxisY = new System.Windows.Forms.Button();
            this.btnRefreshAxisX = new System.Windows.Forms.Button();
            this.btnFullAxisY = new System.Windows.Forms.Button();
            this.btnFullAxisX = new System.Windows.Forms.Button();
            this.lblYAxis = new System.Windows.Forms.Label();
            this.lblChromatogramYUnit = new System.Windows.Forms.Label();
            this.lblXAxis = new System.Windows.Forms.Label();
            this.txtYAxisMax = new System.Windows.Forms.TextBox();
            this.txtXAxisMin = new System.Windows.Forms.TextBox();
            this.txtYAxisMin = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtXAxisMax = new System.Windows.Forms.TextBox();
            this.tpElementCalc = new System.Windows.Forms.TabPage();
            this.pnlStandardSampleBtn = new System.Windows.Forms.Panel();
            this.btnSetToCalibration = new System.Windows.Forms.Button();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnCalcConcentration = new System.Windows.Forms.Button();
            this.btnOpenCalibration = new System.Windows.Forms.Button();
            this.dgvPeakList = new System.Windows.Forms.DataGridView();
            this.SampleId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PeakName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PeakID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PeakWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PeakTopTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PeakHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PeakArea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CalibrationFormula = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsNormal = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.选择峰ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.添加峰ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.取消选择ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除选中峰ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.峰分离ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.峰重叠垂直分割ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.峰重叠前切拖尾分割ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.峰合并ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.数据导出ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsCancel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.取消操作ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsTesting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.重置曲线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.数据导出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerTabAppearence = new System.Windows.Forms.Timer(this.components);
            this.timerTestingAutoReduce = new System.Windows.Forms.Timer(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.ucSampleList1 = new UCSampleList();
            this.pnlLayout.SuspendLayout();
            this.pnlChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.pnlControl.SuspendLayout();
            this.tbcProcess.SuspendLayout();
            this.tpGlobalParam.SuspendLayout();
            this.gbDisplay.SuspendLayout();
            this.gbPeakRecognise.SuspendLayout();
            this.gbCompositionRecognise.SuspendLayout();
            this.tpChromatogram.SuspendLayout();
            this.gbManualAxis.SuspendLayout();
            this.tpElementCalc.SuspendLayout();
            this.pnlStandardSampleBtn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPeakList)).BeginInit();
            this.cmsNormal.SuspendLayout();
            this.cmsCancel.SuspendLayout();
            this.cmsTesting.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLayout
            // 
            this.pnlLayout.Controls.Add(this.pnlChart);
            this.pnlLayout.Controls.Add(this.pnlControl);
            this.pnlLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLayout.Location = new System.Drawing.Point(0, 0);
            this.pnlLayout.Name = "pnlLayout";
            this.pnlLayout.Size = new System.Drawing.Size(1428, 752);
            this.pnlLayout.TabIndex = 0;
            // 
            // pnlChart
            // 
            this.pnlChart.BackColor = System.Drawing.Color.White;
            this.pnlChart.Controls.Add(this.btnReturnToList);
            this.pnlChart.Controls.Add(this.ucSampleList1);
            this.pnlChart.Controls.Add(this.lblSampleId);
            this.pnlChart.Controls.Add(this.chart1);
            this.pnlChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlChart.Location = new System.Drawing.Point(0, 0);
            this.pnlChart.Margin = new System.Windows.Forms.Padding(2);
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Size = new System.Drawing.Size(1428, 592);
            this.pnlChart.TabIndex = 8;
            // 
            // btnReturnToList
            // 
            this.btnReturnToList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReturnToList.BackColor = System.Drawing.Color.Gainsboro;
            this.btnReturnToList.FlatAppearance.BorderSize = 0;
            this.btnReturnToList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReturnToList.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnReturnToList.Location = new System.Drawing.Point(1376, 3);
            this.btnReturnToList.Name = "btnReturnToList";
            this.btnReturnToList.Size = new System.Drawing.Size(47, 23);
            this.btnReturnToList.TabIndex = 7;
            this.btnReturnToList.Text = "<";
            this.btnReturnToList.UseVisualStyleBackColor = false;
            this.btnReturnToList.Click += new System.EventHandler(this.btnReturnToList_Click);
            // 
            // lblSampleId
            // 
            this.lblSampleId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSampleId.AutoSize = true;
            this.lblSampleId.BackColor = System.Drawing.SystemColors.Control;
            this.lblSampleId.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSampleId.Location = new System.Drawing.Point(0, 573);
            this.lblSampleId.Name = "lblSampleId";
            this.lblSampleId.Padding = new System.Windows.Forms.Padding(3);
            this.lblSampleId.Size = new System.Drawing.Size(59, 18);
            this.lblSampleId.TabIndex = 5;
            this.lblSampleId.Text = "SampleId";
            // 
            // chart1
            // 
            this.chart1.BackColor = System.Drawing.Color.White;
            this.chart1.BorderlineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea1.AxisX.MajorGrid.Enabled = false;
            chartArea1.AxisX.MajorTickMark.TickMarkStyle = System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.InsideArea;
            chartArea1.AxisX.ScaleBreakStyle.StartFromZero = System.Windows.Forms.DataVisualization.Charting.StartFromZero.Yes;
            chartArea1.AxisY.MajorGrid.Enabled = false;
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Enabled = false;
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new System.Drawing.Point(0, 0);
            this.chart1.Margin = new System.Windows.Forms.Padding(0);
            this.chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            series1.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Single;
            this.chart1.Series.Add(series1);
            this.chart1.Size = new System.Drawing.Size(1428, 592);
            this.chart1.TabIndex = 4;
            this.chart1.Text = "chart1";
            this.chart1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseClick);
            this.chart1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseDoubleClick);
            this.chart1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseDown);
            this.chart1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseMove);
            this.chart1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseUp);
            // 
            // pnlControl
            // 
            this.pnlControl.Controls.Add(this.btnTabUpDown);
            this.pnlControl.Controls.Add(this.tbcProcess);
            this.pnlControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlControl.Location = new System.Drawing.Point(0, 592);
            this.pnlControl.MinimumSize = new System.Drawing.Size(0, 20);
            this.pnlControl.Name = "pnlControl";
            this.pnlControl.Size = new System.Drawing.Size(1428, 160);
            this.pnlControl.TabIndex = 9;
            // 
            // btnTabUpDown
            // 
            this.btnTabUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTabUpDown.BackColor = System.Drawing.Color.Gainsboro;
            this.btnTabUpDown.FlatAppearance.BorderSize = 0;
            this.btnTabUpDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTabUpDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnTabUpDown.Location = new System.Drawing.Point(1376, 1);
            this.btnTabUpDown.Name = "btnTabUpDown";
            this.btnTabUpDown.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.btnTabUpDown.Size = new System.Drawing.Size(47, 20);
            this.btnTabUpDown.TabIndex = 6;
            this.btnTabUpDown.Text = "∨";
            this.btnTabUpDown.UseVisualStyleBackColor = false;
            this.btnTabUpDown.Click += new System.EventHandler(this.btnTabUpDown_Click);
            // 
            // tbcProcess
            // 
            this.tbcProcess.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tbcProcess.Controls.Add(this.tpGlobalParam);
            this.tbcProcess.Controls.Add(this.tpChromatogram);
            this.tbcProcess.Controls.Add(this.tpElementCalc);
            this.tbcProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbcProcess.Location = new System.Drawing.Point(0, 0);
            this.tbcProcess.Margin = new System.Windows.Forms.Padding(2);
            this.tbcProcess.Multiline = true;
            this.tbcProcess.Name = "tbcProcess";
            this.tbcProcess.SelectedIndex = 0;
            this.tbcProcess.Size = new System.Drawing.Size(1428, 160);
            this.tbcProcess.TabIndex = 10;
            // 
            // tpGlobalParam
            // 
            this.tpGlobalParam.AutoScroll = true;
            this.tpGlobalParam.BackColor = System.Drawing.Color.White;
            this.tpGlobalParam.Controls.Add(this.btnSysAssess);
            this.tpGlobalParam.Controls.Add(this.btnReidentifySample);
            this.tpGlobalParam.Controls.Add(this.btnDefCalibration);
            this.tpGlobalParam.Controls.Add(this.gbDisplay);
            this.tpGlobalParam.Controls.Add(this.gbPeakRecognise);
            this.tpGlobalParam.Controls.Add(this.gbCompositionRecognise);
            this.tpGlobalParam.Controls.Add(this.btnSaveGlobalPrm);
            this.tpGlobalParam.Location = new System.Drawing.Point(4, 25);
            this.tpGlobalParam.Name = "tpGlobalParam";
            this.tpGlobalParam.Padding = new System.Windows.Forms.Padding(3);
            this.tpGlobalParam.Size = new System.Drawing.Size(1420, 131);
            this.tpGlobalParam.TabIndex = 2;
            this.tpGlobalParam.Tag = "1";
            this.tpGlobalParam.Text = "   全局参数   ";
            // 
            // btnSysAssess
            // 
            this.btnSysAssess.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSysAssess.Location = new System.Drawing.Point(1305, 74);
            this.btnSysAssess.Margin = new System.Windows.Forms.Padding(2);
            this.btnSysAssess.Name = "btnSysAssess";
            this.btnSysAssess.Size = new System.Drawing.Size(87, 40);
            this.btnSysAssess.TabIndex = 40;
            this.btnSysAssess.Text = "系统评价";
            this.btnSysAssess.UseVisualStyleBackColor = true;
            this.btnSysAssess.Click += new System.EventHandler(this.btnSysAssess_Click);
            // 
            // btnReidentifySample
            // 
            this.btnReidentifySample.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnReidentifySample.Location = new System.Drawing.Point(1205, 74);
            this.btnReidentifySample.Margin = new System.Windows.Forms.Padding(2);
            this.btnReidentifySample.Name = "btnReidentifySample";
            this.btnReidentifySample.Size = new System.Drawing.Size(87, 40);
            this.btnReidentifySample.TabIndex = 39;
            this.btnReidentifySample.Text = "重新识别";
            this.btnReidentifySample.UseVisualStyleBackColor = true;
            this.btnReidentifySample.Click += new System.EventHandler(this.btnReidentifySample_Click);
            // 
            // btnDefCalibration
            // 
            this.btnDefCalibration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnDefCalibration.Location = new System.Drawing.Point(1305, 21);
            this.btnDefCalibration.Margin = new System.Windows.Forms.Padding(2);
            this.btnDefCalibration.Name = "btnDefCalibration";
            this.btnDefCalibration.Size = new System.Drawing.Size(87, 40);
            this.btnDefCalibration.TabIndex = 38;
            this.btnDefCalibration.Text = "默认标线";
            this.btnDefCalibration.UseVisualStyleBackColor = true;
            this.btnDefCalibration.Click += new System.EventHandler(this.btnDefCalibration_Click);
            // 
            // gbDisplay
            // 
            this.gbDisplay.Controls.Add(this.ckbPeakVerticalMerge);
            this.gbDisplay.Controls.Add(this.ckbSignalFromZeroWhenTesting);
            this.gbDisplay.Controls.Add(this.ckbSignalFromZero);
            this.gbDisplay.Controls.Add(this.lblGPAxisYUnit);
            this.gbDisplay.Controls.Add(this.txtGPAxisYUnit);
            this.gbDisplay.Controls.Add(this.lblGpFilterLen);
            this.gbDisplay.Controls.Add(this.txtGpFilterLen);
            this.gbDisplay.Location = new System.Drawing.Point(682, 15);
            this.gbDisplay.Name = "gbDisplay";
            this.gbDisplay.Size = new System.Drawing.Size(510, 100);
            this.gbDisplay.TabIndex = 37;
            this.gbDisplay.TabStop = false;
            this.gbDisplay.Text = "实验图像";
            // 
            // ckbPeakVerticalMerge
            // 
            this.ckbPeakVerticalMerge.AutoSize = true;
            this.ckbPeakVerticalMerge.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ckbPeakVerticalMerge.Location = new System.Drawing.Point(11, 28);
            this.ckbPeakVerticalMerge.Name = "ckbPeakVerticalMerge";
            this.ckbPeakVerticalMerge.Size = new System.Drawing.Size(108, 16);
            this.ckbPeakVerticalMerge.TabIndex = 41;
            this.ckbPeakVerticalMerge.Text = "重叠峰垂直分割";
            this.ckbPeakVerticalMerge.UseVisualStyleBackColor = true;
            // 
            // ckbSignalFromZeroWhenTesting
            // 
            this.ckbSignalFromZeroWhenTesting.AutoSize = true;
            this.ckbSignalFromZeroWhenTesting.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ckbSignalFromZeroWhenTesting.Location = new System.Drawing.Point(194, 67);
            this.ckbSignalFromZeroWhenTesting.Name = "ckbSignalFromZeroWhenTesting";
            this.ckbSignalFromZeroWhenTesting.Size = new System.Drawing.Size(120, 16);
            this.ckbSignalFromZeroWhenTesting.TabIndex = 43;
            this.ckbSignalFromZeroWhenTesting.Text = "测试中信号零起始";
            this.ckbSignalFromZeroWhenTesting.UseVisualStyleBackColor = true;
            // 
            // ckbSignalFromZero
            // 
            this.ckbSignalFromZero.AutoSize = true;
            this.ckbSignalFromZero.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ckbSignalFromZero.Location = new System.Drawing.Point(11, 66);
            this.ckbSignalFromZero.Name = "ckbSignalFromZero";
            this.ckbSignalFromZero.Size = new System.Drawing.Size(108, 16);
            this.ckbSignalFromZero.TabIndex = 42;
            this.ckbSignalFromZero.Text = "信号起始值置零";
            this.ckbSignalFromZero.UseVisualStyleBackColor = true;
            this.ckbSignalFromZero.CheckedChanged += new System.EventHandler(this.ckbSignalFromZero_CheckedChanged);
            // 
            // lblGPAxisYUnit
            // 
            this.lblGPAxisYUnit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblGPAxisYUnit.Location = new System.Drawing.Point(340, 26);
            this.lblGPAxisYUnit.Name = "lblGPAxisYUnit";
            this.lblGPAxisYUnit.Size = new System.Drawing.Size(124, 21);
            this.lblGPAxisYUnit.TabIndex = 40;
            this.lblGPAxisYUnit.Text = "Y轴显示单位";
            this.lblGPAxisYUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGPAxisYUnit
            // 
            this.txtGPAxisYUnit.Location = new System.Drawing.Point(470, 26);
            this.txtGPAxisYUnit.MaxLength = 5;
            this.txtGPAxisYUnit.Name = "txtGPAxisYUnit";
            this.txtGPAxisYUnit.Size = new System.Drawing.Size(34, 21);
            this.txtGPAxisYUnit.TabIndex = 39;
            this.txtGPAxisYUnit.Text = "mV";
            // 
            // lblGpFilterLen
            // 
            this.lblGpFilterLen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblGpFilterLen.Location = new System.Drawing.Point(164, 25);
            this.lblGpFilterLen.Name = "lblGpFilterLen";
            this.lblGpFilterLen.Size = new System.Drawing.Size(110, 21);
            this.lblGpFilterLen.TabIndex = 37;
            this.lblGpFilterLen.Text = "滤波强度";
            this.lblGpFilterLen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGpFilterLen
            // 
            this.txtGpFilterLen.Location = new System.Drawing.Point(280, 26);
            this.txtGpFilterLen.Name = "txtGpFilterLen";
            this.txtGpFilterLen.Size = new System.Drawing.Size(34, 21);
            this.txtGpFilterLen.TabIndex = 36;
            this.txtGpFilterLen.Text = "1";
            // 
            // gbPeakRecognise
            // 
            this.gbPeakRecognise.Controls.Add(this.label26);
            this.gbPeakRecognise.Controls.Add(this.lblGPPeakIdentifyWidth);
            this.gbPeakRecognise.Controls.Add(this.txtGPPeakIdentifyWidth);
            this.gbPeakRecognise.Controls.Add(this.label9);
            this.gbPeakRecognise.Controls.Add(this.lblGPPeakStartTime);
            this.gbPeakRecognise.Controls.Add(this.txtGPPeakMinWidth);
            this.gbPeakRecognise.Controls.Add(this.txtGPPeakStartTime);
            this.gbPeakRecognise.Controls.Add(this.lblGPPeakMinWidth);
            this.gbPeakRecognise.Controls.Add(this.lblGPPeakMinArea);
            this.gbPeakRecognise.Controls.Add(this.txtGPPeakMinArea);
            this.gbPeakRecognise.Controls.Add(this.label7);
            this.gbPeakRecognise.Location = new System.Drawing.Point(8, 15);
            this.gbPeakRecognise.Name = "gbPeakRecognise";
            this.gbPeakRecognise.Size = new System.Drawing.Size(408, 100);
            this.gbPeakRecognise.TabIndex = 35;
            this.gbPeakRecognise.TabStop = false;
            this.gbPeakRecognise.Text = "峰识别参数";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label26.Location = new System.Drawing.Point(180, 29);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(23, 12);
            this.label26.TabIndex = 34;
            this.label26.Text = "min";
            // 
            // lblGPPeakIdentifyWidth
            // 
            this.lblGPPeakIdentifyWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblGPPeakIdentifyWidth.Location = new System.Drawing.Point(6, 25);
            this.lblGPPeakIdentifyWidth.Name = "lblGPPeakIdentifyWidth";
            this.lblGPPeakIdentifyWidth.Size = new System.Drawing.Size(112, 21);
            this.lblGPPeakIdentifyWidth.TabIndex = 0;
            this.lblGPPeakIdentifyWidth.Text = "峰识别宽度";
            this.lblGPPeakIdentifyWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGPPeakIdentifyWidth
            // 
            this.txtGPPeakIdentifyWidth.Location = new System.Drawing.Point(124, 26);
            this.txtGPPeakIdentifyWidth.Name = "txtGPPeakIdentifyWidth";
            this.txtGPPeakIdentifyWidth.Size = new System.Drawing.Size(50, 21);
            this.txtGPPeakIdentifyWidth.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(378, 67);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(11, 12);
            this.label9.TabIndex = 33;
            this.label9.Text = "s";
            // 
            // lblGPPeakStartTime
            // 
            this.lblGPPeakStartTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblGPPeakStartTime.Location = new System.Drawing.Point(209, 26);
            this.lblGPPeakStartTime.Name = "lblGPPeakStartTime";
            this.lblGPPeakStartTime.Size = new System.Drawing.Size(107, 21);
            this.lblGPPeakStartTime.TabIndex = 2;
            this.lblGPPeakStartTime.Text = "峰分离时间";
            this.lblGPPeakStartTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGPPeakMinWidth
            // 
            this.txtGPPeakMinWidth.Location = new System.Drawing.Point(322, 62);
            this.txtGPPeakMinWidth.Name = "txtGPPeakMinWidth";
            this.txtGPPeakMinWidth.Size = new System.Drawing.Size(50, 21);
            this.txtGPPeakMinWidth.TabIndex = 32;
            // 
            // txtGPPeakStartTime
            // 
            this.txtGPPeakStartTime.Location = new System.Drawing.Point(322, 26);
            this.txtGPPeakStartTime.Name = "txtGPPeakStartTime";
            this.txtGPPeakStartTime.Size = new System.Drawing.Size(50, 21);
            this.txtGPPeakStartTime.TabIndex = 3;
            // 
            // lblGPPeakMinWidth
            // 
            this.lblGPPeakMinWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblGPPeakMinWidth.Location = new System.Drawing.Point(182, 61);
            this.lblGPPeakMinWidth.Name = "lblGPPeakMinWidth";
            this.lblGPPeakMinWidth.Size = new System.Drawing.Size(134, 21);
            this.lblGPPeakMinWidth.TabIndex = 31;
            this.lblGPPeakMinWidth.Text = "最小半峰宽";
            this.lblGPPeakMinWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblGPPeakMinArea
            // 
            this.lblGPPeakMinArea.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblGPPeakMinArea.Location = new System.Drawing.Point(6, 61);
            this.lblGPPeakMinArea.Name = "lblGPPeakMinArea";
            this.lblGPPeakMinArea.Size = new System.Drawing.Size(112, 21);
            this.lblGPPeakMinArea.TabIndex = 4;
            this.lblGPPeakMinArea.Text = "最小峰面积";
            this.lblGPPeakMinArea.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGPPeakMinArea
            // 
            this.txtGPPeakMinArea.Location = new System.Drawing.Point(124, 62);
            this.txtGPPeakMinArea.Name = "txtGPPeakMinArea";
            this.txtGPPeakMinArea.Size = new System.Drawing.Size(50, 21);
            this.txtGPPeakMinArea.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(379, 29);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(23, 12);
            this.label7.TabIndex = 29;
            this.label7.Text = "min";
            // 
            // gbCompositionRecognise
            // 
            this.gbCompositionRecognise.Controls.Add(this.label1);
            this.gbCompositionRecognise.Controls.Add(this.rbPeakBottom);
            this.gbCompositionRecognise.Controls.Add(this.rbPeakWidth);
            this.gbCompositionRecognise.Controls.Add(this.label11);
            this.gbCompositionRecognise.Controls.Add(this.txtGPFixedValue);
            this.gbCompositionRecognise.Controls.Add(this.rbFixed);
            this.gbCompositionRecognise.Controls.Add(this.rbHalfWidth);
            this.gbCompositionRecognise.Location = new System.Drawing.Point(422, 15);
            this.gbCompositionRecognise.Name = "gbCompositionRecognise";
            this.gbCompositionRecognise.Size = new System.Drawing.Size(254, 100);
            this.gbCompositionRecognise.TabIndex = 34;
            this.gbCompositionRecognise.TabStop = false;
            this.gbCompositionRecognise.Text = "组分识别保留时间允许误差";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(134, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 38;
            this.label1.Text = "±";
            // 
            // rbPeakBottom
            // 
            this.rbPeakBottom.AutoSize = true;
            this.rbPeakBottom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbPeakBottom.Location = new System.Drawing.Point(11, 21);
            this.rbPeakBottom.Name = "rbPeakBottom";
            this.rbPeakBottom.Size = new System.Drawing.Size(47, 16);
            this.rbPeakBottom.TabIndex = 37;
            this.rbPeakBottom.TabStop = true;
            this.rbPeakBottom.Text = "峰底";
            this.rbPeakBottom.UseVisualStyleBackColor = true;
            // 
            // rbPeakWidth
            // 
            this.rbPeakWidth.AutoSize = true;
            this.rbPeakWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbPeakWidth.Location = new System.Drawing.Point(144, 21);
            this.rbPeakWidth.Name = "rbPeakWidth";
            this.rbPeakWidth.Size = new System.Drawing.Size(47, 16);
            this.rbPeakWidth.TabIndex = 36;
            this.rbPeakWidth.TabStop = true;
            this.rbPeakWidth.Text = "峰宽";
            this.rbPeakWidth.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(200, 69);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(11, 12);
            this.label11.TabIndex = 35;
            this.label11.Text = "s";
            // 
            // txtGPFixedValue
            // 
            this.txtGPFixedValue.Location = new System.Drawing.Point(155, 66);
            this.txtGPFixedValue.Name = "txtGPFixedValue";
            this.txtGPFixedValue.Size = new System.Drawing.Size(40, 21);
            this.txtGPFixedValue.TabIndex = 34;
            this.txtGPFixedValue.Text = "1";
            // 
            // rbFixed
            // 
            this.rbFixed.AutoSize = true;
            this.rbFixed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbFixed.Location = new System.Drawing.Point(11, 67);
            this.rbFixed.Name = "rbFixed";
            this.rbFixed.Size = new System.Drawing.Size(59, 16);
            this.rbFixed.TabIndex = 1;
            this.rbFixed.TabStop = true;
            this.rbFixed.Text = "固定值";
            this.rbFixed.UseVisualStyleBackColor = true;
            this.rbFixed.CheckedChanged += new System.EventHandler(this.rbFixed_CheckedChanged);
            // 
            // rbHalfWidth
            // 
            this.rbHalfWidth.AutoSize = true;
            this.rbHalfWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbHalfWidth.Location = new System.Drawing.Point(11, 43);
            this.rbHalfWidth.Name = "rbHalfWidth";
            this.rbHalfWidth.Size = new System.Drawing.Size(59, 16);
            this.rbHalfWidth.TabIndex = 0;
            this.rbHalfWidth.TabStop = true;
            this.rbHalfWidth.Text = "半峰宽";
            this.rbHalfWidth.UseVisualStyleBackColor = true;
            // 
            // btnSaveGlobalPrm
            // 
            this.btnSaveGlobalPrm.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSaveGlobalPrm.Location = new System.Drawing.Point(1205, 21);
            this.btnSaveGlobalPrm.Margin = new System.Windows.Forms.Padding(2);
            this.btnSaveGlobalPrm.Name = "btnSaveGlobalPrm";
            this.btnSaveGlobalPrm.Size = new System.Drawing.Size(87, 40);
            this.btnSaveGlobalPrm.TabIndex = 28;
            this.btnSaveGlobalPrm.Text = "保存参数";
            this.btnSaveGlobalPrm.UseVisualStyleBackColor = true;
            this.btnSaveGlobalPrm.Click += new System.EventHandler(this.btnSaveGlobalPrm_Click);
            // 
            // tpChromatogram
            // 
            this.tpChromatogram.AutoScroll = true;
            this.tpChromatogram.BackColor = System.Drawing.Color.White;
            this.tpChromatogram.Controls.Add(this.btnExportData);
            this.tpChromatogram.Controls.Add(this.gbManualAxis);
            this.tpChromatogram.Location = new System.Drawing.Point(4, 25);
            this.tpChromatogram.Margin = new System.Windows.Forms.Padding(2);
            this.tpChromatogram.Name = "tpChromatogram";
            this.tpChromatogram.Padding = new System.Windows.Forms.Padding(2);
            this.tpChromatogram.Size = new System.Drawing.Size(1420, 131);
            this.tpChromatogram.TabIndex = 1;
            this.tpChromatogram.Tag = "2";
            this.tpChromatogram.Text = "   谱图显示   ";
            // 
            // btnExportData
            // 
            this.btnExportData.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnExportData.Location = new System.Drawing.Point(567, 26);
            this.btnExportData.Margin = new System.Windows.Forms.Padding(2);
            this.btnExportData.Name = "btnExportData";
            this.btnExportData.Size = new System.Drawing.Size(87, 40);
            this.btnExportData.TabIndex = 37;
            this.btnExportData.Text = "数据导出";
            this.btnExportData.UseVisualStyleBackColor = true;
            this.btnExportData.Click += new System.EventHandler(this.btnExportData_Click);
            // 
            // gbManualAxis
            // 
            this.gbManualAxis.Controls.Add(this.btnRefreshAxisY);
            this.gbManualAxis.Controls.Add(this.btnRefreshAxisX);
            this.gbManualAxis.Controls.Add(this.btnFullAxisY);
            this.gbManualAxis.Controls.Add(this.btnFullAxisX);
            this.gbManualAxis.Controls.Add(this.lblYAxis);
            this.gbManualAxis.Controls.Add(this.lblChromatogramYUnit);
            this.gbManualAxis.Controls.Add(this.lblXAxis);
            this.gbManualAxis.Controls.Add(this.txtYAxisMax);
            this.gbManualAxis.Controls.Add(this.txtXAxisMin);
            this.gbManualAxis.Controls.Add(this.txtYAxisMin);
            this.gbManualAxis.Controls.Add(this.label12);
            this.gbManualAxis.Controls.Add(this.label17);
            this.gbManualAxis.Controls.Add(this.label13);
            this.gbManualAxis.Controls.Add(this.txtXAxisMax);
            this.gbManualAxis.Location = new System.Drawing.Point(10, 10);
            this.gbManualAxis.Name = "gbManualAxis";
            this.gbManualAxis.Size = new System.Drawing.Size(534, 111);
            this.gbManualAxis.TabIndex = 36;
            this.gbManualAxis.TabStop = false;
            this.gbManualAxis.Text = "坐标轴范围自定义";
            // 
            // btnRefreshAxisY
            // 
            this.btnRefreshAxisY.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnRefreshAxisY.Location = new System.Drawing.Point(320, 61);
            this.btnRefreshAxisY.Margin = new System.Windows.Forms.Padding(2);
            this.btnRefreshAxisY.Name = "btnRefreshAxisY";
            this.btnRefreshAxisY.Size = new System.Drawing.Size(87, 40);
            this.btnRefreshAxisY.TabIndex = 47;
            this.btnRefreshAxisY.Text = "刷新";
            this.btnRefreshAxisY.UseVisualStyleBackColor = true;
            this.btnRefreshAxisY.Click += new System.EventHandler(this.btnRefreshAxisY_Click);
            // 
            // btnRefreshAxisX
            // 
            this.btnRefreshAxisX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnRefreshAxisX.Location = new System.Drawing.Point(320, 16);
            this.btnRefreshAxisX.Margin = new System.Windows.Forms.Padding(2);
            this.btnRefreshAxisX.Name = "btnRefreshAxisX";
            this.btnRefreshAxisX.Size = new System.Drawing.Size(87, 40);
            this.btnRefreshAxisX.TabIndex = 37;
            this.btnRefreshAxisX.Text = "刷新";
            this.btnRefreshAxisX.UseVisualStyleBackColor = true;
            this.btnRefreshAxisX.Click += new System.EventHandler(this.btnRefreshAxisX_Click);
            // 
            // btnFullAxisY
            // 
            this.btnFullAxisY.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnFullAxisY.Location = new System.Drawing.Point(422, 61);
            this.btnFullAxisY.Margin = new System.Windows.Forms.Padding(2);
            this.btnFullAxisY.Name = "btnFullAxisY";
            this.btnFullAxisY.Size = new System.Drawing.Size(87, 40);
            this.btnFullAxisY.TabIndex = 46;
            this.btnFullAxisY.Text = "满屏";
            this.btnFullAxisY.UseVisualStyleBackColor = true;
            this.btnFullAxisY.Click += new System.EventHandler(this.btnFullAxisY_Click);
            // 
            // btnFullAxisX
            // 
            this.btnFullAxisX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnFullAxisX.Location = new System.Drawing.Point(422, 16);
            this.btnFullAxisX.Margin = new System.Windows.Forms.Padding(2);
            this.btnFullAxisX.Name = "btnFullAxisX";
            this.btnFullAxisX.Size = new System.Drawing.Size(87, 40);
            this.btnFullAxisX.TabIndex = 38;
            this.btnFullAxisX.Text = "满屏";
            this.btnFullAxisX.UseVisualStyleBackColor = true;
            this.btnFullAxisX.Click += new System.EventHandler(this.btnFullAxisX_Click);
            // 
            // lblYAxis
            // 
            this.lblYAxis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblYAxis.Location = new System.Drawing.Point(15, 71);
            this.lblYAxis.Name = "lblYAxis";
            this.lblYAxis.Size = new System.Drawing.Size(114, 21);
            this.lblYAxis.TabIndex = 45;
            this.lblYAxis.Text = "信号Y轴";
            this.lblYAxis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblChromatogramYUnit
            // 
            this.lblChromatogramYUnit.AutoSize = true;
            this.lblChromatogramYUnit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblChromatogramYUnit.Location = new System.Drawing.Point(276, 75);
            this.lblChromatogramYUnit.Name = "lblChromatogramYUnit";
            this.lblChromatogramYUnit.Size = new System.Drawing.Size(17, 12);
            this.lblChromatogramYUnit.TabIndex = 44;
            this.lblChromatogramYUnit.Text = "mV";
            // 
            // lblXAxis
            // 
            this.lblXAxis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblXAxis.Location = new System.Drawing.Point(15, 26);
            this.lblXAxis.Name = "lblXAxis";
            this.lblXAxis.Size = new System.Drawing.Size(114, 21);
            this.lblXAxis.TabIndex = 38;
            this.lblXAxis.Text = "时间X轴";
            this.lblXAxis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtYAxisMax
            // 
            this.txtYAxisMax.Location = new System.Drawing.Point(214, 72);
            this.txtYAxisMax.Name = "txtYAxisMax";
            this.txtYAxisMax.Size = new System.Drawing.Size(56, 21);
            this.txtYAxisMax.TabIndex = 43;
            this.txtYAxisMax.Text = "1";
            // 
            // txtXAxisMin
            // 
            this.txtXAxisMin.Location = new System.Drawing.Point(135, 27);
            this.txtXAxisMin.Name = "txtXAxisMin";
            this.txtXAxisMin.Size = new System.Drawing.Size(56, 21);
            this.txtXAxisMin.TabIndex = 34;
            this.txtXAxisMin.Text = "0";
            // 
            // txtYAxisMin
            // 
            this.txtYAxisMin.Location = new System.Drawing.Point(135, 72);
            this.txtYAxisMin.Name = "txtYAxisMin";
            this.txtYAxisMin.Size = new System.Drawing.Size(56, 21);
            this.txtYAxisMin.TabIndex = 41;
            this.txtYAxisMin.Text = "0";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(197, 30);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(11, 12);
            this.label12.TabIndex = 35;
            this.label12.Text = "-";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label17.Location = new System.Drawing.Point(197, 75);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(11, 12);
            this.label17.TabIndex = 42;
            this.label17.Text = "-";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label13.Location = new System.Drawing.Point(276, 30);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(23, 12);
            this.label13.TabIndex = 37;
            this.label13.Text = "min";
            // 
            // txtXAxisMax
            // 
            this.txtXAxisMax.Location = new System.Drawing.Point(214, 27);
            this.txtXAxisMax.Name = "txtXAxisMax";
            this.txtXAxisMax.Size = new System.Drawing.Size(56, 21);
            this.txtXAxisMax.TabIndex = 36;
            this.txtXAxisMax.Text = "1";
            // 
            // tpElementCalc
            // 
            this.tpElementCalc.AutoScroll = true;
            this.tpElementCalc.BackColor = System.Drawing.Color.White;
            this.tpElementCalc.Controls.Add(this.pnlStandardSampleBtn);
            this.tpElementCalc.Controls.Add(this.dgvPeakList);
            this.tpElementCalc.Location = new System.Drawing.Point(4, 25);
            this.tpElementCalc.Margin = new System.Windows.Forms.Padding(2);
            this.tpElementCalc.Name = "tpElementCalc";
            this.tpElementCalc.Padding = new System.Windows.Forms.Padding(2);
            this.tpElementCalc.Size = new System.Drawing.Size(1420, 131);
            this.tpElementCalc.TabIndex = 0;
            this.tpElementCalc.Tag = "3";
            this.tpElementCalc.Text = "   组分定量   ";
            // 
            // pnlStandardSampleBtn
            // 
            this.pnlStandardSampleBtn.Controls.Add(this.btnSetToCalibration);
            this.pnlStandardSampleBtn.Controls.Add(this.btnSubmit);
            this.pnlStandardSampleBtn.Controls.Add(this.btnCalcConcentration);
            this.pnlStandardSampleBtn.Controls.Add(this.btnOpenCalibration);
            this.pnlStandardSampleBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlStandardSampleBtn.Location = new System.Drawing.Point(1172, 2);
            this.pnlStandardSampleBtn.Name = "pnlStandardSampleBtn";
            this.pnlStandardSampleBtn.Size = new System.Drawing.Size(238, 127);
            this.pnlStandardSampleBtn.TabIndex = 32;
            // 
            // btnSetToCalibration
            // 
            this.btnSetToCalibration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSetToCalibration.Location = new System.Drawing.Point(127, 16);
            this.btnSetToCalibration.Margin = new System.Windows.Forms.Padding(2);
            this.btnSetToCalibration.Name = "btnSetToCalibration";
            this.btnSetToCalibration.Size = new System.Drawing.Size(87, 40);
            this.btnSetToCalibration.TabIndex = 29;
            this.btnSetToCalibration.Text = "标定采用";
            this.btnSetToCalibration.UseVisualStyleBackColor = true;
            this.btnSetToCalibration.Click += new System.EventHandler(this.btnSetToCalibration_Click);
            // 
            // btnSubmit
            // 
            this.btnSubmit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSubmit.Location = new System.Drawing.Point(23, 16);
            this.btnSubmit.Margin = new System.Windows.Forms.Padding(2);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(87, 40);
            this.btnSubmit.TabIndex = 21;
            this.btnSubmit.Text = "数据提交";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnCalcConcentration
            // 
            this.btnCalcConcentration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCalcConcentration.Location = new System.Drawing.Point(23, 71);
            this.btnCalcConcentration.Margin = new System.Windows.Forms.Padding(2);
            this.btnCalcConcentration.Name = "btnCalcConcentration";
            this.btnCalcConcentration.Size = new System.Drawing.Size(87, 40);
            this.btnCalcConcentration.TabIndex = 28;
            this.btnCalcConcentration.Text = "组分计算";
            this.btnCalcConcentration.UseVisualStyleBackColor = true;
            this.btnCalcConcentration.Click += new System.EventHandler(this.btnCalcConcentration_Click);
            // 
            // btnOpenCalibration
            // 
            this.btnOpenCalibration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOpenCalibration.Location = new System.Drawing.Point(127, 71);
            this.btnOpenCalibration.Margin = new System.Windows.Forms.Padding(2);
            this.btnOpenCalibration.Name = "btnOpenCalibration";
            this.btnOpenCalibration.Size = new System.Drawing.Size(87, 40);
            this.btnOpenCalibration.TabIndex = 22;
            this.btnOpenCalibration.Text = "标定显示";
            this.btnOpenCalibration.UseVisualStyleBackColor = true;
            this.btnOpenCalibration.Click += new System.EventHandler(this.btnOpenCalibration_Click);
            // 
            // dgvPeakList
            // 
            this.dgvPeakList.AllowUserToAddRows = false;
            this.dgvPeakList.AllowUserToDeleteRows = false;
            this.dgvPeakList.AllowUserToResizeRows = false;
            this.dgvPeakList.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvPeakList.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPeakList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPeakList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPeakList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SampleId,
            this.PeakName,
            this.PeakID,
            this.PeakWeight,
            this.PeakTopTime,
            this.PeakHeight,
            this.PeakArea,
            this.CalibrationFormula});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPeakList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvPeakList.Dock = System.Windows.Forms.DockStyle.Left;
            this.dgvPeakList.Location = new System.Drawing.Point(2, 2);
            this.dgvPeakList.Margin = new System.Windows.Forms.Padding(2);
            this.dgvPeakList.Name = "dgvPeakList";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPeakList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvPeakList.RowHeadersVisible = false;
            this.dgvPeakList.RowTemplate.Height = 27;
            this.dgvPeakList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvPeakList.Size = new System.Drawing.Size(1170, 127);
            this.dgvPeakList.TabIndex = 18;
            this.dgvPeakList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPeakList_CellEndEdit);
            this.dgvPeakList.SelectionChanged += new System.EventHandler(this.dgvPeakList_SelectionChanged);
            this.dgvPeakList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dgvPeakList_KeyPress);
            // 
            // SampleId
            // 
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            this.SampleId.DefaultCellStyle = dataGridViewCellStyle4;
            this.SampleId.HeaderText = "样品编号";
            this.SampleId.Name = "SampleId";
            this.SampleId.ReadOnly = true;
            this.SampleId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SampleId.Width = 150;
            // 
            // PeakName
            // 
            this.PeakName.HeaderText = "组分名";
            this.PeakName.Name = "PeakName";
            this.PeakName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PeakName.Width = 150;
            // 
            // PeakID
            // 
            this.PeakID.HeaderText = "PeakID";
            this.PeakID.Name = "PeakID";
            this.PeakID.ReadOnly = true;
            this.PeakID.Visible = false;
            // 
            // PeakWeight
            // 
            this.PeakWeight.HeaderText = "浓度";
            this.PeakWeight.Name = "PeakWeight";
            this.PeakWeight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PeakWeight.Width = 120;
            // 
            // PeakTopTime
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            this.PeakTopTime.DefaultCellStyle = dataGridViewCellStyle5;
            this.PeakTopTime.HeaderText = "保留时间(min)";
            this.PeakTopTime.Name = "PeakTopTime";
            this.PeakTopTime.ReadOnly = true;
            this.PeakTopTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PeakTopTime.Width = 120;
            // 
            // PeakHeight
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            this.PeakHeight.DefaultCellStyle = dataGridViewCellStyle6;
            this.PeakHeight.HeaderText = "峰高";
            this.PeakHeight.Name = "PeakHeight";
            this.PeakHeight.ReadOnly = true;
            this.PeakHeight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PeakHeight.Width = 120;
            // 
            // PeakArea
            // 
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            this.PeakArea.DefaultCellStyle = dataGridViewCellStyle7;
            this.PeakArea.HeaderText = "峰面积/净面积";
            this.PeakArea.Name = "PeakArea";
            this.PeakArea.ReadOnly = true;
            this.PeakArea.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PeakArea.Width = 200;
            // 
            // CalibrationFormula
            // 
            this.CalibrationFormula.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            this.CalibrationFormula.DefaultCellStyle = dataGridViewCellStyle8;
            this.CalibrationFormula.HeaderText = "标定公式";
            this.CalibrationFormula.Name = "CalibrationFormula";
            this.CalibrationFormula.ReadOnly = true;
            this.CalibrationFormula.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cmsNormal
            // 
            this.cmsNormal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.选择峰ToolStripMenuItem,
            this.添加峰ToolStripMenuItem,
            this.toolStripSeparator1,
            this.取消选择ToolStripMenuItem,
            this.删除选中峰ToolStripMenuItem,
            this.toolStripSeparator2,
            this.峰分离ToolStripMenuItem,
            this.峰重叠垂直分割ToolStripMenuItem,
            this.峰重叠前切拖尾分割ToolStripMenuItem,
            this.峰合并ToolStripMenuItem,
            this.toolStripSeparator4,
            this.数据导出ToolStripMenuItem1});
            this.cmsNormal.Name = "cmsSelectedPeak";
            this.cmsNormal.Size = new System.Drawing.Size(198, 220);
            // 
            // 选择峰ToolStripMenuItem
            // 
            this.选择峰ToolStripMenuItem.Name = "选择峰ToolStripMenuItem";
            this.选择峰ToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.选择峰ToolStripMenuItem.Text = "选择峰(左键框选)";
            this.选择峰ToolStripMenuItem.Click += new System.EventHandler(this.选择峰ToolStripMenuItem_Click);
            // 
            // 添加峰ToolStripMenuItem
            // 
            this.添加峰ToolStripMenuItem.Name = "添加峰ToolStripMenuItem";
            this.添加峰ToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.添加峰ToolStripMenuItem.Text = "添加峰(左键框选)";
            this.添加峰ToolStripMenuItem.Click += new System.EventHandler(this.添加峰ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(194, 6);
            // 
            // 取消选择ToolStripMenuItem
            // 
            this.取消选择ToolStripMenuItem.Name = "取消选择ToolStripMenuItem";
            this.取消选择ToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.取消选择ToolStripMenuItem.Text = "取消选择";
            this.取消选择ToolStripMenuItem.Click += new System.EventHandler(this.取消选择ToolStripMenuItem_Click);
            // 
            // 删除选中峰ToolStripMenuItem
            // 
            this.删除选中峰ToolStripMenuItem.Name = "删除选中峰ToolStripMenuItem";
            this.删除选中峰ToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.删除选中峰ToolStripMenuItem.Text = "删除选中峰";
            this.删除选中峰ToolStripMenuItem.Click += new System.EventHandler(this.删除选中峰ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(194, 6);
            // 
            // 峰分离ToolStripMenuItem
            // 
            this.峰分离ToolStripMenuItem.Name = "峰分离ToolStripMenuItem";
            this.峰分离ToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.峰分离ToolStripMenuItem.Text = "重叠峰分离";
            this.峰分离ToolStripMenuItem.Click += new System.EventHandler(this.峰分离ToolStripMenuItem_Click);
            // 
            // 峰重叠垂直分割ToolStripMenuItem
            // 
            this.峰重叠垂直分割ToolStripMenuItem.Name = "峰重叠垂直分割ToolStripMenuItem";
            this.峰重叠垂直分割ToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.峰重叠垂直分割ToolStripMenuItem.Text = "峰重叠(垂直分割)";
            this.峰重叠垂直分割ToolStripMenuItem.Click += new System.EventHandler(this.峰重叠垂直分割ToolStripMenuItem_Click);
            // 
            // 峰重叠前切拖尾分割ToolStripMenuItem
            // 
            this.峰重叠前切拖尾分割ToolStripMenuItem.Name = "峰重叠前切拖尾分割ToolStripMenuItem";
            this.峰重叠前切拖尾分割ToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.峰重叠前切拖尾分割ToolStripMenuItem.Text = "峰重叠(前切/拖尾分割)";
            this.峰重叠前切拖尾分割ToolStripMenuItem.Click += new System.EventHandler(this.峰重叠前切拖尾分割ToolStripMenuItem_Click);
            // 
            // 峰合并ToolStripMenuItem
            // 
            this.峰合并ToolStripMenuItem.Name = "峰合并ToolStripMenuItem";
            this.峰合并ToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.峰合并ToolStripMenuItem.Text = "峰合并";
            this.峰合并ToolStripMenuItem.Click += new System.EventHandler(this.峰合并ToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(194, 6);
            // 
            // 数据导出ToolStripMenuItem1
            // 
            this.数据导出ToolStripMenuItem1.Name = "数据导出ToolStripMenuItem1";
            this.数据导出ToolStripMenuItem1.Size = new System.Drawing.Size(197, 22);
            this.数据导出ToolStripMenuItem1.Text = "数据导出";
            this.数据导出ToolStripMenuItem1.Click += new System.EventHandler(this.数据导出ToolStripMenuItem1_Click);
            // 
            // cmsCancel
            // 
            this.cmsCancel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.取消操作ToolStripMenuItem});
            this.cmsCancel.Name = "cmsCancel";
            this.cmsCancel.Size = new System.Drawing.Size(125, 26);
            // 
            // 取消操作ToolStripMenuItem
            // 
            this.取消操作ToolStripMenuItem.Name = "取消操作ToolStripMenuItem";
            this.取消操作ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.取消操作ToolStripMenuItem.Text = "取消操作";
            this.取消操作ToolStripMenuItem.Click += new System.EventHandler(this.取消操作ToolStripMenuItem_Click);
            // 
            // cmsTesting
            // 
            this.cmsTesting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.重置曲线ToolStripMenuItem,
            this.toolStripSeparator3,
            this.数据导出ToolStripMenuItem});
            this.cmsTesting.Name = "cmsTesting";
            this.cmsTesting.Size = new System.Drawing.Size(125, 54);
            // 
            // 重置曲线ToolStripMenuItem
            // 
            this.重置曲线ToolStripMenuItem.Name = "重置曲线ToolStripMenuItem";
            this.重置曲线ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.重置曲线ToolStripMenuItem.Text = "重置曲线";
            this.重置曲线ToolStripMenuItem.Click += new System.EventHandler(this.重置曲线ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(121, 6);
            // 
            // 数据导出ToolStripMenuItem
            // 
            this.数据导出ToolStripMenuItem.Name = "数据导出ToolStripMenuItem";
            this.数据导出ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.数据导出ToolStripMenuItem.Text = "数据导出";
            this.数据导出ToolStripMenuItem.Click += new System.EventHandler(this.数据导出ToolStripMenuItem_Click);
            // 
            // timerTabAppearence
            // 
            this.timerTabAppearence.Interval = 10;
            this.timerTabAppearence.Tick += new System.EventHandler(this.timerTabAppearence_Tick);
            // 
            // timerTestingAutoReduce
            // 
            this.timerTestingAutoReduce.Interval = 5000;
            this.timerTestingAutoReduce.Tick += new System.EventHandler(this.timerTestingAutoReduce_Tick);
            // 
            // ucSampleList1
            // 
            this.ucSampleList1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSampleList1.Location = new System.Drawing.Point(1211, 3);
            this.ucSampleList1.Name = "ucSampleList1";
            this.ucSampleList1.Size = new System.Drawing.Size(212, 19);
            this.ucSampleList1.TabIndex = 6;
            // 
            // UCChromatogram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLayout);
            this.Name = "UCChromatogram";
            this.Size = new System.Drawing.Size(1428, 752);
            this.Load += new System.EventHandler(this.UCChromatogram_Load);
            this.pnlLayout.ResumeLayout(false);
            this.pnlChart.ResumeLayout(false);
            this.pnlChart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.pnlControl.ResumeLayout(false);
            this.tbcProcess.ResumeLayout(false);
            this.tpGlobalParam.ResumeLayout(false);
            this.gbDisplay.ResumeLayout(false);
            this.gbDisplay.PerformLayout();
            this.gbPeakRecognise.ResumeLayout(false);
            this.gbPeakRecognise.PerformLayout();
            this.gbCompositionRecognise.ResumeLayout(false);
            this.gbCompositionRecognise.PerformLayout();
            this.tpChromatogram.ResumeLayout(false);
            this.gbManualAxis.ResumeLayout(false);
            this.gbManualAxis.PerformLayout();
            this.tpElementCalc.ResumeLayout(false);
            this.pnlStandardSampleBtn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPeakList)).EndInit();
            this.cmsNormal.ResumeLayout(false);
            this.cmsCancel.ResumeLayout(false);
            this.cmsTesting.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlLayout;
        private System.Windows.Forms.Panel pnlChart;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private System.Windows.Forms.TabControl tbcProcess;
        private System.Windows.Forms.TabPage tpElementCalc;
        private System.Windows.Forms.DataGridView dgvPeakList;
        private System.Windows.Forms.TabPage tpChromatogram;
        private System.Windows.Forms.Panel pnlControl;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.TabPage tpGlobalParam;
        private System.Windows.Forms.Label lblGPPeakIdentifyWidth;
        private System.Windows.Forms.TextBox txtGPPeakIdentifyWidth;
        private System.Windows.Forms.Label lblGPPeakStartTime;
        private System.Windows.Forms.TextBox txtGPPeakStartTime;
        private System.Windows.Forms.Button btnOpenCalibration;
        private System.Windows.Forms.Button btnCalcConcentration;
        private System.Windows.Forms.TextBox txtGPPeakMinArea;
        private System.Windows.Forms.Label lblGPPeakMinArea;
        private System.Windows.Forms.Button btnSaveGlobalPrm;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel pnlStandardSampleBtn;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtGPPeakMinWidth;
        private System.Windows.Forms.Label lblGPPeakMinWidth;
        private System.Windows.Forms.GroupBox gbCompositionRecognise;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtGPFixedValue;
        private System.Windows.Forms.RadioButton rbFixed;
        private System.Windows.Forms.RadioButton rbHalfWidth;
        private System.Windows.Forms.ContextMenuStrip cmsNormal;
        private System.Windows.Forms.ToolStripMenuItem 取消选择ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除选中峰ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmsCancel;
        private System.Windows.Forms.ToolStripMenuItem 取消操作ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 选择峰ToolStripMenuItem;
        private System.Windows.Forms.GroupBox gbManualAxis;
        private System.Windows.Forms.Label lblYAxis;
        private System.Windows.Forms.Label lblChromatogramYUnit;
        private System.Windows.Forms.TextBox txtYAxisMax;
        private System.Windows.Forms.TextBox txtYAxisMin;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lblXAxis;
        private System.Windows.Forms.TextBox txtXAxisMin;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtXAxisMax;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnRefreshAxisX;
        private System.Windows.Forms.Button btnFullAxisY;
        private System.Windows.Forms.Button btnFullAxisX;
        private System.Windows.Forms.Button btnRefreshAxisY;
        private System.Windows.Forms.GroupBox gbPeakRecognise;
        private System.Windows.Forms.RadioButton rbPeakWidth;
        private System.Windows.Forms.GroupBox gbDisplay;
        private System.Windows.Forms.ContextMenuStrip cmsTesting;
        private System.Windows.Forms.ToolStripMenuItem 重置曲线ToolStripMenuItem;
        private System.Windows.Forms.Label lblGpFilterLen;
        private System.Windows.Forms.TextBox txtGpFilterLen;
        private System.Windows.Forms.Button btnDefCalibration;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 峰重叠垂直分割ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 峰分离ToolStripMenuItem;
        private System.Windows.Forms.Button btnReidentifySample;
        private System.Windows.Forms.Label lblSampleId;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.ToolStripMenuItem 峰重叠前切拖尾分割ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 添加峰ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem 峰合并ToolStripMenuItem;
        private System.Windows.Forms.Button btnTabUpDown;
        private System.Windows.Forms.Timer timerTabAppearence;
        private UCSampleList ucSampleList1;
        private System.Windows.Forms.Label lblGPAxisYUnit;
        private System.Windows.Forms.TextBox txtGPAxisYUnit;
        private System.Windows.Forms.Button btnReturnToList;
        private System.Windows.Forms.Button btnSysAssess;
        private System.Windows.Forms.Timer timerTestingAutoReduce;
        private System.Windows.Forms.CheckBox ckbPeakVerticalMerge;
        private System.Windows.Forms.CheckBox ckbSignalFromZero;
        private System.Windows.Forms.CheckBox ckbSignalFromZeroWhenTesting;
        private System.Windows.Forms.RadioButton rbPeakBottom;
        private System.Windows.Forms.Button btnExportData;
        private System.Windows.Forms.ToolStripMenuItem 数据导出ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem 数据导出ToolStripMenuItem1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button btnSetToCalibration;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn SampleId;
        private System.Windows.Forms.DataGridViewTextBoxColumn PeakName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PeakID;
        private System.Windows.Forms.DataGridViewTextBoxColumn PeakWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn PeakTopTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn PeakHeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn PeakArea;
        private System.Windows.Forms.DataGridViewTextBoxColumn CalibrationFormula;
    }
}
