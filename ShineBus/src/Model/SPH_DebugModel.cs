/*
 * Holds debug and fault readouts as string properties that start at "0". Each property carries
 * UIHelpAttribute metadata giving a screen group, a caption, a control type and several numeric
 * arguments. A lazily created static instance serves as the fallback model: DataModel hands it out
 * while nothing is assigned, and it replaces null when null is assigned. The fields are plain
 * auto-properties, so changing one raises no notification from this class; only assigning
 * DataModel raises one.
 */
using DuiHelpers.MVVM;
using ShineBus.WinHelper;
using Obvalio.Core.DataModel;

namespace ShineBus.Model
{
    /// <summary>
    /// Debug and fault values shown through labelled fields. The DataModel getter below returns the
    /// shared Default instance until another model is assigned.
    /// </summary>
    public class SPH_DebugModel : ViewModelBase
    {
        /// <summary>
        /// Every field keeps its initializer, so a new instance shows "0" in all twenty-eight
        /// fields.
        /// </summary>
        public SPH_DebugModel()
        {
        }
        
        /// <summary>
        /// The first read creates the instance and keeps it in sPH_DebugModel. If null is assigned,
        /// the next read builds a fresh instance whose fields are all "0".
        /// </summary>
        public static SPH_DebugModel Default
        {
            get
            {
                if (sPH_DebugModel == null)
                {
                    sPH_DebugModel = new SPH_DebugModel();
                }
                return sPH_DebugModel;
            }
            set
            {
                sPH_DebugModel = value;
            }
        }

        public override object DataModel
        {
            get
            {
                // The getter returns _DataModel, or Default while nothing has been assigned.
                return _DataModel ?? Default;
            }
            // Null is swapped for Default before storing, so after any assignment _DataModel
            // refers to a real instance. A non-null value that is not an SPH_DebugModel fails the
            // cast with InvalidCastException before anything is stored. After Set, one
            // notification is raised under the name ReadOnlyVar0.
            set
            {
                if (value == null)
                {
                    value = Default;
                }
                Set(ref _DataModel, (SPH_DebugModel)value);
                RaisePropertyChanged("ReadOnlyVar0");
            }
        }
        /// <summary>
        /// A direct write to this public field skips the setter's null replacement and its
        /// notification.
        /// </summary>
        public SPH_DebugModel _DataModel = null;

        /// <summary>
        /// All instances share this store for Default. It is null until Default is first read or
        /// assigned.
        /// </summary>
        private static SPH_DebugModel sPH_DebugModel;

        /// <summary>
        /// The six read-only values use Label controls and a final argument of 4. Their argument
        /// runs from 1220 to 1225 in steps of one, and the argument after it alternates 0 and 1
        /// from field to field.
        /// </summary>
        [UIHelpAttribute("调试数据显示界面", "ReadOnlyVar0 ", 1000, 0, 0, null, CtrlType.Label, 1220, 0, 4)]
        public string ReadOnlyVar0 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadOnlyVar1 ", 1000, 0, 0, null, CtrlType.Label, 1221, 1, 4)]
        public string ReadOnlyVar1 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadOnlyVar2 ", 1000, 0, 0, null, CtrlType.Label, 1222, 0, 4)]
        public string ReadOnlyVar2 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadOnlyVar3 ", 1000, 0, 0, null, CtrlType.Label, 1223, 1, 4)]
        public string ReadOnlyVar3 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadOnlyVar4 ", 1000, 0, 0, null, CtrlType.Label, 1224, 0, 4)]
        public string ReadOnlyVar4 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadOnlyVar5 ", 1000, 0, 0, null, CtrlType.Label, 1225, 1, 4)]
        public string ReadOnlyVar5 { get; set; } = "0";


        
        /// <summary>
        /// The six editable values reuse 1220 to 1225 and the same 0/1 alternation but use TextBox
        /// controls and a final argument of 3. Each ReadWriteVarN therefore shares those two
        /// arguments with ReadOnlyVarN.
        /// </summary>
        [UIHelpAttribute("调试数据显示界面", "ReadWriteVar0 ", 1000, 0, 0, null, CtrlType.TextBox, 1220, 0, 3)]
        public string ReadWriteVar0 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadWriteVar1 ", 1000, 0, 0, null, CtrlType.TextBox, 1221, 1, 3)]
        public string ReadWriteVar1 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadWriteVar2 ", 1000, 0, 0, null, CtrlType.TextBox, 1222, 0, 3)]
        public string ReadWriteVar2 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadWriteVar3 ", 1000, 0, 0, null, CtrlType.TextBox, 1223, 1, 3)]
        public string ReadWriteVar3 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadWriteVar4 ", 1000, 0, 0, null, CtrlType.TextBox, 1224, 0, 3)]
        public string ReadWriteVar4 { get; set; } = "0";

        [UIHelpAttribute("调试数据显示界面", "ReadWriteVar5 ", 1000, 0, 0, null, CtrlType.TextBox, 1225, 1, 3)]
        public string ReadWriteVar5 { get; set; } = "0";
        //------------------------------------------------------------------------
        [UIHelpAttribute("故障数据显示界面", "warnByte0 ", 1000, 0, 0, null, CtrlType.Label, 1001, 0, 4)]
        public string warnByte0 { get; set; } = "0";

        /// <summary>
        /// The sixteen fault fields sit in their own group and pair up on one value. For example,
        /// warnByte0 and warnByte1 both carry 1001, and warnByte14 and warnByte15 carry 1008. The
        /// two fields of a pair differ only in the 0/1 argument that follows.
        /// </summary>
        [UIHelpAttribute("故障数据显示界面", "warnByte1 ", 1000, 0, 0, null, CtrlType.Label, 1001, 1, 4)]
        public string warnByte1 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte2 ", 1000, 0, 0, null, CtrlType.Label, 1002, 0, 4)]
        public string warnByte2 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte3 ", 1000, 0, 0, null, CtrlType.Label, 1002, 1, 4)]
        public string warnByte3 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte4 ", 1000, 0, 0, null, CtrlType.Label, 1003, 0, 4)]
        public string warnByte4 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte5 ", 1000, 0, 0, null, CtrlType.Label, 1003, 1, 4)]
        public string warnByte5 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte6 ", 1000, 0, 0, null, CtrlType.Label, 1004, 0, 4)]
        public string warnByte6 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte7 ", 1000, 0, 0, null, CtrlType.Label, 1004, 1, 4)]
        public string warnByte7 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte8 ", 1000, 0, 0, null, CtrlType.Label, 1005, 0, 4)]
        public string warnByte8 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte9 ", 1000, 0, 0, null, CtrlType.Label, 1005, 1, 4)]
        public string warnByte9 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte10 ", 1000, 0, 0, null, CtrlType.Label, 1006, 0, 4)]
        public string warnByte10 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte11 ", 1000, 0, 0, null, CtrlType.Label, 1006, 1, 4)]
        public string warnByte11 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte12 ", 1000, 0, 0, null, CtrlType.Label, 1007, 0, 4)]
        public string warnByte12 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte13 ", 1000, 0, 0, null, CtrlType.Label, 1007, 1, 4)]
        public string warnByte13 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte14 ", 1000, 0, 0, null, CtrlType.Label, 1008, 0, 4)]
        public string warnByte14 { get; set; } = "0";

        [UIHelpAttribute("故障数据显示界面", "warnByte15 ", 1000, 0, 0, null, CtrlType.Label, 1008, 1, 4)]
        public string warnByte15 { get; set; } = "0";
    }
}
