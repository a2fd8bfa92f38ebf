/*
 * Defines a .NET attribute that holds per-member UI metadata: title, group heading, input length,
 * limits, default, unit, control type and remark. It also has a reflection-based generator that
 * prints view-model source text for a model type. The constructors that take Langs values keep
 * each enum value and fill Title or GroupName with the text that PubLangSer.Lang returns. Members
 * that no constructor sets keep their field initialisers, so Length -1, Max float.MaxValue, Min
 * float.MinValue and DefValue float.MinValue mean no value was given. CreateVM reads the model's
 * .cs file, takes comments through GetSummary, gets one wrapper property per member from 模型转换, and
 * then adds DataModel, two constructors and ClearValue around them.
 */
using Obvalio.Core.DataModel;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Obvalio.Core.Base
{
    /// <summary>
    /// UI帮助属性
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class UIHelpAttribute : System.Attribute
    {
        /// <summary>
        /// 对应的语言类型
        /// </summary>
        public Langs lang;
        /// <summary>
        /// 对应的语言组类型
        /// </summary>
        public Langs group;
        /// <summary>
        /// 对应的控件类型
        /// </summary>
        public CtrlType ctrlType = CtrlType.None;
        /// <summary>
        /// 组或显示标题
        /// </summary>
        public string GroupName = null;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title = null;
        /// <summary>
        /// 输入长度
        /// </summary>
        public int Length = -1;
        /// <summary>
        /// 输入值的最大值
        /// </summary>
        public float Max = float.MaxValue;
        /// <summary>
        /// 输入值的最小值
        /// </summary>
        public float Min = float.MinValue;
        /// <summary>
        /// 默认值
        /// </summary>
        public float DefValue = float.MinValue;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark = null;
        /// <summary>
        /// 单位名称
        /// </summary>
        public string Unit = null;
        /// <summary>
        /// 提示
        /// </summary>
        public string Tips = null;

        /// <summary>
        /// 通过语言类型
        /// </summary>
        /// <param name="lang"></param>
        /// <param name="remark"></param>
        public UIHelpAttribute(Langs lang, CtrlType ctrlType = CtrlType.None, string remark = null)
        {
            // Only the control type, language key, resolved title and remark are set here; Length,
            // the limits and the default keep their initial sentinel values.
            this.ctrlType = ctrlType;
            this.lang = lang;
            this.Title = PubLangSer.Lang(lang);
            this.Remark = remark;
        }
        /// <summary>
        /// This text-only form never assigns lang or group, so both keep the default value of
        /// Langs.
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
        /// <summary>
        /// Worked example: [UIHelp("Speed", 100, 0)] binds here, because the int arguments convert
        /// to float and no other three-argument overload accepts them; Length stays -1 and Remark
        /// stays null.
        /// </summary>
        public UIHelpAttribute(string title, float max, float min, string remark = null)
        {
            this.Title = title;
            this.Max = max;
            this.Min = min;
            this.Remark = remark;
        }
        /// <summary>
        /// Four positional values select this form when the second is an int and the last two are
        /// numeric; Remark and Unit stay null.
        /// </summary>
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
        /// Limits, unit and control type come with a language key; GroupName stays null because no
        /// group is passed.
        /// </summary>
        public UIHelpAttribute(Langs lang, float max, float min, string unit, CtrlType ctrlType = CtrlType.None)
        {
            this.ctrlType = ctrlType;
            this.lang = lang;
            this.Title = PubLangSer.Lang(lang);
            this.Max = max;
            this.Min = min;
            this.Unit = unit;
        }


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
        public UIHelpAttribute(Langs group, Langs lang, float max, float min, string unit)
        {
            this.group = group;
            this.GroupName = PubLangSer.Lang(group);
            this.lang = lang;
            this.Title = PubLangSer.Lang(lang);
            this.Max = max;
            this.Min = min;
            this.Unit = unit;
        }
        /// <summary>
        /// This differs from the seven-argument text form only by the required CtrlType before
        /// remark; a CtrlType in seventh place selects this one, and a string there selects the
        /// other.
        /// </summary>
        public UIHelpAttribute(string groupname, string title, int length, float max, float min, string unit, CtrlType ctrlType, string remark = null)
        {
            this.ctrlType = ctrlType;
            this.GroupName = groupname;
            this.Title = title;
            this.Length = length;
            this.Max = max;
            this.Min = min;
            this.Remark = remark;
            this.Unit = unit;
        }

        /// <summary>
        /// One of two constructors that set DefValue; here both the group heading and the title are
        /// resolved from Langs keys.
        /// </summary>
        public UIHelpAttribute(Langs group, Langs lang, float max, float min, float defval, string unit, CtrlType ctrlType)
        {
            this.ctrlType = ctrlType;
            this.group = group;
            this.GroupName = PubLangSer.Lang(group);
            this.lang = lang;
            this.Title = PubLangSer.Lang(lang);
            this.Max = max;
            this.Min = min;
            this.DefValue = defval;
            this.Unit = unit;
        }
        /// <summary>
        /// A group heading and a title given as text, with limits and a default (007's VM_BMModel).
        /// </summary>
        public UIHelpAttribute(string groupname, string title, float max, float min, float defval)
        {
            this.GroupName = groupname;
            this.Title = title;
            this.Max = max;
            this.Min = min;
            this.DefValue = defval;
        }
        /// <summary>
        /// Only the headings and the control type are given, so length, limits, default and unit
        /// keep their initial values.
        /// </summary>
        public UIHelpAttribute(Langs group, Langs lang, CtrlType ctrlType)
        {
            this.ctrlType = ctrlType;
            this.group = group;
            this.GroupName = PubLangSer.Lang(group);
            this.lang = lang;
            this.Title = PubLangSer.Lang(lang);
        }


        /// <summary>
        /// 创建界面绑定ViewModel
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="classpath">类所在.cs的路径</param>
        /// <param name="PropertyOrField">查找是属性还是成员字段</param>
        /// <param name="isShowUIHelp">生成出来的ViewModel是否添加UIHelp标签</param>
        public static void CreateVM(Type type, string classpath, bool PropertyOrField, bool isShowUIHelp = false)
        {
            StringBuilder sb = new StringBuilder(500);
            string classNote = "";
            int classindex = 0;
            // The whole source file is read up front; a missing path makes File.ReadAllLines throw
            // before anything is built.
            string[] lines = File.ReadAllLines(classpath);
            int linescount = lines.Length;
            // Searching for "class " plus the type name finds the declaration line, whose
            // single-line summary becomes the generated class comment. GetSummary reads classindex
            // without changing it, so every member lookup also scans from that same start.
            classNote = GetSummary("class " + type.Name, lines,ref classindex);
            string frsrPro = "";
            // frsrPro receives the name of the first member that got a UIHelp tag, and it stays
            // null when isShowUIHelp is false.
            string strpro = 模型转换(type, PropertyOrField, classindex, lines, isShowUIHelp,out frsrPro);
            sb.AppendLine("/// <summary>");
            sb.AppendLine("/// " + classNote);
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
            // The generated setter replaces a null model with a new instance, so the wrappers that
            // dereference _DataModel get an object after DataModel is assigned.
            sb.AppendLine(" if (value == null) { value = new "+ type.Name + "(); }");
            sb.AppendLine("Set<" + type.Name + ">(ref _DataModel, (" + type.Name + ")value);");
            // When frsrPro is null, string concatenation turns it into an empty string, so the
            // generated line reads RaisePropertyChanged("").
            sb.AppendLine(" RaisePropertyChanged(\""+ frsrPro + "\");");
            sb.AppendLine("}");
            sb.AppendLine("}");
            sb.AppendLine("public VM_" + type.Name + "()");
            sb.AppendLine("{");
            sb.AppendLine(" _DataModel = new " + type.Name + "();");
            sb.AppendLine("}");
            sb.AppendLine("public VM_" + type.Name + "(" + type.Name + " " + type.Name.ToLower() + ")");
            sb.AppendLine("{");
            sb.AppendLine(" _DataModel =" + type.Name.ToLower() + ";");
            sb.AppendLine("}");
            sb.AppendLine(strpro);
            sb.AppendLine("/// <summary>");
            sb.AppendLine("/// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用");
            sb.AppendLine("/// <summary>");
            sb.AppendLine("public override void ClearValue(){");
            sb.AppendLine(" base.ClearValue();");
            // ClearValue uses the same PropertyOrField choice as the wrapper region, so each reset
            // assignment targets a generated wrapper, which writes through to _DataModel.
            if (PropertyOrField)
            {
                PropertyInfo[] propertyInfos = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);//属性
                foreach (PropertyInfo item in propertyInfos)
                {
                    Type fieldType = item.PropertyType;
                    // A value type writes a default(...) expression of its type, and a reference
                    // type writes the word null.
                    sb.AppendLine(string.Format("{0} = {1};", item.Name, fieldType.IsValueType ? "default(" + CSharpTypeName(fieldType) + ")" : DefaultForType(fieldType)));
                }
            }
            else
            {
                // GetFields() with no flags returns public fields, static ones included, so a
                // static field would also get a reset line.
                FieldInfo[] fieldInfos = type.GetFields();//字段
                foreach (FieldInfo item in fieldInfos)
                {
                    Type fieldType = item.FieldType;
                    sb.AppendLine(string.Format("{0} = {1};", item.Name, fieldType.IsValueType ? "default(" + CSharpTypeName(fieldType) + ")" : DefaultForType(fieldType)));
                }
            }
            sb.AppendLine("}");
            sb.AppendLine("}");
            // The class text is neither returned nor saved. Debug.WriteLine calls are compiled out
            // of builds without the DEBUG symbol, so in those builds nothing is emitted.
            Debug.WriteLine(sb.ToString());
        }

        /// <summary>
        ///  模型转换
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="PropertyOrField">查找是属性还是成员字段</param>
        /// <param name="classindex">类声明的偏移位置</param>
        /// <param name="lines">类文件内容行列表</param>
        /// <param name="isShowUIHelp">生成出来的ViewModel是否添加UIHelp标签</param>
        /// <param name="firstUIHelp">生成的第几个UIHelp的值</param>
        /// <returns></returns>
        static string 模型转换(Type type, bool PropertyOrField, int classindex, string[] lines, bool isShowUIHelp,out string firstUIHelp)
        {
            StringBuilder sb = new StringBuilder(500);
            // Both member lists are read, but only the one that PropertyOrField selects is used.
            PropertyInfo[] propertyInfos = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);//属性
            FieldInfo[] fieldInfos = type.GetFields();//字段
            string note = "";
            firstUIHelp = null;
            sb.AppendLine("#region " + type.Name + "模型转换");
            if (PropertyOrField)
            {
                foreach (PropertyInfo item in propertyInfos)
                {
                    sb.AppendLine("/// <summary>");
                    // The summary found here feeds both the generated doc comment and, through
                    // GetUnit, the unit argument of the UIHelp tag.
                    note = GetSummary(item.Name, lines, ref classindex);
                    sb.AppendLine("/// " + note.Trim());
                    sb.AppendLine("/// <summary>");
                    if (isShowUIHelp)
                    {
                        // This writes a tag with a Langs member named exactly like the model
                        // member, max 200 and min 0; the generated code compiles only if Langs has
                        // that member.
                        sb.AppendLine("[UIHelp(Langs."+ item.Name + ",200,0, "+ GetUnit(note) + ")]");
                        if (string.IsNullOrEmpty(firstUIHelp))
                        {
                            firstUIHelp = item.Name;
                        }
                    }
                    // C# cannot pass a property by ref, so this wrapper compares with Equals and
                    // raises the change itself instead of calling Set as the field branch does.
                    sb.AppendLine("public " + CSharpTypeName(item.PropertyType) + " " + item.Name + " {get { return  _DataModel." + item.Name + ";} set { if (!Equals(_DataModel." + item.Name + ", value)) { _DataModel." + item.Name + " = value; RaisePropertyChanged(\"" + item.Name + "\"); } } }");
                    sb.AppendLine("");
                }
            }
            else
            {          
                foreach (FieldInfo item in fieldInfos)
                {
                    sb.AppendLine("/// <summary>");
                    note = GetSummary(item.Name, lines, ref classindex);
                    sb.AppendLine("/// " + note.Trim());                   
                    sb.AppendLine("/// <summary>");
                    if (isShowUIHelp)
                    {
                        sb.AppendLine("[UIHelp(Langs." + item.Name + ",200,0," + GetUnit(note) + ")]");
                        if (string.IsNullOrEmpty(firstUIHelp))
                        {
                            firstUIHelp = item.Name;
                        }
                    }

                    // A field of _DataModel can be passed by ref, so the generated setter hands it
                    // straight to Set.
                    sb.AppendLine("public " + CSharpTypeName(item.FieldType) + " " + item.Name + " {get { return  _DataModel." + item.Name + ";} set { Set(ref _DataModel." + item.Name + ", value); } }");
                    sb.AppendLine("");
                }
            }
            sb.AppendLine("#endregion " + type.Name + "模型转换");
            return sb.ToString();
        }
        /// <summary>
        /// 根据 计算单位
        /// </summary>
        /// <param name="note">备注或描述</param>
        /// <returns></returns>
        public static string GetUnit(string note)
        {
            // Flow is the fallback when no keyword matches.
            string unit = "UnitType.Flow";
            // IndexOf(...) > 0 needs the keyword after the first character. For "出口温度" the index
            // is 2 and Temp is chosen, but a note that starts with "温度" gives 0 and falls through
            // to Flow. The keywords are tried in the order 温度, 时间, 速, so a note containing both 温度
            // and 时间 gets Temp.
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
        /// <summary>
        /// 默认值
        /// </summary>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static object DefaultForType(Type targetType)
        {
            // Value types get a boxed default instance and reference types get the text "null";
            // CreateVM calls this only for reference types, so there it always yields "null".
            return targetType.IsValueType ? Activator.CreateInstance(targetType) : "null";
        }

        public static string CSharpTypeName(Type t)
        {
            // Non-generic types return the bare CLR name without namespace, such as Int32 or
            // String[], so generated code needs matching using directives.
            if (!t.IsGenericType) return t.Name;
            // A generic name carries an arity suffix. Dictionary`2 is cut at the backtick and
            // rebuilt with recursively named arguments, giving for example Dictionary<String,
            // List<Int32>>; Nullable<int> becomes Nullable<Int32>.
            int tick = t.Name.IndexOf('`');
            string name = tick < 0 ? t.Name : t.Name.Substring(0, tick);
            return name + "<" + string.Join(", ", t.GetGenericArguments().Select(CSharpTypeName).ToArray()) + ">";
        }

        /// <summary>
        /// 获取注释
        /// </summary>
        /// <param name="findkey">寻找的key</param>
        /// <param name="lines">.cs文件行</param>
        /// <param name="classindex">偏移位置</param>
        /// <returns></returns>
        private static string GetSummary(string findkey, string[] lines, ref int classindex)
        {
            string rev = "";
            int linescount = lines.Length;
            // The scan starts at classindex and takes the first line that contains a space
            // followed by findkey past column zero. This also matches lines where findkey is only
            // the start of a longer word, such as " Max" inside " MaxFlow".
            for (int i = classindex; i < linescount; i++)
            {
                if (lines[i].IndexOf(" " + findkey) > 0)
                {
                    // Looks up to three lines above the match for a closing </summary>. The line
                    // just above that must be ///, and the one above that must open <summary>.
                    // Only single-line summaries are picked up.
                    for (int j = 0; j < 3; j++)
                    {
                        // Worked example: with lines "/// <summary>", "/// Inlet flow", "///
                        // </summary>" and "public float F { get; set; }", the match sits at i, j =
                        // 0 fits, and "Inlet flow" is returned. One attribute line between the
                        // summary and the member moves the hit to j = 1.
                        if (lines[i - j - 1].IndexOf("///") >= 0 && lines[i - j - 1].IndexOf("</summary>") >= 0)
                        {
                            if (lines[i - j - 2].IndexOf("///") >= 0)
                            {
                                // The index i - j - 3 needs the match to lie at least j + 3 lines
                                // into the file; nearer the top an index goes negative and the
                                // array access throws IndexOutOfRangeException.
                                if (lines[i - j - 3].IndexOf("///") >= 0 && lines[i - j - 3].IndexOf("<summary>") >= 0)
                                {
                                    int index = lines[i - j - 2].IndexOf("///");
                                    rev = lines[i - j - 2].Substring(index + 3, lines[i - j - 2].Length - index - 3).Trim();
                                    break;
                                }
                            }
                        }
                    }
                    // The outer scan ends at the first matching line even when no summary was
                    // found there, so an empty string is returned and later lines are not tried.
                    break;
                }
            }
            return rev;
        }
    }

}
