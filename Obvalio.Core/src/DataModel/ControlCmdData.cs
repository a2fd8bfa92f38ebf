/*
 * Holds the command-parsing settings in one static CmdAnalyse object, which every caller shares,
 * and offers static add, update, remove and lookup methods over it for the UI. The object has two
 * maps. The first holds command types by name, each a CmdItem whose CmdLs lists parse items
 * matched by ID; the second holds data sources by name, each a list of DataSourceItem matched by
 * Index. LoadSetting replaces the shared object with one parsed from the JSON text at
 * CmdAnalyseFilePath. RemoveDicLst and GetcmdTypeLst call it on every use, and GetDataType and
 * AddDataType call it only when SettingDs is null; the other methods work only on what is in
 * memory at the time of the call.
 */
using DuiHelpers;
using System;
using System.Collections.Generic;
using System.IO;

namespace Obvalio.Core.DataModel
{
    public class ControlCmdData
    {
        //配置文件命令存储 
        public static CmdAnalyse cmdAnalyse = new CmdAnalyse();
        /// <summary>
        /// Settings file read by LoadSetting, in the Config subfolder of Service.ProgramDir; the
        /// path is built once, when the class is first used.
        /// </summary>
        public static string CmdAnalyseFilePath = Service.ProgramDir + @"\Config\CmdAnalyse.dat";

