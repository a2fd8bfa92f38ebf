/*
 * Reorders hexadecimal text, two characters per byte, into a chosen byte order, and turns
 * reordered 8-byte arrays into a double or a long. Reorder2HexStrData, Reorder4HexStrData and
 * Reorder8HexStrData cut the text into fixed groups from StartIndex on and rearrange the byte
 * pairs in each group. ReorderHexStrData checks the length and then picks one of them by
 * ByteCount. Each method first calls Constants.InitializeTimers() and stops with a null, empty or
 * zero result when it returns true.
 */
using System;
using System.Runtime.CompilerServices;

namespace Converter
{
    public abstract partial class CConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Reorder2HexStrData(string HexStrValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            // Swaps the two bytes of each 4-character group unless the target is ABCD. For
            // example, "1234" becomes "3412".
            int i;
            uint iByteCount = 4;
            string strRet = "", strTmpValue, StrA, StrB;
            int iIndexCount, iStrLength;
            string result;
            // When InitializeTimers returns true the result is null, while too-short or null input
            // gives an empty string.
            if (Constants.InitializeTimers())
                result = null;
            else if (HexStrValue == null || HexStrValue.Length < StartIndex + iByteCount)
                result = "";
            else
            {
                // After the length check StartIndex is at most Length, which is an int, so
                // Convert.ToInt32 cannot overflow here.
                iStrLength = HexStrValue.Length - Convert.ToInt32(StartIndex);
                // Integer division drops any trailing partial group. With 10 characters from
                // StartIndex 0 there are two groups, and the last 2 characters are left out of the
                // result.
                iIndexCount = (int)(iStrLength / iByteCount);

                for (i = 0; i <= iIndexCount - 1; i++)
                {
                    // Strings.Mid is given a start that counts from 1, hence the + 1. Group i
                    // starts at StartIndex + i * 4 + 1.
                    strTmpValue = Strings.Mid(HexStrValue, (int)(StartIndex + i * iByteCount + 1L), (int)iByteCount);

                    // Every format other than ABCD gets the same swap, because a 2-byte group has
                    // only one other order.
                    if (TargetBytesFormat == BytesFormat.ABCD)
                        strRet += strTmpValue;
                    else
                    {
                        StrA = Strings.Mid(strTmpValue, 3, 2);
                        StrB = Strings.Mid(strTmpValue, 1, 2);
                        strRet = strRet + StrA + StrB;
                    }
                }

                result = strRet;
            }

            return result;
        }

        /// <summary>
        /// Reorders each 8-character (4-byte) group by the target format, with bytes labeled A-D in
        /// input order. Output matches Reorder2HexStrData on null, short or blocked input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Reorder4HexStrData(string HexStrValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int i;
            uint iByteCount = 8;
            string StrA = null, StrB = null, StrC = null, StrD = null, strRet = "";
            int iIndexCount, iStrLength;
            string result;

            if (Constants.InitializeTimers())
                result = null;
            else if (HexStrValue == null || HexStrValue.Length < StartIndex + iByteCount)
                result = "";
            else
            {
                iStrLength = HexStrValue.Length - Convert.ToInt32(StartIndex);
                iIndexCount = (int)(iStrLength / iByteCount);

                for (i = 0; i <= iIndexCount - 1; i++)
                {
                    string strTmpValue;
                    strTmpValue = Strings.Mid(HexStrValue, (int)(StartIndex + i * iByteCount + 1L), (int)iByteCount);

                    switch (TargetBytesFormat)
                    {
                        case BytesFormat.ABCD:
                            strRet += strTmpValue;
                            break;
                        // "12345678" becomes "56781234": the two 2-byte halves swap places.
                        case BytesFormat.CDAB:
                            StrA = Strings.Mid(strTmpValue, 5, 2);
                            StrB = Strings.Mid(strTmpValue, 7, 2);
                            StrC = Strings.Mid(strTmpValue, 1, 2);
                            StrD = Strings.Mid(strTmpValue, 3, 2);
                            strRet = strRet + StrA + StrB + StrC + StrD;
                            break;
                        // "12345678" becomes "34127856": the bytes swap inside each half.
                        case BytesFormat.BADC:
                            StrA = Strings.Mid(strTmpValue, 3, 2);
                            StrB = Strings.Mid(strTmpValue, 1, 2);
                            StrC = Strings.Mid(strTmpValue, 7, 2);
                            StrD = Strings.Mid(strTmpValue, 5, 2);
                            strRet = strRet + StrA + StrB + StrC + StrD;
                            break;
                        // "12345678" becomes "78563412": all four bytes are reversed.
                        case BytesFormat.DCBA:
                            StrA = Strings.Mid(strTmpValue, 7, 2);
                            StrB = Strings.Mid(strTmpValue, 5, 2);
                            StrC = Strings.Mid(strTmpValue, 3, 2);
                            StrD = Strings.Mid(strTmpValue, 1, 2);
                            strRet = strRet + StrA + StrB + StrC + StrD;
                            break;
                        // Formats not listed here copy the group unchanged, like ABCD.
                        default:
                            strRet += strTmpValue;
                            break;
                    }
                }

                result = strRet;
            }

