// Stand-in for the message display of the outside helper library DuiHelpers (not available).
// The text goes into the log; while a window of the program is open it is also shown in a
// message box on that window's thread, so a worker thread that reports is not held up.
using System;
using System.Windows.Forms;

namespace DuiHelpers
{
    public static class DuiHelperMessage
    {
        public static void DisplayMessage(string text)
        {
            DuiHelperLog.WriteLog(text, LogType.Info);
            Show(text, MessageBoxIcon.Information);
        }

        public static void DisplayException(Exception ex)
        {
            DuiHelperLog.WriteErrorLog(ex, LogType.Exception);
            Show(ex.Message, MessageBoxIcon.Error);
        }

        private static void Show(string text, MessageBoxIcon icon)
        {
            Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (owner != null && owner.IsHandleCreated)
                owner.BeginInvoke(new Action(() => MessageBox.Show(owner, text, owner.Text, MessageBoxButtons.OK, icon)));
        }
    }
}
