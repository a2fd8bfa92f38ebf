using ShineBus.Model;
using ShineBus.WinHelper;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ShineBus.UI
{
    /// <summary>
    /// The AC box of the SYN page: a caption and a value label for each AC reading of
    /// VM_OutGridPara; each value label's Tag is the reading's Tips, by which UC_SYNInfo writes
    /// the decoded value into it.
    /// </summary>
    public class uCSYMChild : UserControl
    {
        public uCSYMChild() : this("AC信息")
        {
        }

        protected uCSYMChild(string group)
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            foreach (PropertyInfo p in typeof(VM_OutGridPara).GetProperties())
            {
                UIHelpAttribute attr = p.GetCustomAttribute<UIHelpAttribute>();
                if (attr == null || attr.group != group) continue;
                int row = table.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
                table.Controls.Add(new Label { Name = "lab_" + p.Name, Text = attr.Title + ":", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, row);
                table.Controls.Add(new Label { Name = "tlab_" + p.Name, Tag = attr.Tips, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 1, row);
            }
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.RowCount = table.RowStyles.Count;
            Controls.Add(table);
        }
    }

    /// <summary>
    /// The generator box of the SYN page, laid out as the AC box.
    /// </summary>
    public class uC_SYMChild2 : uCSYMChild
    {
        public uC_SYMChild2() : base("发电机信息")
        {
        }
    }
}
