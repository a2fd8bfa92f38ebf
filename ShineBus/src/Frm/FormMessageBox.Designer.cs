using DuiHelpers;
using ShineBus.WinHelper;
using System;
using System.Windows.Forms;

namespace ShineBus.Frm
{
    public partial class FormMessageBox : Form
    {
        private float X;
        private float Y;

        private static FormMessageBox _form1;
        public static FormMessageBox GetMessageBox(string content, string ok, bool IsClickBut)
        {
            if (_form1==null)
            {
                _form1 = new FormMessageBox();
            }
            if (_form1.IsDisposed) _form1 = new FormMessageBox();
            _form1.labelMessage.Text = content;
            _form1.buttonOK.Text = ok;
            _form1.buttonOK.Visible = IsClickBut;
            _form1.buttonCancel.Visible = IsClickBut;
            
            _form1.BringToFront();
            return _form1;
        }

        public static FormMessageBox GetMessageBoxTip(string content, string ok)
        {
            if (_form1 == null)
            {
                _form1 = new FormMessageBox();
            }
            if (_form1.IsDisposed) _form1 = new FormMessageBox();
            _form1.buttonOK.Text = ok;
            _form1.buttonOK.Visible = true;
            _form1.buttonCancel.Visible = false;
            _form1.labelMessage.Text = content;
            
            _form1.BringToFront();
            return _form1;
        }
        public FormMessageBox()
        {
            InitializeComponent();
            this.Resize += new EventHandler(Form1_Resize);
            X = this.Width;
            Y = this.Height;

            setTag(this);

         
        }
        public static FormMessageBox GetMessageBoxSure(string content, string ok, string cancel)
        {
            if (_form1 == null)
            {
                _form1 = new FormMessageBox();
            }
            if (_form1.IsDisposed) _form1 = new FormMessageBox();
            _form1.labelMessage.Text = content;
            _form1.buttonOK.Text = ok;

            _form1.buttonOK.Visible = true;
            _form1.buttonCancel.Text = cancel;
            _form1.buttonCancel.Visible = true;
            return _form1;
        }
        private void setTag(Control cons)
        {
            foreach (Control con in cons.Controls)
            {
                con.Tag = con.Width.ToString() + ":" + con.Height.ToString() + ":" + con.Left.ToString() + ":" + con.Top.ToString() + ":" + con.Font.Size.ToString();
                if (con.Controls.Count > 0) setTag(con);
            }
        }
        private void setControls(float newx, float newy, Control cons)
        {
            foreach (Control con in cons.Controls)
            {
                string[] mytag = con.Tag.ToString().Split(new char[] { ':' });
                float a = System.Convert.ToSingle(mytag[0]) * newx;
                con.Width = (int)a;
                a = System.Convert.ToSingle(mytag[1]) * newy;
                con.Height = (int)(a);
                a = System.Convert.ToSingle(mytag[2]) * newx;
                con.Left = (int)a;
                a = System.Convert.ToSingle(mytag[3]) * newy;
                con.Top = (int)a;
                Single currentSize = System.Convert.ToSingle(mytag[4]) * newy;
                con.Font = new System.Drawing.Font(con.Font.Name, currentSize, con.Font.Style, con.Font.Unit);
                if (con.Controls.Count > 0) { setControls(newx, newy, con); }
            }

        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            float newx = (this.Width) / X;
            float newy = (this.Height) / Y;
            setControls(newx, newy, this);
        }
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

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


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMessageBox));
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonOK.Location = new System.Drawing.Point(172, 3);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(102, 39);
            this.buttonOK.TabIndex = 106;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelMessage
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelMessage, 3);
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelMessage.Location = new System.Drawing.Point(3, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(409, 79);
            this.labelMessage.TabIndex = 107;
            this.labelMessage.Text = "This is information";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.labelMessage, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(415, 132);
            this.tableLayoutPanel1.TabIndex = 108;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonOK);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 82);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(409, 47);
            this.flowLayoutPanel1.TabIndex = 108;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCancel.Location = new System.Drawing.Point(292, 3);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(102, 39);
            this.buttonCancel.TabIndex = 107;
            this.buttonCancel.Tag = "Cancel";
            this.buttonCancel.Text ="Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(439, 149);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Button buttonOK;
        private Label labelMessage;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button buttonCancel;
    }
}
