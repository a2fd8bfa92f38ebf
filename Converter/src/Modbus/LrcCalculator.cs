/*
 * Computes and checks the LRC check value of Modbus ASCII frames, which are written as ':' then
 * pairs of hex characters, two check characters and CR LF. CalcLRCString and the string overload
 * of CalcLRCBytes decode the hex pairs to bytes, sum them, keep the low byte and take its two's
 * complement. They return the value as two uppercase hex characters or as the ASCII bytes of those
 * characters. The byte-array overload of CalcLRCBytes sums the given bytes directly, with no hex
 * decoding. The two receive checks cut the command characters out of a frame, recompute the value
 * and compare it with the two characters before CR LF, while CalcResultsIncludeLRC builds a whole
 * outgoing frame the same way. Each calculating or checking method catches its own exceptions and
 * reports failure as false, an empty string or null.
 */
using System;
using Microsoft.VisualBasic;

namespace Converter.Modbus
{
    using Constants = Microsoft.VisualBasic.Constants;

    /// <summary>
    /// Declared abstract and holding only static members, so it is used through the class name and
    /// never instantiated.
    /// </summary>
    public abstract class LrcCalculator
    {
        public static string Author
        {
            get
            {
                return "mibelix";
            }
        }

        public const char Prefix = ':';
        /// <summary>
        /// Suffix is the CR LF pair that ends a frame, and SuffixBytes gives the same two
        /// characters as bytes 13 and 10; PrefixByte is ':' as a byte.
        /// </summary>
        public const string Suffix = Constants.vbCr + Constants.vbLf;
        public const byte PrefixByte = (byte)(':');
        public static byte[] SuffixBytes
        {
            get
            {
                // A new array is built on each call, so a caller that changes the returned bytes
                // doesn't alter what later callers get.
                return new[] { (byte)13, (byte)10 };
            }
        }

