/*
 * Hosts a UC_ExportRunData created on Load and wires its two callbacks back to this form:
 * FuncOnSenddata forwards a list of strings through the control's own communication object, and
 * OnClose closes and then disposes the form.
 */
using Obvalio.Component.Frm;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ShineBus.Frm
{
    public partial class FrmRunData : FrmBase
    {
        
        /// <summary>
        /// 运行数据导入
        /// </summary>
        public UC_ExportRunData uC_ExportRunData = null;
        public FrmRunData()
        {
            InitializeComponent();

            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += FrmRunData_Load;
        }

        private void FrmRunData_Load(object sender, EventArgs e)
        {
            uC_ExportRunData = new UC_ExportRunData();
            this.Controls.Add(uC_ExportRunData);
            uC_ExportRunData.FuncOnSenddata += new Func<List<string>, bool>(sendHisData);
            uC_ExportRunData.OnClose += OnClose;
            uC_ExportRunData.Dock = DockStyle.Fill;
        }
        private void OnClose()
        {
            this.Close();
            this.Dispose();
        }
        /// <summary>
        /// 这是运行数据的发送与接受
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool sendHisData(List<string> arg)
        {
            // This returns true whether or not a communication object is present, so the result
            // does not show whether anything was sent.
            if (uC_ExportRunData.communication != null)
            {
                // Send is given the same communication instance as both its target and its first
                // argument, along with the list unchanged.
                uC_ExportRunData.communication.Send(uC_ExportRunData.communication, arg);
                return true;
            }
            else
                return true;
            
        }
    }
}
