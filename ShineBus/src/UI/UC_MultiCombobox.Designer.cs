namespace ShineBus.UI
{
    partial class UC_MultiCombobox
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
            Obvalio.Component.Controls.CheckBoxProperties checkBoxProperties1 = new Obvalio.Component.Controls.CheckBoxProperties();
            this.cmb_ProjectCMDItems = new Obvalio.Component.Controls.MultiComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btn_SelectAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmb_ProjectCMDItems
            // 
            checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmb_ProjectCMDItems.CheckBoxProperties = checkBoxProperties1;
            this.cmb_ProjectCMDItems.DisplayMemberSingleItem = "";
            this.cmb_ProjectCMDItems.FormattingEnabled = true;
            this.cmb_ProjectCMDItems.Location = new System.Drawing.Point(72, 2);
            this.cmb_ProjectCMDItems.Margin = new System.Windows.Forms.Padding(4);
            this.cmb_ProjectCMDItems.Name = "cmb_ProjectCMDItems";
            this.cmb_ProjectCMDItems.Size = new System.Drawing.Size(84, 25);
            this.cmb_ProjectCMDItems.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 17);
            this.label1.TabIndex = 3;
            this.label1.Text = "机组选择:";
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(162, 4);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 4;
            this.btnClear.Text = "清除";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btn_Click);
            // 
            // btn_SelectAll
            // 
            this.btn_SelectAll.Location = new System.Drawing.Point(243, 3);
            this.btn_SelectAll.Name = "btn_SelectAll";
            this.btn_SelectAll.Size = new System.Drawing.Size(75, 23);
            this.btn_SelectAll.TabIndex = 5;
            this.btn_SelectAll.Text = "全选";
            this.btn_SelectAll.UseVisualStyleBackColor = true;
            this.btn_SelectAll.Click += new System.EventHandler(this.btn_Click);
            // 
            // UC_MultiCombobox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_SelectAll);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmb_ProjectCMDItems);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_MultiCombobox";
            this.Size = new System.Drawing.Size(320, 29);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Obvalio.Component.Controls.MultiComboBox cmb_ProjectCMDItems;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btn_SelectAll;
    }
}
