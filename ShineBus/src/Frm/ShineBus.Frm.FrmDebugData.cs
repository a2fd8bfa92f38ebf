/*
 * Hosts a UC_ProcessBat that fills the form's panel and, on Load, turns the first table of
 * Config\OutgridPara.xlsx under the program directory into C# source text written to the debug
 * output. The constructor only stores the device and hooks Load, so both the panel control and the
 * spreadsheet read wait until the form is first shown.
 */
using Obvalio.Component.Frm;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.Data;
using System.Windows.Forms;
using static ShineBus.UI.UC_ProcessBat;
using Obvalio.Component.Cls;
using System.Diagnostics;
using Obvalio.Core;

namespace ShineBus.Frm
{
    /// <summary>
    /// 调试数据用
    /// </summary>
    public partial class FrmDebugData : FrmBase
    {
        Device device1 = null;
        UC_DryContactFunction uC_DryContactFunction1 = null;
        public FrmDebugData(Device device)
        {
            this.InitializeComponent();
            device1 = device;
            this.Load += FrmDebugData_Load; ;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private void FrmDebugData_Load(object sender, EventArgs e)
        {
            var ucProcessBat = new UC_ProcessBat();
            ucProcessBat.Dock = DockStyle.Fill;
            this.pl_SPH_Electric.Controls.Add(ucProcessBat);

            string path = Service.ProgramDir + "\\Config\\OutgridPara.xlsx";

            // Only the first table returned is read, and each row needs at least seven columns,
            // since columns 0, 1 and 6 are indexed below.
            DataTable dt = FileExport.ReadFromExcel(path, null)[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Builds an attribute line from columns 0 and 1, and the space after column 1 ends
                // up inside the quoted text; a row holding A and B prints [UIHelp("A", "B ", 1000,
                // 0, 0, UnitType.Kwh, CtrlType.Label)].
                Debug.WriteLine($"[UIHelp(\"{dt.Rows[i][0]}\", \"{dt.Rows[i][1]} \", 1000, 0, 0, UnitType.Kwh, CtrlType.Label)]");
                // Builds a property that wraps the _DataModel field named in column 6, and the
                // doubled braces print as single ones, so a value Pv1 gives public string Pv1 {
                // get { return _DataModel.Pv1; } set { Set(ref _DataModel.Pv1, value); } }.
                // Debug.WriteLine output appears only in builds with DEBUG defined.
                Debug.WriteLine($" public string {dt.Rows[i][6]} {{ get {{ return _DataModel.{dt.Rows[i][6]}; }} set {{ Set(ref _DataModel.{dt.Rows[i][6]}, value); }} }}");
            }
        }
        private class ParaModel
        {
            public string NewParaName { get; set; }
            public string OldParaName { get; set; }
            public string StartAdd { get; set; }
            public string SecMenu { get; set; }
            public string FirstMenu { get; set; }
            public string DataType { get; set; }
            public string En { get; set; }
            public string TW { get; set; }
            public string Ratio { get; set; }
            public string Unit { get; set; }
            public string Range { get; set; }
            public string ParaDataSource { get; set; }
        }
        /// <summary>
        /// 样品用
        /// </summary>
        private class sample
        {
            public string SecMenu { get; set; }
            public string FirstMenu { get; set; }
            public string ParaName { get; set; }
            public string addStart { get; set; }
        }
        /// <summary>
        /// 暂定用
        /// </summary>
        private class temp
        {
            public string Name { get; set; }
            public string Adress { get; set; }         
            public string groupName { get; set; }
            public string unite { get; set; }
            public string ParaName { get; set; }
            public string DataType { get; set; }
            public string ReadType { get; set; }
        }
    }
}
