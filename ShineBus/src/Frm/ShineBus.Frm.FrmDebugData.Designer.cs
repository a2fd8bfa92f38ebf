namespace ShineBus.Frm
{
    partial class FrmDebugData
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
            this.pl_SPH_Electric = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // pl_SPH_Electric
            this.pl_SPH_Electric.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_SPH_Electric.Location = new System.Drawing.Point(1, 31);
            this.pl_SPH_Electric.Name = "pl_SPH_Electric";
            this.pl_SPH_Electric.Size = new System.Drawing.Size(498, 226);
            this.pl_SPH_Electric.TabIndex = 0;
            // FrmDebugData
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 258);
            this.Controls.Add(this.pl_SPH_Electric);
            this.Name = "FrmDebugData";
            this.Text = "FrmDebugData";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pl_SPH_Electric;
    }
}
