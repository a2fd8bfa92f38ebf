using System;
using System.Runtime.CompilerServices;

namespace Converter
{
    /// <summary>
    /// C-converter library for converting primitive data types
    /// </summary>
    public abstract partial class CConverter
    {
        /// <summary>
        /// Array interleaved of each 2 bytes
        /// </summary>
        /// <param name="Value">targeting value</param>
        /// <returns>interleaved bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(short[] Value)
        {
            // short[]
            byte[] result = default;
            byte[] temp = default;

            // Null and empty arrays both return null instead of an empty array, so callers must
            // check for null.
            if (Value == null || Value.Length == 0)
                return null;

            // Each element takes exactly two bytes in order, so element i fills bytes 2i and 2i+1,
            // e.g. three shorts give six bytes.
            result = new byte[Value.Length * 2];

            for (int i = 0; i < Value.Length; i++)
            {
                // BitConverter uses the machine's byte order, so the output is little-endian on
                // common hardware and big-endian elsewhere; both ends must share that order.
                temp = BitConverter.GetBytes(Value[i]);
                // The bytes are copied one by one into the element's own slot, keeping the element
                // order unchanged.
                result[i * 2] = temp[0];
                result[i * 2 + 1] = temp[1];
            }

            return result;
        }

        /// <summary>
        /// Array interleaved of each 2 bytes ( unsigned )
        /// </summary>
        /// <param name="Value">targeting value</param>
        /// <returns>interleaved bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(ushort[] Value)
        {
            // ushort[]
            byte[] result = default;
            byte[] temp = default;

            // Null and empty input both return null, as with the signed version.
            if (Value == null || Value.Length == 0)
                return null;

            result = new byte[Value.Length * 2];

            for (int i = 0; i < Value.Length; i++)
            {
                // The byte order here follows the machine, the same as for short.
                temp = BitConverter.GetBytes(Value[i]);
                result[i * 2] = temp[0];
                result[i * 2 + 1] = temp[1];
            }

            return result;
        }

        /// <summary>
        /// Array interleaved of each 4 bytes.
        /// </summary>
        /// <param name="Value">targeting value</param>
        /// <returns>interleaved bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(int[] Value)
        {
            // int[]
            byte[] result = default;
            byte[] temp = default;

            if (Value == null || Value.Length == 0)
                return null;

            // Four bytes per element, e.g. five ints give twenty bytes. The length product can
            // overflow for very large arrays.
            result = new byte[Value.Length * 4];

            for (int i = 0; i < Value.Length; i++)
            {
                // Element i fills bytes 4i to 4i+3 in machine byte order.
                temp = BitConverter.GetBytes(Value[i]);
                result[i * 4] = temp[0];
                result[i * 4 + 1] = temp[1];
                result[i * 4 + 2] = temp[2];
                result[i * 4 + 3] = temp[3];
            }

            return result;
        }

        /// <summary>
        /// Array interleaved of each 4 bytes ( unsigned )
        /// </summary>
        /// <param name="Value">targeting value</param>
        /// <returns>interleaved bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(uint[] Value)
        {
            // uint[]
            byte[] result = default;
            byte[] temp = default;

            // Null and empty input both return null.
            if (Value == null || Value.Length == 0)
                return null;

            // The layout matches the int version, four bytes per element.
            result = new byte[Value.Length * 4];

            for (int i = 0; i < Value.Length; i++)
            {
                temp = BitConverter.GetBytes(Value[i]);
                result[i * 4] = temp[0];
                result[i * 4 + 1] = temp[1];
                result[i * 4 + 2] = temp[2];
                result[i * 4 + 3] = temp[3];
            }

            return result;
        }

        /// <summary>
        /// Array interleaved of each 4 bytes ( floating point )
        /// </summary>
        /// <param name="Value">targeting value</param>
        /// <returns>interleaved bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(float[] Value)
        {
            // float[]
            byte[] result = default;
            byte[] temp = default;

            // Null and empty input both return null.
            if (Value == null || Value.Length == 0)
                return null;

            result = new byte[Value.Length * 4];

            for (int i = 0; i < Value.Length; i++)
            {
                // The raw IEEE 754 single-precision bits are copied, so NaN and infinity pass
                // through unchanged.
                temp = BitConverter.GetBytes(Value[i]);
                result[i * 4] = temp[0];
                result[i * 4 + 1] = temp[1];
                result[i * 4 + 2] = temp[2];
                result[i * 4 + 3] = temp[3];
            }

            return result;
        }

