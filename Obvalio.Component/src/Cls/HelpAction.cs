using System;

namespace Obvalio.Component.Cls
{
    /// <summary>
    /// Where traffic monitors and status bars listen: OnAfterAddData takes one log entry (module,
    /// type, function code, time, data, message), OnAfterString a status text.
    /// </summary>
    public static class HelpAction
    {
        public static Action<Tuple<string, string, string, string, string, string>> OnAfterAddData;
        public static Action<string> OnAfterString;
    }
}
