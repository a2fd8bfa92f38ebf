/*
 * Shared WinForms helpers plus UIHelpAttribute, which carries per-member metadata such as title,
 * range, unit, group and register layout, and which also hosts a view-model code generator.
 * HelperWin queues short-lived tip forms, and one background loop marshals onto the latest
 * control's UI thread every 200 ms to age, place and close them. It also filters key presses for
 * numeric text boxes and tints a text box by the Max and Min found through the UIComp in its Tag.
 * Its last helper queues UI work from other threads with BeginInvoke. CreateVM reads a model
 * class's source lines and its reflection data and prints a view-model class to the debug output.
 */
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DuiHelpers;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Obvalio.Core.DataModel;
using ShineBus.Frm;
using System.Drawing;
using ShineBus.UI;


namespace ShineBus.WinHelper
{
    public class HelperWin
    {
        /// <summary>
        /// Set once the loop has been started, so later calls only add tips to the queue.
        /// </summary>
        private static bool IsRun = false;
        /// <summary>
        /// Guards ls_TipsBox, which callers append to while the loop's ShowMsg pass walks and
        /// removes from it.
        /// </summary>
        private static object objclock = new object();
        /// <summary>
        /// The most recent non-null control passed in; the poll loop positions tips against it.
        /// </summary>
        private static volatile Control tipControl;
        /// <summary>
        /// Pending and visible tips; each one's Tag holds the passes it has left.
        /// </summary>
        private static List<FrmTipsBox> ls_TipsBox = new List<FrmTipsBox>();
        public static void ShowMessage(string msg, Control control)
        {
            try
            {
                FrmTipsBox f = new FrmTipsBox(msg ?? "");
                // Example: Tag 6 is counted down to 0 over six passes, each showing the tip, and
                // the seventh pass closes it, about 1.2 seconds after it first appears.
                f.Tag = 6;
                lock (objclock) { ls_TipsBox.Add(f); }
                // A null control keeps the previous target, so a later call can show tips without
                // naming one.
                if (control != null) tipControl = control;
                if (!IsRun)
                {
                    // The loop reads the latest control passed in, so tips follow the most recent
                    // live control.
                    Task.Factory.StartNew(() =>
                    {
                        int index = 0;
                        while (true)
                        {
                            try
                            {
                                // Until a live control has been passed in no tip is shown,
                                // since the loop only draws when it has a control.
                                Control c = tipControl;
                                // Disposed controls and controls without a handle are skipped,
                                // because Invoke needs a live handle.
                                if (c != null && !c.IsDisposed && c.IsHandleCreated)
                                {
                                    if (c.InvokeRequired)
                                    {
                                        // Invoke blocks, so a pass finishes on the UI thread
                                        // before the loop sleeps.
                                        c.Invoke(new Action(() => ShowMsg(index, c)));
                                    }
                                    else
                                    { ShowMsg(index, c); }
                                }
                            }
                            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex, LogType.异常, 1); }
                            // This sleep sets the 200 ms pace that turns each tip's Tag count into
                            // display time.
                            Thread.Sleep(200);
                        }
                    });
                    IsRun = true;
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Runs on the control's UI thread, so tips are shown and closed there; holds the lock so
        /// tips added meanwhile wait for the next pass.
        /// </summary>
        private static void ShowMsg(int index, Control control)
        {
            try
            {
                lock (objclock)
                {
                    // The count is cached and adjusted by hand when an item is removed inside the
                    // loop.
                    int len = ls_TipsBox.Count;
                    for (int i = 0; i < len; i++)
                    {
                        FrmTipsBox frmtips = ls_TipsBox[i];
                        int time = (int)frmtips.Tag;

                        if (time <= 0)
                        {
                            frmtips.Close();
                            frmtips.Dispose();
                            ls_TipsBox.Remove(frmtips);
                            // Removal shifts later tips down one slot, so both len and i step back
                            // to visit the tip that moved into slot i.
                            len--; i--;
                            continue;
                        }
                        time--;
                        frmtips.Tag = time;
                        // Example: a control at (100,200) sized 300x40 and a 200x50 tip give X =
                        // 100+150-100 = 150 and Y = 200+40-50-100 = 90, nudged by +1 on even
                        // counts and -1 on odd ones so the tip jitters.
                        if (control != null)
                            frmtips.Location = new Point(control.Location.X + control.Width / 2 - frmtips.Width / 2,
                                 control.Location.Y + control.Height - frmtips.Height - 100 + (time % 2 == 0 ? 1 : -1));
                        // Called on every pass; the first call is what makes a newly queued tip
                        // appear.
                        frmtips.Show();
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// KeyPress filter for text boxes holding a signed decimal number.
        /// </summary>
        public static void TextBox_OnlyNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Digits, punctuation and control keys such as backspace pass this test; letters,
                // spaces and symbols such as '+' are swallowed.
                if (!char.IsNumber(e.KeyChar) && !char.IsPunctuation(e.KeyChar) && !char.IsControl(e.KeyChar))
                {
                    e.Handled = true;
                }
                else if (char.IsPunctuation(e.KeyChar))
                {
                    // A sender that is not a TextBox throws below inside the try, and the key is
                    // then let through.
                    TextBox tb = sender as TextBox;
                    if (e.KeyChar == '-')
                    {
                        // A minus is kept only when the caret is at the start and the text has no
                        // minus yet.
                        if (tb.SelectionStart != 0 || tb.Text.IndexOf('-') > -1)
                        {
                            e.Handled = true;
                        }
                    }
                    else if (e.KeyChar == '.')
                    {
                        // Other punctuation, such as a comma, is not checked further and is
                        // accepted.
                        if (tb.Text.IndexOf('.') > -1)
                        {//如果已经存在小数点了
                            e.Handled = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// TextChanged handler that marks out-of-range entries without blocking them.
        /// </summary>
        public static void TextBox_CheckValue_TextChanged(object sender, EventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                UIComp uiComp = textBox.Tag as UIComp;
                if (uiComp != null)
                {
                    double val;
                    // Text that does not parse leaves the colour as it was.
                    if (Double.TryParse(textBox.Text, out val))
                    {
                        // Example: with Max 100 and Min 0, typing 150 turns the box LightYellow
                        // and changing it to 50 turns it White again.
                        if (val > uiComp.uIHelpAttribute.Max || val < uiComp.uIHelpAttribute.Min)
                        {
                            textBox.BackColor = Color.LightYellow;
                        }
                        else
                        {
                            textBox.BackColor = Color.White;
                        }
                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        #region 界面更新
        /// <summary>
        /// 线程中更新界面
        /// </summary>
        /// <param name="control">控件</param>
        /// <param name="action">操作界面操作</param>
        /// <param name="obj">传值</param>
        public static void UpdateUI(Control control, Action<object> action, object obj)
        {
            try
            {
                // A null control or one without a handle means the action is dropped without
                // logging.
                if (control != null && control.IsHandleCreated)
                {
                    //控件的InvokeRequired属性用于判断当前线程是否需要切换。也就是判断当前线程是否不是创建控件的原始线程。
                    //由于.net2.0之后.WinForm中禁止了跨线程调用控件.在线程中使用.point=xxx的方式调用会弹出异常.在线程中可以通过InvokeRequired属性.判断当前线程操作是否不是原始线程.如果不是.则重新调用
                    //线程分为:原始线程要访问界面时无需切换也就是InvokeRequired属性返回false。然后通过control.Invoke代码段,异步无返回对象.执行完即返回,同步有返回对象
                    if (control.InvokeRequired)
                    {
                        while (!control.IsHandleCreated)
                        {//解决窗体关闭时出现“访问已释放句柄“的异常
                            if (control.Disposing || control.IsDisposed) return;
                        }
                        try
                        {
                            // Queues action(obj) on the control's thread and returns without
                            // waiting for it.
                            control.BeginInvoke(action, obj);
                        }
                        catch (Exception ex)
                        {
                            DuiHelperLog.WriteErrorLog(ex, LogType.异常, 1);
                        }
                    }
                    else
                    {
                        try
                        {
                            // On the UI thread too, BeginInvoke defers the action until the
                            // current message is done, so the caller's later code runs first.
                            control.BeginInvoke(action, obj);
                        }
                        catch (Exception ex)
                        {
                            DuiHelperLog.WriteErrorLog(ex, LogType.异常, 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.异常, 1);
            }
        }
        #endregion
    }



    #region  AttributeUsage 特性用法
    [AttributeUsage(AttributeTargets.All)]
    public class UIHelpAttribute : Attribute
    {
        /// <summary>
        /// The metadata fields below are set by the constructors; ones that no constructor sets
        /// keep their defaults.
        /// </summary>
        public CtrlType ctrlType = CtrlType.None;
        public string lang, RUTInfo = null, GroupName = null, Title = null;
        /// <summary>
        /// Stays -1 when the chosen constructor takes no length.
        /// </summary>
        public int Length = -1;//长度限制
        /// <summary>
        /// Unset Max and Min sit at the float extremes, so any value within float range passes the
        /// range check above; DefValue stays float.MinValue when no default is given.
        /// </summary>
        public float Max = float.MaxValue, Min = float.MinValue, DefValue = float.MinValue;//默认的极大值
        public string Remark = null, Unit = null, Tips = null, TitleRemark = null;//单位,提示
        public string group;
        public BDC BDCinfo;
        /// <summary>
        /// The register a value sits at, how many registers it takes and the divisor of its raw
        /// value; the screens that read a block fill TypeCount, Ratio and the config row
        /// (BindingType) from their config file.
        /// </summary>
        public int StartAdd, TypeCount;
        public double Ratio;
        public BDC BindingType;


        /// <summary>
        /// 设置控件类型
        /// </summary>
        /// <param name="lang">抬头显示的</param>
        /// <param name="ctrlType">控件类型</param>
        /// <param name="remark">备注</param>
        public UIHelpAttribute(string lang, CtrlType ctrlType = CtrlType.None, string remark = null)
        {
            // Constructors that take lang copy it into Title as well, so either name reads the
            // same heading.
            this.ctrlType = ctrlType;
            this.lang = lang;
            this.Title = lang;
            this.Remark = remark;
        }

        /// <summary>
        /// The title-only overloads leave lang and the group fields null.
        /// </summary>
        public UIHelpAttribute(string title, string remark = null)
        {
            this.Title = title;
            this.Remark = remark;
        }
        public UIHelpAttribute(string title, int length, string remark = null)
        {
            this.Length = length;
            this.Title = title;
            this.Remark = remark;
        }
        public UIHelpAttribute(string title, float max, float min, string remark = null)
        {
            this.Title = title;
            this.Max = max;
            this.Min = min;
            this.Remark = remark;
        }

        public UIHelpAttribute(string title, int length, float max, float min)
        {
            this.Title = title;
            this.Length = length;
            this.Max = max;
            this.Min = min;
        }

        public UIHelpAttribute(string title, int length, float max, float min, string unit, CtrlType ctrlType = CtrlType.None, string remark = null)
        {
            this.ctrlType = ctrlType;
            this.Title = title;
            this.Length = length;
            this.Max = max;
            this.Min = min;
            this.Remark = remark;
            this.Unit = unit;
        }

        /// <summary>
        /// 带最大值,最小值,单位的属性
        /// </summary>
        /// <param name="lang">抬头显示的</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        public UIHelpAttribute(string lang, float max, float min, string unit, CtrlType ctrlType = CtrlType.None)
        {
            this.ctrlType = ctrlType;
            this.lang = lang;
            this.Title = lang;
            this.Max = max;
            this.Min = min;
            this.Unit = unit;
        }

        /// <summary>
        /// This overload fills GroupName but leaves group null, unlike the other grouped overloads.
        /// </summary>
        public UIHelpAttribute(string groupname, string title, int length, float max, float min, string unit, string remark = null)
        {
            this.GroupName = groupname;
            this.Title = title;
            this.Length = length;
            this.Max = max;
            this.Min = min;
            this.Remark = remark;
            this.Unit = unit;
        }
        /// <summary>
        /// 带分组,最大值,最小值,单位的属性
        /// </summary>
        /// <param name="lang">抬头显示的</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        public UIHelpAttribute(string group, string lang, float max, float min, string unit)
        {
            // group and GroupName are both set to the same value.
            this.group = group;
            this.GroupName = group;
            this.lang = lang;
            this.Title = lang;
            this.Max = max;
            this.Min = min;
            this.Unit = unit;
        }

        /// <summary>
        /// 带最大值,最小值,默认值,单位的属性
        /// </summary>
        /// <param name="lang">抬头显示的</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        public UIHelpAttribute(string group, string lang, float max, float min, float defval, string unit, CtrlType ctrlType, string rtu = null, string Trtu = null)
        {
            this.ctrlType = ctrlType;
            this.group = group;
            this.GroupName = group;
            this.lang = lang;
            this.Title = lang;
            this.Max = max;
            this.Min = min;
            this.DefValue = defval;
            this.Unit = unit;
            // rtu is stored as both RUTInfo and Remark; Trtu goes to TitleRemark.
            this.RUTInfo = rtu;
            this.Remark = rtu;
            this.TitleRemark = Trtu;
        }
        /// <summary>
        /// 带分组,最大值,最小值,默认值,单位,寄存器的属性: the register address, the register count and
        /// the divisor; rtu and Trtu as above.
        /// </summary>
        public UIHelpAttribute(string group, string lang, float max, float min, float defval, string unit, CtrlType ctrlType, ushort startAdd, byte typeCount, double ratio, string rtu = null, string Trtu = null)
            : this(group, lang, max, min, defval, unit, ctrlType, rtu, Trtu)
        {
            // The ushort address and byte count widen to the int fields; the other values are set
            // by the chained constructor first.
            this.StartAdd = startAdd;
            this.TypeCount = typeCount;
            this.Ratio = ratio;
        }

        /// <summary>
        /// 带分组,最大值的属性; the minimum, default, unit and control type may follow.
        /// </summary>
        public UIHelpAttribute(string group, string lang, float max, float min = float.MinValue, float defval = float.MinValue, string unit = null, CtrlType ctrlType = CtrlType.None)
            : this(group, lang, max, min, defval, unit, ctrlType, null, null)
        {
        }

        /// <summary>
        /// 带分组,控件类型的属性
        /// </summary>
        /// <param name="lang">抬头显示的</param>
        /// <param name="ctrlType">控件类型</param>
        public UIHelpAttribute(string group, string lang, CtrlType ctrlType)
        {
            // Max and Min keep their float extremes here, so this overload never narrows the
            // range.
            this.ctrlType = ctrlType;
            this.group = group;
            this.GroupName = group;
            this.lang = lang;
            this.Title = lang;
        }


        #endregion

        #region 类转换为界面 生成代码
        /// <summary>
        /// 类转换为界面
        /// </summary>
        /// <param name="type"></param>
        /// <param name="classpath">根据文件路径得到注释生成代码，一定要求用三个///的注释</param>
        /// <param name="PropertyOrField">模型类是用属性还是字段</param>
        /// <param name="isShowUIHelp">是否加入UIHelp</param>
        public static void CreateVM(Type type, string classpath, bool PropertyOrField, bool isShowUIHelp = false)
        {
            // A static member of this attribute: builds the text of a class VM_<Name> deriving
            // from ViewModelBase, made of a model field, a DataModel property, two constructors,
            // one wrapper per member and a ClearValue override.
            StringBuilder sb = new StringBuilder(500);
            string summary = "";
            int len = 0;
            // The whole source file is read up front; a missing path throws out of CreateVM.
            string[] lines = System.IO.File.ReadAllLines(classpath);
            int length = lines.Length;
            summary = GetSummary("class " + type.Name, lines, ref len);//原文件的

            string firstUIHelp;
            // Returns the wrapper block and sets firstUIHelp to the first member that received a
            // UIHelp attribute.
            string strtype1 = 模型转换(type, PropertyOrField, len, lines, isShowUIHelp, out firstUIHelp);
            sb.AppendLine("/// <summary>");
            sb.AppendLine("/// " + summary);
            sb.AppendLine("/// <summary>");
            sb.AppendLine("public class VM_" + type.Name + " : ViewModelBase");
            sb.AppendLine("{");
            sb.AppendLine("/// <summary>");
            sb.AppendLine("/// 数据模型");
            sb.AppendLine("/// <summary>");
            sb.AppendLine("public " + type.Name + " _DataModel=null;");

            sb.AppendLine("/// <summary>");
            sb.AppendLine("/// 数据模型");
            sb.AppendLine("/// <summary>");
            sb.AppendLine("public override object DataModel");
            sb.AppendLine("{");
            sb.AppendLine("get { return _DataModel; }");
            sb.AppendLine("set{");
            // The generated setter swaps null for a new model, so _DataModel is not left null by
            // an assignment.
            sb.AppendLine(" if (value == null) { value = new " + type.Name + "(); }");
            sb.AppendLine("Set<" + type.Name + ">(ref _DataModel, (" + type.Name + ")value);");
            // When isShowUIHelp is false, firstUIHelp stays null and the emitted call becomes
            // RaisePropertyChanged("").
            sb.AppendLine(" RaisePropertyChanged(\"" + firstUIHelp + "\");");//默认一个属性去触发进行刷新
            sb.AppendLine("}");
            sb.AppendLine("}");

            sb.AppendLine("public VM_" + type.Name + "()");
            sb.AppendLine("{");
            sb.AppendLine(" _DataModel = new " + type.Name + "();");
            sb.AppendLine("}");
            // The parameter is the lowercased type name, for example Pump pump.
            sb.AppendLine("public VM_" + type.Name + "(" + type.Name + " " + type.Name.ToLower() + ")");
            sb.AppendLine("{");
            sb.AppendLine(" _DataModel =" + type.Name.ToLower() + ";");
            sb.AppendLine("}");
            sb.AppendLine(strtype1);

            sb.AppendLine("/// <summary>");
            sb.AppendLine("/// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用");
            sb.AppendLine("/// <summary>");
            sb.AppendLine("public override void ClearValue(){");
            sb.AppendLine(" base.ClearValue();");
            // ClearValue walks the same members the wrappers were built from, chosen by
            // PropertyOrField.
            if (PropertyOrField)
            {
                PropertyInfo[] pps = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                //每个属性值恢复到初始值
                foreach (PropertyInfo propertyInfo in pps)
                {
                    Type t = propertyInfo.PropertyType;
                    // Value types print a default(...) expression; reference and nullable types
                    // print the text null.
                    sb.AppendLine($"{propertyInfo.Name} = {DefaultForType(t)};");
                }
            }
            else
            {
                FieldInfo[] fieldInfos = type.GetFields();
                //每个字段值恢复到初始值
                foreach (var fieldInfo in fieldInfos)
                {
                    Type type1 = fieldInfo.FieldType;
                    // Example: an int field Count emits Count = default(Int32); and a string field
                    // emits Name = null;.
                    sb.AppendLine($"{fieldInfo.Name} = {DefaultForType(type1)};");
                }
            }
            sb.AppendLine("}");

            sb.AppendLine("}");
            // The generated code only goes to the debug output; nothing is returned or saved.
            Debug.WriteLine(sb.ToString());
        }
        /// <summary>
        /// 从字段与属性实现模型转换
        /// </summary>
        /// <param name="type"></param>
        /// <param name="PropertyOrField">模型类是用属性还是字段</param>
        /// <param name="classindex">class所在的lines下标。先获取class里面的summary</param>
        /// <param name="lines">文件内容的行</param>
        /// <param name="isShowUIHelp">是否加入UIHelp</param>
        /// <returns></returns>
        private static string 模型转换(Type type, bool PropertyOrField, int classindex, string[] lines, bool isShowUIHelp, out string firstUIHelp)
        {
            StringBuilder sb = new StringBuilder(500);
            // GetFields() without flags returns public static fields as well as instance ones, so
            // static fields also get wrappers.
            PropertyInfo[] props = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            FieldInfo[] fieldInfos = type.GetFields();
            string summary = "";
            firstUIHelp = null;
            sb.AppendLine("#region " + type.Name + "模型转换");
            if (PropertyOrField)
            {
                foreach (PropertyInfo pi in props)
                {
                    sb.AppendLine("/// <summary>");
                    // Each member's summary comes from the first line at or after classindex that
                    // contains a space followed by its name.
                    summary = GetSummary(pi.Name, lines, ref classindex);
                    sb.AppendLine("/// " + summary.Trim());
                    sb.AppendLine("/// <summary>");
                    if (isShowUIHelp)
                    {
                        // Every emitted attribute uses max 200 and min 0, with a unit guessed from
                        // the summary text by GetUnit.
                        sb.AppendLine("[UIHelp(Langs." + pi.Name + ",200,0, " + GetUnit(summary) + ")]");
                        if (string.IsNullOrEmpty(firstUIHelp))
                        {
                            firstUIHelp = pi.Name;
                        }
                    }
                    // A property cannot be passed by ref, so the setter assigns and raises the
                    // change directly.
                    sb.AppendLine("public " + Obvalio.Core.Base.UIHelpAttribute.CSharpTypeName(pi.PropertyType) + " " + pi.Name + " {get { return  _DataModel." + pi.Name + ";} set { _DataModel." + pi.Name + " = value; RaisePropertyChanged(\"" + pi.Name + "\"); } }");
                    sb.AppendLine();
                }
            }
            else
            {
                foreach (FieldInfo fi in fieldInfos)
                {
                    sb.AppendLine("/// <summary>");
                    summary = GetSummary(fi.Name, lines, ref classindex);
                    sb.AppendLine("/// " + summary.Trim());
                    sb.AppendLine("/// <summary>");
                    if (isShowUIHelp)
                    {
                        sb.AppendLine("[UIHelp(Langs." + fi.Name + ",200,0," + GetUnit(summary) + ")]");
                        if (string.IsNullOrEmpty(firstUIHelp))
                        {
                            firstUIHelp = fi.Name;
                        }
                    }
                    // Fields can be passed by ref, so these setters go through Set, which also
                    // raises the change.
                    sb.AppendLine("public " + Obvalio.Core.Base.UIHelpAttribute.CSharpTypeName(fi.FieldType) + " " + fi.Name + " {get { return  _DataModel." + fi.Name + ";} set { Set(ref _DataModel." + fi.Name + ", value); } }");
                    sb.AppendLine();
                }
            }
            sb.AppendLine("#endregion " + type.Name + "模型转换");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the source text of a UnitType member chosen by keyword; UnitType.Flow is the
        /// default.
        /// </summary>
        public static string GetUnit(string note)
        {
            string unit = "UnitType.Flow";
            // IndexOf > 0 means a keyword counts only after the first character; a note that
            // starts with it falls through to Flow.
            if (note.IndexOf("温度") > 0)
            {
                unit = "UnitType.Temp";
            }
            else if (note.IndexOf("时间") > 0)
            {
                unit = "UnitType.TimeS";
            }
            else if (note.IndexOf("速") > 0)
            {
                unit = "UnitType.Flow";
            }
            return unit;
        }
        public static object DefaultForType(Type targetType)
        {
            // Example: int gives the text default(Int32), while int? and string give null; the
            // result is always a string despite the object return type.
            if (targetType.IsValueType && Nullable.GetUnderlyingType(targetType) == null)
                return "default(" + targetType.Name + ")";
            return "null";
        }
        /// <summary>
        /// Finds the first line after classindex that mentions " " + findkey and returns the text
        /// of the three-line /// summary above it, or an empty string.
        /// </summary>
        private static string GetSummary(string findkey, string[] lines, ref int classindex)
        {
            string summarys = "";
            int length = lines.Length;
            for (int i = classindex; i < length; i++)
            {
                if (lines[i].IndexOf(" " + findkey) > 0)
                {
                    // j allows up to two lines, such as attributes, between the closing </summary>
                    // and the declaration.
                    for (int j = 0; j < 3; j++)
                    {
                        // Expects the three-line form: <summary>, one text line, </summary>; any
                        // longer summary yields an empty string.
                        if (lines[i - j - 1].IndexOf("///") >= 0 && lines[i - j - 1].IndexOf("</summary>") >= 0 && lines[i - j - 2].IndexOf("///") >= 0)
                        {
                            if (lines[i - j - 3].IndexOf("///") >= 0 && lines[i - j - 3].IndexOf("<summary>") >= 0)
                            {
                                int index = lines[i - j - 2].IndexOf("///");
                                // Example: a line "    /// 温度值" yields 温度值, the text after the
                                // slashes with spaces trimmed.
                                summarys = lines[i - j - 2].Substring(index + 3, lines[i - j - 2].Length - index - 3).Trim();
                                break;
                            }
                        }
                    }
                    // Only the first matching line is tried; if its summary is not found, no later
                    // line is searched.
                    break;
                }
            }
            return summarys;
        }
        #endregion
    }

}
