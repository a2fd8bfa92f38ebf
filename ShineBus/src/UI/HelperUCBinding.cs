using Obvalio.Core.DataModel;
using ShineBus.WinHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ShineBus.UI
{
    /// <summary>
    /// 帮助,UI和控件绑定 for the ShineBus view models: one UIComp row per property that carries
    /// ShineBus.WinHelper's UIHelp attribute, bound to the view model, in a group box per group
    /// ("gpb_" + group, titled GroupName), the groups one under another in a table. Obvalio.Component
    /// has the same helper for Obvalio.Core.Base's attribute, whose groups are Langs keys.
    /// </summary>
    public class HelperUCBinding
    {
        /// <summary>
        /// Width of each row's title and of its control; a row is TitleWidth + CtrlWidth wide.
        /// </summary>
        public int TitleWidth = 50;
        public int CtrlWidth = 80;
        public int CtrlHeight = 26;
        /// <summary>
        /// Most rows side by side in a group; fewer when the parent is narrower.
        /// </summary>
        public int CtrlMaxCols = 4;
        public int UIWidth = -1;
        public ToolTip ToolTiplist = new ToolTip();
        public TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// Called with each group box once it is in the table, then with the table: the screen
        /// may rearrange them.
        /// </summary>
        public Action<Control> ActionGetControls;
        /// <summary>
        /// A combo box row's new index, with the name of its property.
        /// </summary>
        public Action<string, int> ActionComboChanged;

        private readonly List<Tuple<GroupBox, int, int>> groups = new List<Tuple<GroupBox, int, int>>();
        private int maxCols;
        private Panel parent;

        /// <summary>
        /// 创建UI
        /// </summary>
        /// <param name="parent">父控件</param>
        /// <param name="IsOnlyShow">every row read-only (a label), whatever its CtrlType</param>
        /// <param name="bindobj">数据绑定源对象</param>
        /// <param name="alignment">alignment of the titles</param>
        /// <param name="cols">most rows side by side (0: CtrlMaxCols)</param>
        public void CreateInputTypeUIBind(Panel parent, bool IsOnlyShow, object bindobj, ContentAlignment alignment = ContentAlignment.MiddleLeft, int cols = 0)
        {
            this.parent = parent;
            if (UIWidth == -1) UIWidth = TitleWidth + CtrlWidth;
            maxCols = cols > 0 ? Math.Min(cols, CtrlMaxCols) : CtrlMaxCols;
            tableLayoutPanel = new TableLayoutPanel { ColumnCount = 1, Dock = DockStyle.Fill, AutoScroll = true, Font = parent.Font };
            Dictionary<string, FlowLayoutPanel> flows = new Dictionary<string, FlowLayoutPanel>();
            foreach (PropertyInfo p in bindobj.GetType().GetProperties())
            {
                UIHelpAttribute attr = p.GetCustomAttribute<UIHelpAttribute>();
                if (attr == null) continue;
                string group = attr.group ?? attr.GroupName ?? "";
                if (!flows.TryGetValue(group, out FlowLayoutPanel flow))
                {
                    GroupBox box = new GroupBox { Name = "gpb_" + group, Text = attr.GroupName ?? group, Dock = DockStyle.Fill };
                    flow = new FlowLayoutPanel { Dock = DockStyle.Left, WrapContents = true };
                    box.Controls.Add(flow);
                    flows.Add(group, flow);
                    groups.Add(Tuple.Create(box, 0, 0));
                }
                string title = string.IsNullOrEmpty(attr.Unit) ? attr.Title + ":" : attr.Title + " (" + attr.Unit + "):";
                UIComp uIComp = new UIComp
                {
                    uIHelpAttribute = attr,
                    ToolTiplist = ToolTiplist,
                    contentAlignment = alignment,
                    TitleWidth = TitleWidth,
                    CtrlWidth = CtrlWidth,
                    CtrlHeight = CtrlHeight,
                    UIHeight = CtrlHeight,
                    UIWidth = UIWidth,
                    Size = new Size(TitleWidth + CtrlWidth, CtrlHeight),
                    Margin = new Padding(0, 0, 6, 4),
                    Font = parent.Font
                };
                uIComp.Actio = index => ActionComboChanged?.Invoke(p.Name, index);
                flow.Controls.Add(uIComp);
                uIComp.Create(attr, p.Name, title, IsOnlyShow ? CtrlType.Label : attr.ctrlType, bindobj);
                // Mono's Binding doesn't follow INotifyPropertyChanged: the row reads its value
                // again when the model announces its property.
                if (bindobj is INotifyPropertyChanged notify && uIComp.ctl_Content != null)
                    notify.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == p.Name)
                            foreach (Binding binding in uIComp.ctl_Content.DataBindings)
                                binding.ReadValue();
                    };
                int i = groups.FindIndex(g => g.Item1.Controls[0] == flow);
                groups[i] = Tuple.Create(groups[i].Item1, groups[i].Item2 + 1, Math.Max(groups[i].Item3, uIComp.Height + 4));
            }
            foreach (Tuple<GroupBox, int, int> group in groups)
            {
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, CtrlHeight * 2));
                tableLayoutPanel.Controls.Add(group.Item1, 0, tableLayoutPanel.RowStyles.Count - 1);
            }
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            tableLayoutPanel.RowCount = tableLayoutPanel.RowStyles.Count;
            parent.Controls.Add(tableLayoutPanel);
            ChangeSize();
            parent.SizeChanged += (s, e) => ChangeSize();
            foreach (Tuple<GroupBox, int, int> group in groups)
                ActionGetControls?.Invoke(group.Item1);
            ActionGetControls?.Invoke(tableLayoutPanel);
        }

        /// <summary>
        /// Each group's height and width for as many rows side by side as the parent's width
        /// holds; a group the screen took out of the table keeps the height it was given.
        /// </summary>
        private void ChangeSize()
        {
            int cols = Math.Max(1, Math.Min(maxCols, (parent.ClientSize.Width - 20) / (UIWidth + 6)));
            for (int i = 0; i < groups.Count; i++)
            {
                if (groups[i].Item1.Parent != tableLayoutPanel) continue;
                int rows = (groups[i].Item2 + cols - 1) / cols;
                tableLayoutPanel.RowStyles[i].Height = rows * groups[i].Item3 + 30;
                groups[i].Item1.Controls[0].Width = cols * (UIWidth + 6) + 6;
            }
        }
    }
}
