/*
 * Packs arrays of ushort, int, uint, float, double, long or ulong into one flat byte array in a
 * chosen byte order. Each overload first asks Constants.InitializeTimers whether conversion is
 * blocked and returns null if so. It takes each element's bytes from BitConverter.GetBytes. Unless
 * the target is LittleEndian, it passes them through the Reorder helper for that width. It then
 * copies them in input order, so element i starts at offset i times the element width.
 */
using System;

namespace Converter
{
	public abstract partial class CConverter
	{
		/// <summary>
		/// Two bytes per element; a null or empty input, like a blocked conversion, yields null
		/// rather than an empty array.
		/// </summary>
		public static byte[] ToBytes(ushort[] Value, BytesFormat TargetBytesFormat)
		{
			// A true result stops before the input is read, so callers can get null even for a
			// non-empty array.
			bool isConversionBlocked = Constants.InitializeTimers();
			if (isConversionBlocked)
			{
				return null;
			}
			byte[] Result = null;
			if (Value != null)
			{
				if (Value.Length > 0)
				{
					// Sized exactly to the input, e.g. three ushorts give 6 bytes, so the loop
					// writes every slot.
					Result = new byte[Value.Length * 2];
					for (int i = 0; i < Value.Length; i++)
					{
						byte[] BytesData = BitConverter.GetBytes(Value[i]);
						// For LittleEndian the GetBytes order is copied unchanged; other formats
						// go through Reorder2BytesData, whose result must hold at least two bytes
						// for the copies below.
						if (TargetBytesFormat != BytesFormat.LittleEndian)
						{
							BytesData = Reorder2BytesData(BytesData, TargetBytesFormat, 0u);
						}
						// Element i fills offsets 2i and 2i+1; for i = 4 that is Result[8] and
						// Result[9].
						Result[i * 2] = BytesData[0];
						Result[i * 2 + 1] = BytesData[1];
					}
				}
			}

			return Result;
		}

		public static byte[] ToBytes(int[] Value, BytesFormat TargetBytesFormat)
		{
			bool isConversionBlocked = Constants.InitializeTimers();
			if (isConversionBlocked)
			{
				return null;
			}
			byte[] Result = null;
			if (Value != null)
			{
				if (Value.Length > 0)
				{
					// Four bytes per element: three ints give 12 bytes, and element 2 occupies
					// Result[8] through Result[11].
					Result = new byte[Value.Length * 4];
					for (int i = 0; i < Value.Length; i++)
					{
						byte[] BytesData = BitConverter.GetBytes(Value[i]);
						if (TargetBytesFormat != BytesFormat.LittleEndian)
						{
							BytesData = Reorder4BytesData(BytesData, TargetBytesFormat, 0u);
						}
						Result[i * 4] = BytesData[0];
						Result[i * 4 + 1] = BytesData[1];
						Result[i * 4 + 2] = BytesData[2];
						Result[i * 4 + 3] = BytesData[3];
					}
				}
			}

			return Result;
		}

		/// <summary>
		/// Same steps as the int overload, so uint 0xFFFFFFFF and int -1 produce identical bytes.
		/// </summary>
		public static byte[] ToBytes(uint[] Value, BytesFormat TargetBytesFormat)
		{
			bool isConversionBlocked = Constants.InitializeTimers();
			if (isConversionBlocked)
			{
				return null;
			}
			byte[] Result = null;
			if (Value != null)
			{
				if (Value.Length > 0)
				{
					Result = new byte[Value.Length * 4];
					for (int i = 0; i < Value.Length; i++)
					{
						byte[] BytesData = BitConverter.GetBytes(Value[i]);
						if (TargetBytesFormat != BytesFormat.LittleEndian)
						{
							BytesData = Reorder4BytesData(BytesData, TargetBytesFormat, 0u);
						}
						Result[i * 4] = BytesData[0];
						Result[i * 4 + 1] = BytesData[1];
						Result[i * 4 + 2] = BytesData[2];
						Result[i * 4 + 3] = BytesData[3];
					}
				}
			}

			return Result;
		}

