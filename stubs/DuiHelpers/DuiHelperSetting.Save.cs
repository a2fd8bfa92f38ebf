// Stand-in for the settings store of DuiHelpers: changing a row and writing the store back.
using System.Collections.Generic;
using System.IO;

namespace DuiHelpers
{
    public static partial class DuiHelperSetting
    {
        /// <summary>
        /// Puts the row in place of the section's row with the same Key, or adds it (and the
        /// section) when there is none.
        /// </summary>
        public static bool UpdateDataTypeItem(string section, ModelSetting item)
        {
            List<ModelSetting> rows = GetDataType(section);
            lock (locker)
            {
                if (rows == null)
                    sections[section] = rows = new List<ModelSetting>();
                int index = rows.FindIndex(o => o.Key == item.Key);
                if (index < 0)
                    rows.Add(item);
                else
                    rows[index] = item;
                return true;
            }
        }

        /// <summary>
        /// Writes every section to the file given, or to the store's own file when it is null.
        /// </summary>
        public static void SaveSetting(string path)
        {
            GetDataType(null);
            lock (locker)
            {
                path = path ?? settingFile;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, DuiHelperJson.ObjectToJson(sections));
            }
        }
    }
}