            return result;
        }

        /// <summary>
        /// Same group walk over 16-character (8-byte) groups, with each case moving 2-byte words or
        /// single bytes. Unlike the 2- and 4-byte versions, null or too-short input returns null,
        /// not an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Reorder8HexStrData(string HexStrValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int i;
            uint iByteCount = 16;
            string StrA = null, StrB = null, StrC = null, StrD = null, StrE = null, StrF = null, StrG = null, StrH = null, strRet = "";
            int iIndexCount, iStrLength;
            string result;

            // StartIndex is widened to long so the sum is compared without wrapping.
            if (Constants.InitializeTimers() || HexStrValue == null || HexStrValue.Length < (long)StartIndex + iByteCount)
                result = null;
            else
            {
                iStrLength = HexStrValue.Length - Convert.ToInt32(StartIndex);
                iIndexCount = (int)(iStrLength / iByteCount);

                for (i = 0; i <= iIndexCount - 1; i++)
                {
                    string strTmpValue;

                    strTmpValue = Strings.Mid(HexStrValue, (int)(StartIndex + i * iByteCount + 1L), (int)iByteCount);

                    switch (TargetBytesFormat)
                    {
                        case BytesFormat.ABCD:
                            strRet += strTmpValue;
                            break;
                        // Reverses the order of the four 2-byte words and keeps each word's bytes.
                        // "0011223344556677" becomes "6677445522330011".
                        case BytesFormat.CDAB:
                            StrA = Strings.Mid(strTmpValue, 13, 2);
                            StrB = Strings.Mid(strTmpValue, 15, 2);
                            StrC = Strings.Mid(strTmpValue, 9, 2);
                            StrD = Strings.Mid(strTmpValue, 11, 2);
                            StrE = Strings.Mid(strTmpValue, 5, 2);
                            StrF = Strings.Mid(strTmpValue, 7, 2);
                            StrG = Strings.Mid(strTmpValue, 1, 2);
                            StrH = Strings.Mid(strTmpValue, 3, 2);
                            strRet = strRet + StrA + StrB + StrC + StrD + StrE + StrF + StrG + StrH;
                            break;
                        // Swaps the bytes inside each 2-byte word and keeps the word order.
                        // "0011223344556677" becomes "1100332255447766".
                        case BytesFormat.BADC:
                            StrA = Strings.Mid(strTmpValue, 3, 2);
                            StrB = Strings.Mid(strTmpValue, 1, 2);
                            StrC = Strings.Mid(strTmpValue, 7, 2);
                            StrD = Strings.Mid(strTmpValue, 5, 2);
                            StrE = Strings.Mid(strTmpValue, 11, 2);
                            StrF = Strings.Mid(strTmpValue, 9, 2);
                            StrG = Strings.Mid(strTmpValue, 15, 2);
                            StrH = Strings.Mid(strTmpValue, 13, 2);
                            strRet = strRet + StrA + StrB + StrC + StrD + StrE + StrF + StrG + StrH;
                            break;
                        // Reverses all eight bytes. "0011223344556677" becomes "7766554433221100".
                        case BytesFormat.DCBA:
                            StrA = Strings.Mid(strTmpValue, 15, 2);
                            StrB = Strings.Mid(strTmpValue, 13, 2);
                            StrC = Strings.Mid(strTmpValue, 11, 2);
                            StrD = Strings.Mid(strTmpValue, 9, 2);
                            StrE = Strings.Mid(strTmpValue, 7, 2);
                            StrF = Strings.Mid(strTmpValue, 5, 2);
                            StrG = Strings.Mid(strTmpValue, 3, 2);
                            StrH = Strings.Mid(strTmpValue, 1, 2);
                            strRet = strRet + StrA + StrB + StrC + StrD + StrE + StrF + StrG + StrH;
                            break;
                        default:
                            strRet += strTmpValue;
                            break;
                    }
                }

                result = strRet;
            }
            return result;
        }

        /// <summary>
        /// Sends the work to the fixed-width reorderer that matches TargetByteCount. This adds an
        /// outer length check, so too-short input gives "" here even for the 8-byte case, which
        /// alone would give null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReorderHexStrData(string HexStrValue, BytesFormat TargetBytesFormat, ByteCount TargetByteCount, uint StartIndex = 0)
        {
            string result;
            // The numeric value of TargetByteCount, doubled, is taken as the minimum number of hex
            // characters needed from StartIndex.
            if (Constants.InitializeTimers())
                result = null;
            else if (HexStrValue == null || HexStrValue.Length < StartIndex + (byte)TargetByteCount * 2)
                result = "";
            else
            {
                switch (TargetByteCount)
                {
                    case ByteCount.Short:
                        result = Reorder2HexStrData(HexStrValue, TargetBytesFormat, StartIndex);
                        break;
                    case ByteCount.Int:
                        result = Reorder4HexStrData(HexStrValue, TargetBytesFormat, StartIndex);
                        break;
                    case ByteCount.Double:
                        result = Reorder8HexStrData(HexStrValue, TargetBytesFormat, StartIndex);
                        break;
                    // Other counts skip reordering and return a Strings.Mid slice that begins at
                    // StartIndex. Its length comes from Length - (StartIndex + 1).
                    default:
                        result = Strings.Mid(HexStrValue, (int)StartIndex + 1, (int)(HexStrValue.Length - (StartIndex + 1)));
                        break;
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ToDouble(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0u)
        {
            double result = 0.0;
            byte[] bReData;

            if (Constants.InitializeTimers())
                return result;

            bReData = Reorder8BytesData(BytesValue, TargetBytesFormat, StartIndex);
            // Only an array of exactly 8 bytes is converted. A null or wrong-length array gives
            // 0.0, so a zero result can also mean failed input.
            if (!(bReData == null || bReData.Length != 8))
                result = System.BitConverter.ToDouble(bReData, 0);
            else
                result = 0.0;

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long ToInt64(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0u)
        {
            var result = default(long);
            byte[] bReData;

            if (Constants.InitializeTimers())
                return result;

            bReData = Reorder8BytesData(BytesValue, TargetBytesFormat, StartIndex);
            if (!(bReData == null || bReData.Length != 8))
                result = System.BitConverter.ToInt64(bReData, 0);
            else
                result = 0L;

            return result;
        }
    }
}
