// Stand-in for the conversions of the outside helper library DuiHelpers (not available).
using System;

namespace DuiHelpers
{
    public static partial class DuiHelperConvert
    {
        /// <summary>
        /// The time a text names; DateTime.MinValue when it names none.
        /// </summary>
        public static DateTime ConvertToDateTime(string s)
        {
            return DateTime.TryParse(s, out DateTime d) ? d : DateTime.MinValue;
        }
    }
}
