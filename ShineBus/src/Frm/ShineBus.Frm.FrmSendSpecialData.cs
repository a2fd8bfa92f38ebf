/*
 * Hosts the designer-placed UC_SpecialCodeManage used for sending commands and keeps the device
 * passed in along with a Downloader built from it. It calls the control's CloseCom once the form
 * has closed.
 */
using Obvalio.Component.Cls;
using Obvalio.Component.Frm;
using Obvalio.Component.UC;
using ShineBus.SerialPortHelper;
using System.Windows.Forms;

namespace ShineBus.Frm
{
    /// <summary>
    /// 发送指令用
    /// </summary>
    public partial class FrmSendSpecialData : FrmBase
    {
        /// <summary>
        /// 升级设备
        /// </summary>
        private Downloader ShinebusDownloader = null;
        /// <summary>
        /// 升级设备
        /// </summary>
        private Device ShineBusDevice = null;
        public FrmSendSpecialData(Device device)
        {
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += this.FrmSendSpecialData_FormClosed;
            this.ShineBusDevice = device;
            // The Downloader is created from the stored device, so ShineBusDevice must be assigned
            // first.
            this.ShinebusDownloader = new Downloader(this.ShineBusDevice);
        }

        private void FrmSendSpecialData_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.uC_SpecialCodeManage1.CloseCom();
        }
    }
}
