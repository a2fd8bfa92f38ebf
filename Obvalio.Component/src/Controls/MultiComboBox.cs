using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Obvalio.Component.Controls
{
    /// <summary>
    /// The look of the check boxes of a MultiComboBox.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CheckBoxProperties
    {
        public Color ForeColor { get; set; } = SystemColors.ControlText;
    }

    /// <summary>
    /// One check box of a MultiComboBox's list; Item is the list item it stands for.
    /// </summary>
    public class CheckBoxComboBoxItem : CheckBox
    {
        public CheckBoxComboBoxItem(object item, string text)
        {
            Item = item;
            Text = text;
            AutoSize = true;
        }

        public object Item { get; }
    }

    /// <summary>
    /// 多选下拉框: its list opens as check boxes. A tick is written to the item's ValueMember (a
    /// bool) and raises CheckBoxCheckedChanged with the item's check box as sender; the box's text
    /// lists the ticked items.
    /// </summary>
    public class MultiComboBox : ComboBox
    {
        private readonly ToolStripDropDown popup = new ToolStripDropDown { AutoClose = true };

        public CheckBoxProperties CheckBoxProperties { get; set; } = new CheckBoxProperties();

        public string DisplayMemberSingleItem { get; set; } = "";

        public event EventHandler CheckBoxCheckedChanged;

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            BeginInvoke(new Action(ShowCheckBoxes));
        }

        private void ShowCheckBoxes()
        {
            DroppedDown = false;
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, MinimumSize = new Size(Width, 0) };
            foreach (object item in Items)
            {
                CheckBoxComboBoxItem box = new CheckBoxComboBoxItem(item, GetItemText(item)) { ForeColor = CheckBoxProperties.ForeColor, Checked = IsChecked(item) };
                box.CheckedChanged += (s, e) =>
                {
                    if (!string.IsNullOrEmpty(ValueMember))
                        TypeDescriptor.GetProperties(item)[ValueMember]?.SetValue(item, box.Checked);
                    Text = string.Join(",", Items.Cast<object>().Where(IsChecked).Select(GetItemText));
                    CheckBoxCheckedChanged?.Invoke(box, e);
                };
                panel.Controls.Add(box);
            }
            popup.Items.Clear();
            popup.Items.Add(new ToolStripControlHost(panel) { AutoSize = true });
            popup.Show(this, 0, Height);
        }

        private bool IsChecked(object item)
        {
            return !string.IsNullOrEmpty(ValueMember) && TypeDescriptor.GetProperties(item)[ValueMember]?.GetValue(item) is bool b && b;
        }
    }
}
