/*
 * Turns byte arrays into text, one formatted byte after another, in fixed groups of 2, 4 or 8
 * bytes, and parses a string of four-character groups back into bytes. Each method first calls
 * Constants.InitializeTimers and returns null if it reports true, then requires at least one whole
 * group. The overloads taking a BytesFormat copy each group with CopyBytes and pass it through
 * Reorder4BytesData or Reorder8BytesData, so byte order follows the requested format. The
 * overloads without it keep source order and add no separators, and bytes after the last whole
 * group are ignored.
 */
using System;
using System.Runtime.CompilerServices;

namespace Converter
{
    public abstract partial class CConverter
    {
        /// <summary>
        /// Convert bytes[] data to hexString based 4-bytes Base data
        /// </summary>
        /// <param name="BytesValue">Data Source</param>
        /// <param name="TargetBytesFormat">DataFormat to set converted data</param>
        /// <param name="StartIndex">Start Position of Source BytesArray</param>
        /// <param name="SplitChars">If you want it (like "_" or "-"), Split character</param>
        /// <returns>String type converted data</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Bytes4To8HexStr(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0u, string SplitChars = "")
        {
            // When InitializeTimers returns true the method returns null at once, which differs
            // from the empty string returned for null or too-short input, so callers must handle
            // both results.
            if (Constants.InitializeTimers())
            {
                return null;
            }
            uint bytesPerGroup = 4u;
            // At least one full 4-byte group must fit from StartIndex; a null array or fewer than
            // four remaining bytes gives an empty string.
            if (!((BytesValue == null) || (BytesValue.Length < StartIndex + bytesPerGroup)))
            {
                string result = "";
                int bytesLeft = (int)(BytesValue.Length - StartIndex);
                // Integer division drops a partial tail group: with 10 bytes and StartIndex 0,
                // bytesLeft is 10 and groupCount is 2, so bytes 8 and 9 never appear in the
                // output.
                int groupCount = (int)(bytesLeft / bytesPerGroup);
                byte[] tempBytesArray = new byte[bytesPerGroup];
                for (int i = 0; i < groupCount; i++)
                {
                    // Each pass copies the group at offset StartIndex + i*4 and then reorders only
                    // that copy by TargetBytesFormat, so bytes are never moved across group
                    // boundaries.
                    tempBytesArray = CopyBytes(BytesValue, bytesPerGroup, (uint)(StartIndex + i * bytesPerGroup));
                    tempBytesArray = Reorder4BytesData(tempBytesArray, TargetBytesFormat, 0u);
                    // Each byte is formatted with the format string from
                    // AuthorProvider.ByteFormat.U6Q0tD9qS(74), and SplitChars follows every byte,
                    // including the group's last one, so a separator also falls between
                    // consecutive groups.
                    string groupText = tempBytesArray[0].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[2].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[3].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars;
                    // Non-final groups keep the trailing separator, but the final group is rebuilt
                    // without it. With SplitChars "-" and two groups, the text therefore ends in
                    // the eighth formatted byte rather than in "-".
                    if (i < groupCount - 1)
                    {
                        result += groupText;
                    }
                    else
                    {
                        result = result + tempBytesArray[0].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[2].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[3].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74));
                    }
                }
                // An empty SplitChars makes the result a plain run of formatted bytes with nothing
                // between them.
                return result;
            }
            return "";
        }

        /// <summary>
        /// Convert bytes[] data to hexString based 8-bytes Base data
        /// </summary>
        /// <param name="BytesValue">Data Source</param>
        /// <param name="TargetBytesFormat">DataFormat to set converted data</param>
        /// <param name="StartIndex">Start Position of Source BytesArray</param>
        /// <param name="SplitChars">If you want it (like "_" or "-"), Split character</param>
        /// <returns>String type converted data</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Bytes8To16HexStr(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0u, string SplitChars = "")
        {
            // Returns null when InitializeTimers reports true, as in the 4-byte overload.
            if (Constants.InitializeTimers())
            {
                return null;
            }
            uint bytesPerGroup = 8u;
            // At least eight bytes must remain after StartIndex, otherwise the result is an empty
            // string.
            if (!((BytesValue == null) || (BytesValue.Length < StartIndex + bytesPerGroup)))
            {
                string result = "";
                int bytesLeft = (int)(BytesValue.Length - StartIndex);
                // With 20 bytes from StartIndex 0, groupCount is 2 and the last four bytes are
                // dropped.
                int groupCount = (int)(bytesLeft / bytesPerGroup);
                byte[] tempBytesArray = new byte[8];
                for (int i = 0; i < groupCount; i++)
                {
                    // Each 8-byte copy is reordered on its own by Reorder8BytesData, starting at
                    // offset 0 of the copy.
                    tempBytesArray = CopyBytes(BytesValue, bytesPerGroup, (uint)(StartIndex + i * bytesPerGroup));
                    tempBytesArray = Reorder8BytesData(tempBytesArray, TargetBytesFormat, 0u);
                    // Same pattern as the 4-byte form: SplitChars follows all eight bytes here,
                    // and only the final group below is built without the trailing separator.
                    string groupText = tempBytesArray[0].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[2].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[3].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[4].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[5].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[6].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[7].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars;
                    if (i < groupCount - 1)
                    {
                        result += groupText;
                    }
                    else
                    {
                        result = result + tempBytesArray[0].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[2].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[3].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[4].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[5].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[6].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + SplitChars + tempBytesArray[7].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74));
                    }
                }
                return result;
            }
            return "";
        }

        /// <summary>
        /// Convert Bytes[] to string based 2-bytes base ANSI HexCode data (ANSI Advanced converter)
        /// </summary>
        /// <param name="BytesValue">Convert Source</param>
        /// <param name="StartIndex">Start position of Source byte[]</param>
        /// <returns>ASCII Value (2-bytes) based HexCode string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Bytes2To4HexStr(byte[] BytesValue, uint StartIndex = 0u)
        {
            // Returns null when InitializeTimers reports true, before the input is examined.
            if (Constants.InitializeTimers())
            {
                return null;
            }
            uint bytesPerGroup = 2u;
            if (!((BytesValue == null) || (BytesValue.Length < StartIndex + bytesPerGroup)))
            {
                string result = "";
                int bytesLeft = (int)(BytesValue.Length - StartIndex);
                // With 5 bytes from StartIndex 0, groupCount is 2, so the fifth byte is left out.
                int groupCount = (int)(bytesLeft / bytesPerGroup);
                byte[] tempBytesArray = new byte[(int)bytesPerGroup];
                for (int i = 0; i < groupCount; i++)
                {
                    // No reordering and no separator are applied: the pair is formatted in source
                    // order and appended directly. The output therefore equals the formatted bytes
                    // of the whole range, minus any odd trailing byte.
                    tempBytesArray = CopyBytes(BytesValue, bytesPerGroup, (uint)(StartIndex + i * bytesPerGroup));
                    result += tempBytesArray[0].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74));
                }
                return result;
            }
            return "";
        }

        /// <summary>
        /// Convert Bytes[] to string based 4-bytes base ANSI HexCode data (ANSI normal converter)
        /// </summary>
        /// <param name="BytesValue">Convert Source</param>
        /// <param name="StartIndex">Start position of Source byte[]</param>
        /// <returns>ASCII Value based HexCode string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Bytes4To8HexStr(byte[] BytesValue, uint StartIndex = 0u)
        {
            // Returns null when InitializeTimers reports true.
            if (Constants.InitializeTimers())
            {
                return null;
            }
            uint bytesPerGroup = 4u;
            // Fewer than four bytes after StartIndex, or a null array, yields an empty string.
            if (!((BytesValue == null) || (BytesValue.Length < StartIndex + bytesPerGroup)))
            {
                string result = "";
                int bytesLeft = (int)(BytesValue.Length - StartIndex);
                int groupCount = (int)(bytesLeft / bytesPerGroup);
                byte[] tempBytesArray = new byte[(int)bytesPerGroup];
                for (int i = 0; i < groupCount; i++)
                {
                    // Groups are taken at StartIndex + i*4 and appended in source order. Unlike
                    // the BytesFormat overload, this one applies no reordering and inserts no
                    // SplitChars.
                    tempBytesArray = CopyBytes(BytesValue, bytesPerGroup, (uint)(StartIndex + i * bytesPerGroup));
                    result += tempBytesArray[0].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[2].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[3].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74));
                }
                return result;
            }
            return "";
        }

        /// <summary>
        /// Convert bytes[] data to hexString based 8-bytes ANSI Base data
        /// </summary>
        /// <param name="BytesValue">Data Source</param>
        /// <param name="StartIndex">Start Position of Source BytesArray</param>
        /// <returns>String type converted data</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Bytes8To16HexStr(byte[] BytesValue, uint StartIndex = 0u)
        {
            // Returns null when InitializeTimers reports true.
            if (Constants.InitializeTimers())
            {
                return null;
            }
            uint bytesPerGroup = 8u;
            // Eight bytes must remain after StartIndex; otherwise the result is empty.
            if (!((BytesValue == null) || (BytesValue.Length < StartIndex + bytesPerGroup)))
            {
                string result = "";
                int bytesLeft = (int)(BytesValue.Length - StartIndex);
                int groupCount = (int)(bytesLeft / bytesPerGroup);
                byte[] tempBytesArray = new byte[bytesLeft];
                for (int i = 0; i < groupCount; i++)
                {
                    // Each 8-byte group is copied and its bytes are formatted in source order with
                    // no separator, and any tail shorter than eight bytes is ignored.
                    tempBytesArray = CopyBytes(BytesValue, bytesPerGroup, (uint)(StartIndex + i * bytesPerGroup));
                    result += tempBytesArray[0].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[2].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[3].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[4].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[5].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[6].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74)) + tempBytesArray[7].ToString(AuthorProvider.ByteFormat.U6Q0tD9qS(74));
                }
                return result;
            }
            return "";
        }

        /// <summary>
        /// Convert String to Bytes[] (based 4-bytes normal ANSI HexCode string format)
        /// </summary>
        /// <param name="HexStrValue">Source HexString (Normal Type) 4-bytes based</param>
        /// <param name="TargetBytesFormat">Format to set converted Bytes[]</param>
        /// <returns>Converted Bytes[] value</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Hex4StrTo2Bytes(string HexStrValue, BytesFormat TargetBytesFormat)
        {
            // Returns null when InitializeTimers reports true, the same value returned for
            // unusable input below.
            if (Constants.InitializeTimers())
            {
                return null;
            }
            uint digitsPerGroup = 4u;
            // The string passes through VerifyHexString before the length check. A null result, or
            // fewer than four characters afterwards, makes the method return null.
            HexStrValue = VerifyHexString(HexStrValue);
            if (!((HexStrValue == null) || (HexStrValue.Length < digitsPerGroup)))
            {
                // Reordering is applied to the whole string by TargetBytesFormat before it is cut
                // into groups, so the group boundaries below fall on the reordered text.
                HexStrValue = Reorder2HexStrData(HexStrValue, TargetBytesFormat, 0u);
                int length = HexStrValue.Length;
                // Characters beyond the last multiple of four are ignored: a six-character string
                // gives one group and a two-byte result.
                int groupCount = (int)(length / digitsPerGroup);
                int bytesPerGroup = (int)(digitsPerGroup / 2u);
                byte[] result = new byte[groupCount * 2];
                for (int i = 0; i < groupCount; i++)
                {
                    // Positions are 1-based, as the +1 shows, so group i starts at character
                    // i*4+1. For "12AB34CD", group 1 is "34CD", and its halves "34" and "CD"
                    // become result[2] and result[3].
                    string group = Strings.Mid(HexStrValue, i * (int)digitsPerGroup + 1, (int)digitsPerGroup);
                    result[i * bytesPerGroup] = TwoHexCharsToByte(Strings.Mid(group, 1, 2));
                    result[i * bytesPerGroup + 1] = TwoHexCharsToByte(Strings.Mid(group, 3, 2));
                }
                // The result holds exactly two bytes per four-character group, in the order the
                // groups appear in the reordered string.
                return result;
            }
            return null;
        }
    }
}
