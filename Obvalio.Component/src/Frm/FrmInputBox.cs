using System.Drawing;
using System.Windows.Forms;

namespace Obvalio.Component.Frm
{
    /// <summary>
    /// 输入框: one line of text under a title.
    /// </summary>
    public class FrmInputBox : FrmBase
    {
        private readonly TextBox txt_Value = new TextBox { Dock = DockStyle.Top };

        public FrmInputBox(string title, string defaultValue)
        {
            Text = title;
            ClientSize = new Size(320, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            txt_Value.Text = defaultValue;
            Controls.Add(txt_Value);
            Controls.Add(new Label { Text = title, Dock = DockStyle.Top });
            AddOkCancel();
        }

        /// <summary>
        /// Asks for a value, the box prefilled with the default; on OK value takes the text.
        /// </summary>
        public static bool ShowInputBox(string title, ref string value, object defaultValue)
        {
            using (FrmInputBox frm = new FrmInputBox(title, $"{defaultValue ?? value}"))
            {
                if (frm.ShowDialog() != DialogResult.OK)
                    return false;
                value = frm.txt_Value.Text;
                return true;
            }
        }
    }
}
