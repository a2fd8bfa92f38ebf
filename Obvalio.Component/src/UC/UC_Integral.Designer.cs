namespace Obvalio.Component.UC
{
    partial class UC_Integral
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_Integral));
            Obvalio.Component.Cls.RangeSize rangeSize1 = new Obvalio.Component.Cls.RangeSize();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MI_Reset = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.toolLab_Value = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.drawBoard1 = new Obvalio.Component.Cls.DrawBoard();
            this.timer_Integral = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MI_Reset,
            this.MI_Clear});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 48);
            // 
            // MI_Reset
            // 
            this.MI_Reset.Name = "MI_Reset";
            this.MI_Reset.Size = new System.Drawing.Size(124, 22);
            this.MI_Reset.Text = "重置曲线";
            this.MI_Reset.Click += new System.EventHandler(this.MI_Reset_Click);
            // 
            // MI_Clear
            // 
            this.MI_Clear.Name = "MI_Clear";
            this.MI_Clear.Size = new System.Drawing.Size(124, 22);
            this.MI_Clear.Text = "清空曲线";
            this.MI_Clear.Click += new System.EventHandler(this.MI_Clear_Click);
            // 
            // toolLab_Value
            // 
            this.toolLab_Value.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolLab_Value.Name = "toolLab_Value";
            this.toolLab_Value.Size = new System.Drawing.Size(0, 22);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.White;
            this.toolStrip1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolLab_Value});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(600, 25);
            this.toolStrip1.TabIndex = 1;
            // 
            // drawBoard1
            // 
            this.drawBoard1.BackColor = System.Drawing.Color.White;
            this.drawBoard1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("drawBoard1.BackgroundImage")));
            this.drawBoard1.ContextMenuStrip = this.contextMenuStrip1;
            this.drawBoard1.CurrentPoint = ((System.Drawing.PointF)(resources.GetObject("drawBoard1.CurrentPoint")));
            this.drawBoard1.CurrentValue = 0F;
            this.drawBoard1.DefaultFont = new System.Drawing.Font("Arial", 9F);
            this.drawBoard1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drawBoard1.horizontalBetween = 60F;
            this.drawBoard1.HTitle = null;
            this.drawBoard1.HUnit = null;
            this.drawBoard1.Location = new System.Drawing.Point(0, 25);
            rangeSize1.XLeft = 0F;
            rangeSize1.XRight = 2F;
            rangeSize1.YBottom = -1F;
            rangeSize1.YTop = 2F;
            this.drawBoard1.MaxValue = rangeSize1;
            this.drawBoard1.Name = "drawBoard1";
            this.drawBoard1.Prices = null;
            this.drawBoard1.SegmentsX = 10;
            this.drawBoard1.SegmentsY = 10;
            this.drawBoard1.Size = new System.Drawing.Size(600, 335);
            this.drawBoard1.TabIndex = 0;
            this.drawBoard1.Text = "drawBoard1";
            this.drawBoard1.Title = null;
            this.drawBoard1.VTitle = null;
            this.drawBoard1.VUnit = null;
            this.drawBoard1.XValueFormat = "f2";
            this.drawBoard1.YValueFormat = "f2";
            // 
            // timer_Integral
            // 
            this.timer_Integral.Enabled = true;
            this.timer_Integral.Interval = 500;
            this.timer_Integral.Tick += new System.EventHandler(this.timer_Integral_Tick);
            // 
            // UC_Integral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.drawBoard1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "UC_Integral";
            this.Size = new System.Drawing.Size(600, 360);
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ChromatogramComponent.UCChromatogram ucChromatogram1;
        private Obvalio.Component.Cls.DrawBoard drawBoard1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MI_Reset;
        private System.Windows.Forms.ToolStripLabel toolLab_Value;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripMenuItem MI_Clear;
        private System.Windows.Forms.Timer timer_Integral;
    }
}
