using DuiHelpers;

namespace Obvalio.Core
{
    /// <summary>
    /// Texts of the Langs keys in the language of SystemSetting, from the "Langs" section of the
    /// settings store (Key, CN, EN; TW in Value). A key without a text there gives its own name.
    /// </summary>
    public static class PubLangSer
    {
        /// <summary>
        /// "CN", "EN" or "TW".
        /// </summary>
        public static string Language
        {
            get { return SystemSetting.Default.Language.ToString(); }
        }

        public static string Lang(Langs lang)
        {
            string key = lang.ToString();
            ModelSetting row = DuiHelperSetting.GetDataType("Langs")?.Find(o => o.Key == key);
            string text = Language == "EN" ? row?.EN : Language == "TW" ? row?.Value : row?.CN;
            return string.IsNullOrEmpty(text) ? key : text;
        }
    }
}
