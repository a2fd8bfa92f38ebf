/*
 * Builds a form from the public properties of a bound object that carry UIHelpAttribute, and keeps
 * its row heights fitted to the container. CreateInputTypeUIBind sorts the marked properties into
 * groups in DS and widens TitleWidth and UIWidth to fit the longest title. It then adds one
 * TableLayoutPanel row per group (a GroupBox holding a top-down FlowLayoutPanel of UIComp
 * controls) or per ungrouped property. EachRowCount and EachRowHeight record, by row index, what
 * each row holds, so ChangeSize can recompute row heights from how many columns fit when the
 * parent is resized. GetUICtrls and CheckValue look controls up through DicUICtrls, so they depend
 * on CreateInputTypeUIBind having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obvalio.Component.Controls;
using Obvalio.Core;
using Obvalio.Core.Base;
using Obvalio.Core.DataModel;
using Obvalio.SQLite;

namespace Obvalio.Component
{
    /// <summary>
    /// 帮助,UI和控件绑定
    /// </summary>
    public class HelperUCBinding
    {
        /// <summary>
        /// 所有UI标题的最大长度
        /// </summary>
        public int TitleWidth = 50;
        /// <summary>
        /// A value other than -1 replaces the measured TitleWidth once all titles are measured; -1
        /// leaves the measured width in force.
        /// </summary>
        public float MaxTitleWidth = -1;
        /// <summary>
        /// 显示控件长度
        /// </summary>
        public int CtrlWidth = 80;
        /// <summary>
        /// 显示控件高
        /// </summary>
        public int CtrlHeight = 26;
        /// <summary>
        /// 显示控件列数
        /// </summary>
        public int CtrlMaxCols = 4;
        /// <summary>
        /// -1 means unset: CreateInputTypeUIBind then derives it as CtrlWidth + TitleWidth and
        /// raises it when a longer title is measured. ChangeSize divides the parent width by this
        /// value plus 5 to count columns.
        /// </summary>
        public int UIWidth = -1;
        /// <summary>
        /// Holds the GroupBoxes under "gpb_" plus the group name and the RTTable checkboxes under
        /// "chb_" plus the property name; Add throws on a repeated key.
        /// </summary>
        public Dictionary<string, Control> DicControls = new Dictionary<string, Control>();
        /// <summary>
        /// Keyed "UI_&lt;group&gt;_&lt;lang&gt;" from the enum names; when several properties share
        /// a group and lang, only the first UIComp is kept.
        /// </summary>
        public Dictionary<string, UIComp> DicUICtrls = new Dictionary<string, UIComp>();
        /// <summary>
        /// Starting size of the TableLayoutPanel when this class creates it; ChangeSize later
        /// replaces both dimensions.
        /// </summary>
        public int InitHeight = 100;
        public int InitWidth = 300;
        /// <summary>
        /// Copied onto each UIComp as it is created, so changing it afterwards does not affect
        /// existing controls.
        /// </summary>
        public bool IsShowValueRange = false;

        /// <summary>
        /// 每一行有几个UI
        /// </summary>
        private List<Tuple<int,bool>> EachRowCount = new List<Tuple<int, bool>>();
        /// <summary>
        /// Maps a row index, which is the position in EachRowCount, to the heights of that group's
        /// UIComps in creation order. Only group rows have an entry. In EachRowCount, Item1 is the
        /// property count of a group row or 1 otherwise, and Item2 marks a group row.
        /// </summary>
        public Dictionary<int, List<int>> EachRowHeight = new Dictionary<int, List<int>>();
        /// <summary>
        /// key类型，value属性
        /// </summary>
        public Dictionary<string, List<Tuple<string, PropertyInfo, UIHelpAttribute>>> DS = new Dictionary<string, List<Tuple<string, PropertyInfo, UIHelpAttribute>>>();
        public Dictionary<string, UIComp> DicPropertyUIComp = new Dictionary<string, UIComp>();
        /// <summary>
        /// Created by CreateInputTypeUIBind only when still null, so a panel assigned beforehand is
        /// reused and is neither added to the parent nor hooked to its resize event.
        /// </summary>
        public TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// When null, every group is shown; otherwise only properties whose group enum name is in
        /// the list are laid out.
        /// </summary>
        public List<string> LstSetGroupName = null;
        /// <summary>
        /// Passed to each UIComp and used by CheckValue to explain an out-of-range value.
        /// </summary>
        public ToolTip ToolTiplist = null;
        public Type ModeType;
        /// <summary>
        /// Builds the same "UI_&lt;group&gt;_&lt;lang&gt;" key that CreateInputTypeUIBind uses for
        /// DicUICtrls and returns null when no control was registered under it.
        /// </summary>
        public UIComp GetUICtrls(Langs group,Langs lang)
        {
            UIComp uIComp = null;
            string name = "UI_" + Enum.GetName(typeof(Langs), group) + "_" + Enum.GetName(typeof(Langs), lang);
            if (DicUICtrls.ContainsKey(name))
            {
                uIComp = DicUICtrls[name];
            }
            return uIComp;
        }
        /// <summary>
        /// 创建UI
        /// </summary>
        /// <param name="parent">父控件</param>
        /// <param name="IsOnlyShow">指定数据全部为只读,忽略所有UIHelpAttribute的CtrlType</param>
        /// <param name="bindobj">数据绑定源对象</param>
        /// <param name="cols">列数(为0时，满足列数参数最大值下，最多可放置多少列)</param>
        public void CreateInputTypeUIBind(Panel parent, bool IsOnlyShow, object bindobj, int cols = 0)
        {
            // Any exception is logged and swallowed, so a failure leaves in place whatever rows
            // were already added.
            try
            {
                //截取参数参数model
                ModeType = bindobj.GetType();
                int eachRowCols = 0;
                int rows = 0;
                int columns = 0;
                if (UIWidth == -1)
                {
                    UIWidth = CtrlWidth + TitleWidth;
                }
                if (tableLayoutPanel == null)
                {
                    tableLayoutPanel = new TableLayoutPanel
                    {
                        ColumnCount = 1,
                        Size = new Size(InitWidth, InitHeight),
                        Margin = new Padding(10, 0, 10, 10)
                    };
                    // The panel takes the parent's font here because the title-width estimate
                    // below multiplies by tableLayoutPanel.Font.Size.
                    tableLayoutPanel.Font = parent.Font;
                    parent.Controls.Add(tableLayoutPanel);
                    // From now on every resize of the parent recomputes the row heights through
                    // ChangeSize.
                    parent.SizeChanged += new EventHandler(this.Parent_SizeChanged);
                }
                PropertyInfo[] properties = ModeType.GetProperties();
                // The "None" bucket collects ungrouped properties; Add throws if DS already holds
                // this key, and the catch below then logs it.
                DS.Add("None", new List<Tuple<string, PropertyInfo, UIHelpAttribute>>());
                Dictionary<string, Tuple<PropertyInfo, UIHelpAttribute>> dicLables = new Dictionary<string, Tuple<PropertyInfo, UIHelpAttribute>>();
                // Items keeps the display order: one entry (group key, GroupName) at a group's
                // first property, and one entry (property name, Title) per ungrouped property.
                List<Tuple<string, string>> Items = new List<Tuple<string, string>>();
                // Shared by the lambda and set again for every property before it is read.
                bool isShowGroup = true;
                Array.ForEach(properties, (p) =>
                {
                    UIHelpAttribute UIHA = p.GetCustomAttribute<UIHelpAttribute>();
                    if (UIHA != null)
                    {
                        if (LstSetGroupName != null)
                        {
                            isShowGroup = false;
                            if (LstSetGroupName.Contains(Enum.GetName(typeof(Langs), UIHA.group)))
                            {
                                isShowGroup = true;
                            }
                        }
                        else
                        {
                            isShowGroup = true;
                        }
                        if (isShowGroup)
                        {
                            string gpname = "0";
                            // SYS_ONLY_UINAME marks a property that gets its own row instead of
                            // joining a group box.
                            if (UIHA.group != Langs.SYS_ONLY_UINAME)
                            {
                                gpname = UIHA.group.ToString();
                                if (!DS.ContainsKey(gpname))
                                {
                                    //增加一个Item,一个默认标题


                                    Items.Add(new Tuple<string, string>(gpname, UIHA.GroupName));
                                    DS.Add(gpname, new List<Tuple<string, PropertyInfo, UIHelpAttribute>>());
                                }
                                DS[gpname].Add(new Tuple<string, PropertyInfo, UIHelpAttribute>(p.Name, p, UIHA));
                            }
                            else
                            {
                                //增加一个Item,一个默认标题
                                Items.Add(new Tuple<string, string>(p.Name, UIHA.Title));
                                DS["None"].Add(new Tuple<string, PropertyInfo, UIHelpAttribute>(p.Name, p, UIHA));
                            }
                            //计算标题长度TitleWidth


                            if (!String.IsNullOrEmpty(UIHA.Title) && UIHA.ctrlType != CtrlType.RTTable && UIHA.ctrlType != CtrlType.PLTable)
                            {
                                // Estimates pixel width as character count times font size, scaled
                                // by 0.75 for English, and leaves table controls out of the
                                // measure. For example, Title "Speed" with Unit "mm/s" gives
                                // "Speed(mm/s): " = 13 chars; at 9pt that is 117, or 87.75 in EN,
                                // so TitleWidth becomes 87 if it was smaller.
                                float W = 0;
                                if (!String.IsNullOrEmpty(UIHA.Unit))
                                {
                                    W = (UIHA.Title + "(" + UIHA.Unit + "): ").Length * tableLayoutPanel.Font.Size;
                                }
                                else
                                {
                                    W = (UIHA.Title + ": ").Length * tableLayoutPanel.Font.Size;
                                }
                                if(PubLangSer.Language == "EN") W *= 0.75f;

                                if (W > TitleWidth)
                                {
                                    TitleWidth = (int)W;
                                    // UIWidth only grows here, so a caller-set width above the new
                                    // sum is kept.
                                    if (TitleWidth + CtrlWidth > UIWidth)
                                        UIWidth = TitleWidth + CtrlWidth;

                                }

                            }
                        }
                    }
                });
                //设置TitleWidth统一长度
                if (MaxTitleWidth != -1)
                    TitleWidth = (int)MaxTitleWidth;
                //生成控件布局
                int ItemIndex = 0;
                columns = 1;
                foreach (Tuple<string, string> item in Items)
                {
                    string gp = item.Item1;
                    // Group keys are in DS, but an ungrouped property's key is its own name, which
                    // is not, so it takes the else branch.
                    if (DS.ContainsKey(gp))
                    {
                        List<Tuple<string, PropertyInfo, UIHelpAttribute>> propList = DS[gp];
                        eachRowCols = propList.Count;
                        // Item1 is the number of properties in the group; ChangeSize divides it by
                        // the column count to get the rows used.
                        EachRowCount.Add(new Tuple<int, bool>(eachRowCols, true));
                        GroupBox tl = new GroupBox
                        {
                            Name = "gpb_" + gp,
                            Text = item.Item2,
                            Dock = DockStyle.Fill
                        };
                        DicControls.Add(tl.Name, tl);
                        // A top-down flow stacks the UIComps in a column and wraps to the next
                        // column when the row height runs out, so the height ChangeSize assigns
                        // decides how many columns appear.
                        FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel()
                        {
                            Name = "tlp",
                            Dock = DockStyle.Fill,
                            FlowDirection = FlowDirection.TopDown
                        };
                        tl.Controls.Add(flowLayoutPanel);
                        rows = 0;
                        List<int> eachRowHeights = new List<int>();
                        foreach (Tuple<string, PropertyInfo, UIHelpAttribute> d in propList)
                        {
                            string key = d.Item1;
                            PropertyInfo propertyInfo = d.Item2;
                            UIHelpAttribute userHelp = d.Item3;
                            if (userHelp != null)
                            {
                                string title = "";
                                if (!String.IsNullOrEmpty(userHelp.Unit))
                                {
                                    title = userHelp.Title + " (" + userHelp.Unit + "):";
                                }
                                else if (userHelp.Title != null)
                                {
                                    title = userHelp.Title + ":";
                                }
                                else
                                {
                                    title = null;
                                }
                                UIComp uIComp = new UIComp();
                                uIComp.uIHelpAttribute = userHelp;
                                uIComp.ToolTiplist = ToolTiplist;
                                uIComp.Name = string.Format("{0}UI_{1}", userHelp.group, Enum.GetName(typeof(Langs), userHelp.lang));
                                uIComp.IsShowValueRange = IsShowValueRange;
                                uIComp.Font = parent.Font;
                                // The UIComp is parented before CreateUIComp sizes and fills it;
                                // its Height is recorded after Create returns.
                                flowLayoutPanel.Controls.Add(uIComp);
                                uIComp = CreateUIComp(uIComp, userHelp, IsOnlyShow, propertyInfo.Name, title, bindobj);
                                eachRowHeights.Add(uIComp.Height);
                                string uiName = "UI_" + Enum.GetName(typeof(Langs), userHelp.group) + "_" + Enum.GetName(typeof(Langs), userHelp.lang);
                                if (!DicUICtrls.ContainsKey(uiName))
                                    DicUICtrls.Add(uiName, uIComp);
                            }
                        }
                        // EachRowCount.Count - 1 is this group's row index, which matches its
                        // RowStyle index because both lists grow one entry per item.
                        EachRowHeight.Add(EachRowCount.Count - 1, eachRowHeights);
                        // Placeholder height of two control heights until ChangeSize first runs.
                        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 2 * CtrlHeight));
                        tableLayoutPanel.Controls.Add(tl);
                    }
                    else
                    {
                        // Ungrouped rows count as one entry flagged false, so ChangeSize gives
                        // them a fixed CtrlHeight.
                        EachRowCount.Add(new Tuple<int, bool>(1, false));
                        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 2 * CtrlHeight));
                        // Looks the property back up by name in the "None" bucket.
                        PropertyInfo jsondata = DS["None"].Find(o => o.Item1 == gp)?.Item2;
                        UIHelpAttribute d = jsondata.GetCustomAttribute<UIHelpAttribute>();
                        // Only RTTable produces a control here, a checkbox labelled with the
                        // property's Title; other control types get a row style but no control.
                        switch (d.ctrlType)
                        {
                            case CtrlType.RTTable://简化
                                CheckBox checkbox = new CheckBox();
                                checkbox.Name = "chb_" + jsondata.Name;
                                checkbox.Text = d.Title;
                                checkbox.Height = 24;
                                checkbox.Anchor = AnchorStyles.Left;
                                checkbox.TextAlign = ContentAlignment.MiddleLeft;
                                checkbox.Left = 10;
                                tableLayoutPanel.Controls.Add(checkbox);
                                DicControls.Add(checkbox.Name, checkbox);
                                break;
                        }

                    }

                    ItemIndex++;
                }

                // A trailing 100% row takes the leftover space; it comes after every tracked row,
                // so ChangeSize's indexes into RowStyles still line up.
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Exceptions, 1);
            }
        }

        /// <summary>
        /// Applies the shared sizes to the UIComp, asks it to build its content, and wires switches
        /// to SwitchLabel_Click. In read-only mode every type except ChkBox is built as Txt, while
        /// the switch below still goes by the attribute's type.
        /// </summary>
        private UIComp CreateUIComp(UIComp uIComp, UIHelpAttribute d, bool IsOnlyShow, string name, string title, object bindobj)
        {

            uIComp.TitleWidth = TitleWidth;
            uIComp.CtrlWidth = CtrlWidth;
            uIComp.CtrlHeight = CtrlHeight;
            uIComp.UIWidth = UIWidth;
            uIComp.UIHeight = CtrlHeight;
            uIComp.Margin = new Padding(0);
            uIComp.Padding = new Padding(0);
            // Starts at title width plus control width and one control high.
            uIComp.Size = new Size(TitleWidth + CtrlWidth, CtrlHeight);
            object ctls = null;
            if (IsOnlyShow && d.ctrlType != CtrlType.ChkBox)
            {
                ctls = uIComp.Create(d, name, title, CtrlType.Txt, bindobj);
            }
            else //不需要只读显示时，使用特性定义的控件类型
            {
                ctls = uIComp.Create(d, name, title, d.ctrlType, bindobj);
            }
            if (ctls != null)
            {
                switch (d.ctrlType)
                {
                    case CtrlType.ChkBox:
                        SwitchLabel swlb = ctls as SwitchLabel;
                        // Passes bindobj as the middle argument, so SwitchLabel_Click receives the
                        // switch's first argument, the bound object and the bool, and its result
                        // is returned to the SwitchLabel.
                        swlb.ActionSwitchChange = (t, o) =>
                        {
                            return SwitchLabel_Click.Invoke(t, bindobj, o);
                        };
                        break;
                    case CtrlType.Cobox:
                        ComboBox cobox = ctls as ComboBox;
                        break;
                    default:
                        break;
                }
            }

            return uIComp;
        }

        /// <summary>
        /// Invoked from every ChkBox switch; invoking it while null throws NullReferenceException,
        /// so it has to be assigned before a switch is toggled.
        /// </summary>
        public Func<object, object, bool, bool> SwitchLabel_Click;

        /// <summary>
        /// 每一行有几列
        /// </summary>
        private int ChangeCols = 0;

        /// <summary>
        /// 容器发生变化时执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Parent_SizeChanged(object sender, EventArgs e)
        {
            // Resize events from a sender that is not a Panel are ignored.
            Panel parent = sender as Panel;
            if (parent != null)
                ChangeSize(parent.Width, parent.Height);
        }

        /// <summary>
        /// 当最外围容器发生变化时，调用
        /// </summary>
        /// <param name="parentControlWidth"></param>
        /// <param name="parentControlHeight"></param>
        public void ChangeSize(int parentControlWidth, int parentControlHeight)
        {
            int rows = 0;
            int height = 0;
            // Each cell is UIWidth plus 5 pixels. For example, UIWidth 130 in a 300-wide parent
            // gives floor(300 / 135) = 2 columns, then clamped to 1..CtrlMaxCols.
            float UIwWidth = UIWidth + 5;
            double cols = Math.Floor(parentControlWidth / UIwWidth);
            if (cols <= 0)
                cols = 1;
            if (cols > CtrlMaxCols) cols = CtrlMaxCols;
            ChangeCols = (int)cols;
            for (int i = 0; i < EachRowCount.Count; i++)
            {
                if (!EachRowCount[i].Item2)
                {
                    // Ungrouped rows (flag false) get a single control height.
                    tableLayoutPanel.RowStyles[i].Height = CtrlHeight;
                }
                else
                {
                    int eachCols = EachRowCount[i].Item1;//列数

                    List<int> eachRowHeight = new List<int>();
                    // Height of the tallest UIComp in the group.
                    int MaxH = EachRowHeight[i].Max();
                    //实际占了几行
                    int rowcount = (int)Math.Ceiling((eachCols / cols));
                    //避免最后一行进位影响
                    if (rowcount + 1 == eachCols)
                    {
                        // For example, 5 properties in 2 columns give ceil(2.5) = 3 rows. 3
                        // properties in 2 columns give 2, but since 2 + 1 equals 3, the group is
                        // laid out as one column of 3.
                        rowcount = eachCols;
                    }
                    //根据计算得到的行数截取前几行，计算控件占用的总行数
                    eachRowHeight = EachRowHeight[i].Take(rowcount).ToList();
                    // If the tallest control is not among the first rowcount heights, Remove finds
                    // nothing to drop and MaxH is appended, so the sum leaves room for that
                    // control.
                    if (eachRowHeight.Max() < MaxH)
                    {
                        eachRowHeight.Remove(MaxH);
                        eachRowHeight.Add(MaxH);
                    }
                    //一块区域包含主UI，显示，参数上下限，参数step,所以多一块
                    tableLayoutPanel.RowStyles[i].Height = eachRowHeight.Sum() + 32;
                }
                // Totals every tracked row; the trailing 100% row is not counted.
                height += (int)tableLayoutPanel.RowStyles[i].Height;
            }
            // When not even one cell fits, the panel is given one cell width plus 50 pixels
            // instead of the parent width.
            if (parentControlWidth < UIwWidth)
                tableLayoutPanel.Width = (int)UIwWidth + 50;
            else
                tableLayoutPanel.Width = parentControlWidth;
            tableLayoutPanel.Height = height;
        }
        /// <summary>
        /// 检测显示在UI上的数据
        /// </summary>
        /// <param name="bindobj"></param>
        public void CheckValue(object bindobj)
        {

            // Reads public fields, not properties, and matches each by exact name against
            // DicUICtrls keys of the form UI_<group>_<lang>; only fields named that way are
            // checked.
            FieldInfo[] fds = bindobj.GetType().GetFields();
            foreach (var fd in fds)
            {
                if (fd != null)
                {
                    string FName = fd.Name;
                    if (DicUICtrls.ContainsKey(FName))
                    {
                        UIComp uiHelper = DicUICtrls[FName];
                        if (uiHelper != null && uiHelper.uIHelpAttribute != null)
                        {
                            UIHelpAttribute uIHelp = uiHelper.uIHelpAttribute;
                            if (uIHelp.ctrlType == CtrlType.TxtV)
                            {
                                // The value is formatted as text and parsed as float, so
                                // non-numeric fields are skipped; the colour is reset to black
                                // before each range test.
                                if (float.TryParse($"{fd.GetValue(bindobj)}", out float currvalue))
                                {
                                    uiHelper.ctl_Content.ForeColor = Color.Black;
                                    // For example, with Min 0, Max 100 and value 120, the text
                                    // turns orange-red, the tooltip names the value, the range and
                                    // DefValue, and the field is reset.
                                    if (currvalue > uIHelp.Max || currvalue < uIHelp.Min)
                                    {
                                        uiHelper.ctl_Content.ForeColor = Color.OrangeRed;
                                        uiHelper.ToolTiplist.SetToolTip(uiHelper.ctl_Content, $@"加载值{currvalue},超过数据范围:{uIHelp.Min}-{uIHelp.Max},重置为默认值:{uIHelp.DefValue}");
                                        bool IsSuccess = false;
                                        // Only Int16 and Int32 fields are written back, with
                                        // DefValue cast to the field's type; fields of other types
                                        // keep the out-of-range value.
                                        switch (fd.FieldType.Name)
                                        {
                                            case "Int16":
                                                fd.SetValue(bindobj, (short)uIHelp.DefValue);
                                                IsSuccess = true;
                                                break;
                                            case "Int32":
                                                fd.SetValue(bindobj, (int)uIHelp.DefValue);
                                                IsSuccess = true;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

        }

    }
}
