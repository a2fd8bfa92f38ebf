/*
 * Builds one titled, data-bound editor for a property of an object. Create puts a title label at
 * the left, picks a content control by the CtrlType and binds it to the property, places it just
 * after the title, and can add a gray range line under both. The width, height and flag fields are
 * read while Create sizes things, so they must be set before it is called; Create then sets the
 * control's own Size and gives back the content control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obvalio.Core.Base;
using Obvalio.Core.DataModel;

namespace Obvalio.Component.Controls
{
    /// <summary>
    /// One parameter of HelperUCBinding's panel: a title of TitleWidth, then the control its
    /// [UIHelp] names, bound to the property, and with IsShowValueRange a line with the range under it.
    /// </summary>
    public class UIComp : Control
    {
        public Label lab_Title;
        public Label lab_Remark;
        public Control ctl_Content;
        public UIHelpAttribute uIHelpAttribute = null;
        /// <summary>
        /// While null, Create sets no tooltips at all.
        /// </summary>
        public ToolTip ToolTiplist = null;
        /// <summary>
        /// Both the title's width and the x at which the content control starts.
        /// </summary>
        public int TitleWidth = 64;
        public int CtrlWidth = 64;
        public int CtrlHeight = 26;
        public int UIWidth = 128;
        /// <summary>
        /// The final height; Create replaces it with CtrlHeight * 2 when the range line is shown,
        /// 52 with the defaults.
        /// </summary>
        public int UIHeight = 26;
        public bool IsShowValueRange = false;

        /// <summary>
        /// Builds the title and the control for the property name of bindobj and gives the control.
        /// A type other than the attribute's own (the panel's read-only form) gives a read-only text box.
        /// </summary>
        public object Create(UIHelpAttribute uih, string name, string title, CtrlType controltype, object bindobj)
        {
            // With the default UIHeight of 26 the title is 23 high.
            lab_Title = new Label { Name = "lab_" + name, Text = title, AutoEllipsis = true, TextAlign = ContentAlignment.MiddleLeft, Size = new Size(TitleWidth, UIHeight - 3) };
            Controls.Add(lab_Title);
            // Null when bindobj has no public property of that name; only the enum check of the
            // combo case reads it.
            Type type = bindobj.GetType().GetProperty(name)?.PropertyType;
            switch (controltype)
            {
                case CtrlType.ChkBox:
                    ctl_Content = new SwitchLabel(true) { Name = "slab_" + name, AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
                    // With OnPropertyChanged each change is written to bindobj at once, not when
                    // the control loses focus.
                    ctl_Content.DataBindings.Add("IsTrue", bindobj, name, true, DataSourceUpdateMode.OnPropertyChanged);
                    break;
                case CtrlType.CheckBox:
                    ctl_Content = new CheckBox { Name = "cb_" + name };
                    ctl_Content.DataBindings.Add("Checked", bindobj, name, true, DataSourceUpdateMode.OnPropertyChanged);
                    break;
                case CtrlType.Cobox:
                    ComboBox combo = new ComboBox { Name = "combo_" + name, DropDownStyle = ComboBoxStyle.DropDownList };
                    // Only an enum property gets items, all values of its enum; for any other type
                    // the shown code leaves the list empty.
                    if (type != null && type.IsEnum)
                        combo.DataSource = Enum.GetValues(type);
                    ctl_Content = combo;
                    ctl_Content.DataBindings.Add("SelectedItem", bindobj, name, true, DataSourceUpdateMode.OnPropertyChanged);
                    break;
                case CtrlType.Txt:
                case CtrlType.TxtV:
                    // Read-only when the type asked for differs from the attribute's own ctrlType,
                    // e.g. TxtV asked for a property whose attribute says Txt.
                    TextBox txt = new TextBox { Name = "txt_" + name, ReadOnly = controltype != uih.ctrlType };
                    ctl_Content = txt;
                    ctl_Content.DataBindings.Add("Text", bindobj, name, true, DataSourceUpdateMode.OnPropertyChanged);
                    // The range tip is set only when both bounds differ from the float extremes,
                    // i.e. both were given.
                    if (ToolTiplist != null && uih.Max != float.MaxValue && uih.Min != float.MinValue)
                        ToolTiplist.SetToolTip(txt, $"Value Range:{uih.Min}To{uih.Max},Default:{uih.DefValue}");
                    break;
                case CtrlType.DateTimePicker:
                    ctl_Content = new DateTimePicker { Name = "dtp_" + name, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss" };
                    ctl_Content.DataBindings.Add("Value", bindobj, name, true, DataSourceUpdateMode.OnPropertyChanged);
                    break;
                default:
                    ctl_Content = new Label { Name = "tlab_" + name, TextAlign = ContentAlignment.MiddleLeft };
                    ctl_Content.DataBindings.Add("Text", bindobj, name, true, DataSourceUpdateMode.OnPropertyChanged);
                    break;
            }
            // The content follows the title directly; with the defaults its bounds are (64, 0, 64,
            // 24).
            ctl_Content.Bounds = new Rectangle(TitleWidth, 0, CtrlWidth, CtrlHeight - 2);
            // A ToolTip holds one text per control, so on a text box these Tips replace the range
            // tip set above.
            if (ToolTiplist != null && uih.Tips != null)
                ToolTiplist.SetToolTip(ctl_Content, uih.Tips);
            Controls.Add(ctl_Content);
            if (IsShowValueRange && uih.Max != float.MaxValue && uih.Min != float.MinValue)
            {
                // With the defaults the line sits at y 26, 128 wide and 26 high, under both title
                // and content.
                lab_Remark = new Label { Name = "lab_Remark_" + name, Text = $"{uih.Remark}Rang: {uih.Min} - {uih.Max}", ForeColor = Color.Gray, TextAlign = ContentAlignment.TopRight, Bounds = new Rectangle(0, CtrlHeight, UIWidth, CtrlHeight) };
                Controls.Add(lab_Remark);
                UIHeight = CtrlHeight * 2;
            }
            // Set last so that it takes the doubled height when the range line was added.
            Size = new Size(UIWidth, UIHeight);
            return ctl_Content;
        }
    }
}
