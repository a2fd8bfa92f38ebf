/*
 * Gives forms translated texts taken from application settings, falling back to the text passed in
 * when no setting exists. Keys are "<form>_<key>", or "Common_<key>" for shared texts.
 * ReadLanguageToSettings must run before lookups for them to find anything. It loads Language.xml
 * from the startup folder. On the first run it adds every Control and Message entry of each Window
 * as a user-scoped string setting, saves them, and marks the file IsLoaded. On later runs it adds
 * the values already saved in the user configuration back as settings. SetFormUILanguage and
 * SetToolStripItemLanguage apply the matching "_Text" and "_HeaderText" settings to a form's
 * controls, title, grid headers and tool strip items.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.Xml;

namespace ChromatogramComponent
{
    public class UILanguage
    {
        #region 多语言切换
        /// <summary>
        /// The language file is expected next to the executable.
        /// </summary>
        public static string LanguageFile = Application.StartupPath + "\\Language.xml";
        private const bool debugMode = false;
        private string formName = "";
        internal UILanguage(string formName)
        {
            this.formName = formName;
        }

        /// <summary>
        /// 根据default string返回对应settings key的语言字符串
        /// </summary>
        private static string GetSettingsString(string defaultStr, string settingsKey)
        {
            // Any failure while reading the setting is swallowed, so the caller gets defaultStr
            // back.
            var ret = defaultStr;
            try
            {
                if (Properties.Settings.Default.Properties[settingsKey] != null)
                {
                    ret = Properties.Settings.Default[settingsKey].ToString();
                }
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// 获取交互系统字符串（由本包内部调用）
        /// </summary>
        internal string GetString(string key)
        {
            // For example, the key "确认" in FrmRecogniseSetting is looked up as
            // "FrmRecogniseSetting_确认", and the key itself is returned when that setting is
            // missing.
            var strKey = formName + "_" + key;
            return GetSettingsString(key, strKey);
        }

        /// <summary>
        /// 获取交互系统公共字符串（可被本包外调用）
        /// </summary>
        internal static string GetCommonString(string key)
        {
            // The "Common_" prefix lets texts be shared by all forms.
            var strKey = "Common_" + key;
            return GetSettingsString(key, strKey);
        }

        /// <summary>
        /// 设置交互界面的语言,通过从settings中获取控件的文字作为设置的语言
        /// 主要注意的是设置语言key一定要按照FormName_ControlName_Text的模式
        /// 另外窗体标题栏文字的key会被设置为 FormName_this_Text
        /// </summary>
        internal void SetFormUILanguage(ContainerControl parentCtrl, DataGridView parentDgv = null)
        {
          
            // Every setting is checked, and each is applied inside its own try, so one bad entry
            // does not stop the rest.
            foreach (System.Configuration.SettingsProperty item in Properties.Settings.Default.Properties)
            {
                try
                {
                    var settingName = item.Name;

                    //跳过不是本窗口的配置
                    if (!settingName.StartsWith(this.formName + "_")) continue;

                    if (settingName.EndsWith("_Text") || settingName.EndsWith("_HeaderText"))
                    {
                        // For example, "FrmRecogniseSetting_btnClearAll_Text" splits into three
                        // parts, and part 1, "btnClearAll", is the control name.
                        var settingNames = settingName.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                        if (settingNames.Length < 3)
                        {
                            //窗口名_属性名_Text
                            continue;
                        }

                        var ctrlName = settingNames[1];
                        var settingVal = Properties.Settings.Default[settingName].ToString();
                        // The name "this" stands for the window itself, so its value becomes the
                        // title bar text.
                        if (ctrlName == "this") //如果为窗体标题，设置为"FormName_this_Text"
                        {
                            parentCtrl.Text = settingVal;
                        }
                        else if (settingName.EndsWith("_Text")) //一般控件属性设置
                        {
                            // Find also searches nested containers, and only the first control
                            // with that name is changed.
                            var find_ctrl = parentCtrl.Controls.Find(ctrlName, true);
                            if (find_ctrl != null && find_ctrl.Length > 0)
                                find_ctrl[0].Text = settingVal;
                        }
                        else if (settingName.EndsWith("_HeaderText") && parentDgv != null) //对于dataGridView的column属性设置
                        {
                            // A missing column name makes this lookup fail; the catch skips only
                            // that setting.
                            parentDgv.Columns[ctrlName].HeaderText = settingVal;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 设置工具栏语言
        /// </summary>
        internal void SetToolStripItemLanguage(ToolStrip ts)
        {
            try
            {
                // Only the top-level items of the strip are translated, each under "<form>_<item
                // name>_Text".
                foreach (ToolStripItem item in ts.Items)
                {
                    var settingName = formName + "_" + item.Name + "_Text";
                    if (Properties.Settings.Default.Properties[settingName] != null)
                    {
                        item.Text = Properties.Settings.Default[settingName].ToString();
                    }
                }
            }
            catch { }
        }



        /// <summary>
        /// 设置到 appSetting 中
        /// </summary>
        private static void SetToAppSettings(XmlNodeList nodeList, string keyHeader)
        {
            foreach (XmlNode item in nodeList)
            {
                // For example, Window key "FrmRecogniseSetting" and Control key "btnClearAll_Text"
                // give "FrmRecogniseSetting_btnClearAll_Text". A node without a key attribute
                // throws, and the exception reaches the import's catch.
                string key = item.Attributes["key"].Value;
                if (!string.IsNullOrEmpty(keyHeader))
                {
                    key = keyHeader + "_" + key;
                }
                string value = item.InnerText;
                SetToAppSettings(key, value);
            }
        }

        /// <summary>
        /// 设置到 appSetting 中
        /// </summary>
        private static void SetToAppSettings(string keyStr, string fileStr)
        {
            ApplicationSettingsBase appSettings = Properties.Settings.Default;
            // Empty text is skipped, so a setting that already exists keeps its value.
            if (!string.IsNullOrEmpty(fileStr))
            {
                // Keys that are not declared settings are added at runtime as user-scoped strings
                // with the local file provider, so that Save writes them to the user
                // configuration.
                if (appSettings.Properties[keyStr] == null)
                {
                    var attributes = new SettingsAttributeDictionary();
                    attributes.Add(typeof(UserScopedSettingAttribute), new UserScopedSettingAttribute());
                    attributes.Add(typeof(DebuggerNonUserCodeAttribute), new DebuggerNonUserCodeAttribute());
                    attributes.Add(typeof(CompilerGeneratedAttribute), new CompilerGeneratedAttribute());
                    attributes.Add(typeof(GeneratedCodeAttribute), new GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0"));
                    attributes.Add(typeof(DefaultSettingValueAttribute), new DefaultSettingValueAttribute(fileStr));

                    SettingsProperty setting = new SettingsProperty(keyStr,
                        typeof(string),
                        appSettings.Providers["LocalFileSettingsProvider"],
                        false,
                        fileStr,
                        SettingsSerializeAs.String,
                        attributes,
                        true,
                        true);

                    appSettings.Properties.Add(setting);
                }
                appSettings[keyStr] = fileStr;
            }
        }

        /// <summary>
        /// 读取语言文件中的内容到配置文件
        /// 第一次打开设置，第二次打开使用设置
        /// </summary>
        internal static void ReadLanguageToSettings()
        {
            // Without the file nothing is loaded, and lookups return their default texts.
            if (File.Exists(LanguageFile))
            {
                try
                {
                    var xmlDom = new XmlDomSetting(LanguageFile);
                    //第一次读取配置文件，之后读取就取两者中都有的配置内容
                    var isLoaded = false;
                    // A missing or unparsable flag counts as a first run and triggers the full
                    // import.
                    if (bool.TryParse(xmlDom.GetXmlValue(xmlDom.XmlDoc.DocumentElement, "IsLoaded"), out isLoaded) && isLoaded)
                    {
                        //读取用户已经设置的default值，放到配置文件中
                        Configuration userConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                        // Only the first section of the userSettings group is read, and each of
                        // its saved values is added back as a runtime setting.
                        if (userConfig?.SectionGroups["userSettings"]?.Sections.Count > 0)
                        {
                            SettingElementCollection elements = ((ClientSettingsSection)userConfig.SectionGroups["userSettings"].Sections[0]).Settings;
                            foreach (SettingElement element in elements)
                            {
                                var settingKey = element.Name;
                                var value = element.Value.ValueXml.InnerText;
                                SetToAppSettings(settingKey, value);
                            }
                        }
                    }
                    else//第一次读取配置文件，更新覆盖配置
                    {
                        // The flag is saved only after the import succeeds, so a failed import is
                        // retried on the next run.
                        //读取所有的窗口
                        var windowNodeList = xmlDom.XmlDoc.GetElementsByTagName("Window");
                        foreach (XmlNode node in windowNodeList)
                        {
                            if (node.NodeType == XmlNodeType.Element)
                            {
                                // The Window's key attribute becomes the prefix of every key under
                                // it, for both control texts and messages.
                                var formName = xmlDom.GetXmlAttrbute((XmlElement)node, "key");
                                var uiLanguage = ((XmlElement)node).SelectSingleNode("UILanguage");
                                if (uiLanguage != null)
                                {
                                    var controlNodes = uiLanguage.SelectNodes("Control");
                                    SetToAppSettings(controlNodes, formName);
                                }
                                var messageLanguage = ((XmlElement)node).SelectSingleNode("MessageLanguage");
                                if (messageLanguage != null)
                                {
                                    var messageNodes = messageLanguage.SelectNodes("Message");
                                    SetToAppSettings(messageNodes, formName);
                                }
                            }
                        }
                        // Settings are saved before the flag is written, so the XML is marked
                        // loaded only after the user configuration holds the values.
                        Properties.Settings.Default.Save();
                        xmlDom.SetXmlElement(xmlDom.XmlDoc.DocumentElement, "IsLoaded", true.ToString());
                        xmlDom.Save();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure shows the exception text, and the flag stays unset for this run.
                    MessageBox.Show("语言包加载失败 " + ex.ToString());
                }
            }
        }
        #endregion
    }
}
