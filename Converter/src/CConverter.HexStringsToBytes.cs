/*
 * Turns a hexadecimal string into a byte array by cutting it into fixed groups of 2, 4, 8 or 16
 * digits and handing each two-character pair to TwoHexCharsToByte, in text order. Every converter
 * first returns null if Constants.InitializeTimers returns true. It then takes its working string
 * from VerifyHexString and returns null if that string is null or shorter than one group. The
 * overloads that take a BytesFormat pass the string through Reorder4HexStrData or
 * Reorder8HexStrData before grouping, while the others keep the text order. Group counts use
 * integer division, so digits past the last whole group are dropped, and CopyBytes copies a slice
 * of an existing array.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace Converter
{

    public abstract partial class CConverter
    {
        /// <summary>
        /// Length and group count are taken from the string returned by Reorder4HexStrData, not
        /// from the verified one, so that call decides the output size. For example, 20 digits
        /// after reordering give 20 / 8 = 2 groups and an 8-byte array, and the last 4 digits are
        /// ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Hex8StrTo4Bytes(string HexStrValue, BytesFormat TargetBytesFormat)
        {
            if (Constants.InitializeTimers())
                return (byte[])null;
            uint digitsPerGroup = 8;
            string hexStr = CConverter.VerifyHexString(HexStrValue);
            if (hexStr == null || hexStr.Length < digitsPerGroup)
                return null;
            hexStr = Reorder4HexStrData(hexStr, TargetBytesFormat, 0U);
            int length = hexStr.Length;
            int groupCount = (int)(length / digitsPerGroup);
            byte[] result = new byte[groupCount * 4];
            int bytesPerGroup = (int)(digitsPerGroup / 2U);
            for (int index = 0; index < groupCount; ++index)
            {
                // Strings.Mid is 1-based, hence the +1, so group 1 starts at character 9. The
                // product of the int index and the uint width is computed as long and cast back to
                // int.
                string group = Strings.Mid(hexStr, (int)(index * digitsPerGroup + 1L), (int)digitsPerGroup);
                result[index * bytesPerGroup] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 1, 2));
                result[index * bytesPerGroup + 1] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 3, 2));
                result[index * bytesPerGroup + 2] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 5, 2));
                result[index * bytesPerGroup + 3] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 7, 2));
            }
            return result;
        }

        /// <summary>
        /// Follows the same steps as the 4-byte overload but with 16-digit groups and
        /// Reorder8HexStrData, so each group yields 8 bytes and a 32-digit string gives 16 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Hex16StrTo8Bytes(
          string HexStrValue,
          BytesFormat TargetBytesFormat)
        {
            if (Constants.InitializeTimers())
                return (byte[])null;
            uint digitsPerGroup = 16;
            string hexStr = CConverter.VerifyHexString(HexStrValue);
            if (hexStr == null || hexStr.Length < digitsPerGroup)
                return null;
            hexStr = Reorder8HexStrData(hexStr, TargetBytesFormat, 0U);
            int length = hexStr.Length;
            int groupCount = (int)(length / digitsPerGroup);
            byte[] result = new byte[groupCount * 8];
            int bytesPerGroup = (int)(digitsPerGroup / 2U);
            for (int index = 0; index < groupCount; ++index)
            {
                string group = Strings.Mid(hexStr, (int)(index * digitsPerGroup + 1L), (int)digitsPerGroup);
                result[index * bytesPerGroup] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 1, 2));
                result[index * bytesPerGroup + 1] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 3, 2));
                result[index * bytesPerGroup + 2] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 5, 2));
                result[index * bytesPerGroup + 3] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 7, 2));
                result[index * bytesPerGroup + 4] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 9, 2));
                result[index * bytesPerGroup + 5] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 11, 2));
                result[index * bytesPerGroup + 6] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 13, 2));
                result[index * bytesPerGroup + 7] = CConverter.TwoHexCharsToByte(Strings.Mid(group, 15, 2));
            }
            return result;
        }

        /// <summary>
        /// Does no reordering, so bytes come out in the order their digit pairs appear. "12345" has
        /// one whole 4-digit group, so the result is 2 bytes and "5" is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Hex4StrTo2Bytes(string HexStrValue)
        {
            if (Constants.InitializeTimers())
                return (byte[])null;
            uint digitsPerGroup = 4;
            string hexStr = CConverter.VerifyHexString(HexStrValue);
            if (hexStr == null || hexStr.Length < digitsPerGroup)
                return null;
            int length = hexStr.Length;
            int groupCount = (int)(length / digitsPerGroup);
            int bytesPerGroup = (int)(digitsPerGroup / 2U);
            byte[] result = new byte[groupCount * bytesPerGroup];
            for (int index = 0; index < groupCount; ++index)
            {
                int offset = index * (int)digitsPerGroup + 1;
                // The length argument is bytesPerGroup, which is 2 here, so each Mid call still
                // reads exactly two characters. The offset points at the group's first character,
                // counted from 1.
                result[index * bytesPerGroup] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset, bytesPerGroup));
                result[index * bytesPerGroup + 1] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 2, bytesPerGroup));
            }
            return result;
        }

        /// <summary>
        /// Reads each 8-digit group straight from the verified string at offsets 0, 2, 4 and 6
        /// within the group. For "0A0B0C0D" the pairs "0A", "0B", "0C" and "0D" go to result[0]
        /// through result[3].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Hex8StrTo4Bytes(string HexStrValue)
        {
            if (Constants.InitializeTimers())
                return (byte[])null;
            uint digitsPerGroup = 8;
            string hexStr = CConverter.VerifyHexString(HexStrValue);
            if (hexStr == null || hexStr.Length < digitsPerGroup)
                return null;
            int length = hexStr.Length;
            int groupCount = (int)(length / digitsPerGroup);
            int bytesPerGroup = (int)(digitsPerGroup / 2U);
            byte[] result = new byte[groupCount * bytesPerGroup];
            for (int index = 0; index < groupCount; ++index)
            {
                int offset = index * (int)digitsPerGroup + 1;
                result[index * bytesPerGroup] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset, 2));
                result[index * bytesPerGroup + 1] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 2, 2));
                result[index * bytesPerGroup + 2] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 4, 2));
                result[index * bytesPerGroup + 3] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 6, 2));
            }
            return result;
        }

        /// <summary>
        /// Uses the same pattern with 16-digit groups and eight pairs per group. 40 digits give 2
        /// groups and 16 bytes, and the last 8 digits are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Hex16StrTo8Bytes(string HexStrValue)
        {
            if (Constants.InitializeTimers())
                return (byte[])null;
            uint digitsPerGroup = 16;
            string hexStr = CConverter.VerifyHexString(HexStrValue);
            if (hexStr == null || hexStr.Length < digitsPerGroup)
                return null;
            int length = hexStr.Length;
            int groupCount = (int)(length / digitsPerGroup);
            int bytesPerGroup = (int)(digitsPerGroup / 2U);
            byte[] result = new byte[groupCount * bytesPerGroup];
            for (int index = 0; index < groupCount; ++index)
            {
                int offset = index * (int)digitsPerGroup + 1;
                result[index * bytesPerGroup] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset, 2));
                result[index * bytesPerGroup + 1] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 2, 2));
                result[index * bytesPerGroup + 2] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 4, 2));
                result[index * bytesPerGroup + 3] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 6, 2));
                result[index * bytesPerGroup + 4] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 8, 2));
                result[index * bytesPerGroup + 5] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 10, 2));
                result[index * bytesPerGroup + 6] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 12, 2));
                result[index * bytesPerGroup + 7] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, offset + 14, 2));
            }
            return result;
        }

        /// <summary>
        /// Converts every complete pair. An odd-length string such as "ABC" gives 3 / 2 = 1 byte,
        /// built from "AB", while a single digit fails the length check and returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Hex2StrTo1Byte(string HexStrValue)
        {
            if (Constants.InitializeTimers())
                return (byte[])null;
            uint digitsPerByte = 2;
            string hexStr = CConverter.VerifyHexString(HexStrValue);
            if (hexStr == null || hexStr.Length < digitsPerByte)
                return null;
            int length = hexStr.Length;
            int byteCount = (int)(length / digitsPerByte);
            byte[] result = new byte[byteCount];
            int charsPerByte = (int)digitsPerByte;
            for (int index = 0; index < byteCount; ++index)
                result[index] = CConverter.TwoHexCharsToByte(Strings.Mid(hexStr, index * charsPerByte + 1, charsPerByte));
            return result;
        }

        /// <summary>
        /// Returns a new array holding Count bytes of TargetBytes starting at StartIndex; six bytes
        /// with Count 3 and StartIndex 2 give elements 2, 3 and 4. Null comes back for a null or
        /// empty source, or when Count + StartIndex runs past its end. Count 0 on a non-empty
        /// source gives an empty array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] CopyBytes(
          byte[] TargetBytes,
          uint Count,
          uint StartIndex = 0)
        {
            if (Constants.InitializeTimers())
                return (byte[])null;
            if (TargetBytes == null || TargetBytes.Length < 1 || TargetBytes.Length < Count + StartIndex)
                return null;
            if (Count > TargetBytes.Length)
                return TargetBytes;
            byte[] copy = new byte[(int)Count];
            // Uses the Array.Copy overload that takes long indexes, with StartIndex and Count
            // widened from uint and the copy starting at position 0 of the new array.
            Array.Copy(TargetBytes, StartIndex, copy, 0L, Count);
            return copy;
        }
    }
}
