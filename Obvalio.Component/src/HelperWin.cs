using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DuiHelpers;
using Obvalio.Core;

namespace Obvalio.Component
{
    /// <summary>
    /// 界面帮助: messages, work on a control's UI thread, grid look and the lists of grid combo
    /// boxes, which come from sections of the settings store (DuiHelperSetting).
    /// </summary>
    public static class HelperWin
    {
        public static void ShowMessage(string msg)
        {
            MessageBox.Show(msg, PubLangSer.Language == "EN" ? "Tips" : "提示");
        }

        /// <summary>
        /// Runs the action on the control's UI thread and waits for it; at once on that thread, or
        /// while the control has no window yet.
        /// </summary>
        public static void UpdateUI(Control control, Action action)
        {
            if (control.IsHandleCreated && control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        public static void UpdateUI(Control control, Action<object> action, object obj)
        {
            UpdateUI(control, () => action(obj));
        }

        /// <summary>
        /// The items of a combo box column: the rows of a settings section, shown by display (by
        /// the column of the language in use when null) and stored by value.
        /// </summary>
        public static void BindingSource(DataGridViewComboBoxColumn col, string section, string display, string value)
        {
            col.DataSource = DuiHelperSetting.GetDataType(section) ?? new List<ModelSetting>();
            col.DisplayMember = display ?? (PubLangSer.Language == "EN" ? "EN" : "CN");
            col.ValueMember = value;
        }

        /// <summary>
        /// The items of a combo box column bound to a number: a section's rows stored by their Key
        /// as a number and shown in the language in use.
        /// </summary>
        public static void BindingSource2(DataGridViewComboBoxColumn col, string section)
        {
            col.DataSource = (DuiHelperSetting.GetDataType(section) ?? new List<ModelSetting>())
                .Select(s => new KeyValuePair<int, string>(int.TryParse(s.Key, out int key) ? key : 0, PubLangSer.Language == "EN" ? s.EN : s.CN))
                .ToList();
            col.DisplayMember = "Value";
            col.ValueMember = "Key";
        }

        public static void DoubleBuffered(DataGridView dgv, bool setting)
        {
            typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dgv, setting, null);
        }

        /// <summary>
        /// A 16×16 image of a filled circle in the colour: a state mark for tree nodes.
        /// </summary>
        public static Image GetBitmapEllipse(Color color)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brush = new SolidBrush(color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillEllipse(brush, 2, 2, 12, 12);
            }
            return bmp;
        }
    }
}
