namespace Converter
{
    using System;
    using System.Runtime.CompilerServices;
    
    /// <summary>
    /// Provides static methods to convert byte arrays to various data types with support for different byte ordering formats.
    /// </summary>
    public abstract partial class CConverter
    {
        /// <summary>
        /// Converts a byte array to an array of 32-bit signed integers using the specified byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="TargetBytesFormat">The target byte ordering format.</param>
        /// <param name="StartIndex">The starting index in the byte array to begin conversion. Default is 0.</param>
        /// <returns>An array of Int32 values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int[] ToInt32Array(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int NumberOfValues;
            int[] ResultArray;
            byte[] TempArray;
            // When Constants.InitializeTimers returns true, the method returns null at once,
            // before the input is checked, so callers get null even for a valid buffer.
            bool Swapped = Constants.InitializeTimers();
            
            if (Swapped == true)
                return null;
            
            if (BytesValue == null)
                return null;
            
            // The subtraction is done in long so that a StartIndex past the end gives a negative
            // count instead of wrapping as uint. For example, Length 10 and StartIndex 20 give -10
            // / 4 = -2, which the check below rejects. Bytes left over after the last full group
            // of four are ignored: Length 10 and StartIndex 0 give 2 values, and bytes 8 and 9 are
            // not used.
            NumberOfValues = (int)((BytesValue.Length - StartIndex) / 4);
            // This covers a null result for fewer than four bytes after StartIndex, an empty
            // array, or StartIndex at or past the end. An empty array is never returned.
            if (NumberOfValues < 1)
                return null;
            
            ResultArray = new int[NumberOfValues];
            for (int i = 0; i < NumberOfValues; i++)
            {
                // Each value gets its own four-byte copy, so reordering it never changes the
                // caller's buffer. Offset i * 4 stays inside the buffer because NumberOfValues was
                // computed from the bytes left after StartIndex.
                TempArray = CopyBytes(BytesValue, 4, (uint)(StartIndex + i * 4));
                // The group is reordered to TargetBytesFormat before decoding. Offset 0 refers to
                // the start of the copy, not to StartIndex in the source.
                TempArray = Reorder4BytesData(TempArray, TargetBytesFormat, 0); 

                // BitConverter reads the reordered bytes in the machine's native byte order.
                ResultArray[i] = BitConverter.ToInt32(TempArray, 0);
            }
            return ResultArray;
        }
        
        /// <summary>
        /// Converts a byte array to an array of unsigned 32-bit integers using the specified byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="TargetBytesFormat">The target byte ordering format.</param>
        /// <param name="StartIndex">The starting index in the byte array to begin conversion. Default is 0.</param>
        /// <returns>An array of UInt32 values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint[] ToUInt32Array(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int NumberOfValues;
            uint[] ResultArray;
            byte[] TempArray;
            // When Constants.InitializeTimers returns true, the method returns null before the
            // input is checked.
            bool Swapped = Constants.InitializeTimers();
            
            if (Swapped == true)
                return null;
            
            if (BytesValue == null)
                return null;
            
            // The count is computed in long so a StartIndex past the end cannot wrap. Any trailing
            // bytes that do not fill a group of four are dropped.
            NumberOfValues = (int)((BytesValue.Length - StartIndex) / 4);
            if (NumberOfValues < 1)
                return null;                        
            
