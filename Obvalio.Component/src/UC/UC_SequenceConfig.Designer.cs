namespace Obvalio.Component.UC
{
    partial class UC_SequenceConfig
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_SequenceConfig));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tols_Tools = new System.Windows.Forms.ToolStrip();
            this.tolBtn_Add = new System.Windows.Forms.ToolStripButton();
            this.tolBtn_Delete = new System.Windows.Forms.ToolStripButton();
            this.tolBtn_MoveUp = new System.Windows.Forms.ToolStripButton();
            this.tolBtn_MoveDwon = new System.Windows.Forms.ToolStripButton();
            this.imgLs_SequenceList = new System.Windows.Forms.ImageList(this.components);
            this.Tree_Menu_DEL = new System.Windows.Forms.ToolStripMenuItem();
            this.Tree_Menu_ADD = new System.Windows.Forms.ToolStripMenuItem();
            this.Tree_Menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.trv_SequenceConifgList = new System.Windows.Forms.TreeView();
            this.splitC_Layout = new System.Windows.Forms.SplitContainer();
            this.dgv_SequenceConfig = new System.Windows.Forms.DataGridView();
            this.dgv_SequenceConfigMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Menu_Refreah = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Del = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Clone = new System.Windows.Forms.ToolStripMenuItem();
            this.tols_Tools.SuspendLayout();
            this.Tree_Menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitC_Layout)).BeginInit();
            this.splitC_Layout.Panel1.SuspendLayout();
            this.splitC_Layout.Panel2.SuspendLayout();
            this.splitC_Layout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SequenceConfig)).BeginInit();
            this.dgv_SequenceConfigMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tols_Tools
            // 
            this.tols_Tools.BackColor = System.Drawing.Color.White;
            this.tols_Tools.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tols_Tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tols_Tools.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tols_Tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tolBtn_Add,
            this.tolBtn_Delete,
            this.tolBtn_MoveUp,
            this.tolBtn_MoveDwon});
            this.tols_Tools.Location = new System.Drawing.Point(0, 0);
            this.tols_Tools.MaximumSize = new System.Drawing.Size(0, 36);
            this.tols_Tools.MinimumSize = new System.Drawing.Size(0, 36);
            this.tols_Tools.Name = "tols_Tools";
            this.tols_Tools.Padding = new System.Windows.Forms.Padding(0);
            this.tols_Tools.Size = new System.Drawing.Size(508, 36);
            this.tols_Tools.TabIndex = 2;
            // 
            // tolBtn_Add
            // 
            this.tolBtn_Add.AutoSize = false;
            this.tolBtn_Add.Image = ((System.Drawing.Image)(resources.GetObject("tolBtn_Add.Image")));
            this.tolBtn_Add.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tolBtn_Add.Name = "tolBtn_Add";
            this.tolBtn_Add.Size = new System.Drawing.Size(64, 33);
            this.tolBtn_Add.Tag = "AddExperRecord";
            this.tolBtn_Add.Text = "添加";
            this.tolBtn_Add.Click += new System.EventHandler(this.tolBtn_SequenceConfigOper_Click);
            // 
            // tolBtn_Delete
            // 
            this.tolBtn_Delete.AutoSize = false;
            this.tolBtn_Delete.Image = ((System.Drawing.Image)(resources.GetObject("tolBtn_Delete.Image")));
            this.tolBtn_Delete.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tolBtn_Delete.Name = "tolBtn_Delete";
            this.tolBtn_Delete.Size = new System.Drawing.Size(64, 33);
            this.tolBtn_Delete.Tag = "DeleteExperRecord";
            this.tolBtn_Delete.Text = "删除";
            this.tolBtn_Delete.Click += new System.EventHandler(this.tolBtn_SequenceConfigOper_Click);
            // 
            // tolBtn_MoveUp
            // 
            this.tolBtn_MoveUp.AutoSize = false;
            this.tolBtn_MoveUp.Image = global::Obvalio.Component.Properties.Resources.chevron_up;
            this.tolBtn_MoveUp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tolBtn_MoveUp.Name = "tolBtn_MoveUp";
            this.tolBtn_MoveUp.Size = new System.Drawing.Size(64, 33);
            this.tolBtn_MoveUp.Tag = "UpExperRecord";
            this.tolBtn_MoveUp.Text = "上移";
            this.tolBtn_MoveUp.Click += new System.EventHandler(this.tolBtn_SequenceConfigOper_Click);
            // 
            // tolBtn_MoveDwon
            // 
            this.tolBtn_MoveDwon.AutoSize = false;
            this.tolBtn_MoveDwon.Image = global::Obvalio.Component.Properties.Resources.chevron_down;
            this.tolBtn_MoveDwon.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tolBtn_MoveDwon.Name = "tolBtn_MoveDwon";
            this.tolBtn_MoveDwon.Size = new System.Drawing.Size(64, 33);
            this.tolBtn_MoveDwon.Tag = "DwonExperRecord";
            this.tolBtn_MoveDwon.Text = "下移";
            this.tolBtn_MoveDwon.Click += new System.EventHandler(this.tolBtn_SequenceConfigOper_Click);
            // 
            // imgLs_SequenceList
            // 
            this.imgLs_SequenceList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLs_SequenceList.ImageStream")));
            this.imgLs_SequenceList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLs_SequenceList.Images.SetKeyName(0, "文件.png");
            // 
            // Tree_Menu_DEL
            // 
            this.Tree_Menu_DEL.Name = "Tree_Menu_DEL";
            this.Tree_Menu_DEL.Size = new System.Drawing.Size(94, 22);
            this.Tree_Menu_DEL.Tag = "Del";
            this.Tree_Menu_DEL.Text = "删除";
            this.Tree_Menu_DEL.Click += new System.EventHandler(this.Tree_MenuItem_Click);
            // 
            // Tree_Menu_ADD
            // 
            this.Tree_Menu_ADD.Name = "Tree_Menu_ADD";
            this.Tree_Menu_ADD.Size = new System.Drawing.Size(94, 22);
            this.Tree_Menu_ADD.Tag = "Add";
            this.Tree_Menu_ADD.Text = "添加";
            this.Tree_Menu_ADD.Click += new System.EventHandler(this.Tree_MenuItem_Click);
            // 
            // Tree_Menu
            // 
            this.Tree_Menu.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Tree_Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Tree_Menu_ADD,
            this.Tree_Menu_DEL});
            this.Tree_Menu.Name = "contextMenuStripTreeView";
            this.Tree_Menu.Size = new System.Drawing.Size(95, 48);
            // 
            // trv_SequenceConifgList
            // 
            this.trv_SequenceConifgList.ContextMenuStrip = this.Tree_Menu;
            this.trv_SequenceConifgList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trv_SequenceConifgList.ImageIndex = 0;
            this.trv_SequenceConifgList.ImageList = this.imgLs_SequenceList;
            this.trv_SequenceConifgList.Location = new System.Drawing.Point(0, 0);
            this.trv_SequenceConifgList.Name = "trv_SequenceConifgList";
            this.trv_SequenceConifgList.SelectedImageIndex = 0;
            this.trv_SequenceConifgList.Size = new System.Drawing.Size(175, 386);
            this.trv_SequenceConifgList.TabIndex = 0;
            this.trv_SequenceConifgList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trv_SequenceConfigList_AfterSelect);
            // 
            // splitC_Layout
            // 
            this.splitC_Layout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitC_Layout.Location = new System.Drawing.Point(0, 0);
            this.splitC_Layout.Name = "splitC_Layout";
            // 
            // splitC_Layout.Panel1
            // 
            this.splitC_Layout.Panel1.Controls.Add(this.trv_SequenceConifgList);
            // 
            // splitC_Layout.Panel2
            // 
            this.splitC_Layout.Panel2.Controls.Add(this.dgv_SequenceConfig);
            this.splitC_Layout.Panel2.Controls.Add(this.tols_Tools);
            this.splitC_Layout.Size = new System.Drawing.Size(689, 386);
            this.splitC_Layout.SplitterDistance = 175;
            this.splitC_Layout.SplitterWidth = 6;
            this.splitC_Layout.TabIndex = 2;
            // 
            // dgv_SequenceConfig
            // 
            this.dgv_SequenceConfig.AllowUserToAddRows = false;
            this.dgv_SequenceConfig.AllowUserToDeleteRows = false;
            this.dgv_SequenceConfig.AllowUserToOrderColumns = true;
            this.dgv_SequenceConfig.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_SequenceConfig.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_SequenceConfig.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_SequenceConfig.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgv_SequenceConfig.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_SequenceConfig.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_SequenceConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_SequenceConfig.ContextMenuStrip = this.dgv_SequenceConfigMenu;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_SequenceConfig.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_SequenceConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_SequenceConfig.Location = new System.Drawing.Point(0, 36);
            this.dgv_SequenceConfig.Name = "dgv_SequenceConfig";
            this.dgv_SequenceConfig.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_SequenceConfig.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgv_SequenceConfig.RowTemplate.Height = 23;
            this.dgv_SequenceConfig.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_SequenceConfig.Size = new System.Drawing.Size(508, 350);
            this.dgv_SequenceConfig.TabIndex = 4;
            this.dgv_SequenceConfig.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_SequenceConfig_CellValueChanged);
            this.dgv_SequenceConfig.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_SequenceConfig_RowPostPaint);
            this.dgv_SequenceConfig.SelectionChanged += new System.EventHandler(this.dgv_SequenceConfig_SelectionChanged);
            // 
            // dgv_SequenceConfigMenu
            // 
            this.dgv_SequenceConfigMenu.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dgv_SequenceConfigMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Refreah,
            this.toolStripSeparator1,
            this.Menu_Del,
            this.Menu_Clone});
            this.dgv_SequenceConfigMenu.Name = "dgv_ExperRecordMenu";
            this.dgv_SequenceConfigMenu.Size = new System.Drawing.Size(143, 76);
            // 
            // Menu_Refreah
            // 
            this.Menu_Refreah.Name = "Menu_Refreah";
            this.Menu_Refreah.Size = new System.Drawing.Size(142, 22);
            this.Menu_Refreah.Text = "刷新列表数据";
            this.Menu_Refreah.Click += new System.EventHandler(this.Menu_Oper_Click);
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
            this.Menu_Del.Click += new System.EventHandler(this.Menu_Oper_Click);
            // 
            // Menu_Clone
            // 
            this.Menu_Clone.Name = "Menu_Clone";
            this.Menu_Clone.Size = new System.Drawing.Size(142, 22);
            this.Menu_Clone.Tag = "Clone";
            this.Menu_Clone.Text = "复制并粘帖";
            this.Menu_Clone.Click += new System.EventHandler(this.Menu_Oper_Click);
            // 
            // UC_SequenceConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitC_Layout);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "UC_SequenceConfig";
            this.Size = new System.Drawing.Size(689, 386);
            this.tols_Tools.ResumeLayout(false);
            this.tols_Tools.PerformLayout();
            this.Tree_Menu.ResumeLayout(false);
            this.splitC_Layout.Panel1.ResumeLayout(false);
            this.splitC_Layout.Panel2.ResumeLayout(false);
            this.splitC_Layout.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitC_Layout)).EndInit();
            this.splitC_Layout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SequenceConfig)).EndInit();
            this.dgv_SequenceConfigMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolStripButton tolBtn_MoveDwon;
        private System.Windows.Forms.ToolStripButton tolBtn_MoveUp;
        private System.Windows.Forms.ToolStripButton tolBtn_Delete;
        private System.Windows.Forms.ToolStripButton tolBtn_Add;
        private System.Windows.Forms.ToolStrip tols_Tools;
        private System.Windows.Forms.ImageList imgLs_SequenceList;
        private System.Windows.Forms.ToolStripMenuItem Tree_Menu_DEL;
        private System.Windows.Forms.ToolStripMenuItem Tree_Menu_ADD;
        private System.Windows.Forms.ContextMenuStrip Tree_Menu;
        private System.Windows.Forms.TreeView trv_SequenceConifgList;
        private System.Windows.Forms.SplitContainer splitC_Layout;
        public System.Windows.Forms.DataGridView dgv_SequenceConfig;
        private System.Windows.Forms.ContextMenuStrip dgv_SequenceConfigMenu;
        private System.Windows.Forms.ToolStripMenuItem Menu_Refreah;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem Menu_Del;
        private System.Windows.Forms.ToolStripMenuItem Menu_Clone;
    }
}
