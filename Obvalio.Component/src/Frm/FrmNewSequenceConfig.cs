/*
 * Opens a property grid on a new SequenceConfigItem with defaults filled in. On OK the form closes
 * only when HelperDAL.AddSequenceConfig accepts the item; otherwise it stays open with the values
 * as entered.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obvalio.Component.Cls;
using Obvalio.Core.DataModel;

namespace Obvalio.Component.Frm
{
    /// <summary>
    /// 新建序列配置: the fields of a new item of a set; OK adds it at the end of the set.
    /// </summary>
    public class FrmNewSequenceConfig : FrmBase
    {
        private readonly SequenceConfigItem item;

        public FrmNewSequenceConfig(int sequeConfigID, string configListName)
        {
            Text = configListName;
            ClientSize = new Size(380, 460);
            // The default name is the list name and the count plus one: "Mix" with 3 entries in
            // ls_SequenceConfigItems gives "Mix4".
            item = new SequenceConfigItem
            {
                SequeConfigID = sequeConfigID,
                Name = $"{configListName}{HelperDAL.ls_SequenceConfigItems.Count + 1}",
                Counts = 1,
                InTime = DateTime.Now
            };
            Controls.Add(new PropertyGrid { SelectedObject = item, Dock = DockStyle.Fill, ToolbarVisible = false });
            AddOkCancel();
            FormClosing += (s, e) =>
            {
                // Cancel closes without saving; a failed add keeps the form open.
                if (DialogResult == DialogResult.OK && !HelperDAL.AddSequenceConfig(item))
                    e.Cancel = true;
            };
        }
    }
}