		public static byte[] ToBytes(float[] Value, BytesFormat TargetBytesFormat)
		{
			bool isConversionBlocked = Constants.InitializeTimers();
			if (isConversionBlocked)
			{
				return null;
			}
			byte[] Result = null;
			if (Value != null)
			{
				if (Value.Length > 0)
				{
					Result = new byte[Value.Length * 4];
					for (int i = 0; i < Value.Length; i++)
					{
						// GetBytes on a float yields its four IEEE 754 bytes, so the bit pattern
						// is copied, not a rounded integer.
						byte[] BytesData = BitConverter.GetBytes(Value[i]);
						if (TargetBytesFormat != BytesFormat.LittleEndian)
						{
							BytesData = Reorder4BytesData(BytesData, TargetBytesFormat, 0u);
						}
						Result[i * 4] = BytesData[0];
						Result[i * 4 + 1] = BytesData[1];
						Result[i * 4 + 2] = BytesData[2];
						Result[i * 4 + 3] = BytesData[3];
					}
				}
			}

			return Result;
		}


		public static byte[] ToBytes(double[] Value, BytesFormat TargetBytesFormat)
		{
			bool isConversionBlocked = Constants.InitializeTimers();
			if (isConversionBlocked)
			{
				return null;
			}
			byte[] Result = null;
			if (Value != null)
			{
				if (Value.Length > 0)
				{
					// Eight bytes per double; element 1 of a two-element array fills Result[8]
					// through Result[15] of 16.
					Result = new byte[Value.Length * 8];
					for (int i = 0; i < Value.Length; i++)
					{
						byte[] BytesData = BitConverter.GetBytes(Value[i]);
						if (TargetBytesFormat != BytesFormat.LittleEndian)
						{
							BytesData = Reorder8BytesData(BytesData, TargetBytesFormat, 0u);
						}
						Result[i * 8] = BytesData[0];
						Result[i * 8 + 1] = BytesData[1];
						Result[i * 8 + 2] = BytesData[2];
						Result[i * 8 + 3] = BytesData[3];
						Result[i * 8 + 4] = BytesData[4];
						Result[i * 8 + 5] = BytesData[5];
						Result[i * 8 + 6] = BytesData[6];
						Result[i * 8 + 7] = BytesData[7];
					}
				}
			}

			return Result;
		}

		public static byte[] ToBytes(long[] Value, BytesFormat TargetBytesFormat)
		{
			bool isConversionBlocked = Constants.InitializeTimers();
			if (isConversionBlocked)
			{
				return null;
			}
			byte[] Result = null;
			if (Value != null)
			{
				if (Value.Length > 0)
				{
					// Each long also takes eight slots, written as its two's-complement bytes.
					Result = new byte[Value.Length * 8];
					for (int i = 0; i < Value.Length; i++)
					{
						byte[] BytesData = BitConverter.GetBytes(Value[i]);
						if (TargetBytesFormat != BytesFormat.LittleEndian)
						{
							BytesData = Reorder8BytesData(BytesData, TargetBytesFormat, 0u);
						}
						Result[i * 8] = BytesData[0];
						Result[i * 8 + 1] = BytesData[1];
						Result[i * 8 + 2] = BytesData[2];
						Result[i * 8 + 3] = BytesData[3];
						Result[i * 8 + 4] = BytesData[4];
						Result[i * 8 + 5] = BytesData[5];
						Result[i * 8 + 6] = BytesData[6];
						Result[i * 8 + 7] = BytesData[7];
					}
				}
			}

			return Result;
		}

		public static byte[] ToBytes(ulong[] Value, BytesFormat TargetBytesFormat)
		{
			bool isConversionBlocked = Constants.InitializeTimers();
			if (isConversionBlocked)
			{
				return null;
			}
			byte[] Result = null;
			if (Value != null)
			{
				if (Value.Length > 0)
				{
					Result = new byte[Value.Length * 8];
					for (int i = 0; i < Value.Length; i++)
					{
						byte[] BytesData = BitConverter.GetBytes(Value[i]);
						if (TargetBytesFormat != BytesFormat.LittleEndian)
						{
							BytesData = Reorder8BytesData(BytesData, TargetBytesFormat, 0u);
						}
						Result[i * 8] = BytesData[0];
						Result[i * 8 + 1] = BytesData[1];
						Result[i * 8 + 2] = BytesData[2];
						Result[i * 8 + 3] = BytesData[3];
						Result[i * 8 + 4] = BytesData[4];
						Result[i * 8 + 5] = BytesData[5];
						Result[i * 8 + 6] = BytesData[6];
						Result[i * 8 + 7] = BytesData[7];
					}
				}
			}

			// Null here means a blocked conversion, a null input or an empty input; the three
			// cases are not told apart.
			return Result;
		}
	}
}
