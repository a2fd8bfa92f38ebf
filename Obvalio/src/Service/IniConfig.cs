/*
 * Keeps INI-style settings in a hashtable keyed as "group.key", loaded from a UTF-8 text file and
 * saved back from SystemSetting properties. LoadIniFile must run first: it creates the hashtable
 * and sets the path, and until then reads return null and writes do nothing. ReadFile parses
 * sections, "key=value" lines and "//" comment lines, which is the same layout SaveIniFile writes.
 * Typed IniWrite overloads store the given value object, and IniRead turns it back into text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DuiHelpers;
using Obvalio.Core;
using Obvalio.Core.Base;

namespace Obvalio.Service
{
    public class IniConfig : IIniConfig
    {

        /// <summary>
        /// Static, so reloads from every instance are serialized.
        /// </summary>
        private static readonly object objlock = new object();
        private Hashtable hashtable;
        string path;
        public string IniFileName { get { return path; } }

        public Dictionary<string, List<SafetyParaModel>> dicParalst { get; }

        /// <summary>
        /// Replaces any previous table and path, then returns the ReadFile result, whose Result is
        /// the hashtable on success.
        /// </summary>
        public BaseResponse LoadIniFile(string pathname, bool ishasgroupname = true)
        {
            BaseResponse baseResponse = new BaseResponse();
            hashtable = new Hashtable();
            path = pathname;
            baseResponse = ReadFile(ishasgroupname);
            return baseResponse;
        }



        public BaseResponse ReadFile(bool ishasgroupname = true)
        {
            lock (objlock)
            {
                BaseResponse baseResponse = new BaseResponse();
                // With no table yet the response is returned without success or error being set.
                if (hashtable != null)
                {
                    //先清空在读取
                    hashtable.Clear();
                    if (File.Exists(path))
                    {
                        //使用共享读取导的模式打开文件
                        FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        //使用的默认的UFT-8必须用文本编辑器打开，选择utf-8后保存
                        using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            string strLine = null;
                            string groupName = "";
                            while ((strLine = sr.ReadLine()) != null)
                            {
                                if (string.IsNullOrEmpty(strLine.Trim()))
                                {
                                    continue;
                                }

                                strLine = strLine.Trim();

                                // Skips the comment lines SaveIniFile writes above each setting.
                                if (strLine.IndexOf("//") == 0)
                                {
                                    continue;
                                }

                                int len = strLine.Length;
                                // A "[Name]" line sets the group for following keys until the next
                                // section line; keys before any section get an empty group and so
                                // are stored unprefixed.
                                if (strLine[0].Equals('[') && strLine[len - 1].Equals(']'))
                                {
                                    groupName = strLine.Substring(1, len - 2);
                                    continue;
                                }
                                // Only the text between the first and second '=' is kept as the
                                // value; keys containing "SystemTime" are not loaded.
                                string[] keyData = strLine.Split(new char[] { '=' });
                                if (keyData != null && keyData.Length > 1 && !string.IsNullOrEmpty(keyData[0]) && !keyData[0].Contains("SystemTime"))
                                {
                                    if (ishasgroupname)
                                        IniWrite(groupName, keyData[0].Trim(), keyData[1].Trim());
                                    else
                                        IniWrite(null, keyData[0].Trim(), keyData[1].Trim());
                                }
                            }
                        }
                        baseResponse.Result = hashtable;
                        baseResponse.ResponseSuccess();
                    }
                    else
                    {
                        baseResponse.ResponseError("File Not Find!");
                    }
                }
                return baseResponse;
            }
        }

        /// <summary>
        /// Writes every SystemSetting property that has a UIHelpAttribute, in reflection order, to
        /// the shared settings file name, which need not be this instance's path.
        /// </summary>
        public bool SaveIniFile()
        {
            Type type = typeof(SystemSetting);
            PropertyInfo[] pros = type.GetProperties();
            StringBuilder sb = new StringBuilder();
            string groupname = null;
            Array.ForEach(pros, p =>
            {
                UIHelpAttribute attribute = p.GetCustomAttribute<UIHelpAttribute>();
                if (attribute != null)
                {
                    var group4 = Enum.GetName(typeof(Langs), attribute.group);

                    // A section header is written whenever the group differs from the previous
                    // property's, so properties of one group that are not adjacent produce
                    // repeated headers.
                    if (groupname != group4)
                    {
                        groupname = group4;
                        sb.AppendLine("");
                        sb.AppendLine("[" + groupname + "]");
                    }

                    // Booleans are stored as "1" and "0"; a null property value is written as an
                    // empty value.
                    string tmp = $"{p.GetValue(SystemSetting.Default)}";
                    if (!string.IsNullOrEmpty(tmp))
                        if (tmp == "True")
                            tmp = "1";
                        else if (tmp == "False")
                            tmp = "0";

                    sb.AppendLine("//" + PubLangSer.Lang(attribute.lang));
                    sb.AppendLine(p.Name + "=" + tmp);

                }
            });

            if (DuiHelperFile.SaveFile(sb.ToString(), Obvalio.Core.Service.SettingConfig.IniFileName))
            {
                return true;
            }
            return false;
        }





        /// <summary>
        /// A null group means "SystemSetting"; surrounding brackets are stripped from the group
        /// before the lookup.
        /// </summary>
        public string IniRead(string groupname, string key)
        {
            if (groupname == null)
            {
                groupname = "SystemSetting";
            }
            string val = null;
            if (hashtable != null)
            {
                if (!string.IsNullOrEmpty(groupname))
                {
                    groupname = groupname.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' });
                }
                var isaddkey = groupname + "." + key;
                if (hashtable.ContainsKey(isaddkey))
                {
                    val = $"{hashtable[isaddkey]}";
                }
                else
                {
                    // A missing key is recorded with a null value, so the first read returns null
                    // while later reads return an empty string, since interpolating null yields
                    // "".
                    hashtable.Add(isaddkey, null);
                }
            }
            return val;
        }

        /// <summary>
        /// Returns the second dot-separated part of each key containing "group."; a key "A.b.c"
        /// yields "b", and the match can also occur in the middle of a key.
        /// </summary>
        public List<string> GethashTableVal(string groupname)
        {
            if (hashtable == null)
                return null;
            List<string> vallist = new List<string>();
            foreach (DictionaryEntry de in hashtable)
            {
                if (de.Key.ToString().Contains(groupname + "."))
                {
                    vallist.Add(de.Key.ToString().Split('.')[1]);
                }
            }
            return vallist;
        }

        /// <summary>
        /// With an empty group the key alone is used, otherwise "group.key"; an existing entry is
        /// overwritten.
        /// </summary>
        public void IniWrite(string groupname, string key, string value)
        {
            if (hashtable != null)
            {
                string anodekey = null;

                if (!string.IsNullOrEmpty(groupname))
                    anodekey = groupname + "." + key;
                else
                    anodekey = key ?? "";
                if (!hashtable.ContainsKey(anodekey))
                    hashtable.Add(anodekey, value);
                else
                    hashtable[anodekey] = value;
            }
        }
        public void IniWrite(string groupname, string key, int value)
        {
            if (hashtable != null)
            {
                string anodekey = null;

                if (!string.IsNullOrEmpty(groupname))
                    anodekey = groupname + "." + key;
                else
                    anodekey = key ?? "";

                if (!hashtable.ContainsKey(anodekey))
                    hashtable.Add(anodekey, value);
                else
                    hashtable[anodekey] = value;
            }
        }
        public void IniWrite(string groupname, string key, double value)
        {
            if (hashtable != null)
            {
                string anodekey = null;

                if (!string.IsNullOrEmpty(groupname))
                    anodekey = groupname + "." + key;
                else
                    anodekey = key ?? "";

                if (!hashtable.ContainsKey(anodekey))
                    hashtable.Add(anodekey, value);
                else
                    hashtable[anodekey] = value;
            }
        }
        public void IniWrite(string groupname, string key, float value)
        {
            if (hashtable != null)
            {
                string anodekey = null;

                if (!string.IsNullOrEmpty(groupname))
                    anodekey = groupname + "." + key;
                else
                    anodekey = key ?? "";

                if (!hashtable.ContainsKey(anodekey))
                    hashtable.Add(anodekey, value);
                else
                    hashtable[anodekey] = value;
            }
        }

        public string IniRead(string key)
        {
            return IniRead("SystemSetting", key);
        }
        /// <summary>
        /// Returns -1 when the key is absent or its value is not an integer, so a stored -1 cannot
        /// be told apart.
        /// </summary>
        public int IniReadInt(string key)
        {
            if (int.TryParse(IniRead("SystemSetting", key), out int value))
            {
                return value;
            }
            return -1;
        }


    }

}
