/*
 * Exposes one thread-synchronized Settings instance through Default; the only declared setting,
 * Language, defaults to an empty string.
 */
using System.Configuration;

namespace ChromatogramComponent.Properties
{
    /// <summary>
    /// 用户设置：界面语言文字项由UILanguage从Language.xml导入时在运行时加入。
    /// 至少声明一项用户设置，LocalFileSettingsProvider才会出现在Providers中，运行时加入的项才能保存。
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access to its settings from several threads is
        /// locked.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// 语言（未被界面文字查找使用：Mono保存未读取过的设置时写入空值，界面文字项不宜在此声明）
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }
    }
}
