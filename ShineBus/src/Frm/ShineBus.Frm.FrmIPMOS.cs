/*
 * Shows a UC_IPMOS that fills the form and is built on Load from the device given to the
 * constructor, then passes the control's read-data notification on to whoever assigned
 * OnActionReadDataMessage.
 */
using Obvalio.Component.Frm;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.Windows.Forms;

namespace ShineBus.Frm
{
    /// <summary>
    /// IPMOS
    /// </summary>
    public partial class FrmIPMOS : FrmBase
    {
        /// <summary>
        /// Action 读取数据
        /// </summary>
        public Action OnActionReadDataMessage = null;
        /// <summary>
        /// device 主
        /// </summary>
        private Device Device = null;
        private UC_IPMOS uC_IPMOS = null;

        public FrmIPMOS(Device device)
        {
            this.InitializeComponent();

            this.Device = device;

            this.Load += this.FrmIPMOS_Load;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private void FrmIPMOS_Load(object sender, EventArgs e)
        {
            uC_IPMOS = new UC_IPMOS(this.Device);
            uC_IPMOS.OnReadDataMessage += OnReadDataMessage;
            uC_IPMOS.Dock = DockStyle.Fill;
            this.Controls.Add(uC_IPMOS);
        }

        private void OnReadDataMessage()
        {
            // This has no null check, so OnActionReadDataMessage must be assigned before the
            // control raises its event.
            OnActionReadDataMessage.Invoke();
        }
    }
}
