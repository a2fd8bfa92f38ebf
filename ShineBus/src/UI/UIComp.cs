/*
 * Builds one labeled row for a settings form: an optional title label at the left, a single
 * content control placed at TitleWidth, and gray remark labels stacked below it that grow the
 * row's Height. Create binds the content control's value to a property of a bind object, while
 * combo boxes bind to Tor.Default instead. CreateParaUI lays out the same kinds of control for a
 * SafetyParaModel without that binding, and lets its text boxes write straight into SettingConfig
 * and save it. The public size, alignment, tooltip and attribute fields must be set before either
 * method runs, since both read them while building. Children are created on the first call only;
 * later calls reuse them and just retitle and reposition.
 */
using Obvalio.Core;
using static Obvalio.Core.Service;
using Obvalio.Core.DataModel;
using ShineBus.Model;
using ShineBus.WinHelper;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public partial class UIComp : Control
    {

        /// <summary>
        /// 标题
        /// </summary>
        public Label lab_Title;
        /// <summary>
        /// 右下说明
        /// </summary>
        public Label lab_Remark;

        /// <summary>
        /// Gray line under the content control, filled from TitleRemark by Create; when it exists,
        /// lab_Remark is stacked below it.
        /// </summary>
        public Label lab_TitlRemark;
        /// <summary>
        /// UI
        /// </summary>
        public Control ctl_Content;

        /// <summary>
        /// Receives the combo box's new SelectedIndex; it is invoked without a null check, so it
        /// must be assigned before the user changes a combo built by Create.
        /// </summary>
        public Action<int> Actio;

        /// <summary>
        /// UIHlper属性
        /// </summary>
        public UIHelpAttribute uIHelpAttribute = null;

        /// <summary>
        /// 标题对齐方式
        /// </summary>
        public ContentAlignment contentAlignment = ContentAlignment.MiddleLeft;

        /// <summary>
        /// 提示
        /// </summary>
        public ToolTip ToolTiplist = null;

        /// <summary>
        /// 控件名
        /// </summary>
        public string ControlName = "Label";

        /// <summary>
        /// 标题宽
        /// </summary>
        public int TitleWidth = 64;
        /// <summary>
        /// 设置控件大小
        /// </summary>
        public int CtrlWidth = 64;
        /// <summary>
        /// 设置控件大小
        /// </summary>
        public int UIHeight = 26;
        /// <summary>
        /// 设置控件大小
        /// </summary>
        public int CtrlHeight = 26;
        /// <summary>
        /// UI宽
        /// </summary>
        public int UIWidth = 128;
        /// <summary>
        /// 控件类型
        /// </summary>
        public CtrlType Controltype = CtrlType.None;

        /// <summary>
        /// When true, Create builds the remark area even without RUTInfo and appends the Min to Max
        /// range to the remark text, provided both bounds differ from the float extremes.
        /// </summary>
        public bool IsShowValueRange = false;


        /// <summary>
        /// Only runs the designer setup; every child control is added later by Create or
        /// CreateParaUI.
        /// </summary>
        public UIComp()
        {
            InitializeComponent();

        }


        /// <summary>
        /// 创建控件
        /// </summary>
        /// <param name="uih">属性定义</param>
        /// <param name="name">属性名</param>
        /// <param name="title">显示标题</param>
        /// <param name="controltype">控件类型</param>
        /// <param name="bindobj">绑定对象</param>
        /// <returns></returns>
        public object Create(UIHelpAttribute uih, string name, string title, CtrlType controltype, object bindobj)
        {
            // CheckBox and Button show their title in their own caption, so only the other types
            // get a separate title label; it is built once and retitled on every call.
            if (controltype != CtrlType.CheckBox && controltype != CtrlType.Button)
            {
                if (lab_Title == null)
                {
                    ///名称
                    lab_Title = new Label() { Name = "lab_" + name };//新建对象
                    lab_Title.Font = new Font("微软雅黑", 9);//字体
                    lab_Title.ForeColor = Color.Black;
                    lab_Title.BackColor = Color.Transparent;//背景色
                    // Title height is UIHeight - 3, and AutoEllipsis trims a title that does not
                    // fit in TitleWidth with a trailing ellipsis.
                    lab_Title.Size = new Size(TitleWidth, UIHeight - 3);//大小
                    lab_Title.TextAlign = contentAlignment;//对齐方式
                    lab_Title.AutoEllipsis = true;
                    lab_Title.Left = -1;
                    lab_Title.Top = 0;//位置
                    lab_Title.AutoSize = false;
                    lab_Title.Padding = new System.Windows.Forms.Padding(0);
                    lab_Title.Margin = new System.Windows.Forms.Padding(0);
                    Controls.Add(lab_Title);//添加到当前控件里
                }
                lab_Title.Text = title;//显示名
            }
            // For Label rows the title is narrowed by 50 px unless the row is exactly 428 wide,
            // e.g. TitleWidth 64 gives a 14 px title; lab_Title is always set here because Label
            // is not excluded above.
            if (controltype == CtrlType.Label)//标签控件 长度容易计算隐患
            {
                if (Width != 428)
                {
                    lab_Title.Size = new Size(TitleWidth - 50, UIHeight - 3);//大小
                }
            }



            // The content control and Controltype are set on the first call only; a second call
            // with another type keeps the first control.
            if (ctl_Content == null)
            {
                Controltype = controltype;
                switch (controltype)
                {
                    // None falls through to Label; of the two TextAlign assignments the later
                    // TopLeft is the one that stays.
                    case CtrlType.None:
                    case CtrlType.Label://标签控件 长度容易计算隐患
                        Label tlab = new Label() { Name = "tlab_" + name };//新建对象
                        tlab.Font = new Font("微软雅黑", 9);//字体
                        tlab.AutoSize = false;//字体适应
                        tlab.Size = new Size(CtrlWidth + 80, UIHeight);//大小
                        tlab.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;//对齐方式
                        tlab.TextAlign = ContentAlignment.MiddleLeft;
                        // OnPropertyChanged pushes each change of the control's value to the bound
                        // property at once rather than on validation.
                        tlab.DataBindings.Add("Text", bindobj, name, false, DataSourceUpdateMode.OnPropertyChanged);//绑定属性
                        tlab.TextAlign = ContentAlignment.TopLeft;

                        ctl_Content = tlab;
                        break;
                    // Tag holds this row so handlers given only the TextBox can reach it. The
                    // range tip reads the uIHelpAttribute field and ToolTiplist, not uih, so both
                    // must be set first, and it is shown only when neither bound is left at its
                    // float extreme.
                    case CtrlType.Num://数字输入 文本框
                        TextBox txt = new TextBox() { Name = "txt_" + name };//新建对象
                        txt.AutoSize = false;//字体适应
                        txt.Size = new Size(CtrlWidth, CtrlHeight - 2);//大小
                        txt.Font = new Font(Font.FontFamily, Font.Size);
                        txt.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        txt.DataBindings.Add("Text", bindobj, name, false, DataSourceUpdateMode.OnPropertyChanged);
                        txt.KeyPress += HelperWin.TextBox_OnlyNum_KeyPress;
                        txt.TextChanged += HelperWin.TextBox_CheckValue_TextChanged;
                        txt.Tag = this;
                        ctl_Content = txt;
                        if (uIHelpAttribute.Max != float.MaxValue && uIHelpAttribute.Min != float.MinValue)
                        {
                            // For example, Min 0, Max 100 and DefValue 5 give "Value
                            // Range:0To100,Default:5".
                            ToolTiplist.SetToolTip(txt, string.Format("Value Range:{0}To{1},Default:{2}", uIHelpAttribute.Min, uIHelpAttribute.Max, uIHelpAttribute.DefValue));
                        }
                        break;
                    // Binds the switch's IsTrue property rather than its Text.
                    case CtrlType.SwitchLabel://开关标签
                        SwitchLabel cutd = new SwitchLabel(true) { Name = "slab_" + name };
                        cutd.AutoSize = false;//字体自适应
                        cutd.Size = new Size(CtrlWidth, UIHeight - 2);
                        cutd.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2); ;//补白
                        cutd.Margin = new System.Windows.Forms.Padding(5, 2, 5, 2);//边距
                        cutd.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        cutd.TextAlign = ContentAlignment.MiddleLeft;
                        cutd.DataBindings.Add("IsTrue", bindobj, name, false, DataSourceUpdateMode.OnPropertyChanged);
                        ctl_Content = cutd;
                        break;
                    // Items are the names of the Enabled enum and the shown text binds to a
                    // property of Tor.Default, not bindobj; the property named PMModel2 gets four
                    // page entries instead and no binding. Selection changes go to Actio.
                    case CtrlType.ComboBox:
                        ComboBox combo = new ComboBox() { Name = "combo_" + name };
                        combo.AutoSize = false;//字体适应
                        combo.Size = new Size(CtrlWidth, UIHeight);
                        combo.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
                        combo.Font = new Font(Font.FontFamily, Font.Size - 1);
                        combo.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        combo.DataSource = Enum.GetNames(typeof(Enabled));
                        combo.SelectedIndexChanged += Ctrl_SelectedIndexChanged;
                        if (combo.Name == "combo_PMModel2")
                        {
                            combo.DataSource = new System.Collections.Generic.List<string>() { "页1", "页2", "页3", "页4" };
                        }
                        else
                            combo.DataBindings.Add("Text", Tor.Default, name, false, DataSourceUpdateMode.OnPropertyChanged);
                        ctl_Content = combo;
                        break;
                    // Its caption comes from uih.Title; of the two Margin assignments the later
                    // Padding(5) stays.
                    case CtrlType.Button:
                        Button btn = new Button() { Name = "btn_" + name };
                        btn.AutoSize = false;//字体适应
                        btn.Size = new Size(UIWidth / 2, UIHeight - 5);//大小
                        btn.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
                        btn.Font = new Font(Font.FontFamily, Font.Size - 1);
                        btn.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        btn.Text = uih.Title;
                        btn.Margin = new Padding(5);
                        btn.UseVisualStyleBackColor = true;
                        ctl_Content = btn;
                        break;

                    // The box spans the space right of TitleWidth plus 5 px, and the row itself is
                    // widened to UIWidth.
                    case CtrlType.CheckBox:
                        {
                            CheckBox cb = new CheckBox() { Name = "cb_" + name };
                            cb.AutoSize = false;
                            cb.Font = new Font("微软雅黑", 9);
                            cb.ForeColor = Color.Black;
                            cb.BackColor = Color.Transparent;
                            cb.Size = new Size(UIWidth - TitleWidth, UIHeight);
                            cb.Text = uih.Title;
                            cb.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            //CreateGraphics() 创建对象来获取hwnd值
                            cb.Width = UIWidth - TitleWidth + 5;
                            // Measures the caption with the row's Font, not the check box's own
                            // font.
                            Graphics g = this.CreateGraphics();
                            SizeF sizex = g.MeasureString(cb.Text, this.Font);
                            // A caption wider than the box wraps: height = (text height + 3) times
                            // the lines needed. E.g. UIWidth 128 and TitleWidth 64 give a 69 px
                            // box, and a 150 x 17 caption needs ceil(150 / 69) = 3 lines, so 60
                            // px; the row takes the same height and the check mark moves to the
                            // top.
                            if (sizex.Width > cb.Width)
                            {
                                int height = (int)((sizex.Height + 3) * Math.Ceiling(sizex.Width / cb.Width));
                                // A 0 height in MaximumSize leaves the height unlimited, so only
                                // the width is capped.
                                cb.MaximumSize = new Size(UIWidth - TitleWidth, 0);
                                this.Height = cb.Height = height;
                                cb.CheckAlign = ContentAlignment.TopLeft;
                            }
                            cb.DataBindings.Add("Checked", bindobj, name, false, DataSourceUpdateMode.OnPropertyChanged);
                            ctl_Content = cb;
                            this.Width = UIWidth;
                        }
                        break;
                    case CtrlType.Textbox://文本框输入
                        TextBox cut = new TextBox() { Name = "txt_" + name };//新建对象
                        cut.AutoSize = false;//字体适应
                        cut.Size = new Size(CtrlWidth, CtrlHeight - 2);//大小
                        cut.BorderStyle = BorderStyle.FixedSingle;//单线边框
                        cut.BackColor = Color.FromArgb(242, 243, 245);//背景设置
                        cut.ForeColor = Color.FromArgb(37, 59, 83);
                        cut.BorderStyle = BorderStyle.FixedSingle;//单线边框
                        cut.Font = new Font("微软雅黑", 9);
                        cut.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        cut.DataBindings.Add("Text", bindobj, name, false, DataSourceUpdateMode.OnPropertyChanged);
                        ctl_Content = cut;
                        break;
                    // Binds the picker's Text rather than its Value, so the property sees the date
                    // in this custom format.
                    case CtrlType.DateTimePicker:
                        DateTimePicker dateTimePicker1 = new DateTimePicker() { Name = "dtp_" + name };//新建对象
                        dateTimePicker1.AutoSize = false;
                        dateTimePicker1.CustomFormat = "yyyy-MM-dd HH:mm:ss";
                        dateTimePicker1.Format = DateTimePickerFormat.Custom;
                        dateTimePicker1.Size = new Size(CtrlWidth, CtrlHeight - 2);
                        dateTimePicker1.Font = new Font(Font.FontFamily, Font.Size);
                        dateTimePicker1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        dateTimePicker1.DataBindings.Add("Text", bindobj, name, false, DataSourceUpdateMode.OnPropertyChanged);
                        ctl_Content = dateTimePicker1;
                        break;
                    default:
                        break;
                }
                // The per-property tip from uih is applied only when a ToolTip was supplied; for
                // Num it replaces the range tip set above.
                if (this.ToolTiplist != null && uih.Tips != null)
                {
                    this.ToolTiplist.SetToolTip(ctl_Content, uih.Tips);
                }

                this.Controls.Add(ctl_Content);
            }
            else
            {

            }
            // The remark area is built only when uih carries RUTInfo or IsShowValueRange is on;
            // otherwise the row keeps its single-line height.
            if ((uih.RUTInfo != null) | IsShowValueRange)
            {
                if (lab_TitlRemark == null)
                {
                    // Built once, only for a non-null TitleRemark; its height uses the same wrap
                    // formula as the check box, and the row grows to CtrlHeight plus that height.
                    if (uih.TitleRemark != null)
                    {
                        string str = uih.TitleRemark;
                        lab_TitlRemark = new Label() { Name = "lab_" + name };//新建对象
                        lab_TitlRemark.Font = new Font(Font.FontFamily, 8);//字体
                        lab_TitlRemark.Text = str;
                        lab_TitlRemark.Top = CtrlHeight;
                        lab_TitlRemark.AutoSize = false;
                        lab_TitlRemark.Width = UIWidth;//仅次于备注信息长度
                        lab_TitlRemark.ForeColor = Color.Gray;
                        Graphics g = this.CreateGraphics();
                        SizeF size = g.MeasureString(lab_TitlRemark.Text, this.Font);
                        if (size.Width > lab_TitlRemark.Width)
                        {
                            int band = (int)((size.Height + 3) * Math.Ceiling(size.Width / lab_TitlRemark.Width));
                            lab_TitlRemark.Height = band;
                        }
                        lab_TitlRemark.TextAlign = ContentAlignment.TopRight;
                        Controls.Add(lab_TitlRemark); //添加到当前控件里
                        this.Height = CtrlHeight + lab_TitlRemark.Height;
                    }
                }

                if (lab_Remark == null)
                {
                    // A null Remark passes this test: with IsShowValueRange off it becomes an
                    // empty label, and with it on only the range text remains, since null plus a
                    // string gives that string.
                    if (uih.Remark != "")//第二行备注内容 右下
                    {
                        string str = uih.Remark;
                        lab_Remark = new Label() { Name = "lab_" + name };//新建对象
                        lab_Remark.Font = new Font(Font.FontFamily, 8);//字体
                        if (IsShowValueRange)
                        {
                            if (uih.Max != float.MaxValue && uih.Min != float.MinValue)
                            {
                                // E.g. Min 0 and Max 10 append "Rang: 0 - 10" directly after the
                                // remark text, with no separator.
                                str += string.Format("Rang: {0} - {1}", uih.Min, uih.Max);
                            }
                        }
                        else
                            str = uih.Remark ?? "";
                        lab_Remark.Text = str;
                        // Stacks the remark under the title remark when one exists.
                        if (lab_TitlRemark != null)
                        {
                            lab_Remark.Top = CtrlHeight + lab_TitlRemark.Height;
                        }
                        else
                            lab_Remark.Top = CtrlHeight;
                        lab_Remark.AutoSize = false;
                        lab_Remark.Width = UIWidth;//仅次于备注信息长度
                        lab_Remark.ForeColor = Color.Gray;
                        Graphics g = this.CreateGraphics();
                        SizeF size = g.MeasureString(lab_Remark.Text, this.Font);
                        if (size.Width > lab_Remark.Width)
                        {
                            int height = (int)((size.Height + 3) * Math.Ceiling(size.Width / lab_Remark.Width));
                            lab_Remark.Height = height;
                        }
                        lab_Remark.TextAlign = ContentAlignment.TopRight;
                        Controls.Add(lab_Remark); //添加到当前控件里
                        // Row height is recomputed from both labels, e.g. CtrlHeight 26 with a 20
                        // px remark and a 40 px title remark gives 86.
                        if (lab_TitlRemark != null)
                        {
                            this.Height = CtrlHeight + lab_Remark.Height + lab_TitlRemark.Height;
                        }
                        else
                            this.Height = CtrlHeight + lab_Remark.Height;
                    }
                }

                // Restores the content width and pins the control to the top; UIHeight takes the
                // grown Height so any later sizing by UIHeight uses it.
                ctl_Content.Width = CtrlWidth;
                this.Width = UIWidth;
                UIHeight = Height;//重新赋值
                ctl_Content.Top = 0;//位置控制

            }

            // Moves the title from the -1 it was built with to 0.
            if (lab_Title != null)
                lab_Title.Left = 0;

            // Create never builds a title for Button, so this branch applies unless lab_Title was
            // set from outside; UIWidth 128 puts the button at 34.
            if (controltype == CtrlType.Button && lab_Title == null)
            {
                ctl_Content.Left = this.UIWidth / 2 - 30;
            }
            else
                ctl_Content.Left = TitleWidth;
            //特殊布局
            if (controltype == CtrlType.ComboBox)
            {
                // Only a 320 px row with a title gets this compact layout: a 60 px title and a 50
                // px combo at UIWidth / 2 - 60, e.g. 100 when UIWidth is 320.
                if (lab_Title != null)
                    if (this.Width == 320)
                    {
                        ctl_Content.Left = UIWidth / 2 - 60;
                        lab_Title.Width = 60;
                        ctl_Content.Width = 50;
                    }
            }
            // Label rows exactly 330 or 320 px wide move the value left of center; with UIWidth
            // equal to that width, the value starts at 130 or 90.
            if (controltype == CtrlType.Label)
            {
                if (this.Width == 330)
                {
                    ctl_Content.Left = UIWidth / 2 - 35;
                }
                if (this.Width == 320)
                {
                    ctl_Content.Left = UIWidth / 2 - 70;
                }
            }
            // Returned as object; callers cast it to the control type they asked for.
            return ctl_Content;
        }

        /// <summary>
        /// Moves the caret to the end of a non-empty TextBox's text.
        /// </summary>
        private void Ctrl_TextChanged1(object sender, EventArgs e)
        {
            TextBox txt = sender as TextBox;
            var textLen = txt.Text.Length;
            if (!(textLen <= 0))
            {
                txt.SelectionStart = textLen;//光标位置
                txt.Select(txt.SelectionStart, 0);
            }
        }

        /// <summary>
        /// Sends the new index, -1 when nothing is selected, to Actio.
        /// </summary>
        private void Ctrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox txt = sender as ComboBox;
            Actio(txt.SelectedIndex);
        }

        /// <summary>
        /// 创建控件
        /// </summary>
        /// <param name="uih">属性定义</param>
        /// <param name="name">属性名</param>
        /// <param name="title">显示标题</param>
        /// <param name="controltype">控件类型</param>
        /// <returns></returns>
        public object CreateParaUI(SafetyParaModel uih, string name, string title, CtrlType controltype)
        {
            // Same layout as Create for a SafetyParaModel, but with a right-aligned title and no
            // per-property tooltip; the title for Label rows is always narrowed by 50 px, with no
            // 428 exception.
            if (controltype != CtrlType.CheckBox && controltype != CtrlType.Button)
            {
                if (lab_Title == null)
                {
                    ///名称
                    lab_Title = new Label() { Name = "lab_" + name };//新建对象
                    lab_Title.Font = new Font("微软雅黑", 9);//字体
                    lab_Title.ForeColor = Color.Black;
                    lab_Title.BackColor = Color.Transparent;//背景色
                    lab_Title.Size = new Size(TitleWidth, UIHeight - 3);//大小
                    lab_Title.TextAlign = ContentAlignment.MiddleRight;//对齐方式
                    lab_Title.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    lab_Title.AutoEllipsis = true;
                    lab_Title.Left = -1;
                    lab_Title.Top = 0;//位置
                    lab_Title.AutoSize = false;
                    lab_Title.Padding = new System.Windows.Forms.Padding(0);
                    lab_Title.Margin = new System.Windows.Forms.Padding(0);
                    Controls.Add(lab_Title);//添加到当前控件里
                }
                lab_Title.Text = title;//显示名
            }
            if (controltype == CtrlType.Label)//标签控件 长度容易计算隐患
            {
                lab_Title.Size = new Size(TitleWidth - 50, UIHeight - 3);//大小
            }
            if (ctl_Content == null)
            {
                switch (controltype)
                {
                    case CtrlType.None:
                    // Bold blue value label, 10 px narrower than Create's; its text is not set
                    // here.
                    case CtrlType.Label://标签控件 长度容易计算隐患
                        Label tlab = new Label() { Name = "tlab_" + name };//新建对象
                        tlab.Font = new Font("微软雅黑", 9, FontStyle.Bold);//字体
                        tlab.ForeColor = Color.FromArgb(54, 108, 179);
                        tlab.AutoSize = false;//字体适应
                        tlab.Size = new Size(CtrlWidth + 70, UIHeight);//大小
                        tlab.Anchor = AnchorStyles.Top | AnchorStyles.Left;//对齐方式
                        tlab.TextAlign = ContentAlignment.MiddleLeft;
                        ctl_Content = tlab;
                        break;
                    // Same as in Create, including the use of the uIHelpAttribute field and
                    // ToolTiplist for the range tip, but with no binding.
                    case CtrlType.Num://数字输入 文本框
                        TextBox txt = new TextBox() { Name = "txt_" + name };//新建对象
                        txt.AutoSize = false;//字体适应
                        txt.Size = new Size(CtrlWidth, CtrlHeight - 2);//大小
                        txt.Font = new Font(Font.FontFamily, Font.Size);
                        txt.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        txt.KeyPress += HelperWin.TextBox_OnlyNum_KeyPress;
                        txt.TextChanged += HelperWin.TextBox_CheckValue_TextChanged;
                        txt.Tag = this;
                        ctl_Content = txt;
                        if (uIHelpAttribute.Max != float.MaxValue && uIHelpAttribute.Min != float.MinValue)
                        {
                            ToolTiplist.SetToolTip(txt, string.Format("Value Range:{0}To{1},Default:{2}", uIHelpAttribute.Min, uIHelpAttribute.Max, uIHelpAttribute.DefValue));
                        }
                        break;
                    case CtrlType.SwitchLabel://开关标签
                        SwitchLabel cutd = new SwitchLabel(true) { Name = "slab_" + name };
                        cutd.AutoSize = false;//字体自适应
                        cutd.Size = new Size(CtrlWidth, UIHeight - 2);
                        cutd.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2); ;//补白
                        cutd.Margin = new System.Windows.Forms.Padding(5, 2, 5, 2);//边距
                        cutd.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        cutd.TextAlign = ContentAlignment.MiddleLeft;
                        ctl_Content = cutd;
                        break;
                    // Still binds to Tor.Default; PMModel2 keeps the enum names and stays unbound,
                    // and no selection handler is attached.
                    case CtrlType.ComboBox:
                        ComboBox combo = new ComboBox() { Name = "combo_" + name };
                        combo.AutoSize = false;//字体适应
                        combo.Size = new Size(CtrlWidth, UIHeight);
                        combo.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
                        combo.Font = new Font(Font.FontFamily, Font.Size - 1);
                        combo.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        combo.DataSource = Enum.GetNames(typeof(Enabled));
                        if (combo.Name == "combo_PMModel2")
                        {
                        }
                        else
                            combo.DataBindings.Add("Text", Tor.Default, name, false, DataSourceUpdateMode.OnPropertyChanged);
                        ctl_Content = combo;
                        break;
                    // Button and CheckBox captions come from ParaName.
                    case CtrlType.Button:
                        Button btn = new Button() { Name = "btn_" + name };
                        btn.AutoSize = false;//字体适应
                        btn.Size = new Size(UIWidth / 2, UIHeight - 5);//大小
                        btn.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
                        btn.Font = new Font(Font.FontFamily, Font.Size - 1);
                        btn.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        btn.Text = uih.ParaName;
                        btn.Margin = new Padding(5);
                        btn.UseVisualStyleBackColor = true;
                        ctl_Content = btn;
                        break;
                    case CtrlType.CheckBox:
                        {
                            CheckBox cb = new CheckBox() { Name = "cb_" + name };
                            cb.AutoSize = false;
                            cb.Font = new Font("微软雅黑", 9);
                            cb.ForeColor = Color.Black;
                            cb.BackColor = Color.Transparent;
                            cb.Size = new Size(UIWidth - TitleWidth, UIHeight);
                            cb.Text = uih.ParaName;
                            cb.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            //CreateGraphics() 创建对象来获取hwnd值
                            cb.Width = UIWidth - TitleWidth + 5;
                            Graphics g = this.CreateGraphics();
                            SizeF sizex = g.MeasureString(cb.Text, this.Font);
                            if (sizex.Width > cb.Width)
                            {
                                int height = (int)((sizex.Height + 3) * Math.Ceiling(sizex.Width / cb.Width));
                                cb.MaximumSize = new Size(UIWidth - TitleWidth, 0);
                                this.Height = cb.Height = height;
                                cb.CheckAlign = ContentAlignment.TopLeft;
                            }
                            ctl_Content = cb;
                            this.Width = UIWidth;
                        }
                        break;
                    // Each edit is written to the matching parameter in SettingConfig by
                    // Ctrl_TextChanged.
                    case CtrlType.Textbox://文本框输入
                        TextBox cut = new TextBox() { Name = "txt_" + name };//新建对象
                        cut.AutoSize = false;//字体适应
                        cut.Size = new Size(CtrlWidth, CtrlHeight - 2);//大小
                        cut.BorderStyle = BorderStyle.FixedSingle;//单线边框
                        cut.BackColor = Color.FromArgb(242, 243, 245);//背景设置
                        cut.ForeColor = Color.FromArgb(37, 59, 83);
                        cut.BorderStyle = BorderStyle.FixedSingle;//单线边框
                        cut.Font = new Font("微软雅黑", 9);
                        cut.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        cut.TextChanged += new EventHandler(Ctrl_TextChanged);
                        ctl_Content = cut;
                        break;
                    case CtrlType.DateTimePicker:
                        DateTimePicker dateTimePicker1 = new DateTimePicker() { Name = "dtp_" + name };//新建对象
                        dateTimePicker1.AutoSize = false;
                        dateTimePicker1.CustomFormat = "yyyy-MM-dd HH:mm:ss";
                        dateTimePicker1.Format = DateTimePickerFormat.Custom;
                        dateTimePicker1.Size = new Size(CtrlWidth, CtrlHeight - 2);
                        dateTimePicker1.Font = new Font(Font.FontFamily, Font.Size);
                        dateTimePicker1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        ctl_Content = dateTimePicker1;
                        break;
                    default:
                        break;
                }
                this.Controls.Add(ctl_Content);
            }
            else
            {

            }
            // The remark label is always built here, once, and its Text is never set, so it
            // measures as empty and keeps its default height. It starts 32 px left of the content
            // and runs to the right edge, e.g. UIWidth 300 and TitleWidth 100 give Left 68 and
            // Width 232.
            if (lab_Remark == null)
            {
                {
                    lab_Remark = new Label() { Name = "lab_" + name };//新建对象
                    lab_Remark.Font = new Font(Font.FontFamily, 8);//字体
                    lab_Remark.Top = CtrlHeight;
                    lab_Remark.Left = TitleWidth - 32;
                    lab_Remark.AutoSize = false;
                    lab_Remark.Width = UIWidth - TitleWidth + 32;//仅次于备注信息长度
                    lab_Remark.ForeColor = Color.Gray;
                    Graphics g = this.CreateGraphics();
                    SizeF size = g.MeasureString(lab_Remark.Text, this.Font);
                    if (size.Width > lab_Remark.Width)
                    {
                        int height = (int)((size.Height + 3) * Math.Ceiling(size.Width / lab_Remark.Width));
                        lab_Remark.Height = height;
                    }
                    lab_Remark.TextAlign = ContentAlignment.TopLeft;
                }
            }
            // Unlike Create, the row height is always CtrlHeight plus the remark height, and
            // UIHeight follows it.
            ctl_Content.Width = CtrlWidth;
            this.Height = CtrlHeight + lab_Remark.Height;
            this.Width = UIWidth;
            UIHeight = Height;
            this.Controls.Add(lab_Remark); //添加到当前控件里
            ctl_Content.Top = 0;//位置控制
            if (lab_Title != null)
                lab_Title.Left = 0;

            if (controltype == CtrlType.Button && lab_Title == null)
            {
                ctl_Content.Left = this.UIWidth / 2 - 30;
            }
            else
                ctl_Content.Left = TitleWidth;

            //特殊布局
            if (controltype == CtrlType.Label)
            {

                // Label values start at the middle of the row, e.g. 150 for UIWidth 300.
                ctl_Content.Left = UIWidth / 2;
            }
            // Text boxes also start at the middle; their black background replaces the light gray
            // set when they were built, matching the row's black background below.
            if (controltype == CtrlType.Textbox)
            {

                ctl_Content.Left = UIWidth / 2;
                ctl_Content.BackColor = Color.Black;
            }
            this.BackColor = Color.Black;
            return ctl_Content;
        }

        /// <summary>
        /// Runs on every edit: for each group in SettingConfig.dicParalst, the first entry whose
        /// ParaName matches takes the trimmed text and the ini file is saved, so a name found in
        /// several groups saves once per group. Blank or whitespace-only text is skipped, leaving
        /// the stored value unchanged.
        /// </summary>
        private void Ctrl_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (txt != null)
            {
                // The part after the first underscore is taken as the parameter name; a name with
                // another underscore is kept whole, e.g. "txt_A_B" gives "A_B".
                string filename = txt.Name.Split(new[] { '_' }, 2)[1];
                foreach (var item in SettingConfig.dicParalst.Keys)
                {
                    var t = SettingConfig.dicParalst[item].Find(o => o.ParaName == filename);
                    if (t != null)
                        if (!string.IsNullOrEmpty(txt.Text.Trim()))
                        {
                            System.Diagnostics.Debug.WriteLine(txt.Text.Trim());
                            t.Value = txt.Text.Trim();
                            SettingConfig.SaveIniFile();
                        }
                }
            }
        }

        /// <summary>
        /// Resets the text color to black once the control has validated.
        /// </summary>
        private void Ctrl_Validated(object sender, EventArgs e)
        {
            Control txt = sender as Control;
            txt.ForeColor = Color.Black;
        }

        /// <summary>
        /// Marking the wheel event handled stops the control it is attached to from acting on the
        /// wheel.
        /// </summary>
        private void Num_DiscountAmount_MouseWheel(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs h = e as HandledMouseEventArgs;
            if (h != null)
            {
                h.Handled = true;
            }
        }


    }
}
