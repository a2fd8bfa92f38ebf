using ShineBus.Model;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShineBus.UI
{
    /// <summary>
    /// The PM column's header on the BDC page (beside UC_BMPara): the PM's name and its readings
    /// (VM_PMModelcs, one label row each, which UC_BDCInfo fills by the names tlab_/lab_ +
    /// property), and the "BM选择" combo whose page (页1..页4) picks the BM panels UC_BDCPara shows.
    /// </summary>
    public class UC_PMPara : UserControl
    {
        public VM_PMModelcs PMModels = new VM_PMModelcs();
        /// <summary>
        /// The page chosen in "BM选择", 0 to 3.
        /// </summary>
        public Action<int> OnselectChange;

        private readonly Label lab_GroupName = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font("微软雅黑", 10F, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft };

        public UC_PMPara()
        {
            Font = new Font("微软雅黑", 9F);
            Panel pl_PM = new Panel { Dock = DockStyle.Fill, Font = Font };
            Controls.Add(pl_PM);
            Controls.Add(lab_GroupName);
            HelperUCBinding hub_state = new HelperUCBinding { TitleWidth = 120, CtrlWidth = 200, UIWidth = 320, CtrlMaxCols = 3 };
            hub_state.ActionComboChanged = (name, index) =>
            {
                if (name == nameof(VM_PMModelcs.PMModel2)) OnselectChange?.Invoke(index);
            };
            hub_state.CreateInputTypeUIBind(pl_PM, false, PMModels, ContentAlignment.MiddleLeft);
            // Mono squeezes a table's rows into its height instead of scrolling it: the groups
            // keep their heights and the header scrolls.
            pl_PM.AutoScroll = true;
            hub_state.tableLayoutPanel.Dock = DockStyle.Top;
            hub_state.tableLayoutPanel.AutoSize = true;
        }

        /// <summary>
        /// PM1, PM2 or PM3, shown above the readings.
        /// </summary>
        public string GroupName
        {
            get { return lab_GroupName.Text; }
            set { lab_GroupName.Text = value; }
        }
    }
}
