// Stand-in for the file save and read helpers of the outside helper library DuiHelpers (not available).
// '\' in a path counts as a separator, as in the Windows paths the callers build; the folder is made.
using System;
using System.IO;
using System.Text;

namespace DuiHelpers
{
    public static partial class DuiHelperFile
    {
        public static bool SaveFile(string content, string path)
        {
            return SaveFile(Encoding.UTF8.GetBytes(content ?? ""), path);
        }

        public static bool SaveFile(byte[] content, string path)
        {
            try
            {
                CheckAndCreatePath(path);
                File.WriteAllBytes(path.Replace('\\', Path.DirectorySeparatorChar), content);
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }

        public static byte[] FileToByte(string path)
        {
            return File.ReadAllBytes(path.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
