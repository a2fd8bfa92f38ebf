using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Numerics;

namespace Converter
{
    /// <summary>
    /// This is the converter class. It contains the methods for converting data from one byte order to another.
    /// </summary>
    public abstract partial class CConverter
    {
        public static string Author
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Velbeto"; }
        }

        public static BigInteger ScratchBigInteger;
        public static Complex objComplex;
        #region Global Methods 

        /// <summary>
        /// This method reorders the specified bytes, in groups of 2, into the target byte order
        /// </summary>
        /// <param name="BytesValue">The bytes which represent a bit series for the specified type.</param>
        /// <param name="TargetBytesFormat">The endian which the is being reordered to</param>
        /// <param name="StartIndex">The index where the initial bytes are to be read from</param>
        /// <returns>The specified bytes reordered to the target format</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Reorder2BytesData(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            
            uint uBytecount;
            int BytesLength, ArrayCount;

            //The values that will be reordered
            byte[] Bytes, ReorderBytes = null;

            bool LengthCheck;

            //The index where the previous value started. This us used to transfer the values of each index to a specified index in the array.
            int PrevIndex;

            BytesFormat Target = TargetBytesFormat;

            // This global check runs before any input validation, so when it returns true the
            // method gives null even for valid input.
            if (Constants.InitializeTimers())
                return ReorderBytes;

            #region Test to insure data is good

            // A null input and a too-short input both give null rather than an exception. Callers
            // must check the result for null.
            if (BytesValue == null)
                LengthCheck = true;
            else
                LengthCheck = (BytesValue.Length < StartIndex + 2);

            if (LengthCheck)
            {
                return ReorderBytes;
            }
            #endregion 

            uBytecount = 2;
            // The result is relative to StartIndex, so index 0 of the output holds data read from
            // StartIndex. For Length 5 and StartIndex 0, BytesLength is 5 and ArrayCount is 2, and
            // output byte 4 stays zero.
            BytesLength = (int)(BytesValue.Length - StartIndex);
            ArrayCount = ((int)(BytesLength / uBytecount));

            //Just using this as an easy way to avoid scomplications. Instead of Appending or adding to an existing array , just create a new identical array and work on it. 
            Bytes = new byte[BytesLength];