        /// <summary>
        /// Returns true only when the two characters just before the last two match what
        /// CalcLRCString computes over the characters between the first character and those check
        /// characters. The first character and the last two are taken to be ':' and CR LF and are
        /// not themselves checked.
        /// </summary>
        public static bool CalcLRCForReceivedStringFromSlave(string ReceivedStringFromSlave)
        {
            bool Result = default;
            string Comparer;
            string ReceivedCheckValue = default;
            string ComputedCheckValue = default;
            try
            {
                if (string.IsNullOrEmpty(ReceivedStringFromSlave))
                {
                    Result = false;
                }
                else
                {
                    // Four characters or fewer can't hold a prefix, a check pair and a suffix; the
                    // exception is caught below and gives false. A length of exactly 5 leaves an
                    // empty command, for which CalcLRCString returns "" and the result is false.
                    if (ReceivedStringFromSlave.Length <= 4)
                    {
                        throw new Exception("Recv lrc characters are not present");
                    }
                    // Strings.Mid is 1-based. For ":0103FC" plus CR LF, length 9, the check value
                    // is Mid(s, 6, 2) = "FC", and the command below is Mid(s, 2, 4) = "0103",
                    // which hashes to "FC" and gives true.
                    ReceivedCheckValue = Strings.Mid(ReceivedStringFromSlave, ReceivedStringFromSlave.Length - 3, 2);

                    Comparer = Strings.Mid(ReceivedStringFromSlave, 2, ReceivedStringFromSlave.Length - 5);
                    ComputedCheckValue = CalcLRCString(Comparer);

                    // The string comparison is case-sensitive and the computed value is uppercase,
                    // so received check characters in lowercase, such as "fc", give false.
                    if (string.IsNullOrEmpty(ComputedCheckValue))
                    {
                        Result = false;
                    }
                    else if (ReceivedCheckValue == ComputedCheckValue)
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            catch (Exception)
            {
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Returns the check value as two hex characters of a byte, or "" on any failure, including
        /// empty input or an odd count of hex characters.
        /// </summary>
        public static string CalcLRCString(string ModbusAsciiCommand)
        {
            string Result = default;
            byte[] DataInASCIIArray;
            int DataSum = default;
            byte[] Bits = default;
            byte LRCValue = default;
            bool HasPrefixChar;
            bool HasSuffix;
            try
            {
                if (string.IsNullOrEmpty(ModbusAsciiCommand))
                {
                    throw new Exception("Input string is empty");
                }

                // A leading ':' is dropped so only hex pairs remain; input with or without the
                // prefix gives the same value.
                if (ModbusAsciiCommand[0] == Prefix)
                {
                    ModbusAsciiCommand = ModbusAsciiCommand.Remove(0, 1);
                    HasPrefixChar = true;
                }
                else
                {
                    HasPrefixChar = false;
                }

                // EndsWith tests the last two characters, and the removal below drops the
                // last two.
                if (ModbusAsciiCommand.EndsWith(Constants.vbCrLf))
                {
                    HasSuffix = true;
                }
                else
                {
                    HasSuffix = false;
                }

                if (HasSuffix)
                {
                    ModbusAsciiCommand = ModbusAsciiCommand.Remove(ModbusAsciiCommand.Length - 2, 2);
                } // string needs to be even, never odd
                if (ModbusAsciiCommand.Length % 2 != 0)
                {
                    throw new Exception("Invalid Modbus Command String!");
                }

                {
                    string strHexChars;
                    DataInASCIIArray = new byte[ModbusAsciiCommand.Length / 2];
                    int DataInASCIIArrayCount = 0;
                    int loopTo = ModbusAsciiCommand.Length / 2;
                    for (int i = 0; i < loopTo; i++)
                    {
                        // Mid is 1-based, so i = 0 reads characters 1-2 and i = 1 reads 3-4;
                        // "0103" gives the pairs "01" and "03", each turned into a byte by
                        // CConverter.TwoHexCharsToByte.
                        strHexChars = Strings.Mid(ModbusAsciiCommand, i * 2 + 1, 2);
                        DataInASCIIArray[DataInASCIIArrayCount] = CConverter.TwoHexCharsToByte(strHexChars);
                        DataInASCIIArrayCount += 1;
                    }

                    // The sum is kept in an int so it doesn't wrap while adding; only its low byte
                    // is used later.
                    DataSum = 0;
                    int loopTo1 = DataInASCIIArray.Length;
                    for (int i = 0; i < loopTo1; i++)
                        DataSum += DataInASCIIArray[i];
                    Bits = BitConverter.GetBytes(DataSum); // BitConverter changes numeric base datatypes to a byte array
                    // On a little-endian machine Bits[0] is the lowest byte of the sum, that is
                    // the sum modulo 256. For a sum of 300 (0x12C) it is 44; 255 ^ 44 = 211, plus
                    // 1 gives 212, returned as "D4", and 44 + 212 = 256.
                    LRCValue = Bits[0];
                    // Flipping all bits and adding one gives the two's complement, so the byte
                    // plus this value is 0 modulo 256. For 01 03 the sum is 4, 255 ^ 4 is 251, and
                    // adding 1 gives 252, returned as "FC".
                    LRCValue = Convert.ToByte(255 ^ LRCValue);
                    // The byte wraps unchecked, so a low byte of 0 becomes 255 + 1 = 0 and gives
                    // "00".
                    LRCValue += 1;
                    // X2 writes two uppercase hex digits, padding values under 16 with a leading
                    // zero.
                    Result = LRCValue.ToString("X2");
                }
            }
            catch (Exception)
            {
                // Any exception raised in the try block ends here and yields the empty string that
                // CalcLRCForReceivedStringFromSlave tests for.
                Result = "";
            }
            return Result;
        }

        /// <summary>
        /// Byte counterpart of CalcLRCForReceivedStringFromSlave. The frame's command characters
        /// are turned back into a string and passed to the string overload of CalcLRCBytes. The two
        /// returned ASCII bytes are then compared with the bytes at positions Length-4 and
        /// Length-3. Null input returns false directly, and too short input returns false through
        /// the catch.
        /// </summary>
        public static bool CalcLRCForReceivedBytesFromSlave(byte[] ReceivedBytesFromSlave)
        {
            bool Result = default;
            byte[] ReceivedData;
            byte[] LRC;
            try
            {
                if (ReceivedBytesFromSlave == null)
                {
                    Result = false;
                }
                else
                {
                    if (ReceivedBytesFromSlave.Length <= 4)
                    {
                        throw new Exception("Recv lrc characters are not present");
                    }
                    // This drops the first byte and the last four bytes, keeping only the command
                    // characters, which are decoded as hex like the string check does.
                    ReceivedData = new byte[ReceivedBytesFromSlave.Length - 5];
                    Array.Copy(ReceivedBytesFromSlave, 1, ReceivedData, 0, ReceivedData.Length);
                    // For the 9 bytes of ":0103FC" plus CR LF, ReceivedData holds the four bytes
                    // of "0103", and the result 'F', 'C' is compared with bytes 5 and 6.
                    LRC = CalcLRCBytes(System.Text.Encoding.ASCII.GetString(ReceivedData));

                    // A null or wrong-size result means the calculation failed, which counts as a
                    // mismatch.
                    if (LRC == null || LRC.Length != 2)
                    {
                        Result = false;
                    }
                    else if (ReceivedBytesFromSlave[ReceivedBytesFromSlave.Length - 4] == LRC[0] && ReceivedBytesFromSlave[ReceivedBytesFromSlave.Length - 3] == LRC[1])
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            catch (Exception)
            {
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Builds an outgoing frame from command hex characters given without ':' or CR LF. The
        /// frame is ':' then the characters, the two check characters and bytes 13 and 10, so the
        /// array is five bytes longer than the command. For "0103" the result is the 9 bytes of
        /// ":0103FC" followed by CR LF.
        /// </summary>
        public static byte[] CalcResultsIncludeLRC(string CmdData)
        {
            byte[] Result;
            byte[] Data = null;
            try
            {
                // Encoding.ASCII.GetBytes throws on a null CmdData, and the empty catch then
                // leaves Data null.
                byte[] CmdArray = System.Text.Encoding.ASCII.GetBytes(CmdData);
                byte[] LRC = CalcLRCBytes(CmdData);

                if (LRC == null || LRC.Length != 2)
                {
                    throw new Exception("LRC could not be calculated");
                }

                // Data is only assigned once the check value is known, so every failure path
                // returns null rather than a partly filled frame.
                Data = new byte[CmdArray.Length + 5];
                Data[0] = (byte)(':');
                for (int i = 0; i < CmdArray.Length; i++)
                    Data[i + 1] = CmdArray[i];

                Data[CmdArray.Length + 1] = LRC[0];
                Data[CmdArray.Length + 1 + 1] = LRC[1];

                Data[CmdArray.Length + 1 + 2] = 13;
                Data[CmdArray.Length + 1 + 3] = 10;
            }
            catch (Exception)
            {
            }

            Result = Data;
            return Result;
        }

        /// <summary>
        /// Returns the two hex characters of the check value as ASCII bytes, or null on
        /// failure. A value under 16 is written with a leading zero, so there are always two
        /// characters.
        /// </summary>
        public static byte[] CalcLRCBytes(string ModbusAsciiCommand)
        {
            byte[] Result = default;
            byte[] DataInASCIIArray;
            int DataSum = default;
            byte[] Bits = default;
            byte LRCValue = default;
            bool HasPrefixChar;
            bool HasSuffix;
            try
            {
                if (string.IsNullOrEmpty(ModbusAsciiCommand))
                {
                    throw new Exception("Input string is empty");
                }

                if (ModbusAsciiCommand[0] == Prefix)
                {
                    ModbusAsciiCommand = ModbusAsciiCommand.Remove(0, 1);
                    HasPrefixChar = true;
                }
                else
                {
                    HasPrefixChar = false;
                }

                if (ModbusAsciiCommand.EndsWith(Constants.vbCrLf))
                {
                    HasSuffix = true;
                }
                else
                {
                    HasSuffix = false;
                }

                if (HasSuffix)
                {
                    ModbusAsciiCommand = ModbusAsciiCommand.Remove(ModbusAsciiCommand.Length - 2, 2);
                }

                if (Strings.Left(ModbusAsciiCommand, 1) == Constants.vbCr || Strings.Left(ModbusAsciiCommand, 1) == Constants.vbLf)
                {
                    ModbusAsciiCommand = ModbusAsciiCommand.Remove(ModbusAsciiCommand.Length - 1, 1);

                    if (Strings.Left(ModbusAsciiCommand, 1) == Constants.vbCr || Strings.Left(ModbusAsciiCommand, 1) == Constants.vbLf)
                    {
                        ModbusAsciiCommand = ModbusAsciiCommand.Remove(ModbusAsciiCommand.Length - 1, 1);
                    }
                }
                else if (Strings.Mid(ModbusAsciiCommand, ModbusAsciiCommand.Length - 2, 1) == Constants.vbCr || Strings.Mid(ModbusAsciiCommand, ModbusAsciiCommand.Length - 2, 1) == Constants.vbLf)
                {
                    string Trimmed = Strings.Mid(ModbusAsciiCommand, 1, ModbusAsciiCommand.Length - 2);
                    Trimmed = string.Concat(Trimmed, ModbusAsciiCommand[ModbusAsciiCommand.Length].ToString());
                    ModbusAsciiCommand = Trimmed;
                } // string needs to be even, never odd
                if (ModbusAsciiCommand.Length % 2 != 0)
                {
                    throw new Exception("Invalid Modbus Command String!");
                }

                {
                    string strHexChars;
                    DataInASCIIArray = new byte[ModbusAsciiCommand.Length / 2];
                    int DataInASCIIArrayCount = 0;
                    int loopTo = ModbusAsciiCommand.Length / 2;
                    for (int i = 0; i < loopTo; i++)
                    {
                        strHexChars = Strings.Mid(ModbusAsciiCommand, i * 2 + 1, 2);
                        DataInASCIIArray[DataInASCIIArrayCount] = CConverter.TwoHexCharsToByte(strHexChars);
                        DataInASCIIArrayCount += 1;
                    }

                    DataSum = 0;
                    int loopTo1 = DataInASCIIArray.Length;
                    for (int i = 0; i < loopTo1; i++)
                        DataSum += DataInASCIIArray[i];
                    Bits = BitConverter.GetBytes(DataSum); // BitConverter changes numeric base datatypes to a byte array
                    LRCValue = Bits[0];
                    LRCValue = Convert.ToByte(255 ^ LRCValue);
                    LRCValue += 1;
                    string LRC;
                    LRC = LRCValue.ToString("X2");

                    // Convert.ToByte on a char gives its character code, so "FC" yields the bytes
                    // for 'F' and 'C'.
                    Result = new byte[2];
                    for (int i = 0, loopTo2 = Result.Length - 1; i <= loopTo2; i++)
                        Result[i] = Convert.ToByte(LRC[i]);
                }
            }
            catch (Exception)
            {
            }

            // Result stays null if anything threw before it was filled, which is what both
            // CalcLRCForReceivedBytesFromSlave and CalcResultsIncludeLRC test for.
            return Result;
        }

        /// <summary>
        /// Unlike the string overload, this sums the given byte values themselves, with no hex
        /// decoding. For example, bytes {1, 3} sum to 4 and give the ASCII bytes of "FC". A leading
        /// ':' and one or two trailing CR or LF bytes are dropped first, and an odd count left over
        /// is refused.
        /// </summary>
        public static byte[] CalcLRCBytes(byte[] DataUsedToCalcLRC)
        {
            byte[] Result = default;
            bool HasPrefixChar;
            bool HasSuffix;
            int DataSum = default;
            byte[] Clipped;
            byte[] Bits = default;
            byte LRCValue = default;
            try
            {
                if (DataUsedToCalcLRC == null)
                {
                    throw new Exception("There are no bytes");
                }

                // The byte is compared with the char code of ':', which is 58. An empty array
                // throws here and, through the catch, returns null.
                if (DataUsedToCalcLRC[0] == Prefix)
                {
                    // Clipped is a new array one byte shorter, so the copy drops the first byte
                    // and leaves the caller's array as it was.
                    Clipped = new byte[DataUsedToCalcLRC.Length - 1];
                    System.Array.Copy(DataUsedToCalcLRC, DataUsedToCalcLRC.GetLowerBound(0) + 1, Clipped, 0, DataUsedToCalcLRC.Length - 1);
                    DataUsedToCalcLRC = Clipped;
                    HasPrefixChar = true;
                }
                else
                {
                    HasPrefixChar = false;
                }

                // Only the last byte is tested here; a second CR or LF is checked for after the
                // first is removed, so both a CR LF pair and a single CR or LF are trimmed.
                if (DataUsedToCalcLRC[DataUsedToCalcLRC.Length - 1] == 13 || DataUsedToCalcLRC[DataUsedToCalcLRC.Length - 1] == 10)
                {
                    HasSuffix = true;
                }
                else
                {
                    HasSuffix = false;
                }

                if (HasSuffix)
                {
                    // Again the copy goes into a new array one byte shorter, which drops the
                    // last byte.
                    Clipped = new byte[DataUsedToCalcLRC.Length - 1];
                    System.Array.Copy(DataUsedToCalcLRC, DataUsedToCalcLRC.GetLowerBound(0), Clipped, 0, DataUsedToCalcLRC.Length - 1);
                    DataUsedToCalcLRC = Clipped;

                    if (DataUsedToCalcLRC[DataUsedToCalcLRC.Length - 1] == 13 || DataUsedToCalcLRC[DataUsedToCalcLRC.Length - 1] == 10)
                    {
                        Clipped = new byte[DataUsedToCalcLRC.Length - 1];
                        System.Array.Copy(DataUsedToCalcLRC, DataUsedToCalcLRC.GetLowerBound(0), Clipped, 0, DataUsedToCalcLRC.Length - 1);
                        DataUsedToCalcLRC = Clipped;
                    }
                }
                else if (DataUsedToCalcLRC[DataUsedToCalcLRC.Length - 2] == 13 || DataUsedToCalcLRC[DataUsedToCalcLRC.Length - 2] == 10)
                {
                    DataUsedToCalcLRC[DataUsedToCalcLRC.Length - 2] = DataUsedToCalcLRC[DataUsedToCalcLRC.Length - 1];
                    System.Array.Resize(ref DataUsedToCalcLRC, DataUsedToCalcLRC.Length - 1);
                } // string needs to be even, never odd
                if (DataUsedToCalcLRC.Length % 2 != 0)
                {
                    throw new Exception("Odd number of rec data bytes - Invalid Modbus String");
                }
                // The raw byte values are summed in an int and reduced to the two's complement of
                // the low byte, the same arithmetic the string routines use.
                DataSum = 0;
                int loopTo = DataUsedToCalcLRC.Length;
                for (int i = 0; i < loopTo; i++)
                    DataSum += DataUsedToCalcLRC[i];
                Bits = BitConverter.GetBytes(DataSum); // BitConverter changes numeric base datatypes to a byte array
                LRCValue = Bits[0];
                LRCValue = Convert.ToByte(255 ^ LRCValue);
                LRCValue += 1;
                string LRC;
                LRC = LRCValue.ToString("X2");

                // As in the string overload, the two hex characters are returned as their ASCII
                // codes.
                Result = new byte[2];
                for (int i = 0, loopTo1 = Result.Length - 1; i <= loopTo1; i++)
                    Result[i] = Convert.ToByte(LRC[i]);
            }
            catch (Exception)
            {
            }

            // Null if any step threw, including an odd length left after trimming.
            return Result;
        }
    }
}
