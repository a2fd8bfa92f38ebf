// Stand-in for the file helpers of the outside helper library DuiHelpers (not available).
using System;
using System.IO;

namespace DuiHelpers
{
    public static partial class DuiHelperFile
    {
        /// <summary>
        /// Creates the folder of a file path (one with an extension), or the folder path itself.
        /// '\' counts as a separator, as in the Windows paths the callers build. True once the
        /// folder is there.
        /// </summary>
        public static bool CheckAndCreatePath(string path)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            return Directory.CreateDirectory(Path.HasExtension(path) ? Path.GetDirectoryName(path) : path).Exists;
        }
    }
}
