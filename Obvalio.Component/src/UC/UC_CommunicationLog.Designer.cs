namespace Obvalio.Component.UC
{
    partial class UC_CommunicationLog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.uc_Page = new UC_Page();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbb_projectName = new System.Windows.Forms.ComboBox();
            this.rab_OnlyRec = new System.Windows.Forms.RadioButton();
            this.rab_OnlySend = new System.Windows.Forms.RadioButton();
            this.rab_All = new System.Windows.Forms.RadioButton();
            this.nud_hour = new System.Windows.Forms.NumericUpDown();
            this.ck_time = new System.Windows.Forms.CheckBox();
            this.dtp_dateTime = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nud_minutes = new System.Windows.Forms.NumericUpDown();
            this.btn_query = new System.Windows.Forms.Button();
            this.txt_exclude = new System.Windows.Forms.TextBox();
            this.txt_mulCmd = new System.Windows.Forms.TextBox();
            this.tb_cmd = new System.Windows.Forms.TextBox();
            this.tb_remark = new System.Windows.Forms.TextBox();
            this.cb_exclude = new System.Windows.Forms.CheckBox();
            this.cb_mulCmd = new System.Windows.Forms.CheckBox();
            this.ck_cmd = new System.Windows.Forms.CheckBox();
            this.ck_remark = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cb_delete = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_delete = new System.Windows.Forms.Button();
            this.tb_deletemonth = new System.Windows.Forms.TextBox();
            this.lv_DialogueContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.滚动到最新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.复制ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_hour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_minutes)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.lv_DialogueContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.uc_Page);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1.Cursor = System.Windows.Forms.Cursors.Default;
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(800, 450);
            this.splitContainer1.SplitterDistance = 517;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 0;
            // 
            // uc_Page
            // 
            this.uc_Page.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc_Page.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uc_Page.Location = new System.Drawing.Point(0, 25);
            this.uc_Page.Name = "uc_Page";
            this.uc_Page.Size = new System.Drawing.Size(517, 425);
            this.uc_Page.TabIndex = 2;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(517, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(60, 22);
            this.toolStripButton1.Text = "请求握手";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(280, 450);
            this.panel1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbb_projectName);
            this.groupBox2.Controls.Add(this.rab_OnlyRec);
            this.groupBox2.Controls.Add(this.rab_OnlySend);
            this.groupBox2.Controls.Add(this.rab_All);
            this.groupBox2.Controls.Add(this.nud_hour);
            this.groupBox2.Controls.Add(this.ck_time);
            this.groupBox2.Controls.Add(this.dtp_dateTime);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.nud_minutes);
            this.groupBox2.Controls.Add(this.btn_query);
            this.groupBox2.Controls.Add(this.txt_exclude);
            this.groupBox2.Controls.Add(this.txt_mulCmd);
            this.groupBox2.Controls.Add(this.tb_cmd);
            this.groupBox2.Controls.Add(this.tb_remark);
            this.groupBox2.Controls.Add(this.cb_exclude);
            this.groupBox2.Controls.Add(this.cb_mulCmd);
            this.groupBox2.Controls.Add(this.ck_cmd);
            this.groupBox2.Controls.Add(this.ck_remark);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(8, 118);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(251, 338);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "数据查询";
            // 
            // cbb_projectName
            // 
            this.cbb_projectName.FormattingEnabled = true;
            this.cbb_projectName.Items.AddRange(new object[] {
            "N6500",
            "N6300",
            "N2207",
            "N2208",
            "N3608",
            "NDebug"});
            this.cbb_projectName.Location = new System.Drawing.Point(102, 270);
            this.cbb_projectName.Name = "cbb_projectName";
            this.cbb_projectName.Size = new System.Drawing.Size(130, 25);
            this.cbb_projectName.TabIndex = 8;
            // 
            // rab_OnlyRec
            // 
            this.rab_OnlyRec.AutoSize = true;
            this.rab_OnlyRec.Location = new System.Drawing.Point(130, 57);
            this.rab_OnlyRec.Name = "rab_OnlyRec";
            this.rab_OnlyRec.Size = new System.Drawing.Size(50, 21);
            this.rab_OnlyRec.TabIndex = 7;
            this.rab_OnlyRec.TabStop = true;
            this.rab_OnlyRec.Text = "接收";
            this.rab_OnlyRec.UseVisualStyleBackColor = true;
            // 
            // rab_OnlySend
            // 
            this.rab_OnlySend.AutoSize = true;
            this.rab_OnlySend.Location = new System.Drawing.Point(70, 57);
            this.rab_OnlySend.Name = "rab_OnlySend";
            this.rab_OnlySend.Size = new System.Drawing.Size(50, 21);
            this.rab_OnlySend.TabIndex = 7;
            this.rab_OnlySend.TabStop = true;
            this.rab_OnlySend.Text = "发送";
            this.rab_OnlySend.UseVisualStyleBackColor = true;
            // 
            // rab_All
            // 
            this.rab_All.AutoSize = true;
            this.rab_All.Checked = true;
            this.rab_All.Location = new System.Drawing.Point(9, 57);
            this.rab_All.Name = "rab_All";
            this.rab_All.Size = new System.Drawing.Size(50, 21);
            this.rab_All.TabIndex = 6;
            this.rab_All.TabStop = true;
            this.rab_All.Text = "全部";
            this.rab_All.UseVisualStyleBackColor = true;
            // 
            // nud_hour
            // 
            this.nud_hour.Location = new System.Drawing.Point(102, 234);
            this.nud_hour.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.nud_hour.Name = "nud_hour";
            this.nud_hour.Size = new System.Drawing.Size(41, 23);
            this.nud_hour.TabIndex = 5;
            this.nud_hour.Tag = "time1";
            this.nud_hour.ValueChanged += new System.EventHandler(this.nud_hour_ValueChanged);
            // 
            // ck_time
            // 
            this.ck_time.AutoSize = true;
            this.ck_time.Location = new System.Drawing.Point(3, 235);
            this.ck_time.Name = "ck_time";
            this.ck_time.Size = new System.Drawing.Size(54, 21);
            this.ck_time.TabIndex = 3;
            this.ck_time.Text = "时分:";
            this.ck_time.UseVisualStyleBackColor = true;
            // 
            // dtp_dateTime
            // 
            this.dtp_dateTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtp_dateTime.Location = new System.Drawing.Point(63, 24);
            this.dtp_dateTime.Name = "dtp_dateTime";
            this.dtp_dateTime.Size = new System.Drawing.Size(143, 23);
            this.dtp_dateTime.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 272);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 17);
            this.label4.TabIndex = 0;
            this.label4.Text = "项目名称:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "日期";
            // 
            // nud_minutes
            // 
            this.nud_minutes.Location = new System.Drawing.Point(173, 235);
            this.nud_minutes.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nud_minutes.Name = "nud_minutes";
            this.nud_minutes.Size = new System.Drawing.Size(34, 23);
            this.nud_minutes.TabIndex = 5;
            this.nud_minutes.Tag = "time2";
            this.nud_minutes.ValueChanged += new System.EventHandler(this.nud_hour_ValueChanged);
            // 
            // btn_query
            // 
            this.btn_query.Location = new System.Drawing.Point(71, 300);
            this.btn_query.Name = "btn_query";
            this.btn_query.Size = new System.Drawing.Size(125, 30);
            this.btn_query.TabIndex = 2;
            this.btn_query.Text = "查询";
            this.btn_query.UseVisualStyleBackColor = true;
            this.btn_query.Click += new System.EventHandler(this.btn_query_Click);
            // 
            // txt_exclude
            // 
            this.txt_exclude.Location = new System.Drawing.Point(102, 165);
            this.txt_exclude.Name = "txt_exclude";
            this.txt_exclude.Size = new System.Drawing.Size(129, 23);
            this.txt_exclude.TabIndex = 4;
            this.txt_exclude.Tag = "Exclude_Cmd";
            this.txt_exclude.TextChanged += new System.EventHandler(this.TextChanged);
            // 
            // txt_mulCmd
            // 
            this.txt_mulCmd.Location = new System.Drawing.Point(102, 128);
            this.txt_mulCmd.Name = "txt_mulCmd";
            this.txt_mulCmd.Size = new System.Drawing.Size(130, 23);
            this.txt_mulCmd.TabIndex = 4;
            this.txt_mulCmd.Tag = "Multi_Cmd";
            this.txt_mulCmd.TextChanged += new System.EventHandler(this.TextChanged);
            // 
            // tb_cmd
            // 
            this.tb_cmd.Location = new System.Drawing.Point(102, 96);
            this.tb_cmd.Name = "tb_cmd";
            this.tb_cmd.Size = new System.Drawing.Size(129, 23);
            this.tb_cmd.TabIndex = 4;
            this.tb_cmd.Tag = "Single_cmd";
            this.tb_cmd.TextChanged += new System.EventHandler(this.TextChanged);
            // 
            // tb_remark
            // 
            this.tb_remark.Location = new System.Drawing.Point(102, 200);
            this.tb_remark.Name = "tb_remark";
            this.tb_remark.Size = new System.Drawing.Size(129, 23);
            this.tb_remark.TabIndex = 4;
            this.tb_remark.Tag = "remark";
            this.tb_remark.TextChanged += new System.EventHandler(this.TextChanged);
            // 
            // cb_exclude
            // 
            this.cb_exclude.AutoSize = true;
            this.cb_exclude.Location = new System.Drawing.Point(3, 165);
            this.cb_exclude.Name = "cb_exclude";
            this.cb_exclude.Size = new System.Drawing.Size(90, 21);
            this.cb_exclude.TabIndex = 3;
            this.cb_exclude.Text = "排除命令字:";
            this.cb_exclude.UseVisualStyleBackColor = true;
            // 
            // cb_mulCmd
            // 
            this.cb_mulCmd.AutoSize = true;
            this.cb_mulCmd.Location = new System.Drawing.Point(3, 125);
            this.cb_mulCmd.Name = "cb_mulCmd";
            this.cb_mulCmd.Size = new System.Drawing.Size(90, 21);
            this.cb_mulCmd.TabIndex = 3;
            this.cb_mulCmd.Text = "多个命令字:";
            this.cb_mulCmd.UseVisualStyleBackColor = true;
            // 
            // ck_cmd
            // 
            this.ck_cmd.AutoSize = true;
            this.ck_cmd.Location = new System.Drawing.Point(4, 93);
            this.ck_cmd.Name = "ck_cmd";
            this.ck_cmd.Size = new System.Drawing.Size(66, 21);
            this.ck_cmd.TabIndex = 3;
            this.ck_cmd.Text = "命令字:";
            this.ck_cmd.UseVisualStyleBackColor = true;
            // 
            // ck_remark
            // 
            this.ck_remark.AutoSize = true;
            this.ck_remark.Location = new System.Drawing.Point(3, 201);
            this.ck_remark.Name = "ck_remark";
            this.ck_remark.Size = new System.Drawing.Size(54, 21);
            this.ck_remark.TabIndex = 3;
            this.ck_remark.Text = "备注:";
            this.ck_remark.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(156, 237);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = ":";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cb_delete);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btn_delete);
            this.groupBox1.Controls.Add(this.tb_deletemonth);
            this.groupBox1.Location = new System.Drawing.Point(8, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(251, 100);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "删除日志表";
            // 
            // cb_delete
            // 
            this.cb_delete.AutoSize = true;
            this.cb_delete.Location = new System.Drawing.Point(9, 22);
            this.cb_delete.Name = "cb_delete";
            this.cb_delete.Size = new System.Drawing.Size(123, 21);
            this.cb_delete.TabIndex = 3;
            this.cb_delete.Text = "删除通讯日志数据";
            this.cb_delete.UseVisualStyleBackColor = true;
            this.cb_delete.CheckedChanged += new System.EventHandler(this.cb_delete_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "几月之前";
            // 
            // btn_delete
            // 
            this.btn_delete.Enabled = false;
            this.btn_delete.Location = new System.Drawing.Point(186, 46);
            this.btn_delete.Name = "btn_delete";
            this.btn_delete.Size = new System.Drawing.Size(59, 26);
            this.btn_delete.TabIndex = 2;
            this.btn_delete.Text = "删除";
            this.btn_delete.UseVisualStyleBackColor = true;
            this.btn_delete.Click += new System.EventHandler(this.btn_delete_Click);
            // 
            // tb_deletemonth
            // 
            this.tb_deletemonth.Enabled = false;
            this.tb_deletemonth.Location = new System.Drawing.Point(71, 49);
            this.tb_deletemonth.Name = "tb_deletemonth";
            this.tb_deletemonth.Size = new System.Drawing.Size(109, 23);
            this.tb_deletemonth.TabIndex = 4;
            this.tb_deletemonth.Text = "1";
            // 
            // lv_DialogueContextMenu
            // 
            this.lv_DialogueContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.lv_DialogueContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.滚动到最新ToolStripMenuItem,
            this.复制ToolStripMenuItem});
            this.lv_DialogueContextMenu.Name = "lv_DialogueContextMenu";
            this.lv_DialogueContextMenu.Size = new System.Drawing.Size(137, 48);
            // 
            // 滚动到最新ToolStripMenuItem
            // 
            this.滚动到最新ToolStripMenuItem.Name = "滚动到最新ToolStripMenuItem";
            this.滚动到最新ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.滚动到最新ToolStripMenuItem.Text = "滚动到最新";
            // 
            // 复制ToolStripMenuItem
            // 
            this.复制ToolStripMenuItem.Name = "复制ToolStripMenuItem";
            this.复制ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.复制ToolStripMenuItem.Text = "复制";
            // 
            // UC_CommunicationLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "UC_CommunicationLog";
            this.Size = new System.Drawing.Size(800, 450);
            this.Load += new System.EventHandler(this.UC_CommunicationDialogue_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_hour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_minutes)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.lv_DialogueContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ContextMenuStrip lv_DialogueContextMenu;
        private System.Windows.Forms.ToolStripMenuItem 滚动到最新ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 复制ToolStripMenuItem;
        private UC_Page uc_Page;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_query;
        private System.Windows.Forms.DateTimePicker dtp_dateTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ck_remark;
        private System.Windows.Forms.TextBox tb_remark;
        private System.Windows.Forms.TextBox tb_deletemonth;
        private System.Windows.Forms.CheckBox cb_delete;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox ck_time;
        private System.Windows.Forms.Button btn_delete;
        private System.Windows.Forms.NumericUpDown nud_hour;
        private System.Windows.Forms.NumericUpDown nud_minutes;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tb_cmd;
        private System.Windows.Forms.CheckBox ck_cmd;
        private System.Windows.Forms.RadioButton rab_OnlyRec;
        private System.Windows.Forms.RadioButton rab_OnlySend;
        private System.Windows.Forms.RadioButton rab_All;
        private System.Windows.Forms.TextBox txt_exclude;
        private System.Windows.Forms.CheckBox cb_exclude;
        private System.Windows.Forms.ComboBox cbb_projectName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txt_mulCmd;
        private System.Windows.Forms.CheckBox cb_mulCmd;
    }
}
