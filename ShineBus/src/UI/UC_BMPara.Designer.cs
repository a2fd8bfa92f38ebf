namespace ShineBus.UI
{
    partial class UC_BMPara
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
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.pl_BM = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pl_BM
            // 
            this.pl_BM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_BM.Location = new System.Drawing.Point(0, 0);
            this.pl_BM.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pl_BM.Name = "pl_BM";
            this.pl_BM.Size = new System.Drawing.Size(175, 212);
            this.pl_BM.TabIndex = 0;
            // 
            // UC_BMPara
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pl_BM);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "UC_BMPara";
            this.Size = new System.Drawing.Size(175, 212);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pl_BM;
    }
}
