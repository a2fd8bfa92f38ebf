/*
 * Loads two slash-separated text files per module into lookup tables. One maps each component's
 * English name, Chinese name and data field to a ComponentItem. The other lists the peak names
 * shown in results, where a '+'-joined name stands for several components sharing one peak in a
 * given ratio. Init builds both paths and must load items before names, because name lines are
 * resolved through the language-specific item maps. SplitComponentNames and ConcatComponentNames
 * edit the name list and map together, and SaveComponentNameToFile writes the list back in the
 * format the name loader reads. PeakListToHistoryData and ChangeHistoricalConData use the field
 * map to move concentrations between peak results and HistoricalConData properties by reflection.
 */
using ChromatogramComponent;
using DuiHelpers;
using Obvalio.Component.Frm;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using SolveBex.DbHelperSqlite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Obvalio.Component.Chromatogram
{
    /// <summary>
    /// 分析组分辅助类
    /// </summary>
    public class HelperComponent
    {
        /// <summary>
        /// 系统模块类型
        /// </summary>
        public ModulesType ModuleType;
        /// <summary>
        /// 系统模块名称
        /// </summary>
        public string ModuleName => Enum.GetName(typeof(ModulesType), ModuleType);

        #region 组分相关表数据数据
        /// <summary>
        /// 组分Item路径
        /// </summary>
        public string ComponentItemPath = null;

        /// <summary>
        /// 组分名称路径
        /// </summary>
        public string ComponentNamePath = null;

        /// <summary>
        /// 组分名称
        /// </summary>
        public string ComponentNameCodePath = null;

        /// <summary>
        /// 组分名称
        /// </summary>
        public string ComponentNameHJPath = null;

        /// <summary>
        /// 组分列表
        /// </summary>
        private List<ComponentItem> lsComponentItem = new List<ComponentItem>();

        /// <summary>
        /// 字段级map
        /// </summary>
        private Dictionary<string, ComponentItem> DicField = new Dictionary<string, ComponentItem>();
        /// <summary>
        /// 中文名级map
        /// </summary>
        private Dictionary<string, ComponentItem> DicCN = new Dictionary<string, ComponentItem>();

        /// <summary>
        /// 英文名级map
        /// </summary>
        private Dictionary<string, ComponentItem> DicEN = new Dictionary<string, ComponentItem>();

        /// <summary>
        /// 组分名称列表
        /// </summary>
        private List<ComponentName> lsComponentNames = new List<ComponentName>() { };

        /// <summary>
        /// 组分名称map
        /// </summary>
        private Dictionary<string, ComponentName> DicComponentNames = new Dictionary<string, ComponentName>();

        /// <summary>
        /// The constructor is private, so outside code reaches the helper through Single, which has
        /// empty tables and null paths until Init is called.
        /// </summary>
        private HelperComponent()
        {
        }
        /// <summary>
        /// 通过文件查找组分相关数据
        /// </summary>
        public void Init(ModulesType moduleType)
        {
            this.ModuleType = moduleType;
            // Both paths combine the program folder with ModuleName, e.g. a module named Xa reads
            // Config\CompNameXa.txt and Config\ComponentNamesXa.txt. The name file is also the one
            // SaveComponentNameToFile overwrites. Enum.GetName gives null for an undefined module
            // value, which leaves the suffix empty.
            ComponentItemPath = Service.ProgramDir + "\\Config\\CompName" + ModuleName + ".txt";
            ComponentNamePath = Service.ProgramDir + "\\Config\\ComponentNames" + ModuleName + ".txt";

            // Items must load first, because each name line is resolved with
            // GetComponentItemByName, which reads DicCN or DicEN. With the calls swapped, every
            // Items entry would be null.
            LoadComponentItemFromFile();
            LoadComponentNameFromFile();
        }

        /// <summary>
        /// 加载所有组分名称(ComponentItem.Txt)
        /// </summary>
        public void LoadComponentItemFromFile()
        {
            // A missing or unreadable file, or a repeated key, is caught here and logged, and
            // whatever was loaded up to that point stays.
            try
            {
                // The list and all three maps are cleared together, so a reload never mixes old
                // and new entries.
                lsComponentItem.Clear();
                DicField.Clear();
                DicCN.Clear();
                DicEN.Clear();
                // Each line reads English name / Chinese name / field, e.g. 'Xe/Xc/F1' gives EN
                // Xe, CN Xc and Field F1. Parts after the third are ignored.
                string[] componentItems = File.ReadAllLines(ComponentItemPath);
                if (componentItems.Length != 0)
                {
                    ComponentItem component = new ComponentItem();
                    int j = 0;
                    foreach (string str in componentItems)
                    {
                        string[] strComponent = str.Split('/');
                        // Lines with fewer than three parts, such as blank lines, are skipped
                        // without error.
                        if (strComponent.Length >= 3)
                        {
                            component = new ComponentItem();
                            component.EN = strComponent[0];
                            component.CN = strComponent[1];
                            component.Field = strComponent[2];
                            lsComponentItem.Add(component);
                            // Dictionary.Add throws on a repeated key, so a field, Chinese name or
                            // English name that appears twice ends the load at that line. That
                            // item is then already in the list and in any map it was added to
                            // before the throw.
                            DicField.Add(component.Field, component);
                            DicCN.Add(component.CN, component);
                            DicEN.Add(component.EN, component);
                        }
                        j++;
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Syslog);
            }
        }

        /// <summary>
        /// 加载提取的所有组分名称(ComponentNames.Txt)
        /// </summary>
        public void LoadComponentNameFromFile()
        {
            // This loader has no try, so a missing name file or a repeated display name throws to
            // the caller after the tables have already been cleared.
            lsComponentNames.Clear();
            DicComponentNames.Clear();
            string[] cmpNames = File.ReadAllLines(ComponentNamePath);
            int len = cmpNames.Length;
            for (int i = 0; i < len; i++)
            {
                string strConnantName = cmpNames[i];
                // A line reads Chinese name / English name / ratio. The active language picks
                // which name becomes the display name and which item map it is resolved against.
                string[] cnName = strConnantName.Split('/');
                ComponentName cItem = new ComponentName();
                if (PubLangSer.Language == "CN")
                {
                    // In Chinese mode every line, even a blank one, yields an entry, because part
                    // 0 always exists.
                    cItem.Name = cnName[0];
                }
                else
                {
                    // A non-CN name is only read when the line has at least two parts, and other
                    // lines are skipped.
                    if (cnName.Length > 1)
                    {
                        cItem.Name = cnName[1];
                    }
                    else
                    {
                        continue;
                    }
                }
                // A name containing '+' is a merged peak, and each part is resolved to an item. A
                // part with no matching item leaves a null in Items.
                if (cItem.Name.IndexOf('+') > -1)
                {
                    //如果是多峰，则从组分中查找
                    string[] names = cItem.Name.Split('+');
                    int namesLen = names.Length;
                    // The default gives each part one share, e.g. 'Xa+Xb+Xc' gets Ratio '1:1:1',
                    // RatioVals {1,1,1} and RatioTotalVal 3.
                    string ratio = "1";
                    ComponentItem[] mfItems = new ComponentItem[namesLen];
                    for (int j = 0; j < namesLen; j++)
                    {
                        mfItems[j] = GetComponentItemByName(names[j]);
                        if (j == 0) ratio = "1"; else ratio += ":1";
                    }
                    cItem.Items = mfItems;
                    lsComponentNames.Add(cItem);
                    DicComponentNames.Add(cItem.Name, cItem);
                    // The default is applied only while Ratio is empty. A ratio from the line's
                    // third part is applied below and overrides it.
                    if (string.IsNullOrEmpty(cItem.Ratio))
                    {
                        cItem.Ratio = ratio;
                        cItem.RatioVals = new double[namesLen];
                        for (int k = 0; k < namesLen; k++)
                        {
                            cItem.RatioVals[k] = 1.0;
                        }
                        cItem.RatioTotalVal = namesLen;
                    }
                }
                else
                {
                    // A plain name becomes a one-item entry, and no ratio values are set for it
                    // here.
                    ComponentItem mfItem = GetComponentItemByName(cItem.Name);
                    cItem.Items = new ComponentItem[] { mfItem };
                    lsComponentNames.Add(cItem);
                    DicComponentNames.Add(cItem.Name, cItem);
                }
                //修改分峰配比的方式 2023.12.13
                if (cnName.Length >= 3 && strConnantName.IndexOf('+') > -1)
                {
                    // Ratio takes the third part even when it is empty or has the wrong count, so
                    // the stored string can disagree with RatioVals. SaveComponentNameToFile
                    // rejects such a merged entry until Ratio is corrected.
                    cItem.Ratio = cnName[2];
                    if (!string.IsNullOrEmpty(cItem.Ratio))
                    {
                        string[] strRatio = cItem.Ratio.Split(':');
                        // A ratio whose count differs from the item count keeps the equal default shares.
                        // A part that fails to parse counts as 0 and adds nothing to the total, so
                        // "2:x" gives values {2,0} with a total of 2.
                        if (strRatio.Length == cItem.Items.Length)
                        {
                            int strRatioLen = strRatio.Length;
                            double[] ratioVals = new double[strRatioLen];
                            cItem.RatioTotalVal = 0;
                            for (int g = 0; g < strRatioLen; g++)
                            {
                                double val;
                                if (double.TryParse(strRatio[g], out val))
                                {
                                    ratioVals[g] = val;
                                    // RatioTotalVal is reset above before summing, because it may
                                    // already hold the equal default total.
                                    cItem.RatioTotalVal += val;
                                }
                            }
                            cItem.RatioVals = ratioVals;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存组分列表
        /// </summary>
        public void SaveComponentNameToFile()
        {
            // Any exception while building or writing is caught here, which shows the failure
            // message and logs it. One example is an Items entry left null by an unknown part
            // name.
            try
            {
                string strContent = null;
                int namesLen = lsComponentNames.Count;
                for (int i = 0; i < namesLen; i++)
                {
                    ComponentName cNameItem = lsComponentNames[i];
                    // Only merged entries are checked. A failure on any one of them returns before
                    // anything is written, so the file keeps its previous content.
                    if (cNameItem.Items.Length > 1)
                    {
                        if (string.IsNullOrEmpty(cNameItem.Ratio))
                        {
                            FrmMesssageBox.ShowMsgBox("保存失败:" + cNameItem.Name + "发分配比例不能为空!", true);
                            return;
                        }
                        string[] ratios = cNameItem.Ratio.Split(':');
                        if (ratios.Length != cNameItem.Items.Length)
                        {
                            FrmMesssageBox.ShowMsgBox("保存失败:" + cNameItem.Name + "发分配比例数量和项目数量不一致!", true);
                            return;
                        }
                        int ratioLen = ratios.Length;
                        bool isTRU = false;
                        double[] ratioVals = new double[ratioLen];
                        // RatioVals and RatioTotalVal are recomputed from the Ratio string, so
                        // edits to Ratio take effect here, e.g. '1:3' gives {1,3} and a total of
                        // 4.
                        cNameItem.RatioTotalVal = 0.0;
                        for (int j = 0; j < ratioLen; j++)
                        {
                            double val;
                            if (!double.TryParse(ratios[j], out val))
                            {
                                isTRU = true;
                                break;
                            }
                            ratioVals[j] = val;
                            cNameItem.RatioTotalVal += val;
                        }
                        if (isTRU)
                        {
                            FrmMesssageBox.ShowMsgBox("保存失败:" + cNameItem.Name + "发分配比例必须是数字!", true);
                            return;
                        }
                        cNameItem.RatioVals = ratioVals;
                    }

                    string strCNName = null;
                    string strENName = null;
                    foreach (ComponentItem item in cNameItem.Items)
                    {
                        strCNName += item.CN + "+";
                        strENName += item.EN + "+";
                    }
                    // The name strings start as null, which string concatenation treats as empty,
                    // and TrimEnd drops the trailing '+' left by the loop.
                    strCNName = strCNName.TrimEnd('+');
                    strENName = strENName.TrimEnd('+');
                    // Each line is rebuilt as Chinese names / English names / ratio, the format
                    // LoadComponentNameFromFile reads. For example, items Xc/Xe and Yc/Ye with
                    // Ratio '1:3' give 'Xc+Yc/Xe+Ye/1:3'. A null Ratio becomes an empty third
                    // part.
                    strContent += strCNName + "/" + strENName + "/" + cNameItem.Ratio + "\r\n";
                }
                // The whole file is written in one call. A false result from SaveFile shows the
                // failure message without throwing.
                if (DuiHelperFile.SaveFile(strContent, ComponentNamePath))
                    HelperWin.ShowMessage(PubLangSer.Lang(Langs.Lang_02148));
                else
                    HelperWin.ShowMessage(PubLangSer.Lang(Langs.Lang_02150));
            }
            catch (Exception ex)
            {
                HelperWin.ShowMessage(PubLangSer.Lang(Langs.Lang_02150));
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Syslog);
            }
        }

        /// <summary>
        /// 所有组分列表
        /// </summary>
        public List<ComponentItem> ComponentList
        {
            // Returns the live list rather than a copy. Changes made through it do not update the
            // field and name maps.
            get { return lsComponentItem; }
        }

        /// <summary>
        /// 分析结果组分列表
        /// </summary>
        public List<ComponentName> ComponentNameList
        {
            // Returns the live list that the split, merge and save methods work on. Entries added
            // or removed through it are not reflected in the map that GetComponentNames reads.
            get { return lsComponentNames; }
        }

        /// <summary>
        /// 通过Field查找组分对象
        /// </summary>
        /// <param name="filed"></param>
        /// <returns></returns>
        public ComponentItem GetComponentItem(string filed)
        {
            ComponentItem result = null;
            // A null field makes ContainsKey throw ArgumentNullException, and any other unknown
            // field gives null.
            if (DicField.ContainsKey(filed))
            {
                result = DicField[filed];
            }
            return result;
        }
        /// <summary>
        /// 通过中文名或者英文名
        /// </summary>
        /// <param name="CNorENName"></param>
        /// <returns></returns>
        public ComponentItem GetComponentItemByName(string CNorENName)
        {
            ComponentItem result = null;
            // The map used follows the active language, so a Chinese name gives null while the
            // language is not CN, and an English name gives null while it is.
            if (PubLangSer.Language == "CN")
            {
                if (DicCN.ContainsKey(CNorENName))
                {
                    result = DicCN[CNorENName];
                }
            }
            else
            {
                if (DicEN.ContainsKey(CNorENName))
                {
                    result = DicEN[CNorENName];
                }
            }
            return result;
        }

        /// <summary>
        /// 通过组分中文名称或英文名称获取组分名称实体
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ComponentName GetComponentNames(string name)
        {
            ComponentName result = null;
            // Keys are display names as loaded, split or merged, so a merged entry is found only
            // by its full '+'-joined name.
            if (DicComponentNames.ContainsKey(name))
            {
                result = DicComponentNames[name];
            }
            return result;
        }

        /// <summary>
        /// 分离组件
        /// </summary>
        /// <param name="componentName"></param>
        public void SplitComponentNames(ComponentName componentName)
        {
            try
            {
                string name = componentName.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    // Only merged names are split, and a plain or empty name leaves the list and
                    // map unchanged.
                    if (name.IndexOf('+') > -1)
                    {
                        // The parts take the merged entry's place in order, e.g. 'Xa+Xb' at
                        // position 2 becomes Xa at 2 and Xb at 3. Each part is a one-item entry
                        // named in the active language, with no ratio values assigned here.
                        int index = lsComponentNames.IndexOf(componentName);
                        int items = componentName.Items.Length;

                        for (int i = 0; i < items; i++)
                        {
                            ComponentName cname = new ComponentName()
                            {
                                Items = new ComponentItem[] { componentName.Items[i] }
                            };
                            if (PubLangSer.Language == "CN")
                            {
                                cname.Name = componentName.Items[i].CN;
                            }
                            else
                            {
                                cname.Name = componentName.Items[i].EN;
                            }
                            // A part name already in the map makes Add throw. The empty catch then
                            // keeps the changes made so far, and the merged key stays in the map.
                            DicComponentNames.Add(cname.Name, cname);
                            if (i == 0)
                                lsComponentNames[index] = cname;
                            else
                                lsComponentNames.Insert(index + i, cname);
                        }
                        // The merged key is removed only after every part has been added.
                        DicComponentNames.Remove(name);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 批量合并组件属性
        /// </summary>
        /// <param name="nameList"></param>
        /// <returns></returns>
        public string ConcatComponentNames(List<ComponentName> nameList)
        {
            string result = "";
            // A null list, or one with fewer than two entries, returns an empty string and changes
            // nothing.
            if (nameList != null && nameList.Count > 1)
            {
                try
                {
                    //上一次选择组分位置
                    result = nameList[0].Name;
                    int index = lsComponentNames.IndexOf(nameList[0]);
                    DicComponentNames.Remove(nameList[0].Name);

                    // Items are concatenated in list order, so merging an existing 'Xa+Xb' with Xc
                    // yields three items under the name 'Xa+Xb+Xc'.
                    ComponentItem[] mfItems = nameList[0].Items;

                    for (int i = 1; i < nameList.Count; i++)
                    {
                        result += "+" + nameList[i].Name;
                        ComponentItem[] mfItemstemp = nameList[i].Items;
                        List<ComponentItem> both = new List<ComponentItem>();
                        both.AddRange(mfItems);
                        both.AddRange(mfItemstemp);
                        mfItems = both.ToArray();

                        // Entries after the first are removed from both the list and the map. The
                        // first stays in the list so its position can hold the merged entry.
                        lsComponentNames.Remove(nameList[i]);
                        DicComponentNames.Remove(nameList[i].Name);
                    }
                    ComponentName fusion = new ComponentName()
                    {
                        Name = result,
                        Items = mfItems
                    };
                    DicComponentNames.Add(result, fusion);
                    // The merged entry gets one share per item with every RatioVals value at 1.0,
                    // so any ratio the inputs had is dropped, e.g. three items give '1:1:1'.
                    string ratio = "";
                    int len = mfItems.Length;
                    fusion.RatioVals = new double[len];
                    for (int i = 0; i < len; i++)
                    {
                        if (i == 0) ratio = "1"; else ratio += ":1";
                        fusion.RatioVals[i] = 1.0;
                        fusion.RatioTotalVal += 1;
                    }
                    fusion.Ratio = ratio;
                    // The position is looked up again after the removals, because removing entries
                    // that stood before the first one shifts it down.
                    index = lsComponentNames.IndexOf(nameList[0]);
                    lsComponentNames[index] = fusion;
                }
                catch (Exception)
                {
                }
            }
            return result;
        }

        /// <summary>
        /// 将峰结果中的组分转换为历史组分命名
        /// </summary>
        /// <param name="his"></param>
        /// <returns></returns>
        public Dictionary<string, double> ChangeHistoricalConData(HistoricalConData his)
        {
            // The field map is reloaded when it is empty, e.g. if this runs before Init. With no
            // path set yet, the loader only logs an error and the result stays empty.
            if (DicField == null || DicField.Count == 0)
            {
                LoadComponentItemFromFile();
            }
            Dictionary<string, double> resultList = new Dictionary<string, double>();

            Type type = typeof(HistoricalConData);//HistoricalConData 和前台组分一一对应
            PropertyInfo[] propertys = type.GetProperties();
            int proLen = propertys.Length;
            for (int i = 0; i < proLen; i++)
            {
                string field = propertys[i].Name;
                if (DicField.ContainsKey(field))
                {
                    if (PubLangSer.Language == "CN")
                    {
                        resultList.Add(DicField[field].CN, Convert.ToDouble(propertys[i].GetValue(his)));

                    }
                    else
                    {
                        resultList.Add(DicField[field].EN, Convert.ToDouble(propertys[i].GetValue(his)));

                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// 通过属性名称获取HistoricalConData实例属性值
        /// </summary>
        /// <param name="his"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public object GetHistoricalConData(HistoricalConData his, string propertyName)
        {
            object result = null;
            Type type = typeof(HistoricalConData);//HistoricalConData 和前台组分一一对应
            // GetProperty matches a public property by exact, case-sensitive name, and an unknown
            // name gives null instead of throwing.
            PropertyInfo property = type.GetProperty(propertyName);
            if (property != null)
            {
                result = property.GetValue(his);
            }
            return result;
        }

        /// <summary>
        /// 通过分析峰列表转化为历史数据
        /// </summary>
        /// <param name="sample"></param>
        /// <returns></returns>
        public HistoricalConData PeakListToHistoryData(ChromatogramComponent.Sample sample)
        {
            HistoricalConData result = null;
            try
            {
                // A null sample returns null. So does any exception inside, since the catch is
                // empty and result is set only at the end.
                if (sample != null)
                {
                    HistoricalConData his = new HistoricalConData();
                    his.SampleName = sample.Id;
                    his.TVOC = 0;
                    // The total is summed over every peak, including peaks whose name matches no
                    // component, and stays decimal until the end.
                    decimal concent = 0;
                    var resultList = new Dictionary<string, double>();
                    var peakList = sample.PeakList;
                    Type type = typeof(SolveBex.DbHelperSqlite.HistoricalConData);
                    foreach (var peak in peakList)
                    {
                        concent += peak.Concentration;
                        string name = peak.Name;
                        if (name.IndexOf('+') > -1)
                        {
                            string[] names = name.Split('+');
                            // Lookups use the shared Single instance, so its tables must have been
                            // loaded by Init.
                            ComponentName mfItem = HelperComponent.Single.GetComponentNames(name);
                            if (mfItem != null)
                            {
                                // Part names are taken from the peak name by position, so they
                                // must follow the order of the entry's Items and RatioVals. If
                                // there are fewer parts than items, the index error empties the
                                // result.
                                for (int z = 0; z < mfItem.Items.Length; z++)
                                {
                                    // A merged peak is split by ratio. For example, 10 with a
                                    // ratio of 1:3 gives 2.5 and 7.5.
                                    ComponentItem partItem = HelperComponent.Single.GetComponentItemByName(names[z]);
                                    // A field already present in resultList makes Add throw, and
                                    // the outer catch turns that into a null result. This applies
                                    // to both merged branches.
                                    if (partItem != null)
                                        resultList.Add(partItem.Field, Math.Round((Double)peak.Concentration * mfItem.RatioVals[z] / mfItem.RatioTotalVal, 2));
                                }
                            }
                            else
                            {
                                // Without a matching entry, each known part gets an equal share,
                                // e.g. 10 over three parts gives 3.33 each. Math.Round rounds half
                                // to even.
                                foreach (string str in names)
                                {
                                    ComponentItem strItem = HelperComponent.Single.GetComponentItemByName(str);
                                    if (strItem != null)
                                        resultList.Add(strItem.Field, Convert.ToDouble(Math.Round(peak.Concentration / names.Length, 2)));
                                }
                            }

                        }
                        else
                        {
                            ComponentItem cname = HelperComponent.Single.GetComponentItemByName(name);
                            if (cname != null)
                            {
                                // A repeated plain name keeps the first peak's value. Later peaks
                                // with the same field are skipped, though their concentration
                                // still counts toward TVOC.
                                if (resultList.ContainsKey(cname.Field))
                                {
                                }
                                else
                                {
                                    resultList.Add(cname.Field, Convert.ToDouble(Math.Round(peak.Concentration, 2)));

                                }
                            }
                        }
                    }

                    // Values go only to properties whose names equal a collected field, and
                    // SetValue needs each such property to accept a double.
                    PropertyInfo[] propertys = type.GetProperties();
                    int proLen = propertys.Length;
                    for (int i = 0; i < proLen; i++)
                    {
                        PropertyInfo property = propertys[i];
                        if (resultList.ContainsKey(property.Name))
                            property.SetValue(his, resultList[property.Name]);
                    }


                    // The decimal total is rounded to two places through a formatted string, e.g.
                    // 1.234 + 2.005 = 3.239 becomes 3.24. Formatting and parsing both use the
                    // current culture, so they agree on the decimal separator.
                    his.TVOC = Convert.ToDouble(concent.ToString("f2"));
                    // Time records when the conversion ran, not a time taken from the sample.
                    his.Time = DateTime.Now;
                    result = his;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// 静态单例
        /// </summary>
        public static HelperComponent Single = new HelperComponent();
        #endregion
    }
}
