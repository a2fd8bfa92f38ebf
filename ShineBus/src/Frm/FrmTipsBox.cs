using System.Drawing;
using System.Windows.Forms;

namespace ShineBus.Frm
{
    /// <summary>
    /// A short tip HelperWin.ShowMessage shows over a screen: a small borderless window with the
    /// text, on top, without a taskbar entry and without taking the focus. HelperWin places it,
    /// counts it down in Tag and closes it.
    /// </summary>
    public class FrmTipsBox : Form
    {
        public FrmTipsBox(string msg)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.FromArgb(64, 64, 64);
            Padding = new Padding(12, 8, 12, 8);
            Label label = new Label
            {
                Text = msg,
                AutoSize = true,
                ForeColor = Color.White,
                Font = new Font("微软雅黑", 10F),
                Location = new Point(12, 8)
            };
            Controls.Add(label);
            Size preferred = label.GetPreferredSize(Size.Empty);
            ClientSize = new Size(preferred.Width + 24, preferred.Height + 16);
        }

        protected override bool ShowWithoutActivation => true;
    }
}
