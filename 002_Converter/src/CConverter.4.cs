using System;
using System.Runtime.CompilerServices;

namespace Converter
{
	public abstract partial class CConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string RemoveSplitChars(string TargetStr, string SplitChars)
		{
			if (Constants.InitializeTimers())
			{
				// Every public method in this class returns null, not an empty string, when
				// Constants.InitializeTimers() is true, so callers must handle null separately
				// from "".
				return null;
			}
			string text = TargetStr;
			if (!string.IsNullOrEmpty(SplitChars))
			{
				// Text that does not contain SplitChars is returned unchanged, and so is a null or
				// empty SplitChars.
				if (TargetStr.IndexOf(SplitChars) != -1)
				{
					text = "";
					string[] array = Strings.Split(TargetStr, SplitChars);
					bool flag;
					if (array != null)
					{
						// Empty pieces, from leading, trailing or doubled separators, are skipped
						// below, so "AA--BB" with "-" gives "AABB".
						flag = (array.Length > 1);
					}
					else
					{
						flag = false;
					}
					if (flag)
					{
						for (int num = 0; num < array.Length; num++)
						{
							if (!string.IsNullOrEmpty(array[num]))
							{
								text += array[num];
							}
						}
					}
				}
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HexStringSplitByCharToASCIIString(string HexStringSplitByChar, string SplitChar = "")
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			string result = "";
			try
			{
				if (string.IsNullOrEmpty(HexStringSplitByChar))
				{
					return "";
				}
				// Each piece must be a two-character hex pair; with the default empty SplitChar
				// the result of Split depends on Strings.Split.
				string[] array = Strings.Split(HexStringSplitByChar, SplitChar);
				if (array == null || array.Length < 1)
				{
					return "";
				}
				byte[] array2 = new byte[array.Length];
				for (int num = 0; num < array.Length; num++)
				{
					array2[num] = TwoHexCharsToByte(array[num]);
				}
				// Any exception in parsing or decoding is swallowed, so bad input yields ""
				// instead of throwing.
				result = System.Text.Encoding.ASCII.GetString(array2);
			}
			catch (Exception)
			{
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HexStringSplitByCharToString(string HexStringSplitByChar, string SplitChar = "")
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			string result = "";
			try
			{
				if (string.IsNullOrEmpty(HexStringSplitByChar))
				{
					return "";
				}
				string[] array = Strings.Split(HexStringSplitByChar, SplitChar);
				if (array == null || array.Length < 1)
				{
					return "";
				}
				byte[] array2 = new byte[array.Length];
				for (int i = 0; i < array.Length; i++)
				{
					array2[i] = TwoHexCharsToByte(array[i]);
				}
				// The pairs are parsed to bytes and written back with no separator, so "0a-FF"
				// with "-" becomes one hex string.
				result = Bytes1To2HexStr(array2, "");
			}
			catch (Exception)
			{
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Byte1To2HexStr(byte BytesValue)
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			return BytesValue.ToString(AuthorProvider.ByteFormat.GetString(74));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Bytes1To2HexStr(sbyte[] BytesValue)
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			bool flag;
			if (BytesValue != null)
			{
				// Null and empty arrays both give "" before the loop.
				flag = (BytesValue.Length < 1);
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				return "";
			}
			string text = "";
			try
			{
				if (BytesValue != null && BytesValue.Length != 0)
				{
					int num2 = BytesValue.Length;
					for (int num = 0; num < num2; num++)
					{
						text += BytesValue[num].ToString(AuthorProvider.ByteFormat.GetString(74));
					}
				}
			}
			catch (Exception)
			{
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Bytes1To2HexStr(byte[] BytesValue, string SplitChar = "")
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			bool flag;
			if (BytesValue != null)
			{
				flag = (BytesValue.Length < 1);
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				return "";
			}
			string text = "";
			try
			{
				if (BytesValue != null && BytesValue.Length != 0)
				{
					int num = BytesValue.Length;
					for (int i = 0; i < num; i++)
					{
						// The separator goes only between bytes, so { 0x01, 0x02 } with ":" gives
						// "01" + ":" + "02", with no trailing separator.
						if (i < num - 1)
						{
							text = text + BytesValue[i].ToString(AuthorProvider.ByteFormat.GetString(74)) + SplitChar;
						}
						else
						{
							text += BytesValue[i].ToString(AuthorProvider.ByteFormat.GetString(74));
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Bytes2To4HexStr(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0u, string SplitChars = "")
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			uint num = 2u;
			bool flag;
			if (BytesValue != null)
			{
				// At least StartIndex + 2 bytes are required; shorter input returns "".
				flag = (BytesValue.Length < (long)(StartIndex + num));
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				return "";
			}
			string result = "";
			byte[] array = new byte[num];
			int num2 = (int)(BytesValue.Length - (long)StartIndex);
			// Integer division drops an odd trailing byte: 5 bytes from index 0 give 2 words, and
			// the fifth byte is not written.
			int num3 = (int)(num2 / (long)num);
			for (int num4 = 0; num4 < num3; num4++)
			{
				array = CopyBytes(BytesValue, num, (uint)(StartIndex + num4 * (long)num));
				// Each word is put into TargetBytesFormat order before formatting, so the output
				// order follows the chosen byte order and not the input order.
				array = Reorder2BytesData(array, TargetBytesFormat, 0u);
				string text;
				if (num4 < num3 - 1)
				{
					// SplitChars also goes between the two bytes of one word, so every byte is
					// separated, with none after the last.
					text = array[0].ToString(AuthorProvider.ByteFormat.GetString(74)) + SplitChars + array[1].ToString(AuthorProvider.ByteFormat.GetString(74)) + SplitChars;
				}
				else
				{
					text = array[0].ToString(AuthorProvider.ByteFormat.GetString(74)) + SplitChars + array[1].ToString(AuthorProvider.ByteFormat.GetString(74));
				}
				result += text;
			}
			return result;
		}
	}
}
