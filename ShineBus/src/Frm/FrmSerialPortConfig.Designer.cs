namespace ShineBus.Frm
{
    partial class FrmSerialPortConfig
    {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelBluetoothTitle;
        private System.Windows.Forms.Label labelDeviceTitle;
        private System.Windows.Forms.TextBox textBoxPeriod;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBox_Add;
        private System.Windows.Forms.Label lb_tip;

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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelDeviceTitle = new System.Windows.Forms.Label();
            this.textBoxPeriod = new System.Windows.Forms.TextBox();
            this.labelBluetoothTitle = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBox_Add = new System.Windows.Forms.TextBox();
            this.lb_tip = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.87156F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.12844F));
            this.tableLayoutPanel1.Controls.Add(this.labelDeviceTitle, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxPeriod, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelBluetoothTitle, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonOK, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBox_Add, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lb_tip, 0, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 31);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.36103F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.97417F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.39114F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.487085F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 19.21397F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.22707F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.9738F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(436, 271);
            this.tableLayoutPanel1.TabIndex = 41;
            // 
            // labelDeviceTitle
            // 
            this.labelDeviceTitle.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelDeviceTitle.AutoSize = true;
            this.labelDeviceTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelDeviceTitle.Location = new System.Drawing.Point(128, 96);
            this.labelDeviceTitle.Margin = new System.Windows.Forms.Padding(4);
            this.labelDeviceTitle.Name = "labelDeviceTitle";
            this.labelDeviceTitle.Size = new System.Drawing.Size(68, 17);
            this.labelDeviceTitle.TabIndex = 25;
            this.labelDeviceTitle.Text = "      周期：";
            this.labelDeviceTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPeriod
            // 
            this.textBoxPeriod.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxPeriod.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxPeriod.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxPeriod.Location = new System.Drawing.Point(204, 93);
            this.textBoxPeriod.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxPeriod.Name = "textBoxPeriod";
            this.textBoxPeriod.Size = new System.Drawing.Size(108, 23);
            this.textBoxPeriod.TabIndex = 31;
            this.textBoxPeriod.Text = "1000";
            // 
            // labelBluetoothTitle
            // 
            this.labelBluetoothTitle.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelBluetoothTitle.AutoSize = true;
            this.labelBluetoothTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelBluetoothTitle.Location = new System.Drawing.Point(152, 53);
            this.labelBluetoothTitle.Margin = new System.Windows.Forms.Padding(4);
            this.labelBluetoothTitle.Name = "labelBluetoothTitle";
            this.labelBluetoothTitle.Size = new System.Drawing.Size(44, 17);
            this.labelBluetoothTitle.TabIndex = 23;
            this.labelBluetoothTitle.Text = "地址：";
            this.labelBluetoothTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonOK.Location = new System.Drawing.Point(100, 157);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 4, 35, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(65, 32);
            this.buttonOK.TabIndex = 24;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCancel.Location = new System.Drawing.Point(285, 157);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(65, 32);
            this.buttonCancel.TabIndex = 37;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBox_Add
            // 
            this.textBox_Add.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBox_Add.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_Add.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBox_Add.Location = new System.Drawing.Point(204, 50);
            this.textBox_Add.Margin = new System.Windows.Forms.Padding(4);
            this.textBox_Add.Name = "textBox_Add";
            this.textBox_Add.Size = new System.Drawing.Size(108, 23);
            this.textBox_Add.TabIndex = 31;
            this.textBox_Add.Text = "1";
            // 
            // lb_tip
            // 
            this.lb_tip.AutoSize = true;
            this.lb_tip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_tip.Location = new System.Drawing.Point(4, 199);
            this.lb_tip.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_tip.Name = "lb_tip";
            this.lb_tip.Size = new System.Drawing.Size(192, 33);
            this.lb_tip.TabIndex = 38;
            this.lb_tip.Text = "label1";
            this.lb_tip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb_tip.Visible = false;
            // 
            // FrmSerialPortConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(438, 303);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(438, 241);
            this.Name = "FrmSerialPortConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Config";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
