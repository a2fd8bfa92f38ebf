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

        /// <summary>
        /// The bytes of a hex text such as "55 B1 00 AA" (spaces and '-' between bytes).
        /// </summary>
        public static byte[] StrToHexByte(string hex)
        {
            hex = hex.Replace(" ", "").Replace("-", "");
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        /// <summary>
        /// The float in the four bytes from start; translated takes them high byte first, as the
        /// frames carry them, otherwise in the machine's order.
        /// </summary>
        public static float ByteToFloat(byte[] data, int start, bool translated)
        {
            byte[] four = new byte[4];
            Array.Copy(data, start, four, 0, 4);
            if (translated && BitConverter.IsLittleEndian)
                Array.Reverse(four);
            return BitConverter.ToSingle(four, 0);
        }
    }
}