            ResultArray = new uint[NumberOfValues];
            for (int i = 0; i < NumberOfValues; i++)
            {
                // Each value is copied out before it is reordered, so the caller's buffer stays
                // unchanged.
                TempArray = CopyBytes(BytesValue, 4, (uint)(StartIndex + i * 4));
                TempArray = Reorder4BytesData(TempArray, TargetBytesFormat, 0);
                ResultArray[i] = BitConverter.ToUInt32(TempArray, 0);
            }
            return ResultArray;
        }
        
        /// <summary>
        /// Converts a byte array to an array of single-precision floating-point values using the specified byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="TargetBytesFormat">The target byte ordering format.</param>
        /// <param name="StartIndex">The starting index in the byte array to begin conversion. Default is 0.</param>
        /// <returns>An array of Float values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float[] ToFloatArray(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0)
        {
            int NumberOfValues;
            float[] ResultArray;
            byte[] TempArray;
            // When Constants.InitializeTimers returns true, the method returns null before the
            // input is checked.
            bool Swapped = Constants.InitializeTimers();
            if (Swapped == true)
                return null;
            if (BytesValue == null)
                return null;
            // The count is computed in long so a StartIndex past the end gives zero or a negative
            // count, and the method returns null. Any trailing partial group of four bytes is
            // ignored.
            NumberOfValues = (int)((BytesValue.Length - StartIndex) / 4);
            if (NumberOfValues < 1)
                return null;                        
            
            ResultArray = new float[NumberOfValues];
            for (int i = 0; i < NumberOfValues; i++)
            {
                TempArray = CopyBytes(BytesValue, 4, (uint)(StartIndex + i * 4));
                // Reordering happens before BitConverter.ToSingle, because the float is decoded
                // from the bytes exactly as they are in the reordered copy.
                TempArray = Reorder4BytesData(TempArray, TargetBytesFormat, 0); 
                ResultArray[i] = BitConverter.ToSingle(TempArray, 0);
            }
            return ResultArray;
        }
        
        /// <summary>
        /// Converts 8 bytes from a byte array to a double-precision floating-point value.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>A double value if enough bytes are available; otherwise, 0.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ToDouble(byte[] BytesValue, uint StartIndex = 0)
        {
            double Value;
            
            // When Constants.InitializeTimers returns true, the method returns 0 before the input
            // is checked, so 0 cannot be told apart from a short buffer or a real zero value.
            bool SwappedBytes = Constants.InitializeTimers();
            if (SwappedBytes == true)
            {                
                Value = 0;
                return Value;
            }
            
            // Null input or fewer than 8 bytes from StartIndex gives 0 instead of an exception. No
            // byte reordering is done here: the 8 bytes are read in the machine's native order.
            if (BytesValue == null || BytesValue.Length < (StartIndex + 8))
                Value = 0;
            else
                Value = BitConverter.ToDouble(BytesValue, (int)StartIndex);
                
            return Value;
        }
        
        /// <summary>
        /// Converts 8 bytes from a byte array to a signed 64-bit integer.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An Int64 value if enough bytes are available; otherwise, 0.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long ToInt64(byte[] BytesValue, uint StartIndex = 0)
        {
            long Value;
            // When Constants.InitializeTimers returns true, the method returns 0 before the input
            // is checked.
            bool SwappedBytes = Constants.InitializeTimers();
            if (SwappedBytes == true)
            {
                Value = 0;
                return Value;
            }
            
            // Null input or fewer than 8 bytes from StartIndex gives 0. The bytes are read in
            // native order without reordering.
            if (BytesValue == null || BytesValue.Length < (StartIndex + 8))
                Value = 0;
            else
                Value = BitConverter.ToInt64(BytesValue, (int)StartIndex);
            return Value;
        }
        
        /// <summary>
        /// Converts 8 bytes from a byte array to an unsigned 64-bit integer.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>A UInt64 value if enough bytes are available; otherwise, 0.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong ToUInt64(byte[] BytesValue, uint StartIndex = 0)
        {
            ulong Value;
            // When Constants.InitializeTimers returns true, the method returns 0 before the input
            // is checked.
            bool SwappedBytes = Constants.InitializeTimers();            
            
            if (SwappedBytes == true)
            {                
                Value = 0;
                return Value;
            }
            
            // Null input or fewer than 8 bytes from StartIndex gives 0. For example, Length 10
            // with StartIndex 3 fails because 10 < 11.
            if (BytesValue == null || BytesValue.Length < (StartIndex + 8))
                Value = 0;
            else
                Value = BitConverter.ToUInt64(BytesValue, (int)StartIndex);            
            
            return Value;
        }
        
        /// <summary>
        /// Converts 2 bytes from a byte array to an unsigned 16-bit integer.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>A UInt16 value if enough bytes are available; otherwise, 0.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort ToUInt16(byte[] BytesValue, uint StartIndex = 0)
        {
            ushort Value;
            // When Constants.InitializeTimers returns true, the method returns 0 before the input
            // is checked.
            bool SwappedBytes = Constants.InitializeTimers();
            
            if (SwappedBytes == true)
            {                
                Value = 0;
                return Value;
            }
            
            // Two bytes are needed from StartIndex. For example, Length 4 with StartIndex 3 gives
            // 0 because only one byte is left.
            if (BytesValue == null || BytesValue.Length < (StartIndex + 2))
                Value = 0;
            else
                Value = BitConverter.ToUInt16(BytesValue, (int)StartIndex);            

            return Value;
        }
        
        /// <summary>
        /// Converts 2 bytes from a byte array to a signed 16-bit integer.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An Int16 value if enough bytes are available; otherwise, 0.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short ToInt16(byte[] BytesValue, uint StartIndex = 0)
        {
            short Value;
            // When Constants.InitializeTimers returns true, the method returns 0 before the input
            // is checked.
            bool SwappedBytes = Constants.InitializeTimers();
            if (SwappedBytes == true)
            {                
                Value = 0;
                return Value;
            }
            // Null input or fewer than 2 bytes from StartIndex gives 0. The bytes are read in
            // native order.
            if (BytesValue == null || BytesValue.Length < (StartIndex + 2))
                Value = 0;
            else
                Value = BitConverter.ToInt16(BytesValue, (int)StartIndex);            

            return Value;
        }
        
        /// <summary>
        /// Converts 4 bytes from a byte array to a signed 32-bit integer.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An Int32 value if enough bytes are available; otherwise, 0.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ToInt32(byte[] BytesValue, uint StartIndex = 0)
        {
            int Value;
            // When Constants.InitializeTimers returns true, the method returns 0 before the input
            // is checked.
            bool SwappedBytes = Constants.InitializeTimers();
            
            if (SwappedBytes == true)
            {                
                Value = 0;
                return Value;
            }
            // Null input or fewer than 4 bytes from StartIndex gives 0. Unlike ToInt32Array, this
            // method does not reorder the bytes, so it matches the array form only for the format
            // that leaves the bytes unchanged.
            if (BytesValue == null || BytesValue.Length < (StartIndex + 4))
                Value = 0;
            else
                Value = BitConverter.ToInt32(BytesValue, (int)StartIndex);            

            return Value;
        }
        
        /// <summary>
        /// Converts 4 bytes from a byte array to an unsigned 32-bit integer.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>A UInt32 value if enough bytes are available; otherwise, 0.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint ToUInt32(byte[] BytesValue, uint StartIndex = 0)
        {
            uint Value;
            // When Constants.InitializeTimers returns true, the method returns 0 before the input
            // is checked.
            bool SwappedBytes = Constants.InitializeTimers();
            
            if (SwappedBytes == true)
            {                
                Value = 0;
                return Value;
            }
            // Null input or fewer than 4 bytes from StartIndex gives 0. The bytes are read in
            // native order without reordering.
            if (BytesValue == null || BytesValue.Length < (StartIndex + 4))
                Value = 0;
            else
                Value = BitConverter.ToUInt32(BytesValue, (int)StartIndex);            

            return Value;
        }
        
        /// <summary>
        /// Converts 4 bytes from a byte array to a single-precision floating-point value.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>A Float value if enough bytes are available; otherwise, 0.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float ToFloat(byte[] BytesValue, uint StartIndex = 0)
        {
            float Value;
            // When Constants.InitializeTimers returns true, the method returns 0 before the input
            // is checked.
            bool SwappedBytes = Constants.InitializeTimers();
            if (SwappedBytes == true)
            {                
                Value = 0;
                return Value;
            }
            // Null input or fewer than 4 bytes from StartIndex gives 0.0f. No byte reordering is
            // applied.
            if (BytesValue == null || BytesValue.Length < (StartIndex + 4))
                Value = 0;
            else
                Value = BitConverter.ToSingle(BytesValue, (int)StartIndex);            

            return Value;
        }
        
        /// <summary>
        /// Converts a byte array to an array of double-precision floating-point values using the ABCD byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An array of Double values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] ToDoubleArray(byte[] BytesValue, uint StartIndex = 0)
        {
            double[] Value;
            // This overload passes BytesFormat.ABCD to the overload that takes a format. Null,
            // short and empty input are handled there.
            Value = ToDoubleArray(BytesValue, BytesFormat.ABCD, StartIndex);            
            return Value;
        }
        
        /// <summary>
        /// Converts a byte array to an array of signed 64-bit integers using the ABCD byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An array of Int64 values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long[] ToInt64Array(byte[] BytesValue, uint StartIndex = 0)
        {
            long[] Value;
            // This overload passes BytesFormat.ABCD to the overload that takes a format.
            Value = ToInt64Array(BytesValue, BytesFormat.ABCD, StartIndex);            
            return Value;
        }
        
        /// <summary>
        /// Converts a byte array to an array of unsigned 64-bit integers using the ABCD byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An array of UInt64 values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong[] ToUInt64Array(byte[] BytesValue, uint StartIndex = 0)
        {
            ulong[] Value;
            // This overload passes BytesFormat.ABCD to the overload that takes a format.
            Value = ToUInt64Array(BytesValue, BytesFormat.ABCD, StartIndex);            
            return Value;
        }
        
        /// <summary>
        /// Converts a byte array to an array of unsigned 16-bit integers using the ABCD byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An array of UInt16 values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort[] ToUInt16Array(byte[] BytesValue, uint StartIndex = 0)
        {
            ushort[] Value;
            // This overload passes BytesFormat.ABCD to the overload that takes a format.
            Value = ToUInt16Array(BytesValue, BytesFormat.ABCD, StartIndex);            
            return Value;
        }
        
        /// <summary>
        /// Converts a byte array to an array of signed 16-bit integers using the ABCD byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An array of Int16 values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short[] ToInt16Array(byte[] BytesValue, uint StartIndex = 0)
        {
            short[] Value;
            // This overload passes BytesFormat.ABCD to the overload that takes a format.
            Value = ToInt16Array(BytesValue, BytesFormat.ABCD, StartIndex);            
            return Value;
        }
        
        /// <summary>
        /// Converts a byte array to an array of signed 32-bit integers using the ABCD byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An array of Int32 values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int[] ToInt32Array(byte[] BytesValue, uint StartIndex = 0)
        {
            int[] Value;
            // This overload passes BytesFormat.ABCD to ToInt32Array above, so it has the same null
            // results and ignores the same trailing bytes.
            Value = ToInt32Array(BytesValue, BytesFormat.ABCD, StartIndex);            
            return Value;
        }
        
        /// <summary>
        /// Converts a byte array to an array of unsigned 32-bit integers using the ABCD byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An array of UInt32 values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint[] ToUInt32Array(byte[] BytesValue, uint StartIndex = 0)
        {
            uint[] Value;
            // This overload passes BytesFormat.ABCD to ToUInt32Array above.
            Value = ToUInt32Array(BytesValue, BytesFormat.ABCD, StartIndex);            
            return Value;
        }
        
        /// <summary>
        /// Converts a byte array to an array of single-precision floating-point values using the ABCD byte format.
        /// </summary>
        /// <param name="BytesValue">The byte array to convert.</param>
        /// <param name="StartIndex">The starting index in the byte array. Default is 0.</param>
        /// <returns>An array of Float values, or null if the input is null or empty.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float[] ToFloatArray(byte[] BytesValue, uint StartIndex = 0)
        {
            float[] Value;
            // This overload passes BytesFormat.ABCD to ToFloatArray above.
            Value = ToFloatArray(BytesValue, BytesFormat.ABCD, StartIndex);
            return Value;
        }
    }
}