            for(PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
            {
                // Only the enum's default value keeps the pair order. Every other BytesFormat,
                // including DCBA, BADC and CDAB, swaps each pair, so 11 22 becomes 22 11.
                if (Target == default(BytesFormat))
                {
                    Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex + PrevIndex * uBytecount];
                    Bytes[PrevIndex * uBytecount + 1] = BytesValue[StartIndex + PrevIndex * uBytecount + 1];
                }
                else
                {
                    Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex+ PrevIndex * uBytecount + 1];
                    Bytes[PrevIndex * uBytecount +1] = BytesValue[StartIndex + PrevIndex * uBytecount];
                }
            }

            ReorderBytes = Bytes;

            return ReorderBytes ;
        }

        /// <summary>
        /// This method reorders the specified bytes, in groups of 4, into the target byte order
        /// </summary>
        /// <param name="BytesValue">The bytes which represent a bit series for the specified type.</param>
        /// <param name="TargetBytesFormat">The endian which the is being reordered to</param>
        /// <param name="StartIndex">The index where the initial bytes are to be read from</param>
        /// <returns>The specified bytes reordered to the target format</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Reorder4BytesData(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            uint uBytecount;
            int BytesLength, ArrayCount;

            //The values that will be reordered
            byte[] Bytes, ReorderBytes = null;

            bool LengthCheck;

            //The index where the previous value started. This us used to transfer the values of each index to a specified index in the array.
            int PrevIndex; 

            BytesFormat Target = TargetBytesFormat;

            if (Constants.InitializeTimers())
                return ReorderBytes;

            #region Test to insure data is good

            if (BytesValue == null)
                LengthCheck = true;
            else
                LengthCheck = (BytesValue.Length < StartIndex + 4);

            if (LengthCheck)
            {
                return ReorderBytes;
            }
            #endregion 

            switch (Target)
            {
                case BytesFormat.DCBA:
                    // Each 4-byte group is fully reversed: source bytes 11 22 33 44 become 44 33
                    // 22 11.
                    uBytecount = 4;
                    // The output length counts every byte from StartIndex to the end, not just
                    // whole groups. For example, Length 10 with StartIndex 1 gives BytesLength 9
                    // and ArrayCount 2.
                    BytesLength = (int)(BytesValue.Length - StartIndex);
                    // Integer division drops any partial group at the end. Those trailing slots in
                    // Bytes are never written, so they stay zero, since a new byte array is
                    // zero-filled.
                    ArrayCount = ((int)(BytesLength / uBytecount));
                    //Just using this as an easy way to avoid scomplications. Instead of Appending or adding to an existing array , just create a new identical array and work on it. 
                    Bytes = new byte[BytesLength];

                    for (PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
                    {
                        Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex +PrevIndex * uBytecount + 3];
                        Bytes[PrevIndex * uBytecount + 1 ] = BytesValue[StartIndex + PrevIndex * uBytecount + 2];
                        Bytes[PrevIndex * uBytecount + 2] = BytesValue[StartIndex + PrevIndex * uBytecount + 1];
                        Bytes[PrevIndex * uBytecount + 3] = BytesValue[StartIndex + PrevIndex * uBytecount];
                    }

                    ReorderBytes = Bytes;
                    break;
                case BytesFormat.ABCD:
                // Any value not listed, as well as ABCD, falls through here and copies each group
                // unchanged. The result is still a fresh array that starts at StartIndex.
                default:
                    uBytecount = 4;
                    BytesLength = (int)(BytesValue.Length - StartIndex);
                    ArrayCount = ((int)(BytesLength / uBytecount));
                    //Just using this as an easy way to avoid scomplications. Instead of Appending or adding to an existing array , just create a new identical array and work on it. 
                    Bytes = new byte[BytesLength];

                    for (PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
                    {
                        Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex + PrevIndex * uBytecount];
                        Bytes[PrevIndex * uBytecount + 1] = BytesValue[StartIndex + PrevIndex * uBytecount + 1];
                        Bytes[PrevIndex * uBytecount + 2] = BytesValue[StartIndex + PrevIndex * uBytecount + 2];
                        Bytes[PrevIndex * uBytecount + 3] = BytesValue[StartIndex + PrevIndex * uBytecount + 3];
                    }

                    ReorderBytes = Bytes;
                    break;
                // Bytes are swapped within each 2-byte half while the halves keep their places: 11
                // 22 33 44 becomes 22 11 44 33.
                case BytesFormat.BADC:                    
                    uBytecount = 4;
                    BytesLength = (int)(BytesValue.Length - StartIndex);

                    ArrayCount = ((int)(BytesLength / uBytecount));
                    //Just using this as an easy way to avoid scomplications. Instead of Appending or adding to an existing array , just create a new identical array and work on it. 

                    Bytes = new byte[BytesLength];
                    for (PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
                    {
                        Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex+PrevIndex * uBytecount+1];
                        Bytes[PrevIndex * uBytecount + 1] = BytesValue[StartIndex + PrevIndex * uBytecount];
                        Bytes[PrevIndex * uBytecount + 2] = BytesValue[StartIndex + PrevIndex * uBytecount + 3];
                        Bytes[PrevIndex * uBytecount + 3] = BytesValue[StartIndex + PrevIndex * uBytecount + 2];
                    }

                    ReorderBytes = Bytes;

                    break;
                // The two 2-byte halves trade places with their inner order kept: 11 22 33 44
                // becomes 33 44 11 22.
                case BytesFormat.CDAB:
                    uBytecount = 4;
                    BytesLength = (int)(BytesValue.Length - StartIndex);
                    ArrayCount = ((int)(BytesLength / uBytecount));
                    //Just using this as an easy way to avoid scomplications. Instead of Appending or adding to an existing array , just create a new identical array and work on it. 
                    Bytes = new byte[BytesLength];

                    for (PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
                    {
                        Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex + PrevIndex * uBytecount + 2];
                        Bytes[PrevIndex * uBytecount + 1] = BytesValue[StartIndex + PrevIndex * uBytecount + 3];
                        Bytes[PrevIndex * uBytecount + 2] = BytesValue[StartIndex + PrevIndex * uBytecount];
                        Bytes[PrevIndex * uBytecount + 3] = BytesValue[StartIndex + PrevIndex * uBytecount + 1];
                    }

                    ReorderBytes = Bytes;
                    break;
            }

            return ReorderBytes;
        }

        /// <summary>
        /// This method reorders the specified bytes, in groups of 8, into the target byte order
        /// </summary>
        /// <param name="BytesValue">The bytes which represent a bit series for the specified type.</param>
        /// <param name="TargetBytesFormat">The endian which the is being reordered to</param>
        /// <param name="StartIndex">The index where the initial bytes are to be read from</param>
        /// <returns>The specified bytes reordered to the target format</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Reorder8BytesData(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            uint uBytecount;
            
            int BytesLength, ArrayCount;

            //The values that will be reordered
            byte[] Bytes, ReorderBytes = null;

            bool LengthCheck;

            //The index where the previous value started. This us used to transfer the values of each index to a specified index in the array.
            int PrevIndex;

            BytesFormat Target = TargetBytesFormat;

            if (Constants.InitializeTimers())
                return ReorderBytes;

            #region Test to insure data is good

            if (BytesValue == null)
                LengthCheck = true;
            else
                LengthCheck = (BytesValue.Length < StartIndex + 8);

            if (LengthCheck)
            {
                return ReorderBytes;
            }
            #endregion 

            switch (Target)
            {
                // The whole 8-byte group is reversed: source offsets 0 to 7 are written as 7 6 5 4
                // 3 2 1 0.
                case BytesFormat.DCBA:
                    uBytecount = 8;
                    BytesLength = (int)(BytesValue.Length - StartIndex);
                    // As with the other sizes, bytes past the last full group of 8 are left as
                    // zero. For example, 12 bytes from StartIndex 0 give one reordered group
                    // followed by four zero bytes.
                    ArrayCount = ((int)(BytesLength / uBytecount));
                    Bytes = new byte[BytesLength];
                    for (PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
                    {
                        Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex + PrevIndex * uBytecount + 7];
                        Bytes[PrevIndex * uBytecount + 1] = BytesValue[StartIndex + PrevIndex * uBytecount + 6];
                        Bytes[PrevIndex * uBytecount + 2] = BytesValue[StartIndex + PrevIndex * uBytecount + 5];
                        Bytes[PrevIndex * uBytecount + 3] = BytesValue[StartIndex + PrevIndex * uBytecount + 4];
                        Bytes[PrevIndex * uBytecount + 4] = BytesValue[StartIndex + PrevIndex * uBytecount + 3];
                        Bytes[PrevIndex * uBytecount + 5] = BytesValue[StartIndex + PrevIndex * uBytecount + 2];
                        Bytes[PrevIndex * uBytecount + 6] = BytesValue[StartIndex + PrevIndex * uBytecount + 1];
                        Bytes[PrevIndex * uBytecount + 7] = BytesValue[StartIndex + PrevIndex * uBytecount];
                    }

                    ReorderBytes = Bytes;
                    break;
                case BytesFormat.ABCD:
                default:
                    uBytecount = 8;
                    BytesLength = (int)(BytesValue.Length - StartIndex);
                    ArrayCount = ((int)(BytesLength / uBytecount));
                    //Just using this as an easy way to avoid scomplications. Instead of Appending or adding to an existing array , just create a new identical array and work on it. 
                    Bytes = new byte[BytesLength];

                    for (PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
                    {
                        Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex + PrevIndex * uBytecount];
                        Bytes[PrevIndex * uBytecount + 1] = BytesValue[StartIndex + PrevIndex * uBytecount + 1];
                        Bytes[PrevIndex * uBytecount + 2] = BytesValue[StartIndex + PrevIndex * uBytecount + 2];
                        Bytes[PrevIndex * uBytecount + 3] = BytesValue[StartIndex + PrevIndex * uBytecount + 3];
                        Bytes[PrevIndex * uBytecount + 4] = BytesValue[StartIndex + PrevIndex * uBytecount + 4];
                        Bytes[PrevIndex * uBytecount + 5] = BytesValue[StartIndex + PrevIndex * uBytecount + 5];
                        Bytes[PrevIndex * uBytecount + 6] = BytesValue[StartIndex + PrevIndex * uBytecount + 6];
                        Bytes[PrevIndex * uBytecount + 7] = BytesValue[StartIndex + PrevIndex * uBytecount + 7];

                    }

                    ReorderBytes = Bytes;

                    break;
                // Each adjacent byte pair is swapped while the pairs keep their positions, so
                // offsets 0 to 7 become 1 0 3 2 5 4 7 6.
                case BytesFormat.BADC:
                    uBytecount = 8;
                    BytesLength = (int)(BytesValue.Length - StartIndex);
                    ArrayCount = ((int)(BytesLength / uBytecount));
                    //Just using this as an easy way to avoid scomplications. Instead of Appending or adding to an existing array , just create a new identical array and work on it. 
                    Bytes = new byte[BytesLength];

                    for (PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
                    {
                        Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex + PrevIndex * uBytecount + 1];
                        Bytes[PrevIndex * uBytecount + 1] = BytesValue[StartIndex + PrevIndex * uBytecount];
                        Bytes[PrevIndex * uBytecount + 2] = BytesValue[StartIndex + PrevIndex * uBytecount + 3];
                        Bytes[PrevIndex * uBytecount + 3] = BytesValue[StartIndex + PrevIndex * uBytecount + 2];
                        Bytes[PrevIndex * uBytecount + 4] = BytesValue[StartIndex + PrevIndex * uBytecount + 5];
                        Bytes[PrevIndex * uBytecount + 5] = BytesValue[StartIndex + PrevIndex * uBytecount + 4];
                        Bytes[PrevIndex * uBytecount + 6] = BytesValue[StartIndex + PrevIndex * uBytecount + 7];
                        Bytes[PrevIndex * uBytecount + 7] = BytesValue[StartIndex + PrevIndex * uBytecount + 6];
                    }

                    ReorderBytes = Bytes;
                    break;
                // The four 2-byte words are written in reverse order, each keeping its inner byte
                // order, so offsets 0 to 7 become 6 7 4 5 2 3 0 1.
                case BytesFormat.CDAB:
                    uBytecount = 8;
                    BytesLength = (int)(BytesValue.Length - StartIndex);
                    ArrayCount = ((int)(BytesLength / uBytecount));
                    //Just using this as an easy way to avoid scomplications. Instead of Appending or adding to an existing array , just create a new identical array and work on it. 
                    Bytes = new byte[BytesLength];

                    for (PrevIndex = 0; PrevIndex < ArrayCount; PrevIndex++)
                    {
                        Bytes[PrevIndex * uBytecount] = BytesValue[StartIndex + PrevIndex * uBytecount + 6];
                        Bytes[PrevIndex * uBytecount + 1] = BytesValue[StartIndex + PrevIndex * uBytecount + 7];
                        Bytes[PrevIndex * uBytecount + 2] = BytesValue[StartIndex + PrevIndex * uBytecount + 4];
                        Bytes[PrevIndex * uBytecount + 3] = BytesValue[StartIndex + PrevIndex * uBytecount + 5];
                        Bytes[PrevIndex * uBytecount + 4] = BytesValue[StartIndex + PrevIndex * uBytecount + 2];
                        Bytes[PrevIndex * uBytecount + 5] = BytesValue[StartIndex + PrevIndex * uBytecount + 3];
                        Bytes[PrevIndex * uBytecount + 6] = BytesValue[StartIndex + PrevIndex * uBytecount];
                        Bytes[PrevIndex * uBytecount + 7] = BytesValue[StartIndex + PrevIndex * uBytecount + 1];
                    }

                    ReorderBytes = Bytes;
                    break;
            }

            return ReorderBytes;
        } 

        /// <summary>
        /// This method reorders the specified bytes into the target byte order, using the specified group size
        /// </summary>
        /// <param name="BytesValue">The bytes which represent a bit series for the specified type.</param>
        /// <param name="TargetBytesFormat">The endian which the is being reordered to</param>
        /// <param name="TargetByteCount">The number of bytes in each reordered group</param>
        /// <param name="StartIndex">The index where the initial bytes are to be read from</param>
        /// <returns>The specified bytes reordered to the target format</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]            
        public static byte[] ReorderBytesData(byte[] BytesValue, BytesFormat TargetBytesFormat, ByteCount TargetByteCount, uint StartIndex = 0)
        {
            //The byte to return from 
            byte[] BytesResult, ReturnValue = null;

            bool LengthCheck;

            if (Constants.InitializeTimers())
                return ReturnValue;

            #region Test to insure data is good

            // This repeats the size-specific check, using the numeric value of TargetByteCount as
            // the minimum number of bytes after StartIndex. The Reorder methods check again with
            // their own fixed sizes.
            if (BytesValue == null)
                LengthCheck = true;
            else
                LengthCheck = (BytesValue.Length < StartIndex + (byte)TargetByteCount);

            if (LengthCheck)
            {
                return ReturnValue;
            }
            #endregion 

            BytesResult = BytesValue;

            // This dispatches by group size. The per-size methods can still return null through
            // their own global check, even though this method already passed it.
            switch(TargetByteCount)
            {
                case ByteCount.Short:
                    ReturnValue = Reorder2BytesData(BytesValue, TargetBytesFormat, StartIndex);
                    break;
                case ByteCount.Int:
                    ReturnValue = Reorder4BytesData(BytesValue, TargetBytesFormat, StartIndex);
                    break;
                case ByteCount.Double:
                    ReturnValue = Reorder8BytesData(BytesValue, TargetBytesFormat, StartIndex);
                    break;
                default:
                    // An unrecognised group size returns the caller's own array, not a copy.
                    // StartIndex is ignored here, so changes made to the result also change the
                    // input.
                    ReturnValue = BytesResult;
                    break;
            }          

            return ReturnValue;
        }
        #endregion
    }
}
