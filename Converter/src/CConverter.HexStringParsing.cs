/*
 * Turns a hex string into a long: VerifyHexString uppercases the input and keeps only the
 * characters found in HexUpperChars, then HexStringToLong weights each kept digit by its power of
 * 16, counting from the right. Both methods first call Constants.InitializeTimers, and once that
 * returns true they stop converting and give 0 or null.
 */
using System;
using System.Linq;

namespace Converter
{
	public abstract partial class CConverter
	{
		public static long HexStringToLong(string HexString)
		{
			bool useLimitedRightIsDue = Constants.InitializeTimers();
			long result;
			if (useLimitedRightIsDue)
			{
				result = 0L;
			}
			else if (string.IsNullOrEmpty(HexString))
			{
				result = 0L;
			}
			else
			{
				long sum = 0L;
				// After this filter the switch below only sees 0-9 and A-F. If the second
				// InitializeTimers call inside VerifyHexString returns true, the result here is
				// null, the Length read throws inside the try, and 0 is returned.
				HexString = CConverter.VerifyHexString(HexString);
				int position = 0;
				try
				{
					int index = HexString.Length - 1;
					while (index >= 0)
					{
						char c = HexString[index];
						long digit;
						switch (c)
						{
						case '0':
							digit = 0L;
							break;
						case '1':
							digit = 1L;
							break;
						case '2':
							digit = 2L;
							break;
						case '3':
							digit = 3L;
							break;
						case '4':
							digit = 4L;
							break;
						case '5':
							digit = 5L;
							break;
						case '6':
							digit = 6L;
							break;
						case '7':
							digit = 7L;
							break;
						case '8':
							digit = 8L;
							break;
						case '9':
							digit = 9L;
							break;
						case 'A':
							digit = 10L;
							break;
						case 'B':
							digit = 11L;
							break;
						case 'C':
							digit = 12L;
							break;
						case 'D':
							digit = 13L;
							break;
						case 'E':
							digit = 14L;
							break;
						case 'F':
							digit = 15L;
							break;
						default:
							throw new Exception(AuthorProvider.ByteFormat.U6Q0tD9qS(132));
						}
						if (digit != 0L)
						{
							// Position counts from the rightmost digit, so "1A" gives 10*16^0 +
							// 1*16^1 = 26. Zero digits add nothing, so the power is not computed
							// for them.
							sum += digit * Convert.ToInt64(Math.Pow(16.0, position));
						}
						position++;
						index--;
					}
				}
				catch (Exception)
				{
				}
				result = sum;
			}
			return result;
		}

		public static string VerifyHexString(string HexString)
		{
			bool useLimitedRightIsDue = Constants.InitializeTimers();
			string result;
			if (!useLimitedRightIsDue)
			{
				string hexDigits = "";
				if (string.IsNullOrEmpty(HexString))
				{
					result = hexDigits;
				}
				else
				{
					// Uppercasing lets lowercase digits match. Any other character is dropped
					// rather than rejected, so "0x1f" becomes "01F".
					HexString = HexString.ToUpper();
					int index = 0;
					while (index < HexString.Length)
					{
						if (CConverter.HexUpperChars.Contains(HexString[index]))
						{
							char c = HexString[index];
							hexDigits += c.ToString();
						}
						index++;
					}
					result = hexDigits;
				}
			}
			else
			{
				result = null;
			}
			return result;
		}

		public static char[] HexUpperChars
		{
			get
			{
				// A new array is built on every read, so the Contains check in VerifyHexString
				// builds one for each character it tests.
				return new char[]
				{
					'0',
					'1',
					'2',
					'3',
					'4',
					'5',
					'6',
					'7',
					'8',
					'9',
					'A',
					'B',
					'C',
					'D',
					'E',
					'F'
				};
			}
		}
	}
}
