// Stand-in for the timing helper of the outside helper library DuiHelpers (not available): one
// shared stopwatch; WriteSpanTime logs the time since Restart.
using System.Diagnostics;

namespace DuiHelpers
{
    public static class DuiHelperStopWatch
    {
        private static readonly Stopwatch watch = new Stopwatch();

        public static void Restart()
        {
            watch.Restart();
        }

        public static void WriteSpanTime(string label)
        {
            DuiHelperLog.WriteLog(label + ": " + watch.ElapsedMilliseconds + " ms", LogType.Debug);
        }
    }
}
