/*
 * Converts between bytes and text in which each byte is written as a two-character group, with an
 * optional separator between groups. RemoveSplitChars strips a separator from text. The two
 * HexStringSplitByChar methods split text on a separator and turn each piece into one byte with
 * TwoHexCharsToByte. They then either decode those bytes as ASCII or format them again through
 * Bytes1To2HexStr. The formatting methods write every byte with the same ByteFormat entry, and
 * Bytes2To4HexStr first reorders byte pairs by a BytesFormat. Every method returns null at once
 * when Constants.InitializeTimers() returns true.
 */
using System;
using System.Runtime.CompilerServices;

namespace Converter
{
	public abstract partial class CConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string RemoveSplitChars(string TargetStr, string SplitChars)
		{
			// When this check is true the method returns null rather than a string, so callers
			// must handle null as well as empty results.
			if (Constants.InitializeTimers())
			{
				return null;
			}
			// If no separator is given, or the separator does not occur, the input comes back
			// unchanged.
			string result = TargetStr;
			if (!string.IsNullOrEmpty(SplitChars))
			{
				if (TargetStr.IndexOf(SplitChars) != -1)
				{
					result = "";
					string[] pieces = Strings.Split(TargetStr, SplitChars);
					bool isSplit;
					if (pieces != null)
					{
						isSplit = (pieces.Length > 1);
					}
					else
					{
						isSplit = false;
					}
					if (isSplit)
					{
						for (int i = 0; i < pieces.Length; i++)
						{
							// Pieces are joined in order and any empty piece is skipped.
							if (!string.IsNullOrEmpty(pieces[i]))
							{
								result += pieces[i];
							}
						}
					}
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HexStringSplitByCharToASCIIString(string HexStringSplitByChar, string SplitChar = "")
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			string result = "";
			// Any exception from splitting or converting a piece is swallowed, and the method then
			// returns the empty string.
			try
			{
				if (string.IsNullOrEmpty(HexStringSplitByChar))
				{
					return "";
				}
				string[] hexPairs = Strings.Split(HexStringSplitByChar, SplitChar);
				if (hexPairs == null || hexPairs.Length < 1)
				{
					return "";
				}
				// One byte is produced per piece, and each piece goes to TwoHexCharsToByte on its
				// own.
				byte[] bytes = new byte[hexPairs.Length];
				for (int i = 0; i < hexPairs.Length; i++)
				{
					bytes[i] = TwoHexCharsToByte(hexPairs[i]);
				}
				result = System.Text.Encoding.ASCII.GetString(bytes);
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
				string[] hexPairs = Strings.Split(HexStringSplitByChar, SplitChar);
				if (hexPairs == null || hexPairs.Length < 1)
				{
					return "";
				}
				byte[] bytes = new byte[hexPairs.Length];
				for (int i = 0; i < hexPairs.Length; i++)
				{
					bytes[i] = TwoHexCharsToByte(hexPairs[i]);
				}
				// The bytes are formatted again with an empty separator, so the input's separators
				// are dropped from the output.
				result = Bytes1To2HexStr(bytes, "");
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
			bool isEmpty;
			if (BytesValue != null)
			{
				isEmpty = (BytesValue.Length < 1);
			}
			else
			{
				isEmpty = true;
			}
			if (isEmpty)
			{
				return "";
			}
			string result = "";
			try
			{
				if (BytesValue != null && BytesValue.Length != 0)
				{
					int length = BytesValue.Length;
					for (int i = 0; i < length; i++)
					{
						// Bytes are joined with no separator, each formatted with the same
						// ByteFormat entry that the other overloads use.
						result += BytesValue[i].ToString(AuthorProvider.ByteFormat.GetString(74));
					}
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Bytes1To2HexStr(byte[] BytesValue, string SplitChar = "")
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			bool isEmpty;
			if (BytesValue != null)
			{
				isEmpty = (BytesValue.Length < 1);
			}
			else
			{
				isEmpty = true;
			}
			if (isEmpty)
			{
				return "";
			}
			string result = "";
			try
			{
				if (BytesValue != null && BytesValue.Length != 0)
				{
					int length = BytesValue.Length;
					for (int i = 0; i < length; i++)
					{
						// The separator follows every byte but the last, so three bytes give
						// first, separator, second, separator, third.
						if (i < length - 1)
						{
							result = result + BytesValue[i].ToString(AuthorProvider.ByteFormat.GetString(74)) + SplitChar;
						}
						else
						{
							result += BytesValue[i].ToString(AuthorProvider.ByteFormat.GetString(74));
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Bytes2To4HexStr(byte[] BytesValue, BytesFormat TargetBytesFormat, uint StartIndex = 0u, string SplitChars = "")
		{
			if (Constants.InitializeTimers())
			{
				return null;
			}
			uint bytesPerGroup = 2u;
			bool isTooShort;
			if (BytesValue != null)
			{
				// At least one full pair must lie at or after StartIndex. For a 2-byte array with
				// StartIndex 1, 2 < 3, so the result is empty.
				isTooShort = (BytesValue.Length < StartIndex + bytesPerGroup);
			}
			else
			{
				isTooShort = true;
			}
			if (isTooShort)
			{
				return "";
			}
			string result = "";
			byte[] tempBytesArray = new byte[bytesPerGroup];
			int bytesLeft = (int)(BytesValue.Length - StartIndex);
			// Integer division drops a trailing odd byte: 5 bytes read from index 0 give 2 groups,
			// and the fifth byte is not written.
			int groupCount = (int)(bytesLeft / bytesPerGroup);
			for (int i = 0; i < groupCount; i++)
			{
				tempBytesArray = CopyBytes(BytesValue, bytesPerGroup, (uint)(StartIndex + i * bytesPerGroup));
				// Each pair is copied out and reordered by TargetBytesFormat before formatting, so
				// the order of the two bytes within a group depends on that format.
				tempBytesArray = Reorder2BytesData(tempBytesArray, TargetBytesFormat, 0u);
				string groupText;
				// SplitChars goes between the two bytes of every group and after every group but
				// the last, so 4 bytes give b0 S b1 S b2 S b3 after reordering.
				if (i < groupCount - 1)
				{
					groupText = tempBytesArray[0].ToString(AuthorProvider.ByteFormat.GetString(74)) + SplitChars + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.GetString(74)) + SplitChars;
				}
				else
				{
					groupText = tempBytesArray[0].ToString(AuthorProvider.ByteFormat.GetString(74)) + SplitChars + tempBytesArray[1].ToString(AuthorProvider.ByteFormat.GetString(74));
				}
				result += groupText;
			}
			return result;
		}
	}
}
