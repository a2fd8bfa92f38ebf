namespace Obvalio.Component.Chromatogram
{
    partial class UC_ComponentTree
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
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.TGV_Comp_Menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MI_批量修改浓度 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.MI_采用标定 = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_组分计算 = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_标定处理 = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_sep = new System.Windows.Forms.ToolStripSeparator();
            this.MI_加载标样组分名 = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_组分名及浓度管理 = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_当前样应用组分浓度比例 = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_勾选样应用组分浓度比例 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.MI_导出选择项 = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_导出当前样全部数据 = new System.Windows.Forms.ToolStripMenuItem();
            this.TGV_Comp = new ExpandableGridView.TreeGridView();
            this.TGV_Comp_Menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TGV_Comp)).BeginInit();
            this.SuspendLayout();
            // 
            // TGV_Comp_Menu
            // 
            this.TGV_Comp_Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MI_批量修改浓度,
            this.toolStripSeparator1,
            this.MI_采用标定,
            this.MI_组分计算,
            this.MI_标定处理,
            this.MI_sep,
            this.MI_加载标样组分名,
            this.MI_组分名及浓度管理,
            this.MI_当前样应用组分浓度比例,
            this.MI_勾选样应用组分浓度比例,
            this.toolStripSeparator2,
            this.MI_导出选择项,
            this.MI_导出当前样全部数据});
            this.TGV_Comp_Menu.Name = "contextMenuStrip1";
            this.TGV_Comp_Menu.Size = new System.Drawing.Size(209, 242);
            // 
            // MI_批量修改浓度
            // 
            this.MI_批量修改浓度.Name = "MI_批量修改浓度";
            this.MI_批量修改浓度.Size = new System.Drawing.Size(208, 22);
            this.MI_批量修改浓度.Tag = "批量修改浓度";
            this.MI_批量修改浓度.Text = "批量修改浓度";
            this.MI_批量修改浓度.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(205, 6);
            // 
            // MI_采用标定
            // 
            this.MI_采用标定.Name = "MI_采用标定";
            this.MI_采用标定.Size = new System.Drawing.Size(208, 22);
            this.MI_采用标定.Tag = "采用标定";
            this.MI_采用标定.Text = "采用标定";
            this.MI_采用标定.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // MI_组分计算
            // 
            this.MI_组分计算.Name = "MI_组分计算";
            this.MI_组分计算.Size = new System.Drawing.Size(208, 22);
            this.MI_组分计算.Tag = "组分计算";
            this.MI_组分计算.Text = "组分计算";
            this.MI_组分计算.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // MI_标定处理
            // 
            this.MI_标定处理.Name = "MI_标定处理";
            this.MI_标定处理.Size = new System.Drawing.Size(208, 22);
            this.MI_标定处理.Tag = "标定处理";
            this.MI_标定处理.Text = "标定处理";
            this.MI_标定处理.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // MI_sep
            // 
            this.MI_sep.Name = "MI_sep";
            this.MI_sep.Size = new System.Drawing.Size(205, 6);
            this.MI_sep.Tag = "标定处理";
            // 
            // MI_加载标样组分名
            // 
            this.MI_加载标样组分名.Name = "MI_加载标样组分名";
            this.MI_加载标样组分名.Size = new System.Drawing.Size(208, 22);
            this.MI_加载标样组分名.Tag = "加载标样组分名";
            this.MI_加载标样组分名.Text = "加载标样组分名";
            this.MI_加载标样组分名.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // MI_组分名及浓度管理
            // 
            this.MI_组分名及浓度管理.Name = "MI_组分名及浓度管理";
            this.MI_组分名及浓度管理.Size = new System.Drawing.Size(208, 22);
            this.MI_组分名及浓度管理.Tag = "组分名及浓度管理";
            this.MI_组分名及浓度管理.Text = "组分名及浓度管理";
            this.MI_组分名及浓度管理.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // MI_当前样应用组分浓度比例
            // 
            this.MI_当前样应用组分浓度比例.Name = "MI_当前样应用组分浓度比例";
            this.MI_当前样应用组分浓度比例.Size = new System.Drawing.Size(208, 22);
            this.MI_当前样应用组分浓度比例.Tag = "当前样应用组分浓度比例";
            this.MI_当前样应用组分浓度比例.Text = "当前样应用组分浓度比例";
            this.MI_当前样应用组分浓度比例.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // MI_勾选样应用组分浓度比例
            // 
            this.MI_勾选样应用组分浓度比例.Name = "MI_勾选样应用组分浓度比例";
            this.MI_勾选样应用组分浓度比例.Size = new System.Drawing.Size(208, 22);
            this.MI_勾选样应用组分浓度比例.Tag = "勾选样应用组分浓度比例";
            this.MI_勾选样应用组分浓度比例.Text = "勾选样应用组分浓度比例";
            this.MI_勾选样应用组分浓度比例.Visible = false;
            this.MI_勾选样应用组分浓度比例.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(205, 6);
            // 
            // MI_导出选择项
            // 
            this.MI_导出选择项.Name = "MI_导出选择项";
            this.MI_导出选择项.Size = new System.Drawing.Size(208, 22);
            this.MI_导出选择项.Tag = "导出选择项";
            this.MI_导出选择项.Text = "导出选择项";
            this.MI_导出选择项.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // MI_导出当前样全部数据
            // 
            this.MI_导出当前样全部数据.Name = "MI_导出当前样全部数据";
            this.MI_导出当前样全部数据.Size = new System.Drawing.Size(208, 22);
            this.MI_导出当前样全部数据.Tag = "导出全部数据";
            this.MI_导出当前样全部数据.Text = "导出全部数据";
            this.MI_导出当前样全部数据.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // TGV_Comp
            // 
            this.TGV_Comp.AllowUserToAddRows = false;
            this.TGV_Comp.AllowUserToDeleteRows = false;
            this.TGV_Comp.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.TGV_Comp.BackgroundColor = System.Drawing.Color.White;
            this.TGV_Comp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TGV_Comp.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.TGV_Comp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.TGV_Comp.ContextMenuStrip = this.TGV_Comp_Menu;
            this.TGV_Comp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TGV_Comp.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.TGV_Comp.ImageList = null;
            this.TGV_Comp.Location = new System.Drawing.Point(0, 0);
            this.TGV_Comp.Name = "TGV_Comp";
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeadersStyle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            rowHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            rowHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TGV_Comp.RowHeadersDefaultCellStyle = rowHeadersStyle;
            rowsStyle.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.TGV_Comp.RowsDefaultCellStyle = rowsStyle;
            this.TGV_Comp.ShowCellErrors = false;
            this.TGV_Comp.ShowCellToolTips = false;
            this.TGV_Comp.ShowEditingIcon = false;
            this.TGV_Comp.ShowLines = false;
            this.TGV_Comp.Size = new System.Drawing.Size(600, 353);
            this.TGV_Comp.TabIndex = 1;
            this.TGV_Comp.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.TGV_Comp_CellBeginEdit);
            this.TGV_Comp.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.TGV_Comp_CellDoubleClick);
            this.TGV_Comp.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.TGV_Comp_CellValueChanged);
            this.TGV_Comp.CurrentCellChanged += new System.EventHandler(this.TGV_Comp_CurrentCellChanged);
            this.TGV_Comp.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.RowPostPaint);
            // 
            // UC_ComponentTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TGV_Comp);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "UC_ComponentTree";
            this.Size = new System.Drawing.Size(600, 353);
            this.TGV_Comp_Menu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TGV_Comp)).EndInit();
            this.ResumeLayout(false);

        }

        private ExpandableGridView.TreeGridView TGV_Comp;
        private System.Windows.Forms.ContextMenuStrip TGV_Comp_Menu;
        private System.Windows.Forms.ToolStripMenuItem MI_导出当前样全部数据;
        private System.Windows.Forms.ToolStripMenuItem MI_导出选择项;
        private System.Windows.Forms.ToolStripMenuItem MI_批量修改浓度;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem MI_组分名及浓度管理;
        private System.Windows.Forms.ToolStripMenuItem MI_当前样应用组分浓度比例;
        private System.Windows.Forms.ToolStripMenuItem MI_勾选样应用组分浓度比例;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem MI_加载标样组分名;
        private System.Windows.Forms.ToolStripMenuItem MI_标定处理;
        private System.Windows.Forms.ToolStripSeparator MI_sep;
        private System.Windows.Forms.ToolStripMenuItem MI_采用标定;
        private System.Windows.Forms.ToolStripMenuItem MI_组分计算;
    }
}
