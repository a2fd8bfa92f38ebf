/*
 * Lists five peak fields as check boxes, all ticked at first, and on closing turns the ticked
 * positions into field names in PeakListStr.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Obvalio.Core;

namespace Obvalio.Component.Frm
{
    /// <summary>
    /// 导出选择项: which peak fields the export writes beside the peak name.
    /// </summary>
    public class FrmPeakListExportToExel : FrmBase
    {
        /// <summary>
        /// Fields and Titles are paired by index: row i shows Titles[i] and yields Fields[i], so
        /// both must change together.
        /// </summary>
        private static readonly string[] Fields = { "Concentration", "Height", "AreaNet", "TopTime", "CalibrationFormula" };
        private static readonly Langs[] Titles = { Langs.Concentration, Langs.PeakHeight, Langs.AreaNetOfResult, Langs.PeakTime, Langs.CalibrationFormula };
        private readonly CheckedListBox clb_Fields = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        /// <summary>
        /// The fields ticked, after OK.
        /// </summary>
        public List<string> PeakListStr = new List<string>();

        public FrmPeakListExportToExel()
        {
            Text = PubText("导出选择项", "Export");
            ClientSize = new Size(260, 220);
            foreach (Langs title in Titles)
                clb_Fields.Items.Add(PubLangSer.Lang(title), true);
            Controls.Add(clb_Fields);
            AddOkCancel();
            // Runs on any close, Cancel included; unticking only Height gives Concentration,
            // AreaNet, TopTime, CalibrationFormula.
            FormClosing += (s, e) => PeakListStr = clb_Fields.CheckedIndices.Cast<int>().Select(i => Fields[i]).ToList();
        }
    }
}
