using System.Configuration;

namespace ChromatogramComponent.Properties
{
    /// <summary>
    /// 用户设置：界面语言文字（UILanguage从Language.xml导入的项在运行时加入，使用与已声明项相同的提供程序）
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("确认")]
        public string Common_确认
        {
            get { return (string)this["Common_确认"]; }
            set { this["Common_确认"] = value; }
        }
    }
}