        /// <summary>
        /// Reloads first, so when the file exists an entry added only in memory is already gone and
        /// the call returns false for it; returns true only when the name is present in the map
        /// after the reload.
        /// </summary>
        public static bool RemoveDicLst(string cmdtypeName)
        {
            LoadSetting();
            bool isTrue = false;
            if (cmdAnalyse.SettingDs.ContainsKey(cmdtypeName))
            {
                cmdAnalyse.SettingDs.Remove(cmdtypeName);
                isTrue = true;
            }
            return isTrue;
        }
        /// <summary>
        /// 返回命令类型列表 用于UI
        /// </summary>
        public static List<CmdItem> GetcmdTypeLst()
        {
            // Reloads on every call, so when the file exists the list reflects it; the items are
            // the stored CmdItem objects themselves, so edits to them change the shared settings.
            ControlCmdData.LoadSetting();
            List<CmdItem> ls = new List<CmdItem>();
            if (cmdAnalyse.SettingDs != null)
            {
                foreach (var item in cmdAnalyse.SettingDs)
                {
                    ls.Add(item.Value);
                }
            }
            return ls;
        }
        /// <summary>
        /// 如果存在该类型 则返回类型；
        /// </summary>
        /// <param name="typename"></param>
        /// <returns></returns>
        public static CmdItem GetDataType(String typename)
        {
            // A null name returns null without touching the map, since Dictionary.ContainsKey
            // throws on a null key.
            if (typename != null)
            {
                // Loads only when the map is missing; an existing map is used as is, even if the
                // file has changed since.
                if (cmdAnalyse.SettingDs == null)
                {
                    LoadSetting();
                }
                if (cmdAnalyse.SettingDs.ContainsKey(typename))
                {
                    // A known name stored with a null value is filled with a new CmdItem, so a
                    // known type never returns null; that new item's CmdLs is still null.
                    if (cmdAnalyse.SettingDs[typename] == null)
                        cmdAnalyse.SettingDs[typename] = new CmdItem();
                    return cmdAnalyse.SettingDs[typename];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true when the file was read, and also when it is missing, in which case the
        /// current object stays. A read or parse exception is logged through DuiHelperLog and gives
        /// false, with cmdAnalyse left as it was.
        /// </summary>
        public static bool LoadSetting()
        {
            bool isTure = false;
            try
            {
                {
                    if (System.IO.File.Exists(CmdAnalyseFilePath))
                    {
                        string str = System.IO.File.ReadAllText(CmdAnalyseFilePath);
                        // Deserialisation replaces the whole shared object, so references held to
                        // the old dictionaries no longer see later changes.
                        cmdAnalyse = DuiHelperJson.JsonToObject<CmdAnalyse>(str);
                        // A null result falls back to an empty settings object rather than leaving
                        // cmdAnalyse null for the other methods.
                        if (cmdAnalyse == null)
                        {
                            cmdAnalyse = new CmdAnalyse();
                            cmdAnalyse.SettingDs = new Dictionary<string, CmdItem>();
                            cmdAnalyse.DataSourceDs = new Dictionary<string, List<DataSourceItem>>();
                        }
                    }
                    isTure = true;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {

            }
            return isTure;
        }
        /// <summary>
        /// Adds only a new name: an existing entry is kept, not overwritten. The result is true in
        /// both cases, so it doesn't tell whether anything was added.
        /// </summary>
        public static bool AddDataType(String typename, CmdItem dataSettings)
        {
            if (cmdAnalyse.SettingDs == null)
            {
                ControlCmdData.LoadSetting();
            }
            if (!cmdAnalyse.SettingDs.ContainsKey(typename))
            {
                cmdAnalyse.SettingDs[typename] = dataSettings;
            }
            return true;
        }

        /// <summary>
        /// Upserts one parse item into the named type's CmdLs by ID. It appends when no item has
        /// that ID; otherwise it copies the fields onto the existing object, which keeps its place
        /// in the list. The type's CmdLs must be non-null. Returns false only when the type name is
        /// unknown.
        /// </summary>
        public static bool UpdateDataTypeItem(string typename, CmdAnalyseData cmdAnalyseData)
        {
            bool isTrue = false;
            if (cmdAnalyse.SettingDs.ContainsKey(typename))
            {
                CmdAnalyseData acItem = cmdAnalyse.SettingDs[typename].CmdLs.Find(m => m.ID == cmdAnalyseData.ID);
                if (acItem == null)
                {
                    cmdAnalyse.SettingDs[typename].CmdLs.Add(cmdAnalyseData);
                }
                else //需要做修改的属性
                {
                    acItem.ID = cmdAnalyseData.ID;
                    acItem.Name = cmdAnalyseData.Name;
                    acItem.Analysetype = cmdAnalyseData.Analysetype;
                    acItem.Length = cmdAnalyseData.Length;
                    acItem.DataSouceName = cmdAnalyseData.DataSouceName;
                    acItem.Sequence = cmdAnalyseData.Sequence;
                    acItem.Multiple = cmdAnalyseData.Multiple;
                }
                isTrue = true;
            }
            return isTrue;
        }

        /// <summary>
        /// Removes the first item whose ID equals the argument's ID, so the argument need not be
        /// the same object; returns false when either the type or the ID is absent.
        /// </summary>
        public static bool RemoveDataTypeItem(string typename, CmdAnalyseData cmdAnalyseData)
        {
            bool isTrue = false;
            if (cmdAnalyse.SettingDs.ContainsKey(typename))
            {
                CmdAnalyseData acItem = cmdAnalyse.SettingDs[typename].CmdLs.Find(m => m.ID == cmdAnalyseData.ID);
                if (acItem != null)
                {
                    cmdAnalyse.SettingDs[typename].CmdLs.Remove(acItem);
                    isTrue = true;
                }
            }
            return isTrue;

        }
        /// <summary>
        /// Inserts only when no item has that ID, so it adds no duplicate by ID. index must be from
        /// 0 to CmdLs.Count, or List.Insert throws ArgumentOutOfRangeException; with 3 items, index
        /// 3 appends.
        /// </summary>
        public static bool InsertDataTypeItem(string typename, CmdAnalyseData cmdAnalyseData, int index)
        {
            bool isTrue = false;
            if (cmdAnalyse.SettingDs.ContainsKey(typename))
            {
                CmdAnalyseData acItem = cmdAnalyse.SettingDs[typename].CmdLs.Find(m => m.ID == cmdAnalyseData.ID);
                if (acItem == null)
                {
                    cmdAnalyse.SettingDs[typename].CmdLs.Insert(index, cmdAnalyseData);
                    isTrue = true;
                }
            }
            return isTrue;
        }
        /// <summary>
        /// 返回数据源列表 用于UI
        /// </summary>
        public static List<DataSourceItem> GetDataSourceItem(String dataSourceItemName)
        {
            // Returns the stored list itself, so edits by the caller change the shared settings; a
            // null or unknown name gives null.
            if (dataSourceItemName != null)
            {
                if (cmdAnalyse.DataSourceDs.ContainsKey(dataSourceItemName))
                {
                    return cmdAnalyse.DataSourceDs[dataSourceItemName];
                }
            }
            return null;
        }
        /// <summary>
        /// 返回数据源名称列表 用于UI
        /// </summary>
        public static List<string> GetDataSourceItemTitle()
        {
            // Names come from the dictionary keys; no load is attempted, so DataSourceDs must
            // already be non-null.
            List<string> ls = new List<string>();

            foreach (var item in cmdAnalyse.DataSourceDs)
            {
                ls.Add(item.Key);
            }
            return ls;
        }
        /// <summary>
        /// 两个添加方法合并
        /// </summary>
        /// <param name="dataSourceItemName">数据源名称</param>
        /// <param name="dataSourceItem">数据源</param>
        /// <returns></returns>
        public static bool UpdateDataSourceItem(string dataSourceItemName, DataSourceItem dataSourceItem)
        {
            // Upserts by Index within the named source. An item with the same Index gets its Title
            // and Content replaced, otherwise the item is appended, and an unknown name creates a
            // new list holding just this item. Always returns true.
            if (cmdAnalyse.DataSourceDs.ContainsKey(dataSourceItemName))
            {
                DataSourceItem dsitem = cmdAnalyse.DataSourceDs[dataSourceItemName].Find(o => o.Index == dataSourceItem.Index);
                if (dsitem != null)
                {
                    dsitem.Title = dataSourceItem.Title;
                    dsitem.Index = dataSourceItem.Index;
                    dsitem.Content = dataSourceItem.Content;
                }
                else
                {
                    cmdAnalyse.DataSourceDs[dataSourceItemName].Add(dataSourceItem);
                }
            }
            else
            {
                List<DataSourceItem> ls = new List<DataSourceItem>();
                cmdAnalyse.DataSourceDs.Add(dataSourceItemName, ls);
                ls.Add(dataSourceItem);
            }
            return true;
        }
        /// <summary>
        /// cmd
        /// </summary>
        /// <param name="dataSourceItemName">数据源名称</param>
        /// <param name="dataSourceItem">数据源</param>
        /// <returns></returns>
        public static bool RemoveDataSourceItem(string dataSourceItemName, DataSourceItem dataSourceItem)
        {
            // Removes the first item with the same Index. The source stays even when its list
            // becomes empty, and the result is true whether or not anything was removed.
            if (cmdAnalyse.DataSourceDs.ContainsKey(dataSourceItemName))
            {
                List<DataSourceItem> ls = cmdAnalyse.DataSourceDs[dataSourceItemName];
                DataSourceItem dsitem = ls.Find(o => o.Index == dataSourceItem.Index);
                if (dsitem != null)
                {
                    ls.Remove(dsitem);
                }
            }
            return true;
        }
        /// <summary>
        /// Drops a whole data source with all its items; false when the name is not present.
        /// </summary>
        public static bool RemoveDataSource(string dataSourceItemName)
        {
            if (cmdAnalyse.DataSourceDs.ContainsKey(dataSourceItemName))
            {
                cmdAnalyse.DataSourceDs.Remove(dataSourceItemName);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Root object of the settings file; both maps start empty, so a new object is usable before
    /// any file is read.
    /// </summary>
    public class CmdAnalyse
    {
        public Dictionary<String, CmdItem> SettingDs = new Dictionary<string, CmdItem>();
        public Dictionary<String, List<DataSourceItem>> DataSourceDs = new Dictionary<string, List<DataSourceItem>>();
    }
    /// <summary>
    /// Index identifies an item inside one data-source list for UpdateDataSourceItem and
    /// RemoveDataSourceItem; it is matched by value and not used as a list position.
    /// </summary>
    public class DataSourceItem
    {
        /// <summary>
        /// 标签
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 位置
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Content { get; set; }
    }
    /// <summary>
    /// 仪器传感单元分类：气象 氦气 vocs 环境空气站
    /// </summary>
    public class CmdItem
    {     /// <summary>
          /// 分类主标题
          /// </summary>
        public String Project { get; set; }
        /// <summary>
        /// 分类标题
        /// </summary>
        public String Cmd { get; set; }
        /// <summary>
        /// 功能代码
        /// </summary>
        public String Function { get; set; }
        /// <summary>
        /// 传感器分类数据项目统计各个分类
        /// </summary>
        public String TotalName { get; set; }

        public Int16 SetFixedData { get; set; }
        /// <summary>
        /// 列表
        /// </summary>
        public List<CmdAnalyseData> CmdLs { get; set; }
    }
    /// <summary>
    /// 命令解析数据项
    /// </summary>
    public class CmdAnalyseData
    {
        /// <summary>
        /// 数据项编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 顺序
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// 数据项名称
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// 解析类型
        /// </summary>
        public AnalyseType Analysetype { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 倍数 Analyse类型下 有效
        /// </summary>
        public float Multiple { get; set; } = 1;
        /// <summary>
        /// Defaults to true for new items; UpdateDataTypeItem does not copy it onto an existing
        /// item.
        /// </summary>
        public bool Translated { get; set; } = true;
        /// <summary>
        /// 数据源名称
        /// </summary>
        public string DataSouceName { get; set; }
    }

    public class ComponentItem
    {
        /// <summary>
        /// 标签
        /// </summary>
        public string Field { get; set; }
        /// <summary>
        /// 中文名称
        /// </summary>
        public string CN { get; set; }
        /// <summary>
        /// 英文名称
        /// </summary>
        public string EN { get; set; }
        /// <summary>
        /// 数值
        /// </summary>
        public double Con { get; set; }
        /// <summary>
        /// 代码
        /// </summary>
        public string Code { get; set; }
    }
}
