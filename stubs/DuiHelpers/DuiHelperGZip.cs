// Stand-in for the GZip helper of the outside helper library DuiHelpers (not available): UTF-8 text
// in and out of GZip bytes, with the framework's GZipStream.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace DuiHelpers
{
    public static class DuiHelperGZip
    {
        public static byte[] Compression(string text)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return output.ToArray();
            }
        }

        public static string DecompressionToString(byte[] data)
        {
            using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
