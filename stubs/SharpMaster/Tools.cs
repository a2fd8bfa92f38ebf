// Stand-in for the outside SharpMaster library: only the two helpers ShineBus calls.
// Thrower.Make builds the exception its caller throws; Disposer.Dispose releases an object
// when it is disposable and ignores null or anything else.
using System;

namespace SharpMaster.Tools
{
    public static class Thrower
    {
        public static Exception Make(string format, params object[] args)
        {
            return new Exception(string.Format(format, args));
        }
    }

    public static class Disposer
    {
        public static void Dispose(object obj)
        {
            (obj as IDisposable)?.Dispose();
        }
    }
}
