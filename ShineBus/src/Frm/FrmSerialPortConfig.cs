/*
 * Dialog that collects a period and a device address, with the address box starting from
 * CommonHelper.Address. OK passes both values to OnChangeConfig when neither box is empty.
 * Otherwise it shows the tip and clears both boxes. Cancel only sets DialogResult.
 */
using Obvalio.Component.Frm;
using ShineBus.Model;
using System;


namespace ShineBus.Frm
{
    public partial class FrmSerialPortConfig : FrmBase
    {
        public Action<string, string> OnChangeConfig;

        public FrmSerialPortConfig()
            : base()
        {
            InitializeComponent();
            this.textBox_Add.Text = CommonHelper.Address;
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.textBoxPeriod.Text) && !string.IsNullOrEmpty(this.textBox_Add.Text))
                {
                    // Any length other than two gets a leading zero: "5" becomes "05", "12" stays
                    // as it is, and "123" becomes "0123".
                    var n1 = Convert.ToString(this.textBox_Add.Text).Length == 2 ? Convert.ToString(this.textBox_Add.Text) : "0" + Convert.ToString(this.textBox_Add.Text);
                    this.lb_tip.Visible = false;
                    // OnChangeConfig must be assigned before OK is clicked; when it is null, the
                    // exception is caught below and logged.
                    this.OnChangeConfig.Invoke(this.textBoxPeriod.Text,n1);
                }
                else
                {
                    this.lb_tip.Visible = true;
                    this.lb_tip.Text = "输入有误!,请重新输入!";
                    this.textBoxPeriod.Text = "";
                    this.textBox_Add.Text = "";
                }
               
            }
            catch (Exception ex)
            {

                DuiHelpers.DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.LOG);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
