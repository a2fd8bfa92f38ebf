/*
 * Loads a line-based parameter file into a dictionary that maps each group name to a list of
 * SafetyParaModel entries, and can write that dictionary back out. LoadIniFile must run first
 * because it creates the dictionary and stores the path. ReadFile then skips blank lines and "//"
 * lines, takes "[name]" lines as the current group, and passes each comma-separated line that
 * contains an '=' to IniWrite, which builds a model and stores it. IniRead and IniReadParalst look
 * entries up by group and parameter name. SaveIniFile writes groups and entries back in the same
 * line format.
 */
using DuiHelpers;

using Obvalio.Core;
using static Obvalio.Core.Service;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Obvalio.Service
{
    public class SafetyParaIniConfig : IIniConfig
    {
        /// <summary>
        /// Static, so ReadFile calls on every instance take turns on one lock; the other methods do
        /// not take it.
        /// </summary>
        static readonly Object objlock = new Object();

        /// <summary>
        /// Stays null until LoadIniFile runs, and the read and write methods do nothing while it is
        /// null.
        /// </summary>
        public Dictionary<string, List<SafetyParaModel>> dicParalst;//安全参数，动态参数
        string path;

        public string IniFileName
        {
            get { return path; }
        }

        /// <summary>
        /// Explicit interface member that exposes this same dictionary instance.
        /// </summary>
        Dictionary<string, List<SafetyParaModel>> IIniConfig.dicParalst => dicParalst;

        public BaseResponse LoadIniFile(string pathname, bool ishasgroupname = true)
        {
            BaseResponse response = new BaseResponse();

            // A fresh dictionary on each load drops every entry from any earlier load.
            this.dicParalst = new Dictionary<string, List<SafetyParaModel>>();
            this.path = pathname;

            response = ReadFile(ishasgroupname);

            return response;
        }

        #region 读文件
        /// <summary>
        /// 读文件
        /// </summary>
        public BaseResponse ReadFile(bool ishasgroupname = true)
        {
            lock (objlock)
            {
                BaseResponse response = new BaseResponse();

                // When the dictionary is null, the response is returned without being marked as
                // success or error.
                if (dicParalst != null)
                {
                    dicParalst.Clear();
                    // If the file is missing, the dictionary stays cleared and the response
                    // carries an error.
                    if (File.Exists(path))
                    {
                        //读取存储文件
                        using (StreamReader sr = new StreamReader(new FileStream(path,
                            FileMode.Open,
                            FileAccess.Read,
                            FileShare.ReadWrite), Encoding.UTF8))
                        {
                            string strline;
                            string strGroup = "";//分组
                            while ((strline = sr.ReadLine()) != null)
                            {
                                Debug.WriteLine(strline.Trim());
                                if (!string.IsNullOrEmpty(strline.Trim()))
                                {
                                    strline = strline.Trim();
                                    //注释
                                    if (strline.IndexOf("//") == 0)
                                    {
                                        continue;
                                    }

                                    int ll = strline.Length;
                                    // A line must both start with '[' and end with ']' to count as
                                    // a header; "[Motor]" gives group "Motor", and "[]" gives an
                                    // empty group name.
                                    if (strline[0].Equals('[') && strline[ll - 1].Equals(']'))//分组名称
                                    {
                                        strGroup = strline.Substring(1, ll - 2);//截取不含中括号
                                    }
                                    else//具体参数值
                                    {
                                        string[] lst = strline.Split(',');
                                        // Needs an '=' somewhere on the line and a non-empty first
                                        // field; any line whose first field contains "SystemTime"
                                        // is skipped.
                                        if (lst != null && strline.Contains("=") && !string.IsNullOrEmpty(lst[0]) && !lst[0].Contains("SystemTime"))
                                        {
                                            var kfirst = lst[0].Split('=')[0].Trim();//key

                                            // With ishasgroupname false, headers are ignored and
                                            // every entry goes under "SystemSetting" through
                                            // IniWrite's null default.
                                            if (ishasgroupname)
                                            {
                                                IniWrite(strGroup, lst, kfirst);
                                            }
                                            else
                                            {
                                                IniWrite(null, lst, kfirst);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Result holds the live dictionary itself, so later changes to it show
                        // through the response.
                        response.Result = dicParalst;
                        response.ResponseSuccess();
                    }
                    else
                    {
                        response.ResponseError("File Not Find!");
                    }
                }

                return response;
            }
        }
        #endregion

        /// <summary>
        /// 参数值修改，保存到文件
        /// </summary>
        /// <returns></returns>
        public bool SaveIniFile()
        {
            Type type = typeof(SystemSetting);
            var pros = type.GetProperties();

            StringBuilder stringBuilder = new StringBuilder();

            string strOldGroup = null;
            foreach (var item in dicParalst.Keys)
            {
                var strNewGroup = item.ToString();
                if (strOldGroup != strNewGroup)//组名相同则不重复写
                {
                    strOldGroup = strNewGroup;
                    //组名写入
                    stringBuilder.AppendLine("");
                    stringBuilder.AppendLine("[" + strOldGroup + "]");
                }

                for (int i = 0; i < dicParalst[item].Count; i++)
                {
                    // Each entry becomes one line such as
                    // "ParaName=Speed,Addr=100,Ratio=0.1,Unit=rpm,Visible =True"; Value is not
                    // written, so a reload resets it to "0".
                    SafetyParaModel safetyPara = dicParalst[item][i];
                    //其它参数值写入
                    stringBuilder.Append(string.Format("{0}={1},{2}={3},{4}={5},{6}={7},{8} ={9}",
                        nameof(safetyPara.ParaName),
                        safetyPara.ParaName,
                        nameof(safetyPara.Addr),
                        safetyPara.Addr,
                        nameof(safetyPara.Ratio),
                        safetyPara.Ratio,
                        nameof(safetyPara.Unit),
                        safetyPara.Unit,
                        nameof(safetyPara.Visible),
                        safetyPara.Visible
                        ));
                    stringBuilder.AppendLine("");
                }
            }
            // The text is written to SettingConfig.IniFileName, and the result of SaveFile becomes
            // the return value.
            if (DuiHelpers.DuiHelperFile.SaveFile(stringBuilder.ToString(), SettingConfig.IniFileName))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 从参数字典中读取
        /// </summary>
        /// <param name="groupname"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string IniRead(string groupname, string key)
        {
            // A null group falls back to "SystemSetting".
            if (groupname == null)
            {
                groupname = "SystemSetting";
            }
            string s = null;


            // Returns null when the group is missing or no entry has this name; a missing group is
            // also added as an empty list as a side effect.
            if (dicParalst != null)
            {
                if (dicParalst.ContainsKey(groupname))
                {
                    // Find returns the first entry with this name, even if several share it with
                    // different addresses.
                    var safetyPara = dicParalst[groupname].Find(o => o.ParaName == key);

                    if (safetyPara != null)
                    {
                        s = string.Format("{0}", safetyPara.Value);
                    }
                }
                else
                {
                    dicParalst.Add(groupname, new List<SafetyParaModel>());
                }
            }


            return s;
        }

        /// <summary>
        /// Does the same lookup and side effect as IniRead, but returns the model itself instead of
        /// its formatted Value.
        /// </summary>
        public SafetyParaModel IniReadParalst(string groupname, string key)
        {
            if (groupname == null)
            {
                groupname = "SystemSetting";
            }
            SafetyParaModel safetyPara = null;


            if (dicParalst != null)
            {
                if (dicParalst.ContainsKey(groupname))
                {
                    safetyPara = dicParalst[groupname].Find(o => o.ParaName == key);

                    if (safetyPara != null)
                    {
                        return safetyPara;
                    }
                }
                else
                {
                    dicParalst.Add(groupname, new List<SafetyParaModel>());
                }
            }


            return safetyPara;
        }

        /// <summary>
        /// 写入到参数字典中
        /// </summary>
        /// <param name="groupname"></param>
        /// <param name="lst"></param>
        /// <param name="KeyFirst"></param>
        public void IniWrite(string groupname, string[] lst, string KeyFirst)
        {
            // A null group means "SystemSetting", as in IniRead.
            if (groupname == null)
            {
                groupname = "SystemSetting";
            }
            if (dicParalst != null)
            {
                // Fields are read by fixed position: 0 ParaName, 1 Addr, 2 Ratio, 3 Unit, 4
                // Visible. Each takes the text after its first '='. A line with fewer than five
                // fields, or a field without '=', throws, and because ReadFile does not catch it
                // the exception ends the read.
                var str = lst[4].Trim().Split('=')[1];
                var bshow = false;
                // Only the exact text "True" gives true; "Visible = True" yields " True" after the
                // split and becomes false.
                if (string.IsNullOrEmpty(str) || str == "False")
                {
                    bshow = false;
                }
                else if (str == "True")
                {
                    bshow = true;
                }

                // Addr and Ratio use short.Parse and double.Parse with the current culture and
                // throw on text that is not a number; Value always starts as "0".
                SafetyParaModel safetyPara = new SafetyParaModel()//暂存安全参数信息
                {
                    ParaName = lst[0].Trim().Split('=')[1],
                    Addr = short.Parse(lst[1].Trim().Split('=')[1]),
                    Value = "0",
                    Ratio = double.Parse(lst[2].Trim().Split('=')[1]),
                    Unit = lst[3].Trim().Split('=')[1],
                    Visible = bshow
                };

                //group不为空，往存储参数字典对象中添加
                if (!string.IsNullOrEmpty(groupname))
                {
                    // Entries with an empty group name, meaning lines before any header or under
                    // "[]", are built but never stored.
                    if (!dicParalst.ContainsKey(groupname))//根据groupname，新建一盒子
                    {
                        List<SafetyParaModel> lstsafetypara = new List<SafetyParaModel>();
                        lstsafetypara.Add(safetyPara);
                        dicParalst.Add(groupname, lstsafetypara);
                    }
                    else
                    {
                        // An entry counts as a duplicate only if both name and address match, and
                        // a duplicate is dropped so the first one read is kept.
                        var sur = dicParalst[groupname].Find(o => o.ParaName == safetyPara.ParaName && o.Addr == safetyPara.Addr);
                        if (sur == null)//根据groupname，归类相同组信息
                        {
                            //不存在 则添加
                            dicParalst[groupname].Add(safetyPara);
                        }
                    }

                }
            }

        }

        /// <summary>
        /// 读ini文件
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string IniRead(string key)
        {
            // nameof gives "SystemSetting", the same group the null default uses.
            return IniRead(nameof(SystemSetting), key);
        }
        /// <summary>
        /// 读ini文件 返回数字
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public int IniReadInt(string key)
        {
            int num = 0;
            // Returns -1 when the entry is missing or its Value is not an integer, so a stored -1
            // looks the same as a missing entry; a freshly loaded entry reads as 0.
            if (int.TryParse(this.IniRead(nameof(SystemSetting), key), out num))
            {
                return num;
            }
            return -1;
        }
    }
}
