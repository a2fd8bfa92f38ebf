/*
 * VB-style string helpers that use 1-based positions and return an empty string, not an exception,
 * when the requested range is out of bounds. Split instead returns null for null or empty input.
 */
using System;

namespace Converter
{
	public abstract class Strings
	{
		public static string Mid(string SourceString, int Start)
		{
			string result;
			if (!(string.IsNullOrEmpty(SourceString) || Start < 1 || Start > SourceString.Length))
			{
				result = "";
				int i = Start;
				while (i <= SourceString.Length)
				{
					result += SourceString[i - 1].ToString();
					i++;
				}
			}
			else
			{
				result = "";
			}
			return result;
		}

		public static string Mid(string SourceString, int Start, int Length)
		{
			string result;
			// The whole range must fit inside the string. Mid("abcdef", 2, 3) gives "bcd", but
			// Mid("abcdef", 5, 3) would need position 7, so it returns "" instead of "ef".
			if (!(string.IsNullOrEmpty(SourceString) || Start < 1 || Length < 1 || Start > SourceString.Length || SourceString.Length < Start + Length - 1))
			{
				result = "";
				for (int i = Start; i <= Start + Length - 1; i++)
				{
					result += SourceString[i - 1].ToString();
				}
			}
			else
			{
				result = "";
			}
			return result;
		}

		public static string Left(string SourceString, int Length)
		{
			string result;
			// Length may not exceed the string, so Left("abc", 5) gives "" rather than "abc".
			if (string.IsNullOrEmpty(SourceString) || Length < 1 || SourceString.Length < Length)
			{
				result = "";
			}
			else
			{
				result = "";
				int i = 0;
				while (i < Length)
				{
					result += SourceString[i].ToString();
					i++;
				}
			}
			return result;
		}

		public static string[] Split(string SourceString, string Delimiter = " ")
		{
			string[] result;
			if (string.IsNullOrEmpty(SourceString))
			{
				result = null;
			}
			else
			{
				result = SourceString.Split(new string[]
				{
					Delimiter
				}, StringSplitOptions.None);
			}
			return result;
		}
	}
}
