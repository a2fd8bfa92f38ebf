// Stand-in for the input checks of the outside helper library DuiHelpers (not available).
namespace DuiHelpers
{
    public static class DuiHelperCheck
    {
        /// <summary>
        /// The characters a file name may not hold.
        /// </summary>
        public static string FileNameSpecial { get; } = "\\/:*?\"<>|";

        public static bool IsNumber(string s)
        {
            return double.TryParse(s, out _);
        }

        /// <summary>
        /// True when the name holds a character of FileNameSpecial.
        /// </summary>
        public static bool CheckFileName(string name)
        {
            return name != null && name.IndexOfAny(FileNameSpecial.ToCharArray()) >= 0;
        }
    }
}
