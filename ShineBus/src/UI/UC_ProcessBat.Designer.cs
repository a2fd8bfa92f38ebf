namespace ShineBus.UI
{
    partial class UC_ProcessBat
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
            this.txt_RecordPath = new System.Windows.Forms.TextBox();
            this.txt_software = new System.Windows.Forms.TextBox();
            this.btn_OKSoftware = new System.Windows.Forms.Button();
            this.btn_OKRecord = new System.Windows.Forms.Button();
            this.btn_ok = new System.Windows.Forms.Button();
            this.lab_softwarePath = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_status = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.txt_projectName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txt_RecordPath
            // 
            this.txt_RecordPath.Location = new System.Drawing.Point(50, 108);
            this.txt_RecordPath.Name = "txt_RecordPath";
            this.txt_RecordPath.Size = new System.Drawing.Size(340, 21);
            this.txt_RecordPath.TabIndex = 0;
            // 
            // txt_software
            // 
            this.txt_software.Location = new System.Drawing.Point(50, 58);
            this.txt_software.Name = "txt_software";
            this.txt_software.Size = new System.Drawing.Size(340, 21);
            this.txt_software.TabIndex = 1;
            // 
            // btn_OKSoftware
            // 
            this.btn_OKSoftware.Location = new System.Drawing.Point(413, 56);
            this.btn_OKSoftware.Name = "btn_OKSoftware";
            this.btn_OKSoftware.Size = new System.Drawing.Size(75, 23);
            this.btn_OKSoftware.TabIndex = 2;
            this.btn_OKSoftware.Text = "浏览";
            this.btn_OKSoftware.UseVisualStyleBackColor = true;
            this.btn_OKSoftware.Click += new System.EventHandler(this.btn_OKSoftware_Click);
            // 
            // btn_OKRecord
            // 
            this.btn_OKRecord.Location = new System.Drawing.Point(413, 108);
            this.btn_OKRecord.Name = "btn_OKRecord";
            this.btn_OKRecord.Size = new System.Drawing.Size(75, 23);
            this.btn_OKRecord.TabIndex = 4;
            this.btn_OKRecord.Text = "浏览";
            this.btn_OKRecord.UseVisualStyleBackColor = true;
            this.btn_OKRecord.Click += new System.EventHandler(this.btn_OKRecord_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(49, 191);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 23);
            this.btn_ok.TabIndex = 5;
            this.btn_ok.Text = "确定";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // lab_softwarePath
            // 
            this.lab_softwarePath.AutoSize = true;
            this.lab_softwarePath.Location = new System.Drawing.Point(48, 34);
            this.lab_softwarePath.Name = "lab_softwarePath";
            this.lab_softwarePath.Size = new System.Drawing.Size(95, 12);
            this.lab_softwarePath.TabIndex = 6;
            this.lab_softwarePath.Text = "JFlash软件路径:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(47, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "烧录文件路径:";
            // 
            // lb_status
            // 
            this.lb_status.AutoSize = true;
            this.lb_status.Location = new System.Drawing.Point(145, 196);
            this.lb_status.Name = "lb_status";
            this.lb_status.Size = new System.Drawing.Size(35, 12);
            this.lb_status.TabIndex = 8;
            this.lb_status.Text = "状态:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(47, 134);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "项目文件路径:";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(413, 153);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 10;
            this.button1.Text = "浏览";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // txt_projectName
            // 
            this.txt_projectName.Location = new System.Drawing.Point(50, 153);
            this.txt_projectName.Name = "txt_projectName";
            this.txt_projectName.Size = new System.Drawing.Size(340, 21);
            this.txt_projectName.TabIndex = 9;
            // 
            // UC_ProcessBat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.txt_projectName);
            this.Controls.Add(this.lb_status);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lab_softwarePath);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_OKRecord);
            this.Controls.Add(this.btn_OKSoftware);
            this.Controls.Add(this.txt_software);
            this.Controls.Add(this.txt_RecordPath);
            this.Name = "UC_ProcessBat";
            this.Size = new System.Drawing.Size(544, 231);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txt_RecordPath;
        private System.Windows.Forms.TextBox txt_software;
        private System.Windows.Forms.Button btn_OKSoftware;
        private System.Windows.Forms.Button btn_OKRecord;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Label lab_softwarePath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lb_status;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox txt_projectName;
    }
}
