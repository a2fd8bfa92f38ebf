// Stand-in for the byte and hex conversions of the outside helper library DuiHelpers (not available).
// Hex text is read two characters a byte; a value of two bytes is read high byte first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DuiHelpers
{
    public static partial class DuiHelperConvert
    {
        public static string BytesToHexStringSplitByChar(byte[] data, string separator)
        {
            return string.Join(separator, data.Select(b => b.ToString("X2")));
        }

        public static byte TwoHexCharsToByte(string hex)
        {
            return byte.Parse(hex, NumberStyles.HexNumber);
        }

        /// <summary>
        /// The number in 4 hex characters (two bytes, high byte first).
        /// </summary>
        public static int TwoByteToInt(string hex)
        {
            return int.Parse(hex, NumberStyles.HexNumber);
        }

        /// <summary>
        /// The two-byte values in hex text, one for each 4 characters; a shorter rest is left out.
        /// </summary>
        public static List<int> ByteToLstInt(string hex)
        {
            List<int> values = new List<int>();
            for (int i = 0; i + 4 <= hex.Length; i += 4)
                values.Add(TwoByteToInt(hex.Substring(i, 4)));
            return values;
        }

        /// <summary>
        /// A new T with the public read-write properties of src copied over.
        /// </summary>
        public static T TransReflection<T>(T src)
        {
            T copy = Activator.CreateInstance<T>();
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                p.SetValue(copy, p.GetValue(src));
            return copy;
        }
    }
}
