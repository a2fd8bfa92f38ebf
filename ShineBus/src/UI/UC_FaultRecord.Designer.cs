namespace ShineBus.UI
{
    partial class UC_FaultRecord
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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.uC_Page1 = new Obvalio.Component.UC.UC_Page();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_clear = new System.Windows.Forms.Button();
            this.btn_all = new System.Windows.Forms.Button();
            this.lb_result = new System.Windows.Forms.Label();
            this.btn_export = new System.Windows.Forms.Button();
            this.btn_RSelectCode = new System.Windows.Forms.Button();
            this.btn_RFaultCode = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.uC_Page1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 69F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(840, 820);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // uC_Page1
            // 
            this.uC_Page1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uC_Page1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uC_Page1.Location = new System.Drawing.Point(4, 73);
            this.uC_Page1.Margin = new System.Windows.Forms.Padding(4);
            this.uC_Page1.Name = "uC_Page1";
            this.uC_Page1.Size = new System.Drawing.Size(832, 743);
            this.uC_Page1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_clear);
            this.panel1.Controls.Add(this.btn_all);
            this.panel1.Controls.Add(this.lb_result);
            this.panel1.Controls.Add(this.btn_export);
            this.panel1.Controls.Add(this.btn_RSelectCode);
            this.panel1.Controls.Add(this.btn_RFaultCode);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(832, 61);
            this.panel1.TabIndex = 1;
            // 
            // btn_clear
            // 
            this.btn_clear.Location = new System.Drawing.Point(729, 23);
            this.btn_clear.Name = "btn_clear";
            this.btn_clear.Size = new System.Drawing.Size(75, 23);
            this.btn_clear.TabIndex = 8;
            this.btn_clear.Text = "清除";
            this.btn_clear.UseVisualStyleBackColor = true;
            this.btn_clear.Click += new System.EventHandler(this.cb_clear_CheckedChanged);
            // 
            // btn_all
            // 
            this.btn_all.Location = new System.Drawing.Point(636, 23);
            this.btn_all.Name = "btn_all";
            this.btn_all.Size = new System.Drawing.Size(75, 23);
            this.btn_all.TabIndex = 7;
            this.btn_all.Text = "全选";
            this.btn_all.UseVisualStyleBackColor = true;
            this.btn_all.Click += new System.EventHandler(this.cb_clear_CheckedChanged);
            // 
            // lb_result
            // 
            this.lb_result.AutoSize = true;
            this.lb_result.Location = new System.Drawing.Point(338, 20);
            this.lb_result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_result.Name = "lb_result";
            this.lb_result.Size = new System.Drawing.Size(35, 17);
            this.lb_result.TabIndex = 3;
            this.lb_result.Text = "结果:";
            // 
            // btn_export
            // 
            this.btn_export.BackColor = System.Drawing.Color.DodgerBlue;
            this.btn_export.FlatAppearance.BorderSize = 0;
            this.btn_export.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_export.ForeColor = System.Drawing.Color.White;
            this.btn_export.Location = new System.Drawing.Point(219, 11);
            this.btn_export.Margin = new System.Windows.Forms.Padding(4);
            this.btn_export.Name = "btn_export";
            this.btn_export.Size = new System.Drawing.Size(99, 35);
            this.btn_export.TabIndex = 1;
            this.btn_export.Text = "导出";
            this.btn_export.UseVisualStyleBackColor = true;
            this.btn_export.Click += new System.EventHandler(this.btn_RFaultCode_Click);
            // 
            // btn_RSelectCode
            // 
            this.btn_RSelectCode.BackColor = System.Drawing.Color.DodgerBlue;
            this.btn_RSelectCode.FlatAppearance.BorderSize = 0;
            this.btn_RSelectCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_RSelectCode.ForeColor = System.Drawing.Color.White;
            this.btn_RSelectCode.Location = new System.Drawing.Point(112, 11);
            this.btn_RSelectCode.Margin = new System.Windows.Forms.Padding(4);
            this.btn_RSelectCode.Name = "btn_RSelectCode";
            this.btn_RSelectCode.Size = new System.Drawing.Size(99, 35);
            this.btn_RSelectCode.TabIndex = 1;
            this.btn_RSelectCode.Text = "读取选中故障";
            this.btn_RSelectCode.UseVisualStyleBackColor = true;
            this.btn_RSelectCode.Click += new System.EventHandler(this.btn_RFaultCode_Click);
            // 
            // btn_RFaultCode
            // 
            this.btn_RFaultCode.BackColor = System.Drawing.Color.DodgerBlue;
            this.btn_RFaultCode.FlatAppearance.BorderSize = 0;
            this.btn_RFaultCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_RFaultCode.ForeColor = System.Drawing.Color.White;
            this.btn_RFaultCode.Location = new System.Drawing.Point(6, 11);
            this.btn_RFaultCode.Margin = new System.Windows.Forms.Padding(4);
            this.btn_RFaultCode.Name = "btn_RFaultCode";
            this.btn_RFaultCode.Size = new System.Drawing.Size(99, 35);
            this.btn_RFaultCode.TabIndex = 0;
            this.btn_RFaultCode.Text = "读取故障列表";
            this.btn_RFaultCode.UseVisualStyleBackColor = true;
            this.btn_RFaultCode.Click += new System.EventHandler(this.btn_RFaultCode_Click);
            // 
            // UC_FaultRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_FaultRecord";
            this.Size = new System.Drawing.Size(840, 820);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private Obvalio.Component.UC.UC_Page uC_Page1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_RSelectCode;
        private System.Windows.Forms.Button btn_RFaultCode;
        private System.Windows.Forms.Button btn_export;
        private System.Windows.Forms.Label lb_result;
        private System.Windows.Forms.Button btn_clear;
        private System.Windows.Forms.Button btn_all;
    }
}
