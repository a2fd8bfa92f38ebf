namespace Obvalio
{
    partial class FrmMain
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.experStateBar = new System.Windows.Forms.ToolStrip();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.lbl_Online = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabViews = new System.Windows.Forms.TabControl();
            this.timerOnline = new System.Windows.Forms.Timer(this.components);
            this.statusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Name = "menuStrip";
            // 
            // toolBar
            // 
            this.toolBar.Name = "toolBar";
            this.toolBar.MinimumSize = new System.Drawing.Size(0, 30);
            // 
            // experStateBar
            // 
            this.experStateBar.Name = "experStateBar";
            this.experStateBar.MinimumSize = new System.Drawing.Size(0, 30);
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lbl_Online });
            this.statusBar.Name = "statusBar";
            // 
            // lbl_Online
            // 
            this.lbl_Online.Name = "lbl_Online";
            // 
            // tabViews
            // 
            this.tabViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabViews.Name = "tabViews";
            // 
            // timerOnline
            // 
            this.timerOnline.Enabled = true;
            this.timerOnline.Interval = 1000;
            this.timerOnline.Tick += new System.EventHandler(this.timerOnline_Tick);
            // 
            // FrmMain
            // 
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.tabViews);
            this.Controls.Add(this.experStateBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Obvalio";
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.ToolStrip experStateBar;
        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.ToolStripStatusLabel lbl_Online;
        private System.Windows.Forms.TabControl tabViews;
        private System.Windows.Forms.Timer timerOnline;
    }
}
