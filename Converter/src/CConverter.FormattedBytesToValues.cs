/*
 * Decodes numbers held in byte arrays laid out in a given BytesFormat, either one value or every
 * whole value from StartIndex onward. Each method first calls Constants.InitializeTimers and, when
 * that returns true, stops at once with 0 or null. Single-value methods pass the array and
 * StartIndex to the Reorder helper that matches the value size and decode what it returns with
 * BitConverter. Array methods work out how many whole elements fit after StartIndex, then copy
 * each slice with CopyBytes, reorder it and decode it. Failures come back as 0 or null rather than
 * being thrown here.
 */
using System;
using System.Runtime.CompilerServices;

namespace Converter
{
    public abstract partial class CConverter
    {
        /// <summary>
        /// Reads one 8-byte unsigned value starting at StartIndex. A result of 0 is returned for a
        /// real zero and also when conversion is disabled or the reordered buffer is null or not
        /// exactly 8 bytes long, so the value alone does not tell these cases apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong ToUInt64(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            byte[] AlignedBytesValue;
            ulong hResult = 0;
            // Computed before anything else, so the disabled check comes before any work on
            // BytesValue; true makes the method return its default.
            bool bConversionDisabled = Constants.InitializeTimers();

            if (bConversionDisabled)
            {
                return (0);
            }

            // The reorder helper receives StartIndex itself, so here the slice is chosen inside it
            // rather than through CopyBytes as in the array methods.
            AlignedBytesValue = Reorder8BytesData(BytesValue, TargetBytesFormat, StartIndex);
            if (null != AlignedBytesValue)
            {
                // BitConverter.ToUInt64 reads 8 bytes from index 0; requiring exactly 8 means a
                // longer buffer is treated as a failure instead of having its tail ignored.
                if (AlignedBytesValue.Length != 8)
                {
                    return (0);
                }
                // BitConverter reads the bytes in the machine's native order, so the value depends
                // on the order Reorder8BytesData leaves them in.
                hResult = BitConverter.ToUInt64(AlignedBytesValue, 0);
            }

            return (hResult);
        }

        /// <summary>
        /// Same flow as ToUInt64 for 2 bytes, with the null and length checks joined into one
        /// condition so any mismatch leaves the initial 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort ToUInt16(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            byte[] AlignedBytesValue;
            ushort hResult = 0;
            bool bConversionDisabled = Constants.InitializeTimers();

            if (bConversionDisabled)
            {
                return (0);
            }

            AlignedBytesValue = Reorder2BytesData(BytesValue, TargetBytesFormat, StartIndex);
            if ((null != AlignedBytesValue) && (AlignedBytesValue.Length == 2))
            {
                hResult = BitConverter.ToUInt16(AlignedBytesValue, 0);
            }

