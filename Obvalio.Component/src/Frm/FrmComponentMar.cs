/*
 * Shows the module's component names in a grid and lets three buttons act on them through
 * HelperComponent.Single. After each button, and once at start, the grid is bound again to a new
 * list made from ComponentNameList, so it shows the names as they stand after a merge or split.
 * Only the Ratio column can be edited in the grid.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Obvalio.Component.Chromatogram;
using Obvalio.Core.DataModel;

namespace Obvalio.Component.Frm
{
    /// <summary>
    /// 组分名及浓度管理: the component names of the module (HelperComponent); selected names are
    /// merged into one "A+B" name or a merged name split again, the shares are edited in Ratio
    /// ("1:2"), and Save writes the names file.
    /// </summary>
    public class FrmComponentMar : FrmBase
    {
        /// <summary>
        /// Without generated columns only the Name and Ratio columns appear; full-row selection
        /// gives SelectedRows for the merge.
        /// </summary>
        private readonly DataGridView dgv_Names = new DataGridView
        {
            Dock = DockStyle.Fill,
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect
        };

        public FrmComponentMar()
        {
            Text = PubText("组分名及浓度管理", "Component names");
            ClientSize = new Size(420, 480);
            dgv_Names.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = PubText("组分名", "Name"), DataPropertyName = "Name", ReadOnly = true });
            dgv_Names.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = PubText("分配比例", "Ratio"), DataPropertyName = "Ratio" });
            Controls.Add(dgv_Names);
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            // The rows are sorted by index so the names reach the merge in the order shown,
            // whatever order they were selected in.
            bar.Controls.Add(Button(PubText("合并", "Merge"), () =>
                HelperComponent.Single.ConcatComponentNames(dgv_Names.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => (ComponentName)r.DataBoundItem).ToList())));
            bar.Controls.Add(Button(PubText("拆分", "Split"), () =>
            {
                // With no current row, as in an empty grid, Split does nothing, but the grid is
                // still bound again.
                if (dgv_Names.CurrentRow != null)
                    HelperComponent.Single.SplitComponentNames((ComponentName)dgv_Names.CurrentRow.DataBoundItem);
            }));
            bar.Controls.Add(Button(PubText("保存", "Save"), () => HelperComponent.Single.SaveComponentNameToFile()));
            Controls.Add(bar);
            ShowNames();
        }

        private Button Button(string text, System.Action action)
        {
            Button btn = new Button { Text = text, AutoSize = true };
            btn.Click += (s, e) =>
            {
                // Commits a Ratio cell still being edited, so that the action, e.g. Save, sees the
                // typed value.
                dgv_Names.EndEdit();
                action();
                ShowNames();
            };
            return btn;
        }

        private void ShowNames()
        {
            // Clearing first makes the grid drop its old rows before the new list is bound.
            dgv_Names.DataSource = null;
            dgv_Names.DataSource = HelperComponent.Single.ComponentNameList.ToList();
        }
    }
}
