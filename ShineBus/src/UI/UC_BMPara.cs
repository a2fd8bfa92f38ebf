/*
 * Shows one BM's parameters: on Load it binds the model's properties into generated input controls
 * inside pl_BM through HelperUCBinding.
 */
using ShineBus.Model;
using ShineBus.WinHelper;
using System;

namespace ShineBus.UI
{
    public partial class UC_BMPara : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Model this panel binds to; InitialBM also reads its properties to build register
        /// entries.
        /// </summary>
        public VM_BMModel2 bM;

        /// <summary>
        /// Caption UC_BDCPara uses for the surrounding GroupBox.
        /// </summary>
        public string groupName = "";

        public HelperUCBinding hub_state = new HelperUCBinding();
        public UC_BMPara(VM_BMModel2 bMModel)
        {
            InitializeComponent();
            bM = bMModel;
            Load += UC_BMPara_Load;
        }

        private void UC_BMPara_Load(object sender, EventArgs e)
        {
            InitialUi();
        }

        public void InitialUi()
        {
            try
            { 
                // Layout for the generated fields: 180-wide titles, 150-wide inputs, one column,
                // 330 overall.
                hub_state.TitleWidth = 180;
                hub_state.CtrlWidth = 150;
                hub_state.CtrlMaxCols = 1;
                hub_state.UIWidth = 330;
                // Creates a default model only when none was passed to the constructor, so the
                // panel binds to the caller's model when one is given.
                bM = bM ?? new VM_BMModel2();
                pl_BM.Dock = System.Windows.Forms.DockStyle.Fill;
                hub_state.CreateInputTypeUIBind(pl_BM, false, bM, System.Drawing.ContentAlignment.MiddleLeft, 1);
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }


        }
    }
}
