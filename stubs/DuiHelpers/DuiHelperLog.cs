// Stand-in for the log writer of the outside helper library DuiHelpers (not available).
// Each line goes, with its time, into Log/<LogType>_<yyyyMMdd>.log under the program folder.
using System;
using System.IO;

namespace DuiHelpers
{
    public enum LogType
    {
        AppLog,
        Debug,
        DeviceConnect,
        Error,
        Exception,
        Exceptions,
        Info,
        LOG,
        SQL,
        Syslog,
        TxtLog,
        异常,
        数据库日志,
    }

    public static class DuiHelperLog
    {
        private static readonly object locker = new object();

        public static void WriteLog(string msg)
        {
            WriteLog(msg, LogType.LOG);
        }

        public static void WriteLog(string msg, LogType type)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            lock (locker)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, type + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss.fff ") + msg + Environment.NewLine);
            }
        }

        public static void WriteErrorLog(this Exception ex)
        {
            WriteErrorLog(ex, LogType.Error);
        }

        public static void WriteErrorLog(Exception ex, LogType type)
        {
            WriteLog(ex?.ToString(), type);
        }

        /// <summary>
        /// The callers always pass 1 as the last argument; the entry is the same as without it.
        /// </summary>
        public static void WriteErrorLog(Exception ex, LogType type, int level)
        {
            WriteErrorLog(ex, type);
        }
    }
}
