// Stand-in for the settings store of the outside helper library DuiHelpers (not available).
// Sections of Key/Value/CN/EN/Marker rows, kept as JSON in Config/DuiHelperSetting.json under
// the program folder and read on first use. An unknown section gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace DuiHelpers
{
    public class ModelSetting
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string CN { get; set; }
        public string EN { get; set; }
        public string Marker { get; set; }
    }

    public static partial class DuiHelperSetting
    {
        private static readonly string settingFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "DuiHelperSetting.json");
        private static readonly object locker = new object();
        private static Dictionary<string, List<ModelSetting>> sections;

        public static List<ModelSetting> GetDataType(string section)
        {
            lock (locker)
            {
                if (sections == null)
                {
                    if (File.Exists(settingFile))
                        sections = DuiHelperJson.JsonToObject<Dictionary<string, List<ModelSetting>>>(File.ReadAllText(settingFile));
                    if (sections == null)
                        sections = new Dictionary<string, List<ModelSetting>>();
                }
                return section != null && sections.TryGetValue(section, out var rows) ? rows : null;
            }
        }
    }
}
