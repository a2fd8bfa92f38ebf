// Stand-in for the file helpers of the outside helper library DuiHelpers (not available).
using System;
using System.IO;

namespace DuiHelpers
{
    public static class DuiHelperFile
    {
        /// <summary>
        /// Creates the folder of a file path (one with an extension), or the folder path itself.
        /// '\' counts as a separator, as in the Windows paths the callers build.
        /// </summary>
        public static void CheckAndCreatePath(string path)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.HasExtension(path) ? Path.GetDirectoryName(path) : path);
        }

        /// <summary>
        /// Writes the text (UTF-8) to the file, creating its folder; false when it can't.
        /// </summary>
        public static bool SaveFile(string content, string path)
        {
            try
            {
                CheckAndCreatePath(path);
                File.WriteAllText(path.Replace('\\', Path.DirectorySeparatorChar), content);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }
    }
}
