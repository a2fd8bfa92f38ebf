/*
 * Turns booleans and numeric values into byte arrays. Each numeric conversion starts from
 * BitConverter.GetBytes, which gives the host byte order. Overloads that take a BytesFormat keep
 * that order for Arduino and otherwise pass the bytes to the 2-, 4- or 8-byte reorder helper that
 * matches the value's width. The short-array overload does the same per element and joins the
 * results into one buffer.
 */
using System;
using System.Runtime.CompilerServices;

namespace Converter
{
    public abstract partial class CConverter
    {
        /// <summary>
        /// Packs the booleans eight at a time, least significant bit first. It returns null instead
        /// of throwing when the length is not a multiple of eight or the input is null, because
        /// every exception is caught. An empty array gives an empty byte array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] BitArrayToByte(bool[] BitValue)
        {
            byte[] Bytes = null;
            try
            {
                byte bvalue;

                //把BitValue传进来的所有布尔型值按一个字节为长度来返回一个字节数组
                if (BitValue.Length % 8 != 0) throw new Exception("不能整除");
                Bytes = new byte[BitValue.Length / 8];
                // After each i++, b is set to i*8, so output byte i reads input bits i*8 through
                // i*8+7.
                for (int i = 0, b = 0, e; i < Bytes.Length; i++, b = i * 8)
                {
                    bvalue = 0;
                    e = b;
                    while (e < b + 8)
                    {
                        // The bit position inside the byte is e-b. For example, inputs
                        // true,false,true followed by five false values set bits 0 and 2, which
                        // gives 0x05.
                        if (BitValue[e]) bvalue |= Convert.ToByte(1 << (e - b));
                        e++;
                    }
                    Bytes[i] = bvalue;
                }
            }
            catch (Exception) { Bytes = null; }
            // Callers must check for null, since a failure is reported only by a null result.
            return Bytes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(short Value, BytesFormat TargetBytesFormat)
        {
            byte[] ret = BitConverter.GetBytes(Value);
            // Arduino keeps the host order that BitConverter.GetBytes produced. Any other format
            // goes through Reorder2BytesData with that format. The 4- and 8-byte overloads below
            // follow the same rule.
            if (TargetBytesFormat != BytesFormat.Arduino)
            {
                ret = Reorder2BytesData(ret, TargetBytesFormat);
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(ushort Value, BytesFormat TargetBytesFormat)
        {
            byte[] ret = BitConverter.GetBytes(Value);
            if (TargetBytesFormat != BytesFormat.Arduino)
            {
                ret = Reorder2BytesData(ret, TargetBytesFormat);
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(int Value, BytesFormat TargetBytesFormat)
        {
            byte[] ret = BitConverter.GetBytes(Value);
            if (TargetBytesFormat != BytesFormat.Arduino)
            {
                ret = Reorder4BytesData(ret, TargetBytesFormat);
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(uint Value, BytesFormat TargetBytesFormat)
        {
            byte[] ret = BitConverter.GetBytes(Value);
            if (TargetBytesFormat != BytesFormat.Arduino)
            {
                ret = Reorder4BytesData(ret, TargetBytesFormat);
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(float Value, BytesFormat TargetBytesFormat)
        {
            byte[] ret = BitConverter.GetBytes(Value);
            if (TargetBytesFormat != BytesFormat.Arduino)
            {
                ret = Reorder4BytesData(ret, TargetBytesFormat);
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(double Value, BytesFormat TargetBytesFormat)
        {
            byte[] ret = BitConverter.GetBytes(Value);
            if (TargetBytesFormat != BytesFormat.Arduino)
            {
                ret = Reorder8BytesData(ret, TargetBytesFormat);
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(long Value, BytesFormat TargetBytesFormat)
        {
            byte[] ret = BitConverter.GetBytes(Value);
            if (TargetBytesFormat != BytesFormat.Arduino)
            {
                ret = Reorder8BytesData(ret, TargetBytesFormat);
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(ulong Value, BytesFormat TargetBytesFormat)
        {
            byte[] ret = BitConverter.GetBytes(Value);
            if (TargetBytesFormat != BytesFormat.Arduino)
            {
                ret = Reorder8BytesData(ret, TargetBytesFormat);
            }
            return ret;
        }

        /// <summary>
        /// These overloads take no format, so they always return the host byte order with no
        /// reordering.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(short Value)
        {
            return BitConverter.GetBytes(Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(ushort Value)
        {
            return BitConverter.GetBytes(Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(int Value)
        {
            return BitConverter.GetBytes(Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(uint Value)
        {
            return BitConverter.GetBytes(Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(float Value)
        {
            return BitConverter.GetBytes(Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(double Value)
        {
            return BitConverter.GetBytes(Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(long Value)
        {
            return BitConverter.GetBytes(Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(ulong Value)
        {
            return BitConverter.GetBytes(Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToBytes(short[] Value, BytesFormat TargetBytesFormat)
        {
            // Unlike BitArrayToByte, an empty input here gives null, not an empty array.
            if (Value == null || Value.Length == 0) return null;
            var ret = new byte[Value.Length * 2];
            for (int i = 0; i < Value.Length; i++)
            {
                // Each element is converted and, when the target is not Arduino, reordered on its
                // own, so the format applies inside each 2-byte value and the element order stays
                // the same.
                var val = BitConverter.GetBytes(Value[i]);
                if (TargetBytesFormat != BytesFormat.Arduino)
                {
                    val = Reorder2BytesData(val, TargetBytesFormat);
                }
                // Element i fills indices i*2 and i*2+1. For example, three shorts give six bytes,
                // and element 1 takes indices 2 and 3.
                ret[i * 2] = val[0];
                ret[i * 2 + 1] = val[1];
            }
            return ret;
        }
    }
}
