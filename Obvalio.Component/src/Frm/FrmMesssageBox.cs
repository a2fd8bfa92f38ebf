using System.Drawing;
using System.Windows.Forms;

namespace Obvalio.Component.Frm
{
    /// <summary>
    /// 提示框: a message with OK, and with Cancel when the caller asks a question.
    /// </summary>
    public class FrmMesssageBox : FrmBase
    {
        public FrmMesssageBox(string text, bool showCancel)
        {
            Text = PubText("提示", "Tips");
            ClientSize = new Size(360, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Padding = new Padding(10) });
            AddOkCancel(showCancel);
        }

        /// <summary>
        /// Shows the message and waits; true when OK is pressed.
        /// </summary>
        public static bool ShowMsgBox(string text, bool showCancel)
        {
            using (FrmMesssageBox frm = new FrmMesssageBox(text, showCancel))
                return frm.ShowDialog() == DialogResult.OK;
        }
    }
}
