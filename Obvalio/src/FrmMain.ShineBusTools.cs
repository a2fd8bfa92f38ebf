using Obvalio.Core;
using ShineBus.Frm;
using ShineBus.UI;
using System;
using System.Windows.Forms;

namespace Obvalio
{
    /// <summary>
    /// The serial device's tools in the system menu: the firmware update page (UC_UpdateProcess, in a
    /// tab) and the dialogs titled as the forms are: the chip's data and curves (FrmIPMOS), the
    /// history records (FrmRunData), the debug assistant (FrmSendSpecialData) and the J-Flash batch
    /// (FrmDebugData).
    /// </summary>
    public partial class FrmMain
    {
        public void AddShineBusTools()
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)menuStrip.Items["MainMenu_Menu"];
            string update = typeof(UC_UpdateProcess).FullName;
            ToolStripItem item = menu.DropDownItems.Add(PubLangSer.Lang(Langs.U更新));
            item.Tag = update;
            item.Click += (sender, e) =>
            {
                bool created = tabViews.TabPages[update] == null;
                TabPage page = (TabPage)OnShowMenu(update, update, true);
                if (created)
                {
                    page.Text = item.Text;
                    // The baud rate of the settings, which Update reopens the port at.
                    ((UC_UpdateProcess)page.Controls[0]).StopRecordFile();
                }
            };
            // The main window has nothing to refresh when the chip's data has been read.
            AddDialog(menu, "IPMOS", () => new FrmIPMOS(SerialDevice) { OnActionReadDataMessage = () => { } });
            AddDialog(menu, "历史设备信息", () => new FrmRunData());
            AddDialog(menu, "调试助手", () => new FrmSendSpecialData(SerialDevice));
            AddDialog(menu, "FrmDebugData", () => new FrmDebugData(SerialDevice));
        }

        private static void AddDialog(ToolStripMenuItem menu, string title, Func<Form> create)
        {
            menu.DropDownItems.Add(title).Click += (sender, e) =>
            {
                using (Form form = create())
                {
                    form.ShowDialog();
                }
            };
        }
    }
}
