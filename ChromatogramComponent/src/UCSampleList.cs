/*
 * Shows sample IDs in a docked CheckedListBox and turns user actions into events carrying the ID
 * string: checking, selecting, double-clicking and the context-menu Remove command. The owner
 * rebuilds the list with SetSampleList, which mutes the check and selection events while it fills
 * the list. Items are the ID strings themselves, so samples are matched by ID value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ChromatogramComponent
{
    /// <summary>
    /// 叠加显示的样品列表：勾选决定样品是否显示，单击选中样品，双击单独显示，右键菜单移除
    /// </summary>
    public class UCSampleList : UserControl
    {
        public delegate void DgtSampleSelected(string sampleId);
        public delegate void DgtSampleChecked(string sampleId, bool checkedFlg);
        public delegate void DgtSampleDoubleClick(string sampleId);
        public delegate void DgtSampleRemove(string sampleId);

        public event DgtSampleSelected EvtSampleSelected;
        public event DgtSampleChecked EvtSampleChecked;
        public event DgtSampleDoubleClick EvtSampleDoubleClick;
        public event DgtSampleRemove EvtSampleRemove;

        private CheckedListBox clbSample = new CheckedListBox();
        private UILanguage language = new UILanguage("UCSampleList");
        /// <summary>
        /// False while SetSampleList refills the list, so checks and selections made by code raise
        /// no events.
        /// </summary>
        private bool evtRunnable = true;

        public UCSampleList()
        {
            ToolStripMenuItem removeItem = new ToolStripMenuItem(language.GetString("移除"));
            removeItem.Click += (s, e) =>
            {
                // Acts on the selected item and only raises the event; the list itself is left for
                // the owner to rebuild.
                if (clbSample.SelectedItem != null && EvtSampleRemove != null)
                    EvtSampleRemove(clbSample.SelectedItem.ToString());
            };
            clbSample.ContextMenuStrip = new ContextMenuStrip();
            clbSample.ContextMenuStrip.Items.Add(removeItem);
            clbSample.Dock = DockStyle.Fill;
            // With CheckOnClick, a single click both selects an item and toggles its check.
            clbSample.CheckOnClick = true;
            // ItemCheck fires before the state changes, so NewValue is the state being set, not
            // CheckedItems.
            clbSample.ItemCheck += (s, e) =>
            {
                if (evtRunnable && EvtSampleChecked != null)
                    EvtSampleChecked(clbSample.Items[e.Index].ToString(), e.NewValue == CheckState.Checked);
            };
            clbSample.SelectedIndexChanged += (s, e) =>
            {
                if (evtRunnable && clbSample.SelectedItem != null && EvtSampleSelected != null)
                    EvtSampleSelected(clbSample.SelectedItem.ToString());
            };
            clbSample.MouseDoubleClick += (s, e) =>
            {
                // Not gated by evtRunnable, since this event only comes from a user double-click.
                if (clbSample.SelectedItem != null && EvtSampleDoubleClick != null)
                    EvtSampleDoubleClick(clbSample.SelectedItem.ToString());
            };
            Controls.Add(clbSample);
        }

        /// <summary>
        /// 取得勾选（显示）的样品ID
        /// </summary>
        public List<string> GetCheckedSampleIdList()
        {
            List<string> result = new List<string>();
            foreach (object item in clbSample.CheckedItems)
                result.Add(item.ToString());
            return result;
        }

        /// <summary>
        /// 设置样品列表（勾选状态取样品的Enable），并选中当前样品
        /// </summary>
        public void SetSampleList(List<Sample> sampleList, Sample current)
        {
            // Adding items with a check state and setting the selection would otherwise raise
            // EvtSampleChecked and EvtSampleSelected.
            evtRunnable = false;
            clbSample.Items.Clear();
            sampleList.ForEach(spl => clbSample.Items.Add(spl.Id, spl.Enable));
            if (current != null)
                clbSample.SelectedItem = current.Id;
            // Sizes the control to fit every item plus a small border; an empty list still takes
            // one row's height.
            Height = clbSample.ItemHeight * Math.Max(clbSample.Items.Count, 1) + 8;
            evtRunnable = true;
        }

        /// <summary>
        /// 选中指定样品
        /// </summary>
        public void SetSelectedSample(string sampleId)
        {
            // Events are not muted here, so a selection change raises EvtSampleSelected.
            clbSample.SelectedItem = sampleId;
        }
    }
}
