using System.Drawing;
using System.Windows.Forms;

namespace Obvalio.Component.Frm
{
    /// <summary>
    /// 窗体基类: the base of the program's dialogs and tool windows.
    /// </summary>
    public class FrmBase : Form
    {
        public FrmBase()
        {
            Font = new Font("微软雅黑", 9F);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// An OK and a Cancel button at the foot of the form; OK is the accept button.
        /// </summary>
        protected FlowLayoutPanel AddOkCancel(bool showCancel = true)
        {
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // 30 high: Mono draws no Chinese text on a button of the default 23.
            Button cancel = new Button { Text = PubText("取消", "Cancel"), DialogResult = DialogResult.Cancel, Visible = showCancel, Height = 30 };
            Button ok = new Button { Text = PubText("确定", "OK"), DialogResult = DialogResult.OK, Height = 30 };
            bar.Controls.Add(cancel);
            bar.Controls.Add(ok);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = showCancel ? cancel : ok;
            return bar;
        }

        protected static string PubText(string cn, string en)
        {
            return Obvalio.Core.PubLangSer.Language == "EN" ? en : cn;
        }
    }
}
