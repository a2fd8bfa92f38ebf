// Stand-in for the outside string store that Converter reads its hidden texts from.
// Nothing is decoded and no plain text stands in for any entry: every key gives string.Empty.
namespace AuthorProvider
{
    public static class ByteFormat
    {
        public static string GetString(int key)
        {
            return string.Empty;
        }

        public static string U6Q0tD9qS(int key)
        {
            return string.Empty;
        }
    }
}
