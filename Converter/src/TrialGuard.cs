/*
 * Throws InvalidOperationException whenever Converter.Constants.InitializeTimers returns true, so
 * callers stop before any further work.
 */
using System;

namespace AppSetup
{
    /// <summary>
    /// 试用期检查：与 Converter.Constants 计的是同一个十分钟试用期，期满后抛出异常。
    /// </summary>
    public static class TrialGuard
    {
        public static void CheckTrialExpiry()
        {
            if (Converter.Constants.InitializeTimers())
            {
                throw new InvalidOperationException("The trial period is over.");
            }
        }
    }
}