        /// <summary>
        /// Array interleaved of each 8 bytes.
        /// </summary>
        /// <param name="Value">targeting value</param>
        /// <returns>interleaved bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(double[] Value)
        {
            // double[]
            byte[] result = default;
            byte[] temp = default;

            // Null and empty input both return null.
            if (Value == null || Value.Length == 0)
                return null;

            // Eight bytes per element, e.g. two doubles give sixteen bytes.
            result = new byte[Value.Length * 8];

            for (int i = 0; i < Value.Length; i++)
            {
                // The raw IEEE 754 double-precision bits are copied in machine byte order.
                temp = BitConverter.GetBytes(Value[i]);
                result[i * 8] = temp[0];
                result[i * 8 + 1] = temp[1];
                result[i * 8 + 2] = temp[2];
                result[i * 8 + 3] = temp[3];
                result[i * 8 + 4] = temp[4];
                result[i * 8 + 5] = temp[5];
                result[i * 8 + 6] = temp[6];
                result[i * 8 + 7] = temp[7];
            }

            return result;
        }


        /// <summary>
        /// Array interleaved of each 8 bytes.
        /// </summary>
        /// <param name="Value">targeting value</param>
        /// <returns>interleaved bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(long[] Value)
        {
            // long[]
            byte[] result = default;
            byte[] temp = default;

            // Null and empty input both return null.
            if (Value == null || Value.Length == 0)
                return null;

            // Element i fills bytes 8i to 8i+7.
            result = new byte[Value.Length * 8];

            for (int i = 0; i < Value.Length; i++)
            {
                temp = BitConverter.GetBytes(Value[i]);
                result[i * 8] = temp[0];
                result[i * 8 + 1] = temp[1];
                result[i * 8 + 2] = temp[2];
                result[i * 8 + 3] = temp[3];
                result[i * 8 + 4] = temp[4];
                result[i * 8 + 5] = temp[5];
                result[i * 8 + 6] = temp[6];
                result[i * 8 + 7] = temp[7];
            }

            return result;
        }

        /// <summary>
        /// Array interleaved of each 8 bytes. ( unsigned )
        /// </summary>
        /// <param name="Value">targeting value</param>
        /// <returns>interleaved bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(ulong[] Value)
        {
            // ulong[]
            byte[] result = default;
            byte[] temp = default;

            // Null and empty input both return null.
            if (Value == null || Value.Length == 0)
                return null;

            // The layout matches the long version, eight bytes per element.
            result = new byte[Value.Length * 8];

            for (int i = 0; i < Value.Length; i++)
            {
                temp = BitConverter.GetBytes(Value[i]);
                result[i * 8] = temp[0];
                result[i * 8 + 1] = temp[1];
                result[i * 8 + 2] = temp[2];
                result[i * 8 + 3] = temp[3];
                result[i * 8 + 4] = temp[4];
                result[i * 8 + 5] = temp[5];
                result[i * 8 + 6] = temp[6];
                result[i * 8 + 7] = temp[7];
            }

            return result;
        }

        /// <summary>
        /// Intger to hex-string
        /// </summary>
        /// <param name="IntValue">value</param>
        /// <returns>hex-string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string IntToHexString(int IntValue)
        {
            // "X2" pads to at least two uppercase digits, so 5 gives "05" and 255 gives "FF",
            // while larger values grow, e.g. 4096 gives "1000". A negative value prints its
            // two's-complement form, so -1 gives "FFFFFFFF".
            return IntValue.ToString("X2");
        }

        /// <summary>
        /// Hex-string to Integer value
        /// </summary>
        /// <param name="HexString">hexstring value</param>
        /// <returns>integer value</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int HexStringToInt(string HexString)
        {
            // int value
            int result = default;

            // Null or empty text returns 0 without parsing.
            if (string.IsNullOrEmpty(HexString))
                return result;

            // Any exception from parsing or conversion is caught and turned into 0, so invalid
            // text and a real value of zero look the same to the caller.
            try
            {
                // The long result of HexStringToLong is split into bytes and only
                // the first four are read back, so on a little-endian machine this keeps the low
                // 32 bits, and a value such as 0x1_0000_0005 becomes 5.
                result = BitConverter.ToInt32(BitConverter.GetBytes(HexStringToLong(HexString)), 0);
            }
            catch (Exception)
            {
                result = 0;
            }

            return result;
        }
    }
}