            return (hResult);
        }

        /// <summary>
        /// Signed counterpart of ToUInt16: the bytes FF FF decode to -1 here rather than 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short ToInt16(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            byte[] AlignedBytesValue;
            short hResult = 0;
            bool bConversionDisabled = Constants.InitializeTimers();

            if (bConversionDisabled)
            {
                return (0);
            }

            AlignedBytesValue = Reorder2BytesData(BytesValue, TargetBytesFormat, StartIndex);
            if ((null != AlignedBytesValue) && (AlignedBytesValue.Length == 2))
            {
                hResult = BitConverter.ToInt16(AlignedBytesValue, 0);
            }

            return (hResult);
        }

        /// <summary>
        /// Four-byte signed read from StartIndex; 0 is returned for disabled conversion or for a
        /// buffer that is null or not exactly 4 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ToInt32(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            byte[] AlignedBytesValue;
            int hResult = 0;
            bool bConversionDisabled = Constants.InitializeTimers();

            if (bConversionDisabled)
            {
                return (0);
            }

            AlignedBytesValue = Reorder4BytesData(BytesValue, TargetBytesFormat, StartIndex);
            if ((null != AlignedBytesValue) && (AlignedBytesValue.Length == 4))
            {
                hResult = BitConverter.ToInt32(AlignedBytesValue, 0);
            }

            return (hResult);
        }

        /// <summary>
        /// Same flow as ToInt32 but decoded as unsigned, so the same four bytes can give a value
        /// above int.MaxValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint ToUInt32(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            byte[] AlignedBytesValue;
            uint hResult = 0;
            bool bConversionDisabled = Constants.InitializeTimers();

            if (bConversionDisabled)
            {
                return (0);
            }

            AlignedBytesValue = Reorder4BytesData(BytesValue, TargetBytesFormat, StartIndex);
            if ((null != AlignedBytesValue) && (AlignedBytesValue.Length == 4))
            {
                hResult = BitConverter.ToUInt32(AlignedBytesValue, 0);
            }

            return (hResult);
        }

        /// <summary>
        /// Decodes a 4-byte IEEE 754 single; a zero result may be a real 0.0f or a failed reorder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float ToFloat(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            byte[] AlignedBytesValue;
            float hResult = 0;
            bool bConversionDisabled = Constants.InitializeTimers();

            if (bConversionDisabled)
            {
                return (0);
            }

            // Shares Reorder4BytesData with the integer readers, so a float and an int at the same
            // offset get the same byte arrangement before decoding.
            AlignedBytesValue = Reorder4BytesData(BytesValue, TargetBytesFormat, StartIndex);
            if ((null != AlignedBytesValue) && (AlignedBytesValue.Length == 4))
            {
                hResult = BitConverter.ToSingle(AlignedBytesValue, 0);
            }

            return (hResult);
        }

        /// <summary>
        /// Decodes every complete 8-byte double from StartIndex to the end of BytesValue. Null is
        /// returned when conversion is disabled, BytesValue is null, or fewer than 8 bytes remain;
        /// bytes after the last whole element are not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] ToDoubleArray(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int nDoublesCount;
            double[] pDoubles;
            byte[] pDoubleBuffer;
            bool bConversionDisabled = Constants.InitializeTimers();
            // Evaluated up front, but acted on only after the disabled check.
            bool bInvalidInput = (null == BytesValue);
            const int iDoubleSize = sizeof(double);

            if (bConversionDisabled)
            {
                return (null);
            }

            #region Arguments validation

            if (bInvalidInput)
            {
                return (null);
            }

            #endregion

            #region Calculate the number of doubles
            // Length (int) minus StartIndex (uint) is computed as long before the cast. Example:
            // 20 bytes with StartIndex 2 leave 18, which divided by 8 gives 2 doubles and drops
            // the last 2 bytes; 10 bytes with StartIndex 12 give -2, which divides to 0.
            nDoublesCount = (int)(BytesValue.Length - StartIndex) / iDoubleSize;
            // Covers both too few remaining bytes and a count that came out zero or negative.
            if (nDoublesCount < 1)
            {
                return (null);
            }
            #endregion

            //
            // Reserve memory for the double values
            //
            pDoubles = new double[nDoublesCount];

            //
            // Temp buffer
            //
            for (int nTDoubleIndex = 0; nTDoubleIndex < nDoublesCount; nTDoubleIndex++)
            {
                //
                // Copy the data to the temp buffers
                //
                pDoubleBuffer = CopyBytes(BytesValue, iDoubleSize, StartIndex + (uint)(nTDoubleIndex * iDoubleSize));

                //
                // Reorder the temp memory as required
                //
                pDoubleBuffer = Reorder8BytesData(pDoubleBuffer, TargetBytesFormat);

                // Element k is decoded from the 8 bytes starting at StartIndex + 8k, after
                // Reorder8BytesData has been applied to that slice alone with no StartIndex.
                pDoubles[nTDoubleIndex] = BitConverter.ToDouble(pDoubleBuffer, 0);
            }

            return (pDoubles);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long[] ToInt64Array(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int nCount;
            long[] pInt64Values;
            byte[] pBuffer;
            bool bConversionDisabled = Constants.InitializeTimers();
            bool bInvalidInput = (null == BytesValue);
            const int iInt64Size = 8;

            if (bConversionDisabled)
            {
                return (null);
            }

            #region Arguments validation

            if (bInvalidInput)
            {
                return (null);
            }

            #endregion

            #region Calculate the number of values
            // Example: 17 bytes from StartIndex 0 give 2 values; the seventeenth byte is not read.
            nCount = (int)(BytesValue.Length - StartIndex) / iInt64Size;
            if (nCount < 1)
            {
                return (null);
            }
            #endregion

            //
            // Reserve memory for the i64 values
            //
            pInt64Values = new long[nCount];

            //
            // Temp buffer
            //
            for (int Index = 0; Index < nCount; Index++)
            {
                //
                // Copy the data to the temp buffers
                //
                pBuffer = CopyBytes(BytesValue, iInt64Size, StartIndex + (uint)(Index * iInt64Size));

                //
                // Reorder the temp memory as required
                //
                pBuffer = Reorder8BytesData(pBuffer, TargetBytesFormat);

                // The reorder step sees only this element's 8-byte slice, so it works from the
                // slice's first byte.
                pInt64Values[Index] = BitConverter.ToInt64(pBuffer, 0);
            }

            return (pInt64Values);
        }

        /// <summary>
        /// Unsigned variant of ToInt64Array, with the same count rule, null returns and slice
        /// offsets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong[] ToUInt64Array(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int Count;
            ulong[] pUInt64Values;
            byte[] pBuffer;
            bool bConversionDisabled = Constants.InitializeTimers();
            bool bInvalidInput = (null == BytesValue);
            const int iUInt64Size = 8;

            if (bConversionDisabled)
            {
                return (null);
            }

            #region Arguments validation

            if (bInvalidInput)
            {
                return (null);
            }

            #endregion

            #region Calculate the number of values
            // Example: 24 bytes with StartIndex 8 leave 16, so 2 values are produced.
            Count = (int)(BytesValue.Length - StartIndex) / iUInt64Size;
            if (Count < 1)
            {
                return (null);
            }
            #endregion

            //
            // Reserve memory for the u64 values
            //
            pUInt64Values = new ulong[Count];
            for (int Index = 0; Index < Count; Index++)
            {
                //
                // Copy the data to the temp buffers
                //
                pBuffer = CopyBytes(BytesValue, iUInt64Size, StartIndex + (uint)(Index * iUInt64Size));

                //
                // Reorder the temp memory as required
                //
                pBuffer = Reorder8BytesData(pBuffer, TargetBytesFormat);

                // Reads the same bytes ToInt64Array would; only the interpretation differs, so a
                // slice with its top bit set gives a value above long.MaxValue here.
                pUInt64Values[Index] = BitConverter.ToUInt64(pBuffer, 0);
            }

            return (pUInt64Values);
        }


        /// <summary>
        /// Decodes every complete 2-byte unsigned value from StartIndex, applying Reorder2BytesData
        /// to each pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort[] ToUInt16Array(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int Count;
            ushort[] pUInt16Values;
            byte[] pBuffer;
            bool bConversionDisabled = Constants.InitializeTimers();
            bool bInvalidInput = (null == BytesValue);
            const int iUInt16Size = 2;

            if (bConversionDisabled)
            {
                return (null);
            }

            #region Arguments validation

            if (bInvalidInput)
            {
                return (null);
            }

            #endregion

            #region Calculate the number of ushorts
            // An odd remaining length drops its final byte: 7 bytes from StartIndex 0 give 3
            // values.
            Count = (int)(BytesValue.Length - StartIndex) / iUInt16Size;
            if (Count < 1)
            {
                return (null);
            }
            #endregion

            //
            // Reserve memory for the u16 values
            //
            pUInt16Values = new ushort[Count];

            // Element i comes from the bytes at StartIndex + 2i and StartIndex + 2i + 1.
            for (int UInt16Index = 0; UInt16Index < Count; UInt16Index++)
            {
                //
                // Copy the data to the temp buffers
                //
                pBuffer = CopyBytes(BytesValue, iUInt16Size, StartIndex + (uint)(UInt16Index * iUInt16Size));

                //
                // Reorder the temp memory as required
                //
                pBuffer = Reorder2BytesData(pBuffer, TargetBytesFormat);

                // The reordered pair is decoded in native byte order, as in the scalar ToUInt16.
                pUInt16Values[UInt16Index] = BitConverter.ToUInt16(pBuffer, 0);
            }

            return (pUInt16Values);
        }

        /// <summary>
        /// Signed 2-byte counterpart of ToUInt16Array, with the same null returns and count rule.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short[] ToInt16Array(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int Count;
            short[] values;
            byte[] pBuffer;
            bool bConversionDisabled = Constants.InitializeTimers();
            bool bInvalidInput = (null == BytesValue);
            const int iInt16Size = 2;

            if (bConversionDisabled)
            {
                return (null);
            }

            #region Arguments validation

            if (bInvalidInput)
            {
                return (null);
            }

            #endregion

            #region Calculate the number of shorts
            // A single remaining byte gives a count of 0, so the method returns null rather than
            // an empty array.
            Count = (int)(BytesValue.Length - StartIndex) / iInt16Size;
            if (Count < 1)
            {
                return (null);
            }
            #endregion

            //
            // Reserve memory for the i16 values
            //
            values = new short[Count];

            for (int Index = 0; Index < Count; Index++)
            {
                //
                // Copy the data to the temp buffers
                //
                pBuffer = CopyBytes(BytesValue, iInt16Size, StartIndex + (uint)(Index * iInt16Size));

                //
                // Reorder the temp memory as required
                //
                pBuffer = Reorder2BytesData(pBuffer, TargetBytesFormat);

                // Decoding as short means a pair that gives 65535 in ToUInt16Array yields -1 here.
                values[Index] = BitConverter.ToInt16(pBuffer, 0);
            }

            // A non-null result holds at least one element, since a count below 1 returned null
            // above.
            return (values);
        }
    }
}
