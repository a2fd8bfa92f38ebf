namespace ShineBus.Frm
{
    partial class FrmSendSpecialData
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSendSpecialData));
            this.uC_SpecialCodeManage1 = new Obvalio.Component.UC.UC_SpecialCodeManage();
            this.SuspendLayout();
            // uC_SpecialCodeManage1
            this.uC_SpecialCodeManage1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uC_SpecialCodeManage1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uC_SpecialCodeManage1.Location = new System.Drawing.Point(0, 0);
            this.uC_SpecialCodeManage1.Margin = new System.Windows.Forms.Padding(4);
            this.uC_SpecialCodeManage1.Name = "uC_SpecialCodeManage1";
            this.uC_SpecialCodeManage1.OnsendAction = null;
            this.uC_SpecialCodeManage1.Size = new System.Drawing.Size(681, 550);
            this.uC_SpecialCodeManage1.TabIndex = 0;
            // FrmSendSpecialData
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(681, 550);
            this.Controls.Add(this.uC_SpecialCodeManage1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmSendSpecialData";
            this.Text = "调试助手";
            this.ResumeLayout(false);
        }

        private Obvalio.Component.UC.UC_SpecialCodeManage uC_SpecialCodeManage1;
    }
}
